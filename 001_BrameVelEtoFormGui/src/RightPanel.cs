/*
 * Runs the central tabbed workspace: a single CustomTabControl in which each feature opens as a
 * page. CreateOrSelectTab first offers the request to pages already registered under the same
 * CommandType, and only builds a new page through CreateTab and CreateTabNoReg when none accepts
 * it. Each building case makes an empty titled page with an icon, then passes TabsHelper.FillTab
 * an action that builds the view, gives its controller the starting data and docks the tool
 * panels. Every close path (the tab's close button, the context menu, CloseTab and CloseAllTabs)
 * goes through CheckAndCloseTab, which can be vetoed by a runnable view or controller. TabClosed
 * then drops the page from dicTabs, the shared registry that CreateOrSelectTab reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Eto.Forms;
using Eto.Drawing;
using BrameVel.Spider;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Resources;
using BrameVel.EtoFormGui.Controls;
using BrameVel.EtoFormGui.Forms;
using BrameVel.EtoFormGui.ObjectModel;
using BrameVel.EtoFormGui.Helpers;
using BrameVel.WinFormGui.GuiInterfaces;

// This form contains the central workspace (tabbed area)
namespace BrameVel.EtoFormGui
{
    /// <summary>
    /// A Panel whose whole content is the tab control built in InitializeComponent. The dicTabs
    /// registry maps each CommandType to the pages opened for it through CreateOrSelectTab. Pages
    /// added by calling CreateTab directly are not registered there.
    /// </summary>
    public class RightPanel : Panel
    {
        #region variables

        // TabControl dictionary
        // keep track of opened tabs to enforce uniqueness
        Dictionary<CommandType, IList<CustomTabPage>> dicTabs = new Dictionary<CommandType, IList<CustomTabPage>>();


        // context menu items for tab contol on documentpanel
        private ButtonMenuItem miCloseTab;
        /// <summary>
        /// Both this item and miCloseAllTab are enabled or disabled together on each right click,
        /// depending on how many pages are open.
        /// </summary>
        private ButtonMenuItem miCloseAllButThisTab;
        private ButtonMenuItem miCloseAllTab;

        /// <summary>
        /// Created inside InitializeComponent, so it is null until the constructor has called that
        /// method.
        /// </summary>
        private CustomTabControl tabControl;

        #endregion

        #region events

        #endregion

        #region CTOR

        /// <summary>
        /// The wiring order matters. The tab control must exist before its properties are set, and
        /// the menu items must exist before their texts are assigned.
        /// </summary>
        public RightPanel()
        {
            // Creates tabControl. Every following line dereferences it, so this call has to come
            // first.
            InitializeComponent();

            // Close requests reach tabControl_TabClosing, which removes the page through
            // CheckAndCloseTab only if the view allows it.
            tabControl.FireClosingOnly = true;
            tabControl.Name = "RightPanel_tabControl";
            tabControl.TabClosing += tabControl_TabClosing;

            // CreateContextMenu also assigns the three menu item fields, which
            // Instance_LanguageChanged writes to below.
            tabControl.ContextMenu = CreateContextMenu();
            tabControl.RightClicked += tabControl_RightClicked;

            // Called once directly so the menu items get their localized texts at construction.
            // Nothing in this class subscribes it to any event.
            Instance_LanguageChanged(this, EventArgs.Empty);
        }




        /// <summary>
        /// Runs before the context menu is used. With one page open, only "close tab" stays
        /// enabled; with two or more, all three items are enabled. For example, a count of 1 gives
        /// false for both "close all" items, and a count of 3 gives true.
        /// </summary>
        void tabControl_RightClicked(object sender, EventArgs e)
        {
            int tabsCount = tabControl.GetPages().Count;
            miCloseAllTab.Enabled = miCloseAllButThisTab.Enabled = tabsCount > 1;
        }

        /// <summary>
        /// Copies the three localized captions from the Strings resources onto the context menu
        /// items. It can be re-run to refresh them.
        /// </summary>
        void Instance_LanguageChanged(object sender, EventArgs e)
        {
            miCloseTab.Text = Strings.Tabs_CloseTab;
            miCloseAllButThisTab.Text = Strings.Tabs_CloseAllButThisTab;
            miCloseAllTab.Text = Strings.Tabs_CloseAllTab;
        }

        #region tabs section

        /// <summary>
        /// Each menu item is bound to its own Command, and the Executed handlers do the work. The
        /// close and close-all-but handlers read their target page from the Command's Tag. Because
        /// the cast uses "as", a Tag that is not a CustomTabPage becomes null.
        /// </summary>
        private ContextMenu CreateContextMenu()
        {
            var commandClose = new Command();
            var commandCloseAllBut = new Command();
            var commandCloseAll = new Command();

            miCloseTab = new ButtonMenuItem(commandClose);
            miCloseAllButThisTab = new ButtonMenuItem(commandCloseAllBut);
            miCloseAllTab = new ButtonMenuItem(commandCloseAll);

            commandClose.Executed += (sender, e) =>
                {
                    var tabToClose = ((Command)sender).Tag as CustomTabPage;
                    CheckAndCloseTab(tabToClose);
                };


            // A null exceptTab makes CloseAllTabs exclude nothing, so every page is offered for
            // closing.
            commandCloseAllBut.Executed += (sender, e) =>
                {
                    var exceptTab = ((Command)sender).Tag as CustomTabPage;
                    CloseAllTabs(exceptTab);
                };


            // Ignores the Tag and tries to close every page. It stops at the first page whose view
            // refuses.
            commandCloseAll.Executed += (sender, e) =>
            {
                CloseAllTabs();
            };

            // The item order here is the order the entries appear in the menu.
            var contextM = new ContextMenu
            {
                Items = { miCloseTab, miCloseAllButThisTab, miCloseAllTab }
            };

            return contextM;
        }

        /// <summary>
        /// Sends the tab control's own close request through the same veto check that the menu
        /// uses, so the close button cannot bypass a runnable that refuses to close.
        /// </summary>
        private void tabControl_TabClosing(object sender, TabClosingEventArgs e)
        {
            var doc = e.TabPage;
            CheckAndCloseTab(doc);
        }

        /// <summary>
        /// Passes the page list through from the tab control. CloseAllTabs reads this list before
        /// closing anything.
        /// </summary>
        public List<CustomTabPage> GetPages()
        {
            return tabControl.GetPages();
        }

        /// <summary>
        /// Public entry point for callers outside the panel. The bool from CheckAndCloseTab is
        /// discarded, so callers cannot tell whether the view refused to close.
        /// </summary>
        public void CloseTab(CustomTabPage tabPage)
        {
            CheckAndCloseTab(tabPage);
        }

        /// <summary>
        /// Removes the page from the control before TabClosed unregisters it and closes its form.
        /// No veto check happens here, so it is only called once the check has passed.
        /// </summary>
        private void CloseTabInternal(CustomTabPage tabPage)
        {
            tabControl.RemovePage(tabPage);
            TabClosed(tabPage);
        }

        /// <summary>
        /// Returns false only when a runnable (the view itself, or else its controller) reports
        /// CanClose as false and AfterUserInteractionCanIBeClosed also returns false; the page then
        /// stays open. In every other case the view is aborted and the page is removed. A view that
        /// is not an ITabFormView gives a null docForm, GetRunnable returns null for it, and the
        /// page closes without any check or Abort.
        /// </summary>
        private bool CheckAndCloseTab(CustomTabPage doc)
        {
            var docForm = doc.GetView() as ITabFormView;

            var run = GetRunnable(docForm);
            if (run != null)
            {
                if (!run.CanClose)
                {
                    // select it!!!
                    if (tabControl.SelectedPage != doc)
                    {
                        // Brings the page to the front before asking, so any interaction that
                        // follows concerns the page the user can see.
                        tabControl.SelectedPage = doc;
                    }

                    if (!run.AfterUserInteractionCanIBeClosed())
                    {
                        return false;
                    }
                }
            }

            // Abort runs before the page leaves the control. The view is stopped while it is still
            // hosted.
            if (docForm != null) docForm.Abort();

            CloseTabInternal(doc);

            return true;
        }

        /// <summary>
        /// Collects every page except the excluded one into a stack before closing any. The closes
        /// therefore never change the list while it is being walked, and pages close in reverse of
        /// their list order. Example: with pages A, B, C and except = B, the stack holds A then C,
        /// so C closes first, then A. If C refuses, the method returns false at once: A stays open,
        /// and any pages closed earlier stay closed.
        /// </summary>
        public bool CloseAllTabs(CustomTabPage except = null)
        {
            var tabStack = new Stack<CustomTabPage>();
            foreach (CustomTabPage tp in GetPages())
            {
                if (tp != except)
                {
                    tabStack.Push(tp);
                }
            }

            while (tabStack.Count > 0)
            {
                var tabPage = tabStack.Pop();
                if (!CheckAndCloseTab(tabPage))
                {
                    return false;  // exit
                }
            }
            return true;
        }

        /// <summary>
        /// Looks for the object that decides closing. It takes the view itself if that is
        /// IRunnable, otherwise the Controller of an IView with a non-null controller; that
        /// controller becomes null if it is not IRunnable. A null content fails both casts and
        /// yields null.
        /// </summary>
        IRunnable GetRunnable(ITabFormView content)
        {
            var run = content as IRunnable;
            if (run != null) return run;

            var viewAsCommon = content as IView;
            if (viewAsCommon != null && viewAsCommon.Controller != null)
            {
                run = viewAsCommon.Controller as IRunnable;
                return run;
            }

            return null;
        }

        /// <summary>
        /// The whole lookup, create and register sequence runs under the dicTabs lock. Registered
        /// pages are checked in insertion order, and the first whose view answers true to
        /// ShouldIBeActivated(parameter) is selected and the method returns. A new page is built
        /// only when no key exists or no page accepts.
        /// </summary>
        public void CreateOrSelectTab(CommandType padCommand, object parameter = null)
        {
            lock (dicTabs)
            {
                if (dicTabs.ContainsKey(padCommand))
                {
                    // loop for all the item tabs
                    foreach (var tabP in dicTabs[padCommand])
                    {
                        // specific 
                        if (padCommand == CommandType.MaximizeExistingCrawlingSession)
                        {
                            var view = tabP.GetView();
                            // A direct cast, so a page registered under
                            // MaximizeExistingCrawlingSession must have a
                            // ManageSessionsFormController. Each page receives the new parameter
                            // before it is asked whether to activate, even a page that then
                            // answers false.
                            var control = (ManageSessionsFormController)view.Controller;
                            control.SetStartingData(parameter);
                        }

                        // Every registered page's view must implement ITabFormView, or this cast
                        // throws while the lock is held.
                        bool exitLoop = ((ITabFormView)tabP.GetView()).ShouldIBeActivated(parameter);
                        if (exitLoop)
                        {
                            tabControl.SelectedPage = tabP;
                            return;
                        }
                    }
                }

                // The tab is created before the key is checked. For commands that return no tab,
                // nothing is registered.
                var tab = CreateTab(padCommand, parameter);
                // Commands whose CreateTabNoReg case returns null leave both the tab control and
                // the registry unchanged.
                if (tab == null) return;
                // The list for a command is created on first use. TabClosed deletes emptied lists,
                // so a key in dicTabs always has at least one page.
                if (!dicTabs.ContainsKey(padCommand))
                {
                    dicTabs[padCommand] = new List<CustomTabPage>();
                }
                dicTabs[padCommand].Add(tab);
            }
        }

        /// <summary>
        /// Builds the page and adds it to the tab control, but does not record it in dicTabs. Pages
        /// opened only through this method are never found again by CreateOrSelectTab, and
        /// TabClosed finds nothing to unregister for them.
        /// </summary>
        public CustomTabPage CreateTab(CommandType padCommand, object parameter = null)
        {
            var tab = CreateTabNoReg(padCommand, parameter);
            if (tab != null) tabControl.AddPage(tab, true, true);
            return tab;
        }

        /// <summary>
        /// Maps a command to a new, unattached page. The type of parameter depends on the command:
        /// CrawlingSessionParameters, CrawlingSession or CrawlingSessionHolder, cast directly so
        /// any other non-null type throws. Each building case creates the titled, iconed page at
        /// once and hands its view construction to TabsHelper.FillTab as an action rather than
        /// running it here. Commands not listed throw NotImplementedException.
        /// </summary>
        CustomTabPage CreateTabNoReg(CommandType padCommand, object parameter = null)
        {

            switch (padCommand)
            {
                // Five session-dialog commands share one view type. Its controller receives the
                // parameter after docking and is then loaded through SiteFetcherDialog_Load. This
                // case, unlike the others, sets neither DataLoadsAsynchronically nor calls
                // OnTabLoad.
                case CommandType.OpenCreateCrawlingSessionDialog:
                case CommandType.EditCrawlingSessionOptions:
                case CommandType.ImportCrawlingSessionOptions:
                case CommandType.OpenCrawlingSessionFolderDialog:
                case CommandType.CrawlUpdateExistingCrawlingSession:
                    {
                        Image image = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_PlayHS.png");
                        // The title is computed from the parameter before any view exists, so the
                        // empty page already shows its final caption.
                        string localText = SiteFetcherDialogController.GetSpecializedLocalText((CrawlingSessionParameters)parameter);
                        var tab = DockedToolsForm.CreateEmptyTabForm(image, localText);

                        Action fillTab = () =>
                            {
                                SiteFetcherDialogView siteFetcherDialog = new SiteFetcherDialogView();
                                SiteFetcherDialogController siteFetcherDialogController = (SiteFetcherDialogController)siteFetcherDialog.Controller;
                                // The third argument names the docked layout after the command,
                                // for example "EditCrawlingSessionOptions". Right and bottom
                                // toolsets each come with an int and a bool, passed unchanged
                                // here.
                                DockedToolsForm.FillComplexTabForm(tab, siteFetcherDialog, padCommand.ToString(),
                                    DockedToolsForm.RightTools,
                                    0, false,
                                    DockedToolsForm.BottomTools,
                                    0, false);
                                // Set inside the action. TabClosed reads PadCommand to find the
                                // dicTabs list from which the page must be removed.
                                tab.PadCommand = padCommand;
                                siteFetcherDialogController.SetStartingData(parameter);
                                siteFetcherDialogController.SiteFetcherDialog_Load();
                            };

                        TabsHelper.FillTab(tab, image, fillTab);
                        return tab;
                    }

                // The controller gets its data before docking, and DataLoadsAsynchronically is set
                // before OnTabLoad, so the load sees that flag.
                case CommandType.ViewCrawlingSession:
                    {
                        Image image = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_OrgChartHS.png");
                        string localText = ViewSessionFormController.GetSpecializedLocalText((CrawlingSession)parameter);
                        var tab = DockedToolsForm.CreateEmptyTabForm(image, localText);

                        Action fillTab = () =>
                            {
                                ViewSessionFormView viewSessionFormView = new ViewSessionFormView();
                                ViewSessionFormController controller = (ViewSessionFormController)viewSessionFormView.Controller;
                                controller.SetStartingData(parameter);
                                DockedToolsForm.FillComplexTabForm(tab, viewSessionFormView, padCommand.ToString(),
                                    DockedToolsForm.RightTools,
                                    0, false,
                                    DockedToolsForm.BottomTools,
                                    0, false);
                                tab.PadCommand = padCommand;
                                controller.DataLoadsAsynchronically = true;
                                tab.OnTabLoad();
                            };

                        TabsHelper.FillTab(tab, image, fillTab);

                        return tab;
                    }

                case CommandType.ViewCrawlingSessionIndex:
                    {
                        Image image = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_TreeView.png");
                        string localText = ViewIndexFormController.GetSpecializedLocalText((CrawlingSession)parameter);
                        var tab = DockedToolsForm.CreateEmptyTabForm(image, localText);

                        Action fillTab = () =>
                            {
                                ViewIndexFormView viewIndex = new ViewIndexFormView();
                                ViewIndexFormController viewIndexController = (ViewIndexFormController)viewIndex.Controller;
                                viewIndexController.SetStartingData(parameter);
                                DockedToolsForm.FillComplexTabForm(tab, viewIndex, padCommand.ToString(),
                                    DockedToolsForm.RightTools,
                                    0, false,
                                    DockedToolsForm.BottomTools,
                                    0, false);
                                tab.PadCommand = padCommand;
                                viewIndexController.DataLoadsAsynchronically = true;
                                tab.OnTabLoad();
                            };

                        TabsHelper.FillTab(tab, image, fillTab);

                        return tab;
                    }

                // The parameter is a CrawlingSessionHolder, and the initial title is taken from
                // its CrawlingSession. Unlike the other cases, the right toolset is passed 1
                // instead of 0.
                case CommandType.ViewCrawlingSessionDataTable:
                    {
                        Image image = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_TableHS.png");

                        var parameters = (CrawlingSessionHolder)parameter;
                        string localText = ViewTabularFormController.GetSpecializedLocalText(parameters.CrawlingSession);
                        var tab = DockedToolsForm.CreateEmptyTabForm(image, localText);

                        Action fillTab = () =>
                            {
                                ViewTabularFormView viewTabular = new ViewTabularFormView();
                                ViewTabularFormController viewTabController = (ViewTabularFormController)viewTabular.Controller;
                                viewTabController.SetStartingData(parameter);
                                DockedToolsForm.FillComplexTabForm(tab, viewTabular, padCommand.ToString(),
                                    DockedToolsForm.RightTools,
                                    1, false,
                                    DockedToolsForm.BottomTools,
                                    0, false);
                                tab.PadCommand = padCommand;
                                // The controller rebuilds its title once it has data, and
                                // UpdateTabTitle pushes the page's TabTitle to the tab header,
                                // since the caption set at creation may now differ.
                                viewTabController.SetSpecializedLocalText();
                                tab.TabControl.UpdateTabTitle(tab, tab.TabTitle);
                                viewTabController.DataLoadsAsynchronically = true;
                                tab.OnTabLoad();
                            };

                        TabsHelper.FillTab(tab, image, fillTab);

                        return tab;
                    }

                // Has a fixed localized title and only the right tree tool, with no bottom tools.
                // No OnTabLoad is called. Later requests for this command reach existing pages
                // through the SetStartingData call in CreateOrSelectTab.
                case CommandType.MaximizeExistingCrawlingSession:
                    {
                        Image image = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Paste.png");
                        string localText = ManageSessionsFormView.LocalizedTitle2;
                        var tab = DockedToolsForm.CreateEmptyTabForm(image, localText);

                        Action fillTab = () =>
                            {
                                ManageSessionsFormView manageViewControl = new ManageSessionsFormView();
                                ManageSessionsFormController manageCont = (ManageSessionsFormController)manageViewControl.Controller;
                                DockedToolsForm.FillComplexTabForm(tab, manageViewControl, padCommand.ToString(),
                                   new Toolset[] { Toolset.RightTree },
                                    0, false,
                                  null,
                                    0, false);
                                tab.PadCommand = padCommand;
                                manageCont.SetStartingData(parameter);
                                manageCont.DataLoadsAsynchronically = true;
                            };

                        TabsHelper.FillTab(tab, image, fillTab);

                        return tab;
                    }

                // A plain page with no docked toolsets. The same view object is passed as both
                // arguments of FillCustomTabPage.
                case CommandType.RobotsTxtViewer:
                    {
                        Image image = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Robby.png");
                        string localText = ViewRobotsTxtFormController.GetSpecializedLocalText((CrawlingSession)parameter);
                        var tab = DockedToolsForm.CreateEmptyTabPage(image, localText);

                        Action fillTab = () =>
                            {
                                ViewRobotsTxtForm viewRobots = new ViewRobotsTxtForm();
                                ViewRobotsTxtFormController viewRobotsController = (ViewRobotsTxtFormController)viewRobots.Controller;
                                viewRobotsController.SetStartingData(parameter);
                                tab.FillCustomTabPage(viewRobots, viewRobots);
                                tab.PadCommand = padCommand;
                                viewRobotsController.DataLoadsAsynchronically = true;
                                tab.OnTabLoad();
                            };

                        TabsHelper.FillTab(tab, image, fillTab);

                        return tab;
                    }

                // Here the asynchronous flag is set before docking. After docking, the title is
                // refreshed and page selectors are registered, both before OnTabLoad.
                case CommandType.HTMLSuggestions:
                    {
                        Image image = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_XmlFile.png");
                        string localText = HtmlSuggestionsFormController.GetSpecializedLocalText((CrawlingSession)parameter);
                        var tab = DockedToolsForm.CreateEmptyTabForm(image, localText);

                        Action fillTab = () =>
                            {
                                HtmlSuggestionsForm htmlSuggestions = new HtmlSuggestionsForm();
                                HtmlSuggestionsFormController htmlSuggestionsController = htmlSuggestions.Controller as HtmlSuggestionsFormController;
                                htmlSuggestionsController.SetStartingData(parameter);
                                htmlSuggestionsController.DataLoadsAsynchronically = true;
                                DockedToolsForm.FillComplexTabForm(tab, htmlSuggestions, padCommand.ToString(),
                                    new Toolset[] { Toolset.RightTree, Toolset.RightPageSelect, Toolset.RightSettings, Toolset.RightHelp },
                                    0, true,
                                    new Toolset[] { Toolset.BottomDebugger, Toolset.BottomCompare, Toolset.BottomResult },
                                    0, false);
                                tab.PadCommand = padCommand;
                                htmlSuggestionsController.SetSpecializedLocalText();
                                htmlSuggestions.RegisterPageSelectors();
                                tab.OnTabLoad();
                            };

                        TabsHelper.FillTab(tab, image, fillTab);

                        return tab;
                    }

                // Same steps and right tools as the HTML case; the bottom set lacks only the
                // compare tool.
                case CommandType.URLSuggestions:
                    {
                        Image image = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_NavPath.png");
                        string localText = UrlSuggestionsFormController.GetSpecializedLocalText((CrawlingSession)parameter);
                        var tab = DockedToolsForm.CreateEmptyTabForm(image, localText);

                        Action fillTab = () =>
                            {
                                UrlSuggestionsForm urlSuggestions = new UrlSuggestionsForm();
                                UrlSuggestionsFormController urlSuggestionsController = urlSuggestions.Controller as UrlSuggestionsFormController;
                                urlSuggestionsController.SetStartingData(parameter);
                                urlSuggestionsController.DataLoadsAsynchronically = true;
                                DockedToolsForm.FillComplexTabForm(tab, urlSuggestions, padCommand.ToString(),
                                    new Toolset[] { Toolset.RightTree, Toolset.RightPageSelect, Toolset.RightSettings, Toolset.RightHelp },
                                    0, true,
                                    new Toolset[] { Toolset.BottomDebugger, Toolset.BottomResult },
                                    0, false);
                                tab.PadCommand = padCommand;
                                urlSuggestionsController.SetSpecializedLocalText();
                                urlSuggestions.RegisterPageSelectors();
                                tab.OnTabLoad();
                            };

                        TabsHelper.FillTab(tab, image, fillTab);

                        return tab;
                    }

                // Same pattern as the other suggestion pages; the bottom tools are result and
                // keyword analysis.
                case CommandType.GASuggestions:
                    {
                        Image image = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_GASuggestions.png");
                        string localText = GASuggestionsFormController.GetSpecializedLocalText((CrawlingSession)parameter);
                        var tab = DockedToolsForm.CreateEmptyTabForm(image, localText);

                        Action fillTab = () =>
                            {
                                GASuggestionsForm gaSuggestions = new GASuggestionsForm();
                                GASuggestionsFormController gaSuggestionsController = gaSuggestions.Controller as GASuggestionsFormController;
                                gaSuggestionsController.SetStartingData(parameter);
                                gaSuggestionsController.DataLoadsAsynchronically = true;
                                DockedToolsForm.FillComplexTabForm(tab, gaSuggestions, padCommand.ToString(),
                                    new Toolset[] { Toolset.RightTree, Toolset.RightPageSelect, Toolset.RightSettings, Toolset.RightHelp },
                                    0, true,
                                    new Toolset[] { Toolset.BottomResult, Toolset.BottomKeywordAn },
                                    0, false);
                                tab.PadCommand = padCommand;
                                gaSuggestionsController.SetSpecializedLocalText();
                                gaSuggestions.RegisterPageSelectors();
                                tab.OnTabLoad();
                            };

                        TabsHelper.FillTab(tab, image, fillTab);

                        return tab;
                    }

                // The title is a fixed localized string, so no SetSpecializedLocalText call
                // follows docking. The bottom area carries six tools, the largest set in this
                // switch.
                case CommandType.PerformanceSuggestions:
                    {
                        Image image = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_StopWatch.png");
                        string localText = PerfSuggestionsForm.LocalizedTitle2;
                        var tab = DockedToolsForm.CreateEmptyTabForm(image, localText);

                        Action fillTab = () =>
                            {
                                PerfSuggestionsForm perfSuggestions = new PerfSuggestionsForm();
                                PerfSuggestionsFormController perfSuggestionsController = perfSuggestions.Controller as PerfSuggestionsFormController;
                                perfSuggestionsController.SetStartingData(parameter);
                                perfSuggestionsController.DataLoadsAsynchronically = true;
                                DockedToolsForm.FillComplexTabForm(tab, perfSuggestions, padCommand.ToString(),
                                    new Toolset[] { Toolset.RightTree, Toolset.RightPageSelect, Toolset.RightSettings, Toolset.RightHelp },
                                    0, false,
                                    new Toolset[] { Toolset.BottomDebugger, Toolset.BottomPreview, Toolset.BottomResult, Toolset.BottomStatistics, Toolset.BottomExecContr, Toolset.BottomKeywordAn },
                                    0, false);
                                tab.PadCommand = padCommand;
                                perfSuggestions.RegisterPageSelectors();
                                tab.OnTabLoad();
                            };

                        TabsHelper.FillTab(tab, image, fillTab);

                        return tab;
                    }

                // The only suggestion page that adds the report tool on the right. The bottom
                // offers exclude-words, languages, compare and result.
                case CommandType.InternationalSuggestions:
                    {
                        Image image = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_IntSugg.png");
                        string localText = InternationalSuggestionsForm.LocalizedTitle2;
                        var tab = DockedToolsForm.CreateEmptyTabForm(image, localText);

                        Action fillTab = () =>
                            {
                                InternationalSuggestionsForm intlSuggestions = new InternationalSuggestionsForm();
                                InternationalSuggestionsFormController intlSuggestionsController = intlSuggestions.Controller as InternationalSuggestionsFormController;
                                intlSuggestionsController.SetStartingData(parameter);
                                intlSuggestionsController.DataLoadsAsynchronically = true;
                                DockedToolsForm.FillComplexTabForm(tab, intlSuggestions, padCommand.ToString(),
                                    new Toolset[] { Toolset.RightTree, Toolset.RightPageSelect, Toolset.RightSettings, Toolset.RightHelp, Toolset.RightReport },
                                    0, true,
                                    new Toolset[] { Toolset.BottomExcludeWords, Toolset.BottomLanguages, Toolset.BottomCompare, Toolset.BottomResult },
                                    0, false);
                                tab.PadCommand = padCommand;
                                intlSuggestions.RegisterPageSelectors();
                                tab.OnTabLoad();
                            };

                        TabsHelper.FillTab(tab, image, fillTab);

                        return tab;
                    }

                // A plain page filled directly, like the robots.txt viewer, with no docked tools.
                case CommandType.FilterCustom:
                    {
                        Image image = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Filter.png");
                        string localText = FilterCustomForm.LocalizedTitle2;
                        var tab = DockedToolsForm.CreateEmptyTabPage(image, localText);

                        Action fillTab = () =>
                            {
                                FilterCustomForm filterCustom = new FilterCustomForm();
                                FilterCustomFormController filterCustomController = filterCustom.Controller as FilterCustomFormController;
                                filterCustomController.SetStartingData(parameter);
                                filterCustomController.DataLoadsAsynchronically = true;
                                tab.FillCustomTabPage(filterCustom, filterCustom);
                                tab.PadCommand = padCommand;
                                tab.OnTabLoad();
                            };

                        TabsHelper.FillTab(tab, image, fillTab);

                        return tab;
                    }

                // Only right-side tools are docked, and the bottom toolset is null. No page
                // selectors are registered before OnTabLoad.
                case CommandType.DataExtraction:
                    {
                        Image image = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_PickAxe.png");
                        string localText = DataExtractionForm.LocalizedTitle2;
                        var tab = DockedToolsForm.CreateEmptyTabForm(image, localText);

                        Action fillTab = () =>
                            {
                                DataExtractionForm dataEx = new DataExtractionForm();
                                DataExtractionFormController dataExController = dataEx.Controller as DataExtractionFormController;
                                dataExController.SetStartingData(parameter);
                                dataExController.DataLoadsAsynchronically = true;
                                DockedToolsForm.FillComplexTabForm(tab, dataEx, padCommand.ToString(),
                                    new Toolset[] { Toolset.RightTree, Toolset.RightSettings, Toolset.RightHelp },
                                    0, false,
                                    null, 0, false);
                                tab.PadCommand = padCommand;
                                tab.OnTabLoad();
                            };

                        TabsHelper.FillTab(tab, image, fillTab);

                        return tab;
                    }

                // The only case that passes true for both the right and the bottom bool arguments.
                case CommandType.LinkInspector:
                    {
                        Image image = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_LinkInspector.png");
                        string localText = LinksInspectorForm.LocalizedTitle2;
                        var tab = DockedToolsForm.CreateEmptyTabForm(image, localText);

                        Action fillTab = () =>
                            {
                                LinksInspectorForm linkInsp = new LinksInspectorForm();
                                LinksInspectorFormController linkInspController = linkInsp.Controller as LinksInspectorFormController;
                                linkInspController.SetStartingData(parameter);
                                linkInspController.DataLoadsAsynchronically = true;
                                DockedToolsForm.FillComplexTabForm(tab, linkInsp, padCommand.ToString(),
                                    new Toolset[] { Toolset.RightTree, Toolset.RightSettings, Toolset.RightHelp },
                                    0, true,
                                    new Toolset[] { Toolset.BottomFind, Toolset.BottomResult }, 0, true);
                                tab.PadCommand = padCommand;
                                linkInsp.RegisterPageSelectors();
                                tab.OnTabLoad();
                            };

                        TabsHelper.FillTab(tab, image, fillTab);

                        return tab;
                    }

                // Right tree, settings and help, with debugger, preview and result at the bottom.
                // Selectors are registered before OnTabLoad.
                case CommandType.ImageInspector:
                    {
                        Image image = Bitmap.FromResource("BrameVel.EtoFormGui.Images.Resource_Bitmap_16.png");
                        string localText = ImagesInspectorForm.LocalizedTitle2;
                        var tab = DockedToolsForm.CreateEmptyTabForm(image, localText);

                        Action fillTab = () =>
                            {
                                ImagesInspectorForm imageInsp = new ImagesInspectorForm();
                                ImagesInspectorFormController imageInspController = imageInsp.Controller as ImagesInspectorFormController;
                                imageInspController.SetStartingData(parameter);
                                imageInspController.DataLoadsAsynchronically = true;
                                DockedToolsForm.FillComplexTabForm(tab, imageInsp, padCommand.ToString(),
                                    new Toolset[] { Toolset.RightTree, Toolset.RightSettings, Toolset.RightHelp },
                                    0, true,
                                    new Toolset[] { Toolset.BottomDebugger, Toolset.BottomPreview, Toolset.BottomResult },
                                    0, false);
                                tab.PadCommand = padCommand;
                                imageInsp.RegisterPageSelectors();
                                tab.OnTabLoad();
                            };

                        TabsHelper.FillTab(tab, image, fillTab);

                        return tab;
                    }

                // Docks tree and report on the right. No page selectors are registered here.
                case CommandType.Readability:
                    {
                        Image image = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Spectacles.png");
                        string localText = ReadabilityForm.LocalizedTitle2;
                        var tab = DockedToolsForm.CreateEmptyTabForm(image, localText);

                        Action fillTab = () =>
                        {
                            ReadabilityForm readability = new ReadabilityForm();
                            ReadabilityFormController readabilityController = readability.Controller as ReadabilityFormController;
                            readabilityController.SetStartingData(parameter);
                            readabilityController.DataLoadsAsynchronically = true;
                            DockedToolsForm.FillComplexTabForm(tab, readability, padCommand.ToString(),
                                new Toolset[] { Toolset.RightTree, Toolset.RightReport },
                                0, true,
                                new Toolset[] { Toolset.BottomDebugger, Toolset.BottomCompare, Toolset.BottomResult },
                                0, false);
                            tab.PadCommand = padCommand;
                            tab.OnTabLoad();
                        };

                        TabsHelper.FillTab(tab, image, fillTab);

                        return tab;
                    }

                case CommandType.AllTasksDiary:
                    {
                        // this tab will be created from the individual tasks form
                        return null;
                    }    

                // These task commands produce no tab here. CreateTab and CreateOrSelectTab then
                // add no page.
                case CommandType.ProgressTask:
                case CommandType.CompletedTask:
                case CommandType.CheckoutYourTask:
                    {
                        return null;
                    }

                // The title comes from the CrawlingSession parameter. Only the right tree tool is
                // docked, and the bottom toolset is null.
                case CommandType.SitemapCreate:
                    {
                        Image image = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_SitemapNew.png");
                        string localText = SitemapCreateController.GetSpecializedLocalText((CrawlingSession)parameter);
                        var tab = DockedToolsForm.CreateEmptyTabForm(image, localText);

                        Action fillTab = () =>
                            {
                                SitemapCreate sitemapCreate = new SitemapCreate();
                                SitemapCreateController sitemapCreateController = (SitemapCreateController)sitemapCreate.Controller;
                                sitemapCreateController.SetStartingData(parameter);
                                sitemapCreateController.DataLoadsAsynchronically = true;
                                DockedToolsForm.FillComplexTabForm(tab, sitemapCreate, padCommand.ToString(),
                                    new Toolset[] { Toolset.RightTree },
                                    0, true,
                                    null, 0, false);
                                tab.PadCommand = padCommand;
                                tab.OnTabLoad();
                            };

                        TabsHelper.FillTab(tab, image, fillTab);

                        return tab;
                    }

                // A plain page. The controller receives its data and the async flag before the
                // view fills the page, and OnTabLoad runs last.
                case CommandType.StartPageForm:
                    {
                        Image image = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_head-BrameVelChameleon.png");
                        string localText = StartPageForm.LocalizedTitle2;
                        var tab = DockedToolsForm.CreateEmptyTabPage(image, localText);

                        Action fillTab = () =>
                            {
                                var startPageForm = new StartPageForm();
                                StartPageFormController startPageFormController = (StartPageFormController)startPageForm.Controller;
                                startPageFormController.SetStartingData(parameter);
                                startPageFormController.DataLoadsAsynchronically = true;
                                tab.FillCustomTabPage(startPageForm, startPageForm);

                                tab.PadCommand = padCommand;
                                tab.OnTabLoad();
                            };

                        TabsHelper.FillTab(tab, image, fillTab);
                        return tab;
                    }
                // Produces no page, so CreateOrSelectTab registers nothing for it.
                case CommandType.apptest:
                    return null;

                // Any command not listed above ends here. The exception propagates out of
                // CreateTab and CreateOrSelectTab, and the lock statement releases the dicTabs
                // lock on the way out.
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Unregisters the page under its PadCommand and deletes the list once it is empty. That
        /// keeps the rule that a key in dicTabs implies at least one open page. CloseForm runs
        /// whether or not the page was registered, and always after the page has left the tab
        /// control.
        /// </summary>
        void TabClosed(CustomTabPage tabPage)
        {
            CommandType padCommand = tabPage.PadCommand;

            if (dicTabs.ContainsKey(padCommand))
            {
                // remove tab
                dicTabs[padCommand].Remove(tabPage);

                if (dicTabs[padCommand].Count == 0)
                {
                    // clean empty entry
                    dicTabs.Remove(padCommand);
                }
            }
            tabPage.CloseForm();
        }

        #endregion

        /// <summary>
        /// Wraps the tab control in a StackLayout with stretch alignment and expand enabled, so it
        /// fills the whole panel. The theme's border and background values are read once, when the
        /// control is created.
        /// </summary>
        void InitializeComponent()
        {
            this.Content = new StackLayout
            {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                VerticalContentAlignment = VerticalAlignment.Stretch,
                Items = {
                    new StackLayoutItem(
                        this.tabControl = new CustomTabControl
                        {
                            BorderWidth = ThemeManager.CurrentTheme.TabPage_BorderWidth,
                            BorderColor = ThemeManager.CurrentTheme.TabPage_BorderColor,
                            BackgroundColor = ThemeManager.CurrentTheme.TabPage_BackColor,
                        },
                        expand: true
                    )
                }
            };
        }

        #endregion
    }
}
