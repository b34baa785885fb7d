/*
 * Error is 0, Warning 1, Hand 2 and Information 3. Info is an alias of 3, so Question, which
 * follows it, takes 4.
 */
namespace BrameVel.WinFormGui.Helpers
{
	public enum MessageType
	{
		Error,
		Warning,
		Hand,
		Information,
		Info = Information,
		Question
	}
}
