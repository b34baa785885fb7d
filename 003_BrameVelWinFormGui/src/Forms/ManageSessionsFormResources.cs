namespace BrameVel.WinFormGui.Forms
{
    /// <summary>
    /// Holds the texts of the Eto session manager (ManageSessionsFormView), which reads them
    /// with ComponentResourceManager(typeof(ManageSessionsForm)), in ManageSessionsForm.restext.
    /// </summary>
    internal class ManageSessionsForm { }
}
