/*
 * Defines an expression-set picker. The controller supplies the sets, preselects or clears one,
 * enables OK, and reads back the set and its index.
 */
using System.Collections.Generic;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.WinFormGui.Forms
{
	public interface IExpressionPickerView
	{
		void SetExpressionSets(IList<ExpressionsSet> expressionSets);
		void SelectedExpressionSet(ExpressionsSet selectedExpressionSet);
		void ClearSelection();
		bool ButtonOKEnabled { set; }
		ExpressionsSet GetSelectedExpressionSet();
		int GetSelectedExpressionSetIndex();
	}
}
