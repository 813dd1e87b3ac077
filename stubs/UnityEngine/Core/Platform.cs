// Stands in for UnityEngine.SystemInfo, Screen and DeviceType: a fixed phone-like device, so runs repeat;
// the device id is stable per machine (a hash of its name).
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public enum DeviceType { Unknown = 0, Handheld = 1, Console = 2, Desktop = 3 }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get { return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant(); }
        }

        public static string deviceModel { get { return "Headless Player"; } }
        public static string deviceName { get { return Environment.MachineName; } }
        public static DeviceType deviceType { get { return DeviceType.Handheld; } }
        public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }

        // Fixed sizes (MB) rather than the machine's, so quality choices repeat from machine to machine.
        public static int systemMemorySize { get { return 2048; } }
        public static int graphicsMemorySize { get { return 512; } }
    }

    public static class Screen
    {
        // A 326 dpi phone held sideways.
        public static float dpi { get { return 326f; } }
        public static int width { get { return 1136; } }
        public static int height { get { return 640; } }
    }
}
