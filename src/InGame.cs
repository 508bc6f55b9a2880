/// <summary>
/// The screen of one level: the HUD, the scene and the controls.
/// </summary>
class InGame : IScreen
{
    private readonly HUD _hud;
    private readonly Scene _scene;
    private readonly Controls _controls;

    public InGame(int level)
    {
        _hud = new HUD();
        _scene = new Scene(level);
        _controls = new Controls(_scene);
    }

    public void Show()
    {
        _hud.Show();
    }

    public void Hide()
    {
        _hud.Hide();
    }

    public void Die()
    {
        Scene.Clear();
        _hud.Die();
    }

    public void Update(float dt)
    {
        _scene.Update(dt);
        _controls.Update();
        _hud.Update(dt);
    }
}
