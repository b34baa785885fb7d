/*
 * Shows language directives for a page in a grid, with one read-only, sortable column per language
 * source plus a content sample column. The constructor creates the controller first, then the
 * layout, then eight columns. Seven of the columns turn a stored code into a display name through
 * the controller, and the eighth shows the raw sample text. The controller sends results back
 * through BindList and sends the page address through DisplayPageUrl. OnLoad asks the controller
 * to load only when the hosting tab page is visible. Texts come from resources keyed on the
 * WinForms LangDirectivesWindow type, and closing is handed on to the controller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Eto.Forms;
using Eto.Drawing;
using System.Linq;
using BrameVel.EtoFormGui;
using BrameVel.EtoFormGui.Forms;
using BrameVel.EtoFormGui.Controls;
using BrameVel.WinFormGui;
using BrameVel.WinFormGui.Tools;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.BL.Descriptors;
using BrameVel.EtoFormGui.Controls.DataGridViewEx;


namespace BrameVel.EtoFormGui.Tools
{

    public partial class LangDirectivesWindow : Panel, ILangDirectivesWindowView, IView, ICloseView, ITabFormRef, ILocalizedTitle, IClosableForm
    {
        private readonly Bitmap bmpOK = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_AllAnnotations_Default.png");
        private readonly Bitmap bmpError = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_AllAnnotations_Error.png");
        private readonly Bitmap bmpWarning = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_AllAnnotations_Warning.png");
        private readonly Bitmap bmpBlocked = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_AnnotateBlocked.png");
        private readonly Bitmap bmpNeutralOK = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Tick_Grey.png");
        private readonly Bitmap bmpEmptyImage = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_blank.png");

        /// <summary>
        /// Created in the constructor and replaceable through the Controller setter. The cell
        /// bindings read this field each time a cell is evaluated, so replacing it changes which
        /// controller supplies language names.
        /// </summary>
        private LangDirectivesWindowController controller;
        /// <summary>
        /// Assigned from outside through TabForm. IsToolVisible casts it to CustomTabPage, so it
        /// must be set to that type before the panel loads, or OnLoad throws.
        /// </summary>
        private ITabForm tabForm;
        /// <summary>
        /// One menu is reused for every right-click; its items are cleared and rebuilt on each
        /// click.
        /// </summary>
        private ContextMenu contextMenu;

        public LangDirectivesWindow()
        {
            // The controller must exist before the columns are built, because every language cell
            // binding calls controller.GetLanguageName.
            controller = new LangDirectivesWindowController(this);
            
            // Creates dataGrid, the URL label and the URL text box. The column setup and
            // Instance_LanguageChanged below rely on these, so this call must come first.
            InitializeComponent();

            contextMenu = new ContextMenu();
            
            // The cell shows the display name for the row's code. A null result becomes an empty
            // string, so a row with no name for its code shows a blank cell instead of failing the
            // binding.
            colSelfReferringHrefLang = new GridColumnEx()
            {
                Name = "colSelfReferringHrefLang",
                DataCell = new TextBoxCell { Binding = Binding.Property<HRefLangHolder, string>(r => controller.GetLanguageName(r.SelfReferringLanguage)??string.Empty) },
                Editable = false,
                AutoSize = false,
                Sortable = true,
                Width = 140
            };

            // Registers the column with the grid, passing the WinForms resource type and a
            // selector for the raw SelfReferringLanguage value typed as string. The six language
            // columns below repeat this same pattern for their own property.
            dataGrid.AddPickColumn<HRefLangHolder>(colSelfReferringHrefLang, typeof(BrameVel.WinFormGui.Tools.LangDirectivesWindow), true, false, true
                , x => x.SelfReferringLanguage, typeof(string));

            colHtmlLanguage = new GridColumnEx()
            {
                Name = "colHtmlLanguage",
                DataCell = new TextBoxCell { Binding = Binding.Property<HRefLangHolder, string>(r => controller.GetLanguageName(r.HtmlLanguage)??string.Empty) },
                Editable = false,
                AutoSize = false,
                Sortable = true,
                Width = 140
            };

            dataGrid.AddPickColumn<HRefLangHolder>(colHtmlLanguage, typeof(BrameVel.WinFormGui.Tools.LangDirectivesWindow), true, false, true
                , x => x.HtmlLanguage, typeof(string));

            colMetaLanguage = new GridColumnEx()
            {
                Name = "colMetaLanguage",
                DataCell = new TextBoxCell { Binding = Binding.Property<HRefLangHolder, string>(r => controller.GetLanguageName(r.MetaLanguage)??string.Empty) },
                Editable = false,
                AutoSize = false,
                Sortable = true,
                Width = 140
            };

            dataGrid.AddPickColumn<HRefLangHolder>(colMetaLanguage, typeof(BrameVel.WinFormGui.Tools.LangDirectivesWindow), true, false, true
                , x => x.MetaLanguage, typeof(string));

            colHttpLanguage = new GridColumnEx()
            {
                Name = "colHttpLanguage",
                DataCell = new TextBoxCell { Binding = Binding.Property<HRefLangHolder, string>(r => controller.GetLanguageName(r.HttpLanguage)??string.Empty) },
                Editable = false,
                AutoSize = false,
                Sortable = true,
                Width = 140
            };

            dataGrid.AddPickColumn<HRefLangHolder>(colHttpLanguage, typeof(BrameVel.WinFormGui.Tools.LangDirectivesWindow), true, false, true
                , x => x.HttpLanguage, typeof(string));

            colDetectedLanguageTitle = new GridColumnEx()
            {
                Name = "colDetectedLanguageTitle",
                DataCell = new TextBoxCell { Binding = Binding.Property<HRefLangHolder, string>(r => controller.GetLanguageName(r.DetectedLanguageTitle)??string.Empty) },
                Editable = false,
                AutoSize = false,
                Sortable = true,
                Width = 140
            };

            dataGrid.AddPickColumn<HRefLangHolder>(colDetectedLanguageTitle, typeof(BrameVel.WinFormGui.Tools.LangDirectivesWindow), true, false, true
                , x => x.DetectedLanguageTitle, typeof(string));

            colDetectedLanguageDescription = new GridColumnEx()
            {
                Name = "colDetectedLanguageDescription",
                DataCell = new TextBoxCell { Binding = Binding.Property<HRefLangHolder, string>(r => controller.GetLanguageName(r.DetectedLanguageDescription)??string.Empty) },
                Editable = false,
                AutoSize = false,
                Sortable = true,
                Width = 140
            };

            dataGrid.AddPickColumn<HRefLangHolder>(colDetectedLanguageDescription, typeof(BrameVel.WinFormGui.Tools.LangDirectivesWindow), true, false, true
                , x => x.DetectedLanguageDescription, typeof(string));

            colDetectedLanguageContent = new GridColumnEx()
            {
                Name = "colDetectedLanguageContent",
                DataCell = new TextBoxCell { Binding = Binding.Property<HRefLangHolder, string>(r => controller.GetLanguageName(r.DetectedLanguageContent)??string.Empty) },
                Editable = false,
                AutoSize = false,
                Sortable = true,
                Width = 140
            };

            dataGrid.AddPickColumn<HRefLangHolder>(colDetectedLanguageContent, typeof(BrameVel.WinFormGui.Tools.LangDirectivesWindow), true, false, true
                , x => x.DetectedLanguageContent, typeof(string));

            // Unlike the seven language columns, the sample text is shown as stored, with no name
            // lookup; null becomes an empty string.
            colContentSample = new GridColumnEx()
            {
                Name = "colContentSample",
                DataCell = new TextBoxCell { Binding = Binding.Property<HRefLangHolder, string>(r => r.ContentSample??string.Empty) },
                Editable = false,
                AutoSize = false,
                Sortable = true,
                Width = 140
            };

            dataGrid.AddPickColumn<HRefLangHolder>(colContentSample, typeof(BrameVel.WinFormGui.Tools.LangDirectivesWindow), true, false, true
                , x => x.ContentSample, typeof(string));

            // All eight columns created above are listed here.
            dataGrid.MandatoryColumns = new List<object>() { colSelfReferringHrefLang, colHtmlLanguage, colMetaLanguage, colHttpLanguage, colDetectedLanguageTitle
                , colDetectedLanguageDescription, colDetectedLanguageContent, colContentSample };

            // Right-clicks on the grid open the context menu built in
            // dataGrid_RightMouseButtonClicked.
            dataGrid.RightMouseButtonClicked += dataGrid_RightMouseButtonClicked;
            // Applies the localized label text once during construction. Rows are reloaded only
            // when the grid already has a data store.
            Instance_LanguageChanged(this, EventArgs.Empty);
        }

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            // If the hosting tab page is not visible, no content is requested at load time.
            if (IsToolVisible())
            {
                controller.LoadContent();
            }
            
        }

        /// <summary>
        /// Builds a new resource manager on each call and sets the label from the key
        /// "tsLblPageUrl.Text". Every row index, from 0 to Count() minus 1, is then reloaded so the
        /// cell bindings run again and pick up names for the current language.
        /// </summary>
        private void Instance_LanguageChanged(object sender, EventArgs e)
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(BrameVel.WinFormGui.Tools.LangDirectivesWindow));
            tsLblPageUrl.Text = resources.GetString("tsLblPageUrl.Text");

            if (dataGrid.DataStore != null)
            {
                for (int i = 0; i < dataGrid.DataStore.Count(); i++)
                {
                    dataGrid.ReloadData(i);
                }
            }

            if (Platform.IsMac)
            {
                dataGrid.ShowHeader = false;
                dataGrid.ShowHeader = true;
            }
        }

        private void dataGrid_RightMouseButtonClicked(object sender, EventArgs e)
        {
            // Clearing first stops items from earlier clicks from piling up.
            contextMenu.Items.Clear();
            List<MenuItem> itemsToShow = dataGrid.GetContextMenuItems();
            foreach (MenuItem item in itemsToShow)
            {
                // A null entry in the returned list marks a separator position. For example, the
                // list [A, null, B] gives A, a separator, then B.
                if (item != null)
                {
                    contextMenu.Items.Add(item);
                }
                else
                {
                    contextMenu.Items.AddSeparator();
                }
            }
            // Opens the menu relative to this panel.
            contextMenu.Show(this);
        }

        /// <summary>
        /// Read from the resources on every access under the key "$this.Text", so it follows the
        /// current UI language without being cached.
        /// </summary>
        public string LocalizedTitle
        {
            get
            {
                ComponentResourceManager resources = new ComponentResourceManager(typeof(BrameVel.WinFormGui.Tools.LangDirectivesWindow));
                return resources.GetString("$this.Text");
            }
        }

        public bool IsToolVisible()
        {
            return ((CustomTabPage)tabForm).IsVisible;
        }

        /// <summary>
        /// Binds the list on the calling thread straight away: the action is built and invoked in
        /// place, with no posting.
        /// </summary>
        public void BindList(List<HRefLangHolder> resultList)
        {
            Action act =
                () =>
                dataGrid.SortableBind(resultList);

            act();
        }

        public void DisplayPageUrl(string pageUrlTxt)
        {
            // The text update goes through SafeEtoGui.SafePost, so this method can be called from
            // a thread other than the UI thread.
            SafeEtoGui.SafePost(() => { tsTxtPageUrl.Text = pageUrlTxt; });
        }

        /// <summary>
        /// First notifies the controller that the form closed, then asks the controller to close
        /// it, in that order.
        /// </summary>
        public void OnFormClosed()
        {
            controller.OnFormClosed();
            controller.CloseForm();
        }
        public void CloseForm()
        {
            //no closing section
        }

        /// <summary>
        /// The IsDisposed check makes repeated calls harmless, because only the first one disposes
        /// the panel.
        /// </summary>
        public void DisposeForm()
        {
            if (!IsDisposed)
            {
                Dispose();
            }
        }

        public bool IsFormDisposed
        {
            get { return IsDisposed; }
        }

        public bool IsSomethingDisposed()
        {
            return false;
        }

        public IController Controller
        {
            get
            {
                return controller;
            }

            // The value is cast to LangDirectivesWindowController, so assigning any other
            // IController implementation throws InvalidCastException.
            set
            {
                controller = (LangDirectivesWindowController)value;
            }
        }

        public ITabForm TabForm
        {
            get
            {
                return tabForm;
            }

            set
            {
                tabForm = value;
            }
        }
    }
}
