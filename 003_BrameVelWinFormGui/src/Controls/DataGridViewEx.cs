/*
 * Extends the WinForms DataGridView so that DataGridViewExController can drive it through the
 * IDataGridViewExView members. The controller gathers Search Analytics, Bwt traffic and Mozscape
 * metrics and calls back here to ask for credentials or criteria, add column groups, show the
 * progress bar and repaint. SortableBind installs a column sorter and, when the controller has a
 * URL provider, handlers that let the metric columns sort. The metric columns are not bound to the
 * data source: dataGrid_CellFormatting fills each cell by looking up the row's encoded URL in the
 * controller's dictionaries. The column-group fields and UnboundExportableColumns are shared with
 * export, which builds one exporter per column through the two Create*ColumnExporter methods.
 */
using SynchronizationContextTrait = BrameVel.EtoFormGui.SafeEtoGui;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Threading;
using BrameVel.BL.BWT;
using BrameVel.BL.GWT;
using BrameVel.WinFormGui.Controls.DataGridViewExStuff;
using BrameVel.WinFormGui.Controls.DataGridViewExStuff.BwtSearchTraffic;
using BrameVel.WinFormGui.Controls.DataGridViewExStuff.CellValueProviders;
using BrameVel.WinFormGui.Controls.DataGridViewExStuff.Mozscape;
using BrameVel.WinFormGui.Controls.DataGridViewExStuff.SearchAnalytics;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.BL.Mozscape;
using BrameVel.WinFormGui.FrameworkForms;
using BrameVel.BL.DataExtraction;
using BrameVel.WinFormGui.Forms;

