using System;
using System.Collections.ObjectModel;
using BrameVel.WinFormGui.Helpers;

namespace BrameVel.WinFormGui.ObjectModel
{
    /// <summary>
    /// A project of the projects folder.
    /// </summary>
    public class Project
    {
        public string Name { get; set; }
        public DateTime LastModified { get; set; }
    }

    /// <summary>
    /// The projects of the projects folder, as the projects handler lists them; the handler's
    /// events keep the folder in step with the changes made to the collection.
    /// </summary>
    public class ProjectCollection : ObservableCollection<Project>
    {
        private readonly IProjectsHandler projectsHandler;

        public ProjectCollection(IProjectsHandler projectsHandler)
        {
            this.projectsHandler = projectsHandler;
        }

        public void Init()
        {
            projectsHandler.UnwireEvents(this);
            Clear();
            foreach (var project in projectsHandler.GetProjects())
            {
                Add(project);
            }
            projectsHandler.WireEvents(this);
        }
    }
}
