namespace BrameVel.BL.Mozscape
{
    /// <summary>
    /// What the last test of a Moz access ID and secret key found.
    /// </summary>
    public enum MozCredentialsValidationResult
    {
        NotValidated,
        Free,
        Paid,
        Premium,
        Invalid,
        Error
    }
}
