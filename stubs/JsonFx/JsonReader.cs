// Stand-in for JsonFx 1.x JsonFx.Json.JsonReader: reads JSON into the public fields and properties of a type through
// Newtonsoft.Json; members the type lacks are skipped and enums are read by name or number. The input is left open.
using System.IO;
using Newtonsoft.Json;

namespace JsonFx.Json
{
    public class JsonReader
    {
        static readonly JsonSerializer serializer = new JsonSerializer();

        readonly TextReader input;

        public JsonReader(string input) : this(new StringReader(input)) { }

        public JsonReader(TextReader input) { this.input = input; }

        public T Deserialize<T>()
        {
            JsonTextReader reader = new JsonTextReader(input) { CloseInput = false };
            return serializer.Deserialize<T>(reader);
        }

        public static T Deserialize<T>(string value) { return new JsonReader(value).Deserialize<T>(); }
    }
}
