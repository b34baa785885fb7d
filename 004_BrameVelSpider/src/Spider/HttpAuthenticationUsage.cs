namespace BrameVel.Spider
{
    /// <summary>
    /// Which credentials the crawler sends to sites asking for HTTP authentication.
    /// </summary>
    public enum HttpAuthenticationUsage
    {
        None,
        NoAuthentication,
        CurrentUser,
        UseCurrentLoggedInUserCredentials,
        Specify,
        SpecifyCredentials,
        SpecificAuth
    }
}
