/*
 * Shows an OAuth authorization page in a modal Eto dialog and returns the authorization code the
 * browser reaches. GetAuthorizationCode creates the form and a controller, then shows the dialog.
 * OnLoad clears the controller's code and opens the request URI. Every browser event passes the
 * current URI to the controller's StopIfFound until a code is stored. After the dialog closes, the
 * code is read from the controller. The controller field is set only through the Controller
 * setter, so it must be assigned before the form loads.
 */
using System;
using BrameVel.BL.GWT;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.ObjectModel;

namespace BrameVel.EtoFormGui.Forms
{
    public class GwtOAuthForm : Eto.Forms.Dialog, IGwtOAuthFormView
    {
        private GwtOAuthFormController controller;
        /// <summary>
        /// Starts as Cancel, so a dialog closed without an explicit result reports Cancel.
        /// </summary>
        private Eto.Forms.DialogResult result = Eto.Forms.DialogResult.Cancel;
        private Eto.Forms.WebView myBrowser;

        public GwtOAuthForm()
        {
            InitializeComponent();

            this.Icon = Eto.Drawing.Icon.FromResource("BrameVel.EtoFormGui.Images.head-BrameVelChameleon.ico");

            myBrowser.Navigated += new EventHandler<Eto.Forms.WebViewLoadedEventArgs>( myBrowser_Navigated );
            myBrowser.DocumentLoading += new EventHandler<Eto.Forms.WebViewLoadingEventArgs>(myBrowser_DocumentLoading);
            myBrowser.DocumentLoaded += new EventHandler<Eto.Forms.WebViewLoadedEventArgs>(myBrowser_DocumentLoaded);

            Translate();
        }

        /// <summary>
        /// All three browser events run the same check, so the code is caught whichever event
        /// reports the redirect first. Once a code is stored, later events do nothing.
        /// </summary>
        private void myBrowser_DocumentLoading(object sender, Eto.Forms.WebViewLoadingEventArgs e)
        {
            if (this.controller.AuthorizationCode != null)
                return;

            controller.StopIfFound(e.Uri);
        }

        private void myBrowser_Navigated(object sender, Eto.Forms.WebViewLoadedEventArgs e)
        {
            if (this.controller.AuthorizationCode != null)
                return;

            controller.StopIfFound(e.Uri);
        }

        private void myBrowser_DocumentLoaded(object sender, Eto.Forms.WebViewLoadedEventArgs e)
        {
            if (this.controller.AuthorizationCode != null)
                return;

            controller.StopIfFound(e.Uri);
        }

        private void Translate()
        {
            // Reads the title from the resources of the WinForms form type, so both front ends
            // show the same localized text.
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WinFormGui.Forms.GwtOAuthForm));
            this.Title = resources.GetString("$this.Text");
        }

        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.LinkDemand, Name="FullTrust")]
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Clears any earlier code, because a leftover value would make every browser handler
            // return early.
            this.controller.AuthorizationCode = null;

            string url = new GwtOAuthRequestBuilder().GetAuthorizationRequestUri();
            this.myBrowser.Url = new Uri(url);

            this.myBrowser.Visible = true;
        }

        public Eto.Forms.DialogResult DialogResult
        {
            get { return this.result; }
            set { this.result = value; }
        }

        public static GscTokenHolder GetGwtAccessToken(Eto.Forms.Control owner, bool forceNewAccount = false)
        {
            // Hands GetAuthorizationCode to the controller as the callback that runs the dialog.
            return GwtOAuthFormController.GetGwtAccessToken(owner, GetAuthorizationCode, forceNewAccount);
        }

        public static string GetAuthorizationCode(object owner)
        {
            string authorizationCode = null;
            using (GwtOAuthForm form = new GwtOAuthForm())
            {
                GwtOAuthFormController controller = new GwtOAuthFormController(form);

                form.ShowModal((Eto.Forms.Control)owner);

                // Reads the code after ShowModal returns and before the using block disposes the
                // form.
                authorizationCode = controller.AuthorizationCode;
            }

            return authorizationCode;
        }

        public string DocumentTitle
        {
            get { return this.myBrowser.DocumentTitle; }
        }

        public void Stop()
        {
            this.myBrowser.Stop();
        }

        public void CloseForm()
        {
            this.Close();
        }

        public WinFormGui.Forms.IController Controller
        {
            get
            {
                return this.controller;
            }
            set
            {
                // The cast throws if the value is any other IController implementation.
                this.controller = (GwtOAuthFormController)value;
            }
        }

        private void InitializeComponent()
        {
            this.Size = new Eto.Drawing.Size(514, 600);

            this.Content = new Eto.Forms.StackLayout
            {
                HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Stretch,
                VerticalContentAlignment = Eto.Forms.VerticalAlignment.Stretch,
                Items = {
                    new Eto.Forms.StackLayoutItem(this.myBrowser = new Eto.Forms.WebView(), true)
                }
            };
        }
    }
}
