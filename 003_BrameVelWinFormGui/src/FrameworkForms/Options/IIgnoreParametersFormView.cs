/*
 * Options page that keeps three separate lists of
 * IgnoreParametersFormController.UrlParameterDescriptor: URL tags, session IDs and user
 * parameters. Each list has its own add, count and read-by-index members, so a caller walks one
 * list by calling Get for each index from 0 to Count−1. BindData rebinds the view.
 */
namespace BrameVel.WinFormGui.FrameworkForms.Options
{
	public interface IIgnoreParametersFormView : IOptionsForm
	{
		void AddUrlTag(IgnoreParametersFormController.UrlParameterDescriptor urlTag);
		int CountUrlTags();
		IgnoreParametersFormController.UrlParameterDescriptor GetUrlTag(int index);
		void AddSessionID(IgnoreParametersFormController.UrlParameterDescriptor sessionID);
		int CountSessionIDs();
		IgnoreParametersFormController.UrlParameterDescriptor GetSessionID(int index);
		void AddUserParameter(IgnoreParametersFormController.UrlParameterDescriptor userParameter);
		int CountUserParameters();
		IgnoreParametersFormController.UrlParameterDescriptor GetUserParameter(int index);
		void BindData();
	}
}
