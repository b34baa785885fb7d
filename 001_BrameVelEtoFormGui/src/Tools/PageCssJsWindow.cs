/*
 * Shows a page's scripts and stylesheets in two tabbed grids, one row per descriptor, with icons
 * for flags, render blocking and robots.txt blocking, plus the matching robots.txt directive. The
 * constructor builds every column. Plain columns bind straight to descriptor properties, while
 * icon and directive columns call back into the controller for each row they draw. Clicks and
 * right-clicks fill one shared context menu, whose commands hand the action to the controller's Do
 * methods. The controller and tab form are set after construction, and both must be in place
 * before rows are drawn or OnLoad runs, since those paths use them without null checks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using BrameVel.BL.Descriptors;
using BrameVel.BL.RobotsTxtStuff;
using BrameVel.EtoFormGui.Controls;
using BrameVel.EtoFormGui.Controls.DataGridViewEx;
using BrameVel.EtoFormGui.Forms;
using BrameVel.Spider;
using RobotsTxt = BrameVel.Spider.RobotsTxt;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.WinFormGui.Tools;
using Eto.Drawing;
using Eto.Forms;
namespace BrameVel.EtoFormGui.Tools
{
	public class PageCssJsWindow : Panel, IPageCssJsWindowView, IView, ICloseView, ITabFormRef, ILocalizedTitle, IClosableForm
	{
		/// <summary>
		/// Assigned only through the Controller setter; GetBlocksImage, GetRobotsTxt,
		/// GetBlockingDirective and the menu handlers all dereference it directly.
		/// </summary>
		private PageCssJsWindowController controller;
		/// <summary>
		/// Read by IsToolVisible, which casts it to CustomTabPage, so it must hold a CustomTabPage
		/// before OnLoad.
		/// </summary>
		private ITabForm tabForm;
		/// <summary>
		/// Shared by the async and defer columns; a row shows this tick when the flag is set.
		/// </summary>
		private Bitmap bmpAsyncDefer = Eto.Drawing.Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Tick_Green.png");
		/// <summary>
		/// Used as the "flag not set" image in place of null, so cells for present rows draw blank
		/// instead of returning no image.
		/// </summary>
		private Bitmap bmpEmpty = Eto.Drawing.Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_blank.png");
		private Bitmap bmpInternal = Eto.Drawing.Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Tick_Grey.png");
		private Bitmap bmpExternal = Eto.Drawing.Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_external-link.png");
		/// <summary>
		/// Shown in the blocks columns for rows the controller reports as blocking.
		/// </summary>
		private Bitmap bmpBlocks = Eto.Drawing.Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Snail.png");
		/// <summary>
		/// Shown in the robots.txt columns whenever the controller finds a blocking directive for
		/// the row's URL.
		/// </summary>
		private Bitmap bmpBlocked = Eto.Drawing.Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_AnnotateBlocked.png");
		private Bitmap bmpShowInCode;
		private Bitmap bmpShowInDom;
		private Bitmap bmpShowBlockingRobotsTxt;
		private ButtonMenuItem miShowInCode;
		private ButtonMenuItem miShowInDom;
		private ButtonMenuItem miShowBlockingRobotsTxt;
		private Command cmdShowInCode;
		private Command cmdShowInDom;
		private Command cmdShowBlockingRobotsTxt;
		private ContextMenu contextMenu;
		/// <summary>
		/// These column references are kept so the Mac CellClick handlers can compare e.GridColumn
		/// by reference, and so MandatoryColumns can list them.
		/// </summary>
		private GridColumnEx colBlockingDirectiveScripts;
		private GridColumnEx colLineScripts;
		private GridColumnEx colPositionScripts;
		private GridColumnEx colBlockingDirectiveStyles;
		private GridColumnEx colLineStyles;
		private GridColumnEx colPositionStyles;
		private GridColumnEx colNrScript;
		private GridColumnEx colAbsoluteUrlScript;
		private GridColumnEx colSrcScript;
		private GridColumnEx colNrStyles;
		private GridColumnEx colAbsoluteUrlStyles;
		private GridColumnEx colHrefStyles;
		private CustomTabControl tabControl;
		private CustomTabPage pageScripts;
		private CustomTabPage pageStyles;
		private DataGridViewExView gridScripts;
		private DataGridViewExView gridStyles;
		public PageCssJsWindow()
		{
			// Must run first: it creates the grids, tab pages and tab control that every later
			// step uses.
			InitializeComponent();
			// One menu instance serves both grids and both menu kinds; each show path clears Items
			// before refilling it.
			contextMenu = new ContextMenu();
			cmdShowInCode = new Command
			{
				Image = bmpShowInCode
			};
			cmdShowInDom = new Command
			{
				Image = bmpShowInDom
			};
			cmdShowBlockingRobotsTxt = new Command
			{
				Image = bmpShowBlockingRobotsTxt
			};
			miShowInCode = new ButtonMenuItem
			{
				Command = cmdShowInCode
			};
			miShowInDom = new ButtonMenuItem
			{
				Command = cmdShowInDom
			};
			miShowBlockingRobotsTxt = new ButtonMenuItem
			{
				Command = cmdShowBlockingRobotsTxt
			};
			// Menu items wrap these commands, so the same three item objects can be re-added to
			// the shared menu on every show while their actions stay wired once.
			cmdShowInCode.Executed += new EventHandler<EventArgs>(miShowInCode_Click);
			cmdShowInDom.Executed += new EventHandler<EventArgs>(miShowInDom_Click);
			cmdShowBlockingRobotsTxt.Executed += new EventHandler<EventArgs>(miShowBlockingRobotsTxt_Click);
			// The display binding turns ScriptNr into a string, while the selector passed
			// separately keeps the int together with typeof(int). The WinForms window type passed
			// here is the same type whose resources Instance_LanguageChanged reads.
			gridScripts.AddPickColumn(colNrScript = new GridColumnEx<ScriptDescriptor>
			{
				Name = "colNrScript",
				DataCell = new TextBoxCell
				{
					Binding = Binding.Property((ScriptDescriptor r) => r.ScriptNr).Convert(delegate(int s)
					{
						return s.ToString();
					}),
					TextAlignment = TextAlignment.Center
				},
				Editable = false,
				AutoSize = false,
				Sortable = true,
				Width = 84
			}, typeof(BrameVel.WinFormGui.Tools.PageCssJsWindow), bmp: true, cmd: false, cmr: true, (ScriptDescriptor x) => x.ScriptNr, typeof(int), sortable: true, TextAlignment.Center);
			gridScripts.AddPickColumn(colAbsoluteUrlScript = new GridColumnEx<ScriptDescriptor>
			{
				Name = "colAbsoluteUrlScript",
				DataCell = new TextBoxCell
				{
					Binding = Binding.Property((ScriptDescriptor r) => r.AbsoluteUrl ?? string.Empty)
				},
				Editable = false,
				AutoSize = false,
				Sortable = true,
				Width = 150
			}, typeof(BrameVel.WinFormGui.Tools.PageCssJsWindow), bmp: true, cmd: false, cmr: true, (ScriptDescriptor x) => x.AbsoluteUrl, typeof(string), sortable: true, null);
			gridScripts.AddPickColumn(colSrcScript = new GridColumnEx<ScriptDescriptor>
			{
				Name = "colSrcScript",
				DataCell = new TextBoxCell
				{
					Binding = Binding.Property((ScriptDescriptor r) => r.Src ?? string.Empty)
				},
				Editable = false,
				AutoSize = false,
				Sortable = true,
				Width = 150
			}, typeof(BrameVel.WinFormGui.Tools.PageCssJsWindow), bmp: true, cmd: false, cmr: true, (ScriptDescriptor x) => x.Src, typeof(string), sortable: true, null);
			gridScripts.AddPickColumn(new GridColumnEx<ScriptDescriptor>
			{
				Name = "colTypeScript",
				DataCell = new TextBoxCell
				{
					Binding = Binding.Property((ScriptDescriptor r) => r.Type ?? string.Empty)
				},
				Editable = false,
				AutoSize = false,
				Sortable = true,
				Width = 90
			}, typeof(BrameVel.WinFormGui.Tools.PageCssJsWindow), bmp: true, cmd: false, cmr: true, (ScriptDescriptor x) => x.Type, typeof(string), sortable: true, null);
			// The cell shows the image from GetAsyncImage, while the selector handed to the grid
			// is the raw bool Async.
			gridScripts.AddPickColumn(new GridColumnEx<ScriptDescriptor>
			{
				Name = "colAsyncScript",
				DataCell = new ImageViewCell
				{
					Binding = Binding.Property<ScriptDescriptor, Image>((ScriptDescriptor r) => GetAsyncImage(r))
				},
				Editable = false,
				AutoSize = false,
				Sortable = true,
				Width = 60
			}, typeof(BrameVel.WinFormGui.Tools.PageCssJsWindow), bmp: true, cmd: false, cmr: true, (ScriptDescriptor x) => x.Async, typeof(Bitmap), sortable: true, null);
			gridScripts.AddPickColumn(new GridColumnEx<ScriptDescriptor>
			{
				Name = "colDeferScript",
				DataCell = new ImageViewCell
				{
					Binding = Binding.Property<ScriptDescriptor, Image>((ScriptDescriptor r) => GetDeferImage(r))
				},
				Editable = false,
				AutoSize = false,
				Sortable = false,
				Width = 60
			}, typeof(BrameVel.WinFormGui.Tools.PageCssJsWindow), bmp: true, cmd: false, cmr: true, (ScriptDescriptor x) => x.Defer, typeof(Bitmap), sortable: true, null);
			// Icon chosen by GetInternalImage from both the Internal flag and whether Href is
			// empty.
			gridScripts.AddPickColumn(new GridColumnEx<ScriptDescriptor>
			{
				Name = "colIsInternalScript",
				DataCell = new ImageViewCell
				{
					Binding = Binding.Property<ScriptDescriptor, Image>((ScriptDescriptor r) => GetInternalImage(r))
				},
				Editable = false,
				AutoSize = false,
				Sortable = false,
				Width = 60
			}, typeof(BrameVel.WinFormGui.Tools.PageCssJsWindow), bmp: true, cmd: false, cmr: true, (ScriptDescriptor x) => x.Internal, typeof(Bitmap), sortable: true, null);
			// Draws per-row blocking state, which asks the controller for every visible row; the
			// selector passed is Url.
			gridScripts.AddPickColumn(new GridColumnEx<ScriptDescriptor>
			{
				Name = "colBlocksScripts",
				DataCell = new ImageViewCell
				{
					Binding = Binding.Property<ScriptDescriptor, Image>((ScriptDescriptor r) => GetBlocksImage(r))
				},
				Editable = false,
				AutoSize = false,
				Sortable = false,
				Width = 60
			}, typeof(BrameVel.WinFormGui.Tools.PageCssJsWindow), bmp: true, cmd: true, cmr: true, (ScriptDescriptor x) => x.Url, typeof(Bitmap), sortable: true, null);
			// Line-number cells are link buttons; Func picks the descriptor value the button
			// shows.
			LinkButtonCustomCell<ScriptDescriptor> linkButtonCustomCell = new LinkButtonCustomCell<ScriptDescriptor>
			{
				Func = (ScriptDescriptor m) => m.LineNumber
			};
			// Only on WPF does clicking the link button open the short menu directly; on Mac the
			// grid's CellClick handler, wired below, does the same.
			if (base.Platform.IsWpf)
			{
				linkButtonCustomCell.Click += delegate(object sender, EventArgs e)
				{
					// The delegate drops the real sender and passes this window, because
					// linkButton_Click does not look at which cell was clicked.
					linkButton_Click(this, EventArgs.Empty);
				};
			}
			gridScripts.AddPickColumn(colLineScripts = new GridColumnEx<ScriptDescriptor>
			{
				Name = "colLineScript",
				DataCell = linkButtonCustomCell,
				Editable = false,
				AutoSize = false,
				Sortable = false,
				Width = 60
			}, typeof(BrameVel.WinFormGui.Tools.PageCssJsWindow), bmp: true, cmd: false, cmr: true, (ScriptDescriptor x) => x.LineNumber, typeof(string), sortable: true, null);
			LinkButtonCustomCell<ScriptDescriptor> linkButtonCustomCell2 = new LinkButtonCustomCell<ScriptDescriptor>
			{
				Func = (ScriptDescriptor m) => m.LinePosition
			};
			if (base.Platform.IsWpf)
			{
				linkButtonCustomCell2.Click += delegate(object sender, EventArgs e)
				{
					linkButton_Click(this, EventArgs.Empty);
				};
			}
			gridScripts.AddPickColumn(colPositionScripts = new GridColumnEx<ScriptDescriptor>
			{
				Name = "colPositionScript",
				DataCell = linkButtonCustomCell2,
				Editable = false,
				AutoSize = false,
				Sortable = false,
				Width = 60
			}, typeof(BrameVel.WinFormGui.Tools.PageCssJsWindow), bmp: true, cmd: false, cmr: true, (ScriptDescriptor x) => x.LinePosition, typeof(string), sortable: true, null);
			// Icon column for robots.txt blocking; each draw calls GetBlockingPathDirectiveItem on
			// the controller.
			gridScripts.AddPickColumn(new GridColumnEx<ScriptDescriptor>
			{
				Name = "colRobotsTxtScript",
				DataCell = new ImageViewCell
				{
					Binding = Binding.Property<ScriptDescriptor, Image>((ScriptDescriptor r) => GetRobotsTxt(r))
				},
				Editable = false,
				AutoSize = false,
				Sortable = false,
				Width = 100
			}, typeof(BrameVel.WinFormGui.Tools.PageCssJsWindow), bmp: true, cmd: false, cmr: true, (ScriptDescriptor x) => x.AbsoluteUrl, typeof(Image), sortable: true, TextAlignment.Center);
			// Text column showing the blocking directive's line number and text, or nothing when
			// the URL is allowed.
			gridScripts.AddPickColumn(colBlockingDirectiveScripts = new GridColumnEx<ScriptDescriptor>
			{
				Name = "colBlockingDirectiveScript",
				DataCell = new TextBoxCell
				{
					Binding = Binding.Property((ScriptDescriptor r) => GetBlockingDirective(r)),
					TextAlignment = TextAlignment.Center
				},
				Editable = false,
				AutoSize = false,
				Sortable = false,
				Width = 200
			}, typeof(BrameVel.WinFormGui.Tools.PageCssJsWindow), bmp: true, cmd: false, cmr: true, (ScriptDescriptor x) => x.AbsoluteUrl, typeof(string), sortable: true, TextAlignment.Center);
			// These three column fields are passed to the grid as its mandatory columns.
			gridScripts.MandatoryColumns = new List<object>
			{
				colNrScript,
				colAbsoluteUrlScript,
				colSrcScript
			};
			// The styles grid mirrors the scripts grid for CssBlockDescriptor rows, using the
			// non-generic GridColumnEx and an Inline column in place of Async and Defer.
			gridStyles.AddPickColumn(colNrStyles = new GridColumnEx
			{
				Name = "colNrStyles",
				DataCell = new TextBoxCell
				{
					Binding = Binding.Property((CssBlockDescriptor r) => r.StyleNr).Convert(delegate(int s)
					{
						return s.ToString();
					}),
					TextAlignment = TextAlignment.Center
				},
				Editable = false,
				AutoSize = false,
				Sortable = false,
				Width = 84
			}, typeof(BrameVel.WinFormGui.Tools.PageCssJsWindow), bmp: true, cmd: false, cmr: true, (CssBlockDescriptor x) => x.StyleNr, typeof(int), sortable: true, TextAlignment.Center);
			gridStyles.AddPickColumn(colAbsoluteUrlStyles = new GridColumnEx
			{
				Name = "colAbsoluteUrlStyles",
				DataCell = new TextBoxCell
				{
					Binding = Binding.Property((CssBlockDescriptor r) => r.AbsoluteUrl ?? string.Empty)
				},
				Editable = false,
				AutoSize = false,
				Sortable = false,
				Width = 150
			}, typeof(BrameVel.WinFormGui.Tools.PageCssJsWindow), bmp: true, cmd: false, cmr: true, (CssBlockDescriptor x) => x.AbsoluteUrl, typeof(string), sortable: true, null);
			gridStyles.AddPickColumn(colHrefStyles = new GridColumnEx
			{
				Name = "colHrefStyles",
				DataCell = new TextBoxCell
				{
					Binding = Binding.Property((CssBlockDescriptor r) => r.Href ?? string.Empty)
				},
				Editable = false,
				AutoSize = false,
				Sortable = false,
				Width = 150
			}, typeof(BrameVel.WinFormGui.Tools.PageCssJsWindow), bmp: true, cmd: false, cmr: true, (CssBlockDescriptor x) => x.Href, typeof(string), sortable: true, null);
			gridStyles.AddPickColumn(new GridColumnEx
			{
				Name = "colTypeStyles",
				DataCell = new TextBoxCell
				{
					Binding = Binding.Property((CssBlockDescriptor r) => r.Type ?? string.Empty)
				},
				Editable = false,
				AutoSize = false,
				Sortable = false,
				Width = 90
			}, typeof(BrameVel.WinFormGui.Tools.PageCssJsWindow), bmp: true, cmd: false, cmr: true, (CssBlockDescriptor x) => x.Type, typeof(string), sortable: true, null);
			// Inline stylesheets get the grey tick, the same image the internal columns use.
			gridStyles.AddPickColumn(new GridColumnEx
			{
				Name = "colInlineStyles",
				DataCell = new ImageViewCell
				{
					Binding = Binding.Property<CssBlockDescriptor, Image>((CssBlockDescriptor r) => GetInlineImage(r))
				},
				Editable = false,
				AutoSize = false,
				Sortable = false,
				Width = 60
			}, typeof(BrameVel.WinFormGui.Tools.PageCssJsWindow), bmp: true, cmd: false, cmr: true, (CssBlockDescriptor x) => x.Inline, typeof(Bitmap), sortable: true, null);
			gridStyles.AddPickColumn(new GridColumnEx
			{
				Name = "colIsInternalStyles",
				DataCell = new ImageViewCell
				{
					Binding = Binding.Property<CssBlockDescriptor, Image>((CssBlockDescriptor r) => GetInternalImage(r))
				},
				Editable = false,
				AutoSize = false,
				Sortable = false,
				Width = 60
			}, typeof(BrameVel.WinFormGui.Tools.PageCssJsWindow), bmp: true, cmd: false, cmr: true, (CssBlockDescriptor x) => x.Internal, typeof(Bitmap), sortable: true, null);
			gridStyles.AddPickColumn(new GridColumnEx
			{
				Name = "colBlocksStyles",
				DataCell = new ImageViewCell
				{
					Binding = Binding.Property<CssBlockDescriptor, Image>((CssBlockDescriptor r) => GetBlocksImage(r))
				},
				Editable = false,
				AutoSize = false,
				Sortable = false,
				Width = 60
			}, typeof(BrameVel.WinFormGui.Tools.PageCssJsWindow), bmp: true, cmd: true, cmr: true, (CssBlockDescriptor x) => x.Url, typeof(Bitmap), sortable: true, null);
			// Same link-button setup as the scripts grid, again wired only on WPF.
			LinkButtonCustomCell<CssBlockDescriptor> linkButtonCustomCell3 = new LinkButtonCustomCell<CssBlockDescriptor>
			{
				Func = (CssBlockDescriptor m) => m.LineNumber
			};
			if (base.Platform.IsWpf)
			{
				linkButtonCustomCell3.Click += delegate(object sender, EventArgs e)
				{
					linkButton_Click(this, EventArgs.Empty);
				};
			}
			gridStyles.AddPickColumn(colLineStyles = new GridColumnEx
			{
				Name = "colLineStyles",
				DataCell = linkButtonCustomCell3,
				Editable = false,
				AutoSize = false,
				Sortable = false,
				Width = 60
			}, typeof(BrameVel.WinFormGui.Tools.PageCssJsWindow), bmp: true, cmd: false, cmr: true, (CssBlockDescriptor x) => x.LineNumber, typeof(string), sortable: true, null);
			LinkButtonCustomCell<CssBlockDescriptor> linkButtonCustomCell4 = new LinkButtonCustomCell<CssBlockDescriptor>
			{
				Func = (CssBlockDescriptor m) => m.LinePosition
			};
			if (base.Platform.IsWpf)
			{
				linkButtonCustomCell4.Click += delegate(object sender, EventArgs e)
				{
					linkButton_Click(this, EventArgs.Empty);
				};
			}
			gridStyles.AddPickColumn(colPositionStyles = new GridColumnEx
			{
				Name = "colPositionStyles",
				DataCell = linkButtonCustomCell4,
				Editable = false,
				AutoSize = false,
				Sortable = false,
				Width = 60
			}, typeof(BrameVel.WinFormGui.Tools.PageCssJsWindow), bmp: true, cmd: false, cmr: true, (CssBlockDescriptor x) => x.LinePosition, typeof(string), sortable: true, null);
			gridStyles.AddPickColumn(new GridColumnEx
			{
				Name = "colRobotsTxtStyles",
				DataCell = new ImageViewCell
				{
					Binding = Binding.Property<CssBlockDescriptor, Image>((CssBlockDescriptor r) => GetRobotsTxt(r))
				},
				Editable = false,
				AutoSize = false,
				Sortable = true,
				Width = 100
			}, typeof(BrameVel.WinFormGui.Tools.PageCssJsWindow), bmp: true, cmd: false, cmr: true, (CssBlockDescriptor x) => x.AbsoluteUrl, typeof(Bitmap), sortable: true, TextAlignment.Center);
			gridStyles.AddPickColumn(colBlockingDirectiveStyles = new GridColumnEx
			{
				Name = "colBlockingDirectiveStyles",
				DataCell = new TextBoxCell
				{
					Binding = Binding.Property((CssBlockDescriptor r) => GetBlockingDirective(r)),
					TextAlignment = TextAlignment.Center
				},
				Editable = false,
				AutoSize = false,
				Sortable = false,
				Width = 200
			}, typeof(BrameVel.WinFormGui.Tools.PageCssJsWindow), bmp: true, cmd: false, cmr: true, (CssBlockDescriptor x) => x.AbsoluteUrl, typeof(string), sortable: true, TextAlignment.Center);
			gridStyles.MandatoryColumns = new List<object>
			{
				colNrStyles,
				colAbsoluteUrlStyles,
				colHrefStyles
			};
			// On Mac, left clicks on the line, position and directive columns are handled in
			// CellClick; right-click menus are wired on every platform just below.
			if (base.Platform.IsMac)
			{
				gridScripts.CellClick += new EventHandler<GridCellMouseEventArgs>(gridScripts_CellClick);
			}
			gridScripts.RightMouseButtonClicked += new EventHandler(gridScripts_RightMouseButtonClicked);
			if (base.Platform.IsMac)
			{
				gridStyles.CellClick += new EventHandler<GridCellMouseEventArgs>(gridStyles_CellClick);
			}
			gridStyles.RightMouseButtonClicked += new EventHandler(gridStyles_RightMouseButtonClicked);
			// Sets the menu texts and tab titles for the first time; the tab control then
			// refreshes its headers so the new TabTitle values appear.
			Instance_LanguageChanged(this, EventArgs.Empty);
			tabControl.RefreshHeaderTexts();
		}
		/// <summary>
		/// A null row yields no image; otherwise the tick when Async is true and the blank image
		/// when it is false.
		/// </summary>
		private Bitmap GetAsyncImage(ScriptDescriptor script)
		{
			if (script == null)
			{
				return null;
			}
			return (!script.Async) ? bmpEmpty : bmpAsyncDefer;
		}
		private Bitmap GetDeferImage(ScriptDescriptor script)
		{
			if (script == null)
			{
				return null;
			}
			return (!script.Defer) ? bmpEmpty : bmpAsyncDefer;
		}
		/// <summary>
		/// Same pattern as the async check: null gives null, Inline true gives the grey tick, false
		/// gives the blank image.
		/// </summary>
		private Bitmap GetInlineImage(CssBlockDescriptor style)
		{
			if (style == null)
			{
				return null;
			}
			return (!style.Inline) ? bmpEmpty : bmpInternal;
		}
		/// <summary>
		/// External rows get the external-link icon and internal rows the grey tick, except
		/// internal rows with no Href, which fall back to blank. Example: Internal true with Href
		/// "" gives bmpEmpty; Internal false with any Href gives bmpExternal.
		/// </summary>
		private Bitmap GetInternalImage(ScriptDescriptor script)
		{
			Bitmap result = (!script.Internal) ? bmpExternal : bmpInternal;
			if (script.Internal && string.IsNullOrEmpty(script.Href))
			{
				result = bmpEmpty;
			}
			return result;
		}
		private Bitmap GetInternalImage(CssBlockDescriptor style)
		{
			Bitmap result = (!style.Internal) ? bmpExternal : bmpInternal;
			if (style.Internal && string.IsNullOrEmpty(style.Href))
			{
				result = bmpEmpty;
			}
			return result;
		}
		/// <summary>
		/// With no page loaded in the controller every row gets no image at all; with a page, the
		/// controller decides between the snail and blank.
		/// </summary>
		private Bitmap GetBlocksImage(ScriptDescriptor script)
		{
			if (!controller.HasPage())
			{
				return null;
			}
			if (script == null)
			{
				return null;
			}
			return (!controller.IsBlockingScript(script)) ? bmpEmpty : bmpBlocks;
		}
		private Bitmap GetBlocksImage(CssBlockDescriptor style)
		{
			if (!controller.HasPage())
			{
				return null;
			}
			if (style == null)
			{
				return null;
			}
			return (!controller.IsBlockingStyle(style)) ? bmpEmpty : bmpBlocks;
		}
		/// <summary>
		/// Content is loaded only when the hosting tab page is visible, so a hidden tool does no
		/// work on load.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if (IsToolVisible())
			{
				controller.LoadContent();
			}
		}
		/// <summary>
		/// Any non-null BlockingDirective shows the blocked icon, whatever the Allowed value; a
		/// null result from the controller gives the blank image.
		/// </summary>
		private Bitmap GetRobotsTxt(ScriptDescriptor link)
		{
			RobotsTxtBlockResult blockingPathDirectiveItem = controller.GetBlockingPathDirectiveItem(link);
			return ((blockingPathDirectiveItem?.BlockingDirective) != null) ? bmpBlocked : bmpEmpty;
		}
		private Bitmap GetRobotsTxt(CssBlockDescriptor link)
		{
			RobotsTxtBlockResult blockingPathDirectiveItem = controller.GetBlockingPathDirectiveItem(link);
			return ((blockingPathDirectiveItem?.BlockingDirective) != null) ? bmpBlocked : bmpEmpty;
		}
		/// <summary>
		/// A missing result counts as allowed, and an allowed result or one without a directive
		/// gives null text. Otherwise LocStrings.BlockingDirectiveDetail is formatted with the
		/// directive's line number as {0} and its text as {1}, e.g. 4 and "Disallow: /js/".
		/// </summary>
		private string GetBlockingDirective(ScriptDescriptor link)
		{
			RobotsTxtBlockResult blockingPathDirectiveItem = controller.GetBlockingPathDirectiveItem(link);
			bool flag = blockingPathDirectiveItem?.Allowed ?? true;
			RobotsTxt.PathDirectiveItem pathDirectiveItem = blockingPathDirectiveItem?.BlockingDirective;
			if (flag || pathDirectiveItem == null)
			{
				return null;
			}
			return string.Format(CultureInfo.CurrentCulture, LocStrings.BlockingDirectiveDetail, new object[2]
			{
				pathDirectiveItem.LineNumber,
				pathDirectiveItem.LineText
			});
		}
		/// <summary>
		/// Same rules as the script overload, applied to a stylesheet row.
		/// </summary>
		private string GetBlockingDirective(CssBlockDescriptor link)
		{
			RobotsTxtBlockResult blockingPathDirectiveItem = controller.GetBlockingPathDirectiveItem(link);
			bool flag = blockingPathDirectiveItem?.Allowed ?? true;
			RobotsTxt.PathDirectiveItem pathDirectiveItem = blockingPathDirectiveItem?.BlockingDirective;
			if (flag || pathDirectiveItem == null)
			{
				return null;
			}
			return string.Format(CultureInfo.CurrentCulture, LocStrings.BlockingDirectiveDetail, new object[2]
			{
				pathDirectiveItem.LineNumber,
				pathDirectiveItem.LineText
			});
		}
		/// <summary>
		/// Opens the short menu regardless of the row; the menu actions go through the controller,
		/// and the view exposes the selected row through GetCurrentRowCoord and GetCurrentRowLink.
		/// </summary>
		private void linkButton_Click(object sender, EventArgs e)
		{
			ShowContextMenuShort();
		}
		/// <summary>
		/// Alternate-button clicks are left to RightMouseButtonClicked, which builds the full menu.
		/// </summary>
		private void gridScripts_CellClick(object sender, GridCellMouseEventArgs e)
		{
			if (e.Buttons != MouseButtons.Alternate)
			{
				// A click in the directive column opens the robots.txt view directly, without a
				// menu, provided the clicked row index maps to a descriptor.
				if (e.GridColumn == colBlockingDirectiveScripts)
				{
					int row = e.Row;
					if (gridScripts.GetRow<ScriptDescriptor>(row) != null)
					{
						controller.DoShowBlockingRobotsTxt();
					}
				}
				else if (e.GridColumn == colLineScripts || e.GridColumn == colPositionScripts)
				{
					ShowContextMenuShort();
				}
			}
		}
		/// <summary>
		/// The short menu only ever holds the code and DOM items; clearing first drops whatever the
		/// previous show left in the shared menu.
		/// </summary>
		private void ShowContextMenuShort()
		{
			contextMenu.Items.Clear();
			contextMenu.Items.Add(miShowInCode);
			contextMenu.Items.Add(miShowInDom);
			contextMenu.Show(this);
		}
		/// <summary>
		/// Same routing as gridScripts_CellClick, for the stylesheet columns.
		/// </summary>
		private void gridStyles_CellClick(object sender, GridCellMouseEventArgs e)
		{
			if (e.Buttons != MouseButtons.Alternate)
			{
				if (e.GridColumn == colBlockingDirectiveStyles)
				{
					int row = e.Row;
					if (gridStyles.GetRow<CssBlockDescriptor>(row) != null)
					{
						controller.DoShowBlockingRobotsTxt();
					}
				}
				else if (e.GridColumn == colLineStyles || e.GridColumn == colPositionStyles)
				{
					ShowContextMenuShort();
				}
			}
		}
		/// <summary>
		/// Builds the full menu: the grid's own items first, where a null entry becomes a
		/// separator, then a separator and the row-specific items when a row is selected. Example:
		/// grid items [A, null, B] and a blocked row give A, separator, B, separator, Show in code,
		/// Show in DOM, Show blocking robots.txt.
		/// </summary>
		private void gridScripts_RightMouseButtonClicked(object sender, EventArgs e)
		{
			contextMenu.Items.Clear();
			foreach (MenuItem contextMenuItem in gridScripts.GetContextMenuItems())
			{
				if (contextMenuItem == null)
				{
					contextMenu.Items.AddSeparator();
				}
				else
				{
					contextMenu.Items.Add(contextMenuItem);
				}
			}
			ScriptDescriptor selectedItem = gridScripts.GetSelectedItem<ScriptDescriptor>();
			if (selectedItem != null)
			{
				// ChoseMenuItemsForPage always returns at least the code and DOM items, so the
				// count check passes whenever a row is selected.
				List<MenuItem> list = ChoseMenuItemsForPage(selectedItem);
				if (list.Count > 0)
				{
					contextMenu.Items.AddSeparator();
					foreach (MenuItem item in list)
					{
						if (item == null)
						{
							contextMenu.Items.AddSeparator();
						}
						else
						{
							contextMenu.Items.Add(item);
						}
					}
				}
			}
			contextMenu.Show(this);
		}
		/// <summary>
		/// Same menu construction as the scripts grid, driven by the styles grid's items and its
		/// selected stylesheet row.
		/// </summary>
		private void gridStyles_RightMouseButtonClicked(object sender, EventArgs e)
		{
			contextMenu.Items.Clear();
			foreach (MenuItem contextMenuItem in gridStyles.GetContextMenuItems())
			{
				if (contextMenuItem == null)
				{
					contextMenu.Items.AddSeparator();
				}
				else
				{
					contextMenu.Items.Add(contextMenuItem);
				}
			}
			CssBlockDescriptor selectedItem = gridStyles.GetSelectedItem<CssBlockDescriptor>();
			if (selectedItem != null)
			{
				List<MenuItem> list = ChoseMenuItemsForPage(selectedItem);
				if (list.Count > 0)
				{
					contextMenu.Items.AddSeparator();
					foreach (MenuItem item in list)
					{
						if (item == null)
						{
							contextMenu.Items.AddSeparator();
						}
						else
						{
							contextMenu.Items.Add(item);
						}
					}
				}
			}
			contextMenu.Show(this);
		}
		/// <summary>
		/// The robots.txt item is offered only when the controller reports a blocking directive for
		/// this row, whether or not Allowed is set.
		/// </summary>
		private List<MenuItem> ChoseMenuItemsForPage(ScriptDescriptor link)
		{
			List<MenuItem> list = new List<MenuItem>
			{
				miShowInCode,
				miShowInDom
			};
			if (controller.GetBlockingPathDirectiveItem(link)?.BlockingDirective != null)
			{
				list.Add(miShowBlockingRobotsTxt);
			}
			return list;
		}
		private List<MenuItem> ChoseMenuItemsForPage(CssBlockDescriptor link)
		{
			List<MenuItem> list = new List<MenuItem>
			{
				miShowInCode,
				miShowInDom
			};
			if (controller.GetBlockingPathDirectiveItem(link)?.BlockingDirective != null)
			{
				list.Add(miShowBlockingRobotsTxt);
			}
			return list;
		}
		/// <summary>
		/// Texts come from the WinForms window's resources, and each string goes to both the menu
		/// item and its command. Every row is then reloaded so cells built from localized text,
		/// such as the directive column, are redrawn in the new language.
		/// </summary>
		private void Instance_LanguageChanged(object sender, EventArgs e)
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(BrameVel.WinFormGui.Tools.PageCssJsWindow));
			miShowInCode.Text = (cmdShowInCode.MenuText = componentResourceManager.GetString("miShowInCode.Text"));
			miShowInDom.Text = (cmdShowInDom.MenuText = componentResourceManager.GetString("miShowInDom.Text"));
			miShowBlockingRobotsTxt.Text = (cmdShowBlockingRobotsTxt.MenuText = componentResourceManager.GetString("miShowBlockingRobotsTxt.Text"));
			pageScripts.TabTitle = componentResourceManager.GetString("tabScripts.Text");
			pageStyles.TabTitle = componentResourceManager.GetString("tabStyles.Text");
			// DataStore stays null until a list has been bound, so this guard skips the reload at
			// construction time or when nothing is shown.
			if (gridScripts.DataStore != null)
			{
				int num = gridScripts.DataStore.Count();
				for (int i = 0; i < num; i++)
				{
					gridScripts.ReloadData(i);
				}
			}
			if (gridStyles.DataStore != null)
			{
				int num2 = gridStyles.DataStore.Count();
				for (int j = 0; j < num2; j++)
				{
					gridStyles.ReloadData(j);
				}
			}
			// On Mac only, both grids hide and then show their headers again; ShowHeader ends up
			// true either way.
			if (base.Platform.IsMac)
			{
				gridScripts.ShowHeader = false;
				gridScripts.ShowHeader = true;
				gridStyles.ShowHeader = false;
				gridStyles.ShowHeader = true;
			}
		}
		/// <summary>
		/// A new resource manager is created on every read, so the title follows the current UI
		/// culture each time.
		/// </summary>
		public string LocalizedTitle => new ComponentResourceManager(typeof(BrameVel.WinFormGui.Tools.PageCssJsWindow)).GetString("$this.Text");
		private void miShowInCode_Click(object sender, EventArgs e)
		{
			controller.DoShowInCode();
		}
		private void miShowInDom_Click(object sender, EventArgs e)
		{
			controller.DoShowInDom();
		}
		private void miShowBlockingRobotsTxt_Click(object sender, EventArgs e)
		{
			controller.DoShowBlockingRobotsTxt();
		}
		/// <summary>
		/// The cast requires tabForm to be a CustomTabPage; a null or different ITabForm makes this
		/// throw instead of returning false.
		/// </summary>
		public bool IsToolVisible()
		{
			return ((CustomTabPage)tabForm).IsVisible;
		}
		/// <summary>
		/// Binds the given list to the scripts grid, replacing its current rows.
		/// </summary>
		public void SortableBindScripts(List<ScriptDescriptor> list)
		{
			gridScripts.SortableBind(list, null);
		}
		public void SortableBindStyles(List<CssBlockDescriptor> list)
		{
			gridStyles.SortableBind(list, null);
		}
		/// <summary>
		/// Both row accessors read the selected item of whichever grid's tab is active, typed as
		/// the interface the caller needs.
		/// </summary>
		public ISourceCoordItem GetCurrentRowCoord()
		{
			return GetCurrentRowItem<ISourceCoordItem>();
		}
		public ILink GetCurrentRowLink()
		{
			return GetCurrentRowItem<ILink>();
		}
		/// <summary>
		/// GetActiveGrid can return null when no tab or an unknown tab is selected, and this method
		/// then dereferences it; InitializeComponent selects the scripts page so a grid is active
		/// from the start.
		/// </summary>
		private T GetCurrentRowItem<T>() where T : class
		{
			DataGridViewExView activeGrid = GetActiveGrid();
			return activeGrid.GetSelectedItem<T>();
		}
		/// <summary>
		/// Picks the grid by comparing the selected tab page by reference with the two pages this
		/// window created.
		/// </summary>
		private DataGridViewExView GetActiveGrid()
		{
			CustomTabPage selectedPage = tabControl.SelectedPage;
			if (selectedPage == null)
			{
				return null;
			}
			if (selectedPage == pageScripts)
			{
				return gridScripts;
			}
			if (selectedPage == pageStyles)
			{
				return gridStyles;
			}
			return null;
		}
		/// <summary>
		/// The controller is notified first and then asked to close; the view's own CloseForm does
		/// nothing, so closing runs through the controller.
		/// </summary>
		public void OnFormClosed()
		{
			controller.OnFormClosed();
			controller.CloseForm();
		}
		public void CloseForm()
		{
		}
		/// <summary>
		/// The IsDisposed check makes repeated calls harmless.
		/// </summary>
		public void DisposeForm()
		{
			if (!base.IsDisposed)
			{
				Dispose();
			}
		}
		public bool IsFormDisposed => base.IsDisposed;
		public bool IsSomethingDisposed()
		{
			bool result = false;
			return result;
		}
		/// <summary>
		/// The setter casts to PageCssJsWindowController, so assigning any other IController throws
		/// InvalidCastException.
		/// </summary>
		public IController Controller
		{
			get
			{
				return controller;
			}
			set
			{
				controller = (PageCssJsWindowController)(object)value;
			}
		}
		public ITabForm TabForm
		{
			get
			{
				return tabForm;
			}
			set
			{
				tabForm = value;
			}
		}
		/// <summary>
		/// Each grid is wrapped in a DummyView so it can be hosted as a CustomTabPage; the scripts
		/// page is selected first. The nested StackLayouts use Stretch and expand so the tab
		/// control fills the padded panel.
		/// </summary>
		private void InitializeComponent()
		{
			tabControl = new CustomTabControl(null, DockPosition.Top, 18, 200, 18, 5, false, false)
			{
				BorderWidth = 1
			};
			gridScripts = new DataGridViewExView
			{
				Border = BorderType.None
			};
			gridStyles = new DataGridViewExView
			{
				Border = BorderType.None
			};
			IView view = new DummyView(gridScripts);
			IView view2 = new DummyView(gridStyles);
			pageScripts = new CustomTabPage(view, null, null, null, null, null);
			pageStyles = new CustomTabPage(view2, null, null, null, null, null);
			tabControl.AddPage(pageScripts, false, false);
			tabControl.AddPage(pageStyles, false, true);
			tabControl.SelectedPage = pageScripts;
			base.Content = new StackLayout
			{
				HorizontalContentAlignment = HorizontalAlignment.Stretch,
				Padding = new Padding(6),
				Spacing = 6,
				Items = 
				{
					new StackLayoutItem(new StackLayout
					{
						HorizontalContentAlignment = HorizontalAlignment.Stretch,
						Items = 
						{
							new StackLayoutItem(tabControl, VerticalAlignment.Stretch, expand: true)
						}
					}, VerticalAlignment.Stretch, expand: true)
				}
			};
		}
	}
}
