/*
 * Base for achievements. Each one supplies a title and an icon, and WhichLevel -1 keeps the level
 * out of its key.
 */
namespace Bomba.Achievements
{
    public abstract class Achievement
    {
        public enum AchievementIcon
        {
            Gold,
            Level,
            Idol
        }

        protected Achievement()
        {
        }

        public abstract string Title { get; }
        public abstract AchievementIcon Icon { get; }
        public virtual int WhichLevel { get { return -1; } }
    }
}
