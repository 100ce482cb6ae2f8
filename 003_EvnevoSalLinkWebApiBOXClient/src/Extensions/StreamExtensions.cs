/*
 * Reads streams in pieces. IterateChunk lazily yields byte arrays and reads nothing until it is
 * enumerated. CopyTo pumps one stream into another through a 64 KB buffer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace Evnevo.SalLinkWebApi.BOXClient.Extensions
{
    static class StreamExtensions
    {
        /// <summary>
        /// ストリームを<paramref name="splitSize"/>に分割する
        /// </summary>
        /// <param name="stream">ストリーム</param>
        /// <param name="splitSize">分割サイズ</param>
        /// <returns>分割後のデータのバイト列</returns>
        public static IEnumerable<byte[]> IterateChunk(this Stream stream, int splitSize)
        {
            // One read buffer is reused, and each yielded chunk is a fresh copy sized to the bytes
            // read. Any chunk can be shorter than splitSize, not only the last one. With splitSize
            // 0 nothing is yielded.
            byte[] buf = new byte[splitSize];
            int bytesRead;

            while ((bytesRead = stream.Read(buf, 0, buf.Length)) > 0)
            {
                byte[] sizedBuff = new byte[bytesRead];
                System.Buffer.BlockCopy(buf, 0, sizedBuff, 0, sizedBuff.Length);
                yield return sizedBuff;
            }
        }

        /// <summary>
        /// ﾌｧｲﾙに単純に書き込み
        /// </summary>
        /// <param name="input"></param>
        /// <param name="output"></param>
        public static void CopyTo(this Stream input, Stream output)
        {
            byte[] buffer = new byte[65536];/* fairly arbitrary size, but bigger than default */
            int bytesRead;
        
            // Copies until Read returns 0; neither stream is flushed, closed or rewound.
            while ((bytesRead = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                output.Write(buffer, 0, bytesRead);
            }
        }
    }
}
