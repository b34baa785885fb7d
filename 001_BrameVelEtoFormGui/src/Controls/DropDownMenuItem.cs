/*
 * A split button panel: a text-and-image button sits beside a narrow arrow button, and pressing
 * either one opens a context menu built from Items. Picking a menu entry sets SelectedIndex, which
 * can copy the entry's text and image onto the main button and then raises SelectedIndexChanged.
 * The panel's padding and background form a frame around the two buttons, and the Size setter fits
 * the main button inside that frame. Mouse enter and leave share a locked hover flag, and a short
 * background delay forces both buttons into their hover look together.
 */
using System.Collections.Generic;
using Eto.Drawing;
using Eto.Forms;
using BrameVel.WinFormGui.Controls;


namespace BrameVel.EtoFormGui.Controls
{
    /// <summary>
    /// Represents the custom DropDownMenuItem
    /// </summary> 
    public class DropDownMenuItem : Panel
    {
        /// <summary>
        /// Backing list returned by Items; the menu is rebuilt from it on every open, and
        /// SelectedIndex indexes into it.
        /// </summary>
        List<ListItemExt> coll = new List<ListItemExt>();

        private ContextMenu menu = new ContextMenu();
        StackLayout canvas;
        public string Name { get; set; }
        CustomImageLinkButton btnImageText;
        CustomImageLinkButton btnDropDown;

        public Image Image
        {
            set
            {
                // Sets both the active and the passive image, so the main button shows the same
                // picture whether or not the pointer is over it.
                btnImageText.ImageActive = value;
                btnImageText.ImagePassive = value;
            }
        }

        int border = 0;
        public int Border
        {
            get
            {
                return border;
            }
            set
            {
                border = value;
                // The padding exposes the panel background set by BorderColor around the buttons,
                // so Border is the frame width in pixels.
                Padding = value;
            }
        }

        Color borderColor;
        public Color BorderColor
        {
            get
            {
                return borderColor;
            }
            set
            {
                borderColor = value;
                BackgroundColor = value;
            }
        }

        public Color InternalBackgroundColor
        {
            set
            {
                btnImageText.BackgroundColorActive = value;
                btnImageText.BackgroundColorPassive = value;
                btnImageText.BackgroundColorPressed = value;
                btnDropDown.BackgroundColorActive = value;
                btnDropDown.BackgroundColorPassive = value;
                btnDropDown.BackgroundColorPressed = value;
            }
        }

        public string Text
        {
            set
            {
                btnImageText.Text = value;
                ToolTip = value;
            }
        }

        public override Size Size
        {
            get
            {
                return base.Size;
            }
            set
            {
                base.Size = value;
                // The main button gets what is left after the frame on both sides and the arrow
                // button; for Size 100x24 and Border 1 it gets 100 - 2 - 11 = 87 by 22.
                btnImageText.Size = new Size(value.Width - border * 2 - btnDropDown.Width, value.Height - Border * 2);
            }
        }

