using System;

namespace BrameVel.BL.SearchStuff
{
    /// <summary>
    /// A page search failed; the inner exception says why.
    /// </summary>
    [Serializable]
    public class GetFilteredListException : ApplicationException
    {
        public GetFilteredListException()
        {
        }

        public GetFilteredListException(Exception innerException)
            : base("The page search failed.", innerException)
        {
        }
    }
}
