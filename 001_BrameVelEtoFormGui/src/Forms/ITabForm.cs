/*
 * Describes a form shown in a tab, with a title, an image, starting data, a load hook and a view.
 */
using Eto.Drawing;
using BrameVel.WinFormGui.Forms;

namespace BrameVel.EtoFormGui.Forms
{
	public interface ITabForm
	{
		void CloseForm();
		void SetStartingData(object data);
		string TabTitle { get; set; }
		Image TabImage { get; }
		void OnTabLoad();
        IView GetView();
	}
}
