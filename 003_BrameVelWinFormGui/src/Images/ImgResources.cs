using System.Drawing;
using System.Runtime.CompilerServices;

namespace BrameVel.WinFormGui.Images
{
    /// <summary>
    /// The WinForms images: each property reads the file of its own name in this folder, embedded
    /// in the program as BrameVel.WinFormGui.Images.name.png (or .ico for the icons).
    /// </summary>
    public class ImgResources
    {
        /// <summary>
        /// CallerMemberName passes the calling property's name, so each property's name must match
        /// its embedded file exactly. Renaming a property changes the resource looked up.
        /// </summary>
        internal static Image Png([CallerMemberName] string name = null) => Image.FromStream(Stream(name + ".png"));

        internal static Icon Ico([CallerMemberName] string name = null) => new Icon(Stream(name + ".ico"));

        static System.IO.Stream Stream(string file) => typeof(ImgResources).Assembly.GetManifestResourceStream("BrameVel.WinFormGui.Images." + file);

        /// <summary>
        /// Each access reads the resource and builds a new image or icon; nothing is cached here.
        /// </summary>
        public static Image _112_Tick_Green_16x16_72 => Png();
        public static Image _112_Tick_Grey_16x16_72 => Png();
        public static Image _1522_stop_watch_16x16 => Png();
        public static Icon BrameVelChameleon => Ico();
        public static Image delete_16x => Png();
        public static Image delete_16x_Disabled => Png();
        public static Image intsugg_16 => Png();
        public static Icon link_inspector_16 => Ico();
        public static Image link_inspector_16_img => Png();
        public static Image no_entry_16 => Png();
        public static Image nofollow => Png();
        public static Image PencilTool_16x16 => Png();
        public static Image question_mark_gray_16 => Png();
        public static Image Resource_Bitmap_16x16 => Png();
        public static Image Robby_16x16 => Png();
        public static Icon spectacles_16 => Ico();
        public static Image spectacles_16_img => Png();
        public static Image Web_HTML_16x16 => Png();
    }
}
