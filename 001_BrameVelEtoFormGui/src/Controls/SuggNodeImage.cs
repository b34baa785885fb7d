/*
 * A tree grid node describing an image found on a page, with its bitmap, page and image URLs, alt
 * text, title and optional size.
 */
using Eto.Drawing;
using Eto.Forms;
using System;
namespace BrameVel.EtoFormGui.Controls
{
    public class SuggNodeImage : TreeGridItem
    {
        public Bitmap Image { get; set; }
        public string Text { get; set; }
        public Uri PageUrl { get; set; }
        public Uri ImageUrl { get; set; }
        public string AltText { get; set; }
        public string Title { get; set; }
        public int? Width { get; set; }
        public int? Height { get; set; }
        public bool MyIsLeaf { get; set; }
        /// <summary>
        /// Read-only view of MyIsLeaf, which is the settable flag.
        /// </summary>
        public bool IsLeaf { get { return MyIsLeaf; } }
        public bool IsDummy { get; set; }
    }
}
