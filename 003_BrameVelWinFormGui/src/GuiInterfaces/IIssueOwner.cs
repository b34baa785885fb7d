/*
 * Internal interface that raises IssuesFound with the list of crawled pages found to have issues.
 */
using System;
using BrameVel.Spider.Events;

namespace BrameVel.WinFormGui.GuiInterfaces
{
	interface IIssueOwner
	{
		event EventHandler<CrawledPageListEventArgs> IssuesFound;
	}
}
