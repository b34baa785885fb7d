/*
 * Contract for a view-state inspection window, which binds a model and shows byte size, page
 * percentage, decoded text and a selected item's type and value. It also parses raw strings into
 * models.
 */
namespace BrameVel.WinFormGui.Tools
{
    public interface IViewStateWindowView : Forms.IView, GuiInterfaces.ICloseView
    {
		void BindModel(object model);

        void DisplaySizeBytes(int bytesNr);
        void DisplayPagePercentage(double perc);

        void DisplayViewStateDecoded(string itemDecoded);
        void DisplayTextType(object objType);
        void DisplayTextValue(object objValue);

        bool IsToolVisible();

        void CleanUI();

        object GetSelectedItem();

        object GetViewStateModel(string raw);
        object ParseViewStateGraph(object vsm);
        string ErrorMessage(object vsm);
    }
}