namespace BrameVel.WinFormGui.Controls
{
    /// <summary>
    /// Implements IDataGridViewExView. The controller created at the end of the constructor
    /// receives this instance and calls back through the explicitly implemented members below.
    /// </summary>
    public class DataGridViewEx :
        DataGridView,
        IDataGridViewExView
    {
        /// <summary>
        /// Assigned last in the constructor. Its UrlProvider and its three dictionaries, keyed by
        /// encoded URL, feed cell formatting, sorting and export.
        /// </summary>
        private DataGridViewExController controller;
        /// <summary>
        /// Replaced on every SortableBind call, so it always holds the ColumnSorter&lt;T&gt; for
        /// the most recently bound item type.
        /// </summary>
        private IColumnSorter? columnSorter;
        private GridContextMenuHelper? gridContextMenuHelper;
        /// <summary>
        /// Stays null until AddSearchAnalyticsColumns runs. A non-null value is what
        /// AreSearchAnalyticsColumnsAlreadyThere reports, and cell formatting only checks a group
        /// whose field is set; the Bwt and Mozscape groups below follow the same rule.
        /// </summary>
        private ISaColumnGroupW? saColumnGroup;
        private IBwtColumnGroupW? bwtColumnGroup;
        private IMozColumnGroupW? mozColumnGroup;
        /// <summary>
        /// A public delegate field rather than an event. FireColumnVisibilityChanged invokes it.
        /// </summary>
        public EventHandler<EventArgs>? ColumnVisibilityChanged;
        /// <summary>
        /// Captured in the constructor. SortableBind hands it to SafePost and AddItem/RemoveItem
        /// hand it to SafeSend, so that DataSource is touched through the context the grid was
        /// created on.
        /// </summary>
        private SynchronizationContext syncCtx;
        private ExportContext? context;

        //implemented interface members
        public List<IUnboundColumnData> UnboundExportableColumns { get; private set; }

        /// <summary>
        /// Set only by SortableBind, and only when the controller has a UrlProvider. While it is
        /// null, AddSaColumnsToUnboundExportableList skips the sorter hookup.
        /// </summary>
        public ISearchAnalyticsColumnsHandler? SearchAnalyticsColumnsHandler { get; private set; }

        /// <summary>
        /// Hidden from designer serialization. It is passed as the preferred site to both the
        /// Search Analytics and the Bwt criteria forms.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string? GwtPreferredSiteProperty { get; set; }

        public IUnboundColumnHandler? BwtTrafficColumnsHandler { get; private set; }

        public IMozscapeColumnsHandler? MozscapeColumnsHandler { get; private set; }

        /// <summary>
        /// Created in the constructor around this grid and returned unchanged by GetColumnSet.
        /// </summary>
        private IColumnSetWrapper columnSetWrapper;

        public IColumnSetWrapper GetColumnSet() => columnSetWrapper;

        /// <summary>
        /// Defaults to StandardPropertyInfoRetriever. CreateBoundedColumnExporter uses it to turn a
        /// column's DataPropertyName into property info on the item type.
        /// </summary>
        private IPropertyInfoRetriever propertyInfoRetriever = new StandardPropertyInfoRetriever();
        /// <summary>
        /// Each step needs an earlier one: InitializeComponent creates prgBarWait before it is
        /// parented and subscribed, and the controller is built only after every field above is
        /// set.
        /// </summary>
        public DataGridViewEx()
        {
            InitializeComponent();

            // With automatic generation off, only the columns added explicitly appear, including
            // the metric groups added later; binding a list creates no columns from its
            // properties.
            AutoGenerateColumns = false;
            EnableColumnsSelection = true;
            
            DoubleBuffered = true;

            // SynchronizationContext.Current is null on a thread that has none installed. The '!'
            // only silences the nullable warning, and the check below still replaces null with a
            // new WindowsFormsSynchronizationContext.
            syncCtx = SynchronizationContext.Current!;
            if (syncCtx == null)
            {
                syncCtx = new WindowsFormsSynchronizationContext();
            }

            // Disposed and cleared again in Dispose.
            gridContextMenuHelper = new GridContextMenuHelper();
            gridContextMenuHelper.Init(this);

            // Fills the unbound metric columns at display time. Nothing is stored in the cells.
            CellFormatting += dataGrid_CellFormatting;
            UnboundExportableColumns = new List<IUnboundColumnData>();

            // Parenting the progress bar to the grid lets CenterInParent place it over the grid
            // when one of the ShowProgress methods runs.
            prgBarWait.Parent = this;
            // When the user stops the progress bar, the controller is told through
            // PrgBarWait_Stopped.
            prgBarWait.Stopped += PrgBarWait_Stopped;

            columnSetWrapper = new ColumnSetWrapperWinForms(this);

            controller = new DataGridViewExController(this);
        }

        private void PrgBarWait_Stopped(object sender, EventArgs e)
        {
            controller.PrgBarWait_Stopped();
        }

        /// <summary>
        /// Read on every row repaint by OnRowPostPaint.
        /// </summary>
        public bool ShowRowNumbers { get; set; }

        public List<object>? MandatoryColumns
        {
            get; set;
        }

        public bool EnableColumnsSelection { get; set; }

        /// <summary>
        /// This is the only way to get a per-cell menu, because assignments to ContextMenuStrip are
        /// discarded. OnCellMouseDown shows it on right-clicks over data cells.
        /// </summary>
        public ContextMenuStrip? RowContextMenu { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IPropertyInfoRetriever PropertyInfoRetriever
        {
            get { return propertyInfoRetriever; }
            set { propertyInfoRetriever = value; }
        }


        /// <summary>
        /// The base control is disposed first. The helper is then disposed and set to null, so a
        /// second Dispose call finds null and skips it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (gridContextMenuHelper != null)
            {
                gridContextMenuHelper.Dispose();
                gridContextMenuHelper = null;
            }
        }

        /// <summary>
        /// Applies to every column added later, so the metric groups get centred headers too.
        /// </summary>
        protected override void OnColumnAdded(DataGridViewColumnEventArgs e)
        {
            base.OnColumnAdded(e);

            e.Column.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
        }

        /// <summary>
        /// The getter still returns whatever the base control holds. Only assignment through this
        /// property is blocked.
        /// </summary>
        public override ContextMenuStrip? ContextMenuStrip
        {
            get
            {
                return base.ContextMenuStrip;
            }
            set
            {
                //do nothing by design: don't allow assignment of this
            }
        }

        protected override void OnCellMouseDown(DataGridViewCellMouseEventArgs e)
        {
            // Row and column indexes of -1 mean header cells, so the menu only appears over data
            // cells. The base handler still runs afterwards.
            if (e.Button == MouseButtons.Right && RowContextMenu != null && e.RowIndex >= 0 && e.ColumnIndex >= 0 && e.Button == MouseButtons.Right)
            {
                SetCellContextMenu(e, RowContextMenu);
            }

            //Maintain click on empty cells, because the default implementation resets the CurrentCell to be the one of last succesful clicked cell
            //under some circumstances
            if (e.RowIndex == -1 && e.ColumnIndex == -1)
            {
                return;
            }

            base.OnCellMouseDown(e);
        }

        /// <summary>
        /// e.X and e.Y are relative to the clicked cell, so they are added to the cell's display
        /// rectangle to get grid coordinates. For example, a cell at (100, 40) clicked at (5, 7)
        /// shows the menu at (105, 47). CurrentCell moves first, so menu actions act on the clicked
        /// cell.
        /// </summary>
        private void SetCellContextMenu(DataGridViewCellMouseEventArgs e, ContextMenuStrip contextMenu)
        {
            this.CurrentCell = this.Rows[e.RowIndex].Cells[e.ColumnIndex];
            var cellRect = this.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, true);
            contextMenu.Show(this, new Point(cellRect.Left + e.X, cellRect.Top + e.Y));
        }

        //This code handles click on column header with right button
        protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
        {
            // Returning here skips the base handler, which raises ColumnHeaderMouseClick and does
            // any automatic sorting. A right-click on a header therefore neither sorts nor
            // notifies subscribers.
            if (e.Button == MouseButtons.Right)
            {
                return;
            }

            base.OnColumnHeaderMouseClick(e);
        }

