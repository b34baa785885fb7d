/*
 * A tab header panel built from three CustomImageLinkButtons: an image-and-text button that fills
 * the row, followed by maximize and close buttons. It turns their clicks into its own Click,
 * DoubleClick, Close and RightClick events, each raised with the header as sender. Its Size
 * property only stores a value; Updatelayout then divides that space among the buttons according
 * to which ones have images. Hovering highlights the header after a 10 ms delay and forces the
 * buttons into hover colours. Leaving, or setting Selected, restores the selected or default
 * background.
 */
using System;
using System.Drawing;
using System.Threading;
using Eto.Forms;

namespace BrameVel.EtoFormGui.Controls
{
    public class CustomTabHeader : Panel
    {
        /// <summary>
        /// Backing value for Selected. It is also read on mouse leave to choose the background to
        /// restore.
        /// </summary>
        private bool selected = false;

        /// <summary>
        /// The space Updatelayout divides up. A zero width or height makes Updatelayout do nothing.
        /// </summary>
        private Eto.Drawing.Size size;

        private CustomImageLinkButton btnMaximize;
        private CustomImageLinkButton btnClose;
        private CustomImageLinkButton btnImageText;

        public string Name { get; set; }
        /// <summary>
        /// Only the active image is set; the button's paint falls back to it for the passive and
        /// disabled images.
        /// </summary>
        public Eto.Drawing.Image Image { set { btnImageText.ImageActive = value; } }
        /// <summary>
        /// Null hides the button. SetButtonSizes checks these images to decide which buttons get
        /// space.
        /// </summary>
        public Eto.Drawing.Image ImageMaximizeActive { set { btnMaximize.ImageActive = value; if (value == null)  btnMaximize.Visible = false; } }
        public Eto.Drawing.Image ImageMaximizePassive { set { btnMaximize.ImagePassive = value; if (value == null) btnMaximize.Visible = false; } }
        public Eto.Drawing.Image ImageClosureActive { set { btnClose.ImageActive = value; if (value == null) btnClose.Visible = false; } }
        public Eto.Drawing.Image ImageClosurePassive { set { btnClose.ImagePassive = value; if (value == null) btnClose.Visible = false; } }
        /// <summary>
        /// The text also becomes the header's tooltip.
        /// </summary>
        public string Text { set { btnImageText.Text = value; this.ToolTip = value; } }
        /// <summary>
        /// Stored on the inner button. A right click reads it back as a CustomTabPage, so any other
        /// object gives a null TabPage.
        /// </summary>
        public object Tag { get { return btnImageText.Tag; } set { btnImageText.Tag = value; } }
        /// <summary>
        /// Declares its own Size, hiding the panel's. Setting it through this type only stores the
        /// value for Updatelayout and does not resize the panel.
        /// </summary>
        public Eto.Drawing.Size Size 
        { get { return size; }
            set
            {
                this.size = value;
            }
        }

        /// <summary>
        /// Background used while Selected is true.
        /// </summary>
        public Eto.Drawing.Color SelectedColor { get; set; }

        /// <summary>
        /// The image and text button fills the header, the maximize and close buttons follow it.
        /// A click selects the tab, a double click or the maximize button maximizes it, the close
        /// button closes it and a right click asks for the tab's menu.
        /// </summary>
        public CustomTabHeader()
        {
            // The worker thread posts its hover update through the context that was current when
            // the header was created.
            syncCtx = System.Threading.SynchronizationContext.Current;

            btnImageText = new CustomImageLinkButton { IsLink = false, Padding = 2, Spacing = 4 };
            btnMaximize = new CustomImageLinkButton { IsLink = false };
            btnClose = new CustomImageLinkButton { IsLink = false };

            btnImageText.Click += btnImageText_Click;
            btnImageText.DoubleClick += btnImageText_DoubleClick;
            // Maximize clicks go to the double-click handler, so both raise DoubleClick and a
            // handler cannot tell them apart.
            btnMaximize.Click += btnImageText_DoubleClick;
            btnClose.Click += btnClose_Click;
            // Right clicks are caught both on the text button and on the panel itself.
            btnImageText.MouseDown += CustomTabHeader_MouseDown;
            MouseDown += CustomTabHeader_MouseDown;

            // The expanding StackLayoutItem lets the text button take the remaining width while
            // the other two keep their sizes.
            Content = new StackLayout
            {
                Orientation = Orientation.Horizontal,
                VerticalContentAlignment = VerticalAlignment.Center,
                Items = { new StackLayoutItem(btnImageText, true), btnMaximize, btnClose }
            };
        }

        /// <summary>
        /// Call this after setting Size. It does nothing while either dimension is zero.
        /// </summary>
        public void Updatelayout()
        {
            if (size.Width == 0 || size.Height == 0)
                return;
            SetButtonSizes();
        }

