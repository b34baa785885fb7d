/*
 * Lets the user edit named sets of extraction expressions and shows the extracted values in a
 * grid. Each expression is a grid column beside fixed URL and title columns, and an item in a list
 * box whose selection drives editor fields bound to that expression. The
 * DataExtractionFormController created in the constructor holds the selected set, the dirty flag
 * and the edit rules. Event handlers forward clicks and edits to it, and it calls back through the
 * view members to rebuild columns, rebind fields and enable buttons. The shared ProcessEvents flag
 * is switched off while code writes to controls, so their change handlers don't mark the set
 * dirty.
 */
using System;
using Eto.Drawing;
using BrameVel.WinFormGui.Controls;
using System.ComponentModel;
using BrameVel.Spider.DB.Entities;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using Eto.Forms;
using BrameVel.Spider.Links;
using System.Collections.ObjectModel;
using BrameVel.BL.DataExtraction;
using BrameVel.EtoFormGui.Controls.DataGridViewEx.SearchAnalytics;
using BrameVel.EtoFormGui.Controls.DataGridViewEx.BwtSearchTraffic;
using BrameVel.EtoFormGui.Controls.DataGridViewEx.Mozscape;
using BrameVel.EtoFormGui.Helpers;
using BrameVel.EtoFormGui.Controls;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.WinFormGui.Controls.DataGridViewExStuff;
using BrameVel.EtoFormGui.Controls.DataGridViewEx;
using BrameVel.WinFormGui.Resources;
using GridColumnEx = BrameVel.EtoFormGui.Controls.DataGridViewEx.GridColumnEx;
using DataGridViewExView = BrameVel.EtoFormGui.Controls.DataGridViewEx.DataGridViewExView;
using BrameVel.EtoFormGui.ObjectModel;

