/*
 * Opens each application view as a docked document tab, and reuses an open tab when one already
 * fits the request. CreateOrSelectTab first asks the documents filed under the command whether
 * they match the parameter. Otherwise CreateTabNoReg builds the form for that command, and
 * CreateNewDocument wraps it, shows it and rehooks the tab strip; the new document is then filed
 * in dicTabs. When a document raises TabClosed, doc_TabClosed unfiles it and removes its form from
 * the session data pool. The dictionary is touched only under a lock on itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using StructureMap;
using BrameVel.WinFormGui.CustomControls;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Resources;
using WeifenLuo.WinFormsUI.Docking;

namespace BrameVel.WinFormGui.Helpers
{
	internal class TabsHelper
	{
		private Form owner;
		private WeifenLuo.WinFormsUI.Docking.DockPanel dockPanel;
		private TabsHack tabsHack;

		/// <summary>
		/// Open documents grouped by the command that created them; a key is removed when its last
		/// document closes.
		/// </summary>
		private Dictionary<CommandType, IList<TabsBag>> dicTabs = new Dictionary<CommandType, IList<TabsBag>>();

		public TabsHelper(Form owner, DockPanel dockPanel, IContainer container)
		{
			this.owner = owner;
			this.dockPanel = dockPanel;
			tabsHack = new TabsHack(owner, dockPanel, container);
		}

		/// <summary>
		/// A second ViewSession request whose parameter an open session tab accepts only activates
		/// that tab, while a parameter no tab accepts creates and files a new one. The search and
		/// the filing run under one lock.
		/// </summary>
		public void CreateOrSelectTab(CommandType padCommand, object parameter = null)
		{
			lock (dicTabs)
			{
				IList<TabsBag> tabs = null;
				if (dicTabs.TryGetValue(padCommand, out tabs))
				{
					if (tabs != null)
					{
						foreach (var tabBag in tabs)
						{
							if (tabBag.Doc.ShouldIBeActivated(parameter))
							{
								tabBag.Doc.Activate();
								return; // Selects the tab
							}
						}
					}
				}
				var doc = CreateTab(padCommand, parameter);
				// The list is created on the first use of a command, and again after the last tab
				// of that command closed and its key was removed.
				if (tabs == null)
				{
					tabs = new List<TabsBag>();
					dicTabs[padCommand] = tabs;
				}
				tabs.Add(new TabsBag() { Doc = doc, Parameter = parameter });
			}
		}

		/// <summary>
		/// Documents created through this public entry get the close handler but are not filed in
		/// dicTabs. CreateOrSelectTab therefore never reuses them, and closing them only reaches
		/// the session pool removal.
		/// </summary>
		public MyDockableDoc CreateTab(CommandType padCommand, object parameter = null)
		{
			var doc = CreateTabNoReg(padCommand, parameter);
			doc.TabClosed += doc_TabClosed;
			return doc;
		}

		/// <summary>
		/// Each case builds the command's form, passes the parameter to its controller or form as
		/// starting data, mostly turns on asynchronous loading, and adds FormClosed bookkeeping
		/// before CreateNewDocument shows it. Five crawl commands share SiteFetcherDialog and three
		/// screenshot commands share ScreenshotsByDomainForm; the form receives the parameter but
		/// not the command, while the wrapping document still records padCommand.
		/// </summary>
		private MyDockableDoc CreateTabNoReg(CommandType padCommand, object parameter = null)
		{
			switch (padCommand)
			{

				case CommandType.NewCrawl:
				case CommandType.CrawlAgain:
				case CommandType.CrawlSitemap:
				case CommandType.CrawlList:
				case CommandType.MultiCrawl:
					SiteFetcherDialog form = new SiteFetcherDialog();
					((SiteFetcherDialogController)form.Controller).SetStartingData(parameter);
					RegisterTabFormEvents(form);
					return CreateNewDocument(form, padCommand);

				case CommandType.ViewSession:
					ViewSessionForm form1 = new ViewSessionForm();
					ViewSessionFormController control = (ViewSessionFormController)form1.Controller;
					control.SetStartingData(parameter);
					control.SetSpecializedLocalText();
					control.DataLoadsAsynchronically = true;
					RegisterTabFormEvents(form1);
					return CreateNewDocument(form1, padCommand);
				case CommandType.ViewIndex:
					ViewIndexForm form2 = new ViewIndexForm();
					ViewIndexFormController controller3 = (ViewIndexFormController)form2.Controller;
					controller3.SetStartingData(parameter);
					controller3.SetSpecializedLocalText();
					controller3.DataLoadsAsynchronically = true;
					RegisterTabFormEvents(form2);
					return CreateNewDocument(form2, padCommand);

				case CommandType.ViewTabular:
					ViewTabularForm form3 = new ViewTabularForm();
					ViewTabularFormController controller = (ViewTabularFormController)form3.Controller;
					controller.SetStartingData(parameter);
					controller.SetSpecializedLocalText();
					controller.DataLoadsAsynchronically = true;
					RegisterTabFormEvents(form3);
					return CreateNewDocument(form3, padCommand);

				case CommandType.ManageSessions:
					ManageSessionsForm form4 = new ManageSessionsForm();
					ManageSessionsFormController controller2 = (ManageSessionsFormController)form4.Controller;
					controller2.SetStartingData(parameter);
					controller2.DataLoadsAsynchronically = true;
					RegisterTabFormEvents(form4);
					return CreateNewDocument(form4, padCommand);

				case CommandType.ViewStoredRobotsTxt:
					ViewRobotsTxtForm form5 = new ViewRobotsTxtForm();
					ViewRobotsTxtFormController controller4 = (ViewRobotsTxtFormController)form5.Controller;
					controller4.SetStartingData(parameter);
					controller4.DataLoadsAsynchronically = true;
					controller4.SetSpecializedLocalText();
					RegisterTabFormEvents(form5);
					return CreateNewDocument(form5, padCommand);

				case CommandType.HtmlSuggestions:
					HtmlSuggestionsForm form6 = new HtmlSuggestionsForm();
					HtmlSuggestionsFormController controller5 = (HtmlSuggestionsFormController)form6.Controller;
					form6.RegisterPageSelectors();
					controller5.SetStartingData(parameter);
					controller5.DataLoadsAsynchronically = true;
					RegisterTabFormEvents(form6);
					return CreateNewDocument(form6, padCommand);

				case CommandType.UrlSuggestions:
					UrlSuggestionsForm form7 = new UrlSuggestionsForm();
					UrlSuggestionsFormController controller6 = (UrlSuggestionsFormController)form7.Controller;
					form7.RegisterPageSelectors();
					controller6.SetStartingData(parameter);
					controller6.DataLoadsAsynchronically = true;
					RegisterTabFormEvents(form7);
					return CreateNewDocument(form7, padCommand);

				case CommandType.GASuggestions:
					GASuggestionsForm form8 = new GASuggestionsForm();
					GASuggestionsFormController controller7 = (GASuggestionsFormController)form8.Controller;
					form8.RegisterPageSelectors();
					controller7.SetStartingData(parameter);
					controller7.DataLoadsAsynchronically = true;
					controller7.SetSpecializedLocalText();
					RegisterTabFormEvents(form8);
					return CreateNewDocument(form8, padCommand);

				case CommandType.PerfSuggestions:
					PerfSuggestionsForm form9 = new PerfSuggestionsForm();
					PerfSuggestionsFormController controller8 = (PerfSuggestionsFormController)form9.Controller;
					form9.RegisterPageSelectors();
					controller8.SetStartingData(parameter);
					controller8.DataLoadsAsynchronically = true;
					RegisterTabFormEvents(form9);
					return CreateNewDocument(form9, padCommand);

				case CommandType.InternationalSuggestions:
					InternationalSuggestionsForm form10 = new InternationalSuggestionsForm();
					form10.RegisterPageSelectors();
					InternationalSuggestionsFormController controller9 = (InternationalSuggestionsFormController)form10.Controller;
					controller9.SetStartingData(parameter);
					controller9.DataLoadsAsynchronically = true;
					RegisterTabFormEvents(form10);
					return CreateNewDocument(form10, padCommand);

				case CommandType.FilterCustom:
					FilterCustomForm form11 = new FilterCustomForm();
					FilterCustomFormController controller10 = (form11.Controller as FilterCustomFormController);
					controller10.SetStartingData(parameter);
					controller10.DataLoadsAsynchronically = true;
					RegisterTabFormEvents(form11);
					return CreateNewDocument(form11, padCommand);

				case CommandType.DataExtraction:
					DataExtractionForm form12 = new DataExtractionForm();
					DataExtractionFormController controller11 = (form12.Controller as DataExtractionFormController);
					controller11.SetStartingData(parameter);
					controller11.DataLoadsAsynchronically = true;
					RegisterTabFormEvents(form12);
					return CreateNewDocument(form12, padCommand);

				case CommandType.LinksInspection:
					LinksInspectorForm form13 = new LinksInspectorForm();
					LinksInspectorFormController controller12 = (form13.Controller as LinksInspectorFormController);
					form13.RegisterPageSelectors();
					controller12.SetStartingData(parameter);
					controller12.DataLoadsAsynchronically = true;
					RegisterTabFormEvents(form13);
					return CreateNewDocument(form13, padCommand);

				case CommandType.ImagesInspection:
					ImagesInspectorForm form14 = new ImagesInspectorForm();
					ImagesInspectorFormController controller13 = (form14.Controller as ImagesInspectorFormController);
					form14.RegisterPageSelectors();
					controller13.SetStartingData(parameter);
					controller13.DataLoadsAsynchronically = true;
					RegisterTabFormEvents(form14);
					return CreateNewDocument(form14, padCommand);

				case CommandType.Readability:
					ReadabilityForm form15 = new ReadabilityForm();
					ReadabilityFormController controller14 = (form15.Controller as ReadabilityFormController);
					controller14.SetStartingData(parameter);
					controller14.DataLoadsAsynchronically = true;
					RegisterTabFormEvents(form15);
					return CreateNewDocument(form15, padCommand);

				// The screenshot forms take their starting data directly rather than through a
				// controller.
				case CommandType.ScreenshotsBySession:
					ScreenshotsBySessionForm form16 = new ScreenshotsBySessionForm();
					form16.SetStartingData(parameter);
					form16.DataLoadsAsynchronically = true;
					RegisterTabFormEvents(form16);
					return CreateNewDocument(form16, padCommand);

				case CommandType.ScreenshotsByDomain:
				case CommandType.ScreenshotsByPage:
				case CommandType.ScreenshotsAllHomePages:
					ScreenshotsByDomainForm form17 = new ScreenshotsByDomainForm();
					form17.SetStartingData(parameter);
					form17.DataLoadsAsynchronically = true;
					RegisterTabFormEvents(form17);
					return CreateNewDocument(form17, padCommand);

				case CommandType.SitemapCreate:
					SitemapCreate doc22 = new SitemapCreate();
					SitemapCreateController dc = doc22.Controller as SitemapCreateController;
					dc.SetStartingData(parameter);
					dc.DataLoadsAsynchronically = true;
					dc.SetSpecializedLocalText();
					RegisterTabFormEvents(doc22);
					return CreateNewDocument(doc22, padCommand);


				case CommandType.Lab:
					// The Lab command gets a DummyForm; the parameter is ignored.
					DockContent doc20 = new DummyForm();
					RegisterTabFormEvents(doc20);
					return CreateNewDocument(doc20, padCommand);


				case CommandType.StartPage:
					StartPageForm form18 = new StartPageForm();
					StartPageFormController _dc2 = (StartPageFormController)form18.Controller;
					_dc2.SetStartingData(parameter);
					_dc2.DataLoadsAsynchronically = true;
					RegisterTabFormEvents(form18);
					return CreateNewDocument(form18, padCommand);

				// Any other command throws, so callers never receive a null document.
				default:
					throw new ArgumentOutOfRangeException(nameof(padCommand));
			}
		}

		/// <summary>
		/// The handler does nothing but remove itself when the form closes, so these static
		/// subscriptions do not stay on closed forms.
		/// </summary>
		private static void RegisterTabFormEvents(Form form)
		{
			form.FormClosed += form_FormClosed;
		}

		private static void form_FormClosed(object sender, FormClosedEventArgs e)
		{
			UnRegisterTabFormEvents(sender);
		}

		/// <summary>
		/// Senders that are not a Form are ignored.
		/// </summary>
		private static void UnRegisterTabFormEvents(object sender)
		{
			var form = sender as Form;
			if (form == null)
			{
				return;
			}
			form.FormClosed -= form_FormClosed;
		}

		/// <summary>
		/// With SystemMdi style the wrapper is shown as an ordinary MDI child of owner; with other
		/// styles it is shown inside dockPanel.
		/// </summary>
		private MyDockableDoc CreateNewDocument(DockContent form, CommandType padCommand)
		{
			MyDockableDoc documentForm = new MyDockableDoc(form, padCommand);
			if (dockPanel.DocumentStyle == DocumentStyle.SystemMdi)
			{
				documentForm.MdiParent = owner;
				documentForm.Show();
			}
			else
			{
				documentForm.Show(dockPanel);
			}
			// Runs after Show, so that a Document pane exists for TabsHack to find; before the
			// first document is shown GetTabsStrip returns null and no strip is hooked.
			tabsHack.DecorateTabStrip();
			return documentForm;
		}

		/// <summary>
		/// Finds the closed document by reference among the tabs filed under the event's command,
		/// and drops the key when its list empties. Removal from the session data pool runs outside
		/// the lock, and it also runs when the document was never filed.
		/// </summary>
		private void doc_TabClosed(object sender, TabClosedEventArgs e)
		{
			if (e == null)
			{
				return;
			}
			var command = e.PadCommand;

			lock (dicTabs)
			{
				if (dicTabs.TryGetValue(command, out var tabs))
				{
					TabsBag bag = null;
					foreach (var tab in tabs)
					{
						if (tab.Doc == sender)
						{
							bag = tab;
							break;
						}
					}
					if (bag != null)
					{
						tabs.Remove(bag);
						if (tabs.Count == 0)
						{
							dicTabs.Remove(command);
						}
					}
				}
			}
			if (e.TabForm != null)
			{
				TheApp.Instance.SessionDataPool.RemoveClient(e.TabForm);
			}
		}

		/// <summary>
		/// Filed entry for one open tab. Parameter is stored with it, but matching in
		/// CreateOrSelectTab asks the document itself.
		/// </summary>
		private class TabsBag
		{
			public MyDockableDoc Doc { get; set; }
			public object Parameter { get; set; }
		}

	}
}
