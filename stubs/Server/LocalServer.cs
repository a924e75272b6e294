// Stand-in for the game's server: serves the files of one folder (the shipped master data under
// data/) over HTTP on this machine, so the game's real download path runs against it.
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;

public class LocalServer : IDisposable
{
	readonly HttpListener _listener = new HttpListener();
	readonly string _root;

	public string Url { get; private set; }

	/// <summary>Serves root at http://localhost:port (a free port when 0).</summary>
	public LocalServer(string root, int port = 0)
	{
		_root = Path.GetFullPath(root);
		if (port == 0)
		{
			var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
		}
		Url = "http://localhost:" + port;
		_listener.Prefixes.Add(Url + "/");
		_listener.Start();
		Task.Run(Serve);
	}

	async Task Serve()
	{
		while (_listener.IsListening)
		{
			HttpListenerContext context;
			try { context = await _listener.GetContextAsync(); }
			catch (Exception) { return; }
			string path = Path.GetFullPath(Path.Combine(_root, Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/')));
			if (path.StartsWith(_root) && File.Exists(path))
			{
				byte[] body = File.ReadAllBytes(path);
				context.Response.ContentLength64 = body.Length;
				context.Response.OutputStream.Write(body, 0, body.Length);
			}
			else
			{
				context.Response.StatusCode = 404;
			}
			context.Response.Close();
		}
	}

	public void Dispose() { _listener.Close(); }
}
