/*
 * Gives the WinForms layer one shared point for UI services: a single static instance hands out
 * collection objects, shows message boxes and file dialogs, and reports screen and window sizes.
 * Every owner argument is typed as object and cast to IWin32Window when used, so callers must pass
 * a window such as a Form or the cast throws InvalidCastException. Info and error boxes go to
 * TheApp.Instance.ShowMessageBox as a deferred delegate, while the yes/no box is shown directly so
 * its answer can be returned.
 */
namespace BrameVel.WinFormGui.Helpers
{
    using ObjectModel;
    using System;
    using System.Windows.Forms;
    using System.Drawing;

    public class CommonUIHelper: ICommonUIHelper
    {
        /// <summary>
        /// Created once when the type is initialized; the private constructor below keeps it the
        /// only instance, reached through Instance.
        /// </summary>
        private static readonly CommonUIHelper instance = new CommonUIHelper();

        private CommonUIHelper()
        {
        }

        public static CommonUIHelper Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Builds a new SessionCollection on each call, while the three factories below pass the
        /// request to IocContainer.
        /// </summary>
        public ISessionCollection<CrawlingSession> SessionCollectionFactory()
        {
            return new SessionCollection();
        }

        public IAdministeredSiteCollection<BL.Sites.AdministeredSite> AdministeredSiteCollectionFactory()
        {
            return IocContainer.GetAdministeredSiteCollection();
        }

        public IExpressionsSetCollection<ExpressionsSet> ExpressionsSetCollectionFactory()
        {
            return IocContainer.GetExpressionsSetCollection();
        }

        public ICustomFilterCollection<CustomFilter> CustomFilterCollectionFactory()
        {
            return IocContainer.GetCustomFilterCollection();
        }

        /// <summary>
        /// Returns true only for the Yes button; choosing No or closing the box both give false.
        /// </summary>
        public bool ShowMessageBoxYesNo(object owner, string caption, string message)
        {
            DialogResult result = DialogResult.None;

            result = MessageBox.Show(((IWin32Window)owner), message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            if (DialogResult.Yes == result)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public void ShowMessageBoxInfo(object owner, string caption, string message)
        {
            // The lambda captures owner, message and caption and runs only when
            // TheApp.Instance.ShowMessageBox invokes it.
            TheApp.Instance.ShowMessageBox(() => MessageBox.Show(((IWin32Window)owner), message, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand));
        }
        
        public void ShowMessageBoxError(object owner, string caption, string message)
        {
            TheApp.Instance.ShowMessageBox(() => MessageBox.Show(((IWin32Window)owner), message, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand));
        }

        public string ShowSaveFileDialog(Controls.DataGridViewExStuff.ExportParams exportParams)
        {
            return OpenSaveDialog(exportParams);
        }


        /// <summary>
        /// Returns the chosen path, or null when the dialog is cancelled or yields an empty name.
        /// FileName and Title are set only when non-empty so the dialog keeps its own defaults.
        /// </summary>
        public static string OpenSaveDialog(Controls.DataGridViewExStuff.ExportParams exportParams)
        {
            string fileName = null;
            using (var s = new SaveFileDialog())
            {
                s.DefaultExt = exportParams.DefaultExt;
                s.Filter = exportParams.Filter;
                if (!string.IsNullOrEmpty(exportParams.FileName))
                    s.FileName = exportParams.FileName;
                s.OverwritePrompt = true;
                s.CheckPathExists = true;
                if (!string.IsNullOrEmpty(exportParams.Title))
                    s.Title = exportParams.Title;
                if ((s.ShowDialog() == DialogResult.OK) && s.FileName.Length > 0)
                {
                    fileName = s.FileName;

                }
            }
            return fileName;
        }

        /// <summary>
        /// Unlike OpenSaveDialog, Title is assigned even when empty, the first filter entry is
        /// preselected, and RestoreDirectory puts the current directory back after the dialog
        /// closes.
        /// </summary>
        public static string OpenFileDialog(Controls.DataGridViewExStuff.ExportParams exportParams)
        {
            string fileName = null;
            using (OpenFileDialog opf = new OpenFileDialog())
            {
                opf.CheckFileExists = true;
                opf.CheckPathExists = true;
                opf.DefaultExt = exportParams.DefaultExt;
                opf.Filter = exportParams.Filter;
                opf.FilterIndex = 1;
                opf.RestoreDirectory = true;
                opf.Title = exportParams.Title;
                if ((opf.ShowDialog() == DialogResult.OK) && opf.FileName.Length > 0)
                {
                    fileName = opf.FileName;
                }
            }
            return fileName;
        }

        public IntPtr GetHandle(object owner)
        {
            return ((IWin32Window)owner).Handle;
        }

        /// <summary>
        /// Uses the full bounds of the primary screen, taskbar included, so GetScreenResolution
        /// gives "1920x1080" on a 1920 by 1080 primary display whatever other monitors exist.
        /// </summary>
        private Size GetScreenSize()
        {
            var r = Screen.PrimaryScreen.Bounds;
            
            return new Size(r.Width, r.Height);
        }

        public string GetScreenResolution()
        {
            var size = GetScreenSize();

            return string.Format("{0}x{1}", size.Width, size.Height);
        }

        public static MessageBoxIcon GetMessageType(MessageType type)
        {
            switch (type)
            {
                case MessageType.Error:
                    return MessageBoxIcon.Hand;
                case MessageType.Hand:
                    return MessageBoxIcon.Question;
                case MessageType.Information:
                    return MessageBoxIcon.Asterisk;
                case MessageType.Warning:
                    return MessageBoxIcon.Exclamation;
                default:
                    return MessageBoxIcon.Asterisk;
            }
        }

        /// <summary>
        /// CalculateViewportSize finds the main window by its type, not through this property.
        /// </summary>
        public object MainForm { set; get; }

        /// <summary>
        /// Returns the outer size of the active form, e.g. "1024x768"; when Form.ActiveForm is
        /// null, it falls back to the first open form whose exact type is MainForm. Returns an
        /// empty string when neither exists or when any exception is raised.
        /// </summary>
        public string CalculateViewportSize()
        {
            try
            {
                var form = Form.ActiveForm;

                if (form != null)
                {
                    var size = form.Size;

                    return $"{size.Width}x{size.Height}";
                }

                foreach (var frm in Application.OpenForms)
                {
                    if (frm.GetType() == typeof(MainForm))
                    {
                        form = (Form) frm;
                        break;
                    }
                }

                if (form != null)
                {
                    var size = form.Size;

                    return $"{size.Width}x{size.Height}";
                }

                return string.Empty;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Throws the given exception back to the caller, so a call here never returns normally;
        /// ShowExceptionBox below does the same and ignores sender.
        /// </summary>
        public void FireApplicationException(ApplicationException ee)
        {
            throw ee;
        }

        public void ShowExceptionBox(object sender, Exception ex)
        {
            throw ex;
        }
    }
}
