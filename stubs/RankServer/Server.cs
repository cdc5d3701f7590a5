// A stand-in for the game's rank server: HTTP/1.1 on 127.0.0.1, the leaderboard calls answered from memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading.Tasks;

namespace RankServer{
	// Answers proxy-form ("POST http://any.host/?/score/report/...") and origin-form ("POST /?/...")
	// requests alike: the part after "?/" picks the call, its first two segments name it.
	public class Server : IDisposable{
		// API_ReturnCodes
		const int NORMAL = 10, ARGS_ERROR = -1001, DATA_NOT_EXIST = -1004;

		class Player{ public string uid; public string name; public long? score; }

		static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions{ Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		private TcpListener _listener;
		// rid -> uid -> player, in first-seen order; guarded by itself
		private Dictionary<string, Dictionary<string, Player>> _boards = new Dictionary<string, Dictionary<string, Player>>();

		public int Port{ get; private set; }

		// Port 0 takes a free port; Port tells which.
		public static Server Start(int port){
			var server = new Server(port);
			Console.WriteLine("rank server listening on 127.0.0.1:" + server.Port);
			return server;
		}

		private Server(int port){
			_listener = new TcpListener(IPAddress.Loopback, port);
			_listener.Start();
			Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
			Task.Run(AcceptLoop);
		}

		public void Stop(){ _listener.Stop(); }
		public void Dispose(){ Stop(); }

		private async Task AcceptLoop(){
			while(true){
				TcpClient client;
				try{ client = await _listener.AcceptTcpClientAsync(); }catch(Exception){ return; }
				_ = Task.Run(() => Serve(client));
			}
		}

		private void Serve(TcpClient client){
			using(client){
				try{
					client.ReceiveTimeout = 10000;
					var net = client.GetStream();
					var stream = new BufferedStream(net);
					string[] request = ReadLine(stream).Split(' ');
					if(request.Length != 3){ return; }
					var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
					for(string line; (line = ReadLine(stream)) != "";){
						int colon = line.IndexOf(':');
						if(colon > 0){ headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim(); }
					}
					string value;
					if(headers.TryGetValue("Expect", out value) && value.Equals("100-continue", StringComparison.OrdinalIgnoreCase)){
						net.Write(Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"));
					}
					byte[] body = ReadBody(stream, headers);

					// Proxy form: drop "http://host:port"; only the path and query count.
					string target = request[1];
					int scheme = target.IndexOf("://");
					if(scheme >= 0){
						int slash = target.IndexOf('/', scheme + 3);
						target = slash < 0 ? "/" : target.Substring(slash);
					}
					int q = target.IndexOf("?/");
					string[] call = q < 0 ? new string[0] : target.Substring(q + 2).Split('/');
					string name = call.Length >= 2 ? call[0] + "/" + call[1] : "";
					string answer = JsonSerializer.Serialize(Answer(name, ParseForm(body)), jsonOptions);
					Console.WriteLine(request[0] + " " + target + " -> " + answer);

					byte[] data = Encoding.UTF8.GetBytes(answer);
					string head = "HTTP/1.1 200 OK\r\nContent-Type: application/json; charset=utf-8\r\nContent-Length: " + data.Length + "\r\nConnection: close\r\n\r\n";
					net.Write(Encoding.ASCII.GetBytes(head));
					net.Write(data);
					net.Flush();
				}catch(Exception e){
					Console.WriteLine("rank server: " + e.Message);
				}
			}
		}

		private static string ReadLine(Stream stream){
			var line = new StringBuilder();
			for(int b; (b = stream.ReadByte()) != '\n';){
				if(b < 0){ throw new IOException("connection closed"); }
				if(b != '\r'){ line.Append((char)b); }
			}
			return line.ToString();
		}

		// Content-Length or chunked; none: no body.
		private static byte[] ReadBody(Stream stream, Dictionary<string, string> headers){
			var body = new MemoryStream();
			string value;
			if(headers.TryGetValue("Transfer-Encoding", out value) && value.IndexOf("chunked", StringComparison.OrdinalIgnoreCase) >= 0){
				for(int size; (size = Convert.ToInt32(ReadLine(stream).Split(';')[0].Trim(), 16)) > 0;){
					ReadExactly(stream, body, size);
					ReadLine(stream);
				}
				while(ReadLine(stream) != ""){}
			}else if(headers.TryGetValue("Content-Length", out value)){
				ReadExactly(stream, body, int.Parse(value));
			}
			return body.ToArray();
		}

		private static void ReadExactly(Stream stream, MemoryStream to, int count){
			byte[] buffer = new byte[count];
			stream.ReadExactly(buffer, 0, count);
			to.Write(buffer, 0, count);
		}

		// application/x-www-form-urlencoded, UTF-8
		private static Dictionary<string, string> ParseForm(byte[] body){
			var form = new Dictionary<string, string>();
			foreach(string pair in Encoding.UTF8.GetString(body).Split('&', StringSplitOptions.RemoveEmptyEntries)){
				int eq = pair.IndexOf('=');
				string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
				form[key] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
			}
			return form;
		}

		private static object Reply(int ret, object msg){ return new { ret, msg }; }

		private object Answer(string call, Dictionary<string, string> form){
			string[] need;
			switch(call){
				case "user/authenticate": need = new[]{ "rid", "uid" }; break;
				case "score/report": need = new[]{ "rid", "uid", "score" }; break;
				case "score/load_scores": need = new[]{ "rid", "uid", "only_self" }; break;
				case "user/load_users": need = new[]{ "rid", "pids" }; break;
				default: return Reply(ARGS_ERROR, "unknown call " + call);
			}
			foreach(string key in need){
				if(!form.ContainsKey(key)){ return Reply(ARGS_ERROR, "missing " + key); }
			}
			long score = 0;
			if(call == "score/report" && !long.TryParse(form["score"], out score)){ return Reply(ARGS_ERROR, "bad score"); }
			lock(_boards){
				Dictionary<string, Player> board;
				if(!_boards.TryGetValue(form["rid"], out board)){ _boards[form["rid"]] = board = new Dictionary<string, Player>(); }
				Player player;
				string uid = form.ContainsKey("uid") ? form["uid"] : null;
				if(uid != null){ board.TryGetValue(uid, out player); }else{ player = null; }
				// authenticate and report make the player on first sight
				if(player == null && (call == "user/authenticate" || call == "score/report")){ board[uid] = player = new Player{ uid = uid }; }
				// Players with a score, highest first; equal scores keep first-seen order.
				var ranked = board.Values.Where(p => p.score.HasValue).OrderByDescending(p => p.score.Value).ToList();
				switch(call){
					case "user/authenticate":
						return Reply(NORMAL, new { pid = uid, name = player.name ?? uid });
					case "score/report":
						if(!player.score.HasValue || score > player.score.Value){ player.score = score; }
						if(form.ContainsKey("name")){ player.name = form["name"]; }
						return Reply(NORMAL, new { pid = uid, score = player.score.Value });
					case "score/load_scores":
						IEnumerable<int> indexes;
						if(form["only_self"] == "1"){
							if(player == null){ return Reply(DATA_NOT_EXIST, "no player " + uid); }
							indexes = ranked.IndexOf(player) < 0 ? new int[0] : new[]{ ranked.IndexOf(player) };
						}else{
							// "start_end", both indexes included; a negative end counts from the last (-1).
							string[] range = (form.ContainsKey("range") ? form["range"] : "").Split('_');
							int start, end;
							if(range.Length != 2 || !int.TryParse(range[0], out start) || !int.TryParse(range[1], out end)){ return Reply(ARGS_ERROR, "bad range"); }
							if(end < 0){ end += ranked.Count; }
							start = Math.Max(start, 0);
							end = Math.Min(end, ranked.Count - 1);
							indexes = Enumerable.Range(start, Math.Max(end - start + 1, 0));
						}
						return Reply(NORMAL, indexes.Select(i => new { rank = i, score = ranked[i].score.Value, pid = ranked[i].uid }).ToList());
					default: // user/load_users
						var users = form["pids"].Split('_').Where(board.ContainsKey).Select(id => board[id]);
						return Reply(NORMAL, users.Select(p => new { pid = p.uid, name = p.name ?? p.uid }).ToList());
				}
			}
		}
	}
}
