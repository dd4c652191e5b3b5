// Stand-in for MiniJSON: Deserialize hands on to System.Text.Json and gives MiniJSON's objects
// (Dictionary<string, object>, List<object>, string, long or double, bool, null).
using System.Collections.Generic;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			// A null or malformed text throws here, while MiniJSON gives null for a null text.
			using (JsonDocument document = JsonDocument.Parse(json)) {
				return Convert(document.RootElement);
			}
		}

		static object Convert(JsonElement element)
		{
			switch (element.ValueKind) {
				case JsonValueKind.Object:
					Dictionary<string, object> table = new Dictionary<string, object>();
					foreach (JsonProperty property in element.EnumerateObject()) table[property.Name] = Convert(property.Value);
					return table;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement item in element.EnumerateArray()) list.Add(Convert(item));
					return list;
				case JsonValueKind.String:
					return element.GetString();
				case JsonValueKind.Number:
					long whole;
					if (element.TryGetInt64(out whole)) return whole;
					return element.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}
	}
}
