/// <summary>
/// Maps the 1-based level number to the suffix of its prefab, "Levels/Level" + Order[level - 1].
/// </summary>
static class LevelOrder
{
    public static readonly int[] Order = { 1, 2, 3, 4, 5, 6, 7, 8, 9 };
}
