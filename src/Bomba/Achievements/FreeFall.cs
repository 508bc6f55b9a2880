/*
 * Achievement titled Free Fall with the Idol icon. It has no level, so its key is FreeFall_Lite.
 */
namespace Bomba.Achievements
{
    class FreeFall : Achievement
    {
        public FreeFall()
        {
        }

        public override string Title
        {
            get { return "Free Fall"; }
        }

        public override AchievementIcon Icon
        {
            get { return AchievementIcon.Idol; }
        }
    }
}
