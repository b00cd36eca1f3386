/*
 * Drives the program from xUnit. A Run collects setup (a prefs file, an optional local server fed
 * from appdata.json, an offline flag). PlayScene passes these on through environment variables,
 * loads Runner.dll into a new load context and invokes Program.Run. It hands Program.Run a Steps
 * reader that gives out string commands and runs Action<Run> steps between them, and the printed
 * text is captured into Output. The reflection helpers resolve names against the most recently
 * loaded assembly, so they need a PlayScene first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Loader;
using System.Text.Json.Nodes;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the program as a player starts it: a fresh load of the program (so nothing static
/// carries over), its own PlayerPrefs file, the server stand-in when asked for, the start's
/// commands one a line, and all that it printed. A step that is an Action runs between commands.
/// </summary>
public sealed class Run : IDisposable {
	/// <summary>
	/// Unique per instance, so runs never share prefs; the server data file sits beside it with a
	/// .data suffix.
	/// </summary>
	public readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
	/// <summary>
	/// Appended by each PlayScene, so Count sees every play of this run together.
	/// </summary>
	public string Output = string.Empty;
	Assembly program;
	VPrizesServer.Server server;
	string serverUrl;
	bool offline;

	public Run Prefs(params (string key, object value)[] values) {
		JsonObject o = new JsonObject();
		foreach ((string key, object value) in values) o[key] = JsonValue.Create(value);
		File.WriteAllText(PrefsFile, o.ToJsonString());
		return this;
	}

	public Run Server(Action<JsonObject> edit = null) {
		JsonObject data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "appdata.json"))).AsObject();
		edit?.Invoke(data);
		string file = PrefsFile + ".data";
		File.WriteAllText(file, data.ToJsonString());
		// Binding port 0 lets the OS pick a free loopback port, which is read back and released
		// for the server.
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		server = new VPrizesServer.Server(port, file);
		server.Start();
		serverUrl = server.BaseUrl;
		return this;
	}

	public Run Offline() {
		offline = true;
		return this;
	}

	public string PlayScene(string scene, params object[] steps) {
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", PrefsFile);
		Environment.SetEnvironmentVariable("VPRIZES_SERVER", serverUrl);
		// A null value removes the variable, so an earlier offline setting does not leak into this
		// run.
		Environment.SetEnvironmentVariable("ENGINE_OFFLINE", offline ? "1" : null);
		// Each call loads a fresh copy, replacing program, so statics start over and later
		// reflection sees this load.
		program = new AssemblyLoadContext(null).LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, "Runner.dll"));
		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(TextWriter.Synchronized(output));
		try {
			program.GetType("Program").GetMethod("Run").Invoke(null, new object[] { scene, new Steps(this, steps) });
		} finally {
			// Restored in finally even when Program.Run throws, so later runs print to the real
			// console.
			Console.SetOut(console);
		}
		Output += output.ToString();
		return Output;
	}

	public string Play(params object[] steps) {
		return PlayScene("Boot", steps);
	}

	public int Pref(string key) {
		JsonNode v = JsonNode.Parse(File.ReadAllText(PrefsFile))[key];
		// A missing key reads as 0.
		return v == null ? 0 : (int)v;
	}

	public string PrefString(string key) {
		return (string)JsonNode.Parse(File.ReadAllText(PrefsFile))[key];
	}

	public int Count(string line) {
		// Trims a trailing \r so CRLF output still matches; only whole, exact lines count.
		return Output.Split('\n').Count(l => l.TrimEnd('\r') == line);
	}

	/// <summary>A static member path of the program, e.g. "GameManager.instance.currentScore".</summary>
	public object Get(string path) {
		(object target, Type type, string[] rest) = Resolve(path, 0);
		// For "GameManager.instance.currentScore", Resolve finds the type GameManager and leaves
		// instance, currentScore, read first as a static member, then on the instance, preferring
		// a field over a property; a null midway leaves type null so the next part fails.
		foreach (string part in rest) {
			FieldInfo f = type.GetField(part, any);
			target = f != null ? f.GetValue(target) : type.GetProperty(part, any).GetValue(target);
			type = target?.GetType();
		}
		return target;
	}

	public object Call(string path, params object[] args) {
		(object target, Type type, string name) = Member(path);
		// Takes the first method with that name and argument count; arguments are not converted,
		// so callers pass exact types such as double.
		return type.GetMethods(any).First(x => x.Name == name && x.GetParameters().Length == args.Length).Invoke(target, args);
	}

	public void Set(string path, object value) {
		(object target, Type type, string name) = Member(path);
		FieldInfo f = type.GetField(name, any);
		// Enum fields take their value as a name string.
		f.SetValue(target, f.FieldType.IsEnum ? Enum.Parse(f.FieldType, (string)value) : value);
	}

	const BindingFlags any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance | BindingFlags.FlattenHierarchy;

	(object, Type, string[]) Resolve(string path, int keep) {
		string[] parts = path.Split('.');
		// Tries the longest dotted prefix first, leaving out the last keep parts, and throws if no
		// prefix names a type.
		for (int i = parts.Length - keep; i > 0; i--) {
			Type type = program.GetType(string.Join(".", parts.Take(i)));
			if (type != null) return (null, type, parts.Skip(i).ToArray());
		}
		throw new ArgumentException(path);
	}

	(object, Type, string) Member(string path) {
		int dot = path.LastIndexOf('.');
		(object target, Type type, string[] rest) = Resolve(path.Substring(0, dot), 0);
		// When the part before the last dot is only a type, the member is static and target stays
		// null; otherwise that path is evaluated to an instance.
		if (rest.Length > 0) {
			target = Get(path.Substring(0, dot));
			type = target.GetType();
		}
		return (target, type, path.Substring(dot + 1));
	}

	/// <summary>The positions of the active objects of that name in the running scene.</summary>
	public List<(float x, float y)> Positions(string name) {
		List<(float, float)> found = new List<(float, float)>();
		// Keeps only active objects with exactly that name.
		foreach (object g in (System.Collections.IEnumerable)Get("UnityEngine.Host.objects")) {
			if ((string)Get(g, "name") != name || !(bool)Get(g, "activeInHierarchy")) continue;
			object p = Get(Get(g, "transform"), "position");
			found.Add(((float)Get(p, "x"), (float)Get(p, "y")));
		}
		return found;
	}

	static object Get(object o, string member) {
		FieldInfo f = o.GetType().GetField(member, any);
		return f != null ? f.GetValue(o) : o.GetType().GetProperty(member, any).GetValue(o);
	}

	public void On(string typeEvent, Action handler) {
		string[] parts = typeEvent.Split('.');
		// Expects exactly "Type.Event" naming a static event, so the handler is added with no
		// target.
		program.GetType(parts[0]).GetEvent(parts[1]).AddEventHandler(null, handler);
	}

	/// <summary>Whether an object of that name is active in the running scene.</summary>
	public bool Active(string name) {
		return program.GetType("UnityEngine.GameObject").GetMethod("Find").Invoke(null, new object[] { name }) != null;
	}

	public void Dispose() {
		server?.Stop();
		// File.Delete does not throw for an absent file, so runs without Prefs or Server dispose
		// cleanly.
		File.Delete(PrefsFile);
		File.Delete(PrefsFile + ".data");
	}

	sealed class Steps : TextReader {
		readonly Run run;
		readonly Queue<object> steps;

		public Steps(Run run, object[] steps) {
			this.run = run;
			this.steps = new Queue<object>(steps);
		}

		/// <summary>
		/// Strings are the program's next commands; an Action&lt;Run&gt; runs when the program asks
		/// for a line, so it sees the state left by the commands before it, and null ends input.
		/// </summary>
		public override string ReadLine() {
			while (steps.Count > 0) {
				object step = steps.Dequeue();
				if (step is string line) return line;
				((Action<Run>)step)(run);
			}
			return null;
		}
	}
}
