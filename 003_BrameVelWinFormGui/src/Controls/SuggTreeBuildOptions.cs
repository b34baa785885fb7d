/*
 * Flags that tell SuggestionTreeModelBuilder.Start which per-group metrics to compute: words,
 * width or lines.
 */
namespace BrameVel.WinFormGui.Controls {
    public class SuggTreeBuildOptions {
        public bool ShowTopItemWords { get; set; }
        public bool ShowTopItemWidth { get; set; }
        public bool ShowTopItemLines { get; set; }
    }
}
