// Stand-in for JsonFx's JsonFx.Json.JsonWriter: writes objects (public fields and properties) as JSON text,
// handing on to Newtonsoft.Json; enums are written by name.
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace JsonFx.Json
{
	public class JsonWriter
	{
		internal static readonly JsonSerializerSettings Settings = MakeSettings();

		public static string Serialize(object value)
		{
			return JsonConvert.SerializeObject(value, Settings);
		}

		private static JsonSerializerSettings MakeSettings()
		{
			JsonSerializerSettings s = new JsonSerializerSettings();
			s.Converters.Add(new StringEnumConverter());
			return s;
		}
	}
}
