using System;

namespace BrameVel.Spider.Events
{
    /// <summary>
    /// A line of the crawler's output.
    /// </summary>
    public class MessageEventArgs : EventArgs
    {
        public MessageEventArgs(string message)
        {
            Message = message;
        }

        public string Message { get; private set; }
    }
}
