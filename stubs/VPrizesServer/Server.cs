// Stands in for the VPrizes web service that the game's SDK (VPrizes.cs) talks to: init data, images, and the calls it reports.
using System;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace VPrizesServer {

	public class Server {

		private readonly string baseUrl;
		private readonly string data;
		private readonly HttpListener listener = new HttpListener();
		private Thread thread;
		private bool rewardDone;

		private static readonly byte[] png = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "placeholder.png"));

		public Server(int port, string dataFile) {
			baseUrl = "http://127.0.0.1:" + port + "/";
			data = File.ReadAllText(dataFile);
			listener.Prefixes.Add(baseUrl);
		}

		public string BaseUrl {
			get { return baseUrl; }
		}

		public void Start() {
			listener.Start();
			thread = new Thread(Serve);
			thread.IsBackground = true;
			thread.Start();
		}

		public void Stop() {
			listener.Close();
			if (thread != null) {
				thread.Join(2000);
			}
		}

		public static void Main(string[] args) {
			int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
			string dataFile = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "appdata.json");
			Server server = new Server(port, dataFile);
			server.Start();
			Console.WriteLine("VPrizes server on " + server.BaseUrl);
			Thread.Sleep(Timeout.Infinite);
		}

		// One request at a time, so what the server prints keeps the order of the calls.
		private void Serve() {
			while (true) {
				HttpListenerContext context;
				try {
					context = listener.GetContext();
				} catch (Exception) {
					return;
				}
				try {
					Handle(context);
				} catch (Exception e) {
					Console.Error.WriteLine("server error " + e.Message);
					try {
						context.Response.StatusCode = 500;
						context.Response.Close();
					} catch (Exception) {
					}
				}
			}
		}

		private void Handle(HttpListenerContext context) {
			string path = context.Request.Url.AbsolutePath.TrimStart('/');
			NameValueCollection query = context.Request.QueryString;
			HttpListenerResponse response = context.Response;

			if (path == "init") {
				Send(response, "application/json", Encoding.UTF8.GetBytes(InitAnswer()));
			} else if (path.StartsWith("img/")) {
				Send(response, "image/png", png);
			} else if (path == "play" || path == "register" || path == "redeem" || path == "skip" || path == "push") {
				StringBuilder line = new StringBuilder("server " + path);
				foreach (string key in query.AllKeys) {
					line.Append(' ').Append(key).Append('=').Append(query[key]);
				}
				Console.WriteLine(line.ToString());
				if (path == "redeem" || path == "skip") {
					rewardDone = true;
				}
				Send(response, "application/json", Encoding.UTF8.GetBytes("{\"ok\":\"1\"}"));
			} else {
				response.StatusCode = 404;
				response.Close();
			}
		}

		private string InitAnswer() {
			JsonObject json = JsonNode.Parse(data.Replace("{base}", baseUrl)).AsObject();
			DateTime now = DateTime.Now;
			JsonObject tournaments = json["tournaments"] as JsonObject;
			if (tournaments != null) {
				tournaments["stime"] = now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
				JsonArray current = tournaments["current"] as JsonArray;
				if (current != null) {
					foreach (JsonNode t in current) {
						t["ctEnddate"] = now.AddDays(1).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
					}
				}
			}
			if (rewardDone) {
				json.Remove("reward");
			}
			return json.ToJsonString();
		}

		private static void Send(HttpListenerResponse response, string type, byte[] body) {
			response.StatusCode = 200;
			response.ContentType = type;
			response.ContentLength64 = body.Length;
			response.OutputStream.Write(body, 0, body.Length);
			response.Close();
		}
	}
}
