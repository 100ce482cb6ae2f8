/*
 * Stream helpers that read until Read returns 0. IterateChunk lazily yields fresh arrays of at
 * most splitSize bytes, copied because the read buffer is reused. CopyTo pumps input to output
 * through a 64 KiB buffer.
 */
namespace Evnevo.INVWebApi.Client.Extensions
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    internal static class StreamExtensions
    {
        public static IEnumerable<byte[]> IterateChunk(this Stream stream, int splitSize)
        {
            byte[] buffer = new byte[splitSize];
            int readSize;

            // A Read may return fewer bytes than asked before the end, so the chunks are not all
            // splitSize long.
            while ((readSize = stream.Read(buffer, 0, buffer.Length)) > 0)
            {
                var subBuf = new byte[readSize];
                Buffer.BlockCopy(buffer, 0, subBuf, 0, subBuf.Length);
                yield return subBuf;
            }
        }

        public static void CopyTo(this Stream input, Stream output)
        {
            byte[] buffer = new byte[65536];
            int readChunk;
            while ((readChunk = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                output.Write(buffer, 0, readChunk);
            }
        }
    }
}
