// Stand-in for the engine's Application, Screen and SystemInfo: platform, levels, data path and device facts from the host.
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class Application
    {
        public static RuntimePlatform platform { get { return Host.platform; } }
        public static string loadedLevelName { get; internal set; } = "";

        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(Host.persistentDataPath);
                return Host.persistentDataPath;
            }
        }

        public static void LoadLevel(string name)
        {
            Engine.LoadLevel(name);
        }

        public static void OpenURL(string url)
        {
            // Only records the URL, where Unity hands it to the system to open.
            Host.OpenedUrls.Add(url);
        }

        public static void Quit()
        {
            // Only sets a flag, where Unity shuts the player down.
            Host.QuitCalled = true;
        }
    }

    public static class Screen
    {
        public static int width { get { return Host.screenWidth; } }
        public static int height { get { return Host.screenHeight; } }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get { return System.Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(Host.persistentDataPath))).ToLowerInvariant(); }
        }

        public static string deviceModel { get { return "Generic Device"; } }
        public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
    }
}
