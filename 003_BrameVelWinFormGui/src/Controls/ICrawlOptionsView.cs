/*
 * Crawl-options view contract: it clears its fields, fills them from a crawling session, and
 * reports whether any part of it is disposed.
 */
using System.Windows.Forms;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.WinFormGui.Controls {
    public interface ICrawlOptionsView {
       void ClearFields();
       void PopulateFieldsThreadSafe(CrawlingSession crawlSession);
       bool IsSomethingDisposed();
    }
}
