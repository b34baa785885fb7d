using System;
using BrameVel.BL.Descriptors;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Helpers;

namespace BrameVel.WinFormGui.Forms
{
    public class GridPageSelectorImg : GridPageSelector<ImgDescriptor>
    {
        private readonly Func<ImgDescriptor, CrawledPage> funcTransformDst;
        public GridPageSelectorImg(System.Windows.Forms.DataGridView grid, Func<ImgDescriptor, CrawledPage> funcTransformSrc, Func<ImgDescriptor, CrawledPage> funcTransformDst) : base(grid, funcTransformSrc)
        {
            this.funcTransformDst = funcTransformDst;
        }
        public bool UseDestination { get; set; }
        public override CrawledPage GetSelectedPage()
        {
            if (UseDestination)
            {
                ImgDescriptor dsc = GridToolsHelper.GetCurrentRowItem<ImgDescriptor>(grid);
                return funcTransformDst(dsc);
            }
            return base.GetSelectedPage();
        }
    }
}
