/*
 * Gives the list tool windows their shared actions on the selected row. Subclasses supply
 * GetSelectedPage and may override CopyToClipboard, which does nothing here. Each action reads the
 * selected page and opens its address, referrer or redirect target in the system browser, or
 * raises GoToUrl or FindReferrerLink for the tab. Every action does nothing when there is no row
 * or no usable address.
 */
using System;
using BrameVel.Spider;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.ObjectModel;

namespace BrameVel.WinFormGui.Tools
{
    /// <summary>
    /// Shared part of the controllers of the tool windows that list pages (find results, HTTP
    /// issues, pages not crawled): the actions on the page of the current row.
    /// </summary>
    public abstract class PageListToolWindowController : IController, ICloseController
    {
        private ICloseView view;

        protected PageListToolWindowController(IView view)
        {
            // The view passed in must also implement ICloseView, or this cast throws
            // InvalidCastException.
            this.view = (ICloseView)view;
            view.Controller = this;
        }

        public IView View
        {
            get { return view as IView; }
        }

        public event EventHandler<ItemEventArgs<Uri>> GoToUrl;
        public event EventHandler<ItemEventArgs<CrawledPage>> FindReferrerLink;

        protected abstract CrawledPage GetSelectedPage();

        /// <summary>
        /// Empty by default, so CopyURL copies nothing unless a subclass routes the text to its
        /// view.
        /// </summary>
        protected virtual void CopyToClipboard(string text)
        {
        }

        public void CopyURL()
        {
            var page = GetSelectedPage();
            if (page != null)
            {
                CopyToClipboard(page.Url);
            }
        }

        public void BrowseURL(IntPtr handle)
        {
            Browse(GetSelectedPage()?.GetPageFullUri(), handle);
        }

        public void BrowseReferrerUrl(IntPtr handle)
        {
            Browse(GetSelectedPage()?.GetPageReferrerFullUri(), handle);
        }

        public void BrowseLocationUrl(IntPtr handle)
        {
            Browse(GetLocationUri(GetSelectedPage()), handle);
        }

        public void GoToReferrerUrl()
        {
            RaiseGoToUrl(GetSelectedPage()?.GetPageReferrerFullUri());
        }

        public void GoToLocationUrl()
        {
            RaiseGoToUrl(GetLocationUri(GetSelectedPage()));
        }

        public void DoFindReferrerLink()
        {
            var page = GetSelectedPage();
            if (page != null)
            {
                FindReferrerLink?.Invoke(this, new ItemEventArgs<CrawledPage>(page));
            }
        }

        /// <summary>
        /// The page a redirect leads to: its Location resolved against the page's own address.
        /// </summary>
        private static Uri GetLocationUri(CrawledPage page)
        {
            Uri uri;
            // Location is resolved against the page address. A relative value such as "z" replaces
            // the last path segment, and an absolute one is taken as is. The result is null when
            // there is no Location or it does not resolve.
            return page != null && !string.IsNullOrEmpty(page.Location) && page.GetPageFullUri() != null
                   && Uri.TryCreate(page.GetPageFullUri(), page.Location, out uri) ? uri : null;
        }

        private static void Browse(Uri uri, IntPtr handle)
        {
            if (uri != null)
            {
                BrowserLauncher.Start(uri.AbsoluteUri, handle);
            }
        }

        private void RaiseGoToUrl(Uri uri)
        {
            if (uri != null)
            {
                GoToUrl?.Invoke(this, new ItemEventArgs<Uri>(uri));
            }
        }

        public void CloseForm()
        {
            // Closes and disposes the view only under Eto, and only once, since the view is
            // cleared afterwards.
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
