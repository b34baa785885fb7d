/*
 * Shows crawled pages as a tree grid. Each page sits under one root node per URI left part, or
 * under its referrer's node when that node is already known. SiteTreeController holds the shared
 * state: DicCrawl maps page keys and left parts to nodes, and it also holds MaxLevel and Dupes.
 * This view builds CrawlNode rows, adds them to the TreeGridItemCollection bound to the grid, and
 * sends grid work to the UI thread through SafeEtoGui, with a separate path for Mac. Expanding to
 * a level, the Expand All and Collapse All buttons and the context menu all go through a
 * breadth-first walk or the controller. A processEvents flag keeps the level spinner's handler
 * quiet while code sets its value.
 */
using Eto.Drawing;
using Eto.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BrameVel.BL.SearchStuff;
using BrameVel.EtoFormGui.Forms;
using BrameVel.EtoFormGui.Helpers;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.Helpers;
using BrameVel.Spider.Folder;
using Clipboard = Eto.Forms.Clipboard;

namespace BrameVel.EtoFormGui.Controls
{
  /// <summary>
  /// Implements ISiteTreeView so the controller can drive it. Most fields are declared further down
  /// the class.
  /// </summary>
  public class SiteTreeView : Panel, ISiteTreeView
  {
    #region properties
    /// <summary>
    /// Methods here call members on controller without checking for null, so it must be set before
    /// pages are appended or the user interacts with the tree.
    /// </summary>
    private SiteTreeController controller;
    /// <summary>
    /// When true, each added node triggers ReloadItem so the grid shows it at once. When false, new
    /// rows appear only after the ReloadData in SafeTreeResume.
    /// </summary>
    public bool ReloadInteractively { get; set; } = false;
    private readonly Object instanceLock = new Object();

    public SiteTreeController Controller { get => controller; set => controller = value; }

    /// <summary>
    /// Adds a level-0 root node whose icon, text and title all come from authority. On Mac the node
    /// is built on the calling thread, only the add goes through SafePost, and no ReloadItem is
    /// done. Elsewhere the build, the add and the optional reload run inside
    /// SuperSafeSendReturnValue, and its result is returned.
    /// </summary>
    public ICrawlNode AddAuthorityNodeToModel(string authority)
    {
      if(Platform.IsMac)
      {
        var authNode = new CrawlNode(null, authority);
        // The Values layout is fixed: [0] Bitmap, [1] display text, [2] title. The DrawableCell
        // paint handler casts [0] to Bitmap and [1] to string, so this order must be kept.
        authNode.Values = new object[] { GetImage(authNode), authority, authority };
        authNode.Level = 0;

        SafeEtoGui.SafePost(() =>
        {
          model.Add(authNode);
        });

        return authNode;
      }
      else
      {
        return SafeEtoGui.SuperSafeSendReturnValue(() =>
        {
          var authNode = new CrawlNode(null, authority);
          authNode.Values = new object[] { GetImage(authNode), authority, authority };
          authNode.Level = 0;

          model.Add(authNode);
          if(ReloadInteractively)
          {
            treeViewAdv.ReloadItem(authNode);
          }

          return authNode;
        });
      }

    }

    /// <summary>
    /// Builds a node without adding it; the caller links it with AddNodeToNode. With nPage set, the
    /// icon comes from nPage but text and title come from page, so page must then be non-null. With
    /// nPage null, text fills both the text and title slots.
    /// </summary>
    public ICrawlNode CreateNode(CrawledPage nPage, CrawledPage page, string pathKey, string text)
    {
      var newEtoNode = new CrawlNode(nPage, pathKey);
      if(nPage != null)
      {
        var nImg = GetImage(newEtoNode);
        var nText = GetNodeText(page);
        var title = page.Title;
        newEtoNode.Values = new object[] { nImg, nText, title };
      }
      else
      {
        newEtoNode.Values = new object[] { GetImage(newEtoNode), text, text };
      }

      return newEtoNode;
    }

    public void AddNodeToNode(ICrawlNode parent, ICrawlNode child)
    {
      // Casts to CrawlNode; any other ICrawlNode implementation throws InvalidCastException here.
      AddNodeToNode((CrawlNode)parent, (CrawlNode)child);
    }

    private void AddNodeToNode(CrawlNode parent, CrawlNode child)
    {
      parent.Children.Add(child);
      // The parent is expanded so the new child is visible once the grid reloads; no reload
      // happens here.
      parent.Expanded = true;
    }

    public void AppendCrawledPage(List<CrawledPage> pages)
    {
      // On the WPF backend this method adds nothing to the tree.
      if(Platform.IsWpf)
      {
        return;
      }

      SafeEtoGui.SuperSafeSend(() =>
      {
        AppendCrawledPageInternal(pages);
      }, false);

    }

