/*
 * Builds four read-only, sortable numeric columns for a grid of T items, each showing one search
 * analytics metric found through the item's encoded URL. CreateSearchAnalyticsColumns passes each
 * column to AddPickColumn together with a display format. AddPickColumn binds the formatted cell
 * text, registers a float value picker in the grid's ColTransformer, adds a column-picker menu
 * entry and sets both sort comparisons. Display and sorting share GetValue, which reads the
 * controller's DicSearchAnalytics on every call, so the grid's Controller must be set before the
 * grid renders or sorts.
 */
using System;
using System.Text;
using BrameVel.BL.GWT;
using BrameVel.WinFormGui.Resources;
using Eto.Forms;
using Eto.Drawing;

namespace BrameVel.EtoFormGui.Controls.DataGridViewEx.SearchAnalytics
{
    public class SaColumnGroup<T> : ISaColumnGroup
    {
        private const string colNameGwtClicks = "colNameGwtClicks";
        private const string colNameGwtImpressions = "colNameGwtImpressions";
        private const string colNameGwtCTR = "colNameGwtCTR";
        private const string colNameGwtPosition = "colNameGwtPosition";

        /// <summary>
        /// Its Controller is queried on every lookup; the group keeps no copy of the metric rows.
        /// </summary>
        private DataGridViewExView grid;

        public GridColumnEx<T> Clicks { get; private set; }
        public GridColumnEx<T> Impressions { get; private set; }
        public GridColumnEx<T> CTR { get; private set; }
        public GridColumnEx<T> Position { get; private set; }

        public SaColumnGroup(DataGridViewExView grid)
        {
            this.grid = grid;
        }

        /// <summary>
        /// The columns differ in display format: Clicks and Impressions use N0, CTR uses P2 and
        /// Position uses N1. The column setup is the same for all four.
        /// </summary>
        public static SaColumnGroup<T> CreateSearchAnalyticsColumns(DataGridViewExView grid)
        {
            var obj = new SaColumnGroup<T>(grid);

            GridColumnEx<T> column;

            column = new GridColumnEx<T>
            {
                Name = colNameGwtClicks,
                DataCell = new TextBoxCell(),
                Editable = false,
                AutoSize = false,
                Sortable = true,
                Width = 80
            };
            obj.Clicks = column;
            obj.AddPickColumn(column,
                () => Strings.GwtSearchAnalyticsClicks,
                r => r.Clicks, "N0");

            column = new GridColumnEx<T>
            {
                Name = colNameGwtImpressions,
                DataCell = new TextBoxCell(),
                Editable = false,
                AutoSize = false,
                Sortable = true,
                Width = 80
            };
            obj.Impressions = column;
            obj.AddPickColumn(column,
                () => Strings.GwtSearchAnalyticsImpressions,
                r => r.Impressions, "N0");


            column = new GridColumnEx<T>
            {
                Name = colNameGwtCTR,
                DataCell = new TextBoxCell(),
                Editable = false,
                AutoSize = false,
                Sortable = true,
                Width = 80
            };
            obj.CTR = column;
            // P2 multiplies by 100 and adds the culture's percent sign, so a stored CTR of 0.0345
            // shows as 3.45%.
            obj.AddPickColumn(column,
                () => Strings.GwtSearchAnalyticsCTR,
                r => r.CTR, "P2");

            column = new GridColumnEx<T>
            {
                Name = colNameGwtPosition,
                DataCell = new TextBoxCell(),
                Editable = false,
                AutoSize = false,
                Sortable = true,
                Width = 80
            };
            obj.Position = column;
            // N1 keeps one decimal, so a position of 3.27 shows as 3.3.
            obj.AddPickColumn(column,
                () => Strings.GwtSearchAnalyticsPosition,
                r => r.Position, "N1");

            return obj;
        }

        public void AddPickColumn(GridColumnEx<T> column, Func<string> headerTextFunc, Func<SearchAnalyticsRow, float> saRowPicker, string format)
        {
            var celltext = (TextBoxCell)column.DataCell;
            celltext.TextAlignment = TextAlignment.Right;
            // The format affects only the shown text. Sorting uses the raw float, so 3.25 and 3.27
            // both show as 3.3 but still sort apart.
            celltext.Binding = Binding.Property<T, float?>(
                    p => GetValue(p, saRowPicker))
                .Convert(s => s.HasValue ? s.Value.ToString(format) : string.Empty, null);

            grid.Columns.Add(column);

            Func<T, object> valPicker = p => GetValue(p, saRowPicker);

            grid.ColTransformer[column] = new ColumnInfo<T>(typeof(float), valPicker, true, TextAlignment.Right, true, true);
            column.Visible = true;

            PickColumnMenuItem pmi = new PickColumnMenuItemUnbound(column, headerTextFunc, null, true, false, true);

            grid.PickColumns.Add(pmi);

            Comparison<T> com = (a, b) => GetComparerValue(saRowPicker, a, b);
            // Descending is the ascending result times -1, which moves items with no row from the
            // top to the bottom.
            Comparison<T> comDesc = (a, b) => GetComparerValue(saRowPicker, a, b) * -1;

            column.SortAsc = com;
            column.SortDesc = comDesc;
        }

        /// <summary>
        /// Null items and items with no row rank lowest. The null checks run before GetValue, so a
        /// null item never reaches the URL provider.
        /// </summary>
        private int GetComparerValue(Func<SearchAnalyticsRow, float> saRowPicker, T a, T b)
        {
            if (ReferenceEquals(a, b))
                return 0;

            if (object.ReferenceEquals(a, null))
                return -1;

            if (object.ReferenceEquals(b, null))
                return 1;

            var valA = GetValue(a, saRowPicker);
            var valB = GetValue(b, saRowPicker);

            // Empty nullables box to null, giving 0 for two items without rows; present values box
            // separately and go on to CompareTo.
            if (object.ReferenceEquals(valA, valB))
                return 0;

            if (valA == null)
                return -1;

            if (valB == null)
                return 1;

            return valA.Value.CompareTo(valB.Value);
        }

        private float? GetValue(T item, Func<SearchAnalyticsRow, float> saRowPicker)
        {
            var saRow = GetSaMetricsRow(item);

            if (saRow == null)
                return null;

            var value = saRowPicker(saRow);
            return value;
        }

        /// <summary>
        /// If the item's encoded URL is not a key, this returns null, and GetValue passes that on
        /// as a missing value.
        /// </summary>
        private SearchAnalyticsRow GetSaMetricsRow(T item)
        {
            var dic = grid.Controller.DicSearchAnalytics;
            var urlEnc = grid.Controller.UrlProvider.GetItemUrlEncoded(item);

            SearchAnalyticsRow row;

            if (!dic.TryGetValue(urlEnc, out row))
                return null;

            return row;
        }

        #region ISaColumnGroup

        GridColumn ISaColumnGroup.Clicks { get { return Clicks; } }
        GridColumn ISaColumnGroup.Impressions { get { return Impressions; } }
        GridColumn ISaColumnGroup.CTR { get { return CTR; } }
        GridColumn ISaColumnGroup.Position { get { return Position; } }
        #endregion

    }


}
