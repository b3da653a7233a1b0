/*
 * Reads the country master list for the sign-up screens. It runs a stored procedure that takes no
 * parameters and copies each row into a DataTable of three text columns. The connection is opened
 * inside try and closed in finally, so it is released whether the read succeeds or fails.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Core;

namespace AccountUsers
{
    /// <summary>
    /// Account lookups used by the sign-up screens. Every public method starts by calling
    /// ClearErrors, and a failed call returns null with ErrorFlag and ErrorLog set.
    /// </summary>
    public class UserAccount
    {
        ClsSQLHelper ocSql;
        Boolean cErrorFlag;
        /// <summary>
        /// Holds the failure message prefixed with the method name, and is empty after ClearErrors.
        /// </summary>
        string cErrorLog;

        public void ClearErrors()
        {
            cErrorFlag = false;
            cErrorLog = string.Empty;
        }

        public bool ErrorFlag
        {
            get { return cErrorFlag; }
            set { cErrorFlag = value; }
        }

        public string ErrorLog
        {
            get { return cErrorLog; }
            set { cErrorLog = value; }
        }

        public UserAccount()
        {
            ocSql = new ClsSQLHelper();
        }

        /// <summary>
        /// The country master list: id, name and code.
        /// </summary>
        public DataTable GetCountryList()
        {
            SqlConnection dbConn = null;
            try
            {
                // Cleared first, so a failure left by an earlier call on this instance is not
                // reported for this one.
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("CountryId");
                ocDataTable.Columns.Add("CountryName");
                ocDataTable.Columns.Add("CountryCode");

                string cmdText = "spGetCountryList";
                dbConn = this.ocSql.OpenDatabaseConnection();

                // The null parameter array makes CreateCommand add no parameters.
                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, ((SqlParameter[])(null)));
                while (ocRecord.Read())
                {
                    // Each value is converted to text because the columns were added without a
                    // type.
                    ocDataTable.Rows.Add(ocRecord["CountryId"], ocRecord["CountryName"], ocRecord["CountryCode"]);
                }
                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetCountryList :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }
    }
}
