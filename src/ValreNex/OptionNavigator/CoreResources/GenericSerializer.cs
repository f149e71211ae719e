/*
 * Round-trips objects through BinaryFormatter in memory; the object graph must be serializable,
 * and T must match the stored type or the cast throws.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace ValreNex.OptionNavigator.CoreResources
{
    /// <summary>
    /// Turns a serializable object into bytes and back.
    /// </summary>
    public static class GenericSerializer
    {
        public static byte[] SerializeObject(object value)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, value);
                // ToArray copies the whole buffer whatever the position, so it works after
                // Serialize leaves the stream at its end.
                return stream.ToArray();
            }
        }

        public static T DeserializeObject<T>(byte[] bytes)
        {
            using (MemoryStream stream = new MemoryStream(bytes))
            {
                return (T)new BinaryFormatter().Deserialize(stream);
            }
        }
    }
}
