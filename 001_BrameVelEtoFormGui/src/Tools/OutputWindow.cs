using System;
using Eto.Forms;
using Eto.Drawing;
using BrameVel.EtoFormGui.Controls;
using BrameVel.EtoFormGui.Forms;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.WinFormGui.Tools;
using BrameVel.EtoFormGui.Tools;
using System.Collections.Generic;
using System.Linq;

namespace BrameVel.EtoFormGui.Tools
{
    /// <summary>Class responsible for handling the view
    /// enabling the Search Engine optimizer plugins to output information</summary>
    public class OutputWindow : Panel, IOutputWindowView, ITabFormRef, BrameVel.WinFormGui.Forms.ILocalizedTitle
    {
        #region Instance variables

        CustomTextArea txtOutput;

        #endregion

        #region Constructor and destructor

        /// <summary>Standard constructor.
        /// Set up language strings in form.</summary>
        public OutputWindow()
        {
            InitializeComponent();

            this.Instance_LanguageChanged(this, EventArgs.Empty);
        }

        /// <summary>Builds the layout of the view</summary>
        private void InitializeComponent()
        {
            this.Content = new StackLayout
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
                            new StackLayoutItem(txtOutput = new CustomTextArea { Wrap = false }, VerticalAlignment.Stretch, true)
                        }
                    }, VerticalAlignment.Stretch, true)
                }
            };
        }

        #endregion

        #region EtoApp events

        private void Instance_LanguageChanged(object sender, EventArgs e)
        {
        }
        #endregion

        #region IOutputWindowView Members

        /// <summary>Gets title of view / form</summary>
        /// <value>Tab form title</value>
        public string LocalizedTitle 
        {
            // The title comes from the resources of the WinFormGui OutputWindow type under the
            // "$this.Text" key, not from this panel.
            get { return (new System.ComponentModel.ComponentResourceManager(typeof(BrameVel.WinFormGui.Tools.OutputWindow))).GetString("$this.Text"); }
        }

        /// <summary>Method responsible for appending text to OuputWindow </summary>
        /// <param name="rows"></param>
        public void AppendText(List<string> rows, int topLines)
        {
            // Keeps only the newest topLines lines of the combined existing and new text.
            AppendLine(this.txtOutput, rows, topLines);
        }

        /// <summary>Appends the rows list to the named textControl </summary>
        /// <param name="control">The textbox that has to receive the lines</param>
        /// <param name="rows">List<string>: The list of strings that hae to be appended to the textbox</param>
        /// <param name="topLines">The number of the top lines, that has to he kept in textbox</param>
        private void AppendLine(CustomTextArea control, List<string> rows, int topLines)
        {
            // If nothing to do then return
            if (rows.Count == 0) return;

            // The update is wrapped in SafeEtoGui.SuperSafeSend, so all control access happens
            // inside the delegate; the false argument's meaning is set by that helper.
            SafeEtoGui.SuperSafeSend(() =>
            {
                if (control == null) return;

                // Layout stays suspended while the lines are replaced and resumes only after the
                // new list is set.
                control.SuspendLayout();
                // Collect the existing lines and the new rows
                var rowsAll = new List<String>();
                // The old and new lines are merged before trimming, so one large batch can push
                // out all earlier output.
                rowsAll.AddRange(control.Lines);
                rowsAll.AddRange(rows);
                IEnumerable<string> rowsEn = rowsAll;

                // the line count of the textbox
                var rowscount = rowsAll.Count;
                // Example: with 8 existing lines, 5 new rows and topLines 10, there are 13 lines
                // in all, 3 are skipped and 10 are kept.
                bool gtTopLines = rowscount > topLines;
                // Skipping the items before topLines if neccessary
                if (gtTopLines)
                {
                    var skipcount = rowscount - topLines;
                    rowsEn = rowsAll.Skip(skipcount);
                }
                // Convert the enumeration to a list
                List<string> rowsasList = rowsEn.ToList();
                // There is more row then the topLines we replace the first topline to ...
                if (gtTopLines)
                {
                    // When lines were dropped, the first kept line is replaced by "...", so only
                    // topLines - 1 real lines stay visible under the marker.
                    rowsasList[0] = "...";
                }
                control.Lines = rowsasList;
                control.ResumeLayout();
            }, false);
        }

        #endregion

        #region IView Members

        /// <summary>Closes the form</summary>
        public void OnFormClosed()
        {
            // The controller is told the form closed before it is asked to close the form; a
            // controller must be assigned first.
            this.controller.OnFormClosed();
            controller.CloseForm();
        }

        /// <summary>Method responsible for closing the form of the View implementing ITabFormRef</summary>
        public void CloseForm()
        { }

        /// <summary>Disposes the components of the form.</summary>
        public void DisposeForm()
        {
            // The check means a second call does not dispose the panel again.
            if (!this.IsDisposed) this.Dispose();
        }

        /// <summary>Checks if form is disposed</summary>
        public bool IsFormDisposed { get { return this.IsDisposed; } }

        /// <summary>Checks if some child control on this view is disposed</summary>
        /// <returns></returns>
        public bool IsSomethingDisposed() { return false; }

        /// <summary>Gets or sets the Controller object
        /// responsible for handling the given view</summary>
        /// <value>Controller responsible for handling the OutputWindow object</value>
        public BrameVel.WinFormGui.Forms.IController Controller
        {
            get { return controller; }
            // The setter casts, so any controller that is not an OutputWindowController throws
            // InvalidCastException.
            set { controller = (OutputWindowController)value; }
        }

        #endregion

        #region ITabFormRef Members

        private ITabForm tabForm = null;

        /// <summary>
        /// Gets or sets a <see cref="TabForm"/> interface object.
        /// Used to decouple External Gui elements from the GUI's.
        /// </summary>
        /// <value>Interface used to decouple External Gui elements from the GUI's.</value>
        public ITabForm TabForm
        {
            get { return tabForm; }
            set { tabForm = value; }
        }

        OutputWindowController controller = null;

        #endregion
    }
}
