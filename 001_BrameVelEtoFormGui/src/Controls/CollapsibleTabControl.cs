/*
 * A splitter docks a tab control against one edge of a document panel and switches that edge
 * between an expanded tab view and a collapsed strip of per-page buttons. The constructor builds
 * both views. TabDockType then puts the current one on the docked side, and SetRelativePosition
 * sizes it. ExpandCollapse swaps the docked panel's content and calls SetRelativePosition, which
 * saves the expanded position and restores it later. PositionChanged handling is held off through
 * ignorePositionChanged until loading completes and while panels are swapped. Because of this,
 * moves made by the code are not taken as user drags, which would re-expand the view.
 */
using Eto.Drawing;
using Eto.Forms;
using System;
using System.Collections.Generic;
using BrameVel.EtoFormGui.Forms;
using BrameVel.WinFormGui.Resources;

namespace BrameVel.EtoFormGui.Controls
{
	public class CollapsibleTabControl : Splitter
	{
		/// <summary>
		/// Points to this instance, assigned in the constructor; all splitter calls go through it.
		/// </summary>
		private Splitter splitter;

		private CustomTabControl tabControl;
		private CustomImageLinkButton btnMaximize;
		private CustomImageLinkButton btnExpandCollapse;
		private Button btnCloseTab;

		/// <summary>
		/// Each active/passive pair is handed to a CustomImageLinkButton; the arrow pairs are
		/// picked by SetExpandCollapseImageButton according to edge and state.
		/// </summary>
		private Bitmap bmpMaximizeActive;
		private Bitmap bmpMaximizePassive;

		private Bitmap bmpLeftActive;
		private Bitmap bmpLeftPassive;

		private Bitmap bmpRightActive;
		private Bitmap bmpRightPassive;

		private Bitmap bmpUpActive;
		private Bitmap bmpUpPassive;

		private Bitmap bmpDownActive;
		private Bitmap bmpDownPassive;

		private Bitmap bmpClose;

		private StackLayout slExpanded;
		private StackLayout slCollapsed;
		private StackLayout slExpandedHeader;
		
		/// <summary>
		/// One button per added page, with the page in Tag; the same buttons are the items of
		/// slCollapsed.
		/// </summary>
		private List<CustomImageLinkButton> collapsedHeader;
		private Label lblSelectedTab;

		public enum DockState
		{ 
			Collapsed,
			Expanded
		}

		public enum DockType
		{
			Left,
			Top,
			Right,
			Bottom
		}

		DockState dockState;
		DockType dockType;
		bool showCloseButtons;

		/// <summary>
		/// Docked-panel position to return to on expand; starts as the constructor distance and is
		/// overwritten by SetRelativePosition each time the view collapses.
		/// </summary>
		double expandedRelativePosition;
		/// <summary>
		/// Last position set or seen; Splitter_PositionChanged ignores events that report this same
		/// value.
		/// </summary>
		double prevRelativePosition;

		int maxHeaderTabWidth;
		int minHeaderTabWidth;
		int headerHeight;

		/// <summary>
		/// Constructor distance plus 17; applied as the docked panel's minimum size only when
		/// fixedMinDistance is set.
		/// </summary>
		int minDistance;
		bool fixedMinDistance;
		/// <summary>
		/// Set while UpdateCollapsedTabHeaderSizes runs, so the SizeChanged handler does not
		/// recompute sizes in the middle of it.
		/// </summary>
		bool resizingHeaders;

		string name;
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		public CustomTabControl TabControl
		{
			get { return tabControl; }
		}

		public int BorderWidth
		{
			get { return tabControl.BorderWidth; }
			set { tabControl.BorderWidth = value; }
		}

		/// <summary>
		/// Cached so that buttons created later in AddTabPage can use it as their selected
		/// background. The setter writes slExpandedHeader, so it can only be used after
		/// construction.
		/// </summary>
		private Color borderColor;
		public Color BorderColor
		{
			get { return tabControl.BorderColor; }
			set
			{
				tabControl.BorderColor = value;
				this.slExpandedHeader.BackgroundColor = value;
				borderColor = value;
			}
		}

		public Color BackgroundColor
		{
			get { return tabControl.BackgroundColor; }
			set { tabControl.BackgroundColor = value; }
		}

