/*
 * Reads streams in fixed-size pieces, either as a lazy sequence of byte arrays or by writing them
 * straight into another stream. Both start at the current position, and neither closes nor rewinds
 * a stream.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Evnevo.SalLinkWebApi.VM1Client.Extensions
{
    static class StreamExtensions
    {
        /// <summary>
        /// 分割されたストリーム配列を取得する
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="splitSize"></param>
        /// <returns></returns>
        public static IEnumerable<byte[]> IterateChunk(this System.IO.Stream stream, int	splitSize)
        {
            var buff = new byte[splitSize];
            int readsize;

            // Each chunk is copied into an array sized to the bytes read, so callers can keep
            // earlier chunks while buff is reused. A short read yields a short chunk: 10 bytes
            // with splitSize 4 give 4, 4 and 2 when each read is filled.
            while ((readsize = stream.Read(buff, 0, buff.Length)) > 0)
            {
                byte[] data = new byte[readsize];
                System.Buffer.BlockCopy(buff, 0, data, 0, data.Length);
                yield return data;
            }
        }

        /// <summary>
        /// インプットで受け取ったストリームを指定したストリームにコピーする
        /// </summary>
        /// <param name="input"></param>
        /// <param name="output"></param>
        public static void CopyTo(this System.IO.Stream input, System.IO.Stream output)
        {
            var buffer = new byte[0x10000];

            int count;
            while ((count = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                output.Write(buffer, 0, count);
            }
        }
    }
}