        /// <summary>
        /// Invokes the delegate with this grid as sender. Nothing happens when no handler is
        /// attached.
        /// </summary>
        public void FireColumnVisibilityChanged()
        {
            if (ColumnVisibilityChanged != null)
            {
                ColumnVisibilityChanged(this, EventArgs.Empty);
            }
        }

        protected override void OnRowPostPaint(DataGridViewRowPostPaintEventArgs e)
        {
            if (ShowRowNumbers)
            {
                // The one-based row number is left-padded with zeros to the digit count of
                // RowCount. With 250 rows, row index 6 is drawn as "007".
                string rowID = (e.RowIndex + 1).ToString(CultureInfo.CurrentCulture);
                while (rowID.Length < RowCount.ToString(CultureInfo.CurrentCulture).Length)
                {
                    rowID = "0" + rowID;
                }
                SizeF size = e.Graphics.MeasureString(rowID, this.Font);
                // The header width grows to the text width plus 20 pixels but never shrinks. Once
                // a wide number has been painted, the width stays.
                if (RowHeadersWidth < (int)(size.Width + 20))
                {
                    RowHeadersWidth = (int)(size.Width + 20);
                }
                Brush b = SystemBrushes.ControlText;

                // The text is drawn 15 pixels into the row and centred vertically within the row
                // height.
                e.Graphics.DrawString(rowID, this.Font, b, e.RowBounds.Location.X + 15,
                    e.RowBounds.Location.Y + (e.RowBounds.Height - size.Height) / 2);
            }

            // The base call comes after the number is drawn, so RowPostPaint subscribers paint on
            // top of it.
            base.OnRowPostPaint(e);
        }

        /// <summary>
        /// Binds a list with sorting support and stores the export context on the controller. Every
        /// call installs a new ColumnSorter&lt;T&gt;.
        /// </summary>
        public void SortableBind<T>(IEnumerable<T> list, ExportContext? context = null) where T : class
        {
            ColumnSorter<T> myColumnSorter = new ColumnSorter<T>(this);
            columnSorter = myColumnSorter;

            // Without a UrlProvider, no metric handlers are built, and the three handler
            // properties keep whatever they held before.
            if (controller.UrlProvider != null)
            {
                SearchAnalyticsColumnComparerBuilder<T> saComparerBuilder = new SearchAnalyticsColumnComparerBuilder<T>(controller.UrlProvider, controller.DicSearchAnalytics);
                this.SearchAnalyticsColumnsHandler = new SearchAnalyticsColumnsHandler<T>(myColumnSorter, saComparerBuilder);
                BwtTrafficColumnComparerBuilder<T> bwtComparerBuilder = new BwtTrafficColumnComparerBuilder<T>(controller.UrlProvider, controller.DicBwtTraffic);
                this.BwtTrafficColumnsHandler = new BwtTrafficColumnHandler<T>(myColumnSorter, bwtComparerBuilder);
                MozscapeColumnComparerBuilder<T> mozComparerBuilder = new MozscapeColumnComparerBuilder<T>(controller.UrlProvider, controller.DicMozscape);
                this.MozscapeColumnsHandler = new MozscapeColumnsHandler<T>(myColumnSorter, mozComparerBuilder);
            }

            // The bind goes through SafePost with the captured context rather than running
            // directly on the calling thread. controller.Context is assigned on the calling thread
            // right after.
            SynchronizationContextTrait.SafePost(syncCtx, obj =>
            {
                ColumnSorterHelper.BindSortableGrid(this, list);
            }, null);

            controller.Context = context;
        }

        /// <summary>
        /// Adds only when DataSource is a SortableSearchableList&lt;T&gt; of exactly this T. An
        /// unbound grid or a list of another element type drops the item without error. RemoveItem
        /// follows the same rule.
        /// </summary>
        public void AddItem<T>(T item)
        {
            SynchronizationContextTrait.SafeSend(syncCtx, obj =>
            {
                var sortableSearchableList = this.DataSource as SortableSearchableList<T>;
                if (sortableSearchableList != null)
                {
                    sortableSearchableList.Add(item);
                }
            }, null);
        }

        public void RemoveItem<T>(T item)
        {
            SynchronizationContextTrait.SafeSend(syncCtx, obj =>
            {
                var sortableSearchableList = this.DataSource as SortableSearchableList<T>;
                if (sortableSearchableList != null)
                {
                    sortableSearchableList.Remove(item);
                }
            }, null);
        }
#region Designer
        /// <summary>
        /// Hidden until ShowProgressMarqueeNonStoppableProcess or ShowProgressStoppableProcess
        /// shows and centres it.
        /// </summary>
        private SplitProgress prgBarWait;
        private delegate void SortableBindCallback<T>(List<T> list);

