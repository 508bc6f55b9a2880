/*
 * Achievement titled Free Spirited with the Idol icon. It has no level, so its key is
 * IdolBreaks_Lite.
 */
namespace Bomba.Achievements
{
    class IdolBreaks : Achievement
    {
        public IdolBreaks()
        {
        }

        public override string Title
        {
            get { return "Free Spirited"; }
        }

        public override AchievementIcon Icon
        {
            get { return AchievementIcon.Idol; }
        }
    }
}
