/*
 * Wraps a scene object, found by class name, whose children are dots; each dot's first child is
 * its selected mark. All marks start off. Select turns on only the mark at the given index, and
 * Show and Hide switch the dots themselves.
 */
using System.Collections.Generic;
using UnityEngine;

class SlideDots : SceneUnityObject
{
    private List<GameObject> _dots;

    public SlideDots()
    {
        _dots = new List<GameObject>();

        foreach(Transform t in _gameObject.transform)
        {
            _dots.Add(t.gameObject);

        }

        foreach(GameObject dot in _dots)
        {
            SetDot(dot, false);
        }
    }

    public void Select(int dot)
    {
        // Loops to LevelSelect.BlockCount rather than _dots.Count, so at least that many dots must
        // exist. An index outside the range, such as -1, leaves every mark off.
        for(int i = 0; i < LevelSelect.BlockCount; i++)
        {
            SetDot(_dots[i], i == dot);

        }

    }

    public void Show()
    {
        foreach (GameObject dot in _dots)
        {
            // This activates only the dot itself. After Hide has deactivated the marks
            // recursively, they stay off until Select runs again.
            dot.active = true;
        }
    }

    public void Hide()
    {
        foreach (GameObject dot in _dots)
        {
            dot.SetActiveRecursively(false);
        }
    }

    private void SetDot(GameObject dot, bool close)
    {
        dot.transform.GetChild(0).gameObject.active = close;
    }
}
