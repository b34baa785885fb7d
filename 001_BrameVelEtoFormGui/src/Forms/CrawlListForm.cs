/*
 * A modal dialog that collects a list of URLs to crawl, either pasted from the clipboard or
 * imported from CSV files, and gathers the crawl options. It is the view side of a pair with
 * CrawlListFormController. The constructor builds the controls, creates the controller with this
 * form, adds the grid columns, sets captions and wires the events. The controller then drives the
 * form through the ICrawlListFormView members: it fills the URL, domain and host grids, shows
 * progress and messages, and reads back the option values. A progress bar floats over the top
 * panel inside a PixelLayout and is re-centred whenever that layout changes size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Eto.Forms;
using BrameVel.WinFormGui.Forms;
using BrameVel.BL.UrlImport;
using BrameVel.EtoFormGui.Controls;
using BrameVel.EtoFormGui.Controls.DataGridViewEx;
using Eto.Drawing;
using BrameVel.WinFormGui.Resources;
using BrameVel.Spider;
using BrameVel.BL.CSV;
using Strings = BrameVel.WinFormGui.Resources.Strings;

namespace BrameVel.EtoFormGui.Forms
{
    public class CrawlListForm : Dialog, ICrawlListFormView
    {
        /// <summary>
        /// Every button click, menu choice and the Load event are forwarded to this controller.
        /// </summary>
        CrawlListFormController controller;
        /// <summary>
        /// Backing store for the DialogResult property, which a successful OK click sets to Ok.
        /// </summary>
        DialogResult result;
        /// <summary>
        /// Overlay progress bar, hidden until ShowProgress; the controller gets it through
        /// GetTextProgressBarView.
        /// </summary>
        TextProgressBarView pbLoad;
        Button btnOK;
        Button btnCancel;
        Bitmap bmpAddFromClipboard;
        private Button btnAddFromClipboard;
        DataGridViewExView gridUrls;
        private TextBox txtNumberOfUrls;
        private Label lblNumberOfUrls;
        private TextBox txtSessionName;
        private Label lblSessionName;
        /// <summary>
        /// Rebuilt by each SetContextMenu call and shown under the CSV import button.
        /// </summary>
        private ContextMenu ctxDropDownBtn;
        private Bitmap bmpAddFromCsvFile;
        private Button splBtnAddFromCsvFile;
        private CheckBox chkTreatRobotsTxtRed2RootAs404;
        private CheckBox chkTreatRobotsTxt4xxAs404;
        private CheckBox chkDownloadNon200Contents;
        private TabControl tabControl;
        private TabPage tabDomains;
        private TabPage tabSubDomains;
        private TabPage tabUrls;
        private GridColumnEx colFullString;
        private DataGridViewExView gridDomains;
        private DataGridViewExView gridSubDomains;
        private GridColumnEx colName;
        private GridColumnEx colCount;
        private GridColumnEx dataGridViewTextBoxColumn1;
        private GridColumnEx dataGridViewTextBoxColumn2;
        private CheckBox chkIgnoreDisallow;
        private CheckBox chkTreatRobotsTxtRedCrossAs404;
        private CheckBox chkDestinationDomain;
        private TextBox txtDestinationDomain;
        private StackLayout pnlTop;
        private GroupBox pnlMiddle;
        private LinkButton lnkCrawlOptions;
        private Label lblMaxThreads;
        private NumericPicker nudMaxThreads;
        /// <summary>
        /// Holds pnlTop and pbLoad at the same origin, so the progress bar is drawn over the panel
        /// rather than beside it.
        /// </summary>
        private PixelLayout pl;

        /// <summary>
        /// Used both to create pbLoad and to centre it, so centring relies on this value rather
        /// than on a measured width.
        /// </summary>
        int pbLoadWidth = 200;

        #region ICrawlListFormView Members
        public CrawlListForm()
        {
            // The bitmaps are loaded before InitializeComponent because the two add buttons built
            // there take them as their images.
            bmpAddFromClipboard = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Copy.png");
            bmpAddFromCsvFile = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Import.png");

            InitializeComponent();
            
            // Created after InitializeComponent, so the controls already exist when the controller
            // is handed this view.
            controller = new CrawlListFormController(this);

            Icon = Icon.FromResource("BrameVel.EtoFormGui.Images.CrawlUrlList.ico");

            // Columns are added only once the grids exist, and each is kept in a field so
            // Translate can set its header text.
            gridUrls.AddPickColumn<UrlDescriptor>(colFullString = new GridColumnEx
            {
                Name = "colFullString",
                DataCell = new TextBoxCell { Binding = Binding.Property<UrlDescriptor, string>(r => r.FullString), TextAlignment = TextAlignment.Left },
                Editable = false,
                AutoSize = false,
                Sortable = false,
                Width = 750
            }, typeof(BrameVel.WinFormGui.Forms.CrawlListForm), true, false, true, x => x.FullString, typeof(string));
            // The domain and host grids show the same NameCounter rows: a 500-wide name column and
            // a 100-wide count column, with the int count converted to text for display.
            gridDomains.AddPickColumn<NameCounter>(colName = new GridColumnEx
            {
                Name = "colName",
                DataCell = new TextBoxCell { Binding = Binding.Property<NameCounter, string>(r => r.Name), TextAlignment = TextAlignment.Left },
                Editable = false,
                AutoSize = false,
                Sortable = false,
                Width = 500
            }, typeof(BrameVel.WinFormGui.Forms.CrawlListForm), true, false, true, x => x.Name, typeof(string));
            gridDomains.AddPickColumn<NameCounter>(colCount = new GridColumnEx
            {
                Name = "colCount",
                DataCell = new TextBoxCell { Binding = Binding.Property<NameCounter, int>(r => r.Count).Convert(s => s.ToString()), TextAlignment = TextAlignment.Left },
                Editable = false,
                AutoSize = false,
                Sortable = false,
                Width = 100
            }, typeof(BrameVel.WinFormGui.Forms.CrawlListForm), true, false, true, x => x.Count, typeof(int));
            gridSubDomains.AddPickColumn<NameCounter>(dataGridViewTextBoxColumn1 = new GridColumnEx
            {
                Name = "dataGridViewTextBoxColumn1",
                DataCell = new TextBoxCell { Binding = Binding.Property<NameCounter, string>(r => r.Name), TextAlignment = TextAlignment.Left },
                Editable = false,
                AutoSize = false,
                Sortable = false,
                Width = 500
            }, typeof(BrameVel.WinFormGui.Forms.CrawlListForm), true, false, true, x => x.Name, typeof(string));
            gridSubDomains.AddPickColumn<NameCounter>(dataGridViewTextBoxColumn2 = new GridColumnEx
            {
                Name = "dataGridViewTextBoxColumn2",
                DataCell = new TextBoxCell { Binding = Binding.Property<NameCounter, int>(r => r.Count).Convert(s => s.ToString()), TextAlignment = TextAlignment.Left },
                Editable = false,
                AutoSize = false,
                Sortable = false,
                Width = 100
            }, typeof(BrameVel.WinFormGui.Forms.CrawlListForm), true, false, true, x => x.Count, typeof(int));

            // Must run after the columns are created, because it writes their header texts.
            Translate();

            // The options group starts hidden; the crawl-options link toggles it.
            PanelMiddleVisible = false;

            btnAddFromClipboard.Click += btnAddFromClipboard_Click;
            lnkCrawlOptions.Click += lnkCrawlOptions_LinkClicked;
            btnOK.Click += btnOK_Click;
            splBtnAddFromCsvFile.Click += splBtnAddFromCsvFile_Click;
            Load += CrawlListForm_Load;

            // Value is first dropped to the minimum so it stays inside the range whatever new
            // Maximum is applied. It is then raised to that maximum, so the picker opens at the
            // highest allowed thread count.
            nudMaxThreads.Value = nudMaxThreads.Minimum;
            nudMaxThreads.Maximum = controller.MaxThreadsMaxScale;
            nudMaxThreads.Value = controller.MaxThreadsMaxScale;

            BrameVel.EtoFormGui.ObjectModel.ThemeManager.SetActionButtomTheme(btnOK, BrameVel.EtoFormGui.ObjectModel.ThemeManager.CurrentTheme.ActionButton);
        }

        void btnAddFromClipboard_Click(object sender, EventArgs e)
        {
            controller.AddFromClipboard();
        }

        public DialogResult DialogResult
        {
            get
            {
                return result;
            }
            set
            {
                result = value;
            }
        }

        /// <summary>
        /// Reads every caption from the resource set of the WinForms CrawlListForm type, so both
        /// front ends share one set of localized strings.
        /// </summary>
        private void Translate()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(BrameVel.WinFormGui.Forms.CrawlListForm));
            // "$this.Text" is the resource key for the form's own caption, used here as the dialog
            // title.
            Title = resources.GetString("$this.Text");
            btnOK.Text = resources.GetString("btnOK.Text");
            btnCancel.Text = resources.GetString("btnCancel.Text");
            splBtnAddFromCsvFile.Text = resources.GetString("splBtnAddFromCsvFile.Text");
            btnAddFromClipboard.Text = resources.GetString("btnAddFromClipboard.Text");
            lblNumberOfUrls.Text = resources.GetString("lblNumberOfUrls.Text");
            lblSessionName.Text = resources.GetString("lblSessionName.Text");
            lblMaxThreads.Text = resources.GetString("lblMaxThreads.Text");            
            lnkCrawlOptions.Text = resources.GetString("lnkCrawlOptions.Text");
            chkTreatRobotsTxtRed2RootAs404.Text = resources.GetString("chkTreatRobotsTxtRed2RootAs404.Text");
            chkTreatRobotsTxt4xxAs404.Text = resources.GetString("chkTreatRobotsTxt4xxAs404.Text");
            chkDownloadNon200Contents.Text = resources.GetString("chkDownloadNon200Contents.Text");
            chkIgnoreDisallow.Text = resources.GetString("chkIgnoreDisallow.Text");
            chkTreatRobotsTxtRedCrossAs404.Text = resources.GetString("chkTreatRobotsTxtRedCrossAs404.Text");
            chkDestinationDomain.Text = resources.GetString("chkDestinationDomain.Text");
            tabDomains.Text = resources.GetString("tabDomains.Text");
            tabSubDomains.Text = resources.GetString("tabSubDomains.Text");
            tabUrls.Text = resources.GetString("tabUrls.Text");
            // The resource key ends in Watermark, but here it feeds Eto's PlaceholderText.
            txtDestinationDomain.PlaceholderText = resources.GetString("txtDestinationDomain.Watermark");                          
            colFullString.HeaderText = resources.GetString("colFullString.HeaderText");
            colName.HeaderText = resources.GetString("colName.HeaderText");
            colCount.HeaderText = resources.GetString("colCount.HeaderText");
            dataGridViewTextBoxColumn1.HeaderText = resources.GetString("dataGridViewTextBoxColumn1.HeaderText");
            dataGridViewTextBoxColumn2.HeaderText = resources.GetString("dataGridViewTextBoxColumn2.HeaderText");
        }

        /// <summary>
        /// The progress bar is positioned before controller.Load, which may show it. MinimumSize is
        /// taken after loading, so the dialog cannot be shrunk below the size it opened at.
        /// </summary>
        void CrawlListForm_Load(object sender, EventArgs e)
        {
            SetLoadProgressPosition();
            
            gridUrls.Focus();
            controller.Load();
            MinimumSize = Size;
        }

        /// <summary>
        /// Visibility is toggled first because the controller picks the link text from the new
        /// visibility state.
        /// </summary>
        void lnkCrawlOptions_LinkClicked(object sender, EventArgs e)
        {
            SwitchPanelMiddleVisibility();
            lnkCrawlOptions.Text = controller.GetLinkOptionsText(pnlMiddle.Visible);
        }

        public void SwitchPanelMiddleVisibility()
        {
            PanelMiddleVisible = !PanelMiddleVisible;
        }

        public bool PanelMiddleVisible
        {
            get
            {
                return pnlMiddle.Visible;
            }
            set
            {
                pnlMiddle.Visible = value;
            }
        }

        /// <summary>
        /// pnlTop sits at a fixed spot in a PixelLayout and does not stretch by itself, so it is
        /// resized to match pl on every size change. The progress bar is then re-centred over it.
        /// </summary>
        void ResizeTopPanel(object sender, EventArgs e)
        {
            pnlTop.Size = pl.Size;
            SetLoadProgressPosition();
        }

        /// <summary>
        /// Centres pbLoad over pnlTop. For example, with the panel at (0,0) sized 800x400 and a bar
        /// 20 high, X = (800-200)/2 = 300 and Y = (400-20)/2 = 190. It returns without moving
        /// anything while pbLoad does not exist.
        /// </summary>
        void SetLoadProgressPosition()
        {
            if (pbLoad == null)
                return;
            
            var container = pnlTop;
            var containerSize = container.Size;
            var pgBarSize = pbLoad.Size;
            
            var containerLocation = container.Location;
            var containerCenter = new Point(containerLocation.X + (containerSize.Width - pbLoadWidth) / 2, containerLocation.Y + (containerSize.Height - pgBarSize.Height) / 2);
            
            pl.Move(pbLoad, containerCenter);
        }

        /// <summary>
        /// The controller validates the input and reports success. Only then is DialogResult set to
        /// Ok; on failure the result is left as it was.
        /// </summary>
        void btnOK_Click(object sender, EventArgs e)
        {
            bool isSuccess = controller.btnOK_Click();

            if (isSuccess)
                this.DialogResult = DialogResult.Ok;
        }

        void splBtnAddFromCsvFile_Click(object sender, EventArgs e)
        {
            // Opens the provider menu directly below the button, at a y offset equal to the
            // button's height.
            ctxDropDownBtn.Show(splBtnAddFromCsvFile, new PointF(0, splBtnAddFromCsvFile.Height));
        }

        public BrameVel.WinFormGui.Controls.ITextProgressBarView GetTextProgressBarView()
        {
            return this.pbLoad;
        }

        /// <summary>
        /// Each descriptor is stored in its item's Tag so item_Click can recover it. The previous
        /// menu is replaced, not extended.
        /// </summary>
        public void SetContextMenu(List<LinksCsvDescriptor> providers)
        {
            ctxDropDownBtn = new ContextMenu();

            foreach (var d in providers)
            {
                var item = new ButtonMenuItem();
                item.Text = d.Name;
                item.Tag = d;
                item.Click += item_Click;
                ctxDropDownBtn.Items.Add(item);
            }
        }

        /// <summary>
        /// Ignores clicks whose sender is not a menu item or whose Tag is not a LinksCsvDescriptor.
        /// </summary>
        void item_Click(object sender, EventArgs e)
        {
            var btn = sender as ButtonMenuItem;
            if (btn == null)
                return;

            var csvDescriptor = btn.Tag as LinksCsvDescriptor;
            if (csvDescriptor == null)
                return;

            controller.AddFromCvsFile(csvDescriptor);
        }
        #endregion

        #region ICrawlListFormView Members

        public string TextBoxDestinationDomainText
        {
            get { return txtDestinationDomain.Text; }
        }

        public bool TxtDestinationDomainEnabled
        {
            get
            {
                return txtDestinationDomain.Enabled;
            }
            set
            {
                txtDestinationDomain.Enabled = value;
            }
        }

        /// <summary>
        /// The message is shown through SafeEtoGui.SafePost. Focus moves to the destination domain
        /// box only after the modal message box is dismissed, and only when focus is true.
        /// </summary>
        public void DestinationDomainError(int padding, string message, bool focus = false)
        {
            SafeEtoGui.SafePost(() =>
            {
                MessageBox.Show(message, MessageBoxType.Error);

                if (focus)
                    txtDestinationDomain.Focus();                
            });
        }

        /// <summary>
        /// The as cast yields null when the grid's DataStore is unset or holds another type.
        /// </summary>
        public IEnumerable<UrlDescriptor> GetUrlList()
        {
            return gridUrls.DataStore as IEnumerable<UrlDescriptor>;
        }

        public void GridUrlsError(string message)
        {
            SafeEtoGui.SafePost(() =>
            {
                MessageBox.Show(message, MessageBoxType.Error);
            });
        }

        public void ResetGridUrlsError()
        {
        }

        /// <summary>
        /// Forwards to the controller, which builds the parameters from this view's option
        /// properties.
        /// </summary>
        internal CrawlingSessionParameters GetCrawlParameters()
        {
            return controller.GetCrawlParameters();
        }
        #endregion

        #region ICrawlListFormView Members

        public void CloseDialog()
        {
            this.Close();
        }

        public string GetFromClipboard()
        {
            return Clipboard.Instance.Text;
        }

        public void ShowProgress()
        {
            SafeEtoGui.SafePost(() => pbLoad.Visible = true);
        }

        public void HideProgress()
        {
            SafeEtoGui.SafePost(() => pbLoad.Visible = false);
        }

        public bool IsFormAvailable
        {
            get { return !this.IsDisposed; }
        }

        /// <summary>
        /// Runs the action at once on the caller's thread, without posting it.
        /// </summary>
        public void InvokeAction(System.Action action)
        {
            action();
        }

        /// <summary>
        /// Posted through SafeEtoGui.SafePost. pbLoad is skipped so it stays enabled while
        /// everything else is disabled. A null or disposed entry ends the whole pass, so controls
        /// after it keep their previous state.
        /// </summary>
        public void SetControlsEnabled(bool enabled)
        {
            SafeEtoGui.SafePost(() =>
            {
                foreach (var c in Controls)
                {
                    if (c == null || c.IsDisposed)
                        return;

                    if (c == this.pbLoad)
                        continue;

                    c.Enabled = enabled;
                }
            });
        }

        /// <summary>
        /// Binds the merged URL list and the host and domain counters to their grids. The URL count
        /// is then written as plain digits formatted with the current culture.
        /// </summary>
        public void SetData(UrlsMergeResults mergeResults)
        {
            var allUrls = mergeResults.MergedList;

            gridUrls.SortableBind<UrlDescriptor>(allUrls);
            gridSubDomains.SortableBind<NameCounter>(mergeResults.HostsList);
            gridDomains.SortableBind<NameCounter>(mergeResults.DomainsList);
            SafeEtoGui.SafePost(() => txtNumberOfUrls.Text = allUrls.Count.ToString(System.Globalization.CultureInfo.CurrentCulture));
        }

        public void ShowInfoMessageBox(string message)
        {
            SafeEtoGui.SafePost(() => MessageBox.Show(message, BrameVel.WinFormGui.Resources.Strings.MessageTitleInformation, MessageBoxButtons.OK, MessageBoxType.Information, MessageBoxDefaultButton.Default));
        }

        public void ShowWarningMessageBox(string message)
        {
            SafeEtoGui.SafePost(() => MessageBox.Show(message, BrameVel.WinFormGui.Resources.Strings.MessageTitleWarning, MessageBoxButtons.OK, MessageBoxType.Warning, MessageBoxDefaultButton.Default));
        }

        /// <summary>
        /// CheckBox.Checked is a nullable bool, so an indeterminate state reads as false here and
        /// in the other checkbox properties below.
        /// </summary>
        public bool ChkDestinationDomainChecked
        {
            get { return chkDestinationDomain.Checked == null ? false : (bool)chkDestinationDomain.Checked; }
        }

        public string TxtDestinationDomainText
        {
            get { return txtDestinationDomain.Text; }
        }

        /// <summary>
        /// NumericPicker.Value is a double; the cast truncates it, and the picker's increment of 1
        /// keeps it a whole number.
        /// </summary>
        public int NudMaxThreadsValue
        {
            get { return (int)nudMaxThreads.Value; }
        }

        public string TxtSessionNameText
        {
            get { return txtSessionName.Text; }
        }

        public bool ChkDownloadNon200ContentsChecked
        {
            get { return chkDownloadNon200Contents.Checked == null ? false : (bool)chkDownloadNon200Contents.Checked; }
        }

        public bool ChkIgnoreDisallowChecked
        {
            get { return chkIgnoreDisallow.Checked == null ? false : (bool)chkIgnoreDisallow.Checked; }
        }

        public bool ChkTreatRobotsTxt4xxAs404Checked
        {
            get { return chkTreatRobotsTxt4xxAs404.Checked == null ? false : (bool)chkTreatRobotsTxt4xxAs404.Checked; }
        }

        public bool ChkTreatRobotsTxtRed2RootAs404Checked
        {
            get { return chkTreatRobotsTxtRed2RootAs404.Checked == null ? false : (bool)chkTreatRobotsTxtRed2RootAs404.Checked; }
        }

        public bool ChkTreatRobotsTxtRedCrossAs404Checked
        {
            get { return chkTreatRobotsTxtRedCrossAs404.Checked == null ? false : (bool)chkTreatRobotsTxtRedCrossAs404.Checked; }
        }

        /// <summary>
        /// Builds the dialog options as an ExportParams object and passes them to the shared
        /// OpenFileDialog helper, returning whatever path that helper gives back.
        /// </summary>
        public string OpenCvsFileDialog()
        {
            var exportParams = new BrameVel.WinFormGui.Controls.DataGridViewExStuff.ExportParams()
            {
                Title = Strings.CrawlUrlListTitleImportFromCsv,
                DefaultExt = "*.csv",
                Filter = "CSV Files|*.csv",
                Filters = new string[] { "CSV Files|.csv" },
                DefaultFilterIndex = 0,
                FileName = Strings.Untitled
            };

            return BrameVel.EtoFormGui.Helpers.CommonUIHelper.OpenFileDialog(exportParams, this);
        }

        /// <summary>
        /// Shows the CSV import dialog modally for the chosen file. On cancel it returns null and
        /// leaves csvDescriptor unchanged. On OK it replaces the caller's descriptor through ref
        /// with the one the dialog ended with and returns its rows. The using block disposes the
        /// dialog either way.
        /// </summary>
        public List<CsvRow> GetCsvUrls(string filePath, ref LinksCsvDescriptor csvDescriptor)
        {
            List<CsvRow> csvRows = null;

            using (var importForm = new CsvUrlImporterForm())
            {
                importForm.FilePath = filePath;
                importForm.CsvDescriptor = csvDescriptor;
                importForm.ShowModal(this);
                if (importForm.DialogResult != DialogResult.Ok)
                    return null;

                csvDescriptor = importForm.CsvDescriptor;
                csvRows = importForm.CsvRows;
            }

            return csvRows;
        }
        #endregion

        /// <summary>
        /// Builds the layout. OK and Cancel become the default and abort buttons, with Cancel
        /// placed first on macOS. The top panel stacks the two add buttons, the stretching tab
        /// control, the count and session-name row, the hidden options group and the
        /// destination-domain fields. Download non-200 contents, the red-cross robots.txt option
        /// and destination domain start checked. The thread picker starts at 1 to 5 until the
        /// constructor applies the controller's maximum. pnlTop and pbLoad both go into pl, whose
        /// SizeChanged keeps them aligned.
        /// </summary>
        private void InitializeComponent()
        {
            Title = "Crawl List form";
            Width = 860;
            Height = 508;
            Resizable = true;

            DefaultButton = btnOK = new Button { Text = "OK", Size = new Size(112, 30) };
            AbortButton = btnCancel = new Button { Text = "Cancel", Size = new Size(112, 30) };
            AbortButton.Click += (sender, e) => Close();

            var buttons = new StackLayout
            {
                Orientation = Orientation.Horizontal,
                Padding = new Padding(0, 12, 0, 0), 
                Items = 
                    {
                        Platform.IsMac ? AbortButton : DefaultButton,
                        //spacing between buttons
                        new Label { Width = 12 },
                        Platform.IsMac ? DefaultButton : AbortButton
                     }
            };

            tabUrls = new TabPage();
            tabDomains = new TabPage();
            tabSubDomains = new TabPage();
            gridUrls = new DataGridViewExView();
            gridDomains = new DataGridViewExView();
            gridSubDomains = new DataGridViewExView();

            tabUrls.Content = gridUrls;
            tabDomains.Content = gridDomains;
            tabSubDomains.Content = gridSubDomains;

            pl = new PixelLayout();

            pnlTop = new StackLayout
            {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                VerticalContentAlignment = VerticalAlignment.Stretch,
                Spacing = 6,
                Items =
                {
                    new StackLayoutItem(new StackLayout
                    {
                        Orientation = Orientation.Horizontal,
                        Spacing = 12,
                        Items =
                        {
                            new StackLayoutItem(btnAddFromClipboard = new Button { Image = bmpAddFromClipboard, Width = 243 }, false),
                            new StackLayoutItem(splBtnAddFromCsvFile = new Button { Image = bmpAddFromCsvFile, Width = 243 }, false)
                        }
                    }, false),
                    new StackLayoutItem(tabControl = new TabControl
                    {
                        Pages = { tabUrls, tabDomains, tabSubDomains }
                    }, true),

                    new TableLayout
                    {
                        Spacing = new Size(6, 2),
                        Rows = 
                        {
                            new TableRow(new TableCell(lblNumberOfUrls = new Label(), false), new TableCell(lblSessionName = new Label(), false))
                            { },

                            new TableRow(new TableCell(txtNumberOfUrls = new TextBox { ReadOnly = true, BackgroundColor = SystemColors.Control, Width = 125 }, false), new TableCell(txtSessionName = new TextBox { Width = 360 }, false), null, new TableCell(lnkCrawlOptions = new LinkButton(), false))
                            { }
                        }
                    },

                    new StackLayoutItem(pnlMiddle = new GroupBox
                    {
                        Padding = 12,
                        Content = new StackLayout
                        {
                            Orientation = Orientation.Horizontal,

                            Items =
                            {
                                new StackLayout
                                {
                                    Spacing = 5,
                                    Items = 
                                    {
                                        new StackLayoutItem(chkDownloadNon200Contents = new CheckBox { Checked = true }, false),
                                        new StackLayoutItem(chkIgnoreDisallow = new CheckBox { }, false),
                                        new StackLayoutItem(chkTreatRobotsTxt4xxAs404 = new CheckBox { }, false),
                                        new StackLayoutItem(chkTreatRobotsTxtRed2RootAs404 = new CheckBox { }, false),
                                        new StackLayoutItem(chkTreatRobotsTxtRedCrossAs404 = new CheckBox { Checked = true }, false)
                                    }
                                },
                                null,
                                new StackLayout
                                {
                                    Items = 
                                    { 
                                        new StackLayoutItem(lblMaxThreads = new Label(), false),
                                        new StackLayoutItem(nudMaxThreads = new NumericPicker
                                        {
                                            Increment = 1,
                                            Maximum = 5,
                                            Minimum = 1,
                                            Value = 1
                                        }, false)    
                                    }
                                }
                            }
                        }
                    }, false),

                    new StackLayoutItem(chkDestinationDomain = new CheckBox { Checked = true }, false),
                    new StackLayoutItem(txtDestinationDomain = new TextBox { }, false)
                }
            };

            pbLoad = new TextProgressBarView
            {
                Width = pbLoadWidth,
                Visible = false,
                ShowPercentageOnly = true
            };

            pl.Add(pnlTop, 0, 0);
            pl.Add(pbLoad, 0, 0);
            pl.SizeChanged += ResizeTopPanel;

            Content = new StackLayout
            {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                VerticalContentAlignment = VerticalAlignment.Stretch,
                Padding = BrameVel.EtoFormGui.Helpers.CommonUIHelper.DefaultBorderPadding,
                Items =
                {
                    new StackLayoutItem(pl, true),
                    new StackLayoutItem(buttons, HorizontalAlignment.Right, false)
                }
            };
        }
    }
}
