/*
 * An Eto panel that shows fourteen whole-number threshold pickers and a restore-defaults button,
 * and serves as the view for ThresholdsPerfSuggFormController. The constructor builds the layout
 * and then creates the controller with this panel as its view. It then fills the label texts from
 * the resource strings of the WinForms form of the same name and wires the button. The controller
 * reads and writes the picker values through the decimal properties. Loading, dirty tracking, app
 * state updates and restoring defaults are all passed on to it, so the panel itself holds no
 * threshold logic.
 */
using System;
using System.ComponentModel;
using System.Text;
using Eto.Forms;
using Eto.Drawing;
using BrameVel.EtoFormGui.Controls;
using BrameVel.EtoFormGui.FrameworkForms;
using BrameVel.WinFormGui.FrameworkForms;
using BrameVel.WinFormGui.FrameworkForms.Options;
using BrameVel.WinFormGui.Persistence;
using BrameVel.WinFormGui.Properties;

namespace BrameVel.EtoFormGui.FrameworkForms.Options
{
    public class ThresholdsPerfSuggForm : Panel, IThresholdsPerfSuggFormView
    {
        /// <summary>
        /// Created in the constructor and used for the panel's whole life; every behaviour beyond
        /// layout and labels is forwarded to it.
        /// </summary>
        private ThresholdsPerfSuggFormController controller;

        #region designer control variables
        private Label lblMaxPageSize;
        private NumericPicker nudMaxPageSize;
        private Label lblMaxDownloadTime;
        private NumericPicker nudMaxDownloadTime;
        private Label lblMaxTtfb;
        private NumericPicker nudMaxTtfb;
        private Label lblMaxViewStateSize;
        private NumericPicker nudMaxViewStateSize;
        private Label lblImgNrLimit;
        private NumericPicker nudImgNrLimit;
        private Label lblNestedTablesLimit;
        private NumericPicker nudNestedTablesLimit;
        private Label lblDomDepthLimit;
        private NumericPicker nudDomDepthLimit;
        private Label lblDomElementLimit;
        private NumericPicker nudDomElementLimit;
        private Label lblScriptsMoreThanLimit;
        private NumericPicker nudScriptsMoreThanLimit;
        private Label lblBlockingScriptsLimit;
        private NumericPicker nudBlockingScriptsLimit;
        private Label lblDuplicateScriptsLimit;
        private NumericPicker nudDuplicateScriptsLimit;
        private Label lblStylesMoreThanLimit;
        private NumericPicker nudStylesMoreThanLimit;
        private Label lblBlockingStylesLimit;
        private NumericPicker nudBlockingStylesLimit;
        private Label lblDuplicateStylesLimit;
        private NumericPicker nudDuplicateStylesLimit;
        private Button btnSet2Default;
        #endregion
        
        public ThresholdsPerfSuggForm()
        {
            // This must run first, because Translate and the property accessors dereference the
            // label, picker and button fields that are assigned here. Calling Translate before it
            // would throw a NullReferenceException.
            InitializeComponent();
            controller = new ThresholdsPerfSuggFormController(this);
            Translate();

            // The handler is attached only after the fields exist. A click simply asks the
            // controller to restore defaults.
            this.btnSet2Default.Click += btnSet2Default_Click;
        }

        #region designer component
        /// <summary>
        /// Hides Panel.Text with a title string. It can only be set inside this class, and only
        /// Translate sets it.
        /// </summary>
        public new string Text { get; private set; }

        private void Translate()
        {
            // The manager is keyed to the WinForms form type, so both user interfaces read the
            // same localized resource entries, including the "$this.Text" title.
            ComponentResourceManager resources = new ComponentResourceManager(typeof(BrameVel.WinFormGui.FrameworkForms.Options.ThresholdsPerfSuggForm));
            Text = resources.GetString("$this.Text");
            this.lblMaxPageSize.Text = resources.GetString("lblMaxPageSize.Text");
            this.lblMaxDownloadTime.Text = resources.GetString("lblMaxDownloadTime.Text");
            this.lblMaxTtfb.Text = resources.GetString("lblMaxTtfb.Text");
            this.lblMaxViewStateSize.Text = resources.GetString("lblMaxViewStateSize.Text");
            this.lblImgNrLimit.Text = resources.GetString("lblImgNrLimit.Text");
            this.lblNestedTablesLimit.Text = resources.GetString("lblNestedTablesLimit.Text");
            this.lblDomDepthLimit.Text = resources.GetString("lblDomDepthLimit.Text");
            this.lblDomElementLimit.Text = resources.GetString("lblDomElementLimit.Text");
            this.lblScriptsMoreThanLimit.Text = resources.GetString("lblScriptsMoreThanLimit.Text");
            this.lblBlockingScriptsLimit.Text = resources.GetString("lblBlockingScriptsLimit.Text");
            this.lblDuplicateScriptsLimit.Text = resources.GetString("lblDuplicateScriptsLimit.Text");
            this.lblStylesMoreThanLimit.Text = resources.GetString("lblStylesMoreThanLimit.Text");
            this.lblBlockingStylesLimit.Text = resources.GetString("lblBlockingStylesLimit.Text");
            this.lblDuplicateStylesLimit.Text = resources.GetString("lblDuplicateStylesLimit.Text");
            this.btnSet2Default.Text = resources.GetString("btnSet2Default.Text");
        }
        #endregion

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The base load runs first, so the controller's load step runs only after the panel's
            // own load handling.
            controller.OnLoad();
        }

