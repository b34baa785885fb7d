/*
 * Shows a resource's URL above one of two interchangeable views: its text in a searchable text
 * editor, or an image with read-only weight and size fields and two buttons that pick the fit
 * mode. A controller supplied through Controller pushes content in through the IHtmlWindowView
 * methods, and OnLoad asks it to load content only when the hosting tab page is visible.
 * SwitchPanels decides which of the two prebuilt layout items sits under the URL row. The fit
 * mode, held in rbKeepSize.Selected, is applied again whenever a new image arrives or the image
 * container is resized.
 */
using System;
using System.ComponentModel;
using Eto.Forms;
using Eto.Drawing;
using BrameVel.EtoFormGui.Controls;
using BrameVel.EtoFormGui.Controls.SearchPanelStuff;
using BrameVel.EtoFormGui.Forms;
using BrameVel.WinFormGui.Tools;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.GuiInterfaces;
using System.Resources;
using Eto.Forms.ThemedControls;
namespace BrameVel.EtoFormGui.Tools
{
	public class HtmlWindow : Eto.Forms.Panel, IHtmlWindowView, ITabFormRef, ILocalizedTitle
	{
		#region Private Data

		/// <summary>
		/// Stored by casting in the Controller setter; OnLoad, DisplayContentImage and OnFormClosed
		/// all dereference it, so it must be set before any of them run.
		/// </summary>
		private HtmlWindowController controller;

		/// <summary>
		/// Expected to be a CustomTabPage, because IsToolVisible casts it to that type.
		/// </summary>
		private ITabForm tabForm;

        /// <summary>
        /// Last text passed to DisplayImageSize; when it is empty or "?", DisplayContentImage works
        /// out a pixel size from the decoded bitmap itself.
        /// </summary>
        private string sizeTxt;

		private Label tsLblUrl;
		private TextBox tsTxtUrl;
		private TextEditor textEditor;
		private SearchPanel searchPanel;
        private ImageViewer imageViewer;
		private Label lblImgWeight;
		private TextBox txtImgWeight;
		private Label lblImgSize;
		private TextBox txtImgSize;
        private CustomImageLinkButton rbKeepSize;
        private CustomImageLinkButton rbAdaptSize;

        /// <summary>
        /// Root layout: it holds the URL row first, followed by sliText or sliImage once
        /// SwitchPanels has added one.
        /// </summary>
        StackLayout sl;
        StackLayoutItem sliText;
        StackLayoutItem sliImage;
        StackLayout imageContainer;

		#endregion

