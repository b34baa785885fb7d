/*
 * Shows a fixed-size modal dialog with a bold title, an explanation and two wide buttons, with all
 * texts loaded at construction from resources keyed to another form type. The default button sets
 * the result to Yes and closes, while the abort button only closes, so the result stays at its
 * initial Cancel.
 */
using Eto.Drawing;
using Eto.Forms;
using System;
using System.Text;
using System.ComponentModel;
using BrameVel.EtoFormGui.Helpers;

namespace BrameVel.EtoFormGui.Forms
{
    public class CrawlLimitReachedForm : Dialog
    {
        private Label lblTitle;
        private Label lblExplain;
        private Button btnOK;
        private Button btnCancel;
        private Bitmap bmpUpdate;
        /// <summary>
        /// Starts as Cancel, so closing by the abort button or the window frame reports Cancel;
        /// only DefaultButton_Click changes it.
        /// </summary>
        private DialogResult result = DialogResult.Cancel;

        public CrawlLimitReachedForm()
        {
			bmpUpdate = Bitmap.FromResource("BrameVel.EtoFormGui.Images.upgrade-to-pro.png");

			// Must run before the colour, icon and Translate steps, because lblTitle,
			// DefaultButton and AbortButton are created inside it.
			this.InitializeComponent();

            lblTitle.TextColor = Color.FromArgb(255, 128, 0, 255);
            this.Icon = Icon.FromResource("BrameVel.EtoFormGui.Images.license_management.ico");

            Translate();

            DefaultButton.Click += DefaultButton_Click;
        }

        public DialogResult DialogResult
        {
            get { return result; }
            set { result = value; }
        }

        private void Translate()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WinFormGui.Forms.CrawlLimitReachedForm));

            this.Title = resources.GetString("$this.Text");
            this.lblTitle.Text = resources.GetString("lblTitle.Text");
            this.lblExplain.Text = resources.GetString("lblExplain.Text");
            // The abort and default buttons take their captions from resource keys for differently
            // named buttons.
            this.AbortButton.Text = resources.GetString("btnCommunity.Text");
            this.DefaultButton.Text = resources.GetString("btnProfessional.Text");
        }

        private void DefaultButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Yes;
            this.Close();
        }

		private void InitializeComponent()
		{
			this.Width = 640;
			this.Height = 320;
			this.BackgroundColor = Colors.White;

            this.DefaultButton = btnOK = new Button()
            {
                Height = 54,
                Font = new Font(SystemFonts.Default().Family.Name, 12, FontStyle.Bold),
                BackgroundColor = Colors.Lime
            };
            this.AbortButton = new Button() { Height = 54 };
            this.AbortButton.Click += (sender, e) =>
            {
                this.Close();
            };

            var pnlButton = new StackLayout()
            {
                Orientation = Orientation.Horizontal,
                Spacing = 20,
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                Items =
                {
                    new StackLayoutItem(AbortButton, true),
                    new StackLayoutItem(DefaultButton, true)
                }
            };

            Content = new StackLayout
            {
				Padding = CommonUIHelper.DefaultBorderPadding,
				VerticalContentAlignment = VerticalAlignment.Stretch,
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                Items =
				{
					new StackLayoutItem(new StackLayout
					{
						Padding = 6,
                        Spacing = 5,
						VerticalContentAlignment = VerticalAlignment.Stretch,
                        HorizontalContentAlignment = HorizontalAlignment.Stretch,
						Items =
						{
							new StackLayoutItem(lblTitle = new Label()
                            {
                                Width = 600,
                                Font = new Font(SystemFonts.Default().Family.Name, 20, FontStyle.Bold),
                                TextAlignment = TextAlignment.Center
                            }, false),
							null,
							new StackLayoutItem(lblExplain = new Label { Width = 600, TextAlignment = TextAlignment.Center, Font = SystemFonts.Default(14) }, false),
							null,
						}
					}, true),
					new StackLayoutItem(pnlButton, false)
				}
			};
        }
    }
}
