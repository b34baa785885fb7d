/*
 * Turns application events into telemetry hits and sends them to the application service without
 * blocking the event source. Each hit carries identity data captured at construction, plus
 * language and edition values that event handlers keep current. Hits are queued under lockTicket,
 * and a single foreground worker thread drains the queue one hit at a time through
 * AppServiceHelper. The worker clears its started flag when the queue is empty, so the next hit
 * starts a fresh worker. When anonymous telemetry is switched off, hits are built but dropped.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using BrameVel.Spider;
using BrameVel.WinFormGui.AppServiceReference;
using BrameVel.WinFormGui.EditionMediators;
using BrameVel.WinFormGui.ObjectModel;

namespace BrameVel.WinFormGui.Helpers
{
	public class AppTelemetryHelper
	{
		/// <summary>
		/// Captures the screen and viewport sizes, the product version and the hardware signature
		/// once, then subscribes to the application's event, language and edition notifications.
		/// </summary>
		public AppTelemetryHelper(string accessID, ICommonUIHelper uiHelper)
		{
			screenResolution = uiHelper.GetScreenResolution();
			viewportSize = uiHelper.CalculateViewportSize();
			this.accessID = accessID;
			// Instance_LanguageChanged is called once directly so that userLanguage is set before
			// the first hit, rather than waiting for a language change.
			AppServiceHelper.InstalledProductInfo installedProductInfo = AppServiceHelper.GetInstalledProductInfo();
			productCode = installedProductInfo.Code;
			installedRelease = installedProductInfo.Version.ToString();
			hwSignature = HWHelper.GetHWSignature();
			TheApp instance = TheApp.Instance;
			instance.AppEvent += Instance_AppEvent;
			instance.LanguageChanged += Instance_LanguageChanged;
			instance.EditionChanged += Instance_EditionChanged;
			Instance_LanguageChanged(this, EventArgs.Empty);
			IEditionMediator editionMediator = IocContainer.GetEditionMediator();
			edition = editionMediator.EditionEnum.ToString();
		}

		/// <summary>
		/// Uses the mediator carried by the event, or falls back to the container's current
		/// mediator when the event or its item is null.
		/// </summary>
		private void Instance_EditionChanged(object sender, ItemEventArgs<IEditionMediator> e)
		{
			IEditionMediator editionMediator = e != null && e.Item != null ? e.Item : IocContainer.GetEditionMediator();
			edition = editionMediator.EditionEnum.ToString();
		}

		private void Instance_LanguageChanged(object sender, EventArgs e)
		{
			userLanguage = CultureInfo.CurrentUICulture.Name;
		}

		private void StartCollectingTelemetryData()
		{
			// Hits are only queued while anonymous telemetry is enabled, and no worker starts
			// while it is disabled.
			if (!TheApp.Instance.AppState.AnonymousTelemetryData)
			{
				return;
			}
			object obj = this.lockTicket;
			bool lockTaken = false;
			try
			{
				Monitor.Enter(obj, ref lockTaken);
				// Returns while a worker is running, because that worker will pick up the hit just
				// queued before it checks for an empty queue.
				if (this.workerThreadStarted)
				{
					return;
				}
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(obj);
				}
			}
			// The new thread is a foreground thread, so the process does not exit until the worker
			// has drained the queue or failed.
			new Thread(delegate ()
			{
				this.Worker();
			})
			{
				IsBackground = false
			}.Start();
		}

		/// <summary>
		/// Builds a hit from the event, attaching only the payload that matches its HitType. Other
		/// hit types get no payload.
		/// </summary>
		private void Instance_AppEvent(object sender, AppEventArgs args)
		{
			AppTelemetryInfo appTelemetryInfo = new AppTelemetryInfo
			{
				AccessID = this.accessID,
				ApplicationVersion = this.installedRelease,
				ApplicationId = this.edition,
				HWSignature = this.hwSignature,
				UILanguage = this.userLanguage,
				HitType = args.HitType
			};
			switch (args.HitType)
			{
				case HitType.ScreenView:
					appTelemetryInfo.ScreenView = new ScreenViewPayload
					{
						ScreenName = args.ScreenName
					};
					break;
				// The document path is given a leading slash, so "settings" becomes "/settings".
				case HitType.PageView:
					appTelemetryInfo.PageView = new PageViewPayload
					{
						DocumentPath = "/" + args.DocumentPath
					};
					break;
				case HitType.Event:
					appTelemetryInfo.Event = new EventPayload
					{
						Action = args.Action,
						Category = args.Category,
						Label = args.EventLabel
					};
					break;
				case HitType.Exception:
					appTelemetryInfo.Exception = new ExceptionPayload
					{
						Description = args.ExceptionDescription,
						IsFatal = args.IsExceptionFatal
					};
					break;
			}
			// Screen and viewport sizes are copied only when they are not blank, so blank values
			// leave the ClientInfo fields at their defaults.
			appTelemetryInfo.ClientInfo = new ClientInfo();
			if (!string.IsNullOrWhiteSpace(screenResolution))
			{
				appTelemetryInfo.ClientInfo.ScreenResolution = screenResolution;
			}
			if (!string.IsNullOrWhiteSpace(viewportSize))
			{
				appTelemetryInfo.ClientInfo.ViewportSize = viewportSize;
			}
			// The setting is checked at the time of each hit, so hits raised while telemetry is
			// off are discarded and not sent later.
			if (!TheApp.Instance.AppState.AnonymousTelemetryData)
			{
				return;
			}
			object obj = this.lockTicket;
			bool lockTaken = false;
			try
			{
				Monitor.Enter(obj, ref lockTaken);
				this.appTelemetryInfos.Enqueue(appTelemetryInfo);
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(obj);
				}
			}
			// Called after the lock is released, because StartCollectingTelemetryData takes the
			// same lock itself.
			this.StartCollectingTelemetryData();
		}

		/// <summary>
		/// Drains the queue, sending one hit per loop. It stops when the queue is empty after a
		/// send, or when a send throws.
		/// </summary>
		private void Worker()
		{
			object obj = this.lockTicket;
			lock (obj)
			{
				this.workerThreadStarted = true;
			}
			try
			{
				for (; ; )
				{
					AppTelemetryInfo appTelemetryInfo = null;
					object obj2 = this.lockTicket;
					// Only the dequeue happens under the lock. The network call below runs outside
					// it, so new hits can be queued while a send is in progress.
					lock (obj2)
					{
						if (this.appTelemetryInfos.Count > 0)
						{
							appTelemetryInfo = this.appTelemetryInfos.Dequeue();
						}
					}
					if (appTelemetryInfo != null)
					{
						this.appService.SendAppTelemetryInfo(appTelemetryInfo);
					}
					object obj3 = this.lockTicket;
					lock (obj3)
					{
						// The emptiness check and the clearing of the flag share one lock with the
						// enqueue path. A hit queued after this point therefore sees the flag
						// cleared and starts a new worker.
						if (this.appTelemetryInfos.Count == 0)
						{
							this.workerThreadStarted = false;
							break;
						}
					}
				}
			}
			catch
			{
			}
			finally
			{
				// Also clears the flag when a send throws. The hits still queued stay there until
				// the next event starts another worker.
				this.workerThreadStarted = false;
			}
		}


		/// <summary>
		/// Static, so every instance shares it and the most recent constructor's value wins.
		/// </summary>
		private static string screenResolution;

		private string viewportSize;

		/// <summary>
		/// Guarded by lockTicket. It is true while a worker thread is draining the queue.
		/// </summary>
		private bool workerThreadStarted;

		private readonly AppServiceHelper appService = new AppServiceHelper();

		/// <summary>
		/// Pending hits in arrival order, read and written only under lockTicket.
		/// </summary>
		private readonly Queue<AppTelemetryInfo> appTelemetryInfos = new Queue<AppTelemetryInfo>();

		private readonly string installedRelease;

		private string edition;

		private readonly string productCode;

		private readonly string hwSignature;

		private string userLanguage;

		private string accessID;

		/// <summary>
		/// The single lock for the queue and the worker flag.
		/// </summary>
		private readonly object lockTicket = new object();
	}
}
