/*
 * A tab control assembled from Eto stack layouts: a header row of clickable tab headers, with
 * optional scroll arrows, tab drop-down and close button, and a bordered body that hosts only the
 * selected page. Pages live in tabPages, and the same indices are used for slTabHeaders.Items and,
 * when present, ddwTabs.Items, so AddPage and RemovePage update all three together. Every
 * selection change funnels through the SelectedPage setter, which raises the cancellable Selecting
 * event, marks the header, swaps the body and then recomputes which headers are shown. Header
 * widths come from CalculateTabHeaderSize followed by UpdateTabHeaderSizes, and
 * UpdateTabVisibility shows a sliding window of headers when they no longer fit. Closing a tab
 * only raises TabClosing; pages leave the control through RemovePage.
 */
using Eto.Drawing;
using Eto.Forms;
using System;
using System.Collections.Generic;

namespace BrameVel.EtoFormGui.Controls
{
    /// <summary>
    /// Holds exactly two items, header and body, and tabPosition decides which of them comes first.
    /// </summary>
    public class CustomTabControl : StackLayout
    {
        private StackLayout slHeader;
        private StackLayout slTabHeaders;
        private StackLayout slTabBodies;
        /// <summary>
        /// Top or Left puts the header item before the body item; any other value puts it after.
        /// </summary>
        private DockPosition tabPosition;
        private int maxHeaderTabWidth;
        private int minHeaderTabWidth;
        private int headerHeight;
        private StackLayoutItem header;
        private StackLayoutItem body;
        /// <summary>
        /// When true, the header strip is hidden while there is at most one page, and SizeChanged
        /// skips width recalculation in that case.
        /// </summary>
        private bool hideHeaderWithOnlyOneTab;
        private int tabHeaderSpacing;
        private CustomDropDown ddwTabs;
        /// <summary>
        /// Raised around programmatic edits of ddwTabs so its SelectedIndexChanged handler does not
        /// push the value back into SelectedIndex.
        /// </summary>
        private bool ignoreEvents;
        private CustomImageLinkButton btnCloseActiveTab;
        /// <summary>
        /// -1 means nothing is selected; otherwise it indexes tabPages, slTabHeaders.Items and
        /// ddwTabs.Items alike.
        /// </summary>
        private int selectedIndex = -1;
        private List<CustomTabPage> tabPages = new List<CustomTabPage>();
        private CollapsibleTabControl collapsibleTabControl;
        private int borderWidth = 1;
        private Color borderColor = Color.FromRgb(0xC5D6FF);
        private Color backgroundColor = SystemColors.Control;
        /// <summary>
        /// True only while UpdateTabHeaderSizes runs, so size changes caused by resizing headers do
        /// not re-enter the SizeChanged handler.
        /// </summary>
        private bool resizingHeaders;
        private StackLayout slTabScroller;
        private CustomImageLinkButton btnLeft;
        private CustomImageLinkButton btnRight;
        /// <summary>
        /// visibleTabs and firstVisibleTab describe the window of header indices [firstVisibleTab,
        /// firstVisibleTab + visibleTabs) that UpdateTabVisibility leaves visible.
        /// </summary>
        private int visibleTabs;
        private int firstVisibleTab;
        /// <summary>
        /// The border is drawn by padding: slBorder's background shows through its padding around
        /// slTabBodies.
        /// </summary>
        private StackLayout slBorder;

