/*
 * Net engine for one connection the server has already accepted. It wraps the given container's
 * connected socket without calling Connect. It builds the TCP pipeline of binary serialisation,
 * Deflate compression, no encryption and length-prefixed frames. The peer must use the same stages
 * in the same order to read these frames.
 */
using System.Net.Sockets;
using Zenvenor.Mediator.Exceptions;
using Zenvenor.NetworkEngine.Concrete.Engines.Cryptage;
using Zenvenor.NetworkEngine.Concrete.Engines.Frame;
using Zenvenor.NetworkEngine.Concrete.Engines.Protocole;
using Zenvenor.NetworkEngine.Concrete.Engines.Serialisation;
using Zenvenor.Mediator.BinaryClasses;
using Zenvenor.NetworkEngine.Abstract;
using Zenvenor.NetworkEngine.Abstract.Engines;
using Zenvenor.NetworkEngine.Concrete.Engines.Compression;

namespace Zenvenor.NetworkEngine.Concrete
{
    public class TCPClientOfServerNetEngine : INetEngine
    {
        public TCPClientOfServerNetEngine(NetInformationContainer container)
        {
            _protocoleEngine = new TCPClientProtocoleEngine(container);
        }

        /// <summary>
        /// Each stage is created on first use and then reused for every packet.
        /// </summary>
        protected override ISerialisationEngine SerialisationEngine { get { if (_serialisationEngine == null) _serialisationEngine = new BinarySerialisationEngine(); return (_serialisationEngine); } }
        protected override ICompressionEngine CompressionEngine { get { if (_compressionEngine == null) _compressionEngine = new DeflateCompressionEngine(); return (_compressionEngine); } }
        protected override ICryptageEngine CryptageEngine { get { if (_cryptageEngine == null) _cryptageEngine = new NoneCryptageEngine(); return (_cryptageEngine); } }
        protected override IFrameEngine FrameEngine { get { if (_frameEngine == null) _frameEngine = new SimpleTCPFrameEngine(); return (_frameEngine); } }
        public override IProtocoleEngine ProtocoleEngine { get { if (_protocoleEngine == null) throw new BadFunctionUseException("Engine mal initiamlisée"); return _protocoleEngine; } }


        public override bool Close()
        {
            // Closes the container's socket, shutting the connection down first if it is still
            // connected.
            return _protocoleEngine.Close();
        }

    }
}
