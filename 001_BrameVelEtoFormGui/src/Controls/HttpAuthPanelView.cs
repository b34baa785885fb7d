/*
 * Builds an Eto panel for choosing how the crawler authenticates over HTTP: no authentication, the
 * logged-in user's credentials, or an explicit user name, password and set of schemes. The three
 * radio buttons drive one private setter that enables or disables the credential fields beneath
 * them. Saved settings flow in through the two SetCrawlParametersInUI overloads, and the current
 * choice flows out through GetAuthParams. ValidateHttpAuthUI is meant to run before those values
 * are used. The constructor builds the controls before creating the controller and applying
 * translated texts, because both of those steps need the control fields to exist.
 */
using System;
using Eto.Drawing;
using Eto.Forms;
using BrameVel.Spider;
using BrameVel.WinFormGui;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Resources;

namespace BrameVel.EtoFormGui.Controls
{
    public class HttpAuthPanelView : Panel, IHttpAuthPanelView
    {
        /// <summary>
        /// Created in the constructor with this view passed in; the public setter can replace it
        /// afterwards.
        /// </summary>
        private HttpAuthPanelController controller;

        /// <summary>
        /// Never placed in the layout; it only serves as the shared group controller for the three
        /// authentication radio buttons, so checking one of them unchecks the others.
        /// </summary>
        private RadioButton rbController;
        private RadioButton rbAuthNone;
        private RadioButton rbAuthUseLoggedUserCredentials;
        private RadioButton rbSpecifyCredentials;
        private Label lblUserName;
        private TextBox txtUserName;
        private Label lblPassword;
        private PasswordBox txtPassword;
        private CheckBox chkBasicAuth;
        private CheckBox chkDigestAuth;
        private CheckBox chkNtlmAuth;
        private StackLayout pnlHttpCredentials;

        #region Constructors

        public HttpAuthPanelView()
        {
            // This must run first, because every control field used by the lines below is assigned
            // here.
            InitializeComponent();

            controller = new HttpAuthPanelController(this);

            Translate();

            // The handlers are attached before the default selection below, so that setting
            // rbAuthNone goes through rb_CheckedChanged and the credential fields start out
            // disabled.
            rbAuthNone.CheckedChanged += rb_CheckedChanged;
            rbAuthUseLoggedUserCredentials.CheckedChanged += rb_CheckedChanged;
            rbSpecifyCredentials.CheckedChanged += rb_CheckedChanged;

            rbAuthNone.Checked = true;
        }

        public HttpAuthPanelController Controller
        {
            get { return controller; }
            set { controller = value; }
        }

        #endregion Constructors

        private void Translate()
        {
            // Resource strings are looked up under the HttpAuthPanel type, so the keys must match
            // that type's resources; they replace the English defaults set in InitializeComponent.
            var rm = new System.ComponentModel.ComponentResourceManager(typeof(HttpAuthPanel));

            this.rbAuthNone.Text = rm.GetString("rbAuthNone.Text");
            this.rbAuthUseLoggedUserCredentials.Text = rm.GetString("rbAuthUseLoggedUserCredentials.Text");
            this.lblUserName.Text = rm.GetString("lblUserName.Text");
            this.lblPassword.Text = rm.GetString("lblPassword.Text");
            this.chkBasicAuth.Text = rm.GetString("chkBasicAuth.Text");
            this.chkDigestAuth.Text = rm.GetString("chkDigestAuth.Text");
            this.chkNtlmAuth.Text = rm.GetString("chkNtlmAuth.Text");
        }

        /// <summary>
        /// This is shared by all three radio buttons; the credential fields are enabled only while
        /// "specify credentials" is the checked option.
        /// </summary>
        private void rb_CheckedChanged(object sender, EventArgs e)
        {
            EnableHttpCredential = rbSpecifyCredentials.Checked;
        }

        private void rbAuthNone_Click(object sender, EventArgs e)
        {
            if (rbAuthNone.Checked)
            {
                rbAuthUseLoggedUserCredentials.Checked = false;
                rbSpecifyCredentials.Checked = false;
                EnableHttpCredential = false;
            }
        }

        private void rbAuthUseLoggedUserCredentials_Click(object sender, EventArgs e)
        {
            if (rbAuthUseLoggedUserCredentials.Checked)
            {
                rbAuthNone.Checked = false;
                rbSpecifyCredentials.Checked = false;
                EnableHttpCredential = false;
            }
        }

        private void rbSpecifyCredentials_Click(object sender, EventArgs e)
        {
            if (rbSpecifyCredentials.Checked)
            {
                rbAuthNone.Checked = false;
                rbAuthUseLoggedUserCredentials.Checked = false;
                EnableHttpCredential = true;
            }
        }

        /// <summary>
        /// Write-only; it switches the three radio buttons on or off but leaves the credential
        /// panel's own enabled state unchanged.
        /// </summary>
        public bool EnableHttpAuth
        {
            set
            {
                this.rbAuthNone.Enabled = value;
                this.rbAuthUseLoggedUserCredentials.Enabled = value;
                this.rbSpecifyCredentials.Enabled = value;
            }
        }