        public HtmlWindow()
		{
			// Must run first, because the search panel, the buttons and the container wired up
			// below are created there.
			InitializeComponent();

            // The search panel drives the text editor directly as its searcher.
            searchPanel.Searcher = this.textEditor;

            rbKeepSize.Click += new EventHandler<ImageLinkButtonClickEventArgs>(RbKeepSize_Click);
            rbAdaptSize.Click += new EventHandler<ImageLinkButtonClickEventArgs>(RbAdaptSize_Click);
            this.imageContainer.SizeChanged += new EventHandler<EventArgs>(imageContainer_SizeChanged);

            // Fills in the localized texts once during construction.
            Instance_LanguageChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Builds the text and image layouts into sliText and sliImage but adds only the URL row to
        /// sl. rbAdaptSize starts selected, so images are scaled until the user picks actual size.
        /// </summary>
        void InitializeComponent()
        {
            sliText = new StackLayoutItem(new StackLayout
            {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                Items =
                {
                    new StackLayoutItem(textEditor = new TextEditor(), VerticalAlignment.Stretch, true),
                    new StackLayoutItem(searchPanel = new SearchPanel(), false)
                }
            }, true);

            sliImage = new StackLayoutItem(new StackLayout
            {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                VerticalContentAlignment = VerticalAlignment.Stretch,
                Spacing = 6,
                Items =
                {
                    new StackLayoutItem(imageContainer = new StackLayout
                    {
                        HorizontalContentAlignment = HorizontalAlignment.Stretch,
                        VerticalContentAlignment = VerticalAlignment.Stretch,
                        Items =
                        {
                            new StackLayoutItem(imageViewer = new ImageViewer { UseBorder = true }, true)
                        }
                    }, true),
                    new StackLayout
                    {
                        Orientation = Orientation.Horizontal,
                        HorizontalContentAlignment = HorizontalAlignment.Stretch,
                        VerticalContentAlignment = VerticalAlignment.Center,
                        Spacing = 6,
                        Items =
                        {
                            new StackLayoutItem(new TableLayout
                            {
                                Spacing = new Size(0, 2),
                                Rows =
                                {
                                    new TableRow(
                                        new TableCell(lblImgWeight = new Label(), false),
                                        new TableCell(txtImgWeight = new TextBox
                                        {
                                            ReadOnly = true,
                                            BackgroundColor = SystemColors.Control,
                                            TextAlignment = TextAlignment.Center
                                        }, true)),
                                    new TableRow(
                                        new TableCell(lblImgSize = new Label(), false),
                                        new TableCell(txtImgSize = new TextBox
                                        {
                                            ReadOnly = true,
                                            BackgroundColor = SystemColors.Control,
                                            TextAlignment = TextAlignment.Center
                                        }, true))
                                }
                            }, true),
                            new StackLayoutItem(rbAdaptSize = new CustomImageLinkButton
                            {
                                ImageActive = bmpScaleCanvas,
                                Size = new Size(44, 44),
                                Padding = 13,
                                ImagePosition = ButtonImagePosition.Above,
                                Selected = true
                            }, false),
                            new StackLayoutItem(rbKeepSize = new CustomImageLinkButton
                            {
                                ImageActive = bmpActualSize,
                                Size = new Size(44, 44),
                                Padding = 13,
                                ImagePosition = ButtonImagePosition.Above
                            }, false)
                        }
                    }
                }
            }, true);

            sl = new StackLayout
            {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                VerticalContentAlignment = VerticalAlignment.Stretch,
                Padding = 6,
                Spacing = 6,
                Items =
                {
                    new StackLayoutItem(new StackLayout
                    {
                        Orientation = Orientation.Horizontal,
                        HorizontalContentAlignment = HorizontalAlignment.Stretch,
                        VerticalContentAlignment = VerticalAlignment.Center,
                        Spacing = 6,
                        Items =
                        {
                            new StackLayoutItem(tsLblUrl = new Label(), false),
                            new StackLayoutItem(tsTxtUrl = new TextBox
                            {
                                ReadOnly = true,
                                BackgroundColor = SystemColors.Control
                            }, true)
                        }
                    }, false)
                }
            };

            Content = sl;
        }

        /// <summary>
        /// Reapplies the selected fit mode after a resize, but only while an image is shown.
        /// </summary>
        void imageContainer_SizeChanged(object sender, EventArgs e)
        {
            if (this.imageViewer.Image != null)
            {
                if (this.rbKeepSize.Selected)
                    KeepSize();
                else
                    AdaptSize();
            }
        }

        /// <summary>
        /// The two buttons behave like a radio pair: a click on the already selected one does
        /// nothing, otherwise the Selected flags swap, both buttons are invalidated so they redraw,
        /// and the new mode is applied.
        /// </summary>
        void RbKeepSize_Click(object sender, ImageLinkButtonClickEventArgs e)
        {
            if (rbKeepSize.Selected)
                return;

            rbKeepSize.Selected = true;
            rbKeepSize.Invalidate();
            rbAdaptSize.Selected = false;
            rbAdaptSize.Invalidate();

            KeepSize();
        }

        void KeepSize()
        {
            this.imageViewer.UsedFitMode = ImageViewer.FitMode.Actual;
        }

        void RbAdaptSize_Click(object sender, ImageLinkButtonClickEventArgs e)
        {
            if (rbAdaptSize.Selected)
                return;

            rbAdaptSize.Selected = true;
            rbAdaptSize.Invalidate();
            rbKeepSize.Selected = false;
            rbKeepSize.Invalidate();

            AdaptSize();
        }

        void AdaptSize()
        {
            this.imageViewer.UsedFitMode = ImageViewer.FitMode.Scale;
        }

        /// <summary>
        /// Content is loaded only if the tab is visible at load time.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (this.IsToolVisible())
                controller.LoadContent();
        }

        /// <summary>
        /// Loaded once per type from embedded resources and shared by every instance; field
        /// initializers run before the constructor, so they are ready for InitializeComponent.
        /// </summary>
        static readonly Eto.Drawing.Bitmap bmpScaleCanvas = Eto.Drawing.Bitmap.FromResource("BrameVel.EtoFormGui.Images.CanvasScale_16.png");
        static readonly Eto.Drawing.Bitmap bmpActualSize = Eto.Drawing.Bitmap.FromResource("BrameVel.EtoFormGui.Images.ActualSize_16.png");

        #region View Contract Implementation

        private void Instance_LanguageChanged(object sender, EventArgs e)
        {
            // Texts come from the resources of the WinFormGui HtmlWindow type, so the keys follow
            // that form's control names.
            ComponentResourceManager resources = new ComponentResourceManager(typeof(BrameVel.WinFormGui.Tools.HtmlWindow));
            tsLblUrl.Text = resources.GetString("tsLblUrl.Text");

            lblImgWeight.Text = resources.GetString("lblImgWeight.Text");
            lblImgSize.Text = resources.GetString("lblImgSize.Text");
            rbKeepSize.Text = resources.GetString("rbKeepSize.Text");
            rbAdaptSize.Text = resources.GetString("rbAdaptSize.Text");

            resources = new ComponentResourceManager(typeof(BrameVel.WinFormGui.Controls.SearchPanel));
            searchPanel.SetMatchCaseText(resources.GetString("chkMatchCase.Text"));
        }
		
		#endregion

		#region ILocalizedTitle implementation

		public string LocalizedTitle
		{
			get
			{
				ComponentResourceManager resources = new ComponentResourceManager(typeof(BrameVel.WinFormGui.Tools.HtmlWindow));
				return resources.GetString("$this.Text");
			}
		}

