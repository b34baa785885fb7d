using System;
using BrameVel.WinFormGui.Helpers;

namespace BrameVel.Spider.Exceptions
{
    /// <summary>
    /// An application exception shown to the user as a message box with its own caption and icon.
    /// </summary>
    public class MessageBoxException : ApplicationException
    {
        public MessageBoxException(string message, string caption, MessageType icon)
            : base(message)
        {
            Caption = caption;
            Icon = icon;
        }

        public string Caption { get; private set; }
        public MessageType Icon { get; private set; }
    }
}
