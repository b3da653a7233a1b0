/*
 * Creates an SQL helper object when constructed and keeps an error flag and an error message that
 * callers read or set through properties and reset with ClearErrors.
 */
using System.Data.SqlClient;
using Core;
using Common;
using ErrorHandler;
using ACLs;
using AccountUsers;

namespace Event
{
    public class CTDbHelper
    {
        ClsSQLHelper ocSql;

        private bool cErrorFlag;
        private string cErrorLog;

        /// <summary>
        /// Resets both error fields in one step, so the flag and the message agree after a reset.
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

        public CTDbHelper()
        {
            ocSql = new ClsSQLHelper();

        }
    }
}
