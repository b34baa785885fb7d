/*
 * A Windows Forms control that shows grouped link descriptors as a tree with optional columns,
 * next to a pie chart breakdown of the same data. It acts as the view for a controller that keeps
 * the dictionary, total and callbacks. The controller receives data through SetDictionary;
 * BuildModel then binds a new empty TreeModel and starts a builder on it, and each builder
 * progress event expands the first node once, flushes the suspended tree and updates a progress
 * bar. UI work is posted through a SynchronizationContext captured in the constructor or done
 * through SafeGui helpers. Selection and right-click turn the selected node's SuggNodeLink tag
 * into a LinkDescriptor and its source page, which the controller uses for the context menu
 * actions.
 */
using System.Collections.Generic;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using Aga.Controls.Tree.NodeControls;
using BrameVel.Spider.Links;
using BrameVel.Spider;
using Aga.Controls.Tree;
using BrameVel.Spider.DB.Entities;
using BrameVel.Spider.Folder;
using BrameVel.WinFormGui.Controls;
using BrameVel.BL.Links;
using BrameVel.WinFormGui.Forms;
using BrameVel.Spider.Events;
using BrameVel.Common;
using BrameVel.BL;
using System.Threading;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui;

namespace BrameVel.WinFormGui.Controls
{
	/// <summary>
	/// View half of a view/controller pair: public methods mostly forward to the controller or
	/// change child controls, and the controller calls back through ISuggestionTreeLinksView.
	/// </summary>
	public class SuggestionTreeLinks : UserControl, ISuggestionTreeLinksView, IView
	{
		readonly SuggestionTreeLinksController controller;
		/// <summary>
		/// Model currently bound to the tree; BuildModel and CreateNewModel replace it.
		/// </summary>
		TreeModel model;
		SuggestionTreeLinksModelBuilder builder;
		/// <summary>
		/// Context that posted callbacks run on; when the constructing thread has none, a plain
		/// SynchronizationContext is used, whose Post queues work to the thread pool.
		/// </summary>
		SynchronizationContext synchronizationContext;
		/// <summary>
		/// First root node, selected and expanded after a build; once it is set, later progress
		/// events skip the expand step.
		/// </summary>
		TreeNodeAdv first;

		IContainer components;
		TreeViewAdv treeViewAdv;
		NodeTextBox nodeTextBoxText;
		TreeColumn treeColName;
		NodeStateIcon nodeStateIcon;
		TreeColumn treeColTopChars;
		NodeIntegerTextBox nodeIntegerTextBoxTopChars;
		ContextMenuStrip contextMenuStrip;
		ToolTip toolTip;
		TextProgressBar pbLoad;
		TreeColumn treeColSourceUrl;
		TreeColumn treeColDestinationUrl;
		TreeColumn treeColAnchorText;
		TreeColumn treeColNoFollow;
		TreeColumn treeColTitle;
		NodeTextBox nodeTextBoxSourceUrl;
		NodeTextBox nodeTextBoxDestinationUrl;
		NodeTextBox nodeTextBoxAnchorText;
		NodeTextBox nodeTextTitle;
		TreeColumn treeColTopWords;
		NodeIntegerTextBox nodeIntegerTextBoxTopWords;
		ToolStrip toolStrip;
		ToolStripLabel tsLblGroups;
		ToolStripTextBox tsTxtGroups;
		ToolStripSeparator toolStripSeparator1;
		ToolStripLabel tsLblLinksFound;
		ToolStripTextBox tsTxtLinksFound;
		SplitContainer splitContainer;
		BreakDownPieGraphStringLinks pieChart;
		NodeIcon nodeIconNoFollow;
		ToolStripMenuItem miCopySourceURL;
		ToolStripMenuItem miBrowseSourceURL;
		ToolStripMenuItem miCopyDestinationURL;
		ToolStripMenuItem miBrowseDestinationURL;
		ToolStripMenuItem miShowInCode;
		ToolStripMenuItem miShowInDOM;
		TreeColumn treeColCanPassPR;
		TreeColumn treeColDestinationReceivesPR;
		TreeColumn treeColDestinationWastesPR;
		NodeIcon nodeIconCanPassPR;
		NodeIcon nodeIconDestinationReceivesPR;
		NodeIcon nodeIconDestinationWastesPR;
		TreeColumn treeColLinkType;
		NodeTextBox nodeTextLinkType;

		public bool ShowTopItemChars { get; set; }
		public bool ShowTopItemWords { get; set; }
		public bool ShowSourceUrl { get; set; }
		public bool ShowDestinationUrl { get; set; }
		public bool ShowAnchorText { get; set; }
		public bool ShowNoFollow { get; set; }
		public bool ShowCanPassPR { get; set; }
		public bool ShowDestinationReceivesPR { get; set; }
		public bool ShowDestinationWastesPR { get; set; }
		public bool ShowTitle { get; set; }
		public bool ShowLinkType { get; set; }
		public SuggestionTreeLinks()
		{
			controller = new SuggestionTreeLinksController(this);

			// Captured at construction so that later posted lambdas run on the context of the
			// thread that created the control.
			synchronizationContext = SynchronizationContext.Current;

			if(synchronizationContext == null)
			{
				synchronizationContext = new SynchronizationContext();
			}

            InitializeComponent();

			pieChart.MinDistanceFromBorder = 50;

			// Read after InitializeComponent because pieChart exists only from then on; for
			// example, a 200x100 chart gives a ratio of 2.0.
			controller.ChartRatioWH = (double)pieChart.Width / (double)pieChart.Height;

			splitContainer.Panel1.ClientSizeChanged += new EventHandler(Panel1_ClientSizeChanged);

			Panel1_ClientSizeChanged(this, EventArgs.Empty);

			builder = new SuggestionTreeLinksModelBuilder();
			builder.PercentageChanged += new EventHandler<ProgressionEventArgs>(builder_PercentageChanged);

			nodeTextBoxText.DrawText += new EventHandler<DrawEventArgs>(nodeTextBoxText_DrawText);
		}

