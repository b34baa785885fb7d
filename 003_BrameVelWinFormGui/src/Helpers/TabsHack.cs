/*
 * Adds per-tab close boxes and a right-click close menu to the docking panel's document tab strip
 * by reaching into non-public members of the docking library through reflection. The constructor
 * resolves the TabStripControl property and the HitTest method up front, then builds the
 * three-item menu and keeps its texts in step with the app language. DecorateTabStrip must run
 * whenever the document pane may have changed, and it rehooks mouse events on the current strip.
 * Mouse moves switch document icons between passive, active and restored states, and mouse-ups
 * either open the menu or close a tab.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using StructureMap;
using BrameVel.WinFormGui.CustomControls;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Resources;
using WeifenLuo.WinFormsUI.Docking;

namespace BrameVel.WinFormGui.Helpers
{
	internal class TabsHack
	{
		/// <summary>
		/// Strip whose mouse events are currently hooked; it is replaced under tscLocker by
		/// DecorateTabStrip and read without the lock by the handlers.
		/// </summary>
		private DockPaneStripBase tsc;
		private readonly object tscLocker = new object();
		private PropertyInfo piTsc;
		private MethodInfo miHT;
		/// <summary>
		/// Tab index under the cursor at the last mouse move, or -1 after the cursor left the
		/// strip; it tells the next move whether icons may need restoring.
		/// </summary>
		private volatile int prevTabIdx = -1;
		/// <summary>
		/// Filled from the runtime type of tsc on the first close-box lookup and reused afterwards.
		/// </summary>
		private MethodInfo miGetTabRectangle;
		private ContextMenuStrip contextMenuTabs;
		private ToolStripMenuItem miCloseTab;
		private ToolStripMenuItem miCloseAllButThisTab;
		private ToolStripMenuItem miCloseAllTab;
		private Form owner;
		private DockPanel dockPanel;

		public TabsHack(Form owner, DockPanel dockPanel, IContainer container)
		{
			this.owner = owner;
			this.dockPanel = dockPanel;

			// Both non-public members are resolved once here; if either is absent the constructor
			// throws, so no TabsHack exists without them.
			piTsc = typeof(DockPane).GetProperty("TabStripControl", BindingFlags.Instance | BindingFlags.NonPublic);
			if (piTsc == null)
			{
				throw new ApplicationException("Note for the developer: check for proper tab context menu working after updating docking library");
			}

			// The empty Type array selects the parameterless HitTest overload; its result is
			// treated in this class as a tab index, with -1 meaning no tab.
			miHT = typeof(DockPaneStripBase).GetMethod("HitTest", BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { }, null);
			if (miHT == null)
			{
				throw new ApplicationException("Note for the developer: check for proper tab context menu working after updating docking library");
			}

			contextMenuTabs = new ContextMenuStrip(container);
			miCloseTab = new ToolStripMenuItem();
			miCloseAllButThisTab = new ToolStripMenuItem();
			miCloseAllTab = new ToolStripMenuItem();
			miCloseTab.AutoSize = true;
			miCloseAllButThisTab.AutoSize = true;
			miCloseAllTab.AutoSize = true;
			contextMenuTabs.SuspendLayout();
			contextMenuTabs.Items.AddRange(new ToolStripItem[] { miCloseTab, miCloseAllButThisTab, miCloseAllTab });
			this.miCloseTab.Click += new System.EventHandler(miCloseTab_Click);
			this.miCloseAllButThisTab.Click += new System.EventHandler(miCloseAllButThisTab_Click);
			this.miCloseAllTab.Click += new System.EventHandler(miCloseAllTab_Click);
			// Sets the initial texts; the handler below repeats this whenever the app language
			// changes.
			RefreshMenuLanguage();
			contextMenuTabs.ResumeLayout(false);

			TheApp.Instance.LanguageChanged += (sender, e) => RefreshMenuLanguage();

		}

		private void RefreshMenuLanguage()
		{
			contextMenuTabs.SuspendLayout();
			miCloseTab.Text = Strings.Tabs_CloseTab;
			miCloseAllButThisTab.Text = Strings.Tabs_CloseAllButThisTab;
			miCloseAllTab.Text = Strings.Tabs_CloseAllTab;
			contextMenuTabs.ResumeLayout();
		}

		/// <summary>
		/// Unhooks the previous strip before hooking the current one, so repeated calls (one per
		/// created document) never attach the handlers twice. With no document pane, tsc becomes
		/// null and nothing is hooked.
		/// </summary>
		internal void DecorateTabStrip()
		{
			lock (tscLocker)
			{
				if (tsc != null)
				{
					tsc.MouseUp -= tsc_MouseUp;
					tsc.MouseMove -= tsc_MouseMove;
					tsc.MouseLeave -= tsc_MouseLeave;
				}
				tsc = GetTabsStrip();
				if (tsc != null)
				{
					tsc.MouseUp += tsc_MouseUp;
					tsc.MouseMove += tsc_MouseMove;
					tsc.MouseLeave += tsc_MouseLeave;
				}
			}
		}
		private DockPaneStripBase GetTabsStrip()
		{
			// Only the first pane in Document state is considered.
			var documentPane = dockPanel.Panes.FirstOrDefault(x => x.DockState == DockState.Document);
			if (documentPane == null)
			{
				return null;
			}
			return (DockPaneStripBase)piTsc.GetValue(documentPane, null);
		}

		/// <summary>
		/// For a hover over tab 2 of four, inside its close box: documents 0, 1 and 3 get
		/// RestoreIcon, tab 2 gets the active closure icon, and the strip repaints only if some
		/// returned icon differs by reference from the one it replaced. The hit-test index is used
		/// directly as a position in DocumentsToArray.
		/// </summary>
		private void tsc_MouseMove(object sender, MouseEventArgs e)
		{
			bool mustRefresh = false;
			int tabIdx = (int)miHT.Invoke(tsc, new object[] { });
			// A -1 here means the last move or leave left no altered icon, so the restore sweep is
			// skipped.
			if (prevTabIdx != -1)
			{
				var tabs = dockPanel.DocumentsToArray();
				for (int idx = 0; idx < tabs.Length; ++idx)
				{
					if (idx != tabIdx)
					{
						if (tabs[idx] is MyDockableDoc doc)
						{
							var prevIcon = doc.Icon;
							var icon = doc.RestoreIcon();
							mustRefresh |= (icon != prevIcon);
						}
					}
				}
			}
			prevTabIdx = tabIdx;
			if (tabIdx != -1)
			{
				if (GetTabDoc(tabIdx) is MyDockableDoc doc)
				{
					var prevIcon = doc.Icon;
					Icon icon;
					var rec = GetTabXRect(tabIdx);
					if (IsInRect(e.Location, rec))
					{
						icon = doc.SetClosureActiveIcon();
					}
					else
					{
						icon = doc.SetClosurePassiveIcon();
					}
					mustRefresh |= (icon != prevIcon);
				}
			}

			if (mustRefresh)
			{
				tsc.Refresh();
			}
		}

		/// <summary>
		/// Edges are inclusive, so a 13-pixel side covers 14 pixel columns and rows.
		/// </summary>
		private bool IsInRect(Point point, Rectangle xRec)
		{
			return point.X >= xRec.X &&
					point.X <= xRec.X + xRec.Width &&
					point.Y >= xRec.Y &&
					point.Y <= xRec.Y + xRec.Height;
		}
		/// <summary>
		/// A tab at (100, 0) yields a close box spanning X 110 to 123 and Y 4 to 17 once IsInRect's
		/// inclusive edges apply.
		/// </summary>
		private Rectangle GetTabXRect(Rectangle tabRec)
		{
			const int XDelta = 10;
			const int YDelta = 4;
			const int Side = 13;
			return new Rectangle(tabRec.X + XDelta, tabRec.Y + YDelta, Side, Side);
		}

		/// <summary>
		/// Restores only the last hovered document's icon and repaints, then resets prevTabIdx so
		/// the next move skips the restore sweep.
		/// </summary>
		private void tsc_MouseLeave(object sender, EventArgs e)
		{
			if (prevTabIdx != -1)
			{
				if (GetTabDoc(prevTabIdx) is MyDockableDoc doc)
				{
					doc.RestoreIcon();
					tsc.Refresh();
				}
			}
			prevTabIdx = -1;
		}

		private void tsc_MouseUp(object sender, MouseEventArgs e)
		{
			// Other buttons, and clicks outside any tab, are ignored.
			if (e.Button != MouseButtons.Right && e.Button != MouseButtons.Left)
			{
				return;
			}
			int idx = (int)miHT.Invoke(tsc, new object[] { });
			if (idx == -1)
			{
				return;
			}
			if (e.Button == MouseButtons.Right)
			{
				// Close needs an active document; the two bulk items need more than one open
				// document.
				miCloseTab.Enabled = dockPanel.ActiveDocument != null;
				miCloseAllTab.Enabled = miCloseAllButThisTab.Enabled = dockPanel.DocumentsCount > 1;
				contextMenuTabs.Show(tsc, new Point(e.X, e.Y));
			}
			if (e.Button == MouseButtons.Left)
			{
				// A left click inside the hit tab's close box closes the panel's active document.
				var rec = GetTabXRect(idx);
				if (IsInRect(e.Location, rec))
				{
					dockPanel.ActiveDocument.DockHandler.Close();
				}
			}
		}
		/// <summary>
		/// Returns null for an out-of-range index or for a document that is not a MyDockableDoc, so
		/// callers' pattern matches fall through.
		/// </summary>
		private MyDockableDoc GetTabDoc(int tabIdx)
		{
			var tabs = dockPanel.DocumentsToArray();
			if (tabIdx < 0 || tabIdx >= tabs.Length)
			{
				return null;
			}
			return tabs[tabIdx] as MyDockableDoc;
		}
		private Rectangle GetTabXRect(int tabIdx)
		{
			if (miGetTabRectangle == null)
			{
				miGetTabRectangle = tsc.GetType().GetMethod("GetTabRectangle_Document", BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { typeof(int) }, null);
			}
			var rec = (Rectangle)miGetTabRectangle.Invoke(tsc, new object[] { tabIdx });
			return GetTabXRect(rec);
		}
		private void miCloseTab_Click(object sender, EventArgs e)
		{
			dockPanel.ActiveDocument.DockHandler.Close();
		}
		/// <summary>
		/// Closes every document whose DockHandler is not activated, leaving the active one open.
		/// </summary>
		private void miCloseAllButThisTab_Click(object sender, EventArgs e)
		{
			var tabs = dockPanel.DocumentsToArray();
			foreach (var tab in tabs)
			{
				if (tab.DockHandler.IsActivated == false)
				{
					tab.DockHandler.Close();
				}
			}
		}
		/// <summary>
		/// Closes every document in the panel, including any not created through TabsHelper.
		/// </summary>
		private void miCloseAllTab_Click(object sender, EventArgs e)
		{
			var tabs = dockPanel.DocumentsToArray();
			foreach (var tab in tabs)
			{
				tab.DockHandler.Close();
			}
		}
	}
}
