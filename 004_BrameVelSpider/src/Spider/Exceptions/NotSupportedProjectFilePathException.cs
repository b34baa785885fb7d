using System;

namespace BrameVel.Spider.Exceptions
{
    /// <summary>
    /// The path of a project's file (or of the projects folder) is not one the file system accepts.
    /// </summary>
    public class NotSupportedProjectFilePathException : ApplicationException
    {
        public NotSupportedProjectFilePathException(string path, Exception inner)
            : base(string.Format(LocStrings.Culture, LocStrings.NotSupportedProjectFilePath, path), inner)
        {
        }
    }
}
