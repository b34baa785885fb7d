using BrameVel.Spider.DB.Entities;

namespace BrameVel.WinFormGui.Tools
{
    /// <summary>
    /// Passes the selected page to the window's validation panel and its show-in requests on to
    /// the tab.
    /// </summary>
    public class ValidationWindowController : PageToolWindowController
    {
        private readonly IValidationWindowView view;

        public ValidationWindowController(IValidationWindowView view) : base(view)
        {
            this.view = view;
            var panel = view.GetValidationPanelView().Controller;
            panel.ShowInCode += (sender, e) => RaiseShowInCode(e.Item);
            panel.ShowInDom += (sender, e) => RaiseShowInDom(e.Item);
        }

        protected override bool IsToolVisible()
        {
            return view.IsToolVisible();
        }

        protected override void Show(CrawledPage page)
        {
            view.SetValidationPanelContent(PageHolder);
        }
    }
}
