/*
 * TCP client transport that either connects to a server and port itself or wraps an existing
 * container whose socket is already connected, such as one handed out by the server engine. Send
 * writes raw bytes. Receive blocks until an exact byte count arrives, so the framing must tell it
 * how much to ask for.
 */
using System;
using System.Net.Sockets;
using Zenvenor.Mediator.Exceptions;
using Zenvenor.NetworkEngine.Abstract.Engines;

namespace Zenvenor.NetworkEngine.Concrete.Engines.Protocole
{
    public class TCPClientProtocoleEngine : IProtocoleEngine
    {
        public TCPClientProtocoleEngine(string serveur, int port)
        {
            netInformations.Server = serveur;
            netInformations.PortPrincipal = port;
        }
        /// <summary>
        /// The container is used as given, not copied, so its socket is the one this engine reads,
        /// writes and closes.
        /// </summary>
        public TCPClientProtocoleEngine(NetInformationContainer container)
        {
            netInformations = container;
        }


        public override bool Bind()
        {
            throw new BadFunctionUseException();
        }

        public override NetInformationContainer AcceptedConnection()
        {
            throw new BadFunctionUseException();
        }

        public override bool Connect()
        {
            netInformations.Socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            // Socket.Connect resolves the host name or address. A failure throws rather than
            // returning false.
            netInformations.Socket.Connect(netInformations.Server, netInformations.PortPrincipal);
            return (true);
        }

        public override bool Send(byte[] array)
        {
            if (netInformations.Socket == null || netInformations.Socket.Connected == false)
                return (false);


            try
            {
                netInformations.Socket.Send(array);
            }
            catch (Exception e)
            {
                IProtocoleEngine.logger.Error("Unable to send message : " + e.Message);
                return (false);
            }

            return (true);
        }

        public override byte[] Receive(int taille)
        {
            if (netInformations.Socket == null || netInformations.Socket.Connected == false)
                return (null);

            // With taille 0 the loop is skipped and an empty array is returned.
            byte[] returnMsg = new byte[taille];
            int nbByteRead = 0;

            try
            {
                // Socket.Receive may return fewer bytes than asked, so reading repeats at the new
                // offset. For taille 10, chunks of 6 and then 4 bytes fill the array.
                while (nbByteRead < taille)
                {
                    int nbByteChunk = netInformations.Socket.Receive(returnMsg, nbByteRead, taille - nbByteRead, SocketFlags.None);
                    // Zero means the peer closed the connection. The partial read then makes the
                    // method return null.
                    if (nbByteChunk == 0)
                        break;
                    nbByteRead += nbByteChunk;
                }
            }
            catch (Exception e)
            {
                IProtocoleEngine.logger.Error("Unable to receive message : " + e.Message);
                return (null);
            }

            if (nbByteRead == taille)
            {
                return (returnMsg);
            }
            else
            {
                return (null);
            }
        }
    }
}
