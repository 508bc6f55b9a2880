/// <summary>
/// The rules, on the scene object "HowToPlay"; it goes back like a tutorial page.
/// </summary>
class HowToPlay : Tute
{
}
