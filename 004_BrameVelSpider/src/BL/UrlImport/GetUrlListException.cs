using System;

namespace BrameVel.BL.UrlImport
{
    /// <summary>
    /// Reading a URL list failed; the inner exception says why.
    /// </summary>
    [Serializable]
    public class GetUrlListException : ApplicationException
    {
        public GetUrlListException()
        {
        }

        public GetUrlListException(Exception innerException)
            : base(innerException.Message, innerException)
        {
        }
    }
}
