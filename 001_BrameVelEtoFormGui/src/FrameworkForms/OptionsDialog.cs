/*
 * Shows a modal settings dialog with a tree of option pages on the left and the selected page on
 * the right. The constructor builds the layout, creates the controller and fills the tree with two
 * kinds of node: leaf nodes tagged with PnlForms names, and group nodes that have a caption but no
 * tag. OnLoad asks the controller to turn each tag into a page form, stores that form in the
 * node's Tag, and indexes the nodes by name so that InitialForm can be preselected. Selecting a
 * node docks its page, and OK sets the result to Ok, runs the controller's OK handler and closes
 * the dialog.
 */
using Eto.Drawing;
using Eto.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using BrameVel.EtoFormGui.FrameworkForms.Options;
using BrameVel.EtoFormGui.Helpers;
using BrameVel.EtoFormGui.ObjectModel;
using BrameVel.WinFormGui.FrameworkForms;
using IOptionsForm = BrameVel.WinFormGui.FrameworkForms.Options.IOptionsForm;

namespace BrameVel.EtoFormGui.FrameworkForms
{
	public class OptionsDialog : Dialog, IOptionsDialogView
	{

		#region Variables

		// Controller
		OptionsDialogController controller;
		/// <summary>
		/// This stays Cancel unless the OK handler changes it, so closing through Cancel or the
		/// window reports Cancel.
		/// </summary>
		DialogResult result = DialogResult.Cancel;

		// Controls
		TreeGridItem perfSuggestions;
		/// <summary>
		/// perfSuggestions is kept as a field so RemoveLaunchPerfSugg can detach this single node
		/// from whichever group holds it.
		/// </summary>
		TreeGridView treeView;
		Panel pnlDock;
		Panel pnlLine;
		Label lblCurrentOptionTitle;
		Button btnOK;
		Button btnCancel;

		// Model 
		TreeGridItemCollection model = new TreeGridItemCollection();
		/// <summary>
		/// Maps a PnlForms name to its tree node, ignoring case. It is filled only in OnLoad, only
		/// for nodes whose form the controller supplied, and it is read to select InitialForm.
		/// </summary>
		Dictionary<string, ITreeGridItem> dicTagsNodes = new Dictionary<string, ITreeGridItem>(StringComparer.InvariantCultureIgnoreCase);
		/// <summary>
		/// When this is left at none, OnLoad selects the first tree node instead.
		/// </summary>
		public OptionsDialogController.PnlForms InitialForm { get; set; }

		#endregion;

		#region Constructor
		public OptionsDialog()
		{
			// This must run first, because it creates the buttons, tree and label that the rest of
			// the constructor configures.
			InitializeComponent();

			// Controller
			controller = new OptionsDialogController(this);

			Icon = Icon.FromResource("BrameVel.EtoFormGui.Images.gear_options_icon.ico");

			// Translations
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(BrameVel.WinFormGui.FrameworkForms.OptionsDialog));
			// The texts come from the resources of the WinForms OptionsDialog type, so both user
			// interfaces share one set of translations.
			this.Title = resources.GetString("$this.Text");
			this.btnCancel.Text = resources.GetString("btnCancel.Text");
			this.btnOK.Text = resources.GetString("btnOK.Text");

			// InitializeComponent set DefaultButton to btnOK, so this line wires the OK handler.
			DefaultButton.Click += new EventHandler<EventArgs>(DefaultButton_Click);

			// Tree View
			this.treeView.Columns.Add(new GridColumn
			{
				DataCell = new TextBoxCell(0),
				AutoSize = true,
				Resizable = false
			});

			// 1. General
			model = new TreeGridItemCollection();

			// Leaf nodes carry only a PnlForms name in Tag. Their visible text, which column 0
			// reads from Values[0], is filled in OnLoad from the form's Text.
			model.Add(new TreeGridItem() { Tag = OptionsDialogController.PnlForms.pnlGeneral.ToString() });

			// Crawler
			var crawlerNode = new TreeGridItem { Values = new object[] { WinFormGui.Resources.Strings.OptionsDialogCrawler } };
			// Group nodes have a caption but no Tag, and the selection handler treats that as a
			// request to show the group's first child.
			model.Add(crawlerNode);

