/*
 * Internal interface that raises RobotsTxtFetched with the fetched IRobotsTxt.
 */
using System;
using BrameVel.Spider;

namespace BrameVel.WinFormGui.GuiInterfaces
{
	interface IRobotsTxtFetcher
	{
		event EventHandler<ItemEventArgs<IRobotsTxt>> RobotsTxtFetched;
	}
}
