/*
 * Presents the images of one crawled page in a sortable grid and answers the grid's commands for
 * the selected row. SetContent records the page and marks it for loading, and LoadContent binds
 * its image list only when the tool is visible, so hidden windows defer the work. Row commands
 * either open the image URL in a browser or raise events that other windows handle: show the image
 * in source code or DOM, or go to the robots.txt rule blocking it. Robots checks look up a parsed
 * robots.txt in BotsDic by the image URL's scheme, host and port, and cache each answer per
 * absolute URL.
 */
namespace BrameVel.WinFormGui.Tools
{
    using System;
    using System.Collections.Generic;

    using BrameVel.BL.Descriptors;
    using BrameVel.BL.Filters;
    using BrameVel.BL.RobotsTxtStuff;
    using BrameVel.Spider;
    using BrameVel.Spider.DB.Entities;
    using BrameVel.Spider.RobotsTxt;
    using BrameVel.WinFormGui.Forms;
    using BrameVel.WinFormGui.GuiInterfaces;
    using BrameVel.WinFormGui.Helpers;
    using BrameVel.WinFormGui.ObjectModel;

    public class PageImgsWindowController : IController, ICloseController
    {
        /// <summary>
        /// Registers itself as the view's controller, so calls from the view come back to this
        /// instance.
        /// </summary>
        public PageImgsWindowController(IPageImgsWindowView view)
        {
            this.view = view;
            view.Controller = this;
        }

        public IView View
        {
            get
            {
                return this.view;
            }
        }

        /// <summary>
        /// Parsed robots.txt files keyed by the text GetLeftPart(UriPartial.Authority) returns. It
        /// must be set before any robots check runs, because the lookup dereferences it.
        /// </summary>
        public Dictionary<string, IRobotsTxt> BotsDic
        {
            get; set;
        }

        #region Private Fields

        private IPageImgsWindowView view;
        /// <summary>
        /// Robots results already computed, keyed by absolute URL with an exact, culture-invariant
        /// comparison.
        /// </summary>
        private Dictionary<string, RobotsTxtBlockResult> botResDic = new Dictionary<string, RobotsTxtBlockResult>(StringComparer.InvariantCulture);

        private PageHolder pageHolder;
        private List<ImgDescriptor> list;
        #endregion

        /// <summary>
        /// Both null, or both set with the same Page, means nothing changed, so the grid is not
        /// rebuilt. The new holder is stored even when the view is disposed, but then no load is
        /// scheduled.
        /// </summary>
        public void SetContent(PageHolder pageHolder)
        {
            if (pageHolder == null && this.pageHolder == null)
            {
                return;
            }

            if ((pageHolder != null) && (this.pageHolder != null) && (pageHolder.Page == this.pageHolder.Page))
            {
                return;
            }

            this.pageHolder = pageHolder;

            if (this.view.IsSomethingDisposed())
            {
                return;
            }

            this.needsToBeLoaded = true;

            // A hidden tool only keeps the flag; a later LoadContent call does the binding once it
            // is needed.
            if (this.view.IsToolVisible())
            {
                this.LoadContent();
            }
        }

        private bool needsToBeLoaded = false;

        public void LoadContent()
        {
            // The flag makes repeated calls cheap: after one load, nothing happens until
            // SetContent brings a different page.
            if (!this.needsToBeLoaded)
            {
                return;
            }

            // Any missing link in the chain yields an empty list, so the grid is cleared instead
            // of keeping the previous page's images.
            var imgs =
                (this.pageHolder != null) && (this.pageHolder.PageImages != null) && (this.pageHolder.PageImages.Imgs != null)
                    ? this.pageHolder.PageImages.Imgs
                    : new List<ImgDescriptor>();

            this.SetResults(imgs);

            this.needsToBeLoaded = false;
        }

        #region Private Methods

        private void SetResults(List<ImgDescriptor> resultList)
        {
            list = resultList;

            this.BindFilteredList();
        }

        /// <summary>
        /// Keeps at most 40 characters of Src: a 55-character source becomes its first 40
        /// characters plus " [...]", 46 in all, while one of exactly 40 is returned unchanged.
        /// </summary>
        public string GetEmbeddedImageTruncatedText(ImgDescriptor link)
        {
            if ((link == null) || (link.Src == null))
            {
                return string.Empty;
            }

            int maxChars = 40;

            if (link.Src.Length <= maxChars)
            {
                return link.Src;
            }

            return (link.Src.Substring(0, maxChars) + " [...]");
        }

        /// <summary>
        /// An authority with no entry gives null, which callers read as no rule applying.
        /// </summary>
        private IRobotsTxt GetCachedRobotsTxt(string authority)
        {
            IRobotsTxt ret;
            this.BotsDic.TryGetValue(authority, out ret);
            return ret;
        }

        /// <summary>
        /// Hands the whole stored list to the view, which binds it with sorting.
        /// </summary>
        public void BindFilteredList()
        {
            var filtered = list;
            this.view.SortableBind(filtered);
        }

        #endregion

        #region Public Methods

        public void BrowseUrl(IntPtr handle)
        {
            var link = this.GetCurrentRowItem();
            if (link == null)
            {
                return;
            }

            if (link.Url == null)
            {
                return;
            }

            BrowserLauncher.Start(link.Url.ToString(), handle);
        }

        public void DoShowInCode()
        {
            var link = this.GetCurrentRowItem();
            if (link == null)
            {
                return;
            }

            var cd = CodeCoord.GetCodeCoord(link);
            OnShowInCode(new ItemEventArgs<CodeCoord>(cd));
        }

