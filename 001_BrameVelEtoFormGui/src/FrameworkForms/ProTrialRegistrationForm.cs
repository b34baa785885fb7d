/*
 * Implements the trial registration dialog as the view half of a view/controller pair.
 * InitializeComponent builds four panels: e-mail request, activation code entry, success and
 * error. The Wizard_* methods, called through the view interface, swap the dialog's Content
 * between these panels and reassign the Enter and Escape buttons. Button clicks and the load,
 * shown and closed events are forwarded to a ProTrialRegistrationFormController that owns the
 * flow. Texts come from the resource set of the WinForms form of the same name.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using BrameVel.WinFormGui.FrameworkForms;
using Eto.Forms;
using Eto.Drawing;
using BrameVel.EtoFormGui.ObjectModel;
using BrameVel.EtoFormGui.Helpers;

namespace BrameVel.EtoFormGui.FrameworkForms
{
    /// <summary>
    /// Trial registration window where one can request and enter an activation code for the Professional edition.
    /// </summary>
    public class ProTrialRegistrationForm : Dialog, IProTrialRegistrationFormView
    {
        /// <summary>
        /// Created after InitializeComponent because the controller receives this dialog as its
        /// view and may read or set controls at once.
        /// </summary>
        ProTrialRegistrationFormController controller;

        /// <summary>
        /// Only one of the four panels is attached as Content at a time; the others stay built but
        /// detached so they can be swapped in later.
        /// </summary>
        private Panel tabGetActivationCode;
        private Button btnLater1;
        private CheckBox ckbShowAtStartup;
        private TextBox txtEmail;
        private Button btnGetProfessionalEdition;
        private Label lblExplainRegistration;
        private Label lblInsertEMail;
        private Label lblWhatAfter;
        private Panel tabActivate;
        private Panel tabCheckLicense;
        private Button btnLater2;
        private Button btnGetAnotherActivationCode;
        private TextBox txtActivationCode;
        private Button btnActivateProfessionalEdition;
        private Label lblActivateProfessionalEdition;
        private Label labelGreetings;
        private Button btnFinish;
        private Label lblCongratulations;
        private ProgressBar prgBarWait;
        private Panel tabError;
        private Label lblError;
        private Button btnTryAgain;
        private Label lblErrorFormTitle;
        private Label lblErrorTitle;
        private Label lblActivationCode;
        private Label lblGift4You;
        private Label lblDisclaimer;
        private ImageView imvGiftImg;
        /// <summary>
        /// Field initializers run before the constructor body, so these bitmaps already exist when
        /// InitializeComponent assigns them to image views and buttons.
        /// </summary>
        private Bitmap bmpGiftImg = Bitmap.FromResource("BrameVel.EtoFormGui.Images.Gift.png");
        private ImageView imvGreenCheck;
        private Bitmap bmpGreenCheck = Bitmap.FromResource("BrameVel.EtoFormGui.Images.TickGreen.png");
        private Bitmap bmpPrevious = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_arrow_previous.png");

        public ProTrialRegistrationForm()
			: base()
		{
			// Must run first: every later line dereferences controls that are only created here
			// and would otherwise be null.
			this.InitializeComponent();
            controller = new ProTrialRegistrationFormController(this);

            this.Icon = Icon.FromResource("BrameVel.EtoFormGui.Images.license_management.ico");

            lblGift4You.TextColor = Color.FromArgb(255, 128, 0, 255);

            ThemeManager.SetActionButtomTheme(this.btnGetProfessionalEdition, ThemeManager.CurrentTheme.ActionButton);
            ThemeManager.SetActionButtomTheme(this.btnActivateProfessionalEdition, ThemeManager.CurrentTheme.ActionButton);
            ThemeManager.SetActionButtomTheme(this.btnFinish, ThemeManager.CurrentTheme.ActionButton);

            // Runs after the controls exist and before the controller's OnFormLoad, so the
            // controller sees the translated texts, such as the text behind
            // ActivateProfessionalEditionText.
            Translate();

            btnTryAgain.Click += new EventHandler<EventArgs>(btnTryAgain_Click);

            btnGetProfessionalEdition.Click += new EventHandler<EventArgs>(btnGetProfessionalEdition_Click);
            btnLater1.Click += new EventHandler<EventArgs>(btnLater_Click);
            // Both Later buttons share one handler, so declining closes the dialog from either the
            // e-mail panel or the activation panel.
            btnLater2.Click += new EventHandler<EventArgs>(btnLater_Click);
            btnFinish.Click += new EventHandler<EventArgs>(btnFinish_Click);
            btnActivateProfessionalEdition.Click += new EventHandler<EventArgs>(btnActivateProfessionalEdition_Click);
            btnGetAnotherActivationCode.Click += new EventHandler<EventArgs>(btnSendMeAnotherActivationCode_Click);

            // Showing the activation panel calls EnableDisableGetActivationCodeTabControls(true),
            // which hides the wait bar and re-enables the first panel's inputs; a later switch
            // back to that panel then finds it usable.
            this.tabActivate.Shown += tabActivate_Shown;
         }

        private void Translate()
        {
            // Strings are looked up in the WinForms form type's resources, not in this class.
            // GetString returns null for a missing key, and only the title falls back to an empty
            // string.
            ComponentResourceManager resources = new ComponentResourceManager(typeof(BrameVel.WinFormGui.FrameworkForms.ProTrialRegistrationForm));
            this.Title = resources.GetString("$this.Text") ?? string.Empty;
            this.lblGift4You.Text = resources.GetString("LblGift4You.Text");
            this.lblExplainRegistration.Text = resources.GetString("lblExplainRegistration.Text");
            this.lblInsertEMail.Text = resources.GetString("lblInsertEMail.Text");
            this.lblWhatAfter.Text = resources.GetString("lblWhatAfter.Text");
            this.lblDisclaimer.Text = resources.GetString("lblDisclaimer.Text");
            this.btnLater1.Text = resources.GetString("btnLater1.Text");
            this.txtEmail.PlaceholderText = resources.GetString("txtEmail.Watermark");
            this.ckbShowAtStartup.Text = resources.GetString("ckbShowAtStartup.Text");
            this.btnGetProfessionalEdition.Text = resources.GetString("btnGetProfessionalEdition.Text");
            this.lblActivationCode.Text = resources.GetString("lblActivationCode.Text");
            this.lblActivateProfessionalEdition.Text = resources.GetString("lblActivateProfessionalEdition.Text");
            this.btnGetAnotherActivationCode.Text = resources.GetString("btnGetAnotherActivationCode.Text");
            this.txtActivationCode.PlaceholderText = resources.GetString("txtActivationCode.Watermark");
            this.btnLater2.Text = resources.GetString("btnLater2.Text");
            this.btnActivateProfessionalEdition.Text = resources.GetString("btnActivateProfessionalEdition.Text");
            this.lblCongratulations.Text = resources.GetString("lblCongratulations.Text");
            this.labelGreetings.Text = resources.GetString("labelGreetings.Text");
            this.btnFinish.Text = resources.GetString("btnFinish.Text");
            this.lblErrorFormTitle.Text = resources.GetString("lblErrorFormTitle.Text");
            this.lblErrorTitle.Text = resources.GetString("lblErrorTitle.Text");
            this.lblError.Text = resources.GetString("lblError.Text");
            this.btnTryAgain.Text = resources.GetString("btnTryAgain.Text");
        }

        #region CustomEvents handling

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            this.controller.OnFormLoad();
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            this.controller.OnFormClosed();
        }

        /// <summary>
        /// The controller is told the form is shown before Start is called, so any setup done in
        /// OnFormShown is in place when the flow begins.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            this.controller.OnFormShown();
            this.controller.Start();
        }

        #endregion

        #region Window event handlers

        private void txtEmail_TextChanged(object sender, EventArgs e)
        {
        }

        private void txtActivationCode_TextChanged(object sender, EventArgs e)
        {
        }

        private void btnGetProfessionalEdition_Click(object sender, EventArgs e)
        {
            controller.GetProfessionalEdition();
        }

        private void btnSendMeAnotherActivationCode_Click(object sender, EventArgs e)
        {
            controller.SendMeAnotherActivationCode();
        }

        private void btnActivateProfessionalEdition_Click(object sender, EventArgs e)
        {
            controller.ActivateProfessionalEdition();
        }

        /// <summary>
        /// Selects the whole text on entry so typing replaces it; an empty or whitespace-only box
        /// is left alone, and a sender that is not a TextBox is ignored.
        /// </summary>
        private void Textbox_Enter(object sender, EventArgs e)
        {
            var textbox = sender as TextBox;

            if (textbox == null)
                return;

            if (textbox.Text.Trim().Length == 0)
                return;

            textbox.SelectAll();
        }


        #endregion

        private void btnLater_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Finishing simply closes the dialog, the same way the Later buttons do.
        /// </summary>
        private void btnFinish_Click(object sender, EventArgs e)
        {
            btnLater_Click(sender, e);
        }

        private void btnTryAgain_Click(object sender, EventArgs e)
        {
            controller.TryAgain();
        }

        void tabActivate_Shown(object sender, EventArgs e)
        {
            EnableDisableGetActivationCodeTabControls(true);
        }

        /// <summary>
        /// Moves keyboard focus to the e-mail box whenever it becomes visible; hiding it does
        /// nothing.
        /// </summary>
        private void txtEmail_VisibleChanged(object sender, EventArgs e)
        {
            if (txtEmail.Visible)
                txtEmail.Focus();
        }

        #region IProTrialRegistrationView implementation

        public string ExplainRegistrationText
        {
            get => lblExplainRegistration.Text;
            set => lblExplainRegistration.Text = value;
        }

        /// <summary>
        /// Read-only for the view. Wizard_AskForActivationCode overwrites this label with the
        /// formatted mailbox message.
        /// </summary>
        public string ActivateProfessionalEditionText { get => lblActivateProfessionalEdition.Text; }

        public string ErrorTitleText
        { set => lblErrorTitle.Text = value; }

        public string ErrorText
        { set => lblError.Text = value; }

        public bool ShowAtStartupChecked
        {
            // CheckBox.Checked is a nullable bool, so an indeterminate (null) state is reported as
            // false.
            get => ckbShowAtStartup.Checked.HasValue ? ckbShowAtStartup.Checked.Value : false;
            set => ckbShowAtStartup.Checked = value;
        }

        public string FormText
        {
            set => base.Title = value;
        }

        public string FormName => "ProTrialRegistrationForm";

        public string ActivationCodeText
        {
            get => txtActivationCode.Text;
            set => txtActivationCode.Text = value;
        }

        public string EmailText
        {
            get => txtEmail.Text;
            set => txtEmail.Text = value;
        }

        /// <summary>
        /// The error appears in a modal message box and nothing is stored on the field, so the
        /// matching Clear method has no state to reset.
        /// </summary>
        public void SetEMailError(string error)
        {
            MessageBox.Show(error, MessageBoxType.Error);
        }

        public void ClearEMailError()
        {
        }

        public void SetActivationCodeError(string error)
        {
            MessageBox.Show(error, MessageBoxType.Error);
        }

        public void ClearActivationCodeError()
        {
        }

        /// <summary>
        /// Passing false shows the indeterminate progress bar and locks the e-mail panel's buttons,
        /// text box and check box while a request runs; true reverses all five settings.
        /// </summary>
        public void EnableDisableGetActivationCodeTabControls(bool enable)
        {
        	prgBarWait.Visible = !enable;
            btnGetProfessionalEdition.Enabled = enable;
            btnLater1.Enabled = enable;
            txtEmail.Enabled = enable;
            ckbShowAtStartup.Enabled = enable;
        }

        /// <summary>
        /// The callback is posted through SafeEtoGui.SafePost to SafeEtoGui.UIContext instead of
        /// being invoked here. The lambda captures the exception, and the post's state argument is
        /// null.
        /// </summary>
        public void OnError(Action<Exception> onError, Exception e)
        {
            SafeEtoGui.SafePost(SafeEtoGui.UIContext, (obj) => { onError(e); }, null);
        }

        /// <summary>
        /// Same posting pattern as OnError, for a callback with no arguments.
        /// </summary>
        public void OnSucces(Action onSuccess)
        {
            SafeEtoGui.SafePost(SafeEtoGui.UIContext, (obj) => { onSuccess(); }, null);
        }

        /// <summary>
        /// Each wizard step replaces Content and rebinds DefaultButton and AbortButton, so Enter
        /// and Escape act on the buttons of the panel now visible.
        /// </summary>
        public void Wizard_AskForEmail()
        {
            this.Content = tabGetActivationCode;
            DefaultButton = btnGetProfessionalEdition;
            AbortButton = btnLater1;
        }

        public void Wizard_AskForActivationCode(string eMail)
        {
            this.Content = tabActivate;
            DefaultButton = btnActivateProfessionalEdition;
            AbortButton = btnLater2;
            lblActivateProfessionalEdition.Text = string.Format(CultureInfo.CurrentCulture, controller.ItShouldBeInYourMailboxMask, eMail);
        }

        public void Wizard_End()
        {
            this.Content = tabCheckLicense;
            DefaultButton = btnFinish;
            // No abort button is set on the success panel, so Escape has no button to trigger
            // there.
            AbortButton = null;
        }

        public void Wizard_Error()
        {
            this.Content = tabError;
            DefaultButton = btnTryAgain;
            AbortButton = null;
        }

        #endregion

        /// <summary>
        /// Builds all four panels up front at a 640 by 459 size, with larger button fonts on macOS.
        /// Each panel holds an expanding content stack above a non-expanding row of buttons. In the
        /// two-slot button rows, an empty expanding item takes one half, which puts Finish on the
        /// right and Try Again on the left. The first panel is attached as Content, and btnLater1
        /// is made the abort button, matching Wizard_AskForEmail.
        /// </summary>
        private void InitializeComponent()
        {
            this.Width = 640;
            this.Height = 459;

            this.BackgroundColor = Colors.White;

            btnGetProfessionalEdition = new Button() { Height = 54, BackgroundColor = Colors.Lime, Font = new Font(SystemFonts.Default().Family.Name, Platform.IsMac ? 16.5f : 13f, FontStyle.Bold) };
            btnActivateProfessionalEdition = new Button() { Height = 54, BackgroundColor = Colors.Lime, Font = new Font(SystemFonts.Default().Family.Name, Platform.IsMac ? 16.5f : 13f, FontStyle.Bold) };
            btnFinish = new Button() { Height = 54, BackgroundColor = Colors.Lime, Font = new Font(SystemFonts.Default().Family.Name, Platform.IsMac ? 16.5f : 13f, FontStyle.Bold) };
            DefaultButton = btnGetProfessionalEdition;

            btnLater1 = new Button() { Height = 54, Font = SystemFonts.Default(Platform.IsMac ? 13.5f : 10.75f) };
            btnLater2 = new Button() { Height = 54, Font = SystemFonts.Default(Platform.IsMac ? 13.5f : 10.75f) };
            btnTryAgain = new Button() { Height = 54, Font = SystemFonts.Default(Platform.IsMac ? 13.5f : 10.75f), Image = bmpPrevious };

            AbortButton = btnLater1;
            AbortButton.Click += (sender, e) => { this.Close(); };

            var btnstackTab1 = new StackLayout
            {
                Orientation = Orientation.Horizontal,
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                Spacing = 20,
                Items =
                {
                    new StackLayoutItem(btnLater1, true),
                    new StackLayoutItem(btnGetProfessionalEdition, true)
                }
            };

            var btnstackTab2 = new StackLayout
            {
                Orientation = Orientation.Horizontal,
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                Spacing = 20,
                Items =
                {
                    new StackLayoutItem(btnLater2, true),
                    new StackLayoutItem(btnActivateProfessionalEdition, true)
                }
            };

            var btnstackTab3 = new StackLayout
            {
                Orientation = Orientation.Horizontal,
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                Spacing = 20,
                Items =
                {
                    new StackLayoutItem(null, true),
                    new StackLayoutItem(btnFinish, true)
                }
            };

            var btnstackTab4 = new StackLayout
            {
                Orientation = Orientation.Horizontal,
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                Spacing = 20,
                Items =
                {
                    new StackLayoutItem(btnTryAgain, true),
                    new StackLayoutItem(null, true)
                }
            };

            this.tabGetActivationCode =
                new Panel
                {
                    Content = new StackLayout
                    {
                        HorizontalContentAlignment = HorizontalAlignment.Stretch,
                        VerticalContentAlignment = VerticalAlignment.Stretch,
                        Padding = CommonUIHelper.DefaultBorderPadding,
                        Items =
                        {
                           new StackLayoutItem
                           (
                               new StackLayout
                               {
                                   HorizontalContentAlignment = HorizontalAlignment.Stretch,
                                   VerticalContentAlignment = VerticalAlignment.Stretch,
                                   Padding = new Padding(6, 6, 6, Platform.IsMac ? 0 : 6),
                                   Items =
                                   {
                                       new StackLayoutItem
                                       (
                                           new StackLayout
                                           {
                                               Orientation = Orientation.Horizontal,
                                               Spacing = 6,
                                               Items =
                                               {
                                                    new StackLayoutItem(new Label 
                                                    { 
                                                        Width = 75
                                                    }), 
                                                    new StackLayoutItem(imvGiftImg = new ImageView
                                                    {
                                                       Image = bmpGiftImg
                                                    }, false),
                                                    new StackLayoutItem(new Label 
                                                    { 
                                                        Width = 15
                                                    }), 
                                                    new StackLayoutItem(lblGift4You = new Label
                                                    {
                                                        Width = 400,
                                                        TextColor = Color.FromArgb(255, 128, 0, 255),
                                                        Font = new Font(SystemFonts.Default().Family.Name, 24, FontStyle.Bold),
                                                    }, false)
                                               }
                                           }, false
                                       ),
                                       new StackLayoutItem
                                       (
                                           new StackLayout
                                           {
                                               HorizontalContentAlignment = HorizontalAlignment.Stretch,
                                               VerticalContentAlignment = VerticalAlignment.Stretch,
                                               Spacing = 3,
                                               Items =
                                               {
                                                    null,
                                                    new StackLayoutItem(lblExplainRegistration = new Label
                                                    {
                                                        Width = 600,
                                                        TextAlignment = TextAlignment.Center,
                                                        Font = new Font(SystemFonts.Default().Family.Name, 13, FontStyle.Bold)
                                                    }, false),
                                                    null,
                                                    null,
                                                    new StackLayoutItem(lblInsertEMail = new Label
                                                    {
                                                        Width = 600,
                                                        TextAlignment = TextAlignment.Center,
                                                        Font = new Font(SystemFonts.Default().Family.Name, 9, FontStyle.Bold)
                                                    }, false),
                                                    new StackLayoutItem(txtEmail = new TextBox 
                                                    {
                                                        TextAlignment = TextAlignment.Center
                                                    }, false),
                                                    new StackLayoutItem(lblDisclaimer = new Label
                                                    {
                                                        Width = 600,
                                                        Font = SystemFonts.Label(7),
                                                        TextAlignment = TextAlignment.Center
                                                    }, false),
                                                    null,
                                                    new StackLayoutItem(prgBarWait = new ProgressBar() 
                                                    { 
                                                        Visible = false,
                                                        Indeterminate = true
                                                    }, false),
                                                    null,
                                                    new StackLayoutItem(lblWhatAfter = new Label
                                                    {
                                                        Width = 600,
                                                        TextAlignment = TextAlignment.Center,
                                                        Font = new Font(SystemFonts.Default().Family.Name, 9, FontStyle.None)
                                                    }, false),
                                                    new StackLayoutItem(ckbShowAtStartup = new CheckBox
                                                    {
                                                        Visible = false
                                                    }, false),
                                                    null
                                               }
                                           }, true
                                       )
                                   }
                               }, true
                           ),
                           new StackLayoutItem(btnstackTab1, false)
                        }
                    }
                };

            this.tabActivate =
                new Panel
                {
                    Content = new StackLayout
                    {
                        HorizontalContentAlignment = HorizontalAlignment.Stretch,
                        VerticalContentAlignment = VerticalAlignment.Stretch,
                        Padding = CommonUIHelper.DefaultBorderPadding,
                        Items =
                        {
                           new StackLayoutItem
                           (
                               new StackLayout
                               {
                                   HorizontalContentAlignment = HorizontalAlignment.Stretch,
                                   VerticalContentAlignment = VerticalAlignment.Stretch,
                                   Padding = new Padding(6, 6, 6, Platform.IsMac ? 0 : 6),
                                   Spacing = 3,
                                   Items =
                                   {
                                            new StackLayoutItem(lblActivationCode = new Label
                                            {
                                                Width = 600,
                                                TextColor = Color.FromArgb(255, 128, 0, 255),
                                                TextAlignment = TextAlignment.Center,
                                                Font = new Font(SystemFonts.Default().Family.Name, 18, FontStyle.Bold)
                                            }, false),
                                            null,
                                            new StackLayoutItem(lblActivateProfessionalEdition = new Label
                                            {
                                                Width = 600,
                                                Font = new Font(SystemFonts.Label().Family.Name, 12, FontStyle.None)
                                            }, false),
                                            null,
                                            new StackLayoutItem(txtActivationCode = new TextBox 
                                            {
                                                TextAlignment = TextAlignment.Center
                                            }, false),
                                            new StackLayoutItem(btnGetAnotherActivationCode = new Button()
                                            { 
                                                Image = bmpPrevious                               
                                            }, HorizontalAlignment.Center, false),
                                            null
                                   }
                               }, true
                           ),
                           new StackLayoutItem(btnstackTab2, false)
                        }
                    }
                };

            this.tabCheckLicense =
                new Panel
                {
                    Content = new StackLayout
                        {
                            HorizontalContentAlignment = HorizontalAlignment.Stretch,
                            VerticalContentAlignment = VerticalAlignment.Stretch,
                            Padding = CommonUIHelper.DefaultBorderPadding,
                            Items =
                            {
                                new StackLayoutItem
                                (
                                    new StackLayout
                                    {
                                        HorizontalContentAlignment = HorizontalAlignment.Stretch,
                                        VerticalContentAlignment = VerticalAlignment.Stretch,
                                        Padding = new Padding(6, 6, 6, Platform.IsMac ? 0 : 6),
                                        Items =
                                        {
                                            new StackLayoutItem
                                            (
                                                new StackLayout
                                                {
                                                    Orientation = Orientation.Horizontal,
                                                    Spacing = 12,
                                                    Items =
                                                    {
                                                            new StackLayoutItem(imvGreenCheck = new ImageView
                                                            {
                                                               Image = bmpGreenCheck
                                                            }, false),
                                                            new StackLayoutItem(lblCongratulations = new Label()
                                                            {
                                                                Width = 600,
                                                                TextColor = Colors.LimeGreen,
                                                                Font = new Font(SystemFonts.Default().Family.Name, 40, FontStyle.Bold)
                                                            }, false),
                                                    }
                                                }, false
                                            ),
                                            null,
                                            new StackLayoutItem(labelGreetings = new Label
                                            {
                                                Width = 600,
                                                TextAlignment = TextAlignment.Center,
                                                Font = new Font(SystemFonts.Default().Family.Name, 12, FontStyle.Bold)
                                            }, false),
                                            null
                                        }
                                   }, true
                                ),
                                new StackLayoutItem(btnstackTab3, false)
                            }
                        }
                };

            this.tabError =
                new Panel
                {
                    Content = new StackLayout
                        {
                            HorizontalContentAlignment = HorizontalAlignment.Stretch,
                            VerticalContentAlignment = VerticalAlignment.Stretch,
                            Padding = CommonUIHelper.DefaultBorderPadding,
                            Items =
                            {
                                new StackLayoutItem
                                (
                                    new StackLayout
                                    {
                                        HorizontalContentAlignment = HorizontalAlignment.Stretch,
                                        VerticalContentAlignment = VerticalAlignment.Stretch,
                                        Padding = new Padding(6, 6, 6, Platform.IsMac ? 0 : 6),
                                        Items =
                                        {
                                            new StackLayoutItem
                                            (
                                                lblErrorFormTitle = new Label
                                                {
                                                    Width = 600,
                                                    TextColor = Colors.Red,
                                                    Font = new Font(SystemFonts.Default().Family.Name, 40, FontStyle.Bold),
                                                }, false
                                            ),
                                            null,
                                            new StackLayoutItem
                                            (
                                                lblErrorTitle = new Label
                                                {
                                                    Width = 600,
                                                    Font = new Font(SystemFonts.Default().Family.Name, 12, FontStyle.Bold)
                                                }, false
                                            ),
                                            new StackLayoutItem
                                            (
                                                lblError = new Label
                                                {
                                                    Width = 600
                                                }, false
                                            ),
                                            null
                                        }
                                   }, true
                                ),
                                new StackLayoutItem(btnstackTab4, false)
                            }
                        },
                };

            Content = tabGetActivationCode;
        }
	}
}
