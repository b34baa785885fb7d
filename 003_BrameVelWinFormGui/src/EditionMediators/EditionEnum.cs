using BrameVel.WinFormGui.AppServiceReference;

namespace BrameVel.WinFormGui.EditionMediators
{
    /// <summary>
    /// The editions that IEditionMediator.EditionEnum is compared with.
    /// </summary>
    public static class EditionEnum
    {
        public static Edition Free
        {
            get { return Edition.Free; }
        }
    }
}
