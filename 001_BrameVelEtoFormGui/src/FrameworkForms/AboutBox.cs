/*
 * Builds an Eto about dialog with a white logo column on the left and, on the right, the product
 * name above three tabs: general licence details, EULA and credits. Its fixed captions come from
 * the resources of the WinForms AboutBox type. An AboutBoxController, injected through
 * IView.Controller, pushes version, licence, visibility and logo data into the view through
 * write-only properties and the two logo methods. The website link and both buttons call back into
 * that controller, and the two button handlers then close the dialog.
 */
using System;
using Eto.Drawing;
using Eto.Forms;
using BrameVel.WinFormGui.FrameworkForms;

namespace BrameVel.EtoFormGui.FrameworkForms
{
  public class AboutBox : Dialog, IAboutBoxView, BrameVel.WinFormGui.Forms.IView
  {
    /// <summary>
    /// Stored as the concrete AboutBoxController type. It must be assigned before any click handler
    /// runs, because every handler dereferences it.
    /// </summary>
    private AboutBoxController controller;

    #region Windows Form Designer generated code

    private ImageView logoPictureBox;
    private Label labelCopyright;
    private TabControl tabControl1;
    private TabPage tabGeneral;
    private TextBox txtEdition;
    private Label lblEdition;
    private TextBox txtVersion;
    private Label lblVersion;
    private TabPage tabEula;
    private TabPage tabCredits;
    private Label lblProductName;
    private LinkButton lnkWebSite;
    private RichTextArea richTbEula;
    private RichTextArea richTbCredits;
    private Button btnCheckForUpdates;
    private TextBox txtLicensee;
    private Label lblLicensee;
    private TextBox txtSerialNumber;
    private Label lblSerialNumber;
    private Button btnGetProfessionalEdition;
    private TextBox txtHwSignature;
    private Label lblHwSignature;
    private TextBox txtValidUntil;
    private Label lblValidUntil;

