/*
 * An Eto panel that presents a decoded ViewState on two tabs: General shows its approximate byte
 * size, its share of the page and the decoded text, and Details shows a three-column tree of
 * items. When the selection in the tree changes, the panel calls the controller, which can read
 * GetSelectedItem and fill the Type and Value boxes. The view also performs model work for the
 * controller: GetViewStateModel, ParseViewStateGraph and ErrorMessage each wrap a ViewStateModel
 * and cast their argument back to that type. Text box updates go through SafeEtoGui.SafePost,
 * while BindModel and the tree clearing in CleanUI act on the grid directly. The controller and a
 * CustomTabPage must be assigned before the panel loads.
 */
using System;
using System.Globalization;
using Eto.Drawing;
using Eto.Forms;
using BrameVel.EtoFormGui.Controls;
using BrameVel.EtoFormGui.Forms;
using BrameVel.EtoFormGui.ViewState;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.Resources;
using BrameVel.WinFormGui.Tools;

namespace BrameVel.EtoFormGui.Tools
{
    public class ViewStateWindow : Panel, IViewStateWindowView, ITabFormRef, ILocalizedTitle
    {

        private ViewStateWindowController controller;
        private ITabForm tabForm;

        private TreeGridView treeViewAdv;          
        private GridColumn colLabel;
        private GridColumn colType;
        private GridColumn colValue;

        private CustomTabControl tabControl;
        private CustomTabPage tabGeneral;
        private CustomTabPage tabDetails;
        private TextArea txtViewStateDec;
        private Label lblViewStateDec;
        private TextBox txtSizeBytes;
        private Label lblSizeBytes;
        private Label lblValue;
        private Label lblType;
        private TextArea txtValue;
        private TextBox txtType;
        private TextBox txtPagePercentage;
        private Label lblPagePercentage;

        public ViewStateWindow()
        {           
            InitializeComponent();
            // Columns can only be added after InitializeComponent has created the tree. Each
            // TextBoxCell index reads value 0, 1 or 2 of a tree item.
            this.treeViewAdv.Columns.Add(colLabel = new GridColumn { DataCell = new TextBoxCell(0), Width = 500 });
            this.treeViewAdv.Columns.Add(colType = new GridColumn { DataCell = new TextBoxCell(1), Width = 150 });
            this.treeViewAdv.Columns.Add(colValue = new GridColumn { DataCell = new TextBoxCell(2), Width = 150 });
            // Selection changes go straight to the controller, so Controller must be set before
            // the user can select anything.
            this.treeViewAdv.SelectedItemChanged += TreeViewAdv_SelectedItemChanged;
            
            // The language handler writes the column headers, so it has to run after the three
            // columns above exist, or colLabel is still null.
            Instance_LanguageChanged(this, EventArgs.Empty);
            
            // Tab headers are refreshed after the handler has set the tab titles, so the headers
            // display the localized text.
            tabControl.RefreshHeaderTexts();
        }

        
        private void TreeViewAdv_SelectedItemChanged(object sender, EventArgs e)
        {
            controller.UpdateTextFieldsAfterSelectionChanged();                        
        }
        

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (IsToolVisible())
            {
                controller.LoadContent();
            }                
        }

        
        private void Instance_LanguageChanged(object sender, EventArgs e)
        {
            var res = new System.ComponentModel.ComponentResourceManager(typeof(BrameVel.WinFormGui.Tools.ViewStateWindow));
            tabGeneral.TabTitle = res.GetString("tabGeneral.Text");
            tabDetails.TabTitle = res.GetString("tabDetails.Text");
            lblViewStateDec.Text = res.GetString("lblViewStateDec.Text");
            lblSizeBytes.Text = res.GetString("lblSizeBytes.Text");
            lblValue.Text = res.GetString("lblValue.Text");
            lblType.Text = res.GetString("lblType.Text");            
            lblPagePercentage.Text = res.GetString("lblPagePercentage.Text");                
            colLabel.HeaderText = res.GetString("colLabel.Header");
            colType.HeaderText = res.GetString("colType.Header");
            colValue.HeaderText = res.GetString("colValue.Header");            
        }

        #region IView
        ///<inheritdoc/>
        public string LocalizedTitle
        {
            get
            {
                var res = new System.ComponentModel.ComponentResourceManager(typeof(BrameVel.WinFormGui.Tools.ViewStateWindow));
                return res.GetString("$this.Text");
            }            
        }
        #endregion

