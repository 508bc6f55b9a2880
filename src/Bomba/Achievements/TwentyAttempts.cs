/*
 * Achievement titled Resolve of the Bomber with the Level icon. It has no level, so its key is
 * TwentyAttempts_Lite.
 */
namespace Bomba.Achievements
{
    class TwentyAttempts : Achievement
    {
        public TwentyAttempts()
        {
        }

        public override string Title
        {
            get { return "Resolve of the Bomber"; }
        }

        public override AchievementIcon Icon
        {
            get { return AchievementIcon.Level; }
        }
    }
}
