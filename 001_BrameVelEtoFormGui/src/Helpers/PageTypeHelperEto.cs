/*
 * Maps a page type to a 16-pixel icon for Eto controls. The icons are built once in static fields,
 * with the image resources converted to Eto bitmaps through byte arrays, so each call returns the
 * same shared instance for a given type. Any type the switch does not list gets a blank image from
 * an embedded resource.
 */
using Eto.Drawing;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.Properties;
using Image = Eto.Drawing.Image;

namespace BrameVel.EtoFormGui.Helpers
{
    public static class PageTypeHelperEto
    {
        private static Bitmap emptyImage =
            Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_blank.png", (System.Reflection.Assembly)null);

        private static readonly Image imgImage =
            new Bitmap(ResourceImageHelper.ImageToByteArray(WinFormGui.Images.ImgResources.Resource_Bitmap_16x16));
        private static readonly Image pageImage =
            new Bitmap(ResourceImageHelper.ImageToByteArray(WinFormGui.Images.ImgResources.Web_HTML_16x16));
        private static readonly Image robImage =
            new Bitmap(ResourceImageHelper.ImageToByteArray(WinFormGui.Images.ImgResources.Robby_16x16));
        private static readonly Image xmlImage =
            new Bitmap(ResourceImageHelper.ImageToByteArray(WinFormGui.Properties.Resources.XmlFile));


        /// <summary>
        /// Callers share the returned images, so disposing one would affect every later call for
        /// that page type.
        /// </summary>
        internal static Image GetBitmap(this EnumPageType pageType)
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
                    return emptyImage;


            }
        }
    }
}
