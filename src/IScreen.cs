/// <summary>
/// One screen of the ScreenStack; only the top screen is shown, and every screen is updated.
/// </summary>
public interface IScreen
{
    void Show();
    void Hide();
    void Die();
    void Update(float dt);
}
