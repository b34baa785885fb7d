/*
 * A TreeGridItem row for the suggestion tree that carries metrics about its group's key, details
 * of one crawled page, and flags marking leaf rows and placeholder rows.
 */
using Eto.Forms;

namespace BrameVel.EtoFormGui.Controls
{
    public class SuggNode : TreeGridItem
    {
        public int TopItemChars { get; set; }
        public int TopItemWords { get; set; }
        public int TopItemWidth { get; set; }
        public int TopItemLines { get; set; }

        public Eto.Drawing.Image StatusCodeIcon { get; set; }
        public string StatusCodeText { get; set; }
        public string Canonical { get; set; }
        public string Referrer { get; set; }
        public string Title { get; set; }

        public bool MyIsLeaf { get; set; }

        /// <summary>
        /// Because this hides the base IsLeaf with new, only code that holds a SuggNode-typed
        /// reference reads MyIsLeaf.
        /// </summary>
        public new bool IsLeaf => MyIsLeaf;
        public bool IsDummy { get; set; }
    }
}
