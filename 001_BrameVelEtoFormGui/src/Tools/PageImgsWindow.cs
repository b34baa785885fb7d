/*
 * Shows the images found on one page in a sortable grid panel that sits in a tab, with one
 * ImgDescriptor per row. The constructor builds every column, binds it to ImgDescriptor properties
 * and registers it with the grid's column picker. Derived cells, such as the robots.txt status,
 * the blocking directive text and the truncated text of embedded images, are computed by asking a
 * PageImgsWindowController. That controller is assigned through the Controller property and must
 * be set before rows are bound or the panel loads, because the bindings and OnLoad dereference it.
 * Rows arrive through SortableBind, and both context menus send their commands back to the
 * controller.
 */
using Eto.Drawing;
using Eto.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using BrameVel.BL.Descriptors;
using BrameVel.BL.RobotsTxtStuff;
using BrameVel.EtoFormGui.Controls;
using BrameVel.EtoFormGui.Controls.DataGridViewEx;
using BrameVel.EtoFormGui.Forms;
using BrameVel.EtoFormGui.Helpers;
using BrameVel.Spider.RobotsTxt;
using BrameVel.WinFormGui.Tools;

namespace BrameVel.EtoFormGui.Tools
{
    /// <summary>
    /// Implements the view, close, tab reference, title and disposal interfaces so that the
    /// controller and the tab host can drive the panel; the grid and column fields are declared
    /// near the end of the class.
    /// </summary>
    public class PageImgsWindow : Panel, IPageImgsWindowView, BrameVel.WinFormGui.Forms.IView, BrameVel.WinFormGui.GuiInterfaces.ICloseView, ITabFormRef, BrameVel.WinFormGui.Forms.ILocalizedTitle, BrameVel.WinFormGui.GuiInterfaces.IClosableForm
    {
        /// <summary>
        /// Only assigned by the Controller setter, which casts to PageImgsWindowController, so
        /// assigning a controller of another type throws InvalidCastException.
        /// </summary>
        private PageImgsWindowController controller;
        /// <summary>
        /// Read by IsToolVisible, which expects the instance to be a CustomTabPage.
        /// </summary>
        private ITabForm tabForm;
        
        private Bitmap bmpBrowseUrl;
        private Bitmap bmpShowInCode;
        private Bitmap bmpShowInDom;
        private Bitmap bmpShowBlockingRobotsTxt;

        /// <summary>
        /// The same menu item instances go into both the short menu and the full right-click menu;
        /// each show path clears the menu before adding them again.
        /// </summary>
        private ButtonMenuItem miBrowseUrl;
        private ButtonMenuItem miShowInCode;
        private ButtonMenuItem miShowInDom;
        private ButtonMenuItem miShowBlockingRobotsTxt;

        /// <summary>
        /// Each command holds the menu text set in Instance_LanguageChanged and raises the matching
        /// click handler when executed.
        /// </summary>
        private Command cmdBrowseUrl;
        private Command cmdShowInCode;
        private Command cmdShowInDom;
        private Command cmdShowBlockingRobotsTxt;

        /// <summary>
        /// One ContextMenu instance is reused for every popup, so every show path must clear Items
        /// first or earlier entries would pile up.
        /// </summary>
        private ContextMenu contextMenu;
        /// <summary>
        /// Shown in the robots.txt column when a URL is allowed or no blocking directive is known;
        /// bmpBlocked is shown otherwise. Both are loaded once per panel from embedded resources.
        /// </summary>
        private Bitmap bmpAllowed = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_blank.png");
        private Bitmap bmpBlocked = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_AnnotateBlocked.png");

