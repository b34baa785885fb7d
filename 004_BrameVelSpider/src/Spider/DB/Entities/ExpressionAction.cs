namespace BrameVel.Spider.DB.Entities
{
    /// <summary>
    /// What an expression extracts from each node it selects.
    /// The Css members read Value as a CSS selector instead of an XPath; RegexMatch reads it as a
    /// regular expression over the page's source and takes each match (its first group when it has one).
    /// </summary>
    public enum ExpressionAction
    {
        InnerText,
        InnerHtml,
        OuterHtml,
        CssInnerText,
        CssInnerHtml,
        CssOuterHtml,
        RegexMatch
    }
}
