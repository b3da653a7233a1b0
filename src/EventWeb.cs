/*
 * Wraps EventDBWeb lookups for an event, turning database failures into an error flag and log
 * instead of exceptions. Each query clears the error state, calls ocEMDB, and treats a null table
 * as failure by throwing with ocEMDB.ErrorLog. Its handler then sets the flag, prefixes the
 * message with the method name and returns null.
 */
using System;
using System.Data;

namespace Event
{
    public class EventWeb
    {
        private bool cErrorFlag;
        private string cErrorLog;
        /// <summary>
        /// Created once in the constructor and shared by every query, so its ErrorLog is read
        /// straight after each call.
        /// </summary>
        private EventDBWeb ocEMDB;

        public void ClearErrors()
        {
            cErrorFlag = false;
            cErrorLog = String.Empty;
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

        public EventWeb()
        {
            ocEMDB = new EventDBWeb();
        }

        public DataTable GetEventBrideGroom(int vEventId)
        {

            try
            {
                ClearErrors();
                DataTable dt = ocEMDB.GetEventBrideGroom(vEventId);

                if (dt == null)
                {
                    throw (new Exception(ocEMDB.ErrorLog));
                }

                return dt;

            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "GetEventBrideGroom :" + e.Message;
                return null;
            }
        }

        public DataTable GetEventTypeName(int vEventId)
        {

            try
            {
                ClearErrors();
                DataTable dt = ocEMDB.GetEventTypename(vEventId);

                if (dt == null)
                {
                    throw (new Exception(ocEMDB.ErrorLog));
                }

                return dt;

            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "GetEventTypeName :" + e.Message;
                return null;
            }
        }

        public DataTable GetEventCurrentStatus(int vEventId)
        {

            try
            {
                ClearErrors();
                DataTable dt = ocEMDB.GetEventCurrentStatusDate(vEventId);

                // Unlike the other lookups, a null table here counts as a failure only when
                // ocEMDB.ErrorFlag is set. Otherwise null is returned with ErrorFlag still false,
                // so callers must check ErrorFlag to tell no data from an error.
                if (dt == null)
                {
                    if (ocEMDB.ErrorFlag)
                    {
                    throw (new Exception(ocEMDB.ErrorLog));
                    }
                }

                return dt;

            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "GetEventCurrentStatus :" + e.Message;
                return null;
            }

        }
    }
}
