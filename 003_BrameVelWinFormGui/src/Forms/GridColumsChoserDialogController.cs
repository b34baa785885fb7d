using BrameVel.WinFormGui.Controls;

namespace BrameVel.WinFormGui.Forms
{
    /// <summary>
    /// Lists a grid's pickable columns in the chooser dialog and tells the grid when the user
    /// changes which of them are visible.
    /// </summary>
    public class GridColumsChoserDialogController : IController
    {
        private readonly IGridColumsChoserDialogView view;
        private readonly IDataGridViewExView grid;

        public GridColumsChoserDialogController(IGridColumsChoserDialogView view, IDataGridViewExView grid)
        {
            this.view = view;
            this.grid = grid;
            view.Controller = this;
            view.BindSource(grid);
        }

        public IView View
        {
            get { return view; }
        }

        public void FireColumnVisibilityChanged()
        {
            grid.FireColumnVisibilityChanged();
        }
    }
}
