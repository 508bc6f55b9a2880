/// <summary>
/// The online services that OnlineSystem can show.
/// </summary>
public enum OnlineService
{
    GameCenter
}
