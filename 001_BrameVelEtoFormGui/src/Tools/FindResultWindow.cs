/*
 * Shows the results of a page search as a grid of crawled pages, under a read-only bar that gives
 * the number of pages found and the search criteria. A FindResultWindowController is set through
 * Controller. It receives selection changes and menu commands, and it is told when the grid has
 * been filled. Results arrive through SetResults, which posts to the UI thread, fills the two
 * boxes, wraps the list in a FilterCollection as the grid's data store, and then notifies the
 * controller. Right-clicking rebuilds a context menu from the grid's own items plus actions for
 * the selected page. All texts are looked up in the resources of the WinForms FindResultWindow
 * type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Globalization;
using System.Net;
using Eto.Drawing;
using Eto.Forms;
using BrameVel.BL.SearchStuff;
using BrameVel.EtoFormGui.Controls.DataGridViewEx;
using BrameVel.EtoFormGui.Helpers;
using BrameVel.EtoFormGui.Resources;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.Resources;
using BrameVel.WinFormGui.Tools;
using TextAlignment = Eto.Forms.TextAlignment;
using ITabForm = BrameVel.EtoFormGui.Forms.ITabForm;
using ITabFormRef = BrameVel.EtoFormGui.Forms.ITabFormRef;

namespace BrameVel.EtoFormGui.Tools
{
    /// <summary>
    /// Eto panel that acts as the view for FindResultWindowController and as a closable tab page.
    /// </summary>
    public class FindResultWindow : Panel, IFindResultWindowView, IView, ICloseView, ITabFormRef, ILocalizedTitle, IClosableForm
    {
        #region Non Visual Designer
        /// <summary>
        /// Set only through the Controller property. The command and selection handlers call it
        /// directly, so it must be assigned before the user can interact with the grid.
        /// </summary>
        private FindResultWindowController controller;
        /// <summary>
        /// Only stored and handed back by the TabForm property.
        /// </summary>
        private ITabForm tabForm;
        /// <summary>
        /// Loaded from an embedded resource when the object is created, and shown between the two
        /// halves of the top bar.
        /// </summary>
        private Bitmap bmpToolbarSeparator = Bitmap.FromResource("BrameVel.EtoFormGui.Images.ToolbarSeparator.png");
        private Bitmap bmpCopyURL, bmpBrowseURL, bmpGoToReferrerUrl, bmpGoToLocationUrl;
        /// <summary>
        /// Each menu item is bound to the command of the same name below. The command carries the
        /// handler, and both get their text in Instance_LanguageChanged.
        /// </summary>
        private ButtonMenuItem miCopyURL, miBrowseURL, miGoToReferrerUrl, miGoToLocationUrl;
        private Eto.Forms.Command cmdCopyURL, cmdBrowseURL, cmdGoToReferrerUrl, cmdGoToLocationUrl;
        private ContextMenu contextMenu;
        private GridColumnEx colCrawlingProgressive, colUriLeftPart, colPathDecoded;
        private Label lblPagesFound;
        private TextBox txtPagesFound;
        private Label lblCriteria;
        private TextBox txtCriteria;
        private DataGridViewExView dataGrid;

        /// <summary>
        /// The order matters here. InitializeComponent creates the labels, boxes and grid that the
        /// later steps use. Then the commands and menu items are built and the columns added, and
        /// texts are applied last, once every control they touch exists.
        /// </summary>
        public FindResultWindow()
        {
            InitializeComponent();
            contextMenu = new ContextMenu();
            cmdCopyURL = new Eto.Forms.Command { Image = bmpCopyURL };
            cmdBrowseURL = new Eto.Forms.Command { Image = bmpBrowseURL };
            cmdGoToReferrerUrl = new Eto.Forms.Command { Image = bmpGoToReferrerUrl };
            cmdGoToLocationUrl = new Eto.Forms.Command { Image = bmpGoToLocationUrl };
            miCopyURL = new ButtonMenuItem { Command = cmdCopyURL };
            miBrowseURL = new ButtonMenuItem { Command = cmdBrowseURL };
            miGoToReferrerUrl = new ButtonMenuItem { Command = cmdGoToReferrerUrl };
            miGoToLocationUrl = new ButtonMenuItem { Command = cmdGoToLocationUrl };
            // The lambdas read controller only when a command runs, so the controller can be
            // assigned after construction.
            cmdCopyURL.Executed += (sender, e) => controller.CopyURL();
            // Browsing also passes this panel's native handle to the controller.
            cmdBrowseURL.Executed += (sender, e) => controller.BrowseURL(NativeHandle);
            cmdGoToReferrerUrl.Executed += (sender, e) => controller.GoToReferrerUrl();
            cmdGoToLocationUrl.Executed += (sender, e) => controller.GoToLocationUrl();

            // Colours each row's text by the page's status through StatusCodeGuiHelper. Rows whose
            // item is not a CrawledPage keep the default colour.
            dataGrid.CellFormatting += (sender, e) =>
            {
                var item = e.Item as CrawledPage;
                if (item != null)
                {
                    Color cc = StatusCodeGuiHelper.GetTextColor(item).ToEtoColor();
                    e.ForegroundColor = cc;
                }
            };
            // The WinForms window type is passed to every AddPickColumn call, and the same type is
            // used for the resource lookups in this class.
            Type type = typeof (BrameVel.WinFormGui.Tools.FindResultWindow);

            // Unsortable icon column whose image comes from CrawledPage.GetBitmap.
            dataGrid.AddPickColumn<CrawledPage>(new GridColumnEx<CrawledPage>
            {
                Name = "colIcon",
                DataCell = new ImageViewCell { Binding = Binding.Property<CrawledPage, Eto.Drawing.Image>(r => r.GetBitmap()) },
                Editable=false, AutoSize=false, Sortable=false, Width=30
            }, type, false, false, true, x => x.StatusCode, typeof(HttpStatusCode), true);
            // The integer is turned into text because the cell is a TextBoxCell. The column is
            // kept in a field so it can be listed in MandatoryColumns.
            dataGrid.AddPickColumn<CrawledPage>(colCrawlingProgressive = new GridColumnEx<CrawledPage>
            {
                Name = "colCrawlingProgressive",
                DataCell = new TextBoxCell { 
                    Binding = Binding.Property<CrawledPage, int>(r => r.CrawlingProgressive)
                    .Convert(s => s.ToString()), 
                    TextAlignment = TextAlignment.Center
                },
                Editable = false,
                AutoSize = false,
                Sortable = true,
                Width=84,
            }, type, true, true, true, x => x.CrawlingProgressive, typeof(int), true, TextAlignment.Center);
            // A null StatusCodeInt shows as an empty cell instead of text.
            dataGrid.AddPickColumn<CrawledPage>(new GridColumnEx<CrawledPage>
            {
                Name = "colStatusCodeInt",
                DataCell = new TextBoxCell
                {
                    Binding = Binding.Property<CrawledPage, int?>(r => r.StatusCodeInt)
                    .Convert(s => s.HasValue ? s.ToString() : string.Empty), 
                    TextAlignment = TextAlignment.Center
                },
                Editable = false,
                AutoSize = false,
                Sortable = true,
                Width = 60,
            }, type, true, true, true, x => x.StatusCodeInt, typeof(int?), true, TextAlignment.Center);
            // Shows the HttpStatusCode name, so a value of 404 appears as "NotFound". Negative
            // values, which have no name, are shown as an empty cell.
            dataGrid.AddPickColumn<CrawledPage>(new GridColumnEx<CrawledPage>
            {
                Name = "colStatusCode",
                DataCell = new TextBoxCell
                {
                    Binding = Binding.Property<CrawledPage, string>(r => r.StatusCode >= 0 ? r.StatusCode.ToString() : string.Empty), 
                    TextAlignment = TextAlignment.Center
                },
                Editable = false,
                AutoSize = false,
                Sortable = true,
                Width = 100,
            }, type, true, true, true, x => x.StatusCode, typeof(HttpStatusCode), true, TextAlignment.Center);
            // Image column chosen by the page's EnumPageType value.
            dataGrid.AddPickColumn<CrawledPage>(new GridColumnEx
            {
                Name = "colPageType",
                DataCell = new ImageViewCell { Binding = Binding.Property<CrawledPage, Eto.Drawing.Image>(r=>r.PageType.GetBitmap()) },
                Editable = false,
                AutoSize = false,
                Sortable = false,
                Width = 30
            }, type, false, false, true, x => x.PageType, typeof(EnumPageType), true);
            dataGrid.AddPickColumn<CrawledPage>(new GridColumnEx<CrawledPage>
            {
                Name = "colUrl",
                DataCell = new TextBoxCell
                {
                    Binding = Binding.Property<CrawledPage, string>(r => r.Url),
                },
                Editable = false,
                AutoSize = false,
                Sortable = true,
                Width=400
            }, type, true, false, true, x => x.Url, typeof(string), true);
            // UriLeftPart, Path and the other text columns below map a null value to an empty
            // string so the cell always gets text.
            dataGrid.AddPickColumn<CrawledPage>(colUriLeftPart = new GridColumnEx<CrawledPage>
            {
                Name = "colUriLeftPart",
                DataCell = new TextBoxCell
                {
                    Binding = Binding.Property<CrawledPage, string>(r => r.UriLeftPart ?? string.Empty), 
                    TextAlignment = TextAlignment.Center
                },
                Editable = false,
                AutoSize = false,
                Sortable = true,
                Width = 150
            }, type, true, false, false, x => x.UriLeftPart, typeof(string), true, TextAlignment.Center);
            dataGrid.AddPickColumn<CrawledPage>(new GridColumnEx<CrawledPage>
            {
                Name = "colPath",
                DataCell = new TextBoxCell
                {
                    Binding = Binding.Property<CrawledPage, string>(r => r.Path ?? string.Empty),
                },
                Editable = false,
                AutoSize = false,
                Sortable = true,
                Width = 200
            }, type, true, false, false, x => x.Path, typeof(string), true);
            dataGrid.AddPickColumn<CrawledPage>(colPathDecoded = new GridColumnEx<CrawledPage>
            {
                Name = "colPathDecoded",
                DataCell = new TextBoxCell
                {
                    Binding = Binding.Property<CrawledPage, string>(r => r.PathDecoded ?? string.Empty),
                },
                Editable = false,
                AutoSize = false,
                Sortable = true,
                Width = 200
            }, type, true, true, false, x => x.PathDecoded, typeof(string), true);
            dataGrid.AddPickColumn<CrawledPage>(new GridColumnEx<CrawledPage>
            {
                Name = "colTitle",
                DataCell = new TextBoxCell
                {
                    Binding = Binding.Property<CrawledPage, string>(r => r.Title ?? string.Empty),
                },
                Editable = false,
                AutoSize = false,
                Sortable = true,
                Width = 200
            }, type, true, false, true, x => x.Title, typeof(string), true);
            dataGrid.AddPickColumn<CrawledPage>(new GridColumnEx<CrawledPage>
            {
                Name = "colDescription",
                DataCell = new TextBoxCell
                {
                    Binding = Binding.Property<CrawledPage, string>(r => r.MetaDescription ?? string.Empty),
                },
                Editable = false,
                AutoSize = false,
                Sortable = true,
                Width = 200
            }, type, true, false, true, x => x.MetaDescription, typeof(string), true);

            // These three columns were kept in fields only so they could be put in this list.
            dataGrid.MandatoryColumns = new List<object>() {colCrawlingProgressive, colUriLeftPart, colPathDecoded};
            dataGrid.SelectionChanged += dataGrid_SelectionChanged;
            dataGrid.RightMouseButtonClicked += dataGrid_RightMouseButtonClicked;

            Instance_LanguageChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// The "as" cast gives null when the selection is not a CrawledPage, and that null is
        /// passed to the controller as it is.
        /// </summary>
        private void dataGrid_SelectionChanged(object sender, EventArgs e)
        {
            var page = dataGrid.SelectedItem as CrawledPage;
            controller.dataGrid_CellEnter(page);
        }
        
        /// <summary>
        /// The menu is emptied and rebuilt on each right click, so its entries always match the
        /// current selection. A null entry from the grid becomes a separator.
        /// </summary>
        private void dataGrid_RightMouseButtonClicked(object sender, EventArgs e)
        {
            contextMenu.Items.Clear();
            foreach (MenuItem mi in dataGrid.GetContextMenuItems())
            {
                if (mi == null)
                {
                    contextMenu.Items.AddSeparator();
                }
                else
                {
                    contextMenu.Items.Add(mi);
                }
            }
            // Page actions are added only when a page is selected, and they are set off from the
            // grid's entries by a separator.
            var crawledPage = dataGrid.GetSelectedItem<CrawledPage>();
            if (crawledPage != null)
            {
                List<MenuItem> miForPage = ChoseMenuItemsForPage(crawledPage);
                if (miForPage.Count > 0)
                {
                    contextMenu.Items.AddSeparator();
                    foreach (MenuItem mi in miForPage)
                    {
                        if (mi == null)
                        {
                            contextMenu.Items.AddSeparator();
                        }
                        else
                        {
                            contextMenu.Items.Add(mi);
                        }
                    }
                }
            }
            contextMenu.Show(this);
        }
        /// <summary>
        /// Copy and Browse are always offered. The two navigation items appear only when the page
        /// has the matching value. For example, a page with a referrer path and an empty Location
        /// gets Copy, Browse and Go to referrer.
        /// </summary>
        private List<MenuItem> ChoseMenuItemsForPage(CrawledPage page)
        {
            var items = new List<MenuItem>();
            items.Add(miCopyURL);
            items.Add(miBrowseURL);

            if (!string.IsNullOrEmpty(page.ReferrerPath))
                items.Add(miGoToReferrerUrl);
            if (!string.IsNullOrEmpty(page.Location))
                items.Add(miGoToLocationUrl);
            return items;
        }

        /// <summary>
        /// Applies the localized texts to the labels, menu items and commands. It then reloads
        /// every row by index so the cells are bound again, which matters if bindings such as the
        /// icons produce language-dependent output.
        /// </summary>
        private void Instance_LanguageChanged(object sender, EventArgs e)
        {
            var rm = new ComponentResourceManager(typeof(BrameVel.WinFormGui.Tools.FindResultWindow));
            lblPagesFound.Text = rm.GetString("tsLblPagesFound.Text");
            lblCriteria.Text = rm.GetString("tsLblCriteria.Text");
            miCopyURL.Text = cmdCopyURL.MenuText = rm.GetString("miCopyURL.Text");
            miBrowseURL.Text = cmdBrowseURL.MenuText = rm.GetString("miBrowseURL.Text");
            miGoToReferrerUrl.Text = cmdGoToReferrerUrl.MenuText = rm.GetString("miGoToReferrerUrl.Text");
            miGoToLocationUrl.Text = cmdGoToLocationUrl.MenuText = rm.GetString("miGoToLocationUrl.Text");
            if (dataGrid.DataStore != null)
            {
                int dataStoreCount = dataGrid.DataStore.Count();
                for (int i = 0; i < dataStoreCount; i++)
                {
                    dataGrid.ReloadData(i);
                }
            }
            // On macOS the header is hidden and shown again so it is drawn anew.
            if (Platform.IsMac)
            {
                dataGrid.ShowHeader = false;
                dataGrid.ShowHeader = true;
            }
        }

        /// <summary>
        /// Builds the layout. The top bar holds the pages-found label, a centred read-only count
        /// box, the separator image, the criteria label and a criteria box that takes the remaining
        /// width. The grid is stretched below it to fill the rest of the panel.
        /// </summary>
        private void InitializeComponent()
        {
            var mainLayout = new StackLayout
            {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                Padding = 6,
                Spacing = 6
            };
            var topBar = new StackLayout
            {
                Orientation = Orientation.Horizontal,
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                VerticalContentAlignment = VerticalAlignment.Top,
                Spacing = 6
            };
            topBar.Items.Add(new StackLayoutItem(lblPagesFound = new Label(), false));
            txtPagesFound = new TextBox
            {
                ReadOnly = true,
                BackgroundColor = SystemColors.Control,
                TextAlignment = TextAlignment.Center
            };
            topBar.Items.Add(new StackLayoutItem(txtPagesFound, false));
            topBar.Items.Add(new ImageView { Image = bmpToolbarSeparator, Width = 11, Height = 22 });
            topBar.Items.Add(new StackLayoutItem(lblCriteria = new Label(), false));
            txtCriteria = new TextBox
            {
                ReadOnly = true,
                BackgroundColor = SystemColors.Control
            };
            topBar.Items.Add(new StackLayoutItem(txtCriteria, true));
            mainLayout.Items.Add(new StackLayoutItem(topBar, false));
            mainLayout.Items.Add(new StackLayoutItem(new StackLayout
            {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                Items = { new StackLayoutItem(dataGrid = new DataGridViewExView(), VerticalAlignment.Stretch, true) }
            }, VerticalAlignment.Stretch, true));
            Content = mainLayout;
        }
        #endregion

        #region Public props

        /// <summary>
        /// Read from resources on each access, so it follows the current UI culture.
        /// </summary>
        public string LocalizedTitle
        {
            get
            {
                var rm = new ComponentResourceManager(typeof (BrameVel.WinFormGui.Tools.FindResultWindow));
                return rm.GetString("$this.Text");
            }
        }
        #endregion

        #region IFindResultWindowView Members

        /// <summary>
        /// resultList must not be null because its Count is read. A null searchCriteria shows as
        /// empty text. Each call replaces the data store with a new FilterCollection.
        /// </summary>
        public void SetResults(ICollection<CrawledPage> resultList, SearchPageCriteria searchCriteria)
        {
            // The labels and the grid are set through a posted call, so this method can be called
            // from a worker thread.
            SafeEtoGui.SafePost(() =>
            {
                txtCriteria.Text = searchCriteria == null ? string.Empty : searchCriteria.ToString();
                txtPagesFound.Text = resultList.Count.ToString(CultureInfo.CurrentCulture);
                dataGrid.DataStore = new FilterCollection<CrawledPage>(resultList);
                // Called after DataStore is set, so the controller sees a grid that has already
                // been filled.
                controller.OnFilled(EventArgs.Empty);
            });
        }
        
        /// <summary>
        /// Lets the controller read the row the user has selected.
        /// </summary>
        public CrawledPage GetCurrentRowItem()
        {
            return dataGrid.GetSelectedItem<CrawledPage>();
        }

        /// <summary>
        /// Writes the text through a new Eto clipboard object.
        /// </summary>
        public void CopyToClipboard(string text)
        {
            new Eto.Forms.Clipboard().Text = text;
        }
        #endregion

        #region ICloseView Members

        /// <summary>
        /// Lets the controller react to the closing first, then asks it to close the form.
        /// </summary>
        public void OnFormClosed()
        {
            controller.OnFormClosed();
            controller.CloseForm();
        }

        public void CloseForm()
        {

        }

        /// <summary>
        /// The IsDisposed check keeps a second call from disposing the panel again.
        /// </summary>
        public void DisposeForm()
        {
            if (!IsDisposed)
            {
                this.Dispose();
            }
        }

        public bool IsFormDisposed
        {
        	get { return false; }
        }

        public bool IsSomethingDisposed()
        {
            return false;
        }

        #endregion

		#region IFindResultWindowView Members
		public IController Controller
		{
			get { return controller; }
			// The cast throws InvalidCastException if the value is any other IController type.
			set { controller = (FindResultWindowController) value; }
		}

        /// <summary>
        /// Holds the tab that hosts this panel, as given through ITabFormRef.
        /// </summary>
        public ITabForm TabForm
        {
            get { return tabForm; }
            set { tabForm = value; }
        }
        #endregion
    }
}
