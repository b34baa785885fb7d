namespace BrameVel.WinFormGui.ObjectModel
{
    public partial class TheApp
    {
        /// <summary>
        /// The data of the sessions the open tabs show, computed once per session.
        /// </summary>
        public SessionDataPool SessionDataPool { get; } = new SessionDataPool();

        public SessionDeletionHelper SessionDeletionHelper { get; } = new SessionDeletionHelper();
    }
}