        public PageImgsWindow()
        {
            // Must run first because it creates dataGrid, which all of the column setup below
            // uses.
            this.InitializeComponent();

            this.contextMenu = new ContextMenu();

            // Commands are created before the menu items so that each item can be bound to its
            // command at construction.
            this.cmdBrowseUrl = new Command { Image = this.bmpBrowseUrl };
            this.cmdShowInCode = new Command { Image = this.bmpShowInCode };
            this.cmdShowInDom = new Command { Image = this.bmpShowInDom };
            this.cmdShowBlockingRobotsTxt = new Command { Image = this.bmpShowBlockingRobotsTxt };

            this.miBrowseUrl = new ButtonMenuItem { Command = this.cmdBrowseUrl };
            this.miShowInCode = new ButtonMenuItem { Command = this.cmdShowInCode, };
            this.miShowInDom = new ButtonMenuItem { Command = this.cmdShowInDom, };
            this.miShowBlockingRobotsTxt = new ButtonMenuItem { Command = this.cmdShowBlockingRobotsTxt, };

            // Every handler forwards to the controller; the menu items have no click handlers of
            // their own.
            this.cmdBrowseUrl.Executed += this.miBrowseUrl_Click;
            this.cmdShowInCode.Executed += this.miShowInCode_Click;
            this.cmdShowInDom.Executed += this.miShowInDom_Click;
            this.cmdShowBlockingRobotsTxt.Executed += this.miShowBlockingRobotsTxt_Click;

            this.dataGrid.CellFormatting += (sender, e) =>
            {
            };
            var gr = this.dataGrid;
            // Kept in a field because it is listed in MandatoryColumns; the binding turns the int
            // ImgNr into a string for the TextBoxCell.
            this.colImgNr = new GridColumnEx<ImgDescriptor>
            {
                Name = "colImgNr",
                DataCell = new TextBoxCell { Binding = Binding.Property<ImgDescriptor, int>(r => r.ImgNr).Convert(s => s.ToString()), TextAlignment = TextAlignment.Center },
                Editable = false,
                AutoSize = false,
                Sortable = true,
                Width = 84,
            };

            GridColumnEx g = this.colImgNr;
            // getColValFunc hands the grid the raw row value, here the int, while the cell binding
            // supplies the text that is displayed.
            gr.AddPickColumn(
                g, typeof(BrameVel.WinFormGui.Tools.PageImgsWindow),
                isChecked: true,
                setAsFilter: false,
                defaultIsChecked: true, getColValFunc: (x) => x.ImgNr, typeof(int), isSortable: true, cellHorizontalAlignment: TextAlignment.Center
                );

            // Added inline with no field because no later code refers to this column; a null
            // AbsoluteUrl is shown as an empty cell.
            this.dataGrid.AddPickColumn(
                 new GridColumnEx<ImgDescriptor>
                 {
                     Name = "colAbsoluteUrl",
                     DataCell = new TextBoxCell { Binding = Binding.Property<ImgDescriptor, string>(r => r.AbsoluteUrl ?? String.Empty) },
                     Editable = false,
                     AutoSize = false,
                     Sortable = true,
                     Width = 250
                 },
                typeof(BrameVel.WinFormGui.Tools.PageImgsWindow),
                true,
                false,
                true,
                x => x.AbsoluteUrl,
                typeof(string), isSortable: true
                );

            var gx = this.dataGrid;
            // For embedded images the cell shows the controller's truncated text instead of Src;
            // for other images a null Src is shown as empty.
            this.colSrc =
                new GridColumnEx<ImgDescriptor>
                {
                    Name = "colSrc",
                    DataCell = new TextBoxCell { Binding = Binding.Property<ImgDescriptor, string>(r => r.Embedded ? this.GetEmbeddedImageTruncatedText(r) : r.Src ?? String.Empty) },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 250
                };

            g = this.colSrc;
            gx.AddPickColumn(
                g,
                typeof(BrameVel.WinFormGui.Tools.PageImgsWindow),
                isChecked: true,
                setAsFilter: false,
                defaultIsChecked: true, getColValFunc: (x) => x.Src, typeof(string), isSortable: true
                );

            // Kept in a field because it is one of the mandatory columns.
            this.colAlt =
                new GridColumnEx<ImgDescriptor>
                {
                    Name = "colAlt",
                    DataCell = new TextBoxCell { Binding = Binding.Property<ImgDescriptor, string>(r => r.Alt ?? String.Empty) },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 250
                };

            g = this.colAlt;
            this.dataGrid.AddPickColumn(
               g,
               typeof(BrameVel.WinFormGui.Tools.PageImgsWindow),
               true,
               false,
               true,
               x => x.Alt,
               typeof(string), isSortable: true
               );
            // Unlike the columns above it, this one passes defaultIsChecked false.
            this.dataGrid.AddPickColumn(
                new GridColumnEx<ImgDescriptor>
                {
                    Name = "colTitle",
                    DataCell = new TextBoxCell { Binding = Binding.Property<ImgDescriptor, string>(r => r.Title ?? String.Empty), TextAlignment = TextAlignment.Center },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 150
                },
              typeof(BrameVel.WinFormGui.Tools.PageImgsWindow),
              isChecked: true,
              setAsFilter: false,
              defaultIsChecked: false,
              getColValFunc: (x) => x.Title,
              typeof(string), isSortable: true, cellHorizontalAlignment: TextAlignment.Center
              );
            // A missing Width is shown as "0", so an image with no width and an image with width 0
            // show the same text. For example, Width null becomes 0, which is displayed as "0".
            this.dataGrid.AddPickColumn(
                new GridColumnEx<ImgDescriptor>
                {
                    Name = "colWidth",
                    DataCell = new TextBoxCell { Binding = Binding.Property<ImgDescriptor, int>(r => r.Width.HasValue ? r.Width.Value : 0).Convert(s => s.ToString()) },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 200
                },
              typeof(BrameVel.WinFormGui.Tools.PageImgsWindow),
              isChecked: true,
              setAsFilter: false,
              defaultIsChecked: false,
              getColValFunc: (x) => x.Width,
              typeof(int), isSortable: true
              );
            // A missing Height is mapped to 0 in the same way, and the null is still passed to
            // getColValFunc unchanged.
            this.dataGrid.AddPickColumn(
                new GridColumnEx<ImgDescriptor>
                {
                    Name = "colHeight",
                    DataCell = new TextBoxCell { Binding = Binding.Property<ImgDescriptor, int>(r => r.Height.HasValue ? r.Height.Value : 0).Convert(s => s.ToString()) },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 200
                },
              typeof(BrameVel.WinFormGui.Tools.PageImgsWindow),
              isChecked: true,
              setAsFilter: false,
              defaultIsChecked: false,
              getColValFunc: (x) => x.Height,
              typeof(int), isSortable: true
              );

            // Shows LineNumber as a link button. On WPF the cell's own Click opens the short menu,
            // and on Mac the grid's CellClick handler does the same for this column.
            LinkButtonCustomCell<ImgDescriptor> linkButtonLine = new LinkButtonCustomCell<ImgDescriptor>
            {
                Func = (ImgDescriptor m) => m.LineNumber,
            };
            if (this.Platform.IsWpf)
            {
                linkButtonLine.Click += (sender, e) =>
                {
                    // The sender is replaced by this panel; linkButton_Click acts on the grid's
                    // current selection, not on the clicked cell.
                    this.linkButton_Click(this, EventArgs.Empty);
                };
            }

            // Stored in a field so that dataGrid_CellClick can recognise clicks on this column by
            // comparing references.
            GridColumnEx colLine = this.colLine = new GridColumnEx<ImgDescriptor>
            {
                Name = "colLine",
                DataCell = linkButtonLine,
                Editable = false,
                AutoSize = false,
                Sortable = true,
                Width = 90
            };
            this.dataGrid.AddPickColumn(
                colLine,
                typeof(BrameVel.WinFormGui.Tools.PageImgsWindow),
                isChecked: true,
                setAsFilter: false,
                defaultIsChecked: true, getColValFunc: (x) => x.LineNumber, typeof(string), isSortable: true
                );

            // Same link-button setup as the line column, bound to LinePosition.
            LinkButtonCustomCell<ImgDescriptor> linkButtonPosition = new LinkButtonCustomCell<ImgDescriptor>
            {
                Func = (ImgDescriptor m) => m.LinePosition,
            };
            if (this.Platform.IsWpf)
            {
                linkButtonPosition.Click += (sender, e) =>
                {
                    this.linkButton_Click(this, EventArgs.Empty);
                };
            }

            GridColumnEx colPosition = this.colPosition = new GridColumnEx<ImgDescriptor>
            {
                Name = "colPosition",
                DataCell = linkButtonPosition,
                Editable = false,
                AutoSize = false,
                Sortable = true,
                Width = 90
            };
            this.dataGrid.AddPickColumn(
                colPosition,
                typeof(BrameVel.WinFormGui.Tools.PageImgsWindow),
                isChecked: true,
                setAsFilter: false,
                defaultIsChecked: true, getColValFunc: (x) => x.LinePosition, typeof(string), isSortable: true
                );

            // The only column registered with setAsFilter true. Each cell's image is picked by
            // GetRobotsTxt, which asks the controller once for each cell it evaluates.
            this.dataGrid.AddPickColumn(
                new GridColumnEx<ImgDescriptor>
                {
                    Name = "colRobotsTxt",
                    DataCell = new ImageViewCell { Binding = Binding.Property<ImgDescriptor, Image>(r => this.GetRobotsTxt(r)) },
                    Editable = false,
                    AutoSize = false,
                    Sortable = false,
                    Width = 90
                },
              typeof(BrameVel.WinFormGui.Tools.PageImgsWindow),
              isChecked: true,
              setAsFilter: true,
              defaultIsChecked: true,
              getColValFunc: (x) => x.AbsoluteUrl,
              typeof(Eto.Drawing.Image), isSortable: true, cellHorizontalAlignment: TextAlignment.Center
              );

            // Shows the robots.txt line that blocks the image, or nothing when the image is
            // allowed; on Mac, clicking a cell here opens the blocking robots.txt view.
            this.colBlockingDirective = new GridColumnEx<ImgDescriptor>
            {
                Name = "colBlockingDirective",
                DataCell = new TextBoxCell { Binding = Binding.Property<ImgDescriptor, string>(r => this.GetBlockingDirective(r)), TextAlignment = TextAlignment.Center },
                Editable = false,
                AutoSize = false,
                Sortable = false,
                Width = 90
            };

            GridColumnEx colBlockingDirective = this.colBlockingDirective;
            this.dataGrid.AddPickColumn(
                colBlockingDirective,
                typeof(BrameVel.WinFormGui.Tools.PageImgsWindow),
                isChecked: true,
                setAsFilter: false,
                defaultIsChecked: true, getColValFunc: (x) => x.AbsoluteUrl, typeof(string), isSortable: true, cellHorizontalAlignment: TextAlignment.Center
                );

            // The icon comes from StatusCodeEtoHelper.GetBitmap applied to the row's Internal
            // value.
            this.dataGrid.AddPickColumn(
                new GridColumnEx<ImgDescriptor>
                {
                    Name = "colIsInternal",
                    DataCell = new ImageViewCell { Binding = Binding.Property<ImgDescriptor, Image>(r => StatusCodeEtoHelper.GetBitmap(r.Internal)) },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 30
                },
             typeof(BrameVel.WinFormGui.Tools.PageImgsWindow),
             isChecked: true,
             setAsFilter: false,
             defaultIsChecked: true,
             getColValFunc: (x) => x.Internal,
             typeof(HttpStatusCode), isSortable: true
             );
            // The icon comes from StatusCodeEtoHelper.GetBitmapEmbedded, which is given the whole
            // row.
            this.dataGrid.AddPickColumn(
                new GridColumnEx<ImgDescriptor>
                {
                    Name = "colIsEmbedded",
                    DataCell = new ImageViewCell { Binding = Binding.Property<ImgDescriptor, Image>(r => StatusCodeEtoHelper.GetBitmapEmbedded(r)) },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 30
                },
             typeof(BrameVel.WinFormGui.Tools.PageImgsWindow),
             isChecked: true,
             setAsFilter: false,
             defaultIsChecked: true,
             getColValFunc: (x) => x.Embedded,
             typeof(HttpStatusCode), isSortable: true
             );

            // These entries are the same instances that were passed to AddPickColumn, which is why
            // the number, alt and src columns are kept in fields.
            this.dataGrid.MandatoryColumns = new List<object>() { this.colImgNr, this.colAlt, this.colSrc };

            // Mac routes clicks on link and directive cells through CellClick, while WPF uses the
            // link buttons' Click events wired above.
            if (this.Platform.IsMac)
            {
                this.dataGrid.CellClick += this.dataGrid_CellClick;
            }
            // Right-click opens the full context menu on every platform.
            this.dataGrid.RightMouseButtonClicked += this.dataGrid_RightMouseButtonClicked;
            // Called directly once so that the menu and command texts are filled before the panel
            // is first shown.
            Instance_LanguageChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Loading is skipped while the hosting tab page is hidden. It needs both tabForm and
        /// controller to be assigned before the panel loads.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (this.IsToolVisible())
            {
                this.controller.LoadContent();
            }
        }

