using System;

namespace BrameVel.Spider.Exceptions
{
    /// <summary>
    /// The session asked for could not be read from the project.
    /// </summary>
    public class NullCrawlingSessionExtractedException : ApplicationException
    {
        public NullCrawlingSessionExtractedException(string message)
            : base(message)
        {
        }
    }
}
