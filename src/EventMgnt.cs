/*
 * Wraps a data helper behind a facade that turns failures into return values plus an error state,
 * so no exception reaches the caller. Most public methods first reset the error state, then
 * forward their arguments unchanged to the one helper built in the constructor. Each then tests
 * the helper's result against a failure marker fixed by the return type: false for writes, null
 * for tables, 0 for ids and counts, an empty string for text, and a sentinel for the one date. On
 * failure it throws an exception carrying the helper's own log text and catches it at once. The
 * catch sets ErrorFlag, writes the method name and that text to ErrorLog, and returns the same
 * marker. Callers should check the return value, then read ErrorFlag and ErrorLog before the next
 * call on the same instance overwrites them.
 */
using System;
using System.Data;
using ErrorHandler;
namespace Event
{
    /// <summary>
    /// Holds one helper and one error state per instance. Every method body sits inside a catch-all
    /// that returns a value, so the error fields are the only place where failure details appear.
    /// Calls made on one instance from several threads would share and overwrite those fields,
    /// because they are plain fields with no locking.
    /// </summary>
    public class EventMgnt
    {
        /// <summary>
        /// True after a call has failed. ClearErrors sets it back to false, and successful calls
        /// that skip ClearErrors leave it unchanged.
        /// </summary>
        private Boolean cErrorFlag;
        /// <summary>
        /// Holds the last failure text: the method name, a space and a colon, then the message. For
        /// example, a helper log of "timeout" in StoreEventMaster becomes "StoreEventMaster
        /// :timeout". It is null until ClearErrors first runs and empty after each reset.
        /// </summary>
        private String cErrorLog;
        /// <summary>
        /// The single helper every method forwards to. Its ErrorFlag and ErrorLog are read right
        /// after a call, both to build messages and to tell a real failure from a legitimate 0 or
        /// empty result.
        /// </summary>
        private EventMgntDBHelper ocEMDB = null;

        /// <summary>
        /// Resets the facade's own error state, not the helper's. Most methods call it first so
        /// that a failure left by an earlier call is not mistaken for a new one.
        /// </summary>
        public void ClearErrors()
        {
            cErrorFlag = false;
            cErrorLog = String.Empty;
        }
        /// <summary>
        /// The setter lets a caller clear or force the flag. The next method that calls ClearErrors
        /// resets whatever value was set here.
        /// </summary>
        public Boolean ErrorFlag
        {
            get { return cErrorFlag; }
            set { cErrorFlag = value; }
        }
        /// <summary>
        /// Reads as empty after a reset. After a failure it starts with that method's name followed
        /// by " :", for example "GetTableType :" followed by the helper's message.
        /// </summary>
        public String ErrorLog
        {
            get { return cErrorLog; }
            set { cErrorLog = value; }
        }

        /// <summary>
        /// Creates the helper once and never replaces it, so every call on this instance goes
        /// through the same helper, including the helper's own ErrorFlag and ErrorLog.
        /// </summary>
        public EventMgnt()
        {
            ocEMDB = new EventMgntDBHelper();
        }

