/*
 * Wires up the sitemap export dialog. The controller registers itself as the view's controller and
 * builds a second controller for the embedded export-options panel. After that it only forwards
 * option visibility to the view and reads the chosen options back from it.
 */
using BrameVel.BL.XmlSitemaps;
using BrameVel.WinFormGui.Controls;

namespace BrameVel.WinFormGui.Forms
{
    /// <summary>
    /// The dialog asking how to export pages as an XML sitemap.
    /// </summary>
    public class SitemapOptionsDialogController
    {
        private readonly ISitemapOptionsDialogView view;

        public SitemapOptionsDialogController(ISitemapOptionsDialogView view)
        {
            this.view = view;
            view.Controller = this;
            // The panel controller is created for its side effects and no reference to it is kept
            // here.
            new XmlSitemapExportOptionsUIController(view.GetXmlSitemapExportOptionsUIView());
        }

        public void ShowSkipNon200Option(bool show)
        {
            view.ShowSkipNon200Option(show);
        }

        public void ShowSkipNoIndexOption(bool show)
        {
            view.ShowSkipNoIndexOption(show);
        }

        public XmlSitemapExportOptions GetSitemapOptions()
        {
            return view.GetSitemapOptions();
        }
    }
}
