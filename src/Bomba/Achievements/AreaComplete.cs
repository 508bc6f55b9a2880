namespace Bomba.Achievements
{
    /// <summary>
    /// One per temple; the level comes from the block current when the title or key is read.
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
            // Read live, so the key depends on the block selected at the moment Completed runs.
            get { return LevelSelect.CurrentBlock; }
        }
    }
}
