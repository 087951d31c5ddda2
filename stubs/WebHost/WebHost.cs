// Stand-in for IIS, which cannot be had here (and Debian's xsp4 does not start on this Mono): a small
// web server for the demo site. It listens on 127.0.0.1 at the given port with HttpListener and hands
// each request to ASP.NET through ApplicationHost and a SimpleWorkerRequest.
// Usage: WebHost.exe PORT [WEB_ROOT]
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace WebHost
{
	public class Host : MarshalByRefObject
	{
		public static void Main(string[] args)
		{
			string root = Path.GetFullPath(args.Length > 1 ? args[1] : ".");
			// ApplicationHost loads this class again in the site's own domain, from the site's bin folder.
			string self = typeof(Host).Assembly.Location, copy = Path.Combine(root, "bin", Path.GetFileName(self));
			if (!File.Exists(copy) || File.GetLastWriteTimeUtc(copy) < File.GetLastWriteTimeUtc(self))
				File.Copy(self, copy, true);
			Host host = (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/", root);
			host.Listen(int.Parse(args[0]));
		}

		public void Listen(int port)
		{
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			Console.WriteLine("Listening on http://127.0.0.1:{0}/", port);
			while (true)
			{
				Worker worker = new Worker(listener.GetContext());
				HttpRuntime.ProcessRequest(worker);
				worker.Done.WaitOne();
			}
		}

		public override object InitializeLifetimeService()
		{
			return null;
		}
	}

	// Passes verb, body, content type, cookies, status and headers between HttpListener and ASP.NET.
	class Worker : SimpleWorkerRequest
	{
		private HttpListenerContext c;
		private byte[] body;
		public readonly ManualResetEvent Done = new ManualResetEvent(false);

		public Worker(HttpListenerContext c) : base(c.Request.Url.AbsolutePath.Substring(1), c.Request.Url.Query.TrimStart('?'), null)
		{
			this.c = c;
			MemoryStream ms = new MemoryStream();
			c.Request.InputStream.CopyTo(ms);
			body = ms.ToArray();
		}

		public override string GetHttpVerbName() { return c.Request.HttpMethod; }
		public override int GetLocalPort() { return c.Request.LocalEndPoint.Port; }
		public override string GetKnownRequestHeader(int index) { return c.Request.Headers[GetKnownRequestHeaderName(index)]; }
		public override string GetUnknownRequestHeader(string name) { return c.Request.Headers[name]; }
		public override byte[] GetPreloadedEntityBody() { return body; }
		public override bool IsEntireEntityBodyIsPreloaded() { return true; }
		public override void SendStatus(int statusCode, string statusDescription) { c.Response.StatusCode = statusCode; }
		public override void SendKnownResponseHeader(int index, string value) { SendUnknownResponseHeader(GetKnownResponseHeaderName(index), value); }

		public override void SendUnknownResponseHeader(string name, string value)
		{
			if (string.Equals(name, "Content-Length", StringComparison.OrdinalIgnoreCase))
				c.Response.ContentLength64 = long.Parse(value);
			else
				c.Response.Headers.Add(name, value);
		}

		public override void SendResponseFromMemory(byte[] data, int length) { c.Response.OutputStream.Write(data, 0, length); }
		public override void FlushResponse(bool finalFlush) { }

		public override void EndOfRequest()
		{
			c.Response.Close();
			Done.Set();
		}
	}
}