        /// <summary>
        /// Makes Unbind run the base implementation at most once.
        /// </summary>
        bool unbound = false;
		/// <summary>
		/// Starts true so that positions set during construction and layout do not trigger
		/// re-expansion; OnLoadComplete clears it.
		/// </summary>
		bool ignorePositionChanged = true;

		public CollapsibleTabControl(DockType dockType, DockState dockState = DockState.Expanded, double distance = 200, int minHeaderTabWidth = 18, int maxHeaderTabWidth = 100, bool fixedMinDistance = false, int headerHeight = 18, int tabHeaderSpacing = 5, bool showCloseButtons= false, string name = null)
		{
			this.name = name;
			this.dockType = dockType;
			this.dockState = dockState;
			this.showCloseButtons = showCloseButtons;
			this.expandedRelativePosition = distance;
			this.maxHeaderTabWidth = maxHeaderTabWidth;
			this.minHeaderTabWidth = minHeaderTabWidth;
			this.headerHeight = headerHeight;

			this.splitter = this;
			// The docked panel is the fixed one, so resizing the window changes only the document
			// side.
			if (dockType == DockType.Bottom || dockType == DockType.Right)
				splitter.FixedPanel = SplitterFixedPanel.Panel2;
			else
				splitter.FixedPanel = SplitterFixedPanel.Panel1;
			splitter.RelativePosition = distance;
			prevRelativePosition = splitter.RelativePosition;

			// For example, distance 200 gives minDistance 217.
			minDistance = (int)distance + 17;
			this.fixedMinDistance = fixedMinDistance;
			if (fixedMinDistance)
			{
				if (dockType == DockType.Left || dockType == DockType.Top)
					splitter.Panel1MinimumSize = minDistance;
				else
					splitter.Panel2MinimumSize = minDistance;
			}
			splitter.SplitterWidth=9;
			
			tabControl = new CustomTabControl(this, DockPosition.Bottom, minHeaderTabWidth, maxHeaderTabWidth, headerHeight, tabHeaderSpacing, false, false);
			tabControl.Name = string.Format("{0}_tabControl", name);
			
			collapsedHeader = new List<CustomImageLinkButton>();
			lblSelectedTab = new Label();

			bmpMaximizeActive = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_MaximizeActive.png");
			bmpMaximizePassive = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_MaximizePassive.png");

			bmpLeftActive = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_GoLeftActive.png");
			bmpLeftPassive = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_GoLeftPassive.png");

			bmpUpActive = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_GoUpActive.png");
			bmpUpPassive = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_GoUpPassive.png");

			bmpRightActive = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_GoRightActive.png");
			bmpRightPassive = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_GoRightPassive.png");

			bmpDownActive = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_GoDownActive.png");
			bmpDownPassive = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_GoDownPassive.png");

			bmpClose = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Disable.png");

			btnMaximize = new CustomImageLinkButton()
			{
				Name = string.Format("{0}_{1}", Name, "btnMaximize"),
				Width = 16,
				Height = 16,
				BackgroundColorActive = borderColor,
				BackgroundColorPassive = borderColor,
				BackgroundColorPressed = borderColor,
				ImageActive = bmpMaximizeActive,
				ImagePassive = bmpMaximizePassive
			};

			btnExpandCollapse = new CustomImageLinkButton()
			{
				Name = string.Format("{0}_{1}", Name, "btnExpandCollapse"),
				Width = 16,
				Height = 16,
				BackgroundColorActive = borderColor,
				BackgroundColorPassive = borderColor,
				BackgroundColorPressed = borderColor
			};

			this.btnCloseTab = new Button()
			{
				Image = bmpClose,
				Width = 16,
				Height = 16
			};

			// Needs btnExpandCollapse and the arrow bitmaps, which are created above.
			SetExpandCollapseImageButton();

			this.slExpandedHeader = new StackLayout()
			{
				Orientation = Orientation.Horizontal,
				HorizontalContentAlignment = HorizontalAlignment.Stretch,
				VerticalContentAlignment = VerticalAlignment.Center,
				Padding = new Padding(5, 1, 1, 1),
				Items =
				{
					new StackLayoutItem(lblSelectedTab, expand: false),
					null,
					new StackLayoutItem(btnMaximize, expand: false),
					new StackLayoutItem(btnExpandCollapse, expand: false)
				}
			};

			this.slExpanded = new StackLayout()
			{
				HorizontalContentAlignment = HorizontalAlignment.Stretch,
				VerticalContentAlignment = VerticalAlignment.Stretch,
				Items =
				{ 
					new StackLayoutItem(slExpandedHeader, expand: false),
					new StackLayoutItem(tabControl, expand: true)
				}
			};

			// The strip runs along the docked edge: vertical for left/right docking and horizontal
			// for top/bottom.
			this.slCollapsed = new StackLayout()
			{
				Orientation =  (dockType == DockType.Right || dockType == DockType.Left) ? 
				Orientation.Vertical : Orientation.Horizontal,
				Spacing = tabHeaderSpacing,
				Padding = new Padding(0, 2, 0, 0)

			};
			
			// Must run after slExpanded and slCollapsed exist, because the setter places one of
			// them in a splitter panel. SetRelativePosition then applies the collapsed or expanded
			// size, and the language handler fills in tooltips.
			this.TabDockType = dockType;
			SetRelativePosition();
			Instance_LanguageChanged(this, EventArgs.Empty);

			btnMaximize.Click += new EventHandler<ImageLinkButtonClickEventArgs>(btnMaximize_Click);
			btnExpandCollapse.Click += new EventHandler<ImageLinkButtonClickEventArgs>(btnExpandCollapse_Click);
			splitter.PositionChanged += new EventHandler<EventArgs>(Splitter_PositionChanged);
			tabControl.SelectedIndexChanged += new EventHandler<EventArgs>(tabControl_SelectedIndexChanged);
			// Header widths depend on the splitter length, so they are recomputed on every resize
			// once at least one page button exists.
			splitter.SizeChanged += (sender, e) =>
			{
				if (resizingHeaders)
					return;
				if (collapsedHeader.Count == 0)
					return;
				var size = CalculateCollapsedTabHeaderSize();
				UpdateCollapsedTabHeaderSizes(size);
			};
			this.slExpandedHeader.MouseDoubleClick += slExpandedHeader_MouseDoubleClick;
		}

