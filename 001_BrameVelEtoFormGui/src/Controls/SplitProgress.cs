/*
 * Provides a status-style strip with a stretching text progress bar and a fixed-size stop button.
 * Progress values and the maximum are passed through to the bar's own controller, and a click on
 * the stop button raises Stopped. CanStopProcessing hides or shows the button and adjusts the
 * spacing to match. Sizes, padding and spacing differ when Platform.IsMac is true.
 */
using System;
using Eto.Drawing;
using Eto.Forms;
using BrameVel.WinFormGui.Controls;

namespace BrameVel.EtoFormGui.Controls
{
    public class SplitProgress : Panel, ISplitProgressView
    {
        private SplitProgressController controller;
        private StackLayout splitContainer;
        private TextProgressBarView pbLoad;
        private Button btnStopProcessing;

        public SplitProgress()
        {
            InitializeComponent();
            // Translate writes to btnStopProcessing, so it has to run after InitializeComponent
            // creates the button.
            Translate();

            // Create controllers
            Controller = new SplitProgressController(this);

            btnStopProcessing.Click += btnStopProcessing_Click;
        }

        private void Translate()
        {
            var componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(BrameVel.WinFormGui.Controls.SplitProgress));
            this.btnStopProcessing.Text = componentResourceManager.GetString("btnStopProcessing.Text");
        }

        public SplitProgressController Controller
        {
            get
            {
                return controller;
            }
            set
            {
                controller = value;
            }
        }

        /// <summary>
        /// Blocks maps to a determinate bar and Continuous to an indeterminate one; any other value
        /// throws NotImplementedException.
        /// </summary>
        public void SetProgressStyle(SplitProgressController.ProgressStyle progressStyle)
        {
            switch (progressStyle)
            {
                case SplitProgressController.ProgressStyle.Blocks:
                    pbLoad.Indeterminate = false;
                    break;
                case SplitProgressController.ProgressStyle.Continuous:
                    pbLoad.Indeterminate = true;
                    break;
                default:
                    throw new NotImplementedException();
            }
        }

        public bool CanStopProcessing
        {
            get
            {
                return btnStopProcessing.Visible;
            }
            set
            {
                btnStopProcessing.Visible = value;
                // Spacing drops to zero when the button is hidden, so no gap is left beside the
                // bar. When the button is shown, spacing returns to the same Mac and non-Mac
                // values used in InitializeComponent.
                splitContainer.Spacing = value ? (Platform.IsMac ? 1 : 5) : 0;
            }
        }

        /// <summary>
        /// The percentage is stored in the progress bar's controller, not in this panel.
        /// </summary>
        public double Percentage
        {
            get
            {
                return pbLoad.Controller.Percentage;
            }
            set
            {
                pbLoad.Controller.Percentage = value;
            }
        }

        public bool ShowPercentageOnly
        {
            get
            {
                return pbLoad.ShowPercentageOnly;
            }
            set
            {
                pbLoad.ShowPercentageOnly = value;
            }
        }

        public void SetMaximum(int total)
        {
            pbLoad.Controller.SetMaximum(total);
        }

        public void SetValue(int current)
        {
            pbLoad.Controller.SetValue(current);
        }

        public void Hide()
        {
            this.Visible = false;
        }

        public void Show()
        {
            this.Visible = true;
        }

        private void btnStopProcessing_Click(object sender, EventArgs e)
        {
            OnStopped(e);
        }

        public event EventHandler Stopped;

        /// <summary>
        /// The delegate is copied to a local before the null check, so a handler removed on another
        /// thread between the check and the call cannot cause a null invocation.
        /// </summary>
        protected void OnStopped(EventArgs e)
        {
            EventHandler handler = Stopped;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public bool IsFormDisposed
        {
            get
            {
                return this.IsDisposed;
            }
        }

        /// <summary>
        /// Returns the progress bar itself through its view interface.
        /// </summary>
        public ITextProgressBarView GetTextProgerssBarView()
        {
            return pbLoad;
        }

        /// <summary>
        /// The progress bar takes all width the button does not use. The button is fixed at 75x21,
        /// and on Mac the padding keeps only a 4-pixel right margin.
        /// </summary>
        private void InitializeComponent()
        {
            //
            // splitContainer:
            //
            this.Content = this.splitContainer = new StackLayout()
            {
                BackgroundColor = SystemColors.Control,
                Orientation = Orientation.Horizontal,
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                VerticalContentAlignment = VerticalAlignment.Center,
                Padding = (Platform.IsMac ? new Padding(0, 0, 4, 0) : new Padding(3, 3, 4, 3)),
                Spacing = (Platform.IsMac ? 1 : 5),
                Items =
                {
                    //
                    // pbLoad:
                    //
                    new StackLayoutItem(this.pbLoad = new TextProgressBarView() { ShowPercentageOnly = true, Height = (Platform.IsMac ? 30 : 23) }, true),
                    //
                    // btnStopProcessing:
                    //
                    new StackLayoutItem(this.btnStopProcessing = new Button() { Size = new Size(75, 21) }, false),
                }
            };
        }
    }
}
