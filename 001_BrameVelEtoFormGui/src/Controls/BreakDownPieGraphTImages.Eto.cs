/*
 * Closed forms of the pie graph for image descriptors, keyed by string or by bool; neither adds
 * behaviour to the base control.
 */
using BrameVel.BL.Descriptors;

namespace BrameVel.EtoFormGui.Controls
{
    public class BreakDownPieGraphStringImages : BreakDownPieGraph<string, ImgDescriptor>
    {
        public BreakDownPieGraphStringImages()
            : base()
        {

        }
    }
    public class BreakDownPieGraphBoolImages : BreakDownPieGraph<bool, ImgDescriptor>
    {
        public BreakDownPieGraphBoolImages()
            : base()
        {

        }
    }
}
