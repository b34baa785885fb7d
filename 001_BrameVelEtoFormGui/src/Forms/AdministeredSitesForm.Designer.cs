using BrameVel.EtoFormGui.Controls;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.Helpers;
using Eto.Forms;
using Eto.Drawing;

namespace BrameVel.EtoFormGui.Forms
{
    public partial class AdministeredSitesForm
    {
        private RadioButton rbController;
        private AdministeredSitesGridView grid;
        private Button btnCheck;
        private GroupBox grpGwtCredentials;
        private Label lblExplain;
        private GroupBox grpBingApiKey;
        private TextBox txtBingApiKey;
        private GroupBox grpCheckUsing;
        private RadioButton rbBwt;
        private RadioButton rbGwt;
        private RadioButton rbCustomAuth;
        private GroupBox grpCustomAuth;
        private TextBox txtCustomAuthUri;
        private ProgressBar prgBarWait;
        private Button btnSaveVerificationFile;
        private Button btnHTTPAuth;
        private Label lblGwtOAuth2Explain;
        private GwtAccountSwitcher accountSwitcher;

        #region Designer methods
        private void InitializeComponent()
        {
            this.Size = new Size(920, 550);
            this.Content = new global::Eto.Forms.StackLayout()
                               {
                                   HorizontalContentAlignment = global::Eto.Forms.HorizontalAlignment.Stretch,
                                   VerticalContentAlignment = global::Eto.Forms.VerticalAlignment.Stretch,
                                   Padding = new Padding(12, 12, Platform.IsMac ? 6 : 12, Platform.IsMac ? 3 : 12),
                                   Items =
                                       {
                                           new StackLayoutItem(lblExplain = new Label{Wrap = WrapMode.Word}, false),
                                           new StackLayoutItem(new StackLayout
                                                                   {
                                                                       Orientation = Orientation.Horizontal,
                                                                       HorizontalContentAlignment = HorizontalAlignment.Stretch,
                                                                       VerticalContentAlignment = VerticalAlignment.Stretch,
                                                                       Padding = new Padding(0, 5, 0, 0),
                                                                       Items =
                                                                           {
                                                                               new StackLayoutItem(
                                                                                   new StackLayout
                                                                                       {                                                                                            
                                                                                           HorizontalContentAlignment = HorizontalAlignment.Stretch,
                                                                                           VerticalContentAlignment = VerticalAlignment.Stretch,
                                                                                           Padding = new Padding(0, 0, 0, Platform.IsMac ? 7 : 0),
                                                                                           Items =
                                                                                               {
                                                                                                   new StackLayoutItem(
                                                                                                       grid = new AdministeredSitesGridView(),
                                                                                                       true
                                                                                                   )
                                                                                               }
                                                                                       },
                                                                                   false
                                                                               ),
                                                                               new StackLayoutItem(
                                                                                   new StackLayout
                                                                                       {
                                                                                           HorizontalContentAlignment = HorizontalAlignment.Stretch,
                                                                                           Padding = new Padding(Platform.IsMac ? 6 : 12, 0, 0, 0),
                                                                                           Items =
                                                                                               {
                                                                                                   new StackLayoutItem(
                                                                                                       new StackLayout
                                                                                                           {
                                                                                                               HorizontalContentAlignment = HorizontalAlignment.Stretch,
                                                                                                               Padding = new Padding(Platform.IsMac ? 3 : 0, 0, Platform.IsMac ? 3 : 0, 0),
                                                                                                               Items =
                                                                                                                   {
                                                                                                                       new StackLayoutItem(
                                                                                                                           grpCheckUsing = new GroupBox
                                                                                                                                               {
                                                                                                                                                   Content = new StackLayout
                                                                                                                                                                 {
                                                                                                                                                                     Padding = new Padding(5, Platform.IsMac ? 8 : 2, 5, Platform.IsMac ? 6 : 2),
                                                                                                                                                                     Items =
                                                                                                                                                                         {
                                                                                                                                                                             new StackLayout
                                                                                                                                                                                 {
                                                                                                                                                                                     HorizontalContentAlignment = HorizontalAlignment.Stretch,
                                                                                                                                                                                     Spacing = Platform.IsMac ? 5 : 8,
                                                                                                                                                                                     Items =
                                                                                                                                                                                         {
                                                                                                                                                                                             new StackLayoutItem(rbGwt = new RadioButton(rbController){ Checked = true }, false),
                                                                                                                                                                                             new StackLayoutItem(rbBwt = new RadioButton(rbController), false)
                                                                                                                                                                                         }
                                                                                                                                                                                 },
                                                                                                                                                                             new StackLayoutItem(rbCustomAuth = new RadioButton(rbController), false)
                                                                                                                                                                         }
                                                                                                                                                                 }
                                                                                                                                               },
                                                                                                                           false
                                                                                                                       ),
                                                                                                                       new StackLayoutItem(
                                                                                                                           grpGwtCredentials = new GroupBox
                                                                                                                                                   {
                                                                                                                                                       Content = new StackLayout
                                                                                                                                                                     {
                                                                                                                                                                         HorizontalContentAlignment = HorizontalAlignment.Stretch,
                                                                                                                                                                         Padding = new Padding(6, Platform.IsMac ? 9 : 0, Platform.IsMac ? 3 : 6, 6),
                                                                                                                                                                         Items =
                                                                                                                                                                             {
                                                                                                                                                                                 new StackLayoutItem(
                                                                                                                                                                                     accountSwitcher = new GwtAccountSwitcher(),
                                                                                                                                                                                     false
                                                                                                                                                                                 ),
                                                                                                                                                                                 new StackLayoutItem(
                                                                                                                                                                                     lblGwtOAuth2Explain = new Label(),
                                                                                                                                                                                     false
                                                                                                                                                                                 )
                                                                                                                                                                             }
                                                                                                                                                                     }
                                                                                                                                                   },
                                                                                                                           false
                                                                                                                       ),
                                                                                                                       new StackLayoutItem(
                                                                                                                           grpBingApiKey = new GroupBox
                                                                                                                                               {
                                                                                                                                                   Content = new StackLayout
                                                                                                                                                                 {
                                                                                                                                                                     HorizontalContentAlignment = HorizontalAlignment.Stretch,
                                                                                                                                                                     Padding = new Padding(6, Platform.IsMac ? 9 : 0, 6, 6),
                                                                                                                                                                     Items =
                                                                                                                                                                         {
                                                                                                                                                                             new StackLayoutItem( txtBingApiKey = new TextBox(), false)
                                                                                                                                                                         }
                                                                                                                                                                 }
                                                                                                                                               },
                                                                                                                           false
                                                                                                                       ),
                                                                                                                       new StackLayoutItem(
                                                                                                                           grpCustomAuth = new GroupBox
                                                                                                                                               {
                                                                                                                                                   Content = new StackLayout
                                                                                                                                                                 {
                                                                                                                                                                     HorizontalContentAlignment = HorizontalAlignment.Stretch,
                                                                                                                                                                     Padding = Platform.IsMac ? 0 : new Padding(5, 0,5,4),
                                                                                                                                                                     Items =
                                                                                                                                                                         {
                                                                                                                                                                             new StackLayout
                                                                                                                                                                                 {
                                                                                                                                                                                     HorizontalContentAlignment = HorizontalAlignment.Stretch,
                                                                                                                                                                                     Spacing = Platform.IsMac ? 0 : 8,
                                                                                                                                                                                     Items =
                                                                                                                                                                                         {
                                                                                                                                                                                             new StackLayoutItem(
                                                                                                                                                                                                 new StackLayout
                                                                                                                                                                                                     {
                                                                                                                                                                                                         HorizontalContentAlignment = HorizontalAlignment.Stretch,
                                                                                                                                                                                                         Padding = Platform.IsMac ? new Padding(6, 9, 6, 7) : new Padding(0),
                                                                                                                                                                                                         Items =
                                                                                                                                                                                                             {
                                                                                                                                                                                                                 new StackLayoutItem(
                                                                                                                                                                                                                     txtCustomAuthUri = new TextBox(),
                                                                                                                                                                                                                     false
                                                                                                                                                                                                                 )
                                                                                                                                                                                                             }
                                                                                                                                                                                                     },
                                                                                                                                                                                                 false
                                                                                                                                                                                             ),
                                                                                                                                                                                             new StackLayoutItem(
                                                                                                                                                                                                 btnSaveVerificationFile = new Button{ Image = bmpSaveVerificationFile },
                                                                                                                                                                                                 false
                                                                                                                                                                                             )
                                                                                                                                                                                         }
                                                                                                                                                                                 },
                                                                                                                                                                             new StackLayoutItem(
                                                                                                                                                                                 btnHTTPAuth = new Button{ Image = bmpHTTPAuth },
                                                                                                                                                                                 false
                                                                                                                                                                             )
                                                                                                                                                                         }
                                                                                                                                                                 }
                                                                                                                                               },
                                                                                                                           false
                                                                                                                       )
                                                                                                                   }
                                                                                                           },
                                                                                                       false
                                                                                                   ),
                                                                                                   null,
                                                                                                   new StackLayoutItem(
                                                                                                       new StackLayout
                                                                                                           {
                                                                                                               HorizontalContentAlignment = HorizontalAlignment.Stretch,
                                                                                                               Padding = new Padding(0, 5, 0, 0),
                                                                                                               Items =
                                                                                                                   {
                                                                                                                       new StackLayoutItem(
                                                                                                                           btnCheck = new Button { BackgroundColor = Colors.Lime },
                                                                                                                           false
                                                                                                                       )
                                                                                                                   }
                                                                                                           },
                                                                                                       false
                                                                                                   )
                                                                                               }
                                                                                       },
                                                                                   true
                                                                               )
                                                                           }
                                                                   },
                                                               true)
                                       }
                               };
        }
        #endregion

    }
}
