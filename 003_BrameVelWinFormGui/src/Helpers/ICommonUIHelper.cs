/*
 * Gathers UI services behind one interface. It offers factories for the session,
 * administered-site, expression-set and custom-filter collections, along with message boxes and a
 * save dialog driven by ExportParams. It also provides window handles, the viewport size, the
 * screen resolution and exception reporting.
 */
using System;
using BrameVel.WinFormGui.Controls.DataGridViewExStuff;

namespace BrameVel.WinFormGui.Helpers
{
	public interface ICommonUIHelper
	{
		WinFormGui.ObjectModel.ISessionCollection<BrameVel.Spider.DB.Entities.CrawlingSession> SessionCollectionFactory();
		WinFormGui.ObjectModel.IAdministeredSiteCollection<BL.Sites.AdministeredSite> AdministeredSiteCollectionFactory();
		WinFormGui.ObjectModel.IExpressionsSetCollection<BrameVel.Spider.DB.Entities.ExpressionsSet> ExpressionsSetCollectionFactory();
		WinFormGui.ObjectModel.ICustomFilterCollection<BrameVel.Spider.DB.Entities.CustomFilter> CustomFilterCollectionFactory();
		object MainForm { get; set; }

		/// <summary>
		/// Every dialog method and GetHandle take the owner as object, so callers pass whatever
		/// window object they hold.
		/// </summary>
		void ShowMessageBoxInfo(object owner, string caption, string message);
		void ShowMessageBoxError(object owner, string caption, string message);
		/// <summary>
		/// Unlike the info and error boxes, this one returns the user's answer as a bool.
		/// </summary>
		bool ShowMessageBoxYesNo(object owner, string caption, string message);
		string ShowSaveFileDialog(ExportParams exportParams);
		IntPtr GetHandle(object owner);

		string CalculateViewportSize();
		string GetScreenResolution();

		void FireApplicationException(ApplicationException ee);
		void ShowExceptionBox(object sender, Exception ex);
    }
}
