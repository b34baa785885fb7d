using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BrameVel.WinFormGui.Controls
{
    public partial class OverlayRecStatusView
    {
        int dotDiameter = 18;
        OverlayRecStatusController controller;
        string text;
        bool showCircle;
        Rectangle dotRect;
        Font font;
        PointF txtPoint;

        #region IOverlayRecStatusView

        OverlayRecStatusController IOverlayRecStatusView.Controller
        {
            get
            {
                return controller;
            }
        }
        #endregion

        void IOverlayRecStatusView.SetStatusText(string text)
        {
            if (text == null)
            {
                text = string.Empty;
            }

            this.text = text;
            using (var g = this.CreateGraphics())
            {
                var textSize = g.MeasureString(this.text, this.font);
                float w = textSize.Width + (dotDiameter / 2) + dotDiameter;
                this.dotRect.X = (int)w - dotDiameter;

                SynchronizationContextTrait.SafeSend(SafeGui.UIContext, obj => 
                {
                    this.Size = new Size((int)w, this.Size.Height);
                }, null );
            }
        }

        void IOverlayRecStatusView.Refresh()
        {
            this.Invalidate();
        }

        bool IOverlayRecStatusView.ShowCircle
        {
            get
            {
                return this.showCircle;
            }
            set
            {
                this.showCircle = value;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            g.Clear(Color.White);
            
            if( this.showCircle )
                g.FillPie(Brushes.Red, dotRect, 0f, 360f);

            g.DrawString(this.text, font, Brushes.Black, txtPoint);
        }

        protected override void Dispose(bool disposing)
        {
            if( disposing && ( components != null) )
            {
                components.Dispose(  );
            }

            if (font != null)
            {
                font.Dispose();
                font = null;
            }

            base.Dispose( disposing );
        }

        #region Component Designer generated code
        
        private IContainer components = null;
                        
        private void InitializeComponent(  )
        {
            this.SuspendLayout();
            // 
            // BackColor
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            // 
            // OverlayRecStatusView
            // 
            this.Name = "OverlayRecStatusView";
            this.Size = new System.Drawing.Size(289, 118);
            this.ResumeLayout(false);
        }
        
        #endregion
    }
}
