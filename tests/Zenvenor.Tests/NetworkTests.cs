/*
 * Checks the network engines over the loopback, along with their serialisation, compression and
 * framing parts. TotoPacket builds a personnagehumain packet with all three fields set, and the
 * TCP and UDP tests compare those values after the trip. The TCP test accepts the client through
 * the server's protocol engine and wraps that connection in an engine of its own. The packet then
 * goes from the accepted side to the client and back. The remaining tests check single engines on
 * their own.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using Xunit;
using Zenvenor.Mediator.FullClasses;
using Zenvenor.Mediator.Toolbox;
using Zenvenor.NetworkEngine.Abstract;
using Zenvenor.NetworkEngine.Abstract.Engines;
using Zenvenor.NetworkEngine.Concrete;
using Zenvenor.NetworkEngine.Concrete.Engines.Compression;
using Zenvenor.NetworkEngine.Concrete.Engines.Frame;
using Zenvenor.NetworkEngine.Concrete.Engines.Serialisation;

namespace Zenvenor.Tests
{
    public class NetworkTests
    {
        private static FullPacket TotoPacket()
        {
            FullPacket packet = FullToolbox.Instance.CreateFullPacket("personnagehumain");
            packet["login"] = "Toto";
            packet["password"] = "Tata";
            packet["privilege"] = 7;
            return packet;
        }

        [Fact]
        public void Z2_PacketSentByTheAcceptedSideArrivesAtTheTcpClient()
        {
            INetEngine server = new TCPServerNetEngine(12400);
            INetEngine client = new TCPClientNetEngine("127.0.0.1", 12400);
            NetInformationContainer accept = null;
            // Polled until the server yields the client's connection.
            while (accept == null)
                accept = server.ProtocoleEngine.AcceptedConnection();
            INetEngine accepted = new TCPClientOfServerNetEngine(accept);

            accepted.Send(TotoPacket());
            FullPacket received = client.Receive();
            // The client sends back what it received, so the final assert covers both directions.
            client.Send(received);
            FullPacket back = accepted.Receive();

            Assert.Equal(new object[] { "Toto", "Tata", 7 }, back.BinaryFrame.values);
            accepted.Close();
            client.Close();
            server.Close();
        }

        [Fact]
        public void Z3_PacketSentByOneUdpEngineArrivesAtTheOther()
        {
            // Each engine sends to the port the other listens on, 12401 and 12402 swapped.
            INetEngine first = new UDPNetEngine("127.0.0.1", 12401, 12402);
            INetEngine second = new UDPNetEngine("127.0.0.1", 12402, 12401);

            first.Send(TotoPacket());
            FullPacket received = second.Receive();

            Assert.Equal(new object[] { "Toto", "Tata", 7 }, received.BinaryFrame.values);
            first.Close();
            second.Close();
        }

        [Fact]
        public void BinarySerialisationRebuildsNothingButPackets()
        {
            BinarySerialisationEngine engine = new BinarySerialisationEngine();

            // A serialised Version does not come back: Deserialise gives null for anything that is
            // not a packet.
            Assert.Null(engine.Deserialise(engine.Serialise(new Version(1, 2))));
        }

        [Fact]
        public void BinarySerialisationGivesTheFormattersBytesAndNoMore()
        {
            MemoryStream written = new MemoryStream();
            // Reference bytes from BinaryFormatter for the same frame; the engine's output must
            // equal them exactly.
            new BinaryFormatter().Serialize(written, TotoPacket().BinaryFrame);

            Assert.Equal(written.ToArray(), new BinarySerialisationEngine().Serialise(TotoPacket().BinaryFrame));
        }

        [Fact]
        public void EachCompressionEngineGivesBackWhatItCompressed()
        {
            // 900 bytes of one repeated word, so the compressors have something to shrink.
            byte[] data = Encoding.ASCII.GetBytes(string.Concat(Enumerable.Repeat("Zenvenor ", 100)));
            foreach (ICompressionEngine engine in new ICompressionEngine[] { new DeflateCompressionEngine(), new GZipCompressionEngine(), new NoneCompressionEngine() })
                Assert.Equal(data, engine.Decompress(engine.Compress(data)));
        }

        [Fact]
        public void TcpFrameStartsWithThePayloadLength()
        {
            byte[] frame = new SimpleTCPFrameEngine().BuildFrame(new byte[] { 9, 8, 7 });

            // The four bytes of the length 3 from BitConverter, in native byte order, followed by
            // the payload unchanged.
            Assert.Equal(BitConverter.GetBytes(3).Concat(new byte[] { 9, 8, 7 }), frame);
        }
    }
}
