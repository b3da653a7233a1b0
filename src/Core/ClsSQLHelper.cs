using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace Core
{
    /// <summary>
    /// Runs stored procedures on SQL Server through System.Data.SqlClient. The connection string is
    /// the config file's connectionStrings entry named "Wedding".
    /// </summary>
    public class ClsSQLHelper
    {
        public string connString()
        {
            return ConfigurationManager.ConnectionStrings["Wedding"].ConnectionString;
        }

        public SqlConnection OpenDatabaseConnection()
        {
            SqlConnection oConn = new SqlConnection(connString());
            oConn.Open();
            return oConn;
        }

        /// <summary>
        /// Accepts null, so callers can close in finally whatever they managed to open.
        /// </summary>
        public void CloseDatabaseConncetion(SqlConnection vConn)
        {
            if (vConn != null)
            {
                vConn.Close();
            }
        }

        /// <summary>
        /// The reader is read while the caller's connection stays open; the caller closes both.
        /// </summary>
        public SqlDataReader ExecuteReader(SqlConnection vConn, CommandType vType, string vText, SqlParameter[] vParams)
        {
            return CreateCommand(vConn, vType, vText, vParams).ExecuteReader();
        }

        public int ExecuteNonQuery(string vConnString, CommandType vType, string vText, SqlParameter[] vParams)
        {
            using (SqlConnection oConn = new SqlConnection(vConnString))
            {
                oConn.Open();
                return CreateCommand(oConn, vType, vText, vParams).ExecuteNonQuery();
            }
        }

        public object ExecuteScalar(string vConnString, CommandType vType, string vText, SqlParameter[] vParams)
        {
            using (SqlConnection oConn = new SqlConnection(vConnString))
            {
                oConn.Open();
                return CreateCommand(oConn, vType, vText, vParams).ExecuteScalar();
            }
        }

        private SqlCommand CreateCommand(SqlConnection vConn, CommandType vType, string vText, SqlParameter[] vParams)
        {
            SqlCommand oCmd = new SqlCommand(vText, vConn);
            oCmd.CommandType = vType;
            if (vParams != null)
            {
                foreach (SqlParameter oParam in vParams)
                {
                    oCmd.Parameters.Add(oParam);
                }
            }
            return oCmd;
        }
    }
}
