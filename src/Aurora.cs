/// <summary>
/// A cloud whose speed scales with its z beyond 6, signed by dir.
/// </summary>
class Aurora : Cloud
{
    public Aurora(UnityEngine.GameObject cloud, int dir) : base(cloud)
    {
        var dist = Position.z - 6.0f;
        MoveSpeed *= 0.4f*dist*dir;
    }
}
