/*
 * Sends HTTP requests through one shared Connection whose optional proxy is applied to each
 * request. Execute downloads from a host, or posts bytes when given, and turns connect,
 * name-resolution, cancel and closed-connection failures into InternetNotAvailableException.
 * IsInternetPresent probes a public site at most once per minute and otherwise returns its cached
 * answer.
 */
using System;
using System.Linq;
using System.Net;

namespace Neurotec.ActivationWizard.Misc
{
	public class InternetNotAvailableException : Exception
	{
		public InternetNotAvailableException(string message)
			: base(message)
		{
		}
	}

	public class Connection
	{
		#region Fields

		public const string InvalidProxySettings = @"Invalid proxy settings.{0}Details: {1}";

		private const int Timeout = 60;

		/// <summary>
		/// Because this starts at midnight today, the first IsInternetPresent call probes only if
		/// more than 60 seconds of the day have passed; before that it returns the initial true.
		/// </summary>
		DateTime _lastInternetCheck = DateTime.Today;
		bool _internetPresent = true;
		private IWebProxy _proxy;
		static Connection _connection;

		#endregion Fields

		#region Constructors

		public static Connection Instance
		{
			// The instance is created on first access and reused afterwards, so a proxy set on it
			// applies to all later calls.
			get { return _connection ?? (_connection = new Connection()); }
		}

		public IWebProxy WebProxy
		{
			get { return _proxy; }
			set { _proxy = value; }
		}
		#endregion Constructors

		#region Methods

		public byte[] Execute(string host)
		{
			return Execute(host, null);
		}

		public byte[] Execute(string host, byte[] data)
		{
			try
			{
				var webClient = new WebClient { Credentials = CredentialCache.DefaultCredentials };
				webClient.Headers.Add(HttpRequestHeader.ContentType, "application/x-www-form-urlencoded");
				try
				{
					var proxy = _proxy;
					if (proxy != null)
						webClient.Proxy = proxy;
				}
				catch (Exception e)
				{
					// This plain Exception is not a WebException, so the status handler below lets
					// it pass through unchanged.
					throw new Exception(string.Format(InvalidProxySettings, Environment.NewLine, e.Message));
				}
				// Without data this downloads; with data it posts the bytes. The reply body is
				// returned either way.
				return data == null ? webClient.DownloadData(host) : webClient.UploadData(host, data);
			}
			catch (WebException ex)
			{
				switch (ex.Status)
				{
					case WebExceptionStatus.ConnectFailure:
					case WebExceptionStatus.NameResolutionFailure:
					case WebExceptionStatus.RequestCanceled:
					case WebExceptionStatus.ConnectionClosed:
						throw new InternetNotAvailableException("Requested host is not available");
					default:
						throw;
				}
			}
		}

		public bool IsInternetPresent()
		{
			DateTime dt = DateTime.Now;
			if (dt.Subtract(_lastInternetCheck).TotalSeconds > Timeout)
			{
				// The time is recorded before probing, so a failed probe still starts a new
				// 60-second window.
				_lastInternetCheck = dt;
				try
				{
					WebRequest req = WebRequest.Create(new Uri("http://www.google.com"));
					try
					{
						var proxy = _proxy;
						if (proxy != null)
							req.Proxy = proxy;
					}
					catch (Exception)
					{
						_internetPresent = true;
						return _internetPresent;
					}
					try
					{
						req.GetResponse().Close();
						_internetPresent = true;
					}
					catch
					{
						_internetPresent = false;
					}
				}
				catch
				{
					_internetPresent = false;
				}
			}
			return _internetPresent;
		}

		public static IPAddress[] GetIpAddresses()
		{
			var hostName = Dns.GetHostName();
			return (from add in Dns.GetHostEntry(hostName).AddressList
					where !add.IsIPv6LinkLocal && !add.IsIPv6Multicast && !add.IsIPv6SiteLocal
					select add).ToArray();
		}
		#endregion Methods
	}
}
