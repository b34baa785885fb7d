/*
 * Builds the Eto menu bar from the descriptor tree in EtoApp.Instance.MainMenuModel.
 * CreateMenuItem turns each descriptor into a separator or a ButtonMenuItemEx and recurses through
 * BuildChildren. After each item is created, WireMenuItem uses event handlers to bind the
 * descriptor's text, icons, command, enabled state and visible state to it, so later changes to
 * the descriptor update the menu. On Mac, the quit, about and settings items go into the
 * application menu slots instead of their parent, and the clipboard items are rebuilt from system
 * commands. ButtonMenuItemEx hides itself by leaving its parent's item collection and inserts
 * itself again when shown.
 */
using System.Linq;
using BrameVel.EtoFormGui.ObjectModel;
using BrameVel.WinFormGui;
using BrameVel.WinFormGui.EditionMediators;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.ObjectModel;
using Eto.Drawing;
using Eto.Forms;

namespace BrameVel.EtoFormGui.Helpers
{
    public static class MenuHelper
    {

        public static void BuildMenu(MenuBar menu)
        {
            // The IsEnabled and IsVisible predicates of the descriptors are evaluated against this
            // mediator.
            IEditionMediator editionMediator = IocContainer.GetEditionMediator();
            foreach (var desc in EtoApp.Instance.MainMenuModel.Groups)
            {
                MenuItem menuItem = CreateMenuItem(desc, editionMediator, menu);
                // The item is created before the skip test, so on Mac a quit, about or settings
                // item is still assigned to its MenuBar slot even though it is not added here.
                if (!IsToSkipInChildren(desc, menu))
                    menu.Items.Add(menuItem);
                ButtonMenuItemEx etoMenu = menuItem as ButtonMenuItemEx;
                // Separators are not ButtonMenuItemEx, so they get no wiring.
                if (etoMenu != null)
                    WireMenuItem(desc, editionMediator, etoMenu);
            }
        }

        #region Create

        public static MenuItem CreateMenuItem(MenuItemDescriptor menuDescr, IEditionMediator editionMediator, MenuBar menu)
        {
            if (menuDescr is MenuItemDescSeparator)
            {
                return new SeparatorMenuItem();
            }

            // Tag keeps the descriptor; the Visible setter reads it later to find the item's
            // siblings.
            ButtonMenuItemEx menuItem = new ButtonMenuItemEx()
            {
                Tag = menuDescr,
                Shortcut = menuDescr.Shortcut
            };
            if (menu.Platform.IsMac)
            {
                switch ( menuDescr.ItemType)
                {
                    case MenuItemDescriptor.MenuItemType.QuitItem:
                        menu.QuitItem = menuItem;
                        break;
                    case MenuItemDescriptor.MenuItemType.AboutItem:
                        menu.AboutItem = menuItem;
                        break;
                    case MenuItemDescriptor.MenuItemType.Settings:
                        menu.ApplicationItems.Add(menuItem);
                        break;
                    // Standard items
                    case MenuItemDescriptor.MenuItemType.Cut:
                    case MenuItemDescriptor.MenuItemType.Copy:
                    case MenuItemDescriptor.MenuItemType.Paste:
                    case MenuItemDescriptor.MenuItemType.Delete:
                    case MenuItemDescriptor.MenuItemType.SelectAll:
                        // Specific buttonMenuItem built with system Command. Aa result wu use native actions on Mac
                        var lookup = menu.SystemCommands.ToLookup(r => r.ID);
                        string id = null;
                        if (menuDescr.ItemType == MenuItemDescriptor.MenuItemType.Cut)
                        {
                            id = "mac_cut";
                        }
                        else if (menuDescr.ItemType == MenuItemDescriptor.MenuItemType.Copy)
                        {
                            id = "mac_copy";
                        }
                        else if (menuDescr.ItemType == MenuItemDescriptor.MenuItemType.Paste)
                        {
                            id = "mac_paste";
                        }
                        else if (menuDescr.ItemType == MenuItemDescriptor.MenuItemType.Delete)
                        {
                            id = "mac_delete";
                        }
                        else if (menuDescr.ItemType == MenuItemDescriptor.MenuItemType.SelectAll)
                        {
                            id = "mac_selectAll";
                        }
                        // The replacement is built from the system command and sets only Tag, so
                        // the Shortcut assigned above does not carry over to it.
                        menuItem = new ButtonMenuItemEx(lookup[id].First())
                        {
                            Tag = menuDescr
                        };

                        break;

                }
            }
            // Children are built for any non-separator descriptor that has items, including those
            // replaced on Mac.
            if (menuDescr.Items != null && menuDescr.Items.Count != 0)
                BuildChildren(menuItem, menuDescr, editionMediator, menu);

            return menuItem;
        }



