using System;
using System.Windows.Forms;
using System.Drawing;

namespace BrameVel.WinFormGui.Controls {
    /// <summary>
    /// Text box that stretches to fill whatever width the other items leave on a horizontal
    /// ToolStrip.
    /// </summary>
    public class ToolStripSpringTextBox : ToolStripTextBox {
        public override System.Drawing.Size GetPreferredSize(System.Drawing.Size constrainingSize) {
            // Use the default size if the item is on the overflow menu
            // or is on a vertical ToolStrip.

            if (IsOnOverflow || Owner.Orientation == Orientation.Vertical) {
                return DefaultSize;
            }
            
            // Declare a variable to store the total available width as 
            // it is calculated, starting with the display width of the 
            // owning ToolStrip.
            
            Int32 availableWidth = Owner.DisplayRectangle.Width;
            
            // Subtract the width of the overflow button if it is displayed. 
            
            if (Owner.OverflowButton.Visible) {
                availableWidth = availableWidth - Owner.OverflowButton.Width - Owner.OverflowButton.Margin.Horizontal;
            }

            // Declare a variable that maintains a count of ToolStripSpringTextBox items currently displayed in the owning 
            // ToolStrip. 
            
            Int32 springLabels = 0;

            // Subtract the width of the items currently displayed 
            // at normal width.

            foreach (ToolStripItem item in Owner.Items) {
                // Ignore items on the overflow menu.

                if (!item.IsOnOverflow) {
                    if (item is ToolStripSpringTextBox) {
                        // For ToolStripSpringTextBox items, increment the count and 
                        // subtract the margin width from the available width. 
                        
                        springLabels++;
                        // Counts the spring boxes found; only their margins are taken from the
                        // width.
                        availableWidth -= item.Margin.Horizontal;
                    } else {
                        // For all other items, subtract the full width from the available width. 
                        availableWidth = availableWidth - item.Width - item.Margin.Horizontal;
                    }
                }
            }
            
            // If there are multiple ToolStripTextBox items displayed, divide the available width by the 
            // number of ToolStripSpringTextBox items displayed in the owning ToolStrip. 
            
            if (springLabels > 1) {
                // Integer division, so any remainder pixels stay unused.
                availableWidth = availableWidth / springLabels;
            }
            
            // If the available width is less than the default width, use the
            // default width, forcing one or more items onto the overflow menu.
            
            if (availableWidth < DefaultSize.Width) {
                availableWidth = DefaultSize.Width;
            }
            
            // Retrieve the preferred size from the base class, but change the
            // width to the calculated width.
            
            Size size = base.GetPreferredSize(constrainingSize);
            size.Width = availableWidth;
            return size;
        }
    }
}
