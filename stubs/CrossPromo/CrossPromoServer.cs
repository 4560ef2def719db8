// Stand-in for the cross-promotion server, which can't be had: it serves the promo descriptor
// and a blank icon over HTTP on a free port of this machine (127.0.0.1). The host starts it and
// points the promo controller at it.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

internal static class CrossPromoServer
{
	/// <summary>The descriptor (none: not found); "{server}" stands for the server's own address.</summary>
	internal static string descriptor = Default;

	internal const string Default = @"{
  ""IsEnabled"": true,
  ""App-Android"": { ""AppTitle"": ""Another Game"", ""IconUrl"": ""{server}icon.png"", ""Id"": ""com.example.anothergame"" },
  ""FrameColor"": ""#FFCC00"",
  ""NewTextColor"": ""#FF0000"",
  ""PlayBtnColor"": ""#00AA00FF"",
  ""PlayBtnTextColor"": ""#FFFFFF""
}";

	/// <summary>A blank 1 x 1 PNG.</summary>
	static readonly byte[] icon = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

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
			string path = context.Request.Url.AbsolutePath;
			byte[] body = path == "/crosspromo.json" && descriptor != null ? Encoding.UTF8.GetBytes(descriptor.Replace("{server}", address)) : path == "/icon.png" ? icon : null;
			context.Response.StatusCode = body == null ? 404 : 200;
			if (body != null) await context.Response.OutputStream.WriteAsync(body, 0, body.Length);
			context.Response.Close();
		}
	}
}
