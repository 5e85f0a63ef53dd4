// Stand-in for the game's center server, on 127.0.0.1: the version file, the asset bundles (zips of
// the folders in bundles/), the engine bundle with the GameEngine stand-in, and the device report.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

public class Center {
	const string Platform = "/res/player/", EngineBundle = "engine.unity3d";
	static readonly string Bundles = Path.Combine(AppContext.BaseDirectory, "bundles");
	readonly HttpListener listener = new HttpListener();
	readonly int port;

	public static void Main(string[] args) {
		Start(args.Length > 0 ? int.Parse(args[0]) : 7000);
		Thread.Sleep(Timeout.Infinite);
	}

	Center(int port) { this.port = port; }

	public static Center Start(int port) {
		Center center = new Center(port);
		center.listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		center.listener.Start();
		new Thread(center.Serve) { IsBackground = true }.Start();
		Console.WriteLine("Center stand-in on 127.0.0.1:" + port);
		return center;
	}

	public void Stop() { listener.Close(); }

	// A client that went away, or the listener's close, ends that request only.
	void Serve() {
		while (listener.IsListening) {
			try {
				HttpListenerContext context = listener.GetContext();
				byte[] body = Answer(context.Request);
				context.Response.StatusCode = body == null ? 404 : 200;
				if (body != null) context.Response.OutputStream.Write(body);
				context.Response.Close();
			} catch (Exception) {
			}
		}
	}

	byte[] Answer(HttpListenerRequest request) {
		string path = request.Url.AbsolutePath;
		if (request.HttpMethod == "GET" && path == "/center/game/url") {
			string bundles = string.Join("", Directory.GetDirectories(Bundles).OrderBy(d => d).Select(d => Path.GetFileName(d) + ".1.0\n"));
			return Encoding.UTF8.GetBytes("http://127.0.0.1:" + port + "/res/\n" + EngineBundle + "\n" + bundles);
		}
		if (request.HttpMethod == "GET" && path == Platform + EngineBundle) {
			return Zip(new[] { Path.Combine(AppContext.BaseDirectory, "GameEngine.dll") }, "GameEngine.bytes");
		}
		if (request.HttpMethod == "GET" && path.StartsWith(Platform)) {
			string folder = Path.Combine(Bundles, path.Substring(Platform.Length).Split('.')[0]);
			return Directory.Exists(folder) ? Zip(Directory.GetFiles(folder), null) : null;
		}
		if (request.HttpMethod == "POST" && path == "/center/device.jsp") {
			var form = HttpUtility.ParseQueryString(new StreamReader(request.InputStream).ReadToEnd());
			Console.WriteLine("device session: " + form["session"] + "\ndevice info:\n" + form["info"]);
			return Encoding.UTF8.GetBytes("OK");
		}
		return null;
	}

	// An asset bundle of the engine stand-in: a zip of the files, under their own names or the one given.
	static byte[] Zip(string[] files, string name) {
		MemoryStream bytes = new MemoryStream();
		using (ZipArchive zip = new ZipArchive(bytes, ZipArchiveMode.Create)) {
			foreach (string file in files) zip.CreateEntryFromFile(file, name ?? Path.GetFileName(file));
		}
		return bytes.ToArray();
	}
}
