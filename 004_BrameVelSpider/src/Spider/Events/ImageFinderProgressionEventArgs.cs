using BrameVel.BL;

namespace BrameVel.Spider.Events
{
    /// <summary>
    /// Progress of an image search: pages done, with the img tags found so far.
    /// </summary>
    public class ImageFinderProgressionEventArgs : ProgressionEventArgs
    {
        public ImageFinderProgressionEventArgs(int current, int total, int imgTagsFoundCount)
            : base(current, total)
        {
            ImgTagsFoundCount = imgTagsFoundCount;
        }

        public int ImgTagsFoundCount { get; private set; }
    }
}
