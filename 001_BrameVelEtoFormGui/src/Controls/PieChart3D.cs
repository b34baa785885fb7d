/*
 * Puts a 3D pie chart control inside a panel that implements IPieChart, passing most properties
 * straight through to that control. Slice data lives in five parallel lists indexed by slice.
 * AddPieSlice updates these lists, copies each one into an array on the inner control and repaints
 * it. Slices are identified by their colour with a fixed alpha, so adding a colour that is already
 * present replaces that slice instead of adding a new one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using vs = BrameVel.BL;
using Eto.Forms;
using Eto.Drawing;
using BrameVel.WinFormGui.Controls;

namespace BrameVel.EtoFormGui.Controls
{
	public class PieChart3D : Panel, IPieChart
	{
		private Eto.Drawing.PieChart3D.PieChartControl pie3D;

		private List<double> values;
		private List<Color> colors;
		private List<string> tooltips;
		private List<string> texts;
		private List<float> sliceRelativeDisplacements;

		/// <summary>
		/// Alpha, out of 255, given to every slice colour.
		/// </summary>
		private int alpha;

		private float normalizedDistanceFromBorder;
		private float initialAngle;
		
		public PieChart3D()
		{
			this.Content = this.pie3D = new Eto.Drawing.PieChart3D.PieChartControl();

			this.values = new List<double>();
			this.colors = new List<Color>();
			this.tooltips = new List<string>();
			this.texts = new List<string>();
			this.sliceRelativeDisplacements = new List<float>();

			// Set through the property so the field and the inner control start with the same
			// value.
			this.NormalizedDistanceFromBorder = 0.2f;

			this.pie3D.FitChart = false;

			this.pie3D.SliceRelativeHeight = 0.15f;
			this.pie3D.ShadowStyle = Eto.Drawing.PieChart3D.ShadowStyle.GradualShadow;
			this.pie3D.EdgeColorType = Eto.Drawing.PieChart3D.EdgeColorType.DarkerThanSurface;
			this.pie3D.EdgeLineWidth = 1;

			this.alpha = 122;

			this.pie3D.Invalidate();
		}

		public float SliceRelativeHeight
		{
			set
			{
				this.pie3D.SliceRelativeHeight = value;
			}
		}

		public bool UseValues
		{
			get
			{
				return this.pie3D.UseValues;
			}
			set
			{
				this.pie3D.UseValues = value;
			}
		}

		public LegendPositionEnum LegendPosition
		{
			get
			{
				return this.pie3D.LegendPosition;
			}
			set
			{
				this.pie3D.LegendPosition = value;
			}
		}

		public void Clear()
		{
			this.values.Clear();
			this.colors.Clear();
			this.tooltips.Clear();
			this.texts.Clear();
			this.sliceRelativeDisplacements.Clear();
		}
		public void AddPieSlice(float value, Color color, string label)
		{
			// The RGB plus fixed alpha is the slice key: a second slice with the same RGB replaces
			// the first one's value and label. The label serves as both tooltip and text, and a
			// new slice gets a displacement of 0.05.
			Color col = Color.FromArgb(color.Rb, color.Gb, color.Bb, this.alpha);

			if (this.colors.Contains(col))
			{
				int i = this.colors.IndexOf(col);
				this.values[i] = value;
				this.tooltips[i] = label;
				this.texts[i] = label;
			}
			else
			{
				this.values.Add(value);
				this.colors.Add(col);
				this.tooltips.Add(label);
				this.texts.Add(label);
				this.sliceRelativeDisplacements.Add(0.05f);
			}

			// All five arrays are reassigned after every call, so the control always receives
			// lists of equal length.
			this.pie3D.Values = this.values.ToArray();
			this.pie3D.Colors = this.colors.ToArray();
			this.pie3D.ToolTips = this.tooltips.ToArray();
			this.pie3D.Texts = this.texts.ToArray();
			this.pie3D.SliceRelativeDisplacements = this.sliceRelativeDisplacements.ToArray();


			this.pie3D.Invalidate();
		}
		public int MinDistanceFromBorder
		{
			get
			{
				return 0;
			}
			set
			{
			}
		}

		/// <summary>
		/// Stored both locally and on the control; the getter returns the local copy.
		/// </summary>
		public float NormalizedDistanceFromBorder
		{
			get
			{
				return normalizedDistanceFromBorder;
			}
			set
			{
				this.pie3D.NormalizedDistanceFromBorder = this.normalizedDistanceFromBorder = value;
			}
		}

		bool IPieChart.ConnectLabels
		{
			get
			{
				return this.pie3D.ConnectLabels;
			}
			set
			{
				this.pie3D.ConnectLabels = value;
			}
		}

		bool IPieChart.VerticallyAlignLabels
		{
			get
			{
				return this.pie3D.VerticallyAlignLabels;
			}
			set
			{
				this.pie3D.VerticallyAlignLabels = value;
			}
		}

		bool IPieChart.DoNotOverlapLabels
		{
			get
			{
				return this.pie3D.DoNotOverlapLabels;
			}
			set
			{
				this.pie3D.DoNotOverlapLabels = value;
			}
		}

		public void Refresh()
		{
			// Refresh repaints the inner control, while IPieChart.Invalidate repaints the panel.
			this.pie3D.Invalidate();
		}

		public float InitialAngle
		{
			get
			{
				return this.initialAngle;
			}
			set
			{
				this.pie3D.InitialAngle = this.initialAngle = value;
			}
		}

		public Font TitleFont
		{
			get
			{
				return this.pie3D.TitleFont;
			}
			set
			{
				this.pie3D.TitleFont = value;
			}
		}
		public Font LabelFont
		{
			get
			{
				return this.pie3D.LabelFont;
			}
			set
			{
				this.pie3D.LabelFont = value;
			}
		}

		public bool ShowTotal
		{
			get
			{
				return false;
			}
			set
			{
			}
		}

		public string Title
		{
			get
			{
				return this.pie3D.Title;
			}
			set
			{
				this.pie3D.Title = value;
			}
		}
		public bool ShowLegend
		{
			get
			{
				return this.pie3D.ShowLegend;
			}
			set
			{
				this.pie3D.ShowLegend = value;
			}
		}

		public Bitmap GetImage()
		{
			return this.pie3D.GetImage();
		}

		void IPieChart.Invalidate()
		{
			this.Invalidate();
		}
	}
}
