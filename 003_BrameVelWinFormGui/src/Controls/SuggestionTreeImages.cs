/*
 * Shows image descriptors grouped by a text key as a multi-column tree next to a pie chart
 * breakdown, with a load progress bar centred over both. The control is the view half of a
 * controller created in the constructor. The controller keeps the dictionary, total and
 * label/empty-text functions, and BuildModel passes them to a model builder that fills a fresh
 * TreeModel and reports progress through PercentageChanged. Tree changes go through SafeGui
 * suspend/bind/resume helpers, and UI work from callbacks is posted to the SynchronizationContext
 * captured at construction. Selection, right-clicks and menu clicks are forwarded to the
 * controller, which calls back through ISuggestionTreeImagesView to select nodes and choose menu
 * items.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Aga.Controls.Tree;
using Aga.Controls.Tree.NodeControls;
using HtmlAgilityPack;
using NHibernate.Hql.Ast.ANTLR;
using BrameVel.BL;
using BrameVel.BL.Breakdown;
using BrameVel.BL.Descriptors;
using BrameVel.Spider.DB.Entities;
using BrameVel.Spider.Events;
using BrameVel.Spider.Folder;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.Helpers;

namespace BrameVel.WinFormGui.Controls
{
    /// <summary>
    /// Implements both view interfaces; IView.Controller and
    /// ISuggestionTreeImagesView.ItsController both return the same controller instance.
    /// </summary>
    public class SuggestionTreeImages : UserControl, ISuggestionTreeImagesView, IView
    {
        /// <summary>
        /// Created once in the constructor with this view, exposed through both interfaces, and
        /// disposed in Dispose.
        /// </summary>
        readonly SuggestionTreeImagesController controller;

        /// <summary>
        /// Replaced by BuildModel and CreateNewModel; only BuildModel binds it to the tree and
        /// hands it to the builder.
        /// </summary>
        TreeModel model;
        SuggestionTreeImagesModelBuilder builder;
        /// <summary>
        /// Captured on the constructing thread; if that thread has none, a plain
        /// SynchronizationContext is used, whose Post runs callbacks on the thread pool rather than
        /// the UI thread.
        /// </summary>
        SynchronizationContext synchronizationContext;
        /// <summary>
        /// Forwarded to builder.Start on every BuildModel; stays null until SetSubColValueFunc is
        /// called.
        /// </summary>
        Func<ImgDescriptor, string> subColTextFunc = null;
        Func<string> grpLabelTextFunc = null;

        /// <summary>
        /// First root node, selected and expanded by SafeExpandFirst; once set, SafeExpandFirst
        /// does nothing further.
        /// </summary>
        TreeNodeAdv first;

        private IContainer components;
        private TreeViewAdv treeViewAdv;
        private NodeTextBox nodeTextBoxText;
        private TreeColumn treeColName;
        private NodeStateIcon nodeStateIcon;
        private ContextMenuStrip contextMenuStrip;
        private ToolTip toolTip;
        private TextProgressBar pbLoad;
        private TreeColumn treeColPageUrl;
        private TreeColumn treeColImageUrl;
        private TreeColumn treeColAltText;
        private TreeColumn treeColTitle;
        private NodeTextBox nodeTextBoxPageUrl;
        private NodeTextBox nodeTextBoxImageUrl;
        private NodeTextBox nodeTextBoxAltText;
        private NodeTextBox nodeTextTitle;
        private ToolStripMenuItem miCopyPageURL;
        private ToolStripMenuItem miBrowsePageURL;
        private ToolStripMenuItem miCopyImageURL;
        private ToolStripMenuItem miBrowseImageURL;
        private ToolStripMenuItem miShowInCode;
        private ToolStripMenuItem miShowInDOM;
        private ToolStrip toolStrip;
        private ToolStripLabel tsLblGroups;
        private ToolStripTextBox tsTxtGroups;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripLabel tsLblItemsFound;
        private ToolStripTextBox tsTxtItemsFound;
        private SplitContainer splitContainer;
        private BreakDownPieGraphStringImages pieChart;
        private TreeColumn treeColWidth;
        private TreeColumn treeColHeight;
        private NodeIntegerTextBox nodeIntegerTextWidth;
        private NodeIntegerTextBox nodeIntegerTextHeight;

        /// <summary>
        /// The six Show* flags are read by SetAllColumnsVisibility to hide columns and by
        /// BuildModel to decide whether the tree uses columns at all.
        /// </summary>
        public bool ShowPageUrl { get; set; }

        public bool ShowImageUrl { get; set; }

        public bool ShowAltText { get; set; }

        public bool ShowTitle { get; set; }

        public bool ShowWidth { get; set; }

        public bool ShowHeight { get; set; }

        /// <summary>
        /// The controller is created before InitializeComponent, so it exists before any
        /// designer-wired handler can fire.
        /// </summary>
        public SuggestionTreeImages()
        {
            this.controller = new SuggestionTreeImagesController(this);
            this.synchronizationContext = SynchronizationContext.Current;
            if (synchronizationContext == null)
                synchronizationContext = new SynchronizationContext();
            InitializeComponent();
            // Set after InitializeComponent, so it overrides the designer value of 0.
            this.pieChart.MinDistanceFromBorder = 50;
            this.builder = new SuggestionTreeImagesModelBuilder();
            this.builder.PercentageChanged += new EventHandler<ProgressionEventArgs>(builder_PercentageChanged);

            // Hooked here rather than in the designer code; styles dummy nodes as they are drawn.
            nodeTextBoxText.DrawText +=new EventHandler<DrawEventArgs>(nodeTextBoxText_DrawText);
        }


        /// <summary>
        /// Dummy nodes are drawn in italics; they are also greyed, except when selected, where the
        /// selection text colour is kept for contrast.
        /// </summary>
        private void nodeTextBoxText_DrawText(object sender, DrawEventArgs e)
        {
            if (e.Node == null)
                return;
            var nodeTag = e.Node.Tag as SuggNodeImage;
            if (nodeTag == null)
                return;
            if (nodeTag.IsDummy)
            {
                e.Font = new Font(e.Font, FontStyle.Italic);
                if (e.Node.IsSelected)
                    return;
                e.TextColor = Color.Gray;
            }
        }


        public bool UseValues
        {
            get { return pieChart.UseValues; }
            set { pieChart.UseValues = value; }
        }

        /// <summary>
        /// The label function is also copied to the controller, and BuildModel passes it from there
        /// to the builder. Call this before BuildModel for the labels to apply.
        /// </summary>
        public void SetPieChartParameters(PieChartParameters<string, ImgDescriptor> pieChartParams)
        {
            this.pieChart.SetParameters(pieChartParams);
            this.controller.LabelFunc = pieChartParams.LabelFunc;
        }

        public void SetPieChartLegendVisibility(bool visible)
        {
            this.pieChart.ShowLegend = visible;
        }

        public void SetEmptyTextFuncText(Func<string> emptyTextFunc)
        {
            this.controller.EmptyTextFunc = emptyTextFunc;
        }

        public void SetSubColValueFunc(Func<ImgDescriptor, string> subColTextFunc)
        {
            this.subColTextFunc = subColTextFunc; 
        }

        /// <summary>
        /// Updates the toolbar label at once when a function is given; a null function leaves the
        /// current label text.
        /// </summary>
        public void SetGroupLabelTextFunc(Func<string> grpLabelTextFunc)
        {
            this.grpLabelTextFunc = grpLabelTextFunc;
            if (this.grpLabelTextFunc != null)
                SafeGui.SetToolStripItemText(this, tsLblGroups, grpLabelTextFunc());
        }


        public void GraphPieChart()
        {
            if (pieChart != null)
                pieChart.GraphBreakDown();
        }

        public void SetDistributionBreakdown(DistributionBreakdown<string, ImgDescriptor> breakDown)
        {
            if (pieChart != null)
                pieChart.SetDistributionBreakdown(breakDown);
        }

        /// <summary>
        /// Hiding is one-way: the column and its node control are detached from the tree and
        /// ParentColumn is cleared, so a later call for the same control no longer finds its
        /// column.
        /// </summary>
        static void SetColumnVisibility(bool showIt, NodeControl nodeControl)
        {
            TreeColumn column = nodeControl.ParentColumn;
            TreeViewAdv treeView = nodeControl.Parent;
            column.IsVisible = showIt;
            if (!showIt)
            {
                nodeControl.ParentColumn = null;
                treeView.Columns.Remove(column);
                treeView.NodeControls.Remove(nodeControl);
            }

        }


        /// <summary>
        /// The dictionary maps a group key to its images; preComputedTotal is kept by the
        /// controller and passed to the builder as the overall count.
        /// </summary>
        public void SetDictionary(Dictionary<string, List<ImgDescriptor>> dic, int preComputedTotal)
        {
            controller.SetDictionary(dic, preComputedTotal);
        }


        /// <summary>
        /// Reading Handle creates the native window if it does not exist yet; the value itself is
        /// discarded.
        /// </summary>
        public void DoCreateHandle()
        {
            IntPtr h = IntPtr.Zero;
            if (!this.IsHandleCreated)
            {
                h = this.Handle;
            }
        }

        public void SetTxtGroupsText(string text)
        {
            SafeGui.SetToolStripItemText(this, tsTxtGroups, text);
        }


        public void SetTxtImagesFoundText(string text)
        {
            SafeGui.SetToolStripItemText(this, tsTxtItemsFound, text);
        }


        /// <summary>
        /// The function is invoked at once to set the first column header, so it must not be null.
        /// </summary>
        public void SetDupValueName(Func<string> dupValueNameFunc)
        {
            this.controller.DupValueNameFunc = dupValueNameFunc;
            this.treeColName.Header = dupValueNameFunc();
        }


        /// <summary>
        /// Needs the Show* flags set first; because hiding removes columns, calling this once is
        /// expected.
        /// </summary>
        public void SetAllColumnsVisibility()
        {
            SetColumnVisibility(ShowPageUrl, this.nodeTextBoxPageUrl);
            SetColumnVisibility(ShowImageUrl, this.nodeTextBoxImageUrl);
            SetColumnVisibility(ShowAltText, this.nodeTextBoxAltText);
            SetColumnVisibility(ShowTitle, this.nodeTextTitle);
            SetColumnVisibility(ShowWidth, this.nodeIntegerTextWidth);
            SetColumnVisibility(ShowHeight, this.nodeIntegerTextHeight);
        }

        /// <summary>
        /// Runs on each builder progress step: expands the first node once, then resumes and
        /// re-suspends the tree. That lets it repaint with the nodes added so far while staying
        /// suspended for the builder's next changes. Finally it pushes the percentage to the
        /// progress bar.
        /// </summary>
        void builder_PercentageChanged(object sender, ProgressionEventArgs e)
        {
            SafeExpandFirst();
            SafeTreeResume();
            SafeTreeSuspend();
            this.pbLoad.Controller.Percentage = e.Percentage;
        }

        /// <summary>
        /// The check outside the callback avoids posting once a node is found. Several posts can
        /// still queue before the first runs, so the check is repeated under the lock. For example,
        /// with three progress events before the UI thread runs, only the first callback expands a
        /// node.
        /// </summary>
        private void SafeExpandFirst()
        {
            if (first != null)
                return;

            SendOrPostCallback cb = new SendOrPostCallback(obj =>
            {
                lock (treeViewAdv)
                {
                    if (first != null)
                        return;

                    // The tree can still have no model bound when the callback runs, in which case
                    // it retries on a later progress event.
                    if (treeViewAdv.AllNodes == null)
                        return;

                    first = treeViewAdv.AllNodes.FirstOrDefault();
                    if (first != null)
                    {
                        // Selecting the node also raises SelectionChanged, which informs the
                        // controller of the node's page.
                        treeViewAdv.SelectedNode = first;
                        first.Expand();
                        treeViewAdv.EnsureVisible(first);
                    }
                }
            });

            SynchronizationContextTrait.SafePost(synchronizationContext,cb, null);
        }

        /// <summary>
        /// Base load handling runs first, so the controller's OnLoad sees a fully loaded control.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.controller.OnLoad();
        }

        /// <summary>
        /// DesignMode alone is false inside constructors and for nested controls, so the designer
        /// usage mode is checked too.
        /// </summary>
        public bool IsDesignMode
        {
            get
            {
                return (DesignMode || LicenseManager.UsageMode == LicenseUsageMode.Designtime);
            }
        }


        public void PrepareIfNeeded()
        {
            this.controller.PrepareIfNeeded();
        }


        /// <summary>
        /// Does the same as StopBuilder; both only stop the builder and leave the current model and
        /// progress bar as they are.
        /// </summary>
        public void StopPartialProgressIfAny()
        {
            this.builder.Stop();
        }

        public void InvalidateOldModel()
        {
            this.controller.InvalidateOldModel();
        }

        public void StopBuilder()
        {
            this.builder.Stop();
        }


        /// <summary>
        /// Only replaces the field; the tree keeps showing whatever model was last bound.
        /// </summary>
        public void CreateNewModel()
        {

            TreeModel newModel = new TreeModel();
            this.model = newModel;
        }

        public void SetIsSelectedFunc(Func<bool> isSelectedFunc)
        {
            controller.SetIsSelectedFunc(isSelectedFunc);
        }

        /// <summary>
        /// Centres the progress bar before base resize handling lays out children.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            SetLoadProgressPosition();
            base.OnResize(e);
        }


        /// <summary>
        /// Centres the bar in the client area: a 400x300 client and a 200x20 bar give (100, 140). A
        /// bar larger than the client gets negative coordinates.
        /// </summary>
        public void SetLoadProgressPosition()
        {
            Size parentSize = this.ClientSize;
            Size childSize = this.pbLoad.Size;

            
            Point location = new Point(
                (parentSize.Width - childSize.Width) / 2, 
                (parentSize.Height - childSize.Height) / 2
                );

            this.pbLoad.Location = location;
        }

        public void SetWaitCursor()
        {
            this.Cursor = Cursors.WaitCursor;
        }

        public void SetProgressBarToMaxValue()
        {
            SafeGui.ProgressBarSetValue(this.pbLoad, this.pbLoad.Maximum);
        }


        /// <summary>
        /// UseColumns is true when any optional column is shown, so with every flag false the tree
        /// draws as a plain tree. The progress bar is reset to 0 and shown before the new model is
        /// bound.
        /// </summary>
        public void BuildModel()
        {
            this.treeViewAdv.UseColumns = this.ShowPageUrl || this.ShowImageUrl || this.ShowAltText || this.ShowTitle || this.ShowWidth || this.ShowHeight;
            SafeGui.ProgressBarSetValue(this.pbLoad, 0);
            SafeGui.ProgressBarSetVisible(this.pbLoad, true);

            TreeModel newModel = new TreeModel();
            model = newModel;


            // The empty model is bound inside its own suspend/resume pair, so the old nodes
            // disappear before filling starts.
            SafeTreeSuspend();
            SafeTreeBind(newModel);
            SafeTreeResume();

            SafeTreeSuspend();
            // Filling starts only when the controller has a dictionary; otherwise the new model
            // stays empty.
            if (controller.Dic != null)
            {
                // The running build is stopped before the functions are swapped and a new build
                // starts, so two builds never fill models at the same time.
                this.builder.Stop();
                this.builder.EmptyTextFunc = controller.EmptyTextFunc;
                this.builder.LabelFunc = controller.LabelFunc;
                this.builder.Start(newModel, controller.Dic, controller.PreComputedTotal, this.subColTextFunc);
            }
            SafeTreeResume();
        }


        private void SafeTreeBind(TreeModel model)
        {
            SafeGui.SafeTreeBind(this.treeViewAdv, model);
        }

        private void SafeTreeResume()
        {
            SafeGui.SafeTreeResume(this.treeViewAdv);
        }

        private void SafeTreeSuspend()
        {
            SafeGui.SafeTreeSuspend(this.treeViewAdv);
        }


        /// <summary>
        /// Hides the progress bar on the synchronization context. Disposal is checked before
        /// posting and again inside the callback, because the control can be disposed while the
        /// callback waits in the queue.
        /// </summary>
        public void ElapsedOneLastTime()
        {
            if (pbLoad == null || pbLoad.IsDisposed)
                return;

            SendOrPostCallback cb = new SendOrPostCallback(obj =>
            {
                if (pbLoad == null || pbLoad.IsDisposed)
                    return;
                // to avoid possible AccessViolationException
                IntPtr h = IntPtr.Zero;
                if (!this.IsHandleCreated)
                {
                    h = this.Handle;
                }
                pbLoad.Visible = false;
            });

            SynchronizationContextTrait.SafePost(synchronizationContext,cb, null);

        }

        /// <summary>
        /// Restores the default cursor set away by SetWaitCursor, via the captured context so it
        /// can be called from another thread.
        /// </summary>
        public void SuggestionTree_DataIsReady()
        {
            SendOrPostCallback cb = new SendOrPostCallback(obj =>
            {
                this.Cursor = Cursors.Default;
            });

            SynchronizationContextTrait.SafePost(synchronizationContext,cb, null);
        }

        /// <summary>
        /// A node's tag holds either a single ImgDescriptor or a list of them for a group; a group
        /// uses its first descriptor. The controller is notified even when no page is found, with a
        /// null page.
        /// </summary>
        private void treeViewAdv_SelectionChanged(object sender, EventArgs e)
        {
            var selNode = treeViewAdv.SelectedNode;
            ImgDescriptor desc = null;
            if (selNode != null)
            {
                var nodeTag = selNode.Tag as SuggNodeImage;
                if (nodeTag != null)
                {
                    desc = nodeTag.Tag as ImgDescriptor;
                    if (desc == null)
                    {
                        var descList = nodeTag.Tag as List<ImgDescriptor>;
                        if (descList != null && descList.Count > 0)
                            desc = descList[0];
                    }
                }
            }
            // The page is null when nothing is selected, the tag is not a SuggNodeImage, or a
            // group list is empty.
            var page = desc != null ? desc.SourcePage : null;
            controller.OnPageNodeSelected(sender, new CrawledPageEventArgs(page, null));
        }


        public void CopyToClipboard(string text)
        {
            SafeClipboard.SetText(this, text);
        }


        private void miCopyPageURL_Click(object sender, EventArgs e)
        {
            controller.CopyPageURL();
        }

        private void miBrowsePageURL_Click(object sender, EventArgs e)
        {
            controller.BrowsePageURL(this.Handle);
       }


        private void miCopyImageURL_Click(object sender, EventArgs e)
        {
            controller.CopyImageURL();
        }

        private void miBrowseImageURL_Click(object sender, EventArgs e)
        {
            controller.BrowseImageURL(this.Handle);
        }

        private void miShowInCode_Click(object sender, EventArgs e)
        {
            controller.OnShowInSomewhere(controller.OnShowInCode);
        }

        private void miShowInDOM_Click(object sender, EventArgs e)
        {
            controller.OnShowInSomewhere(controller.OnShowInDom);
        }

        public CrawledPage GetSelectedPage()
        {
            return GetSelectedPage(true);
        }

        /// <summary>
        /// For a single-image node the page comes from its descriptor. For a group node the first
        /// list entry's page is used only when alsoInList is true; otherwise null is returned.
        /// </summary>
        public CrawledPage GetSelectedPage(bool alsoInList)
        {
            if (treeViewAdv.SelectedNode == null)
                return null;
            var nodeTag = treeViewAdv.SelectedNode.Tag as SuggNodeImage;
            if (nodeTag == null)
                return null;

            var desc = GetSelectedImage();
            var page = desc != null ? desc.SourcePage : null;
            if (page == null && alsoInList)
            {
                var descList = nodeTag.Tag as List<ImgDescriptor>;
                if (descList != null && descList.Count > 0)
                    page = descList[0].SourcePage;
            }
            return page;
        }

        /// <summary>
        /// Returns a descriptor only for nodes tagged with one ImgDescriptor; group nodes return
        /// null.
        /// </summary>
        public ImgDescriptor GetSelectedImage()
        {
            if (treeViewAdv.SelectedNode == null)
                return null;
            var nodeTag = treeViewAdv.SelectedNode.Tag as SuggNodeImage;
            if (nodeTag == null)
                return null;
            return nodeTag.Tag as ImgDescriptor;
        }


        /// <summary>
        /// Only right-clicks are forwarded; the controller decides which menu to show, using the
        /// view members below to select the node, pick menu items and open the menu.
        /// </summary>
        private void treeViewAdv_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
                controller.DoRightMenuClick(e.Location.X, e.Location.Y);
        }


        #region ISuggestionTreeImagesView interface

        /// <summary>
        /// The node under the point is always assigned, so clicking empty space clears the
        /// selection and returns null.
        /// </summary>
        ImgDescriptor ISuggestionTreeImagesView.GetAndSelectImageNodeAt(float mouseX, float mouseY)
        {
            System.Drawing.PointF p = new System.Drawing.PointF(mouseX, mouseY);
            TreeNodeAdv node = treeViewAdv.GetNodeAt(Point.Round(p));
            treeViewAdv.SelectedNode = node;
            if (node == null)
                return null;
            return GetSelectedImage();
        }

        /// <summary>
        /// Converts the controller's menu enum values to this form's items; SiteTree's helper then
        /// applies visibility to the context menu.
        /// </summary>
        void ISuggestionTreeImagesView.SetMenuItemsVisibility(List<SuggestionTreeImagesController.ContextMenuItem> menuItemList)
        {
            var platformSpecificMenuItemList = GetPlatformSpecificMenuItemList(menuItemList);
            SiteTree.SetMenuItemsVisibility(this.contextMenuStrip, platformSpecificMenuItemList);
        }

        void ISuggestionTreeImagesView.ShowContextMenu(float mouseX, float mouseY)
        {
            System.Drawing.PointF p = new System.Drawing.PointF(mouseX, mouseY);
            this.contextMenuStrip.Show(this.treeViewAdv, Point.Round(p));
        }

        List<ToolStripItem> GetPlatformSpecificMenuItemList(List<SuggestionTreeImagesController.ContextMenuItem> menuItemList)
        {
            List<ToolStripItem> platformSpecificMenuItemList = new List<ToolStripItem>();

            foreach (var itemEnum in menuItemList)
            {
                platformSpecificMenuItemList.Add(GetPlatformSpecificMenuItem(itemEnum));
            }

            return platformSpecificMenuItemList;
        }

        /// <summary>
        /// Each enum value maps to one designer menu item; a value with no item here throws
        /// NotImplementedException with the value's name.
        /// </summary>
        ToolStripItem GetPlatformSpecificMenuItem(SuggestionTreeImagesController.ContextMenuItem itemEnum)
        {
            switch (itemEnum)
            {
                case SuggestionTreeImagesController.ContextMenuItem.CopyPageURL:
                    return this.miCopyPageURL;
                case SuggestionTreeImagesController.ContextMenuItem.BrowsePageURL:
                    return this.miBrowsePageURL;
                case SuggestionTreeImagesController.ContextMenuItem.CopyImageURL:
                    return this.miCopyImageURL;
                case SuggestionTreeImagesController.ContextMenuItem.BrowseImageURL:
                    return this.miBrowseImageURL;
                case SuggestionTreeImagesController.ContextMenuItem.ShowInCode:
                    return this.miShowInCode;
                case SuggestionTreeImagesController.ContextMenuItem.ShowInDOM:
                    return this.miShowInDOM;
                default:
                    {
                        string error = string.Format(System.Globalization.CultureInfo.CurrentCulture, "Menu item for SiteTreeController.ContextMenuItem.{0} is not implemented in WinForms version", itemEnum);
                        throw new NotImplementedException(error);
                    }
            }
        }

        SuggestionTreeImagesController ISuggestionTreeImagesView.ItsController
        {
            get { return controller; }
        }

        #endregion


        #region IView interface


        // IView interface
        public BrameVel.WinFormGui.Forms.IController Controller { 
            // The setter ignores its value; the controller is fixed at construction.
            get
            {
                return controller;
            }
            set
            {
                ;  // this is done in this.controller = new SuggestionTreeImagesController(this);
            }

        }



        #endregion


        /// <summary>
        /// The controller is disposed whatever the disposing flag is, while designer components are
        /// disposed only when disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            this.controller.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the state icon and text controls share the name column, and each other
        /// node control owns one column and reads the tag property named by DataPropertyName.
        /// pbLoad is added before the split container, so it sits in front of the tree and pie
        /// chart.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SuggestionTreeImages));
            this.treeViewAdv = new Aga.Controls.Tree.TreeViewAdv();
            this.treeColName = new Aga.Controls.Tree.TreeColumn();
            this.treeColPageUrl = new Aga.Controls.Tree.TreeColumn();
            this.treeColImageUrl = new Aga.Controls.Tree.TreeColumn();
            this.treeColAltText = new Aga.Controls.Tree.TreeColumn();
            this.treeColTitle = new Aga.Controls.Tree.TreeColumn();
            this.treeColWidth = new Aga.Controls.Tree.TreeColumn();
            this.treeColHeight = new Aga.Controls.Tree.TreeColumn();
            this.nodeStateIcon = new Aga.Controls.Tree.NodeControls.NodeStateIcon();
            this.nodeTextBoxText = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeTextBoxPageUrl = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeTextBoxImageUrl = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeTextBoxAltText = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeTextTitle = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeIntegerTextWidth = new Aga.Controls.Tree.NodeControls.NodeIntegerTextBox();
            this.nodeIntegerTextHeight = new Aga.Controls.Tree.NodeControls.NodeIntegerTextBox();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miCopyPageURL = new System.Windows.Forms.ToolStripMenuItem();
            this.miBrowsePageURL = new System.Windows.Forms.ToolStripMenuItem();
            this.miCopyImageURL = new System.Windows.Forms.ToolStripMenuItem();
            this.miBrowseImageURL = new System.Windows.Forms.ToolStripMenuItem();
            this.miShowInCode = new System.Windows.Forms.ToolStripMenuItem();
            this.miShowInDOM = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.tsLblGroups = new System.Windows.Forms.ToolStripLabel();
            this.tsTxtGroups = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsLblItemsFound = new System.Windows.Forms.ToolStripLabel();
            this.tsTxtItemsFound = new System.Windows.Forms.ToolStripTextBox();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.pieChart = new BreakDownPieGraphStringImages();
            this.pbLoad = new TextProgressBar();
            this.contextMenuStrip.SuspendLayout();
            this.toolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeViewAdv
            // 
            resources.ApplyResources(this.treeViewAdv, "treeViewAdv");
            this.treeViewAdv.BackColor = System.Drawing.SystemColors.Window;
            this.treeViewAdv.BackColor2 = System.Drawing.SystemColors.Window;
            this.treeViewAdv.BackgroundPaintMode = Aga.Controls.Tree.BackgroundPaintMode.Default;
            this.treeViewAdv.Columns.Add(this.treeColName);
            this.treeViewAdv.Columns.Add(this.treeColPageUrl);
            this.treeViewAdv.Columns.Add(this.treeColImageUrl);
            this.treeViewAdv.Columns.Add(this.treeColAltText);
            this.treeViewAdv.Columns.Add(this.treeColTitle);
            this.treeViewAdv.Columns.Add(this.treeColWidth);
            this.treeViewAdv.Columns.Add(this.treeColHeight);
            this.treeViewAdv.DefaultToolTipProvider = null;
            this.treeViewAdv.DragDropMarkColor = System.Drawing.Color.Black;
            this.treeViewAdv.HighlightColorActive = System.Drawing.SystemColors.Highlight;
            this.treeViewAdv.HighlightColorInactive = System.Drawing.SystemColors.InactiveBorder;
            this.treeViewAdv.LineColor = System.Drawing.SystemColors.ControlDark;
            this.treeViewAdv.Model = null;
            this.treeViewAdv.Name = "treeViewAdv";
            this.treeViewAdv.NodeControls.Add(this.nodeStateIcon);
            this.treeViewAdv.NodeControls.Add(this.nodeTextBoxText);
            this.treeViewAdv.NodeControls.Add(this.nodeTextBoxPageUrl);
            this.treeViewAdv.NodeControls.Add(this.nodeTextBoxImageUrl);
            this.treeViewAdv.NodeControls.Add(this.nodeTextBoxAltText);
            this.treeViewAdv.NodeControls.Add(this.nodeTextTitle);
            this.treeViewAdv.NodeControls.Add(this.nodeIntegerTextWidth);
            this.treeViewAdv.NodeControls.Add(this.nodeIntegerTextHeight);
            this.treeViewAdv.OnVisibleOverride = null;
            this.treeViewAdv.SelectedNode = null;
            this.treeViewAdv.ShowNodeToolTips = true;
            this.treeViewAdv.UseColumns = true;
            this.treeViewAdv.SelectionChanged += new System.EventHandler(this.treeViewAdv_SelectionChanged);
            this.treeViewAdv.MouseUp += new System.Windows.Forms.MouseEventHandler(this.treeViewAdv_MouseUp);
            // 
            // treeColName
            // 
            resources.ApplyResources(this.treeColName, "treeColName");
            this.treeColName.SortOrder = System.Windows.Forms.SortOrder.None;
            // 
            // treeColPageUrl
            // 
            resources.ApplyResources(this.treeColPageUrl, "treeColPageUrl");
            this.treeColPageUrl.SortOrder = System.Windows.Forms.SortOrder.None;
            // 
            // treeColImageUrl
            // 
            resources.ApplyResources(this.treeColImageUrl, "treeColImageUrl");
            this.treeColImageUrl.SortOrder = System.Windows.Forms.SortOrder.None;
            // 
            // treeColAltText
            // 
            resources.ApplyResources(this.treeColAltText, "treeColAltText");
            this.treeColAltText.SortOrder = System.Windows.Forms.SortOrder.None;
            // 
            // treeColTitle
            // 
            resources.ApplyResources(this.treeColTitle, "treeColTitle");
            this.treeColTitle.SortOrder = System.Windows.Forms.SortOrder.None;
            // 
            // treeColWidth
            // 
            resources.ApplyResources(this.treeColWidth, "treeColWidth");
            this.treeColWidth.SortOrder = System.Windows.Forms.SortOrder.None;
            // 
            // treeColHeight
            // 
            resources.ApplyResources(this.treeColHeight, "treeColHeight");
            this.treeColHeight.SortOrder = System.Windows.Forms.SortOrder.None;
            // 
            // nodeStateIcon
            // 
            this.nodeStateIcon.DataPropertyName = "Image";
            this.nodeStateIcon.LeftMargin = 1;
            this.nodeStateIcon.ParentColumn = this.treeColName;
            this.nodeStateIcon.ScaleMode = Aga.Controls.Tree.ImageScaleMode.Clip;
            // 
            // nodeTextBoxText
            // 
            this.nodeTextBoxText.DataPropertyName = "Text";
            this.nodeTextBoxText.IncrementalSearchEnabled = true;
            this.nodeTextBoxText.LeftMargin = 3;
            this.nodeTextBoxText.ParentColumn = this.treeColName;
            this.nodeTextBoxText.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            // 
            // nodeTextBoxPageUrl
            // 
            this.nodeTextBoxPageUrl.DataPropertyName = "PageUrl";
            this.nodeTextBoxPageUrl.IncrementalSearchEnabled = true;
            this.nodeTextBoxPageUrl.LeftMargin = 3;
            this.nodeTextBoxPageUrl.ParentColumn = this.treeColPageUrl;
            // 
            // nodeTextBoxImageUrl
            // 
            this.nodeTextBoxImageUrl.DataPropertyName = "ImageUrl";
            this.nodeTextBoxImageUrl.IncrementalSearchEnabled = true;
            this.nodeTextBoxImageUrl.LeftMargin = 3;
            this.nodeTextBoxImageUrl.ParentColumn = this.treeColImageUrl;
            // 
            // nodeTextBoxAltText
            // 
            this.nodeTextBoxAltText.DataPropertyName = "AltText";
            this.nodeTextBoxAltText.IncrementalSearchEnabled = true;
            this.nodeTextBoxAltText.LeftMargin = 3;
            this.nodeTextBoxAltText.ParentColumn = this.treeColAltText;
            // 
            // nodeTextTitle
            // 
            this.nodeTextTitle.DataPropertyName = "Title";
            this.nodeTextTitle.IncrementalSearchEnabled = true;
            this.nodeTextTitle.LeftMargin = 3;
            this.nodeTextTitle.ParentColumn = this.treeColTitle;
            // 
            // nodeIntegerTextWidth
            // 
            this.nodeIntegerTextWidth.DataPropertyName = "Width";
            this.nodeIntegerTextWidth.IncrementalSearchEnabled = true;
            this.nodeIntegerTextWidth.LeftMargin = 3;
            this.nodeIntegerTextWidth.ParentColumn = this.treeColWidth;
            this.nodeIntegerTextWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // nodeIntegerTextHeight
            // 
            this.nodeIntegerTextHeight.DataPropertyName = "Height";
            this.nodeIntegerTextHeight.IncrementalSearchEnabled = true;
            this.nodeIntegerTextHeight.LeftMargin = 3;
            this.nodeIntegerTextHeight.ParentColumn = this.treeColHeight;
            this.nodeIntegerTextHeight.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miCopyPageURL,
            this.miBrowsePageURL,
            this.miCopyImageURL,
            this.miBrowseImageURL,
            this.miShowInCode,
            this.miShowInDOM});
            this.contextMenuStrip.Name = "contextMenuStrip";
            resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
            // 
            // miCopyPageURL
            // 
            this.miCopyPageURL.Name = "miCopyPageURL";
            resources.ApplyResources(this.miCopyPageURL, "miCopyPageURL");
            this.miCopyPageURL.Click += new System.EventHandler(this.miCopyPageURL_Click);
            // 
            // miBrowsePageURL
            // 
            this.miBrowsePageURL.Name = "miBrowsePageURL";
            resources.ApplyResources(this.miBrowsePageURL, "miBrowsePageURL");
            this.miBrowsePageURL.Click += new System.EventHandler(this.miBrowsePageURL_Click);
            // 
            // miCopyImageURL
            // 
            this.miCopyImageURL.Name = "miCopyImageURL";
            resources.ApplyResources(this.miCopyImageURL, "miCopyImageURL");
            this.miCopyImageURL.Click += new System.EventHandler(this.miCopyImageURL_Click);
            // 
            // miBrowseImageURL
            // 
            this.miBrowseImageURL.Name = "miBrowseImageURL";
            resources.ApplyResources(this.miBrowseImageURL, "miBrowseImageURL");
            this.miBrowseImageURL.Click += new System.EventHandler(this.miBrowseImageURL_Click);
            // 
            // miShowInCode
            // 
            this.miShowInCode.Name = "miShowInCode";
            resources.ApplyResources(this.miShowInCode, "miShowInCode");
            this.miShowInCode.Click += new System.EventHandler(this.miShowInCode_Click);
            // 
            // miShowInDOM
            // 
            this.miShowInDOM.Name = "miShowInDOM";
            resources.ApplyResources(this.miShowInDOM, "miShowInDOM");
            this.miShowInDOM.Click += new System.EventHandler(this.miShowInDOM_Click);
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsLblGroups,
            this.tsTxtGroups,
            this.toolStripSeparator1,
            this.tsLblItemsFound,
            this.tsTxtItemsFound});
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.Name = "toolStrip";
            // 
            // tsLblGroups
            // 
            this.tsLblGroups.Name = "tsLblGroups";
            resources.ApplyResources(this.tsLblGroups, "tsLblGroups");
            // 
            // tsTxtGroups
            // 
            this.tsTxtGroups.Name = "tsTxtGroups";
            this.tsTxtGroups.ReadOnly = true;
            resources.ApplyResources(this.tsTxtGroups, "tsTxtGroups");
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // tsLblItemsFound
            // 
            this.tsLblItemsFound.Name = "tsLblItemsFound";
            resources.ApplyResources(this.tsLblItemsFound, "tsLblItemsFound");
            // 
            // tsTxtItemsFound
            // 
            this.tsTxtItemsFound.Name = "tsTxtItemsFound";
            this.tsTxtItemsFound.ReadOnly = true;
            resources.ApplyResources(this.tsTxtItemsFound, "tsTxtItemsFound");
            // 
            // splitContainer
            // 
            resources.ApplyResources(this.splitContainer, "splitContainer");
            this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.BackColor = System.Drawing.SystemColors.Control;
            this.splitContainer.Panel1.Controls.Add(this.pieChart);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.BackColor = System.Drawing.SystemColors.Control;
            this.splitContainer.Panel2.Controls.Add(this.toolStrip);
            this.splitContainer.Panel2.Controls.Add(this.treeViewAdv);
            // 
            // pieChart
            // 
            this.pieChart.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.pieChart, "pieChart");
            this.pieChart.MinDistanceFromBorder = 0;
            this.pieChart.Name = "pieChart";
            this.pieChart.ShowLegend = false;
            this.pieChart.UseValues = false;
            // 
            // pbLoad
            // 
            this.pbLoad.ActionText = null;
            resources.ApplyResources(this.pbLoad, "pbLoad");
            this.pbLoad.Name = "pbLoad";
            this.pbLoad.ShowPercentageOnly = true;
            this.pbLoad.Step = 1;
            // 
            // SuggestionTreeImages
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pbLoad);
            this.Controls.Add(this.splitContainer);
            this.Name = "SuggestionTreeImages";
            this.contextMenuStrip.ResumeLayout(false);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
