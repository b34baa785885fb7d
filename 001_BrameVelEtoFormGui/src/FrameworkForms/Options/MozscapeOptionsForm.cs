/*
 * Provides an options page whose whole content is one MozCredentialsPanel. The constructor builds
 * the panel first, then creates MozscapeOptionsFormController and loads the page caption from the
 * WinForms page's resources. The IOptionsForm members read the dirty flag from the panel and pass
 * UpdateState to it, not to the controller.
 */
namespace BrameVel.EtoFormGui.FrameworkForms.Options
{
	using Eto.Forms;

	using BrameVel.EtoFormGui.Controls;
	using BrameVel.WinFormGui.FrameworkForms.Options;
	using BrameVel.WinFormGui.Persistence;

	#region departed
	/// <summary>
	/// The mozscape options form presenter.
	/// </summary>
	#endregion
	public class MozscapeOptionsForm : Panel, IMozscapeOptionsFormView
	{
		#region Fields

		private MozscapeOptionsFormController controller;

		private MozCredentialsPanel mozCredentialsPanel;

		#endregion

		#region Constructors and Destructor

		#region departed
		/// <summary>
		/// Initializes a new instance of the <see cref="MozscapeOptionsForm"/> class. 
		/// </summary>
		#endregion
		public MozscapeOptionsForm()
		{
			InitializeComponent();
			this.controller = new MozscapeOptionsFormController(this);
			this.Translate();
		}

		#endregion

		#region Public Properties

		public string Text { get; private set; }

		#endregion

		#region Methods

		private void InitializeComponent()
		{
			this.Content = this.mozCredentialsPanel = new MozCredentialsPanel();
		}

		private void Translate()
		{
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(WinFormGui.FrameworkForms.Options.MozscapeOptionsForm));

			#region Localize
			this.Text = resources.GetString("$this.Text");
			#endregion
		}

		#region Implemented Interfaces

		#region IOptionsForm

		/// <summary>
		/// Unsaved changes are tracked by the credentials panel.
		/// </summary>
		public bool IsDirty
		{
			get
			{
				return mozCredentialsPanel.IsDirty;
			}
		}

		public void UpdateState(AppState appState)
		{
			mozCredentialsPanel.UpdateState(appState);
		}

		#endregion

		#endregion
		#endregion
	}
}
