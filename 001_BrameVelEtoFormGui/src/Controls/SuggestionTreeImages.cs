using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Threading;
using Eto.Drawing;
using Eto.Forms;
using BrameVel.BL;
using BrameVel.BL.Descriptors;
using BrameVel.EtoFormGui.Forms;
using BrameVel.EtoFormGui.Helpers;
using BrameVel.Spider.DB.Entities;
using BrameVel.Spider.Events;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.GuiInterfaces;

namespace BrameVel.EtoFormGui.Controls
{
	public partial class SuggestionTreeImages : PixelLayout, ISuggestionTreeImagesView, IView, ICloseView, ITabFormRef
	{
		private SuggestionTreeImagesController controller;
		private ITabForm tabForm;
		public bool ShowPageUrl { get; set; }
		public bool ShowImageUrl { get; set; }
		public bool ShowAltText { get; set; }
		public bool ShowTitle { get; set; }
		public bool ShowWidth { get; set; }
		public bool ShowHeight { get; set; }

		private TreeGridItemCollection model;
		SuggestionTreeImagesModelBuilder builder;
		SynchronizationContext synchronizationContext; //UI Thread Synchronization Context
		private Command cmdCopyPageURL, cmdBrowsePageURL, cmdCopyImageURL, cmdBrowseImageURL, cmdShowInCode, cmdShowInDOM;
#pragma warning disable CA1805 // Do not initialize unnecessarily
		const int maxKeyLength = 2046;

		public SuggestionTreeImages()
		{
			controller = new SuggestionTreeImagesController(this);
			synchronizationContext = SynchronizationContext.Current;
			if (synchronizationContext == null)
				synchronizationContext = new SynchronizationContext();

			bmpToolbarSeparator = Bitmap.FromResource("BrameVel.EtoFormGui.Images.ToolbarSeparator.png", (Assembly)null);

			InitializeComponent();

			treeViewAdv.Columns.Add(treeColName = new GridColumn
			{
				DataCell = new ImageTextCell(0, 1),
				#if __MonoCS__
				AutoSize = false, Width = 300,
				#else
				AutoSize = true, Width = 400,
				#endif
				Resizable = true, Editable = false
			});
			treeViewAdv.Columns.Add(treeColPageUrl = new GridColumn
			{
				DataCell = new TextBoxCell(2),
				AutoSize = true, Width = 300,
				Resizable = true, Editable = false });
			treeViewAdv.Columns.Add(treeColImageUrl = new GridColumn
			{
				DataCell = new TextBoxCell(3),
				#if __MonoCS__
				AutoSize = false, Width = 300,
				#else
				AutoSize = true, Width = 300,
				#endif
				Resizable = true, Editable = false
			});
			treeViewAdv.Columns.Add(treeColAltText = new GridColumn
			{
				DataCell = new TextBoxCell(4),
				AutoSize = true, Width = 200,
				Resizable = true, Editable = false
			});
			treeViewAdv.Columns.Add(treeColTitle = new GridColumn
			{
				DataCell = new TextBoxCell(5),
				AutoSize = true, Width = 200,
				Resizable = true, Editable = false
			});
			treeViewAdv.Columns.Add(treeColWidth = new GridColumn
			{
				DataCell = new TextBoxCell(6){ TextAlignment = TextAlignment.Center },
				AutoSize = true, Width = 60,
				Resizable = true, Editable = false
			});
			treeViewAdv.Columns.Add(treeColHeight = new GridColumn
			{
				DataCell = new TextBoxCell(7){ TextAlignment = TextAlignment.Center },
				AutoSize = true, Width = 60,
				Resizable = true, Editable = false
			});

			treeViewAdv.Expanded += (sender, e) =>
			{
				var gridItem = e.Item as TreeGridItem;
				IList<object> itemValues = gridItem.Values;
				itemValues[0] = StatusCodeEtoHelper.GetBitmapTree(false, true);
			};
			treeViewAdv.Collapsed += (sender, e) =>
			{
				var gridItem = e.Item as TreeGridItem;
				IList<object> itemValues = gridItem.Values;
				itemValues[0] = StatusCodeEtoHelper.GetBitmapTree(false, false);
			};

			if (Platform.IsWpf)
				treeViewAdv.RowHeight = 19; //Needed to avoid clipping last icon.

			#pragma warning disable CA1416 // This call is unsupported on: 'android', 'browser', 'ios', 'maccatalyst', 'tvos'.
			treeViewAdv.SelectedItemChanged += treeViewAdv_SelectedItemChanged;
			treeViewAdv.MouseDown += treeViewAdv_MouseUp;
			#pragma warning restore CA1416 // This call is unsupported on: 'android', 'browser', 'ios', 'maccatalyst', 'tvos'.
			pieChart.MinDistanceFromBorder = 50;

			builder = new SuggestionTreeImagesModelBuilder();
			builder.PercentageChanged += new EventHandler<ProgressionEventArgs>(builder_PercentageChanged);

			contextMenu = new ContextMenu();
			cmdCopyPageURL = new Command();
			cmdBrowsePageURL = new Command();
			cmdCopyImageURL = new Command();
			cmdBrowseImageURL = new Command();
			cmdShowInCode = new Command();
			cmdShowInDOM = new Command();
			cmdCopyPageURL.Executed += new System.EventHandler<EventArgs>(miCopyPageURL_Click);
			cmdBrowsePageURL.Executed += new System.EventHandler<EventArgs>(miBrowsePageURL_Click);
			cmdCopyImageURL.Executed += new System.EventHandler<EventArgs>(miCopyImageURL_Click);
			cmdBrowseImageURL.Executed += new System.EventHandler<EventArgs>(miBrowseImageURL_Click);
			cmdShowInCode.Executed += new System.EventHandler<EventArgs>(miShowInCode_Click);
			cmdShowInDOM.Executed += new System.EventHandler<EventArgs>(miShowInDOM_Click);

			loaded = false;
			Instance_LanguageChanged(this, EventArgs.Empty);
			treeViewAdv.CellFormatting += treeViewAdv_CellFormatting;
		}

