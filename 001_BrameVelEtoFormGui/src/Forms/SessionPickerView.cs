/*
 * Shows a resizable dialog that lists crawling sessions in a sortable grid and returns the session
 * the user picks. Each CrawlingSession is wrapped in a row item that copies the displayed fields
 * and keeps the session itself. PopulateGrid refills the observable model bound to the grid,
 * selects the first row and enables OK only while a row is selected. A double-click on a row, or
 * the OK button, closes with Ok, and SelectedSession then yields the chosen session. The
 * controller is not created here but handed in through SetControl.
 */
using Eto.Drawing;
using Eto.Forms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using BrameVel.EtoFormGui.Controls.DataGridViewEx;
using BrameVel.EtoFormGui.Helpers;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.Helpers;

namespace BrameVel.EtoFormGui.Forms
{
    public class SessionPickerView : Dialog, ISessionPickerView
    {
        #region Properties

        /// <summary>
        /// Supplied from outside through SetControl rather than constructed by this view.
        /// </summary>
        private SessionPickerController controller;

        private DataGridViewExView grid;
        /// <summary>
        /// Bound to the grid by SortableBind, so clearing or adding items here updates the grid
        /// rows.
        /// </summary>
        private ObservableCollection<SessionPickerDataItem> model = new ObservableCollection<SessionPickerDataItem>();

        /// <summary>
        /// Stays Cancel unless OK or a row double-click sets Ok.
        /// </summary>
        private DialogResult result = DialogResult.Cancel;

        #region Grid data source item

        /// <summary>
        /// One grid row. Its properties are copied from the session when the row is built and have
        /// private setters, so later changes to the session do not show in the row.
        /// </summary>
        public class SessionPickerDataItem
        {
            public int Id { get; private set; }
            public string Name { get; private set; }
            public string BaseUri { get; private set; }
            public string Domain { get; private set; }
            public int FetchedUrls { get; private set; }
            public string UserAgent { get; private set; }
            public DateTime StartDate { get; private set; }
            public DateTime EndDate { get; private set; }

            public CrawlingSession Session { get; private set; }

            public SessionPickerDataItem(CrawlingSession session)
            {
                Id = session.Id;
                // A null session name becomes an empty string, so the Name column never binds to
                // null.
                Name = session.SessionName != null ? session.SessionName : string.Empty;
                BaseUri = session.BaseUri;
                Domain = session.Domain;
                FetchedUrls = session.FetchedUrls;
                UserAgent = session.UserAgent;
                StartDate = session.StartDate;
                EndDate = session.EndDate;

                // The wrapped session is kept so that SelectedSession can return the original
                // entity rather than the row.
                Session = session;
            }

            /// <summary>
            /// Gives rows a readable text such as "Item 7" for session Id 7.
            /// </summary>
            public override string ToString()
            {
                return "Item " + Id;
            }
        }
        #endregion

        #endregion Properties

        public SessionPickerView()
            : base()
        {

            // Creates the grid and buttons that the column setup and event wiring below rely on.
            InitializeComponent();

            Icon = Icon.FromResource("BrameVel.EtoFormGui.Images.BrameVelChameleon.ico");

            // The same resource type serves the title, the button captions and each column added
            // below.
            var resourcesType = typeof(SessionPicker);
            var resources = new ComponentResourceManager(resourcesType);
            Title = resources.GetString("$this.Text");

            // Every column is non-editable and pairs a display binding with a selector and value
            // type passed to AddPickColumn. Here the Id shows as text through a one-way Convert,
            // while x => x.Id with typeof(int) passes the raw integer.
            grid.AddPickColumn(
                new GridColumnEx<SessionPickerDataItem>
                {
                    Name = "colID",
                    DataCell = new TextBoxCell() { Binding = Binding.Property((SessionPickerDataItem r) => r.Id).Convert(s => s.ToString(), null), TextAlignment = TextAlignment.Center },
                    Resizable = true,
                    Editable = false,
                    Sortable = true,
                    Width = 43
                },
                resourcesType,
                true,
                false,
                true,
                x => x.Id,
                typeof(int),
                true,
                TextAlignment.Center);

            grid.AddPickColumn(
                new GridColumnEx<SessionPickerDataItem>
                {
                    Name = "colSessionName",
                    DataCell = new TextBoxCell() { Binding = Binding.Property((SessionPickerDataItem r) => r.Name) },
                    Editable = false,
                    Sortable = true,
                    Width = 150
                },
                resourcesType,
                true,
                false,
                true,
                x => x.Name,
                typeof(string),
                true);

            // Bound by property name "BaseUri" instead of a typed lambda, so renaming that
            // property would not be caught at compile time.
            grid.AddPickColumn(
                new GridColumnEx<SessionPickerDataItem>
                {
                    Name = "colBaseUri",
                    DataCell = new TextBoxCell("BaseUri"),
                    Editable = false,
                    Sortable = true,
                    Width = 150
                },
                resourcesType,
                true,
                false,
                true,
                x => x.BaseUri,
                typeof(string),
                true);

            grid.AddPickColumn(
                new GridColumnEx<SessionPickerDataItem>
                {
                    Name = "colFetchedUrls",
                    DataCell = new TextBoxCell() { Binding = Binding.Property((SessionPickerDataItem r) => r.FetchedUrls).Convert(s => s.ToString(), null), TextAlignment = TextAlignment.Right },
                    Editable = false,
                    Sortable = true,
                    Width = 66
                },
                resourcesType,
                true,
                false,
                true,
                x => x.FetchedUrls,
                typeof(int),
                true,
                TextAlignment.Right);

            // The cell shows the date through FormatHelper's short string, but AddPickColumn
            // receives the raw DateTime and typeof(DateTime).
            grid.AddPickColumn(
                new GridColumnEx<SessionPickerDataItem>
                {
                    Name = "colStartDate",
                    DataCell = new TextBoxCell() { Binding = Binding.Property((SessionPickerDataItem r) => FormatHelper.GetShortDateTimeString(r.StartDate)), TextAlignment = TextAlignment.Center },
                    Editable = false,
                    Sortable = true,
                    Width = 80
                }, resourcesType,
                true,
                false,
                true,
                x => x.StartDate,
                typeof(DateTime),
                true,
                TextAlignment.Center);

            grid.AddPickColumn(
                new GridColumnEx<SessionPickerDataItem>
                {
                    Name = "colEndDate",
                    DataCell = new TextBoxCell() { Binding = Binding.Property((SessionPickerDataItem r) => FormatHelper.GetShortDateTimeString(r.EndDate)), TextAlignment = TextAlignment.Center },
                    Editable = false,
                    Sortable = true,
                    Width = 80
                },
                resourcesType,
                true,
                false,
                true,
                x => x.EndDate,
                typeof(DateTime),
                true,
                TextAlignment.Center);

            // These localized captions overwrite the "OK" and "Cancel" literals from
            // InitializeComponent.
            AbortButton.Text = resources.GetString("btnCancel.Text");
            DefaultButton.Text = resources.GetString("btnOK.Text");

            // Binds the model only after all columns exist.
            grid.SortableBind(model);

            grid.MouseDoubleClick += grid_MouseDoubleClick;

            DefaultButton.Click += DefaultButton_Click;

            grid.SelectionChanged += grid_SelectionChanged;
        }