        /// <summary>
        /// Creates the progress bar hidden at the origin, with size 292x29 and stopping allowed.
        /// The ShowProgress methods later reset its style and its stop setting.
        /// </summary>
        private void InitializeComponent()
        {
            this.prgBarWait = new BrameVel.WinFormGui.Controls.SplitProgress();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            
            // prgBarWait
            this.prgBarWait.CanStopProcessing = true;
            this.prgBarWait.Location = new System.Drawing.Point(0, 0);
            this.prgBarWait.Name = "prgBarWait";
            this.prgBarWait.Percentage = 0;
            this.prgBarWait.Size = new System.Drawing.Size(292, 29);
            this.prgBarWait.TabIndex = 0;
            this.prgBarWait.Visible = false;
            
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }


#endregion

        /// <summary>
        /// Picks a value provider by testing the column data's runtime type in the order Search
        /// Analytics, Bwt, Mozscape, and takes the first match. Any other IUnboundColumnData yields
        /// null. Every exporter made here is typed double, and each reads through
        /// controller.UrlProvider, which the '!' assumes is set.
        /// </summary>
        public IColumnExporter<T>? CreateUnboundedColumnExporter<T>(IUnboundColumnData unboundColumnData)
        {
            SearchAnalyticsColumnData? saColumnData = unboundColumnData as SearchAnalyticsColumnData;
            BwtTrafficColumnData? bwtColumnData = unboundColumnData as BwtTrafficColumnData;
            MozscapeColumnData? mozColumnData = unboundColumnData as MozscapeColumnData;
            if (saColumnData == null && bwtColumnData == null && mozColumnData == null)
            {
                return null;
            }

            UnboundColumnData? columnData = null;
            ICellValueProvider<T>? cellValueProvider = null;

            if (saColumnData != null)
            {
                cellValueProvider = new UnboundedColumnCellValueProvider<T, SearchAnalyticsRow>(controller.UrlProvider!, controller.DicSearchAnalytics, saColumnData.Func);
                columnData = saColumnData;
            }
            else if (bwtColumnData != null)
            {
                cellValueProvider = new UnboundedColumnCellValueProvider<T, PageTrafficInfo>(controller.UrlProvider!, controller.DicBwtTraffic, bwtColumnData.Func);
                columnData = bwtColumnData;
            }
            else if (mozColumnData != null)
            {
                cellValueProvider = new UnboundedColumnCellValueProvider<T, UrlMetricsResponseRow>(controller.UrlProvider!, controller.DicMozscape, mozColumnData.Func);
                columnData = mozColumnData;
            }

            if (cellValueProvider == null || columnData == null)
            {
                return null;
            }

            // The exporter gets the grid column stored in the column data together with a provider
            // that looks values up by item URL in the matching controller dictionary.
            var colExp = new ColumnExporter<T>(columnData.Column!, cellValueProvider)
            {
                ColType = typeof(double)
            };
            return colExp;
        }

        /// <summary>
        /// The wrapper's NativeColumn must be a DataGridViewColumn, or the cast throws. Values are
        /// read through the property named by DataPropertyName on T, and the exporter's type is
        /// taken from the wrapper's ItsType.
        /// </summary>
        public IColumnExporter<T> CreateBoundedColumnExporter<T>(IColumnWrapper col)
        {
            var dataColumn = (DataGridViewColumn)col.NativeColumn;
            Type itemType = typeof(T);
            string propertyName = dataColumn.DataPropertyName;
            var cellValueProvider = new BoundedColumnCellValueProvider<T>(propertyInfoRetriever.RetrievePropertyInfo(propertyName, itemType));
            var colExp = new ColumnExporter<T>(dataColumn, cellValueProvider)
            {
                ColType = col.ItsType
            };
            return colExp;
        }

        public void ExportToCsv()
        {
            controller.ExportToCsv();
        }

        public void ExportToExcel()
        {
            controller.ExportToExcel();
        }

        /// <summary>
        /// Returns the grid's own window handle. Reading Control.Handle creates the handle if it
        /// does not exist yet.
        /// </summary>
        public IntPtr GetFormHandle()
        {
            return this.Handle;
        }

        /// <summary>
        /// Shows a modal find dialog owned by this grid. The result is not used, and the dialog is
        /// disposed on return.
        /// </summary>
        public void ShowFindInGridDialog()
        {
            var dataGridView = this;
            using (var dlg = new FindInGridDialog(dataGridView))
            {
                var result = dlg.ShowDialog(dataGridView);
            }
        }

        public void AddGSearchAnalyticsData()
        {
            controller.AddGSearchAnalyticsData();
        }

        GscTokenHolder? IDataGridViewExView.GetGwtAccessToken()
        {
            return GwtOAuthForm.GetGwtAccessToken(this, false);
        }

        /// <summary>
        /// Returns null when the form is closed with anything other than OK. Otherwise the criteria
        /// are read before the using block disposes the form.
        /// </summary>
        SearchAnalyticsCriteria? IDataGridViewExView.AskSearchAnalyticsCriteria(WebmasterToolsService wts, SearchAnalyticsCriteria? latestSaCriteria)
        {
            SearchAnalyticsCriteria? newSaCriteria = null;
            using (var form = new GwtSearchAnalyticsSettingsForm())
            {
                form.GscService = wts;
                form.PreferredSiteProperty = GwtPreferredSiteProperty;
                form.SetLatesCriteria(latestSaCriteria);
                if (form.ShowDialog(this) != DialogResult.OK)
                {
                    return null;
                }

                newSaCriteria = form.Criteria!;
            }

            return newSaCriteria;
        }

