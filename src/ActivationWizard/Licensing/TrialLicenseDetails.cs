/*
 * Reports trial licenses by downloading a plain-text stats page from the trial server and turning
 * each of its lines into a product, count and remaining-time record. GetUsed relies on
 * GetResponceFromSever to check and strip the header line, and it resolves product names through
 * LicService.Instance. TestTrialServers is a separate connectivity check: it reads one page
 * through HttpWebRequest and another over a raw TCP socket. Any failure in either check is
 * rethrown as an ApplicationException whose text starts with "Error: ".
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Neurotec.Licensing.Domain.Entities.Licensing;
using Neurotec.Licensing.Domain.Services;

namespace Neurotec.ActivationWizard.Licensing
{
	public class TrialLicenseDetails
	{
		public ProductId Product { get; private set; }

		public Int32 Count { get; private set; }

		public String Duration { get; private set; }

		/// <summary>
		/// Each line must hold a colon: the text before it is looked up as a product, and the
		/// trimmed text after it is the duration. "X: 10 days" gives Duration "10 days left", but
		/// "X: Expired" stays as is because the check ignores case. Count is always 1.
		/// </summary>
		public static TrialLicenseDetails[] GetUsed()
		{
			string response = GetResponceFromSever();
			var list = new List<TrialLicenseDetails>();
			// Splitting on both '\r' and '\n' and dropping empty entries keeps CRLF line ends from
			// producing blank lines.
			var lines = response.Split(new[] {'\n', '\r'}, StringSplitOptions.RemoveEmptyEntries);
			foreach (var item in lines)
			{
				var parts = item.Split(new[] {':'});
				var product = LicService.Instance.GetProductInfo(parts[0], OSType.NotSpecified);
				var duration = parts[1].Trim();
				if (duration.ToLower() != "expired")
				{
					duration += " left";
				}
				list.Add(new TrialLicenseDetails { Product = product, Count = 1, Duration = duration });
			}
			return list.ToArray();
		}

		/// <summary>
		/// The socket test runs only if the HTTP test did not throw. Each result goes on its own
		/// line.
		/// </summary>
		public static String TestTrialServers()
		{
			var sb = new StringBuilder();
			sb.AppendLine(TestTrialServerHttp());
			sb.AppendLine(TestTrialServerSockets());
			return sb.ToString();
		}

		/// <summary>
		/// The first line must be exactly the header text, otherwise an ApplicationException is
		/// thrown. The remaining lines are joined again, each ending in a newline.
		/// </summary>
		private static String GetResponceFromSever()
		{
			var client = new WebClient();
			var responce = client.DownloadString("http://pserver.trial.example/cgi-bin/stats.cgi");
			var lines = responce.Split(new[] { '\n' });
			var sb = new StringBuilder();
			if (lines.Length == 0 || lines[0] != "Time left for trial products:")
			{
				throw new ApplicationException("Bad data received from trial server");
			}
			for (int i = 1; i < lines.Length; i++)
			{
				sb.AppendLine(lines[i]);
			}
			return sb.ToString();
		}

		private static string TestTrialServerHttp()
		{
			try
			{
				var request = (HttpWebRequest)WebRequest.Create("http://pserver.trial.example/cgi-bin/cgi");
				using (var response = (HttpWebResponse)request.GetResponse())
				{
					var datastream = response.GetResponseStream();
					if (datastream == null) throw new Exception("Responce stream is null");
					using (var sreader = new System.IO.StreamReader(datastream))
					{
						var responce = sreader.ReadToEnd();
						return responce;
					}
				}
			}
			catch (Exception ex)
			{
				// Only the inner message is kept, with "Error: " in front.
				throw new ApplicationException(string.Format("Error: {0}", ex.Message));
			}
		}

		private static string TestTrialServerSockets()
		{
			try
			{
				const int BUF_SZ = 10000;
				var recvBuf = new Byte[BUF_SZ];

				//Create a socket that uses the IP protocol with steam type TCP
				var Win = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp)
				          {
				          	SendTimeout = 5000,
				          	ReceiveTimeout = 5000
				          };
				//Call connect to connect the socket to the trial server
				Win.Connect("pserver.trial.example", 80);

				//user agent header is required for server not to send 'bad request' response
				var sndBuffer = Encoding.ASCII.GetBytes("GET /cgi-bin/cgi.cgi HTTP/1.0\r\nUser-Agent: Socket Test\r\nHost: pserver.trial.example\r\n\r\n");

				Win.Send(sndBuffer);

				//Receive the response
				int recvPtr = 0;
				// Calls Receive at most ten times and stops early once 190 or more bytes have
				// arrived. A call that returns 0 still uses up one of the ten attempts.
				for (int timer = 0x0a; recvPtr < 190 && timer != 0; timer--)
				{
					// Each call writes at recvPtr into the space left in the buffer, so the chunks
					// follow one another.
					recvPtr += Win.Receive(recvBuf, recvPtr, BUF_SZ - recvPtr, SocketFlags.None);
				}

				Win.Close();

				//convert char nulls to newlines
				for (int i = 0; i < recvPtr; i++)
				{
					// NUL bytes become line feeds (0x0A), so the decoded text holds no NUL
					// characters.
					if (recvBuf[i] == '\0') recvBuf[i] = 0xa;
				}
				//null terminate the string
				recvBuf[recvPtr] = 0;

				var response = Encoding.ASCII.GetString(recvBuf, 0, recvPtr);
				//cut out header
				response = response.Substring(response.IndexOf("\r\n\r\n") + 4);
				// If nothing is left after the header, indexing [0] throws, and the catch below
				// rewraps that exception.
				if (response.TrimStart()[0] == '<')
				{
					//ups! they changed text format
					throw new ApplicationException("Bad data received. HTML text:\n " + response);
				}

				return response;
			}
			catch (Exception ex) // in case of any failure
			{
				throw new ApplicationException(string.Format("Error: {0}", ex.Message));
			}
		}
	}
}
