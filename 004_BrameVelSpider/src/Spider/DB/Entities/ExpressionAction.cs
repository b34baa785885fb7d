namespace BrameVel.Spider.DB.Entities
{
    /// <summary>
    /// What an expression extracts from each node it selects.
    /// </summary>
    public enum ExpressionAction
    {
        InnerText,
        InnerHtml,
        OuterHtml
    }
}
