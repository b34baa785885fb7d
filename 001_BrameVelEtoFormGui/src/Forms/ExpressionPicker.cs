/*
 * Shows a modal dialog listing expression sets in a grid and returns the one the user picked. An
 * owned controller receives the incoming sets, the preselection and every grid selection change.
 * Through the view members, the controller fills the grid, selects or clears a row and enables the
 * OK button. A double-select in the grid or the OK button closes with Ok; any other close keeps
 * the Cancel result. The selected set and its index are then read back through the two getter
 * methods.
 */
using System;
using System.Collections.Generic;

using Eto.Forms;
using Eto.Drawing;
using System.ComponentModel;

using BrameVel.WinFormGui.Forms;

using BrameVel.WinFormGui.Helpers;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.EtoFormGui.Forms
{
    public class ExpressionPicker : Dialog, IExpressionPickerView
    {
        /// <summary>
        /// Created in the constructor with this view and used for loading and for selection
        /// changes.
        /// </summary>
        ExpressionPickerController controller;
        BrameVel.EtoFormGui.Controls.ExpressionsGrid expressionsGrid;
        /// <summary>
        /// Defaults to Cancel, so only the OK button or a grid double-select yields Ok.
        /// </summary>
        private DialogResult result = DialogResult.Cancel;
        private Button btnOk;

        public ExpressionPicker()
            : base()
        {
            controller = new ExpressionPickerController(this);

            // Creates btnOk, the grid and both dialog buttons, so it has to precede the caption
            // and event setup below.
            this.InitializeComponent();
            Icon = Icon.FromResource("BrameVel.EtoFormGui.Images.BrameVelChameleon.ico");

            // The title and button captions come from SessionPicker's resources and overwrite the
            // literals set during layout.
            var resources = new ComponentResourceManager(typeof(SessionPicker));
            Title = resources.GetString("$this.Text");

            AbortButton.Text = resources.GetString("btnCancel.Text");
            btnOk.Text = resources.GetString("btnOK.Text");

            DefaultButton.Click += DefaultButton_Click;

            // The Selected event commits and closes, while SelectionChanged only notifies the
            // controller.
            expressionsGrid.ExpressionSetSelected += expressionsGrid_ExpressionSetSelected;
            expressionsGrid.ExpressionSetSelectionChanged += expressionsGrid_ExpressionSetSelectionChanged;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The controller's load step follows the base OnLoad.
            controller.OnLoad();
        }

        private void expressionsGrid_ExpressionSetSelected(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Ok;
            this.Close();
        }

        private void expressionsGrid_ExpressionSetSelectionChanged(object sender, EventArgs e)
        {
            controller.ExpressionSetSelectionChanged();
        }

        #region IExpressionPickerView implementation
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
        /// SetExpressions and SetSelectedExpression hand work to the controller, whereas
        /// SetExpressionSets and SelectedExpressionSet act on the grid directly.
        /// </summary>
        public void SetExpressions(IList<ExpressionsSet> expressionSets)
        {
            controller.SetExpressions(expressionSets);
        }

        public void SetSelectedExpression(ExpressionsSet expressionSet)
        {
            controller.SetSelectedExpression(expressionSet);
        }

        public void SetExpressionSets(IList<ExpressionsSet> expressionSets)
        {
            this.expressionsGrid.SetExpressionSets(expressionSets);
        }

        /// <summary>
        /// Despite the name, this only assigns the grid's selection.
        /// </summary>
        public void SelectedExpressionSet(ExpressionsSet selectedExpressionSet)
        {
            this.expressionsGrid.SelectedExpressionSet = selectedExpressionSet;
        }

        public void ClearSelection()
        {
            this.expressionsGrid.ClearSelection();
        }

        /// <summary>
        /// Set-only, used to toggle whether OK can be pressed.
        /// </summary>
        public bool ButtonOKEnabled
        {
            set { btnOk.Enabled = value; }
        }

        #endregion

        /// <summary>
        /// Read after the dialog closes to learn what was picked.
        /// </summary>
        public ExpressionsSet GetSelectedExpressionSet()
        {
            return this.expressionsGrid.SelectedExpressionSet;
        }

        public int GetSelectedExpressionSetIndex()
        {
            return this.expressionsGrid.SelectedExpressionSetIndex;
        }

        /// <summary>
        /// Unlike the filter picker, this dialog is resizable, and its grid stretches to fill the
        /// space above the right-aligned button row.
        /// </summary>
        private void InitializeComponent()
        {
            Width = 520;
            Height = 310;
            Resizable = true;

            this.btnOk = new Button { Text = "OK" };
            DefaultButton = this.btnOk;
            AbortButton = new Button { Text = "Cancel" };
            AbortButton.Click += (sender, e) => Close();

            // Cancel button at the bottom right of the dialog for Windows
            // Cancel button at the bottom left of the dialog for Mac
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
                Padding = Helpers.CommonUIHelper.DefaultBorderPadding,
                Items =
        {
          new StackLayoutItem(
            new StackLayout {
              HorizontalContentAlignment = HorizontalAlignment.Stretch,
              Items = { new StackLayoutItem(expressionsGrid = new BrameVel.EtoFormGui.Controls.ExpressionsGrid(), true) }
            },
            VerticalAlignment.Stretch, 
            true),
          new StackLayoutItem(abortLayout, HorizontalAlignment.Right, false)
        }
            };

        }

        private void CloseDialog(object sender, EventArgs e)
        {
            Close();
        }
    }
}