        private static void WireMenuItem(MenuItemDescriptor menuDescr, IEditionMediator editionMediator,
                                          ButtonMenuItemEx menuItem)
        {
            if (menuDescr is MenuItemDescSeparator)
                return;
            // Text is read from the descriptor now and again on each TextChanged, so the item
            // follows later text changes.
            menuItem.Text = menuDescr.TextSetter();
            menuDescr.TextChanged += (sender, e) => menuItem.Text = menuDescr.TextSetter();
            if (menuDescr.Command != CommandType.NoCommand)
            {
                // Icons exist only for commands with a registered image pair; the enabled image is
                // shown first.
                ResourceImageHelper.IconEnabledDisabledPair bitmaps =
                    ResourceImageHelper.GetByteArrays(menuDescr.Command);
                if (bitmaps != null)
                {
                    menuItem.ImageEnabled = new Bitmap(bitmaps.Enabled);
                    menuItem.ImageDisabled = new Bitmap(bitmaps.Disabled);
                    menuItem.Image = menuItem.ImageEnabled;
                }
            }
            // Command, enabled and visible bindings are made only for descriptors with an action;
            // other items keep their default state.
            if (menuDescr.CommandAction != null)
            {
                var cmd = new Command();
                cmd.Executed += (sender, e) => menuDescr.CommandAction();

                menuItem.Command = cmd;

                // The handlers are attached before the initial Enabled and Visible values are
                // assigned, so if those assignments raise the change events, the item is updated
                // at once.
                menuDescr.EnabledChanged += (sender, e) =>
                {
                    cmd.Enabled = menuDescr.Enabled;
                    // The icon follows the enabled state; an item without icons gets a null Image
                    // in either state.
                    menuItem.Image = menuDescr.Enabled ? menuItem.ImageEnabled : menuItem.ImageDisabled;
                };
                if (menuDescr.IsEnabled != null)
                {
                    menuDescr.Enabled = menuDescr.IsEnabled(editionMediator);
                }
                menuDescr.VisibleChanged += (sender, e) => { menuItem.Visible = menuDescr.Visible; };
                if (menuDescr.IsVisible != null)
                {
                    menuDescr.Visible = menuDescr.IsVisible(editionMediator);
                }
            }
        }


        private static void BuildChildren(ButtonMenuItemEx menuItem, MenuItemDescriptor menuDescr, IEditionMediator editionMediator, MenuBar menu)
        {
            foreach (var childDescr in menuDescr.Items)
            {
                MenuItem childMenu = CreateMenuItem(childDescr, editionMediator, menu);
                if (!IsToSkipInChildren(childDescr, menu))
                    menuItem.Items.Add(childMenu);
                ButtonMenuItemEx ddMenuItem = childMenu as ButtonMenuItemEx;
                if (ddMenuItem != null)
                    WireMenuItem(childDescr, editionMediator, ddMenuItem);

            }
        }

        #endregion

        #region Misc
        /// <summary>
        /// True only on Mac, and only for quit, about and settings, which live in the application
        /// menu instead of in their parent.
        /// </summary>
        private static bool IsToSkipInChildren(MenuItemDescriptor childDescr, MenuBar menu)
        {
            if (childDescr.ItemType == MenuItemDescriptor.MenuItemType.None)
                return false;
            if (!menu.Platform.IsMac)
                return false;
            if (childDescr.ItemType == MenuItemDescriptor.MenuItemType.QuitItem
                || childDescr.ItemType == MenuItemDescriptor.MenuItemType.AboutItem
                || childDescr.ItemType == MenuItemDescriptor.MenuItemType.Settings)
                return true;
            return false;
        }
        #endregion

    }

    public class ButtonMenuItemEx : ButtonMenuItem
    {
        /// <summary>
        /// The parent is remembered when the item is hidden, because the item leaves that parent
        /// and must be inserted back into it when shown.
        /// </summary>
        private Widget detachedParent;
        public virtual Bitmap ImageEnabled { get; set; }
        public virtual Bitmap ImageDisabled { get; set; }

        public ButtonMenuItemEx()
        {
        }

        public ButtonMenuItemEx(Command command) : base(command)
        {
        }

        private bool visible = true;

        public virtual bool Visible
        {
            get { return visible; }
            set
            {
                // Assigning the same value again does nothing, so hiding twice never removes the
                // item twice.
                if (value == visible)
                    return;
                visible = value;
                if (value == false)
                {
                    // Hiding an item that has no parent yet only records the flag. It is never
                    // detached, so a later show finds no detachedParent and changes nothing in the
                    // menu.
                    if (Parent == null)
                        return;
                    MenuItemCollection col = GetParentsItems(Parent);
                    if (col == null)
                        return;
                    detachedParent = Parent;
                    col.Remove(this);
                }
                else
                {
                    // We show the item
                    var menuDescr = Tag as MenuItemDescriptor;
                    if (menuDescr == null)
                        return;
                    var menuDescrParent = menuDescr.Parent;
                    if (menuDescrParent == null)
                        return;
                    // Insert position counts visible earlier siblings in descriptor order, less those
                    // moved to the Mac application menu; for example, with siblings A (hidden),
                    // B (visible) and this item, it goes back at index 1.
                    int position = 0;
                    foreach (var item in menuDescrParent.Items)
                    {
                        if (item == menuDescr)
                            break;
                        if (item.Visible && !(Platform.IsMac
                            && (item.ItemType == MenuItemDescriptor.MenuItemType.QuitItem
                                || item.ItemType == MenuItemDescriptor.MenuItemType.AboutItem
                                || item.ItemType == MenuItemDescriptor.MenuItemType.Settings)))
                            ++position;
                    }
                    // Only an item that was actually detached can be inserted again.
                    if (detachedParent == null)
                        return;
                    var col = GetParentsItems(detachedParent);
                    if (col == null)
                        return;
                    // The position is right only while the parent holds exactly the visible
                    // siblings, in descriptor order.
                    col.Insert(position, this);
                }
            }
        }



        /// <summary>
        /// Only menu bars, context menus and button menu items give a collection; other parents
        /// give null, and both callers then stop.
        /// </summary>
        private static MenuItemCollection GetParentsItems(Widget parent)
        {
            var menuBar = parent as MenuBar;
            if (menuBar != null)
                return menuBar.Items;
            var contextMenu = parent as ContextMenu;
            if (contextMenu != null)
                return contextMenu.Items;
            var buttonMenuItem = parent as ButtonMenuItem;
            if (buttonMenuItem != null)
                return buttonMenuItem.Items;
            return null;
        }
    }
}
