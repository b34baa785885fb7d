/*
 * Holds the data types carried in the bodies of the messages in Messages.cs. None has a contract
 * attribute, so the serializer writes each public read-write property as an element named after
 * it. The assembly-level ContractNamespace puts every type of this CLR namespace in the service's
 * XML namespace. Renaming a property or moving a type to another namespace changes the XML the
 * service sees. IsValid is a method, not a property, so it is never sent.
 */
using System;
using System.Runtime.Serialization;

// The data types below travel in the service's namespace, like the enums of Reference.cs.
[assembly: ContractNamespace("http://appservice.example/", ClrNamespace = "BrameVel.WinFormGui.AppServiceReference")]

namespace BrameVel.WinFormGui.AppServiceReference
{
    /// <summary>
    /// A release the service offers for download.
    /// </summary>
    public class ProductReleaseDownloadable
    {
        public string DownloadPage { get; set; }
        public bool IsReleaseDownloadable { get; set; }
        public string ProductCode { get; set; }
        public string ProductVersion { get; set; }
        public DateTime Timestamp { get; set; }
    }

    /// <summary>
    /// A paid Pro subscription: sent with the update check and inside the subscription check, and
    /// returned by GetSubscription.
    /// </summary>
    public class ProPaidSubscription
    {
        public Edition Edition { get; set; }
        public DateTime Expire { get; set; }
        public ProPaidLicensee Licensee { get; set; }
        public string LicenseSerialNumber { get; set; }

        /// <summary>
        /// A subscription is valid while it has a serial number and has not expired.
        /// </summary>
        public bool IsValid()
        {
            // Whitespace-only serials fail, and the expiry test is strict and uses local time:
            // with Expire at 10:00 today, IsValid is true at 09:59 and false from 10:00 on.
            return !string.IsNullOrWhiteSpace(LicenseSerialNumber) && Expire > DateTime.Now;
        }
    }

    public class ProPaidLicensee
    {
        public string CompanyName { get; set; }
        public string EMail { get; set; }
        public string FiscalCode { get; set; }
        public string Name { get; set; }
        public string Surname { get; set; }
        public string VATNumber { get; set; }
    }

    public class Licensee
    {
    }

    public class ProTrialSubscription
    {
        public ProTrialSubscriptionResult Result { get; set; }
    }

    public class SubscriptionCheckResult
    {
    }

    /// <summary>
    /// A request for a Pro trial's activation code.
    /// </summary>
    public class ActivationCodeRequest
    {
        /// <summary>
        /// Sent through GetProTrialSubscription, whose answer is a ProTrialSubscription.
        /// </summary>
        public Edition Edition { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// HWSignature is carried alike by the requests, the crash info, the stats and the
        /// telemetry, as it is by the hwSignature member of SendMessage.
        /// </summary>
        public string HWSignature { get; set; }
        public bool MailingListSubscription { get; set; }
        public string Name { get; set; }
        public string Surname { get; set; }
        public string UILanguage { get; set; }
    }

    /// <summary>
    /// Body of GetSubscription, which answers with a ProPaidSubscription.
    /// </summary>
    public class SubscriptionRequest
    {
        public string HWSignature { get; set; }
        public string LicenseSerialNumber { get; set; }
        public string UILanguage { get; set; }
    }

    /// <summary>
    /// Body of CheckSubscription: the subscription the program holds, sent together with the
    /// machine's HWSignature.
    /// </summary>
    public class SubscriptionCheckRequest
    {
        public string HWSignature { get; set; }
        public ProPaidSubscription Subscription { get; set; }
    }

    /// <summary>
    /// Body of SubmitCrashInfo: the exception's type, message, stack trace and full text, with the
    /// product, the machine's signature and the working set held as a long.
    /// </summary>
    public class CrashInfo
    {
        public bool Controlled { get; set; }
        public string Description { get; set; }
        public string Details { get; set; }
        public string EMail { get; set; }
        public string ExceptionMessage { get; set; }
        public string ExceptionType { get; set; }
        public string FullExString { get; set; }
        public string HWSignature { get; set; }
        public string ProductCode { get; set; }
        public string ProductVersion { get; set; }
        public string StackTrace { get; set; }
        public long WorkingSet { get; set; }
    }

    /// <summary>
    /// The machine and program figures sent with the update check and the trial-code tracking.
    /// </summary>
    public class AnonymizedStatsItem
    {
        public string AppUILanguage { get; set; }
        public string Binaries { get; set; }
        public string ClrVersion { get; set; }
        public string DotNetFileVersion { get; set; }
        public Edition Edition { get; set; }
        public string HWSignature { get; set; }
        public string IEVersion { get; set; }
        public bool Is64BitOperatingSystem { get; set; }
        public bool Is64BitProcess { get; set; }
        public string MachineName { get; set; }
        public string OSDescription { get; set; }
        public string OSLanguage { get; set; }
        public string OSPlatform { get; set; }
        public string OSServicePack { get; set; }
        public string OSVersion { get; set; }
        public int ProcessorCount { get; set; }
        /// <summary>
        /// The volume serial is unsigned and the total size is a long, so the serializer writes
        /// them with the matching XML number types.
        /// </summary>
        public uint SystemVolumeSerial { get; set; }
        public long SystemVolumeTotalSize { get; set; }
        public string TargetFrameworkName { get; set; }
        public string UsrLanguage { get; set; }
        public string UsrNation { get; set; }
    }

    /// <summary>
    /// One telemetry hit; the payload that matches HitType is set.
    /// </summary>
    public class AppTelemetryInfo
    {
        /// <summary>
        /// Body of SendAppTelemetry. The payload types below carry the same fields as AppEventArgs,
        /// one payload for each kind of hit: ScreenName, DocumentPath, the event's category, action
        /// and label, and the exception's description and fatal flag.
        /// </summary>
        public string AccessID { get; set; }
        public string ApplicationId { get; set; }
        public string ApplicationVersion { get; set; }
        /// <summary>
        /// The screen resolution and the viewport size are plain strings, sent as given.
        /// </summary>
        public ClientInfo ClientInfo { get; set; }
        public EventPayload Event { get; set; }
        public ExceptionPayload Exception { get; set; }
        public HitType HitType { get; set; }
        public string HWSignature { get; set; }
        public PageViewPayload PageView { get; set; }
        public ScreenViewPayload ScreenView { get; set; }
        public string UILanguage { get; set; }
    }

    public class ClientInfo
    {
        public string ScreenResolution { get; set; }
        public string ViewportSize { get; set; }
    }

    /// <summary>
    /// Payload of an event hit: category, action and an optional label.
    /// </summary>
    public class EventPayload
    {
        public EventAction Action { get; set; }
        public EventCategory Category { get; set; }
        public string Label { get; set; }
    }

    /// <summary>
    /// Payload of an exception hit; IsFatal matches AppEventArgs.IsExceptionFatal.
    /// </summary>
    public class ExceptionPayload
    {
        public string Description { get; set; }
        public bool IsFatal { get; set; }
    }

    public class PageViewPayload
    {
        public string DocumentPath { get; set; }
    }

    public class ScreenViewPayload
    {
        public string ScreenName { get; set; }
    }
}