		public BrameVel.WinFormGui.Controls.LegendPositionEnum LegendPosition
		{
			get
			{
				return this.pieChart.LegendPosition;
			}
			set
			{
				this.pieChart.LegendPosition = value;
			}
		}
		public bool UseValues
		{
			get
			{
				return this.pieChart.UseValues;
			}
			set
			{
				this.pieChart.UseValues = value;
			}
		}
		public void SetPieChartParameters(PieChartParameters <string, ImgDescriptor> pieChartParams)
		{
			this.pieChart.SetParameters(pieChartParams);
			this.controller.LabelFunc = pieChartParams.LabelFunc; //Needed also for building sugg. tree.
		}
		public void SetPieChartLegendVisibility(bool visible)
		{
			this.pieChart.ShowLegend = visible;
		}
		public void SetEmptyTextFuncText(Func<string> emptyTextFunc)
		{
			controller.EmptyTextFunc = emptyTextFunc;
		}
		public void SetSubColValueFunc(Func<ImgDescriptor, string> subColTextFunc)
		{
			this.subColTextFunc = subColTextFunc;
		}
		private Func<ImgDescriptor, string> subColTextFunc;
		public void SetGroupLabelTextFunc(Func<String> grpLabelTextFunc)
		{
			this.grpLabelTextFunc = grpLabelTextFunc;
			if (this.grpLabelTextFunc != null)
			{
				SafeEtoGui.SafeSend(() =>
				{
					tsLblGroups.Text = grpLabelTextFunc();
				}, false);
			}
		}
		private Func<string> grpLabelTextFunc;

		public void GraphPieChart()
		{
			if (this.pieChart != null)
			{
				pieChart.GraphBreakDown();
			}
		}
		public void SetDistributionBreakdown(BrameVel.BL.Breakdown.DistributionBreakdown<string, ImgDescriptor> breakDown)
		{
			if (this.pieChart != null)
			{
				pieChart.SetDistributionBreakdown(breakDown);
			}
		}

		private static void SetColumnVisibility(bool showIt, GridColumn treeColumn)
		{
			treeColumn.Visible = showIt;
		}

		public void SetDictionary(Dictionary<string, List<ImgDescriptor>> dic, int preComputedTotal)
		{
			controller.SetDictionary(dic, preComputedTotal);
		}

		public void DoCreateHandle()
		{
		}

		public void SetTxtGroupsText(String text)
		{
			SafeEtoGui.SafePost(() =>
			{
				tsTxtGroups.Text = text;
			});
		}
		public void SetTxtLinksFoundText(String text)
		{
			SafeEtoGui.SafePost(() =>
			{
				tsTxtItemsFound.Text = text;
			});
		}
		public void SetDupValueName(Func<string> dupValueNameFunc)
		{
			controller.DupValueNameFunc = dupValueNameFunc;
			treeColName.HeaderText = dupValueNameFunc();
		}

