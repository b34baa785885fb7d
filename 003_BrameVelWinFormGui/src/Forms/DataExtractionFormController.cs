/*
 * Runs user-defined XPath expressions over the pages of one crawl session and lets the user manage
 * them as named column sets, with the view doing all display work. PrepareData has two modes,
 * switched by the clicked flag. Before the first apply, it loads the session's pages and the
 * stored expression sets. After ApplyExpression2 stores the options and sets the flag, it runs a
 * new DataExtractor over the cached pages. LoadUIOnDataReady then binds either the extraction
 * result or the counts and the selection. Column and set edits feed a shared dirty flag, which
 * marks the form title and decides whether the tab may close.
 */
using System;
using System.Collections;
using System.Dynamic;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using System.Reflection;
using BrameVel.BL;
using BrameVel.BL.DataExtraction;
using BrameVel.BL.Utils;
using BrameVel.Spider;
using BrameVel.Spider.DB.Entities;
using BrameVel.Spider.Exceptions;
using BrameVel.Spider.Folder;
using BrameVel.WinFormGui.Controls.DataGridViewExStuff;
using BrameVel.WinFormGui.EditionMediators;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Resources;
using BrameVel.Spider.Events;

namespace BrameVel.WinFormGui.Forms
{
    /// <summary>
    /// Sits between IDataExtractionFormView and the extraction logic. The view holds the grid, the
    /// expression list and the stored set collection, while this class holds the selection and
    /// dirty state and decides which view calls to make.
    /// </summary>
    public class DataExtractionFormController : TabFormController, IRunnable, IPageNodeSelector, ICrawlSessionViewer,
         IPageDomFeeder, IPageHtmlFeeder, IShowInCodeSource, IShowInDomSource, IExportable
    {

        /// <summary>
        /// Assigned once in the constructor; every UI change in this class goes through it.
        /// </summary>
        private readonly IDataExtractionFormView view;

        /// <summary>
        /// SetDirty puts this prefix on the form title while there are unsaved changes and takes it
        /// off when they are saved or discarded, for example "Set 1" becomes "* Set 1".
        /// </summary>
        private const string dirtyTag = "* ";

        /// <summary>
        /// Assigned by SetStartingData. ShouldIBeActivated compares against it by reference, and
        /// the first PrepareData loads its pages.
        /// </summary>
        private CrawlingSession crawlSession;

        /// <summary>
        /// Replaced by a new instance on every extraction run. It is null until the first run,
        /// which is why the stop handler and Abort check it first.
        /// </summary>
        public DataExtractor dataExtractor;

        /// <summary>
        /// Filled only by the first, non-extraction PrepareData and reused by every later
        /// extraction run. totItems is its count.
        /// </summary>
        private ICollection<CrawledPage> pagesList;
        private int totItems, totHttpRequests;
        /// <summary>
        /// Stays false until ApplyExpression2 sets it, and no code here sets it back. Once true,
        /// later PrepareData calls skip the database load and the reload of stored sets.
        /// </summary>
        private bool clicked;
        /// <summary>
        /// Built by ApplyExpression2 from the view's working expressions and given to each new
        /// DataExtractor.
        /// </summary>
        private DataExtractionOptions options;

        /// <summary>
        /// Replaced whenever the application's edition changes. It decides whether expressions can
        /// be deleted and whether closing asks to save.
        /// </summary>
        public IEditionMediator editionMediator;

        private Expression selectedExpression;
        public Expression SelectedExpression
        {
            get
            {
                return selectedExpression;
            }
        }
        /// <summary>
        /// Position of the selected set in view.ExpressionSets. A value of -1 means the set is not
        /// stored yet, so SaveColumnsSet appends it and DiscardColumnsSet has nothing to restore.
        /// </summary>
        private int selectedExpressionSetIndex = -1;
        public bool isDirty;
        public ExpressionsSet selectedExpressionSet;

        /// <summary>
        /// Gives each new or cloned expression a name not yet used in the view's working
        /// expressions.
        /// </summary>
        public ExpressionNameChooser expressionNameChooser = new ExpressionNameChooser();
        private ExpressionSetNameChooser expressionSetNameChooser = new ExpressionSetNameChooser();
        /// <summary>
        /// Matches OnShowInCode and OnShowInDom, so OnShowInSomewhere can forward a snippet
        /// position to either one.
        /// </summary>
        public delegate void OnShowInDelegate(ItemEventArgs<CodeCoord> e);



        public DataExtractionFormController(IDataExtractionFormView view)
            : base(view)
        {
            this.view = view;


            // Stopping forwards to the current extractor; before the first run there is nothing to
            // stop.
            ProcessingStopped += (s, e) =>
            {
                if (dataExtractor != null)
                {
                    dataExtractor.StopProcessing();
                }

            };


            // The direct call with a null argument makes Instance_EditionChanged take the mediator
            // from IocContainer. This way editionMediator is set before any later
            // EnableDisableControls call reads it.
            TheApp.Instance.EditionChanged += Instance_EditionChanged;
            Instance_EditionChanged(this, null);

            // Any column added or removed marks the current set as unsaved.
            ColumnAdded += DataExtractionForm_ColumnAdded;
            ColumnRemoved += DataExtractionForm_ColumnRemoved;

            var dataGridViewExController = view.GetDataGridViewExController();
            // Each grid row gives its page URI as its URL, and EligibleForMozscapeData filters
            // which rows qualify.
            dataGridViewExController.UrlProvider = new DataGridViewUrlProvider<DataGridViewSnippetsRow>(x => x.GetPageUri());
            dataGridViewExController.IsUrlEligibleForMozFunc = EligibleForMozscapeData;
        }

        protected override void RefreshLocalizedContent()
        {
            base.RefreshLocalizedContent();
            view.RefreshLocalizedContent();

        }


        /// <summary>
        /// Reference equality: only the same session object activates this tab, not an equal copy.
        /// </summary>
        public bool ShouldIBeActivated(object parameter)
        {
            return crawlSession == parameter;
        }



        /// <summary>
        /// BaseUri is used first and DomainLinkedTo second. If both are empty, the property is left
        /// as it was.
        /// </summary>
        public override void SetStartingData(object data)
        {
            crawlSession = (CrawlingSession)data;
            if (!string.IsNullOrEmpty(crawlSession.BaseUri))
            {
                view.SetGwtPreferredSiteProperty(crawlSession.BaseUri);
            }
            else if (!string.IsNullOrEmpty(crawlSession.DomainLinkedTo))
            {
                view.SetGwtPreferredSiteProperty(crawlSession.DomainLinkedTo);
            }
            base.SetStartingData(data);
        }


        /// <summary>
        /// Adds one combo entry per ExpressionAction member, in the order Enum.GetValues returns
        /// them, and selects the first entry if there is one.
        /// </summary>
        public void InitExpressionActionComboItems()
        {
            foreach (var item in Enum.GetValues(typeof(ExpressionAction)))
            {
                view.ExtractWhatAdd(item.ToString());
            }
            if (view.ExtractWhatCount > 0)
            {
               view.ExtractWhatSelectedIndex = 0;
            }
        }




        /// <summary>
        /// e is null when the constructor calls this, and then the mediator comes from
        /// IocContainer.
        /// </summary>
        void Instance_EditionChanged(object sender, ItemEventArgs<IEditionMediator> e)
        {
            editionMediator = (e != null && e.Item != null) ? e.Item : IocContainer.GetEditionMediator();
            EnableDisableControls();
        }


        /// <summary>
        /// With error set, New, Delete and Apply are all disabled. Otherwise New is on, and Delete
        /// and Apply need a selected expression: Delete also needs edition permission, and Apply
        /// needs at least one expression in the view.
        /// </summary>
        public void EnableDisableControls(bool error = false)
        {
            if (error)
            {
                view.NewButtonEnabled = false;
                view.DeleteButtonEnabled = false;
                view.EnableDisableApplyButton(false);
                return;
            }

            view.NewButtonEnabled = true;
            if (selectedExpression != null)
            {
                view.DeleteButtonEnabled = editionMediator.CanDeleteExpressions;
                view.EnableDisableApplyButton(view.ExpressionsCount > 0);
            }
            else
            {
                view.DeleteButtonEnabled = false;
                view.EnableDisableApplyButton(false);
            }

        }


        /// <summary>
        /// Returns true when a check failed, not when the expression was applied. All checks run,
        /// so several error providers can be set at once, and each failure also selects the
        /// expression.
        /// </summary>
        public bool ApplyExpression(Expression expression)
        {
            bool error = false;
            if (string.IsNullOrWhiteSpace(expression.Name))
            {
                SetSelectedExpression(expression);
                view.SetTxtExpressionNameErrorProvider(WinFormGui.Resources.Strings.MessageEmptyColumnNameNotAllowed);
                error = true;
            }

            // Any run of three or more underscores contains "___", so names such as "a___b" or
            // "a____b" are rejected.
            if (expression.Name.IndexOf("___") > -1)
            {
                SetSelectedExpression(expression);
                view.SetTxtExpressionNameErrorProvider( WinFormGui.Resources.Strings.MessageTooManyUnderscores);
                error = true;
            }

            if (string.IsNullOrEmpty(expression.Value) || !XPathHelper.ValidateXPathAsNodeSet(expression.Value))
            {
                SetSelectedExpression(expression);
                view.SetTxtExpressionValueErrorProvider( WinFormGui.Resources.Strings.MessageInvalidXPath);
                error = true;
            }



            // Any first match from the view other than this same expression counts as a name
            // clash.
            var other = view.GetExpressions(expression).FirstOrDefault();
            if (other != null && other != expression)
            {
                SetSelectedExpression(expression);
                view.SetTxtExpressionNameErrorProvider( WinFormGui.Resources.Strings.ColumnAlreadyExists);
                error = true;
            } 

            return error;
        }

        /// <summary>
        /// Snapshots the current working expressions into new options, switches to extraction mode
        /// and starts data preparation again through PrepareDataMain.
        /// </summary>
        public void ApplyExpression2()
        {
            options = new DataExtractionOptions { WorkingExpressions = view.WorkingExpressions };
            clicked = true;
            PrepareDataMain();
        }


        /// <summary>
        /// Needs selectedExpression to be set. Only an explicit Yes goes on; No returns false and
        /// Cancel returns null, and both leave the expression in place.
        /// </summary>
        public  void DeleteExpression()
        {
            bool? shouldIContinue = view.ShowShowMessageBoxYesNoCancel(
                string.Format(CultureInfo.InvariantCulture, WinFormGui.Resources.Strings.ConfirmExpressionDeletion, selectedExpression.Name),
                 WinFormGui.Resources.Strings.MessageTitleWarning);
            if (shouldIContinue != true)
            {
                return;
            }

            view.ClearXPathErrorProvider();

            view.DeleteExpression(selectedExpression);
            // Raising ColumnRemoved marks the set dirty through the handler hooked in the
            // constructor.
            OnColumnRemoved(EventArgs.Empty);
        }


        protected override void PrepareData()
        {
            view.EnableControlsPrepareData(false);

            if (crawlSession != null && !clicked)
            {
                // Pages are read from the database only before the first extraction; after that,
                // runs reuse this list.
                var sessionData = LoadSessionPagesFromDB(crawlSession);
                pagesList = sessionData.EditionFilteredPagesList;
                totItems = pagesList.Count;
                totHttpRequests = sessionData.TotHttpRequests;
            }

            if (clicked)
            {
                dataExtractor = new DataExtractor();
                dataExtractor.Options = options;

                // Removing before adding leaves exactly one subscription; on a fresh extractor the
                // removal does nothing.
                dataExtractor.PercentageChanged -= Processing_PercentageChanged;
                dataExtractor.PercentageChanged += Processing_PercentageChanged;

                // Progress now comes from the extractor's events, and the run can be stopped while
                // it lasts.
                UseComputedProcessingEvents = true;
                CanStopProcessing = true;

                try
                {
                    OnDataProcessing(EventArgs.Empty);
                    dataExtractor.Compute(pagesList);
                }
                catch (Exception exc)
                {
                    // Any failure is wrapped with the session's base URI and page count, so the
                    // report shows which crawl failed.
                    throw new ComputeReportException(exc)
                    {
                        BaseUri = crawlSession.BaseUri,
                        TotPages = totItems
                    };
                }
                finally
                {
                    // Runs on success and failure alike, so the processed event always follows the
                    // processing event.
                    OnDataProcessed(EventArgs.Empty);
                }
            }

            if (!clicked)
            {
                // A null here means the stored sets could not be read as a list. The user is told
                // once, and later save and delete calls check for null.
                view.ExpressionSets = ExpressionsSetsHelper.GetExpressionsSets() as IList;
                if (view.ExpressionSets == null)
                {
                    string message = WinFormGui.Resources.Strings.MessageBodyIncompatibleDataExtractionVersion + Environment.NewLine
                        + Environment.NewLine
                        + WinFormGui.Resources.Strings.MessageBodyIncompatiblePrjUpdFailed;

                    view.ShowMessageBoxError(message, WinFormGui.Resources.Strings.MessageTitleSorry);
                }

                selectedExpressionSet = null;

            }

            // The base preparation runs before controls are enabled again.
            base.PrepareData();
            view.EnableControlsPrepareData(true);
        }

        public void Abort()
        {
            if (dataExtractor != null)
            {
                dataExtractor.Abort();
            }
        }


        protected override void LoadUIOnDataReady()
        {
            // A disposed form or an aborted run leaves nothing to bind.
            if (view == null || view.IsFormDisposed)
            {
                return;
            }

            if (view.Aborted)
            {
                return;
            }

            if (clicked && dataExtractor != null)
            {
                // The export name comes from the selected set's name, or from the form title when
                // no set is selected.
                var exportContext = new ExportContext { ReportName = this.CalculateExportName(selectedExpressionSet != null ? selectedExpressionSet.Name : view.FormText, crawlSession) };

                view.SortableBind(dataExtractor.Result, exportContext);
            }

            if (!clicked)
            {
                string filterText = null;

                // Counts are reported only after the initial load; FilterText is always null here.
                OnCountsComputed(new CrawlCountsEventArgs
                {
                    Items = totItems,
                    Requests = totHttpRequests,
                    Pages = crawlSession.FetchedUrls,
                    FilterText = filterText
                });
            }


            // After the initial load, the view shows the current set and expression and the
            // buttons are recomputed.
            if (!clicked)
            {
                view.BindExpressionSetToUI(selectedExpressionSet);

                view.EnableDisableMainButtons();

                view.BindExpressionToUI(selectedExpression);
                EnableDisableControls();
            }

            base.LoadUIOnDataReady();
        }

        /// <summary>
        /// Picks the first free name, adds the expression to the view and as a grid column, selects
        /// it, and raises ColumnAdded, which marks the set dirty.
        /// </summary>
        public void NewButton()
        {
            string newName = expressionNameChooser.CalculateANewName(view.WorkingExpressions);

            Expression expression = new Expression { Name = newName };
            view.AddExpression(expression, true);
            view.AddColumn(newName, expression);

            SetSelectedExpression(expression);
            OnColumnAdded(EventArgs.Empty);
        }



        /// <summary>
        /// Only the selected expression is subscribed, so only its renames reach the view.
        /// </summary>
        void expression_NameChanged(object sender, EventArgs e)
        {
            var expression = sender as Expression;
            if (expression != null)
            {
                view.AlignUIData(expression);
            }
        }


        /// <summary>
        /// Reselecting the same non-null expression does nothing. Passing null always runs, so
        /// clearing the selection still rebinds the UI and resets the buttons.
        /// </summary>
        public void SetSelectedExpression(Expression expression, bool updateView = true)
        {
            if (selectedExpression == expression && expression != null)
            {
                return;
            }

            if (selectedExpression != null)
            {
                // Moving the NameChanged subscription from the old expression to the new one keeps
                // at most one expression hooked.
                selectedExpression.NameChanged -= expression_NameChanged;
            }

            selectedExpression = expression;
            // EnableDisableControls below recomputes this from edition permission when an
            // expression is selected.
            view.DeleteButtonEnabled = expression != null;

            if (selectedExpression != null)
            {
                selectedExpression.NameChanged += expression_NameChanged;
            }

            view.BindExpressionToUI(selectedExpression);
            EnableDisableControls();

            // With updateView false, the selection in the view is left as it is.
            if (updateView)
            {
                view.SelectExpression(expression);
            }
        }

        /// <summary>
        /// Reads the row's "Url" through GetProperty, so both dynamic and plain row objects work.
        /// </summary>
        public void BrowseUrl(IntPtr handle)
        {
            var item = view.GetSelectedItem();
            if (item == null)
            {
                return;
            }

            BrowserLauncher.Start((string)GetProperty(item, "Url"), handle);
        }



        /// <summary>
        /// Reads the row's "___Snippets" dictionary. A column with no snippet does nothing;
        /// otherwise the snippet's position goes to the given delegate.
        /// </summary>
        public void OnShowInSomewhere(OnShowInDelegate onShowInDelegate, DataGridViewSnippetsRow item, string colName)
        {
            string snippetDictionaryKey = "___Snippets";

            var snippets = (Dictionary<string, SnippetDescriptor>)GetProperty(item, snippetDictionaryKey);

            if (!snippets.ContainsKey(colName))
            {
                return;
            }

            var codeCoord = CodeCoord.GetCodeCoord(snippets[colName]);
            onShowInDelegate(new ItemEventArgs<CodeCoord> (codeCoord));
        }

        public event EventHandler<ItemEventArgs<CodeCoord> >ShowInCode;
        public virtual void OnShowInCode(ItemEventArgs<CodeCoord> e)
        {
            var handler = ShowInCode;
            if (handler != null) handler(this, e);
        }

        public event EventHandler<ItemEventArgs<CodeCoord> >ShowInDom;
        public virtual void OnShowInDom(ItemEventArgs<CodeCoord> e)
        {
            var handler = ShowInDom;
            if (handler != null) handler(this, e);
        }

        /// <summary>
        /// Reads a named member from a dynamic object or from a normal one. For an
        /// IDynamicMetaObjectProvider it binds with the C# runtime binder, then compiles and
        /// invokes a lambda on every call. For other objects it uses reflection on public instance
        /// properties. For a non-dynamic object without that property, Type.GetProperty returns
        /// null and the GetValue call throws NullReferenceException.
        /// </summary>
        public static object GetProperty(object o, string member)
        {
            if (o == null) throw new ArgumentNullException("o");
            if (member == null) throw new ArgumentNullException("member");
            var type = o.GetType();
            var obj = o as IDynamicMetaObjectProvider;
            if (obj != null)
            {
                // The meta object is bound to this parameter, and the compiled lambda takes the
                // object itself as its one argument.
                var param = System.Linq.Expressions.Expression.Parameter(typeof(object));
                var mobj = obj.GetMetaObject(param);
                var binder = (GetMemberBinder)Microsoft.CSharp.RuntimeBinder.Binder.GetMember(CSharpBinderFlags.None, member, type, new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) });
                var ret = mobj.BindGetMember(binder);
                // A binder's expression may jump to CallSiteBinder.UpdateLabel, which is normally
                // defined by a call site. Declaring the label in the block lets the lambda compile
                // outside a call site.
                var final = System.Linq.Expressions.Expression.Block(System.Linq.Expressions.Expression.Label(CallSiteBinder.UpdateLabel), ret.Expression);
                var lambda = System.Linq.Expressions.Expression.Lambda(final, param);
                var del = lambda.Compile();
                return del.DynamicInvoke(o);
            }
            else
            {
                // Non-dynamic path: a public instance property with exactly this name.
                return o.GetType().GetProperty(member, BindingFlags.Instance | BindingFlags.Public).GetValue(o, null);
            }
        }

        /// <summary>
        /// Returns null when no grid row is selected; otherwise returns the row's page.
        /// </summary>
        public CrawledPage GetSelectedPage()
        {
            var item = view.GetSelectedItem();
            if (item == null)
            {
                return null;
            }
            return item.GetPage();
        }
        /// <summary>
        /// Tells listeners which page the current row belongs to; rows with no selected item raise
        /// nothing.
        /// </summary>
        public void CellEnter()
        {
            CrawledPage page = GetSelectedPage();
            if (page == null)
            {
                return;
            }
            OnPageNodeSelected(new CrawledPageEventArgs(page, null));

        }

        public event EventHandler<CrawledPageEventArgs> PageNodeSelected;
        protected void OnPageNodeSelected(CrawledPageEventArgs e)
        {
            var handler = PageNodeSelected;
            if (handler != null) handler(this, e);
        }


        public void SelectNode(CrawledPage page)
        {

        }

        public void SelectNode(Uri uri)
        {

        }

        public CrawlingSession CrawlSession
        {
            get
            {
                return this.crawlSession;
            }
        }

        /// <summary>
        /// This tab only views stored session data, so there is no crawler to return.
        /// </summary>
        public BrameVel.Spider.ISiteCrawler Crawler
        {
            get
            {
                return null;
            }
        }

        #region ICrawlSessionViewer Members



        /// <summary>
        /// The explicit interface members forward to the public properties above.
        /// </summary>
        CrawlingSession ICrawlSessionViewer.CrawlSession
        {
            get { return CrawlSession; }
        }

        BrameVel.Spider.ISiteCrawler ICrawlSessionViewer.Crawler
        {
            get { return Crawler; }
        }

        #endregion




        public event EventHandler<ItemEventArgs<CrawlingSession >>  SessionChanged;



        public event EventHandler<CrawlCountsEventArgs> CountsComputed;
        protected void OnCountsComputed(CrawlCountsEventArgs e)
        {
            // The handler is copied first so that an unsubscribe between the check and the call
            // cannot leave it null.
            var handler = CountsComputed;
            // Subscribers are invoked synchronously on the calling thread.
            if (handler != null) handler(this, e);
        }




        /// <summary>
        /// Starts a new, unsaved set with a free name and one fresh expression. NewButton already
        /// marks it dirty through ColumnAdded, and SetDirty(true) makes sure of it.
        /// </summary>
        public void NewColumnsSet()
        {
            string newName = expressionSetNameChooser.CalculateANewName();
            ExpressionsSet expressionsSet = new ExpressionsSet { Name = newName };
            view.SetSelectedExpressionsSet(expressionsSet);
            view.ClearResults();
            NewButton();
            SetDirty(true);
        }

        /// <summary>
        /// Copies an existing set under a new name, with new expression names. Setting the
        /// selection to null first drops the old columns before the clones are added.
        /// </summary>
        public void NewFromExisting()
        {
            if (view.ExpressionSets == null || view.ExpressionSets.Count == 0)
            {
                view.ShowMessageBoxWarning( WinFormGui.Resources.Strings.NoExpressionSets, WinFormGui.Resources.Strings.MessageTitleWarning);
                return;
            }

            ExpressionsSet expressionsSet;
            int expressionsSetIndex;
            bool gotIt = view.ShowExpressionPicker(out expressionsSet, out expressionsSetIndex);
            if (!gotIt)
            {
                return;
            }

            view.SetSelectedExpressionsSet(null);
            var copy = CloneExpressionSet(expressionsSet);


            // View events are suspended while the copy is put in place and results are cleared,
            // then turned back on.
            view.ProcessEvents = false;
            view.SetSelectedExpressionsSet(copy);
            view.ClearResults();
            view.ProcessEvents = true;
            SetDirty(true);
        }


        /// <summary>
        /// Copies Action, FirstOnly and Value, but not the names. Each clone is named by
        /// CalculateANewName against the view's working expressions at that moment, then added to
        /// the view and the grid. Each clone raises ColumnAdded, which marks the set dirty.
        /// </summary>
        public ExpressionsSet CloneExpressionSet(ExpressionsSet toBeCloned)
        {
            var expSetClone = new ExpressionsSet { Name = expressionSetNameChooser.CalculateANewName(), Expressions = new List<Expression>() };

            Expression clonedExpression = null;
            foreach (var expression in toBeCloned.Expressions)
            {
                clonedExpression = CloneExpression(expSetClone, expression);
                expSetClone.Expressions.Add(clonedExpression);

                view.AddExpression(clonedExpression, false);
                view.AddColumn(clonedExpression.Name, clonedExpression);
                OnColumnAdded(EventArgs.Empty);
            }

            return expSetClone;
        }

        private Expression CloneExpression(ExpressionsSet expressionsSet, Expression toBeCloned)
        {
            string newName = expressionNameChooser.CalculateANewName(view.WorkingExpressions);
            Expression expression = new Expression { Action = toBeCloned.Action, FirstOnly = toBeCloned.FirstOnly, Name = newName, Value = toBeCloned.Value };
            return expression;
        }

        /// <summary>
        /// Removes the grid column of every current expression, replaces the working list with a
        /// new one and clears the selected expression.
        /// </summary>
        public void ClearOldExpressions()
        {
            for (int i = 0; i < view.ExpressionsCount; i++)
            {
                var expression = view.GetExpression(i);
                view.RemoveColumn(expression);
            }


            view.CreateWorkingExpressions();

            selectedExpression = null;
        }

        /// <summary>
        /// Loads a stored set as the clean current set. Picking the set that is already loaded,
        /// matched by index, does nothing.
        /// </summary>
        public void LoadColumnsSet()
        {
            if (view.ExpressionSets == null || view.ExpressionSets.Count == 0)
            {
                view.ShowMessageBoxWarning( WinFormGui.Resources.Strings.NoExpressionSets, WinFormGui.Resources.Strings.MessageTitleWarning);
                return;
            }


            ExpressionsSet expressionsSet = null;
            int expressionsSetIndex = -1;
            bool gotIt = view.ShowExpressionPicker(out expressionsSet, out expressionsSetIndex);
            if (!gotIt)
            {
                return;
            }

            if (selectedExpressionSetIndex == expressionsSetIndex)
            {
                return;
            }

            view.ProcessEvents = false;
            view.SetSelectedExpressionsSet(expressionsSet, expressionsSetIndex);
            view.ClearResults();
            view.ProcessEvents = true;

            SetDirty(false);
        }

        public void SaveColumnsSet()
        {
            // There is nothing to save until a set is selected.
            if (selectedExpressionSet == null)
            {
                return;
            }

            view.ValidateForm();

            if (string.IsNullOrWhiteSpace( selectedExpressionSet.Name))
            {
                view.SetTxtSetNameErrorProvider( WinFormGui.Resources.Strings.MessageEmptyNameNotAllowed);
                return;
            }

            // Stored sets that could not be read (see PrepareData) leave nowhere to store this one.
            if (view.ExpressionSets == null)
            {
                view.ShowMessageBoxError(WinFormGui.Resources.Strings.MessageBodyIncompatibleDataExtractionVersion, WinFormGui.Resources.Strings.MessageTitleSorry);
                return;
            }

            // Names are compared exactly, excluding the set itself. Another stored set named "Set
            // 1" blocks saving this one as "Set 1".
            var other = ((IList<ExpressionsSet>)view.ExpressionSets).Where(
                  x => x != selectedExpressionSet && x.Name == selectedExpressionSet.Name).FirstOrDefault();
            if (other != null)
            {
                string error = string.Format(CultureInfo.CurrentCulture,  WinFormGui.Resources.Strings.MessageDataExtractionSetNameAlreadyExists, selectedExpressionSet.Name);
                view.SetTxtSetNameErrorProvider(error);
                return;
            }

            view.ValidateForm();



            if (selectedExpressionSetIndex > -1)
            {
                // editing existing set
                ((IExpressionsSetCollection<ExpressionsSet>)view.ExpressionSets).SetItem(selectedExpressionSetIndex, selectedExpressionSet);
            }
            else
            {
                // saving a new set
                ((IExpressionsSetCollection<ExpressionsSet>)view.ExpressionSets).InsertItem(view.ExpressionSets.Count, selectedExpressionSet);
                // The set was inserted at the end: with 3 stored sets it goes in at index 3, and
                // that becomes the selected index.
                selectedExpressionSetIndex = view.ExpressionSets.Count - 1;
            }


            SetDirty(false);
        }


        /// <summary>
        /// For a stored set, the saved version is restored in place of the edits. For a new set, or
        /// when nothing comes back, the selection is simply cleared. Either way, the results are
        /// emptied and the set is clean.
        /// </summary>
        public void DiscardColumnsSet()
        {

            ExpressionsSet expressionsSet = null;
            if (selectedExpressionSetIndex > -1 && selectedExpressionSet != null)
            {
                // editing existing set
                expressionsSet = ExpressionsSetsHelper.GetExpressionsSets().RestoreItem( selectedExpressionSetIndex, selectedExpressionSet);
            }

            if (expressionsSet != null)
            {
                view.SetSelectedExpressionsSet(expressionsSet, selectedExpressionSetIndex);
            }
            else
            {
                view.SetSelectedExpressionsSet(null);
                SetSelectedExpression(null);
            }

            view.ClearResults();

            SetDirty(false);
        }


        /// <summary>
        /// Needs selectedExpressionSet to be set, because its name is used in the prompt.
        /// </summary>
        public void DeleteColumnsSet()
        {
            bool gotIt = view.ShowShowMessageBoxConfirm(
                   string.Format(CultureInfo.InvariantCulture, WinFormGui.Resources.Strings.ConfirmExpressionSetDeletion, selectedExpressionSet.Name),
                   WinFormGui.Resources.Strings.MessageTitleWarning);
            if (!gotIt)
            {
                return;
            }


            // With no stored sets read, the set was never stored, so it is only cleared.
            if (view.ExpressionSets != null)
            {
                ((IExpressionsSetCollection<ExpressionsSet>)view.ExpressionSets).RemoveItem(selectedExpressionSet);
            }

            view.SetSelectedExpressionsSet(null);
            SetSelectedExpression(null);
            view.ClearResults();
            SetDirty(false);

        }



        void DataExtractionForm_ColumnAdded(object sender, EventArgs e)
        {
            SetDirty(true);
        }

        void DataExtractionForm_ColumnRemoved(object sender, EventArgs e)
        {
            SetDirty(true);
        }

        /// <summary>
        /// Does nothing when the state is unchanged, so the buttons and the title update once per
        /// change.
        /// </summary>
        public void SetDirty(bool isDirty)
        {
            if (this.isDirty == isDirty)
            {
                return;
            }

            this.isDirty = isDirty;

            view.EnableDisableMainButtons();

            if (this.isDirty)
            {
                // The prefix is added only if it is not already there, so repeated changes never
                // stack "* * ".
                if (!view.FormText.StartsWith(dirtyTag, StringComparison.InvariantCultureIgnoreCase))
                {
                    view.FormText = dirtyTag + view.FormText;
                }
            }
            else
            {
                if (view.FormText.StartsWith(dirtyTag, StringComparison.InvariantCultureIgnoreCase))
                {
                    view.FormText = view.FormText.Replace(dirtyTag, string.Empty);
                }
            }
        }

        /// <summary>
        /// Replaces the current set. Old columns are removed before the new list and columns are
        /// built. The first expression is assigned directly, without SetSelectedExpression, so it
        /// gets no NameChanged subscription and the view is not asked to select it.
        /// </summary>
        public void SetSelectedExpressionsSetInt(ExpressionsSet expressionsSet, int expressionsSetIndex = -1)
        {
            ClearOldExpressions();

            selectedExpressionSet = expressionsSet;
            selectedExpressionSetIndex = expressionsSetIndex;

            var list = expressionsSet != null ? view.CreateExpressionList(expressionsSet.Expressions) : view.CreateExpressionList(null);


            view.SetExpressionsDataSource(list);

            if (list != null && list.Count > 0)
            {
                selectedExpression = view.GetExpression(0);
            }


            if (expressionsSet != null)
            {
                foreach (var expression in expressionsSet.Expressions)
                {
                    view.AddColumn(expression.Name, expression);
                }
            }


            view.BindExpressionSetToUI(selectedExpressionSet);
            view.EnableDisableMainButtons();
        }

        public event EventHandler ColumnAdded;
        public void OnColumnAdded(EventArgs e)
        {
            var handler = ColumnAdded;
            if (handler != null) handler(this, e);
        }

        public event EventHandler ColumnRemoved;
        public void OnColumnRemoved(EventArgs e)
        {
            var handler = ColumnRemoved;
            if (handler != null) handler(this, e);
        }


        #region IRunnable Members

        /// <summary>
        /// Unsaved changes always block closing without a prompt; otherwise the grid controller
        /// decides.
        /// </summary>
        public bool CanClose
        {
            get
            {
                if (isDirty)
                {
                    return false;
                }


                return view.GetDataGridViewExController().CanClose;
            }
        }

        /// <summary>
        /// Prompts only when the set is dirty and the edition can save custom filters. Cancel
        /// (null) keeps the tab open, No discards and closes, and Yes saves. After Yes, the tab
        /// closes only if the save cleared the dirty flag, which a failed name check does not do.
        /// </summary>
        public bool AfterUserInteractionCanIBeClosed()
        {
            if (isDirty && editionMediator.CanSaveCustomFilters)
            {
                bool? gotIt = view.ShowShowMessageBoxYesNoCancel( WinFormGui.Resources.Strings.UnsavedChangesContinue,  WinFormGui.Resources.Strings.MessageTitleWarning);
                if (gotIt == null)
                {
                    return false;
                }

                if (gotIt != true)
                {
                    DiscardColumnsSet();
                    return true;
                }

                SaveColumnsSet();
                return !isDirty;
            }

            // Without unsaved changes, the grid controller decides, and is asked through its own
            // prompt only if it cannot close at once.
            return view.GetDataGridViewExController().CanClose || view.GetDataGridViewExController().AfterUserInteractionCanIBeClosed();
        }

        #endregion

        /// <summary>
        /// Anything that is not a snippets row is never eligible; rows are judged by their page.
        /// </summary>
        public bool EligibleForMozscapeData(object item)
        {
            var dgItem = item as DataGridViewSnippetsRow;
            if (dgItem == null) return false;


            return ViewTabularFormController.IsEligibleForMozscapeData(dgItem.GetPage());
        }


        /// <summary>
        /// Tries "&lt;ExpressionTag&gt; 1", "&lt;ExpressionTag&gt; 2", and so on, and returns the
        /// first name no expression has, using a case-sensitive invariant comparison. With names 1
        /// and 3 taken, it returns 2. Every item must be an Expression, or Cast throws.
        /// </summary>
        public class ExpressionNameChooser
        {
            public string CalculateANewName(IEnumerable expressions)
            {
                int i = 0;
                string candidate = null;
                bool mustContinue = true;

                do
                {
                    candidate = WinFormGui.Resources.Strings.ExpressionTag + " " + ++i;
                    mustContinue = expressions.Cast<Expression>().Where(cf => string.Compare(cf.Name, candidate,
                          StringComparison.InvariantCulture) == 0).Count() > 0;
                }
                while (mustContinue);
                return candidate;
            }
        }

        /// <summary>
        /// Same numbering against the stored sets, which are reloaded on each try. If they cannot
        /// be read as a collection, "&lt;ExpressionSetTag&gt; 1" is returned at once.
        /// </summary>
        private class ExpressionSetNameChooser
        {
            public string CalculateANewName()
            {
                int i = 0;
                string candidate = null;
                bool mustContinue = true;
                do
                {
                    candidate = WinFormGui.Resources.Strings.ExpressionSetTag + " " + ++i;
                    var sets = ExpressionsSetsHelper.GetExpressionsSets() as ICollection<ExpressionsSet>;
                    if (sets == null)
                    {
                        break;
                    }

                    mustContinue = sets.Where(es => es != null && string.Compare(es.Name, candidate,
                          StringComparison.InvariantCulture) == 0).Count() > 0;
                }
                while (mustContinue);
                return candidate;
            }
        }
    }
}
