namespace BrameVel.WinFormGui.ObjectModel
{
    /// <summary>
    /// The user's Bing Webmaster Tools API key.
    /// </summary>
    public class BwtCredentialsHolder
    {
        public string ApiKey { get; set; }
    }
}
