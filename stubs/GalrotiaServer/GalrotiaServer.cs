// Stand-in for the Galrotia Mobile server: the web host serving its SOAP services on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Threading;
using FieldSheet.Droid.GalrotiaMobilePushNotificationsRegistrationService;
using FieldSheet.Droid.GalrotiaMobileWorkOrderService;
using FieldSheet.Droid.IxroliaIdentityService;
using Ixrolia.Xamarin.Android.GalrotiaMobileInfoService;

namespace GalrotiaMobileServer
{
	/// <summary>
	/// Serves WorkOrderService.svc and InfoService.svc on http://127.0.0.1:port/ from a Store; from
	/// version 2018.3 on also IxroliaIdentityService.svc, PushService.svc and the OpenID Connect
	/// provider the app signs in with (its access tokens are accepted on WorkOrderService calls).
	/// Usable in-process: new GalrotiaServer(Store.Load(file)).Start(port) ... Stop().
	/// </summary>
	public class GalrotiaServer
	{
		/// <summary>
		/// The newest server version the app knows.
		/// </summary>
		public const string DefaultVersion = "2020.4";
		public const float SignInMinimumVersion = 2018.3f;
		public static readonly DateTime DefaultBuildDate = new DateTime(2020, 11, 16);

		readonly Dictionary<string, SoapDispatcher> _services = new Dictionary<string, SoapDispatcher>(StringComparer.OrdinalIgnoreCase);
		HttpListener _listener;

		public Store Store { get; }

		/// <summary>
		/// The operations of WorkOrderService.svc (its BearerTokenUser is where sign-in tokens are checked).
		/// </summary>
		public WorkOrderServiceHandler WorkOrderService { get; }

		public OpenIdProvider Identity { get; }
		public IxroliaIdentityServiceHandler IdentityService { get; }
		public PushServiceHandler PushService { get; }

		/// <summary>
		/// Version and build date reported by the info service.
		/// </summary>
		public string Version { get; set; } = DefaultVersion;
		public DateTime BuildDate { get; set; } = DefaultBuildDate;

		public GalrotiaServer(Store store)
		{
			Store = store;
			WorkOrderService = new WorkOrderServiceHandler(store);
			_services["/WorkOrderService.svc"] = new SoapDispatcher(typeof(WorkOrderService), WorkOrderService, store);
			_services["/InfoService.svc"] = new SoapDispatcher(typeof(InfoService), new InfoServiceHandler(this), store);
			Identity = new OpenIdProvider(store);
			IdentityService = new IxroliaIdentityServiceHandler(Identity);
			PushService = new PushServiceHandler(Identity);
			WorkOrderService.BearerTokenUser = Identity.AccessTokenUser;
			_services["/IxroliaIdentityService.svc"] = new SoapDispatcher(typeof(IxroliaIdentityService), IdentityService, store);
			_services["/PushService.svc"] = new SoapDispatcher(typeof(PushService), PushService, store);
		}

		bool ServesSignIn
		{
			get { return float.Parse(Version, CultureInfo.InvariantCulture) >= SignInMinimumVersion; }
		}

		static bool IsSignInService(string path)
		{
			return OpenIdProvider.Serves(path) || path.Equals("/IxroliaIdentityService.svc", StringComparison.OrdinalIgnoreCase) || path.Equals("/PushService.svc", StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Starts answering on http://127.0.0.1:port/ and returns at once.
		/// </summary>
		public void Start(int port)
		{
			_listener = new HttpListener();
			_listener.Prefixes.Add($"http://127.0.0.1:{port}/");
			_listener.Start();
			Identity.BaseUrl = $"http://127.0.0.1:{port}/";
			var listener = _listener;
			new Thread(() => Listen(listener)) { IsBackground = true, Name = "GalrotiaServer" }.Start();
		}

		public void Stop()
		{
			_listener?.Close();
			_listener = null;
		}

		void Listen(HttpListener listener)
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception)
				{
					return;
				}
				ThreadPool.QueueUserWorkItem(_ => Serve(context));
			}
		}

		void Serve(HttpListenerContext context)
		{
			try
			{
				SoapDispatcher service;
				var path = context.Request.Url.AbsolutePath;
				if (IsSignInService(path) && !ServesSignIn)
				{
					context.Response.StatusCode = 404;
					context.Response.Close();
				}
				else if (_services.TryGetValue(path, out service))
				{
					service.Handle(context);
				}
				else if (OpenIdProvider.Serves(path))
				{
					Identity.Handle(context);
				}
				else
				{
					context.Response.StatusCode = 404;
					context.Response.Close();
				}
			}
			catch (Exception e)
			{
				Console.Error.WriteLine($"{context.Request.Url}: {e.Message}");
				context.Response.Abort();
			}
		}
	}

	/// <summary>
	/// The operations of InfoService.svc: which server version answers here.
	/// </summary>
	public class InfoServiceHandler
	{
		readonly GalrotiaServer _server;

		public InfoServiceHandler(GalrotiaServer server)
		{
			_server = server;
		}

		/// <summary>
		/// "&lt;version&gt; (&lt;yyyy-MM-dd&gt;)", e.g. "2020.4 (2020-11-16)".
		/// </summary>
		public string GetVersionInfo()
		{
			return $"{_server.Version} ({_server.BuildDate:yyyy-MM-dd})";
		}

		public string GetHostingInfo()
		{
			return $"Stand-in server on {Environment.MachineName}";
		}
	}
}
