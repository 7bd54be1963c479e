/*
 * Adapts a MySqlDataReader to IBaseResultSet, with each getter forwarding to the reader method for
 * the same column ordinal. NextResult calls Read, so it has to return true before any getter is
 * used. A typed getter on a DBNull column throws, which is why GetObject checks IsNull first.
 * Close releases the reader so that its connection can run the next command.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Zenvenor.BaseEngine.Interfaces;
using MySql.Data.MySqlClient;

namespace Zenvenor.BaseEngine.SqlServer
{
    public class MySqlResultSet : IBaseResultSet
    {
        #region FIELDS

        private MySqlDataReader dataReader = null;
        #endregion

        public MySqlResultSet(MySqlDataReader reader)
        {
            dataReader = reader;
        }

        #region IBaseResultSet MEMBERS

        public override void Close()
        {
            dataReader.Close();
        }

        /// <summary>
        /// Moves to the next row through Read, not to the next result set. The first call lands on
        /// the first row, and false means no rows remain.
        /// </summary>
        public override bool NextResult()
        {
            return dataReader.Read();
        }

        public override bool IsNull(int index)
        {
            return dataReader.IsDBNull(index);
        }

        public override bool GetBool(int index)
        {
            return dataReader.GetBoolean(index);
        }

        public override byte GetByte(int index)
        {
            return dataReader.GetByte(index);
        }

        public override short GetInt16(int index)
        {
            return dataReader.GetInt16(index);
        }

        public override int GetInt32(int index)
        {
            return dataReader.GetInt32(index);
        }

        public override long GetInt64(int index)
        {
            return dataReader.GetInt64(index);
        }

        public override float GetSingle(int index)
        {
            // The driver names its 32-bit floating-point getter GetFloat.
            return dataReader.GetFloat(index);
        }

        public override decimal GetDecimal(int index)
        {
            return dataReader.GetDecimal(index);
        }

        public override double GetDouble(int index)
        {
            return dataReader.GetDouble(index);
        }

        public override DateTime GetDateTime(int index)
        {
            return dataReader.GetDateTime(index);
        }

        public override string GetString(int index)
        {
            return dataReader.GetString(index);
        }

        #endregion
    }
}
