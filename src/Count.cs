/*
 * Countdown display that shows digit textures 1 to 3 with matching sounds. The textures are loaded
 * once and the display starts hidden. CountDown makes it visible and only changes the picture and
 * sound when the count value differs from the last call.
 */
using System.Collections.Generic;
using UnityEngine;

public class Count : PrefabUnityObject
{
    private const int CountMax = 3;

    private List<Texture> _textures;
    private int _currentCount;

	public Count()
    {
        _textures = new List<Texture>();
        for (var i = 0; i < CountMax; ++i)
        {
            _textures.Add((Texture)Resources.Load("Images/Count"+(i+1)));
        }
	    _currentCount = -1;
        Hide();
	}

    public void CountDown(int count)
    {
        _gameObject.active = true;

        // don't update every time
        if (count == _currentCount) return;
        _currentCount = count;
        // Values below 1 are recorded but leave the last picture in place.
        if (count < 1) return;
        // The raw count was already stored, so 5 followed by 4 shows the 3 texture and plays
        // Count3 both times.
        if (count > CountMax) count = CountMax;

        Sound.PlaySound("Count" + count, Scene.LevelRoot.transform);
        _gameObject.renderer.material.mainTexture = _textures[count-1];
    }

    public void Hide()
    {
        _gameObject.active = false;
    }
}
