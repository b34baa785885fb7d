using System.Reflection;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.ObjectModel;

namespace BrameVel.WinFormGui.FrameworkForms
{
    /// <summary>
    /// Presenter of the start-up splash: fills its labels from the assembly and the edition, passes
    /// progress text on to it and closes it. One instance serves every splash shown.
    /// </summary>
    public class SplashController : IController, ISplash
    {
        private static readonly SplashController instance = new SplashController();

        public static SplashController Instance
        {
            get { return instance; }
        }

        public IView View { get; set; }

        private ISplashView SplashView
        {
            get { return View as ISplashView; }
        }

        public static void ShowSplashScreen(ISplashView splash)
        {
            instance.View = splash as IView;
        }

        /// <summary>
        /// Asks the splash shown, if any, to fade out and close.
        /// </summary>
        public static void CloseForm()
        {
            ISplashView splash = instance.SplashView;
            if (splash != null)
            {
                splash.CloseForm();
            }
        }

        /// <summary>
        /// Writes version, copyright and edition on the splash; loadingProject leaves the feedback
        /// line empty for the project-loading messages that follow.
        /// </summary>
        public void Splash_Load(bool loadingProject)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            SetVersion(assembly.GetName().Version.ToString());
            var copyright = (AssemblyCopyrightAttribute)System.Attribute.GetCustomAttribute(assembly, typeof(AssemblyCopyrightAttribute));
            SetCopyright(copyright == null ? string.Empty : copyright.Copyright);
            SetVersionType(IocContainer.GetEditionMediator().ProductNameWithEdition);
            if (loadingProject)
            {
                SetFeedback(string.Empty);
            }
        }

        public void SetVersionType(string versionType)
        {
            SplashView?.SetVersionType(versionType);
        }

        public void SetCopyright(string copyright)
        {
            SplashView?.SetCopyright(copyright);
        }

        public void SetFeedback(string feedback)
        {
            SplashView?.SetFeedback(feedback);
        }

        public void SetVersion(string version)
        {
            SplashView?.SetVersion(version);
        }
    }
}
