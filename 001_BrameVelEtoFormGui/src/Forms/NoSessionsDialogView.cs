/*
 * Warning dialog shown when no crawl session exists yet, offering OK to crawl a site first or
 * Cancel. The choice comes back through DialogResult, which stays Cancel unless OK is pressed.
 */
using System;
using System.ComponentModel;
using Eto.Drawing;
using Eto.Forms;
using BrameVel.EtoFormGui.Helpers;
using BrameVel.WinFormGui.Forms;

namespace BrameVel.EtoFormGui.Forms
{
  public class NoSessionsDialogView : Dialog, INoSessionsDialogView
  {
    private NoSessionsDialogController controller;
    private Label lblExplain;
    private Button btnOK;
    private Button btnCancel;
    private ImageView pictureBox;
    private Bitmap bmpWarning;

    public NoSessionsDialogView()
    {
      // Loaded before InitializeComponent, which puts it into the ImageView; loading it afterwards
      // would build the picture with no image.
      bmpWarning = Bitmap.FromResource("BrameVel.EtoFormGui.Images.48_Warning.png");

      InitializeComponent();
      Icon = Icon.FromResource("BrameVel.EtoFormGui.Images.head-BrameVelChameleon.ico");
      Translate();

      DefaultButton.Click += DefaultButton_Click;

      controller = new NoSessionsDialogController(this);
    }

    public DialogResult DialogResult { get; set; } = DialogResult.Cancel;

    private void Translate()
    {
      // Captions come from the WinForms NoSessionsDialog resources and replace the English text
      // set in InitializeComponent.
      var resources = new ComponentResourceManager(typeof(NoSessionsDialog));

      Title = resources.GetString("$this.Text");
      lblExplain.Text = resources.GetString("lblExplain.Text");
      AbortButton.Text = resources.GetString("btnCancel.Text");
      DefaultButton.Text = resources.GetString("btnOK.Text");
    }

    private void DefaultButton_Click(object sender, EventArgs e)
    {
      DialogResult = DialogResult.Ok;
      Close();
    }

    private void InitializeComponent()
    {
      Title = "No Crawl Sessions yet...";

      btnOK = new Button { Text = "OK, Crawl a Site first" };
      DefaultButton = btnOK;
      AbortButton = new Button { Text = "Cancel" };
      AbortButton.Click += (sender, e) => Close();

      var buttons = new StackLayout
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
        Padding = CommonUIHelper.DefaultBorderPadding,
        Items =
        {
          new StackLayout
          {
            Orientation = Orientation.Horizontal,
            HorizontalContentAlignment = HorizontalAlignment.Stretch,
            Spacing = 5,
            Items =
            {
              new StackLayoutItem(lblExplain = new Label { Text = "In order to inspect a Crawl Session...\n...you need to first crawl something." }, false),
              new StackLayoutItem(pictureBox = new ImageView { Image = bmpWarning }, false)
            }
          },
          new StackLayoutItem(buttons, HorizontalAlignment.Right, false)
        }
      };
    }
  }
}
