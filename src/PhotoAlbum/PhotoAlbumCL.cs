/*
 * Reads album data for the home screen by running stored procedures through one ClsSQLHelper,
 * created in the constructor and reused by each call. The two DataTable methods open their own
 * connection, copy each reader row into a table with a fixed set of columns, and close the
 * connection in a finally block whether the read worked or not. The two counts instead give
 * ExecuteScalar the connection string and hold no connection themselves. The error fields are
 * shared by all calls on an instance, so ErrorFlag and ErrorLog describe only the latest call and
 * must be read before the next one.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Core;

namespace PhotoAlbum
{
    /// <summary>
    /// Photo album reads for the home screen. Every public method starts by calling ClearErrors.
    /// Failures are caught and recorded: DataTable methods return null and the counts return 0,
    /// so a 0 count is an error only when ErrorFlag is set.
    /// </summary>
    public class PhotoAlbumCL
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

        public PhotoAlbumCL()
        {
            ocSql = new ClsSQLHelper();
        }

        /// <summary>
        /// The albums of the event the user may see, each with its occasion and event names.
        /// </summary>
        public DataTable GetPhotoAlbumDetails(int vEventId, int vUserId)
        {
            // Stays null if OpenDatabaseConnection throws, and the finally block then passes that
            // null on to CloseDatabaseConncetion.
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                // Columns.Add with only a name makes string columns, so each value is stored as
                // text: an AlbumId of 7 comes back as "7" and callers must convert it.
                ocDataTable.Columns.Add("AlbumId");
                ocDataTable.Columns.Add("AlbumName");
                ocDataTable.Columns.Add("OccId");
                ocDataTable.Columns.Add("OccName");
                ocDataTable.Columns.Add("EventId");
                ocDataTable.Columns.Add("EventName");

                string cmdText = "spGetPhotoAlbumDetails";
                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlParameter[] param = new SqlParameter[2];
                // The int arguments widen into BigInt parameters, so any int value fits.
                param[0] = new SqlParameter("@EventId", SqlDbType.BigInt);
                param[0].Value = vEventId;
                param[1] = new SqlParameter("@UserId", SqlDbType.BigInt);
                param[1].Value = vUserId;

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);
                // A procedure that returns no rows gives an empty table with these six columns,
                // not null.
                while (ocRecord.Read())
                {
                    // Rows.Add takes values by position, so this order must match the Columns.Add
                    // order above.
                    ocDataTable.Rows.Add(ocRecord["AlbumId"], ocRecord["AlbumName"], ocRecord["OccId"], ocRecord["OccName"], ocRecord["EventId"], ocRecord["EventName"]);
                }
                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetPhotoAlbumDetails :" + e.Message;
                return null;
            }
            finally
            {
                // Runs after the return value has been built, on the success path and after the
                // catch alike.
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// The comments on the album, one row each; callers count the rows.
        /// </summary>
        public DataTable GetAlbumComment(int vAlbumId)
        {
            SqlConnection dbConn = null;
            try
            {
                ClearErrors();
                DataTable ocDataTable = new DataTable();
                // Only the id of each comment is kept, which is enough for callers that only count
                // the rows.
                ocDataTable.Columns.Add("CommentId");

                string cmdText = "spGetAlbumComment";
                dbConn = this.ocSql.OpenDatabaseConnection();

                SqlParameter[] param = new SqlParameter[1];
                param[0] = new SqlParameter("@AlbumId", SqlDbType.BigInt);
                param[0].Value = vAlbumId;

                SqlDataReader ocRecord = this.ocSql.ExecuteReader(dbConn, CommandType.StoredProcedure, cmdText, param);
                while (ocRecord.Read())
                {
                    ocDataTable.Rows.Add(ocRecord["CommentId"]);
                }
                ocRecord.Close();
                return ocDataTable;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetAlbumComment :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(dbConn);
            }
        }

        /// <summary>
        /// The number of likes on the album.
        /// </summary>
        public int GetAlbuLikeCount(int vAlbumId)
        {
            try
            {
                ClearErrors();
                string cmdText = "spGetAlbuLikeCount";

                SqlParameter[] param = new SqlParameter[1];
                param[0] = new SqlParameter("@AlbumId", SqlDbType.BigInt);
                param[0].Value = vAlbumId;

                // If the helper hands back null, Convert.ToInt32 gives 0 with no error set; a
                // DBNull result throws InvalidCastException and ends in the catch with ErrorFlag
                // set.
                Int32 cnt = Convert.ToInt32(this.ocSql.ExecuteScalar(ocSql.connString(), CommandType.StoredProcedure, cmdText, param));
                return cnt;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetAlbuLikeCount :" + e.Message;
                // The same 0 as an empty count, which is why ErrorFlag has to be checked to tell
                // the two apart.
                return 0;
            }
        }

        /// <summary>
        /// The number of photos in the album.
        /// </summary>
        public int GetAlbumPhotoCount(int vAlbumId)
        {
            try
            {
                ClearErrors();
                string cmdText = "spGetAlbumPhotoCount";

                SqlParameter[] param = new SqlParameter[1];
                param[0] = new SqlParameter("@AlbumId", SqlDbType.BigInt);
                param[0].Value = vAlbumId;

                // Works like the like count: a null result gives 0 silently, while DBNull or a
                // value that does not fit an int throws into the catch.
                Int32 cnt = Convert.ToInt32(this.ocSql.ExecuteScalar(ocSql.connString(), CommandType.StoredProcedure, cmdText, param));
                return cnt;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetAlbumPhotoCount :" + e.Message;
                return 0;
            }
        }
    }
}
