/*
 * Screenshot scopes, with Unknown as the zero default.
 */
namespace BrameVel.WinFormGui.Forms
{
    public enum ScreenshotGroup
    {
        Unknown,
        Domain,
        Authority,
        Page,
        Session,
        AllHomePages,
        SingleUrl
    }
}