        private void SetButtonSizes()
		{
			// The header counts as horizontal when it is at least as wide as tall. The shorter
			// side becomes every small button's thickness.
			bool isHorizontal = size.Width >= size.Height;
			int maxWidth = size.Width > size.Height ? size.Height : size.Width;

			// Cases are tried in order, and the first whose buttons have images wins: all three,
			// text with close, text with maximize, maximize with close, maximize alone, close
			// alone, then text. A small button gets its wider image along the header and the short
			// side across; the text button gets the rest minus 8. Example: 200x24 with 16 px
			// images gives 16x24 each and 160x24 for text.
			if (btnImageText.ImageActive != null || btnImageText.ImagePassive != null)
			{
				if (btnMaximize.ImageActive != null || btnMaximize.ImagePassive != null)
				{					
					if (btnClose.ImageActive != null || btnClose.ImagePassive != null)
					{
						var width1 = btnClose.ImageActive.Width > btnClose.ImagePassive.Width ? btnClose.ImageActive.Width : btnClose.ImagePassive.Width;
						btnClose.Size = isHorizontal ? new Eto.Drawing.Size(width1, maxWidth) : new Eto.Drawing.Size(maxWidth, width1);

						width1 = btnMaximize.ImageActive.Width > btnMaximize.ImagePassive.Width ? btnMaximize.ImageActive.Width : btnMaximize.ImagePassive.Width;
						btnMaximize.Size = isHorizontal ? new Eto.Drawing.Size(width1, maxWidth) : new Eto.Drawing.Size(maxWidth, width1);

						btnImageText.Size = isHorizontal ?
							new Eto.Drawing.Size(size.Width - btnMaximize.Width - btnClose.Width - 8, size.Height)
							: new Eto.Drawing.Size(size.Width, size.Height - btnMaximize.Height - btnClose.Height - 8);

						

						return;
					}
				}
			}

			if (btnImageText.ImageActive != null || btnImageText.ImagePassive != null)
			{
				if (btnClose.ImageActive != null || btnClose.ImagePassive != null)
				{
					var width1 = btnClose.ImageActive.Width > btnClose.ImagePassive.Width ? btnClose.ImageActive.Width : btnClose.ImagePassive.Width;
					btnClose.Size = isHorizontal ? new Eto.Drawing.Size(width1, maxWidth) : new Eto.Drawing.Size(maxWidth, width1);

					btnImageText.Size = isHorizontal
						? new Eto.Drawing.Size(size.Width - btnClose.Width - 8, size.Height)
						: new Eto.Drawing.Size(size.Width, size.Height - btnClose.Height - 8);

					return;
				}
			}

			if (btnImageText.ImageActive != null || btnImageText.ImagePassive != null)
			{
				if (btnMaximize.ImageActive != null || btnMaximize.ImagePassive != null)
				{
					var width1 = btnMaximize.ImageActive.Width > btnMaximize.ImagePassive.Width ? btnMaximize.ImageActive.Width : btnMaximize.ImagePassive.Width;
					btnMaximize.Size = isHorizontal ? new Eto.Drawing.Size(width1, maxWidth) : new Eto.Drawing.Size(maxWidth, width1);

					btnImageText.Size = isHorizontal
						? new Eto.Drawing.Size(size.Width - btnMaximize.Width - 8, size.Height)
						: new Eto.Drawing.Size(size.Width, size.Height - btnMaximize.Height - 8);

					return;
				}

			}

			// The text button has no image in this case and keeps its current size.
			if (btnMaximize.ImageActive != null || btnMaximize.ImagePassive != null)
			{
				if (btnClose.ImageActive != null || btnClose.ImagePassive != null)
				{					
					var width1 = btnMaximize.ImageActive.Width > btnMaximize.ImagePassive.Width ? btnMaximize.ImageActive.Width : btnMaximize.ImagePassive.Width;
					btnMaximize.Size = isHorizontal ? new Eto.Drawing.Size(width1, maxWidth) : new Eto.Drawing.Size(maxWidth, width1);

					width1 = btnClose.ImageActive.Width > btnClose.ImagePassive.Width ? btnClose.ImageActive.Width : btnClose.ImagePassive.Width;
					btnClose.Size = isHorizontal ? new Eto.Drawing.Size(width1, maxWidth) : new Eto.Drawing.Size(maxWidth, width1);

					return;
				}
			}

			// A lone maximize or close button takes the header size minus 8 in each direction.
			if (btnMaximize.ImageActive != null || btnMaximize.ImagePassive != null)
			{
				btnMaximize.Size = new Eto.Drawing.Size(size.Width - 8, size.Height - 8);
				return;
			}

			if (btnClose.ImageActive != null || btnClose.ImagePassive != null)
			{
				btnClose.Size = new Eto.Drawing.Size(size.Width - 8, size.Height - 8);
				return;
			}

			if (btnImageText.ImageActive != null || btnImageText.ImagePassive != null)
			{
				btnImageText.Size = new Eto.Drawing.Size(size.Width - 8, size.Height);
				return;
			}

			// With no images at all, the text button takes the width minus 8.
			btnImageText.Size = new Eto.Drawing.Size(size.Width - 8, size.Height);
		}
		
