/*
 * Provides an Eto.Forms tab view for editing named custom filters. It has a toolbar of image
 * buttons and a drop-down, a filter-name text box, an And/Or radio pair and an embedded filter
 * editor. Every toolbar action goes to the FilterCustomFormController the view creates, and that
 * controller calls back through the IFilterCustomFormView members to bind a filter, enable buttons
 * and show message boxes. Edits to the name, the operator or the editor mark the controller dirty,
 * but only while ProcessEvents is true. BindCustomFilterToUI clears that flag while it rewires
 * bindings, so loading a filter does not count as an edit.
 */
using System;
using System.Collections;
using System.ComponentModel;
using Eto.Forms;
using Eto.Drawing;
using BrameVel.EtoFormGui.Controls;
using BrameVel.EtoFormGui.ObjectModel;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Forms;

namespace BrameVel.EtoFormGui.Forms
{
    public class FilterCustomForm : TabFormView, IFilterCustomFormView
    {
        /// <summary>
        /// Created in the constructor after the controls exist. EnableDisableButtons reads its
        /// selectedCustomFilter, isDirty and editionMediator fields directly.
        /// </summary>
        private FilterCustomFormController controller;
        /// <summary>
        /// Assigned only through the CustomFilters setter, so it stays null until then. The add,
        /// remove, count, set and picker members all dereference it.
        /// </summary>
        private CustomFilterCollection customFilters;
        private Label grpBooleanOperator;
        private RadioButton rbOr;
        private RadioButton rbAnd;
        /// <summary>
        /// Never placed in the layout; rbAnd and rbOr are both constructed with it as their group
        /// controller.
        /// </summary>
        private RadioButton rbController;
        private Label lblFilterName;
        private CustomFiltersEditor customFiltersEditor;
        private TextBox txtFilterName;
        private StackLayout mainToolStrip;
        private CustomImageLinkButton tsLoadButton;
        private ImageView toolStripSeparator1;
        private CustomImageLinkButton tsSaveButton;
        private CustomImageLinkButton tsDiscardChangesButton;
        private ImageView toolStripSeparator2;
        private CustomImageLinkButton tsDeleteButton;
        private ImageView toolStripSeparator3;
        private CustomImageLinkButton tsApplyFilterButton;
        private CustomDropDown tsNewDropDownButton;
        /// <summary>
        /// Created in the constructor rather than in InitializeComponent; the order in which the
        /// two items are added fixes their drop-down indexes at 0 and 1.
        /// </summary>
        private ListItemExt newFilterToolStripMenuItem;
        private ListItemExt newFilterFromExistingToolStripMenuItem;
        private PixelLayout plCustomFilters;

        public FilterCustomForm()
        {
            // Must run first, because every following line subscribes to or fills controls that it
            // creates.
            this.InitializeComponent();

            customFiltersEditor.Controller.CustomFilterChanged += customFiltersEditor_CustomFilterChanged;
            // Added in this order so that index 0 means a new filter and index 1 means a new
            // filter from an existing one, matching tsNewDropDownButton_SelectedIndexChanged.
            newFilterToolStripMenuItem = new ListItemExt();
            tsNewDropDownButton.Items.Add(newFilterToolStripMenuItem);
            newFilterFromExistingToolStripMenuItem = new ListItemExt();
            tsNewDropDownButton.Items.Add(newFilterFromExistingToolStripMenuItem);
            // The controller is built with this view and stored both in the local field and in the
            // inherited Controller property.
            controller = new FilterCustomFormController(this);
            this.Controller = controller;
            // Called once directly with null event args, so the controller's handler runs before
            // any user interaction is possible.
            controller.Instance_EditionChanged(this, null);

            // Handlers are attached only after the controller exists, so no UI event can reach a
            // null controller.
            tsNewDropDownButton.SelectedIndexChanged += tsNewDropDownButton_SelectedIndexChanged;
            tsLoadButton.Click += btnLoadFilter_Click;
            tsSaveButton.Click += btnSaveFilter_Click;
            tsDiscardChangesButton.Click += btnUndo_Click;
            tsDeleteButton.Click += btnDeleteFilter_Click;
            tsApplyFilterButton.Click += btnApplyFilter_Click;
            txtFilterName.TextChanged += txtFilterName_TextChanged;
            rbOr.CheckedChanged += rbOr_CheckedChanged;
            rbAnd.CheckedChanged += rbAnd_CheckedChanged;
            

            // Texts are filled once at construction; nothing in this class subscribes this method
            // to an event.
            Instance_LanguageChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// The drop-down works as a command menu rather than a persistent selection.
        /// </summary>
        private void tsNewDropDownButton_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tsNewDropDownButton.SelectedIndex == 0)
            {
                controller.NewFilter();
            }
            else
                if (tsNewDropDownButton.SelectedIndex == 1)
                {
                    controller.NewFilterFromExistingToolStripMenuItem();
                }

