/*
 * Keeps the latest page and folder selection and fills the property view from it whenever the view
 * is visible, either when SetContent is called or when the view's VisibleChanged event reports it
 * shown. SetContent stores the selection before showing it, so that a later visibility change can
 * use it. CloseForm does nothing unless TheApp.Instance.Eto is set; otherwise it unhooks the
 * event, then closes, disposes and drops the view.
 */
using System;
using BrameVel.Spider.DB.Entities;
using BrameVel.Spider.Folder;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Tools.PropertyWindowModels;

namespace BrameVel.WinFormGui.Tools
{
    /// <summary>
    /// Lists the properties of the selected page, or of the selected folder with its charts;
    /// while the window is hidden the selection is kept and shown when it becomes visible.
    /// </summary>
    public class PropertyWindowController : IController, ICloseController
    {
        private IPropertyWindowView view;
        private CrawledPage page;
        private FolderDescriptor folder;

        public PropertyWindowController(IPropertyWindowView view)
        {
            this.view = view;
            view.Controller = this;
            // Without this subscription, a selection made while the window was hidden would stay
            // unshown after the window opens.
            view.VisibleChanged += View_VisibleChanged;
        }

        public IView View
        {
            get { return view; }
        }

        public void SetContent(CrawledPage page, FolderDescriptor folder)
        {
            this.page = page;
            this.folder = folder;
            if (view.Visible)
            {
                Show();
            }
        }

        private void View_VisibleChanged(object sender, EventArgs e)
        {
            // CloseForm sets view to null, and this check keeps the handler from using it
            // afterwards.
            if (view != null && view.Visible)
            {
                Show();
            }
        }

        private void Show()
        {
            // With neither a page nor a folder selected, the view is cleared.
            if (page == null && folder == null)
            {
                view.ShowNothing();
                return;
            }

            // The page sections show only when no folder is selected, so with both set the folder
            // decides the layout and the chart, while the grid still receives both.
            view.SetPageStuffVisibility(folder == null);
            if (folder != null)
            {
                view.SetFolderGraphContent(folder);
            }

            // A view model is built only for an object that is present, so the grid gets null for
            // the missing one.
            view.RefreshPropertyGrid(folder, folder != null ? new FolderDescriptorViewModel(folder) : null,
                                     page, page != null ? new CrawledPageViewModel(page) : null);
        }

        public void CloseForm()
        {
            // A second call finds view null and returns, so closing twice is harmless.
            if (!TheApp.Instance.Eto || view == null)
            {
                return;
            }

            // Unhooking before disposal means the disposed view can no longer call back into this
            // controller.
            view.VisibleChanged -= View_VisibleChanged;
            view.CloseForm();
            view.DisposeForm();
            view = null;
        }

        public void OnFormClosed()
        {
        }
    }
}
