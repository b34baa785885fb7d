using System;

namespace BrameVel.WinFormGui.Helpers
{
    /// <summary>
    /// Gives a grid row's URL, in its escaped absolute form, through the function given for the
    /// row type; rows without a URL give null.
    /// </summary>
    public class DataGridViewUrlProvider<T> : IDataGridViewUrlProvider
    {
        private readonly Func<T, Uri> getUri;

        public DataGridViewUrlProvider(Func<T, Uri> getUri)
        {
            this.getUri = getUri;
        }

        public string GetItemUrlEncoded(object obj)
        {
            Uri uri = getUri((T)obj);
            return uri == null ? null : uri.AbsoluteUri;
        }
    }
}
