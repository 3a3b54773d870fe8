// Stand-in for the GA_MiniJSON helper of the analytics kit: JSON objects as Hashtables, with the
// work handed on to System.Text.Json.
using System.Collections;
using System.Linq;
using System.Text.Json;

public static class GA_MiniJSON
{
	public static object JsonDecode(string json)
	{
		using (JsonDocument document = JsonDocument.Parse(json))
			return Convert(document.RootElement);
	}

	static object Convert(JsonElement element)
	{
		switch (element.ValueKind)
		{
			case JsonValueKind.Object:
				var table = new Hashtable();
				foreach (JsonProperty property in element.EnumerateObject()) table[property.Name] = Convert(property.Value);
				return table;
			case JsonValueKind.Array: return new ArrayList(element.EnumerateArray().Select(Convert).ToList());
			case JsonValueKind.String: return element.GetString();
			case JsonValueKind.Number: return element.GetDouble();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
		}
	}

	public static string JsonEncode(object json)
	{
		return JsonSerializer.Serialize(json);
	}
}