		protected override void OnLoadComplete(EventArgs e)
		{
			base.OnLoadComplete(e);
			// From here on, splitter moves are treated as user drags.
			ignorePositionChanged = false;
		}

		private void btnMaximize_Click(object sender, ImageLinkButtonClickEventArgs e)
		{
			MaximizeTool();
		}

		void slExpandedHeader_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			this.MaximizeTool();
		}

		/// <summary>
		/// Does nothing if the application already reports a maximized view. Otherwise it clears
		/// the tab selection and passes this control and tabControl.SelectedPage to
		/// EtoApp.Instance.OnMaximizeView.
		/// </summary>
		private void MaximizeTool()
		{
			if (EtoApp.Instance.IsThereMaximizedView)
				return;

			tabControl.SelectedIndex = -1;
			EtoApp.Instance.OnMaximizeView(this, tabControl.SelectedPage);
		}

		public override void Unbind()
		{
			if (unbound)
				return;

			base.Unbind();
			unbound = true;
		}

		/// <summary>
		/// Colors whichever panel holds the tab layout: Panel1 for left/top docking, Panel2
		/// otherwise.
		/// </summary>
		public Color TabControlBackgroundColor
		{
			set
			{
				if (dockType == DockType.Left || dockType == DockType.Top)
					splitter.Panel1.BackgroundColor = value;
				else
					splitter.Panel2.BackgroundColor = value;
			}
		}

		public bool HideHeaderWithOnlyOneTab
		{
			set { tabControl.HideHeaderWithOnlyOneTab = value; }
		}

		/// <summary>
		/// Keeps the header label and the collapsed strip in step with the tab control; buttons
		/// match their page by comparing Tag to SelectedPage.
		/// </summary>
		void tabControl_SelectedIndexChanged(object sender, EventArgs e)
		{
			lblSelectedTab.Text = tabControl.SelectedPage.TabTitle;
			foreach (var ch in collapsedHeader)
				if (ch.Tag == tabControl.SelectedPage)
					ch.Selected = true;
				else
					ch.Selected = false;
		}

		public int SelectedIndex
		{
			set { tabControl.SelectedIndex = value; }
		}

