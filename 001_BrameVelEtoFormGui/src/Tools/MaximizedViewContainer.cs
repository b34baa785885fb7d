/*
 * Shows one CustomTabPage enlarged inside a gray, padded frame, topped by a header strip with the
 * page title and a minimize button. SetView places the header and the page into the inner layout
 * and sets the application's IsThereMaximizedView flag. Clicking the button or double-clicking the
 * header both call Minimize. Minimize clears that flag, takes the page out of the layout, selects
 * it again in its own tab control and notifies the application. SetView must have run with a
 * non-null page before Minimize.
 */
using System;
using Eto.Drawing;
using Eto.Forms;
using BrameVel.EtoFormGui.Controls;
using BrameVel.WinFormGui.Resources;

namespace BrameVel.EtoFormGui.Tools
{
	public class MaximizedViewContainer : Panel
	{
		#region Instance variables

		StackLayout layout = null;
		StackLayout slHeader = null;
		CustomImageLinkButton btnMinimize = null;
		Label lblHeader = null;
		Bitmap bmpMinimizeActive = null;
		Bitmap bmpMinimizePassive = null;
		/// <summary>
		/// The page currently shown; Minimize and the title refresh both read it.
		/// </summary>
		CustomTabPage tabPage = null;

		#endregion

		#region Constructor

		public MaximizedViewContainer()
		{
			bmpMinimizeActive = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_MinimizeActive.png");
			bmpMinimizePassive = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_MinimizePassive.png");

			#region Header

			// The button uses the header's background color in every state, so it blends into the
			// strip.
			btnMinimize = new CustomImageLinkButton()
			{
				Name = "btnMinimize",
				Width = 16,
				Height = 16,
				ImageActive = bmpMinimizeActive,
				ImagePassive = bmpMinimizePassive,
				BackgroundColorActive = Color.FromRgb(12965631),
				BackgroundColorPassive = Color.FromRgb(12965631),
				BackgroundColorPressed = Color.FromRgb(12965631)
			};

			slHeader = new StackLayout
			{
				Orientation = Orientation.Horizontal,
				HorizontalContentAlignment = HorizontalAlignment.Stretch,
				VerticalContentAlignment = VerticalAlignment.Center,
				BackgroundColor = Color.FromRgb(12965631),
				Padding = new Padding(5, 1, 1, 1),
				Items =
				{
					new StackLayoutItem(lblHeader = new Label(), false),
					null,
					new StackLayoutItem(btnMinimize, false)
				}
			};

			#endregion

			// The inner layout starts empty; SetView fills it, with the header at index 0 and the
			// page at index 1.
			this.Content = new StackLayout
			{
				HorizontalContentAlignment = HorizontalAlignment.Stretch,
				VerticalContentAlignment = VerticalAlignment.Stretch,
				BackgroundColor = Colors.Gray,
				Padding = 10,
				Items =
				{
					new StackLayoutItem(layout = new StackLayout
					{
						HorizontalContentAlignment = HorizontalAlignment.Stretch,
						VerticalContentAlignment = VerticalAlignment.Stretch,
						BackgroundColor = SystemColors.Control
					}, VerticalAlignment.Stretch, true)
				}
			};

			btnMinimize.Click += new EventHandler<BrameVel.EtoFormGui.Controls.ImageLinkButtonClickEventArgs>(btnMinimize_Click);
			slHeader.MouseDoubleClick += new EventHandler<MouseEventArgs>(slHeader_MouseDoubleClick);
		}

		#endregion

		#region Public methods

		/// <summary>Sets or changes the content</summary>
		/// <param name="tabPage">Content Control</param>
		public void SetView(CustomTabPage tabPage)
		{
			this.tabPage = tabPage;
			// A null page only clears the stored reference; the layout and the application flag
			// stay as they were.
			if (tabPage != null)
			{
				EtoApp.Instance.IsThereMaximizedView = true;
				// Clearing first means a repeated call replaces the header and page instead of
				// adding a second copy.
				layout.Items.Clear();
				layout.Items.Add(slHeader);
				layout.Items.Add(new StackLayoutItem(tabPage, VerticalAlignment.Stretch, true));
			}
			// The refresh reads tabPage.TabTitle, so it runs only for a non-null page.
			if (tabPage != null) this.Instance_LanguageChanged(this, EventArgs.Empty);
		}

		#region Button Click Events

		private void slHeader_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			Minimize();
		}


		private void btnMinimize_Click(object sender, BrameVel.EtoFormGui.Controls.ImageLinkButtonClickEventArgs e)
		{
			Minimize();
		}
		#endregion
		#endregion

		#region Private methods

		/// <summary>Minimizes and carries out related operations</summary>
		private void Minimize()
		{
			EtoApp.Instance.IsThereMaximizedView = false;
			// Index 1 holds the page placed there by SetView; it is removed here before its tab
			// control selects it again.
			layout.Items[1].Control = null;
			tabPage.TabControl.SelectedPage = tabPage;

			EtoApp.Instance.OnMinimizeView(this);
		}

		#endregion

		#region EtoApp Events

		/// <summary>
		/// Sets the localized tooltip and copies the page title into the header; tabPage must be
		/// set.
		/// </summary>
		private void Instance_LanguageChanged(object sender, System.EventArgs e)
		{
			btnMinimize.ToolTip = BrameVel.WinFormGui.Resources.Strings.Restore;

			string title = tabPage.TabTitle;
			lblHeader.Text = title;
		}
		#endregion
	}
}
