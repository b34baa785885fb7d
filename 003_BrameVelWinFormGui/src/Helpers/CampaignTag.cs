/*
 * Campaign tags from MainMenu 0 to CheckForUpdates 3. ShowWebPageFromMenu is an alias that equals
 * MainMenu, 0.
 */
namespace BrameVel.WinFormGui.Helpers
{
	public enum CampaignTag
	{
		MainMenu,
		StartPage,
		AboutBox,
		CheckForUpdates,
		ShowWebPageFromMenu = MainMenu
	}
}
