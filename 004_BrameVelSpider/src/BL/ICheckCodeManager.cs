namespace BrameVel.BL
{
    /// <summary>
    /// A subscription whose activation code is checked (the subscription interfaces of the program
    /// declare the checks).
    /// </summary>
    public interface ICheckCodeManager
    {
    }
}
