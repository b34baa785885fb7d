/*
 * Raises Messages with a batch of messages for an output view.
 */
using System;

namespace BrameVel.WinFormGui.GuiInterfaces
{
	public interface IOutputWriter
	{
		event EventHandler<MessageListEventArgs> Messages;
	}
}
