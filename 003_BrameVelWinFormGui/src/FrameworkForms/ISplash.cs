using BrameVel.Spider;

namespace BrameVel.WinFormGui.FrameworkForms
{
	/// <summary>
	/// Splash screen text setters; each call replaces one label.
	/// </summary>
	public interface ISplash
	{
		void SetVersionType(string versionType);
		void SetCopyright(string copyright);
		void SetFeedback(string feedback);
		void SetVersion(string version);
	}
}
