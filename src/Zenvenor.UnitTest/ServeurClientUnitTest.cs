/*
 * Sends a packet holding login and password over a TCP link and then a UDP link, and checks that
 * those fields come back unchanged. It then opens a pooled MySQL connection and runs select,
 * update, delete and insert calls with the received packet. The packet variable is reassigned by
 * each Receive, so every later stage works on the copy that came back from the previous one.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using Zenvenor.BaseEngine;
using Zenvenor.BaseEngine.Generics;
using Zenvenor.BaseEngine.Interfaces;
using Zenvenor.Mediator;
using Zenvenor.Mediator.FullClasses;
using Zenvenor.Mediator.Toolbox;
using Zenvenor.NetworkEngine.Abstract;
using Zenvenor.NetworkEngine.Abstract.Engines;
using Zenvenor.NetworkEngine.Concrete;

using log4net;

namespace Zenvenor.UnitTest
{
    class ServeurClientUnitTest
    {
        public static void Launch(ILog logger)
        {
            #region Network
            //Server
            INetEngine serverSocket = new TCPServerNetEngine(12345);
            //Client
            INetEngine clientSocket = new TCPClientNetEngine("127.0.0.1", 12345);

            NetInformationContainer accept = null;
            // Polls until AcceptedConnection yields a non-null result; with no timeout or delay,
            // this spins forever if the client never connects.
            while (accept == null)
            {
                accept = serverSocket.ProtocoleEngine.AcceptedConnection();
            }

            // Wraps the accepted connection so the server side can send to the connected client.
            INetEngine serverAcceptSocket = new TCPClientOfServerNetEngine(accept);

            FullPacket packet = FullToolbox.Instance.CreateFullPacket("personnagehumain");
            packet["login"] = "Toto";
            packet["password"] = "Tata";

            logger.Fatal("StartBench");
            // Runs once; raising the bound turns the block into a timing run between the
            // StartBench and StopBench log lines.
            for (int i = 0; i < 1; i++)
            {
                serverAcceptSocket.Send(packet);
                packet = clientSocket.Receive();
            }
            logger.Fatal("StopBench");

            // The casts to String make != compare text values instead of object references.
            if (((String)packet["login"] != "Toto") || ((String)packet["password"] != "Tata"))
                logger.Fatal("Binary Serialisation engine not valid");

            serverAcceptSocket.ProtocoleEngine.Close();
            clientSocket.ProtocoleEngine.Close();

            // The two port arguments are mirrored between the engines, so each engine's pair is
            // the other's reversed.
            INetEngine serverUDPSocket = new UDPNetEngine("127.0.0.1", 12345, 12344);
            INetEngine clientUDPSocket = new UDPNetEngine("127.0.0.1", 12344, 12345);

            logger.Fatal("StartBench");
            for (int i = 0; i < 1; i++)
            {
                serverUDPSocket.Send(packet);
                packet = clientUDPSocket.Receive();
            }
            logger.Fatal("StopBench");

            // Checks the packet that went through TCP and then UDP, so a mismatch may come from
            // either stage.
            if (((String)packet["login"] != "Toto") || ((String)packet["password"] != "Tata"))
                logger.Fatal("Binary Serialisation engine not valid");

            clientUDPSocket.ProtocoleEngine.Close();
            serverUDPSocket.ProtocoleEngine.Close();
            #endregion

            #region CoherenceOfDataBase

            // Both the coherence engine and the pool read the same connectionStringMySql app
            // setting.
            CoherenceEngine<MySqlAccess> engine = new CoherenceEngine<MySqlAccess>();
            engine.Initialise(ConfigurationManager.AppSettings["connectionStringMySql"]);
            engine.SetCoherence();

            PoolSwitcher<MySqlAccess> poolSwitcher = new PoolSwitcher<MySqlAccess>();
            poolSwitcher.Initialise(ConfigurationManager.AppSettings["connectionStringMySql"], 5);
            IBaseAccess baseAccess = poolSwitcher.GetConnection();

            IList<FullPacket> list = ProcessEngine.SelectAll(packet, baseAccess);
            FullPacket test = ProcessEngine.SelectOne(packet, baseAccess);

            test = ProcessEngine.SelectOneException(packet, baseAccess);

            // The modifier passed to UpdateAll carries privilege set to 30.
            FullPacket modifier = packet.CloneEmpty();
            modifier["privilege"] = 30;
            int nbRows = ProcessEngine.UpdateAll(packet, modifier, baseAccess);

            packet["privilege"] = null;

            ProcessEngine.DeleteAll(packet, baseAccess);
            ProcessEngine.InsertAll(packet, baseAccess);

            // Closes the connection taken from the pool.
            baseAccess.Close();

            #endregion
        }

        /// <summary>
        /// Null-safe byte array equality: both null gives true, and one null or different lengths
        /// gives false. Otherwise it compares element by element, so {1,2} against {1,3} returns
        /// false at index 1.
        /// </summary>
        static bool Comparer(byte[] a, byte[] b)
        {
            if (a == null && b == null)
                return true;

            if (a == null)
                return false;

            if (b == null)
                return false;

            if (a.Length != b.Length)
                return false;

            for (int i = 0; i < a.Length; i++)
                if (a[i] != b[i])
                    return false;
            return true;
        }

    }
}
