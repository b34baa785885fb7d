using System;

namespace BrameVel.Spider.Exceptions
{
    /// <summary>
    /// A report on a session failed; BaseUri and TotPages say which session.
    /// </summary>
    public class ComputeReportException : ApplicationException
    {
        public ComputeReportException(Exception inner)
            : base(inner.Message, inner)
        {
        }

        public string BaseUri { get; set; }

        public int TotPages { get; set; }
    }
}