        /// <summary>
        /// Saves an event record. The event date goes through .Date, which drops its time of day,
        /// while vEventTime and vCreatedOn pass as given. A date at 18:30 on some day therefore
        /// reaches the helper as 00:00 of that day. Returns true on success, or false with the
        /// error state set.
        /// </summary>
        public bool StoreEventMaster(int vVenueId, DateTime vEventDate, DateTime vEventTime, string vEventName, string vDiscription, int vCreatedBy, DateTime vCreatedOn, int vEventId,int vReorderCount)
        {
            try
            {
                ClearErrors();
                bool lSucess = ocEMDB.StoreEventMaster(vVenueId, vEventDate.Date, vEventTime, vEventName, vDiscription, vCreatedBy, vCreatedOn,vEventId, vReorderCount);
                if (!lSucess)
                {
                    // The helper's ErrorLog becomes the exception message, which the catch below
                    // prefixes with this method's name. If that log is null, Exception falls back
                    // to the framework's default message text.
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return true;
            }
            catch (Exception ex)
            {
                // This catch receives both the exception thrown above and anything raised inside
                // the helper call itself. Failure is therefore reported only through the fields
                // and the false return, and nothing is rethrown.
                cErrorFlag = true;
                cErrorLog = "StoreEventMaster :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Looks up an event record id from the same details StoreEventMaster takes, without the
        /// reorder count. It applies the same .Date cut, so a store followed by this lookup sends
        /// the helper the same date value both times.
        /// </summary>
        public int GetEventMasterId(int vVenueId, DateTime vEventDate, DateTime vEventTime, string vEventName, string vDiscription, int vCreatedBy, DateTime vCreatedOn, int vEventId)
        {
            try
            {
                ClearErrors();
                int lEventMasterId = ocEMDB.GetEventMasterId(vVenueId, vEventDate.Date, vEventTime, vEventName, vDiscription, vCreatedBy, vCreatedOn, vEventId);
                // A 0 id alone is not an error. It becomes one only when the helper's ErrorFlag is
                // also set. Otherwise 0 is returned with ErrorFlag false, so callers must read
                // ErrorFlag to tell "nothing found" from "lookup failed".
                if (lEventMasterId == 0)
                {
                    if (ocEMDB.ErrorFlag==true)
                    {
                        throw new Exception(ocEMDB.ErrorLog);
                    }
                }
                return lEventMasterId;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetEventMasterId :" + ex.Message;
                // Failure also returns 0, the same value as the unflagged case above, which is why
                // ErrorFlag is the deciding signal.
                return 0;
            }
        }

        /// <summary>
        /// Returns the event's rows exactly as the helper builds them. Only a null table counts as
        /// failure, so a table with zero rows is returned as a success with ErrorFlag false.
        /// </summary>
        public DataTable GetEventMaster(int vEventId)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetEventMaster(vEventId);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetEventMaster :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Fetches rows for a vOccId and vEventId pair, passed to the helper in that order. Both
        /// are int, so swapping them would still compile but would query the wrong pair.
        /// </summary>
        public DataTable GetEventDetailsById(int vOccId, int vEventId)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetEventDetailsById(vOccId, vEventId);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetEventDetailsById :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Takes no arguments and hands back the helper's table unchanged. On failure it returns
        /// null, so callers must check for null before reading Rows.
        /// </summary>
        public DataTable GetEventListForSignUp()
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetEventListForSignUp();
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetEventListForSignUp :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Returns the helper's list of table types. A null result is converted into a logged
        /// failure, and the method also returns null.
        /// </summary>
        public DataTable GetTableType()
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetTableType();
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetTableType :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Forwards the layout values for one vOccId and event without checking them. A zero or
        /// negative vNoOfTable or vChairsPerTable reaches the helper exactly as given, and only the
        /// helper's bool decides success.
        /// </summary>
        public bool StoreEventTable(int vOccId, int vTableType, int vNoOfTable, int vChairsPerTable, int vCreatedBy, DateTime vCreatedOn, int vEventId)
        {
            try
            {
                ClearErrors();
                Boolean lStatus = ocEMDB.StoreEventTable(vOccId, vTableType, vNoOfTable, vChairsPerTable, vCreatedBy, vCreatedOn, vEventId);
                if (!lStatus)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "StoreEventTable :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Passes the status code straight through. This layer gives vStatus no meaning and accepts
        /// any int, so validating status values falls to the caller or the helper.
        /// </summary>
        public bool UpdateEventStatus(int vEventId, int vStatus)
        {
            try
            {
                ClearErrors();
                bool lSucess = ocEMDB.UpdateEventStatus(vEventId, vStatus);
                if (!lSucess)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "UpdateEventStatus :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Follows the same shape as UpdateEventStatus but calls the helper's table-status update.
        /// True means the helper reported success, and false means ErrorLog holds its message under
        /// this method's name.
        /// </summary>
        public bool UpdateEventTableStatus(int vEventId, int vStatus)
        {
            try
            {
                ClearErrors();
                bool lSucess = ocEMDB.UpdateEventTableStatus(vEventId, vStatus);
                if (!lSucess)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "UpdateEventTableStatus :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Unlike StoreEventMaster, this passes vEventDate with its time part intact. A caller who
        /// wants the same value StoreEventMaster would send should pass vEventDate.Date.
        /// </summary>
        public bool UpdateEventMaster(int vOccId, int vVenueId, DateTime vEventDate, DateTime vEventTime, string vEventName, string vDiscription, int vUpdatedBy, DateTime vUpdatedOn, int vEventId)
        {
            try
            {
                ClearErrors();
                bool lSucess = ocEMDB.UpdateEventMaster(vOccId, vVenueId, vEventDate, vEventTime, vEventName, vDiscription, vUpdatedBy, vUpdatedOn, vEventId);
                if (!lSucess)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "UpdateEventMaster :" + ex.Message;
                return false;
            }
        }

        public bool UpdateEventTable(int vOccId, int vTableType, int vNoOfTable, int vChairsPerTable, int vUpdatedBy, DateTime vUpdatedOn, int vEventId)
        {
            try
            {
                ClearErrors();
                bool lSucess = ocEMDB.UpdateEventTable(vOccId, vTableType, vNoOfTable, vChairsPerTable, vUpdatedBy, vUpdatedOn, vEventId);
                if (!lSucess)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "UpdateEventTable :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Takes the same fields as UpdateEventMaster, vOccId included, and likewise forwards
        /// vEventDate untouched. It returns true only when the helper's bool is true.
        /// </summary>
        public bool StoreEventMasterlog(int vOccId, int vVenueId, DateTime vEventDate, DateTime vEventTime, string vEventName, string vDiscription, int vCreatedBy, DateTime vCreatedOn, int vEventId)
        {
            try
            {
                ClearErrors();
                bool lSucess = ocEMDB.StoreEventMasterlog(vOccId, vVenueId, vEventDate, vEventTime, vEventName, vDiscription, vCreatedBy, vCreatedOn, vEventId);
                if (!lSucess)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "StoreEventMasterlog :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Mirrors StoreEventTable's seven arguments in the same order and sends them to the
        /// helper's log write. All are forwarded positionally, and five of them are int, so
        /// reordering at the call site compiles silently.
        /// </summary>
        public bool StoreEventTablelog(int vOccId, int vTableType, int vNoOfTable, int vChairsPerTable, int vCreatedBy, DateTime vCreatedOn, int vEventId)
        {
            try
            {
                ClearErrors();
                bool lSucess = ocEMDB.StoreEventTablelog(vOccId, vTableType, vNoOfTable, vChairsPerTable, vCreatedBy, vCreatedOn, vEventId);
                if (!lSucess)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "StoreEventTablelog :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// A read with no arguments that returns the helper's relation list, or null with the error
        /// state set.
        /// </summary>
        public DataTable GetRelationMaster()
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetRelationMaster();
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetRelationMaster :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Looks up an id from the same seven values StoreEventTable takes. A 0 counts as an error
        /// only when the helper's ErrorFlag is set, so a plain 0 comes back with ErrorFlag false.
        /// </summary>
        public int GetEventTableId(int vOccId, int vTableType, int vNoOfTable, int vChairsPerTable, int vCreatedBy, DateTime vCreatedOn, int vEventId)
        {
            try
            {
                ClearErrors();
                int lEventTableId = ocEMDB.GetEventTableId(vOccId, vTableType, vNoOfTable, vChairsPerTable, vCreatedBy, vCreatedOn, vEventId);
                if (lEventTableId == 0)
                {
                    if (ocEMDB.ErrorFlag==true)
                    {
                        throw new Exception(ocEMDB.ErrorLog);
                    }
                }
                return lEventTableId;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetEventTableId :" + ex.Message;
                return 0;
            }
        }

        /// <summary>
        /// Saves one named table under vEventTableId, which is passed as given. If a caller feeds
        /// in a 0 from GetEventTableId without checking ErrorFlag, that 0 reaches the helper
        /// unchanged.
        /// </summary>
        public bool StoreTableMaster(int vEventTableId, string vTableName, int vEventId, int vTableChairs, int vCreatedBy, DateTime vCreatedOn, int vTableTypeId)
        {
            try
            {
                ClearErrors();
                bool lSucess = ocEMDB.StoreTableMaster(vEventTableId, vTableName, vEventId, vTableChairs, vCreatedBy, vCreatedOn, vTableTypeId);
                if (!lSucess)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "StoreTableMaster :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Reads back an id for the values StoreTableMaster takes, in the same order. A 0 without a
        /// helper error flag is returned as an ordinary result.
        /// </summary>
        public int GetTableMasterId(int vEventTableId, string vTableName, int vEventId, int vTableChairs, int vCreatedBy, DateTime vCreatedOn, int vTableTypeId)
        {
            try
            {
                ClearErrors();
                int lTableMstId = ocEMDB.GetTableMasterId(vEventTableId, vTableName, vEventId, vTableChairs, vCreatedBy, vCreatedOn, vTableTypeId);
                if (lTableMstId == 0)
                {
                    if (ocEMDB.ErrorFlag==true)
                    {
                        throw new Exception(ocEMDB.ErrorLog);
                    }
                }
                return lTableMstId;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetTableMasterId :" + ex.Message;
                return 0;
            }
        }

        /// <summary>
        /// Stores an image string for an event. This method does not call ClearErrors, so after a
        /// success ErrorFlag and ErrorLog still show whatever the previous call on this instance
        /// left.
        /// </summary>
        public bool StoreEventImage(int vEventId, string vEventImg)
        {
            try
            {
                bool bStatus = ocEMDB.StoreEventImage(vEventId, vEventImg);
                if (!bStatus)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "StoreEventImage :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Keyed by the string vIdStr rather than an int, and the image data string is forwarded as
        /// is. Like StoreEventImage it skips the reset, so only a failure changes the error state.
        /// </summary>
        public bool StoreTampImageData(string vIdStr, string ImgData)
        {
            try
            {
                bool bStatus = ocEMDB.StoreTampImageData(vIdStr, ImgData);
                if (!bStatus)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "StoreTampImageData :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Reads back rows for the string key used by StoreTampImageData. Unlike the writes around
        /// it, this method resets the error state first, so ErrorFlag afterwards reflects this call
        /// alone.
        /// </summary>
        public DataTable GetTampImgData(string vIdStr)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetTampImgData(vIdStr);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetTampImgData :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Replaces the data stored under a string key. There is no reset beforehand, so ErrorFlag
        /// is meaningful for this call only when the method returns false.
        /// </summary>
        public bool UpdateTampImgData(string vIdStr, string ImgData)
        {
            try
            {
                bool bStatus = ocEMDB.UpdateTampImgData(vIdStr, ImgData);
                if (!bStatus)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "UpdateTampImgData :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Removes the data under a string key. A false helper result becomes a logged failure, and
        /// as with the other image-data writes the error state is not reset first.
        /// </summary>
        public bool DeleteTampImgData(string vIdStr)
        {
            try
            {
                bool bStatus = ocEMDB.DeleteTampImgData(vIdStr);
                if (!bStatus)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DeleteTampImgData :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Links vMenuId to vOccId through the helper. It returns true only when the helper's bool
        /// is true, and otherwise logs under "StoreOccMenu :".
        /// </summary>
        public bool StoreOccMenu(int vOccId, int vMenuId)
        {
            try
            {
                ClearErrors();
                Boolean lStatus = ocEMDB.StoreOccMenu(vOccId, vMenuId);
                if (!lStatus)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "StoreOccMenu :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// The drink version of StoreOccMenu, with the same success rule. Both arguments are int,
        /// so passing them in the wrong order would compile.
        /// </summary>
        public bool StoreOccDrink(int vOccId, int vDrinkId)
        {
            try
            {
                ClearErrors();
                Boolean lStatus = ocEMDB.StoreOccDrink(vOccId, vDrinkId);
                if (!lStatus)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "StoreOccDrink :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// The return type is a DataTable taken straight from the helper. No JSON work happens in
        /// this method, so any text conversion is up to the caller.
        /// </summary>
        public DataTable GetMenuTypeJson()
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetMenuTypeJson();
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetMenuTypeJson :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Like GetMenuTypeJson, this returns the helper's DataTable untouched, or null after
        /// logging on failure.
        /// </summary>
        public DataTable GetDrinkTypeJson()
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetDrinkTypeJson();
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetDrinkTypeJson :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Filters by the string vType, which is forwarded unchanged, including null or empty
        /// values. Only a null table is treated as failure.
        /// </summary>
        public DataTable GetDressCodeType(string vType)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetDressCodeType(vType);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetDressCodeType :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Saves two dress ids for one vOccId in a single helper call. One false result covers both
        /// ids, and this layer cannot tell which part failed.
        /// </summary>
        public bool StoreOccDress(int vOccId, int vManDressId, int vWomanDressId)
        {
            try
            {
                ClearErrors();
                Boolean lStatus = ocEMDB.StoreOccDress(vOccId, vManDressId, vWomanDressId);
                if (!lStatus)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "StoreOccDress :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Returns the dress-code rows for vOccId. A table with no rows is a normal result, and
        /// only null marks a failure.
        /// </summary>
        public DataTable GetOccDressCode(int vOccId)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetOccDressCode(vOccId);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetOccDressCode :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Forwards vOccId to the helper's OccDressCodeInValid. The return is true when the helper
        /// reports success and false with the error state set otherwise; it is not a yes/no answer
        /// about validity.
        /// </summary>
        public bool OccDressCodeInValid(int vOccId)
        {
            try
            {
                ClearErrors();
                bool bStatus = ocEMDB.OccDressCodeInValid(vOccId);
                if (!bStatus)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "OccDressCodeInValid :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Returns the helper's menu rows for vOccId, or null with ErrorLog prefixed "GetOccMenu
        /// :".
        /// </summary>
        public DataTable GetOccMenu(int vOccId)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetOccMenu(vOccId);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetOccMenu :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Returns the drink rows for vOccId. Like GetOccMenu, it treats a null table as the only
        /// failure.
        /// </summary>
        public DataTable GetOccDrink(int vOccId)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetOccDrink(vOccId);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetOccDrink :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Reads one vOccId's rows from the helper's GetOccDressCodeMan. Null means failure, and an
        /// empty table is passed back as success.
        /// </summary>
        public DataTable GetOccDressCodeMan(int vOccId)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetOccDressCodeMan(vOccId);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetOccDressCodeMan :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// The Woman variant of GetOccDressCodeMan, with the same null-means-failure rule.
        /// </summary>
        public DataTable GetOccDressCodeWoman(int vOccId)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetOccDressCodeWoman(vOccId);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetOccDressCodeWoman :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Stores an image string for vGuestId. This is another write that skips ClearErrors, so
        /// after a success the error fields may still describe an earlier failure.
        /// </summary>
        public bool StoreGuestImg(int vGuestId, string vGuestImg)
        {
            try
            {
                bool bReturn = ocEMDB.StoreGuestImg(vGuestId, vGuestImg);
                if (!bReturn)
                {
                   throw new Exception(ocEMDB.ErrorLog);
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "StoreGuestImg :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Keyed by a mobile number string that is passed through without trimming or formatting.
        /// The helper's matching rules therefore decide what counts as the same number.
        /// </summary>
        public DataTable GetUserEventList(string vMobileNumber)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetUserEventList(vMobileNumber);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetUserEventList :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Stores an image string for vWeddingId. As in StoreGuestImg, the error state is not reset
        /// first and changes only when this call fails.
        /// </summary>
        public bool StoreWeddingImg(int vWeddingId, string vWeddingImg)
        {
            try
            {
                bool bReturn = ocEMDB.StoreWeddingImg(vWeddingId, vWeddingImg);
                if (!bReturn)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "StoreWeddingImg :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Fetches rows for a vOccId and vEventId pair. A null result is logged under
        /// "OccassionwiseUser :" and returned as null.
        /// </summary>
        public DataTable OccassionwiseUser(int vOccId, int vEventId)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.OccassionwiseUser(vOccId, vEventId);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "OccassionwiseUser :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Forwards five int filters in a fixed order: status, menu, drink, vOccId, event. Any two
        /// can be swapped without a compile error, so keep this order when editing either side.
        /// </summary>
        public DataTable GetFilterGuest(int vGuestStatus,int vMenuId,int vDrinkId,int vOccId,int vEventId)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetFilterGuest(vGuestStatus, vMenuId, vDrinkId, vOccId, vEventId);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetFilterGuest :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Sends a status code for vOccId to the helper's menu-status change. vStatus is not
        /// checked here.
        /// </summary>
        public bool ChangeOccMenuStatus(int vOccId, int vStatus)
        {
            try
            {
                ClearErrors();
                bool bStatus = ocEMDB.ChangeOccMenuStatus(vOccId, vStatus);
                if (!bStatus)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "ChangeOccMenuStatus :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// The drink counterpart of ChangeOccMenuStatus, with the same forwarding and the same
        /// true-or-logged-false result.
        /// </summary>
        public bool ChangeOccDrinkStatus(int vOccId, int vStatus)
        {
            try
            {
                ClearErrors();
                bool bStatus = ocEMDB.ChangeOccDrinkStatus(vOccId, vStatus);
                if (!bStatus)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "ChangeOccDrinkStatus :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Returns the helper's table as the answer to the check. Callers read its rows to learn
        /// the outcome, and only a null table is a failure.
        /// </summary>
        public DataTable CheckEventTable(int vOccId, int vEventId)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.CheckEventTable(vOccId, vEventId);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "CheckEventTable :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Unlike the id lookups, this checks the helper's ErrorFlag whatever the count. A nonzero
        /// count is also thrown away and replaced with 0 if the helper flagged an error.
        /// </summary>
        public int OccUserCount(int vOccId, int vEventId)
        {
            try
            {
                ClearErrors();
                int UserCount = ocEMDB.OccUserCount(vOccId, vEventId);
                if (ocEMDB.ErrorFlag)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return UserCount;
            }
            catch(Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "OccUserCount :" + ex.Message;
                return 0;
            }
        }

        /// <summary>
        /// Assigns vGuestId to chair vChairNo at vTableId. This layer does not compare vChairNo
        /// with the table's chair count, so any int reaches the helper.
        /// </summary>
        public bool StoreTableChairs(int vTableId, int vGuestId,int vChairNo)
        {
            try
            {
                ClearErrors();
                bool bStatus = ocEMDB.StoreTableChairs(vTableId, vGuestId, vChairNo);
                if (!bStatus)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "StoreTableChairs :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Returns the helper's last table name. An empty name is a failure only when the helper's
        /// ErrorFlag is set. A null name does not equal string.Empty, so it skips this check and is
        /// returned as null with ErrorFlag false.
        /// </summary>
        public string GetLastTableNameByOccId(int vOccId, int vEventId)
        {
            try
            {
                ClearErrors();
                string TableName = ocEMDB.GetLastTableNameByOccId(vOccId, vEventId);
                if (TableName == string.Empty)
                {
                    if (ocEMDB.ErrorFlag)
                    {
                        throw new Exception(ocEMDB.ErrorLog);
                    }
                }
                return TableName;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetLastTableNameByOccId :" + ex.Message;
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns the detail rows for one vTableId, or null after logging "GetTableDetails :" with
        /// the helper's message.
        /// </summary>
        public DataTable GetTableDetails(int vTableId)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetTableDetails(vTableId);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetTableDetails :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Returns Result itself, which can only be true at that point because a false result
        /// throws. Failure returns false through the catch.
        /// </summary>
        public bool UpdateTable(int vTableId, int vTableTypeId, int vNoOfChair, int vUpdatedBy)
        {
            try
            {
                ClearErrors();
                bool Result = ocEMDB.UpdateTable(vTableId, vTableTypeId, vNoOfChair, vUpdatedBy);
                if (!Result)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return Result;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "UpdateTable :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Returns the helper's rows describing the chair assignment for vTableId. An empty table
        /// is a valid answer, and only null is a failure.
        /// </summary>
        public DataTable CheckTableChairAssign(int vTableId)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.CheckTableChairAssign(vTableId);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "CheckTableChairAssign :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Lists the chairs for vTableId as the helper returns them, or returns null with the error
        /// state set.
        /// </summary>
        public DataTable GetChairList(int vTableId)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetChairList(vTableId);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetChairList :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Forwards vChairId to the helper and returns its bool, which is true whenever this line
        /// is reached without throwing.
        /// </summary>
        public bool UpdateChairInvalid(int vChairId)
        {
            try
            {
                ClearErrors();
                bool bStatus = ocEMDB.UpdateChairInvalid(vChairId);
                if (!bStatus)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return bStatus;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "UpdateChairInvalid :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Returns the helper's rows for vTableId from GetEmptyChairByTableId. A table with no rows
        /// is passed back as success.
        /// </summary>
        public DataTable GetEmptyChairByTableId(int vTableId)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetEmptyChairByTableId(vTableId);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetEmptyChairByTableId :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Fetches the host rows for vEventId. Null from the helper is logged under "GetEventHosts
        /// :" and returned as null.
        /// </summary>
        public DataTable GetEventHosts(int vEventId)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetEventHosts(vEventId);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetEventHosts :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Takes vUserId then vEventId, both int, and forwards them in that order. Reversing them
        /// at a call site would compile but query another pair.
        /// </summary>
        public DataTable GetUserCompanionList(int vUserId,int vEventId)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetUserCompanionList(vUserId,vEventId);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetUserCompanionList :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Records vUserId at vTableId for vEventId, and the helper receives them in event, user,
        /// table order. Returns true only on a true helper result.
        /// </summary>
        public bool StoreGuestEventAtten(int vEventId,int vUserId,int vTableId)
        {
            try
            {
                ClearErrors();
                bool bReturn = ocEMDB.StoreGuestEventAtten(vEventId, vUserId, vTableId);
                if (!bReturn)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "StoreGuestEventTable :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Returns the helper's rows for vEventId, or null with the error state set.
        /// </summary>
        public DataTable GetEventBrideGroom(int vEventId)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetEventBrideGroom(vEventId);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetEventBrideGroom :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Returns the helper's last chair number for vTableId. A 0 is an error only with the
        /// helper flag set, so 0 with ErrorFlag false is a plain result the caller must handle.
        /// </summary>
        public int GetLastChairNoBuTableId(int vTableId)
        {
            try
            {
                ClearErrors();
                int lChairNo = ocEMDB.GetLastChairNoBuTableId(vTableId);
                if (lChairNo == 0)
                {
                    if (ocEMDB.ErrorFlag)
                    {
                        throw new Exception(ocEMDB.ErrorLog);
                    }
                }
                return lChairNo;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetLastChairNoBuTableId :" + ex.Message;
                return 0;
            }
        }

        /// <summary>
        /// Forwards vGuestId then vOccId to the helper and returns its table. Null is the only
        /// failure signal.
        /// </summary>
        public DataTable GetGuestOccMenuDrink(int vGuestId,int vOccId)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetGuestOccMenuDrink(vGuestId, vOccId);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetGuestOccMenuDrink :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Same argument order and failure rule as GetGuestOccMenuDrink, calling the helper's
        /// drink-only read instead.
        /// </summary>
        public DataTable GetGuestOccDrink(int vGuestId, int vOccId)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetGuestOccDrink(vGuestId, vOccId);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetGuestOccDrink :" + ex.Message;
                return null;
            }
        }


        /// <summary>
        /// Returns an int status where 0 also serves as the failure value. A 0 without the helper
        /// flag is a real status and comes back with ErrorFlag false, while a flagged 0 is logged.
        /// </summary>
        public int GetGuestOccStatus(int vOccId,int vUserId)
        {
            try
            {
                ClearErrors();
                int lStatus = ocEMDB.GetGuestOccStatus(vOccId,vUserId);
                if (lStatus == 0)
                {
                    if (ocEMDB.ErrorFlag)
                    {
                        throw new Exception(ocEMDB.ErrorLog);
                    }
                }
                return lStatus;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetGuestOccStatus :" + ex.Message;
                return 0;
            }
        }

        /// <summary>
        /// The table form of GetGuestOccStatus: same vOccId, vUserId order, with null rather than 0
        /// signalling failure.
        /// </summary>
        public DataTable GetGuestOccStatusTable(int vOccId, int vUserId)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetGuestOccStatusTable(vOccId, vUserId);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetGuestOccStatusTable :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Returns the helper's rows for vEventId from GetEventOcc, or null after logging.
        /// </summary>
        public DataTable GetEventOcc(int vEventId)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetEventOcc(vEventId);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetEventOcc :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// vOrderBy is forwarded as an int code without checking. The overload further down takes
        /// an extra search string and logs under the same "GetEventUserOrderBy :" prefix, so
        /// ErrorLog alone does not show which overload failed.
        /// </summary>
        public DataTable GetEventUserOrderBy(int vEventId, int vOrderBy)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetEventUserOrderBy(vEventId, vOrderBy);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetEventUserOrderBy :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// vOccId is a string here, unlike the int vOccId elsewhere in this class, and it goes to
        /// the helper without parsing, so its format is whatever the helper expects.
        /// </summary>
        public DataTable GetUserAllOneOcc(int vUserId, int vEventId, string vOccId)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetUserAllOneOcc(vUserId, vEventId, vOccId);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetUserAllOneOcc :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Returns the helper's count for vParentId and vEventId. A 0 is an error only when the
        /// helper's ErrorFlag is set, so a true count of 0 comes back with the flag false.
        /// </summary>
        public int GetParentCompCount(int vParentId, int vEventId)
        {
            try
            {
                ClearErrors();
                int lCount= ocEMDB.GetParentCompCount(vParentId, vEventId);
                if ((lCount == 0))
                {
                    if (ocEMDB.ErrorFlag)
                    {
                        throw new Exception(ocEMDB.ErrorLog);
                    }
                }
                return lCount;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetParentCompCount :" + ex.Message;
                return 0;
            }
        }

        /// <summary>
        /// Returns the helper's rows for vUserId and vEventId, or null with ErrorLog set.
        /// </summary>
        public DataTable GetCompParentName(int vUserId, int vEventId)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetCompParentName(vUserId, vEventId);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetCompParentName :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Forwards vOccId and vEventId and returns the helper's table. A null result sets the flag
        /// and a prefixed log.
        /// </summary>
        public DataTable GetEventAllGuest(int vOccId, int vEventId)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetEventAllGuest(vOccId, vEventId);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetEventAllGuest :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Returns the helper's rows for vUserId and vEventId. Only null is treated as failure.
        /// </summary>
        public DataTable GetEventUserName(int vUserId, int vEventId)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetEventUserName(vUserId, vEventId);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetEventUserName :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Forwards vOccId and vMenuId to the helper. The bool reports whether that call succeeded,
        /// not the state of the menu.
        /// </summary>
        public bool OccMenuStatusInValid(int vOccId, int vMenuId)
        {
            try
            {
                ClearErrors();
                bool bStatus = ocEMDB.OccMenuStatusInValid(vOccId,vMenuId);
                if (!bStatus)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "OccMenuStatusInValid :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// The drink counterpart of OccMenuStatusInValid, with the same argument order and success
        /// rule.
        /// </summary>
        public bool OccDrinkStatusInValid(int vOccId, int vDrinkId)
        {
            try
            {
                ClearErrors();
                bool bStatus = ocEMDB.OccDrinkStatusInValid(vOccId, vDrinkId);
                if (!bStatus)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "OccDrinkStatusInValid :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Takes vUserId, vEventId and vOccId, all int, and forwards them in that order. A wrong
        /// order at the call site would compile silently.
        /// </summary>
        public DataTable GetUserOccEventTable(int vUserId, int vEventId, int vOccId)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetUserOccEventTable(vUserId, vEventId, vOccId);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetUserOccEventTable :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Returns the helper's rows for a vOccId and vMenuId pair. Callers decide from the row
        /// count, and only null is a failure.
        /// </summary>
        public DataTable CheckOccMenu(int vOccId, int vMenuId)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.CheckOccMenu(vOccId, vMenuId);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "CheckOccMenu :" + ex.Message;
                return null;
            }
        }
        /// <summary>
        /// Forwards guest, vOccId and menu ids to the helper's GuestMenuInvalid. Returns true on
        /// success, or false with ErrorLog prefixed by this method's name.
        /// </summary>
        public bool GuestMenuInvalid(int vGuestId, int vOccId, int vMenuId)
        {
            try
            {
                ClearErrors();
                bool bStatus = ocEMDB.GuestMenuInvalid(vGuestId, vOccId, vMenuId);
                if (!bStatus)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GuestMenuInvalid :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// The drink form of CheckOccMenu: rows come back for the caller to inspect, and only null
        /// means failure.
        /// </summary>
        public DataTable CheckOccDrink(int vOccId, int vDrinkId)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.CheckOccDrink(vOccId, vDrinkId);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "CheckOccDrink :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// The drink form of GuestMenuInvalid, with the same three-int argument order and the same
        /// bool result.
        /// </summary>
        public bool GuestDrinkInvalid(int vGuestId, int vOccId, int vDrinkId)
        {
            try
            {
                ClearErrors();
                bool bStatus = ocEMDB.GuestDrinkInvalid(vGuestId, vOccId, vDrinkId);
                if (!bStatus)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GuestDrinkInvalid :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Returns a DateTime, so a fixed sentinel serves as the failure value instead of null. The
        /// caller must compare against that sentinel or read ErrorFlag to spot a failed lookup.
        /// </summary>
        public DateTime GetWeddingDate(int vEventId)
        {
            // Set before the try so the catch still has a value to return when the helper throws
            // before any assignment.
            DateTime lEventdt = new DateTime(1900, 01, 01);
            try
            {
                ClearErrors();
                lEventdt = ocEMDB.GetWeddingDate(vEventId);
                // Compares only the yyyy-MM-dd text, so the sentinel day at any time of day
                // matches. With the helper flag set this becomes an error; without it the sentinel
                // is returned as an ordinary value.
                if (lEventdt.ToString("yyyy-MM-dd") == "1900-01-01")
                {
                    if (ocEMDB.ErrorFlag)
                    {
                        throw new Exception(ocEMDB.ErrorLog);
                    }
                }
                return lEventdt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetWeddingDate :" + ex.Message;
                // In both failing paths this holds a value on the sentinel day: either it was
                // never reassigned, or the helper returned that day before the throw.
                return lEventdt;
            }
        }

        /// <summary>
        /// Returns the helper's int for vUserId. A 0 counts as failure only with the helper's
        /// ErrorFlag set, so an unflagged 0 is a normal answer.
        /// </summary>
        public int CheckUserAttNotAttNoti(int vUserId)
        {
            try
            {
                ClearErrors();
                int lnotification = ocEMDB.CheckUserAttNotAttNoti(vUserId);
                if (lnotification == 0)
                {
                    if (ocEMDB.ErrorFlag)
                    {
                        throw new Exception(ocEMDB.ErrorLog);
                    }
                }
                return lnotification;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "CheckUserAttNotAttNoti :" + ex.Message;
                return 0;
            }
        }

        /// <summary>
        /// Returns the event name. An empty name is a failure only when the helper flagged one. A
        /// null name is not equal to string.Empty, so it passes this check and is returned as null.
        /// </summary>
        public string GetEventName(int vEventId)
        {
            try
            {
                ClearErrors();
                string lEventName = ocEMDB.GetEventName(vEventId);
                if (lEventName == string.Empty)
                {
                    if (ocEMDB.ErrorFlag)
                    {
                        throw new Exception(ocEMDB.ErrorLog);
                    }
                }
                return lEventName;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetEventName :" + ex.Message;
                return string.Empty;
            }
        }

        /// <summary>
        /// Takes vUserId as a string, though most methods here take an int user id. It is forwarded
        /// unchanged, and null from the helper marks failure.
        /// </summary>
        public DataTable GetUserToken(string vUserId)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetUserToken(vUserId);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetUserToken :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Forwards vOccId and vEventId to the helper's GetEventAllAttendGuest and returns its
        /// table, or null after logging.
        /// </summary>
        public DataTable GetEventAllAttendGuest(int vOccId, int vEventId)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetEventAllAttendGuest(vOccId, vEventId);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetEventAllAttendGuest :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// A read with no arguments that returns every row the helper's GetAllEvents yields, or
        /// null with the error state set.
        /// </summary>
        public DataTable GetAllEvents()
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetAllEvents();
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetAllEvents :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Returns the helper's list from GetEventTypeMaster. A null result is logged and returned
        /// as null.
        /// </summary>
        public DataTable GetEventTypeMaster()
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetEventTypeMaster();
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetEventTypeMaster :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Returns the rows for vEventTypeId. An empty table is success, and only null is failure.
        /// </summary>
        public DataTable GetEventSubTypeMaster(int vEventTypeId)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetEventSubTypeMaster(vEventTypeId);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetEventSubTypeMaster :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Returns the helper's rows for vEventSubTypeId, or null with ErrorLog set.
        /// </summary>
        public DataTable GetEventSubTypeOcc(int vEventSubTypeId)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetEventSubTypeOcc(vEventSubTypeId);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetEventSubTypeOcc :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Sends the helper vEventDate.Date, so the stored value carries midnight instead of any
        /// time part. On success it returns the helper's bool, which is true at that point.
        /// </summary>
        public bool UpdateEventDate(int vEventId, DateTime vEventDate)
        {
            try
            {
                ClearErrors();
                bool bStaus = ocEMDB.UpdateEventDate(vEventId,vEventDate.Date);
                if (!bStaus)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return bStaus;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "UpdateEventDate :" + ex.Message;
                return false;
            }
        }

        public DataTable GetTaskListDefault()
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetTaskListDefault();
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetTaskListDefault :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Only vTaskDate is cut with .Date. vCreatedOn, vRemindme, vTaskTime and vRemindDate keep
        /// their time parts. All fourteen values are forwarded by position, several of them int or
        /// DateTime side by side, so keep the order identical on both sides.
        /// </summary>
        public bool StoreTaskMgnt(string vTaskName, int vTaskPriority, DateTime vTaskDate, int vTaskCatId, string vNote, int vAssignToId, int vIsDone, int vUserId, DateTime vCreatedOn, int vEventId, DateTime vRemindme, int vTaskDefId, DateTime vTaskTime, DateTime vRemindDate)
        {
            try
            {
                ClearErrors();
                bool bStatus = ocEMDB.StoreTaskMgnt(vTaskName, vTaskPriority, vTaskDate.Date, vTaskCatId, vNote, vAssignToId, vIsDone, vUserId, vCreatedOn, vEventId, vRemindme, vTaskDefId, vTaskTime, vRemindDate);
                if (!bStatus)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "StoreTaskMgnt :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Returns the helper's rows for vEventId, or null with the error state set.
        /// </summary>
        public DataTable GetPenddingDefaultTask(int vEventId)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetPenddingDefaultTask(vEventId);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetPenddingDefaultTask :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Forwards vTaskId and vEventId to the helper's delete. Returns true only when the helper
        /// reports success.
        /// </summary>
        public bool DeleteTaskMgnt(int vTaskId, int vEventId)
        {
            try
            {
                ClearErrors();
                bool bStatus = ocEMDB.DeleteTaskMgnt(vTaskId, vEventId);
                if (!bStatus)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DeleteTaskMgnt :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// A read with no arguments from the helper's GetSaveTheDateMaster. Null marks failure.
        /// </summary>
        public DataTable GetSaveTheDateMaster()
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetSaveTheDateMaster();
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetSaveTheDateMaster :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Returns the rows for vSTDId, or null after logging under this method's name.
        /// </summary>
        public DataTable GetSaveTheDateDateils(int vSTDId)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetSaveTheDateDateils(vSTDId);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetSaveTheDateDateils :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Forwards vSTDId then vEventId and returns the helper's table. Only null is a failure.
        /// </summary>
        public DataTable GetSTDBackgroundImage(int vSTDId, int vEventId)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetSTDBackgroundImage(vSTDId, vEventId);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetSTDBackgroundImage :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Returns the helper's rows for vEventId from GetEventVanue, or null with ErrorLog set.
        /// </summary>
        public DataTable GetEventVanue(int vEventId)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetEventVanue(vEventId);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetEventVanue :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Unlike GetWeddingDate, this returns a DataTable, so failure is signalled by null rather
        /// than by a sentinel date.
        /// </summary>
        public DataTable GetEventDate(int vEventId)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetEventDate(vEventId);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetEventDate :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Forwards vImageName, vEventId, vCreatedBy, vBSTDId and STDId in that order. The last two
        /// are adjacent ints, so a swap would compile silently.
        /// </summary>
        public bool StoreSaveTheDate(string vImageName, int vEventId, int vCreatedBy,int vBSTDId,int STDId)
        {
            try
            {
                ClearErrors();
                bool bStatus = ocEMDB.StoreSaveTheDate(vImageName, vEventId, vCreatedBy,vBSTDId,STDId);
                if (!bStatus)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "StoreSaveTheDate :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Forwards eight values, the last seven of them strings such as size, font, colour and
        /// position, without parsing or checking them. Their format is whatever the helper and its
        /// callers agree on.
        /// </summary>
        public bool StoreSaveTheDateDetails(int vSTDId, string vSData, string vImageSize, string vImageFont, string vImageColor, string vImagehorizonX, string vImageverticalY, string vImageFlag)
        {
            try
            {
                ClearErrors();
                bool bStatus = ocEMDB.StoreSaveTheDateDetails(vSTDId, vSData, vImageSize, vImageFont, vImageColor,vImagehorizonX, vImageverticalY, vImageFlag);
                if (!bStatus)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "StoreSaveTheDateDetails :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Returns the rows for vSTDId from the helper's GetEventSTDDetails, or null after logging.
        /// </summary>
        public DataTable GetEventSTDDetails(int vSTDId)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetEventSTDDetails(vSTDId);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetEventSTDDetails :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Returns the rows for vEventId from GetSaveTheDate. An empty table is passed back as
        /// success.
        /// </summary>
        public DataTable GetSaveTheDate(int vEventId)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetSaveTheDate(vEventId);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetSaveTheDate :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Despite ending in Id, this returns a DataTable, and the caller reads the id from its
        /// rows. Null from the helper is the failure case.
        /// </summary>
        public DataTable GetSaveTheDateId(string vImageName, int vEventId, int vCreatedBy,int bSTDId)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetSaveTheDateId(vImageName, vEventId, vCreatedBy, bSTDId);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetSaveTheDateId :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Like UpdateTable but also forwards tablename. It logs with the "UpdateTable :" prefix,
        /// so its failures look the same as UpdateTable's in ErrorLog.
        /// </summary>
        public bool UpdateTableNew(int vTableId, int vTableTypeId, int vNoOfChair, int vUpdatedBy,string tablename)
        {
            try
            {
                ClearErrors();
                bool Result = ocEMDB.UpdateTableNew(vTableId, vTableTypeId, vNoOfChair, vUpdatedBy,tablename);
                if (!Result)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return Result;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "UpdateTable :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// A read with no arguments returning the helper's GetMenuMaster table, or null with the
        /// error state set.
        /// </summary>
        public DataTable GetMenuMaster()
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetMenuMaster();
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetMenuMaster :" + ex.Message;
                return null;
            }
        }


        /// <summary>
        /// Reads the helper's GetDrinkMaster table. Its failure log uses the "GetMenuMaster :"
        /// prefix, so ErrorLog text alone does not separate it from GetMenuMaster.
        /// </summary>
        public DataTable GetDrinkMaster()
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetDrinkMaster();
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetMenuMaster :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Reads the helper's GetDressMaster table. It logs under the same "GetMenuMaster :" prefix
        /// as the two methods above.
        /// </summary>
        public DataTable GetDressMaster()
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetDressMaster();
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetMenuMaster :" + ex.Message;
                return null;
            }
        }


        /// <summary>
        /// An overload of GetEventUserOrderBy that adds searchstring, forwarded unchanged, null and
        /// empty included. Only the extra argument changes which helper overload runs.
        /// </summary>
        public DataTable GetEventUserOrderBy(int vEventId, int vOrderBy,string searchstring)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetEventUserOrderBy(vEventId, vOrderBy, searchstring);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetEventUserOrderBy :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Like GetUserAllOneOcc, it takes vOccId as a string, and it adds an int type. All four
        /// values go to the helper in the order given.
        /// </summary>
        public DataTable GetUserAllOneOccByType(int vUserId, int vEventId, string vOccId, int type)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetUserAllOneOccByType(vUserId, vEventId, vOccId, type);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetUserAllOneOccByType :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Returns the helper's rows for roleid. This layer does not check roleid, and null marks
        /// failure.
        /// </summary>
        public DataTable GetShowTimeModules(int roleid)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetShowTimeModules(roleid);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetShowTimeModules :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Returns the helper's rows for occid. Its failure log uses the "GetEventMaster :" prefix.
        /// </summary>
        public DataTable GetOccDetByOccId(int occid)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetOccDetByOccId(occid);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetEventMaster :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Returns the status as text. An empty string is a failure only with the helper's
        /// ErrorFlag set, and a null string skips that check and is returned as null.
        /// </summary>
        public string GetEventCurrentStatus(int vEventId)
        {
            try
            {
                ClearErrors();
                string lStatus  = ocEMDB.GetEventCurrentStatus(vEventId);
                if (lStatus == string.Empty)
                {
                    if (ocEMDB.ErrorFlag)
                    {
                        throw new Exception(ocEMDB.ErrorLog);
                    }
                }
                return lStatus;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetEventCurrentStatus :" + ex.Message;
                return string.Empty;
            }
        }

        /// <summary>
        /// Forwards vRSVPSchId then vEventId and returns the helper's table, or null after logging.
        /// </summary>
        public DataTable GetRSVPScheduleOcc(int vRSVPSchId,int vEventId)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetRSVPScheduleOcc(vRSVPSchId,vEventId);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetRSVPScheduleOcc :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Forwards vSTDId and vEventId to the helper's StoreSTDFavorite. Returns true only on a
        /// true helper result.
        /// </summary>
        public bool StoreSTDFavorite(int vSTDId, int vEventId)
        {
            try
            {
                ClearErrors();
                bool bStatus = ocEMDB.StoreSTDFavorite(vSTDId,vEventId);
                if (!bStatus)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "StoreSTDFavorite :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Same shape as StoreSTDFavorite, calling the helper's StoreSTDSelect instead.
        /// </summary>
        public bool StoreSTDSelect(int vSTDId, int vEventId)
        {
            try
            {
                ClearErrors();
                bool bStatus = ocEMDB.StoreSTDSelect(vSTDId, vEventId);
                if (!bStatus)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "StoreSTDSelect :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Forwards vOccId, vEventId and vUserId to the helper's delete. Returns true on success
        /// and false with ErrorLog set otherwise.
        /// </summary>
        public bool DeleteOccassion(int vOccId, int vEventId, int vUserId)
        {
            try
            {
                ClearErrors();
                bool bStatus = ocEMDB.DeleteOccassion(vOccId, vEventId, vUserId);
                if (!bStatus)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DeleteOccassion :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Returns the helper's rows for vEventId from GetWODateOccList. An empty table is success.
        /// </summary>
        public DataTable GetWODateOccList(int vEventId)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetWODateOccList(vEventId);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetWODateOccList :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Sends a priority value for one vOccId within vEventId. The value is not range-checked
        /// here, and the helper's true result is returned as is.
        /// </summary>
        public bool UpdateOccPriority(int vEventId,int vOccId,int vPriority)
        {
            try
            {
                ClearErrors();
                bool bStatus = ocEMDB.UpdateOccPriority(vEventId, vOccId,vPriority);
                if (!bStatus)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return bStatus;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "UpdateOccPriority :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Returns the helper's rows for vEventId, or null with the error state set.
        /// </summary>
        public DataTable GetOccReorderList(int vEventId)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetOccReorderList(vEventId);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetOccReorderList :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Returns the helper's last priority for vEventId. A 0 is treated as an error only when
        /// the helper flagged one, so an unflagged 0 comes back as a value.
        /// </summary>
        public int GetWOOccLastPriority(int vEventId)
        {
            try
            {
                ClearErrors();
                int lLastPriority = ocEMDB.GetWOOccLastPriority(vEventId);
                if (lLastPriority == 0)
                {
                    if (ocEMDB.ErrorFlag)
                    {
                        throw new Exception(ocEMDB.ErrorLog);
                    }
                }
                return lLastPriority;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetWOOccLastPriority :" + ex.Message;
                return 0;
            }
        }

        /// <summary>
        /// Takes a menu name string rather than a menu id, forwarded as given, along with
        /// vCreatedBy. Returns true only on a true helper result.
        /// </summary>
        public bool StoreOccMenuNew(int vOccId, string vManuName, int vCreatedBy)
        {
            try
            {
                ClearErrors();
                bool lStatus = ocEMDB.StoreOccMenuNew(vOccId, vManuName, vCreatedBy);
                if (!lStatus)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "StoreOccMenuNew :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// The drink counterpart of StoreOccMenuNew, passing vDrinkName unchanged.
        /// </summary>
        public bool StoreOccDrinkNew(int vOccId, string vDrinkName, int vCreatedBy)
        {
            try
            {
                ClearErrors();
                bool lStatus = ocEMDB.StoreOccDrinkNew(vOccId, vDrinkName, vCreatedBy);
                if (!lStatus)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "StoreOccDrinkNew :" + ex.Message;
                return false;
            }
        }
        

        /// <summary>
        /// Identifies the row by vOccMenuId and vOccId and forwards the new name and vUpdatedBy.
        /// True means the helper reported success.
        /// </summary>
        public bool UpdateOccMenuNew(int vOccMenuId,int vOccId, string vMenuName, int vUpdatedBy)
        {
            try
            {
                ClearErrors();
                bool bStatus = ocEMDB.UpdateOccMenuNew(vOccMenuId,vOccId, vMenuName, vUpdatedBy);
                if (!bStatus)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "UpdateOccMenuNew :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Same shape as UpdateOccMenuNew for drinks, with the id arguments in the same order.
        /// </summary>
        public bool UpdateOccDrinkNew(int vOccDrinkId, int vOccId, string vDrinkName, int vUpdatedBy)
        {
            try
            {
                ClearErrors();
                bool bStatus = ocEMDB.UpdateOccDrinkNew(vOccDrinkId, vOccId, vDrinkName, vUpdatedBy);
                if (!bStatus)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "UpdateOccDrinkNew :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Forwards vOccMenuId, vOccId and vUpdatedBy to the helper's delete. Returns false with
        /// ErrorLog set when the helper reports failure.
        /// </summary>
        public bool DeleteOccMenuNew(int vOccMenuId,int vOccId, int vUpdatedBy)
        {
            try
            {
                ClearErrors();
                bool bStatus = ocEMDB.DeleteOccMenuNew(vOccMenuId,vOccId, vUpdatedBy);
                if (!bStatus)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DeleteOccMenuNew :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// The drink counterpart of DeleteOccMenuNew, with the same argument order and result rule.
        /// </summary>
        public bool DeleteOccDrinkNew(int vOccDrinkId, int vOccId, int vUpdatedBy)
        {
            try
            {
                ClearErrors();
                bool bStatus = ocEMDB.DeleteOccDrinkNew(vOccDrinkId, vOccId, vUpdatedBy);
                if (!bStatus)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DeleteOccDrinkNew :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Works at vEventId level, keyed by names: the new name comes before vUpdatedBy and the
        /// old name last. Both are strings, so a swap compiles and silently reverses the rename.
        /// </summary>
        public bool UpdateOccasionMenuAll(int vEventId, string vMenuName, int vUpdatedBy, string vOldMenuName)
        {
            try
            {
                ClearErrors();
                bool bStatus = ocEMDB.UpdateOccasionMenuAll(vEventId, vMenuName, vUpdatedBy, vOldMenuName);
                if (!bStatus)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "UpdateOccasionMenuAll :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Drink version of UpdateOccasionMenuAll, with the same new-name-then-old-name ordering to
        /// keep straight.
        /// </summary>
        public bool UpdateOccasionDrinkAll(int vEventId, string vDrinkName, int vUpdatedBy, string vOldDrinkName)
        {
            try
            {
                ClearErrors();
                bool bStatus = ocEMDB.UpdateOccasionDrinkAll(vEventId, vDrinkName, vUpdatedBy, vOldDrinkName);
                if (!bStatus)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "UpdateOccasionDrinkAll :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Keyed by vEventId, not a vOccId, and returns the helper's table, or null on failure.
        /// </summary>
        public DataTable GetOccMenuNew(int vEventId)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetOccMenuNew(vEventId);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetOccMenuNew :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Returns the drink rows for vEventId, with the same failure rule as GetOccMenuNew.
        /// </summary>
        public DataTable GetOccDrinkNew(int vEventId)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetOccDrinkNew(vEventId);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetOccDrinkNew :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Forwards vEventId, the menu name and vUpdatedBy to the helper's event-wide delete.
        /// Returns true only on a true helper result.
        /// </summary>
        public bool DeleteOccMenuAll(int vEventId, string vMenuName, int vUpdatedBy)
        {
            try
            {
                ClearErrors();
                bool bStatus = ocEMDB.DeleteOccMenuAll(vEventId, vMenuName, vUpdatedBy);
                if (!bStatus)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DeleteOccMenuAll :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// The drink counterpart of DeleteOccMenuAll, matching by vDrinkName.
        /// </summary>
        public bool DeleteOccDrinkAll(int vEventId, string vDrinkName, int vUpdatedBy)
        {
            try
            {
                ClearErrors();
                bool bStatus = ocEMDB.DeleteOccDrinkAll(vEventId, vDrinkName, vUpdatedBy);
                if (!bStatus)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DeleteOccDrinkAll :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Returns the helper's menu rows for vOccId. Only null is treated as failure.
        /// </summary>
        public DataTable GetOccMenuDataByOccId(int vOccId)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetOccMenuDataByOccId(vOccId);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetOccMenuDataByOccId :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Returns the helper's drink rows for vOccId, or null after logging.
        /// </summary>
        public DataTable GetOccDrinkDataByOccId(int vOccId)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetOccDrinkDataByOccId(vOccId);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetOccDrinkDataByOccId :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Forwards vSearchString unchanged, null and empty included, together with vEventId.
        /// Whatever matching happens is the helper's.
        /// </summary>
        public DataTable GetOccMenuSearch(int vEventId,string vSearchString)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetOccMenuSearch(vEventId,vSearchString);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetOccMenuSearch :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// The drink counterpart of GetOccMenuSearch, passing the search text through unchanged.
        /// </summary>
        public DataTable GetOccDrinkSearch(int vEventId, string vSearchString)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetOccDrinkSearch(vEventId, vSearchString);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetOccDrinkSearch :" + ex.Message;
                return null;
            }
        }


        /// <summary>
        /// Returns rows for vOccId, vMenuId and vEventId, forwarded in that order. The caller
        /// decides from the row count.
        /// </summary>
        public DataTable CheckOccMenuAllocate(int vOccId, int vMenuId,int vEventId)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.CheckOccMenuAllocate(vOccId, vMenuId, vEventId);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "CheckOccMenuAllocate :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Takes four ints in the order vOccId, vUserId, vMenuId, vEventId. Any swap still
        /// compiles, so match this order exactly.
        /// </summary>
        public DataTable CheckUserMenuAllocate(int vOccId, int vUserId,int vMenuId, int vEventId)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.CheckUserMenuAllocate(vOccId, vUserId, vMenuId, vEventId);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "CheckUserMenuAllocate :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// The drink counterpart of CheckOccMenuAllocate, with the same three-int order and the
        /// same null-only failure.
        /// </summary>
        public DataTable CheckOccDrinkAllocate(int vOccId, int vDrinkId, int vEventId)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.CheckOccDrinkAllocate(vOccId, vDrinkId, vEventId);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "CheckOccDrinkAllocate :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// The drink counterpart of CheckUserMenuAllocate, keeping the vOccId, vUserId, vDrinkId,
        /// vEventId order.
        /// </summary>
        public DataTable CheckUserDrinkAllocate(int vOccId, int vUserId, int vDrinkId, int vEventId)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.CheckUserDrinkAllocate(vOccId, vUserId, vDrinkId, vEventId);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "CheckUserDrinkAllocate :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Returns the helper's rows for vEventId, or null with the error state set.
        /// </summary>
        public DataTable GetCurrCodeSymbol( int vEventId)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetCurrCodeSymbol( vEventId);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetCurrCodeSymbol :" + ex.Message;
                return null;
            }
        }
        /// <summary>
        /// Returns the helper's rows for vOccId and vEventId. An empty table is success.
        /// </summary>
        public DataTable GetOccAttendUser(int vOccId, int vEventId)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetOccAttendUser(vOccId, vEventId);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetOccAttendUser :" + ex.Message;
                return null;
            }
        }
        /// <summary>
        /// A drink-specific variant of GetOccAttendUser with the same arguments and the same
        /// null-means-failure rule.
        /// </summary>
        public DataTable GetOccAttendUserForDrink(int vOccId, int vEventId)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt = ocEMDB.GetOccAttendUserForDrink(vOccId, vEventId);
                if (dt == null)
                {
                    throw new Exception(ocEMDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetOccAttendUserForDrink :" + ex.Message;
                return null;
            }
        }
    }
}
