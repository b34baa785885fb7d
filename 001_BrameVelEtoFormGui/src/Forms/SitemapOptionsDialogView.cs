/*
 * Hosts the XML sitemap export options panel in an OK/Cancel dialog and forwards the view calls,
 * such as getting options, showing the skip options or returning the panel, to that panel.
 * Translate replaces the placeholder title and button texts set in InitializeComponent with
 * strings from the resources of the WinForms SitemapOptionsDialog type. OK sets DialogResult to Ok
 * before closing. Cancel only closes, so the result stays Cancel.
 */
using System.Resources;
using Eto.Forms;
using EtoImage = Eto.Drawing.Image;
using EtoSize = Eto.Drawing.Size;
using System;
using Eto.Drawing;

using PlatformMono = System.PlatformID;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.Controls;
using BrameVel.EtoFormGui.Controls;
using BrameVel.EtoFormGui.Helpers;

using BrameVel.BL.XmlSitemaps;

using EtoIcon = Eto.Drawing.Icon;

namespace BrameVel.EtoFormGui.Forms
{
    public class SitemapOptionsDialogView : Dialog, ISitemapOptionsDialogView
    {

        XmlSitemapExportOptionsUIView sitemapOptionsUI;
        private SitemapOptionsDialogController controller;

        public SitemapOptionsDialogView()
        {
            // Created before InitializeComponent, which places this panel in the layout.
            sitemapOptionsUI = new XmlSitemapExportOptionsUIView();

                      
            InitializeComponent();
            this.Icon = Eto.Drawing.Icon.FromResource("BrameVel.EtoFormGui.Images.SitemapBase.ico");
            Translate();

            this.DefaultButton.Click += DefaultButton_Click;


            // Keeps the dialog in step with the panel's height: a Diff of 30 makes the dialog 30
            // pixels shorter, and a negative Diff makes it taller.
            sitemapOptionsUI.HeightChanged += (sender, e) => { this.Height -= e.Diff; };
        }

        private Eto.Forms.DialogResult result = Eto.Forms.DialogResult.Cancel;

        public Eto.Forms.DialogResult DialogResult
        {
            get { return result; }
            set { result = value; }
        }

        private void Translate()
        {
            ResourceManager resources = new ResourceManager(typeof(WinFormGui.Forms.SitemapOptionsDialog));
            this.Title = resources.GetString("$this.Text");
            AbortButton.Text = resources.GetString("btnCancel.Text");
            DefaultButton.Text = resources.GetString("btnOK.Text");
            
        }


        private void DefaultButton_Click(object sender, EventArgs e)
        {
            DialogResult = Eto.Forms.DialogResult.Ok;

            Close();
           
        }

        public XmlSitemapExportOptions GetSitemapOptions()
        {
            return sitemapOptionsUI.GetSitemapOptions();
        }

        public void ShowSkipNon200Option(bool show)
        {
            sitemapOptionsUI.ShowSkipNon200Option(show);
        }

        public void ShowSkipNoIndexOption(bool show)
        {
            sitemapOptionsUI.ShowSkipNoIndexOption(show);
        }

        public SitemapOptionsDialogController Controller
        {
            get
            {
                return controller;
            }
            set
            {
                controller = value;
            }
        }

        public IXmlSitemapExportOptionsUIView GetXmlSitemapExportOptionsUIView()
        {
            return sitemapOptionsUI;
        }

        /// <summary>
        /// Buttons sit right-aligned below the options panel, Cancel before OK on Mac and OK before
        /// Cancel elsewhere.
        /// </summary>
        private void InitializeComponent()
        {
            Title = "Crawl a Site";
            this.DefaultButton = new Button { Text = "OK" };
            this.AbortButton = new Button { Text = "Cancel" };
            this.AbortButton.Click += (sender, e) => { this.Close(); };



            var buttonsPanel = new StackLayout
            {
                Orientation = Orientation.Horizontal,
                Padding = new Padding(0, 12, 0, 0),
                Items =
                {
                    Platform.IsMac ? AbortButton : DefaultButton, new Label { Width = 12 }, Platform.IsMac ? DefaultButton : AbortButton,
                }
            };

            var bp = new StackLayout
            {
                Padding = CommonUIHelper.DefaultBorderPadding,
                Items =
                {
                    new StackLayoutItem {

                        Control = new StackLayout
                        {
                            HorizontalContentAlignment = HorizontalAlignment.Stretch,
                            Items =
                            {
                                new StackLayoutItem
                                {
                                    Control = sitemapOptionsUI,
                                    Expand = true
                                }
                            }
                        }                        
                        },

                      new StackLayoutItem { Control = buttonsPanel, HorizontalAlignment = HorizontalAlignment.Right }

                }
            };


            this.Content = bp;
           

        }
    }
}
