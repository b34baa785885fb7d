/*
 * Turns selection in a grid into PageNodeSelected events that carry the crawled page for the
 * chosen row. The grid's rows are objects of type T, and funcTransform maps one to a CrawledPage.
 * On Mac, non-right clicks on a cell raise the event too.
 */
using System;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.Spider.Folder;
using BrameVel.WinFormGui.Controls.DataGridViewExStuff;
using BrameVel.EtoFormGui.Controls.DataGridViewEx;
using BrameVel.Spider.Events;
using Eto.Forms;

namespace BrameVel.EtoFormGui.Helpers
{
    public class GridPageSelector<T> : IPageSelector where T : class
    {
        public event EventHandler<CrawledPageEventArgs> PageNodeSelected;

        protected DataGridViewExView grid;
        protected Func<T, CrawledPage> funcTransform;

        /// <summary>
        /// Subscribes to the grid immediately; nothing in this class ever unsubscribes.
        /// </summary>
        public GridPageSelector(DataGridViewExView grid, Func<T, CrawledPage> funcTransform, bool isMac)
        {
            this.grid = grid;
            this.funcTransform = funcTransform;

            grid.SelectionChanged += grid_SelectionChanged;

            if (isMac)
                grid.CellClick += this.grid_CellClick;
        }

        private void grid_SelectionChanged(object sender, EventArgs e)
        {
            this.SelectionChanged(sender);
        }

        private void grid_CellClick(object sender, GridCellMouseEventArgs e)
        {
            if (e.Buttons == Eto.Forms.MouseButtons.Alternate)
            {
                return; // right click
            }
            this.SelectionChanged(sender);
        }

        private void SelectionChanged(object sender)
        {
            var page = this.GetSelectedPage();
            // The sender passed on is the grid that raised the event, not this selector, and the
            // args get null as their second argument.
            this.OnPageNodeSelected(sender, new CrawledPageEventArgs(page, null));
        }

        public void OnPageNodeSelected(object sender, CrawledPageEventArgs e)
        {
            if (this.PageNodeSelected != null)
            {
                this.PageNodeSelected(sender, e);
            }
        }

        public virtual CrawledPage GetSelectedPage()
        {
            // A SelectedItem that is absent or not a T becomes null, and that null is passed to
            // funcTransform, which must accept it.
            var row = grid.SelectedItem as T;
            return this.funcTransform(row);
        }
    }
}