			crawlerNode.Children.Add(new TreeGridItem() { Tag = OptionsDialogController.PnlForms.pnlCrawler.ToString() });
			crawlerNode.Children.Add(new TreeGridItem() { Tag = OptionsDialogController.PnlForms.pnlCrawVisualView.ToString() });
			crawlerNode.Children.Add(new TreeGridItem() { Tag = OptionsDialogController.PnlForms.pnlScreenshot.ToString() });

			crawlerNode.Expanded = true;

			// Custom grid view
			model.Add(new TreeGridItem() { Tag = OptionsDialogController.PnlForms.pnlCustomGridView.ToString() });

			// 2. Suggestions thresholds
			var thresholdsSuggestionsNode = new TreeGridItem { Values = new object[] { WinFormGui.Resources.Strings.OptionsDialogSuggestionsThresholds } };
			model.Add(thresholdsSuggestionsNode);

			thresholdsSuggestionsNode.Children.Add(new TreeGridItem() { Tag = OptionsDialogController.PnlForms.pnlHtmlSuggThresolds.ToString() });
			thresholdsSuggestionsNode.Children.Add(new TreeGridItem() { Tag = OptionsDialogController.PnlForms.pnlUrlSuggThresholds.ToString() });
			perfSuggestions = new TreeGridItem() { Tag = OptionsDialogController.PnlForms.pnlPerfSuggThresholds.ToString() };
			// The controller created above may already have set this flag; in that case the perf
			// node is built but never attached.
			if (!perfSuggRemoved)
				thresholdsSuggestionsNode.Children.Add(perfSuggestions);

			thresholdsSuggestionsNode.Expanded = true;

			// 3. Telemetry
			model.Add(new TreeGridItem() { Tag = OptionsDialogController.PnlForms.pnlTelemetrySettings.ToString() });

			// 4. Api accounts
			var apiAccountsNode = new TreeGridItem { Values = new object[] { WinFormGui.Resources.Strings.OptionsDialogApiAccounts } };
			model.Add(apiAccountsNode);

			apiAccountsNode.Children.Add(new TreeGridItem() { Tag = OptionsDialogController.PnlForms.pnlCredentials.ToString() });
			apiAccountsNode.Children.Add(new TreeGridItem() { Tag = OptionsDialogController.PnlForms.pnlMozscapeApi.ToString() });
			apiAccountsNode.Children.Add(new TreeGridItem() { Tag = OptionsDialogController.PnlForms.pnlBmwTopicalTrustApi.ToString() });

			apiAccountsNode.Expanded = true;

			// 5. Proxy Settings
			model.Add(new TreeGridItem() { Tag = OptionsDialogController.PnlForms.pnlProxySettings.ToString() });

			// 6. Ignore filters
			model.Add(new TreeGridItem() { Tag = OptionsDialogController.PnlForms.pnlIgnoreParameters.ToString() });

			// 7. Recent urls
			model.Add(new TreeGridItem() { Tag = OptionsDialogController.PnlForms.pnlRecentUrl.ToString() });

			// Populate treeView
			treeView.DataStore = model;
			treeView.SelectedItemChanged += treeView_SelectedItemChanged;

			// Style
            this.lblCurrentOptionTitle.BackgroundColor = ThemeManager.CurrentTheme.CustomTitle_BackColor;
            this.lblCurrentOptionTitle.TextColor = ThemeManager.CurrentTheme.CustomTitle_FontColor;
        }
		#endregion

		#region Custom Events

		/// <summary>
		/// For example, selecting the Crawler group finds no Tag, so the page of its pnlCrawler
		/// child is docked while the group itself stays selected.
		/// </summary>
		void treeView_SelectedItemChanged(object sender, EventArgs e)
		{
			// Group nodes show their first child
			var node = treeView.SelectedItem as TreeGridItem;
			if (node.Tag == null || node.Tag is string && (string)node.Tag == string.Empty)
				if (node.Children != null)
					node = node.Children[0] as TreeGridItem;

			// Before OnLoad the Tag is a name, and afterwards it is usually the form itself; the
			// controller receives whichever one is there.
			var form = controller.GetNodeForm(node.Tag);

			// Storing the resolved form in the node lets later selections find it already in Tag.
			if (!(node.Tag is IOptionsForm) && form != null)
				node.Tag = form;

			DockForm(form, pnlDock);
		}