    /// <summary>
    /// Lazily creates DicCrawl and the model, binding the model to the grid on first use. Each page
    /// gets its root (found or created under UriLeftPart) and is then appended beneath it. Example:
    /// MaxLevel 1 and pages at depths 0 and 2 give MaxLevel 3. The spinner's maximum and value then
    /// become 3 while processEvents is false, so nudLevel_ValueChanged does not start an
    /// ExpandLevel pass.
    /// </summary>
    private void AppendCrawledPageInternal(List<CrawledPage> pages)
    {
      if(controller.DicCrawl == null)
      {
        controller.DicCrawl = new Dictionary<string, ICrawlNode>(StringComparer.InvariantCulture);
      }

      if(model == null)
      {
        model = new TreeGridItemCollection();
        if(Platform.IsWpf)
        {
          treeViewAdv.Focus();
        }

        treeViewAdv.DataStore = model;
      }

      int oldMax = controller.MaxLevel;

      foreach(CrawledPage page in pages)
      {
        var uriPath = page.UriLeftPart;

        // Depth + 1 because roots are level 0 and a page at crawl depth 0 sits at level 1 beneath
        // its root.
        if(page.CrawlingDepth + 1 > controller.MaxLevel)
        {
          controller.MaxLevel = page.CrawlingDepth + 1;
        }

        CrawlNode authNode;
        // Roots share DicCrawl with page nodes, keyed by the left part, so later pages from the
        // same authority reuse the same root.
        if(!controller.DicCrawl.ContainsKey(uriPath))
        {

          authNode = new CrawlNode(null, uriPath);
          authNode.Values = new object[] { GetImage(authNode), uriPath, uriPath };
          authNode.Level = 0;

          model.Add(authNode);
          if(ReloadInteractively)
          {
            treeViewAdv.ReloadItem(authNode);
          }

          controller.DicCrawl[uriPath] = authNode;
        }
        else
        {
          authNode = (CrawlNode)controller.DicCrawl[uriPath];
        }
        AppendTreeNodeAdvInCrawlView(authNode, page, controller.DicCrawl);
      }

      if(controller.MaxLevel > oldMax)
      {
        nudLevel.MaxValue = controller.MaxLevel;
        processEvents = false;
        nudLevel.Value = controller.MaxLevel;
        processEvents = true;
      }
    }

    private void AppendTreeNodeAdvInCrawlView(CrawlNode authNode, CrawledPage page,
      Dictionary<string, ICrawlNode> dic)
    {
      // A page whose key is already in the dictionary only increments controller.Dupes and leaves
      // the tree unchanged. For example, a page that arrives twice appears once.
      string pageKey = SiteTreeController.GetPageKey(page);
      if(dic.ContainsKey(pageKey))
      {
        controller.Dupes++;
      }
      else
      {
        AppendCrawledPageTreeNodeAdvInternal(authNode, page, dic, pageKey);
      }
    }

    /// <summary>
    /// Posts the insertion through SafePost. Unlike AppendTreeNodeAdvInCrawlView, it does no
    /// duplicate check, so an existing entry for pageKey is overwritten.
    /// </summary>
    public void AppendCrawledPageTreeNodeAdv(ICrawlNode authNode, CrawledPage page,
      Dictionary<string, ICrawlNode> dic, string pageKey)
    {
      SafeEtoGui.SafePost(() =>
      {
        AppendCrawledPageTreeNodeAdvInternal(authNode, page, dic, pageKey);
      });
    }

    /// <summary>
    /// Creates the page's node and attaches it under its referrer's node if that node is known,
    /// otherwise under the root. It registers the node under pageKey and tells the controller.
    /// </summary>
    private void AppendCrawledPageTreeNodeAdvInternal(ICrawlNode authNodeObj, CrawledPage page,
      Dictionary<string, ICrawlNode> dic, string pageKey)
    {
      var authNode = (CrawlNode)authNodeObj;
      var node = new CrawlNode(page, null);
      node.Values = new object[] { GetImage(node), GetNodeText(page), page.Title };
      // Values[0] and Icon both use the same icon index from GetPageImageIndex.
      SetImage(node);

      CrawlNode parentNode = null;

      string referrerKey = SiteTreeController.GetRefKey(page);
      ICrawlNode parentNodeObj = null;
      // The parent falls back to the root when the referrer key is null or not yet in the
      // dictionary. Example: if A is already in the tree, B referred by A goes under A. If A
      // arrives after B, B stays under the root.
      if(referrerKey == null || !dic.TryGetValue(referrerKey, out parentNodeObj))
      {
        parentNode = authNode;
      }
      if(parentNodeObj != null)
      {
        parentNode = (CrawlNode)parentNodeObj;
      }

      // Levels grow by one per tree depth; ExpandLevel compares these values against the spinner's
      // value.
      node.Level = parentNode.Level + 1;

      AddNodeToNode(parentNode, node);
      parentNode.Expanded = true;

      // Reloads only when the grid is bound and interactive reloading is on. Otherwise the next
      // SafeTreeResume calls ReloadData.
      if(treeViewAdv.DataStore != null && ReloadInteractively)
      {
        treeViewAdv.ReloadItem(parentNode, true);
      }

      // Registering after attaching lets later pages whose referrer key equals this key be placed
      // under this node.
      dic[pageKey] = node;

      controller.OnPageAdded(page);
    }

