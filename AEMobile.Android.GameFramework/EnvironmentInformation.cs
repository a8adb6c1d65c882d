/*
 * Reports device and app facts from .NET's environment, reflection and culture APIs; only DeviceId
 * keeps state. On first read it is loaded from a DeviceId file in the isolated storage folder or,
 * when that file is absent, made as a new GUID and written there, then cached for the rest of the
 * process.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace AEMobile.Android.GameFramework
{
    /// <summary>Facts about this device and the running app.</summary>
    public static class EnvironmentInformation
    {
        private static readonly object deviceIdLock = new object();
        private static string deviceId;

        /// <summary>An id made once on this device and kept in isolated storage.</summary>
        public static string DeviceId
        {
            get
            {
                // The lock makes the first read, with its file check and write, happen once even
                // when threads race, so every caller gets the same id.
                lock (deviceIdLock)
                {
                    if (deviceId == null)
                    {
                        string file = System.IO.Path.Combine(IsolatedStorageRoot.Path, "DeviceId");
                        if (File.Exists(file))
                        {
                            deviceId = File.ReadAllText(file).Trim();
                        }
                        else
                        {
                            // Format "N" gives 32 hex digits with no hyphens.
                            deviceId = Guid.NewGuid().ToString("N");
                            // WriteAllText does not create folders, so the storage folder is made
                            // first; CreateDirectory does nothing when it already exists.
                            Directory.CreateDirectory(IsolatedStorageRoot.Path);
                            File.WriteAllText(file, deviceId);
                        }
                    }
                    return deviceId;
                }
            }
        }

        public static string OSVersion
        {
            get { return System.Environment.OSVersion.Version.ToString(); }
        }

        public static string AppVersion
        {
            // GetEntryAssembly can return null, and then this assembly's version is reported
            // instead.
            get { return (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Version.ToString(); }
        }

        public static string DeviceName
        {
            get { return System.Environment.MachineName; }
        }

        /// <summary>The UI culture's name, such as "zh-CN".</summary>
        public static string Language
        {
            get { return CultureInfo.CurrentUICulture.Name; }
        }
    }
}