		#endregion

		#region Custom Methods

		private void DefaultButton_Click(object sender, EventArgs e)
		{
			// The result is set before the controller runs and before the dialog closes, so
			// callers that read DialogResult after closing see Ok.
			this.DialogResult = DialogResult.Ok;
			controller.btnOK_Click();
			this.Close();
		}

		bool perfSuggRemoved;
		public void RemoveLaunchPerfSugg()
		{
			// Called by the controller's constructor, before the tree is built, so the tree is
			// built without the perf node; a built perf node sits under the thresholds group.
			perfSuggRemoved = true;
			// This scans only the direct children of top-level nodes, which is where the perf node
			// is placed.
			foreach (TreeGridItem item in model)
				item.Children.Remove(perfSuggestions);
		}

		/// <summary>
		/// Replaces the panel's content with the page, cast to an Eto Control, and shows the page's
		/// Text as the header.
		/// </summary>
		void DockForm(IOptionsForm form, Panel panel)
		{
			// DockForm
			panel.Content = form as Control;

			// Modify the header
			this.lblCurrentOptionTitle.Text = form.Text;
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// Load each lazy content to init their inner tag
			foreach (TreeGridItem item in model)
			{
				// The tree has only two levels. Top-level nodes with a name tag are leaves; the
				// others are groups whose children are resolved in the same way.
				string tagName = item.Tag as string;
				if (!string.IsNullOrEmpty(tagName))
				{
					var frm = controller.GetNodeForm(item.Tag);

					// Add
					if (frm != null)
					{
						// The form replaces the name in Tag and its Text becomes the visible
						// caption. If the form is null, the node keeps its name and shows no
						// caption.
						item.Tag = frm;
						item.Values = new object[] { frm.Text };
						dicTagsNodes[tagName] = item;
					}
				}
				else
				{
					foreach (TreeGridItem childItem in item.Children)

					{
						string childTagName = childItem.Tag as string;
						if (!string.IsNullOrEmpty(childTagName))
						{
							var childfrm = controller.GetNodeForm(childItem.Tag);

							// Add
							if (childfrm != null)
							{
								childItem.Tag = childfrm;
								childItem.Values = new object[] { childfrm.Text };
								dicTagsNodes[childTagName] = childItem;
							}
						}
					}
				}
			}

			// If InitialForm names a node that was never indexed, nothing is selected and the
			// right panel stays empty.
			if (InitialForm != OptionsDialogController.PnlForms.none)
			{
				ITreeGridItem initialNode;
				if (dicTagsNodes.TryGetValue(InitialForm.ToString(), out initialNode))
				{
					treeView.SelectedItem = initialNode;
				}
			}
			else
			{
				// Select first item by default
				treeView.SelectedItem = model[0];
			}
		}
		#endregion

		#region IOptionsDialogView Members

		/// <summary>
		/// These are factory methods for the controller. Each call returns a new page instance, and
		/// reuse comes from the forms stored in the tree node Tags.
		/// </summary>
		public IOptionsForm GetProjectsForm()
		{
			return new Options.ProjectsForm();
		}

		public IOptionsForm GetRecentUrlsForm()
		{
			return new Options.RecentUrlsForm();
		}

		public IOptionsForm GetScreenshotOptionsForm()
		{
			return new Options.ScreenshotOptionsForm();
		}

		public IOptionsForm GetIgnoreParametersForm()
		{
			return new Options.IgnoreParametersForm();
		}

		public IOptionsForm GetIgnoreExtensionsForm()
		{
			return new Options.IgnoreExtensionsForm();
		}

		public IOptionsForm GetInterractiveCrawlViewForm()
		{
			return new Options.InterractiveCrawlViewForm();
		}

		public IOptionsForm GetCredentialsForm()
		{
			return new Options.CredentialsForm();
		}

		public IOptionsForm GetThresholdsHtmlSuggForm()
		{
			return new Options.ThresholdsHtmlSuggForm();
		}

