/*
 * Shows fetched robots.txt results as a tab view: a grid of hosts on the left, and the chosen
 * entry's authority, fetch date, status and file text on the right. The constructor builds the
 * layout, creates the controller with this view, adds an icon column and an authority column,
 * hooks grid clicks and fills the localized texts. BindData loads the rows, selects the first one
 * and reports it to the controller. Grid clicks send their row index to the controller as well.
 * The controller fills the detail fields through the write-only properties, and GetItemAt maps a
 * row index back to its item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Eto.Forms;
using Eto.Drawing;
using BrameVel.EtoFormGui.Controls;
using BrameVel.EtoFormGui.Controls.DataGridViewEx;
using BrameVel.EtoFormGui.Helpers;
using BrameVel.Spider;
using BrameVel.WinFormGui.Forms;

namespace BrameVel.EtoFormGui.Forms
{
    public class ViewRobotsTxtForm : TabFormView, IViewRobotsTxtFormView
    {
        private ViewRobotsTxtFormController controller;

        /// <summary>
        /// Each icon is loaded from an embedded resource once per form and then returned by
        /// reference for every matching row.
        /// </summary>
        private Bitmap bmpComplete = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_AllAnnotations_Complete.png");
        private Bitmap bmpWarning = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_AllAnnotations_Warning.png");
        private Bitmap bmpError = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_AllAnnotations_Error.png");

        private TextEditor textEditor;

        public ViewRobotsTxtForm()
        {
            // This must run first, because the column setup and Instance_LanguageChanged below
            // write to the grid and labels that it creates.
            this.InitializeComponent();

            // The controller is created before any data binding or mouse event can call it.
            this.controller = new ViewRobotsTxtFormController(this);


            #region DataGridViewEX

            // The image comes from the row's status code through GetBitmapForRobotsTxt, so a 200
            // shows the complete icon and a 404 shows the warning icon.
            this.dataGrid.AddPickColumn<IRobotsTxt>(
                this.colIcon = new GridColumnEx
                {
                    Name = nameof(colIcon),
                    DataCell = new ImageViewCell
                    {
                        Binding = Binding.Property<IRobotsTxt, Image>(r => GetBitmapForRobotsTxt(r.StatusCode))
                    },
                    Editable = false,
                    AutoSize = false,
                    Sortable = false,
                    Width = 30
                },
                typeof(ViewRobotsTxtForm),
                true, false, true, x => x.StatusCode,
                typeof(bool), true, TextAlignment.Center);


            // A null UriLeftPart is shown as an empty cell.
            dataGrid.AddPickColumn<IRobotsTxt>(
                this.colAuthority = new GridColumnEx
                {
                    Name = nameof(colAuthority),
                    DataCell = new TextBoxCell
                    {
                        Binding = Binding.Property((IRobotsTxt r) => r.UriLeftPart ?? string.Empty)
                    },
                    Editable = false,
                    AutoSize = false,
                    Sortable = false,
                    Width = 127
                },
                typeof(ViewRobotsTxtForm),
                true, false, true, x => x.UriLeftPart,
                typeof(string), true, null);
            #endregion

            // A click routes its row index to the controller, as BindData does for the first row.
            this.dataGrid.MouseDown += this.gridSummary_MouseDown;

            // Called once directly with empty arguments, so the labels and notice get their text
            // at construction.
            this.Instance_LanguageChanged(this, EventArgs.Empty);
        }

        #region Code of our Windows Forms Designer

        private Splitter splitContainer;

        private DataGridViewExView dataGrid;
        private TextBox txtAuthority;
        private Label lblAuthorityName;
        private TextBox txtFetchDate;
        private Label lblFetchDate;
        private TextBox txtStatusCode;
        private Label lblStatusCode;
        private TextArea txtDesclaimerNotReady;
        private GridColumnEx colIcon;
        private GridColumnEx colAuthority;

        private void InitializeComponent()
        {
            //// backgroundLayout 
            this.backgroundLayout = new StackLayout() { HorizontalContentAlignment = HorizontalAlignment.Stretch, VerticalContentAlignment = VerticalAlignment.Stretch, Spacing = 6, Padding = new Padding(6) };

            //// splitContainer 
            this.backgroundLayout.Items.Add(
                new StackLayoutItem(
                    this.splitContainer = new Splitter
                    {
                        SplitterWidth = 9,
                        Position = 200,
                        Panel1 = this.dataGrid = new DataGridViewExView(),
                        Panel2 = new StackLayout
                        {
                            HorizontalContentAlignment = HorizontalAlignment.Stretch,
                            VerticalContentAlignment = VerticalAlignment.Stretch,
                            Spacing = 6,
                            Items =
                            {
                                new TableLayout
                                {
                                    Spacing = new Size(6,0),
                                    Rows =
                                    {
                                        new TableRow(
                                            this.lblAuthorityName = new Label(),
                                            this.lblFetchDate = new Label(),
                                            this.lblStatusCode = new Label()
                                        ),
                                        new TableRow(
                                            this.txtAuthority = new TextBox
                                            {
                                                ReadOnly = true,
                                                BackgroundColor = SystemColors.Control,
                                                Width = 195
                                            },
                                            this.txtFetchDate = new TextBox
                                            {
                                                ReadOnly = true,
                                                BackgroundColor = SystemColors.Control,
                                                Width = 195
                                            },
                                            this.txtStatusCode = new TextBox
                                            {
                                                ReadOnly = true,
                                                BackgroundColor = SystemColors.Control,
                                                Width = 165
                                            })
                                    }
                                },
                                new StackLayoutItem(this.textEditor = new TextEditor(), true)
                            }
                        }
                    },
                    true));

            //// txtDesclaimerNotReady 
            this.backgroundLayout.Items.Add(
                new StackLayoutItem(
                    this.txtDesclaimerNotReady = new TextArea
                    {
                        Height = 51,
                        ReadOnly = true,
                        BackgroundColor = SystemColors.Control
                    },
                    false));

            this.SetContent(this.backgroundLayout);
        }

        #endregion

        /// <summary>
        /// Only OK and NotFound have their own icons, so a 301 or a 500, for example, both get the
        /// error icon.
        /// </summary>
        private Bitmap GetBitmapForRobotsTxt(System.Net.HttpStatusCode statusCode)
        {
            if (statusCode == System.Net.HttpStatusCode.OK)
                return bmpComplete;

            if (statusCode == System.Net.HttpStatusCode.NotFound)
                return bmpWarning;

            return bmpError;
        }



        private void gridSummary_MouseDown(object sender, MouseEventArgs e)
        {
            int rowIndex = this.dataGrid.GetCellAt(e.Location).RowIndex;

            controller.DataGrid_RowEnter(rowIndex);
        }

        #region Locaized

        private void Instance_LanguageChanged(object sender, EventArgs e)
        {
            // Texts are looked up in this form's resources under keys of the form "control.Text".
            var resources = new ComponentResourceManager(typeof(ViewRobotsTxtForm));

            this.lblFetchDate.Text = resources.GetString("lblFetchDate.Text");
            this.lblAuthorityName.Text = resources.GetString("lblAuthorityName.Text");
            this.lblStatusCode.Text = resources.GetString("lblStatusCode.Text");

            this.txtDesclaimerNotReady.Text = resources.GetString("txtDesclaimerNotReady.Text");
        }

        public string LocalizedTitle
        {
            get
            {
                // Reading the title has a side effect, because the controller sets the localized
                // texts before TabTitle is returned.
                this.controller.SetSpecializedLocalText();

                return this.TabTitle;
            }
        }

        #endregion
        #region IViewRobotsTxtFormView interface implementation

        /// <summary>
        /// Bind data with a presentation component.
        /// </summary>
        /// <param name="botList">The list of data objects.</param>
        public void BindData(List<IRobotsTxt> botList)
        {
            dataGrid.SortableBind(botList);
            // The notice tells that no robots.txt file was fetched, so it shows only without rows.
            txtDesclaimerNotReady.Visible = botList == null || botList.Count == 0;

            if (botList != null && botList.Count > 0)
            {
                // The first row is selected in the grid and also reported to the controller, so
                // the detail fields are filled without a click.
                int selectedIndex = 0;
                dataGrid.SelectRow(selectedIndex);
                controller.DataGrid_RowEnter(selectedIndex);
            }
        }

        public IRobotsTxt GetItemAt(int rowIndex)
        {
            // Gives null when no data is bound, when the index is out of range (index 5 with 3
            // rows, for example) or when the item is not an IRobotsTxt.
            return dataGrid.DataStore?.ElementAtOrDefault(rowIndex) as IRobotsTxt;
        }

        public string TextEditorText
        {
            set { this.textEditor.Text = value; }
        }

        public string TextEditorSetHighlighting
        {
            set { this.textEditor.SetHighlighting(value); }
        }

        public string TextBoxAuthorityText
        {
            set { this.txtAuthority.Text = value; }
        }

        public string TextBoxFetchDateText
        {
            set { this.txtFetchDate.Text = value; }
        }

        public string TextBoxStatusCodeText
        {
            set { this.txtStatusCode.Text = value; }
        }



        #endregion

        public override bool ShouldIBeActivated(object parameter)
        {
            return controller.ShouldIBeActivated(parameter);
        }
        #region Manage the View within the application

        public void CloseForm()
        {
        }

        /// <summary>
        /// The IsDisposed guard disposes the form at most once, and 'new' means a caller holding
        /// the base type reaches the base DisposeForm instead.
        /// </summary>
        public new void DisposeForm()
        {
            if (!this.IsDisposed)
                this.Dispose();
        }

        public bool IsFormDisposed => this.IsDisposed;

        /// <summary>
        /// Always reports false.
        /// </summary>
        public bool IsSomethingDisposed()
        {
            return false;
        }

        #endregion

        /// <summary>
        /// 'new' hides the base Controller. The setter casts first, so an IController of another
        /// type throws before the base reference changes, and the two references stay the same.
        /// </summary>
        public new IController Controller
        {
            get { return this.controller; }
            set
            {
                this.controller = (ViewRobotsTxtFormController)value;
                base.Controller = value;
            }
        }
    }
}
