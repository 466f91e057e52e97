using System.IO;
/// <summary>
/// Serialisable interface.
/// </summary>
public interface ISerialisable2 {
    /// <summary>
    /// Implementations must read fields in exactly the order Serialise writes them, since the
    /// binary stream carries no field names.
    /// </summary>
    void Serialise(BinaryWriter writer);
    void Deserialise(BinaryReader reader);
}
