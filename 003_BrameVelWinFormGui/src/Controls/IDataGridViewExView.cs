/*
 * Lists what an extended grid control offers its controller: typed row access, the column set,
 * message boxes, a save dialog and the native window handle. An export combines the bound columns
 * from GetColumnSet with the UnboundExportableColumns list, and turns each column into an
 * IColumnExporter<T> for the row type. Three regions support adding outside data from Google
 * search analytics, Mozscape and Bing search traffic. Each region has calls to get criteria or
 * credentials, to check whether its columns are already there, to add those columns, and to
 * register them as exportable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using BrameVel.BL.BWT;
using BrameVel.BL.GWT;
using BrameVel.BL.Mozscape;
using BrameVel.WinFormGui.Controls.DataGridViewExStuff;
using BrameVel.WinFormGui.ObjectModel;

namespace BrameVel.WinFormGui.Controls {
    public interface IDataGridViewExView { 
        DataGridViewExController Controller { get; }

        /// <summary>
        /// GetRows&lt;T&gt; and GetElementType let a caller read rows typed to the grid's element
        /// type.
        /// </summary>
        ICollection<T> GetRows<T>();
        IColumnSetWrapper GetColumnSet();
        List<IUnboundColumnData> UnboundExportableColumns { get; }
        /// <summary>
        /// Unbound columns are described by IUnboundColumnData and bound ones by IColumnWrapper.
        /// Both yield the same exporter type, so an export can treat them alike.
        /// </summary>
        IColumnExporter<T> CreateUnboundedColumnExporter<T>(IUnboundColumnData unboundColumnData);
        IColumnExporter<T> CreateBoundedColumnExporter<T>(IColumnWrapper col);

        int GetNumRows();
        void ShowInformationMessageBox(string title, string message);
        void ShowWarningMessageBox(string title, string message);
        void ShowHandMessageBox(string title, string message);
        void ShowErrorMessageBox(string title, string message);
        /// <summary>
        /// Returns the user's yes/no answer as a bool.
        /// </summary>
        bool ShowYesNoMessageBox(string title, string message);
        /// <summary>
        /// Returns a string from the save dialog for the given export parameters.
        /// </summary>
        string OpenSaveDialog(ExportParams exportParams);
        Type GetElementType();
        IntPtr GetFormHandle();

        #region To support SearchAnalytics data
        GscTokenHolder GetGwtAccessToken();
        /// <summary>
        /// Takes the service and the previous criteria, and returns a new SearchAnalyticsCriteria.
        /// </summary>
        SearchAnalyticsCriteria AskSearchAnalyticsCriteria(WebmasterToolsService wts, SearchAnalyticsCriteria latestSaCriteria);
        /// <summary>
        /// Non-stoppable marquee progress, in contrast with the stoppable progress used for
        /// Mozscape, which works with the split progress bar from GetProgressBar.
        /// </summary>
        void ShowProgressMarqueeNonStoppableProcess();
        bool IsUiDisposed { get; }
        bool IsUiReady { get; }
        bool AreSearchAnalyticsColumnsAlreadyThere();
        void AddSearchAnalyticsColumns();
        /// <summary>
        /// Search analytics and Mozscape pass a flag when registering exportable columns; the Bing
        /// variant takes none.
        /// </summary>
        void AddSaColumnsToUnboundExportableList(bool saColumnsAlreadyThere);
        #endregion

        #region To support Mozscape data
        MozCredentialsHolder GetMozCredentials();
        IList GetAllItems();
        void ShowProgressStoppableProcess();
        bool AreMozColumnsAlreadyThere();
        SplitProgressController GetProgressBar();
        void DoInvalidate();
        void DoRefresh();
        void AddMozscapeColumns();
        void AddMozColumnsToUnboundExportableList(bool mozColumnsAlreadyThere);
        #endregion

        #region To support BwtSearchTraffic data
        /// <summary>
        /// Bing criteria are asked for with an API key string and the previous criteria.
        /// </summary>
        SearchTrafficCriteria AskBwtSearchTrafficCriteria(string bingApiKey, BL.BWT.SearchTrafficCriteria latestBwtCriteria);
        bool AreBwtColumnsAlreadyThere();
        void AddBwtTrafficColumns();
        void AddBwtColumnsToUnboundExportableList();
        #endregion

        bool EnableColumnsSelection { get; }

        void ShowFindInGridDialog();
        void ExportToExcel();
        void ExportToCsv();
        void AddGSearchAnalyticsData();
        void AddBwtData();
        void AddMozscapeData();
        void FireColumnVisibilityChanged();
        /// <summary>
        /// Mandatory columns are held as plain objects, not as wrappers.
        /// </summary>
        List<object> MandatoryColumns { get; }
    }
}
