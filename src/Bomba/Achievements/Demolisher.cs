/*
 * Achievement titled The Demolisher with the Level icon. It has no level, so its key is
 * Demolisher_Lite.
 */
namespace Bomba.Achievements
{
    class Demolisher : Achievement
    {
        public Demolisher()
        {
        }

        public override string Title
        {
            get { return "The Demolisher"; }
        }

        public override AchievementIcon Icon
        {
            get { return AchievementIcon.Level; }
        }
    }
}
