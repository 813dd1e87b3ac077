using UnityEngine;
using System.IO;

/// <summary>
/// A serializer implementation to save objects as binary files.
/// </summary>
public class Serializer
{
    /// <summary>
    /// Saves an object as a binary file.
    /// </summary>
    /// <param name="filename">Filename.</param>
    /// <param name="objectToSerialize">Object to save.</param>
    public void SaveRecord(string filename, object objectToSerialize)
    {
        // FileMode.Create replaces any existing file. The binder overrides only BindToType, so it
        // affects reading and leaves written type names unchanged.
        Stream stream = File.Open(filename, FileMode.Create);
        System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bFormatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

        // version tolerant type binding
        bFormatter.Binder = new VerDeserializationBinder();
        bFormatter.Serialize(stream, objectToSerialize);
        stream.Close();
    }

    /// <summary>
    /// Loads an object from a binary file.
    /// </summary>
    /// <returns>The record.</returns>
    /// <param name="filename">File name.</param>
    public object LoadRecord(string filename)
    {
        object returnObject;
        // FileMode.Open throws when the file does not exist, so callers must check first or catch.
        Stream stream = File.Open(filename, FileMode.Open);
        System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bFormatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

        // version tolerant type binding
        bFormatter.Binder = new VerDeserializationBinder();
        returnObject = bFormatter.Deserialize(stream);
        stream.Close();
        return returnObject;
    }
}
