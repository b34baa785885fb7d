/*
 * Options page that exposes the Bing API key text, a call that focuses its text box, and a
 * design-mode flag.
 */
namespace BrameVel.WinFormGui.FrameworkForms.Options
{
	public interface IBwtApiKeyFormView : IOptionsForm
	{
		string BingApiKeyText { get; set; }
		void SetTxtBingApiKeyAsActiveControl();
		bool IsDesignMode { get; }
	}
}
