using Eto.Drawing;

namespace BrameVel.EtoFormGui.Helpers
{
    /// <summary>
    /// Images shared by several controls, loaded once.
    /// </summary>
    public static class ImagesHelper
    {
        private static Image dropDownEnabled;
        private static Image dropDownDisabled;

        /// <summary>
        /// The arrow of a drop-down button.
        /// </summary>
        public static Image DropDownEnabled
        {
            get { return dropDownEnabled ?? (dropDownEnabled = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_GoDownActive.png")); }
        }

        public static Image DropDownDisabled
        {
            get { return dropDownDisabled ?? (dropDownDisabled = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_GoDownDisabled.png")); }
        }
    }
}
