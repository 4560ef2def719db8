// Stand-in for SimpleJSON, on System.Text.Json: JSON.Parse, node[key], AsBool and the string
// conversion. A missing key gives a node that reads as null and false.
using System.Text.Json;

namespace SimpleJSON
{
	public class JSONNode
	{
		readonly JsonElement element;
		readonly bool exists;

		internal JSONNode(JsonElement element, bool exists)
		{
			this.element = element;
			this.exists = exists;
		}

		public JSONNode this[string key]
		{
			get
			{
				if (exists && element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out JsonElement child))
					return new JSONNode(child, true);
				return new JSONNode(default(JsonElement), false);
			}
		}

		public string Value
		{
			get
			{
				if (!exists) return null;
				switch (element.ValueKind)
				{
					case JsonValueKind.String: return element.GetString();
					case JsonValueKind.Null: return null;
					default: return element.GetRawText();
				}
			}
		}

		public bool AsBool
		{
			get
			{
				if (!exists) return false;
				if (element.ValueKind == JsonValueKind.True) return true;
				// In this stub only JSON true or a string parsing as "true" gives true; SimpleJSON
				// also reads any other non-empty value, such as 1, as true.
				if (element.ValueKind == JsonValueKind.String) return bool.TryParse(element.GetString(), out bool b) && b;
				return false;
			}
		}

		public static implicit operator string(JSONNode node) { return node == null ? null : node.Value; }

		public override string ToString() { return Value; }
	}

	public static class JSON
	{
		public static JSONNode Parse(string json)
		{
			using (JsonDocument doc = JsonDocument.Parse(json))
				return new JSONNode(doc.RootElement.Clone(), true);
		}
	}
}