            // Resetting to -1 lets the same entry be chosen again. The assignment re-raises this
            // handler, where -1 matches neither branch and does nothing.
            tsNewDropDownButton.SelectedIndex = -1;
        }
        private void btnLoadFilter_Click(object sender, ImageLinkButtonClickEventArgs e)
        {
            controller.LoadFilter();
        }
        private void btnSaveFilter_Click(object sender, ImageLinkButtonClickEventArgs e)
        {
            controller.SaveFilter();
        }
        private void btnUndo_Click(object sender, ImageLinkButtonClickEventArgs e)
        {
            controller.Undo();
        }
        private void btnDeleteFilter_Click(object sender, ImageLinkButtonClickEventArgs e)
        {
            controller.DeleteFilter();
        }
        private void btnApplyFilter_Click(object sender, ImageLinkButtonClickEventArgs e)
        {
            controller.ApplyFilter();
        }
        /// <summary>
        /// ProcessEvents is dropped while the opposite radio is written, so that radio's handler
        /// returns early instead of bouncing back. Then the filter is marked dirty. For example,
        /// checking And sets Or to false silently and calls SetDirty(true) once.
        /// </summary>
        private void rbAnd_CheckedChanged(object sender, EventArgs e)
        {
            if (!ProcessEvents)
                return;
            ProcessEvents = false;
            rbOr.Checked = !rbAnd.Checked;
            ProcessEvents = true;
            controller.SetDirty(true);
        }
        private void rbOr_CheckedChanged(object sender, EventArgs e)
        {
            if (!ProcessEvents)
                return;
            ProcessEvents = false;
            rbAnd.Checked = !rbOr.Checked;
            ProcessEvents = true;
            controller.SetDirty(true);
        }
        /// <summary>
        /// Programmatic text changes made during BindCustomFilterToUI run with ProcessEvents false
        /// and so do not mark the filter dirty.
        /// </summary>
        private void txtFilterName_TextChanged(object sender, EventArgs e)
        {
            if (!ProcessEvents)
                return;
            controller.SetDirty(true);
        }
        /// <summary>
        /// Raised by the embedded editor's controller; it is subscribed in the constructor.
        /// </summary>
        private void customFiltersEditor_CustomFilterChanged(object sender, EventArgs e)
        {
            if (!ProcessEvents)
                return;
            controller.SetDirty(true);
        }

