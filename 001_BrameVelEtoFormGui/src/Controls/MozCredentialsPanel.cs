/*
 * Provides an Eto panel where the user enters an access ID and secret key, tests them, and sees
 * the resulting account type. All behaviour lives in a MozCredentialsPanelController that is
 * shared with the WinForms GUI. The panel builds its controls, then passes itself to the
 * controller. The controller reads and drives the panel back through the IMozCredentialsPanel
 * members. Each UI event only forwards to a controller method, and the labels take their text from
 * the WinForms panel's resources, so both GUIs show the same translations.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Persistence;
using System.Resources;

namespace BrameVel.EtoFormGui.Controls
{
    public class MozCredentialsPanel : Eto.Forms.Panel, BrameVel.WinFormGui.Controls.IMozCredentialsPanel
    {
        /// <summary>
        /// Created in the constructor. The setter can replace it, and every handler, IsDirty and
        /// UpdateState then go to whichever instance is held.
        /// </summary>
        private MozCredentialsPanelController controller;

        public MozCredentialsPanelController Controller
        {
            get { return controller; }
            set { controller = value; }
        }

        private Eto.Forms.Label lblToGetCredentials;
        private Eto.Forms.LinkButton lnkLblToGetCredentials;
        private Eto.Forms.Label lblNote;
        private Eto.Forms.Label lblAccessId;
        private Eto.Forms.TextBox txtAccessId;
        private Eto.Forms.Label lblSecretKey;
        private Eto.Forms.TextBox txtSecretKey;
        private Eto.Forms.Label lblAccountType;
        private Eto.Forms.TextBox txtAccountType;
        private Eto.Forms.Button btnTest;
        private Eto.Forms.ProgressBar progressBarTest;
        private Eto.Drawing.Bitmap bmpMozBrand;
        private CustomImageLinkButton panelMozBrand;


        #region construction

        public MozCredentialsPanel()
        {
            // Loaded before InitializeComponent, because the layout assigns bmpMozBrand to the
            // brand button's ImageActive. Loading it afterwards would leave that image null.
            this.bmpMozBrand = Eto.Drawing.Bitmap.FromResource("BrameVel.EtoFormGui.Images.moz_blue.png");
            InitializeComponent();
            // Created only after InitializeComponent, so the controls the controller reaches
            // through the interface already exist.
            this.controller = new BrameVel.WinFormGui.Controls.MozCredentialsPanelController(this);
            // Must follow InitializeComponent, since it writes into labels created there.
            Translate();
            // Handlers are attached only once the controller exists, because each one calls into
            // it.
            this.lnkLblToGetCredentials.Click += this.lnkLblToGetCredentials_Click;
            this.panelMozBrand.Click += this.panelMozBrand_Click;
            this.btnTest.Click += this.btnTest_Click;
            this.txtAccessId.TextChanged += this.txtAccessId_TextChanged;
            this.txtSecretKey.TextChanged += this.txtSecretKey_TextChanged;
        }

        /// <summary>
        /// Builds the whole control tree as nested StackLayouts and assigns each field inline as
        /// its control is constructed, so every field used later is set by the time this returns.
        /// The top row pairs the instructions and link with the brand button, and an empty Label
        /// adds a gap. Below come the note, the two credential boxes, the account-type row with the
        /// Test button, and a hidden indeterminate progress bar that SetTestProgressBarVisibility
        /// shows.
        /// </summary>
        private void InitializeComponent()
        {
            this.Content = new Eto.Forms.StackLayout
            {
                HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Stretch,
                Items =
                {
                    new Eto.Forms.StackLayout
                    {
                        Spacing = 5,
                        Orientation = Eto.Forms.Orientation.Horizontal,
                        HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Stretch,
                        Items =
                        {
                            new Eto.Forms.StackLayout
                            {
                                Orientation = Eto.Forms.Orientation.Vertical,
                                Items =
                                {
                                    new Eto.Forms.StackLayoutItem(this.lblToGetCredentials = new Eto.Forms.Label
                                    {
                                        Text = "To get...",
                                        Wrap = Eto.Forms.WrapMode.Word,
                                        Width = this.Platform.IsMac ? 296 : 280
                                    }, false),
                                    new Eto.Forms.StackLayoutItem(this.lnkLblToGetCredentials = new Eto.Forms.LinkButton(), false)
                                }
                            },
                            new Eto.Forms.StackLayoutItem(this.panelMozBrand = new CustomImageLinkButton
                            {
                                ImageActive = this.bmpMozBrand,
                                BackgroundColor = Eto.Drawing.Colors.White,
                                Padding = 12,
                                Width = 159,
                                Height = 54,
                                IsLink = true
                            }, false)
                        }
                    },
                    new Eto.Forms.Label(),
                    new Eto.Forms.StackLayout
                    {
                        Spacing = 5,
                        HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Stretch,
                        Items =
                        {
                            new Eto.Forms.StackLayoutItem(this.lblNote = new Eto.Forms.Label
                            {
                                Text = "Note:...",
                                Wrap = Eto.Forms.WrapMode.Word
                            }, false)
                        }
                    },
                    new Eto.Forms.StackLayoutItem(new Eto.Forms.StackLayout
                    {
                        HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Stretch,
                        Padding = new Eto.Drawing.Padding(25, 0),
                        Spacing = 5,
                        Items =
                        {
                            new Eto.Forms.StackLayout
                            {
                                HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Stretch,
                                Padding = new Eto.Drawing.Padding(0, 5, 0, 5),
                                Spacing = 5,
                                Items =
                                {
                                    new Eto.Forms.StackLayout
                                    {
                                        HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Stretch,
                                        Items =
                                        {
                                            new Eto.Forms.StackLayoutItem(this.lblAccessId = new Eto.Forms.Label { Text = "Access ID:" }, false),
                                            new Eto.Forms.StackLayoutItem(this.txtAccessId = new Eto.Forms.TextBox(), false)
                                        }
                                    },
                                    null, //space
                                    new Eto.Forms.StackLayout
                                    {
                                        HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Stretch,
                                        Items =
                                        {
                                            new Eto.Forms.StackLayoutItem(this.lblSecretKey = new Eto.Forms.Label { Text = "Secret Key:" }, false),
                                            new Eto.Forms.StackLayoutItem(this.txtSecretKey = new Eto.Forms.TextBox(), false)
                                        }
                                    }
                                }
                            },
                            new Eto.Forms.StackLayout
                            {
                                HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Stretch,
                                Items =
                                {
                                    new Eto.Forms.StackLayoutItem(this.lblAccountType = new Eto.Forms.Label { Text = "Account type:" }, false),
                                    new Eto.Forms.StackLayout
                                    {
                                        Spacing = 5,
                                        Orientation = Eto.Forms.Orientation.Horizontal,
                                        VerticalContentAlignment = Eto.Forms.VerticalAlignment.Top,
                                        HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Stretch,
                                        Items =
                                        {
                                            new Eto.Forms.StackLayoutItem(this.txtAccountType = new Eto.Forms.TextBox
                                            {
                                                ReadOnly = true,
                                                Enabled = false,
                                                TextAlignment = Eto.Forms.TextAlignment.Center
                                            }, true),
                                            new Eto.Forms.StackLayoutItem(this.btnTest = new Eto.Forms.Button
                                            {
                                                Text = "Test",
                                                Width = 75
                                            }, false)
                                        }
                                    }
                                }
                            },
                            new Eto.Forms.StackLayout
                            {
                                HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Stretch,
                                Items =
                                {
                                    new Eto.Forms.StackLayoutItem(this.progressBarTest = new Eto.Forms.ProgressBar
                                    {
                                        Visible = false,
                                        Indeterminate = true
                                    }, true)
                                }
                            }
                        }
                    }, false)
                }
            };
        }

        /// <summary>
        /// Reads from the resource set of the WinForms panel type, not this one, so both GUIs share
        /// one set of strings. The link's resource text becomes the instruction label: braces are
        /// stripped, then every period becomes a colon, e.g. "{Get them here}." becomes "Get them
        /// here:". The link itself shows a fixed address.
        /// </summary>
        private void Translate()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(BrameVel.WinFormGui.Controls.MozCredentialsPanel));

            var withoutBraces = resources.GetString("lnkLblToGetCredentials.Text").Replace("{", "").Replace("}", "");
            lblToGetCredentials.Text = withoutBraces.Replace(".", ":");

            lnkLblToGetCredentials.Text = "https://moz.com/products/mozscape/access";
            lblNote.Text = resources.GetString("lblNote.Text");
            lblAccessId.Text = resources.GetString("lblAccessId.Text");
            lblSecretKey.Text = resources.GetString("lblSecretKey.Text");
            lblAccountType.Text = resources.GetString("lblAccountType.Text");
            btnTest.Text = resources.GetString("btnTest.Text");
        }

        /// <summary>
        /// The base handler runs first; the controller's OnFormLoad then runs when the panel loads
        /// rather than during construction.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.controller.OnFormLoad();
        }

        #endregion construction


        #region Public methods

        /// <summary>
        /// Delegates to the controller, as UpdateState does; the panel keeps no state of its own.
        /// </summary>
        public bool IsDirty
        {
            get { return this.controller.IsDirty; }
        }

        public void UpdateState(AppState appState)
        {
            this.controller.UpdateState(appState);
        }

        #endregion Public methods


        #region Event handlers calling controller methods

        /// <summary>
        /// Both link handlers pass this panel's NativeHandle to the controller. The Test and
        /// text-change handlers pass nothing and leave the controller to read the fields back
        /// through the interface.
        /// </summary>
        private void lnkLblToGetCredentials_Click(object sender, System.EventArgs e)
        {
            this.controller.BrowseMozscapeAccessPage(this.NativeHandle);
        }

        private void btnTest_Click(object sender, System.EventArgs e)
        {
            this.controller.BtnTest_Click();
        }

        private void txtAccessId_TextChanged(object sender, System.EventArgs e)
        {
            this.controller.TextboxAccessId_TextChanged();
        }

        private void txtSecretKey_TextChanged(object sender, System.EventArgs e)
        {
            this.controller.TextboxSecretKey_TextChanged();
        }

        private void panelMozBrand_Click(object sender, ImageLinkButtonClickEventArgs e)
        {
            this.controller.BrowseMozMainPage(this.NativeHandle);
        }

        #endregion Event handlers calling controller methods


        #region IMozCredentialsPanel implementation

        void IMozCredentialsPanel.SetTxtAccessIdAsActiveControl()
        {
            this.txtAccessId.Focus();
        }

        /// <summary>
        /// Goes through SafeEtoGui.SafePost, as the Test button and progress bar setters do.
        /// AccessIdText and SecretKeyText read and write their boxes directly.
        /// </summary>
        void IMozCredentialsPanel.SetAccountTypeText(string txt)
        {
            SafeEtoGui.SafePost(() => this.txtAccountType.Text = txt);
        }

        string IMozCredentialsPanel.AccessIdText
        {
            get { return this.txtAccessId.Text; }
            set { this.txtAccessId.Text = value; }
        }

        string IMozCredentialsPanel.SecretKeyText
        {
            get { return this.txtSecretKey.Text; }
            set { this.txtSecretKey.Text = value; }
        }

        /// <summary>
        /// Setting this.Enabled applies on every platform. On Mac the method also sets each child's
        /// colours, Enabled and ReadOnly state explicitly; e.g. false gives a Control background,
        /// DisabledText colour for labels, boxes and link, and read-only boxes.
        /// </summary>
        void IMozCredentialsPanel.SetEnabled(bool enabled)
        {
            this.Enabled = enabled;           

            if (Platform.IsMac)
            {
                var txtBackgroundColor = enabled ? Eto.Drawing.SystemColors.ControlBackground : Eto.Drawing.SystemColors.Control;
                this.txtAccessId.BackgroundColor = txtBackgroundColor;
                this.txtSecretKey.BackgroundColor = txtBackgroundColor;
                this.txtAccountType.BackgroundColor = txtBackgroundColor;
                this.lnkLblToGetCredentials.Enabled = enabled;
                this.panelMozBrand.Enabled = enabled;
                this.btnTest.Enabled = enabled;
                this.txtAccessId.ReadOnly = !enabled;
                this.txtSecretKey.ReadOnly = !enabled;
                this.txtAccountType.ReadOnly = !enabled;

                var labelForeColor = enabled ? Eto.Drawing.SystemColors.ControlText : Eto.Drawing.SystemColors.DisabledText;
                this.lblToGetCredentials.TextColor = labelForeColor;
                this.lblNote.TextColor = labelForeColor;
                this.lblAccessId.TextColor = labelForeColor;
                this.txtAccessId.TextColor = labelForeColor;
                this.lblSecretKey.TextColor = labelForeColor;
                this.txtSecretKey.TextColor = labelForeColor;
                this.lblAccountType.TextColor = labelForeColor;
                this.txtAccountType.TextColor = labelForeColor;
                var linkForeColor = enabled ? Eto.Drawing.Colors.Blue : Eto.Drawing.SystemColors.DisabledText;
                this.lnkLblToGetCredentials.TextColor = linkForeColor;
            }
        }

        bool IMozCredentialsPanel.IsDesignMode
        {
            // Reports false unconditionally, so any design-mode branch the controller has is never
            // taken from this panel.
            get { return false; } // never in Design Mode when using Eto.
        }

        /// <summary>
        /// Both field errors go through the one static helper with the matching text box. The error
        /// appears in a modal error box with an empty title, and focus then moves to that box.
        /// </summary>
        void IMozCredentialsPanel.SetErrorOnAccessId(string errorMessage)
        {
            SetErrorOnAccessId(this.txtAccessId, errorMessage);
        }

        void IMozCredentialsPanel.SetErrorOnSecretKey(string errorMessage)
        {
            SetErrorOnAccessId(this.txtSecretKey, errorMessage);
        }

        private static void SetErrorOnAccessId(Eto.Forms.TextBox textBox, string errorMessage)
        {
            Eto.Forms.MessageBox.Show(errorMessage, string.Empty, Eto.Forms.MessageBoxType.Error);           
            textBox.Focus();
        }

        /// <summary>
        /// Works like the field helper, but returns focus to the Test button.
        /// </summary>
        void IMozCredentialsPanel.SetErrorOnTestButton(string errorMessage)
        {
            Eto.Forms.MessageBox.Show(errorMessage, string.Empty, Eto.Forms.MessageBoxType.Error);
            this.btnTest.Focus();
        }

        void IMozCredentialsPanel.SetTestButtonEnabled(bool enabled)
        {
            SafeEtoGui.SafePost(() => this.btnTest.Enabled = enabled);
        }

        void IMozCredentialsPanel.SetTestProgressBarVisibility(bool visible)
        {
            SafeEtoGui.SafePost(() => this.progressBarTest.Visible = visible);
        }

        void IMozCredentialsPanel.ShowInfoMessageBox(string title, string message)
        {
            // The message box call is wrapped in a lambda and handed to
            // EtoApp.Instance.ShowMessageBox, with this panel as the owner.
            EtoApp.Instance.ShowMessageBox(() => Eto.Forms.MessageBox.Show(this, message, title, Eto.Forms.MessageBoxButtons.OK, Eto.Forms.MessageBoxType.Information));
        }

        void IMozCredentialsPanel.ShowErrorMessageBox(string title, string message)
        {
            EtoApp.Instance.ShowMessageBox(() => Eto.Forms.MessageBox.Show(this, message, title, Eto.Forms.MessageBoxButtons.OK, Eto.Forms.MessageBoxType.Error));
        }

        /// <summary>
        /// Errors here appear as message boxes rather than markers on the fields, so there is
        /// nothing to clear.
        /// </summary>
        void IMozCredentialsPanel.ClearErrorProvider()
        {
        }

        bool IMozCredentialsPanel.IsDisposed
        {
            // An explicit interface member cannot be reached through this, so this line reads the
            // inherited IsDisposed instead of calling itself.
            get { return this.IsDisposed; }
        }

        #endregion IMozCredentialsPanel implementation
    }
}
