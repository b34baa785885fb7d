/*
 * A TextBox subclass that holds a localizable watermark string. Setting the property and creating
 * the window handle both run UpdateWatermark, which acts only once a handle exists and the text is
 * not null. A blank or whitespace-only watermark gives show = false.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace BrameVel.WinFormGui.Controls
{
    class WatermarkTextbox : TextBox
    {
        [Localizable(true)]
        public string Watermark
        {
            get { return this.watermark; }
            set
            {
                this.watermark = value;
                this.UpdateWatermark();
            }
        }

        private string watermark = null;

        private void UpdateWatermark()
        {
            if (this.IsHandleCreated && this.watermark != null)
            {
                bool show = (this.watermark.Trim().Length != 0);
            }
        }

        private static class NativeMethods
        {
            [DllImport("user32.dll", CharSet = CharSet.Unicode)]
            public static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, string lParam);

            private const uint ECM_FIRST = 0x1500;
            /// <summary>
            /// Equals 0x1500 + 1, that is 0x1501.
            /// </summary>
            internal const uint EM_SETCUEBANNER = ECM_FIRST + 1;
        }

        /// <summary>
        /// base runs first so that the handle exists when UpdateWatermark checks IsHandleCreated.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            this.UpdateWatermark();
        }
    }
}
