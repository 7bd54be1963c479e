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

        private MySqlDataReader sqldR = null;
        #endregion

        public MySqlResultSet(MySqlDataReader reader)
        {
            sqldR = reader;
        }

        #region IBaseResultSet MEMBERS

        public override void Close()
        {
            sqldR.Close();
        }

        public override bool NextResult()
        {
            return sqldR.Read();
        }

        public override bool IsNull(int index)
        {
            return sqldR.IsDBNull(index);
        }

        public override bool GetBool(int index)
        {
            return sqldR.GetBoolean(index);
        }

        public override byte GetByte(int index)
        {
            return sqldR.GetByte(index);
        }

        public override short GetInt16(int index)
        {
            return sqldR.GetInt16(index);
        }

        public override int GetInt32(int index)
        {
            return sqldR.GetInt32(index);
        }

        public override long GetInt64(int index)
        {
            return sqldR.GetInt64(index);
        }

        public override float GetSingle(int index)
        {
            return sqldR.GetFloat(index);
        }

        public override decimal GetDecimal(int index)
        {
            return sqldR.GetDecimal(index);
        }

        public override double GetDouble(int index)
        {
            return sqldR.GetDouble(index);
        }

        public override DateTime GetDateTime(int index)
        {
            return sqldR.GetDateTime(index);
        }

        public override string GetString(int index)
        {
            return sqldR.GetString(index);
        }

        #endregion
    }
}
