/*
 * Sitemap options dialog contract. The controller can be read and set, the options are read as
 * XmlSitemapExportOptions, and the skip-non-200 and skip-no-index options can be shown or hidden.
 */
using BrameVel.BL.XmlSitemaps;
using BrameVel.WinFormGui.Controls;

namespace BrameVel.WinFormGui.Forms
{
    public interface ISitemapOptionsDialogView
    {
        SitemapOptionsDialogController Controller { get; set; }
        XmlSitemapExportOptions GetSitemapOptions();

        void ShowSkipNon200Option(bool show);
        void ShowSkipNoIndexOption(bool show);

        IXmlSitemapExportOptionsUIView GetXmlSitemapExportOptionsUIView();
	}
}
