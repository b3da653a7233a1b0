/*
 * Turns save-the-date records fetched through an EventMgnt instance into JSON strings, and passes
 * store, favourite and select requests back to it. Every public method follows one pattern. It
 * clears the error state, calls ocEM, and turns a null table or a false result into an exception
 * carrying ocEM.ErrorLog. It then builds string dictionaries row by row and serialises them with
 * giveJson. Read methods return an empty string on failure, while store methods return a JSON
 * object with Success "0" and the error text. Image URLs join ocComm.GetURL(), a folder name and
 * the stored file name, and stay empty when the file name is empty.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Jayrock.Json;
using Jayrock.Json.Conversion;

namespace Event
{
    /// <summary>
    /// Keeps no data between calls apart from the two error fields and the two helper objects, and
    /// every public method resets the error fields before it starts.
    /// </summary>
    public class SaveTheDate
    {

        /// <summary>
        /// Every public method calls this first, so ErrorFlag and ErrorLog describe only the most
        /// recent call, and a success after a failure clears the old message.
        /// </summary>
        public void ClearErrors()
        {
            cErrorFlag = false;
            cErrorLog = string.Empty;
        }

        /// <summary>
        /// Set to true by a failing public method; read methods return only an empty string on
        /// failure, so this flag is what tells a failure apart from a result.
        /// </summary>
        public bool ErrorFlag
        {
            get { return cErrorFlag; }
            set { cErrorFlag = value; }
        }


        /// <summary>
        /// Holds the failing method's name, a space and colon, then the exception message, e.g.
        /// "GetSaveTheDate :" followed by the text taken from ocEM.ErrorLog.
        /// </summary>
        public string ErrorLog
        {
            get { return cErrorLog; }
            set { cErrorLog = value; }
        }

        private bool cErrorFlag;
        private string cErrorLog;
        /// <summary>
        /// Every lookup and store goes through this object; when it returns null or false, its
        /// ErrorLog supplies the message that gets rethrown.
        /// </summary>
        private EventMgnt ocEM;

        /// <summary>
        /// Used only for GetURL(), whose result starts every image URL built in this class.
        /// </summary>
        Common.clsComman ocComm = new Common.clsComman();

        public SaveTheDate()
        {
            // The EventMgnt instance is made once per SaveTheDate and reused by every call on it.
            ocEM = new EventMgnt();
        }

        //-----Convert to Json format--------
        private string giveJson(Object convertme)
        {
            // Serialises the dictionaries and lists built by the public methods with Jayrock; each
            // Dictionary becomes a JSON object and each List a JSON array.
            string json = JsonConvert.ExportToString(convertme);
            return json;
        }

        public string GetSaveTheDateMaster()
        {
            try
            {
                ClearErrors();
                // A null table means the lookup failed; its ErrorLog is rethrown so that the catch
                // block records it with this method's prefix.
                DataTable mDT = ocEM.GetSaveTheDateMaster();
                if (mDT == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }
                // Each row gives one dictionary whose values are all strings, so ids reach the
                // JSON as text, e.g. "3" rather than 3.
                List<Dictionary<string, string>> STDMasterList = new List<Dictionary<string, string>>();
                Dictionary<string, string> STDMaster;

                // An empty table is not an error and yields {"STDMaster":[]}.
                foreach (DataRow dr in mDT.Rows)
                {
                    // Convert.ToInt32 throws on a DBNull STDId, which aborts the whole call
                    // through the catch block; Convert.ToString turns a DBNull image into an empty
                    // string.
                    int STDId = Convert.ToInt32(dr["STDId"]);
                    string vSTDImage = Convert.ToString(dr["STDImage"]);

                    STDMaster = new Dictionary<string, string>();
                    STDMaster.Add("STDId", Convert.ToString(STDId));
                    STDMaster.Add("STDImage", vSTDImage);

                    string vImgUrl = string.Empty;
                    // Only a non-empty file name gets a URL: image "a.png" gives GetURL() followed
                    // by "SaveTheDateMaster//a.png". Otherwise ImageURL is an empty string, so the
                    // key is present in every entry.
                    if (vSTDImage != "")
                    {
                        string vImgPath = ocComm.GetURL() + "SaveTheDateMaster";
                        vImgUrl = vImgPath + "//" + vSTDImage;
                    }
                    STDMaster.Add("ImageURL", vImgUrl);

                    STDMasterList.Add(STDMaster);
                }

                Dictionary<string, object> objRes = new Dictionary<string, object>();
                objRes.Add("STDMaster", STDMasterList);
                return giveJson(objRes);
            }
            catch (Exception ex)
            {
                // Failure leaves no partial JSON: the caller gets an empty string and must read
                // ErrorFlag or ErrorLog for the reason.
                cErrorFlag = true;
                cErrorLog = "GetSaveTheDateMaster :" + ex.Message;
                return string.Empty;
            }
        }
        public string GetSaveTheDateDateils(int vSTDId, int vEventId)
        {
            try
            {
                ClearErrors();
                // Names are fetched first because some detail rows take their Data text from the
                // event's people rather than from the stored DataText.
                DataTable bgDT = ocEM.GetEventBrideGroom(vEventId);
                if (bgDT == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }
                int vBrideId = 0;
                string vBrideName = string.Empty;
                int vGroomId = 0;
                string vGroomName = string.Empty;
                // Rows with UserType 3 fill the bride fields and every other UserType fills the
                // groom fields. If two rows fall on the same side the later one wins, and with no
                // rows both names stay empty.
                foreach (DataRow brideGroom in bgDT.Rows)
                {
                    if (Convert.ToInt32(brideGroom["UserType"]) == 3)
                    {
                        vBrideId = Convert.ToInt32(brideGroom["UserId"]);
                        vBrideName = Convert.ToString(brideGroom["FirstName"]);
                    }
                    else
                    {
                        vGroomId = Convert.ToInt32(brideGroom["UserId"]);
                        vGroomName = Convert.ToString(brideGroom["FirstName"]);
                    }
                }
                // The detail rows are chosen by vSTDId alone; vEventId is used only for the name
                // lookup above.
                DataTable mDT = ocEM.GetSaveTheDateDateils(vSTDId);
                if (mDT == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }
                List<Dictionary<string, string>> STDDetailsList = new List<Dictionary<string, string>>();
                Dictionary<string, string> STDDetails;
                foreach (DataRow data in mDT.Rows)
                {


                    STDDetails = new Dictionary<string, string>();

                    string vDataText = Convert.ToString(data["DataText"]);
                    string vImageSize = Convert.ToString(data["ImageSize"]);
                    string vImageFont = Convert.ToString(data["ImageFont"]);
                    string vImageColor = Convert.ToString(data["ImageColor"]);
                    string vImagehorizonX = Convert.ToString(data["ImagehorizonX"]);
                    string vImageverticalY = Convert.ToString(data["ImageverticalY"]);
                    // ImageFlag picks where Data comes from; a DBNull or non-numeric flag throws
                    // and fails the whole call.
                    int vImageFlag = Convert.ToInt32(data["ImageFlag"]);
                    string vImageBackGround = Convert.ToString(data["BackGroundImg"]);

                    // Flags 1 to 7 each set Data. Any other value adds no Data key at all, so that
                    // row's JSON object lacks Data but keeps all the layout keys.
                    if (vImageFlag == 1)
                    {
                        // Fixed text written in the code, not read from the row or the event.
                        STDDetails.Add("Data", "1 Sample Road");
                    }
                    else if (vImageFlag == 2)
                    {
                        STDDetails.Add("Data", vBrideName);
                    }
                    else if (vImageFlag == 3)
                    {
                        STDDetails.Add("Data", vDataText);
                    }
                    else if (vImageFlag == 4)
                    {
                        STDDetails.Add("Data", vGroomName);
                    }
                    else if (vImageFlag == 5)
                    {
                        // The date is fixed in the code, with a second fixed date when vSTDId is 5
                        // or 6. The format "dd MMMM yyyy" prints a two-digit day, the full month
                        // name in the current culture and a four-digit year.
                        DateTime eventDate = new DateTime(2021, 05, 29);
                        if (vSTDId == 5 || vSTDId == 6)
                        {
                            eventDate = new DateTime(2021, 08, 18);
                        }
                        STDDetails.Add("Data", eventDate.ToString("dd MMMM yyyy"));
                    }
                    else if (vImageFlag == 6)
                    {
                        // A fixed time string, not derived from the date built for flag 5.
                        STDDetails.Add("Data", "10:00 A.M.");
                    }
                    else if (vImageFlag == 7)
                    {
                        STDDetails.Add("Data", "Sample City, AB1 2CD");
                    }

                    // Layout values are passed through as stored strings; size, colour and
                    // coordinates are not parsed or range-checked.
                    STDDetails.Add("ImageSize", vImageSize);
                    STDDetails.Add("ImageFont", vImageFont);
                    STDDetails.Add("ImageColor", vImageColor);
                    STDDetails.Add("ImagehorizonX", vImagehorizonX);
                    STDDetails.Add("ImageverticalY", vImageverticalY);
                    STDDetails.Add("ImageFlag", Convert.ToString(vImageFlag));

                    string vImgUrl = string.Empty;
                    // Each detail row carries its own background file name, so rows of one
                    // template can point at different URLs under the SaveTheDateBackGround folder.
                    if (vImageBackGround != "")
                    {
                        string vImgPath = ocComm.GetURL() + "SaveTheDateBackGround";
                        vImgUrl = vImgPath + "//" + vImageBackGround;
                    }
                    STDDetails.Add("ImageURL", vImgUrl);

                    STDDetailsList.Add(STDDetails);
                }

                Dictionary<string, object> objRes = new Dictionary<string, object>();
                objRes.Add("STDDetails", STDDetailsList);
                return giveJson(objRes);
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetSaveTheDateDateils :" + ex.Message;
                return string.Empty;
            }
        }

        public string StoreSaveTheDate(string vImageName, int vEventId, int vCreatedBy, int bSTDId, int STDId)
        {
            try
            {
                ClearErrors();
                // A false result counts as an error only when ocEM also set its ErrorFlag; false
                // with no flag falls through to the id lookup as if the store had worked.
                bool mResult = ocEM.StoreSaveTheDate(vImageName, vEventId, vCreatedBy, bSTDId, STDId);
                if (!mResult)
                {
                    if (ocEM.ErrorFlag)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                }
                // The new record's id is found with the same image, event, creator and bSTDId
                // values used to store it, so the lookup depends on those values matching the
                // stored row.
                DataTable mDT = ocEM.GetSaveTheDateId(vImageName, vEventId, vCreatedBy, bSTDId);
                if (mDT == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }
                int vMaxSTDId = 0;
                // The last row read wins; with no rows vMaxSTDId stays 0 and the call still
                // reports Success "1".
                foreach (DataRow dr in mDT.Rows)
                {
                    vMaxSTDId = Convert.ToInt32(dr["STDId"]);
                }

                // Success and data are both strings, e.g. {"Success":"1","data":"42"} when the
                // lookup returns STDId 42.
                Dictionary<string, string> objRes1 = new Dictionary<string, string>();
                objRes1.Add("Success", "1");
                objRes1.Add("data", Convert.ToString(vMaxSTDId));
                return giveJson(objRes1);
            }
            catch (Exception ex)
            {
                // Unlike the read methods, failure still returns JSON: Success "0" with the
                // prefixed error text as data, besides setting the error fields.
                cErrorFlag = true;
                cErrorLog = "StoreSaveTheDate :" + ex.Message;
                Dictionary<string, string> objRes2 = new Dictionary<string, string>();
                objRes2.Add("Success", "0");
                objRes2.Add("data", cErrorLog);
                return giveJson(objRes2);
            }
        }
        public string StoreSaveTheDateJson(int vSTDId, string vSTDJson)
        {
            try
            {
                ClearErrors();
                // vSTDJson is expected to be a JSON array of objects carrying the keys read below;
                // a malformed string makes the import throw, which is reported as Success "0".
                JsonArray mSTDDetails = JsonConvert.Import<JsonArray>(vSTDJson);
                for (int i = 0; i < mSTDDetails.Length; i++)
                {
                    // Each element is written back to text and parsed again as a JsonObject,
                    // giving keyed access to its fields.
                    JsonObject obj = JsonConvert.Import<JsonObject>(mSTDDetails[i].ToString());
                    string vData = Convert.ToString(obj["Data"]);
                    string vImageSize = Convert.ToString(obj["ImageSize"]);
                    string vImageFont = Convert.ToString(obj["ImageFont"]);
                    string vImageColor = Convert.ToString(obj["ImageColor"]);
                    string vImagehorizonX = Convert.ToString(obj["ImagehorizonX"]);
                    string vImageverticalY = Convert.ToString(obj["ImageverticalY"]);
                    // ImageFlag is passed on as a string here, whereas the read methods convert it
                    // to an int.
                    string vImageFlag = Convert.ToString(obj["ImageFlag"]);
                    bool mResult = ocEM.StoreSaveTheDateDetails(vSTDId, vData, vImageSize, vImageFont, vImageColor, vImagehorizonX, vImageverticalY, vImageFlag);
                    // Processing stops at the first element whose store fails. Elements stored
                    // before it are not undone here, so a failure can leave part of the array
                    // saved.
                    if (!mResult)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                }
                // An empty array stores nothing and still reports Success "1", with the given
                // vSTDId as data.
                Dictionary<string, string> objRes1 = new Dictionary<string, string>();
                objRes1.Add("Success", "1");
                objRes1.Add("data", Convert.ToString(vSTDId));
                return giveJson(objRes1);
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "StoreSaveTheDateJson :" + ex.Message;
                Dictionary<string, string> objRes2 = new Dictionary<string, string>();
                objRes2.Add("Success", "0");
                objRes2.Add("data", cErrorLog);
                return giveJson(objRes2);
            }
        }
        public string GetSaveTheDate(int vEventId)
        {
            try
            {
                ClearErrors();
                // Reads the event's own save-the-date records, each with a favourite flag and a
                // selected flag.
                DataTable mDT = ocEM.GetSaveTheDate(vEventId);
                if (mDT == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }
                int vSTDId = 0;
                string vSTDImage = string.Empty;

                List<Dictionary<string, string>> SaveTheDateList = new List<Dictionary<string, string>>();
                Dictionary<string, string> SaveTheDate;
                foreach (DataRow dr in mDT.Rows)
                {
                    SaveTheDate = new Dictionary<string, string>();
                    vSTDId = Convert.ToInt32(dr["STDId"]);
                    vSTDImage = Convert.ToString(dr["STDImage"]);
                    int vFavoriteFlag = Convert.ToInt32(dr["FavoriteFlag"]);
                    int vSelectedFlag = Convert.ToInt32(dr["SelectedFlag"]);
                    SaveTheDate.Add("STDId", Convert.ToString(vSTDId));
                    SaveTheDate.Add("STDImage", vSTDImage);

                    string vImgUrl = string.Empty;
                    if (vSTDImage != "")
                    {
                        string vImgPath = ocComm.GetURL() + "SaveTheDate";
                        // Event images sit in a per-event folder: event 12 with image "c.jpg"
                        // gives GetURL() followed by "SaveTheDate//12//c.jpg".
                        vImgUrl = vImgPath + "//" + vEventId + "//" + vSTDImage;
                    }
                    SaveTheDate.Add("ImageURL", vImgUrl);
                    // Both flags are read as ints and written back as strings, so 1 appears as
                    // "1"; DBNull in either column throws and fails the call.
                    SaveTheDate.Add("FavoriteFlag", Convert.ToString(vFavoriteFlag));
                    SaveTheDate.Add("SelectedFlag", Convert.ToString(vSelectedFlag));

                    SaveTheDateList.Add(SaveTheDate);
                }

                Dictionary<string, object> objRes = new Dictionary<string, object>();
                objRes.Add("STDs", SaveTheDateList);
                return giveJson(objRes);
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetSaveTheDate :" + ex.Message;
                return string.Empty;
            }
        }
        public string GetEventSTDDetails(int vSTDId, int vEventId)
        {
            try
            {
                ClearErrors();
                // The background is read before the details because its single file and id apply
                // to every detail row.
                DataTable backgroundDT = ocEM.GetSTDBackgroundImage(vSTDId, vEventId);
                if (backgroundDT == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }
                int vBackgroundSTDId = 0;
                string vSTDBackground = string.Empty;
                // Only the last row's StdId and StdBack are kept; with no rows the id stays 0 and
                // the background stays empty.
                foreach (DataRow dr in backgroundDT.Rows)
                {
                    vBackgroundSTDId = Convert.ToInt32(dr["StdId"]);
                    vSTDBackground = Convert.ToString(dr["StdBack"]);
                }

                // Details are fetched by vSTDId alone, whereas the background lookup also takes
                // vEventId.
                DataTable mDT = ocEM.GetEventSTDDetails(vSTDId);
                if (mDT == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }
                List<Dictionary<string, string>> STDDetailsList = new List<Dictionary<string, string>>();
                Dictionary<string, string> STDDetails;
                foreach (DataRow data in mDT.Rows)
                {
                    STDDetails = new Dictionary<string, string>();
                    string vDataText = Convert.ToString(data["DataText"]);
                    string vImageSize = Convert.ToString(data["ImageSize"]);
                    string vImageFont = Convert.ToString(data["ImageFont"]);
                    string vImageColor = Convert.ToString(data["ImageColor"]);
                    string vImagehorizonX = Convert.ToString(data["ImagehorizonX"]);
                    string vImageverticalY = Convert.ToString(data["ImageverticalY"]);
                    int vImageFlag = Convert.ToInt32(data["ImageFlag"]);
                    
                    // Every flag value, 2 and 4 included, takes Data straight from the stored
                    // DataText; no names or fixed text are substituted here, unlike in
                    // GetSaveTheDateDateils.
                    if (vImageFlag == 2)
                    {
                        STDDetails.Add("Data", vDataText);
                    }
                    else if (vImageFlag == 4)
                    {
                        STDDetails.Add("Data", vDataText);
                    }
                    else
                    {
                        STDDetails.Add("Data", vDataText);
                    }
                    
                    STDDetails.Add("ImageSize", vImageSize);
                    STDDetails.Add("ImageFont", vImageFont);
                    STDDetails.Add("ImageColor", vImageColor);
                    STDDetails.Add("ImagehorizonX", vImagehorizonX);
                    STDDetails.Add("ImageverticalY", vImageverticalY);
                    STDDetails.Add("ImageFlag", Convert.ToString(vImageFlag));

                    string vImgUrl = string.Empty;
                    // The URL comes from the single background found above, so all rows share the
                    // same ImageURL, and all are empty when none was found.
                    if (vSTDBackground != "")
                    {
                        string vImgPath = ocComm.GetURL()+ "SaveTheDateBackGround";
                        vImgUrl = vImgPath + "//" + vSTDBackground;
                    }
                    STDDetails.Add("ImageURL", vImgUrl);

                    STDDetailsList.Add(STDDetails);
                }

                Dictionary<string, object> objRes = new Dictionary<string, object>();
                objRes.Add("STDDetails", STDDetailsList);
                // STDId in the result is the id from the background lookup, not the vSTDId
                // argument; it is "0" when that lookup returned no rows.
                objRes.Add("STDId", Convert.ToString(vBackgroundSTDId));
                return giveJson(objRes);
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetEventSTDDetails :" + ex.Message;
                return string.Empty;
            }
        }

        public string StoreSTDFavorite(int vSTDId, int vEventId)
        {
            try
            {
                ClearErrors();
                // Any false result is an error here, without the ErrorFlag check that
                // StoreSaveTheDate makes.
                bool mResult = ocEM.StoreSTDFavorite(vSTDId, vEventId);
                if (!mResult)
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                // data is an empty string on success because the store returns only a bool.
                Dictionary<string, string> objRes1 = new Dictionary<string, string>();
                objRes1.Add("Success", "1");
                objRes1.Add("data", "");
                return giveJson(objRes1);
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "StoreSTDFavorite :" + ex.Message;
                Dictionary<string, string> objRes2 = new Dictionary<string, string>();
                objRes2.Add("Success", "0");
                objRes2.Add("data", cErrorLog);
                return giveJson(objRes2);
            }
        }
        public string StoreSTDSelect(int vSTDId, int vEventId)
        {
            try
            {
                ClearErrors();
                // Same pattern as StoreSTDFavorite: any false from ocEM becomes Success "0" with
                // the prefixed message as data.
                bool mResult = ocEM.StoreSTDSelect(vSTDId, vEventId);
                if (!mResult)
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                Dictionary<string, string> objRes1 = new Dictionary<string, string>();
                objRes1.Add("Success", "1");
                objRes1.Add("data", "");
                return giveJson(objRes1);
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "StoreSTDSelect :" + ex.Message;
                Dictionary<string, string> objRes2 = new Dictionary<string, string>();
                objRes2.Add("Success", "0");
                objRes2.Add("data", cErrorLog);
                return giveJson(objRes2);
            }
        }
    }
}