        #region IOptionsForm members
        /// <summary>
        /// Reports the controller's dirty flag directly; the panel keeps no copy of it.
        /// </summary>
        public bool IsDirty { get { return controller.IsDirty; } }
        public void UpdateState(AppState appState) { controller.UpdateState(appState); }
        #endregion

        private void btnSet2Default_Click(object sender, EventArgs e)
        {
            controller.RestoreDefaults();
        }

        #region getters and setters
        /// <summary>
        /// Each property maps one-to-one onto a picker so the controller can work with decimals
        /// only. The allowed range and step come from InitializeComponent; for example, this picker
        /// allows 0 to 200 in steps of 1.
        /// </summary>
        public decimal NudMaxPageSizeValue
        {
            get { return nudMaxPageSize.Value; }
            set { nudMaxPageSize.Value = value; }
        }
        /// <summary>
        /// Download time and TTFB use steps of 100 within 0 to 5000, so one arrow press moves the
        /// value from 300 to 400.
        /// </summary>
        public decimal NudMaxDownloadTimeValue
        {
            get { return nudMaxDownloadTime.Value; }
            set { nudMaxDownloadTime.Value = value; }
        }
        public decimal NudMaxTtfbValue
        {
            get { return nudMaxTtfb.Value; }
            set { nudMaxTtfb.Value = value; }
        }
        public decimal NudMaxViewStateSizeValue
        {
            get { return nudMaxViewStateSize.Value; }
            set { nudMaxViewStateSize.Value = value; }
        }
        public decimal NudImgNrLimitValue
        {
            get { return nudImgNrLimit.Value; }
            set { nudImgNrLimit.Value = value; }
        }
        public decimal NudNestedTablesLimitValue
        {
            get { return nudNestedTablesLimit.Value; }
            set { nudNestedTablesLimit.Value = value; }
        }
        public decimal NudDomDepthLimitValue
        {
            get { return nudDomDepthLimit.Value; }
            set { nudDomDepthLimit.Value = value; }
        }
        /// <summary>
        /// The DOM element picker also steps by 100, up to a maximum of 2000.
        /// </summary>
        public decimal NudDomElementLimitValue
        {
            get { return nudDomElementLimit.Value; }
            set { nudDomElementLimit.Value = value; }
        }
        public decimal NudScriptsMoreThanLimitValue
        {
            get { return nudScriptsMoreThanLimit.Value; }
            set { nudScriptsMoreThanLimit.Value = value; }
        }
        public decimal NudBlockingScriptsLimitValue
        {
            get { return nudBlockingScriptsLimit.Value; }
            set { nudBlockingScriptsLimit.Value = value; }
        }
        public decimal NudDuplicateScriptsLimitValue
        {
            get { return nudDuplicateScriptsLimit.Value; }
            set { nudDuplicateScriptsLimit.Value = value; }
        }
        public decimal NudStylesMoreThanLimitValue
        {
            get { return nudStylesMoreThanLimit.Value; }
            set { nudStylesMoreThanLimit.Value = value; }
        }
        public decimal NudBlockingStylesLimitValue
        {
            get { return nudBlockingStylesLimit.Value; }
            set { nudBlockingStylesLimit.Value = value; }
        }
        public decimal NudDuplicateStylesLimitValue
        {
            get { return nudDuplicateStylesLimit.Value; }
            set { nudDuplicateStylesLimit.Value = value; }
        }
        #endregion

