/*
 * Hosts a CredentialsGscPanel as an Options page. The constructor builds the panel as content,
 * then creates the controller with this view, then reads the page title from the resources
 * registered for the WinForms CredentialsForm type.
 */
#undef htmx

namespace BrameVel.EtoFormGui.FrameworkForms.Options
{
    using System;
    using System.Text;
    using BrameVel.WinFormGui.FrameworkForms.Options;
    using BrameVel.WinFormGui.ObjectModel;
    using Eto.Forms;
    using BrameVel.WinFormGui.Persistence;

    public class CredentialsForm : Panel, ICredentialsFormView
    {
        private CredentialsFormController? controller;
        private CredentialsGscPanel gscPanel = null!;

        public CredentialsForm()
        {
            InitializeComponent();
            // IsDirty and UpdateState forward to this controller without a null check. It is
            // assigned only here and never cleared.
            this.controller = new CredentialsFormController(this);
            Translate();
        }

        public String Text { get; private set; } = null!;

        private void InitializeComponent()
        {
            this.Content = this.gscPanel = new CredentialsGscPanel();
        }

        private void Translate()
        {
            var resource = new System.ComponentModel.ComponentResourceManager(typeof(BrameVel.WinFormGui.FrameworkForms.Options.CredentialsForm));
            this.Text = resource.GetString("$this.Text")!;
        }

        #region ICredentialsFormView

        public bool IsDirty => controller!.IsDirty;

        public void UpdateState(AppState appState) => controller!.UpdateState(appState);

        #endregion ICredentialsFormView
    }
}
