/*
 * Shows a modal dialog with TheApp.Instance.AdministeredSites in a grid and three radio choices
 * (rbGwt, rbBwt, rbCustomAuth), each of which reveals its own settings group. Clicks and the load
 * and close events go to an AdministeredSitesFormController, which reads and drives the form back
 * through the IAdministeredSitesFormView members. Those members reach the controls through
 * SafeEtoGui. Property reads go through its send calls. Message boxes and the check button's
 * enabled state go through its post calls, and the message boxes post to the
 * SynchronizationContext captured in the constructor.
 */
using System;
using System.Text;
using BrameVel.EtoFormGui.Controls;
using BrameVel.EtoFormGui.ObjectModel;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Resources;
using Eto.Forms;
using Eto.Drawing;
using System.Threading;

namespace BrameVel.EtoFormGui.Forms
{
    public partial class AdministeredSitesForm : Dialog, IAdministeredSitesFormView
    {
        /// <summary>
        /// These are static, so they are set before any constructor runs; InitializeComponent reads
        /// them for the two button images.
        /// </summary>
        private static readonly Bitmap bmpSaveVerificationFile = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_SaveHS.png");
        private static readonly Bitmap bmpHTTPAuth = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Auth.png");

        /// <summary>
        /// Defaults to Cancel, so a dialog closed without anything assigning DialogResult reports
        /// Cancel.
        /// </summary>
        private DialogResult result = DialogResult.Cancel;

        private AdministeredSitesFormController controller;
        /// <summary>
        /// rb_CheckedChanged clears this flag while it sets the other radio buttons itself. The
        /// CheckedChanged events raised by those assignments then return at once instead of
        /// re-entering the handler.
        /// </summary>
        private bool processEvents;
        /// <summary>
        /// ShowErrorMessage and ShowInformationMessage post their message boxes to this context,
        /// captured on the thread that built the form.
        /// </summary>
        SynchronizationContext syncCtx;
       

        public AdministeredSitesForm()
        {
            // Must come first, because it creates every control that the following lines subscribe
            // to or style.
            InitializeComponent();
            controller = new AdministeredSitesFormController(this);
            this.syncCtx = SynchronizationContext.Current;
            processEvents = true;

            this.btnSaveVerificationFile.Click += btnSaveVerificationFile_Click;
            this.rbGwt.CheckedChanged += rb_CheckedChanged;
            this.rbBwt.CheckedChanged += rb_CheckedChanged;
            this.rbCustomAuth.CheckedChanged += rb_CheckedChanged;
            this.btnCheck.Click += btnCheck_Click;

            this.Icon = Icon.FromResource("BrameVel.EtoFormGui.Images.verified_sites.ico");

            ThemeManager.SetActionButtomTheme(this.btnCheck, ThemeManager.CurrentTheme.ActionButton);
            // The designer checks rbGwt before any handler is attached, so this call applies the
            // starting state: only grpGwtCredentials is visible.
            SwitchCheckProviderVisibility();
            this.Translate();
        }

        public void SafeMerge(Action action)
        {
            SafeEtoGui.SafeSend(action, false);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Layout is suspended around the binding so the form and grid lay out once after the
            // data source is set.
            this.SuspendLayout();
            this.grid.SuspendLayout();
            grid.SetDataSource(TheApp.Instance.AdministeredSites);
            this.grid.ResumeLayout();
            this.ResumeLayout();
            
            // The controller is notified only after the grid already holds the sites.
            controller.OnFormLoad();
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            controller.OnFormClosed();
        }

        #region IAdministeredSitesViewForm Members

        public DialogResult DialogResult
        {
            get { return this.result; }
            set { this.result = value; }
        }

        private void Translate()
        {
            // Titles and texts come from the resources of WinFormGui.Forms.AdministeredSitesForm,
            // keyed by control name, so this form reuses those localized strings.
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WinFormGui.Forms.AdministeredSitesForm));
            this.Title = resources.GetString("$this.Text");
            this.btnCheck.Text = resources.GetString("btnCheck.Text");
            this.grpGwtCredentials.Text = resources.GetString("grpGwtCredentials.Text");
            this.lblExplain.Text = resources.GetString("lblExplain.Text");
            this.grpBingApiKey.Text = resources.GetString("grpBingApiKey.Text");
            this.txtBingApiKey.Text = resources.GetString("txtBingApiKey.Text");
            this.grpCheckUsing.Text = resources.GetString("grpCheckUsing.Text");
            this.rbBwt.Text = resources.GetString("rbBwt.Text");
            this.rbGwt.Text = resources.GetString("rbGwt.Text");
            this.rbCustomAuth.Text = resources.GetString("rbCustomAuth.Text");
            this.grpCustomAuth.Text = resources.GetString("grpCustomAuth.Text");
            this.txtCustomAuthUri.Text = resources.GetString("txtCustomAuthUri.Text");
            this.btnSaveVerificationFile.Text = resources.GetString("btnSaveVerificationFile.Text");
            this.btnHTTPAuth.Text = resources.GetString("btnHTTPAuth.Text");
            // The subscription lives here, so Translate must run only once per form; a second call
            // would open the HTTP dialog once per subscription.
            this.btnHTTPAuth.Click += btnHTTPAuth_Click;