        /// <summary>
        /// Delegates to the controller; the colSrc binding uses it only for embedded images.
        /// </summary>
        private string GetEmbeddedImageTruncatedText(ImgDescriptor link)
        {
            return this.controller.GetEmbeddedImageTruncatedText(link);
        }

        /// <summary>
        /// Null result: Allowed falls back to true, so the blank bitmap is returned. Allowed false
        /// with a directive: the blocked bitmap. Allowed false with no directive: still blank,
        /// since a blocked icon needs a directive.
        /// </summary>
        private Bitmap GetRobotsTxt(ImgDescriptor link)
        {
            RobotsTxtBlockResult res = this.controller.GetBlockingPathDirectiveItem(link);
            bool allowed = res?.Allowed ?? true;
            PathDirectiveItem item = res?.BlockingDirective ?? null;
            Bitmap retImg;
            if (allowed || item == null)
            {
                retImg = this.bmpAllowed;
            }
            else
            {
                retImg = this.bmpBlocked;
            }
            return retImg;
        }

        /// <summary>
        /// Returns null unless the image is blocked and a directive is known. In that case it fills
        /// the localized BlockingDirectiveDetail format with the directive's line number and line
        /// text, using the current culture.
        /// </summary>
        private string GetBlockingDirective(ImgDescriptor link)
        {
            RobotsTxtBlockResult res = this.controller.GetBlockingPathDirectiveItem(link);
            bool allowed = res?.Allowed ?? true;
            PathDirectiveItem item = res?.BlockingDirective ?? null;
            string text = null;
            if (!allowed && item != null)
            {
                text = String.Format(System.Globalization.CultureInfo.CurrentCulture, BrameVel.Spider.LocStrings.BlockingDirectiveDetail, item.LineNumber, item.LineText);
            }
            return text;
        }

