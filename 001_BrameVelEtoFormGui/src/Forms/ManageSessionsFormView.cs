/*
 * Shows the stored crawl sessions in a grid and drives the session actions from a toolbar and a
 * right-click menu, handing the work itself to ManageSessionsFormController. The constructor
 * builds the columns, then turns one ordered list of ActionHolder entries into toolbar buttons and
 * menu commands, so both surfaces share the same actions, texts and enabled state. Selection,
 * clicks, deletion progress and changes to the session collection all go through SetButtonsStatus
 * to enable or disable the buttons. Renaming is an in-grid edit that DoRenameSession opens and
 * dgvData_CellEdited completes, with the old name held in fields between the two calls.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Resources;
using Eto.Drawing;
using Eto.Forms;
using HtmlAgilityPack;
using BrameVel.EtoFormGui.Controls;
using BrameVel.EtoFormGui.Controls.DataGridViewEx;
using BrameVel.EtoFormGui.Helpers;
using BrameVel.EtoFormGui.ObjectModel;
using BrameVel.Spider;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui;
using BrameVel.WinFormGui.EditionMediators;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Tools;
using Command = Eto.Forms.Command;
using CommandType = BrameVel.WinFormGui.ObjectModel.CommandType;
using GridCellMouseEventArgs = Eto.Forms.GridCellMouseEventArgs;
using Point = Eto.Drawing.Point;
using Resources = BrameVel.WinFormGui.Resources.Strings;
using SessionHeadDescriptorController = BrameVel.WinFormGui.Controls.SessionHeadDescriptorController;
using IocContainer = BrameVel.WinFormGui.IocContainer;

namespace BrameVel.EtoFormGui.Forms
{
	/*
	 * This side of the view does not operate modifications on CrawlingSession objects: changes are actually persisted in the Controller. 
	 * The instance of these objects is present in the DataGridViewEx DataStore.
	 */
	public partial class ManageSessionsFormView : TabFormView, IManageSessionsFormView, ILocalizedTitle, ICloseView, IClosableForm
	{
		#region fields

		/// <summary>
		/// Created near the end of the constructor, after the action lambdas that use it; those
		/// lambdas read the field only when an action runs.
		/// </summary>
		private readonly ManageSessionsFormController controller;

		/// <summary>
		/// Fixed order of all actions; this order sets both the toolbar layout and the context-menu
		/// order.
		/// </summary>
		private readonly List<ActionHolder> actionHolders;
		/// <summary>
		/// Items of the horizontal StackLayout in the first layout row; buttons are inserted here
		/// and SetButtonsStatus scans it.
		/// </summary>
		private readonly Collection<StackLayoutItem> toolbarItems;
		private readonly Bitmap bmpToolbarSeparator;
		private GridColumnEx colId;
		private GridColumnEx colSessionName;
		private GridColumnEx colBaseUri;
		private GridColumnEx colCrawlType;
		private GridColumnEx colStartDate;
		private GridColumnEx colEndDate;
		private GridColumnEx colFetchedUrls;
		private GridColumnEx colCrawlDuration;
		private GridColumnEx colCompletionReason;
		private GridColumnEx colDomain;
		private bool crawlingSessionOldNameSet;
		private string crawlingSessionOldName;
		private ContextMenu contextMenu;
		/// <summary>
		/// Row index copied for the deferred callback in DoRenameSession.
		/// </summary>
		private int rowIndex1;
		/// <summary>
		/// Set by the first OnLoad so its setup runs once even if the form is loaded again.
		/// </summary>
		private bool loaded;

		#endregion

		#region constructor

		public ManageSessionsFormView()
		{
			// Loaded before the toolbar loop, which draws one of these images per separator.
			bmpToolbarSeparator = Bitmap.FromResource("BrameVel.EtoFormGui.Images.ToolbarSeparator.png");

			InitializeComponent();

			// Passed to each AddPickColumn call together with the column's flags.
			var type = typeof(ManageSessionsForm);
			// Each pick column pairs a display binding, which turns the value into text, with a
			// raw selector that keeps the underlying value and its type (int here).
			dgvData.AddPickColumn<CrawlingSession>
			(
				colId = new GridColumnEx
				{
					Name = "colId",
					DataCell = new TextBoxCell
					{
						Binding = Binding.Property<CrawlingSession, int>(r => r.Id).Convert(s => s.ToString()),
						TextAlignment = TextAlignment.Right
					},
					Resizable = true,
					Editable = false,
					Sortable = true,
					Width = 43
				},
				type, true, false, true,
				raw => raw.Id, typeof(int), true, TextAlignment.Right
			);

			// Column index 1; DoRenameSession opens its edit at this index.
			dgvData.AddPickColumn<CrawlingSession>
			(
				colSessionName = new GridColumnEx
				{
					Name = "colSessionName",
					DataCell = new TextBoxCell
					{
						Binding = Binding.Property<CrawlingSession, string>(r => r.SessionName)
					},
					Editable = false,
					Sortable = true,
					Width = 150
				},
				type, true, false, true,
				raw => raw.SessionName, typeof(string)
			);

			dgvData.AddPickColumn<CrawlingSession>(
				colBaseUri = new GridColumnEx
				{
					Name = "colBaseUri",
					DataCell = new TextBoxCell("BaseUri"),
					Editable = false,
					Sortable = true,
					Width = 150
				},
				type, true, false, true,
				raw => raw.BaseUri, typeof(string)
			);

			dgvData.AddPickColumn<CrawlingSession>
			(
				colCrawlType = new GridColumnEx
				{
					Name = "colCrawlType",
					DataCell = new TextBoxCell
					{
						Binding = Binding.Property<CrawlingSession, string>(r => CrawlSessionWindowController.GetTextualCrawlType(r.CrawlType)),
						TextAlignment = TextAlignment.Center
					},
					Resizable = true,
					Editable = false,
					Sortable = true,
					Width = 85
				},
				type, true, false, true,
				raw => CrawlSessionWindowController.GetTextualCrawlType(raw.CrawlType), typeof(string), true, TextAlignment.Center
			);

			// The column Name drops the "col" prefix, and Instance_LanguageChanged uses that same
			// name in the resource key "FetchedUrls.HeaderText".
			dgvData.AddPickColumn<CrawlingSession>(
				colFetchedUrls = new GridColumnEx
				{
					Name = "FetchedUrls",
					DataCell = new TextBoxCell("FetchedUrls")
					{
						TextAlignment = TextAlignment.Right
					},
					Editable = false,
					Sortable = true,
					Width = 66
				},
				type, true, false, true,
				raw => raw.FetchedUrls, typeof(int), true, TextAlignment.Right
			);

			// Displayed as a short date string, while the raw selector keeps the DateTime.
			dgvData.AddPickColumn<CrawlingSession>
			(
				colStartDate = new GridColumnEx
				{
					Name = "colStartDate",
					DataCell = new TextBoxCell
					{
						Binding = Binding.Property<CrawlingSession, string>(r => FormatHelper.GetShortDateTimeString(r.StartDate)),
						TextAlignment = TextAlignment.Center
					},
					Editable = false,
					Sortable = true,
					Width = 80
				},
				type, true, false, true,
				raw => raw.StartDate, typeof(DateTime), true, TextAlignment.Center
			);

			// Also named without "col"; its header key is "EndDate.HeaderText".
			dgvData.AddPickColumn<CrawlingSession>(
				colEndDate = new GridColumnEx
				{
					Name = "EndDate",
					DataCell = new TextBoxCell
					{
						Binding = Binding.Property<CrawlingSession, string>(r => FormatHelper.GetShortDateTimeString(r.EndDate)),
						TextAlignment = TextAlignment.Center
					},
					Editable = false,
					Sortable = true,
					Width = 80
				},
				type, true, false, false,
				raw => raw.EndDate, typeof(DateTime), true, TextAlignment.Center
			);

			// Duration is text in both the binding and the raw selector, and the raw type is
			// string.
			dgvData.AddPickColumn<CrawlingSession>
			(
				colCrawlDuration = new GridColumnEx
				{
					Name = "colCrawlDuration",
					DataCell = new TextBoxCell
					{
						Binding = Binding.Property<CrawlingSession, string>(r => StartPageForm.FormatDuration(r.CrawlDuration)),
						TextAlignment = TextAlignment.Right
					},
					Resizable = true,
					Editable = false,
					Sortable = true,
					Width = 100
				},
				type, true, false, true,
				raw => StartPageForm.FormatDuration(raw.CrawlDuration), typeof(string), true, TextAlignment.Right
			);

			dgvData.AddPickColumn<CrawlingSession>
			(
				colCompletionReason = new GridColumnEx
				{
					Name = "colCompletionReason",
					DataCell = new TextBoxCell
					{
						Binding = Binding.Property<CrawlingSession, string>(r => SessionHeadDescriptorController.GetTextualCompletionReason(r.CompletionReason)),
						TextAlignment = TextAlignment.Center
					},
					Resizable = true,
					Editable = false,
					Sortable = true,
					Width = 120
				},
				type, true, false, true,
				raw => SessionHeadDescriptorController.GetTextualCompletionReason(raw.CompletionReason), typeof(string), true, TextAlignment.Center
			);

			dgvData.AddPickColumn<CrawlingSession>(
				colDomain = new GridColumnEx
				{
					Name = "colDomain",
					DataCell = new TextBoxCell("Domain"),
					Editable = false,
					Sortable = true,
					Width = 68
				},
				type, true, false, false,
				raw => raw.Domain, typeof(string), true, TextAlignment.Center
			);

			// Id, name and base URI are the columns passed to the grid as mandatory.
			dgvData.MandatoryColumns = new List<object>() { colId, colSessionName, colBaseUri };
			// Commits a rename that DoRenameSession started.
			dgvData.CellEdited += dgvData_CellEdited;

			// Holders with SeparatorFirst open a new group in both the toolbar and the menu.
			// IsEnabled, where present, reads a licence flag from the edition mediator.
			actionHolders = new List<ActionHolder>
			{
				new ActionHolder(CommandType.New)
				{
					// New is the only holder with SkipFromContextMenu, so it has no MenuItem and
					// the later loops check for null.
					CommandAction = () => controller.NewCrawl(),
					TextSetter = () => ActionHolder.resMan.GetString("btnNewCrawl.ToolTipText"),
					SeparatorFirst = true,
					SkipFromContextMenu = true
				},
				new ActionHolder(CommandType.CrawlAgain)
				{
					CommandAction = () => controller.CrawlAgain(),
					TextSetter = () => ActionHolder.resMan.GetString("miCrawlAgain.Text"),
					SeparatorFirst = true
				},

				new ActionHolder(CommandType.CrawlSessionInspection)
				{
					CommandAction = () => controller.LaunchCommand(CommandType.CrawlSessionInspection),
					TextSetter = () => ActionHolder.resMan.GetString("miViewAsCrawlSession.Text"),
					SeparatorFirst = true
				},
				new ActionHolder(CommandType.SiteIndexInspection)
				{
					CommandAction = () => controller.LaunchCommand(CommandType.SiteIndexInspection),
					TextSetter = () => ActionHolder.resMan.GetString("miViewAsSiteIndex.Text")
				},
				new ActionHolder(CommandType.TabularInspection)
				{
					CommandAction = () => controller.LaunchCommand(CommandType.TabularInspection),
					TextSetter = () => ActionHolder.resMan.GetString("miViewTabular.Text")
				},

				new ActionHolder(CommandType.HtmlSuggestion)
				{
					CommandAction = () => controller.LaunchCommand(CommandType.HtmlSuggestion),
					TextSetter = () => ActionHolder.resMan.GetString("miHtmlSuggestions.Text"),
					SeparatorFirst = true
				},
				new ActionHolder(CommandType.UrlSuggestion)
				{
					CommandAction = () =>controller.LaunchCommand(CommandType.UrlSuggestion),
					TextSetter = () => ActionHolder.resMan.GetString("miUrlSuggestions.Text"),
					IsEnabled = mediator => mediator.CanLaunchUrlSugg
				},
				new ActionHolder(CommandType.ImagesInspection)
				{
					CommandAction = () => controller.LaunchCommand(CommandType.ImagesInspection),
					TextSetter = () => ActionHolder.resMan.GetString("miImagesInspection.Text"),
					IsEnabled = mediator => mediator.CanLaunchImagesInspector
				},
				new ActionHolder(CommandType.LinksInspection)
				{
					CommandAction = () => controller.LaunchCommand(CommandType.LinksInspection),
					TextSetter = () => ActionHolder.resMan.GetString("miLinksInspection.Text"),
					IsEnabled = mediator => mediator.CanLaunchLinksInspector
				},
				new ActionHolder(CommandType.PerformanceSuggestion)
				{
					CommandAction = () => controller.LaunchCommand(CommandType.PerformanceSuggestion),
					TextSetter = () => ActionHolder.resMan.GetString("miPerformanceSuggestions.Text"),
					IsEnabled = mediator => mediator.CanLaunchPerfSugg
				},
				new ActionHolder(CommandType.InternationalSuggestion)
				{
					CommandAction = () => controller.LaunchCommand(CommandType.InternationalSuggestion),
					TextSetter = () => ActionHolder.resMan.GetString("miInternationalSuggestions.Text"),
					IsEnabled = mediator => mediator.CanLaunchIntSugg
				},
				new ActionHolder(CommandType.AnalyticsSuggestion)
				{
					CommandAction = () => controller.LaunchCommand(CommandType.AnalyticsSuggestion),
					TextSetter = () => ActionHolder.resMan.GetString("miGASuggestions.Text"),
					IsEnabled = mediator => mediator.CanLaunchGaSugg
				},
				new ActionHolder(CommandType.ReadabilitySuggestion)
				{
					CommandAction = () => controller.LaunchCommand(CommandType.ReadabilitySuggestion),
					TextSetter = () => ActionHolder.resMan.GetString("miReadabilitySuggestions.Text"),
					IsEnabled = mediator => mediator.CanLaunchReadSugg
				},
				new ActionHolder(CommandType.DataExtraction)
				{
					CommandAction = () => controller.LaunchCommand(CommandType.DataExtraction),
					TextSetter = () => ActionHolder.resMan.GetString("miDataExtraction.Text"),
					IsEnabled = mediator => mediator.CanExtractData
				},
				new ActionHolder(CommandType.CustomFilter)
				{
					CommandAction = () => controller.LaunchCommand(CommandType.CustomFilter),
					TextSetter = () => ActionHolder.resMan.GetString("miCustomFilter.Text"),
					IsEnabled = mediator => mediator.CanUseCustomFilters
				},

				new ActionHolder(CommandType.CreateNewSitemap)
				{
					CommandAction = () => controller.LaunchCommand(CommandType.CreateNewSitemap),
					TextSetter = () => ActionHolder.resMan.GetString("miCreateNewSitemap.Text"),
					SeparatorFirst = true
				},
				new ActionHolder(CommandType.ViewSessionRobotsTxt)
				{
					CommandAction = () => controller.LaunchCommand(CommandType.ViewSessionRobotsTxt),
					TextSetter = () => ActionHolder.resMan.GetString("miViewSessionRobotsTxt.Text")
				},

				new ActionHolder(CommandType.None)
				{
					BitmapEnabled = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Edit.png"),
					BitmapDisabled = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Edit_Disabled.png"),
					CommandAction = () => controller.RenameSession(),
					TextSetter = () => ActionHolder.resMan.GetString("miRenameSession.Text"),
					SeparatorFirst = true
				},
				new ActionHolder(CommandType.None)
				{
					BitmapEnabled = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Delete.png"),
					BitmapDisabled = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Delete_Disabled.png"),
					CommandAction = () => controller.RemoveSession(),
					TextSetter = () => ActionHolder.resMan.GetString("miRemoveSession.Text")
				}
			};
			
			// Relies on the layout from InitializeComponent: the content is a TableLayout whose
			// first row holds the horizontal StackLayout with the total label and count box.
			this.toolbarItems = ((StackLayout)((TableLayout)Content).Rows[0].Cells[0].Control).Items;
			// Starts after those two existing items. Example: New (separator) takes indexes 2, 3
			// and 4, CrawlAgain (separator) takes 5, 6 and 7, and SiteIndexInspection (no
			// separator) takes a spacer at 8 and its button at 9.
			var indexPosition = 2;
			// Width of the spacer placed after a separator image; 5 on Mac, 2 elsewhere.
			var valueToAdd = Platform.IsMac ? 5 : 2;
			// Width of the spacer placed before a button that has no separator.
			var valueToAdd2 = Platform.IsMac ? 5 : 5;
			foreach (var ah in actionHolders)
			{
				if (ah.SeparatorFirst)
				{
					toolbarItems.Insert(indexPosition++, new StackLayoutItem(new ImageView { Image = bmpToolbarSeparator, Width = 11, Height = 18 }));
					toolbarItems.Insert(indexPosition++, new StackLayoutItem(new Label { Width = valueToAdd }));
				}
				else
					toolbarItems.Insert(indexPosition++, new StackLayoutItem(new Label { Width = valueToAdd2 }));

				// The Tag holds the holder's CommandType, which SetButtonsStatus casts back to
				// decide the enabled state. Rename and delete carry CommandType.None.
				var cmd = new CustomImageLinkButton
				{
					ImageActive = ah.BitmapEnabled,
					ImageDisabled = ah.BitmapDisabled,
					BackgroundColorActive = Color.FromRgb(0xC5D6FF),
					BackgroundColorPassive = SystemColors.Control,
					Tag = ah.Command,
					Width = 18, Height = 18,
					ToolTip = ah.TextSetter()
				};
				// The lambda captures this loop's holder, so each button runs its own action.
				cmd.Click += (sender, e) => ah.CommandAction();
				toolbarItems.Insert(indexPosition++, new StackLayoutItem(cmd));

				// Kept so instance_editionChanged and Instance_LanguageChanged can reach the
				// button later.
				ah.ImageButton = cmd;
			}

			dgvData.SelectionChanged += grid_SelectionChanged;
			dgvData.RightMouseButtonClicked += dgvData_RightMouseButtonClicked;
			dgvData.CellClick += dgvData_CellClick;

			#region context menu
			// One menu instance, refilled on each right click.
			contextMenu = new ContextMenu();
			// Needs actionHolders to be filled first, because it creates the Command objects those
			// holders then carry.
			CreateRowsMenuItems();
			#endregion

			#region EmptyGridControl
			// Created before LoadSessions because SelectRow may raise the SelectionChanged handler
			// hooked above, and that handler calls controller.
			controller = new ManageSessionsFormController(this);
			Controller = controller;
			LoadSessions();

			// Lets the empty-grid overlay use the controller for its data.
			emptyGridC2A.DataProcessor = controller;
			emptyGridC2A.LinkClicked += emptyGridC2A_LinkClicked;
			#endregion

			// An app-wide event; CloseForm removes the handler so the app no longer refers to this
			// view.
			TheApp.Instance.CrawledPageNumberHasChanged += Instance_CrawledPageNumberHasChanged;

			// Called once here to set every text, tooltip and header in the current language.
			Instance_LanguageChanged(this, EventArgs.Empty);
		}
		#endregion

		/// <summary>
		/// Refreshes a single row when the app reports a new page count for a session.
		/// </summary>
		void Instance_CrawledPageNumberHasChanged(object sender, TheApp.CrawledPageNumberHasChangedEventArgs e)
		{
			// Finds the row by session Id; -1 means the session is not in the grid and nothing is
			// reloaded.
			var row = dgvData.GetRowIndex(e.CrawlSession.Id, (CrawlingSession r) => r.Id);
			if (row != -1)
				SafeEtoGui.SafePost(() => dgvData.ReloadData(row));
		}

		#region context menu

		/// <summary>
		/// The empty-grid link starts a new crawl, the same as the New button.
		/// </summary>
		void emptyGridC2A_LinkClicked(object sender, EventArgs e)
		{
			controller.NewCrawl();
		}

		/// <summary>
		/// Builds the menu again on each right click: first the grid's own items, then the session
		/// actions, which appear only while a row is selected.
		/// </summary>
		private void dgvData_RightMouseButtonClicked(object sender, EventArgs e)
		{
			contextMenu.Items.Clear();

			var preItems = dgvData.GetContextMenuItems();
			foreach (var item in preItems)
			{
				// A null entry from the grid marks where a separator goes.
				if (item == null)
					contextMenu.Items.AddSeparator();
				else
					contextMenu.Items.Add(item);
			}

			var row = dgvData.GetSelectedItem<CrawlingSession>();
			if (row != null)
			{
				var items = 0;
				foreach (var ah in actionHolders)
				{
					if (ah.SkipFromContextMenu)
						continue;

					// items == 0 forces a separator before the first action, which sets the
					// actions apart from the grid's items even though CrawlAgain also has
					// SeparatorFirst.
					if (ah.SeparatorFirst || items == 0)
						contextMenu.Items.AddSeparator();
					contextMenu.Items.Add(ah.MenuItem);
					items++;
				}
			}

			contextMenu.Show(this);
		}

		/// <summary>
		/// Creates one Command per holder that the menu shows. The menu is cleared and refilled on
		/// each right click, but these Command objects are kept, so instance_editionChanged can
		/// enable them.
		/// </summary>
		private void CreateRowsMenuItems()
		{
			foreach (var ah in actionHolders)
			{
				if (ah.SkipFromContextMenu)
					continue;

				var item = new Command
				{
					Image = ah.BitmapEnabled,
					MenuText = ah.TextSetter()
				};
				item.Executed += (sender, e) => ah.CommandAction();
				ah.MenuItem = item;
			}
		}
		#endregion

		#region IManageSessionsFormView interface implementation
		public CrawlingSession GetRowCrawlSession()
		{
			// Returns null when nothing is selected or the item is not a CrawlingSession.
			return dgvData.SelectedItem as CrawlingSession;
		}

		/// <summary>
		/// Does the grid edition for a session rename
		/// </summary>
		public void DoRenameSession()
		{
			var rowIndex = dgvData.SelectedRow;
			if (rowIndex == -1)
				return;

			rowIndex1 = rowIndex;
			Application.Instance.AsyncInvoke(
				() =>
				{
					// The column is normally read-only, so it is unlocked just for this edit;
					// dgvData_CellEdited locks it again.
					colSessionName.Editable = true;
					dgvData.BeginEdit(rowIndex1, 1);

					var session = dgvData.SelectedItem as CrawlingSession;
					// Saved so dgvData_CellEdited can tell whether the name really changed.
					crawlingSessionOldName = session.SessionName;
					crawlingSessionOldNameSet = true;
				}
			);
		}

		/// <summary>
		/// Ends a rename: locks the column, commits the edit, and saves the session only if the
		/// name differs from the one saved in DoRenameSession.
		/// </summary>
		void dgvData_CellEdited(object sender, GridViewCellEventArgs e)
		{
			colSessionName.Editable = false;
			dgvData.CommitEdit();

			var session = e.Item as CrawlingSession;
			// string.Compare returns 0 for equal names, so an unchanged name calls no UpdateItem.
			if (string.Compare(crawlingSessionOldName, session.SessionName) != 0)
			{	//change in the name has been performed
				controller.UpdateItem(session);
			}

			// Clears the rename state for the next edit.
			crawlingSessionOldName = null;
			crawlingSessionOldNameSet = false;

			// Sent after every completed edit, whether or not the name changed.
			EtoApp.Instance.OnSessionRenamed(this, e.Item);
		}

		#region Crawl sessions data
		public CrawlingSession CrawlSession
		{
			get => GetRowCrawlSession();
			// Selects the first row whose item equals value under ==. If no row matches, the
			// selection stays as it was.
			set
			{
				for (var i = 0; i < dgvData.DataStore.Count(); i++)
				{
					if (dgvData.DataStore.ElementAt(i) == value)
					{
						dgvData.SelectRow(i);
						break;
					}
				}
			}
		}
		#endregion
		#endregion

		/// <summary>
		/// Sets the toolbar buttons and menu commands from the edition mediator. It uses the
		/// event's mediator, or the one from IocContainer when the event or its item is null.
		/// </summary>
		public void instance_editionChanged(object sender, ItemEventArgs<IEditionMediator> e)
		{
			var mediator = e != null && e.Item != null ? e.Item : IocContainer.GetEditionMediator();
			foreach (var ah in actionHolders)
			{
				// A holder without IsEnabled counts as allowed in every edition.
				var status = ah.IsEnabled != null ? ah.IsEnabled(mediator) : true;

				ah.ImageButton.Enabled = status;
				// New has no MenuItem, so only its button is updated.
				if (!ah.SkipFromContextMenu && ah.MenuItem != null)
					ah.MenuItem.Enabled = status;
			}
		}

		/// <summary>
		/// Shows the app's session collection in the grid and sets the count box.
		/// </summary>
		public void LoadSessions()
		{
			var sessions = TheApp.Instance.Sessions as SessionCollection;

			txtTotSessions.Text = sessions.Count.ToString(CultureInfo.CurrentCulture);
			FillModel(sessions);

			// An empty list disables every button except New. Otherwise the first row is selected.
			if (sessions.Count == 0)
				SetButtonsStatus(toolbarItems, false);
			else
				dgvData.SelectRow(0);
		}

		/// <summary>
		/// Enables toolbar buttons from their CommandType tag. New is always on; the licence-gated
		/// commands listed need both their mediator flag and enable; any other tag, including None,
		/// takes enable as it is.
		/// </summary>
		private void SetButtonsStatus(Collection<StackLayoutItem> toolbarItems, bool enable)
		{
			var editionMediator = IocContainer.GetEditionMediator();
			foreach (var item in toolbarItems)
			{
				if (item.Control is CustomImageLinkButton)
				{
					var btn = item.Control as CustomImageLinkButton;
					// Each CustomImageLinkButton in the toolbar got a CommandType Tag in the
					// constructor, so this cast matches them.
					var tag = (CommandType)btn.Tag;

					switch (tag)
					{
						case CommandType.New:
							btn.Enabled = true;
							break;
						case CommandType.UrlSuggestion:
							btn.Enabled = editionMediator.CanLaunchUrlSugg && enable;
							break;
						case CommandType.AnalyticsSuggestion:
							btn.Enabled = editionMediator.CanLaunchGaSugg && enable;
							break;
						case CommandType.PerformanceSuggestion:
							btn.Enabled = editionMediator.CanLaunchPerfSugg && enable;
							break;
						case CommandType.ReadabilitySuggestion:
							btn.Enabled = editionMediator.CanLaunchReadSugg && enable;
							break;
						case CommandType.InternationalSuggestion:
							btn.Enabled = editionMediator.CanLaunchIntSugg && enable;
							break;
						case CommandType.CustomFilter:
							btn.Enabled = editionMediator.CanUseCustomFilters && enable;
							break;
						case CommandType.DataExtraction:
							btn.Enabled = editionMediator.CanExtractData && enable;
							break;
						case CommandType.LinksInspection:
							btn.Enabled = editionMediator.CanLaunchLinksInspector && enable;
							break;

						default:
							btn.Enabled = enable;
							break;
					}
				}
			}
		}
		/// <summary>
		/// After a click, actions stay disabled while the session is still running or being saved.
		/// </summary>
		void dgvData_CellClick(object sender, GridCellMouseEventArgs e)
		{
			var session = dgvData.SelectedItem as CrawlingSession;
			if (session == null)
				return;

			SetButtonsStatus(toolbarItems, !session.StillRunning && !session.BeingSaved);
		}
		#region dgvData events

		/// <summary>
		/// Posted through SafeEtoGui.SafePost: disables the actions except New and shows the
		/// progress bar while sessions are deleted.
		/// </summary>
		public void sessionDeletionHelper_DeletionStarted(object sender, EventArgs e)
		{
			SafeEtoGui.SafePost(() => {
				SetButtonsStatus(toolbarItems, false);
				progressBar.Visible = true;
			});
		}
		
		/// <summary>
		/// Runs its body only on the first load. If a deletion is already under way, the form opens
		/// with actions disabled and the progress bar shown.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			if (loaded)
				return;

			loaded = true;

			var deleting = TheApp.Instance.SessionDeletionHelper.Deleting;
			
			SetButtonsStatus(toolbarItems, !deleting);
			if (deleting)
				progressBar.Visible = true;
		}

		/// <summary>
		/// Updates the count box, reloads the session's row if the grid already lists it, then sets
		/// the buttons from whether a row is selected and hides the progress bar.
		/// </summary>
		public void Sessions_ItemAdded(object sender, ItemChangedEventArgs<CrawlingSession> e)
		{
			txtTotSessions.Text = TheApp.Instance.Sessions.Count.ToString(CultureInfo.CurrentCulture);

			var row = dgvData.GetRowIndex(e.ChangedItem.Id, (CrawlingSession r) => r.Id);
			if (row != -1)
				dgvData.ReloadData(row);

			SafeEtoGui.SafePost(() =>
			{
				var selected = dgvData.SelectedItem != null;
				SetButtonsStatus(toolbarItems, selected);
				progressBar.Visible = false;
			});
		}

		public void Sessions_ItemRemoved(object sender, ItemChangedEventArgs<CrawlingSession> e)
		{
			// Read before posting, so the posted block uses this count: zero rows disables
			// everything except New.
			var gridRowsCount = TheApp.Instance.Sessions.Count;

			txtTotSessions.Text = gridRowsCount.ToString(CultureInfo.CurrentCulture);

			SafeEtoGui.SafePost(() => {
				SetButtonsStatus(toolbarItems, gridRowsCount != 0);
				progressBar.Visible = false;
			});
		}

		/// <summary>
		/// The count box is set to 0 at once; the posted block disables the actions and hides the
		/// progress bar.
		/// </summary>
		public void Sessions_ItemsCleared(object sender, ItemChangedEventArgs<CrawlingSession> e)
		{
			txtTotSessions.Text = (0).ToString(CultureInfo.CurrentCulture);

			SafeEtoGui.SafePost(() => {
				SetButtonsStatus(toolbarItems, false);
				progressBar.Visible = false;
			});
		}
		#endregion

		/// <summary>
		/// Tells the controller first, then removes the grid and empty-grid handlers, and then
		/// calls controller.CloseForm.
		/// </summary>
		public void OnFormClosed()
		{
			controller.OnFormClosed();

			dgvData.SelectionChanged -= grid_SelectionChanged;
			dgvData.RightMouseButtonClicked -= dgvData_RightMouseButtonClicked;

			emptyGridC2A.UnregisterCollection();
			emptyGridC2A.LinkClicked -= emptyGridC2A_LinkClicked;

			controller.CloseForm();
		}

		/// <summary>
		/// Removes only the app-wide page-count handler added in the constructor.
		/// </summary>
		public void CloseForm()
		{
			TheApp.Instance.CrawledPageNumberHasChanged -= Instance_CrawledPageNumberHasChanged;
		}

		public void DisposeForm()
		{
			// The check keeps an already disposed form from being disposed again.
			if (!IsDisposed)
				Dispose();
		}

		public bool IsFormDisposed => IsDisposed;

		public bool IsSomethingDisposed()
		{
			// Always returns false; this view reports nothing else as disposed.
			return false;
		}

		/// <summary>
		/// Enables the actions when a row is selected, then passes the selected session to the
		/// controller, or null when nothing is selected.
		/// </summary>
		public void grid_SelectionChanged(object sender, EventArgs e)
		{
			var selected = dgvData.SelectedItem != null;
			SetButtonsStatus(toolbarItems, selected);
			var oldsession = GetRowCrawlSession();
			controller.OnSessionChanged(new ItemEventArgs<CrawlingSession>(oldsession));
		}

		/// <summary>
		/// The grid shows the collection itself as its DataStore. The empty-grid overlay registers
		/// after the DataStore is assigned.
		/// </summary>
		private void FillModel(SessionCollection sessionsList)
		{
			dgvData.DataStore = sessionsList;
			emptyGridC2A.RegisterCollection();
		}

		/// <summary>
		/// Reloads the localized texts. Every row is then reloaded so the bound converters, such as
		/// crawl type, completion reason and dates, produce their text again.
		/// </summary>
		void Instance_LanguageChanged(object sender, EventArgs e)
		{
			var resources = new ComponentResourceManager(typeof(ManageSessionsForm));
			foreach (var ah in actionHolders)
			{
				// The same text becomes the button tooltip and the menu caption.
				var text = ah.TextSetter();
				ah.ImageButton.ToolTip = text;
				if (!ah.SkipFromContextMenu && ah.MenuItem != null)
					ah.MenuItem.MenuText = text;
			}
			lblTotSessions.Text = resources.GetString("tsLblTotSessions.Text");
			lblExplaination.Text = resources.GetString("lblExplaination.Text");

			colId.HeaderText = resources.GetString("colId.HeaderText");
			colSessionName.HeaderText = resources.GetString("colSessionName.HeaderText");
			colBaseUri.HeaderText = resources.GetString("colBaseUri.HeaderText");
			colCrawlType.HeaderText = resources.GetString("colCrawlType.HeaderText");
			colStartDate.HeaderText = resources.GetString("colStartDate.HeaderText");
			colEndDate.HeaderText = resources.GetString("EndDate.HeaderText");
			colFetchedUrls.HeaderText = resources.GetString("FetchedUrls.HeaderText");
			colCrawlDuration.HeaderText = resources.GetString("colCrawlDuration.HeaderText");
			colCompletionReason.HeaderText = resources.GetString("colCompletionReason.HeaderText");
			colDomain.HeaderText = resources.GetString("colDomain.HeaderText");

			// Before FillModel the DataStore may be null, so there are no rows to reload.
			if (dgvData.DataStore != null)
			{
				var count = dgvData.DataStore.Count();
				for (var i = 0; i < count; i++)
					dgvData.ReloadData(i);
			}

			emptyGridC2A.LabelMessage = WinFormGui.Resources.Strings.EmptySessionGridLabelMessage;
			emptyGridC2A.LinkMessage = WinFormGui.Resources.Strings.EmptyGridLinkMessage;
		}

		#region IClosableForm Members
		public string LocalizedTitle => LocalizedTitle2;

		/// <summary>
		/// Static so the title can be read without an instance; each call creates a new resource
		/// manager and reads "$this.Text".
		/// </summary>
		public static string LocalizedTitle2
		{
			get
			{
				var resources = new ComponentResourceManager(typeof(ManageSessionsForm));
				return resources.GetString("$this.Text");
			}
		}
		#endregion

		public void ShowWarningMessageBox(string title, string message)
		{
			// On Mac the box gets no owner; on other platforms this view is the owner.
			EtoApp.Instance.ShowMessageBox(() => MessageBox.Show(Platform.IsMac ? null : this, message, title, MessageBoxButtons.OK, MessageBoxType.Warning));
		}

		public void ShowStopMessageBox(string title, string message)
		{
			EtoApp.Instance.ShowMessageBox(() => MessageBox.Show(Platform.IsMac ? null : this, message, title, MessageBoxButtons.OK, MessageBoxType.Warning));
		}

		/// <summary>
		/// The lambda stores the result in dialogResult. The method returns true only when the
		/// stored result is Yes; None or No give false.
		/// </summary>
		public bool ShowYesNoMessageBox(string title, string message)
		{
			DialogResult dialogResult = DialogResult.None;
			EtoApp.Instance.ShowMessageBox(() => dialogResult = MessageBox.Show(message, title, MessageBoxButtons.YesNo, MessageBoxType.Question));
			if (DialogResult.Yes == dialogResult)
				return true;
			return false;
		}

		/// <summary>
		/// Always true, so this view accepts any activation parameter.
		/// </summary>
		public override bool ShouldIBeActivated(object parameter)
		{
			return true;
		}

		/// <summary>
		/// True, so the view stays open when the project changes.
		/// </summary>
		public override bool CanSurvivePrjChange => true;

		/// <summary>
		/// One session action: its command, images, grouping, handler, text source, edition check,
		/// and the toolbar button and menu command built for it.
		/// </summary>
		public class ActionHolder
		{
			/// <summary>
			/// A static resource manager created once and shared by all the TextSetter lambdas.
			/// </summary>
			static ActionHolder()
			{
				resMan = new ComponentResourceManager(typeof(ManageSessionsForm));
			}

			/// <summary>
			/// Loads the two images for any command other than None. When GetByteArrays returns
			/// null, both bitmaps stay null. None holders (rename, delete) get their bitmaps from
			/// the initializer instead.
			/// </summary>
			public ActionHolder(CommandType cmd)
			{
				Command = cmd;
				if (cmd != CommandType.None)
				{
					var result = ResourceImageHelper.GetByteArrays(cmd);
					if (result != null)
					{
						BitmapEnabled = new Bitmap(result.Enabled);
						BitmapDisabled = new Bitmap(result.Disabled);
					}
				}
			}

			public CommandType Command { get; private set; }
			public Bitmap BitmapEnabled { get; set; }
			public Bitmap BitmapDisabled { get; set; }

			public bool SeparatorFirst { get; set; }

			public Action CommandAction { get; set; }
			/// <summary>
			/// A function rather than a fixed string, so Instance_LanguageChanged gets the current
			/// language's text each time it is called.
			/// </summary>
			public Func<string> TextSetter { get; set; }
			/// <summary>
			/// Null means the action is allowed in every edition.
			/// </summary>
			public Func<IEditionMediator, bool> IsEnabled { get; set; }

			public CustomImageLinkButton ImageButton { get; set; }
			/// <summary>
			/// Stays null for holders with SkipFromContextMenu.
			/// </summary>
			public Command MenuItem { get; set; }
			public bool SkipFromContextMenu { get; set; }
			public static ComponentResourceManager resMan;
		}
	}
}
