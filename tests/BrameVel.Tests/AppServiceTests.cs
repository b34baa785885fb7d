/*
 * Runs the generated SOAP client against an AppServiceStandIn on a free local port, which reads
 * its releases from an XML file written to a fresh temporary folder. The constructor writes that
 * file, starts the server and builds the client on the same port, so each test instance has its
 * own server. Dispose closes the client before stopping the server. The tests cover the update
 * check and a refused subscription request.
 */
using System;
using System.IO;
using System.Net;
using System.ServiceModel;
using AppService;
using BrameVel.WinFormGui.AppServiceReference;
using Xunit;

namespace BrameVel.Tests
{
    /// <summary>
    /// The program's client of the vendor's web service against the stand-in of stubs/AppService.
    /// The service dialogs' tests point the client's ServiceUrl elsewhere, so these share their collection.
    /// </summary>
    [Collection("ProjectsFolder")]
    public class AppServiceTests : IDisposable
    {
        private readonly AppServiceStandIn standIn;
        private readonly AppServiceSoapClient client;

        public AppServiceTests()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "releases.xml"), "<releases>" +
                "<release productCode='BrameVel' version='2.1.0.0' timestamp='2024-03-01T00:00:00' downloadPage='http://127.0.0.1/dl' />" +
                "<release productCode='BrameVel' version='2.0.0.0' timestamp='2024-01-01T00:00:00' downloadPage='http://127.0.0.1/dl' /></releases>");
            int port = LocalSite.FreePort();
            standIn = new AppServiceStandIn(port, Path.Combine(dir, "releases.xml"), Path.Combine(dir, "AppService.log"));
            standIn.Start();
            // Points the client straight at the local server's port instead of any configured
            // address.
            client = new AppServiceSoapClient(new BasicHttpBinding(), new EndpointAddress("http://127.0.0.1:" + port + "/AppService.asmx"));
        }

        public void Dispose()
        {
            ((IDisposable)client).Dispose();
            standIn.Dispose();
        }

        [Fact]
        public void UpdateCheckReportsANewerReleaseOnlyWhenTheListHoldsOne()
        {
            // Asking from an older version should get the newer release back.
            ProductReleaseDownloadable newer = client.GetLatestUpdate("BrameVel", "1.5.0.0", new AnonymizedStatsItem(), null);
            // Asking from the latest version itself should get no offer, so an equal version does
            // not count as newer.
            ProductReleaseDownloadable latest = client.GetLatestUpdate("BrameVel", "2.1.0.0", new AnonymizedStatsItem(), null);

            Assert.True(newer.IsReleaseDownloadable);
            Assert.Equal("2.1.0.0", newer.ProductVersion);
            Assert.Equal(new DateTime(2024, 3, 1), newer.Timestamp);
            Assert.False(latest.IsReleaseDownloadable);
        }

        [Fact]
        public void ActivationCodeRequestIsRefused()
        {
            var request = new SubscriptionRequest { LicenseSerialNumber = "ANY-CODE", HWSignature = "hw", UILanguage = "en-US" };

            // The server is expected to answer any subscription request with a SOAP fault, which
            // the client raises as FaultException.
            Assert.Throws<FaultException>(() => client.GetSubscription(request));
        }
    }
}
