/*
 * Options page holding IgnoreExtensionsFormController.ExtensionDescriptor items. The presenter
 * adds them, counts them, reads them by index and rebinds them with BindData.
 */
namespace BrameVel.WinFormGui.FrameworkForms.Options
{
	public interface IIgnoreExtensionsFormView : IOptionsForm
	{
		void AddExtensionDescriptor(IgnoreExtensionsFormController.ExtensionDescriptor extension);
		int CountExtensionDescriptors();
		IgnoreExtensionsFormController.ExtensionDescriptor GetExtensionDescriptor(int index);
		void BindData();
	}
}
