/*
 * Holds two framing schemes. The UDP one leaves bytes as they are and relies on one datagram per
 * packet. The TCP one prefixes a 4-byte length so the byte stream can be split back into packets.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using Zenvenor.Mediator.FullClasses;
using Zenvenor.NetworkEngine.Abstract.Engines;

namespace Zenvenor.NetworkEngine.Concrete.Engines.Frame
{
    public class SimpleUDPFrameEngine : IFrameEngine
    {
        public override byte[] BuildFrame(byte[] arrayUnbuilded)
        {
            return (arrayUnbuilded);
        }

        public override byte[] UnbuildFrame(IProtocoleEngine engine)
        {
            return (engine.Receive(0));
        }
    }

    public class SimpleTCPFrameEngine : IFrameEngine
    {
        public override byte[] BuildFrame(byte[] arrayUnbuilded)
        {
            // A 300-byte payload becomes 304 bytes: its length in machine byte order, then the
            // payload itself. An empty payload yields the 4-byte header alone.
            byte[] arrayLength = BitConverter.GetBytes(arrayUnbuilded.Length);
            return (IFrameEngine.FusionArray(arrayLength, arrayUnbuilded));
        }

        public override byte[] UnbuildFrame(IProtocoleEngine engine)
        {
            byte[] arrayHeader = engine.Receive(sizeInt);
            if (arrayHeader == null)
                return (null);

            int size = BitConverter.ToInt32(arrayHeader, 0);

            return (engine.Receive(size));
        }
    }
}
