// Stand-in for the game's score server (the ScoreHandler service that SettingsManager's host URL
// names). A console program bound to 127.0.0.1 on the port it is given; the game reaches it through
// the http_proxy setting, so it answers whatever host the request names. It keeps each user's best
// score per level in memory and answers a plain number, the rank:
//   ?Action=AddScore&UserID=&LevelName=&Android=&Score=  the rank of the user's best after this score
//   ?Action=GetScore&UserID=&LevelName=&Android=         the user's rank on the level, 0 when none
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public class ScoreServer
{
	readonly Dictionary<string, Dictionary<string, int>> bestScores = new Dictionary<string, Dictionary<string, int>>();
	readonly TcpListener listener;

	public static void Main(string[] args)
	{
		ScoreServer server = new ScoreServer(int.Parse(args[0]));
		Console.WriteLine("Score server stand-in on 127.0.0.1:" + server.Port);
		server.Serve().Wait();
	}

	public ScoreServer(int port)
	{
		listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
	}

	public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

	public async Task Serve()
	{
		while (true)
		{
			TcpClient client = await listener.AcceptTcpClientAsync();
			_ = Task.Run(() => Answer(client));
		}
	}

	void Answer(TcpClient client)
	{
		using (client)
		using (NetworkStream stream = client.GetStream())
		{
			StreamReader reader = new StreamReader(stream, Encoding.ASCII);
			string requestLine = reader.ReadLine() ?? "";
			while (!string.IsNullOrEmpty(reader.ReadLine()))
			{
			}
			// The target is absolute through a proxy ("GET http://host/path?query HTTP/1.1"), else a path.
			string[] parts = requestLine.Split(' ');
			string target = parts.Length > 1 ? parts[1] : "";
			string body = Handle(target.Contains('?') ? target.Substring(target.IndexOf('?') + 1) : "");
			byte[] content = Encoding.ASCII.GetBytes(body);
			byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/plain\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n");
			stream.Write(head, 0, head.Length);
			stream.Write(content, 0, content.Length);
		}
	}

	/// <summary>Answers one query string with the rank, 1 for the best score on the level.</summary>
	public string Handle(string query)
	{
		Dictionary<string, string> values = new Dictionary<string, string>();
		foreach (string pair in query.Split('&'))
		{
			int split = pair.IndexOf('=');
			if (split > 0)
				values[pair.Substring(0, split)] = Uri.UnescapeDataString(pair.Substring(split + 1));
		}
		string action, user, level;
		values.TryGetValue("Action", out action);
		values.TryGetValue("UserID", out user);
		values.TryGetValue("LevelName", out level);
		if (user == null || level == null)
			return "0";

		lock (bestScores)
		{
			Dictionary<string, int> scores;
			if (!bestScores.TryGetValue(level, out scores))
				bestScores[level] = scores = new Dictionary<string, int>();

			int score, best;
			if (action == "AddScore" && values.ContainsKey("Score") && int.TryParse(values["Score"], out score))
				scores[user] = scores.TryGetValue(user, out best) ? Math.Max(best, score) : score;
			else if (action != "GetScore")
				return "0";

			if (!scores.TryGetValue(user, out best))
				return "0";
			return (1 + scores.Values.Count(other => other > best)).ToString();
		}
	}
}
