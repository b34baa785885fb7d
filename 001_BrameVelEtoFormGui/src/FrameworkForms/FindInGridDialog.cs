/*
 * Searches a DataGridViewExView for text as a dialog that stays open between searches. Find reads
 * the text and the match-case and search-up boxes. It asks the grid's FindRow to search from the
 * selected row and the column of the previous hit. On a hit it selects and scrolls to the row and
 * remembers the column, so pressing Find again continues past it; on a miss it shows a message.
 * Cancel closes the dialog.
 */
namespace BrameVel.EtoFormGui.FrameworkForms
{
	using System;
	using System.Globalization;

	using Eto;
	using Eto.Drawing;
	using Eto.Forms;

	using BrameVel.EtoFormGui.Controls.DataGridViewEx;
	using BrameVel.EtoFormGui.Helpers;
	using BrameVel.WinFormGui.Resources;

	/// <summary>
	/// The find in grid dialog.
	/// </summary>
	public class FindInGridDialog : Dialog
	{
		#region Fields

		private readonly DataGridViewExView grid;
		/// <summary>
		/// Column of the last match; starts at 0 and is changed only after a successful find.
		/// </summary>
		private int lastRowColumn;

		private Label lblFindWhat;
		private TextBox txtFindWhat;
		private CheckBox chkMatchCase;
		private CheckBox chkSearchUp;
		private Button btnFind;
		private Button btnCancel;

		#endregion

		#region Constructors and Destructor

		/// <summary>
		/// Initializes a new instance of the <see cref="FindInGridDialog"/> class.
		/// </summary>
		/// <param name="grid">
		/// The grid.
		/// </param>
		public FindInGridDialog(DataGridViewExView grid)
		{
			this.InitializeComponent();

			this.grid = grid;

			Icon = Icon.FromResource("BrameVel.EtoFormGui.Images.find_in_grid.ico");

			var resources = new System.ComponentModel.ComponentResourceManager(typeof(WinFormGui.FrameworkForms.FindInGridDialog));
			#region Localize
			this.Title = resources.GetString("$this.Text");
			this.lblFindWhat.Text = resources.GetString("lblFindWhat.Text");
			this.chkMatchCase.Text = resources.GetString("chkMatchCase.Text");
			this.chkSearchUp.Text = resources.GetString("chkSearchUp.Text");
			this.btnCancel.Text = resources.GetString("btnCancel.Text");
			this.btnFind.Text = resources.GetString("btnFind.Text");
			#endregion
			this.DefaultButton.Click += this.btnFind_Click;

			this.txtFindWhat.Focus();
		}

		#endregion

		#region Methods

		/// <summary>
		/// The Mac gets a shorter window and puts Cancel before Find, while other platforms put
		/// Find first.
		/// </summary>
		private void InitializeComponent()
		{
			this.Width = 450;
			this.Height = this.Platform.IsMac ? 196 : 221;

			this.btnFind = new Button();
			this.DefaultButton = this.btnFind;
			this.btnCancel = new Button();
			this.AbortButton = this.btnCancel;
			this.AbortButton.Click += (sender, e) => this.Close();

			var buttonsLayout = new StackLayout
			{
				Orientation = Orientation.Horizontal,
				Padding = new Padding(0, 12, 0, 0),
				Items =
				{
					this.Platform.IsMac ? this.AbortButton : this.DefaultButton,
					new Label { Width = 12 },
					this.Platform.IsMac ? this.DefaultButton : this.AbortButton
				}
			};

			this.Content = new StackLayout
			{
				HorizontalContentAlignment = HorizontalAlignment.Stretch,
				Padding = CommonUIHelper.DefaultBorderPadding,
				Items =
				{
					new StackLayoutItem(
						new StackLayout
						{
							Spacing = 6,
							HorizontalContentAlignment = HorizontalAlignment.Stretch,
							Items =
							{
								new StackLayoutItem(this.lblFindWhat = new Label(), false),
								new StackLayoutItem(this.txtFindWhat = new TextBox(), false),
								new Label { Height = 6 },
								new StackLayoutItem(this.chkMatchCase = new CheckBox(), false),
								new StackLayoutItem(this.chkSearchUp = new CheckBox(), false)
							}
						},
						false),
					new StackLayoutItem(buttonsLayout, HorizontalAlignment.Right, false)
				}
			};
		}

		private void btnFind_Click(object sender, EventArgs e)
		{
			string text = this.txtFindWhat.Text;
			if (string.IsNullOrEmpty(text))
			{
				// An empty search does nothing and shows no message.
				return;
			}

			// An unset (null) check state counts as unchecked.
			bool matchCase = this.chkMatchCase.Checked.HasValue ? this.chkMatchCase.Checked.Value : false;
			bool searchUp = this.chkSearchUp.Checked.HasValue ? this.chkSearchUp.Checked.Value : false;
			// With no selection (-1) the search starts at row 0.
			int rowIndex = this.grid.SelectedRow != -1 ? this.grid.SelectedRow : 0;

			int row;
			int column;
			bool isTextFullyMatched;
			bool wasFound = this.grid.FindRow(
				searchUp,
				matchCase,
				rowIndex,
				this.lastRowColumn,
				text,
				out row,
				out column,
				out isTextFullyMatched);

			if (!wasFound)
			{
				string message = string.Format(CultureInfo.CurrentCulture, WinFormGui.Resources.Strings.MessageCannotFindWhatMask, text);
				EtoApp.Instance.ShowMessageBox(
					() => MessageBox.Show(this, message, Strings.MessageTitleInformation));
				return;
			}

			// Storing the hit column lets the next FindRow call resume within the same row instead
			// of returning the same cell.
			this.lastRowColumn = column;

			this.grid.SelectRow(row);
			this.grid.ScrollToRow(row);
		}

		#endregion
	}
}
