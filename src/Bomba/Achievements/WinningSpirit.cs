/*
 * Achievement titled Winning Spirit with the Idol icon. It has no level, so its key is
 * WinningSpirit_Lite.
 */
namespace Bomba.Achievements
{
    class WinningSpirit : Achievement
    {
        public WinningSpirit()
        {
        }

        public override string Title
        {
            get { return "Winning Spirit"; }
        }

        public override AchievementIcon Icon
        {
            get { return AchievementIcon.Idol; }
        }
    }
}
