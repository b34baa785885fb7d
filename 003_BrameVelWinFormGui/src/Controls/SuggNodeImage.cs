/*
 * Tree node for one image or group in the image suggestion tree. It carries the page URL, image
 * URL, alt text, title and size, and IsLeaf returns whatever MyIsLeaf is set to.
 */
using System;
using Aga.Controls.Tree;
using BrameVel.Spider.Events;

namespace BrameVel.WinFormGui.Controls
{
    public class SuggNodeImage : Node
    {

        #region - Properties -

        public Uri PageUrl { get; set; }
        public Uri ImageUrl { get; set; }
        public string AltText { get; set; }
        public string Title { get; set; }
        public int? Width { get; set; }
        public int? Height { get; set; }

        public bool MyIsLeaf { get; set; }
        public override bool IsLeaf { get { return MyIsLeaf; } }

        public bool IsDummy { get; set; }
        #endregion
    }
}
