// Stand-in for the game's server, which is not rebuilt: a small HTTP server on 127.0.0.1 that the engine
// stand-in's WWW reaches as its proxy. It answers by file name: str_a.php makes a tweet text from the posted
// com and point; clear_update.php and hint_update.php record the posted fields; setting.xml is the settings
// document, read from the data file beside this one.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;

public static class GameServer
{
	/// <summary>What was posted, by file name, in order.</summary>
	public static readonly List<KeyValuePair<string, Dictionary<string, string>>> Received = new List<KeyValuePair<string, Dictionary<string, string>>>();
	/// <summary>The settings document served; null: the data file beside this one.</summary>
	public static string Settings;
	static TcpListener listener;

	/// <summary>Starts once on the port given (0: any free one) and returns its address, for Host.Proxy.</summary>
	public static string Start(int port = 0)
	{
		if (listener == null)
		{
			listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}
		return "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
	}

	static void Serve()
	{
		while (true)
		{
			using (TcpClient client = listener.AcceptTcpClient())
			{
				try { Answer(client.GetStream()); }
				catch (IOException) { }
			}
		}
	}

	static void Answer(Stream stream)
	{
		var head = new StringBuilder();
		while (!head.ToString().EndsWith("\r\n\r\n"))
		{
			int b = stream.ReadByte();
			if (b < 0) return;
			head.Append((char)b);
		}
		string[] lines = head.ToString().Split("\r\n");
		string target = lines[0].Split(' ')[1];
		int length = lines.Where(l => l.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
			.Select(l => int.Parse(l.Substring(15).Trim())).FirstOrDefault();
		byte[] body = new byte[length];
		for (int read = 0; read < length;) read += stream.Read(body, read, length - read);

		var fields = new Dictionary<string, string>();
		var form = HttpUtility.ParseQueryString(Encoding.UTF8.GetString(body));
		foreach (string key in form.AllKeys) fields[key] = form[key];
		string file = new Uri(new Uri("http://localhost"), target).AbsolutePath.Split('/').Last();
		lock (Received) Received.Add(new KeyValuePair<string, Dictionary<string, string>>(file, fields));

		int status = 200;
		string text;
		switch (file)
		{
			case "str_a.php":
				text = TweetText(fields);
				break;
			case "clear_update.php":
			case "hint_update.php":
				text = "OK";
				break;
			case "setting.xml":
				text = Settings ?? File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "GameServer", "setting.xml"));
				break;
			default:
				status = 404;
				text = "Not Found";
				break;
		}
		byte[] answer = Encoding.UTF8.GetBytes(text);
		byte[] header = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + (status == 200 ? " OK" : " Not Found") +
			"\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: " + answer.Length + "\r\nConnection: close\r\n\r\n");
		stream.Write(header, 0, header.Length);
		stream.Write(answer, 0, answer.Length);
	}

	/// <summary>The tweet for a stage (com, 0 outside the stages) and the best score (point), if posted.</summary>
	static string TweetText(Dictionary<string, string> fields)
	{
		string com = fields.TryGetValue("com", out string c) ? c : "0";
		string text = com == "0" ? "Playing the temple escape game!" : "Escaped from room " + com + " of the temple!";
		if (fields.TryGetValue("point", out string point)) text += " Best: room " + point + ".";
		return text + " #escape";
	}
}
