using Eto.Forms;
using System;

namespace BrameVel.EtoFormGui.Tools
{
    /// <summary>Specialized CustomCell containing LinkButton</summary>
    public class LinkButtonCustomCell2<T> : CustomCell
    {
        /// <summary>Gets or sets the function used to determine the content of the LinkButton</summary>
        /// <value>The function determining the content</value>
        public Func<T, string> Func { get; set; }

        private Eto.Forms.HorizontalAlignment horizontalContentAlignment = Eto.Forms.HorizontalAlignment.Center;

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
        protected override Eto.Forms.Control OnCreateCell(Eto.Forms.CellEventArgs args)
        {
            LinkButton cell = new LinkButton();
            // As in the numeric cell, the click carries no row data; listeners read the selected
            // row from the grid.
            cell.Click += (sender, e) => OnClick(EventArgs.Empty);

            var sl = new StackLayout
            {
                HorizontalContentAlignment = horizontalContentAlignment,
                Items = { new StackLayoutItem(cell, false) }
            };

            // A null result or a missing Func both show as an empty link, so the cell never binds
            // null text.
            cell.TextBinding.BindDataContext<T>((T m) => Func != null && Func(m) != null ? Func(m) : string.Empty);

            return sl;
        }

        /// <summary> Configures the provided control based on the args</summary>
        /// <param name="args">Cell Event Arguments</param>
        /// <param name="control">The control to be changed</param>
        protected override void OnConfigureCell(Eto.Forms.CellEventArgs args, Eto.Forms.Control control)
        {
            // The base configuration runs first so the color set below is not overwritten by it.
            base.OnConfigureCell(args, control);

            ((LinkButton)((StackLayout)control).Items[0].Control).TextColor = args.IsSelected ? args.CellTextColor : Eto.Drawing.Colors.Blue;
        }

        /// <summary>Handles the click event</summary>
        public event EventHandler<EventArgs> Click;

        /// <summary>Invokes the Click event</summary>
        /// <param name="e">Empty Event Arguments</param>
        protected virtual void OnClick(EventArgs e)
        {
            EventHandler<EventArgs> handler = Click;
            if (handler != null)
                handler(this, e);
        }
    }
}
