/*
 * Page of performance suggestion thresholds with fourteen read-write numeric values. They cover
 * page size, download time, Ttfb, view state size, images, nested tables, DOM depth and element
 * count, and script and style counts, blocking items and duplicates. Unlike the HTML and URL
 * threshold pages, it exposes no minimum setters.
 */
namespace BrameVel.WinFormGui.FrameworkForms.Options
{
	public interface IThresholdsPerfSuggFormView : IOptionsForm
	{
		decimal NudMaxPageSizeValue { get; set; }
		decimal NudMaxDownloadTimeValue { get; set; }
		decimal NudMaxTtfbValue { get; set; }
		decimal NudMaxViewStateSizeValue { get; set; }
		decimal NudImgNrLimitValue { get; set; }
		decimal NudNestedTablesLimitValue { get; set; }
		decimal NudDomDepthLimitValue { get; set; }
		decimal NudDomElementLimitValue { get; set; }
		decimal NudScriptsMoreThanLimitValue { get; set; }
		decimal NudBlockingScriptsLimitValue { get; set; }
		decimal NudDuplicateScriptsLimitValue { get; set; }
		decimal NudStylesMoreThanLimitValue { get; set; }
		decimal NudBlockingStylesLimitValue { get; set; }
		decimal NudDuplicateStylesLimitValue { get; set; }
	}
}
