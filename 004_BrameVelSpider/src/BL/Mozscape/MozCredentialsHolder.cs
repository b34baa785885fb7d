namespace BrameVel.BL.Mozscape
{
    /// <summary>
    /// Moz credentials as the program keeps them, with what their last test found.
    /// </summary>
    public class MozCredentialsHolder
    {
        public MozCredentials Credentials { get; set; } = new MozCredentials();
        public MozCredentialsValidationResult ValidationResult { get; set; }
    }
}