		public void SetAllColumnsVisibility()
		{
			SetColumnVisibility(ShowPageUrl, treeColPageUrl);
			SetColumnVisibility(ShowImageUrl, treeColImageUrl);
			SetColumnVisibility(ShowAltText, treeColAltText);
			SetColumnVisibility(ShowTitle, treeColTitle);
			SetColumnVisibility(ShowWidth, treeColWidth);
			SetColumnVisibility(ShowHeight, treeColHeight);
		}

		private void builder_PercentageChanged(object sender, ProgressionEventArgs e)
		{
			SafeEtoGui.SafeSendReturnValue(() => pbLoad.GetValue(), false);
			pbLoad.Controller.Percentage = e.Percentage;
		}

		private bool loaded;
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if (loaded)
				return;
			controller.OnLoad();
			loaded = true;
		}

		public bool IsDesignMode
		{
			get { return false; }
		}

		public void PieChartVisibility(bool visible)
		{
			SafeEtoGui.SafePost(() => splitContainer.Panel1 = visible ? pieChart : null);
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
			SafeEtoGui.SafePost(() =>
			{
				pbLoad.SetValue(pbLoad.Maximum);
			});
		}

		public void BuildModel()
		{
			SafeEtoGui.SafePost(() =>
			{
				pbLoad.SetValue(0);
				pbLoad.Visible = true;
			});

			var model = new TreeGridItemCollection();
			this.model = model;
			SafeEtoGui.SafePost(() => treeViewAdv.DataStore = model);

			if (controller.Dic != null)
			{
				builder.Stop();
				builder.EmptyTextFunc = controller.EmptyTextFunc;
				builder.LabelFunc = controller.LabelFunc;
				builder.Start(model, controller.Dic, controller.PreComputedTotal, this.subColTextFunc); //Async.
				SafeEtoGui.SafePost(() => { treeViewAdv.ReloadData(); }); //Safe for builder.Stop() isn't guaranteed to have finished.
			}
		}

		public void ElapsedOneLastTime()
		{
			if (pbLoad != null && !pbLoad.IsFormDisposed)
			{
				SafeEtoGui.SafePost(synchronizationContext, o =>
				{
					if (pbLoad == null || pbLoad.IsFormDisposed)
						return;
					pbLoad.Visible = false;
				}, null);
			}
		}

		public void SuggestionTree_DataIsReady()
		{
			SafeEtoGui.SafePost(() =>
			{
				this.Cursor = Cursors.Default;
			});
		}

		private void treeViewAdv_SelectedItemChanged(object sender, EventArgs e)
		{
			var node = treeViewAdv.SelectedItem as SuggNodeImage;
			ImgDescriptor imgDesc = null;
			if (node != null)
			{
				imgDesc = node.Tag as ImgDescriptor;
				if (imgDesc == null)
				{
					List<ImgDescriptor> set = node.Tag as List<ImgDescriptor>;
					if (set != null && set.Count > 0)
						imgDesc = set[0];
				}
			}

			var page = imgDesc != null ? imgDesc.SourcePage : null;
			this.controller.OnPageNodeSelected(sender, new CrawledPageEventArgs(page, null));
		}

		public void CopyToClipboard(string text)
		{
			var cb = new Clipboard();
			cb.Text = text;
		}

		private void miShowInCode_Click(object sender, EventArgs e)
		{
			controller.OnShowInSomewhere(controller.OnShowInCode);
		}

		private void miShowInDOM_Click(object sender, EventArgs e)
		{
			controller.OnShowInSomewhere(controller.OnShowInDom);
		}

		private void miCopyPageURL_Click(object sender, EventArgs e)
		{
			controller.CopyPageURL();
		}

		private void miBrowsePageURL_Click(object sender, EventArgs e)
		{
			controller.BrowsePageURL(this.NativeHandle);
		}

		private void miCopyImageURL_Click(object sender, EventArgs e)
		{
			controller.CopyImageURL();
		}

		private void miBrowseImageURL_Click(object sender, EventArgs e)
		{
			controller.BrowseImageURL(this.NativeHandle);
		}

		private void treeViewAdv_CellFormatting(object sender, GridCellFormatEventArgs e)
		{
			var sni = e.Item as SuggNodeImage;
			if (sni != null)
			{
				if (sni.IsDummy)
				{
					e.Font = new Font(e.Font.Family, e.Font.Size, FontStyle.Italic);
					e.ForegroundColor = Colors.Gray;
				}
			}
		}

