namespace BrameVel.BL.Filters
{
    /// <summary>
    /// Checks a value typed into a custom filter's editor.
    /// </summary>
    public interface IValidator
    {
        /// <summary>
        /// The error message for the value; null when it is valid.
        /// </summary>
        string Validate(string value);
    }
}
