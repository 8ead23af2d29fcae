// Stands in for JsonFx's JsonFx.Json.JsonReader, handing on to Newtonsoft.Json.
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace JsonFx.Json
{
	public class JsonReader
	{
		// As JsonFx reads: public fields and properties by their own names, unknown names passed over,
		// enums from their names or numbers, each member given a new value (not added to the one its
		// initializer made), and strings kept as written even where they look like dates.
		static readonly JsonSerializerSettings settings = new JsonSerializerSettings
		{
			Converters = { new StringEnumConverter() },
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			DateParseHandling = DateParseHandling.None,
		};

		public static T Deserialize<T>(string value)
		{
			return JsonConvert.DeserializeObject<T>(value, settings);
		}
	}
}
