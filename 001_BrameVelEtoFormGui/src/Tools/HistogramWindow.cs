/*
 * An Eto panel that shows a histogram of crawled pages beside three read-only boxes for element
 * count, mean and median, and serves as the view for a HistogramWindowController. The host hands
 * in the controller through the Controller setter and the hosting tab page through TabForm, and
 * both must be in place before OnLoad runs. On load, content is requested from the controller only
 * when that tab page is visible. The controller then pushes results back through DisplayGraph and
 * the three Display methods, or resets everything with ClearAll. Label texts and the title are
 * read from the resources of the WinForms HistogramWindow type.
 */
using System;
using System.Globalization;
using Eto.Drawing;
using Eto.Forms;
using BrameVel.BL.Histogram;
using BrameVel.EtoFormGui.Controls;
using BrameVel.EtoFormGui.Forms;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.Resources;
using BrameVel.WinFormGui.Tools;

namespace BrameVel.EtoFormGui.Tools
{
    public class HistogramWindow : Panel,  IHistogramWindowView, ITabFormRef, ILocalizedTitle
    {        
        private HistogramWindowController controller;
        private ITabForm tabForm;

        private HistogramGraphWrapper histogramGraph;
        private Label lblMean;
        private TextBox txtMean;
        private TextBox txtMedian;
        private Label lblMedian;
        private TextBox txtElements;
        private Label lblElements;

        public HistogramWindow()
        {
            InitializeComponent();
            
            histogramGraph.NoGraphAvailable = Strings.NoHistogramAvailableForThisView;
            histogramGraph.Mode = HistogramGraph.MouseMode.Zoom;
            // The graph border is a light grey on macOS and a blue-grey on other platforms.
            histogramGraph.BorderColor = Platform.IsMac ? Color.FromRgb(0xCCCCCC) : Color.FromRgb(0x688CAF);
            histogramGraph.BackgroundGraphColor = Colors.SteelBlue;
            histogramGraph.BarColor = Colors.Red;
            // The labels are created without text in InitializeComponent, so calling the language
            // handler here gives them their first text.
            Instance_LanguageChanged(this, EventArgs.Empty);
        }
        
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // IsToolVisible casts tabForm to CustomTabPage, so TabForm must already hold a
            // CustomTabPage here; if it is null or another type, the load fails.
            if (IsToolVisible())
            {
                controller.LoadContent();
            }                
        }
        

        private void Instance_LanguageChanged(object sender, EventArgs e)
        {
            // A new resource manager is built on every call, so each lookup follows the current UI
            // culture at that moment.
            var res = new System.ComponentModel.ComponentResourceManager(typeof(BrameVel.WinFormGui.Tools.HistogramWindow));                        
            lblMean.Text = res.GetString("lblMean.Text");
            lblMedian.Text = res.GetString("lblMedian.Text");
            lblElements.Text = res.GetString("lblElements.Text");            

            histogramGraph.NoGraphAvailable = Strings.NoHistogramAvailableForThisView;
            // The graph is repainted so that an already shown placeholder picks up the new text.
            histogramGraph.Invalidate();
        }

        #region IView
        ///<inheritdoc/>
        public string LocalizedTitle
        {
            get
            {
                var res = new System.ComponentModel.ComponentResourceManager(typeof(BrameVel.WinFormGui.Tools.HistogramWindow));
                return res.GetString("$this.Text");
            }
        }
        #endregion
        
