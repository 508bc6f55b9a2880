namespace Bomba.Achievements
{
    /// <summary>
    /// Gold award per temple; the level comes from the block current when it is made.
    /// </summary>
    class TempleGold : Achievement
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

        public TempleGold()
        {
        }

        public override string Title
        {
            // WhichLevel must be 0 to 8 to index _numbers; block 3 reads "Temple Four Gold".
            get { return "Temple " + _numbers[WhichLevel] + " Gold"; }
        }

        public override AchievementIcon Icon
        {
            get { return AchievementIcon.Gold; }
        }

        public override int WhichLevel
        {
            get { return _block; }
        }
    }
}