		#endregion

        public bool IsToolVisible()
		{
            // Throws if TabForm is unset or is not a CustomTabPage.
            return ((CustomTabPage)tabForm).IsVisible;
		}

        public void SetHighlighting(string syntaxName)
        {

        }

		#region IHtmlWindowView

		void IHtmlWindowView.DisplayContentUrl(string resourceUrl)
        {
			tsTxtUrl.Text = resourceUrl;
        }

        void IHtmlWindowView.DisplayContentText(string html)
        {
            textEditor.Text = html;
        }

        /// <summary>
        /// With null bytes the viewer is simply set to null. Otherwise the previous image is
        /// detached and disposed before decoding; if decoding throws, the exception is swallowed,
        /// imgP stays null and the viewer is left empty.
        /// </summary>
        void IHtmlWindowView.DisplayContentImage(byte[] imgBytes)
        {
            Eto.Drawing.Bitmap imgP = null;
            if (imgBytes != null)
            {
                Eto.Drawing.Image prevImg = this.imageViewer.Image;
                if (prevImg != null)
                {
                    // Clearing the viewer before Dispose keeps it from holding a disposed image.
                    this.imageViewer.Image = null;
                    prevImg.Dispose();
                }

                try
                {
                    imgP = new Eto.Drawing.Bitmap(imgBytes);
                }
                catch (System.Exception)
                {
                }
            }

            this.imageViewer.Image = imgP;

            if (imgP != null)
            {
                if (rbKeepSize.Selected)
                    KeepSize();
                else
                    AdaptSize();
            }

            if (imgP != null)
            {
                // A size is computed only when the controller has not already supplied one; for an
                // 800×600 bitmap, w = 800 and h = 600 go to GetFormattedImageSizePixel and the
                // result goes through DisplayImageSize.
                if (String.IsNullOrEmpty(this.sizeTxt) || this.sizeTxt == "?")
                {
                    var size = imgP.Size;
                    var w = size.Width;
                    var h = size.Height;
                    var sz = controller.GetFormattedImageSizePixel(w, h);
                    (this as IHtmlWindowView).DisplayImageSize(sz);
                }
            }
        }

        /// <summary>
        /// First removes the item for the other mode, then adds the wanted one if it is missing.
        /// Because of the Contains checks, calling it again with the same flag changes nothing, and
        /// the added item always lands after the URL row.
        /// </summary>
        void IHtmlWindowView.SwitchPanels(bool isImage)
		{
			if (isImage && sl.Items.Contains(this.sliText))
				sl.Items.Remove(this.sliText);

			if (!isImage && sl.Items.Contains(this.sliImage))
				sl.Items.Remove(this.sliImage);

			if (isImage && !sl.Items.Contains(this.sliImage))
                sl.Items.Add(this.sliImage);

			if (!isImage && !sl.Items.Contains(this.sliText))
                sl.Items.Add(this.sliText);
		}

        void IHtmlWindowView.DisplayImageWeight(string weightTxt)
        {
			txtImgWeight.Text = weightTxt;
        }

        void IHtmlWindowView.DisplayImageSize(string sizeTxt)
        {
			// Remembered so DisplayContentImage can tell whether a size text has already been
			// provided.
			this.sizeTxt = sizeTxt;
			txtImgSize.Text = sizeTxt;
        }

		#endregion

		#region ISearchable member

		/// <summary>
		/// Find the line & column position of beginning of next match
		/// and then find the line & column position of end of match 
        /// to highlight the matching string.
		/// </summary>
		/// <param name="line">Line No.</param>
		/// <param name="column">Col No.</param>
		/// <param name="length">match case string length.</param>
		public void HighlightFragment(int line, int column, int length)
		{
			textEditor.HighlightFragment(line, column, length);
		}

		#endregion

		#region ILinenizable Member

		internal void HighlightLine(int line)
		{
			textEditor.HighlightLine(line);
		}

		#endregion

        /// <summary>
        /// Use this handler instead of Form Closing. 
        /// It is called when [x] of tab in multiple tabpages is clicked.
        /// </summary>
        public void OnFormClosed()
        {
            // The controller is notified first and then asked to close; this class's own CloseForm
            // does nothing.
            controller.OnFormClosed();
            controller.CloseForm(); // true directed closing.
        }

        #region IClosableForm implementation

        public void CloseForm()
        {
            // do nothing
        }

        public void DisposeForm()
        {
            // The IsDisposed check lets DisposeForm be called more than once.
            if (!base.IsDisposed)
                base.Dispose();
        }

        public bool IsFormDisposed { get { return false; } }

        public bool IsSomethingDisposed()
        {
            return false;
        }

        #endregion
    
		public IController Controller 
		{ 
			// Throws InvalidCastException if the value is not an HtmlWindowController.
			set { controller = (HtmlWindowController) value; }
			get { return controller; }
		}

        public ITabForm TabForm
        {
            set { tabForm = value; }
            get { return tabForm; }
        }
	}
}