    private void InitializeComponent()
    {
      Width = 816;
      Height = 450;
      tabGeneral = new TabPage
      {
        Content = new StackLayout
        {
          HorizontalContentAlignment = HorizontalAlignment.Stretch, VerticalContentAlignment = VerticalAlignment.Stretch, Spacing = 6,
          Items =
          {
            new StackLayout
            {
              HorizontalContentAlignment = HorizontalAlignment.Stretch, Padding = 6,
              Items =
              {
                new StackLayout
                {
                  Orientation = Orientation.Horizontal, HorizontalContentAlignment =HorizontalAlignment.Stretch, Spacing = 6,
                  Items =
                  {
                    new StackLayoutItem(lblVersion = new Label(), true),
                    new StackLayoutItem(lblEdition = new Label(), true),
                  }
                },
                new StackLayoutItem(new StackLayout
                {
                  Orientation = Orientation.Horizontal, HorizontalContentAlignment = HorizontalAlignment.Stretch, Spacing = 6,
                  Items =
                  {
                    new StackLayoutItem(txtVersion = new TextBox { ReadOnly = true, BackgroundColor = SystemColors.Control, TextAlignment = TextAlignment.Center }, true),
                    new StackLayoutItem(txtEdition = new TextBox { ReadOnly = true, BackgroundColor = SystemColors.Control, TextAlignment = TextAlignment.Center }, true),
                  }
                }, false),
                new StackLayoutItem(lblHwSignature = new Label(), false),
                new StackLayoutItem(txtHwSignature = new TextBox { ReadOnly = true, BackgroundColor = SystemColors.Control, TextAlignment = TextAlignment.Center }, false),
                new StackLayoutItem(lblLicensee = new Label(), false),
                new StackLayoutItem(txtLicensee = new TextBox { ReadOnly = true, BackgroundColor = SystemColors.Control, TextAlignment = TextAlignment.Center }, false),
                new StackLayoutItem(lblValidUntil = new Label(), false),
                new StackLayoutItem(txtValidUntil = new TextBox { ReadOnly = true, BackgroundColor = SystemColors.Control, TextAlignment = TextAlignment.Center }, false),
                new StackLayoutItem(lblSerialNumber = new Label(), false),
                new StackLayoutItem(txtSerialNumber = new TextBox { ReadOnly = true, BackgroundColor = SystemColors.Control, TextAlignment = TextAlignment.Center }, false),
              }
            },
            null,
            new StackLayout
            {
              Orientation = Orientation.Horizontal, HorizontalContentAlignment = HorizontalAlignment.Stretch, Padding = 6, Spacing = 6,
              Items =
              {
                new StackLayoutItem(btnGetProfessionalEdition = new Button {Height = 36}, true),
                new StackLayoutItem(btnCheckForUpdates = new Button {Height = 36}, true)
              }
            },
            new StackLayout
            {
              Padding = 6,
              Items = 
              {
                new StackLayoutItem(labelCopyright = new Label(), false),
                new StackLayoutItem(lnkWebSite = new LinkButton(), false),
              }
            }
          }
        }
      };
      tabEula = new TabPage
      {
        Content = new StackLayout
        {
          HorizontalContentAlignment = HorizontalAlignment.Stretch, VerticalContentAlignment = VerticalAlignment.Stretch, Padding = 6,
          Items =
          {
            new StackLayoutItem(richTbEula = new RichTextArea {BackgroundColor = SystemColors.Control, ReadOnly = true, Wrap = true}, VerticalAlignment.Stretch, true)
          }
        }
      };

      tabCredits = new TabPage
        {
          Content = new StackLayout
            {
              HorizontalContentAlignment = HorizontalAlignment.Stretch, VerticalContentAlignment = VerticalAlignment.Stretch, Padding = 6,
              Items =
              {
                new StackLayoutItem(richTbCredits = new RichTextArea{BackgroundColor = SystemColors.Control, ReadOnly = true, Wrap = true}, VerticalAlignment.Stretch, true)
              }
            }
        };

      Content = new StackLayout
      {
        Orientation = Orientation.Horizontal, HorizontalContentAlignment = HorizontalAlignment.Stretch, VerticalContentAlignment =  VerticalAlignment.Stretch,
        Padding = Helpers.CommonUIHelper.DefaultBorderPadding,
        Spacing = 12,
        Items = 
        {
          new StackLayout
          {
            VerticalContentAlignment = VerticalAlignment.Stretch,
            Items =
            {
              new StackLayoutItem(new StackLayout {BackgroundColor = Eto.Drawing.Colors.White, VerticalContentAlignment = VerticalAlignment.Stretch, Items =
              {
                null,
                new StackLayoutItem(logoPictureBox = new ImageView(), false),
                null,
              }}, true)
            }
          },
          new StackLayoutItem(new StackLayout
          { 
            HorizontalContentAlignment = HorizontalAlignment.Stretch, VerticalContentAlignment = VerticalAlignment.Stretch, 
            Items = 
            { 
              new StackLayoutItem(new StackLayout
              {
                Padding = new Eto.Drawing.Padding(7, Platform.IsMac ? 6 : 0, 7, 0), 
                Items = {  
                  new StackLayoutItem(lblProductName = new Label { Font = SystemFonts.Label(Platform.IsMac ? 30 : 26) }, false)
                }
              }, false),
              new StackLayoutItem(
                new StackLayout
                { 
                  HorizontalContentAlignment = HorizontalAlignment.Stretch, VerticalContentAlignment = VerticalAlignment.Stretch,
                  Padding = Platform.IsMac ? 0 : new Eto.Drawing.Padding(7, 7, 7, 10),
                  Items = 
                  { 
                    new StackLayoutItem(tabControl1 = new TabControl { Pages = { tabGeneral, tabEula, tabCredits } }, true) 
                  }
                }, true) 
            }
          }, true)
        }
      };
    }

    #endregion

    public AboutBox()
    {
      // This must run first, because Translate and the event wiring below dereference the controls
      // it creates.
      InitializeComponent();
      Icon = Icon.FromResource("BrameVel.EtoFormGui.Images.BrameVelChameleon.ico");

      Translate();

      lnkWebSite.Click += this.lnkWebSite_LinkClicked;
      btnCheckForUpdates.Click += btnCheckForUpdates_Click;
      btnGetProfessionalEdition.Click += btnGetProfessionalEdition_Click;

      // Only the professional-edition button gets the current theme's action-button styling; the
      // update button keeps the default look.
      EtoFormGui.ObjectModel.ThemeManager.SetActionButtomTheme(btnGetProfessionalEdition, EtoFormGui.ObjectModel.ThemeManager.CurrentTheme.ActionButton);
    }

