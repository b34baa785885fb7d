namespace BrameVel.BL
{
    /// <summary>
    /// A subscription that expires (the subscription interfaces of the program declare the checks).
    /// </summary>
    public interface IExpirationManager
    {
    }
}
