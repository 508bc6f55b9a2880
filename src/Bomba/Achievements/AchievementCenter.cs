/*
 * Records each achievement once in PlayerPrefs, reports it through OnlineSystem, and shows one
 * popup at a time, queueing any that arrive while a popup is up. Update must be called every
 * frame. Its first call initializes OnlineSystem and subscribes ReSync to player authentication.
 * After that it advances the current popup and replaces it with the next queued one once it is
 * dead. Both public methods return immediately on Android.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Bomba.Achievements
{
    public static class AchievementCenter
    {
        private static Popup _popup;
        private static Queue<Achievement> _queued;
        private static bool _firstUpdate = true;

        public static void Completed(Achievement ach)
        {
            if (Application.platform == RuntimePlatform.Android)
                return;

            string key = MakeKey(ach);
            // The key check makes duplicates harmless. Completing an already stored achievement
            // shows no popup and sends no unlock.
            if (!PlayerPrefs.HasKey(key))
            {
                PlayerPrefs.SetInt(key, 1);
                if (_popup != null)
                {
                    if (_queued == null)
                        _queued = new Queue<Achievement>();

                    _queued.Enqueue(ach);
                }
                else
                    _popup = new Popup(ach);

                OnlineSystem.UnlockAchievement(key);
            }
        }

        /// <summary>
        /// The key is the type name, then _level when WhichLevel is not -1, then _Lite. For
        /// example, AreaComplete at block 2 gives AreaComplete_2_Lite, and Demolisher gives
        /// Demolisher_Lite.
        /// </summary>
        private static string MakeKey(Achievement ach)
        {
            string key = ach.GetType().Name;
            if (ach.WhichLevel != -1)
                key += "_" + ach.WhichLevel;

            key += "_Lite";
            return key;
        }

        public static void Update(float dt)
        {
            if (Application.platform == RuntimePlatform.Android)
                return;

            if (_firstUpdate)
            {
                Debug.Log("INIT AND SUBSCRIBE");
                _firstUpdate = false;
                OnlineSystem.Initialize();
                GameCenterManager.playerAuthenticated += ReSync;
            }

            if (_popup != null)
            {
                _popup.Update(dt);
                if (_popup.Dead)
                {
                    if (_queued != null && _queued.Count > 0)
                        _popup = new Popup(_queued.Dequeue());
                    else
                        _popup = null;
                }
            }
        }

        /// <summary>
        /// Resends every stored achievement after authentication by rebuilding candidate keys in
        /// MakeKey's format for each Achievement subclass.
        /// </summary>
        private static void ReSync()
        {
            Debug.Log("STARTING RE-SYNC");
            Assembly assembly = Assembly.GetExecutingAssembly();
            IEnumerable<Type> types = assembly.GetTypes().Where(t => t.IsSubclassOf(typeof (Achievement)));

            foreach (Type type in types)
            {
                // Only levels -1 through 9 are tried, where -1 stands for the key with no level
                // part.
                for (int i = -1; i < 10; i++)
                {
                    string achString = type.Name;
                    if (i > -1)
                        achString += "_" + i;
                    achString += "_Lite";
                    if (PlayerPrefs.HasKey(achString))
                    {
                        Debug.Log("RE-SYNCING " + achString);
                        OnlineSystem.UnlockAchievement(achString);
                    }
                }
            }
        }
    }
}
