// Part of the JsonFx stand-in: Newtonsoft.Json settings that write and read as JsonFx did. Public fields
// and public properties are (de)serialised; [JsonName] gives a member's key; enums go as their names;
// nulls are written; lists and objects read from JSON replace what a constructor put there.
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace Pathfinding.Serialization.JsonFx
{
    internal static class JsonFxSettings
    {
        internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new JsonNameContractResolver(),
            Converters = new List<JsonConverter> { new StringEnumConverter() },
            NullValueHandling = NullValueHandling.Include,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };
    }

    internal class JsonNameContractResolver : DefaultContractResolver
    {
        /// <summary>
        /// Renames a member to its [JsonName]. A member without one whose key another member claims by
        /// [JsonName] is left out (Cost has a public field "type" and a property named "type").
        /// </summary>
        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            JsonProperty property = base.CreateProperty(member, memberSerialization);
            JsonNameAttribute name = member.GetCustomAttribute<JsonNameAttribute>(true);
            if (name != null)
            {
                property.PropertyName = name.Name;
            }
            else if (IsClaimed(member.ReflectedType ?? member.DeclaringType, property.PropertyName))
            {
                property.Ignored = true;
            }
            return property;
        }

        private static bool IsClaimed(System.Type type, string key)
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;
            foreach (MemberInfo other in type.GetMembers(flags))
            {
                JsonNameAttribute name = other.GetCustomAttribute<JsonNameAttribute>(true);
                if (name != null && name.Name == key)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
