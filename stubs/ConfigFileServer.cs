// Stand-in for the game-config and cross-ads servers: a small HTTP file server on 127.0.0.1.
// It answers GET requests, in origin form or in proxy form, with the file a test or the example
// gave it under the request's host (without port) and path; anything else is 404.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class ConfigFileServer : IDisposable
{
	readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
	readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();

	public ConfigFileServer()
	{
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }
	public string Url { get { return "http://127.0.0.1:" + Port; } }
	public IWebProxy Proxy { get { return new WebProxy(Url); } }

	/// <summary>Serves content at http://host/path (host without port).</summary>
	public void Put(string host, string path, string content) { Put(host, path, Encoding.UTF8.GetBytes(content)); }

	public void Put(string host, string path, byte[] content)
	{
		lock (files) files[host + path] = content;
	}

	public void Clear()
	{
		lock (files) files.Clear();
	}

	void Serve()
	{
		while (true)
		{
			TcpClient client;
			try { client = listener.AcceptTcpClient(); }
			catch (Exception) { return; }
			ThreadPool.QueueUserWorkItem(_ => Answer(client));
		}
	}

	void Answer(TcpClient client)
	{
		using (client)
		using (var stream = client.GetStream())
		{
			var reader = new StreamReader(stream, Encoding.ASCII);
			string[] request = (reader.ReadLine() ?? string.Empty).Split(' ');
			string host = string.Empty, line;
			while (!string.IsNullOrEmpty(line = reader.ReadLine()))
				if (line.StartsWith("Host:", StringComparison.OrdinalIgnoreCase)) host = line.Substring(5).Trim();
			string target = request.Length > 1 ? request[1] : "/";
			if (target.StartsWith("http://")) { var uri = new Uri(target); host = uri.Host; target = uri.AbsolutePath; }
			host = host.Split(':')[0];
			byte[] body;
			bool found;
			lock (files) found = files.TryGetValue(host + target, out body);
			if (!found) body = Encoding.ASCII.GetBytes("not found");
			var head = Encoding.ASCII.GetBytes((found ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found") + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
			stream.Write(head, 0, head.Length);
			stream.Write(body, 0, body.Length);
		}
	}

	public void Dispose() { listener.Stop(); }
}
