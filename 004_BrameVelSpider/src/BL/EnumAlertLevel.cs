namespace BrameVel.BL
{
    /// <summary>
    /// How serious a reported issue is, from None to Critical.
    /// </summary>
    public enum EnumAlertLevel
    {
        None,
        Info,
        Warning,
        Medium,
        High,
        Error,
        Critical
    }
}
