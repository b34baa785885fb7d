using Eto.Forms;
using System;

namespace BrameVel.EtoFormGui.Tools
{
	/// <summary>Specialized CustomCell containing LinkButton</summary>
	public class LinkButtonCustomCell<T> : CustomCell
    {
        /// <summary>Gets or sets the function used to determine the number shown in the LinkButton</summary>
        /// <value>Delegate determining the number shown</value>
        public Func<T, int> Func { get; set; }

        private Eto.Forms.HorizontalAlignment horizontalContentAlignment = Eto.Forms.HorizontalAlignment.Left;

        /// <summary>Gets or sets the Horizontal Content Alignment of the LinkButton</summary>
        /// <value>Horizontal Content Alignment</value>
        public Eto.Forms.HorizontalAlignment HorizontalContentAlignment
        {
            get { return horizontalContentAlignment; }
            set { horizontalContentAlignment = value; }
        }

        /// <summary>Handles the creation of this cell and displays the LinkButton and its content according to the Func</summary>
        /// <param name="args">Cell Event Arguments </param>
        /// <returns>A control that will handle events and display the back-end data</returns>
        protected override Control OnCreateCell(CellEventArgs args)
        {
            LinkButton cell = new LinkButton();
            // The cell forwards every click as a parameterless event, so a handler only learns
            // that some cell was clicked, not which row; the row must come from the grid's own
            // selection.
            cell.Click += (sender, e) => OnClick(EventArgs.Empty);

            var sl = new StackLayout
            {
                HorizontalContentAlignment = horizontalContentAlignment,
                Items = { new StackLayoutItem(cell, false) }
            };

            // A result of -1 means no value and shows an empty link; with no Func set every cell
            // is empty. Func runs twice per update, so it should be cheap and give the same result
            // both times.
            cell.TextBinding.BindDataContext<T>((T m) => Func != null && Func(m) != -1 ? Func(m).ToString() : string.Empty);

            return sl;
        }

        /// <summary>Handles the click event</summary>
        public event EventHandler<EventArgs> Click;

        /// <summary>Invokes the Click event</summary>
        /// <param name="e">Empty Event Arguments</param>
        protected virtual void OnClick(EventArgs e)
        {
            // Copying the delegate first keeps the null check and the call on the same handler
            // list if a subscriber detaches between them.
            EventHandler<EventArgs> handler = Click;
            if (handler != null)
                handler(this, e);
        }
	}
}
