/*
 * Builds a tabbed view of performance suggestions: a summary grid with one row per suggestion
 * type, plus one tab per suggestion type, each holding its own suggestion grid. The constructor
 * builds the grids and columns, creates the controller, sets localized titles, adds the pages in
 * display order and only then wires the tab events. Tab changes are forwarded to the controller as
 * a selected crawled page and a histogram bucket, and the controller can veto leaving the summary
 * tab. The controller reaches each grid's own controller through the getters and each tab through
 * GetTabWrapper. The PerfSuggEnum mapping in GetTabPage must stay in step with the tab Tags read
 * by GetSelectedSuggEnum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Eto.Drawing;
using Eto.Forms;
using BrameVel.BL;
using BrameVel.BL.Histogram;
using BrameVel.EtoFormGui.Controls;
using BrameVel.EtoFormGui.Controls.DataGridViewEx;
using BrameVel.EtoFormGui.Helpers;
using BrameVel.EtoFormGui.Tools;
using BrameVel.Spider;
using BrameVel.Spider.DB.Entities;
using BrameVel.Spider.Events;
using BrameVel.Spider.Folder;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Controls.DataGridViewExStuff;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.WinFormGui.Helpers;

namespace BrameVel.EtoFormGui.Forms
{
    /// <summary>
    /// Eto view for the suggestions screen; every decision is passed to controller, and this class
    /// only builds controls and routes events.
    /// </summary>
    public class PerfSuggestionsForm : TabFormView, IPerfSuggestionsFormView, ILocalizedTitle, ICloseView
    {
        /// <summary>
        /// Created in the constructor once every grid exists, and also assigned to the inherited
        /// Controller property.
        /// </summary>
        private PerfSuggestionsFormController controller;

        /// <summary>
        /// One menu instance reused for every right click; its items are rebuilt each time it
        /// opens.
        /// </summary>
        private ContextMenu contextMenu;

        /// <summary>
        /// Kept as a field so gridSummary_CellClick can tell whether the click landed on the
        /// description column.
        /// </summary>
        private GridColumnEx colSummaryDescription;
        private LinkButton lnkShowSummary;
        private CustomTabControl tabControl;
        
        private CustomTabPage tabSummary;
        private CustomTabPage tabTTFB;
        private CustomTabPage tabPageSize;
        private CustomTabPage tabFetchTime;
        private CustomTabPage tabMetaCharset;
        private CustomTabPage tabViewStateSize;
        private CustomTabPage tabPageImages;
        private CustomTabPage tabNestedTables;
        private CustomTabPage tabDomDepth;
        private CustomTabPage tabDomElements;
        private CustomTabPage tabBlockingScripts;
        private CustomTabPage tabScriptsMoreThan;
        private CustomTabPage tabDuplicateScripts;

        private CustomTabPage tabStylesMoreThan;
        private CustomTabPage tabBlockingStyles;
        private CustomTabPage tabDuplicateStyles;
        
        private DataGridViewExView gridSummary;
        private SuggestionGrid suggGridTTFB;
        private SuggestionGrid suggGridPageSize;
        private SuggestionGrid suggGridFetchTime;
        /// <summary>
        /// The meta-charset tab is the only one using SuggestionGridP, so its getter casts to
        /// SuggestionGridPController instead of SuggestionGridController.
        /// </summary>
        private SuggestionGridP suggGridMetaCharset;
        private SuggestionGrid suggGridViewStateSize;
        private SuggestionGrid suggGridPageImages;
        private SuggestionGrid suggGridNestedTables;
        private SuggestionGrid suggGridDomDepth;
        private SuggestionGrid suggGridDomElements;
        private SuggestionGrid suggGridScriptsMoreThan;
        private SuggestionGrid suggGridBlockingScripts;
        private SuggestionGrid suggGridDuplicateScripts;
        private SuggestionGrid suggGridStylesMoreThan;
        private SuggestionGrid suggGridBlockingStyles;
        private SuggestionGrid suggGridDuplicateStyles;
        private Label lblReports;

        public PerfSuggestionsForm()
        {
            // Must run first because it creates lnkShowSummary and tabControl, which later steps
            // and Instance_LanguageChanged use.
            InitializeComponent();

            gridSummary = new DataGridViewExView
            {
                ShowPickColumns = false,
                Width = Platform.IsMac ? 517 : 520
            };
            contextMenu = new ContextMenu();

            // SuggestionGrids
            suggGridTTFB = new SuggestionGrid { Padding=6 };
            suggGridPageSize = new SuggestionGrid { Padding=6 };
            suggGridFetchTime = new SuggestionGrid { Padding=6 };
            suggGridMetaCharset = new SuggestionGridP { Padding=6 };
            suggGridViewStateSize = new SuggestionGrid { Padding=6 };
            suggGridPageImages = new SuggestionGrid { Padding=6 };
            suggGridNestedTables = new SuggestionGrid { Padding=6 };
            suggGridDomDepth = new SuggestionGrid { Padding=6 };
            suggGridDomElements = new SuggestionGrid { Padding=6 };
            suggGridScriptsMoreThan = new SuggestionGrid { Padding=6 };
            suggGridBlockingScripts = new SuggestionGrid { Padding=6 };
            suggGridDuplicateScripts = new SuggestionGrid { Padding=6 };
            suggGridStylesMoreThan = new SuggestionGrid { Padding=6 };
            suggGridBlockingStyles = new SuggestionGrid { Padding=6 };
            suggGridDuplicateStyles = new SuggestionGrid { Padding=6 };

            // Built after all grids so that any GetSuggGrid getter the controller calls returns a
            // constructed grid rather than null.
            controller = new PerfSuggestionsFormController(this);
            Controller = controller;

            // The description is drawn as a link button; clicking it opens the tab stored in the
            // row's TabPage.
            LinkButtonSummaryCell<SuggestionSummaryItem> cell = new LinkButtonSummaryCell<SuggestionSummaryItem>
            {
                Func = m => m.Description
            };

            // On WPF the cell's own Click event drives navigation; linkButton_Click ignores the
            // sender and uses the grid's selected row.
            if (Platform.IsWpf) { cell.Click += (sender, e) => linkButton_Click(this, EventArgs.Empty); }
            
            // Column headers and strings are looked up through the resources of
            // BrameVel.WinFormGui.Forms.PerfSuggestionsForm, the same type that
            // Instance_LanguageChanged and LocalizedTitle2 use.
            colSummaryDescription = gridSummary.AddPickColumn<SuggestionSummaryItem>(
                new GridColumnEx { Name = "colSummaryDescription", DataCell = cell, Editable = false, AutoSize = false, Sortable = false, Width = 200 },
                typeof(BrameVel.WinFormGui.Forms.PerfSuggestionsForm), true, false, true, x => x.Description,
                typeof(string), wrap: true);
            
            // The int count is shown as text with no back conversion (null), which suits a
            // read-only column.
            gridSummary.AddPickColumn<SuggestionSummaryItem>(
                new GridColumnEx
                {
                    Name = "colSummaryCount", 
                    DataCell =  new TextBoxCell
                    {
                        Binding = Binding.Property<SuggestionSummaryItem, int>(r => r.Count).Convert(s => s.ToString(), null),
                        TextAlignment = TextAlignment.Center
                        
                    },
                    Editable = false,
                    AutoSize = false,
                    Sortable = false, 
                    Width = 90
                }, 
                typeof(BrameVel.WinFormGui.Forms.PerfSuggestionsForm), true, false, true, x => x.Count,
                typeof(string), wrap: true);

            gridSummary.AddPickColumn<SuggestionSummaryItem>(new GridColumnEx
                {
                    Name = "colTotValidPages",
                    DataCell = new TextBoxCell
                    {
                        Binding = Binding.Property<SuggestionSummaryItem, int>(r => r.TotValidPages).Convert(s => s.ToString(), null),
                        TextAlignment = TextAlignment.Center
                    },
                    Editable = false,
                    AutoSize = false,
                    Sortable = false,
                    Width = 90
                },
                typeof(BrameVel.WinFormGui.Forms.PerfSuggestionsForm), true, false, true, x => x.TotValidPages,
                typeof(string), wrap: true);

            // Format "0.##%" multiplies by 100 and keeps up to two decimals, so 0.1234 shows as
            // "12.34%" and 0.5 as "50%".
            gridSummary.AddPickColumn<SuggestionSummaryItem>(new GridColumnEx
                {
                    Name = "colPercentage",
                    DataCell = new TextBoxCell
                    {
                        Binding = Binding.Property<SuggestionSummaryItem, decimal>(r => r.Percentage).Convert(s => s.ToString("0.##%"), null),
                        TextAlignment = TextAlignment.Center
                    },
                    Editable = false,
                    AutoSize = false,
                    Sortable = false,
                    Width = 90
                },
                typeof(BrameVel.WinFormGui.Forms.PerfSuggestionsForm), true, false, true, x => x.Percentage,
                typeof(string), wrap: true);

            // Image column bound to each row's Bitmap; unlike the text columns, it passes
            // typeof(bool) and centred alignment positionally.
            gridSummary.AddPickColumn<SuggestionSummaryItem>(new GridColumnEx
                {
                    Name = "colBitmap",
                    DataCell = new ImageViewCell { Binding = Binding.Property<SuggestionSummaryItem, Image>(r => r.Bitmap) },
                    Editable = false,
                    AutoSize = false,
                    Sortable = false,
                    Width = 30
                },
                typeof(BrameVel.WinFormGui.Forms.PerfSuggestionsForm), true, false, true, x => x.Bitmap,
                typeof(bool), true, TextAlignment.Center);

            // On Mac, link clicks are handled through CellClick instead of the cell's Click event
            // used on WPF.
            if (Platform.IsMac) { gridSummary.CellClick += gridSummary_CellClick; }
            
            gridSummary.RightMouseButtonClicked += gridSummary_RightMouseButtonClicked;

            // Summary tab content: an outer horizontal stack holding one non-expanding vertical
            // stack, with the label above the grid and the grid taking the remaining height.
            var tabSummaryView = (IView)new DummyView(new StackLayout
            {
                Orientation = Orientation.Horizontal,
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                VerticalContentAlignment = VerticalAlignment.Stretch,
                Padding=20,
                Spacing=20,
                Items =
                {
                    new StackLayoutItem(new StackLayout
                    {
                        HorizontalContentAlignment = HorizontalAlignment.Stretch,
                        VerticalContentAlignment = VerticalAlignment.Stretch,
                        Items =
                        {
                            new StackLayoutItem(lblReports=new Label(), false),
                            new StackLayoutItem(gridSummary, true)
                        }
                    }, false)
                }
            });

            // Each tab page wraps its grid directly; only the summary page wraps a composed
            // layout.
            tabSummary = new CustomTabPage(tabSummaryView);
            tabTTFB = new CustomTabPage(suggGridTTFB);
            tabPageSize = new CustomTabPage(suggGridPageSize);
            tabFetchTime = new CustomTabPage(suggGridFetchTime);
            tabMetaCharset = new CustomTabPage(suggGridMetaCharset);
            tabViewStateSize = new CustomTabPage(suggGridViewStateSize);
            tabPageImages = new CustomTabPage(suggGridPageImages);
            tabNestedTables = new CustomTabPage(suggGridNestedTables);
            tabDomDepth = new CustomTabPage(suggGridDomDepth);
            tabDomElements = new CustomTabPage(suggGridDomElements);
            tabBlockingScripts = new CustomTabPage(suggGridBlockingScripts);
            tabScriptsMoreThan = new CustomTabPage(suggGridScriptsMoreThan);
            tabDuplicateScripts = new CustomTabPage(suggGridDuplicateScripts);
            tabStylesMoreThan = new CustomTabPage(suggGridStylesMoreThan);
            tabBlockingStyles = new CustomTabPage(suggGridBlockingStyles);
            tabDuplicateStyles = new CustomTabPage(suggGridDuplicateStyles);

            // Called directly to set the initial texts. It must come after lblReports and every
            // tab page exist, because it writes their titles.
            Instance_LanguageChanged(this, EventArgs.Empty);

            // AddPage order sets the visible tab order, which differs from the field order: page
            // size, fetch time and TTFB come first.
            tabControl.AddPage(tabSummary);
            tabControl.AddPage(tabPageSize);
            tabControl.AddPage(tabFetchTime);
            tabControl.AddPage(tabTTFB);
            tabControl.AddPage(tabMetaCharset);
            tabControl.AddPage(tabViewStateSize);
            tabControl.AddPage(tabPageImages);
            tabControl.AddPage(tabNestedTables);
            tabControl.AddPage(tabDomDepth);
            tabControl.AddPage(tabDomElements);
            tabControl.AddPage(tabScriptsMoreThan);
            tabControl.AddPage(tabBlockingScripts);
            tabControl.AddPage(tabDuplicateScripts);
            tabControl.AddPage(tabStylesMoreThan);
            tabControl.AddPage(tabBlockingStyles);
            tabControl.AddPage(tabDuplicateStyles, false, true);
            
            // Selecting the summary before subscribing SelectedIndexChanged means this initial
            // selection does not notify the controller.
            tabControl.SelectedPage = tabSummary;
            tabControl.SelectedIndexChanged += tabControl_SelectedIndexChanged;

            lnkShowSummary.Click += lnkShowSummary_Click;

            // Subscribed last, so the initial selection of the summary is never vetoed.
            tabControl.Selecting += tabControl_Selecting;
        }

        /// <summary>
        /// The summary tab is always allowed. Any other tab opens only when the controller permits
        /// detail tabs; otherwise the change is cancelled and the controller's promo is shown
        /// instead.
        /// </summary>
        private void tabControl_Selecting(object sender, CustomTabControlCancelEventArgs e)
        {
            if (e.TabPage == tabSummary) { return; }
            if (controller.UserCanSeeDetailTabs) { return; }

            e.Cancel = true;
            controller.InvokePromo();
        }

        /// <summary>
        /// Queues the action on the Eto UI thread and returns without waiting for it to run.
        /// </summary>
        public void InvokeAsync(Action action)
        {
            Application.Instance.AsyncInvoke(action);
        }
        
        /// <summary>
        /// Hands every tab page to the helper, which calls RegisterPageSelector for each page
        /// selector it finds.
        /// </summary>
        public void RegisterPageSelectors()
        {
            UISuggestionsHelper.RegisterPageSelectors(tabControl.TabPages, RegisterPageSelector);
        }

        /// <summary>
        /// Link above the tab strip that returns to the summary; this still passes through
        /// tabControl_Selecting.
        /// </summary>
        private void lnkShowSummary_Click(object sender, EventArgs e)
        {
            tabControl.SelectedPage = tabSummary;
        }

        /// <summary>
        /// Each tab change sends the controller two events: the page selected in the new tab, and
        /// that tab's histogram bucket, which is null when no report matches.
        /// </summary>
        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            CrawledPage sel = UISuggestionsHelper.GetSelectedPage(tabControl.SelectedPage);
            controller.OnPageNodeSelected(sender, new CrawledPageEventArgs(sel, null));
            ItemEventArgs<HistoBucketCollection<CrawledPage>> elle = new ItemEventArgs<HistoBucketCollection<CrawledPage>>(GetSelectedTabHistoBucket(tabControl.SelectedPage));
            controller.OnHistographSourceChanged(sender, elle);
        }

        /// <summary>
        /// Finds the report whose SuggEnum matches the tab's enum. Returns null when none matches,
        /// for example when the tab resolves to NoSuggestion and no report carries that value.
        /// </summary>
        private HistoBucketCollection<CrawledPage> GetSelectedTabHistoBucket(CustomTabPage tabPage)
        {
            HistoBucketCollection<CrawledPage> res = null;

            PerfSuggEnum perfSugg = GetSelectedSuggEnum(tabPage);
            RepDescr<PerfSuggEnum> tt = controller.Reports.Find(x => x.SuggEnum == perfSugg);
            if (tt != null)
            {
                res = tt.HistoBucket;
            }

            return res;
        }

        /// <summary>
        /// Uses an exact type test, so a null Tag or a Tag of any other type, even an int of the
        /// same value, yields NoSuggestion.
        /// </summary>
        private static PerfSuggEnum GetSelectedSuggEnum(CustomTabPage tabPage)
        {
            object tabPageTag = tabPage.Tag;
            if (tabPageTag == null || tabPageTag.GetType() != typeof(PerfSuggEnum))
            {
                return PerfSuggEnum.NoSuggestion;
            }

            return (PerfSuggEnum)tabPageTag;
        }

        /// <summary>
        /// Reads the selected row rather than the clicked cell; with no selection it does nothing.
        /// </summary>
        private void linkButton_Click(object sender, EventArgs e)
        {
            SuggestionSummaryItem item = gridSummary.GetSelectedItem<SuggestionSummaryItem>();
            if (item == null) { return; }
            tabControl.SelectedPage = item.TabPage;
        }

        /// <summary>
        /// Only primary clicks count. The row is selected first so that GetSelectedItem returns the
        /// clicked row, and only the description column navigates.
        /// </summary>
        private void gridSummary_CellClick(object sender, GridCellMouseEventArgs e)
        {
            if (e.Buttons != MouseButtons.Primary) { return; }

            gridSummary.SelectRow(e.Row);

            if (e.GridColumn == colSummaryDescription)
            {
                SuggestionSummaryItem item = gridSummary.GetSelectedItem<SuggestionSummaryItem>();
                if (item == null) { return; }
                tabControl.SelectedPage = item.TabPage;
            }
        }

        /// <summary>
        /// Rebuilds the menu from the grid's current items on every right click; a null entry
        /// becomes a separator.
        /// </summary>
        private void gridSummary_RightMouseButtonClicked(object sender, EventArgs e)
        {
            contextMenu.Items.Clear();
            foreach (MenuItem mi in gridSummary.GetContextMenuItems())
            {
                if (mi == null) { contextMenu.Items.AddSeparator(); } else { contextMenu.Items.Add(mi); }
            }

            contextMenu.Show(this);
        }

        /// <summary>
        /// Reads every text from the resources named in the constructor, then reloads each summary
        /// row so cell contents are redrawn.
        /// </summary>
        private void Instance_LanguageChanged(object sender, EventArgs e)
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BrameVel.WinFormGui.Forms.PerfSuggestionsForm));

            lnkShowSummary.Text = resources.GetString("lnkShowSummary.Text");
            tabSummary.TabTitle = resources.GetString("tabSummary.Text");
            tabTTFB.TabTitle = resources.GetString("tabTTFB.Text");
            tabPageSize.TabTitle = resources.GetString("tabPageSize.Text");
            tabFetchTime.TabTitle = resources.GetString("tabFetchTime.Text");
            tabMetaCharset.TabTitle = resources.GetString("tabMetaCharset.Text");
            tabViewStateSize.TabTitle = resources.GetString("tabViewStateSize.Text");
            tabPageImages.TabTitle = resources.GetString("tabPageImages.Text");
            tabNestedTables.TabTitle = resources.GetString("tabNestedTables.Text");
            tabDomDepth.TabTitle = resources.GetString("tabDomDepth.Text");
            tabDomElements.TabTitle = resources.GetString("tabDomElements.Text");
            tabBlockingScripts.TabTitle = resources.GetString("tabBlockingScripts.Text");
            tabScriptsMoreThan.TabTitle = resources.GetString("tabScriptsMoreThan.Text");
            tabDuplicateScripts.TabTitle = resources.GetString("tabDuplicateScripts.Text");
            tabStylesMoreThan.TabTitle = resources.GetString("tabStylesMoreThan.Text");
            tabBlockingStyles.TabTitle = resources.GetString("tabBlockingStyles.Text");
            tabDuplicateStyles.TabTitle = resources.GetString("tabDuplicateStyles.Text");
            lblReports.Text = resources.GetString("lblReports.Text");

            // DataStore stays null until BindSummary runs, as in the constructor call. Once bound
            // it must be a FilterCollection, or the cast throws.
            if (gridSummary.DataStore != null)
            {
                int count = ((FilterCollection<SuggestionSummaryItem>)gridSummary.DataStore).Count;

                for (int loop = 0; loop < count; loop++)
                {
                    gridSummary.ReloadData(loop);
                }
            }
        }

        /// <summary>
        /// Instance form of the static title below, for the localized-title interface.
        /// </summary>
        public string LocalizedTitle => LocalizedTitle2;

        /// <summary>
        /// Static, so the title is available without creating the form; a new resource manager is
        /// built on each read.
        /// </summary>
        public static string LocalizedTitle2
        {
            get
            {
                System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BrameVel.WinFormGui.Forms.PerfSuggestionsForm));
                return resources.GetString("$this.Text");
            }
        }

        /// <summary>
        /// Wraps the tab in an adapter so the controller can work with it without Eto types;
        /// unmapped enums throw in GetTabPage.
        /// </summary>
        public ITabPageAdapter GetTabWrapper(PerfSuggEnum suggEnum)
        {
            return new TabPageAdapterEto(GetTabPage(suggEnum));
        }

        /// <summary>
        /// Maps each suggestion type to its tab. NoSuggestion and any unlisted value throw
        /// ArgumentOutOfRangeException, so a new suggestion type needs a case here.
        /// </summary>
        private CustomTabPage GetTabPage(PerfSuggEnum suggEnum)
        {
            switch (suggEnum)
            {
                case PerfSuggEnum.TotalPageSize:
                    return tabPageSize;

                case PerfSuggEnum.PageLoadTime:
                    return tabFetchTime;

                case PerfSuggEnum.ResponseTime:
                    return tabTTFB;

                case PerfSuggEnum.MetaCharSet:
                    return tabMetaCharset;

                case PerfSuggEnum.ViewStateSize:
                    return tabViewStateSize;

                case PerfSuggEnum.HtmlImages:
                    return tabPageImages;

                case PerfSuggEnum.NestedTables:
                    return tabNestedTables;

                case PerfSuggEnum.DOMDepthTooHigh:
                    return tabDomDepth;

                case PerfSuggEnum.TooManyDOMElements:
                    return tabDomElements;

                case PerfSuggEnum.TooManyExternalScripts:
                    return tabScriptsMoreThan;

                case PerfSuggEnum.RenderBlockingScripts:
                    return tabBlockingScripts;

                case PerfSuggEnum.DuplicateExternalScripts:
                    return tabDuplicateScripts;

                case PerfSuggEnum.TooManyExternalStyles:
                    return tabStylesMoreThan;

                case PerfSuggEnum.RenderBlockingStyles:
                    return tabBlockingStyles;

                case PerfSuggEnum.MultipleExternalStyleSheets:
                    return tabDuplicateStyles;

                default:
                    throw new ArgumentOutOfRangeException(nameof(suggEnum));
            }
        }

        /// <summary>
        /// Stops the controller's work before the base view aborts.
        /// </summary>
        public override void Abort()
        {
            controller.Abort();
            base.Abort();
        }

        /// <summary>
        /// Every item must be a SuggestionSummaryItem; otherwise Cast throws InvalidCastException
        /// while ToList enumerates. The context is passed to the grid's sortable binding.
        /// </summary>
        public void BindSummary(ExportContext context, List<ISuggestionSummaryItem> iSummaryList)
        {
            List<SuggestionSummaryItem> sList = iSummaryList.Cast<SuggestionSummaryItem>().ToList();
            gridSummary.SortableBind(sList, context);
        }

        /// <summary>
        /// Each getter casts its grid's Controller; a controller of another type would throw
        /// InvalidCastException.
        /// </summary>
        public SuggestionGridController GetSuggGridPageSize()
        {
            return (SuggestionGridController)suggGridPageSize.Controller;
        }

        public SuggestionGridController GetSuggGridFetchTime()
        {
            return (SuggestionGridController)suggGridFetchTime.Controller;
        }

        public SuggestionGridController GetSuggGridTTFB()
        {
            return (SuggestionGridController)suggGridTTFB.Controller;
        }

        /// <summary>
        /// Returns the P-variant controller type, matching the SuggestionGridP used for this tab.
        /// </summary>
        public SuggestionGridPController GetSuggGridMetaCharset()
        {
            return (SuggestionGridPController)suggGridMetaCharset.Controller;
        }

        public SuggestionGridController GetSuggGridViewStateSize()
        {
            return (SuggestionGridController)suggGridViewStateSize.Controller;
        }

        public SuggestionGridController GetSuggGridPageImages()
        {
            return (SuggestionGridController)suggGridPageImages.Controller;
        }

        public SuggestionGridController GetSuggGridNestedTables()
        {
            return (SuggestionGridController)suggGridNestedTables.Controller;
        }

        public SuggestionGridController GetSuggGridDomDepth()
        {
            return (SuggestionGridController)suggGridDomDepth.Controller;
        }

        public SuggestionGridController GetSuggGridDomElements()
        {
            return (SuggestionGridController)suggGridDomElements.Controller;
        }

        public SuggestionGridController GetSuggGridScriptsMoreThan()
        {
            return (SuggestionGridController)suggGridScriptsMoreThan.Controller;
        }

        public SuggestionGridController GetSuggGridBlockingScripts()
        {
            return (SuggestionGridController)suggGridBlockingScripts.Controller;
        }

        public SuggestionGridController GetSuggGridDuplicateScripts()
        {
            return (SuggestionGridController)suggGridDuplicateScripts.Controller;
        }

        public SuggestionGridController GetSuggGridStylesMoreThan()
        {
            return (SuggestionGridController)suggGridStylesMoreThan.Controller;
        }

        public SuggestionGridController GetSuggGridBlockingStyles()
        {
            return (SuggestionGridController)suggGridBlockingStyles.Controller;
        }

        public SuggestionGridController GetSuggGridDuplicateStyles()
        {
            return (SuggestionGridController)suggGridDuplicateStyles.Controller;
        }

        /// <summary>
        /// Returns a new builder on each call; no builder is cached.
        /// </summary>
        public ISuggestionSummaryItemBuilder GetSummaryItemBuilder()
        {
            return new SuggestionSummaryItemBuilderEto();
        }

        /// <summary>
        /// Delegates to the controller whether this view should be activated for the given
        /// parameter.
        /// </summary>
        public override bool ShouldIBeActivated(object parameter)
        {
            return controller.ShouldIBeActivated(parameter);
        }

        public void CloseForm() { }
        /// <summary>
        /// The IsDisposed check keeps a second call from disposing again.
        /// </summary>
        public void DisposeForm()
        {
            if (!IsDisposed)
            {
                Dispose();
            }
        }

        /// <summary>
        /// Reports the inherited IsDisposed flag.
        /// </summary>
        public bool IsFormDisposed => IsDisposed;

        public bool IsSomethingDisposed()
        {
            return false;
        }

        /// <summary>
        /// Creates lnkShowSummary and tabControl inside the inherited backgroundLayout. The tab
        /// control expands to fill the space left below the link.
        /// </summary>
        private void InitializeComponent()
        {
            backgroundLayout = new StackLayout
            {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                VerticalContentAlignment = VerticalAlignment.Stretch,
                Spacing = 6,
                Items =
                {
                    new StackLayoutItem(lnkShowSummary=new LinkButton()),
                    new StackLayoutItem(tabControl=new CustomTabControl(null, DockPosition.Top, 100, 200, 18, 5, false, false), true)
                }
            };

            SetContent(backgroundLayout);
        }

        /// <summary>
        /// Removing before adding leaves exactly one subscription even if the same selector is
        /// registered again; removing a handler that is not attached does nothing.
        /// </summary>
        private void RegisterPageSelector(IPageSelector x)
        {
            x.PageNodeSelected -= controller.OnPageNodeSelected;
            x.PageNodeSelected += controller.OnPageNodeSelected;
        }
    }
}
