using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Eto.Forms;
using BrameVel.WinFormGui;
using BrameVel.WinFormGui.EditionMediators;
using BrameVel.WinFormGui.ObjectModel;

namespace BrameVel.EtoFormGui.ObjectModel
{
    /// <summary>
    /// Not inheriting from Eto.Forms.MenuItem because they are sealed classes.
    /// Instead this is a class to describe a menu item that will be converted 
    /// to the system specific menu when needed.
    /// </summary>
    public class MenuItemDescriptor
    {
        /// <summary>
        /// Shared by every descriptor and read when TextSetter is called, so captions follow the
        /// culture in effect at that moment.
        /// </summary>
        public static ComponentResourceManager resMan;

        static MenuItemDescriptor()
        {
            resMan = new ComponentResourceManager(typeof(WinFormGui.MainForm));
        }

        /// <summary>
        /// Any command other than None gets a default action that invokes that command.
        /// CommandAction can be replaced afterwards, and None leaves it null.
        /// </summary>
        public MenuItemDescriptor(CommandType cmd)
        {
            this.Command = cmd;
            if(cmd != CommandType.None)
            {
                // Reads this.Command when the action runs instead of capturing cmd, so the value
                // used is the one stored when the item is activated.
                this.CommandAction = () => { TheApp.Instance.Commands.Invoke(this.Command); };
            }
        }

        public enum MenuItemType
        {
            Normal,
            QuitItem,
            AboutItem,
            Settings,
            Cut,
            Copy,
            Paste,
            Delete,
            SelectAll,
            None = Normal
        }

        public MenuItemType ItemType { get; set; }

        public CommandType Command { get; private set; }

        public Action CommandAction { get; set; }

        public Func<string> TextSetter { get; set; }

        public Keys Shortcut { get; set; }

        /// <summary>
        /// When this property is not null, then the <code>Enabled</code> property 
        /// will be set after this function, every time the edition of the app is changed.
        /// </summary>
        public Func<IEditionMediator, bool> IsEnabled { get; set; }

        /// <summary>
        /// When this property is not null, then the <code>Visible</code> property 
        /// will be set after this function, every time the edition of the app is changed.
        /// </summary>
        public Func<IEditionMediator, bool> IsVisible { get; set; }

        private List<MenuItemDescriptor> items;
        public List<MenuItemDescriptor> Items
        {
            get
            {
                return items;
            }
            set
            {
                // Reassigning the same list does nothing, so items added to that list after it was
                // first assigned do not get their Parent set.
                if (value == items)
                    return;
                items = value;
                if(items != null)
                {
                    foreach(var mid in items)
                    {
                        // Parent is only ever set, never cleared, so items in a list that gets
                        // replaced still point to their old owner.
                        mid.Parent = this;
                    }
                }
            }
        }

        public MenuItemDescriptor Parent { get; set; }

        private bool visible = true;
        public bool Visible
        {
            get { return visible; }
            set
            {
                // Assigning the current value raises no event, so repeated edition updates do not
                // make listeners rebuild anything.
                if (value == visible)
                    return;
                visible = value;
                OnVisibleChanged(EventArgs.Empty);
            }
        }
        public event System.EventHandler VisibleChanged;

        protected void OnVisibleChanged(EventArgs e)
        {
            EventHandler handler = VisibleChanged;
            if (handler != null)
                handler(this, e);
        }

        private bool enabled = true;
        public bool Enabled
        {
            get { return enabled; }
            set
            {
                // Same rule as Visible: EnabledChanged fires only on a real change.
                if (value == enabled)
                    return;
                enabled = value;
                OnEnabledChanged(EventArgs.Empty);
            }
        }
        public event System.EventHandler EnabledChanged;

        protected void OnEnabledChanged(EventArgs e)
        {
            EventHandler handler = EnabledChanged;
            if (handler != null)
                handler(this, e);
        }

        public event EventHandler TextChanged;
        /// <summary>
        /// Public, unlike the other raisers, because MainMenuManager triggers it from outside when
        /// the language changes.
        /// </summary>
        public void OnTextChanged(EventArgs e)
        {
            EventHandler handler = TextChanged;
            if (handler != null)
                handler(this, e);
        }
    }

    /// <summary>
    /// Has no command, action or text; its type alone marks it as a separator.
    /// </summary>
    public class MenuItemDescSeparator : MenuItemDescriptor
    {
        public MenuItemDescSeparator()
            : base(CommandType.None)
        {
        }
    }
}
