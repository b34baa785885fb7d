/*
 * Has the same four text setters as ISplash, plus CloseForm so that a presenter can also dismiss
 * the splash form.
 */
using BrameVel.Spider;

namespace BrameVel.WinFormGui.FrameworkForms
{
	public interface ISplashView
	{
		void SetVersionType(string versionType);
		void SetCopyright(string copyright);
		void SetFeedback(string feedback);
		void SetVersion(string version);
		void CloseForm();
	}
}