        /// <summary>
        /// Loads strings from the resources of the WinFormGui PageImgsWindow type and writes each
        /// one to both the menu item Text and the command MenuText, so the two always match.
        /// </summary>
        private void Instance_LanguageChanged(object sender, EventArgs e)
        {
            System.ComponentModel.ComponentResourceManager res = new System.ComponentModel.ComponentResourceManager(typeof(BrameVel.WinFormGui.Tools.PageImgsWindow));
            this.miBrowseUrl.Text = this.cmdBrowseUrl.MenuText = res.GetString("miBrowseUrl.Text");
            this.miShowInCode.Text = this.cmdShowInCode.MenuText = res.GetString("miShowInCode.Text");
            this.miShowInDom.Text = this.cmdShowInDom.MenuText = res.GetString("miShowInDom.Text");
            this.miShowBlockingRobotsTxt.Text = this.cmdShowBlockingRobotsTxt.MenuText = res.GetString("miShowBlockingRobotsTxt.Text");

            // Reloads every row so that bound cells are evaluated again, including the
            // culture-formatted blocking directive text. Count() walks the whole DataStore once to
            // get the row count.
            if (this.dataGrid.DataStore != null)
            {
                int list = this.dataGrid.DataStore.Count();
                for (int i = 0; i < list; i++)
                {
                    this.dataGrid.ReloadData(i);
                }
            }
            // On Mac the header is switched off and back on, so it ends up shown.
            if (this.Platform.IsMac)
            {
                this.dataGrid.ShowHeader = false;
                this.dataGrid.ShowHeader = true;
            }
        }


