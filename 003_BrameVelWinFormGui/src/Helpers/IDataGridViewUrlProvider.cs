/*
 * Returns the encoded URL of a grid item that is passed in as an object.
 */
namespace BrameVel.WinFormGui.Helpers
{
	public interface IDataGridViewUrlProvider
	{
		string GetItemUrlEncoded(object obj);
	}
}
