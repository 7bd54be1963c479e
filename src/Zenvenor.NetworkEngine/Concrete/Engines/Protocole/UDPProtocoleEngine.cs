/*
 * UDP transport bound on PortPrincipal. It sends each array as one datagram to Server on
 * PortSecondaire and returns one received datagram per Receive call. Two peers must have their
 * ports swapped: for example, one receives on 5000 and sends to 5001, while the other receives on
 * 5001 and sends to 5000.
 */
using System;
using System.Net;
using System.Net.Sockets;
using Zenvenor.Mediator.Exceptions;
using Zenvenor.NetworkEngine.Abstract.Engines;

namespace Zenvenor.NetworkEngine.Concrete.Engines.Protocole
{
    public class UDPProtocoleEngine : IProtocoleEngine
    {
        /// <summary>
        /// Buffer de reception
        /// </summary>
        byte[] buffer = new byte[2500];


        /// <summary>
        /// Construit un moyen de connection UDP sans serveur
        /// </summary>
        /// <param name="portReception">Le port de reception</param>
        /// <param name="portEnvoie">Le port d'envoie</param>
        public UDPProtocoleEngine(int portReception, int portEnvoie)
        {
            // This form sets no Server, which Send needs for its target address.
            netInformations.PortPrincipal = portReception;
            netInformations.PortSecondaire = portEnvoie;
        }

        public UDPProtocoleEngine(string serveur, int portReception, int portEnvoie)
        {
            netInformations.Server = serveur;
            netInformations.PortPrincipal = portReception;
            netInformations.PortSecondaire = portEnvoie;
        }

        public override bool Connect()
        {
            throw new BadFunctionUseException();
        }

        public override NetInformationContainer AcceptedConnection()
        {
            throw new BadFunctionUseException();
        }

        public override bool Bind()
        {
            IPEndPoint endPointListen = new IPEndPoint(IPAddress.Any, netInformations.PortPrincipal);
            netInformations.Socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            netInformations.Socket.Bind(endPointListen);


            return (true);
        }

        public override bool Send(byte[] array)
        {
            // Server must be a numeric IP address, because IPAddress.Parse does not resolve host
            // names.
            IPEndPoint endPoint = new IPEndPoint(IPAddress.Parse(netInformations.Server), netInformations.PortSecondaire);

            // A null socket means Bind has not run.
            if (netInformations.Socket == null)
                return (false);

            try
            {
                netInformations.Socket.SendTo(array, endPoint);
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
            if (netInformations.Socket == null)
                return (null);

            int nbByteRead = 0;
            
            try
            {
                // A datagram from any sender is accepted, and taille is ignored. One call reads
                // one datagram into the shared 2500-byte buffer, so a larger datagram cannot be
                // returned whole.
                nbByteRead = netInformations.Socket.Receive(buffer, 0, buffer.Length, SocketFlags.None);
                if (nbByteRead != 0)
                {
                    byte[] returnMsg = new byte[nbByteRead];
                    // The bytes are copied out so that the next Receive, which reuses the buffer,
                    // cannot overwrite the bytes already returned.
                    Array.Copy(buffer, 0, returnMsg, 0, nbByteRead);

                    return (returnMsg);
                }

                // An empty datagram yields null, the same result as a failure.
                return (null);
            }
            catch (Exception e)
            {
                IProtocoleEngine.logger.Error("Unable to receive message : " + e.Message);
                return (null);
            }
        }
    }
}
