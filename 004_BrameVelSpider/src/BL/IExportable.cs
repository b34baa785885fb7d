using BrameVel.Spider.DB.Entities;

namespace BrameVel.BL
{
    /// <summary>
    /// A view's logic whose rows can be exported; ExportableMixin names the exported files.
    /// </summary>
    public interface IExportable
    {
    }

    public static class ExportableMixin
    {
        /// <summary>
        /// The report's name followed by the crawled site's domain, e.g. "Tabular view
        /// example.com"; just the report's name without a session.
        /// </summary>
        public static string CalculateExportName(this IExportable exportable, string reportName, CrawlingSession session)
        {
            return session == null || string.IsNullOrEmpty(session.Domain) ? reportName : reportName + " " + session.Domain;
        }
    }
}
