// Stand-in for JsonFx (JsonFx.Json): reading and writing JSON hands on to Newtonsoft.Json,
// enums as names, public fields and properties.
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace JsonFx.Json
{
	public static class JsonReader
	{
		public static T Deserialize<T>(string value) { return JsonConvert.DeserializeObject<T>(value, JsonWriter.Settings); }
	}

	public static class JsonWriter
	{
		internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings { Converters = { new StringEnumConverter() } };

		public static string Serialize(object value) { return JsonConvert.SerializeObject(value, Settings); }
	}
}
