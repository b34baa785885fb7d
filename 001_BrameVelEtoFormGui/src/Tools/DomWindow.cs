/*
 * Shows a parsed page as a navigable DOM tree, with a read-only URL box above an
 * EtoXPathNavigatorTreeView. The DomWindowController drives the content: OnLoad asks it to load
 * only when the hosting tab is visible, and it supplies the URL and XPathNavigator through
 * DisplayDomTree. A right-click on a node selects that node and shows a context menu of commands,
 * each of which calls a controller action. The controller reads the selected node back through
 * GetSelectedDomNode or GetSelectedSourceCoordItem and hands text back through CopyToClipboard.
 * Controller and TabForm must be set before the panel loads, because OnLoad and IsToolVisible use
 * both.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.XPath;
using Eto.Forms;
using BrameVel.EtoFormGui.Controls;
using BrameVel.EtoFormGui.Forms;
using BrameVel.Spider;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.Tools;

namespace BrameVel.EtoFormGui.Tools {
    /// <summary>
    /// This is the UC for displaying a DOM window
    /// </summary>
    public class DomWindow : Eto.Forms.Panel, IDomWindowView, ITabFormRef, ILocalizedTitle {

        DomWindowController controller;
        
        ITabForm _tabForm;

        /// <summary>
        /// Icons for the four context menu commands, assigned to each Command's Image in the
        /// constructor.
        /// </summary>
        private Eto.Drawing.Bitmap bmpShowInCode;
        private Eto.Drawing.Bitmap bmpCopyXPath;
        private Eto.Drawing.Bitmap bmpCopyOuterHTML;
        private Eto.Drawing.Bitmap bmpCopyInnerHTML;

        /// <summary>
        /// The same four menu item instances are kept for the panel's lifetime and re-added to the
        /// context menu on every right-click.
        /// </summary>
        private ButtonMenuItem miShowInCode;
        private ButtonMenuItem miCopyXPath;
        private ButtonMenuItem miCopyOuterHTML;
        private ButtonMenuItem miCopyInnerHTML;

        private Command cmdShowInCode;
        private Command cmdCopyXPath;
        private Command cmdCopyOuterHTML;
        private Command cmdCopyInnerHTML;

        ContextMenu contextMenu;

        private GridColumn colLine;
        private GridColumn colPosition;
        private Label tsLblUrl;
        private TextBox tsTxtUrl;
        private EtoXPathNavigatorTreeView domTree;

        /// <summary>
        /// InitializeComponent must run first because it creates domTree, which is wired at the
        /// end. The menu items and commands must exist before Instance_LanguageChanged, which sets
        /// their text.
        /// </summary>
        public DomWindow() {
            InitializeComponent();

            contextMenu = new ContextMenu();

            cmdShowInCode = new Command() { Image = this.bmpShowInCode };
            cmdCopyXPath = new Command() { Image = this.bmpCopyXPath };
            cmdCopyOuterHTML = new Command() { Image = this.bmpCopyOuterHTML };
            cmdCopyInnerHTML = new Command() { Image = this.bmpCopyInnerHTML };

            this.miShowInCode = new ButtonMenuItem { Command = cmdShowInCode };
            this.miCopyXPath = new ButtonMenuItem { Command = cmdCopyXPath };
            this.miCopyOuterHTML = new ButtonMenuItem { Command = cmdCopyOuterHTML };
            this.miCopyInnerHTML = new ButtonMenuItem { Command = cmdCopyInnerHTML };

            this.cmdShowInCode.Executed += miShowInCode_Click;
            this.cmdCopyXPath.Executed += miCopyXPath_Click;
            this.cmdCopyOuterHTML.Executed += miCopyOuterHTML_Click;
            this.cmdCopyInnerHTML.Executed += miCopyInnerHTML_Click;

            // The context menu is built when the mouse button is pressed, so the handler is
            // attached to MouseDown despite its name.
            this.domTree.MouseDown += domTree_MouseUp;

            // make the window localizable
            Instance_LanguageChanged(this, System.EventArgs.Empty);
        }

        private void InitializeComponent() {
            StackLayout mainLayout = new StackLayout() {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                Padding = 6,
                Spacing = 6
            };

            StackLayout urlLayout = new StackLayout() {
                Orientation = Orientation.Horizontal,
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                VerticalContentAlignment = VerticalAlignment.Top,
                Spacing = 6
            };
            this.tsLblUrl = new Label();
            urlLayout.Items.Add(new StackLayoutItem(this.tsLblUrl, false));
            this.tsTxtUrl = new TextBox() { ReadOnly = true };
            this.tsTxtUrl.BackgroundColor = Eto.Drawing.SystemColors.Control;
            urlLayout.Items.Add(new StackLayoutItem(this.tsTxtUrl, true));
            mainLayout.Items.Add(new StackLayoutItem(urlLayout, false));

            this.domTree = new EtoXPathNavigatorTreeView();
            StackLayout treeLayout = new StackLayout() {
                HorizontalContentAlignment = HorizontalAlignment.Stretch
            };
            treeLayout.Items.Add(new StackLayoutItem(this.domTree, VerticalAlignment.Stretch, true));
            mainLayout.Items.Add(new StackLayoutItem(treeLayout, VerticalAlignment.Stretch, true));

            this.Content = mainLayout;
        }

        /// <summary>
        /// The controller loads content only for a visible tab. A panel created on a hidden tab
        /// stays empty until the controller is asked to load it another way.
        /// </summary>
        protected override void OnLoad(System.EventArgs e) {
            base.OnLoad(e);
            if (IsToolVisible()) {
                controller.LoadContent();
            }
        }

        /// <summary>
        /// Label, menu item and command captions come from the resources of the WinForms DomWindow
        /// type, so both GUIs share one set of localized strings. Each caption is set on the menu
        /// item and on its command.
        /// </summary>
        void Instance_LanguageChanged(object sender, System.EventArgs e) {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(BrameVel.WinFormGui.Tools.DomWindow));
            this.tsLblUrl.Text = resources.GetString("tsLblUrl.Text");
            this.miShowInCode.Text = this.cmdShowInCode.MenuText = resources.GetString("miShowInCode.Text");
            this.miCopyXPath.Text = this.cmdCopyXPath.MenuText = resources.GetString("miCopyXPath.Text");
            this.miCopyOuterHTML.Text = this.cmdCopyOuterHTML.MenuText = resources.GetString("miCopyOuterHTML.Text");
            this.miCopyInnerHTML.Text = this.cmdCopyInnerHTML.MenuText = resources.GetString("miCopyInnerHTML.Text");
        }

        public string LocalizedTitle {
            get { 
                ComponentResourceManager resources = new ComponentResourceManager(typeof(BrameVel.WinFormGui.Tools.DomWindow));
                string text = resources.GetString("$this.Text");
                return text;
            }
        }

        public void HighlightNode(int line, int column) {
            this.domTree.HighlightNode(line, column);
        }

        /// <summary>
        /// Only the alternate (right) button opens the menu. A click that misses a node does
        /// nothing.
        /// </summary>
        void domTree_MouseUp(object sender, MouseEventArgs e) {
            if (e.Buttons == MouseButtons.Alternate) {
                EtoXPathNavigatorTreeNode node = domTree.GetCellAt(e.Location).Item as EtoXPathNavigatorTreeNode;
                if (node != null) {
                    // The node under the cursor is selected first because ChoseMenuItems and the
                    // controller actions work on SelectedItem, not on the clicked cell.
                    if (this.domTree.SelectedItem != node) {
                        this.domTree.SelectedItem = node;
                    }
                    // Clearing first prevents the reused menu item instances from piling up across
                    // right-clicks.
                    this.contextMenu.Items.Clear();

                    //--- Assembly the context menu items ---
                    List<MenuItem> menuItems = ChoseMenuItems();
                    
                    if (menuItems.Count > 0) {
                        // ------ add only if menu items count is greater than zero
                        foreach (MenuItem mi in menuItems) {
                            contextMenu.Items.Add(mi);
                        }
                    }
                    contextMenu.Show(this);
                }
            }
        }
        
        #region cond menu items -----------------
        /// <summary>
        /// Choses the context menu items according to the node type and availability
        /// </summary>
        /// <returns></returns>
        private List<MenuItem> ChoseMenuItems() {
            // Returns an empty list when nothing is selected or the selection is not a navigator
            // node. Otherwise it returns three items, or four when the node can yield an XPath.
            // For example, a node with CanGetXPath false gets Show in code, Copy outer HTML and
            // Copy inner HTML.
            List<MenuItem> menuItems = new List<MenuItem>();
            TreeGridItem treeNode = (TreeGridItem)this.domTree.SelectedItem;
            if (treeNode == null) return menuItems;
            EtoXPathNavigatorTreeNode node = treeNode as EtoXPathNavigatorTreeNode;
            if (node == null) return menuItems;

            menuItems.Add(miShowInCode);
            if (node.CanGetXPath) {
                menuItems.Add(miCopyXPath);
            }
            menuItems.Add(miCopyOuterHTML);
            menuItems.Add(miCopyInnerHTML);
            return menuItems;
        }
        #endregion

        #region context menu ---------------------------------
        /// <summary>
        /// Returns null when nothing is selected or the selection is another item type. Both view
        /// getters below pass that null on to the controller.
        /// </summary>
        private EtoXPathNavigatorTreeNode GetSelectedXPathNavigatorTreeNode() {
            TreeGridItem treeNode = (TreeGridItem)this.domTree.SelectedItem;
            if (treeNode == null) return null;
            EtoXPathNavigatorTreeNode node = treeNode as EtoXPathNavigatorTreeNode;
            return node;
        }

        private void miShowInCode_Click(object sender, System.EventArgs e) {
            controller.DoShowInCode();
        }

        private void miCopyXPath_Click(object sender, System.EventArgs e) {
            controller.CopyXPath();
        }

        private void miCopyOuterHTML_Click(object sender, System.EventArgs e) {
            controller.CopyOuterHTML();
        }

        private void miCopyInnerHTML_Click(object sender, System.EventArgs e) {
            controller.CopyInnerHTML();
        }
        #endregion

        #region IDomWindowView Membri di
        /// <summary>
        /// Visibility comes from the hosting tab page, so TabForm must be a CustomTabPage.
        /// </summary>
        public bool IsToolVisible() {
            return ((CustomTabPage)this.TabForm).IsVisible;
        }

        /// <summary>
        /// The URL update is handed to SafeEtoGui.SafePost, while the tree is updated directly on
        /// the calling thread. Layout is suspended while the navigator is swapped and every node is
        /// expanded. The first root node is then selected, if there is one, so the context actions
        /// have a target.
        /// </summary>
        public void DisplayDomTree(string resourceUrl, XPathNavigator nav) {
            SafeEtoGui.SafePost(
                delegate() {
                    this.tsTxtUrl.Text = resourceUrl;
                }
            );
            this.domTree.SuspendLayout();
            this.domTree.Navigator = nav;
            this.domTree.ExpandAll();
            if (this.domTree.Nodes.Count > 0)
            {
                this.domTree.SelectedItem = this.domTree.Nodes[0];
            }
            this.domTree.ResumeLayout();
        }

        public ISourceCoordItem GetSelectedSourceCoordItem()
        {
            return GetSelectedXPathNavigatorTreeNode();
        }

        public IDomNode GetSelectedDomNode() {
            return GetSelectedXPathNavigatorTreeNode();
        }
        #endregion

        #region clipboard
        /// <summary>
        /// A new Eto Clipboard wrapper is created for each copy, and setting Text places the string
        /// on the system clipboard.
        /// </summary>
        public void CopyToClipboard(string text) {
            Clipboard clp = new Clipboard();
            clp.Text = text;
        }
        #endregion

        #region form closing ------------------------------------------------------------------------
        /// <summary>
        /// The controller is notified first and then asked to close the form, so it can finish its
        /// own cleanup before the close.
        /// </summary>
        public void OnFormClosed() {
            controller.OnFormClosed();
            controller.CloseForm();
        }

        public void CloseForm() {}

        /// <summary>
        /// Disposes the form instance
        /// </summary>
        public void DisposeForm() {
            // The IsDisposed guard lets DisposeForm be called more than once without disposing
            // twice.
            if (! this.IsDisposed) {
                this.Dispose();
            }
        }

        /// <summary>
        /// Gets a value indicating whether this form instance has been disposed. 
        /// </summary>
        public bool IsFormDisposed {
            get { return false; }
        }

        /// <summary>
        /// Determines whether this instance has any inner object that has been disposed. 
        /// Mainly used for debug.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this instance has some inner object that has been disposed; otherwise, <c>false</c>.
        /// </returns>
        public bool IsSomethingDisposed() {
            return false;
        }
        #endregion

        #region properties --------------------
        /// <summary>
        /// The setter casts to DomWindowController, so assigning any other IController
        /// implementation throws InvalidCastException.
        /// </summary>
        public IController Controller {
            get { return this.controller; }
            set { this.controller = (DomWindowController)value; }
        }

        public ITabForm TabForm {
            get { return this._tabForm; }
            set { _tabForm = (ITabForm)value; }
        }
        #endregion
    }
}
