/*
 * Pause menu shown over play: each button plays the click sound, then either pops screens off the
 * shared stack or pushes a tutorial or options screen, and the menu, M or Escape key resumes.
 */
using UnityEngine;

class InGameMenu : Menu
{
    // Methods

    public InGameMenu()
    {
    }

    private void LevelSelect()
    {
        Sound.PlaySound("Button");
        // Popping twice closes this menu and also the screen under it, going two levels down the
        // stack.
        Game.ScreenStack.Back();
        Game.ScreenStack.Back();
    }

    private void Resume()
    {
        Sound.PlaySound("Button");
        Game.ScreenStack.Back();
    }

    private void Tutorial()
    {
        Sound.PlaySound("Button");
        Game.ScreenStack.Next(new HowToPlay());
    }

    private void Options()
    {
        Sound.PlaySound("Button");
        Game.ScreenStack.Next(new OptionsMenu());
    }

    public override void Update(float dt)
    {
        base.Update(dt);

        if (Input.GetKeyDown(KeyCode.Menu) ||
            Input.GetKeyDown(KeyCode.M) ||
            Input.GetKeyDown(KeyCode.Escape))
        {
            Resume();
        }
    }

    protected override void CreateButtons()
    {
        CreateButton("Resume", Resume);
        CreateButton("Tutorial", Tutorial);
        CreateButton("Options", Options);
        CreateButton("LevelSelect", LevelSelect);
    }
}