		/// <summary>
		/// When expanded, the arrow points toward the docked edge (collapsing). When collapsed, it
		/// points away from the edge. For example, Left docking shows a left arrow when expanded
		/// and a right arrow when collapsed.
		/// </summary>
		private void SetExpandCollapseImageButton()
		{
			switch (dockType)
			{
                case DockType.Left:
                    btnExpandCollapse.ImageActive = dockState == DockState.Expanded ? bmpLeftActive : bmpRightActive;
                    btnExpandCollapse.ImagePassive = dockState == DockState.Expanded ? bmpLeftPassive : bmpRightPassive;
                    break;
                case DockType.Right:
                    btnExpandCollapse.ImageActive = dockState == DockState.Expanded ? bmpRightActive : bmpLeftActive;
                    btnExpandCollapse.ImagePassive = dockState == DockState.Expanded ? bmpRightPassive : bmpLeftPassive;
                    break;
                case DockType.Bottom:
                    btnExpandCollapse.ImageActive = dockState == DockState.Expanded ? bmpDownActive : bmpUpActive;
                    btnExpandCollapse.ImagePassive = dockState == DockState.Expanded ? bmpDownPassive : bmpUpPassive;
                    break;
                case DockType.Top:
                    btnExpandCollapse.ImageActive = dockState == DockState.Expanded ? bmpUpActive : bmpDownActive;
                    btnExpandCollapse.ImagePassive = dockState == DockState.Expanded ? bmpUpPassive : bmpDownPassive;
                    break;
			}
		}

		/// <summary>
		/// Shared by the expand/collapse button and every collapsed-strip button. It flips
		/// dockState, then passes the sender's Tag as the page that ExpandCollapse selects when
		/// expanding. Hover is reset because the button's image changes under the pointer.
		/// </summary>
		private void btnExpandCollapse_Click(object sender, ImageLinkButtonClickEventArgs e)
		{
			btnExpandCollapse.Hover = false;

			if (dockState == DockState.Collapsed)
				dockState = DockState.Expanded;
			else
				dockState = DockState.Collapsed;
			
			var ctp = (CustomTabPage)((CustomImageLinkButton)sender).Tag;
			ExpandCollapse(ctp);
		}

		/// <summary>
		/// A user drag while collapsed expands the view again, showing the selected page. Events
		/// that report an unchanged position are ignored.
		/// </summary>
		void Splitter_PositionChanged(object sender, EventArgs e)
		{
			if (ignorePositionChanged)
				return;
			if (prevRelativePosition == splitter.RelativePosition)
				return;

			if (dockState == DockState.Collapsed)
			{
				this.dockState = DockState.Expanded;
				ExpandCollapse(tabControl.SelectedPage);
			}

			prevRelativePosition = splitter.RelativePosition;
		}
		
		/// <summary>
		/// Does nothing when already expanded; otherwise it expands and selects customTabPage.
		/// </summary>
		public void Expand(CustomTabPage customTabPage)
		{
			if (dockState == DockState.Expanded)
				return;

			this.dockState = DockState.Expanded;
			ExpandCollapse(customTabPage);
		}

		/// <summary>
		/// Expects dockState to be set already. It updates the arrow, syncs the selection, puts the
		/// matching layout into the docked panel, resizes it, and refreshes the tooltip.
		/// </summary>
		private void ExpandCollapse(CustomTabPage customTabPage)
		{
			SetExpandCollapseImageButton();
			if (dockState == DockState.Expanded)
				tabControl.SelectedPage = customTabPage;
			else
				foreach (var ch in collapsedHeader)
					ch.Selected = ch.Tag == tabControl.SelectedPage ? true : false;

			// Swapping content and setting RelativePosition raise PositionChanged; without this
			// guard the collapse would be read as a drag and undone.
			ignorePositionChanged = true;
			switch (dockType)
			{
                case DockType.Left:
                    splitter.Panel1 = dockState == DockState.Collapsed ? slCollapsed : slExpanded;
                    break;
                case DockType.Right:
                    splitter.Panel2 = dockState == DockState.Collapsed ? slCollapsed : slExpanded;
                    break;
                case DockType.Bottom:
                    splitter.Panel2 = dockState == DockState.Collapsed ? slCollapsed : slExpanded;
                    break;
				case DockType.Top:
					splitter.Panel1 = dockState == DockState.Collapsed ? slCollapsed : slExpanded;
					break;
			}
			SetRelativePosition();
			ignorePositionChanged = false;

			UpdateExpandCollapseTooltipText();
		}

