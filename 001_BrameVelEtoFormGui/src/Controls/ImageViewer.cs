/*
 * A scrolling image view. The Scrollable hosts a private ImageCanvas drawable that paints the
 * image. Setting Image or UsedFitMode, or resizing the viewer, recomputes the canvas size: in
 * Scale mode, or with no image, the canvas matches the viewer; in Actual mode it grows to the
 * image in each dimension where the image is at least as large, so the scrollbars appear. The
 * canvas computes its draw rectangle through RectangleHelper on every paint and can outline it
 * with a black border.
 */
using Eto.Drawing;
using Eto.Forms;

using BrameVel.EtoFormGui.Helpers;

using static BrameVel.EtoFormGui.Controls.ImageViewer;

using Rectangle = Eto.Drawing.Rectangle;
using RectangleF = Eto.Drawing.RectangleF;

namespace BrameVel.EtoFormGui.Controls
{
	public class ImageViewer : Scrollable
	{
		public ImageViewer()
		{
			// Content is not stretched, so the canvas keeps the size SetImageCanvasSize gives it
			// and can exceed the viewport.
			this.ExpandContentWidth = false;
			this.ExpandContentHeight = false;
			this.Border = BorderType.Bezel;
			this.Content = this.imageCanvas = new ImageCanvas(this);
		}

		private ImageCanvas imageCanvas;

		public Image Image
		{
			get => this.imageCanvas.Image;
			set
			{
				this.imageCanvas.Image = value;
				this.SetImageCanvasSize();
			}
		}

		/// <summary>
		/// Example: viewer 400x300, image 600x200 in Actual mode. The width is at least 400 and the
		/// height is under 300, so the canvas becomes 600x300 and only horizontal scrolling is
		/// possible.
		/// </summary>
		private void SetImageCanvasSize()
		{
			if (this.imageCanvas.Image == null || this.UsedFitMode == FitMode.Scale)
			{
				this.imageCanvas.Size = base.Size;

				return;
			}

			if (this.imageCanvas.Image.Width < base.Size.Width && this.imageCanvas.Image.Height < base.Size.Height)
			{
				this.imageCanvas.Size = base.Size;
			}
			else if (this.imageCanvas.Image.Width < base.Size.Width && this.imageCanvas.Image.Height >= base.Size.Height)
			{
				this.imageCanvas.Size = new Size(base.Size.Width, this.imageCanvas.Image.Size.Height);
			}
			else if (this.imageCanvas.Image.Width >= base.Size.Width && this.imageCanvas.Image.Height < base.Size.Height)
			{
				this.imageCanvas.Size = new Size(this.imageCanvas.Image.Size.Width, base.Size.Height);
			}
			else
			{
				this.imageCanvas.Size = this.imageCanvas.Image.Size;
			}
		}

		public FitMode UsedFitMode
		{
			get => this.imageCanvas.UsedFitMode;
			set
			{
				this.imageCanvas.UsedFitMode = value;
				this.SetImageCanvasSize();
				// The canvas setter ignores an unchanged mode, but the size is still recomputed
				// and the canvas repainted here.
				this.imageCanvas.Invalidate();
			}
		}

		public bool UseBorder
		{
			get => this.imageCanvas.UseBorder;
			set => this.imageCanvas.UseBorder = value;
		}

		protected override void OnSizeChanged(System.EventArgs e)
		{
			base.OnSizeChanged(e);

			this.SetImageCanvasSize();
		}

		private class ImageCanvas : Drawable
		{
			private Scrollable scrollable;
			/// <summary>
			/// Overwritten on every paint, so it only holds the rectangle from the last paint.
			/// </summary>
			protected RectangleF drawRect = new RectangleF();
			private FitMode fitMode = FitMode.Scale;
			public bool UseBorder { get; set; }

			public ImageCanvas(Scrollable scrollable)
			{
				this.scrollable = scrollable;
			}
			public FitMode UsedFitMode
			{
				get => this.fitMode;
				set
				{
					if (this.fitMode == value)
					{
						return;
					}

					this.fitMode = value;
				}
			}

			protected Image image;
			public Image Image
			{
				get => this.image;
				set
				{
					if (value == this.image)
					{
						return;
					}

					this.image = value;

					// Assigning the same image is a no-op; a new image repaints the whole canvas.
					this.Invalidate(this.Bounds);
				}
			}

			protected override void OnPaint(PaintEventArgs e)
			{
				Graphics graphics = e.Graphics;

				if (this.image == null)
				{
					// With no image the canvas is simply cleared.
					graphics.Clear(Colors.Transparent);
					return;
				}

				var imageSize = this.image.Size;

				var imageRect = new Rectangle(0, 0, imageSize.Width, imageSize.Height);
				var displayContainerRect = this.Bounds;

				// Actual mode asks for the image at its own size inside the canvas bounds. Any
				// other mode uses the scaled display rectangle.
				this.drawRect = this.UsedFitMode == FitMode.Actual
					? RectangleHelper.GetDisplayRectangleActualSize(imageRect, displayContainerRect)
					: RectangleHelper.GetDisplayRectangle(imageRect, displayContainerRect);

				var drawRectRounded = RectangleHelper.RectF2Rect(this.drawRect);

				graphics.DrawImage(this.image, imageRect, drawRectRounded);

				if (this.UseBorder)
				{
					// One pixel is taken off width and height so the outline's right and bottom
					// edges land on the image's last column and row instead of one past them.
					graphics.DrawRectangle(Pens.Black, drawRectRounded.X, drawRectRounded.Y, drawRectRounded.Width - 1, drawRectRounded.Height - 1);
				}

				base.OnPaint(e);
			}

			protected override void OnSizeChanged(System.EventArgs e)
			{
				base.OnSizeChanged(e);
				// The draw rectangle depends on Bounds, so any resize needs a full repaint.
				this.Invalidate(this.Bounds);
			}
		}

		public enum FitMode
		{
			Scale,
			Actual,
		}
	}
}
