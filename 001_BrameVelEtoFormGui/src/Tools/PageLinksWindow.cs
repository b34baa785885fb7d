/*
 * Shows the links found on one crawled page in a sortable grid whose columns can be picked. A
 * toolbar filters internal and external links, shows the link counts and the page address, and
 * starts searches for the same URL. The panel is a passive view. A PageLinksWindowController,
 * assigned through the Controller property, loads content when the panel loads on a visible tab,
 * binds filtered lists back through SortableBind, and pushes counts and the page URL through the
 * Display methods. Grid cells compute their text and icons from each LinkDescriptor when they
 * render, and ask the controller for robots.txt blocking details. Context-menu commands and
 * link-style cells send user actions to controller methods.
 */
using Eto.Drawing;
using Eto.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using BrameVel.EtoFormGui.Controls;
using BrameVel.EtoFormGui.Controls.DataGridViewEx;
using BrameVel.EtoFormGui.Forms;
using BrameVel.EtoFormGui.Helpers;
using BrameVel.Spider.Links;
using BrameVel.Spider.RobotsTxt;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.WinFormGui.Resources;
using BrameVel.WinFormGui.Tools;
using BrameVel.Spider;
using System.Text;
using System.Linq.Expressions;
using HtmlAgilityPack;

#pragma warning disable CS1591

namespace BrameVel.EtoFormGui.Tools
{
    /// <summary>
    /// View side of the page-links tool. Controller and TabForm must both be assigned before the
    /// panel loads, because OnLoad calls IsToolVisible, which casts tabForm to CustomTabPage, and
    /// then calls controller.LoadContent.
    /// </summary>
    public class PageLinksWindow : Panel, IPageLinksWindow, IView, ICloseView, ITabFormRef, ILocalizedTitle, IClosableForm
    {
        #region ============================================================ Declarations and Initialization

        /// <summary>
        /// Assigned only through the Controller property. Every toolbar, menu and cell handler
        /// calls it, so it must be set before any of them can fire.
        /// </summary>
        PageLinksWindowController controller;

        private ITabForm tabForm;

        /// <summary>
        /// Set to the blank image in the constructor, so the robots.txt column shows an empty cell
        /// for links that are not blocked.
        /// </summary>
        private Bitmap bmpAllowed;
        private Bitmap bmpFollow;
        /// <summary>
        /// These images are handed to the Command objects when the constructor builds the context
        /// menu.
        /// </summary>
        private Bitmap bmpGoToUrl;
        private Bitmap bmpBrowseUrl;
        private Bitmap bmpShowInCode;
        private Bitmap bmpShowInDom;
        private Bitmap bmpShowBlockingRobotsTxt;

        /// <summary>
        /// Built once and reused. Both the short menu and the right-click menu clear the shared
        /// contextMenu and refill it with these same instances each time.
        /// </summary>
        private ButtonMenuItem miGoToUrl;
        private ButtonMenuItem miBrowseUrl;
        private ButtonMenuItem miShowInCode;
        private ButtonMenuItem miShowInDom;
        private ButtonMenuItem miShowBlockingRobotsTxt;

        /// <summary>
        /// Each command's Executed event forwards to a controller action. Instance_LanguageChanged
        /// sets the menu text on both the command and its menu item.
        /// </summary>
        private Command cmdGoToUrl;
        private Command cmdBrowseUrl;
        private Command cmdShowInCode;
        private Command cmdShowInDom;
        private Command cmdShowBlockingRobotsTxt;

        /// <summary>
        /// Shared by the short menu from the line, position and directive cells and by the full
        /// right-click menu, so every path that shows it clears its items first.
        /// </summary>
        private ContextMenu contextMenu;

        /// <summary>
        /// Kept as fields for two reasons. dataGrid_CellClick identifies the clicked column by
        /// comparing references, and MandatoryColumns names colLinkNr and colAnchorText.
        /// </summary>
        private GridColumnEx colBlockingDirective;
        private GridColumnEx colLine;
        private GridColumnEx colPosition;
        private GridColumnEx colLinkNr;
        private GridColumnEx colAnchorText;

        /// <summary>
        /// Filter toggles. The controller can read their Selected state through
        /// IsButtonSelectedInternal and IsButtonSelectedExternal. Both start selected, so both
        /// kinds of link begin switched on.
        /// </summary>
        private CustomImageLinkButton tsBtnInternal;
        private CustomImageLinkButton tsBtnExternal;
        private Label tsLabelLinksFound;
        private TextBox tsTxtLinksFound;
        private Label tsLabelPagePath;
        private TextBox tsTxtPagePath;
        private DataGridViewExView dataGrid;
        private LinkButton tsLnkFindAllLinksToURL;
        private LinkButton tsLnkFindPagesLinkingToURL;

        /// <summary>
        /// Field initializers load these embedded images before the constructor body runs. That is
        /// why the constructor can point bmpAllowed and bmpFollow at bmpEmpty.
        /// </summary>
        private Bitmap bmpEmpty = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_blank.png");
        private Bitmap bmpBlocked = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_AnnotateBlocked.png");
        private Bitmap bmpNoFollow = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_NoFollow.png");
        private Bitmap bmpInternal = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Link.png");
        private Bitmap bmpExternal = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_external-link.png");
        private Bitmap bmpToolbarSeparator = Bitmap.FromResource("BrameVel.EtoFormGui.Images.ToolbarSeparator.png");