		/// <summary>
		/// Dummy nodes are drawn in italic and gray; for a selected dummy node the method returns
		/// before setting gray, so the tree's selection text color stays.
		/// </summary>
		void nodeTextBoxText_DrawText(object sender, DrawEventArgs e)
		{
			if(e.Node == null)
			{
				return;
			}

			SuggNodeLink suggNodeLink = e.Node.Tag as SuggNodeLink;

			if(suggNodeLink == null)
			{
				return;
			}

			if(suggNodeLink.IsDummy)
			{
				e.Font = new Font(e.Font, FontStyle.Italic);

				if (e.Node.IsSelected)
				{
					return;
				}

				e.TextColor = Color.Gray;
			}
		}

		void Panel1_ClientSizeChanged(object sender, EventArgs e)
		{

		}

        public bool UseValues
        {
            get { return pieChart.UseValues; }
            set { pieChart.UseValues = value; }
        }

        /// <summary>
        /// LabelFunc is kept on the controller because BuildModel passes controller.LabelFunc to
        /// the builder, so this must run before BuildModel.
        /// </summary>
        public void SetPieChartParameters(PieChartParameters<string, LinkDescriptor> pieChartParams)
        {
			pieChart.SetParameters(pieChartParams);
			controller.LabelFunc = pieChartParams.LabelFunc;
        }

        public void SetPieChartLegendVisibility(bool visible)
        {
			pieChart.ShowLegend = visible;
        }

        public void SetEmptyTextFuncText(Func<string> emptyTextFunc)
        {
			controller.EmptyTextFunc = emptyTextFunc;
        }

		public void GraphPieChart()
		{
			if(pieChart != null)
			{
				pieChart.GraphBreakDown();
			}
		}

		public void TakeDistributionBreakdown(LinkFinder linkFinder)
		{
			if (pieChart != null)
			{
				pieChart.TakeDistributionBreakdown(linkFinder);
			}
		}
       
		/// <summary>
		/// Parent and ParentColumn are read first because hiding clears ParentColumn; a hidden
		/// column is taken out of the tree together with its node control, not just made invisible.
		/// </summary>
		static void SetColumnVisibility(bool showIt, NodeControl nodeControl)
		{
			TreeColumn column = nodeControl.ParentColumn;
			TreeViewAdv tv = nodeControl.Parent;

			column.IsVisible = showIt;

			if (!showIt)
			{
				nodeControl.ParentColumn = null;
				tv.Columns.Remove(column);
				tv.NodeControls.Remove(nodeControl);
			}
		}


		/// <summary>
		/// BuildModel later reads the stored dictionary and total back as controller.Dic and
		/// controller.PreComputedTotal.
		/// </summary>
		public void SetDictionary(Dictionary<string, List<LinkDescriptor>> dic, int preComputedTotal)
		{
			controller.SetDictionary(dic, preComputedTotal);
		}

        /// <summary>
        /// Reading Handle makes Windows Forms create the native window when it does not exist yet;
        /// the value is thrown away.
        /// </summary>
        public void DoCreateHandle()
        {
            if (this.IsHandleCreated)
			{
                return;
			}
           IntPtr park = base.Handle;
            return;
        }

        public void SetTxtGroupsText(string text)
        {
			SafeGui.SetToolStripItemText(this, tsTxtGroups, text);
        }

        public void SetTxtLinksFoundText(string text)
        {
			SafeGui.SetToolStripItemText(this, tsTxtLinksFound, text);
        }

        /// <summary>
        /// The header is computed once, here; the controller keeps the function itself.
        /// </summary>
        public void SetDupValueName(Func<string> dupValueNameFunc)
        {
            controller.DupValueNameFunc = dupValueNameFunc;
            treeColName.Header = dupValueNameFunc.Invoke();
        }

        /// <summary>
        /// Meant to run after the Show flags are set; each flag that is false removes its column
        /// and node control from the tree.
        /// </summary>
        public void SetAllColumnsVisibility()
        {
            SetColumnVisibility(ShowTopItemChars, nodeIntegerTextBoxTopChars);
            SetColumnVisibility(ShowTopItemWords, nodeIntegerTextBoxTopWords);
            SetColumnVisibility(ShowSourceUrl, nodeTextBoxSourceUrl);
            SetColumnVisibility(ShowDestinationUrl, nodeTextBoxDestinationUrl);
            SetColumnVisibility(ShowAnchorText, nodeTextBoxAnchorText);
            SetColumnVisibility(ShowNoFollow, nodeIconNoFollow);
            SetColumnVisibility(ShowCanPassPR, nodeIconCanPassPR);
            SetColumnVisibility(ShowDestinationReceivesPR, nodeIconDestinationReceivesPR);
            SetColumnVisibility(ShowDestinationWastesPR, nodeIconDestinationWastesPR);
            SetColumnVisibility(ShowTitle, nodeTextTitle);
            SetColumnVisibility(ShowLinkType, nodeTextLinkType);
        }

