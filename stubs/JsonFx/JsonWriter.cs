// Stands in for JsonFx's JsonFx.Json.JsonWriter, handing on to Newtonsoft.Json.
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace JsonFx.Json
{
	public class JsonWriter
	{
		// As JsonFx writes: public fields and properties, enums by their names, nulls as null.
		static readonly JsonSerializerSettings settings = new JsonSerializerSettings
		{
			Converters = { new StringEnumConverter() },
		};

		public static string Serialize(object value)
		{
			return JsonConvert.SerializeObject(value, settings);
		}
	}
}
