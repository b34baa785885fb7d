/*
 * Wraps a DataGridView so callers can watch one pair of events, ItemAdded and ItemRemoved, and ask
 * through ControlEmpty whether the grid is at its minimum content. The abstract base holds the
 * events, their raisers and the shared settings; each subclass subscribes to the grid's row or
 * column events in its constructor and forwards them to the base raisers. Each subclass detaches
 * its handlers when the grid raises Disposed, so the grid no longer holds references to the
 * wrapper.
 */
namespace BrameVel.WinFormGui.Helpers
{
    using System;
    using System.Windows.Forms;

    #region Wrappers

    /// <summary>
    /// ItemsMinNumber defaults to 0, and each subclass compares a count against it in ControlEmpty.
    /// </summary>
    abstract class ControlWrapper
    {
        #region Events and event raisers

        public event EventHandler<EventArgs> ItemAdded;

        protected virtual void OnItemAdded()
        {
            // Copying the delegate to a local first means a subscriber detaching on another thread
            // between the null check and the call cannot cause a NullReferenceException.
            EventHandler<EventArgs> handler = ItemAdded;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        public event EventHandler<EventArgs> ItemRemoved;

        protected virtual void OnItemRemoved()
        {
            EventHandler<EventArgs> handler = ItemRemoved;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        public event EventHandler<EventArgs> SourceChanged;

        protected virtual void OnSourceChanged()
        {
            EventHandler<EventArgs> handler = SourceChanged;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        #endregion

        #region Common properties

        public Control Holder { set; get; }

        public virtual int ItemsMinNumber { set; get; }

        public int TopSpacing { set; get; }

        #endregion
    }

    class RowDataGridViewWrapper : ControlWrapper, IControlWrapper<DataGridView>
    {
        #region Constructor

        /// <summary>
        /// Subscribes at construction, so only later row changes raise events; one RowsAdded or
        /// RowsRemoved event covering several rows raises a single ItemAdded or ItemRemoved.
        /// </summary>
        public RowDataGridViewWrapper(DataGridView dataGridView)
        {
            this.dataGridView = dataGridView;
            this.dataGridView.Disposed += new EventHandler(dataGridView_Disposed);
            this.dataGridView.RowsAdded += new DataGridViewRowsAddedEventHandler(dataGridView_RowsAdded);
            this.dataGridView.RowsRemoved += new DataGridViewRowsRemovedEventHandler(dataGridView_RowsRemoved);
        }

        #endregion

        #region Interface members

        public virtual DataGridView Control { get { return dataGridView; } }

        /// <summary>
        /// True only when the row count equals ItemsMinNumber exactly: with ItemsMinNumber 1, one
        /// row reports empty, while zero or two rows do not. Rows.Count includes the new-row
        /// placeholder when the grid allows user additions.
        /// </summary>
        public virtual bool ControlEmpty { get { return dataGridView.Rows.Count == ItemsMinNumber; } }

        #endregion

        #region Data members

        DataGridView dataGridView;

        #endregion

        #region Event handlers

        void dataGridView_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            OnItemRemoved();
        }

        void dataGridView_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            OnItemAdded();
        }


        void dataGridView_Disposed(object sender, EventArgs e)
        {
            // Removal with a fresh delegate works because delegates compare equal when target and
            // method match, so each handler attached in the constructor is detached.
            dataGridView.Disposed -= new EventHandler(dataGridView_Disposed);
            dataGridView.RowsAdded -= new DataGridViewRowsAddedEventHandler(dataGridView_RowsAdded);
            dataGridView.RowsRemoved -= new DataGridViewRowsRemovedEventHandler(dataGridView_RowsRemoved);
        }

        #endregion

    }

    class ColumnDataGridViewWrapper : ControlWrapper, IControlWrapper<DataGridView>
    {
        #region Constructor

        public ColumnDataGridViewWrapper(DataGridView dataGridView)
        {
            this.dataGridView = dataGridView;
            this.dataGridView.Disposed += new EventHandler(dataGridView_Disposed);
            this.dataGridView.ColumnAdded += new DataGridViewColumnEventHandler(dataGridView_ColumnAdded);
            this.dataGridView.ColumnRemoved += new DataGridViewColumnEventHandler(dataGridView_ColumnRemoved);
        }

        #endregion

        #region Interface members

        /// <summary>
        /// Same exact-equality test as the row wrapper, applied to Columns.Count.
        /// </summary>
        public virtual bool ControlEmpty { get { return dataGridView.Columns.Count == ItemsMinNumber; } }

        public virtual DataGridView Control { get { return dataGridView; } }

        #endregion

        #region Data members

        DataGridView dataGridView;

        #endregion

        #region Event handlers

        void dataGridView_ColumnRemoved(object sender, DataGridViewColumnEventArgs e)
        {
            OnItemRemoved();
        }

        void dataGridView_ColumnAdded(object sender, DataGridViewColumnEventArgs e)
        {
            OnItemAdded();
        }


        void dataGridView_Disposed(object sender, EventArgs e)
        {
            dataGridView.Disposed -= new EventHandler(dataGridView_Disposed);
            dataGridView.ColumnAdded -= new DataGridViewColumnEventHandler(dataGridView_ColumnAdded);
            dataGridView.ColumnRemoved -= new DataGridViewColumnEventHandler(dataGridView_ColumnRemoved);
        }

        #endregion

    }

    class RowAndColumnDataGridViewWrapper : ControlWrapper, IControlWrapper<DataGridView>
    {
        #region Constructor

        /// <summary>
        /// Only column events are subscribed, so ItemAdded and ItemRemoved follow column changes;
        /// adding or removing rows raises nothing here.
        /// </summary>
        public RowAndColumnDataGridViewWrapper(DataGridView dataGridView)
        {
            this.dataGridView = dataGridView;
            this.dataGridView.Disposed += new EventHandler(dataGridView_Disposed);
            this.dataGridView.ColumnAdded += new DataGridViewColumnEventHandler(dataGridView_ColumnAdded);
            this.dataGridView.ColumnRemoved += new DataGridViewColumnEventHandler(dataGridView_ColumnRemoved);
        }

        #endregion

        #region Interface members

        /// <summary>
        /// Both conditions must hold: with ItemsMinNumber 0, a grid with no columns and no rows is
        /// empty, but one with no columns and a RowCount of 1 is not.
        /// </summary>
        public virtual bool ControlEmpty { get { return dataGridView.Columns.Count == ItemsMinNumber && dataGridView.RowCount == 0; } }

        public virtual DataGridView Control { get { return dataGridView; } }

        #endregion

        #region Data members

        DataGridView dataGridView;

        #endregion

        #region Event handlers

        void dataGridView_ColumnRemoved(object sender, DataGridViewColumnEventArgs e)
        {
            OnItemRemoved();
        }

        void dataGridView_ColumnAdded(object sender, DataGridViewColumnEventArgs e)
        {
            OnItemAdded();
        }


        void dataGridView_Disposed(object sender, EventArgs e)
        {
            dataGridView.Disposed -= new EventHandler(dataGridView_Disposed);
            dataGridView.ColumnAdded -= new DataGridViewColumnEventHandler(dataGridView_ColumnAdded);
            dataGridView.ColumnRemoved -= new DataGridViewColumnEventHandler(dataGridView_ColumnRemoved);
        }

        #endregion

    }

    #endregion

}
