// Stand-in for the web server that hosts the ledger's web service (Debian's xsp4 does not start on this Mono): an
// HTTP listener on 127.0.0.1 hands each request to ASP.NET (System.Web.Hosting), which runs assetvaluation.asmx.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace Welririx.LedgerService
{
	public static class Program
	{
		static Gateway NewGateway(string root)
		{
			return (Gateway)ApplicationHost.CreateApplicationHost(typeof(Gateway), "/", root);
		}

		/// <summary>Serves the folder (default: this program's folder's parent) on 127.0.0.1 at the port (default 55480).</summary>
		public static void Main(string[] args)
		{
			string root = Path.GetFullPath(args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ".."));
			int port = args.Length > 1 ? int.Parse(args[1]) : 55480;
			Gateway gateway = NewGateway(root);
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			Console.WriteLine("serving " + root + " on http://127.0.0.1:" + port + "/");
			// Requests are served one at a time on this loop, unlike xsp4, which serves them
			// concurrently, so one slow request holds up the rest.
			while (true)
			{
				HttpListenerContext context = listener.GetContext();
				try
				{
					MemoryStream body = new MemoryStream();
					context.Request.InputStream.CopyTo(body);
					string[] headers = context.Request.Headers.AllKeys.SelectMany(k => new[] { k, context.Request.Headers[k] }).ToArray();
					Reply reply;
					try
					{
						reply = gateway.Process(context.Request.HttpMethod, context.Request.Url.AbsolutePath, context.Request.Url.Query.TrimStart('?'), headers, body.ToArray());
					}
					catch (AppDomainUnloadedException)
					{
						// ASP.NET restarts the application when its bin folder changes (a new build): serve through the new one.
						gateway = NewGateway(root);
						reply = gateway.Process(context.Request.HttpMethod, context.Request.Url.AbsolutePath, context.Request.Url.Query.TrimStart('?'), headers, body.ToArray());
					}
					context.Response.StatusCode = reply.Status;
					for (int i = 0; i + 1 < reply.Headers.Length; i += 2)
						if (reply.Headers[i] != "Content-Length") context.Response.AddHeader(reply.Headers[i], reply.Headers[i + 1]);
					context.Response.OutputStream.Write(reply.Body, 0, reply.Body.Length);
				}
				catch (Exception ex)
				{
					Console.Error.WriteLine(ex);
					context.Response.StatusCode = 500;
				}
				finally
				{
					context.Response.Close();
				}
			}
		}
	}

	[Serializable]
	public class Reply
	{
		public int Status;
		public string[] Headers;
		public byte[] Body;
	}

	/// <summary>Lives in the ASP.NET application's domain and runs one request at a time through it.</summary>
	public class Gateway : MarshalByRefObject
	{
		public Reply Process(string verb, string path, string query, string[] headers, byte[] body)
		{
			Request request = new Request(verb, path, query, headers, body);
			HttpRuntime.ProcessRequest(request);
			request.Done.WaitOne();
			return request.Reply;
		}

		public override object InitializeLifetimeService() { return null; }
	}

	/// <summary>A request with its headers and body, and the reply ASP.NET writes.</summary>
	class Request : SimpleWorkerRequest
	{
		readonly string verb;
		readonly Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		readonly byte[] body;
		readonly MemoryStream output = new MemoryStream();
		readonly List<string> replyHeaders = new List<string>();
		int status = 200;
		public readonly ManualResetEvent Done = new ManualResetEvent(false);

		public Request(string verb, string path, string query, string[] headers, byte[] body) : base(path.TrimStart('/'), query, TextWriter.Null)
		{
			this.verb = verb;
			this.body = body;
			for (int i = 0; i + 1 < headers.Length; i += 2) this.headers[headers[i]] = headers[i + 1];
		}

		public Reply Reply { get { return new Reply { Status = status, Headers = replyHeaders.ToArray(), Body = output.ToArray() }; } }

		string Header(string name) { string value; return headers.TryGetValue(name, out value) ? value : null; }

		public override string GetHttpVerbName() { return verb; }
		public override string GetKnownRequestHeader(int index) { return Header(GetKnownRequestHeaderName(index)); }
		public override string GetUnknownRequestHeader(string name) { return Header(name); }
		public override string[][] GetUnknownRequestHeaders() { return headers.Select(h => new[] { h.Key, h.Value }).ToArray(); }
		public override byte[] GetPreloadedEntityBody() { return body; }
		public override int GetPreloadedEntityBodyLength() { return body.Length; }
		public override int GetTotalEntityBodyLength() { return body.Length; }
		public override bool IsEntireEntityBodyIsPreloaded() { return true; }
		public override int ReadEntityBody(byte[] buffer, int size) { return 0; }
		public override void SendStatus(int statusCode, string statusDescription) { status = statusCode; }
		public override void SendKnownResponseHeader(int index, string value) { replyHeaders.Add(GetKnownResponseHeaderName(index)); replyHeaders.Add(value); }
		public override void SendUnknownResponseHeader(string name, string value) { replyHeaders.Add(name); replyHeaders.Add(value); }
		public override void SendResponseFromMemory(byte[] data, int length) { output.Write(data, 0, length); }
		public override void FlushResponse(bool finalFlush) { }
		public override void EndOfRequest() { Done.Set(); }
	}
}
