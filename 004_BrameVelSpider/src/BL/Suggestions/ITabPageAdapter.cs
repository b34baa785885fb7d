namespace BrameVel.BL
{
    /// <summary>
    /// The tab of a report, whatever GUI shows it: its title, and the tag that ties it to the report.
    /// </summary>
    public interface ITabPageAdapter
    {
        object Tag { get; set; }

        string Text { get; }
    }
}
