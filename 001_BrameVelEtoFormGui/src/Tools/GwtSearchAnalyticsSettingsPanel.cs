/*
 * Builds an Eto.Forms panel where the user picks the Search Analytics query settings: a site
 * property, a date range with start and end pickers, search type, device, country, and a grid of
 * query filters. It acts as the view for a controller it creates in its constructor. The
 * controller drives the panel through the view interface members, and the panel sends account
 * changes, date range choices and reload clicks back to the controller. Filters live in two lists:
 * the controller's Filters holds the committed rows, and the local filters list holds those rows
 * plus one trailing placeholder marked IsNewRow, which serves as the grid's data store. BindGrid
 * must run before any grid click, because filters stays null until then.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using BrameVel.BL.GWT;
using BrameVel.EtoFormGui.Helpers;
using Eto.Forms;
using GridColumn = Eto.Forms.GridColumn;
using static BrameVel.BL.GWT.SearchAnalyticsCriteria;
using Eto.Drawing;
using BrameVel.EtoFormGui.Controls.DataGridViewEx;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.Spider;
using BrameVel.WinFormGui.Controls;

namespace BrameVel.EtoFormGui.Tools
{
    public class GwtSearchAnalyticsSettingsPanel : Panel, IGwtSearchAnalyticsSettingsPanelView
    {
        private GwtSearchAnalyticsSettingsPanelController controller;
        /// <summary>
        /// The grid's data store, holding the controller's filters followed by a single placeholder
        /// row; it is assigned only in BindGrid.
        /// </summary>
        private List<Filter> filters;
        private Label lblCountry;
        private ComboBox cmbCountry;
        private Label lblDevice;
        private ComboBox cmbDevice;
        private Label lblSearchType;
        private ComboBox cmbSearchType;
        private Label lblEndDate;
        private Label lblStartDate;
        private Label lblProperty;
        private ComboBox cmbProperty;
        private DateTimePicker dtpEndDate;
        private DateTimePicker dtpStartDate;
        private Label lblQuery;
        private GridView grid;
        private Label lblDateRange;
        private ComboBox cmbDateRange;
        private TableLayout pnlDateRange;
        /// <summary>
        /// The three column fields are kept so grid_CellClick can tell which column was clicked by
        /// comparing references.
        /// </summary>
        private GridColumnEx colOperator;
        private GridColumnEx colValue;
        private GridColumnEx colDelete;
        private Bitmap bmpReloadGSites;
        private Button btnReloadGSites;
        private BrameVel.EtoFormGui.Controls.GwtAccountSwitcher accountSwitcher;

        /// <summary>
        /// Each row's delete cell shows one of these two images, and the disabled one marks the
        /// placeholder row.
        /// </summary>
        Bitmap bmpDelete;
        Bitmap bmpDeleteDisabled;

        public GwtSearchAnalyticsSettingsPanel()
        {
            // Every bitmap is loaded before InitializeComponent, because the layout initializer
            // assigns bmpReloadGSites to the reload button's Image, and it would be null if loaded
            // later.
            bmpReloadGSites = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_RefreshArrow_Gray.png");

            bmpDelete = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Delete.png");
            bmpDeleteDisabled = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Delete_Disabled.png");

            InitializeComponent();

            // Created only after InitializeComponent, so any view member the controller calls from
            // here on finds its controls already in place.
            controller = new GwtSearchAnalyticsSettingsPanelController(this);

            // Prepare data source for colOperator
            var operators = Enum.GetValues(typeof(EnumOperator)).Cast<EnumOperator>();
            // Builds one list item for each EnumOperator value, with the localized description as
            // Text, the enum name as Key and the value itself as Tag; the Key must equal the
            // string the column binding produces.
            ListItemCollection operatorDataSource = new ListItemCollection();
            foreach (var @operator in operators)
            {
                ListItem item = new ListItem();
                BrameVel.WinFormGui.Helpers.EnumViewModel<EnumOperator> enumViewModel = new BrameVel.WinFormGui.Helpers.EnumViewModel<EnumOperator>(@operator);
                item.Text = enumViewModel.LocalizedDescription;
                item.Key = enumViewModel.Value.ToString();
                item.Tag = enumViewModel.Value;
                operatorDataSource.Add(item);
            }

            // The combo cell matches items by Key, so the binding turns Filter.Operator into its
            // name and parses the chosen name back; for example, equals becomes "equals" and is
            // parsed back to EnumOperator.equals.
            grid.Columns.Add(
                colOperator = new GridColumnEx
                {
                    Name = "colOperator",
                    DataCell = new ComboBoxCell("Operator")
                    {
                        DataStore = operatorDataSource,
                        Binding = Binding.Property((Filter f) => f.Operator)
                        .Convert(r => r.ToString(), v => (EnumOperator)Enum.Parse(typeof(EnumOperator), v))
                        .Cast<object>()
                    },
                    Editable = true,
                    AutoSize = false,
                    Sortable = false,
                    Width = 150
                }
            );

            grid.Columns.Add(
                colValue = new GridColumnEx
                {
                    Name = "colValue",
                    DataCell = new TextBoxCell()
                    {
                        Binding = Binding.Property((Filter r) => r.Expression)
                    },
                    Editable = true,
                    AutoSize = false,
                    Sortable = false,
                    Width = 150
                }
            );

            // The delete column is read-only, and its clicks are handled in grid_CellClick;
            // placeholder rows get the disabled image.
            grid.Columns.Add(
                colDelete = new GridColumnEx
                {
                    Name = "colDelete",
                    DataCell = new ImageViewCell()
                    {
                        Binding = Binding.Property<Filter, Image>(r => r.IsNewRow ? bmpDeleteDisabled : bmpDelete)
                    },
                    Editable = false,
                    AutoSize = false,
                    Sortable = false,
                    Width = 20
                }
            );

            // Handlers are attached only after the controller exists, because each of them
            // forwards to it.
            grid.CellClick += grid_CellClick;
            accountSwitcher.AccountChanged += new EventHandler<ItemEventArgs<GscTokenHolder>>(accountSwitcher_AccountChanged);
            cmbDateRange.SelectedIndexChanged += cmbDateRange_SelectedIndexChanged;
            btnReloadGSites.Click += btnReloadGSites_Click;

            // Applies the localized texts once at startup, so labels and headers are filled before
            // the panel is shown.
            Instance_LanguageChanged(this, EventArgs.Empty);            
        }

        private void btnReloadGSites_Click(object sender, EventArgs e)
        {
            controller.LoadGSitesAsync();
        }

        private void grid_CellClick(object sender, GridCellMouseEventArgs e)
        {
            // A value of -1 means the click fell outside any cell, for example on a header.
            if (e.Column == -1 || e.Row == -1)
                return;

            // Operator changes go through the combo cell's binding, so a click here needs no
            // action.
            if (e.GridColumn == colOperator)
            {

            }
            else if (e.GridColumn == colValue)
            {
                // A click on the value cell of the last row, which is the placeholder, commits
                // that row and appends a new placeholder. For example, with two committed rows and
                // the placeholder the count is 3, so a click on row 2 commits it and a new
                // placeholder appears at row 3. Assigning DataStore again makes the grid show the
                // added row.
                if (e.Row == grid.DataStore.Cast<Filter>().Count() - 1)
                {
                    AddNewRow();
                    grid.DataStore = filters;
                }
            }
            else if (e.GridColumn == colDelete)
            {
                // The placeholder cannot be deleted. The same index is removed from both lists,
                // which relies on the committed rows sharing their positions in controller.Filters
                // and filters, with the placeholder always last.
                if (e.Item is Filter f && f.IsNewRow == false)
                {
                    controller.Filters.RemoveAt(e.Row);
                    filters.RemoveAt(e.Row);
                    grid.DataStore = filters;
                }
            }
        }

        private void AddNewRow()
        {
            // Every row still flagged IsNewRow is unflagged and added to controller.Filters;
            // clearing the flag is what keeps a row from being added twice on later calls.
            for (int i = 0; i < filters.Count; i++)
            {
                Filter filter = filters[i];
                if (filter.IsNewRow == true)
                {
                    filter.IsNewRow = false;
                    // Add to controller.Filters (added once)
                    controller.Filters.Add(filter);
                }
            }

            // The fresh placeholder starts as a Query filter with the equals operator, so it is
            // ready to show in the operator combo.
            Filter newFilter = new Filter()
            {
                Dimension = EnumDimension.Query,
                Operator = EnumOperator.equals,
                IsNewRow = true
            };
            filters.Add(newFilter);
        }

        private void Instance_LanguageChanged(object sender, EventArgs e)
        {
            // Texts are read from the resources of the WinFormGui panel type, so the resource keys
            // must follow that panel's control names, such as "lblCountry.Text".
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(BrameVel.WinFormGui.Controls.GwtSearchAnalyticsSettingsPanel));

            lblCountry.Text = resources.GetString("lblCountry.Text");
            lblDevice.Text = resources.GetString("lblDevice.Text");
            lblSearchType.Text = resources.GetString("lblSearchType.Text");
            lblEndDate.Text = resources.GetString("lblEndDate.Text");
            lblStartDate.Text = resources.GetString("lblStartDate.Text");
            lblProperty.Text = resources.GetString("lblProperty.Text");
            lblQuery.Text = resources.GetString("lblQuery.Text");
            lblDateRange.Text = resources.GetString("lblDateRange.Text");
            colOperator.HeaderText = resources.GetString("colOperator.HeaderText");
            colValue.HeaderText = resources.GetString("colValue.HeaderText");
        }

        void accountSwitcher_AccountChanged(object sender, ItemEventArgs<GscTokenHolder> e)
        {
            this.controller.accountSwitcher_AccountChanged();
        }


        private void cmbDateRange_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Changing the range preset lets the controller update the date pickers and their
            // panel to match.
            EnumDateRange dateRange = LocalizedEnumComboHelper.GetSelectedValue<EnumDateRange>(cmbDateRange);
            controller.SetDateRangeInUI(dateRange);
        }

        /// <summary>
        /// Returns DialogResult.None once the controller has reported the first problem found, and
        /// DialogResult.Ok otherwise. A property must be selected, and the start date must not fall
        /// after the end date; for example, start 10 and end 5 fails, and the end date is handed to
        /// the controller.
        /// </summary>
        public DialogResult ValidateAll()
        {
            if (this.cmbProperty.Items.Count == 0 || this.cmbProperty.SelectedIndex == -1)
            {
                this.controller.SetValidationErrorOnProperty();
                return DialogResult.None;
            }

            // Check if Start Date <= End Date
            DateTime start = this.dtpStartDate.Value.Value;
            DateTime end = this.dtpEndDate.Value.Value;
            if (start > end)
            {
                this.controller.SetValidationErrorOnDates(end);
                return DialogResult.None;
            }

            return DialogResult.Ok;
        }

        public bool EnableControl
        {
            get { return this.Enabled; }
            set  {this.Enabled = value;  }
        }

        /// <summary>
        /// Results from loading sites pass through SafeEtoGui.SafePost before they reach the
        /// controller, and errors in RaiseApplicationException take the same path.
        /// </summary>
        public void SafeOnGSitesLoaded(List<GSite> gSites)
        {
            SafeEtoGui.SafePost(() => controller.OnGSitesLoaded(gSites));
        }

        public void RaiseApplicationException(ApplicationException appExc)
        {
            SafeEtoGui.SafePost(() => controller.OnErrorLoadingGSites(appExc));
        }

        public string ComboPropertyText
        {
            get
            {
                return this.cmbProperty.Text;
            }
            set
            {
                this.cmbProperty.Text = value;
            }
        }

        /// <summary>
        /// Eto items carry their own Text and Key, so the display and value member names are
        /// neither stored nor returned.
        /// </summary>
        public string ComboPropertyDisplayMember
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public string ComboPropertyValueMember
        {
            get
            {
                return null;
            }
            set
            {
            }
        }
        /// <summary>
        /// The getter returns DataStore, while the setter appends to Items without clearing them,
        /// so each assignment adds to any items already listed. Each item keeps its UrlDescr in Tag
        /// for GetComboPropertyItemAt.
        /// </summary>
        public object ComboPropertyDataSource
        {
            get
            {
                return cmbProperty.DataStore;
            }
            set
            {
                List<GwtSearchAnalyticsSettingsPanelController.UrlDescr> urls = (List<GwtSearchAnalyticsSettingsPanelController.UrlDescr>)value;
                foreach (var url in urls)
                {
                    ListItem item = new ListItem();
                    item.Tag = url;
                    item.Key = url.Url.ToString();
                    item.Text = url.Text;
                    cmbProperty.Items.Add(item);
                }
            }
        }

        public DateTime StartDateValue
        {
            get
            {
                return dtpStartDate.Value.Value;
            }
            set
            {
                dtpStartDate.Value = value;
            }
        }
        public DateTime StartDateMaxDate
        {
            get
            {
                return dtpStartDate.MaxDate;
            }
            set
            {
                this.dtpStartDate.MaxDate = value;
            }
        }

        public DateTime StartDateMinDate
        {
            get
            {
                return dtpStartDate.MinDate;
            }
            set
            {
                this.dtpStartDate.MinDate = value;
            }
        }
        public DateTime EndDateValue
        {
            get
            {
                return dtpEndDate.Value.Value;
            }
            set
            {
                dtpEndDate.Value = value;
            }
        }
        public DateTime EndDateMaxDate
        {
            get
            {
                return dtpEndDate.MaxDate;
            }
            set
            {
                this.dtpEndDate.MaxDate = value;
            }
        }

        public DateTime EndDateMinDate
        {
            get
            {
                return dtpEndDate.MinDate;
            }
            set
            {
                this.dtpEndDate.MinDate = value;
            }
        }

        public int ComboPropertyItemsCount
        {
            get
            {
                return this.cmbProperty.Items.Count;
            }
        }
        public int ComboPropertySelectedIndex
        {
            get
            {
                return this.cmbProperty.SelectedIndex;
            }
            set
            {
                this.cmbProperty.SelectedIndex = value;
            }
        }
        /// <summary>
        /// Clears only the text shown in the combo, not its items or its selection.
        /// </summary>
        public void ComboPropertyResetText()
        {
            this.cmbProperty.Text = String.Empty;
        }

        public int ComboSearchTypeSelectedIndex
        {
            get
            {
                return this.cmbSearchType.SelectedIndex;
            }
            set
            {
                this.cmbSearchType.SelectedIndex = value;
            }
        }

        public int ComboDateRangeSelectedIndex
        {
            get
            {
                return this.cmbDateRange.SelectedIndex;
            }
            set
            {
                this.cmbDateRange.SelectedIndex = value;
            }
        }
        public int ComboDeviceSelectedIndex
        {
            get
            {
                return this.cmbDevice.SelectedIndex;
            }
            set
            {
                this.cmbDevice.SelectedIndex = value;
            }
        }

        public int ComboCountrySelectedIndex
        {
            get
            {
                return this.cmbCountry.SelectedIndex;
            }
            set
            {
                this.cmbCountry.SelectedIndex = value;
            }
        }

        public string ComboCountryDisplayMember
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        /// <summary>
        /// As with the property combo, items are appended, with the country's numeric code as Key,
        /// its English name as Text and the descriptor itself as Tag.
        /// </summary>
        public object ComboCountryDataSource
        {
            get
            {
                return cmbCountry.DataStore;
            }
            set
            {
                foreach (ISO3166CountryDescriptor country in (List<ISO3166CountryDescriptor>)value)
                {
                    ListItem item = new ListItem();
                    item.Tag = country;
                    item.Key = country.NumericCode;
                    item.Text = country.EnglishName;
                    cmbCountry.Items.Add(item);
                }
            }
        }

        /// <summary>
        /// The index must lie within the combo's Items, and the item's Tag must hold a UrlDescr, as
        /// the ComboPropertyDataSource setter stores it.
        /// </summary>
        public GwtSearchAnalyticsSettingsPanelController.UrlDescr GetComboPropertyItemAt(int index)
        {
            return (GwtSearchAnalyticsSettingsPanelController.UrlDescr)((ListItem)this.cmbProperty.Items[index]).Tag;
        }

        public ISO3166CountryDescriptor GetComboCountryItemAt(int index)
        {
            return (ISO3166CountryDescriptor)((ListItem)this.cmbCountry.Items[index]).Tag;
        }

        /// <summary>
        /// Enabling or disabling the table affects both date labels and both pickers together.
        /// </summary>
        public bool DateRangeEnabled
        {
            get
            {
                return this.pnlDateRange.Enabled;
            }
            set
            {
                this.pnlDateRange.Enabled = value;
            }
        }
        public void SetValidationErrorOnProperty(string errMsg)
        {
            // On Mac the message box is shown with no parent; on other platforms this panel is its
            // parent.
            MessageBox.Show(base.Platform.IsMac ? null : this, errMsg, MessageBoxType.Error);
        }
        /// <summary>
        /// comboEnd chooses which picker gets focus after the message: the end date picker when
        /// true and the start date picker otherwise.
        /// </summary>
        public void SetValidationErrorOnDates(bool comboEnd, string errMsg)
        {
            MessageBox.Show(base.Platform.IsMac ? null : this, errMsg, MessageBoxType.Error);
            (comboEnd ? (Control)dtpEndDate: (Control)dtpStartDate).Focus();
        }

        public void ClearValidationError()
        {
        }

        public EnumDateRange GetEnumDateRange()
        {
            return LocalizedEnumComboHelper.GetSelectedValue<EnumDateRange>(this.cmbDateRange);
        }

        public EnumSearchType GetEnumSearchType()
        {
            return LocalizedEnumComboHelper.GetSelectedValue<EnumSearchType>(this.cmbSearchType);
        }

        public EnumDevice GetEnumDevice()
        {
            return LocalizedEnumComboHelper.GetSelectedValue<EnumDevice>(this.cmbDevice);
        }

        public void SetDateRangeDataSource()
        {
            LocalizedEnumComboHelper.SetDataSource<EnumDateRange>(this.cmbDateRange);
        }
        public void SetDeviceDataSource()
        {
            LocalizedEnumComboHelper.SetDataSource<EnumDevice>(this.cmbDevice);
        }
        public void SetSearchTypeDataSource()
        {
            LocalizedEnumComboHelper.SetDataSource<EnumSearchType>(this.cmbSearchType);
        }
        public void SetOperatorDataSource()
        {
        }

        // Binding Grid
        public void BindGrid()
        {
            // Copies the controller's list, so adding or removing placeholder rows in filters does
            // not change controller.Filters until AddNewRow commits a row.
            filters = new List<Filter>(controller.Filters);
            // Appends the trailing placeholder, which gives the user an empty row to type a new
            // filter into.
            AddNewRow();
            grid.DataStore = filters;
        }

        public GwtAccountSwitcherController GetAccountSwitcherController()
        {
            return this.accountSwitcher.Controller;
        }

        /// <summary>
        /// GscService, PreferredSiteProperty, Criteria and SetLatestCriteria are pass-throughs to
        /// the controller, which holds that state.
        /// </summary>
        public WebmasterToolsService GscService
        {
            get
            {
                return controller.GscService;
            }

            set
            {
                controller.GscService = value;
            }
        }

        public string PreferredSiteProperty
        {
            get
            {
                return controller.PreferredSiteProperty;
            }

            set
            {
                controller.PreferredSiteProperty = value;
            }
        }

        public SearchAnalyticsCriteria Criteria
        {
            get
            {
                return controller.Criteria;
            }
        }

        public void SetLatestCriteria(SearchAnalyticsCriteria latestCriteria)
        {
            controller.SetLatestCriteria(latestCriteria);
        }

        /// <summary>
        /// Fields are assigned inside the initializers, so every control, including grid and
        /// accountSwitcher, exists when the constructor continues. Only the query section is added
        /// with expand set to true, so the grid's Scrollable takes the height that is left.
        /// </summary>
        private void InitializeComponent()
        {
            Content = new StackLayout
            {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                Spacing = 5,
                Items =
                {
                    // 1. Account switch
                    new StackLayoutItem(accountSwitcher = new BrameVel.EtoFormGui.Controls.GwtAccountSwitcher(), false),

                    // 2. Properties
                    new StackLayout
                    {
                        HorizontalContentAlignment = HorizontalAlignment.Stretch,
                        Spacing = 5,
                        Items =
                        {
                            (lblProperty = new Label()),
                            new StackLayout
                            {
                                Orientation = Orientation.Horizontal,
                                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                                VerticalContentAlignment = VerticalAlignment.Center,
                                Spacing = 6,
                                Items =
                                {
                                    new StackLayoutItem(cmbProperty = new ComboBox(), true),
                                    new StackLayoutItem(btnReloadGSites = new Button
                                    {
                                        Image = bmpReloadGSites,
                                        Width = 22
                                    }, false)
                                }
                            }
                        }
                    },

                    // 3. Date Range
                    new StackLayout
                    {
                        HorizontalContentAlignment = HorizontalAlignment.Stretch,
                        Spacing = 5,
                        Items =
                        {
                            (lblDateRange = new Label()),
                            new StackLayoutItem(cmbDateRange = new ComboBox { Width = 200 }, HorizontalAlignment.Left, false)
                        }
                    },

                    // 4. Date Range in detail
                    new StackLayoutItem(pnlDateRange = new TableLayout
                    {
                        Spacing = new Size(6, 5),
                        Rows = 
                        {
                            new TableRow( new TableCell { Control = lblStartDate = new Label() }, new TableCell{ Control = lblEndDate = new Label() }),
                            new TableRow( 
                                new TableCell { Control = dtpStartDate = new DateTimePicker(), ScaleWidth= true }, 
                                new TableCell { Control = dtpEndDate   = new DateTimePicker(), ScaleWidth = true}
                            )
                        },
                    }, false),

                    new Label { Height = 1 },

                    // 5. Properties
                    new TableLayout
                    {
                        Spacing = new Size(6, 5),
                        Rows =
                        {
                            new TableRow( 
                                new TableCell { Control = lblSearchType = new Label() },
                                new TableCell { Control = lblDevice = new Label() },
                                new TableCell { Control = lblCountry = new Label() }
                            ),
                            new TableRow(
                                new TableCell{ Control =  cmbSearchType = new ComboBox(), ScaleWidth = true },
                                new TableCell{ Control =  cmbDevice = new ComboBox(), ScaleWidth = true },
                                new TableCell{ Control =  cmbCountry = new ComboBox {  Width = 143 } }
                            )
                        }
                    },

                    new Label { Height = 1 },

                    // 6. Query
                    new StackLayoutItem(new StackLayout
                    {
                        HorizontalContentAlignment = HorizontalAlignment.Stretch,
                        Spacing = 5,
                        Items =
                        {
                            (lblQuery = new Label()),
                            new StackLayoutItem (new Scrollable {
                                Content = grid = new GridView()
                            }, true)
                        }
                    }, true),
                }
            };

        }
    }
}
