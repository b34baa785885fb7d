namespace BrameVel.WinFormGui.Controls
{
	partial class BreakDownPieGraph<K, T>
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.zgc = new PieChartViewer();
			this.SuspendLayout();
			// 
			// zgc
			// 
			this.zgc.Dock = System.Windows.Forms.DockStyle.Fill;
			this.zgc.Location = new System.Drawing.Point(0, 0);
			this.zgc.Name = "zgc";
			this.zgc.Size = new System.Drawing.Size(200, 160);
			this.zgc.TabIndex = 0;
			this.zgc.Click += new System.EventHandler(this.BreakDownPieGraph_Click);
			this.zgc.MouseHover += new System.EventHandler(this.BreakDownPieGraph_MouseHover);
			this.zgc.MouseLeave += new System.EventHandler(this.BreakDownPieGraph_MouseLeave);
			// 
			// BreakDownPieGraph
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.zgc);
			this.Name = "BreakDownPieGraph";
			this.Size = new System.Drawing.Size(200, 160);
			this.ResumeLayout(false);
		}
		#endregion

		private PieChartViewer zgc;
	}
}