        /// <summary>
        /// Resume followed by Suspend redraws the nodes the builder has added so far while later
        /// additions stay batched; the first node is expanded on the first event that finds a node.
        /// </summary>
        void builder_PercentageChanged(object sender, ProgressionEventArgs e)
        {
            SafeExpandFirst();
            SafeTreeResume();
            SafeTreeSuspend();
            pbLoad.Controller.Percentage = e.Percentage;
        }

        /// <summary>
        /// First is checked before posting to avoid queuing work, and again under the lock because
        /// several posts can be queued before the first one runs.
        /// </summary>
        void SafeExpandFirst()
        {
            if (first != null)
			{
                return;
			}

            synchronizationContext.SafePost((obj) =>
				{
					lock (treeViewAdv)
					{
						if (first != null)
						{
							return;
						}

						if (treeViewAdv.AllNodes == null)
						{
							return;
						}

						// FirstOrDefault gives null on an empty tree, which leaves first unset so
						// the next progress event tries again.
						first = treeViewAdv.AllNodes.FirstOrDefault();

						if (first != null)
						{
							treeViewAdv.SelectedNode = first;
							first.Expand();
							treeViewAdv.EnsureVisible(first);
						}
					}

				}
				, null);
        }

        protected override void OnLoad(EventArgs e)
        {
			base.OnLoad(e);
            controller.OnLoad();
        }

		public bool IsDesignMode
		{
			get
			{
				// DesignMode alone is false inside constructors and in nested controls, so the
				// LicenseManager usage mode is checked as well.
				return DesignMode || LicenseManager.UsageMode == LicenseUsageMode.Designtime;
			}
		}

		public void PieChartVisibility(bool visible)
		{
			// Panel1 holds the pie chart, so collapsing it hides the chart and gives the tree the
			// whole width.
			SafeGui.SetSplitContainerPanel1Collapsed(splitContainer, !visible);
		}

		public void PrepareIfNeeded()
		{
			controller.PrepareIfNeeded();
		}

		public void StopPartialProgressIfAny()
		{
			builder.Stop();
		}

		public void InvalidateOldModel()
		{
			controller.InvalidateOldModel();
		}

		public void StopBuilder()
		{
			builder.Stop();
		}

		/// <summary>
		/// Only replaces the field; the new model is not bound to the tree.
		/// </summary>
		public void CreateNewModel()
		{
			var m = new TreeModel();
			model = m;
		}

		public void SetIsSelectedFunc(Func<bool> isSelectedFunc)
		{
			controller.SetIsSelectedFunc(isSelectedFunc);
		}

		protected override void OnResize(EventArgs e)
		{
			// Recenters the progress bar before the base class raises Resize.
			SetLoadProgressPosition();

			base.OnResize(e);
		}

        /// <summary>
        /// Centered in the control's client area, then moved left by the splitter distance because
        /// pbLoad sits inside Panel2; for example, client 800x600, bar 200x20 and splitter 250 give
        /// (800-200)/2-250 = 50 and (600-20)/2 = 290.
        /// </summary>
        public void SetLoadProgressPosition()
        {
            Size parentSize = this.ClientSize;
			Size progressSize = pbLoad.Size;

			Point newPos = new Point((parentSize.Width - progressSize.Width) / 2 - splitContainer.SplitterDistance, (parentSize.Height - progressSize.Height) / 2);
			pbLoad.Location = newPos;
		}

        public void SetWaitCursor()
        {
            Cursor = Cursors.WaitCursor;
        }

        public void SetProgressBarToMaxValue()
        {
            SafeGui.ProgressBarSetValue(this.pbLoad, this.pbLoad.Maximum);
        }

        /// <summary>
        /// Columns are used only when at least one optional column is shown. The bar is reset and a
        /// new empty model is bound inside a suspend/resume pair; the tree is then suspended again
        /// while the builder starts. When controller.Dic is null the tree stays bound to the empty
        /// model.
        /// </summary>
        public void BuildModel()
        {
            treeViewAdv.UseColumns = (ShowTopItemChars || ShowTopItemWords ||
							 ShowSourceUrl || ShowDestinationUrl ||
							 ShowAnchorText ||
							 ShowNoFollow || 
							 ShowCanPassPR || ShowDestinationReceivesPR || ShowDestinationWastesPR ||
							 ShowTitle || ShowLinkType);

			SafeGui.ProgressBarSetValue(this.pbLoad, 0);
			SafeGui.ProgressBarSetVisible(this.pbLoad, true);
			var m = new TreeModel();
			model = m;
			SafeTreeSuspend();
			SafeTreeBind(m);
			SafeTreeResume();

			SafeTreeSuspend();

			if (controller.Dic != null)
			{
				// Any running build is stopped before the builder's functions and flags are
				// replaced and it is started on the new model.
				builder.Stop();

				builder.EmptyTextFunc = controller.EmptyTextFunc;
				builder.LabelFunc = controller.LabelFunc;
				builder.ShowTopItemWords = ShowTopItemWords;
				builder.Start(m, controller.Dic, controller.PreComputedTotal);
			}

			SafeTreeResume();
		}