		private void CustomTabHeader_MouseDown(object sender, MouseEventArgs e)
		{
			// Alternate is Eto's secondary mouse button.
			if (e.Buttons == MouseButtons.Alternate)
			{
				var tabPage = btnImageText.Tag as CustomTabPage;
				OnTabHeaderRightClick(this, new TabHeaderRightClickEventArgs(tabPage));
				this.Invalidate();
			}
		}

        public event EventHandler<TabHeaderRightClickEventArgs> RightClick;

        public void OnTabHeaderRightClick(object sender, TabHeaderRightClickEventArgs e)
        {
            if (RightClick != null)
            {
                RightClick(sender, e);
            }
        }

        /// <summary>
        /// Same delayed-hover scheme as the button control: set on enter, checked by a worker
        /// thread after a pause, and cleared on leave, all under syncObj.
        /// </summary>
        private bool hover = false;
        private bool updateRequestForMouseEnter = false;
        private System.Threading.SynchronizationContext syncCtx;
		private object syncObj = new object();
		
		public bool Hover
        {
            get
            {
                lock (syncObj)
                {
                    return hover;
                }
            }
            set
            {
                lock (syncObj)
                {
                    hover = value;
                }
            }
        }

        private void DelayedUpdateRequest()
        {
            new Thread(DelayedUpdate).Start();
        }

        /// <summary>
        /// Records the request while hover is still set, so the matching leave restores the
        /// colours.
        /// </summary>
        private bool CheckHoverEnter
        {
            get
            {
                lock (syncObj)
                {
                    if (hover)
                    {
                        updateRequestForMouseEnter = true;
                        return true;
                    }
                    return false;
                }
            }
        }

        private bool CheckHoverLeave
        {
            get
            {
                lock (syncObj)
                {
                    hover = false;
                    return updateRequestForMouseEnter;
                }
            }
        }

        private void DelayedUpdate()
        {
            // The check runs inside the posted callback, so hover is read when the callback runs
            // rather than on the worker thread.
            System.Threading.Thread.Sleep(10);
            SafeEtoGui.SafePost(syncCtx, (x) =>
            {
                if (CheckHoverEnter)
                {
                    // Highlights the whole header and makes every button paint as hovered.
                    this.BackgroundColor = Eto.Drawing.SystemColors.Highlight;
                    btnMaximize.ForceHover = true;
                    btnClose.ForceHover = true;
                    btnImageText.ForceHover = true;
                }
            }, null);            
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            Hover = true;
            DelayedUpdateRequest();
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            if (CheckHoverLeave)
            {
                //if it was hovered - always invalidating for sure hover and actual colors
                this.BackgroundColor = selected ? SelectedColor : Eto.Drawing.SystemColors.ControlBackground;
                // Releasing ForceHover returns each button to its own hover and selected colours.
                btnMaximize.ForceHover = false;
                btnClose.ForceHover = false;
                btnImageText.ForceHover = false;
            }
        }

        private void btnClose_Click(object sender, ImageLinkButtonClickEventArgs e)
        {
            OnClose(this, EventArgs.Empty);
        }

        private void btnImageText_Click(object sender, ImageLinkButtonClickEventArgs e)
        {
            OnClick(this, EventArgs.Empty);
        }

        private void btnImageText_DoubleClick(object sender, ImageLinkButtonClickEventArgs e)
        {
            OnDoubleClick(this, EventArgs.Empty);
        }

        public event EventHandler Close;

        public void OnClose(object sender, EventArgs e)
        {
            if (Close != null)
            {
                Close(sender, e);
            }
        }

        public event EventHandler Click;

        public void OnClick(object sender, EventArgs e)
        {
            if (Click != null)
            {
                Click(sender, e);
            }
        }

        public event EventHandler DoubleClick;

        public void OnDoubleClick(object sender, EventArgs e)
        {
            if (DoubleClick != null)
            {
                DoubleClick(sender, e);
            }
        }

        public bool Selected
        {
            get { return selected; }
            set
            {
                // The background changes immediately. Each button gets the state and paints
                // BackgroundColorSelected when not hovered.
                this.BackgroundColor = value ? SelectedColor : Eto.Drawing.SystemColors.ControlBackground;
                this.selected = value;
                this.btnImageText.Selected = value;
                this.btnMaximize.Selected = value;
                this.btnClose.Selected = value;
                Invalidate();
            }
        }

		public override void SuspendLayout()
		{
			base.SuspendLayout();
		}

		public override void ResumeLayout()
		{
			base.ResumeLayout();
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
		}
	}

    /// <summary>
    /// Carries the tab page read from the text button's Tag, or null if the Tag is not a
    /// CustomTabPage.
    /// </summary>
    public class TabHeaderRightClickEventArgs
    {
        private CustomTabPage tabPage;

        public TabHeaderRightClickEventArgs(CustomTabPage tabPage)
        {
            this.tabPage = tabPage;
        }

        public CustomTabPage TabPage { get { return tabPage; } }
    }
}