        public void DoShowInDom()
        {
            var link = this.GetCurrentRowItem();
            if (link == null)
            {
                return;
            }

            var cd = CodeCoord.GetCodeCoord(link);
            this.OnShowInDom(new ItemEventArgs<CodeCoord>(cd));
        }

        /// <summary>
        /// Without a loaded page no row counts as selected, which stops every row command early.
        /// </summary>
        public ImgDescriptor GetCurrentRowItem()
        {
            if ((this.pageHolder == null) || (this.pageHolder.Page == null))
            {
                return null;
            }

            return this.view.GetCurrentRowItemInView();
        }

        /// <summary>
        /// First asks for the robots.txt of the row's host to be opened, then, if a rule matches,
        /// raises ShowInRobotsTxt so that rule can be located.
        /// </summary>
        public void DoShowBlockingRobotsTxt()
        {
            var link = this.view.GetCurrentRowItemInView();
            if (link == null)
            {
                return;
            }

            GridToolsHelper.FireGoToPropertyEvent(link, x => GetBlockingRobotsTxtUri(x), this.OnGoToUrl);

            bool allowed;
            var dir = GetBlockingPathDirectiveItem(this.BotsDic, link, out allowed);
            if (dir != null)
            {
                this.OnShowInRobotsTxt(new ItemEventArgs<PathDirectiveItem>(dir));
            }
        }

        /// <summary>
        /// Memoizes the robots answer per absolute URL so repeated grid queries do not re-evaluate
        /// the rules; a null absolute URL gives null.
        /// </summary>
        private RobotsTxtBlockResult GetBlockingPathDirectiveItem(Dictionary<string, IRobotsTxt> dictionary, ImgDescriptor link)
        {
            string url = link.AbsoluteUrl;

            if (url == null)
            {
                return null;
            }

            RobotsTxtBlockResult res;

            if (!this.botResDic.TryGetValue(url, out res))
            {
                bool allowed;
                var dir = GetBlockingPathDirectiveItem(this.BotsDic, link, out allowed);

                res = new RobotsTxtBlockResult()
                {
                    AbsoluteUrl = link.AbsoluteUrl,
                    Allowed = allowed,
                    BlockingDirective = dir
                };

                this.botResDic[url] = res;
            }

            return res;
        }

        /// <summary>
        /// Defaults to allowed with no directive. External, embedded and URL-less images, and hosts
        /// without a cached robots.txt, keep that default; otherwise IsUrlAllowed gives the verdict
        /// and fills in the matching directive by reference.
        /// </summary>
        private PathDirectiveItem GetBlockingPathDirectiveItem(Dictionary<string, IRobotsTxt> dictionary, ImgDescriptor link, out bool allowed)
        {
            allowed = true;

            if (!link.Internal)
            {
                return null;
            }

            if (link.Embedded)
            {
                return null;
            }

            if (link.Url == null)
            {
                return null;
            }

            string authority = link.Url.GetLeftPart(UriPartial.Authority);

            var bot = this.GetCachedRobotsTxt(authority);
            if (bot == null)
            {
                return null;
            }

            PathDirectiveItem dir = null;
            allowed = bot.IsUrlAllowed(link.Url, ref dir, null);

            return dir;
        }

        private Uri GetBlockingRobotsTxtUri(ImgDescriptor linkDescriptor)
        {
            return new Uri(linkDescriptor.Url.GetLeftPart(UriPartial.Authority) + "/robots.txt");
        }

        public RobotsTxtBlockResult GetBlockingPathDirectiveItem(ImgDescriptor link)
        {
            return this.GetBlockingPathDirectiveItem(this.BotsDic, link);
        }

        #endregion

        #region Events

        public event EventHandler<ItemEventArgs<Uri>> GoToUrl;

        /// <summary>
        /// Copying the delegate first means a handler removed after the null check cannot leave a
        /// null to invoke.
        /// </summary>
        protected virtual void OnGoToUrl(ItemEventArgs<Uri> e)
        {
            var handler = this.GoToUrl;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public event EventHandler<ItemEventArgs<CodeCoord>> ShowInCode;

        protected virtual void OnShowInCode(ItemEventArgs<CodeCoord> e)
        {
            var handler = this.ShowInCode;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public event EventHandler<ItemEventArgs<CodeCoord>> ShowInDom;

        protected virtual void OnShowInDom(ItemEventArgs<CodeCoord> e)
        {
            var handler = this.ShowInDom;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public event EventHandler<ItemEventArgs<PathDirectiveItem>> ShowInRobotsTxt;

        protected virtual void OnShowInRobotsTxt(ItemEventArgs<PathDirectiveItem> e)
        {
            var handler = this.ShowInRobotsTxt;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion

        /// <summary>
        /// The menu entry is offered only for a disallowed URL whose blocking directive is known.
        /// </summary>
        public bool ShouldAddShowBlockingRobotsTxtMenuItem(ImgDescriptor link)
        {
            bool allowed;
            var dir = GetBlockingPathDirectiveItem(this.BotsDic, link, out allowed);
            return !allowed && (dir != null);
        }

        /// <summary>
        /// Does nothing unless TheApp.Instance.Eto is set; otherwise the view is closed, disposed
        /// and released, and methods that use the view cannot be called afterwards.
        /// </summary>
        public void CloseForm()
        {
            if (!TheApp.Instance.Eto)
            {
                return;
            }

            this.view.CloseForm();
            this.view.DisposeForm();
            this.view = null;
        }

        public void OnFormClosed()
        {
        }
    }
}
