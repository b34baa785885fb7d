/*
 * The crawl tab view, driven by SiteFetcherDialogController. It builds its controls first, then
 * creates the controller, hands it to the tab base through Controller, and wires the three buttons
 * to pause, resume and stop. Control changes and message boxes run through SafeEtoGui.SafeSend,
 * and GiveMeMorePower passes its action to SafePost. On close, the controller's OnFormClosed runs
 * before its CloseForm.
 */
using System;
using Eto.Forms;
using BrameVel.EtoFormGui.Controls;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.GuiInterfaces;

namespace BrameVel.EtoFormGui.Forms
{
    /// <summary>
    /// The crawl tab: the session's name and start URL, the tree of the pages fetched so far, the
    /// crawl's progress, and the buttons that pause, resume and stop the crawl. The controller
    /// calls it from the crawl's threads too, so the controls are changed on the UI thread.
    /// </summary>
    public class SiteFetcherDialogView : TabFormView, ISiteFetcherDialogView, IClosableForm
    {
        private SiteFetcherDialogController controller;

        /// <summary>
        /// The switcher starts in the simple view.
        /// </summary>
        Controls.ViewSwitcher viewSwitcher = new Controls.ViewSwitcher() { View = ViewSwitcherController.Views.Simple };
        SiteTreeView siteTree = new SiteTreeView();
        SessionHeadDescriptorView sessionHeadDescriptor = new SessionHeadDescriptorView();
        TextProgressBarView progressBar = new TextProgressBarView { Width = 300 };
        Button btnPause;
        Button btnResume;
        Button btnStop;

        public SiteFetcherDialogView()
        {
            // This must run first: btnPause, btnResume and btnStop are only assigned inside it,
            // and the handlers below need them.
            InitializeComponent();

            // The controller takes its child views from the Get...View methods, so it is created
            // once the controls exist.
            this.controller = new SiteFetcherDialogController(this);
            // The tab base class gets the same controller through its Controller property.
            this.Controller = controller;

            btnPause.Click += (sender, e) => controller.PauseCrawler();
            btnResume.Click += (sender, e) => controller.ResumeCrawler();
            btnStop.Click += (sender, e) => controller.StopCrawler();
        }

        public void SetEnableButtonPause(bool value)
        {
            SafeEtoGui.SafeSend(() => btnPause.Enabled = value);
        }

        public void SetEnableButtonResume(bool value)
        {
            SafeEtoGui.SafeSend(() => btnResume.Enabled = value);
        }

        public void SetEnableButtonStop(bool value)
        {
            SafeEtoGui.SafeSend(() => btnStop.Enabled = value);
        }

        public void ShowWarningMessageBox(string caption, string message)
        {
            SafeEtoGui.SafeSend(() => MessageBox.Show(this, message, caption, MessageBoxType.Warning));
        }

        public void ShowHandMessageBox(string caption, string message)
        {
            SafeEtoGui.SafeSend(() => MessageBox.Show(this, message, caption, MessageBoxType.Error));
        }

        public ISessionHeadDescriptorView GetSessionHeadDescriptorView()
        {
            return sessionHeadDescriptor;
        }

        public ISiteTreeView GetSiteTreeView()
        {
            return siteTree;
        }

        public ITextProgressBarView GetCrawlTextProgressBarView()
        {
            return progressBar;
        }

        /// <summary>
        /// The recording status drawn over the site tree.
        /// </summary>
        public IOverlayRecStatusView GetOverlayRecStatusView()
        {
            // The overlay belongs to the site tree, so it is fetched through the tree's
            // ISiteTreeView interface.
            return ((ISiteTreeView)siteTree).GetOverlayRecStatusView();
        }

        public IViewSwitcher GetViewSwitcherView()
        {
            return viewSwitcher;
        }

        public bool ViewSwitcherEnabled
        {
            set { SafeEtoGui.SafeSend(() => viewSwitcher.Enabled = value); }
        }

        /// <summary>
        /// True when the user chose to upgrade.
        /// </summary>
        public bool ShowCrawlLimitReachedForm()
        {
            // The dialog is created, shown and disposed inside the UI-thread call, and only the
            // yes-or-no answer comes back to the caller.
            return SafeEtoGui.SafeSendReturnValue(() =>
            {
                using (var form = new BrameVel.EtoFormGui.Forms.CrawlLimitReachedForm())
                {
                    form.ShowModal(this);
                    return form.DialogResult == DialogResult.Yes;
                }
            });
        }

        public void GiveMeMorePower(Action action)
        {
            // This is the one member that uses SafePost rather than SafeSend.
            SafeEtoGui.SafePost(action);
        }

        public override bool ShouldIBeActivated(object parameter)
        {
            return controller.ShouldIBeActivated(parameter);
        }

        #region ICloseView Members

        public void OnFormClosed()
        {
            // The controller handles the close first and is then asked to close the form.
            this.controller.OnFormClosed();
            this.controller.CloseForm();
        }

        /// <summary>
        /// This method has no work of its own; the closing is driven through OnFormClosed.
        /// </summary>
        public void CloseForm()
        {
        }

        public void DisposeForm()
        {
            // Checking IsDisposed makes repeated calls dispose the tab only once.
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

        /// <summary>
        /// Resume starts disabled while Pause and Stop start enabled. The site tree stretches to
        /// take the height left under the switcher and the button row.
        /// </summary>
        private void InitializeComponent()
        {
            backgroundLayout = new StackLayout
            {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                Items =
                {
                    new StackLayoutItem(viewSwitcher, false),
                    new StackLayoutItem(new StackLayout
                    {
                        Orientation = Orientation.Horizontal,
                        VerticalContentAlignment = VerticalAlignment.Bottom,
                        Spacing = 12,
                        Items =
                        {
                            sessionHeadDescriptor,
                            (btnPause = new Button { Text = "Pause", Height = 35 }),
                            (btnResume = new Button { Text = "Resume", Height = 35, Enabled = false }),
                            (btnStop = new Button { Text = "Stop", Height = 35 }),
                            progressBar
                        }
                    }, false),
                    new StackLayoutItem(siteTree, VerticalAlignment.Stretch, true)
                }
            };

            SetContent(backgroundLayout);
        }
    }
}