        public CustomTabControl(CollapsibleTabControl collapsibleTabControl = null, DockPosition tabPosition = DockPosition.Top, int minHeaderTabWidth = 18, int maxHeaderTabWidth = 200, int headerHeight = 18, int tabHeaderSpacing = 5, bool showTabSelector = false, bool showCloseSelectedTabButton = false)
        {
            this.collapsibleTabControl = collapsibleTabControl;

            this.maxHeaderTabWidth = maxHeaderTabWidth;
            this.minHeaderTabWidth = minHeaderTabWidth;
            this.headerHeight = headerHeight;
            this.tabHeaderSpacing = tabHeaderSpacing;
            this.tabPosition = tabPosition;

            // Header row: the arrow-button scroller (hidden unless headers are squeezed to the
            // minimum width), then the auto-sized strip of tab headers; the drop-down and close
            // button are appended after these when requested.
            slHeader = new StackLayout
            {
                Orientation = Orientation.Horizontal,
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                VerticalContentAlignment = VerticalAlignment.Center,
                Items =
                {
                    new StackLayoutItem(slTabScroller = new StackLayout { Orientation = Orientation.Horizontal, Items =
                        {
                            new StackLayoutItem(btnLeft = new CustomImageLinkButton
                                {
                                    Name = string.Format("{0}_{1}", Name, "btnLeft"),
                                    Width = 16,
                                    Height = 16,
                                    ImageActive = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_GoLeftActive.png"),
                                    ImagePassive = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_GoLeftPassive.png"),
                                    ImageDisabled = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_GoLeftDisabled.png"),
                                    BackgroundColorActive = SystemColors.Control,
                                    BackgroundColorPassive = SystemColors.Control,
                                    BackgroundColorPressed = SystemColors.Control
                                }, false
                            ),
                            new StackLayoutItem(btnRight = new CustomImageLinkButton
                                {
                                    Name = string.Format("{0}_{1}", Name, "btnRight"),
                                    Width = 16,
                                    Height = 16,
                                    ImageActive = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_GoRightActive.png"),
                                    ImagePassive = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_GoRightPassive.png"),
                                    ImageDisabled = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_GoRightDisabled.png"),
                                    BackgroundColorActive = SystemColors.Control,
                                    BackgroundColorPassive = SystemColors.Control,
                                    BackgroundColorPressed = SystemColors.Control
                                }, false
                            ),
                        }
                        }, false
                    ),
                    new TableLayout
                    {
                        Rows =
                        {
                            new TableRow(TableLayout.AutoSized(
                                slTabHeaders = new StackLayout { Orientation = Orientation.Horizontal, Spacing = tabHeaderSpacing }))
                        }
                    },
                    null
                }
            };
            this.header = new StackLayoutItem { Control = slHeader, Expand = false };
            // The arrows move the selection rather than the window; UpdateTabVisibility then
            // slides the window so the new selection is shown. At index 0 only the visibility
            // refresh happens.
            btnLeft.Click += (sender, e) => 
            {
                if (SelectedIndex > 0)
                    SelectedIndex--;
                UpdateTabVisibility();
            };
            btnRight.Click += (sender, e) =>
            {
                if (SelectedIndex < TabCount - 1)
                    SelectedIndex++;
                UpdateTabVisibility();
            };
            // The drop-down lists titles in tab order, so its index maps straight onto
            // SelectedIndex.
            if (showTabSelector)
            {
                slHeader.Items.Add(ddwTabs = new CustomDropDown { Width = 17, Visible = false, AlignMenu = CustomDropDown.MenuAlignment.Right });
                ddwTabs.SelectedIndexChanged += (a, b) =>
                {
                    if (!ignoreEvents)
                    {
                        // The SelectedIndex change echoes back into ddwTabs through
                        // OnSelectedItemChanged; a repeat event ends at the setter's equality
                        // check.
                        SelectedIndex = ddwTabs.SelectedIndex;
                        UpdateTabVisibility();
                    }
                };
            }
            // The button starts disabled; AddPage and RemovePage toggle it alongside the
            // drop-down's visibility.
            if (showCloseSelectedTabButton)
            {
                var imgActive = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_TabClosureActive.png");
                var imgPassive = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_TabClosurePassive.png");
                var imgDisabled = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_TabClosureDisabled.png");
                btnCloseActiveTab = new CustomImageLinkButton
                {
                    Name = "btnCloseActiveTab",
                    IsLink = false,
                    Size = new Size(18, 18),
                    ImageActive = imgActive,
                    ImagePassive = imgPassive,
                    ImageDisabled = imgDisabled,
                    BackgroundColorActive = SystemColors.Control,
                    BackgroundColorPassive = SystemColors.Control,
                    BackgroundColorPressed = SystemColors.Control,
                    Enabled = false
                };
                slHeader.Items.Add(btnCloseActiveTab);
                btnCloseActiveTab.Click += btnCloseActiveTab_Click;
            }

            // Padding of borderWidth with borderColor behind it frames the page area; slTabBodies
            // holds at most one expanded item, the selected page.
            this.body = new StackLayoutItem
            {
                Control = slBorder = new StackLayout
                {
                    HorizontalContentAlignment = HorizontalAlignment.Stretch,
                    VerticalContentAlignment = VerticalAlignment.Stretch,
                    Padding = borderWidth,
                    BackgroundColor = borderColor,
                    Items =
                    {
                        new StackLayoutItem // Tab Body
                        {
                            Expand = true,
                            Control = slTabBodies = new StackLayout
                            {
                                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                                VerticalContentAlignment = VerticalAlignment.Stretch,
                                BackgroundColor = backgroundColor,
                            }
                        }
                    }
                },
                Expand = true
            };
            // Guards: skip while headers are being resized, while there is nothing to lay out or
            // the header is hidden for a single tab, and while layout is suspended.
            this.SizeChanged += (sender, e) =>
            {
                if (resizingHeaders)
                    return;

                if (tabPages.Count == 0 || tabPages.Count == 1 && hideHeaderWithOnlyOneTab)
                    return;

                if (IsSuspended)
                    return;

                Size size = CalculateTabHeaderSize();
                UpdateTabHeaderSizes(size);
                UpdateTabVisibility();
            };

            HorizontalContentAlignment = HorizontalAlignment.Stretch;
            VerticalContentAlignment = VerticalAlignment.Stretch;

            // For Top or Left the order is header then body; otherwise body then header.
            Items.Add((tabPosition == DockPosition.Top || tabPosition == DockPosition.Left) ? header : body);
            Items.Add((tabPosition == DockPosition.Top || tabPosition == DockPosition.Left) ? body : header);

            Instance_LanguageChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Only raises TabClosing for the selected page; the page stays until someone calls
        /// RemovePage.
        /// </summary>
        private void btnCloseActiveTab_Click(object sender, ImageLinkButtonClickEventArgs e)
        {
            var page = SelectedPage;
            if (page == null)
                return;

            OnTabClosing(this, new TabClosingEventArgs(page));
        }

        /// <summary>
        /// The getter reads only the left padding, while the setter applies the same value on all
        /// four sides.
        /// </summary>
        public int BorderWidth
        {
            get
            {
                return slBorder.Padding.Left;
            }
            set
            {
                slBorder.Padding = value;
            }
        }

        /// <summary>
        /// Also stored in borderColor, which AddPage copies into each new header's SelectedColor;
        /// headers that already exist keep their old colour.
        /// </summary>
        public Color BorderColor
        {
            get
            {
                return slBorder.BackgroundColor;
            }
            set
            {
                slBorder.BackgroundColor = borderColor = value;
            }
        }

        /// <summary>
        /// Shown on header right-click after each item's Command.Tag is set to the clicked page, so
        /// every item must carry a Command of type Command.
        /// </summary>
        public ContextMenu ContextMenu { get; set; }
        /// <summary>
        /// Gets or sets the background color.
        /// </summary>
        public Color BackgroundColor
        {
            get
            {
                return slTabBodies.BackgroundColor;
            }
            set
            {
                slTabBodies.BackgroundColor = value;
            }
        }
        public void RefreshHeaderTexts()
        {
            Instance_LanguageChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Relies on the index alignment of tabPages, header items and drop-down items; a null
        /// TabTitle leaves that header's current text untouched.
        /// </summary>
        private void Instance_LanguageChanged(object sender, EventArgs e)
        {
            for (int i = 0; i < tabPages.Count; i++)
            {
                var text = tabPages[i].TabTitle;

                if (text != null)
                {
                    ((CustomTabHeader)slTabHeaders.Items[i].Control).Text = text;

                    if (ddwTabs != null)
                        ddwTabs.Items[i].Text = text;
                }
            }
        }

        /// <summary>
        /// Changes only the header and drop-down text, not the page's TabTitle, so a later
        /// RefreshHeaderTexts puts back the page's own non-null title.
        /// </summary>
        public void UpdateTabTitle(CustomTabPage tabPage, string title)
        {
            int index = IndexOf(tabPage);

            if (index != -1)
            {
                ((CustomTabHeader)slTabHeaders.Items[index].Control).Text = title;

                if (ddwTabs != null)
                    ddwTabs.Items[index].Text = title;
            }
        }

        public int TabHeaderSpacing
        {
            get { return tabHeaderSpacing; }
        }

        /// <summary>
        /// Returns the live list; adding to or removing from it directly skips the header,
        /// drop-down and selection bookkeeping.
        /// </summary>
        public List<CustomTabPage> TabPages { get { return tabPages; } }

        public int TabCount
        {
            get { return tabPages.Count; }
        }

        public string Name { get; set; }

        public bool FireClosingOnly { get; set; }

        /// <summary>
        /// Set-only; applies at once, showing headers only if the flag is off or there are two or
        /// more pages.
        /// </summary>
        public bool HideHeaderWithOnlyOneTab
        {
            set
            {
                hideHeaderWithOnlyOneTab = value;
                slTabHeaders.Visible = !value || tabPages.Count > 1;
            }
        }

        /// <summary>
        /// The new header's Tag holds the page so the click, close and right-click handlers can
        /// find it. Only when lastTool is true are widths and the visible window recomputed, so a
        /// batch of adds can pass true on the last one.
        /// </summary>
        public void AddPage(CustomTabPage tabPage, bool select = false, bool lastTool = false)
        {
            Image img = tabPage.TabImage;
            Image imgActiveClosure = tabPage.TabImageClosureActive;
            Image imgPassiveClosure = tabPage.TabImageClosurePassive;
            Image imgActiveMax = tabPage.TabImageMaximizeActive;
            Image imgPassiveMax = tabPage.TabImageMaximizePassive;
            string title = tabPage.TabTitle;
            var tabHeader = new CustomTabHeader
            {
                Name = title,
                Image = img,
                Text = title,
                ImageClosureActive = imgActiveClosure,
                ImageClosurePassive = imgPassiveClosure,
                ImageMaximizeActive = imgActiveMax,
                ImageMaximizePassive = imgPassiveMax,
                Tag = tabPage,
                SelectedColor = borderColor
            };
            tabHeader.Click += tabHeader_Click;
            tabHeader.DoubleClick += tabHeader_DoubleClick;
            tabHeader.Close += tabHeader_Close;
            tabHeader.RightClick += tabHeader_RightClick;
            slTabHeaders.Items.Add(tabHeader);
            // The header is added before tabPages, and CalculateTabHeaderSize counts
            // slTabHeaders.Items, so the new tab is already included in the width.
            if (lastTool)
            {
                Size size = CalculateTabHeaderSize();
                UpdateTabHeaderSizes(size);
            }
            tabPages.Add(tabPage);
            tabPage.TabControl = this;

            // Goes through SelectedPage, so a Selecting handler can cancel it and keep the
            // previous selection.
            if (select)
                SelectedPage = tabPage;

            if (ddwTabs != null)
            {
                // The selection above ran before this item existed in the drop-down, so its index
                // is set again below while events are suppressed.
                ignoreEvents = true;
                if (btnCloseActiveTab != null)
                    btnCloseActiveTab.Enabled = true;
                ddwTabs.Visible = true;
                ddwTabs.Items.Add(new ListItemExt { Text = tabPage.TabTitle });
                if (select)
                    ddwTabs.SelectedIndex = ddwTabs.Items.Count - 1;
                ignoreEvents = false;
            }
            // Shows the header strip once a second page arrives.
            if (hideHeaderWithOnlyOneTab && tabPages.Count > 1)
            {
                slTabHeaders.Visible = true;
            }
            if (lastTool)
                UpdateTabVisibility();
        }

        /// <summary>
        /// Raises RightClicked first, then stamps the clicked page into each context-menu command
        /// and shows the menu.
        /// </summary>
        private void tabHeader_RightClick(object sender, TabHeaderRightClickEventArgs e)
        {
            OnRightClicked(this, EventArgs.Empty);

            if (ContextMenu != null)
            {
                foreach (var i in ContextMenu.Items)
                {
                    ((Command)i.Command).Tag = e.TabPage;
                }
                ContextMenu.Show(this);
            }
        }

        public event EventHandler<EventArgs> RightClicked;
        public void OnRightClicked(object sender, EventArgs e)
        {
            EventHandler<EventArgs> h = RightClicked;
            if (h != null)
                h(sender, e);
        }

        /// <summary>
        /// Returns a new list, so callers can change it while pages are being removed, unlike
        /// TabPages.
        /// </summary>
        public List<CustomTabPage> GetPages()
        {
            List<CustomTabPage> list = new List<CustomTabPage>();

            foreach (var page in tabPages)
            {
                list.Add(page);
            }
            return list;
        }

        /// <summary>
        /// Returns the removed index, or -1 if the page is not here. Drop-down item, header and
        /// list entry are removed at the same index, the body is emptied if the page was shown,
        /// widths are recomputed, and then the selection is repaired.
        /// </summary>
        public int RemovePage(CustomTabPage tabPage)
        {
            int idx = IndexOf(tabPage);

            if (idx == -1)
                return -1;

            if (ddwTabs != null)
            {
                ignoreEvents = true;
                ddwTabs.Items.RemoveAt(idx);
                ignoreEvents = false;
                if (ddwTabs.Items.Count == 0)
                {
                    if (btnCloseActiveTab != null)
                        btnCloseActiveTab.Enabled = false;
                    ddwTabs.Visible = false;
                }
            }

            slTabHeaders.Items.RemoveAt(idx);
            if (idx == selectedIndex)
            {
                slTabBodies.Items.Clear();
            }
            tabPages.Remove(tabPage);

            Size size = CalculateTabHeaderSize();
            UpdateTabHeaderSizes(size);

            // Example with pages A,B,C: removing selected C (2) selects index 1, B; removing A
            // while C is selected only decrements selectedIndex to 1, so C stays selected without
            // raising any event.
            if (idx == selectedIndex)
            {
                if (selectedIndex == 0)
                {
                    selectedIndex = -1;
                    // Removing the only page returns early with selectedIndex -1, before the
                    // drop-down, header-hiding and visibility steps below.
                    if (tabPages.Count == 0)
                        return idx;
                    SelectedIndex = 0;
                }
                else
                {
                    // selectedIndex still holds the removed index here, so the setter does not
                    // treat index - 1 as unchanged.
                    SelectedIndex = selectedIndex - 1;
                }
            }
            else if (idx < selectedIndex)
            {
                selectedIndex--;
            }

            // Not wrapped in ignoreEvents; if the drop-down reacts, the SelectedIndex it sets
            // equals the current one and returns immediately.
            if (ddwTabs != null)
                ddwTabs.SelectedIndex = selectedIndex;

            if (hideHeaderWithOnlyOneTab && tabPages.Count <= 1)
            {
                slTabHeaders.Visible = false;
            }
            UpdateTabVisibility();
            return idx;
        }

        private void tabHeader_Click(object sender, EventArgs e)
        {
            CustomTabPage page = (CustomTabPage)((CustomTabHeader)sender).Tag;

            SelectedPage = page;
        }

        /// <summary>
        /// Ignored while any view is maximized.
        /// </summary>
        private void tabHeader_DoubleClick(object sender, EventArgs e)
        {
            // If any window is maximized, ignore double clicks
            if (EtoApp.Instance.IsThereMaximizedView)
                return;

            // Going through SelectedPage with null only clears the body; selectedIndex and the
            // header's selected mark stay, and reselecting the same page later re-hosts it because
            // the body is then empty.
            SelectedIndex = -1;
            CustomTabPage page = (CustomTabPage)((CustomTabHeader)sender).Tag;
            EtoApp.Instance.OnMaximizeView(this, page);
        }

        /// <summary>
        /// Like the close button, this only raises TabClosing.
        /// </summary>
        private void tabHeader_Close(object sender, EventArgs e)
        {
            CustomTabPage page = (CustomTabPage)((CustomTabHeader)sender).Tag;

            OnTabClosing(this, new TabClosingEventArgs(page));
        }

        public event EventHandler<TabClosingEventArgs> TabClosing;
        public void OnTabClosing(object sender, TabClosingEventArgs e)
        {
            EventHandler<TabClosingEventArgs> h = TabClosing;
            if (h != null)
                h(sender, e);

        }

        /// <summary>
        /// Also sets scroller visibility and the window size as side effects. Example: Width 500, 4
        /// tabs, spacing 5, drop-down and close button: (500-15-40)/4 = 111, so the arrows are
        /// hidden and all 4 are shown. Width 100, 10 tabs, neither extra: (100-45-20)/10 = 3,
        /// raised to the minimum of 18, arrows shown, visibleTabs = 35/18 = 1.
        /// </summary>
        private Size CalculateTabHeaderSize()
        {
            int tabs = slTabHeaders.Items.Count;
            if (tabs == 0)
                return new Size(maxHeaderTabWidth, headerHeight);

            // A width of -1 means the control has no size yet, and the maximum tab width is used.
            int parentWidth = Width;

            int spaces = tabs == 0 ? 0 : tabHeaderSpacing * (tabs - 1);
            int extras = (ddwTabs != null ? 20 : 0) + (btnCloseActiveTab != null ? 20 : 0) + ((ddwTabs == null && btnCloseActiveTab == null) ? 20 : 0);

            // Twenty pixels are reserved for each of the drop-down and the close button, or twenty
            // when neither exists.
            int w = parentWidth == -1 ? maxHeaderTabWidth : (parentWidth - spaces - extras) / tabs;
            if (w > maxHeaderTabWidth)
                w = maxHeaderTabWidth;
            if (w < minHeaderTabWidth)
            {
                w = minHeaderTabWidth;
                slTabScroller.Visible = true;
                // Can come out 0 or negative when less than one minimum width remains;
                // UpdateTabVisibility then hides every header.
                visibleTabs = (parentWidth - spaces - extras) / w;
            }
            else
            {
                slTabScroller.Visible = false;
                firstVisibleTab = 0;
                visibleTabs = tabs;
            }

            return new Size(w, headerHeight);
        }

        /// <summary>
        /// Slides the window just far enough to include the selection. Example: visibleTabs 3,
        /// firstVisibleTab 0, selecting 4 gives firstVisibleTab 4-3+1 = 2, showing 2 to 4. With no
        /// selection (-1) the start is clamped to 0.
        /// </summary>
        private void UpdateTabVisibility()
        {
            if (SelectedIndex < firstVisibleTab)
            {
                firstVisibleTab = SelectedIndex;
            }
            else if (SelectedIndex > (firstVisibleTab + visibleTabs - 1))
            {
                firstVisibleTab = SelectedIndex - visibleTabs + 1;
            }

            if (firstVisibleTab < 0)
                firstVisibleTab = 0;

            for (int i = 0; i < TabCount; i++)
            {
                bool visible = (i >= firstVisibleTab && i < (firstVisibleTab + visibleTabs));
                slTabHeaders.Items[i].Control.Visible = visible;
            }

            // Each arrow is disabled at its end of the window but re-enabled whenever the
            // selection can still move that way, since the arrows move the selection; if neither
            // condition holds, the previous state stays.
            if (firstVisibleTab == 0)
                btnLeft.Enabled = false;
            if (SelectedIndex > 0)
                btnLeft.Enabled = true;

            if ((firstVisibleTab + visibleTabs) == TabCount)
                btnRight.Enabled = false;
            if (SelectedIndex < (TabCount - 1))
                btnRight.Enabled = true;
        }

        /// <summary>
        /// Only headers whose width differs are resized and re-laid out; the flag keeps SizeChanged
        /// from recursing meanwhile.
        /// </summary>
        private void UpdateTabHeaderSizes(Size size)
        {
            resizingHeaders = true;
            for (int i = 0; i < slTabHeaders.Items.Count; i++)
            {
                var hdr = slTabHeaders.Items[i].Control as CustomTabHeader;

                if (hdr.Size.Width != size.Width)
                {
                    hdr.Size = size;
                    hdr.Updatelayout();
                }
            }
            resizingHeaders = false;
        }

        public int IndexOf(CustomTabPage tabPage)
        {
            for (int i = 0; i < tabPages.Count; i++)
            {
                if (tabPages[i] == tabPage) return i;
            }
            return -1;
        }

        /// <summary>
        /// Gets or sets the selected page.
        /// </summary>
        public CustomTabPage SelectedPage
        {
            get
            {
                if (selectedIndex == -1)
                    return null;

                return tabPages[selectedIndex];
            }
            set
            {
                // A null or foreign page only empties the body and keeps selectedIndex.
                // Reselecting the current page is a no-op unless the body was emptied, in which
                // case the page is hosted again.
                int newIndex = IndexOf(value);
                if (newIndex == -1)
                {
                    slTabBodies.Items.Clear();
                    return;
                }

                if (newIndex == selectedIndex && slTabBodies.Items.Count > 0)
                {
                    return;
                }

                // Selecting runs before any state changes, so cancelling leaves header marks, body
                // and index untouched.
                CustomTabControlCancelEventArgs args = new CustomTabControlCancelEventArgs(value);
                OnSelecting(args);
                if (args.Cancel)
                    return;

                if (selectedIndex != -1)
                {
                    foreach (var i in slTabHeaders.Items)
                    {
                        ((CustomTabHeader)i.Control).Selected = false;
                    }
                }
                selectedIndex = newIndex;

                // Fired after selectedIndex changes but before the header mark and body swap, so
                // handlers see the new SelectedIndex while the old page is still displayed.
                OnSelectedItemChanged(this, EventArgs.Empty);

                ((CustomTabHeader)(slTabHeaders.Items[newIndex]).Control).Selected = true;

                slTabBodies.Items.Clear();
                slTabBodies.Items.Add(new StackLayoutItem { Control = value, Expand = true });
                UpdateTabVisibility();
            }
        }

        /// <summary>
        /// Gets or sets the index of the selected.
        /// </summary>
        /// <value>The index of the selected.</value>
        public int SelectedIndex
        {
            get
            {
                return selectedIndex;
            }
            set
            {
                // Out-of-range values are ignored silently; -1 passes null to SelectedPage, which
                // only clears the body.
                if (value < -1 || value >= tabPages.Count)
                    return;

                if (selectedIndex == value)
                    return;

                CustomTabPage page = value > -1 ? tabPages[value] : null;
                SelectedPage = page;
            }
        }

        public event EventHandler<EventArgs> SelectedIndexChanged;

        /// <summary>
        /// Mirrors the selection into the drop-down unless AddPage or RemovePage are editing it,
        /// then raises SelectedIndexChanged.
        /// </summary>
        public void OnSelectedItemChanged(object sender, EventArgs e)
        {
            if (ddwTabs != null && !ignoreEvents)
            {
                ddwTabs.SelectedIndex = SelectedIndex;
            }

            EventHandler<EventArgs> h = SelectedIndexChanged;
            if (h != null)
                h(sender, e);

        }

        public event EventHandler<CustomTabControlCancelEventArgs> Selecting;
        /// <summary>
        /// Handlers may set Cancel on the arguments to veto the change in SelectedPage.
        /// </summary>
        protected void OnSelecting(CustomTabControlCancelEventArgs e)
        {
            EventHandler<CustomTabControlCancelEventArgs> handler = Selecting;
            if (handler != null) handler(this, e);
        }

        /// <summary>
        /// Without a CollapsibleTabControl every page counts as visible.
        /// </summary>
        public bool IsPageVisible(CustomTabPage page)
        {
            if (collapsibleTabControl == null)
                return true;

            return collapsibleTabControl.IsPageVisible(page);
        }

        /// <summary>
        /// Changes only the header's image, not the page's TabImage, then re-lays out and repaints
        /// that header.
        /// </summary>
        public void UpdateTabImage(CustomTabPage tabPage, Image image)
        {
            int index = IndexOf(tabPage);
            if (index == -1)
                return;

            CustomTabHeader tabHeader = slTabHeaders.Items[index].Control as CustomTabHeader;
            tabHeader.Image = image;

            tabHeader.Updatelayout();
            tabHeader.Invalidate();
        }

        public CollapsibleTabControl CollapsibleTabControl { get => collapsibleTabControl; }
    }

    /// <summary>
    /// Carries the page being closed; it has no cancel flag, and the page is removed only by a
    /// separate RemovePage call.
    /// </summary>
    public class TabClosingEventArgs
    {
        private CustomTabPage tabPage;

        public TabClosingEventArgs(CustomTabPage tabPage)
        {
            this.tabPage = tabPage;
        }

        public CustomTabPage TabPage { get { return tabPage; } } 
    }

    /// <summary>
    /// SelectedPage reads Cancel after Selecting returns.
    /// </summary>
    public class CustomTabControlCancelEventArgs : EventArgs
    {
        public CustomTabControlCancelEventArgs(CustomTabPage tabPage)
        {
            TabPage = tabPage;
        }

        public CustomTabPage TabPage { get; private set; }
        public bool Cancel { get; set; }
    }
}
