// Stand-in for the game's server (HTTP host): the game reaches it as its HTTP proxy, so requests arrive in absolute form
// for api.videoapp.example / test.videoapp.example; it routes on the path's file name and answers images with a blank PNG.
using System.IO.Compression;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Server;

public static class ServerHost
{
	static readonly JsonSerializerOptions answerOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
	static readonly byte[] blankPng = MakePng(8, 8);

	/// <summary>Args: --urls http://127.0.0.1:PORT, optional --seed path (default seed.json next to the assembly).</summary>
	public static WebApplication Build(string[] args)
	{
		WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
		builder.Logging.SetMinimumLevel(LogLevel.Warning);
		WebApplication app = builder.Build();
		State state = new State(builder.Configuration["seed"] ?? Path.Combine(AppContext.BaseDirectory, "seed.json"));
		app.Run(context => Answer(context, state));
		return app;
	}

	static async Task Answer(HttpContext context, State state)
	{
		HttpRequest request = context.Request;
		string path = request.Path.Value ?? string.Empty;
		string file = path.Substring(path.LastIndexOf('/') + 1).ToLowerInvariant();
		if (HttpMethods.IsGet(request.Method) && file == "token.php")
		{
			string token;
			lock (state) { token = state.NewToken(); }
			await context.Response.WriteAsync(token);
		}
		else if (HttpMethods.IsPost(request.Method) && (file == "index_nontondb.php" || file == "index_nwof.php"))
		{
			IFormCollection form = request.HasFormContentType ? await request.ReadFormAsync() : FormCollection.Empty;
			string answer;
			lock (state) { answer = Events.Handle(state, form["data"], form["action"], form["tokenkey"]).ToJsonString(answerOptions); }
			context.Response.ContentType = "application/json; charset=utf-8";
			await context.Response.WriteAsync(answer);
		}
		else if (HttpMethods.IsGet(request.Method) && new[] { ".png", ".jpg", ".jpeg", ".gif" }.Contains(Path.GetExtension(file)))
		{
			context.Response.ContentType = "image/png";
			await context.Response.Body.WriteAsync(blankPng);
		}
		else
		{
			context.Response.StatusCode = 404;
		}
	}

	// A blank (transparent) RGBA PNG of the given size.
	static byte[] MakePng(int width, int height)
	{
		MemoryStream pixels = new MemoryStream();
		using (ZLibStream zlib = new ZLibStream(pixels, CompressionLevel.Optimal, true))
		{
			zlib.Write(new byte[height * (width * 4 + 1)]);
		}
		MemoryStream png = new MemoryStream();
		png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
		Chunk(png, "IHDR", [.. BigEndian(width), .. BigEndian(height), 8, 6, 0, 0, 0]);
		Chunk(png, "IDAT", pixels.ToArray());
		Chunk(png, "IEND", []);
		return png.ToArray();
	}

	static void Chunk(Stream png, string type, byte[] data)
	{
		byte[] typed = [.. Encoding.ASCII.GetBytes(type), .. data];
		uint crc = 0xFFFFFFFF;
		foreach (byte b in typed)
		{
			crc ^= b;
			for (int k = 0; k < 8; k++) { crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1; }
		}
		png.Write(BigEndian(data.Length));
		png.Write(typed);
		png.Write(BigEndian((int)~crc));
	}

	static byte[] BigEndian(int value) => [(byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value];
}
