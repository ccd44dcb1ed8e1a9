/*
 * Asks a trial-license server which trial products it reports as used, and runs two connectivity
 * checks against that server. GetUsed downloads a statistics page, checks its header line and
 * turns each "product: time" row into a TrialLicenseDetails. GetInformation runs both an HTTP
 * request and a raw socket request and reports each reply or error, or only a one-line status.
 * Each failure inside a check is rethrown as an ApplicationException whose message starts with
 * "Error:".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Neurotec.ActivationWizard.Misc
{
	public class TrialLicenseDetails
	{
		#region Properties

		public NLicenseProductInfoEx Product { get; private set; }

		public string Duration { get; private set; }

		#endregion Properties

		#region Static methods

		public static TrialLicenseDetails[] GetUsed()
		{
			var message = GetResponseFromSever();
			var list = new List<TrialLicenseDetails>();
			foreach (var str in message.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries))
			{
				var props = str.Split(new[] { ':' });
				// Rows whose first field matches no known product are skipped.
				var p = NLicenseProductInfoEx.GetProductInfo(props[0], NOSFamily.None);
				if (p != null)
				{
					p.LicenseCount = 1;
					// For example, a row "X: 5 days" gives the Duration "5 days left", while
					// "Expired" in any letter case is kept as it is.
					var duration = props[1].Trim();
					if (duration.ToLower() != "expired")
						duration += " left";
					list.Add(new TrialLicenseDetails()
					{
						Product = p,
						Duration = duration
					});
				}
			}
			return list.ToArray();
		}

		public static string GetInformation(bool simpleInformation)
		{
			var result = new StringBuilder();

			bool httpConnected = false;
			bool socketConnected = false;
			try
			{
				result.AppendLine("Trial server response through HTTP:");
				var httpTestResult = TestTrialServerHttp();
				result.AppendLine(httpTestResult);
				// A reply counts as a success only when it begins with "Welcome!". Errors are
				// written into the report instead of being thrown.
				httpConnected = httpTestResult.StartsWith("Welcome!");
			}
			catch (Exception ex)
			{
				result.AppendLine(ex.Message);
			}
			result.AppendLine();
			try
			{
				result.AppendLine("Trial server response through sockets:");
				var socketTestResult = TestTrialServerSockets();
				result.AppendLine(socketTestResult);
				socketConnected = socketTestResult.StartsWith("Welcome!");
			}
			catch (Exception ex)
			{
				result.AppendLine(ex.Message);
			}

			// When simpleInformation is set, the detailed text is dropped and the two outcomes
			// collapse into one of three status lines.
			if (!simpleInformation)
				return result.ToString();

			if (httpConnected && socketConnected)
				return "Trial service: Connected";

			if (httpConnected || socketConnected)
				return "Trial service: Partially connected";

			return "Trial service: Connection failed";
		}
		#endregion Static methods

		#region Static private methods

		private static string GetResponseFromSever()
		{
			var webClient = new WebClient();
			string response = webClient.DownloadString("http://pserver.trialservice.example/cgi-bin/stats.cgi");
			var rows = response.Split(new[] { '\n' });
			var sb = new StringBuilder();
			// The first row must match the header exactly. The remaining rows are rejoined with
			// line breaks for GetUsed to parse.
			if (rows.Length == 0 || rows[0] != "Time left for trial products:")
				throw new ApplicationException("Bad data received from trial server");
			for (var i = 1; i < rows.Length; i++)
				sb.AppendLine(rows[i]);
			return sb.ToString();
		}


		private static string TestTrialServerHttp()
		{
			try
			{
				var httpWReq = (HttpWebRequest)WebRequest.Create("http://pserver.trialservice.example/cgi-bin/cgi2");
				using (var response = (HttpWebResponse)httpWReq.GetResponse())
				{
					// Get the stream containing content returned by the server.
					var responseStream = response.GetResponseStream();
					if (responseStream == null)
						throw new Exception("Response stream is null");
					// Open the stream using a StreamReader for easy access.
					using (var reader = new StreamReader(responseStream))
					{
						return reader.ReadToEnd(); // Read the content.
					}
				}
			}
			catch (Exception ex)
			{
				throw new ApplicationException(String.Format("Error: {0}", ex.Message));
			}
		}

		private static string TestTrialServerSockets()
		{
			try
			{
				byte[] data = new byte[10000];
				var socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp) { SendTimeout = 5000, ReceiveTimeout = 5000 };
				socket.Connect("pserver.trialservice.example", 80);
				socket.Send(Encoding.ASCII.GetBytes("GET /cgi-bin/cgi2.cgi HTTP/1.0\r\nUser-Agent: Socket Test\r\nHost: pserver.trialservice.example\r\n\r\n"));
				int length = 0;
				// Reading stops once at least 190 bytes have arrived or after ten receive calls,
				// whichever comes first.
				for (int number = 10; length < 190 && number > 0; number--)
				{
					length += socket.Receive(data, length, 10000 - length, SocketFlags.None);
				}
				socket.Close();

				for (int i = 0; i < length; i++)
				{
					// Zero bytes are replaced with line feeds (10) before the buffer is decoded as
					// ASCII.
					if (data[i] == 0)
					{
						data[i] = 10;
					}
				}
				data[length] = 0;
				var text = Encoding.ASCII.GetString(data, 0, length);

				// Only the body after the blank line that ends the HTTP headers is kept. A reply
				// without that separator is rejected.
				if (text.IndexOf("\r\n\r\n") > 0)
				{
					text = text.Substring(text.IndexOf("\r\n\r\n") + 4);
				}
				else
				{
					throw new System.ApplicationException("Bad data received. HTML text:\n " + text);
				}

				// TrimStart with an empty array trims whitespace, so a body that starts with a tag
				// is treated as HTML and rejected. An empty body makes the index throw, and the
				// catch below reports that as an error.
				if (text.TrimStart(new char[] { })[0] == '<')
				{
					throw new System.ApplicationException("Bad data received. HTML text:\n " + text);
				}
				return text;
			}
			catch (Exception ex)
			{
				// Every failure, including the ones thrown above, is rewrapped with an "Error:"
				// prefix, and GetInformation writes that message into its report.
				throw new ApplicationException(String.Format("Error: {0}", ex.Message));
			}
		}
		#endregion
	}
}
