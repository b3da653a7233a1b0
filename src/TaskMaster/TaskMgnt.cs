using System;
using System.Data;
using System.Data.SqlClient;
using Core;

namespace TaskMaster
{
    /// <summary>
    /// Task reads for an event. Every public method starts by calling ClearErrors, and a failed
    /// call returns null with ErrorFlag and ErrorLog set.
    /// </summary>
    public class TaskMgnt
    {
        ClsSQLHelper ocSql;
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

        public TaskMgnt()
        {
            ocSql = new ClsSQLHelper();
        }

        /// <summary>
        /// At most five pending (IsDone 0) tasks of the event, earliest due first. Planners (roles 1
        /// to 3) see every task; anyone else the tasks they created, are assigned to, or that were
        /// given to their group.
        /// </summary>
        public DataTable GetTop5PenddingTask(int vEventId, int vUserId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("TaskId");
                ocDataTable.Columns.Add("TaskName");
                ocDataTable.Columns.Add("TaskDate", typeof(DateTime));
                ocDataTable.Columns.Add("IsDone");
                ocDataTable.Columns.Add("RemindDate", typeof(DateTime));

                string cmdText = "spGetTop5PenddingTask";
                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlParameter[] param = new SqlParameter[2];
                param[0] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[0].Value = vEventId;
                param[1] = new SqlParameter("@UserId", SqlDbType.BigInt);
                param[1].Value = vUserId;

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);
                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["TaskId"], ocRecord["TaskName"], ocRecord["TaskDate"], ocRecord["IsDone"], ocRecord["RemindDate"]);
                }
                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetTop5PenddingTask :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }
    }
}
