/*
 * The transport layer of the pipeline. It owns a NetInformationContainer that holds the socket,
 * the address and the ports. Subclasses open the socket in Connect or Bind and move raw bytes with
 * Send and Receive. Close is shared by every transport.
 */
using System;
using System.Net.Sockets;
using log4net;
using System.Reflection;
using System.Timers;

namespace Zenvenor.NetworkEngine.Abstract.Engines
{
    public abstract class IProtocoleEngine
    {
        protected static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Informations personnelle sur le réseaux d'Zenvenor
        /// </summary>
        protected NetInformationContainer netInformations = new NetInformationContainer();


        public abstract bool Connect();
        public abstract bool Bind();

        public abstract NetInformationContainer AcceptedConnection();

        public abstract bool Send(byte[] array);
        /// <summary>
        /// How taille is used depends on the transport: the TCP client waits for exactly that many
        /// bytes, while UDP ignores it and returns one datagram.
        /// </summary>
        public abstract byte[] Receive(int taille);

        /// <summary>
        /// Returns false when no socket was ever created and also when closing throws. Shutdown is
        /// only tried on connected sockets, so listening and UDP sockets skip it.
        /// </summary>
        public bool Close()
        {
            try
            {
                if (netInformations.Socket != null)
                {
                    if (netInformations.Socket.Connected)
                    {
                        netInformations.Socket.Shutdown(SocketShutdown.Both);
                    }
                    // Socket.Close takes its timeout in seconds, which gives queued outgoing data
                    // time to be sent before the socket is released.
                    netInformations.Socket.Close(1000);
                }
                else
                    return false;

                return true;
            }
            catch (Exception e)
            {
                IProtocoleEngine.logger.Error(e.ToString());
                return false;
            }
        }


    }
}
