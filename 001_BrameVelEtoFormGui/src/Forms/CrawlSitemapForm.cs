/*
 * Dialog that collects a sitemap URL, a session name, a maximum thread count and HTTP
 * authentication settings before a sitemap crawl starts. Load, the authentication button and the
 * crawl-options link are handed to CrawlSitemapFormController, which reads and writes the form
 * through the ICrawlSitemapFormView properties below. The constructor has to load the bitmaps,
 * build the layout, create the controller and translate the texts in that order. The OK button
 * closes the dialog with an Ok result only after the URL parses, and showing or hiding the middle
 * panel resizes the dialog and centres it within ParentSize.
 */
using BrameVel.EtoFormGui.Controls;
using BrameVel.EtoFormGui.Helpers;
using BrameVel.EtoFormGui.ObjectModel;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.Resources;
using System;
using System.ComponentModel;
using Eto.Drawing;
using Eto.Forms;

namespace BrameVel.EtoFormGui.Forms
{
    public partial class CrawlSitemapForm : Dialog, ICrawlSitemapFormView
    {
        private CrawlSitemapFormController controller;
        /// <summary>
        /// Backing field for DialogResult: the OK handler sets it to Ok after a valid URL, or to
        /// None when validation fails.
        /// </summary>
        DialogResult result;
        /// <summary>
        /// Dialog heights with and without the middle panel, picked per platform in the constructor
        /// and applied by the MiddlePanelVisible setter.
        /// </summary>
        int heightMax;
        int heightMin;

        #region Controls

        private Button btnOK;
        private Button btnCancel;
        private Bitmap bmpMap;
        private Label lblSitemapUrl;
        private TextBox txtSitemapUrl;
        private Label lblExplain;
        private ImageView pbMap;
        private TextBox txtSessionName;
        private Label lblSessionName;
        private Bitmap bmpHTTPAuth;
        private Button btnHTTPAuth;
        private Panel pnlMiddle;
        private NumericPicker nudMaxThreads;
        private Label lblMaxThreads;
        private LinkButton lnkCrawlOptions;

        #endregion

        /// <summary>
        /// Used only to centre the dialog when MiddlePanelVisible is set; if never assigned it
        /// stays 0×0 and the computed location becomes negative.
        /// </summary>
        public Size ParentSize { get; set; }

        public CrawlSitemapForm()
        {
            // Both bitmaps must exist before InitializeComponent, which places bmpMap in pbMap and
            // bmpHTTPAuth on btnHTTPAuth; loading them later would leave both controls without
            // images.
            bmpHTTPAuth = Bitmap.FromResource("BrameVel.EtoFormGui.Images.Auth16.png");
            bmpMap = Bitmap.FromResource("BrameVel.EtoFormGui.Images.Photos.piri-reis-map-fragment.jpg");

            this.heightMax = Platform.IsWpf ? 484 : 473;
            this.heightMin = Platform.IsWpf ? 426 : 407;

            InitializeComponent();
            // Created after InitializeComponent so that every view property the controller uses is
            // backed by a control that already exists.
            controller = new CrawlSitemapFormController(this);

            Icon = Icon.FromResource("BrameVel.EtoFormGui.Images.CrawlBySitemap.ico");

            // Texts come from the resources of the WinForms CrawlSitemapForm, so both forms share
            // one set of strings; this must run after the controls are created.
            Translate();

            btnHTTPAuth.Click += this.btnHTTPAuth_Click;
            lnkCrawlOptions.Click += this.lnkCrawlOptions_LinkClicked;
            btnOK.Click += this.btnOK_Click;
            this.Load += CrawlSitemapForm_Load;

            ThemeManager.SetActionButtomTheme(btnOK, ThemeManager.CurrentTheme.ActionButton);
        }

        private void CrawlSitemapForm_Load(object sender, EventArgs e)
        {
            controller.CrawlSitemapForm_Load();
        }

