/*
 * Wraps Newtonsoft.Json for UTF-8 JSON conversion. Objects serialize to a JSON string or its UTF-8
 * bytes, and text, bytes or a stream deserialize into T, with each overload funnelling down into
 * the Stream version.
 */
using Newtonsoft.Json;
using System.IO;
using System.Text;

namespace Evnevo.INVWebApi.Client.Extensions
{
    internal static class JsonFormatExtensions
    {
        #region シリアライズ

        public static string SerializeToString<T>(this T source)
        {
            // Round-trips through UTF-8 bytes, so the result equals the JSON string that
            // SerializeObject produced.
            return Encoding.UTF8.GetString(SerializeToByteArray(source));
        }

        public static byte[] SerializeToByteArray<T>(this T target)
        {
            string json = Newtonsoft.Json.JsonConvert.SerializeObject(target);
            return System.Text.Encoding.UTF8.GetBytes(json);
        }

        #endregion

        #region デシリアライズ

        public static T Deserialize<T>(this string source)
        {
            return Deserialize<T>(System.Text.Encoding.UTF8.GetBytes(source));
        }

        public static T Deserialize<T>(this byte[] source)
        {
            using (var stream = new MemoryStream(source))
            {
                return stream.Deserialize<T>();
            }
        }

        public static T Deserialize<T>(this Stream source)
        {
            var jsonSerializer = new JsonSerializer();
            // Disposing the StreamReader also closes the stream it reads, so a caller's stream
            // can't be used after this returns.
            using (var sr = new StreamReader(source))
            using (var jr = new JsonTextReader(sr))
            {
                return jsonSerializer.Deserialize<T>(jr);
            }
        }

        #endregion
    }
}