        private bool EnableHttpCredential
        {
            set
            {
                this.pnlHttpCredentials.Enabled = value;

                // On macOS, each child control is also disabled explicitly and recoloured, so the
                // labels and text boxes look active or greyed to match value, instead of depending
                // on the panel's Enabled flag alone.
                if (Platform.IsMac)
                {
                    var color = value ? SystemColors.ControlBackground : SystemColors.Control;

                    this.lblUserName.TextColor = value ? SystemColors.ControlText : SystemColors.DisabledText;
                    this.txtUserName.Enabled = value;
                    this.txtUserName.BackgroundColor = color;

                    this.lblPassword.TextColor = value ? SystemColors.ControlText : SystemColors.DisabledText;
                    this.txtPassword.Enabled = value;
                    this.txtPassword.BackgroundColor = color;

                    this.chkBasicAuth.Enabled = value;
                    this.chkDigestAuth.Enabled = value;
                    this.chkNtlmAuth.Enabled = value;
                }
            }
        }

        /// <summary>
        /// The user name, password and scheme flags are copied whatever mode is selected; an
        /// indeterminate (null) checkbox counts as unchecked.
        /// </summary>
        HttpAuthParams IHttpAuthPanelView.GetAuthParams()
        {
            var authUsage = GetHttpAuthenticationToUse();
            var result = new HttpAuthParams
            {
                AuthenticationUsage = authUsage,
                UseBasicAuth = chkBasicAuth.Checked ?? false,
                UseDigestAuth = chkDigestAuth.Checked ?? false,
                UseNegotiate = chkNtlmAuth.Checked ?? false
            };

            // Surrounding whitespace is removed from both fields, e.g. "  bob " becomes "bob"; a
            // password whose spaces are part of it loses them too.
            result.UserName = txtUserName.Text.Trim();
            result.Password = txtPassword.Text.Trim();

            return result;
        }

        /// <summary>
        /// Falls back to None when neither of the other two buttons is checked.
        /// </summary>
        private HttpAuthenticationUsage GetHttpAuthenticationToUse()
        {
            var authUsage = HttpAuthenticationUsage.None;

            if (rbAuthUseLoggedUserCredentials.Checked)
            {
                authUsage = HttpAuthenticationUsage.UseCurrentLoggedInUserCredentials;
            }
            else if (rbSpecifyCredentials.Checked)
            {
                authUsage = HttpAuthenticationUsage.SpecifyCredentials;
            }

            return authUsage;
        }

