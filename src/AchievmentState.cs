/// <summary>
/// A level's state, best first: a lower value is a better medal. Locked is what a level has before
/// it opens.
/// </summary>
public enum AchievmentState
{
    Gold,
    Silver,
    Bronze,
    Incomplete,
    Locked
}
