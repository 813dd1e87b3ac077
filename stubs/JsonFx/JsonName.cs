// Stand-in for JsonFx's JsonNameAttribute (the Pathfinding.Serialization.JsonFx copy): the JSON key of a
// property or field.
using System;

namespace Pathfinding.Serialization.JsonFx
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class JsonNameAttribute : Attribute
    {
        public JsonNameAttribute(string jsonName)
        {
            Name = jsonName;
        }

        public string Name { get; private set; }
    }
}
