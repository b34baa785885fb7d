/*
 * Lists the commands that the menus, start page and teaser can issue, then adds alias names that
 * reuse those values. Primary members take implicit sequential values starting at NullCommand 0,
 * so each alias is just another name for an existing number. For example, Preferences is 42, and
 * OptionsDialog and ActivatePreferences are 42 too. A switch on commands can use only one name per
 * value, because two case labels with the same constant don't compile.
 */
namespace BrameVel.WinFormGui.ObjectModel
{
    public enum CommandType
    {
        /// <summary>
        /// Zero is the default of an unset CommandType; None, NoCommand and Undefined are aliases
        /// of it.
        /// </summary>
        NullCommand,
        //form File menu commands
        NewCrawl,
        /// <summary>
        /// Inserting a member above an implicit one shifts every later implicit value by one. A new
        /// entry before CrawlAgain would move it from 2 to 3. Aliases follow their targets because
        /// they are defined by name, but any number stored or compared elsewhere would no longer
        /// match.
        /// </summary>
        CrawlAgain,
        CrawlSitemap,
        CrawlList,
        MultiCrawl,
        ManageSessions,

        // from Views menu commands
        ViewSession,
        ViewIndex,
        ViewTabular,
        ViewSerp,

        // from from Tools menu commands
        Lab,
        HtmlSuggestions,
        UrlSuggestions,
        GASuggestions,
        PerfSuggestions,
        SeoSuggestions,
        InternationalSuggestions,
        SiteStructure,
        SiteResponseTests,
        SemanticAnalysis,
        FilterCustom,
        Readability,
        DataExtraction,
        LinksInspection,
        ImagesInspection,

        //from the ScreenshotRequestWindow menu
        ScreenshotsBySession,
        ScreenshotsByDomain,
        ScreenshotsByPage,
        ScreenshotFromUrl,
        ScreenshotsAllHomePages,

        //from Sitemap menu
        SitemapCreate,
        ViewOnlineSitemap,
        ViewStoredSitemap,
        SubmitSitemap,

        //from RobotsTxt menu
        ViewStoredRobotsTxt,
        ViewOnLineRobotsTxt,
        CreateNewRobotsTxt,

        /// <summary>
        /// StartPage is 38, since 38 members come before it; ShowStartPage and StartPageForm are
        /// aliases of it.
        /// </summary>
        StartPage,
        NewProject,
        LoadProject,
        ProgramExit,
        Preferences,
        AdministeredSites,
        ViewHelp,
        SendMessage,
        PurchaseOnFennodexCom,
        EnterActivationCode,
        CheckForUpdate,
        AboutBox,
        /// <summary>
        /// RegisterForProTrial is 50, and RegisterProTrial, LaunchTrial and AboutTakeProTrial all
        /// resolve to it.
        /// </summary>
        RegisterForProTrial,

        // from start page
        HelpHomePage,
        HelpGettingStarted,
        HelpFennodexOnTwitter,
        HelpFennodexOnGooglePlus,
        HelpFennodexOnFB,

        // teaser window
        ShowTeaser,
        /// <summary>
        /// NotImplemented is 57. The commands that follow carry no initializers, so they continue
        /// at 58, starting with LoadProjectUIVoid.
        /// </summary>
        NotImplemented,

        // commands that MainForm or RightPanel name but no view offers yet
        LoadProjectUIVoid, AllTasksDiary, ProgressTask, CompletedTask, CheckoutYourTask, apptest, ShowPageWeight, ShowSynonims, Optimize, SearchEngineRanking, AccessibilityTest, HTMLValidatorChecker, ViewHTML, keywordDensity, ShowDuplicates, keywordDensityAnalyzer, ShowSearchSystem, ShowCopescape, SearchReplace, OtimizerOnPage, MorePattern,

