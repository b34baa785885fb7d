/*
 * Issue severities from Unknown 0 to ImATeapot 6. Information equals Info, 3, and Normal equals
 * OK, 4.
 */
namespace BrameVel.WinFormGui.Helpers
{
    public enum IssueType
    {
        Unknown,
        Error,
        Warning,
        Info,
        OK,
        NonCrawlable,
        ImATeapot,
        Information = Info,
        Normal = OK
    }
}
