/*
 * Page of URL suggestion thresholds: four numeric inputs for URL length, URL depth, query-string
 * parameter count and URL tokens, each with a write-only minimum and a read-write value.
 */
namespace BrameVel.WinFormGui.FrameworkForms.Options
{
	public interface IThresholdsUrlSuggFormView : IOptionsForm
	{
		decimal NudMaxUrlLenghtMinimum { set; }
		decimal NudMaximumUrlDepthMinimum { set; }
		decimal NudMaxQsParamsNumberMinimum { set; }
		decimal NudMaximumUrlTokensMinimum { set; }
		decimal NudMaxUrlLenghtValue { get; set; }
		decimal NudMaximumUrlDepthValue { get; set; }
		decimal NudMaxQsParamsNumberValue { get; set; }
		decimal NudMaximumUrlTokensValue { get; set; }
	}
}
