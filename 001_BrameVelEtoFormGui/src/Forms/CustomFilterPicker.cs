/*
 * Shows a modal dialog listing custom filters in a grid and reports which filter, if any, the user
 * picked. The dialog creates its own controller and routes list loading, preselection and grid
 * selection changes through it. The controller calls back into the view to fill the grid, clear
 * it, select a filter or enable the OK button. Closing by double-select or OK sets the result to
 * Ok. Cancel or any other close leaves it at Cancel.
 */
using System;
using System.Collections.Generic;

using Eto.Forms;
using Eto.Drawing;
using System.ComponentModel;

using BrameVel.WinFormGui.Forms;

using BrameVel.WinFormGui.Helpers;
using BrameVel.Spider.DB.Entities;
using BrameVel.EtoFormGui.Helpers;

namespace BrameVel.EtoFormGui.Forms
{
    public class CustomFilterPicker : Dialog, ICustomFilterPickerView
    {
        /// <summary>
        /// The controller receives this view in its constructor, so every call from it lands back
        /// on the members below.
        /// </summary>
        CustomFilterPickerController controller;
        private Button btnOK;
        BrameVel.EtoFormGui.Controls.CustomFiltersGrid customFiltersGrid;

        /// <summary>
        /// The result stays Cancel unless an OK path changes it, so closing the window by other
        /// means reads as a cancel.
        /// </summary>
        private DialogResult result = DialogResult.Cancel;

        public CustomFilterPicker()
            : base()
        {
            controller = new CustomFilterPickerController(this);

            // Must run first, because it creates btnOK, the grid and the default and abort buttons
            // that the following lines use.
            this.InitializeComponent();
            Icon = Icon.FromResource("BrameVel.EtoFormGui.Images.BrameVelChameleon.ico");

            // These localized captions replace the literal "OK" and "Cancel" text that
            // InitializeComponent set.
            var resources = new ComponentResourceManager(typeof(SessionPicker));
            Title = resources.GetString("$this.Text");

            AbortButton.Text = resources.GetString("btnCancel.Text");
            btnOK.Text = resources.GetString("btnOK.Text");

            DefaultButton.Click += DefaultButton_Click;

            // A double-selection in the grid closes at once with Ok, while a plain selection
            // change goes to the controller.
            customFiltersGrid.CustomFilterSelected += customFiltersGrid_CustomFilterSelected;
            customFiltersGrid.CustomFilterSelectionChanged += customFiltersGrid_CustomFilterSelectionChanged;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The base load runs before the controller's load.
            controller.OnLoad();
        }

        private void customFiltersGrid_CustomFilterSelected(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Ok;
            this.Close();
        }

        private void customFiltersGrid_CustomFilterSelectionChanged(object sender, EventArgs e)
        {
            controller.CustomFilterSelectionChanged();
        }

        #region ICustomFilterPickerView implementation
        public DialogResult DialogResult
        {
            get { return this.result; }
            set { this.result = value; }
        }

        private void DefaultButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Ok;
            this.Close();
        }

        /// <summary>
        /// These calls go through the controller instead of touching the grid; SetCustomFiltersInt
        /// is the member that actually fills the grid.
        /// </summary>
        public void SetCustomFilters(IList<CustomFilter> customFilters)
        {
            controller.SetCustomFilters(customFilters);
        }

        public void SetSelectedCustomFilter(CustomFilter customFilter)
        {
            controller.SetSelectedCustomFilter(customFilter);
        }

        public void SetCustomFiltersInt(IList<CustomFilter> customFilters)
        {
            this.customFiltersGrid.SetCustomFilters(customFilters);
        }

        public void ClearSelection()
        {
            this.customFiltersGrid.ClearSelection();
        }

        /// <summary>
        /// Write-only, so the controller can toggle OK but cannot read its state back.
        /// </summary>
        public bool BtnOKEnabled
        {
            set { this.btnOK.Enabled = value; }
        }

        public CustomFilter SelectedCustomFilter 
        {
            get { return this.customFiltersGrid.SelectedCustomFilter; }
            set 
            {
                this.customFiltersGrid.SelectedCustomFilter = value;
            }
        }

        public int SelectedCustomFilterIndex 
        {
            get { return this.customFiltersGrid.SelectedCustomFilterIndex; }
        }
        #endregion

        #region layout
        /// <summary>
        /// Builds a 520 by 310 window with the grid stretched over the free space and the buttons
        /// aligned right, separated by a 12-wide spacer. On Mac, Cancel comes before OK.
        /// </summary>
        private void InitializeComponent()
        {
            this.Width = 520;
            this.Height = 310;

            DefaultButton = this.btnOK = new Button { Text = "OK" };
            AbortButton = new Button { Text = "Cancel" };
            AbortButton.Click += (sender, e) => Close();

            var abortLayout = new StackLayout
            {
                Orientation = Orientation.Horizontal,
                Padding = new Padding(0, 12, 0, 0),
                Items =
                {
                  // ok, cancel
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
                  new StackLayoutItem(
                    new StackLayout {
                      HorizontalContentAlignment = HorizontalAlignment.Stretch,
                      Items = { new StackLayoutItem(this.customFiltersGrid = new BrameVel.EtoFormGui.Controls.CustomFiltersGrid(), true) }
                    },
                    VerticalAlignment.Stretch, 
                    true),
                  new StackLayoutItem(abortLayout, HorizontalAlignment.Right, false)
                }
            };
        }
        #endregion

        private void CloseDialog(object sender, EventArgs e)
        {
            Close();
        }
    }
}