    /// <summary>
    /// model must already exist, for example through CreateNewModel or AppendCrawledPageInternal; a
    /// null model makes the += subscription throw NullReferenceException. On non-Mac platforms, the
    /// SuspendLayout here is matched by the ResumeLayout in SafeTreeResume. processEvents is set on
    /// the calling thread, so on Mac it can be true before the posted action has run.
    /// </summary>
    public void BindModelInUI()
    {
      var action = new Action(() =>
      {
        treeViewAdv.SuspendLayout();
        treeViewAdv.DataStore = model;
        model.CollectionChanged += model_CollectionChanged;

        nudLevel.MinValue = 0;
      });

      if(Platform.IsMac)
        SafeEtoGui.SafePost(action);
      else
        SafeEtoGui.SafeSend(action, false);

      processEvents = true;
    }

    private void model_CollectionChanged(object sender,
      System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
      // Only additions matter: every newly added top-level item is expanded on the UI thread.
      if(e.Action != System.Collections.Specialized.NotifyCollectionChangedAction.Add)
      {
        return;
      }

      foreach(CrawlNode node in e.NewItems)
      {
        SafeEtoGui.SafeSend(() =>
        {
          node.Expanded = true;
        }, false);
      }
    }

    /// <summary>
    /// On Mac, calls with a percentage other than exactly 1 return early, so Mac reloads at
    /// completion or when no percentage is given. The grid is then reloaded, and layout is resumed
    /// except on Mac, matching SafeTreeSuspend. If MaxLevel has passed lastMax, the spinner's
    /// maximum and value are raised. Example: lastMax 2 and MaxLevel 4 give MaxValue 4 and Value 4.
    /// </summary>
    void ISiteTreeView.SafeTreeResume(double? percentage)
    {
      if(Platform.IsMac && percentage.HasValue && percentage.Value != 1)
        return;

      var treeAction = new Action(() =>
      {
        treeViewAdv.ReloadData();
        if(!Platform.IsMac)
          treeViewAdv.ResumeLayout();
      });

      if(Platform.IsMac)
        SafeEtoGui.SafePost(treeAction);
      else
        SafeEtoGui.SafeSend(treeAction, false);

      int nextMax = controller.MaxLevel;
      if(nextMax > lastMax)
      {
        lastMax = nextMax;
        var nudValueAction = new Action(() =>
        {
          nudLevel.MaxValue = controller.MaxLevel;
        });

        if(Platform.IsMac)
          SafeEtoGui.SafePost(nudValueAction);
        else
          SafeEtoGui.SafeSend(nudValueAction, false);

        // The lock keeps concurrent callers of this method from interleaving their toggles of
        // processEvents around the value update.
        lock(nudLocker)
        {
          processEvents = false;

          var lastMaxAction = new Action(() =>
          {
            nudLevel.Value = lastMax;
          });

          if(Platform.IsMac)
            SafeEtoGui.SafePost(lastMaxAction);
          else
            SafeEtoGui.SafeSend(lastMaxAction, false);

          processEvents = true;
        }
      }
    }

    void ISiteTreeView.SafeTreeSuspend()
    {
      // Suspension is skipped on Mac, which is why SafeTreeResume also skips ResumeLayout there.
      if(!Platform.IsMac)
      {
        SafeEtoGui.SafeSend(() =>
        {
          treeViewAdv.SuspendLayout();
        }, false);
      }
    }

    private object nudLocker = new object();
    /// <summary>
    /// Created at field initialisation because InitializeComponent places it in the pixel layout
    /// during construction.
    /// </summary>
    private OverlayRecStatusView overlayRecStatus = new OverlayRecStatusView();

    IOverlayRecStatusView ISiteTreeView.GetOverlayRecStatusView()
    {
      return this.overlayRecStatus;
    }

    bool ISiteTreeView.OverlayRecStatusVisible
    {
      get => overlayRecStatus.Visible;
      set => overlayRecStatus.Visible = value;
    }


    public void CreateNewModel()
    {
      // An existing model is kept, so nodes already added stay in the tree.
      if(model == null)
        model = new TreeGridItemCollection();
    }

