namespace BrameVel.WinFormGui.ObjectModel
{
    /// <summary>
    /// Menu and start page commands; NullCommand is the default value.
    /// </summary>
    public enum CommandType
    {
        /// <summary>
        /// Value meaning no command.
        /// </summary>
        NullCommand,
        //form File menu commands
        NewCrawl,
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
        /// Placeholder for commands without a handler.
        /// </summary>
        NotImplemented
    }
}
