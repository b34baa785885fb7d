/*
 * Tree node for one row of the suggestion-links tree. The links model builder copies a link's
 * URLs, anchor text, type and PageRank flags into it, together with one icon per flag. MyIsLeaf
 * drives the IsLeaf override, so link rows and dummy overflow rows show no expander.
 */
using System;
using Aga.Controls.Tree;
using BrameVel.Spider.Links;
using System.Drawing;

namespace BrameVel.WinFormGui.Controls {
    public class SuggNodeLink : Node {
        public int TopItemChars { get; set; }
        public int TopItemWords { get; set; }
        public Uri SourceUrl { get; set; }
        public Uri DestinationUrl { get; set; }
        public string AnchorText { get; set; }
        public EnumLinkType? LinkType { get; set; }
        public bool NoFollow { get; set; }
        public bool CanPassPR { get; set; }

        public bool? DestinationReceivesPR { get; set; }
        public bool? DestinationWastesPR { get; set; }

        public Image NoFollowImg { get; set; }
        public Image CanPassPRImg { get; set; }
        public Image DestinationReceivesPRImg { get; set; }
        public Image DestinationWastesPRImg { get; set; }
        public string Title { get; set; }
        public bool MyIsLeaf { get; set; }
        /// <summary>
        /// The tree control reads IsLeaf. Returning the settable MyIsLeaf lets the builder mark
        /// each link leaf and each dummy node as a leaf.
        /// </summary>
        public override bool IsLeaf { get { return MyIsLeaf; } }
        public bool IsDummy { get; set; }

    }
}
