/*
 * An Eto panel for viewing and editing the list of ignored file extensions. It acts as the view
 * for an IgnoreExtensionsFormController, which is created with the panel and asked to load once,
 * on the first OnLoad. The controller reaches the shared descriptor collection through the view
 * methods for add, bind, count and indexed get. User adds and deletes change that same collection
 * and set controller.IsDirty. Non-user extensions are drawn grey and can't be deleted from the
 * context menu.
 */
using System;
using System.Linq;

using Eto.Forms;
using Eto.Drawing;

using BrameVel.Spider.Helper;

using BrameVel.WinFormGui.Persistence;
using BrameVel.WinFormGui.Resources;
using BrameVel.WinFormGui.FrameworkForms.Options;

using ExtensionDescriptor = BrameVel.WinFormGui.FrameworkForms.Options.IgnoreExtensionsFormController.ExtensionDescriptor;

namespace BrameVel.EtoFormGui.FrameworkForms.Options
{
	public class IgnoreExtensionsForm : Panel, IIgnoreExtensionsFormView
	{
		private IgnoreExtensionsFormController controller;
		
		private Label lblIgnoreExtensions;
		private GridView dgvIgnoreExtensions;
		private Button btnAddNewExtension;
		private TextBox txtAddNewExtension;
		private Label lblAddNewExtension;
		private ContextMenu extensionsContextMenuStrip;
		private ButtonMenuItem deleteTagToolStripMenuItem;
		
		/// <summary>
		/// BindData assigns this same instance as the grid's DataStore, so later Add, Insert and
		/// Remove calls act on the displayed list.
		/// </summary>
		private FilterCollection<ExtensionDescriptor> extensionDescriptors = new FilterCollection<ExtensionDescriptor>();
			
		/// <summary>
		/// OnLoad can run more than once, for example when the panel is shown again, so the
		/// controller is told to load only the first time.
		/// </summary>
		private bool loaded = false;
		
		public IgnoreExtensionsForm()
		{
			InitializeComponent();
			
			controller = new IgnoreExtensionsFormController(this);
			
			// This is a single read-only column; TextBoxCell("Extension") binds to each
			// descriptor's Extension property.
			dgvIgnoreExtensions.Columns.Add(new GridColumn { DataCell = new TextBoxCell("Extension"), Resizable = false, Editable = false });
			
			extensionsContextMenuStrip = new ContextMenu();					
			deleteTagToolStripMenuItem = new ButtonMenuItem();
			extensionsContextMenuStrip.Items.Add(deleteTagToolStripMenuItem);  
			
			// Translate must run after the menu item exists, because it sets that item's Text.
			Translate();
			
			dgvIgnoreExtensions.CellFormatting += DgvIgnoreExtensionsCellFormatting;
			dgvIgnoreExtensions.CellClick += DgvIgnoreExtensionsCellMouseDown;
			btnAddNewExtension.Click += BtnAddNewExtensionClick;
			txtAddNewExtension.TextChanged += TxtAddNewExtensionTextChanged;			
			extensionsContextMenuStrip.Opening += ExtensionsContextMenuStripOpening;
			deleteTagToolStripMenuItem.Click += DeleteTagToolStripMenuItemClick;
		}
		
		void InitializeComponent()
		{
			lblIgnoreExtensions = new Label();
			dgvIgnoreExtensions = new GridView { ShowHeader = false, Width = 315 };
			lblAddNewExtension = new Label();
			txtAddNewExtension = new TextBox();
			btnAddNewExtension = new Button();
			
			var layout = new StackLayout {
				Orientation = Orientation.Horizontal,
				HorizontalContentAlignment = HorizontalAlignment.Stretch,
				VerticalContentAlignment = VerticalAlignment.Stretch,
				Spacing = 6
			};
			
			var listLayout = new StackLayout {
				Items = {
					new StackLayoutItem(lblIgnoreExtensions, false),
					new StackLayoutItem(dgvIgnoreExtensions, true)
				}
			};
			layout.Items.Add(new StackLayoutItem(listLayout, false));
			
			var addLayout = new StackLayout {
				HorizontalContentAlignment = HorizontalAlignment.Stretch,
				Spacing = 6,
				Items = {
					new StackLayoutItem(new StackLayout {
						HorizontalContentAlignment = HorizontalAlignment.Stretch,
						Items = {
							new StackLayoutItem(lblAddNewExtension, false),
							new StackLayoutItem(txtAddNewExtension, true)
						}
					}, false),
					new StackLayoutItem(btnAddNewExtension, HorizontalAlignment.Right, false)
				}
			};
			layout.Items.Add(new StackLayoutItem(addLayout, true));
			
			Content = layout;
		}
		
		public string Text
		{
			get; private set;
		}
		
		void Translate()
		{				
			// Strings are looked up under the WinForms form type, so both UIs share one set of
			// resource keys.
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(BrameVel.WinFormGui.FrameworkForms.Options.IgnoreExtensionsForm));
			
