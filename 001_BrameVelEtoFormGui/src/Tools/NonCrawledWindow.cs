/*
 * Shows, in an Eto panel, the pages that were not crawled as a grid of CrawledPage rows, and
 * forwards user actions to a NonCrawledWindowController. The constructor builds the layout,
 * registers the grid columns, wires the context-menu commands and platform-specific grid events,
 * and then applies the localized texts. The controller is assigned later through the Controller
 * property. Selection changes, menu commands, the blocking-directive link and closing all call
 * into it, and the blocking-directive column queries it for every bound row, so it must be set
 * before any data reaches the grid. Rows arrive through AddItem or SortableBind, and the count
 * arrives through DisplayTotItemsFound.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using System.Text;
using BrameVel.Spider.DB.Entities;
using System.IO;
using System.Globalization;

using BrameVel.BL.RobotsTxtStuff;
using BrameVel.WinFormGui.Helpers;


using BrameVel.WinFormGui.GuiInterfaces;


using BrameVel.WinFormGui.Forms;

using BrameVel.WinFormGui.Tools;

using BrameVel.EtoFormGui.Helpers;
using Eto.Forms;
using BrameVel.EtoFormGui.Controls.DataGridViewEx;
using BrameVel.EtoFormGui.Controls;
using Eto.Drawing;
using BrameVel.EtoFormGui.Forms;

namespace BrameVel.EtoFormGui.Tools
{
    public class NonCrawledWindow : Panel, INonCrawledWindowView, ITabFormRef, ILocalizedTitle, IClosableForm
    {
        /// <summary>
        /// Null until the Controller setter runs. Every handler and the blocking-directive column
        /// dereference it without a check.
        /// </summary>
        private NonCrawledWindowController controller;
        private ITabForm tabForm;

        private Bitmap bmpWarning, bmpError;
        private Bitmap bmpGoToReferrerUrl, bmpShowBlockingRobotsTxt, bmpFindReferrerLink;
        /// <summary>
        /// Each menu item wraps one Command whose Executed event does the work. The same instances
        /// are reused whenever the context menu is rebuilt, and Instance_LanguageChanged sets their
        /// texts.
        /// </summary>
        private ButtonMenuItem miGoToReferrerUrl, miShowBlockingRobotsTxt, miFindReferrerLink;
        private Command cmdGoToReferrerUrl, cmdShowBlockingRobotsTxt, cmdFindReferrerLink;
        /// <summary>
        /// One shared menu, cleared and refilled on every right click rather than recreated.
        /// </summary>
        private ContextMenu contextMenu;

        /// <summary>
        /// Kept as fields because they are needed after construction: four of them make up
        /// MandatoryColumns, and colBlockingDirective is matched by reference in
        /// dataGrid_CellClick.
        /// </summary>
        private GridColumnEx colIcon, colCrawlStatus, colUriLeftPart, colPathDecoded, colBlockingDirective;
        private Label tsLabelItemsFound;
        private TextBox tsTxtItemsFound;
        private DataGridViewExView dataGrid;

        public NonCrawledWindow()
        {           
            bmpWarning = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Annotate_Warning.png");
            bmpError = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Annotate_Error.png");

            // Must run before the column setup below, because it creates dataGrid, the label and
            // the count box.
            InitializeComponent();
            contextMenu = new ContextMenu();
            cmdGoToReferrerUrl = new Command() { Image = bmpGoToReferrerUrl };
            cmdShowBlockingRobotsTxt = new Command() { Image = bmpShowBlockingRobotsTxt };
            cmdFindReferrerLink = new Command() { Image = bmpFindReferrerLink };
            this.miGoToReferrerUrl = new ButtonMenuItem() { Command = cmdGoToReferrerUrl };
            this.miShowBlockingRobotsTxt = new ButtonMenuItem() {  Command = cmdShowBlockingRobotsTxt };
            this.miFindReferrerLink = new ButtonMenuItem() {  Command = cmdFindReferrerLink };

            // Handlers hang on the commands, not on the menu items, so the action runs through the
            // item's Command.
            cmdGoToReferrerUrl.Executed += miGoToReferrerUrl_Click;
            cmdShowBlockingRobotsTxt.Executed += miShowBlockingRobotsTxt_Click;
            cmdFindReferrerLink.Executed += miFindReferrerLink_Click;

            this.dataGrid.CellFormatting += (sender, e) => { };

            // Each AddPickColumn call passes the column, the same resource type that
            // Instance_LanguageChanged loads texts from, three flags, a row-value selector with
            // that value's type, another flag and an optional alignment. The icon cell computes
            // its image per row through StatusCodeEtoHelper.GetBitmap and cannot be sorted.
            this.dataGrid.AddPickColumn<CrawledPage>(

                this.colIcon = new GridColumnEx<CrawledPage>() { Name = "colIcon", DataCell = new ImageViewCell() { Binding = Eto.Forms.Binding.Property<CrawledPage, Eto.Drawing.Image>((CrawledPage r) => StatusCodeEtoHelper.GetBitmap(r)) }, Editable = false, AutoSize = false, Sortable = false, Width = 30 },
                typeof(WinFormGui.Tools.NonCrawledWindow),
                false,
                false,
                true,
                x => x.StatusCode,
                typeof(System.Net.HttpStatusCode),
                true,
                null
                );

            // The int is turned into text by Convert. The missing back-conversion is harmless
            // because the column is not editable.
            this.dataGrid.AddPickColumn<CrawledPage>(
                new GridColumnEx<CrawledPage>() { Name = "colCrawlingProgressive", DataCell = new TextBoxCell() { Binding = Eto.Forms.Binding.Property((CrawledPage r)=>r.CrawlingProgressive).Convert(s => s.ToString(), null),TextAlignment=TextAlignment.Center }, Editable = false, AutoSize = false, Sortable = true, Width = 65 },
                typeof(WinFormGui.Tools.NonCrawledWindow),
                true,
                true,
                true,
                x => x.CrawlingProgressive,
                typeof(int),
                true,
                TextAlignment.Center
                );

            // A null CrawlStatus is shown as an empty string, not as an empty binding. The other
            // text columns follow the same ?? pattern.
            this.dataGrid.AddPickColumn<CrawledPage>(
                 this.colCrawlStatus = new GridColumnEx<CrawledPage>() { Name = "colCrawlStatus", DataCell = new TextBoxCell() { Binding = Eto.Forms.Binding.Property((CrawledPage r) => r.CrawlStatus ?? string.Empty),TextAlignment=TextAlignment.Center }, Editable = false, AutoSize = false, Sortable = true, Width = 160 },
                typeof(WinFormGui.Tools.NonCrawledWindow),
                true,
                true,
                true,
                x => x.CrawlStatus,
                typeof(string),
                true,
                TextAlignment.Center
                );
            this.dataGrid.AddPickColumn<CrawledPage>(
                new GridColumnEx<CrawledPage>() { Name = "colUrl", DataCell = new TextBoxCell() { Binding = Eto.Forms.Binding.Property((CrawledPage r) => r.Url ?? string.Empty) }, Editable = false, AutoSize = false, Sortable = true, Width = 400 },
                typeof(WinFormGui.Tools.NonCrawledWindow),
                true,
                false,
                true,
                x => x.Url,
                typeof(string),
                true,
                null
                );

            this.dataGrid.AddPickColumn<CrawledPage>(
                this.colUriLeftPart = new GridColumnEx<CrawledPage>() { Name = "colUriLeftPart", DataCell = new TextBoxCell() { Binding = Eto.Forms.Binding.Property((CrawledPage r) => r.UriLeftPart ?? string.Empty),TextAlignment=TextAlignment.Center }, Editable = false, AutoSize = false, Sortable = true, Width = 150 },
                typeof(WinFormGui.Tools.NonCrawledWindow),
                true,
                false,
                false,
                x => x.UriLeftPart,
                typeof(string),
                true,
                TextAlignment.Center
                );

            this.dataGrid.AddPickColumn<CrawledPage>(
                new GridColumnEx<CrawledPage>() { Name = "colPath", DataCell = new TextBoxCell() { Binding = Eto.Forms.Binding.Property((CrawledPage r) => r.Path ?? string.Empty) }, Editable = false, AutoSize = false, Sortable = true, Width = 400 },
                typeof(WinFormGui.Tools.NonCrawledWindow),
                true,
                false,
                false,
                x => x.Path,
                typeof(string),
                true,
                null
                );

            this.dataGrid.AddPickColumn<CrawledPage>(
                this.colPathDecoded = new GridColumnEx<CrawledPage>() { Name = "colPathDecoded", DataCell = new TextBoxCell() { Binding = Eto.Forms.Binding.Property((CrawledPage r) => r.PathDecoded ?? string.Empty) }, Editable = false, AutoSize = false, Sortable = true, Width = 400 },
                typeof(WinFormGui.Tools.NonCrawledWindow),
                true,
                true,
                false,
                x => x.PathDecoded,
                typeof(string),
                true,
                null
            );

            // The link text is whatever GetBlockingDirective returns for the row, so every bound
            // row triggers a robots.txt lookup through the controller.
            var linkButtonEx = new LinkButtonCustomCell2<CrawledPage>
            {
                Func = m => GetBlockingDirective(m)
            };

            // On WPF the cell's own Click event starts the action. On Mac, dataGrid_CellClick
            // below handles the same column.
            if (this.Platform.IsWpf)
            {
                linkButtonEx.Click += (sender, e) =>
                {
                    // need this on Wpf as it seems Cancel is true
                    linkButton2_Click(this, EventArgs.Empty);
                };
            }

            // Both the cell and the column selector go through GetBlockingDirective, so the
            // displayed value and the value the grid receives are the same string.
            this.dataGrid.AddPickColumn<CrawledPage>(

                this.colBlockingDirective = new GridColumnEx<CrawledPage>() { Name = "colBlockingDirective", DataCell = linkButtonEx,
                    Editable = false, AutoSize = false, Sortable = false, Width = 200 },
                typeof(WinFormGui.Tools.NonCrawledWindow),
                true,
                false,
                true,
                x => GetBlockingDirective(x),
                typeof(string),
                true,
                null
                );

            this.dataGrid.AddPickColumn<CrawledPage>(
                new GridColumnEx<CrawledPage>() { Name = "colReferrerUrlDecoded", DataCell = new TextBoxCell() { Binding = Eto.Forms.Binding.Property((CrawledPage r) => r.ReferrerUrlDecoded ?? string.Empty) }, Editable = false, AutoSize = false, Sortable = true, Width = 400 },
                typeof(WinFormGui.Tools.NonCrawledWindow),
                true,
                false,
                false,
                x => x.ReferrerUrlDecoded,
                typeof(string),
                true,
                null
                );

            this.dataGrid.AddPickColumn<CrawledPage>(
                new GridColumnEx<CrawledPage>() { Name = "colReferrer", DataCell = new TextBoxCell() { Binding = Eto.Forms.Binding.Property((CrawledPage r) => r.ReferrerPath ?? string.Empty) }, Editable = false, AutoSize = false, Sortable = true, Width = 400 },
                typeof(WinFormGui.Tools.NonCrawledWindow),
                true,
                false,
                false,
                x => x.ReferrerPath,
                typeof(string),
                true,
                null
                );

            this.dataGrid.AddPickColumn<CrawledPage>(
                new GridColumnEx<CrawledPage>() { Name = "colReferrerDecoded", DataCell = new TextBoxCell() { Binding = Eto.Forms.Binding.Property((CrawledPage r) => r.ReferrerPathDecoded ?? string.Empty) }, Editable = false, AutoSize = false, Sortable = true, Width = 400 },
                typeof(WinFormGui.Tools.NonCrawledWindow),
                true,
                false,
                true,
                x => x.ReferrerPathDecoded,
                typeof(string),
                true,
                null
                );



            this.dataGrid.AddPickColumn<CrawledPage>(
                new GridColumnEx<CrawledPage>() { Name = "colCrawlingDepth", DataCell = new TextBoxCell() { Binding = Eto.Forms.Binding.Property((CrawledPage r) => r.CrawlingDepth).Convert(s => s.ToString(), null),TextAlignment=TextAlignment.Center }, Editable = false, AutoSize = false, Sortable = true, Width = 60 },
                typeof(WinFormGui.Tools.NonCrawledWindow),
                true,
                true,
                true,
                x => x.CrawlingDepth,
                typeof(int),
                true,
                TextAlignment.Center
                );

            

            

        // Only columns captured in fields during AddPickColumn can be listed here, which is why
        // these four were assigned inline above.
        this.dataGrid.MandatoryColumns = new List<object>() { colIcon, colCrawlStatus, colUriLeftPart, colPathDecoded};
            
            this.dataGrid.SelectionChanged += dataGrid_SelectionChanged;
            if (this.Platform.IsMac)
            {
                this.dataGrid.CellClick += dataGrid_CellClick; // Mac, does not fire SelectionChanged
            }
            this.dataGrid.RightMouseButtonClicked += dataGrid_RightMouseButtonClicked;

            // Called once directly, after the menu items, commands and grid exist, because it
            // writes their texts and reloads grid rows.
            Instance_LanguageChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Builds a vertical stack: a top row holding the label and the read-only count box, then
        /// the grid, stretched to take the remaining height.
        /// </summary>
        private void InitializeComponent()
        {
            var mainLayout = new StackLayout() { HorizontalContentAlignment = HorizontalAlignment.Stretch, Padding = 6, Spacing = 6 };

            var topLayout = new StackLayout() { Orientation = Orientation.Horizontal, HorizontalContentAlignment = HorizontalAlignment.Stretch, VerticalContentAlignment = VerticalAlignment.Top, Spacing = 6 };
            topLayout.Items.Add(new StackLayoutItem(this.tsLabelItemsFound = new Label(), false));
            this.tsTxtItemsFound = new TextBox() { ReadOnly = true, Width = 49, BackgroundColor = SystemColors.Control, TextAlignment = TextAlignment.Center };
            topLayout.Items.Add(new StackLayoutItem(this.tsTxtItemsFound, false));
            topLayout.Items.Add(null);
            mainLayout.Items.Add(new StackLayoutItem(topLayout, false));

            mainLayout.Items.Add(new StackLayoutItem(
                new StackLayout()
                {
                    HorizontalContentAlignment = HorizontalAlignment.Stretch,
                    Items = { new StackLayoutItem(this.dataGrid = new DataGridViewExView(), VerticalAlignment.Stretch, true) }
                },
                VerticalAlignment.Stretch,
                true));

            this.Content = mainLayout;
        }

        string GetBlockingDirective(CrawledPage page)
        {
            RobotsTxtBlockResult blockRes = controller.GetBlockingPathDirectiveItem(page);
            var bd = blockRes?.BlockingDirective;
            string info = string.Empty;
            if (bd != null)
            {
                info = string.Format(CultureInfo.CurrentCulture, BrameVel.Spider.LocStrings.BlockingDirectiveDetail, bd.LineNumber, bd.LineText);
            }
            return info;
        }

        /// <summary>
        /// Does nothing when no row is selected. Otherwise it delegates without passing the page,
        /// so the controller has to work from its own view of the current selection.
        /// </summary>
        void linkButton2_Click(object sender, EventArgs e)
        {
            CrawledPage page = dataGrid.GetSelectedItem<CrawledPage>();
            if (page == null)
            {
                return;
            }
            DoBlockingDirective();
        }

        /// <summary>
        /// The link cell, the Mac cell click and the context-menu command all end in this same
        /// controller call.
        /// </summary>
        void DoBlockingDirective()
        {
            controller.DoShowBlockingRobotsTxt();
        }

        private void dataGrid_SelectionChanged(object sender, EventArgs e)
        {

            controller.DoSelectPage();

        }

        /// <summary>
        /// Reacts only to a primary-button click on the blocking-directive column. It reads the row
        /// from the event index, and a missing row ends the handler.
        /// </summary>
        void dataGrid_CellClick(object sender, GridCellMouseEventArgs e)
        {
            // Mac, does not fire SelectionChanged

            if (e.Buttons != MouseButtons.Primary)
            {
                return;
            }

            if (e.GridColumn == colBlockingDirective)
            {
                int rowIndex = e.Row;
                CrawledPage page = dataGrid.GetRow<CrawledPage>(rowIndex);
                if (page == null)
                {
                    return;
                }
                DoBlockingDirective();
            }
        }

        /// <summary>
        /// Rebuilds the menu from scratch. The grid's common items come first, with null entries
        /// turned into separators. If the page-specific list is non-empty, a separator and that
        /// list follow. The menu is then shown on this panel.
        /// </summary>
        void dataGrid_RightMouseButtonClicked(object sender, EventArgs e)
        {
            // selection has been made;

            contextMenu.Items.Clear();

            // add common items from the grid

            foreach (var item in dataGrid.GetContextMenuItems())
            {
                if (item == null)
                {
                    contextMenu.Items.AddSeparator();
                }
                else
                {
                    contextMenu.Items.Add(item);
                }
            }

            // add specific items

            CrawledPage page = dataGrid.GetSelectedItem<CrawledPage>();
            if (page != null)
            {
                var pageItems = ChoseMenuItemsForPage(page);
                if (pageItems.Count > 0)
                {
                    contextMenu.Items.AddSeparator();
                    foreach (var item in pageItems)
                    {
                        if (item == null)
                        {
                            contextMenu.Items.AddSeparator();
                        }
                        else
                        {
                            contextMenu.Items.Add(item);
                        }
                    }
                    
                }
            }
            this.contextMenu.Show(this);
            
        }

        /// <summary>
        /// Order is fixed: go to referrer, show robots.txt, find referrer link. Both referrer items
        /// require a non-empty ReferrerPath, and the robots.txt item requires a directive from the
        /// controller. For example, a page with ReferrerPath "/a" and no directive gets two items,
        /// and a page with neither gets an empty list, so no separator is added.
        /// </summary>
        List<MenuItem> ChoseMenuItemsForPage(CrawledPage page)
        {
            List<MenuItem> listItems = new List<MenuItem>();
            if (!string.IsNullOrEmpty(page.ReferrerPath))
            {
                listItems.Add(miGoToReferrerUrl);
            }
            RobotsTxtBlockResult blockRes = controller.GetBlockingPathDirectiveItem(page);
            if (blockRes?.BlockingDirective != null)
            {
                listItems.Add(miShowBlockingRobotsTxt);
            }
            if (!string.IsNullOrEmpty(page.ReferrerPath))
            {
                listItems.Add(miFindReferrerLink);
            }
            return listItems;
        }

        /// <summary>
        /// Texts come from the resources of WinFormGui.Tools.NonCrawledWindow, the same type passed
        /// to every column. Each menu item and its command receive the same string.
        /// </summary>
        private void Instance_LanguageChanged(object sender, EventArgs e)
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(WinFormGui.Tools.NonCrawledWindow));

            this.tsLabelItemsFound.Text = resources.GetString("tsLabelItemsFound.Text");


            this.miGoToReferrerUrl.Text = this.cmdGoToReferrerUrl.MenuText = resources.GetString("miGoToReferrerUrl.Text");
            this.miShowBlockingRobotsTxt.Text = this.cmdShowBlockingRobotsTxt.MenuText = resources.GetString("miShowBlockingRobotsTxt.Text");
            this.miFindReferrerLink.Text = this.cmdFindReferrerLink.MenuText = resources.GetString("miFindReferrerLink.Text");


            // DataStore is null before any binding. Reloading every row refreshes computed cells
            // such as the blocking-directive text, whose template depends on the current culture.
            if (dataGrid.DataStore != null)
            {
                int rowsCount = dataGrid.DataStore.Count();
                for (int ix = 0; ix < rowsCount; ix++)
                {
                    dataGrid.ReloadData(ix);
                }
            }
            if (this.Platform.IsMac)
            {
                // Mac, bug, the header is not updated with the data. (tested on Eto v2.1.0)
                this.dataGrid.ShowHeader = false;
                this.dataGrid.ShowHeader = true;
            }

        }

        /// <summary>
        /// Read from the resources on every access, so it follows the current UI culture.
        /// </summary>
        public string LocalizedTitle
        {
            get
            {
                ComponentResourceManager resources = new ComponentResourceManager(typeof(WinFormGui.Tools.NonCrawledWindow));
                return resources.GetString("$this.Text");
            }
        }

        /// <summary>
        /// Formats the mask with the current culture on the caller's thread and posts only the
        /// assignment. For example, mask "Errors ({0})" with counter 3 gives "Errors (3)".
        /// </summary>
        private void SetBtnCounterText(CustomImageLinkButton tsButton, int counter, string mask)
        {
            string text = string.Format(CultureInfo.CurrentCulture, mask, counter);
            SafeEtoGui.SafePost(() =>
            {
                tsButton.Text = text;
            });
        }

        /// <summary>
        /// The three command handlers forward without checking the selection. The items only appear
        /// in the menu when a page is selected.
        /// </summary>
        private void miGoToReferrerUrl_Click(object sender, EventArgs e)
        {
            controller.GoToReferrerUrl();
        }

        private void miShowBlockingRobotsTxt_Click(object sender, EventArgs e)
        {
            controller.DoShowBlockingRobotsTxt();
        }

        private void miFindReferrerLink_Click(object sender, EventArgs e)
        {
            controller.DoFindReferrerLink();
        }

        #region INestedForm Members


        #region INonCrawledForm Members

        public void AddItem(CrawledPage page)
        {
            dataGrid.AddItem(page);
        }

        /// <summary>
        /// The count is captured and formatted inside the action handed to SafeEtoGui.SafePost, not
        /// assigned directly.
        /// </summary>
        public void DisplayTotItemsFound(int cnt)
        {
            SafeEtoGui.SafePost(() =>
            {
                this.tsTxtItemsFound.Text = cnt.ToString(CultureInfo.CurrentCulture);
            });
        }

        /// <summary>
        /// Can return null when nothing is selected, and callers have to handle that as the
        /// handlers above do.
        /// </summary>
        public CrawledPage GetSelectedPage()
        {
            return dataGrid.GetSelectedItem<CrawledPage>();
        }

        /// <summary>
        /// Hands the whole list to the grid, which holds the rows from then on.
        /// </summary>
        public void SortableBind(System.Collections.Generic.List<CrawledPage> list)
        {
            dataGrid.SortableBind(list);
        }

        /// <summary>
        /// Notifies the controller first and then asks it to close. The view's own CloseForm does
        /// nothing.
        /// </summary>
        public void OnFormClosed()
        {
            controller.OnFormClosed();
            controller.CloseForm();
        }

        public void CloseForm()
        {
            //No operations. Form is closed before controller
        }

        #endregion



        #region ICloseForm Members

        /// <summary>
        /// The IsDisposed check makes repeated calls dispose only once.
        /// </summary>
        public void DisposeForm()
        {
            if (!this.IsDisposed)
            {
                this.Dispose();
            }
        }

        public bool IsFormDisposed
        {
            get { return this.IsDisposed; }
        }

        public bool IsSomethingDisposed()
        {
            return false;
        }

        #endregion



        #endregion



        #region INonCrawledWindowView Members

        /// <summary>
        /// The setter casts, so any other IController implementation throws InvalidCastException,
        /// while null is accepted and leaves the handlers without a controller.
        /// </summary>
        public IController Controller
        {
            get
            {
                return controller;
            }
            set
            {
                this.controller = (NonCrawledWindowController)value;
            }
        }

        #endregion

        #region ITabFormRef Members

        /// <summary>
        /// Stored for the ITabFormRef contract only. Nothing in this class reads it.
        /// </summary>
        public ITabForm TabForm
        {
            get
            {
                return this.tabForm;
            }
            set
            {
                this.tabForm = value;
            }
        }

        #endregion
    }
}
