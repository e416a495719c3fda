// Stands in for SimpleJSON: a JSON tree read from text (parsed by System.Text.Json) and written back as JSON text.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace SimpleJSON
{
	/// <summary>
	/// One value of a JSON text. Indexing a key or position that is not there gives a missing node,
	/// which compares equal to null and reads as 0, false or an empty text.
	/// </summary>
	public class JSONNode
	{
		public virtual JSONNode this[int index] { get { return new JSONMissing(); } }

		public virtual JSONNode this[string key] { get { return new JSONMissing(); } }

		public virtual int Count { get { return 0; } }

		public virtual string Value { get { return ""; } }

		public JSONArray AsArray { get { return this as JSONArray; } }

		public double AsDouble
		{
			get
			{
				double d;
				return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0;
			}
		}

		public long AsLong
		{
			get
			{
				long l;
				return long.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out l) ? l : (long)AsDouble;
			}
		}

		public int AsInt { get { return (int)AsLong; } }

		public short AsShort { get { return (short)AsLong; } }

		public byte AsByte { get { return (byte)AsLong; } }

		public float AsFloat { get { return (float)AsDouble; } }

		public bool AsBool
		{
			get
			{
				bool b;
				return bool.TryParse(Value, out b) ? b : AsLong != 0;
			}
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			Write(sb);
			return sb.ToString();
		}

		internal virtual void Write(StringBuilder sb)
		{
		}

		/// <summary>
		/// Reads a JSON text; an empty text gives null, a malformed one throws.
		/// </summary>
		public static JSONNode Parse(string text)
		{
			if (string.IsNullOrWhiteSpace(text))
				return null;
			JsonDocumentOptions options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
			using (JsonDocument doc = JsonDocument.Parse(text, options))
				return From(doc.RootElement);
		}

		static JSONNode From(JsonElement e)
		{
			switch (e.ValueKind)
			{
			case JsonValueKind.Object:
				JSONClass obj = new JSONClass();
				foreach (JsonProperty p in e.EnumerateObject())
					obj.Items[p.Name] = From(p.Value);
				return obj;
			case JsonValueKind.Array:
				JSONArray arr = new JSONArray();
				foreach (JsonElement item in e.EnumerateArray())
					arr.Items.Add(From(item));
				return arr;
			case JsonValueKind.String:
				return new JSONData(e.GetString(), true);
			default:
				return new JSONData(e.GetRawText(), false);
			}
		}

		public static implicit operator string(JSONNode node)
		{
			return node == null ? null : node.Value;
		}

		public static bool operator ==(JSONNode a, object b)
		{
			if (b is string)
				return !ReferenceEquals(a, null) && a.Value == (string)b;
			bool aNull = ReferenceEquals(a, null) || a is JSONMissing;
			bool bNull = b == null || b is JSONMissing;
			return aNull && bNull || ReferenceEquals(a, b);
		}

		public static bool operator !=(JSONNode a, object b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return this == obj;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		static readonly JsonSerializerOptions writeOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		internal static void WriteString(StringBuilder sb, string s)
		{
			sb.Append(JsonSerializer.Serialize(s, writeOptions));
		}
	}

	/// <summary>A key or position that the text does not have.</summary>
	public class JSONMissing : JSONNode
	{
	}

	/// <summary>A text, number, true, false or null; Value holds it as written (null reads "null").</summary>
	public class JSONData : JSONNode
	{
		readonly string m_value;
		readonly bool m_isString;

		public JSONData(string value, bool isString)
		{
			m_value = value;
			m_isString = isString;
		}

		public JSONData(string value) : this(value, true)
		{
		}

		public override string Value { get { return m_value; } }

		internal override void Write(StringBuilder sb)
		{
			if (m_isString)
				WriteString(sb, m_value);
			else
				sb.Append(m_value);
		}
	}

	public class JSONArray : JSONNode
	{
		public readonly List<JSONNode> Items = new List<JSONNode>();

		public override JSONNode this[int index]
		{
			get { return index >= 0 && index < Items.Count ? Items[index] : new JSONMissing(); }
		}

		public override int Count { get { return Items.Count; } }

		internal override void Write(StringBuilder sb)
		{
			sb.Append('[');
			for (int i = 0; i < Items.Count; i++)
			{
				if (i > 0)
					sb.Append(',');
				Items[i].Write(sb);
			}
			sb.Append(']');
		}
	}

	public class JSONClass : JSONNode
	{
		public readonly Dictionary<string, JSONNode> Items = new Dictionary<string, JSONNode>();

		public override JSONNode this[string key]
		{
			get
			{
				JSONNode node;
				return key != null && Items.TryGetValue(key, out node) ? node : new JSONMissing();
			}
		}

		public override JSONNode this[int index]
		{
			get
			{
				if (index < 0 || index >= Items.Count)
					return new JSONMissing();
				foreach (JSONNode node in Items.Values)
					if (index-- == 0)
						return node;
				return new JSONMissing();
			}
		}

		public override int Count { get { return Items.Count; } }

		internal override void Write(StringBuilder sb)
		{
			sb.Append('{');
			bool first = true;
			foreach (KeyValuePair<string, JSONNode> kv in Items)
			{
				if (!first)
					sb.Append(',');
				first = false;
				WriteString(sb, kv.Key);
				sb.Append(':');
				kv.Value.Write(sb);
			}
			sb.Append('}');
		}
	}

	public static class JSON
	{
		public static JSONNode Parse(string text)
		{
			return JSONNode.Parse(text);
		}
	}
}
