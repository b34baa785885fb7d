/*
 * Dialog for entering Mozscape credentials through a MozCredentialsPanel, whose own controller
 * validates and reads them. OK closes with DialogResult Ok only once the fields are filled and the
 * credentials have been tested; callers then read the values with ReadUISettings.
 */
using System;
using System.ComponentModel;
using Eto.Drawing;
using Eto.Forms;
using BrameVel.EtoFormGui.Controls;
using BrameVel.EtoFormGui.Helpers;
using BrameVel.WinFormGui.Forms;

namespace BrameVel.EtoFormGui.Forms
{
  public class MozscapeAuthForm : Dialog, IMozscapeAuthFormView
  {
    private readonly MozscapeAuthFormController controller;
    private MozCredentialsPanel mozCredentialsPanel;

    public MozscapeAuthForm()
    {
      InitializeComponent();
      controller = new MozscapeAuthFormController();
      Icon = Icon.FromResource("BrameVel.EtoFormGui.Images.mozscape.ico");

      var resources = new ComponentResourceManager(typeof(WinFormGui.Forms.MozscapeAuthForm));

      Title = resources.GetString("$this.Text");
      AbortButton.Text = resources.GetString("btnCancel.Text");
      DefaultButton.Text = resources.GetString("btnOK.Text");

      DefaultButton.Click += DefaultButton_Click;

      // Starts as Cancel, so closing with the Cancel button or the window frame reports Cancel.
      DialogResult = DialogResult.Cancel;
    }

    public MozscapeAuthFormController Controller
    {
      get { return controller; }
    }

    public BrameVel.BL.Mozscape.MozCredentialsHolder ReadUISettings()
    {
      return mozCredentialsPanel.Controller.ReadUISettings();
    }

    public DialogResult DialogResult { get; set; }

    private void DefaultButton_Click(object sender, EventArgs e)
    {
      if(!mozCredentialsPanel.Controller.AreCredentialFieldsNotEmpty())
      {
        // None marks a rejected OK press; the dialog stays open so the user can fill in or test
        // the credentials.
        DialogResult = DialogResult.None;
        return;
      }
      if(!mozCredentialsPanel.Controller.AreCredentialsTested())
      {
        DialogResult = DialogResult.None;
        return;
      }

      DialogResult = DialogResult.Ok;
      // Close runs only on the Ok path; both rejection branches return first.
      Close();
    }

    private void InitializeComponent()
    {
      Title = "Mozscape Authorization";
      Width = 492;
      Height = 403;

      DefaultButton = new Button { Text = "OK" };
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
          new StackLayoutItem(new StackLayout
          {
            HorizontalContentAlignment = HorizontalAlignment.Stretch,
            Items =
            {
              new StackLayoutItem(mozCredentialsPanel = new MozCredentialsPanel(), true)
            }
          }, VerticalAlignment.Stretch, true),
          new StackLayoutItem(buttons, HorizontalAlignment.Right, false)
        }
      };
    }
  }
}
