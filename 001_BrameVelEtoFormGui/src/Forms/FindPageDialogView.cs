/*
 * Find dialog that collects a search text and field options for crawled pages, hands the search to
 * FindPageDialogController and lets it report back through IFindPageDialogView. The controller
 * reads the input with GetSearchPageCriteria and drives the hidden SplitProgress bar. It ends the
 * search by calling FinalizeGetFilteredListException, which hides the bar and re-enables input,
 * then either throws or stores the result list and closes. DialogResult starts as Cancel and is
 * read back through DidUserCancel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Eto.Drawing;
using Eto.Forms;
using BrameVel.BL.SearchStuff;
using BrameVel.EtoFormGui.Controls;
using BrameVel.EtoFormGui.Helpers;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Forms;

namespace BrameVel.EtoFormGui.Forms
{
  public class FindPageDialogView : Dialog, IFindPageDialogView
  {
    private readonly FindPageDialogController controller;
    /// <summary>
    /// Appended below the options in the constructor and hidden until ProgressBarShow; its Stopped
    /// event asks the controller to stop.
    /// </summary>
    private SplitProgress pbLoad = new SplitProgress {ShowPercentageOnly = true, Visible = false};
    private StackLayout body;
    private Label lblFindWhat;
    private TextBox txtFindWhat;
    private GroupBox grpFindOptions;
    private CheckBox chkSearchInUrl;
    private CheckBox chkSearchInTitle;
    private CheckBox chkSearchInDescription;
    private CheckBox chkSearchInHtml;
    private CheckBox chkSearchPageText;
    private CheckBox chkMatchCase;
    private Button btnOK;
    private Button btnCancel;

    public FindPageDialogView()
    {
      InitializeComponent();
      // Created after InitializeComponent so the controls it reaches through this view already
      // exist; body must also exist before pbLoad is added to it.
      controller = new FindPageDialogController(this);
      body.Items.Add(pbLoad);
      Icon = Icon.FromResource("BrameVel.EtoFormGui.Images.FindHS.ico");
      Translate();

      DefaultButton.Click += DefaultButton_Click;

      pbLoad.Stopped += pbLoad_Stopped;
      Closing += FindPageDialogView_Closing;
    }

    void FindPageDialogView_Closing(object sender, CancelEventArgs e)
    {
      // Closing while a search runs reports Cancel even if the Find All click already set Ok, so
      // DidUserCancel becomes true.
      if(controller.IsSearchRunning)
      {
        DialogResult = DialogResult.Cancel;
      }
      controller.FormClosing();
    }

    private void pbLoad_Stopped(object sender, EventArgs e)
    {
      controller.Stop();
    }

    public DialogResult DialogResult { get; set; } = DialogResult.Cancel;

    private void Translate()
    {
      // Captions come from the WinForms FindPageDialog resources and replace the English defaults
      // set in InitializeComponent.
      var resources = new ComponentResourceManager(typeof(WinFormGui.Forms.FindPageDialog));

      Title = resources.GetString("$this.Text");
      lblFindWhat.Text = resources.GetString("lblFindWhat.Text");
      grpFindOptions.Text = resources.GetString("grpFindOptions.Text");
      chkSearchInUrl.Text = resources.GetString("chkSearchInUrl.Text");
      chkSearchInTitle.Text = resources.GetString("chkSearchInTitle.Text");
      chkSearchInDescription.Text = resources.GetString("chkSearchInDescription.Text");
      chkSearchInHtml.Text = resources.GetString("chkSearchInHtml.Text");
      chkSearchPageText.Text = resources.GetString("chkSearchPageText.Text");
      chkMatchCase.Text = resources.GetString("chkMatchCase.Text");

      AbortButton.Text = resources.GetString("btnCancel.Text");
      DefaultButton.Text = resources.GetString("btnFindAll.Text");
    }

    private void DefaultButton_Click(object sender, EventArgs e)
    {
      controller.DoFindAll();
      DialogResult = DialogResult.Ok;
    }

    private void SetErrorOn(Control control, string errorMessage)
    {
      MessageBox.Show(this, errorMessage, String.Empty, MessageBoxType.Error);
      control.Focus();
    }

    public FindPageDialogController Controller
    {
      get { return controller; }
    }

    public SearchPageCriteria GetSearchPageCriteria()
    {
      // A null (indeterminate) check box state counts as false, so only an explicit check switches
      // a field on.
      return new SearchPageCriteria
      {
        FindWhat = txtFindWhat.Text,
        InUrl = chkSearchInUrl.Checked ?? false,
        InTitle = chkSearchInTitle.Checked ?? false,
        InDescription = chkSearchInDescription.Checked ?? false,
        InHtml = chkSearchInHtml.Checked ?? false,
        InPageText = chkSearchPageText.Checked ?? false,
        MatchCase = chkMatchCase.Checked ?? false
      };
    }

    public void SetErrorFindWhat(string error)
    {
      SetErrorOn(txtFindWhat, error);
    }

    public void SetErrorFindOptions(string error)
    {
      SetErrorOn(grpFindOptions, error);
    }

    public ISplitProgressView GetSplitProgress()
    {
      return pbLoad;
    }

    public void ProgressBarShow()
    {
      pbLoad.Visible = true;
    }

    public bool DidUserCancel
    {
      get { return DialogResult == DialogResult.Cancel; }
    }

    public void SetControlsEnabled(bool enabled)
    {
      SafeEtoGui.SafePost(() => SetControlsEnabledSafe(enabled));
    }
    /// <summary>
    /// Disabling grpFindOptions also disables its check boxes; btnCancel is the same object as
    /// AbortButton.
    /// </summary>
    private void SetControlsEnabledSafe(bool enabled)
    {
      txtFindWhat.Enabled = enabled;
      grpFindOptions.Enabled = enabled;

      btnCancel.Enabled = enabled;
      btnOK.Enabled = enabled;
    }

    public void FinalizeGetFilteredListException(List<CrawledPage> filteredList, Exception occurredExc)
    {
      PostGetFilteredListAsynch(filteredList, occurredExc);
    }
    private void PostGetFilteredListAsynch(List<CrawledPage> filteredList, Exception occurredExc)
    {
      // The bar is hidden and the controls re-enabled before the exception check, so the dialog is
      // usable again even after a failed search.
      SafeEtoGui.SafePost(() => { pbLoad.Visible = false; });
      SetControlsEnabled(true);

      if(occurredExc != null)
      {
        // The caught exception is wrapped and thrown to the caller; ResultList keeps its previous
        // value and the dialog stays open.
        throw new GetFilteredListException(occurredExc);
      }
      controller.ResultList = filteredList;
      DialogResult = DialogResult.Ok;
      SafeEtoGui.SafePost(() => Close());
    }

    /// <summary>
    /// Find All and Cancel swap places on macOS, with a 12-pixel label as the gap; URL, title and
    /// description start checked, the rest unchecked.
    /// </summary>
    private void InitializeComponent()
    {
      Title = "Find Pages";

      btnOK = new Button { Text = "Find All" };
      DefaultButton = btnOK;
      AbortButton = new Button { Text = "Cancel" };
      AbortButton.Click += (sender, e) => Close();
      btnCancel = AbortButton;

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

      body = new StackLayout
      {
        HorizontalContentAlignment = HorizontalAlignment.Stretch,
        Spacing = 5,
        Items =
        {
          new StackLayoutItem(lblFindWhat = new Label { Text = "Find what:" }, false),
          new StackLayoutItem(txtFindWhat = new TextBox(), false),
          new StackLayoutItem(grpFindOptions = new GroupBox
          {
            Content = new StackLayout
            {
              HorizontalContentAlignment = HorizontalAlignment.Stretch,
              Padding = 6,
              Spacing = 5,
              Items =
              {
                new StackLayoutItem(chkSearchInUrl = new CheckBox { Checked = true }, false),
                new StackLayoutItem(chkSearchInTitle = new CheckBox { Checked = true }, false),
                new StackLayoutItem(chkSearchInDescription = new CheckBox { Checked = true }, false),
                new StackLayoutItem(chkSearchInHtml = new CheckBox(), false),
                new StackLayoutItem(chkSearchPageText = new CheckBox(), false),
                null,
                new StackLayoutItem(chkMatchCase = new CheckBox(), false)
              }
            }
          }, false)
        }
      };

      Content = new StackLayout
      {
        HorizontalContentAlignment = HorizontalAlignment.Stretch,
        Padding = CommonUIHelper.DefaultBorderPadding,
        Items =
        {
          new StackLayoutItem(body, false),
          new StackLayoutItem(buttons, HorizontalAlignment.Right, false)
        }
      };
    }
  }
}
