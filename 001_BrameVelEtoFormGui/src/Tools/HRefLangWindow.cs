/*
 * Shows a page's hreflang descriptors in a grid, with icon columns for each issue flag, a toolbar
 * combo that filters the rows, and context menus whose actions go to a HRefLangWindowController.
 * The constructor builds the layout, then the commands and menu items, then the columns, and
 * finally fills the localized texts and selects the first filter. The controller is set afterwards
 * through the Controller property, and the robots.txt cells and the filter handler depend on it.
 * Toolbar counters and the page URL are written through SafeEtoGui.SafePost, and all localized
 * text is read from the resources of the WinForms HRefLangWindow type.
 */
using Eto.Drawing;
using Eto.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Net;
using BrameVel.BL.Descriptors;
using BrameVel.BL.RobotsTxtStuff;
using BrameVel.EtoFormGui.Controls;
using BrameVel.EtoFormGui.Controls.DataGridViewEx;
using BrameVel.EtoFormGui.Forms;
using BrameVel.EtoFormGui.Helpers;
using BrameVel.Spider;
using BrameVel.Spider.RobotsTxt;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.WinFormGui.Tools;
using WinFormHRefLangWindow = BrameVel.WinFormGui.Tools.HRefLangWindow;

namespace BrameVel.EtoFormGui.Tools
{
    /// <summary>
    /// Eto panel that acts as the view for the hreflang tool. It is hosted in a tab (ITabFormRef),
    /// shows a localized title, and passes the close event on to its controller.
    /// </summary>
    public class HRefLangWindow : Panel, IHRefLangWindowView, ITabFormRef, ILocalizedTitle, IClosableForm
    {
        /// <summary>
        /// Set only through the Controller property, which casts the value. It holds the filtering
        /// logic, the robots.txt lookup and the browse and show actions.
        /// </summary>
        private HRefLangWindowController controller;
        /// <summary>
        /// The hosting tab. IsToolVisible casts it to CustomTabPage, so it must be set to one
        /// before that method is called.
        /// </summary>
        private ITabForm tabForm;

        /// <summary>
        /// Read by the separator image views that InitializeComponent adds to the toolbar.
        /// </summary>
        private Bitmap bmpToolbarSeparator;
        private Bitmap bmpBrowseUrl;
        private Bitmap bmpShowInCode;
        private Bitmap bmpShowInDom;
        /// <summary>
        /// Status icons are loaded at field initialization, before the constructor body runs. The
        /// grid cell bindings pick among them for every rendered row.
        /// </summary>
        private Bitmap bmpOK = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_AllAnnotations_Default.png");
        private Bitmap bmpError = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_AllAnnotations_Error.png");
        private Bitmap bmpWarning = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_AllAnnotations_Warning.png");
        private Bitmap bmpBlocked = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_AnnotateBlocked.png");
        private Bitmap bmpNeutralOK = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Tick_Grey.png");
        private Bitmap bmpEmptyImage = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_blank.png");
        private Bitmap bmpShowBlockingRobotsTxt;

        /// <summary>
        /// Each menu item is a single shared instance, reused by both the full right-click menu and
        /// the short line/position menu.
        /// </summary>
        private ButtonMenuItem miBrowseUrl;
        private ButtonMenuItem miShowInCode;
        private ButtonMenuItem miShowInDom;
        private ButtonMenuItem miShowBlockingRobotsTxt;
        /// <summary>
        /// Menu item clicks run through these commands, whose Executed handlers call the
        /// controller.
        /// </summary>
        private Command cmdBrowseUrl;
        private Command cmdShowInCode;
        private Command cmdShowInDom;
        private Command cmdShowBlockingRobotsTxt;

        /// <summary>
        /// One context menu is reused; its items are cleared and rebuilt every time it is shown.
        /// </summary>
        private ContextMenu contextMenu;

        /// <summary>
        /// Grid columns, kept as fields so dataGrid_CellClick can tell which column was clicked and
        /// the mandatory column list can refer to them.
        /// </summary>
        private GridColumnEx colIsMeta;
        private GridColumnEx colIsHttp;
        private GridColumnEx colIsXml;
        private GridColumnEx colHreflang;
        private GridColumnEx colLanguageName;
        private GridColumnEx colAbsoluteURL;
        private GridColumnEx colHasUnknownLanguageCode;
        private GridColumnEx colHasUnknownCountryCode;
        private GridColumnEx colHasUnusualLanguageCountryPair;
        private GridColumnEx colPointsToOutOfSessionUrls;
        private GridColumnEx colPointsToNonCrawledUrls;
        private GridColumnEx colPointsToNonHtmlPages;
        private GridColumnEx colPointsToNoIndexPages;
        private GridColumnEx colPointsToNonCanonicalPages;
        private GridColumnEx colPointsToHttpIssueUrls;
        private GridColumnEx colPointsToNoReturnTag;
        private GridColumnEx colXDefaultPointsToCachableRedirect;
        private GridColumnEx colHref;
        private GridColumnEx colLine;
        private GridColumnEx colPosition;
        private GridColumnEx colRobotsTxt;
        private GridColumnEx colBlockingDirective;
        private GridColumnEx colInternal;
        /// <summary>
        /// Set while Instance_LanguageChanged refills the filter combo, so the refill does not
        /// trigger a rebind of the list.
        /// </summary>
        private bool ignoreIndexChanged;

