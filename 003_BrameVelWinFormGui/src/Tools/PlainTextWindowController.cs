using BrameVel.BL.Filters;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.WinFormGui.Tools
{
    /// <summary>
    /// Shows the text of the selected page with its letter, word and sentence counts.
    /// </summary>
    public class PlainTextWindowController : PageToolWindowController
    {
        private readonly IPlainTextWindowView view;
        private readonly PageContentsBuffer buffer = new PageContentsBuffer(1);
        private ReadabilityItem item;

        public PlainTextWindowController(IPlainTextWindowView view) : base(view)
        {
            this.view = view;
        }

        /// <summary>
        /// The readability tab passes the counts it computed on its chosen part of the page; other
        /// tabs pass null and the whole text is counted.
        /// </summary>
        public void SetContent(PageHolder pageHolder, ReadabilityItem item)
        {
            this.item = item;
            SetContent(pageHolder);
        }

        protected override bool IsToolVisible()
        {
            return view.IsToolVisible();
        }

        protected override void Show(CrawledPage page)
        {
            if (page == null)
            {
                view.DisplayPlainText(null, string.Empty);
                view.ClearUICounters();
                return;
            }

            string text = buffer.GetText(page) ?? string.Empty;
            view.DisplayPlainText(page.Url, text);

            var counts = item ?? ReadabilityItem.FromText(text, null);
            view.DisplayUICounters(counts.Letters, counts.Words, counts.Sentences);
        }
    }
}
