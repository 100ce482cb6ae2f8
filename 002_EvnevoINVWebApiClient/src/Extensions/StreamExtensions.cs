/*
 * Reads streams in buffered pieces. IterateChunk lazily yields the stream's contents as byte
 * arrays of at most splitSize bytes, and CopyTo copies one stream to another in 64 KiB reads.
 */
using System.Collections.Generic;
using System.IO;

namespace Evnevo.INVWebApi.Client.Extensions
{
    internal static class StreamExtensions
    {
        public static IEnumerable<byte[]> IterateChunk(this Stream stream, int splitSize)
        {
            byte[] buffer = new byte[splitSize];
            int readBytes;
            while ((readBytes = stream.Read(buffer, 0, buffer.Length)) > 0)
            {
                // Each chunk gets a fresh array sized to what was read, so the reused buffer can't
                // overwrite chunks already yielded. The last chunk is often shorter.
                byte[] chunk = new byte[readBytes];
                System.Buffer.BlockCopy(buffer, 0, chunk, 0, chunk.Length);

                yield return chunk;
            }
        }

        public static void CopyTo(this Stream input, Stream output)
        {
            byte[] buffer = new byte[65536];
            int bytesRead;
            while ((bytesRead = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                output.Write(buffer, 0, bytesRead);
            }
        }
    }
}
