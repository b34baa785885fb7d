/*
 * Defines anything that supplies a title already localized for display.
 */
namespace BrameVel.WinFormGui.Forms
{
	public interface ILocalizedTitle
	{
		string LocalizedTitle { get; }
	}
}
