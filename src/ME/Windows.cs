/*
 * Show opens windows from prefabs and adds each to a list. Window.Hide takes a window off that
 * list. GameSingleton's touch filter passes input to the scene only while GetCountCreated returns
 * zero, so any open window blocks it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ME
{
    public static class Windows
    {
        /// <summary>
        /// Each name must match a prefab under Resources "Windows/", because Show builds the load
        /// path from the name.
        /// </summary>
        public enum WindowType
        {
            BoosterIngameWindow,
            BoosterWindows,
            DownloadAssets,
            ExitWindow,
            FinishGame,
            GamePause,
            LoginToSocialWindow,
            NotEnoughMoney,
            NoLevelWindow,
            NoUpdatesAreAvailable,
            OkWindow,
            PlayerNameWindow,
            RestoreWindow,
            RewardWindow,
            SelectMissionWindow,
            VipWindow,
            WaitWindow
        }

        // Open windows, newest last.
        private static readonly List<Window> opened = new List<Window>();

        // Opens a copy of the prefab at Resources "Windows/<type>".
        public static Window Show(WindowType type)
        {
            GameObject prefab = Resources.Load<GameObject>("Windows/" + type);
            // A missing prefab only logs a warning and returns null, so callers must check the
            // result before using it.
            if (prefab == null)
            {
                Debug.LogWarning("No window prefab for " + type);
                return null;
            }
            GameObject instance = (GameObject)Object.Instantiate(prefab);
            Window window = instance.GetComponent<Window>();
            opened.Add(window);
            return window;
        }

        public static Window GetLastWindow()
        {
            // The list is pruned before it is read, so windows lost to a scene load are not
            // counted as open.
            RemoveDestroyed();
            return opened.Count > 0 ? opened[opened.Count - 1] : null;
        }

        public static int GetCountCreated()
        {
            RemoveDestroyed();
            return opened.Count;
        }

        public static void Remove(Window window)
        {
            opened.Remove(window);
        }

        // Windows destroyed by a scene load are dropped from the list.
        private static void RemoveDestroyed()
        {
            // Unity's overloaded == reports a destroyed object as null, which is how these entries
            // are found.
            opened.RemoveAll(window => window == null);
        }
    }
}
