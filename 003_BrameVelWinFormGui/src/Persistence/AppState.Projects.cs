using System;
using System.IO;

namespace BrameVel.WinFormGui.Persistence
{
    public partial class AppState
    {
        /// <summary>
        /// The folder of the projects' files the user chose; null for DefaultProjectsFolder.
        /// </summary>
        public string ProjectsFolder { get; set; }

        /// <summary>
        /// "BrameVel/Projects" in the user's application-data folder.
        /// </summary>
        public static string DefaultProjectsFolder
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "BrameVel", "Projects"); }
        }
    }
}
