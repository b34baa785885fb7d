/*
 * Options page with a track bar whose value can be read and set, plus write-only texts for that
 * value and its textual form.
 */
namespace BrameVel.WinFormGui.FrameworkForms.Options
{
	public interface IInterractiveCrawlViewFormView : IOptionsForm
	{
		int TrackBarMinimum { set; }
		int TrackBarValue { get; set; }
		string TextBoxValueText { set; }
		string TextBoxTextualValueText { set; }
	}
}
