using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Reflection;
using Zenvenor.BaseEngine.Interfaces;
using Zenvenor.Mediator.XmlClasses;
using Zenvenor.Mediator.Toolbox;
using Zenvenor.BaseEngine.SqlServer;
using Zenvenor.Mediator;
using Zenvenor.Mediator.Database.Query;
using Zenvenor.Mediator.Exceptions;
using log4net;
using System.Globalization;

namespace Zenvenor.BaseEngine.Generics
{
    /// <summary>
    /// Brings the database schema in line with the packet definitions. It creates missing tables
    /// and adds missing columns, but only logs extra columns and never drops them.
    /// </summary>
    public class CoherenceEngine<TBaseAccessType> where TBaseAccessType : IBaseAccess, new()
    {
        #region STATIC FIELDS AND METHODS

        ///<summary>
        /// Logger. Stores an internal reference to log4net singleton <see cref="ILog"/>
        ///</summary>
        protected static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion

        private PoolSwitcher<TBaseAccessType> pool = null;

        public readonly string databaseName = "Zenvenor";

        /// <summary>
        /// Must be called before any other method, because the pool is null until then.
        /// </summary>
        public void Initialise(string connectionString)
        {
            this.pool = new PoolSwitcher<TBaseAccessType>();
            this.pool.Initialise(connectionString, 10);
        }

        public void SetCoherence()
        {
            logger.Info("Start of setting coherence");

            // Tous les packets à charger en base
            IList<XmlPacket> packets = FullToolbox.Instance.allPackets;

            foreach (XmlPacket xmlPacket in packets)
            {
                // Only packets with ChargerEnBase set are compared with the database.
                if (xmlPacket.ChargerEnBase)
                {

                    // Si la table existe, on regarde la cohérence des colonnes par rapport aux champs
                    if (tableExist(xmlPacket.Name))
                    {
                        List<string> allColumns = getAllColumns(xmlPacket.Name);

                        // Cohérence pour chaque XmlField
                        foreach (XmlField xmlField in xmlPacket.Fields)
                        {
                            // Si champs pas présent dans la base, on l'ajoute
                            if (!allColumns.Contains(xmlField.Name.ToLower(CultureInfo.CurrentCulture)))
                            {
                                // Both field and column names are lowercased with the current
                                // culture, so matching is case-insensitive.
                                addColumn(xmlPacket.Name, xmlField);
                            }

                            // Each matched name is removed, so what remains afterwards are columns
                            // with no field.
                            allColumns.Remove(xmlField.Name.ToLower(CultureInfo.CurrentCulture));
                        }

                        // Que reste t'il dans les allColumns ?
                        foreach (string name in allColumns)
                        {
                            // Extra columns are only reported; nothing here drops them.
                            logger.Fatal("User have to delete column " + name + " in base " + xmlPacket.Name);
                        }
                    }
                    // Tu créées la table !
                    else
                    {
                        logger.Info("Creating table " + xmlPacket.Name);
                        createTable(xmlPacket);
                    }
                }
            }

            logger.Info("End of setting coherence");
        }

        /// <summary>
        /// Retourne si la table existe
        /// </summary>
        /// <param name="name">Nom de la table</param>
        private bool tableExist(string name)
        {
            // Construction de la requete
            string showQuery = "SHOW TABLES FROM " + databaseName;

            // The connection goes back to the pool on both return paths. Table names are compared
            // exactly, case included, unlike column names.
            IBaseAccess con = this.pool.GetConnection();

            IBaseResultSet rs = con.ExecuteQuery(showQuery);

            while (rs.NextResult())
            {
                if (name == rs.GetString(0))
                {
                    rs.Close();
                    this.pool.FreeConnection(con);
                    return true;
                }
            }
            rs.Close();

            this.pool.FreeConnection(con);
            return false;
        }

        /// <summary>
        /// Créé la table dans la base à partir du packet
        /// </summary>
        /// <param name="packet">Description du packet</param>
        private bool createTable(XmlPacket packet)
        {
            // Construction de la requête de création
            string createQuery = "CREATE TABLE ";
			string primaryKeyQuery = "";
            // Example with fields id (IsIDPK) and name: CREATE TABLE `T` (`id` <type>
            // AUTO_INCREMENT ,`name` <type> ,PRIMARY KEY ( `id` )) COMMENT = '...'.
            createQuery += "`" + packet.Name + "`";
            createQuery += " (";

            string type = null;
            foreach (XmlField xmlField in packet.Fields)
            {
                // If several fields are flagged IsIDPK, only the last one becomes the primary key.
                if (xmlField.IsIDPK)
                    primaryKeyQuery = "`" + xmlField.Name + "`" ;

              	type = TypeDatabase.GetSqlType(xmlField.SystemType);

                createQuery += "`" + xmlField.Name + "` " + type + ( xmlField.NotNull ? " NOT NULL " : "" ) + (xmlField.IsIDPK ? " AUTO_INCREMENT " : "") +" ,";
            }

            // The trailing comma is consumed by PRIMARY KEY, or trimmed when there is none. A
            // packet with no fields yields "()".
            if (primaryKeyQuery.Length != 0)
                createQuery += "PRIMARY KEY ( " + primaryKeyQuery + " )";
            else
            {
                if (packet.Fields != null && packet.Fields.Count != 0)
                    createQuery = createQuery.Substring(0, createQuery.Length - 1);
            }

            // A null Description becomes an empty escaped comment.
            createQuery += ") COMMENT = '" + ProcessEngine.EscapeValue(packet.Description ?? String.Empty) + "'";

            IBaseAccess con = this.pool.GetConnection();
            con.ExecuteSimple(createQuery);
            this.pool.FreeConnection(con);
            return true;
        }

        /// <summary>
        /// Ajout d'une colonne
        /// </summary>
        /// <param name="tableName">Nom de la table</param>
        /// <param name="f">Champ à ajouter</param>
        private bool addColumn(string tableName, XmlField f)
        {
            string type = TypeDatabase.GetSqlType(f.SystemType);

            // A nullable column leaves a trailing space instead of NOT NULL.
            string alterQuery = "ALTER TABLE `" + tableName + "` ADD `" + f.Name + "` " + type + " " + (f.NotNull ? "NOT NULL" : "");

            IBaseAccess con = this.pool.GetConnection();
            con.ExecuteSimple(alterQuery);
            this.pool.FreeConnection(con);

            return true;
        }

        /// <summary>
        /// Suppression d'une colonne
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="columnName"></param>
        private bool deleteColumn(string tableName, string columnName)
        {
            string alterQuery = "ALTER TABLE `" + tableName + "` DROP `" + columnName + "` ";

            IBaseAccess con = this.pool.GetConnection();
            con.ExecuteSimple(alterQuery);
            this.pool.FreeConnection(con);

            return true;
        }

        /// <summary>
        /// Retourne toutes les colonnes d'une table
        /// </summary>
        /// <param name="tableName">Nom de la table</param>
        private List<string> getAllColumns(string tableName)
        {
            // Construction de la requête
            string selectColumns = "SHOW COLUMNS FROM " + tableName;

            IBaseAccess con = this.pool.GetConnection();

            IBaseResultSet rs = con.ExecuteQuery(selectColumns);

            List<string> columns = new List<string>();
            while (rs.NextResult())
            {
                // Names are lowercased the same way as in SetCoherence, so the comparison lines
                // up.
                columns.Add(rs.GetString(0).ToLower(CultureInfo.CurrentCulture));
            }

            rs.Close();
            this.pool.FreeConnection(con);

            return columns;
        }
    }
}
