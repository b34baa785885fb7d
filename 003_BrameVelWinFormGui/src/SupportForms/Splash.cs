using System.Configuration;
using BrameVel.WinFormGui.FrameworkForms;

namespace BrameVel.WinFormGui.SupportForms
{
    /// <summary>
    /// The start-up splash as Program.Main asks for it: the first call makes the Eto application
    /// on the platform that the app.config setting "EtoPlatform" names, then the Eto splash.
    /// </summary>
    public static class Splash
    {
        public static void ShowSplashScreen()
        {
            if (Eto.Forms.Application.Instance == null)
            {
                new Eto.Forms.Application(Eto.Platform.Get(ConfigurationManager.AppSettings["EtoPlatform"]));
            }
            EtoFormGui.FrameworkForms.Splash.ShowSplashScreen();
        }

        public static ISplashView Instance
        {
            get { return EtoFormGui.FrameworkForms.Splash.Instance; }
        }
    }
}
