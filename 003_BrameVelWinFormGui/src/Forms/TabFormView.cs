/*
 * Docking tab that hosts a centered split progress control and hands its work to a
 * TabFormController assigned through Controller. Loading centers the progress control and calls
 * the controller's OnLoad, while closing and disposing are forwarded to the controller. The
 * ITabForm members let the controller query handle and progress state, show or hide the progress
 * control and switch cursors. The context captured at construction is exposed as UIContext so the
 * controller can post work back to this form.
 */
using System;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using BrameVel.Spider.DB;
using System.ServiceModel.Configuration;
using System.Threading;
using BrameVel.Core;
using BrameVel.Spider.DB.CrawlRuntimeAlgo;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.Resources;

namespace BrameVel.WinFormGui.Forms
{
	public class TabFormView : DockContent, ITabFormView, IView
	{
		private TabFormController controller;
		private SynchronizationContext synchronizationContext;
		private System.ComponentModel.IContainer components;

		protected SynchronizationContext SynchronizationContext
		{
			get { return synchronizationContext; }
		}

		public TabFormView()
		{
			synchronizationContext = SynchronizationContext.Current;
			// Without an installed context, a plain SynchronizationContext is used, whose Post
			// queues work to the thread pool rather than the UI thread.
			if (synchronizationContext == null) {
				synchronizationContext = new SynchronizationContext();
			}

			InitializeComponent();

			this.BackColor = BrameVel.WinFormGui.ObjectModel.ThemeManager.CurrentTheme.TabPage_BackColor;
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			SetLoadProgressPosition();
			if (controller != null)
				controller.OnLoad();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
				// Only on explicit disposal: the controller then unsubscribes from language
				// changes and releases its timer.
				if (controller != null)
					controller.Dispose(disposing);
			}
			SafeBaseDisposing(disposing);
		}

		private delegate void DisposingCallback(bool disposing);
		private void SafeBaseDisposing(bool disposing)
		{
			if (!IsDisposed) {
				// Off the UI thread, Dispose is re-entered on the UI thread through Invoke; the
				// controller's disposed flag turns its second Dispose into a no-op.
				if (InvokeRequired) {
					DisposingCallback cb = new DisposingCallback(this.Dispose);
					this.Invoke(cb, new object[] { disposing });
				} else {
					base.Dispose(disposing);
				}
			}
		}

		public virtual void RefreshLocalizedContent()
		{
			FormLanguageSwitchSingleton.Instance.ChangeLanguage(this);
			// Runs after the generic form language switch, so the controller can then apply its
			// own texts.
			controller.SetSpecializedLocalText();
		}

		protected override void OnClosed(System.EventArgs e)
		{
			controller.OnClosed();

			base.OnClosed(e);
		}

		public bool Aborted { get; private set; }
		public virtual void Abort()
		{
			Aborted = true;
		}
		public virtual bool ShouldIBeActivated(object parameter)
		{
			return false;
		}

        public virtual bool CanSurvivePrjChange
        {
            get { return false; }
        }

		public virtual bool AutoHideRightPanes { get; set; }
		public virtual bool AutoHideBottomPanes { get; set; }

		#region Event Treatment

		private void TabForm_Resize(object sender, EventArgs e)
		{
			SetLoadProgressPosition();
		}

		private void SetLoadProgressPosition()
		{
			SplitProgress pb = this.splitProgress;
			System.Drawing.Size tabcs = this.ClientSize;
			System.Drawing.Size pbSz = pb.Size;
			// Integer centering, e.g. client 400x300 with a 200x50 control gives location (100,
			// 125).
			System.Drawing.Point newPbLoc = new System.Drawing.Point(
				(tabcs.Width - pbSz.Width) / 2, (tabcs.Height - pbSz.Height) / 2);
			pb.Location = newPbLoc;
		}

		private void TabForm_Load(object sender, EventArgs e)
		{
			// The stop button starts disabled even though the designer sets true; the controller
			// re-enables it in OnDataProcessing when CanStopProcessing is set.
			this.splitProgress.CanStopProcessing = false;

			// When the controller opts out, the progress control is hidden for good; otherwise it
			// is raised above sibling controls.
			if (controller != null && controller.DontUseLoadProgress)
			{
				this.splitProgress.Visible = false;
			}
			else this.splitProgress.BringToFront();
		}

		private void btnStopProcessing_Click(object sender, EventArgs e)
		{
			// Wired to splitProgress.Stopped in InitializeComponent.
			controller.OnProcessingStopped(EventArgs.Empty);
		}

		#endregion

		#region ITabForm Members

		[System.ComponentModel.DesignerSerializationVisibility(
				System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public string TabTitle
		{
			get
			{
				return this.Text;
			}

			set
			{
				SafeGui.SetText(this, value);
			}
		}

		public ISplitProgressView GetTextProgressBarView()
		{
			return splitProgress;
		}

		public bool IsFormHandleCreated
		{
            get { return IsHandleCreated; }
		}
		public void SetSplitterVisible(bool visible)
		{
			SafeGui.SetVisible(this.splitProgress, visible);
		}
        public bool IsSplitProgressCreated
        {
            get { return (splitProgress != null); }
        }
        public bool IsSplitProgressDisposed
        {
            get { return splitProgress.IsDisposed; }
        }
        public bool IsSplitProgressPanel2Collapsed
        {
            // Write-only inverse: collapsing panel 2 means the stop button is unavailable; the
            // controller passes !CanStopProcessing.
            set { splitProgress.CanStopProcessing = !value; }
        }
        public SynchronizationContext UIContext
        {
            get { return synchronizationContext; }
        }
        public void SetWaitCursor()
        {
            Cursor = Cursors.WaitCursor;
        }
        public void SetDefaultCursor()
        {
            Cursor = Cursors.Default;
        }
        public virtual void ProgressBarGone() 
        { 
        }

		#endregion

		#region IView Members

		public IController Controller
		{
			get
			{
				return controller;
			}
			set
			{
				// The cast throws for any controller that does not derive from TabFormController.
				controller = (TabFormController)value;
			}
		}

		#endregion

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TabFormView));
			this.splitProgress = new BrameVel.WinFormGui.Controls.SplitProgress();
			this.SuspendLayout();
			// 
			// splitProgress
			// 
			this.splitProgress.CanStopProcessing = true;
			resources.ApplyResources(this.splitProgress, "splitProgress");
			this.splitProgress.Name = "splitProgress";
			this.splitProgress.Percentage = 0.0;
			this.splitProgress.ShowPercentageOnly = true;
			this.splitProgress.Stopped += new System.EventHandler(this.btnStopProcessing_Click);
			// 
			// TabFormView
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.splitProgress);
			this.Name = "TabFormView";
			this.Load += new System.EventHandler(this.TabForm_Load);
			this.Resize += new System.EventHandler(this.TabForm_Resize);
			this.ResumeLayout(false);
		}

		#endregion

		private BrameVel.WinFormGui.Controls.SplitProgress splitProgress;
	}
}
