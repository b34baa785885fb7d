/*
 * Calls the AppServiceSoap operations through a WCF channel. The constructor passes the caller's
 * binding and address through ConfiguredAddress, which may put the app.config address in their
 * place and drop transport security. Each public method then packs its arguments into its request
 * message, sends it on Channel and, where the operation answers, returns that response's one
 * result field. Nothing is caught here, so faults and failed connections reach the caller as
 * exceptions.
 */
using System;
using System.Configuration;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace BrameVel.WinFormGui.AppServiceReference
{
    /// <summary>
    /// SOAP client of the vendor's web service (contract AppServiceSoap).
    /// </summary>
    public class AppServiceSoapClient : ClientBase<AppServiceSoap>
    {
        /// <summary>
        /// Wrapper namespace of every message contract in Messages.cs; the data types get the same
        /// namespace from the assembly attribute in DataTypes.cs.
        /// </summary>
        internal const string Ns = "http://appservice.example/";

        /// <summary>
        /// ConfiguredAddress runs before the base constructor, so the channel is built with the
        /// final address and with the binding as it may have been changed.
        /// </summary>
        public AppServiceSoapClient(Binding binding, EndpointAddress remoteAddress)
            : base(binding, ConfiguredAddress(binding, remoteAddress))
        {
        }

        /// <summary>
        /// The service's address in place of the one a caller gives, when set: the "AppServiceUrl"
        /// setting of the program's app.config.
        /// </summary>
        public static string ServiceUrl { get; set; } = ConfigurationManager.AppSettings["AppServiceUrl"];

        /// <summary>
        /// ServiceUrl, when set, is the service's address in place of the given one; for a plain http
        /// address the binding drops transport security, which only https carries.
        /// </summary>
        private static EndpointAddress ConfiguredAddress(Binding binding, EndpointAddress remoteAddress)
        {
            string url = ServiceUrl;
            // A null or empty ServiceUrl keeps both the caller's address and the binding
            // untouched.
            if (string.IsNullOrEmpty(url))
            {
                return remoteAddress;
            }
            BasicHttpBinding http = binding as BasicHttpBinding;
            if (http != null && http.Security.Mode == BasicHttpSecurityMode.Transport && url.StartsWith("http://", StringComparison.OrdinalIgnoreCase))
            {
                http.Security.Mode = BasicHttpSecurityMode.None;
            }
            return new EndpointAddress(url);
        }

        /// <summary>
        /// Sends only the product version and the stats; the operation has no result.
        /// </summary>
        public void TrackProTrialActivationCodeUse(string productVersion, AnonymizedStatsItem stats)
        {
            Channel.TrackProTrialActivationCodeUse(new TrackProTrialActivationCodeUseRequest { productVersion = productVersion, stats = stats });
        }

        public ProductReleaseDownloadable GetLatestUpdate(string productCode, string productVersion, AnonymizedStatsItem stats, ProPaidSubscription subscription)
        {
            // Returns the GetLatestUpdateResult field, the only member of the response.
            return Channel.GetLatestUpdate(new GetLatestUpdateRequest { productCode = productCode, productVersion = productVersion, stats = stats, subscription = subscription }).GetLatestUpdateResult;
        }

        public void SubmitCrashInfo(CrashInfo crashInfo)
        {
            Channel.SubmitCrashInfo(new SubmitCrashInfoRequest { crashInfo = crashInfo });
        }

        public void SendMessage(string hwSignature, string message, string replyTo)
        {
            Channel.SendMessage(new SendMessageRequest { hwSignature = hwSignature, message = message, replyTo = replyTo });
        }

        public ProTrialSubscription GetProTrialSubscription(ActivationCodeRequest request)
        {
            return Channel.GetProTrialSubscription(new GetProTrialSubscriptionRequest { request = request }).GetProTrialSubscriptionResult;
        }

        public ProPaidSubscription GetSubscription(SubscriptionRequest request)
        {
            return Channel.GetSubscription(new GetSubscriptionRequest { request = request }).GetSubscriptionResult;
        }

        public SubscriptionCheckResult CheckSubscription(SubscriptionCheckRequest request)
        {
            return Channel.CheckSubscription(new CheckSubscriptionRequest { request = request }).CheckSubscriptionResult;
        }

        public void SendAppTelemetry(AppTelemetryInfo info)
        {
            Channel.SendAppTelemetry(new SendAppTelemetryRequest { info = info });
        }
    }
}