        /// <summary>
        /// Builds the layout first, because the column registrations and event wiring that follow
        /// need the grid and toolbar controls created in InitializeComponent. It ends by applying
        /// the translated texts once.
        /// </summary>
        public PageLinksWindow()
        {
            bmpAllowed = bmpEmpty;
            bmpFollow = bmpEmpty;
            InitializeComponent();
            contextMenu = new ContextMenu();

            // context menu

            cmdGoToUrl = new Command { Image = bmpGoToUrl };
            cmdBrowseUrl = new Command { Image = bmpBrowseUrl };
            cmdShowInCode = new Command { Image = bmpShowInCode };
            cmdShowInDom = new Command { Image = bmpShowInDom };
            cmdShowBlockingRobotsTxt = new Command { Image = bmpShowBlockingRobotsTxt };
            miGoToUrl = new ButtonMenuItem { Command = cmdGoToUrl };
            miBrowseUrl = new ButtonMenuItem { Command = cmdBrowseUrl };
            miShowInCode = new ButtonMenuItem { Command = cmdShowInCode };
            miShowInDom = new ButtonMenuItem { Command = cmdShowInDom };
            miShowBlockingRobotsTxt = new ButtonMenuItem { Command = cmdShowBlockingRobotsTxt };

            cmdGoToUrl.Executed += miGoToUrl_Click;
            cmdBrowseUrl.Executed += miBrowseUrl_Click;
            cmdShowInCode.Executed += miShowInCode_Click;
            cmdShowInDom.Executed += miShowInDom_Click;
            cmdShowBlockingRobotsTxt.Executed += miShowBlockingRobotsTxt_Click;

            dataGrid.CellFormatting += (sender, e) =>
            {
            };
            // Stored in a field because it is one of the two columns listed in MandatoryColumns.
            // The text binding converts the number to a string for the cell, while the picker
            // registration below passes the raw int with typeof(int).
            colLinkNr = new GridColumnEx<LinkDescriptor>
            {
                Name = "colLinkNr",
                DataCell = new TextBoxCell
                {
                    Binding = Binding.Property((LinkDescriptor r) => r.LinkNr).Convert(s => s.ToString(), null),
                    TextAlignment = TextAlignment.Center
                },
                Editable = false,
                AutoSize = false,
                Sortable = true,
                Width = 50
            };
            // Registers the column with the grid's column picker, together with the WinForms
            // PageLinksWindow type, the mandatory and initial-visibility flags, a value accessor
            // (func) and its declared type.
            dataGrid.AddPickColumn<LinkDescriptor>(colLinkNr,
                typeof(WinFormGui.Tools.PageLinksWindow),
                mandatory: true,
                initialVisible: false,
                moveDown: true,
                func: (x) => { return x.LinkNr; },
                columnType: typeof(int),
                sortable: true,
                defaultAlignment: TextAlignment.Center
            );

            // The text binding maps a null property to an empty string so the cell never receives
            // null. The authority, path, absolute URL, href, title and target columns repeat this
            // pattern.
            dataGrid.AddPickColumn<LinkDescriptor>(new GridColumnEx<LinkDescriptor>
            {
                Name = "colProtocol",
                DataCell = new TextBoxCell
                {
                    Binding = Binding.Property((LinkDescriptor r) => r.Protocol == null ? string.Empty : r.Protocol)
                },
                Editable = false,
                AutoSize = false,
                Sortable = true,
                Width = 60
            },
                typeof(WinFormGui.Tools.PageLinksWindow),
                mandatory: true,
                initialVisible: false,
                moveDown: false,
                func: (x) => { return x.Protocol; },
                columnType: typeof(string),
                sortable: true
            );

            dataGrid.AddPickColumn<LinkDescriptor>(new GridColumnEx<LinkDescriptor>
            {
                Name = "colAuthority",
                DataCell = new TextBoxCell
                {
                    Binding = Binding.Property((LinkDescriptor r) => r.Authority == null ? string.Empty : r.Authority)
                },
                Editable = false,
                AutoSize = false,
                Sortable = true,
                Width = 100
            },
                typeof(WinFormGui.Tools.PageLinksWindow),
                mandatory: true,
                initialVisible: false,
                moveDown: false,
                func: (x) => { return x.Authority; },
                columnType: typeof(string),
                sortable: true
            );

            dataGrid.AddPickColumn<LinkDescriptor>(new GridColumnEx<LinkDescriptor>
            {
                Name = "colPath",
                DataCell = new TextBoxCell
                {
                    Binding = Binding.Property((LinkDescriptor r) => r.InternalPath == null ? string.Empty : r.InternalPath)
                },
                Editable = false,
                AutoSize = false,
                Sortable = true,
                Width = 100
            },
                typeof(WinFormGui.Tools.PageLinksWindow),
                mandatory: true,
                initialVisible: false,
                moveDown: false,
                func: (x) => { return x.InternalPath; },
                columnType: typeof(string),
                sortable: true
            );

            // Both the absolute URL cell and its picker default alignment are centred, unlike the
            // other text columns apart from the link number and link type.
            dataGrid.AddPickColumn<LinkDescriptor>(new GridColumnEx<LinkDescriptor>
            {
                Name = "colAbsoluteUri",
                DataCell = new TextBoxCell
                {
                    Binding = Binding.Property((LinkDescriptor r) => r.AbsoluteUrl == null ? string.Empty : r.AbsoluteUrl),
                    TextAlignment = TextAlignment.Center
                },
                Editable = false,
                AutoSize = false,
                Sortable = true,
                Width = 150
            },
                typeof(WinFormGui.Tools.PageLinksWindow),
                mandatory: true,
                initialVisible: false,
                moveDown: true,
                func: (x) => { return x.AbsoluteUrl; },
                columnType: typeof(string),
                sortable: true,
                defaultAlignment: TextAlignment.Center
            );

            // GetAnchorText flattens the anchor text to one line before display. The binding calls
            // it twice per evaluation, once for the null test and once for the value. The func in
            // the registration below returns the raw AnchorText, line breaks included.
            colAnchorText = new GridColumnEx<LinkDescriptor>
            {
                Name = "colAnchorText",
                DataCell = new TextBoxCell
                {
                    Binding = Binding.Property((LinkDescriptor r) => GetAnchorText(r.AnchorText) == null ? string.Empty : GetAnchorText(r.AnchorText))
                },
                Editable = false,
                AutoSize = false,
                Sortable = true,
                Width = 100
            };
            dataGrid.AddPickColumn<LinkDescriptor>(colAnchorText,
                typeof(WinFormGui.Tools.PageLinksWindow),
                mandatory: true,
                initialVisible: false,
                moveDown: true,
                func: (x) => { return x.AnchorText; },
                columnType: typeof(string),
                sortable: true
            );

            dataGrid.AddPickColumn<LinkDescriptor>(new GridColumnEx<LinkDescriptor>
            {
                Name = "colHrefValue",
                DataCell = new TextBoxCell
                {
                    Binding = Binding.Property((LinkDescriptor r) => r.HRef == null ? string.Empty : r.HRef)
                },
                Editable = false,
                AutoSize = false,
                Sortable = true,
                Width = 100
            },
                typeof(WinFormGui.Tools.PageLinksWindow),
                mandatory: true,
                initialVisible: false,
                moveDown: false,
                func: (x) => { return x.HRef; },
                columnType: typeof(string),
                sortable: true
            );

            // Shows the name of the LinkType value as text, centred, while the picker
            // registration's func returns the LinkType value itself.
            dataGrid.AddPickColumn<LinkDescriptor>(new GridColumnEx<LinkDescriptor>
            {
                Name = "colLinkType",
                DataCell = new TextBoxCell
                {
                    Binding = Binding.Property((LinkDescriptor r) => r.LinkType.ToString() == null ? string.Empty : r.LinkType.ToString()),
                    TextAlignment = TextAlignment.Center
                },
                Editable = false,
                AutoSize = false,
                Sortable = true,
                Width = 100
            },
                typeof(WinFormGui.Tools.PageLinksWindow),
                mandatory: true,
                initialVisible: false,
                moveDown: true,
                func: (x) => { return x.LinkType; },
                columnType: typeof(string),
                sortable: true
            );

            dataGrid.AddPickColumn<LinkDescriptor>(new GridColumnEx<LinkDescriptor>
            {
                Name = "colTitleValue",
                DataCell = new TextBoxCell
                {
                    Binding = Binding.Property((LinkDescriptor r) => r.Title == null ? string.Empty : r.Title)
                },
                Editable = false,
                AutoSize = false,
                Sortable = true,
                Width = 100
            },
                typeof(WinFormGui.Tools.PageLinksWindow),
                mandatory: true,
                initialVisible: false,
                moveDown: true,
                func: (x) => { return x.Title; },
                columnType: typeof(string),
                sortable: true
            );

            // Shows an icon instead of text. GetNoFollowImage returns the no-follow bitmap for
            // links with NoFollow set and the blank bitmap otherwise. The registration reports the
            // underlying bool with typeof(bool).
            dataGrid.AddPickColumn<LinkDescriptor>(new GridColumnEx<LinkDescriptor>
            {
                Name = "colNoFollow",
                DataCell = new ImageViewCell
                {
                    Binding = Binding.Property<LinkDescriptor, Image>(r => GetNoFollowImage(r))
                },
                Editable = false,
                AutoSize = false,
                Sortable = true,
                Width = 80
            },
                typeof(WinFormGui.Tools.PageLinksWindow),
                mandatory: true,
                initialVisible: false,
                moveDown: true,
                func: (x) => { return x.NoFollow; },
                columnType: typeof(bool),
                sortable: true,
                defaultAlignment: TextAlignment.Center
            );

            dataGrid.AddPickColumn<LinkDescriptor>(new GridColumnEx<LinkDescriptor>
            {
                Name = "colTarget",
                DataCell = new TextBoxCell
                {
                    Binding = Binding.Property((LinkDescriptor r) => r.Target == null ? string.Empty : r.Target)
                },
                Editable = false,
                AutoSize = false,
                Sortable = true,
                Width = 80
            },
                typeof(WinFormGui.Tools.PageLinksWindow),
                mandatory: true,
                initialVisible: false,
                moveDown: true,
                func: (x) => { return x.Target; },
                columnType: typeof(string),
                sortable: true
            );

            // Line numbers appear as clickable link cells. A click opens the short menu with Show
            // in code and Show in DOM for the selected row.
            LinkButtonCustomCell<LinkDescriptor> lineCell = new()
            {
                Func = m => m.LineNumber
            };
            // On WPF the cell's own Click event opens the menu. On Mac the same action comes
            // through dataGrid_CellClick, which the constructor wires only when Platform.IsMac.
            if (Platform.IsWpf)
            {
                // The handler ignores the cell's event arguments and works from the grid's
                // selected item, so the menu acts on whichever row is selected.
                lineCell.Click += (sender, e) => { linkButton_Click(this, EventArgs.Empty); };
            }

            // Kept in a field so the Mac cell-click handler can recognise clicks on this column by
            // reference.
            colLine = new GridColumnEx<LinkDescriptor>
            {
                Name = "colLine",
                DataCell = lineCell,
                Editable = false,
                AutoSize = false,
                Sortable = false,
                Width = 60
            };
            dataGrid.AddPickColumn<LinkDescriptor>(colLine,
                typeof(WinFormGui.Tools.PageLinksWindow),
                mandatory: true,
                initialVisible: false,
                moveDown: true,
                func: (x) => { return x.LineNumber; },
                columnType: typeof(string),
                sortable: true
            );

            // Same clickable-cell setup as the line column, showing LinePosition. On WPF a click
            // opens the same short menu through linkButton_Click.
            LinkButtonCustomCell<LinkDescriptor> positionCell = new()
            {
                Func = m => m.LinePosition
            };
            if (Platform.IsWpf)
            {
                positionCell.Click += (sender, e) => { linkButton_Click(this, EventArgs.Empty); };
            }

            colPosition = new GridColumnEx<LinkDescriptor>
            {
                Name = "colPosition",
                DataCell = positionCell,
                Editable = false,
                AutoSize = false,
                Sortable = false,
                Width = 60
            };
            dataGrid.AddPickColumn<LinkDescriptor>(colPosition,
                typeof(WinFormGui.Tools.PageLinksWindow),
                mandatory: true,
                initialVisible: false,
                moveDown: true,
                func: (x) => { return x.LinePosition; },
                columnType: typeof(string),
                sortable: true
            );

            // The only column registered with initialVisible set to true. Its icon comes from
            // GetRobotsTxt, which asks the controller whether a robots.txt directive blocks the
            // link. The picker value is the absolute URL.
            dataGrid.AddPickColumn<LinkDescriptor>(new GridColumnEx<LinkDescriptor>
            {
                Name = "colRobotsTxt",
                DataCell = new ImageViewCell
                {
                    Binding = Binding.Property<LinkDescriptor, Image>(r => GetRobotsTxt(r))
                },
                Editable = false,
                AutoSize = false,
                Sortable = false,
                Width = 80
            },
                typeof(WinFormGui.Tools.PageLinksWindow),
                mandatory: true,
                initialVisible: true,
                moveDown: true,
                func: (x) => { return x.AbsoluteUrl; },
                columnType: typeof(Image),
                sortable: true,
                defaultAlignment: TextAlignment.Center
            );

            // Shows the text from GetBlockingDirective, which is null for any link that no
            // directive blocks. Clicking it asks the controller to show the blocking robots.txt.
            LinkButtonCustomCell2<LinkDescriptor> directiveCell = new()
            {
                Func = m => GetBlockingDirective(m)
            };
            if (Platform.IsWpf)
            {
                directiveCell.Click += (sender, e) => { linkButton2_Click(this, EventArgs.Empty); };
            }

            colBlockingDirective = new GridColumnEx<LinkDescriptor>
            {
                Name = "colBlockingDirective",
                DataCell = directiveCell,
                Editable = false,
                AutoSize = false,
                Sortable = false,
                Width = 200
            };
            dataGrid.AddPickColumn<LinkDescriptor>(colBlockingDirective,
                typeof(WinFormGui.Tools.PageLinksWindow),
                mandatory: true,
                initialVisible: false,
                moveDown: true,
                func: (x) => { return GetBlockingDirective(x); },
                columnType: typeof(string),
                sortable: true
            );

            // StatusCodeEtoHelper.GetBitmap turns the Internal flag into an icon, and the
            // registration reports the flag as a bool.
            dataGrid.AddPickColumn<LinkDescriptor>(new GridColumnEx<LinkDescriptor>
            {
                Name = "colIsInternal",
                DataCell = new ImageViewCell
                {
                    Binding = Binding.Property<LinkDescriptor, Image>(r => StatusCodeEtoHelper.GetBitmap(r.Internal))
                },
                Editable = false,
                AutoSize = false,
                Sortable = true,
                Width = 80
            },
                typeof(WinFormGui.Tools.PageLinksWindow),
                mandatory: true,
                initialVisible: false,
                moveDown: true,
                func: (x) => { return x.Internal; },
                columnType: typeof(bool),
                sortable: true
            );

            // Of all the registered columns, only the link number and the anchor text are listed
            // here.
            dataGrid.MandatoryColumns = new List<object> { colLinkNr, colAnchorText };

            // On Mac, dataGrid_CellClick handles clicks on the line, position and directive
            // columns. WPF uses the Click events hooked on those cells instead.
            if (Platform.IsMac)
            {
                dataGrid.CellClick += dataGrid_CellClick;
            }

            // A right click builds the full context menu, made of the grid's own items plus the
            // items for the selected link.
            dataGrid.RightMouseButtonClicked += dataGrid_RightMouseButtonClicked;

            // Both toggles are wired to Click. The handlers flip Selected themselves before
            // refiltering.
            tsBtnInternal.Click += tsBtnInternal_CheckStateChanged;
            tsBtnExternal.Click += tsBtnExternal_CheckStateChanged;

            tsLnkFindPagesLinkingToURL.Click += tsLnkFindPagesLinkingToURL_Click;
            tsLnkFindAllLinksToURL.Click += tsLnkFindAllLinksToURL_Click;

            // Applies the translated texts at construction so every label, button and menu item
            // has its text before the panel is shown.
            Instance_LanguageChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Builds a vertical stack: a horizontal toolbar on top and the grid below it. The grid
        /// item is set to expand so it fills the remaining height. The toolbar holds the two filter
        /// toggles, the links-found count, the page path, an empty item, and then the two search
        /// links, with separator images between the groups.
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
                VerticalContentAlignment = VerticalAlignment.Center,
                Spacing = 6
            };