        #region IPageImgsWindowView Members

        /// <summary>
        /// Reads the "$this.Text" resource of the WinFormGui PageImgsWindow type again on every
        /// get, so the title follows the current UI culture.
        /// </summary>
        public string LocalizedTitle
        {
            get
            {
                System.ComponentModel.ComponentResourceManager res = new System.ComponentModel.ComponentResourceManager(typeof(BrameVel.WinFormGui.Tools.PageImgsWindow));
                var s = res.GetString("$this.Text");
                return s;
            }
        }

        /// <summary>
        /// Passes the panel's native handle to the controller along with the request.
        /// </summary>
        private void miBrowseUrl_Click(object sender, EventArgs e)
        {
            this.controller.BrowseUrl(this.NativeHandle);
        }

        private void miShowInCode_Click(object sender, EventArgs e)
        {
            this.controller.DoShowInCode();
        }

        private void miShowInDom_Click(object sender, EventArgs e)
        {
            this.controller.DoShowInDom();
        }

        /// <summary>
        /// Called from the context menu only; on Mac, clicks in the directive column call the
        /// controller directly.
        /// </summary>
        private void miShowBlockingRobotsTxt_Click(object sender, EventArgs e)
        {
            this.controller.DoShowBlockingRobotsTxt();
        }

        /// <summary>
        /// Does nothing when no row is selected; otherwise opens the short menu with only the code
        /// and DOM items.
        /// </summary>
        private void linkButton_Click(object sender, EventArgs e)
        {
            ImgDescriptor selLin = this.dataGrid.GetSelectedItem<ImgDescriptor>();
            if (selLin == null)
            {
                return;
            }
            this.ShowContextMenuShort();
        }

