using System;
using Eto.Forms;
using BrameVel.BL.Filters;
using BrameVel.EtoFormGui.Controls;
using BrameVel.EtoFormGui.Forms;
using BrameVel.Spider;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.Tools;
using System.ComponentModel;

namespace BrameVel.EtoFormGui.Tools {
    /// <summary>
    /// This is the panel for displaying validation informations
    /// </summary>
    public class ValidationWindow : Eto.Forms.Panel, IValidationWindowView, ITabFormRef, ILocalizedTitle {

        ValidationWindowController controller;
        ValidationPanelController panelController;
        ITabForm _tabForm;

        private ValidationPanel validationPanel;

        public ValidationWindow() {
            InitializeComponent();

            // The window drives the panel through the panel's own controller, so it must be taken
            // after InitializeComponent creates the panel.
            this.panelController = this.validationPanel.Controller;

            // make the window localizable
            Instance_LanguageChanged(this, System.EventArgs.Empty);
        }

        private void InitializeComponent() {
            this.validationPanel = new ValidationPanel();
            StackLayout innerLayout = new StackLayout() {
                HorizontalContentAlignment = HorizontalAlignment.Stretch
            };
            innerLayout.Items.Add(new StackLayoutItem(this.validationPanel, VerticalAlignment.Stretch, true));

            StackLayout mainLayout = new StackLayout() {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                Padding = 6,
                Spacing = 6
            };
            mainLayout.Items.Add(new StackLayoutItem(innerLayout, VerticalAlignment.Stretch, true));

            this.Content = mainLayout;
        }

        /// <summary>
        /// Content loads only when the hosting tab is visible.
        /// </summary>
        protected override void OnLoad(System.EventArgs e) {
            base.OnLoad(e);
            if (IsToolVisible()) {
                controller.LoadContent();
            }
        }

        void Instance_LanguageChanged(object sender, System.EventArgs e) {
        }

        public string LocalizedTitle {
            get {
                ComponentResourceManager resources = new ComponentResourceManager(typeof(BrameVel.WinFormGui.Tools.ValidationWindow));
                string text = resources.GetString("$this.Text");
                return text;
            }
        }

        #region IValidationWindowView Membri di
        /// <summary>
        /// Throws if TabForm is unset or is not a CustomTabPage.
        /// </summary>
        public bool IsToolVisible() {
            return ((CustomTabPage)this.TabForm).IsVisible;
        }

        /// <summary>
        /// Sets the content of the validation panel
        /// </summary>
        /// <param name="pageHolder">The page holder.</param>
        public void SetValidationPanelContent(PageHolder pageHolder) {
            // Forwards the page to the inner panel's controller rather than to this window's
            // controller.
            this.panelController.SetContent(pageHolder);
        }

        /// <summary>
        /// Occurs when [show in code].
        /// </summary>
        public event EventHandler<ItemEventArgs<CodeCoord>> ShowInCode;

        /// <summary>
        /// Occurs when [show in DOM].
        /// </summary>
        public event EventHandler<ItemEventArgs<CodeCoord>> ShowInDom;

        public IValidationPanelView GetValidationPanelView() {
            return validationPanel;
        }

        #endregion        

        #region form closing ------------------------------------------------------------------------
        /// <summary>
        /// This method is called when form has been closed
        /// </summary>
        public void OnFormClosed() {

            // The controller is notified before it is asked to close the form; reversing these
            // would close before the closing logic runs.
            controller.OnFormClosed();
            // chiusura vera e propria del form
            controller.CloseForm();
        }

        /// <summary>
        /// Closes the form
        /// </summary>
        public void CloseForm() {
        }

        /// <summary>
        /// Disposes the form instance
        /// </summary>
        public void DisposeForm() {
            if (!this.IsDisposed) {
                this.Dispose();
            }
        }

        /// <summary>
        /// Gets a value indicating whether this form instance has been disposed. 
        /// </summary>
        public bool IsFormDisposed {
            // Reports the real disposed state of the panel.
            get { return this.IsDisposed; }
        }

        /// <summary>
        /// Determines whether this instance has any inner object that has been disposed. 
        /// Mainly used for debug.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this instance has some inner object that has been disposed; otherwise, <c>false</c>.
        /// </returns>
        public bool IsSomethingDisposed() {
            return false;
        }        
        #endregion

        #region properties --------------------
        public IController Controller {
            get { return this.controller; }
            set { this.controller = (ValidationWindowController)value; }
        }

        public ITabForm TabForm {
            get { return this._tabForm; }
            set { _tabForm = (ITabForm)value; }
        }
        #endregion
    }
}
