/*
 * An Eto.Forms panel that lists heading descriptors in a grid, with a toolbar row above it showing
 * the heading count and the page URL. It acts as the view of a HeadingsWindowController, which is
 * assigned through the Controller property. The controller pushes data in through SortableBind,
 * DisplayHeadingsCount and DisplayPageURL. Clicking a line or position cell, or right-clicking the
 * grid, opens a shared context menu whose "show in code" and "show in DOM" entries call back into
 * the controller. Controller and TabForm must be set before OnLoad runs, because OnLoad reads
 * both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Eto.Drawing;
using Eto.Forms;
using System.Resources;
using System.ComponentModel;
using BrameVel.EtoFormGui.Controls.DataGridViewEx;
using BrameVel.EtoFormGui.Forms;
using BrameVel.WinFormGui;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.WinFormGui.Tools;
using BrameVel.BL.Descriptors;

namespace BrameVel.EtoFormGui.Tools
{
	/// <summary>
	/// Headings window.
	/// </summary>
	public class HeadingsWindow : Panel, IHeadingsWindowView, IView, ICloseView, ITabFormRef, ILocalizedTitle, IClosableForm
	{
		/// <summary>
		/// Set only through the Controller setter. OnLoad, both menu handlers and OnFormClosed
		/// dereference it without a null check.
		/// </summary>
		private HeadingsWindowController controller;

		/// <summary>
		/// IsToolVisible casts this to CustomTabPage, so it must hold that type before OnLoad runs.
		/// </summary>
		private ITabForm tabForm;

		Bitmap bmpToolbarSeparator;
		Bitmap bmpShowInCode,
			   bmpShowInDom;
		
		ButtonMenuItem miShowInCode,
					   miShowInDom;
		
		Command cmdShowInCode,
				cmdShowInDom;
		
		/// <summary>
		/// One menu instance is shared by the short (cell click) path and the full (right-click)
		/// path. Each path clears and refills it before showing.
		/// </summary>
		ContextMenu contextMenu;

		#region Controls
		GridColumnEx colLine;
		GridColumnEx colPosition;
		GridColumnEx colHeadingType;
		GridColumnEx colContent;
		Label tsLabelHeadingsFound;
		TextBox tsTextBoxHeadingsFound;
		Label tsLblPageUrl;
		TextBox tsTxtPageUrl;
		DataGridViewExView dgvHeadings;
		#endregion

		#region Constructor
		/// <summary>
		/// Constructor.
		/// </summary>
		public HeadingsWindow()
		{
			// Loaded before InitializeComponent because the separator ImageView built there reads
			// this field when it is constructed.
			bmpToolbarSeparator = Bitmap.FromResource("BrameVel.EtoFormGui.Images.ToolbarSeparator.png", (System.Reflection.Assembly)null);
			
			// Creates dgvHeadings and the toolbar controls. Column setup below and the closing
			// Instance_LanguageChanged call depend on these already existing.
			InitializeComponent();

			// Setup context menu
			this.contextMenu = new ContextMenu();
			
			this.cmdShowInCode= new Command { Image = bmpShowInCode};
			this.cmdShowInDom = new Command { Image = bmpShowInDom};
			
			miShowInCode = new ButtonMenuItem() { Command = cmdShowInCode};
			miShowInDom = new ButtonMenuItem() { Command = cmdShowInDom};
			
			// Both commands only forward to the controller, which works from the currently
			// selected row.
			cmdShowInCode.Executed += miShowInCode_Click;
			cmdShowInDom.Executed += miShowInDom_Click;

			// Setup DefaultView
			dgvHeadings
				.AddPickColumn<HeadingDescriptor>(new GridColumnEx<HeadingDescriptor> {
					                        Name = "colHeadingNr",
					                        DataCell = new TextBoxCell {
						                        Binding = Binding.Property<HeadingDescriptor, int>(r => r.HeadingNr)
						                        .Convert(s => s.ToString(), null),
						                        TextAlignment = TextAlignment.Center
					                        },
					                        Editable = false,
					                        AutoSize = false,
					                        Sortable = true,
					                        Width = 84,
				                        },
				               typeof(BrameVel.WinFormGui.Tools.HeadingsWindow),
				               true,
				               false,
				               true,
				               x => x.HeadingNr,
				               typeof(int),
				               true,
				               TextAlignment.Center)
				;
			
			// The column object is kept in a field so it can be listed in MandatoryColumns below.
			// The cell shows HeadingType converted to text.
			dgvHeadings
				.AddPickColumn<HeadingDescriptor>(colHeadingType = new GridColumnEx<HeadingDescriptor> {
					                        Name = "colHeadingType",
					                        DataCell = new TextBoxCell {
						                        Binding = Binding.Property<HeadingDescriptor, string>(
						                        	r => r.HeadingType.ToString()
						                        ),
						                        TextAlignment = TextAlignment.Center
					                        },
					                        Editable = false,
					                        AutoSize = false,
					                        Sortable = true,
					                        Width = 100,
				                        },
				               typeof(BrameVel.WinFormGui.Tools.HeadingsWindow),
				               true,
				               false,
				               true,
				               x => x.HeadingType,
				               typeof(string),
				               true,
				               TextAlignment.Center)
				;

			// A null Content is shown as an empty string instead of leaving the cell blank from a
			// null binding.
			dgvHeadings
				.AddPickColumn<HeadingDescriptor>(colContent = new GridColumnEx<HeadingDescriptor> {
					                        Name = "colContent",
					                        DataCell = new TextBoxCell {
						                        Binding = Binding.Property<HeadingDescriptor, string>(
						                        	r => r.Content ?? string.Empty)
					                        },
					                        Editable = false,
					                        AutoSize = false,
					                        Sortable = true,
					                        Width = 250
				                        },
				               typeof(BrameVel.WinFormGui.Tools.HeadingsWindow),
				               true,
				               false,
				               true,
				               x => x.Content,
				               typeof(string),
				               true,
				               null)
				;
			// The cell's Func supplies the displayed link text, here the row's line number.
			LinkButtonCustomCell<HeadingDescriptor> linkButton = new LinkButtonCustomCell<HeadingDescriptor>()
			{
				Func =
					m =>
					{
						return m.LineNumber;
					}
			};

			// Only WPF wires the cell's own Click event. On Mac the same action is reached through
			// dgvHeadings_CellClick.
			if (Platform.IsWpf)
			{
				linkButton.Click +=
					(sender, e) =>
					{
						linkButton_Click(this, EventArgs.Empty);
					};
			}

			dgvHeadings
				.AddPickColumn<HeadingDescriptor>(
							colLine = new GridColumnEx<HeadingDescriptor> { Name = "colLineNr", DataCell = linkButton, Editable = false, AutoSize = false, Sortable = false, Width = 90, },
				               typeof(BrameVel.WinFormGui.Tools.HeadingsWindow),
				               true,
				               false,
				               true,
				               x => x.LineNumber,
				               typeof(string),
				               true,
				               null)
				;

			// The variable is reused for a second cell; the first cell is already held by colLine.
			// The WPF lambda below calls only linkButton_Click, so reassigning the variable does
			// not affect it.
			linkButton = new LinkButtonCustomCell<HeadingDescriptor>()
			{
				Func =
					m =>
					{
						return m.LinePosition;
					}
			};

			if (Platform.IsWpf)
			{
				linkButton.Click +=
					(sender, e) =>
					{
						linkButton_Click(this, EventArgs.Empty);
					};
			}

			dgvHeadings
				.AddPickColumn<HeadingDescriptor>(
							colPosition = new GridColumnEx<HeadingDescriptor> { Name = "colLinePos", DataCell = linkButton, Editable = false, AutoSize = false, Sortable = false, Width = 90, },
				               typeof(BrameVel.WinFormGui.Tools.HeadingsWindow),
				               true,
				               false,
				               true,
				               x => x.LinePosition,
				               typeof(string),
				               true,
				               null)
				;


			// The heading type and content columns are passed to the grid as mandatory columns.
			dgvHeadings.MandatoryColumns = new List<object> { colHeadingType, colContent };
			
			// Mac is the only platform that routes link clicks through the grid's CellClick event.
			if (Platform.IsMac)
				dgvHeadings.CellClick += dgvHeadings_CellClick;

			// Right-click builds the full menu, including the grid's own items.
			dgvHeadings.RightMouseButtonClicked += dgvHeadings_RightMouseButtonClicked;
			
			// Apply localized texts.
			Instance_LanguageChanged(this, EventArgs.Empty);
		}
		
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Content is loaded only when the hosting tab is visible, so a hidden tool does no
			// work on load.
			if (IsToolVisible())
			{
				this.controller.LoadContent();
			}
		}
		#endregion

		#region Events
		void Instance_LanguageChanged(object sender, EventArgs e) {
            // Texts are read from the resources of the WinForms HeadingsWindow type, so both GUIs
            // share one set of localized strings.
            var resources = new ComponentResourceManager(typeof(BrameVel.WinFormGui.Tools.HeadingsWindow));

			tsLabelHeadingsFound.Text = resources.GetString("tsLabelHeadingsFound.Text");
			tsLblPageUrl.Text = resources.GetString("tsLblPageUrl.Text");

			miShowInCode.Text = cmdShowInCode.MenuText = resources.GetString("miShowInCode.Text");
			miShowInDom.Text = cmdShowInDom.MenuText = resources.GetString("miShowInDom.Text");

            // Each row is reloaded so its cells redraw after a language change. Before the first
            // bind DataStore is null and this step is skipped.
            if (dgvHeadings.DataStore != null)
            {
                int count = dgvHeadings.DataStore.Count();
                for (int i = 0; i < count; i++)
                {
                    dgvHeadings.ReloadData(i);
                }
            }

            // On Mac the header is hidden and shown again so that it is laid out anew.
            if (Platform.IsMac)
            {
                dgvHeadings.ShowHeader = false;
                dgvHeadings.ShowHeader = true;
            }
		}

		public string LocalizedTitle
		{
			get {
                // A new resource manager is created on every read of the title.
                return new ComponentResourceManager(typeof(BrameVel.WinFormGui.Tools.HeadingsWindow)).GetString("$this.Text");
            }
		}

		void miShowInCode_Click(object sender, System.EventArgs e)
		{
			this.controller.DoShowInCode();
		}

		void miShowInDom_Click(object sender, System.EventArgs e)
		{
			this.controller.DoShowInDom();
		}
		
		void linkButton_Click(object sender, EventArgs e)
		{
			// Without a selected row no menu is shown, since the menu actions work on the
			// selection.
			var selectedItem = dgvHeadings.GetSelectedItem<HeadingDescriptor>();

			if (selectedItem == null)
				return;

			ShowContextMenuShort();
		}
		void ShowContextMenuShort()
		{
			// Cleared first because the same menu items are added again on every show.
			contextMenu.Items.Clear();
			
			// Check and add report items
			var menuItems = ChoseMenuItemsForPage();
			foreach (var muni in menuItems)
				contextMenu.Items.Add(muni);

			// Show context menu and exit
			contextMenu.Show(this);
		}
		void dgvHeadings_CellClick(object sender, GridCellMouseEventArgs e)
		{
			// The alternate button is ignored here because right-clicks are handled by
			// dgvHeadings_RightMouseButtonClicked.
			if (e.Buttons == MouseButtons.Alternate)
				return;
			
			//получить кликнутую ячейку
			GridCell cellClicked = dgvHeadings.GetCellAt(e.Location);
			
			// Only the line and position link columns open the short menu; clicks in other columns
			// do nothing.
			if ((cellClicked.Column == colLine)
			    || (cellClicked.Column == colPosition)
			    )
			{
				ShowContextMenuShort();
			}
		}
		
		void dgvHeadings_RightMouseButtonClicked(object sender, EventArgs e)
		{
			// The full menu lists the grid's own items first, turning null entries into
			// separators. If a row is selected, the show-in items follow after a separator.
			contextMenu.Items.Clear();

			// Check controller menu items
			var ctrMenu = dgvHeadings.GetContextMenuItems();
			foreach (var muni in ctrMenu)
			{
				if (muni == null)
					contextMenu.Items.AddSeparator();
				else
					contextMenu.Items.Add(muni);
			}

			// Check and add report items
			var selectedItem = dgvHeadings.GetSelectedItem<HeadingDescriptor>();
			if (selectedItem != null)
			{
				var menuItems = ChoseMenuItemsForPage();
				if (menuItems.Count > 0)
				{
					// Add separator
					contextMenu.Items.AddSeparator();

					foreach (var muni in menuItems)
					{
						if (muni == null)
							contextMenu.Items.AddSeparator();
						else
							contextMenu.Items.Add(muni);
					}
				}
			}

			// Show context menu and exit
			contextMenu.Show(this);
		}
		
		/// <summary>
		/// Returns a new list holding the same two menu item instances each time, which is why
		/// callers clear the menu before adding them.
		/// </summary>
		private List<MenuItem> ChoseMenuItemsForPage()
		{
			var menuItems = new List<MenuItem> {
				miShowInCode,
				miShowInDom
			};
			return menuItems;
		}
		#endregion

		#region Interface implementation
		public IController Controller {
            get { return controller; }
            // The cast throws an InvalidCastException if the controller is not a
            // HeadingsWindowController.
            set { controller = (HeadingsWindowController)value; }
        }

		public ITabForm TabForm {
			get { return tabForm; }
			set { tabForm = value;}
		}

		public void SortableBind(List<HeadingDescriptor> list)
		{
			// Sortable bind to DataGridView for sorting from code
			dgvHeadings.SortableBind(list);
		}

		public void DisplayHeadingsCount(int count)
		{
			// The update is posted through SafeEtoGui.SafePost instead of setting the text
			// directly. The count is formatted with the current culture.
			SafeEtoGui.SafePost(() => this.tsTextBoxHeadingsFound.Text = count.ToString(System.Globalization.CultureInfo.CurrentCulture));
		}

		public HeadingDescriptor GetCurrentRowItemInView()
		{
			HeadingDescriptor selectedItem = dgvHeadings.GetSelectedItem<HeadingDescriptor>();
            return selectedItem;
		}

		public bool IsToolVisible()
		{
			// Throws if tabForm is null or is not a CustomTabPage.
			return ((BrameVel.EtoFormGui.Controls.CustomTabPage)tabForm).IsVisible;
		}

		public void DisplayPageURL(string pageUrl)
		{
			SafeEtoGui.SafePost(() => this.tsTxtPageUrl.Text = pageUrl);
		}
		#endregion
		
		public void OnFormClosed()
		{
			// The controller is told the form closed before it is asked to close it.
			this.controller.OnFormClosed();
			this.controller.CloseForm();
		}
		
		public void CloseForm()
		{}
		
		public void DisposeForm()
		{
			// The IsDisposed guard keeps repeated calls from disposing the panel twice.
			if (!IsDisposed)
			Dispose();
		}
		
		/// <summary>
		/// Always reports false, whatever the panel's actual disposal state.
		/// </summary>
		public bool IsFormDisposed {
			get { return false; }
		}
		
		public bool IsSomethingDisposed()
		{
			// Always returns false.
			return false;
		}
		
		/// <summary>
		/// Builds the toolbar row: label, read-only count box, separator image, URL label and a URL
		/// box that expands. Below it the grid is stretched to fill the remaining height.
		/// </summary>
		void InitializeComponent()
		{
            Content = new StackLayout {
            	HorizontalContentAlignment = HorizontalAlignment.Stretch,
				Padding = new Padding(left: 6, top: 6, right: 6, bottom: 6),
				Spacing = 6,
                Items =
                {
					new StackLayout {
	            		Orientation = Orientation.Horizontal,
						HorizontalContentAlignment = HorizontalAlignment.Stretch,
						VerticalContentAlignment = VerticalAlignment.Center,
						Spacing = 6,
						Items =
						{
							new StackLayoutItem(tsLabelHeadingsFound = new Label(), false),
							(tsTextBoxHeadingsFound = new TextBox {
								ReadOnly = true,
								Width = 49,
								BackgroundColor = SystemColors.Control,
								TextAlignment = TextAlignment.Center
							}),
							new StackLayoutItem(new ImageView {
							                    	Image = bmpToolbarSeparator,
								                    Width = 11,
								                    Height = 22
							                    }),
							new StackLayoutItem(tsLblPageUrl = new Label(), false),
							new StackLayoutItem(tsTxtPageUrl = new TextBox{
								ReadOnly = true, 
								Width = 49,
								BackgroundColor = SystemColors.Control
							}, true),
						}
	            	},
					new StackLayoutItem(new StackLayout {
            			HorizontalContentAlignment = HorizontalAlignment.Stretch,
						Items =
						{
							new StackLayoutItem(dgvHeadings =  new DataGridViewExView(), VerticalAlignment.Stretch, true),
						}
            		}, VerticalAlignment.Stretch, true)
				}
            };
			
		}
	}
}
