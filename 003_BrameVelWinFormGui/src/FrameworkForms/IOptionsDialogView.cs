/*
 * Describes an options dialog as a set of settings pages. Each getter returns an IOptionsForm, so
 * a caller can check IsDirty, push an AppState through UpdateState, read the page's Text and
 * dispose it without knowing the concrete form type.
 */
using BrameVel.WinFormGui.FrameworkForms.Options;

namespace BrameVel.WinFormGui.FrameworkForms
{
	public interface IOptionsDialogView
	{
		void RemoveLaunchPerfSugg();
		IOptionsForm GetProjectsForm();
		IOptionsForm GetRecentUrlsForm();
		IOptionsForm GetScreenshotOptionsForm();
		IOptionsForm GetIgnoreParametersForm();
		IOptionsForm GetIgnoreExtensionsForm();
		IOptionsForm GetInterractiveCrawlViewForm();
		IOptionsForm GetCredentialsForm();
		IOptionsForm GetThresholdsHtmlSuggForm();
		IOptionsForm GetThresholdsUrlSuggForm();
		IOptionsForm GetThresholdsPerfSuggForm();
		IOptionsForm GetGridCustomizationForm();
		IOptionsForm GetTelemetryForm();
		IOptionsForm GetProxySettingsOptionsForm();
		IOptionsForm GetMozscapeOptionsForm();
		IOptionsForm GetBwtOptionsForm();
	}
}
