/*
 * Lists expression sets in a two-column grid showing name and column count. A single click on a
 * data row raises ExpressionSetSelectionChanged, and a double click raises ExpressionSetSelected.
 * Whenever the grid is resized, the name column is widened to fill the space the count column
 * leaves. Callers supply the list with SetExpressionSets and can read or set the selected set;
 * setting it searches the list with Equals and selects the first matching row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Eto.Forms;

using BrameVel.Spider;
using BrameVel.Spider.DB.Entities;
using BrameVel.EtoFormGui.Controls.DataGridViewEx;

namespace BrameVel.EtoFormGui.Controls
{
    public class ExpressionsGrid : Panel
    {
        private DataGridViewEx.GridColumnEx colName;
        private DataGridViewEx.GridColumnEx colColumnsNr;
        private ContextMenu contextMenu;
        private DataGridViewEx.DataGridViewExView dgvExpressions;

        internal DataGridViewEx.DataGridViewExView Grid
        {
            get { return dgvExpressions; }
        }

        public ExpressionsGrid()
        {
            // This must run first, because dgvExpressions is created there and the columns below
            // are added to it.
            this.InitializeComponent();

            #region Setuj kolone
            contextMenu = new ContextMenu();

            colName = new GridColumnEx<ExpressionsSet>() { Name = "colName", DataCell = new TextBoxCell() { Binding = Binding.Property<ExpressionsSet, string>(r => r.Name) }, Editable = false, AutoSize = false, Sortable = true, Width = 382 };
            dgvExpressions.AddPickColumn<ExpressionsSet>(colName, typeof(BrameVel.WinFormGui.Controls.ExpressionsGrid), isSelected: true, isVisible: true, showPickControl: true,
                GetDataProperty: x => x.Name, DataType: typeof(string), numericOrdering: true);
            // The count cell is bound by the property name "ColumnsNr" rather than by a lambda.
            colColumnsNr = new GridColumnEx<ExpressionsSet>() { Name = "colColumnsNr", DataCell = new TextBoxCell("ColumnsNr") { TextAlignment = TextAlignment.Center }, Editable = false, AutoSize = false, Sortable = true, Width = 80 };
            dgvExpressions.AddPickColumn<ExpressionsSet>(colColumnsNr, typeof(BrameVel.WinFormGui.Controls.ExpressionsGrid), isSelected: true, isVisible: true, showPickControl: true,
                GetDataProperty: x => x.ColumnsNr, DataType: typeof(int), numericOrdering: true, alignment: TextAlignment.Center);
            #endregion
            this.dgvExpressions.CellClick += new EventHandler<GridCellMouseEventArgs>(dgvExpressions_CellClick);
            this.dgvExpressions.CellDoubleClick += new EventHandler<GridCellMouseEventArgs>(dgvExpressions_CellDoubleClick);
            this.dgvExpressions.SizeChanged += new EventHandler<EventArgs>(dgvExpressions_SizeChanged);
        }


        void dgvExpressions_SizeChanged(object sender, EventArgs e)
        {
            var size = this.dgvExpressions.ClientSize;
            // For example, a client width of 500 with an 80-wide count column gives 500 - 80 - 2 =
            // 418 for the name column.
            double width = size.Width - this.colColumnsNr.Width;
            width -= 2;// Scrollbar
            this.colName.Width = (int)width;
        }

        public void ClearSelection()
        {
        }

        public ExpressionsSet SelectedExpressionSet
        {
            get
            {
                object selected = this.dgvExpressions.SelectedItem;
                // The "as" cast returns null if the selected item is not an ExpressionsSet.
                return (selected != null) ? selected as ExpressionsSet : null;
            }
            set
            {
                // -1 marks "not found". If no row matches value, the current selection is left
                // unchanged.
                int indexForSelectedSet = -1;
                ExpressionsSet expression = null;
                // DataStore is cast to IList<ExpressionsSet>, so it must have been set through
                // SetExpressionSets before this setter runs.
                for (int i = 0; i < ((IList<ExpressionsSet>)this.dgvExpressions.DataStore).Count; i++)
                {
                    expression = dgvExpressions.GetRow<ExpressionsSet>(i) as ExpressionsSet;
                    
                    if (expression != null && expression.Equals(value))
                    {
                        indexForSelectedSet = i;
                        break;
                    }
                }

                if (indexForSelectedSet > -1)
                {
                    dgvExpressions.SelectRow(indexForSelectedSet);
                }
            }
        }

        public int SelectedExpressionSetIndex
        {
            // This is the grid's own selected-row index.
            get { return this.dgvExpressions.SelectedRow; }
        }

        public void SetExpressionSets(IList<ExpressionsSet> Expressions)
        {
            this.dgvExpressions.DataStore = Expressions;
        }

        private void dgvExpressions_CellClick(object sender, GridCellMouseEventArgs e)
        {
            // Negative rows raise no event.
            if (e.Row < 0)
            {
                return;
            }

            OnExpressionSelectionChanged();
        }

        private void dgvExpressions_CellDoubleClick(object sender, GridCellMouseEventArgs e)
        {
            if (e.Row < 0)
            {
                return;
            }

            OnExpressionSelected();
        }

        public event EventHandler<EventArgs> ExpressionSetSelected;
        public event EventHandler<EventArgs> ExpressionSetSelectionChanged;

        protected virtual void OnExpressionSelected()
        {
            // When nothing is subscribed, no event is raised. The event carries EventArgs.Empty,
            // so handlers read the choice through SelectedExpressionSet.
            if (ExpressionSetSelected != null) { ExpressionSetSelected(this, EventArgs.Empty); }
        }
        protected virtual void OnExpressionSelectionChanged()
        {
            if (ExpressionSetSelectionChanged != null) { ExpressionSetSelectionChanged(this, EventArgs.Empty); }
        }

        /// <summary>
        /// Same layout as the other grid panels: one stretched grid with pick columns hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.Content = new StackLayout()
            {
                Items =
                {
                    new StackLayoutItem()
                    {
                        Control = this.dgvExpressions = new DataGridViewEx.DataGridViewExView ()
                        {
                            ShowPickColumns = false,
                        },
                        VerticalAlignment = VerticalAlignment.Stretch,
                        Expand = true
                    }
                },
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                VerticalContentAlignment = VerticalAlignment.Stretch
            };
        }
    }
}
