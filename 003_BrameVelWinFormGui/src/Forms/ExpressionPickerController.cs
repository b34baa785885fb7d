using System.Collections.Generic;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.WinFormGui.Forms
{
    /// <summary>
    /// Picks a saved set of expressions: the sets and the one to preselect are kept until the view
    /// loads, and OK is enabled only while a set is selected.
    /// </summary>
    public class ExpressionPickerController
    {
        private readonly IExpressionPickerView view;
        private IList<ExpressionsSet> expressionSets;
        private ExpressionsSet selectedExpressionSet;

        public ExpressionPickerController(IExpressionPickerView view)
        {
            this.view = view;
        }

        public void SetExpressions(IList<ExpressionsSet> expressionSets)
        {
            this.expressionSets = expressionSets;
        }

        public void SetSelectedExpression(ExpressionsSet expressionSet)
        {
            selectedExpressionSet = expressionSet;
        }

        public void OnLoad()
        {
            view.SetExpressionSets(expressionSets);
            if (selectedExpressionSet != null)
            {
                view.SelectedExpressionSet(selectedExpressionSet);
            }
            else
            {
                view.ClearSelection();
            }
            ExpressionSetSelectionChanged();
        }

        public void ExpressionSetSelectionChanged()
        {
            view.ButtonOKEnabled = view.GetSelectedExpressionSet() != null;
        }
    }
}