		void SafeTreeBind(TreeModel model)
        {
			SafeGui.SafeTreeBind(treeViewAdv, model);
        }

		void SafeTreeResume()
        {
			SafeGui.SafeTreeResume(treeViewAdv);
        }

		void SafeTreeSuspend()
        {
			SafeGui.SafeTreeSuspend(treeViewAdv);
        }

		/// <summary>
		/// Disposal is checked both before posting and inside the lambda, because the control can
		/// be disposed between the two.
		/// </summary>
		public void ElapsedOneLastTime()
		{
			if (pbLoad != null && !pbLoad.IsDisposed)
			{
				synchronizationContext.SafePost((obj) =>
				{
					if (pbLoad == null || pbLoad.IsDisposed)
					{
						return;
					}

					this.DoCreateHandle();
					pbLoad.Visible = false;
				}
					, null);
			}
		}

		/// <summary>
		/// Restores the cursor that SetWaitCursor switched to the wait cursor.
		/// </summary>
		public void SuggestionTree_DataIsReady()
		{
			synchronizationContext.SafePost((obj) =>
				{
					Cursor = Cursors.Default;
				}
				, null);
		}

		/// <summary>
		/// A node tag holds either one LinkDescriptor or a list of them; for a list the first entry
		/// is used. The controller is notified even when no page is found, with a null page.
		/// </summary>
		void treeViewAdv_SelectionChanged(object sender, EventArgs e)
		{
			TreeNodeAdv node = treeViewAdv.SelectedNode;
			LinkDescriptor linkDescriptor = null;

			if (node != null)
			{
				SuggNodeLink suggNodeLink = node.Tag as SuggNodeLink;
				if (suggNodeLink != null)
				{
					linkDescriptor = suggNodeLink.Tag as LinkDescriptor;
					if (linkDescriptor == null)
					{
						List<LinkDescriptor> linkDescriptors = suggNodeLink.Tag as List<LinkDescriptor>;
						if (linkDescriptors != null && linkDescriptors.Count > 0)
						{
							linkDescriptor = linkDescriptors[0];
						}
					}
				}
			}

			CrawledPage page = linkDescriptor != null ? linkDescriptor.SourcePage : null;

			controller.OnPageNodeSelected(sender, new CrawledPageEventArgs(page, (FolderDescriptor)null));
		}

		void miCopySourceURL_Click(object sender, EventArgs e)
		{
			controller.CopySourceURL();
		}

		public void CopyToClipboard(string text)
		{
			Helpers.SafeClipboard.SetText(this, text);
		}

		void miBrowseSourceURL_Click(object sender, EventArgs e)
		{
			controller.BrowseSourceURL(Handle);
		}

		void miCopyDestinationURL_Click(object sender, EventArgs e)
		{
			controller.CopyDestinationURL();
		}

		void miBrowseDestinationURL_Click(object sender, EventArgs e)
		{
			controller.BrowseDestinationURL(Handle);
		}

		void miShowInCode_Click(object sender, EventArgs e)
		{
			controller.OnShowInSomewhere(controller.OnShowInCode);
		}

		void miShowInDOM_Click(object sender, EventArgs e)
		{
			controller.OnShowInSomewhere(controller.OnShowInDom);
		}

        public CrawledPage GetSelectedPage()
		{
			return GetSelectedPage(true);
		}

        /// <summary>
        /// A single-link node gives its source page; a group node gives the first descriptor's page
        /// only when alsoInList is true, and otherwise null.
        /// </summary>
        public CrawledPage GetSelectedPage(bool alsoInList)
		{
			if (treeViewAdv.SelectedNode == null)
			{
				return null;
			}

			SuggNodeLink suggNodeLink = treeViewAdv.SelectedNode.Tag as SuggNodeLink;
			if (suggNodeLink == null)
			{
				return null;
			}

			LinkDescriptor desc = GetSelectedLink();

			CrawledPage page = desc != null ? desc.SourcePage : null;

			if (page == null && alsoInList)
			{
				List<LinkDescriptor> descs = suggNodeLink.Tag as List<LinkDescriptor>;
				if (descs != null && descs.Count > 0)
				{
					page = descs[0].SourcePage;
				}
			}

			return page;
		}

        /// <summary>
        /// Returns null for group nodes, whose tag is a list rather than a single descriptor.
        /// </summary>
        public LinkDescriptor GetSelectedLink()
        {
            if (treeViewAdv.SelectedNode == null)
            {
                return null;
            }

            SuggNodeLink suggNodeLink = treeViewAdv.SelectedNode.Tag as SuggNodeLink;
            if (suggNodeLink == null)
            {
                return null;
            }

            LinkDescriptor desc = suggNodeLink.Tag as LinkDescriptor;

            return desc;
        }

		/// <summary>
		/// The node under the cursor is selected first so the menu actions work on it;
		/// GetSelectedPage(false) limits the menu to single-link nodes that have a source page.
		/// </summary>
		void treeViewAdv_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				treeViewAdv.SelectedNode = treeViewAdv.GetNodeAt(e.Location);

