/*
 * Defines the image and link filter choices and the contract of the tabular page view. Each enum
 * member carries an attribute built from its own value, so display text can be looked up per
 * member. The view exposes its grid, header and switcher sub-views. It binds CrawledPage
 * collections with an ExportContext, looks pages up by path, and exports a page list to a sitemap
 * with given options.
 */
using System.Collections.Generic;
using BrameVel.BL.XmlSitemaps;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Controls.DataGridViewExStuff;
using BrameVel.BL.SearchStuff;

namespace BrameVel.WinFormGui.Forms
{
    public enum ImgsFilterEnum
    {
        /// <summary>
        /// Member order fixes the underlying values, starting with All at 0; reordering changes any
        /// value that is stored or cast to int.
        /// </summary>
        [ImgsFilterEnumLocalizedDescription(ImgsFilterEnum.All)]
        All,

        [ImgsFilterEnumLocalizedDescription(ImgsFilterEnum.NoAlt)]
        NoAlt,

        [ImgsFilterEnumLocalizedDescription(ImgsFilterEnum.PointingToHttpIssue)]
        PointingToHttpIssue,

        [ImgsFilterEnumLocalizedDescription(ImgsFilterEnum.NoWidthHeight)]
        NoWidthHeight,

        [ImgsFilterEnumLocalizedDescription(ImgsFilterEnum.NonMatchingWidthHeight)]
        NonMatchingWidthHeight,

        [ImgsFilterEnumLocalizedDescription(ImgsFilterEnum.ExternalImages)]
        ExternalImages
    }
    
    /// <summary>
    /// Same pattern as ImgsFilterEnum: All is 0, and each attribute receives its own member.
    /// </summary>
    public enum LinksFilterEnum
    {
        [LinksFilterEnumLocalizedDescription(LinksFilterEnum.All)]
        All,

        [LinksFilterEnumLocalizedDescription(LinksFilterEnum.CanPassPR)]
        CanPassPR,

        [LinksFilterEnumLocalizedDescription(LinksFilterEnum.DoNotReceivePR)]
        DoNotReceivePR,

        [LinksFilterEnumLocalizedDescription(LinksFilterEnum.WastePR)]
        WastePR,

        [LinksFilterEnumLocalizedDescription(LinksFilterEnum.BrokenLink)]
        BrokenLink,

        [LinksFilterEnumLocalizedDescription(LinksFilterEnum.UnsafeBlank)]
        UnsafeBlank
    }

    public interface IViewTabularFormView : ITabFormView, IView, GuiInterfaces.ICloseView
    {
        ISessionHeadDescriptorView GetSessionHeadDescriptorView();

        IDataGridViewExView GetDataGridViewExView();

        IViewSwitcher GetViewSwitcherView();

        void SetViewSwitcherVisibility(bool visible);

        CrawledPage GetSelectedPage();
        XmlSitemapExportOptions GetSitemapExportOptions();

        void ExportToSitemap(List<CrawledPage> pages, XmlSitemapExportOptions expOpt);

        void GridReset();

        void GridInit();

        void GridSortableBind(ICollection<CrawledPage> pagesList, ExportContext context);

        void SetPreferredSiteProperty(string baseUri);

        void LoadUIOnDataReady(bool hasFilter, string flt);

        void SelectNodeByPagePath(string pagePath);
        CrawledPage GetPageByPagePath(string pagePath);

        /// <summary>
        /// Both arguments are ref, so the method can replace the caller's result collection and its
        /// criteria object.
        /// </summary>
        void GetFindPageDialogOutputs(ICollection<CrawledPage> pagesList, ref ICollection<CrawledPage> resList, ref SearchPageCriteria searchCriteria);

        void CopyToClipboard(string text);
    }
}
