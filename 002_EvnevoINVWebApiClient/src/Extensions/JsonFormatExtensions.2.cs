namespace Evnevo.INVWebApi.Client.Extensions
{
    using System.IO;
    using System.Text;
    using Newtonsoft.Json;

    /// <summary>
    /// JSON helpers over Newtonsoft.Json; all text conversions use UTF-8.
    /// </summary>
    internal static class JsonFormatExtensions
    {
        /// <summary>
        /// Serialize json format string
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <returns>serialized string</returns>
        public static string SerializeToString<T>(this T source)
        {
            // Goes through bytes and back to a string, which gives the same text that JsonConvert
            // produced.
            return System.Text.Encoding.UTF8.GetString(SerializeToByteArray(source));
        }

        /// <summary>
        /// Serialize json format byte array
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="target"></param>
        /// <returns>serialized byte array</returns>
        public static byte[] SerializeToByteArray<T>(this T target)
        {
            var jsonText = JsonConvert.SerializeObject(target);
            return Encoding.UTF8.GetBytes(jsonText);
        }

        /// <summary>
        /// Deserialize json string
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <returns>deserialized entity object</returns>
        public static T Deserialize<T>(this string source)
        {
            // A null source throws in GetBytes before any parsing happens.
            return Deserialize<T>(System.Text.Encoding.UTF8.GetBytes(source));
        }

        /// <summary>
        /// Deserialize json string byte array
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <returns>deserialized entity object</returns>
        public static T Deserialize<T>(this byte[] source)
        {
            using (var stream = new MemoryStream(source))
            {
                return Deserialize<T>(stream);
            }
        }

        /// <summary>
        /// Deserialize json Stream
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <returns>deserialized entity object</returns>
        public static T Deserialize<T>(this Stream source)
        {
            // Uses default serializer settings, so the [DataMember] names on parameter types still
            // apply through the DataContract support in Newtonsoft.Json.
            var serializer = new JsonSerializer();

            using (var streamReader = new StreamReader(source))
            using (var jsonReader = new JsonTextReader(streamReader))
            {
                // Empty input deserializes to default(T), for example null for reference types.
                return serializer.Deserialize<T>(jsonReader);
            }
        }
    }
}
