/*
 * Marshals WinForms control reads and writes onto one synchronization context captured for the
 * whole class. The static constructor takes the current context of the first thread to use the
 * class, or creates a WinForms one, and Init exists to trigger that. Most setters pass a lambda to
 * SafeSend that returns quietly for a null or disposed control. The lambda then either forces the
 * window handle into existence or skips the update when no handle exists, before changing the
 * property. Track-bar and combo-box getters instead re-invoke themselves through the control's own
 * Invoke, and the tree methods are meant to be called in the order suspend, bind, resume.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Linq;

using Aga.Controls.Tree;
using System.Threading;
using BrameVel.WinFormGui.Controls;

namespace BrameVel.WinFormGui
{
    public static class SafeGui
    {
        /// <summary>
        /// Runs before the first use of any SafeGui member, on whichever thread makes that use, so
        /// the context captured is that thread's.
        /// </summary>
        static SafeGui()
        {
            syncCtx = SynchronizationContext.Current;
            if (syncCtx == null)
            {
                // When there is no current context, a new WinForms context is created on this
                // thread instead, leaving syncCtx non-null after construction.
                syncCtx = new WindowsFormsSynchronizationContext();
            }
        }

        /// <summary>
        /// The empty body is enough: calling it forces the static constructor to run now, on the
        /// caller's thread.
        /// </summary>
        public static void Init()
        {
        }

        /// <summary>
        /// Shared by every method below; UIContext exposes the same instance to other code.
        /// </summary>
        private static SynchronizationContext syncCtx;
        public static SynchronizationContext UIContext 
        {
            get { return syncCtx; }
        }

        #region Start of Refresh(),SetText(),SetForeColor(),SetBackColor(),SetToolTip()
        public static void Refresh(Control control)
        {
            // Every call dispatches through SafeSend on syncCtx first, and all checks inside the
            // lambda run on the context's thread.
            syncCtx.SafeSend(obj =>
            {
                // A null or disposed control ends the call without error.
                if (control == null) return;
                if (control.IsDisposed) return;
                IntPtr ptr = IntPtr.Zero;
                // Reading Handle makes WinForms create the window handle if it does not exist yet,
                // so Refresh acts on a real window instead of being skipped.
                if (!control.IsHandleCreated)
                {
                    ptr = control.Handle;
                }
                control.Refresh();
            }, null);
        }

		public static void SetText(Control control, string text)
		{
            syncCtx.SafeSend(obj =>
            {
                if (control == null) return;
                if (control.IsDisposed) return;
                IntPtr ptr = IntPtr.Zero;
                // Same handle-forcing step as Refresh: the text is applied even to a control that
                // had no handle yet.
                if (!control.IsHandleCreated)
                {
                    ptr = control.Handle;
                }
                control.Text = text;
            }, null);
		}

        public static void SetForeColor(TextBoxBase textBox, Color color)
        {
            syncCtx.SafeSend(obj =>
            {
                if (textBox == null) return;
                if (textBox.IsDisposed) return;
                // Unlike the button overloads below, a text box without a handle is left unchanged
                // instead of having its handle created.
                if (!textBox.IsHandleCreated)
                {
                    return;
                }
                textBox.ForeColor = color;
            }, null);
        }

        public static void SetBackColor(TextBoxBase textBox, Color color)
        {
            syncCtx.SafeSend(obj =>
            {
                if (textBox == null) return;
                if (textBox.IsDisposed) return;
                // Same rule as the text-box SetForeColor: no handle means no change.
                if (!textBox.IsHandleCreated)
                {
                    return;
                }
                textBox.BackColor = color;
            }, null);
        }

        public static void SetForeColor(ButtonBase button, Color color)
		{
            syncCtx.SafeSend(obj =>
            {
                if (button == null) return;
                if (button.IsDisposed) return;
                IntPtr ptr = IntPtr.Zero;
                // The button overloads force handle creation by reading Handle, so the colour is
                // applied to any button that is neither null nor disposed.
                if (!button.IsHandleCreated)
                {
                    ptr = button.Handle;
                }
                button.ForeColor = color;
            }, null);
        }

        public static void SetBackColor(ButtonBase button, Color color)
		{
            syncCtx.SafeSend(obj =>
            {
                if (button == null) return;
                if (button.IsDisposed) return;
                IntPtr ptr = IntPtr.Zero;
                if (!button.IsHandleCreated)
                {
                    ptr = button.Handle;
                }
                button.BackColor = color;
            }, null);
        }

        public static void SetToolTip(ToolTip toolTip, Control control, string text)
		{
            syncCtx.SafeSend(obj =>
            {
                // Only control is checked; toolTip is used as given, and control's handle is
                // created before the tip is attached.
                if (control == null) return;
                if (control.IsDisposed) return;
                IntPtr ptr = IntPtr.Zero;
                if (!control.IsHandleCreated)
                {
                    ptr = control.Handle;
                }
                toolTip.SetToolTip(control, text);
            }, null);
        }
        #endregion End of Refresh(),SetText(),SetForeColor(),SetBackColor(),SetToolTip()

        #region Start of SetToolStripItemText(),SetToolStripItemEnabled(),SetToolStripItemBackColor(),SetToolStripItemVisible()
        public static void SetToolStripItemText(Control refControl, ToolStripItem control, string text)
        {
            syncCtx.SafeSend(obj =>
            {
                // A ToolStripItem has no window handle of its own, so the null, disposed and
                // handle checks also cover refControl, and its handle is forced here.
                if (refControl == null) return;
                if (refControl.IsDisposed) return;
                if (control == null) return;
                if (control.IsDisposed) return;
                IntPtr ptr = IntPtr.Zero;
                if (!refControl.IsHandleCreated)
                {
                    ptr = refControl.Handle;
                }
                control.Text = text;
            }, null);
        }

        public static void SetToolStripItemEnabled(Control refControl, ToolStripItem control, bool enabled)
		{
            syncCtx.SafeSend(obj =>
            {
                if (refControl == null) return;
                if (refControl.IsDisposed) return;
                if (control == null) return;
                if (control.IsDisposed) return;
                // Unlike SetToolStripItemText, this method and SetToolStripItemBackColor skip the
                // change when refControl has no handle.
                if (!refControl.IsHandleCreated)
                {
                    return;
                }
                control.Enabled = enabled;
            }, null);
        }


        public static void SetToolStripItemVisible(Control refControl, ToolStripItem control, bool visible )
		{
            syncCtx.SafeSend(obj =>
            {
                if (refControl == null) return;
                if (refControl.IsDisposed) return;
                if (control == null) return;
                if (control.IsDisposed) return;
                IntPtr ptr = IntPtr.Zero;
                if (!refControl.IsHandleCreated)
                {
                    ptr = refControl.Handle;
                }
                // Visible and Available get the same value; Available is the item's own flag,
                // while reading Visible also reflects whether its parent is shown.
                control.Visible = visible;
                control.Available = visible;
            }, null);
        }

        public static void SetToolStripItemBackColor(Control refControl, ToolStripItem control, Color color)
        {
            syncCtx.SafeSend(obj =>
            {
                if (refControl == null) return;
                if (refControl.IsDisposed) return;
                if (control == null) return;
                if (control.IsDisposed) return;
                if (!refControl.IsHandleCreated)
                {
                    return;
                }
                control.BackColor = color;
            }, null);
        }
        #endregion End of SetToolStripItemText(),SetToolStripItemEnabled(),SetToolStripItemBackColor(),SetToolStripItemVisible()

        /// <summary>
        /// Appends rows to a text box while keeping at most topLines lines. A trimmed top is marked
        /// with ..., then the caret moves to the end and the box scrolls there.
        /// </summary>
        public static void AppendLine(TextBox control, List<string> rows, int topLines)
        {
            // An empty rows list returns before any dispatch; otherwise rows is read inside the
            // lambda, on the context's thread.
            if (rows.Count == 0)
                return;

            syncCtx.SafeSend(obj =>
            {
                if (control == null) return;
                if (control.IsDisposed) return;
                IntPtr ptr = IntPtr.Zero;
                if (!control.IsHandleCreated)
                {
                    ptr = control.Handle;
                }

                control.SuspendLayout();

                // The old and new lines are joined first, and only the last topLines of the
                // combined list are kept.
                List<string> lstLines = new List<string>();
                lstLines.AddRange(control.Lines);
                lstLines.AddRange(rows);

                IEnumerable<string> ieLines = lstLines;
                int lineCount = lstLines.Count;
                // Example: 3 existing lines, 2 new rows and topLines 4 give lineCount 5; 1 line is
                // skipped and 4 are kept, and the first kept line becomes ..., so 3 real lines
                // follow the marker. Trimming needs topLines of at least 1, or arrLines is empty.
                if (lineCount > topLines)
                {
                    int from = lineCount - topLines;
                    ieLines = ieLines.Skip(from);
                }
                string[] arrLines = ieLines.ToArray();
                if (lineCount > topLines)
                {
                    arrLines[0] = "...";
                }
                // Assigning Lines replaces the whole text, so the content is rebuilt on every
                // call.
                control.Lines = arrLines;

                control.SelectionStart = control.Text.Length; //set the current caret position to the end
                control.ScrollToCaret();

                control.ResumeLayout();
            }, null);
        }

        /// <summary>
        /// Empties the box after forcing its handle, the same way SetText forces it before
        /// assigning.
        /// </summary>
        public static void ClearTextSafe(TextBoxBase control)
		{
            syncCtx.SafeSend(obj =>
            {
                if (control == null) return;
                if (control.IsDisposed) return;
                IntPtr ptr = IntPtr.Zero;
                if (!control.IsHandleCreated)
                {
                    ptr = control.Handle;
                }
                control.Clear();
            }, null);
        }

        #region Start of Focus(),SetEnable(),SetVisible()
        public static void SetFocus(Control control)
        {
            syncCtx.SafeSend(obj =>
            {
                if (control == null) return;
                if (control.IsDisposed) return;
                IntPtr ptr = IntPtr.Zero;
                if (!control.IsHandleCreated)
                {
                    ptr = control.Handle;
                }
                control.Focus();
            }, null);
        }

        /// <summary>
        /// SetEnable and SetVisible force handle creation like Refresh, so the state change is not
        /// skipped for a control that is neither null nor disposed.
        /// </summary>
        public static void SetEnable(Control control, bool enabled)
		{
            syncCtx.SafeSend(obj =>
            {
                if (control == null) return;
                if (control.IsDisposed) return;
                IntPtr ptr = IntPtr.Zero;
                if (!control.IsHandleCreated)
                {
                    ptr = control.Handle;
                }
                control.Enabled = enabled;
            }, null);
        }

        public static void SetVisible(Control control, bool visible)
        {
            syncCtx.SafeSend(obj =>
            {
                if (control == null) return;
                if (control.IsDisposed) return;
                IntPtr ptr = IntPtr.Zero;
                if (!control.IsHandleCreated)
                {
                    ptr = control.Handle;
                }
                control.Visible = visible;
            }, null);
        }
        #endregion End of Focus(),SetEnable(),SetVisible()

        #region Start of SetTrackBarValue(),GetTrackBarValue()
        public static void SetTrackBarValue(TrackBar trackBar, int index)
        {
            syncCtx.SafeSend(obj =>
            {
                if (trackBar == null) return;
                if (trackBar.IsDisposed) return;
                if (!trackBar.IsHandleCreated)
                {
                    return;
                }
                // A value outside the track bar's Minimum to Maximum range makes the setter throw
                // on the context's thread; index is not clamped here.
                trackBar.Value = index;
            }, null);
        }

        /// <summary>
        /// The signature matches GetTrackBarValue, so the method can pass itself to Invoke.
        /// </summary>
        private delegate int GetTrackBarValueCallback(TrackBar trackBar);
        public static int GetTrackBarValue(TrackBar trackBar)
        {
            // A null or disposed track bar gives 0, not Minimum.
            if (trackBar == null) return 0;
            if (trackBar.IsDisposed) return 0;

            // InvokeRequired is checked on the calling thread. From another thread the method
            // re-enters itself through Invoke on the thread that owns the track bar, where
            // InvokeRequired is false and the else branch answers. This path uses the control, not
            // syncCtx.
            if (trackBar.InvokeRequired)
            {
                GetTrackBarValueCallback d = new GetTrackBarValueCallback(GetTrackBarValue);
                return (int)trackBar.Invoke(d, new object[] { trackBar });
            }
            else
            {
                if (trackBar == null) return 0;
                if (trackBar.IsDisposed) return 0;

                // Minimum is reported when there is no handle; InvokeRequired is also false for a
                // control without a handle, so a worker thread can reach this line directly.
                if (!trackBar.IsHandleCreated)
                {
                    return trackBar.Minimum;
                }
                return trackBar.Value;
            }
        }
        #endregion End of SetTrackBarValue(),GetTrackBarValue()

        #region Start of SetSelectedIndex(),SetNumericUpDownMaximum(),SetNumericUpDownValue(),SetChecked(),SetScrollbarValue()
        public static void SetSelectedIndex(ListControl listControl, int index)
        {
            syncCtx.SafeSend(obj =>
            {
                if (listControl == null) return;
                if (listControl.IsDisposed) return;
                if (!listControl.IsHandleCreated)
                {
                    return;
                }
                // An index outside the list's item range, other than -1, makes the setter throw.
                listControl.SelectedIndex = index;
            }, null);
        }

        public static void SetNumericUpDownMaximum(NumericUpDown numericUpDown, decimal maximum)
        {
            syncCtx.SafeSend(obj =>
            {
                // No handle check: NumericUpDown values are set even before the handle exists.
                if (numericUpDown == null) return;
                if (numericUpDown.IsDisposed) return;
                numericUpDown.Maximum = maximum;
            }, null);
        }

        public static void SetNumericUpDownValue(NumericUpDown numericUpDown, decimal aValue)
        {
            syncCtx.SafeSend(obj =>
            {
                if (numericUpDown == null) return;
                if (numericUpDown.IsDisposed) return;
                // aValue must lie between Minimum and Maximum; any other value makes the setter
                // throw.
                numericUpDown.Value = aValue;
            }, null);
        }

        public static void SetChecked(RadioButton radioButton, bool check)
        {
            syncCtx.SafeSend(obj =>
            {
                if (radioButton == null) return;
                if (radioButton.IsDisposed) return;
                // Both SetChecked overloads skip the change when there is no handle; checking a
                // radio button can also uncheck its siblings in the same container through
                // WinForms auto-check.
                if (!radioButton.IsHandleCreated)
                {
                    return;
                }
                radioButton.Checked = check;
            }, null);
        }

        public static void SetChecked(CheckBox checkBox, bool check)
        {
            syncCtx.SafeSend(obj =>
            {
                if (checkBox == null) return;
                if (checkBox.IsDisposed) return;
                if (!checkBox.IsHandleCreated)
                {
                    return;
                }
                checkBox.Checked = check;
            }, null);
        }


        public static void SetScrollbarValue(ScrollBar scrollBar, int aValue)
        {
            syncCtx.SafeSend(obj =>
            {
                if (scrollBar == null) return;
                if (scrollBar.IsDisposed) return;
                // As with the track bar, a value outside Minimum to Maximum makes the setter
                // throw, and no handle means no change.
                if (!scrollBar.IsHandleCreated)
                {
                    return;
                }
                scrollBar.Value = aValue;
            }, null);

        }
        #endregion End of SetSelectedIndex(),SetNumericUpDownMaximum(),SetNumericUpDownValue(),SetChecked(),SetScrollbarValue()

        #region Start of ProgressBarPerformStep(),ProgressBarSetValue(),ProgressBarGetValue(),ProgressBarSetMaximum(),ProgressBarGetMaximum(),ProgressBarSetVisible()
        public static void ProgressBarPerformStep(ProgressBar progressBar)
        {
            syncCtx.SafeSend(obj =>
            {
                if (progressBar == null) return;
                if (progressBar.IsDisposed) return;
                if (!progressBar.IsHandleCreated)
                {
                    return;
                }
                // PerformStep adds Step to Value and stops at Maximum.
                progressBar.PerformStep();
            }, null);
        }

        public static void ProgressBarSetValue(ProgressBar progressBar, int value)
        {
            if (syncCtx == null)
                return;

            syncCtx.SafeSend(obj =>
            {
                if (progressBar == null) return;
                if (progressBar.IsDisposed) return;
                if (!progressBar.IsHandleCreated)
                {
                    return;
                }
                // value must lie between Minimum and Maximum, or the setter throws.
                progressBar.Value = value;
            }, null);
        }

        public static int ProgressBarGetValue(ProgressBar progressBar)
        {
            // Returns -1 for a null, disposed or handle-less bar, which callers can tell apart
            // from a real value while Minimum is not negative; SafeSendReturnValue carries the
            // result back.
            Func<int> getProgressBarMaximum = () =>
            {
                if (progressBar == null) return -1;
                if (progressBar.IsDisposed) return -1;
                if (!progressBar.IsHandleCreated)
                {
                    return -1;
                }
                return progressBar.Value;
            };

            return syncCtx.SafeSendReturnValue(getProgressBarMaximum);
        }


        public static void ProgressBarSetMaximum(ProgressBar progressBar, int max)
        {
            syncCtx.SafeSend(obj =>
            {
                if (progressBar == null) return;
                if (progressBar.IsDisposed) return;
                IntPtr ptr = IntPtr.Zero;
                if (!progressBar.IsHandleCreated)
                {
                    // Maximum is set after the handle is forced; if it drops below the current
                    // Value, WinForms lowers Value to match.
                    ptr = progressBar.Handle;
                }
                progressBar.Maximum = max;
            }, null);
        }

        /// <summary>
        /// Overload for TextProgressBar with the same null, disposed and handle-forcing steps.
        /// </summary>
        public static void ProgressBarSetMaximum(TextProgressBar progressBar, int max)
        {
            syncCtx.SafeSend(obj =>
            {
                if (progressBar == null) return;
                if (progressBar.IsDisposed) return;
                IntPtr ptr = IntPtr.Zero;
                if (!progressBar.IsHandleCreated)
                {
                    ptr = progressBar.Handle;
                }
                progressBar.Maximum = max;
            }, null);
        }

        public static int ProgressBarGetMaximum(ProgressBar progressBar)
        {
            // Same -1 rule as ProgressBarGetValue, but reading Maximum.
            Func<int> getProgressBarMaximum = () =>
            {
                if (progressBar == null) return -1;
                if (progressBar.IsDisposed) return -1;
                if (!progressBar.IsHandleCreated)
                {
                    return -1;
                }
                return progressBar.Maximum;
            };

            return syncCtx.SafeSendReturnValue(getProgressBarMaximum);
        }


        /// <summary>
        /// Forces the handle, like ProgressBarSetMaximum, before changing visibility.
        /// </summary>
        public static void ProgressBarSetVisible(ProgressBar progressBar, bool visible)
        {
            syncCtx.SafeSend(obj =>
            {
                if (progressBar == null) return;
                if (progressBar.IsDisposed) return;
                IntPtr ptr = IntPtr.Zero;
                if (!progressBar.IsHandleCreated)
                {
                    ptr = progressBar.Handle;
                }
                progressBar.Visible = visible;
            }, null);
        }
        #endregion End of ProgressBarPerformStep(),ProgressBarSetValue(),ProgressBarGetValue(),ProgressBarSetMaximum(),ProgressBarGetMaximum(),ProgressBarSetVisible()

        /// <summary>
        /// A form without a handle keeps its cursor; no handle is created here.
        /// </summary>
        public static void SetCursor(Form form, Cursor cursor)
        {
            syncCtx.SafeSend(obj =>
            {
                if (form == null) return;
                if (form.IsDisposed) return;
                if (!form.IsHandleCreated)
                {
                    return;
                }
                form.Cursor = cursor;
            }, null);
        }

        private delegate int GetComboBoxSelectedIndexCallback(ComboBox comboBox);
        public static int GetComboBoxSelectedIndex(ComboBox comboBox)
        {
            // The checks run twice: once on the caller's thread before deciding to invoke, and
            // again on the owner's thread when the call re-enters.
            if (comboBox == null) return -1;
            if (comboBox.IsDisposed) return -1;

            if (comboBox.InvokeRequired)
            {
                GetComboBoxSelectedIndexCallback d = new GetComboBoxSelectedIndexCallback(GetComboBoxSelectedIndex);
                return (int)comboBox.Invoke(d, new object[] { comboBox });
            }
            else
            {
                if (comboBox == null) return -1;
                if (comboBox.IsDisposed) return -1;
                if (!comboBox.IsHandleCreated)
                {
                    // Reports -1 when the handle does not exist, the same as no selection.
                    return -1;
                }
                return comboBox.SelectedIndex;
            }
        }

        /// <summary>
        /// Setter side of GetComboBoxSelectedIndex; it skips the change when there is no handle,
        /// and -1 clears the selection.
        /// </summary>
        public static void SetComboBoxSelectedIndex(ComboBox comboBox, int index)
        {
            syncCtx.SafeSend(obj =>
            {
                if (comboBox == null) return;
                if (comboBox.IsDisposed) return;
                if (!comboBox.IsHandleCreated)
                {
                    return;
                }
                comboBox.SelectedIndex = index;
            }, null);
        }

        private delegate object GetComboBoxSelectedItemCallback(ComboBox comboBox);
        public static object GetComboBoxSelectedItem(ComboBox comboBox)
        {
            // A null or disposed box gives null, the same result as no selected item.
            if (comboBox == null) return null;
            if (comboBox.IsDisposed) return null;

            if (comboBox.InvokeRequired)
            {
                GetComboBoxSelectedItemCallback d = new GetComboBoxSelectedItemCallback(GetComboBoxSelectedItem);
                // The SelectedItem, or null, comes back from Invoke unchanged as an object.
                return comboBox.Invoke(d, new object[] { comboBox });
            }
            else
            {
                if (comboBox == null) return null;
                if (comboBox.IsDisposed) return null;
                if (!comboBox.IsHandleCreated)
                {
                    return null;
                }
                return comboBox.SelectedItem;
            }
        }

        public static void SetImage(PictureBox pictureBox, Image image)
        {
            syncCtx.SafeSend(obj =>
            {
                if (pictureBox == null) return;
                if (pictureBox.IsDisposed) return;
                if (!pictureBox.IsHandleCreated)
                {
                    return;
                }
                pictureBox.Image = image;
            }, null);
        }

        public static void SetSplitContainerPanel1Collapsed(SplitContainer splitContainer, bool collapsed)
        {
            syncCtx.SafeSend(obj =>
            {
                if (splitContainer == null) return;
                if (splitContainer.IsDisposed) return;
                IntPtr ptr = IntPtr.Zero;
                if (!splitContainer.IsHandleCreated)
                {
                    ptr = splitContainer.Handle;
                }
                splitContainer.Panel1Collapsed = collapsed;
            }, null);
        }

        /// <summary>
        /// Close and Dispose skip the handle check and ignore a null or disposed form.
        /// </summary>
        public static void Close(Form form)
        {
            syncCtx.SafeSend(obj =>
            {
                if (form == null) return;
                if (form.IsDisposed) return;
                form.Close();
            }, null);
        }

        public static void Dispose(Form form)
        {
            syncCtx.SafeSend(obj =>
            {
                if (form == null) return;
                if (form.IsDisposed) return;
                form.Dispose();
            }, null);
        }


        #region Start of SafeTreeSuspend(), SafeTreeBind(), SafeTreeResume() methods.
        /// <summary>
        /// Call order is SafeTreeSuspend, then SafeTreeBind, then SafeTreeResume, because this
        /// BeginUpdate needs the EndUpdate in SafeTreeResume. None of the three checks for null or
        /// disposal.
        /// </summary>
        public static void SafeTreeSuspend(TreeViewAdv treeViewAdv)
        {
            syncCtx.SafeSend(obj =>
            {
                treeViewAdv.SuspendLayout();
                treeViewAdv.BeginUpdate();
            }, null);
        }

        public static void SafeTreeBind(TreeViewAdv treeViewAdv, TreeModel model)
        {
            syncCtx.SafeSend(obj =>
            {
                // Clearing Model first makes the next assignment a change from null, even when
                // model is the instance already bound.
                treeViewAdv.Model = null;
                treeViewAdv.Model = model;
            }, null);
        }

        public static void SafeTreeResume(TreeViewAdv treeViewAdv)
        {
            syncCtx.SafeSend(obj =>
            {

                // EndUpdate and ResumeLayout undo SafeTreeSuspend in reverse order.
                treeViewAdv.EndUpdate();
                treeViewAdv.ResumeLayout();
            }, null);
        }
        #endregion End of SafeTreeSuspend(), SafeTreeBind(), SafeTreeResume() methods.
    }
}
