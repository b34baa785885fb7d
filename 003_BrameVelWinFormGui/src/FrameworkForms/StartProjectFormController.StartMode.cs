namespace BrameVel.WinFormGui.FrameworkForms
{
    public partial class StartProjectFormController
    {
        /// <summary>
        /// How the project dialog starts: at program start (create or open), for a new or an
        /// existing project, or on the user's request.
        /// </summary>
        public enum StartMode
        {
            StartCreateOrOpen,
            NewStart,
            CustomStart,
            NewProject,
            LoadProject
        }
    }
}
