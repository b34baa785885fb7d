using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using BrameVel.WinFormGui.ObjectModel;

namespace BrameVel.WinFormGui.Helpers
{
    /// <summary>
    /// Image bytes for the Eto GUI: each command's icon (the menu, the nav panel and the session
    /// manager show the same one as the command's tab), and the WinForms images as PNG.
    /// </summary>
    public class ResourceImageHelper
    {
        public class IconEnabledDisabledPair
        {
            public byte[] Enabled { get; set; }
            public byte[] Disabled { get; set; }
        }

        /// <summary>
        /// Keyed by value, so every name of a command finds its icon; a second image is the
        /// disabled one, else the icon serves for both.
        /// </summary>
        private static readonly Dictionary<CommandType, string[]> icons = new Dictionary<CommandType, string[]>
        {
            { CommandType.NewProject, new[] { "16_Database" } },
            { CommandType.LoadProject, new[] { "16_Open", "16_Open_Disabled" } },
            { CommandType.StartPage, new[] { "16_head-BrameVelChameleon" } },
            { CommandType.NewCrawl, new[] { "16_PlayHS" } },
            { CommandType.CrawlAgain, new[] { "16_RefreshArrow_Gray" } },
            { CommandType.CrawlSitemap, new[] { "16_SitemapBase" } },
            { CommandType.CrawlList, new[] { "16_Import" } },
            { CommandType.ManageSessions, new[] { "16_Paste", "16_PasteDisabled" } },
            { CommandType.ViewSession, new[] { "16_OrgChartHS", "16_OrgChartHSDisabled" } },
            { CommandType.ViewIndex, new[] { "16_TreeView", "16_TreeViewDisabled" } },
            { CommandType.ViewTabular, new[] { "16_TableHS", "16_TableHSDisabled" } },
            { CommandType.HtmlSuggestions, new[] { "16_XmlFile" } },
            { CommandType.UrlSuggestions, new[] { "16_NavPath" } },
            { CommandType.ImagesInspection, new[] { "16_ResourceBitmap" } },
            { CommandType.LinksInspection, new[] { "16_LinkInspector" } },
            { CommandType.PerfSuggestions, new[] { "16_StopWatch" } },
            { CommandType.InternationalSuggestions, new[] { "16_IntSugg" } },
            { CommandType.GASuggestions, new[] { "16_GASuggestions" } },
            { CommandType.Readability, new[] { "16_Spectacles" } },
            { CommandType.DataExtraction, new[] { "16_PickAxe", "16_PickAxe_Disabled" } },
            { CommandType.FilterCustom, new[] { "16_Filter", "16_Filter_Disabled" } },
            { CommandType.SitemapCreate, new[] { "16_SitemapNew" } },
            { CommandType.ViewStoredRobotsTxt, new[] { "16_Robby" } },
            { CommandType.AdministeredSites, new[] { "16_VerifiedSites" } }
        };

        /// <summary>
        /// Null for a command without an icon.
        /// </summary>
        public static IconEnabledDisabledPair GetByteArrays(CommandType command)
        {
            string[] names;
            if (!icons.TryGetValue(command, out names))
                return null;
            return new IconEnabledDisabledPair { Enabled = Read(names[0]), Disabled = Read(names[names.Length - 1]) };
        }

        public static byte[] ImageToByteArray(System.Drawing.Image image)
        {
            using (var stream = new MemoryStream())
            {
                image.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        private static byte[] Read(string name)
        {
            using (var resource = typeof(ResourceImageHelper).Assembly.GetManifestResourceStream("BrameVel.EtoFormGui.Images." + name + ".png"))
            using (var stream = new MemoryStream())
            {
                resource.CopyTo(stream);
                return stream.ToArray();
            }
        }
    }
}
