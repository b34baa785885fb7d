/*
 * Provides an options page for the API key as an Eto panel implementing IBwtApiKeyFormView, with
 * BwtApiKeyFormController holding the logic. The constructor builds the layout, creates the
 * controller, wires the link, and fills texts from the WinForms page's resources. On load the
 * controller is called after base.OnLoad. The IOptionsForm members pass the dirty flag and
 * UpdateState straight to the controller, and the key text box is read and written through
 * BingApiKeyText.
 */
namespace BrameVel.EtoFormGui.FrameworkForms.Options
{
	using Eto.Drawing;
	using Eto.Forms;

	using System;

	using BrameVel.EtoFormGui.Helpers;
	using BrameVel.WinFormGui.FrameworkForms.Options;
	using BrameVel.WinFormGui.Persistence;

	#region Departed
	/// <summary>
	/// The bwt api key form.
	/// </summary>
	#endregion
	public class BwtApiKeyForm : Panel, IBwtApiKeyFormView
	{
		#region Fields

		private readonly BwtApiKeyFormController controller;

		private Label lblToGetCredentials;
		private LinkButton lnkLblToGetCredentials;
		private Label lblBingApiKey;
		private TextBox txtBingApiKey;
		#endregion

		#region Constructors and Destructor

		#region Departed
		/// <summary>
		/// Initializes a new instance of the <see cref="BwtApiKeyForm"/> class.
		/// </summary>
		#endregion
		public BwtApiKeyForm()
		{
			this.InitializeComponent();
			this.controller = new BwtApiKeyFormController(this);
			this.lnkLblToGetCredentials.Click += this.lnkLblToGetCredentials_Click;
			this.Translate();
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Page caption loaded from resources; it can be set only inside this class.
		/// </summary>
		public string Text { get; private set; }

		#endregion



		#region Methods

		private void InitializeComponent()
		{
			this.Content = new StackLayout
			{
				HorizontalContentAlignment = HorizontalAlignment.Stretch,
				Orientation = Orientation.Vertical,
				VerticalContentAlignment = VerticalAlignment.Top,
				Items =
				{
					new StackLayout
					{
						HorizontalContentAlignment = HorizontalAlignment.Stretch,
						Orientation = Orientation.Vertical,
						Items =
						{
							new StackLayoutItem(
								this.lblToGetCredentials = new Label
								{
									Text = "To get...",
									Wrap = WrapMode.Word
								},
								false),
							new StackLayoutItem(this.lnkLblToGetCredentials = new LinkButton(), false)
						}
					},
					null,
					new StackLayout
					{
						HorizontalContentAlignment = HorizontalAlignment.Stretch,
						Padding = new Padding(25, 0),
						Spacing = 5,
						Items =
						{
							new StackLayout
							{
								HorizontalContentAlignment = HorizontalAlignment.Stretch,
								Items =
								{
									new StackLayoutItem(this.lblBingApiKey = new Label { Text = "API key:" }, false),
									new StackLayoutItem(this.txtBingApiKey = new TextBox(), false)
								}
							}
						}
					},
					null
				}
			};
		}

		private void Translate()
		{
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(WinFormGui.FrameworkForms.Options.BwtApiKeyForm));
			#region Localize
			this.Text = resources.GetString("$this.Text");
			this.lblBingApiKey.Text = resources.GetString("lblBingApiKey.Text");

			string tooltip = resources.GetString("lnkLblToGetCredentials.Text");
			// The resource text is turned into a plain label by removing braces and swapping
			// periods for colons, so "Visit {this page}." becomes "Visit this page:".
			this.lblToGetCredentials.Text = tooltip.Replace("{", "").Replace("}", "").Replace(".", ":");
			// The link shows a fixed address rather than localized text.
			this.lnkLblToGetCredentials.Text = "https://www.bing.com/webmaster/home/api";
			#endregion
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			this.controller.OnFormLoad();
		}

		#region Implemented Interfaces

		#region IOptionsForm

		bool IOptionsForm.IsDirty
		{
			get
			{
				return this.controller.IsDirty;
			}
		}

		void IOptionsForm.UpdateState(AppState appState)
		{
			this.controller.UpdateState(appState);
		}
		#endregion

		#endregion
		#endregion

		#region Methods

		private void lnkLblToGetCredentials_Click(object sender, EventArgs e)
		{
			// The native handle is handed to the controller, which opens the page.
			this.controller.BrowseBingApiKeyPage(this.NativeHandle);
		}

		#region Implemented Interfaces

		#region IBwtApiKeyFormView

		string IBwtApiKeyFormView.BingApiKeyText
		{
			get
			{
				return this.txtBingApiKey.Text;
			}
			set
			{
				this.txtBingApiKey.Text = value;
			}
		}

		void IBwtApiKeyFormView.SetTxtBingApiKeyAsActiveControl()
		{
			this.txtBingApiKey.Focus();
		}

		/// <summary>
		/// This Eto view never reports design mode.
		/// </summary>
		bool IBwtApiKeyFormView.IsDesignMode
		{
			get
			{
				return false;
			}
		}
		#endregion

		#endregion

		#endregion
	}
}
