/*
 * Shows a modal notice dialog with a title, an image, notice text, and Cancel and OK buttons. Its
 * texts come from resources, and only OK reports DialogResult.Ok.
 */
using System;
using BrameVel.EtoFormGui.Helpers;
using BrameVel.EtoFormGui.ObjectModel;
using Eto.Drawing;
using Eto.Forms;
using Font = Eto.Drawing.Font;

namespace BrameVel.EtoFormGui.FrameworkForms
{
    public class RedirectionOnFennodexComNoticeForm : Eto.Forms.Dialog
	{
		private Label lblTitle;
		private Label lblNotice;
		private Button btnOK;
		private Button btnCancel;
        private ImageView pictureBox;

        /// <summary>
        /// Stays Cancel unless OK is clicked, so closing by Cancel or the window frame reports
        /// Cancel.
        /// </summary>
        private DialogResult result = DialogResult.Cancel;

        private Bitmap bmpUpdate;

        public RedirectionOnFennodexComNoticeForm()
        {
            // Loaded before InitializeComponent, which places this bitmap into the image view.
            bmpUpdate = Bitmap.FromResource("BrameVel.EtoFormGui.Images.upgrade-to-pro.png");
		    
			InitializeComponent();

            btnOK.Focus();

			ThemeManager.SetActionButtomTheme(btnOK, ThemeManager.CurrentTheme.ActionButton);

		    this.lblTitle.TextColor = Color.FromArgb(255, 128, 0, 255);

            this.Icon = Icon.FromResource("BrameVel.EtoFormGui.Images.license_management.ico");
			// Must run after InitializeComponent, because it writes into labels and buttons
			// created there.
			Translate();

            // DefaultButton is btnOK, assigned in InitializeComponent.
            DefaultButton.Click += DefaultButton_Click;
		}

		public Eto.Forms.DialogResult DialogResult
		{
			get
			{
				return result;
			}
			set
			{
				result = value;
			}
		}

	    private void Translate()
	    {
	        // Keys such as "$this.Text" are read from the resources of the WinForms form type
	        // named here, not this Eto class.
	        var resources = new System.ComponentModel.ComponentResourceManager(typeof(BrameVel.WinFormGui.FrameworkForms.RedirectionOnFennodexComNoticeForm));
            
            this.Title = resources.GetString("$this.Text");
		    this.lblTitle.Text = resources.GetString("lblTitle.Text");
		    this.lblNotice.Text = resources.GetString("lblNotice.Text");
            this.btnCancel.Text = resources.GetString("btnCancel.Text");
            this.btnOK.Text = resources.GetString("btnOk.Text");
	    }

	    private void DefaultButton_Click(object sender, EventArgs e)
	    {
	        // Setting Ok before Close lets the caller read the result once the dialog returns.
	        DialogResult = DialogResult.Ok;
	        Close();
	    }

	    private void InitializeComponent()
	    {
		    this.Width = 700;
		    this.Height = 435;
		    this.BackgroundColor = Colors.White;


            this.DefaultButton = btnOK = new Button
            {
                Height = 54,
                BackgroundColor = Colors.Lime,
                Font = new Font(SystemFonts.Default().Family.Name, Platform.IsMac?16.5f:13f, FontStyle.Bold, FontDecoration.None)
            };            
            this.AbortButton = btnCancel = new Button
            {
                Height = 54,
                Font = SystemFonts.Default(Platform.IsMac?13.5f:10.75f)
            };
		    btnCancel.Click += (sender, e) => Close();

		    var buttonsPanel = new StackLayout
		    {
                Orientation = Orientation.Horizontal,
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                Spacing = 20,
                Items =
		        {
		            new StackLayoutItem(btnCancel, true),
                    new StackLayoutItem(btnOK, true)
		        }
            };


		    Content = new StackLayout
		    {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                VerticalContentAlignment = VerticalAlignment.Stretch,
                Padding = CommonUIHelper.DefaultBorderPadding,
                Items =
                {
                    new StackLayoutItem
                    {
                        Control = new StackLayout
                        {
                            HorizontalContentAlignment = HorizontalAlignment.Stretch,
                            VerticalContentAlignment = VerticalAlignment.Stretch,
                            Padding = new Padding(6,6,6,(Platform.IsMac?0:6)),
                            Spacing = 5,
                            Items =
                            {
                                new StackLayoutItem(lblTitle = new Label
                                {
                                    Width = 600,
                                    TextAlignment = TextAlignment.Center,
                                    Font = new Font(SystemFonts.Default().Family.Name, (Platform.IsMac?26:20), FontStyle.Bold, FontDecoration.None)
                                },false),
                                null,
                                new StackLayoutItem(pictureBox = new ImageView
                                {
                                    Image = bmpUpdate
                                },false),
                                null,
                                new StackLayoutItem(lblNotice = new Label
                                {
                                    Width = 600
                                },false),
                                null
                            }
                        },
                        Expand = true
                    },
                    new StackLayoutItem(buttonsPanel, false)
                }
            };


	    }
    }
}
