/*
 * A drop-down-only combo box that owner-draws each item as two text columns split by a thin
 * vertical line. It widens its drop-down to fit the widest item added. AddItem tracks the widest
 * first column so that every row puts its divider and second column at the same offset, and
 * ClearItems resets that width and the drop-down size. WndProc moves the drop-down list below the
 * control, shifted by the chosen horizontal alignment.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace BrameVel.WinFormGui.Controls
{
    public class MultiColumnComboBox : ComboBox
    {
        #region Dll imports

        /// <summary>
        /// This message arrives before the drop-down list box draws, with the list box handle in
        /// lParam; SWP_NOSIZE makes SetWindowPos ignore cx and cy.
        /// </summary>
        private const uint WM_CTLCOLORLISTBOX = 0x0134;
        private const int SWP_NOSIZE = 0x0001;

        [DllImport("user32.dll")]
        private static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter,
           int X, int Y, int cx, int cy, uint uFlags);

        #endregion

        /// <summary>
        /// Widest first-column width added since the last clear, and 0 with no items.
        /// </summary>
        private int firstColumnWidth;

        public MultiColumnComboBox()
        {
            this.DrawMode = DrawMode.OwnerDrawFixed;
            this.DisplayMember = "Column1";
            firstColumnWidth = 0;
            this.DropDownWidth = this.Width;
            this.DropDownStyle = ComboBoxStyle.DropDownList;
        }

        public void ClearItems()
        {
            this.Items.Clear();
            this.firstColumnWidth = 0;
            this.DropDownWidth = this.Width;
            this.DropDownHeight = 150;
        }

        public void AddItem(int col1Width, int col2Width, ComboBoxItem item)
        {
            if (col1Width > firstColumnWidth)
            {
                firstColumnWidth = col1Width;
            }

            this.Items.Add(item);

            // Example: col1Width 100 and col2Width 80 give 241; a 200-wide drop-down grows to 241.
            // Its width only grows, until ClearItems.
            int itemWidth = col1Width + col2Width + 70 - 9;

            if (itemWidth > this.DropDownWidth)
                this.DropDownWidth = itemWidth;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // Index is -1 when there is no item to draw, and Items[-1] would throw.
            if (e.Index == -1)
                return;

            base.OnDrawItem(e);
            e.DrawBackground();

            ComboBoxItem item = this.Items[e.Index] as ComboBoxItem;
            int x = e.Bounds.Location.X;
            int y1 = e.Bounds.Location.Y;
            int y2 = y1 + e.Bounds.Height;
            
            TextRenderer.DrawText(e.Graphics, item.Column1, e.Font, new Point(x, y1), e.ForeColor);
            // Example: with firstColumnWidth 120 the divider is drawn at x 125 and the second
            // column starts at x 130 in every row.
            e.Graphics.DrawLine(SystemPens.ButtonFace, firstColumnWidth + 5, y1, firstColumnWidth + 5, y2);
            TextRenderer.DrawText(e.Graphics, item.Column2, e.Font, new Point(firstColumnWidth + 10, y1), e.ForeColor, TextFormatFlags.Default);

            e.DrawFocusRectangle();
        }

        protected override void WndProc(ref Message m)
        {
            //this code fixes dropdown position
            if (m.Msg == WM_CTLCOLORLISTBOX)
            {
                // Screen point at the bottom-left corner of the control, where a left-aligned list
                // starts.
                Point origin = this.PointToScreen(new Point(0, this.Height));
                
                int x = origin.X;
                // Example: control width 100 and drop-down width 240 move the list 70 pixels left
                // when centered, or 140 pixels left when right-aligned.
                if (DropDownHorizontalAlignment == DropDownAlignment.Center)
                    x = x - (this.DropDownWidth - this.Width) / 2;
                else if (DropDownHorizontalAlignment == DropDownAlignment.Right)
                    x = x - (this.DropDownWidth - this.Width);

                int y = origin.Y;   

                SetWindowPos(m.LParam, IntPtr.Zero, x, y, 0, 0, SWP_NOSIZE);
            }

            base.WndProc(ref m);
        }

        public DropDownAlignment DropDownHorizontalAlignment { get; set; }

        public enum DropDownAlignment
        {
            Left = 0, Center = 1, Right = 2
        }

        public class ComboBoxItem
        {
            public string Column1 { get; set; }
            public string Column2 { get; set; }
            public object Tag { get; set; }
        }
    }
}
