using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using BrameVel.BL.Sites;
using BrameVel.Spider.Exceptions;
using BrameVel.WinFormGui.AppServiceReference;
using BrameVel.WinFormGui.ObjectModel;

namespace BrameVel.WinFormGui.Persistence
{
    /// <summary>
    /// The user's settings and state, kept in an XML file in the user's application-data folder:
    /// read at start, written by Save. A missing or unreadable file gives the defaults.
    /// </summary>
    public partial class AppState
    {
        private static readonly string[] sessionIDs = { "PHPSESSID", "JSESSIONID", "ASPSESSIONID", "CFID", "CFTOKEN", "sid", "sessionid" };
        private static readonly string[] urlTags = { "utm_source", "utm_medium", "utm_campaign", "utm_term", "utm_content", "gclid" };

        static AppState()
        {
            FilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "BrameVel", "AppState.xml");
        }

        /// <summary>
        /// The file the state is read from and written to.
        /// </summary>
        public static string FilePath { get; set; }

        /// <summary>
        /// The name of the interface culture, e.g. "fr-FR".
        /// </summary>
        public string Language { get; set; }
        public string LastProject { get; set; }
        public bool OpenLastProject { get; set; } = true;
        public bool OpenStartPage { get; set; } = true;

        public ProPaidSubscription Subscription { get; set; }
        public bool CanAdvertiseProTrial { get; set; } = true;
        public bool AnonymousTelemetryData { get; set; }
        /// <summary>
        /// Whether to open a sheet just exported: always, never, or ask (null).
        /// </summary>
        public bool? ExportToSheetOfferToOpen { get; set; }
        public ProxySettings ProxySettings { get; set; } = new ProxySettings();

        /// <summary>
        /// The start URLs of the latest crawls, newest first, at most MaxRecentUrls.
        /// </summary>
        public string[] UsedStartUrls { get; set; }
        public int MaxRecentUrls { get; set; } = 10;

        /// <summary>
        /// The extensions and URL parameters the user chose to skip; the crawler also skips the
        /// usual session-ID parameters and URL tags.
        /// </summary>
        public List<string> UserExtensions { get; set; } = new List<string>();
        public string[] UserParameters { get; set; } = new string[0];
        [XmlIgnore]
        public string[] SessionIDs { get { return sessionIDs; } }
        [XmlIgnore]
        public string[] UrlTags { get { return urlTags; } }

        /// <summary>
        /// The delay between requests the crawl-time estimate takes for a search engine's bot.
        /// </summary>
        public int SimulatedGCrawlDelayInMS { get; set; } = 10000;

        public int UrlCriteriaUrlTooLongLimit { get; set; } = 115;
        public int UrlCriteriaUrlTooDeepLimit { get; set; } = 4;
        public int UrlCriteriaUrlTooManyTokensLimit { get; set; } = 10;
        public int UrlCriteriaQsTooManyParamsLimit { get; set; } = 2;

        public List<Grid> Grids { get; set; }

        /// <summary>
        /// The token of this user's site verification file, made on first use.
        /// </summary>
        public string SiteVerificationToken { get; set; }

        [XmlIgnore]
        public IList<AdministeredSite> AdministeredSites { get; set; }
        /// <summary>
        /// AdministeredSites as the file holds them.
        /// </summary>
        [XmlArray("AdministeredSites")]
        public AdministeredSite[] AdministeredSitesArray
        {
            get { return AdministeredSites == null ? null : AdministeredSites.ToArray(); }
            set { AdministeredSites = value; }
        }

        public static AppState Load()
        {
            try
            {
                using (var stream = File.OpenRead(FilePath))
                {
                    var state = (AppState)new XmlSerializer(typeof(AppState)).Deserialize(stream);
                    // The projects are kept where the user chose on the Options page.
                    if (state.ProjectsFolder != null)
                        Spider.DB.Entities.DBBuilder.ProjectsPath = state.ProjectsFolder;
                    return state;
                }
            }
            catch (Exception)
            {
                return new AppState();
            }
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            using (var stream = File.Create(FilePath))
            {
                new XmlSerializer(typeof(AppState)).Serialize(stream, this);
            }
        }
    }
}
