// Stand-in for the MiniJSON_InAPP JSON parser: hands on to System.Text.Json and returns an object as an
// IDictionary whose values read as strings.
using System.Collections;
using System.Text.Json;

public class MiniJSON_InAPP
{
	public static object jsonDecode (string json)
	{
		Hashtable result = new Hashtable ();
		using (JsonDocument doc = JsonDocument.Parse (json)) {
			foreach (JsonProperty p in doc.RootElement.EnumerateObject ())
				result [p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString () : p.Value.GetRawText ();
		}
		return result;
	}
}
