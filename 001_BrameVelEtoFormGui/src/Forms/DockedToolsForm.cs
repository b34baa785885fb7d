/*
 * Hosts a main view inside one or two collapsible tool panes, one docked right and one docked
 * bottom, and fills those panes with tool windows picked from Toolset arrays. A factory builds the
 * panes and nests the view inside them. FillDockedToolsForm, or the view constructor, stores the
 * view's controller as dockContent and subscribes to its events. AddTools then asks
 * GetOrCreateToolWindow for each toolset, which creates a window and its controller only when
 * dockContent supports that tool, and routes the controller's events back into this form.
 * CompleteForm adds the page-selection, referrer and histogram subscriptions, after which events
 * from dockContent push data into whichever controllers exist. The robots.txt and hreflang
 * dictionaries are shared state: they are handed to several controllers and refreshed under a lock
 * when their events arrive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrameVel.EtoFormGui.Controls;
using BrameVel.WinFormGui.Forms;
using BrameVel.BL.Filters;
using BrameVel.BL.Histogram;
using BrameVel.BL.SearchStuff;
using BrameVel.EtoFormGui.ObjectModel;
using BrameVel.EtoFormGui.Tools;
using BrameVel.Spider;
using BrameVel.Spider.DB;
using BrameVel.Spider.DB.Entities;
using BrameVel.Spider.Events;
using BrameVel.Spider.Folder;
using BrameVel.Spider.Links;
using BrameVel.Spider.RobotsTxt;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.WinFormGui.Forms.Readability;
using Eto.Forms;
using Eto.Drawing;
using BrameVel.WinFormGui.Tools;
using PageWrapper = BrameVel.BL.IntSuggestions.PageWrapper;

namespace BrameVel.EtoFormGui.Forms
{
    public class DockedToolsForm : CustomTabPage
                                  , ITabForm
    {
        #region A C T I O N S

        /// <summary>
        /// Each tool is a window plus its controller, held in paired fields. Both stay null until
        /// GetOrCreateToolWindow builds that tool. The null check on the window field is what stops
        /// a second request for the same toolset from creating another window, and every event
        /// handler tests the controller for null, so a tool that was never created is skipped.
        /// </summary>
        private DomWindowController domWindowController;
        private DomWindow domWindow;
        private HtmlWindowController htmlWindowController;
        private HtmlWindow htmlWindow;
        private CrawlSessionWindowController sessionWindowController;
        private CrawlSessionWindow sessionWindow;
        private PropertyWindowController propertyWindowController;
        private PropertyWindow propertyWindow;
        private OutputWindowController outputWindowController;
        private OutputWindow outputWindow;
        private FindResultWindowController findResultWindowController;
        private FindResultWindow findResultWindow;
        private HttpIssuesWindowController httpIssuesWindowController;
        private HttpIssuesWindow httpIssuesWindow;
        private NonCrawledWindowController nonCrawledWindowController;
        private NonCrawledWindow nonCrawledWindow;
        private PageLinksWindowController pageLinksWindowController;
        private PageLinksWindow pageLinksWindow;
        private PageImgsWindowController pageImgsWindowController;
        private PageImgsWindow pageImgsWindow;
        private HeadingsWindowController headingsWindowController;
        private HeadingsWindow headingsWindow;
        private SingleSerpPreviewWindowController singleSerpPreviewWindowController;
        private SingleSerpPreviewWindow singleSerpPreviewWindow;
        private ValidationWindowController validationWindowController;
        private ValidationWindow validationWindow;
        private ViewStateWindowController viewStateWindowController;
        private ViewStateWindow viewStateWindow;
        private HistogramWindowController histogramWindowController;
        private HistogramWindow histogramWindow;
        private PageCssJsWindowController pageAssetsWindowController;
        private PageCssJsWindow pageAssetsWindow;
        private ScreenshotWindowController screenshotWindowController;
        private PlainTextWindowController plainTextWindowController;
        private PlainTextWindow plainTextWindow;
        private HRefLangWindowController hRefLangWindowController;
        private HRefLangWindow hRefLangWindow;
        private LangDirectivesWindowController langDirectivesWindowController;
        private LangDirectivesWindow langDirectivesWindow;
        private CrawlProgressWindowController crawlProgressWindowController;
        private CrawlProgressWindow crawlProgressWindow;

        /// <summary>
        /// The controller of the wrapped view. Most lookups first cast this object to the needed
        /// interface and, failing that and if it is also an IView, try its Controller. It is null
        /// until the view constructor or FillDockedToolsForm runs.
        /// </summary>
        private IController dockContent;
        /// <summary>
        /// Collects the pane controls passed to AddTabControl, which the factories call after tabs
        /// are added and selected. It is null on a form built by the placeholder constructor until
        /// FillDockedToolsForm creates it.
        /// </summary>
        private List<CollapsibleTabControl> collapsibleTabControls;

        /// <summary>
        /// Default tool set for the right pane. AddTools walks the array by index, so tab order
        /// follows array order. A tool that dockContent does not support gets no tab, and the ones
        /// after it move up.
        /// </summary>
        public static Toolset[] RightTools =
            new Toolset[]
            {
                Toolset.CrawlProgress
                , Toolset.Session
                , Toolset.Property
                , Toolset.Html
                , Toolset.Dom
                , Toolset.PlainText
            };

        /// <summary>
        /// Default tool set for the bottom pane. The same rules apply as for RightTools: array
        /// order gives tab order, and unsupported entries are skipped without leaving a gap.
        /// </summary>
        public static Toolset[] BottomTools =
            new Toolset[]
            {
                Toolset.OutputWindow
                , Toolset.HistogramAll
                , Toolset.HttpIssueList
                , Toolset.NonCrawledList
                , Toolset.FindResult
                , Toolset.PageLinkList
                , Toolset.PageImgsList
                , Toolset.IntSuggestion
                , Toolset.CodeDirectives
                , Toolset.Headings
                , Toolset.PageSingleSerpPreview
                , Toolset.Validation
                , Toolset.ViewState
                , Toolset.PageAssetList
            };

        #endregion

        /// <summary>
        /// Set to true only by the image-and-title constructor, which builds a tab with no view,
        /// pane or dockContent.
        /// </summary>
        public bool IsEmpty { get; set; }
        //i.e. only tabpage with no ctrl yet; so it can be formed later

        public DockedToolsForm(IView view, Control content, Image image
                             , Image imageClosureActive, Image imageClosurePassive
                             , Image imageMaximizeActive, Image imageMaximizePassive
                             , List<CustomTabPage> dependencies = null)
                : base(view, content, image, imageClosureActive, imageClosurePassive
                     , imageMaximizeActive, imageMaximizePassive, dependencies)
        {
            // dockContent must be set before SetDockContent runs, because every subscription there
            // is looked up from it. The list is created here because AddTabControl appends to it.
            this.dockContent = view.Controller;
            this.collapsibleTabControls = new List<CollapsibleTabControl>();

            this.SetDockContent();
        }
        /// <summary>
        /// Placeholder constructor. It records only the images and title and marks the form empty.
        /// FillDockedToolsForm must be called before tools are added: until then dockContent is
        /// null, so GetOrCreateToolWindow finds no feeders, and collapsibleTabControls is null, so
        /// AddTabControl would throw NullReferenceException.
        /// </summary>
        public DockedToolsForm(Image image, string tabTitle, Image imageClosureActive, Image imageClosurePassive
                                                           , Image imageMaximizeActive, Image imageMaximizePassive)
        {
            this.Image = image;
            this.ImageClosureActive = imageClosureActive;
            this.ImageClosurePassive = imageClosurePassive;
            this.ImageMaximizeActive = imageMaximizeActive;
            this.ImageMaximizePassive = imageMaximizePassive;
            this.TabTitle = tabTitle;

            this.IsEmpty = true;
        }

        /// <summary>
        /// robots.txt data per site, keyed by IRobotsTxt.UriLeftPart with an invariant,
        /// case-insensitive comparer, so keys differing only in letter case map to one entry. The
        /// same instance is assigned to the BotsDic property of several controllers in
        /// GetOrCreateToolWindow, and SetDockContent clears it.
        /// </summary>
        private Dictionary<string, IRobotsTxt> botsDic = new Dictionary<string, IRobotsTxt>(StringComparer.InvariantCultureIgnoreCase);
        /// <summary>
        /// hreflang map keyed by page Uri. It is assigned to the HRefLangDic property of two
        /// controllers. The field itself is never reassigned: hrefLangFeeder_HRefLangMapBuilt
        /// clears and refills this same instance.
        /// </summary>
        private Dictionary<Uri, PageWrapper> hreflangDic = new Dictionary<Uri, PageWrapper>();

        /// <summary>
        /// Second-stage setup for a placeholder form made by CreateEmptyTabForm. It lets the base
        /// class take the view, content and dependency list, then runs the same steps as the view
        /// constructor. Calling it again starts a fresh pane list, and SetDockContent clears
        /// botsDic.
        /// </summary>
        public void FillDockedToolsForm(IView view, Control content, List<CustomTabPage> dependencies = null)
        {
            this.FillCustomTabPage(view, content, dependencies);

            this.dockContent = view.Controller;
            this.collapsibleTabControls = new List<CollapsibleTabControl>();

            this.SetDockContent();
        }

        /// <summary>
        /// Adds no behaviour of its own; it forwards straight to the base handler.
        /// </summary>
        void Instance_LanguageChanged(object sender, EventArgs e)
        {
            base.Instance_LanguageChanged(sender, e);
        }

        /// <summary>
        /// Closes through the base class first, then disposes this form with disposing set to true.
        /// </summary>
        public void CloseForm()
        {
            base.CloseForm();
            this.DisposeForm(true);
        }
        /// <summary>
        /// Forwards the disposing flag unchanged to the base Dispose.
        /// </summary>
        public void DisposeForm(bool disposing)
        {
            base.Dispose(disposing);
        }

        #region T O O L S E T

        /// <summary>
        /// Adds one tab to the pane for each toolset that GetOrCreateToolWindow actually creates. A
        /// null result, meaning the tool is unsupported or already created, is skipped. Each
        /// created tab is also appended to dependencies when a list is given.
        /// </summary>
        public void AddTools(Toolset[] tools, CollapsibleTabControl ctc, ref List<CustomTabPage> dependencies)
        {
            int length = tools.Count();
            for (int i = 0; i < length; i++)
            {
                var tool = tools[i];
                // Every non-null result comes from CreateTabForm, which returns a CustomTabPage,
                // so the cast to CustomTabPage below holds.
                ITabForm toolWindow = this.GetOrCreateToolWindow(tool);
                if (toolWindow != null)
                {
                    if (dependencies != null)
                        dependencies.Add((CustomTabPage)toolWindow);

                    // The third argument is true only for the array's last index. For example,
                    // with three tools where the third is unsupported, no call receives true.
                    ctc.AddTabPage(toolWindow
                                 , false
                                 , i == (length - 1));
                }
            }
        }
        /// <summary>
        /// Records a pane. The factories call it after the pane's tabs are added and its selection
        /// is set.
        /// </summary>
        public void AddTabControl(CollapsibleTabControl tabControl)
        {
            collapsibleTabControls.Add(tabControl);
        }

        /// <summary>
        /// Adds the three subscriptions not made by SetDockContent, using the same lookup on
        /// dockContent and then its controller. Unlike SetDockContent it does not unsubscribe
        /// first, so calling it twice on one form attaches each handler twice. Both factories call
        /// it once, after AddTools.
        /// </summary>
        private void CompleteForm()
        {
            var nodeSelector = dockContent as IPageNodeSelector;
            if (nodeSelector == null && dockContent is IView)
                nodeSelector = ((IView)dockContent).Controller as IPageNodeSelector;
            if (nodeSelector != null)
                nodeSelector.PageNodeSelected += PageNodeSelector_PageNodeSelected;

            var refferedLinkFinder = dockContent as IReferrerLinkFinder;
            if (refferedLinkFinder == null && dockContent is IView)
                refferedLinkFinder = ((IView)dockContent).Controller as IReferrerLinkFinder;
            if (refferedLinkFinder != null)
                refferedLinkFinder.FindReferrerLink += FindReferrerLink;

            var histSource = dockContent as IHistogramSource;
            if (histSource == null && dockContent is IView)
                histSource = ((IView)dockContent).Controller as IHistogramSource;
            if (histSource != null)
                histSource.HistographSourceChanged += histSource_HistographSourceChanged;
        }

        /// <summary>
        /// Builds a plain view tab with no tool panes. The closure icons come from embedded
        /// resources, there are no maximize icons, and padding is 6.
        /// </summary>
        public static CustomTabPage CreateBasicTabForm(IView view, string name = null, Image image = null)
        {
            Image imageClosureActive = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_TabClosureActive.png");
            Image imageClosurePassive = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_TabClosurePassive.png");
            Image imageMaximizeActive = null;
            Image imageMaximizePassive = null;

            return new CustomTabPage(view, image, imageClosureActive, imageClosurePassive,
                                     imageMaximizeActive, imageMaximizePassive)
            {
                Padding = 6
            };
        }
        /// <summary>
        /// Builds a CustomTabPage with no view, using the parameterless constructor and setting
        /// only the images and the title.
        /// </summary>
        public static CustomTabPage CreateEmptyTabPage(Image image = null, string tabTitle = null)
        {
            Image imageClosureActive = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_TabClosureActive.png");
            Image imageClosurePassive = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_TabClosurePassive.png");
            Image imageMaximizeActive = null;
            Image imageMaximizePassive = null;

            return new CustomTabPage()
            {
                Image = image
                , ImageClosureActive = imageClosureActive
                , ImageClosurePassive = imageClosurePassive
                , ImageMaximizeActive = imageMaximizeActive
                , ImageMaximizePassive = imageMaximizePassive
                , TabTitle = tabTitle
            };
        }
        /// <summary>
        /// Builds an empty DockedToolsForm with IsEmpty true, ready for FillComplexTabForm to fill
        /// in later.
        /// </summary>
        public static DockedToolsForm CreateEmptyTabForm(Image image = null, string tabTitle = null)
        {
            Image imageClosureActive = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_TabClosureActive.png");
            Image imageClosurePassive = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_TabClosurePassive.png");
            Image imageMaximizeActive = null;
            Image imageMaximizePassive = null;

            return new DockedToolsForm(image, tabTitle
                                     , imageClosureActive
                                     , imageClosurePassive
                                     , imageMaximizeActive
                                     , imageMaximizePassive);
        }

        /// <summary>
        /// Turns an empty form into a full one. It builds the right and bottom panes only for
        /// non-empty tool arrays, nests the view inside them, sets up the form, adds the tools,
        /// wires the events, then selects the starting tab in each pane.
        /// </summary>
        public static DockedToolsForm FillComplexTabForm(DockedToolsForm form, IView view, string name = null
                                                      , Toolset[] rightTools = null, int selectedRightIndex = 0
                                                        , bool collapseRight = false
                                                      , Toolset[] bottomTools = null, int selectedBottomIndex = 0
                                                        , bool collapseBottom = false)
        {
            var dependencies = new List<CustomTabPage>();

            CollapsibleTabControl rightTabControl = null;
            // The pane name is built from name: for example "main" gives
            // "main_rightToolsTabControl", and a null name gives "_rightToolsTabControl".
            // collapseRight chooses the Collapsed or Expanded start state, and the colours and
            // border come from the current theme.
            if (rightTools != null && rightTools.Count() > 0)
            {
                rightTabControl
                        = new CollapsibleTabControl(CollapsibleTabControl.DockType.Right
                                                  , collapseRight ? CollapsibleTabControl.DockState.Collapsed : CollapsibleTabControl.DockState.Expanded
                                                  , 430, 18, 100, false, 18, 5, false
                                                  , string.Format("{0}_rightToolsTabControl", name))
                        {
                            BorderWidth = ThemeManager.CurrentTheme.TabPage_BorderWidth,
                            BorderColor = ThemeManager.CurrentTheme.TabPageLev2_BorderColor,
                            BackgroundColor = ThemeManager.CurrentTheme.TabPageLev2_BackColor
                        };
            }

            CollapsibleTabControl bottomTabControl = null;
            // Built the same way as the right pane, with DockType.Bottom, the bottom set of size
            // arguments, collapseBottom and the suffix "_bottomToolsTabControl".
            if (bottomTools != null && bottomTools.Count() > 0)
            {
                bottomTabControl
                        = new CollapsibleTabControl(CollapsibleTabControl.DockType.Bottom
                                                  , collapseBottom ? CollapsibleTabControl.DockState.Collapsed : CollapsibleTabControl.DockState.Expanded
                                                  , 200, 18, 200, false, 18, 5, false
                                                  , string.Format("{0}_bottomToolsTabControl", name))
                        {
                            BorderWidth = ThemeManager.CurrentTheme.TabPage_BorderWidth,
                            BorderColor = ThemeManager.CurrentTheme.TabPageLev2_BorderColor,
                            BackgroundColor = ThemeManager.CurrentTheme.TabPageLev2_BackColor
                        };
            }

            // With both panes, the bottom pane holds the right pane, which holds the view, and the
            // outermost pane becomes the form's content. With one pane, that pane holds the view
            // directly. With neither, the content is null.
            CollapsibleTabControl tabControl;
            if (bottomTabControl != null && rightTabControl != null)
            {
                bottomTabControl.SetDocument(rightTabControl);
                rightTabControl.SetDocument((Control)view);
                tabControl = bottomTabControl;
            }
            else if (bottomTabControl == null && rightTabControl != null)
            {
                rightTabControl.SetDocument((Control)view);
                tabControl = rightTabControl;
            }
            else if (bottomTabControl != null && rightTabControl == null)
            {
                bottomTabControl.SetDocument((Control)view);
                tabControl = bottomTabControl;
            }
            else
            {
                //impossible case
                tabControl = null;
            }

            // This must run before AddTools, because it sets dockContent, which
            // GetOrCreateToolWindow checks. The dependency list is still empty here, and AddTools
            // appends to the same list afterwards.
            form.FillDockedToolsForm(view, tabControl, dependencies);

            //
            // Tools
            // 
            if (rightTools != null && rightTools.Count() > 0)
                form.AddTools(rightTools, rightTabControl, ref dependencies);
            // The bottom tools go in after the right tools and share the same dependency list.
            if (bottomTools != null && bottomTools.Count() > 0)
                form.AddTools(bottomTools, bottomTabControl, ref dependencies);

            // Runs after AddTools, so the page-selection, referrer and histogram handlers are
            // attached once the tool controllers already exist.
            form.CompleteForm();

            // The index counts tabs actually added, not array positions. For example, if
            // CrawlProgress is unsupported, selectedRightIndex 0 selects the Session tab.
            if (rightTools != null && rightTools.Count() > 0)
            {
                rightTabControl.SelectedIndex = selectedRightIndex;
                form.AddTabControl(rightTabControl);
            }
            if (bottomTools != null && bottomTools.Count() > 0)
            {
                bottomTabControl.SelectedIndex = selectedBottomIndex;
                form.AddTabControl(bottomTabControl);
            }

            // Padding 6 matches the padding of the tab pages built by CreateBasicTabForm.
            form.Padding = 6;

            return form;
        }
        /// <summary>
        /// Builds a new form in one step rather than filling a placeholder. The panes always start
        /// expanded and have no theme colours. The right pane gets a different first size argument
        /// from the one in FillComplexTabForm. The nesting rules are the same.
        /// </summary>
        public static DockedToolsForm CreateComplexTabFormNew(IView view, string name = null, Image image = null
                                                      , Toolset[] rightTools = null, int selectedRightIndex = 0
                                                      , Toolset[] bottomTools = null, int selectedBottomIndex = 0)
        {
            var dependencies = new List<CustomTabPage>();

            CollapsibleTabControl rightTabControl = null;
            if (rightTools != null && rightTools.Count() > 0)
            {
                rightTabControl
                        = new CollapsibleTabControl(CollapsibleTabControl.DockType.Right, CollapsibleTabControl.DockState.Expanded
                                                  , 320, 18, 100, false, 18, 5, false
                                                  , string.Format("{0}_rightToolsTabControl", name));
            }

            CollapsibleTabControl bottomTabControl = null;
            if (bottomTools != null && bottomTools.Count() > 0)
            {
                bottomTabControl
                        = new CollapsibleTabControl(CollapsibleTabControl.DockType.Bottom, CollapsibleTabControl.DockState.Expanded
                                                   , 200, 18, 200, false, 18, 5, false
                                                   , string.Format("{0}_bottomToolsTabControl", name));
            }

            // The nesting is the same as in FillComplexTabForm: bottom holds right, which holds
            // the view; a single pane holds the view; with no tools the content is null.
            CollapsibleTabControl tabControl;
            if (bottomTabControl != null && rightTabControl != null)
            {
                bottomTabControl.SetDocument(rightTabControl);
                rightTabControl.SetDocument((Control)view);
                tabControl = bottomTabControl;
            }
            else if (bottomTabControl == null && rightTabControl != null)
            {
                rightTabControl.SetDocument((Control)view);
                tabControl = rightTabControl;
            }
            else if (bottomTabControl != null && rightTabControl == null)
            {
                bottomTabControl.SetDocument((Control)view);
                tabControl = bottomTabControl;
            }
            else
            {
                //impossible case
                tabControl = null;
            }

            // The images are loaded here because this path calls the view constructor directly
            // instead of using CreateEmptyTabForm.
            Image imageClosureActive = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_TabClosureActive.png");
            Image imageClosurePassive = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_TabClosurePassive.png");
            Image imageMaximizeActive = null;
            Image imageMaximizePassive = null;

            // The view constructor sets dockContent and runs SetDockContent, so the AddTools calls
            // below can check which tools are supported.
            DockedToolsForm formToFill = new DockedToolsForm(view, tabControl, image, imageClosureActive
                                                            , imageClosurePassive, imageMaximizeActive, imageMaximizePassive
                                                            , dependencies);

            //
            // Tools
            // 
            if (rightTools != null && rightTools.Count() > 0)
                formToFill.AddTools(rightTools, rightTabControl, ref dependencies);
            // The following steps match FillComplexTabForm: tools, then CompleteForm, then index
            // selection and pane registration.
            if (bottomTools != null && bottomTools.Count() > 0)
                formToFill.AddTools(bottomTools, bottomTabControl, ref dependencies);

            formToFill.CompleteForm();

            if (rightTools != null && rightTools.Count() > 0)
            {
                rightTabControl.SelectedIndex = selectedRightIndex;
                formToFill.AddTabControl(rightTabControl);
            }
            if (bottomTools != null && bottomTools.Count() > 0)
            {
                bottomTabControl.SelectedIndex = selectedBottomIndex;
                formToFill.AddTabControl(bottomTabControl);
            }

            formToFill.Padding = 6;

            return formToFill;
        }

        #endregion

        #region F R A M E W O R K  stuff

        /// <summary>
        /// Wraps a tool view in a tab page. The title is taken from ILocalizedTitle when the view
        /// implements it; otherwise the title is left unset. GetOrCreateToolWindow passes only a
        /// view and an icon, so tool tabs get null closure and maximize images.
        /// </summary>
        public CustomTabPage CreateTabForm(IView view
                                     , Image image = null
                                     , Image imageClosureActive = null
                                     , Image imageClosurePassive = null
                                     , Image imageMaximizeActive = null
                                     , Image imageMaximizePassive = null)
        {

            var tabPage = new CustomTabPage(view, image, imageClosureActive, imageClosurePassive,
                                                    imageMaximizeActive, imageMaximizePassive);
            ILocalizedTitle localized = view as ILocalizedTitle;
            if (localized != null)
                tabPage.TabTitle = localized.LocalizedTitle;
            return tabPage;

        }

        /// <summary>
        /// Empties botsDic, then subscribes this form to up to six dockContent events: robots.txt
        /// page found, robots.txt fetched, show in code, show in DOM, hreflang map built, and crawl
        /// progress. Each source is looked up on dockContent first, then on its controller. Each
        /// handler is removed before it is added, so repeat calls leave at most one subscription
        /// per handler on a given source.
        /// </summary>
        private void SetDockContent()
        {
            this.botsDic.Clear();

            IRobotsTxtFounder botPageFounder = dockContent as IRobotsTxtFounder;
            if (botPageFounder == null && dockContent is IView)
                botPageFounder = ((IView)dockContent).Controller as IRobotsTxtFounder;
            if (botPageFounder != null)
            {
                botPageFounder.BotPageFound -= this.robotsTxtFounder_BotPageFound;
                botPageFounder.BotPageFound += this.robotsTxtFounder_BotPageFound;
            }

            IRobotsTxtFetcher botProvider = dockContent as IRobotsTxtFetcher;
            if (botProvider == null && dockContent is IView)
                botProvider = ((IView)dockContent).Controller as IRobotsTxtFetcher;
            if (botProvider != null)
            {
                botProvider.RobotsTxtFetched -= this.robotsTxtFetcher_RobotsTxtFetched;
                botProvider.RobotsTxtFetched += this.robotsTxtFetcher_RobotsTxtFetched;
            }

            IShowInCodeSource showInCodeSource = dockContent as IShowInCodeSource;
            if (showInCodeSource == null && dockContent is IView)
                showInCodeSource = ((IView)dockContent).Controller as IShowInCodeSource;
            if (showInCodeSource != null)
            {
                showInCodeSource.ShowInCode -= this.ExecuteShowInCode;
                showInCodeSource.ShowInCode += this.ExecuteShowInCode;
            }

            IShowInDomSource showInDomSource = dockContent as IShowInDomSource;
            if (showInDomSource == null && dockContent is IView)
                showInDomSource = ((IView)dockContent).Controller as IShowInDomSource;
            if (showInDomSource != null)
            {
                showInDomSource.ShowInDom -= this.ExecuteShowInDom;
                showInDomSource.ShowInDom += this.ExecuteShowInDom;
            }

            IHrefLangFeeder hreflangFeeder = dockContent as IHrefLangFeeder;
            if (hreflangFeeder == null && dockContent is IView)
                hreflangFeeder = ((IView)dockContent).Controller as IHrefLangFeeder;
            if (hreflangFeeder != null)
            {
                hreflangFeeder.HRefLangMapBuilt -= this.hrefLangFeeder_HRefLangMapBuilt;
                hreflangFeeder.HRefLangMapBuilt += this.hrefLangFeeder_HRefLangMapBuilt;
            }

            ICrawlProgressEmitter crawlProgEmitter = dockContent as ICrawlProgressEmitter;
            if (crawlProgEmitter == null && dockContent is IView)
                crawlProgEmitter = ((IView)dockContent).Controller as ICrawlProgressEmitter;
            if (crawlProgEmitter != null)
            {
                crawlProgEmitter.CrawlProgressChanged -= this.crawlProgEmitter_CrawlProgressChanged;
                crawlProgEmitter.CrawlProgressChanged += this.crawlProgEmitter_CrawlProgressChanged;
            }

            IDataProcessor dataProcessor = dockContent as IDataProcessor;
            if (dataProcessor == null && dockContent is IView)
                dataProcessor = ((IView)dockContent).Controller as IDataProcessor;
            if (dataProcessor != null)
            {
                dataProcessor.SessionDataComputed -= this.dataProcessor_SessionDataComputed;
                dataProcessor.SessionDataComputed += this.dataProcessor_SessionDataComputed;
            }
        }

        /// <summary>
        /// Ignores a null argument. The computed session data reaches the session tool only if that
        /// tool was created.
        /// </summary>
        private void dataProcessor_SessionDataComputed(object sender, ItemEventArgs<SessionData> e)
        {
            if (e == null)
                return;

            if (this.sessionWindowController != null)
                this.sessionWindowController.SetComputedSessionData(e.Item);
        }

        #endregion

        #region T O O L B O X   item creation

        /// <summary>
        /// Creates the tool for one toolset and returns its new tab, or returns null in three
        /// cases: the tool already exists, dockContent lacks the interface that tool needs, or the
        /// toolset has no case here. Apart from Screenshot, each tool is created at most once per
        /// form. Most cases test dockContent itself; only CrawlProgress also tries the controller
        /// of dockContent when it is a view.
        /// </summary>
        public ITabForm GetOrCreateToolWindow(Toolset tool)
        {
            switch (tool)
            {
                case Toolset.Session:

                    if (this.sessionWindow == null)
                    {
                        var viewer = dockContent as ICrawlSessionViewer;
                        if (viewer != null)
                        {
                            this.sessionWindow = new CrawlSessionWindow();
                            this.sessionWindowController = new CrawlSessionWindowController(sessionWindow);

                            // The chart tabs are hidden when the dock owner is a
                            // SiteFetcherDialogController or a ManageSessionsFormController, and
                            // shown for any other owner.
                            bool showCharts = (!(this.dockContent is SiteFetcherDialogController) && !(this.dockContent is ManageSessionsFormController));
                            sessionWindowController.ShowChartTabs = showCharts;

                            // The session controller is given the viewer object itself. Most other
                            // tools instead receive their data through events or
                            // PageNodeSelector_PageNodeSelected.
                            this.sessionWindowController.SetContent(viewer);

                            Image img = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Session.png");

                            return CreateTabForm
                                (sessionWindow, img);
                        }
                    }

                    break;
                case Toolset.Property:

                    // The property controller is filled later, with the selected page and folder,
                    // by PageNodeSelector_PageNodeSelected.
                    if (this.propertyWindow == null && this.dockContent is IPagePropertiesFeeder)
                    {
                        this.propertyWindow = new PropertyWindow();
                        this.propertyWindowController = new PropertyWindowController(propertyWindow);

                        Image img = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Properties.png");

                        return CreateTabForm
                            (propertyWindow, img);
                    }

                    break;
                case Toolset.Html:

                    if (this.htmlWindow == null && this.dockContent is IPageHtmlFeeder)
                    {
                        this.htmlWindow = new HtmlWindow();
                        this.htmlWindowController = new HtmlWindowController(htmlWindow);

                        Image img = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_XmlFile.png");

                        return CreateTabForm
                            (htmlWindow, img);
                    }

                    break;
                case Toolset.Dom:

                    if (this.domWindow == null && this.dockContent is IPageDomFeeder)
                    {
                        this.domWindow = new DomWindow();
                        this.domWindowController = new DomWindowController(domWindow);
                        // Show-in-code requests from the DOM tool are sent to ExecuteShowInCode,
                        // which highlights in the HTML tool. That works only when the Html tool
                        // was also created.
                        this.domWindowController.ShowInCode += this.ExecuteShowInCode;

                        Image img = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_XmlFile.png");

                        return CreateTabForm
                            (domWindow, img);
                    }

                    break;
                case Toolset.Screenshot:

                    // There is no guard field here, so each call builds a new placeholder
                    // DummyView named after the ScreenshotWindow type.
                    if (this.dockContent is IPageShotViewer)
                    {
                        IView view = new DummyView() { Name = typeof(ScreenshotWindow).ToString() };

                        Image img = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_camera.png");

                        return CreateTabForm(view, img);
                    }

                    break;
                case Toolset.PlainText:

                    if (this.plainTextWindow == null && this.dockContent is IPlainTextViewer)
                    {
                        this.plainTextWindow = new PlainTextWindow();
                        this.plainTextWindowController = new PlainTextWindowController(plainTextWindow);

                        Image img = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_PlainText.png");

                        return CreateTabForm
                            (plainTextWindow, img);
                    }

                    break;
                case Toolset.OutputWindow:

                    if (this.outputWindow == null)
                    {
                        var messenger = dockContent as IOutputWriter;
                        if (messenger != null)
                        {
                            // Subscribes before the window exists. messenger_Messages checks the
                            // controller for null, so the handler is harmless if a message arrives
                            // early.
                            messenger.Messages += this.messenger_Messages;

                            this.outputWindow = new OutputWindow();
                            this.outputWindowController = new OutputWindowController(outputWindow);

                            DummyView dummyView = new DummyView() { Name = typeof(OutputWindow).ToString() };

                            Image img = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_OutputWindow.png");

                            return CreateTabForm(this.outputWindow, img);
                        }
                    }

                    break;
                case Toolset.PageSingleSerpPreview:

                    if (this.singleSerpPreviewWindow == null && this.dockContent is IPageSingleSerpPreviewFeeder)
                    {
                        this.singleSerpPreviewWindow = new SingleSerpPreviewWindow();
                        this.singleSerpPreviewWindowController = new SingleSerpPreviewWindowController(singleSerpPreviewWindow);

                        Image img = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_SerpPreview.png");

                        return CreateTabForm
                            (singleSerpPreviewWindow, img);
                    }

                    break;
                case Toolset.FindResult:

                    // The find tool receives search results from the finder's PageNodesFound
                    // event. Its own events map back onto this form: Filled brings the tab to the
                    // front, a result selection selects the tree node, and GoToUrl navigates.
                    if (this.findResultWindow == null)
                    {
                        var finder = dockContent as IPageNodesFinder;
                        if (finder != null)
                        {
                            finder.PageNodesFound += this.NodeFinder_PageNodesFound;

                            this.findResultWindow = new FindResultWindow();
                            this.findResultWindowController = new FindResultWindowController(findResultWindow);
                            this.findResultWindowController.Filled += new EventHandler(findResultWindow_Filled);
                            this.findResultWindowController.PageFoundSelected += this.SelectPageNode;
                            this.findResultWindowController.GoToUrl += this.GoToUrl;

                            Image img = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_FindResults.png");

                            return CreateTabForm
                                (findResultWindow, img);
                        }
                    }

                    break;
                case Toolset.HttpIssueList:

                    if (this.httpIssuesWindow == null)
                    {
                        var issuer = dockContent as IIssueOwner;
                        if (issuer != null)
                        {
                            // The issue list is fed by IssuesFound. Row actions go through
                            // SelectPageNode, GoToUrl and FindReferrerLink.
                            issuer.IssuesFound += this.issueOwner_IssuesFound;

                            this.httpIssuesWindow = new HttpIssuesWindow();
                            this.httpIssuesWindowController = new HttpIssuesWindowController(httpIssuesWindow);
                            this.httpIssuesWindowController.PageIssueSelected += this.SelectPageNode;
                            this.httpIssuesWindowController.GoToUrl += this.GoToUrl;
                            this.httpIssuesWindowController.FindReferrerLink += this.FindReferrerLink;

                            Image img = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_IssueList.png");

                            return CreateTabForm
                                (httpIssuesWindow, img);
                        }
                    }

                    break;
                case Toolset.NonCrawledList:

                    if (this.nonCrawledWindow == null)
                    {
                        var nonCrawled = dockContent as INonCrawlableOwner;
                        if (nonCrawled != null)
                        {
                            nonCrawled.NonCrawlablesFound += this.nonCrawledOwner_NonCrawlablesFound;

                            this.nonCrawledWindow = new NonCrawledWindow();
                            this.nonCrawledWindowController = new NonCrawledWindowController(nonCrawledWindow);
                            // The non-crawled list reads the shared botsDic, so
                            // ExecuteShowInRobotsTxt can point at the robots.txt rule that blocked
                            // a page.
                            this.nonCrawledWindowController.BotsDic = this.botsDic;
                            this.nonCrawledWindowController.NonCrawledPageSelected += this.SelectPageNode;
                            this.nonCrawledWindowController.GoToUrl += this.GoToUrl;
                            this.nonCrawledWindowController.ShowInRobotsTxt += this.ExecuteShowInRobotsTxt;
                            this.nonCrawledWindowController.FindReferrerLink += this.FindReferrerLink;

                            Image img = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_non-crawled.png");

                            return CreateTabForm
                                (nonCrawledWindow, img);
                        }
                    }

                    break;
                case Toolset.PageLinkList:

                    if (this.pageLinksWindow == null && this.dockContent is IPageLinksFeeder)
                    {
                        this.pageLinksWindow = new PageLinksWindow();
                        // The link, image and asset tools share the same wiring: botsDic,
                        // navigation, and jumps into the HTML tool, the DOM tool or the robots.txt
                        // text.
                        this.pageLinksWindowController = new PageLinksWindowController(pageLinksWindow);
                        this.pageLinksWindowController.BotsDic = this.botsDic;
                        this.pageLinksWindowController.GoToUrl += this.GoToUrl;
                        this.pageLinksWindowController.ShowInCode += this.ExecuteShowInCode;
                        this.pageLinksWindowController.ShowInDom += this.ExecuteShowInDom;
                        this.pageLinksWindowController.ShowInRobotsTxt += this.ExecuteShowInRobotsTxt;

                        Image img = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_LinkLabel.png");

                        return CreateTabForm
                            (pageLinksWindow, img);
                    }

                    break;
                case Toolset.PageImgsList:

                    if (this.pageImgsWindow == null && this.dockContent is IPageImgsFeeder)
                    {
                        this.pageImgsWindow = new PageImgsWindow();
                        this.pageImgsWindowController = new PageImgsWindowController(pageImgsWindow);
                        this.pageImgsWindowController.BotsDic = this.botsDic;
                        this.pageImgsWindowController.GoToUrl += this.GoToUrl;
                        this.pageImgsWindowController.ShowInCode += this.ExecuteShowInCode;
                        this.pageImgsWindowController.ShowInDom += this.ExecuteShowInDom;
                        this.pageImgsWindowController.ShowInRobotsTxt += this.ExecuteShowInRobotsTxt;

                        Image img = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_ResourceBitmap.png");

                        return CreateTabForm
                            (pageImgsWindow, img);
                    }

                    break;
                case Toolset.IntSuggestion:

                    // The IntSuggestion toolset opens the hreflang window. It is guarded by
                    // IHrefLangFeeder and receives both shared dictionaries.
                    if (this.hRefLangWindow == null && this.dockContent is IHrefLangFeeder)
                    {
                        this.hRefLangWindow = new HRefLangWindow();
                        this.hRefLangWindowController = new HRefLangWindowController(hRefLangWindow);
                        this.hRefLangWindowController.BotsDic = this.botsDic;
                        this.hRefLangWindowController.HRefLangDic = this.hreflangDic;
                        this.hRefLangWindowController.GoToUrl += this.GoToUrl;
                        this.hRefLangWindowController.ShowInCode += this.ExecuteShowInCode;
                        this.hRefLangWindowController.ShowInDom += this.ExecuteShowInDom;
                        this.hRefLangWindowController.ShowInRobotsTxt += this.ExecuteShowInRobotsTxt;

                        Image img = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_IntSugg.png");

                        return CreateTabForm
                            (hRefLangWindow, img);
                    }

                    break;
                case Toolset.CodeDirectives:

                    if (this.langDirectivesWindow == null && this.dockContent is ILangDirectivesFeeder)
                    {
                        this.langDirectivesWindow = new LangDirectivesWindow();
                        // The controller is taken from the window's own Controller property. It
                        // must be a LangDirectivesWindowController, or the cast gives null and the
                        // next line throws NullReferenceException.
                        this.langDirectivesWindowController = this.langDirectivesWindow.Controller as LangDirectivesWindowController;
                        this.langDirectivesWindowController.HRefLangDic = this.hreflangDic;

                        Image img = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Languages.png");

                        return CreateTabForm
                            (langDirectivesWindow, img);
                    }

                    break;
                case Toolset.PageAssetList:

                    if (this.pageAssetsWindow == null && this.dockContent is IPageAssetsFeeder)
                    {
                        this.pageAssetsWindow = new PageCssJsWindow();
                        this.pageAssetsWindowController = new PageCssJsWindowController(pageAssetsWindow);
                        this.pageAssetsWindowController.BotsDic = this.botsDic;
                        this.pageAssetsWindowController.GoToUrl += this.GoToUrl;
                        this.pageAssetsWindowController.ShowInCode += this.ExecuteShowInCode;
                        this.pageAssetsWindowController.ShowInDom += this.ExecuteShowInDom;
                        this.pageAssetsWindowController.ShowInRobotsTxt += this.ExecuteShowInRobotsTxt;

                        Image img = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_PageAssets.png");

                        return CreateTabForm
                            (pageAssetsWindow, img);
                    }

                    break;
                case Toolset.Headings:

                    // Headings and Validation only support jumping to code and DOM positions; they
                    // have no URL or robots.txt actions.
                    if (this.headingsWindow == null && this.dockContent is IHeadingsFeeder)
                    {
                        this.headingsWindow = new HeadingsWindow();
                        this.headingsWindowController = new HeadingsWindowController(headingsWindow);
                        this.headingsWindowController.ShowInCode += this.ExecuteShowInCode;
                        this.headingsWindowController.ShowInDom += this.ExecuteShowInDom;

                        Image img = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_VSProject_css.png");

                        return CreateTabForm
                            (headingsWindow, img);
                    }

                    break;
                case Toolset.Validation:

                    if (this.validationWindow == null && this.dockContent is IValidationOwner)
                    {
                        this.validationWindow = new ValidationWindow();
                        this.validationWindowController = new ValidationWindowController(validationWindow);
                        this.validationWindowController.ShowInCode += this.ExecuteShowInCode;
                        this.validationWindowController.ShowInDom += this.ExecuteShowInDom;

                        Image img = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Validate.png");

                        return CreateTabForm
                            (validationWindow, img);
                    }

                    break;
                case Toolset.ViewState:

                    if (this.viewStateWindow == null && this.dockContent is IViewStateOwner)
                    {
                        this.viewStateWindow = new ViewStateWindow();
                        this.viewStateWindowController = new ViewStateWindowController(viewStateWindow);

                        Image img = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_ViewState.png");

                        return CreateTabForm
                            (viewStateWindow, img);
                    }

                    break;
                case Toolset.HistogramAll:

                    // The histogram content arrives later through
                    // histSource_HistographSourceChanged, which CompleteForm subscribes.
                    if (this.histogramWindow == null && this.dockContent is IHistogramSource)
                    {
                        this.histogramWindow = new HistogramWindow();
                        this.histogramWindowController = new HistogramWindowController(histogramWindow);

                        Image img = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Histogram.png");

                        return CreateTabForm
                            (histogramWindow, img);
                    }

                    break;
                case Toolset.CrawlProgress:

                    if (this.crawlProgressWindow == null)
                    {
                        // This is the only tool lookup that falls back to the controller of a
                        // view-type dockContent.
                        var progViewer = this.dockContent as ICrawlProgressViewer;
                        if (progViewer == null && this.dockContent is IView)
                            progViewer = ((IView)dockContent).Controller as ICrawlProgressViewer;
                        if (progViewer != null)
                        {
                            this.crawlProgressWindow = new CrawlProgressWindow();
                            this.crawlProgressWindowController = new CrawlProgressWindowController(crawlProgressWindow);

                            // The subscription is made only after the controller exists, so
                            // crawlProgress_SessionOptionsReady never sees a null controller.
                            progViewer.SessionOptionsReady += this.crawlProgress_SessionOptionsReady;

                            Image img = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_PlayHS.png");

                            return CreateTabForm
                                (crawlProgressWindow, img);
                        }
                    }

                    break;
            }

            return null;
        }

        /// <summary>
        /// Hands the crawling session carried by the event to the progress tool.
        /// </summary>
        private void crawlProgress_SessionOptionsReady(object sender, ItemEventArgs<CrawlingSession> e)
        {
            this.crawlProgressWindowController.SetContent(e.Item);
        }

        /// <summary>
        /// Brings the DOM tab forward, then highlights the node at the given coordinate. Line and
        /// Positions are passed unchanged, unlike ExecuteShowInCode, which shifts both down by one.
        /// Nothing happens if the Dom tool was not created.
        /// </summary>
        private void ExecuteShowInDom(object sender, ItemEventArgs<CodeCoord> e)
        {
            if (e == null)
                return;

            if (this.domWindow != null)
            {
                this.SelectTool(domWindow);

                CodeCoord cc = e.Item;
                int line = cc.Line;
                int index = cc.Positions;
                this.domWindow.HighlightNode(line, index);
            }
        }
        private void ExecuteShowInCode(object sender, ItemEventArgs<CodeCoord> e)
        {
            if (e == null)
                return;

            if (this.htmlWindow != null)
            {
                this.SelectTool(htmlWindow);

                CodeCoord cc = e.Item;
                int line = cc.Line - 1;
                if (line < 0)
                    line = 0;
                int index = cc.Positions - 1;
                if (index < 0)
                    index = 0;
                int length = string.IsNullOrEmpty(cc.TagName) ? 2 : cc.TagName.Length + 1;
                this.htmlWindow.HighlightFragment(line, index, length);
            }
        }
        /// <summary>
        /// robots.txt text is shown in the HTML tool, so this needs htmlWindow. The rule's
        /// LineNumber is reduced by one and, unlike ExecuteShowInCode, is not clamped.
        /// </summary>
        private void ExecuteShowInRobotsTxt(object sender, ItemEventArgs<PathDirectiveItem> e)
        {
            if (e == null || e.Item == null)
                return;

            if (this.htmlWindow != null)
            {
                this.SelectTool(htmlWindow);   //bot is html-only

                PathDirectiveItem pathItem = e.Item;
                this.htmlWindow.HighlightLine(pathItem.LineNumber - 1);
            }
        }

        /// <summary>
        /// Casts dockContent itself to IPageNodeSelector, with no fallback to a view's controller,
        /// and selects the node for the given Uri.
        /// </summary>
        private void GoToUrl(object sender, ItemEventArgs<Uri> e)
        {
            if (e == null || e.Item == null)
                return;

            IPageNodeSelector nodeSelector = this.dockContent as IPageNodeSelector;
            if (nodeSelector != null)
                nodeSelector.SelectNode(e.Item);
        }

        /// <summary>
        /// Jumps from a page to the link that led to it. It resolves the finder, takes the page's
        /// full URL and its referrer's full URL, loads the referrer page, and reads that page's
        /// links through a PageHolder. It then looks for the link whose Url equals the page URL.
        /// Any missing step ends the method silently.
        /// </summary>
        private void FindReferrerLink(object sender, ItemEventArgs<CrawledPage> e)
        {
            IReferrerLinkFinder nodeSelector = dockContent as IReferrerLinkFinder;
            if (nodeSelector == null && dockContent is IView)
                nodeSelector = ((IView)dockContent).Controller as IReferrerLinkFinder;
            if (nodeSelector == null)
                return;

            CrawledPage page = e.Item;
            if (page == null)
                return;

            Uri url = page.GetPageFullUri();
            if (url == null)
                return;

            Uri referUrl = page.GetPageReferrerFullUri();
            if (referUrl == null)
                return;

            CrawledPage referPage = nodeSelector.GetPage(referUrl);
            if (referPage == null)
                return;

            List<LinkDescriptor> referPageLinks = new PageHolder() { Page = referPage }.PageLinks;
            if (referPageLinks == null)
                return;

            // The match uses Uri equality. Once a link is found, the finder is cast to
            // IPageNodeSelector to select the referrer node, which throws InvalidCastException if
            // the finder does not also implement that interface.
            LinkDescriptor referLink = referPageLinks.Find(delegate(LinkDescriptor x) { return x.Url == url; });
            if (referLink == null)
                return;

            ((IPageNodeSelector)nodeSelector).SelectNode(referUrl);

            // The referrer node is selected first, then the link's coordinate is converted and
            // highlighted through ExecuteShowInDom.
            var coordItem = referLink;
            CodeCoord codeCoord = CodeCoord.GetCodeCoord(coordItem);
            this.ExecuteShowInDom(sender, new ItemEventArgs<CodeCoord>(codeCoord));
        }

        /// <summary>
        /// Ignores null arguments and pages. It selects only through a dockContent that is itself
        /// an IPageNodeSelector.
        /// </summary>
        private void SelectPageNode(object sender, CrawledPageEventArgs e)
        {
            if (e == null || e.Page == null)
                return;

            IPageNodeSelector nodeSelector = this.dockContent as IPageNodeSelector;
            if (nodeSelector != null)
                nodeSelector.SelectNode(e.Page);
        }

        /// <summary>
        /// Raised when the find results are filled. The sender must be an IController with a view
        /// for the results tab to be brought to the front.
        /// </summary>
        void findResultWindow_Filled(object sender, EventArgs e)
        {
            IController controller = sender as IController;
            IView toolWindow = (controller != null) ? controller.View : null;
            if (toolWindow != null)
                this.SelectTool(toolWindow);
        }
        /// <summary>
        /// The view must implement ITabFormRef and know its tab page, or the cast throws. The
        /// owning collapsible pane is expanded before the tab is selected, so a collapsed pane
        /// opens.
        /// </summary>
        private void SelectTool(IView toolWindow)
        {
            var tabPage = (CustomTabPage)((ITabFormRef)toolWindow).TabForm;
            tabPage.TabControl.CollapsibleTabControl.Expand(tabPage);

            tabPage.Select();
        }

        /// <summary>
        /// Sends the newly selected page to every tool controller that exists. Most tools share a
        /// single PageHolder built here, while the property, screenshot and SERP preview tools take
        /// the raw page, and the property tool also takes the folder. The page may be null, in
        /// which case the tools are still called, with the null page or a holder wrapping it.
        /// </summary>
        private void PageNodeSelector_PageNodeSelected(object sender, CrawledPageEventArgs e)
        {
            CrawledPage page = e.Page;
            FolderDescriptor folder = e.Folder;

            PageHolder holder = new PageHolder()
            {
                Page = page
            };

            if (this.propertyWindowController != null)
                this.propertyWindowController.SetContent(page, folder);
            if (this.htmlWindowController != null)
                this.htmlWindowController.SetContent(holder);
            if (this.domWindowController != null)
                this.domWindowController.SetContent(holder);
            if (this.screenshotWindowController != null)
                this.screenshotWindowController.SetContent(page);

            if (this.plainTextWindowController != null)
            {
                // The plain-text tool receives a ReadabilityItem only when the event arguments are
                // ReadabilityPageItemEventArgs; otherwise it receives null.
                ReadabilityPageItemEventArgs arg = e as ReadabilityPageItemEventArgs;
                ReadabilityItem item = (arg != null) ? arg.Item : null;
                this.plainTextWindowController.SetContent(holder, item);
            }
            if (this.pageLinksWindowController != null)
                this.pageLinksWindowController.SetContent(holder);
            if (this.pageImgsWindowController != null)
                this.pageImgsWindowController.SetContent(holder);
            if (this.hRefLangWindowController != null)
                this.hRefLangWindowController.SetContent(holder);
            if (this.langDirectivesWindowController != null)
                this.langDirectivesWindowController.SetContent(holder);
            if (this.pageAssetsWindowController != null)
                this.pageAssetsWindowController.SetContent(holder);
            if (this.headingsWindowController != null)
                this.headingsWindowController.SetContent(holder);
            if (this.singleSerpPreviewWindowController != null)
                this.singleSerpPreviewWindowController.SetContent(page);
            if (this.validationWindowController != null)
                this.validationWindowController.SetContent(holder);
            if (this.viewStateWindowController != null)
                this.viewStateWindowController.SetContent(holder);

            // For a non-null page, if both the session and property tools exist and the session
            // tab is visible, the property tab is brought forward. With a null page the current
            // tab stays.
            if (page != null)
            {
                if (sessionWindow != null
                    && propertyWindow != null
                    && GetTabPage(sessionWindow).IsVisible)
                {
                    this.SelectTool(propertyWindow);
                }
            }
        }

        /// <summary>
        /// Uses the same ITabFormRef cast as SelectTool, but without expanding or selecting.
        /// </summary>
        private CustomTabPage GetTabPage(IView toolWindow)
        {
            return (CustomTabPage)((ITabFormRef)toolWindow).TabForm;
        }

        /// <summary>
        /// Passes the new bucket collection to the histogram tool if it exists.
        /// </summary>
        private void histSource_HistographSourceChanged(object sender, ItemEventArgs<HistoBucketCollection<CrawledPage>> e)
        {
            if (this.histogramWindowController != null)
                this.histogramWindowController.SetContent(e.Item);
        }

        #endregion

        #region M E S S A G E R   h a n d l e r s   ###################################################################

        /// <summary>
        /// Returns early on null or empty message lists, so the output window is never asked to
        /// append nothing.
        /// </summary>
        private void messenger_Messages(object sender, MessageListEventArgs e)
        {
            if (e == null || e.Messages == null || e.Messages.Count == 0)
                return;

            if (this.outputWindowController != null)
                this.outputWindowController.AppendText(e.Messages);
        }

        #endregion

        #region I S S U E   L I S T  stuff  ###################################################################

        /// <summary>
        /// Calls the window directly, not its controller. When the event arguments are null, both
        /// the results and the criteria are passed as null.
        /// </summary>
        private void NodeFinder_PageNodesFound(object sender, CrawledPagesFoundEventArgs e)
        {
            if (this.findResultWindow != null)
            {
                this.findResultWindow.SetResults((e != null) ? e.ResultList : null
                                                , (e != null) ? e.SearchCriteria : null);
            }
        }

        /// <summary>
        /// Forwards the event's page list to the issue tool if it exists.
        /// </summary>
        private void issueOwner_IssuesFound(object sender, CrawledPageListEventArgs e)
        {
            if (this.httpIssuesWindowController != null)
            {
                List<CrawledPage> list = e.Pages;
                this.httpIssuesWindowController.AddIssues(list);
            }
        }

        /// <summary>
        /// Forwards the event's page list to the non-crawled tool if it exists.
        /// </summary>
        private void nonCrawledOwner_NonCrawlablesFound(object sender, CrawledPageListEventArgs e)
        {
            if (this.nonCrawledWindowController != null)
            {
                List<CrawledPage> list = e.Pages;
                this.nonCrawledWindowController.AddItems(list);
            }
        }

        #endregion

        #region R O B O T S  T X T   A N D   H R E F P A T H   stuff  #################################################

        /// <summary>
        /// Stores a fetched robots.txt under its UriLeftPart, inside a lock on botsDic. A later
        /// fetch for the same site, matched without regard to letter case, replaces the earlier
        /// entry.
        /// </summary>
        private void robotsTxtFetcher_RobotsTxtFetched(object sender, ItemEventArgs<IRobotsTxt> e)
        {
            lock (botsDic)
            {
                IRobotsTxt bot = e.Item;
                string key = bot.UriLeftPart;
                botsDic[key] = bot;
            }
        }

        /// <summary>
        /// Builds an IRobotsTxt for each page found, inside a lock on botsDic, and stores it under
        /// the page's UriLeftPart, replacing any earlier entry for that key.
        /// </summary>
        private void robotsTxtFounder_BotPageFound(object sender, CrawledPageListEventArgs e)
        {
            lock (botsDic)
            {
                foreach (CrawledPage page in e.Pages)
                {
                    BotIdentifier botIdentifier;
                    // The bot identifier comes from the page session's user agent when one is set,
                    // and from the container otherwise.
                    if (page.Session != null && !string.IsNullOrEmpty(page.Session.UserAgent))
                        botIdentifier = CrawlingSessionParameters.BotIdentifierFromUserAgent(page.Session.UserAgent);
                    else    //use the one from ioc, instead
                        botIdentifier = IocContainer.CreateBotIdentifier();

                    string key = page.UriLeftPart;
                    // botIdentifier is declared inside the loop, so each lambda captures the
                    // identifier for its own page, not the last one.
                    IRobotsTxt bot
                        = RobotsTxtUtils.CreateRobotsTxt(() => { return RobotsTxtUtils.GetRobotsTxt(botIdentifier); }, page);
                    botsDic[key] = bot;
                }
            }
        }

        /// <summary>
        /// Replaces the whole map inside a lock: it empties the shared dictionary, then copies
        /// every entry from the event. An empty map leaves the dictionary empty. Filling the same
        /// instance in place keeps it the one given to the hreflang and language-directive
        /// controllers.
        /// </summary>
        private void hrefLangFeeder_HRefLangMapBuilt(object sender, HRefLangMapEventArgs e)
        {
            lock (hreflangDic)
            {
                this.hreflangDic.Clear();

                Dictionary<Uri, PageWrapper> map = e.HRefLangDic;
                foreach (Uri uri in map.Keys)
                    this.hreflangDic[uri] = map[uri];
            }
        }

        #endregion

        #region P R O G R E S S   s t u f f  ################################################

        /// <summary>
        /// Ignores a null argument and forwards each progress update to the progress tool if it
        /// exists.
        /// </summary>
        private void crawlProgEmitter_CrawlProgressChanged(object sender, CrawlProgressChangedEventArgs e)
        {
            if (e == null)
                return;

            if (this.crawlProgressWindowController != null)
                this.crawlProgressWindowController.SetProgress(e);
        }

        #endregion
    }
}
