// Stand-in for the BestHTTP plugin's request, response and manager (HttpClient over TLS to GAME_SERVER; callbacks on the main thread).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BestHTTP.Forms;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto.Tls;
using UnityEngine;

namespace BestHTTP
{
	public enum HTTPRequestStates { Initial, Queued, Processing, Finished, Error, Aborted, ConnectionTimedOut, TimedOut }

	public sealed class HTTPRequest
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
		{
			Uri = uri;
			MethodType = methodType;
			Callback = callback;
		}

		public Uri Uri { get; private set; }
		public HTTPMethods MethodType { get; private set; }
		public OnRequestFinishedDelegate Callback { get; set; }
		public HTTPFormUsage FormUsage { get; set; }
		public ICertificateVerifyer CustomCertificateVerifyer { get; set; }
		public bool UseAlternateSSL { get; set; }
		public TimeSpan ConnectTimeout { get; set; } = TimeSpan.FromSeconds(20);
		public TimeSpan Timeout { get; set; } = TimeSpan.FromSeconds(30);
		public HTTPRequestStates State { get; internal set; }
		public Exception Exception { get; internal set; }
		public HTTPResponse Response { get; internal set; }

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}

		public HTTPRequest Send()
		{
			return HTTPManager.SendRequest(this);
		}

		internal async Task Run()
		{
			bool connectTimedOut = false;
			using CancellationTokenSource cts = new CancellationTokenSource(Timeout);
			// Each request builds its own handler and client with pooled connections disabled, so
			// no connection is reused between requests, unlike the plugin, which keeps connections
			// alive by default.
			SocketsHttpHandler handler = new SocketsHttpHandler { PooledConnectionLifetime = TimeSpan.Zero, AllowAutoRedirect = true, UseCookies = false };
			handler.ConnectCallback = async (ctx, ct) =>
			{
				// When GAME_SERVER is set as host:port, every connection goes to that endpoint
				// while the Host header, TLS server name and certificate check still use the
				// request URI; the plugin always connects to the URI's own host.
				DnsEndPoint target = HTTPManager.Target(ctx.DnsEndPoint);
				Socket socket = new Socket(SocketType.Stream, ProtocolType.Tcp) { NoDelay = true };
				using CancellationTokenSource connectCts = CancellationTokenSource.CreateLinkedTokenSource(ct);
				connectCts.CancelAfter(ConnectTimeout);
				try
				{
					await socket.ConnectAsync(target, connectCts.Token);
					return new NetworkStream(socket, true);
				}
				catch (OperationCanceledException) when (!ct.IsCancellationRequested)
				{
					socket.Dispose();
					connectTimedOut = true;
					throw new TimeoutException("Connection to " + target.Host + ":" + target.Port + " timed out");
				}
				catch
				{
					socket.Dispose();
					throw;
				}
			};
			// FormUsage and UseAlternateSSL are ignored here: fields always go out URL-encoded
			// over the .NET TLS stack, and a custom verifier, when set, replaces the normal
			// certificate check.
			ICertificateVerifyer verifier = CustomCertificateVerifyer;
			if (verifier != null)
				handler.SslOptions.RemoteCertificateValidationCallback = (sender, cert, chain, errors) =>
				{
					if (cert == null) return false;
					List<byte[]> raw = new List<byte[]> { cert.GetRawCertData() };
					if (chain != null)
						raw.AddRange(chain.ChainElements.Skip(1).Select(e => e.Certificate.RawData));
					try { return verifier.IsValid(Uri, raw.Select(b => X509CertificateStructure.GetInstance(Asn1Object.FromByteArray(b))).ToArray()); }
					catch (Exception e) { Exception = e; return false; }
				};
			try
			{
				using HttpClient client = new HttpClient(handler) { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
				HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(MethodType.ToString().ToUpperInvariant()), Uri);
				if (fields.Count > 0)
					message.Content = new FormUrlEncodedContent(fields);
				using HttpResponseMessage resp = await client.SendAsync(message, cts.Token);
				byte[] data = await resp.Content.ReadAsByteArrayAsync(cts.Token);
				Response = new HTTPResponse((int)resp.StatusCode, resp.ReasonPhrase ?? string.Empty, data);
				State = HTTPRequestStates.Finished;
			}
			catch (Exception e)
			{
				Exception = Exception ?? e;
				State = connectTimedOut ? HTTPRequestStates.ConnectionTimedOut
					: cts.IsCancellationRequested ? HTTPRequestStates.TimedOut
					: HTTPRequestStates.Error;
			}
		}
	}

	public sealed class HTTPResponse
	{
		internal HTTPResponse(int statusCode, string message, byte[] data)
		{
			StatusCode = statusCode;
			Message = message;
			Data = data;
		}

		public int StatusCode { get; private set; }
		public string Message { get; private set; }
		public byte[] Data { get; private set; }
		public bool IsSuccess { get { return StatusCode >= 200 && StatusCode < 300; } }
		public string DataAsText { get { return Data == null ? string.Empty : Encoding.UTF8.GetString(Data); } }
	}

	public static class HTTPManager
	{
		static readonly ConcurrentQueue<HTTPRequest> finished = new ConcurrentQueue<HTTPRequest>();
		static HTTPUpdateDelegator delegator;

		internal static DnsEndPoint Target(DnsEndPoint original)
		{
			string setting = Environment.GetEnvironmentVariable("GAME_SERVER");
			int colon = string.IsNullOrEmpty(setting) ? -1 : setting.LastIndexOf(':');
			return colon > 0 ? new DnsEndPoint(setting.Substring(0, colon), int.Parse(setting.Substring(colon + 1))) : original;
		}

		public static HTTPRequest SendRequest(HTTPRequest request)
		{
			if (delegator == null)
			{
				GameObject go = new GameObject("HTTPUpdateDelegator");
				UnityEngine.Object.DontDestroyOnLoad(go);
				delegator = go.AddComponent<HTTPUpdateDelegator>();
			}
			// State goes straight to Processing, so the plugin's Queued state is never seen.
			request.State = HTTPRequestStates.Processing;
			Task.Run(async () =>
			{
				await request.Run();
				finished.Enqueue(request);
			});
			return request;
		}

		public static void OnUpdate()
		{
			while (finished.TryDequeue(out HTTPRequest request))
			{
				try { request.Callback?.Invoke(request, request.Response); }
				catch (Exception e) { Debug.LogException(e); }
			}
		}
	}

	public sealed class HTTPUpdateDelegator : MonoBehaviour
	{
		void Update()
		{
			HTTPManager.OnUpdate();
		}
	}
}

namespace BestHTTP.SignalR
{
	public class Connection { }
	public class NegotiationData { }
}

namespace BestHTTP.SignalR.JsonEncoders
{
	public interface IJsonEncoder { }
}

namespace BestHTTP.SignalR.Messages
{
	public interface IServerMessage { }
	public struct ClientMessage { }
	public sealed class MethodCallMessage : IServerMessage { }
}

namespace BestHTTP.SignalR.Transports
{
	public abstract class TransportBase { }
}

namespace BestHTTP.SignalR.Hubs
{
	public class Hub { }
}

namespace BestHTTP.ServerSentEvents
{
	public class EventSource { }
	public sealed class Message { }
}
