/*
 * Lists groups of menu items, from the language switcher through File to Help.
 */
namespace BrameVel.EtoFormGui.ObjectModel
{
    public enum EnumMenuitemsGroup
    {
        LanguageSwitcher,
        File,
        Edit,
        Crawl,
        Views,
        SiteAnalysis,
        Sitemaps,
        RobotsTxt,
        Screenshots,
        Tools,
        Help
    }
}
