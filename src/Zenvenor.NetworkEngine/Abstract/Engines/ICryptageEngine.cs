using System;
using log4net;
using System.Reflection;

namespace Zenvenor.NetworkEngine.Abstract.Engines
{
    /// <summary>
    /// Base for the encryption stage. It runs after compression when sending and before
    /// decompression when receiving, and a null result aborts the packet.
    /// </summary>
    public abstract class ICryptageEngine
    {
        protected static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Engine Cryptage
        /// </summary>
        /// <param name="arrayDecrypted">Array à cryptée</param>
        /// <returns>Array cryptée</returns>
        public abstract byte[] Crypt(byte[] arrayDecrypted);
        /// <summary>
        /// Engine Decryptage
        /// </summary>
        /// <param name="arrayCrypted">Array à decryptée</param>
        /// <returns>array decryptée</returns>
        public abstract byte[] Decrypt(byte[] arrayCrypted);
    }
}
