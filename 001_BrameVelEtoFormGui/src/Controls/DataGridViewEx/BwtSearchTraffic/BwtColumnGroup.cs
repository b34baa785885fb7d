/*
 * Builds five read-only, sortable, right-aligned numeric grid columns of per-page traffic metrics
 * and registers each one with the grid's column list, column-info map and column-picker menu.
 * Every cell value and sort comparison goes through GetValue: the item's encoded URL is looked up
 * in the controller's traffic dictionary, and a picker function selects one metric from the
 * PageTrafficInfo it finds. An item with no entry, or with a null metric, shows an empty cell and
 * sorts before all values in ascending order.
 */
using System;
using Eto.Forms;
using BrameVel.BL.BWT;

namespace BrameVel.EtoFormGui.Controls.DataGridViewEx.BwtSearchTraffic
{
	public class BwtColumnGroup<T> : IBwtColumnGroup
	{
        private const string colNameBwtClicks = "colNameBwtClicks";
        private const string colNameBwtImpressions = "colNameBwtImpressions";
        private const string colNameBwtCTR = "colNameBwtCTR";
        private const string colNameBwtAvgClickPosition = "colNameBwtAvgClickPosition";
        private const string colNameBwtAvgImpressionPosition = "colNameBwtAvgImpressionPosition";

        private DataGridViewExView grid;
        public GridColumnEx<T> Clicks { get; private set; }
        public GridColumnEx<T> Impressions { get; private set; }
        public GridColumnEx<T> CTR { get; private set; }
        public GridColumnEx<T> AvgClickPosition { get; private set; }
        public GridColumnEx<T> AvgImpressionPosition { get; private set; }

        /// <summary>
        /// Only stores the grid. The five column properties stay null until CreateBwtTrafficColumn
        /// assigns them.
        /// </summary>
        public BwtColumnGroup(DataGridViewExView grid)
        {
            this.grid = grid;
        }

        /// <summary>
        /// Creates the group and adds its columns to the grid and the picker menu in a fixed order:
        /// clicks, impressions, CTR, average click position, then average impression position. Each
        /// property holds the same column object that the grid receives.
        /// </summary>
        public static BwtColumnGroup<T> CreateBwtTrafficColumn(DataGridViewExView grid)
        {
            BwtColumnGroup<T> columnGroup = new BwtColumnGroup<T>(grid);
            GridColumnEx<T> column;

            columnGroup.Clicks = column = new GridColumnEx<T>
            {
                Name = colNameBwtClicks,
                DataCell = new TextBoxCell(),
                Editable = false,
                AutoSize = false,
                Sortable = true,
                Width = 80
            };

            columnGroup.AddPickColumn(column, () => BrameVel.WinFormGui.Resources.Strings.BwtClicks,
                r => r.Clicks,
                "N0");

            columnGroup.Impressions = column = new GridColumnEx<T>
            {
                Name = colNameBwtImpressions,
                DataCell = new TextBoxCell(),
                Editable = false,
                AutoSize = false,
                Sortable = true,
                Width = 80
            };

            columnGroup.AddPickColumn(column, () => BrameVel.WinFormGui.Resources.Strings.BwtImpressions,
                r => r.Impressions,
                "N0");

            columnGroup.CTR = column = new GridColumnEx<T>
            {
                Name = colNameBwtCTR,
                DataCell = new TextBoxCell(),
                Editable = false,
                AutoSize = false,
                Sortable = true,
                Width = 80
            };

            // P2 treats the value as a fraction, so 0.1234 shows as 12.34 with a percent sign. The
            // count columns use N0, and the position columns use N1, so 3.27 shows as 3.3.
            columnGroup.AddPickColumn(column, () => BrameVel.WinFormGui.Resources.Strings.BwtCTR,
                r => r.CTR,
                "P2");

            columnGroup.AvgClickPosition = column = new GridColumnEx<T>
            {
                Name = colNameBwtAvgClickPosition,
                DataCell = new TextBoxCell(),
                Editable = false,
                AutoSize = false,
                Sortable = true,
                Width = 80
            };

            columnGroup.AddPickColumn(column, () => BrameVel.WinFormGui.Resources.Strings.BwtAvgClickPosition,
                r => r.AvgClickPosition,
                "N1");

            columnGroup.AvgImpressionPosition = column = new GridColumnEx<T>
            {
                Name = colNameBwtAvgImpressionPosition,
                DataCell = new TextBoxCell(),
                Editable = false,
                AutoSize = false,
                Sortable = true,
                Width = 80
            };

            columnGroup.AddPickColumn(column, () => BrameVel.WinFormGui.Resources.Strings.BwtAvgImpressionPosition,
                r => r.AvgImpressionPosition,
                "N1");

            return columnGroup;
        }

