/*
 * Shows grouped links in two synchronized views: a pie chart on one side of a splitter and a tree
 * grid on the other, with a read-only toolbar of group and link counts above the grid and a
 * percentage bar laid over the centre. The view mostly forwards settings and data to its
 * SuggestionTreeLinksController, which keeps the link dictionary, total and label functions.
 * BuildModel takes those values back from the controller and hands them to a
 * SuggestionTreeLinksModelBuilder, which fills a fresh TreeGridItemCollection and reports progress
 * to the overlay bar. UI changes go through SafeEtoGui posts so they can be requested from any
 * thread. Selections and right-click menu commands are turned into LinkDescriptor or CrawledPage
 * values and passed back to the controller.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Eto.Drawing;
using Eto.Forms;
using BrameVel.BL;
using BrameVel.BL.Links;
using BrameVel.EtoFormGui.Forms;
using BrameVel.EtoFormGui.Helpers;
using BrameVel.Spider.DB.Entities;
using BrameVel.Spider.Events;
using BrameVel.Spider.Folder;
using BrameVel.Spider.Links;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.GuiInterfaces;
using System.ComponentModel;

namespace BrameVel.EtoFormGui.Controls
{
    public partial class SuggestionTreeLinks : PixelLayout, ISuggestionTreeLinksView, IView, ICloseView, ITabFormRef
    {
        /// <summary>
        /// Created first in the constructor and replaced only through the Controller setter; the
        /// forwarding methods use it without a null check.
        /// </summary>
        SuggestionTreeLinksController controller;
        private ITabForm tabForm;
        /// <summary>
        /// Replaced by BuildModel and CreateNewModel; only BuildModel also binds the new collection
        /// to the grid.
        /// </summary>
        private TreeGridItemCollection model;
        private SuggestionTreeLinksModelBuilder builder;
        /// <summary>
        /// Captured on the constructing thread, or a plain SynchronizationContext when that thread
        /// has none; only ElapsedOneLastTime posts through it.
        /// </summary>
        private SynchronizationContext synchronizationContext;
        /// <summary>
        /// These commands are what the context menu items run; their MenuText is kept equal to the
        /// item text in Instance_LanguageChanged.
        /// </summary>
        private Command cmdCopySourceURL;
        private Command cmdBrowseSourceURL;
        private Command cmdCopyDestinationURL;
        private Command cmdBrowseDestinationURL;
        private Command cmdShowInCode;
        private Command cmdShowInDOM;
        const int maxKeyLength = 2046;
        /// <summary>
        /// The Show flags take effect only when SetAllColumnsVisibility is called; ShowTopItemWords
        /// is also copied to the builder on each BuildModel.
        /// </summary>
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

        /// <summary>
        /// These three properties pass straight through to pieChart, which exists only once
        /// InitializeComponent has run in the constructor.
        /// </summary>
        public BrameVel.WinFormGui.Controls.LegendPositionEnum LegendPosition
        {
            get { return pieChart.LegendPosition; }
            set { pieChart.LegendPosition = value; }
        }

        public int MinDistanceFromBorder
        {
            get { return pieChart.MinDistanceFromBorder; }
            set { pieChart.MinDistanceFromBorder = value; }
        }

        public bool UseValues
        {
            get { return pieChart.UseValues; }
            set { pieChart.UseValues = value; }
        }

        /// <summary>
        /// The label function goes to both the chart and the controller; BuildModel copies the
        /// controller's copy into the builder, so it must be set before the model is built.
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

        /// <summary>
        /// Kept on the controller and copied into the builder on each BuildModel, so a change shows
        /// only after the next build.
        /// </summary>
        public void SetEmptyTextFuncText(Func<string> emptyTextFunc)
        {
            controller.EmptyTextFunc = emptyTextFunc;
        }

        public void GraphPieChart()
        {
            if (pieChart != null)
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

        static void SetColumnVisibility(bool showIt, GridColumn treeColumn)
        {
            treeColumn.Visible = showIt;
        }

        /// <summary>
        /// BuildModel reads this dictionary and total back from the controller; while the
        /// dictionary is null, a build leaves the grid bound to an empty collection.
        /// </summary>
        public void SetDictionary(Dictionary<string, List<LinkDescriptor>> dic, int preComputedTotal)
        {
            controller.SetDictionary(dic, preComputedTotal);
        }

        public void DoCreateHandle()
        {
        }

        /// <summary>
        /// Posted rather than set directly so workers can call it; the same holds for
        /// SetTxtLinksFoundText.
        /// </summary>
        public void SetTxtGroupsText(string text)
        {
            SafeEtoGui.SafePost(() => { tsTxtGroups.Text = text; });
        }

        public void SetTxtLinksFoundText(string text)
        {
            SafeEtoGui.SafePost(() => { tsTxtLinksFound.Text = text; });
        }

        /// <summary>
        /// The function is invoked once here for the header and kept for the controller; a later
        /// Instance_LanguageChanged call resets the header from resources.
        /// </summary>
        public void SetDupValueName(Func<string> dupValueNameFunc)
        {
            controller.DupValueNameFunc = dupValueNameFunc;
            treeColName.HeaderText = dupValueNameFunc.Invoke();
        }

        /// <summary>
        /// Applies all eleven Show flags to their columns; the name column is not in the list and
        /// keeps its own visibility.
        /// </summary>
        public void SetAllColumnsVisibility()
        {
            SetColumnVisibility(this.ShowTopItemChars, this.treeColTopChars);
            SetColumnVisibility(this.ShowTopItemWords, this.treeColTopWords);
            SetColumnVisibility(this.ShowSourceUrl, this.treeColSourceUrl);
            SetColumnVisibility(this.ShowDestinationUrl, this.treeColDestinationUrl);

            SetColumnVisibility(this.ShowAnchorText, this.treeColAnchorText);
            SetColumnVisibility(this.ShowNoFollow, this.treeColNoFollow);
            SetColumnVisibility(this.ShowCanPassPR, this.treeColCanPassPR);
            SetColumnVisibility(this.ShowDestinationReceivesPR, this.treeColDestinationReceivesPR);
            SetColumnVisibility(this.ShowDestinationWastesPR, this.treeColDestinationWastesPR);
            SetColumnVisibility(this.ShowTitle, this.treeColTitle);
            SetColumnVisibility(this.ShowLinkType, this.treeColLinkType);
            
        }

        /// <summary>
        /// Called for each builder progress step; it writes the new percentage to the bar's
        /// controller directly, without a post.
        /// </summary>
        void builder_PercentageChanged(object sender, ProgressionEventArgs e)
        {
            int val = SafeEtoGui.SafeSendReturnValue<int>(() => pbLoad.GetValue(), false);
            pbLoad.Controller.Percentage = e.Percentage;
        }

        /// <summary>
        /// The loaded flag lets controller.OnLoad run only on the first load, even if the base
        /// OnLoad fires again for this control.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (loaded)
            {
                return;
            }
            controller.OnLoad();

            loaded = true;
        }

        public bool IsDesignMode
        {
            get { return false; }
        }

        /// <summary>
        /// Swaps the splitter's first panel between the chart and null; the pieChart field keeps
        /// the instance, so it can be shown again.
        /// </summary>
        public void PieChartVisibility(bool visible)
        {
            SafeEtoGui.SafePost(() => splitContainer.Panel1 = visible ? pieChart : null);
        }

        public void PrepareIfNeeded()
        {
            controller.PrepareIfNeeded();
        }

        /// <summary>
        /// Same effect as StopBuilder: both stop the builder's current run.
        /// </summary>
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
        /// Only replaces the field; the grid stays bound to its previous collection until
        /// BuildModel binds a new one.
        /// </summary>
        public void CreateNewModel()
        {
            model = new TreeGridItemCollection();
        }

        public void SetIsSelectedFunc(Func<bool> isSelectedFunc)
        {
            controller.SetIsSelectedFunc(isSelectedFunc);
        }

        public void SetLoadProgressPosition()
        {
        }

        public void SetWaitCursor()
        {
        }

        public void SetProgressBarToMaxValue()
        {
            SafeEtoGui.SafePost(() => { pbLoad.SetValue(pbLoad.Maximum); });
        }

        /// <summary>
        /// Shows the bar at zero, binds a new collection, then restarts the builder on it when the
        /// controller has a dictionary.
        /// </summary>
        public void BuildModel()
        {
            SafeEtoGui.SafePost(() =>
            {
                pbLoad.SetValue(0);
                pbLoad.Visible = true;
            });
            // A local copy is captured so the posted binding uses exactly this collection, even if
            // the field is replaced before the post runs.
            var model = new TreeGridItemCollection();
            this.model = model;
            SafeEtoGui.SafePost(() =>
            {
                treeViewAdv.DataStore = model;
            });
            // With no dictionary the grid is left empty and the bar stays shown at zero until
            // ElapsedOneLastTime hides it.
            if(controller.Dic != null)
            {
                // Stops any earlier run before the builder's functions and flag are changed and a
                // new fill starts.
                builder.Stop();
                builder.EmptyTextFunc = controller.EmptyTextFunc;
                builder.LabelFunc = controller.LabelFunc;
                builder.ShowTopItemWords = ShowTopItemWords;
                builder.Start(model, controller.Dic, controller.PreComputedTotal);
                SafeEtoGui.SafePost(() =>
                {
                    treeViewAdv.ReloadData();
                });
            }
        }

        /// <summary>
        /// Checks for disposal before posting and again inside the callback, because the bar may be
        /// disposed between the two. Posts through the captured context rather than the default
        /// overload.
        /// </summary>
        public void ElapsedOneLastTime()
        {
            if (pbLoad != null && !pbLoad.IsFormDisposed)
            {
                SafeEtoGui.SafePost(synchronizationContext, (obj) =>
                {
                    if (pbLoad != null && !pbLoad.IsFormDisposed)
                    {
                        pbLoad.Visible = false;
                    }
                }, null);
            }
        }

        /// <summary>
        /// Only puts the cursor back to the default; the data itself has already been set by the
        /// builder.
        /// </summary>
        public void SuggestionTree_DataIsReady()
        {
            SafeEtoGui.SafePost(() =>
            {
                // restore the original mouse cursor
                Cursor = Cursors.Default;
            });
        }

        /// <summary>
        /// A node's Tag holds one LinkDescriptor for a single link or a List of them for a group;
        /// for a group the first entry stands for the whole node.
        /// </summary>
        void treeViewAdv_SelectedItemChanged(object sender, EventArgs e)
        {
            // get the currently selected node
            var selItem = treeViewAdv.SelectedItem as SuggNodeLink;
            LinkDescriptor linkDescriptor = null;
            if (selItem != null)
            {
                linkDescriptor = selItem.Tag as LinkDescriptor;
                if (linkDescriptor == null)
                {
                    var list = selItem.Tag as List<LinkDescriptor>;
                    if (list != null && list.Count > 0)
                    {
                        linkDescriptor = list[0];
                    }
                }
            }
            // When nothing usable is selected, the controller is still told, with a null page.
            CrawledPage ourSelectedPage = linkDescriptor != null ? linkDescriptor.SourcePage : null;
            controller.OnPageNodeSelected(sender, new CrawledPageEventArgs(ourSelectedPage, null));
        }
        

        /// <summary>
        /// Both Show In handlers pass the matching controller method to OnShowInSomewhere, which
        /// decides how it is called.
        /// </summary>
        private void miShowInCode_Click(object sender, EventArgs e)
        {
            controller.OnShowInSomewhere(controller.OnShowInCode);
        }

        private void miShowInDOM_Click(object sender, EventArgs e)
        {
            controller.OnShowInSomewhere(controller.OnShowInDom);
        }

        private void miCopySourceURL_Click(object sender, EventArgs e)
        {
            controller.CopySourceURL();
        }

        /// <summary>
        /// A new Clipboard object is made for each copy, and its text is set to the given string.
        /// </summary>
        public void CopyToClipboard(string text)
        {
            new Clipboard().Text = text;
        }

        /// <summary>
        /// The control's native handle goes to the controller with the browse request, as it does
        /// for the destination URL.
        /// </summary>
        private void miBrowseSourceURL_Click(object sender, EventArgs e)
        {
            controller.BrowseSourceURL(NativeHandle);
        }

        private void miCopyDestinationURL_Click(object sender, EventArgs e)
        {
            controller.CopyDestinationURL();
        }

        private void miBrowseDestinationURL_Click(object sender, EventArgs e)
        {
            controller.BrowseDestinationURL(NativeHandle);
        }

        /// <summary>
        /// Only dummy nodes are restyled, in italic gray; every other cell keeps the grid's default
        /// font and colour.
        /// </summary>
        void treeViewAdv_CellFormatting(object sender, GridCellFormatEventArgs e)
        {
            var node = e.Item as SuggNodeLink;
            if (node != null && node.IsDummy)
            {
                e.Font = new Font(e.Font.Family, e.Font.Size, FontStyle.Italic, FontDecoration.None);
                e.ForegroundColor = Colors.Gray;
            }
        }

        public CrawledPage GetSelectedPage()
        {
            // The default also looks inside group lists, so a group node yields the source page of
            // its first link.
            return GetSelectedPage(true);
        }

        /// <summary>
        /// Example: a node tagged with a List of three links gives a null link, so with alsoInList
        /// true the result is the first link's SourcePage and with false it is null.
        /// </summary>
        public CrawledPage GetSelectedPage(bool alsoInList)
        {
            if (treeViewAdv.SelectedItem == null)
            {
                return null;
            }
            var selItem = treeViewAdv.SelectedItem as SuggNodeLink;
            if (selItem == null)
            {
                return null;
            }
            LinkDescriptor linkDescriptor = GetSelectedLink();
            CrawledPage ourSelectedPage = linkDescriptor != null ? linkDescriptor.SourcePage : null;
            if (ourSelectedPage == null && alsoInList)
            {
                var list = selItem.Tag as List<LinkDescriptor>;
                if (list != null && list.Count > 0)
                {
                    ourSelectedPage = list[0].SourcePage;
                }
            }
            return ourSelectedPage;
        }

        /// <summary>
        /// Returns a link only when the node's Tag is one LinkDescriptor; group nodes tagged with a
        /// List give null.
        /// </summary>
        public LinkDescriptor GetSelectedLink()
        {
            if (treeViewAdv.SelectedItem == null)
            {
                return null;
            }
            var selItem = treeViewAdv.SelectedItem as SuggNodeLink;
            if (selItem == null)
            {
                return null;
            }
            LinkDescriptor linkDescriptor = selItem.Tag as LinkDescriptor;
            return linkDescriptor;
        }

        /// <summary>
        /// Wired to MouseDown in the constructor. On an Alternate-button press it first selects the
        /// node under the pointer, so GetSelectedPage and later command handlers act on that node.
        /// </summary>
        void treeViewAdv_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Buttons == MouseButtons.Alternate)
            {
                var node = treeViewAdv.GetCellAt(e.Location).Item as SuggNodeLink;
                if (node != null)
                {
                    if (treeViewAdv.SelectedItem != node)
                    {
                        treeViewAdv.SelectedItem = node;
                    }

                    // The menu is rebuilt on each click. GetSelectedPage(false) means it opens
                    // only for nodes tagged with a single link that has a source page.
                    contextMenu.Items.Clear();
                    var selectedPage = GetSelectedPage(false);
                    if (selectedPage != null)
                    {
                        foreach (var item in ChoseMenuItemsForPage(selectedPage))
                        {
                            contextMenu.Items.Add(item);
                        }
                        contextMenu.Show(treeViewAdv, e.Location);
                    }
                } 
            }
        }

        /// <summary>
        /// Returns the same six menu items, in this order, for any page.
        /// </summary>
        private List<MenuItem> ChoseMenuItemsForPage(CrawledPage page)
        {
            return new List<MenuItem>
            {
                this.miCopySourceURL, this.miBrowseSourceURL, this.miCopyDestinationURL,
                this.miBrowseDestinationURL, this.miShowInCode, this.miShowInDOM
            };
        }

        /// <summary>
        /// Reloads every header, label and menu text from the resources for this type. Each menu
        /// item and its command get the same string.
        /// </summary>
        private void Instance_LanguageChanged(object sender, EventArgs e)
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SuggestionTreeLinks));
            tsLblGroups.Text = resources.GetString("tsLblGroups.Text");
            tsLblLinksFound.Text = resources.GetString("tsLblLinksFound.Text");
            treeColName.HeaderText = resources.GetString("treeColName.Header");
            treeColTopChars.HeaderText = resources.GetString("treeColTopChars.Header");
            treeColTopWords.HeaderText = resources.GetString("treeColTopWords.Header");
            treeColSourceUrl.HeaderText = resources.GetString("treeColSourceUrl.Header");
            treeColDestinationUrl.HeaderText = resources.GetString("treeColDestinationUrl.Header");

            treeColAnchorText.HeaderText = resources.GetString("treeColAnchorText.Header");
            treeColCanPassPR.HeaderText = resources.GetString("treeColCanPassPR.Header");
            treeColDestinationReceivesPR.HeaderText = resources.GetString("treeColDestinationReceivesPR.Header");
            treeColDestinationWastesPR.HeaderText = resources.GetString("treeColDestinationWastesPR.Header");
            treeColLinkType.HeaderText = resources.GetString("treeColLinkType.Header");
            treeColNoFollow.HeaderText = resources.GetString("treeColNoFollow.Header");
            treeColTitle.HeaderText = resources.GetString("treeColTitle.Header");

            miCopySourceURL.Text = cmdCopySourceURL.MenuText = resources.GetString("miCopySourceURL.Text");
            miBrowseSourceURL.Text = cmdBrowseSourceURL.MenuText = resources.GetString("miBrowseSourceURL.Text");
            miCopyDestinationURL.Text = cmdCopyDestinationURL.MenuText = resources.GetString("miCopyDestinationURL.Text");
            miBrowseDestinationURL.Text = cmdBrowseDestinationURL.MenuText = resources.GetString("miBrowseDestinationURL.Text");
            miShowInCode.Text = cmdShowInCode.MenuText = resources.GetString("miShowInCode.Text");
            miShowInDOM.Text = cmdShowInDOM.MenuText = resources.GetString("miShowInDOM.Text");
        }

        public SuggestionTreeLinksController ItsController => controller;

        public void CloseForm()
        {
        }

        /// <summary>
        /// The IsDisposed check stops a second Dispose call when DisposeForm is called more than
        /// once.
        /// </summary>
        public void DisposeForm()
        {
            if (!IsDisposed)
            {
                Dispose();
            }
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
        /// The setter casts, so a controller of any other type throws InvalidCastException.
        /// </summary>
        public IController Controller
        {
            get { return controller; }
            set { controller = (SuggestionTreeLinksController)value; }
        }

        public ITabForm TabForm
        {
            get { return tabForm; }
            set { tabForm = value; }
        }

        /// <summary>
        /// The order matters: the controller comes first, InitializeComponent must create pieChart,
        /// the grid and the bar before they are used, and the language texts are applied only after
        /// the menu items exist.
        /// </summary>
        public SuggestionTreeLinks()
        {
            this.controller = new SuggestionTreeLinksController(this);
            this.synchronizationContext = SynchronizationContext.Current;
            if (synchronizationContext == null)
                synchronizationContext = new SynchronizationContext();

            bmpToolbarSeparator = Eto.Drawing.Bitmap.FromResource("BrameVel.EtoFormGui.Images.ToolbarSeparator.png");
            InitializeComponent();

            // Each cell reads a fixed index of the row's Values: the name column shows an image at
            // 0 and text at 1, and the other columns read 2 through 12 in order. For example,
            // Values[6] appears under anchor text, so the builder must fill rows in this layout.
            this.treeViewAdv.Columns.Add(this.treeColName = new GridColumn() { DataCell = new ImageTextCell(0, 1), AutoSize = true, Width = 300, Resizable = true, Editable = false });
            this.treeViewAdv.Columns.Add(this.treeColTopChars = new GridColumn() { DataCell = new TextBoxCell(2) { TextAlignment = TextAlignment.Center }, AutoSize = true, Width = 100, Resizable = true, Editable = false });
            this.treeViewAdv.Columns.Add(this.treeColTopWords = new GridColumn() { DataCell = new TextBoxCell(3) { TextAlignment = TextAlignment.Center }, AutoSize = true, Width = 100, Resizable = true, Editable = false });
            this.treeViewAdv.Columns.Add(this.treeColSourceUrl = new GridColumn() { DataCell = new TextBoxCell(4) { TextAlignment = TextAlignment.Left }, AutoSize = true, Width = 300, Resizable = true, Editable = false });
            this.treeViewAdv.Columns.Add(this.treeColDestinationUrl = new GridColumn() { DataCell = new TextBoxCell(5) { TextAlignment = TextAlignment.Left }, AutoSize = true, Width = 300, Resizable = true, Editable = false });
            this.treeViewAdv.Columns.Add(this.treeColAnchorText = new GridColumn() { DataCell = new TextBoxCell(6) { TextAlignment = TextAlignment.Left }, AutoSize = true, Width = 200, Resizable = true, Editable = false });
            this.treeViewAdv.Columns.Add(this.treeColCanPassPR = new GridColumn() { DataCell = new ImageViewCell(7), AutoSize = true, Width = 50, Resizable = true, Editable = false });
            this.treeViewAdv.Columns.Add(this.treeColDestinationReceivesPR = new GridColumn() { DataCell = new ImageViewCell(8), AutoSize = true, Width = 50, Resizable = true, Editable = false });
            this.treeViewAdv.Columns.Add(this.treeColDestinationWastesPR = new GridColumn() { DataCell = new ImageViewCell(9), AutoSize = true, Width = 50, Resizable = true, Editable = false });
            this.treeViewAdv.Columns.Add(this.treeColLinkType = new GridColumn() { DataCell = new TextBoxCell(10), AutoSize = true, Width = 100, Resizable = true, Editable = false });
            this.treeViewAdv.Columns.Add(this.treeColNoFollow = new GridColumn() { DataCell = new ImageViewCell(11), AutoSize = true, Width = 50, Resizable = true, Editable = false });
            this.treeViewAdv.Columns.Add(this.treeColTitle = new GridColumn() { DataCell = new TextBoxCell(12), AutoSize = true, Width = 100, Resizable = true, Editable = false });   
    
            // Expanding or collapsing a row replaces its Values[0] image; the second GetBitmapTree
            // argument follows the new state.
            this.treeViewAdv.Expanded += (sender, e) =>
            {
                var item = e.Item as TreeGridItem;
                var imaged = item.Values;
                imaged[0] = StatusCodeEtoHelper.GetBitmapTree(false, true);
            };
            this.treeViewAdv.Collapsed += (sender, e) =>
            {
                var item = e.Item as TreeGridItem;
                var imaged = item.Values;
                imaged[0] = StatusCodeEtoHelper.GetBitmapTree(false, false);
            };
            // A fixed row height is set only on the WPF platform; other platforms keep their
            // default.
            if (this.Platform.IsWpf)
            {
                this.treeViewAdv.RowHeight = 19;
            }
            this.treeViewAdv.SelectedItemChanged += new System.EventHandler<System.EventArgs>(this.treeViewAdv_SelectedItemChanged);
            this.treeViewAdv.MouseDown += new System.EventHandler<MouseEventArgs>(treeViewAdv_MouseUp);
            this.pieChart.MinDistanceFromBorder = 50;
            // Taken from the chart size set in InitializeComponent: 400 by 200 gives a ratio of
            // 2.0.
            this.controller.ChartRatioWH = (double)pieChart.Width / (double)pieChart.Height;
            builder = new SuggestionTreeLinksModelBuilder();
            // Progress from every builder run goes to builder_PercentageChanged, which drives the
            // pbLoad overlay.
            builder.PercentageChanged += new System.EventHandler<ProgressionEventArgs>(builder_PercentageChanged);
            contextMenu = new ContextMenu();

            cmdCopySourceURL = new Command();
            cmdBrowseSourceURL = new Command();
            cmdCopyDestinationURL = new Command();
            cmdBrowseDestinationURL = new Command();
            cmdShowInCode = new Command();
            cmdShowInDOM = new Command();

            this.miCopySourceURL = new ButtonMenuItem();
            miCopySourceURL.Command = cmdCopySourceURL;

            this.miBrowseSourceURL = new ButtonMenuItem();
            miBrowseSourceURL.Command = cmdBrowseSourceURL;

            this.miCopyDestinationURL = new ButtonMenuItem();
            miCopyDestinationURL.Command = cmdCopyDestinationURL;

            this.miBrowseDestinationURL = new ButtonMenuItem();
            miBrowseDestinationURL.Command = cmdBrowseDestinationURL;

            this.miShowInCode = new ButtonMenuItem();
            miShowInCode.Command = cmdShowInCode;

            this.miShowInDOM = new ButtonMenuItem();
            miShowInDOM.Command = cmdShowInDOM;

            cmdCopySourceURL.Executed += miCopySourceURL_Click;
            cmdBrowseSourceURL.Executed += miBrowseSourceURL_Click;
            cmdCopyDestinationURL.Executed += miCopyDestinationURL_Click;
            cmdBrowseDestinationURL.Executed += miBrowseDestinationURL_Click;
            cmdShowInCode.Executed += miShowInCode_Click;
            cmdShowInDOM.Executed += miShowInDOM_Click;

            // Cleared here so the first OnLoad goes on to call controller.OnLoad.
            this.loaded = false;
            // Called directly once, after the commands and menu items exist, because it writes
            // their text.
            this.Instance_LanguageChanged(this, EventArgs.Empty);

            this.treeViewAdv.CellFormatting += new System.EventHandler<GridCellFormatEventArgs>(this.treeViewAdv_CellFormatting);
        }

        private bool loaded;
        private Splitter splitContainer;
        private BreakDownPieGraphStringLinks pieChart;
        private TreeGridView treeViewAdv;
        private GridColumn treeColName;
        private GridColumn treeColTopChars;
        private GridColumn treeColTopWords;
        private GridColumn treeColSourceUrl;
        private GridColumn treeColDestinationUrl;
        private GridColumn treeColAnchorText;
        private GridColumn treeColCanPassPR;
        private GridColumn treeColDestinationReceivesPR;
        private GridColumn treeColDestinationWastesPR;
        private GridColumn treeColLinkType;
        private GridColumn treeColNoFollow;
        private GridColumn treeColTitle;
        /// <summary>
        /// pbLoad and overlayPanel refer to the same progress bar instance, assigned together in
        /// InitializeComponent.
        /// </summary>
        private TextProgressBarView pbLoad;
        private ButtonMenuItem miCopySourceURL;
        private ButtonMenuItem miBrowseSourceURL;
        private ButtonMenuItem miCopyDestinationURL;
        private ButtonMenuItem miBrowseDestinationURL;
        private ButtonMenuItem miShowInCode;
        private ButtonMenuItem miShowInDOM;
        private ContextMenu contextMenu;
        private Label tsLblGroups;
        private TextBox tsTxtGroups;
        private Bitmap bmpToolbarSeparator;
        private Label tsLblLinksFound;
        private TextBox tsTxtLinksFound;
        /// <summary>
        /// pl is this control; backgroundLayout is the same Splitter as splitContainer.
        /// </summary>
        private PixelLayout pl;
        private Splitter backgroundLayout;
        private TextProgressBarView overlayPanel;

        /// <summary>
        /// Places the splitter and the progress bar at the origin of this PixelLayout; the bar is
        /// added second so it is drawn above. Panel2 stacks the count toolbar over the stretching
        /// grid. On resize the splitter is sized to the control and the 300-wide bar is centered:
        /// at 800 by 600, x is (800 - 300) / 2 = 250 and y is (600 minus bar height) / 2.
        /// </summary>
        private void InitializeComponent()
        {
            this.pl = this;
            this.backgroundLayout = this.splitContainer = new Splitter { Position = 250 };
            this.splitContainer.Panel1 = this.pieChart = new BreakDownPieGraphStringLinks { Size = new Eto.Drawing.Size(400, 200) };

            var outerStack = new StackLayout { HorizontalContentAlignment = HorizontalAlignment.Stretch, Padding = new Padding(0, 6, 0, 0), Spacing = 6 };
            var toolbarGroup = new StackLayout { Orientation = Orientation.Horizontal, HorizontalContentAlignment = HorizontalAlignment.Stretch, VerticalContentAlignment = VerticalAlignment.Center, Spacing = 6 };
            toolbarGroup.Items.Add(new StackLayoutItem(this.tsLblGroups = new Label(), false));
            toolbarGroup.Items.Add(new StackLayoutItem(this.tsTxtGroups = new TextBox { Width = 100, BackgroundColor = SystemColors.Control, ReadOnly = true, TextAlignment = TextAlignment.Center }, false));
            toolbarGroup.Items.Add(new ImageView { Image = this.bmpToolbarSeparator, Width = 11, Height = 22 });
            toolbarGroup.Items.Add(new StackLayoutItem(this.tsLblLinksFound = new Label(), false));

            toolbarGroup.Items.Add(new StackLayoutItem(this.tsTxtLinksFound = new TextBox { Width = 100, BackgroundColor = SystemColors.Control, ReadOnly = true, TextAlignment = TextAlignment.Center }, false));
            outerStack.Items.Add(new StackLayoutItem(toolbarGroup, false));
            outerStack.Items.Add(new StackLayoutItem(this.treeViewAdv = new TreeGridView(), VerticalAlignment.Stretch, true));
            this.splitContainer.Panel2 = outerStack;

            int overlayPanelWidth = 300;

            this.overlayPanel = this.pbLoad = new TextProgressBarView { ShowPercentageOnly = true, Width = overlayPanelWidth, Visible = false };

            pl.Add(this.backgroundLayout, new Point(0, 0));

            pl.Add(this.overlayPanel, new Point(0, 0));

            pl.SizeChanged += (sender, e) =>
            {
                // matches parent
                backgroundLayout.Size = new Size(pl.Width, pl.Height);

                // position in center
                pl.Move(overlayPanel, new Point((pl.Width - overlayPanelWidth) / 2, (pl.Height - overlayPanel.Height) / 2));
            };
        }
    }
}
