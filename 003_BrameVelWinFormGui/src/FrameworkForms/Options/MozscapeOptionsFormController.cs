namespace BrameVel.WinFormGui.FrameworkForms.Options
{
    /// <summary>
    /// The Moz options page: its credentials panel and that panel's controller do the work.
    /// </summary>
    public class MozscapeOptionsFormController
    {
        private readonly IMozscapeOptionsFormView view;

        public MozscapeOptionsFormController(IMozscapeOptionsFormView view)
        {
            this.view = view;
        }
    }
}
