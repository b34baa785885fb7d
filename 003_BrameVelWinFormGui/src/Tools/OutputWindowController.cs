/*
 * Buffers rows of output text and hands them to an output window view in batches, so rapid appends
 * don't each repaint the view. AppendText queues rows under a lock, then tries to flush. If the
 * last flush was under 250 ms ago, a one-shot one-second timer is armed instead, and its callback
 * retries the flush. The view is also closed and released through this controller.
 */
using System;
using System.Collections.Generic;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.WinFormGui.ObjectModel;

namespace BrameVel.WinFormGui.Tools
{
    public class OutputWindowController : IController, ICloseController
    {
        private IOutputWindowView view = null;

        private const int topLines = 500;   // last X strings will be saved
        private object prLocker = new object();
        private int msWait = 250;         //milliseconds to collect changes
        /// <summary>
        /// Starts at DateTime.MinValue, so the very first batch is flushed at once.
        /// </summary>
        private DateTime lastOutput;
        private List<string> pendingRows;
        private System.Timers.Timer timer;

        public OutputWindowController(IOutputWindowView view)
        {
            this.view = view;
            this.view.Controller = this;

            pendingRows = new List<string>();
            timer = new System.Timers.Timer();
        }

        #region Append to textbox

        public void AppendText(List<string> rows)
        {
            // The lock guards pendingRows because the timer callback also reads it, on a
            // thread-pool thread.
            lock (prLocker)
            {
                pendingRows.AddRange(rows);
            }

            AppendPendingRows();
        }

        private void AppendPendingRows()
        {
            // Cancelling the timer and detaching the handler first means the handler is never
            // attached twice.
            timer.Stop();
            timer.Enabled = false;
            timer.Elapsed -= new System.Timers.ElapsedEventHandler(this.timer_Elapsed);

            DateTime now = DateTime.Now;
            // Example: a flush at t=0 and an append at t=100 ms gives 100 < 250, so the rows wait
            // for the timer, which fires near t=1100 and flushes them.
            if (now.Subtract(lastOutput).TotalMilliseconds < msWait)
            {
                lock (prLocker)
                {
                    if (pendingRows.Count == 0)
                    {
                        return;
                    }
                }
                this.timer.Interval = 1000;
                this.timer.AutoReset = false;
                this.timer.Elapsed += new System.Timers.ElapsedEventHandler(this.timer_Elapsed);
                this.timer.Enabled = true;
            }
            else
            {
                List<string> tempRows = new List<string>();
                // The rows are copied and cleared inside the lock, but the view is called outside
                // it.
                lock (prLocker)
                {
                    tempRows.AddRange(pendingRows);
                    pendingRows.Clear();
                }

                this.view.AppendText(tempRows, topLines);
                lastOutput = DateTime.Now;
            }
        }

        private void timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            timer.Stop();
            timer.Enabled = false;
            timer.Elapsed -= new System.Timers.ElapsedEventHandler(this.timer_Elapsed);

            AppendPendingRows();
        }

        #endregion

        #region ICloseController Members

        public void CloseForm()
        {
            // Nothing is closed unless TheApp.Instance.Eto is set.
            if (!TheApp.Instance.Eto)
                return;

            this.view.CloseForm();
            this.view.DisposeForm();
            this.view = null;
        }

        public void OnFormClosed()
        {
        }

        #endregion

        #region IController Members

        public IView View
        {
            get { return this.view; }
        }

        #endregion
    }
}
