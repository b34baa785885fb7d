using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;

namespace BrameVel.WinFormGui.Helpers
{
    /// <summary>
    /// Facts about this machine and process for the about box, the vendor service and telemetry.
    /// </summary>
    public static class HWHelper
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool GetVolumeInformation(string rootPathName, StringBuilder volumeName, int volumeNameSize,
            out uint serialNumber, out uint maxComponentLength, out uint flags, StringBuilder fileSystemName, int fileSystemNameSize);

        /// <summary>
        /// The serial number of the volume at the root path; throws where the system has none to
        /// give (Windows only).
        /// </summary>
        public static uint GetVolumeSerial(string rootPathName)
        {
            uint serial, maxLength, flags;
            if (!GetVolumeInformation(rootPathName, null, 0, out serial, out maxLength, out flags, null, 0))
                throw new Win32Exception(Marshal.GetLastWin32Error());
            return serial;
        }

        /// <summary>
        /// Identifies the machine without naming it: a hash of its name, processor count and OS,
        /// as 4 groups of 4 hex digits, e.g. "1A2B-3C4D-5E6F-7A8B". The same on every call.
        /// </summary>
        public static string GetHWSignature()
        {
            string facts = string.Join("|", Environment.MachineName, Environment.ProcessorCount, Environment.OSVersion.Platform, Is64BitOperatingSystem());
            byte[] hash;
            using (var sha = SHA1.Create())
            {
                hash = sha.ComputeHash(Encoding.UTF8.GetBytes(facts));
            }
            string hex = string.Concat(hash.Take(8).Select(b => b.ToString("X2")));
            return string.Join("-", Enumerable.Range(0, 4).Select(i => hex.Substring(i * 4, 4)));
        }

        public static bool Is64BitProcess()
        {
            return Environment.Is64BitProcess;
        }

        public static bool Is64BitOperatingSystem()
        {
            return Environment.Is64BitOperatingSystem;
        }

        /// <summary>
        /// The Internet Explorer version the registry records, or null where there is none.
        /// </summary>
        public static string GetInstalledIEVersion()
        {
            try
            {
                using (var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Internet Explorer"))
                {
                    return key == null ? null : (string)(key.GetValue("svcVersion") ?? key.GetValue("Version"));
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The file version of the runtime's core library, e.g. "4.8.4084.0".
        /// </summary>
        public static string GetDotNetFileVersion()
        {
            return FileVersionInfo.GetVersionInfo(typeof(object).Assembly.Location).FileVersion;
        }

        /// <summary>
        /// The framework the program was built for, e.g. ".NETFramework,Version=v4.8".
        /// </summary>
        public static string GetTargetFrameworkName()
        {
            var attribute = typeof(HWHelper).Assembly.GetCustomAttribute<TargetFrameworkAttribute>();
            return attribute == null ? null : attribute.FrameworkName;
        }

        /// <summary>
        /// The assemblies loaded from the program's folder, each with its version, e.g.
        /// "BrameVel 1.0.0.0; BrameVel.Spider 1.0.0.0".
        /// </summary>
        public static string GetBinaries()
        {
            string folder = Path.GetDirectoryName(typeof(HWHelper).Assembly.Location);
            var names = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => !a.IsDynamic && !string.IsNullOrEmpty(a.Location) && Path.GetDirectoryName(a.Location) == folder)
                .Select(a => a.GetName().Name + " " + a.GetName().Version)
                .OrderBy(s => s, StringComparer.Ordinal);
            return string.Join("; ", names);
        }
    }
}
