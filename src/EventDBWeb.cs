/*
 * Reads event details from stored procedures into DataTables. Each query method clears the error
 * state, opens a connection through the SQL helper built in the constructor, and passes the event
 * id as one BigInt parameter. It then copies each reader row into a table with fixed column names
 * and closes the connection in finally. On an exception the method sets ErrorFlag, writes a method
 * tag and the message to ErrorLog and returns null, so callers check for null or the flag after
 * each call.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Core;
using Common;
using ErrorHandler;


namespace Event
{
    public class EventDBWeb
    {
        /// <summary>
        /// Shared by all query methods; each call opens and closes its own connection through it.
        /// </summary>
        ClsSQLHelper ocSql;


        private bool cErrorFlag;
        private string cErrorLog;

        /// <summary>
        /// Called at the start of every query method, so ErrorFlag and ErrorLog describe only the
        /// most recent call.
        /// </summary>
        public void ClearErrors()
        {
            cErrorFlag = false;
            cErrorLog = string.Empty;
        }

        #region Properties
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
        #endregion


        public EventDBWeb()
        {
            ocSql = new ClsSQLHelper();


        }
        /// <summary>
        /// Returns one row per record from spGetEventBrideGroomWeb; when no records match, the
        /// result is an empty table with the six columns, not null.
        /// </summary>
        public DataTable GetEventBrideGroom(int vEventId)
        {
            string vQuery;
            SqlParameter[] vParameters;
            SqlConnection Conn = null;
            ClearErrors();

            try
            {
                DataTable odtData = new DataTable();
                // Output names differ from the reader's: User_Id becomes UserId and UserType_Id
                // becomes UserType, so callers must use these names.
                odtData.Columns.Add("UserId");
                odtData.Columns.Add("FirstName");
                odtData.Columns.Add("LastName");
                odtData.Columns.Add("UserType");
                odtData.Columns.Add("UserDescr");
                odtData.Columns.Add("UserImage");

                vQuery = "spGetEventBrideGroomWeb";

                vParameters = new SqlParameter[1];
                vParameters[0] = new SqlParameter("@EventId", SqlDbType.BigInt);
                vParameters[0].Value = vEventId;

                Conn = ocSql.OpenDatabaseConnection();

                SqlDataReader myReader = ocSql.ExecuteReader(Conn, System.Data.CommandType.StoredProcedure, vQuery, vParameters);

                while (myReader.Read())
                {
                    odtData.Rows.Add(myReader["User_Id"], myReader["FirstName"], myReader["LastName"], myReader["UserType_Id"], myReader["UserDescr"], myReader["UserImage"]);
                }

                myReader.Close();

                return odtData;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                // The prefix names the failing method, so a logged message can be traced back to
                // the call that produced it.
                cErrorLog = "DB_GetEventBrideGroom :" + ex.Message;
                return null;
            }
            finally
            {
                // Runs on both success and failure; if opening failed, Conn is still null and is
                // passed to the close call as it is.
                ocSql.CloseDatabaseConncetion(Conn);
            }
        }

        public DataTable GetEventTypename(int vEventId)
        {
            string vQuery;
            SqlParameter[] vParameters;
            SqlConnection Conn = null;
            ClearErrors();

            try
            {
                DataTable odtData = new DataTable();
                odtData.Columns.Add("EventTypeId");
                odtData.Columns.Add("EventTypeName");


                vQuery = "spGetEventTypeName";

                vParameters = new SqlParameter[1];
                vParameters[0] = new SqlParameter("@EventId", SqlDbType.BigInt);
                vParameters[0].Value = vEventId;

                Conn = ocSql.OpenDatabaseConnection();

                SqlDataReader myReader = ocSql.ExecuteReader(Conn, System.Data.CommandType.StoredProcedure, vQuery, vParameters);

                while (myReader.Read())
                {
                    // The reader's Id and Event_Type are stored as EventTypeId and EventTypeName.
                    odtData.Rows.Add(myReader["Id"], myReader["Event_Type"]);
                }

                myReader.Close();

                return odtData;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetEventTypename :" + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(Conn);
            }
        }

        public DataTable GetEventCurrentStatusDate(int vEventId)
        {
            string vQuery;
            SqlParameter[] vParameters;
            SqlConnection Conn = null;
            ClearErrors();

            try
            {
                DataTable odtData = new DataTable();
                odtData.Columns.Add("Status");
                odtData.Columns.Add("Date");
                odtData.Columns.Add("Days");
                odtData.Columns.Add("OccName");


                vQuery = "spGetEventCurrentStatusDate";

                vParameters = new SqlParameter[1];
                vParameters[0] = new SqlParameter("@EventId", SqlDbType.BigInt);
                vParameters[0].Value = vEventId;

                Conn = ocSql.OpenDatabaseConnection();

                SqlDataReader myReader = ocSql.ExecuteReader(Conn, System.Data.CommandType.StoredProcedure, vQuery, vParameters);

                while (myReader.Read())
                {
                    // The Date value is rewritten as a year-month-day string, such as "yyyy-MM-dd"
                    // with zero-padded parts, and NoOfDays is stored under Days; a DBNull date
                    // throws in Convert.ToDateTime, so the whole call returns null.
                    odtData.Rows.Add(myReader["Status"], Convert.ToDateTime(myReader["Date"]).ToString("yyyy-MM-dd"), myReader["NoOfDays"],myReader["OccName"]);
                }

                myReader.Close();

                return odtData;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetEventCurrentStatusDate :" + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(Conn);
            }
        }



    }
}
