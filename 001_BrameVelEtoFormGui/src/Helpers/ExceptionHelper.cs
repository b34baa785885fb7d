/*
 * Sends unhandled exceptions from both Eto's event and the thread-exception event down one of two
 * paths. An ApplicationException goes to TheApp.Instance.FireAppExceptionEvent and no dialog
 * appears. Any other exception goes through the private overload, which uses the main form as
 * owner and shows a modal exception box on the UI context. Font-related exceptions get the special
 * FontExceptionBox. If the user closes the box with Abort, the application is asked to quit.
 */
using Eto.Forms;
using System;
using System.Threading;
using BrameVel.EtoFormGui.FrameworkForms;
using BrameVel.WinFormGui.ObjectModel;

namespace BrameVel.EtoFormGui.Helpers
{
    public static class ExceptionHelper 
    {
        public static void ShowExceptionBox(object sender, Eto.UnhandledExceptionEventArgs e)
        {
            Exception ex = (Exception)e.ExceptionObject;
            var ae = ex as ApplicationException;
            if (ae != null) {
                TheApp.Instance.FireAppExceptionEvent(ae);
                return;
            }
            // Only this Eto handler skips ThreadAbortException; the thread-exception handler below
            // shows a box for every exception that is not an ApplicationException.
            if (ex.GetType() != typeof (ThreadAbortException))
                ShowExceptionBox(sender,ex);
        }
        public static void ShowExceptionBox(object sender, ThreadExceptionEventArgs eArgs)
        {
            var ex = eArgs.Exception;
            var ae = ex as ApplicationException;
            if (ae != null)
            {
                TheApp.Instance.FireAppExceptionEvent(ae);
                return;
            }
            ShowExceptionBox(sender, eArgs.Exception);
        }
        public static void ShowExceptionBox(object sender, Exception e)
        {
            ShowExceptionBox(e);
        }
        private static void ShowExceptionBox(Exception exception)
        {
            MainForm mainForm = null;
            // Reading the main form can throw, for example before it exists; any failure leaves
            // mainForm null, and the box is then shown without an owner.
            try
            {
                mainForm = EtoApp.Instance.MainForm;
            }
            catch
            {
                // ignored
            }
            ShowExceptionBoxSafe(exception, mainForm);
        }
        private static void ShowExceptionBoxSafe(Exception exception, MainForm mainForm)
        {
            // Send runs the lambda on the UI thread and waits for it, so the calling thread blocks
            // until the dialog closes.
            SafeEtoGui.UIContext.Send(obj =>
            {
                var dlg = CreateExceptionBox(exception);
                MainForm form = mainForm ?? null;
                dlg.ShowModal(form);
                var dialogResult = dlg.DialogResult;
                if (dialogResult != Eto.Forms.DialogResult.Abort) return;
                try
                {
                    // If quitting throws, the main form is closed instead; a failure there is also
                    // caught, so the shutdown attempt itself raises nothing.
                    Eto.Forms.Application.Instance.Quit();
                }
                catch (Exception)
                {
                    try
                    {
                        ((Window)EtoApp.Instance.MainForm).Close();
                    }
                    catch (Exception)
                    {
                    }
                }
            }, null);

        }
        private static ExceptionBox CreateExceptionBox(Exception exception)
        {
            if (FontExceptionBox.IsAFontException(exception))
                return new FontExceptionBox(exception);
            return new ExceptionBox(exception);
        }
    }
}