            tsBtnInternal = new CustomImageLinkButton
            {
                Size = new Size(140, 22),
                Padding = 2,
                Spacing = 5,
                IsLink = false,
                Selected = true,
                ImageActive = bmpInternal,
                BackgroundColorActive = SystemColors.Highlight,
                BackgroundColorPressed = Color.FromRgb(0xC5D6FF)
            };
            toolbarLayout.Items.Add(new StackLayoutItem(tsBtnInternal, false));

            tsBtnExternal = new CustomImageLinkButton
            {
                Size = new Size(140, 22),
                Padding = 2,
                Spacing = 5,
                IsLink = false,
                Selected = true,
                ImageActive = bmpExternal,
                BackgroundColorActive = SystemColors.Highlight,
                BackgroundColorPressed = Color.FromRgb(0xC5D6FF)
            };
            toolbarLayout.Items.Add(new StackLayoutItem(tsBtnExternal, false));

            tsLabelLinksFound = new Label();
            toolbarLayout.Items.Add(new StackLayoutItem(tsLabelLinksFound, false));

            tsTxtLinksFound = new TextBox
            {
                ReadOnly = true,
                Width = 49,
                BackgroundColor = SystemColors.Control,
                TextAlignment = TextAlignment.Center
            };
            toolbarLayout.Items.Add(new StackLayoutItem(tsTxtLinksFound, false));

