/*
 * Carries a CommandType and a flag for showing a not-available warning, which the exception sets
 * true by default; TeaserCommandOption holds the same pair outside an exception, its flag starting
 * false.
 */
namespace BrameVel.WinFormGui.Helpers
{
    using ObjectModel;
    using System;

    public class EditionException : ApplicationException
    {
        public EditionException() : base()
        {
            ShowNotAvailableWarning = true;
        }

        public CommandType Command { set; get; }

        public bool ShowNotAvailableWarning { set; get; }
    }

    public class TeaserCommandOption
    {
        public CommandType Command { set; get; }

        public bool ShowNotAvailableWarning { set; get; }
    }
}
