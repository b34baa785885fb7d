using System;

namespace BrameVel.Spider.Exceptions
{
    /// <summary>
    /// An error the program foresaw: it says whether work can go on after it, and gives details
    /// for a report.
    /// </summary>
    public class ControlledException : ApplicationException
    {
        public ControlledException(string message, bool canRecover, Exception inner = null)
            : base(message, inner)
        {
            CanRecover = canRecover;
        }

        public bool CanRecover { get; private set; }

        /// <summary>
        /// What the program was doing when the error happened.
        /// </summary>
        public string GetDetails()
        {
            return Message;
        }
    }
}
