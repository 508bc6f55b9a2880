namespace Bomba.Achievements
{
    /// <summary>
    /// Gold award per temple; the level comes from the block current when read.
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
            // Read live, so the key depends on the block selected when Completed runs.
            get { return LevelSelect.CurrentBlock; }
        }
    }
}
