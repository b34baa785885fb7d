/*
 * Dialog that gathers the settings for a new crawl and passes every user action on to a
 * NewCrawlFormController. The constructor loads the button images, builds the layout with
 * InitializeComponent, places the HTTP authentication panel in its tab, collapses the tab area,
 * replaces the built-in texts with resource strings and then hooks the control events to
 * controller methods. SetController must run before any hooked event fires, because each handler
 * reads the controller field without a null check. The public properties convert between the
 * pickers' decimal values and the int or double values the controller uses. The user-agent and
 * Accept-Language combos show tab-padded text and keep the real object in each item's Tag, which
 * is what the lookups and getters read.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.Resources;
using Eto.Forms;
using BrameVel.EtoFormGui.Helpers;
using Eto.Drawing;
using BrameVel.Spider;
using System.Globalization;
using BrameVel.EtoFormGui.ObjectModel;
using BrameVel.EtoFormGui.Controls;
using Eto;

namespace BrameVel.EtoFormGui.Forms
{
    public partial class NewCrawlFormView : Dialog, INewCrawlFormView
    {
        /// <summary>
        /// Assigned only through SetController; the Load, Closed, click, focus and change handlers
        /// all call through it.
        /// </summary>
        NewCrawlFormController controller;

        /// <summary>
        /// Created after InitializeComponent because the StackLayout it is added to is only built
        /// there.
        /// </summary>
        HttpAuthPanelView pnlHttpAuth;

        /// <summary>
        /// Both bitmaps must be loaded before InitializeComponent, which puts them on the OK button
        /// and the administered-sites button; loaded later, those buttons would get null images.
        /// </summary>
        Bitmap bmpNewCrawl;
        Bitmap bmpAdminSites;

        /// <summary>
        /// Starts as Cancel, so closing with the Cancel button or the window frame leaves Cancel
        /// unless the controller set Ok or None first.
        /// </summary>
        DialogResult result = DialogResult.Cancel;

        public NewCrawlFormView()
        {
            bmpNewCrawl = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_PlayHS.png");
            bmpAdminSites = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_VerifiedSites.png");

            InitializeComponent();

            this.pnlHttpAuth = new HttpAuthPanelView();
            ((StackLayout)this.tabAuthentication.Content).Items.Add(new StackLayoutItem(this.pnlHttpAuth, true));

            this.Enabled = true;

            // Collapses the tabs and sets the collapsed height (239 on WPF, 226 elsewhere),
            // overriding the taller height set in InitializeComponent.
            PanelMiddleVisible = false;
            // Overwrites the English literals set in InitializeComponent with the localized
            // resource strings.
            Translate();

            lnkCrawlOptions.Click += new EventHandler<EventArgs>(lnkCrawlOptions_Click);
            // Every text edit in the address box, whether typed or picked from the list, is passed
            // to the controller.
            cmbAddress.TextChanged += (sender, e) => controller.ReactOnAddressChanges();

            txtAdditionalDisallowPaths.GotFocus += (sender, e) => controller.txtAdditionalDisallowPaths_Enter();
            txtAdditionalDisallowPaths.LostFocus += (sender, e) => controller.txtAdditionalDisallowPaths_Leave();

            chkOverrideCrawlRate.CheckedChanged += (sender, e) => controller.chkOverrideCrawlRate_CheckedChanged();
            chkCrawlSubDomains.CheckedChanged += (sender, e) => controller.chkCrawlSubDomains_CheckedChanged();
            chkCrawlImages.CheckedChanged += (sender, e) => controller.chkCrawlImages_CheckedChanged();

            btnAdministeredSites.Click += new EventHandler<EventArgs>(btnAdministeredSites_Click);

            Icon = Icon.FromResource("BrameVel.EtoFormGui.Images.PlayHS.ico");

            // The OK button set as DefaultButton in InitializeComponent gets the theme's
            // action-button look.
            ThemeManager.SetActionButtomTheme(DefaultButton, ThemeManager.CurrentTheme.ActionButton);

            Load += NewCrawlFormView_Load;
            // Runs for every close path, both the Cancel handler's Close and CloseDialog.
            Closed += (sender, e) => controller.NewCrawlForm_Closed();

            // The OK click only goes to the controller; the dialog closes only if the controller
            // later calls CloseDialog.
            this.DefaultButton.Click += this.DefaultButton_Click;
        }

        void NewCrawlFormView_Load(object sender, EventArgs e)
        {
            controller.NewCrawlForm_Load();
        }

        /// <summary>
        /// Create a property to access the protected setter
        /// actually implements INewCrawlFormView
        /// </summary>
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

        /// <summary>
        /// Linear scan that compares each item's Tag with the given bot and returns its position,
        /// or -1 when no item matches or the list is empty. Every item must be a ListItem with a
        /// BotIdentifier tag, as PopulateUserAgentCombo adds them.
        /// </summary>
        private int FindBotInCombo(BotIdentifier botIdentifier)
        {
            for (int i = 0; i < this.cmbUserAgent.Items.Count; i++)
            {
                var item = this.cmbUserAgent.Items[i] as ListItem;
                var tag = item.Tag as BotIdentifier;
                if (botIdentifier == tag) return i;
            }
            return -1;
        }
         /// <summary>
        /// This method returns an index -1 when no Item in cmbAcceptLanguage in the list has the Tag with the CultureInfo or empty list. 
        /// </summary>
        /// <param name="acceptLanguage"></param>
        /// <returns></returns>
        private int FindLanInCombo(string acceptLanguage)
        {
            // A null code becomes empty, so it matches the entry whose culture Name is empty; for
            // example null gives "", which selects that blank entry.
            if (acceptLanguage == null)
                acceptLanguage = string.Empty;

            for (int i = 0; i < this.cmbAcceptLanguage.Items.Count; i++)
            {
                var item = this.cmbAcceptLanguage.Items[i] as ListItem;
                var tag = item.Tag as CultureInfo;

                // The match ignores case, so "en-us", the lower-cased form
                // GetSelectedAcceptLanguage returns, finds the "en-US" entry again.
                if (string.Compare(tag.Name, acceptLanguage, StringComparison.InvariantCultureIgnoreCase) == 0)
                    return i;
            }

            return -1;
        }
        
        void btnAdministeredSites_Click(object sender, EventArgs e)
        {
            controller.btnAdministeredSites_Click();
        }

        /// <summary>
        /// Reads strings from the resources of the NewCrawlForm type using "control.Text" keys;
        /// each tab page gets the same string as both caption and tooltip.
        /// </summary>
        private void Translate()
        {
            var rm = new System.ComponentModel.ComponentResourceManager(typeof(NewCrawlForm));

            Title = rm.GetString("$this.Text");
            lblUrl.Text = rm.GetString("lblUrl.Text");
            lblSessionName.Text = rm.GetString("lblSessionName.Text");
            lnkCrawlOptions.Text = rm.GetString("lnkCrawlOptions.Text");

			tabCrawlSettings.Text = tabCrawlSettings.ToolTip = rm.GetString("tabCrawlSettings.Text");
            lblMaxCrawlDepth.Text = rm.GetString("lblMaxCrawlDepth.Text");
            lblMaxUrlNumber.Text = rm.GetString("lblMaxUrlNumber.Text");
            lblMaxDownloadSize.Text = rm.GetString("lblMaxDownloadSize.Text");
            lblMaxRedirects.Text = rm.GetString("lblMaxRedirects.Text");
            chkCrossProtocol.Text = rm.GetString("chkCrossProtocol.Text");
            chkCrawlSubDomains.Text = rm.GetString("chkCrawlSubDomains.Text");
            chkCrawlOutsideOfStartFolder.Text = rm.GetString("chkCrawlOutsideOfStartFolder.Text");
            chkCrawlImages.Text = rm.GetString("chkCrawlImages.Text");
            chkStoreImages.Text = rm.GetString("chkStoreImages.Text");
            lblAcceptLanguage.Text = rm.GetString("lblAcceptLanguage.Text");
            AbortButton.Text = rm.GetString("btnCancel.Text");
            DefaultButton.Text = rm.GetString("btnFetch.Text");

			tabCrawlSpeed.Text = tabCrawlSpeed.ToolTip = rm.GetString("tabCrawlSpeed.Text");
            chkOverrideCrawlRate.Text = rm.GetString("chkOverrideCrawlRate.Text");
            lblExplainCourtesyDelay.Text = rm.GetString("lblExplainCourtesyDelay.Text");
            lblMaxThreads.Text = rm.GetString("lblMaxThreads.Text");
            lblMaxThreadExplain.Text = rm.GetString("lblMaxThreadExplain.Text");

			tabAdvSettings.Text = tabAdvSettings.ToolTip = rm.GetString("tabAdvSettings.Text");
            lblAdditionalDisallowPaths.Text = rm.GetString("lblAdditionalDisallowPaths.Text");
            chkUseCompression.Text = rm.GetString("chkUseCompression.Text");
            chkCaseInsensitive.Text = rm.GetString("chkCaseInsensitive.Text");
            chkUseCookies.Text = rm.GetString("chkUseCookies.Text");
            chkAddReferrer.Text = rm.GetString("chkAddReferrer.Text");
            chkDownloadNon200Contents.Text = rm.GetString("chkDownloadNon200Contents.Text");
            chkTreatRobotsTxt4xxAs404.Text = rm.GetString("chkTreatRobotsTxt4xxAs404.Text");
            chkTreatRobotsTxtRed2RootAs404.Text = rm.GetString("chkTreatRobotsTxtRed2RootAs404.Text");
            chkTreatRobotsTxtRedCrossAs404.Text = rm.GetString("chkTreatRobotsTxtRedCrossAs404.Text");

			tabAdminOnly.Text = tabAdminOnly.ToolTip = rm.GetString("tabAdminOnly.Text");
            lblLocalOrAdmSites.Text = rm.GetString("lblLocalOrAdmSites.Text");
            btnAdministeredSites.Text = rm.GetString("btnAdministeredSites.Text");
            chkIgnoreDisallow.Text = rm.GetString("chkIgnoreDisallow.Text");
            chkIgnoreNoFollow.Text = rm.GetString("chkIgnoreNoFollow.Text");
            chkIgnoreRelNoFollow.Text = rm.GetString("chkIgnoreRelNoFollow.Text");
            lblUserAgent.Text = rm.GetString("lblUserAgent.Text");

			tabAuthentication.Text = tabAuthentication.ToolTip = rm.GetString("tabAuthentication.Text");
        }

        
        private BotIdentifier GetSelectedUserAgent()
        {
            // Requires a selected item, because SelectedIndex is used directly as the list index.
            var item = cmbUserAgent.Items[cmbUserAgent.SelectedIndex] as ListItem;
            var bot = item.Tag as BotIdentifier;
            return bot;
        }

        private string GetSelectedAcceptLanguage()
        {
            // Same rule as GetSelectedUserAgent: an item must be selected.
            var item = cmbAcceptLanguage.Items[cmbAcceptLanguage.SelectedIndex] as ListItem;
            var cultureInfo = item.Tag as CultureInfo;

            // The entry with an empty culture name means no Accept-Language value, so null is
            // returned; otherwise "en-US" becomes "en-us".
            if (string.IsNullOrEmpty(cultureInfo.Name))
                return null;
            else
            {
                // Always format the accept language in lower-cased fashion, since UA will do it anyway in base.RequestHtmlPage
                // (yet it doesn't appear in the URL it actually requests), and we are going to indicatively store this parameter 
                // in the database from *this* place - we don't want mixed cases in that field
                return cultureInfo.Name.ToLowerInvariant();
            }
        }
        
        private void DefaultButton_Click(object sender, EventArgs e)
        {
            controller.btnFetch_Click();
        }

        private void lnkCrawlOptions_Click(object sender, EventArgs e)
        {
            controller.lnkCrawlOptions_LinkClicked();
        }

        public string AddressText
        {
            get { return cmbAddress.Text; }
            set { cmbAddress.Text = value; }
        }

        public string SessionNameText
        {
            get { return txtSessionName.Text; }
            set { txtSessionName.Text = value; }
        }

        public bool OverrideCrawlRateChecked
        {
            get { return CheckBoxHelper.IsChecked(chkOverrideCrawlRate); }
            set { chkOverrideCrawlRate.Checked = value; }
        }

        public bool UseCompressionChecked
        {
            get { return CheckBoxHelper.IsChecked(chkUseCompression); }
            set { chkUseCompression.Checked = value; }
        }

        public bool UseCookiesChecked
        {
            get { return CheckBoxHelper.IsChecked(chkUseCookies); }
            set { chkUseCookies.Checked = value; }
        }

        public bool AddReferrerChecked
        {
            get { return CheckBoxHelper.IsChecked(chkAddReferrer); }
            set { chkAddReferrer.Checked = value; }
        }

        public bool DownloadNon200ContentsChecked
        {
            get { return CheckBoxHelper.IsChecked(chkDownloadNon200Contents); }
            set { chkDownloadNon200Contents.Checked = value; }
        }

        /// <summary>
        /// The picker steps by 0.1 with one decimal place, so for example 2.5 seconds round-trips
        /// through double and decimal as 2.5.
        /// </summary>
        public double CrawlRateValue
        {
            get { return (double)nudCrawlRate.Value; }
            set { nudCrawlRate.Value = (decimal)value; }
        }

        public double CrawlRateMinimum
        {
            get { return (double)nudCrawlRate.Minimum; }
            set { nudCrawlRate.Minimum = (decimal)value; }
        }

        public bool CrawlRateEnabled
        {
            get { return nudCrawlRate.Enabled; }
            set { nudCrawlRate.Enabled = value; }
        }

        /// <summary>
        /// Lets the controller change the top of the connection range; the initial range is 1 to
        /// 32.
        /// </summary>
        public int MaxThreadsMaximum
        {
            get { return (int)nudMaxThreads.Maximum; }
            set { nudMaxThreads.Maximum = (decimal)value; }
        }

        public int MaxThreadsValue
        {
            // The cast drops any fraction, which cannot occur here because this picker allows no
            // decimal places.
            get { return (int)nudMaxThreads.Value; }
            set { nudMaxThreads.Value = (decimal)value; }
        }

        public int MaxCrawlDepthValue
        {
            get { return (int)nudMaxCrawlDepth.Value; }
            set { nudMaxCrawlDepth.Value = (decimal)value; }
        }

        public int MaxDownloadSizeValue
        {
            get { return (int)nudMaxDownloadSize.Value; }
            set { nudMaxDownloadSize.Value = (decimal)value; }
        }

        public int MaxRedirectsValue
        {
            get { return (int)nudMaxRedirects.Value; }
            set { nudMaxRedirects.Value = (decimal)value; }
        }

        public int MaxUrlNumberMaximum
        {
            // The initial page limit range is 1 to 500; the controller can move both ends through
            // this and MaxUrlNumberMinimum.
            get { return (int)nudMaxUrlNumber.Maximum; }
            set { nudMaxUrlNumber.Maximum = (decimal)value; }
        }

        public int MaxUrlNumberMinimum
        {
            get { return (int)nudMaxUrlNumber.Minimum; }
            set { nudMaxUrlNumber.Minimum = (decimal)value; }
        }

        public int MaxUrlNumberValue
        {
            get { return (int)nudMaxUrlNumber.Value; }
            set { nudMaxUrlNumber.Value = (decimal)value; }
        }

        public bool CrossProtocolChecked
        {
            get { return CheckBoxHelper.IsChecked(chkCrossProtocol); }
            set { chkCrossProtocol.Checked = value; }
        }

        public bool CrawlSubDomainsChecked
        {
            get { return CheckBoxHelper.IsChecked(chkCrawlSubDomains); }
            set { chkCrawlSubDomains.Checked = value; }
        }

        public bool CrawlOutsideOfStartFolderChecked
        {
            get { return CheckBoxHelper.IsChecked(chkCrawlOutsideOfStartFolder); }
            set { chkCrawlOutsideOfStartFolder.Checked = value; }
        }

        /// <summary>
        /// The checkbox starts disabled in InitializeComponent, so it stays inert until the
        /// controller sets this to true.
        /// </summary>
        public bool CrawlOutsideOfStartFolderEnabled
        {
            get { return chkCrawlOutsideOfStartFolder.Enabled; }
            set { chkCrawlOutsideOfStartFolder.Enabled = value; }
        }

        bool INewCrawlFormView.CrawlImagesChecked
        {
            get { return CheckBoxHelper.IsChecked(chkCrawlImages); }
            set { chkCrawlImages.Checked = value; }
        }

        bool INewCrawlFormView.StoreImagesChecked
        {
            get { return CheckBoxHelper.IsChecked(chkStoreImages); }
            set { chkStoreImages.Checked = value; }
        }

        bool INewCrawlFormView.StoreImagesEnabled
        {
            get { return chkStoreImages.Enabled; }
            set { chkStoreImages.Enabled = value; }
        }

        public bool CaseInsensitiveChecked
        {
            get { return CheckBoxHelper.IsChecked(chkCaseInsensitive); }
            set { chkCaseInsensitive.Checked = value; }
        }

        public bool IgnoreDisallowChecked
        {
            get { return CheckBoxHelper.IsChecked(chkIgnoreDisallow); }
            set { chkIgnoreDisallow.Checked = value; }
        }

        public bool IgnoreDisallowEnabled
        {
            get { return chkIgnoreDisallow.Enabled; }
            set { chkIgnoreDisallow.Enabled = value; }
        }

        public bool IgnoreNoFollowChecked
        {
            get { return CheckBoxHelper.IsChecked(chkIgnoreNoFollow); }
            set { chkIgnoreNoFollow.Checked = value; }
        }

        public bool IgnoreNoFollowEnabled
        {
            get { return chkIgnoreNoFollow.Enabled; }
            set { chkIgnoreNoFollow.Enabled = value; }
        }

        public bool IgnoreRelNoFollowChecked
        {
            get { return CheckBoxHelper.IsChecked(chkIgnoreRelNoFollow); }
            set { chkIgnoreRelNoFollow.Checked = value; }
        }

        public bool IgnoreRelNoFollowEnabled
        {
            get { return chkIgnoreRelNoFollow.Enabled; }
            set { chkIgnoreRelNoFollow.Enabled = value; }
        }

        public string AdditionalDisallowPathsText
        {
            get { return txtAdditionalDisallowPaths.Text; }
            set { txtAdditionalDisallowPaths.Text = value; }
        }

        public bool TreatRobotsTxt4xxAs404Checked
        {
            get { return CheckBoxHelper.IsChecked(chkTreatRobotsTxt4xxAs404); }
            set { chkTreatRobotsTxt4xxAs404.Checked = value; }
        }

        public bool TreatRobotsTxtRed2RootAs404Checked
        {
            get { return CheckBoxHelper.IsChecked(chkTreatRobotsTxtRed2RootAs404); }
            set { chkTreatRobotsTxtRed2RootAs404.Checked = value; }
        }

        public bool TreatRobotsTxtRedCrossAs404Checked
        {
            get { return CheckBoxHelper.IsChecked(chkTreatRobotsTxtRedCrossAs404); }
            set { chkTreatRobotsTxtRedCrossAs404.Checked = value; }
        }

        public bool PanelAdmSitesOnlyEnabled 
        {
            // Reports only the Ignore-Disallow checkbox, which the setter always keeps in step
            // with the other four controls.
            get { return chkIgnoreDisallow.Enabled; }
            set
            {
                // Switches the three ignore checkboxes, the user-agent label and its combo
                // together; the administered-sites button and the explanatory label stay enabled
                // either way.
                var enabled = value;
                chkIgnoreDisallow.Enabled = enabled;
                chkIgnoreNoFollow.Enabled = enabled;
                chkIgnoreRelNoFollow.Enabled = enabled;
                lblUserAgent.Enabled = enabled;
                cmbUserAgent.Enabled = enabled;
            }
        }
        

        /// <summary>
        /// Shows or hides the tab area and resizes the dialog to match: expanded is 565 on WPF and
        /// 580 elsewhere, the same as the starting size, and collapsed is 239 or 226.
        /// </summary>
        public bool PanelMiddleVisible
        {
            get
            {
                return tabControl.Visible;
            }
            set
            {
                if (value)
                {
                    tabControl.Visible = true;
                    this.Height = this.Platform.IsWpf ? 565 : 580;
                }
                else
                {
                    tabControl.Visible = false;
                    this.Height = this.Platform.IsWpf ? 239 : 226;
                }
            }
        }

        public int AdditionalDisallowPathsBoxHeight
        {
            get { return txtAdditionalDisallowPaths.Height; }
            set { txtAdditionalDisallowPaths.Height = value; }
        }
        // Testbed tells us this must be at least 32:
        int minAdditionalDisallowPathsRowHeight = 32;
        /// <summary>
        /// Default and selected heights both return the same 32, so switching between them leaves
        /// the box height unchanged.
        /// </summary>
        public int AdditionalDisallowPathsBoxDefaultHeight
        {
            get { return minAdditionalDisallowPathsRowHeight; }
        }

        public int AdditionalDisallowPathsBoxSelectedHeight
        {
            get { return AdditionalDisallowPathsBoxDefaultHeight; }
        }

        public void AdditionalDisallowPaths_BringToFront()
        {
        }

        public void AdditionalDisallowPaths_Scrollbar(bool useScrollbar)
        {
        }

        public string LinkCrawlOptionsText
        {
            get { return lnkCrawlOptions.Text; }
            set { lnkCrawlOptions.Text = value; }
        }

        /// <summary>
        /// Getter returns a lower-cased culture name or null; the setter selects the entry with a
        /// case-insensitive name match, and an unknown code gives index -1, which clears the
        /// selection.
        /// </summary>
        public string AcceptLanguageCode
        {
            get { return GetSelectedAcceptLanguage(); }
            set
            {
                var index = FindLanInCombo(value);
                this.cmbAcceptLanguage.SelectedIndex = index;
            }
        }

        public BotIdentifier UserAgentBot
        {
            get { return GetSelectedUserAgent(); }
            set
            {
                // When the Pigafetta entry is also missing, the index stays -1 and the combo has
                // no selection.
                var bot = value;
                var index = FindBotInCombo(bot);

                // bots may be null sometimes, so choose "Pigafetta" and recur
                if (index == -1 && bot != BotIdentifier.Pigafetta)
                    index = FindBotInCombo(BotIdentifier.Pigafetta);

                this.cmbUserAgent.SelectedIndex = index;
            }
        }

        /// <summary>
        /// Keeps the dialog centred on its old position by moving it half the height change; on a
        /// non-WPF platform, expanding from 226 to 580 gives (580 - 226) / 2 = 177, so the top
        /// moves up 177, and collapsing moves it down 177.
        /// </summary>
        public void SwitchPanelMiddleVisibility()
        {
            // Height must be read before the toggle, since setting PanelMiddleVisible changes it.
            int oldFormHeight = this.Height;

            PanelMiddleVisible = !PanelMiddleVisible;

            int deltaHeight = (this.Height - oldFormHeight)/2;

            Location = new Point(Location.X, Location.Y - deltaHeight);
        }

        /// <summary>
        /// Enables or disables the whole authentication tab; the tab stays in the tab list either
        /// way.
        /// </summary>
        public void EnableTabAuth(bool enable)
        {
            this.tabAuthentication.Enabled = enable;
        }

        public void SetController(NewCrawlFormController controller)
        {
            this.controller = controller;
        }

        /// <summary>
        /// The authentication values come from the embedded panel's own controller, not from this
        /// form's fields.
        /// </summary>
        public HttpAuthParams GetAuthParams()
        {
            return this.pnlHttpAuth.Controller.GetAuthParams();
        }

        public void SetAuthParamsInUI(CrawlingSessionParameters crawlParams)
        {
            this.pnlHttpAuth.Controller.SetCrawlParametersInUI(crawlParams);
        }

        /// <summary>
        /// Validation is done by the authentication panel itself; this form only passes its result
        /// back.
        /// </summary>
        public bool AreAuthParamsInUIValid()
        {
            return this.pnlHttpAuth.ValidateHttpAuthUI();
        }

        public void SelectAuthTab()
        {
            this.tabControl.SelectedPage = this.tabAuthentication;
        }

        /// <summary>
        /// Appends to whatever the address list already holds; items get only text and no Tag, and
        /// duplicates are not filtered.
        /// </summary>
        public void PopulateComboAddressWithUrls(List<string> urls)
        {
            var listItems = new List<ListItem>();
            foreach (var url in urls)
            {
                var item = new ListItem { Text = url };
                listItems.Add(item);
            }
                
            this.cmbAddress.Items.AddRange(listItems);
        }

        /// <summary>
        /// Lines up the agent strings in one column with tabs. First the widest friendly name is
        /// measured, then each name is padded by enough tabs to reach it. With a 20px tab and a
        /// widest name of 130px, tabCount = (int)(6.5 + 0.5) = 7, and a 45px name gets 7 -
        /// (int)2.25 = 5 tabs before "(agent)".
        /// </summary>
        public void PopulateUserAgentCombo(List<BotIdentifier> botList, BotIdentifier defaultBot)
        {
            float largestUnit = 0f;
            foreach (var bot in botList)
            {
                var size = cmbUserAgent.Font.MeasureString2(bot.FriendlyName, false);
                if (size.Width > largestUnit)
                    largestUnit = size.Width;
            }

            // calculate again with one tab is enough to align "(BotAgentStr)" in the same width
            var tabSize = cmbUserAgent.Font.MeasureString2("\t", false);
            var tabCount = (int)(largestUnit / tabSize.Width + 0.5);

            var listItems = new List<ListItem>();
            foreach (var bot in botList)
            {
                var size = cmbUserAgent.Font.MeasureString2(bot.FriendlyName, false);
                var tabCountToAppend = tabCount - (int)(size.Width / tabSize.Width);

                var item = new ListItem();
                // The Key keeps the plain friendly name, while Text carries the padding and the
                // agent string, and Tag keeps the BotIdentifier that the lookups compare.
                item.Key = bot.FriendlyName;

                var sb = new StringBuilder(bot.FriendlyName);
                for (int i = 0; i < tabCountToAppend; i++)
                    sb.Append("\t");
                sb.AppendFormat("({0})", bot.BotAgent);

                item.Text = sb.ToString();
                item.Tag = bot;
                listItems.Add(item);
            }

            this.cmbUserAgent.Items.AddRange(listItems);
            // Selects the default bot; if it is not in botList, the index is -1 and nothing is
            // selected.
            this.cmbUserAgent.SelectedIndex = FindBotInCombo(defaultBot);
        }

        /// <summary>
        /// Uses the same tab-padding scheme as PopulateUserAgentCombo, with culture names and
        /// native names. The cultures sequence is enumerated twice, once to measure and once to
        /// build the items.
        /// </summary>
        public void PopulateAcceptLanguageCombo(IEnumerable<CultureInfo> cultures)
        {
            float largestUnit = 0f;
            foreach (var culture in cultures)
            {
                var size = cmbAcceptLanguage.Font.MeasureString2(culture.Name, false);
                if (size.Width > largestUnit)
                    largestUnit = size.Width;
            }

            // calculate again with one tab is enough to align "(BotAgentStr)" in the same width
            var tabSize = cmbAcceptLanguage.Font.MeasureString2("\t", false);
            var tabCount = (int)(largestUnit / tabSize.Width + 0.5);

            var listItems = new List<ListItem>();
            foreach (var culture in cultures)
            {
                var size = cmbAcceptLanguage.Font.MeasureString2(culture.Name, false);
                var tabCountToAppend = tabCount - (int)(size.Width / tabSize.Width);

                var item = new ListItem();
                item.Key = culture.Name;
                // The empty-name culture gets blank text but keeps its Tag, so FindLanInCombo and
                // GetSelectedAcceptLanguage can still use it as the "no header" entry.
                if (string.IsNullOrEmpty(culture.Name))
                    item.Text = string.Empty;
                else
                {
                    var sb = new StringBuilder(culture.Name);
                    for (int i = 0; i < tabCountToAppend; i++)
                        sb.Append("\t");
                    sb.AppendFormat("({0})", culture.NativeName);
                    item.Text = sb.ToString();
                }

                item.Tag = culture;
                listItems.Add(item);
            }

            this.cmbAcceptLanguage.Items.AddRange(listItems);
            // Selects the first culture passed in, so callers put the entry they want as the
            // initial choice first.
            this.cmbAcceptLanguage.SelectedIndex = 0;
        }

        public void ComboAddressSelect()
        {
            this.cmbAddress.Focus();
        }

        /// <summary>
        /// Shows a modal error box; on Mac no owner window is passed, elsewhere the dialog owns it.
        /// </summary>
        public void SetErrorProvider(string errorMessage)
        {
            MessageBox.Show(this.Platform.IsMac ? null : this, errorMessage, Strings.MessageTitleError, MessageBoxType.Error);
        }

        public void SetCrawlButtonDialogResult(bool ok)
        {
            // A failed check sets None rather than Cancel, so the stored result no longer reads as
            // a cancel.
            this.DialogResult = ok ? DialogResult.Ok : DialogResult.None;
        }

        public void SetDialogResultOK()
        {
            this.DialogResult = DialogResult.Ok;
        }

        /// <summary>
        /// Closing raises Closed, which calls controller.NewCrawlForm_Closed.
        /// </summary>
        public void CloseDialog()
        {
            this.Close();
        }
    }
}
