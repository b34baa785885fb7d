/*
 * Builds a tab view that stacks a ViewSwitcher, a session header with a find button, and a
 * stretched site tree, and hands its logic to a ViewIndexFormController. The constructor creates
 * the child views first, then InitializeComponent places them in backgroundLayout. It then creates
 * the controller with this view and registers it as the tab's Controller. The controller reaches
 * the children through the Get...View accessors, and Abort and activation checks are forwarded to
 * it.
 */
using System;
using System.ComponentModel;
using System.Text;
using BrameVel.BL.Sites;
using BrameVel.EtoFormGui.Controls;
using BrameVel.EtoFormGui.ObjectModel;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.WinFormGui.Resources;
using Eto.Drawing;

namespace BrameVel.EtoFormGui.Forms
{
    public partial class ViewIndexFormView : TabFormView, IViewIndexFormView, ILocalizedTitle, ICloseView
    {
        private ViewIndexFormController controller;
        private ViewSwitcher viewSwitcher;
        private SiteTreeView siteTree;
        private SessionHeadDescriptorView sessionHeadDescriptor;
        private TextProgressBarView progressBar;

        private Bitmap bmpFind;

        public ViewIndexFormView()
        {
            bmpFind = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_FindHS.png");

            this.viewSwitcher = new ViewSwitcher() { View = ViewSwitcherController.Views.Sitemap };
            this.sessionHeadDescriptor = new SessionHeadDescriptorView();
            this.siteTree = new SiteTreeView();
            this.progressBar = new TextProgressBarView() { ShowPercentageOnly = true, Width = 300 };

            // The child views and bmpFind must exist before this call, because InitializeComponent
            // reads those fields when it builds the layout.
            InitializeComponent();

            controller = new ViewIndexFormController(this);
            this.Controller = controller;
            this.siteTree.ShowProgressiveAsDefault = false;

            this.btnFind.Click += btnFind_Click;
          
            // Called once directly to replace the designer's button text with the string from the
            // WinFormGui.Forms.ViewIndexForm resources.
            this.Instance_LanguageChanged(this, EventArgs.Empty);
        }

        private void Instance_LanguageChanged(object sender, EventArgs e)
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(WinFormGui.Forms.ViewIndexForm));
            this.btnFind.Text = resources.GetString("btnFind.Text");
        }

        public string LocalizedTitle
        {
            // Reading the title first asks the controller to refresh its specialized text, so
            // every read has that side effect before TabTitle is returned.
            get
            {
                controller.SetSpecializedLocalText();
                return TabTitle;
            }
        }
        
        void btnFind_Click(object sender, EventArgs e)
        {
            this.siteTree.FindPages();
        }

        public override void SuspendLayout()
        {
            base.SuspendLayout();
        }

        public override void ResumeLayout()
        {
            // Base ResumeLayout is reached only while the view is suspended, so an extra resume
            // call does nothing.
            if (this.IsSuspended)
            {
                base.ResumeLayout();
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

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
   
        public override void Abort()
        {
            // The controller is aborted before the base view.
            controller.Abort();
            base.Abort();
        }

        public override bool ShouldIBeActivated(object parameter)
        {
            return controller.ShouldIBeActivated(parameter);
        }

        public void CloseForm()
        {
        }

        public void DisposeForm()
        {
            // The IsDisposed check keeps repeated calls from disposing the view twice.
            if (!this.IsDisposed)
            {
                this.Dispose();
            }
        }

        public bool IsFormDisposed
        {
            get { return this.IsDisposed; }
        }

        public bool IsSomethingDisposed()
        {
            return false;
        }
    }
}
