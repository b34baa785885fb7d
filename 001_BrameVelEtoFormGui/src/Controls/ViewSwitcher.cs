/*
 * A horizontal toolbar with a home button, a separator image and three view buttons (crawl, index,
 * tabular). Each is a CustomImageLinkButton with active and disabled images from embedded
 * resources. Clicks are forwarded to a ViewSwitcherController. On load, the button for the current
 * View is shown selected and disabled while the other two are enabled. Button texts and tooltips
 * are read from the resource set of the WinForms ViewSwitcher type.
 */
using System;

using Eto.Drawing;
using Eto.Forms;

using BrameVel.WinFormGui.Controls;

namespace BrameVel.EtoFormGui.Controls
{
	public class ViewSwitcher : Panel, IViewSwitcher
	{
		public ViewSwitcher()
		{
			// The bitmaps must be loaded before InitializeComponent, whose object initializers
			// read these fields. Loading them later would leave the buttons without images.
			this.bmpToolbarSeparator = Bitmap.FromResource("BrameVel.EtoFormGui.Images.ToolbarSeparator.png");

			this.bmpHome = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Paste.png");
			this.bmpHomeDisabled = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_PasteDisabled.png");
			this.bmpCrawlView = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_OrgChartHS.png");
			this.bmpCrawlViewDisabled = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_OrgChartHSDisabled.png");
			this.bmpTabularView = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_TableHS.png");
			this.bmpTabularViewDisabled = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_TableHSDisabled.png");
			this.bmpIndexView = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_TreeView.png");
			this.bmpIndexViewDisabled = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_TreeViewDisabled.png");

			this.InitializeComponent();
			// The controller is created after the layout so it receives a fully built switcher.
			// Click handlers read the controller field at click time, so replacing Controller
			// later redirects them.
			this.Controller = new ViewSwitcherController(this);

			// Each view button's Tag records which view it stands for.
			this.imbCrawlView.Tag = ViewSwitcherController.Views.CrawlView;
			this.imbIndexView.Tag = ViewSwitcherController.Views.IndexView;
			this.imbTabularView.Tag = ViewSwitcherController.Views.TabularView;

			this.imbHome.Click += this.tsbHome_Click;
			this.imbCrawlView.Click += this.tsbCrawlView_Click;
			this.imbIndexView.Click += this.tsbIndexView_Click;
			this.imbTabularView.Click += this.tsbTabularView_Click;

			// Texts and tooltips are filled once here, after the buttons exist.
			Instance_LanguageChanged(this, EventArgs.Empty);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			SetStateinUI();
		}

		/// <summary>
		/// The value is pushed to every button and each is repainted. Setting true re-enables the
		/// current view's button as well, until SetStateinUI runs again.
		/// </summary>
		public override bool Enabled
		{
			get => base.Enabled;
			set
			{
				base.Enabled = value;

				this.imbHome.Enabled = value;
				this.imbHome.Invalidate();
				this.imbIndexView.Enabled = value;
				this.imbIndexView.Invalidate();
				this.imbCrawlView.Enabled = value;
				this.imbCrawlView.Invalidate();
				this.imbTabularView.Enabled = value;
				this.imbTabularView.Invalidate();
			}
		}

		/// <summary>
		/// Only OnLoad calls this in the code here, so assigning View later does not by itself
		/// refresh the buttons.
		/// </summary>
		private void SetStateinUI()
		{
			this.imbCrawlView.Selected = this.View == ViewSwitcherController.Views.CrawlView;
			this.imbCrawlView.Enabled = this.View != ViewSwitcherController.Views.CrawlView;
			this.imbIndexView.Selected = this.View == ViewSwitcherController.Views.IndexView;
			this.imbIndexView.Enabled = this.View != ViewSwitcherController.Views.IndexView;
			this.imbTabularView.Selected = this.View == ViewSwitcherController.Views.TabularView;
			this.imbTabularView.Enabled = this.View != ViewSwitcherController.Views.TabularView;
		}

		private void Instance_LanguageChanged(object sender, EventArgs e)
		{
			// Resource keys use the WinForms names. The home button gets only a tooltip, no text.
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BrameVel.WinFormGui.Controls.ViewSwitcher));

			this.imbHome.ToolTip = resources.GetString("tsbHome.Tooltip");

			this.imbCrawlView.Text = resources.GetString("tsbCrawlView.Text");
			this.imbCrawlView.ToolTip = resources.GetString("tsbCrawlView.Tooltip");