        #region ICloseView
        ///<inheritdoc/>
        public bool IsToolVisible()
        {
            return ((CustomTabPage)tabForm).IsVisible;
        }
        #endregion
        #region IViewStateWindowView        
        ///<inheritdoc/>
        public void BindModel(object model)
        {
            // The model must be a TreeGridItemCollection; any other object makes the cast throw.
            treeViewAdv.DataStore = (TreeGridItemCollection)model;
        }
        ///<inheritdoc/>
        public void DisplaySizeBytes(int bytesNr)
        {
            SafeEtoGui.SafePost(() =>
            {
                // The count is prefixed with a tilde and has no group separators; for example,
                // 2048 shows as "~2048".
                txtSizeBytes.Text = "~" + bytesNr.ToString(CultureInfo.CurrentCulture);
            });            
        }
        ///<inheritdoc/>
        public void DisplayPagePercentage(double perc)
        {
            SafeEtoGui.SafePost(() =>
            {
                // "0.##" keeps at most two decimals and drops trailing zeros; for example, 12.5
                // shows as "12.5%" and 3.0 as "3%".
                txtPagePercentage.Text = String.Format(CultureInfo.CurrentCulture, "{0:0.##}%", perc);
            });            
        }
        ///<inheritdoc/>
        public void DisplayViewStateDecoded(string itemDecoded)
        {
            SafeEtoGui.SafePost(() =>
            {
                txtViewStateDec.Text = itemDecoded;
            });            
        }
        ///<inheritdoc/>
        public void DisplayTextType(Object objType)
        {
            // A string is shown as it is, a ViewStateItem shows its Type, and any other object, or
            // an item with a null Type, leaves the box empty.
            string textType = objType as string;
            if (objType is ViewStateItem item)
            {
                textType = item.Type != null ? item.Type.ToString() : null;
            }

            SafeEtoGui.SafePost(() =>
            {
                txtType.Text = textType;
            });            
        }
        ///<inheritdoc/>
        public void DisplayTextValue(Object objValue)
        {            
            string textValue = objValue as string;
            // Same mapping as DisplayTextType, but it reads the item's Value.
            if (objValue is ViewStateItem item)
            {
                textValue = item.Value != null ? item.Value.ToString() : null;
            }

            SafeEtoGui.SafePost(() =>
            {
                txtValue.Text = textValue;
            });        
        }
        ///<inheritdoc/>
        public void CleanUI()
        {
            SafeEtoGui.SafePost(() =>
            {
                txtSizeBytes.Text = null;
                txtPagePercentage.Text = null;
                txtViewStateDec.Text = null;
                txtType.Text = null;
                txtValue.Text = null;
            });
            
            // The bound collection is emptied in place rather than replaced, and the null check
            // covers the case where nothing has been bound yet.
            if (treeViewAdv.DataStore != null)
            {
                treeViewAdv.SuspendLayout();
                ((TreeGridItemCollection)treeViewAdv.DataStore).Clear();
                treeViewAdv.ResumeLayout();
            }
            
        }
        ///<inheritdoc/>
        public object GetSelectedItem()
        {
            // Returns null when nothing is selected, and also when the selected row is not a
            // ViewStateItem.
            if (treeViewAdv.SelectedItem == null)
            {
                return null;
            }
            return treeViewAdv.SelectedItem as ViewStateItem;
        }
        ///<inheritdoc/>
        public object GetViewStateModel(string raw)
        {
            return new ViewStateModel(raw);
        }
        ///<inheritdoc/>
        public object ParseViewStateGraph(Object vsm)
        {
            // vsm must be an object returned by GetViewStateModel; anything else makes the cast
            // throw.
            return ((ViewStateModel)vsm).ParseViewStateGraph();
        }
        ///<inheritdoc/>
        public string ErrorMessage(Object vsm)
        {
            return ((ViewStateModel)vsm).ErrorMessage;
        }
        #endregion
        


        #region IClosableForm

        ///<inheritdoc/>
        public void OnFormClosed()
        {
            // The controller is notified of the close first and then asked to close.
            controller.OnFormClosed();
            controller.CloseForm();
        }

        #endregion
        #region IClosableForm        
        ///<inheritdoc/>
        public void CloseForm()
        {
        }
        ///<inheritdoc/>
        public void DisposeForm()
        {
            if (!IsDisposed) Dispose();            
        }
        ///<inheritdoc/>
        public bool IsFormDisposed => (IsDisposed);

        #endregion

        #region IClosableForm        
        ///<inheritdoc/>
        public bool IsSomethingDisposed()
        {
            return false;
        }
        #endregion
        #region IView
        ///<inheritdoc/>
        public IController Controller
        {
            get => controller;
            // The setter casts, so only a ViewStateWindowController can be assigned.
            set => controller = (ViewStateWindowController)value;
        }
        ///<inheritdoc/>
        public ITabForm TabForm
        {
            get => tabForm;
            set => tabForm = value;
        }


