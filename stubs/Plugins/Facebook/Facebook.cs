// Stand-in for the Facebook SDK (Facebook.Unity, Facebook.MiniJSON): a sign-in service that signs in the
// test user described by a JSON settings file (FACEBOOK_TEST_USER_FILE, default facebook-user.json next
// to the Game assembly) and answers the game's Graph queries from it. Own code; callbacks run at once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

namespace Facebook.MiniJSON
{
}

namespace Facebook.Unity
{
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod { GET, POST }

	public interface IResult
	{
		string Error { get; }
		bool Cancelled { get; }
		string RawResult { get; }
	}

	public interface IGraphResult : IResult
	{
	}

	class GraphResult : IGraphResult
	{
		public string Error { get; set; }
		public bool Cancelled { get; set; }
		public string RawResult { get; set; }
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; internal set; }
		public string UserId { get; internal set; }
		public string TokenString { get; internal set; }
	}

	public static class FB
	{
		static JsonObject user;
		static List<string> granted = new List<string>();
		static int postCount;

		static FB() { Engine.onReset += SignOut; }

		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

		static void SignOut()
		{
			IsInitialized = false;
			AccessToken.CurrentAccessToken = null;
			user = null;
			granted.Clear();
		}

		public static void Init(Action onInitComplete)
		{
			IsInitialized = true;
			if (onInitComplete != null) onInitComplete();
		}

		/// <summary>
		/// Does nothing here, whereas the Facebook SDK's ActivateApp logs an app activation event.
		/// </summary>
		public static void ActivateApp()
		{
		}

		public static void LogInWithReadPermissions(List<string> permissions, FacebookDelegate<IResult> callback)
		{
			GraphResult result = new GraphResult();
			string file = Environment.GetEnvironmentVariable("FACEBOOK_TEST_USER_FILE");
			if (string.IsNullOrEmpty(file))
				file = Path.Combine(Path.GetDirectoryName(typeof(FB).Assembly.Location), "facebook-user.json");
			try
			{
				user = JsonNode.Parse(File.ReadAllText(file), null, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip }) as JsonObject;
			}
			catch (Exception e)
			{
				user = null;
				result.Error = "test user file " + file + ": " + e.Message;
			}
			if (user != null)
			{
				string id = Field("id");
				AccessToken.CurrentAccessToken = new AccessToken { UserId = id, TokenString = "test-token-" + id };
				granted = permissions != null ? new List<string>(permissions) : new List<string>();
				JsonObject raw = new JsonObject { ["user_id"] = id, ["access_token"] = "test-token-" + id, ["granted_permissions"] = string.Join(",", granted) };
				result.RawResult = raw.ToJsonString();
			}
			else
			{
				if (result.Error == null) result.Error = "test user file " + file + " holds no JSON object";
				result.RawResult = "{}";
			}
			if (callback != null) callback(result);
		}

		/// <summary>
		/// formData is ignored here, whereas the Facebook SDK sends it with the request.
		/// </summary>
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, Dictionary<string, string> formData = null)
		{
			Answer(query, method, callback);
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, WWWForm formData)
		{
			Answer(query, method, callback);
		}

		static string Field(string key)
		{
			JsonNode v = user == null ? null : user[key];
			return v == null ? "" : v.ToString();
		}

		static void Answer(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
		{
			GraphResult result = new GraphResult { RawResult = "{}" };
			int q = query.IndexOf('?');
			string path = (q < 0 ? query : query.Substring(0, q)).Trim('/');
			string fields = "";
			if (q >= 0)
				foreach (string pair in query.Substring(q + 1).Split('&'))
					if (pair.StartsWith("fields=")) fields = pair.Substring(7);

			if (!IsLoggedIn)
			{
				result.Error = "An active access token must be used to query information about the current user.";
				result.RawResult = "{\"error\":{\"message\":\"" + result.Error + "\",\"code\":2500}}";
			}
			else if (method == HttpMethod.POST)
			{
				result.RawResult = path.EndsWith("scores") ? "{\"success\":true}"
					: new JsonObject { ["id"] = Field("id") + "_" + (++postCount) }.ToJsonString();
			}
			else if (path == "me")
			{
				result.RawResult = Me(fields).ToJsonString();
			}
			else if (path == "me/permissions")
			{
				JsonArray list = new JsonArray();
				foreach (string p in granted) list.Add(new JsonObject { ["permission"] = p, ["status"] = "granted" });
				result.RawResult = new JsonObject { ["data"] = list }.ToJsonString();
			}
			else if (path.EndsWith("/scores"))
			{
				result.RawResult = "{\"data\":[]}";
			}
			if (callback != null) callback(result);
		}

		// The user's own fields that the query names; friends: the test user has none.
		static JsonObject Me(string fields)
		{
			JsonObject me = new JsonObject();
			if (fields.Length == 0) fields = "id,name";
			int depth = 0, start = 0;
			for (int i = 0; i <= fields.Length; i++)
			{
				char c = i < fields.Length ? fields[i] : ',';
				if (c == '{' || c == '(') depth++;
				else if (c == '}' || c == ')') depth--;
				else if (c == ',' && depth == 0)
				{
					string name = fields.Substring(start, i - start);
					int end = name.IndexOfAny(new char[] { '.', '{', '(' });
					if (end >= 0) name = name.Substring(0, end);
					start = i + 1;
					if (name == "picture")
						me["picture"] = new JsonObject { ["data"] = new JsonObject { ["url"] = Field("picture"), ["is_silhouette"] = false } };
					else if (name == "friends")
						me["friends"] = new JsonObject { ["data"] = new JsonArray(), ["summary"] = new JsonObject { ["total_count"] = 0 } };
					else if (user.ContainsKey(name))
						me[name] = Field(name);
				}
			}
			if (!me.ContainsKey("id")) me["id"] = Field("id");
			return me;
		}
	}
}
