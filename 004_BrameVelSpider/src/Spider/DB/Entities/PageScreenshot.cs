namespace BrameVel.Spider.DB.Entities
{
    /// <summary>
    /// A screenshot of a crawled page, as IScreenshotWindowView names it; nothing takes
    /// screenshots in this program, so it holds nothing yet.
    /// </summary>
    public class PageScreenshot
    {
    }
}
