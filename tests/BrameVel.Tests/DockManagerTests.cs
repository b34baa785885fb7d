/*
 * Docks WinForms panels into a DockManager and checks where they land. A left and a right dock
 * split the manager vertically between its two panels. A second right dock turns the second panel
 * into tabs that hold the docked panels in order.
 */
using System.Windows.Forms;
using BrameVel.Docking;
using Xunit;

namespace BrameVel.Tests
{
    public class DockManagerTests
    {
        [Fact]
        public void LeftAndRightDockSideBySide()
        {
            using (var dm = new DockManager { Width = 800, Height = 600 })
            {
                var left = new Panel { Text = "left", Width = 200 };
                var right = new Panel { Text = "right", Width = 300 };
                dm.DockForm(left, DockType.Left);
                dm.DockForm(right, DockType.Right);

                Assert.Equal(Orientation.Vertical, dm.Orientation);
                Assert.Same(dm.Panel1, left.Parent);
                Assert.Same(dm.Panel2, right.Parent);
                Assert.Equal(DockStyle.Fill, right.Dock);
                // 500 equals the manager's 800 width less the right panel's 300.
                Assert.Equal(500, dm.SplitterDistance);
            }
        }

        [Fact]
        public void SecondRightDockTurnsPanel2IntoTabs()
        {
            using (var dm = new DockManager { Width = 800, Height = 600 })
            {
                var first = new Panel { Text = "first", Width = 100 };
                var second = new Panel { Text = "second", Width = 100 };
                dm.DockForm(first, DockType.Right);
                dm.DockForm(second, DockType.Right);

                var tabs = Assert.IsType<TabControl>(Assert.Single(dm.Panel2.Controls));
                Assert.Equal(new[] { "first", "second" }, new[] { tabs.TabPages[0].Text, tabs.TabPages[1].Text });
                Assert.Same(tabs.TabPages[1], second.Parent);
                // Assert.Throws matches the exact type, so docking with DockType.Unknown must
                // throw a plain Exception and not a subclass of it.
                Assert.Throws<System.Exception>(() => dm.DockForm(new Panel(), DockType.Unknown));
            }
        }
    }
}
