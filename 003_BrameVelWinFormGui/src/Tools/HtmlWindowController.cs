/*
 * Fills the source tool for the page the base class hands to Show. Image pages switch the view to
 * the picture panel with the byte weight and the picture. Every other page, or no page, gets the
 * text panel with XML or HTML highlighting and the buffered source.
 */
using System.Globalization;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Helpers;

namespace BrameVel.WinFormGui.Tools
{
    /// <summary>
    /// Shows the selected page's source, or the picture when the page is an image.
    /// </summary>
    public class HtmlWindowController : PageToolWindowController
    {
        private readonly IHtmlWindowView view;

        public HtmlWindowController(IHtmlWindowView view) : base(view)
        {
            this.view = view;
        }

        protected override bool IsToolVisible()
        {
            return view.IsToolVisible();
        }

        protected override void Show(CrawledPage page)
        {
            view.DisplayContentUrl(page != null ? page.Url : null);

            bool isImage = page != null && page.PageType == EnumPageType.Image;
            view.SwitchPanels(isImage);

            if (isImage)
            {
                byte[] bytes = page.GetContentBytes();
                // The weight is the content length in bytes, formatted by SizeHelper; null when
                // the page has no content bytes.
                view.DisplayImageWeight(bytes != null ? SizeHelper.GetBeatifiedSizeText(bytes.Length) : null);
                // The view measures the picture itself once it is decoded.
                view.DisplayImageSize(null);
                view.DisplayContentImage(bytes);
                return;
            }

            view.SetHighlighting(page != null && page.PageType == EnumPageType.Xml ? "XML" : "HTML");
            // The view gets an empty string rather than null when there is no page or no buffered
            // source.
            view.DisplayContentText(page != null ? PageContentsBuffer.GetHtml(page) ?? string.Empty : string.Empty);
        }

        public string GetFormattedImageSizePixel(int width, int height)
        {
            return string.Format(CultureInfo.CurrentCulture, "{0} x {1} px", width, height);
        }
    }
}
