/*
 * Converts objects to and from JSON with Json.NET, always treating the text as UTF-8. Serializing
 * goes through SerializeToByteArray, and every Deserialize overload feeds into the Stream version:
 * a string becomes bytes, the bytes become a MemoryStream, and the stream is read by a
 * JsonTextReader. The clients use Deserialize on decrypted reply text.
 */
using System.Text;
using System.IO;
using Newtonsoft.Json;

namespace Evnevo.SalLinkWebApi.BOXClient.Extensions
{
    static class JsonFormatExtensions
    {
        public static string SerializeToString<T>(this T source)
        {
            return Encoding.UTF8.GetString(SerializeToByteArray(source));
        }
        
        public static byte[] SerializeToByteArray<T>(this T target)
        {
            var json = JsonConvert.SerializeObject(target);
            return Encoding.UTF8.GetBytes(json);
        }
        
        public static T Deserialize<T>(this string source)
        {
            return Deserialize<T>(Encoding.UTF8.GetBytes(source));
        }
        
        public static T Deserialize<T>(this byte[] source)
        {
            using (MemoryStream stream = new MemoryStream(source))
            {
                return Deserialize<T>(stream);
            }
        }
        
        public static T Deserialize<T>(this Stream source)
        {
            JsonSerializer ser = new JsonSerializer();
            // Disposing the StreamReader also closes the source stream, so a stream passed in by a
            // caller can't be read again after this returns.
            using (StreamReader streamReader = new StreamReader(source))
            using (JsonReader jsonReader = new JsonTextReader(streamReader))
            {
                return ser.Deserialize<T>(jsonReader);
            }
        }
    }
}