		public IOptionsForm GetThresholdsUrlSuggForm()
		{
			return new Options.ThresholdsUrlSuggForm();
		}

		public IOptionsForm GetThresholdsPerfSuggForm()
		{
			return new Options.ThresholdsPerfSuggForm();
		}

		public IOptionsForm GetGridCustomizationForm()
		{
			return new Options.GridCustomizationForm();
		}

		public IOptionsForm GetTelemetryForm()
		{
			return new Options.TelemetryForm();
		}

		public IOptionsForm GetProxySettingsOptionsForm()
		{
			return new Options.ProxySettingsOptionsForm();
		}

		public IOptionsForm GetMozscapeOptionsForm()
		{
			return new Options.MozscapeOptionsForm();
		}

		public IOptionsForm GetBwtOptionsForm()
		{
			return new Options.BwtApiKeyForm();
		}

		/// <summary>
		/// Reads and writes the result field, whose initial value is Cancel.
		/// </summary>
		public DialogResult DialogResult
		{
			get
			{
				return result;
			}
			set
			{
				result = value;
			}
		}

		#endregion

		#region Auto Form Generation
		/// <summary>
		/// On Mac the dialog is 100 pixels taller, the title font is 13 instead of 10, and Cancel
		/// is placed before OK. The tree keeps a fixed width of 240, while the page panel expands
		/// between the header label and the one-pixel separator line.
		/// </summary>
		private void InitializeComponent()
		{
			// This
			this.Width = 750;
			this.Height = Platform.IsMac ? 580 : 480;

			// Action Buttons
			this.btnOK = new Button();
			this.DefaultButton = this.btnOK;
			this.btnCancel = new Button();
			this.AbortButton = this.btnCancel;
			this.AbortButton.Click += (sender, e) => this.Close();

			// Statck Panel
			var stackFoot = new StackLayout
			{
				Orientation = Orientation.Horizontal,
				Padding = new Padding(0, 12, 0, 0),
				Items =
				{
					Platform.IsMac ? AbortButton : DefaultButton,
					new Label { Width = 12},
					Platform.IsMac ? DefaultButton : AbortButton
				}
			};

			var stackContent = new StackLayout()
			{
				HorizontalContentAlignment = HorizontalAlignment.Stretch,
				Padding = CommonUIHelper.DefaultBorderPadding,
				Items =
				{
					new StackLayoutItem(
						new StackLayout()
						{
							HorizontalContentAlignment = HorizontalAlignment.Stretch,
							Items =
							{
								new StackLayoutItem(
								new StackLayout
								{
									Orientation = Orientation.Horizontal,
									HorizontalContentAlignment = HorizontalAlignment.Stretch,
									VerticalContentAlignment = VerticalAlignment.Stretch,
									Spacing = 12,
									Items =
									{
										new StackLayoutItem(this.treeView = new TreeGridView()
										{
											ShowHeader = false,
											Width = 240,

										},
										expand: false
										),
										new StackLayoutItem(
											new StackLayout()
											{
												HorizontalContentAlignment = HorizontalAlignment.Stretch,
												VerticalContentAlignment = VerticalAlignment.Stretch,
												Spacing = 6,
												Items =
												{
													new StackLayoutItem(this.lblCurrentOptionTitle = new Label
														{
															Height = 28,
															TextAlignment = Eto.Forms.TextAlignment.Center,
															VerticalAlignment = Eto.Forms.VerticalAlignment.Top,
															Font = new Font(SystemFonts.Default().Family.Name, Platform.IsMac ? 13 : 10, FontStyle.Bold)
														}, expand: false
													),
													new StackLayoutItem(this.pnlDock = new Panel()
														{
															Padding = new Eto.Drawing.Padding(0, 6, 0, 0),
														}, expand: true
													),
													new StackLayoutItem(this.pnlLine = new Panel { Height = 1, BackgroundColor = Color.FromRgb(0x688caf) }, expand: false)
												}
											}, expand: true
										)
									}
								}, expand: true
								)
							}
						}, VerticalAlignment.Stretch, expand: true
					),
					new StackLayoutItem(stackFoot, HorizontalAlignment.Right, false)
				}
			};

			this.Content = stackContent;
		}

		#endregion
	}
}
