namespace BrameVel.BL.Mozscape
{
    /// <summary>
    /// Reports that a URL-metrics request has finished (or was stopped); its rows are in the
    /// dictionary the request was given.
    /// </summary>
    public class UrlMetricsResponse
    {
    }
}
