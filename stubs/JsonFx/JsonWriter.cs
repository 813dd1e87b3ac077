// Stand-in for JsonFx's JsonWriter and JsonReader (the Pathfinding.Serialization.JsonFx copy). Both hand
// on to Newtonsoft.Json with the settings in JsonFxSettings.
using System;

namespace Pathfinding.Serialization.JsonFx
{
    public class JsonWriter
    {
        public static string Serialize(object value)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(value, JsonFxSettings.Settings);
        }
    }

    public class JsonReader
    {
        public static T Deserialize<T>(string value)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(value, JsonFxSettings.Settings);
        }

        public static object Deserialize(string value, Type type)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject(value, type, JsonFxSettings.Settings);
        }
    }
}
