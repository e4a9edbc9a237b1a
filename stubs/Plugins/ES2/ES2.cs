// Replacement for Easy Save 2 (ES2, ES2Writer, ES2Reader): each save file keeps its tags as one JSON
// object in a file under Application.persistentDataPath. Own code, not Easy Save's.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

public class ES2
{
	// path is a file name, or "file?tag=key" to ask for one tag in the file.
	public static bool Exists(string path)
	{
		int at = path.IndexOf("?tag=", StringComparison.Ordinal);
		if (at < 0) return File.Exists(FullPath(path));
		JsonObject tags = Load(path.Substring(0, at));
		return tags.ContainsKey(path.Substring(at + 5));
	}

	internal static string FullPath(string file)
	{
		return Path.Combine(Application.persistentDataPath, file);
	}

	internal static JsonObject Load(string file)
	{
		string full = FullPath(file);
		if (!File.Exists(full)) return new JsonObject();
		return JsonNode.Parse(File.ReadAllText(full)) as JsonObject ?? new JsonObject();
	}
}

public class ES2Writer : IDisposable
{
	readonly string file;
	readonly Dictionary<string, JsonNode> pending = new Dictionary<string, JsonNode>();

	ES2Writer(string theFile) { file = theFile; }

	public static ES2Writer Create(string file) { return new ES2Writer(file); }

	public void Write<T>(T data, string tag) { pending[tag] = JsonSerializer.SerializeToNode(data); }

	// Merges the written tags into the file; tags written earlier by others stay.
	public void Save()
	{
		JsonObject tags = ES2.Load(file);
		foreach (KeyValuePair<string, JsonNode> kv in pending) tags[kv.Key] = kv.Value;
		string full = ES2.FullPath(file);
		Directory.CreateDirectory(Path.GetDirectoryName(full));
		File.WriteAllText(full, tags.ToJsonString());
		pending.Clear();
	}

	public void Dispose() { }
}

public class ES2Reader : IDisposable
{
	readonly JsonObject tags;

	ES2Reader(string file) { tags = ES2.Load(file); }

	public static ES2Reader Create(string file) { return new ES2Reader(file); }

	// A tag that is not in the file reads as the type's default.
	public T Read<T>(string tag)
	{
		JsonNode node;
		return tags.TryGetPropertyValue(tag, out node) && node != null ? node.Deserialize<T>() : default(T);
	}

	public List<T> ReadList<T>(string tag) { return Read<List<T>>(tag) ?? new List<T>(); }

	public void Dispose() { }
}
