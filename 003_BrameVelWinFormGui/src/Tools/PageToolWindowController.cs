using System;
using BrameVel.BL.Filters;
using BrameVel.Spider;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.WinFormGui.ObjectModel;

namespace BrameVel.WinFormGui.Tools
{
    /// <summary>
    /// Shared part of the controllers of the tool windows that show the page selected in their
    /// tab: a new page is shown at once while the window is visible, otherwise when it next loads.
    /// </summary>
    public abstract class PageToolWindowController : IController, ICloseController
    {
        private ICloseView view;
        private bool needsToBeLoaded;

        protected PageToolWindowController(IView view)
        {
            this.view = (ICloseView)view;
            view.Controller = this;
        }

        public IView View
        {
            get { return view as IView; }
        }

        protected PageHolder PageHolder { get; private set; }

        public event EventHandler<ItemEventArgs<CodeCoord>> ShowInCode;
        public event EventHandler<ItemEventArgs<CodeCoord>> ShowInDom;

        public void SetContent(PageHolder pageHolder)
        {
            // Selecting the page already shown does not reload it.
            if (pageHolder?.Page == PageHolder?.Page)
            {
                return;
            }

            PageHolder = pageHolder;
            needsToBeLoaded = true;

            if (IsToolVisible())
            {
                LoadContent();
            }
        }

        public void LoadContent()
        {
            if (!needsToBeLoaded)
            {
                return;
            }

            needsToBeLoaded = false;
            Show(PageHolder?.Page);
        }

        protected abstract bool IsToolVisible();

        /// <summary>
        /// Fills the view with the page; null clears it.
        /// </summary>
        protected abstract void Show(CrawledPage page);

        protected void RaiseShowInCode(ISourceCoordItem item)
        {
            RaiseShowInCode(item != null ? CodeCoord.GetCodeCoord(item) : null);
        }

        protected void RaiseShowInDom(ISourceCoordItem item)
        {
            RaiseShowInDom(item != null ? CodeCoord.GetCodeCoord(item) : null);
        }

        protected void RaiseShowInCode(CodeCoord coord)
        {
            if (coord != null)
            {
                ShowInCode?.Invoke(this, new ItemEventArgs<CodeCoord>(coord));
            }
        }

        protected void RaiseShowInDom(CodeCoord coord)
        {
            if (coord != null)
            {
                ShowInDom?.Invoke(this, new ItemEventArgs<CodeCoord>(coord));
            }
        }

        public void CloseForm()
        {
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
