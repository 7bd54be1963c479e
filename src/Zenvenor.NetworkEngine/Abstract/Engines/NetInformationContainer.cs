using System.Net;
using System.Net.Sockets;

namespace Zenvenor.NetworkEngine.Abstract.Engines
{
    /// <summary>
    /// Connection settings and socket for one endpoint. A TCP client engine can be built around an
    /// instance handed to it.
    /// </summary>
    public class NetInformationContainer
    {
        private string server = null;
        /// <summary>
        /// Le serveur dans le cas d'un client
        /// </summary>
        public string Server { get { return (server); } set { server = value; } }

        private int portPrincipal;
        /// <summary>
        /// Le port pour tous
        /// </summary>
        public int PortPrincipal { get { return (portPrincipal); } set { portPrincipal = value; } }
        
        private int portSecondaire;
        /// <summary>
        /// Le port secondaire utilisé pour envoyer les message en UDP
        /// </summary>
        public int PortSecondaire { get { return (portSecondaire); } set { portSecondaire = value; } }

        
        private Socket socket = null;
        /// <summary>
        /// Le Socket
        /// </summary>
        public Socket Socket { get { return (socket); } set { socket = value; } }

        private EndPoint lastEndPointUsed = null;
        /// <summary>
        /// Le dernier EndPoint utilisé
        /// </summary>
        public EndPoint LastEndPointUsed { get { return (lastEndPointUsed); } set { lastEndPointUsed = value; } }

        /// <summary>
        /// Shallow copy: the clone shares the same Socket and EndPoint objects, so closing the
        /// socket through one copy closes it for both.
        /// </summary>
        public NetInformationContainer Clone()
        {
            NetInformationContainer c = new NetInformationContainer();

            c.Server = Server;
            c.PortPrincipal = PortPrincipal;
            c.PortSecondaire = PortSecondaire;
            c.Socket = Socket;
            c.LastEndPointUsed = LastEndPointUsed;

            return c;
        }


    }
}
