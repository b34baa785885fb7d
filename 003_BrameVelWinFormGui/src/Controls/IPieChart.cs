/*
 * Pie chart contract: slices are added one at a time with a value, a color and a label, and Clear
 * removes them. Flags control the legend and how labels are placed, connected, aligned and kept
 * apart. GetImage renders the chart as a bitmap. Size, cursor, tooltip, Invalidate, Refresh and
 * mouse events let callers handle the chart like a control.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BrameVel.WinFormGui.Controls {
    public interface IPieChart {
        void AddPieSlice(float value, Color color, string label);
        Font TitleFont { get; set; }
        Font LabelFont { get; set; }

        Boolean ShowTotal { get; set; }
        String Title { get; set; }
        LegendPositionEnum LegendPosition { get; set; }
        Boolean ShowLegend { get; set; }
        Bitmap GetImage();
        int MinDistanceFromBorder { get; set; }
        /// <summary>
        /// Border distance comes in two forms: an int minimum and a float normalized value.
        /// </summary>
        float NormalizedDistanceFromBorder { get; set; }
        Boolean ConnectLabels { get; set; }
        Boolean VerticallyAlignLabels { get; set; }
        Boolean DoNotOverlapLabels { get; set; }
        Boolean UseValues { get; set; }
        Single InitialAngle { get; set; }
        void Clear();

        void Refresh();

        String ToolTip { get; set; }
        Cursor Cursor { get; set; }
        int Width { get; set; }
        int Height { get; set; }
        /// <summary>
        /// This setter is write-only, so the slice height cannot be read back.
        /// </summary>
        Single SliceRelativeHeight { set; }

        void Invalidate();
        event MouseEventHandler MouseUp;
        event MouseEventHandler MouseDown;
        event MouseEventHandler MouseMove;
    }
}
