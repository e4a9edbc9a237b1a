// Replacement for the SimpleJSON library, written over System.Text.Json (own code, not SimpleJSON's).
// A missing key or index gives a node that equals null, so chains such as n["a"]["b"].Value never throw.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		// Returns null when the text is empty or not JSON.
		public static JSONNode Parse(string aJSON)
		{
			if (string.IsNullOrWhiteSpace(aJSON)) return null;
			// Any JsonException gives null here. SimpleJSON's own parser accepts much malformed
			// text but throws on some, such as too many closing brackets.
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(aJSON, new JsonDocumentOptions { AllowTrailingCommas = true }))
				{
					return JSONNode.From(doc.RootElement);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}
	}

	public class JSONNode
	{
		static readonly JSONNode missing = new JSONNode(null, false);

		readonly string text;   // null for a missing key/index and for JSON null
		readonly bool isString;

		internal JSONNode(string theText, bool theIsString)
		{
			text = theText;
			isString = theIsString;
		}

		internal static JSONNode From(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Array:
					JSONArray arr = new JSONArray();
					foreach (JsonElement item in e.EnumerateArray()) arr.items.Add(From(item));
					return arr;
				case JsonValueKind.Object:
					JSONObject obj = new JSONObject();
					foreach (JsonProperty p in e.EnumerateObject()) obj.Set(p.Name, From(p.Value));
					return obj;
				case JsonValueKind.String: return new JSONNode(e.GetString(), true);
				case JsonValueKind.Null: return new JSONNode(null, false);
				default: return new JSONNode(e.GetRawText(), false);
			}
		}

		internal bool IsMissing { get { return text == null && !(this is JSONArray) && !(this is JSONObject); } }

		public virtual JSONNode this[int aIndex] { get { return missing; } }
		public virtual JSONNode this[string aKey] { get { return missing; } }
		public virtual int Count { get { return 0; } }

		// The text of a string, number or bool; "" when missing, null, an array or an object (ToString
		// gives the JSON text).
		public string Value { get { return text ?? ""; } }

		public JSONArray AsArray { get { return this as JSONArray; } }

		public int AsInt
		{
			get
			{
				double v;
				return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? (int)v : 0;
			}
		}

		public bool AsBool
		{
			get
			{
				bool v;
				return bool.TryParse(Value, out v) ? v : !string.IsNullOrEmpty(Value) && Value != "0";
			}
		}

		public static implicit operator string(JSONNode d) { return d == null ? null : d.Value; }

		static bool IsNil(object o) { return o == null || (o is JSONNode n && n.IsMissing); }

		public static bool operator ==(JSONNode a, object b)
		{
			if (IsNil(a) && IsNil(b)) return true;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(JSONNode a, object b) { return !(a == b); }

		public override bool Equals(object obj) { return this == obj; }

		public override int GetHashCode() { return base.GetHashCode(); }

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			Write(sb);
			return sb.ToString();
		}

		internal virtual void Write(StringBuilder sb)
		{
			if (text == null) sb.Append("null");
			else sb.Append(isString ? JsonSerializer.Serialize(text) : text);
		}
	}

	public class JSONArray : JSONNode
	{
		internal readonly List<JSONNode> items = new List<JSONNode>();

		public JSONArray() : base(null, false) { }

		public override JSONNode this[int aIndex]
		{
			get { return aIndex >= 0 && aIndex < items.Count ? items[aIndex] : base[aIndex]; }
		}

		public override int Count { get { return items.Count; } }

		internal override void Write(StringBuilder sb)
		{
			sb.Append('[');
			for (int i = 0; i < items.Count; i++)
			{
				if (i > 0) sb.Append(',');
				items[i].Write(sb);
			}
			sb.Append(']');
		}
	}

	public class JSONObject : JSONNode
	{
		readonly List<string> keys = new List<string>();
		readonly Dictionary<string, JSONNode> values = new Dictionary<string, JSONNode>();

		public JSONObject() : base(null, false) { }

		internal void Set(string key, JSONNode node)
		{
			if (!values.ContainsKey(key)) keys.Add(key);
			values[key] = node;
		}

		public override JSONNode this[string aKey]
		{
			get { JSONNode n; return aKey != null && values.TryGetValue(aKey, out n) ? n : base[aKey]; }
		}

		// SimpleJSON also lets an object be read by position, in key order.
		public override JSONNode this[int aIndex]
		{
			get { return aIndex >= 0 && aIndex < keys.Count ? values[keys[aIndex]] : base[aIndex]; }
		}

		public override int Count { get { return keys.Count; } }

		internal override void Write(StringBuilder sb)
		{
			sb.Append('{');
			for (int i = 0; i < keys.Count; i++)
			{
				if (i > 0) sb.Append(',');
				sb.Append(JsonSerializer.Serialize(keys[i])).Append(':');
				values[keys[i]].Write(sb);
			}
			sb.Append('}');
		}
	}
}
