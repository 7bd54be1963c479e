/*
 * Wraps one MySQL connection behind the IBaseAccess contract, so PoolSwitcher and ProcessEngine
 * can run SQL text without touching the driver. Connection opens the socket, or reopens it on an
 * object already used. Each Execute method builds a fresh MySqlCommand on that connection only
 * while its state is Open; otherwise it returns a neutral value (0, an empty string or null)
 * instead of throwing. PoolSwitcher calls IsOpenned to decide whether to reuse or replace this
 * object. Close drops the driver connection so that a later Connection call starts from nothing.
 */
using System;
using Zenvenor.BaseEngine.Generics;
using Zenvenor.Mediator.Exceptions;
using Zenvenor.BaseEngine.SqlServer;
using Zenvenor.Mediator.Database.Query;

namespace Zenvenor.BaseEngine.Interfaces
{
    /// <summary>
    /// Connection à une base MySql
    /// </summary>
    public class MySqlAccess : IBaseAccess
    {
        #region FIELDS

        /// <summary>
        /// Connection MySQL
        /// </summary>
        private MySql.Data.MySqlClient.MySqlConnection connection = null;
        #endregion

        #region METHODS

        /// <summary>
        /// Établi la connection avec le serveur SQL
        /// </summary>
        /// <param name="connectionString">Chaine de connexion à la base</param>
        public override bool Connection(string connectionString)
        {
            try
            {
                // A null field means either that this object never connected or that Close has
                // run; in both cases a new driver connection is built from the given string.
                if (connection == null)
                {
                    connection = new MySql.Data.MySqlClient.MySqlConnection(connectionString);
                    connection.Open();
                }
                else
                {
                    // Close shuts and nulls the current connection before the field is
                    // overwritten, so an already-used object gets a brand new socket rather than
                    // two live ones.
                    this.Close();
                    connection = new MySql.Data.MySqlClient.MySqlConnection(connectionString);
                    connection.Open();
                }
                return true;
            }
            catch (System.Exception ex)
            {
                // Any failure while building or opening the connection, such as a bad string or an
                // unreachable server, is rethrown as DatabaseException with the driver message
                // appended, so this method returns true or throws and never returns false.
                throw new DatabaseException("Impossible de se connecter à la base. Avez vous lancé le SGBD ? (" + ex.Message + ")");
            }
        }

        /// <summary>
        /// Execute une requête SQL. Retourne le nombre d'élements impactés
        /// </summary>
        /// <param name="command">Commande à executer</param>
        public override int ExecuteSimple(string command)
        {
            // When the connection is missing or not Open, the command is skipped and 0 comes back,
            // the same value as a statement that matched no rows.
            if (connection != null && connection.State == System.Data.ConnectionState.Open)
            {
                MySql.Data.MySqlClient.MySqlCommand comm = new MySql.Data.MySqlClient.MySqlCommand(command, connection);
                return comm.ExecuteNonQuery();
            }
            else
                return 0;
        }

        /// <summary>
        /// Execute une commande et retourne le résultat
        /// </summary>
        public override string ExecuteAndGetOneString(string command)
        {
            if (connection != null && connection.State == System.Data.ConnectionState.Open)
            {
                MySql.Data.MySqlClient.MySqlCommand comm = new MySql.Data.MySqlClient.MySqlCommand(command, connection);
                // Convert.ToString gives an empty string both for a null scalar (no row returned)
                // and for DBNull.
                return Convert.ToString(comm.ExecuteScalar());
            }
            else
                return "";
        }

        /// <summary>
        /// Execute une commande et retourne le résultat
        /// </summary>
        public override int ExecuteAndGetOneInt(string command)
        {
            if (connection != null && connection.State == System.Data.ConnectionState.Open)
            {
                MySql.Data.MySqlClient.MySqlCommand comm = new MySql.Data.MySqlClient.MySqlCommand(command, connection);
                object o = comm.ExecuteScalar();
                try
                {
                    // ChangeType accepts any IConvertible scalar, so a long result of 42 or the
                    // string "42" both become 42; a null or DBNull result, or a value outside the
                    // int range, throws and is rewrapped below.
                    return (int)Convert.ChangeType(o, typeof(int));
                }
                catch (System.Exception ex)
                {
                    throw new DatabaseException("Execution simple impossible (" + ex.Message + ")");
                }
            }
            else
                return 0;
        }

        /// <summary>
        /// Execute une requete SQL
        /// </summary>
        public override IBaseResultSet ExecuteQuery(string command)
        {
            // Returns null, rather than an empty result set, when the connection is not open.
            if (connection != null && connection.State == System.Data.ConnectionState.Open)
            {
                MySql.Data.MySqlClient.MySqlCommand comm = new MySql.Data.MySqlClient.MySqlCommand(command, connection);
                // The reader stays bound to this connection until the returned result set is
                // closed, and a MySQL connection serves only one open reader, so callers close it
                // before running anything else here.
                return new MySqlResultSet(comm.ExecuteReader());
            }
            else
                return null;
        }

        /// <summary>
        /// Ferme la connection
        /// </summary>
        public override void Close()
        {
            if (connection != null)
            {
                if (connection.State != System.Data.ConnectionState.Closed)
                    connection.Close();
                // Nulling the field makes IsOpenned return false and sends the next Connection
                // call down the fresh-connection branch.
                this.connection = null;
            }
        }

        /// <summary>
        /// Retourne si la connection est toujours présente
        /// </summary>
        public override bool IsOpenned()
        {
            // PoolSwitcher checks this when it hands out a pooled object and when it takes one
            // back; an object that returns false is replaced or left out of the pool.
            return (connection != null && connection.State == System.Data.ConnectionState.Open);
        }
        #endregion

        #region IDisposable MEMBERS

        /// <summary>
        /// Dispose cette connection
        /// </summary>
        public override void Dispose()
        {
            if (connection != null)
            {
                connection.Dispose();
            }

            base.Dispose();
        }
        #endregion
    }
}
