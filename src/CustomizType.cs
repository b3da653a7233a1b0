/*
 * Keeps only an error flag and an error message, exposed as read-write properties and reset
 * together by ClearErrors; the constructor sets nothing, so the two start as false and null.
 */
namespace Event
{
    public class CustomizType
    {
        private bool cErrorFlag;
        private string cErrorLog;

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

        public CustomizType()
        {

        }
    }
}