        /// <summary>
        /// Builds a vertical StackLayout. The first item is a TableLayout that stretches, with one
        /// row per threshold: label, an empty null spacer cell, then the picker. Null rows bracket
        /// the threshold rows at top and bottom. Below the table sits the 230-wide button, centred
        /// and not expanding. Every picker starts at 0 with no decimal places, so the values stay
        /// whole numbers until the controller sets them.
        /// </summary>
        private void InitializeComponent()
        {
            var layout = new StackLayout
            {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                VerticalContentAlignment = VerticalAlignment.Stretch,
                Spacing = 6,
                Items =
                {
                    new StackLayoutItem(new TableLayout
                    {
                        Rows =
                        {
                            (TableRow)null,
                            new TableRow(
                                lblMaxPageSize = new Label(),
                                null,
                                nudMaxPageSize = new NumericPicker { DecimalPlaces = 0, Increment = 1, Maximum = 200, Minimum= 0, Value = 0 }
                            ),
                            new TableRow(
                                lblMaxDownloadTime = new Label(),
                                null,
                                nudMaxDownloadTime = new NumericPicker { DecimalPlaces = 0, Increment = 100, Maximum = 5000, Minimum = 0, Value = 0 }
                            ),
                            new TableRow(
                                lblMaxTtfb = new Label(),
                                null,
                                nudMaxTtfb = new NumericPicker { DecimalPlaces = 0, Increment = 100, Maximum = 5000, Minimum = 0, Value = 0 }
                            ),
                            new TableRow(
                                lblMaxViewStateSize = new Label(),
                                null,
                                nudMaxViewStateSize = new NumericPicker { DecimalPlaces = 0, Increment = 1, Maximum = 50, Minimum = 0, Value = 0 }
                            ),
                            new TableRow(
                                lblImgNrLimit = new Label(),
                                null,
                                nudImgNrLimit = new NumericPicker { DecimalPlaces = 0, Increment = 1, Maximum = 200, Minimum= 0, Value = 0 }
                            ),
                            new TableRow(
                                lblNestedTablesLimit = new Label(),
                                null,
                                nudNestedTablesLimit = new NumericPicker { DecimalPlaces = 0, Increment = 1, Maximum = 30, Minimum = 0, Value = 0 }
                            ),
                            new TableRow(
                                lblDomDepthLimit = new Label(),
                                null,
                                nudDomDepthLimit = new NumericPicker { DecimalPlaces = 0, Increment = 1, Maximum = 40, Minimum = 0, Value = 0 }
                            ),
                            new TableRow(
                                lblDomElementLimit = new Label(),
                                null,
                                nudDomElementLimit = new NumericPicker { DecimalPlaces = 0, Increment = 100, Maximum = 2000, Minimum = 0, Value = 0 }
                            ),
                            new TableRow(
                                lblScriptsMoreThanLimit = new Label(),
                                null,
                                nudScriptsMoreThanLimit = new NumericPicker { DecimalPlaces = 0, Increment = 1, Maximum = 10, Minimum = 0, Value = 0 }
                            ),
                            new TableRow(
                                lblBlockingScriptsLimit = new Label(),
                                null,
                                nudBlockingScriptsLimit = new NumericPicker { DecimalPlaces = 0, Increment = 1, Maximum = 10, Minimum = 0, Value = 0 }
                            ),
                            new TableRow(
                                lblDuplicateScriptsLimit = new Label(),
                                null,
                                nudDuplicateScriptsLimit = new NumericPicker { DecimalPlaces = 0, Increment = 1, Maximum = 10, Minimum = 0, Value = 0 }
                            ),
                            new TableRow(
                                lblStylesMoreThanLimit = new Label(),
                                null,
                                nudStylesMoreThanLimit = new NumericPicker { DecimalPlaces = 0, Increment = 1, Maximum = 10, Minimum = 0, Value = 0 }
                            ),
                            new TableRow(
                                lblBlockingStylesLimit = new Label(),
                                null,
                                nudBlockingStylesLimit = new NumericPicker { DecimalPlaces = 0, Increment = 1, Maximum = 10, Minimum = 0, Value = 0 }
                            ),
                            new TableRow(
                                lblDuplicateStylesLimit = new Label(),
                                null,
                                nudDuplicateStylesLimit = new NumericPicker { DecimalPlaces = 0, Increment = 1, Maximum = 10, Minimum = 0, Value = 0 }
                            ),
                            (TableRow)null
                        }
                    }, true),
                    new StackLayoutItem(btnSet2Default = new Button { Width = 230 }, HorizontalAlignment.Center, false)
                }
            };

            Content = layout;
        }
    }
}
