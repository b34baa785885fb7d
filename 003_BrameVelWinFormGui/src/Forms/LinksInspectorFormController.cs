/*
 * Drives a links-inspection tab over one crawl session. SetStartingData stores the session and any
 * saved match options, and PrepareData loads the session's pages from the database. PrepareData
 * then runs a fresh LinkFinder over those pages when the user has pressed Compute or options came
 * with the start data. LoadUIOnDataReady pushes the results into the filtered link grid, the
 * matching and non-matching page lists and the pie charts configured in the constructor. The
 * clicked and autoStart flags decide whether pages are reloaded and whether the finder runs.
 * Events from the four suggestion trees are re-raised through this controller's own ShowInCode and
 * ShowInDom events.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using BrameVel.BL;
using BrameVel.BL.Links;
using BrameVel.Spider;
using BrameVel.Spider.DB.Entities;
using BrameVel.Spider.Events;
using BrameVel.Spider.Links;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Controls.DataGridViewExStuff;
using BrameVel.WinFormGui.FrameworkForms;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Resources;
using Commands = BrameVel.WinFormGui.ObjectModel.Commands;

namespace BrameVel.WinFormGui.Forms
{
    public class LinksInspectorFormController : TabFormController, IController, ICloseController, IRunnable, IPageNodeSelector, ICrawlSessionViewer, IPageDomFeeder, IPageHtmlFeeder, IShowInCodeSource, IShowInDomSource, IPageLinksFeeder, IPageSingleSerpPreviewFeeder, IExportable
    {
        #region embedded types

        /// <summary>
        /// The last four members are aliases that share values with the first four, so RootDomain
        /// equals LinksByRootDomain and both names select the same tab.
        /// </summary>
        public enum EnumLinkInspectorTabs
        {
            LinksByRootDomain,
            LinksByHostName,
            LinksByAnchorText,
            LinksByLinkType,
            RootDomain = LinksByRootDomain,
            HostName = LinksByHostName,
            AnchorText = LinksByAnchorText,
            LinkType = LinksByLinkType
        }

        #endregion

        #region Fields

        /// <summary>
        /// Set to null by CloseForm, so handlers that can run after closing check it before use.
        /// </summary>
        private ILinksInspectorFormView view;
        /// <summary>
        /// Assigned by SetStartingData or the CrawlSession setter; PrepareData loads pages only
        /// when it is non-null.
        /// </summary>
        private CrawlingSession crawlSession = null;
        private LinkFinder linkFinder;
        /// <summary>
        /// Loaded once from the database; after a Compute click, PrepareData reuses this list
        /// instead of reloading it.
        /// </summary>
        private ICollection<CrawledPage> pagesList = null;
        /// <summary>
        /// Page count from the last load; reported through CountsComputed and attached to
        /// ComputeReportException.
        /// </summary>
        private int totItems;
        private int totHttpRequests;
        /// <summary>
        /// Becomes true in Compute. From then on, PrepareData skips the database reload and
        /// LoadUIOnDataReady skips the counts event and the focus reset.
        /// </summary>
        private bool clicked = false;
        /// <summary>
        /// Comes either from the start data or from Compute, and is handed to every new LinkFinder.
        /// </summary>
        private LinkFinderParams options;
        /// <summary>
        /// Set when the start data carries options, so the first PrepareData runs the finder
        /// without a click.
        /// </summary>
        private bool autoStart;
        private SuggestionTreeLinksController suggTreeLinksByRootDomain;
        private SuggestionTreeLinksController suggTreeLinksByHostName;
        private SuggestionTreeLinksController suggTreeLinksByAnchorText;
        private SuggestionTreeLinksController suggTreeLinksByLinkType;
        private SuggestionGridPController suggGridNonMatchingPages;
        private SuggestionGridPController suggGridMatchingPages;
        /// <summary>
        /// The constructor replaces this list before filling it, so this initial instance is
        /// discarded.
        /// </summary>
        private List<RepDescrLinks<EnumLinkInspectorTabs>> reports = new List<RepDescrLinks<EnumLinkInspectorTabs>>();

        /// <summary>
        /// Only used to answer the close checks of IRunnable.
        /// </summary>
        private DataGridViewExController grid;
		#endregion

		/// <summary>
		/// PrepareData replaces this with a new instance on each run, so a reference read earlier
		/// can go stale.
		/// </summary>
		public LinkFinder LinkFinder
		{
			get { return this.linkFinder; }
			set { this.linkFinder = value; }
		}

        public List<RepDescrLinks<EnumLinkInspectorTabs>> Reports
        {
            get { return reports; }
        }

		public bool Clicked { get { return this.clicked; } }

        /// <summary>
        /// Wires the view to this controller and takes the sub-controllers from the view. It then
        /// builds the pie chart and report descriptors and subscribes to the trees' show-in events.
        /// It must run before SetStartingData, which relies on the view being bound.
        /// </summary>
        public LinksInspectorFormController(ILinksInspectorFormView view) : base(view)
		{
			this.view = view;
			this.view.Controller = this;

            suggTreeLinksByRootDomain = view.GetSuggTreeLinksByRootDomain().ItsController;
            suggTreeLinksByHostName = view.GetSuggTreeLinksByHostName().ItsController;
            suggTreeLinksByAnchorText = view.GetSuggTreeLinksByAnchorText().ItsController;
            suggTreeLinksByLinkType = view.GetSuggTreeLinksByLinkType().ItsController;
            suggGridNonMatchingPages = view.GetSuggGridNonMatchingPages().ItsController;
            suggGridMatchingPages = view.GetSuggGridMatchingPages().ItsController;
            grid = view.GetDataGridViewExView().Controller;

            CanStopProcessing = true;
            // Stop requests reach the finder only once a run has created it; before the first run
            // they do nothing.
            ProcessingStopped += delegate
            {
                if (linkFinder != null)
                {
                    linkFinder.StopProcessing();
                }
            };

            // prepare parameters
            var piePrmTotByRootDomain = new PieChartParametersLinks<string>()
            {
                TitleFunc = () => Strings.LinksInspector_LinksByRootDomain,
                BreakDownFunc = x => x.DistributionByRootDomain
            };
            // Each PieChartParametersLinks pairs a title with a selector that picks one
            // distribution from the finder's results.
            var piePrmTotByHostName = new PieChartParametersLinks<string>()
            {
                TitleFunc = () => Strings.LinksInspector_LinksByHostName,
                BreakDownFunc = x => x.DistributionByHostName
            };
            // This is the only chart given an EmptyLabelFunc, which reuses the no-anchor-text
            // string.
            var piePrmTotByAnchorText = new PieChartParametersLinks<string>()
            {
                TitleFunc = () => Strings.LinksInspector_LinksByAnchorText,
                EmptyLabelFunc = () => Strings.LinksInspector_NoAnchorText,
                BreakDownFunc = x => x.DistributionByAnchorText
            };
            // Follow and no-follow keys are booleans with no LabelFunc, unlike the can-pass-PR
            // chart below, which maps them to Yes and No.
            var piePrmTotByFollowNoFollow = new PieChartParametersLinks<bool>()
            {
                TitleFunc = () => Strings.LinksInspector_LinksByFollowNoFollow,
                BreakDownFunc = x => x.DistributionByFollowNoFollow
            };
            var piePrmTotByCanPassPR = new PieChartParametersLinks<bool>()
            {
                TitleFunc = () => Strings.LinksInspector_LinksByCanPassPR,
                BreakDownFunc = x => x.DistributionByCanPassPR,
                LabelFunc = x => x ? Strings.Yes : Strings.No
            };
            // Link-type keys arrive as strings and are turned back into EnumLinkType by
            // LocalizeLinkType before display.
            var piePrmTotByLinkType = new PieChartParametersLinks<string>()
            {
                TitleFunc = () => Strings.LinksInspector_LinksByLinkType,
                BreakDownFunc = x => x.DistributionByLinkType,
                LabelFunc = x => this.LocalizeLinkType(x)
            };

            // The same parameter instances are also stored on the report descriptors below, so the
            // view and the reports share one configuration per chart.
            view.SetPieRootDomainParameters(piePrmTotByRootDomain);
            view.SetPieHostNameParameters(piePrmTotByHostName);
            view.SetPieAnchorTextParameters(piePrmTotByAnchorText);
            view.SetPieFollowNoFollowParameters(piePrmTotByFollowNoFollow);
            view.SetPieCanPassPRParameters(piePrmTotByCanPassPR);
            view.SetPieLinkTypeParameters(piePrmTotByLinkType);

			// The descriptors are added in enum order, one per tab, and all share one delegate
			// that looks up tab wrappers from the view.
			this.reports = new List<RepDescrLinks<EnumLinkInspectorTabs>>();
			var func = new Func<EnumLinkInspectorTabs, ITabPageAdapter>(this.view.GetTabWrapper);
            // IsTabSelected is called here and its result is stored, rather than the call being
            // deferred.
            this.reports.Add(new RepDescrLinks<EnumLinkInspectorTabs>(EnumLinkInspectorTabs.LinksByRootDomain, func)
                {
                    IsTabSelectedFunc = view.IsTabSelected(EnumLinkInspectorTabs.LinksByRootDomain),
                    SuggTree = view.GetSuggTreeLinksByRootDomain(),
                    DupValueNameFunc = () => Strings.LinksInspector_RootDomain,
                    PieChartParams = piePrmTotByRootDomain
                });
            this.reports.Add(new RepDescrLinks<EnumLinkInspectorTabs>(EnumLinkInspectorTabs.LinksByHostName, func)
                {
                    IsTabSelectedFunc = view.IsTabSelected(EnumLinkInspectorTabs.LinksByHostName),
                    SuggTree = view.GetSuggTreeLinksByHostName(),
                    DupValueNameFunc = () => Strings.LinksInspector_HostName,
                    PieChartParams = piePrmTotByHostName
                });
            // Only the anchor-text report also sets EmptyTextFunc, matching the extra empty label
            // on its pie chart.
            this.reports.Add(new RepDescrLinks<EnumLinkInspectorTabs>(EnumLinkInspectorTabs.LinksByAnchorText, func)
                {
                    IsTabSelectedFunc = view.IsTabSelected(EnumLinkInspectorTabs.LinksByAnchorText),
                    SuggTree = view.GetSuggTreeLinksByAnchorText(),
                    DupValueNameFunc = () => Strings.LinksInspector_AnchorText,
                    PieChartParams = piePrmTotByAnchorText,
                    EmptyTextFunc = () => Strings.LinksInspector_NoAnchorText
                });
            this.reports.Add(new RepDescrLinks<EnumLinkInspectorTabs>(EnumLinkInspectorTabs.LinksByLinkType, func)
                {
                    IsTabSelectedFunc = view.IsTabSelected(EnumLinkInspectorTabs.LinksByLinkType),
                    SuggTree = view.GetSuggTreeLinksByLinkType(),
                    DupValueNameFunc = () => Strings.LinksInspector_LinkType,
                    PieChartParams = piePrmTotByLinkType
                });
            // Runs after all four descriptors are added, so DoPlumbing receives the complete list.
            RepDescrLinks<EnumLinkInspectorTabs>.DoPlumbing(this.reports);

			// Show-in requests from any of the four trees go to the same two handlers, which
			// re-raise them to this controller's subscribers.
			this.suggTreeLinksByRootDomain.ShowInCode += OnShowInCode;
			this.suggTreeLinksByHostName.ShowInCode += OnShowInCode;
			this.suggTreeLinksByAnchorText.ShowInCode += OnShowInCode;
			this.suggTreeLinksByLinkType.ShowInCode += OnShowInCode;

			this.suggTreeLinksByRootDomain.ShowInDom += OnShowInDom;
			this.suggTreeLinksByHostName.ShowInDom += OnShowInDom;
			this.suggTreeLinksByAnchorText.ShowInDom += OnShowInDom;
			this.suggTreeLinksByLinkType.ShowInDom += OnShowInDom;

		}

		/// <summary>
		/// Parses the chart key case-insensitively; a string that is not an EnumLinkType name makes
		/// Enum.Parse throw ArgumentException.
		/// </summary>
		private string LocalizeLinkType(string x)
		{
			var linkType = (EnumLinkType) Enum.Parse(typeof (EnumLinkType), x, true);
			return LinkDescriptor.LocalizeLinkType(linkType);
		}

		#region Methods

		/// <summary>
		/// Keeps the URL box's watermark in step with the match type chosen in the combo.
		/// </summary>
		public void ComboUrlMatchType_SelectedIndexChanged()
		{
			var wat = GetUrlToMatchWatermarkText(view.GetSelectedMatchType());
			view.SetUrlToMatchWatermark(wat);
		}

		/// <summary>
		/// The two excluding match types reuse the watermarks of their containing and exact domain
		/// counterparts. Any match type not listed here throws NotImplementedException.
		/// </summary>
		private static string GetUrlToMatchWatermarkText(EnumMatchType matchType)
		{
			switch (matchType)
			{
				case EnumMatchType.ContainingDomain:
					return Strings.LinksInspector_Watermark_EnumMatchType_Domain;
				case EnumMatchType.Domain:
					return Strings.LinksInspector_Watermark_EnumMatchType_DomainExact;
				case EnumMatchType.UrlPartial:
					return Strings.LinksInspector_Watermark_EnumMatchType_UrlPartial;
				case EnumMatchType.UrlExact:
					return Strings.LinksInspector_Watermark_EnumMatchType_UrlExact;
				case EnumMatchType.ExcludingDomain:
					return Strings.LinksInspector_Watermark_EnumMatchType_Domain;
				case EnumMatchType.ExcludinglDomain:
					return Strings.LinksInspector_Watermark_EnumMatchType_DomainExact;
				default:
					throw new NotImplementedException();
			}
		}

        /// <summary>
        /// Depends only on the current edition, not on any state of this controller.
        /// </summary>
        public bool UserCanSeeDetailTabs
        {
            get { return IocContainer.GetEditionMediator().CanUseLinksInspector; }
        }

        /// <summary>
        /// Builds a ShowTeaser command for links inspection with the not-available warning turned
        /// on. The command is passed to the view's InvokeAsync instead of being invoked inline.
        /// </summary>
        public void InvokePromo()
        {
            TeaserCommandOption teaserOption = new TeaserCommandOption
            {
                Command = CommandType.LinksInspection,
                ShowNotAvailableWarning = true
            };
            CommandEventArgs comArgs = new CommandEventArgs(CommandType.ShowTeaser, null, null, StartProjectFormController.StartMode.LoadProject,
                                        null, null, null, -1, null)
            {
                TeaserOptions = teaserOption
            };
            view.InvokeAsync(() => TheApp.Instance.Commands.Invoke(comArgs));
        }

        /// <summary>
        /// Expects a LinkInspectorStartData; any other type fails the cast with
        /// InvalidCastException. The session's BaseUri is preferred for the grid's site property,
        /// with DomainLinkedTo as the fallback. Saved options restore the match type and URL and
        /// set autoStart; without them, DomainLinkedTo only pre-fills the URL box. The base call
        /// comes last, after this controller's state is in place.
        /// </summary>
        public override void SetStartingData(object data)
		{
			var linkInspectorStartData = (LinkInspectorStartData)data;
			this.crawlSession = linkInspectorStartData.Session;

		    if (!String.IsNullOrEmpty(crawlSession.BaseUri))
		    {
		        view.SetGridGwtPreferredSiteProperty(crawlSession.BaseUri); // If for some reason the BaseUri is empty, we ignore it and let a loaded report, if any, determine the value (or whatever else defaults are)
		    }
		    else if (!String.IsNullOrEmpty(crawlSession.DomainLinkedTo))
            {
                view.SetGridGwtPreferredSiteProperty(crawlSession.DomainLinkedTo);
            }

			if (linkInspectorStartData.Options != null)
			{
				var prm = linkInspectorStartData.Options;
				this.options = prm;
				view.PreservePreviousLocalizedPropertyValue(prm.MatchType);
				view.UrlToMatchText = prm.UrlToMatch.ToString();
				view.EnableDisableComputeButton(false); // outside CrawlSession_DataReady, the analysis will be recomputed anyway
				autoStart = true;
			}
            else if (!String.IsNullOrEmpty(crawlSession.DomainLinkedTo))
            {
                view.UrlToMatchText = new Uri(crawlSession.DomainLinkedTo).Host; // Let's set a default value for the URL to match
            }

			base.SetStartingData(data);
		}

		/// <summary>
		/// Runs through the base class's data preparation. Pages are loaded unless this is a re-run
		/// after a click. The finder runs only if the user clicked Compute or the start data
		/// supplied options, and base.PrepareData runs last in every case.
		/// </summary>
		protected override void PrepareData()
		{
			if (crawlSession != null && !clicked)
			{
				var sessData = LoadSessionPagesFromDB(crawlSession);
				pagesList = sessData.EditionFilteredPagesList;
				totItems = pagesList.Count;
				totHttpRequests = sessData.TotHttpRequests;
			}

            if (clicked || autoStart)
            {
                // Any partial progress still showing in the trees is stopped before a new run
                // replaces their data.
                this.suggTreeLinksByRootDomain.StopPartialProgressIfAny();
                this.suggTreeLinksByHostName.StopPartialProgressIfAny();
                this.suggTreeLinksByAnchorText.StopPartialProgressIfAny();
                this.suggTreeLinksByLinkType.StopPartialProgressIfAny();

                // A new finder and a new contents buffer are created for every run, so no results
                // carry over between runs.
                linkFinder = new LinkFinder();
                linkFinder.Options = options;
                linkFinder.PercentageChanged -= this.linkFinder_PercentageChanged;
                linkFinder.PercentageChanged += this.linkFinder_PercentageChanged;
                // Tells the base class that this run reports its own processing events, which are
                // raised explicitly below.
                this.UseComputedProcessingEvents = true;
                try
                {
#pragma warning disable 618
                    OnDataProcessing(EventArgs.Empty);
#pragma warning restore 618
                    var contentsBuffer = new PageContentsBuffer();
                    this.linkFinder.Compute(pagesList, contentsBuffer);
                }
                catch (Exception ex)
                {
                    // Any failure is wrapped with the session's base URI and page count; the
                    // finally block still raises the processed event, so listeners waiting on it
                    // are released.
                    throw new BrameVel.Spider.Exceptions.ComputeReportException(ex){BaseUri=this.crawlSession.BaseUri, TotPages = totItems};
                }
                finally
                {
#pragma warning disable 618
                    OnDataProcessed(EventArgs.Empty);
#pragma warning restore 618
                }
            }

            base.PrepareData();
		}

		/// <summary>
		/// Forwards finder progress to the view, unless the form is gone, and then to the base
		/// class's progress. The local copy keeps a concurrent CloseForm, which nulls the field,
		/// from causing a null dereference between the check and the call.
		/// </summary>
		private void linkFinder_PercentageChanged(object sender, LinkFinderProgressionEventArgs e)
		{
			var currentView = view;
			if (currentView != null && !currentView.IsFormDisposed)
				currentView.linkFinder_PercentageChanged(sender, e);
			Processing_PercentageChanged(sender, e);
		}

		#region Override on standard events.

		/// <summary>
		/// Stops the trees' partial progress; this method does not touch a running finder, unlike
		/// Abort below.
		/// </summary>
		public void OnFormClosing()
		{
            this.suggTreeLinksByRootDomain.StopPartialProgressIfAny();
            this.suggTreeLinksByHostName.StopPartialProgressIfAny();
            this.suggTreeLinksByAnchorText.StopPartialProgressIfAny();
            this.suggTreeLinksByLinkType.StopPartialProgressIfAny();
		}

        /// <summary>
        /// Aborts a finder that has been created and then stops progress in the trees.
        /// </summary>
        public void Abort()
        {
            if (this.linkFinder != null)
            {
                this.linkFinder.Abort();
            }
            this.suggTreeLinksByRootDomain.StopPartialProgressIfAny();
            this.suggTreeLinksByHostName.StopPartialProgressIfAny();
            this.suggTreeLinksByAnchorText.StopPartialProgressIfAny();
            this.suggTreeLinksByLinkType.StopPartialProgressIfAny();
        }

		#endregion

		/// <summary>
		/// Returns early if the form was closed, disposed or aborted. Results are bound only when a
		/// run happened. The counts event and the focus move happen only before the first click, so
		/// later Compute runs leave them untouched.
		/// </summary>
		protected override void LoadUIOnDataReady()
		{
            if (view == null || view.IsFormDisposed || view.FormAborted)
				return;

			if (clicked || autoStart)
			{

				if (linkFinder != null)
				{
				    BindFilteredList();
				    view.SetEmptyGridLabelMessage(Strings.LinksInspectorEmptyResultSet);
                    // A null inspected-page count becomes 0 so the summary items still get a
                    // number.
                    int inspectedPages = linkFinder.InspectedHtmlPages ?? 0;

					// Null page lists from the finder are replaced by empty ones, so the counts
					// below are 0 rather than throwing.
					var nonMatching = (linkFinder.NonMatchingPages != null) ? linkFinder.NonMatchingPages : new List<CrawledPage>();
					var matching = (linkFinder.MatchingPages != null) ? linkFinder.MatchingPages : new List<CrawledPage>();

					// used to convert percentage in alert levels for color in pie chart
					var BinaryResult = EnumAlertLevel.Error;

					// prepare item
					var totNonMatchingItem = view.GetSummaryItemNonMatching(nonMatching.Count, inspectedPages, BinaryResult);
					// Both summary items receive the same fixed Error alert level instead of a
					// level derived from their percentages.
					var totMatchingItem = view.GetSummaryItemMatching(matching.Count, inspectedPages, BinaryResult);

					// Show result on suggestion list
					suggGridNonMatchingPages.SetList(nonMatching, totNonMatchingItem, Strings.LinksInspector_NonMatchingPages, crawlSession, inspectedPages) ;
					suggGridMatchingPages.SetList(matching, totMatchingItem, Strings.LinksInspector_MatchingPages, crawlSession, inspectedPages);

                    // Only the non-matching count is passed to the view together with the finder.
                    view.LoadUIOnDataReady(linkFinder, nonMatching.Count);
                    view.EnableDisableComputeButton(true);
                }

            }

			if (!clicked)
			{
				// Reads crawlSession.FetchedUrls, so this branch needs a session to have been set.
				OnCountsComputed(new CrawlCountsEventArgs()
					{
						Items = totItems,
						Requests = totHttpRequests,
						Pages = crawlSession.FetchedUrls,
						FilterText = null
					});
				view.SetFocusOnUrlToMatch();
			}

			base.LoadUIOnDataReady();
		}

        /// <summary>
        /// The Compute button is disabled while data loads from the database and re-enabled once it
        /// is shown in the UI.
        /// </summary>
        protected override void OnDataLoadedInUI(EventArgs e)
        {
            base.OnDataLoadedInUI(e);
            view.EnableDisableComputeButton(true);
        }

        protected override void OnDataLoadingFromDB(EventArgs e)
        {
            base.OnDataLoadingFromDB(e);
            view.EnableDisableComputeButton(false);
        }


        /// <summary>
        /// Returns an empty string when the count is null. When the count has a value, the total
        /// must have one too, or reading Value throws InvalidOperationException. For count 3 and
        /// total 8 the result is "3 / 8 (37.5%)". With total 0 the percentage falls back to 0,
        /// giving "3 / 0 (0%)". The decimal separator follows the current culture.
        /// </summary>
        public static string GetCounterText(int? countNullable, int? totalNullable)
        {
            string txt = string.Empty;

            if (countNullable.HasValue)
            {
                var itemsCount = countNullable.Value;
                var totEligiblePages = totalNullable.Value;

                var perc = (totEligiblePages != 0) ? ((decimal)itemsCount) * 100 / totEligiblePages : 0.0m;
                txt = String.Format(System.Globalization.CultureInfo.CurrentCulture, "{0} / {1} ({2:0.##}%)", itemsCount, totEligiblePages, perc);

            }

            return txt;
        }


        /// <summary>
        /// An unparseable URL sets the error and returns before options, clicked or the button
        /// change. A DomainLinkedTo that is not an absolute URI makes the Uri constructor throw
        /// UriFormatException. The button is disabled and clicked is set before PrepareDataMain
        /// starts the pipeline, so PrepareData sees the click.
        /// </summary>
        public void Compute()
        {
			var uri = Helpers.UrlHelper.GetUriFromAddressString(view.UrlToMatchText);
			if (uri == null)
			{
				view.SetErrorProviderOnUrlToMatch(Strings.ValidationMessageInvalidUrl, true);
				return;
			}

			var matchType = view.GetSelectedMatchType();

			this.options = new LinkFinderParams()
				{
					MatchType = matchType,
					UrlToMatch = uri,
					DomainLinkedTo = !String.IsNullOrEmpty(CrawlSession.DomainLinkedTo) ? new Uri(CrawlSession.DomainLinkedTo) : null,
				};
            view.EnableDisableComputeButton(false);
			this.clicked = true;

			PrepareDataMain();
		}

        #endregion

        #region IOuterLinksView Members

        /// <summary>
        /// Does nothing when no row is selected or the selected link has no source page.
        /// </summary>
        public void CopySourceURL()
        {
            var lnk = view.GetSelectedItem();
            if (lnk != null && lnk.SourcePage != null)
            {
                Uri uri = lnk.SourcePage.GetPageFullUri();
                view.CopyToClipboard(uri.ToString());
            }
        }

        public void BrowseSourceURL(IntPtr handle)
        {
            var lnk = view.GetSelectedItem();
            if (lnk != null && lnk.SourcePage != null)
            {
                BrowserLauncher.Start(lnk.SourcePage.GetPageFullUri().ToString(), handle);
            }
        }

        /// <summary>
        /// Guards only against no selection; the destination URL is copied as stored on the link.
        /// </summary>
        public void CopyDestinationURL()
        {
			var lnk = view.GetSelectedItem();
			if (lnk == null)
				return;

            Uri uri = lnk.Url;
            view.CopyToClipboard(uri.ToString());
        }

        public void BrowseDestinationURL(IntPtr handle)
		{
			var lnk = view.GetSelectedItem();
			if (lnk == null)
				return;

			BrowserLauncher.Start(lnk.Url.ToString(), handle);
        }

        #endregion

        /// <summary>
        /// Both DoShowIn methods build a CodeCoord from the grid's current selection and raise it
        /// through the matching event.
        /// </summary>
        public void DoShowInCode(object sender)
        {
            OnShowInSomewhere(sender, OnShowInCode);
        }

        public void DoShowInDom(object sender)
        {
            OnShowInSomewhere(sender, OnShowInDom);
        }

        public delegate void OnShowInDelegate(object sender, ItemEventArgs<CodeCoord> e);

        private void OnShowInSomewhere(object sender, OnShowInDelegate onShowInDelegate)
        {
			var selectedItem = view.GetSelectedItem();
			var crd = CodeCoord.GetCodeCoord(selectedItem);
            onShowInDelegate(sender, new ItemEventArgs<CodeCoord>(crd));
        }

        #region events

        public event EventHandler<ItemEventArgs<CodeCoord>> ShowInCode;

        /// <summary>
        /// The handler is copied to a local before the null check, so a subscriber removed in
        /// between cannot cause a null dereference; ShowInDom and PageNodeSelected use the same
        /// pattern.
        /// </summary>
        protected virtual void OnShowInCode(object sender, ItemEventArgs<CodeCoord> e)
        {
            var temp = ShowInCode;
            if (temp != null)
                temp(sender, e);
        }

        public event EventHandler<ItemEventArgs<CodeCoord>> ShowInDom;

        protected virtual void OnShowInDom(object sender, ItemEventArgs<CodeCoord> e)
        {
            var temp = ShowInDom;
            if (temp != null)
                temp(sender, e);
        }

        public event EventHandler<CrawledPageEventArgs> PageNodeSelected;

        public void OnPageNodeSelected(object sender, CrawledPageEventArgs e)
        {
            var temp = PageNodeSelected;
            if (temp != null)
                temp(sender, e);
        }

        /// <summary>
        /// Both SelectNode overloads are deliberate no-ops that only satisfy the selector
        /// interface.
        /// </summary>
        public void SelectNode(CrawledPage page)
        {
            // do nothing
        }

        public void SelectNode(Uri uri)
        {
            // do nothing
        }

        public CrawlingSession CrawlSession
        {
            get { return crawlSession; }
            set { crawlSession = value; }
        }

        public ISiteCrawler Crawler
        {
            get { return null; /* no crawler is needed in this Controller */ }
        }

        /// <summary>
        /// The explicit interface members expose only getters and forward to the public properties
        /// above.
        /// </summary>
        CrawlingSession ICrawlSessionViewer.CrawlSession
        {
            get { return CrawlSession; }
        }

        ISiteCrawler ICrawlSessionViewer.Crawler
        {
            get { return Crawler; }
        }

        public event EventHandler<ItemEventArgs<CrawlingSession>> SessionChanged;

        /// <summary>
        /// Raised with this controller as the sender.
        /// </summary>
        public event EventHandler<CrawlCountsEventArgs> CountsComputed;
        protected void OnCountsComputed(CrawlCountsEventArgs e)
        {
            var temp = CountsComputed;
            if (temp != null)
                temp(this, e);
        }

        #endregion

        /// <summary>
        /// An empty box counts as valid and clears the error. Otherwise the text must parse to a
        /// URI. The error provider is passed false here, while Compute passes true for the same
        /// failure.
        /// </summary>
        public bool Validating()
        {
            var str = view.UrlToMatchText;
            if (string.IsNullOrEmpty(str))
            {
                view.SetErrorProviderOnUrlToMatch(null, false);
                return true;
            }

            Uri url = Helpers.UrlHelper.GetUriFromAddressString(str);

            if (url == null)
            {
                view.SetErrorProviderOnUrlToMatch(Strings.ValidationMessageInvalidUrl, false);
                return false;
            }

            view.SetErrorProviderOnUrlToMatch(null, false);
            return true;
        }

        /// <summary>
        /// With the All filter the finder's own list is bound as-is, not a copy; every other filter
        /// builds a new list through MatchFilter. The shown-items text formats the filtered and
        /// total counts, such as 4 and 20, through XOutOfYItemsMask. When a filter removes every
        /// row from a non-empty list, SetEmptyGridVisibility is called with false.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "complexity is intrinsic in this case"), SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "coupling is intrinsic in this case")]
        public void BindFilteredList()
        {
            var filter = view.GetListFilter();

            var list = (linkFinder != null && linkFinder.LinksFound != null) ? linkFinder.LinksFound : new List<LinkDescriptor>();
            List<LinkDescriptor> filteredList;

            if (filter == LinksFilterEnum.All)
            {
                filteredList = list;
            }
            else
            {
                filteredList = new List<LinkDescriptor>();
                if (list != null)
                {
                    foreach (var descr in list)
                    {
                        if (MatchFilter(descr, filter))
                        {
                            filteredList.Add(descr);
                        }
                    }
                }
            }

            var ctx = new ExportContext()
            {
                ReportName = ExportableMixin.CalculateExportName(this, Strings.ExportLinksInspector, crawlSession),
            };
            view.SortableBind(filteredList, ctx);
            
            // Update counter and show empty message in grid if it is empty
            if (filteredList != null && list != null)
            {
                var countTxt = string.Format(System.Globalization.CultureInfo.CurrentCulture, Strings.XOutOfYItemsMask, filteredList.Count, list.Count);

                view.DisplayShownItemsNumber(countTxt);

                if ((filteredList.Count == 0) && (list.Count != 0))
                {
                    view.SetEmptyGridVisibility(false);
                }
            }
            else
            {
                view.DisplayShownItemsNumber(string.Empty);
            }
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "complexity is intrinsic in this case")]
        private static bool MatchFilter(LinkDescriptor descr, LinksFilterEnum filter)
        {
            switch (filter)
            {
                case LinksFilterEnum.All: // This should never happen but is here for compiler warnings
                    return true;
                case LinksFilterEnum.CanPassPR:
                    return descr.CanPassPR;
                case LinksFilterEnum.DoNotReceivePR:
                    return descr.CanPassPR && descr.DestinationReceivesPR.HasValue && !descr.DestinationReceivesPR.Value;
                case LinksFilterEnum.WastePR:
                    return descr.DestinationReceivesPR.HasValue && descr.DestinationReceivesPR.Value && descr.DestinationWastesPR.HasValue && descr.DestinationWastesPR.Value;
                case LinksFilterEnum.BrokenLink:
                    return descr.IsBroken.HasValue && descr.IsBroken.Value;
                case LinksFilterEnum.UnsafeBlank:
                    // The target comparison is case-sensitive, so "_BLANK" does not match. The URL
                    // must also satisfy a LinkMatchStrategyExcludeDomain built from the source
                    // page's full URI.
                    return (
                        descr.Target == "_blank"
                        && !descr.NoOpener
                        && !descr.NoReferrer
                        && descr.Url != null
                        && new BL.Links.LinkMatchStrategyExcludeDomain(descr.SourcePage.GetPageFullUri()).Matches(descr.Url)
                        );
                default:
                    return false;
            }
        }

        /// <summary>
        /// With no hops the link's own URL is returned. Otherwise the URL of the last hop is
        /// returned, or null when that last entry is null.
        /// </summary>
        public Uri GetFinalHopUrl(LinkDescriptor lnk)
        {
            // In default case, we work on the original URL
            if (lnk.DestinationHops == null || lnk.DestinationHops.Count == 0)
            {
                return lnk.Url;
            }

            // Otherwise we work on the final hop
            var hop = lnk.DestinationHops[lnk.DestinationHops.Count - 1];
            return hop?.GetPageFullUri();
        }

        #region IMozscapeDataSource Members

        /// <summary>
        /// Anything that is not a LinkDescriptor is ineligible; otherwise eligibility depends only
        /// on the source page.
        /// </summary>
        public bool EligibleForMozscapeDataSrc(object item)
        {
            var lnk = item as LinkDescriptor;
            if (lnk == null)
                return false;

            return ViewTabularFormController.IsEligibleForMozscapeData(lnk.SourcePage);
        }

        /// <summary>
        /// With no hops this checks the source page, not a destination. With hops it checks the
        /// last hop and returns false if that entry is null.
        /// </summary>
        public bool EligibleForMozscapeDataDst(object item)
        {
            var lnk = item as LinkDescriptor;
            if (lnk == null)
                return false;

            if (lnk.DestinationHops == null || lnk.DestinationHops.Count == 0)
            {
                return ViewTabularFormController.IsEligibleForMozscapeData(lnk.SourcePage);
            }

            var hop = lnk.DestinationHops[lnk.DestinationHops.Count - 1];
            return hop != null && ViewTabularFormController.IsEligibleForMozscapeData(hop);
        }

        #endregion

        #region IRunnable Members

        /// <summary>
        /// Both close checks are delegated to the grid controller.
        /// </summary>
        public bool CanClose
        {
            get { return grid.CanClose; }
        }

        public bool AfterUserInteractionCanIBeClosed()
        {
            return grid.AfterUserInteractionCanIBeClosed();
        }

        #endregion

        #region ICloseController Members

        /// <summary>
        /// Closes and disposes the form, nulls the view and then disposes this controller, in that
        /// order. Afterwards any member that dereferences view without a null check would throw.
        /// </summary>
        public void CloseForm()
        {
            view.CloseForm();
            view.DisposeForm();
            view = null;
            Dispose(true);
        }

        public void OnFormClosed()
        {
        }

        #endregion

        #region IController Members

        public IView View { get { return view; } }

        #endregion
    }
}
