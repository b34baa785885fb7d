/*
 * Telemetry page whose only setting is the checked state of the telemetry-collection checkbox.
 */
namespace BrameVel.WinFormGui.FrameworkForms.Options
{
	public interface ITelemetryFormView : IOptionsForm
	{
		bool CheckbCollectTelemetryDataChecked { get; set; }
	}
}
