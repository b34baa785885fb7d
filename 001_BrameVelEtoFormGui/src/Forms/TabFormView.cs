/*
 * Hosts a tab's content in an Eto panel, with a small progress strip drawn on top of it and kept
 * centred. The constructor builds the pixel layout and strip. SetContent then adds the background
 * control and makes the layout the panel's content. A stop request from the strip goes to the
 * controller. Title and strip visibility changes are handed to SafeEtoGui to run on the UI
 * context.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Threading;
using BrameVel.EtoFormGui.Controls;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Forms;
using Eto.Forms;
using Point = Eto.Drawing.Point;
using Size = Eto.Drawing.Size;

namespace BrameVel.EtoFormGui.Forms
{
    public class TabFormHelper
    {
    }

    public class TabFormView : Panel, ITabFormView, ITabFormRef, IView
    {
        private TabFormController controller;

        protected ITabForm pj;
        private SplitProgress splitProgress;
        private PixelLayout pl;

        protected dynamic backgroundLayout;

        public TabFormView()
        {
            InitializeComponent();
            // A stop on the strip goes straight to the controller, so Controller must be assigned
            // before the strip can be stopped.
            splitProgress.Stopped += btnStopProcessing_Click;
        }

        private void btnStopProcessing_Click(object sender, EventArgs e)
        {
            controller.OnProcessingStopped(EventArgs.Empty);
        }

        public SynchronizationContext UIContext
        {
            get { return SafeEtoGui.UIContext; }
        }

        public string TabTitle
        {
            get
            {
                return pj.TabTitle;
            }
            set
            {
                // Only the setter goes through SafeEtoGui. The getter reads pj directly, so
                // TabForm must be set before either is used.
                SafeEtoGui.SuperSafeSend(() => pj.TabTitle = value, false);
            }
        }

        public void OnTabFormLoad()
        {
            splitProgress.CanStopProcessing = false;
            controller.OnLoad();
        }

        public void RefreshLocalizedContent()
        {
        }

        public ISplitProgressView GetTextProgressBarView()
        {
            return splitProgress;
        }

        public bool IsFormHandleCreated
        {
            get { return true; }
        }

        /// <inheritdoc />
        public void SetSplitterVisible(bool visible)
        {
            Action a = () => { splitProgress.Visible = visible; };
            // On Mac the change is queued with SafePost; elsewhere SafeSend is used.
            if (Platform.IsMac)
                SafeEtoGui.SafePost(a);
            else
                SafeEtoGui.SafeSend(a, false);
        }

        public bool IsSplitProgressCreated
        {
            get { return true; }
        }

        public bool IsSplitProgressDisposed
        {
            get { return false; }
        }

        public bool IsSplitProgressPanel2Collapsed
        {
            set
            {
                // Collapsing the second panel turns off the strip's stop ability; false turns it
                // back on.
                splitProgress.CanStopProcessing = !value;
            }
        }

        public void SetWaitCursor()
        {
        }

        public void SetDefaultCursor()
        {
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

        public virtual void ProgressBarGone()
        {
        }

        public ITabForm TabForm
        {
            get { return pj; }
            set { pj = value; }
        }

        public IController Controller
        {
            get { return controller; }
            set { controller = (TabFormController)value; }
        }

        void InitializeComponent()
        {
            pl = new PixelLayout();

            int splitProgressWidth = 300;
            int splitProgressHeight = Platform.IsMac ? 30 : 29;
           
            splitProgress = new SplitProgress() {ShowPercentageOnly = true, Visible = false, Size = new Size(splitProgressWidth, splitProgressHeight)};
            pl.SizeChanged += (sender, e) =>
            {
                if (pl.Width == -1) 
                    return; // Not ready yet, discarding

                backgroundLayout.Size = new Size(pl.Width, pl.Height);
                pl.Move(splitProgress, new Point((pl.Width - splitProgressWidth) / 2, (pl.Height - splitProgressHeight) / 2));
            };        
        }

        public void SetContent(Control backgroundLayout)
        {
            this.backgroundLayout = backgroundLayout;
            // The background is added before the strip, both at the origin, so the strip sits
            // above it. The SizeChanged handler reads backgroundLayout, so this call is needed
            // before a resize.
            pl.Add(backgroundLayout, 0, 0);
            pl.Add(splitProgress, 0, 0);
            Content = pl;
        }
    }
}
