using Eto.Drawing;
using Eto.Forms;
using BrameVel.WinFormGui.Forms;
using static BrameVel.BL.BWT.SearchTrafficCriteria;
using BrameVel.WinFormGui.Controls;
using BrameVel.EtoFormGui.Controls;
using BrameVel.EtoFormGui.Helpers;

namespace BrameVel.EtoFormGui.Forms
{
    /// <summary>
    /// Summary description for BwtSearchTrafficForm.
    /// </summary>
    public partial class BwtSearchTrafficSettingsForm
    {
        private void InitializeComponent()
        {
            this.Width = 450;
            this.Height = 270;
            this.DefaultButton = new Button { Text = "OK"};
            this.AbortButton = new Button { Text = "Cancel" };
            this.AbortButton.Click += delegate { this.Close(); };

            var buttonsLayout = new StackLayout
            {
                Orientation = Orientation.Horizontal,
                Padding = new Padding(0, 12, 0, 0),
                Items = 
                {
                    new StackLayoutItem(Platform.IsMac ? this.AbortButton : this.DefaultButton),
                    new StackLayoutItem(new Label { Width = 12 }),
                    new StackLayoutItem(Platform.IsMac ? this.DefaultButton : this.AbortButton)
                }
            };

            this.pnlHolder = new StackLayout
            {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                Padding = CommonUIHelper.DefaultBorderPadding,

                Items = 
                    {
                        new StackLayoutItem(
                            new StackLayout { HorizontalContentAlignment = HorizontalAlignment.Stretch, 
                                Items = 
                                { 
                                    new StackLayoutItem(new StackLayout
                                    {
                                        HorizontalContentAlignment = HorizontalAlignment.Stretch,
                                        Spacing = 5,
                                        Items = 
                                        {
                                            new StackLayoutItem(
                                                new StackLayout 
                                                { 
                                                    HorizontalContentAlignment = HorizontalAlignment.Stretch, 
                                                    Spacing = 5,
                                                    Items = 
                                                    {
                                                        new StackLayoutItem(this.lblProperty = new Label(), false),
                                                        new StackLayoutItem(
                                                            new StackLayout 
                                                            { 
                                                                Orientation = Orientation.Horizontal,
                                                                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                                                                VerticalContentAlignment = VerticalAlignment.Top,
                                                                Spacing = 6,
                                                                Items = 
                                                                {
                                                                    new StackLayoutItem(this.cmbProperty = new ComboBox(), true),
                                                                    new StackLayoutItem(this.btnReloadSites = new Button
                                                                        { 
                                                                            Image = this.bmpReloadSites,
                                                                            Width = 22
                                                                        }, false)
                                                                }
                                                            }, false),
                                                    }
                                                }, false),
                                            new StackLayoutItem(
                                                new StackLayout 
                                                { 
                                                    HorizontalContentAlignment = HorizontalAlignment.Stretch, 
                                                    Spacing = 5,
                                                    Items = 
                                                    {
                                                        new StackLayoutItem(this.lblDateRange = new Label(), false),
                                                        new StackLayoutItem(this.cmbDateRange = new ComboBox { Width = 200 }, HorizontalAlignment.Center, false),
                                                    }
                                                }, false),
                                            new StackLayoutItem(this.pnlDateRange = new TableLayout 
                                            {
                                                Spacing = new Size(6, 5),
                                                Rows = 
                                                {
                                                    new TableRow(
                                                        new TableCell(this.lblStartDate = new Label(), false), 
                                                        new TableCell(this.lblEndDate = new Label(), false)), 

                                                    new TableRow(
                                                        new TableCell(this.dtpStartDate = new DateTimePicker(), true),
                                                        new TableCell(this.dtpEndDate = new DateTimePicker(), true))
                                                }
                                            }, false)
                                        }
                                    }, true),
                                } 
                            }, VerticalAlignment.Stretch, true),
                        new StackLayoutItem(buttonsLayout, HorizontalAlignment.Right, false)
                    }
            };

            this.Content = this.pnlHolder;
        }

        #region Control Variables
        private StackLayout pnlHolder;
        private Label lblDateRange;
        private ComboBox cmbDateRange;
        private TableLayout pnlDateRange;
        private DateTimePicker dtpEndDate;
        private DateTimePicker dtpStartDate;
        private Label lblStartDate;
        private Label lblEndDate;
        private Label lblProperty;
        private ComboBox cmbProperty;
        #endregion        
    }
}
