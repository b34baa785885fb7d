/*
 * Shows screenshot settings as an Options page: a default fold colour picker, a maximum miniature
 * width picker and a restore-defaults button. The constructor builds the layout, creates the
 * controller, sets localized texts and wires the button. The view members map the pickers onto
 * plain values, converting between Eto colours and FennodexColor. IsDirty, UpdateState and
 * RestoreDefaults are delegated to the controller.
 */
#undef htmx

namespace BrameVel.EtoFormGui.FrameworkForms.Options
{
    using System;
    using System.Text;
    using Eto.Drawing;
    using Eto.Forms;

    using BrameVel.BL;
    using BrameVel.EtoFormGui.Controls;
    using BrameVel.EtoFormGui.Helpers;
    using BrameVel.WinFormGui.FrameworkForms.Options;
    using BrameVel.WinFormGui.Helpers;
    using BrameVel.WinFormGui.ObjectModel;
    using BrameVel.WinFormGui.Persistence;

    public class ScreenshotOptionsForm : Panel, IScreenshotOptionsFormView
    {
        private ScreenshotOptionsFormController? controller;
        private bool loaded;

        /// <summary>
        /// Starts as red when it is built. In this class its value is changed only through the
        /// ColorComboSelectedColor setter.
        /// </summary>
        private ColorPicker colorCombo = null!;
        private Label lblDefaultFoldColor = null!;
        private Label lblMaxMiniatureWidth = null!;
        private NumericPicker nudMaxMiniatureWidth = null!;
        private Button btnSet2Default = null!;

        public ScreenshotOptionsForm()
        {
            InitializeComponent();
            this.controller = new ScreenshotOptionsFormController(this);
            Translate();
            
            this.btnSet2Default.Click += this.btnSet2Default_Click;
        }

        /// <summary>
        /// Set once by Translate from the resources registered for the WinForms
        /// ScreenshotOptionsForm type, and the private setter keeps other code from changing it.
        /// </summary>
        public String Text { get; private set; } = null!;

        private void InitializeComponent()
        {
            var layout = new StackLayout() { HorizontalContentAlignment = HorizontalAlignment.Stretch, Spacing = 12 };

            var foldColorLayout = new StackLayout()
            {
                Items =
                {
                    new StackLayoutItem(this.lblDefaultFoldColor = new Label(), false)
                }
            };
            foldColorLayout.Items.Add(new StackLayoutItem(this.colorCombo = new ColorPicker() { Value = Colors.Red }, false));
            layout.Items.Add(foldColorLayout);

            layout.Items.Add(new StackLayout()
            {
                Items =
                {
                    new StackLayoutItem(this.lblMaxMiniatureWidth = new Label(), false),
                    new StackLayoutItem(this.nudMaxMiniatureWidth = new NumericPicker(), false)
                }
            });
            layout.Items.Add(null);

            layout.Items.Add(new StackLayoutItem(this.btnSet2Default = new Button() { Width = 230 }, HorizontalAlignment.Left, false));

            this.Content = layout;
        }

        private void Translate()
        {
            var resource = new System.ComponentModel.ComponentResourceManager(typeof(BrameVel.WinFormGui.FrameworkForms.Options.ScreenshotOptionsForm));
            this.Text = resource.GetString("$this.Text")!;
            this.lblDefaultFoldColor.Text = resource.GetString("lblDefaultFoldColor.Text")!;
            this.lblMaxMiniatureWidth.Text = resource.GetString("lblMaxMiniatureWidth.Text")!;
            this.btnSet2Default.Text = resource.GetString("btnSet2Default.Text")!;
        }

        /// <summary>
        /// OnLoad makes no controller call here and only records that the page has loaded.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (loaded) return;

            this.loaded = true;
        }

        #region IScreenshotOptionsFormView

        public decimal NudMaxMiniatureWidthMinimum
        {
            get => this.nudMaxMiniatureWidth.Minimum;
            set => this.nudMaxMiniatureWidth.Minimum = value;
        }
        /// <summary>
        /// The maximum can only be written through the view, while the minimum and value can also
        /// be read back.
        /// </summary>
        public decimal NudMaxMiniatureWidthMaximum { set => this.nudMaxMiniatureWidth.Maximum = value; }
        public decimal NudMaxMiniatureWidthValue
        {
            get => this.nudMaxMiniatureWidth.Value;
            set => this.nudMaxMiniatureWidth.Value = value;
        }


        /// <summary>
        /// Reading and writing use different conversions: the getter goes through
        /// FennodexColorHelper.ToFennodexColor1, while the setter builds the Eto Color straight
        /// from the channel values.
        /// </summary>
        public FennodexColor ColorComboSelectedColor
        {
            get => EtoFormGui.Helpers.FennodexColorHelper.ToFennodexColor1(this.colorCombo.Value);
            // Values are passed to Color.FromArgb in R, G, B, A order, matching the getter's
            // conversion through FennodexColorHelper.
            set => this.colorCombo.Value = Color.FromArgb(value.R, value.G, value.B, value.A);
        }

        /// <summary>
        /// Invalidate only redraws the picker and does not change its value.
        /// </summary>
        public void ColorComboRefresh() => this.colorCombo.Invalidate();

        public bool IsDirty => controller!.IsDirty;

        public void UpdateState(AppState appState) => controller!.UpdateState(appState);

        #endregion IScreenshotOptionsFormView

        #region Private methods --------------------------------------------------------------------

        /// <summary>
        /// The controller restores the defaults, and this handler changes no view values directly.
        /// </summary>
        private void btnSet2Default_Click(object sender, EventArgs e)
        {
            this.controller!.RestoreDefaults();
        }


        #endregion Private methods -----------------------------------------------------------------
    }
}