			this.imbTabularView.Text = resources.GetString("tsbTabularView.Text");
			this.imbTabularView.ToolTip = resources.GetString("tsbTabularView.Tooltip");

			this.imbIndexView.Text = resources.GetString("tsbIndexView.Text");
			this.imbIndexView.ToolTip = resources.GetString("tsbIndexView.Tooltip");
		}

		public ViewSwitcherController.Views View { get; set; }

		private void tsbHome_Click(object sender, ImageLinkButtonClickEventArgs e) => this.controller.InvokeHome();

		private void tsbCrawlView_Click(object sender, ImageLinkButtonClickEventArgs e) => this.controller.InvokeCrawlView();

		private void tsbIndexView_Click(object sender, ImageLinkButtonClickEventArgs e) => this.controller.InvokeIndexView();

		private void tsbTabularView_Click(object sender, ImageLinkButtonClickEventArgs e) => this.controller.InvokeTabularView();

		public ViewSwitcherController Controller { get => this.controller; set => this.controller = value; }

		private ViewSwitcherController controller;

		private Bitmap bmpHome;
		private Bitmap bmpHomeDisabled;
		private Bitmap bmpCrawlView;
		private Bitmap bmpCrawlViewDisabled;
		private Bitmap bmpTabularView;
		private Bitmap bmpTabularViewDisabled;
		private Bitmap bmpIndexView;
		private Bitmap bmpIndexViewDisabled;
		private Bitmap bmpToolbarSeparator;

		private CustomImageLinkButton imbHome;
		private CustomImageLinkButton imbCrawlView;
		private CustomImageLinkButton imbTabularView;
		private CustomImageLinkButton imbIndexView;

		/// <summary>
		/// Layout: a 22x22 home button, an 11-pixel-wide separator, then a nested row with spacing
		/// 6 holding the three 140x22 view buttons.
		/// </summary>
		private void InitializeComponent()
		{
			this.Content = new StackLayout
			{
				Orientation = Orientation.Horizontal,
				VerticalContentAlignment = VerticalAlignment.Stretch,
				Items =
				{
					new StackLayoutItem
					{
						Control = this.imbHome = new CustomImageLinkButton
						{
							ImageActive = this.bmpHome,
							ImageDisabled = this.bmpHomeDisabled,
							BackgroundColorActive = Color.FromRgb(0xc5d6ff),
							BackgroundColorPassive = SystemColors.Control,
							Padding = 3,
							Width = 22,
							Height = 22,
						}
					},
					new ImageView
					{
						Image = this.bmpToolbarSeparator,
						Width = 11,
						Height = 22,
					},
					new StackLayout
					{
						Orientation = Orientation.Horizontal,
						Spacing = 6,
						Items =
						{
							new StackLayoutItem
							{
								Control = this.imbCrawlView = new CustomImageLinkButton
								{
									Name = "imbCrawlView",
									ImageActive = this.bmpCrawlView,
									ImageDisabled = this.bmpCrawlViewDisabled,
									ForegroundColorDisabledActive = SystemColors.DisabledText,
									BackgroundColorActive = SystemColors.Highlight,
									BackgroundColorPressed = Color.FromRgb(0xc5d6ff),
									Size = new Size(140, 22),
									Padding = 2,
									Spacing = 5
								}
							},
							new StackLayoutItem
							{
								Control = this.imbIndexView = new CustomImageLinkButton
								{
									Name = "imbIndexView",
									ImageActive = this.bmpIndexView,
									ImageDisabled = this.bmpIndexViewDisabled,
									ForegroundColorDisabledActive = SystemColors.DisabledText,
									BackgroundColorActive = SystemColors.Highlight,
									BackgroundColorPressed = Color.FromRgb(0xc5d6ff),
									Size = new Size(140, 22),
									Padding = 2,
									Spacing = 5
								}
							},
							new StackLayoutItem
							{
								Control = this.imbTabularView = new CustomImageLinkButton
								{
									Name = "imbTabularView",
									ImageActive = this.bmpTabularView,
									ImageDisabled = this.bmpTabularViewDisabled,
									ForegroundColorDisabledActive = SystemColors.DisabledText,
									BackgroundColorActive = SystemColors.Highlight,
									BackgroundColorPressed = Color.FromRgb(0xc5d6ff),
									Size = new Size(140, 22),
									Padding = 2,
									Spacing = 5
								}
							}
						},
					}
				}
			};
		}
	}
}
