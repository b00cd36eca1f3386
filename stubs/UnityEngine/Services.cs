// Stand-in for the Unity engine (UnityEngine): time, input, preferences, resources, the web and the application.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;

namespace UnityEngine {

	public static class Time {
		public static float deltaTime { get { return (float)Host.frame; } }
		public static float time { get { return (float)Host.now; } }
	}

	public static class Screen {
		public static int width { get { return 640; } }
		public static int height { get { return 960; } }
	}

	public enum KeyCode {
		None,
		Escape
	}

	public static class Input {
		internal static bool mouseDown;
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; internal set; }

		public static bool GetMouseButtonDown(int button) {
			return button == 0 && mouseDown;
		}

		public static bool GetKey(KeyCode key) {
			return held.Contains(key);
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine("log " + message);
		}

		public static void LogError(object message) {
			Console.WriteLine("error " + message);
		}
	}

	/// <summary>Kept in the JSON file that PLAYERPREFS_FILE names, so they last from run to run.</summary>
	public static class PlayerPrefs {
		static Dictionary<string, object> values;

		static string FilePath {
			get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? Path.Combine(AppContext.BaseDirectory, "playerprefs.json"); }
		}

		static Dictionary<string, object> Values {
			get {
				if (values == null) {
					values = new Dictionary<string, object>();
					if (File.Exists(FilePath)) {
						foreach (JsonProperty p in JsonDocument.Parse(File.ReadAllText(FilePath)).RootElement.EnumerateObject()) {
							values[p.Name] = p.Value.ValueKind == JsonValueKind.Number ? (object)p.Value.GetInt32() : p.Value.GetString();
						}
					}
				}
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) {
			return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "") {
			return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		}

		public static bool HasKey(string key) {
			return Values.ContainsKey(key);
		}

		public static void SetInt(string key, int value) {
			Values[key] = value;
			Save();
		}

		public static void SetString(string key, string value) {
			Values[key] = value;
			Save();
		}

		public static void Save() {
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
		}
	}

	public class TextAsset : Object {
		public string text { get; internal set; }
	}

	public static class Resources {
		public static Object Load(string path) {
			if (Host.assets.TryGetValue(path, out Object asset)) return asset;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (!File.Exists(file)) return null;
			return new TextAsset { name = path, text = File.ReadAllText(file) };
		}
	}

	/// <summary>A request made at once in the constructor, over http or from a file.</summary>
	public class WWW {
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		public byte[] bytes { get; private set; }
		public string error { get; private set; }
		public string text { get { return bytes == null ? string.Empty : Encoding.UTF8.GetString(bytes); } }

		/// <summary>
		/// Blocks until the whole request is done, unlike Unity's WWW, which returns at once and
		/// loads in the background until isDone.
		/// </summary>
		public WWW(string url) {
			try {
				if (url.StartsWith("file://")) {
					bytes = File.ReadAllBytes(new Uri(url).LocalPath);
				} else {
					HttpResponseMessage answer = client.GetAsync(url).Result;
					bytes = answer.Content.ReadAsByteArrayAsync().Result;
					if (!answer.IsSuccessStatusCode) error = (int)answer.StatusCode + " " + answer.ReasonPhrase;
				}
			} catch (Exception e) {
				error = (e.InnerException ?? e).Message;
			}
		}

		public void LoadImageIntoTexture(Texture2D texture) {
			bool png = bytes != null && bytes.Length > 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G';
			// Only the size is set, read big-endian from the PNG header at offsets 16 and 20. No
			// pixels are loaded into the texture, as Unity would.
			texture.width = png ? ReadInt(16) : 8;
			texture.height = png ? ReadInt(20) : 8;
		}

		int ReadInt(int at) {
			return bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3];
		}

		public static string EscapeURL(string s) {
			return WebUtility.UrlEncode(s);
		}
	}

	public enum NetworkReachability {
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public static class Application {
		public static int targetFrameRate;

		/// <summary>Online unless ENGINE_OFFLINE is set.</summary>
		internal static bool Offline {
			get { return Environment.GetEnvironmentVariable("ENGINE_OFFLINE") != null; }
		}

		public static NetworkReachability internetReachability {
			get { return Offline ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
		}

		public static void OpenURL(string url) {
			// Prints the address where Unity would open it.
			Console.WriteLine("url " + url);
		}

		public static void LoadLevel(string name) {
			Host.RequestLevel(name);
		}

		public static void Quit() {
			Host.quitPending = true;
		}
	}

	public struct NetworkPlayer {
		public string ipAddress {
			get {
				if (!Application.Offline) {
					foreach (NetworkInterface n in NetworkInterface.GetAllNetworkInterfaces()) {
						if (n.NetworkInterfaceType == NetworkInterfaceType.Loopback) continue;
						foreach (UnicastIPAddressInformation a in n.GetIPProperties().UnicastAddresses) {
							if (a.Address.AddressFamily == AddressFamily.InterNetwork) return a.Address.ToString();
						}
					}
					return "0.0.0.0";
				}
				return "127.0.0.1";
			}
		}
	}

	public static class Network {
		public static NetworkPlayer player { get { return new NetworkPlayer(); } }
	}
}
