/*
 * Holds one link's data and its status images as a row item for an Eto tree grid, with leaf status
 * taken from a settable flag.
 */
using Eto.Drawing;
using Eto.Forms;
using System;
using BrameVel.Spider.Links;

namespace BrameVel.EtoFormGui.Controls
{
    public class SuggNodeLink : TreeGridItem
    {
        public Bitmap Image { get; set; }
        public string Text { get; set; }
        public int TopItemChars { get; set; }
        public int TopItemWords { get; set; }
        public Uri SourceUrl { get; set; }
        public Uri DestinationUrl { get; set; }
        public string AnchorText { get; set; }
        public EnumLinkType? LinkType { get; set; }
        public bool NoFollow { get; set; }
        public bool CanPassPR { get; set; }
        /// <summary>
        /// Nullable, so null stays distinct from false here and in the next property.
        /// </summary>
        public bool? DestinationReceivesPR { get; set; }
        public bool? DestinationWastesPR { get; set; }
        public Eto.Drawing.Image NoFollowImg { get; set; }
        public Eto.Drawing.Image CanPassPRImg { get; set; }
        public Eto.Drawing.Image DestinationReceivesPRImg { get; set; }
        public Eto.Drawing.Image DestinationWastesPRImg { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// Backs the IsLeaf property below.
        /// </summary>
        public bool MyIsLeaf { get; set; }
        /// <summary>
        /// Declared with new, this hides rather than overrides the base member, so code reading
        /// IsLeaf through a TreeGridItem reference gets the base value, not MyIsLeaf.
        /// </summary>
        public new bool IsLeaf
        {
            get
            {
                return MyIsLeaf;
            }
        }
        public bool IsDummy { get; set; }
    }
}
