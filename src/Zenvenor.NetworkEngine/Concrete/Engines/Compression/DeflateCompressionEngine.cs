/*
 * Compresses with raw Deflate into a memory stream and decompresses by draining a DeflateStream in
 * 200-byte chunks. Both ends of a link must use the same compression engine, or the receiver
 * cannot rebuild the bytes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenvenor.NetworkEngine.Abstract.Engines;
using System.IO.Compression;
using System.IO;

namespace Zenvenor.NetworkEngine.Concrete.Engines.Compression
{
    public class DeflateCompressionEngine : ICompressionEngine
    {
        public override byte[] Compress(byte[] arrayUncompresed)
        {
            MemoryStream ms = new MemoryStream();
            Stream cs = new DeflateStream(ms, CompressionMode.Compress, true);
            cs.Write(arrayUncompresed, 0, arrayUncompresed.Length);
            // Closing the deflate stream flushes its last block. Setting leaveOpen to true keeps
            // the memory stream usable, so the result can still be read back after the close.
            cs.Close();

            byte[] arrayCompressed = new byte[ms.Length];
            ms.Seek(0, SeekOrigin.Begin);
            ms.Read(arrayCompressed, 0, (int)ms.Length);
            ms.Close();

            logger.Debug("Compress trame from " + arrayUncompresed.Length + " to " + arrayCompressed.Length);

            return (arrayCompressed);
        }

        public override byte[] Decompress(byte[] arrayCompresed)
        {
            MemoryStream ms = new MemoryStream(arrayCompresed);
            Stream cs = new DeflateStream(ms, CompressionMode.Decompress, true);

            byte[] arrayBuffer = new byte[200];
            byte[] arrayBufferToRead = null;
            int nbrByte = 0;
            List<byte> arrayByteDecompresed = new List<byte>();

            while ((nbrByte = cs.Read(arrayBuffer, 0, arrayBuffer.Length)) != 0)
            {
                // A full chunk is appended as it is. A short read is copied into an array of the
                // exact size, so stale bytes left in the buffer by an earlier read are not
                // appended. For 450 decompressed bytes the reads could return 200, 200 and 50,
                // giving 450 in total.
                if (arrayBuffer.Length == nbrByte)
                    arrayByteDecompresed.AddRange(arrayBuffer);
                else
                {
                    arrayBufferToRead = new byte[nbrByte];
                    Array.Copy(arrayBuffer, arrayBufferToRead, nbrByte);
                    arrayByteDecompresed.AddRange(arrayBufferToRead);
                }
            }

            cs.Close();

            logger.Debug("Decompress trame from " + arrayCompresed.Length + " to " + arrayByteDecompresed.Count);

            return (arrayByteDecompresed.ToArray());
        }
    }
}
