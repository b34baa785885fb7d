/*
 * Proxy options page. Three radios choose the system proxy, no proxy or a custom proxy. The custom
 * panel's enable flag and its address, user, domain and password texts can be read and written,
 * and SetErrorOnProxyAddress marks the address field.
 */
namespace BrameVel.WinFormGui.FrameworkForms.Options
{
	public interface IProxySettingsOptionsFormView : IOptionsForm
	{
		bool RadioUseSystemProxyChecked { get; set; }
		bool RadioUseNoProxyChecked { get; set; }
		bool RadioUseCustomProxyChecked { get; set; }
		bool PanelCustomProxyEnabled { get; set; }
		string TextBoxProxyAddressText { get; set; }
		string TextBoxUserNameText { get; set; }
		string TextBoxDomainNameText { get; set; }
		string TextBoxPasswordText { get; set; }

		void SetErrorOnProxyAddress(string text);
	}
}
