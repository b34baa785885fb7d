/*
 * License record that combines the BL check-code and expiration contracts with the edition,
 * licensee, serial number and mailing-list opt-in. IsValid gives an overall validity answer.
 */
using BrameVel.WinFormGui.AppServiceReference;

namespace BrameVel.WinFormGui.GuiInterfaces
{
    public interface IProBetaSubscription:BL.ICheckCodeManager, BL.IExpirationManager
    {

        Edition Edition { get; set; }
        Licensee Licensee { get; set; }
        string LicenseSerialNumber { get; set; }

        bool MailingListSubscription { get; set; }

        bool IsValid();
    }
}
