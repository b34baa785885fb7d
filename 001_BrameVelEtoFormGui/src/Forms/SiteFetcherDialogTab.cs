/*
 * Hosts a SiteFetcherDialogView inside a tab page, stretched to fill the tab, and connects it to a
 * SiteFetcherDialogController that InitializeComponent creates.
 */
using System;
using BrameVel.WinFormGui.Forms;

namespace BrameVel.EtoFormGui.Forms
{
    /// <summary>
    /// Summary description for DemoTab.
    /// </summary>
    [Obsolete("Not longer used, can be deleted")]
    public class SiteFetcherDialogTab : Eto.Forms.TabPage, ITabForm
    {
        private SiteFetcherDialogController controller;

        public SiteFetcherDialogTab()
        {
            base.Image = Eto.Drawing.Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_PlayHS.png");
            base.Text = "New Crawl <...>";
            
            InitializeComponent();
        }

        #region ITabView

        public void CloseForm()
        {
        }

        /// <summary>
        /// The data is given to the controller before its load step runs, so the load sees it; the
        /// controller exists only once the constructor has run InitializeComponent.
        /// </summary>
        public void SetStartingData(object data)
        {
            controller.SetStartingData(data);
            controller.SiteFetcherDialog_Load();
        }

        public string TabTitle
        {
            get { return base.Text; }
            set { base.Text = value; }
        }

        public Eto.Drawing.Image TabImage
        {
            get { return base.Image; }
        }

        public void OnTabLoad()
        {
        }

        public IView GetView()
        {
            return null;
        }
        #endregion

        #region Control Code

        private void InitializeComponent()
        {
            var ctrl = new SiteFetcherDialogView();
            ctrl.TabForm = this;
            var ctrlController = new SiteFetcherDialogController(ctrl);

            this.controller = ctrlController;

            this.Content = new Eto.Forms.StackLayout
            {
                HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Stretch,

                Items = 
                {
                    new Eto.Forms.StackLayoutItem(ctrl, Eto.Forms.VerticalAlignment.Stretch, true),
                }
            };
        }
        #endregion
    }
}
