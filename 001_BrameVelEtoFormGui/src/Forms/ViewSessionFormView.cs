/*
 * Shows a session as a tab laid out in three parts: a view switcher on top, a row with the session
 * head descriptor and a Find Pages button, and a site tree that takes the remaining height.
 * ViewSessionFormController is created after the layout and registered with the base tab view.
 * Abort, close, activation and the localized title are all passed to it. The child views are
 * exposed through the IViewSessionFormView getters so the controller can drive them.
 */
using System;
using System.ComponentModel;
using Eto.Forms;
using BrameVel.BL;
using BrameVel.EtoFormGui.Controls;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.GuiInterfaces;

namespace BrameVel.EtoFormGui.Forms
{
    /// <summary>
    /// Summary description for CrawlSessionForm.
    /// </summary>
    public class ViewSessionFormView : TabFormView, IViewSessionFormView, ILocalizedTitle, ICloseView, IClosableForm
    {
        #region Properties

        private ViewSessionFormController controller = null;

        #endregion

        #region Control Variables

        /// <summary>
        /// Field initializers create the child views before the constructor body runs, so
        /// InitializeComponent can place them.
        /// </summary>
        ViewSwitcher viewSwitcher = new ViewSwitcher() { View = BrameVel.WinFormGui.Controls.ViewSwitcherController.Views.Simple };
        SiteTreeView siteTree = new SiteTreeView();
        SessionHeadDescriptorView sessionHeadDescriptor = new SessionHeadDescriptorView();

        private TextProgressBarView progressBar = new TextProgressBarView { ShowPercentageOnly = true, Width = 300 };
        Eto.Forms.Button btnFind;
        Eto.Drawing.Bitmap bmpFind;
        #endregion

        #region Public Methods

        public ViewSessionFormView()
        {
            // Must be loaded before InitializeComponent, because the Find button takes bmpFind as
            // its image there.
            bmpFind = Eto.Drawing.Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_FindHS.png");

            InitializeComponent();

            // Created after the layout, so the child views already exist when the controller
            // receives the view; it is then given to the base view through Controller.
            this.controller = new ViewSessionFormController(this);
            this.Controller = controller;

            this.siteTree.ShowProgressiveAsDefault = true;

            this.btnFind.Click += btnFind_Click;

            this.Instance_LanguageChanged(this, EventArgs.Empty);
        }

        void Instance_LanguageChanged(object sender, EventArgs e)
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewSessionForm));

            this.btnFind.Text = resources.GetString("btnFind.Text");
            
        }

        #endregion


        #region ILocalizedTitle Members

        public string LocalizedTitle
        {
            get 
            {
                // The getter first calls the controller's SetSpecializedLocalText and then returns
                // whatever TabTitle holds afterwards, so reading it has a side effect.
                this.controller.SetSpecializedLocalText();
                return base.TabTitle;
            }
        }

        #endregion

        private void btnFind_Click(object sender, EventArgs e)
        {
            this.siteTree.FindPages();
        }

        /// <summary>
        /// Hack
        /// </summary>
        public override void SuspendLayout()
        {
            base.SuspendLayout();
        }

        /// <summary>
        /// Hack
        /// </summary>
        public override void ResumeLayout()
        {
            // The call reaches the base only while layout is suspended, so an extra or unmatched
            // resume call does nothing.
            if (this.IsSuspended)
            {
                base.ResumeLayout();
            }
        }

        #region Visual Override Methods

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        #endregion

        #region IViewSessionFormView Members

        public ISessionHeadDescriptorView GetSessionHeadDescriptorView()
        {
            return this.sessionHeadDescriptor;
        }

        public IViewSwitcher GetViewSwitcherView()
        {
            return this.viewSwitcher;
        }

        public ISiteTreeView GetSiteTreeView()
        {
            return this.siteTree;
        }

        #endregion

        public override void Abort()
        {
            // The controller aborts its own work before the base view aborts.
            this.controller.Abort();
            base.Abort();
        }

        public override bool ShouldIBeActivated(object parameter)
        {
            return controller.ShouldIBeActivated(parameter);
        }

        #region ICloseView Members

        public void OnFormClosed()
        {
            // The controller is told about the close first and is then asked to close the form.
            this.controller.OnFormClosed();

            this.controller.CloseForm();
        }

        public void CloseForm()
        {
        }

        public void DisposeForm()
        {
            // The check means repeated calls dispose the view only once.
            if (!base.IsDisposed)
            {
                base.Dispose();
            }
        }

        public bool IsFormDisposed
        {
            get { return base.IsDisposed; }
        }

        public bool IsSomethingDisposed()
        {
            return false;
        }

        #endregion

        
        private void InitializeComponent()
        {
            backgroundLayout = new Eto.Forms.StackLayout
            {
                HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Stretch,

                Items =
                {
                    new Eto.Forms.StackLayoutItem(viewSwitcher, false),
                    new Eto.Forms.StackLayoutItem( new Eto.Forms.StackLayout 
                    {
                        Orientation = Eto.Forms.Orientation.Horizontal, 
                        VerticalContentAlignment = Eto.Forms.VerticalAlignment.Bottom,
                        Spacing = 22,
                        Items = 
                        {
                            (Eto.Forms.StackLayoutItem)sessionHeadDescriptor,
                            new Eto.Forms.StackLayoutItem(this.btnFind = new Eto.Forms.Button { Text = "Find Pages...", Image = bmpFind, Height = 35}, false)
                        }
                    }, false),
                    new Eto.Forms.StackLayoutItem(siteTree, Eto.Forms.VerticalAlignment.Stretch, true)
                }
            };

            
            SetContent(this.backgroundLayout); 
        }
    }
}
