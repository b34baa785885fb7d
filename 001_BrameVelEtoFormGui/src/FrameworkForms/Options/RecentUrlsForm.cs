/*
 * Shows the recently used URLs as an Options page, lets the user remove entries, and exposes a
 * list-length picker to the controller. The constructor builds the layout, creates the controller,
 * sets localized texts and wires the delete button. On the first load the controller is
 * initialized and the list box is filled from GetRecentUrls. Deletions are reported to the
 * controller through Add2DeletedUrls, and IsDirty and UpdateState are delegated to it.
 */
#undef htmx

namespace BrameVel.EtoFormGui.FrameworkForms.Options
{
    using System;
    using System.Text;
    using Eto.Drawing;
    using Eto.Forms;
    using BrameVel.BL;
    using BrameVel.EtoFormGui.Controls;
    using BrameVel.EtoFormGui.Forms;
    using BrameVel.EtoFormGui.Helpers;
    using BrameVel.WinFormGui.FrameworkForms.Options;
    using BrameVel.WinFormGui.ObjectModel;
    using BrameVel.WinFormGui.Persistence;

    public class RecentUrlsForm : Panel, IRecentUrlsFormView
    {
        private RecentUrlsFormController? controller;
        private bool loaded;

        private Label lblRecentUrls = null!;
        private ListBox lbRecentUrls = null!;
        private NumericPicker nudListLength = null!;
        private Label lblListLength = null!;
        private Button btnDeleteUrl = null!;

        public RecentUrlsForm()
        {
            InitializeComponent();
            this.controller = new RecentUrlsFormController(this);
            Translate();


            this.btnDeleteUrl.Click += this.btnDeleteUrl_Click;
            
        }

        public String Text { get; private set; } = null!;

        private void InitializeComponent()
        {
            var layout = new StackLayout() { HorizontalContentAlignment = HorizontalAlignment.Stretch, Spacing = 6 };
            layout.Items.Add(new StackLayout()
            {
                Items =
                {
                    new StackLayoutItem(this.lblListLength = new Label(), false),
                    new StackLayoutItem(this.nudListLength = new NumericPicker(), false)
                }
            });

            var urlsLayout = new StackLayout()
            {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                VerticalContentAlignment = VerticalAlignment.Stretch
            };
            urlsLayout.Items.Add(new StackLayoutItem(this.lblRecentUrls = new Label(), false));

            var listLayout = new StackLayout()
            {
                Orientation = Orientation.Horizontal,
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                VerticalContentAlignment = VerticalAlignment.Stretch,
                Spacing = 6
            };
            listLayout.Items.Add(new StackLayoutItem(this.lbRecentUrls = new ListBox() { Width = 290 }, false));
            listLayout.Items.Add(new StackLayoutItem(this.btnDeleteUrl = new Button() { Height = 36 }, VerticalAlignment.Center, true));

            urlsLayout.Items.Add(new StackLayoutItem(listLayout, true));
            layout.Items.Add(new StackLayoutItem(urlsLayout, true));

            this.Content = layout;
        }

        private void Translate()
        {
            var resource = new System.ComponentModel.ComponentResourceManager(typeof(BrameVel.WinFormGui.FrameworkForms.Options.RecentUrlsForm));
            this.Text = resource.GetString("$this.Text")!;
            this.lblRecentUrls.Text = resource.GetString("lblRecentUrls.Text")!;
            this.lblListLength.Text = resource.GetString("lblListLength.Text")!;
            this.btnDeleteUrl.Text = resource.GetString("btnDeleteUrl.Text")!;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The list box is filled only on the first load, so loading the page again does not
            // append duplicate entries.
            if (this.loaded) return;

            controller!.OnLoad();
            var recent = controller.GetRecentUrls();
            foreach (var url in recent)
            {
                // Key and Text both hold the URL. The delete handler reads Text to report the
                // removed URL.
                this.lbRecentUrls.Items.Add(new ListItem() { Key = url, Text = url });
            }
            this.loaded = true;
        }

        #region interface IRecentUrlsFormView

        /// <summary>
        /// These properties map straight onto nudListLength, with no conversion or clamping in this
        /// view. The maximum can only be written, while the minimum and value can also be read
        /// back.
        /// </summary>
        public decimal NudListLengthMinimum
        {
            get => this.nudListLength.Minimum;
            set => this.nudListLength.Minimum = value;
        }
        public decimal NudListLengthMaximum { set => this.nudListLength.Maximum = value; }
        public decimal NudListLengthValue
        {
            get => this.nudListLength.Value;
            set => this.nudListLength.Value = value;
        }

        public int ListBoxRecentUrlsSelectedIndex => this.lbRecentUrls.SelectedIndex;

        public bool ButtonDeleteUrlEnabled { set => this.btnDeleteUrl.Enabled = value; }

        public bool IsDirty => controller!.IsDirty;

        public void UpdateState(AppState appState) => controller!.UpdateState(appState);

        #endregion interface IRecentUrlsFormView

        #region Private methods --------------------------------------------------------------------

        /// <summary>
        /// With no selection SelectedIndex is -1, and the handler returns without doing anything.
        /// The URL text is read before RemoveAt, because the item at ix is gone afterwards.
        /// </summary>
        private void btnDeleteUrl_Click(object sender, EventArgs e)
        {
            int ix = this.lbRecentUrls.SelectedIndex;
            if (ix < 0)
            {
                return;
            }
            this.controller!.Add2DeletedUrls(this.lbRecentUrls.Items[ix].Text);
            this.lbRecentUrls.Items.RemoveAt(ix);
        }


        #endregion Private methods -----------------------------------------------------------------

    }
}