		public CrawledPage GetSelectedPage()
		{
			return GetSelectedPage(true);
		}
		public CrawledPage GetSelectedPage(bool alsoInList)
		{
			var selectedObj = treeViewAdv.SelectedItem;
			if (selectedObj == null)
				return null;
			var node = selectedObj as SuggNodeImage;
			if (node == null)
				return null;
			var imgDesc = this.GetSelectedImage();

			CrawledPage page = imgDesc != null ? imgDesc.SourcePage : null;
			if (page == null && alsoInList)
			{
				List<ImgDescriptor> set = (node.Tag as List<ImgDescriptor>);
				if (set?.Count > 0)
					page = set[0].SourcePage;
			}
			return page;
		}
		public ImgDescriptor GetSelectedImage()
		{
			var selectedObj = treeViewAdv.SelectedItem;
			if (selectedObj == null)
				return null;
			var node = selectedObj as SuggNodeImage;
			if (node == null)
				return null;
			return node.Tag as ImgDescriptor;
		}
		private void treeViewAdv_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Buttons == MouseButtons.Alternate)
			{
				this.controller.DoRightMenuClick(e.Location.X, e.Location.Y);
			}
		}
		ImgDescriptor ISuggestionTreeImagesView.GetAndSelectImageNodeAt(float mouseX, float mouseY)
		{
			var point = new PointF(mouseX, mouseY);
			var cell = treeViewAdv.GetCellAt(point);
			var node = cell.Item as SuggNodeImage;
			treeViewAdv.SelectedItem = node;
			if (node == null)
				return null;
			return this.GetSelectedImage();
		}

		private void Instance_LanguageChanged(object sender, EventArgs e)
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(SuggestionTreeImages));
			this.tsLblGroups.Text=resources.GetString("tsLblGroups.Text");
			this.tsLblItemsFound.Text=resources.GetString("tsLblItemsFound.Text");
			this.treeColName.HeaderText=resources.GetString("treeColName.Header");
			this.treeColPageUrl.HeaderText=resources.GetString("treeColPageUrl.Header");
			this.treeColImageUrl.HeaderText=resources.GetString("treeColImageUrl.Header");
			this.treeColAltText.HeaderText=resources.GetString("treeColAltText.Header");
			this.treeColTitle.HeaderText=resources.GetString("treeColTitle.Header");
			this.treeColWidth.HeaderText=resources.GetString("treeColWidth.Header");
			this.treeColHeight.HeaderText=resources.GetString("treeColHeight.Header");
			this.cmdCopyPageURL.MenuText=resources.GetString("miCopyPageURL.Text");
			this.cmdBrowsePageURL.MenuText=resources.GetString("miBrowsePageURL.Text");
			this.cmdCopyImageURL.MenuText=resources.GetString("miCopyImageURL.Text");
			this.cmdBrowseImageURL.MenuText=resources.GetString("miBrowseImageURL.Text");
			this.cmdShowInCode.MenuText=resources.GetString("miShowInCode.Text");
			this.cmdShowInDOM.MenuText=resources.GetString("miShowInDOM.Text");
		}

		#region Implements ICloseView
		public BrameVel.WinFormGui.Controls.SuggestionTreeImagesController ItsController { get { return controller; } }
		public void CloseForm() { }
		public void DisposeForm()
		{
			if (!this.IsDisposed)
				Dispose();
		}
		public bool IsFormDisposed { get { return this.IsDisposed; } }
		public bool IsSomethingDisposed()
		{
			return false;
		}
		public IController Controller
		{
			get { return this.controller; }
			set { this.controller = (SuggestionTreeImagesController)value; }
		}

		public ITabForm TabForm
		{
			get { return this.tabForm; }
			set { this.tabForm = value; }
		}
		#endregion
		public void SetTxtImagesFoundText(string text)
		{
			SafeEtoGui.SafePost(() => { this.tsTxtItemsFound.Text = text; });
		}

		public void SetMenuItemsVisibility(List<SuggestionTreeImagesController.ContextMenuItem> menuItemList)
		{
			var platformMenuItemList = GetPlatformSpecificMenuItemList(menuItemList);
			BrameVel.EtoFormGui.Controls.SiteTreeView.SetMenuItemsVisibility(contextMenu, platformMenuItemList);
		}
		
		public void ShowContextMenu(float mouseX, float mouseY)
		{
			var point = new PointF(mouseX, mouseY);
			contextMenu.Show(treeViewAdv, point);
		}

		private List<Command> GetPlatformSpecificMenuItemList(List<SuggestionTreeImagesController.ContextMenuItem> menuItemList)
		{
			List<Command> platformMenuItemList = new List<Command>();
			foreach (var itemEnum in menuItemList)
			{
				platformMenuItemList.Add(GetPlatformSpecificMenuItem(itemEnum));
			}
			return platformMenuItemList;
		}
		private Command GetPlatformSpecificMenuItem(SuggestionTreeImagesController.ContextMenuItem itemEnum)
		{
			switch (itemEnum)
			{
				case SuggestionTreeImagesController.ContextMenuItem.CopyPageURL:
					return this.cmdCopyPageURL;
				case SuggestionTreeImagesController.ContextMenuItem.BrowsePageURL:
					return this.cmdBrowsePageURL;
				case SuggestionTreeImagesController.ContextMenuItem.CopyImageURL:
					return this.cmdCopyImageURL;
				case SuggestionTreeImagesController.ContextMenuItem.BrowseImageURL:
					return this.cmdBrowseImageURL;
				case SuggestionTreeImagesController.ContextMenuItem.ShowInCode:
					return this.cmdShowInCode;
				case SuggestionTreeImagesController.ContextMenuItem.ShowInDOM:
					return this.cmdShowInDOM;
				default:
					throw new NotImplementedException(string.Format(CultureInfo.CurrentCulture,
						"Menu item for SiteTreeController.ContextMenuItem.{0} is not implemented in WinForms version",
						itemEnum));
			}
		}

		private void InitializeComponent()
		{
			pl = this;
			
			backgroundLayout = splitContainer = new Splitter //To avoid pieChart blocked when click.
			{
				Position = 250,
			#if __MonoCS__
				BackgroundColor = Colors.White,
			#endif
				Panel1 = pieChart = new BrameVel.EtoFormGui.Controls.BreakDownPieGraphStringImages { Size = new Size(400, 200) },
				Panel2 = new StackLayout
				{
					HorizontalContentAlignment = HorizontalAlignment.Stretch, Padding = new Padding(0, 6, 0, 0), Spacing = 6,
					Items =
					{
						new StackLayoutItem(new StackLayout
							{
								Orientation = Orientation.Horizontal,
								HorizontalContentAlignment = HorizontalAlignment.Stretch, VerticalContentAlignment = VerticalAlignment.Center,
								Spacing = 6,
								Items =
								{
									new StackLayoutItem(tsLblGroups = new Label(), false),
									new StackLayoutItem(tsTxtGroups = new TextBox { ReadOnly = true, Width = 100,
										BackgroundColor = SystemColors.Control, TextAlignment = TextAlignment.Center }, false),
									new ImageView{ Image = bmpToolbarSeparator, Width = 11, Height = 22 }, //Eto wants Width = 22, but it's 11.
									new StackLayoutItem(tsLblItemsFound = new Label(), false),
									new StackLayoutItem(tsTxtItemsFound = new TextBox { ReadOnly = true, Width = 100,
										BackgroundColor = SystemColors.Control, TextAlignment = TextAlignment.Center }, false)
								}
							}, false),
						new StackLayoutItem(treeViewAdv = new TreeGridView(), VerticalAlignment.Stretch, true)
					}
				}
			};
			
			const int overlayPanelWidth = 300;
			overlayPanel = pbLoad = new TextProgressBarView { ShowPercentageOnly = true, Width = overlayPanelWidth, Visible = false };
			this.Add(backgroundLayout, 0, 0);
			this.Add(overlayPanel, 0, 0);
			//For dynamic resizing.
			this.SizeChanged += (sender, e) =>
			{
				backgroundLayout.Size = new Size(this.Width, this.Height);
				pl.Move(overlayPanel, ((this.Width - overlayPanelWidth) / 2), ((this.Height - pbLoad.Height) / 2));
			};
		}
		//The main controls.
		private Splitter backgroundLayout;
		private Splitter splitContainer;
		private TreeGridView treeViewAdv;
		private BreakDownPieGraphStringImages pieChart;
		private GridColumn treeColName;
		private GridColumn treeColPageUrl;
		private GridColumn treeColImageUrl;
		private GridColumn treeColAltText;
		private GridColumn treeColTitle;
		private GridColumn treeColWidth;
		private GridColumn treeColHeight;
		private TextProgressBarView pbLoad;
		private ContextMenu contextMenu;
		private Label tsLblGroups;
		private TextBox tsTxtGroups;
		private Bitmap bmpToolbarSeparator;
		private Label tsLblItemsFound;
		private TextBox tsTxtItemsFound;
		private PixelLayout pl;
		TextProgressBarView overlayPanel;
	}
}
