/*
 * Provides an Eto panel that edits six numeric limits for title and description suggestions. The
 * logic lives in a ThresholdsHtmlSuggFormController, which drives the panel through the
 * IThresholdsHtmlSuggFormView properties. The constructor builds the controls, hands this panel to
 * the controller, loads localized captions and only then wires the reset button. Loading, dirty
 * checks, application state updates and the reset click are forwarded to the controller. The view
 * properties read or write the pickers' Value and Minimum directly.
 */
using System;
using Eto.Forms;
using BrameVel.EtoFormGui.Controls;
using BrameVel.BL;
using BrameVel.WinFormGui.FrameworkForms.Options;
using BrameVel.WinFormGui.Persistence;
using System.ComponentModel;

namespace BrameVel.EtoFormGui.FrameworkForms.Options
{
    public class ThresholdsHtmlSuggForm : Panel, IThresholdsHtmlSuggFormView
    {
        /// <summary>
        /// Created once in the constructor with this panel as its view; every load, state, dirty
        /// and reset request from the panel goes to it.
        /// </summary>
        private ThresholdsHtmlSuggFormController controller;

        private Label lblMinDescrLenght;
        private NumericPicker nudMinDescrLenght;
        private Label lblMaxDescrLenght;
        private NumericPicker nudMaxDescrLenght;
        private Label lblMinTitleLenght;
        private NumericPicker nudMinTitleLenght;
        private Label lblMaxTitleLenght;
        private NumericPicker nudMaxTitleLenght;
        private Label lblMaxTitleWords;
        private NumericPicker nudMaxTitleWords;
        private Label lblMaxTitleWidth;
        private NumericPicker nudMaxTitleWidth;
        private Button btnSet2Default;

        public ThresholdsHtmlSuggForm()
            : base()
        {
            // Must run first, because Translate and the Click subscription below dereference
            // label, picker and button fields that only this call assigns; otherwise they would be
            // null.
            InitializeComponent();
            controller = new ThresholdsHtmlSuggFormController(this);
            Translate();

            // Subscribed last, so a click can only reach a controller that already exists.
            btnSet2Default.Click += new EventHandler<EventArgs>(btnSet2Default_Click);
        }

        public string Text { get; private set; }

        private void Translate()
        {
            // Captions are looked up under the WinForms ThresholdsHtmlSuggForm type, so this panel
            // reuses that form's resource keys; a key missing there makes GetString return null
            // for that caption.
            var resources = new ComponentResourceManager(typeof(BrameVel.WinFormGui.FrameworkForms.Options.ThresholdsHtmlSuggForm));

            Text = resources.GetString("$this.Text");
            lblMinDescrLenght.Text = resources.GetString("lblMinDescrLenght.Text");
            lblMaxDescrLenght.Text = resources.GetString("lblMaxDescrLenght.Text");
            lblMinTitleLenght.Text = resources.GetString("lblMinTitleLenght.Text");
            lblMaxTitleLenght.Text = resources.GetString("lblMaxTitleLenght.Text");
            lblMaxTitleWords.Text = resources.GetString("lblMaxTitleWords.Text");
            lblMaxTitleWidth.Text = resources.GetString("lblMaxTitleWidth.Text");
            btnSet2Default.Text = resources.GetString("btnSet2Default.Text");
        }

        protected override void OnLoad(EventArgs e)
        {
            // Base loading completes before the controller's OnLoad is invoked.
            base.OnLoad(e);
            controller.OnLoad();
        }

        // IOptionsForm interface implementation

