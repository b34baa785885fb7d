/*
 * Site tree view that a controller fills with crawled pages. The controller creates a model and
 * adds authority nodes. It then appends pages under those nodes, using a dictionary of nodes keyed
 * by string, and finally binds the model. Selection, clipboard, screenshots and the context menu
 * work from mouse coordinates and from a list of menu items to show. Suspend and resume calls are
 * offered for tree updates, and a recording overlay can be shown or hidden.
 */
using System.Collections.Generic;
using BrameVel.BL.SearchStuff;
using BrameVel.Spider.DB.Entities;
using BrameVel.Spider.Folder;

namespace BrameVel.WinFormGui.Controls {
    public interface ISiteTreeView {
        SiteTreeController Controller { get; set; }

        void CreateNewModel();
        ICrawlNode AddAuthorityNodeToModel(string AddNodeToModel);
        /// <summary>
        /// The shared dictionary and the page key let later pages find a node that was added
        /// earlier.
        /// </summary>
        void AppendCrawledPageTreeNodeAdv(ICrawlNode authNode, CrawledPage page, Dictionary<string, ICrawlNode> dic, string pageKey);
        void BindModelInUI();
        void AppendCrawledPage(List<CrawledPage> pages);
        void EnableProcessEvents();
        void SelectNodeByPagePath(ICrawlNode crawlNode);
        ICrawlNode CreateNode(CrawledPage nPage, CrawledPage page, string pathKey, string text);
        void AddNodeToNode(ICrawlNode parent, ICrawlNode child);
        /// <summary>
        /// Both outputs are ref parameters, so the dialog can replace the result list and the
        /// search criteria the caller passed in.
        /// </summary>
        void GetFindPageDialogOutputs(ICollection<CrawledPage> pagesList, ref ICollection<CrawledPage> resList, ref SearchPageCriteria searchCriteria);

        ICrawlNode GetSelectedNode();
        void CopyToClipboard(string text);
        void ShowShotTakerDialog(System.Uri pageUri);
        /// <summary>
        /// These hit-test calls find the node at the mouse position, select it, and return its page
        /// or folder.
        /// </summary>
        CrawledPage GetAndSelectPageNodeAt(float mouseX, float mouseY);
        FolderDescriptor GetAndSelectFolderNodeAt(float mouseX, float mouseY);
        void SetMenuItemsVisibility(List<SiteTreeController.ContextMenuItem> menuItemList);
        void ShowContextMenu(float mouseX, float mouseY);

        #region support property (3)
        bool ShowProgressiveAsDefault { get; set; }
        /// <summary>
        /// The percentage is optional and defaults to null.
        /// </summary>
        void SafeTreeResume(double? percentage = null);
        void SafeTreeSuspend();
        #endregion

        #region overlay rec circle box
        IOverlayRecStatusView GetOverlayRecStatusView();
        bool OverlayRecStatusVisible { get; set; }
        #endregion
    }
}
