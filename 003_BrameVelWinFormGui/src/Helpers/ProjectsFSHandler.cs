using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.ObjectModel;

namespace BrameVel.WinFormGui.Helpers
{
    /// <summary>
    /// The projects as the files of the storage's projects folder, most recently written first; a
    /// project removed from a wired collection has its file deleted.
    /// </summary>
    public class ProjectsFSHandler : IProjectsHandler
    {
        public string GetProjectsPath()
        {
            return DBBuilder.ProjectsPath;
        }

        public IList<Project> GetProjects()
        {
            var folder = new DirectoryInfo(GetProjectsPath());
            // A missing projects folder means no projects, not an error.
            if (!folder.Exists)
                return new List<Project>();
            // Only files with the project extension count. The project name is the file name
            // without that extension.
            return folder.GetFiles("*" + DBBuilder.ProjectFileExtension)
                .OrderByDescending(f => f.LastWriteTime)
                .Select(f => new Project { Name = Path.GetFileNameWithoutExtension(f.Name), LastModified = f.LastWriteTime })
                .ToList();
        }

        public void WireEvents(ProjectCollection projectCollection)
        {
            projectCollection.CollectionChanged += ProjectCollection_CollectionChanged;
        }

        public void UnwireEvents(ProjectCollection projectCollection)
        {
            projectCollection.CollectionChanged -= ProjectCollection_CollectionChanged;
        }

        private void ProjectCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only removals delete files. Adds, moves and replacements leave the folder alone.
            if (e.Action != NotifyCollectionChangedAction.Remove)
                return;
            foreach (Project project in e.OldItems)
            {
                // File.Delete does nothing when the file is already gone.
                File.Delete(DBBuilder.GetDBFile(project.Name));
            }
        }
    }
}
