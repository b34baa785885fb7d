/*
 * Controller behind the image suggestion tree view. It takes a dictionary of images grouped by key
 * and builds the tree model on a background thread. It passes selection, clipboard, browser and
 * show-in-code or show-in-DOM actions on to the view or to event subscribers. SetDictionary
 * supplies the data; OnLoad, PrepareIfNeeded and InvalidateOldModel start a build through
 * PrepareDataMain. The modelBuilt and modelBuilding flags let OnLoad and PrepareIfNeeded skip a
 * build that is done or running. After each build a one-second, one-shot timer calls the view's
 * ElapsedOneLastTime, and DataIsReady is raised from the worker thread.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BrameVel.BL.Descriptors;
using BrameVel.Spider;
using BrameVel.Spider.DB.Entities;
using BrameVel.Spider.Events;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.Resources;
using System.Threading;
using BrameVel.BL;

namespace BrameVel.WinFormGui.Controls
{
    public class SuggestionTreeImagesController : Forms.IController, IPageSelector
    {

        private readonly ISuggestionTreeImagesView view;
        private Dictionary<string, List<ImgDescriptor>> dic;
        /// <summary>
        /// Total image count supplied by the caller; it is shown in the view and never recomputed
        /// from dic.
        /// </summary>
        public int PreComputedTotal;
        private bool modelBuilt;
        private bool modelBuilding;

        #region - Properties -
        public Dictionary<string, List<ImgDescriptor>> Dic { get { return dic; } }
        public Func<string> DupValueNameFunc { get; set; }
        public Func<string> EmptyTextFunc;
        public Func<string, string> LabelFunc;
        #endregion

        #region - Constructor/Destructor -
        /// <summary>
        /// Serialises model building with invalidation, so the flags and the view's model change
        /// together.
        /// </summary>
        private Object buildLocker = new Object();
        public SuggestionTreeImagesController(ISuggestionTreeImagesView view)
        {
            this.view = view;
            // Routes the controller's own DataIsReady event to the view.
            DataIsReady += new EventHandler(SuggestionTree_DataIsReady);
        }

        private System.Timers.Timer timer;
        private Func<bool> isSelectedFunc;

        /// <summary>
        /// Shuts down the one-shot timer; the next build creates a new one because timer is null
        /// again.
        /// </summary>
        public void Dispose()
        {
            if (timer != null)
            {
                timer.Enabled = false;
                timer.Stop();
                timer.Close();
                timer.Dispose();
                timer = null;
            }
        }
        #endregion

        #region - Methods -

        public void SetDictionary(Dictionary<string, List<ImgDescriptor>> dic, int preComputedTotal)
        {
            // The view's handle is created before its text fields are written.
            view.DoCreateHandle();
            // The group count is the number of keys, so 3 keys holding 40 images in all show 3
            // here, whatever total is passed.
            view.SetTxtGroupsText(dic.Keys.Count.ToString(CultureInfo.CurrentCulture));
            view.SetTxtImagesFoundText(preComputedTotal.ToString(CultureInfo.CurrentCulture));
            this.dic = dic;
            this.PreComputedTotal = preComputedTotal;
        }

        public void OnLoad()
        {
            view.SetLoadProgressPosition();
            // No build runs in the designer, nor when a model already exists or is being built.
            if (!view.IsDesignMode && !modelBuilt && !modelBuilding)
            {
                PrepareDataMain();
            }
        }

        public void PrepareIfNeeded()
        {
            if (!modelBuilt && !modelBuilding)
            {
                PrepareDataMain();
            }
        }

        public void StopPartialProgressIfAny()
        {
            view.StopPartialProgressIfAny();
        }

        /// <summary>
        /// Stops the running builder, then, under the build lock, gives the view a new model and
        /// clears modelBuilt, so the next OnLoad or PrepareIfNeeded will build again.
        /// </summary>
        public void InvalidateOldModel()
        {
            view.StopBuilder();
            lock (buildLocker)
            {
                modelBuilding = true;
                view.CreateNewModel();
                modelBuilt = false;
                modelBuilding = false;
            }

            // Rebuilds at once only when the tree is selected; isSelectedFunc must have been set
            // through SetIsSelectedFunc before this runs.
            if (isSelectedFunc.Invoke())
            {
                PrepareDataMain();
            }
        }


        public void SetIsSelectedFunc(Func<bool> isSelectedFunc)
        {
            this.isSelectedFunc = isSelectedFunc;
        }

        private bool IsSelected()
        {
            return isSelectedFunc.Invoke();
        }

        protected void PrepareDataMain()
        {
            view.SetWaitCursor();
            // The build runs on a background thread that copies the caller's culture and UI
            // culture, so formatting during the build matches the UI thread; IsBackground lets the
            // process exit while a build is running.
            new Thread(PrepareDataMainAsynch){ CurrentCulture = CultureInfo.CurrentCulture, CurrentUICulture = CultureInfo.CurrentUICulture,IsBackground = true }.Start();
        }

        private void PrepareDataMainAsynch()
        {
            // The flags are set under the lock, so InvalidateOldModel waits for a running build to
            // finish before it replaces the model.
            lock (buildLocker)
            {
                modelBuilt = false;
                modelBuilding = true;
                view.BuildModel();
                modelBuilt = true;
                modelBuilding = false;
            }
            view.SetProgressBarToMaxValue();
            // The timer is reused across builds; its handler is detached before being attached
            // again, so it fires once per build rather than once for every earlier build.
            if (timer == null)
            {
                timer = new System.Timers.Timer();
            }
            else
            {
                timer.Stop();
                timer.Enabled = false;
                timer.Elapsed -= timer_ElapsedOneLastTime;
            }
            timer.Interval = 1000;
            // With AutoReset false, the timer fires a single time, one second after the build
            // finishes.
            timer.AutoReset = false;
            timer.Elapsed += timer_ElapsedOneLastTime;
            timer.Enabled = true;
            // Raised on the worker thread, so the view's SuggestionTree_DataIsReady runs on that
            // thread too.
            OnDataIsReady(EventArgs.Empty);
        }

        private void timer_ElapsedOneLastTime(object sender, System.Timers.ElapsedEventArgs e)
        {
            view.ElapsedOneLastTime();
            // Dispose sets timer to null, hence the check.
            if (timer != null)
            {
                timer.Enabled = false;
                timer.Stop();
            }
        }

        protected event EventHandler DataIsReady;
        protected virtual void OnDataIsReady(EventArgs e)
        {
            var handler = DataIsReady;
            if (handler != null) handler(this, e);
        }

        private void SuggestionTree_DataIsReady(object sender, EventArgs e)
        {
            view.SuggestionTree_DataIsReady();
        }

        /// <summary>
        /// Forwards a page-selection event from the view to PageNodeSelected subscribers and keeps
        /// the original sender.
        /// </summary>
        public void OnPageNodeSelected(object sender, CrawledPageEventArgs e)
        {
            var handler = PageNodeSelected;
            if (handler != null) handler(sender, e);
        }
        public event EventHandler<CrawledPageEventArgs> PageNodeSelected;

        #region - Copy/Browse -
        public void CopyPageURL()
        {
            var page = view.GetSelectedPage(false);
            if (page == null)
            {
                return;
            }
            // The full URI comes from the selected page; when no page is selected, nothing is
            // copied.
            var fullUrl = page.GetPageFullUri();
            view.CopyToClipboard(fullUrl.ToString());
        }

        public void BrowsePageURL(IntPtr handle)
        {
            var page = view.GetSelectedPage(false);
            if (page == null)
            {
                return;
            }
            var fullUrl = page.GetPageFullUri();
            BrowserLauncher.Start(fullUrl.ToString(), handle);
        }

        public void CopyImageURL()
        {
            var img = view.GetSelectedImage();
            if (img == null)
            {
                return;
            }
            // Falls back to the raw Src text when the image has no Url.
            string src = img.Url != null ? img.Url.ToString() : img.Src;
            view.CopyToClipboard(src);
        }

        public void BrowseImageURL(IntPtr handle)
        {
            var img = view.GetSelectedImage();
            if (img == null) { return; }
            // An image without a Url cannot be opened in a browser, so the action does nothing.
            if (img.Url == null) { return; }

            BrowserLauncher.Start(img.Url.ToString(), handle);
        }
        #endregion

        #region - Show In Code/DOM -

        public delegate void OnShowInDelegate(ItemEventArgs<CodeCoord> e);

        /// <summary>
        /// Builds a code coordinate from the selected image and hands it to the given callback,
        /// such as OnShowInCode or OnShowInDom, whose signatures match the delegate.
        /// </summary>
        public void OnShowInSomewhere(OnShowInDelegate onShowInDelegate)
        {
            var cc = CodeCoord.GetCodeCoord(view.GetSelectedImage());
            onShowInDelegate(new ItemEventArgs<CodeCoord>(cc));
        }

        public event EventHandler<ItemEventArgs<CodeCoord>> ShowInCode;

        public virtual void OnShowInCode(ItemEventArgs<CodeCoord> e)
        {
            var handler = ShowInCode;
            if (handler != null) handler(this, e);
        }
        public event EventHandler<ItemEventArgs<CodeCoord>> ShowInDom;

        public virtual void OnShowInDom(ItemEventArgs<CodeCoord> e)
        {
            var handler = ShowInDom;
            if (handler != null) handler(this, e);
        }

        #endregion

        #region - IPageSelector -

        public CrawledPage GetSelectedPage()
        {
            // The copy and browse actions pass false to the view; this interface method passes
            // true.
            return view.GetSelectedPage(true);
        }
        #endregion

        #region - Right-click menu -
        public void DoRightMenuClick(float mouseX, float mouseY)
        {
            // The node under the pointer is selected; when the view returns no image there, no
            // menu is shown.
            ImgDescriptor srcimg = view.GetAndSelectImageNodeAt(mouseX, mouseY);
            if (srcimg == null)
            {
                return;
            }

            var menuItems = ChoseMenuItemsForImage(srcimg);
            view.SetMenuItemsVisibility(menuItems);
            view.ShowContextMenu(mouseX, mouseY);
        }

        public enum ContextMenuItem
        {
            CopyPageURL,
            BrowsePageURL,
            CopyImageURL,
            BrowseImageURL,
            ShowInCode,
            ShowInDOM
        }


        /// <summary>
        /// Page items appear only when the image has a source page, and BrowseImageURL only when
        /// the image is not embedded. For example, an embedded image with a page gives CopyPageURL,
        /// BrowsePageURL, CopyImageURL, ShowInCode and ShowInDOM.
        /// </summary>
        private List<ContextMenuItem> ChoseMenuItemsForImage(ImgDescriptor img)
        {
            var ret = new List<ContextMenuItem>();
            if (img.SourcePage != null)
            {
                ret.Add(ContextMenuItem.CopyPageURL);
                ret.Add(ContextMenuItem.BrowsePageURL);
            }
            ret.Add(ContextMenuItem.CopyImageURL);
            if (!img.Embedded)
            {
                ret.Add(ContextMenuItem.BrowseImageURL);
            }
            ret.Add(ContextMenuItem.ShowInCode);
            ret.Add(ContextMenuItem.ShowInDOM);
            return ret;
        }
        #endregion - Right-click menu -
        #endregion

        #region - IController -
        public Forms.IView View
        {
            // The cast throws InvalidCastException if the view does not also implement
            // Forms.IView.
            get { return (Forms.IView)view; }
        }
        #endregion
    }
}