        public override bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
                btnImageText.Enabled = value;
                // Each child button is invalidated so it redraws in its enabled or disabled look
                // right away.
                btnImageText.Invalidate();
                btnDropDown.Enabled = value;
                btnDropDown.Invalidate();
            }
        }

        public DropDownMenuItem()
        {
            #region create controls
            btnImageText = new CustomImageLinkButton { Spacing = 2 };

            btnDropDown = new CustomImageLinkButton { Size = new Size(11, 18) };
            btnDropDown.ImageActive = BrameVel.EtoFormGui.Helpers.ImagesHelper.DropDownEnabled;
            btnDropDown.ImageDisabled = BrameVel.EtoFormGui.Helpers.ImagesHelper.DropDownDisabled;

            btnImageText.BackgroundColorActive = Color.FromRgb(12965631);
            btnImageText.BackgroundColorPassive = SystemColors.Control;
            btnImageText.BackgroundColorPressed = SystemColors.Control;

            btnDropDown.BackgroundColorActive = Color.FromRgb(12965631);
            btnDropDown.BackgroundColorPassive = SystemColors.Control;
            btnDropDown.BackgroundColorPressed = SystemColors.Control;

            // Both buttons open the same menu, so pressing either half shows the list.
            btnImageText.MouseDown += CustomDropDown_MouseDown;
            btnDropDown.MouseDown += CustomDropDown_MouseDown;

            canvas = new StackLayout { Orientation = Orientation.Horizontal, Items = { btnImageText, btnDropDown } };
            Content = canvas;
            #endregion
            ReplaceMainText = true;
            ReplaceMainImage = false;
        }

        void CustomDropDown_MouseDown(object sender, MouseEventArgs e)
        {
            if (!Enabled)
            { return; }
            menu.Items.Clear();
            var group = new Dictionary<string, List<ListItemExt>>();
            foreach (var item in coll)
            {
                // Items without a group share the empty key and go straight into the menu; each
                // named group becomes a submenu.
                var key = item.Group != null ? item.Group : string.Empty;
                if (!group.ContainsKey(key))
                {
                    group.Add(key, new List<ListItemExt>());
                }
                group[key].Add(item);
            }

            foreach (var key in group.Keys)
            {
                ButtonMenuItem buttonMenuItem = null;
                if (key != string.Empty)
                {
                    buttonMenuItem = new ButtonMenuItem();
                    buttonMenuItem.Text = key;
                    menu.Items.Add(buttonMenuItem);
                }
                foreach (var item in group[key])
                {
                    // Grouped entries are copied into new menu items that carry only the text,
                    // while ungrouped ListItemExt objects are added themselves; either way the
                    // click ends in menuItem_Click.
                    if (buttonMenuItem != null)
                    {
                        var menuItem = new ButtonMenuItem();
                        menuItem.Text = item.Text;
                        menuItem.Click += menuItem_Click;
                        buttonMenuItem.Items.Add(menuItem);
                    }
                    else
                    {
                        item.Click += menuItem_Click;
                        menu.Items.Add(item);
                    }
                }
            }
            // Opens the menu just below the control's left edge.
            menu.Show(this,new PointF(0, this.Height));
        }

        void menuItem_Click(object sender, System.EventArgs e)
        {
            var item = sender as MenuItem;
            // Entries are matched by text, so the first item with that text wins; with texts A, B,
            // A, choosing the third selects index 0.
            for (int i = 0; i < coll.Count; i++)
            {
                if (item.Text == coll[i].Text)
                {
                    if (SelectedIndex == i)
                    { return; }
                    // The setter raises SelectedIndexChanged.
                    SelectedIndex = i;
                    return;
                }
            }
        }

        public event System.EventHandler<System.EventArgs> SelectedIndexChanged;
        private void OnSelectedIndexChanged()
        {
            if (SelectedIndexChanged != null)
            {
                SelectedIndexChanged(this, System.EventArgs.Empty);
            }
        }

        int selectedIndex = -1;
        public int SelectedIndex
        {
            get
            {
                return selectedIndex;
            }
            set
            {
                // Setting the same index again does nothing and raises no event.
                if (selectedIndex == value)
                { return; }
                selectedIndex = value;
                if (ReplaceMainText)
                {
                    // A value of -1 clears the main button's text; any other value must be a valid
                    // index into Items.
                    btnImageText.Text = value != -1 ? (string)coll[value].Text : string.Empty;
                }
                // The main image is replaced only when the chosen entry has an Image, and then its
                // ImageUnchecked picture is the one shown.
                if (ReplaceMainImage && value != -1)
                {
                    var itemExt = coll[value];
                    if (itemExt.Image != null)
                    {
                        Image = itemExt.ImageUnchecked;
                        btnImageText.Invalidate();
                    }
                }
                OnSelectedIndexChanged();
            }
        }

        public bool ReplaceMainText { get; set; }
        public bool ReplaceMainImage { get; set; }

        public List<ListItemExt> Items
        {
            get
            {
                return coll;
            }
        }

        object syncObj = new object();
        List<ListItemExt> list = new List<ListItemExt>();

        /// <summary>
        /// Set once a delayed enter has forced the hover look, which tells OnMouseLeave that it has
        /// something to undo.
        /// </summary>
        bool updateRequestForMouseEnter = false;

        bool hover = false;
        public bool Hover
        {
            get
            {
                // Hover is read on the delay thread and written on the UI thread, hence the lock.
                lock (syncObj)
                {
                    return hover;
                }
            }
            set
            {
                lock (syncObj)
                {
                    hover = value;
                }
            }
        }

        private void DelayedUpdateRequest()
        {
            var t = new System.Threading.Thread(DelayedUpdate);
            t.Start();
        }

        private void DelayedUpdate()
        {
            // Runs on its own thread; after the 10 ms wait the check is posted back to the UI
            // thread, where it acts only if the pointer has not left in the meantime.
            System.Threading.Thread.Sleep(10);
            SafeEtoGui.SafePost(() =>
            {
                if (CheckHoverEnter)
                {
                    btnImageText.ForceHover = true;
                    btnDropDown.ForceHover = true;
                    btnImageText.Invalidate();
                    btnDropDown.Invalidate();
                }
            });
        }

        bool CheckHoverEnter
        {
            get
            {
                lock (syncObj)
                {
                    if (hover)
                    {
                        // Reading hover and setting the flag happen under one lock, so a leave
                        // cannot slip in between them.
                        updateRequestForMouseEnter = true;
                        return true;
                    }
                    return false;
                }
            }
        }

        bool CheckHoverLeave
        {
            get
            {
                lock (syncObj)
                {
                    // Clearing hover here stops a pending delayed update from forcing the hover
                    // look after the pointer has gone.
                    hover = false;
                    return updateRequestForMouseEnter;
                }
            }
        }
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            Hover = true;
            DelayedUpdateRequest();
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            if (CheckHoverLeave)
            {
                btnImageText.ForceHover = false;
                btnDropDown.ForceHover = false;
                btnImageText.Invalidate();
                btnDropDown.Invalidate();
            }
        }
    }
}