    /// <summary>
    /// Order matters here. The screenshot bitmap is loaded before the command that uses it.
    /// InitializeComponent creates the controls that columns and handlers attach to. The commands
    /// exist before Instance_LanguageChanged sets their text. The icons array is filled before
    /// GetImage can index it.
    /// </summary>
    public SiteTreeView()
    {
      bmpTakeScreenshot = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_camera.png");

      InitializeComponent();
      overlayRecStatus.Visible = false;
      // Set before the CheckedChanged handler is attached, so no handler runs; OnLoad applies the
      // column visibility instead.
      chkShowProgressive.Checked = true;

      lnkLegend.Click += lnkLegend_Click;

      // The URL column exists only where DrawableCell is supported. Without it, treeColUrl stays
      // null and the other columns start at index 0.
      if(Platform.Supports<DrawableCell>())
      {
        DrawableCell cell = new DrawableCell();
        cell.Paint += (sender, e) =>
      {
        var item = e.Item as CrawlNode;
        if(item != null)
        {
          var values = (object[])item.Values;
          var img = (Bitmap)values[0];
          // Icon drawn at 16x16 in the cell's top-left corner; the text starts at x = 20 to clear
          // it, with a -8 vertical offset on Mac.
          e.Graphics.DrawImage(img, 0, 1, 16, 16);

          var color = StatusCodeGuiHelper.GetTextColor(item.Page).ToEtoColor();

          if(e.IsSelected)
          {
            // Selected rows use white text instead of the status color.
            color = Colors.White;
          }

          Font font = SystemFonts.Label();
          string text = (string)((object[])item.Values)[1];
          e.Graphics.DrawText2(font, color, 20, Platform.IsMac ? -8 : 0, string.IsNullOrEmpty(text) ? string.Empty : text);
        }
      };

        this.treeViewAdv.Columns.Add(treeColUrl = new GridColumn
        {
          DataCell = cell,
          AutoSize = false,
          Width = 500,
          Resizable = true,
          Editable = false,
        });
      }

      // Each TextBoxCell binds to the CrawlNode property with the given name, such as CrawlProg or
      // Status.
      this.treeViewAdv.Columns.Add(treeColCrawProg = new GridColumn
      {
        DataCell = new TextBoxCell("CrawlProg") { TextAlignment = TextAlignment.Center, },
        AutoSize = false,
        Width = 50,
        Resizable = true,
        Editable = false,
      });

      this.treeViewAdv.Columns.Add(treeColStatus = new GridColumn
      {
        DataCell = new TextBoxCell("Status") { TextAlignment = TextAlignment.Right, },
        AutoSize = false,
        Width = 50,
        Resizable = true,
        Editable = false,
      });

      this.treeViewAdv.Columns.Add(treeColTitle = new GridColumn
      {
        DataCell = new TextBoxCell("Title") { VerticalAlignment = VerticalAlignment.Top, },
        AutoSize = false,
        Width = 400,
        Resizable = true,
        Editable = false,
      });

      this.treeViewAdv.Columns.Add(treeColDescription = new GridColumn
      {
        DataCell = new TextBoxCell("MetaDescription") { VerticalAlignment = VerticalAlignment.Top, },
        AutoSize = false,
        Width = 400,
        Resizable = true,
        Editable = false,
      });

      treeViewAdv.ShowHeader = true;

      if(Platform.IsWpf)
      {
        treeViewAdv.RowHeight = 19;
      }

      this.treeViewAdv.SelectedItemChanged += treeViewAdv_SelectedItemChanged;
      this.treeViewAdv.MouseUp += treeViewAdv_MouseUp;

      btnExpandAll.Click += btnExpandAll_Click;
      btnCollapseAll.Click += btnCollapseAll_Click;
      nudLevel.ValueChanged += nudLevel_ValueChanged;
      chkShowProgressive.CheckedChanged += chkShowProgressive_CheckedChanged;
      processEvents = true;

      // These menu texts are replaced by resource strings in Instance_LanguageChanged.
      miCopyFullUrl = new Command() { MenuText = "Copy full URL" };
      miBrowseUrl = new Command() { MenuText = "Browse URL" };
      miTakeScreenshot = new Command() { Image = bmpTakeScreenshot, MenuText = "Take Screenshot..." };
      miScreenshotHistory = new Command() { MenuText = "Screenshot History" };
      miGoToReferrer = new Command() { MenuText = "Go to Referrer URL" };
      miFindPagesLinkingToURL = new Command() { MenuText = "Find pages linking to URL" };
      miFindAllLinksToURL = new Command() { MenuText = "Find all links to the URL" };
      miFindAllLinksToFolder = new Command() { MenuText = "Find all links to the folder" };
      miFindReferrerLink = new Command() { MenuText = "Find referrer link to URL" };

      miCopyFullUrl.Executed += miCopyFullUrl_Click;
      miBrowseUrl.Executed += miBrowseUrl_Click;
      miTakeScreenshot.Executed += miTakeScreenshot_Click;
      miScreenshotHistory.Executed += miScreenshotHistory_Click;
      miGoToReferrer.Executed += miGoToReferrer_Click;
      miFindPagesLinkingToURL.Executed += miFindPagesLinkingToURL_Click;
      miFindAllLinksToURL.Executed += miFindAllLinksToURL_Click;
      miFindAllLinksToFolder.Executed += miFindAllLinksToFolder_Click;
      miFindReferrerLink.Executed += miFindReferrerLink_Click;

      // The menu starts with all nine commands; SetMenuItemsVisibility later replaces its
      // contents.
      contextMenu = CreateContextMenu();

      // The order of this list defines the indexes that GetPageImageIndex returns, so reordering
      // or inserting images changes which icon each page gets.
      imageList = new List<Bitmap>();
      imageList.Add(Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Folder.png"));
      imageList.Add(Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Web_HTML.png"));
      imageList.Add(Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Annotate_Complete.png"));
      imageList.Add(Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Annotate_Default.png"));
      imageList.Add(Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Annotate_Error.png"));
      imageList.Add(Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Annotate_Warning.png"));
      imageList.Add(Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Likely_unavail.png"));
      imageList.Add(Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Robby.png"));
      imageList.Add(Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_XmlFile.png"));
      imageList.Add(Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_non-crawled.png"));
      imageList.Add(Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_teapot.png"));
      imageList.Add(Bitmap.FromResource("BrameVel.EtoFormGui.Images.Resource_Bitmap_16.png"));

      this.icons = new Bitmap[imageList.Count];
      for(int i = 0; i < imageList.Count; i++)
      {
        icons[i] = imageList[i];
      }

      Instance_LanguageChanged(this, EventArgs.Empty);

      SizeChanged += (a, b) =>
      {
        if(treeColUrl == null)
        {
          return;
        }

        // The URL column takes what is left after a 22-pixel allowance and the visible other
        // columns. Example: Width 1200 with all columns visible gives 1200 - 22 - 50 - 50 - 400 -
        // 400 = 278. Hiding the progressive column gives 328. The early return avoids Columns[4]
        // when there is no URL column.
        treeViewAdv.Columns[0].Width = Width - 22
        - treeViewAdv.Columns[1].Width * (treeViewAdv.Columns[1].Visible ? 1 : 0)
        - treeViewAdv.Columns[2].Width * (treeViewAdv.Columns[2].Visible ? 1 : 0)
        - treeViewAdv.Columns[3].Width * (treeViewAdv.Columns[3].Visible ? 1 : 0)
        - treeViewAdv.Columns[4].Width * (treeViewAdv.Columns[4].Visible ? 1 : 0);
      };
    }

    private void OverlayRecStatus_SizeChanged(object sender, EventArgs e)
    {
      if(!overlayRecStatus.Visible)
      {
        return;
      }

      // Pins the overlay to the right edge, 43 pixels from the top, matching the placement in
      // InitializeComponent.
      pl.Move(overlayRecStatus, Width - overlayRecStatus.Width, 43);
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
      // Applies the checkbox state that the constructor set before CheckedChanged had a handler.
      treeColCrawProg.Visible = this.ShowProgressiveAsDefault;
    }

    public bool ShowProgressiveAsDefault
    {
      get
      {
        // An indeterminate (null) checkbox state counts as false.
        return chkShowProgressive.Checked.HasValue ? chkShowProgressive.Checked.Value : false;
      }

      set
      {
        chkShowProgressive.Checked = value;
      }
    }

    private void Instance_LanguageChanged(object sender, EventArgs e)
    {
      // Localized strings come from the resources of the SiteTree and Legend types; the URL header
      // is set only when that column exists.
      var resources = new System.ComponentModel.ComponentResourceManager(typeof(SiteTree));

      //contextMenu resources
      miCopyFullUrl.MenuText = resources.GetString("miCopyFullUrl.Text");
      miBrowseUrl.MenuText = resources.GetString("miBrowseUrl.Text");
      miTakeScreenshot.MenuText = resources.GetString("miTakeScreenshot.Text");
      miScreenshotHistory.MenuText = resources.GetString("miScreenshotHistory.Text");
      miGoToReferrer.MenuText = resources.GetString("miGoToReferrer.Text");
      miFindPagesLinkingToURL.MenuText = resources.GetString("miFindPagesLinkingToURL.Text");
      miFindAllLinksToURL.MenuText = resources.GetString("miFindAllLinksToURL.Text");
      miFindAllLinksToFolder.MenuText = resources.GetString("miFindAllLinksToFolder.Text");
      miFindReferrerLink.MenuText = resources.GetString("miFindReferrerLink.Text");

      lblExpandToLevel.Text = resources.GetString("lblExpandToLevel.Text");
      chkShowProgressive.Text = resources.GetString("chkShowProgressive.Text");
      btnExpandAll.Text = resources.GetString("btnExpandAll.Text");
      btnCollapseAll.Text = resources.GetString("btnCollapseAll.Text");

      //treeViewAdv columns
      if(treeColUrl != null)
      {
        treeColUrl.HeaderText = resources.GetString("treeColUrl.Header");
      }
      treeColCrawProg.HeaderText = resources.GetString("treeColCrawProg.Header");
      treeColStatus.HeaderText = resources.GetString("treeColStatus.Header");
      treeColTitle.HeaderText = resources.GetString("treeColTitle.Header");
      treeColDescription.HeaderText = resources.GetString("treeColDescription.Header");
      //legend
      resources = new System.ComponentModel.ComponentResourceManager(typeof(Legend));
      lnkLegend.Text = resources.GetString("linkLegend.Text");
    }

    private void lnkLegend_Click(object sender, System.EventArgs e)
    {
      legend.Visible = !legend.Visible;
    }

    public void EnableProcessEvents()
    {
      processEvents = true;
    }

    /// <summary>
    /// Select crawlNode node
    /// </summary>
    /// <param name="crawlNode">node to select</param>
    public void SelectNodeByPagePath(ICrawlNode crawlNode)
    {
      if(crawlNode == null)
      {
        return;
      }

      // Selecting raises SelectedItemChanged, which calls controller.DoTreeViewSelectionChanged.
      // Any ICrawlNode other than CrawlNode throws InvalidCastException.
      treeViewAdv.SelectedItem = (CrawlNode)crawlNode;
    }

    public void FindPages()
    {
      controller.FindPages();
    }

    public void GetFindPageDialogOutputs(ICollection<CrawledPage> pagesList,
      ref ICollection<CrawledPage> resList, ref SearchPageCriteria searchCriteria)
    {
      using(var form = new FindPageDialogView())
      {
        var ctrl = form.Controller;

        ctrl.InitialList = pagesList;

        // resList and searchCriteria change only when the dialog closes with Ok; otherwise the
        // caller's values stay as they were.
        form.ShowModal(this);
        if(form.DialogResult == DialogResult.Ok)
        {
          resList = ctrl.ResultList;
          searchCriteria = ctrl.SearchCriteria;
        }
      }
    }

    private void SetImage(CrawlNode node)
    {
      int index = SiteTreeController.GetPageImageIndex(node.Page);
      // The controller's index must fall within the twelve loaded icons.
      node.Icon = icons[index];
    }

    private Bitmap GetImage(CrawlNode node)
    {
      int index = SiteTreeController.GetPageImageIndex(node.Page);
      return icons[index];
    }

    private string GetNodeText(CrawledPage page)
    {
      return controller.GetNodeText(page);
    }

    private void btnExpandAll_Click(object sender, EventArgs e)
    {
      // With processEvents false, setting nudLevel.Value below does not run a second ExpandLevel
      // pass. Every node with children and a Level below MaxLevel ends up expanded.
      this.processEvents = false;
      treeViewAdv.SuspendLayout();
      ExpandLevel(0, controller.MaxLevel);
      treeViewAdv.ResumeLayout();
      nudLevel.Value = controller.MaxLevel;
      this.processEvents = true;
    }

    private void btnCollapseAll_Click(object sender, EventArgs e)
    {
      this.processEvents = false;
      treeViewAdv.SuspendLayout();
      // Passing 0 collapses every node that has children, since all levels are at least 0.
      ExpandLevel(0, 0);
      treeViewAdv.ResumeLayout();
      nudLevel.Value = 0;
      this.processEvents = true;
    }

    private void treeViewAdv_SelectedItemChanged(object sender, System.EventArgs e)
    {
      controller.DoTreeViewSelectionChanged();
    }

    /// <summary>
    /// Expand nodes up to the level nudLevel specified. Collapse all nodes greater than this level.
    /// Triggered by nudLevel.ValueChanged
    /// </summary>
    private void nudLevel_ValueChanged(object sender, EventArgs e)
    {
      // Also suppresses the handler while code sets the spinner value, for example in the button
      // handlers and SafeTreeResume.
      if(!processEvents)
      {
        return;
      }

      int expLevel = (int)nudLevel.Value;

      treeViewAdv.SuspendLayout();
      ExpandLevel(0, expLevel);
      treeViewAdv.ResumeLayout();
    }

    /// <summary>
    /// Walks the tree breadth-first from the roots. Nodes whose Level is below expLevel are
    /// expanded, and all other nodes with children are collapsed. Example: expLevel 1 expands the
    /// roots but collapses their children, so pages at level 1 show but their own children do not.
    /// Nodes without children are skipped along with their empty subtrees.
    /// </summary>
    private void ExpandLevel(int level, int expLevel)
    {
      Queue<CrawlNode> queue = new Queue<CrawlNode>();

      foreach(CrawlNode node in this.model)
      {
        queue.Enqueue(node);
      }

      while(queue.Count != 0)
      {
        bool reloadParent = false;

        CrawlNode parent = queue.Dequeue();
        if(parent.Count == 0)
        {
          continue;
        }

        if(parent.Level < expLevel)
        {
          if(!parent.Expanded)
          {
            parent.Expanded = true;
            reloadParent = true;
          }
        }
        else
        {
          if(parent.Expanded)
          {
            parent.Expanded = false;
            reloadParent = true;
          }
        }

        // Reloads only nodes whose expanded state actually changed, keeping the redraw work to
        // those rows.
        if(reloadParent)
        {
          treeViewAdv.ReloadItem(parent, true);
        }
        foreach(CrawlNode child in parent.Children)
        {
          queue.Enqueue(child);
        }
      }
    }

    private void chkShowProgressive_CheckedChanged(object sender, System.EventArgs e)
    {
      if(!processEvents)
      {
        return;
      }

      // Shows or hides the crawl-progressive column; an indeterminate state hides it.
      treeColCrawProg.Visible = chkShowProgressive.Checked.HasValue ? chkShowProgressive.Checked.Value : false;
    }

    private void treeViewAdv_MouseUp(object sender, MouseEventArgs e)
    {
      //check if click is right          
      if(e.Buttons == MouseButtons.Alternate)
      {
        // Only the alternate (right) button is handled; the coordinates go to the controller,
        // which decides on the menu.
        controller.DoRightMenuClick(e.Location.X, e.Location.Y);
      }
    }

    /// <summary>
    /// Hit-tests the point and selects the row under it, so later menu commands act on that node.
    /// Returns null when no cell or no CrawlNode is there.
    /// </summary>
    public CrawledPage GetAndSelectPageNodeAt(float mouseX, float mouseY)
    {
      PointF mousePoint = new PointF(mouseX, mouseY);
      TreeGridCell cell = treeViewAdv.GetCellAt(mousePoint);
      if(cell == null)
      {
        return null;
      }

      CrawlNode node = cell.Item as CrawlNode;
      if(node == null)
      {
        return null;
      }

      treeViewAdv.SelectedItem = node;

      return node.Page;
    }

    /// <summary>
    /// Same hit-test and selection as GetAndSelectPageNodeAt, but returns the node's folder
    /// descriptor.
    /// </summary>
    public FolderDescriptor GetAndSelectFolderNodeAt(float mouseX, float mouseY)
    {
      PointF mousePoint = new PointF(mouseX, mouseY);
      TreeGridCell cell = treeViewAdv.GetCellAt(mousePoint);
      if(cell == null)
      {
        return null;
      }

      CrawlNode node = cell.Item as CrawlNode;
      if(node == null)
      {
        return null;
      }

      treeViewAdv.SelectedItem = node;

      return node.Folder;
    }

    public void ShowContextMenu(float mouseX, float mouseY)
    {
      // The coordinates are not used; the menu is shown for this control.
      contextMenu.Show(this);
    }

    private List<Command> GetPlatformSpecificMenuItemList(List<SiteTreeController.ContextMenuItem> menuItemList)
    {
      List<Command> res = new List<Command>();

      foreach(var item in menuItemList)
      {
        res.Add(GetPlatformSpecificMenuItem(item));
      }

      return res;
    }

    /// <summary>
    /// Maps each controller menu enum to its command; any value without a case throws
    /// NotImplementedException.
    /// </summary>
    private Command GetPlatformSpecificMenuItem(SiteTreeController.ContextMenuItem itemEnum)
    {
      switch(itemEnum)
      {
        case SiteTreeController.ContextMenuItem.GoToReferrerUrl:
          return miGoToReferrer;
        case SiteTreeController.ContextMenuItem.CopyFullUrl:
          return miCopyFullUrl;
        case SiteTreeController.ContextMenuItem.BrowseUrl:
          return miBrowseUrl;
        case SiteTreeController.ContextMenuItem.TakeScreenshot:
          return miTakeScreenshot;
        case SiteTreeController.ContextMenuItem.ScreenshotHistory:
          return miScreenshotHistory;
        case SiteTreeController.ContextMenuItem.FindPagesLinkingToUrl:
          return miFindPagesLinkingToURL;
        case SiteTreeController.ContextMenuItem.FindAllLinksToUrl:
          return miFindAllLinksToURL;
        case SiteTreeController.ContextMenuItem.FindAllLinksToFolder:
          return miFindAllLinksToFolder;
        case SiteTreeController.ContextMenuItem.FindReferrerLinkToTargetUrl:
          return miFindReferrerLink;
        default:
          throw new NotImplementedException(string.Format(System.Globalization.CultureInfo.CurrentCulture,
            "Menu item for SiteTreeController.ContextMenuItem.{0} is not implemented in Eto version",
            itemEnum));
      }
    }

    private Bitmap bmpTakeScreenshot;

    /// <summary>
    /// Sets ContextMenu.Items collection to the mentioned menuItems collection
    /// </summary>
    /// <param name="menuItemList">Source of the operation</param>
    public void SetMenuItemsVisibility(List<SiteTreeController.ContextMenuItem> menuItemList)
    {
      List<Command> menuItems = GetPlatformSpecificMenuItemList(menuItemList);
      SetMenuItemsVisibility(contextMenu, menuItems);
    }

    /// <summary>
    /// Sets ContextMenu.Items collection to the mentioned menuItems collection
    /// </summary>
    /// <param name="contextMenu">Target of the operation</param>
    /// <param name="menuItems">Source of the operation</param>
    public static void SetMenuItemsVisibility(ContextMenu contextMenu, List<Command> menuItems)
    {
      // Replaces the contents entirely. The list order becomes the menu order, and commands not
      // listed are removed until the next call.
      contextMenu.Items.Clear();

      contextMenu.Items.AddRange(menuItems);
    }

    private ContextMenu CreateContextMenu()
    {
      var contextMenu = new ContextMenu
      {
        Items =
        {
          { miGoToReferrer },
          { miCopyFullUrl },
          { miBrowseUrl },
          { miTakeScreenshot },
          { miScreenshotHistory },
          { miFindPagesLinkingToURL },
          { miFindAllLinksToURL },
          { miFindAllLinksToFolder },
          { miFindReferrerLink },
        },
      };
      return contextMenu;
    }

    private void miCopyFullUrl_Click(object sender, EventArgs e)
    {
      controller.DoCopyFullUrl();
    }

    private void miBrowseUrl_Click(object sender, EventArgs e)
    {
      // The native handle is handed to the controller together with the browse request.
      controller.DoBrowseUrl(this.NativeHandle);
    }

    private void miTakeScreenshot_Click(object sender, EventArgs e)
    {
      controller.DoTakeScreenshot();
    }

    private void miScreenshotHistory_Click(object sender, EventArgs e)
    {
      controller.DoScreenshotHistory();
    }

    private void miGoToReferrer_Click(object sender, EventArgs e)
    {
      controller.DoGoToReferrer();
    }

    private void miFindPagesLinkingToURL_Click(object sender, EventArgs e)
    {
      controller.DoFindPagesLinkingToURL();
    }

    private void miFindAllLinksToURL_Click(object sender, EventArgs e)
    {
      controller.DoFindAllLinksToURL();
    }

    private void miFindAllLinksToFolder_Click(object sender, EventArgs e)
    {
      controller.DoFindAllLinksToFolder();
    }

    private void miFindReferrerLink_Click(object sender, EventArgs e)
    {
      controller.DoFindReferrerLink();
    }

    public ICrawlNode GetSelectedNode()
    {
      if(treeViewAdv.SelectedItem == null)
      {
        return null;
      }

      // Returns null when nothing is selected or the selection is not an ICrawlNode.
      return treeViewAdv.SelectedItem as ICrawlNode;
    }

    public void CopyToClipboard(string text)
    {
      var clipboard = new Clipboard();
      clipboard.Text = text;
    }

    public void ShowShotTakerDialog(Uri pageUri)
    {
    }

    private Command miCopyFullUrl;
    private Command miBrowseUrl;
    private Command miTakeScreenshot;
    private Command miScreenshotHistory;
    private Command miGoToReferrer;
    private Command miFindPagesLinkingToURL;
    private Command miFindAllLinksToURL;
    private Command miFindAllLinksToFolder;
    private Command miFindReferrerLink;

    /// <summary>
    /// When false, the spinner and checkbox handlers return without acting.
    /// </summary>
    private bool processEvents;
    private ContextMenu contextMenu;
    private TreeGridItemCollection model;
    private GridColumn treeColUrl;
    private GridColumn treeColCrawProg;
    private GridColumn treeColStatus;
    private GridColumn treeColTitle;
    private GridColumn treeColDescription;
    private List<Bitmap> imageList;
    private Bitmap[] icons;
    /// <summary>
    /// The highest MaxLevel already pushed to the spinner by SafeTreeResume. It is tracked apart
    /// from the local oldMax in AppendCrawledPageInternal.
    /// </summary>
    private int lastMax = 0;

    #endregion properties

    #region GUI
    /// <summary>
    /// Required method for UI construction
    /// </summary>
    private void InitializeComponent()
    {
      this.lblExpandToLevel = new Label { Text = "Expand up to level:" };
      this.nudLevel = new NumericUpDown { Width = 80 };
      this.btnCollapseAll = new Button { Text = "Collapse All", Height = 35 };
      this.btnExpandAll = new Button { Text = "Expand All", Height = 35 };
      this.chkShowProgressive = new CheckBox { Text = "Show Crawl Progressive" };
      this.treeViewAdv = new TreeGridView();
      this.lnkLegend = new LinkButton { Text = "Legend" };
      this.legend = new LegendView { Visible = false };

      this.backgroundLayout = new StackLayout
      {
        HorizontalContentAlignment = HorizontalAlignment.Stretch,

        Items =
        {
          new StackLayout
          {
            Orientation = Orientation.Horizontal,
            Padding = new Padding(0, 0, 0, 2),
            Spacing = 30,
            VerticalContentAlignment = VerticalAlignment.Bottom,
            Items =
            {
              new StackLayout
              {
                Orientation = Orientation.Horizontal,
                Padding = new Padding(0, 5, 0, 0),
                Spacing = 5,
                Items =
                {
                  new StackLayoutItem(btnExpandAll, false),
                  new StackLayoutItem(btnCollapseAll, false),
                },
              },
              new StackLayout
              {
                Orientation = Orientation.Horizontal,
                VerticalContentAlignment = VerticalAlignment.Bottom,
                Spacing = Platform.IsWpf ? 5 : 0,
                Items =
                {
                  new StackLayoutItem(lblExpandToLevel, false),
                  new StackLayoutItem(nudLevel, false),
                },
              },
              new StackLayout
              {
                Items =
                {
                  new StackLayoutItem(chkShowProgressive, false),
                },
              },
            },
          },

          new StackLayoutItem(lnkLegend, false),
          new StackLayoutItem(legend, HorizontalAlignment.Left, false),
          new StackLayoutItem(treeViewAdv, VerticalAlignment.Stretch, true),
        },
      };

      pl = new PixelLayout();
      pl.Add(backgroundLayout, 0, 0);
      pl.Add(overlayRecStatus, 0, 0);

      this.SizeChanged += (sender, e) =>
      {
        if(pl.Width == -1)
        {
          return;
        }

        this.pl.Size = new Size(Width, Height);
        this.backgroundLayout.Size = new Size(Width, Height);
        this.pl.Move(overlayRecStatus, Width - overlayRecStatus.Width, 43);
      };

      this.Content = pl;
    }

    private Label lblExpandToLevel;
    /// <summary>
    /// Its value is the expand-to level used by ExpandLevel, and its maximum follows
    /// controller.MaxLevel.
    /// </summary>
    private NumericUpDown nudLevel;
    private Button btnCollapseAll;
    private Button btnExpandAll;
    private CheckBox chkShowProgressive;
    private TreeGridView treeViewAdv;
    private LinkButton lnkLegend;
    private LegendView legend;
    /// <summary>
    /// Stacks the main layout and the status overlay at the same origin; the size handler in
    /// InitializeComponent resizes both and moves the overlay to the right edge.
    /// </summary>
    private PixelLayout pl;
    private StackLayout backgroundLayout;
    #endregion GUI
  }
}
