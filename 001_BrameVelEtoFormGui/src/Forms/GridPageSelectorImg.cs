/*
 * Resolves the crawled page for the grid's selected image row, using either a destination
 * transform held here or the base selector, which receives the source transform, depending on
 * UseDestination.
 */
using BrameVel.BL.Descriptors;
using BrameVel.EtoFormGui.Helpers;
using System;
using BrameVel.Spider.DB.Entities;
using BrameVel.EtoFormGui.Controls.DataGridViewEx;

namespace BrameVel.EtoFormGui.Forms
{
    public class GridPageSelectorImg : GridPageSelector<ImgDescriptor>
    {
        private Func<BrameVel.BL.Descriptors.ImgDescriptor, CrawledPage> funcTransformDst;
        public GridPageSelectorImg(DataGridViewExView grid, Func<ImgDescriptor, CrawledPage> funcTransformSrc, bool isMac, Func<BrameVel.BL.Descriptors.ImgDescriptor, BrameVel.Spider.DB.Entities.CrawledPage> funcTransformDst) : base(grid, funcTransformSrc, isMac)
        {
            this.funcTransformDst = funcTransformDst;
        }
        /// <summary>
        /// Defaults to false, so the base lookup applies until a caller sets this.
        /// </summary>
        public bool UseDestination { get; set; }
        public override BrameVel.Spider.DB.Entities.CrawledPage GetSelectedPage()
        {
            if (this.UseDestination)
            {
                // The cast yields null when nothing is selected or the item is not an
                // ImgDescriptor, and that null is passed to the destination function unchanged.
                var l=grid.SelectedItem as ImgDescriptor;
                return funcTransformDst.Invoke(l);
            }
            else
            {
                return base.GetSelectedPage();
            }
        }
    }
}
