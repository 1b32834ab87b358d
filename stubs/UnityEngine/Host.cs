// The engine stand-in's host API: what a host (the example or a test) uses to drive frames, input, scenes and assets.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Host
    {
        static string dataPath = Path.Combine(Path.GetTempPath(), "game-standin-data");

        public static Vector3 acceleration;
        // The fingers on the screen this frame, as Input.touches reports them.
        public static Touch[] touches = new Touch[0];
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static int screenWidth = 1280;
        public static int screenHeight = 720;
        public static readonly List<string> OpenedUrls = new List<string>();
        public static bool QuitCalled;

        public static string persistentDataPath
        {
            get { return dataPath; }
            set
            {
                dataPath = value;
                PlayerPrefs.Reload();
            }
        }

        public static void Reset()
        {
            Engine.Reset();
            Input.held.Clear();
            Input.down.Clear();
            Input.up.Clear();
            acceleration = Vector3.zero;
            touches = new Touch[0];
            Time.Reset();
            Application.loadedLevelName = "";
            OpenedUrls.Clear();
            QuitCalled = false;
            GUILayout.pressed.Clear();
            Unibiller.HostPayNext(false);
            PlayerPrefs.Reload();
        }

        public static void Frame(float dt = 1f / 60f)
        {
            Engine.Frame(dt);
        }

        public static void Frames(int n, float dt = 1f / 60f)
        {
            for (int i = 0; i < n; i++)
                Engine.Frame(dt);
        }

        public static void RegisterScene(string name, Action build)
        {
            Engine.scenes[name] = build;
        }

        public static void RegisterResource(string path, Object asset)
        {
            Engine.resources[path] = asset;
        }

        public static GameObject NewPrefab(string name)
        {
            GameObject go = new GameObject(name);
            go.asset = true;
            go.live = false;
            return go;
        }

        public static void PressKey(KeyCode k)
        {
            if (Input.held.Add(k))
                Input.down.Add(k);
        }

        public static void ReleaseKey(KeyCode k)
        {
            if (Input.held.Remove(k))
                Input.up.Add(k);
        }

        // GUILayout.Button(text) answers true in the next frame's OnGUI.
        public static void PressGuiButton(string text)
        {
            GUILayout.pressed.Add(text);
        }
    }
}
