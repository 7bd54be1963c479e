/*
 * Passes bytes through unchanged in both directions, returning the same array. It still logs the
 * sizes, in the same form as the real compression engines.
 */
using System.Net.Sockets;
using System.IO.Compression;
using log4net;
using Zenvenor.NetworkEngine.Abstract.Engines;

namespace Zenvenor.NetworkEngine.Concrete.Engines.Compression
{
    public class NoneCompressionEngine : ICompressionEngine
    {
        public override byte[] Compress(byte[] arrayUncompresed)
        {
            logger.Debug("Compress trame from " + arrayUncompresed.Length + " to " + arrayUncompresed.Length);

            return (arrayUncompresed);
        }

        /// <summary>
        /// The peer must also use this engine, since data compressed by another engine would be
        /// returned here as it is.
        /// </summary>
        public override byte[] Decompress(byte[] arrayCompresed)
        {
            logger.Debug("Decompress trame from " + arrayCompresed.Length + " to " + arrayCompresed.Length);

            return (arrayCompresed);
        }
    }
}
