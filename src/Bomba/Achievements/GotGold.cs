/*
 * Achievement titled Taste of Gold with the Gold icon. It has no level, so its key is
 * GotGold_Lite.
 */
namespace Bomba.Achievements
{
    class GotGold : Achievement
    {
        public GotGold()
        {
        }

        public override string Title
        {
            get { return "Taste of Gold"; }
        }

        public override AchievementIcon Icon
        {
            get { return AchievementIcon.Gold; }
        }
    }
}