        #region ICloseView
        ///<inheritdoc/>
        public bool IsToolVisible()
        {
            return ((CustomTabPage)tabForm).IsVisible;
        }
        #endregion
        #region IHistogramWindowView
        ///<inheritdoc/>
        public void DisplayGraph(HistoBucketCollection<CrawledPage> histoBucketCollection)
        {
            histogramGraph.DisplayData(histoBucketCollection);
        }
        ///<inheritdoc/>
        public void DisplayElementsMean(double mean)
        {
            // "N1" gives one decimal with culture group separators; for example, 1234.56 shows as
            // "1,234.6" under en-US.
            txtMean.Text = mean.ToString("N1",CultureInfo.CurrentCulture);
        }
        ///<inheritdoc/>
        public void DisplayElementsMedian(double median)
        {
            txtMedian.Text = median.ToString("N1", CultureInfo.CurrentCulture);
        }
        ///<inheritdoc/>
        public void DisplayElementsCount(int elCount)
        {
            txtElements.Text = elCount.ToString(CultureInfo.CurrentCulture);
        }
        ///<inheritdoc/>
        public void ClearAll()
        {
            histogramGraph.NoHistogramAvailable();            
            txtMean.Text = string.Empty;
            txtMedian.Text = string.Empty;
            txtElements.Text = string.Empty;
        }
        #endregion


        #region IClosableForm

        ///<inheritdoc/>
        public void OnFormClosed()
        {
            // The controller is told about the close before it is asked to close. This view's own
            // CloseForm does nothing.
            controller.OnFormClosed();
            controller.CloseForm();
        }

        #endregion
        #region IClosableForm        
        ///<inheritdoc/>
        public void CloseForm()
        {
        }
        ///<inheritdoc/>
        public void DisposeForm()
        {
            // The IsDisposed check keeps a second DisposeForm call from disposing the panel again.
            if (!IsDisposed) Dispose();            
        }
        ///<inheritdoc/>
        public bool IsFormDisposed => false;

        #endregion

        #region IClosableForm        
        ///<inheritdoc/>
        public bool IsSomethingDisposed()
        {
            return false;
        }
        #endregion
        #region IView
        ///<inheritdoc/>
        public IController Controller
        {
            get => controller;
            // The setter casts, so assigning any controller other than a HistogramWindowController
            // throws InvalidCastException.
            set => controller = (HistogramWindowController)value;
        }
        ///<inheritdoc/>
        public ITabForm TabForm
        {
            get => tabForm;
            set => tabForm = value;
        }


        #endregion

        /// <summary>
        /// Builds a left column of three label/box pairs at a fixed width of 83, with the graph on
        /// the right taking all remaining space.
        /// </summary>
        private void InitializeComponent()
        {
            var layout = new StackLayout
            {
                Orientation = Orientation.Horizontal,
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                VerticalContentAlignment = VerticalAlignment.Stretch,
                Padding = 6,
                Spacing = 6,
                Items =
                {
                    new StackLayout
                    {
                        Spacing = 6,
                        Items =
                        {
                            new StackLayoutItem(new StackLayout
                            {
                                Items =
                                {
                                    new StackLayoutItem(lblElements = new Label(), false),
                                    new StackLayoutItem(txtElements = new TextBox
                                    {
                                        ReadOnly = true,
                                        Width = 83,
                                        BackgroundColor = SystemColors.Control,
                                        TextAlignment = TextAlignment.Center
                                    }, false)
                                }
                            }, false),
                            new StackLayoutItem(new StackLayout
                            {
                                Items =
                                {
                                    new StackLayoutItem(lblMean = new Label(), false),
                                    new StackLayoutItem(txtMean = new TextBox
                                    {
                                        ReadOnly = true,
                                        Width = 83,
                                        BackgroundColor = SystemColors.Control,
                                        TextAlignment = TextAlignment.Center
                                    }, false)
                                }
                            }, false),
                            new StackLayoutItem(new StackLayout
                            {
                                Items =
                                {
                                    new StackLayoutItem(lblMedian = new Label(), false),
                                    new StackLayoutItem(txtMedian = new TextBox
                                    {
                                        ReadOnly = true,
                                        Width = 83,
                                        BackgroundColor = SystemColors.Control,
                                        TextAlignment = TextAlignment.Center
                                    }, false)
                                }
                            }, false)
                        }
                    },
                    new StackLayoutItem(histogramGraph = new HistogramGraphWrapper(), true)
                }
            };
            Content = layout;
        }
    }
}
