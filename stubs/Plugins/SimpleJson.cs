// Stand-in for the SimpleJson plugin (SimpleJson.SimpleJson / JsonObject), handed on to System.Text.Json.
using System.Collections.Generic;
using System.Text.Json;

namespace SimpleJson
{
	public class JsonObject : Dictionary<string, object>
	{
	}

	public static class SimpleJson
	{
		static readonly JsonSerializerOptions FOptions = new JsonSerializerOptions { IncludeFields = true };

		public static string SerializeObject(object json)
		{
			return JsonSerializer.Serialize(json, json == null ? typeof(object) : json.GetType(), FOptions);
		}

		// Unreadable JSON gives null: the callers test for null.
		public static T DeserializeObject<T>(string json)
		{
			try
			{
				return JsonSerializer.Deserialize<T>(json, FOptions);
			}
			catch (System.Exception ex) when (ex is JsonException || ex is System.ArgumentNullException)
			{
				return default(T);
			}
		}

		// Objects become JsonObject, arrays List<object>, strings string, numbers double, true/false bool.
		public static object DeserializeObject(string json)
		{
			try
			{
				using (JsonDocument _doc = JsonDocument.Parse(json))
				{
					return Convert(_doc.RootElement);
				}
			}
			catch (System.Exception ex) when (ex is JsonException || ex is System.ArgumentNullException)
			{
				// Unreadable JSON gives null here, whereas SimpleJson's DeserializeObject throws a
				// SerializationException.
				return null;
			}
		}

		static object Convert(JsonElement _e)
		{
			switch (_e.ValueKind)
			{
				case JsonValueKind.Object:
					JsonObject _obj = new JsonObject();
					foreach (JsonProperty _p in _e.EnumerateObject())
						_obj[_p.Name] = Convert(_p.Value);
					return _obj;
				case JsonValueKind.Array:
					List<object> _list = new List<object>();
					foreach (JsonElement _item in _e.EnumerateArray())
						_list.Add(Convert(_item));
					return _list;
				case JsonValueKind.String: return _e.GetString();
				case JsonValueKind.Number: return _e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}
	}
}
