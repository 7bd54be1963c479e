/*
 * Turns FullPacket objects into SQL text and runs it through a caller-supplied IBaseAccess, which
 * it never opens, pools or closes. The packet name is used as the table. Each non-null slot of
 * BinaryFrame.values becomes a quoted column = 'value' condition, a SET item, or an insert column
 * and value. The select paths read rows back into new packets by column position, using
 * IBaseResultSet.GetObject with each field's SystemType. Every value is passed through EscapeValue
 * before it is wrapped in single quotes.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Zenvenor.BaseEngine.Interfaces;
using Zenvenor.Mediator.FullClasses;
using Zenvenor.BaseEngine.Generics;
using Zenvenor.Mediator;
using Zenvenor.Mediator.Exceptions;
using Zenvenor.Mediator.Database.Query;

namespace Zenvenor.BaseEngine
{
    public sealed class ProcessEngine
    {
        /// <summary>
        /// A constraint whose values are all null yields no WHERE clause, so every row of the table
        /// comes back.
        /// </summary>
        public static IList<FullPacket> SelectAll(FullPacket constraint, IBaseAccess sqlAccess)
        {
            StringBuilder strQuery = new StringBuilder();
            strQuery.Append("SELECT * FROM ");
            strQuery.Append(constraint.Name);

            StringBuilder where = BuildWhere(constraint);
            strQuery.Append(where.Length == 0 ? "" : " WHERE " + where.ToString());

            IBaseResultSet rs = sqlAccess.ExecuteQuery(strQuery.ToString());

            return ExtractResults(rs, constraint);
        }

        /// <summary>
        /// Throws DatabaseResultNumberException unless exactly one row matches, including when none
        /// match.
        /// </summary>
        public static FullPacket SelectOneException(FullPacket constraint, IBaseAccess sqlAccess)
        {
            return SelectOne(constraint, sqlAccess, true);
        }

        /// <summary>
        /// Returns null when no row matches and the first row read when several match.
        /// </summary>
        public static FullPacket SelectOne(FullPacket constraint, IBaseAccess sqlAccess)
        {
            return SelectOne(constraint, sqlAccess, false);
        }

        /// <summary>
        /// BuildWhere serves twice: the AND-joined constraint becomes the WHERE clause, and the
        /// modifier joined with commas becomes the SET list. An empty modifier throws, but an empty
        /// constraint leaves out WHERE and updates every row.
        /// </summary>
        public static int UpdateAll(FullPacket constraint, FullPacket modifier, IBaseAccess sqlAccess)
        {
            StringBuilder strQuery = new StringBuilder();
            strQuery.Append("UPDATE ");
            strQuery.Append(constraint.Name);

            StringBuilder where = BuildWhere(constraint);

            StringBuilder set = BuildWhere(modifier, " , ");
            if (set.Length == 0)
                throw new InvalidDatabaseEngineUtilisationException("No set parameters in Update.");

            strQuery.Append(" SET ");
            strQuery.Append(set);
            strQuery.Append(where.Length == 0 ? "" : " WHERE " + where.ToString());

            return sqlAccess.ExecuteSimple(strQuery.ToString());
        }

        /// <summary>
        /// As with UpdateAll, a constraint with no non-null value deletes every row of the table.
        /// </summary>
        public static int DeleteAll(FullPacket constraint, IBaseAccess sqlAccess)
        {
            StringBuilder strQuery = new StringBuilder();
            strQuery.Append("DELETE FROM ");
            strQuery.Append(constraint.Name);

            StringBuilder where = BuildWhere(constraint);
            strQuery.Append(where.Length == 0 ? "" : " WHERE " + where.ToString());

            return sqlAccess.ExecuteSimple(strQuery.ToString());
        }

        public static int InsertAll(FullPacket packet, IBaseAccess sqlAccess)
        {
            StringBuilder strQuery = new StringBuilder();
            strQuery.Append("INSERT INTO ");
            strQuery.Append(packet.Name);

            // The column list and the values list come from two loops using the same null test, so
            // they match in count and order.
            StringBuilder insertList = BuildFieldList(packet);

            StringBuilder valuesList = BuildFieldValues(packet);

            if ((insertList.Length == 0) || (valuesList.Length == 0))
                throw new InvalidDatabaseEngineUtilisationException("No fields defined in the class");

            strQuery.Append(" ");
            strQuery.Append("(" + insertList + ")");
            strQuery.Append(" VALUES ");
            strQuery.Append("(" + valuesList + ")");

            return sqlAccess.ExecuteSimple(strQuery.ToString());
        }

        /// <summary>
        /// Example: values {5, null, "O'Neil"} for fields Id, Code, Name give Id = '5' AND Name =
        /// 'O''Neil'; null slots are left out, and numbers are quoted like text.
        /// </summary>
        private static StringBuilder BuildWhere(FullPacket constraint, string separator = " AND ")
        {
            StringBuilder where = new StringBuilder();

            for (int k = 0; k < constraint.FieldsArraySize; ++k)
            {
                if (constraint.BinaryFrame.values[k] != null)
                {
                    if (where.Length > 0)
                        where.Append(separator);

                    where.Append(constraint.FieldsDescription[k].Name);
                    where.Append(" = '");
                    where.Append(EscapeValue(constraint.BinaryFrame.values[k]));
                    where.Append("'");
                }
            }

            return where;
        }

        private static StringBuilder BuildFieldValues(FullPacket constraint)
        {
            StringBuilder fieldValues = new StringBuilder();

            for (int k = 0; k < constraint.FieldsArraySize; ++k)
            {
                if (constraint.BinaryFrame.values[k] != null)
                {
                    if (fieldValues.Length > 0)
                        fieldValues.Append(" , ");

                    fieldValues.Append("'");
                    fieldValues.Append(EscapeValue(constraint.BinaryFrame.values[k]));
                    fieldValues.Append("'");
                }
            }

            return fieldValues;
        }

        internal static string EscapeValue(object value)
        {
            // Doubles each backslash and each single quote, so a\'b becomes a\\''b. ToString
            // follows the current culture, so decimals and dates print in that culture's format,
            // and a null value throws. The callers here pass only non-null values.
            return value.ToString().Replace("\\", "\\\\").Replace("'", "''");
        }

        private static StringBuilder BuildFieldList(FullPacket constraint)
        {
            StringBuilder fieldList = new StringBuilder();

            for (int k = 0; k < constraint.FieldsArraySize; ++k)
            {
                if (constraint.BinaryFrame.values[k] != null)
                {
                    if (fieldList.Length > 0)
                        fieldList.Append(" , ");

                    fieldList.Append(constraint.FieldsDescription[k].Name);
                }
            }

            return fieldList;
        }

        private static List<FullPacket> ExtractResults(IBaseResultSet rs, FullPacket constraint)
        {
            List<FullPacket> listPackets = new List<FullPacket>();

            while (rs.NextResult())
            {
                // Each slot k from 0 to FieldsArraySize - 1 is then set from column k, which
                // relies on SELECT * returning columns in the packet's field order.
                FullPacket newPacket = new FullPacket(constraint.BinaryFrame, constraint.XmlFrame);

                for (int k = 0; k < constraint.FieldsArraySize; ++k)
                {
                    newPacket.BinaryFrame.values[k] = rs.GetObject(k, newPacket.XmlFrame.Fields[k].SystemType);
                }

                listPackets.Add(newPacket);
            }

            rs.Close();

            return listPackets;
        }

        private static FullPacket ExtractOneResults(IBaseResultSet rs, FullPacket constraint, bool throwException)
        {
            List<FullPacket> listPackets = new List<FullPacket>();

            while (rs.NextResult())
            {
                FullPacket newPacket = new FullPacket(constraint.BinaryFrame, constraint.XmlFrame);

                for (int k = 0; k < constraint.FieldsArraySize; ++k)
                {
                    newPacket.BinaryFrame.values[k] = rs.GetObject(k, newPacket.XmlFrame.Fields[k].SystemType);
                }

                listPackets.Add(newPacket);

                // Reading stops at the second row: with throwException the reader is closed and an
                // exception is raised, otherwise the loop breaks and the first row is kept.
                if (listPackets.Count > 1)
                {
                    if (throwException)
                    {
                        rs.Close();
                        throw new DatabaseResultNumberException("There is not only one result in the Select/Delete/Update");
                    }

                    break;
                }
            }

            rs.Close();

            // Reached with zero rows when throwException is set, so the message reports a count of
            // 0.
            if (listPackets.Count != 1 && throwException)
                throw new DatabaseResultNumberException("There is not only one result in the Select/Delete/Update : " + listPackets.Count);

            // Si jamais rien
            if (listPackets.Count >= 1)
                return listPackets[0];

            return null;
        }

        /// <summary>
        /// Builds the same query as SelectAll and hands the reader to ExtractOneResults, which
        /// closes it on every path.
        /// </summary>
        private static FullPacket SelectOne(FullPacket constraint, IBaseAccess sqlAccess, bool throwException)
        {
            StringBuilder strQuery = new StringBuilder();
            strQuery.Append("SELECT * FROM ");
            strQuery.Append(constraint.Name);

            StringBuilder where = BuildWhere(constraint);
            strQuery.Append(where.Length == 0 ? "" : " WHERE " + where);

            IBaseResultSet rs = sqlAccess.ExecuteQuery(strQuery.ToString());

            return ExtractOneResults(rs, constraint, throwException);
        }
    }
}