        private void btnHTTPAuth_Click(object sender, EventArgs e)
        {
            controller.btnHTTPAuth_Click();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // A URL that cannot be parsed shows an error and leaves the dialog open with
            // DialogResult None, so nothing downstream sees an Ok with a bad address.
            if (UrlHelper.GetUriFromAddressString(SitemapUrlText) == null)
            {
                this.SetError(Strings.ValidationMessageInvalidUrl);
                this.DialogResult = DialogResult.None;
                return;
            }
            this.DialogResult = DialogResult.Ok;
            this.Close();
        }

        private void SetError(string message)
        {
            // The message box is passed as a delegate, so EtoApp decides how and when it is
            // displayed.
            EtoApp.Instance.ShowMessageBox(()=>MessageBox.Show(message, MessageBoxType.Error));
        }

        private void lnkCrawlOptions_LinkClicked(object sender, EventArgs e)
        {
            controller.lnkCrawlOptions_LinkClicked();
        }

        #region ICrawlSitemapFormView

        public DialogResult DialogResult
        {
            get
            {
                return result;
            }
            set
            {
                result = value;
            }
        }

        private void Translate()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(BrameVel.WinFormGui.Forms.CrawlSitemapForm));

            this.Title = resources.GetString("$this.Text");
            btnOK.Text = resources.GetString("btnOK.Text");
            btnCancel.Text = resources.GetString("btnCancel.Text");
            lblSitemapUrl.Text = resources.GetString("lblSitemapUrl.Text");
            lblSessionName.Text = resources.GetString("lblSessionName.Text");
            btnHTTPAuth.Text = resources.GetString("btnHTTPAuth.Text");
            lblExplain.Text = resources.GetString("lblExplain.Text");
            lblMaxThreads.Text = resources.GetString("lblMaxThreads.Text");
            lnkCrawlOptions.Text = resources.GetString("lnkCrawlOptions.Text");
        }

        public int MaxThreadsMaximum
        {
            get
            {
                // The decimal is cast to int; with DecimalPlaces 0 and Increment 1 the value is
                // already whole.
                return (int)this.nudMaxThreads.Maximum;
            }
            set
            {
                // The designer starts this range at 1 to 5, and the controller may widen or narrow
                // it.
                this.nudMaxThreads.Maximum = value;
            }
        }

        public int MaxThreadsValue
        {
            get
            {
                return (int)this.nudMaxThreads.Value;
            }

            set
            {
                this.nudMaxThreads.Value = value;
            }
        }

        public string SitemapUrlText
        {
            get
            {
                return this.txtSitemapUrl.Text;
            }
            set
            {
                this.txtSitemapUrl.Text = value;
            }
        }

        public string SessionNameText
        {
            get
            {
                return this.txtSessionName.Text;
            }
            set
            {
                this.txtSessionName.Text = value;
            }
        }

        public bool MiddlePanelVisible
        {
            get
            {
                return this.pnlMiddle.Visible;
            }

            set
            {
                this.pnlMiddle.Visible = value;
                // On non-WPF platforms, showing the panel makes the dialog 473 high and hiding it
                // makes it 407.
                this.Height = value ? this.heightMax : this.heightMin;
                // Example: a width of 570, a height of 473 and a ParentSize of 1200×900 place the
                // dialog at (315, 213).
                this.Location = new Point((ParentSize.Width - Width) / 2, (ParentSize.Height - Height) / 2);
            }
        }

        public string LinkCrawlOptionsText
        {
            get
            {
                return this.lnkCrawlOptions.Text;
            }
            set
            {
                this.lnkCrawlOptions.Text = value;
            }
        }

        /// <summary>
        /// The controller's settings are written back only when the authentication dialog closes
        /// with Ok, so Cancel leaves the controller's reference unchanged.
        /// </summary>
        public void ShowHttpAuthenticationForm()
        {
            using (HttpAuthenticationForm form = new HttpAuthenticationForm())
            {
                form.HttpAuthParams = this.controller.HttpAuthParams;
                form.ShowModal(this);
                if (form.DialogResult == DialogResult.Ok)
                {
                    this.controller.HttpAuthParams = form.HttpAuthParams;
                }
            }
        }

        public CrawlSitemapFormController Controller
        {
            get
            {
                return this.controller;
            }
        }

        #endregion 
    }
}