			Text = resources.GetString("$this.Text");
			lblIgnoreExtensions.Text = resources.GetString("lblIgnoreExtensions.Text");
			btnAddNewExtension.Text = resources.GetString("btnAddNewExtension.Text");
			lblAddNewExtension.Text = resources.GetString("lblAddNewExtension.Text");
			deleteTagToolStripMenuItem.Text = resources.GetString("deleteTagToolStripMenuItem.Text");
		}
				
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);	
			if(!loaded) {
				controller.OnLoad();
			}
			loaded = true;			
		}
		
		public void AddExtensionDescriptor(ExtensionDescriptor extension)
		{
			extensionDescriptors.Add(extension);
		}

		public void BindData()
		{
			dgvIgnoreExtensions.DataStore = extensionDescriptors;
		}
		
		public int CountExtensionDescriptors()
		{
			return extensionDescriptors.Count;
		}
		
		public ExtensionDescriptor GetExtensionDescriptor(int index)
		{
			return extensionDescriptors[index];
		}
		
		public bool IsDirty
		{
			get
			{
				return controller.IsDirty;
			}
		}
		
		public void UpdateState(AppState appState)
		{
			controller.UpdateState(appState);
		}
		
		void DgvIgnoreExtensionsCellFormatting(object sender, GridCellFormatEventArgs e)
		{
			ExtensionDescriptor extension = e.Item as ExtensionDescriptor;
		 	if (extension == null) 
		 		return;
		 	
		 	if(!extension.IsUserExtension) {
		 		e.ForegroundColor = Colors.DarkGray;
		 	}
		}
		
		void DgvIgnoreExtensionsCellMouseDown(object sender, GridCellMouseEventArgs e)
		{				
			GridView grid = sender as GridView;
			if (grid == null) 
				return;
				
			// Only an alternate-button click on a real cell is handled. Selecting the row first
			// lets the Opening handler and the delete action see the clicked entry.
			if (e.Buttons == MouseButtons.Alternate && e.Row > -1 && e.Column > -1) {					
				grid.SelectRow(e.Row);
			
				extensionsContextMenuStrip.Show(this);
			}
		}
		
		void ExtensionsContextMenuStripOpening(object sender, EventArgs e)
		{
			// Delete stays enabled only for a user-added extension and is disabled when nothing or
			// something else is selected.
			var selectedItem = dgvIgnoreExtensions.SelectedItem;				
			if (selectedItem == null) {
				deleteTagToolStripMenuItem.Enabled = false;
				return;
			}
			
			ExtensionDescriptor extension = selectedItem as ExtensionDescriptor;
			if (extension == null) {
				deleteTagToolStripMenuItem.Enabled = false;
				return;
			}
			deleteTagToolStripMenuItem.Enabled = extension.IsUserExtension;
		}
		
		void DeleteTagToolStripMenuItemClick(object sender, EventArgs e)
		{
			var selectedItem = dgvIgnoreExtensions.SelectedItem;			
			if (selectedItem == null)
				return;

			ExtensionDescriptor extension = selectedItem as ExtensionDescriptor;
			if (extension == null)
				return;
			
			// Removal only marks the state dirty; the list itself is not saved here.
			extensionDescriptors.Remove(extension);
			
			controller.IsDirty = true;
		}
		
		void BtnAddNewExtensionClick(object sender, EventArgs e)
		{
			string newExtension = txtAddNewExtension.Text;
			// Null, empty or whitespace-only input is ignored without a message.
			if(newExtension == null || newExtension.Trim().Length == 0)
				return;
			
			if(!MyVirtualPathUtility.IsValidFileExtension(newExtension)) {					
				EtoApp.Instance.ShowMessageBox(()=>
				                                    MessageBox.Show(this,
				                                 	Strings.NotValidExtension, null, MessageBoxButtons.OK, MessageBoxType.Error));
				return;
			}
			
			// Validation runs before the dot is added: "pdf" becomes ".pdf", while ".pdf" is kept
			// as is.
			if(!newExtension.StartsWith(".", StringComparison.InvariantCultureIgnoreCase))
				newExtension = "." + newExtension;

			ExtensionDescriptor extension = new ExtensionDescriptor(newExtension, true);		
		
			// The duplicate check relies on how ExtensionDescriptor defines equality.
			if(extensionDescriptors.Contains(extension)) {
				EtoApp.Instance.ShowMessageBox(()=>
				                                    MessageBox.Show(this,
				                                 	Strings.ExtensionAlreadyPresent, null, MessageBoxButtons.OK, MessageBoxType.Error));
			} else {				
				// New entries go to the top of the list, and the text box is cleared only on
				// success.
				extensionDescriptors.Insert(0, extension);
				txtAddNewExtension.Text = string.Empty;	
				controller.IsDirty = true;
			}
			// Focus returns to the text box after both success and the duplicate message, ready
			// for the next entry.
			txtAddNewExtension.Focus();
		}
		
		void TxtAddNewExtensionTextChanged(object sender, EventArgs e)
		{
			// The button is enabled for any non-empty text, including whitespace, which the click
			// handler then ignores.
			btnAddNewExtension.Enabled = txtAddNewExtension.Text.Length > 0;
		}
	}
}
