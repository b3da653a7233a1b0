/*
 * Checks what a user can reach on the home screen: the modules a role may view, and whether the
 * user has guest groups or tasks in an event. Each method runs one stored procedure through
 * ClsSQLHelper and copies the reader's rows into a new DataTable. All three follow the same order:
 * clear the error state, open a connection, bind the ids as BigInt parameters, read every row,
 * close the reader, and close the connection in finally. The error fields belong to the instance,
 * so ErrorFlag and ErrorLog describe only the most recent call.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Core;

namespace ACLs
{
    /// <summary>
    /// Module access checks for the home screen. Every public method starts by calling
    /// ClearErrors, and a failed call returns null with ErrorFlag and ErrorLog set.
    /// </summary>
    public class ACLDbHelper
    {
        /// <summary>
        /// Builds a new connection from the "Wedding" connection string on each call, so this class
        /// keeps no connection open between calls.
        /// </summary>
        ClsSQLHelper ocSql;
        /// <summary>
        /// Set only in the catch blocks and reset by ClearErrors, so it is true only while the
        /// latest call has failed.
        /// </summary>
        Boolean cErrorFlag;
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

        public ACLDbHelper()
        {
            ocSql = new ClsSQLHelper();
        }

        /// <summary>
        /// The modules the role may view, in display order. Callers read ModuleId as column 0 and
        /// the name as column 1.
        /// </summary>
        public DataTable GetShowTimeModules(int vRoleId)
        {
            // Declared outside try so that finally can reach it. It stays null if opening fails,
            // and CloseDatabaseConncetion skips null.
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                // Columns added by name alone are String columns, so Rows.Add stores each value as
                // text. For example, a ModuleId of 5 is stored as "5", and callers must convert it
                // back.
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("ModuleId");
                ocDataTable.Columns.Add("ModuleName");

                string cmdText = "spGetShowTimeModules";
                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlParameter[] param = new SqlParameter[1];
                param[0] = new SqlParameter("@RoleId", SqlDbType.BigInt);
                param[0].Value = vRoleId;

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);
                // A role with no visible modules gives an empty table, not null, so only null
                // means the call failed.
                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["ModuleId"], ocRecord["ModuleName"]);
                }
                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                // The prefix names the method, so a logged message shows which query failed.
                cErrorLog = "DB_GetShowTimeModules :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// The guest groups of the event the user belongs to; no row means none.
        /// </summary>
        public DataTable CheckUserHasGroup(int vUserId, int vEventId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("GroupId");

                string cmdText = "spCheckUserHasGroup";
                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlParameter[] param = new SqlParameter[2];
                param[0] = new SqlParameter("@UserId", SqlDbType.BigInt);
                param[0].Value = vUserId;
                // Both ids are sent as BigInt, and any int value fits.
                param[1] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[1].Value = vEventId;

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);
                // Only GroupId is copied, so any other column the procedure returns is dropped.
                // Rows come in the procedure's order, and duplicates are kept.
                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["GroupId"]);
                }
                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_CheckUserHasGroup :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// The tasks of the event assigned to the user; no row means none.
        /// </summary>
        public DataTable CheckUserHasTask(int vUserId, int vEventId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("TaskId");

                string cmdText = "spCheckUserHasTask";
                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlParameter[] param = new SqlParameter[2];
                param[0] = new SqlParameter("@UserId", SqlDbType.BigInt);
                param[0].Value = vUserId;
                param[1] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[1].Value = vEventId;

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);
                while (ocRecord.Read())
                {
                    // Each task id is stored as text, one row per TaskId the procedure returns.
                    ocDataTable.Rows.Add(ocRecord["TaskId"]);
                }
                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_CheckUserHasTask :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }
    }
}
