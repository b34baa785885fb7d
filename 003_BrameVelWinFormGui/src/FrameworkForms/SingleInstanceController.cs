using System;
using System.Globalization;
using System.IO;
using System.Threading;
using Microsoft.VisualBasic.ApplicationServices;

namespace BrameVel.WinFormGui.FrameworkForms
{
    /// <summary>
    /// Keeps the program to one running copy per user and runs the Eto application, whose first
    /// window is the splash; the splash then builds the main form.
    /// </summary>
    public class SingleInstanceController
    {
        private static readonly SingleInstanceController instance = new SingleInstanceController();

        private SingleInstanceController()
        {
        }

        public static SingleInstanceController Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// The splash shown while the program starts; MySplash is the same splash under the name
        /// the main form's presenter clears it by.
        /// </summary>
        public ISplashView SplashView { get; set; }

        public ISplashView MySplash
        {
            get { return SplashView; }
            set { SplashView = value; }
        }

        public void ChangeUICulture(string cultureName)
        {
            Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(cultureName);
        }

        /// <summary>
        /// Blocks until the application exits; the splash gets its presenter first. Another running copy holds the lock file in the
        /// user's application-data folder; then this throws CantStartSingleInstanceException.
        /// </summary>
        public void Run(string[] args)
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "BrameVel");
            Directory.CreateDirectory(folder);
            FileStream lockFile;
            try
            {
                lockFile = new FileStream(Path.Combine(folder, "instance.lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
            }
            catch (IOException)
            {
                throw new CantStartSingleInstanceException();
            }
            using (lockFile)
            {
                SplashController.ShowSplashScreen(SplashView);
                SplashController.Instance.Splash_Load(false);
                Eto.Forms.Application.Instance.Run(SplashView as Eto.Forms.Form);
            }
        }
    }
}
