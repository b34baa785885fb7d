/*
 * A button opens a context menu built from its Items list, nesting items under a submenu for each
 * non-empty Group. It raises SelectedIndexChanged when a different menu entry is clicked. With
 * Selectable set, entries are radio items bound to one shared controller, so checking one unchecks
 * the others.
 */
using System;
using System.Collections.Generic;
using Eto.Drawing;
using Eto.Forms;

namespace BrameVel.EtoFormGui.Controls
{
	public class CustomDropDown : CustomImageLinkButton
	{
		/// <summary>
		/// Shared controller passed to every RadioImageMenuItem, which makes them one radio group.
		/// </summary>
		RadioMenuItem controllerRadio;
		private ContextMenu menu = new ContextMenu();
		private List<ListItemExt> list = new List<ListItemExt>();
		private int selectedIndex = -1;

		public enum MenuAlignment
		{
			Left,
			Right
		}

		public MenuAlignment AlignMenu { get; set; }
		public bool Selectable { get; set; }
		public CustomDropDown()
		{
			this.Size = new Eto.Drawing.Size(18, 18);
			this.ImageActive = Eto.Drawing.Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_GoDownActive.png");
			this.ImagePassive = Eto.Drawing.Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_GoDownPassive.png");
			this.BackgroundColorActive = Eto.Drawing.SystemColors.Control;
			this.BackgroundColorPassive = Eto.Drawing.SystemColors.Control;
			this.BackgroundColorPressed = Eto.Drawing.SystemColors.Control;
			this.IsLink = false;

			this.controllerRadio = new RadioMenuItem();
			this.Selectable = true;
			this.MouseDown += CustomDropDown_MouseDown;
		}

		/// <summary>
		/// The menu is rebuilt on every press, so changes to Items show up the next time it opens.
		/// Items with a null Group go in at the top level.
		/// </summary>
		void CustomDropDown_MouseDown(object sender, MouseEventArgs e)
		{
			if (!Enabled)
				return;
			menu.Items.Clear();

			var groups = new Dictionary<string, List<ListItemExt>>();

			foreach (var li in list)
			{
				string group = li.Group != null ? li.Group : string.Empty;
				if(!groups.ContainsKey(group))
					groups.Add(group, new List<ListItemExt>());

				groups[group].Add(li);
			}

			foreach(var g in groups.Keys)
			{
				ButtonMenuItem groupHeader = null;
				if (g != string.Empty)
				{
					groupHeader = new ButtonMenuItem();
					groupHeader.Text = g;
					menu.Items.Add(groupHeader);
				}

				foreach (var li in groups[g])
				{ 
					Eto.Forms.MenuItem menuItem = MenuItemFactory(controllerRadio);
					menuItem.Text = li.Text;
					menuItem.Click += menuItem_Click;
					if(groupHeader != null)
						groupHeader.Items.Add(menuItem);
					else
						menu.Items.Add(menuItem);
				}
			}
			
			// selectedIndex is a position in menu.Items, where each group header also takes a
			// slot. A mark is placed only if that slot holds a radio item.
			if (Selectable && selectedIndex >= 0 && selectedIndex < menu.Items.Count && menu.Items[selectedIndex] is RadioImageMenuItem)
				((RadioImageMenuItem)menu.Items[selectedIndex]).Checked = true;

			// Opens below the button, at its left edge or, with Right alignment, at its right
			// edge.
			menu.Show(this, new Eto.Drawing.PointF(AlignMenu == MenuAlignment.Right ? this.Width : 0, this.Height));
		}

		Eto.Forms.MenuItem MenuItemFactory(RadioMenuItem controller)
		{
			if (Selectable)
				return new RadioImageMenuItem(controllerRadio);
			else
				return new ButtonMenuItem();
		}

		/// <summary>
		/// Only top-level entries are searched, so clicks inside group submenus leave selectedIndex
		/// unchanged. Clicking the entry that is already selected raises no event.
		/// </summary>
		void menuItem_Click(object sender, EventArgs e)
		{
			var ddli = sender as Eto.Forms.MenuItem;

			for (int i = 0; i < menu.Items.Count; i++)
			{ 
				if(ddli == menu.Items[i])
				{
					if(selectedIndex == i)
						return;

					selectedIndex = i;
					this.OnSelectedIndexChanged();
					return;
				}
			}
		}

		public event EventHandler<EventArgs> SelectedIndexChanged;
		private void OnSelectedIndexChanged()
		{
			if (SelectedIndexChanged != null)
				SelectedIndexChanged(this, EventArgs.Empty);
		}

		public int SelectedIndex
		{
			get { return selectedIndex; }
			// Setting the index directly does not raise SelectedIndexChanged.
			set { selectedIndex = value;}
		}

		public List<ListItemExt> Items
		{
			get { return list; }
		}
	}

	
}
