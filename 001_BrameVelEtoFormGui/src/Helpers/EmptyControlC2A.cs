/*
 * Shows a panel with a message label above a link button while a bound collection is empty, and
 * re-raises the link's Click as LinkClicked. RegisterCollection subscribes to change notifications
 * of the wrapped control's DataStore and sets the starting visibility. UnregisterCollection
 * removes that handler. Each visibility change goes through SafeEtoGui.SafePost. The DataStore
 * must implement both INotifyCollectionChanged and ICollection, or the casts throw.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Eto.Drawing;
using Eto.Forms;
using BrameVel.WinFormGui.Forms;

namespace BrameVel.EtoFormGui.Helpers
{
    public class EmptyControlC2A : Panel
    {
        private Label lblEmptyControlMessage;
        private LinkButton lnkAddFirstItem;
        /// <summary>
        /// When this or its DataStore is null, registering and unregistering do nothing.
        /// </summary>
        private IEmptyControlC2A _control;

        public EmptyControlC2A(IEmptyControlC2A control)
        {
            _control = control;
            InitializeComponent();
        }

        public IDataProcessor DataProcessor { get; set; }

        /// <summary>
        /// The link's Click keeps its original sender, and is dropped while no LinkClicked handler
        /// is attached.
        /// </summary>
        private void InitializeComponent()
        {
			this.Content = new StackLayout()
			{
				HorizontalContentAlignment = HorizontalAlignment.Center,
				Items =
				{
					new StackLayoutItem(this.lblEmptyControlMessage = new Label(), expand: false),
					new StackLayoutItem(this.lnkAddFirstItem = new LinkButton(), expand:false)
				}
			};

			lnkAddFirstItem.Click += (sender, e) => LinkClicked?.Invoke(sender, e);

		}

        public void RegisterCollection()
        {
            if (_control == null || _control.DataStore == null) 
                return;

            ((INotifyCollectionChanged) _control.DataStore).CollectionChanged += Collection_CollectionChanged;
            // Sets the starting state: a Count of 0 shows the panel, and a Count of 3 hides it.
            ForceVisibility(((ICollection) _control.DataStore).Count == 0);
        }

        /// <summary>
        /// The handler is removed from the current DataStore, so call this before that store is
        /// replaced.
        /// </summary>
        public void UnregisterCollection()
        {
            if (_control == null || _control.DataStore == null) 
                return;

            ((INotifyCollectionChanged) _control.DataStore).CollectionChanged -= Collection_CollectionChanged;
        }

        private void Collection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Add, Remove and Reset (a collection cleared to be filled again) change visibility.
            // Replace and Move leave the panel as it was.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Any addition leaves at least one item, so the panel hides without reading
                    // Count.
                    ForceVisibility(false);
                    break;

                case NotifyCollectionChangedAction.Remove:
                case NotifyCollectionChangedAction.Reset:
                    // Removing 1 of 3 items leaves 2, so the panel stays hidden. It shows only
                    // once Count reaches 0.
                    if (((ICollection) _control.DataStore as ICollection).Count == 0)
                        ForceVisibility(true);
                    break;
            }
        }

        public void ForceVisibility(bool visible)
        {
            SafeEtoGui.SafePost(() => { this.Visible = visible; });
        }

		public event EventHandler<EventArgs> LinkClicked;
		
		/// <summary>
		/// Текст который отображается в качетсве информационного сообщения о том, что нет ни одной строки
		/// </summary>
		public string LabelMessage
		{
			get { return lblEmptyControlMessage.Text; }
			set
			{
				// A null value becomes empty text, and the label is set only when the text
				// differs.
				if (value == null)
					value = String.Empty;

				if (value != lblEmptyControlMessage.Text)
					lblEmptyControlMessage.Text = value;
			}
		}

		/// <summary>
		/// Сообщение в нижней части, которое отображается в качетсве информационного сообщения о том, что можно создать новую строку
		/// </summary>
		public string LinkMessage
		{
			get { return lnkAddFirstItem.Text; }
			set
			{
				if (value == null)
					value = String.Empty;

				if (value != lnkAddFirstItem.Text)
					lnkAddFirstItem.Text = value;
			}
		}
	}
}