        /// <summary>
        /// Checks the fields only in "specify credentials" mode: the trimmed user name must not be
        /// empty, and at least one of the three schemes must be ticked. The password is never
        /// checked. It returns false after showing an error, so the caller should stop there.
        /// </summary>
        public bool ValidateHttpAuthUI()
        {

            if (GetHttpAuthenticationToUse() == HttpAuthenticationUsage.SpecifyCredentials)
            {
                if (String.IsNullOrEmpty(this.txtUserName.Text.Trim()))
                {
                    MessageBox.Show(BrameVel.WinFormGui.Resources.Strings.ValidationMessageHttpAuthUserNameMissing, String.Empty, MessageBoxType.Error);
                    // Selecting and focusing the user name box points the user straight at the
                    // field that failed.
                    this.txtUserName.SelectAll();
                    this.txtUserName.Focus();
                    return false;
                }

                if (!(this.chkBasicAuth.Checked ?? false) &&
                    !(this.chkDigestAuth.Checked ?? false) &&
                    !(this.chkNtlmAuth.Checked ?? false))
                {
                    MessageBox.Show(BrameVel.WinFormGui.Resources.Strings.ValidationMessageHttpAuthSelectAuthType, String.Empty, MessageBoxType.Error);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Restores the mode and scheme checkboxes but leaves the user name and password boxes
        /// untouched. An AuthenticationUsage value outside the three cases leaves the radio
        /// selection as it was.
        /// </summary>
        void IHttpAuthPanelView.SetCrawlParametersInUI(CrawlingSessionParameters crawlParams)
        {
            switch (crawlParams.AuthenticationUsage)
            {
                case HttpAuthenticationUsage.None:
                    this.rbAuthNone.Checked = true;
                    break;
                case HttpAuthenticationUsage.UseCurrentLoggedInUserCredentials:
                    this.rbAuthUseLoggedUserCredentials.Checked = true;
                    break;
                case HttpAuthenticationUsage.SpecifyCredentials:
                    this.rbSpecifyCredentials.Checked = true;
                    break;
            }

            // This is set explicitly so the fields follow the loaded mode, whether or not the
            // radio change above raised CheckedChanged.
            EnableHttpCredential = crawlParams.AuthenticationUsage == HttpAuthenticationUsage.SpecifyCredentials;

            this.chkBasicAuth.Checked = crawlParams.UseBasicAuth;
            this.chkDigestAuth.Checked = crawlParams.UseDigestAuth;
            this.chkNtlmAuth.Checked = crawlParams.UseNegotiate;
        }

        void IHttpAuthPanelView.SetCrawlParametersInUI(HttpAuthParams authParams)
        {
            if (authParams == null)
            {
                return;
            }

            // If the edition does not allow HTTP authentication, the caller's object is changed to
            // None, and that then selects rbAuthNone below.
            var editionMediator = WinFormGui.IocContainer.GetEditionMediator();
            if (!editionMediator.CanUseHTTPAuth)
                authParams.AuthenticationUsage = HttpAuthenticationUsage.None;


            switch (authParams.AuthenticationUsage)
            {
                case HttpAuthenticationUsage.None:
                    this.rbAuthNone.Checked = true;
                    break;
                case HttpAuthenticationUsage.UseCurrentLoggedInUserCredentials:
                    this.rbAuthUseLoggedUserCredentials.Checked = true;
                    break;
                case HttpAuthenticationUsage.SpecifyCredentials:
                    this.rbSpecifyCredentials.Checked = true;
                    break;
            }

            EnableHttpCredential = authParams.AuthenticationUsage == HttpAuthenticationUsage.SpecifyCredentials;

            this.chkBasicAuth.Checked = authParams.UseBasicAuth;
            this.chkDigestAuth.Checked = authParams.UseDigestAuth;
            this.chkNtlmAuth.Checked = authParams.UseNegotiate;

           // Unlike the other overload, this also fills in the stored user name and password.
           this.txtUserName.Text = authParams.UserName;
           this.txtPassword.Text = authParams.Password;
        }

        /// <summary>
        /// Lays out a vertical stack: the three radio buttons, then the credential panel indented
        /// 25 pixels on each side, holding the user name and password rows (350 wide) and the three
        /// scheme checkboxes.
        /// </summary>
        private void InitializeComponent()
        {
            this.rbController = new Eto.Forms.RadioButton();
            this.Content = new Eto.Forms.StackLayout
            {
                Items =
                {
                    new Eto.Forms.StackLayoutItem

                    {
                        Control = new Eto.Forms.StackLayout
                        {
                            Spacing = 5,
                            Items =
                            {
                                new Eto.Forms.StackLayoutItem
                                {

                                    Control = this.rbAuthNone = new Eto.Forms.RadioButton(this.rbController){Text = "None"}
                                },
                                new Eto.Forms.StackLayoutItem
                                {
                                    Control = this.rbAuthUseLoggedUserCredentials = new Eto.Forms.RadioButton(this.rbController){Text = "Use currently logged-in user's credentials"}
                                },
                                new Eto.Forms.StackLayoutItem
                                {
                                    Control = this.rbSpecifyCredentials = new Eto.Forms.RadioButton(this.rbController){Text = "Specify credentials"}
                                }
                            }
                        }
                    },
                    new Eto.Forms.StackLayoutItem
                    {
                        Control = this.pnlHttpCredentials = new Eto.Forms.StackLayout
                        {
                            Padding = new Eto.Drawing.Padding(25,0),
                            Spacing = 5,
                            Items =
                            {
                                new Eto.Forms.StackLayoutItem
                                {
                                    Control = new Eto.Forms.StackLayout
                                    {
                                        Padding = new Eto.Drawing.Padding(0,5,0,5),
                                        Spacing = 5,
                                        Items =
                                        {
                                            new Eto.Forms.StackLayoutItem
                                            {
                                                Control = new Eto.Forms.StackLayout
                                                {
                                                    Items =
                                                    {
                                                        new Eto.Forms.StackLayoutItem{ Control = this.lblUserName = new Eto.Forms.Label{Text = "User Name (e.g. \"name\" or \"domain\\name\")"}},
                                                        new Eto.Forms.StackLayoutItem{ Control = this.txtUserName = new Eto.Forms.TextBox{Width = 350}}
                                                    }

                                                }

                                            },
                                            new Eto.Forms.StackLayoutItem
                                            {
                                                Control = new Eto.Forms.StackLayout
                                                {
                                                    Items =
                                                    {
                                                        new Eto.Forms.StackLayoutItem{ Control = this.lblPassword = new Eto.Forms.Label{Text = "Password"}},
                                                        new Eto.Forms.StackLayoutItem{ Control = this.txtPassword = new Eto.Forms.PasswordBox{Width = 350}}
                                                    }

                                                }

                                            }

                                        }

                                    },
                                },
                                new Eto.Forms.StackLayoutItem
                                {
                                    Control = new Eto.Forms.StackLayout()
                                    {
                                        Spacing = 5,
                                        Items =
                                        {
                                            new Eto.Forms.StackLayoutItem(){ Control = this.chkBasicAuth = new Eto.Forms.CheckBox(){Text = "Basic (warning: password in clear, unsafe without SSL)"}},
                                            new Eto.Forms.StackLayoutItem(){ Control = this.chkDigestAuth = new Eto.Forms.CheckBox(){Text = "Digest"}},
                                            new Eto.Forms.StackLayoutItem(){ Control = this.chkNtlmAuth = new Eto.Forms.CheckBox(){Text = "Kerberos / NTLM"}}
                                        }

                                    }
                                }
                            }

                        }
                    }
                }

            };
        }
    }
}
