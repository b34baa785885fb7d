/*
 * Wraps an Eto GridView in a panel that overlays a centred progress bar and offers a context menu
 * for picking columns, searching, exporting and adding Search Analytics, Bing and Moz data. Most
 * grid members and events pass straight through to the inner grid, while export and data-add work
 * is handed to a DataGridViewExController created at the end of the constructor. Data is bound
 * with SortableBind as a FilterCollection<T>, and the typed helpers (insert, remove, add, sort,
 * row lookup) expect that same T. Columns registered through AddPickColumn fill a shared
 * column-info dictionary that drives visibility, export and default sorting. The controller calls
 * back through the explicit IDataGridViewExView members for dialogs, progress display and column
 * groups.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Eto.Drawing;
using Eto.Forms;
using GridColumn = Eto.Forms.GridColumn;
using BrameVel.BL.BWT;
using BrameVel.BL.GWT;
using BrameVel.BL.Mozscape;
using BrameVel.EtoFormGui.Controls.DataGridViewEx;
using BrameVel.EtoFormGui.Controls.DataGridViewEx.BwtSearchTraffic;
using BrameVel.EtoFormGui.Controls.DataGridViewEx.Mozscape;
using BrameVel.EtoFormGui.Controls.DataGridViewEx.SearchAnalytics;
using BrameVel.EtoFormGui.Forms;
using BrameVel.EtoFormGui.FrameworkForms;
using BrameVel.EtoFormGui.Helpers;
using BrameVel.WinFormGui;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Controls.DataGridViewExStuff;
using BrameVel.WinFormGui.Controls.DataGridViewExStuff.Mozscape;
using BrameVel.WinFormGui.EditionMediators;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Resources;
using BwtSearchTrafficSettingsForm = BrameVel.EtoFormGui.Forms.BwtSearchTrafficSettingsForm;
using GwtOAuthForm = BrameVel.EtoFormGui.Forms.GwtOAuthForm;

namespace BrameVel.EtoFormGui.Controls.DataGridViewEx
{
	public class DataGridViewExView : Panel, IDataGridViewExView, IEmptyControlC2A
	{
		/// <summary>
		/// Handlers are attached to and detached from the inner grid itself, so this view keeps no
		/// list of its own; the same holds for the other forwarded events below.
		/// </summary>
		public event EventHandler<GridCellFormatEventArgs> CellFormatting
		{
			add
			{
				this.grid.CellFormatting += value;
			}
			remove
			{
				this.grid.CellFormatting -= value;
			}
		}

		public event EventHandler<GridViewCellEventArgs> CellEdited
		{
			add
			{
				this.grid.CellEdited += value;
			}
			remove
			{
				this.grid.CellEdited -= value;
			}
		}

		public event EventHandler<GridCellMouseEventArgs> CellClick
		{
			add
			{
				this.grid.CellClick += value;
			}
			remove
			{
				this.grid.CellClick -= value;
			}
		}

		public event EventHandler<MouseEventArgs> MouseDown
		{
			add
			{
				this.grid.MouseDown += value;
			}
			remove
			{
				this.grid.MouseDown -= value;
			}
		}

		public event EventHandler<GridCellMouseEventArgs> CellDoubleClick
		{
			add
			{
				this.grid.CellDoubleClick += value;
			}
			remove
			{
				this.grid.CellDoubleClick -= value;
			}
		}

		public event EventHandler<MouseEventArgs> MouseDoubleClick
		{
			add
			{
				this.grid.MouseDoubleClick += value;
			}
			remove
			{
				this.grid.MouseDoubleClick -= value;
			}
		}

		public event EventHandler<EventArgs> SelectionChanged
		{
			add
			{
				this.grid.SelectionChanged += value;
			}
			remove
			{
				this.grid.SelectionChanged -= value;
			}
		}

		public IEnumerable<object> DataStore
		{
			get
			{
				return this.grid.DataStore;
			}
			set
			{
				this.grid.DataStore = value;
			}
		}

		/// <summary>
		/// Setting the store to null empties the grid; afterwards GetNumRows returns 0 and
		/// GetElementType returns null.
		/// </summary>
		public void ClearModel()
		{
			this.grid.DataStore = null;
		}

		public void ReloadData(int row)
		{
			this.grid.ReloadData(row);
		}

		public bool ShowHeader
		{
			get
			{
				return this.grid.ShowHeader;
			}
			set
			{
				this.grid.ShowHeader = value;
			}
		}

		public void SelectRow(int row)
		{
			this.grid.SelectRow(row);
		}

		public void ScrollToRow(int row)
		{
			this.grid.ScrollToRow(row);
		}

		public void BeginEdit(int row, int column)
		{
			this.grid.BeginEdit(row, column);
		}

		public void CommitEdit()
		{
			this.grid.CommitEdit();
		}

		public GridColumnCollection Columns
		{
			get
			{
				return this.grid.Columns;
			}
		}

		public BorderType Border
		{
			get
			{
				return this.grid.Border;
			}
			set
			{
				this.grid.Border = value;
			}
		}

		public object SelectedItem
		{
			get
			{
				return this.grid.SelectedItem;
			}
		}

		public GridCell GetCellAt(PointF location)
		{
			return this.grid.GetCellAt(location);
		}

		public int SelectedRow
		{
			get
			{
				return this.grid.SelectedRow;
			}
		}

		/// <summary>
		/// Order matters: fields and pbSize are set before InitializeComponent, which places the
		/// grid and sizes the progress bar; the menu items must exist before the edition and
		/// language handlers are called by hand to set their initial enabled state and text; the
		/// controller is created last.
		/// </summary>
		public DataGridViewExView()
		{
			this.grid = new GridView();
			this.colTransformer = new Dictionary<GridColumn, IColumnInfo>();
			this.pickColumns = new List<PickColumnMenuItem>();
			this.UnboundExportableColumns = new List<IUnboundColumnData>();
			this.ShowPickColumns = true;
			this.pbSize = new Size(300, 24);
			this.InitializeComponent();
			this.CreateContextMenuItems();
			this.grid.MouseMove += this.grid_MouseMove;
			this.grid.MouseDown += this.Grid_MouseDown;
			this.grid.MouseUp += this.Grid_MouseUp;
			this.grid.ColumnHeaderClick += this.DataGridViewExView_ColumnHeaderClick;
			this.prgBarWait.Stopped += this.prgBarWait_Stopped;
			TheApp.Instance.EditionChanged += this.Instance_EditionChanged;
			TheApp.Instance.LanguageChanged += this.Instance_LanguageChanged;
			// The handlers are run once here so the menu reflects the current edition and language
			// without waiting for the first change event.
			this.Instance_EditionChanged(this, EventArgs.Empty);
			this.Instance_LanguageChanged(this, EventArgs.Empty);
			this.controller = new DataGridViewExController(this);
		}

		/// <summary>
		/// Only the two application-wide subscriptions are removed here, since TheApp.Instance
		/// outlives this view and would otherwise keep it referenced.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			TheApp.Instance.EditionChanged -= this.Instance_EditionChanged;
			TheApp.Instance.LanguageChanged -= this.Instance_LanguageChanged;
			base.Dispose(disposing);
		}

		/// <summary>
		/// Maps each grid column added through AddPickColumn to its ColumnInfo (value type, export
		/// function, alignment, initial selection); read by InitialColumnVisibility and handed to
		/// the column set wrapper.
		/// </summary>
		Dictionary<GridColumn, IColumnInfo> colTransformer;
		internal Dictionary<GridColumn, IColumnInfo> ColTransformer { get { return this.colTransformer; } }


		ExportContext context;

		/// <summary>
		/// Write-only; the value is passed to the controller, which uses it for export.
		/// </summary>
		public ExportContext Context
		{
			set
			{
				this.controller.Context = value;
			}
		}

		/// <summary>
		/// Created on the first AddPickColumn call and typed by that call's T; null until a column
		/// has been added.
		/// </summary>
		IColumnSetWrapper columnSetWrapper;
		public IColumnSetWrapper GetColumnSet()
		{
			return this.columnSetWrapper;
		}

		public bool ShowPickColumns { get; set; }

		public void UseAlternatingRowColors()
		{
			this.grid.Style = "alt";
		}


		public ISaColumnGroupBuilder SaColumnGroupBuilder
		{
			get;
			set;
		}

		ISaColumnGroup saColumnGroup;


		public IBwtColumnGroupBuilder BwtColumnGroupBuilder
		{
			get;
			set;
		}

		IBwtColumnGroup bwtColumnGroup;


		public IMozColumnGroupBuilder MozColumnGroupBuilder
		{
			get;
			set;
		}

		IMozColumnGroup mozColumnGroup;


		/// <summary>
		/// Expects the store bound by SortableBind with the same T; the new item goes to the top of
		/// the collection.
		/// </summary>
		public void InsertItem<T>(T item)
		{
			var items = this.grid.DataStore as FilterCollection<T>;
			items.Insert(0, item);
		}

		public void RemoveItem<T>(T item)
		{
			var items = this.grid.DataStore as FilterCollection<T>;
			items.Remove(item);
		}


		List<PickColumnMenuItem> pickColumns;


		/// <summary>
		/// Shows the header tooltip of the column under the pointer by rebuilding column positions
		/// from widths. Any Y above 22 px is treated as below the header and clears the tooltip.
		/// Visible columns are laid out from x = 1 with 4 px between them: widths 100 and 80 give
		/// the first column x up to 101 and the second 105 to 185. A pointer in a gap goes to the
		/// next column, and past the last column no tooltip is shown.
		/// </summary>
		private void grid_MouseMove(object sender, MouseEventArgs e)
		{
			if (e.Location.Y > 22)
			{
				this.grid.ToolTip = null;
				return;
			}

			int x = 1;
			GridColumnEx column = null;

			foreach (var c in this.grid.Columns)
			{
				if (!c.Visible)
				{
					continue;
				}

				if (x + c.Width >= e.Location.X)
				{
					column = c as GridColumnEx;
					break;
				}

				x += c.Width + 4;
			}

			this.grid.ToolTip = column == null ? null : column.ToolTip;
		}

		/// <summary>
		/// Forwards the progress bar's stop so the controller can end its running process.
		/// </summary>
		private void prgBarWait_Stopped(object sender, EventArgs e)
		{
			this.controller.PrgBarWait_Stopped();
		}

		Size pbSize;
		ContextMenu contextMenu;
		PixelLayout pl;
		SplitProgress prgBarWait;
		GridView grid;
		/// <summary>
		/// Places the grid and the progress bar at the same origin of a PixelLayout so the bar
		/// draws over the grid. On each resize the grid fills the layout and the bar is centred: an
		/// 800x600 layout with the 300x24 bar puts it at (250, 288). A width of -1 is skipped as
		/// the layout is not yet sized.
		/// </summary>
		void InitializeComponent()
		{
			this.pl = new PixelLayout();

			this.prgBarWait = new SplitProgress
			{
				ShowPercentageOnly = true,
				Visible = false,
				Size = pbSize,
				CanStopProcessing = false,
			};

			this.pl.Add(this.grid, new Point(0, 0));
			this.pl.Add(this.prgBarWait, new Point(0, 0));

			this.Content = this.pl;

			this.pl.SizeChanged += (sender, e) =>
			{
				if (this.pl.Width == -1)
				{
					return;
				}

				this.grid.Size = new Size(this.pl.Width, this.pl.Height);
				this.pl.Move(this.prgBarWait, new Point((this.pl.Width - pbSize.Width) / 2, (this.pl.Height - pbSize.Height) / 2));
			};
		}

		/// <summary>
		/// The view does not know the row type at compile time, so it walks up the store's type
		/// hierarchy to the first generic type (for example FilterCollection&lt;T&gt;), takes its
		/// first type argument and calls SortCollection&lt;T&gt; through reflection. A store must
		/// be bound, since its runtime type is read.
		/// </summary>
		private void DataGridViewExView_ColumnHeaderClick(object sender, GridColumnEventArgs e)
		{
			if (!e.Column.Sortable)
			{
				return;
			}

			var t = this.grid.DataStore.GetType();

			while (!t.IsGenericType)
			{
				t = t.BaseType;
			}

			var genericArguments = t.GetGenericArguments();
			t = genericArguments.FirstOrDefault();

			typeof(DataGridViewExView).GetMethod("SortCollection", BindingFlags.Instance | BindingFlags.NonPublic)
				.MakeGenericMethod(new Type[] { t })
				.Invoke(this, new object[] { e });
		}

		/// <summary>
		/// Columns that are not GridColumnEx&lt;T&gt; are left unsorted. A column whose direction
		/// is not Descendent sorts descending first, so repeated clicks alternate descending,
		/// ascending, descending, each time replacing the collection's Sort comparison.
		/// </summary>
		void SortCollection<T>(GridColumnEventArgs e)
		{
			var c = e.Column as GridColumnEx<T>;

			if (c == null)
			{
				return;
			}

			var items = this.grid.DataStore as FilterCollection<T>;

			if (c.Direction != GridColumnEx<T>.SortDirection.Descendent)
			{
				items.Sort = c.SortDesc;
				c.Direction = GridColumnEx<T>.SortDirection.Descendent;
			}
			else
			{
				items.Sort = c.SortAsc;
				c.Direction = GridColumnEx<T>.SortDirection.Ascendent;
			}
		}

		public DataGridViewExController Controller
		{
			get
			{
				return this.controller;
			}
		}

		DataGridViewExController controller;

		/// <summary>
		/// Raised by outside code, such as a column picker, after it changes which columns are
		/// visible.
		/// </summary>
		public void FireColumnVisibilityChanged()
		{
			if (this.ColumnVisibilityChanged != null)
			{
				this.ColumnVisibilityChanged(this, EventArgs.Empty);
			}
		}

		public EventHandler<EventArgs> ColumnVisibilityChanged;
		public List<PickColumnMenuItem> PickColumns
		{
			get
			{
				return this.pickColumns;
			}
		}


		public String GwtPreferredSiteProperty
		{
			get;
			set;
		}

		public List<IUnboundColumnData> UnboundExportableColumns { get; private set; }


		/// <summary>
		/// Selects the row under the pointer on any button press, so a following right-click menu
		/// acts on that row; RowIndex -1 means the press was outside the rows and selection is left
		/// unchanged.
		/// </summary>
		private void Grid_MouseDown(object sender, MouseEventArgs e)
		{
			var index2 = this.grid.GetCellAt(e.Location).RowIndex;

			if (index2 == -1)
			{
				return;
			}

			this.grid.SelectRow(index2);
		}

		/// <summary>
		/// Only the alternate (right) button is handled; a context menu is shown if one is
		/// assigned, otherwise RightMouseButtonClicked lets the owner show its own.
		/// </summary>
		private void Grid_MouseUp(object sender, MouseEventArgs e)
		{
			var mouseButton = (int) e.Buttons;

			if (mouseButton != (int) MouseButtons.Alternate)
			{
				return;
			}

			if (this.contextMenu != null)
			{
				this.contextMenu.Show(this);
				return;
			}
			else
			{
				this.OnRightMouseButtonClicked(this);
			}
		}

		/// <summary>
		/// The store is replaced on the UI thread through SuperSafeSend; the context then goes to
		/// the controller. Passing no context sends null to it.
		/// </summary>
		public void SortableBind<T>(IEnumerable<T> list, ExportContext context = null) where T : class
		{
			SafeEtoGui.SuperSafeSend(() => {
				this.grid.DataStore = new FilterCollection<T>(list);
			}, false);

			this.Context = context;
		}

		/// <summary>
		/// On Mac the add is posted and runs later, elsewhere it is sent; if the store is not a
		/// FilterCollection&lt;T&gt; the item is dropped without error.
		/// </summary>
		public void AddItem<T>(T item)
		{
			Action action = () => {
				var items = this.grid.DataStore as FilterCollection<T>;
				if (items != null)
				{
					items.Add(item);
				}
			};
			if (this.Platform.IsMac)
			{
				SafeEtoGui.SafePost(action);
			}
			else
			{
				SafeEtoGui.SafeSend(action, false);
			}
		}


		Bitmap bmpPickColumns; Bitmap bmpFindValueInGrid; 
		Bitmap bmpExportToExcel; Bitmap bmpExportToCvs; 
		Bitmap bmpAddGSearchAnalyticsData; 
		Bitmap bmpAddBwtData; Bitmap bmpAddMozscapeData; 
		ButtonMenuItem miPickColumns; ButtonMenuItem miFindValueInGrid;
		ButtonMenuItem miExportToExcel; ButtonMenuItem miExportToCvs;
		ButtonMenuItem miAddGSearchAnalyticsData;
		ButtonMenuItem miAddBwtData; ButtonMenuItem miAddMozscapeData;
		Command cmdPickColumns; Command cmdFindValueInGrid;
		Command cmdExportToExcel; Command cmdExportToCvs;
		Command cmdAddGSearchAnalyticsData;
		Command cmdAddBwtData; Command cmdAddMozscapeData;
		/// <summary>
		/// Builds the bitmaps, commands and menu items once per view; the labels set here are
		/// replaced by localized text in Instance_LanguageChanged. The find-in-grid image is
		/// converted from a WinForms resource, the others load from embedded Eto resources.
		/// </summary>
		void CreateContextMenuItems()
		{
			this.bmpPickColumns = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_add_remove_columns.png", (Assembly)null);
			this.bmpFindValueInGrid = new Bitmap(ResourceImageHelper.ImageToByteArray(BrameVel.WinFormGui.Properties.Resources.find_in_grid));
			this.bmpExportToExcel = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Export2Excel.png", (Assembly)null);
			this.bmpExportToCvs = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Export2CSV.png", (Assembly)null);
			this.bmpAddGSearchAnalyticsData = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_gwt-search-analytics.png", (Assembly)null);
			this.bmpAddBwtData = Bitmap.FromResource("BrameVel.EtoFormGui.Images.bwt16.png", (Assembly)null);
			this.bmpAddMozscapeData = Bitmap.FromResource("BrameVel.EtoFormGui.Images.mozscape16.png", (Assembly)null);

			this.cmdPickColumns = new Command { MenuText = "Pick Columns..." };
			this.cmdFindValueInGrid = new Command { MenuText = "Find value in grid..." };
			this.cmdExportToExcel = new Command { MenuText = "Export to Excel..." };
			this.cmdExportToCvs = new Command { MenuText = "Export to CSV..." };
			this.cmdAddGSearchAnalyticsData = new Command { MenuText = "Add Google \"Search Analytics\" data..." };
			this.cmdAddBwtData = new Command { MenuText = "Add data from \"Bing\"..." };
			this.cmdAddMozscapeData = new Command { MenuText = "Add data from \"Moz\"..." };
			this.cmdPickColumns.Executed += (sender, e) => EtoApp.Instance.ShowGridColumnsPicker(this);
			this.cmdExportToExcel.Executed += (sender, e) => this.controller.ExportToExcel();
			this.cmdExportToCvs.Executed += (sender, e) => this.controller.ExportToCsv();
			this.cmdAddGSearchAnalyticsData.Executed += (sender, e) => this.controller.AddGSearchAnalyticsData();
			this.cmdAddBwtData.Executed += (sender, e) => this.controller.AddBwtData();
			this.cmdAddMozscapeData.Executed += (sender, e) => this.controller.AddMozscapeData();
			this.cmdFindValueInGrid.Executed += (sender, e) => this.ShowFindInGridDialog();

			this.miPickColumns =
				new ButtonMenuItem { Image = this.bmpPickColumns, Command = cmdPickColumns };

			this.miFindValueInGrid =
				new ButtonMenuItem { Image = this.bmpFindValueInGrid, Command = cmdFindValueInGrid };

			this.miExportToExcel =
					new ButtonMenuItem { Image = this.bmpExportToExcel, Command = cmdExportToExcel };

			this.miExportToCvs =
					new ButtonMenuItem { Image = this.bmpExportToCvs, Command = cmdExportToCvs };

			this.miAddGSearchAnalyticsData =
				new ButtonMenuItem { Image = this.bmpAddGSearchAnalyticsData, Command = cmdAddGSearchAnalyticsData };

			this.miAddBwtData =
				new ButtonMenuItem { Image = this.bmpAddBwtData, Command = cmdAddBwtData };

			this.miAddMozscapeData =
				new ButtonMenuItem { Image = this.bmpAddMozscapeData, Command = cmdAddMozscapeData };
		}

		/// <summary>
		/// Returns a fresh list each call, with null entries placed between groups. Pick Columns
		/// appears only when ShowPickColumns is true, and the three add-data items only when the
		/// controller has a UrlProvider.
		/// </summary>
		public List<MenuItem> GetContextMenuItems()
		{
			var items = new List<MenuItem>();

			if (this.ShowPickColumns)
			{
				items.Add(this.miPickColumns);
			}

			items.Add(this.miFindValueInGrid);
			items.Add(null);

			items.Add(this.miExportToExcel);
			items.Add(this.miExportToCvs);

			if (this.controller.UrlProvider != null)
			{
				items.Add(null);
				items.Add(this.miAddGSearchAnalyticsData);
				items.Add(this.miAddBwtData);
				items.Add(this.miAddMozscapeData);
			}

			return items;
		}

		/// <summary>
		/// Enables each add-data menu item according to what the current edition allows.
		/// </summary>
		private void Instance_EditionChanged(object sender, EventArgs e)
		{
			var em = IocContainer.GetEditionMediator();

			this.miAddGSearchAnalyticsData.Enabled = em.CanAddGSearchAnalyticsData;
			this.miAddBwtData.Enabled = em.CanAddBwtSearchTrafficData;
			this.miAddMozscapeData.Enabled = em.CanAddMozscapeData;
		}

		/// <summary>
		/// Both the menu item and its command get the localized text with a trailing ellipsis; the
		/// pick-columns item only gets its text and no ellipsis.
		/// </summary>
		private void Instance_LanguageChanged(object sender, EventArgs e)
		{
			this.miPickColumns.Text = Strings.PickColumns;
			this.miFindValueInGrid.Text = this.cmdFindValueInGrid.MenuText = string.Format("{0}...", Strings.FindValueInGrid);
			this.miExportToExcel.Text = this.cmdExportToExcel.MenuText = string.Format("{0}...", Strings.ExportToExcel);
			this.miExportToCvs.Text = this.cmdExportToCvs.MenuText = string.Format("{0}...", Strings.ExportToCSV);
			this.miAddGSearchAnalyticsData.Text = this.cmdAddGSearchAnalyticsData.MenuText = string.Format("{0}...", Strings.AddGSearchAnalyticsData);
			this.miAddBwtData.Text = this.cmdAddBwtData.MenuText = string.Format("{0}...", Strings.AddBwtSearchTrafficData);
			this.miAddMozscapeData.Text = this.cmdAddMozscapeData.MenuText = string.Format("{0}...", Strings.AddMozscapeData);
		}

		/// <summary>
		/// Registers one column: adds it to the grid, records its ColumnInfo (value type defaults
		/// to string, initial selection passed twice), sets its visibility from selected and adds a
		/// matching picker entry. A sortable GridColumnEx&lt;T&gt; that has no comparisons yet gets
		/// them from the export function, with descending being the ascending result negated.
		/// </summary>
		public void AddPickColumn<T>(GridColumnEx column, Type resourceClass, bool hasHeader, bool hasTooltip,
			bool selected, Func<T, object> exportFunc, Type colType = null, 
			bool bounded = true, TextAlignment? align = null)
		{
			this.grid.Columns.Add(column);
			this.colTransformer[column] = new ColumnInfo<T>(colType ?? typeof(string), exportFunc, bounded, align, selected, 
				selected);
			column.Visible = selected;

			var pickColumn = new PickColumnMenuItem(column, resourceClass, column.Name,
					hasHeader, hasTooltip, selected);
			this.pickColumns.Add(pickColumn);

			if (this.columnSetWrapper == null)
			{
				this.columnSetWrapper = new ColumnSetWrapperEtoForms<T>(this.grid, this.colTransformer);
			}

			var uCol = column as GridColumnEx<T>;

			if (uCol != null && column.Sortable && uCol.SortAsc == null && uCol.SortDesc == null)
			{
				Comparison<T> asc = (a, b) => GetComparerValue(exportFunc, a, b);

				Comparison<T> desc = (a, b) => GetComparerValue(exportFunc, a, b) * -1;

				uCol.SortAsc = asc;
				uCol.SortDesc = desc;
			}
		}

		/// <summary>
		/// Removes only the first picker entry for the column and returns at once, which also
		/// avoids changing the list while it is being enumerated; the column stays in the grid and
		/// in the column-info dictionary.
		/// </summary>
		public void RemovePickColumn(GridColumnEx column)
		{
			foreach (var pColumn in this.pickColumns)
			{
				if (pColumn.Column == column)
				{
					this.pickColumns.Remove(pColumn);
					return;
				}
			}
		}


		/// <summary>
		/// Orders rows by their export values with nulls first, for rows and for values. Values of
		/// different runtime types throw. An IComparable value uses CompareTo, so boxed 3 and 5
		/// give a negative result; the equality test before it compares references, so equal boxed
		/// numbers still reach CompareTo. Uri values compare by string, and any other type counts
		/// as equal.
		/// </summary>
		private static int GetComparerValue<T>(Func<T, object> exportFunc, T a, T b)
		{
			if (ReferenceEquals(a, b))
			{
				return 0;
			}

			if (a == null)
			{
				return -1;
			}

			if (b == null)
			{
				return 1;
			}

			var ao = exportFunc(a);
			var bo = exportFunc(b);

			if (ao == bo)
			{
				return 0;
			}

			if (ao == null)
			{
				return -1;
			}

			if (bo == null)
			{
				return 1;
			}

			var at = ao.GetType();
			var bt = bo.GetType();

			if (at != bt)
			{
				throw new Exception("Not sure, one could be derived from the other");
			}

			if (at.IsEnum)
			{
				at = Enum.GetUnderlyingType(at);
			}

			var acmp = ao as IComparable;

			if (acmp != null)
			{
				return acmp.CompareTo(bo);
			}

			if (at == typeof(Uri))
			{
				return ((Uri) ao).ToString().CompareTo(((Uri) bo).ToString());
			}

			return 0;
		}


		/// <summary>
		/// Columns not registered through AddPickColumn report false.
		/// </summary>
		public bool InitialColumnVisibility(GridColumn column)
		{
			if (!this.colTransformer.ContainsKey(column))
			{
				return false;
			}

			return this.colTransformer[column].InitiallySelected;
		}


		/// <summary>
		/// Always returns null.
		/// </summary>
		public IColumnExporter<T> CreateUnboundedColumnExporter<T>(IUnboundColumnData unboundColumnData)
		{
			return null;
		}

		/// <summary>
		/// Expects a ColumnWrapperEtoForms&lt;T&gt;; any other wrapper makes the cast throw.
		/// </summary>
		public IColumnExporter<T> CreateBoundedColumnExporter<T>(IColumnWrapper col)
		{
			var gridColumn = (GridColumn) col.NativeColumn;

			var colInfo = ((ColumnWrapperEtoForms<T>) col).ColInfo;

			return new ColumnExporter<T>(gridColumn, colInfo.ColFunc)
			{
				ColType = col.ItsType,
				ColAlignment = colInfo.ColAlignment,
			};
		}


		public IntPtr GetFormHandle()
		{
			return this.NativeHandle;
		}

		/// <summary>
		/// Count() walks the store, so this costs a full enumeration on each call.
		/// </summary>
		public int GetNumRows()
		{
			if (this.grid.DataStore == null)
			{
				return 0;
			}

			return this.grid.DataStore.Count();
		}

		public ICollection<T> GetRows<T>()
		{
			return this.grid.DataStore as ICollection<T>;
		}

		public T GetSelectedItem<T>()
		{
			return (T)this.grid.SelectedItem;
		}

		/// <summary>
		/// Returns the position within the FilterCollection&lt;T&gt; bound by SortableBind.
		/// </summary>
		public int GetRowIndex<T>(T item) where T : class
		{
			var items = this.grid.DataStore as FilterCollection<T>;
			return items.IndexOf(item);
		}

		/// <summary>
		/// Matches by text: the ToString of item is compared with the ToString of func applied to
		/// each row, and the first matching index is returned. Each ElementAt restarts enumeration,
		/// so cost grows with the square of the row count on stores that are not indexed lists.
		/// </summary>
		public int GetRowIndex<T>(object item, Func<T, object> func) where T : class
		{
			var items = this.grid.DataStore as IEnumerable<T>;
			if (items == null)
			{
				return -1;
			}

			var numRows = this.GetNumRows();
			for (var i = 0; i < numRows; i++)
			{
				var currentItem = func(items.ElementAt(i));
				var itemString = currentItem == null ? null : currentItem.ToString();
				if (item.ToString() == itemString)
				{
					return i;
				}
			}

			return -1;
		}

		/// <summary>
		/// Out-of-range indexes and stores that are not ICollection&lt;T&gt; yield null instead of
		/// throwing.
		/// </summary>
		public T GetRow<T>(int index) where T : class
		{
			var items = this.grid.DataStore as ICollection<T>;
			if (items == null || index < 0 || index >= items.Count)
			{
				return null;
			}

			return items.ElementAt(index);
		}


		public void ShowInformationMessageBox(string title, string message)
		{
			EtoApp.Instance.ShowMessageBox(() => {
				return MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxType.Information);
			});
		}

		public void ShowWarningMessageBox(string title, string message)
		{
			EtoApp.Instance.ShowMessageBox(() => {
				return MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxType.Warning);
			});
		}

		/// <summary>
		/// A hand message is shown as a warning box.
		/// </summary>
		public void ShowHandMessageBox(string title, string message)
		{
			ShowWarningMessageBox(title, message);
		}

		public void ShowErrorMessageBox(string title, string message)
		{
			EtoApp.Instance.ShowMessageBox(() => {
				return MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxType.Error);
			});
		}

		/// <summary>
		/// The answer is captured inside the lambda and read after ShowMessageBox returns; if the
		/// lambda has not run by then the result stays None and false is returned.
		/// </summary>
		public bool ShowYesNoMessageBox(string title, string message)
		{
			DialogResult dialogResult = DialogResult.None;
			EtoApp.Instance.ShowMessageBox(() => {
				return dialogResult = MessageBox.Show(message, title, MessageBoxButtons.YesNo,
					MessageBoxType.Question, MessageBoxDefaultButton.Default);
			});

			if (DialogResult.Yes == dialogResult)
			{
				return true;
			}

			return false;
		}

		public string OpenSaveDialog(ExportParams exportParams)
		{
			return CommonUIHelper.OpenSaveDialog(exportParams);
		}

		/// <summary>
		/// Reports the runtime type of the first row, so a bound store needs at least one item.
		/// </summary>
		public Type GetElementType()
		{
			if (this.grid.DataStore == null)
			{
				return null;
			}

			return this.grid.DataStore.First().GetType();
		}


		public event EventHandler RightMouseButtonClicked;

		public void OnRightMouseButtonClicked(object sender)
		{
			if (this.RightMouseButtonClicked != null)
			{
				this.RightMouseButtonClicked(sender, EventArgs.Empty);
			}
		}


		/// <summary>
		/// Searches visible text cells for searchText, starting from the cell after (lastRowIndex,
		/// lastColumnIdx) and moving by GetNextCellCoords, wrapping past either end. When the walk
		/// reaches the start cell again, loopedAround is set, that cell is still tested, and the
		/// loop then ends, so every cell is checked at most once. Hidden columns, non-TextBoxCell
		/// columns and null values are skipped; matching is a substring test, lowercased on both
		/// sides unless matchCase.
		/// </summary>
		public bool FindRow(bool searchBackward, bool matchCase,
			int lastRowIndex, int lastColumnIdx, string searchText,
			out int rowOut, out int colOut, out bool loopedAround)
		{
			var numRows = this.GetNumRows();
			if (numRows == 0)
			{
				rowOut = -1;
				colOut = -1;
				loopedAround = false;
				return false;
			}

			var searchRowIndex = lastRowIndex;
			var searchColumnIndex = lastColumnIdx;
			var rowIndex = lastRowIndex;
			var columnIndex = lastColumnIdx;

			loopedAround = false;
			// With 3 columns and 2 rows, a forward search from (0, 2) tests (1, 0), (1, 1), (1,
			// 2), then wraps to (0, 0), (0, 1) and finally (0, 2).
			while (!loopedAround)
			{
				this.GetNextCellCoords(searchBackward, ref rowIndex, ref columnIndex);

				if (searchRowIndex == rowIndex && searchColumnIndex == columnIndex)
				{
					loopedAround = true;
				}

				var column = this.grid.Columns[columnIndex];

				if (!column.Visible ||
					column.DataCell.GetType() != typeof(TextBoxCell))
				{
					continue;
				}

				var txtCell = column.DataCell as TextBoxCell;
				var item = this.grid.DataStore.ElementAt(rowIndex);
				var cellValue = txtCell.Binding.GetValue(item);

				if (cellValue == null)
				{
					continue;
				}

				var currentColValueText = matchCase ? cellValue : cellValue.ToLower();
				var searchedValue = matchCase ? searchText : searchText.ToLower();


				if (currentColValueText.Contains(searchedValue))
				{
					rowOut = rowIndex;
					colOut = columnIndex;
					return true;
				}
			}

			rowOut = -1;
			colOut = -1;

			return false;
		}

		/// <summary>
		/// Steps one cell along a row, moving to the next or previous row at an edge, and wraps
		/// from the last cell to (0, 0) forward or from (0, 0) to the last cell backward; it
		/// returns true only on that wrap. Columns are counted including hidden ones, so the
		/// indexes match Columns positions.
		/// </summary>
		bool GetNextCellCoords(bool searchBackward, ref int rowIndex, ref int columnIndex)
		{
			var ciclyed = false;
			var colsCount = this.grid.Columns.Count - 1;
			var rowCount = this.grid.DataStore.Count() - 1;

			if (searchBackward)
			{
				if (columnIndex > 0)
				{
					columnIndex--;
				}
				else if (rowIndex > 0)
				{
					columnIndex = colsCount;
					rowIndex--;
				}
				else
				{
					columnIndex = colsCount;
					rowIndex = rowCount;
					ciclyed = true;
				}
			}
			else
			{
				if (columnIndex < colsCount)
				{
					columnIndex++;
				}
				else if (rowIndex < rowCount)
				{
					columnIndex = 0;
					rowIndex++;
				}
				else
				{
					columnIndex = 0;
					rowIndex = 0;
					ciclyed = true;
				}
			}

			return ciclyed;
		}

		public List<object> MandatoryColumns { get; set; }

		public bool EnableColumnsSelection { get { return false; } }


		/// <summary>
		/// The dialog gets this view and is disposed when closed.
		/// </summary>
		public void ShowFindInGridDialog()
		{
			using (var f = new FindInGridDialog(this))
			{
				f.ShowModal(this);
			}
		}


		public void ExportToExcel()
		{
			this.controller.ExportToExcel();
		}

		public void ExportToCsv()
		{
			this.controller.ExportToCsv();
		}


		public void AddGSearchAnalyticsData()
		{
			this.controller.AddGSearchAnalyticsData();
		}

		public void AddMozscapeData()
		{
			this.controller.AddMozscapeData();
		}

		public void AddBwtData()
		{
			this.controller.AddBwtData();
		}


		GscTokenHolder IDataGridViewExView.GetGwtAccessToken()
		{
			return GwtOAuthForm.GetGwtAccessToken(this, false);
		}


		/// <summary>
		/// Returns null when the dialog is closed with anything other than Ok; the dialog is given
		/// the service, the preferred site and the previous criteria so it can prefill them.
		/// </summary>
		SearchAnalyticsCriteria IDataGridViewExView.AskSearchAnalyticsCriteria(WebmasterToolsService wts,
			SearchAnalyticsCriteria latestSaCriteria)
		{
			SearchAnalyticsCriteria criteria = null;

			using (var f = new GwtSearchAnalyticsSettingsForm())
			{
				f.GscService = wts;
				f.PreferredSiteProperty = this.GwtPreferredSiteProperty;
				f.SetLatesCriteria(latestSaCriteria);

				f.ShowModal(this);

				if (f.DialogResult != DialogResult.Ok)
				{
					return null;
				}

				criteria = f.Criteria;
			}

			return criteria;
		}


		/// <summary>
		/// Used for work that cannot be stopped: an indeterminate bar without a stop button,
		/// showing only a percentage.
		/// </summary>
		void IDataGridViewExView.ShowProgressMarqueeNonStoppableProcess()
		{
			this.prgBarWait.SetProgressStyle(SplitProgressController.ProgressStyle.Marquee);
			this.prgBarWait.CanStopProcessing = false;
			this.prgBarWait.ShowPercentageOnly = true;
			this.prgBarWait.Show();
		}

		/// <summary>
		/// These report fixed values: the view is never reported as disposed and is always reported
		/// as ready.
		/// </summary>
		bool IDataGridViewExView.IsUiDisposed { get { return false; } }
		bool IDataGridViewExView.IsUiReady { get { return true; } }


		/// <summary>
		/// True once AddSearchAnalyticsColumns has built the group, which lets the caller tell a
		/// first add from a repeat.
		/// </summary>
		bool IDataGridViewExView.AreSearchAnalyticsColumnsAlreadyThere()
		{
			return this.saColumnGroup != null;
		}

		/// <summary>
		/// SaColumnGroupBuilder must be set beforehand; the builder receives this view to add its
		/// columns. The Bing and Moz builders below follow the same rule.
		/// </summary>
		void IDataGridViewExView.AddSearchAnalyticsColumns()
		{
			this.saColumnGroup = this.SaColumnGroupBuilder.Build(this);
		}

		void IDataGridViewExView.AddSaColumnsToUnboundExportableList(bool saColumnsAlreadyThere)
		{
		}


		/// <summary>
		/// Settings go to the form's controller rather than the form; criteria stay null unless the
		/// dialog returns Ok.
		/// </summary>
		SearchTrafficCriteria IDataGridViewExView.AskBwtSearchTrafficCriteria(string bingApiKey, SearchTrafficCriteria latestBwtCriteria)
		{
			SearchTrafficCriteria criteria = null;

			using (var f = new BwtSearchTrafficSettingsForm())
			{
				var fc = ((IBwtSearchTrafficSettingsFormView)f).Controller;
				fc.PreferredSite = this.GwtPreferredSiteProperty;
				fc.SetLatestCriteria(latestBwtCriteria);

				f.ShowModal(this);

				if (f.DialogResult == DialogResult.Ok)
				{
					criteria = fc.Criteria;
				}
			}

			return criteria;
		}

		bool IDataGridViewExView.AreBwtColumnsAlreadyThere()
		{
			return this.bwtColumnGroup != null;
		}

		void IDataGridViewExView.AddBwtTrafficColumns()
		{
			this.bwtColumnGroup = this.BwtColumnGroupBuilder.Build(this);
		}

		void IDataGridViewExView.AddBwtColumnsToUnboundExportableList()
		{
		}


		/// <summary>
		/// Passes the Eto credentials form as a delegate so the shared controller can ask the user
		/// when it needs to.
		/// </summary>
		MozCredentialsHolder IDataGridViewExView.GetMozCredentials()
		{
			var getFormCredentials = new MozUtilsUI.GetMozCredentialsFromFormDelegate(MozUtilsEtoUI.GetMozCredentialsFromForm);

			return MozscapeAuthFormController.GetMozCredentials(this, getFormCredentials);
		}

		bool IDataGridViewExView.AreMozColumnsAlreadyThere()
		{
			return this.mozColumnGroup != null;
		}

		void IDataGridViewExView.AddMozscapeColumns()
		{
			this.mozColumnGroup = this.MozColumnGroupBuilder.Build(this);
		}

		void IDataGridViewExView.AddMozColumnsToUnboundExportableList(bool mozColumnsAlreadyThere)
		{
		}


		/// <summary>
		/// Returns null when the store does not implement IList.
		/// </summary>
		IList IDataGridViewExView.GetAllItems()
		{
			return this.grid.DataStore as IList;
		}

		/// <summary>
		/// Used for work the user may cancel: a normal bar with a stop button and full text;
		/// stopping it reaches the controller through prgBarWait_Stopped.
		/// </summary>
		void IDataGridViewExView.ShowProgressStoppableProcess()
		{
			this.prgBarWait.SetProgressStyle(SplitProgressController.ProgressStyle.Normal);
			this.prgBarWait.CanStopProcessing = true;
			this.prgBarWait.ShowPercentageOnly = false;
			this.prgBarWait.Show();
		}


		SplitProgressController IDataGridViewExView.GetProgressBar()
		{
			return this.prgBarWait.Controller;
		}


		/// <summary>
		/// Both invalidate and refresh redraw the panel through SafeSend, so they may be called
		/// from a worker thread.
		/// </summary>
		void IDataGridViewExView.DoInvalidate()
		{
			SafeEtoGui.SafeSend(() => {
				this.Invalidate();
			}, false);
		}

		void IDataGridViewExView.DoRefresh()
		{
			SafeEtoGui.SafeSend(() => {
				this.Invalidate();
			}, false);
		}
	}
}
