/*
 * Supplies the Eto desktop front end's shared UI services through one eagerly created singleton:
 * collection factories, message boxes, file dialogs, screen and window size strings, and
 * forwarding of exceptions to the application. Two static helpers sit beside it. One converts
 * between Eto colours and FennodexColor. The other maps crawl outcomes, robots.txt status codes,
 * link kinds, embedding and tree nodes to 16-pixel icons loaded once from embedded resources.
 * Owners arrive as object and are cast to Eto types, so callers must pass Eto controls or widgets.
 */
using Eto.Drawing;
using Eto.Forms;
using System;
using System.Collections.Generic;
using System.Resources;
using BrameVel.BL;
using BrameVel.BL.Sites;
using BrameVel.EtoFormGui.Controls;
using BrameVel.EtoFormGui.ObjectModel;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Controls.DataGridViewExStuff;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.ObjectModel;

namespace BrameVel.EtoFormGui.Helpers
{
    public class CommonUIHelper : ICommonUIHelper
    {
        /// <summary>
        /// The implicit int conversion gives 20 on every side; the field is static and writable, so
        /// a change affects every later reader.
        /// </summary>
        public static Padding DefaultBorderPadding = 20;

        /// <summary>
        /// Created eagerly with the type; the private constructor leaves Instance as the only way
        /// to reach it.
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
        /// No Init call is made here, unlike the other factories, and a new collection is returned
        /// on each call.
        /// </summary>
        public ISessionCollection<CrawlingSession> SessionCollectionFactory()
        {
            return new SessionCollection();
        }

        /// <summary>
        /// Init is called but its outcome is not checked, so a collection always comes back,
        /// whereas the two factories below return null when Init reports false.
        /// </summary>
        public IAdministeredSiteCollection<AdministeredSite> AdministeredSiteCollectionFactory()
        {
            AdministeredSiteCollection collection = new AdministeredSiteCollection();
            collection.Init();
            return collection;
        }

        /// <summary>
        /// Callers must handle null, which signals that Init returned false.
        /// </summary>
        public IExpressionsSetCollection<ExpressionsSet> ExpressionsSetCollectionFactory()
        {
            ExpressionsSetCollection collection = new ExpressionsSetCollection();
            if (!collection.Init())
            {
                return null;
            }
            return collection;
        }

        public ICustomFilterCollection<CustomFilter> CustomFilterCollectionFactory()
        {
            CustomFilterCollection collection = new CustomFilterCollection();
            if (!collection.Init())
            {
                return null;
            }
            return collection;
        }
        
        /// <summary>
        /// Shown directly rather than through EtoApp, so the call waits for the answer. Only Yes
        /// gives true; any other result gives false. owner must be an Eto Control or null, else the
        /// cast throws.
        /// </summary>
        public bool ShowMessageBoxYesNo(object owner, string caption, string message)
        {
            DialogResult res = DialogResult.None;
            res = MessageBox.Show((Control)owner, message, caption, MessageBoxButtons.YesNo, MessageBoxType.Question, MessageBoxDefaultButton.Default);
            if (DialogResult.Yes == res)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The show call is handed as a delegate to EtoApp.Instance.ShowMessageBox; the owner cast
        /// happens only when that delegate runs, so a bad owner fails there rather than here.
        /// </summary>
        public void ShowMessageBoxInfo(object owner, string caption, string message)
        {
            EtoApp.Instance.ShowMessageBox(() =>
                MessageBox.Show((Control)owner, message, caption, MessageBoxButtons.OK, MessageBoxType.Information, MessageBoxDefaultButton.Default)
            );
        }

        /// <summary>
        /// Same path as ShowMessageBoxInfo, with the error icon.
        /// </summary>
        public void ShowMessageBoxError(object owner, string caption, string message)
        {
            EtoApp.Instance.ShowMessageBox(() =>
                MessageBox.Show((Control)owner, message, caption, MessageBoxButtons.OK, MessageBoxType.Error, MessageBoxDefaultButton.Default)
            );
        }

        public string ShowSaveFileDialog(ExportParams exportParams)
        {
            var file = OpenSaveDialog(exportParams);

            return file;
        }

        /// <summary>
        /// Filters are copied in order and DefaultFilterIndex picks the preselected one; FileName
        /// and Title are applied only when non-empty. The dialog is shown with no owner and
        /// disposed on exit; null is returned on cancel or an empty name.
        /// </summary>
        public static string OpenSaveDialog(ExportParams exportParams)
        {
            string file = null;

            using (SaveFileDialog saveFileDialog = new SaveFileDialog())
            {
                foreach (var filter in exportParams.Filters)
                {
                    saveFileDialog.Filters.Add(filter);
                }

                saveFileDialog.CurrentFilterIndex = exportParams.DefaultFilterIndex;

                if (!string.IsNullOrEmpty(exportParams.FileName))
                {
                    saveFileDialog.FileName = exportParams.FileName;
                }

                if (!string.IsNullOrEmpty(exportParams.Title))
                {
                    saveFileDialog.Title = exportParams.Title;
                }

                if (saveFileDialog.ShowDialog(null) == DialogResult.Ok && saveFileDialog.FileName.Length > 0)
                {
                    file = saveFileDialog.FileName;
                }
            }

            return file;
        }

        /// <summary>
        /// Allows one existing file only. The first filter is always preselected, whatever
        /// DefaultFilterIndex says, and Title is assigned even when null. The dialog is shown with
        /// no owner, and null means cancel or no name.
        /// </summary>
        public static string OpenFileDialog(ExportParams exportParams, Eto.Forms.Control parent = null)
        {
            string file = null;

            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                openFileDialog.CheckFileExists = true;
                foreach (var filter in exportParams.Filters)
                {
                    openFileDialog.Filters.Add(filter);
                }

                openFileDialog.CurrentFilterIndex = 0;
                openFileDialog.MultiSelect = false;
                openFileDialog.Title = exportParams.Title;

                if (openFileDialog.ShowDialog(null) == DialogResult.Ok && openFileDialog.FileName.Length > 0)
                {
                    file = openFileDialog.FileName;
                }
            }

            return file;
        }

