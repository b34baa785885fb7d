/*
 * Shows per-page text scores for crawled pages in a sortable grid. A language picker decides which
 * score columns are visible, and an options panel narrows which pages are scored. The form only
 * displays and collects input: it builds a ReadabilityFormController around itself and forwards
 * clicks, menu commands, cell mouse-downs and closing to it. The controller reads the filters back
 * through the public getters and pushes results in through SortableBind, LabelMessage and the
 * other setters. The colorize flag and the language-to-column map are shared state, read by both
 * the cell-formatting handler and the language-change handler. The constructor must fill the
 * language list and the column map before the first visibility pass.
 */
namespace BrameVel.EtoFormGui.Forms
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Linq;
  using BL;
  using Controls.DataGridViewEx;
  using Controls.DataGridViewEx.BwtSearchTraffic;
  using Controls.DataGridViewEx.Mozscape;
  using Controls.DataGridViewEx.SearchAnalytics;
  using Eto;
  using Eto.Drawing;
  using Eto.Forms;
  using Helpers;
  using ObjectModel;
  using Spider.DB.Entities;
  using WinFormGui.Controls;
  using WinFormGui.Controls.DataGridViewExStuff;
  using WinFormGui.Forms;
  using WinFormGui.Helpers;

  /// <summary>
  /// Implements the view interfaces the controller talks to, plus the title and close contracts
  /// used by the hosting tab. Most public members are thin getters or setters over one control.
  /// </summary>
  public class ReadabilityForm : TabFormView, IReadabilityFormView, ILocalizedTitle, WinFormGui.GuiInterfaces.ICloseView, WinFormGui.GuiInterfaces.IClosableForm
  {
    /// <summary>
    /// Created in the constructor with this form as its view, and also stored in the base
    /// Controller property. Both references point to the same instance.
    /// </summary>
    ReadabilityFormController _controller;

    /// <summary>
    /// Emptied and refilled on every right click, so it never keeps items from an earlier opening.
    /// </summary>
    ContextMenu _contextMenu;
    MenuItem miCopyURL;
    MenuItem miBrowseURL;
    /// <summary>
    /// The two menu items run these commands, and their Executed handlers only forward to the
    /// controller. Their menu text is set in Instance_LanguageChanged.
    /// </summary>
    Command cmdCopyURL, cmdBrowseURL;
    Bitmap bmpCopyURL, bmpBrowseURL;

    /// <summary>
    /// Mirrors chkColorize. grid_CellFormatting reads it for every cell, so when it is false the
    /// cells keep the grid's default background.
    /// </summary>
    bool colorize;

    Label lblLanguage;
    ComboBox cmbLanguage;
    TextBox txtPathFilter;
    Label lblPathFilter;
    TextBox txtXPath;
    Label lblXPath;
    DataGridViewExView grid;
    Button btnCompute;
    CheckBox chkSkipNoIndex;
    CheckBox chkSkipNonCanonical;
    CheckBox chkSkipEmptyElements;
    StackLayout pnlMiddle;
    LinkButton lnkCrawlOptions;
    Label lblPathFilterSyntaxType;
    ComboBox cmbPathFilterSyntaxType;
    CheckBox chkSkipLessSentencesThan;
    CheckBox chkSkipLessWordsThan;
    /// <summary>
    /// Both pickers start disabled and are enabled only while the matching checkbox is checked.
    /// Their values are read as whole numbers through SkipLessWordsThan and SkipLessSentencesThan.
    /// </summary>
    Controls.NumericPicker nudSkipLessSentencesThan;
    Controls.NumericPicker nudSkipLessWordsThan;
    CheckBox chkColorize;

    /// <summary>
    /// Score columns carry an EnumScoreSystem value in Tag. That tag drives language visibility,
    /// cell coloring and the histogram lookup. Columns with no tag (URL, language, counts, title)
    /// are never touched by the language switch.
    /// </summary>
    GridColumnEx colURL;
    GridColumnEx colDetectedLanguage;
    GridColumnEx colIT_FleschVaccaFranchina1972;
    GridColumnEx colIT_FleschVaccaFranchina1986;
    GridColumnEx colIT_Gulpease;
    GridColumnEx colFR_KandelMoles;
    GridColumnEx colFR_Szigriszt;
    GridColumnEx colES_Huerta;
    GridColumnEx colES_Szigriszt;
    GridColumnEx colFRE;
    GridColumnEx colFleschKincaid;
    GridColumnEx colFog;
    GridColumnEx colSmog;
    GridColumnEx colARI;
    GridColumnEx colCLI;
    GridColumnEx colAvgReadLev;
    GridColumnEx colWords;
    GridColumnEx colSentences;
    GridColumnEx colLetters;
    GridColumnEx colTitle;

    PixelLayout pnlGrid;
    /// <summary>
    /// An overlay placed in the same pixel layout as the grid. It shows a message and a link, and
    /// the link runs the same handler as the compute button.
    /// </summary>
    EmptyControlC2A emptyGridC2A;

    /// <summary>
    /// Loaded in the field initializer, which runs before the constructor body, so
    /// InitializeComponent can already put it on btnCompute.
    /// </summary>
    Bitmap bmpCompute = Eto.Drawing.Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Spectacles.png");

    /// <summary>
    /// Keys are two-letter language codes compared case-insensitively, so "IT" and "it" find the
    /// same array. A code with no entry gets treated as an empty array, which hides every score
    /// column.
    /// </summary>
    Dictionary<string, GridColumnEx[]> dicColLan = new Dictionary<string, GridColumnEx[]>(StringComparer.InvariantCultureIgnoreCase);

    public ReadabilityForm()
    {
      // Must run first: every control referenced below, such as cmbLanguage, grid and chkColorize,
      // is created there.
      this.InitializeComponent();

      // The controller is built only after the controls exist, because PreSelectLanguage below
      // reaches back into the view.
      this._controller = new ReadabilityFormController(this);
      this.Controller = this._controller;

      this._contextMenu = new ContextMenu();

      // bmpCopyURL and bmpBrowseURL are passed as they stand at this point; InitializeComponent
      // does not assign them.
      this.cmdCopyURL = new Command { Image = this.bmpCopyURL };
      this.cmdBrowseURL = new Command { Image = this.bmpBrowseURL };

      this.miCopyURL = new ButtonMenuItem { Command = this.cmdCopyURL };
      this.miBrowseURL = new ButtonMenuItem { Command = this.cmdBrowseURL };

      this.cmdCopyURL.Executed += cmdCopyURL_Executed;
      this.cmdBrowseURL.Executed += cmdBrowseURL_Executed;

      {
        // Each entry keeps its LanguageItem in Tag and its code in Key. GetSelectedTextLanguage,
        // GetLanguageItem and Instance_LanguageChanged all read the item back from Tag.
        var item = new LanguageItem("en");
        this.cmbLanguage.Items.Add(new ListItem { Key = item.TwoLetterISOLanguageName, Tag = item, Text = item.NativeName });
      }
      {
        var item = new LanguageItem("fr");
        this.cmbLanguage.Items.Add(new ListItem { Key = item.TwoLetterISOLanguageName, Tag = item, Text = item.NativeName });
      }
      {
        var item = new LanguageItem("it");
        this.cmbLanguage.Items.Add(new ListItem { Key = item.TwoLetterISOLanguageName, Tag = item, Text = item.NativeName });
      }
      {
        var item = new LanguageItem("es");
        this.cmbLanguage.Items.Add(new ListItem { Key = item.TwoLetterISOLanguageName, Tag = item, Text = item.NativeName });
      }
      {
        // The entry added fifth sits at index 4. Instance_LanguageChanged refreshes the text at
        // that fixed index, so reordering or inserting entries before this one would refresh the
        // wrong item.
        var item = new OtherLanguageItem();
        this.cmbLanguage.Items.Add(new ListItem { Key = item.TwoLetterISOLanguageName, Tag = item, Text = item.NativeName });
      }
      {
        // Runs before the SelectedIndexChanged subscription further down and before dicColLan is
        // filled. Any selection made here therefore toggles no columns; the explicit handler call
        // later applies the visibility.
        this._controller.PreSelectLanguage();
      }

      // Fills the combo with the enum values. The default selection is then found by the position
      // of Simplified in Enum.GetValues order. If Simplified were absent, pos would be -1 and the
      // combo's own default would stay.
      EtoFormGui.Helpers.LocalizedEnumComboHelper.SetDataSource<PathFilterSyntaxType>(this.cmbPathFilterSyntaxType);
      {
        var syntaxTypeList = (PathFilterSyntaxType[])System.Enum.GetValues(typeof(PathFilterSyntaxType));
        var pos = Array.IndexOf(syntaxTypeList, PathFilterSyntaxType.Simplified);
        if (pos > -1)
        {
          this.cmbPathFilterSyntaxType.SelectedIndex = pos;
        }
      }
      // Each column pairs a display binding, which turns the value into text, with a selector that
      // returns the raw value of the type given right after it. For example, colWords shows
      // Words.ToString() while its selector yields the int.
      this.grid.AddPickColumn<ReadabilityItem>(this.colURL = new GridColumnEx
      {
        Name = "colURL", // do not localize
        Editable = false,
        Sortable = true,
        Width = 250,
        DataCell = new TextBoxCell { Binding = Eto.Forms.Binding.Property((ReadabilityItem r) => r.Url ?? string.Empty) }
      }, typeof(WinFormGui.Forms.ReadabilityForm), true, false, true,
      x => (x as ReadabilityItem).Url, typeof(string), true, null);
      // The displayed text is the language name resolved by GetLanguage, while the selector still
      // returns the raw detected code.
      this.grid.AddPickColumn<ReadabilityItem>(this.colDetectedLanguage = new GridColumnEx
      {
        Name = "colDetectedLanguage", // do not localize
        Editable = false,
        Sortable = true,
        Width = 90,
        DataCell = new TextBoxCell { Binding = Eto.Forms.Binding.Property((ReadabilityItem r) => this.GetLanguage(r.DetectedLanguage) ?? string.Empty), TextAlignment = TextAlignment.Center }
      }, typeof(WinFormGui.Forms.ReadabilityForm), true, false, true,
      x => (x as ReadabilityItem).DetectedLanguage, typeof(string), true, null);
      // Setting Tag is what marks this as a score column. Without it the column would stay visible
      // for every language and would never be colored or get a histogram.
      this.grid.AddPickColumn<ReadabilityItem>(this.colIT_FleschVaccaFranchina1972 = new GridColumnEx
      {
        Name = "colIT_FleschVaccaFranchina1972", // do not localize
        Editable = false,
        Sortable = true,
        Width = 60,
        Tag = EnumScoreSystem.IT_FleschVaccaFranchina1972,
        DataCell = new TextBoxCell { Binding = Eto.Forms.Binding.Property((ReadabilityItem r) => r.IT_FleschVaccaFranchina1972).Convert(s => s.ToString(), null), TextAlignment = TextAlignment.Center }
      }, typeof(WinFormGui.Forms.ReadabilityForm), true, true, false,
      x => (x as ReadabilityItem).IT_FleschVaccaFranchina1972, typeof(double), true, null);
      this.grid.AddPickColumn<ReadabilityItem>(this.colIT_FleschVaccaFranchina1986 = new GridColumnEx
      {
        Name = "colIT_FleschVaccaFranchina1986", // do not localize
        Editable = false,
        Sortable = true,
        Width = 60,
        Tag = EnumScoreSystem.IT_FleschVaccaFranchina1986,
        DataCell = new TextBoxCell { Binding = Eto.Forms.Binding.Property((ReadabilityItem r) => r.IT_FleschVaccaFranchina1986).Convert(s => s.ToString(), null), TextAlignment = TextAlignment.Center }
      }, typeof(WinFormGui.Forms.ReadabilityForm), true, true, false,
      x => (x as ReadabilityItem).IT_FleschVaccaFranchina1986, typeof(double), true, null);
      this.grid.AddPickColumn<ReadabilityItem>(this.colIT_Gulpease = new GridColumnEx
      {
        Name = "colIT_Gulpease", // do not localize
        Editable = false,
        Sortable = true,
        Width = 60,
        Tag = EnumScoreSystem.IT_Gulpease,
        DataCell = new TextBoxCell { Binding = Eto.Forms.Binding.Property((ReadabilityItem r) => r.IT_Gulpease).Convert(s => s.ToString(), null), TextAlignment = TextAlignment.Center }
      }, typeof(WinFormGui.Forms.ReadabilityForm), true, false, false,
      x => (x as ReadabilityItem).IT_Gulpease, typeof(double), true, null);
      this.grid.AddPickColumn<ReadabilityItem>(this.colFR_KandelMoles = new GridColumnEx
      {
        Name = "colFR_KandelMoles", // do not localize
        Editable = false,
        Sortable = true,
        Width = 60,
        Tag = EnumScoreSystem.FR_KandelMoles,
        DataCell = new TextBoxCell { Binding = Eto.Forms.Binding.Property((ReadabilityItem r) => r.FR_KandelMoles).Convert(s => s.ToString(), null), TextAlignment = TextAlignment.Center }
      }, typeof(WinFormGui.Forms.ReadabilityForm), true, false, false,
      x => (x as ReadabilityItem).FR_KandelMoles, typeof(double), true, null);
      this.grid.AddPickColumn<ReadabilityItem>(this.colFR_Szigriszt = new GridColumnEx
      {
        Name = "colFR_Szigriszt", // do not localize
        Editable = false,
        Sortable = true,
        Width = 60,
        Tag = EnumScoreSystem.FR_Szigriszt,
        DataCell = new TextBoxCell { Binding = Eto.Forms.Binding.Property((ReadabilityItem r) => r.FR_Szigriszt).Convert(s => s.ToString(), null), TextAlignment = TextAlignment.Center }
      }, typeof(WinFormGui.Forms.ReadabilityForm), true, true, false,
      x => (x as ReadabilityItem).FR_Szigriszt, typeof(double), true, null);
      this.grid.AddPickColumn<ReadabilityItem>(this.colES_Huerta = new GridColumnEx
      {
        Name = "colES_Huerta", // do not localize
        Editable = false,
        Sortable = true,
        Width = 60,
        Tag = EnumScoreSystem.ES_Huerta,
        DataCell = new TextBoxCell { Binding = Eto.Forms.Binding.Property((ReadabilityItem r) => r.ES_Huerta).Convert(s => s.ToString(), null), TextAlignment = TextAlignment.Center }
      }, typeof(WinFormGui.Forms.ReadabilityForm), true, true, false,
      x => (x as ReadabilityItem).ES_Huerta, typeof(double), true, null);
      this.grid.AddPickColumn<ReadabilityItem>(this.colES_Szigriszt = new GridColumnEx
      {
        Name = "colES_Szigriszt", // do not localize
        Editable = false,
        Sortable = true,
        Width = 60,
        Tag = EnumScoreSystem.ES_Szigriszt,
        DataCell = new TextBoxCell { Binding = Eto.Forms.Binding.Property((ReadabilityItem r) => r.ES_Szigriszt).Convert(s => s.ToString(), null), TextAlignment = TextAlignment.Center }
      }, typeof(WinFormGui.Forms.ReadabilityForm), true, true, false,
      x => (x as ReadabilityItem).ES_Szigriszt, typeof(double), true, null);

      // The seven columns tagged from here to colAvgReadLev make up the "en" group in dicColLan.
      this.grid.AddPickColumn<ReadabilityItem>(this.colFRE = new GridColumnEx
      {
        Name = "colFRE", // do not localize
        Editable = false,
        Sortable = true,
        Width = 60,
        Tag = EnumScoreSystem.FleschReadingEase,
        DataCell = new TextBoxCell { Binding = Eto.Forms.Binding.Property((ReadabilityItem r) => r.EN_FleschReadingEase).Convert(s => s.ToString(), null), TextAlignment = TextAlignment.Center }
      }, typeof(WinFormGui.Forms.ReadabilityForm), true, true, true,
      x => (x as ReadabilityItem).EN_FleschReadingEase, typeof(double), true, null);
      this.grid.AddPickColumn<ReadabilityItem>(this.colFleschKincaid = new GridColumnEx
      {
        Name = "colFleschKincaid", // do not localize
        Editable = false,
        Sortable = true,
        Width = 60,
        Tag = EnumScoreSystem.FleschKincaid,
        DataCell = new TextBoxCell { Binding = Eto.Forms.Binding.Property((ReadabilityItem r) => r.EN_FleschKincaid).Convert(s => s.ToString(), null), TextAlignment = TextAlignment.Center }
      }, typeof(WinFormGui.Forms.ReadabilityForm), true, true, true,
      x => (x as ReadabilityItem).EN_FleschKincaid, typeof(double), true, null);
      this.grid.AddPickColumn<ReadabilityItem>(this.colFog = new GridColumnEx
      {
        Name = "colFog", // do not localize
        Editable = false,
        Sortable = true,
        Width = 60,
        Tag = EnumScoreSystem.GunningFog,
        DataCell = new TextBoxCell { Binding = Eto.Forms.Binding.Property((ReadabilityItem r) => r.Fog).Convert(s => s.ToString(), null), TextAlignment = TextAlignment.Center }
      }, typeof(WinFormGui.Forms.ReadabilityForm), true, true, true,
      x => (x as ReadabilityItem).Fog, typeof(double), true, null);
      this.grid.AddPickColumn<ReadabilityItem>(this.colSmog = new GridColumnEx
      {
        Name = "colSmog", // do not localize
        Editable = false,
        Sortable = true,
        Width = 60,
        Tag = EnumScoreSystem.Smog,
        DataCell = new TextBoxCell { Binding = Eto.Forms.Binding.Property((ReadabilityItem r) => r.Smog).Convert(s => s.ToString(), null), TextAlignment = TextAlignment.Center }
      }, typeof(WinFormGui.Forms.ReadabilityForm), true, true, true,
      x => (x as ReadabilityItem).Smog, typeof(double), true, null);
      this.grid.AddPickColumn<ReadabilityItem>(this.colARI = new GridColumnEx
      {
        Name = "colARI", // do not localize
        Editable = false,
        Sortable = true,
        Width = 60,
        Tag = EnumScoreSystem.Ari,
        DataCell = new TextBoxCell { Binding = Eto.Forms.Binding.Property((ReadabilityItem r) => r.ARI).Convert(s => s.ToString(), null), TextAlignment = TextAlignment.Center }
      }, typeof(WinFormGui.Forms.ReadabilityForm), true, true, true,
      x => (x as ReadabilityItem).ARI, typeof(double), true, null);
      this.grid.AddPickColumn<ReadabilityItem>(this.colCLI = new GridColumnEx
      {
        Name = "colCLI", // do not localize
        Editable = false,
        Sortable = true,
        Width = 60,
        Tag = EnumScoreSystem.Cli,
        DataCell = new TextBoxCell { Binding = Eto.Forms.Binding.Property((ReadabilityItem r) => r.CLI).Convert(s => s.ToString(), null), TextAlignment = TextAlignment.Center }
      }, typeof(WinFormGui.Forms.ReadabilityForm), true, true, true,
      x => (x as ReadabilityItem).CLI, typeof(double), true, null);
      this.grid.AddPickColumn<ReadabilityItem>(this.colAvgReadLev = new GridColumnEx
      {
        Name = "colAvgReadLev", // do not localize
        Editable = false,
        Sortable = true,
        Width = 60,
        Tag = EnumScoreSystem.AverageReadingLevel,
        DataCell = new TextBoxCell { Binding = Eto.Forms.Binding.Property((ReadabilityItem r) => r.AvgReadLev).Convert(s => s.ToString(), null), TextAlignment = TextAlignment.Center }
      }, typeof(WinFormGui.Forms.ReadabilityForm), true, true, true,
      x => (x as ReadabilityItem).AvgReadLev, typeof(double), true, null);
      // The three count columns have no Tag. GetSelectedColumnHistoBucket serves them through
      // dedicated branches instead of the score dictionary.
      this.grid.AddPickColumn<ReadabilityItem>(this.colWords = new GridColumnEx
      {
        Name = "colWords", // do not localize
        Editable = false,
        Sortable = true,
        Width = 60,
        DataCell = new TextBoxCell { Binding = Eto.Forms.Binding.Property((ReadabilityItem r) => r.Words).Convert(s => s.ToString(), null), TextAlignment = TextAlignment.Center }
      }, typeof(WinFormGui.Forms.ReadabilityForm), true, false, true,
      x => (x as ReadabilityItem).Words, typeof(int), true, null);
      this.grid.AddPickColumn<ReadabilityItem>(this.colSentences = new GridColumnEx
      {
        Name = "colSentences", // do not localize
        Editable = false,
        Sortable = true,
        Width = 60,
        DataCell = new TextBoxCell { Binding = Eto.Forms.Binding.Property((ReadabilityItem r) => r.Sentences).Convert(s => s.ToString(), null), TextAlignment = TextAlignment.Center }
      }, typeof(WinFormGui.Forms.ReadabilityForm), true, false, true,
      x => (x as ReadabilityItem).Sentences, typeof(int), true, null);
      this.grid.AddPickColumn<ReadabilityItem>(this.colLetters = new GridColumnEx
      {
        Name = "colLetters", // do not localize
        Editable = false,
        Sortable = true,
        Width = 60,
        DataCell = new TextBoxCell { Binding = Eto.Forms.Binding.Property((ReadabilityItem r) => r.Letters).Convert(s => s.ToString(), null), TextAlignment = TextAlignment.Center }
      }, typeof(WinFormGui.Forms.ReadabilityForm), true, false, true,
      x => (x as ReadabilityItem).Letters, typeof(int), true, null);
      this.grid.AddPickColumn<ReadabilityItem>(this.colTitle = new GridColumnEx
      {
        Name = "colTitle", // do not localize
        Editable = false,
        Sortable = true,
        Width = 200,
        DataCell = new TextBoxCell { Binding = Eto.Forms.Binding.Property((ReadabilityItem r) => r.Title ?? string.Empty) }
      }, typeof(WinFormGui.Forms.ReadabilityForm), true, false, true,
      x => (x as ReadabilityItem).Title, typeof(string), true, null);

      this.grid.MandatoryColumns = new List<object>(); // the columns written to the grid are already consolidated.

      // A tagged column listed under no code would be hidden by every language switch. Each of the
      // 14 tagged columns appears in exactly one array here.
      this.dicColLan["it"] = new GridColumnEx[]
      {
        this.colIT_FleschVaccaFranchina1972, 
        this.colIT_FleschVaccaFranchina1986, 
        this.colIT_Gulpease
      };
      // Besides the two Flesch columns, ARI, CLI, Fog, Smog and the average level also show only
      // while English is selected.
      this.dicColLan["en"] = new GridColumnEx[]
      {
        this.colFRE, // Flesch Reading Ease
        this.colFleschKincaid, // Flesch-Kincaid (US)
        this.colARI,
        this.colCLI,
        this.colFog,
        this.colSmog,
        this.colAvgReadLev
      };
      this.dicColLan["fr"] = new GridColumnEx[]
      {
        this.colFR_KandelMoles,
        this.colFR_Szigriszt,
      };
      this.dicColLan["es"] = new GridColumnEx[]
      {
        this.colES_Huerta,
        this.colES_Szigriszt,
      };

      {
        // Called by hand because the event is not wired until later. It applies column visibility
        // for whatever PreSelectLanguage chose, and does nothing if no entry is selected.
        this.cmbLanguage_SelectedIndexChanged(null, EventArgs.Empty);
      }
      {
        // The options panel starts collapsed. lnkCrawlOptions toggles it through
        // SwitchOptionsVisibility.
        this.pnlMiddle.Visible = false;

        // An indeterminate (null) checkbox state counts as off. The checkbox is created checked,
        // so colorizing starts on.
        this.colorize = this.chkColorize.Checked.HasValue ? this.chkColorize.Checked.Value : false;
      }

      // Handlers are attached only after the initial state is set, so the setup steps above do not
      // fire them.
      this.grid.MouseDown += this.gridSummary_MouseDown;
      this.grid.RightMouseButtonClicked += this.gridSummary_RightMouseButtonClicked;
      this.grid.CellFormatting += this.grid_CellFormatting;

      this.btnCompute.Click += this.btnCompute_Click;
      this.lnkCrawlOptions.Click += this.lnkCrawlOptions_Click;
      this.txtXPath.TextChanged += this.txtXPath_TextChanged;
      this.cmbLanguage.SelectedIndexChanged += this.cmbLanguage_SelectedIndexChanged;
      this.chkColorize.CheckedChanged += this.chkColorize_CheckedChanged;
      this.chkSkipLessSentencesThan.CheckedChanged += this.chkSkipLessSentencesThan_CheckedChanged;
      this.chkSkipLessWordsThan.CheckedChanged += this.chkSkipLessWordsThan_CheckedChanged;

      // Tells the grid controller how to get a row's full page URI, taken from the item's Page.
      this.grid.Controller.UrlProvider = new DataGridViewUrlProvider<ReadabilityItem>(x => x.Page.GetPageFullUri());
      this.grid.SaColumnGroupBuilder = new SaColumnGroupBuilder<ReadabilityItem>();
      // Eligibility is decided per row by EligibleForMozscapeData below.
      this.grid.Controller.IsUrlEligibleForMozFunc = EligibleForMozscapeData;
      this.grid.BwtColumnGroupBuilder = new BwtColumnGroupBuilder<ReadabilityItem>();
      this.grid.MozColumnGroupBuilder = new MozColumnGroupBuilder<ReadabilityItem>();

      // Detached again in OnFormClosed.
      this.emptyGridC2A.LinkClicked += this.btnCompute_Click;

      // Applies the localized texts once at start-up. The same routine also sets the empty-grid
      // message and reloads any rows already shown.
      this.Instance_LanguageChanged(this, EventArgs.Empty);
    }

    /// <summary>
    /// Rows that are not ReadabilityItem are never eligible. For all others the static check on the
    /// row's page decides.
    /// </summary>
    bool EligibleForMozscapeData(object item)
    {
      var rItem = item as ReadabilityItem;
      if (rItem == null)
      {
        return false;
      }
      return ViewTabularFormController.IsEligibleForMozscapeData(rItem.Page);
    }

    /// <summary>
    /// Runs for each cell being drawn. Score cells get a gradient color taken from their value, and
    /// the language cell is flagged red on a mismatch. Everything else is left unchanged.
    /// </summary>
    void grid_CellFormatting(object sender, GridCellFormatEventArgs e)
    {
      if (!this.colorize)
      {
        return;
      }

      var column = e.Column as GridColumnEx;
      var item = e.Item as ReadabilityItem;

      // Among untagged columns only the detected-language cell is colored. It turns red when the
      // parsed two-letter code differs from the selected one: with "it" selected, a page parsed as
      // "en" is red. The selection "xx" disables the check.
      if (column.Tag == null)
      {
        if (column == this.colDetectedLanguage)
        {
          var lang = item.DetectedLanguage;
          if (!string.IsNullOrEmpty(lang))
          {
            var uiLang = new HrefLangAttributeParser(lang);

            var selLang = this.GetSelectedTextLanguage();
            if (selLang != "xx" && string.Compare(uiLang.LanguageCode2Letters, selLang, StringComparison.InvariantCultureIgnoreCase) != 0)
            {
              e.BackgroundColor = Colors.Red;
            }
          }
        }

        return;
      }

      if (!(column.Tag is EnumScoreSystem))
      {
        return;
      }

      var score = (EnumScoreSystem)column.Tag;
      // Only scores for which the controller holds a gradient in DicColors are colored; the others
      // keep the default background.
      if (!this._controller.DicColors.ContainsKey(score))
      {
        return;
      }

      // Picks the same property the column's binding shows, so the color matches the displayed
      // number. An enum value not listed here leaves the cell uncolored.
      var value = 0.0d;
      switch (score)
      {
        case EnumScoreSystem.IT_FleschVaccaFranchina1972: value = item.IT_FleschVaccaFranchina1972; break;
        case EnumScoreSystem.IT_FleschVaccaFranchina1986: value = item.IT_FleschVaccaFranchina1986; break;
        case EnumScoreSystem.IT_Gulpease: value = item.IT_Gulpease; break;
        case EnumScoreSystem.FR_KandelMoles: value = item.FR_KandelMoles; break;
        case EnumScoreSystem.FR_Szigriszt: value = item.FR_Szigriszt; break;
        case EnumScoreSystem.ES_Huerta: value = item.ES_Huerta; break;
        case EnumScoreSystem.ES_Szigriszt: value = item.ES_Szigriszt; break;
        case EnumScoreSystem.FleschReadingEase: value = item.EN_FleschReadingEase; break;
        case EnumScoreSystem.FleschKincaid: value = item.EN_FleschKincaid; break;
        case EnumScoreSystem.GunningFog: value = item.Fog; break;
        case EnumScoreSystem.Smog: value = item.Smog; break;
        case EnumScoreSystem.Ari: value = item.ARI; break;
        case EnumScoreSystem.Cli: value = item.CLI; break;
        case EnumScoreSystem.AverageReadingLevel: value = item.AvgReadLev; break;
        default: return;
      }

      // The gradient maps the score to a color, which the helper converts into an Eto color.
      var gradient = this._controller.DicColors[score];
      e.BackgroundColor = EtoFormGui.Helpers.FennodexColorHelper.ToColor1(gradient.GetColor(value));
    }

    /// <summary>
    /// Turns a language code into a display name. A null or empty code is returned as it is, and
    /// the binding then shows an empty string. If the parser finds no name, the raw code is shown.
    /// </summary>
    string GetLanguage(string lang)
    {
      if (!string.IsNullOrEmpty(lang))
      {
        var uiLang = new HrefLangAttributeParser(lang);
        if (uiLang.LanguageName != null)
        {
          return uiLang.LanguageName;
        }
      }

      return lang;
    }

    /// <summary>
    /// Reacts to the primary button only. A point outside every column reports ColumnIndex -1 and
    /// is ignored. Otherwise the column index goes to the controller's CellEnter.
    /// </summary>
    void gridSummary_MouseDown(object sender, MouseEventArgs e)
    {
      if (e.Buttons != MouseButtons.Primary)
      {
        return;
      }

      var cell = this.grid.GetCellAt(e.Location);
      if (cell.ColumnIndex == -1)
      {
        return;
      }
      this._controller.CellEnter(cell.ColumnIndex, sender);
    }

    /// <summary>
    /// The grid's own items come first, and a null entry among them becomes a separator. The form's
    /// page items are then added after a further separator. Clearing first stops items from piling
    /// up across openings.
    /// </summary>
    void gridSummary_RightMouseButtonClicked(object sender, EventArgs e)
    {
      this._contextMenu.Items.Clear();

      foreach (var item in this.grid.GetContextMenuItems())
      {
        if (item == null)
        {
          this._contextMenu.Items.AddSeparator();
        }
        else
        {
          this._contextMenu.Items.Add(item);
        }
      }

      var node = this.GetSelectedItem();
      var list = this.ChoseMenuItemsForPage(null);
      if (list.Count > 0)
      {
        this._contextMenu.Items.AddSeparator();

        foreach (var item in list)
        {
          if (item == null)
          {
            this._contextMenu.Items.AddSeparator();
          }
          else
          {
            this._contextMenu.Items.Add(item);
          }
        }
      }
      this._contextMenu.Show(this);
    }

    /// <summary>
    /// Returns the same two URL items whatever page is passed.
    /// </summary>
    List<MenuItem> ChoseMenuItemsForPage(CrawledPage page)
    {
      return new List<MenuItem> { this.miCopyURL, this.miBrowseURL };
    }

    /// <summary>
    /// All texts come from the resource set of the WinFormGui ReadabilityForm type, so keys such as
    /// "lblLanguage.Text" must exist there. Only the fifth language entry has its text refreshed;
    /// the other four keep the names given in the constructor.
    /// </summary>
    void Instance_LanguageChanged(object sender, EventArgs e)
    {
      var resources = new ComponentResourceManager(typeof(WinFormGui.Forms.ReadabilityForm));

      var langItem = (this.cmbLanguage.Items[4] as ListItem).Tag as LanguageItem;
      (this.cmbLanguage.Items[4] as ListItem).Text = langItem.NativeName;

      this.lblLanguage.Text = resources.GetString("lblLanguage.Text");
      this.lblPathFilter.Text = resources.GetString("lblPathFilter.Text");
      this.lblXPath.Text = resources.GetString("lblXPath.Text");
      this.btnCompute.Text = resources.GetString("btnCompute.Text");
      this.chkSkipNoIndex.Text = resources.GetString("chkSkipNoIndex.Text");
      this.chkSkipNonCanonical.Text = resources.GetString("chkSkipNonCanonical.Text");
      this.chkSkipEmptyElements.Text = resources.GetString("chkSkipEmptyElements.Text");
      this.lnkCrawlOptions.Text = resources.GetString("lnkCrawlOptions.Text");
      this.lblPathFilterSyntaxType.Text = resources.GetString("lblPathFilterSyntaxType.Text");
      this.chkSkipLessSentencesThan.Text = resources.GetString("chkSkipLessSentencesThan.Text");
      this.chkSkipLessWordsThan.Text = resources.GetString("chkSkipLessWordsThan.Text");
      this.chkColorize.Text = resources.GetString("chkColorize.Text");

      this.miCopyURL.Text = this.cmdCopyURL.MenuText = resources.GetString("miCopyURL.Text");
      this.miBrowseURL.Text = this.cmdBrowseURL.MenuText = resources.GetString("miBrowseURL.Text");

      this.emptyGridC2A.LinkMessage = this.btnCompute.Text;
      // Once the controller reports a compute click, the empty grid shows the empty-result
      // message; before that, it asks the user to pick criteria.
      this.emptyGridC2A.LabelMessage = this._controller.Clicked ? WinFormGui.Resources.Strings.ReadSuggestionsEmptyResultSet : WinFormGui.Resources.Strings.ReadSuggestionsSelectCriteria;

      // Reloads each row by index so that bound text, such as the language names from GetLanguage,
      // is produced again.
      if (this.grid.DataStore != null)
      {
        var count = this.grid.DataStore.Count();
        for (var i = 0; i < count; i++)
        {
          this.grid.ReloadData(i);
        }
      }
    }

    void btnCompute_Click(object sender, EventArgs e)
    {
      this._controller.Compute();
    }

    void lnkCrawlOptions_Click(object sender, EventArgs e)
    {
      this.SwitchOptionsVisibility();
    }

    void txtXPath_TextChanged(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// With no selection nothing changes. Otherwise only tagged score columns are toggled, each
    /// shown exactly when it is in the array for the selected code. Selecting "fr" shows its 2
    /// columns and hides the other 12; a code missing from dicColLan hides all 14.
    /// </summary>
    void cmbLanguage_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (this.cmbLanguage.SelectedIndex < 0)
      {
        return;
      }
      var lanCod = this.GetSelectedTextLanguage();

      var columnArray = this.dicColLan.ContainsKey(lanCod) ? this.dicColLan[lanCod] : new GridColumnEx[0];
      foreach (var item in this.grid.Columns)
      {
        var col = item as GridColumnEx;
        if (col.Tag == null || !(col.Tag is EnumScoreSystem))
        {
          continue;
        }

        col.Visible = (columnArray.Contains(col));
      }
    }

    /// <summary>
    /// The new flag value is stored even when the grid is empty. A repaint is only requested when
    /// there are rows to recolor.
    /// </summary>
    void chkColorize_CheckedChanged(object sender, EventArgs e)
    {
      this.colorize = this.chkColorize.Checked.HasValue ? this.chkColorize.Checked.Value : false;

      if (this.grid.DataStore == null || this.grid.DataStore.Count() == 0)
      {
        return;
      }

      this.grid.Invalidate();
    }

    /// <summary>
    /// An indeterminate checkbox leaves the picker disabled.
    /// </summary>
    void chkSkipLessSentencesThan_CheckedChanged(object sender, EventArgs e)
    {
      this.nudSkipLessSentencesThan.Enabled = this.chkSkipLessSentencesThan.Checked.HasValue ? this.chkSkipLessSentencesThan.Checked.Value : false;
    }

    void chkSkipLessWordsThan_CheckedChanged(object sender, EventArgs e)
    {
      this.nudSkipLessWordsThan.Enabled = this.chkSkipLessWordsThan.Checked.HasValue ? this.chkSkipLessWordsThan.Checked.Value : false;
    }

    void cmdCopyURL_Executed(object sender, EventArgs e)
    {
      this._controller.CopyURL();
    }

    void cmdBrowseURL_Executed(object sender, EventArgs e)
    {
      this._controller.BrowseURL(this.NativeHandle);
    }

    /// <summary>
    /// Delegates to the static property, which reads "$this.Text" from the resources on every call.
    /// </summary>
    public string LocalizedTitle
    {
      get { return LocalizedTitle2; }
    }

    public static string LocalizedTitle2
    {
      get
      {
        var resources = new ComponentResourceManager(typeof(WinFormGui.Forms.ReadabilityForm));
        var text = resources.GetString("$this.Text");
        return text;
      }
    }

    public IDataGridViewExView GetDataGridViewExView()
    {
      return this.grid;
    }

    /// <summary>
    /// The controller is stopped before the base class runs its own abort.
    /// </summary>
    public override void Abort()
    {
      // this is executed in the UI thread
      // cancel the processing and cancel data entry
      this._controller.Abort();

      base.Abort();
    }

    public string XPathText
    {
      get { return this.txtXPath.Text; }
    }

    public string PathFilterText
    {
      get { return this.txtPathFilter.Text; }
    }

    /// <summary>
    /// The dialog is built inside a delegate given to EtoApp.Instance.ShowMessageBox, and the
    /// dialog result is returned from that delegate.
    /// </summary>
    public void ShowMessageBox(string pathFilterErrorMessage)
    {
      // this is executed in the UI thread
      EtoApp.Instance.ShowMessageBox(() =>
      {
        var dr = MessageBox.Show(this, pathFilterErrorMessage, WinFormGui.Resources.Strings.MessageTitleError, MessageBoxButtons.OK, MessageBoxType.Error);
        return dr;
      });
    }

    /// <summary>
    /// Enabled uses the theme's action-button color and disabled uses SystemColors.Control. The
    /// Enabled flag itself is set through SafeEtoGui.SafePost.
    /// </summary>
    public void EnableDisableComputeButton(bool enabled)
    {
      var color = enabled ? ThemeManager.CurrentTheme.ActionButton2 : SystemColors.Control;
      ThemeManager.SetActionButtomTheme(this.btnCompute, color);

      SafeEtoGui.SafePost(() => { this.btnCompute.Enabled = enabled; });
    }

    /// <summary>
    /// Returns null when no row is selected.
    /// </summary>
    public ReadabilityItem GetSelectedItem()
    {
      return this.grid.SelectedItem as ReadabilityItem;
    }

    /// <summary>
    /// Returns null until the controller holds results, even for the count columns. Words,
    /// sentences and letters map to their own collections, while other untagged columns return
    /// null. A tagged column is looked up by its score, so colFog returns
    /// DicBucketCollections[GunningFog] when that key exists and null when it does not.
    /// </summary>
    public BrameVel.BL.Histogram.HistoBucketCollection<CrawledPage> GetSelectedColumnHistoBucket(int colIdx)
    {
      var col = this.grid.Columns[colIdx] as GridColumnEx;
      if (this._controller.ReadSugg == null)
      {
        return null;
      }

      if (col == this.colWords)
      {
        return this._controller.ReadSugg.BucketCollectionWords;
      }

      if (col == this.colSentences)
      {
        return this._controller.ReadSugg.BucketCollectionSentences;
      }

      if (col == this.colLetters)
      {
        return this._controller.ReadSugg.BucketCollectionLetters;
      }

      if (col.Tag == null)
      {
        return null;
      }

      if (this._controller.ReadSugg == null || this._controller.ReadSugg.DicBucketCollections == null || this._controller.ReadSugg.DicBucketCollections.Count == 0)
      {
        return null;
      }

      var enumScoreSystem = col.Tag as EnumScoreSystem?;
      if (enumScoreSystem == null)
      {
        return null;
      }
      var score = enumScoreSystem.Value;
      if (!this._controller.ReadSugg.DicBucketCollections.ContainsKey(score))
      {
        return null;
      }

      return this._controller.ReadSugg.DicBucketCollections[score];
    }

    public string GridGwtPreferredSiteProperty
    {
      set { this.grid.GwtPreferredSiteProperty = value; }
    }

    /// <summary>
    /// Registers the overlay's collection after binding; OnFormClosed unregisters it again.
    /// </summary>
    public void SortableBind(List<ReadabilityItem> overallView, ExportContext context)
    {
      this.grid.SortableBind(overallView, context);
      this.emptyGridC2A.RegisterCollection();
    }

    /// <summary>
    /// Ignored when the overlay does not exist.
    /// </summary>
    public string LabelMessage
    {
      set
      {
        if (this.emptyGridC2A != null)
        {
          this.emptyGridC2A.LabelMessage = value;
        }
      }
    }

    /// <summary>
    /// Shows the warning first, then puts focus back in the XPath box so the user can correct it.
    /// </summary>
    public void XPathErrorProvider(string text)
    {
      MessageBox.Show(text, MessageBoxType.Warning);
      this.txtXPath.Focus();
    }

    public PathFilterSyntaxType GetSelectedValue()
    {
      return EtoFormGui.Helpers.LocalizedEnumComboHelper.GetSelectedValue<PathFilterSyntaxType>(this.cmbPathFilterSyntaxType);
    }

    public bool PanelMiddleVisible
    {
      get { return this.pnlMiddle.Visible; }
    }

    /// <summary>
    /// The controller updates the link caption after the panel flips.
    /// </summary>
    public void SwitchOptionsVisibility()
    {
      this.pnlMiddle.Visible = !this.pnlMiddle.Visible;
      this._controller.SetLinkOptionsText();
    }

    public void PathFilterFocus()
    {
      this.txtPathFilter.Focus();
    }

    /// <summary>
    /// These getters read an indeterminate checkbox as false.
    /// </summary>
    public bool SkipNonCanonicalChecked
    {
      get { return this.chkSkipNonCanonical.Checked.HasValue ? this.chkSkipNonCanonical.Checked.Value : false; }
    }

    public bool SkipNoIndexChecked
    {
      get { return this.chkSkipNoIndex.Checked.HasValue ? this.chkSkipNoIndex.Checked.Value : false; }
    }

    public bool SkipEmptyElementsChecked
    {
      get { return this.chkSkipEmptyElements.Checked.HasValue ? this.chkSkipEmptyElements.Checked.Value : false; }
    }

    public bool SkipLessWordsThanChecked
    {
      get { return this.chkSkipLessWordsThan.Checked.HasValue ? this.chkSkipLessWordsThan.Checked.Value : false; }
    }

    public bool SkipLessSentencesThanChecked
    {
      get { return this.chkSkipLessSentencesThan.Checked.HasValue ? this.chkSkipLessSentencesThan.Checked.Value : false; }
    }

    /// <summary>
    /// The value is returned whether or not the matching checkbox is checked, so callers should
    /// check SkipLessWordsThanChecked first. The range is 1 to 30 in steps of 3.
    /// </summary>
    public int SkipLessWordsThan
    {
      get { return (int)this.nudSkipLessWordsThan.Value; }
    }

    /// <summary>
    /// Also returned regardless of its checkbox, within a range of 1 to 100 in steps of 10.
    /// </summary>
    public int SkipLessSentencesThan
    {
      get { return (int)this.nudSkipLessSentencesThan.Value; }
    }

    /// <summary>
    /// Requires a selected entry, because SelectedIndex is used directly as an index.
    /// cmbLanguage_SelectedIndexChanged checks for a negative index before calling this.
    /// </summary>
    public string GetSelectedTextLanguage()
    {
      return ((this.cmbLanguage.Items[this.cmbLanguage.SelectedIndex] as ListItem).Tag as LanguageItem).TwoLetterISOLanguageName; // LanguageItem
    }

    public void CopyToClipboard(string text)
    {
      var clipb = new Clipboard();
      clipb.Text = text;
    }

    public string LinkOptionsText
    {
      set { this.lnkCrawlOptions.Text = value; }
    }

    public int LanguageCount
    {
      get { return this.cmbLanguage.Items.Count; }
    }

    /// <summary>
    /// Used together with LanguageCount to walk the entries in the order the constructor added
    /// them.
    /// </summary>
    public LanguageItem GetLanguageItem(int idx)
    {
      return (this.cmbLanguage.Items[idx] as ListItem).Tag as LanguageItem;
    }

    /// <summary>
    /// Setting this after the constructor has wired the event also re-runs the column-visibility
    /// handler.
    /// </summary>
    public int SelectLanguageIndex
    {
      set { this.cmbLanguage.SelectedIndex = value; }
    }

    public override bool ShouldIBeActivated(object parameter)
    {
      return this._controller.ShouldIBeActivated(parameter);
    }

    /// <summary>
    /// The controller is told first and then closed. After that, the overlay is unregistered and
    /// its link handler detached, mirroring SortableBind and the constructor.
    /// </summary>
    public void OnFormClosed()
    {
      this._controller.OnFormClosed();
      this._controller.CloseForm();

      this.emptyGridC2A.UnregisterCollection();
      this.emptyGridC2A.LinkClicked -= this.btnCompute_Click;
    }

    public void CloseForm()
    {
    }

    /// <summary>
    /// The IsDisposed guard means repeated calls dispose the form only once.
    /// </summary>
    public void DisposeForm()
    {
      if (!this.IsDisposed)
      {
        this.Dispose();
      }
    }

    public bool IsFormDisposed
    {
      get { return this.IsDisposed; }
    }

    public bool IsSomethingDisposed()
    {
      return false;
    }

    /// <summary>
    /// Builds the controls and layout. The grid and the 300-wide overlay are both placed at 0,0,
    /// and on resize the grid fills the panel while the overlay is centered horizontally at a
    /// quarter of the height. For a 900 by 600 panel the overlay moves to x = (900 - 300) / 2 =
    /// 300, y = 150. A width of -1 skips the resize. The four option checkboxes start checked, and
    /// both numeric pickers start disabled at their maximum value.
    /// </summary>
    void InitializeComponent()
    {
      this.pnlGrid = new PixelLayout();
      this.grid = new DataGridViewExView();

      var emptyGridC2AWidth = 300;
      this.emptyGridC2A = new EmptyControlC2A(this.grid) { Width = emptyGridC2AWidth };

      this.pnlGrid.Add(this.grid, 0, 0);
      this.pnlGrid.Add(this.emptyGridC2A, 0, 0);
      this.pnlGrid.SizeChanged += (sender, e) =>
      {
        if (this.pnlGrid.Width == -1)
        {
          return;
        } // minimize

        this.grid.Size = new Size(this.pnlGrid.Width, this.pnlGrid.Height);
        this.pnlGrid.Move(this.emptyGridC2A, (this.pnlGrid.Width - emptyGridC2AWidth) / 2, this.pnlGrid.Height / 4);
      };

      this.backgroundLayout = new StackLayout
      {
        HorizontalContentAlignment = HorizontalAlignment.Stretch,
        VerticalContentAlignment = VerticalAlignment.Stretch,
        Items =
        {
          new StackLayoutItem(new TableLayout
          {
            Spacing = new Size(12, 0),
            Rows =
            {
              new TableRow(
                // Language
                new StackLayout
                {
                  Items =
                  {
                    new StackLayoutItem(this.lblLanguage = new Label(), expand:false),
                    new StackLayoutItem(this.cmbLanguage = new ComboBox { Width = 120 }, expand:false),
                  }
                },
                // XPath
                new StackLayout
                {
                  Items =
                  {
                    new StackLayoutItem(this.lblXPath = new Label(), expand:false),
                    new StackLayoutItem(this.txtXPath = new TextBox { Width = 180 }, expand:false),
                  }
                },
                // Invoca l'azione (ridefinita)
                this.btnCompute = new Button
                {
                  Image = this.bmpCompute,
                  Width = 190
                }
              ),
            },
          }, HorizontalAlignment.Center, expand: false),
          // ExtraPanel
          new Label { Height = 12 },
          new StackLayoutItem(this.lnkCrawlOptions = new LinkButton(), expand: false),
          new Label { Height = 3 },
          new StackLayoutItem(this.pnlMiddle = new StackLayout
          {
            Padding = 1,
            BackgroundColor = Colors.LightSteelBlue,
            HorizontalContentAlignment = HorizontalAlignment.Stretch,
            Items =
            {
              new StackLayout
              {
                VerticalContentAlignment = VerticalAlignment.Top,
                Padding = new Padding(12, 0),
                Spacing=30,
                BackgroundColor = SystemColors.Control,
                Orientation = Orientation.Horizontal,
                Items =
                {
                  new StackLayout
                  {
                    Padding = new Padding(0, 6, 0, 0),
                    Spacing = 6,
                    Items =
                    {
                      new StackLayout
                      {
                        Spacing = 1,
                        Items =
                        {
                          new StackLayoutItem(this.lblPathFilter = new Label(), expand:false),
                          new StackLayoutItem(this.txtPathFilter = new TextBox { Width = 180 }, expand:false),
                        }
                      },
                      new StackLayout
                      {
                        Spacing = 1,
                        Items =
                        {
                          new StackLayoutItem(this.lblPathFilterSyntaxType = new Label(), expand:false),
                          new StackLayoutItem(this.cmbPathFilterSyntaxType = new ComboBox { Width = 180 }, expand:false),
                        }
                      },
                    }
                  },
                  new StackLayout
                  {
                    Padding = new Padding(0, 5, 0, 0),
                    Spacing = 3,
                    Items =
                    {
                      (this.chkSkipNoIndex = new CheckBox { Checked = true }),
                      (this.chkSkipNonCanonical = new CheckBox { Checked = true }),
                      (this.chkSkipEmptyElements = new CheckBox { Checked = true }),
                      (this.chkColorize = new CheckBox { Checked = true }),
                    }
                  },
                  new StackLayout
                  {
                    Padding = new Padding(0, 6, 0, 0),
                    Spacing = 6,
                    Items =
                    {
                      new StackLayout
                      {
                        Spacing = 1,
                        Items =
                        {
                          (this.chkSkipLessWordsThan = new CheckBox()),
                          (this.nudSkipLessWordsThan = new Controls.NumericPicker
                          {
                            Enabled = false,
                            DecimalPlaces = 0,
                            Increment = 3,
                            Maximum = 30,
                            Minimum = 1,
                            Value = 30
                          })
                        }
                      },
                      new StackLayout
                      {
                        Spacing = 1,
                        Items =
                        {
                          (this.chkSkipLessSentencesThan = new CheckBox()),
                          (this.nudSkipLessSentencesThan = new Controls.NumericPicker
                          {
                            Enabled = false,
                            DecimalPlaces = 0,
                            Increment = 10,
                            Maximum = 100,
                            Minimum = 1,
                            Value = 100
                          })
                        }
                      },
                    }
                  },
                }
              },
            }
          }, expand:false),
          new Label { Height = 6 },
          new StackLayoutItem(this.pnlGrid, expand: true),
        },
      };
      this.SetContent(this.backgroundLayout);
    }
  }
}
