/*
 * Detects the operating system's name, version and service pack once, in the static constructor,
 * and exposes them as read-only strings. On Unix or MacOSX platform IDs it runs uname. Only when
 * that output contains "Darwin" does it fill the fields from sw_vers. On other Unix systems all
 * four fields stay null. Elsewhere the values come directly from Environment.OSVersion.
 */
using System;
using System.Diagnostics;

namespace BrameVel.WinFormGui.Helpers
{
    public static class OSInfo
    {
        static readonly string osDescription;
        static readonly string osPlatform;
        static readonly string osVersion;
        static readonly string osServicePack;

        public static string OSDescription { get { return osDescription; } }
        public static string OSPlatform { get { return osPlatform; } }
        public static string OSVersion { get { return osVersion; } }
        public static string OSServicePack { get { return osServicePack; } }

        static OSInfo()
        {
            var platform = Environment.OSVersion.Platform;

            if (platform == PlatformID.Unix || platform == PlatformID.MacOSX)
            {
                // If uname cannot be run, ReadProcessOutput returns an empty string, so this test
                // fails and the fields stay null.
                if (ReadProcessOutput("uname", null).Contains("Darwin"))
                {
                    //It's OSX, not linux
                    osPlatform = ReadProcessOutput("sw_vers", "-productName");
                    osVersion = ReadProcessOutput("sw_vers", "-productVersion");
                    osServicePack = string.Empty;

                    osDescription = string.Format("{0} {1}", osPlatform, osVersion);
                }
            }
            else
            {
                osDescription = Environment.OSVersion.VersionString;

                osPlatform = Environment.OSVersion.Platform.ToString();
                osVersion = Environment.OSVersion.Version.ToString();
                osServicePack = Environment.OSVersion.ServicePack;
            }
        }

        /// <summary>
        /// Runs the program without the shell and reads all of standard output before waiting for
        /// exit. Reading first keeps the child from blocking on a full output pipe. Returns the
        /// output trimmed. Any exception, such as a program that cannot be started, yields an empty
        /// string.
        /// </summary>
        static string ReadProcessOutput(string name, string args)
        {
            try
            {
                var p = new Process();
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardOutput = true;

                if (args != null && args != "")
                {
                    p.StartInfo.Arguments = " " + args;
                }

                p.StartInfo.FileName = name;
                p.Start();

                var output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();

                if (output == null)
                {
                    output = "";
                }

                output = output.Trim();

                return output;
            }
            catch
            {
                return "";
            }
        }
    }
}
