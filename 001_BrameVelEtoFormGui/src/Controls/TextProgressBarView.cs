/*
 * Shows a progress bar with a centered text line built by the controller. On Mac the label sits
 * above the bar in a stack; elsewhere it is laid over the bar in a PixelLayout that stretches both
 * to its own size. Progress and maximum are cached in fields so their getters return at once.
 * Setters store the value and marshal the control update through SafeEtoGui.
 */
using System;
using Eto.Drawing;
using Eto.Forms;
using BrameVel.WinFormGui.Controls;
namespace BrameVel.EtoFormGui.Controls
{
    public class TextProgressBarView : Panel, ITextProgressBarView
    {
        TextProgressBarController controller;
        int progress;
        int maximum;

        ProgressBar prbProgress;
        Label lblProgress;
        PixelLayout pl;
        StackLayout backgroundLayout;
        Control overlayPanel;

        public TextProgressBarView()
        {
            this.controller = new TextProgressBarController(this);
            
            this.InitializeComponent();

            // Seeds the caches from the new bar's defaults.
            this.maximum = prbProgress.MaxValue;
            this.progress = prbProgress.Value;
        }

        public string ActionText
        {
            get { return this.controller.ActionText; }
            set { this.controller.ActionText = value; }
        }

        public TextProgressBarController Controller
        {
            get { return this.controller; }
            set { this.controller = value; }
        }

        public bool IsFormDisposed
        {
            get { return this.IsDisposed; }
        }

        public int Maximum
        {
            get { return this.maximum; }
            set
            {
                this.maximum = value;
                // The update is posted, so Maximum returns the new value before the bar shows it.
                SafeEtoGui.SafePost(() =>
                {
                    prbProgress.MaxValue = value;
                });
            }
        }

        public int GetValue()
        {
            return this.progress;
        }

        public void SetValue(int fetched)
        {
            // Stored before the send so GetValue sees the new value at once; the label is rebuilt
            // in the same UI call that sets the bar value.
            this.progress = fetched;
            SafeEtoGui.SuperSafeSend(() =>
            {
                prbProgress.Value = fetched;
                this.UpdateText();
            }
            , false);
        }

        public bool Indeterminate
        {
            get
            {
                return prbProgress.Indeterminate;
            }

            set
            {
                prbProgress.Indeterminate = value;
            }
        }

        public bool ShowPercentageOnly
        {
            get { return this.controller.ShowPercentageOnly; }
            set { this.controller.ShowPercentageOnly = value; }
        }

        private void UpdateText()
        {
            lblProgress.Text = this.controller.BuildText();
        }
        
        /// <summary>
        /// On non-Mac platforms both children are placed at 0,0, so the label covers the bar. The
        /// SizeChanged handler resizes both to the layout's size on every change.
        /// </summary>
        private void InitializeComponent()
        {
            Control cntLblProgress;

            if (this.Platform.IsMac)
            {
                this.Content = new StackLayout()
                {
                    BackgroundColor = SystemColors.Control,
                    Padding = new Padding(3, 0),
                    HorizontalContentAlignment = HorizontalAlignment.Stretch,
                    Items =
                    {
                        new StackLayoutItem(cntLblProgress = lblProgress = new Label() { TextAlignment = TextAlignment.Center }, false),
                        new StackLayoutItem(prbProgress = new ProgressBar(), true)
                    }
                };
            }
            else
            {
                pl = new PixelLayout();

                backgroundLayout = new StackLayout()
                {
                    Orientation = Orientation.Horizontal,
                    HorizontalContentAlignment = HorizontalAlignment.Stretch,
                    VerticalContentAlignment = VerticalAlignment.Center,
                    Items =
                    {
                        new StackLayoutItem(prbProgress = new ProgressBar { Height = 23 }, expand: true)
                    }
                };
                pl.Add(backgroundLayout, new Point(0, 0));
                pl.Add(overlayPanel = cntLblProgress = lblProgress = new Label() { TextAlignment = TextAlignment.Center, VerticalAlignment = VerticalAlignment.Center }, new Point(0, 0));

                this.Content = pl;

                this.pl.SizeChanged += (object sender, EventArgs e) =>
                {
                    this.backgroundLayout.Size = new Size(pl.Width, pl.Height);
                    this.pl.Move(backgroundLayout, 0,0);
                    this.overlayPanel.Size = new Size(pl.Width, pl.Height);
                };
            }
        }

        /// <summary>
        /// Applies the same resize as the SizeChanged handler in InitializeComponent.
        /// </summary>
        private void vc(object sender, EventArgs e)
        {
            this.backgroundLayout.Size = new Size(this.pl.Width, this.pl.Height);
            this.pl.Move(backgroundLayout, 0, 0);
            this.overlayPanel.Size = new Size(this.pl.Width, this.pl.Height);
        }
    }
}