        /// <summary>
        /// Holds the hreflang rows; it is created inside InitializeComponent.
        /// </summary>
        private DataGridViewExView dataGrid;
        /// <summary>
        /// Toolbar controls; the text boxes are read-only and are filled by the Display* methods.
        /// </summary>
        private Label tsLblShowWhat;
        private ComboBox tsCmbShowWhat;
        private Label tsLblShown;
        private TextBox tsTxtShown;
        private Label tsLblGenLangMissing;
        private TextBox tsTxtGenLangMissing;
        private Label tsLblPageUrl;
        private TextBox tsTxtPageUrl;

        public HRefLangWindow()
        {
            // Must be loaded before InitializeComponent, because the toolbar separators take this
            // bitmap when they are created.
            this.bmpToolbarSeparator = Bitmap.FromResource("BrameVel.EtoFormGui.Images.ToolbarSeparator.png");
            InitializeComponent();

            // The commands wrap the menu items so that the same click handlers serve every menu
            // the items appear in.
            contextMenu = new ContextMenu();
            this.cmdBrowseUrl = new Command { Image = bmpBrowseUrl };
            this.cmdShowInCode = new Command { Image = bmpShowInCode };
            this.cmdShowInDom = new Command { Image = bmpShowInDom };
            this.cmdShowBlockingRobotsTxt = new Command { Image = bmpShowBlockingRobotsTxt };
            this.miBrowseUrl = new ButtonMenuItem { Command = this.cmdBrowseUrl };
            this.miShowInCode = new ButtonMenuItem { Command = this.cmdShowInCode };
            this.miShowInDom = new ButtonMenuItem { Command = this.cmdShowInDom };
            this.miShowBlockingRobotsTxt = new ButtonMenuItem { Command = this.cmdShowBlockingRobotsTxt };
            // Every action except browsing ends in a parameterless controller call; browsing also
            // passes the panel's native handle.
            this.cmdBrowseUrl.Executed += miBrowseUrl_Click;
            this.cmdShowInCode.Executed += miShowInCode_Click;
            this.cmdShowInDom.Executed += miShowInDom_Click;
            this.cmdShowBlockingRobotsTxt.Executed += miShowBlockingRobotsTxt_Click;

            // Each column follows the same pattern: a GridColumnEx with a read-only cell bound to
            // a descriptor value, then AddPickColumn registers it with the grid, together with the
            // WinForms window type, a property selector and that value's type. The three source
            // columns (meta, HTTP, XML) show a grey tick when true and nothing when false.
            colIsMeta = new GridColumnEx {Name = "colIsMeta", DataCell = new ImageViewCell { Binding = Binding.Property<HRefLangDescriptor, Image>(r => GetBitmap(r.IsMeta)) }, Editable = false, AutoSize = false, Sortable = false, Width = 50 };
            dataGrid.AddPickColumn<HRefLangDescriptor>(colIsMeta, typeof(WinFormHRefLangWindow), true, false, true, x => x.IsMeta, typeof(bool), true);
            this.colIsHttp = new GridColumnEx { Name = "colIsHttp", DataCell = new ImageViewCell { Binding = Binding.Property<HRefLangDescriptor, Image>(r => GetBitmap(r.IsHttp)) }, Editable = false, AutoSize = false, Sortable = false, Width = 50 };
            dataGrid.AddPickColumn<HRefLangDescriptor>(colIsHttp, typeof(WinFormHRefLangWindow), true, false, true, x => x.IsHttp, typeof(bool), true);
            this.colIsXml = new GridColumnEx { Name = "colIsXml", DataCell = new ImageViewCell { Binding = Binding.Property<HRefLangDescriptor, Image>(r => GetBitmap(r.IsXml)) }, Editable = false, AutoSize = false, Sortable = false, Width = 50 };
            dataGrid.AddPickColumn<HRefLangDescriptor>(colIsXml, typeof(WinFormHRefLangWindow), true, false, true, x => x.IsXml, typeof(bool), true);
            // Text columns bind null strings as empty, so a missing value shows a blank cell.
            this.colHreflang = new GridColumnEx { Name = "colHreflang", DataCell = new TextBoxCell { Binding = Binding.Property<HRefLangDescriptor, string>(r => r.HRefLang ?? string.Empty) }, Editable = false, AutoSize = false, Sortable = true, Width = 90 };
            dataGrid.AddPickColumn<HRefLangDescriptor>(colHreflang, typeof(WinFormHRefLangWindow), true, false, true, x => x.HRefLang, typeof(string), true);
            this.colLanguageName = new GridColumnEx { Name = "colLanguageName", DataCell = new TextBoxCell { Binding = Binding.Property<HRefLangDescriptor, string>(r => r.LanguageName ?? string.Empty) }, Editable = false, AutoSize = false, Sortable = true, Width = 130 };
            dataGrid.AddPickColumn<HRefLangDescriptor>(colLanguageName, typeof(WinFormHRefLangWindow), true, false, true, x => x.LanguageName, typeof(string), true);
            this.colAbsoluteURL = new GridColumnEx { Name = "colAbsoluteURL", DataCell = new TextBoxCell { Binding = Binding.Property<HRefLangDescriptor, string>(r => r.AbsoluteUrl ?? string.Empty) }, Editable = false, AutoSize = false, Sortable = true, Width = 150 };
            dataGrid.AddPickColumn<HRefLangDescriptor>(colAbsoluteURL, typeof(WinFormHRefLangWindow), true, false, true, x => x.AbsoluteUrl, typeof(string), true);
            // Blank for the x-default entry; otherwise a green icon when the language code is
            // known and the error icon when it is unknown.
            this.colHasUnknownLanguageCode = new GridColumnEx { Name = "colHasUnknownLanguageCode", DataCell = new ImageViewCell { Binding = Binding.Property<HRefLangDescriptor, Image>(r => GetBitmap2(r, r.HasUnknownLanguageCode)) }, Editable = false, AutoSize = false, Sortable = false, Width = 65 };
            dataGrid.AddPickColumn<HRefLangDescriptor>(colHasUnknownLanguageCode, typeof(WinFormHRefLangWindow), true, true, true, x => x.HasUnknownLanguageCode, typeof(bool), true);
            // Blank when the hreflang value has no country part, because then there is no country
            // code to judge.
            this.colHasUnknownCountryCode = new GridColumnEx { Name = "colHasUnknownCountryCode", DataCell = new ImageViewCell { Binding = Binding.Property<HRefLangDescriptor, Image>(r => GetHasUnknownCountryCodeBitmap(r)) }, Editable = false, AutoSize = false, Sortable = false, Width = 65 };
            dataGrid.AddPickColumn<HRefLangDescriptor>(colHasUnknownCountryCode, typeof(WinFormHRefLangWindow), true, true, true, x => x.HasUnknownCountryCode, typeof(bool), true);
            // Like the country column, but an unusual language/country pair is only a warning, not
            // an error.
            this.colHasUnusualLanguageCountryPair = new GridColumnEx { Name = "colHasUnusualLanguageCountryPair", DataCell = new ImageViewCell { Binding = Binding.Property<HRefLangDescriptor, Image>(r => GetHasUnusualLanguageCountryPairBitmap(r)) }, Editable = false, AutoSize = false, Sortable = false, Width = 65 };
            dataGrid.AddPickColumn<HRefLangDescriptor>(colHasUnusualLanguageCountryPair, typeof(WinFormHRefLangWindow), true, true, true, x => x.HasUnusualLanguageCountryPair, typeof(bool), true);
            // Out-of-session and non-crawled targets are shown as warnings, while the columns
            // below show problems as errors.
            this.colPointsToOutOfSessionUrls = new GridColumnEx { Name = "colPointsToOutOfSessionUrls", DataCell = new ImageViewCell { Binding = Binding.Property<HRefLangDescriptor, Image>(r => GetBitmapWarningOk(r.PointsToOutOfSessionUrls)) }, Editable = false, AutoSize = false, Sortable = false, Width = 65 };
            dataGrid.AddPickColumn<HRefLangDescriptor>(colPointsToOutOfSessionUrls, typeof(WinFormHRefLangWindow), true, true, true, x => x.PointsToOutOfSessionUrls, typeof(bool), true);
            this.colPointsToNonCrawledUrls = new GridColumnEx { Name = "colPointsToNonCrawledUrls", DataCell = new ImageViewCell { Binding = Binding.Property<HRefLangDescriptor, Image>(r => GetBitmapWarningOk(r.PointsToNonCrawledUrls)) }, Editable = false, AutoSize = false, Sortable = false, Width = 65 };
            dataGrid.AddPickColumn<HRefLangDescriptor>(colPointsToNonCrawledUrls, typeof(WinFormHRefLangWindow), true, true, true, x => x.PointsToNonCrawledUrls, typeof(bool), true);
            this.colPointsToNonHtmlPages = new GridColumnEx { Name = "colPointsToNonHtmlPages", DataCell = new ImageViewCell { Binding = Binding.Property<HRefLangDescriptor, Image>(r => GetBitmapErrorOk(r.PointsToNonHtmlPages)) }, Editable = false, AutoSize = false, Sortable = false, Width = 65 };
            dataGrid.AddPickColumn<HRefLangDescriptor>(colPointsToNonHtmlPages, typeof(WinFormHRefLangWindow), true, true, true, x => x.PointsToNonHtmlPages, typeof(bool), true);
            this.colPointsToNoIndexPages = new GridColumnEx { Name = "colPointsToNoIndexPages", DataCell = new ImageViewCell { Binding = Binding.Property<HRefLangDescriptor, Image>(r => GetBitmapErrorOk(r.PointsToNoIndexPages)) }, Editable = false, AutoSize = false, Sortable = false, Width = 65 };
            dataGrid.AddPickColumn<HRefLangDescriptor>(colPointsToNoIndexPages, typeof(WinFormHRefLangWindow), true, true, true, x => x.PointsToNoIndexPages, typeof(bool), true);
            this.colPointsToNonCanonicalPages = new GridColumnEx { Name = "colPointsToNonCanonicalPages", DataCell = new ImageViewCell { Binding = Binding.Property<HRefLangDescriptor, Image>(r => GetBitmapErrorOk(r.PointsToNonCanonicalPages)) }, Editable = false, AutoSize = false, Sortable = false, Width = 65 };
            dataGrid.AddPickColumn<HRefLangDescriptor>(colPointsToNonCanonicalPages, typeof(WinFormHRefLangWindow), true, true, true, x => x.PointsToNonCanonicalPages, typeof(bool), true);
            this.colPointsToHttpIssueUrls = new GridColumnEx { Name = "colPointsToHttpIssueUrls", DataCell = new ImageViewCell { Binding = Binding.Property<HRefLangDescriptor, Image>(r => GetBitmapErrorOk(r.PointsToHttpIssueUrls)) }, Editable = false, AutoSize = false, Sortable = false, Width = 65 };
            dataGrid.AddPickColumn<HRefLangDescriptor>(colPointsToHttpIssueUrls, typeof(WinFormHRefLangWindow), true, true, true, x => x.PointsToHttpIssueUrls, typeof(bool), true);
            this.colPointsToNoReturnTag = new GridColumnEx { Name = "colPointsToNoReturnTag", DataCell = new ImageViewCell { Binding = Binding.Property<HRefLangDescriptor, Image>(r => GetBitmapErrorOk(r.PointsToNoReturnTag)) }, Editable = false, AutoSize = false, Sortable = false, Width = 65 };
            dataGrid.AddPickColumn<HRefLangDescriptor>(colPointsToNoReturnTag, typeof(WinFormHRefLangWindow), true, true, true, x => x.PointsToNoReturnTag, typeof(bool), true);
            // Uses the same x-default blanking as the language code column.
            this.colXDefaultPointsToCachableRedirect = new GridColumnEx { Name = "colXDefaultPointsToCachableRedirect", DataCell = new ImageViewCell { Binding = Binding.Property<HRefLangDescriptor, Image>(r => GetBitmap2(r, r.XDefaultPointsToCachableRedirect)) }, Editable = false, AutoSize = false, Sortable = false, Width = 65 };
            dataGrid.AddPickColumn<HRefLangDescriptor>(colXDefaultPointsToCachableRedirect, typeof(WinFormHRefLangWindow), true, true, true, x => x.XDefaultPointsToCachableRedirect, typeof(bool), true);
            this.colHref = new GridColumnEx { Name = "colHref", DataCell = new TextBoxCell { Binding = Binding.Property<HRefLangDescriptor, string>(r => r.HRef ?? string.Empty) }, Editable = false, AutoSize = false, Sortable = true, Width = 150 };
            dataGrid.AddPickColumn<HRefLangDescriptor>(colHref, typeof(WinFormHRefLangWindow), true, false, true, x => x.HRef, typeof(string), true);
            
            // The cell shows the source line number as a link. On WPF its Click opens the short
            // code/DOM menu; on macOS the same action comes from dataGrid_CellClick.
            LinkButtonCustomCell<HRefLangDescriptor> linkButton = new LinkButtonCustomCell<HRefLangDescriptor>
            {
                Func = m =>
                {
                    return m.LineNumber;
                }
            };
            if (Platform.IsWpf)
            {
                linkButton.Click += (sender, e) =>
                {
                    linkButton_Click(this, EventArgs.Empty);
                };
            }

            this.colLine = new GridColumnEx { Name = "colLine", DataCell = linkButton, Editable = false, AutoSize = false, Sortable = false, Width = 80 };
            dataGrid.AddPickColumn<HRefLangDescriptor>(colLine, typeof(WinFormHRefLangWindow), true, false, true, x => x.LineNumber, typeof(string), true);
            
            // Same as the line column, but for the position within the line; it opens the same
            // short menu.
            LinkButtonCustomCell<HRefLangDescriptor> linkButton2 = new LinkButtonCustomCell<HRefLangDescriptor>
            {
                Func = m =>
                {
                    return m.LinePosition;
                }
            };
            if (Platform.IsWpf)
            {
                linkButton2.Click += (sender, e) =>
                {
                    linkButton_Click(this, EventArgs.Empty);
                };
            }

            this.colPosition = new GridColumnEx { Name = "colPosition", DataCell = linkButton2, Editable = false, AutoSize = false, Sortable = false, Width = 80 };
            dataGrid.AddPickColumn<HRefLangDescriptor>(colPosition, typeof(WinFormHRefLangWindow), true, false, true, x => x.LinePosition, typeof(string), true);
            // The icon comes from a robots.txt lookup for each row, while the registered selector
            // is AbsoluteUrl with value type Image, centered.
            this.colRobotsTxt = new GridColumnEx { Name = "colRobotsTxt", DataCell = new ImageViewCell { Binding = Binding.Property<HRefLangDescriptor, Image>(r => GetRobotsTxt(r)) }, Editable = false, AutoSize = false, Sortable = true, Width = 80 };
            dataGrid.AddPickColumn<HRefLangDescriptor>(colRobotsTxt, typeof(WinFormHRefLangWindow), true, true, true, x => x.AbsoluteUrl, typeof(Image), true, TextAlignment.Center);
            
            // Shows the formatted robots.txt directive that blocks the row's URL, or nothing.
            // Clicking it opens that robots.txt through the controller.
            LinkButtonCustomCell2<HRefLangDescriptor> linkButton8 = new LinkButtonCustomCell2<HRefLangDescriptor>
            {
                Func = m =>
                {
                    return GetBlockingDirective(m);
                }
            };
            if (Platform.IsWpf)
            {
                linkButton8.Click += (sender, e) =>
                {
                    linkButton2_Click(this, EventArgs.Empty);
                };
            }

            this.colBlockingDirective = new GridColumnEx { Name = "colBlockingDirective", DataCell = linkButton8, Editable = false, AutoSize = false, Sortable = false, Width = 200 };
            // The selector formats the directive on demand, so this column's value also depends on
            // the controller's robots.txt lookup.
            dataGrid.AddPickColumn<HRefLangDescriptor>(colBlockingDirective, typeof(WinFormHRefLangWindow), true, false, true, x => GetBlockingDirective(x), typeof(string), true);
            // Shows the target's HTTP status as an icon through StatusCodeEtoHelper.
            this.colInternal = new GridColumnEx { Name = "colInternal", DataCell = new ImageViewCell { Binding = Binding.Property<HRefLangDescriptor, Image>(r => StatusCodeEtoHelper.GetBitmap(r.Internal)) }, Editable = false, AutoSize = false, Sortable = true, Width = 80 };
            dataGrid.AddPickColumn<HRefLangDescriptor>(colInternal, typeof(WinFormHRefLangWindow), true, false, true, x => x.Internal, typeof(HttpStatusCode), true);

            // Hreflang and absolute URL are marked as mandatory columns of the grid.
            dataGrid.MandatoryColumns = new List<object> { colHreflang, colAbsoluteURL };

            // On macOS, left clicks on the link columns are handled here instead of by the link
            // cells' Click events.
            if (Platform.IsMac)
            {
                dataGrid.CellClick += new EventHandler<GridCellMouseEventArgs>(dataGrid_CellClick);
            }
            dataGrid.RightMouseButtonClicked += new EventHandler(dataGrid_RightMouseButtonClicked);
            this.tsCmbShowWhat.SelectedIndexChanged += new EventHandler<EventArgs>(tsCmbShowWhat_SelectedIndexChanged);

            // Fills the labels, the menu texts and the filter combo. The combo is empty until this
            // runs, so this call must come before the index is set.
            this.Instance_LanguageChanged(this, EventArgs.Empty);
            // Selecting the first filter raises SelectedIndexChanged, but no controller is set
            // yet, so the handler returns without binding anything.
            this.tsCmbShowWhat.SelectedIndex = 0;
        }

