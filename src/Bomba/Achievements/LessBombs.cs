/*
 * Achievement titled Bomb Saver with the Level icon. It has no level, so its key is
 * LessBombs_Lite.
 */
namespace Bomba.Achievements
{
    class LessBombs : Achievement
    {
        public LessBombs()
        {
        }

        public override string Title
        {
            get { return "Bomb Saver"; }
        }

        public override AchievementIcon Icon
        {
            get { return AchievementIcon.Level; }
        }
    }
}
