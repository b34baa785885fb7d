using BrameVel.WinFormGui.ObjectModel;

namespace BrameVel.WinFormGui.Persistence
{
    public partial class AppState
    {
        /// <summary>
        /// Google accounts, Bing API key and Moz credentials.
        /// </summary>
        public ApiKeyHolder ApiKeys { get; set; } = new ApiKeyHolder();
    }
}
