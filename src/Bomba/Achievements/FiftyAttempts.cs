/*
 * Achievement titled Stubborn as a Mule with the Level icon. It has no level, so its key is
 * FiftyAttempts_Lite.
 */
namespace Bomba.Achievements
{
    class FiftyAttempts : Achievement
    {
        public FiftyAttempts()
        {
        }

        public override string Title
        {
            get { return "Stubborn as a Mule"; }
        }

        public override AchievementIcon Icon
        {
            get { return AchievementIcon.Level; }
        }
    }
}
