/*
 * About box contract extending IView. It is filled almost entirely through write-only text and
 * visibility members; FormTitle is the only readable one. The logo is chosen by calling either the
 * community or the professional variant.
 */
namespace BrameVel.WinFormGui.FrameworkForms
{
    public interface IAboutBoxView : Forms.IView
    {
        string FormTitle { get; set; }

        string VersionText { set; }

        string HwSignatureText { set; }

        string CopyrightText { set; }

        string WebSiteText { set; }

        string TbEulaRtf { set; }

        string TbCreditsRtf { set; }
        string EditionText { set; }
        string ProductNameText { set; }
        string ValidUntilText { set; }
        string LicenseeText { set; }
        string SerialNumberText { set; }
        /// <summary>
        /// Label and value visibility are set separately for each field, so hiding one line takes
        /// both setters.
        /// </summary>
        bool LicenseeLabelVisible { set; }
        bool LicenseeTextVisible { set; }
        bool ValidUntilLabelVisible { set; }
        bool ValidUntilTextVisible { set; }
        bool SerialNumberLabelVisible { set; }
        bool SerialNumberTextVisible { set; }

        bool GetProfessionalEditionButtonVisible { set; }
        
        void SetCommunityLogo();
        void SetProfessionalLogo();
    }
}