        /// <summary>
        /// Shows an indeterminate bar that the user cannot stop, and hides the numbers beyond the
        /// percentage.
        /// </summary>
        void IDataGridViewExView.ShowProgressMarqueeNonStoppableProcess()
        {
            prgBarWait.SetProgressStyle(SplitProgressController.ProgressStyle.Marquee);
            prgBarWait.CanStopProcessing = false;
            prgBarWait.CenterInParent();
            prgBarWait.BringToFront();
            prgBarWait.ShowPercentageOnly = true;
            prgBarWait.Show();
        }

        bool IDataGridViewExView.IsUiDisposed
        {
            get { return this.IsDisposed; }
        }

        /// <summary>
        /// True once the window handle exists.
        /// </summary>
        bool IDataGridViewExView.IsUiReady
        {
            get { return this.IsHandleCreated; }
        }

        bool IDataGridViewExView.AreSearchAnalyticsColumnsAlreadyThere()
        {
            return this.saColumnGroup != null;
        }

        /// <summary>
        /// Creates the group and appends its four columns in the order Clicks, Impressions, CTR,
        /// Position. The group field is overwritten on every call.
        /// </summary>
        void IDataGridViewExView.AddSearchAnalyticsColumns()
        {
            this.saColumnGroup = SaColumnGroupW.CreateGSearchAnalyticsColumns(this);
            this.Columns.Add(this.saColumnGroup.Clicks);
            this.Columns.Add(this.saColumnGroup.Impressions);
            this.Columns.Add(this.saColumnGroup.CTR);
            this.Columns.Add(this.saColumnGroup.Position);
        }

        /// <summary>
        /// Builds one export entry per Search Analytics column, each with an accessor on
        /// SearchAnalyticsRow. The entries are appended only if no existing entry matches the
        /// Clicks column, so repeated calls don't add them twice.
        /// </summary>
        void IDataGridViewExView.AddSaColumnsToUnboundExportableList(bool saColumnsAlreadyThere)
        {
            var newExportableCols = new List<IUnboundColumnData>();
            newExportableCols.Add(new SearchAnalyticsColumnData()
            {
                Column = this.saColumnGroup!.Clicks, 
                Func = (SearchAnalyticsRow x) => { return x.Clicks; }
            });
            newExportableCols.Add(new SearchAnalyticsColumnData()
            {
                Column = this.saColumnGroup.Impressions,
                Func = (SearchAnalyticsRow x) => { return x.Impressions; }
            });
            newExportableCols.Add(new SearchAnalyticsColumnData()
            {
                Column = this.saColumnGroup.CTR,
                Func = (SearchAnalyticsRow x) => { return x.CTR; }
            });
            newExportableCols.Add(new SearchAnalyticsColumnData()
            {
                Column = this.saColumnGroup.Position,
                Func = (SearchAnalyticsRow x) => { return x.Position; }
            });

            if (this.UnboundExportableColumns.Find(x => x.MatchesColumn(this.saColumnGroup.Clicks)) == null)
            {
                this.UnboundExportableColumns.AddRange(newExportableCols);
            }

            // The sorter is connected only when the caller reports the columns as new and
            // SortableBind has created a handler. Otherwise the list built above goes no further
            // than UnboundExportableColumns.
            if (!saColumnsAlreadyThere && SearchAnalyticsColumnsHandler != null)
            {
                SearchAnalyticsColumnsHandler.HandleSearchAnalyticsColumns(newExportableCols);
            }
        }

        public void AddBwtData()
        {
            controller.AddBwtData();
        }

        /// <summary>
        /// Works through the form's controller rather than the form itself. Returns null unless the
        /// dialog ends with OK, and reads the criteria before the form is disposed.
        /// </summary>
        SearchTrafficCriteria? IDataGridViewExView.AskBwtSearchTrafficCriteria(string? bingApiKey, SearchTrafficCriteria? latestBwtCriteria)
        {
            SearchTrafficCriteria? newBwtCriteria = null;
            using (var form = new BwtSearchTrafficSettingsForm())
            {
                BwtSearchTrafficSettingsFormController bwtFormController = ((IBwtSearchTrafficSettingsFormView)form).Controller;
                bwtFormController.PreferredSite = GwtPreferredSiteProperty;
                bwtFormController.SetLatestCriteria(latestBwtCriteria);
                if (form.ShowDialog(this) != DialogResult.OK)
                {
                    return null;
                }

                newBwtCriteria = bwtFormController.Criteria!;
            }

            return newBwtCriteria;
        }

        bool IDataGridViewExView.AreBwtColumnsAlreadyThere()
        {
            return this.bwtColumnGroup != null;
        }

