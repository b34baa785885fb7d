/*
 * Provides an Eto panel for four numeric URL suggestion limits: length, depth, query string
 * parameter count and tokens. A ThresholdsUrlSuggFormController drives it through the
 * IThresholdsUrlSuggFormView properties. Construction builds the controls, creates the controller
 * with this panel, applies localized captions and then hooks up the reset button. Loading, dirty
 * state, application state and reset are forwarded to the controller.
 */
using System;
using Eto.Forms;
using BrameVel.EtoFormGui.Controls;
using BrameVel.WinFormGui.FrameworkForms.Options;
using BrameVel.WinFormGui.Persistence;
using System.ComponentModel;

namespace BrameVel.EtoFormGui.FrameworkForms.Options
{
    public class ThresholdsUrlSuggForm : Panel, IThresholdsUrlSuggFormView
    {
        private ThresholdsUrlSuggFormController controller;

        private Label lblMaxQsParamsNumber;
        private NumericPicker nudMaxQsParamsNumber;
        private Label lblMaximumUrlDepth;
        private NumericPicker nudMaximumUrlDepth;
        private Label lblMaxUrlLenght;
        private NumericPicker nudMaxUrlLenght;
        private Label lblMaximumUrlTokens;
        private NumericPicker nudMaximumUrlTokens;
        private Button btnSet2Default;

        public ThresholdsUrlSuggForm()
            : base()
        {
            // Assigns every label, picker and button field; Translate and the Click subscription
            // below would hit null fields if they ran before it.
            InitializeComponent();
            controller = new ThresholdsUrlSuggFormController(this);
            Translate();

            btnSet2Default.Click += new EventHandler<EventArgs>(btnSet2Default_Click);
        }

        /// <summary>
        /// Set only by Translate from the $this.Text resource; outside code can read it but not
        /// change it.
        /// </summary>
        public string Text { get; private set; }

        private void Translate()
        {
            // Strings come from the resources of the WinForms ThresholdsUrlSuggForm type, so keys
            // such as lblMaxUrlLenght.Text must exist there; an absent key leaves a null caption.
            var resources = new ComponentResourceManager(typeof(BrameVel.WinFormGui.FrameworkForms.Options.ThresholdsUrlSuggForm));

            Text = resources.GetString("$this.Text");
            lblMaxQsParamsNumber.Text = resources.GetString("lblMaxQsParamsNumber.Text");
            lblMaximumUrlDepth.Text = resources.GetString("lblMaximumUrlDepth.Text");
            lblMaxUrlLenght.Text = resources.GetString("lblMaxUrlLenght.Text");
            lblMaximumUrlTokens.Text = resources.GetString("lblMaximumUrlTokens.Text");
            btnSet2Default.Text = resources.GetString("btnSet2Default.Text");
        }

        protected override void OnLoad(EventArgs e)
        {
            // Lets the base panel finish loading before the controller's OnLoad is invoked.
            base.OnLoad(e);
            controller.OnLoad();
        }

        // IOptionsForm interface implementation

        public bool IsDirty 
        {
            get 
            { 
                // The panel tracks no changes of its own; dirtiness is whatever the controller
                // reports.
                return controller.IsDirty; 
            }
        }

        public void UpdateState(AppState appState)
        {
            controller.UpdateState(appState);
        }

        // Links GUI events to controller

        private void btnSet2Default_Click(object sender, EventArgs e)
        {
            controller.RestoreDefaults();
        }

        // IThresholdsUrlSuggFormView interface implementation

        public decimal NudMaxUrlLenghtMinimum
        {
            // The controller sets lower bounds at run time, while upper bounds are fixed at layout
            // time: 2048 for URL length and 100 for depth, parameters and tokens.
            set
            {
                nudMaxUrlLenght.Minimum = value;
            }
        }
        
        public decimal NudMaximumUrlDepthMinimum
        {
            set
            {
                nudMaximumUrlDepth.Minimum = value;
            }
        }
        
        public decimal NudMaxQsParamsNumberMinimum
        {
            set
            {
                nudMaxQsParamsNumber.Minimum = value;
            }
        }
        
        public decimal NudMaximumUrlTokensMinimum
        {
            set
            {
                nudMaximumUrlTokens.Minimum = value;
            }
        }
        
        /// <summary>
        /// Plain pass-through of the picker value; each picker is set up with zero decimal places,
        /// step 1 and a starting value of 0.
        /// </summary>
        public decimal NudMaxUrlLenghtValue 
        { 
            get
            {
                return nudMaxUrlLenght.Value;
            }
            set
            {
                nudMaxUrlLenght.Value = value;
            }
        }
        
        public decimal NudMaximumUrlDepthValue 
        { 
            get
            {
                return nudMaximumUrlDepth.Value;
            }
            set
            {
                nudMaximumUrlDepth.Value = value;
            }
        }
        
        public decimal NudMaxQsParamsNumberValue 
        { 
            get
            {
                return nudMaxQsParamsNumber.Value;
            }
            set
            {
                nudMaxQsParamsNumber.Value = value;
            }
        }
        
        public decimal NudMaximumUrlTokensValue 
        { 
            get
            {
                return nudMaximumUrlTokens.Value;
            }
            set
            {
                nudMaximumUrlTokens.Value = value;
            }
        }
        
        // panel initialization

        private void InitializeComponent()
        {
            var stackLayout = new StackLayout {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                VerticalContentAlignment = VerticalAlignment.Stretch,
                Spacing = 6
            };
            stackLayout.Items.Add(
                new StackLayoutItem(
                    new TableLayout {
                        Rows = {
                            null,
                            new TableRow(
                                this.lblMaxUrlLenght = new Label(),
                                null,
                                this.nudMaxUrlLenght = new NumericPicker {
                                    DecimalPlaces = 0,
                                    Increment = 1M,
                                    Maximum = 2048M,
                                    Minimum = 0M,
                                    Value = 0M
                                }
                            ),
                            new TableRow(
                                this.lblMaximumUrlDepth = new Label(),
                                null,
                                this.nudMaximumUrlDepth = new NumericPicker {
                                    DecimalPlaces = 0,
                                    Increment = 1M,
                                    Maximum = 100M,
                                    Minimum = 0M,
                                    Value = 0M
                                }
                            ),
                            new TableRow(
                                this.lblMaxQsParamsNumber = new Label(),
                                null,
                                this.nudMaxQsParamsNumber = new NumericPicker {
                                    DecimalPlaces = 0,
                                    Increment = 1M,
                                    Maximum = 100M,
                                    Minimum = 0M,
                                    Value = 0M
                                }
                            ),
                            new TableRow(
                                this.lblMaximumUrlTokens = new Label(),
                                null,
                                this.nudMaximumUrlTokens = new NumericPicker {
                                    DecimalPlaces = 0,
                                    Increment = 1M,
                                    Maximum = 100M,
                                    Minimum = 0M,
                                    Value = 0M
                                }
                            ),
                            null
                        }
                    }, 
                    true // fill
                )
            );
            stackLayout.Items.Add(
                new StackLayoutItem { 
                    Control = this.btnSet2Default = new Button {
                        Width = 230
                    }, 
                    HorizontalAlignment = HorizontalAlignment.Center, 
                    Expand = false
                }
            );
            Content = stackLayout;
        }
    }
}
