using System;
using System.Threading;
using BrameVel.WinFormGui.ObjectModel;

namespace BrameVel.WinFormGui.Helpers
{
    /// <summary>
    /// The crash handlers of Program.Main, routed as the Eto GUI's own handlers route them: an
    /// ApplicationException goes to the app's exception event, an aborted thread shows nothing,
    /// anything else opens the exception box of the running GUI.
    /// </summary>
    public static class ExceptionHelper
    {
        public static void ShowExceptionBox(object sender, UnhandledExceptionEventArgs e)
        {
            var exception = (Exception)e.ExceptionObject;
            if (!(exception is ThreadAbortException))
                Route(sender, exception);
        }

        public static void ShowExceptionBox(object sender, ThreadExceptionEventArgs e)
        {
            Route(sender, e.Exception);
        }

        public static void ShowExceptionBox(object sender, Exception e)
        {
            TheApp.Instance.CommonUIHelper.ShowExceptionBox(sender, e);
        }

        private static void Route(object sender, Exception exception)
        {
            var applicationException = exception as ApplicationException;
            if (applicationException != null)
                TheApp.Instance.FireAppExceptionEvent(applicationException);
            else
                ShowExceptionBox(sender, exception);
        }
    }
}
