/*
 * Starts the desktop application. A lone INSTALLER argument only relaunches the executable. A
 * /CultureName pair picks the UI language; without it, the language saved in the app state is
 * used. Handlers for worker-thread and UI-thread exceptions are then installed, the splash is
 * shown and awaited, two IoC containers are bootstrapped, and control passes to the
 * single-instance controller. Exceptions escaping startup close the splash and become a message:
 * an application error, another running instance, or a general exception box.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Globalization;
using System.Diagnostics;
using log4net;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Persistence;
using BrameVel.WinFormGui.FrameworkForms;
using BrameVel.WinFormGui.Helpers;
using CommonUIHelper = BrameVel.EtoFormGui.Helpers.CommonUIHelper;
using BrameVel.WinFormGui.Resources;
using BrameVel.WinFormGui.SupportForms;
using BrameVel.WinFormGui.AppServiceReference;
using Microsoft.VisualBasic.ApplicationServices;
using BrameVel.Spider;

namespace BrameVel.WinFormGui
{
    public static class Program
    {
        private const string cultureNameArgTag = "/CultureName";

		#region Main method.
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
        [STAThread]
        public static void Main(string[] args)
		{
            // If the installer closes and a uninstall is necessary. Then when the required software is already installed, crawler will start again.
            if (args.Length == 1 && args[0] == "INSTALLER")
            {
                // Only an argument list holding exactly the value INSTALLER takes this path: a new
                // process of the same executable starts and this one returns at once.
                Process.Start(Application.ExecutablePath);
                return;
            }

            string cultureName = null;
            // Needs exactly two arguments with a case-sensitive tag match, e.g. /CultureName fr-FR
            // gives cultureName fr-FR; any other shape leaves it null.
            if (args.Length == 2 && args[0] == cultureNameArgTag)
            {
                cultureName = args[1];
            }

            // Allows up to 100 concurrent connections per endpoint for ServicePointManager-based
            // requests in this process.
            System.Net.ServicePointManager.DefaultConnectionLimit = 100;

            TheApp.Instance.CommonUIHelper = CommonUIHelper.Instance;

            // Any exception during language selection, such as an unknown culture name, is
            // swallowed, and startup goes on with the language unchanged.
            try
            {
                AppState appState = TheApp.Instance.AppState;
                // An en argument in any letter case counts as no argument: with /CultureName en
                // and a saved language of de, this test fails and the else branch selects de.
                if ((cultureName != null) && 
                    (string.Compare(cultureName, "en", StringComparison.InvariantCultureIgnoreCase) != 0))
                {
                    TheApp.Instance.CurrentLanguage = CultureInfo.GetCultureInfo(cultureName);
                    // The saved language is rewritten only when it differs ignoring case; an
                    // unknown name throws in GetCultureInfo above, so nothing is saved for it.
                    if ((appState != null) &&
                        (string.Compare(appState.Language, cultureName, StringComparison.InvariantCultureIgnoreCase) != 0))
                    {
                        appState.Language = cultureName;
                        appState.Save();
                    }
                }
                else if ((appState != null) && (appState.Language != null))
                {
                    TheApp.Instance.CurrentLanguage = CultureInfo.GetCultureInfo(appState.Language);
                }
            }
            catch(Exception)
            {}

			// Add the event handler for handling non-UI thread exceptions to the event.
            AppDomain.CurrentDomain.UnhandledException += delegate(object sender, System.UnhandledExceptionEventArgs ue)
            {
                SplashController.CloseForm();
                ExceptionHelper.ShowExceptionBox(sender, ue);
            };

			// Add the event handler for handling UI thread exceptions to the event. 
            Application.ThreadException += delegate(object sender, System.Threading.ThreadExceptionEventArgs te)
			{
                SplashController.CloseForm();
                ExceptionHelper.ShowExceptionBox(sender, te);
            };

			try
			{
                Splash.ShowSplashScreen();

                // Polls every 500 ms with no time limit, so startup waits here until the splash
                // has published its instance.
                while (Splash.Instance == null)
                {
                    System.Threading.Thread.Sleep(500);
                }

                ISplashView splashView = Splash.Instance;

                Spider.IocContainer.Bootstrap();

                IocContainer.Bootstrap();

                #region Initializing TelemetryHelper
                new AppTelemetryHelper(
                    "YOUR_TELEMETRY_TOKEN", 
                    CommonUIHelper.Instance);
                #endregion

                // The controller receives the splash view and, when a language was chosen above,
                // its Name (such as fr-FR) before Run starts it.
                SingleInstanceController sic = SingleInstanceController.Instance;
                sic.SplashView = splashView;
                // Change the current UI language/culture name as given by the App settings, for example "fr-FR"
                if (TheApp.Instance.CurrentLanguage != null)
                {
                    sic.ChangeUICulture(TheApp.Instance.CurrentLanguage.Name);
                }
                sic.Run(args);
			}
			catch (Exception ex)
			{
                #region Close the Splash form, if it is open.
                // Closing has its own try so that a failure there cannot stop the error from being
                // reported below.
                try
                {
                    SplashController.CloseForm();
                }
                catch
                {}
                #endregion

                if (ex is ApplicationException)
				{
					ApplicationException appEx = ex as ApplicationException;
                    MessageBox.Show(null, appEx.Message, Strings.MessageTitleError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
				}

                // The Visual Basic application framework raises this when single-instance startup
                // fails; it is reported as another instance running.
                if (ex is Microsoft.VisualBasic.ApplicationServices.CantStartSingleInstanceException)
                {
                    string errStr = Strings.MessageBodyAnotherInstanceIsRunning;
                    MessageBox.Show(null, errStr, Strings.MessageTitleSorry, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                if (ex is UnauthorizedAccessException)
                {
                    UnauthorizedAccessException uaEx = ex as UnauthorizedAccessException;
                    // Reads the value of the assembly's GuidAttribute; indexing [0] requires the
                    // attribute to be present.
                    string appId = ((GuidAttribute)Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(GuidAttribute), true)[0]).Value;
                    // An access-denied message containing that GUID, compared ignoring case, is
                    // reported as another running instance; any other such exception falls through
                    // to the general box.
                    if (uaEx.Message.IndexOf(appId, StringComparison.InvariantCultureIgnoreCase) != -1)
                    {
                        string errStr = Strings.MessageBodyAnotherInstanceIsRunning;
                        MessageBox.Show(null, errStr, Strings.MessageTitleSorry, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }

                ExceptionHelper.ShowExceptionBox(null, ex);
			}
		}
		#endregion    
    }
}
