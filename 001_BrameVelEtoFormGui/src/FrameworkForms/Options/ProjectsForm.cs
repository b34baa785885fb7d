/*
 * Shows the project options page: whether to show the start window, whether to reopen the last
 * project, the projects folder (default or a chosen custom path), and three export open-file
 * choices. It is a passive view for ProjectsFormController, which is created in the constructor
 * and reads and writes the page through the IProjectsFormView properties. The folder button click
 * and the custom-location radio change are passed to the controller, and IsDirty and UpdateState
 * also go to it.
 */
using System;
using System.ComponentModel;

using Eto.Forms;
using Eto.Drawing;

using BrameVel.WinFormGui.FrameworkForms.Options;
using BrameVel.WinFormGui.Persistence;

namespace BrameVel.EtoFormGui.FrameworkForms.Options
{
	public class ProjectsForm : Panel, IProjectsFormView
	{
		private ProjectsFormController controller;

		private CheckBox chkOpenLastPrj;
		private CheckBox chkShowStartWindow;
		private GroupBox grpProjectsFolder;
		/// <summary>
		/// Never added to the layout; it only acts as the group controller that makes the two
		/// folder radios exclusive.
		/// </summary>
		private RadioButton rbController;
		private RadioButton radioCustomLocation;
		private RadioButton radioDefaultLocation;
		private Button btnProjectsFolderPath;
		private TextBox txtProjectsFolderPath;
		private GroupBox grpExportTo;
		/// <summary>
		/// Never added to the layout; it groups the three export open-file radios so only one stays
		/// checked.
		/// </summary>
		private RadioButton rbOpenFileController;
		private RadioButton rbOpenFileAlways;
		private RadioButton rbOpenFileNever;
		private RadioButton rbOpenFileAsk;

		public ProjectsForm()
		{
			InitializeComponent();
			controller = new ProjectsFormController(this);
			Translate();
			btnProjectsFolderPath.Click += btnProjectsFolderPath_Click;
			radioCustomLocation.CheckedChanged += radioCustomLocation_CheckedChanged;
		}

		public string Text { get; private set; }

		private void Translate()
		{
			System.ComponentModel.ComponentResourceManager resources =
					new System.ComponentModel.ComponentResourceManager(typeof(BrameVel.WinFormGui.FrameworkForms.Options.ProjectsForm));
			Text = resources.GetString("$this.Text");
			chkOpenLastPrj.Text = resources.GetString("chkOpenLastPrj.Text");
			chkShowStartWindow.Text = resources.GetString("chkShowStartWindow.Text");
			grpProjectsFolder.Text = resources.GetString("grpProjectsFolder.Text");
			radioDefaultLocation.Text = resources.GetString("radioDefaultLocation.Text");
			btnProjectsFolderPath.Text = resources.GetString("btnProjectsFolderPath.Text");
			grpExportTo.Text = resources.GetString("grpExportTo.Text");
			rbOpenFileAlways.Text = resources.GetString("rbOpenFileAlways.Text");
			rbOpenFileNever.Text = resources.GetString("rbOpenFileNever.Text");
			rbOpenFileAsk.Text = resources.GetString("rbOpenFileAsk.Text");
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// The controller's OnLoad is called on every Load event, as this panel keeps no
			// once-only flag.
			controller.OnLoad();
		}

		#region UI specific code
		public string ProjectsFolderPathText
		{
			get => txtProjectsFolderPath.Text;

			set => txtProjectsFolderPath.Text = value;
		}

		public bool RadioCustomLocationChecked
		{
			get => radioCustomLocation.Checked;

			set => radioCustomLocation.Checked = value;
		}

		public bool RadioDefaultLocationChecked
		{
			get => radioDefaultLocation.Checked;

			set => radioDefaultLocation.Checked = value;
		}

		public bool CheckOpenLastPrjChecked
		{
			// Eto's Checked is nullable, and an indeterminate (null) state reads as false.
			get => chkOpenLastPrj.Checked != null ? (bool)chkOpenLastPrj.Checked : false;

			set => chkOpenLastPrj.Checked = value;
		}

		public bool CheckShowStartWindowChecked
		{
			get => chkShowStartWindow.Checked != null ? (bool)chkShowStartWindow.Checked : false;

			set => chkShowStartWindow.Checked = value;
		}

		public bool GroupProjectsFolderEnabled
		{
			get => grpProjectsFolder.Enabled;

			set => grpProjectsFolder.Enabled = value;
		}

		/// <summary>
		/// Implemented explicitly, so these three properties are reachable only through
		/// IProjectsFormView.
		/// </summary>
		bool IProjectsFormView.RadioExportToSheetOfferToOpenAlwaysChecked
		{
			get => rbOpenFileAlways.Checked;

			set => rbOpenFileAlways.Checked = value;
		}