        /// <summary>
        /// Creates the Bwt group and appends five columns: Clicks, Impressions, CTR,
        /// AvgClickPosition, AvgImpressionPosition.
        /// </summary>
        void IDataGridViewExView.AddBwtTrafficColumns()
        {
            this.bwtColumnGroup = BwtColumnGroupW.CreateBwtTrafficColumn(this);
            Columns.Add(this.bwtColumnGroup.Clicks);
            Columns.Add(this.bwtColumnGroup.Impressions);
            Columns.Add(this.bwtColumnGroup.CTR);
            Columns.Add(this.bwtColumnGroup.AvgClickPosition);
            Columns.Add(this.bwtColumnGroup.AvgImpressionPosition);
        }

        /// <summary>
        /// Unlike the Search Analytics and Mozscape versions, this method takes no flag and does no
        /// matching check. Every call appends five entries and passes them to the handler whenever
        /// one exists.
        /// </summary>
        void IDataGridViewExView.AddBwtColumnsToUnboundExportableList()
        {
            var newExportableCols = new List<IUnboundColumnData>();
            newExportableCols.Add(new BwtTrafficColumnData()
            {
                Column = this.bwtColumnGroup!.Clicks,
                Func = x => { return x.Clicks; }
            });
            newExportableCols.Add(new BwtTrafficColumnData()
            {
                Column = this.bwtColumnGroup.Impressions,
                Func = x => { return x.Impressions; }
            });
            newExportableCols.Add(new BwtTrafficColumnData()
            {
                Column = this.bwtColumnGroup.CTR,
                Func = x => { return x.CTR; }
            });
            newExportableCols.Add(new BwtTrafficColumnData()
            {
                Column = this.bwtColumnGroup.AvgClickPosition,
                Func = x => { return x.AvgClickPosition; } 
            });
            newExportableCols.Add(new BwtTrafficColumnData()
            {
                Column = this.bwtColumnGroup.AvgImpressionPosition,
                Func = x => { return x.AvgImpressionPosition; }
            });

            this.UnboundExportableColumns.AddRange(newExportableCols);

            if (BwtTrafficColumnsHandler != null)
            {
                BwtTrafficColumnsHandler.HandlesColumns(newExportableCols);
            }
        }

