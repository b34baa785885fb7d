using System;
using BrameVel.Spider.Folder;

namespace BrameVel.WinFormGui.Tools.PropertyWindowModels
{
    /// <summary>
    /// Read-only view of a folder of the crawled site for the property grid: its path and name
    /// decoded, its size and pages, its own and with its subfolders.
    /// </summary>
    public class FolderDescriptorViewModel
    {
        public FolderDescriptorViewModel(FolderDescriptor folder)
        {
            Folder = folder;
        }

        public FolderDescriptor Folder { get; private set; }

        public object FullPath
        {
            get { return GetDecodedBeautifiedName(Folder.FullPath); }
        }

        public object Name
        {
            get { return GetDecodedBeautifiedName(Folder.Name); }
        }

        public object LocalBytesSize
        {
            get { return Folder.LocalBytesSize; }
        }

        public object TotalBytesSize
        {
            get { return Folder.TotalBytesSize; }
        }

        public object LocalPagesNr
        {
            get { return Folder.LocalPagesNr; }
        }

        public object TotalPagesNr
        {
            get { return Folder.TotalPagesNr; }
        }

        public object LocalSubFoldersNr
        {
            get { return Folder.SubFolders.Count; }
        }

        /// <summary>
        /// A path or name with its percent-escapes decoded, so "caf%C3%A9" reads "café"; text that
        /// does not decode is returned as it is.
        /// </summary>
        public static string GetDecodedBeautifiedName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return name;
            }

            try
            {
                return Uri.UnescapeDataString(name);
            }
            catch (UriFormatException)
            {
                return name;
            }
        }
    }
}
