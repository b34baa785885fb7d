/*
 * Gives typed access to localized text: each static property reads one fixed resource key through
 * a single shared ResourceManager and passes Culture, so one setting controls the language of
 * every lookup. The manager is also used directly with computed keys, as
 * LinkDescriptor.LocalizeLinkType does with "EnumLinkType" plus an enum member name, so the
 * resources hold keys that no property names. A key missing from the resources makes GetString
 * return null, not throw, so a typo in a key shows up only as missing text.
 */
using System.Globalization;
using System.Resources;

namespace BrameVel.Spider
{
    /// <summary>
    /// The strings of LocStrings.resx, read in the current UI culture unless Culture is set.
    /// </summary>
    public class LocStrings
    {
        /// <summary>
        /// Stays null until ResourceManager is first read, then holds the one manager that every
        /// property and caller shares.
        /// </summary>
        private static ResourceManager resourceManager;

        /// <summary>
        /// The manager is created on first access. The base name must equal the embedded resource's
        /// full name in this assembly; otherwise every lookup throws
        /// MissingManifestResourceException.
        /// </summary>
        public static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                {
                    resourceManager = new ResourceManager("BrameVel.Spider.LocStrings", typeof(LocStrings).Assembly);
                }
                return resourceManager;
            }
        }

        /// <summary>
        /// While null, GetString uses the thread's current UI culture. Because the setting is
        /// static, changing it switches the language for every caller at once.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        public static string BlockingDirectiveDetail
        {
            // Each getter looks its key up again on every read, so a change to Culture takes
            // effect at once. The property name and the key string are kept equal by hand, and
            // changing only one of them makes the getter return null.
            get { return ResourceManager.GetString("BlockingDirectiveDetail", Culture); }
        }

        public static string DisplayNameCanonicalPathDecoded
        {
            get { return ResourceManager.GetString("DisplayNameCanonicalPathDecoded", Culture); }
        }

        public static string NonExploredReasonSuccess
        {
            // The NonExploredReason group repeats the same lookup for each key. There is no
            // fallback text in code: a culture without a translation falls back through its parent
            // cultures to the neutral resources.
            get { return ResourceManager.GetString("NonExploredReasonSuccess", Culture); }
        }

        public static string NonExploredReasonNameResolutionFailure
        {
            get { return ResourceManager.GetString("NonExploredReasonNameResolutionFailure", Culture); }
        }

        public static string NonExploredReasonConnectFailure
        {
            get { return ResourceManager.GetString("NonExploredReasonConnectFailure", Culture); }
        }

        public static string NonExploredReasonReceiveFailure
        {
            get { return ResourceManager.GetString("NonExploredReasonReceiveFailure", Culture); }
        }

        public static string NonExploredReasonSendFailure
        {
            get { return ResourceManager.GetString("NonExploredReasonSendFailure", Culture); }
        }

        public static string NonExploredReasonPipelineFailure
        {
            get { return ResourceManager.GetString("NonExploredReasonPipelineFailure", Culture); }
        }

        public static string NonExploredReasonRequestCanceled
        {
            get { return ResourceManager.GetString("NonExploredReasonRequestCanceled", Culture); }
        }

        public static string NonExploredReasonConnectionClosed
        {
            get { return ResourceManager.GetString("NonExploredReasonConnectionClosed", Culture); }
        }

        public static string NonExploredReasonTrustFailure
        {
            get { return ResourceManager.GetString("NonExploredReasonTrustFailure", Culture); }
        }

        public static string NonExploredReasonSecureChannelFailure
        {
            get { return ResourceManager.GetString("NonExploredReasonSecureChannelFailure", Culture); }
        }

        public static string NonExploredReasonServerProtocolViolation
        {
            get { return ResourceManager.GetString("NonExploredReasonServerProtocolViolation", Culture); }
        }

        public static string NonExploredReasonKeepAliveFailure
        {
            get { return ResourceManager.GetString("NonExploredReasonKeepAliveFailure", Culture); }
        }

        public static string NonExploredReasonPending
        {
            get { return ResourceManager.GetString("NonExploredReasonPending", Culture); }
        }

        public static string NonExploredReasonTimeout
        {
            get { return ResourceManager.GetString("NonExploredReasonTimeout", Culture); }
        }

        public static string NonExploredReasonProxyNameResolutionFailure
        {
            get { return ResourceManager.GetString("NonExploredReasonProxyNameResolutionFailure", Culture); }
        }

        public static string NonExploredReasonUnknownError
        {
            get { return ResourceManager.GetString("NonExploredReasonUnknownError", Culture); }
        }

        public static string NonExploredReasonMessageLengthLimitExceeded
        {
            get { return ResourceManager.GetString("NonExploredReasonMessageLengthLimitExceeded", Culture); }
        }

        public static string NonExploredReasonCacheEntryNotFound
        {
            get { return ResourceManager.GetString("NonExploredReasonCacheEntryNotFound", Culture); }
        }

        public static string NonExploredReasonRequestProhibitedByCachePolicy
        {
            get { return ResourceManager.GetString("NonExploredReasonRequestProhibitedByCachePolicy", Culture); }
        }

        public static string NonExploredReasonRequestProhibitedByProxy
        {
            get { return ResourceManager.GetString("NonExploredReasonRequestProhibitedByProxy", Culture); }
        }

        /// <summary>
        /// Like the rest, these messages are returned exactly as stored, with no formatting
        /// applied.
        /// </summary>
        public static string NotSupportedProjectFilePath
        {
            get { return ResourceManager.GetString("NotSupportedProjectFilePath", Culture); }
        }

        public static string UnreadableStorageFile
        {
            get { return ResourceManager.GetString("UnreadableStorageFile", Culture); }
        }

        public static string StorageOpenedReadOnly
        {
            get { return ResourceManager.GetString("StorageOpenedReadOnly", Culture); }
        }

        public static string StorageNotInitialized
        {
            get { return ResourceManager.GetString("StorageNotInitialized", Culture); }
        }

        public static string SessionNotInProject
        {
            get { return ResourceManager.GetString("SessionNotInProject", Culture); }
        }
    }
}