        /// <summary>
        /// owner must be an Eto Widget, else the cast throws; NativeHandle comes from the platform
        /// backend.
        /// </summary>
        public IntPtr GetHandle(object owner)
        {
            return ((Widget)owner).NativeHandle;
        }

        /// <summary>
        /// Full bounds of the primary screen, not its working area, truncated to whole pixels.
        /// </summary>
        private Size GetScreenSize()
        {
            var wa = Screen.PrimaryScreen.Bounds;
            var size = new Size((int)wa.Width, (int)wa.Height);
            return size;
        }

        public string GetScreenResolution()
        {
            var wa = Screen.PrimaryScreen.Bounds;
            var size = new Size((int)wa.Width, (int)wa.Height);

            // A 1920.0 by 1080.0 screen gives "1920x1080".
            var ret = string.Format("{0}x{1}", size.Width, size.Height);
            return ret;
        }

        public static MessageBoxType GetMessageType(MessageType type)
        {
            switch (type)
            {
                case MessageType.Error:
                    return MessageBoxType.Error;
                case MessageType.Warning:
                    return MessageBoxType.Warning;
                case MessageType.Info:
                    return MessageBoxType.Information;
                case MessageType.Question:
                    return MessageBoxType.Question;
                // Any other MessageType falls back to Information.
                default:
                    return MessageBoxType.Information; ;
            }
        }

