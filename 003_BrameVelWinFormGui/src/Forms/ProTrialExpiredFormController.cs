using BrameVel.WinFormGui.Resources;

namespace BrameVel.WinFormGui.Forms
{
    /// <summary>
    /// Fills the notice shown when the trial or the subscription has expired; Result tells whether
    /// the user chose the Professional edition over the Community one.
    /// </summary>
    public class ProTrialExpiredFormController
    {
        public ProTrialExpiredFormController(IProTrialExpiredFormView view)
        {
            view.LabelTitleText = Strings.ProTrialExpiredForm_Title;
            view.ButtonCommunityText = Strings.ProTrialExpiredForm_ContinueWithCommunity;
            view.ButtonProfessionalText = Strings.ProTrialExpiredForm_GetProfessional;
        }

        public bool Result { get; set; }
    }
}
