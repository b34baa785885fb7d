using Eto.Drawing;
using Eto.Forms;
using BrameVel.EtoFormGui.Controls;
using BrameVel.EtoFormGui.Controls.DataGridViewEx;

namespace BrameVel.EtoFormGui.Forms
{
	partial class ManageSessionsFormView
	{
		private Label lblTotSessions;
		private TextBox txtTotSessions;
		private Label lblExplaination;
		private PixelLayout pl;
		private Helpers.EmptyControlC2A emptyGridC2A;
		private TextProgressBarView progressBar;
		private DataGridViewExView dgvData;

		void InitializeComponent()
		{
			pl = new PixelLayout();
			dgvData = new DataGridViewExView();

			int emptyGridC2AWidth = 300;
			int progressBarWidth = 300;

			emptyGridC2A = new Helpers.EmptyControlC2A(dgvData) { Width = emptyGridC2AWidth };
			progressBar = new TextProgressBarView { Indeterminate = true, Width = progressBarWidth, Visible = false };

			pl.Add(dgvData, new Point(0, 0));
			pl.Add(emptyGridC2A, new Point(0, 0));
			pl.Add(progressBar, new Point(0, 0));

			pl.SizeChanged += (sender, e) =>
			{
				if (pl.Width == -1)
					return;

				dgvData.Size = new Size(pl.Width, pl.Height);
				pl.Move(emptyGridC2A, new Point((pl.Width - emptyGridC2AWidth) / 2, pl.Height / 4));
				pl.Move(progressBar, new Point((pl.Width - progressBarWidth) / 2, pl.Height / 4));

			};

			var tableLayout = new TableLayout
			{
				Spacing = new Size(0, 6),
				Rows =
				{
					new StackLayout
					{
						Orientation = Orientation.Horizontal,
						VerticalContentAlignment = VerticalAlignment.Center,
						Items = {
							new StackLayoutItem(lblTotSessions = new Label()),
							new StackLayoutItem(txtTotSessions = new TextBox
							{
								Text = "",
								ReadOnly = true,
								Width = 50,
								BackgroundColor = SystemColors.Control,
								TextAlignment = TextAlignment.Center,
								ShowBorder = false
							}),
						}
					}
				}
			};

			var help = new TableLayout
			{
				Spacing = new Size(6, 6),
				Rows =
				{
					new TableLayout {
						Padding = new Padding(0),
						Spacing = new Size(6, 6),
						Rows = {
							new TableRow(
								lblExplaination = new Label{ Text = "Use the buttons above, or right click on a Crawl Session row to perform an action against it." }
							)
						}
					},
					
					new TableLayout
					{
						Padding = new Padding(0),
						Spacing = new Size(0, 0),
						Rows =
						{
							pl
						}
					}
				}
			};
			tableLayout.Rows.Add(help);
			Content = tableLayout;
		}
	}
}