        /// <summary>
        /// Reached only on Mac. A click in the directive column opens the blocking robots.txt view,
        /// and a click in the line or position column opens the short menu; clicks in other columns
        /// do nothing.
        /// </summary>
        private void dataGrid_CellClick(object sender, GridCellMouseEventArgs e)
        {
            #region check right click
            // Alternate-button clicks are left to dataGrid_RightMouseButtonClicked, so a
            // right-click does not also trigger the actions below.
            if ((e as MouseEventArgs).Buttons == MouseButtons.Alternate)
            {
                return;
            }
            #endregion

            if (e.GridColumn == this.colBlockingDirective)
            {
                // The row lookup only rules out clicks that do not resolve to an item; the
                // controller call that follows takes no row argument.
                int row = e.Row;
                ImgDescriptor selLin = this.dataGrid.GetRow<ImgDescriptor>(row);
                if (selLin == null)
                {
                    return;
                }

                this.controller.DoShowBlockingRobotsTxt();
            }
            else
            {
                if (e.GridColumn == this.colLine || e.GridColumn == this.colPosition)
                {
                    this.ShowContextMenuShort();
                }
            }
        }

        /// <summary>
        /// Offers only Show in code and Show in DOM, the two actions that relate to a source line
        /// and position.
        /// </summary>
        private void ShowContextMenuShort()
        {
            this.contextMenu.Items.Clear();
            this.contextMenu.Items.Add(this.miShowInCode);
            this.contextMenu.Items.Add(this.miShowInDom);
            this.contextMenu.Show(this);
        }

        /// <summary>
        /// Builds the full menu from the grid's own items first, where a null entry stands for a
        /// separator, and then adds a separator followed by the items for the selected row.
        /// </summary>
        private void dataGrid_RightMouseButtonClicked(object sender, EventArgs e)
        {
            this.contextMenu.Items.Clear();
            IEnumerable<MenuItem> baseItems = this.dataGrid.GetContextMenuItems();
            foreach (MenuItem menuItem in baseItems)
            {
                if (menuItem == null)
                {
                    this.contextMenu.Items.AddSeparator();
                }
                else
                {
                    this.contextMenu.Items.Add(menuItem);
                }
            }

            ImgDescriptor l = this.dataGrid.GetSelectedItem<ImgDescriptor>();
            if (l != null)
            {
                // ChoseMenuItemsForPage always returns at least the code and DOM items, so this
                // branch adds a separator whenever a row is selected.
                List<MenuItem> menuItems = this.ChoseMenuItemsForPage(l);
                if (menuItems.Count > 0)
                {
                    this.contextMenu.Items.AddSeparator();
                    foreach (MenuItem menuItem in menuItems)
                    {
                        if (menuItem == null)
                        {
                            this.contextMenu.Items.AddSeparator();
                        }
                        else
                        {
                            this.contextMenu.Items.Add(menuItem);
                        }
                    }
                }
            }

            this.contextMenu.Show(this);
        }

