/*
 * Exports the grid's visible rows to a CSV or Excel file and adds extra per-URL columns filled
 * from Google search analytics, Bing traffic statistics and Mozscape metrics. For export,
 * ExportToCsv and ExportToExcel build the dialog parameters, and ExportToFormat asks for a file
 * name. It then uses reflection to call ExportToFormatGeneric for the view's element type, which
 * picks the exportable columns and hands them to the CSV writer or the EPPlus writer. The search
 * analytics and Bing fetches run on a background thread and post their results to the captured
 * SynchronizationContext, where the Post methods refill the exposed dictionaries, add or refresh
 * columns and raise ExtraColumnsAdded. The Mozscape fetch instead hands dicMozscape to a
 * UrlMetricsRequest and reacts to its callbacks. The mozRequest field, guarded by
 * mozRequestLocker, drives IsAnApiCallInProgress, so a running Moz request blocks all three
 * fetches and closing the form.
 */
using OfficeOpenXml;
using OfficeOpenXml.Style;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using BrameVel.BL;
using BrameVel.BL.BWT;
using BrameVel.BL.ConfigObjects;
using BrameVel.BL.CSV;
using BrameVel.BL.GWT;
using BrameVel.BL.Mozscape;
using BrameVel.WinFormGui.AppServiceReference;
using BrameVel.WinFormGui.Controls.DataGridViewExStuff;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.FrameworkForms;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Resources;

namespace BrameVel.WinFormGui.Controls
{
    public class DataGridViewExController : IController, IRunnable
    {
        #region Fields

        /// <summary>
        /// Keyed by the first entry of each row's Keys, which is used as the URL. Filled only in
        /// PostGetSearchAnalyticsCycle and read through DicSearchAnalytics.
        /// </summary>
        private readonly Dictionary<string, SearchAnalyticsRow> dicSearchAnalytics = new Dictionary<string, SearchAnalyticsRow>(StringComparer.InvariantCulture);
        /// <summary>
        /// Keyed by URL, copied from the PageStatsHelper result in PostBwt. It is refilled in
        /// place, so references handed out by DicBwtTraffic stay current.
        /// </summary>
        private readonly Dictionary<string, PageTrafficInfo> dicBwtTraffic = new Dictionary<string, PageTrafficInfo>(StringComparer.InvariantCulture);
        /// <summary>
        /// Passed to the UrlMetricsRequest constructor, which fills it. It is cleared before each
        /// Moz run.
        /// </summary>
        private readonly Dictionary<string, UrlMetricsResponseRow> dicMozscape = new Dictionary<string, UrlMetricsResponseRow>(StringComparer.InvariantCulture);

        /// <summary>
        /// Static, so every controller instance shares one lock around reads and writes of
        /// mozRequest made from the UI thread and from the request's callbacks.
        /// </summary>
        private static readonly object mozRequestLocker = new object();
        private readonly IDataGridViewExView view;

        /// <summary>
        /// Last accepted criteria, handed back to the criteria dialogs as their starting values on
        /// the next fetch.
        /// </summary>
        private SearchAnalyticsCriteria latestSaCriteria;
        private SearchTrafficCriteria latestBwtCriteria;

        /// <summary>
        /// Set when AddMozscapeData builds a request and set back to null by the success or error
        /// callback. A non-null value that is not stopped means a call is in progress.
        /// </summary>
        private UrlMetricsRequest mozRequest;

        /// <summary>
        /// Recorded before the Moz run so the success message can say "updated" rather than
        /// "added".
        /// </summary>
        private bool mozColumnsAlreadyThere;

        #endregion

        public DataGridViewExController(IDataGridViewExView view)
        {
            this.view = view;
        }

        #region Exporting methods

        /// <summary>
        /// Required for Moz: when it is null, GetCanonicalsForMoz returns an empty list and
        /// AddMozscapeData shows the no-eligible-URL warning.
        /// </summary>
        public IDataGridViewUrlProvider UrlProvider { get; set; }
        public Dictionary<string, SearchAnalyticsRow> DicSearchAnalytics
        {
            get { return dicSearchAnalytics; }
        }

        public Dictionary<string, PageTrafficInfo> DicBwtTraffic
        {
            get { return dicBwtTraffic; }
        }

        public Dictionary<string, UrlMetricsResponseRow> DicMozscape
        {
            get { return dicMozscape; }
        }

        /// <summary>
        /// Optional item filter for Moz; when it is null, every item in the view is eligible.
        /// </summary>
        public Func<object, bool> IsUrlEligibleForMozFunc { get; set; }