        // other names under which the files invoke or handle the commands above
        None = NullCommand, NoCommand = NullCommand, Undefined = NullCommand, NewCrawlProject = NewProject,
        /// <summary>
        /// Some values have several names, and Enum.ToString on such a value may return any one of
        /// them, so compare values rather than name strings.
        /// </summary>
        LoadCrawlProject = LoadProject, LoadProjectUI = LoadProject, ShowStartPage = StartPage, StartPageForm = StartPage,
        Exit = ProgramExit, NewCrawlingSession = NewCrawl, New = NewCrawl, OpenCreateCrawlingSessionDialog = NewCrawl,
        CrawlBySitemap = CrawlSitemap, EditCrawlingSessionOptions = CrawlSitemap, CrawlWithUrlList = CrawlList, CrawlSessionList = CrawlList,
        ImportCrawlingSessionOptions = CrawlList, MultisitesCrawl = MultiCrawl, CrawlMulti = MultiCrawl, OpenCrawlingSessionFolderDialog = MultiCrawl,
        SettingsCrawlRefresh = CrawlAgain, CrawlUpdateExistingCrawlingSession = CrawlAgain, ShowCrawlSessions = ManageSessions, MaximizeExistingCrawlingSession = ManageSessions,
        ViewCrawlingSessions = ViewSession, CrawlSessionInspection = ViewSession, ViewCrawlingSession = ViewSession, ShowCrawlView = ViewSession,
        ViewSiteIndex = ViewIndex, SiteIndexInspection = ViewIndex, ViewCrawlingSessionIndex = ViewIndex, ShowMap = ViewIndex,
        TabularInspection = ViewTabular, Search = ViewTabular, ComplexSearch = ViewTabular, ShowGridResults = ViewTabular,
        /// <summary>
        /// Five aliases, TabularInspection through ViewCrawlingSessionDataTable, all equal
        /// ViewTabular, 9, so a handler that receives 9 can't tell which name the caller used.
        /// </summary>
        ViewCrawlingSessionDataTable = ViewTabular, ShowSerp = ViewSerp, AnalyzeSiteContents = HtmlSuggestions, HtmlSuggestion = HtmlSuggestions,
        HTMLSuggestions = HtmlSuggestions, AnalyzeSiteStructure = UrlSuggestions, UrlSuggestion = UrlSuggestions, URLSuggestions = UrlSuggestions,
        ImageInspector = ImagesInspection, ImagesInspector = ImagesInspection, LinkInspector = LinksInspection, PerformanceSuggestions = PerfSuggestions,
        PerformanceSuggestion = PerfSuggestions, I18nSuggestions = InternationalSuggestions, InternationalSuggestion = InternationalSuggestions, GaSuggestions = GASuggestions,
        AnalyticsSuggestion = GASuggestions, ReadabilitySuggestion = Readability, ExtractData = DataExtraction, ShowExtractor = DataExtraction,
        CustomPageFilter = FilterCustom, CustomFilter = FilterCustom, CreateSitemap = SitemapCreate, CreateNewSitemap = SitemapCreate,
        /// <summary>
        /// Parsing an alias name gives the number of its target: Enum.Parse with "OptionsDialog"
        /// yields Preferences, 42.
        /// </summary>
        ViewSessionRobotsTxt = ViewStoredRobotsTxt, RobotsTxtViewer = ViewStoredRobotsTxt, ActivatePreferences = Preferences, OptionsDialog = Preferences,
        ExamineAdministeredSites = AdministeredSites, SupportAndTechHelp = ViewHelp, GoToHome = HelpHomePage, BrameVel = HelpHomePage,
        GoToGettingStarted = HelpGettingStarted, GoToFennodexOnTwitter = HelpFennodexOnTwitter, OurTwitterPage = HelpFennodexOnTwitter, GoToFennodexOnGooglePlus = HelpFennodexOnGooglePlus,
        OurGoogleBuzzPage = HelpFennodexOnGooglePlus, GoToFennodexOnFacebook = HelpFennodexOnFB, OurFacebookPage = HelpFennodexOnFB, GiveFeedback = SendMessage,
        ProductFeedback = SendMessage, GetProEdition = PurchaseOnFennodexCom, LaunchPurchase = PurchaseOnFennodexCom, AboutUpgradeEdition = PurchaseOnFennodexCom,
        RegisterProTrial = RegisterForProTrial, LaunchTrial = RegisterForProTrial, AboutTakeProTrial = RegisterForProTrial, AboutActivationKey = EnterActivationCode,
        /// <summary>
        /// NotImplementedMessageBox resolves to ShowTeaser, 56, not to NotImplemented, 57.
        /// </summary>
        CheckForUpdates = CheckForUpdate, About = AboutBox, NotImplementedMessageBox = ShowTeaser
    }
}
