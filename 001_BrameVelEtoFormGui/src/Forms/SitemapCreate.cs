/*
 * Shows an Eto.Forms tab where the user picks crawled pages for an XML sitemap export, with
 * SitemapCreateController holding the logic and this view handling layout and events. The
 * controller asks BuildIndexTreeModel to turn each authority's flat page list into a folder tree
 * of TreeCrawlNode items. It then shows that tree with BindTreeToModel and fills the authority and
 * page grids through AuthGridSortableBind and DataGridSortableBind. User actions such as tree
 * selection, checkbox toggles, grid clicks and Export are passed to the controller, which reads
 * results back through GetCheckedPages, GetSitemapOptions and GetCurrentPage. A shared
 * processEvents flag stops these events from being passed on while the view changes selection,
 * check state or expansion itself. Each node's Values array holds its icon at 0, its label text at
 * 1 and its checked flag at 2.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web;
using System.Xml.Serialization;
using Eto.Drawing;
using Eto.Forms;
using BrameVel.BL.XmlSitemaps;
using BrameVel.EtoFormGui.Controls.DataGridViewEx;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Forms;
using System.Linq;
using BrameVel.EtoFormGui.Controls;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Helpers;
using BrameVel.BL;
using BrameVel.EtoFormGui.Helpers;
using BrameVel.WinFormGui.GuiInterfaces;
using Panel = Eto.Forms.Panel;

namespace BrameVel.EtoFormGui.Forms
{
    public class SitemapCreate : TabFormView, ISitemapCreateView, ILocalizedTitle, ICloseView
    {
        /// <summary>
        /// Tree cell made of a checkbox, an icon and a label side by side. Parent must be set
        /// before any cell is created or configured, because both the checkbox handler and
        /// OnConfigureCell use it.
        /// </summary>
        public class ImageCheckTextCell : CustomCell
        {
            public SitemapCreate Parent { get; set; }

            protected override Control OnCreateCell(CellEventArgs args)
            {
                // The order of the three items matters: OnConfigureCell finds the checkbox, image
                // and label by their positions 0, 1 and 2.
                var sl = new StackLayout() { Orientation = Orientation.Horizontal, VerticalContentAlignment = VerticalAlignment.Center, Spacing = 3 };
                var chk = new CheckBox();
                sl.Items.Add(new StackLayoutItem(chk));
                sl.Items.Add(new StackLayoutItem(new ImageView()));
                sl.Items.Add(new StackLayoutItem(new Label()));              
                // event handlers
                chk.CheckedChanged += (sender, e) => 
                {
                    // The change is passed to the form, and the form ignores it while
                    // processEvents is false. This is how OnConfigureCell can set the checkbox
                    // from data without it counting as a user click.
                    Parent.nodeCheckBoxIndex_ValuePushed(sender);              
                };
                return sl;
            }

            protected override void OnConfigureCell(CellEventArgs args, Control control)
            {                
                base.OnConfigureCell(args, control);


                // An empty row has no item to show, so the cell controls are left unchanged.
                if (args.Item == null)
                    return;

                var item = args.Item as SitemapCreate.TreeCrawlNode;
                var checkbox = (control as StackLayout).Items[0].Control as CheckBox;
                // image
                var iv = (control as StackLayout).Items[1].Control as ImageView;
                var label = (control as StackLayout).Items[2].Control as Label;
                // Values[0] is the bitmap that BuildIndexTreeModel stored through GetImage.
                iv.Image = item.Values[0] as Bitmap;

                // The text colour comes from the page's status. Transparent means there is no
                // special colour, so the label keeps whatever colour it already has.
                Color c1 = EtoColorConverter.ToEtoColor(StatusCodeGuiHelper.GetTextColor(item.Page));
                if (c1 != Colors.Transparent)
                    label.TextColor = c1;

                label.TextBinding.BindDataContext<TreeCrawlNode>(m => m.Values[1].ToString());
                // Setting Checked raises CheckedChanged. Event handling is turned off while the
                // stored state is copied into the checkbox, and then the earlier flag value is put
                // back rather than forced to true.
                var pp = Parent.processEvents;
                Parent.processEvents = false;
                checkbox.Checked = item.Values[2] as bool?;
                Parent.processEvents = pp;
                // The node keeps the checkbox that is showing it, so SetDescendandsCheck can
                // update visible descendants directly.
                item.CheckBox = checkbox;
            }
        }

        /// <summary>
        /// A CrawlNode that also remembers the checkbox last configured to show it. This stays null
        /// until the node's cell has been drawn.
        /// </summary>
        public class TreeCrawlNode : CrawlNode
        {              
            public TreeCrawlNode(CrawledPage  page, string auth = null) 
                :base (page, auth)
            {              
            }

            public CheckBox CheckBox { get; set; }
        }

        SitemapCreateController controller;

        private TextProgressBarView pbLoad;
        private GridColumnEx colAuthAuthority;
        private GridColumnEx colAuthPages;
        private GridColumnEx colAuthority;
        private GridColumnEx colPath;
        private GridColumnEx colCanonical;
        private GridColumnEx colDepth;
        private GridColumnEx colCrawlingProgressive;
        private GridColumnEx colCompletionReason;
        ContextMenu contextMenu;
        private List<Bitmap> imageList;
        /// <summary>
        /// Array copy of imageList, indexed by the value that SiteTreeController.GetPageImageIndex
        /// returns.
        /// </summary>
        Bitmap[] icons;
        /// <summary>
        /// Ensures controller.Load runs only on the first OnLoad.
        /// </summary>
        bool loaded = false;
        /// <summary>
        /// When false, the selection, checkbox and grid-click handlers return without calling the
        /// controller. It starts false, and the view resets it to true after each of its own
        /// internal changes.
        /// </summary>
        private bool processEvents;
        private SessionHeadDescriptorView sessionHeadDescriptor;
        private MenuItem miCheckAllDescendants;
        private MenuItem miUnCheckAllDescendants;
        private Panel pnlButtonsIndex;
        private Button btnCollapseAllIndex;
        private Button btnExpandAllIndex;
        private TreeGridView treeViewAdvIndex;
        private DataGridViewExView dataGrid;
        private DataGridViewExView authGrid;
        private Button btnExport;
        private Label lblSelectedPages;
        private TextBox txtSelectedPages;
        private XmlSitemapExportOptionsUIView sitemapOptionsUI;

        /// <summary>
        /// Public access to the same flag the event handlers check.
        /// </summary>
        public bool ProcessEvents
        {
            get { return processEvents; }
            set { processEvents = value; }
        }

        public SitemapCreate()
        {
            // Must run first, because it creates every control that the rest of the constructor
            // configures.
            InitializeComponent();
            controller = new SitemapCreateController(this);
            this.Controller = controller;
            contextMenu = new ContextMenu();
            this.AutoHideRightPanes = true;
            sitemapOptionsUI.ShowSkipNon200Option(false);
            sitemapOptionsUI.ShowSkipNoIndexOption(false);
            // The tree has one header-less column. It is editable so the checkbox inside the
            // custom cell can be toggled.
            treeViewAdvIndex.Columns.Add(new GridColumn
                { DataCell = new ImageCheckTextCell() { Parent = this }, AutoSize = true, Resizable = false, Editable = true });
            treeViewAdvIndex.SelectedItemChanged += treeViewAdvIndex_SelectedItemChanged;
            if (Platform.IsWpf)
            {
                treeViewAdvIndex.RowHeight = 19;
            }
            treeViewAdvIndex.Width = 535;
            treeViewAdvIndex.Height = 200;
            // Page grid columns are bound to CrawledPage properties. The Authority column is added
            // hidden (isVisible: false).
            dataGrid.AddPickColumn<CrawledPage>(this.colAuthority = new GridColumnEx() { Name = "colAuthority", AutoSize = false, DataCell = new TextBoxCell()
            {
                Binding = Binding.Property((CrawledPage r) => r.Authority), TextAlignment = TextAlignment.Center}, Editable = false, Sortable = true, Width = 200}, 
                typeof(BrameVel.WinFormGui.Forms.SitemapCreate), getter: x => x.Authority, type: typeof(string), isVisible: false);
            dataGrid.AddPickColumn<CrawledPage>(this.colPath = new GridColumnEx() { Name = "colPath", AutoSize = false, 
                DataCell = new TextBoxCell() {Binding = Binding.Property((CrawledPage r) => r.PathDecoded), TextAlignment = TextAlignment.Left}, Editable = false, Sortable = true, Width = 250},
                typeof(BrameVel.WinFormGui.Forms.SitemapCreate), getter: x => x.PathDecoded, type: typeof(string), alignment: TextAlignment.Left);
            dataGrid.AddPickColumn<CrawledPage>(this.colCanonical = new GridColumnEx() { Name = "colCanonical", AutoSize = false,
                DataCell = new TextBoxCell() {Binding = Binding.Property((CrawledPage r) => r.CanonicalPathDecoded), TextAlignment = TextAlignment.Left}, Editable = false, Sortable = true, Width = 150}, 
                typeof(BrameVel.WinFormGui.Forms.SitemapCreate), getter: x => x.CanonicalPathDecoded, type: typeof(string), alignment: TextAlignment.Left);
            // Depth and progressive are declared with type int, but their cells convert the value
            // to a string for display.
            dataGrid.AddPickColumn<CrawledPage>(this.colDepth = new GridColumnEx() { Name = "colDepth", AutoSize = false, 
                DataCell = new TextBoxCell() {Binding = Binding.Property((CrawledPage r) => r.CrawlingDepth).Convert(s => s.ToString(), null), TextAlignment = TextAlignment.Center}, Editable = false, Sortable = true, Width = 60}, 
                typeof(BrameVel.WinFormGui.Forms.SitemapCreate), getter: x => x.CrawlingDepth, type: typeof(int), alignment: TextAlignment.Center);
            dataGrid.AddPickColumn<CrawledPage>(this.colCrawlingProgressive = new GridColumnEx() { Name = "colCrawlingProgressive", AutoSize = false,
                DataCell = new TextBoxCell() {Binding = Binding.Property((CrawledPage r) => r.CrawlingProgressive).Convert(s => s.ToString(), null), TextAlignment = TextAlignment.Center}, Editable = false, Sortable = true, Width = 60}, 
                typeof(BrameVel.WinFormGui.Forms.SitemapCreate), getter: x => x.CrawlingProgressive, type: typeof(int), alignment: TextAlignment.Center);
            dataGrid.MandatoryColumns = new List<object> { colPath};         
            // The authority grid shows one ModelAndDic row per authority, with its page count.
            authGrid.AddPickColumn<SitemapCreateController.ModelAndDic>(this.colAuthAuthority = new GridColumnEx() { Name = "colAuthAuthority", AutoSize = false, DataCell = new TextBoxCell()
            {
                Binding = Binding.Property((SitemapCreateController.ModelAndDic r) => r.Authority), TextAlignment = TextAlignment.Center}, Editable = false, Sortable = true, Width = 200}, 
                typeof(BrameVel.WinFormGui.Forms.SitemapCreate), getter: x => x.Authority, type: typeof(string), isVisible: true);
            authGrid.AddPickColumn<SitemapCreateController.ModelAndDic>(this.colAuthPages = new GridColumnEx() { Name = "colAuthPages", AutoSize = false,
                DataCell = new TextBoxCell() {Binding = Binding.Property((SitemapCreateController.ModelAndDic r) => r.Pages).Convert(s => s.ToString(), null), TextAlignment = TextAlignment.Center}, Editable = false, Sortable = true, Width = 60},
                typeof(BrameVel.WinFormGui.Forms.SitemapCreate), getter: x => x.Pages, type: typeof(int), alignment: TextAlignment.Center);
            authGrid.MandatoryColumns = new List<object>();
            authGrid.MouseDown += authGrid_MouseDown;
            dataGrid.CellClick += dataGrid_CellClick;
            authGrid.RightMouseButtonClicked += authGrid_RightMouseButtonClicked;
            dataGrid.RightMouseButtonClicked += dataGrid_RightMouseButtonClicked;
            btnCollapseAllIndex.Click += btnCollapseAllIndex_Click;
            btnExpandAllIndex.Click += btnExpandAllIndex_Click;
            btnExport.Click += btnExport_Click;
            imageList = new List<Bitmap>();
            // The trailing index comments give each icon's position.
            // SiteTreeController.GetPageImageIndex results are used as positions in this list, so
            // the order must not change.
            imageList.Add(Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Folder.png"));                        //0
            imageList.Add(Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Web_HTML.png"));                      //1
            imageList.Add(Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Annotate_Complete.png"));             //2
            imageList.Add(Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Annotate_Default.png"));              //3
            imageList.Add(Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Annotate_Error.png"));                //4
            imageList.Add(Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Annotate_Warning.png"));              //5
            imageList.Add(Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Likely_unavail.png"));                //6                
            imageList.Add(Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Robby.png"));                         //7                
            imageList.Add(Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_XmlFile.png"));                       //8
            imageList.Add(Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_non-crawled.png"));                   //9
            imageList.Add(Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_teapot.png"));                        //10

            icons = new Bitmap[imageList.Count];
            for (int w = 0; w < imageList.Count; w++)
                icons[w] = imageList[w];
            // Calls the language handler directly so the button and label texts are set when the
            // form is built.
            Instance_LanguageChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Builds three rows: a top row with the session header, the authority grid, the expand and
        /// collapse buttons and the sitemap options; a stretching middle row with the tree and the
        /// page grid; and a bottom row with the Export button and the selected-pages readout.
        /// </summary>
        private void InitializeComponent()
        {
            var layout = new TableLayout { Spacing = new Size(6, 6) };

            var topRow = new TableRow();
            var leftStack = new StackLayout { Spacing = 6, HorizontalContentAlignment = HorizontalAlignment.Stretch, VerticalContentAlignment = VerticalAlignment.Center };
            leftStack.Items.Add(new StackLayoutItem(sessionHeadDescriptor = new SessionHeadDescriptorView(), false));
            var authStack = new StackLayout { Orientation = Orientation.Horizontal, VerticalContentAlignment = VerticalAlignment.Bottom, Spacing = 6 };
            authStack.Items.Add(new StackLayoutItem(authGrid = new DataGridViewExView(), VerticalAlignment.Stretch, true));
            authStack.Items.Add(new StackLayoutItem(btnExpandAllIndex = new Button { Size = new Size(104, 34) }, false));
            authStack.Items.Add(new StackLayoutItem(btnCollapseAllIndex = new Button { Size = new Size(104, 34) }, false));
            leftStack.Items.Add(new StackLayoutItem(authStack, true));
            topRow.Cells.Add(leftStack);
            topRow.Cells.Add(TableLayout.AutoSized(sitemapOptionsUI = new XmlSitemapExportOptionsUIView()));
            layout.Rows.Add(topRow);

            var gridRow = new TableRow { ScaleHeight = true };
            gridRow.Cells.Add(new TableCell(treeViewAdvIndex = new TreeGridView { ShowHeader = false }, false));
            gridRow.Cells.Add(new TableCell(dataGrid = new DataGridViewExView(), false));
            layout.Rows.Add(gridRow);

            var bottomStack = new StackLayout { Orientation = Orientation.Horizontal, VerticalContentAlignment = VerticalAlignment.Center, Spacing = 6 };
            bottomStack.Items.Add(new StackLayoutItem(btnExport = new Button
            {
                Size = new Size(264, 30),
                BackgroundColor = Color.FromRgb(0x99FB99),
                Font = SystemFonts.Bold()
            }, false));
            bottomStack.Items.Add(null);
            bottomStack.Items.Add(new StackLayoutItem(lblSelectedPages = new Label { TextAlignment = TextAlignment.Right }, false));
            bottomStack.Items.Add(new StackLayoutItem(txtSelectedPages = new TextBox { ReadOnly = true, BackgroundColor = SystemColors.Control }, false));
            layout.Rows.Add(new TableRow(new TableCell(bottomStack, false)));

            backgroundLayout = layout;
            SetContent(backgroundLayout);
        }

        /// <summary>
        /// Both grids share one context menu, so it is cleared and rebuilt from the grid's own
        /// items on every right click. A null item becomes a separator.
        /// </summary>
        private void authGrid_RightMouseButtonClicked(object sender, EventArgs e)
        {
            contextMenu.Items.Clear();
            foreach (MenuItem mi in authGrid.GetContextMenuItems())
            {
                if (mi == null)
                    contextMenu.Items.AddSeparator();
                else
                    contextMenu.Items.Add(mi);
            }
            contextMenu.Show(this);
        }

        private void dataGrid_RightMouseButtonClicked(object sender, EventArgs e)
        {
            contextMenu.Items.Clear();
            foreach (MenuItem mi in dataGrid.GetContextMenuItems())
            {
                if (mi == null)
                    contextMenu.Items.AddSeparator();
                else
                    contextMenu.Items.Add(mi);
            }
            contextMenu.Show(this);
        }

        /// <summary>
        /// Only user-driven selection reaches the controller. SelectNodeByPagePath turns
        /// processEvents off while it selects a node itself.
        /// </summary>
        void treeViewAdvIndex_SelectedItemChanged(object sender, EventArgs e)
        {
            if (!processEvents)
                return;
            controller.treeViewAdv_SelectionChanged();
        }

        /// <summary>
        /// Stores the clicked checkbox's state on its node, copies it to every descendant, then
        /// notifies the controller once. Event handling is off during the copy, so the descendant
        /// checkboxes changing do not call back into this method.
        /// </summary>
        public void nodeCheckBoxIndex_ValuePushed(object sender)
        {          
            if (!processEvents)
                return;
            // The change is applied to the node whose cell raised the event, taken from the
            // checkbox's data context; it does nothing if that is not a TreeCrawlNode.
            var node = (sender as CheckBox)?.DataContext as TreeCrawlNode;
            if (node == null)
                return;
            processEvents = false;
            treeViewAdvIndex.SuspendLayout();
            // An indeterminate (null) checkbox state is stored as false, so Values[2] always holds
            // a bool.
            node.Values[2] = (sender as CheckBox).Checked.HasValue ? (sender as CheckBox).Checked.Value : false;

            var checkState = (bool)node.Values[2];
            if(node.Children!=null && node.Children.Count!=0)
                SetDescendandsCheck(node, checkState);

            treeViewAdvIndex.ResumeLayout();
            processEvents = true;
            controller.OnCheckedPagesChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Walks the subtree depth first with an explicit stack instead of recursion. The start
        /// node is skipped because the caller has already set it. For a parent with children A and
        /// B, where A has child C, the pops are parent, B, A, C.
        /// </summary>
        private void SetDescendandsCheck(TreeCrawlNode pNode, bool checkState)
        {
            if (pNode == null)
                return;
            if (pNode.Children == null || pNode.Children.Count == 0)
                return;
            Stack<TreeCrawlNode> stack = new Stack<TreeCrawlNode>();
            stack.Push(pNode);
            do
            {
                TreeCrawlNode node = stack.Pop();
                if (node != pNode)
                {
                    (node.Values[2]) = checkState;
                    // A node whose cell has never been drawn has no checkbox. Only its stored
                    // value changes, and OnConfigureCell picks that value up when the row appears.
                    if (node.CheckBox != null)
                        node.CheckBox.Checked = checkState;
                }
                if (node.Children != null && node.Children.Count != 0)
                {
                    foreach (TreeCrawlNode nn in node.Children)
                        stack.Push(nn);
                }

            } while (stack.Count != 0);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (loaded)
                return;
            // The controller starts loading data only after the base load has run.
            controller.Load();
            loaded = true;
        }

        void authGrid_MouseDown(object sender, MouseEventArgs e)
        {
            if (!processEvents)
                return;
            // The row under the mouse is worked out from the click position and passed to the
            // controller as the selected authority.
            var currentMouseOverRow = authGrid.GetCellAt(e.Location).RowIndex;
            controller.AuthGridRowEnter(currentMouseOverRow);
        }

        void dataGrid_CellClick(object sender, GridCellMouseEventArgs e)
        {
            if (!processEvents)
                return;
            controller.DataGridCellEnter();
        }

        void btnExpandAllIndex_Click(object sender, EventArgs e)
        {
            // Expanding raises tree events, so forwarding is off and layout is suspended until all
            // nodes are changed.
            processEvents = false;
            treeViewAdvIndex.SuspendLayout();            
            ExpandCollapse(true);
            treeViewAdvIndex.ResumeLayout();
            processEvents = true;
        }

        void btnCollapseAllIndex_Click(object sender, EventArgs e)
        {
            processEvents = false;
            treeViewAdvIndex.SuspendLayout();           
            ExpandCollapse(false);
            treeViewAdvIndex.ResumeLayout();
            processEvents = true;
        }

        private void ExpandCollapse(bool expand)
        {
            // Processes each top-level authority node in turn. A node is reloaded only if
            // something in its subtree actually changed, which avoids redrawing untouched
            // branches.
            foreach (TreeCrawlNode node in treeViewAdvIndex.DataStore as TreeGridItemCollection)
            {
                if (ExpandCollapseSubNodes(node, expand))
                    treeViewAdvIndex.ReloadItem(node);
            }
        }

        /// <summary>
        /// Breadth-first walk that sets Expanded on every node that has children and returns true
        /// if at least one node changed. Leaf nodes are never touched. For example, collapsing an
        /// already collapsed tree returns false.
        /// </summary>
        private bool ExpandCollapseSubNodes(TreeCrawlNode parent, bool expand)
        {
            bool changed = false;
            Queue<TreeCrawlNode> q = new Queue<TreeCrawlNode>();
            q.Enqueue(parent);
            while (q.Count != 0)
            {
                TreeCrawlNode node = q.Dequeue();
                if (node.Count != 0)
                {
                    if (expand && !node.Expanded)
                    {
                        node.Expanded = true;
                        changed = true;
                    }
                    else if (!expand && node.Expanded)
                    {
                        node.Expanded = false;
                        changed = true;
                    }
                    foreach (TreeCrawlNode child in node.Children)
                        q.Enqueue(child);
                }
            }

            return changed;
        }

        void btnExport_Click(object sender, EventArgs e)
        {
            controller.DoExport();
        }
        
        void Instance_LanguageChanged(object sender, EventArgs e)
        {
            // Strings come from the resources of the WinForms SitemapCreate type, keyed by control
            // name plus ".Text", so both GUIs share one set of texts.
            ComponentResourceManager resources = new ComponentResourceManager(typeof(BrameVel.WinFormGui.Forms.SitemapCreate));
            btnCollapseAllIndex.Text = resources.GetString("btnCollapseAllIndex.Text");
            btnExpandAllIndex.Text = resources.GetString("btnExpandAllIndex.Text");
            btnExport.Text = resources.GetString("btnExport.Text");
            lblSelectedPages.Text = resources.GetString("lblSelectedPages.Text");
        }

        /// <summary>
        /// Reading this property has a side effect: the controller first refreshes the specialised
        /// texts, and only then is TabTitle returned.
        /// </summary>
        public string LocalizedTitle
        {
            get
            {
                controller.SetSpecializedLocalText();
                return TabTitle;
            }
        }
        public void CloseForm()
        {
        }

        public void DisposeForm()
        {
            // Checking IsDisposed first means a second call does nothing.
            if(!IsDisposed)
                this.Dispose();
        }

        public bool IsFormDisposed
        {
            get { return IsDisposed; }
        }

        public bool IsSomethingDisposed()
        {
            return false;
        }

        /// <summary>
        /// Binds the authority rows, then selects the first row whose Authority matches startAuth,
        /// ignoring case. With a null startAuth or no match, no row is selected by this method.
        /// </summary>
        public void AuthGridSortableBind(List<SitemapCreateController.ModelAndDic> data, String startAuth)
        {
            authGrid.SortableBind(data, null);
            for (int i = 0; i < authGrid.GetNumRows(); i++)
            {
                var val = authGrid.GetRow<SitemapCreateController.ModelAndDic>(i).Authority;
                if (startAuth != null && String.Compare(val, startAuth, StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    authGrid.SelectRow(i);
                    break;
                }
            }
        }

        public SitemapCreateController.ModelAndDic GetModel(int rowIndex)
        {
            return authGrid.GetRow<SitemapCreateController.ModelAndDic>(rowIndex);
        }

        public XmlSitemapExportOptions GetSitemapOptions()
        {
            return sitemapOptionsUI.GetSitemapOptions();
        }

        /// <summary>
        /// Collects checked pages breadth first from all authority roots. Root and folder nodes
        /// have no Page, so they add nothing, but their children are still visited.
        /// </summary>
        public List<CrawledPage> GetCheckedPages(bool skipNonCanonical)
        {
            List<CrawledPage> pages = new List<CrawledPage>();
            Queue<TreeCrawlNode> q = new Queue<TreeCrawlNode>();
            foreach (TreeCrawlNode node in (TreeGridItemCollection)treeViewAdvIndex.DataStore)
            {
                q.Enqueue(node);
            }
            while (q.Count != 0)
            {
                TreeCrawlNode node = q.Dequeue();
                var page = node.Page;
                if (page != null && (node.Values) != null)
                {
                    // A page is left out if it is unchecked or, when skipNonCanonical is set, if
                    // it has a canonical path that differs from the crawled URL. This continue
                    // also skips queuing that node's children.
                    if (!(bool)(node.Values[2])
                        || (skipNonCanonical && !string.IsNullOrEmpty(page.CanonicalPath) && page.PageHasCanonicalDifferentFromCrawledUrl(false)))
                        continue;
                    pages.Add(page);
                }
                if (node.Count != 0)
                {
                    foreach (TreeCrawlNode csi in node.Children)
                        q.Enqueue(csi);
                }
            }
            return pages;
        }

        public void DataGridSortableBind(List<CrawledPage> pages)
        {
            dataGrid.SortableBind(pages, null);
        }

        public void SetSelectedPagesText(string text)
        {
            txtSelectedPages.Text = text;
        }

        public CrawledPage GetCurrentPage()
        {
            if (dataGrid.SelectedItem == null)
                return null;
            return dataGrid.SelectedItem as CrawledPage;
        }

        /// <summary>
        /// Selects the tree row for the given node with forwarding off, so the controller's
        /// selection handler is not called again. It then scrolls to the row index read back from
        /// SelectedRows.
        /// </summary>
        public void SelectNodeByPagePath(ICrawlNode obj)
        {
            var tt = obj as TreeCrawlNode;
            if (tt == null)
                return;

            processEvents = false;
            treeViewAdvIndex.SelectedItem = tt;            
            var rowIndex = treeViewAdvIndex.SelectedRows.ElementAt<int>(0);
            treeViewAdvIndex.SelectRow(rowIndex);
            processEvents = true;
            treeViewAdvIndex.ScrollToRow(rowIndex);
        }

        public void BindTreeToModel(Object model)
        {
            treeViewAdvIndex.SuspendLayout();
            // The model must be the TreeGridItemCollection that BuildIndexTreeModel placed in
            // ModelAndDic.Model. Any other type makes the cast throw.
            treeViewAdvIndex.DataStore = (ITreeGridStore<ITreeGridItem>)(TreeGridItemCollection)model;
            treeViewAdvIndex.ResumeLayout();
        }

        private Bitmap GetImage(TreeCrawlNode node)
        {
            // The returned index must fall inside icons, which has one entry per bitmap loaded in
            // the constructor.
            int key = SiteTreeController.GetPageImageIndex(node.Page);
            return icons[key];
        }

        // this is a specialized function that both builds the tree and create a temporary 
        // dictionary with the pair key - model
        public SitemapCreateController.ModelAndDic BuildIndexTreeModel(String auth, List<CrawledPage> pagesList)
        {
            // tempRoot holds one top-level node per authority root. nodeDicIndex is returned to
            // the caller and maps root and page keys to nodes. temDic stays local and maps root
            // and folder keys to nodes, so later pages can reuse folders that already exist.
            TreeGridItemCollection tempRoot = new TreeGridItemCollection();
            var nodeDicIndex = new Dictionary<string, ICrawlNode>(StringComparer.InvariantCulture);
            var res = new SitemapCreateController.ModelAndDic { Authority = auth, Model = tempRoot, DicIndex = nodeDicIndex };

            var temDic = new Dictionary<string, TreeCrawlNode>(StringComparer.InvariantCulture);
            char[] charsSeparators = new char[] { '/' };          
            foreach (CrawledPage page in pagesList)
            {
                // dupes here means: duplicated links because there can be different links pointing to the same physical page
                // eg: /something/page.html, /something/page.html?param=value, etc). 
                //Inside the tree, the result of having multiple pages targeting the same add equally to the website structure, but they 
                // cannot leave two nodes with the same label
                var key = SiteTreeController.GetPageKey(page);
                // A page whose key already exists adds to controller.Dupes and gets no node.
                if (nodeDicIndex.ContainsKey(key))
                {
                    ++controller.Dupes;
                    continue;
                }
                // Authority root nodes have no page, start expanded and checked, and are keyed by
                // UriLeftPart in both dictionaries.
                var root = page.UriLeftPart;
                TreeCrawlNode node;
                if (!nodeDicIndex.ContainsKey(root))
                {
                    node = new TreeCrawlNode(null, root)
                        {
                            Expanded = true
                        };
                    node.Values = new object[] { GetImage(node), root, true };
                    tempRoot.Add(node);
                    nodeDicIndex[root] = node;
                    temDic[root] = node;
                }
                else
                    node = (TreeCrawlNode)nodeDicIndex[root];
                var path = page.Path;
                // Example: Path "/docs/a b.html?x=1" becomes pagePath "docs/a b.html?x=1". Then
                // queryIndex is found, endingPath is "?x=1" and pagePath becomes "docs/a b.html".
                // The query is removed before splitting, so a '/' inside it cannot add tree
                // levels.
                string pagePath = (path.Length > 0 && path[0] == '/') ? path.Substring(1) : path;
                int queryIndex = pagePath.IndexOf('?');
                var endingPath = String.Empty;
                if (queryIndex != -1)
                {
                    endingPath = pagePath.Substring(queryIndex);
                    pagePath = pagePath.Substring(0, queryIndex);
                }
                // Empty segments are kept. Path "/" gives one empty part and currentPath "/",
                // which matches the path, so the site root page becomes a leaf. Path "/docs/"
                // gives parts "docs" and "".
                var parts = pagePath.Split(charsSeparators, StringSplitOptions.None);
                int pathParts = parts.Length;
                var currentPath = String.Empty;
                string parentKey = String.Empty;
                for (int pathIndex = 0; pathIndex < pathParts; pathIndex++)
                {
                    parentKey = currentPath;
                    string partName = parts[pathIndex];
                    // The query string is put back on the last segment only, so the leaf's rebuilt
                    // path can equal the original path again.
                    if (queryIndex != -1 && pathIndex == pathParts - 1)
                        partName += endingPath;
                    currentPath = currentPath + '/' + partName;
                    var key2 = root + currentPath;
                    // The last segment always gets a new node. An earlier segment gets one only if
                    // no folder with that key exists yet under this root.
                    if (pathIndex >= pathParts - 1 || !temDic.ContainsKey(key2))
                    {
                        // A node carries the page only when the rebuilt path equals page.Path
                        // exactly. Because currentPath always starts with '/', a path without a
                        // leading slash produces a page-less node stored as a folder.
                        var leaf = (currentPath == path) ? page : null;
                        var newNode = new TreeCrawlNode(leaf, currentPath);
                        string text;
                        if (leaf != null)
                        {
                            newNode.Tag = page;
                            text = page.PathDecoded;
                            // Page nodes are registered in the returned index under root plus
                            // their path, and are not added to temDic.
                            nodeDicIndex[key2] = newNode;
                        }
                        else
                        {
                            // Folder labels are the URL-decoded path so far, for example
                            // "/my%20docs" is shown as "/my docs".
                            text = HttpUtility.UrlDecode(currentPath);
                            temDic[key2] = newNode;
                        }
                        newNode.Values = new object[] { GetImage(newNode), text, true };
                        TreeCrawlNode par;
                        // The first segment has an empty parentKey and hangs under the authority
                        // node. For "/docs/a.html", "docs" goes under the root and "a.html" goes
                        // under the folder keyed root + "/docs".
                        if (!String.IsNullOrEmpty(parentKey) && temDic.TryGetValue(root + parentKey, out par))
                            par.Children.Add(newNode);
                        else
                            node.Children.Add(newNode);
                    }
                }
                // MaxLevel counts the path segments plus one for the authority level. For example,
                // "/docs/a.html" gives 2 parts and level 3.
                if (pathParts + 1 > controller.MaxLevel)
                    controller.MaxLevel = pathParts + 1;
            }
            // Pages is the list size minus the duplicate count held on the controller.
            res.Pages = pagesList.Count - controller.Dupes;
            return res;
        }


        /// <summary>
        /// Selects and scrolls to the first grid row whose Url equals the page's Url. It returns
        /// early for a null page, an empty grid, or a page that is already selected. Forwarding is
        /// off while the row is selected.
        /// </summary>
        public void SelectPageOnGrid(CrawledPage page)
        {
            if (page == null)
                return;
            if (dataGrid.DataStore.Count() == 0)
                return;
            if (dataGrid.SelectedItem != null && dataGrid.SelectedItem as CrawledPage == page)
                return;
            var len = dataGrid.DataStore.Count();
            for (int i = 0; i < len; i++)
            {
                var p = dataGrid.GetRow<CrawledPage>(i);
                if (p.Url == page.Url)
                {
                    processEvents = false;
                    dataGrid.SelectRow(i);
                    dataGrid.ScrollToRow(i);
                    processEvents = true;
                    return;
                }
                else if (p == page) // only in sitemaps we can have the same pages multiple times (one in each authority)
                {
                    processEvents = false;
                    dataGrid.SelectRow(i);
                    processEvents = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Returns null when nothing is selected or when the selection is an authority root or
        /// folder node, since those have no Page.
        /// </summary>
        public CrawledPage GetSelectedPageOnTree()
        {
            if (treeViewAdvIndex.SelectedItem == null)
                return null;
            var node = treeViewAdvIndex.SelectedItem as TreeCrawlNode;
            if (node == null)
                return null;
            return node.Page;
        }

        public ISessionHeadDescriptorView GetSessionHeadDescriptorView()
        {
            return sessionHeadDescriptor;
        }

        public IXmlSitemapExportOptionsUIView GetXmlSitemapExportOptionsUIView()
        {
            return sitemapOptionsUI;
        }

        public object GetFormAsObject()
        {
            return this;
        }
        public ICommonUIHelper GetUIHelper()
        {
            // Returns the shared CommonUIHelper instance rather than a helper made for this form.
            return CommonUIHelper.Instance;
        }
        public override bool ShouldIBeActivated(object parameter)
        {
            // Whether this tab should activate for a given parameter is decided entirely by the
            // controller.
            return controller.ShouldIBeActivated(parameter);
        }
    }
}