        /// <summary>
        /// A true flag gives the grey tick and a false flag gives the blank image, so a cell stays
        /// empty unless the flag is set.
        /// </summary>
        private Bitmap GetBitmap(bool flag)
        {
            if (!flag)
            {
                return this.bmpEmptyImage;
            }
            return this.bmpNeutralOK;
        }

        /// <summary>
        /// Compares the hreflang value with "x-default" ignoring case. For example, "X-Default"
        /// gives a blank cell, while "en-GB" falls through to the error/OK choice for the flag.
        /// </summary>
        private Bitmap GetBitmap2(HRefLangDescriptor link, bool flag)
        {
            if (string.Compare(link.HRefLang, "x-default", StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                return this.bmpEmptyImage;
            }
            return this.GetBitmapErrorOk(flag);
        }

        /// <summary>
        /// With no country code the cell is blank; otherwise an unknown code gives the error icon
        /// and a known one the OK icon.
        /// </summary>
        private Bitmap GetHasUnknownCountryCodeBitmap(HRefLangDescriptor link)
        {
            if (!link.HasCountryCode)
            {
                return this.bmpEmptyImage;
            }
            return this.GetBitmapErrorOk(link.HasUnknownCountryCode);
        }

        /// <summary>
        /// Same country-code check, but the pair check yields the warning icon instead of the error
        /// icon.
        /// </summary>
        private Bitmap GetHasUnusualLanguageCountryPairBitmap(HRefLangDescriptor link)
        {
            if (!link.HasCountryCode)
            {
                return this.bmpEmptyImage;
            }
            return this.GetBitmapWarningOk(link.HasUnusualLanguageCountryPair);
        }

        /// <summary>
        /// The flag marks a problem: false gives the OK icon and true the error icon.
        /// </summary>
        private Bitmap GetBitmapErrorOk(bool flag)
        {
            if (!flag)
            {
                return this.bmpOK;
            }
            return this.bmpError;
        }

        /// <summary>
        /// Same as GetBitmapErrorOk, but a true flag gives the warning icon.
        /// </summary>
        private Bitmap GetBitmapWarningOk(bool flag)
        {
            if (!flag)
            {
                return this.bmpOK;
            }
            return this.bmpWarning;
        }

        /// <summary>
        /// Asks the controller for every rendered cell, so it needs the controller to be set before
        /// rows are shown. A null result, or a result with no blocking directive, gives a blank
        /// cell.
        /// </summary>
        private Bitmap GetRobotsTxt(HRefLangDescriptor link)
        {
            RobotsTxtBlockResult robotsTxtBlockResult = this.controller.GetBlockingPathDirectiveItem(link);
            if (robotsTxtBlockResult?.BlockingDirective != null)
            {
                return this.bmpBlocked;
            }
            return this.bmpEmptyImage;
        }

        /// <summary>
        /// Formats LocStrings.BlockingDirectiveDetail with the directive's robots.txt line number
        /// and line text; rows that are not blocked get an empty string.
        /// </summary>
        private string GetBlockingDirective(HRefLangDescriptor link)
        {
            RobotsTxtBlockResult robotsTxtBlockResult = this.controller.GetBlockingPathDirectiveItem(link);
            PathDirectiveItem pathDirectiveItem = robotsTxtBlockResult?.BlockingDirective;
            if (pathDirectiveItem != null)
            {
                return string.Format(CultureInfo.CurrentCulture, LocStrings.BlockingDirectiveDetail, new object[]
                {
                    pathDirectiveItem.LineNumber,
                    pathDirectiveItem.LineText
                });
            }
            return string.Empty;
        }

        private void miBrowseUrl_Click(object sender, EventArgs e)
        {
            // The panel's native handle is passed along with the browse request.
            this.controller.DoBrowseUrl(this.NativeHandle);
        }

        private void miShowInCode_Click(object sender, EventArgs e)
        {
            this.controller.DoShowInCode();
        }

        private void miShowInDom_Click(object sender, EventArgs e)
        {
            this.controller.DoShowInDom();
        }

        private void miShowBlockingRobotsTxt_Click(object sender, EventArgs e)
        {
            this.controller.DoShowBlockingRobotsTxt();
        }

        /// <summary>
        /// Rebuilds the right-click menu: first the grid's own items, where a null entry becomes a
        /// separator, then, if a row is selected, a separator followed by that row's items.
        /// </summary>
        private void dataGrid_RightMouseButtonClicked(object sender, EventArgs e)
        {
            this.contextMenu.Items.Clear();
            foreach (MenuItem menuitem in dataGrid.GetContextMenuItems())
            {
                if (menuitem == null)
                    contextMenu.Items.AddSeparator();
                else
                    contextMenu.Items.Add(menuitem);
            }

            // With no selected row, only the grid's own items are shown.
            var current = dataGrid.GetSelectedItem<HRefLangDescriptor>();
            if (current != null)
            {
                List<MenuItem> cellMenuItems = ChoseMenuItemsForCell(current);
                if (cellMenuItems.Count > 0)
                {
                    contextMenu.Items.AddSeparator();
                    foreach (var menuitem in cellMenuItems)
                    {
                        if (menuitem == null)
                            contextMenu.Items.AddSeparator();
                        else
                            contextMenu.Items.Add(menuitem);
                    }
                }
            }
            contextMenu.Show(this);
        }

        /// <summary>
        /// Browse is always offered, so the list is never empty. Show in code and show in DOM need
        /// a known source location, and the robots.txt entry needs a blocking directive.
        /// </summary>
        protected List<MenuItem> ChoseMenuItemsForCell(HRefLangDescriptor link)
        {
            var res = new List<MenuItem>();

            res.Add(miBrowseUrl);

            if (link.LineNumber != -1 && link.LinePosition != -1)
            {
                res.Add(miShowInCode);
                res.Add(miShowInDom);
            }
            // Same lookup the robots.txt column uses, so this menu entry appears exactly for rows
            // that show the blocked icon.
            RobotsTxtBlockResult blockingResult = controller.GetBlockingPathDirectiveItem(link);
            if (blockingResult?.BlockingDirective != null)
            {
                res.Add(miShowBlockingRobotsTxt);
            }
            return res;
        }

        /// <summary>
        /// Shared by the line and position link cells. The clicked cell is not used, so the action
        /// applies to the grid's selected row, and nothing happens when no row is selected.
        /// </summary>
        private void linkButton_Click(object sender, EventArgs e)
        {
            if (dataGrid.GetSelectedItem<HRefLangDescriptor>() == null)
            {
                return;
            }
            this.ShowContextMenuShort();
        }

        /// <summary>
        /// Click handler for the blocking directive cell; it needs a selected row before asking the
        /// controller to show the robots.txt.
        /// </summary>
        private void linkButton2_Click(object sender, EventArgs e)
        {
            if (dataGrid.GetSelectedItem<HRefLangDescriptor>() == null)
            {
                return;
            }
            this.DoBlockingDirective();
        }

        /// <summary>
        /// Replaces the shared menu's items with only the code and DOM entries and shows the menu
        /// at this panel.
        /// </summary>
        private void ShowContextMenuShort()
        {
            this.contextMenu.Items.Clear();
            this.contextMenu.Items.Add(this.miShowInCode);
            this.contextMenu.Items.Add(this.miShowInDom);
            this.contextMenu.Show(this);
        }

        /// <summary>
        /// Takes no row argument; the controller decides which row to use.
        /// </summary>
        private void DoBlockingDirective()
        {
            this.controller.DoShowBlockingRobotsTxt();
        }

        /// <summary>
        /// macOS only. Alternate (right) clicks return at once because
        /// dataGrid_RightMouseButtonClicked handles them. A click on the directive column needs an
        /// existing row; a click on the line or position column opens the short menu.
        /// </summary>
        private void dataGrid_CellClick(object sender, GridCellMouseEventArgs e)
        {
            if (e.Buttons == MouseButtons.Alternate)
            {
                return;
            }
            if (e.GridColumn == this.colBlockingDirective)
            {
                int row = e.Row;
                if (dataGrid.GetRow<HRefLangDescriptor>(row) == null)
                {
                    return;
                }
                this.DoBlockingDirective();
                return;
            }
            else if (e.GridColumn == this.colLine || e.GridColumn == this.colPosition)
            {
                this.ShowContextMenuShort();
            }
        }

        /// <summary>
        /// Rebinds the filtered list unless the combo is being refilled, no controller is set yet,
        /// or nothing is selected. The last check matters because GetFilterIssue cannot parse an
        /// empty selection.
        /// </summary>
        private void tsCmbShowWhat_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.ignoreIndexChanged)
            {
                return;
            }
            if (this.controller == null)
            {
                return;
            }
            if (this.tsCmbShowWhat.SelectedIndex == -1)
            {
                return;
            }
            this.controller.BindFilteredList();
        }

