/*
 * Shows the result of an update check in a modal Eto dialog that the shared
 * CheckForUpdatesFormController drives through the ICheckForUpdatesFormView members. The
 * constructor builds the controls, creates the controller, and fills captions from the WinForms
 * form's resources. It then wires the events that hand control to the controller: Load calls
 * OnFormLoad, closing calls OnFormClosing, and the OK button and download link forward their
 * clicks. The controller reads and writes the version texts, message, link text and link
 * visibility through the properties at the end.
 */
namespace BrameVel.EtoFormGui.FrameworkForms
{
	using System;

	using Eto;
	using Eto.Drawing;
	using Eto.Forms;

	using BrameVel.EtoFormGui.Helpers;
	using BrameVel.WinFormGui.FrameworkForms;

	/// <summary>
	/// The check for updates form.
	/// </summary>
	public class CheckForUpdatesForm : Dialog, ICheckForUpdatesFormView
	{
		#region Fields

		private readonly CheckForUpdatesFormController controller;

		private Label lblCurrentVersion;
		private TextBox txtCurrentVersion;
		private TextBox txtUpdateVersion;
		private Label lblUpdateVersion;
		private Button btnOK;
		private TextArea txtMessage;
		private LinkButton lnkDownloadPage;
		#endregion

		#region Constructors and Destructor

		///<summary>
		/// Initializes a new instance of the <see cref="CheckForUpdatesForm"/> class.
		///</summary>
		public CheckForUpdatesForm()
		{
			// Controls must exist before the localization lines below set their Text, or those
			// lines would dereference null fields.
			this.InitializeComponent();
			this.controller = new CheckForUpdatesFormController(this);
			Icon = Icon.FromResource("BrameVel.EtoFormGui.Images.BrameVelChameleon.ico");

			// Strings come from the WinForms CheckForUpdatesForm resources, so both front ends
			// share one set of translated captions.
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(WinFormGui.FrameworkForms.CheckForUpdatesForm));
			#region Localize
			this.Title = resources.GetString("$this.Text");
			this.lblCurrentVersion.Text = resources.GetString("lblCurrentVersion.Text");
			this.lblUpdateVersion.Text = resources.GetString("lblUpdateVersion.Text");
			this.btnOK.Text = resources.GetString("btnOK.Text");
			this.lnkDownloadPage.Text = resources.GetString("lnkDownloadPage.Text");
			#endregion
			this.lnkDownloadPage.Click += this.lnkDownloadPage_LinkClicked;

			this.btnOK.Click += this.btnOK_Click;

			this.Load += this.CheckForUpdatesForm_Load;
		}

		#endregion

		#region Methods

		private void InitializeComponent()
		{
			this.Width = 290;
			this.Height = 370;

			this.btnOK = new Button();
			this.DefaultButton = this.btnOK;

			var buttonsLayout = new StackLayout
			{
				Orientation = Orientation.Horizontal,
				Padding = new Padding(0, 12, 0, 0),
				Items = { this.DefaultButton }
			};

			this.Content = new StackLayout
			{
				HorizontalContentAlignment = HorizontalAlignment.Stretch,
				VerticalContentAlignment = VerticalAlignment.Stretch,
				Padding = CommonUIHelper.DefaultBorderPadding,
				Items =
				{
					new StackLayoutItem(
						new StackLayout
						{
							Spacing = 3,
							HorizontalContentAlignment = HorizontalAlignment.Stretch,
							VerticalContentAlignment = VerticalAlignment.Stretch,
							Items =
							{
								new StackLayoutItem(this.lblCurrentVersion = new Label(), false),
								new StackLayoutItem(
									this.txtCurrentVersion = new TextBox
									{
										BackgroundColor = SystemColors.Control,
										ReadOnly = true
									},
									false),
								new Label { Height = 6 },
								new StackLayoutItem(this.lblUpdateVersion = new Label(), false),
								new StackLayoutItem(
									this.txtUpdateVersion = new TextBox
									{
										BackgroundColor = SystemColors.Control,
										ReadOnly = true
									},
									false),
								new Label { Height = 6 },
								new StackLayoutItem(
									this.txtMessage = new TextArea
									{
										BackgroundColor = SystemColors.Control,
										ReadOnly = true,
										Wrap = true,
										AcceptsReturn = true
									},
									true),
								new Label { Height = 6 },
								new StackLayoutItem(this.lnkDownloadPage = new LinkButton(), false)
							}
						},
						true),
					new StackLayoutItem(buttonsLayout, HorizontalAlignment.Right, false)
				}
			};
		}

		private void CheckForUpdatesForm_Load(object sender, EventArgs e)
		{
			this.controller.OnFormLoad();
		}

		/// <summary>
		/// Raises the <see cref="E:Eto.Forms.Window.Closing" /> event.
		/// </summary>
		/// <param name="e">A <see cref="T:System.ComponentModel.CancelEventArgs" /> that contains the event data.</param>
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			// The controller is told before base.OnClosing raises the Closing event, so its
			// handling runs ahead of any subscribers.
			this.controller.OnFormClosing();

			base.OnClosing(e);
		}

		private void lnkDownloadPage_LinkClicked(object sender, EventArgs e)
		{
			this.controller.lnkDownloadPage_LinkClicked();
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			this.controller.btnOK_Click();
			// The dialog closes only after the controller has handled OK.
			this.Close();
		}

		#endregion

		#region Public Properties

		///<summary>
		/// Gets the Controller.
		///</summary>
		public CheckForUpdatesFormController Controller
		{
			get
			{
				return this.controller;
			}
		}

		#endregion

		#region Implemented Interfaces

		#region ICheckForUpdatesFormView

		/// <summary>
		/// Gives the controller the platform window handle through the view interface.
		/// </summary>
		public IntPtr GetHandle()
		{
			return this.NativeHandle;
		}

		public string CurrentVersionText
		{
			get
			{
				return this.txtCurrentVersion.Text;
			}
			set
			{
				this.txtCurrentVersion.Text = value;
			}
		}

		public string UpdateVersionText
		{
			get
			{
				return this.txtUpdateVersion.Text;
			}
			set
			{
				this.txtUpdateVersion.Text = value;
			}
		}

		public string MessageText
		{
			get
			{
				return this.txtMessage.Text;
			}
			set
			{
				this.txtMessage.Text = value;
			}
		}

		public string LinkDownloadPageText
		{
			get
			{
				return this.lnkDownloadPage.Text;
			}
			set
			{
				this.lnkDownloadPage.Text = value;
			}
		}

		/// <summary>
		/// Lets the controller hide the download link, for example when no newer version is
		/// offered.
		/// </summary>
		public bool LinkDownloadPageVisible
		{
			get
			{
				return this.lnkDownloadPage.Visible;
			}
			set
			{
				this.lnkDownloadPage.Visible = value;
			}
		}

		public void CloseIt()
		{
			this.Close();
		}

		/// <summary>
		/// Returns true only when the user picks OK; Cancel or dismissing the box gives false. The
		/// dialog is passed as owner only on WPF and is null on other platforms.
		/// </summary>
		public bool ShowRetryCancelMessageBox(string title, string message)
		{
			return (DialogResult.Ok == MessageBox.Show(
				Platform.IsWpf ? this : null, message, title, MessageBoxButtons.OKCancel, MessageBoxType.Information, MessageBoxDefaultButton.OK));
		}
		#endregion

		#endregion
	}
}
