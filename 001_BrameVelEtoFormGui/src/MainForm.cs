/*
 * Acts as the main application window: it shows a collapsible navigation panel beside a document
 * panel of tabs, turns each command raised on the application's command bus into a dialog or a new
 * tab, and manages loading and switching projects. Start, when called, sets up startup state and
 * runs Application_Idle once; that method queues LoadProjectUI on the UI thread. LoadProjectUI
 * loops through a start-project dialog, a database init under a splash screen and an optional
 * migration retry until a project loads or the user cancels. Language changes are pushed through
 * the visual tree by reflection, and application exceptions become message boxes. The quit flag is
 * shared by the Exit command, the cancel path of LoadProjectUI and the Closed handler, so the
 * Closed handler does not call Quit a second time.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using Eto.Forms;
using Eto.Drawing;

using BrameVel.WinFormGui;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Properties;
using BrameVel.WinFormGui.FrameworkForms;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.CultureSettings;
using BrameVel.WinFormGui.Persistence;

using BrameVel.BL.Links;

using BrameVel.Spider;
using BrameVel.Spider.DB;
using BrameVel.Spider.DB.Entities;
using BrameVel.Spider.Exceptions;

using BrameVel.EtoFormGui.Controls;
using BrameVel.EtoFormGui.CultureSettings;
using BrameVel.EtoFormGui.FrameworkForms;
using BrameVel.EtoFormGui.Forms;
using BrameVel.EtoFormGui.Helpers;
using BrameVel.EtoFormGui.ObjectModel;
using BrameVel.EtoFormGui.Tools;
using BrameVel.EtoFormGui.Controls.DataGridViewEx;
using AboutBox = BrameVel.EtoFormGui.FrameworkForms.AboutBox;
using ActivationCodeForm = BrameVel.EtoFormGui.FrameworkForms.ActivationCodeForm;
using CheckForUpdatesForm = BrameVel.EtoFormGui.FrameworkForms.CheckForUpdatesForm;
using GiveFeedbackForm = BrameVel.EtoFormGui.FrameworkForms.GiveFeedbackForm;
using OptionsDialog = BrameVel.EtoFormGui.FrameworkForms.OptionsDialog;
using ProTrialRegistrationForm = BrameVel.EtoFormGui.FrameworkForms.ProTrialRegistrationForm;
using RedirectionOnFennodexComNoticeForm = BrameVel.EtoFormGui.FrameworkForms.RedirectionOnFennodexComNoticeForm;

namespace BrameVel.EtoFormGui
{
	/// <summary>
	/// Implements IMainFormView. The constructor builds the whole layout and subscribes to every
	/// application-level event, so an instance is fully wired as soon as it exists.
	/// </summary>
	public class MainForm : Eto.Forms.Form, IMainFormView
	{
		/// <summary>
		/// Created first in the constructor with this form as its view; the Shown handler only
		/// forwards to it.
		/// </summary>
		MainFormController controller;
	
		LanguageMenuItem langMenuItem;
		/// <summary>
		/// The same object as langMenuItem, stored as its base menu type so InitializeComponent can
		/// place it in the menu bar.
		/// </summary>
		Eto.Forms.ButtonMenuItem bmiLanguage;

		/// <summary>
		/// Normal window content. It is replaced by maximizedViewContainer while a view is
		/// maximized and restored on minimize.
		/// </summary>
		CollapsibleTabControl mainPanel;

		NavPanel navPanel;
		RightPanel rightPanel;

		MaximizedViewContainer maximizedViewContainer;

		bool started;
		/// <summary>
		/// Reads and writes take lockObj, so a thread other than the UI thread can check the flag
		/// and see a consistent value.
		/// </summary>
		public bool Started { get { lock (lockObj) { return this.started; } } set { lock (lockObj) { this.started = value; } } }

		/// <summary>
		/// Set to true just before this form calls Application.Quit itself. MainForm_Closed checks
		/// it and only quits the application when the window was closed some other way.
		/// </summary>
		bool quit = false;

		/// <summary>
		/// Disables click processing on the nav panel for the length of a using block. Dispose
		/// always sets ProcessClicks back to true rather than restoring the previous value. Nesting
		/// two of them would therefore re-enable clicks when the inner one ends.
		/// </summary>
		class NavPanelClicksSemaphore : IDisposable
		{
			NavPanel navPanel;

			public NavPanelClicksSemaphore(NavPanel navPanel)
			{
				this.navPanel = navPanel;
				this.navPanel.ProcessClicks = false;
			}

			#region IDisposable Members

			public void Dispose()
			{
				this.navPanel.ProcessClicks = true;
				GC.SuppressFinalize(this);
			}

			#endregion
		}

		/// <summary>
		/// Guards only the Started flag. Field initializers run before the constructor body, so it
		/// already exists when Started is first used.
		/// </summary>
		object lockObj = new object();

		public MainForm()
		{
			this.controller = new MainFormController(this);

			this.Icon = Eto.Drawing.Icon.FromResource("BrameVel.EtoFormGui.Images.BrameVelChameleon.ico");

			this.langMenuItem = new LanguageMenuItem();
			this.bmiLanguage = this.langMenuItem;
			// Runs when the user picks a language from the menu. It returns at once if the chosen
			// culture equals the current one. Otherwise it switches the application language and
			// then persists the culture name.
			this.langMenuItem.LanguageChanged += delegate(object sender, EventArgs e)
			{
				if (BrameVel.WinFormGui.ObjectModel.TheApp.Instance.CurrentLanguage == this.langMenuItem.ChosenCulture) { return; } // do nothing, the language was unchanged

				BrameVel.WinFormGui.ObjectModel.TheApp.Instance.CurrentLanguage = this.langMenuItem.ChosenCulture;
				var appState = BrameVel.WinFormGui.ObjectModel.TheApp.Instance.AppState;
				// Any exception from writing or saving the app state is discarded. The in-memory
				// language stays switched even if the choice was not persisted.
				try
				{
					appState.Language = this.langMenuItem.ChosenCulture.Name;
					appState.Save();
				}
				catch (Exception)
				{
				}
			};
			// Has to run after langMenuItem and bmiLanguage are assigned, because the menu bar it
			// builds lists bmiLanguage as an item.
			this.InitializeComponent();

			SafeEtoGui.Init();

			// The left dock holds the navigation panel as its only tab, so its header is hidden.
			// The document area, set just below, is the right panel where command results open as
			// tabs.
			this.mainPanel =
				new CollapsibleTabControl(CollapsibleTabControl.DockType.Left, CollapsibleTabControl.DockState.Expanded, 179, 18, 200, true, 18, 5, false, "mainPanel")
				{
					HideHeaderWithOnlyOneTab = true,
					BorderWidth = ThemeManager.CurrentTheme.TabPage_BorderWidth,
					BorderColor = ThemeManager.CurrentTheme.TabPage_BorderColor,
					BackgroundColor = ThemeManager.CurrentTheme.TabPage_BackColor
				};

			Eto.Drawing.Image pageIconImage = Eto.Drawing.Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Bolt.png");
			this.navPanel = new NavPanel();

			var customTabPage = new CustomTabPage(this.navPanel, pageIconImage);
			customTabPage.TabTitle = this.navPanel.LocalizedTitle;

			this.mainPanel.AddTabPage(customTabPage, true, true);

			rightPanel = new RightPanel();
			this.mainPanel.SetDocument(rightPanel);

			// The window content starts as mainPanel. The maximize and minimize handlers swap it
			// with the maximized-view container and back.
			this.Content = this.mainPanel;

			this.CanFocus = true;
			this.Focus();

			// Every command invoked anywhere in the app lands here. The handler posts the command
			// to the UI thread rather than running it inline.
			TheApp.Instance.Commands.CommandInvoked += new EventHandler<CommandEventArgs>(Commands_CommandInvoked);

			EventHandler<BrameVel.Spider.ItemEventArgs<BrameVel.WinFormGui.EditionMediators.IEditionMediator>> editionChangedHandler = ((object sender, BrameVel.Spider.ItemEventArgs<BrameVel.WinFormGui.EditionMediators.IEditionMediator> e) =>
			{
			});

			this.Shown += new EventHandler<EventArgs>(MainForm_Shown);
			
			// These two events swap the window content between the normal two-panel layout and a
			// single maximized tab.
			EtoApp.Instance.MaximizeView += Instance_MaximizeView;
			EtoApp.Instance.MinimizeView += Instance_MinimizeView;

			TheApp.Instance.EditionChanged += editionChangedHandler;
			editionChangedHandler(this, null);

			// Each language change walks the whole visual tree starting from this form; see
			// ChangeLanguageOnControl.
			TheApp.Instance.LanguageChanged += Instance_LanguageChanged2;
			Instance_LanguageChanged(this, EventArgs.Empty);

			// Closing can be cancelled by the right panel when a tab refuses to close. The Exit
			// and quit-on-cancel paths remove this handler before quitting so the tabs are not
			// asked a second time.
			this.Closing += new EventHandler<CancelEventArgs>(MainForm_Closing);

			this.Closed += new EventHandler<EventArgs>(MainForm_Closed);
		}

		private void MainForm_Closed(object sender, EventArgs e)
		{
			// When the user closes the window directly, quit is still false, so the application is
			// shut down here. The code paths that already called Quit set quit first.
			if (!this.quit) { Eto.Forms.Application.Instance.Quit(); }
		}

		private void MainForm_Closing(object sender, CancelEventArgs e)
		{
			// CloseAllTabs returns false when some tab declines to close; the window then stays
			// open.
			if (!this.rightPanel.CloseAllTabs()) { e.Cancel = true; }
		}

		private void MainForm_Shown(object sender, EventArgs e)
		{
			this.controller.MainForm_Shown();
		}

		/// <summary>
		/// Sets up startup state and runs the idle logic once directly, which queues the project
		/// load.
		/// </summary>
		public void Start()
		{
			// Any exception during setup is swallowed so that the splash screen below is still
			// closed.
			try
			{
				AppTelemetryHelper apptelemetry = new AppTelemetryHelper("APPTELEMETRY_KEY_PLACEHOLDER", EtoFormGui.Helpers.CommonUIHelper.Instance);
				
				var splash = FrameworkForms.Splash.Instance;
				SingleInstanceController.Instance.SplashView = splash;
				this.Started = true;

				TheApp.Instance.AppExceptionRaised += new EventHandler<ItemEventArgs<System.ApplicationException>>(AppExceptionRaised);

				Application_Idle(this, EventArgs.Empty);
			}
			catch (Exception) { }

			// Runs whether or not the setup above threw, so the splash screen does not stay on
			// screen.
			BrameVel.WinFormGui.FrameworkForms.SplashController.CloseForm();
		}

		/// <summary>
		/// Turns an application exception into user feedback. An edition restriction becomes an
		/// optional notice plus a trial or upgrade prompt; any other exception becomes an error or
		/// custom message box.
		/// </summary>
		void AppExceptionRaised(object snd, ItemEventArgs<ApplicationException> ev)
		{
			string msg = ev.Item.Message;
			// The type comparison is exact, so subclasses of GenericADOException keep their own
			// message. For the exact type, the inner exception's text is shown instead, when it
			// has one.
			if (ev.Item.GetType() == typeof(NHibernate.Exceptions.GenericADOException) && ev.Item.InnerException != null) { msg = ev.Item.InnerException.Message; }

			Eto.Forms.Control owner = this;
			// An edition exception never produces an error box. It shows the feature-not-available
			// notice only when ShowNotAvailableWarning is set, then always invokes either the
			// pro-trial or the upgrade command, and returns.
			EditionException ee = ev.Item as EditionException;
			if (ee != null)
			{
				if (ee.ShowNotAvailableWarning)
				{
					var cmd = BrameVel.WinFormGui.IocContainer.GetEditionMediator();

					msg = string.Format(System.Globalization.CultureInfo.CurrentCulture, Resources.Strings.Edition_FeatureNotAvailable, cmd.Edition, Resources.Strings.ProfessionalEdition);
					// On macOS the box is shown without an owner; on other platforms this form
					// owns it. The same pattern is used for every message box in this class.
					EtoApp.Instance.ShowMessageBox(() => Eto.Forms.MessageBox.Show(Platform.IsMac ? null : owner, msg, Resources.Strings.MessageTitleInformation, MessageBoxButtons.OK, MessageBoxType.Information));
				}

				var app = TheApp.Instance;
				var cmds = app.Commands;
				if (app.AppState.CanAdvertiseProTrial) { cmds.Invoke(CommandType.AboutTakeProTrial); } else { cmds.Invoke(CommandType.AboutUpgradeEdition); }

				return;
			}

			string msgCaption = Resources.Strings.MessageTitleError;
			var buttons = Eto.Forms.MessageBoxButtons.OK;
			MessageBoxType icon = MessageBoxType.Error;

			// A MessageBoxException supplies its own caption and an icon mapped through
			// CommonUIHelper. The buttons stay OK only.
			MessageBoxException mbe = ev.Item as MessageBoxException;
			if (mbe != null)
			{
				msgCaption = mbe.Caption;

				icon = EtoFormGui.Helpers.CommonUIHelper.GetMessageType(mbe.Icon);
			}
					
			EtoApp.Instance.ShowMessageBox(() => Eto.Forms.MessageBox.Show(Platform.IsMac ? null : owner, msg, msgCaption, buttons, icon));
		}

		/// <summary>
		/// The container is created on the first maximize and reused afterwards. Each call just
		/// swaps in the new tab page.
		/// </summary>
		void Instance_MaximizeView(object sender, EtoApp.MaximizeViewEventArgs e)
		{
			if (maximizedViewContainer == null) { maximizedViewContainer = new MaximizedViewContainer(); }
			maximizedViewContainer.SetView(e.TabPage);

			this.Content = this.maximizedViewContainer;
		}

		/// <summary>
		/// Depends on an earlier MaximizeView having created the container. Clearing its view first
		/// detaches the tab page before the normal layout is restored.
		/// </summary>
		void Instance_MinimizeView(object sender, EventArgs e)
		{
			maximizedViewContainer.SetView(null);
			this.Content = this.mainPanel;
		}

		void Instance_LanguageChanged2(object sender, EventArgs e)
		{
			this.ChangeLanguageOnControl(this);
		}

		/// <summary>
		/// Walks the visual tree and calls any method named Instance_LanguageChanged on objects
		/// whose ToString starts with "BrameVel.", which in practice means the app's own types that
		/// keep the default ToString. The method is called both before and after visiting the
		/// children, so a control can relabel itself and then again once its children have updated.
		/// </summary>
		void ChangeLanguageOnControl(object control)
		{
			if (control == null) { return; }

			// This first call lets a control relabel itself before its children are visited.
			if (control.ToString().StartsWith("BrameVel."))
			{
				object[] args = new object[] { null, EventArgs.Empty };
				this.DoInvoke(control, "Instance_LanguageChanged", args);
			}

			// A CustomImageLinkButton only gets its own Instance_LanguageChanged call; nothing
			// inside it is visited.
			if (control is BrameVel.EtoFormGui.Controls.CustomImageLinkButton)
			{
			}
			else if (control is BrameVel.EtoFormGui.Controls.CollapsibleTabControl)
			{
				// Both the tab strip holding the nav panel and the document area holding the right
				// panel are descended into.
				this.ChangeLanguageOnControl(((BrameVel.EtoFormGui.Controls.CollapsibleTabControl)control).TabControl);
				this.ChangeLanguageOnControl(((BrameVel.EtoFormGui.Controls.CollapsibleTabControl)control).GetDocument());
			}
			else if (control is BrameVel.EtoFormGui.Controls.CustomTabControl)
			{
				foreach (var tabPage in ((BrameVel.EtoFormGui.Controls.CustomTabControl)control).TabPages) { this.ChangeLanguageOnControl(tabPage); }
			}
			else if (control is BrameVel.EtoFormGui.Controls.CustomTabPage)
			{
				// The tab page is treated as a StackLayout. When it has no items of its own, its
				// first visual control is assumed to be a StackLayout, and that control's items
				// are visited instead. This branch comes before the generic StackLayout branch so
				// the fallback is reached.
				if (((StackLayout)control).Items.Count > 0)
				{
					foreach (StackLayoutItem item in ((StackLayout)control).Items) { if (item != null) { this.ChangeLanguageOnControl(item.Control); } }
				}
				else
				{
					foreach (StackLayoutItem i in ((StackLayout)((StackLayout)control).VisualControls.ElementAt(0)).Items)
					{
						if (i != null) { this.ChangeLanguageOnControl(i.Control); }
					}
				}
			}
			else if (control is DataGridViewExView)
			{
				// Each pick-column menu item is visited so it can relabel itself. The grid is then
				// invalidated so it redraws with the new text.
				foreach (PickColumnMenuItem pcmi in ((DataGridViewExView)control).PickColumns) { this.ChangeLanguageOnControl(pcmi); }
				((DataGridViewExView)control).Invalidate();
			}
			else if (
				(control is Eto.Forms.Label) ||
				(control is Eto.Forms.TextBox) ||
				(control is Eto.Forms.TextArea) ||
				(control is Eto.Forms.CheckBox) ||
				(control is Eto.Forms.Button)
				)
			{
				// The ones above manages labelling by themselves, below controls with no labelling, or having labelling to set explicitly
			}
			else if (control is Eto.Forms.StackLayout)
			{
				// The generic container branches below only recurse. Relabelling itself happens
				// through the reflective calls before and after the children.
				foreach (StackLayoutItem item in ((StackLayout)control).Items) { if (item != null) { this.ChangeLanguageOnControl(item.Control); } }
			}
			else if (control is Eto.Forms.Panel)
			{
				this.ChangeLanguageOnControl(((Eto.Forms.Panel)control).Content);
			}
			else if (control is Eto.Forms.Splitter)
			{
				this.ChangeLanguageOnControl(((Eto.Forms.Splitter)control).Panel1);
				this.ChangeLanguageOnControl(((Eto.Forms.Splitter)control).Panel2);
			}
			else if (control is Eto.Forms.PixelLayout)
			{
				foreach (var c in ((Eto.Forms.PixelLayout)control).Controls) { if (c != null) { this.ChangeLanguageOnControl(c); } }
			}
			else if (control is Eto.Forms.TableLayout)
			{
				foreach (var row in ((Eto.Forms.TableLayout)control).Rows)
				{
					foreach (var cell in row.Cells)
					{
						if (cell != null && cell.Control != null) { this.ChangeLanguageOnControl(cell.Control); }
					}
				}
			}

			// This second call runs after all children have been updated, so a control can adjust
			// to its children's new text.
			if (control.ToString().StartsWith("BrameVel."))
			{
				object[] args = new object[] { null, EventArgs.Empty };
				this.DoInvoke(control, "Instance_LanguageChanged", args);
			}
		}

		/// <summary>
		/// Does nothing for null or when no instance method with that name exists. A parameterless
		/// method is called with no arguments; otherwise the given array is passed, here a null
		/// sender and EventArgs.Empty. GetMethod throws AmbiguousMatchException if the type has
		/// more than one overload with that name.
		/// </summary>
		void DoInvoke(object obj, string name, object[] parametersArray)
		{
			if (obj == null) { return; }

			var mi = obj.GetType().GetMethod(name, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
			if (mi != null) { mi.Invoke(obj, (mi.GetParameters().Length == 0) ? null : parametersArray); }
		}

		void Instance_LanguageChanged(object sender, EventArgs e)
		{

		}

	
		#region IMainFormView

		/// <summary>
		/// When no downloadable release is pending, it first prompts Free or unsubscribed users
		/// with the trial or upgrade command. It then queues the project load to run after the
		/// current UI work. When an update can be downloaded, it shows the update warning and does
		/// not load a project.
		/// </summary>
		public void Application_Idle(object sender, EventArgs e)
		{
			var theApp = TheApp.Instance;
			if (theApp.LastUpdate == null || !theApp.LastUpdate.IsReleaseDownloadable)
			{
				var appState = theApp.AppState;
				if (appState.Subscription == null || appState.Subscription.Edition == BrameVel.WinFormGui.AppServiceReference.Edition.Free)
				{
					if (appState.CanAdvertiseProTrial) { BrameVel.WinFormGui.ObjectModel.TheApp.Instance.Commands.Invoke(CommandType.AboutTakeProTrial); }
					else { BrameVel.WinFormGui.ObjectModel.TheApp.Instance.Commands.Invoke(CommandType.AboutUpgradeEdition); }
				}

				// Deferred with AsyncInvoke so the dialog opens only after startup returns to the
				// message loop.
				Eto.Forms.Application.Instance.AsyncInvoke(() =>
				{
					LoadProjectUI(BrameVel.WinFormGui.FrameworkForms.StartProjectFormController.StartMode.StartCreateOrOpen);

					// LoadProjectUI may have closed this form when the user cancelled the start
					// dialog. In that case the start page and nav panel must not be touched.
					if (this.IsDisposed) { return; }

					if (appState.OpenStartPage) { theApp.Commands.Invoke(CommandType.StartPage); }
					this.navPanel.ProcessClicks = true;
				});
			}
			else
			{
				SafeEtoGui.SafePost(() =>
				{
					TheApp.Instance.LastUpdateWarningMessageBox();
				});
			}
		}

		/// <summary>
		/// Chooses the project name in this order. A forcedPrj always wins. In startup mode with
		/// OpenLastProject enabled, the last project is reused when its database file still exists.
		/// Otherwise the start dialog asks the user. For example, at startup with LastProject set
		/// but its file deleted, prjName stays null and the dialog opens.
		/// </summary>
		public bool LoadProjectUI(BrameVel.WinFormGui.FrameworkForms.StartProjectFormController.StartMode startMode, string forcedPrj = null)
		{
			var db = TheApp.Instance.TheDbBuilder;

			string prjName = null;
			if (forcedPrj != null) { prjName = forcedPrj; }
			else if (startMode == StartProjectFormController.StartMode.StartCreateOrOpen &&
				TheApp.Instance.AppState.OpenLastProject &&
				!string.IsNullOrEmpty(TheApp.Instance.AppState.LastProject) &&
				File.Exists(DBBuilder.GetDBFile(TheApp.Instance.AppState.LastProject)))
			{
				prjName = TheApp.Instance.AppState.LastProject;
			}

			bool success = false;

			// Repeats until a project loads. Every failure path that does not return sets prjName
			// back to null, so the next pass shows the dialog again.
			do
			{
				if (prjName == null || prjName.Length == 0)
				{
					DialogResult userForm = DialogResult.Ok;

					using (var dlg = new StartProjectForm())
					{
						var ctr = new StartProjectFormController(dlg);
						ctr.FsNameHelper = BrameVel.WinFormGui.IocContainer.GetFileSystemNameHelper();
						ctr.StartAs = startMode;

						// The dialog's load handler is called by hand before ShowModal, so its
						// controller state is prepared before display.
						dlg.StartProjectForm_Load(this, EventArgs.Empty);

						dlg.ShowModal(this);
						userForm = dlg.DialogResult;

						if (userForm == DialogResult.Ok) { prjName = ctr.ProjectName; }
					}
					
					// Cancelling at startup shuts the application down, because there is no
					// project to show. In other modes it only returns false and keeps the current
					// project.
					if (userForm == DialogResult.Cancel)
					{
						if (startMode == StartProjectFormController.StartMode.StartCreateOrOpen)
						{
							this.Close();

							BrameVel.WinFormGui.FrameworkForms.SplashController.CloseForm();

							this.Closing -= new EventHandler<CancelEventArgs>(MainForm_Closing);

							quit = true;
							Eto.Forms.Application.Instance.Quit();
						}

						return false;
					}
				}

				// Reached when the dialog returned neither Ok nor Cancel, or returned Ok with an
				// empty name. The error is reported and nothing is loaded.
				if (prjName == null || prjName.Length == 0)
				{
					System.ApplicationException ee = new System.ApplicationException(Resources.Strings.AppExceptionProjectNameNotChosen);
					TheApp.Instance.CommonUIHelper.FireApplicationException(ee);
					return false;
				}

				// we don't want that user clicks on navPanel while we are deletin all tabs
				using (new NavPanelClicksSemaphore(this.navPanel)) { success = LoadPrjWithSplash(db, prjName, false); }

				#region migrate project to new version
				//ask to migrate project to new version
				if (!success)
				{
					// A first load attempt that fails without forcing an update is treated as a
					// version mismatch. The user is asked whether to migrate, and Yes retries with
					// forceUpdate set to true.
					var dialogResult = DialogResult.None;
					string msg1 = string.Format(Resources.Strings.MessageBodyIncompatibleProjectVersion, prjName)
								+ Environment.NewLine + Environment.NewLine
								+ Resources.Strings.MessageBodyIncompatiblePrjDoYouWantToUpd;
					EtoApp.Instance.ShowMessageBox(() => dialogResult = Eto.Forms.MessageBox.Show(Platform.IsMac ? null : this, msg1, Resources.Strings.MessageTitleSorry, MessageBoxButtons.YesNo, MessageBoxType.Warning));

					if (DialogResult.Yes != dialogResult)
					{
						//forget about project
						prjName = null;
					}
					else
					{
						// we don't want that user clicks on navPanel while we are deletin all tabs
						using (new NavPanelClicksSemaphore(this.navPanel)) { success = LoadPrjWithSplash(db, prjName, true); }
						if (!success)
						{
							string msg2 = string.Format(Resources.Strings.MessageBodyIncompatibleProjectVersion, prjName)
										+ Environment.NewLine + Environment.NewLine
										+ Resources.Strings.MessageBodyIncompatiblePrjUpdFailed;
							EtoApp.Instance.ShowMessageBox(() => Eto.Forms.MessageBox.Show(Platform.IsMac ? null : this, msg2, Resources.Strings.MessageTitleSorry, MessageBoxButtons.OK, MessageBoxType.Error));

							//forget about project
							prjName = null;
						}
						else
						{
							// Single requires exactly one project whose name matches
							// case-insensitively and throws otherwise. The migrated project's
							// LastModified is set to now.
							var prj = TheApp.Instance.Projects.Single(p => string.Compare(p.Name, prjName, StringComparison.InvariantCultureIgnoreCase) == 0);
							if (prj != null) { prj.LastModified = DateTime.Now; }
						}
					}
				}
				#endregion

				// Only a successful load is remembered as LastProject, so startup reopens it next
				// time.
				if (success)
				{
					TheApp.Instance.AppState.LastProject = prjName;
					TheApp.Instance.AppState.Save();
				}
			} while (!success);

			// When switching projects after startup, tabs whose view is not an ITabFormView, or
			// that cannot survive a project change, are closed. Pages are pushed onto a stack, so
			// they close in reverse of the order GetPages returned them. All application state is
			// then reinitialised.
			if (startMode != StartProjectFormController.StartMode.StartCreateOrOpen)
			{
				//close all tabs requesting close

				Stack<CustomTabPage> pages = new Stack<CustomTabPage>();
				foreach (var tabPage in this.rightPanel.GetPages()) { pages.Push(tabPage); }
				
				while (pages.Count > 0)
				{
					var tp = pages.Pop();
					var subf = tp.GetView() as ITabFormView;
					if (subf == null || !subf.CanSurvivePrjChange) { this.rightPanel.CloseTab(tp); }
				}
				
				TheApp.Instance.ReInitAll();
			}

			var cmd2 = BrameVel.WinFormGui.IocContainer.GetEditionMediator();
			// The title is formatted with the invariant culture as "<last project> - <product name
			// with edition>" and posted to the UI thread.
			var title = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} - {1}", TheApp.Instance.AppState.LastProject, cmd2.ProductNameWithEdition);
			SafeEtoGui.SafePost(() => this.Title = title);

			// Only reached after the loop succeeded, so any false result comes from the earlier
			// returns.
			return true;
		}

		/// <summary>
		/// Runs the whole load inside a delegate handed to SafeEtoGui.SuperSafeSendReturnValue,
		/// which supplies the returned flag. True means db.Init reported success. A
		/// NotSupportedProjectFilePathException found anywhere in the inner-exception chain is
		/// shown and yields false. Any other exception is rethrown.
		/// </summary>
		private static bool LoadPrjWithSplash(DBBuilder db, string prjName, bool forceUpdate)
		{
			bool dbLoaded = false;

			Func<bool> method = new Func<bool>(() =>
			{
				try
				{
					// The splash view and SplashController are linked both ways before loading, so
					// the db event handlers below can write feedback through
					// SplashController.Instance.
					BrameVel.WinFormGui.FrameworkForms.SplashController.ShowSplashScreen(Splash.ShowSplashScreen(true));
					Splash.Instance.Controller = BrameVel.WinFormGui.FrameworkForms.SplashController.Instance;
					BrameVel.WinFormGui.FrameworkForms.SplashController.Instance.View = Splash.Instance;
					BrameVel.WinFormGui.FrameworkForms.SplashController.Instance.Splash_Load(true);

					try { dbLoaded = db.Init(prjName, forceUpdate); }
					catch (Exception exc)
					{
						// Walks from the outer exception through each InnerException. The first
						// NotSupportedProjectFilePathException found is shown in a box and ends
						// the load with dbLoaded still false.
						for (Exception ie = exc; ie != null; ie = ie.InnerException)
						{
							if (ie is NotSupportedProjectFilePathException)
							{
								TheApp.Instance.CommonUIHelper.ShowExceptionBox(EtoApp.Instance.MainForm, ie);
								return dbLoaded;
							}
						}
						throw;
					}

					// Unregistering before registering keeps each handler attached at most once,
					// even if a previous call left them attached.
					UnRegisterProjectEvents(db);
					RegisterProjectEvents(db);
				}
				finally
				{
					// Runs on every exit, including the early return and a rethrow. It detaches
					// the project event handlers and closes the splash screen.
					UnRegisterProjectEvents(db);
					BrameVel.WinFormGui.FrameworkForms.SplashController.CloseForm();
				}
				return dbLoaded;
			});

			dbLoaded = SafeEtoGui.SuperSafeSendReturnValue<bool>(method);

			return dbLoaded;
		}

		/// <summary>
		/// Hooks the eight project lifecycle events that feed progress text to the splash screen.
		/// </summary>
		static void RegisterProjectEvents(DBBuilder db)
		{
			db.ProjectLoading += new EventHandler(db_ProjectLoading);
			db.ProjectLoaded += new EventHandler(db_ProjectLoaded);
			db.ProjectUpdating += new EventHandler(db_ProjectUpdating);
			db.ProjectUpdated += new EventHandler(db_ProjectUpdated);
			db.ProjectBackingUp += new EventHandler(db_ProjectBackingUp);
			db.ProjectBackedUp += new EventHandler(db_ProjectBackedUp);
			db.ProjectCreating += new EventHandler(db_ProjectCreating);
			db.ProjectCreated += new EventHandler(db_ProjectCreated);
		}

		/// <summary>
		/// Removing a freshly created delegate works because delegate equality compares target and
		/// method. Since these handlers are static, each -= removes the matching subscription.
		/// </summary>
		static void UnRegisterProjectEvents(DBBuilder db)
		{
			db.ProjectLoading -= new EventHandler(db_ProjectLoading);
			db.ProjectLoaded -= new EventHandler(db_ProjectLoaded);
			db.ProjectUpdating -= new EventHandler(db_ProjectUpdating);
			db.ProjectUpdated -= new EventHandler(db_ProjectUpdated);
			db.ProjectBackingUp -= new EventHandler(db_ProjectBackingUp);
			db.ProjectBackedUp -= new EventHandler(db_ProjectBackedUp);
			db.ProjectCreating -= new EventHandler(db_ProjectCreating);
			db.ProjectCreated -= new EventHandler(db_ProjectCreated);
		}

		/// <summary>
		/// Each "-ing" event sets a localized progress line on the splash.
		/// </summary>
		static void db_ProjectCreating(object sender, EventArgs e)
		{
			((BrameVel.WinFormGui.FrameworkForms.ISplash)BrameVel.WinFormGui.FrameworkForms.SplashController.Instance).SetFeedback(Resources.Strings.SplashCreatingProject);
		}

		/// <summary>
		/// Each completed event clears the splash feedback to an empty string until the next stage
		/// starts.
		/// </summary>
		static void db_ProjectCreated(object sender, EventArgs e)
		{
			((BrameVel.WinFormGui.FrameworkForms.ISplash)BrameVel.WinFormGui.FrameworkForms.SplashController.Instance).SetFeedback(string.Empty);
		}

		static void db_ProjectBackingUp(object sender, EventArgs e)
		{
			((BrameVel.WinFormGui.FrameworkForms.ISplash)BrameVel.WinFormGui.FrameworkForms.SplashController.Instance).SetFeedback(Resources.Strings.SplashBackingUpProject);
		}

		static void db_ProjectBackedUp(object sender, EventArgs e)
		{
			((BrameVel.WinFormGui.FrameworkForms.ISplash)BrameVel.WinFormGui.FrameworkForms.SplashController.Instance).SetFeedback(string.Empty);
		}

		static void db_ProjectLoading(object sender, EventArgs e)
		{
			((BrameVel.WinFormGui.FrameworkForms.ISplash)BrameVel.WinFormGui.FrameworkForms.SplashController.Instance).SetFeedback(Resources.Strings.SplashLoadingProject);
		}

		static void db_ProjectLoaded(object sender, EventArgs e)
		{
			((BrameVel.WinFormGui.FrameworkForms.ISplash)BrameVel.WinFormGui.FrameworkForms.SplashController.Instance).SetFeedback(string.Empty);
		}

		static void db_ProjectUpdating(object sender, EventArgs e)
		{
			((BrameVel.WinFormGui.FrameworkForms.ISplash)BrameVel.WinFormGui.FrameworkForms.SplashController.Instance).SetFeedback(Resources.Strings.SplashUpdatingProject);
		}

		static void db_ProjectUpdated(object sender, EventArgs e)
		{
			((BrameVel.WinFormGui.FrameworkForms.ISplash)BrameVel.WinFormGui.FrameworkForms.SplashController.Instance).SetFeedback(string.Empty);
		}

		/// <summary>
		/// Commands from the bus can arrive on any thread, so they are posted to the UI thread
		/// before being handled.
		/// </summary>
		void Commands_CommandInvoked(object sender, CommandEventArgs e)
		{
			this.SafeProcessCommand(e);
		}

		/// <summary>
		/// Processes the command inline, without posting to the UI thread first.
		/// </summary>
		void navPanel_CmdClicked(object sender, CommandEventArgs e)
		{
			this.ProcessCommand(e);
		}

		void SafeProcessCommand(CommandEventArgs e)
		{
			SafeEtoGui.SafePost(() => this.ProcessCommand(e));
		}

		/// <summary>
		/// Dispatches one command to the dialog or tab that serves it; a null argument is ignored.
		/// For commands that need a crawling session, one is taken from the event or picked by the
		/// user. When no session results, nothing opens.
		/// </summary>
		void ProcessCommand(CommandEventArgs e)
		{
			if (e == null) { return; }

			DialogResult dialogResult;

			switch (e.CommandType)
			{
				// Re-dispatches by the session's crawl type. A plain crawl jumps to NewCrawl,
				// while sitemap and truncated crawls jump to CrawlSitemap. Any other type, or a
				// missing session, shows the session list instead.
				case CommandType.SettingsCrawlRefresh:
					if (e.CrawlingSession != null) 
					{
						if (e.CrawlingSession.CrawlType == EnumCrawlType.Crawl) { goto case CommandType.NewCrawl; }
						if (e.CrawlingSession.CrawlType == EnumCrawlType.Sitemap || e.CrawlingSession.CrawlType == EnumCrawlType.StartTruncatedCrawl) { goto case CommandType.CrawlSitemap; }
					}
					TheApp.Instance.Commands.Invoke(CommandType.ShowCrawlSessions);
					break;

				// The form is prefilled only from a plain-crawl session. Its parameters are
				// captured when the default button is clicked and read again on Ok. A tab is
				// opened only when the dialog returns Ok with non-null parameters.
				case CommandType.NewCrawl:
					{
						CrawlingSessionParameters crawlParams = null;
						if (e.CrawlingSession != null) { crawlParams = CrawlingSessionParameters.CreateFromCrawlSession(e.CrawlingSession); }
					
						dialogResult = DialogResult.Cancel;
						
						using (NewCrawlFormView frm = new NewCrawlFormView())
						{
							// Centres the dialog within the main window. For example, a 1200x800
							// window and a 600x400 form give the location (300, 200).
							frm.Location = new Eto.Drawing.Point((Width - frm.Width) / 2, (Height - frm.Height) / 2);

							frm.PanelMiddleVisible = false;

							var controller = new NewCrawlFormController(frm);
                            if (crawlParams != null && crawlParams.CrawlType == EnumCrawlType.Crawl) { controller.SetCrawlParameters(crawlParams); }

							frm.DefaultButton.Click += (a, b) => crawlParams = controller.GetCrawlParameters();

							frm.ShowModal(this);
							dialogResult = frm.DialogResult;

							if (dialogResult == Eto.Forms.DialogResult.Ok) { crawlParams = controller.GetCrawlParameters(); }
						}
						if (dialogResult == Eto.Forms.DialogResult.Ok && crawlParams != null) { this.rightPanel.CreateTab(e.CommandType, crawlParams); }
					}
					break;

				// Mirrors NewCrawl, but prefills only from sitemap or truncated-crawl sessions.
				case CommandType.CrawlSitemap:
					
					CrawlingSessionParameters smp = null;
					if (e.CrawlingSession != null) { smp = CrawlingSessionParameters.CreateFromCrawlSession(e.CrawlingSession); }

					// open form
					dialogResult = DialogResult.Cancel;
					using (BrameVel.EtoFormGui.Forms.CrawlSitemapForm frm = new BrameVel.EtoFormGui.Forms.CrawlSitemapForm())
					{
						frm.ParentSize = this.Size;

						var controller = frm.Controller;
						if (smp != null && (smp.CrawlType == EnumCrawlType.Sitemap || smp.CrawlType == EnumCrawlType.StartTruncatedCrawl)) { controller.SetCrawlParameters(smp); }

						frm.ShowModal(this);
						dialogResult = frm.DialogResult;

						if (dialogResult == Eto.Forms.DialogResult.Ok) { smp = controller.GetCrawlParameters(); }
					}
					if (dialogResult == Eto.Forms.DialogResult.Ok && smp != null) { this.rightPanel.CreateTab(e.CommandType, smp); }

					break;

				case CommandType.CrawlSessionList:

					CrawlingSessionParameters p = null;
					dialogResult = DialogResult.Cancel;
					using (CrawlListForm frm = new CrawlListForm())
					{
						frm.ShowModal(this);
						dialogResult = frm.DialogResult;
						if (dialogResult == Eto.Forms.DialogResult.Ok) { p = frm.GetCrawlParameters(); }
					}
					if (dialogResult == Eto.Forms.DialogResult.Ok && p != null) { this.rightPanel.CreateTab(e.CommandType, p); }
					break;

				// A non-Ok result returns from ProcessCommand at once. Otherwise one tab opens for
				// each parameter set the form returned, in list order.
				case CommandType.CrawlMulti:
					
					List<CrawlingSessionParameters> prms = null;
					using (BrameVel.EtoFormGui.Forms.CrawlMultiForm frm = new BrameVel.EtoFormGui.Forms.CrawlMultiForm(this.Size))
					{
						frm.ShowModal(this);

						if (frm.DialogResult != Eto.Forms.DialogResult.Ok) { return; }

						prms = frm.Result;
					}

					foreach (CrawlingSessionParameters x in prms) { this.rightPanel.CreateTab(e.CommandType, x); }
					break;

				// These commands go through CreateOrSelectTab, while ShowSynonims and the analysis
				// commands further down call CreateTab.
				case CommandType.ShowSerp:
					{
						BrameVel.Spider.DB.Entities.CrawlingSession session = e.CrawlingSession;
						if (session == null) { session = PickASession(); }
						if (session == null) { break; }

						this.rightPanel.CreateOrSelectTab(e.CommandType, session);
					}
					break;

				case CommandType.ShowPageWeight:
					{
						BrameVel.Spider.DB.Entities.CrawlingSession session = e.CrawlingSession;
						if (session == null) { session = PickASession(); }
						if (session == null) { break; }

						this.rightPanel.CreateOrSelectTab(e.CommandType, session);
					}
					break;

				case CommandType.ShowGridResults:
					{
						BrameVel.Spider.DB.Entities.CrawlingSession session = e.CrawlingSession;
						if (session == null) { session = PickASession(); }
						if (session == null) { break; }

						// Bundles the session with the filter and page counts from the event, so
						// the grid tab opens with that filter state.
						var holder = new CrawlingSessionHolder()
						{
							CrawlingSession = session,
							FilterText = e.FilterText,
							CrawledPages = e.CrawledPages,
							TotPages = e.TotPages,
                            CustomFilter = e.CustomFilter
						};

						this.rightPanel.CreateOrSelectTab(e.CommandType, holder); 
					}
					break;

				// Passes the event's session straight through, null included, without asking the
				// user to pick one.
				case CommandType.ShowDuplicates:
					this.rightPanel.CreateOrSelectTab(e.CommandType, e.CrawlingSession);
					break;

				case CommandType.ShowSynonims:
					{
						BrameVel.Spider.DB.Entities.CrawlingSession session = e.CrawlingSession;
						if (session == null) { session = PickASession(); }
						if (session == null) { break; }

						this.rightPanel.CreateTab(e.CommandType, session); 
					}
					break;

				case CommandType.Optimize:
					{
						BrameVel.Spider.DB.Entities.CrawlingSession session = e.CrawlingSession;
						if (session == null) { session = PickASession(); }
						if (session == null) { break; }

						this.rightPanel.CreateTab(e.CommandType, session); 
					}
					break;

				case CommandType.SearchEngineRanking:
					{
						BrameVel.Spider.DB.Entities.CrawlingSession session = e.CrawlingSession;
						if (session == null) { session = PickASession(); }
						if (session == null) { break; }

						this.rightPanel.CreateTab(e.CommandType, session); 
					}
					break;

				case CommandType.ShowCrawlView:
					{
						BrameVel.Spider.DB.Entities.CrawlingSession session = e.CrawlingSession;
						if (session == null) { session = PickASession(); }
						if (session == null) { break; }

						this.rightPanel.CreateTab(e.CommandType, session); 
					}
					break;

				case CommandType.ShowMap:
				case CommandType.AccessibilityTest:
					{
						BrameVel.Spider.DB.Entities.CrawlingSession session = e.CrawlingSession;
						if (session == null) { session = PickASession(); }
						if (session == null) { break; }

						this.rightPanel.CreateTab(e.CommandType, session); 
					}
					break;

				case CommandType.StartPage:
					this.rightPanel.CreateOrSelectTab(e.CommandType, null);
					break;

				case CommandType.HTMLValidatorChecker:
					{
						BrameVel.Spider.DB.Entities.CrawlingSession session = e.CrawlingSession;
						if (session == null) { session = PickASession(); }
						if (session == null) { break; }

						this.rightPanel.CreateTab(e.CommandType, session); 
					}

					break;

				case CommandType.LinkInspector:
					{
						// Editions that cannot launch the links inspector report an
						// EditionException through CommonUIHelper, carrying this command.
						if (!BrameVel.WinFormGui.IocContainer.GetEditionMediator().CanLaunchLinksInspector)
						{
							TheApp.Instance.CommonUIHelper.FireApplicationException(new EditionException() { Command = e.CommandType });
						}

						BrameVel.Spider.DB.Entities.CrawlingSession session = e.CrawlingSession;
						if (session == null) { session = PickASession(); }
						if (session == null) { break; }

						// The inspector starts from both the session and the link-finder options
						// carried by the event.
						LinkInspectorStartData data = new LinkInspectorStartData(session, e.LinkFinderOptions);
						this.rightPanel.CreateTab(e.CommandType, data); 
					}
					break;

				case CommandType.ImageInspector:
					{
						if (!BrameVel.WinFormGui.IocContainer.GetEditionMediator().CanLaunchImagesInspector)
						{
							TheApp.Instance.CommonUIHelper.FireApplicationException(new EditionException() { Command = e.CommandType });
						}

						BrameVel.Spider.DB.Entities.CrawlingSession session = e.CrawlingSession;
						if (session == null) { session = PickASession(); }
						if (session == null) { break; }

						this.rightPanel.CreateTab(e.CommandType, session); 
					}
					break;

				case CommandType.ViewHTML:
					{
						BrameVel.Spider.DB.Entities.CrawlingSession session = e.CrawlingSession;
						if (session == null) { session = PickASession(); }
						if (session == null) { break; }

						this.rightPanel.CreateTab(e.CommandType, session); 
					}
					break;

				// All of these tools share one path: resolve a session, then CreateOrSelectTab
				// with it.
				case CommandType.ShowExtractor:
				case CommandType.HtmlSuggestions:
				case CommandType.UrlSuggestions:
				case CommandType.PerfSuggestions:
				case CommandType.InternationalSuggestions:
				case CommandType.GASuggestions:
				case CommandType.Readability:
				case CommandType.FilterCustom:
				case CommandType.SitemapCreate:
				case CommandType.ViewStoredRobotsTxt:
					{
						BrameVel.Spider.DB.Entities.CrawlingSession session = e.CrawlingSession;
						if (session == null) { session = PickASession(); }
						if (session == null) { break; }

						this.rightPanel.CreateOrSelectTab(e.CommandType, session);
					}
					break;

				case CommandType.ManageSessions:
					this.rightPanel.CreateOrSelectTab(e.CommandType, e.CrawlingSession);
					break;

				case CommandType.ShowSearchSystem:
					{
						// Placeholder commands show the enum name followed by the not-implemented
						// text.
						CommandType cmd = CommandType.ShowSearchSystem;
						ShowNotYetImplementedMessage(cmd.ToString());
					}
					break;

				case CommandType.ShowCopescape:
					{
						CommandType cmd = CommandType.ShowCopescape;
						ShowNotYetImplementedMessage(cmd.ToString());
					}
					break;

				case CommandType.SearchReplace:
					{
						CommandType cmd = CommandType.SearchReplace;
						ShowNotYetImplementedMessage(cmd.ToString());
					}
					break;

				case CommandType.OtimizerOnPage:
					{
						CommandType cmd = CommandType.OtimizerOnPage;
						ShowNotYetImplementedMessage(cmd.ToString());
					}
					break;

				case CommandType.keywordDensity:
					{
						BrameVel.Spider.DB.Entities.CrawlingSession session = e.CrawlingSession;
						if (session == null) { session = PickASession(); }
						if (session == null) { break; }

						this.rightPanel.CreateTab(e.CommandType, session); 
					}
					break;

				case CommandType.keywordDensityAnalyzer:
					this.rightPanel.CreateOrSelectTab(e.CommandType, null);
					break;

				case CommandType.MorePattern:
					{
						CommandType cmd = CommandType.MorePattern;
						ShowNotYetImplementedMessage(cmd.ToString());
					}
					break;

				// Only happens when double-clicking a link to a crawlsession project;
				// otherwise (File>Open Project) load project UI is invoked without params
				case CommandType.NewProject:
				case CommandType.LoadProjectUI:
					LoadProjectUI(e.StartMode);
					break;

				// Same as LoadProjectUI but honours a forced project name and reports the outcome
				// back to the invoker through e.Failed.
				case CommandType.LoadProjectUIVoid:
					{
						bool ok = LoadProjectUI(e.StartMode, e.ForcedProject);
						e.Failed = !ok;
					}
					break;

				// Ends the application only after every tab agrees to close. Closing is
				// unsubscribed so the tabs are not asked again during shutdown. quit is set so the
				// Closed handler does not call Quit as well.
				case CommandType.Exit:
					if (!this.rightPanel.CloseAllTabs()) { break; }
					this.Closing -= new EventHandler<CancelEventArgs>(MainForm_Closing);

					this.quit = true;
					Eto.Forms.Application.Instance.Quit();
					break;

				case CommandType.OptionsDialog:
						// The options dialog opens on the panel requested by the command.
						BrameVel.WinFormGui.FrameworkForms.OptionsDialogController.PnlForms form = e.InitialOptionsForm;

						using (OptionsDialog frm = new OptionsDialog())
						{
							frm.InitialForm = form;
							frm.ShowModal(this);
						}
						break;
					
				case CommandType.AdministeredSites:
					using (var frm = new AdministeredSitesForm()) { frm.ShowModal(this); }

					break;

				case CommandType.ProductFeedback:
					using (GiveFeedbackForm frm = new GiveFeedbackForm()) { frm.ShowModal(this); }
					break;

				case CommandType.AboutUpgradeEdition:
					// If the notice form is not confirmed with Ok, the method returns. Confirming
					// leads to the not-implemented warning.
					using (RedirectionOnFennodexComNoticeForm frm = new RedirectionOnFennodexComNoticeForm())
					{
						frm.ShowModal(this); if (frm.DialogResult != Eto.Forms.DialogResult.Ok) { return; }
					}
					Eto.Forms.MessageBox.Show(Platform.IsMac ? null : this, Resources.Strings.MessageBodyFeatureNotImplemented, Resources.Strings.MessageTitleSorry, Eto.Forms.MessageBoxButtons.OK, Eto.Forms.MessageBoxType.Warning);
					break;
				
				case CommandType.AboutActivationKey:
					using (ActivationCodeForm frm = new ActivationCodeForm()) { frm.ShowModal(this); }
					break;

				case CommandType.AboutTakeProTrial:
					// The trial form opens only while the app state still allows advertising the
					// trial; otherwise this command does nothing.
					if (TheApp.Instance.AppState.CanAdvertiseProTrial)
					{
						using (ProTrialRegistrationForm frm = new ProTrialRegistrationForm()) { frm.ShowModal(this); }
					}
					break;

				case CommandType.CheckForUpdates:
					using (CheckForUpdatesForm frm = new CheckForUpdatesForm()) { frm.ShowModal(this); }
					break;

				case CommandType.About:
					using (AboutBox frm = new AboutBox())
					{
						// The controller is created only for its effect on the form; the form is
						// not given any other reference to it.
						new AboutBoxController(frm);
						frm.ShowModal(this);
					}
					break;

				case CommandType.SupportAndTechHelp:
					// These help commands open pages built by SiteURL and tagged with a campaign
					// tag. The native window handle is passed along with each launch.
					BrameVel.WinFormGui.Helpers.BrowserLauncher.LaunchTaggedUrl(SiteURL.GetPageUrl(SiteURL.SitePage.Support), CampaignTag.ShowWebPageFromMenu, this.NativeHandle);
					break;

				case CommandType.HelpGettingStarted:
					BrameVel.WinFormGui.Helpers.BrowserLauncher.LaunchTaggedUrl(SiteURL.GetPageUrl(SiteURL.SitePage.GettingStarted), CampaignTag.ShowWebPageFromMenu, this.NativeHandle);
					break;

				case CommandType.BrameVel:
					BrameVel.WinFormGui.Helpers.BrowserLauncher.LaunchTaggedUrl(SiteURL.GetPageUrl(SiteURL.SitePage.Main), CampaignTag.ShowWebPageFromMenu, this.NativeHandle);
					break;

				case CommandType.OurTwitterPage:
					BrameVel.WinFormGui.Helpers.BrowserLauncher.Start("https://twitter.com/example_product", this.NativeHandle);
					break;

				case CommandType.OurGoogleBuzzPage:
					BrameVel.WinFormGui.Helpers.BrowserLauncher.Start("https://plus.google.com/u/0/collection/example", this.NativeHandle);
					break;

				case CommandType.OurFacebookPage:
					BrameVel.WinFormGui.Helpers.BrowserLauncher.Start(SiteURL.GetLocalizedFacebookPageUrl(), this.NativeHandle);
					break;

				case CommandType.NotImplementedMessageBox:
					// Mirrors the edition-exception path of AppExceptionRaised. It shows an
					// optional feature-not-available notice, then invokes the trial or upgrade
					// command.
					if (e.TeaserOptions.ShowNotAvailableWarning)
					{
						var cmd = BrameVel.WinFormGui.IocContainer.GetEditionMediator();

						var msg = string.Format(System.Globalization.CultureInfo.CurrentCulture, Resources.Strings.Edition_FeatureNotAvailable, cmd.Edition, Resources.Strings.ProfessionalEdition);
						EtoApp.Instance.ShowMessageBox(() => Eto.Forms.MessageBox.Show(Platform.IsMac ? null : this, msg, Resources.Strings.MessageTitleInformation, MessageBoxButtons.OK, MessageBoxType.Information));
					}

					TheApp app = TheApp.Instance;
					var cmds = app.Commands;
					if (app.AppState.CanAdvertiseProTrial) { cmds.Invoke(CommandType.AboutTakeProTrial); }
					else { cmds.Invoke(CommandType.AboutUpgradeEdition); }
					break;
				// Any command without a case here gets a generic not-implemented warning.
				default:
					Eto.Forms.MessageBox.Show(Platform.IsMac ? null : this, Resources.Strings.MessageBodyFeatureNotImplemented, Resources.Strings.MessageTitleSorry, Eto.Forms.MessageBoxButtons.OK, Eto.Forms.MessageBoxType.Warning);
					break;
			}
		}

		void ShowNotYetImplementedMessage(string message)
		{
			// The message text is the given name, a blank line, then the localized not-implemented
			// text.
			Eto.Forms.MessageBox.Show(Platform.IsMac ? null : this, string.Format("{0}\n\n{1}", message, Resources.Strings.MessageBodyFeatureNotImplemented), Resources.Strings.MessageTitleSorry, MessageBoxButtons.OK, MessageBoxType.Warning);
		}

		

		BrameVel.Spider.DB.Entities.CrawlingSession PickASession()
		{
			return PickASession(this);
		}

		/// <summary>
		/// With exactly one session it returns that session without asking. With none, it offers to
		/// start a crawl; on Ok it invokes NewCrawl through the command bus and returns null. With
		/// several, it shows a picker and returns the chosen session, or null on cancel. Sessions
		/// must be a SessionCollection, or the as-cast yields null and the List constructor throws
		/// ArgumentNullException.
		/// </summary>
		static BrameVel.Spider.DB.Entities.CrawlingSession PickASession(Eto.Forms.Control owner)
		{
			var sessions = new List<BrameVel.Spider.DB.Entities.CrawlingSession>(TheApp.Instance.Sessions as SessionCollection);

			if (sessions.Count == 1) { return sessions[0]; }

			if (sessions.Count == 0)
			{
				DialogResult dr = DialogResult.Cancel;
				using (BrameVel.EtoFormGui.Forms.NoSessionsDialogView frm = new BrameVel.EtoFormGui.Forms.NoSessionsDialogView())
				{
					frm.ShowModal(owner);
					dr = frm.DialogResult;
				}
				if (dr == DialogResult.Ok) { TheApp.Instance.Commands.Invoke(CommandType.NewCrawl); }

				return null;
			}

			BrameVel.Spider.DB.Entities.CrawlingSession session = null;
			using (BrameVel.EtoFormGui.Forms.SessionPickerView frm = new BrameVel.EtoFormGui.Forms.SessionPickerView())
			{
				var ctr = new SessionPickerController(frm);
				ctr.SetSessionList(sessions);

				frm.ShowModal(owner);
				
				if (frm.DialogResult == DialogResult.Ok) { session = frm.SelectedSession; }
			}

			return session;
		}
		#endregion

		#region Other Commands

		/// <summary>
		/// Shows the expired-trial form with the given text; returns true only when the user closes
		/// it with Ok.
		/// </summary>
		public bool ShowProTrialExpiredForm(string formMessage, string formHeading)
		{
			bool ok = false;
			using (BrameVel.EtoFormGui.Forms.ProTrialExpiredForm frm = new BrameVel.EtoFormGui.Forms.ProTrialExpiredForm())
			{
				frm.Message = formMessage;
				frm.Heading = formHeading;

				frm.ShowModal(this);
				if (frm.DialogResult == DialogResult.Ok) { ok = true; }
			}
			return ok;
		}

		#endregion


		#region Eto.Designer
		/// <summary>
		/// Sets an initial title, which LoadProjectUI replaces once a project loads, and maximizes
		/// the window. The menu bar starts with only the language item before being passed to
		/// MenuHelper.BuildMenu.
		/// </summary>
		private void InitializeComponent()
		{
			this.Title = "My first project";
			this.Maximize();

			Eto.Forms.MenuBar menu = new Eto.Forms.MenuBar
			{
				IncludeSystemItems = MenuBarSystemItems.None,

				//The structure of the menu.
				Items =
				{
					bmiLanguage
				}
			};
			this.Menu = menu;
			BrameVel.EtoFormGui.Helpers.MenuHelper.BuildMenu(menu);
		}

		#endregion
	}
}