        /// <summary>
        /// Reloads every localized text from the WinForms window's resources. Menu items and
        /// commands get the same text so both show the new language.
        /// </summary>
        private void Instance_LanguageChanged(object sender, EventArgs e)
        {
            ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(WinFormHRefLangWindow));
            this.tsLblShowWhat.Text = componentResourceManager.GetString("tsLblShowWhat.Text");
            this.tsLblShown.Text = componentResourceManager.GetString("tsLblShown.Text");
            this.tsLblGenLangMissing.Text = componentResourceManager.GetString("tsLblGenLangMissing.Text");
            this.tsLblPageUrl.Text = componentResourceManager.GetString("tsLblPageUrl.Text");
            this.miBrowseUrl.Text = this.cmdBrowseUrl.MenuText = componentResourceManager.GetString("miBrowseUrl.Text");
            this.miShowInCode.Text = this.cmdShowInCode.MenuText = componentResourceManager.GetString("miShowInCode.Text");
            this.miShowInDom.Text = this.cmdShowInDom.MenuText = componentResourceManager.GetString("miShowInDom.Text");
            this.miShowBlockingRobotsTxt.Text = this.cmdShowBlockingRobotsTxt.MenuText = componentResourceManager.GetString("miShowBlockingRobotsTxt.Text");
            // The selected index is kept across the refill, and the guard flag stops the combo
            // events from rebinding the list in between. On the first call the index is -1 and
            // stays -1.
            int selectedIndex = this.tsCmbShowWhat.SelectedIndex;
            this.ignoreIndexChanged = true;
            this.tsCmbShowWhat.Items.Clear();
            this.tsCmbShowWhat.Items.AddRange(this.GetLocalizedHrefLangTagIssueList());
            this.tsCmbShowWhat.SelectedIndex = selectedIndex;
            this.ignoreIndexChanged = false;

