/*
 * Shows suggestion results as a tree grid with up to nine data columns, a toolbar of counts and
 * filter criteria, a tabular-view button and a centred progress overlay. The constructor builds
 * the layout, adds columns bound to fixed positions in each item's Values array, wires the tree
 * and menu events, applies localized texts and then creates the controller that every user action
 * is passed to. Data is loaded in a fixed order: CreateModelBuilder makes a new collection and
 * keeps it in model, the builder fills it, SafeTreeBind attaches that collection, and
 * SafeTreeResume reloads the grid. Right-clicking a node whose tag is a single CrawledPage opens a
 * copy/browse menu, and changing the selection sends the selected page to the controller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;
using Eto.Drawing;
using Eto.Forms;
using BrameVel.EtoFormGui.Forms;
using BrameVel.EtoFormGui.Helpers;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.GuiInterfaces;

namespace BrameVel.EtoFormGui.Controls
{

/// <summary>
/// Serves as the view for SuggestionTreeController and also exposes the close/dispose and tab-form
/// hooks the surrounding interfaces ask for.
/// </summary>
public class SuggestionTree : PixelLayout, ISuggestionTreeView, WinFormGui.Forms.IView, ICloseView, ITabFormRef
{
    private SuggestionTreeController controller;

    public WinFormGui.Forms.IController Controller
      {
          get { return controller; }
          // The cast throws InvalidCastException if a controller of another type is assigned.
          set { controller = (SuggestionTreeController)value; }
      }

    private ITabForm tabForm;
    public ITabForm TabForm
      {
          get { return tabForm; }
          set { tabForm = value; }
      }
    
    const int maxKeyLength = 2046;
    /// <summary>
    /// Stays null until CreateModelBuilder runs, so SafeTreeBind and SelectAndExpandFirst depend on
    /// that call coming first.
    /// </summary>
    TreeGridItemCollection model;

    private Bitmap bmpCopyFullUrl;
    private Bitmap bmpBrowseUrl;

    private ButtonMenuItem miCopyFullUrl;
    private ButtonMenuItem miBrowseUrl;
    
    private Command cmdCopyFullUrl;
    private Command cmdBrowseUrl;

    private ContextMenu contextMenu;
    
    private GridColumn treeColName;
    private GridColumn treeColTopChars;
    private GridColumn treeColTopWords;
    private GridColumn treeColTopWidth;
    private GridColumn treeColTopLines;
    private GridColumn treeColStatusCode;
    private GridColumn treeColCanonical;
    private GridColumn treeColReferrer;
    private GridColumn treeColTitle;

    /// <summary>
    /// Makes OnLoad start data preparation only once, even if the control is loaded again.
    /// </summary>
    private bool loaded = false;
    
    private SynchronizationContext synchronizationContext;
    /// <summary>
    /// The item that SelectAndExpandFirst selected; once it is set, later calls to that method do
    /// nothing.
    /// </summary>
    private TreeGridItem first;

    public bool ShowTopItemChars
    {
        get { return treeColTopChars.Visible; }
        set { treeColTopChars.Visible = value; }
    }

    public bool ShowTopItemWords
    {
        // Reads through SafeEtoGui.SafeSendReturnValue with false as the fallback value, while the
        // setter writes the column directly.
        get { return SafeEtoGui.SafeSendReturnValue(() => treeColTopWords.Visible, false); }
        set { treeColTopWords.Visible = value; }
    }
    
    public bool ShowTopItemWidth
    {
        get { return SafeEtoGui.SafeSendReturnValue(() => treeColTopWidth.Visible, false); }
        set { treeColTopWidth.Visible = value; }
    }
    
    public bool ShowTopItemLines
    {
        get { return SafeEtoGui.SafeSendReturnValue(() => treeColTopLines.Visible, false); }
        set { treeColTopLines.Visible = value; }
    }

    public bool ShowStatusCode
    {
        get { return SafeEtoGui.SafeSendReturnValue(() => treeColStatusCode.Visible, false); }
        set { treeColStatusCode.Visible = value; }
    }
    
    public bool ShowCanonical
    {
        get { return SafeEtoGui.SafeSendReturnValue(() => treeColCanonical.Visible, false); }
        set { treeColCanonical.Visible = value; }
    }
    
    public bool ShowReferrer
    {
        get { return SafeEtoGui.SafeSendReturnValue(() => treeColReferrer.Visible, false); }
        set { treeColReferrer.Visible = value; }
    }

    public bool ShowCriteria
    {
        // Hides or shows the whole criteria group, which holds its label, its text box and its
        // separator image.
        get { return slCriteria.Visible; }
        set { slCriteria.Visible = value; }
    }
    
    public bool ShowTitle
    {
        get { return SafeEtoGui.SafeSendReturnValue(() => treeColTitle.Visible, false); }
        set { treeColTitle.Visible = value; }
    }
    
    public SuggestionTree()
	{
        synchronizationContext = SynchronizationContext.Current;
        // Both bitmaps must be loaded before InitializeComponent, because the toolbar layout reads
        // them when it is built.
        bmpTabularView = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_TableHS.png");
        bmpToolbarSeparator = Bitmap.FromResource("BrameVel.EtoFormGui.Images.ToolbarSeparator.png");
		
		InitializeComponent();

        // The criteria group starts hidden and appears only when SetCriteriaFields is called.
        SafeEtoGui.SafePost(() => { slCriteria.Visible = false; });
        
        // Each cell reads from a fixed index in the item's Values: 0 and 1 are the name image and
        // text, 2 to 5 the four top-item metrics, 6 and 7 the status image and text, 8 canonical,
        // 9 referrer and 10 title, so the model builder has to fill these same positions.
        treeViewAdv.Columns.Add(treeColName   = new GridColumn { DataCell = new ImageTextCell(0, 1), AutoSize = false, Width = 550, Resizable = true, Editable = false});
        treeViewAdv.Columns.Add(treeColTopChars = new GridColumn { DataCell = new TextBoxCell(2) {TextAlignment = TextAlignment.Center}, AutoSize = false, Width = 100, Resizable = true, Editable = false });
        treeViewAdv.Columns.Add(treeColTopWords = new GridColumn { DataCell = new TextBoxCell(3) {TextAlignment = TextAlignment.Center}, AutoSize = false, Width = 100, Resizable = true, Editable = false });
        treeViewAdv.Columns.Add(treeColTopWidth = new GridColumn { DataCell = new TextBoxCell(4) {TextAlignment = TextAlignment.Center}, AutoSize = false, Width = 100, Resizable = true, Editable = false });
        treeViewAdv.Columns.Add(treeColTopLines = new GridColumn { DataCell = new TextBoxCell(5) {TextAlignment = TextAlignment.Center}, AutoSize = false, Width = 100, Resizable = true, Editable = false });
        treeViewAdv.Columns.Add(treeColStatusCode   = new GridColumn { DataCell = new ImageTextCell(6, 7), AutoSize = false, Width = 100, Resizable = true, Editable = false});
        treeViewAdv.Columns.Add(treeColCanonical    = new GridColumn { DataCell = new TextBoxCell(8), AutoSize = false, Width = 300, Resizable = true, Editable = false});
        treeViewAdv.Columns.Add(treeColReferrer     = new GridColumn { DataCell = new TextBoxCell(9), AutoSize = false, Width = 300, Resizable = true, Editable = false});
        treeViewAdv.Columns.Add(treeColTitle    = new GridColumn { DataCell = new TextBoxCell(10), AutoSize = false, Width = 300, Resizable = true, Editable = false});

        // Replaces Values[0], the name column's image, with the open or closed tree bitmap; the
        // cast assumes every item is a TreeGridItem.
        treeViewAdv.Expanded += (sender, e) =>
        {
            (e.Item as TreeGridItem).Values[0] = StatusCodeEtoHelper.GetBitmapTree(false, true);
        };
        
        treeViewAdv.Collapsed += (sender, e) =>
        {
            (e.Item as TreeGridItem).Values[0] = StatusCodeEtoHelper.GetBitmapTree(false, false);
        };

        // Fixes the row height on the WPF platform only.
        if (this.Platform.IsWpf)
        {
            treeViewAdv.RowHeight = 19;
        }

        treeViewAdv.SelectedItemChanged += new EventHandler<EventArgs>(treeViewAdv_SelectedItemChanged);
        // Right-click handling runs on MouseDown, through the handler named treeViewAdv_MouseUp.
        treeViewAdv.MouseDown += new EventHandler<MouseEventArgs>(treeViewAdv_MouseUp);

        contextMenu = new ContextMenu();

        cmdCopyFullUrl = new Command();
        cmdBrowseUrl = new Command();

        // The two menu items are created once and reused for every context menu, and their texts
        // come later from Instance_LanguageChanged.
        miCopyFullUrl = new ButtonMenuItem { Command = cmdCopyFullUrl };
        miBrowseUrl = new ButtonMenuItem { Command = cmdBrowseUrl };

        cmdCopyFullUrl.Executed += miCopyFullUrl_Click;
        cmdBrowseUrl.Executed += miBrowseUrl_Click;

        loaded = false;
        
        btnTabularView.Click += btnTabularView_Click;
        
        // Must run after the menu items and InitializeComponent, because it writes texts into
        // those controls.
        Instance_LanguageChanged(this, EventArgs.Empty);

        // Created after all controls and handlers exist, so the controller receives a fully built
        // view.
        controller = new SuggestionTreeController(this);

        treeViewAdv.CellFormatting += treeViewAdv_CellFormatting;
    }

    private void treeViewAdv_CellFormatting(object sender, GridCellFormatEventArgs e)
    {
        // Dummy nodes are drawn in gray italics with the same font family and size as the other
        // rows.
        var node = e.Item as SuggNode;
        if (node != null && node.IsDummy)
        {
            e.ForegroundColor = Colors.Gray;
            e.Font = new Font(e.Font.Family, e.Font.Size, FontStyle.Italic);
        }
    }

    void treeViewAdv_MouseUp(object sender, MouseEventArgs e)
    {
        // Alternate is the secondary (right) button. The node under the pointer is selected first,
        // so that GetSelectedPage reads the clicked node and not the one selected before.
        if (e.Buttons == MouseButtons.Alternate)
        {
            var node = treeViewAdv.GetCellAt(e.Location).Item as SuggNode;
            if (node != null)
            {
                if (treeViewAdv.SelectedItem != node)
                {
                    treeViewAdv.SelectedItem = node;
                }

                // Clearing first keeps items from an earlier right-click from being listed twice.
                contextMenu.Items.Clear();

                // Passing false skips list-tagged nodes, so the menu appears only for nodes tagged
                // with a single CrawledPage.
                var page = GetSelectedPage(false);
                if (page != null)
                {
                    var items = ChoseMenuItemsForPage(page);
                    foreach (var item in items)
                    {
                        contextMenu.Items.Add(item);
                    }
                    contextMenu.Show(this);
                }
            }
        }
    }

    /// <summary>
    /// Returns the same two shared items whatever page is given.
    /// </summary>
    private List<MenuItem> ChoseMenuItemsForPage(Spider.DB.Entities.CrawledPage page)
    {
        return new List<MenuItem> { miCopyFullUrl, miBrowseUrl };
    }

    private void btnTabularView_Click(object sender, ImageLinkButtonClickEventArgs e)
    {
        controller.TabularView();
    }

    void Instance_LanguageChanged(object sender, EventArgs e)
    {
        // Looks up strings by control-name keys such as "treeColName.Header" in the resources of
        // SuggestionTree.
        var resourceManager = new ComponentResourceManager(typeof(SuggestionTree));
        tsLblAffectedPages.Text = resourceManager.GetString("tsLblAffectedPages.Text");
        tsLblCriteria.Text = resourceManager.GetString("tsLblCriteria.Text");
        tsLblItemsText.Text = resourceManager.GetString("tsLblItemsText.Text");
		
        var text = resourceManager.GetString("treeColName.Header");
        var anchor = resourceManager.GetString("treeColTopChars.Header");
        var nofollow = resourceManager.GetString("treeColTopWords.Header");
        var pagerank = resourceManager.GetString("treeColTopWidth.Header");
        var level = resourceManager.GetString("treeColTopLines.Header");
        var statusCode = resourceManager.GetString("treeColStatusCode.Header");
        var canonical = resourceManager.GetString("treeColCanonical.Header");
        var referrer = resourceManager.GetString("treeColReferrer.Header");
        var title = resourceManager.GetString("treeColTitle.Header");

        treeColName.HeaderText = text;
        treeColTopChars.HeaderText = anchor;
        treeColTopWords.HeaderText = nofollow;
        treeColTopWidth.HeaderText = pagerank;
        treeColTopLines.HeaderText = level;
        treeColStatusCode.HeaderText = statusCode;
        treeColCanonical.HeaderText = canonical;
        treeColReferrer.HeaderText = referrer;
        treeColTitle.HeaderText = title;

        var copyTextPath = resourceManager.GetString("miCopyFullUrl.Text");
        var browseTextPath = resourceManager.GetString("miBrowseUrl.Text");
        
        // Sets the text on both the menu item and its command, so the two always show the same
        // wording.
        miCopyFullUrl.Text = cmdCopyFullUrl.MenuText = copyTextPath;
        miBrowseUrl.Text = cmdBrowseUrl.MenuText = browseTextPath;
        
        btnTabularView.ToolTip = resourceManager.GetString("tsBtnTabularView.ToolTipText");
    }
    
    private void miCopyFullUrl_Click(object sender, EventArgs e)
    {
        controller.CopyFullUrl();
    }
    
    private void miBrowseUrl_Click(object sender, EventArgs e)
    {
        // Passes this control's NativeHandle on to the controller along with the request.
        controller.BrowseUrl(NativeHandle);
    }

    /// <summary>
    /// Works out the page in the same way as GetSelectedPage(true): a CrawledPage tag is used
    /// directly, a non-empty list tag gives its first entry, and any other case sends null to the
    /// controller.
    /// </summary>
    void treeViewAdv_SelectedItemChanged(object sender, EventArgs e)
    {
        Spider.DB.Entities.CrawledPage page = null;

        var suggNode = treeViewAdv.SelectedItem as SuggNode;
        if (suggNode != null)
        {
            page = suggNode.Tag as Spider.DB.Entities.CrawledPage;
            if (page == null)
            {
                var list = suggNode.Tag as List<Spider.DB.Entities.CrawledPage>;
                if (list != null && list.Count > 0)
                {
                    page = list[0];
                }
            }
        }

        controller.OnPageNodeSelected(sender, new Spider.Events.CrawledPageEventArgs(page, null));
    }

    public void SetCriteriaFields(string text)
    {
        // Posted to the UI thread, so it can be called from a worker thread; it also shows the
        // criteria group that the constructor hid.
        SafeEtoGui.SafePost(() =>
        {
                                tsTxtCriteria.Text = text;
                                slCriteria.Visible = true;
        });
    }

    private static void SetColumnVisibility(bool showIt, GridColumn treeColumn)
    {
        treeColumn.Visible = showIt;
    }
    
    /// <summary>
    /// Sets each column's Visible from its Show property, which reads that same column's Visible.
    /// </summary>
    public void SetColumnVisibilities()
    {
        SetColumnVisibility(ShowTopItemChars, treeColTopChars);
        SetColumnVisibility(ShowTopItemWords, treeColTopWords);
        SetColumnVisibility(ShowTopItemWidth, treeColTopWidth);
        SetColumnVisibility(ShowTopItemLines, treeColTopLines);
        SetColumnVisibility(ShowStatusCode, treeColStatusCode);
        SetColumnVisibility(ShowCanonical, treeColCanonical);
        SetColumnVisibility(ShowReferrer, treeColReferrer);
        SetColumnVisibility(ShowTitle, treeColTitle);
    }

    public Spider.DB.Entities.CrawledPage GetSelectedPage()
    {
        return GetSelectedPage(true);
    }

    /// <summary>
    /// For example, a node tagged with a list of three pages returns the first page when alsoInList
    /// is true and null when it is false; with no selection, or a selection that is not a SuggNode,
    /// it returns null.
    /// </summary>
    public Spider.DB.Entities.CrawledPage GetSelectedPage(bool alsoInList)
    {
        if (treeViewAdv.SelectedItem == null)
        {
            return null;
        }

        var suggNode = treeViewAdv.SelectedItem as SuggNode;
        if (suggNode == null)
        {
            return null;
        }

        var page = suggNode.Tag as Spider.DB.Entities.CrawledPage;
        if (page == null && alsoInList)
        {
            var list = suggNode.Tag as List<Spider.DB.Entities.CrawledPage>;
            if (list != null && list.Count > 0)
            {
                page = list[0];
            }
        }

        return page;
    }

    public void CopyToClipboard(string text)
    {
        // Setting Text on an Eto Clipboard instance writes to the system clipboard.
        var clipboard = new Clipboard();
        clipboard.Text = text;
    }

    public ITextProgressBarView GetTextProgressBarView()
    {
        return pbLoad;
    }

    public void SetWaitCursor()
    {
    }

    public void SetDefaultCursor()
    {
    }
    
    public bool IsFormHandleCreated
    {
        get { return true; }
    }
    
    public void ProgressVisible(bool visible)
    {
        // Progress bar and overlay are the same object. On Mac the background layout is hidden
        // while the overlay shows and comes back when it is hidden.
        SafeEtoGui.UIContext.Post(obj =>
        {
            pbLoad.Visible = visible;
            overlayPanel.Visible = visible;
            if (Platform.IsMac)
            {
                backgroundLayout.Visible = !visible;
            }
        }, null);
    }
    	
    public void SetItemText(string txt)
    {
        SafeEtoGui.SafePost(() => tsLblItemsText.Text = txt);
    }

    public void SetItemCount(string txt)
    {
        SafeEtoGui.SafePost(() => tsTxtItemsCount.Text = txt);
    }

    public void SetAffectedPages(string txt)
    {
        SafeEtoGui.SafePost(() => tsTxtAffectedPages.Text = txt);
    }

    /// <summary>
    /// Each call swaps in a new empty collection; the grid keeps showing the old one until
    /// SafeTreeBind runs.
    /// </summary>
    public ISuggestionTreeModelBuilder CreateModelBuilder()
    {
        var model = new TreeGridItemCollection();
        var builder = new SuggestionTreeModelBuilderEto(model);
        this.model = model;

        return builder;
    }
    
    public void SafeTreeSuspend()
    {
        SafeEtoGui.SafePost(() => treeViewAdv.SuspendLayout());
    }
    
    public void SafeTreeBind()
    {
        // Binds whatever model is at the moment the post runs, so the builder should be filled
        // before this is called.
        SafeEtoGui.SafePost(() => treeViewAdv.DataStore = (ITreeGridStore<ITreeGridItem>)model);
    }

    public void SafeTreeResume()
    {
        // ReloadData is posted before ResumeLayout, so the grid refreshes its rows while layout is
        // still suspended.
        SafeEtoGui.UIContext.Post(obj => treeViewAdv.ReloadData(), null);
        SafeEtoGui.SafePost(() => treeViewAdv.ResumeLayout());
    }

    /// <summary>
    /// The outer check avoids posting at all once an item has been chosen. The check inside the
    /// lock covers the case where several posts were queued before the first one ran. If the model
    /// is empty, first stays null, so a later call can try again.
    /// </summary>
    public void SelectAndExpandFirst()
    {
        if (first != null)
        {
            return;
        }
        SafeEtoGui.UIContext.Post(_ =>
            {
                lock (treeViewAdv)
                {
                    if (first != null)
                    {
                        return;
                    }

                    // Uses the top-level item at index 0, and treats a non-TreeGridItem the same
                    // as an empty model.
                    first = model.Count > 0 ? model.ElementAt(0) as TreeGridItem : null;
                    if (first == null)
                    {
                        return;
                    }
                    treeViewAdv.SelectedItem = first;
                    first.Expanded = true;
                }
            }, null);
    }

    public int GetProgressValue()
    {
        return pbLoad.GetValue();
    }

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        
        if (loaded)
        {
            return;
        }

        // The controller's data preparation starts on the first load only, after the base load has
        // run.
        controller.PrepareDataMain();
        
        loaded = true;
    }

    public void SetColName(string dupValueName)
    {
        // The header set here is overwritten the next time Instance_LanguageChanged runs.
        treeColName.HeaderText = dupValueName;
    }

    public void CloseForm()
    {
    }
    
    public void DisposeForm()
    {
        // Guards against disposing twice when the view is closed more than once.
        if (this.IsDisposed == false)
        {
            this.Dispose();
        }
    }
    public bool IsFormDisposed { get { return this.IsDisposed; } }

    public bool IsSomethingDisposed()
    {
        return false;
    }

	#region Eto.Forms LayoutGenerator Content
	/// <summary>
	/// Stacks the toolbar and the stretching tree inside backgroundLayout, then puts both it and
	/// the overlay at (0,0) of this PixelLayout. On each resize the background fills the control
	/// and the overlay is centred; for example, a width of 1000 gives an overlay x of (1000 - 300)
	/// / 2 = 350.
	/// </summary>
	void InitializeComponent()
	{
        this.pl = this;

        backgroundLayout = new StackLayout
            {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                Padding = new Padding(6),
                Spacing = 6,
                Items =
                        {
                            // begin vertical stacklayout
                            new StackLayoutItem(new StackLayout
                                {
                                    Orientation = Orientation.Horizontal,
                                    HorizontalContentAlignment = HorizontalAlignment.Stretch,
                                    VerticalContentAlignment = VerticalAlignment.Top,
                                    Spacing = 6,
                                    Items =
                                        {
                                            // begin horizontal toolbar
                                            // affected pages
                                            new StackLayoutItem(tsLblAffectedPages = new Label(), false),
                                            new StackLayoutItem(tsTxtAffectedPages = new TextBox { ReadOnly = true, Width = 130, BackgroundColor = SystemColors.Control, TextAlignment = TextAlignment.Center }, false),
                                            new StackLayoutItem(new ImageView {Image = bmpToolbarSeparator, Width = 11, Height = 22}),
                                            // criteria
                                            new StackLayoutItem(
                                                slCriteria = new StackLayout()
                                                                {
                                                                    Orientation = Orientation.Horizontal,
                                                                    VerticalContentAlignment = VerticalAlignment.Top,
                                                                    Spacing = 6,
                                                                    Items = 
                                                                    {
                                                                        new StackLayoutItem(tsLblCriteria = new Label(), false),
                                                                        new StackLayoutItem(tsTxtCriteria = new TextBox { ReadOnly = true, Width = 150, BackgroundColor = SystemColors.Control, TextAlignment = TextAlignment.Center}, false),
                                                                        new StackLayoutItem(imvCriteriaSep = new ImageView {Image = bmpToolbarSeparator, Width = 11, Height = 22}, false),
                                                                    }
                                                                },
                                                false),
                                            // items count
                                            new StackLayoutItem(tsLblItemsText = new Label(), false),
                                            new StackLayoutItem(tsTxtItemsCount = new TextBox { ReadOnly = true, Width = 60, BackgroundColor = SystemColors.Control, TextAlignment = TextAlignment.Center}, false),
                                            null,
                                            // tabular-view button
                                            new StackLayoutItem(btnTabularView = new CustomImageLinkButton { ImageActive = bmpTabularView, BackgroundColorActive = Eto.Drawing.Color.FromRgb(12965631), BackgroundColorPassive = Eto.Drawing.SystemColors.Control, Padding = 3, Width = 22, Height = 22 }, false)
                                        }
                                    // end horizontal toolbar
                                }, false),
                            // tree view
                            new StackLayoutItem(treeViewAdv = new TreeGridView(), VerticalAlignment.Stretch, true)
                        }
            };

        const int overlayPanelWidth = 300;
        overlayPanel = new TextProgressBarView{ ShowPercentageOnly = true, Width = overlayPanelWidth };
        
        pbLoad = this.overlayPanel;
        
        this.pl.Add(backgroundLayout, new Point(0, 0));
        this.pl.Add(this.overlayPanel, new Point(0, 0));
        
        this.pl.SizeChanged += (sender, e) =>
                                   {
                                       backgroundLayout.Size = new Eto.Drawing.Size(
                                           this.pl.Width,
                                           this.pl.Height);

                                       this.pl.Move(this.overlayPanel, new Point(
                                                (this.pl.Width - overlayPanelWidth) / 2,
                                                (this.pl.Height - this.overlayPanel.Height) / 2));
                                   };
        
	}
	#endregion

    private static char[] newLineMarker = new[] {'\r', '\n'};

    public int Padding { get; set; }
    
    Bitmap bmpTabularView;
    Bitmap bmpToolbarSeparator;
    // toolbar
    StackLayout slCriteria;
    TextBox tsTxtAffectedPages;
    Label tsLblAffectedPages;
    TextBox tsTxtCriteria;
    Label tsLblCriteria;
    ImageView imvCriteriaSep;
    TextBox tsTxtItemsCount;
    Label tsLblItemsText;
    // tree
    TreeGridView treeViewAdv;
    CustomImageLinkButton btnTabularView;
    // status
    TextProgressBarView pbLoad;

    /// <summary>
    /// Refers to this control itself; it is set at the start of InitializeComponent.
    /// </summary>
    PixelLayout pl;
    StackLayout backgroundLayout;
    /// <summary>
    /// Same instance as pbLoad, so progress updates and overlay visibility act on one control.
    /// </summary>
    TextProgressBarView overlayPanel;
}
}
