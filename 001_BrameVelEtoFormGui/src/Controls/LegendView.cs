/*
 * Shows a horizontal legend strip of seven entries, each an embedded 16-pixel icon beside a
 * coloured label. The constructor loads the bitmaps and creates empty labels first, because
 * InitializeComponent places those same field instances into the layout. Instance_LanguageChanged
 * then fills in the label texts from resources.
 */
using Eto.Drawing;
using Eto.Forms;
using System;
using System.ComponentModel;
using BrameVel.WinFormGui;
using BrameVel.WinFormGui.Controls;

namespace BrameVel.EtoFormGui.Controls
{
    public class LegendView 
        : Panel
    {
        private Bitmap bmpRobotsTxt;
        private Label lblRobotsTxt;

        private Bitmap bmpHtmlPage;
        private Label lblHtmlPage;

        private Bitmap bmpWarning;
        private Label lblWarning;

        private Bitmap bmpError;
        private Label lblError;

        private Bitmap bmpNonCanonical;
        private Label lblNonCanonical;

        private Bitmap bmpNoIndex;
        private Label lblNoIndex;

        private Bitmap bmpNonCrawled;
        private Label lblNonCrawled;



        #region Constructors

        public LegendView()
        {

            this.bmpRobotsTxt = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Robby.png");
            this.lblRobotsTxt = new Label() { Text = "", TextColor = Colors.Black };

            this.bmpHtmlPage = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Web_HTML.png");
            this.lblHtmlPage = new Label() { Text = "", TextColor = Colors.Black };

            this.bmpWarning = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Annotate_Warning.png");
            this.lblWarning = new Label() { Text = "", TextColor = Colors.Blue };

            this.bmpError = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Annotate_Error.png");
            this.lblError = new Label() { Text = "", TextColor = Colors.Red };

            // The HTML page icon is loaded again for the non-canonical and no-index entries, so
            // those three entries differ only in label colour and text.
            this.bmpNonCanonical = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Web_HTML.png");
            this.lblNonCanonical = new Label() { Text = "", TextColor = Colors.Green };

            this.bmpNoIndex = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Web_HTML.png");
            this.lblNoIndex = new Label() { Text = "", TextColor = Colors.Gray };

            this.bmpNonCrawled = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_non-crawled.png");
            this.lblNonCrawled = new Label() { Text = "", TextColor = Colors.Gray };

            this.InitializeComponent();
            // This is called once directly, so the labels get their texts as soon as the control
            // is built.
            Instance_LanguageChanged(this, EventArgs.Empty);
        }



        #endregion Constructors

        private void Instance_LanguageChanged(object sender, EventArgs e)
        {
            // The keys are read from the resources of the Legend type and use its "mi…" item
            // names.
            var rm = new ComponentResourceManager(typeof(Legend));

            this.lblRobotsTxt.Text = rm.GetString("miRobotsTxt.Text");
            this.lblHtmlPage.Text = rm.GetString("miHtmlPage.Text");
            this.lblWarning.Text = rm.GetString("miWarning.Text");
            this.lblError.Text = rm.GetString("miError.Text");
            this.lblNonCanonical.Text = rm.GetString("miNonCanonical.Text");
            this.lblNoIndex.Text = rm.GetString("miNoIndex.Text");
            this.lblNonCrawled.Text = rm.GetString("miNonCrawled.Text");
        }

        /// <summary>
        /// The bitmaps are added straight into the inner stacks, next to their labels. The null
        /// entries between pairs are passed to the outer StackLayout as items of their own.
        /// </summary>
        private void InitializeComponent()
        {
            this.Content = new StackLayout()
            {
                Orientation = Orientation.Horizontal,
                Spacing = 5,
                Items = {
                    new StackLayout()
                    {
                        Orientation = Orientation.Horizontal,
                        Items = {
                            bmpRobotsTxt,
                            lblRobotsTxt
                        }
                    },
                    null,
                    new StackLayout()
                    {
                        Orientation = Orientation.Horizontal,
                        Items = {
                            bmpHtmlPage,
                            lblHtmlPage
                        }
                    },
                   null,
                    new StackLayout()
                    {
                        Orientation = Orientation.Horizontal,
                        Items = {
                            bmpWarning,
                            lblWarning
                        }
                    },
                    null,
                    new StackLayout()
                    {
                        Orientation = Orientation.Horizontal,
                        Items = {
                            bmpError,
                            lblError
                        }
                    },
                    null,
                    new StackLayout()
                    {
                        Orientation = Orientation.Horizontal,
                        Items = {
                            bmpNonCanonical,
                            lblNonCanonical
                        }
                    },
                    null,
                    new StackLayout()
                    {
                        Orientation = Orientation.Horizontal,
                        Items = {
                            bmpNoIndex,
                            lblNoIndex
                        }
                    },
                    null,
                    new StackLayout()
                    {
                        Orientation = Orientation.Horizontal,
                        Items = {
                            bmpNonCrawled,
                            lblNonCrawled
                        }
                    }
                }
            };
        }
    }
}
