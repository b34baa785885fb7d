/*
 * Supplies the projects path and the list of projects, and wires or unwires its handling of a
 * ProjectCollection's events.
 */
using System.Collections.Generic;
using BrameVel.WinFormGui.ObjectModel;

namespace BrameVel.WinFormGui.Helpers
{
	public interface IProjectsHandler
	{
		string GetProjectsPath();
		IList<Project> GetProjects();
		void UnwireEvents(ProjectCollection projectCollection);
		void WireEvents(ProjectCollection projectCollection);
	}
}
