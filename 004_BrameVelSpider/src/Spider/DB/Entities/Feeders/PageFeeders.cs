namespace BrameVel.Spider.DB.Entities
{
    // Marks of a tab's controller: each names a tool window the tab feeds with its selected page
    // (through IPageSelector), so the tab's tool set offers that window.

    public interface IPagePropertiesFeeder { }

    public interface IPageHtmlFeeder { }

    public interface IPageDomFeeder { }

    public interface IPageShotViewer { }

    public interface IPlainTextViewer { }

    public interface IPageSingleSerpPreviewFeeder { }

    public interface IPageLinksFeeder { }

    public interface IPageImgsFeeder { }

    public interface ILangDirectivesFeeder { }

    public interface IPageAssetsFeeder { }

    public interface IHeadingsFeeder { }

    public interface IValidationOwner { }

    public interface IViewStateOwner { }
}
