using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using BrameVel.Spider.DB.DBBuilder;

namespace BrameVel.Spider.DB.Entities
{
    /// <summary>
    /// The storage of the open project: one XML file per project in the projects folder, holding
    /// the project's sessions with their pages. The file carries its format version; one written
    /// by an older version is opened only when asked to update it, after a backup.
    /// </summary>
    public class DBBuilder
    {
        /// <summary>
        /// The extension of the projects' files.
        /// </summary>
        public const string ProjectFileExtension = ".bvprj";

        private readonly object sync = new object();
        private string file;
        private ProjectFile data;

        static DBBuilder()
        {
            ProjectsPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "BrameVel", "Projects");
        }

        /// <summary>
        /// The folder of the projects' files; by default "BrameVel/Projects" in the user's
        /// application-data folder.
        /// </summary>
        public static string ProjectsPath { get; set; }

        public event EventHandler ProjectCreating;
        public event EventHandler ProjectCreated;
        public event EventHandler ProjectBackingUp;
        public event EventHandler ProjectBackedUp;
        public event EventHandler ProjectUpdating;
        public event EventHandler ProjectUpdated;
        public event EventHandler ProjectLoading;
        public event EventHandler ProjectLoaded;

        /// <summary>
        /// The file of the project with that name.
        /// </summary>
        public static string GetDBFile(string project)
        {
            return XmlFileStore.GetFullPath(ProjectsPath, project + ProjectFileExtension);
        }

        /// <summary>
        /// Opens the project, creating its file when there is none. A file of an older format is
        /// opened only when forceUpdate is set: it is then copied to a backup and written again in
        /// the current format. Returns false, leaving the open project as it was, when the file is
        /// older and forceUpdate is not set, or when it can't be read (a newer or unknown format).
        /// </summary>
        public bool Init(string project, bool forceUpdate)
        {
            string path = GetDBFile(project);
            lock (sync)
            {
                ProjectFile content;
                if (!File.Exists(path))
                {
                    Raise(ProjectCreating);
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    content = new ProjectFile { FormatVersion = XmlFileStore.CurrentFormatVersion };
                    XmlFileStore.Write(path, content);
                    Raise(ProjectCreated);
                }
                else
                {
                    int? version = XmlFileStore.ReadFormatVersion(path);
                    if (version == null || version > XmlFileStore.CurrentFormatVersion || (version < XmlFileStore.CurrentFormatVersion && !forceUpdate))
                    {
                        return false;
                    }
                    if (version < XmlFileStore.CurrentFormatVersion)
                    {
                        Raise(ProjectBackingUp);
                        File.Copy(path, path + ".v" + version + ".bak", true);
                        Raise(ProjectBackedUp);
                        Raise(ProjectUpdating);
                        content = XmlFileStore.Read<ProjectFile>(path);
                        content.FormatVersion = XmlFileStore.CurrentFormatVersion;
                        XmlFileStore.Write(path, content);
                        Raise(ProjectUpdated);
                    }
                }
                Raise(ProjectLoading);
                content = XmlFileStore.Read<ProjectFile>(path);
                foreach (var session in content.Sessions)
                {
                    foreach (var page in session.Pages)
                    {
                        Attach(session, page);
                    }
                }
                file = path;
                data = content;
                Raise(ProjectLoaded);
                return true;
            }
        }

        /// <summary>
        /// The open project's sessions, newest first.
        /// </summary>
        public IList<CrawlingSession> GetAllCrawlingSessions()
        {
            lock (sync)
            {
                return data == null ? new List<CrawlingSession>() : data.Sessions.OrderByDescending(s => s.Id).ToList();
            }
        }

        /// <summary>
        /// Adds a session to the open project (giving it an id) or writes again one already in
        /// it, then saves the project's file.
        /// </summary>
        public void StoreItem(StorableItem item)
        {
            lock (sync)
            {
                CheckOpen();
                var session = item.Session;
                int index = data.Sessions.FindIndex(s => s.Id == session.Id && s.Id != 0);
                if (item.Op == StorableItem.StoreOp.INSERT && index < 0)
                {
                    session.Id = ++data.LastSessionId;
                    data.Sessions.Add(session);
                }
                else if (index < 0)
                {
                    throw new InvalidOperationException(string.Format(LocStrings.Culture, LocStrings.SessionNotInProject, session.SessionName));
                }
                else
                {
                    data.Sessions[index] = session;
                }
                session.BeingSaved = true;
                try
                {
                    Save();
                }
                finally
                {
                    session.BeingSaved = false;
                }
            }
        }

        /// <summary>
        /// Removes a session, with its pages, from the open project and saves its file.
        /// </summary>
        public void RemoveSession(CrawlingSession session)
        {
            lock (sync)
            {
                CheckOpen();
                if (data.Sessions.RemoveAll(s => s.Id == session.Id) > 0)
                {
                    Save();
                }
            }
        }

        private static void Attach(CrawlingSession session, CrawledPage page)
        {
            page.Session = session;
            var elements = page.Links.Cast<BL.Descriptors.PageElementDescriptor>()
                .Concat(page.Images).Concat(page.Scripts).Concat(page.CssBlocks).Concat(page.Headings).Concat(page.HRefLangs);
            foreach (var element in elements)
            {
                element.SourcePage = page;
            }
        }

        /// <summary>
        /// Writes the project, holding each session's page list so that a running crawl adding
        /// pages waits for the write.
        /// </summary>
        private void Save()
        {
            var locked = new List<object>();
            try
            {
                foreach (var session in data.Sessions)
                {
                    Monitor.Enter(session.Pages);
                    locked.Add(session.Pages);
                }
                XmlFileStore.Write(file, data);
            }
            finally
            {
                locked.ForEach(Monitor.Exit);
            }
        }

        private void CheckOpen()
        {
            if (data == null)
            {
                throw new InvalidOperationException(LocStrings.StorageNotInitialized);
            }
        }

        private void Raise(EventHandler handler)
        {
            handler?.Invoke(this, EventArgs.Empty);
        }
    }
}
