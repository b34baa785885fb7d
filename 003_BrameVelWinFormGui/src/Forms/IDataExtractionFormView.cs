/*
 * Defines a data-extraction form. It keeps named expressions grouped in sets, runs them, and shows
 * the resulting snippets in a sortable grid. The controller edits the working expressions and adds
 * or removes one grid column per expression. It asks the user through confirm and yes/no/cancel
 * boxes, and reports field errors through the error-provider setters.
 */
using System.Collections;
using System.Collections.ObjectModel;
using BrameVel.BL.DataExtraction;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Controls.DataGridViewExStuff;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.WinFormGui.Forms
{
	/// <summary>
	/// Also inherits ITabFormView, IView and ICloseView, so one form object serves tab hosting,
	/// view lookup and closing.
	/// </summary>
	public interface IDataExtractionFormView : ITabFormView, IView, GuiInterfaces.ICloseView
	{
		void SetGwtPreferredSiteProperty(string baseUri);
		bool NewButtonEnabled { set; }
		bool DeleteButtonEnabled { set; }
		int ExpressionsCount { get; }
		Expression GetExpression(int index);
		ICollection WorkingExpressions { get; }
		void CreateWorkingExpressions();
		void AddExpression(Expression expression, bool addToSelectedSet=false);		
		IList ExpressionSets { get; set; }
		void EnableControlsPrepareData(bool enable);
		void ShowMessageBoxError(string message, string title);
		void ShowMessageBoxWarning(string message, string title);
		bool ShowShowMessageBoxConfirm(string message, string title);
		bool? ShowShowMessageBoxYesNoCancel(string message, string title);

		bool Aborted { get; }
		void SortableBind(Collection<DataGridViewSnippetsRow> list, ExportContext context);
		string FormText { get; set; }
		void BindExpressionToUI(Expression expression);		
		void BindExpressionSetToUI(ExpressionsSet expressionsSet);
		void SelectExpression(Expression expression);
		void AddColumn(string exprName, Expression expr);
		void RemoveColumn(Expression expression);		
		/// <summary>
		/// Returns the chosen set and its index through out parameters, so the caller gets both
		/// from one call.
		/// </summary>
		bool ShowExpressionPicker(out ExpressionsSet selectedExpressionSet, out int selectedExpressionSetIndex);
		void ValidateForm();
		void SetExpressionsDataSource(ICollection source);
		void EnableDisableMainButtons();
		void AlignUIData(Expression expression);
		void ClearResults();
		bool ProcessEvents { set; }
		void EnableDisableApplyButton(bool enabled);
		DataGridViewSnippetsRow GetSelectedItem();
		DataGridViewExController GetDataGridViewExController();
		/// <summary>
		/// expressionsSetIndex is -1 unless the caller supplies one.
		/// </summary>
		void SetSelectedExpressionsSet(ExpressionsSet expressionsSet,int expressionsSetIndex = -1);
		void ExtractWhatAdd(string item);
		int ExtractWhatCount { get; }
		int ExtractWhatSelectedIndex { set; }
		ICollection CreateExpressionList(System.Collections.Generic.IList<Expression> expressionsSet);
		void ClearXPathErrorProvider();
		void SetTxtExpressionNameErrorProvider(string message);
		void SetTxtExpressionValueErrorProvider(string message);
		void SetTxtSetNameErrorProvider(string message);		
		void DeleteExpression(Expression expression);
		System.Collections.Generic.IEnumerable<Expression> GetExpressions(Expression expression);
	}
}
