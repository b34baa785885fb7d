using System;
using BrameVel.EtoFormGui.Controls;

namespace Eto.Drawing.PieChart3D
{
    /// <summary>
    /// The pie that PieChart3D hosts: it takes the slices as parallel arrays (values, colours,
    /// texts) and draws them as the flat PieChart does. The depth, shadow and edge settings are
    /// kept as set; the drawing has no third dimension.
    /// </summary>
    public class PieChartControl : PieChart
    {
        private double[] values = new double[0];
        private Color[] colors = new Color[0];
        private string[] texts = new string[0];

        public bool FitChart { get; set; }

        public new float SliceRelativeHeight { get; set; }

        public ShadowStyle ShadowStyle { get; set; }

        public EdgeColorType EdgeColorType { get; set; }

        public float EdgeLineWidth { get; set; }

        public string[] ToolTips { get; set; }

        public float[] SliceRelativeDisplacements { get; set; }

        public bool ConnectLabels { get; set; }

        public bool VerticallyAlignLabels { get; set; }

        public bool DoNotOverlapLabels { get; set; }

        public double[] Values
        {
            get { return values; }
            set { values = value; SetSlices(); }
        }

        public Color[] Colors
        {
            get { return colors; }
            set { colors = value; SetSlices(); }
        }

        public string[] Texts
        {
            get { return texts; }
            set { texts = value; SetSlices(); }
        }

        /// <summary>
        /// The arrays are set one at a time, so the slices are those the three arrays have in common.
        /// </summary>
        private void SetSlices()
        {
            Clear();
            for (int i = 0; i < Math.Min(values.Length, Math.Min(colors.Length, texts.Length)); i++)
            {
                AddPieSlice((float)values[i], colors[i], texts[i]);
            }
        }
    }
}