		/// <summary>
		/// Collapsing saves the current position for later, then shrinks the docked panel to
		/// headerHeight + 2; with the default 18 that is 20. When fixedMinDistance is set, the
		/// panel minimum is lowered to the same value. Expanding raises the minimum back to
		/// minDistance and restores the saved position. Both branches record prevRelativePosition.
		/// </summary>
		private void SetRelativePosition()
		{
			if (this.dockState == DockState.Collapsed)
			{
				this.expandedRelativePosition = splitter.RelativePosition;
				if (fixedMinDistance)
				{
					if (dockType == DockType.Left || dockType == DockType.Top)
						splitter.Panel1MinimumSize = headerHeight + 2;
					else
						splitter.Panel2MinimumSize = headerHeight + 2;
				}
				splitter.RelativePosition = headerHeight + 2;
				prevRelativePosition = splitter.RelativePosition;
			}
			else
			{ 
				
				if (fixedMinDistance)
				{
					if (dockType == DockType.Left || dockType == DockType.Top)
						splitter.Panel1MinimumSize = minDistance;
					else
						splitter.Panel2MinimumSize = minDistance;
				}

				splitter.RelativePosition = expandedRelativePosition;
				prevRelativePosition = splitter.RelativePosition;
			}
		}

		/// <summary>
		/// Reloads localized tooltips and, for each collapsed button, reads the title from its
		/// page. The header label takes the title of the selected button.
		/// </summary>
		void Instance_LanguageChanged(object sender, EventArgs e)
		{
			btnMaximize.ToolTip = BrameVel.WinFormGui.Resources.Strings.Maximize;

			UpdateExpandCollapseTooltipText();

			this.btnCloseTab.ToolTip = BrameVel.WinFormGui.Resources.Strings.Close;

			foreach (var ch in collapsedHeader)
			{
				string txt = ((ITabForm)ch.Tag).TabTitle;
				ch.Text = txt;
				ch.ToolTip = txt;

				if (ch.Selected)
					lblSelectedTab.Text = txt;
			}
		}

		private void UpdateExpandCollapseTooltipText()
		{
			if (dockState == DockState.Expanded)
				btnExpandCollapse.ToolTip = BrameVel.WinFormGui.Resources.Strings.Collapse;
			else
				btnExpandCollapse.ToolTip = BrameVel.WinFormGui.Resources.Strings.Expand;
		}

		/// <summary>
		/// Left/right docking sets a Horizontal splitter (panels side by side), and top/bottom sets
		/// a Vertical one. If the tab layout currently sits on the other side, the two panels are
		/// swapped, so the document moves with it. Otherwise the layout for the current state is
		/// put on the docked side.
		/// </summary>
		public DockType TabDockType
		{
			set
			{
				dockType = value;
				switch (value)
				{
					case DockType.Left:
						splitter.Orientation = Orientation.Horizontal;
						splitter.FixedPanel = SplitterFixedPanel.Panel1;

						if (splitter.Panel2 == slCollapsed || splitter.Panel2 == slExpanded)
							this.SwapSplitterPanels();
						else
							splitter.Panel1 = dockState == DockState.Collapsed ? slCollapsed : slExpanded;

						break;
					case DockType.Right:
						splitter.Orientation = Orientation.Horizontal;
						splitter.FixedPanel = SplitterFixedPanel.Panel2;

						if (splitter.Panel1 == slCollapsed || splitter.Panel1 == slExpanded)
							this.SwapSplitterPanels();
						else
							splitter.Panel2 = dockState == DockState.Collapsed ? slCollapsed : slExpanded;

						break;
					case DockType.Bottom:
						splitter.Orientation = Orientation.Vertical;
						splitter.FixedPanel = SplitterFixedPanel.Panel2;

						if (splitter.Panel1 == slCollapsed || splitter.Panel1 == slExpanded)
							this.SwapSplitterPanels();
						else
							splitter.Panel2 = dockState == DockState.Collapsed ? slCollapsed : slExpanded;

						break;
					case DockType.Top:
						splitter.Orientation = Orientation.Vertical;
						splitter.FixedPanel = SplitterFixedPanel.Panel1;

						if (splitter.Panel2 == slCollapsed || splitter.Panel2 == slExpanded)
							this.SwapSplitterPanels();
						else
							splitter.Panel1 = dockState == DockState.Collapsed ? slCollapsed : slExpanded;

						break;
				}

            }
		}

		/// <summary>
		/// Exchanges the two panel contents.
		/// </summary>
		private void SwapSplitterPanels()
		{
			var ctrlTmp = splitter.Panel1;
			splitter.Panel1 = splitter.Panel2;
			splitter.Panel2 = ctrlTmp;
		}

