namespace BrameVel
{
    /// <summary>
    /// How a path filter is written: Simplified, a pattern of the whole decoded path where *
    /// stands for any text; SimplePlainText, text the path contains; EndsWith, text it ends with;
    /// RegularExpression, matched in the URL; PathRegularExpression, matched in the path. Text
    /// compares ignoring case.
    /// </summary>
    public enum PathFilterSyntaxType
    {
        Simplified,
        SimplePlainText,
        EndsWith,
        RegularExpression,
        PathRegularExpression
    }
}
