/*
 * Exposes the program's images, one icon and two RTF texts as static properties. Each image
 * property calls ImgResources.Png() with no argument, and the icon property calls Ico(), so the
 * helper, not this class, finds the file. This class stores nothing: each read calls the helper
 * again. The two string properties return fixed one-paragraph RTF documents.
 */
using System.Drawing;
using BrameVel.WinFormGui.Images;

namespace BrameVel.WinFormGui.Properties
{
    /// <summary>
    /// The program's images (each property reads the file of its own name in src/Images) and the
    /// texts of the about box.
    /// </summary>
    public class Resources
    {
        public static Image add_remove_columns => ImgResources.Png();
        public static Image bwt16 => ImgResources.Png();
        public static Image Control_TreeView => ImgResources.Png();
        public static Image CrawlAgain => ImgResources.Png();
        /// <summary>
        /// An RTF string, so it needs a control that reads RTF, such as a RichTextBox, to show as
        /// text.
        /// </summary>
        public static string credits => @"{\rtf1\ansi Credits.\par}";
        public static Image Export2CSV => ImgResources.Png();
        public static Image Export2Excel => ImgResources.Png();
        public static Image Filter16 => ImgResources.Png();
        public static Image find_in_grid => ImgResources.Png();
        public static Image FindHS => ImgResources.Png();
        public static Image GAimg => ImgResources.Png();
        public static Image gwt_search_analytics_16 => ImgResources.Png();
        public static string license => @"{\rtf1\ansi End-user license agreement.\par}";
        public static Image mozscape16 => ImgResources.Png();
        public static Image Navpath => ImgResources.Png();
        public static Image OrgChartHS => ImgResources.Png();
        public static Image paste => ImgResources.Png();
        public static Image PickAxe16 => ImgResources.Png();
        public static Image PlayHS => ImgResources.Png();
        public static Image Robby_Stored_16 => ImgResources.Png();
        public static Image SitemapBase => ImgResources.Png();
        public static Image SitemapNew => ImgResources.Png();
        public static Image TableHS => ImgResources.Png();
        /// <summary>
        /// The only Icon here; it goes through Ico() rather than Png().
        /// </summary>
        public static Icon TableHS_icon => ImgResources.Ico();
        public static Image verified_sites_16 => ImgResources.Png();
        public static Image XmlFile => ImgResources.Png();
    }
}