		/// <summary>
		/// The page gets a button in the collapsed strip and a tab in the tab control. tabPage must
		/// be a CustomTabPage because of the cast below. Header sizes are recomputed only when
		/// lastTool is true, so a batch of additions is sized once at the end.
		/// </summary>
		public void AddTabPage(ITabForm tabPage, bool select, bool lastTool)
		{
			// Button content runs across a horizontal strip (top/bottom) and down a vertical one.
			Orientation ori = this.dockType == DockType.Bottom || this.dockType == DockType.Top ? Orientation.Horizontal : Orientation.Vertical;
			var btnImage = tabPage.TabImage;
			var title = tabPage.TabTitle;

			var btn = new CustomImageLinkButton()
			{
				ImageActive = btnImage,
				IsLink = false,
				BackgroundColorActive = SystemColors.Highlight,
				BackgroundColorSelected = this.borderColor,
				BackgroundColorPassive = SystemColors.ControlBackground,
				BackgroundColorPressed = SystemColors.Highlight,
				ForegroundColorActive = SystemColors.ControlText,
				ForegroundColorPassive = SystemColors.ControlText,
				Text = title,
				Tag = tabPage,
				Padding = 4,
				Spacing = 4,
				Orientation = ori
			};
			// These buttons are reachable only while slCollapsed is shown, so a click toggles the
			// view to expanded and selects this button's page.
			btn.Click += new EventHandler<ImageLinkButtonClickEventArgs>(btnExpandCollapse_Click);

			collapsedHeader.Add(btn);
			slCollapsed.Items.Add(new StackLayoutItem(btn));

			if (lastTool)
			{
				var size = CalculateCollapsedTabHeaderSize();
				UpdateCollapsedTabHeaderSizes(size);
			}

			tabControl.AddPage((CustomTabPage)tabPage, select, lastTool);
		}

		/// <summary>
		/// Divides the strip length, less the spacing between buttons and a 20-pixel margin, evenly
		/// among the buttons and clamps the result to the min/max tab widths. For example, a width
		/// of 500 with 4 buttons and spacing 5 gives (500 − 15 − 20) / 4 = 116, which is clamped to
		/// 100. A length of -1 (not yet laid out) uses the maximum. Callers call it only when at
		/// least one button exists.
		/// </summary>
		private Size CalculateCollapsedTabHeaderSize()
		{
			int splitterSize = (dockType == DockType.Bottom || dockType == DockType.Top) ? splitter.Width : splitter.Height;
			int spacing = collapsedHeader.Count == 0 ? 0 : tabControl.TabHeaderSpacing * (collapsedHeader.Count - 1);
			int tollerance = 20;

			int width = splitterSize == -1 ? maxHeaderTabWidth : (splitterSize - spacing - tollerance) / collapsedHeader.Count;

			if (width > maxHeaderTabWidth)
				width = maxHeaderTabWidth;

			if (width < minHeaderTabWidth)
				width = minHeaderTabWidth;

			// Width lies along the strip; for left/right docking the two dimensions are swapped.
			if (dockType == DockType.Bottom || dockType == DockType.Top)
				return new Size(width, headerHeight);
			else
				return new Size(headerHeight, width);
		}

		private void UpdateCollapsedTabHeaderSizes(Size size)
		{
			resizingHeaders = true;
			foreach (var ch in collapsedHeader)
				ch.Size = size;
			resizingHeaders = false;
		}

		/// <summary>
		/// The document takes the panel opposite the tab layout: Panel1 for bottom/right docking,
		/// Panel2 otherwise.
		/// </summary>
		public void SetDocument(Control doc)
		{
			if (dockType == DockType.Bottom || dockType == DockType.Right)
				splitter.Panel1 = doc;
			else
				splitter.Panel2 = doc;
		}

		public Control GetDocument()
		{
			if (dockType == DockType.Bottom || dockType == DockType.Right)
				return splitter.Panel1;
			else
				return splitter.Panel2;
		}

		/// <summary>
		/// A page counts as visible only when the view is expanded and the page is selected.
		/// </summary>
		public bool IsPageVisible(CustomTabPage page)
		{
			if (dockState == DockState.Collapsed)
				return false;

			return tabControl.SelectedPage == page;
		}
	}
}
