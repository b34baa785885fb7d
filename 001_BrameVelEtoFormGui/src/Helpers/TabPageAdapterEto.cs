/*
 * Exposes a CustomTabPage through ITabPageAdapter: Tag reads and writes the tab's own Tag, Text is
 * the read-only TabTitle, and Tab returns the wrapped page.
 */
using BrameVel.BL;
using BrameVel.EtoFormGui.Controls;

namespace BrameVel.EtoFormGui.Helpers
{
    public class TabPageAdapterEto : ITabPageAdapter
    {
        CustomTabPage tabPage;
        public TabPageAdapterEto(CustomTabPage tabPage)
        {
            this.tabPage = tabPage;
        }

        public object Tag { get { return this.tabPage.Tag; } set { this.tabPage.Tag = value; } }
        public string Text { get { return this.tabPage.TabTitle; } }

        public CustomTabPage Tab { get { return this.tabPage; } }
    }
}
