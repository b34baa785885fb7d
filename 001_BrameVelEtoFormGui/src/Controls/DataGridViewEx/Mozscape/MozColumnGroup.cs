/*
 * Builds four read-only, sortable numeric columns for a grid of T items and ties each column to
 * one metric from a URL-keyed lookup. CreateMozscapeColumns makes each column and passes it to
 * AddPickColumn. AddPickColumn binds the cell text, registers a value picker in the grid's
 * ColTransformer, adds a column-picker menu entry and sets both sort comparisons. Display and
 * sorting both go through GetValue, which looks the item up in the controller's DicMozscape by its
 * encoded URL on every call, so the grid's Controller must be set before the grid renders or
 * sorts.
 */
using System;
using System.Text;
using Eto.Forms;
using Eto.Drawing;
using BrameVel.WinFormGui.Resources;
using BrameVel.BL.Mozscape;

namespace BrameVel.EtoFormGui.Controls.DataGridViewEx.Mozscape
{
    public class MozColumnGroup<T> : IMozColumnGroup
    {

        private const string colNameMozDomainAuthority = "colNameMozDomainAuthority";
        private const string colNameMozPageAuthority = "colNameMozPageAuthority";
        private const string colNameMozLinks = "colNameMozLinks";
        private const string colNameMozExternalEquityLinks = "colNameMozExternalEquityLinks";
        /// <summary>
        /// Its Controller is read on every lookup rather than cached.
        /// </summary>
        private DataGridViewExView grid;

        public GridColumnEx<T> DomainAuthority { get; private set; }
        public GridColumnEx<T> PageAuthority { get; private set; }
        public GridColumnEx<T> Links { get; private set; }
        public GridColumnEx<T> ExternalEquityLinks { get; private set; }

        public MozColumnGroup(DataGridViewExView grid)
        {
            this.grid = grid;

        }

        /// <summary>
        /// The four blocks share one column setup (width 80, no auto-size, not editable, sortable)
        /// and differ only in name, header text function and picked row member.
        /// </summary>
        public static MozColumnGroup<T> CreateMozscapeColumns(DataGridViewExView grid)
        {
            var obj = new MozColumnGroup<T>(grid);

            GridColumnEx<T> column;

            column = new GridColumnEx<T>
            {
                Name = colNameMozDomainAuthority,
                DataCell = new TextBoxCell(),
                Editable = false,
                AutoSize = false,
                Sortable = true,
                Width = 80
            };
            obj.DomainAuthority = column;
            obj.AddPickColumn(column,
                () => Strings.MozscapeDomainAuthority,
                r => r.DomainAuthority);

            column = new GridColumnEx<T>
            {
                Name = colNameMozPageAuthority,
                DataCell = new TextBoxCell(),
                Editable = false,
                AutoSize = false,
                Sortable = true,
                Width = 80
            };
            obj.PageAuthority = column;
            obj.AddPickColumn(column,
                () => Strings.MozscapePageAuthority,
                r => r.PageAuthority);



            column = new GridColumnEx<T>
            {
                Name = colNameMozLinks,
                DataCell = new TextBoxCell(),
                Editable = false,
                AutoSize = false,
                Sortable = true,
                Width = 80
            };
            obj.Links = column;
            obj.AddPickColumn(column,
                () => Strings.MozscapeLinks,
                r => r.Links);




            column = new GridColumnEx<T>
            {
                Name = colNameMozExternalEquityLinks,
                DataCell = new TextBoxCell(),
                Editable = false,
                AutoSize = false,
                Sortable = true,
                Width = 80
            };
            obj.ExternalEquityLinks = column;
            obj.AddPickColumn(column,
                () => Strings.MozscapeExternalEquityLinks,
                r => r.ExternalEquityLinks);


            return obj;
        }

        public void AddPickColumn(GridColumnEx<T> column, Func<string> headerTextFunc, Func<UrlMetricsResponseRow, double> mozRowPicker)
        {
            var celltext = (TextBoxCell)column.DataCell;
            celltext.TextAlignment = TextAlignment.Right;
            // A missing row shows as an empty cell; a present value is formatted N0, with no
            // decimals and with culture group separators, so 1234.6 becomes 1,235 under en-US.
            celltext.Binding = Binding.Property<T, double?>(
                    p => GetValue(p, mozRowPicker))
                .Convert(s => s.HasValue ? s.Value.ToString("N0") : string.Empty, null);

            grid.Columns.Add(column);

            Func<T, object> valPicker = p => GetValue(p, mozRowPicker);

            grid.ColTransformer[column] = new ColumnInfo<T>(typeof(double), valPicker, true, TextAlignment.Right, true, true);
            column.Visible = true;

            PickColumnMenuItem pmi = new PickColumnMenuItemUnbound(column, headerTextFunc, null, true, false, true);

            grid.PickColumns.Add(pmi);

            Comparison<T> com = (a, b) => GetComparerValue(mozRowPicker, a, b);
            // Descending negates the ascending result, so items without a row come first when
            // ascending and last when descending: a missing item against one scoring 40 gives -1,
            // then 1.
            Comparison<T> comDesc = (a, b) => GetComparerValue(mozRowPicker, a, b) * -1;

            column.SortAsc = com;
            column.SortDesc = comDesc;
        }

        /// <summary>
        /// Null items and items without a row sort before all others; two null items compare equal.
        /// </summary>
        private int GetComparerValue(Func<UrlMetricsResponseRow, double> mozRowPicker, T a, T b)
        {
            if (ReferenceEquals(a, b))
                return 0;

            if (object.ReferenceEquals(a, null))
                return -1;

            if (object.ReferenceEquals(b, null))
                return 1;

            var valA = GetValue(a, mozRowPicker);
            var valB = GetValue(b, mozRowPicker);

            // Empty nullables box to null references, so this returns 0 when neither item has a
            // row; two present values box to separate objects and go on to CompareTo.
            if (object.ReferenceEquals(valA, valB))
                return 0;

            if (valA == null)
                return -1;

            if (valB == null)
                return 1;

            return valA.Value.CompareTo(valB.Value);
        }

        private double? GetValue(T item, Func<UrlMetricsResponseRow, double> mozRowPicker)
        {
            var mozRow = GetMozMetricsRow(item);

            if (mozRow == null)
                return null;

            var value = mozRowPicker(mozRow);
            return value;
        }

        /// <summary>
        /// A missing key returns null instead of throwing, and GetValue turns that into an empty
        /// value.
        /// </summary>
        private UrlMetricsResponseRow GetMozMetricsRow(T item)
        {
            var dic = grid.Controller.DicMozscape;
            var urlEnc = grid.Controller.UrlProvider.GetItemUrlEncoded(item);

            UrlMetricsResponseRow row;

            if (!dic.TryGetValue(urlEnc, out row))
                return null;

            return row;
        }

        #region IMozColumnGroup
        /// <summary>
        /// Each getter returns null until CreateMozscapeColumns has filled the property, for
        /// example on an instance built with the public constructor alone.
        /// </summary>
        GridColumn IMozColumnGroup.DomainAuthority { get { return DomainAuthority; } }
        GridColumn IMozColumnGroup.PageAuthority { get { return PageAuthority; } }
        GridColumn IMozColumnGroup.Links { get { return Links; } }
        GridColumn IMozColumnGroup.ExternalEquityLinks { get { return ExternalEquityLinks; } }
        #endregion

    }


}
