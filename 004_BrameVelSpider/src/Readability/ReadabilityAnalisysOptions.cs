namespace BrameVel.WinFormGui.Forms.Readability
{
    /// <summary>
    /// What a readability analysis reads: the text of the elements the XPath selects (the body
    /// when empty), in the pages the path filter keeps, read in TextLanguage; and which pages it
    /// leaves out.
    /// </summary>
    public class ReadabilityAnalisysOptions
    {
        public string XPath { get; set; }

        public string PathFilter { get; set; }

        public PathFilterSyntaxType PathFilterSyntax { get; set; }

        /// <summary>
        /// The ISO 639-1 code of the language the syllables are counted in ("xx" for another).
        /// </summary>
        public string TextLanguage { get; set; }

        public bool SkipNonCanonicalUrls { get; set; }

        public bool SkipNoIndexPages { get; set; }

        /// <summary>
        /// Leaves out the pages where the elements chosen hold no text.
        /// </summary>
        public bool SkipEmptyElements { get; set; }

        public bool SkipLessThanWords { get; set; }

        public bool SkipLessThanSentences { get; set; }

        public int MinThresholdWords { get; set; }

        public int MinThresholdSentences { get; set; }
    }
}
