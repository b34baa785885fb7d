/*
 * Shows an Eto panel with a slider for a crawl delay and two read-only text boxes, and hands all
 * of its logic to InterractiveCrawlViewFormController. The constructor builds the controls,
 * creates the controller, loads the localized texts, and only then wires the default button and
 * the slider to the controller. The controller drives the view through the write-only setters and
 * the slider value. OnLoad, UpdateState and IsDirty pass straight through to the controller.
 */
using System;
using System.ComponentModel;
using Eto.Drawing;
using Eto.Forms;
using BrameVel.EtoFormGui;
using BrameVel.WinFormGui.FrameworkForms.Options;
using BrameVel.WinFormGui.Persistence;

namespace BrameVel.EtoFormGui.FrameworkForms.Options
{
    public class InterractiveCrawlViewForm : Panel, IInterractiveCrawlViewFormView
    {
        #region Fields

        private InterractiveCrawlViewFormController controller;
        private Slider trackBar;
        private Label lblExplanation;
        private TextBox txtValue;
        private TextBox txtTextualValue;
        private Button btnSet2Default;
        private Label lblLow;
        private Label lblHigh;
        private Label lblCrawlDelay;

        #endregion

        #region Constructor

        public InterractiveCrawlViewForm()
        {
            this.InitializeComponent();
            // InitializeComponent must run first so that the controls exist before any controller
            // call reaches them through the view properties.
            this.controller = new InterractiveCrawlViewFormController(this);

            this.Translate();

            this.btnSet2Default.Click += this.btnSet2Default_Click;
            // Handlers are attached after InitializeComponent has set the slider's starting value
            // of 333333, so that setup does not trigger UpdateTxtValues.
            this.trackBar.ValueChanged += this.trackBar_ValueChanged;
        }

        #endregion

        #region IInterractiveCrawlViewFormView Members

        #region Public Properties

        public String Text { get; private set; }

        private void Translate()
        {
            // Strings come from the resources of the WinForms form of the same name, so both GUIs
            // use one set of localized texts; "$this.Text" is the form caption, kept in Text for
            // callers to read.
            var resources = new ComponentResourceManager(typeof(BrameVel.WinFormGui.FrameworkForms.Options.InterractiveCrawlViewForm)); //InterractiveCrawlViewForm

            this.Text = resources.GetString("$this.Text");

            this.lblExplanation.Text = resources.GetString("lblExplanation.Text");
            this.btnSet2Default.Text = resources.GetString("btnSet2Default.Text");
            this.lblLow.Text = resources.GetString("lblLow.Text");
            this.lblHigh.Text = resources.GetString("lblHigh.Text");
            this.lblCrawlDelay.Text = resources.GetString("lblCrawlDelay.Text");
        }

        #endregion

        #endregion

        #region Overriden Methods

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.controller.OnLoad();
        }

        #endregion

        #region IOptionsForm Members

        #region Public Properties

        /// <summary>
        /// Write-only; it replaces the minimum of 10000 that InitializeComponent sets, while the
        /// maximum stays 500000.
        /// </summary>
        public Int32 TrackBarMinimum
        {
            set
            {
                this.trackBar.MinValue = value;
            }
        }

        /// <summary>
        /// Reads and writes the slider directly; a ValueChanged raised by the slider goes through
        /// trackBar_ValueChanged to UpdateTxtValues, which refreshes both text boxes.
        /// </summary>
        public Int32 TrackBarValue
        {
            get
            {
                return this.trackBar.Value;
            }
            set
            {
                this.trackBar.Value = value;
            }
        }

        public String TextBoxValueText
        {
            set
            {
                this.txtValue.Text = value;
            }
        }

        public String TextBoxTextualValueText
        {
            set
            {
                this.txtTextualValue.Text = value;
            }
        }

        public Boolean IsDirty
        {
            get
            {
                return this.controller.IsDirty;
            }
        }

        #endregion

        #region Public Methods

        public void UpdateState(AppState appState)
        {
            this.controller.UpdateState(appState);
        }

        #endregion

        #endregion

        #region Event handlers

        private void btnSet2Default_Click(System.Object sender, System.EventArgs e)
        {
            this.controller.Set2Default();
        }

        /// <summary>
        /// Each slider move asks the controller to recompute the numeric and textual read-outs.
        /// </summary>
        private void trackBar_ValueChanged(System.Object sender, System.EventArgs e)
        {
            this.controller.UpdateTxtValues();
        }

        #endregion

        #region Designer code ported from VS2015 Designer partial class

        /// <summary>
        /// Controls are created inside the layout initializers and assigned to the fields there, so
        /// the fields are null until this method returns. In the label row, lblHigh comes first and
        /// lblLow last, with a null item between them. The value box is fixed at 100 wide; the
        /// textual box is added with expand set.
        /// </summary>
        private void InitializeComponent()
        {
            var stackLayout = new StackLayout
            {
                Spacing = 6,
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                Items =
                {
                    new StackLayoutItem(this.lblExplanation = new Label
                    {
                    }, HorizontalAlignment.Left),
                    new StackLayoutItem(this.trackBar = new Slider()
                    {
                        MinValue = 10000,
                        MaxValue = 500000,
                        TickFrequency = 1000,
                        Value = 333333
                    }),
                    new StackLayoutItem(new StackLayout
                    {
                        Orientation = Orientation.Horizontal,
                        HorizontalContentAlignment = HorizontalAlignment.Stretch,
                        Items =
                        {
                            new StackLayoutItem(this.lblHigh = new Label
                            {
                            }), null, (new StackLayoutItem(this.lblLow = new Label
                            {
                            }))
                        }
                    }),
                    new StackLayoutItem(this.btnSet2Default = new Button()
                    {
                        Width = 230
                    }, HorizontalAlignment.Center),
                    new StackLayoutItem(this.lblCrawlDelay = new Label()
                    {
                    }, HorizontalAlignment.Left),
                    new StackLayoutItem(new StackLayout
                    {
                        Orientation = Orientation.Horizontal,
                        HorizontalContentAlignment = HorizontalAlignment.Stretch,
                        Spacing = 6,
                        Items =
                        {
                            new StackLayoutItem(this.txtValue = new TextBox
                            {
                                Width = 100,
                                TextAlignment = TextAlignment.Center,
                                ReadOnly = true,
                                BackgroundColor = SystemColors.Control
                            }), (new StackLayoutItem(this.txtTextualValue = new TextBox
                            {
                                TextAlignment = TextAlignment.Center,
                                ReadOnly = true,
                                BackgroundColor = SystemColors.Control
                            }, true))
                        }
                    }),
                    new StackLayoutItem(null)
                }
            };

            this.Content = stackLayout;
        }

        #endregion
    }
}
