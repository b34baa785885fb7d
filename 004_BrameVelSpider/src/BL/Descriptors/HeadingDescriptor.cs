namespace BrameVel.BL.Descriptors
{
    /// <summary>
    /// A heading of a page (h1 to h6) and its text.
    /// </summary>
    public class HeadingDescriptor : PageElementDescriptor
    {
        /// <summary>
        /// The heading's number in the page, from 1.
        /// </summary>
        public int HeadingNr { get; set; }

        /// <summary>
        /// The heading level, 1 for h1.
        /// </summary>
        public int HeadingType { get; set; }

        public string Content { get; set; }

        public override string TagName
        {
            get { return "h" + HeadingType; }
        }
    }
}
