// Stand-in for the cross-promotion server, which can't be had: it serves the files of a folder
// (the descriptor crosspromo.json and its icon) over HTTP on a free port of this machine
// (127.0.0.1). The host starts it, names the folder and points the promo controller at it.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

internal static class CrossPromoServer
{
	/// <summary>The folder served; a file that isn't there answers not found.</summary>
	internal static string folder;

	static HttpListener listener;
	static string address;

	/// <summary>Starts the server once; returns the descriptor's URL.</summary>
	internal static string Start()
	{
		if (listener == null)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			address = "http://127.0.0.1:" + port + "/";
			listener = new HttpListener();
			listener.Prefixes.Add(address);
			listener.Start();
			Task.Run(Serve);
		}
		return address + "crosspromo.json";
	}

	static async Task Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try { context = await listener.GetContextAsync(); }
			catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException) { return; }
			string path = Path.Combine(folder, Path.GetFileName(context.Request.Url.AbsolutePath));
			byte[] body = null;
			if (File.Exists(path) && path.EndsWith(".json")) body = Encoding.UTF8.GetBytes(File.ReadAllText(path).Replace("{server}", address));
			else if (File.Exists(path)) body = File.ReadAllBytes(path);
			context.Response.StatusCode = body == null ? 404 : 200;
			if (body != null) await context.Response.OutputStream.WriteAsync(body, 0, body.Length);
			context.Response.Close();
		}
	}
}
