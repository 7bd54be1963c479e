using System;
using System.Net.Sockets;
using log4net;
using System.Reflection;
using System.Timers;

namespace Zenvenor.NetworkEngine.Abstract.Engines
{
    /// <summary>
    /// Base for the compression stage of the network pipeline. INetEngine treats a null result from
    /// either method as a failure and drops the packet.
    /// </summary>
    public abstract class ICompressionEngine
    {
        protected static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Engine Compression
        /// </summary>
        /// <param name="arrayUncompresed">Array à compresser</param>
        /// <returns>Array compresée</returns>
        public abstract byte[] Compress(byte[] arrayUncompresed);
        /// <summary>
        /// Engine Decompression
        /// </summary>
        /// <param name="arrayCompresed">Array à decompresser</param>
        /// <returns>array decompressée</returns>
        public abstract byte[] Decompress(byte[] arrayCompresed);
    }
}
