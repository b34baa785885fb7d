using System;

namespace BrameVel.Spider.Exceptions
{
    /// <summary>
    /// A crawl could not be started or carried on.
    /// </summary>
    public class CrawlingException : ApplicationException
    {
        public CrawlingException(string message, Exception inner = null)
            : base(message, inner)
        {
        }
    }
}
