// Stand-in for Unity's engine (UnityEngine): WWW and WWWForm doing real HTTP (HttpClient, proxy from http_proxy) and
// file:// reads, asynchronously; polled by frames. Stand-in written for this project, not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		static HttpClient client;
		readonly Task task;
		byte[] data = new byte[0];
		string failure;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			task = Run(url, form);
			Engine.downloads.Add(this);
		}

		internal static void DropClient() { client = null; }

		static HttpClient Client
		{
			get
			{
				if (client == null)
				{
					string proxy = Environment.GetEnvironmentVariable("http_proxy");
					if (string.IsNullOrEmpty(proxy)) proxy = Environment.GetEnvironmentVariable("HTTP_PROXY");
					HttpClientHandler handler = new HttpClientHandler { UseProxy = !string.IsNullOrEmpty(proxy) };
					if (handler.UseProxy) handler.Proxy = new WebProxy(proxy);
					client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(60) };
				}
				return client;
			}
		}

		async Task Run(string url, WWWForm form)
		{
			try
			{
				if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
				{
					data = await File.ReadAllBytesAsync(new Uri(url).LocalPath);
					return;
				}
				HttpClient http = Client;
				using (HttpResponseMessage response = form == null ? await http.GetAsync(url) : await http.PostAsync(url, form.ToContent()))
				{
					data = await response.Content.ReadAsByteArrayAsync();
					if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception ex)
			{
				failure = ex.GetBaseException().Message;
				if (string.IsNullOrEmpty(failure)) failure = ex.GetType().Name;
			}
		}

		public bool isDone { get { return task.IsCompleted; } }

		public string error { get { return isDone ? failure : null; } }

		public byte[] bytes { get { return isDone ? data : new byte[0]; } }

		public string text
		{
			get
			{
				byte[] b = bytes;
				int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(b, skip, b.Length - skip);
			}
		}

		/// <summary>
		/// The texture only takes its size from the image header, or 8 by 8 when the header can't
		/// be read, and all its pixels stay zero. Unity decodes the image into the texture.
		/// </summary>
		public Texture2D texture { get { return Texture2D.FromImageHeader(bytes); } }

		public static string EscapeURL(string s) { return Uri.EscapeDataString(s).Replace("%20", "+"); }
	}

	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		readonly List<(string field, byte[] data, string fileName)> files = new List<(string, byte[], string)>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }

		public void AddBinaryData(string fieldName, byte[] contents, string fileName) { files.Add((fieldName, contents ?? new byte[0], fileName)); }

		internal HttpContent ToContent()
		{
			if (files.Count == 0) return new FormUrlEncodedContent(fields);
			MultipartFormDataContent content = new MultipartFormDataContent();
			foreach (KeyValuePair<string, string> f in fields) content.Add(new StringContent(f.Value, Encoding.UTF8), f.Key);
			foreach ((string field, byte[] data, string fileName) in files)
			{
				ByteArrayContent part = new ByteArrayContent(data);
				part.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
				content.Add(part, field, string.IsNullOrEmpty(fileName) ? "file.dat" : fileName);
			}
			return content;
		}
	}
}
