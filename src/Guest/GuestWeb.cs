using System;
using System.Data;
using System.Data.SqlClient;
using Core;

namespace Guest
{
    /// <summary>
    /// Guest lookups for the web screens. Every public method starts by calling ClearErrors, and
    /// a failed call returns null with ErrorFlag and ErrorLog set.
    /// </summary>
    public class GuestWeb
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

        public GuestWeb()
        {
            ocSql = new ClsSQLHelper();
        }

        /// <summary>
        /// The occasions of the event the user is invited to (has a guest row for), with venue,
        /// date, time and image. Dates round-trip like GetEventMaster: OccDate at midnight, OccTime
        /// without seconds.
        /// </summary>
        public DataTable GetGuestOccassion(int vUserId, int vEventId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("OccId", typeof(int));
                ocDataTable.Columns.Add("VenueId", typeof(int));
                ocDataTable.Columns.Add("VenueName");
                ocDataTable.Columns.Add("OccName");
                ocDataTable.Columns.Add("OccDate", typeof(DateTime));
                ocDataTable.Columns.Add("OccTime", typeof(DateTime));
                ocDataTable.Columns.Add("EventImage");

                string cmdText = "spGetGuestOccassion";
                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlParameter[] param = new SqlParameter[2];
                param[0] = new SqlParameter("@UserId", SqlDbType.BigInt);
                param[0].Value = vUserId;
                param[1] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[1].Value = vEventId;

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);
                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["OccId"], ocRecord["VenueId"], ocRecord["VenueName"], ocRecord["OccName"], Convert.ToDateTime(ocRecord["OccDate"]).ToString("yyyy-MM-dd"), Convert.ToDateTime(ocRecord["OccTime"]).ToString("yyyy-MM-dd HH:mm"), ocRecord["EventImage"]);
                }
                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetGuestOccassion :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }
    }
}
