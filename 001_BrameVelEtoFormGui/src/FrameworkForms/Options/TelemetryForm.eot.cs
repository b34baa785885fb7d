/*
 * Shows an Eto panel with a telemetry opt-in check box and a read-only explanatory text area; its
 * logic is held by TelemetryFormController. The constructor builds the controls, creates the
 * controller, loads localized texts, then wires the check box. Any change to the check box marks
 * the controller dirty. The controller reads and sets the box through
 * CheckbCollectTelemetryDataChecked.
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
    public class TelemetryForm : Panel, ITelemetryFormView
    {
        #region Fields

        private TelemetryFormController controller;
        /// <summary>
        /// Makes controller.OnLoad run only on the first OnLoad, so a later load does not re-read
        /// the settings over the user's choice.
        /// </summary>
        private bool loaded;
        private CheckBox ckbCollectTelemetryData;
        private TextArea txtExplanation;

        #endregion

        #region Constructor

        public TelemetryForm()
        {
            InitializeComponent();
            this.controller = new TelemetryFormController(this);

            this.Translate();

            this.ckbCollectTelemetryData.CheckedChanged += this.ckbCollectTelemetryData_CheckedChanged;
        }

        #endregion

        #region ITelemetryFormView Members

        #region Public Properties

        public String Text { get; private set; }

        private void Translate()
        {
            var resources = new ComponentResourceManager(typeof(BrameVel.WinFormGui.FrameworkForms.Options.TelemetryForm)); //TelemetryForm

            this.Text = resources.GetString("$this.Text");

            this.ckbCollectTelemetryData.Text = resources.GetString("ckbCollectTelemetryData.Text");
            this.txtExplanation.Text = resources.GetString("txtExplanation.Text");
        }

        #endregion

        #endregion

        #region Overriden Methods

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);

            if (!this.loaded)
            {
                this.controller.OnLoad();
            }

            // Set after the check, so the first call still reaches the controller.
            this.loaded = true;
        }

        #endregion

        #region IOptionsForm Members

        #region Public Properties

        public Boolean CheckbCollectTelemetryDataChecked
        {
            // Eto's CheckBox.Checked is a nullable bool; comparing with true turns both null
            // (indeterminate) and false into false.
            get { return this.ckbCollectTelemetryData.Checked == true; }
            set { this.ckbCollectTelemetryData.Checked = value; }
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

        /// <summary>
        /// Only ever sets dirty; unticking back to the starting value leaves the form dirty.
        /// </summary>
        private void ckbCollectTelemetryData_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            this.controller.IsDirty = true;
        }

        #endregion

        #region Designer code ported from VS2015 Designer partial class

        /// <summary>
        /// The text area is added with vertical stretch and expand set, so it takes the height left
        /// under the check box.
        /// </summary>
        private void InitializeComponent()
        {
            var stackLayout = new StackLayout
            {
                Spacing = 6,
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                Items =
                {
                    new StackLayoutItem(this.ckbCollectTelemetryData = new CheckBox()
                    {
                    }),
                    new StackLayoutItem(this.txtExplanation = new TextArea()
                    {
                        ReadOnly = true,
                        BackgroundColor = SystemColors.Control
                    }, VerticalAlignment.Stretch, true)
                }
            };

            Content = stackLayout;
        }
        #endregion
    }
}
