using System;
using System.Collections.Generic;
using System.Reflection;
using Zenvenor.Mediator.Exceptions;
using Zenvenor.BaseEngine.Interfaces;
using log4net;

namespace Zenvenor.BaseEngine.Generics
{
    /// <summary>
    /// Classe de gestion du pool de connexion avec la base
    /// </summary>
    /// <typeparam name="TBaseAccessType">Type de l'accès à la base (SQLServer, MySQL, ...)</typeparam>
    public class PoolSwitcher<TBaseAccessType> where TBaseAccessType : IBaseAccess, new()
    {
        #region STATIC FIELDS AND METHODS

        ///<summary>
        /// Logger. Stores an internal reference to log4net singleton <see cref="ILog"/>
        ///</summary>
        protected static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion


        /// <summary>
        /// Liste des connections libres
        /// </summary>
        private List<IBaseAccess> freeConnection = null;

        /// <summary>
        /// Chaine de connection à la base
        /// </summary>
        private string connectionString = "";

        /// <summary>
        /// Initialise le pool de connexion avec la base
        /// </summary>
        /// <param name="connectionString">Chaine de connexion à la base</param>
        /// <param name="nombreConnection">Capacité initiale du pool</param>
        public bool Initialise(string connectionString, int nombreConnection)
        {
            // Capacity only reserves list space; no connection is opened here, and the pool can
            // grow past this number. A negative value makes the List constructor throw.
            this.freeConnection = new List<IBaseAccess>(nombreConnection);
            this.connectionString = connectionString;

            logger.Info("Poolswitcher initialisé avec des connections de type : " + typeof(TBaseAccessType).Name);

            return true;
        }

        /// <summary>
        /// Retourne une connection
        /// </summary>
        public IBaseAccess GetConnection()
        {
            // Initialise must run first; until then the list is null.
            if (this.freeConnection == null)
                throw new ArgumentException("Initialisez le poolswitcher avec la connectionString");

            IBaseAccess con = null;
            if (this.freeConnection.Count > 0)
            {
                // Reuses the oldest freed connection first, since FreeConnection appends at the
                // end.
                con = this.freeConnection[0];
                this.freeConnection.RemoveAt(0);

                // Si la connection a été perdue
                if (!con.IsOpenned())
                {
                    // A pooled connection may drop while idle, so it is replaced by a fresh one
                    // rather than returned.
                    con = new TBaseAccessType();
                    con.Connection(this.connectionString);
                }
            }
            else
            {
                con = new TBaseAccessType();
                con.Connection(this.connectionString);

                logger.Info("Ajout d'une connection au pool");
            }

            return con;
        }

        /// <summary>
        /// Libère une connection
        /// </summary>
        public void FreeConnection(IBaseAccess con)
        {
            if (this.freeConnection == null)
                throw new ArgumentException("Initialisez le poolswitcher avec la connectionString");

            // Only connections still open go back into the pool, and a null argument throws here.
            // Neither method locks, so concurrent callers must synchronize.
            if (con.IsOpenned())
            {
                this.freeConnection.Add(con);
            }
            else
            {
                logger.Info("Connection perdue dans le free ");
            }
        }
    }
}
