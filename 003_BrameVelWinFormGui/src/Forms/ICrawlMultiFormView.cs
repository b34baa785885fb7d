/*
 * Defines a multi-address crawl form. Per-row accessors take a position among the
 * GetAddressesCount() rows, and the thread, depth and URL limits are read as decimals.
 */
using System;

namespace BrameVel.WinFormGui.Forms
{
	public interface ICrawlMultiFormView
	{
		void FillCombos(string[] arrStr);
		int GetAddressesCount();
		Uri GetBaseUri(int pos);
		bool GetHasUrlErrors(int pos);
		string GetSessionName(int pos);
		
		bool OptionsVisible { get; set; }
		decimal MaxThreadsMaximum { set; }
		decimal MaxThreadsValue { get; set; }
		decimal MaxCrawlDepthValue { get; }
		decimal MaxUrlNumberValue { get; }
		void ShowMessageBox(string message, string title);
		string CrawlOptionsText { set; }
	}
}
