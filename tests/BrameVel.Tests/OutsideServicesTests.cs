using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using BingApi;
using BrameVel.BL.BWT;
using BrameVel.BL.GWT;
using BrameVel.BL.Mozscape;
using GoogleApi;
using MozApi;
using Xunit;

namespace BrameVel.Tests
{
    /// <summary>
    /// The program's clients of Google Search Console, Bing Webmaster Tools and Moz against the
    /// stand-ins of stubs/GoogleApi, stubs/BingApi and stubs/MozApi. The services' addresses are
    /// static: the tests share the projects-folder collection with the other sign-in test.
    /// </summary>
    [Collection("ProjectsFolder")]
    public class OutsideServicesTests
    {
        /// <summary>
        /// Assumes exc is a WebException carrying an HttpWebResponse; any other exception, or a
        /// failure with no response at all, throws here instead of returning a status.
        /// </summary>
        private static HttpStatusCode StatusOf(Exception exc)
        {
            return ((HttpWebResponse)((WebException)exc).Response).StatusCode;
        }

        /// <summary>
        /// Google's sign-in as the web view passes it: the authorization code of its redirect.
        /// </summary>
        internal static string SignIn(GwtOAuthRequestBuilder oauth)
        {
            var signIn = (HttpWebRequest)WebRequest.Create(oauth.GetAuthorizationRequestUri());
            // Redirects are not followed, so the response keeps the Location header that holds the
            // authorization code; following the redirect would lose it.
            signIn.AllowAutoRedirect = false;
            using (var response = signIn.GetResponse())
            {
                return oauth.GetAuthorizationCode(new Uri(response.Headers[HttpResponseHeader.Location]));
            }
        }

        [Fact]
        public void WrongMozKeyIsRefusedAndMarksTheCredentialsInvalid()
        {
            int port = LocalSite.FreePort();
            using (var moz = new MozApiStandIn(port, "member-1", "right-secret"))
            {
                moz.Start();
                UrlMetricsRequest.BaseUrl = "http://127.0.0.1:" + port + "/";
                var credentials = new MozCredentials();
                credentials.SetAccessID("member-1");
                credentials.SetSecretKey("wrong-secret");
                var validator = new MozCredentialValidator(MozCredentialsValidationResult.NotValidated);
                var done = new ManualResetEventSlim();
                Exception error = null;

                // Both callbacks set done, so the wait below returns whichever way validation
                // ends; error is filled only on the failure path.
                validator.SetCredentials(credentials).OnSuccess(r => done.Set()).OnError(e => { error = e; done.Set(); }).Execute();

                // Waits at most 20 seconds; false means neither callback ran.
                Assert.True(done.Wait(20000));
                Assert.Equal(HttpStatusCode.Unauthorized, StatusOf(error));
                // The validator started as NotValidated, so Invalid shows the 401 changed its
                // state and did not only report an error.
                Assert.Equal(MozCredentialsValidationResult.Invalid, validator.ValidationResult);
            }
        }

        [Fact]
        public void WrongBingKeyIsRefusedAndTheRightOneGetsTheSiteTraffic()
        {
            int port = LocalSite.FreePort();
            using (var bing = new BingApiStandIn(port, "right-key", "http://site.test/"))
            {
                bing.Start();
                BingWebmasterService.BaseUrl = "http://127.0.0.1:" + port + "/";
                // Site matches the address the local server was created with, and the window runs
                // from one month ago to today.
                var criteria = new SearchTrafficCriteria { Site = "http://site.test/", StartDate = DateTime.Today.AddMonths(-1), EndDate = DateTime.Today };

                // The wrong key is tried on GetVerifiedSites and the right key on GetPageStats, on
                // separate service instances.
                var refused = Assert.Throws<WebException>(() => new BingWebmasterService("wrong-key").GetVerifiedSites());
                Dictionary<string, PageTrafficInfo> stats = new BingWebmasterService("right-key").GetPageStats(criteria);

                Assert.Equal(HttpStatusCode.Unauthorized, StatusOf(refused));
                PageTrafficInfo home = stats["http://site.test/"];
                Assert.True(home.Impressions > 0);
                // CTR must equal Clicks / Impressions exactly; the Impressions > 0 check above
                // keeps the divisor non-zero.
                Assert.Equal(home.Clicks / home.Impressions, home.CTR);
            }
        }

        [Fact]
        public void SearchAnalyticsQueryForTwoUrlsFillsTheirRows()
        {
            int port = LocalSite.FreePort();
            using (var google = new GoogleApiStandIn(port, "http://site.test/"))
            {
                google.Start();
                WebmasterToolsService.BaseUrl = "http://127.0.0.1:" + port + "/";
                var oauth = new GwtOAuthRequestBuilder();
                // The authorization code from SignIn is exchanged by RequestToken for the access
                // token at the local server.
                GwtOAuthToken token = oauth.RequestToken(SignIn(oauth));
                var wts = new WebmasterToolsService();
                wts.SetAuthenticationToken(token.AccessToken);
                // Single() requires exactly one listed site; the range covers 28 days counting
                // today, from today minus 27 to today.
                var criteria = new SearchAnalyticsCriteria { SiteUrl = wts.GetSites().Single().SiteUrl, StartDate = DateTime.Today.AddDays(-27), EndDate = DateTime.Today };
                foreach (string page in new[] { "http://site.test/a.html", "http://site.test/b.html" })
                {
                    // One equals-filter on the page dimension per URL; the assertions expect one
                    // row per page, in this order.
                    criteria.Filters.Add(new SearchAnalyticsCriteria.Filter { Dimension = SearchAnalyticsCriteria.EnumDimension.Page, Operator = SearchAnalyticsCriteria.EnumOperator.equals, Expression = page });
                }

                List<SearchAnalyticsRow> rows = wts.GetSearchAnalyticsData(criteria);

                Assert.Equal(new[] { "http://site.test/a.html", "http://site.test/b.html" }, rows.Select(r => r.Keys[0]));
                // The lower bound 28 equals the number of days in the date range above.
                Assert.All(rows, r => Assert.True(r.Impressions >= 28 && r.Position >= 1));
                // Replacing the token on the same instance shows later calls send the new token,
                // and a bad one is refused with 401.
                wts.SetAuthenticationToken("not-a-token");
                Assert.Equal(HttpStatusCode.Unauthorized, StatusOf(Assert.Throws<WebException>(() => wts.GetSites())));
            }
        }
    }
}
