/*
 * Wraps every call to the application's SOAP web service in a retry loop over the endpoint list
 * built by the static constructor, making attempt i use endpoint i. The calls covered are update
 * checks, subscription requests and checks, crash reports, messages and telemetry. Each public
 * operation builds its request first, then on each attempt asks GetApi for a new client whose
 * binding, proxy and TLS settings come from the application's proxy settings. The current thread's
 * UI culture is switched to en-US for the duration of each call and restored in a finally block.
 * Most operations rethrow only a CommunicationException from the last attempt, while the tracking
 * call swallows every failure.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
using BrameVel.BL.ConfigObjects;
using BrameVel.Spider.Exceptions;
using BrameVel.WinFormGui.AppServiceReference;
using BrameVel.WinFormGui.EditionMediators;
using BrameVel.WinFormGui.ObjectModel;

namespace BrameVel.WinFormGui.Helpers
{
	public class AppServiceHelper
	{
		/// <summary>
		/// Takes the version from the entry assembly and reports the product code "BrameVel", or
		/// "BrameVel.Mac" when the platform is Unix, MacOSX or the raw platform value 128.
		/// </summary>
		internal static AppServiceHelper.InstalledProductInfo GetInstalledProductInfo()
		{
			Version version = Assembly.GetEntryAssembly().GetName().Version;
			AppServiceHelper.InstalledProductInfo installedProductInfo = new AppServiceHelper.InstalledProductInfo();
			installedProductInfo.Code = "BrameVel";
			installedProductInfo.Version = version;
			PlatformID platform = Environment.OSVersion.Platform;
			// The integer comparison matches a platform value that has no named member in the
			// PlatformID enumeration being tested.
			if (platform == PlatformID.Unix || platform == PlatformID.MacOSX || (int)platform == 128)
			{
				installedProductInfo.Code = "BrameVel.Mac";
			}
			return installedProductInfo;
		}

		/// <summary>
		/// Best effort: all exceptions are caught on every attempt, so the method returns silently
		/// even when no endpoint accepted the call.
		/// </summary>
		public void TrackProTrialActivationCodeUse()
		{
			AppServiceHelper.InstalledProductInfo installedProductInfo = AppServiceHelper.GetInstalledProductInfo();
			AnonymizedStatsItem anonymizedStatsItem = AppServiceHelper.GetAnonymizedStatsItem();
			string realInstalledVersion = installedProductInfo.Version.ToString();
			// The loop runs once per endpoint, because maxAttempts equals the number of URLs, and
			// the break ends it at the first attempt that succeeds.
			for (int i = 1; i <= AppServiceHelper.maxAttempts; i++)
			{
				AppServiceSoapClient api = AppServiceHelper.GetApi(i);
				CultureInfo prevUiCulture = CultureInfo.CurrentUICulture;
				try
				{
					// The previous culture was captured before this switch, and the finally block
					// restores it whether the call succeeds or throws, so the caller's thread
					// keeps its own culture.
					Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("en-US");
					api.TrackProTrialActivationCodeUse(realInstalledVersion, anonymizedStatsItem);
					break;
				}
				catch (CommunicationException)
				{
				}
				catch (TimeoutException)
				{
				}
				catch (Exception)
				{
				}
				finally
				{
					Thread.CurrentThread.CurrentUICulture = prevUiCulture;
				}
			}
		}

		/// <summary>
		/// Never throws for service failures. The exception from the last failed attempt is
		/// returned through occurredException, and the result always says whether a newer release
		/// can be downloaded.
		/// </summary>
		public ProductReleaseDownloadable CheckForUpdates(out Exception occurredException)
		{
			occurredException = null;
			AppServiceHelper.InstalledProductInfo installedProductInfo = AppServiceHelper.GetInstalledProductInfo();
			Version version = installedProductInfo.Version;
			string code = installedProductInfo.Code;
			string ver = installedProductInfo.Version.ToString();
			AnonymizedStatsItem anonymizedStatsItem = AppServiceHelper.GetAnonymizedStatsItem();
			ProductReleaseDownloadable productReleaseDownloadable = null;
			for (int i = 1; i <= AppServiceHelper.maxAttempts; i++)
			{
				AppServiceSoapClient api = AppServiceHelper.GetApi(i);
				CultureInfo prevUiCulture = CultureInfo.CurrentUICulture;
				try
				{
					Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("en-US");
					productReleaseDownloadable = api.GetLatestUpdate(code, ver, anonymizedStatsItem, TheApp.Instance.AppState.Subscription);
					break;
				}
				catch (ProtocolException ex)
				{
					// Only the last attempt records its error, so an earlier failure that a later
					// attempt recovers from leaves occurredException null.
					if (i == AppServiceHelper.maxAttempts)
					{
						// When a ProtocolException wraps a WebException, the inner WebException is
						// reported instead, because it carries the HTTP-level cause.
						Exception innerException = ex.InnerException;
						occurredException = ex;
						WebException ex2 = innerException as WebException;
						if (ex2 != null)
						{
							occurredException = ex2;
						}
					}
				}
				catch (CommunicationException ex3)
				{
					if (i == AppServiceHelper.maxAttempts)
					{
						occurredException = ex3;
					}
				}
				catch (TimeoutException ex4)
				{
					if (i == AppServiceHelper.maxAttempts)
					{
						occurredException = ex4;
					}
				}
				catch (Exception ex5)
				{
					if (i == AppServiceHelper.maxAttempts)
					{
						occurredException = ex5;
					}
				}
				finally
				{
					Thread.CurrentThread.CurrentUICulture = prevUiCulture;
				}
			}
			// Null here means every attempt failed. The caller then gets a placeholder marked not
			// downloadable and stamped with today's date, with the time part cleared.
			if (productReleaseDownloadable == null)
			{
				return new ProductReleaseDownloadable
				{
					IsReleaseDownloadable = false,
					Timestamp = DateTime.Now.Date
				};
			}
			if (new Version(productReleaseDownloadable.ProductVersion) <= version)
			{
				productReleaseDownloadable.IsReleaseDownloadable = false;
			}
			return productReleaseDownloadable;
		}

		/// <summary>
		/// Collects the machine and environment details sent with update checks and tracking calls.
		/// </summary>
		private static AnonymizedStatsItem GetAnonymizedStatsItem()
		{
			AnonymizedStatsItem anonymizedStatsItem = new AnonymizedStatsItem();
			// The volume serial and the total size of the root path "/" stay 0 when either lookup
			// throws, so a failed probe never stops the stats item from being built.
			uint systemVolumeSerial = 0U;
			long systemVolumeTotalSize = 0L;
			string rootPathName = "/";
			try
			{
				systemVolumeSerial = HWHelper.GetVolumeSerial(rootPathName);
			}
			catch
			{
			}
			try
			{
				DriveInfo driveInfo = new DriveInfo(rootPathName);
				systemVolumeTotalSize = driveInfo.TotalSize;
			}
			catch
			{
			}
			IEditionMediator editionMediator = IocContainer.GetEditionMediator();
			anonymizedStatsItem.HWSignature = HWHelper.GetHWSignature();
			anonymizedStatsItem.OSDescription = OSInfo.OSDescription;
			anonymizedStatsItem.OSPlatform = OSInfo.OSPlatform;
			anonymizedStatsItem.OSVersion = OSInfo.OSVersion;
			anonymizedStatsItem.OSServicePack = OSInfo.OSServicePack;
			anonymizedStatsItem.OSLanguage = CultureInfo.InstalledUICulture.Name;
			anonymizedStatsItem.ClrVersion = Environment.Version.ToString();
			anonymizedStatsItem.IEVersion = HWHelper.GetInstalledIEVersion();
			anonymizedStatsItem.ProcessorCount = Environment.ProcessorCount;
			anonymizedStatsItem.Is64BitOperatingSystem = HWHelper.Is64BitOperatingSystem();
			anonymizedStatsItem.Is64BitProcess = HWHelper.Is64BitProcess();
			anonymizedStatsItem.UsrNation = RegionInfo.CurrentRegion.TwoLetterISORegionName;
			anonymizedStatsItem.UsrLanguage = CultureInfo.CurrentCulture.Name;
			anonymizedStatsItem.AppUILanguage = CultureInfo.CurrentUICulture.Name;
			anonymizedStatsItem.DotNetFileVersion = HWHelper.GetDotNetFileVersion();
			anonymizedStatsItem.TargetFrameworkName = HWHelper.GetTargetFrameworkName();
			anonymizedStatsItem.SystemVolumeSerial = systemVolumeSerial;
			anonymizedStatsItem.SystemVolumeTotalSize = systemVolumeTotalSize;
			anonymizedStatsItem.MachineName = Environment.MachineName;
			anonymizedStatsItem.Edition = editionMediator.EditionEnum;
			anonymizedStatsItem.Binaries = HWHelper.GetBinaries();
			return anonymizedStatsItem;
		}

		/// <summary>
		/// Builds the activation request, including this machine's hardware signature, and returns
		/// the service's trial subscription.
		/// </summary>
		public ProTrialSubscription GetProTrialSubscription(string name, string surname, string email, Edition edition, string uiLanguage, bool mailingListSubscription)
		{
			ActivationCodeRequest acr = new ActivationCodeRequest
			{
				Name = name,
				Surname = surname,
				Email = email,
				Edition = edition,
				HWSignature = HWHelper.GetHWSignature(),
				UILanguage = uiLanguage,
				MailingListSubscription = mailingListSubscription
			};
			// Only a CommunicationException is retried. It is rethrown from the last attempt, and
			// any other exception type leaves the method on the first attempt.
			for (int i = 1; i <= AppServiceHelper.maxAttempts; i++)
			{
				AppServiceSoapClient api = AppServiceHelper.GetApi(i);
				CultureInfo prevUiCulture = CultureInfo.CurrentUICulture;
				try
				{
					Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("en-US");
					return api.GetProTrialSubscription(acr);
				}
				catch (CommunicationException)
				{
					if (i == AppServiceHelper.maxAttempts)
					{
						throw;
					}
				}
				finally
				{
					Thread.CurrentThread.CurrentUICulture = prevUiCulture;
				}
			}
			// Reached only when maxAttempts is zero, because every attempt otherwise returns,
			// throws or retries.
			return null;
		}

		public ProPaidSubscription GetSubscription(string licenseSerialNumber, string hwSignature, string uiLanguage)
		{
			SubscriptionRequest sr = new SubscriptionRequest
			{
				LicenseSerialNumber = licenseSerialNumber,
				HWSignature = hwSignature,
				UILanguage = uiLanguage
			};
			for (int i = 1; i <= AppServiceHelper.maxAttempts; i++)
			{
				AppServiceSoapClient api = AppServiceHelper.GetApi(i);
				CultureInfo prevUiCulture = CultureInfo.CurrentUICulture;
				try
				{
					Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("en-US");
					return api.GetSubscription(sr);
				}
				catch (CommunicationException)
				{
					if (i == AppServiceHelper.maxAttempts)
					{
						throw;
					}
				}
				finally
				{
					Thread.CurrentThread.CurrentUICulture = prevUiCulture;
				}
			}
			return null;
		}

		public SubscriptionCheckResult CheckSubscription(ProPaidSubscription subscription)
		{
			SubscriptionCheckRequest scr = new SubscriptionCheckRequest
			{
				HWSignature = HWHelper.GetHWSignature(),
				Subscription = subscription
			};
			for (int i = 1; i <= AppServiceHelper.maxAttempts; i++)
			{
				AppServiceSoapClient api = AppServiceHelper.GetApi(i);
				CultureInfo prevUiCulture = CultureInfo.CurrentUICulture;
				try
				{
					Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("en-US");
					return api.CheckSubscription(scr);
				}
				catch (CommunicationException)
				{
					if (i == AppServiceHelper.maxAttempts)
					{
						throw;
					}
				}
				finally
				{
					Thread.CurrentThread.CurrentUICulture = prevUiCulture;
				}
			}
			return null;
		}

		/// <summary>
		/// Reports an exception to the crash service together with the product code, version,
		/// hardware signature and current working set, using the same retry-then-rethrow rule as
		/// the subscription calls.
		/// </summary>
		public void SubmitExceptionToCrashServer(Exception ex, string eMail, string description)
		{
			AppServiceHelper.InstalledProductInfo installedProductInfo = AppServiceHelper.GetInstalledProductInfo();
			string text = ex.GetType().ToString();
			string message = ex.Message;
			string stackTrace = ex.StackTrace;
			string details = null;
			string text2 = ex.ToString();
			ControlledException ex2 = ex as ControlledException;
			// For a ControlledException that wraps another exception, the inner exception's type,
			// message and stack trace are reported, with the wrapper's details. FullExString still
			// holds the outer exception's full text.
			if (ex2 != null && ex2.InnerException != null)
			{
				text = ex2.InnerException.GetType().ToString();
				message = ex2.InnerException.Message;
				stackTrace = ex2.InnerException.StackTrace;
				details = ex2.GetDetails();
			}
			// Controlled is true for any ControlledException, including one without an inner
			// exception, whose own type, message and trace are then sent.
			bool controlled = ex2 != null;
			CrashInfo ci = new CrashInfo
			{
				ProductCode = installedProductInfo.Code,
				ProductVersion = installedProductInfo.Version.ToString(),
				HWSignature = HWHelper.GetHWSignature(),
				ExceptionType = text,
				ExceptionMessage = message,
				StackTrace = stackTrace,
				Controlled = controlled,
				FullExString = text2,
				WorkingSet = Environment.WorkingSet,
				EMail = eMail,
				Description = description,
				Details = details
			};
			for (int i = 1; i <= AppServiceHelper.maxAttempts; i++)
			{
				AppServiceSoapClient api = AppServiceHelper.GetApi(i);
				CultureInfo prevUiCulture = CultureInfo.CurrentUICulture;
				try
				{
					Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("en-US");
					api.SubmitCrashInfo(ci);
					break;
				}
				catch (CommunicationException)
				{
					if (i == AppServiceHelper.maxAttempts)
					{
						throw;
					}
				}
				finally
				{
					Thread.CurrentThread.CurrentUICulture = prevUiCulture;
				}
			}
		}

		/// <summary>
		/// Sends a free-text message tagged with this machine's hardware signature. Any error from
		/// the last attempt is rethrown.
		/// </summary>
		internal void SendMessage(string message, string replyTo)
		{
			string hwsignature = HWHelper.GetHWSignature();
			for (int i = 1; i <= AppServiceHelper.maxAttempts; i++)
			{
				AppServiceSoapClient api = AppServiceHelper.GetApi(i);
				CultureInfo prevUiCulture = CultureInfo.CurrentUICulture;
				try
				{
					Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("en-US");
					api.SendMessage(hwsignature, message, replyTo);
					break;
				}
				catch (CommunicationException)
				{
					if (i == AppServiceHelper.maxAttempts)
					{
						throw;
					}
				}
				finally
				{
					Thread.CurrentThread.CurrentUICulture = prevUiCulture;
				}
			}
		}

		/// <summary>
		/// Runs once before any member of the class is used. It fixes the endpoint list and makes
		/// the attempt count equal its length, here 2.
		/// </summary>
		static AppServiceHelper()
		{
			AppServiceHelper.wsUrls = new string[]
			{
				"https://product.example/AppService.asmx",
				"https://product.example/AppService.asmx"
			};
			AppServiceHelper.maxAttempts = AppServiceHelper.wsUrls.Length;
		}

		/// <summary>
		/// Builds a new client for the 1-based attempt number, which indexes wsUrls[attempt - 1],
		/// so attempt 1 uses the first URL.
		/// </summary>
		private static AppServiceSoapClient GetApi(int attempt)
		{
			string text = AppServiceHelper.wsUrls[attempt - 1];
			BasicHttpBinding basicHttpBinding = new BasicHttpBinding();
			// 524288 bytes (512 KiB) caps both the buffer and the largest message received, so a
			// larger response fails the call.
			int num = 524288;
			basicHttpBinding.MaxBufferSize = num;
			basicHttpBinding.MaxReceivedMessageSize = (long)num;
			// Each of the four timeouts is 15 seconds, so a single attempt against an unresponsive
			// endpoint is bounded before the loop moves to the next URL.
			basicHttpBinding.CloseTimeout = new TimeSpan(0, 0, 15);
			basicHttpBinding.OpenTimeout = new TimeSpan(0, 0, 15);
			basicHttpBinding.ReceiveTimeout = new TimeSpan(0, 0, 15);
			basicHttpBinding.SendTimeout = new TimeSpan(0, 0, 15);
			basicHttpBinding.AllowCookies = false;
			basicHttpBinding.BypassProxyOnLocal = false;
			basicHttpBinding.HostNameComparisonMode = HostNameComparisonMode.StrongWildcard;
			basicHttpBinding.MaxBufferPoolSize = 524288L;
			basicHttpBinding.MessageEncoding = WSMessageEncoding.Text;
			basicHttpBinding.TransferMode = TransferMode.Buffered;
			// SetProxy runs first. The security mode it may set is then overwritten by the
			// assignments below, so the final mode depends on the URL scheme and the proxy usage
			// together.
			ProxySettings proxySettings = TheApp.Instance.AppState.ProxySettings;
			AppServiceHelper.SetProxy(basicHttpBinding, proxySettings);
			basicHttpBinding.Security.Mode = BasicHttpSecurityMode.None;
			// HTTPS endpoints use transport security. With the manual-proxy branch below, the
			// final modes are Transport for https, TransportCredentialOnly for http with a manual
			// proxy, and None for http otherwise.
			if (text.StartsWith("https://", StringComparison.InvariantCultureIgnoreCase))
			{
				basicHttpBinding.Security.Mode = BasicHttpSecurityMode.Transport;
				// Removing the handler before adding it keeps exactly one copy on the process-wide
				// ServicePointManager callback, however many clients are created.
				ServicePointManager.ServerCertificateValidationCallback = (RemoteCertificateValidationCallback)Delegate.Remove(ServicePointManager.ServerCertificateValidationCallback, new RemoteCertificateValidationCallback(AppServiceHelper.ValidateRemoteCertificate));
				ServicePointManager.ServerCertificateValidationCallback = (RemoteCertificateValidationCallback)Delegate.Combine(ServicePointManager.ServerCertificateValidationCallback, new RemoteCertificateValidationCallback(AppServiceHelper.ValidateRemoteCertificate));
			}
			basicHttpBinding.Security.Transport.ClientCredentialType = HttpClientCredentialType.None;
			basicHttpBinding.Security.Transport.ProxyCredentialType = HttpProxyCredentialType.None;
			basicHttpBinding.Security.Message.ClientCredentialType = BasicHttpMessageCredentialType.UserName;
			EndpointAddress remoteAddress = new EndpointAddress(text);
			AppServiceSoapClient appServiceSoapClient = new AppServiceSoapClient(basicHttpBinding, remoteAddress);
			// With a manual proxy, the proxy credential type becomes Basic and the user's
			// credentials are copied onto the client in the user-name, Windows and digest forms.
			if (proxySettings.ProxyUsage == ProxySettings.EnumProxyUsage.Manual)
			{
				basicHttpBinding.UseDefaultWebProxy = false;
				if (text.StartsWith("http://", StringComparison.InvariantCultureIgnoreCase))
				{
					basicHttpBinding.Security.Mode = BasicHttpSecurityMode.TransportCredentialOnly;
				}
				basicHttpBinding.Security.Transport.ClientCredentialType = HttpClientCredentialType.None;
				basicHttpBinding.Security.Transport.ProxyCredentialType = HttpProxyCredentialType.Basic;
				// Credentials are set only when a user name is configured. An empty user name
				// leaves the client without proxy credentials.
				if (!string.IsNullOrEmpty(proxySettings.UserName) && appServiceSoapClient.ClientCredentials != null)
				{
					string userName = proxySettings.UserName;
					if (!string.IsNullOrEmpty(proxySettings.DomainName))
					{
						userName = proxySettings.DomainName + "\\" + proxySettings.UserName;
					}
					appServiceSoapClient.ClientCredentials.UserName.UserName = userName;
					appServiceSoapClient.ClientCredentials.UserName.Password = proxySettings.Password;
					appServiceSoapClient.ClientCredentials.Windows.ClientCredential.Domain = proxySettings.DomainName;
					appServiceSoapClient.ClientCredentials.Windows.ClientCredential.UserName = proxySettings.UserName;
					appServiceSoapClient.ClientCredentials.Windows.ClientCredential.Password = proxySettings.Password;
					appServiceSoapClient.ClientCredentials.HttpDigest.ClientCredential.Domain = proxySettings.DomainName;
					appServiceSoapClient.ClientCredentials.HttpDigest.ClientCredential.UserName = proxySettings.UserName;
					appServiceSoapClient.ClientCredentials.HttpDigest.ClientCredential.Password = proxySettings.Password;
				}
			}
			return appServiceSoapClient;
		}

		/// <summary>
		/// Applies the configured proxy usage to the binding. IESettings, Manual and NoProxy are
		/// handled, and any other value throws NotImplementedException.
		/// </summary>
		private static void SetProxy(BasicHttpBinding binding, ProxySettings proxySettings)
		{
			// Only IESettings uses the default web proxy. Manual and NoProxy both end with it
			// disabled.
			binding.UseDefaultWebProxy = (proxySettings.ProxyUsage == ProxySettings.EnumProxyUsage.IESettings);
			ProxySettings.EnumProxyUsage proxyUsage = proxySettings.ProxyUsage;
			if (proxyUsage != ProxySettings.EnumProxyUsage.IESettings)
			{
				if (proxyUsage != ProxySettings.EnumProxyUsage.Manual)
				{
					if (proxyUsage != ProxySettings.EnumProxyUsage.NoProxy)
					{
						// Reached only for a ProxyUsage value outside the three handled ones.
						throw new NotImplementedException();
					}
				}
				else
				{
					binding.Security.Mode = BasicHttpSecurityMode.TransportCredentialOnly;
					binding.Security.Transport.ProxyCredentialType = HttpProxyCredentialType.Basic;
					binding.UseDefaultWebProxy = false;
					if (!string.IsNullOrEmpty(proxySettings.ProxyAddress))
					{
						binding.ProxyAddress = new Uri(proxySettings.ProxyAddress);
					}
				}
			}
			else
			{
				// This changes the process-wide WebRequest.DefaultWebProxy to the system proxy
				// with the current user's network credentials, which affects any other WebRequest
				// in the process.
				WebRequest.DefaultWebProxy = WebRequest.GetSystemWebProxy();
				WebRequest.DefaultWebProxy.Credentials = CredentialCache.DefaultNetworkCredentials;
			}
		}

		/// <summary>
		/// Accepts a server certificate only when the platform reported no SSL policy errors of any
		/// kind.
		/// </summary>
		private static bool ValidateRemoteCertificate(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, SslPolicyErrors sslPolicyErrors)
		{
			return sslPolicyErrors == SslPolicyErrors.None;
		}

		/// <summary>
		/// Sends one telemetry hit, retrying on the next endpoint after a CommunicationException
		/// and rethrowing from the last attempt. The telemetry worker ends when this throws.
		/// </summary>
		public void SendAppTelemetryInfo(AppTelemetryInfo appTelemetryInfo)
		{
			for (int i = 1; i <= AppServiceHelper.maxAttempts; i++)
			{
				AppServiceSoapClient api = AppServiceHelper.GetApi(i);
				CultureInfo prevUiCulture = CultureInfo.CurrentUICulture;
				try
				{
					Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("en-US");
					api.SendAppTelemetry(appTelemetryInfo);
					break;
				}
				catch (CommunicationException)
				{
					if (i == AppServiceHelper.maxAttempts)
					{
						throw;
					}
				}
				finally
				{
					Thread.CurrentThread.CurrentUICulture = prevUiCulture;
				}
			}
		}

		/// <summary>
		/// Equals wsUrls.Length and is set only by the static constructor. Every retry loop runs
		/// from 1 to this value inclusive.
		/// </summary>
		private static readonly int maxAttempts;

		/// <summary>
		/// Endpoint list, indexed by attempt number minus one.
		/// </summary>
		private static readonly string[] wsUrls;

		/// <summary>
		/// Product code and entry-assembly version, shared with the telemetry helper.
		/// </summary>
		internal class InstalledProductInfo
		{
			public string Code { get; set; }

			public Version Version { get; set; }
		}
	}
}
