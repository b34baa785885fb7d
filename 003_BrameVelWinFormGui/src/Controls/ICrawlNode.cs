/*
 * Ties a crawled page to a folder descriptor; the page is read-only, while the folder can be
 * reassigned.
 */
using BrameVel.Spider.DB.Entities;
using BrameVel.Spider.Folder;

namespace BrameVel.WinFormGui.Controls {
    public interface ICrawlNode {
        CrawledPage Page { get; }
        FolderDescriptor Folder { get; set; }
    }
}
