/*
 * Plays sound and music prefabs loaded from Resources under "Prefabs/Sounds/", with on/off
 * switches stored in PlayerPrefs. Play caches one AudioSource per name and reuses it, so repeating
 * a sound restarts the same source. PlaySound obeys the sound switch, while PlayMusic keeps one
 * looping source that the music switch starts and stops. LoadPresets must run first so both
 * switches default to on; PlayerPrefs.GetInt returns 0 for a missing key, which reads as off.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Sound
{

    #region Constants

    private const string SoundKey = "SoundEnabled";
    private const string MusicKey = "MusicEnabled";

    #endregion

    #region Members

    private static AudioSource _music;
    /// <summary>
    /// Created on the first Play call.
    /// </summary>
    private static Dictionary<string, AudioSource> _sounds;

    #endregion

    #region Presets

    public static void LoadPresets()
    {
        if (PlayerPrefs.HasKey(SoundKey) == false)
            PlayerPrefs.SetInt(SoundKey, 1);

        if (PlayerPrefs.HasKey(MusicKey) == false)
            PlayerPrefs.SetInt(MusicKey, 1);
    }

    #endregion

    #region Static Properties

    public static bool MusicEnabled
    {
        get { return PlayerPrefs.GetInt(MusicKey) == 1; }
        set
        {
            PlayerPrefs.SetInt(MusicKey, value ? 1 : 0);
            // Only acts on a music source that PlayMusic has already created.
            if (_music != null)
            {
                if (MusicEnabled)
                {
                    _music.Play();
                }
                else
                {
                    _music.Stop();
                }
            }
        }
    }

    public static bool SoundEnabled
    {
        get { return PlayerPrefs.GetInt(SoundKey) == 1; }
        set { PlayerPrefs.SetInt(SoundKey, value ? 1 : 0); }
    }

    #endregion

    #region Play Methods

    public static void PlaySound(string name, Transform parent = null)
    {
        if (SoundEnabled)
        {
            Play(name, parent);
        }
    }

    public static void PlayMusic(string name, Transform parent)
    {
        if (_music != null)
        {
            _music.Stop();
        }
        // Play starts the source, so when music is off it is stopped straight away. Turning
        // MusicEnabled on later plays it from the setter.
        _music = Play(name, parent);
        _music.loop = true;
        if (!MusicEnabled)
        {
            _music.Stop();
        }
    }

    private static AudioSource Play(string name, Transform parent)
    {
        if (_sounds == null)
            _sounds = new Dictionary<string, AudioSource>();

        AudioSource source = null;
        if (_sounds.ContainsKey(name))
        {
            source = _sounds[name];

            // A cached source whose object was destroyed compares equal to null under Unity's
            // object equality, so its entry is dropped and the prefab is loaded again.
            if (source == null)
                _sounds.Remove(name);
        }

        if (source == null)
        {
            GameObject soundGo = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Sounds/" + name));
            // Only a new instance gets a parent, and a null parent leaves it at the root. A cached
            // source keeps the parent from its first call.
            soundGo.transform.parent = parent;
            source = soundGo.audio;
            _sounds.Add(name, source);
        }
        source.Play();

        return source;
    }
    #endregion
}
