// Stand-in for the engine's SystemInfo (UnityEngine.SystemInfo): this machine's identifier and the device type of the platform.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public enum DeviceType
    {
        Unknown = 0,
        Handheld = 1,
        Console = 2,
        Desktop = 3
    }

    public static class SystemInfo
    {
        private static string s_Id;

        public static string deviceUniqueIdentifier
        {
            get
            {
                if (s_Id == null) s_Id = ReadMachineId();
                return s_Id;
            }
        }

        public static DeviceType deviceType
        {
            get
            {
                RuntimePlatform p = Application.platform;
                return p == RuntimePlatform.Android || p == RuntimePlatform.IPhonePlayer ? DeviceType.Handheld : DeviceType.Desktop;
            }
        }

        // The system's machine id where there is one, else a hash of the machine's name.
        private static string ReadMachineId()
        {
            try
            {
                if (File.Exists("/etc/machine-id"))
                {
                    string id = File.ReadAllText("/etc/machine-id").Trim();
                    if (id.Length > 0) return id;
                }
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
            byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName));
            return Convert.ToHexString(hash).ToLowerInvariant();
        }
    }
}