            // refresh colums:
            if (this.dataGrid.DataStore != null)
            {
                // Reloading each row makes cell text such as the formatted blocking directive
                // render again in the current culture.
                int itemsCount = this.dataGrid.DataStore.Count();
                for (int i = 0; i < itemsCount; i++)
                {
                    this.dataGrid.ReloadData(i);
                }
            }

            // On macOS the header is hidden and shown again, so the column captions are rebuilt.
            if (Platform.IsMac)
            {
                this.dataGrid.ShowHeader = false;
                this.dataGrid.ShowHeader = true;
            }
        }

        /// <summary>
        /// Builds one combo item per filter enum value. The key is the enum name, which
        /// GetFilterIssue parses back, and the text is the value's Description attribute, or the
        /// name when there is none.
        /// </summary>
        private List<ListItem> GetLocalizedHrefLangTagIssueList()
        {
            List<ListItem> list = new List<ListItem>();
            foreach (object obj in Enum.GetValues(typeof(HRefLangWindowController.HrefLangTagIssueFilterEnum)))
            {
                // Reads the attribute from the enum field that has the same name as the value.
                DescriptionAttribute[] array = (DescriptionAttribute[])((HRefLangWindowController.HrefLangTagIssueFilterEnum)obj).GetType().GetField(obj.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);
                ListItem item = new ListItem();
                item.Key = obj.ToString();
                item.Text = (array.Length != 0) ? array[0].Description : obj.ToString();
                list.Add(item);
            }
            return list;
        }

        /// <summary>
        /// Lays out a horizontal toolbar (filter combo, shown count, general-language-missing text,
        /// page URL) above a grid that stretches to fill the panel. Only the page URL box expands
        /// horizontally.
        /// </summary>
        private void InitializeComponent()
        {
            StackLayout mainLayout = new StackLayout { HorizontalContentAlignment = HorizontalAlignment.Stretch, Padding = 6, Spacing = 6 };
            StackLayout toolbarLayout = new StackLayout { Orientation = Orientation.Horizontal, HorizontalContentAlignment = HorizontalAlignment.Stretch, VerticalContentAlignment = VerticalAlignment.Top, Spacing = 6 };

            toolbarLayout.Items.Add(new StackLayoutItem(tsLblShowWhat = new Label(), false));
            this.tsCmbShowWhat = new ComboBox { ReadOnly = true };
            toolbarLayout.Items.Add(new StackLayoutItem(this.tsCmbShowWhat, false));
            toolbarLayout.Items.Add(new ImageView { Image = bmpToolbarSeparator, Width = 11, Height = 22 });

            toolbarLayout.Items.Add(new StackLayoutItem(tsLblShown = new Label(), false));
            this.tsTxtShown = new TextBox { ReadOnly = true };
            this.tsTxtShown.BackgroundColor = SystemColors.Control;
            toolbarLayout.Items.Add(new StackLayoutItem(this.tsTxtShown, false));
            toolbarLayout.Items.Add(new ImageView { Image = bmpToolbarSeparator, Width = 11, Height = 22 });

            toolbarLayout.Items.Add(new StackLayoutItem(tsLblGenLangMissing = new Label(), false));
            this.tsTxtGenLangMissing = new TextBox { ReadOnly = true };
            this.tsTxtGenLangMissing.BackgroundColor = SystemColors.Control;
            toolbarLayout.Items.Add(new StackLayoutItem(this.tsTxtGenLangMissing, false));
            toolbarLayout.Items.Add(new ImageView { Image = bmpToolbarSeparator, Width = 11, Height = 22 });

            toolbarLayout.Items.Add(new StackLayoutItem(tsLblPageUrl = new Label(), false));
            this.tsTxtPageUrl = new TextBox { ReadOnly = true };
            this.tsTxtPageUrl.BackgroundColor = SystemColors.Control;
            toolbarLayout.Items.Add(new StackLayoutItem(this.tsTxtPageUrl, true));

            mainLayout.Items.Add(new StackLayoutItem(toolbarLayout, false));
            mainLayout.Items.Add(new StackLayoutItem(new StackLayout
            {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                Items = { new StackLayoutItem(dataGrid = new DataGridViewExView(), VerticalAlignment.Stretch, true) }
            }, VerticalAlignment.Stretch, true));

            this.Content = mainLayout;
        }

        #region ITabFormRef Members

        /// <summary>
        /// Read from the "$this.Text" resource each time it is requested, so it follows the current
        /// language.
        /// </summary>
        public string LocalizedTitle
        {
            get
            {
                ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(WinFormHRefLangWindow));
                return componentResourceManager.GetString("$this.Text");
            }
        }

        public ITabForm TabForm
        {
            get { return tabForm; }
            set { tabForm = value; }
        }

        #endregion

        #region IHRefLangWindowView Members

        /// <summary>
        /// The setter casts to HRefLangWindowController, so any other IController type throws an
        /// InvalidCastException.
        /// </summary>
        public IController Controller
        {
            get { return controller; }
            set { controller = (HRefLangWindowController)value; }
        }

        /// <summary>
        /// Visibility comes from the hosting tab page, not from this panel.
        /// </summary>
        public bool IsToolVisible()
        {
            return ((CustomTabPage)this.tabForm).IsVisible;
        }

        /// <summary>
        /// The text is written through SafeEtoGui.SafePost rather than directly.
        /// </summary>
        public void DisplayGenLangMissing(string txt)
        {
            SafeEtoGui.SafePost(() => this.tsTxtGenLangMissing.Text = txt);
        }

        public void DisplayPageUrl(string pageUrlTxt)
        {
            SafeEtoGui.SafePost(() => this.tsTxtPageUrl.Text = pageUrlTxt);
        }

        /// <summary>
        /// The controller's actions work on the row returned here, or on null when nothing is
        /// selected.
        /// </summary>
        public HRefLangDescriptor GetCurrentRowItem()
        {
            return this.dataGrid.GetSelectedItem<HRefLangDescriptor>();
        }

        /// <summary>
        /// Parses the selected combo key back into the filter enum. Enum.Parse throws when the key
        /// is null, which is why the filter handler stops at index -1.
        /// </summary>
        public HRefLangWindowController.HrefLangTagIssueFilterEnum GetFilterIssue()
        {
            string selectedKey = this.tsCmbShowWhat.SelectedKey;
            return (HRefLangWindowController.HrefLangTagIssueFilterEnum)Enum.Parse(typeof(HRefLangWindowController.HrefLangTagIssueFilterEnum), selectedKey);
        }

        /// <summary>
        /// Binding is left to the grid, which makes the list sortable there.
        /// </summary>
        public void SortableBind(List<HRefLangDescriptor> list)
        {
            dataGrid.SortableBind(list);
        }

        public void DisplayShownItemsNumber(string txt)
        {
            SafeEtoGui.SafePost(() => this.tsTxtShown.Text = txt);
        }

        #endregion

        #region IClosableForm Members

        /// <summary>
        /// The controller is told first that the form closed and then asked to close it; this order
        /// is kept.
        /// </summary>
        public void OnFormClosed()
        {
            this.controller.OnFormClosed();
            this.controller.CloseForm();
        }

        #endregion

        #region ICloseView Members

        /// <summary>
        /// Nothing to release here; closing is handled through the controller.
        /// </summary>
        public void CloseForm()
        {
        }

        /// <summary>
        /// Disposes the panel only once, so repeated calls do nothing.
        /// </summary>
        public void DisposeForm()
        {
            if (!base.IsDisposed)
            {
                base.Dispose();
            }
        }

        /// <summary>
        /// Always reports not disposed, whatever DisposeForm has done.
        /// </summary>
        public bool IsFormDisposed
        {
            get { return false; }
        }

        /// <summary>
        /// Always returns false.
        /// </summary>
        public bool IsSomethingDisposed()
        {
            return false;
        }

        #endregion
    }
}