namespace BrameVel.EtoFormGui.Forms
{
    /// <summary>
    /// The controller drives this form only through the IDataExtractionFormView members, and the
    /// form calls the controller back from its event handlers.
    /// </summary>
    public class DataExtractionForm : 
        TabFormView, 
        IDataExtractionFormView,
        ICloseView
    {
        /// <summary>
        /// Created in the constructor once the controls, the expression list and the menu commands
        /// exist. It receives this view, and every handler below forwards to it.
        /// </summary>
        DataExtractionFormController controller;

        #region Images

        /// <summary>
        /// Static, so each image is loaded once from embedded resources and shared by all
        /// instances. Most toolbar buttons get an active image and a disabled image.
        /// </summary>
        private static Bitmap bmpToolbarSeparator = Bitmap.FromResource("BrameVel.EtoFormGui.Images.ToolbarSeparator.png");
        private static Bitmap bmpNew = Bitmap.FromResource("BrameVel.EtoFormGui.Images.AddFile_16.png");
        private static Bitmap bmpNewDisabled = Bitmap.FromResource("BrameVel.EtoFormGui.Images.AddFile_Disabled_16.png");
        private static Bitmap bmpOpen = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Open.png");
        private static Bitmap bmpOpenDisabled = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Open_Disabled.png");
        private static Bitmap bmpSave = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_SaveHS.png");
        private static Bitmap bmpSaveDisabled = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_SaveHS_Disabled.png");
        private static Bitmap bmpCancel = Bitmap.FromResource("BrameVel.EtoFormGui.Images.CancelApproval_16.png");
        private static Bitmap bmpCancelDisabled = Bitmap.FromResource("BrameVel.EtoFormGui.Images.CancelApproval_Disabled_16.png");
        private static Bitmap bmpDelete = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Delete.png");
        private static Bitmap bmpDeleteDisabled = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Delete_Disabled.png");
        private static Bitmap bmpApply = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_PickAxe.png");
        private static Bitmap bmpApplyDisabled = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_PickAxe_Disabled.png");

        #endregion

        /// <summary>
        /// The list box's data store. Each item's Tag is the Expression, and its Key and Text are
        /// the expression name. SetExpressionsDataSource replaces this instance, so members must
        /// read it through the field rather than keep a copy.
        /// </summary>
        Eto.Forms.ListItemCollection workingExpressions;

        /// <summary>
        /// Set through the ExpressionSets property and handed to the expression picker dialog.
        /// </summary>
        FilterCollection<ExpressionsSet> expressionSets;
        /// <summary>
        /// Last value given to PnlControlsEnabled. NewButtonEnabled combines it with the
        /// controller's flag, so New stays off while the panel is disabled.
        /// </summary>
        bool pnlControlsEnabled = true;

        /// <summary>
        /// A single menu that grid_MouseDown clears and refills on every right click.
        /// </summary>
        ContextMenu contextMenu;
        /// <summary>
        /// These commands own the click handlers of the three page menu items.
        /// Instance_LanguageChanged sets their MenuText together with the item text.
        /// </summary>
        private Command cmdBrowseUrl;
        private Command cmdShowInCode;
        private Command cmdShowInDOM;

        // Flag that indicates if "New" button is enabled by controller or not.
        // It's needed to control correct availability of "New" button in
        // PnlControlsEnabled property. 
        bool newButtonEnabled;

        public DataExtractionForm()
        {
            InitializeComponent();

            // The order of these two entries matters: tsNewDropDownButton_SelectedIndexChanged
            // maps index 0 to NewColumnsSet and index 1 to NewFromExisting.
            tsmiNew = new ListItemExt();
            tsNewDropDownButton.Items.Add(tsmiNew);
            tsmiNewFromExisting = new ListItemExt();
            tsNewDropDownButton.Items.Add(tsmiNewFromExisting);

            AutoHideRightPanes = true;

            // Read-only, unsortable URL column with a fixed width of 250, filled from each row's
            // page.
            colUrl = new GridColumnEx()
            {
                Name = "colUrl",
                DataCell = new TextBoxCell { Binding = Binding.Property<DataGridViewSnippetsRow, string>(r => r.GetPage().Url), TextAlignment = TextAlignment.Left },
                Editable = false,
                AutoSize = false,
                Sortable = false,
                Width = 250
            };

            dgResults.AddPickColumn(colUrl, typeof(BrameVel.WinFormGui.Forms.DataExtractionForm), true, false, true, x => x.GetPage().Url);
            
            colTitle = new GridColumnEx()
            {
                Name = "colTitle",
                DataCell = new TextBoxCell { Binding = Binding.Property<DataGridViewSnippetsRow, string>(r => r.GetPage().Title), TextAlignment = TextAlignment.Left },
                Editable = false,
                AutoSize = false,
                Sortable = false,
                Width = 200
            };

            dgResults.AddPickColumn(colTitle, typeof(BrameVel.WinFormGui.Forms.DataExtractionForm), true, false, true, x => x.GetPage().Title);

            // URL and title are mandatory. They are the two columns behind every "Columns.Count <=
            // 2" test that decides when the empty-grid prompt shows.
            dgResults.MandatoryColumns = new List<object>() { colUrl, colTitle};

            // The list must exist before it becomes the list box store. SetExpressionsDataSource
            // also assigns workingExpressions from its argument.
            CreateWorkingExpressions();
            SetExpressionsDataSource(workingExpressions);
            
            contextMenu = new ContextMenu();
            // Each menu item is tied to a new Command, and the command fields are assigned inline
            // so the handlers can be attached just below.
            miBrowseUrl = new ButtonMenuItem() { Command = cmdBrowseUrl = new Command() };
            miShowInCode = new ButtonMenuItem() { Command = cmdShowInCode = new Command() };
            miShowInDOM = new ButtonMenuItem() { Command = cmdShowInDOM = new Command() };

            cmdBrowseUrl.Executed += miBrowseUrl_Click;
            cmdShowInCode.Executed += miShowInCode_Click;
            cmdShowInDOM.Executed += miShowInDOM_Click;

            // The controller is created before InitExpressionActionComboItems and before any
            // handler is attached, because every handler below calls it.
            controller = new DataExtractionFormController(this);
            Controller = controller;

            controller.InitExpressionActionComboItems();

            //
            // Event handlers
            //
            tsNewDropDownButton.SelectedIndexChanged += new EventHandler<EventArgs>(tsNewDropDownButton_SelectedIndexChanged);
            tsNewButton.Click += new EventHandler<ImageLinkButtonClickEventArgs>(tsNewButton_Click);
            tsLoadColumnsSet.Click += new EventHandler<ImageLinkButtonClickEventArgs>(tsLoadColumnsSet_Click);
            tsSaveColumnsSet.Click += new EventHandler<ImageLinkButtonClickEventArgs>(tsSaveColumnsSet_Click);
            tsDiscardColumnsSet.Click += new EventHandler<ImageLinkButtonClickEventArgs>(tsDiscardColumnsSet_Click);
            tsDeleteColumnsSet.Click += new EventHandler<ImageLinkButtonClickEventArgs>(tsDeleteColumnsSet_Click);

            tsApplyExpression.Click += new EventHandler<ImageLinkButtonClickEventArgs>(btnApplyExpression_Click);
            tsDeleteButton.Click += new EventHandler<ImageLinkButtonClickEventArgs>(btnDeleteExpression_Click);

            lsbExpressions.SelectedIndexChanged += lsbExpressions_SelectedIndexChanged;

            txtSetName.TextChanged += txtSetName_TextChanged;
            txtExpressionValue.TextChanged += new EventHandler<EventArgs>(txtExpressionValue_TextChanged);
            txtExpressionName.TextChanged += new EventHandler<EventArgs>(txtExpressionName_TextChanged);

            cmbExtractWhat.SelectedIndexChanged += new EventHandler<EventArgs>(cmbExtractWhat_SelectedIndexChanged);
            chkFirstOnly.CheckedChanged += new EventHandler<EventArgs>(chkFirstOnly_CheckedChanged);
            dgResults.SelectionChanged += new EventHandler<EventArgs>(dgResults_SelectionChanged);

            // Called once here to set the starting texts. It needs the menu items and commands
            // created above.
            Instance_LanguageChanged(this, EventArgs.Empty);

            // Both empty-state links start a new set exactly as the New button does.
            emptyGridC2A.LinkClicked += (object sender, EventArgs e) =>
            {
                controller.NewButton();
            };

            emptyListBoxC2A.LinkClicked += (object sender, EventArgs e) =>
            {
                controller.NewButton();
            };

            // A second handler on the set name. It copies the text into the selected set on every
            // change, even while ProcessEvents is false, whereas txtSetName_TextChanged only marks
            // the set dirty.
            txtSetName.TextChanged += (object sender, EventArgs e) =>
            {
                if (controller.selectedExpressionSet != null)
                {
                    controller.selectedExpressionSet.Name = txtSetName.Text;
                }
            };

            // Right clicks in the grid open the menu built in grid_MouseDown.
            dgResults.MouseDown += grid_MouseDown;

            // Builders for the grid's extra column groups, typed to the snippet row class.
            dgResults.SaColumnGroupBuilder = new SaColumnGroupBuilder<DataGridViewSnippetsRow>();
            dgResults.BwtColumnGroupBuilder = new BwtColumnGroupBuilder<DataGridViewSnippetsRow>();
            dgResults.MozColumnGroupBuilder = new MozColumnGroupBuilder<DataGridViewSnippetsRow>();
        }

        #region Fields

        // Mac workaround.
        // Added PixelLayout panel to set EmptyControlC2A visible or not
        // when main data grid is empty or not. 
        PixelLayout plGrid;
        /// <summary>
        /// Holds the list box and its empty prompt in the same overlay arrangement as plGrid.
        /// </summary>
        PixelLayout plListBox;

        /// <summary>
        /// Prompts laid over the grid and over the list box while they are empty. Their links start
        /// a new set.
        /// </summary>
        EmptyControlC2A emptyGridC2A;
        EmptyControlC2A emptyListBoxC2A;

        #endregion

        #region Event Handlers

        /// <summary>
        /// Rebuilds the menu on each right click of an enabled grid. The grid's own items come
        /// first, then, if a row is selected, the page items for the clicked column. A null entry
        /// in either list becomes a separator. The clicked column is kept in contextMenuColumn
        /// because the show handlers run later and need its name.
        /// </summary>
        void grid_MouseDown(object sender, MouseEventArgs e)
        {
            if (!dgResults.Enabled) return;

            // Only the alternate mouse button opens the menu. Other clicks leave it untouched.
            if (e.Buttons != MouseButtons.Alternate) return;

            GridColumnEx column = dgResults.GetCellAt(e.Location).Column as GridColumnEx;
            contextMenuColumn = column;

            contextMenu.Items.Clear();

            foreach(var item in dgResults.GetContextMenuItems())
            {
                if (item == null)
                {
                    contextMenu.Items.AddSeparator();
                } else
                {
                    contextMenu.Items.Add(item);
                }
            }


            // Page items depend on the selected row, not on the row under the mouse.
            DataGridViewSnippetsRow item2 = GetSelectedItem();
            if (item2 != null)
            {
                var menuItems = ChoseMenuItemsForPage(item2, column);

                // The separator before page items is added only when there are page items.
                if (menuItems.Count > 0)
                {
                    contextMenu.Items.AddSeparator();

                    foreach (var item in menuItems)
                    {
                        if (item == null)
                        {
                            contextMenu.Items.AddSeparator();
                        }
                        else
                        {
                            contextMenu.Items.Add(item);
                        }
                    }
                }
            }

            contextMenu.Show(this);
        }

        /// <summary>
        /// The URL column offers Browse URL. An expression column offers Show in code and Show in
        /// DOM only when the row's snippet dictionary holds that column's name. The title column,
        /// or a click outside any column, gives an empty list. For example, a right click on column
        /// "Price" of a row whose ___Snippets dictionary has key "Price" yields the two show items.
        /// </summary>
        List<MenuItem> ChoseMenuItemsForPage(DataGridViewSnippetsRow item, GridColumnEx column)
        {
            List<MenuItem> result = new List<MenuItem>();
            
            if (column == colUrl)
            {
                result.Add(miBrowseUrl);
            }
            
            if ( ( column != null ) && ( column != colUrl ) && ( column != colTitle ) )
            {
                string columnName = column.Name;
                string snippetKeyName = "___Snippets";
                // The row's snippets are read through the controller's GetProperty under the key
                // ___Snippets and cast to a dictionary keyed by column name.
                if (((Dictionary<string, SnippetDescriptor>)DataExtractionFormController.GetProperty(item, snippetKeyName)).ContainsKey(columnName))
                {
                    result.Add(miShowInCode);
                    result.Add(miShowInDOM);
                }
            }

            return result;
        }

        /// <summary>
        /// The drop-down acts as a menu: the chosen entry runs its action, and the selection is
        /// then reset to -1 so the same entry can be picked again. If the reset raises this
        /// handler, -1 matches neither branch.
        /// </summary>
        private void tsNewDropDownButton_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tsNewDropDownButton.SelectedIndex == 0)
            {
                controller.NewColumnsSet();
            }
            else if (tsNewDropDownButton.SelectedIndex == 1)
            {
                controller.NewFromExisting();
            }

