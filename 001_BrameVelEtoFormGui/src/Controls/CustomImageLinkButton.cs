/*
 * Draws an image-and-text button on an Eto Drawable. OnPaint paints the background, image and text
 * itself from the current hover, pressed, selected, enabled and soft-disabled state. The mouse
 * handlers change that state and call Invalidate. Mouse enter sets the hover flag and starts a
 * short-lived thread; after 5 ms, if the pointer is still inside, it asks for a repaint through
 * the synchronization context captured in the constructor. Click fires on a mouse up inside the
 * bounds after a press, and DoubleClick fires on a second quick press. With Autosize set, OnLoad
 * sizes the control from its images and measured text.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading;
using Eto.Drawing;
using Eto.Forms;
using BrameVel.EtoFormGui.Helpers;

namespace BrameVel.EtoFormGui.Controls
{
    public class CustomImageLinkButton : Drawable
    {
        /// <summary>
        /// Set by every size change. Once it is true, OnLoad leaves the size alone even when
        /// Autosize is set.
        /// </summary>
        private bool sizeSet;
        /// <summary>
        /// Pointer-inside flag. It is read and written under syncObj because the delayed-invalidate
        /// thread reads it too.
        /// </summary>
        private bool hover = false;
        /// <summary>
        /// Set when the delayed enter check finds the pointer still inside. OnMouseLeave repaints
        /// only when this is set.
        /// </summary>
        private bool invalidateRequestForMouseEnter = false;
        /// <summary>
        /// The context current on the thread that created the control. The delayed repaint is
        /// posted to it from the worker thread.
        /// </summary>
        private System.Threading.SynchronizationContext syncCtx;
        private object syncObj = new object();
        /// <summary>
        /// Set by the owner through ForceHover to paint the hover background and text colour while
        /// the pointer is elsewhere. It does not change which image is drawn.
        /// </summary>
        private bool forceHover = false;
        /// <summary>
        /// True between a press on an enabled control and the next mouse up. While hovered, it
        /// selects the pressed background.
        /// </summary>
        private bool mouseDown = false;
        private bool softDisabled;
        /// <summary>
        /// Ticks of the previous mouse down. Starting at 0 means the first press can never count as
        /// a double click.
        /// </summary>
        private long lastClick = 0;

        private void DelayedInvalidateRequest()
        {
            // Each mouse enter starts a new thread, whose only job is the delayed hover check.
            new Thread(DelayedInvalidate).Start();
        }

        /// <summary>
        /// Called from the worker thread. It reports whether the pointer is still inside and, if
        /// so, records that an enter repaint was requested so that the matching leave repaints too.
        /// </summary>
        private bool CheckHoverEnter
        {
            get
            {
                lock (syncObj)
                {
                    if (hover)
                    {
                        invalidateRequestForMouseEnter = true;
                        return true;
                    }
                    return false;
                }
            }
        }

        /// <summary>
        /// Clears hover and tells OnMouseLeave whether a repaint is due. Both steps happen under
        /// one lock, so the worker's check sees a consistent state.
        /// </summary>
        private bool CheckHoverLeave
        {
            get
            {
                lock (syncObj)
                {
                    hover = false;
                    return invalidateRequestForMouseEnter;
                }
            }
        }

        private void DelayedInvalidate()
        {
            // If the pointer crosses the control and leaves within this 5 ms wait, hover is
            // already cleared and no repaint is posted.
            System.Threading.Thread.Sleep(5);
            if (CheckHoverEnter)
                SafeEtoGui.SafePost(syncCtx, (x) => { Invalidate(); }, null);
        }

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

        public Image ImageActive { get; set; }
        public Image ImagePassive { get; set; }
        public Image ImageDisabled { get; set; }

        public int Padding { get; set; }
        public int Spacing { get; set; }

        public ButtonImagePosition ImagePosition { get; set; }

        /// <summary>
        /// A soft-disabled button still raises Click and DoubleClick, but their args carry Enabled
        /// false. It paints the disabled image, and as a link it uses the disabled colours without
        /// an underline. Setting the same value again skips the repaint.
        /// </summary>
        public bool SoftDisabled
        {
            get { return softDisabled; }
            set
            {
                if (softDisabled == value)
                    return;
                softDisabled = value;
                Invalidate();
            }
        }

        public CustomImageLinkButton() : base()
        {
            // The delayed repaint goes to whichever context was current on the thread that
            // constructed the control.
            syncCtx = System.Threading.SynchronizationContext.Current;
            this.ImagePosition = ButtonImagePosition.Left;
        }

        public event EventHandler<ImageLinkButtonClickEventArgs> Click;

        protected virtual void OnClick(ImageLinkButtonClickEventArgs e)
        {
            if (Click != null)
            {
                Click(this, e);
            }
        }

        public event EventHandler<ImageLinkButtonClickEventArgs> DoubleClick;

        protected virtual void OnDoubleClick(ImageLinkButtonClickEventArgs e)
        {
            if (DoubleClick != null)
            {
                DoubleClick(this, e);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // Ticks are 100 ns, so 3,000,000 ticks is 0.3 s. A press within 0.3 s of the previous
            // one raises DoubleClick, enabled or not. Example: presses at 1.00 s and 1.25 s differ
            // by 2,500,000 ticks, so the second one counts.
            var curTick = DateTime.Now.Ticks;
            if (curTick - lastClick < 3000000)
                OnDoubleClick(new ImageLinkButtonClickEventArgs(!SoftDisabled));
            // Stored after the check, so a third quick press also counts as a double click against
            // the second.
            lastClick = curTick;

            // A disabled control never enters the pressed state, so its mouse up raises no Click.
            if (this.Enabled)
            {
                mouseDown = true;
                Invalidate();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            // Bounds run from the local origin. Releasing outside after a press cancels the click
            // but still clears the pressed look.
            Rectangle bounds = new Rectangle(Size);
            if (mouseDown && bounds.Contains((Point)e.Location))
            {
                mouseDown = false;
                this.Invalidate();
                OnClick(new ImageLinkButtonClickEventArgs(!SoftDisabled));
            }
            else
            {
                mouseDown = false;
                this.Invalidate();
            }
        }

        public override bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                // Repaints only when the value actually changes and the control is loaded.
                if (this.Enabled != value)
                {
                    base.Enabled = value;
                    if (this.Loaded)
                        Invalidate();
                }
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            if (this.Loaded)
                Invalidate();
            // Set after any size change, including the one OnLoad makes itself.
            sizeSet = true;
        }

        public Color? ForegroundColorActive { get; set; }
        public Color? ForegroundColorPassive { get; set; }
        public Color? ForegroundColorDisabledActive { get; set; }
        public Color? ForegroundColorDisabledPassive { get; set; }

        public bool TransparentBackground { get; set; }

        public Color? BackgroundColorActive { get; set; }
        public Color? BackgroundColorPassive { get; set; }

        public Color? BackgroundColorSelected { get; set; }
        public Color? BackgroundColorPressed { get; set; }

        private string text;
        public string Text
        {
            get { return this.text; }
            set
            {
                this.text = value;
                this.Invalidate();
            }
        }

        public bool IsLink { get; set; }

        public Orientation Orientation { get; set; }

        public bool Autosize { get; set; }

        public string Name { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Only runs with Autosize. It takes the largest width and height over all three
            // images, so the control fits whichever image gets drawn.
            if (!this.Autosize)
                return;
            bool isImage = false;
            bool isText = false;
            int imageWidth = 0;
            int imageHeight = 0;
            if (ImageActive != null)
            {
                if (ImageActive.Size.Width > imageWidth)
                    imageWidth = ImageActive.Size.Width;
                if (ImageActive.Size.Height > imageHeight)
                    imageHeight = ImageActive.Size.Height;
                isImage = true;
            }
            if (ImagePassive != null)
            {
                if (ImagePassive.Size.Width > imageWidth)
                    imageWidth = ImagePassive.Size.Width;
                if (ImagePassive.Size.Height > imageHeight)
                    imageHeight = ImagePassive.Size.Height;
                isImage = true;
            }
            if (ImageDisabled != null)
            {
                if (ImageDisabled.Size.Width > imageWidth)
                    imageWidth = ImageDisabled.Size.Width;
                if (ImageDisabled.Size.Height > imageHeight)
                    imageHeight = ImageDisabled.Size.Height;
                isImage = true;
            }
            SizeF textSize = new SizeF(0, 0);
            if (!string.IsNullOrEmpty(text))
            {
                // Uses the Font property when set, otherwise the system label font, which is also
                // what OnPaint draws with when Font is null.
                Font textFont = Font ?? SystemFonts.Label();
                textSize = textFont.MeasureString2(text, widthPrecision: true);
                isText = true;
            }

            if (!sizeSet)
            {
                // Example: widest image 16, text width 40.2, Padding 2, Spacing 4. Round(40.7) =
                // 41, so the width is 16 + 41 + 4 + 4 = 65. Spacing counts only when there is both
                // an image and text.
                int width = imageWidth + (int)Math.Round(textSize.Width + 0.5) + Padding * 2 + (isImage && isText ? Spacing : 0);
                int height1 = (int)Math.Round(textSize.Height + 0.5);
                // Padding is added only when the text is at least as tall as the image. Example:
                // image 16 and text 13.3 give Round(13.8) = 14, so the height is 16. Text 18.2
                // instead gives 19 + 2 * Padding.
                int height = imageHeight > height1 ? imageHeight : height1 + Padding * 2;

                // Vertical orientation swaps width and height, matching the 90 degree rotation in
                // OnPaint.
                this.Size = this.Orientation == Orientation.Horizontal ? new Size(width, height) : new Size(height, width);
            }
        }

        public bool ForceHover
        {
            set { this.forceHover = value; }
        }

        /// <summary>
        /// When null, text is measured and drawn with the system label font.
        /// </summary>
        public Font Font { get; set; }

        public bool Selected { get; set; }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            // Link-style buttons show the pointer cursor only while the mouse is over them.
            if (this.IsLink)
                this.Cursor = Cursors.Pointer;
            // Hover is set before the thread starts, so the thread finds it true unless the
            // pointer leaves during the wait.
            Hover = true;
            DelayedInvalidateRequest();
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            if (this.IsLink)
                this.Cursor = Cursors.Default;
            if (CheckHoverLeave)
                this.Invalidate();
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);

            Graphics graphics = pe.Graphics;
            // Links and transparent buttons skip the fill and show what lies behind them.
            if (!this.IsLink && !this.TransparentBackground)
            {
                Rectangle bounds = new Rectangle(this.Size);
                var backgroundColorActive = BackgroundColorActive != null ? BackgroundColorActive.Value : SystemColors.Highlight;
                var backgroundColorPassive = BackgroundColorPassive != null ? BackgroundColorPassive.Value : SystemColors.ControlBackground;
                var backgroundColorSelected = BackgroundColorSelected != null ? BackgroundColorSelected.Value : Color.FromRgb(0xC5D6FF);
                var backgroundColorPressed = BackgroundColorPressed != null ? BackgroundColorPressed.Value : Colors.White;

                // When disabled, the active colour is replaced by the passive one, so hovering
                // shows no change.
                if (!this.Enabled)
                    backgroundColorActive = backgroundColorPassive;
                // Order of choice: hovered or forced and pressed gives the pressed colour; hovered
                // gives active; not hovered and Selected gives selected; otherwise passive.
                var backgroundColor = this.Hover || forceHover ? (mouseDown ? backgroundColorPressed : backgroundColorActive) : (Selected ? backgroundColorSelected : backgroundColorPassive);
                graphics.FillRectangle(backgroundColor, bounds);
            }
            // Missing images are filled in from each other and written back to the properties:
            // passive from active, active from passive, disabled from passive. All stay null if
            // neither active nor passive was set.
            if (ImagePassive == null)
                ImagePassive = ImageActive;
            if (ImageActive == null)
                ImageActive = ImagePassive;
            if (ImageDisabled == null)
                ImageDisabled = ImagePassive;
            // Any position other than Left or Right places the image above the text, both centred.
            bool imageStacked = ImagePosition != ButtonImagePosition.Left && ImagePosition != ButtonImagePosition.Right;
            SizeF textSize = SizeF.Empty;
            Font textFont = SystemFonts.Default();
            if (!String.IsNullOrEmpty(Text))
            {
                if (Font == null)
                {
                    // A hovered link gets an underline unless soft-disabled. A new Font is built
                    // so the decoration can differ from the Font property.
                    textFont = SystemFonts.Label(null, this.Hover && this.IsLink && !SoftDisabled ? FontDecoration.Underline : FontDecoration.None);
                }
                else
                    textFont = new Font(Font.Family, Font.Size, Font.FontStyle, this.Hover && this.IsLink && !SoftDisabled ? FontDecoration.Underline : FontDecoration.None);
                textSize = graphics.MeasureString2(textFont, Text, widthPrecision: true);
            }
            // Disabled or soft-disabled takes priority over hover. ForceHover does not switch to
            // the active image.
            Image img = !Enabled || SoftDisabled ? ImageDisabled : this.Hover ? ImageActive : ImagePassive;
            if (img != null)
            {
                Size size = img.Size;
                if (Orientation == Orientation.Horizontal)
                {
                    // Despite its name, x is the vertical position. When stacked, the image,
                    // Spacing and text block is centred vertically; otherwise the image alone is
                    // centred using integer division. Example: height 24 and image 16 give (24 -
                    // 16) / 2 = 4.
                    float x = imageStacked ? (this.Size.Height - size.Height - Spacing - textSize.Height) / 2 : (this.Size.Height - size.Height) / 2;
                    // Horizontally, the image is centred when stacked, otherwise placed Padding
                    // from the left.
                    graphics.DrawImage(img, imageStacked ? (this.Size.Width - size.Width) / 2f : Padding, x);
                }
                else
                {
                    // The image is rotated 90 degrees about its own centre. Half of (image width
                    // minus control width), using integer division, becomes its y offset in the
                    // rotated frame.
                    var shiftFromEnd = (size.Width - this.Size.Width) / 2;
                    var angle = 90;
                    var pivotPoint = new PointF(img.Size.Width / 2, img.Size.Height / 2);
                    // Saving and restoring the transform confines the rotation to this image.
                    graphics.SaveTransform();
                    var matrix = Matrix.Create();
                    matrix.RotateAt(angle, pivotPoint);
                    graphics.MultiplyTransform(matrix);
                    graphics.DrawImage(img, Padding, shiftFromEnd);
                    graphics.RestoreTransform();

                }
            }
            if (!String.IsNullOrEmpty(Text))
            {
                var textToShow = Text;

                Color textColor;
                if (this.IsLink)
                {
                    // Link colours: normal state uses the active or passive colour, falling back
                    // to blue. Soft-disabled uses the disabled-active colour (falling back to dark
                    // red) when hovered, and the disabled-passive colour (falling back to the
                    // system disabled text colour) otherwise.
                    textColor = !this.SoftDisabled ?
                        (this.Hover ? (this.ForegroundColorActive == null ? Colors.Blue : ForegroundColorActive.Value) : this.ForegroundColorPassive == null ? Colors.Blue : this.ForegroundColorPassive.Value)
                        : (this.Hover ? (this.ForegroundColorDisabledActive == null ? Colors.DarkRed : ForegroundColorDisabledActive.Value) : this.ForegroundColorDisabledPassive == null ? SystemColors.DisabledText : this.ForegroundColorDisabledPassive.Value);
                }
                else
                {
                    if (this.Enabled)
                    {
                        // A hovered or forced button that is Selected uses white text. Otherwise
                        // the active or passive colour is used, falling back to the control text
                        // colour.
                        textColor = (this.Hover || forceHover ? (this.Selected ? Colors.White : this.ForegroundColorActive ?? SystemColors.ControlText) : this.ForegroundColorPassive ?? SystemColors.ControlText);
                    }
                    else
                        textColor = SystemColors.DisabledText;
                }
                float angle = Orientation == Orientation.Horizontal ? 0 : 90;
                int size = Orientation == Orientation.Horizontal ? this.Size.Width : this.Size.Height;
                int imgSize = img != null ? (Orientation == Orientation.Horizontal ? img.Width : img.Height) : 0;
                // The text's room along its direction is the control length minus 4, minus both
                // paddings, the spacing and the image when side by side. Example: width 100,
                // Padding 2, Spacing 4 and a 16 px image give 100 - 12 - 16 = 72.
                int stop = 4;
                if (!imageStacked)
                    stop += Padding * 2 + ((img != null && !String.IsNullOrEmpty(this.Text)) ? Spacing : 0);
                int maxTextWidth = size - stop;
                if (!imageStacked)
                    maxTextWidth -= imgSize;
                if (textSize.Width > maxTextWidth)
                {
                    StringBuilder sb = new StringBuilder();
                    string test = string.Empty;
                    SizeF testSize = SizeF.Empty;
                    // Each pass measures the current prefix plus "..." before appending the next
                    // character. At the first one too wide, one character is dropped, so the shown
                    // string is the last that fit. If "..." alone is too wide, it is shown anyway.
                    // If nothing overflows, all but the final character plus "..." is used.
                    for (int i = 0; i < text.Length; i++)
                    {
                        test = string.Format("{0}...", sb.ToString());
                        testSize = graphics.MeasureString2(textFont, test, widthPrecision: true);
                        if (testSize.Width > maxTextWidth)
                        {
                            if (i > 0)
                            {
                                test = string.Format("{0}...", sb.ToString(0, sb.Length - 1));
                                testSize = graphics.MeasureString2(textFont, test, widthPrecision: true);
                            }
                            break;
                        }

                        sb.Append(Text[i]);
                    }
                    textToShow = test;
                    textSize = testSize;
                }

                // Text starts after the image plus Padding, with Spacing between them only when
                // both are present.
                int shift = Padding;
                if (!imageStacked && img != null && !String.IsNullOrEmpty(this.Text))
                {
                    shift += Spacing;
                }
                float x;
                float y;
                if (imageStacked)
                {
                    if (Orientation == Orientation.Horizontal)
                    {
                        x = (this.Size.Width - textSize.Width) / 2;
                        // The text sits below the image by the image height plus Spacing, inside
                        // the vertically centred block.
                        y = (this.Size.Height - (img != null ? img.Height : 0) - textSize.Height) / 2 + (img != null ? img.Height + Spacing : 0);
                    }
                    else
                    {
                        x = (this.Size.Width - (img != null ? img.Height : 0) - textSize.Height) / 2 + (img != null ? img.Height + Spacing : 0);
                        y = (this.Size.Height - textSize.Width) / 2;
                    }
                }
                else
                    if (Orientation == Orientation.Horizontal)
                {
                    x = (img != null ? img.Width : 0) + shift;
                    y = (this.Size.Height - textSize.Height) / 2;
                }
                else
                {
                    // x is (Width + text height) / 2; for example, width 24 and text height 14
                    // give 19. The text is rotated 90 degrees about this point, and y starts past
                    // the image and shift.
                    x = this.Size.Width - (this.Size.Width - textSize.Height) / 2;
                    y = (img != null ? img.Width : 0) + shift;
                }

                var point = new PointF(x, y);
                // An angle of 0 leaves horizontal text unrotated. Restoring the transform keeps
                // the rotation from affecting later drawing.
                graphics.SaveTransform();
                var matrix = Matrix.Create();
                matrix.RotateAt(angle, point);
                graphics.MultiplyTransform(matrix);
                graphics.DrawText2(textFont, textColor, point, textToShow);
                graphics.RestoreTransform();
            }
        }
    }

    /// <summary>
    /// Enabled holds the inverse of SoftDisabled at the moment of the click, not the control's
    /// Enabled property.
    /// </summary>
    public class ImageLinkButtonClickEventArgs
    {
        private bool enabled;

        public ImageLinkButtonClickEventArgs(bool enabled)
        {
            this.enabled = enabled;
        }

        public bool Enabled { get { return enabled; } }
    }
}
