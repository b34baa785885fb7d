namespace BrameVel.EtoFormGui.Resources
{
    /// <summary>
    /// Strongly typed access to the strings of the Eto views: Strings.resx, embedded as
    /// BrameVel.EtoFormGui.Resources.Strings.resources.
    /// </summary>
    public class Strings
    {
        private static global::System.Resources.ResourceManager resourceMan;

        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("BrameVel.EtoFormGui.Resources.Strings", typeof(Strings).Assembly);
                }
                return resourceMan;
            }
        }

        public static string AppExceptionProjectNameNotChosen => ResourceManager.GetString("AppExceptionProjectNameNotChosen");
        public static string btnExternalLinksCountText => ResourceManager.GetString("btnExternalLinksCountText");
        public static string btnInternalLinksCountText => ResourceManager.GetString("btnInternalLinksCountText");
        public static string Edition_FeatureNotAvailable => ResourceManager.GetString("Edition_FeatureNotAvailable");
        public static string MessageBodyFeatureNotImplemented => ResourceManager.GetString("MessageBodyFeatureNotImplemented");
        public static string MessageBodyIncompatiblePrjDoYouWantToUpd => ResourceManager.GetString("MessageBodyIncompatiblePrjDoYouWantToUpd");
        public static string MessageBodyIncompatiblePrjUpdFailed => ResourceManager.GetString("MessageBodyIncompatiblePrjUpdFailed");
        public static string MessageBodyIncompatibleProjectVersion => ResourceManager.GetString("MessageBodyIncompatibleProjectVersion");
        public static string MessageTitleError => ResourceManager.GetString("MessageTitleError");
        public static string MessageTitleInformation => ResourceManager.GetString("MessageTitleInformation");
        public static string MessageTitleSorry => ResourceManager.GetString("MessageTitleSorry");
        public static string MessageTitleWarning => ResourceManager.GetString("MessageTitleWarning");
        public static string OverlayTimerCrawlDelay => ResourceManager.GetString("OverlayTimerCrawlDelay");
        public static string OverlayTimerElapsedTime => ResourceManager.GetString("OverlayTimerElapsedTime");
        public static string OverlayTimerGCrawlDelay => ResourceManager.GetString("OverlayTimerGCrawlDelay");
        public static string OverlayTimerHttpRequests => ResourceManager.GetString("OverlayTimerHttpRequests");
        public static string OverlayTimerMaxRequestsNr => ResourceManager.GetString("OverlayTimerMaxRequestsNr");
        public static string OverlayTimerQueuedUrls => ResourceManager.GetString("OverlayTimerQueuedUrls");
        public static string OverlayTimerSimulatedGTime => ResourceManager.GetString("OverlayTimerSimulatedGTime");
        public static string OverlayTimerVisitedPages => ResourceManager.GetString("OverlayTimerVisitedPages");
        public static string ProfessionalEdition => ResourceManager.GetString("ProfessionalEdition");
        public static string SplashBackingUpProject => ResourceManager.GetString("SplashBackingUpProject");
        public static string SplashCreatingProject => ResourceManager.GetString("SplashCreatingProject");
        public static string SplashLoadingProject => ResourceManager.GetString("SplashLoadingProject");
        public static string SplashUpdatingProject => ResourceManager.GetString("SplashUpdatingProject");
    }
}
