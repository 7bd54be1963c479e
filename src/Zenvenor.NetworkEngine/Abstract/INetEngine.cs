/*
 * Drives a packet through five pluggable stages. Send serialises the packet's BinaryFrame, then
 * compresses, encrypts and frames the bytes before the protocol engine writes them. Receive runs
 * the same stages in exact reverse order, so each stage undoes the one applied last on the sending
 * side. Subclasses choose the stages by overriding the abstract properties, creating them lazily
 * into the protected fields. Any stage that yields null stops the run: Send only logs it, while
 * Receive logs it and returns null.
 */
using System.Reflection;
using Zenvenor.Mediator.BinaryClasses;
using log4net;
using Zenvenor.Mediator.FullClasses;
using Zenvenor.NetworkEngine.Abstract.Engines;
using Zenvenor.Mediator.Toolbox;

namespace Zenvenor.NetworkEngine.Abstract
{
    public abstract class INetEngine
    {
        protected static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Backing fields for the stage properties. Send and Receive reach the stages only through
        /// the properties, never through these fields directly.
        /// </summary>
        protected ISerialisationEngine _serialisationEngine = null;
        protected ICompressionEngine _compressionEngine = null;
        protected ICryptageEngine _cryptageEngine = null;
        protected IFrameEngine _frameEngine = null;
        protected IProtocoleEngine _protocoleEngine = null;

        protected abstract ISerialisationEngine SerialisationEngine { get; }
        protected abstract ICompressionEngine CompressionEngine { get; }
        protected abstract ICryptageEngine CryptageEngine { get; }
        protected abstract IFrameEngine FrameEngine { get; }
        public abstract IProtocoleEngine ProtocoleEngine { get; }


        public abstract bool Close();


        /// <summary>
        /// To send object on the network
        /// </summary>
        /// <param name="obj">Packet to send</param>
        public void Send(FullPacket obj)
        {
            // Only the BinaryFrame part of the packet goes on the wire, and Receive rebuilds a
            // FullPacket from it at the end.
            byte[] trame = SerialisationEngine.Serialise(obj.BinaryFrame);
            if (trame == null)
            {
                INetEngine.logger.Error("Impossible de serialiser un parametre");
                return;
            }

            trame = CompressionEngine.Compress(trame);
            if (trame == null)
            {
                INetEngine.logger.Error("Impossible de compresser un parametre");
                return;
            }

            trame = CryptageEngine.Crypt(trame);
            if (trame == null)
            {
                INetEngine.logger.Error("Impossible de crypter un parametre");
                return;
            }

            trame = FrameEngine.BuildFrame(trame);
            if (trame == null)
            {
                INetEngine.logger.Error("Impossible de FrameBuilder un parametre");
                return;
            }

            // Send has no return value, so a failed write shows up only in the log.
            bool result = ProtocoleEngine.Send(trame);

            if (result == false)
                INetEngine.logger.Error("Impossible d'envoyer un parametre");
            else
                INetEngine.logger.Debug("Parametre envoyé");
        }

        /// <summary>
        /// Receive an object from the network
        /// </summary>
        /// <returns>Command read from the socket</returns>
        public FullPacket Receive()
        {
            // The frame engine pulls bytes from the protocol engine itself, because only the frame
            // engine knows how much to read, such as a length header followed by that many bytes.
            byte[] trame = FrameEngine.UnbuildFrame(ProtocoleEngine);
            if (trame == null)
            {
                INetEngine.logger.Error("Impossible de Unbuilder un parametre");
                return null;
            }

            trame = CryptageEngine.Decrypt(trame);
            if (trame == null)
            {
                INetEngine.logger.Error("Impossible de decrypter un parametre");
                return null;
            }

            trame = CompressionEngine.Decompress(trame);
            if (trame == null)
            {
                INetEngine.logger.Error("Impossible de decompresser un parametre");
                return null;
            }

            object obj = SerialisationEngine.Deserialise(trame);
            if (obj == null)
            {
                INetEngine.logger.Error("Impossible de deserialiser un parametre");
                return null;
            }

            INetEngine.logger.Debug("Parametre recu");

            // The deserialised object is cast to BinPacket and handed to FullToolbox, which turns
            // it back into a FullPacket.
            return FullToolbox.Instance.PackBinPacketToFullPacket((BinPacket)obj);
        }
        
    }
}