    private void Translate()
    {
      // The captions are read from the WinForms AboutBox resource set, so both front ends share
      // one set of translations.
      var resources = new System.ComponentModel.ComponentResourceManager(typeof(WinFormGui.FrameworkForms.AboutBox));

      // Only the title has a fallback. GetString returns null for a missing key, and the other
      // controls would get that null.
      Title = resources.GetString("$this.Text") ?? string.Empty;
      tabGeneral.Text = resources.GetString("tabGeneral.Text");
      tabEula.Text = resources.GetString("tabEula.Text");
      tabCredits.Text = resources.GetString("tabCredits.Text");
      btnCheckForUpdates.Text = resources.GetString("btnCheckForUpdates.Text");
      btnGetProfessionalEdition.Text = resources.GetString("btnGetProfessionalEdition.Text");
      labelCopyright.Text = resources.GetString("labelCopyright.Text");
      lblEdition.Text = resources.GetString("lblEdition.Text");
      lblVersion.Text = resources.GetString("lblVersion.Text");
      lblProductName.Text = resources.GetString("lblProductName.Text");
      lblLicensee.Text = resources.GetString("lblLicensee.Text");
      lblSerialNumber.Text = resources.GetString("lblSerialNumber.Text");
      lblHwSignature.Text = resources.GetString("lblHwSignature.Text");
      lblValidUntil.Text = resources.GetString("lblValidUntil.Text");
    }

    private void lnkWebSite_LinkClicked(object sender, EventArgs e)
    {
      // The dialog's native handle is passed along so the controller has a window handle for the
      // browse action.
      this.controller.BrowseWebSite(this.NativeHandle);
    }

    private void btnCheckForUpdates_Click(object sender, EventArgs e)
    {
      this.controller.CheckForUpdates();
      // The dialog closes right after the controller call returns, so any follow-up UI the
      // controller opens outlives it.
      this.Close();
    }

    private void btnGetProfessionalEdition_Click(object sender, EventArgs e)
    {
      this.controller.GetProfessionalEdition();
      this.Close();
    }

    public string FormTitle
    {
      get { return this.Title; }
      set { this.Title = value; }
    }

    public string VersionText
    {
      // A suffix is appended to whatever the controller supplies; for example, "2.1" is shown as
      // "2.1 (Beta)".
      set { this.txtVersion.Text = value+" (Beta)"; }
    }

    public string HwSignatureText
    {
      set { this.txtHwSignature.Text = value; }
    }

    public string CopyrightText
    {
      set { this.labelCopyright.Text = value; }
    }

    public string WebSiteText
    {
      set { this.lnkWebSite.Text = value; }
    }

    public string TbEulaRtf
    {
      // The value is parsed as RTF by the RichTextArea, not shown as plain text.
      set { this.richTbEula.Rtf = value; }
    }

    public string TbCreditsRtf
    {
      set { this.richTbCredits.Rtf = value; }
    }

    public string EditionText
    {
      set { this.txtEdition.Text = value; }
    }

    public string ProductNameText
    {
      set { this.lblProductName.Text = value; }
    }

    public string ValidUntilText
    {
      set { this.txtValidUntil.Text = value; }
    }

    public string LicenseeText
    {
      set { this.txtLicensee.Text = value; }
    }

    public string SerialNumberText
    {
      set { this.txtSerialNumber.Text = value; }
    }

    /// <summary>
    /// Label and text box visibility are set separately, so the controller has to toggle both to
    /// hide a whole row.
    /// </summary>
    public bool LicenseeLabelVisible
    {
      set { this.lblLicensee.Visible = value; }
    }

    public bool LicenseeTextVisible
    {
      set { this.txtLicensee.Visible = value; }
    }

    public bool ValidUntilLabelVisible
    {
      set { this.lblValidUntil.Visible = value; }
    }

    public bool ValidUntilTextVisible
    {
      set { this.txtValidUntil.Visible = value; }
    }

    public bool SerialNumberLabelVisible
    {
      set { this.lblSerialNumber.Visible = value; }
    }

    public bool SerialNumberTextVisible
    {
      set { this.txtSerialNumber.Visible = value; }
    }

    public bool GetProfessionalEditionButtonVisible
    {
      set { this.btnGetProfessionalEdition.Visible = value; }
    }

    /// <summary>
    /// Each logo call loads a fresh bitmap from an embedded resource and replaces the current
    /// image.
    /// </summary>
    public void SetCommunityLogo()
    {
      this.logoPictureBox.Image = Bitmap.FromResource("BrameVel.EtoFormGui.Images.head2-community-230x230.png");
    }

    public void SetProfessionalLogo()
    {
      this.logoPictureBox.Image = Bitmap.FromResource("BrameVel.EtoFormGui.Images.head2-professional-230x230.png");
    }

    #region IView Members

    public BrameVel.WinFormGui.Forms.IController Controller
    {
      get
      {
        return this.controller;
      }
      set
      {
        // The cast throws InvalidCastException if any other controller type is assigned.
        this.controller = (AboutBoxController)value;
      }
    }

    #endregion
  }
}
