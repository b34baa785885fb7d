/*
 * Describes a pie chart control. Slices are added one at a time with a value, a color and a label,
 * and Clear empties the chart. Other members set the title and label fonts, legend placement,
 * label layout, starting angle and slice height, which can only be set. GetImage returns the chart
 * as a Bitmap, while the mouse events, size, cursor and tooltip let it act as a control.
 */
using System;
using Eto.Drawing;
using Eto.Forms;
using BrameVel.WinFormGui.Controls;

namespace BrameVel.EtoFormGui.Controls
{
    public interface IPieChart
    {
        void AddPieSlice(float value, Color color, string label);
        Font TitleFont { get; set; }
        Font LabelFont { get; set; }
        bool ShowTotal { get; set; }
        string Title { get; set; }
        LegendPositionEnum LegendPosition { get; set; }
        bool ShowLegend { get; set; }
        Bitmap GetImage();
        int MinDistanceFromBorder { get; set; }
        float NormalizedDistanceFromBorder { get; set; }
        bool ConnectLabels { get; set; }
        bool VerticallyAlignLabels { get; set; }
        bool DoNotOverlapLabels { get; set; }
        bool UseValues { get; set; }
        float InitialAngle { get; set; }
        void Clear();
        void Refresh();
        string ToolTip { get; set; }
        Cursor Cursor { get; set; }
        int Width { get; set; }
        int Height { get; set; }
        float SliceRelativeHeight { set; }
        void Invalidate();
        event EventHandler<MouseEventArgs> MouseUp;
        event EventHandler<MouseEventArgs> MouseDown;
        event EventHandler<MouseEventArgs> MouseMove;
    }
}
