/*
 * Venue records are read and written through stored procedures, with a ClsSQLHelper instance doing
 * the database calls. Each public method first clears the shared error state, then builds a
 * SqlParameter array for its procedure. Read methods open a connection, copy each reader row into
 * a DataTable with fixed column names, and close the connection in a finally block. Write methods
 * pass ocSql.connString() instead of an opened connection. Failures are caught, written to
 * ErrorFlag and ErrorLog with a method-specific prefix, and signalled by returning null, false or
 * 0. The next call clears that state, so callers must read it before calling again.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Core;

namespace Event
{
    public class VenueDBHelper
    {
        /// <summary>
        /// Created once in the constructor and shared by every method of this instance.
        /// </summary>
        ClsSQLHelper ocSql;
        /// <summary>
        /// Holds only the outcome of the most recent call, because every public method calls
        /// ClearErrors before doing any work.
        /// </summary>
        Boolean cErrorFlag;
        /// <summary>
        /// Holds one message at a time: "DB_" plus the method name, a colon, and the exception
        /// message. An earlier message is replaced, not appended to.
        /// </summary>
        string cErrorLog;

        /// <summary>
        /// Called at the start of every database method, so an error from a previous call is lost
        /// once another method runs.
        /// </summary>
        public void ClearErrors()
        {
            cErrorFlag = false;
            cErrorLog = string.Empty;
        }


        /// <summary>
        /// Has a public setter, so callers can also set or reset the flag without going through
        /// ClearErrors.
        /// </summary>
        public bool ErrorFlag
        {
            get
            {
                return cErrorFlag;
            }
            set
            {
                cErrorFlag = value;
            }

        }

        public string ErrorLog
        {
            get
            {
                return cErrorLog;
            }
            set
            {
                cErrorLog = value;
            }
        }


        public VenueDBHelper()
        {
            ocSql = new ClsSQLHelper();
        }

        //******************************************************** Venue Start
        public DataTable GetVenueMaster()
        {
            // Declared outside the try so the finally block can close it. It is still null if
            // OpenDatabaseConnection throws.
            SqlConnection objSQLConn = null;
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                // Only this table types VenueId as int. The other methods add columns without a
                // type, which makes them string columns, so their Id values are stored as text.
                dt.Columns.Add("VenueId", typeof(int));
                dt.Columns.Add("VenueName");
                dt.Columns.Add("VenuePhoto");
                String sProcName = "spGetVenueMaster";
                objSQLConn = this.ocSql.OpenDatabaseConnection();
                // Passing a null parameter array runs the procedure with no arguments.
                SqlDataReader reader = this.ocSql.ExecuteReader(objSQLConn, CommandType.StoredProcedure, sProcName, ((SqlParameter[])(null)));
                
                while (reader.Read())
                {
                    // Maps the database column names Id, Venue_Name and Venue_Photo onto this
                    // table's names. Other columns the procedure returns are ignored.
                    dt.Rows.Add(reader["Id"], reader["Venue_Name"], reader["Venue_Photo"]);                               
                }
                reader.Close();
                return dt;
            }
            catch (Exception e)
            {
                this.cErrorFlag = true;
                this.cErrorLog = "DB_GetVenueMaster :" + e.Message;
                // Null means failure. A successful call that finds no venues returns an empty
                // table instead.
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(objSQLConn);
            }
        }

        public bool StoreVenueMaster(string VenueName, string VenueAddress, string vCity, string vContactNo, string vVenuePhoto, int vCreatedBy)
        {
            try
            {
                ClearErrors();

                string sProcName = "spStoreVenueMaster";

                // Seven slots, one per procedure argument. CreatedOn is filled here rather than by
                // the caller.
                SqlParameter[] osqlParam = new SqlParameter[7];
                osqlParam[0] = new SqlParameter("@VenueName", SqlDbType.NVarChar, 100);
                osqlParam[0].Value = VenueName;

                // No size is given, so the size is taken from the value's length when the command
                // is sent.
                osqlParam[1] = new SqlParameter("@VenueAddress", SqlDbType.NVarChar);
                osqlParam[1].Value = VenueAddress;

                osqlParam[2] = new SqlParameter("@City", SqlDbType.NVarChar, 50);
                osqlParam[2].Value = vCity;

                osqlParam[3] = new SqlParameter("@ContactNo", SqlDbType.NVarChar, 50);
                osqlParam[3].Value = vContactNo;

                osqlParam[4] = new SqlParameter("@VenuePhoto", SqlDbType.NVarChar, 50);
                osqlParam[4].Value = vVenuePhoto;

                // The int argument is widened to BigInt for the procedure.
                osqlParam[5] = new SqlParameter("@CreatedBy", SqlDbType.BigInt);
                osqlParam[5].Value = vCreatedBy;

                osqlParam[6] = new SqlParameter("@CreatedOn", SqlDbType.DateTime);
                // The local clock is formatted to whole seconds before being sent. For example,
                // 14:03:27.845 is stored as 14:03:27.
                osqlParam[6].Value = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                // The connection string is passed instead of an opened connection, so this method
                // has no finally block to close anything.
                this.ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, sProcName, osqlParam);

                // True only means no exception was thrown. It does not confirm that a row was
                // inserted.
                return true;
            }
            catch (Exception e)
            {
                this.cErrorFlag = true;
                this.cErrorLog = "DB_StoreVenueMaster :" + e.Message;
                return false;
            }

        }

        /// <summary>
        /// Returns every row the procedure yields for the id, usually one. The result is an empty
        /// table if the id is unknown and null on error.
        /// </summary>
        public DataTable GetVenueDetailsById(int vVenueId)
        {
            SqlConnection objSQLConn = null;
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt.Columns.Add("VenueId");
                dt.Columns.Add("VenueName");
                dt.Columns.Add("VenueAddress");
                dt.Columns.Add("City");
                dt.Columns.Add("ContactNo");
                dt.Columns.Add("VenuePhoto");

                String sProcName = "spGetVenueDetailsById";

                SqlParameter[] osqlParam = new SqlParameter[1];
                // The int id is sent as BigInt, matching the type used for @VenueId in the update
                // method.
                osqlParam[0] = new SqlParameter("@VenueId", SqlDbType.BigInt);
                osqlParam[0].Value = vVenueId;

                objSQLConn = this.ocSql.OpenDatabaseConnection();
                SqlDataReader reader = this.ocSql.ExecuteReader(objSQLConn, CommandType.StoredProcedure, sProcName, osqlParam);

                while (reader.Read())
                {
                    // Six values in the same order as the columns added above. A DBNull from the
                    // reader stays DBNull in the table.
                    dt.Rows.Add(reader["Id"], reader["Venue_Name"], reader["Venue_Address"],reader["City"],reader["Contact_No"], reader["Venue_Photo"]);
                }
                reader.Close();
                return dt;
            }
            catch (Exception e)
            {
                this.cErrorFlag = true;
                this.cErrorLog = "DB_GetVenueDetailsById :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(objSQLConn);
            }
        }

        /// <summary>
        /// The text is passed unchanged and no wildcards are added here, so how the name is matched
        /// is decided by spVenueNameLike.
        /// </summary>
        public DataTable VenueNameLike(string vVenueName)
        {
            SqlConnection objSQLConn = null;
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt.Columns.Add("VenueId");
                dt.Columns.Add("VenueName");
                dt.Columns.Add("VenueAddress");
                dt.Columns.Add("City");
                dt.Columns.Add("ContactNo");
                dt.Columns.Add("VenuePhoto");
                String sProcName = "spVenueNameLike";

                SqlParameter[] osqlParam = new SqlParameter[1];
                osqlParam[0] = new SqlParameter("@VenueName", SqlDbType.NVarChar, 100);
                osqlParam[0].Value = vVenueName;

                objSQLConn = this.ocSql.OpenDatabaseConnection();
                SqlDataReader reader = this.ocSql.ExecuteReader(objSQLConn, CommandType.StoredProcedure, sProcName, osqlParam);

                while (reader.Read())
                {
                    // Same column mapping as GetVenueDetailsById, so callers can handle both
                    // results the same way.
                    dt.Rows.Add(reader["Id"], reader["Venue_Name"], reader["Venue_Address"], reader["City"], reader["Contact_No"], reader["Venue_Photo"]);
                }
                reader.Close();
                return dt;
            }
            catch (Exception e)
            {
                this.cErrorFlag = true;
                this.cErrorLog = "DB_VenueNameLike :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(objSQLConn);
            }
        }

        public DataTable VenueAddressLike(string vVenueAdd)
        {
            SqlConnection objSQLConn = null;
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt.Columns.Add("VenueId");
                dt.Columns.Add("VenueName");
                dt.Columns.Add("VenueAddress");
                dt.Columns.Add("City");
                dt.Columns.Add("ContactNo");
                dt.Columns.Add("VenuePhoto");
                String sProcName = "spVenueAddressLike";

                SqlParameter[] osqlParam = new SqlParameter[1];
                osqlParam[0] = new SqlParameter("@VenueAdd", SqlDbType.NVarChar, 100);
                osqlParam[0].Value = vVenueAdd;

                objSQLConn = this.ocSql.OpenDatabaseConnection();
                SqlDataReader reader = this.ocSql.ExecuteReader(objSQLConn, CommandType.StoredProcedure, sProcName, osqlParam);

                while (reader.Read())
                {
                    dt.Rows.Add(reader["Id"], reader["Venue_Name"], reader["Venue_Address"], reader["City"], reader["Contact_No"], reader["Venue_Photo"]);
                }
                reader.Close();
                return dt;
            }
            catch (Exception e)
            {
                this.cErrorFlag = true;
                this.cErrorLog = "DB_VenueAddressLike :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(objSQLConn);
            }
        }

        /// <summary>
        /// Sends the same fields as StoreVenueMaster except CreatedOn, and returns the single value
        /// the procedure selects, converted to int.
        /// </summary>
        public int GetVenueId(string VenueName, string VenueAddress, string vCity, string vContactNo, string vVenuePhoto, int vCreatedBy)
        {
            try
            {
                ClearErrors();

                string sProcName = "spGetVenueId";

                SqlParameter[] osqlParam = new SqlParameter[6];
                osqlParam[0] = new SqlParameter("@VenueName", SqlDbType.NVarChar, 100);
                osqlParam[0].Value = VenueName;

                osqlParam[1] = new SqlParameter("@VenueAddress", SqlDbType.NVarChar);
                osqlParam[1].Value = VenueAddress;

                osqlParam[2] = new SqlParameter("@City", SqlDbType.NVarChar, 50);
                osqlParam[2].Value = vCity;

                osqlParam[3] = new SqlParameter("@ContactNo", SqlDbType.NVarChar, 50);
                osqlParam[3].Value = vContactNo;

                osqlParam[4] = new SqlParameter("@VenuePhoto", SqlDbType.NVarChar, 50);
                osqlParam[4].Value = vVenuePhoto;

                osqlParam[5] = new SqlParameter("@CreatedBy", SqlDbType.BigInt);
                osqlParam[5].Value = vCreatedBy;

                // If the procedure returns no row, ExecuteScalar yields null and Convert.ToInt32
                // gives 0. A DBNull or a BigInt value above 2147483647 throws, which leads to the
                // catch below.
                int LastInsert = Convert.ToInt32(this.ocSql.ExecuteScalar(ocSql.connString(), CommandType.StoredProcedure, sProcName, osqlParam));

                return LastInsert;
            }
            catch (Exception e)
            {
                this.cErrorFlag = true;
                this.cErrorLog = "DB_GetVenueId :" + e.Message;
                // 0 is also what a missing row produces in the success path, so only ErrorFlag
                // tells failure apart from "not found".
                return 0;
            }
        }

        /// <summary>
        /// Sends only the id, name and address. City, contact number and photo are not passed to
        /// the procedure.
        /// </summary>
        public bool UpdateVanueMaster(int vVenueId,string vVenueName, string vVenueAdd)
        {
            try
            {
                ClearErrors();

                string sProcName = "spUpdateVanueMaster";

                SqlParameter[] osqlParam = new SqlParameter[3];
                osqlParam[0] = new SqlParameter("@VenueId", SqlDbType.BigInt);
                osqlParam[0].Value = vVenueId;

                osqlParam[1] = new SqlParameter("@VenueName", SqlDbType.NVarChar, 100);
                osqlParam[1].Value = vVenueName;

                // No size is set, matching the unsized @VenueAddress used by the insert and lookup
                // methods.
                osqlParam[2] = new SqlParameter("@VenueAdd", SqlDbType.NVarChar);
                osqlParam[2].Value = vVenueAdd;

                // As in StoreVenueMaster, the result is true whenever no exception occurs, even if
                // no row has that id.
                this.ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, sProcName, osqlParam);

                return true;
            }
            catch (Exception e)
            {
                this.cErrorFlag = true;
                this.cErrorLog = "DB_UpdateVanueMaster :" + e.Message;
                return false;
            }

        }

        /// <summary>
        /// Returns id, name and address for rows matching the name. An empty table means the
        /// procedure found none, and null means the call failed.
        /// </summary>
        public DataTable CheckVenueExits(string vVenueName)
        {
            SqlConnection objSQLConn = null;
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt.Columns.Add("VenueId");
                dt.Columns.Add("VenueName");
                dt.Columns.Add("VenueAddress");
                String sProcName = "spCheckVenueExits";

                SqlParameter[] osqlParam = new SqlParameter[1];
                osqlParam[0] = new SqlParameter("@VenueName", SqlDbType.NVarChar, 100);
                osqlParam[0].Value = vVenueName;

                objSQLConn = this.ocSql.OpenDatabaseConnection();
                SqlDataReader reader = this.ocSql.ExecuteReader(objSQLConn, CommandType.StoredProcedure, sProcName, osqlParam);

                while (reader.Read())
                {
                    // Only three columns are read here, so the procedure's other columns are not
                    // needed for this check.
                    dt.Rows.Add(reader["Id"], reader["Venue_Name"], reader["Venue_Address"]);
                }
                reader.Close();
                return dt;
            }
            catch (Exception e)
            {
                this.cErrorFlag = true;
                this.cErrorLog = "DB_CheckVenueExits :" + e.Message;
                return null;
            }
            finally
            {
                this.ocSql.CloseDatabaseConncetion(objSQLConn);
            }
        }

        /// <summary>
        /// Both name and address are sent, so the procedure can match on the pair rather than on
        /// the name alone as CheckVenueExits does.
        /// </summary>
        public DataTable CheckVenueNameAdd(string vVenueName, string vVenueAddress)
        {
            SqlConnection objSQLConn = null;
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt.Columns.Add("VenueId");
                dt.Columns.Add("VenueName");
                dt.Columns.Add("VenueAddress");
                String sProcName = "spCheckVenueNameAdd";

                SqlParameter[] osqlParam = new SqlParameter[2];
                osqlParam[0] = new SqlParameter("@VenueName", SqlDbType.NVarChar, 100);
                osqlParam[0].Value = vVenueName;

                osqlParam[1] = new SqlParameter("@VenueAddress", SqlDbType.NVarChar);
                osqlParam[1].Value = vVenueAddress;

                objSQLConn = this.ocSql.OpenDatabaseConnection();
                SqlDataReader reader = this.ocSql.ExecuteReader(objSQLConn, CommandType.StoredProcedure, sProcName, osqlParam);

                while (reader.Read())
                {
                    // Same three-column mapping as CheckVenueExits, so an empty table again means
                    // no matching venue was returned.
                    dt.Rows.Add(reader["Id"], reader["Venue_Name"], reader["Venue_Address"]);
                }
                reader.Close();
                return dt;
            }
            catch (Exception e)
            {
                this.cErrorFlag = true;
                this.cErrorLog = "DB_CheckVenueNameAdd :" + e.Message;
                return null;
            }
            finally
            {
                // Runs on both the success and the error path, so the connection opened above is
                // handed back to the helper either way.
                this.ocSql.CloseDatabaseConncetion(objSQLConn);
            }
        }

        //******************************************************** Venue End
    }
}