        /// <summary>
        /// Strings are read from the resources of the WinForms FilterCustomForm type, not from this
        /// Eto class. The operator label gets a trailing colon through the format string.
        /// </summary>
        private void Instance_LanguageChanged(object sender, EventArgs e)
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(BrameVel.WinFormGui.Forms.FilterCustomForm));
            
            grpBooleanOperator.Text = string.Format("{0}:", resources.GetString("grpBooleanOperator.Text"));
            rbOr.Text = resources.GetString("rbOr.Text");
            rbAnd.Text = resources.GetString("rbAnd.Text");
            lblFilterName.Text = resources.GetString("lblFilterName.Text");
            
            tsNewDropDownButton.Text = resources.GetString("tsNewDropDownButton.Text");
            newFilterToolStripMenuItem.Text = resources.GetString("newFilterToolStripMenuItem.Text");
            newFilterFromExistingToolStripMenuItem.Text = resources.GetString("newFilterFromExistingToolStripMenuItem.Text");

            tsLoadButton.Text = resources.GetString("tsLoadButton.Text");
            tsSaveButton.Text = resources.GetString("tsSaveButton.Text");
            tsDiscardChangesButton.Text = resources.GetString("tsDiscardChangesButton.Text");
            tsDeleteButton.Text = resources.GetString("tsDeleteButton.Text");
            tsApplyFilterButton.Text = resources.GetString("tsApplyFilterButton.Text");
        }

        #region IFilterCustomFormView

        /// <summary>
        /// Builds a new resource manager on every access and returns the "$this.Text" entry of the
        /// same resource set.
        /// </summary>
        public static string LocalizedTitle2
        {
            get
            {
                ComponentResourceManager localizedProperties = new ComponentResourceManager(typeof(BrameVel.WinFormGui.Forms.FilterCustomForm));
                return localizedProperties.GetString("$this.Text");
            }
        }

        /// <summary>
        /// The next members pass straight through to customFilters and need the CustomFilters
        /// setter to have run first.
        /// </summary>
        public void RemoveFilter(CustomFilter filter)
        {
            customFilters.RemoveItem(filter);
        }
        public void AddFilter(CustomFilter filter)
        {
            customFilters.AddItem(filter);
        }
        public int FiltersCount()
        {
            return customFilters.Count;
        }

        /// <summary>
        /// Maps the view's form text onto the TabTitle of the tab base class.
        /// </summary>
        public string FormText
        {
            get
            {
                return TabTitle;
            }
            set
            {
                TabTitle = value;
            }
        }

        /// <summary>
        /// There are two states. With a filter selected and dirty, Discard and Save (if the
        /// mediator allows it) are enabled, while New and Load are disabled. With no selection,
        /// only New and, if permitted, Load are enabled.
        /// </summary>
        public void EnableDisableButtons()
        {
            if (controller.selectedCustomFilter != null)
            {
                tsDiscardChangesButton.Enabled = controller.isDirty;
                tsNewDropDownButton.Enabled = !controller.isDirty;
                tsLoadButton.Enabled = !controller.isDirty && controller.editionMediator.CanLoadCustomFilters;
                tsDeleteButton.Enabled = controller.editionMediator.CanDeleteCustomFilters;
                tsSaveButton.Enabled = controller.isDirty && controller.editionMediator.CanSaveCustomFilters;
                EnableDisableApplyButton(true);
            }
            else
            {
                tsDiscardChangesButton.Enabled = false;
                tsNewDropDownButton.Enabled = true;
                tsLoadButton.Enabled = controller.editionMediator.CanLoadCustomFilters;
                tsDeleteButton.Enabled = false;
                tsSaveButton.Enabled = false;
                EnableDisableApplyButton(false);
            }
        }
        /// <summary>
        /// The colour is chosen before the update is handed to SafeEtoGui.SafePost. The active and
        /// passive backgrounds get the same colour, so the button shows the theme colour when
        /// enabled and the control colour when disabled.
        /// </summary>
        public void EnableDisableApplyButton(bool enabled)
        {
            Color backColor = enabled ? BrameVel.EtoFormGui.ObjectModel.ThemeManager.CurrentTheme.ActionButton2 : SystemColors.Control;
            SafeEtoGui.SafePost(() =>
            {
                tsApplyFilterButton.BackgroundColorActive = backColor;
                tsApplyFilterButton.BackgroundColorPassive = backColor;
                tsApplyFilterButton.Enabled = enabled;
            });
        }

        /// <summary>
        /// On macOS no owner window is passed to MessageBox.Show; on other platforms this form is
        /// the owner.
        /// </summary>
        public void ShowMessageBoxError(string message, string title)
        {
            SafeEtoGui.SafeSend(() =>
            {
                MessageBox.Show(Platform.IsMac ? null : this, message, title, MessageBoxButtons.OK, MessageBoxType.Error);
            }, false);
        }
        public void ShowMessageBoxWarning(string message, string title)
        {
            SafeEtoGui.SafeSend(() =>
            {
                MessageBox.Show(Platform.IsMac ? null : this, message, title, MessageBoxButtons.OK, MessageBoxType.Warning);
            }, false);
        }
        /// <summary>
        /// Yes maps to true and No maps to false. Cancel, or a result left at None, maps to null.
        /// The title argument is not used; the resource warning title is shown instead.
        /// </summary>
        public bool? ShowShowMessageBoxYesNoCancel(string message, string title)
        {
            DialogResult dialogResult = DialogResult.None;
            EtoApp.Instance.ShowMessageBox(() => dialogResult = MessageBox.Show(Platform.IsMac ? null : this, message, BrameVel.WinFormGui.Resources.Strings.MessageTitleWarning, MessageBoxButtons.YesNoCancel, MessageBoxType.Warning, MessageBoxDefaultButton.Yes));

            if (dialogResult == DialogResult.No)
                return false;
            else
                if (dialogResult == DialogResult.Yes)
                return true;
            else
                return null;
        }
        /// <summary>
        /// Shows an error box and then moves focus to the name box so the user can correct it.
        /// </summary>
        public void SetTxtFilterNameErrorProvider(string message)
        {
            MessageBox.Show(Platform.IsMac ? null : this, message, BrameVel.WinFormGui.Resources.Strings.MessageTitleError, MessageBoxType.Error);
            txtFilterName.Focus();
        }

        public void ValidateForm()
        {
        }
        /// <summary>
        /// Old bindings are removed first so that the previously bound filter is not written by the
        /// new values. All changes run with ProcessEvents off. A null filter clears the name,
        /// resets the operator to And and disables the inputs; on macOS the operator label colour
        /// is switched by hand.
        /// </summary>
        public void BindCustomFilterToUI(CustomFilter customFilter)
        {
            ProcessEvents = false;
            txtFilterName.Bindings.Unbind();
            rbAnd.Bindings.Unbind();
            rbOr.Bindings.Unbind();

            if (customFilter != null)
            {
                TxtFilterNameEnabled = true;
                customFiltersEditor.Enabled = true;
                if (Platform.IsMac)
                    grpBooleanOperator.TextColor = SystemColors.ControlText;
                rbAnd.Enabled = true;
                rbOr.Enabled = true;

                txtFilterName.Bind(c => c.Text, customFilter, m => m.Name, DualBindingMode.TwoWay);
                customFiltersEditor.BindIt(customFilter);
                rbAnd.Bind(c => c.Checked, customFilter, m => m.IsAnd, DualBindingMode.TwoWay);
                rbOr.Bind(c => c.Checked, customFilter, m => m.IsOr, DualBindingMode.TwoWay);
            }
            else
            {
               txtFilterName.Text = string.Empty; 
               customFiltersEditor.BindIt(null);
               rbAnd.Checked = true;
               TxtFilterNameEnabled = false;
               customFiltersEditor.Enabled = false;
               if (Platform.IsMac)
                   grpBooleanOperator.TextColor = SystemColors.DisabledText;
               rbAnd.Enabled = false;
               rbOr.Enabled = false;
            }
            ProcessEvents = true;
        }

        /// <summary>
        /// This property is write-only. It enables or disables the label and box together and greys
        /// the box background when disabled. On macOS the label colour is also set by hand.
        /// </summary>
        private bool TxtFilterNameEnabled
        {
            set
            {
                lblFilterName.Enabled = value;
                if (Platform.IsMac)
                    lblFilterName.TextColor = value ? SystemColors.ControlText : SystemColors.DisabledText;
                txtFilterName.Enabled = value;
                txtFilterName.BackgroundColor = value ? SystemColors.ControlBackground : SystemColors.Control;
            }
        }
        /// <summary>
        /// As an auto property it defaults to false, so the change handlers ignore input until the
        /// first BindCustomFilterToUI call sets it to true.
        /// </summary>
        public bool ProcessEvents { get; set; }
        /// <summary>
        /// The setter casts directly, so a list that is not a CustomFilterCollection throws
        /// InvalidCastException.
        /// </summary>
        public IList CustomFilters
        {
            get
            {
                return customFilters;
            }
            set
            {
                customFilters = (CustomFilterCollection)value; ;
            }
        }

        /// <summary>
        /// Returns the localized caption set in Instance_LanguageChanged.
        /// </summary>
        public string ApplyFilterButtonText
        {
            get
            {
                return tsApplyFilterButton.Text;
            }
        }

        public void SetCustomFilter(int idx, CustomFilter filter)
        {
            customFilters.SetItem2(idx, filter);
        }
        /// <summary>
        /// Returns true only when the picker closes with Ok and its selected index differs from -1.
        /// For example, Ok with index 2 gives true, that filter and 2, while Cancel gives false,
        /// null and -1.
        /// </summary>
        public bool ShowCustomFilterPicker(out CustomFilter selectedCustomFilter, out int selectedCustomFilterIndex)
        {
            bool selectionChanged = false;
            selectedCustomFilter = null;
            selectedCustomFilterIndex = -1;

            // The using block disposes the picker once its modal dialog has closed.
            using (CustomFilterPicker form = new CustomFilterPicker())
            {
                form.SetCustomFilters(customFilters);
                if (selectedCustomFilter != null)
                {
                    form.SetSelectedCustomFilter(selectedCustomFilter);
                }
                form.ShowModal(this);
                if (form.DialogResult == DialogResult.Ok)
                {
                    if (selectedCustomFilterIndex != form.SelectedCustomFilterIndex)
                    {
                        selectedCustomFilter = form.SelectedCustomFilter;
                        selectedCustomFilterIndex = form.SelectedCustomFilterIndex;
                        selectionChanged = true;
                    }
                }
            }
            return selectionChanged;
        }
        public WinFormGui.Controls.CustomFiltersEditorController GetcustomFiltersEditorController()
        {
            return customFiltersEditor.Controller;
        }

        /// <summary>
        /// The controller's OnFormClosed runs before its CloseForm.
        /// </summary>
        public void OnFormClosed()
        {
            controller.OnFormClosed();
            controller.CloseForm();
        }
        public void CloseForm()
        {
        }
        /// <summary>
        /// Checks IsDisposed so that repeated calls do not dispose twice.
        /// </summary>
        public void DisposeForm()
        {
            if (!IsDisposed)
                Dispose();
        }
        /// <summary>
        /// Returns a constant false without consulting IsDisposed.
        /// </summary>
        public bool IsFormDisposed
        {
            get
            {
                return false;
            }
        }
        public bool IsSomethingDisposed()
        {
            return false;
        }
        #endregion
        #region Image resources
        /// <summary>
        /// These static bitmaps are loaded once per type from embedded resources and shared by
        /// every instance of the form.
        /// </summary>
        private static Bitmap bmpToolbarSeparator = Bitmap.FromResource("BrameVel.EtoFormGui.Images.ToolbarSeparator.png");
        private static Bitmap bmpNew = Bitmap.FromResource("BrameVel.EtoFormGui.Images.AddFile_16.png");
        private static Bitmap bmpNewDisabled = Bitmap.FromResource("BrameVel.EtoFormGui.Images.AddFile_Disabled_16.png");
        private static Bitmap bmpOpen = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Open.png");
        private static Bitmap bmpOpenDisabled = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Open_Disabled.png");
        private static Bitmap bmpSave = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_SaveHS.png");
        private static Bitmap bmpSaveDisabled = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_SaveHS_Disabled.png");
        private static Bitmap bmpCancel = Bitmap.FromResource("BrameVel.EtoFormGui.Images.CancelApproval_16.png");
        private static Bitmap bmpCancelDisabled = Bitmap.FromResource("BrameVel.EtoFormGui.Images.CancelApproval_Disabled_16.png");
        private static Bitmap bmpDelete = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Delete.png");
        private static Bitmap bmpDeleteDisabled = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Delete_Disabled.png");
        private static Bitmap bmpApply = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Filter.png");
        private static Bitmap bmpApplyDisabled = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Filter_Disabled.png");
        #endregion

        #region InitializeComponent
        /// <summary>
        /// Builds the layout: a toolbar row, a name row, and a stretching PixelLayout that overlays
        /// the operator panel at (257, 48) on top of the editor at the origin. The SizeChanged
        /// lambda keeps the editor the same size as that panel.
        /// </summary>
        private void InitializeComponent()
        {
            this.plCustomFilters = new PixelLayout();
            this.customFiltersEditor = new CustomFiltersEditor();
            rbController = new RadioButton();
            var flowPanel = new  StackLayout
                {
                    Orientation = Orientation.Horizontal,
                    VerticalContentAlignment = VerticalAlignment.Center,
                    Spacing = 6,
                    Items =
                    {
                        new StackLayoutItem(grpBooleanOperator = new Label(), false),
                        new StackLayoutItem(rbAnd = new RadioButton(rbController), false),
                        new StackLayoutItem(rbOr = new RadioButton(rbController), false),
                    }
                };

            this.plCustomFilters.Add(this.customFiltersEditor, 0, 0);
            this.plCustomFilters.Add(flowPanel, 257, 48);
            plCustomFilters.SizeChanged += (sender, e) => customFiltersEditor.Size = plCustomFilters.Size;


            var mainLayout = new StackLayout
            {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                VerticalContentAlignment = VerticalAlignment.Stretch,
                Padding = new Padding(12),
                Spacing = 6,
                Items =
                {
                    new StackLayoutItem
                    {
                        Control = mainToolStrip = new StackLayout
                        {
                            Orientation = Orientation.Horizontal,
                            VerticalContentAlignment = VerticalAlignment.Center,
                            Items =
                            {
                                new StackLayoutItem(tsNewDropDownButton = new CustomDropDown
                                    {
                                        ImageActive = bmpNew,
                                        ImagePassive = bmpNew,
                                        ImageDisabled = bmpNewDisabled,
                                        Selectable = false,
                                        BackgroundColorActive = Color.FromRgb(0xC5D6FF),
                                        BackgroundColorPassive = SystemColors.Control,
                                        Spacing = 2,
                                        Width = 60,
                                        Height = 18
                                    }, false),
                                new ImageView { Image = bmpToolbarSeparator, Width=11, Height=22},
                                new StackLayoutItem(tsLoadButton = new CustomImageLinkButton
                                    {
                                        ImageActive = bmpOpen,
                                        ImageDisabled = bmpOpenDisabled,
                                        BackgroundColorActive = Color.FromRgb(0xC5D6FF),
                                        BackgroundColorPassive = SystemColors.Control,
                                        Spacing = 2,
                                        Width = 56,
                                        Height = 18
                                    }, false),
                                new ImageView { Image = bmpToolbarSeparator, Width=11, Height=22},
                                new StackLayoutItem(tsSaveButton = new CustomImageLinkButton
                                    {
                                        ImageActive = bmpSave,
                                        ImageDisabled = bmpSaveDisabled,
                                        BackgroundColorActive = Color.FromRgb(0xC5D6FF),
                                        BackgroundColorPassive = SystemColors.Control,
                                        Spacing = 2,
                                        Width = 51,
                                        Height = 18
                                    }, false),
                                new StackLayoutItem(tsDiscardChangesButton = new CustomImageLinkButton
                                    {
                                        ImageActive = bmpCancel,
                                        ImageDisabled = bmpCancelDisabled,
                                        BackgroundColorActive = Color.FromRgb(0xC5D6FF),
                                        BackgroundColorPassive = SystemColors.Control,
                                        Spacing = 2,
                                        Width = 115,
                                        Height = 18
                                    }, false),
                                new ImageView { Image = bmpToolbarSeparator, Width=11, Height=22},
                                new StackLayoutItem(tsDeleteButton = new CustomImageLinkButton
                                    {
                                        ImageActive = bmpDelete,
                                        ImageDisabled = bmpDeleteDisabled,
                                        BackgroundColorActive = Color.FromRgb(0xC5D6FF),
                                        BackgroundColorPassive = SystemColors.Control,
                                        Spacing = 2,
                                        Width = 60,
                                        Height = 18
                                    }, false),
                                new ImageView { Image = bmpToolbarSeparator,  Width=11, Height=22},
                                new StackLayoutItem(tsApplyFilterButton = new CustomImageLinkButton
                                    {
                                        ImageActive = bmpApply,
                                        ImageDisabled = bmpApplyDisabled,
                                        BackgroundColorActive = Color.FromRgb(0xC5D6FF),
                                        BackgroundColorPassive = SystemColors.Control,
                                        Spacing = 2,
                                        Width = 89,
                                        Height = 18
                                    }, false),
                            }
                        }
                    },
                    new StackLayout
                    {
                        Items =
                        {
                            new StackLayoutItem(lblFilterName = new Label(), false),
                            new StackLayoutItem(txtFilterName = new TextBox {BackgroundColor = SystemColors.ControlBackground, Width = 420}, false)
                        }
                    },
                    new StackLayoutItem
                    {
                        Control = plCustomFilters,
                        VerticalAlignment = VerticalAlignment.Stretch,
                        Expand = true
                    },
                }
            };
            this.Content = mainLayout;
        }

        /// <summary>
        /// Performs the same resize as the SizeChanged lambda in InitializeComponent.
        /// </summary>
        void sp(object sender, EventArgs e)
        {
            customFiltersEditor.Size = plCustomFilters.Size;
        }
        /// <summary>
        /// Disposes the embedded editor explicitly before the base class disposes the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            customFiltersEditor.Dispose();
            base.Dispose(disposing);
        }
        #endregion
    }
}