            string link = new EnumViewModel<BL.Sites.VerifiedWith>(BL.Sites.VerifiedWith.GoogleAccount).LocalizedDescription;
            // Uses btnCheck.Text, which must already be translated above for the explanation to
            // name the button correctly.
            this.lblGwtOAuth2Explain.Text = string.Format(Strings.AdministeredSitesOAuthExplanationMask, btnCheck.Text, link);
        }

        /// <summary>
        /// Each other button is set to the opposite of the sender's state. For example, checking
        /// rbBwt sets rbGwt and rbCustomAuth to false, then shows grpBingApiKey. When the sender
        /// ends up unchecked, the groups are left unchanged.
        /// </summary>
        private void rb_CheckedChanged(object sender, EventArgs e)
        {
            if (!processEvents)
                return;

            RadioButton rb = sender as RadioButton;

            processEvents = false;

            if (rb != rbGwt)
                rbGwt.Checked = !rb.Checked;
            if (rb != rbBwt)
                rbBwt.Checked = !rb.Checked;
            if (rb != rbCustomAuth)
                rbCustomAuth.Checked = !rb.Checked;

            processEvents = true;
            
            if (!rb.Checked)
                return;

            SwitchCheckProviderVisibility();
        }

        /// <summary>
        /// Exactly one group is made visible. The final branch covers rbCustomAuth and also any
        /// state where neither rbGwt nor rbBwt is checked.
        /// </summary>
        private void SwitchCheckProviderVisibility()
        {
            if (rbGwt.Checked)
            {
                this.grpGwtCredentials.Visible = true;
                this.grpBingApiKey.Visible = false;
                this.grpCustomAuth.Visible = false;
            }
            else if (rbBwt.Checked)
            {
                this.grpGwtCredentials.Visible = false;
                this.grpBingApiKey.Visible = true;
                this.txtBingApiKey.Focus();
                this.grpCustomAuth.Visible = false;
            }
            else
            {
                this.grpGwtCredentials.Visible = false;
                this.grpBingApiKey.Visible = false;                
                this.grpCustomAuth.Visible = true;
                this.txtCustomAuthUri.Focus();
            }
        }

        void btnCheck_Click(object sender, EventArgs e)
        {
            controller.Check();
        }

        void btnSaveVerificationFile_Click(object sender, EventArgs e)
        {
            controller.SaveVerificationFile();
        }

        void btnHTTPAuth_Click(object sender, EventArgs e)
        {
            // The dialog is disposed when the using block ends. Parameters are copied back only on
            // Ok, so Cancel leaves the controller's HttpAuthParams unchanged.
            using (HttpAuthenticationForm dialog = new HttpAuthenticationForm())
            {
                dialog.HttpAuthParams = controller.HttpAuthParams;
                dialog.ShowModal(this);

                if(dialog.DialogResult == DialogResult.Ok)
                    controller.HttpAuthParams = dialog.HttpAuthParams;
            }
        }

        public void ShowErrorMessage(string msg)
        {
            SafeEtoGui.SafePost(syncCtx,
                _ =>
                {
                    // On Mac the owner is null, so the box is not attached to this dialog there.
                    EtoApp.Instance.ShowMessageBox(() => Eto.Forms.MessageBox.Show(Platform.IsMac ? null : this, msg,
                        WinFormGui.Resources.Strings.MessageTitleError, Eto.Forms.MessageBoxButtons.OK, Eto.Forms.MessageBoxType.Error));
                }, null);
        }

        public void ShowInformationMessage(string msg)
        {
            SafeEtoGui.SafePost(syncCtx,
                _ =>
                {
                    EtoApp.Instance.ShowMessageBox(() => Eto.Forms.MessageBox.Show(Platform.IsMac ? null : this, msg,
                        WinFormGui.Resources.Strings.MessageTitleInformation, Eto.Forms.MessageBoxButtons.OK, Eto.Forms.MessageBoxType.Information));
                }, null);
        }

        /// <summary>
        /// The check state is read through SafeEtoGui.SafeSendReturnValue, so the controller can
        /// query it from outside the UI thread.
        /// </summary>
        public bool IsGwt
        {
            get { return SafeEtoGui.SafeSendReturnValue(() => this.rbGwt.Checked, false); }
        }

        public bool IsBwt
        {
            get { return SafeEtoGui.SafeSendReturnValue(() => this.rbBwt.Checked, false); }
        }

        public bool IsCustomAuth
        {
            get { return SafeEtoGui.SafeSendReturnValue(() => this.rbCustomAuth.Checked, false); }
        }

        public string BingApiKey
        {
            get { return SafeEtoGui.SafeSendReturnValue(() => this.txtBingApiKey.Text, false); }
            set { SafeEtoGui.SafeSend(() => this.txtBingApiKey.Text = value, false); }
        }

        public string CustomAuthUri
        {
            // Unlike the other accessors, this reads the text box directly without SafeEtoGui.
            get { return this.txtCustomAuthUri.Text; }
        }

        public bool EnableCheck
        {
            // There is no getter. The change is queued through SafeEtoGui.SafePost rather than
            // sent, so it may apply after the setter returns.
            set
            {
                if (value)
                    SafeEtoGui.SafePost(() => this.btnCheck.Enabled = true);
                else
                    SafeEtoGui.SafePost(() => this.btnCheck.Enabled = false);
            }
        }

        public IGwtAccountSwitcherView GetGwtAccountSwitcherView()
        {
            // Returns the switcher built by InitializeComponent, so the controller can drive it
            // through IGwtAccountSwitcherView.
            return accountSwitcher;
        }
        #endregion        
    }
}
