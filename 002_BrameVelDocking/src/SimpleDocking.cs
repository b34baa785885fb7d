/*
 * Docks controls, including forms turned into child controls, into the two panels of a split
 * container. DockForm picks Panel1 or Panel2 from the requested style and from per-panel flags
 * left by earlier calls, so the order of calls decides placement. The first control in a panel is
 * added directly. A second control in the same panel moves the first into a tab page and adds
 * itself as another tab. The splitter is then sized from the docked control's width or height.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BrameVel.Docking
{
    public class DockManager:SplitContainer
	{
        /// <summary>
        /// Set once a panel holds a control. A second plain (non-tabbed) dock into that panel
        /// throws.
        /// </summary>
        private bool panel1assigned;
        private bool panel2assigned;
        private bool temporaryAssigned;
        private Control ctrl1;
        private Control ctrl2;
		private bool isTabbed1;
		private bool isTabbed2;
        /// <summary>
        /// Marks a panel as the fill region, so later Fill or Tabbed requests go to that panel.
        /// </summary>
        private bool isFill1;
        private bool isFill2;
        /// <summary>
        /// Count of controls docked into each panel. A value of one together with an untabbed panel
        /// triggers the switch to tabs.
        /// </summary>
        private int numDocs1;
        private int numDocs2;

		/// <summary>
		/// Tab hosts, created up front and added to a panel only when that panel first needs tabs.
		/// </summary>
		private TabControl tc1;
		private TabControl tc2;



		public DockManager()
		{
			tc1 = new TabControl();
            tc1.Dock = DockStyle.Fill;
			// Tabs sit at the bottom unless a Tabbed dock moves them to the top.
			tc1.Alignment = TabAlignment.Bottom;

			tc2 = new TabControl();
            tc2.Dock = DockStyle.Fill;
			tc2.Alignment = TabAlignment.Bottom;
		}
        public void DockForm(Control ctrl, DockType style)
        {
            // A top-level form cannot be added to another control's collection, so it is made a
            // child first.
            if (ctrl is Form)
            {
                ((Form)ctrl).TopLevel = false;
            }
            // A vertical orientation puts the panels side by side for Left and Right. Fill and
            // Tabbed keep whatever orientation is already set.
            if ((style == DockType.Left) || (style == DockType.Right))
            {
                this.Orientation = Orientation.Vertical;
            }
            if ((style == DockType.Top) || (style == DockType.Bottom))
            {
                this.Orientation = Orientation.Horizontal;
            }
            if ((style == DockType.Left) && (temporaryAssigned == true))
            {
                if (isTabbed1 == true)
                {
                    Panel1.Controls.Remove(tc1);
                    TabControl tc = tc2;
                    tc2 = tc1;
                    tc1 = tc;
                    Panel2.Controls.Add(tc2);
                    Panel1.Controls.Add(ctrl);
                }
                else
                {
                    ctrl2 = ctrl1;
                    ctrl1 = ctrl;

                    Panel1.Controls.Remove(ctrl2);
                    Panel1.Controls.Add(ctrl1);
                    Panel2.Controls.Add(ctrl2);
                }

                panel1assigned = true;
                panel2assigned = true;
                isFill1 = false;
                isFill2 = true;
                temporaryAssigned = false;
            }
            else if ((style == DockType.Left) || (style == DockType.Top) ||
                (((style == DockType.Fill) || (style == DockType.Tabbed)) &&
                ((isFill1 == true) ||
                ((panel1assigned == false) && (panel2assigned == false)) ||
                ((panel1assigned == false) && (panel2assigned == true) && (isFill2 == false))))
                )
            {
                // A Fill into an empty container hides Panel2 and pushes the splitter to the full
                // width, so Panel1 covers everything.
                if ((style == DockType.Fill) && (panel1assigned == false) &&
                    (panel2assigned == false))
                {
                    Panel2.Hide();
                    SplitterDistance = this.Width;
                }
                else if (style == DockType.Left)
                {
                    // The splitter distance is Panel1's size, so the docked control keeps its own
                    // width or height.
                    SplitterDistance = ctrl.Width;
                }
                else if (style == DockType.Top)
                {
                    SplitterDistance = ctrl.Height;
                }
                if (isTabbed1 == false)
                {
                    // Example: DockForm(a, Left) adds a directly and sets numDocs1 to 1.
                    // DockForm(b, Left) then moves a into a tab page in tc1 and, because numDocs1
                    // is greater than 0, adds b as a second tab, giving numDocs1 = 2.
                    if (numDocs1 == 1)
                    {
                        Panel1.Controls.Remove(ctrl1);
                        Panel1.Controls.Add(tc1);
                        TabPage tabPage = new TabPage();
                        tabPage.Text = ctrl1.Text;
                        tabPage.Controls.Add(ctrl1);
                        tc1.Controls.Add(tabPage);
                        isTabbed1 = true;
                        // ctrl1 is cleared here and reassigned to the new control below.
                        ctrl1 = null;
                    }
                }
                if ((style == DockType.Tabbed) || (numDocs1 > 0))
                {
                    if (isTabbed1 == false)
                    {
                        Panel1.Controls.Add(tc1);
                    }
                    TabPage tabPage = new TabPage();
                    tabPage.Text = ctrl.Text;
                    tabPage.Controls.Add(ctrl);
                    tc1.Controls.Add(tabPage);
                    isTabbed1 = true;
                }
                else
                {
                    if (panel1assigned == true)
                    {
                        throw (new Exception("Panel1 already assigned"));
                    }
                    Panel1.Controls.Add(ctrl);
                }
                if ((style == DockType.Fill) || (style == DockType.Tabbed))
                {
                    isFill1 = true;
                }
                if (style == DockType.Tabbed)
                {
                    tc1.Alignment = TabAlignment.Top;
                }
                panel1assigned = true;
                numDocs1++;
                ctrl1 = ctrl;
            }
            else if ((style == DockType.Right) || (style == DockType.Bottom) ||
                (((style == DockType.Fill) || (style == DockType.Tabbed)) &&
                ((isFill2 == true) || (panel1assigned == true)))
                )
            {
                // Shown in case an earlier Fill into an empty container hid it.
                Panel2.Show();
                if (style == DockType.Right)
                {
                    // Panel2 gets the control's width. With a container width of 800 and a control
                    // width of 200, the splitter sits at 600.
                    SplitterDistance = this.Width - ctrl.Width;
                }
                else if (style == DockType.Bottom)
                {
                    SplitterDistance = this.Height - ctrl.Height;
                }
                // The same single-to-tabbed conversion as for Panel1, applied to ctrl2 and tc2.
                if (isTabbed2 == false)
                {
                    if (numDocs2 == 1)
                    {
                        Panel2.Controls.Remove(ctrl2);
                        Panel2.Controls.Add(tc2);
                        TabPage tabPage = new TabPage();
                        tabPage.Text = ctrl2.Text;
                        tabPage.Controls.Add(ctrl2);
                        tc2.Controls.Add(tabPage);
                        isTabbed2 = true;
                        ctrl2 = null;
                    }
                }
                    if ((style == DockType.Tabbed) || (numDocs2 > 0))
                    {
                        if (isTabbed2 == false)
                        {
                            Panel2.Controls.Add(tc2);
                        }
                        TabPage tabPage = new TabPage();
                        tabPage.Text = ctrl.Text;
                        tabPage.Controls.Add(ctrl);
                        tc2.Controls.Add(tabPage);
                        isTabbed2 = true;
                    }
                    else
                    {
                        if (panel2assigned == true)
                        {
                            throw (new Exception("Panel2 already assigned"));
                        }
                        Panel2.Controls.Add(ctrl);
                    }
                    if ((style == DockType.Fill) || (style == DockType.Tabbed))
                {
                    isFill2 = true;
                }
                if (style == DockType.Tabbed)
                {
                    tc2.Alignment = TabAlignment.Top;
                }
                panel2assigned = true;
                numDocs2++;
                ctrl2 = ctrl;
            }
            else if (((style == DockType.Fill) || (style == DockType.Tabbed)) &&
                (panel1assigned == false) && (panel2assigned == false))
            {
                if (style == DockType.Fill)
                {
                    Panel1.Controls.Add(ctrl);
                    ctrl1 = ctrl;
                    isFill1 = true;
                    temporaryAssigned = true;
                }
                else if (style == DockType.Tabbed)
                {
                    if (isTabbed1 == false)
                    {
                        Panel1.Controls.Add(tc1);
                    }
                    
                        TabPage tabPage = new TabPage();
                        tabPage.Text = ctrl.Text;
                        tabPage.Controls.Add(ctrl);
                        tc1.Controls.Add(tabPage);
                        isTabbed1 = true;
                        ctrl1 = ctrl;
                    isFill1 = true;
                    temporaryAssigned = true;
                }
            }
            else
            {
                // Fill and Tabbed always match one of the earlier branches, so Unknown, or any
                // value outside the enum, ends here with the current state in the message.
                throw(new Exception(String.Format("style:{0} panel1assigned:{1} panel2assigned:{2} temporaryAssigned:{3}", style.ToString(), panel1assigned.ToString(), panel2assigned.ToString(), temporaryAssigned.ToString())));
            }
            // Makes the control fill whichever panel or tab page now holds it.
            ctrl.Dock = DockStyle.Fill;

            // An embedded form stays invisible until shown.
            if (ctrl is Form)
            {
                ((Form)ctrl).Show();
            }


        }
    }
    /// <summary>
    /// Placement requests for DockForm. Unknown matches no branch there and causes an exception.
    /// </summary>
    public enum DockType
    {
        Unknown,
        Left,
        Right,
        Top,
        Bottom,
        Fill,
        Tabbed
    }
}
