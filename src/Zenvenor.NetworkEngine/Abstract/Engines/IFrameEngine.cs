using System;
using System.Text;
using log4net;
using System.Reflection;

namespace Zenvenor.NetworkEngine.Abstract.Engines
{
    /// <summary>
    /// BuildFrame wraps a payload for sending, and UnbuildFrame reads one payload back from a
    /// protocol engine.
    /// </summary>
    public abstract class IFrameEngine
    {
        protected static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// La taille d'un int representé avec son BitConvertor
        /// </summary>
        protected readonly int sizeInt = BitConverter.GetBytes(25546).Length;

        /// <summary>
        /// Build Frame Engine
        /// </summary>
        /// <example>
        /// Par exemple Ethernet, un packet XXX aurra comme header un hader XYX pour le construire
        /// </example>
        /// <param name="arrayUnbuilded">Array non buildé</param>
        /// <returns>Array buildé</returns>
        public abstract byte[] BuildFrame(byte[] arrayUnbuilded);
        
        /// <summary>
        /// Unbuild Frame Engine
        /// </summary>
        /// <param name="engine">Engine de protocole à lire</param>
        /// <returns>Array non buildé</returns>
        public abstract byte[] UnbuildFrame(IProtocoleEngine engine);

        /// <summary>
        /// Rassemble deux tableau
        /// </summary>
        /// <param name="a">Premier tableau</param>
        /// <param name="b">Deuxieme Tableau</param>
        /// <returns>Tableau fusionné</returns>
        protected static byte[] FusionArray(byte[] a, byte[] b)
        {
            // When one side is null or empty, the other array itself is returned, not a copy. Two
            // nulls give null.
            if (a == null || a.Length == 0)
                return b;

            if (b == null || b.Length == 0)
                return a;


            // Example: a of 4 bytes and b of 3 give 7 bytes, with b starting at index 4.
            byte[] c = new byte[a.Length + b.Length];
            Array.Copy(a, 0, c, 0, a.Length);
            Array.Copy(b, 0, c, a.Length, b.Length);

            return c;
        }

    }
}
