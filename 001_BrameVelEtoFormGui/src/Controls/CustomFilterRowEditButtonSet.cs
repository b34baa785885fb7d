/*
 * Shows a horizontal strip of five image buttons for editing a filter row: add, edit, update,
 * discard changes and delete. Each click goes to a CustomFilterRowEditButtonSetController, which
 * this panel creates with itself as the view. The controller sets button availability back through
 * SetEnabled, which stores a flag for each button. A button is effectively enabled only when its
 * own flag and the panel's Enabled are both true. The Enabled override reapplies all five flags
 * whenever the panel is switched on or off, and tooltips are read from resource strings.
 */
using System;
using Eto.Drawing;
using Eto.Forms;
using BrameVel.WinFormGui.Controls;

namespace BrameVel.EtoFormGui.Controls
{
    public class CustomFilterRowEditButtonSet : Panel, ICustomFilterRowEditButtonSetView
    {
        /// <summary>
        /// Created first in the constructor, before the buttons exist, so it only holds this view
        /// and is not yet wired to any click.
        /// </summary>
        private CustomFilterRowEditButtonSetController controller;
        /// <summary>
        /// Active and disabled images are kept in pairs, because each button swaps between them as
        /// its Enabled state changes.
        /// </summary>
        private Bitmap bmpAddNew;
        private Bitmap bmpAddNewDisabled;
        private Bitmap bmpEdit;
        private Bitmap bmpEditDisabled;
        private Bitmap bmpUpdate;
        private Bitmap bmpUpdateDisabled;
        private Bitmap bmpDiscardChanges;
        private Bitmap bmpDiscardChangesDisabled;
        private Bitmap bmpDelete;
        private Bitmap bmpDeleteDisabled;
        private CustomImageLinkButton btnAddNew;
        private CustomImageLinkButton btnEdit;
        private CustomImageLinkButton btnUpdate;
        private CustomImageLinkButton btnDiscardChanges;
        private CustomImageLinkButton btnDelete;
        /// <summary>
        /// These are the states requested through SetEnabled, kept apart from the controls' own
        /// Enabled so that re-enabling the panel restores each button's state instead of turning
        /// all of them on. They start true, so every button is usable until the controller says
        /// otherwise.
        /// </summary>
        private bool btnAddNewEnabled = true;
        private bool btnEditEnabled = true;
        private bool btnUpdateEnabled = true;
        private bool btnDiscardChangesEnabled = true;
        private bool btnDeleteEnabled = true;

