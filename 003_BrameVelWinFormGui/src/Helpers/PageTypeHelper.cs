/*
 * Maps a crawled page's type to the small icon the views draw beside it, choosing among four
 * images held in static fields.
 */
using System.Drawing;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Images;

namespace BrameVel.WinFormGui.Helpers
{
    public static class PageTypeHelper
    {
        /// <summary>
        /// Static readonly, so each image is read from the resources once, when the class is first
        /// used, and every call hands out that same instance; disposing it would affect every
        /// caller.
        /// </summary>
        private static readonly Image imgImage = ImgResources.Resource_Bitmap_16x16;
        private static readonly Image pageImage = ImgResources.Web_HTML_16x16;
        private static readonly Image robImage = ImgResources.Robby_16x16;
        private static readonly Image xmlImage = Properties.Resources.XmlFile;

        /// <summary>
        /// The icon of a page type, as the Eto GUI's PageTypeHelperEto gives it; null for the
        /// types without one.
        /// </summary>
        public static Image GetBitmap(EnumPageType pageType)
        {
            switch (pageType)
            {
                case EnumPageType.Image:
                    return imgImage;
                case EnumPageType.Page:
                    return pageImage;
                case EnumPageType.Robots:
                    return robImage;
                case EnumPageType.Xml:
                    return xmlImage;
                default:
                    return null;
            }
        }
    }
}
