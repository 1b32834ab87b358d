// Stand-in for the engine's Time: frame times advanced by the host, one frame at a time.
namespace UnityEngine
{
    public static class Time
    {
        static double scaledTime;
        static double realTime;

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime { get; private set; } = 0.02f;
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            // Here the fixed step follows each scaled frame time, while in Unity it stays at its
            // set value, 0.02 by default.
            if (deltaTime > 0f)
                fixedDeltaTime = deltaTime;
            scaledTime += deltaTime;
            realTime += dt;
            time = (float)scaledTime;
            realtimeSinceStartup = (float)realTime;
        }

        internal static void Reset()
        {
            scaledTime = realTime = 0;
            deltaTime = unscaledDeltaTime = time = realtimeSinceStartup = 0f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
            timeScale = 1f;
        }
    }
}
