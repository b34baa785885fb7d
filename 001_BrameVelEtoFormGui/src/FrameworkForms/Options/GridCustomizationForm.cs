/*
 * Shows the list of grids that have saved customizations, plus a button that restores a grid's
 * defaults, as a passive view driven by GridCustomizationFormController. The controller is created
 * in the constructor and works the view through the IGridCustomizationFormView members: it adds
 * grids to the item collection, binds it with BindData, and reads the selection. List selection
 * changes and button clicks are passed back to it. Each list item keeps its Grid in Tag and the
 * grid name in Key, and removal matches on that Key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using Eto.Forms;
using Eto.Drawing;

using BrameVel.WinFormGui.FrameworkForms.Options;
using BrameVel.WinFormGui.ObjectModel;
using Grid = BrameVel.WinFormGui.ObjectModel.Grid;
using BrameVel.WinFormGui.Persistence;
using BrameVel.WinFormGui.Resources;

namespace BrameVel.EtoFormGui.FrameworkForms.Options
{
	public class GridCustomizationForm : Panel, IGridCustomizationFormView
	{
		private GridCustomizationFormController controller;

		private Eto.Forms.ListItemCollection listBoxGridsCustomizationsDataSource;
		/// <summary>
		/// Set after the first Load, so controller.OnLoad runs only once even if the panel is
		/// loaded again.
		/// </summary>
		private bool loaded = false;

		private Button btnRestoreDefault;
		private ListBox listBoxGridsCustomizations;
		private Label lblEmptyGrids;

		public GridCustomizationForm()
		{
			InitializeComponent();
			controller = new GridCustomizationFormController(this);
			listBoxGridsCustomizationsDataSource = new Eto.Forms.ListItemCollection();
			Translate();
			listBoxGridsCustomizations.SelectedIndexChanged += listBoxGridsCustomizations_SelectedIndexChanged;
			btnRestoreDefault.Click += btnRestoreDefault_Click;
		}

		public string Text { get; private set; }

		private void Translate()
		{
			System.ComponentModel.ComponentResourceManager resources =
					new System.ComponentModel.ComponentResourceManager(typeof(BrameVel.WinFormGui.FrameworkForms.Options.GridCustomizationForm));
			Text = resources.GetString("$this.Text");
			btnRestoreDefault.Text = resources.GetString("btnRestoreDefault.Text");
			lblEmptyGrids.Text = resources.GetString("lblEmptyGrids.Text");
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if (!loaded)
			{
				controller.OnLoad();
			}
			loaded = true;
		}

		#region UI specific code
		#region IGridCustomizationFormView
		public bool LabelEmptyGridsVisible
		{
			get
			{
				return lblEmptyGrids.Visible;
			}

			set
			{
				lblEmptyGrids.Visible = value;
				// On macOS the list box is hidden while the empty label is shown, and shown again
				// when the label is hidden.
				if (Platform.IsMac)
				{
					listBoxGridsCustomizations.Visible = !value;
				}
			}
		}

		public void ListBoxGridsCustomizationsDataSourceAdd(Grid grid)
		{
			var listItem = new ListItem();
			listItem.Key = grid.GridName;
			// The display text is the localized string whose resource key is the grid name, while
			// Key keeps the raw name for matching in ListBoxGridsCustomizationsDataSourceRemove.
			listItem.Text = Strings.ResourceManager.GetString(grid.GridName);
			listItem.Tag = grid;
			listBoxGridsCustomizationsDataSource.Add(listItem);
		}

		public void BindData()
		{
			// The controller calls this after adding items; until then the list box has no data
			// store.
			listBoxGridsCustomizations.DataStore = listBoxGridsCustomizationsDataSource;
		}

		public int ListBoxGridsCustomizationsCount()
		{
			int count = listBoxGridsCustomizationsDataSource.Count;
			return count;
		}

		public Grid GetListBoxGridsCustomizationsGrid(int index)
		{
			// index must lie in 0..ListBoxGridsCustomizationsCount()-1, and Tag holds the Grid
			// stored when the item was added.
			ListItem item = listBoxGridsCustomizationsDataSource[index] as ListItem;
			return item.Tag as Grid;
		}

		public Grid GetListBoxGridsCustomizationsSelectedItem()
		{
			// Returns null when nothing is selected.
			ListItem selectedItem = listBoxGridsCustomizations.SelectedValue as ListItem;
			if (selectedItem == null)
			{
				return null;
			}
			return selectedItem.Tag as Grid;
		}

		public bool ListBoxGridsCustomizationsDataSourceRemove(Grid grid)
		{
			bool result = false;

			// Matches by Key, so only the first item with this grid name is removed, and break
			// ends the loop right after the collection changes. If no name matches, the method
			// returns false and leaves the label as it was.
			foreach (IListItem listItem in listBoxGridsCustomizationsDataSource)
			{
				if (listItem.Key == grid.GridName)
				{
					result = listBoxGridsCustomizationsDataSource.Remove(listItem);
					if (listBoxGridsCustomizationsDataSource.Count == 0)
					{
						LabelEmptyGridsVisible = true;
					}
					break;
				}
			}
			
			return result;
		}

		public bool ButtonRestoreDefaultEnabled
		{
			get => btnRestoreDefault.Enabled;

			set => btnRestoreDefault.Enabled = value;
		}

		public void CenterXNoCustomizationsLabel()
		{
		}
		#endregion
		#endregion

		public bool IsDirty => controller.IsDirty;

		public void UpdateState(AppState appState)
		{
			controller.UpdateState(appState);
		}

		private void listBoxGridsCustomizations_SelectedIndexChanged(object sender, EventArgs e)
		{
			controller.ListBoxGridsCustomizations_SelectedIndexChanged();
		}

		private void btnRestoreDefault_Click(object sender, EventArgs e)
		{
			controller.RestoreDefault();
		}

		/// <summary>
		/// Places the list box and the empty-grids label at the same origin of a PixelLayout 290
		/// wide. On each size change the list stretches to the layout and the label moves to its
		/// centre: a 290x200 layout with a 100x20 label puts it at (95, 90). A width of -1 skips
		/// the adjustment. The restore button sits to the right and starts disabled.
		/// </summary>
		private void InitializeComponent()
		{
			#region Backround Form
			var pl = new PixelLayout() { Width = 290 };
			var backgroundLayout = new StackLayout
			{
				HorizontalContentAlignment = HorizontalAlignment.Left,
				VerticalContentAlignment = VerticalAlignment.Top,
				Items = { new StackLayoutItem(listBoxGridsCustomizations = new ListBox(), VerticalAlignment.Stretch, expand: true) }
			};
			pl.Add(backgroundLayout, 0, 0);
			#endregion
			#region Semitransparent Form

			Control overlayPanel = new Label() { TextAlignment = TextAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
			pl.Add(overlayPanel, 0, 0);
			pl.SizeChanged += (sender, e) =>
			{
				if (pl.Width == -1) return;
				backgroundLayout.Size = new Eto.Drawing.Size(pl.Width, pl.Height);
				pl.Move(overlayPanel, (pl.Width - overlayPanel.Width) / 2, (pl.Height - overlayPanel.Height) / 2);
			};
			this.lblEmptyGrids = (Eto.Forms.Label)overlayPanel;
			#endregion
			#region desing test 2018
			this.Content = new StackLayout
			{
				Orientation = Orientation.Horizontal,
				HorizontalContentAlignment = HorizontalAlignment.Left,
				VerticalContentAlignment = VerticalAlignment.Stretch,
				Spacing = 6,
				Items =
				{
					pl,
					new StackLayoutItem
					(
						this.btnRestoreDefault = new Button{Height = 36, Enabled = false},
						expand: true, 
						alignment: VerticalAlignment.Top
					),
				},
			};
			#endregion
		}
		/// <summary>
		/// Gives the controller the panel's IsDisposed through the view interface.
		/// </summary>
		bool IGridCustomizationFormView.IsDisposed { get => IsDisposed; }
	}
}
