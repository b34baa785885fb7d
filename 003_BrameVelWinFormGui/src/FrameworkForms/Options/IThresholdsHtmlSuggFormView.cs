/*
 * Page of HTML suggestion thresholds, with six numeric inputs for title and description lengths,
 * title width and title word count.
 */
namespace BrameVel.WinFormGui.FrameworkForms.Options
{
	public interface IThresholdsHtmlSuggFormView : IOptionsForm
	{
		/// <summary>
		/// The minimums are write-only: the presenter sets the lower bounds but never reads them
		/// back.
		/// </summary>
		decimal NudMaxTitleLenghtMinimum { set; }
		decimal NudMinTitleLenghtMinimum { set; }
		decimal NudMaxDescrLenghtMinimum { set; }
		decimal NudMinDescrLenghtMinimum { set; }
		decimal NudMaxTitleWidthMinimum { set; }
		decimal NudMaxTitleWordsMinimum { set; }

		/// <summary>
		/// Read-write values, one for each minimum above and in the same order.
		/// </summary>
		decimal NudMaxTitleLenghtValue { get; set; }
		decimal NudMinTitleLenghtValue { get; set; }
		decimal NudMaxDescrLenghtValue { get; set; }
		decimal NudMinDescrLenghtValue { get; set; }
		decimal NudMaxTitleWidthValue { get; set; }
		decimal NudMaxTitleWordsValue { get; set; }
	}
}
