// Stand-in for JsonFx 1.x JsonFx.Json.JsonWriter: writes compact JSON through Newtonsoft.Json with JsonFx's rules: public
// fields, the public properties that can be both read and written (all of an anonymous type's), and enums by name.
using System;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace JsonFx.Json
{
    public class JsonWriter
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new ReadWriteMembers(),
            Converters = { new StringEnumConverter() }
        };

        public static string Serialize(object value) { return JsonConvert.SerializeObject(value, settings); }

        class ReadWriteMembers : DefaultContractResolver
        {
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                PropertyInfo info = member as PropertyInfo;
                Type type = member.DeclaringType;
                bool anonymous = type.IsGenericType && type.Name.StartsWith("<>f__AnonymousType", StringComparison.Ordinal);
                if (info != null && !info.CanWrite && !anonymous) property.Ignored = true;
                return property;
            }
        }
    }
}
