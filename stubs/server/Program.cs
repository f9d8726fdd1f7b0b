// Stands in for the game's web server: listens on 127.0.0.1 only and answers the POST endpoints under
// /ancillary/ that the game calls (see Endpoints), one request at a time, one log line per request.
// Usage: Server --port N --data PATH [--settings PATH]
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

/// <summary>
/// Runs one connection at a time. For each, it reads the request head byte by byte up to the blank
/// line and reads the body by Content-Length only. It decodes the body as a form and hands the path
/// and fields to Endpoints. A request that is not a POST, or one Endpoints leaves unanswered, gets
/// 404. An exception from Endpoints gets 500 with its message. Then the connection closes.
/// </summary>
public class Program
{
	public static int Main(string[] args)
	{
		int port = 0;
		string dataPath = null;
		string settingsPath = Path.Combine(AppContext.BaseDirectory, "settings.json");

		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			switch (args[i])
			{
				case "--port": int.TryParse(args[i + 1], out port); break;
				case "--data": dataPath = args[i + 1]; break;
				case "--settings": settingsPath = args[i + 1]; break;
			}
		}

		if (port <= 0 || string.IsNullOrEmpty(dataPath))
		{
			Console.Error.WriteLine("usage: Server --port N --data PATH [--settings PATH]");
			return 2;
		}

		Endpoints endpoints = new Endpoints(dataPath, settingsPath);

		// A plain listener on the loopback address: it answers whatever host name the request names.
		TcpListener listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Console.WriteLine("listening on 127.0.0.1:" + port);

		while (true)
		{
			using (TcpClient client = listener.AcceptTcpClient())
			{
				try
				{
					Handle(endpoints, client.GetStream());
				}
				catch (IOException e)
				{
					Console.WriteLine("connection error: " + e.Message);
				}
			}
		}
	}

	// --- one request: request line, headers, a Content-Length body; the reply closes the connection.

	static void Handle(Endpoints endpoints, NetworkStream stream)
	{
		List<byte> head = new List<byte>();
		while (head.Count < 4 || head[head.Count - 4] != '\r' || head[head.Count - 3] != '\n' || head[head.Count - 2] != '\r' || head[head.Count - 1] != '\n')
		{
			int b = stream.ReadByte();
			if (b < 0)
			{
				return;
			}
			head.Add((byte)b);
		}
		string[] lines = Encoding.ASCII.GetString(head.ToArray()).Split(new string[] { "\r\n" }, StringSplitOptions.None);
		string[] requestLine = lines[0].Split(' ');
		string method = requestLine[0];
		string path = requestLine.Length > 1 ? requestLine[1] : "/";
		if (path.IndexOf('?') >= 0)
		{
			path = path.Substring(0, path.IndexOf('?'));
		}

		int length = 0;
		foreach (string line in lines)
		{
			int colon = line.IndexOf(':');
			if (colon > 0 && line.Substring(0, colon).Trim().Equals("Content-Length", StringComparison.OrdinalIgnoreCase))
			{
				int.TryParse(line.Substring(colon + 1).Trim(), out length);
			}
		}
		byte[] bodyBytes = new byte[length];
		int read = 0;
		while (read < length)
		{
			int n = stream.Read(bodyBytes, read, length - read);
			if (n <= 0)
			{
				break;
			}
			read += n;
		}
		Dictionary<string, string> form = ParseForm(Encoding.UTF8.GetString(bodyBytes, 0, read));

		int status = 200;
		string reply;
		try
		{
			reply = method == "POST" ? endpoints.Answer(path, form) : null;
			if (reply == null)
			{
				status = 404;
				reply = "Not found";
			}
		}
		catch (Exception e)
		{
			status = 500;
			reply = e.Message;
		}

		byte[] bytes = Encoding.UTF8.GetBytes(reply);
		string header = "HTTP/1.1 " + status + (status == 200 ? " OK" : (status == 404 ? " Not Found" : " Internal Server Error")) + "\r\n"
			+ "Content-Type: text/html; charset=UTF-8\r\n"
			+ "Content-Length: " + bytes.Length + "\r\n"
			+ "Connection: close\r\n\r\n";
		byte[] headerBytes = Encoding.ASCII.GetBytes(header);
		stream.Write(headerBytes, 0, headerBytes.Length);
		stream.Write(bytes, 0, bytes.Length);
		stream.Flush();

		Console.WriteLine(method + " " + path + " " + FormForLog(form) + " -> " + status + " " + bytes.Length + " bytes");
	}

	// application/x-www-form-urlencoded, as Unity's WWWForm posts it.
	static Dictionary<string, string> ParseForm(string body)
	{
		Dictionary<string, string> form = new Dictionary<string, string>();
		foreach (string pair in body.Split('&'))
		{
			if (pair.Length == 0)
			{
				continue;
			}
			int eq = pair.IndexOf('=');
			string key = eq < 0 ? pair : pair.Substring(0, eq);
			string value = eq < 0 ? string.Empty : pair.Substring(eq + 1);
			form[Unescape(key)] = Unescape(value);
		}
		return form;
	}

	static string Unescape(string text)
	{
		return Uri.UnescapeDataString(text.Replace('+', ' '));
	}

	static string FormForLog(Dictionary<string, string> form)
	{
		List<string> parts = new List<string>();
		foreach (KeyValuePair<string, string> pair in form)
		{
			string value = pair.Key == "password" ? "***" : pair.Value;
			if (value.Length > 24)
			{
				value = value.Substring(0, 24) + "...";
			}
			parts.Add(pair.Key + "=" + value);
		}
		return string.Join("&", parts);
	}
}
