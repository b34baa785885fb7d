/*
 * Defines what an administered-sites form offers its controller: message boxes, the chosen
 * webmaster-tools source, the key and auth URI, and SafeMerge for running an action through the
 * form.
 */
using System;
using BrameVel.WinFormGui.Controls;

namespace BrameVel.WinFormGui.Forms
{
	public interface IAdministeredSitesFormView
	{
		void ShowErrorMessage(string msg);
		void ShowInformationMessage(string msg);
		bool IsGwt { get; }
		bool IsBwt { get; }
		bool IsCustomAuth { get; }
		string BingApiKey { get; set; }
		string CustomAuthUri { get; }
		IGwtAccountSwitcherView GetGwtAccountSwitcherView();
		bool EnableCheck { set; }
		void SafeMerge(Action action);
	}
}
