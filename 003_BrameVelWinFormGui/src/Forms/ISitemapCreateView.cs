/*
 * Sitemap-creation form contract. Pages are bound to a grid, and for each auth string they are
 * also bound to a tree model made by BuildIndexTreeModel and held as
 * SitemapCreateController.ModelAndDic entries. Checked pages are gathered for export with
 * XmlSitemapExportOptions. Selection can be moved between grid and tree with SelectPageOnGrid,
 * GetSelectedPageOnTree and SelectNodeByPagePath. ProcessEvents can be both read and written.
 */
using System.Collections.Generic;
using BrameVel.BL.Sites;
using BrameVel.BL.XmlSitemaps;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Helpers;

namespace BrameVel.WinFormGui.Forms
{
    public interface ISitemapCreateView
    {
        void AuthGridSortableBind(List<SitemapCreateController.ModelAndDic> data, string startAuth);

        SitemapCreateController.ModelAndDic GetModel(int rowIndex);

        XmlSitemapExportOptions GetSitemapOptions();
        List<CrawledPage> GetCheckedPages(bool skipNonCanonical);
        void DataGridSortableBind(List<CrawledPage> pages);
        
        void SetSelectedPagesText(string text);
        CrawledPage GetCurrentPage();

        void SelectNodeByPagePath(ICrawlNode obj);

        void BindTreeToModel(object model);

        SitemapCreateController.ModelAndDic BuildIndexTreeModel(string auth, List<CrawledPage> pagesList);

        void SelectPageOnGrid(CrawledPage page);

        CrawledPage GetSelectedPageOnTree();

        ISessionHeadDescriptorView GetSessionHeadDescriptorView();
        IXmlSitemapExportOptionsUIView GetXmlSitemapExportOptionsUIView();

        object GetFormAsObject();
        ICommonUIHelper GetUIHelper();

        bool ProcessEvents { get; set; }
    }
}
