/*
 * Answers guest-side questions about an event. These include the user's role, which groups the
 * user may fill and with how many guests, who the user added and their companions, and the user's
 * contact details. For an occasion, it also gives who attends, who is seated and which chairs are
 * free. Role lookups run a scalar procedure on a connection that ClsSQLHelper opens and disposes
 * itself. Each table lookup opens a connection here, copies the reader's rows into a new DataTable
 * of text columns, closes the reader, and closes the connection in finally. ErrorFlag and ErrorLog
 * belong to the instance and describe only the latest call.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Core;

namespace Guest
{
    /// <summary>
    /// Guest and user lookups for the event screens. Every public method starts by calling
    /// ClearErrors. Failures are caught and recorded: DataTable methods return null and int
    /// methods return 0, so a 0 role is an error only when ErrorFlag is set.
    /// </summary>
    public class Guest
    {
        /// <summary>
        /// Used by every method. Each call builds its own connection, so an instance holds no open
        /// connection between calls.
        /// </summary>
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

        public Guest()
        {
            ocSql = new ClsSQLHelper();
        }

        /// <summary>
        /// The user's role id within the event (4 is a guest); 0 when the user has no role there.
        /// </summary>
        public int GetUserEventRole(int vUserId, int vEventId)
        {
            // No connection variable or finally is needed here, because ExecuteScalar opens its
            // own connection in a using block and disposes of it even when the procedure throws.
            try
            {
                ClearErrors();
                string cmdText = "spGetUserEventRole";

                SqlParameter[] param = new SqlParameter[2];
                // Both ids are bound as BigInt, which holds any int value.
                param[0] = new SqlParameter("@UserId", SqlDbType.BigInt);
                param[0].Value = vUserId;
                param[1] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[1].Value = vEventId;

                // No row gives a null scalar, which Convert.ToInt32 turns into 0.
                Int32 iRoleId = Convert.ToInt32(this.ocSql.ExecuteScalar(ocSql.connString(), CommandType.StoredProcedure, cmdText, param));
                // A NULL role value is not a null scalar: Convert.ToInt32 throws on DBNull.Value,
                // so that case goes to catch and returns 0 with ErrorFlag set. A value beyond
                // Int32 range also throws and ends the same way; for example, 3000000000 from a
                // bigint column.
                return iRoleId;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetUserEventRole :" + e.Message;
                return 0;
            }
        }

        /// <summary>
        /// The user's own role id, not tied to an event; 0 when the user is unknown.
        /// </summary>
        public int GetUserRole(int vUserId)
        {
            try
            {
                ClearErrors();
                string cmdText = "spGetUserRole";

                SqlParameter[] param = new SqlParameter[1];
                param[0] = new SqlParameter("@UserId", SqlDbType.BigInt);
                param[0].Value = vUserId;

                // Same conversion as in GetUserEventRole: no row gives 0, while a NULL value or
                // one beyond Int32 range throws and is caught below.
                Int32 iRoleId = Convert.ToInt32(this.ocSql.ExecuteScalar(ocSql.connString(), CommandType.StoredProcedure, cmdText, param));
                return iRoleId;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetUserRole :" + e.Message;
                return 0;
            }
        }

        /// <summary>
        /// The guest groups of the event the user may add guests to, each with its quota.
        /// </summary>
        public DataTable GetUserGroupAccess(int vUserId, int vEventId)
        {
            // Declared outside try so that finally can close it. It stays null if opening fails.
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("GroupId");
                ocDataTable.Columns.Add("GroupName");
                // AllowedCount is stored as text like every column here. For example, a quota of
                // 10 comes back as "10" and must be parsed before any arithmetic.
                ocDataTable.Columns.Add("AllowedCount");

                string cmdText = "spGetUserGroupAccess";
                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlParameter[] param = new SqlParameter[2];
                param[0] = new SqlParameter("@UserId", SqlDbType.BigInt);
                param[0].Value = vUserId;
                param[1] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[1].Value = vEventId;

                // The reader runs on dbConn, which stays open until finally, after every row has
                // been copied.
                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);
                while (ocRecord.Read())
                {
                    // Group rows keep the procedure's order, and nothing here sorts them or
                    // removes duplicates.
                    ocDataTable.Rows.Add(ocRecord["GroupId"], ocRecord["GroupName"], ocRecord["AllowedCount"]);
                }
                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetUserGroupAccess :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// The guests the user added to the group, companions left out, each with its companion
        /// count.
        /// </summary>
        public DataTable GetUserWithCompCountAddByUserGroupIdNoComp(int vUserId, int vEventId, int vGroupId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("UserId");
                ocDataTable.Columns.Add("CompCount");

                string cmdText = "spGetUserWithCompCountAddByUserGroupIdNoComp";
                dbConn = this.ocSql.OpenDatabaseConnection();

                // Three BigInt parameters: the user who added the guests, the event, and the group
                // whose guests are listed.
                SqlParameter[] param = new SqlParameter[3];
                param[0] = new SqlParameter("@UserId", SqlDbType.BigInt);
                param[0].Value = vUserId;
                param[1] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[1].Value = vEventId;
                param[2] = new SqlParameter("@GroupId", SqlDbType.BigInt);
                param[2].Value = vGroupId;

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);
                while (ocRecord.Read())
                {
                    // CompCount is copied as text. Summing it over rows needs a conversion first;
                    // for example, "2" and "1" give 3 only after parsing.
                    ocDataTable.Rows.Add(ocRecord["UserId"], ocRecord["CompCount"]);
                }
                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetUserWithCompCountAddByUserGroupIdNoComp :" + e.Message;
                // The message carries the full method name, so log lines from this lookup and the
                // other group lookup stay distinct.
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// The companions added under the guest within the event, one row each.
        /// </summary>
        public DataTable GetGuestCompanions(int vGuestId, int vEventId)
        {
            SqlConnection dbConn = null;
            try
            {
                // Cleared before anything else, so a failure left from an earlier call on this
                // instance is not reported for this one.
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("UserId");

                string cmdText = "spGetGuestCompanions";
                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlParameter[] param = new SqlParameter[2];
                // The guest is passed as @GuestId, and the UserId column of the result holds the
                // companions, not the guest.
                param[0] = new SqlParameter("@GuestId", SqlDbType.BigInt);
                param[0].Value = vGuestId;
                param[1] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[1].Value = vEventId;

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);
                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["UserId"]);
                }
                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetGuestCompanions :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// One row for the user: id, name, phone and the dialing code of the user's country. An
        /// unknown id gives an empty table.
        /// </summary>
        public DataTable GetUserDetailsById(int vUserId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("UserId");
                ocDataTable.Columns.Add("UserName");
                ocDataTable.Columns.Add("UserPhone");
                ocDataTable.Columns.Add("DialingCode");

                string cmdText = "spGetUserDetailsById";
                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlParameter[] param = new SqlParameter[1];
                param[0] = new SqlParameter("@UserId", SqlDbType.BigInt);
                param[0].Value = vUserId;

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);
                // The loop copies every row the procedure returns, so a caller reading row 0
                // relies on the procedure returning at most one row per id.
                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["UserId"], ocRecord["UserName"], ocRecord["UserPhone"], ocRecord["DialingCode"]);
                }
                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetUserDetailsById :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// The guests attending the occasion, one row each; callers count the rows.
        /// </summary>
        public DataTable GetAllGuest(int vOccId, int vEventId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                // Rows.Count of this table is the number of attendees; for example, 3 rows means 3
                // guests. An empty table means none, and null means failure.
                ocDataTable.Columns.Add("UserId");

                string cmdText = "spGetAllGuest";
                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlParameter[] param = new SqlParameter[2];
                // The occasion and event ids are bound as BigInt, like the ids in the other
                // lookups.
                param[0] = new SqlParameter("@OccId", SqlDbType.BigInt);
                param[0].Value = vOccId;
                param[1] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[1].Value = vEventId;

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);
                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["UserId"]);
                }
                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetAllGuest :" + e.Message;
                return null;
            }
            finally
            {
                // Runs after the return in try or in catch, so the connection is closed whether
                // the rows were copied or the query failed.
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// The guests seated on a chair of the occasion's tables, one row per seated guest.
        /// </summary>
        public DataTable GetChairAllocatUser(int vOccId, int vEventId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("UserId");

                string cmdText = "spGetChairAllocatUser";
                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlParameter[] param = new SqlParameter[2];
                param[0] = new SqlParameter("@OccId", SqlDbType.BigInt);
                param[0].Value = vOccId;
                param[1] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[1].Value = vEventId;

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);
                while (ocRecord.Read())
                {
                    // One row is added per seated guest, so Rows.Count gives the number of seated
                    // guests.
                    ocDataTable.Rows.Add(ocRecord["UserId"]);
                }
                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetChairAllocatUser :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// The valid chairs of the occasion's tables that have no guest, one row per chair.
        /// </summary>
        public DataTable GetEmptyChairList(int vOccId, int vEventId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("ChairId");

                string cmdText = "spGetEmptyChairList";
                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlParameter[] param = new SqlParameter[2];
                param[0] = new SqlParameter("@OccId", SqlDbType.BigInt);
                param[0].Value = vOccId;
                param[1] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[1].Value = vEventId;

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);
                while (ocRecord.Read())
                {
                    // Rows.Count gives the number of free chairs. An occasion with every chair
                    // taken returns an empty table, not null.
                    ocDataTable.Rows.Add(ocRecord["ChairId"]);
                }
                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetEmptyChairList :" + e.Message;
                // Null here, unlike an empty table, means the free-chair count is unknown, so
                // check ErrorFlag before treating it as zero.
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }
    }
}
