// Stand-in for the SimpleJSON library: the JSONNode members the store saves and loads with, on System.Text.Json.
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace SimpleJSON
{
	public abstract class JSONNode
	{
		public virtual JSONNode this[string key] { get { return null; } set { } }
		public virtual float AsFloat { get { return 0; } }
		internal abstract void Write(Utf8JsonWriter w);

		public override string ToString()
		{
			MemoryStream s = new MemoryStream();
			using (Utf8JsonWriter w = new Utf8JsonWriter(s)) Write(w);
			return Encoding.UTF8.GetString(s.ToArray());
		}

		public static JSONNode Parse(string json)
		{
			using (JsonDocument d = JsonDocument.Parse(json)) return From(d.RootElement);
		}

		static JSONNode From(JsonElement e)
		{
			// Only objects and numbers parse here; any other value throws in GetDouble, unlike
			// SimpleJSON.
			if (e.ValueKind != JsonValueKind.Object) return new JSONData(e.GetDouble());
			JSONClass c = new JSONClass();
			foreach (JsonProperty p in e.EnumerateObject()) c[p.Name] = From(p.Value);
			return c;
		}
	}

	public class JSONClass : JSONNode
	{
		Dictionary<string, JSONNode> m_items = new Dictionary<string, JSONNode>();
		public override JSONNode this[string key]
		{
			// A missing key gives null here, where SimpleJSON's JSONClass gives a lazy-creator
			// node.
			get { JSONNode n; m_items.TryGetValue(key, out n); return n; }
			set { m_items[key] = value; }
		}
		internal override void Write(Utf8JsonWriter w)
		{
			w.WriteStartObject();
			foreach (KeyValuePair<string, JSONNode> p in m_items) { w.WritePropertyName(p.Key); p.Value.Write(w); }
			w.WriteEndObject();
		}
	}

	public class JSONData : JSONNode
	{
		double m_value;
		public JSONData(double value) { m_value = value; }
		public override float AsFloat { get { return (float)m_value; } }
		internal override void Write(Utf8JsonWriter w) { w.WriteNumberValue(m_value); }
	}
}
