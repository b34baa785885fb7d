/*
 * Shows an Eto panel for proxy settings: three grouped radio buttons (system proxy, no proxy,
 * custom proxy) and an indented panel with address, user name, domain and password fields. The
 * view holds no logic. Radio changes and field edits go to ProxySettingsOptionsFormController, and
 * so does focus loss on the address field. The controller reads and writes state through the
 * Radio* and TextBox* properties and reports address problems through SetErrorOnProxyAddress.
 * Translate runs before the controller exists and before any handler is attached, so the
 * translated address text reaches no controller callback. processEvents gates the focus-loss
 * validation.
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
    public class ProxySettingsOptionsForm : Panel, IProxySettingsOptionsFormView
    {
        #region Fields

        private ProxySettingsOptionsFormController controller;
        /// <summary>
        /// Set to true once the controller and handlers are in place; while false,
        /// txtProxyAddress_Validating returns without asking the controller.
        /// </summary>
        private bool processEvents;

        /// <summary>
        /// Never placed in the layout; it is passed as the group controller to the three visible
        /// radio buttons, so that checking one unchecks the others.
        /// </summary>
        private RadioButton rbController;
        private RadioButton rbUseSystemProxy;
        private RadioButton rbUseNoProxy;
        private RadioButton rbUseCustomProxy;
        private Panel pnlCustomProxy;
        private PasswordBox txtPassword;
        private Label lblPassword;
        private TextBox txtDomainName;
        private Label lblDomainName;
        private TextBox txtUserName;
        private Label lblUserName;
        private Label lblProxyAddress;
        private TextBox txtProxyAddress;

        #endregion

        #region Constructor

        public ProxySettingsOptionsForm()
        {
            this.InitializeComponent();
            this.Translate();

            // Created after Translate, unlike the other option panels, so that setting
            // txtProxyAddress.Text during translation happens before any controller exists.
            this.controller = new ProxySettingsOptionsFormController(this);

            // Enables the address validation before the handlers are attached, so the first focus
            // loss is already validated.
            this.processEvents = true;

            this.rbUseSystemProxy.CheckedChanged += rb_CheckedChanged;
            this.rbUseNoProxy.CheckedChanged += rb_CheckedChanged;
            this.rbUseCustomProxy.CheckedChanged += rb_CheckedChanged;
            this.txtDomainName.TextChanged += txtProxyParam_TextChanged;
            this.txtUserName.TextChanged += txtProxyParam_TextChanged;
            this.txtPassword.TextChanged += txtProxyParam_TextChanged;
            // Eto offers no Validating event here, so the address is validated when it loses focus.
            this.txtProxyAddress.TextChanged += txtProxyParam_TextChanged;
            this.txtProxyAddress.LostFocus += txtProxyAddress_Validating;
        }

        #endregion

        #region IProxySettingsOptionsFormView Members

        #region Public Properties

        public String Text { get; private set; }

        private void Translate()
        {
            var resources = new ComponentResourceManager(typeof(BrameVel.WinFormGui.FrameworkForms.Options.ProxySettingsOptionsForm)); //ProxySettingsOptionsForm

            this.Text = resources.GetString("$this.Text");

            this.rbUseSystemProxy.Text = resources.GetString("rbUseSystemProxy.Text");
            this.rbUseNoProxy.Text = resources.GetString("rbUseNoProxy.Text");
            this.rbUseCustomProxy.Text = resources.GetString("rbUseCustomProxy.Text");
            this.lblPassword.Text = resources.GetString("lblPassword.Text");
            this.lblDomainName.Text = resources.GetString("lblDomainName.Text");
            this.lblUserName.Text = resources.GetString("lblUserName.Text");
            this.lblProxyAddress.Text = resources.GetString("lblProxyAddress.Text");
            // This default address text is set while no TextChanged handler is attached yet, so it
            // does not count as an edit.
            this.txtProxyAddress.Text = resources.GetString("txtProxyAddress.Text");
            // The resource key keeps the WinForms name "Watermark"; Eto shows it as placeholder
            // text in the empty box.
            this.txtProxyAddress.PlaceholderText = resources.GetString("txtProxyAddress.Watermark");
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

        public Boolean RadioUseSystemProxyChecked
        {
            get
            {
                return this.rbUseSystemProxy.Checked;
            }
            set
            {
                this.rbUseSystemProxy.Checked = value;
            }
        }

        public Boolean RadioUseNoProxyChecked
        {
            get
            {
                return this.rbUseNoProxy.Checked;
            }
            set
            {
                this.rbUseNoProxy.Checked = value;
            }
        }

        public Boolean RadioUseCustomProxyChecked
        {
            get
            {
                return this.rbUseCustomProxy.Checked;
            }
            set
            {
                this.rbUseCustomProxy.Checked = value;
            }
        }

        public Boolean PanelCustomProxyEnabled
        {
            get
            {
                return this.pnlCustomProxy.Visible;
            }
            // Disabling the panel is always done; on macOS the setter also changes each field by
            // hand. For example, with value false the text boxes become read-only with the Control
            // background, the password box is disabled, and every text box and label turns
            // DisabledText; with value true they get ControlBackground, become editable and use
            // ControlText.
            set
            {
                this.pnlCustomProxy.Enabled = value;

                if (this.Platform.IsMac)
                {
                    var color = value ? SystemColors.ControlBackground : SystemColors.Control;

                    this.txtDomainName.BackgroundColor = color;
                    this.txtUserName.BackgroundColor = color;
                    this.txtProxyAddress.BackgroundColor = color;

                    this.txtPassword.Enabled = value;
                    this.txtDomainName.ReadOnly = !value;
                    this.txtUserName.ReadOnly = !value;
                    this.txtProxyAddress.ReadOnly = !value;

                    color = value ? SystemColors.ControlText : SystemColors.DisabledText;

                    this.txtDomainName.TextColor = color;
                    this.txtUserName.TextColor = color;
                    this.txtProxyAddress.TextColor = color;

                    this.lblPassword.TextColor = color;
                    this.lblDomainName.TextColor = color;
                    this.lblUserName.TextColor = color;
                    this.lblProxyAddress.TextColor = color;
                }
            }
        }

        public String TextBoxProxyAddressText
        {
            get
            {
                return this.txtProxyAddress.Text;
            }
            set
            {
                this.txtProxyAddress.Text = value;
            }
        }

        public String TextBoxUserNameText
        {
            get
            {
                return this.txtUserName.Text;
            }
            set
            {
                this.txtUserName.Text = value;
            }
        }

        public String TextBoxDomainNameText
        {
            get
            {
                return this.txtDomainName.Text;
            }
            set
            {
                this.txtDomainName.Text = value;
            }
        }

        /// <summary>
        /// The password passes as plain text between the PasswordBox and the controller.
        /// </summary>
        public String TextBoxPasswordText
        {
            get
            {
                return this.txtPassword.Text;
            }
            set
            {
                this.txtPassword.Text = value;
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

        /// <summary>
        /// All three radio buttons share this handler, so a single click can raise it twice (one
        /// button unchecked, another checked); the controller sees each call.
        /// </summary>
        private void rb_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            this.controller.RadioCheckedChanged();
        }

        private void txtProxyParam_TextChanged(System.Object sender, System.EventArgs e)
        {
            this.controller.ProxyParamTextChanged();
        }

        /// <summary>
        /// Runs on LostFocus instead of a cancellable validation event, so focus has already moved
        /// by the time the controller checks the address.
        /// </summary>
        private void txtProxyAddress_Validating(System.Object sender, System.EventArgs e)
        {
            // If cancel is pressed then don't validate anything.
            if (!this.processEvents)
            {
                return;
            }

            this.controller.ProxyAddressValidating();
        }

        /// <summary>
        /// Called by the controller; a null or empty text means no error and shows nothing.
        /// Otherwise an error box with a single OK button is wrapped in a delegate and handed to
        /// EtoApp.Instance.ShowMessageBox, not shown directly.
        /// </summary>
        public void SetErrorOnProxyAddress(string text)
        {
            if (!String.IsNullOrEmpty(text))
            {
                EtoApp.Instance.ShowMessageBox(
                    () => 
                        MessageBox.Show(
                        this, text, 
                        MessageBoxButtons.OK, MessageBoxType.Error, MessageBoxDefaultButton.Default));
            }
        }

        #endregion

        #region Designer code ported from VS2015 Designer partial class

        /// <summary>
        /// The hidden group radio button is created first because each visible radio button takes
        /// it in its constructor. The custom proxy panel is indented 16 pixels on the left. Each
        /// field is a small stack with the label above its box.
        /// </summary>
        private void InitializeComponent()
        {
            this.rbController = new RadioButton();

            var stackLayout = new StackLayout
            {
                Spacing = 6,
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                Items =
                {
                    new StackLayoutItem(this.rbUseSystemProxy = new RadioButton(this.rbController)
                    {
                    }),
                    new StackLayoutItem(this.rbUseNoProxy = new RadioButton(this.rbController)
                    {
                    }),
                    new StackLayoutItem(this.rbUseCustomProxy = new RadioButton(this.rbController)
                    {
                    }),
                    new StackLayoutItem(this.pnlCustomProxy = new Panel
                    {
                        Padding = new Padding(16, 0, 0, 0),
                        Content = new StackLayout
                        {
                            Spacing = 6,
                            HorizontalContentAlignment = HorizontalAlignment.Stretch,
                            Items =
                            {
                                new StackLayoutItem(new StackLayout
                                {
                                    HorizontalContentAlignment = HorizontalAlignment.Stretch,
                                    Items =
                                    {
                                        new StackLayoutItem(this.lblProxyAddress = new Label
                                        {
                                        }),
                                        new StackLayoutItem(this.txtProxyAddress = new TextBox
                                        {
                                        }, true)
                                    }
                                }),
                                new StackLayoutItem(new StackLayout
                                {
                                    HorizontalContentAlignment = HorizontalAlignment.Stretch,
                                    Items =
                                    {
                                        new StackLayoutItem(this.lblUserName = new Label
                                        {
                                        }),
                                        new StackLayoutItem(this.txtUserName = new TextBox
                                        {
                                        }, true)
                                    }
                                }),
                                new StackLayoutItem(new StackLayout
                                {
                                    HorizontalContentAlignment = HorizontalAlignment.Stretch,
                                    Items =
                                    {
                                        new StackLayoutItem(this.lblDomainName = new Label
                                        {
                                        }),
                                        new StackLayoutItem(this.txtDomainName = new TextBox
                                        {
                                        }, true)
                                    }
                                }),
                                new StackLayoutItem(new StackLayout
                                {
                                    HorizontalContentAlignment = HorizontalAlignment.Stretch,
                                    Items =
                                    {
                                        new StackLayoutItem(this.lblPassword = new Label
                                        {
                                        }),
                                        new StackLayoutItem(this.txtPassword = new PasswordBox
                                        {
                                        }, true)
                                    }
                                })
                            }
                        }
                    }, false)
                }
            };

            Content = stackLayout;
        }
        #endregion
    }
}
