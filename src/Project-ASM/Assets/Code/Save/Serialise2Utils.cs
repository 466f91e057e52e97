/*
 * Loads an object's state from the binary file at a path, then closes the file.
 */
using System.IO;

public class Serialise2Utils {
    public static void ReadSerialisation(ISerialisable2 obj, string path) {
        using (BinaryReader reader = new BinaryReader(File.OpenRead(path))) {
            obj.Deserialise(reader);
        }
    }
}
