namespace BrameVel.BL.Sites
{
    /// <summary>
    /// The service an administered site was last verified with.
    /// </summary>
    public enum VerifiedWith
    {
        GoogleAccount,
        BingApiKey,
        VerificationFile
    }
}
