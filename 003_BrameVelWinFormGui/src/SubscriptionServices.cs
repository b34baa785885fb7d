/*
 * Declares the color names used by the UI and the contract a paid subscription must meet.
 * DarkOrange and DarkRed share values with Blue and DarkBlue, so a switch cannot list both names
 * of a pair.
 */
using System.Windows.Forms;
using BrameVel.BL;
using BrameVel.WinFormGui.AppServiceReference;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.Resources;

namespace BrameVel.WinFormGui
{
    public enum UIColor
    {
        Transparent,
        Red,
        Blue,
        DarkBlue,
        Gray,
        Green,
        // The Eto GUI shows the dark hues as blue shades, as the legend does.
        Black, DarkOrange = Blue, DarkRed = DarkBlue
    }

    public interface IProPaidSubscription : ICheckCodeManager, IExpirationManager
    {
        Edition Edition { get; set; }
        ProPaidLicensee Licensee { get; set; }
        string LicenseSerialNumber { get; set; }
        bool MailingListSubscription { get; set; }

        bool IsValid();
    }
}
