using System;
using Eto.Forms;
using Eto.Drawing;
using BrameVel.EtoFormGui.Controls;

namespace BrameVel.EtoFormGui.Tools
{
	/// <summary>Specialized CustomCell containing LinkButton</summary>
	public class LinkButtonSummaryCell<T> : CustomCell
    {
        /// <summary>Gets or sets the function used to determine the content</summary>
        /// <value>The function used to determnie the content</value>
        public Func<T, string> Func { get; set; }

        private Eto.Forms.HorizontalAlignment horizontalContentAlignment = Eto.Forms.HorizontalAlignment.Center;

        /// <summary>Gets or sets the Horizontal Content Alignment</summary>
        /// <value>Horizontal Content Alignment</value>
        public Eto.Forms.HorizontalAlignment HorizontalContentAlignment
        {
            get { return horizontalContentAlignment; }
            set { horizontalContentAlignment = value; }
        }

        /// <summary>
        /// These fields hold only the controls from the latest OnCreateCell call, and each call
        /// replaces them.
        /// </summary>
        CustomImageLinkButton link;
        LinkButton dummy;
        StackLayoutItem layoutItem;

        /// <summary>Handles the creation of this cell and displays the LinkButton and its content according to the Func</summary>
        /// <param name="args">Cell Event Arguments </param>
        /// <returns>A control that will handle events and display the back-end data</returns>
        protected override Control OnCreateCell(CellEventArgs args)
        {
            link = new CustomImageLinkButton()
            {
                Size = new Size(195, 22),
                IsLink = true,
            };
            link.Click += (sender, e) => OnClick(EventArgs.Empty);

					// The hidden LinkButton exists only to receive the data binding; its text is
					// copied onto the image link when the cell is configured.
					dummy = new LinkButton(); dummy.Visible = false;

            var sl = new StackLayout
            {
                HorizontalContentAlignment = horizontalContentAlignment,
                Padding = new Padding(5, 0, 0, 0),
                Items = { (layoutItem = new StackLayoutItem(link, true)), new StackLayoutItem(dummy, false) }
            };

					dummy.TextBinding.BindDataContext<T>((T m) => Func != null && Func(m) != null ? Func(m) : string.Empty);

            return sl;
        }

        /// <summary>Handles the OnConfigureCell event</summary>
        /// <param name="args">Cell Event Arguments</param>
        /// <param name="control">Specific control implementing COntrol</param>
        protected override void OnConfigureCell(CellEventArgs args, Control control)
        {
            base.OnConfigureCell(args, control);
            // The image link is read back from the control being configured, so its tooltip and
            // colors reach the right cell.
            var ln = ((StackLayout)control).Items[0].Control as CustomImageLinkButton;
            // The hidden LinkButton is also read back from the control being configured.
            var dm = ((StackLayout)control).Items[1].Control as LinkButton;
            ln.Text = dm.Text;
            control.ToolTip = ln.Text;

            Color c = Colors.Blue;
            // Only the Selected state switches to the grid's text color; every other state stays
            // blue.
            if (args.CellState == Eto.Forms.CellStates.Selected)
                c = args.CellTextColor;
            // All four foreground states get the same color so hover or disabled state never
            // changes how the link looks.
            ln.ForegroundColorActive = c;
            ln.ForegroundColorPassive = c;
            ln.ForegroundColorDisabledActive = c;
            ln.ForegroundColorDisabledPassive = c;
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
