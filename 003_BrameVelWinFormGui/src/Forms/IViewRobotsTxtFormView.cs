/*
 * Robots.txt tab contract. A list of IRobotsTxt is bound to a grid, and GetItemAt maps a row index
 * back to its item. Write-only text members fill the editor, its highlighting, and the authority,
 * fetch date and status code boxes.
 */
using BrameVel.Spider;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Controls.DataGridViewExStuff;
using System.Collections.Generic;

namespace BrameVel.WinFormGui.Forms
{
    public interface IViewRobotsTxtFormView : ITabFormView, IView, GuiInterfaces.ICloseView
    {
        void BindData(List<IRobotsTxt> botList);
        IRobotsTxt GetItemAt(int rowIndex);

        string TextEditorText { set; }
        string TextEditorSetHighlighting { set; }
        string TextBoxAuthorityText { set; }
        string TextBoxFetchDateText { set; }
        string TextBoxStatusCodeText { set; }
    }
}
