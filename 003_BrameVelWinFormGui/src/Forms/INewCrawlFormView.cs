/*
 * Binding surface of the new-crawl dialog. Each input control appears as a plain property named
 * after its state, such as Checked, Value, Text, Enabled, Minimum or Maximum, so a
 * NewCrawlFormController given through SetController can read and write crawl settings without
 * touching controls. Combo boxes are filled through the Populate methods and read back through
 * UserAgentBot and AcceptLanguageCode. HTTP authentication has its own tab: it is filled from
 * CrawlingSessionParameters, checked by AreAuthParamsInUIValid and read with GetAuthParams. The
 * dialog ends through the dialog-result and close methods.
 */
using System.Collections.Generic;
using System.Globalization;
using BrameVel.Spider;

namespace BrameVel.WinFormGui.Forms
{
    public interface INewCrawlFormView
    {
        #region Bindable props: simple input box

        // All
        string AddressText { get; set; }
        string SessionNameText { get; set; }

        // Crawl Params

        // -rate throttle

        bool OverrideCrawlRateChecked { get; set; }
        bool UseCompressionChecked { get; set; }
        bool UseCookiesChecked { get; set; }
        bool AddReferrerChecked { get; set; }
        bool DownloadNon200ContentsChecked { get; set; }


        // -max threads
        double CrawlRateValue { get; set; }

        /// <summary>
        /// Minimum and Maximum members are settable next to the Value member of the same name, so a
        /// bound can be changed at run time rather than fixed once.
        /// </summary>
        double CrawlRateMinimum { get; set; }

        bool CrawlRateEnabled { get; set; }

        int MaxThreadsMaximum { get; set; }

        int MaxThreadsValue { get; set; }

        int MaxCrawlDepthValue { get; set; }

        int MaxDownloadSizeValue { get; set; }

        int MaxRedirectsValue { get; set; }

        // -max urls
        int MaxUrlNumberMaximum { get; set; }

        int MaxUrlNumberMinimum { get; set; }

        int MaxUrlNumberValue { get; set; }

        // -no cross protocol
        bool CrossProtocolChecked { get; set; }

        // -sub domains
        bool CrawlSubDomainsChecked { get; set; }

        bool CrawlOutsideOfStartFolderChecked { get; set; }

        /// <summary>
        /// Enabled members sit beside Checked members of the same option; in WinForms a disabled
        /// check box still reports its Checked state, so the value stays readable while greyed out.
        /// </summary>
        bool CrawlOutsideOfStartFolderEnabled { get; set; }

        // LowerCase Urls
        bool CaseInsensitiveChecked { get; set; }

        // Robots Options
        bool IgnoreDisallowChecked { get; set; }

        bool IgnoreDisallowEnabled { get; set; }

        bool IgnoreNoFollowChecked { get; set; }

        bool IgnoreNoFollowEnabled { get; set; }

        bool IgnoreRelNoFollowChecked { get; set; }

        bool IgnoreRelNoFollowEnabled { get; set; }

        string AdditionalDisallowPathsText { get; set; }

        bool TreatRobotsTxt4xxAs404Checked { get; set; }

        bool TreatRobotsTxtRed2RootAs404Checked { get; set; }

        bool TreatRobotsTxtRedCrossAs404Checked { get; set; }

        // Images
        bool CrawlImagesChecked { get; set; }

        bool StoreImagesChecked { get; set; }

        bool StoreImagesEnabled { get; set; }

        // Adm sites
        bool PanelAdmSitesOnlyEnabled { get; set; }

        // Options Visibility
        bool PanelMiddleVisible { get; set; }

        int AdditionalDisallowPathsBoxHeight { get; set; }

        /// <summary>
        /// Read-only pair of heights that the box can be switched between by writing
        /// AdditionalDisallowPathsBoxHeight.
        /// </summary>
        int AdditionalDisallowPathsBoxDefaultHeight { get; }

        int AdditionalDisallowPathsBoxSelectedHeight { get; }

        /// <summary>
        /// BringToFront raises the box in the z-order, which matters when a new height makes it
        /// overlap neighbouring controls.
        /// </summary>
        void AdditionalDisallowPaths_BringToFront();

        void AdditionalDisallowPaths_Scrollbar(bool useScrollbar);

        // Link
        string LinkCrawlOptionsText { get; set; }

        #endregion Bindable props

        #region Bindable props: combo

        BotIdentifier UserAgentBot { get; set; }

        /// <summary>
        /// Returns one HttpAuthParams built from several authentication inputs rather than a single
        /// bound value.
        /// </summary>
        HttpAuthParams GetAuthParams();

        string AcceptLanguageCode { get; set; }

        #endregion

        /// <summary>
        /// The reverse of GetAuthParams: it writes saved session parameters back into the
        /// authentication inputs.
        /// </summary>
        void SetAuthParamsInUI(CrawlingSessionParameters crawlParams);

        bool AreAuthParamsInUIValid();

        void SwitchPanelMiddleVisibility();

        void EnableTabAuth(bool enable);

        void SelectAuthTab();

        void PopulateComboAddressWithUrls(List<string> cmbUrls);

        void PopulateAcceptLanguageCombo(IEnumerable<CultureInfo> cultures);

        void PopulateUserAgentCombo(List<BotIdentifier> botList, BotIdentifier defaultBot);

        void ComboAddressSelect();

        void SetErrorProvider(string errorMessage);

        /// <summary>
        /// SetCrawlButtonDialogResult takes a flag, while SetDialogResultOK sets the result with no
        /// argument.
        /// </summary>
        void SetCrawlButtonDialogResult(bool ok);

        void SetDialogResultOK();

        void CloseDialog();

        /// <summary>
        /// The controller link is set here because this interface does not extend IView and so has
        /// no Controller property.
        /// </summary>
        void SetController(NewCrawlFormController controller);
    }
}