        #endregion

        /// <summary>
        /// On the General tab, a fixed-width column holds size and percentage to the left of a
        /// decoded-text area that stretches. On the Details tab, the tree stretches beside a
        /// 195-wide column for type and value. Both layouts are wrapped in DummyView pages of a tab
        /// control, and General is selected first.
        /// </summary>
        private void InitializeComponent()
        {
            var generalLayout = new StackLayout
            {
                Orientation = Orientation.Horizontal,
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                VerticalContentAlignment = VerticalAlignment.Stretch,
                Padding = 6,
                Spacing = 6,
                Items =
                {
                    new StackLayout
                    {
                        Spacing = 6,
                        Items =
                        {
                            new StackLayoutItem(new StackLayout
                            {
                                Items =
                                {
                                    new StackLayoutItem(lblSizeBytes = new Label(), false),
                                    new StackLayoutItem(txtSizeBytes = new TextBox
                                    {
                                        ReadOnly = true,
                                        Width = 83,
                                        BackgroundColor = SystemColors.Control,
                                        TextAlignment = TextAlignment.Center
                                    }, false)
                                }
                            }, false),
                            new StackLayoutItem(new StackLayout
                            {
                                Items =
                                {
                                    new StackLayoutItem(lblPagePercentage = new Label(), false),
                                    new StackLayoutItem(txtPagePercentage = new TextBox
                                    {
                                        ReadOnly = true,
                                        Width = 83,
                                        BackgroundColor = SystemColors.Control,
                                        TextAlignment = TextAlignment.Center
                                    }, false)
                                }
                            }, false)
                        }
                    },
                    new StackLayoutItem(new StackLayout
                    {
                        HorizontalContentAlignment = HorizontalAlignment.Stretch,
                        Items =
                        {
                            new StackLayoutItem(lblViewStateDec = new Label(), false),
                            new StackLayoutItem(txtViewStateDec = new TextArea
                            {
                                ReadOnly = true,
                                BackgroundColor = SystemColors.Control
                            }, true)
                        }
                    }, true)
                }
            };

            var detailsLayout = new StackLayout
            {
                Orientation = Orientation.Horizontal,
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                VerticalContentAlignment = VerticalAlignment.Stretch,
                Padding = 6,
                Spacing = 6,
                Items =
                {
                    new StackLayoutItem(new StackLayout
                    {
                        HorizontalContentAlignment = HorizontalAlignment.Stretch,
                        Items =
                        {
                            new StackLayoutItem(treeViewAdv = new TreeGridView(), true)
                        }
                    }, true),
                    new StackLayout
                    {
                        VerticalContentAlignment = VerticalAlignment.Stretch,
                        Items =
                        {
                            new StackLayoutItem(new StackLayout
                            {
                                Items =
                                {
                                    new StackLayoutItem(lblType = new Label(), false),
                                    new StackLayoutItem(txtType = new TextBox
                                    {
                                        ReadOnly = true,
                                        Width = 195,
                                        BackgroundColor = SystemColors.Control
                                    }, false)
                                }
                            }, false),
                            new StackLayoutItem(new StackLayout
                            {
                                Items =
                                {
                                    new StackLayoutItem(lblValue = new Label(), false),
                                    new StackLayoutItem(txtValue = new TextArea
                                    {
                                        ReadOnly = true,
                                        Width = 195,
                                        BackgroundColor = SystemColors.Control
                                    }, true)
                                }
                            }, false)
                        }
                    }
                }
            };

            tabControl = new CustomTabControl(null, DockPosition.Top, 18, 200, 18, 5, false, false) { BorderWidth = 1 };
            IView generalView = new DummyView(generalLayout);
            IView detailsView = new DummyView(detailsLayout);
            tabGeneral = new CustomTabPage(generalView, null, null, null, null, null);
            tabDetails = new CustomTabPage(detailsView, null, null, null, null, null);
            tabControl.AddPage(tabGeneral, false, false);
            tabControl.AddPage(tabDetails, false, true);
            tabControl.SelectedPage = tabGeneral;

            Content = new StackLayout
            {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                Padding = 6,
                Spacing = 6,
                Items =
                {
                    new StackLayoutItem(new StackLayout
                    {
                        HorizontalContentAlignment = HorizontalAlignment.Stretch,
                        Items =
                        {
                            new StackLayoutItem(tabControl, VerticalAlignment.Stretch, true)
                        }
                    }, VerticalAlignment.Stretch, true)
                }
            };
        }
    }
}