				if (treeViewAdv.SelectedNode != null)
				{
					CrawledPage page = GetSelectedPage(false);
					if (page != null)
					{
						List<ToolStripItem> itemsToShow = ChoseMenuItemsForPage(page);
						SiteTree.SetMenuItemsVisibility(contextMenuStrip, itemsToShow);
						contextMenuStrip.Show(treeViewAdv, e.Location);
                    }
				}
			}
		}

		/// <summary>
		/// Returns all six menu items for every page; the page argument is not read.
		/// </summary>
		List<ToolStripItem> ChoseMenuItemsForPage(CrawledPage page)
		{
			List<ToolStripItem> ret = new List<ToolStripItem>()
                            {
                                miCopySourceURL,
                                miBrowseSourceURL,
                                miCopyDestinationURL,
                                miBrowseDestinationURL,
                                miShowInCode, 
                                miShowInDOM,
                            };
			return ret;
		}

        public SuggestionTreeLinksController ItsController
        {
            get { return controller; }
        }

        /// <summary>
        /// The setter ignores its value; the controller is fixed when the constructor runs.
        /// </summary>
        public IController Controller
        {
            get
            {
                return controller;
            }
            set
            {
            }
        }

	    /// <summary>
	    /// Designer components are disposed only when disposing is true, and the controller is
	    /// disposed on every call.
	    /// </summary>
	    protected override void Dispose(bool disposing)
	    {
	        if(disposing && (components != null))
	        {
	            components.Dispose();
	        }
	        controller.Dispose();
	        base.Dispose(disposing);
	    }

		/// <summary>
		/// Designer-style setup; each node control's DataPropertyName names the property it reads
		/// from a node's tag object, and ParentColumn ties it to the column it draws in.
		/// </summary>
		void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(SuggestionTreeLinks));
			this.treeViewAdv = new TreeViewAdv();
			this.treeColName = new TreeColumn();
			this.treeColTopChars = new TreeColumn();
			this.treeColTopWords = new TreeColumn();
			this.treeColSourceUrl = new TreeColumn();
			this.treeColDestinationUrl = new TreeColumn();
			this.treeColAnchorText = new TreeColumn();
			this.treeColCanPassPR = new TreeColumn();
			this.treeColDestinationReceivesPR = new TreeColumn();
			this.treeColDestinationWastesPR = new TreeColumn();
			this.treeColLinkType = new TreeColumn();
			this.treeColNoFollow = new TreeColumn();
			this.treeColTitle = new TreeColumn();
			this.nodeStateIcon = new NodeStateIcon();
			this.nodeTextBoxText = new NodeTextBox();
			this.nodeIntegerTextBoxTopChars = new NodeIntegerTextBox();
			this.nodeIntegerTextBoxTopWords = new NodeIntegerTextBox();
			this.nodeTextBoxSourceUrl = new NodeTextBox();
			this.nodeTextBoxDestinationUrl = new NodeTextBox();
			this.nodeTextBoxAnchorText = new NodeTextBox();
			this.nodeIconCanPassPR = new NodeIcon();
			this.nodeIconDestinationReceivesPR = new NodeIcon();
			this.nodeIconDestinationWastesPR = new NodeIcon();
			this.nodeTextLinkType = new NodeTextBox();
			this.nodeIconNoFollow = new NodeIcon();
			this.nodeTextTitle = new NodeTextBox();
			this.contextMenuStrip = new ContextMenuStrip(this.components);
			this.miCopySourceURL = new ToolStripMenuItem();
			this.miBrowseSourceURL = new ToolStripMenuItem();
			this.miCopyDestinationURL = new ToolStripMenuItem();
			this.miBrowseDestinationURL = new ToolStripMenuItem();
			this.miShowInCode = new ToolStripMenuItem();
			this.miShowInDOM = new ToolStripMenuItem();
			this.toolTip = new ToolTip(this.components);
			this.toolStrip = new ToolStrip();
			this.tsLblGroups = new ToolStripLabel();
			this.tsTxtGroups = new ToolStripTextBox();
			this.toolStripSeparator1 = new ToolStripSeparator();
			this.tsLblLinksFound = new ToolStripLabel();
			this.tsTxtLinksFound = new ToolStripTextBox();
			this.splitContainer = new SplitContainer();
			this.pieChart = new BreakDownPieGraphStringLinks();
			this.pbLoad = new TextProgressBar();
			this.contextMenuStrip.SuspendLayout();
			this.toolStrip.SuspendLayout();
			((ISupportInitialize)(this.splitContainer)).BeginInit();
			this.splitContainer.Panel1.SuspendLayout();
			this.splitContainer.Panel2.SuspendLayout();
			this.splitContainer.SuspendLayout();
			this.SuspendLayout();
			// 
			// treeViewAdv
			// 
			resources.ApplyResources(this.treeViewAdv, "treeViewAdv");
			this.treeViewAdv.BackColor = SystemColors.Window;
			this.treeViewAdv.BackColor2 = SystemColors.Window;
			this.treeViewAdv.BackgroundPaintMode = BackgroundPaintMode.Default;
			this.treeViewAdv.Columns.Add(this.treeColName);
			this.treeViewAdv.Columns.Add(this.treeColTopChars);
			this.treeViewAdv.Columns.Add(this.treeColTopWords);
			this.treeViewAdv.Columns.Add(this.treeColSourceUrl);
			this.treeViewAdv.Columns.Add(this.treeColDestinationUrl);
			this.treeViewAdv.Columns.Add(this.treeColAnchorText);
			this.treeViewAdv.Columns.Add(this.treeColCanPassPR);
			this.treeViewAdv.Columns.Add(this.treeColDestinationReceivesPR);
			this.treeViewAdv.Columns.Add(this.treeColDestinationWastesPR);
			this.treeViewAdv.Columns.Add(this.treeColLinkType);
			this.treeViewAdv.Columns.Add(this.treeColNoFollow);
			this.treeViewAdv.Columns.Add(this.treeColTitle);
			this.treeViewAdv.DefaultToolTipProvider = null;
			this.treeViewAdv.DragDropMarkColor = Color.Black;
			this.treeViewAdv.HighlightColorActive = SystemColors.Highlight;
			this.treeViewAdv.HighlightColorInactive = SystemColors.InactiveBorder;
			this.treeViewAdv.LineColor = SystemColors.ControlDark;
			this.treeViewAdv.Model = null;
			this.treeViewAdv.Name = "treeViewAdv";
			this.treeViewAdv.NodeControls.Add(this.nodeStateIcon);
			this.treeViewAdv.NodeControls.Add(this.nodeTextBoxText);
			this.treeViewAdv.NodeControls.Add(this.nodeIntegerTextBoxTopChars);
			this.treeViewAdv.NodeControls.Add(this.nodeIntegerTextBoxTopWords);
			this.treeViewAdv.NodeControls.Add(this.nodeTextBoxSourceUrl);
			this.treeViewAdv.NodeControls.Add(this.nodeTextBoxDestinationUrl);
			this.treeViewAdv.NodeControls.Add(this.nodeTextBoxAnchorText);
			this.treeViewAdv.NodeControls.Add(this.nodeIconCanPassPR);
			this.treeViewAdv.NodeControls.Add(this.nodeIconDestinationReceivesPR);
			this.treeViewAdv.NodeControls.Add(this.nodeIconDestinationWastesPR);
			this.treeViewAdv.NodeControls.Add(this.nodeTextLinkType);
			this.treeViewAdv.NodeControls.Add(this.nodeIconNoFollow);
			this.treeViewAdv.NodeControls.Add(this.nodeTextTitle);
			this.treeViewAdv.OnVisibleOverride = null;
			this.treeViewAdv.SelectedNode = null;
			this.treeViewAdv.ShowNodeToolTips = true;
			this.treeViewAdv.UseColumns = true;
			this.treeViewAdv.SelectionChanged += new EventHandler(this.treeViewAdv_SelectionChanged);
			this.treeViewAdv.MouseUp += new MouseEventHandler(this.treeViewAdv_MouseUp);
			// 
			// treeColName
			// 
			resources.ApplyResources(this.treeColName, "treeColName");
			this.treeColName.SortOrder = SortOrder.None;
			// 
			// treeColTopChars
			// 
			resources.ApplyResources(this.treeColTopChars, "treeColTopChars");
			this.treeColTopChars.SortOrder = SortOrder.None;
			this.treeColTopChars.TextAlign = HorizontalAlignment.Center;
			// 
			// treeColTopWords
			// 
			resources.ApplyResources(this.treeColTopWords, "treeColTopWords");
			this.treeColTopWords.SortOrder = SortOrder.None;
			this.treeColTopWords.TextAlign = HorizontalAlignment.Center;
			// 
			// treeColSourceUrl
			// 
			resources.ApplyResources(this.treeColSourceUrl, "treeColSourceUrl");
			this.treeColSourceUrl.SortOrder = SortOrder.None;
			// 
			// treeColDestinationUrl
			// 
			resources.ApplyResources(this.treeColDestinationUrl, "treeColDestinationUrl");
			this.treeColDestinationUrl.SortOrder = SortOrder.None;
			// 
			// treeColAnchorText
			// 
			resources.ApplyResources(this.treeColAnchorText, "treeColAnchorText");
			this.treeColAnchorText.SortOrder = SortOrder.None;
			// 
			// treeColCanPassPR
			// 
			resources.ApplyResources(this.treeColCanPassPR, "treeColCanPassPR");
			this.treeColCanPassPR.SortOrder = SortOrder.None;
			this.treeColCanPassPR.TextAlign = HorizontalAlignment.Center;
			// 
			// treeColDestinationReceivesPR
			// 
			resources.ApplyResources(this.treeColDestinationReceivesPR, "treeColDestinationReceivesPR");
			this.treeColDestinationReceivesPR.SortOrder = SortOrder.None;
			this.treeColDestinationReceivesPR.TextAlign = HorizontalAlignment.Center;
			// 
			// treeColDestinationWastesPR
			// 
			resources.ApplyResources(this.treeColDestinationWastesPR, "treeColDestinationWastesPR");
			this.treeColDestinationWastesPR.SortOrder = SortOrder.None;
			this.treeColDestinationWastesPR.TextAlign = HorizontalAlignment.Center;
			// 
			// treeColLinkType
			// 
			resources.ApplyResources(this.treeColLinkType, "treeColLinkType");
			this.treeColLinkType.SortOrder = SortOrder.None;
			// 
			// treeColNoFollow
			// 
			resources.ApplyResources(this.treeColNoFollow, "treeColNoFollow");
			this.treeColNoFollow.SortOrder = SortOrder.None;
			this.treeColNoFollow.TextAlign = HorizontalAlignment.Center;
			// 
			// treeColTitle
			// 
			resources.ApplyResources(this.treeColTitle, "treeColTitle");
			this.treeColTitle.SortOrder = SortOrder.None;
			// 
			// nodeStateIcon
			// 
			this.nodeStateIcon.DataPropertyName = "Image";
			this.nodeStateIcon.LeftMargin = 1;
			this.nodeStateIcon.ParentColumn = this.treeColName;
			this.nodeStateIcon.ScaleMode = ImageScaleMode.Clip;
			// 
			// nodeTextBoxText
			// 
			this.nodeTextBoxText.DataPropertyName = "Text";
			this.nodeTextBoxText.IncrementalSearchEnabled = true;
			this.nodeTextBoxText.LeftMargin = 3;
			this.nodeTextBoxText.ParentColumn = this.treeColName;
			this.nodeTextBoxText.Trimming = StringTrimming.EllipsisCharacter;
			// 
			// nodeIntegerTextBoxTopChars
			// 
			this.nodeIntegerTextBoxTopChars.DataPropertyName = "TopItemChars";
			this.nodeIntegerTextBoxTopChars.IncrementalSearchEnabled = true;
			this.nodeIntegerTextBoxTopChars.LeftMargin = 3;
			this.nodeIntegerTextBoxTopChars.ParentColumn = this.treeColTopChars;
			this.nodeIntegerTextBoxTopChars.TextAlign = HorizontalAlignment.Center;
			// 
			// nodeIntegerTextBoxTopWords
			// 
			this.nodeIntegerTextBoxTopWords.DataPropertyName = "TopItemWords";
			this.nodeIntegerTextBoxTopWords.IncrementalSearchEnabled = true;
			this.nodeIntegerTextBoxTopWords.LeftMargin = 3;
			this.nodeIntegerTextBoxTopWords.ParentColumn = this.treeColTopWords;
			this.nodeIntegerTextBoxTopWords.TextAlign = HorizontalAlignment.Center;
			// 
			// nodeTextBoxSourceUrl
			// 
			this.nodeTextBoxSourceUrl.DataPropertyName = "SourceUrl";
			this.nodeTextBoxSourceUrl.IncrementalSearchEnabled = true;
			this.nodeTextBoxSourceUrl.LeftMargin = 3;
			this.nodeTextBoxSourceUrl.ParentColumn = this.treeColSourceUrl;
			// 
			// nodeTextBoxDestinationUrl
			// 
			this.nodeTextBoxDestinationUrl.DataPropertyName = "DestinationUrl";
			this.nodeTextBoxDestinationUrl.IncrementalSearchEnabled = true;
			this.nodeTextBoxDestinationUrl.LeftMargin = 3;
			this.nodeTextBoxDestinationUrl.ParentColumn = this.treeColDestinationUrl;
			// 
			// nodeTextBoxAnchorText
			// 
			this.nodeTextBoxAnchorText.DataPropertyName = "AnchorText";
			this.nodeTextBoxAnchorText.IncrementalSearchEnabled = true;
			this.nodeTextBoxAnchorText.LeftMargin = 3;
			this.nodeTextBoxAnchorText.ParentColumn = this.treeColAnchorText;
			// 
			// nodeIconCanPassPR
			// 
			this.nodeIconCanPassPR.DataPropertyName = "CanPassPRImg";
			this.nodeIconCanPassPR.LeftMargin = 18;
			this.nodeIconCanPassPR.ParentColumn = this.treeColCanPassPR;
			this.nodeIconCanPassPR.ScaleMode = ImageScaleMode.Clip;
			// 
			// nodeIconDestinationReceivesPR
			// 
			this.nodeIconDestinationReceivesPR.DataPropertyName = "DestinationReceivesPRImg";
			this.nodeIconDestinationReceivesPR.LeftMargin = 18;
			this.nodeIconDestinationReceivesPR.ParentColumn = this.treeColDestinationReceivesPR;
			this.nodeIconDestinationReceivesPR.ScaleMode = ImageScaleMode.Clip;
			// 
			// nodeIconDestinationWastesPR
			// 
			this.nodeIconDestinationWastesPR.DataPropertyName = "DestinationWastesPRImg";
			this.nodeIconDestinationWastesPR.LeftMargin = 18;
			this.nodeIconDestinationWastesPR.ParentColumn = this.treeColDestinationWastesPR;
			this.nodeIconDestinationWastesPR.ScaleMode = ImageScaleMode.Clip;
			// 
			// nodeTextLinkType
			// 
			this.nodeTextLinkType.DataPropertyName = "LinkType";
			this.nodeTextLinkType.IncrementalSearchEnabled = true;
			this.nodeTextLinkType.LeftMargin = 3;
			this.nodeTextLinkType.ParentColumn = this.treeColLinkType;
			// 
			// nodeIconNoFollow
			// 
			this.nodeIconNoFollow.DataPropertyName = "NoFollowImg";
			this.nodeIconNoFollow.LeftMargin = 18;
			this.nodeIconNoFollow.ParentColumn = this.treeColNoFollow;
			this.nodeIconNoFollow.ScaleMode = ImageScaleMode.Clip;
			// 
			// nodeTextTitle
			// 
			this.nodeTextTitle.DataPropertyName = "Title";
			this.nodeTextTitle.IncrementalSearchEnabled = true;
			this.nodeTextTitle.LeftMargin = 3;
			this.nodeTextTitle.ParentColumn = this.treeColTitle;
			// 
			// contextMenuStrip
			// 
			this.contextMenuStrip.Items.AddRange(new ToolStripItem[] {
				this.miCopySourceURL,
				this.miBrowseSourceURL,
				this.miCopyDestinationURL,
				this.miBrowseDestinationURL,
				this.miShowInCode,
				this.miShowInDOM});
			this.contextMenuStrip.Name = "contextMenuStrip";
			resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
			// 
			// miCopySourceURL
			// 
			this.miCopySourceURL.Name = "miCopySourceURL";
			resources.ApplyResources(this.miCopySourceURL, "miCopySourceURL");
			this.miCopySourceURL.Click += new EventHandler(this.miCopySourceURL_Click);
			// 
			// miBrowseSourceURL
			// 
			this.miBrowseSourceURL.Name = "miBrowseSourceURL";
			resources.ApplyResources(this.miBrowseSourceURL, "miBrowseSourceURL");
			this.miBrowseSourceURL.Click += new EventHandler(this.miBrowseSourceURL_Click);
			// 
			// miCopyDestinationURL
			// 
			this.miCopyDestinationURL.Name = "miCopyDestinationURL";
			resources.ApplyResources(this.miCopyDestinationURL, "miCopyDestinationURL");
			this.miCopyDestinationURL.Click += new EventHandler(this.miCopyDestinationURL_Click);
			// 
			// miBrowseDestinationURL
			// 
			this.miBrowseDestinationURL.Name = "miBrowseDestinationURL";
			resources.ApplyResources(this.miBrowseDestinationURL, "miBrowseDestinationURL");
			this.miBrowseDestinationURL.Click += new EventHandler(this.miBrowseDestinationURL_Click);
			// 
			// miShowInCode
			// 
			this.miShowInCode.Name = "miShowInCode";
			resources.ApplyResources(this.miShowInCode, "miShowInCode");
			this.miShowInCode.Click += new EventHandler(this.miShowInCode_Click);
			// 
			// miShowInDOM
			// 
			this.miShowInDOM.Name = "miShowInDOM";
			resources.ApplyResources(this.miShowInDOM, "miShowInDOM");
			this.miShowInDOM.Click += new EventHandler(this.miShowInDOM_Click);
			// 
			// toolStrip
			// 
			this.toolStrip.GripStyle = ToolStripGripStyle.Hidden;
			this.toolStrip.Items.AddRange(new ToolStripItem[] {
				this.tsLblGroups,
				this.tsTxtGroups,
				this.toolStripSeparator1,
				this.tsLblLinksFound,
				this.tsTxtLinksFound});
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
			// tsLblLinksFound
			// 
			this.tsLblLinksFound.Name = "tsLblLinksFound";
			resources.ApplyResources(this.tsLblLinksFound, "tsLblLinksFound");
			// 
			// tsTxtLinksFound
			// 
			this.tsTxtLinksFound.Name = "tsTxtLinksFound";
			this.tsTxtLinksFound.ReadOnly = true;
			resources.ApplyResources(this.tsTxtLinksFound, "tsTxtLinksFound");
			// 
			// splitContainer
			// 
			this.splitContainer.BackColor = SystemColors.ActiveBorder;
			resources.ApplyResources(this.splitContainer, "splitContainer");
			this.splitContainer.FixedPanel = FixedPanel.Panel1;
			this.splitContainer.Name = "splitContainer";
			// 
			// splitContainer.Panel1
			// 
			this.splitContainer.Panel1.BackColor = SystemColors.Control;
			this.splitContainer.Panel1.Controls.Add(this.pieChart);
			// 
			// splitContainer.Panel2
			// 
			this.splitContainer.Panel2.BackColor = SystemColors.Control;
			this.splitContainer.Panel2.Controls.Add(this.pbLoad);
			this.splitContainer.Panel2.Controls.Add(this.toolStrip);
			this.splitContainer.Panel2.Controls.Add(this.treeViewAdv);
			// 
			// pieChart
			// 
			resources.ApplyResources(this.pieChart, "pieChart");
			this.pieChart.BorderStyle = BorderStyle.FixedSingle;
			this.pieChart.Name = "pieChart";
			this.pieChart.ShowLegend = false;
			this.pieChart.UseValues = false;
			// 
			// pbLoad
			// 
			this.pbLoad.ActionText = null;
			this.pbLoad.ForeColor = Color.Black;
			resources.ApplyResources(this.pbLoad, "pbLoad");
			this.pbLoad.Name = "pbLoad";
			this.pbLoad.ShowPercentageOnly = true;
			this.pbLoad.Step = 1;
			// 
			// SuggestionTreeLinks
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.splitContainer);
			this.Name = "SuggestionTreeLinks";
			this.contextMenuStrip.ResumeLayout(false);
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			this.splitContainer.Panel1.ResumeLayout(false);
			this.splitContainer.Panel2.ResumeLayout(false);
			this.splitContainer.Panel2.PerformLayout();
			((ISupportInitialize)(this.splitContainer)).EndInit();
			this.splitContainer.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
