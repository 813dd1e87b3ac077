using UnityEngine;
using System.Runtime.Serialization;
using System.Reflection;

/// <summary>
/// Ver deserialization binder.
/// </summary>
public sealed class VerDeserializationBinder : SerializationBinder
{
    /// <summary>
    /// Binds to type.
    /// </summary>
    /// <returns>The type.</returns>
    /// <param name="assemblyName">Assembly name.</param>
    /// <param name="typeName">Type name.</param>
    public override System.Type BindToType(string assemblyName, string typeName)
    {
        if (!string.IsNullOrEmpty(assemblyName) && !string.IsNullOrEmpty(typeName))
        {
            System.Type typeToDeserialize = null;

            // The recorded assembly name is replaced by the running one, so data written under
            // another assembly version still resolves. A type not found gives null, leaving the
            // formatter to its default lookup.
            assemblyName = Assembly.GetExecutingAssembly().FullName;

            // The following line of code returns the type. 
            typeToDeserialize = System.Type.GetType(string.Format("{0},{1}", typeName, assemblyName));
            return typeToDeserialize;
        }
        
        return null;
    }
}
