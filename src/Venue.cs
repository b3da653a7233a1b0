/*
 * Wraps a VenueDBHelper so that venue lookups and stores report errors through this object's
 * ErrorFlag and ErrorLog. Each method clears the error state and forwards its arguments unchanged.
 * A null table or false result from the helper becomes an exception carrying the helper's
 * ErrorLog, which the catch block prefixes with the method name. DataTables are returned as the
 * helper produced them, and failures return null, false or 0.
 */
using System;
using System.Data;

namespace Event
{
    public class Venue
    {
        /// <summary>
        /// Run first in every method, so a later successful call clears the record of an earlier
        /// failure.
        /// </summary>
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


        /// <summary>
        /// Format is the method name, a space and colon, then the helper's message, e.g.
        /// "GetVenueMaster :" followed by ocVDB.ErrorLog.
        /// </summary>
        public string ErrorLog
        {
            get { return cErrorLog; }
            set { cErrorLog = value; }
        }

        private bool cErrorFlag;
        private string cErrorLog;

        /// <summary>
        /// Created once per Venue in the constructor and shared by every method.
        /// </summary>
        private VenueDBHelper ocVDB;


        public Venue()
        {
            ocVDB = new VenueDBHelper();
        }

        //--------GetVenueMaster--------------
        public DataTable GetVenueMaster()
        {
            try
            {
                ClearErrors();
                DataTable mDT = ocVDB.GetVenueMaster();
                // A null table is the helper's failure signal; an empty table passes through as a
                // normal result.
                if (mDT == null)
                {
                    throw new Exception(ocVDB.ErrorLog);
                }
                return mDT;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetVenueMaster :" + ex.Message;
                return null;
            }
        }

        //--------StoreVenueMaster--------------
        public bool StoreVenueMaster(string VenueName, string VenueAddress, string vCity, string vContactNo, string vVenuePhoto,  int vCreatedBy)
        {
            try
            {
                ClearErrors();
                bool mResult = ocVDB.StoreVenueMaster(VenueName, VenueAddress,vCity,vContactNo,vVenuePhoto, vCreatedBy);
                // Any false from the helper is a failure, whatever the helper's own ErrorFlag
                // says.
                if (!mResult)
                {
                    throw new Exception(ocVDB.ErrorLog);
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "StoreVenueMaster :" + ex.Message;
                return false;
            }
        }
        //------GetVenueDetailsById-----------
        public DataTable GetVenueDetailsById(int vVenueId)
        {
            try
            {
                ClearErrors();
                DataTable mDT = ocVDB.GetVenueDetailsById(vVenueId);
                if (mDT == null)
                {
                    throw new Exception(ocVDB.ErrorLog);
                }
                return mDT;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetVenueDetailsById :" + ex.Message;
                return null;
            }
        }

        //-------VenueNameLike-------------
        public DataTable VenueNameLike(string vVenueName)
        {
            try
            {
                ClearErrors();
                // The search text is passed on unchanged; a null or empty string is not checked
                // here.
                DataTable mDT = ocVDB.VenueNameLike(vVenueName);
                if (mDT == null)
                {
                    throw new Exception(ocVDB.ErrorLog);
                }
                return mDT;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "VenueNameLike :" + ex.Message;
                return null;
            }
        }

        //----VenueAddressLike---------
        public DataTable VenueAddressLike(string vVenueAdd)
        {
            try
            {
                ClearErrors();
                // Same wrapping as VenueNameLike, applied to the address search.
                DataTable mDT = ocVDB.VenueAddressLike(vVenueAdd);
                if (mDT == null)
                {
                    throw new Exception(ocVDB.ErrorLog);
                }
                return mDT;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "VenueAddressLike :" + ex.Message;
                return null;
            }
        }

        //--------GetVenueId--------------
        public int GetVenueId(string VenueName, string VenueAddress, string vCity, string vContactNo, string vVenuePhoto,  int vCreatedBy)
        {
            try
            {
                ClearErrors();
                int mResult = ocVDB.GetVenueId(VenueName, VenueAddress, vCity, vContactNo, vVenuePhoto, vCreatedBy);
                // A result of 0 counts as a failure only when the helper's ErrorFlag is set.
                // Otherwise 0 is returned with ErrorFlag false, so callers must read ErrorFlag to
                // tell a failed lookup from a plain 0.
                if (mResult == 0)
                {
                    if (ocVDB.ErrorFlag)
                    {
                        throw new Exception(ocVDB.ErrorLog);
                    }
                }
                return mResult;
            }
            catch (Exception ex)
            {
                // An exception also ends with 0, the same value as an unflagged 0 from the helper.
                cErrorFlag = true;
                cErrorLog = "GetVenueId :" + ex.Message;
                return 0;
            }
        }

        //-------UpdateVanueMaster-----------
        public bool UpdateVanueMaster(int vVenueId, string vVenueName, string vVenueAdd)
        {
            try
            {
                ClearErrors();
                // Only the id, name and address are passed on; the city, contact number and photo
                // taken by StoreVenueMaster are not part of this call.
                bool mResult = ocVDB.UpdateVanueMaster(vVenueId, vVenueName, vVenueAdd);
                if (!mResult)
                {
                    throw new Exception(ocVDB.ErrorLog);
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "UpdateVanueMaster :" + ex.Message;
                return false;
            }
        }
        //-------CheckVenueExits-----------
        public DataTable CheckVenueExits(string vVenueName)
        {
            try
            {
                ClearErrors();
                // The helper's table is returned as is; whether any rows came back is left for the
                // caller to test.
                DataTable mDT = ocVDB.CheckVenueExits(vVenueName);
                if (mDT == null)
                {
                    throw new Exception(ocVDB.ErrorLog);
                }
                return mDT;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "CheckVenueExits :" + ex.Message;
                return null;
            }
        }

        //-------CheckVenueNameAdd----------
        public DataTable CheckVenueNameAdd(string vVenueName,string vVenueAddress)
        {
            try
            {
                ClearErrors();
                // Checks name and address together, whereas CheckVenueExits takes the name only.
                DataTable mDT = ocVDB.CheckVenueNameAdd(vVenueName, vVenueAddress);
                if (mDT == null)
                {
                    throw new Exception(ocVDB.ErrorLog);
                }
                return mDT;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "CheckVenueNameAdd :" + ex.Message;
                return null;
            }
        }
    }
}