        #region Handling events

        public void grid_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // A RowIndex of -1 means the click was not on a data row, such as on the header or the
            // empty area, so nothing happens.
            if (grid.GetCellAt(e.Location).RowIndex == -1)
                return;

            // Reuses the OK handler, so a double-click on a row behaves exactly like pressing OK.
            DefaultButton_Click(this, EventArgs.Empty);
            return;
        }

        public void SetControl(SessionPickerController control)
        {
            this.controller = control;
        }

        #region ISessionPickerView members



        public DialogResult DialogResult
        {
            get { return result; }
            set { result = value; }
        }

        /// <summary>
        /// Returns null when no row is selected; otherwise it unwraps the row back to its
        /// CrawlingSession.
        /// </summary>
        public CrawlingSession SelectedSession
        {
            get
            {
                if (grid.SelectedItem == null)
                    return null;

                return (grid.SelectedItem as SessionPickerDataItem).Session;
            }
        }

        public void PopulateGrid(List<CrawlingSession> sessionsList)
        {
            // Clearing first replaces the list on each call instead of appending to it.
            model.Clear();

            foreach (var item in sessionsList)
            {
                model.Add(new SessionPickerDataItem(item));
            }

            // With at least one session, the first row is preselected; with an empty list nothing
            // is selected and OK ends up disabled.
            if (model.Count > 0)
                grid.SelectRow(0);

            ((Control)DefaultButton).Enabled = (grid.SelectedItem != null);
        }

        #endregion

        /// <summary>
        /// Marks the result Ok before closing, so callers can tell a pick from a cancel.
        /// </summary>
        void DefaultButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Ok;
            this.Close();
        }

        /// <summary>
        /// Keeps OK enabled only while some row is selected.
        /// </summary>
        public void grid_SelectionChanged(object sender, EventArgs e)
        {
            ((Control)DefaultButton).Enabled = (grid.SelectedItem != null);
        }

        #endregion Handling events

        #region Layout

        /// <summary>
        /// Lays out a 550 by 300 window whose title is later replaced by the constructor. The grid
        /// fills the stretched area, and the buttons sit right-aligned below it with a 12-wide
        /// spacer. On Mac, Cancel is placed before OK.
        /// </summary>
        void InitializeComponent()
        {
            #region this

            Title = "Pick a Crawl Session";
            Width = 550;
            Height = 300;
            Resizable = true;

            DefaultButton = new Button { Text = "OK" };
            AbortButton = new Button { Text = "Cancel" };

            AbortButton.Click += (sender, e) => Close();

            var abortLayout = new StackLayout
            {
                Orientation = Orientation.Horizontal,
                Padding = new Padding(0, 12, 0, 0),
                Items =
        {
          // ok, cancel
          Platform.IsMac ? AbortButton : DefaultButton,
          new Label {Width = 12},
          Platform.IsMac ? DefaultButton : AbortButton
        }
            };

            Content = new StackLayout
            {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                Padding = CommonUIHelper.DefaultBorderPadding,
                Items =
        {
          new StackLayoutItem( new StackLayout { HorizontalContentAlignment = HorizontalAlignment.Stretch, Items = { new StackLayoutItem(grid = new DataGridViewExView(), true) } }, VerticalAlignment.Stretch, true),
          new StackLayoutItem( abortLayout, HorizontalAlignment.Right, false)
        }
            };

            #endregion this
        }

        #endregion Layout

        private void CloseDialog(object sender, EventArgs e)
        {
            Close();
        }

    }
}