        /// <summary>
        /// Browse is offered only when Url is not null, code and DOM are always offered, and the
        /// robots.txt item is offered only when the controller says so. An image with a null Url
        /// that the controller does not flag gives a list of exactly two items.
        /// </summary>
        private List<MenuItem> ChoseMenuItemsForPage(ImgDescriptor link)
        {
            List<MenuItem> menuItems = new List<MenuItem>();
            if (link.Url != null)
            {
                menuItems.Add(this.miBrowseUrl);
            }

            menuItems.Add(this.miShowInCode);
            menuItems.Add(this.miShowInDom);

            bool doShowBlockingRobotsTxtMenuItem = this.controller.ShouldAddShowBlockingRobotsTxtMenuItem(link);
            if (doShowBlockingRobotsTxtMenuItem)
            {
                menuItems.Add(this.miShowBlockingRobotsTxt);
            }
            return menuItems;
        }

        /// <summary>
        /// Hands the list to the grid, which then evaluates the controller-backed bindings for its
        /// rows.
        /// </summary>
        public void SortableBind(List<ImgDescriptor> list)
        {
            this.dataGrid.SortableBind(list);
        }

        public ImgDescriptor GetCurrentRowItemInView()
        {
            var sel = this.dataGrid.GetSelectedItem<ImgDescriptor>();
            return sel;
        }

        /// <summary>
        /// Casts through object to CustomTabPage: a tabForm of another type throws
        /// InvalidCastException, and a null tabForm throws NullReferenceException when IsVisible is
        /// read.
        /// </summary>
        public bool IsToolVisible()
        {
            var ret = ((CustomTabPage)(object)this.tabForm).IsVisible;
            return ret;
        }
        #endregion

        #region IView Members

        /// <summary>
        /// Notifies the controller that the form has closed before asking it to close the form, in
        /// that order.
        /// </summary>
        public void OnFormClosed()
        {
            controller.OnFormClosed();
            controller.CloseForm();
        }

        #endregion

        #region ICloseView Members

        public void CloseForm()
        {
        }
        #endregion

        #region IClosableForm Members

        /// <summary>
        /// Checks IsDisposed first so that repeated calls dispose the panel only once.
        /// </summary>
        public void DisposeForm()
        {
            if (!this.IsDisposed)
            {
                base.Dispose();
            }
        }

        public bool IsFormDisposed
        {
            get
            {
                return this.IsDisposed;
            }
        }

        public bool IsSomethingDisposed()
        {
            return false;
        }
        #endregion

        #region ITabFormRef Members

        /// <summary>
        /// Set by the tab host; IsToolVisible and, through it, OnLoad depend on this value.
        /// </summary>
        public ITabForm TabForm
        {
            set
            {
                this.tabForm = value;
            }
            get
            {
                return this.tabForm;
            }
        }
        #endregion


        /// <summary>
        /// The getter returns the typed controller as IController, and the setter requires a
        /// PageImgsWindowController.
        /// </summary>
        public BrameVel.WinFormGui.Forms.IController Controller
        {
            get
            {
                return this.controller;
            }
            set
            {
                controller = (PageImgsWindowController)value;
            }
        }

        /// <summary>
        /// Created inside InitializeComponent, so it is null until the constructor's first call has
        /// run.
        /// </summary>
        private DataGridViewExView dataGrid;
        /// <summary>
        /// Assigned in the constructor and compared by reference in dataGrid_CellClick and
        /// MandatoryColumns.
        /// </summary>
        private GridColumnEx colImgNr;
        private GridColumnEx colAlt;
        private GridColumnEx colSrc;
        private GridColumnEx colBlockingDirective;
        private GridColumnEx colLine;
        private GridColumnEx colPosition;

        /// <summary>
        /// Places the grid in a nested StackLayout with padding and spacing of 6; the stretch
        /// alignments together with the expand flags let the grid fill the panel in both
        /// directions.
        /// </summary>
        private void InitializeComponent()
        {
            this.Content = new StackLayout()
            {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                Padding = 6,
                Spacing = 6,
                Items =
                {
                    new StackLayoutItem(
                        new StackLayout()
                        {
                            HorizontalContentAlignment = HorizontalAlignment.Stretch,
                            Items =
                            {
                                new StackLayoutItem(this.dataGrid = new DataGridViewExView(), VerticalAlignment.Stretch, true),
                            }
                        },
                        VerticalAlignment.Stretch,
                        true
                     ),
                },
            };
        }
    }
}
