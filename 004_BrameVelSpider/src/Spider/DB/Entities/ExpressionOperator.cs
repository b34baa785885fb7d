namespace BrameVel.Spider.DB.Entities
{
    /// <summary>
    /// How an expression row compares a page property with its value.
    /// </summary>
    public enum ExpressionOperator
    {
        Equal,
        NotEqual,
        Contains,
        NotContains,
        StartsWith,
        EndsWith,
        GreaterThan,
        LessThan,
        MatchesRegex
    }
}
