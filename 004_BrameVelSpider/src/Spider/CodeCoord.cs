namespace BrameVel.Spider
{
    /// <summary>
    /// Where an element stands in a page's source: its line, its position in that line and its tag.
    /// </summary>
    public class CodeCoord
    {
        public int Line { get; set; }

        public int Positions { get; set; }

        public string TagName { get; set; }

        public static CodeCoord GetCodeCoord(ISourceCoordItem item)
        {
            return new CodeCoord { Line = item.LineNumber, Positions = item.LinePosition, TagName = item.TagName };
        }
    }
}
