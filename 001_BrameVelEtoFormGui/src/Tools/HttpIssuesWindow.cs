/*
 * Builds an Eto panel that lists crawled pages with HTTP issues in a grid, with error and warning
 * toggle buttons and a read-only total counter above it. The panel is a passive view: the
 * HttpIssuesWindowController set through Controller fills the grid through SortableBind or
 * AddIssue and pushes counts through the Display methods. Selection changes, toggle clicks and
 * context-menu commands are forwarded straight back to that controller. The toggle state lives on
 * the buttons themselves, and the controller reads it back through IsButtonSelectedErrors and
 * IsButtonSelectedWarnings when it rebinds the filtered list. Every visible text is read from the
 * resources of the WinForms HttpIssuesWindow type, so both front ends share one set of localized
 * strings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using Eto.Drawing;
using Eto.Forms;
using BrameVel.EtoFormGui.Forms;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.WinFormGui.Resources;
using BrameVel.WinFormGui.Tools;
using BrameVel.EtoFormGui.Controls;
using BrameVel.EtoFormGui.Controls.DataGridViewEx;
using BrameVel.EtoFormGui.Helpers;
using WinFormsHttpIssuesWindow = BrameVel.WinFormGui.Tools.HttpIssuesWindow;

namespace BrameVel.EtoFormGui.Tools
{
	/// <summary>
	/// A controller must be assigned through Controller before any row is drawn, selected or acted
	/// on, because the status-code column binding, the selection handler, the toggle handlers and
	/// every command handler dereference the controller field.
	/// </summary>
	public class HttpIssuesWindow : Panel, IHttpIssuesWindowView, IView, ICloseView, ITabFormRef, ILocalizedTitle, IClosableForm
	{
		/// <summary>
		/// Typed controller reference, written only by the Controller setter, which casts whatever
		/// IController it receives to this type; a controller of another type makes that cast throw
		/// InvalidCastException.
		/// </summary>
		private HttpIssuesWindowController controller;
		/// <summary>
		/// Held only to satisfy ITabFormRef; this class stores and returns it and never reads it
		/// otherwise.
		/// </summary>
		private ITabForm tabForm;

		private Bitmap bmpWarning;
		private Bitmap bmpError;
		private Bitmap bmpCopyURL;
		private Bitmap bmpBrowseURL;
		private Bitmap bmpGoToReferrerUrl;
		private Bitmap bmpGoToLocationUrl;
		private Bitmap bmpBrowseReferrerUrl;
		private Bitmap bmpBrowseLocationUrl;
		private Bitmap bmpFindReferrerLink;

		/// <summary>
		/// Page-specific menu items, created once in the constructor and re-added to the shared
		/// context menu on each right click, according to what ChoseMenuItemsForPage picks for the
		/// selected row.
		/// </summary>
		private ButtonMenuItem miCopyURL;
		private ButtonMenuItem miBrowseURL;
		private ButtonMenuItem miGoToReferrerUrl;
		private ButtonMenuItem miGoToLocationUrl;
		private ButtonMenuItem miBrowseReferrerUrl;
		private ButtonMenuItem miBrowseLocationUrl;
		private ButtonMenuItem miFindReferrerLink;
		/// <summary>
		/// The commands carry both the click handlers and the menu text; each menu item wraps one
		/// of them, so Instance_LanguageChanged sets the same text on item and command.
		/// </summary>
		private Command cmdCopyURL;
		private Command cmdBrowseURL;
		private Command cmdGoToReferrerUrl;
		private Command cmdGoToLocationUrl;
		private Command cmdBrowseReferrerUrl;
		private Command cmdBrowseLocationUrl;
		private Command cmdFindReferrerLink;
		/// <summary>
		/// One context menu instance reused for every right click; its items are cleared and
		/// rebuilt each time it is shown.
		/// </summary>
		private ContextMenu contextMenu;
		/// <summary>
		/// Only these four column objects are kept in fields, because the constructor lists them as
		/// mandatory columns; the other columns are created inline and not retained.
		/// </summary>
		private GridColumnEx colIcon;
		private GridColumnEx colStatusCodeInt;
		private GridColumnEx colStatusCode;
		private GridColumnEx colUrl;

		/// <summary>
		/// Toolbar controls created in InitializeComponent; the two buttons double as filter
		/// toggles whose Selected flag the controller reads back.
		/// </summary>
		private CustomImageLinkButton tsBtnErrors;
		private CustomImageLinkButton tsBtnWarnings;
		private Label tsLabelIssuesFound;
		private TextBox tsTxtIssuesFound;
		private DataGridViewExView dataGrid;

		public HttpIssuesWindow()
		{
            // Both bitmaps must be loaded before InitializeComponent runs, because it assigns them
            // as the active images of the error and warning toggle buttons.
            bmpWarning = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Annotate_Warning.png");
            bmpError = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Annotate_Error.png");
            // Creates the toolbar controls and the grid, so it must run before the column setup
            // and the event wiring below, which dereference those fields.
            InitializeComponent();

            contextMenu = new ContextMenu();

            cmdCopyURL = new Command { Image = bmpCopyURL };
            cmdBrowseURL = new Command { Image = bmpBrowseURL };
            cmdGoToReferrerUrl = new Command { Image = bmpGoToReferrerUrl };
            cmdGoToLocationUrl = new Command { Image = bmpGoToLocationUrl };
            cmdBrowseReferrerUrl = new Command { Image = bmpBrowseReferrerUrl };
            cmdBrowseLocationUrl = new Command { Image = bmpBrowseLocationUrl };
            cmdFindReferrerLink = new Command { Image = bmpFindReferrerLink };

            // Each menu item takes its text, image and action from the command it wraps.
            this.miCopyURL = new ButtonMenuItem { Command = cmdCopyURL };
            this.miBrowseURL = new ButtonMenuItem { Command = cmdBrowseURL };
            this.miGoToReferrerUrl = new ButtonMenuItem { Command = cmdGoToReferrerUrl };
            this.miGoToLocationUrl = new ButtonMenuItem { Command = cmdGoToLocationUrl };
            this.miBrowseReferrerUrl = new ButtonMenuItem { Command = cmdBrowseReferrerUrl };
            this.miBrowseLocationUrl = new ButtonMenuItem { Command = cmdBrowseLocationUrl };
            this.miFindReferrerLink = new ButtonMenuItem { Command = cmdFindReferrerLink };

            // Handlers hang on the commands' Executed events, so choosing a menu item reaches them
            // through its command.
            cmdCopyURL.Executed += cmdCopyURL_Executed;
            cmdBrowseURL.Executed += cmdBrowseURL_Executed;
            cmdGoToReferrerUrl.Executed += miGoToReferrerUrl_Click;
            cmdGoToLocationUrl.Executed += miGoToLocationUrl_Click;
            cmdBrowseReferrerUrl.Executed += miBrowseReferrerUrl_Click;
            cmdBrowseLocationUrl.Executed += miBrowseLocationUrl_Click;
            cmdFindReferrerLink.Executed += miFindReferrerLink_Click;


			//-Sistema le colonne del datagrid-
			dataGrid.CellFormatting += (sender, e) => {};

			// Each AddPickColumn call passes the column, the WinForms window type, three flags, a
			// selector for the CrawledPage property behind the column and that property's type.
			// The icon column draws an image computed by StatusCodeEtoHelper.GetBitmap from the
			// whole row, is not sortable and is tied to StatusCode through its selector.
			this.dataGrid.AddPickColumn<CrawledPage>
                (
                    this.colIcon = new GridColumnEx<CrawledPage>
                    {
                        Name = "colIcon",
                        DataCell = new ImageViewCell
                        {
                            Binding = Binding.Property<CrawledPage, Image>
                                (r => StatusCodeEtoHelper.GetBitmap(r))
                        },
                        Editable = false,
                        AutoSize = false,
                        Sortable = false,
                        Width = 30
                    }, typeof(WinFormsHttpIssuesWindow),
                    false, false, true, x => x.StatusCode, typeof(HttpStatusCode), true);

            this.dataGrid.AddPickColumn<CrawledPage>(
			    new GridColumnEx<CrawledPage>
			    {
                    Name = "colCrawlingProgressive",
                    DataCell = new TextBoxCell
					(
					) {
						// Convert supplies only the forward int-to-string conversion; the back
						// conversion is null, in line with Editable = false, so the cell never
						// writes back to the row.
						Binding = Binding.Property<CrawledPage, int>(r => r.CrawlingProgressive).Convert(s => s.ToString(), null),
						TextAlignment = TextAlignment.Center
					},
					Editable = false,
					AutoSize = false,
					Sortable = true,
					Width = 65
				}, typeof(WinFormsHttpIssuesWindow), true, true, true, x => x.CrawlingProgressive, typeof(int), true, TextAlignment.Center);

			// StatusCodeInt is nullable: a row with 404 shows "404", and a row with no value shows
			// an empty cell rather than failing the conversion.
			this.dataGrid.AddPickColumn<CrawledPage>(
			    colStatusCodeInt = new GridColumnEx<CrawledPage>
			    {
                    Name = "colStatusCodeInt",
                    DataCell = new TextBoxCell()
                    {
						Binding = Binding.Property<CrawledPage, int?>(r => r.StatusCodeInt).Convert(s => s.HasValue ? s.ToString() : String.Empty, null),
						TextAlignment = TextAlignment.Center
                    },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 60
                }, typeof(WinFormsHttpIssuesWindow), true, true, true, x => x.StatusCodeInt, typeof(int?), true, TextAlignment.Center);

			// The cell shows controller.GetStatusCodeText for codes of zero or above and empty
			// text below zero, so (HttpStatusCode)(-1) renders as "". Because this lambda reads
			// the controller field while cells are drawn, rows must not be bound before Controller
			// is set.
			this.dataGrid.AddPickColumn<CrawledPage>(
			    colStatusCode = new GridColumnEx<CrawledPage>
			    {
                    Name = "colStatusCode",
                    DataCell = new TextBoxCell()
                    {
						Binding = Binding.Property<CrawledPage, string>(r => r.StatusCode >= (HttpStatusCode)0 ? controller.GetStatusCodeText(r.StatusCode) : string.Empty),
                        TextAlignment = TextAlignment.Center
                    },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 100
                }, typeof(WinFormsHttpIssuesWindow), true, true, true, x => x.StatusCode, typeof(HttpStatusCode), true, TextAlignment.Center);

            // A null Url is mapped to an empty string, so the text cell never binds null; the
            // URL-part columns below follow the same rule.
            this.dataGrid.AddPickColumn<CrawledPage>(
			    colUrl = new GridColumnEx<CrawledPage>
			    {
					Name = "colUrl",
                    DataCell = new TextBoxCell()
                    {
						Binding = Binding.Property<CrawledPage, string>(r => r.Url ?? String.Empty)
                    },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 400
                }, typeof(WinFormsHttpIssuesWindow), true, false, true, x => x.Url, typeof(string), true);

            // Host part of the address, centred, bound from UriLeftPart with the same
            // null-to-empty mapping.
            this.dataGrid.AddPickColumn<CrawledPage>(
			                                         new GridColumnEx<CrawledPage>
			                                         {
				                                         Name = "colUriLeftPart",
				                                         DataCell = new TextBoxCell
					                                         (
					                                         ) {
						                                         Binding =
							                                         Binding.Property<CrawledPage, string>(
							                                                                               r =>
							                                                                               r.UriLeftPart ??
							                                                                               string.Empty),
						                                         TextAlignment = TextAlignment.Center
					                                         },
				                                         Editable = false,
				                                         AutoSize = false,
				                                         Sortable = true,
				                                         Width = 400
			                                         }, typeof(WinFormsHttpIssuesWindow), true, false, false, x => x.UriLeftPart,
			                                         typeof(string), true, TextAlignment.Center);

            this.dataGrid.AddPickColumn<CrawledPage>(
                                                     new GridColumnEx<CrawledPage>
                                                     {
                                                         Name = "colPath",
                                                         DataCell = new TextBoxCell()
                                                         {
                                                         Binding = Binding.Property<CrawledPage, string>(r => r.Path ?? String.Empty)
                                                         },
                                                         Editable = false,
                                                         AutoSize = false,
                                                         Sortable = true,
                                                         Width = 400
                                                     }, typeof(WinFormsHttpIssuesWindow), true, false, false, x => x.Path,
                                                     typeof(string), true);

            // Decoded path shown alongside the raw Path column; the two differ only in the
            // property they bind.
            this.dataGrid.AddPickColumn<CrawledPage>(
			                                         new GridColumnEx<CrawledPage>
			                                         {
				                                         Name = "colPathDecoded",
				                                         DataCell = new TextBoxCell
					                                         (
					                                         ) {
						                                         Binding =
							                                         Binding.Property<CrawledPage, string>(
							                                                                               r =>
							                                                                               r.PathDecoded ??
							                                                                               string.Empty)
					                                         },
				                                         Editable = false,
				                                         AutoSize = false,
				                                         Sortable = true,
				                                         Width = 400
			                                         }, typeof(WinFormsHttpIssuesWindow), true, true, false, x => x.PathDecoded,
			                                         typeof(string), true);

            this.dataGrid.AddPickColumn<CrawledPage>(
                                                     new GridColumnEx<CrawledPage>
                                                     {
                                                         Name = "colLocation",
                                                         DataCell = new TextBoxCell()
                                                         {
                                                         Binding = Binding.Property<CrawledPage, string>(r => r.Location ?? String.Empty)
                                                         },
                                                         Editable = false,
                                                         AutoSize = false,
                                                         Sortable = true,
                                                         Width = 400
                                                     }, typeof(WinFormsHttpIssuesWindow), true, false, false, x => x.Location,
                                                     typeof(string), true);

            // LocationDecoded pairs with the raw Location column, which is the value
            // ChoseMenuItemsForPage checks before it offers location actions.
            this.dataGrid.AddPickColumn<CrawledPage>(
			                                         new GridColumnEx<CrawledPage>
			                                         {
				                                         Name = "colLocationDecoded",
				                                         DataCell = new TextBoxCell
					                                         (
					                                         ) {
						                                         Binding =
							                                         Binding.Property<CrawledPage, string>(
							                                                                               r =>
							                                                                               r.LocationDecoded ??
							                                                                               string.Empty)
					                                         },
				                                         Editable = false,
				                                         AutoSize = false,
				                                         Sortable = true,
				                                         Width = 400
			                                         }, typeof(WinFormsHttpIssuesWindow), true, false, true, x => x.LocationDecoded,
			                                         typeof(string), true);

            // This column binds ReferrerPath, the same value ChoseMenuItemsForPage tests before it
            // offers the three referrer actions.
            this.dataGrid.AddPickColumn<CrawledPage>(
                                                     new GridColumnEx<CrawledPage>
                                                     {
                                                         Name = "colReferrer",
                                                         DataCell = new TextBoxCell()
                                                         {
                                                         Binding = Binding.Property<CrawledPage, string>(r => r.ReferrerPath ?? String.Empty)
                                                         },
                                                         Editable = false,
                                                         AutoSize = false,
                                                         Sortable = true,
                                                         Width = 400
                                                     }, typeof(WinFormsHttpIssuesWindow), true, false, false,
                                                     x => x.ReferrerPath, typeof(string), true);

            this.dataGrid.AddPickColumn<CrawledPage>(
			                                         new GridColumnEx<CrawledPage>
			                                         {
				                                         Name = "colReferrerDecoded",
				                                         DataCell = new TextBoxCell
					                                         (
					                                         ) {
						                                         Binding =
							                                         Binding.Property<CrawledPage, string>(
							                                                                               r =>
							                                                                               r.ReferrerPathDecoded ??
							                                                                               string.Empty)
					                                         },
				                                         Editable = false,
				                                         AutoSize = false,
				                                         Sortable = true,
				                                         Width = 400
			                                         }, typeof(WinFormsHttpIssuesWindow), true, false, true,
			                                         x => x.ReferrerPathDecoded, typeof(string), true);

            // Crawling depth is converted from int to text one way only, like the progressive
            // column.
            this.dataGrid.AddPickColumn<CrawledPage>(
			                                         new GridColumnEx<CrawledPage>
			                                         {
				                                         Name = "colCrawlingDepth",
				                                         DataCell = new TextBoxCell
					                                         (
					                                         ) {
						                                         Binding = Binding.Property<CrawledPage, int>(r => r.CrawlingDepth).Convert(s => s.ToString(), null),
						                                         TextAlignment = TextAlignment.Center
					                                         },
				                                         Editable = false,
				                                         AutoSize = false,
				                                         Sortable = true,
				                                         Width = 60
			                                         }, typeof(WinFormsHttpIssuesWindow), true, true, true, x => x.CrawlingDepth,
			                                         typeof(int), true, TextAlignment.Center);


			// Marks icon, numeric code, status text and URL as columns the grid must keep.
			this.dataGrid.MandatoryColumns = new List<object> {colIcon, colStatusCodeInt, colStatusCode, colUrl};
			// Every selection change, including one caused by rebinding, asks the controller to
			// select the page.
			this.dataGrid.SelectionChanged += dataGrid_SelectionChanged;
            this.dataGrid.RightMouseButtonClicked += dataGrid_RightMouseButtonClicked;


            // The Click handlers flip the buttons' Selected flag themselves before they ask the
            // controller to rebind.
            tsBtnErrors.Click += tsBtnErrors_CheckStateChanged;
			tsBtnWarnings.Click += tsBtnWarnings_CheckStateChanged;

            // Called once here, after all controls and menu items exist, to fill every text from
            // the resources; it also reloads any rows already bound.
            this.Instance_LanguageChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// The controller reads the current row back through GetSelectedPage.
        /// </summary>
        private void dataGrid_SelectionChanged(object sender, EventArgs e)
		{
			//Seleziono la pagina
			controller.DoSelectPage();
		}

        /// <summary>
        /// Rebuilds the shared context menu on each right click: the grid's own items come first,
        /// then, if a row is selected, a separator and the page actions for that row.
        /// </summary>
        void dataGrid_RightMouseButtonClicked(object sender, EventArgs e)
        {

            // Without Clear the reused menu would collect another copy of every item at each
            // click.
            this.contextMenu.Items.Clear();

            var menus = dataGrid.GetContextMenuItems();

            foreach (var item in menus)
                // MenuItem derivates from Eto.Widget
                // Null is a separator
                if (item == null)
                    this.contextMenu.Items.AddSeparator();
                else
                    this.contextMenu.Items.Add(item);

            // GetSelectedItem gives null when no row is selected; the menu then holds only the
            // grid's items.
            CrawledPage page = this.dataGrid.GetSelectedItem<CrawledPage>();
            if (page != null)
            {
                List<MenuItem> items = this.ChoseMenuItemsForPage(page);

                // ChoseMenuItemsForPage returns at least the copy and browse items, so for a
                // selected page this branch runs every time.
                if (items.Count > 0)
                {
                    this.contextMenu.Items.AddSeparator();

                    foreach (var item in items)
                        // MenuItem derivates from Eto.Widget
                        // Null is a separator
                        if (item == null)
                            this.contextMenu.Items.AddSeparator();
                        else
                            this.contextMenu.Items.Add(item);
                }
            }

            // The menu opens on this panel after it is fully rebuilt.
            this.contextMenu.Show(this);
        }

        /// <summary>
        /// Copy and browse are always offered; referrer actions need a non-empty ReferrerPath and
        /// location actions a non-empty Location. For a row with ReferrerPath "/a" and Location
        /// null the result is copy, browse, go to referrer, browse referrer and find referrer link:
        /// five items grouped by action, not by target.
        /// </summary>
        private List<MenuItem> ChoseMenuItemsForPage(CrawledPage page)
        {
            List<MenuItem> items = new List<MenuItem>();

            items.Add(this.miCopyURL);
            items.Add(this.miBrowseURL);

            if (!String.IsNullOrEmpty(page.ReferrerPath))
                items.Add(this.miGoToReferrerUrl);

            if (!String.IsNullOrEmpty(page.Location))
                items.Add(this.miGoToLocationUrl);

            if (!String.IsNullOrEmpty(page.ReferrerPath))
                items.Add(this.miBrowseReferrerUrl);

            if (!String.IsNullOrEmpty(page.Location))
                items.Add(this.miBrowseLocationUrl);

            if (!String.IsNullOrEmpty(page.ReferrerPath))
                items.Add(this.miFindReferrerLink);

            return items;
        }

        /// <summary>
        /// A new ComponentResourceManager for the WinForms type is built on each call, so the texts
        /// follow the current UI culture.
        /// </summary>
        private void Instance_LanguageChanged(object sender, EventArgs e)
		{
			var resources = new ComponentResourceManager(typeof (WinFormsHttpIssuesWindow));

			tsBtnErrors.Text = resources.GetString("tsBtnErrors.Text");
			tsBtnWarnings.Text = resources.GetString("tsBtnWarnings.Text");
			tsLabelIssuesFound.Text = resources.GetString("tsLabelIssuesFound.Text");

			//Popolo il menu
            this.miCopyURL.Text = this.cmdCopyURL.MenuText = resources.GetString("miCopyURL.Text");
            // The same string goes to the menu item and to its command's MenuText, so both show
            // the same wording.
            this.miBrowseURL.Text = this.cmdBrowseURL.MenuText = resources.GetString("miBrowseURL.Text");
            this.miGoToReferrerUrl.Text = this.cmdGoToReferrerUrl.MenuText = resources.GetString("miGoToReferrerUrl.Text");
            this.miGoToLocationUrl.Text = this.cmdGoToLocationUrl.MenuText = resources.GetString("miGoToLocationUrl.Text");
            this.miBrowseReferrerUrl.Text = this.cmdBrowseReferrerUrl.MenuText = resources.GetString("miBrowseReferrerUrl.Text");
            this.miBrowseLocationUrl.Text = this.cmdBrowseLocationUrl.MenuText = resources.GetString("miBrowseLocationUrl.Text");
            this.miFindReferrerLink.Text = this.cmdFindReferrerLink.MenuText = resources.GetString("miFindReferrerLink.Text");

			// Reloading each row makes the bindings run again, so the status text from
			// controller.GetStatusCodeText follows the new language; with three rows it calls
			// ReloadData(0), (1) and (2).
			if (dataGrid.DataStore != null)
				//Refresh di tutte le righe
				for (int i = 0, j = dataGrid.DataStore.Count(); i < j; i++)
					dataGrid.ReloadData(i);

            // Forcing a datagridview selector highlight refresh on Mac
            if (this.Platform.IsMac)
            {
                // The header is hidden and then shown in this order, so it ends up visible again.
                dataGrid.ShowHeader = false;
                dataGrid.ShowHeader = true;
            }
		}

		#region ILocalizedTitle Members

		/// <summary>
		/// The resource is read on each get, so the title follows the culture in effect at that
		/// moment.
		/// </summary>
		public string LocalizedTitle
		{
			get { return new ComponentResourceManager(typeof (WinFormsHttpIssuesWindow)).GetString("$this.Text"); }
		}
        
        /// <summary>
        /// The text is built on the calling thread, and only the assignment to the button is handed
        /// to SafeEtoGui.SafePost.
        /// </summary>
        private void SetBtnCounterText(CustomImageLinkButton tsButton, int counter, string mask)
        {
            // The mask receives a single argument: with a {0} slot and counter 12 the text gets
            // "12" there, while a mask that refers to {1} makes String.Format throw
            // FormatException.
            var text = String.Format(CultureInfo.CurrentCulture, mask, counter);

            SafeEtoGui.SafePost(()=>
            {
                tsButton.Text = text;
            });
        }

        #endregion

        /// <summary>
        /// Both toggles start Selected = true. Flipping the flag before BindFilteredList matters,
        /// because the controller reads it back through IsButtonSelectedErrors.
        /// </summary>
        private void tsBtnErrors_CheckStateChanged(object sender, ImageLinkButtonClickEventArgs e)
        {
            this.tsBtnErrors.Selected = !this.tsBtnErrors.Selected;
            this.controller.BindFilteredList();
        }

        /// <summary>
        /// Same order as the errors toggle: flip first, then rebind, so the controller sees the new
        /// state through IsButtonSelectedWarnings.
        /// </summary>
        private void tsBtnWarnings_CheckStateChanged(object sender, ImageLinkButtonClickEventArgs e)
        {
            this.tsBtnWarnings.Selected = !this.tsBtnWarnings.Selected;
            this.controller.BindFilteredList();
        }

        /// <summary>
        /// The controller picks the page and returns the text through CopyToClipboard on this view.
        /// </summary>
        private void cmdCopyURL_Executed(object sender, EventArgs e)
        {
            this.controller.CopyURL();
        }

        /// <summary>
        /// The browse actions pass this panel's NativeHandle to the controller, unlike the copy,
        /// go-to and find actions.
        /// </summary>
        private void cmdBrowseURL_Executed(object sender, EventArgs e)
        {
            this.controller.BrowseURL(this.NativeHandle);
        }

        /// <summary>
        /// Offered only when the selected row has a ReferrerPath, per ChoseMenuItemsForPage.
        /// </summary>
        private void miGoToReferrerUrl_Click(object sender, EventArgs e)
        {
            this.controller.GoToReferrerUrl();
        }

        /// <summary>
        /// Offered only when the selected row has a Location.
        /// </summary>
        private void miGoToLocationUrl_Click(object sender, EventArgs e)
        {
            this.controller.GoToLocationUrl();
        }

        private void miBrowseReferrerUrl_Click(object sender, EventArgs e)
        {
            this.controller.BrowseReferrerUrl(this.NativeHandle);
        }

        private void miBrowseLocationUrl_Click(object sender, EventArgs e)
        {
            this.controller.BrowseLocationUrl(this.NativeHandle);
        }

        /// <summary>
        /// Offered under the same ReferrerPath condition as the other referrer actions.
        /// </summary>
        private void miFindReferrerLink_Click(object sender, EventArgs e)
        {
            this.controller.DoFindReferrerLink();
        }

        #region IHttpIssuesWindowView Members

        //Creazione Griglia

        public void SortableBind(List<CrawledPage> list)
		{
			// Replaces the grid content with the given list through the grid's sortable binding.
			dataGrid.SortableBind(list);
		}

		//Pick dati dalla griglia

		public CrawledPage GetSelectedPage()
		{
			// Returns null when no row is selected, since it uses the same call the context menu
			// checks for null.
			return dataGrid.GetSelectedItem<CrawledPage>();
		}

		public void DisplayTotItemsCount(int count)
		{
            // count is formatted with the current culture inside the posted lambda, which captures
            // its value at the call.
            SafeEtoGui.SafePost(() =>
            {
                tsTxtIssuesFound.Text = count.ToString(CultureInfo.CurrentCulture);
            });
		}

		public void AddIssue(CrawledPage page)
		{
			// Appends one row to the grid without rebinding the rest.
			dataGrid.AddItem(page);
		}

		public void DisplayCountErrors(int errors)
		{
            // Strings.btnErrorsCountText is the format mask; SetBtnCounterText fills in the count
            // and posts the result.
            this.SetBtnCounterText(this.tsBtnErrors, errors, Strings.btnErrorsCountText);
		}

		public void DisplayCountWarnings(int warnings)
		{
            this.SetBtnCounterText(this.tsBtnWarnings, warnings, Strings.btnWarningsCountText);
        }

		public bool IsButtonSelectedErrors()
		{
			// True by default, because InitializeComponent creates the button with Selected =
			// true.
			return tsBtnErrors.Selected;
		}

		public bool IsButtonSelectedWarnings()
		{
			return tsBtnWarnings.Selected;
		}

		public void CopyToClipboard(string text)
		{
			// Writes the text through a new Eto Clipboard instance on each call.
			new Clipboard().Text = text;
		}
		
		#endregion
		
		#region IView Members

		public IController Controller
		{
			get { return controller; }
			// A null value passes the cast and leaves the view without a controller.
			set { controller = (HttpIssuesWindowController)value; }
		}

		#endregion

		#region IClosableForm Members

		/// <summary>
		/// The controller is told first that the form closed and only then asked to close it.
		/// </summary>
		public void OnFormClosed()
		{
			controller.OnFormClosed();
			controller.CloseForm();
		}

		#endregion

		#region ICloseView Members

		/// <summary>
		/// Kept empty; closing is driven from OnFormClosed through the controller.
		/// </summary>
		public void CloseForm()
		{ }

		#endregion

		#region IDisposeView Members

		public void DisposeForm()
		{
			// The IsDisposed check makes a second call return without disposing again.
			if (!this.IsDisposed) {
				this.Dispose();
			}
		}

		public bool IsFormDisposed
		{
			get { return this.IsDisposed; }
		}

		public bool IsSomethingDisposed()
		{
			// Returns false in every case.
			return false;
		}

		#endregion

		#region ITabFormRef Members

		public ITabForm TabForm
		{
			get { return tabForm; }
			set { tabForm = value; }
		}

		#endregion

		/// <summary>
		/// Lays out a vertical stack: a toolbar row with the two toggles, the label and a 49-pixel
		/// read-only counter, then an inner stack holding the grid. The grid is stretched and
		/// expanded, so it fills all remaining height, while the toolbar keeps its own height.
		/// </summary>
		private void InitializeComponent()
		{
			var mainLayout = new StackLayout
			{
				HorizontalContentAlignment = HorizontalAlignment.Stretch,
				Padding = 6,
				Spacing = 6
			};

			var toolbarLayout = new StackLayout
			{
				Orientation = Orientation.Horizontal,
				HorizontalContentAlignment = HorizontalAlignment.Stretch,
				VerticalContentAlignment = VerticalAlignment.Top,
				Spacing = 6
			};

			toolbarLayout.Items.Add(new StackLayoutItem(tsBtnErrors = new CustomImageLinkButton
			{
				Size = new Size(140, 22),
				Padding = 2,
				Spacing = 5,
				IsLink = false,
				Selected = true,
				ImageActive = bmpError,
				BackgroundColorActive = SystemColors.Highlight,
				BackgroundColorPressed = Color.FromRgb(0xC5D6FF)
			}, false));

			toolbarLayout.Items.Add(new StackLayoutItem(tsBtnWarnings = new CustomImageLinkButton
			{
				Size = new Size(140, 22),
				Padding = 2,
				Spacing = 5,
				IsLink = false,
				Selected = true,
				ImageActive = bmpWarning,
				BackgroundColorActive = SystemColors.Highlight,
				BackgroundColorPressed = Color.FromRgb(0xC5D6FF)
			}, false));

			toolbarLayout.Items.Add(new StackLayoutItem(tsLabelIssuesFound = new Label(), false));

			toolbarLayout.Items.Add(new StackLayoutItem(tsTxtIssuesFound = new TextBox
			{
				ReadOnly = true,
				Width = 49,
				BackgroundColor = SystemColors.Control,
				TextAlignment = TextAlignment.Center
			}, false));

			toolbarLayout.Items.Add(null);

			mainLayout.Items.Add(new StackLayoutItem(toolbarLayout, false));

			mainLayout.Items.Add(new StackLayoutItem(new StackLayout
			{
				HorizontalContentAlignment = HorizontalAlignment.Stretch,
				Items =
				{
					new StackLayoutItem(dataGrid = new DataGridViewExView(), VerticalAlignment.Stretch, true)
				}
			}, VerticalAlignment.Stretch, true));

			this.Content = mainLayout;
		}
	}
}
