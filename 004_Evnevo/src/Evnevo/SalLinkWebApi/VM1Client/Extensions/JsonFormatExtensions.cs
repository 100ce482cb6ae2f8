/*
 * Converts objects to and from JSON with Newtonsoft.Json, always encoding the text as UTF-8.
 * Serialization goes from object to JSON string to bytes, and the string form decodes those bytes
 * again. Every Deserialize overload ends in the Stream one, so string input becomes bytes, then a
 * MemoryStream, then a reader.
 */
using System.IO;

using System.Text;

using Newtonsoft.Json;

namespace Evnevo.SalLinkWebApi.VM1Client.Extensions
{
    static class JsonFormatExtensions
    {
        public static string SerializeToString<T>
            (this T source)
        {
            return Encoding.UTF8.GetString(SerializeToByteArray(source));
        }

        public static byte[] SerializeToByteArray<T>
            (this T target)
        {
            string serializedValue = JsonConvert.SerializeObject(target);
            byte[] result = Encoding.UTF8.GetBytes(serializedValue);
            return result;
        }

        public static T Deserialize<T>
            (this string source)
        {
            return Deserialize<T>(Encoding.UTF8.GetBytes(source));
        }

        public static T Deserialize<T>
            (this byte[] source)
        {
            using (var ms = new MemoryStream(source))
            {
                return Deserialize<T>(ms);
            }
        }

        public static T Deserialize<T>
            (this Stream source)
        {
            var serializer = new JsonSerializer();

            // Disposing the StreamReader also closes the stream passed in, so callers cannot read
            // from it afterwards.
            using (var sr = new StreamReader(source))
            {
                using (var jsonTextReader = new JsonTextReader(sr))
                {
                    return serializer.Deserialize<T>(jsonTextReader);
                }
            }
        }
    }
}
