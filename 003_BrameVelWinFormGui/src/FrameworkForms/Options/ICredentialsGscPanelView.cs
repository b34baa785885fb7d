/*
 * Panel listing GscTokenHolder items bound from an ApiKeyHolder. The presenter reads the selected
 * item or an item by index, refreshes the grid and asks the user to confirm an account deletion.
 */
using BrameVel.WinFormGui.ObjectModel;

namespace BrameVel.WinFormGui.FrameworkForms.Options
{
	public interface ICredentialsGscPanelView
	{
		void BindData(ApiKeyHolder apiKeys);
		void RefreshGrid();
		GscTokenHolder GetSelectedItem();
		GscTokenHolder GetItemAt(int index);
		bool ShowDeleteAccountConfirmation(string message, string title);
	}
}
