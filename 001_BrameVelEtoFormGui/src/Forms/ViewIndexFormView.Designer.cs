using BrameVel.EtoFormGui.Controls;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Forms;
using Eto.Forms;
using Eto.Drawing;

namespace BrameVel.EtoFormGui.Forms
{
    public partial class ViewIndexFormView
    {        
        private void InitializeComponent()
        {
            this.backgroundLayout = new StackLayout
                {
                    HorizontalContentAlignment = HorizontalAlignment.Stretch,
                    Items =
                        {
                            new StackLayoutItem(viewSwitcher, false)
                        }
                };
            this.backgroundLayout.Items.Add(
                new StackLayout
                {
                    Orientation = Orientation.Horizontal,
                    VerticalContentAlignment = VerticalAlignment.Bottom,
                    Spacing = 22,
                    Items =
                        {
                            sessionHeadDescriptor,
                            new StackLayoutItem(
                                btnFind = new Button
                                {
                                    Text = "Find Pages...",
                                    Height = 35,
                                    Image = bmpFind,                                    
                                }, 
                                false)
                        }
                });
            this.backgroundLayout.Items.Add(new StackLayoutItem(siteTree, VerticalAlignment.Stretch, true));
            this.SetContent(this.backgroundLayout);
        }

        private Button btnFind;
    }
}