        /// <summary>
        /// Fills metric cells at display time. Header cells (index -1) and grids whose controller
        /// has no UrlProvider are left to default formatting. The groups are tested in the order
        /// Search Analytics, Bwt, Mozscape, and the first group owning the column index handles the
        /// cell.
        /// </summary>
        private void dataGrid_CellFormatting(object? sender, DataGridViewCellFormattingEventArgs e)
        {
            int index = e.ColumnIndex;

            if (index == -1 || e.RowIndex == -1)
            {
                return;
            }

            if (controller.UrlProvider == null)
            {
                return;
            }

            if (saColumnGroup != null && (index == saColumnGroup.Clicks.Index || index == saColumnGroup.Impressions.Index
                || index == saColumnGroup.CTR.Index || index == saColumnGroup.Position.Index))
            {
                // The value is blanked and marked as formatted before the lookup, so a row whose
                // URL has no entry in the dictionary shows an empty cell instead of the bound
                // value.
                e.Value = string.Empty;
                e.FormattingApplied = true;

                var row = this.Rows[e.RowIndex];
                // The dictionary key is the URL that the provider encodes from the row's bound
                // item. It must match the keys the controller stored when the data was fetched.
                string url = controller.UrlProvider.GetItemUrlEncoded(row.DataBoundItem); 
                SearchAnalyticsRow saData;
                if (!controller.DicSearchAnalytics.TryGetValue(url, out saData))
                {
                    return;
                }

                // Each value is formatted with the column's own Format string and the current
                // culture. With Format "N0" under en-US, 1234 clicks show as "1,234".
                string format = this.Columns[index].DefaultCellStyle.Format;
                if (index == saColumnGroup.Clicks.Index)
                {
                    e.Value = saData.Clicks.ToString(format, CultureInfo.CurrentCulture);
                    return;
                }
                if (index == saColumnGroup.Impressions.Index)
                {
                    e.Value = saData.Impressions.ToString(format, CultureInfo.CurrentCulture);
                    return;
                }
                if (index == saColumnGroup.CTR.Index)
                {
                    e.Value = saData.CTR.ToString(format, CultureInfo.CurrentCulture);
                    return;
                }
                if (index == saColumnGroup.Position.Index)
                {
                    e.Value = saData.Position.ToString(format, CultureInfo.CurrentCulture);
                    return;
                }
            }
            else if (bwtColumnGroup != null && (index == bwtColumnGroup.Clicks.Index || index == bwtColumnGroup.Impressions.Index
                || index == bwtColumnGroup.CTR.Index || index == bwtColumnGroup.AvgClickPosition.Index || index == bwtColumnGroup.AvgImpressionPosition.Index))
            {
                e.Value = string.Empty;
                e.FormattingApplied = true;

                var row = this.Rows[e.RowIndex];
                string url = controller.UrlProvider.GetItemUrlEncoded(row.DataBoundItem);
                PageTrafficInfo bwtData;
                if (!controller.DicBwtTraffic.TryGetValue(url, out bwtData))
                {
                    return;
                }

                string format = this.Columns[index].DefaultCellStyle.Format;
                if (index == bwtColumnGroup.Clicks.Index)
                {
                    e.Value = bwtData.Clicks.ToString(format, CultureInfo.CurrentCulture);
                    return;
                }
                if (index == bwtColumnGroup.Impressions.Index)
                {
                    e.Value = bwtData.Impressions.ToString(format, CultureInfo.CurrentCulture);
                    return;
                }
                if (index == bwtColumnGroup.CTR.Index)
                {
                    e.Value = bwtData.CTR.ToString(format, CultureInfo.CurrentCulture);
                    return;
                }
                if (index == bwtColumnGroup.AvgClickPosition.Index)
                {
                    // AvgClickPosition is nullable, and a missing value shows as an empty cell
                    // instead of a formatted number.
                    e.Value = bwtData.AvgClickPosition.HasValue ? bwtData.AvgClickPosition.Value.ToString(format, CultureInfo.CurrentCulture) : string.Empty;
                    return;
                }
                if (index == bwtColumnGroup.AvgImpressionPosition.Index)
                {
                    e.Value = bwtData.AvgImpressionPosition.ToString(format, CultureInfo.CurrentCulture);
                    return;
                }
            }
            else if (mozColumnGroup != null && (index == mozColumnGroup.DomainAuthority.Index || index == mozColumnGroup.PageAuthority.Index
                || index == mozColumnGroup.Links.Index || index == mozColumnGroup.ExternalEquityLinks.Index))
            {
                // Same pattern as the two groups above, with the Mozscape dictionary keyed by the
                // same encoded URL.
                e.Value = string.Empty;
                e.FormattingApplied = true;

                var row = this.Rows[e.RowIndex];
                string url = controller.UrlProvider.GetItemUrlEncoded(row.DataBoundItem);
                UrlMetricsResponseRow mozData;
                if (!controller.DicMozscape.TryGetValue(url, out mozData))
                {
                    return;
                }

                string format = this.Columns[index].DefaultCellStyle.Format;
                if (index == mozColumnGroup.DomainAuthority.Index)
                {
                    e.Value = mozData.DomainAuthority.ToString(format, CultureInfo.CurrentCulture);
                    return;
                }
                if (index == mozColumnGroup.PageAuthority.Index)
                {
                    e.Value = mozData.PageAuthority.ToString(format, CultureInfo.CurrentCulture);
                    return;
                }
                if (index == mozColumnGroup.Links.Index)
                {
                    e.Value = mozData.Links.ToString(format, CultureInfo.CurrentCulture);
                    return;
                }
                if (index == mozColumnGroup.ExternalEquityLinks.Index)
                {
                    e.Value = mozData.ExternalEquityLinks.ToString(format, CultureInfo.CurrentCulture);
                    return;
                }
            }
        }

        public void AddMozscapeData()
        {
            controller.AddMozscapeData();
        }

        /// <summary>
        /// Invalidate only queues a repaint. Refresh, below, also redraws immediately.
        /// </summary>
        void IDataGridViewExView.DoInvalidate()
        {
            Invalidate();
        }

        void IDataGridViewExView.DoRefresh()
        {
            Refresh();
        }

        /// <summary>
        /// Same rules as the Search Analytics version: four entries, appended only when none
        /// already matches the DomainAuthority column, and handed to the handler only for new
        /// columns. The list is typed as MozscapeColumnData because HandleMozscapeColumns receives
        /// it directly.
        /// </summary>
        void IDataGridViewExView.AddMozColumnsToUnboundExportableList(bool mozColumnsAlreadyThere)
        {
            var newExportableCols = new List<MozscapeColumnData>();
            newExportableCols.Add(new MozscapeColumnData()
            {
                Column = mozColumnGroup!.DomainAuthority,
                Func = x => { return x.DomainAuthority; }
            });
            newExportableCols.Add(new MozscapeColumnData()
            {
                Column = mozColumnGroup.PageAuthority,
                Func = x => { return x.PageAuthority; }
            });
            newExportableCols.Add(new MozscapeColumnData()
            {
                Column = mozColumnGroup.Links,
                Func = x => { return x.Links; }
            });
            newExportableCols.Add(new MozscapeColumnData()
            {
                Column = mozColumnGroup.ExternalEquityLinks,
                Func = x => { return x.ExternalEquityLinks; }
            });

            if (this.UnboundExportableColumns.Find(x => x.MatchesColumn(mozColumnGroup.DomainAuthority)) == null)
            {
                this.UnboundExportableColumns.AddRange(newExportableCols);
            }

            if (!mozColumnsAlreadyThere && MozscapeColumnsHandler != null)
            {
                MozscapeColumnsHandler.HandleMozscapeColumns(newExportableCols);
            }
        }

