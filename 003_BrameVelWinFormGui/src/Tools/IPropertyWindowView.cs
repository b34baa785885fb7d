/*
 * Property window. It shows nothing, a folder graph, or a property grid for a folder and a page
 * with their view models, and can toggle the parts that belong to the page.
 */
using BrameVel.Spider.DB.Entities;
using BrameVel.Spider.Folder;
using BrameVel.WinFormGui.Tools.PropertyWindowModels;

namespace BrameVel.WinFormGui.Tools
{
    public interface IPropertyWindowView : Forms.IView, GuiInterfaces.ICloseView
    {
        bool Visible { get; }

        void ShowNothing();
        void SetFolderGraphContent(FolderDescriptor folder);
        void RefreshPropertyGrid(FolderDescriptor folder, FolderDescriptorViewModel folderDescriptorViewModel, CrawledPage page
            , CrawledPageViewModel crawledPageViewModel);

        void SetPageStuffVisibility(bool visible);
        /// <summary>
        /// Paired with the Visible property, so a presenter can follow when the window is shown or
        /// hidden.
        /// </summary>
        event System.EventHandler VisibleChanged;
    }
}