            tsNewDropDownButton.SelectedIndex = -1;
        }

        private void tsNewButton_Click(object sender, ImageLinkButtonClickEventArgs e)
        {
            controller.NewButton();
        }

        private void tsLoadColumnsSet_Click(object sender, ImageLinkButtonClickEventArgs e)
        {
            controller.LoadColumnsSet();
            // After a load, the first expression is selected and Delete enabled. An empty set
            // leaves the selection and the Delete button as they were.
            if (lsbExpressions.Items.Count > 0)
            {
                lsbExpressions.SelectedIndex = 0;
                DeleteButtonEnabled = true;
            }
        }

        private void tsSaveColumnsSet_Click(object sender, ImageLinkButtonClickEventArgs e)
        {
            controller.SaveColumnsSet();
        }

        private void tsDiscardColumnsSet_Click(object sender, ImageLinkButtonClickEventArgs e)
        {
            controller.DiscardColumnsSet();

            // The empty prompt shows only when the grid holds no more than the URL and title
            // columns and has no rows.
            emptyGridC2A.ForceVisibility(dgResults.Columns.Count <= 2 && (dgResults.DataStore == null || dgResults.DataStore.Count() == 0));
        }

        private void tsDeleteColumnsSet_Click(object sender, ImageLinkButtonClickEventArgs e)
        {
            controller.DeleteColumnsSet();
        }

        /// <summary>
        /// This handler and the three that follow only mark the set dirty, and only for user edits,
        /// because code that fills the controls turns ProcessEvents off first.
        /// </summary>
        private void txtSetName_TextChanged(object sender, EventArgs e)
        {
            if (!ProcessEvents) return;
            controller.SetDirty(true);
        }

        private void txtExpressionValue_TextChanged(object sender, EventArgs e)
        {
            if (!ProcessEvents) return;
            controller.SetDirty(true);
        }

        private void txtExpressionName_TextChanged(object sender, EventArgs e)
        {
            if (!ProcessEvents) return;
            controller.SetDirty(true);
        }

        /// <summary>
        /// Besides marking the set dirty, this parses the selected key back into ExpressionAction
        /// and stores it on the selected expression. The keys are enum names, matching the
        /// Action.ToString() binding in BindExpressionToUI.
        /// </summary>
        private void cmbExtractWhat_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!ProcessEvents) return;
            controller.SetDirty(true);
            string selectedKey = cmbExtractWhat.SelectedKey;
            controller.SelectedExpression.Action = (ExpressionAction)(Enum.Parse(typeof(ExpressionAction), selectedKey));
        }

        private void chkFirstOnly_CheckedChanged(object sender, EventArgs e)
        {
            if (!ProcessEvents) return;
            controller.SetDirty(true);
        }

        private void btnDeleteExpression_Click(object sender, ImageLinkButtonClickEventArgs e)
        {
            controller.DeleteExpression();
        }

        #endregion

        #region IDataExtractionFormView implementation

        public void ClearXPathErrorProvider()
        {
        }

        /// <summary>
        /// Removes the expression from the grid, the list and the selected set, then picks the next
        /// selection. If it was last in the list (names compared ignoring case), the new last item
        /// is selected; otherwise the old index is kept and now points at the following item.
        /// Example, with the deleted item selected: deleting b from [a, b, c] selects c at index 1;
        /// deleting c selects b.
        /// </summary>
        public void DeleteExpression(Expression expression)
        {
            bool needSelect = string.Compare(((Expression)((ListItem)workingExpressions.Last()).Tag).Name, expression.Name, StringComparison.InvariantCultureIgnoreCase) == 0;

            int selectedIndex = lsbExpressions.SelectedIndex;

            RemoveColumn(expression);

            var foundItem = workingExpressions.Where(x => ((ListItem)x).Tag == expression).FirstOrDefault();

            // Events are off while the item is removed, so the list change does not mark the set
            // dirty.
            ProcessEvents = false;
            workingExpressions.Remove(foundItem as ListItem);
            ProcessEvents = true;

            if (controller.selectedExpressionSet != null)
            {
                controller.selectedExpressionSet.Expressions.Remove(expression);
            }

            if (needSelect)
            {
                selectedIndex = lsbExpressions.Items.Count - 1;
            }

            if (selectedIndex != -1)
            {
                controller.SetSelectedExpression(((ListItem)workingExpressions[selectedIndex]).Tag as Expression, true);
            }

            // Once no expressions remain, the controller's selection is cleared.
            if (workingExpressions == null || workingExpressions.Count == 0)
            {
                controller.SetSelectedExpression(null, true);
            }
        }

        /// <summary>
        /// Reloads every label, button and menu text from the resources of the WinForms
        /// DataExtractionForm type, and resets the empty prompts' message. It then reloads each
        /// grid row so cell texts are redrawn.
        /// </summary>
        private void Instance_LanguageChanged(object sender, EventArgs e)
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(BrameVel.WinFormGui.Forms.DataExtractionForm));
            lblExpressionName.Text = resources.GetString("lblExpressionName.Text");
            lblExtractWhat.Text = resources.GetString("lblExtractWhat.Text");
            lblExpressionValue.Text = resources.GetString("lblExpressionValue.Text");
            lblSetName.Text = resources.GetString("lblSetName.Text");
            tsApplyExpression.Text = resources.GetString("tsApplyExpression.Text");
            tsNewButton.Text = resources.GetString("tsNewButton.Text");
            tsDeleteButton.Text = resources.GetString("tsDeleteButton.Text");
            tsLoadColumnsSet.Text = resources.GetString("tsLoadColumnsSet.Text");
            tsSaveColumnsSet.Text = resources.GetString("tsSaveColumnsSet.Text");
            tsDiscardColumnsSet.Text = resources.GetString("tsDiscardColumnsSet.Text");
            tsDeleteColumnsSet.Text = resources.GetString("tsDeleteColumnsSet.Text");
            tsmiNew.Text = resources.GetString("tsmiNew.Text");
            tsmiNewFromExisting.Text = resources.GetString("tsmiNewFromExisting.Text");
            tsNewDropDownButton.Text = resources.GetString("tsNewDropDownButton.Text");
            chkFirstOnly.Text = resources.GetString("chkFirstOnly.Text");


            miBrowseUrl.Text = cmdBrowseUrl.MenuText = resources.GetString("miBrowseUrl.Text");
            miShowInCode.Text = cmdShowInCode.MenuText = resources.GetString("miShowInCode.Text");
            miShowInDOM.Text = cmdShowInDOM.MenuText = resources.GetString("miShowInDOM.Text");

            // Localize empty message
            emptyGridC2A.LabelMessage = Strings.EmptyDataExtractionGridLabelMessage;
            emptyListBoxC2A.LabelMessage = Strings.EmptyDataExtractionGridLabelMessage;

            if (dgResults.DataStore != null)
            {
                int totalItemCount = ((FilterCollection<LinkDescriptor>)dgResults.DataStore).Count;
                for (int i = 0; i < totalItemCount; i++)
                {
                    dgResults.ReloadData(i);
                }
            }
        }

        /// <summary>
        /// Reads the form title from the same resources, without needing an instance.
        /// </summary>
        public static string LocalizedTitle2
        {
            get
            {
                ComponentResourceManager resources = new ComponentResourceManager(typeof(BrameVel.WinFormGui.Forms.DataExtractionForm));
                return resources.GetString("$this.Text");
            }
        }

        void miBrowseUrl_Click(object sender, EventArgs e)
        {
            controller.BrowseUrl(this.NativeHandle);
        }

        void miShowInCode_Click(object sender, EventArgs e)
        {
            OnShowInSomewhere(controller.OnShowInCode);
        }

        void miShowInDOM_Click(object sender, EventArgs e)
        {
            OnShowInSomewhere(controller.OnShowInDom);
        }

        /// <summary>
        /// Shared body of the two show menu handlers. It passes the chosen callback, the selected
        /// row and the name of the right-clicked column to the controller. Nothing happens when no
        /// row is selected.
        /// </summary>
        void OnShowInSomewhere(DataExtractionFormController.OnShowInDelegate onShowInDelegate)
        {
            DataGridViewSnippetsRow item = this.dgResults.SelectedItem as DataGridViewSnippetsRow;

            if (item == null) return;

            // The code and DOM items are offered only for the expression column right-clicked.
            string columnName = contextMenuColumn.Name;

            controller.OnShowInSomewhere(onShowInDelegate, item, columnName);
        }

        public void SetGwtPreferredSiteProperty(string baseUri)
        {
            dgResults.GwtPreferredSiteProperty = baseUri;
        }

        /// <summary>
        /// The flag is kept so PnlControlsEnabled can recompute the button later. The button is
        /// enabled only when both the controller and the panel allow it.
        /// </summary>
        public bool NewButtonEnabled
        {
            set
            {
                newButtonEnabled = value;
                tsNewButton.Enabled = PnlControlsEnabled && value;
                tsNewButton.Invalidate();
            }
        }

        public bool DeleteButtonEnabled
        {
            set
            {
                tsDeleteButton.Enabled = value;
                tsDeleteButton.Invalidate();
            }
        }

        public int ExpressionsCount
        {
            get 
            {
                return lsbExpressions.Items.Count;
            }
        }

        public Expression GetExpression(int index)
        {
            return ((ListItem)workingExpressions[index]).Tag as Expression;
        }

        /// <summary>
        /// Tries ApplyExpression on each listed expression in list order and stops at the first
        /// that returns true. ApplyExpression2 runs only when none succeeds, including when the
        /// list is empty.
        /// </summary>
        private void btnApplyExpression_Click(object sender, ImageLinkButtonClickEventArgs e)
        {
            var columns = dgResults.Columns;
            foreach (var item in workingExpressions)
            {
                var expression = ((ListItem)item).Tag as Expression;
                var success = controller.ApplyExpression(expression);
                if (success) return;
            }
            controller.ApplyExpression2();
        }

        /// <summary>
        /// Matches any grid column, URL and title included, whose name equals the expression name
        /// ignoring case. A matched column whose Tag is not an Expression yields null.
        /// </summary>
        public IEnumerable<Expression> GetExpressions(Expression expression)
        {
            return dgResults.Columns.Where(c => string.Compare(((GridColumnEx)c).Name, expression.Name, StringComparison.InvariantCultureIgnoreCase) == 0).Select(c => ((GridColumnEx)c).Tag as Expression);
        }

        /// <summary>
        /// Shows the message in a modal error box, then moves focus to the field. On Mac the box
        /// gets no owner window; the two methods below follow the same pattern.
        /// </summary>
        public void SetTxtExpressionNameErrorProvider(string message)
        {
            MessageBox.Show(base.Platform.IsMac ? null : this, message, Strings.MessageTitleError, MessageBoxType.Error);
            txtExpressionName.Focus();
        }

        public void SetTxtExpressionValueErrorProvider(string message)
        {
            MessageBox.Show(base.Platform.IsMac ? null : this, message, Strings.MessageTitleError, MessageBoxType.Error);
            txtExpressionValue.Focus();
        }

        public void SetTxtSetNameErrorProvider(string message)
        {
            MessageBox.Show(base.Platform.IsMac ? null : this, message);
            txtSetName.Focus();
        }

        /// <summary>
        /// Moves the list selection into the controller, with null for no selection. ProcessEvents
        /// is off while the controller rebinds the editor and is then restored to its earlier
        /// value, so calls made with events already off keep them off.
        /// </summary>
        void lsbExpressions_SelectedIndexChanged(object sender, EventArgs e)
        {
            var oldValue = ProcessEvents;
            ProcessEvents = false;
            
            if (lsbExpressions.SelectedIndex != -1)
            {
                controller.SetSelectedExpression(((ListItem)lsbExpressions.Items[lsbExpressions.SelectedIndex]).Tag as Expression, false);
            }
            else
            {
                controller.SetSelectedExpression(null, false);
            }

            ProcessEvents = oldValue;
        }

        /// <summary>
        /// Returns a new collection of the expressions in list order; changing it leaves the list
        /// unchanged.
        /// </summary>
        public ICollection WorkingExpressions
        {
            get
            {
                Collection<Expression> workingExpressions = new Collection<Expression>();
                foreach (ListItem item in this.workingExpressions)
                {
                    workingExpressions.Add(item.Tag as Expression);
                }
                return workingExpressions;
            }
        }

        public void CreateWorkingExpressions()
        {
            workingExpressions = new ListItemCollection();
        }

        /// <summary>
        /// Appends the expression to the list under its name. With addToSelectedSet it is also
        /// added to the selected set, a step skipped when no set is selected.
        /// </summary>
        public void AddExpression(Expression expression, bool addToSelectedSet = false)
        {
            var newItem = new ListItem { Key = expression.Name, Tag = expression, Text = expression.Name };
            workingExpressions.Add(newItem);

            if (addToSelectedSet && controller.selectedExpressionSet != null)
            {
                controller.selectedExpressionSet.Expressions.Add(expression);
            }
        }
        
        /// <summary>
        /// The setter casts any IList to FilterCollection&lt;ExpressionsSet&gt;, so another list
        /// type throws InvalidCastException.
        /// </summary>
        public IList ExpressionSets
        {
            get
            {
                return this.expressionSets;
            }

            set
            {
                this.expressionSets = (FilterCollection<ExpressionsSet>)(object)value;
            }
        }

        /// <summary>
        /// Switches the main toolbar, the editing panel and the grid together inside one
        /// SafeEtoGui.SafeSend call.
        /// </summary>
        public void EnableControlsPrepareData(bool enable)
        {
            SafeEtoGui.SafeSend(new Action(() =>
            {
                this.mainToolStrip.Enabled = enable;
                PnlControlsEnabled = enable;
                this.dgResults.Enabled = enable;
            }), false);
        }

        public void ShowMessageBoxError(string message, string title)
        {
            SafeEtoGui.SafeSend(new Action(() =>
            {
                MessageBox.Show(Platform.IsMac ? null : this, message, title, MessageBoxType.Error);
            }), false);
        }

        public void ShowMessageBoxWarning(string message, string title)
        {
            SafeEtoGui.SafeSend(new Action(() =>
            {
                MessageBox.Show(Platform.IsMac ? null : this, message, title, MessageBoxType.Warning);
            }), false);
        }

        /// <summary>
        /// The box is shown through EtoApp.Instance.ShowMessageBox and its result captured in the
        /// closure. Because r starts as None and No is the default button, the method returns true
        /// only for an explicit Yes.
        /// </summary>
        public bool ShowShowMessageBoxConfirm(string message, string title)
        {
            DialogResult r = DialogResult.None;
            EtoApp.Instance.ShowMessageBox(() => r = MessageBox.Show(Platform.IsMac ? null : this, message, title, MessageBoxButtons.YesNo, MessageBoxType.Warning, MessageBoxDefaultButton.No));
            return r == DialogResult.Yes;
        }

        /// <summary>
        /// Maps Yes to true, No to false, and Cancel or any other result to null.
        /// </summary>
        public bool? ShowShowMessageBoxYesNoCancel(string message, string title)
        {
            DialogResult r = DialogResult.None;
            EtoApp.Instance.ShowMessageBox(() => r = MessageBox.Show(Platform.IsMac ? null : this, message, Strings.MessageTitleWarning, MessageBoxButtons.YesNoCancel, MessageBoxType.Warning, MessageBoxDefaultButton.No));
            switch (r)
            {
                case DialogResult.No:
                    return false;
                case DialogResult.Yes:
                    return true;
                case DialogResult.Cancel:
                    return null;
            }
            return null;
        }

        /// <summary>
        /// Binds the rows to the grid, then registers the empty prompt with the newly bound
        /// collection.
        /// </summary>
        public void SortableBind(Collection<DataGridViewSnippetsRow> list, ExportContext context)
        {
            dgResults.SortableBind(list, context);

            emptyGridC2A.RegisterCollection();
        }

        public string FormText { get
            {
                return this.TabTitle;
            }
            set
            {
                this.TabTitle = value;
            }
        }

        #region Implementation of IDataExtractionFormView.

        // Procesa los eventos del control.
        public bool ProcessEvents { get; set; }

        // Quita el evento que modifica las propietad dependiente de los controles.
        public void BindExpressionToUI(Expression expression)
        {
            // The earlier ProcessEvents value is restored at the end rather than forced to true,
            // so callers that already turned events off keep them off.
            bool lastProcessEvents = this.ProcessEvents;
            this.ProcessEvents = false;
            
            // Old bindings are removed first, so later edits no longer reach the previously
            // selected expression.
            txtExpressionName.Bindings.Unbind();
            txtExpressionValue.Bindings.Unbind();
            cmbExtractWhat.Bindings.Unbind();
            chkFirstOnly.Bindings.Unbind();

            bool enabled = expression != null;

            TxtExpressionNameEnabled(enabled);
            
            cmbExtractWhat.Enabled = enabled;
            TxtExpressionValueEnabled(enabled);

            lblExtractWhat.TextColor = enabled ? SystemColors.ControlText : SystemColors.DisabledText;
            chkFirstOnly.Enabled = enabled;

            // Two-way bindings write each edit straight into the expression. The drop-down is
            // bound through the action's enum name.
            if (enabled)
            {
                this.txtExpressionName.Bind(c => c.Text, expression, m => m.Name, DualBindingMode.TwoWay);
                this.cmbExtractWhat.Bind(c => c.SelectedKey, expression, m => m.Action.ToString(), DualBindingMode.TwoWay);
                this.txtExpressionValue.Bind(c => c.Text, expression, m => m.Value, DualBindingMode.TwoWay);
                this.chkFirstOnly.Bind<CheckBox, Expression, bool?>(c => c.Checked, expression, m => m.FirstOnly, DualBindingMode.TwoWay);
            }
            else
            {
                // With no expression the fields reset to empty texts, the first action and a
                // checked First only box.
                this.txtExpressionName.Text = string.Empty;
                this.txtExpressionValue.Text = string.Empty;
                this.cmbExtractWhat.SelectedIndex = 0;
                this.chkFirstOnly.Checked = true;
            }

            this.ProcessEvents = lastProcessEvents;
        }

        /// <summary>
        /// Enables or disables the field and greys its label and background to match.
        /// </summary>
        void TxtExpressionNameEnabled(bool enable)
        {
            txtExpressionName.Enabled = enable;
            lblExpressionName.TextColor = enable ? SystemColors.ControlText : SystemColors.DisabledText;
            txtExpressionName.BackgroundColor = enable ? SystemColors.ControlBackground : SystemColors.Control;

            txtExpressionName.Invalidate();
        }

        void TxtExpressionValueEnabled(bool enable)
        {
            txtExpressionValue.Enabled = enable;
            lblExpressionValue.TextColor = enable ? SystemColors.ControlText : SystemColors.DisabledText;
            txtExpressionValue.BackgroundColor = enable ? SystemColors.ControlBackground : SystemColors.Control;

            txtExpressionName.Invalidate();
        }

        // Set UI to reflect current expression set and restore events to those controls.
        public void BindExpressionSetToUI(ExpressionsSet expressionsSet)
        {
            // Disable events to form controls.
            ProcessEvents = false;

            // The set name binding is dropped before the new set's name is written into the box.
            txtSetName.TextBinding.Unbind();

            // A set enables its name field, the editing panel and the grid; null clears the name
            // and disables all three. Unlike BindExpressionToUI, events always end up on here,
            // whatever their earlier state.
            if (expressionsSet != null)
            {
                txtSetName.Enabled = true;
                txtSetName.Text = expressionsSet.Name;
                PnlControlsEnabled = true;
                dgResults.Enabled = true;
            }
            else
            {
                txtSetName.Text = string.Empty;
                txtSetName.Enabled = false;
                PnlControlsEnabled = false;
                dgResults.Enabled = false;
            }

            // Allow form events.
            ProcessEvents = true;
        }

        /// <summary>
        /// The setter recomputes the editor from the value and the list selection. The name and
        /// value fields are enabled only when the panel is on and an expression is selected. New is
        /// enabled only when newButtonEnabled also holds. Example: true with SelectedIndex -1
        /// leaves both fields disabled.
        /// </summary>
        bool PnlControlsEnabled
        {
            get
            {
                return pnlControlsEnabled;
            }
            set
            {
                pnlControlsEnabled = value;

                bool enable = value && lsbExpressions.SelectedIndex != -1;

                Color forecolor  = enable ? SystemColors.ControlText : SystemColors.DisabledText;
                Color background = enable ? SystemColors.ControlBackground : SystemColors.Control;

                txtSetName.BackgroundColor = background;

                tsNewButton.Enabled = newButtonEnabled && value;

                TxtExpressionNameEnabled(enable);
                TxtExpressionValueEnabled(enable);

                lblExtractWhat.TextColor = forecolor;
                pnlControls.Invalidate();
            }
        }



        /// <summary>
        /// Selects the list item whose expression has the same name, ignoring case, and clears the
        /// selection when none matches. A null expression leaves the selection as it is, and
        /// SelectedValue is written only when it differs.
        /// </summary>
        public void SelectExpression(Expression expression)
        {
            if (expression != null)
            {
                bool isFound = false;
                foreach (var item in lsbExpressions.Items)
                {
                    if (string.Compare((((ListItem)item).Tag as Expression).Name, expression.Name, StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        if (lsbExpressions.SelectedValue != item)
                        {
                            lsbExpressions.SelectedValue = item;
                        }
                        isFound = true;
                        break;
                    }
                }

                if (!isFound)
                {
                    lsbExpressions.SelectedIndex = -1;
                }
            }
        }

        /// <summary>
        /// Adds the expression column through DataGridViewTrait, then rechecks the empty prompt: a
        /// third column or any row hides it.
        /// </summary>
        public void AddColumn(string exprName, Expression expr)
        {
            DataGridViewTrait.AddColumn(dgResults, exprName, expr);

            emptyGridC2A.ForceVisibility(dgResults.Columns.Count <= 2 && (dgResults.DataStore == null || dgResults.DataStore.Count() == 0) );
        }

        

        /// <summary>
        /// Removes the column whose expression matches and drops it from the column picker. The
        /// prompt shows once only URL and title remain; rows are not checked here.
        /// </summary>
        public void RemoveColumn(Expression expression)
        {
            GridColumnEx col = DataGridViewColumnCollectionTrait.RemoveColumn(dgResults.Columns, expression) as GridColumnEx;

            dgResults.RemovePickColumn(col);

            emptyGridC2A.ForceVisibility(dgResults.Columns.Count <= 2);
        }

        // Shows dialog for selecting a set of expressions.
        public bool ShowExpressionPicker(out ExpressionsSet selectedExpressionSet, out int selectedExpressionSetIndex)
        {
            selectedExpressionSet = null;
            selectedExpressionSetIndex = -1;

            using (ExpressionPicker expressionPicker = new ExpressionPicker())
            {
                expressionPicker.SetExpressions(this.expressionSets);
                if (controller.selectedExpressionSet != null)
                {
                    expressionPicker.SetSelectedExpression(controller.selectedExpressionSet);
                }
                expressionPicker.ShowModal(this);

                if (expressionPicker.DialogResult != DialogResult.Ok)
                {
                    return false;
                }

                selectedExpressionSet = expressionPicker.GetSelectedExpressionSet();
                selectedExpressionSetIndex = expressionPicker.GetSelectedExpressionSetIndex();
            }

            return true;
        }

        public void ValidateForm()
        {
        }

        /// <summary>
        /// The collection becomes both workingExpressions and the list store, and anything that is
        /// not a ListItemCollection becomes null. The empty prompt is unregistered from the old
        /// store first and registered again at the end. A non-empty list gets its first item
        /// selected, with the handler called directly. Delete is then enabled only when something
        /// is selected.
        /// </summary>
        public void SetExpressionsDataSource(ICollection source)
        {
            workingExpressions = source as ListItemCollection;

            if (lsbExpressions.DataStore != null)
            {
                emptyListBoxC2A.UnregisterCollection();
            }

            this.lsbExpressions.DataStore = source as ListItemCollection;

            if (source != null && source.Count != 0)
            {
                lsbExpressions.SelectedIndex = 0;
                lsbExpressions_SelectedIndexChanged(this, EventArgs.Empty);
            }

            DeleteButtonEnabled = lsbExpressions.SelectedIndex != -1;

            emptyListBoxC2A.RegisterCollection();
        }

        /// <summary>
        /// With a selected set, the buttons follow the dirty flag: Save and Discard need unsaved
        /// changes, New and Load need none, and Load, Delete and Save also ask the edition
        /// mediator. Without a set, only New and possibly Load stay enabled. Example: dirty with
        /// CanSaveExpressions true enables Save and Discard and disables New and Load.
        /// </summary>
        public void EnableDisableMainButtons()
        { 
            if (controller.selectedExpressionSet != null) 
            {
                toolStrip.Enabled = true;
                PnlControlsEnabled = true;
                this.dgResults.Enabled = true;

                this.tsDiscardColumnsSet.Enabled  = controller.isDirty;
                this.tsNewDropDownButton.Enabled  = !(controller.isDirty);
                this.tsLoadColumnsSet.Enabled     = !controller.isDirty && controller.editionMediator.CanLoadExpressions;
                this.tsDeleteColumnsSet.Enabled   = controller.editionMediator.CanDeleteExpressions;
                this.tsSaveColumnsSet.Enabled     = controller.isDirty && controller.editionMediator.CanSaveExpressions;
                EnableDisableApplyButton(true);
            } 
            else 
            {
                toolStrip.Enabled = false;
                PnlControlsEnabled = false;
                this.dgResults.Enabled = false;

                this.tsDiscardColumnsSet.Enabled = false;
                this.tsNewDropDownButton.Enabled = true;
                this.tsLoadColumnsSet.Enabled    = controller.editionMediator.CanLoadExpressions;
                this.tsDeleteColumnsSet.Enabled  = false;
                this.tsSaveColumnsSet.Enabled    = false;
                EnableDisableApplyButton(false);
            }
        }

        /// <summary>
        /// After a rename, the grid column found by reference through its Tag gets the new header
        /// and name. Controls are first disabled through the controller.
        /// </summary>
        public void AlignUIData(Expression expression)
        {
            controller.EnableDisableControls(false);
            GridColumnEx gridColumn = null;
            foreach (GridColumnEx column in dgResults.Columns)
            {
                if (column.Tag == expression)
                {
                    gridColumn = column;
                    break;
                }
            }

            if (gridColumn != null)
            {
                gridColumn.HeaderText = expression.Name;
                gridColumn.Name = expression.Name;
            }

            // A list item tells no change of its text, so it is put back in its place for the list
            // to show the new name; the selection is kept.
            var foundItem = workingExpressions.FirstOrDefault(x => ((ListItem)x).Tag == expression) as ListItem;
            if (foundItem != null)
            {
                int selectedIndex = lsbExpressions.SelectedIndex;
                foundItem.Text = foundItem.Key = expression.Name;
                workingExpressions[workingExpressions.IndexOf(foundItem)] = foundItem;
                lsbExpressions.SelectedIndex = selectedIndex;
            }
        }

        /// <summary>
        /// Empties the rows in place. The cast requires the store to be a
        /// FilterCollection&lt;DataGridViewSnippetsRow&gt;.
        /// </summary>
        public void ClearResults()
        {
            if (dgResults.DataStore != null)
            {
                ((FilterCollection<DataGridViewSnippetsRow>)dgResults.DataStore).Clear();
            }
        }

        /// <summary>
        /// The colour is taken from the current theme at call time, but the change goes through
        /// SafeEtoGui.SafePost rather than SafeSend. A disabled button uses the plain control
        /// colour for both states.
        /// </summary>
        public void EnableDisableApplyButton(bool enabled)
        {
            Color backColor = enabled ? ThemeManager.CurrentTheme.ActionButton2 : SystemColors.Control;
            
            SafeEtoGui.SafePost(() =>
            {
                tsApplyExpression.BackgroundColorActive = backColor;
                tsApplyExpression.BackgroundColorPassive = backColor;
                tsApplyExpression.Enabled = enabled;
            });
        }

        #endregion

        //
        // PUBLIC
        //
        public DataGridViewSnippetsRow GetSelectedItem()
        {
            return dgResults.SelectedItem as DataGridViewSnippetsRow;
        }

        #region Event handlers

        /// <summary>
        /// Every change of grid selection is reported to the controller.
        /// </summary>
        private void dgResults_SelectionChanged(object sender, EventArgs e)
        {
            controller.CellEnter();
        }

        #endregion

        #endregion

        public DataGridViewExController GetDataGridViewExController()
        {
            return dgResults.Controller;
        }

        #region IDataExtractionFormView implementation

        /// <summary>
        /// Hands the set to the controller; -1 is the default index.
        /// </summary>
        public void SetSelectedExpressionsSet(ExpressionsSet expressionsSet, int expressionsSetIndex = -1)
        {
            controller.SetSelectedExpressionsSetInt(expressionsSet, expressionsSetIndex);
        }

        public void ExtractWhatAdd(string item)
        {
            cmbExtractWhat.Items.Add(item);
        }

        public int ExtractWhatCount
        {
            get
            {
                return cmbExtractWhat.Items.Count;
            }
        }

        public int ExtractWhatSelectedIndex
        {
            set
            {
                cmbExtractWhat.SelectedIndex = value;
            }
        }

        #endregion

        /// <summary>
        /// Builds a new list in the same item shape as AddExpression. A null list gives an empty
        /// collection, and workingExpressions is left unchanged.
        /// </summary>
        public ICollection CreateExpressionList(IList<Expression> expressionsSet)
        {
            ListItemCollection expressionList = new ListItemCollection();

            if (expressionsSet != null)
            {
                foreach (var expression in expressionsSet)
                {
                    expressionList.Add(new ListItem { Tag = expression, Key = expression.Name, Text = expression.Name });
                }
            }

            return expressionList;
        }

        #region Implementacion de IDataExtractionFormView. 

        public void CloseForm()
        { }

        /// <summary>
        /// Disposes only while IsDisposed is false, so a second call does nothing.
        /// </summary>
        public void DisposeForm()
        {
            if (this.IsDisposed == false)
            {
                base.Dispose();
            }
        }

        public bool IsFormDisposed
        {
            get { return false; }
        }

        #endregion IDataExtractionFormView implementation.

        public bool IsSomethingDisposed()
        {
            return false;
        }

        #region Eto Generated Code

        /// <summary>
        /// Builds the layout top to bottom: main toolbar, set name row, a panel with the expression
        /// list and editor fields, then the results grid, the only stretching item. The grid and
        /// the list box each sit in a PixelLayout with their prompt above. On resize, a width of -1
        /// is skipped; otherwise the control fills the layout and the 300-wide prompt is centred a
        /// quarter down. Example: a 900x400 grid area places the prompt at (300, 100).
        /// </summary>
        void InitializeComponent()
        {
            plGrid = new PixelLayout();

            dgResults = new DataGridViewExView();

            int emptyGridC2AWidth = 300;
            emptyGridC2A = new EmptyControlC2A(dgResults) { Width = emptyGridC2AWidth };

            plGrid.Add(dgResults, new Point(0, 0));
            plGrid.Add(emptyGridC2A, new Point(0, 0));

            plGrid.SizeChanged += (sender, e) =>
            {
                if (plGrid.Width == -1) return;

                dgResults.Size = new Size(plGrid.Width, plGrid.Height);
                plGrid.Move(emptyGridC2A, new Point((plGrid.Width - emptyGridC2AWidth) / 2, plGrid.Height / 4));
            };

            plListBox = new PixelLayout() { Width = 275 };

            lsbExpressions = new ListBoxWrapper();

            int emptyListBoxC2AWidth = 300;
            emptyListBoxC2A = new EmptyControlC2A(lsbExpressions) { Width = emptyListBoxC2AWidth };

            plListBox.Add(lsbExpressions, new Point(0, 0));
            plListBox.Add(emptyListBoxC2A, new Point(0, 0));

            plListBox.SizeChanged += (sender, e) =>
            {
                if (plListBox.Width == -1) return;

                lsbExpressions.Size = new Size(plListBox.Width, plListBox.Height);
                plListBox.Move(emptyListBoxC2A, new Point((plListBox.Width - emptyListBoxC2AWidth) / 2, plListBox.Height / 4));
            };

            backgroundLayout = new StackLayout
            {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                VerticalContentAlignment = VerticalAlignment.Stretch,
                Padding = 12,
                Spacing = 12,
                Items =
                {
                    // Main button bar.
                    (mainToolStrip = new StackLayout
                    {
                        Orientation = Orientation.Horizontal,
                        VerticalContentAlignment = VerticalAlignment.Center,
                        Items =
                        {
                            new StackLayoutItem( tsNewDropDownButton = new CustomDropDown()
                            {
                                ImageActive = bmpNew,
                                ImagePassive = bmpNew,
                                ImageDisabled = bmpNewDisabled,
                                Selectable = false,
                                BackgroundColorActive = Color.FromRgb(0xC5D6FF), 
                                BackgroundColorPassive = SystemColors.Control,
                                Spacing = 2,
                                Width = 60,
                                Height = 18
                                }, false),
                            
                            // Separator.
                            new ImageView() { Image = bmpToolbarSeparator, Width = 11, Height = 22 },
                            
                            // Load button.
                            new StackLayoutItem( tsLoadColumnsSet = new CustomImageLinkButton()
                                {
                                    ImageActive = bmpOpen,
                                    ImageDisabled = bmpOpenDisabled,
                                    BackgroundColorActive = Color.FromRgb(0xC5D6FF), 
                                    BackgroundColorPassive = SystemColors.Control,
                                    Spacing = 2,
                                    Width = 56,
                                    Height = 18
                                }, false),
                            
                            // Separator.
                            new ImageView() { Image = bmpToolbarSeparator, Width = 11, Height = 22 },

                            // Save button.
                            new StackLayoutItem( tsSaveColumnsSet = new CustomImageLinkButton()
                                {
                                    ImageActive = bmpSave,
                                    ImageDisabled = bmpSaveDisabled,
                                    BackgroundColorActive = Color.FromRgb(0xC5D6FF), 
                                    BackgroundColorPassive = SystemColors.Control,
                                    Spacing = 2,
                                    Width = 51,
                                    Height = 18
                                }, false),

                            // Discard button.
                            new StackLayoutItem( tsDiscardColumnsSet = new CustomImageLinkButton()
                                {
                                    ImageActive = bmpCancel,
                                    ImageDisabled = bmpCancelDisabled,
                                    BackgroundColorActive = Color.FromRgb(0xC5D6FF), 
                                    BackgroundColorPassive = SystemColors.Control,
                                    Spacing = 2,
                                    Width = 115,
                                    Height = 18
                                }, false),
                            
                            // Separator.
                            new ImageView() { Image = bmpToolbarSeparator, Width = 11, Height = 22 },

                            // Delete button.
                            new StackLayoutItem( tsDeleteColumnsSet = new CustomImageLinkButton()
                                {
                                    ImageActive = bmpDelete,
                                    ImageDisabled = bmpDeleteDisabled,
                                    BackgroundColorActive = Color.FromRgb(0xC5D6FF), 
                                    BackgroundColorPassive = SystemColors.Control,
                                    Spacing = 2,
                                    Width = 60,
                                    Height = 18
                                }, false),
                            
                            // Separator.
                            new ImageView() { Image = bmpToolbarSeparator, Width = 11, Height = 22 },

                            // Apply data extraction button.
                            new StackLayoutItem( tsApplyExpression = new CustomImageLinkButton()
                                {
                                    ImageActive = bmpApply,
                                    ImageDisabled = bmpApplyDisabled,
                                    BackgroundColorActive = Color.FromRgb(0xC5D6FF), 
                                    BackgroundColorPassive = SystemColors.Control,
                                    Spacing = 2,
                                    Width = 89,
                                    Height = 18
                                }, false),
                        },
                    }), new StackLayout
                    {
                        Items =
                            {
                                // Set name label.
                                new StackLayoutItem(lblSetName = new Label(), false),

                                // Set name field.
                                new StackLayoutItem( txtSetName = new TextBox() 
                                {
                                    BackgroundColor = SystemColors.ControlBackground,
                                    Width = 420
                                }, false),
                            }
                    },
                    
                    // Splitter with Main (Grid) and Right (expressions edition control) panel.
                    (pnlControls = new StackLayout
                    {
                        Orientation = Orientation.Horizontal,
                        Spacing=11,
                        Items =
                        {
                                // Splitter.
                                new StackLayoutItem((splitContainerColumns = new Splitter
                                {
                                    Orientation = Orientation.Vertical,
                                    Panel1 = toolStrip = new StackLayout
                                    {
                                        Orientation = Orientation.Horizontal,
                                        Items = 
                                        {
                                            new StackLayoutItem(tsNewButton = new CustomImageLinkButton()
                                                {
                                                    ImageActive = bmpNew,
                                                    ImageDisabled = bmpNewDisabled,
                                                    BackgroundColorActive = Color.FromRgb(0xC5D6FF), 
                                                    BackgroundColorPassive = SystemColors.Control,
                                                    Spacing = 2,
                                                    Width = 95,
                                                    Height = 18
                                                }, false),
                                            
                                             new StackLayoutItem(tsDeleteButton = new CustomImageLinkButton()
                                                {
                                                    ImageActive = bmpDelete,
                                                    ImageDisabled = bmpDeleteDisabled,
                                                    BackgroundColorActive = Color.FromRgb(0xC5D6FF),
                                                    BackgroundColorPassive = SystemColors.Control,
                                                    Spacing = 2,
                                                    Width = 106,
                                                    Height = 18
                                                }, false)
                                        },
                                    },
                                    Panel2 = plListBox
                                }), VerticalAlignment.Stretch, false),

                                // Expression edition control panel.
                                new StackLayoutItem(new StackLayout
                                {
                                    Items = 
                                    {
                                        new StackLayoutItem(lblExpressionName = new Label(), false),

                                        new StackLayoutItem(txtExpressionName = new TextBox() 
                                        {
                                            BackgroundColor = SystemColors.ControlBackground,
                                            Width = 420
                                        }, false),
                                            
                                        // Separator.
                                        new Label() { Height = 6 },
                                           
                                        new StackLayoutItem(lblExpressionValue = new Label(), false),

                                        new StackLayoutItem(txtExpressionValue = new TextBox() 
                                        {
                                            BackgroundColor = SystemColors.ControlBackground,
                                            Width = 420
                                        }, false),

                                        // Separator.
                                        new Label() { Height = 6 },

                                        new StackLayoutItem(lblExtractWhat = new Label(), false),
                                        
                                        new StackLayoutItem(cmbExtractWhat = new DropDown() { Width = 150 }, false),
                                        
                                        // Separator.
                                        new Label() { Height = 6 },

                                        new StackLayoutItem(chkFirstOnly = new CheckBox(), false)
                                    }
                                }, false)
                            }
                    }),

                    new StackLayoutItem(plGrid, true)
                }
            };

            this.SetContent(backgroundLayout);

        }

        /// <summary>
        /// Control fields, assigned in InitializeComponent or in the constructor.
        /// </summary>
        CustomImageLinkButton tsNewButton;
        CustomImageLinkButton tsDeleteButton;
        ContextMenu contextMenuStrip;
        ButtonMenuItem miBrowseUrl;
        ButtonMenuItem miShowInCode;
        ButtonMenuItem miShowInDOM;

        StackLayout pnlControls;

        ListBoxWrapper lsbExpressions;
        CheckBox chkFirstOnly;

        DropDown cmbExtractWhat;

        Label lblExpressionName;
        Label lblExtractWhat;
        TextBox txtExpressionName;
        TextBox txtExpressionValue;
        Label lblExpressionValue;

        CustomImageLinkButton tsLoadColumnsSet;
        ImageView toolStripSeparator1;
        CustomImageLinkButton tsSaveColumnsSet;
        CustomImageLinkButton tsDiscardColumnsSet;
        ImageView toolStripSeparator2;
        CustomImageLinkButton tsDeleteColumnsSet;
        ImageView toolStripSeparator3;
        Label lblSetName;
        TextBox txtSetName;

        ListItemExt tsmiNew;
        ListItemExt tsmiNewFromExisting;

        Splitter splitContainerColumns;
        StackLayout mainToolStrip;
        StackLayout toolStrip;
        DataGridViewExView dgResults;
        CustomDropDown tsNewDropDownButton;
        CustomImageLinkButton tsApplyExpression;

        /// <summary>
        /// The fixed URL and title columns, compared by reference to tell them apart from
        /// expression columns.
        /// </summary>
        GridColumnEx colUrl;
        GridColumnEx colTitle;
        /// <summary>
        /// Column under the last right click, read by OnShowInSomewhere after a show item is
        /// chosen.
        /// </summary>
        GridColumnEx contextMenuColumn;
        #endregion
    }
}
