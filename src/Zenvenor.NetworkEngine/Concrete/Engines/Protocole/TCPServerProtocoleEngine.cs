/*
 * Listening TCP transport. Bind starts an asynchronous accept loop whose callback queues each new
 * socket, and AcceptedConnection hands the sockets out oldest first without blocking. The list is
 * shared between the callback thread and callers, so every access takes its lock. Send and Receive
 * throw, so data moves over the accepted sockets instead.
 */
using System;
using System.Net;
using System.Net.Sockets;
using Zenvenor.NetworkEngine.Abstract.Engines;

namespace Zenvenor.NetworkEngine.Concrete.Engines.Protocole
{
    public class TCPServerProtocoleEngine : IProtocoleEngine
    {

        System.Collections.Generic.List<Socket> acceptedSockets = new System.Collections.Generic.List<Socket>();

        public TCPServerProtocoleEngine(int port)
        {
            netInformations.PortPrincipal = port;
        }

        public override bool Connect()
        {
            throw new Mediator.Exceptions.BadFunctionUseException();
        }

        public override bool Send(byte[] array)
        {
            throw new Mediator.Exceptions.BadFunctionUseException();
        }

        public override byte[] Receive(int taille)
        {
            throw new Mediator.Exceptions.BadFunctionUseException();
        }

        public override bool Bind()
        {
            netInformations.Socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            IPEndPoint endPointListen = new IPEndPoint(IPAddress.Any, netInformations.PortPrincipal);
            netInformations.Socket.Bind(endPointListen);
            // Allows a backlog of 80 pending connections. BeginAccept returns at once, and
            // Accepted runs when a client arrives.
            netInformations.Socket.Listen(80);
            netInformations.Socket.BeginAccept(new AsyncCallback(this.Accepted), null);
            return true;
        }

        public override NetInformationContainer AcceptedConnection()
        {
            Socket s = null;

            lock (acceptedSockets)
            {
                if (acceptedSockets.Count != 0)
                {
                    s = acceptedSockets[0];
                    acceptedSockets.RemoveAt(0);
                }
            }

            // Null means no client is waiting, so callers have to poll.
            if (s == null)
                return null;


            // The clone keeps the server address and ports but carries the accepted socket. The
            // listening socket stays in this engine's own container.
            NetInformationContainer cont = netInformations.Clone();
            cont.Socket = s;
            return cont;
        }

        private void Accepted(IAsyncResult result)
        {
            // Closing the listener completes the pending accept with ObjectDisposedException,
            // which ends the loop quietly.
            try
            {
                Socket socket = null;
                lock (netInformations.Socket)
                {
                    socket = netInformations.Socket.EndAccept(result);
                }

                lock (acceptedSockets)
                {
                    acceptedSockets.Add(socket);
                }

                IProtocoleEngine.logger.Debug("A client has been accepted");

                // Each callback arms the next accept, so the loop keeps going for as long as the
                // listener is open.
                netInformations.Socket.BeginAccept(new AsyncCallback(this.Accepted), null);
            }
            catch (ObjectDisposedException)
            {
                // Normal
            }
            catch (Exception e)
            {
                IProtocoleEngine.logger.Error("Error on accepting client : " + e.Message);

                // Les clients suivants restent acceptés
                netInformations.Socket.BeginAccept(new AsyncCallback(this.Accepted), null);
            }
        }
    }
}
