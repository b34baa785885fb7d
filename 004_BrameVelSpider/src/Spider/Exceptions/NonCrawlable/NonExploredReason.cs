namespace BrameVel.Spider.Exceptions.NonCrawlable
{
    /// <summary>
    /// Why a page was not explored: Nothing when it was, DisallowedByRobotsTxt when it was not requested,
    /// otherwise the network failure that stopped its request (named as in System.Net.WebExceptionStatus; a protocol error is a response, recorded by its status code).
    /// </summary>
    public enum NonExploredReason
    {
        Nothing,
        Success,
        NameResolutionFailure,
        ConnectFailure,
        ReceiveFailure,
        SendFailure,
        PipelineFailure,
        RequestCanceled,
        ConnectionClosed,
        TrustFailure,
        SecureChannelFailure,
        ServerProtocolViolation,
        KeepAliveFailure,
        Pending,
        Timeout,
        ProxyNameResolutionFailure,
        UnknownError,
        MessageLengthLimitExceeded,
        CacheEntryNotFound,
        RequestProhibitedByCachePolicy,
        RequestProhibitedByProxy,
        DisallowedByRobotsTxt
    }
}
