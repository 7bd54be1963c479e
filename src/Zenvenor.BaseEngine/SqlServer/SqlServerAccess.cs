using System;
using System.Data.SqlClient;
using Zenvenor.BaseEngine.Generics;
using Zenvenor.BaseEngine.Interfaces;
using Zenvenor.Mediator.Exceptions;

namespace Zenvenor.BaseEngine.SqlServer
{
    /// <summary>
    /// Connection à une base SQL Server
    /// </summary>
    public class SqlServerAccess : IBaseAccess
    {
        #region FIELDS

        /// <summary>
        /// Connection SqlServer
        /// </summary>
        private SqlConnection connection = null;
        #endregion

        #region METHODS

        /// <summary>
        /// Établi la connection avec le serveur SQL
        /// </summary>
        /// <param name="connectionString">Chaine de connexion à la base</param>
        public override bool Connection(string connectionString)
        {
            // Any failure while opening is rethrown as a DatabaseException with the driver
            // message, so this method never returns false.
            try
            {
                if (connection == null)
                {
                    connection = new SqlConnection(connectionString);
                    connection.Open();
                }
                else
                {
                    // An existing connection is closed and dropped first, so calling Connection
                    // again switches to the new connection string.
                    this.Close();
                    connection = new SqlConnection(connectionString);
                    connection.Open();
                }
                return true;
            }
            catch (System.Exception ex)
            {
                throw new DatabaseException("Impossible de se connecter à la base. Avez vous lancé le SGBD ? ("+ex.Message+")");
            }
        }

        /// <summary>
        /// Execute une requête SQL. Retourne le nombre d'élements impactés
        /// </summary>
        /// <param name="command">Commande à executer</param>
        public override int ExecuteSimple(string command)
        {
            // Without an open connection nothing runs and 0 is returned, the same value as a
            // statement that touched no row.
            if (connection != null && connection.State == System.Data.ConnectionState.Open)
            {
                SqlCommand comm = new SqlCommand(command, connection);
                return comm.ExecuteNonQuery();
            }

            return 0;
        }

        /// <summary>
        /// Execute une commande et retourne le résultat
        /// </summary>
        public override string ExecuteAndGetOneString(string command)
        {
            if (connection != null && connection.State == System.Data.ConnectionState.Open)
            {
                SqlCommand comm = new SqlCommand(command, connection);
                // Convert.ToString gives an empty string for a null or DBNull scalar.
                return Convert.ToString(comm.ExecuteScalar());
            }

            return "";
        }

        /// <summary>
        /// Execute une commande et retourne le résultat
        /// </summary>
        public override int ExecuteAndGetOneInt(string command)
        {
            if (connection != null && connection.State == System.Data.ConnectionState.Open)
            {
                SqlCommand comm = new SqlCommand(command, connection);
                object o = comm.ExecuteScalar();
                try
                {
                    // This is a direct unboxing cast: only an int scalar passes, while bigint,
                    // decimal or NULL results throw and become a DatabaseException.
                    return (int)o;
                }
                catch (System.Exception ex)
                {
                    throw new DatabaseException("Execution simple impossible ("+ex.Message+")");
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
            if (connection != null && connection.State == System.Data.ConnectionState.Open)
            {
                SqlCommand comm = new SqlCommand(command, connection);
                // The result set owns the reader; without MARS it must be closed before another
                // command runs on this connection.
                return new SqlServerResultSet(comm.ExecuteReader());
            }

            return null;
        }

        /// <summary>
        /// Ferme la connection
        /// </summary>
        public override void Close()
        {
            if (connection != null)
            {
                // An already closed connection is not closed again and the reference is always
                // dropped, so Close can be repeated.
                if (connection.State != System.Data.ConnectionState.Closed)
                    connection.Close();
                this.connection = null;
            }
        }

        /// <summary>
        /// Retourne si la connection est toujours présente
        /// </summary>
        public override bool IsOpenned()
        {
            return (connection != null && connection.State == System.Data.ConnectionState.Open);
        }
        #endregion
    }
}