        public void ExportToCsv()
        {
            const string defaultFileName = "BrameVel-Studio-Export.csv";

            string fileName = defaultFileName;

            // Context is set only through the write-only Context property; without it the fixed
            // default name is offered.
            if (context != null)
            {
                fileName = FormatName(context, ExportType.Csv);
            }

            var exportParams = new ExportParams
            {
                ExportType = ExportType.Csv,
                Title = Strings.ExportToCSV,
                DefaultExt = "*.csv",
                Filter = "CSV Files|*.csv",
                Filters = new[] { "CSV Files|.csv" },
                DefaultFilterIndex = 0,
                FileName = fileName
            };

            ExportToFormat(exportParams);
        }

        public void ExportToExcel()
        {
            const string defaultFileName = "BrameVel-Studio-Export.xlsx";

            string fileName = defaultFileName;

            if (context != null)
            {
                fileName = FormatName(context, ExportType.Excel);
            }

            var exportParams = new ExportParams
            {
                ExportType = ExportType.Excel,
                Title = Strings.ExportToExcel,
                DefaultExt = "*.xlsx",
                Filter = "Excel Files|*.xlsx",
                Filters = new string[] { "Excel Files|.xlsx" },
                DefaultFilterIndex = 0,
                FileName = fileName
            };

            ExportToFormat(exportParams);
        }

        /// <summary>
        /// Example: a report name "Page Titles" becomes "Page-Titles-BrameVel.csv"; with no usable
        /// name the result is "BrameVel-Export.csv". The "-Export" postfix is used only when there
        /// is no report name.
        /// </summary>
        private static string FormatName(ExportContext context, ExportType exportType)
        {
            string reportName = string.Empty;
            string postFix = "-Export";

            // FormatName also accepts a null context and then returns "BrameVel-Export" with the
            // extension.
            if (context != null)
            {
                reportName = Sanitize(context.ReportName);
                if (!string.IsNullOrWhiteSpace(reportName))
                {
                    reportName += "-";

                    postFix = string.Empty;
                }
            }
            
            var extension = string.Empty;
            // Any export type other than Csv gets the xlsx extension.
            if (exportType == ExportType.Csv)
            {
                extension = "csv";
            }
            else
            {
                extension = "xlsx";
            }

            return string.Format(CultureInfo.InvariantCulture, "{0}BrameVel{1}.{2}", reportName, postFix, extension);
        }

        private static readonly char[] invalidFileNameChars = Path.GetInvalidFileNameChars();

        private static readonly char[] invalidPathChars = Path.GetInvalidPathChars();

        /// <summary>
        /// Spaces and dots become hyphens before filtering, so they survive the letter-or-digit
        /// test; every other character that is not a letter, digit or hyphen is dropped. Example:
        /// "Page Titles v1.2" becomes "Page-Titles-v1-2".
        /// </summary>
        private static string Sanitize(string toBeSanitized)
        {
            // A null or whitespace name gives an empty string, which makes FormatName fall back to
            // the "-Export" postfix.
            if (string.IsNullOrWhiteSpace(toBeSanitized))
            {
                return string.Empty;
            }

            toBeSanitized = toBeSanitized.Replace(" ", "-")
                                         .Replace(".", "-");

            // char.IsLetterOrDigit accepts non-ASCII letters too; the two invalid-character tables
            // are checked as well.
            return new string(toBeSanitized.Where(x =>
                            (char.IsLetterOrDigit(x) || x == '-')
                            && !invalidFileNameChars.Contains(x)
                            && !invalidPathChars.Contains(x)
                            ).ToArray());
        }

