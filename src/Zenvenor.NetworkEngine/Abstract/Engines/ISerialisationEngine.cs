using log4net;
using System.Reflection;

namespace Zenvenor.NetworkEngine.Abstract.Engines
{
    /// <summary>
    /// First stage when sending and last when receiving. Deserialise must yield a BinPacket,
    /// because INetEngine.Receive casts its result to that type.
    /// </summary>
    public abstract class ISerialisationEngine
    {
        protected static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Engine de Serialise
        /// </summary>
        /// <param name="obj">objet à serialiser</param>
        /// <returns>objet serialiser</returns>
        public abstract byte[] Serialise(object obj);
        
        /// <summary>
        /// Engine de Deserialise
        /// </summary>
        /// <param name="array">objet à Deserialiser</param>
        /// <returns>objet deserialiser</returns>
        public abstract object Deserialise(byte[] array);
    }
}
