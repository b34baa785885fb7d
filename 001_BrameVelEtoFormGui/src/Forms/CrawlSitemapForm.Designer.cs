using Eto.Drawing;
using Eto.Forms;
using BrameVel.EtoFormGui.Controls;
using BrameVel.EtoFormGui.Helpers;
using BrameVel.WinFormGui.Resources;

namespace BrameVel.EtoFormGui.Forms
{
    public partial class CrawlSitemapForm
    {
        private void InitializeComponent()
        {
            this.Width = 570;

            this.btnOK = new Button { Size = new Size(112, 30) };
            this.DefaultButton = this.btnOK;
            this.btnCancel = new Button { Size = new Size(112, 30) };
            this.AbortButton = this.btnCancel;
            AbortButton.Click += (sender, e) =>
            {
                this.Close();
            };

            var buttonLayout = new StackLayout
            {
                Orientation = Orientation.Horizontal,
                Padding = new Padding(0, 12, 0, 0),
                Items =
				{
					Platform.IsMac ? AbortButton : DefaultButton,
					new Label { Width = 12 },
					Platform.IsMac ? DefaultButton : AbortButton
				}
            };

            Content = new StackLayout
            {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                VerticalContentAlignment = VerticalAlignment.Stretch,
                Padding = CommonUIHelper.DefaultBorderPadding,

                Items =
                {
                    new StackLayoutItem(new StackLayout
                    {
                        HorizontalContentAlignment = HorizontalAlignment.Stretch,
                        VerticalContentAlignment = VerticalAlignment.Stretch,
                        Items =
                        {
                            new StackLayoutItem(this.pbMap = new ImageView{Image = this.bmpMap, Size = new Size(546, 90) }),
                            new Label{Height = 20},
                            //lblExplain, lblSitemapUrl, txtSitemapUrl
                            new StackLayoutItem(this.lblExplain = new Label(), expand: false),
                            new Label{Height = 20},

                            new StackLayoutItem(this.lblSitemapUrl = new Label(), expand: false),
                            new StackLayoutItem(this.txtSitemapUrl = new TextBox(), expand: false),

                            new Label{Height = 6},

                            new StackLayoutItem(this.lblSessionName = new Label(), expand: false),
                            new StackLayoutItem(this.txtSessionName = new TextBox(), expand: false),
                            new Label{Height = 20},

                            //link CrawlOptions 
                             new StackLayoutItem(this.lnkCrawlOptions = new LinkButton(), expand: false),
                            new Label{Height = 6},
                            //pnlMiddle
                            new StackLayoutItem(
                                this.pnlMiddle  =  new StackLayout
                                {
                                    BackgroundColor = Colors.LightSteelBlue,
                                    HorizontalContentAlignment = HorizontalAlignment.Stretch,
                                    Padding = 1,

                                    Items =
                                    {
                                        new StackLayoutItem(new StackLayout
                                        {
                                            BackgroundColor = SystemColors.Control,
                                            Padding = new Padding(9),
                                            Items =
                                            {
                                                new StackLayout
                                                {
                                                    Orientation = Orientation.Horizontal,
                                                    VerticalContentAlignment = VerticalAlignment.Center,
                                                    Spacing = 12,
                                                    Items =
                                                    {
                                                        new StackLayoutItem(this.btnHTTPAuth = new Button{ Image = this.bmpHTTPAuth , Width = 240 }, false),

                                                        new StackLayout
                                                        {
                                                            Items =
                                                            {
                                                                new StackLayoutItem(lblMaxThreads = new Label(), expand:false),
                                                                new StackLayoutItem(this.nudMaxThreads = new NumericPicker
                                                                {
                                                                    DecimalPlaces = 0,	Increment = new decimal(new int[] {1, 0, 0, 0}),
                                                                    Maximum = new decimal(new int[] {5, 0, 0, 0}),
                                                                    Minimum = new decimal(new int[] {1, 0,0,0}),
                                                                    Value = new decimal(new int[] {1,  0, 0, 0})
                                                                }, expand:false)
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }, expand:false)
                                    }
                                }, expand:false)
                        }
                    }, expand: false),
                    new StackLayoutItem(buttonLayout, HorizontalAlignment.Right, false)
                }
            };
        }
    }
}