        public CustomFilterRowEditButtonSet()
        {
            // Create controllers
            controller = new CustomFilterRowEditButtonSetController(this);

            // The bitmaps must be loaded before InitializeComponent, because its object
            // initializers read these fields into ImageActive and ImageDisabled.
            this.bmpAddNew = Bitmap.FromResource("BrameVel.EtoFormGui.Images.AddFile_16.png");
            this.bmpAddNewDisabled = Bitmap.FromResource("BrameVel.EtoFormGui.Images.AddFile_Disabled_16.png");
            this.bmpEdit = Bitmap.FromResource("BrameVel.EtoFormGui.Images.EditTable_16.png");
            this.bmpEditDisabled = Bitmap.FromResource("BrameVel.EtoFormGui.Images.EditTable_Disabled_16.png");
            this.bmpUpdate = Bitmap.FromResource("BrameVel.EtoFormGui.Images.DownArrow_16.png");
            this.bmpUpdateDisabled = Bitmap.FromResource("BrameVel.EtoFormGui.Images.DownArrow_Disabled_16.png");
            this.bmpDiscardChanges = Bitmap.FromResource("BrameVel.EtoFormGui.Images.CancelApproval_16.png");
            this.bmpDiscardChangesDisabled = Bitmap.FromResource("BrameVel.EtoFormGui.Images.CancelApproval_Disabled_16.png");
            this.bmpDelete = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Delete.png");
            this.bmpDeleteDisabled = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Delete_Disabled.png");
            
            InitializeComponent();
            
            // Handlers are attached only after InitializeComponent has assigned the button fields;
            // before that the fields are null.
            btnAddNew.Click += btnAddNew_Click;
            btnEdit.Click += btnEdit_Click;
            btnUpdate.Click += btnUpdate_Click;
            btnDiscardChanges.Click += btnDiscardChanges_Click;
            btnDelete.Click += btnDelete_Click;

            // Called directly once so the tooltips are set at construction.
            Instance_LanguageChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// The tooltip texts come from the resources of the named control type under the
        /// "btnX.Text" keys. ComponentResourceManager resolves them for the current UI culture, so
        /// running this again after a culture change retranslates them.
        /// </summary>
        private void Instance_LanguageChanged(object sender, EventArgs e)
        {
            var componentResourceManager =
                new System.ComponentModel.ComponentResourceManager(
                    typeof(BrameVel.WinFormGui.Controls.CustomFilterRowEditButtonSet));

            this.btnAddNew.ToolTip = componentResourceManager.GetString("btnAddNew.Text");
            this.btnEdit.ToolTip = componentResourceManager.GetString("btnEdit.Text");
            this.btnUpdate.ToolTip = componentResourceManager.GetString("btnUpdate.Text");
            this.btnDiscardChanges.ToolTip = componentResourceManager.GetString("btnDiscardChanges.Text");
            this.btnDelete.ToolTip = componentResourceManager.GetString("btnDelete.Text");
        }

        private void btnAddNew_Click(object sender, ImageLinkButtonClickEventArgs e)
        {
            controller.btnAddNew_Click();
        }

        private void btnEdit_Click(object sender, ImageLinkButtonClickEventArgs e)
        {
            controller.btnEdit_Click();
        }

        /// <summary>
        /// Adapts the image button's click to the controller's EventArgs overload by passing a new
        /// empty EventArgs.
        /// </summary>
        internal void btnUpdate_Click(object sender, ImageLinkButtonClickEventArgs e)
        {
            controller.btnUpdate_Click(new EventArgs());
        }

        /// <summary>
        /// This public overload lets other code trigger the update action, and its EventArgs reach
        /// the controller unchanged.
        /// </summary>
        public void btnUpdate_Click(object sender, EventArgs e)
        {
            controller.btnUpdate_Click(e);
        }

        private void btnDiscardChanges_Click(object sender, ImageLinkButtonClickEventArgs e)
        {
            controller.btnDiscardChanges_Click();
        }

        private void btnDelete_Click(object sender, ImageLinkButtonClickEventArgs e)
        {
            controller.btnDelete_Click();
        }

        #region ICustomFilterRowEditButtonSetView

        /// <summary>
        /// Records the requested state, then applies it combined with the panel's Enabled. For
        /// example, SetEnabled(Edit, true) while the panel is disabled leaves btnEdit disabled but
        /// remembers true, so a later Enabled = true turns it on. An enum value outside the five
        /// cases leaves ctrl null and changes nothing.
        /// </summary>
        public void SetEnabled(CustomFilterRowEditButtonSetController.ExpressionRowEditButton button, bool enabled)
        {
            CustomImageLinkButton ctrl = null;
            switch (button)
            {
                case CustomFilterRowEditButtonSetController.ExpressionRowEditButton.AddNew:
                    ctrl = btnAddNew;
                    btnAddNewEnabled = enabled;
                    break;
                case CustomFilterRowEditButtonSetController.ExpressionRowEditButton.Edit:
                    ctrl = btnEdit;
                    btnEditEnabled = enabled;
                    break;
                case CustomFilterRowEditButtonSetController.ExpressionRowEditButton.Update:
                    ctrl = btnUpdate;
                    btnUpdateEnabled = enabled;
                    break;
                case CustomFilterRowEditButtonSetController.ExpressionRowEditButton.DiscardChanges:
                    ctrl = btnDiscardChanges;
                    btnDiscardChangesEnabled = enabled;
                    break;
                case CustomFilterRowEditButtonSetController.ExpressionRowEditButton.Delete:
                    ctrl = btnDelete;
                    btnDeleteEnabled = enabled;
                    break;
            }

            if (ctrl != null)
            {
                // The change runs through SafeSend, and Invalidate repaints the button so it shows
                // the image for its new state.
                SafeEtoGui.SafeSend(() =>
                {
                    ctrl.Enabled = (enabled && this.Enabled);
                    ctrl.Invalidate();
                });
            }
        }

        /// <summary>
        /// The setter updates the base first, then sets each button to its stored flag AND the new
        /// value. The non-short-circuit &amp; on bools gives the same result as &amp;&amp;. False
        /// disables every button; true restores each button's own flag.
        /// </summary>
        public override bool Enabled {
            get {
                return base.Enabled;
            }
            set {
                base.Enabled = value;
                SafeEtoGui.SafeSend(() => {
                    btnAddNew.Enabled = btnAddNewEnabled & value;
                    btnAddNew.Invalidate();
                    btnEdit.Enabled = btnEditEnabled & value;
                    btnEdit.Invalidate();
                    btnUpdate.Enabled = btnUpdateEnabled & value;
                    btnUpdate.Invalidate();
                    btnDiscardChanges.Enabled = btnDiscardChangesEnabled & value;
                    btnDiscardChanges.Invalidate();
                    btnDelete.Enabled = btnDeleteEnabled & value;
                    btnDelete.Invalidate();
                });
            }
        }

        public CustomFilterRowEditButtonSetController Controller
        {
            get
            {
                return controller;
            }
        }

        #endregion

        /// <summary>
        /// Lays out five 18x18 buttons with 2 pixels of spacing, none of them expanding, sharing
        /// the same active color and using the system control color when passive. Each button is
        /// assigned to its field inside its own item initializer.
        /// </summary>
        private void InitializeComponent()
        {
            this.Content =
                new StackLayout()
                {
                    Orientation = Orientation.Horizontal,
                    Spacing = 2,
                    Items =
                            {
                                //
                                // btnAddNew
                                //
                                new StackLayoutItem(this.btnAddNew = new CustomImageLinkButton() {
                                    ImageActive = bmpAddNew, ImageDisabled = bmpAddNewDisabled,
                                    BackgroundColorActive = Color.FromRgb(0xC5D6FF),
                                    BackgroundColorPassive = SystemColors.Control,
                                    Size = new Size(18, 18)
                                }, false),
                                //
                                // btnEdit
                                //
                                new StackLayoutItem(this.btnEdit = new CustomImageLinkButton() {
                                    ImageActive = bmpEdit, ImageDisabled = bmpEditDisabled,
                                    BackgroundColorActive = Color.FromRgb(0xC5D6FF),
                                    BackgroundColorPassive = SystemColors.Control,
                                    Size = new Size(18, 18)
                                }, false),
                                //
                                // btnUpdate
                                //
                                new StackLayoutItem(this.btnUpdate = new CustomImageLinkButton() {
                                    ImageActive = bmpUpdate, ImageDisabled = bmpUpdateDisabled,
                                    BackgroundColorActive = Color.FromRgb(0xC5D6FF),
                                    BackgroundColorPassive = SystemColors.Control,
                                    Size = new Size(18, 18)
                                }, false),
                                //
                                // btnDiscardChanges
                                //
                                new StackLayoutItem(this.btnDiscardChanges = new CustomImageLinkButton() {
                                    ImageActive = bmpDiscardChanges, ImageDisabled = bmpDiscardChangesDisabled,
                                    BackgroundColorActive = Color.FromRgb(0xC5D6FF),
                                    BackgroundColorPassive = SystemColors.Control,
                                    Size = new Size(18, 18)
                                }, false),
                                //
                                // btnDelete
                                //
                                new StackLayoutItem(this.btnDelete = new CustomImageLinkButton() {
                                    ImageActive = bmpDelete, ImageDisabled = bmpDeleteDisabled,
                                    BackgroundColorActive = Color.FromRgb(0xC5D6FF),
                                    BackgroundColorPassive = SystemColors.Control,
                                    Size = new Size(18, 18)
                                }, false),
                            }
                };
        }
    }
}
