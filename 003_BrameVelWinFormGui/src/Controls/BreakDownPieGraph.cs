/*
 * Wraps a PieChartViewer in a user control that draws one slice for each top item of a
 * DistributionBreakdown. SetParameters must be called first: it fills in default empty and others
 * label functions, and GraphBreakDown reads the title function from the parameters.
 * SetDistributionBreakdown stores the breakdown and redraws at once. The redraw clears the viewer,
 * then adds slices in TopItems order with cycling colours. Clicks on the viewer are raised again
 * as GraphClicked, and hover feedback appears only while that event has subscribers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using BrameVel.BL.Breakdown;
using BrameVel.WinFormGui.Resources;
using System.Globalization;

namespace BrameVel.WinFormGui.Controls
{
	public partial class BreakDownPieGraph<K, T> : UserControl
	{
		#region Initializations
		/// <summary>
		/// Slice i takes colors[i % 10], so with twelve top items the eleventh and twelfth slices
		/// reuse Blue and Red.
		/// </summary>
		static Color[] colors = { Color.Blue, Color.Red, Color.Green, Color.Yellow, Color.Brown, Color.Olive, Color.Orange, Color.Pink, Color.Purple, Color.Gray };
		protected DistributionBreakdown<K, T> breakDown;
		protected PieChartParameters<K, T> parameters;
		/// <summary>
		/// TruncateIfNeeded cuts any label longer than maxLen to exactly maxLen characters, with
		/// ell in the middle.
		/// </summary>
		const int maxLen = 24;
		const string ell = "...";
		#endregion

		#region Constructors and private methods
		public BreakDownPieGraph()
		{
			InitializeComponent();
			this.BorderStyle = BorderStyle.FixedSingle;
		}
		#endregion

		#region Public properties
		public bool ConnectLabels { get { return this.zgc.ConnectLabels; } set { this.zgc.ConnectLabels = value; } }
		public bool VerticallyAlignLabels { get { return this.zgc.VerticallyAlignLabels; } set { this.zgc.VerticallyAlignLabels = value; } }
		public bool DoNotOverlapLabels { get { return this.zgc.DoNotOverlapLabels; } set { this.zgc.DoNotOverlapLabels = value; } }
		public bool UseValues { get { return this.zgc.UseValues; } set { this.zgc.UseValues = value; } }
		public int MinDistanceFromBorder { get { return this.zgc.MinDistanceFromBorder; } set { this.zgc.MinDistanceFromBorder = value; } }
		
		/// <summary>
		/// Missing EmptyLabelFunc and OthersLabelFunc are filled with localized defaults by writing
		/// into the given object, so the caller's instance is changed. AddSlice calls both
		/// functions without null checks and relies on these defaults.
		/// </summary>
		public void SetParameters(PieChartParameters<K, T> parameters)
		{
			this.parameters = parameters;
			if (this.parameters == null)
				throw new ArgumentNullException();
			if (this.parameters.EmptyLabelFunc == null)
				this.parameters.EmptyLabelFunc = () => { return Strings.BreakDownPieGraph_NoValue; };
			if (this.parameters.OthersLabelFunc == null)
				this.parameters.OthersLabelFunc = () => { return Strings.BreakDownPieGraph_Others; };
		}

		public bool ShowLegend { get; set; }
		#endregion

		#region Public events
		private void BreakDownPieGraph_Click(object sender, EventArgs e)
		{
			this.OnGraphClicked(e);
		}

		private void BreakDownPieGraph_MouseHover(object sender, EventArgs e)
		{
			if (!this.AreThereClicksSubscribers())
				return;
			this.Cursor = Cursors.Hand;
			this.BorderStyle = BorderStyle.FixedSingle;
		}

		/// <summary>
		/// Nothing changes when no one listens to GraphClicked. Leaving resets the border to None,
		/// which replaces the FixedSingle border set in the constructor.
		/// </summary>
		private void BreakDownPieGraph_MouseLeave(object sender, EventArgs e)
		{
			if(!this.AreThereClicksSubscribers())
				return;
			this.Cursor = Cursors.Default;
			this.BorderStyle = BorderStyle.None;
		}

		private bool AreThereClicksSubscribers()
		{
			return GraphClicked != null;
		}

		public event EventHandler GraphClicked;

		private void OnGraphClicked(EventArgs e)
		{
			// Copying the delegate to a local keeps a handler that is removed between the null
			// check and the call from causing a NullReferenceException.
			EventHandler ev = GraphClicked;
			if (ev != null)
				ev(this, e);
		}
		#endregion

		#region Public methods
		public void SetDistributionBreakdown(DistributionBreakdown<K, T> breakDown)
		{
			this.breakDown = breakDown;
			this.GraphBreakDown();
		}

		/// <summary>
		/// SetParameters must have been called before this, or reading TitleFunc throws
		/// NullReferenceException. The earlier slices are cleared first; a null or empty breakdown
		/// still sets the title and redraws, but adds no slices.
		/// </summary>
		public void GraphBreakDown()
		{
			this.zgc.Clear();
			this.zgc.Visible = true;
			if (this.parameters.TitleFunc != null)
				this.zgc.Title = parameters.TitleFunc();
			if (this.breakDown == null || this.breakDown.AllItems.Count == 0)
			{
				this.zgc.Refresh();
				return;
			}
			
			// ShowLegend is copied to the viewer only here, so a change to it takes effect on the
			// next GraphBreakDown.
			this.zgc.ShowLegend = this.ShowLegend;
			this.zgc.LegendPosition = LegendPositionEnum.Bottom;
			for (int i = 0; i < breakDown.TopItems.Count; i++)
			{
				DistributionBreakdown<K, T>.AggregatedItem<K, T> item = breakDown.TopItems[i];
				Color color = colors[i % colors.Length];
				// Only the first top item is pulled out of the pie, by 0.2; every other slice
				// stays at 0.
				double displacement = i == 0 ? 0.2 : 0.0;
				this.AddSlice(item, color, displacement);
			}

			this.zgc.Refresh();
		}

		private void AddSlice(DistributionBreakdown<K, T>.AggregatedItem<K, T> item, Color color, double displacement)
		{
			int count = item.Count;
			// A slice with zero or negative count is dropped, but the loop index in GraphBreakDown
			// still advances, so the next slice's colour skips one.
			if (count <= 0) return;
			decimal percent = item.Percent;

			string lbl;
			if (item.IsOthers)
				lbl = this.parameters.OthersLabelFunc();
			else
			{
				string origLbl = item.Name;
				if (this.parameters.LabelFunc != null)
					origLbl = this.parameters.LabelFunc(item.Key);
				// The LabelFunc result is truncated too, and a null or empty label after
				// truncation falls back to EmptyLabelFunc. The Others item never goes through
				// LabelFunc or truncation.
				lbl = this.TruncateIfNeeded(origLbl);
				if (string.IsNullOrEmpty(lbl))
					lbl = this.parameters.EmptyLabelFunc();
			}
			// The % custom format multiplies by 100, so Percent is read as a fraction: label
			// "Home", count 12 and percent 0.256 give "Home 12 (25.6%)" under a culture that uses
			// a dot.
			string sliceLbl = string.Format(CultureInfo.CurrentCulture, "{0} {1} ({2:0.#%})", lbl, count, percent);
			this.zgc.AddPieSlice(count, color, sliceLbl);
		}

		private string TruncateIfNeeded(string lbl)
		{
			if (lbl != null && lbl.Length > maxLen)
			{
				// maxHalf = (24 - 3) / 2 = 10, and the result keeps the first 10 and the last 11
				// characters, so a 30-character label becomes 10 + 3 + 11 = 24 characters.
				int maxHalf = (maxLen - ell.Length) / 2;
				return lbl.Substring(0, maxHalf) + ell + lbl.Substring(lbl.Length - maxHalf - 1);
			}
			return lbl;
		}
		#endregion
	}
}
