namespace BrameVel.BL
{
    /// <summary>
    /// An issue of a page's HTML; CanViewInDom when its place can be shown in the page's DOM.
    /// </summary>
    public class HtmlValidationDescriptor : ValidationDescriptor
    {
        public bool CanViewInDom
        {
            get { return FirstOccurrenceLineNumber >= 0; }
        }
    }
}