            toolbarLayout.Items.Add(new ImageView { Image = bmpToolbarSeparator, Width = 11, Height = 22 });

            tsLabelPagePath = new Label();
            toolbarLayout.Items.Add(new StackLayoutItem(tsLabelPagePath, false));

            tsTxtPagePath = new TextBox
            {
                ReadOnly = true,
                Width = 399,
                BackgroundColor = SystemColors.Control
            };
            toolbarLayout.Items.Add(new StackLayoutItem(tsTxtPagePath, false));

            toolbarLayout.Items.Add(new ImageView { Image = bmpToolbarSeparator, Width = 11, Height = 22 });
            toolbarLayout.Items.Add(null);

            tsLnkFindAllLinksToURL = new LinkButton();
            toolbarLayout.Items.Add(new StackLayoutItem(tsLnkFindAllLinksToURL, false));

            tsLnkFindPagesLinkingToURL = new LinkButton();
            toolbarLayout.Items.Add(new StackLayoutItem(tsLnkFindPagesLinkingToURL, false));

            mainLayout.Items.Add(new StackLayoutItem(toolbarLayout, false));

            dataGrid = new DataGridViewExView();
            var gridLayout = new StackLayout
            {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                Items = { new StackLayoutItem(dataGrid, VerticalAlignment.Stretch, true) }
            };
            mainLayout.Items.Add(new StackLayoutItem(gridLayout, VerticalAlignment.Stretch, true));

