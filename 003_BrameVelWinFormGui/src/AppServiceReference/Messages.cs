/*
 * Defines the WCF message contracts that AppServiceSoapClient builds and reads. Each class is one
 * SOAP body: WrapperName is the element that wraps it, and WrapperNamespace is the client's Ns.
 * Each field marked MessageBodyMember becomes a child element named after the field, in the
 * position its Order gives. Request classes carry an operation's arguments, while response classes
 * carry the single result that the client returns, or nothing.
 */
using System.ServiceModel;

namespace BrameVel.WinFormGui.AppServiceReference
{
    // The request and response messages of the AppServiceSoap operations: document/literal, each body
    // wrapped in an element named after the operation.

    [MessageContract(WrapperName = "TrackProTrialActivationCodeUse", WrapperNamespace = AppServiceSoapClient.Ns)]
    public class TrackProTrialActivationCodeUseRequest
    {
        /// <summary>
        /// Order fixes where a member sits in the wrapper, so productVersion comes before stats;
        /// changing an Order or a field's name changes the XML the service receives.
        /// </summary>
        [MessageBodyMember(Order = 0)] public string productVersion;
        [MessageBodyMember(Order = 1)] public AnonymizedStatsItem stats;
    }

    /// <summary>
    /// A response with no body members: the reply is only its wrapper element.
    /// </summary>
    [MessageContract(WrapperName = "TrackProTrialActivationCodeUseResponse", WrapperNamespace = AppServiceSoapClient.Ns)]
    public class TrackProTrialActivationCodeUseResponse
    {
    }

    [MessageContract(WrapperName = "GetLatestUpdate", WrapperNamespace = AppServiceSoapClient.Ns)]
    public class GetLatestUpdateRequest
    {
        [MessageBodyMember(Order = 0)] public string productCode;
        [MessageBodyMember(Order = 1)] public string productVersion;
        [MessageBodyMember(Order = 2)] public AnonymizedStatsItem stats;
        /// <summary>
        /// The subscription held by the program travels with the update query as the fourth member.
        /// </summary>
        [MessageBodyMember(Order = 3)] public ProPaidSubscription subscription;
    }

    [MessageContract(WrapperName = "GetLatestUpdateResponse", WrapperNamespace = AppServiceSoapClient.Ns)]
    public class GetLatestUpdateResponse
    {
        /// <summary>
        /// The client returns this field, so its name must match the element the reply holds inside
        /// GetLatestUpdateResponse.
        /// </summary>
        [MessageBodyMember(Order = 0)] public ProductReleaseDownloadable GetLatestUpdateResult;
    }

    [MessageContract(WrapperName = "SubmitCrashInfo", WrapperNamespace = AppServiceSoapClient.Ns)]
    public class SubmitCrashInfoRequest
    {
        /// <summary>
        /// The whole CrashInfo travels as one body member named crashInfo.
        /// </summary>
        [MessageBodyMember(Order = 0)] public CrashInfo crashInfo;
    }

    [MessageContract(WrapperName = "SubmitCrashInfoResponse", WrapperNamespace = AppServiceSoapClient.Ns)]
    public class SubmitCrashInfoResponse
    {
    }

    [MessageContract(WrapperName = "SendMessage", WrapperNamespace = AppServiceSoapClient.Ns)]
    public class SendMessageRequest
    {
        /// <summary>
        /// The lower-case field names become the element names, so hwSignature, message and replyTo
        /// go in that order.
        /// </summary>
        [MessageBodyMember(Order = 0)] public string hwSignature;
        [MessageBodyMember(Order = 1)] public string message;
        [MessageBodyMember(Order = 2)] public string replyTo;
    }

    [MessageContract(WrapperName = "SendMessageResponse", WrapperNamespace = AppServiceSoapClient.Ns)]
    public class SendMessageResponse
    {
    }

    [MessageContract(WrapperName = "SetMaintenanceState", WrapperNamespace = AppServiceSoapClient.Ns)]
    public class SetMaintenanceStateRequest
    {
    }

