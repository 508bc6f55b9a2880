/*
 * Achievement titled Gold, Glorious Gold with the Gold icon. It has no level, so its key is
 * GotAllGold_Lite.
 */
namespace Bomba.Achievements
{
    class GotAllGold : Achievement
    {
        public GotAllGold()
        {
        }

        public override string Title
        {
            get { return "Gold, Glorious Gold"; }
        }

        public override AchievementIcon Icon
        {
            get { return AchievementIcon.Gold; }
        }
    }
}