		bool IProjectsFormView.RadioExportToSheetOfferToOpenNeverChecked
		{
			get => rbOpenFileNever.Checked;

			set => rbOpenFileNever.Checked = value;
		}

		bool IProjectsFormView.RadioExportToSheetOfferToOpenAskChecked
		{
			get => rbOpenFileAsk.Checked;

			set => rbOpenFileAsk.Checked = value;
		}

		public void ShowWarningMessageBox(string message, string title)
		{
			// Shows a modal warning over this panel with a single OK button, passed as a delegate
			// to EtoApp.Instance.ShowMessageBox.
			EtoApp.Instance.ShowMessageBox(() =>
			{
				return MessageBox.Show(this, message, title, MessageBoxButtons.OK, MessageBoxType.Warning, MessageBoxDefaultButton.Default);
			});
		}

		/// <summary>
		/// Opens at the Desktop folder. On OK it writes the chosen directory into the ref argument,
		/// checks the custom-location radio (which raises CheckedChanged if it was not already
		/// checked) and returns true. On cancel the argument is left unchanged and the method
		/// returns false.
		/// </summary>
		public bool ShowFolderBrowserDialog(ref string projectsFolderPath)
		{
			bool result = false;

			using (var folderDialog = new SelectFolderDialog())
			{
				folderDialog.Directory = Environment.GetFolderPath(
								Environment.SpecialFolder.Desktop);
				if (folderDialog.ShowDialog(this) == DialogResult.Ok)
				{
					projectsFolderPath = folderDialog.Directory;
					result = true;
					radioCustomLocation.Checked = true;
				}
			}

			return result;
		}
		#endregion

		public bool IsDirty => controller.IsDirty;

		public void UpdateState(AppState appState)
		{
			controller.UpdateState(appState);
		}

		private void btnProjectsFolderPath_Click(object sender, EventArgs e)
		{
			controller.btnProjectsFolderPath_Click();
		}

		private void radioCustomLocation_CheckedChanged(object sender, EventArgs e)
		{
			controller.radioCustomLocation_CheckedChanged();
		}

		/// <summary>
		/// The folder text box is read-only, so the path changes only through the browse button or
		/// ProjectsFolderPathText. Radios built with rbController form one group, and those built
		/// with rbOpenFileController form another.
		/// </summary>
		private void InitializeComponent()
		{
			#region radioControArray
			this.rbController = new RadioButton() { Checked = true };
			this.rbOpenFileController = new RadioButton() { Checked = true };
			#endregion
			#region desing test 2018
			this.Content = new StackLayout
			{
				HorizontalContentAlignment = HorizontalAlignment.Left,
				Spacing = 6,
				Items =
				{
					new StackLayoutItem
					(
						this.chkShowStartWindow = new CheckBox(),
						expand: false
					),
					new StackLayoutItem
					(
						this.chkOpenLastPrj = new CheckBox(),
						expand: false
					),
					new StackLayoutItem
					(
						this.grpProjectsFolder = new GroupBox
						{
							Padding = 6,
							Content = new StackLayout
							{
								HorizontalContentAlignment = HorizontalAlignment.Left,
								Spacing = 6,
								Items =
								{
    								new StackLayoutItem
									(
										this.radioDefaultLocation = new RadioButton(rbController){Checked = true},
										expand: false
									),
									new StackLayoutItem
									(
										new StackLayout
										{
											Orientation = Orientation.Horizontal,
											HorizontalContentAlignment = HorizontalAlignment.Left,
											VerticalContentAlignment = VerticalAlignment.Center,
											Spacing = 6,
											Items =
											{
												new StackLayoutItem
												(
													this.radioCustomLocation = new RadioButton(rbController),
													expand: false
												),
												new StackLayoutItem
												(
													this.txtProjectsFolderPath = new TextBox
													{
														ReadOnly = true,
														BackgroundColor = SystemColors.Control
													},
													expand: true
												),
												new StackLayoutItem
												(
													this.btnProjectsFolderPath = new Button(),
													expand: false
												),
											},
										},
										expand: false
									),
								},
							},
						},
						expand: false
					),
					new StackLayoutItem
					(
						this.grpExportTo = new GroupBox
						{
							Padding = 6,
							Content = new StackLayout
							{
								HorizontalContentAlignment = HorizontalAlignment.Left,
								Spacing = 6,
								Items =
								{
									new StackLayoutItem
									(
										this.rbOpenFileAlways = new RadioButton(rbOpenFileController){Checked = true},
										expand: false
									),
									new StackLayoutItem
									(
										this.rbOpenFileNever = new RadioButton(rbOpenFileController){Checked = true},
										expand:false
									),
									new StackLayoutItem
									(
										this.rbOpenFileAsk =  new RadioButton(rbOpenFileController){Checked = true},
										expand:false
									)
								},
							},
						},
						expand: false
					),
				},
			};
			#endregion
		}
	}
}
