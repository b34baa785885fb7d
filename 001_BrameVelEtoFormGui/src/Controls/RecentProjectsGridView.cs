/*
 * Shows recent projects in an Eto grid with a name column, a last-modified column and three icon
 * columns for rename, open and delete, and serves as the view for
 * RecentProjectsGridViewController. The constructor builds the columns, wires the grid events and
 * then calls the controller's Init. Clicks and double-clicks go to the controller as row and
 * column indexes. The controller calls back through the IRecentProjectsGridView members to bind
 * data, select rows, start a rename edit and show message boxes. The row whose name matches the
 * last opened project gets disabled icon variants.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Eto.Drawing;
using Eto.Forms;
using BrameVel.EtoFormGui.Controls.DataGridViewEx;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.ObjectModel;

namespace BrameVel.EtoFormGui.Controls
{
	public class RecentProjectsGridView : DataGridViewExView, IRecentProjectsGridView
	{
		private readonly RecentProjectsGridViewController controller;
		/// <summary>
		/// Icons are static, so they are loaded from embedded resources once and shared by every
		/// instance; each action has an enabled and a disabled variant, and imgEmpty is shown when
		/// no icon applies.
		/// </summary>
		private static readonly Bitmap imgRenamed = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_PencilTool.png");
		private static readonly Bitmap imgRenamedDisabled = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_PencilTool_Disabled.png");
		private static readonly Bitmap imgOpen = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Open.png");
		private static readonly Bitmap imgOpenDisabled = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Open_Disabled.png");
		private static readonly Bitmap imgDelete = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Delete.png");
		private static readonly Bitmap imgDeleteDisabled = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Delete_Disabled.png");
		private static readonly Bitmap imgEmpty = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_blank.png");
		private GridColumnEx colProjectName;
		private GridColumnEx colLastModified;
		private GridColumnEx colRename;
		private GridColumnEx colOpen;
		private GridColumnEx colDelete;
		/// <summary>
		/// Positions of the columns in the order the constructor adds them; GetProjectOperation
		/// compares clicked column indexes against these.
		/// </summary>
		private int colProjectNameIndex;
		private int colLastModifiedIndex;
		private int colRenameIndex;
		private int colOpenIndex;
		private int colDeleteIndex;
		ContextMenu contextMenu;
		private DataGridViewExView gridRecentProjects;

		public RecentProjectsGridView()
		{
			this.ShowPickColumns = false;
			// The control is its own grid, so gridRecentProjects is simply another reference to
			// this.
			gridRecentProjects = this;
			this.contextMenu = new ContextMenu();

			// The controller exists before the columns do, but Init runs only at the end of the
			// constructor, once columns and event handlers are in place.
			controller = new RecentProjectsGridViewController(this);
			// Incremented after each AddPickColumn, so the index fields follow add order: name 0,
			// last modified 1, rename 2, open 3, delete 4. Reordering the calls changes which
			// column triggers which operation.
			int colIndex = 0;

			// Setup the grid columns
			gridRecentProjects.AddPickColumn<Project>(colProjectName = new GridColumnEx<Project>
				{
					Name = "colProjectName",
					DataCell = new TextBoxCell { Binding = Binding.Property((Project r) => r.Name), TextAlignment = TextAlignment.Left },
					Editable = false,
					AutoSize = false,
					Sortable = true,
					Width = (Platform.IsMac ? 167 : 145)
				},
				typeof(BrameVel.WinFormGui.Controls.RecentProjectsGridView),
				true, true, true,
				x => x.Name,
				typeof(string),
				true,
				TextAlignment.Left);
			this.colProjectNameIndex = colIndex++;

			// The cell shows a formatted short date string, while the sort getter below returns
			// the raw DateTime, so sorting is chronological rather than by the displayed text.
			gridRecentProjects.AddPickColumn<Project>(colLastModified = new GridColumnEx<Project>
				{
					Name = "colLastModified",
					DataCell = new TextBoxCell { Binding = Binding.Property((Project r) => FormatHelper.GetShortDateString(r.LastModified)), TextAlignment = TextAlignment.Center },
					Editable = false,
					AutoSize = false,
					Resizable = true,
					Sortable = true,
					Width = 85
				},
				typeof(BrameVel.WinFormGui.Controls.RecentProjectsGridView),
				true, true, true,
				x => x.LastModified,
				typeof(DateTime),
				true,
				TextAlignment.Center
				);
			colLastModifiedIndex = colIndex++;


			// The three icon columns bind an image computed per row and give an empty string as
			// their value, so they carry no data of their own.
			gridRecentProjects.AddPickColumn<Project>(colRename = new GridColumnEx
				{
					Name = "colRename",
					DataCell = new ImageViewCell { Binding = Binding.Property<Project, Image>(r => GetImageRenamed(r)) },
					Editable = false,
					AutoSize = false,
					Sortable = false,
					Width = 20
				},
				typeof(BrameVel.WinFormGui.Controls.RecentProjectsGridView),
				r: false, o: false, ch: true,
				getValue: x => string.Empty,
				dataType: typeof(string)
				);
			this.colRenameIndex = colIndex++;

			gridRecentProjects.AddPickColumn<Project>(colOpen = new GridColumnEx
				{
					Name = "colOpen",
					DataCell = new ImageViewCell { Binding = Binding.Property<Project, Image>(r => GetImageOpen(r)) },
					Editable = false,
					AutoSize = false,
					Sortable = false,
					Width = 20
				},
				typeof(BrameVel.WinFormGui.Controls.RecentProjectsGridView),
				r: false, o: false, ch: true,
				getValue: x => string.Empty,
				dataType: typeof(string)
				);
			this.colOpenIndex = colIndex++;


			gridRecentProjects.AddPickColumn<Project>(colDelete = new GridColumnEx
				{
					Name = "colDelete",
					DataCell = new ImageViewCell { Binding = Binding.Property<Project, Image>(r => GetImageDelete(r)) },
					Editable = false,
					AutoSize = false,
					Sortable = false,
					Width = 20
				},
				typeof(BrameVel.WinFormGui.Controls.RecentProjectsGridView),
				r: false, o: false, ch: true,
				getValue: x => string.Empty,
				dataType: typeof(string)
				);
			this.colDeleteIndex = colIndex++;

			this.gridRecentProjects.MandatoryColumns = new List<object>();

			this.gridRecentProjects.CellClick += gridRecentProjects_CellClick;
			this.gridRecentProjects.CellDoubleClick += gridRecentProjects_CellDoubleClick;
			this.gridRecentProjects.CellEdited += gridRecentProjects_CellEdited;
			this.gridRecentProjects.RightMouseButtonClicked += gridRecentProjects_RightMouseButtonClicked;

			var inDesigner = LicenseManager.UsageMode == LicenseUsageMode.Designtime;
			controller.Init(inDesigner);
		}

		private void gridRecentProjects_RightMouseButtonClicked(object sender, EventArgs e)
		{
			// The menu is rebuilt on every right-click from the grid's current items; a null item
			// becomes a separator.
			this.contextMenu.Items.Clear();
			foreach (var item in gridRecentProjects.GetContextMenuItems())
			{
				if (item == null)
				{
					this.contextMenu.Items.AddSeparator();
				}
				else
				{
					this.contextMenu.Items.Add(item);
				}
			}
			this.contextMenu.Show(this);
		}

		void IRecentProjectsGridView.ShowErrorMessageBox(string title, string message)
		{
			EtoApp.Instance.ShowMessageBox(() => MessageBox.Show(this, message, title, MessageBoxButtons.OK, MessageBoxType.Error));
		}

		bool IRecentProjectsGridView.AskDeletionConfirmation(string title, string message)
		{
			// The result is set inside the lambda, so if the dialog does not run or returns
			// anything but Yes, the starting None makes the method answer false.
			DialogResult dialogResult = DialogResult.None;
			
			EtoApp.Instance.ShowMessageBox(() => dialogResult = 
				MessageBox.Show(this, message, title, MessageBoxButtons.YesNo, MessageBoxType.Warning, MessageBoxDefaultButton.No) 
				);
			return dialogResult == DialogResult.Yes;
		}

		private bool LoadProject(GridCellMouseEventArgs e)
		{
			var project = e.Item as Project;
			return controller.LoadProject(project);
		}

		internal void LoadProjectsGroup()
		{
			controller.LoadProjectsGroup();
		}

		void IRecentProjectsGridView.BindProjects(ProjectCollection projects)
		{
			var store = new FilterCollection<Project>(projects);
			this.gridRecentProjects.DataStore = store;
		}

		int IRecentProjectsGridView.GetFirstColumnIndex()
		{
			// Returns the index of the first visible column, or -1 when no column is visible.
			int res = -1;
			for (int i = 0; i < gridRecentProjects.Columns.Count; i++)
			{
				if (gridRecentProjects.Columns[i].Visible)
				{
					res = i;
					break;
				}
			}
			return res;
		}

		int IRecentProjectsGridView.GetRowsCount()
		{
			// Count and ElementAt enumerate the data store, so row indexes are positions in its
			// enumeration order; ElementAt throws ArgumentOutOfRangeException outside 0..count-1.
			return gridRecentProjects.DataStore.Count();
		}

		Project IRecentProjectsGridView.GetProjectAtRow(int idx)
		{
			return gridRecentProjects.DataStore.ElementAt(idx) as Project;
		}

		void IRecentProjectsGridView.ClearRowsSelection()
		{
			//Not supported by EtoForms GridView
		}

		void IRecentProjectsGridView.SelectRowAndCell(int rowIndex, int cellIndex)
		{
			this.gridRecentProjects.SelectRow(rowIndex);
		}

		RecentProjectsGridViewController.ProjectOperation IRecentProjectsGridView.GetProjectOperation(int colIndex)
		{
			// Maps a clicked column to an action, e.g. index 3 gives Open; the name and date
			// columns (0 and 1) and any other index give None.
			if (colIndex == this.colOpenIndex)
			{
				return RecentProjectsGridViewController.ProjectOperation.Open;
			}
			if (colIndex == this.colRenameIndex)
			{
				return RecentProjectsGridViewController.ProjectOperation.Rename;
			}
			if (colIndex == this.colDeleteIndex)
			{
				return RecentProjectsGridViewController.ProjectOperation.Delete;
			}
			return RecentProjectsGridViewController.ProjectOperation.None;
		}

		private void gridRecentProjects_CellClick(object sender, GridCellMouseEventArgs e)
		{
			controller.gridRecentProjects_CellClick(e.Row, e.Column);
		}

		int IRecentProjectsGridView.GetNameColumnIndex()
		{
			return this.colProjectName.DisplayIndex;
		}

		/// <summary>
		/// Hold the cell to edit until the deferred call runs; a second StartEditCell before then
		/// overwrites them, so the deferred edit uses the latest cell.
		/// </summary>
		int rowIndex1;
		int colIndex1;

		void IRecentProjectsGridView.StartEditCell(int rowIndex, int colIndex)
		{
			this.rowIndex1 = rowIndex;
			this.colIndex1 = colIndex;

			// The edit is queued on the UI thread rather than started at once; the name column is
			// editable only for this edit and is locked again in gridRecentProjects_CellEdited.
			Application.Instance.AsyncInvoke(delegate
				{
					this.colProjectName.Editable = true;
					gridRecentProjects.BeginEdit(this.rowIndex1, this.colIndex1);
				});
		}

		private void gridRecentProjects_CellFormatting(object sender, GridCellFormatEventArgs e)
		{
			if (!controller.ProcessEvents)
				return;
			if (e.Row < 0)
				return;

			var currentRowProject = e.Item as Project;
			if (currentRowProject == null)
				return; //Not bound yet

			var projectLastOpened = TheApp.Instance.AppState.LastProject;
			if (projectLastOpened == null || projectLastOpened.Trim().Length == 0)
				return;

			bool highlight = string.Compare(projectLastOpened, currentRowProject.Name, StringComparison.InvariantCultureIgnoreCase) == 0;
			if (highlight)
            {
				e.BackgroundColor = Colors.DarkGray;
				e.ForegroundColor = SystemColors.ControlText;
			}
			else
            {
				e.BackgroundColor = Colors.White;
				e.ForegroundColor = SystemColors.ControlText;
			}
		}

		private void gridRecentProjects_CellEdited(object sender, GridViewCellEventArgs e)
		{
			if (e.Row < 0)
				return;

			//EtoBUG
			//Sometimes "CellEventArgs.Grid.IsDisposed" is "true"
			//but "CellEventArgs.Grid" is still accessible
			if (gridRecentProjects == null || gridRecentProjects.IsDisposed)
				return;

			// Locks the name column again and commits the new text before letting the controller
			// finish the rename.
			colProjectName.Editable = false;
			gridRecentProjects.CommitEdit();
			controller.EndEditCell();
		}

		private void gridRecentProjects_CellDoubleClick(object sender, GridCellMouseEventArgs e)
		{
			controller.gridRecentProjects_CellDoubleClick(e.Row, e.Column);
		}

		/// <summary>
		/// Each icon getter returns the empty image when CheckForEmptyImage fails, the disabled
		/// variant for the row whose name matches the last opened project ignoring case, and the
		/// normal icon otherwise; e.g. with LastProject "Alpha", a row named "ALPHA" gets
		/// imgOpenDisabled.
		/// </summary>
		private Bitmap GetImageOpen(Project currentRowProject)
		{
			if (!CheckForEmptyImage(currentRowProject))
				return imgEmpty;

			if (string.Compare(TheApp.Instance.AppState.LastProject, currentRowProject.Name, StringComparison.InvariantCultureIgnoreCase) == 0)
				return imgOpenDisabled;

			return imgOpen;
		}
		private Bitmap GetImageDelete(Project currentRowProject)
		{
			if (!CheckForEmptyImage(currentRowProject))
				return imgEmpty;

			if (string.Compare(TheApp.Instance.AppState.LastProject, currentRowProject.Name, StringComparison.InvariantCultureIgnoreCase) == 0)
				return imgDeleteDisabled;

			return imgDelete;
		}
		private Bitmap GetImageRenamed(Project currentRowProject)
		{
			if (!CheckForEmptyImage(currentRowProject))
				return imgEmpty;

			if (string.Compare(TheApp.Instance.AppState.LastProject, currentRowProject.Name, StringComparison.InvariantCultureIgnoreCase) == 0)
				return imgRenamedDisabled;

			return imgRenamed;
		}

		/// <summary>
		/// Returns false, meaning show no icon, when the row has no project yet or the last opened
		/// project is null, empty or only whitespace.
		/// </summary>
		private bool CheckForEmptyImage(Project currentRowProject)
		{
			if (currentRowProject == null)
				return false;

			var projectLastOpened = TheApp.Instance.AppState.LastProject;
			if (projectLastOpened == null || projectLastOpened.Trim().Length == 0)
				return false;

			return true;
		}

	}



}
