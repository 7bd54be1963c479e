using System;
using Zenvenor.BaseEngine.Interfaces;
using Zenvenor.Mediator.Database.Query;

namespace Zenvenor.BaseEngine.Generics
{
    /// <summary>
    /// Accès à la base de donnée (abstrait)
    /// </summary>
    public abstract class IBaseAccess : IDisposable
    {
        #region METHODS

        /// <summary>
        /// Établi la connection avec le serveur SQL
        /// </summary>
        /// <param name="connectionString">Chaine de connexion à la base</param>
        public abstract bool Connection(string connectionString);

        /// <summary>
        /// Execute une requête SQL. Retourne le nombre d'élements impactés
        /// </summary>
        /// <param name="command">Commande à executer</param>
        public abstract int ExecuteSimple(string command);

        /// <summary>
        /// Execute une commande et retourne le résultat
        /// </summary>
        public abstract string ExecuteAndGetOneString(string command);

        /// <summary>
        /// Execute une commande et retourne le résultat
        /// </summary>
        public abstract int ExecuteAndGetOneInt(string command);

        /// <summary>
        /// Execute une requete SQL
        /// </summary>
        public abstract IBaseResultSet ExecuteQuery(string command);

        /// <summary>
        /// Retourne si la connection est toujours présente
        /// </summary>
        public abstract bool IsOpenned();

        /// <summary>
        /// Ferme la connection
        /// </summary>
        public abstract void Close();

        #endregion

        #region IDisposable MEMBERS

        /// <summary>
        /// Dispose cette connection
        /// </summary>
        public virtual void Dispose()
        {

        }
        #endregion
    }
}
