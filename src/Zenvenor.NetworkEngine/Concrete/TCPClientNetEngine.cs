/*
 * Builds a TCP client network engine that connects to the given server and port as soon as it is
 * constructed. The serialisation, compression, encryption and framing engines are each created on
 * first access with a fixed default, then cached in their fields. The protocol engine is set up by
 * the constructor instead, and its getter throws if it is missing. Close hands the shutdown to the
 * protocol engine.
 */
using System.Net.Sockets;

using Zenvenor.NetworkEngine.Abstract;
using Zenvenor.NetworkEngine.Concrete.Engines.Compression;
using Zenvenor.NetworkEngine.Concrete.Engines.Cryptage;
using Zenvenor.NetworkEngine.Concrete.Engines.Serialisation;
using Zenvenor.NetworkEngine.Abstract.Engines;
using Zenvenor.Mediator.Exceptions;

using Zenvenor.NetworkEngine.Concrete.Engines.Protocole;
using Zenvenor.NetworkEngine.Concrete.Engines.Frame;
using log4net;

namespace Zenvenor.NetworkEngine.Concrete
{
    public class TCPClientNetEngine : INetEngine
    {
        

        public TCPClientNetEngine(string server, int port)
        {
            _protocoleEngine = new TCPClientProtocoleEngine(server, port);

            // Connecting inside the constructor means no separate start call is needed before the
            // engine is used.
            _protocoleEngine.Connect();

            
        }

#region Engines

        protected override ISerialisationEngine SerialisationEngine
        {
            get {
                // The field is filled on the first call only, so later calls get back the same
                // cached instance.
                if (_serialisationEngine == null)
                    _serialisationEngine = new BinarySerialisationEngine();

                return _serialisationEngine;
            }
            
        }

        protected override ICompressionEngine CompressionEngine
        {
            get {
                if (_compressionEngine == null)
                    _compressionEngine = new DeflateCompressionEngine();

                return _compressionEngine;
            }
            
        }

        protected override ICryptageEngine CryptageEngine
        {
            get {
                if (_cryptageEngine == null)
                    _cryptageEngine = new NoneCryptageEngine();

                return _cryptageEngine;
            }
            
        }

        protected override IFrameEngine FrameEngine
        {
            get {
                if (_frameEngine == null)
                    _frameEngine = new SimpleTCPFrameEngine();

                return _frameEngine;
            }
            
        }

        public override IProtocoleEngine ProtocoleEngine
        {
            get {
                // A null here means the constructor did not assign the engine, so this getter
                // throws rather than creating a default.
                if (_protocoleEngine == null)
                    throw new BadFunctionUseException("Engine mal initiamlisée");

                return _protocoleEngine;
            }
            
        }

#endregion

#region IEngine

        public override bool Close()
        {
            // This reads the field directly, so it skips the null check that the ProtocoleEngine
            // property performs.
            return _protocoleEngine.Close();
        }

#endregion
    }
}
