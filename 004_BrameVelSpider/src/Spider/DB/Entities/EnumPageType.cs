namespace BrameVel.Spider.DB.Entities
{
    /// <summary>
    /// What a crawled URL turned out to be.
    /// </summary>
    public enum EnumPageType
    {
        Page,
        Html,
        Image,
        Xml,
        Robots,
        Other
    }
}