        /// <summary>
        /// Prefers the application's MainForm, read through SafeEtoGui. Without one, it takes the
        /// first open window whose runtime type is exactly MainForm, so subclasses are skipped. The
        /// result is "WidthxHeight", for example "1280x800", or an empty string when no window fits
        /// or anything throws.
        /// </summary>
        public string CalculateViewportSize()
        {
            try
            {
                Eto.Forms.Window activeForm = Eto.Forms.Application.Instance.MainForm;
                if (activeForm != null)
                {
                    var size1 = SafeEtoGui.SuperSafeSendReturnValue(() => activeForm.Size);

                    var mydomname = string.Format("{0}x{1}", size1.Width, size1.Height);
                    return mydomname;
                }

                foreach (Eto.Forms.Window f in Eto.Forms.Application.Instance.Windows)
                {
                    if (f.GetType() == typeof(MainForm))
                    {
                        activeForm = f;
                        break;
                    }
                }

                if (activeForm != null)
                {
                    var size2 = SafeEtoGui.SafeSendReturnValue(() => activeForm.Size, false);

                    var mydomname = string.Format("{0}x{1}", size2.Width, size2.Height);
                    return mydomname;
                }

                return string.Empty;
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Only forwards to TheApp.Instance.FireAppExceptionEvent; nothing is shown here.
        /// </summary>
        public void FireApplicationException(ApplicationException ee)
        {
            BrameVel.WinFormGui.ObjectModel.TheApp.Instance.FireAppExceptionEvent(ee);
        }

        public void ShowExceptionBox(object sender, Exception ex)
        {
            ExceptionHelper.ShowExceptionBox(sender, ex);
        }

        /// <summary>
        /// Stored for callers. The methods here never read it, and CalculateViewportSize uses
        /// Application.Instance.MainForm instead.
        /// </summary>
        public object MainForm { get; set; }
    }


    public static class FennodexColorHelper
    {
        public static FennodexColor ToFennodexColor1(this Eto.Drawing.Color color)
        {
            // ToArgb packs alpha, red, green and blue into one int, and the cast to uint keeps the
            // same bits.
            var ret = new FennodexColor((uint)color.ToArgb());

            return ret;
        }

        public static Eto.Drawing.Color ToColor1(this FennodexColor color)
        {
            // Channels are passed one by one in red, green, blue, alpha order, matching the
            // parameters of Eto's FromArgb.
            var ret = Eto.Drawing.Color.FromArgb(color.R, color.G, color.B, color.A);
            return ret;
        }
    }

    /// <summary>
    /// Maps crawl states to 16-pixel icons loaded once from embedded resources when the class is
    /// first used. Every call hands back the same shared Bitmap object, so callers must not dispose
    /// it.
    /// </summary>
    public static class StatusCodeEtoHelper
    {
        static Bitmap bmpError = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_AllAnnotations_Error.png");
        static Bitmap bmpWarning = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_AllAnnotations_Warning.png");
        static Bitmap bmpInformation = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Information.png");
        static Bitmap bmpOK = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_AllAnnotations_Default.png");
        static Bitmap bmpNonCrawlable = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_non-crawled.png");
        static Bitmap bmpImATeapot = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_teapot.png");
        static Bitmap bmpComplete = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_AllAnnotations_Complete.png");

        static Bitmap bmpInternal = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Link.png");
        static Bitmap bmpExternal = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_external-link.png");

        static Bitmap bmpNeutralOK = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Tick_Grey.png");
        static Bitmap bmpEmpty = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_blank.png");

        static Bitmap bmpEmptyDocument = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_EmptyDocument.png");
        static Bitmap bmpFolderOpened = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Open.png");
        static Bitmap bmpFolderClosed = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Folder.png");




        /// <summary>
        /// Memoizes the switch in GetBitmap(IssueType); it only ever holds the static bitmaps
        /// already loaded above.
        /// </summary>
        static Dictionary<WinFormGui.Helpers.IssueType, Bitmap> statusBmpDic = new Dictionary<WinFormGui.Helpers.IssueType, Bitmap>();

        /// <summary>
        /// Extension for a page: StatusCodeGuiHelper works out the issue type, which is then mapped
        /// to an icon by the overload below.
        /// </summary>
        internal static Bitmap GetBitmap(this CrawledPage page)
        {
            var issueType = StatusCodeGuiHelper.GetIssueType(page);
            return GetBitmap(issueType);
        }

        internal static Bitmap GetBitmap(WinFormGui.Helpers.IssueType issueType)
        {
            if (statusBmpDic.ContainsKey(issueType))
            {
                return statusBmpDic[issueType];
            }

            Bitmap image = null;
            switch (issueType)
            {
                case WinFormGui.Helpers.IssueType.Error:
                    image = bmpError;
                    break;
                case WinFormGui.Helpers.IssueType.Warning:
                    image = bmpWarning;
                    break;
                case WinFormGui.Helpers.IssueType.Information:
                    image = bmpInformation;
                    break;
                case WinFormGui.Helpers.IssueType.Normal:
                    image = bmpOK;
                    break;
                case WinFormGui.Helpers.IssueType.NonCrawlable:
                    image = bmpNonCrawlable;
                    break;
                case WinFormGui.Helpers.IssueType.ImATeapot:
                    image = bmpImATeapot;
                    break;
                // Any issue type not listed above shows the complete icon.
                default:
                    image = bmpComplete;
                    break;
            }

            statusBmpDic[issueType] = image;
            return image;
        }

        /// <summary>
        /// 200 gives the complete icon, 404 the warning icon, and any other code, such as 500 or
        /// 301, the error icon.
        /// </summary>
        internal static Bitmap GetBitmapForRobotsTxt(System.Net.HttpStatusCode statusCode)
        {
            Bitmap image = null;
            if (statusCode == System.Net.HttpStatusCode.OK)
            {
                image = bmpComplete;
            }
            else if (statusCode == System.Net.HttpStatusCode.NotFound)
            {
                image = bmpWarning;
            }
            else
            {
                image = bmpError;
            }

            return image;
        }

        internal static Bitmap GetBitmap(bool isInternal)
        {
            // true gives the link icon, false the external-link icon.
            Bitmap image = !isInternal ? bmpExternal : bmpInternal;

            return image;
        }

        internal static Bitmap GetBitmapEmbedded(BL.Descriptors.ImgDescriptor img)
        {
            // An embedded image shows the grey tick and any other a blank icon; img must not be
            // null.
            Bitmap image = !img.Embedded ? bmpEmpty : bmpNeutralOK;

            return image;
        }

        /// <summary>
        /// isLeaf wins, so a leaf shows a document even when isOpen is true; otherwise isOpen picks
        /// the open or closed folder.
        /// </summary>
        internal static Bitmap GetBitmapTree(bool isLeaf, bool isOpen = false)
        {
            Bitmap image;
            if (isLeaf)
                image = bmpEmptyDocument;
            else if (isOpen)
                image = bmpFolderOpened;
            else
                image = bmpFolderClosed;

            return image;
        }
    }
}
