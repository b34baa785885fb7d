/*
 * Sitemap export options view: toggles for the skip options and the level group, two ordering
 * flags, and GetSitemapOptions to collect the chosen options.
 */
using System;
using BrameVel.BL.XmlSitemaps;

namespace BrameVel.WinFormGui.Controls {
    public interface IXmlSitemapExportOptionsUIView
    {
        XmlSitemapExportOptionsUIController Controller { get; set; }
        void ShowSkipNon200Option(Boolean show);
        void ShowSkipNoIndexOption(bool show);
        void SetGrpLevelEnabled(Boolean enabled);
        Boolean GetAddPriorityValue();
        Boolean OrderByCrawlProg_Checked { get; set; }
        Boolean OrderByAlphabet_Checked { get; set; }

        XmlSitemapExportOptions GetSitemapOptions();
    }
}