    [MessageContract(WrapperName = "SetMaintenanceStateResponse", WrapperNamespace = AppServiceSoapClient.Ns)]
    public class SetMaintenanceStateResponse
    {
    }

    [MessageContract(WrapperName = "SendSetupTelemetry", WrapperNamespace = AppServiceSoapClient.Ns)]
    public class SendSetupTelemetryRequest
    {
    }

    [MessageContract(WrapperName = "SendSetupTelemetryResponse", WrapperNamespace = AppServiceSoapClient.Ns)]
    public class SendSetupTelemetryResponse
    {
    }

    [MessageContract(WrapperName = "GetActivationCode", WrapperNamespace = AppServiceSoapClient.Ns)]
    public class GetActivationCodeRequest
    {
    }

    [MessageContract(WrapperName = "GetActivationCodeResponse", WrapperNamespace = AppServiceSoapClient.Ns)]
    public class GetActivationCodeResponse
    {
    }

    [MessageContract(WrapperName = "GetProTrialSubscription", WrapperNamespace = AppServiceSoapClient.Ns)]
    public class GetProTrialSubscriptionRequest
    {
        /// <summary>
        /// A single member named request holds the ActivationCodeRequest.
        /// </summary>
        [MessageBodyMember(Order = 0)] public ActivationCodeRequest request;
    }

    [MessageContract(WrapperName = "GetProTrialSubscriptionResponse", WrapperNamespace = AppServiceSoapClient.Ns)]
    public class GetProTrialSubscriptionResponse
    {
        /// <summary>
        /// Read by GetProTrialSubscription, which returns it to its caller.
        /// </summary>
        [MessageBodyMember(Order = 0)] public ProTrialSubscription GetProTrialSubscriptionResult;
    }

    [MessageContract(WrapperName = "CheckSubscription", WrapperNamespace = AppServiceSoapClient.Ns)]
    public class CheckSubscriptionRequest
    {
        /// <summary>
        /// Carries a SubscriptionCheckRequest, whose own properties are written as DataTypes.cs
        /// sets out.
        /// </summary>
        [MessageBodyMember(Order = 0)] public SubscriptionCheckRequest request;
    }

    [MessageContract(WrapperName = "CheckSubscriptionResponse", WrapperNamespace = AppServiceSoapClient.Ns)]
    public class CheckSubscriptionResponse
    {
        /// <summary>
        /// Returned by CheckSubscription as read from the reply.
        /// </summary>
        [MessageBodyMember(Order = 0)] public SubscriptionCheckResult CheckSubscriptionResult;
    }

    [MessageContract(WrapperName = "GetSubscription", WrapperNamespace = AppServiceSoapClient.Ns)]
    public class GetSubscriptionRequest
    {
        /// <summary>
        /// The SubscriptionRequest with the serial number, the machine's signature and the UI
        /// language.
        /// </summary>
        [MessageBodyMember(Order = 0)] public SubscriptionRequest request;
    }

    [MessageContract(WrapperName = "GetSubscriptionResponse", WrapperNamespace = AppServiceSoapClient.Ns)]
    public class GetSubscriptionResponse
    {
        /// <summary>
        /// Returned by GetSubscription; the caller can test it with ProPaidSubscription.IsValid.
        /// </summary>
        [MessageBodyMember(Order = 0)] public ProPaidSubscription GetSubscriptionResult;
    }

    [MessageContract(WrapperName = "SendAppTelemetry", WrapperNamespace = AppServiceSoapClient.Ns)]
    public class SendAppTelemetryRequest
    {
        /// <summary>
        /// One telemetry hit; the response has no members, so SendAppTelemetry returns nothing.
        /// </summary>
        [MessageBodyMember(Order = 0)] public AppTelemetryInfo info;
    }

    [MessageContract(WrapperName = "SendAppTelemetryResponse", WrapperNamespace = AppServiceSoapClient.Ns)]
    public class SendAppTelemetryResponse
    {
    }
}
