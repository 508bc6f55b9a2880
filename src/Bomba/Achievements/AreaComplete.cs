namespace Bomba.Achievements
{
    /// <summary>
    /// One per temple; the level comes from the block current when the achievement is made.
    /// </summary>
    class AreaComplete : Achievement
    {
        private readonly string[] _numbers = new[]
                                                 {
                                                     "One", 
                                                     "Two", 
                                                     "Three", 
                                                     "Four", 
                                                     "Five", 
                                                     "Six", 
                                                     "Seven", 
                                                     "Eight",
                                                     "Nine"
                                                 };

        /// <summary>
        /// The block current when the achievement is made, so a queued popup keeps its temple.
        /// </summary>
        private readonly int _block = LevelSelect.CurrentBlock;

        public AreaComplete()
        {
        }

        public override string Title
        {
            // WhichLevel must be 0 to 8 to index _numbers; block 0 reads "Temple One Complete".
            get { return "Temple " + _numbers[WhichLevel] + " Complete"; }
        }

        public override AchievementIcon Icon
        {
            get { return AchievementIcon.Level; }
        }

        public override int WhichLevel
        {
            get { return _block; }
        }
    }
}