        private void ExportToFormat(ExportParams exportParams)
        {
            // An empty grid stops here with a message, before any dialog opens.
            if (view.GetNumRows() == 0)
            {
                view.ShowHandMessageBox(exportParams.Title, Strings.MessageNoMuchToExport);
                return;
            }

            string fileName = view.OpenSaveDialog(exportParams);

            // A null or empty name from the dialog ends the export without any message.
            if (string.IsNullOrEmpty(fileName))
            {
                return;
            }

            bool done = false;
            try
            {
                // ExcelPackage(FileInfo) opens an existing file as a workbook, so deleting first
                // makes each export start from an empty file. A failed delete is reported by the
                // IOException and UnauthorizedAccessException handlers below.
                if (File.Exists(fileName))
                {
                    File.Delete(fileName);
                }

                // The row type is only known at run time, so the private generic method is closed
                // over it by reflection. The name string must match ExportToFormatGeneric exactly,
                // or GetMethod returns null.
                var typeParam = view.GetElementType();
                var mi = GetType().GetMethod("ExportToFormatGeneric", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                var generic = mi.MakeGenericMethod(typeParam);

                object[] parameters = new object[] { fileName, exportParams.ExportType };
                try
                {
                    generic.Invoke(this, parameters);
                }
                catch (System.Reflection.TargetInvocationException invExc)
                {
                    // The writers' errors reach here wrapped (EPPlus wraps its own once more): the
                    // file error within goes on to the IOException and UnauthorizedAccessException
                    // handlers below; anything else goes on as it came.
                    Exception inner = invExc.InnerException;
                    while (inner != null && !(inner is IOException || inner is UnauthorizedAccessException))
                    {
                        inner = inner.InnerException;
                    }
                    if (inner == null)
                    {
                        throw;
                    }
                    throw inner;
                }

                // The usage event is raised only after the writer returned without an exception.
                TheApp.Instance.RaiseAppEvent(new AppEventArgs()
                {
                    HitType = HitType.Event,
                    Category = EventCategory.UserAction,
                    Action = EventAction.ButtonClick,
                    EventLabel = exportParams.ExportType == ExportType.Csv ? "Export to CVS" : "Export to Excel",
                });

                // done stays false when a file error is caught, so the offer to open the file is
                // skipped. Any other exception leaves the method uncaught.
                done = true;
            }
            catch (IOException ioExc)
            {
                string errorMsg = string.Format(CultureInfo.CurrentCulture, Strings.MessageErrorOccurredMask, ioExc.Message);
                view.ShowErrorMessageBox(Strings.MessageTitleError, errorMsg);
            }
            catch (UnauthorizedAccessException authExc)
            {
                string errorMsg = string.Format(CultureInfo.CurrentCulture, Strings.MessageErrorOccurredMask, authExc.Message);
                view.ShowErrorMessageBox(Strings.MessageTitleError, errorMsg);
            }

            if (done)
            {
                // Three-state preference: null asks every time, true opens the file without
                // asking, and false never opens it.
                if (!TheApp.Instance.AppState.ExportToSheetOfferToOpen.HasValue)
                {
                    string bodyText = Strings.MessageBodyDoYouWantToOpenExportedData;

                        if (view.ShowYesNoMessageBox(Strings.MessageTitleInformation, bodyText)) 
                        {
                            Start(fileName, view.GetFormHandle());
                        }
                } 
                else if (TheApp.Instance.AppState.ExportToSheetOfferToOpen.Value) 
                {
                    Start(fileName, view.GetFormHandle());
                }
            }
        }

        /// <summary>
        /// Opens the file through its shell association. ErrorDialog shows the system error dialog
        /// under the owner window, and any exception from Process.Start is swallowed, so a failed
        /// open never undoes a finished export.
        /// </summary>
        public static void Start(string path, IntPtr owner)
        {
            var pInfo = new ProcessStartInfo(path)
            {
                ErrorDialog = true,
                ErrorDialogParentHandle = owner
            };

            try
            {
                Process.Start(pInfo);
            }
            catch (Exception)
            {
                //Nothing to do    
            }
        }

        private void ExportToFormatGeneric<T>(string filePath, ExportType exportType)
        {
            // The column list is built once, so the header row and every data row share the same
            // columns in the same order.
            List<IColumnExporter<T>> colList = GetVisibleColumnsToExport<T>();

            if (exportType == ExportType.Excel)
            {
                ExportToExcelCore(filePath, colList);
            }
            else
            {
                ExportToCvsCore(filePath, colList);
            }
        }

        /// <summary>
        /// Hidden columns are skipped. An unbound column is exported only if
        /// UnboundExportableColumns lists it and the view returns an exporter for it. A bound
        /// column is exported only if its type is string, Uri or a value type; other reference
        /// types are left out.
        /// </summary>
        private List<IColumnExporter<T>> GetVisibleColumnsToExport<T>()
        {
            var colSet = view.GetColumnSet();
            var cols = colSet.GetColumns();

            var exporterList = new List<IColumnExporter<T>>();
            foreach (var col in cols)
            {
                if (!col.Visible)
                {
                    continue;
                }

                IColumnExporter<T> exporter = null;

                if (!col.Bounded)
                {
                    if (view.UnboundExportableColumns == null)
                    {
                        continue;
                    }

                    var unbColData = view.UnboundExportableColumns
                                    .Find(x => x.MatchesColumn(col));
                    if (unbColData == null)
                    {
                        continue;
                    }

                    exporter = view.CreateUnboundedColumnExporter<T>(unbColData);
                    
                    if (exporter == null)
                    {
                        continue;
                    }
                }

                // Only bound columns reach this point, because unbound ones have either continued
                // or set an exporter.
                if (exporter == null)
                {
                    var actualType = col.ItsType;

                    if (actualType != typeof (string)
                        && actualType != typeof (Uri)
                        && !actualType.IsValueType)
                    {
                        continue;
                    }

                    exporter = view.CreateBoundedColumnExporter<T>(col);
                }

                exporterList.Add(exporter);
            }

            return exporterList;
        }

        /// <summary>
        /// Writes one header row from HeaderText, then one row per element in the order
        /// view.GetRows returns them. Values are written with ToString, so numbers and dates use
        /// the current culture; a null value becomes an empty field.
        /// </summary>
        private void ExportToCvsCore<T>(string filePath, List<IColumnExporter<T>> colList)
        {
            using (var writer = new CsvFileWriter(filePath))
            {
                var row = new CsvRow();
                foreach (var column in colList)
                {
                    row.Add(column.HeaderText);
                }

                writer.WriteRow(row);
                foreach (var element in view.GetRows<T>())
                {
                    var rowFields = new CsvRow();

                    foreach (var exporter in colList)
                    {
                        object val = exporter.GetValue(element);
                        if (val != null)
                        {
                            var actualType = exporter.ColType;

                            // DateTime.MinValue and NaN doubles or floats become empty fields. The
                            // casts assume the boxed value's type is exactly ColType.
                            if (actualType == typeof(DateTime) && (DateTime)val == DateTime.MinValue)
                            {
                                val = null;
                            }
                            else if (actualType == typeof(double) && double.IsNaN((double)val))
                            {
                                val = null;
                            }
                            else if (actualType == typeof(float) && float.IsNaN((float)val))
                            {
                                val = null;
                            }
                        }

                        rowFields.Add(val != null ? val.ToString() : string.Empty);
                    }

                    writer.WriteRow(rowFields);
                }
            }
        }

        /// <summary>
        /// The header goes in row 1 and data starts in row 2. EPPlus cells are 1-based, so
        /// colList[i] is sheet column i + 1; for example, three elements fill rows 2 to 4.
        /// </summary>
        private void ExportToExcelCore<T>(string filePath, List<IColumnExporter<T>> colList)
        {
            var fi = new FileInfo(filePath);

            using (var package = new ExcelPackage(fi))
            {
                int rowIndex = 1;
                var ws = package.Workbook.Worksheets.Add("Sheet1");
                
                for (int i = 0; i <= colList.Count - 1; i++)
                {
                    var exporter = colList[i];
                    int colIndex = i + 1;
                    ws.Cells[rowIndex, colIndex].Value = exporter.HeaderText;
                }

                var rows = view.GetRows<T>();

                foreach (var element in rows)
                {
                    rowIndex++;
                    for (int i = 0; i <= colList.Count - 1; i++)
                    {
                        var exporter = colList[i];
                        int colIndex = i + 1;

                        object val = exporter.GetValue(element);
                        // Same blanking rules as the CSV writer: DateTime.MinValue and NaN become
                        // null, which leaves the cell empty.
                        if (val != null)
                        {
                            var actualType = exporter.ColType;

                            if (actualType == typeof(DateTime) && (DateTime)val == DateTime.MinValue)
                            {
                                val = null;
                            }
                            else if (actualType == typeof(double) && double.IsNaN((double)val))
                            {
                                val = null;
                            }
                            else if (actualType == typeof(float) && float.IsNaN((float)val))
                            {
                                val = null;
                            }
                        }

                        ws.Cells[rowIndex, colIndex].Value = val;
                    }
                }

                // Column formats are applied after the data is written. When GetColFormat returns
                // null, the column keeps the default number format. Widths are converted from the
                // grid's pixel widths.
                for (int i = 0; i <= colList.Count - 1; i++)
                {
                    var exporter = colList[i];
                    int colIndex = i + 1;

                    string colFormat = ExportToExcelHelper.GetColFormat(exporter.ColType);

                    var columnN = ws.Column(colIndex);
                    var style = columnN.Style;
                    if (colFormat != null)
                    {
                        style.Numberformat.Format = colFormat;
                    }

                    style.HorizontalAlignment = exporter.ColumnAlignment;
                    columnN.Width = ExportToExcelHelper.Pixel2ColumnWidth(ws, exporter.ColumnWidth);
                }

                // The header row gets text format, centring, top alignment, wrapping and bold
                // white text on dark blue.
                ExcelRow row1 = ws.Row(1);
                row1.Style.Numberformat.Format = "@";
                row1.Style.HorizontalAlignment = ExcelHorizontalAlignment.Center;
                row1.Style.VerticalAlignment = ExcelVerticalAlignment.Top;
                row1.Style.WrapText = true;
                row1.Style.Font.Bold = true;
                row1.Style.Fill.PatternType = ExcelFillStyle.Solid;
                row1.Style.Fill.BackgroundColor.SetColor(Color.DarkBlue);
                row1.Style.Font.Color.SetColor(Color.White);

                package.Save();
            }
        }

        #endregion

        #region BWT, GSA, Mozscape

        /// <summary>
        /// Used only to build the suggested export file name.
        /// </summary>
        private ExportContext context;

        public ExportContext Context
        {
            set { context = value; }
        }

        /// <summary>
        /// Checks the edition and that no Moz request is running, refreshes the OAuth token and
        /// asks for criteria through the view. It then fetches pages on a background thread and
        /// posts the result to the UI context.
        /// </summary>
        public void AddGSearchAnalyticsData()
        {
            if (!IocContainer.GetEditionMediator().CanAddGSearchAnalyticsData)
            {
                TheApp.Instance.CommonUIHelper.FireApplicationException(new EditionException());
                return;
            }

            if (IsAnApiCallInProgress)
            {
                return;
            }

            TheApp.Instance.RaiseAppEvent(new AppEventArgs()
            {
                HitType = HitType.ScreenView,
                ScreenName = "GoogleSearchConsoleIntegration"
            });

            var token = view.GetGwtAccessToken();

            // A null token from the view ends the method quietly, and so does a null refreshed
            // token below.
            if (token == null)
            {
                return;
            }

            string newToken;
            try
            {
                newToken = GwtOAuthFormController.GetFreshToken(token);
            } 
            catch (ApplicationException appExc)
            {
                TheApp.Instance.CommonUIHelper.FireApplicationException(appExc);
                return;
            }

            if (newToken == null)
            {
                return;
            }

            var wts = new WebmasterToolsService();
            
            wts.SetAuthenticationToken(newToken);

            wts.Proxy = TheApp.Instance.AppState.ProxySettings.GetProxy();
            
            var saeCriteria = view.AskSearchAnalyticsCriteria(wts, latestSaCriteria);

            // A null result means no criteria were accepted, so nothing is fetched.
            if (saeCriteria == null)
            {
                return;
            }
            
            var rows = new List<SearchAnalyticsRow>();

            view.ShowProgressMarqueeNonStoppableProcess();

            // Captured on the calling UI thread: the context lets the worker post back, and the UI
            // culture is copied so texts built on the worker use the same language.
            var syncCtx = SynchronizationContext.Current;
            var uiCulture = Thread.CurrentThread.CurrentUICulture;

            new Thread(() =>
            {
                Thread.CurrentThread.Priority = ThreadPriority.BelowNormal;
                Thread.CurrentThread.CurrentUICulture = uiCulture;

                Exception occurredExc = null;

                // The loop continues only while a page holds at least RowLimit and fewer than 5000
                // rows. Example: with RowLimit 1000 and pages of 1000, 1000 and 300, StartRow
                // advances by 1000 twice and 2300 rows are gathered.
                int maxRowsPerRequest = 5000;
                try
                {
                    for (;;)
                    {
                        var response = wts.GetSearchAnalyticsData(saeCriteria);

                        // A null response ends the loop and keeps the rows gathered so far.
                        if (response == null)
                        {
                            break;
                        }

                        int count = response.Count;
                        rows.AddRange(response);

                        if (count == 0 || count < saeCriteria.RowLimit || count >= maxRowsPerRequest)
                        {
                            break;
                        }

                        // StartRow is changed on the same criteria object that is later stored in
                        // latestSaCriteria.
                        saeCriteria.StartRow += count;
                    }
                }
                catch (Exception exc)
                {
                    // An error on any page is stored, and PostGetSearchAnalyticsCycle then
                    // discards the rows gathered before it.
                    occurredExc = exc;
                }
                finally
                {
                    // Results are posted only while the view is alive and ready; otherwise they
                    // are dropped and the progress bar is not hidden by this path.
                    if (!view.IsUiDisposed && view.IsUiReady)
                    {
                        syncCtx.Post(o =>
                        {
                            PostGetSearchAnalyticsCycle(rows, saeCriteria, occurredExc);
                        }, null);
                    }
                }
            })
            {
                IsBackground = true
            }.Start();
        }

        /// <summary>
        /// Runs on the UI thread through the posted callback.
        /// </summary>
        private void PostGetSearchAnalyticsCycle(List<SearchAnalyticsRow> rows, SearchAnalyticsCriteria saCriteria, Exception occurredExc)
        {
            var progressBar = view.GetProgressBar();

            if (occurredExc != null)
            {
                progressBar.Hide();

                string errorMsg = string.Format(CultureInfo.CurrentUICulture, BLStrings.AdmSitesWtErrorMsg, BLStrings.AdmSiteGwtServiceName);

                var appException = new ApplicationException(errorMsg
                                                            + Environment.NewLine + Environment.NewLine
                                                            + occurredExc.Message);

                TheApp.Instance.CommonUIHelper.FireApplicationException(appException);

                return;
            }

            // The dictionary is replaced wholesale on each success; when rows share a first key,
            // the last one wins.
            dicSearchAnalytics.Clear();

            foreach (var saRow in rows)
            {
                string url = saRow.Keys[0];

                dicSearchAnalytics[url] = saRow;
            }

            // Columns are added only the first time. On later fetches the view is refreshed
            // instead, and the list update is told which case applies.
            var areColumnsThere = view.AreSearchAnalyticsColumnsAlreadyThere();

            if (!areColumnsThere)
            {
                view.AddSearchAnalyticsColumns();
            }

            view.AddSaColumnsToUnboundExportableList(areColumnsThere);

            if (areColumnsThere)
            {
                view.DoRefresh();
            }

            latestSaCriteria = saCriteria;
            progressBar.Hide();

            // Raised after every successful fetch, whether columns were added or only updated.
            OnExtraColumnsAdded();
            
            string formatMask = areColumnsThere
                                   ? Strings.GwtSearchAnalyticsColumnsUpdated
                                   : Strings.GwtSearchAnalyticsColumnsAdded;

            // An empty result still counts as success; the message just gets a no-data line.
            if (rows.Count == 0)
            {
                formatMask = formatMask + Environment.NewLine + Environment.NewLine + Strings.GwtSearchAnalyticsNoDataReturned;
            }

            view.ShowInformationMessageBox(Strings.MessageTitleInformation, formatMask);
        }

        /// <summary>
        /// Same flow as the search analytics fetch, but authenticated with an API key from app
        /// state and fetched in one call by PageStatsHelper.
        /// </summary>
        public void AddBwtData()
        {
            if (!IocContainer.GetEditionMediator().CanAddBwtSearchTrafficData)
            {
                TheApp.Instance.CommonUIHelper.FireApplicationException(new EditionException());
                return;
            }

            if (IsAnApiCallInProgress)
            {
                return;
            }
            
            TheApp.Instance.RaiseAppEvent(new AppEventArgs()
            {
                HitType = HitType.ScreenView,
                ScreenName = "BwtIntegration"
            });

            // When the key is missing, the Preferences command opens on the Bing key panel. The
            // key is read again afterwards, and the fetch goes on only if one is now set.
            string bingApiKey = TheApp.Instance.AppState.ApiKeys.BwtCredentials.ApiKey;
            if (string.IsNullOrEmpty(bingApiKey))
            {
                string errMsg = string.Format(CultureInfo.CurrentCulture, Strings.MessageBodyMaskMissingApiKey, BLStrings.AdmSiteBwtServiceName);
                
                view.ShowHandMessageBox(Strings.MessageTitleError, errMsg);

                // recheck
                TheApp.Instance.Commands.Invoke(new CommandEventArgs(CommandType.Preferences, null, null, StartProjectFormController.StartMode.LoadProject)
                {
                    InitialOptionsForm = OptionsDialogController.PnlForms.BwtKey
                });

                bingApiKey = TheApp.Instance.AppState.ApiKeys.BwtCredentials.ApiKey;

                if (string.IsNullOrEmpty(bingApiKey))
                {
                    return;
                }
            }

            var criteria = view.AskBwtSearchTrafficCriteria(bingApiKey, latestBwtCriteria);
            
            // A null result means no criteria were accepted, so nothing is fetched.
            if (criteria == null)
            {
                return;
            }

            // The worker replaces this captured variable with PageStatsHelper's result. PostBwt
            // reads it after the worker finishes, and on failure it returns before using it.
            var rows = new Dictionary<string, PageTrafficInfo>(StringComparer.InvariantCulture);

            view.ShowProgressMarqueeNonStoppableProcess();

            var proxySettings = TheApp.Instance.AppState.ProxySettings;

            var syncCtx = SynchronizationContext.Current;
            var uiCulture = Thread.CurrentThread.CurrentUICulture;

            new Thread(() =>
            {
                Thread.CurrentThread.CurrentUICulture = uiCulture;

                Exception occurredExc = null;

                try
                {
                    rows = PageStatsHelper.GetPageStatsList(bingApiKey, proxySettings, criteria);
                }
                catch (Exception exc)
                {
                    occurredExc = exc;
                }
                finally
                {
                    if (!view.IsUiDisposed && view.IsUiReady)
                    {
                        syncCtx.Post(o =>
                                         {
                                             PostBwt(rows, criteria, occurredExc);
                                         }, null);
                    }
                }
            })
            {
                IsBackground = true
            }.Start();
        }

        private void PostBwt(Dictionary<string, PageTrafficInfo> rows, SearchTrafficCriteria criteria, Exception occurredExc)
        {
            var progressBar = view.GetProgressBar();

            if (occurredExc != null)
            {
                progressBar.Hide();

                string errorMsg = string.Format(CultureInfo.CurrentUICulture, BLStrings.AdmSitesWtErrorMsg, BLStrings.AdmSiteBwtServiceName);

                var appException = new ApplicationException(errorMsg
                                                            + Environment.NewLine + Environment.NewLine
                                                            + occurredExc.Message);

                TheApp.Instance.CommonUIHelper.FireApplicationException(appException);

                return;
            }

            // The dictionary is refilled in place rather than reassigned, so the object exposed by
            // DicBwtTraffic stays the same.
            dicBwtTraffic.Clear();

            foreach (var kvp in rows)
            {
                string url = kvp.Key;

                dicBwtTraffic[url] = kvp.Value;
            }

            // Unlike search analytics, the exportable list is updated only when the columns are
            // added for the first time.
            var areColumnsThere = view.AreBwtColumnsAlreadyThere();
            if (!areColumnsThere)
            {
                view.AddBwtTrafficColumns();
                view.AddBwtColumnsToUnboundExportableList();
            }

            if (areColumnsThere)
            {
                view.DoRefresh();
            }

            latestBwtCriteria = criteria;

            progressBar.Hide();

            OnExtraColumnsAdded();

            string formatMask = areColumnsThere
                                   ? Strings.BwtSearchAnalyticsColumnsUpdated
                                   : Strings.BwtSearchAnalyticsColumnsAdded;

            if (rows.Count == 0)
            {
                formatMask = formatMask + Environment.NewLine + Environment.NewLine + Strings.GwtSearchAnalyticsNoDataReturned;
            }

            view.ShowInformationMessageBox(Strings.MessageTitleInformation, formatMask);
        }

        #region Moz

        /// <summary>
        /// Asks the running request to stop. The field stays set until a callback clears it, but
        /// IsAnApiCallInProgress reports false as soon as ProcessingStopped is true.
        /// </summary>
        public void PrgBarWait_Stopped()
        {
            lock (mozRequestLocker)
            {
                if (mozRequest != null)
                {
                    mozRequest.StopProcessing();
                }
            }
        }

        /// <summary>
        /// Reflects the Moz request only. The unlocked read is a quick exit; the check is repeated
        /// under the lock because a callback may clear the field in between.
        /// </summary>
        public bool IsAnApiCallInProgress
        {
            get
            {
                var request = mozRequest;

                if (request == null)
                {
                    return false;
                }

                lock (mozRequestLocker)
                {
                    if (mozRequest == null)
                    {
                        return false;
                    }

                    if (mozRequest.ProcessingStopped)
                    {
                        return false;
                    }

                    return true;
                }
            }
        }

        /// <summary>
        /// After the edition, busy and credential checks, gathers distinct eligible URLs, prepares
        /// the columns and starts a Mozscape request. Results arrive through
        /// OnGetMozscapeDataSuccess or OnGetMozscapeDataError.
        /// </summary>
        public void AddMozscapeData()
        {
            if (!IocContainer.GetEditionMediator().CanAddMozscapeData)
            {
                TheApp.Instance.CommonUIHelper.FireApplicationException(new EditionException());
                return;
            }

            if (IsAnApiCallInProgress)
            {
                return;
            }

            TheApp.Instance.RaiseAppEvent(new AppEventArgs()
            {
                HitType = HitType.ScreenView,
                ScreenName = "MozscapeIntegration"
            });

            var mozCredentials = view.GetMozCredentials();

            if (mozCredentials == null)
            {
                return;
            }

            var canonicalUrlsToAnalyze = GetCanonicalsForMoz();

            // With no eligible URL, a warning is shown and no request is created.
            if (canonicalUrlsToAnalyze.Count == 0)
            {
                string body = Strings.MozscapeNoUrlEligible;
                view.ShowWarningMessageBox(Strings.MessageTitleWarning, body);
                return;
            }

            view.ShowProgressStoppableProcess();

            // Columns are prepared before the request starts. ExtraColumnsAdded is raised here
            // only when columns are new, not on later refreshes.
            mozColumnsAlreadyThere = view.AreMozColumnsAlreadyThere();
            if (!mozColumnsAlreadyThere)
            {
                view.AddMozscapeColumns();
            }
            
            view.AddMozColumnsToUnboundExportableList(mozColumnsAlreadyThere);

            if (!mozColumnsAlreadyThere)
            {
                OnExtraColumnsAdded();
            }

            // Cleared before the new request receives it, so earlier metrics do not mix with the
            // new run.
            dicMozscape.Clear();

            mozRequest = new UrlMetricsRequest(dicMozscape);

            mozRequest.PercentageChanged -= req_PercentageChanged;
            mozRequest.PercentageChanged += req_PercentageChanged;

            var proxy = TheApp.Instance.AppState.ProxySettings.GetProxy();

            // Requests eight metrics for the gathered URLs. The paid-account flag depends on a
            // Premium credentials validation result, and GetResponse starts the work.
            mozRequest
                .AddUrlMetric(UrlMetrics.UmrpSubLinks)
                .AddUrlMetric(UrlMetrics.Umrp301ToUrl)
                .AddUrlMetric(UrlMetrics.Umrp301ToDomain)
                .AddUrlMetric(UrlMetrics.UmrpPageAuthority)
                .AddUrlMetric(UrlMetrics.UmrpTitle)
                .AddUrlMetric(UrlMetrics.UmrpHttpHeader)
                .AddUrlMetric(UrlMetrics.UmrpCrawlDate)
                .AddUrlMetric(UrlMetrics.UmrpFrameSet)
                .ForUrls(canonicalUrlsToAnalyze)
                .PaidAccount(mozCredentials.ValidationResult == MozCredentialsValidationResult.Premium)
                .UseCache(true)
                .UseProxy(proxy)
                .SetCredentials(mozCredentials.Credentials)
                .OnSuccess(response => OnGetMozscapeDataSuccess(response))
                .OnError(exc => OnGetMozscapeDataError(exc))
                .GetResponse();
        }

        /// <summary>
        /// Returns the encoded URLs of eligible items, each URL once, in first-seen order. Example:
        /// three items where two share an encoded URL give two entries.
        /// </summary>
        private List<string> GetCanonicalsForMoz()
        {
            var res = new List<string>();

            if (UrlProvider == null)
            {
                return res;
            }

            var items = view.GetAllItems();

            if (items == null || items.Count == 0)
            {
                return res;
            }

            var urlAlreadyPresent = new Dictionary<string, string>(StringComparer.InvariantCulture);

            foreach (var item in items)
            {
                if (IsUrlEligibleForMozFunc != null && !IsUrlEligibleForMozFunc(item))
                {
                    continue;
                }

                string encodedCanonicalUrl = UrlProvider.GetItemUrlEncoded(item);

                // The dictionary serves only as a seen-set with the culture-invariant comparer,
                // keeping the result list in the order items came.
                if (!urlAlreadyPresent.ContainsKey(encodedCanonicalUrl))
                {
                    urlAlreadyPresent[encodedCanonicalUrl] = encodedCanonicalUrl;
                    res.Add(encodedCanonicalUrl);
                }
            }

            return res;
        }

        /// <summary>
        /// Copies the request's progress figures into the progress bar and then invalidates the
        /// view so it repaints.
        /// </summary>
        private void req_PercentageChanged(object sender, ProgressionEventArgs e)
        {
            var progressBar = view.GetProgressBar();
            progressBar.Percentage = e.Percentage;
            progressBar.SetMaximum(e.Total);
            progressBar.SetValue(e.Current);

            view.DoInvalidate();
        }

        private void OnGetMozscapeDataSuccess(UrlMetricsResponse response)
        {
            // The request is cleared and unhooked first, so IsAnApiCallInProgress turns false
            // before the refresh and the message.
            lock (mozRequestLocker)
            {
                if (mozRequest != null)
                {
                    mozRequest.PercentageChanged -= req_PercentageChanged;
                    mozRequest = null;
                }
            }

            view.DoRefresh();
            view.GetProgressBar().Hide();

            string formatMask = mozColumnsAlreadyThere ? Strings.MozscapeColumnsUpdated : Strings.MozscapeColumnsAdded;

            // A run that filled no metrics is still reported, with a no-data line added.
            if (dicMozscape.Count == 0)
            {
                formatMask = formatMask + Environment.NewLine + Environment.NewLine + Strings.MozscapeNoDataReturned;
            }

            view.ShowInformationMessageBox(Strings.MessageTitleInformation, formatMask);
        }

        private void OnGetMozscapeDataError(Exception occurredExc)
        {
            // Clears the request like the success path. With a null exception nothing else
            // happens, and the progress bar is not hidden.
            lock (mozRequestLocker)
            {
                if (mozRequest != null)
                {
                    mozRequest.PercentageChanged -= req_PercentageChanged;
                    mozRequest = null;
                }
            }

            if (occurredExc != null)
            {
                view.GetProgressBar().Hide();

                // The message comes from the Moz credentials helper and is wrapped with the
                // Mozscape service name.
                string exceptionMessage = MozCredentialsPanelController.GetErrorMessage(occurredExc);
                string errorMsg = string.Format(CultureInfo.CurrentUICulture, BLStrings.AdmSitesWtErrorMsg, BLStrings.AdmSiteMozServiceName);
                
                var appException = new ApplicationException(errorMsg
                                                            + Environment.NewLine + Environment.NewLine
                                                            + exceptionMessage);

                TheApp.Instance.CommonUIHelper.FireApplicationException(appException);

                return;
            }
        }

        #endregion

        /// <summary>
        /// A public delegate field rather than an event, so any holder can also replace or invoke
        /// it directly.
        /// </summary>
        public EventHandler<EventArgs> ExtraColumnsAdded;

        public virtual void OnExtraColumnsAdded()
        {
            // Copied to a local first, so a handler removed concurrently cannot cause a null call
            // between the check and the invoke.
            var handler = ExtraColumnsAdded;
            
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        #endregion

        /// <summary>
        /// Closing is refused only while a Moz request is running and not stopped.
        /// </summary>
        public bool CanClose
        {
            get { return !IsAnApiCallInProgress; }
        }

        public bool AfterUserInteractionCanIBeClosed()
        {
            // Always refuses, after telling the user an API call is still running.
            view.ShowHandMessageBox(Strings.MessageTitleSorry, Strings.MessageCannotCloseApiCallInProgress);
            return false;
        }

// ReSharper disable once RedundantNameQualifier
        public Forms.IView View 
        {
            // The as-cast gives null when the view does not implement Forms.IView.
            get { return view as Forms.IView; }
        }
    }
}