        /// <summary>
        /// Wires up one column. The binding, the column info and both sort comparisons all reuse
        /// bwtRowPicker, so one picker defines what the column shows and how it sorts. The column's
        /// DataCell must be a TextBoxCell, or the cast throws.
        /// </summary>
        public void AddPickColumn(GridColumnEx<T> column, Func<string> headerTextFunc, Func<PageTrafficInfo, double?> bwtRowPicker, string format)
        {
            var c = (TextBoxCell)column.DataCell;
            c.TextAlignment = TextAlignment.Right;
            // The value is recomputed on each read. The Convert step turns a null metric into an
            // empty string instead of formatting it.
            c.Binding = Binding.Property<T, double?>(p => GetValue(p, bwtRowPicker)).Convert(s => s == null ? string.Empty : s.Value.ToString(format));

            grid.Columns.Add(column);

            Func<T, object> valuePicker = p => GetValue(p, bwtRowPicker);
            Type type = typeof(double?);
            // Stores the value type and the same picker, keyed by the column object, so this map
            // and the cell binding produce the same value for a given item.
            grid.ColTransformer[column] = new ColumnInfo<T>(type, valuePicker, true, TextAlignment.Right, true, true);
            column.Visible = true;
            PickColumnMenuItem menuItem = new PickColumnMenuItemUnbound(column, headerTextFunc, null, true, false, true);
            grid.PickColumns.Add(menuItem);

            Comparison<T> comparisonAsc = (a, b) => GetComparerValue(bwtRowPicker, a, b);
            // Descending negates the ascending result, so items without data move from the top to
            // the bottom. For example, an item with 3.0 compared against one with no entry gives 1
            // ascending and -1 descending.
            Comparison<T> comparisonDesc = (a, b) => GetComparerValue(bwtRowPicker, a, b) * -1;

            column.SortAsc = comparisonAsc;
            column.SortDesc = comparisonDesc;
        }

        private int GetComparerValue(Func<PageTrafficInfo, double?> bwtRowPicker, T a, T b)
        {
            if (ReferenceEquals(a, b))
                return 0;
            if (a == null)
                return -1;
            if (b == null)
                return 1;

            var rankingValue1 = GetValue(a, bwtRowPicker);
            var rankingValue2 = GetValue(b, bwtRowPicker);

            // Both nullable values are boxed here, so this is true only when both are null. Two
            // equal non-null values fall through to CompareTo, which returns 0.
            if (ReferenceEquals(rankingValue1, rankingValue2))
                return 0;
            if (rankingValue1 == null)
                return -1;
            if (rankingValue2 == null)
                return 1;

            return rankingValue1.Value.CompareTo(rankingValue2.Value);
        }

        /// <summary>
        /// Returns null both when the item has no traffic row and when the picker yields null, so
        /// callers cannot tell these two cases apart.
        /// </summary>
        private double? GetValue(T item, Func<PageTrafficInfo, double?> bwtRowPicker)
        {
            var bwtMetricsRow = GetBwtMetricsRow(item);

            if (bwtMetricsRow == null)
                return null;

            return bwtRowPicker(bwtMetricsRow);
        }

        /// <summary>
        /// Looks the row up again on every call, so shown and sorted values follow the dictionary's
        /// current contents. A row is found only if the dictionary key equals the item's encoded
        /// URL.
        /// </summary>
        private PageTrafficInfo GetBwtMetricsRow(T item)
        {
            var dic = grid.Controller.DicBwtTraffic;

            string urlEncoded = grid.Controller.UrlProvider.GetItemUrlEncoded(item);
            PageTrafficInfo bwtRow;
            if (!dic.TryGetValue(urlEncoded, out bwtRow))
                return null;

            return bwtRow;
        }

        /// <summary>
        /// These expose the typed columns as plain GridColumn values for code that holds only
        /// IBwtColumnGroup.
        /// </summary>
        GridColumn IBwtColumnGroup.Clicks => Clicks;

        GridColumn IBwtColumnGroup.Impressions => Impressions;

        GridColumn IBwtColumnGroup.CTR => CTR;

        GridColumn IBwtColumnGroup.AvgClickPosition => AvgClickPosition;

        GridColumn IBwtColumnGroup.AvgImpressionPosition => AvgImpressionPosition;
    }
}
