using BrameVel.Spider;

namespace BrameVel.BL.DataExtraction
{
    /// <summary>
    /// Where an expression's first match stands in the page's source.
    /// </summary>
    public class SnippetDescriptor : ISourceCoordItem
    {
        public int LineNumber { get; set; }

        public int LinePosition { get; set; }

        /// <summary>
        /// The matched element's tag; null for a regular expression's match.
        /// </summary>
        public string TagName { get; set; }
    }
}
