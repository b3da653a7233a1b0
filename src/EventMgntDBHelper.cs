/*
 * Wraps the database's stored procedures for events, occasions, tables and chairs, guests, menus,
 * drinks, dress codes, tasks and save-the-date images, one public method per procedure call, all
 * run through the single ClsSQLHelper held in ocSql. Methods that write or return a single value
 * build a SqlParameter array and pass it, with the helper's connString(), to ExecuteNonQuery or
 * ExecuteScalar. Methods that read rows open a connection, copy each reader row into a DataTable
 * whose columns they name themselves, and hand the connection back in finally. Exceptions raised
 * in a method's try block don't reach the caller: each method calls ClearErrors first, and on
 * failure sets ErrorFlag and an ErrorLog prefixed with the method name before returning false, 0,
 * null, an empty string or a fixed 1900-01-01 date. Because the next call clears that state again,
 * a caller must read ErrorFlag and ErrorLog before making another call on the same instance.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Core;

namespace Event
{
    /// <summary>
    /// Pairs one ClsSQLHelper with the error state of the most recent call. Whichever method ran
    /// last owns ErrorFlag and ErrorLog, so results from two callers sharing one instance overwrite
    /// each other's error report.
    /// </summary>
    public class EventMgntDBHelper
    {
        /// <summary>
        /// Every method goes through this helper. ExecuteNonQuery and ExecuteScalar receive the
        /// result of its connString(). The reader methods take a connection from
        /// OpenDatabaseConnection, keep it open while the reader runs, and pass it to
        /// CloseDatabaseConncetion in their finally blocks.
        /// </summary>
        private ClsSQLHelper ocSql;

        /// <summary>
        /// Gives each instance its own helper. Nothing else is set up here beyond the field
        /// defaults, which already match the state ClearErrors produces.
        /// </summary>
        public EventMgntDBHelper()
        {
            this.ocSql = new ClsSQLHelper();
        }

        /// <summary>
        /// True only after a caught exception in the latest call. Starts false and is reset by
        /// ClearErrors at the start of every data method.
        /// </summary>
        private bool cErrorFlag = false;
        /// <summary>
        /// Holds the failing method's prefix followed by the exception message, for example
        /// "db_StoreEventMaster :" and then the message text. It is empty after any call that
        /// completed without an exception.
        /// </summary>
        private String cErrorLog = String.Empty;

        /// <summary>
        /// Resets both error fields together. Every data method calls this before doing any work,
        /// so a failure reported by one call is wiped as soon as the next call starts, whether or
        /// not that next call succeeds.
        /// </summary>
        public void ClearErrors()
        {
            cErrorFlag = false;
            cErrorLog = String.Empty;
        }

        /// <summary>
        /// Public setter as well as getter, so callers can clear or force the flag themselves. Any
        /// data method overwrites whatever was set on its next call.
        /// </summary>
        public bool ErrorFlag
        {
            get { return this.cErrorFlag; }
            set { this.cErrorFlag = value; }
        }

        /// <summary>
        /// Readable and writable like ErrorFlag. The next data method call replaces the text with
        /// String.Empty and, on failure, with its own prefix and message.
        /// </summary>
        public string ErrorLog
        {
            get { return this.cErrorLog; }
            set { this.cErrorLog = value; }
        }

        #region "Event"

        /// <summary>
        /// Sends an occasion's venue, date, time, name, description, creator, creation time, event
        /// id and reorder count to spStoreEvent. Returns true when the call completes without an
        /// exception and false when one was caught, in which case ErrorFlag and ErrorLog describe
        /// it. No new id comes back from this method; GetEventMasterId accepts the same values for
        /// that purpose.
        /// </summary>
        public Boolean StoreEventMaster(int vVenueId,DateTime vEventDate, DateTime vEventTime, string vEventName, string vDiscription, int vCreatedBy, DateTime vCreatedOn,int vEventId, int vReorderCount)
        {
            try
            {
                // Cleared before any other work, so a false return is always paired with this
                // call's own message and never with a message left over from an earlier call.
                ClearErrors();
                string cmdText = "spStoreEvent";

                // The array length must equal the ten slots filled below. The whole array, in this
                // order, is what ExecuteNonQuery receives.
                SqlParameter[] param = new SqlParameter[10];
                param[0] = new SqlParameter("@VenueId", SqlDbType.BigInt);
                param[0].Value = vVenueId;
                param[1] = new SqlParameter("@EventDate", SqlDbType.DateTime);
                // Only the calendar date is sent. A vEventDate holding 18:45 on some day is
                // formatted as that day alone, so any time of day on this argument is dropped
                // before it reaches the procedure.
                param[1].Value = vEventDate.ToString("yyyy-MM-dd");
                param[2] = new SqlParameter("@EventTime", SqlDbType.DateTime);
                // In this custom format the leading 1900-01-01 is literal text, so only hour and
                // minute come from vEventTime. A time of 14:30:59 on any day becomes "1900-01-01
                // 14:30": the day and the seconds are both lost.
                param[2].Value = vEventTime.ToString("1900-01-01 HH:mm");
                // NVarChar sized 50. SqlParameter cuts a longer event name down to 50 characters
                // instead of failing, so the stored name can be shorter than the name the caller
                // passed.
                param[3] = new SqlParameter("@EventName", SqlDbType.NVarChar, 50);
                param[3].Value = vEventName;
                // No size is given, so the parameter length is taken from the description string
                // itself on each call.
                param[4] = new SqlParameter("@Discription", SqlDbType.NVarChar);
                param[4].Value = vDiscription;
                param[5] = new SqlParameter("@CreatedBy", SqlDbType.BigInt);
                param[5].Value = vCreatedBy;
                param[6] = new SqlParameter("@CreatedOn", SqlDbType.DateTime);
                // Sent to the whole second; fractions of a second are dropped. GetEventMasterId
                // formats this argument the same way.
                param[6].Value = vCreatedOn.ToString("yyyy-MM-dd HH:mm:ss");
                param[7] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[7].Value = vEventId;
                // @IsMain is always 0 for rows written here; no argument of this method controls
                // it.
                param[8] = new SqlParameter("@IsMain", SqlDbType.TinyInt);
                param[8].Value = 0;
                // TinyInt only holds 0 to 255. A reorder count outside that range can't be
                // converted when the command runs, the call throws, and the method returns false
                // with ErrorFlag set.
                param[9] = new SqlParameter("@Reorder", SqlDbType.TinyInt);
                param[9].Value = vReorderCount;

                // The helper's return value is ignored. True therefore means only that no
                // exception was thrown, not that any row was written or changed.
                this.ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, param);
                return true;
            }
            catch (Exception e)
            {
                // Any exception lands here, whether it comes from parameter conversion, the
                // connection or the procedure itself.
                cErrorFlag = true;
                cErrorLog = "db_StoreEventMaster :" + e.Message;
                return false;
            }
        }

        public Int32 GetEventMasterId(int vVenueId, DateTime vEventDate, DateTime vEventTime, string vEventName, string vDiscription, int vCreatedBy, DateTime vCreatedOn, int vEventId)
        {
            try
            {
                ClearErrors();
                string cmdText = "spGetEventIdByData";

                SqlParameter[] param = new SqlParameter[8];
                param[0] = new SqlParameter("@VenueId", SqlDbType.BigInt);
                param[0].Value = vVenueId;
                param[1] = new SqlParameter("@EventDate", SqlDbType.DateTime);
                param[1].Value = vEventDate.ToString("yyyy-MM-dd");
                param[2] = new SqlParameter("@EventTime", SqlDbType.DateTime);
                param[2].Value = vEventTime.ToString("1900-01-01 HH:mm");
                param[3] = new SqlParameter("@EventName", SqlDbType.NVarChar, 50);
                param[3].Value = vEventName;
                param[4] = new SqlParameter("@Discription", SqlDbType.NVarChar);
                param[4].Value = vDiscription;
                param[5] = new SqlParameter("@CreatedBy", SqlDbType.BigInt);
                param[5].Value = vCreatedBy;
                param[6] = new SqlParameter("@CreatedOn", SqlDbType.DateTime);
                param[6].Value = vCreatedOn.ToString("yyyy-MM-dd HH:mm:ss");
                param[7] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[7].Value = vEventId;

                // Convert.ToInt32 turns a null scalar into 0 without error. It throws
                // InvalidCastException on DBNull and OverflowException when a BigInt result is
                // above Int32.MaxValue; both of those end in the catch.
                Int32 eventMasterId = Convert.ToInt32(this.ocSql.ExecuteScalar(ocSql.connString(), CommandType.StoredProcedure, cmdText, param));
                return eventMasterId;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetEventMasterId :" + e.Message;
                // 0 is returned here and also for a null scalar, so only ErrorFlag tells a failed
                // call from an empty result.
                return 0;
            }
        }

        /// <summary>
        /// Sends one table-layout line for an occasion (table type, number of tables, chairs per
        /// table) with the creator, creation time and event id to spStoreOccTable. Returns true
        /// when no exception occurs. GetEventTableId takes the same seven arguments in the same
        /// order.
        /// </summary>
        public Boolean StoreEventTable(int vOccId, int vTableType, int vNoOfTable, int vChairsPerTable, int vCreatedBy, DateTime vCreatedOn,int vEventId)
        {
            try
            {
                ClearErrors();
                string cmdText = "spStoreOccTable";

                SqlParameter[] param = new SqlParameter[7];
                param[0] = new SqlParameter("@OccId", SqlDbType.BigInt);
                param[0].Value = vOccId;
                param[1] = new SqlParameter("@TableType", SqlDbType.Int);
                param[1].Value = vTableType;
                param[2] = new SqlParameter("@NoOfTable", SqlDbType.Int);
                param[2].Value = vNoOfTable;
                // The chair count travels as @chairTable and the table type as @TableType here,
                // while GetEventTableId sends the same values as @ChairsPerTable and @TableTypeId.
                // Each name must match its own procedure, so renaming either side needs the
                // matching procedure changed too.
                param[3] = new SqlParameter("@chairTable", SqlDbType.Int);
                param[3].Value = vChairsPerTable;
                param[4] = new SqlParameter("@CreatedBy", SqlDbType.BigInt);
                param[4].Value = vCreatedBy;
                param[5] = new SqlParameter("@CreatedOn", SqlDbType.DateTime);
                param[5].Value = vCreatedOn.ToString("yyyy-MM-dd HH:mm:ss");
                param[6] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[6].Value = vEventId;

                this.ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, param);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "db_StoreEventTable :" + e.Message;
                return false;
            }
        }

        /// <summary>
        /// Reads an event's occasions from spGetEventMaster into a DataTable, one row per reader
        /// row. Returns an empty table when the procedure yields no rows and null on any failure.
        /// </summary>
        public DataTable GetEventMaster(int vEventId)
        {
            // Declared outside try so finally can pass the same connection to
            // CloseDatabaseConncetion whether the body succeeds or throws. It is still null if the
            // failure happens before OpenDatabaseConnection returns.
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                // OccId and VenueId are typed int and OccDate and OccTime are typed DateTime.
                // Every column added without a type holds strings.
                ocDataTable.Columns.Add("OccId", typeof(int));
                ocDataTable.Columns.Add("VenueId", typeof(int));
                ocDataTable.Columns.Add("VenueName");
                ocDataTable.Columns.Add("OccName");
                ocDataTable.Columns.Add("OccDate", typeof(DateTime));
                ocDataTable.Columns.Add("OccTime", typeof(DateTime));
                ocDataTable.Columns.Add("Discription");
                ocDataTable.Columns.Add("OccImage");

                string cmdText = "spGetEventMaster";

                // Opened before the parameter is built. The order doesn't matter because
                // ExecuteReader receives the connection and the parameters together.
                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlParameter[] param = new SqlParameter[1];

                param[0] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[0].Value = vEventId;

                // The reader depends on dbConn staying open, which is why the connection is closed
                // only in finally, after the loop has consumed every row.
                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);
                
                while (ocRecord.Read())
                {
                    // Values go in by position, so their order must match the Columns.Add order
                    // above. Each date is formatted to text and parsed back by its typed column:
                    // OccDate keeps only the date, and OccTime keeps Occ_Time's own date plus hour
                    // and minute but no seconds. A NULL Occ_Date or Occ_Time makes
                    // Convert.ToDateTime throw, and the whole call returns null, discarding rows
                    // already copied.
                    ocDataTable.Rows.Add(ocRecord["Id"], ocRecord["Venue_Id"], ocRecord["Venue_Name"], ocRecord["Occ_Name"], Convert.ToDateTime(ocRecord["Occ_Date"]).ToString("yyyy-MM-dd"), Convert.ToDateTime(ocRecord["Occ_Time"]).ToString("yyyy-MM-dd HH:mm"), ocRecord["Discription"], ocRecord["Event_Image"]);
                }

                // Closed here on the success path, before the table is returned.
                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetEventMaster :" + e.Message;
                // Failure is signalled by null, not by an empty table, so callers must null-check
                // the result before reading Rows.
                return null;
            }
            finally
            {
                // Runs whether the method returns the table or null. It happens after the return
                // value is fixed, so it can't change what the caller receives.
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// Reads one occasion of an event from spGetEventDetailsById into a sixteen-column table.
        /// The columns cover venue, name, date and time, description, table type and counts, image,
        /// three attendance counts and the venue address.
        /// </summary>
        public DataTable GetEventDetailsById(int vOccId,int vEventId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                // Only EventId, VenueId, EventDate and EventTime are typed. The table and
                // attendance counts land in string columns, so callers must parse them before
                // doing arithmetic.
                ocDataTable.Columns.Add("EventId", typeof(int));
                ocDataTable.Columns.Add("VenueId", typeof(int));
                ocDataTable.Columns.Add("VenueName");
                ocDataTable.Columns.Add("EventName");
                ocDataTable.Columns.Add("EventDate", typeof(DateTime));
                ocDataTable.Columns.Add("EventTime", typeof(DateTime));
                ocDataTable.Columns.Add("Discription");
                ocDataTable.Columns.Add("TableTypeId");
                // The column really is named TableTyppe, and readers of this table must use that
                // exact name.
                ocDataTable.Columns.Add("TableTyppe");
                ocDataTable.Columns.Add("NoOfTable");
                ocDataTable.Columns.Add("ChairTable");
                ocDataTable.Columns.Add("EventImage");
                ocDataTable.Columns.Add("AttendCount");
                ocDataTable.Columns.Add("NotAttendCount");
                ocDataTable.Columns.Add("WaitingCount");
                ocDataTable.Columns.Add("VenueAddress");
                

                string cmdText = "spGetEventDetailsById";

                SqlParameter[] param = new SqlParameter[2];
                param[0] = new SqlParameter("@OccId", SqlDbType.BigInt);
                param[0].Value = vOccId;
                param[1] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[1].Value = vEventId;

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);

                while (ocRecord.Read())
                {
                    // Sixteen positional values for sixteen columns. Id fills EventId, Occ_Name
                    // fills EventName, Chairs_per_Table fills ChairTable and NoAttendCount fills
                    // NotAttendCount. Date handling matches GetEventMaster, including the null
                    // result when any row has a NULL Occ_Date or Occ_Time.
                    ocDataTable.Rows.Add(ocRecord["Id"], ocRecord["Venue_Id"], ocRecord["Venue_Name"], ocRecord["Occ_Name"], Convert.ToDateTime(ocRecord["Occ_Date"]).ToString("yyyy-MM-dd"), Convert.ToDateTime(ocRecord["Occ_Time"]).ToString("yyyy-MM-dd HH:mm"), ocRecord["Discription"], ocRecord["Table_Type_Id"], ocRecord["Table_Type"], ocRecord["NoOfTables"], ocRecord["Chairs_per_Table"], ocRecord["Event_Image"], ocRecord["AttendCount"], ocRecord["NoAttendCount"], ocRecord["WaitingCount"], ocRecord["Venue_Address"]);
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetEventDetailsById :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }


        /// <summary>
        /// Lists events from spGetEventListForSignUp as EventId and EventName. The procedure takes
        /// no parameters, so null is passed where the parameter array would go.
        /// </summary>
        public DataTable GetEventListForSignUp()
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                // EventId is typed int here, while GetAllEvents returns the same two column names
                // as strings. Code that compares ids from both tables has to convert one side.
                ocDataTable.Columns.Add("EventId", typeof(int));
                ocDataTable.Columns.Add("EventName");
               
                string cmdText = "spGetEventListForSignUp";

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, null);

                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["Id"], ocRecord["Event_Name"]);
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetEventListForSignUp :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }


        /// <summary>
        /// Returns the table-type list from spGetTableType with both columns as strings, Id in
        /// TableTypeId and Table_Type in TableTypeName.
        /// </summary>
        public DataTable GetTableType()
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("TableTypeId");
                ocDataTable.Columns.Add("TableTypeName");

                string cmdText = "spGetTableType";
                
                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, null);

                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["Id"], ocRecord["Table_Type"]);
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetTableType :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// Sends an event id and a status to spUpdateEventStatus. The status is a TinyInt, so a
        /// value outside 0 to 255 fails when the command runs and the method returns false.
        /// </summary>
        public Boolean UpdateEventStatus(int vEventId, int vStatus)
        {
            try
            {
                ClearErrors();
                string cmdText = "spUpdateEventStatus";

                SqlParameter[] param = new SqlParameter[2];
                param[0] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[0].Value = vEventId;
                param[1] = new SqlParameter("@Status", SqlDbType.TinyInt);
                param[1].Value = vStatus;

                this.ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, param);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_UpdateEventStatus :" + e.Message;
                return false;
            }
        }

        /// <summary>
        /// Same two arguments and parameter types as UpdateEventStatus, sent to
        /// spUpdateEventTableStatus instead. The two methods are independent, so updating both
        /// needs two calls, each with its own ErrorFlag check.
        /// </summary>
        public Boolean UpdateEventTableStatus(int vEventId, int vStatus)
        {
            try
            {
                ClearErrors();
                string cmdText = "spUpdateEventTableStatus";

                SqlParameter[] param = new SqlParameter[2];
                param[0] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[0].Value = vEventId;
                param[1] = new SqlParameter("@Status", SqlDbType.TinyInt);
                param[1].Value = vStatus;

                this.ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, param);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_UpdateEventTableStatus :" + e.Message;
                return false;
            }
        }

        public Boolean UpdateEventMaster(int vOccId, int vVenueId, DateTime vEventDate, DateTime vEventTime, string vEventName, string vDiscription, int vUpdatedBy, DateTime vUpdatedOn, int vEventId)
        {
            try
            {
                ClearErrors();
                string cmdText = "spUpdateEventMaster";

                SqlParameter[] param = new SqlParameter[9];
                param[0] = new SqlParameter("@OccId", SqlDbType.BigInt);
                param[0].Value = vOccId;
                param[1] = new SqlParameter("@VenueId", SqlDbType.BigInt);
                param[1].Value = vVenueId;
                param[2] = new SqlParameter("@EventDate", SqlDbType.DateTime);
                param[2].Value = vEventDate.ToString("yyyy-MM-dd");
                param[3] = new SqlParameter("@EventTime", SqlDbType.DateTime);
                param[3].Value = vEventTime.ToString("1900-01-01 HH:mm");
                param[4] = new SqlParameter("@EventName", SqlDbType.NVarChar, 50);
                param[4].Value = vEventName;
                param[5] = new SqlParameter("@Discription", SqlDbType.NVarChar);
                param[5].Value = vDiscription;
                param[6] = new SqlParameter("@UpdatedBy", SqlDbType.BigInt);
                param[6].Value = vUpdatedBy;
                param[7] = new SqlParameter("@UpdatedOn", SqlDbType.DateTime);
                param[7].Value = vUpdatedOn.ToString("yyyy-MM-dd HH:mm:ss");
                param[8] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[8].Value = vEventId;

                this.ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, param);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_UpdateEventMaster :" + e.Message;
                return false;
            }
        }

        public Boolean UpdateEventTable(int vOccId, int vTableType, int vNoOfTable, int vChairsPerTable, int vUpdatedBy, DateTime vUpdatedOn, int vEventId)
        {
            try
            {
                ClearErrors();
                string cmdText = "spUpdateEventTable";

                SqlParameter[] param = new SqlParameter[7];
                param[0] = new SqlParameter("@OccId", SqlDbType.BigInt);
                param[0].Value = vOccId;
                param[1] = new SqlParameter("@TableType", SqlDbType.Int);
                param[1].Value = vTableType;
                param[2] = new SqlParameter("@NoOfTable", SqlDbType.Int);
                param[2].Value = vNoOfTable;
                param[3] = new SqlParameter("@chairTable", SqlDbType.Int);
                param[3].Value = vChairsPerTable;
                param[4] = new SqlParameter("@UpdatedBy", SqlDbType.BigInt);
                param[4].Value = vUpdatedBy;
                param[5] = new SqlParameter("@UpdatedOn", SqlDbType.DateTime);
                param[5].Value = vUpdatedOn.ToString("yyyy-MM-dd HH:mm:ss");
                param[6] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[6].Value = vEventId;

                this.ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, param);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_UpdateEventTable :" + e.Message;
                return false;
            }
        }

        /// <summary>
        /// Takes the same argument list as UpdateEventMaster, with CreatedBy and CreatedOn in place
        /// of the updater fields, and sends it to spStoreEventMasterlog. One set of values can
        /// therefore be passed to both methods unchanged.
        /// </summary>
        public Boolean StoreEventMasterlog(int vOccId, int vVenueId, DateTime vEventDate, DateTime vEventTime, string vEventName, string vDiscription, int vCreatedBy, DateTime vCreatedOn, int vEventId)
        {
            try
            {
                ClearErrors();
                string cmdText = "spStoreEventMasterlog";

                SqlParameter[] param = new SqlParameter[9];
                param[0] = new SqlParameter("@OccId", SqlDbType.BigInt);
                param[0].Value = vOccId;
                param[1] = new SqlParameter("@VenueId", SqlDbType.BigInt);
                param[1].Value = vVenueId;
                param[2] = new SqlParameter("@EventDate", SqlDbType.DateTime);
                param[2].Value = vEventDate.ToString("yyyy-MM-dd");
                param[3] = new SqlParameter("@EventTime", SqlDbType.DateTime);
                param[3].Value = vEventTime.ToString("1900-01-01 HH:mm");
                param[4] = new SqlParameter("@EventName", SqlDbType.NVarChar, 50);
                param[4].Value = vEventName;
                param[5] = new SqlParameter("@Discription", SqlDbType.NVarChar);
                param[5].Value = vDiscription;
                param[6] = new SqlParameter("@CreatedBy", SqlDbType.BigInt);
                param[6].Value = vCreatedBy;
                param[7] = new SqlParameter("@CreatedOn", SqlDbType.DateTime);
                param[7].Value = vCreatedOn.ToString("yyyy-MM-dd HH:mm:ss");
                param[8] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[8].Value = vEventId;

                this.ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, param);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_StoreEventMasterlog :" + e.Message;
                return false;
            }
        }

        /// <summary>
        /// Mirrors UpdateEventTable's arguments and parameter names, with CreatedBy and CreatedOn,
        /// and sends them to spStoreEventTablelog, so one set of layout values fits both calls.
        /// </summary>
        public Boolean StoreEventTablelog(int vOccId, int vTableType, int vNoOfTable, int vChairsPerTable, int vCreatedBy, DateTime vCreatedOn, int vEventId)
        {
            try
            {
                ClearErrors();
                string cmdText = "spStoreEventTablelog";

                SqlParameter[] param = new SqlParameter[7];
                param[0] = new SqlParameter("@OccId", SqlDbType.BigInt);
                param[0].Value = vOccId;
                param[1] = new SqlParameter("@TableType", SqlDbType.Int);
                param[1].Value = vTableType;
                param[2] = new SqlParameter("@NoOfTable", SqlDbType.Int);
                param[2].Value = vNoOfTable;
                param[3] = new SqlParameter("@chairTable", SqlDbType.Int);
                param[3].Value = vChairsPerTable;
                param[4] = new SqlParameter("@CreatedBy", SqlDbType.BigInt);
                param[4].Value = vCreatedBy;
                param[5] = new SqlParameter("@CreatedOn", SqlDbType.DateTime);
                param[5].Value = vCreatedOn.ToString("yyyy-MM-dd HH:mm:ss");
                param[6] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[6].Value = vEventId;

                this.ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, param);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_StoreEventTablelog :" + e.Message;
                return false;
            }
        }

        /// <summary>
        /// Reads the relation list from spGetRelationMaster as RelationId and RelationName. Both
        /// are string columns and the procedure takes no parameters.
        /// </summary>
        public DataTable GetRelationMaster()
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("RelationId");
                ocDataTable.Columns.Add("RelationName");
               
                string cmdText = "spGetRelationMaster";

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, null);

                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["Id"], ocRecord["Relation_Name"]);
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetRelationMaster :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// Sends the seven values of a StoreEventTable call to spGetOccTableId and returns the
        /// scalar as an Int32, or 0 when the call fails.
        /// </summary>
        public Int32 GetEventTableId(int vOccId, int vTableType, int vNoOfTable, int vChairsPerTable, int vCreatedBy, DateTime vCreatedOn,int vEventId)
        {
            try
            {
                ClearErrors();
                string cmdText = "spGetOccTableId";

                SqlParameter[] param = new SqlParameter[7];
                param[0] = new SqlParameter("@OccId", SqlDbType.BigInt);
                param[0].Value = vOccId;
                param[1] = new SqlParameter("@TableTypeId", SqlDbType.Int);
                param[1].Value = vTableType;
                param[2] = new SqlParameter("@NoOfTable", SqlDbType.Int);
                param[2].Value = vNoOfTable;
                param[3] = new SqlParameter("@ChairsPerTable", SqlDbType.Int);
                param[3].Value = vChairsPerTable;
                param[4] = new SqlParameter("@CreatedBy", SqlDbType.BigInt);
                param[4].Value = vCreatedBy;
                param[5] = new SqlParameter("@CreatedOn", SqlDbType.DateTime);
                param[5].Value = vCreatedOn.ToString("yyyy-MM-dd HH:mm:ss");
                param[6] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[6].Value = vEventId;

                // Follows the same Convert.ToInt32 rules as GetEventMasterId: a null result gives
                // 0 with ErrorFlag false, while a DBNull or out-of-range result fails into the
                // catch and also returns 0.
                Int32 tableId = Convert.ToInt32(this.ocSql.ExecuteScalar(ocSql.connString(), CommandType.StoredProcedure, cmdText, param));
                return tableId;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetEventTableId :" + e.Message;
                return 0;
            }
        }

        /// <summary>
        /// Sends one named table of an event, with vEventTableId, chair count, creator, creation
        /// time and table type, to spStoreTableMaster. GetTableMasterId takes these same seven
        /// arguments.
        /// </summary>
        public Boolean StoreTableMaster(int vEventTableId, String vTableName, int vEventId, int vTableChairs, int vCreatedBy, DateTime vCreatedOn, int vTableTypeId)
        {
            try
            {
                ClearErrors();
                string cmdText = "spStoreTableMaster";

                SqlParameter[] param = new SqlParameter[7];
                param[0] = new SqlParameter("@EventTableId", SqlDbType.BigInt);
                param[0].Value = vEventTableId;
                // A table name longer than 50 characters is cut to 50 by the parameter size, and
                // GetTableMasterId cuts it the same way.
                param[1] = new SqlParameter("@TableName", SqlDbType.NVarChar, 50);
                param[1].Value = vTableName;
                param[2] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[2].Value = vEventId;
                param[3] = new SqlParameter("@Chairs_per_Table", SqlDbType.Int);
                param[3].Value = vTableChairs;
                param[4] = new SqlParameter("@CreatedBy", SqlDbType.BigInt);
                param[4].Value = vCreatedBy;
                param[5] = new SqlParameter("@CreatedOn", SqlDbType.DateTime);
                param[5].Value = vCreatedOn.ToString("yyyy-MM-dd HH:mm:ss");
                param[6] = new SqlParameter("@TableTypeId", SqlDbType.Int);
                param[6].Value = vTableTypeId;

                this.ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, param);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_StoreTableMaster :" + e.Message;
                return false;
            }
        }

        /// <summary>
        /// Sends StoreTableMaster's full argument list, including vCreatedOn to the whole second,
        /// to spGetTableMasterId. Returns the scalar as Int32, and 0 both on failure and when the
        /// scalar is null.
        /// </summary>
        public Int32 GetTableMasterId(int vEventTableId, String vTableName, int vEventId, int vTableChairs, int vCreatedBy, DateTime vCreatedOn, int vTableTypeId)
        {
            try
            {
                ClearErrors();
                string cmdText = "spGetTableMasterId";

                SqlParameter[] param = new SqlParameter[7];
                param[0] = new SqlParameter("@EventTableId", SqlDbType.BigInt);
                param[0].Value = vEventTableId;
                param[1] = new SqlParameter("@TableName", SqlDbType.NVarChar, 50);
                param[1].Value = vTableName;
                param[2] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[2].Value = vEventId;
                param[3] = new SqlParameter("@Chairs_per_Table", SqlDbType.Int);
                param[3].Value = vTableChairs;
                param[4] = new SqlParameter("@CreatedBy", SqlDbType.BigInt);
                param[4].Value = vCreatedBy;
                param[5] = new SqlParameter("@CreatedOn", SqlDbType.DateTime);
                param[5].Value = vCreatedOn.ToString("yyyy-MM-dd HH:mm:ss");
                param[6] = new SqlParameter("@TableTypeId", SqlDbType.Int);
                param[6].Value = vTableTypeId;

                Int32 tableMasterId = Convert.ToInt32(this.ocSql.ExecuteScalar(ocSql.connString(), CommandType.StoredProcedure, cmdText, param));
                return tableMasterId;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetTableMasterId :" + e.Message;
                return 0;
            }
        }

        /// <summary>
        /// Sends an event id and an image value to spStoreEventImage. The image parameter is
        /// NVarChar(100), so a longer value is truncated to 100 characters rather than rejected.
        /// </summary>
        public Boolean StoreEventImage(int vEventId, string vEventImg)
        {
            try
            {
                ClearErrors();
                string cmdText = "spStoreEventImage";

                SqlParameter[] param = new SqlParameter[2];
                param[0] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[0].Value = vEventId;
                param[1] = new SqlParameter("@EventImage", SqlDbType.NVarChar,100);
                param[1].Value = vEventImg;
                
                this.ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, param);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_StoreEventImage :" + e.Message;
                return false;
            }
        }

        /// <summary>
        /// Stores image data under a string key. vIdStr is NVarChar(50), while ImgData has no size,
        /// so its length follows whatever string is passed. GetTampImgData, UpdateTampImgData and
        /// DeleteTampImgData address the same data through that same key.
        /// </summary>
        public Boolean StoreTampImageData(string vIdStr, string ImgData)
        {
            try
            {
                ClearErrors();
                string cmdText = "spStoreTampImageData";

                SqlParameter[] param = new SqlParameter[2];
                param[0] = new SqlParameter("@IdStr", SqlDbType.NVarChar, 50);
                param[0].Value = vIdStr;
                param[1] = new SqlParameter("@ImgData", SqlDbType.NVarChar);
                param[1].Value = ImgData;

                this.ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, param);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_StoreTampImageData :" + e.Message;
                return false;
            }
        }

        /// <summary>
        /// Reads every row spGetTampImgData returns for vIdStr into a single column. More than one
        /// row under one key all come back, in the procedure's order.
        /// </summary>
        public DataTable GetTampImgData(String vIdStr)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("ImgData");
               
                string cmdText = "spGetTampImgData";

                SqlParameter[] param = new SqlParameter[1];

                param[0] = new SqlParameter("@IdStr", SqlDbType.NVarChar, 50);
                param[0].Value = vIdStr;

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);

                while (ocRecord.Read())
                {
                    // The reader's ImageData field fills the column named ImgData, so callers read
                    // it under the shorter name.
                    ocDataTable.Rows.Add(ocRecord["ImageData"]);
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetTampImgData :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// Sends replacement image data for the key vIdStr to spUpdateTampImgData. Parameter shapes
        /// match StoreTampImageData exactly.
        /// </summary>
        public Boolean UpdateTampImgData(string vIdStr, string ImgData)
        {
            try
            {
                ClearErrors();
                string cmdText = "spUpdateTampImgData";

                SqlParameter[] param = new SqlParameter[2];
                param[0] = new SqlParameter("@IdStr", SqlDbType.NVarChar, 50);
                param[0].Value = vIdStr;
                param[1] = new SqlParameter("@ImgData", SqlDbType.NVarChar);
                param[1].Value = ImgData;

                this.ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, param);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_UpdateTampImgData :" + e.Message;
                return false;
            }
        }

        /// <summary>
        /// Sends only the key to spDeleteTampImgData. True means the call didn't throw, not that a
        /// row under that key existed.
        /// </summary>
        public Boolean DeleteTampImgData(string vIdStr)
        {
            try
            {
                ClearErrors();
                string cmdText = "spDeleteTampImgData";

                SqlParameter[] param = new SqlParameter[1];
                param[0] = new SqlParameter("@IdStr", SqlDbType.NVarChar, 50);
                param[0].Value = vIdStr;

                this.ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, param);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_DeleteTampImgData :" + e.Message;
                return false;
            }
        }

        /// <summary>
        /// Sends an occasion id and a menu id, both as BigInt, to spStoreOccMenu. StoreOccMenuNew
        /// is the variant that takes a free-text menu name instead of an id.
        /// </summary>
        public Boolean StoreOccMenu(int vOccId, int vMenuId)
        {
            try
            {
                ClearErrors();
                string cmdText = "spStoreOccMenu";

                SqlParameter[] param = new SqlParameter[2];
                param[0] = new SqlParameter("@OccId", SqlDbType.BigInt);
                param[0].Value = vOccId;
                param[1] = new SqlParameter("@MenuId", SqlDbType.BigInt);
                param[1].Value = vMenuId;
                
                this.ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, param);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_StoreOccMenu :" + e.Message;
                return false;
            }
        }

        /// <summary>
        /// Sends an occasion id and a drink id, both as BigInt, to spStoreOccDrink.
        /// </summary>
        public Boolean StoreOccDrink(int vOccId, int vDrinkId)
        {
            try
            {
                ClearErrors();
                string cmdText = "spStoreOccDrink";

                SqlParameter[] param = new SqlParameter[2];
                param[0] = new SqlParameter("@OccId", SqlDbType.BigInt);
                param[0].Value = vOccId;
                param[1] = new SqlParameter("@DrinkId", SqlDbType.BigInt);
                param[1].Value = vDrinkId;

                this.ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, param);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_StoreOccDrink :" + e.Message;
                return false;
            }
        }

        /// <summary>
        /// Reads the menu list from spGetMenuMaster as MenuId and MenuType and returns it as a
        /// DataTable. GetMenuMaster calls the same procedure and builds the same two columns.
        /// </summary>
        public DataTable GetMenuTypeJson()
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("MenuId");
                ocDataTable.Columns.Add("MenuType");

                string cmdText = "spGetMenuMaster";

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, null);

                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["Id"], ocRecord["Menu_Type"]);
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetMenuTypeJson :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// Reads drink types from spGetDrinkTypeJson as DrinkId and DrinkType. GetDrinkMaster
        /// builds the same column names from spGetDrinkMaster.
        /// </summary>
        public DataTable GetDrinkTypeJson()
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("DrinkId");
                ocDataTable.Columns.Add("DrinkType");

                string cmdText = "spGetDrinkTypeJson";

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, null);

                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["Id"], ocRecord["Drink_Type"]);
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetDrinkTypeJson :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        public DataTable GetDressCodeType(string vType)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("DressCodeId");
                ocDataTable.Columns.Add("DressCode");

                string cmdText = "spGetDressCodeType";

                SqlParameter[] param = new SqlParameter[1];

                param[0] = new SqlParameter("@DressType", SqlDbType.NVarChar, 50);
                param[0].Value = vType;

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);

                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["Id"], ocRecord["Dress_Code"]);
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetDressCodeType :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }


        /// <summary>
        /// Sends an occasion's men's and women's dress code ids to spStoreOccDress in one call.
        /// Both must be supplied because the method has no single-side form.
        /// </summary>
        public Boolean StoreOccDress(int vOccId, int vManDressId, int vWomanDressId)
        {
            try
            {
                ClearErrors();
                string cmdText = "spStoreOccDress";

                SqlParameter[] param = new SqlParameter[3];
                param[0] = new SqlParameter("@OccId", SqlDbType.BigInt);
                param[0].Value = vOccId;
                param[1] = new SqlParameter("@ManDressId", SqlDbType.BigInt);
                param[1].Value = vManDressId;
                param[2] = new SqlParameter("@WomanDressId", SqlDbType.BigInt);
                param[2].Value = vWomanDressId;

                this.ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, param);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_StoreOccDress :" + e.Message;
                return false;
            }
        }

        /// <summary>
        /// Reads the dress code rows of one occasion into four string columns: the row id, the
        /// occasion id and both dress code ids.
        /// </summary>
        public DataTable GetOccDressCode(int vOccId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("Id");
                ocDataTable.Columns.Add("OccasionId");
                ocDataTable.Columns.Add("ManDressCodeId");
                ocDataTable.Columns.Add("WomanDressCodeId");

                string cmdText = "spGetOccDressCode";

                SqlParameter[] param = new SqlParameter[1];

                param[0] = new SqlParameter("@OccId", SqlDbType.BigInt);
                param[0].Value = vOccId;

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);

                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["Id"], ocRecord["Occasion_Id"], ocRecord["ManDressCode_Id"], ocRecord["WomanDressCode_Id"]);
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetOccDressCode :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// Sends only the occasion id to spOccDressCodeInValid. OccDressStatusInValid is the
        /// variant that also names one dress id.
        /// </summary>
        public Boolean OccDressCodeInValid(int vOccId)
        {
            try
            {
                ClearErrors();
                string cmdText = "spOccDressCodeInValid";

                SqlParameter[] param = new SqlParameter[1];
                param[0] = new SqlParameter("@OccId", SqlDbType.BigInt);
                param[0].Value = vOccId;
                
                this.ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, param);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_OccDressCodeInValid :" + e.Message;
                return false;
            }
        }

        /// <summary>
        /// Reads an occasion's menus. MenuId is typed int, so a reader value that doesn't fit an
        /// int makes the call return null.
        /// </summary>
        public DataTable GetOccMenu(int vOccId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("OccMenuId");
                ocDataTable.Columns.Add("OccId");
                ocDataTable.Columns.Add("MenuId", typeof(int));
                ocDataTable.Columns.Add("MenuType");

                string cmdText = "spGetOccMenu";

                SqlParameter[] param = new SqlParameter[1];

                param[0] = new SqlParameter("@OccId", SqlDbType.BigInt);
                param[0].Value = vOccId;

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);

                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["Id"], ocRecord["Occasion_Id"], ocRecord["MenuId"], ocRecord["Menu_Type"]);
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetOccMenu :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// Reads an occasion's drinks in the same shape as GetOccMenu, with DrinkId typed int and
        /// Drink_Type filling DrinkType.
        /// </summary>
        public DataTable GetOccDrink(int vOccId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("OccDrinkId");
                ocDataTable.Columns.Add("OccId");
                ocDataTable.Columns.Add("DrinkId", typeof(int));
                ocDataTable.Columns.Add("DrinkType");

                string cmdText = "spGetOccDrink";

                SqlParameter[] param = new SqlParameter[1];

                param[0] = new SqlParameter("@OccId", SqlDbType.BigInt);
                param[0].Value = vOccId;

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);

                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["Id"], ocRecord["Occasion_Id"], ocRecord["DrinkId"], ocRecord["Drink_Type"]);
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetOccDrink :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }


        /// <summary>
        /// Reads the men's dress code for an occasion. ManDressCode_Id fills the generic
        /// DressCodeId column, so this result and GetOccDressCodeWoman's have identical columns.
        /// </summary>
        public DataTable GetOccDressCodeMan(int vOccId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("OccDressId");
                ocDataTable.Columns.Add("OccId");
                ocDataTable.Columns.Add("DressCodeId");
                ocDataTable.Columns.Add("DressCode");

                string cmdText = "spGetOccDressCodeMan";

                SqlParameter[] param = new SqlParameter[1];

                param[0] = new SqlParameter("@OccId", SqlDbType.BigInt);
                param[0].Value = vOccId;

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);

                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["Id"], ocRecord["Occasion_Id"], ocRecord["ManDressCode_Id"], ocRecord["Dress_Code"]);
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetOccDressCodeMan :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// Reads the women's dress code for an occasion into the same four columns as
        /// GetOccDressCodeMan, with WomanDressCode_Id filling DressCodeId.
        /// </summary>
        public DataTable GetOccDressCodeWoman(int vOccId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("OccDressId");
                ocDataTable.Columns.Add("OccId");
                ocDataTable.Columns.Add("DressCodeId");
                ocDataTable.Columns.Add("DressCode");

                // This procedure name has no sp prefix, unlike spGetOccDressCodeMan, and it must
                // match the database object exactly.
                string cmdText = "GetOccDressCodeWoman";

                SqlParameter[] param = new SqlParameter[1];

                param[0] = new SqlParameter("@OccId", SqlDbType.BigInt);
                param[0].Value = vOccId;

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);

                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["Id"], ocRecord["Occasion_Id"], ocRecord["WomanDressCode_Id"], ocRecord["Dress_Code"]);
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetOccDressCodeWoman :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// Sends a guest id and an image value, NVarChar(100) and truncated beyond that, to
        /// spStoreGuestImg.
        /// </summary>
        public Boolean StoreGuestImg(int vGuestId, string vGuestImg)
        {
            try
            {
                ClearErrors();
                string cmdText = "spStoreGuestImg";

                SqlParameter[] param = new SqlParameter[2];
                param[0] = new SqlParameter("@GuestId", SqlDbType.BigInt);
                param[0].Value = vGuestId;
                param[1] = new SqlParameter("@GuestImg", SqlDbType.NVarChar,100);
                param[1].Value = vGuestImg;
                
                this.ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, param);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_StoreGuestImg :" + e.Message;
                return false;
            }
        }

        /// <summary>
        /// Looks up a user's events by phone number (NVarChar(50)) through spGetUserEventList.
        /// Wedding_Name fills EventName.
        /// </summary>
        public DataTable GetUserEventList(String vMobileNumber)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("WeddingInfoId");
                ocDataTable.Columns.Add("AccountId");
                ocDataTable.Columns.Add("EventName");
                ocDataTable.Columns.Add("EventDate");
                ocDataTable.Columns.Add("WeddingImage");
               

                string cmdText = "spGetUserEventList";

                SqlParameter[] param = new SqlParameter[1];

                param[0] = new SqlParameter("@PhoneNumber", SqlDbType.NVarChar,50);
                param[0].Value = vMobileNumber;

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);

                while (ocRecord.Read())
                {
                    // EventDate is an untyped column, so it holds the yyyy-MM-dd text itself. A
                    // NULL Wedding_Date fails Convert.ToDateTime, and the whole result becomes
                    // null.
                    ocDataTable.Rows.Add(ocRecord["Id"], ocRecord["AccountId"], ocRecord["Wedding_Name"], Convert.ToDateTime(ocRecord["Wedding_Date"]).ToString("yyyy-MM-dd"), ocRecord["WeddingImage"]);
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetUserEventList :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// Sends a wedding id and an image value, NVarChar(100), to spStoreWeddingImg in the same
        /// way StoreEventImage does for events.
        /// </summary>
        public Boolean StoreWeddingImg(int vWeddingId, string vWeddingImg)
        {
            try
            {
                ClearErrors();
                string cmdText = "spStoreWeddingImg";
                 
                 SqlParameter[] param = new SqlParameter[2];
                param[0] = new SqlParameter("@WeddingId", SqlDbType.BigInt);
                param[0].Value = vWeddingId;
                param[1] = new SqlParameter("@WeddingImg", SqlDbType.NVarChar,100);
                param[1].Value = vWeddingImg;
                
                this.ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, param);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_StoreWeddingImg :" + e.Message;
                return false;
            }
        }



        /// <summary>
        /// Reads the users of one occasion of an event, with companion count, image and guest type.
        /// All seven columns are strings, and the reader's UserImage fills GuestImage.
        /// </summary>
        public DataTable OccassionwiseUser(int vOccId, int vEventId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("OccId");
                ocDataTable.Columns.Add("UserId");
                ocDataTable.Columns.Add("FirstName");
                ocDataTable.Columns.Add("LastName");
                ocDataTable.Columns.Add("CompCount");
                ocDataTable.Columns.Add("GuestImage");
                ocDataTable.Columns.Add("GuestType");

                string cmdText = "spOccassionwiseUser";

                SqlParameter[] param = new SqlParameter[2];
                param[0] = new SqlParameter("@OccId", SqlDbType.BigInt);
                param[0].Value = vOccId;
                param[1] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[1].Value = vEventId;
                
                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);

                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["Occ_Id"], ocRecord["User_Id"], ocRecord["FirstName"], ocRecord["LastName"], ocRecord["CompCount"], ocRecord["UserImage"], ocRecord["Guest_Type"] );
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_OccassionwiseUser :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// Filters an occasion's guests through spGetFilterGuest and returns OccassionwiseUser's
        /// columns without GuestType. vGuestStatus goes as TinyInt (0 to 255), while vMenuId and
        /// vDrinkId go as Int; a status out of range makes the call return null.
        /// </summary>
        public DataTable GetFilterGuest(int vGuestStatus, int vMenuId, int vDrinkId, int vOccId, int vEventId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("OccId");
                ocDataTable.Columns.Add("UserId");
                ocDataTable.Columns.Add("FirstName");
                ocDataTable.Columns.Add("LastName");
                ocDataTable.Columns.Add("CompCount");
                ocDataTable.Columns.Add("GuestImage");

                string cmdText = "spGetFilterGuest";

                SqlParameter[] param = new SqlParameter[5];
                param[0] = new SqlParameter("@GuestStatus", SqlDbType.TinyInt);
                param[0].Value = vGuestStatus;
                param[1] = new SqlParameter("@MenuId", SqlDbType.Int);
                param[1].Value = vMenuId;
                param[2] = new SqlParameter("@DrinkId", SqlDbType.Int);
                param[2].Value = vDrinkId;
                param[3] = new SqlParameter("@OccId", SqlDbType.BigInt);
                param[3].Value = vOccId;
                param[4] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[4].Value = vEventId;

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);

                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["Occ_Id"], ocRecord["User_Id"], ocRecord["FirstName"], ocRecord["LastName"], ocRecord["CompCount"], ocRecord["UserImage"]);
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetFilterGuest :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        public Boolean ChangeOccMenuStatus(int vOccId, int vStatus)
        {
            try
            {
                ClearErrors();
                string cmdText = "spChangeOccMenuStatus";

                SqlParameter[] param = new SqlParameter[2];
                param[0] = new SqlParameter("@OccId", SqlDbType.BigInt);
                param[0].Value = vOccId;
                param[1] = new SqlParameter("@vStatus", SqlDbType.TinyInt);
                param[1].Value = vStatus;

                this.ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, param);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_ChangeOccMenuStatus :" + e.Message;
                return false;
            }
        }

        public Boolean ChangeOccDrinkStatus(int vOccId, int vStatus)
        {
            try
            {
                ClearErrors();
                string cmdText = "spChangeOccDrinkStatus";

                SqlParameter[] param = new SqlParameter[2];
                param[0] = new SqlParameter("@OccId", SqlDbType.BigInt);
                param[0].Value = vOccId;
                param[1] = new SqlParameter("@vStatus", SqlDbType.TinyInt);
                param[1].Value = vStatus;

                this.ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, param);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_ChangeOccDrinkStatus :" + e.Message;
                return false;
            }
        }

        /// <summary>
        /// Reads the table-layout rows of an occasion of an event: layout id, table type, number of
        /// tables and chairs per table, all as strings. An empty table means the procedure returned
        /// no rows, while null means the call failed.
        /// </summary>
        public DataTable CheckEventTable(int vOccId, int vEventId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("EventTableId");
                ocDataTable.Columns.Add("TableTypeId");
                ocDataTable.Columns.Add("NoOfTable");
                ocDataTable.Columns.Add("ChairPerTable");
               
                string cmdText = "spCheckEventTable";

                SqlParameter[] param = new SqlParameter[2];
                param[0] = new SqlParameter("@OccId", SqlDbType.BigInt);
                param[0].Value = vOccId;
                param[1] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[1].Value = vEventId;

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);

                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["Id"], ocRecord["Table_Type_Id"], ocRecord["NoOfTables"], ocRecord["Chairs_per_Table"]);
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_CheckEventTable :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }


        /// <summary>
        /// Returns spOccUserCount's scalar as an int. 0 is both a real count and the failure value,
        /// so callers must check ErrorFlag to tell an empty occasion from an error.
        /// </summary>
        public int OccUserCount(int vOccId, int vEventId)
        {
            try
            {
                ClearErrors();
                string cmdText = "spOccUserCount";

                SqlParameter[] param = new SqlParameter[2];
                param[0] = new SqlParameter("@OccId", SqlDbType.BigInt);
                param[0].Value = vOccId;
                param[1] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[1].Value = vEventId;

                Int32 cnt = Convert.ToInt32(this.ocSql.ExecuteScalar(ocSql.connString(), CommandType.StoredProcedure, cmdText, param));
                return cnt;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_OccUserCount :" + e.Message;
                return 0;
            }
        }

        /// <summary>
        /// Sends one chair assignment to spStoreTableChairs: the table id, the guest id and the
        /// chair number as Int.
        /// </summary>
        public Boolean StoreTableChairs(int vTableId, int vGuestId, int vChairNo)
        {
            try
            {
                ClearErrors();
                string cmdText = "spStoreTableChairs";

                SqlParameter[] param = new SqlParameter[3];
                param[0] = new SqlParameter("@TableId", SqlDbType.BigInt);
                param[0].Value = vTableId;
                param[1] = new SqlParameter("@GuestId", SqlDbType.BigInt);
                param[1].Value = vGuestId;
                param[2] = new SqlParameter("@ChairNo", SqlDbType.Int);
                param[2].Value = vChairNo;

                this.ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, param);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_StoreTableChairs :" + e.Message;
                return false;
            }
        }

        /// <summary>
        /// Returns spGetLastTableNameByOccId's scalar as a string. Convert.ToString gives an empty
        /// string for both null and DBNull, so an empty result with ErrorFlag false means no name
        /// came back, and with ErrorFlag true means the call failed.
        /// </summary>
        public string GetLastTableNameByOccId(int vOccId,int vEventId)
        {
            try
            {
                ClearErrors();
                string cmdText = "spGetLastTableNameByOccId";

                SqlParameter[] param = new SqlParameter[2];
                param[0] = new SqlParameter("@OccId", SqlDbType.BigInt);
                param[0].Value = vOccId;
                param[1] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[1].Value = vEventId;

                string tableName = Convert.ToString(this.ocSql.ExecuteScalar(ocSql.connString(), CommandType.StoredProcedure, cmdText, param));
                return tableName;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetLastTableNameByOccId :" + e.Message;
                return String.Empty;
            }
        }

        /// <summary>
        /// Reads one table's id, type and chair count, with Chairs_per_Table filling NoOfChair.
        /// </summary>
        public DataTable GetTableDetails(int vTableId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("TableId");
                ocDataTable.Columns.Add("TableTypeId");
                ocDataTable.Columns.Add("NoOfChair");

                string cmdText = "spGetTableDetails";

                SqlParameter[] param = new SqlParameter[1];

                param[0] = new SqlParameter("@TableId", SqlDbType.BigInt);
                param[0].Value = vTableId;

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);

                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["Id"], ocRecord["Table_Type_Id"], ocRecord["Chairs_per_Table"]);
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetTableDetails :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// Sends a table's new type and chair count with the updating user to spUpdateTable. The
        /// update time is not an argument.
        /// </summary>
        public Boolean UpdateTable(int vTableId, int vTableTypeId, int vNoOfChair, int vUpdatedBy)
        {
            try
            {
                ClearErrors();
                string cmdText = "spUpdateTable";

                SqlParameter[] param = new SqlParameter[5];
                param[0] = new SqlParameter("@TableId", SqlDbType.BigInt);
                param[0].Value = vTableId;
                param[1] = new SqlParameter("@TableTypeId", SqlDbType.Int);
                param[1].Value = vTableTypeId;
                param[2] = new SqlParameter("@NoOfChair", SqlDbType.Int);
                param[2].Value = vNoOfChair;
                param[3] = new SqlParameter("@UpdatedBy", SqlDbType.BigInt);
                param[3].Value = vUpdatedBy;
                param[4] = new SqlParameter("@UpdatedOn", SqlDbType.DateTime);
                // Taken from DateTime.Now at call time and formatted to the second, so the
                // application's local clock sets UpdatedOn.
                param[4].Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                this.ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, param);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_UpdateTable :" + e.Message;
                return false;
            }
        }

        /// <summary>
        /// Lists the Guest_Id values spCheckTableChairAssign returns for a table, in one column
        /// named UserId. An empty table, not null, is the result when no rows come back.
        /// </summary>
        public DataTable CheckTableChairAssign(int vTableId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("UserId");


                string cmdText = "spCheckTableChairAssign";

                SqlParameter[] param = new SqlParameter[1];

                param[0] = new SqlParameter("@TableId", SqlDbType.BigInt);
                param[0].Value = vTableId;

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);

                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["Guest_Id"]);
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_CheckTableChairAssign :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// Lists the chair ids spGetChairList returns for a table, in a single ChairId column
        /// filled from Id.
        /// </summary>
        public DataTable GetChairList(int vTableId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("ChairId");


                string cmdText = "spGetChairList";

                SqlParameter[] param = new SqlParameter[1];

                param[0] = new SqlParameter("@TableId", SqlDbType.BigInt);
                param[0].Value = vTableId;

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);

                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["Id"]);
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetChairList :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// Sends one chair id to spUpdateChairInvalid. The method affects one chair per call, so
        /// clearing several chairs means calling it once per id from GetChairList or
        /// GetEmptyChairByTableId.
        /// </summary>
        public Boolean UpdateChairInvalid(int vChairId)
        {
            try
            {
                ClearErrors();
                string cmdText = "spUpdateChairInvalid";

                SqlParameter[] param = new SqlParameter[1];
                param[0] = new SqlParameter("@ChairId", SqlDbType.BigInt);
                param[0].Value = vChairId;

                this.ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, param);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_UpdateChairInvalid :" + e.Message;
                return false;
            }
        }

        /// <summary>
        /// Lists chair ids for a table from spGetEmptyChairByTableId, in the same one-column shape
        /// as GetChairList.
        /// </summary>
        public DataTable GetEmptyChairByTableId(int vTableId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("ChairId");


                string cmdText = "spGetEmptyChairByTableId";

                SqlParameter[] param = new SqlParameter[1];

                param[0] = new SqlParameter("@TableId", SqlDbType.BigInt);
                param[0].Value = vTableId;

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);

                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["Id"]);
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetEmptyChairByTableId :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        public Boolean StoreGuestEventAtten(int vEventId, int vUserId, int vTableId)
        {
            try
            {
                ClearErrors();
                string cmdText = "spStoreGuestEventAtten";

                SqlParameter[] param = new SqlParameter[3];
                param[0] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[0].Value = vEventId;
                param[1] = new SqlParameter("@GuestId", SqlDbType.BigInt);
                param[1].Value = vUserId;
                param[2] = new SqlParameter("@TableId", SqlDbType.BigInt);
                param[2].Value = vTableId;

                this.ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, param);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_StoreGuestEventTable :" + e.Message;
                return false;
            }
        }

        /// <summary>
        /// Lists the User_Id values spGetEventHosts returns for an event, as a single UserId string
        /// column.
        /// </summary>
        public DataTable GetEventHosts(int vEventId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("UserId");

                string cmdText = "spGetEventHosts";

                SqlParameter[] param = new SqlParameter[1];

                param[0] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[0].Value = vEventId;

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);

                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["User_Id"]);
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetEventHosts :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// Lists the User_Id values spGetUserCompanionList returns for a user within an event, in
        /// the same one-column shape as GetEventHosts.
        /// </summary>
        public DataTable GetUserCompanionList(int vUserId,int vEventId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("UserId");

                string cmdText = "spGetUserCompanionList";

                SqlParameter[] param = new SqlParameter[2];
                param[0] = new SqlParameter("@UserId", SqlDbType.BigInt);
                param[0].Value = vUserId;
                param[1] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[1].Value = vEventId;

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);

                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["User_Id"]);
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetUserCompanionList :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// Reads users of an event with first and last name. UserType_Id fills UserType, so that
        /// column holds an id, not a label.
        /// </summary>
        public DataTable GetEventBrideGroom(int vEventId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("UserId");
                ocDataTable.Columns.Add("FirstName");
                ocDataTable.Columns.Add("LastName");
                ocDataTable.Columns.Add("UserType");

                string cmdText = "spGetEventBrideGroom";

                SqlParameter[] param = new SqlParameter[1];

                param[0] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[0].Value = vEventId;

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);

                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["User_Id"], ocRecord["FirstName"], ocRecord["LastName"], ocRecord["UserType_Id"]);
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetEventBrideGroom :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// Returns the scalar from spGetLastChairNoBuTableId as an int. A failure and a null scalar
        /// both give 0, so adding 1 to the result yields 1 in either case, and only ErrorFlag tells
        /// them apart.
        /// </summary>
        public int GetLastChairNoBuTableId(int vTableId)
        {
            try
            {
                ClearErrors();
                string cmdText = "spGetLastChairNoBuTableId";

                SqlParameter[] param = new SqlParameter[1];
                param[0] = new SqlParameter("@TableId", SqlDbType.BigInt);
                param[0].Value = vTableId;

                Int32 lastChairNo = Convert.ToInt32(this.ocSql.ExecuteScalar(ocSql.connString(), CommandType.StoredProcedure, cmdText, param));
                return lastChairNo;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetLastChairNoBuTableId :" + e.Message;
                return 0;
            }
        }

        /// <summary>
        /// Despite the name, fills only menu columns (MenuId and MenuType) for a guest at an
        /// occasion. GetGuestOccDrink returns the drink side in the matching shape.
        /// </summary>
        public DataTable GetGuestOccMenuDrink(int vGuestId, int vOccId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("GuestOccId");
                ocDataTable.Columns.Add("GuestId");
                ocDataTable.Columns.Add("OccId");
                ocDataTable.Columns.Add("MenuId");
                ocDataTable.Columns.Add("MenuType");

                string cmdText = "spGetGuestOccMenuDrink";

                SqlParameter[] param = new SqlParameter[2];
                param[0] = new SqlParameter("@GuestId", SqlDbType.BigInt);
                param[0].Value = vGuestId;
                param[1] = new SqlParameter("@OccId", SqlDbType.BigInt);
                param[1].Value = vOccId;

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);

                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["Id"], ocRecord["User_Id"], ocRecord["OccId"], ocRecord["MenuId"], ocRecord["Menu_Type"]);
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetGuestOccMenuDrink :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// Reads a guest's drink rows for an occasion. The column order matches
        /// GetGuestOccMenuDrink, so code handling both tables can read them by the same positions.
        /// </summary>
        public DataTable GetGuestOccDrink(int vGuestId,int vOccId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("GuestOccId");
                ocDataTable.Columns.Add("GuestId");
                ocDataTable.Columns.Add("OccId");
                ocDataTable.Columns.Add("DrinkId");
                ocDataTable.Columns.Add("DrinkType");

                string cmdText = "spGetGuestOccDrink";

                SqlParameter[] param = new SqlParameter[2];
                param[0] = new SqlParameter("@GuestId", SqlDbType.BigInt);
                param[0].Value = vGuestId;
                param[1] = new SqlParameter("@OccId", SqlDbType.BigInt);
                param[1].Value = vOccId;

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);

                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["Id"], ocRecord["User_Id"], ocRecord["OccId"], ocRecord["DrinkId"], ocRecord["Drink_Type"]);
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetGuestOccDrink :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        public int GetGuestOccStatus(int vOccId,int vUserId)
        {
            try
            {
                ClearErrors();
                string cmdText = "spGetGuestOccStatus";

                SqlParameter[] param = new SqlParameter[2];
                param[0] = new SqlParameter("@UserId", SqlDbType.BigInt);
                param[0].Value = vUserId;
                param[1] = new SqlParameter("@OccId", SqlDbType.BigInt);
                param[1].Value = vOccId;

                Int32 status = Convert.ToInt32(this.ocSql.ExecuteScalar(ocSql.connString(), CommandType.StoredProcedure, cmdText, param));
                return status;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetGuestOccStatus :" + e.Message;
                return 0;
            }
        }

        /// <summary>
        /// Reads the same guest-and-occasion status as rows, with the row id in OccTableId and
        /// Guest_Status in GuestStatus. Unlike GetGuestOccStatus, this can return several rows, and
        /// none at all is an empty table rather than 0.
        /// </summary>
        public DataTable GetGuestOccStatusTable(int vOccId, int vUserId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("OccTableId");
                ocDataTable.Columns.Add("GuestStatus");

                string cmdText = "spGetGuestOccStatusTable";

                SqlParameter[] param = new SqlParameter[2];
                param[0] = new SqlParameter("@UserId", SqlDbType.BigInt);
                param[0].Value = vUserId;
                param[1] = new SqlParameter("@OccId", SqlDbType.BigInt);
                param[1].Value = vOccId;

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);

                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["Id"], ocRecord["Guest_Status"]);
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetGuestOccStatusTable :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// Reads an event's occasions with name, date and a full start date-time. Unlike
        /// GetEventMaster, the clock time is moved onto the occasion's own date instead of keeping
        /// Occ_Time's stored date.
        /// </summary>
        public DataTable GetEventOcc(int vEventId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("OccId", typeof(int));
                ocDataTable.Columns.Add("OccName");
                ocDataTable.Columns.Add("OccDate", typeof(DateTime));
                ocDataTable.Columns.Add("OccTime", typeof(DateTime));
                string cmdText = "spGetEventOcc";
                SqlParameter[] param = new SqlParameter[1];
                param[0] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[0].Value = vEventId;
                dbConn = this.ocSql.OpenDatabaseConnection();
                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);
                while (ocRecord.Read())
                {
                    // A NULL Occ_Date or Occ_Time throws here, so one such row makes the whole
                    // call return null.
                    DateTime dt = Convert.ToDateTime(ocRecord["Occ_Date"]);
                    DateTime occTime = Convert.ToDateTime(ocRecord["Occ_Time"]);
                    // Takes year, month and day from Occ_Date and hour, minute and second from
                    // Occ_Time. An Occ_Date at midnight and an Occ_Time whose clock reads 18:30:05
                    // give that same day at 18:30:05, whatever date Occ_Time itself carries.
                    DateTime occDateTime = new DateTime(dt.Year, dt.Month, dt.Day, occTime.Hour, occTime.Minute, occTime.Second);
                    // OccDate gets only the date, while OccTime gets the combined value to the
                    // second. Both strings are parsed back into DateTime by the typed columns.
                    ocDataTable.Rows.Add(ocRecord["Id"], ocRecord["Occ_Name"], dt.ToString("yyyy-MM-dd"), occDateTime.ToString("yyyy-MM-dd HH:mm:ss"));
                }
                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetEventOcc :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        public DataTable GetEventUserOrderBy(int vEventId,int vOrderBy)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("UserId");
                ocDataTable.Columns.Add("FirstName");
                ocDataTable.Columns.Add("LastName");
                ocDataTable.Columns.Add("AdultStatus");
                ocDataTable.Columns.Add("GenderId");

                string cmdText = "spGetEventUserOrderBy";

                SqlParameter[] param = new SqlParameter[2];
                param[0] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[0].Value = vEventId;
                param[1] = new SqlParameter("@Orderby", SqlDbType.Int);
                param[1].Value = vOrderBy;

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);

                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["User_Id"], ocRecord["FirstName"], ocRecord["LastName"], ocRecord["Adult_Status"], ocRecord["GenderId"]);
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetEventUserOrderBy :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// Reads a user's occasion rows within an event. vOccId is a string sent as NVarChar(50),
        /// unlike the numeric occasion ids elsewhere, and is truncated past 50 characters.
        /// GuestStatus is typed int, so a non-numeric Guest_Status value makes the call return
        /// null.
        /// </summary>
        public DataTable GetUserAllOneOcc(int vUserId, int vEventId,string vOccId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("GETId");
                ocDataTable.Columns.Add("OccId");
                ocDataTable.Columns.Add("OccName");
                ocDataTable.Columns.Add("GuestStatus", typeof(int));

                string cmdText = "spGetUserAllOneOcc";

                SqlParameter[] param = new SqlParameter[3];
                param[0] = new SqlParameter("@UserId", SqlDbType.BigInt);
                param[0].Value = vUserId;
                param[1] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[1].Value = vEventId;
                param[2] = new SqlParameter("@OccId", SqlDbType.NVarChar,50);
                param[2].Value = vOccId;

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);

                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["Id"], ocRecord["Occ_Id"], ocRecord["Occ_Name"], ocRecord["Guest_Status"]);
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetUserAllOneOcc :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// Returns spGetParentCompCount's scalar for a parent within an event as an int, with 0 on
        /// failure.
        /// </summary>
        public int GetParentCompCount(int vParentId,int vEventId)
        {
            try
            {
                ClearErrors();
                string cmdText = "spGetParentCompCount";

                SqlParameter[] param = new SqlParameter[2];
                param[0] = new SqlParameter("@ParentId", SqlDbType.BigInt);
                param[0].Value = vParentId;
                param[1] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[1].Value = vEventId;

                Int32 cnt = Convert.ToInt32(this.ocSql.ExecuteScalar(ocSql.connString(), CommandType.StoredProcedure, cmdText, param));
                return cnt;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetParentCompCount :" + e.Message;
                return 0;
            }
        }

        /// <summary>
        /// Reads a user's parent within an event, with Parent_Id filling the UserId column
        /// alongside first and last name.
        /// </summary>
        public DataTable GetCompParentName(int vUserId,int vEventId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("UserId");
                ocDataTable.Columns.Add("FirstName");
                ocDataTable.Columns.Add("LastName");

                string cmdText = "spGetCompParentName";

                SqlParameter[] param = new SqlParameter[2];
                param[0] = new SqlParameter("@UserId", SqlDbType.BigInt);
                param[0].Value = vUserId;
                param[1] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[1].Value = vEventId;

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);

                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["Parent_Id"], ocRecord["FirstName"], ocRecord["LastName"]);
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetCompParentName :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// Reads every guest of an occasion of an event, with gender id and name and adult status.
        /// UserId is typed int; the remaining columns are strings.
        /// </summary>
        public DataTable GetEventAllGuest(int vOccId,int vEventId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("UserId",typeof(int));
                ocDataTable.Columns.Add("FirstName");
                ocDataTable.Columns.Add("LastName");
                ocDataTable.Columns.Add("GenderId");
                ocDataTable.Columns.Add("Gender");
                ocDataTable.Columns.Add("AdultStatus");

                string cmdText = "spGetEventAllGuest";

                SqlParameter[] param = new SqlParameter[2];
                param[0] = new SqlParameter("@OccId", SqlDbType.BigInt);
                param[0].Value = vOccId;
                param[1] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[1].Value = vEventId;
                
                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);

                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["User_Id"], ocRecord["FirstName"], ocRecord["LastName"], ocRecord["GenderId"], ocRecord["Gender"], ocRecord["Adult_Status"]);
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetEventAllGuest :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// Reads a user's first and last name within an event. Every matching row is returned, not
        /// just the first.
        /// </summary>
        public DataTable GetEventUserName(int vUserId, int vEventId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("UserId");
                ocDataTable.Columns.Add("FirstName");
                ocDataTable.Columns.Add("LastName");

                string cmdText = "spGetEventUserName";

                SqlParameter[] param = new SqlParameter[2];
                param[0] = new SqlParameter("@UserId", SqlDbType.BigInt);
                param[0].Value = vUserId;
                param[1] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[1].Value = vEventId;

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);

                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["User_Id"], ocRecord["FirstName"], ocRecord["LastName"]);
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetEventUserName :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// Sends an occasion id and a menu id to spOccMenuStatusInValid, naming one menu rather
        /// than every menu of the occasion.
        /// </summary>
        public Boolean OccMenuStatusInValid(int vOccId, int vMenuId)
        {
            try
            {
                ClearErrors();
                string cmdText = "spOccMenuStatusInValid";

                SqlParameter[] param = new SqlParameter[2];
                param[0] = new SqlParameter("@OccId", SqlDbType.BigInt);
                param[0].Value = vOccId;
                param[1] = new SqlParameter("@MenuId", SqlDbType.BigInt);
                param[1].Value = vMenuId;

                this.ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, param);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_OccMenuStatusInValid :" + e.Message;
                return false;
            }
        }

        /// <summary>
        /// Sends an occasion id and a drink id to spOccDrinkStatusInValid, the drink counterpart of
        /// OccMenuStatusInValid.
        /// </summary>
        public Boolean OccDrinkStatusInValid(int vOccId, int vDrinkId)
        {
            try
            {
                ClearErrors();
                string cmdText = "spOccDrinkStatusInValid";

                SqlParameter[] param = new SqlParameter[2];
                param[0] = new SqlParameter("@OccId", SqlDbType.BigInt);
                param[0].Value = vOccId;
                param[1] = new SqlParameter("@DrinkId", SqlDbType.BigInt);
                param[1].Value = vDrinkId;

                this.ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, param);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_OccDrinkStatusInValid :" + e.Message;
                return false;
            }
        }

        public Boolean OccDressStatusInValid(int vOccId, int vDrinkId)
        {
            try
            {
                ClearErrors();
                string cmdText = "spOccDressStatusInValid";

                SqlParameter[] param = new SqlParameter[2];
                param[0] = new SqlParameter("@OccId", SqlDbType.BigInt);
                param[0].Value = vOccId;
                param[1] = new SqlParameter("@DressId", SqlDbType.BigInt);
                param[1].Value = vDrinkId;

                this.ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, param);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_OccDressStatusInValid :" + e.Message;
                return false;
            }
        }

        /// <summary>
        /// Reads a user's seat at an occasion of an event: chair id (from Id), table id and name,
        /// chosen menu and drink with their names, and OccTableId. All eight columns are strings.
        /// </summary>
        public DataTable GetUserOccEventTable(int vUserId, int vEventId, int vOccId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("ChairId");
                ocDataTable.Columns.Add("TableId");
                ocDataTable.Columns.Add("TableName");
                ocDataTable.Columns.Add("MenuId");
                ocDataTable.Columns.Add("MenuName");
                ocDataTable.Columns.Add("DrinkId");
                ocDataTable.Columns.Add("DrinkName");
                ocDataTable.Columns.Add("OccTableId");

                string cmdText = "spGetUserOccEventTable";

                SqlParameter[] param = new SqlParameter[3];
                param[0] = new SqlParameter("@UserId", SqlDbType.BigInt);
                param[0].Value = vUserId;
                param[1] = new SqlParameter("@OccId", SqlDbType.BigInt);
                param[1].Value = vOccId;
                param[2] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[2].Value = vEventId;

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);

                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["Id"], ocRecord["Table_Id"], ocRecord["Table_Name"], ocRecord["MenuId"], ocRecord["Menu_Type"], ocRecord["DrinkId"], ocRecord["Drink_Type"], ocRecord["OccTableId"]);
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetUserOccEventTable :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// Reads the users spCheckOccMenu returns for an occasion and a menu. UserId is typed int,
        /// so an empty table means no rows and null means failure.
        /// </summary>
        public DataTable CheckOccMenu(int vOccId, int vMenuId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("UserId",typeof(int));
                ocDataTable.Columns.Add("OccId");
                ocDataTable.Columns.Add("MenuId");


                string cmdText = "spCheckOccMenu";

                SqlParameter[] param = new SqlParameter[2];

                param[0] = new SqlParameter("@OccId", SqlDbType.BigInt);
                param[0].Value = vOccId;
                param[1] = new SqlParameter("@MenuId", SqlDbType.BigInt);
                param[1].Value = vMenuId;

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);

                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["User_Id"], ocRecord["OccId"], ocRecord["MenuId"]);
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_CheckOccMenu :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// Sends a guest, an occasion and a menu to spGuestMenuInvalid, addressing one guest's menu
        /// choice rather than the whole occasion.
        /// </summary>
        public Boolean GuestMenuInvalid(int vGuestId, int vOccId, int vMenuId)
        {
            try
            {
                ClearErrors();
                string cmdText = "spGuestMenuInvalid";

                SqlParameter[] param = new SqlParameter[3];
                param[0] = new SqlParameter("@GuestId", SqlDbType.BigInt);
                param[0].Value = vGuestId;
                param[1] = new SqlParameter("@OccId", SqlDbType.BigInt);
                param[1].Value = vOccId;
                param[2] = new SqlParameter("@MenuId", SqlDbType.BigInt);
                param[2].Value = vMenuId;

                this.ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, param);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GuestMenuInvalid :" + e.Message;
                return false;
            }
        }

        /// <summary>
        /// Drink counterpart of CheckOccMenu, with the same three columns and the same typed
        /// UserId.
        /// </summary>
        public DataTable CheckOccDrink(int vOccId, int vDrinkId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("UserId", typeof(int));
                ocDataTable.Columns.Add("OccId");
                ocDataTable.Columns.Add("DrinkId");


                string cmdText = "spCheckOccDrink";

                SqlParameter[] param = new SqlParameter[2];

                param[0] = new SqlParameter("@OccId", SqlDbType.BigInt);
                param[0].Value = vOccId;
                param[1] = new SqlParameter("@DrinkId", SqlDbType.BigInt);
                param[1].Value = vDrinkId;

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);

                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["User_Id"], ocRecord["OccId"], ocRecord["DrinkId"]);
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_CheckOccDrink :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// Drink counterpart of GuestMenuInvalid, sending one guest, occasion and drink to
        /// spGuestDrinkInvalid.
        /// </summary>
        public Boolean GuestDrinkInvalid(int vGuestId, int vOccId, int vDrinkId)
        {
            try
            {
                ClearErrors();
                string cmdText = "spGuestDrinkInvalid";

                SqlParameter[] param = new SqlParameter[3];
                param[0] = new SqlParameter("@GuestId", SqlDbType.BigInt);
                param[0].Value = vGuestId;
                param[1] = new SqlParameter("@OccId", SqlDbType.BigInt);
                param[1].Value = vOccId;
                param[2] = new SqlParameter("@DrinkId", SqlDbType.BigInt);
                param[2].Value = vDrinkId;

                this.ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, param);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GuestDrinkInvalid :" + e.Message;
                return false;
            }
        }

        /// <summary>
        /// Returns the date spGetWeddingDate yields for an event.
        /// </summary>
        public DateTime GetWeddingDate(int vEventId)
        {
            // This default is what the catch returns, so 1900-01-01 doubles as the failure value.
            // A DBNull scalar throws in Convert.ToDateTime and also ends here.
            DateTime dt = new DateTime(1900, 1, 1);
            try
            {
                ClearErrors();
                string cmdText = "spGetWeddingDate";

                SqlParameter[] param = new SqlParameter[1];
                param[0] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[0].Value = vEventId;

                // A null scalar converts to DateTime.MinValue without setting ErrorFlag, which
                // differs from the 1900-01-01 failure value.
                dt = Convert.ToDateTime(this.ocSql.ExecuteScalar(ocSql.connString(), CommandType.StoredProcedure, cmdText, param));
                return dt;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetWeddingDate :" + e.Message;
                return dt;
            }
        }


        /// <summary>
        /// Returns spCheckUserAttNotAttNoti's scalar for a user as an int, 0 on failure or a null
        /// result.
        /// </summary>
        public int CheckUserAttNotAttNoti(int vUserId)
        {
            try
            {
                ClearErrors();
                string cmdText = "spCheckUserAttNotAttNoti";

                SqlParameter[] param = new SqlParameter[1];
                param[0] = new SqlParameter("@UserId", SqlDbType.BigInt);
                param[0].Value = vUserId;

                Int32 cnt = Convert.ToInt32(this.ocSql.ExecuteScalar(ocSql.connString(), CommandType.StoredProcedure, cmdText, param));
                return cnt;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_CheckUserAttNotAttNoti :" + e.Message;
                return 0;
            }
        }

        /// <summary>
        /// Returns an event's name as a string. A null or DBNull scalar becomes an empty string
        /// without setting ErrorFlag, so only the flag tells that apart from a failed call.
        /// </summary>
        public string GetEventName(int vEventId)
        {
            try
            {
                ClearErrors();
                string cmdText = "spGetEventName";

                SqlParameter[] param = new SqlParameter[1];
                param[0] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[0].Value = vEventId;

                string eventName = Convert.ToString(this.ocSql.ExecuteScalar(ocSql.connString(), CommandType.StoredProcedure, cmdText, param));
                return eventName;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetEventName :" + e.Message;
                return String.Empty;
            }
        }

        public DataTable GetUserToken(string vUserId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("UserId");
                ocDataTable.Columns.Add("UserToken");


                string cmdText = "spGetUserToken";

                SqlParameter[] param = new SqlParameter[1];

                param[0] = new SqlParameter("@UserIds", SqlDbType.NVarChar);
                param[0].Value = vUserId;

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);

                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["User_Id"], ocRecord["User_Token"]);
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetUserToken :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// Same columns and mapping as GetEventAllGuest, read from spGetEventAllAttendGuest, so
        /// both results can be handled by the same code.
        /// </summary>
        public DataTable GetEventAllAttendGuest(int vOccId, int vEventId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("UserId", typeof(int));
                ocDataTable.Columns.Add("FirstName");
                ocDataTable.Columns.Add("LastName");
                ocDataTable.Columns.Add("GenderId");
                ocDataTable.Columns.Add("Gender");
                ocDataTable.Columns.Add("AdultStatus");

                string cmdText = "spGetEventAllAttendGuest";

                SqlParameter[] param = new SqlParameter[2];
                param[0] = new SqlParameter("@OccId", SqlDbType.BigInt);
                param[0].Value = vOccId;
                param[1] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[1].Value = vEventId;

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);

                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["User_Id"], ocRecord["FirstName"], ocRecord["LastName"], ocRecord["GenderId"], ocRecord["Gender"], ocRecord["Adult_Status"]);
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetEventAllAttendGuest :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// Lists every event from spGetAllEvents as EventId and EventName, both strings, with no
        /// parameters.
        /// </summary>
        public DataTable GetAllEvents()
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("EventId");
                ocDataTable.Columns.Add("EventName");

                string cmdText = "spGetAllEvents";

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, null);

                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["Id"], ocRecord["Event_Name"]);
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetAllEvents :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// Lists event types from spGetEventTypeMaster, with Id filling EventTypeId and Event_Type
        /// filling EventTypeName.
        /// </summary>
        public DataTable GetEventTypeMaster()
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("EventTypeId");
                ocDataTable.Columns.Add("EventTypeName");

                string cmdText = "spGetEventTypeMaster";

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, null);

                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["Id"], ocRecord["Event_Type"]);
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetEventTypeMaster :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// Lists the sub-types of one event type, passing vEventTypeId as BigInt.
        /// </summary>
        public DataTable GetEventSubTypeMaster(int vEventTypeId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("EventSubTypeId");
                ocDataTable.Columns.Add("EventSubTypeName");

                string cmdText = "spGetEventSubTypeMaster";

                SqlParameter[] param = new SqlParameter[1];

                param[0] = new SqlParameter("@EventTypeId", SqlDbType.BigInt);
                param[0].Value = vEventTypeId;

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);

                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["Id"], ocRecord["EventSub_Type"]);
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetEventSubTypeMaster :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// Lists the occasions of one event sub-type, with Occ_Type filling OccName.
        /// </summary>
        public DataTable GetEventSubTypeOcc(int vEventSubTypeId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("OccId");
                ocDataTable.Columns.Add("OccName");

                string cmdText = "spGetEventSubTypeOcc";

                SqlParameter[] param = new SqlParameter[1];

                param[0] = new SqlParameter("@EventSubTypeId", SqlDbType.BigInt);
                param[0].Value = vEventSubTypeId;

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);

                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["Id"], ocRecord["Occ_Type"]);
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetEventSubTypeOcc :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// Sends only the date part of vEventDate to spUpdateEventDate, formatted as in
        /// StoreEventMaster, so any time of day is dropped.
        /// </summary>
        public Boolean UpdateEventDate(int vEventId, DateTime vEventDate)
        {
            try
            {
                ClearErrors();
                string cmdText = "spUpdateEventDate";

                SqlParameter[] param = new SqlParameter[2];
                param[0] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[0].Value = vEventId;
                param[1] = new SqlParameter("@EventDate", SqlDbType.DateTime);
                param[1].Value = vEventDate.ToString("yyyy-MM-dd");

                this.ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, param);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_UpdateEventDate :" + e.Message;
                return false;
            }
        }



        #endregion

        #region "Task"



        /// <summary>
        /// Reads the default task list with no parameters. DaysBefore fills TaskDays and TaskList
        /// fills TaskName, all as strings.
        /// </summary>
        public DataTable GetTaskListDefault()
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("TaskId");
                ocDataTable.Columns.Add("TaskDays");
                ocDataTable.Columns.Add("TaskName");
                ocDataTable.Columns.Add("CategoryId");

                string cmdText = "spGetTaskListDefault";

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, null);

                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["Id"], ocRecord["DaysBefore"], ocRecord["TaskList"], ocRecord["Category_Id"]);
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetTaskListDefault :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }


        /// <summary>
        /// Sends a task's name, priority, date, category, note, assignee, done flag, owner,
        /// creation time, event, reminder time, default-task id, time of day and reminder date to
        /// spStoreTaskMgnt. Returns true when the call doesn't throw.
        /// </summary>
        public Boolean StoreTaskMgnt(string vTaskName, int vTaskPriority, DateTime vTaskDate, int vTaskCatId, string vNote, int vAssignToId, int vIsDone, int vUserId, DateTime vCreatedOn, int vEventId,DateTime vRemindme,int vTaskDefId,DateTime vTaskTime,DateTime vRemindDate)
        {
            try
            {
                ClearErrors();
                string cmdText = "spStoreTaskMgnt";

                SqlParameter[] param = new SqlParameter[15];
                param[0] = new SqlParameter("@TaskName", SqlDbType.NVarChar);
                param[0].Value = vTaskName;
                // Priority and IsDone are TinyInt, so values outside 0 to 255 fail the call, which
                // then returns false.
                param[1] = new SqlParameter("@TaskPriority", SqlDbType.TinyInt);
                param[1].Value = vTaskPriority;
                param[2] = new SqlParameter("@TaskDate", SqlDbType.DateTime);
                // The task date is sent without its time; vTaskTime supplies the time separately.
                param[2].Value = vTaskDate.ToString("yyyy-MM-dd");
                param[3] = new SqlParameter("@TaskCatId", SqlDbType.Int);
                param[3].Value = vTaskCatId;
                // The note is capped at 100 characters by the parameter size, while the task name
                // has no size limit on this side.
                param[4] = new SqlParameter("@Note", SqlDbType.NVarChar, 100);
                param[4].Value = vNote;
                param[5] = new SqlParameter("@AssignToId", SqlDbType.Int);
                param[5].Value = vAssignToId;
                param[6] = new SqlParameter("@IsDone", SqlDbType.TinyInt);
                param[6].Value = vIsDone;
                param[7] = new SqlParameter("@UserId", SqlDbType.BigInt);
                param[7].Value = vUserId;
                param[8] = new SqlParameter("@CreatedOn", SqlDbType.DateTime);
                param[8].Value = vCreatedOn.ToString("yyyy-MM-dd HH:mm:ss");
                param[9] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[9].Value = vEventId;
                param[10] = new SqlParameter("@RemindMe", SqlDbType.DateTime);
                // Only hour and minute of vRemindme are sent; its date is dropped, and vRemindDate
                // carries the reminder's day separately.
                param[10].Value = vRemindme.ToString("HH:mm");
                param[11] = new SqlParameter("@DefaultEntry", SqlDbType.TinyInt);
                // Always the text "0", converted to TinyInt when the command runs; callers of this
                // method can't set another value.
                param[11].Value = "0";
                param[12] = new SqlParameter("@TaskDefId", SqlDbType.Int);
                param[12].Value = vTaskDefId;
                param[13] = new SqlParameter("@TaskTime", SqlDbType.DateTime);
                // As with RemindMe, only hour and minute of vTaskTime are sent.
                param[13].Value = vTaskTime.ToString("HH:mm");
                param[14] = new SqlParameter("@RemindDate", SqlDbType.DateTime);
                // Date only, so the time on vRemindDate is dropped before it is sent.
                param[14].Value = vRemindDate.ToString("yyyy-MM-dd"); 
               
                this.ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, param);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_StoreTaskMgnt :" + e.Message;
                return false;
            }
        }

        /// <summary>
        /// Reads an event's pending default tasks with their id, assignee, default-task id, name,
        /// days-before count and category, all as strings.
        /// </summary>
        public DataTable GetPenddingDefaultTask(int vEventId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("TaskId");
                ocDataTable.Columns.Add("AssignToId");
                ocDataTable.Columns.Add("TaskDefId");
                ocDataTable.Columns.Add("TaskName");
                ocDataTable.Columns.Add("TaskDays");
                ocDataTable.Columns.Add("CategoryId");

                string cmdText = "spGetPenddingDefaultTask";

                SqlParameter[] param = new SqlParameter[1];

                param[0] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[0].Value = vEventId;

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);

                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["Id"], ocRecord["Assign_To_Id"], ocRecord["TaskDefId"], ocRecord["TaskList"], ocRecord["DaysBefore"], ocRecord["Category_Id"]);
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetPenddingDefaultTask :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// Sends a task id and event id to spDeleteTaskMgnt. Both are passed, so the task must
        /// belong to that event for the procedure to match it.
        /// </summary>
        public Boolean DeleteTaskMgnt(int vTaskId,int vEventId)
        {
            try
            {
                ClearErrors();
                string cmdText = "spDeleteTaskMgnt";

                SqlParameter[] param = new SqlParameter[2];
                param[0] = new SqlParameter("@TaskId", SqlDbType.BigInt);
                param[0].Value = vTaskId;
                param[1] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[1].Value = vEventId;

                this.ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, param);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_DeleteTaskMgnt :" + e.Message;
                return false;
            }
        }



        #endregion


        #region "SaveTheDate"

        /// <summary>
        /// Lists save-the-date templates with no parameters, with Image_Name filling STDImage.
        /// </summary>
        public DataTable GetSaveTheDateMaster()
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("STDId");
                ocDataTable.Columns.Add("STDImage");

                string cmdText = "spGetSaveTheDateMaster";

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, null);

                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["Id"], ocRecord["Image_Name"]);
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetSaveTheDateMaster :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// Reads a template's text layers: text, size, font, colour, horizontal and vertical
        /// position, flag and background image, all stored as strings. GetEventSTDDetails returns
        /// the same columns without the background.
        /// </summary>
        public DataTable GetSaveTheDateDateils(int vSTDId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("DataText");
                ocDataTable.Columns.Add("ImageSize");
                ocDataTable.Columns.Add("ImageFont");
                ocDataTable.Columns.Add("ImageColor");
                ocDataTable.Columns.Add("ImagehorizonX");
                ocDataTable.Columns.Add("ImageverticalY");
                ocDataTable.Columns.Add("ImageFlag");
                ocDataTable.Columns.Add("BackGroundImg");

                string cmdText = "spGetSaveTheDateDateils";

                SqlParameter[] param = new SqlParameter[1];

                param[0] = new SqlParameter("@STDId", SqlDbType.BigInt);
                param[0].Value = vSTDId;

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);

                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["Data_Text"], ocRecord["ImageSize"], ocRecord["ImageFont"], ocRecord["ImageColor"], ocRecord["ImagehorizonX"], ocRecord["ImageverticalY"], ocRecord["ImageFlag"], ocRecord["BackGround_Image"]);
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "GetSaveTheDateDateils :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// Reads an event's venue id, name and address.
        /// </summary>
        public DataTable GetEventVanue(int vEventId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("VenueId");
                ocDataTable.Columns.Add("VenueName");
                ocDataTable.Columns.Add("VenueAddress");

                string cmdText = "spGetEventVanue";

                SqlParameter[] param = new SqlParameter[1];

                param[0] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[0].Value = vEventId;

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);

                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["Venue_Id"], ocRecord["Venue_Name"], ocRecord["Venue_Address"]);
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetEventVanue :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// Reads an event's occasion date and time into typed EventDate and EventTime columns.
        /// </summary>
        public DataTable GetEventDate(int vEventId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("EventDate", typeof(DateTime));
                ocDataTable.Columns.Add("EventTime", typeof(DateTime));

                string cmdText = "spGetEventDate";

                SqlParameter[] param = new SqlParameter[1];

                param[0] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[0].Value = vEventId;

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);

                while (ocRecord.Read())
                {
                    // EventDate gets only the date. EventTime gets only HH:mm text, which the
                    // typed column parses back, so seconds are dropped and the date part no longer
                    // comes from Occ_Time. A NULL in either field makes the call return null.
                    ocDataTable.Rows.Add(Convert.ToDateTime(ocRecord["Occ_Date"]).ToString("yyyy-MM-dd"), Convert.ToDateTime(ocRecord["Occ_Time"]).ToString("HH:mm"));
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetEventDate :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// Sends an image name, event, creator, BSTDId and STDId to spStoreSaveTheDate, with the
        /// creation time taken from DateTime.Now. GetSaveTheDateId accepts the same first four
        /// values.
        /// </summary>
        public Boolean StoreSaveTheDate(String vImageName, int vEventId, int vCreatedBy,int vBSTDId, int STDId)
        {
            try
            {
                ClearErrors();
                string cmdText = "spStoreSaveTheDate";

                SqlParameter[] param = new SqlParameter[6];
                param[0] = new SqlParameter("@ImageName", SqlDbType.NVarChar,50);
                param[0].Value = vImageName;
                // The procedure parameter is named @Eventd, and GetSaveTheDateId uses the same
                // name.
                param[1] = new SqlParameter("@Eventd", SqlDbType.BigInt);
                param[1].Value = vEventId;
                param[2] = new SqlParameter("@CreatedBy", SqlDbType.BigInt);
                param[2].Value = vCreatedBy;
                param[3] = new SqlParameter("@CreatedOn", SqlDbType.DateTime);
                param[3].Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                param[4] = new SqlParameter("@BSTDId", SqlDbType.Int);
                param[4].Value = vBSTDId;
                param[5] = new SqlParameter("@STDId", SqlDbType.BigInt);
                param[5].Value = STDId;

                this.ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, param);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_StoreSaveTheDate :" + e.Message;
                return false;
            }
        }

        public Boolean StoreSaveTheDateDetails(int vSTDId, string vSData, string vImageSize, string vImageFont, string vImageColor, string vImagehorizonX, string vImageverticalY, string vImageFlag)
        {
            try
            {
                ClearErrors();
                string cmdText = "spStoreSaveTheDateDetails";

                SqlParameter[] param = new SqlParameter[8];
                param[0] = new SqlParameter("@STDId", SqlDbType.BigInt);
                param[0].Value = vSTDId;
                param[1] = new SqlParameter("@SSData", SqlDbType.NVarChar,50);
                param[1].Value = vSData;
                param[2] = new SqlParameter("@ImageSize", SqlDbType.NVarChar,50);
                param[2].Value = vImageSize;
                param[3] = new SqlParameter("@ImageFont", SqlDbType.NVarChar,50);
                param[3].Value = vImageFont;
                param[4] = new SqlParameter("@ImageColor", SqlDbType.NVarChar,50);
                param[4].Value = vImageColor;
                param[5] = new SqlParameter("@ImagehorizonX", SqlDbType.NVarChar,50);
                param[5].Value = vImagehorizonX;
                param[6] = new SqlParameter("@ImageverticalY", SqlDbType.NVarChar,50);
                param[6].Value = vImageverticalY;
                param[7] = new SqlParameter("@ImageFlag", SqlDbType.NVarChar,50);
                param[7].Value = vImageFlag;

                this.ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, param);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_StoreSaveTheDateDetails :" + e.Message;
                return false;
            }
        }

        /// <summary>
        /// Reads an event's save-the-date images with id, image name and the favourite and selected
        /// flags, all as strings.
        /// </summary>
        public DataTable GetSaveTheDate(int vEventId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("STDId");
                ocDataTable.Columns.Add("STDImage");
                ocDataTable.Columns.Add("FavoriteFlag");
                ocDataTable.Columns.Add("SelectedFlag");

                string cmdText = "spGetSaveTheDate";

                SqlParameter[] param = new SqlParameter[1];

                param[0] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[0].Value = vEventId;

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);

                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["Id"], ocRecord["ImageName"], ocRecord["Favorite_Flag"], ocRecord["Selected_Flag"]);
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetSaveTheDate :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// Same as GetSaveTheDateDateils without the background column, read from
        /// spGetEventSTDDetails for one save-the-date id.
        /// </summary>
        public DataTable GetEventSTDDetails(int vSTDId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("DataText");
                ocDataTable.Columns.Add("ImageSize");
                ocDataTable.Columns.Add("ImageFont");
                ocDataTable.Columns.Add("ImageColor");
                ocDataTable.Columns.Add("ImagehorizonX");
                ocDataTable.Columns.Add("ImageverticalY");
                ocDataTable.Columns.Add("ImageFlag");

                string cmdText = "spGetEventSTDDetails";

                SqlParameter[] param = new SqlParameter[1];

                param[0] = new SqlParameter("@STDId", SqlDbType.BigInt);
                param[0].Value = vSTDId;

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);

                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["Data_Text"], ocRecord["ImageSize"], ocRecord["ImageFont"], ocRecord["ImageColor"], ocRecord["ImagehorizonX"], ocRecord["ImageverticalY"], ocRecord["ImageFlag"]);
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "GetEventSTDDetails :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// Reads background images for a save-the-date id within an event, with BSTDId filling
        /// StdId and BackGround_Image filling StdBack.
        /// </summary>
        public DataTable GetSTDBackgroundImage(int vSTDId, int vEventId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("StdId");
                ocDataTable.Columns.Add("StdBack");

                string cmdText = "spGetSTDBackgroundImage";

                SqlParameter[] param = new SqlParameter[2];

                param[0] = new SqlParameter("@STDId", SqlDbType.BigInt);
                param[0].Value = vSTDId;

                param[1] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[1].Value = vEventId;

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);

                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["BSTDId"], ocRecord["BackGround_Image"]);
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetSTDBackgroundImage :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }
        #endregion


        #region "SignUp"


        /// <summary>
        /// Same as UpdateTable, with UpdatedOn taken from DateTime.Now, plus the table's name. The
        /// name parameter has no size, so its length follows the string passed.
        /// </summary>
        public Boolean UpdateTableNew(int vTableId, int vTableTypeId, int vNoOfChair, int vUpdatedBy, string tablename)
        {
            try
            {
                ClearErrors();
                string cmdText = "spUpdateTableNew";

                SqlParameter[] param = new SqlParameter[6];
                param[0] = new SqlParameter("@TableId", SqlDbType.BigInt);
                param[0].Value = vTableId;
                param[1] = new SqlParameter("@TableTypeId", SqlDbType.Int);
                param[1].Value = vTableTypeId;
                param[2] = new SqlParameter("@NoOfChair", SqlDbType.Int);
                param[2].Value = vNoOfChair;
                param[3] = new SqlParameter("@UpdatedBy", SqlDbType.BigInt);
                param[3].Value = vUpdatedBy;
                param[4] = new SqlParameter("@UpdatedOn", SqlDbType.DateTime);
                param[4].Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                param[5] = new SqlParameter("@TableName", SqlDbType.NVarChar);
                param[5].Value = tablename;
                this.ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, param);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_UpdateTable :" + e.Message;
                return false;
            }
        }

        /// <summary>
        /// Builds the same MenuId and MenuType table from spGetMenuMaster as GetMenuTypeJson, so
        /// either method can serve the same callers.
        /// </summary>
        public DataTable GetMenuMaster()
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("MenuId");
                ocDataTable.Columns.Add("MenuType");

                string cmdText = "spGetMenuMaster";

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, null);

                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["Id"], ocRecord["Menu_Type"]);
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetMenuMaster :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// Lists drinks from spGetDrinkMaster with the same column names as GetDrinkTypeJson.
        /// </summary>
        public DataTable GetDrinkMaster()
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("DrinkId");
                ocDataTable.Columns.Add("DrinkType");

                string cmdText = "spGetDrinkMaster";

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, null);

                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["Id"], ocRecord["Drink_Type"]);
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetDrinkTypeJson :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// Lists every dress code with its type and no filter, where GetDressCodeType returns a
        /// single type. Dress_Type fills DresType.
        /// </summary>
        public DataTable GetDressMaster()
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("DressCodeId");
                ocDataTable.Columns.Add("DressCode");
                ocDataTable.Columns.Add("DresType");

                string cmdText = "spGetDressMaster";

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, null);

                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["Id"], ocRecord["Dress_Code"], ocRecord["Dress_Type"]);
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetDressCodeType :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        public DataTable GetEventUserOrderBy(int vEventId, int vOrderBy,string searchstring)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("UserId");
                ocDataTable.Columns.Add("FirstName");
                ocDataTable.Columns.Add("LastName");
                ocDataTable.Columns.Add("AdultStatus");
                ocDataTable.Columns.Add("GenderId");

                string cmdText = "spGetEventUserOrderBy";

                SqlParameter[] param = new SqlParameter[3];
                param[0] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[0].Value = vEventId;
                param[1] = new SqlParameter("@Orderby", SqlDbType.Int);
                param[1].Value = vOrderBy;
                param[2] = new SqlParameter("@SerchStr", SqlDbType.NVarChar,50);
                param[2].Value = searchstring;

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);

                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["User_Id"], ocRecord["FirstName"], ocRecord["LastName"], ocRecord["Adult_Status"], ocRecord["GenderId"]);
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetEventUserOrderBy :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        public DataTable GetUserAllOneOccByType(int vUserId, int vEventId, string vOccId, int type)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("GETId");
                ocDataTable.Columns.Add("OccId");
                ocDataTable.Columns.Add("OccName");
                ocDataTable.Columns.Add("GuestStatus", typeof(int));

                string cmdText = "spGetUserAllOneOccByType";

                SqlParameter[] param = new SqlParameter[4];
                param[0] = new SqlParameter("@UserId", SqlDbType.BigInt);
                param[0].Value = vUserId;
                param[1] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[1].Value = vEventId;
                param[2] = new SqlParameter("@OccId", SqlDbType.NVarChar, 50);
                param[2].Value = vOccId;
                param[3] = new SqlParameter("@Type", SqlDbType.TinyInt);
                param[3].Value = type;

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);

                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["Id"], ocRecord["Occ_Id"], ocRecord["Occ_Name"], ocRecord["Guest_Status"]);
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetUserAllOneOcc :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        public DataTable GetShowTimeModules(int vRoleId)
        {
            // Created before try, yet the catch returns null rather than this table, so a failure
            // never hands back partly filled rows.
            DataTable ocTable = new DataTable();
            SqlConnection dbConn =null;
            try
            {
                ClearErrors();
                ocTable.Columns.Add("ModuleId");
                ocTable.Columns.Add("ModuleName");

                string cmdText = "spGetShowRoleModules";

                dbConn = this.ocSql.OpenDatabaseConnection();
                SqlParameter[] param = new SqlParameter[1];

                param[0] = new SqlParameter("@vRoleId", SqlDbType.BigInt);
                param[0].Value = vRoleId;

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);

                while (ocRecord.Read())
                {
                    ocTable.Rows.Add(ocRecord["ModuleId"], ocRecord["Name"]);
                }

                ocRecord.Close();
                return ocTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "db_GetShowTimeModules" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// Reads one occasion by its id, with the same columns and date handling as GetEventMaster
        /// plus the venue address (from Venue_Addr) after the venue name.
        /// </summary>
        public DataTable GetOccDetByOccId(int OccId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("OccId", typeof(int));
                ocDataTable.Columns.Add("VenueId", typeof(int));
                ocDataTable.Columns.Add("VenueName");
                ocDataTable.Columns.Add("VenueAddr");
                ocDataTable.Columns.Add("OccName");
                ocDataTable.Columns.Add("OccDate", typeof(DateTime));
                ocDataTable.Columns.Add("OccTime", typeof(DateTime));
                ocDataTable.Columns.Add("Discription");
                ocDataTable.Columns.Add("OccImage");

                string cmdText = "spGetOccDetByOccId";

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlParameter[] param = new SqlParameter[1];
                param[0] = new SqlParameter("@OccId", SqlDbType.BigInt);
                param[0].Value = OccId;

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);

                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["Id"], ocRecord["Venue_Id"], ocRecord["Venue_Name"], ocRecord["Venue_Addr"], ocRecord["Occ_Name"], Convert.ToDateTime(ocRecord["Occ_Date"]).ToString("yyyy-MM-dd"), Convert.ToDateTime(ocRecord["Occ_Time"]).ToString("yyyy-MM-dd HH:mm"), ocRecord["Discription"], ocRecord["Event_Image"]);
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetEventMaster :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        public String GetEventCurrentStatus(int vEventId)
        {
            try
            {
                ClearErrors();
                string cmdText = "spGetEventCurrentStatus";

                SqlParameter[] param = new SqlParameter[1];
                param[0] = new SqlParameter("@eventid", SqlDbType.BigInt);
                param[0].Value = vEventId;

                string status = Convert.ToString(this.ocSql.ExecuteScalar(ocSql.connString(), CommandType.StoredProcedure, cmdText, param));
                return status;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetEventCurrentStatus :" + e.Message;
                return String.Empty;
            }
        }

        /// <summary>
        /// Lists the occasions spGetRSVPScheduleOcc returns for an RSVP schedule id within an
        /// event, with OccId typed int.
        /// </summary>
        public DataTable GetRSVPScheduleOcc(int vRSVPSchId, int vEventId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("OccId", typeof(int));
                ocDataTable.Columns.Add("OccName");

                string cmdText = "spGetRSVPScheduleOcc";

                SqlParameter[] param = new SqlParameter[2];
                param[0] = new SqlParameter("@RSVPSchId", SqlDbType.BigInt);
                param[0].Value = vRSVPSchId;
                param[1] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[1].Value = vEventId;

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);

                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["Occ_Id"], ocRecord["Occ_Name"]);
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetRSVPScheduleOcc :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// Sends a save-the-date id and event id to spStoreSTDFavorite. No flag value is passed, so
        /// the procedure decides what state to record.
        /// </summary>
        public Boolean StoreSTDFavorite(int vSTDId, int vEventId)
        {
            try
            {
                ClearErrors();
                string cmdText = "spStoreSTDFavorite";

                SqlParameter[] param = new SqlParameter[2];
                param[0] = new SqlParameter("@STDId", SqlDbType.BigInt);
                param[0].Value = vSTDId;
                param[1] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[1].Value = vEventId;



                this.ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, param);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_StoreSTDFavorite :" + e.Message;
                return false;
            }
        }

        /// <summary>
        /// Sends the same two ids to spStoreSTDSelect, the selected-flag counterpart of
        /// StoreSTDFavorite.
        /// </summary>
        public Boolean StoreSTDSelect(int vSTDId, int vEventId)
        {
            try
            {
                ClearErrors();
                string cmdText = "spStoreSTDSelect";

                SqlParameter[] param = new SqlParameter[2];
                param[0] = new SqlParameter("@STDId", SqlDbType.BigInt);
                param[0].Value = vSTDId;
                param[1] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[1].Value = vEventId;

                this.ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, param);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_StoreSTDSelect :" + e.Message;
                return false;
            }
        }

        /// <summary>
        /// Sends StoreSaveTheDate's image name, event id, creator and BSTDId, but not its STDId or
        /// creation time, to spGetSaveTheDateId. Rows come back in GetSaveTheDate's four-column
        /// shape.
        /// </summary>
        public DataTable GetSaveTheDateId(String vImageName, int vEventId, int vCreatedBy,int bSTDId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("STDId");
                ocDataTable.Columns.Add("STDImage");
                ocDataTable.Columns.Add("FavoriteFlag");
                ocDataTable.Columns.Add("SelectedFlag");

                string cmdText = "spGetSaveTheDateId";

                SqlParameter[] param = new SqlParameter[4];
                param[0] = new SqlParameter("@ImageName", SqlDbType.NVarChar, 50);
                param[0].Value = vImageName;
                param[1] = new SqlParameter("@Eventd", SqlDbType.BigInt);
                param[1].Value = vEventId;
                param[2] = new SqlParameter("@CreatedBy", SqlDbType.BigInt);
                param[2].Value = vCreatedBy;
                param[3] = new SqlParameter("@BSTDId", SqlDbType.Int);
                param[3].Value = bSTDId;


                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);

                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["Id"], ocRecord["ImageName"], ocRecord["Favorite_Flag"], ocRecord["Selected_Flag"]);
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetSaveTheDateId :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// Sends an occasion, its event and the acting user to spDeleteOccassion. True means only
        /// that the call didn't throw.
        /// </summary>
        public Boolean DeleteOccassion(int vOccId, int vEventId, int vUserId)
        {
            try
            {
                ClearErrors();
                string cmdText = "spDeleteOccassion";

                SqlParameter[] param = new SqlParameter[3];
                param[0] = new SqlParameter("@OccId", SqlDbType.BigInt);
                param[0].Value = vOccId;
                param[1] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[1].Value = vEventId;
                param[2] = new SqlParameter("@UserId", SqlDbType.BigInt);
                param[2].Value = vUserId;

                this.ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, param);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_DeleteOccassion :" + e.Message;
                return false;
            }
        }

        /// <summary>
        /// Reads an event's occasions from spGetWODateOccList with id, name and image only, with no
        /// date or time columns.
        /// </summary>
        public DataTable GetWODateOccList(int vEventId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("OccId");
                ocDataTable.Columns.Add("OccName");
                ocDataTable.Columns.Add("EventImage");

                string cmdText = "spGetWODateOccList";

                SqlParameter[] param = new SqlParameter[1];

                param[0] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[0].Value = vEventId;

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);

                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["Id"], ocRecord["Occ_Name"], ocRecord["Event_Image"]);
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetWODateOccList : " + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        public Boolean UpdateOccPriority(int vEventId, int vOccId, int vPriority)
        {
            try
            {
                ClearErrors();
                string cmdText = "spUpdateOccPriority";

                SqlParameter[] param = new SqlParameter[3];
                param[0] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[0].Value = vEventId;
                param[1] = new SqlParameter("@OccId", SqlDbType.BigInt);
                param[1].Value = vOccId;
                param[2] = new SqlParameter("@PriorityFlag", SqlDbType.Int);
                param[2].Value = vPriority;

                this.ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, param);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "db_UpdateOccPriority :" + e.Message;
                return false;
            }
        }

        /// <summary>
        /// Reads an event's occasions from spGetOccReorderList with the same columns, order and
        /// date handling as GetEventMaster, so the same reading code fits both.
        /// </summary>
        public DataTable GetOccReorderList(int vEventId)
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
                ocDataTable.Columns.Add("Discription");
                ocDataTable.Columns.Add("OccImage");
                string cmdText = "spGetOccReorderList";
                dbConn = this.ocSql.OpenDatabaseConnection();
                SqlParameter[] param = new SqlParameter[1];
                param[0] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[0].Value = vEventId;
                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);
                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["Id"], ocRecord["Venue_Id"], ocRecord["Venue_Name"], ocRecord["Occ_Name"], Convert.ToDateTime(ocRecord["Occ_Date"]).ToString("yyyy-MM-dd"), Convert.ToDateTime(ocRecord["Occ_Time"]).ToString("yyyy-MM-dd HH:mm"), ocRecord["Discription"], ocRecord["Event_Image"]);
                }
                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetOccReorderList :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }
        /// <summary>
        /// Returns spGetWOOccLastPriority's scalar for an event as an int. 0 comes back both on
        /// failure and for a null result, so ErrorFlag has to be checked before treating 0 as a
        /// real priority.
        /// </summary>
        public int GetWOOccLastPriority(int vEventId)
        {
            try
            {
                ClearErrors();
                string cmdText = "spGetWOOccLastPriority";

                SqlParameter[] param = new SqlParameter[1];
                param[0] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[0].Value = vEventId;

                Int32 lastPriority = Convert.ToInt32(this.ocSql.ExecuteScalar(ocSql.connString(), CommandType.StoredProcedure, cmdText, param));
                return lastPriority;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetWOOccLastPriority :" + e.Message;
                return 0;
            }
        }

        public Boolean StoreOccMenuNew(int vOccId, String vManuName, int vCreatedBy)
        {
            try
            {
                ClearErrors();
                string cmdText = "spStoreOccMenu_New";

                SqlParameter[] param = new SqlParameter[3];
                param[0] = new SqlParameter("@OccId", SqlDbType.Int);
                param[0].Value = vOccId;
                param[1] = new SqlParameter("@MenuName", SqlDbType.NVarChar,100);
                param[1].Value = vManuName;
                param[2] = new SqlParameter("@CreatedBy", SqlDbType.BigInt);
                param[2].Value = vCreatedBy;
                this.ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, param);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "db_StoreOccMenuNew :" + e.Message;
                return false;
            }
        }

        /// <summary>
        /// Drink counterpart of StoreOccMenuNew, with the same sizes and types, sent to
        /// spStoreOccDrink_New.
        /// </summary>
        public Boolean StoreOccDrinkNew(int vOccId, String vDrinkName, int vCreatedBy)
        {
            try
            {
                ClearErrors();
                string cmdText = "spStoreOccDrink_New";

                SqlParameter[] param = new SqlParameter[3];
                param[0] = new SqlParameter("@OccId", SqlDbType.Int);
                param[0].Value = vOccId;
                param[1] = new SqlParameter("@DrinkName", SqlDbType.NVarChar,100);
                param[1].Value = vDrinkName;
                param[2] = new SqlParameter("@CreatedBy", SqlDbType.BigInt);
                param[2].Value = vCreatedBy;
                this.ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, param);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "db_StoreOccDrinkNew :" + e.Message;
                return false;
            }
        }

        /// <summary>
        /// Renames one occasion menu row identified by vOccMenuId and vOccId. The new name is cut
        /// at 100 characters.
        /// </summary>
        public Boolean UpdateOccMenuNew(int vOccMenuId, int vOccId, string vMenuName, int vUpdatedBy)
        {
            try
            {
                ClearErrors();
                string cmdText = "spUpdateOccMenu_New";

                SqlParameter[] param = new SqlParameter[4];
                param[0] = new SqlParameter("@OccMenuId", SqlDbType.Int);
                param[0].Value = vOccMenuId;
                param[1] = new SqlParameter("@OccId", SqlDbType.Int);
                param[1].Value = vOccId;
                param[2] = new SqlParameter("@MenuName", SqlDbType.NVarChar,100);
                param[2].Value = vMenuName;
                param[3] = new SqlParameter("@UpdatedBy", SqlDbType.BigInt);
                param[3].Value = vUpdatedBy;

                this.ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, param);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_UpdateOccMenuNew :" + e.Message;
                return false;
            }
        }

        /// <summary>
        /// Drink counterpart of UpdateOccMenuNew, identifying the row by vOccDrinkId and vOccId.
        /// </summary>
        public Boolean UpdateOccDrinkNew(int vOccDrinkId, int vOccId, string vDrinkName, int vUpdatedBy)
        {
            try
            {
                ClearErrors();
                string cmdText = "spUpdateOccDrink_New";

                SqlParameter[] param = new SqlParameter[4];
                param[0] = new SqlParameter("@OccDrinkId", SqlDbType.Int);
                param[0].Value = vOccDrinkId;
                param[1] = new SqlParameter("@OccId", SqlDbType.Int);
                param[1].Value = vOccId;
                param[2] = new SqlParameter("@DrinkName", SqlDbType.NVarChar,100);
                param[2].Value = vDrinkName;
                param[3] = new SqlParameter("@UpdatedBy", SqlDbType.BigInt);
                param[3].Value = vUpdatedBy;

                this.ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, param);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_UpdateOccDrinkNew :" + e.Message;
                return false;
            }
        }

        public Boolean DeleteOccMenuNew(int vOccMenuId, int vOccId, int vUpdatedBy)
        {
            try
            {
                ClearErrors();
                string cmdText = "spDeleteOccMenu_New";

                SqlParameter[] param = new SqlParameter[3];
                param[0] = new SqlParameter("@OccMenuId", SqlDbType.Int);
                param[0].Value = vOccMenuId;
                param[1] = new SqlParameter("@OccId", SqlDbType.Int);
                param[1].Value = vOccId;
                param[2] = new SqlParameter("@UserId", SqlDbType.BigInt);
                param[2].Value = vUpdatedBy;

                
                this.ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, param);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_DeleteOccMenuNew :" + e.Message;
                return false;
            }
        }

        public Boolean DeleteOccDrinkNew(int vOccDrinkId, int vOccId, int vUpdatedBy)
        {
            try
            {
                ClearErrors();
                string cmdText = "spDeleteOccDrink_New";

                SqlParameter[] param = new SqlParameter[3];
                param[0] = new SqlParameter("@OccDrinkId", SqlDbType.Int);
                param[0].Value = vOccDrinkId;
                param[1] = new SqlParameter("@OccId", SqlDbType.Int);
                param[1].Value = vOccId;
                param[2] = new SqlParameter("@UserId", SqlDbType.BigInt);
                param[2].Value = vUpdatedBy;

                this.ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, param);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_DeleteOccDrinkNew :" + e.Message;
                return false;
            }
        }

        public Boolean UpdateOccasionMenuAll(int vEventId, string vMenuName, int vUpdatedBy,String vOldMenuName)
        {
            try
            {
                ClearErrors();
                string cmdText = "spUpdateOccasionMenuAll";

                SqlParameter[] param = new SqlParameter[4];
                param[0] = new SqlParameter("@EventId", SqlDbType.Int);
                param[0].Value = vEventId;
                param[1] = new SqlParameter("@MenuName", SqlDbType.NVarChar, 100);
                param[1].Value = vMenuName;
                param[2] = new SqlParameter("@UpdatedBy", SqlDbType.BigInt);
                param[2].Value = vUpdatedBy;
                param[3] = new SqlParameter("@OldMenuName", SqlDbType.NVarChar, 100);
                param[3].Value = vOldMenuName;
                
                
                this.ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, param);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "UpdateOccasionMenuAll :" + e.Message;
                return false;
            }
        }

        /// <summary>
        /// Drink counterpart of UpdateOccasionMenuAll, calling spUpdateOccDrinkAll with the old and
        /// new drink names.
        /// </summary>
        public Boolean UpdateOccasionDrinkAll(int vEventId, string vDrinkName, int vUpdatedBy,string vOldDrinkName)
        {
            try
            {
                ClearErrors();
                string cmdText = "spUpdateOccDrinkAll";

                SqlParameter[] param = new SqlParameter[4];
                param[0] = new SqlParameter("@EventId", SqlDbType.Int);
                param[0].Value = vEventId;
                param[1] = new SqlParameter("@DrinkName", SqlDbType.NVarChar, 100);
                param[1].Value = vDrinkName;
                param[2] = new SqlParameter("@UpdatedBy", SqlDbType.BigInt);
                param[2].Value = vUpdatedBy;
                param[3] = new SqlParameter("@OldDrinkName", SqlDbType.NVarChar, 100);
                param[3].Value = vOldDrinkName;
                
                this.ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, param);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "UpdateOccasionDrinkAll :" + e.Message;
                return false;
            }
        }

        /// <summary>
        /// Reads an event's menu names into a single column named ManuName, filled from Menu_Name.
        /// Callers must use the ManuName spelling.
        /// </summary>
        public DataTable GetOccMenuNew(int vEventId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("ManuName");

                string cmdText = "spGetOccMenu_New";

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlParameter[] param = new SqlParameter[1];
                param[0] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[0].Value = vEventId;

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);
                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["Menu_Name"]);
                }
                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetOccMenuNew :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// Reads an event's drink names into a single DrinkName column.
        /// </summary>
        public DataTable GetOccDrinkNew(int vEventId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("DrinkName");

                string cmdText = "spGetOccDrink_New";

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlParameter[] param = new SqlParameter[1];
                param[0] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[0].Value = vEventId;

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);
                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["DrinkName"]);
                }
                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetOccDrinkNew :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// Sends an event id and a menu name to spDeleteOccMenuAll, so the name, not an id, selects
        /// what is removed across the event.
        /// </summary>
        public Boolean DeleteOccMenuAll(int vEventId, string vMenuName, int vUpdatedBy)
        {
            try
            {
                ClearErrors();
                string cmdText = "spDeleteOccMenuAll";

                SqlParameter[] param = new SqlParameter[3];
                param[0] = new SqlParameter("@EventId", SqlDbType.Int);
                param[0].Value = vEventId;
                param[1] = new SqlParameter("@MenuName", SqlDbType.NVarChar, 100);
                param[1].Value = vMenuName;
                param[2] = new SqlParameter("@UpdatedBy", SqlDbType.BigInt);
                param[2].Value = vUpdatedBy;

                this.ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, param);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_DeleteOccMenuAll :" + e.Message;
                return false;
            }
        }

        /// <summary>
        /// Drink counterpart of DeleteOccMenuAll, selecting drinks by name across the event.
        /// </summary>
        public Boolean DeleteOccDrinkAll(int vEventId, string vDrinkName, int vUpdatedBy)
        {
            try
            {
                ClearErrors();
                string cmdText = "spDeleteOccDrinkAll";

                SqlParameter[] param = new SqlParameter[3];
                param[0] = new SqlParameter("@EventId", SqlDbType.Int);
                param[0].Value = vEventId;
                param[1] = new SqlParameter("@DrinkName", SqlDbType.NVarChar, 100);
                param[1].Value = vDrinkName;
                param[2] = new SqlParameter("@UpdatedBy", SqlDbType.BigInt);
                param[2].Value = vUpdatedBy;

                this.ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, param);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_DeleteOccDrinkAll :" + e.Message;
                return false;
            }
        }

        /// <summary>
        /// Reads one occasion's menu rows with the row id, occasion id and name, where the name
        /// column again is spelled ManuName.
        /// </summary>
        public DataTable GetOccMenuDataByOccId(int vOccId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("OccMenuId");
                ocDataTable.Columns.Add("OccId");
                ocDataTable.Columns.Add("ManuName");
                string cmdText = "spGetOccMenuDataByOccId";
                dbConn = this.ocSql.OpenDatabaseConnection();
                SqlParameter[] param = new SqlParameter[1];
                param[0] = new SqlParameter("@OccId", SqlDbType.BigInt);
                param[0].Value = vOccId;
                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);
                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["Id"], ocRecord["Occ_Id"],ocRecord["Menu_Name"]);
                }
                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetOccMenuDataByOccId :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// Drink counterpart of GetOccMenuDataByOccId, with a DrinkName column.
        /// </summary>
        public DataTable GetOccDrinkDataByOccId(int vOccId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("OccDrinkId");
                ocDataTable.Columns.Add("OccId");
                ocDataTable.Columns.Add("DrinkName");
                string cmdText = "spGetOccDrinkDataByOccId";
                dbConn = this.ocSql.OpenDatabaseConnection();
                SqlParameter[] param = new SqlParameter[1];
                param[0] = new SqlParameter("@OccId", SqlDbType.BigInt);
                param[0].Value = vOccId;
                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);
                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["Id"], ocRecord["Occ_Id"], ocRecord["DrinkName"]);
                }
                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetOccDrinkDataByOccId :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// Reads the menu names of an event that spGetOccMenuSearch matches against a search string
        /// of up to 50 characters; longer input is truncated.
        /// </summary>
        public DataTable GetOccMenuSearch(int vEventId,string vSearchString)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("ManuName");

                string cmdText = "spGetOccMenuSearch";

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlParameter[] param = new SqlParameter[2];
                param[0] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[0].Value = vEventId;
                param[1] = new SqlParameter("@SearchString", SqlDbType.NVarChar,50);
                param[1].Value = vSearchString;

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);
                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["Menu_Name"]);
                }
                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetOccMenuSearch :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// Drink counterpart of GetOccMenuSearch, with the same 50-character search limit.
        /// </summary>
        public DataTable GetOccDrinkSearch(int vEventId, string vSearchString)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("DrinkName");

                string cmdText = "spGetOccDrinkSearch";

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlParameter[] param = new SqlParameter[2];
                param[0] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[0].Value = vEventId;
                param[1] = new SqlParameter("@SearchString", SqlDbType.NVarChar, 50);
                param[1].Value = vSearchString;

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);
                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["DrinkName"]);
                }
                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetOccDrinkSearch :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// Reads the guests spCheckOccMenuAllocate returns for a menu at an occasion of an event,
        /// with a combined display name.
        /// </summary>
        public DataTable CheckOccMenuAllocate(int vOccId, int vMenuId,int vEventId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("UserId");
                ocDataTable.Columns.Add("UserName");
                ocDataTable.Columns.Add("MenuId");
                ocDataTable.Columns.Add("MenuName");
                string cmdText = "spCheckOccMenuAllocate";
                dbConn = this.ocSql.OpenDatabaseConnection();
                SqlParameter[] param = new SqlParameter[3];
                param[0] = new SqlParameter("@OccId", SqlDbType.BigInt);
                param[0].Value = vOccId;
                param[1] = new SqlParameter("@MenuId", SqlDbType.BigInt);
                param[1].Value = vMenuId;
                param[2] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[2].Value = vEventId;

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);
                while (ocRecord.Read())
                {
                    // UserName joins first and last name with one space, so A and B give "A B". A
                    // NULL name part turns into empty text, so a NULL last name leaves a trailing
                    // space.
                    ocDataTable.Rows.Add(ocRecord["Guest_Id"], ocRecord["FirstName"] + " " + ocRecord["LastName"], ocRecord["MenuId"], ocRecord["Menu_Type"] ); 
                }
                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_CheckOccMenuAllocate :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// Drink counterpart of CheckOccMenuAllocate, building UserName the same way.
        /// </summary>
        public DataTable CheckOccDrinkAllocate(int vOccId, int vDrinkId, int vEventId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("UserId");
                ocDataTable.Columns.Add("UserName");
                ocDataTable.Columns.Add("DrinkId");
                ocDataTable.Columns.Add("DrinkName");
                string cmdText = "spCheckOccDrinkAllocate";
                dbConn = this.ocSql.OpenDatabaseConnection();
                SqlParameter[] param = new SqlParameter[3];
                param[0] = new SqlParameter("@OccId", SqlDbType.BigInt);
                param[0].Value = vOccId;
                param[1] = new SqlParameter("@DrinkId", SqlDbType.BigInt);
                param[1].Value = vDrinkId;
                param[2] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[2].Value = vEventId;

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);
                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["Guest_Id"], ocRecord["FirstName"] + " " + ocRecord["LastName"], ocRecord["DrinkId"], ocRecord["Drink_Type"]);
                }
                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_CheckOccDrinkAllocate :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// Reads the occasions spCheckUserMenuAllocate returns for one user and menu within an
        /// event, with occasion id and name and menu id and type.
        /// </summary>
        public DataTable CheckUserMenuAllocate(int vOccId,int vUserId, int vMenuId,int vEventId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("OccId");
                ocDataTable.Columns.Add("OccName");
                ocDataTable.Columns.Add("MenuId");
                ocDataTable.Columns.Add("MenuName");
                string cmdText = "spCheckUserMenuAllocate";
                dbConn = this.ocSql.OpenDatabaseConnection();
                SqlParameter[] param = new SqlParameter[4];
                param[0] = new SqlParameter("@OccId", SqlDbType.BigInt);
                param[0].Value = vOccId;
                param[1] = new SqlParameter("@UserId", SqlDbType.BigInt);
                param[1].Value = vUserId;
                param[2] = new SqlParameter("@MenuId", SqlDbType.BigInt);
                param[2].Value = vMenuId;
                param[3] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[3].Value = vEventId;

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);
                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["Occ_Id"],ocRecord["Occ_Name"], ocRecord["MenuId"], ocRecord["Menu_Type"]);
                }
                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_CheckUserMenuAllocate :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// Drink counterpart of CheckUserMenuAllocate.
        /// </summary>
        public DataTable CheckUserDrinkAllocate(int vOccId, int vUserId, int vDrinkId, int vEventId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("OccId");
                ocDataTable.Columns.Add("OccName");
                ocDataTable.Columns.Add("DrinkId");
                ocDataTable.Columns.Add("DrinkName");
                string cmdText = "spCheckUserDrinkAllocate";
                dbConn = this.ocSql.OpenDatabaseConnection();
                SqlParameter[] param = new SqlParameter[4];
                param[0] = new SqlParameter("@OccId", SqlDbType.BigInt);
                param[0].Value = vOccId;
                param[1] = new SqlParameter("@UserId", SqlDbType.BigInt);
                param[1].Value = vUserId;
                param[2] = new SqlParameter("@DrinkId", SqlDbType.BigInt);
                param[2].Value = vDrinkId;
                param[3] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[3].Value = vEventId;

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);
                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["Occ_Id"], ocRecord["Occ_Name"], ocRecord["DrinkId"], ocRecord["Drink_Type"]);
                }
                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_CheckUserDrinkAllocate :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// Reads the country id, code and currency symbol spGetCurrCodeSymbol returns for an event.
        /// </summary>
        public DataTable GetCurrCodeSymbol(int vEventId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("CountryId");
                ocDataTable.Columns.Add("CurrencyCode");
                ocDataTable.Columns.Add("CurSymbol");
                string cmdText = "spGetCurrCodeSymbol";
                SqlParameter[] param = new SqlParameter[1];
                param[0] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[0].Value = vEventId;
                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);
                while (ocRecord.Read())
                {
                    // The CurrencyCode column is filled from the reader's Country_Code field, so
                    // that column holds whatever Country_Code contains.
                    ocDataTable.Rows.Add(ocRecord["Country_Id"], ocRecord["Country_Code"], ocRecord["Currency_Symbol"]);
                }
                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetCurrCodeSymbol :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// Reads the guests of an occasion of an event with a combined "first last" name. GuestId
        /// and OccId are typed int, so a value too large for an int makes the call return null.
        /// </summary>
        public DataTable GetOccAttendUser(int vOccId, int vEventId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("GuestId",typeof(int));
                ocDataTable.Columns.Add("GuestName");
                ocDataTable.Columns.Add("OccId", typeof(int));

                string cmdText = "spGetOccAttendUser";

                SqlParameter[] param = new SqlParameter[2];
                param[0] = new SqlParameter("@OccId", SqlDbType.BigInt);
                param[0].Value = vOccId;
                param[1] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[1].Value = vEventId;

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);

                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["Guest_Id"],ocRecord["FirstName"]+" "+ ocRecord["LastName"],ocRecord["Occ_Id"]);
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetOccAttendUser :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// Same columns and name joining as GetOccAttendUser, read from a separate procedure.
        /// </summary>
        public DataTable GetOccAttendUserForDrink(int vOccId, int vEventId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("GuestId",typeof(int));
                ocDataTable.Columns.Add("GuestName");
                ocDataTable.Columns.Add("OccId", typeof(int));

                // This procedure name has no sp prefix and must match the database object exactly.
                string cmdText = "GetOccAttendUserForDrink";

                SqlParameter[] param = new SqlParameter[2];
                param[0] = new SqlParameter("@OccId", SqlDbType.BigInt);
                param[0].Value = vOccId;
                param[1] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[1].Value = vEventId;

                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);

                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["Guest_Id"], ocRecord["FirstName"] + " " + ocRecord["LastName"], ocRecord["Occ_Id"]);
                }

                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetOccAttendUserForDrink :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        #endregion
    }
}