            Content = mainLayout;
        }
        #endregion


        #region ============================================================ Form methods
        /// <summary>
        /// base.OnLoad runs first. Content is loaded only when the hosting tab page is visible, so
        /// a tool opened on a hidden tab loads nothing at this point.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            bool toolVisible = IsToolVisible();
            if (toolVisible)
            {
                controller.LoadContent();
            }
        }

        /// <summary>
        /// Joins the non-empty lines of the anchor text with single spaces so a multi-line anchor
        /// fits one grid row. For example, "Read\r\n\r\nmore" splits into "Read" and "more" and
        /// becomes "Read more". Text made only of line breaks gives an empty string. Spaces and
        /// tabs next to the breaks are kept.
        /// </summary>
        private string GetAnchorText(string text)
        {
            var newlinesAndCr = new char[] { '\r', '\n' };

            // RemoveEmptyEntries drops the empty pieces produced between \r and \n and by blank
            // lines, so they add no extra spaces to the result.
            var lines = text.Split(newlinesAndCr, StringSplitOptions.RemoveEmptyEntries);

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < lines.Length; i++)
            {
                // A space goes before every piece except the first, so the result has no leading
                // or trailing separator.
                if (i > 0) sb.Append(" ");
                sb.Append(lines[i]);
            }

            return sb.ToString();
        }
        #endregion


        #region ============================================================ Helper for RobotsTxt

        /// <summary>
        /// Picks the robots.txt icon for a row. A null result from the controller counts as
        /// allowed. A disallowed result with no blocking directive also gets the allowed image.
        /// Only a link that is disallowed and also has a directive gets the blocked icon.
        /// </summary>
        private Bitmap GetRobotsTxt(LinkDescriptor link)
        {
            Bitmap bmp = null;
            var info = controller.GetBlockingPathDirectiveItem(link);
            // The ?? true fallback makes a missing info count as allowed instead of as blocked.
            bool allowed = info?.Allowed ?? true;
            PathDirectiveItem item = info?.BlockingDirective;
            if (allowed || item == null)
                bmp = bmpAllowed;
            else
                bmp = bmpBlocked;

            return bmp;
        }

        /// <summary>
        /// Applies the exact opposite of GetRobotsTxt's test, so text appears for the rows that get
        /// the blocked icon. It formats the directive's line number and line text into the
        /// localized BlockingDirectiveDetail mask using the current culture. All other rows get
        /// null.
        /// </summary>
        private string GetBlockingDirective(LinkDescriptor link)
        {
            string directive = null;
            var info = controller.GetBlockingPathDirectiveItem(link);
            bool allowed = info?.Allowed ?? true;
            PathDirectiveItem item = info?.BlockingDirective;
            if (!allowed && item != null)
                directive = string.Format(CultureInfo.CurrentCulture, LocStrings.BlockingDirectiveDetail, item.LineNumber, item.LineText);

            return directive;
        }
        #endregion


        #region ============================================================ Helper for NoFollow

        /// <summary>
        /// Returns the blank bitmap, not null, for followed links, so every row of the no-follow
        /// column gets an image.
        /// </summary>
        private Bitmap GetNoFollowImage(LinkDescriptor link)
        {
            Bitmap bmp = null;

            if (link.NoFollow)
                bmp = bmpNoFollow;
            else
                bmp = bmpEmpty;

            return bmp;
        }
        #endregion


        #region ============================================================ Helper for Snippet (Code)

        /// <summary>
        /// Called from the WPF line and position cells. It returns early when no row is selected,
        /// so the short menu never opens without a link to act on.
        /// </summary>
        private void linkButton_Click(object sender, EventArgs e)
        {
            var link = dataGrid.GetSelectedItem<LinkDescriptor>();
            if (link == null)
                return;

            ShowContextMenuShort();
        }

        /// <summary>
        /// The same selection guard for the WPF directive cell. The call to the controller carries
        /// no row, so the action depends on the current selection.
        /// </summary>
        private void linkButton2_Click(object sender, EventArgs e)
        {
            var link = dataGrid.GetSelectedItem<LinkDescriptor>();
            if (link == null)
                return;

            DoBlockingDirective();
        }

        /// <summary>
        /// Shared by the WPF cell click and the Mac CellClick path so both platforms trigger the
        /// same controller action.
        /// </summary>
        private void DoBlockingDirective()
        {
            controller.DoShowBlockingRobotsTxt();
        }

        #endregion



        #region ============================================================ Events handling 

        /// <summary>
        /// Mac-only handler. Left clicks on the directive column open the robots.txt view, and left
        /// clicks on the line or position columns open the short menu. Clicks anywhere else do
        /// nothing.
        /// </summary>
        private void dataGrid_CellClick(object sender, GridCellMouseEventArgs e)
        {
            // Alternate-button clicks are skipped here, so a right click produces only the full
            // menu from RightMouseButtonClicked.
            if (e.Buttons == MouseButtons.Alternate)
                return;

            if (e.GridColumn == colBlockingDirective)
            {
                int row = e.Row;
                // The clicked row is fetched only to check that it holds a link.
                // DoBlockingDirective itself passes no row to the controller.
                var link = dataGrid.GetRow<LinkDescriptor>(row);
                if (link == null)
                    return;
                DoBlockingDirective();
            }
            else if (e.GridColumn == colLine || e.GridColumn == colPosition)
            {
                ShowContextMenuShort();
            }
        }

        /// <summary>
        /// Rebuilds the shared menu with only the code and DOM items and shows it relative to this
        /// panel.
        /// </summary>
        private void ShowContextMenuShort()
        {
            contextMenu.Items.Clear();
            contextMenu.Items.Add(miShowInCode);
            contextMenu.Items.Add(miShowInDom);

            contextMenu.Show(this);
        }

        /// <summary>
        /// Builds the full menu. The grid's own items come first, with a null entry standing for a
        /// separator. If a row is selected, a separator and the link-specific items from
        /// ChoseMenuItemsForPage follow.
        /// </summary>
        private void dataGrid_RightMouseButtonClicked(object sender, EventArgs e)
        {
            contextMenu.Items.Clear();

            var collection = dataGrid.GetContextMenuItems();
            foreach (var item in collection)
            {
                if (item == null)
                    contextMenu.Items.AddSeparator();
                else
                    contextMenu.Items.Add(item);
            }

            var link = dataGrid.GetSelectedItem<LinkDescriptor>();
            if (link != null)
            {
                var menuItems = ChoseMenuItemsForPage(link);

                // ChoseMenuItemsForPage always adds the code and DOM items, so for a selected link
                // the count is at least two and the separator is always added.
                if (menuItems.Count > 0)
                {
                    contextMenu.Items.AddSeparator();
                    for (int i = 0; i < menuItems.Count; i++)
                    {
                        if (menuItems[i] == null)
                            contextMenu.Items.AddSeparator();
                        else
                            contextMenu.Items.Add(menuItems[i]);
                    }
                }
            }

            contextMenu.Show(this);
        }

        /// <summary>
        /// Go to URL appears only for internal links and Browse URL only for browsable ones. Show
        /// in code and Show in DOM are always offered. The robots.txt item appears only when
        /// ShouldAddShowBlockingRobotsTxtMenuItem returns true. An internal, browsable, blocked
        /// link gets all five items.
        /// </summary>
        private List<MenuItem> ChoseMenuItemsForPage(LinkDescriptor link)
        {
            var selectedItems = new List<MenuItem>();

            if (link.Internal)
            {
                selectedItems.Add(miGoToUrl);
            }
            if (link.IsBrowsable)
            {
                selectedItems.Add(miBrowseUrl);
            }

            selectedItems.Add(miShowInCode);
            selectedItems.Add(miShowInDom);

            if (controller.ShouldAddShowBlockingRobotsTxtMenuItem(link))
            {
                selectedItems.Add(miShowBlockingRobotsTxt);
            }

            return selectedItems;
        }

        #endregion


        #region ============================================================ Methods with delegate functions
        /// <summary>
        /// Both search links forward straight to the controller, with no check of the current
        /// selection.
        /// </summary>
        private void tsLnkFindPagesLinkingToURL_Click(object sender, EventArgs e)
        {
            controller.FindPagesLinkingToURL();
        }

        private void tsLnkFindAllLinksToURL_Click(object sender, EventArgs e)
        {
            controller.FindAllLinksToURL();
        }
        #endregion


        #region ============================================================ Behavior

        /// <summary>
        /// Builds the warning box inside a delegate passed to EtoApp.Instance.ShowMessageBox. The
        /// box is owned by this panel and has a single OK button.
        /// </summary>
        public void ShowMessageBox(string message)
        {
            EtoApp.Instance.ShowMessageBox(() => MessageBox.Show(this, message, Resources.Strings.MessageTitleWarning, MessageBoxButtons.OK, MessageBoxType.Warning, MessageBoxDefaultButton.Default));
        }
        #endregion


        /// <summary>
        /// Reads every UI text from the resources of the WinForms PageLinksWindow type, using keys
        /// of the form "&lt;field name&gt;.Text". Renaming a field therefore changes its key, and
        /// the new key needs a matching resource entry.
        /// </summary>
        private void Instance_LanguageChanged(object sender, EventArgs e)
        {
            #region translate
            var resources = new ComponentResourceManager(typeof(WinFormGui.Tools.PageLinksWindow));

            // tsBtnInternal
            tsBtnInternal.Text = resources.GetString($"{nameof(tsBtnInternal)}.Text");
            // tsBtnExternal
            tsBtnExternal.Text = resources.GetString($"{nameof(tsBtnExternal)}.Text");

            tsLabelLinksFound.Text = resources.GetString($"{nameof(tsLabelLinksFound)}.Text");
            tsLabelPagePath.Text = resources.GetString($"{nameof(tsLabelPagePath)}.Text");

            tsLnkFindAllLinksToURL.Text = resources.GetString($"{nameof(tsLnkFindAllLinksToURL)}.Text");
            tsLnkFindPagesLinkingToURL.Text = resources.GetString($"{nameof(tsLnkFindPagesLinkingToURL)}.Text");

            // context menu
            miGoToUrl.Text = cmdGoToUrl.MenuText = resources.GetString($"{nameof(miGoToUrl)}.Text");

            miBrowseUrl.Text = cmdBrowseUrl.MenuText = resources.GetString($"{nameof(miBrowseUrl)}.Text");
            miShowInCode.Text = cmdShowInCode.MenuText = resources.GetString($"{nameof(miShowInCode)}.Text");
            miShowInDom.Text = cmdShowInDom.MenuText = resources.GetString($"{nameof(miShowInDom)}.Text");

            miShowBlockingRobotsTxt.Text = cmdShowBlockingRobotsTxt.MenuText = resources.GetString($"{nameof(miShowBlockingRobotsTxt)}.Text");
            #endregion

            // Reloads each row so the cell bindings run again and localized cell text, such as the
            // blocking directive detail, picks up the new language.
            if (dataGrid.DataStore != null)
            {
                int count = dataGrid.DataStore.Count();
                for (int row = 0; row < count; row++)
                {
                    dataGrid.ReloadData(row);
                }
            }

            // On Mac only, the header is hidden and then shown again. The two assignments must
            // stay in this order so the header ends up visible.
            if (Platform.IsMac)
            {
                dataGrid.ShowHeader = false;
                dataGrid.ShowHeader = true;
            }
        }

        #region ============================================================ Form shortcuts implementation

        #region >--------------------- ILocalizedTitle implementation

        /// <summary>
        /// Looks up the "$this.Text" resource on every read, so the title follows the current UI
        /// culture without any caching.
        /// </summary>
        public string LocalizedTitle
        {
            get
            {
                var resources = new ComponentResourceManager(typeof(WinFormGui.Tools.PageLinksWindow));

                return resources.GetString("$this.Text");
            }
        }

        #endregion


        #region >--------------------- ITabFormElementsModifiable implementation

        /// <summary>
        /// Formats the count into the localized mask, then posts only the assignment through
        /// SafeEtoGui.SafePost, as the other Display methods do. For example, a mask of "Internal
        /// ({0})" with a count of 12 gives "Internal (12)".
        /// </summary>
        private void SetBtnCounterText(CustomImageLinkButton tsButton, int counter, string mask)
        {
            string text = string.Format(CultureInfo.CurrentCulture, mask, counter);

            SafeEtoGui.SafePost(() =>
            {
                tsButton.Text = text;
            });
        }
        #endregion


        #region >--------------------- IUpdatableFormShortcuts implementation

        /// <summary>
        /// Selected is flipped before BindFilteredList, so any read of IsButtonSelectedInternal
        /// during the rebind sees the new state.
        /// </summary>
        private void tsBtnInternal_CheckStateChanged(object sender, ImageLinkButtonClickEventArgs e)
        {
            tsBtnInternal.Selected = !tsBtnInternal.Selected;
            controller.BindFilteredList();
        }

        /// <summary>
        /// Same toggle-then-rebind order as the internal button, for the external filter.
        /// </summary>
        private void tsBtnExternal_CheckStateChanged(object sender, ImageLinkButtonClickEventArgs e)
        {
            tsBtnExternal.Selected = !tsBtnExternal.Selected;
            controller.BindFilteredList();
        }

        private void miGoToUrl_Click(object sender, EventArgs e)
        {
            controller.DoGoToUrl();
        }

        /// <summary>
        /// Passes the panel's native handle to the controller along with the browse request.
        /// </summary>
        private void miBrowseUrl_Click(object sender, EventArgs e)
        {
            controller.BrowseUrl(this.NativeHandle);
        }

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
        #endregion
        #endregion


        #region ====================================================================== IPageLinksWindow Members

        /// <summary>
        /// Replaces the grid's rows with the list the controller supplies, which is usually the
        /// filtered list.
        /// </summary>
        public void SortableBind(List<LinkDescriptor> list)
        {
            dataGrid.SortableBind<LinkDescriptor>(list, null);
        }

        public bool IsButtonSelectedInternal()
        {
            return tsBtnInternal.Selected;
        }

        public bool IsButtonSelectedExternal()
        {
            return tsBtnExternal.Selected;
        }

        /// <summary>
        /// The count is formatted with the current culture inside the posted action, so the text
        /// box is written only when the post runs.
        /// </summary>
        public void DisplayTotItemsCount(int totLinks)
        {
            SafeEtoGui.SafePost(() =>
            {
                tsTxtLinksFound.Text = totLinks.ToString(CultureInfo.CurrentCulture);
            });
        }

        public void DisplayCountInternals(int totInternal)
        {
            SetBtnCounterText(tsBtnInternal, totInternal, Resources.Strings.btnInternalLinksCountText);
        }

        public void DisplayCountExternals(int totExternal)
        {
            SetBtnCounterText(tsBtnExternal, totExternal, Resources.Strings.btnExternalLinksCountText);
        }

        public void DisplayPageURL(string pageUrl)
        {
            SafeEtoGui.SafePost(() =>
            {
                tsTxtPagePath.Text = pageUrl;
            });
        }

        /// <summary>
        /// Returns null when no row is selected. The same grid selection is checked by the
        /// cell-click and menu paths before they act.
        /// </summary>
        public LinkDescriptor GetCurrentRowItem()
        {
            LinkDescriptor row = dataGrid.GetSelectedItem<LinkDescriptor>();
            return row;
        }
        #endregion


        #region ====================================================================== IView Members
        /// <summary>
        /// Because of the cast, only a PageLinksWindowController can be assigned. Any other
        /// IController throws InvalidCastException, and null is accepted.
        /// </summary>
        public IController Controller
        {
            get { return controller; }
            set
            {
                controller = (PageLinksWindowController)value;
            }
        }
        #endregion


        #region ====================================================================== IClosableForm Members

        /// <summary>
        /// tabForm must already be a CustomTabPage. OnLoad calls this method before loading
        /// content.
        /// </summary>
        public bool IsToolVisible()
        {
            return ((CustomTabPage)tabForm).IsVisible;
        }

        /// <summary>
        /// Tells the controller about the close first, and only then asks it to close.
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
        /// Checks IsDisposed first, so calling this more than once disposes the panel only once.
        /// </summary>
        public void DisposeForm()
        {
            if(!base.IsDisposed)
                base.Dispose();
        }

        public bool IsFormDisposed
        {
            get { return base.IsDisposed; }
        }
        #endregion


        #region ====================================================================== IViewDisposable Members


        /// <summary>
        /// Always reports false. The panel's own disposal state is exposed through IsFormDisposed
        /// instead.
        /// </summary>
        public bool IsSomethingDisposed()
        {
            return false;
        }

        #endregion


        #region ====================================================================== ITabFormRef implementation

        /// <summary>
        /// Set by the hosting tab. IsToolVisible casts it to CustomTabPage, so it must be set
        /// before the panel loads.
        /// </summary>
        public ITabForm TabForm
        {
            get { return tabForm; }
            set
            {
                tabForm = value;
            }
        }
        #endregion
    }
}
