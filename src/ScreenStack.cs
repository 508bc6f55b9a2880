/*
 * Keeps screens on a stack where only the top one is shown. Next hides the current top before it
 * pushes and shows the new screen. Back hides, kills and pops the top, then shows the screen
 * beneath. Update visits every screen, top first.
 */
using System.Collections.Generic;

public class ScreenStack
{

    #region Members

    private Stack<IScreen> _screens;

    #endregion

    #region Constructor

    public ScreenStack()
    {
        _screens = new Stack<IScreen>();
    }
    #endregion

    #region Properties

    public IScreen Current { get { return _screens.Count > 0 ? _screens.Peek() : null; } }

    public int Count { get { return _screens.Count; } }

    #endregion

    #region Public methods

    public void Next(IScreen screen)
    {
        if (Current != null)
        {
            Current.Hide();
        }
        _screens.Push(screen);
        screen.Show();
    }

    /// <summary>
    /// Needs at least two screens, because the screen beneath is shown after the pop.
    /// </summary>
    public void Back()
    {
        Current.Hide();
        Current.Die();
        _screens.Pop();
        Current.Show();
    }

    public void Update(float dt)
    {
        int count = _screens.Count;
        foreach (IScreen screen in _screens)
        {
            screen.Update(dt);

            // A screen that pushes or pops during its Update changes the stack, and continuing the
            // enumeration would throw, so the loop stops.
            if (_screens.Count != count)
                break;
        }
    }

    #endregion
}
