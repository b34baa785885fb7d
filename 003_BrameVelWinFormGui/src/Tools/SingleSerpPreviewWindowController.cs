/*
 * Holds the search-result preview view and passes each selected page to the controller of the serp
 * item view nested in it. CloseForm closes, disposes and drops the view, but only when
 * TheApp.Instance.Eto is set.
 */
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.WinFormGui.ObjectModel;

namespace BrameVel.WinFormGui.Tools
{
    /// <summary>
    /// Shows the selected page as a search result would show it.
    /// </summary>
    public class SingleSerpPreviewWindowController : IController, ICloseController
    {
        private ISingleSerpPreviewWindowView view;

        public SingleSerpPreviewWindowController(ISingleSerpPreviewWindowView view)
        {
            this.view = view;
            view.Controller = this;
        }

        public IView View
        {
            get { return view; }
        }

        /// <summary>
        /// The nested controller must be a SerpItemController, or the cast throws. The page is
        /// passed on at once, visible or not, with no deferred loading.
        /// </summary>
        public void SetContent(CrawledPage page)
        {
            ((SerpItemController)view.GetSerpItemView().Controller).SetContent(page);
        }

        public void CloseForm()
        {
            // A repeat call finds view null and returns.
            if (!TheApp.Instance.Eto || view == null)
            {
                return;
            }

            view.CloseForm();
            view.DisposeForm();
            view = null;
        }

        public void OnFormClosed()
        {
        }
    }
}
