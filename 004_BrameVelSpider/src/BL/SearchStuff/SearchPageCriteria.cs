namespace BrameVel.BL.SearchStuff
{
    /// <summary>
    /// What the find dialog looks for and where: the text and the page parts to search.
    /// </summary>
    public class SearchPageCriteria
    {
        public string FindWhat { get; set; }

        public bool InUrl { get; set; }

        public bool InTitle { get; set; }

        public bool InDescription { get; set; }

        public bool InHtml { get; set; }

        public bool InPageText { get; set; }

        public bool MatchCase { get; set; }
    }
}