        /// <summary>
        /// Creates the Mozscape group and appends DomainAuthority, PageAuthority, Links and
        /// ExternalEquityLinks. The field is overwritten on each call.
        /// </summary>
        void IDataGridViewExView.AddMozscapeColumns()
        {
            mozColumnGroup = MozColumnGroupW.CreateMozscapeColumns(this);
            Columns.Add(mozColumnGroup.DomainAuthority);
            Columns.Add(mozColumnGroup.PageAuthority);
            Columns.Add(mozColumnGroup.Links);
            Columns.Add(mozColumnGroup.ExternalEquityLinks);
        }

        /// <summary>
        /// Shows a block-style bar with percentage and extra details that the user may stop.
        /// Stopping reaches the controller through PrgBarWait_Stopped.
        /// </summary>
        void IDataGridViewExView.ShowProgressStoppableProcess()
        {
            prgBarWait.SetProgressStyle(SplitProgressController.ProgressStyle.Blocks);
            prgBarWait.CanStopProcessing = true;
            prgBarWait.CenterInParent();
            prgBarWait.BringToFront();
            prgBarWait.ShowPercentageOnly = false;
            prgBarWait.Show();
        }

        /// <summary>
        /// Passes MozUtilsUI.GetMozCredentialsFromForm as the delegate the auth controller uses,
        /// with this grid as owner.
        /// </summary>
        MozCredentialsHolder? IDataGridViewExView.GetMozCredentials()
        {
            MozUtilsUI.GetMozCredentialsFromFormDelegate mozCredentialsFromFormDelegate = MozUtilsUI.GetMozCredentialsFromForm;
            return MozscapeAuthFormController.GetMozCredentials(this, mozCredentialsFromFormDelegate);
        }

        bool IDataGridViewExView.AreMozColumnsAlreadyThere()
        {
            return this.mozColumnGroup != null;
        }

        SplitProgressController IDataGridViewExView.GetProgressBar()
        {
            return this.prgBarWait.Controller;
        }

        /// <summary>
        /// Returns null when DataSource is unset or is not an IList.
        /// </summary>
        IList? IDataGridViewExView.GetAllItems()
        {
            var items = this.DataSource as IList;
            return items;
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataGridViewExController Controller
        {
            get { return controller; }
        }

        /// <summary>
        /// Returns 0 when nothing is bound. A DataSource that is set but is not an IList makes the
        /// cast throw.
        /// </summary>
        public int GetNumRows()
        {
            if (DataSource == null)
            {
                return 0;
            }
            return ((IList)DataSource).Count;
        }

        /// <summary>
        /// Hard cast: DataSource must be set and implement ICollection&lt;T&gt; for the requested
        /// T, or this throws.
        /// </summary>
        public ICollection<T> GetRows<T>()
        {
            return (ICollection<T>)DataSource!;
        }

        /// <summary>
        /// Each message box goes through TheApp.Instance.ShowMessageBox as a lambda and is owned by
        /// this grid. The four variants differ only in icon.
        /// </summary>
        public void ShowInformationMessageBox(string title, string message)
        {
            TheApp.Instance.ShowMessageBox(() =>
            {
                return MessageBox.Show(this, message, title, MessageBoxButtons.OK, MessageBoxIcon.Information);
            });
        }

        public void ShowWarningMessageBox(string title, string message)
        {
            TheApp.Instance.ShowMessageBox(() =>
            {
                return MessageBox.Show(this, message, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            });
        }

        public void ShowHandMessageBox(string title, string message)
        {
            TheApp.Instance.ShowMessageBox(() =>
            {
                return MessageBox.Show(this, message, title, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            });
        }

        /// <summary>
        /// Uses the Hand icon, the same as ShowHandMessageBox; in WinForms, MessageBoxIcon.Error
        /// and Hand have the same value.
        /// </summary>
        public void ShowErrorMessageBox(string title, string message)
        {
            TheApp.Instance.ShowMessageBox(() =>
            {
                return MessageBox.Show(this, message, title, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            });
        }

        /// <summary>
        /// The lambda stores the result in the captured local. Only an explicit Yes returns true;
        /// No, or a lambda that never runs and leaves None, returns false.
        /// </summary>
        public bool ShowYesNoMessageBox(string title, string message)
        {
            var dialogResult = DialogResult.None;
            TheApp.Instance.ShowMessageBox(() =>
            {
                return dialogResult = MessageBox.Show(this, message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            });
            if (DialogResult.Yes == dialogResult)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Delegates to CommonUIHelper and returns its result unchanged.
        /// </summary>
        public string? OpenSaveDialog(ExportParams exportParams)
        {
            return CommonUIHelper.OpenSaveDialog(exportParams);
        }

        /// <summary>
        /// Reports the runtime type of the first bound item, which may be a subtype of the list's
        /// declared element type. DataSource must be a non-empty IList, because an empty list has
        /// no element 0.
        /// </summary>
        public Type GetElementType()
        {
            IList list = (IList)this.DataSource!;
            var fe = list[0]!;
            return fe.GetType();
        }
    }
}