        public bool IsDirty 
        {
            get 
            { 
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
            // Restoring defaults is left entirely to the controller; the panel changes nothing
            // itself here.
            controller.RestoreDefaults();
        }

        // IThresholdsHtmlSuggFormView interface implementation

        public decimal NudMaxTitleLenghtMinimum
        {
            // These write-only setters let the controller move each picker's lower bound, while
            // the upper bounds stay as fixed in InitializeComponent.
            set
            {
                nudMaxTitleLenght.Minimum = value;
            }
        }

        public decimal NudMinTitleLenghtMinimum
        {
            set
            {
                nudMinTitleLenght.Minimum = value;
            }
        }
        
        public decimal NudMaxDescrLenghtMinimum
        {
            set
            {
                nudMaxDescrLenght.Minimum = value;
            }
        }
        
        public decimal NudMinDescrLenghtMinimum
        {
            set
            {
                nudMinDescrLenght.Minimum = value;
            }
        }
        
        public decimal NudMaxTitleWidthMinimum
        {
            set
            {
                nudMaxTitleWidth.Minimum = value;
            }
        }
        
        public decimal NudMaxTitleWordsMinimum
        {
            set
            {
                nudMaxTitleWords.Minimum = value;
            }
        }
        
        /// <summary>
        /// Value accessors pass decimals straight to and from the pickers. Each picker starts at 0,
        /// has step 1 and no decimal places, with these ranges: max title length 0–200, min title
        /// length 0–100, max description length 0–320, min description length 0–100, title width
        /// 0–600, title words 0–100.
        /// </summary>
        public decimal NudMaxTitleLenghtValue 
        { 
            get
            {
                return nudMaxTitleLenght.Value;
            }
            set
            {
                nudMaxTitleLenght.Value = value;
            }
        }

        public decimal NudMinTitleLenghtValue 
        { 
            get
            {
                return nudMinTitleLenght.Value;
            }
            set
            {
                nudMinTitleLenght.Value = value;
            }
        }
        
        public decimal NudMaxDescrLenghtValue 
        { 
            get
            {
                return nudMaxDescrLenght.Value;
            }
            set
            {
                nudMaxDescrLenght.Value = value;
            }
        }
        
        public decimal NudMinDescrLenghtValue 
        { 
            get
            {
                return nudMinDescrLenght.Value;
            }
            set
            {
                nudMinDescrLenght.Value = value;
            }
        }
        
        public decimal NudMaxTitleWidthValue 
        { 
            get
            {
                return nudMaxTitleWidth.Value;
            }
            set
            {
                nudMaxTitleWidth.Value = value;
            }
        }
        
        public decimal NudMaxTitleWordsValue 
        { 
            get
            {
                return nudMaxTitleWords.Value;
            }
            set
            {
                nudMaxTitleWords.Value = value;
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
                                this.lblMaxTitleLenght = new Label(),
                                null,
                                this.nudMaxTitleLenght = new NumericPicker {
                                    DecimalPlaces = 0,
                                    Increment = 1M,
                                    Maximum = 200M,
                                    Minimum = 0M,
                                    Value = 0M
                                }
                            ),
                            new TableRow(
                                this.lblMinTitleLenght = new Label(),
                                null,
                                this.nudMinTitleLenght = new NumericPicker {
                                    DecimalPlaces = 0,
                                    Increment = 1M,
                                    Maximum = 100M,
                                    Minimum = 0M,
                                    Value = 0M
                                }
                            ),
                            new TableRow(
                                this.lblMaxDescrLenght = new Label(),
                                null,
                                this.nudMaxDescrLenght = new NumericPicker {
                                    DecimalPlaces = 0,
                                    Increment = 1M,
                                    Maximum = 320M,
                                    Minimum = 0M,
                                    Value = 0M
                                }
                            ),
                            new TableRow(
                                this.lblMinDescrLenght = new Label(),
                                null,
                                this.nudMinDescrLenght = new NumericPicker {
                                    DecimalPlaces = 0,
                                    Increment = 1M,
                                    Maximum = 100M,
                                    Minimum = 0M,
                                    Value = 0M
                                }
                            ),
                            new TableRow(
                                this.lblMaxTitleWidth = new Label(),
                                null,
                                this.nudMaxTitleWidth = new NumericPicker {
                                    Increment = 1M,
                                    DecimalPlaces = 0,
                                    Maximum = 600M,
                                    Minimum = 0M,
                                    Value = 0M
                                }
                            ),
                            new TableRow(
                                this.lblMaxTitleWords = new Label(),
                                null,
                                this.nudMaxTitleWords = new NumericPicker {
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
