/*
 * Text of a trial-expired form. Heading and Message can be read back; the label and button
 * captions are write-only.
 */
namespace BrameVel.WinFormGui.Forms
{
    public interface IProTrialExpiredFormView
    {
        string Heading { get; set; }

        string Message { get; set; }

        string LabelTitleText { set; }

        string ButtonCommunityText { set; }

        string ButtonProfessionalText { set; }
    }
}
