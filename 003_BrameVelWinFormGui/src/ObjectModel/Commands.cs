/*
 * Carries commands from wherever they are invoked to the subscribers of CommandInvoked. The long
 * Invoke overload wraps its optional arguments in a CommandEventArgs and passes it to the short
 * overload, which raises the event at once on the caller's thread.
 */
using System;
using System.Collections.Generic;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.FrameworkForms;

namespace BrameVel.WinFormGui.ObjectModel
{
    /// <summary>
    /// The command bus: every command invoked reaches the CommandInvoked handlers (the main
    /// window), with its arguments.
    /// </summary>
    public class Commands
    {
        public event EventHandler<CommandEventArgs> CommandInvoked;

        public void Invoke(CommandType commandType, CrawlingSession crawlingSession = null, CrawledPage page = null,
            StartProjectFormController.StartMode startMode = StartProjectFormController.StartMode.LoadProject,
            string filterText = null, ICollection<CrawledPage> crawledPages = null, string forcedProject = null, int totPages = -1, CustomFilter customFilter = null)
        {
            Invoke(new CommandEventArgs(commandType, crawlingSession, page, startMode, filterText, crawledPages, forcedProject, totPages, customFilter));
        }

        public void Invoke(CommandEventArgs e)
        {
            // The delegate is copied first, so a subscriber leaving between the null check and the
            // call cannot cause a null reference. With no subscriber, the command is simply
            // dropped.
            var handler = CommandInvoked;
            if (handler != null) handler(this, e);
        }
    }
}
