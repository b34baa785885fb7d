using System.Collections.Generic;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.Spider.Folder
{
    /// <summary>
    /// A folder of the site index (a host, or a path under it), with the pages and bytes found
    /// directly in it (Local) and in it and its subfolders (Total). The index adds each page to the
    /// totals of every folder above it, and to the local counts of the folder holding it.
    /// </summary>
    public class FolderDescriptor
    {
        public FolderDescriptor(string fullPath)
            : this(fullPath, null)
        {
        }

        /// <summary>
        /// A folder under parent, when it is given.
        /// </summary>
        public FolderDescriptor(string fullPath, FolderDescriptor parent)
        {
            FullPath = fullPath;
            SubFolders = new List<FolderDescriptor>();
            if (parent != null)
            {
                parent.SubFolders.Add(this);
            }
        }

        public string FullPath { get; private set; }

        public string Name { get; set; }

        public List<FolderDescriptor> SubFolders { get; private set; }

        public int LocalPagesNr { get; set; }

        public int LocalBytesSize { get; set; }

        public int TotalPagesNr { get; set; }

        public int TotalBytesSize { get; set; }

        /// <summary>
        /// Counts the page, found in this folder or below it, in the totals.
        /// </summary>
        public void AddPageData(CrawledPage page)
        {
            TotalPagesNr++;
            TotalBytesSize += page.Bytes;
        }
    }
}
