/*
 * Builds JSON replies for event, guest, venue and seating data, and saves guest and wedding
 * photos. Each public method resets the shared error state with ClearErrors, calls ocEM or
 * ocVenue, and treats a null table or a false result as failure by throwing that object's
 * ErrorLog. On success it turns rows into string maps and serializes them with giveJson. List
 * methods return the prefixed error as plain text, while write methods wrap it in a Success/data
 * object. Photos arrive as Base64 chunks that are staged until the last one, then saved as JPEG.
 * Table methods create numbered tables with chairs and resize them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using ErrorHandler;
using Jayrock.Json;
using Jayrock.Json.Conversion;
using System.Data.SqlClient;


namespace Event
{
    public partial class EventMgntXMLJson
    {
        // Start - For Get Occ Drink List
        public String GetOccDrink(int vOccId)
        {
            // The try covers the whole method, so any conversion error in a row fails the entire
            // list rather than skipping that row.
            try
            {
                ClearErrors();
                // A null table means the query failed; an empty table is a valid result and yields
                // an empty "Drinks" array.
                DataTable DT = ocEM.GetOccDrink(vOccId);
                if ((DT == null))
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                List<Dictionary<string, string>> Items = new List<Dictionary<string, string>>();

                Dictionary<string, string> item;

                foreach (DataRow rs in DT.Rows)
                {
                    item = new Dictionary<string, string>();
                    // Convert.ToString turns a DBNull column into an empty string, so null
                    // database values reach the JSON as "" instead of failing; ids and other
                    // numbers are sent as strings too.
                    item.Add("OccDrinkId", Convert.ToString(rs["OccDrinkId"]));

                    item.Add("OccId", Convert.ToString(rs["OccId"]));
                    item.Add("DrinkId", Convert.ToString(rs["DrinkId"]));
                    item.Add("DrinkType", Convert.ToString(rs["DrinkType"]));
                    
                    Items.Add(item);
                }

                Dictionary<string, object> JsonFinalData = new Dictionary<string, object>();
                // Wrapping the list under one key gives an object such as {"Drinks":[...]} rather
                // than a bare array.
                JsonFinalData.Add("Drinks", Items);

                return giveJson(JsonFinalData);
            }
            catch (Exception Ex)
            {
                cErrorFlag = true;
                // The failure reply is the plain text "GetOccDrink :" plus the message, not JSON,
                // so callers must tell the two kinds of reply apart.
                cErrorLog = "GetOccDrink :" + Ex.Message;
                return cErrorLog;
            }
        }
        // End - For Get Occ Drink List


        // Start - For Get Occ Dress Code List
        public String GetOccDressCode(int vOccId)
        {
            try
            {
                ClearErrors();
                // Men's and women's dress codes come from two separate queries; if either returns
                // null the whole call fails and no partial JSON is built.
                DataTable DT = ocEM.GetOccDressCodeMan(vOccId);
                if ((DT == null))
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                DataTable DT1 = ocEM.GetOccDressCodeWoman(vOccId);
                if ((DT1 == null))
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                List<Dictionary<string, string>> Items = new List<Dictionary<string, string>>();
                Dictionary<string, string> item;

                foreach (DataRow rs in DT.Rows)
                {
                    item = new Dictionary<string, string>();
                    item.Add("OccDressId", Convert.ToString(rs["OccDressId"]));

                    item.Add("OccId", Convert.ToString(rs["OccId"]));
                    item.Add("DressCodeId", Convert.ToString(rs["DressCodeId"]));
                    item.Add("DressCode", Convert.ToString(rs["DressCode"]));

                    Items.Add(item);
                }

                // The item variable is reused, but each row gets a new dictionary, so entries
                // already added to Items are not changed by the second loop.
                List<Dictionary<string, string>> Items1 = new List<Dictionary<string, string>>();
                foreach (DataRow rs in DT1.Rows)
                {
                    item = new Dictionary<string, string>();
                    item.Add("OccDressId", Convert.ToString(rs["OccDressId"]));

                    item.Add("OccId", Convert.ToString(rs["OccId"]));
                    item.Add("DressCodeId", Convert.ToString(rs["DressCodeId"]));
                    item.Add("DressCode", Convert.ToString(rs["DressCode"]));

                    Items1.Add(item);
                }

                Dictionary<string, object> JsonFinalData = new Dictionary<string, object>();
                // Reply shape: {"Man":[...],"Woman":[...]}, each entry having the same four keys.
                JsonFinalData.Add("Man", Items);
                JsonFinalData.Add("Woman", Items1);

                return giveJson(JsonFinalData);
            }
            catch (Exception Ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetOccDressCode :" + Ex.Message;
                return cErrorLog;
            }
        }
        // End - For Get Occ Dress Code List


        // Start - For enter or update Guest New Image
        public String StoreGuestImage(int vGuestId, String vImageName, String IdString, String ImagePart,String vBaseImage,String vImgPath)
        {
            // ImagePart has the form "current_total", so "2_3" is the second of three chunks.
            // Chunks of one upload share IdString. Non-final chunks are staged with
            // StoreTampImageData. The final chunk is appended to the staged text, decoded and
            // saved under vImgPath/vGuestId/vImageName, then recorded with StoreGuestImg, and the
            // staged data is removed.
            try
            {
                ClearErrors();
                // Each guest gets a sub-folder named by its id; it is created before ImagePart is
                // parsed, so even a rejected call can leave an empty folder behind.
                String folderpath = vImgPath + "//" + vGuestId;
                if (!Directory.Exists(folderpath))
                {
                    Directory.CreateDirectory(folderpath);
                }

                // A value with no underscore gives a one-element array, so Img[1] throws; a
                // non-numeric part makes Convert.ToInt32 throw. Both cases end in the catch block.
                String[] Img = ImagePart.Split('_');
                int CurrentPart = Convert.ToInt32(Img[0]);
                int TotalParts = Convert.ToInt32(Img[1]);

                

                // For a single-chunk upload only "1_1" saves the image; any other current number
                // with a total of 1 is staged as temporary data instead.
                if (TotalParts == 1)
                {
                    if (CurrentPart == TotalParts)
                    {
                        // If the image name is empty, the final chunk is accepted without writing
                        // anything and the reply is still Success 1; staged data for IdString is
                        // left in place.
                        if (vImageName != "")
                        {
                            String savepath = vImgPath + "//" + vGuestId + "//" + vImageName;
                            // Throws before any file is written when the resolved save path lies
                            // outside the guest folder, for example when the image name contains
                            // "..".
                            EnsurePathInFolder(folderpath, savepath);
                            // The decoded picture is copied into a new Bitmap and always written
                            // in JPEG format, whatever extension vImageName carries; an existing
                            // file with that name is overwritten.
                            using (Image imgPhoto = Base64ToImage(vBaseImage))
                            using (Bitmap bitmap = new Bitmap(imgPhoto))
                            {
                                using (Bitmap bmpCopy = new Bitmap(bitmap))
                                {
                                    bmpCopy.Save(savepath, ImageFormat.Jpeg);
                                }
                            }

                            // The database record is written only after the file exists, so if
                            // this call fails the saved file stays on disk while the catch block
                            // discards the staged chunks.
                            bool bln = ocEM.StoreGuestImg(vGuestId, vImageName);
                            if (!bln)
                            {
                                throw new Exception(ocEM.ErrorLog);
                            }

                            // Clearing the staged chunks once the save has worked means a later
                            // upload with the same IdString does not start with old text in front
                            // of it.
                            bool bln1 = ocEM.DeleteTampImgData(IdString);
                            if (!bln1)
                            {
                                throw new Exception(ocEM.ErrorLog);
                            }
                        }
                    }
                    else
                    {
                        // This branch stores the chunk text only; nothing about its position is
                        // kept, so order depends entirely on how GetTampImgData returns rows.
                        bool bln = ocEM.StoreTampImageData(IdString, vBaseImage);
                        if (!bln)
                        {
                            throw new Exception(ocEM.ErrorLog);
                        }
                    }
                }
                else
                {
                    // Every call for a multi-chunk upload reads the staged chunks, although they
                    // are used only when this call carries the last part.
                    DataTable DT = ocEM.GetTampImgData(IdString);
                    if ((DT == null))
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }

                    String getData = String.Empty;   // Get all string from table
                    // Chunks are joined in the row order returned by GetTampImgData; the Base64
                    // text decodes only if that order matches the upload order.
                    foreach (DataRow rs in DT.Rows)
                    {
                        getData = getData + Convert.ToString(rs["ImgData"]);
                    }

                  

                    // The final part is the one whose current number equals the total, such as
                    // "3_3". With staged rows "AAA" and "BBB" and vBaseImage "CCC", the decoded
                    // text is "AAABBBCCC".
                    if (CurrentPart == TotalParts)
                    {
                        if (vImageName != "")
                        {
                            String ImageData = getData + vBaseImage;
                            String savepath = vImgPath + "//" + vGuestId + "//" + vImageName;
                            EnsurePathInFolder(folderpath, savepath);

                            using (Image imgPhoto = Base64ToImage(ImageData))
                            using (Bitmap bitmap = new Bitmap(imgPhoto))
                            {
                                using (Bitmap bmpCopy = new Bitmap(bitmap))
                                {
                                    bmpCopy.Save(savepath, ImageFormat.Jpeg);
                                }
                            }

                            bool bln = ocEM.StoreGuestImg(vGuestId, vImageName);
                            if (!bln)
                            {
                                throw new Exception(ocEM.ErrorLog);
                            }

                            bool bln1 = ocEM.DeleteTampImgData(IdString);
                            if (!bln1)
                            {
                                throw new Exception(ocEM.ErrorLog);
                            }
                        }
                    }
                    else
                    {
                        // A part number above the total, such as "4_3", also lands here and is
                        // staged, because only equality triggers the save.
                        bool bln = ocEM.StoreTampImageData(IdString, vBaseImage);
                        if (!bln)
                        {
                            throw new Exception(ocEM.ErrorLog);
                        }
                    }
                }

                // The same success reply is sent for a staged chunk and for the final save; "data"
                // is empty in both cases.
                Dictionary<string, string> ResultItem = new Dictionary<string, string>();
                ResultItem.Add("Success", "1");
                ResultItem.Add("data", "");
                return giveJson(ResultItem);
            }
            catch (Exception Ex)
            {
                // Any failure, including a bad ImagePart or undecodable Base64, discards every
                // chunk staged under IdString, so the upload has to start again from the first
                // part. If this cleanup fails too, its exception leaves the method instead of a
                // JSON reply.
                bool bln1 = ocEM.DeleteTampImgData(IdString);
                if (!bln1)
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                cErrorFlag = true;
                cErrorLog = "StoreGuestImage :" + Ex.Message;

                // Unlike the list methods, this failure reply is JSON:
                // {"Success":"0","data":"StoreGuestImage :..."}.
                Dictionary<string, string> ResultItem = new Dictionary<string, string>();
                ResultItem.Add("Success", "0");
                ResultItem.Add("data", cErrorLog);
                return giveJson(ResultItem);
            }
        }

        // End - For enter or update Guest New Image

        // Start - For Get Customer Event List
        public String GetUserEventList(String vMobileNumber)
        {
            try
            {
                ClearErrors();
                // Events are looked up by the mobile number string exactly as passed; no
                // formatting happens here.
                DataTable DT = ocEM.GetUserEventList(vMobileNumber);
                if ((DT == null))
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                List<Dictionary<string, string>> Items = new List<Dictionary<string, string>>();

                Dictionary<string, string> item;

                foreach (DataRow rs in DT.Rows)
                {
                    item = new Dictionary<string, string>();
                    // WeddingInfoId is needed as an int to name the image folder in the URL; a
                    // DBNull there throws and fails the whole list.
                    int vWeddingId  = Convert.ToInt32(rs["WeddingInfoId"]);
                    item.Add("AccountId", Convert.ToString(rs["AccountId"]));
                    item.Add("EventName", Convert.ToString(rs["EventName"]));
                    // The event date is split into a two-digit day and a "MM yyyy" string, both
                    // formatted with the current culture; a null date throws.
                    item.Add("EventDay", Convert.ToDateTime(rs["EventDate"]).ToString("dd"));
                    item.Add("EventMonth", Convert.ToDateTime(rs["EventDate"]).ToString("MM yyyy"));
                    String ImageName = Convert.ToString(rs["WeddingImage"]);
                    String ImageURL = String.Empty;
                    // An empty image name gives an empty ImageURL rather than a link to the bare
                    // folder.
                    if (ImageName != "")
                    {
                        // The URL follows the same folder layout StoreWeddingImage writes to: the
                        // base from ocComm.GetURL(), then "WeddingImage//", the wedding id and the
                        // file name.
                        String URL = ocComm.GetURL() + "WeddingImage//" + vWeddingId;
                        ImageURL = URL + "//" + ImageName;
                    }
                    item.Add("ImageURL", ImageURL);

                    Items.Add(item);
                }

                Dictionary<string, object> JsonFinalData = new Dictionary<string, object>();
                JsonFinalData.Add("EventList", Items);

                return giveJson(JsonFinalData);
            }
            catch (Exception Ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetUserEventList :" + Ex.Message;
                return cErrorLog;
            }
        }
        // End - For Get Customer Event List

        // Start - For enter or update Wedding Image
        public String StoreWeddingImage(int vWeddingId, String vImageName, String IdString, String ImagePart, String vBaseImage, String vImgPath)
        {
            // Follows the same chunk protocol as StoreGuestImage, but the folder is keyed by
            // vWeddingId and the final image is recorded with StoreWeddingImg. Both methods use
            // one staging store addressed only by IdString, so two uploads must not share an
            // IdString.
            try
            {
                ClearErrors();
                // The folder is created as soon as the method runs, before the part string is
                // checked.
                String folderpath = vImgPath + "//" + vWeddingId;
                if (!Directory.Exists(folderpath))
                {
                    Directory.CreateDirectory(folderpath);
                }

                // A malformed part string throws here and is handled by the catch block, which
                // also clears staged data.
                String[] Img = ImagePart.Split('_');
                int CurrentPart = Convert.ToInt32(Img[0]);
                int TotalParts = Convert.ToInt32(Img[1]);



                // "1_1" saves straight away; any other current number with a total of 1 is only
                // staged.
                if (TotalParts == 1)
                {
                    if (CurrentPart == TotalParts)
                    {
                        // An empty name on the final chunk skips the save and the record, yet the
                        // reply is still Success 1.
                        if (vImageName != "")
                        {
                            String savepath = vImgPath + "//" + vWeddingId + "//" + vImageName;
                            // Rejects image names that resolve outside the wedding folder before
                            // the file is written.
                            EnsurePathInFolder(folderpath, savepath);
                            using (Image imgPhoto = Base64ToImage(vBaseImage))
                            using (Bitmap bitmap = new Bitmap(imgPhoto))
                            {
                                using (Bitmap bmpCopy = new Bitmap(bitmap))
                                {
                                    bmpCopy.Save(savepath, ImageFormat.Jpeg);
                                }
                            }

                            // Runs only after the JPEG file exists; a false result leaves the file
                            // but fails the call.
                            bool bln = ocEM.StoreWeddingImg(vWeddingId, vImageName);
                            if (!bln)
                            {
                                throw new Exception(ocEM.ErrorLog);
                            }

                            bool bln1 = ocEM.DeleteTampImgData(IdString);
                            if (!bln1)
                            {
                                throw new Exception(ocEM.ErrorLog);
                            }
                        }
                    }
                    else
                    {
                        bool bln = ocEM.StoreTampImageData(IdString, vBaseImage);
                        if (!bln)
                        {
                            throw new Exception(ocEM.ErrorLog);
                        }
                    }
                }
                else
                {
                    // Reads the text staged so far for this IdString, in the row order the data
                    // layer returns.
                    DataTable DT = ocEM.GetTampImgData(IdString);
                    if ((DT == null))
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }

                    String getData = String.Empty;   // Get all string from table
                    foreach (DataRow rs in DT.Rows)
                    {
                        getData = getData + Convert.ToString(rs["ImgData"]);
                    }



                    if (CurrentPart == TotalParts)
                    {
                        if (vImageName != "")
                        {
                            // The staged text comes first and this call's chunk is added last to
                            // form the whole Base64 string.
                            String ImageData = getData + vBaseImage;
                            String savepath = vImgPath + "//" + vWeddingId + "//" + vImageName;
                            EnsurePathInFolder(folderpath, savepath);

                            using (Image imgPhoto = Base64ToImage(ImageData))
                            using (Bitmap bitmap = new Bitmap(imgPhoto))
                            {
                                using (Bitmap bmpCopy = new Bitmap(bitmap))
                                {
                                    // Written as JPEG regardless of the source format or the
                                    // name's extension.
                                    bmpCopy.Save(savepath, ImageFormat.Jpeg);
                                }
                            }

                            bool bln = ocEM.StoreWeddingImg(vWeddingId, vImageName);
                            if (!bln)
                            {
                                throw new Exception(ocEM.ErrorLog);
                            }

                            bool bln1 = ocEM.DeleteTampImgData(IdString);
                            if (!bln1)
                            {
                                throw new Exception(ocEM.ErrorLog);
                            }
                        }
                    }
                    else
                    {
                        // Non-final chunks are appended to the staging store, and the reply is
                        // Success 1.
                        bool bln = ocEM.StoreTampImageData(IdString, vBaseImage);
                        if (!bln)
                        {
                            throw new Exception(ocEM.ErrorLog);
                        }
                    }
                }

                Dictionary<string, string> ResultItem = new Dictionary<string, string>();
                ResultItem.Add("Success", "1");
                ResultItem.Add("data", "");
                return giveJson(ResultItem);
            }
            catch (Exception Ex)
            {
                // Every failure path clears the staged chunks for IdString; a failed cleanup
                // throws out of the method.
                bool bln1 = ocEM.DeleteTampImgData(IdString);
                if (!bln1)
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                cErrorFlag = true;
                cErrorLog = "StoreWeddingImage :" + Ex.Message;

                // Failure reply: {"Success":"0","data":"StoreWeddingImage :..."}.
                Dictionary<string, string> ResultItem = new Dictionary<string, string>();
                ResultItem.Add("Success", "0");
                ResultItem.Add("data", cErrorLog);
                return giveJson(ResultItem);
            }
        }

        // End - For enter or update Wedding Image

        // Start Occassionwise User
        public String OccassionwiseUser(int vOccId,int vEventId)
        {
            try
            {
                ClearErrors();
                // Rows are the guests of one occasion within one event.
                DataTable DT = ocEM.OccassionwiseUser(vOccId,vEventId);
                if ((DT == null))
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                List<Dictionary<string, string>> Items = new List<Dictionary<string, string>>();
                Dictionary<string, string> item;

                foreach (DataRow rs in DT.Rows)
                {
                    item = new Dictionary<string, string>();

                    item.Add("OccId", Convert.ToString(rs["OccId"]));
                    item.Add("UserId", Convert.ToString(rs["UserId"]));
                    // UserId is read as an int to name the guest image folder; a DBNull value
                    // throws and fails the whole list.
                    int GuestId = Convert.ToInt32(rs["UserId"]);
                    item.Add("FirstName", Convert.ToString(rs["FirstName"]));
                    item.Add("LastName", Convert.ToString(rs["LastName"]));
                    item.Add("CompCount", Convert.ToString(rs["CompCount"]));
                    item.Add("GuestType", Convert.ToString(rs["GuestType"]));
                    String ImageName = Convert.ToString(rs["GuestImage"]);
                    String ImageURL = String.Empty;
                    if (ImageName != "")
                    {
                        // The URL uses the same folder naming as StoreGuestImage: "GuestImage//",
                        // the guest id, then the file name.
                        String URL = ocComm.GetURL() + "GuestImage//" + GuestId;
                        ImageURL = URL + "//" + ImageName;
                    }
                    item.Add("ImageURL", ImageURL);

                    Items.Add(item);
                }

                Dictionary<string, object> JsonFinalData = new Dictionary<string, object>();
                JsonFinalData.Add("OccUser", Items);

                return giveJson(JsonFinalData);
            }
            catch (Exception Ex)
            {
                cErrorFlag = true;
                cErrorLog = "OccassionwiseUser :" + Ex.Message;
                // Besides setting the shared error fields, this method passes the message and the
                // event id to ocError.GetErrorMessage under "Wedding" before returning the plain
                // text.
                ocError.GetErrorMessage(cErrorLog + " EventId :" + vEventId, "Wedding");
                return cErrorLog;
            }
        }
        // End Occassion wise User

        // Start Filtered Guest List
        public String GetFilterGuest(int vGuestStatus, int vMenuId, int vDrinkId, int vOccId, int vEventId)
        {
            try
            {

                ClearErrors();
                // All five filter values go straight to the data layer; how each one narrows the
                // list is decided there.
                DataTable DT = ocEM.GetFilterGuest(vGuestStatus, vMenuId, vDrinkId, vOccId, vEventId);

                if ((DT == null))
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                List<Dictionary<string, string>> Items = new List<Dictionary<string, string>>();
                Dictionary<string, string> item;

                foreach (DataRow rs in DT.Rows)
                {
                    item = new Dictionary<string, string>();

                    item.Add("OccId", Convert.ToString(rs["OccId"]));
                    item.Add("UserId", Convert.ToString(rs["UserId"]));
                    int GuestId = Convert.ToInt32(rs["UserId"]);
                    item.Add("FirstName", Convert.ToString(rs["FirstName"]));
                    item.Add("LastName", Convert.ToString(rs["LastName"]));
                    // Same fields as OccassionwiseUser except that GuestType is left out.
                    item.Add("CompCount", Convert.ToString(rs["CompCount"]));
                    String ImageName = Convert.ToString(rs["GuestImage"]);
                    String ImageURL = String.Empty;
                    if (ImageName != "")
                    {
                        String URL = ocComm.GetURL() + "GuestImage//" + GuestId;
                        ImageURL = URL + "//" + ImageName;
                    }
                    item.Add("ImageURL", ImageURL);

                    Items.Add(item);
                }

                Dictionary<string, object> JsonFinalData = new Dictionary<string, object>();
                // Uses the same "OccUser" key as OccassionwiseUser, so both replies can be read
                // the same way.
                JsonFinalData.Add("OccUser", Items);

                return giveJson(JsonFinalData);
            }
            catch (Exception Ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetFilterGuest :" + Ex.Message;
                // Failures are also passed to ocError with the event id, as in OccassionwiseUser.
                ocError.GetErrorMessage(cErrorLog + " EventId :" + vEventId, "Wedding");
                return cErrorLog;
            }
        }
        // End Filtered Guest List

        // Start Venue By Name Like
        public String VenueNameLike(String vVenueName)
        {
            try
            {

                ClearErrors();
                // The data comes from ocVenue rather than ocEM, so the error text is taken from
                // ocVenue.ErrorLog.
                DataTable DT = ocVenue.VenueNameLike(vVenueName);
                if ((DT == null))
                {
                    throw new Exception(ocVenue.ErrorLog);
                }

                List<Dictionary<string, string>> Items = new List<Dictionary<string, string>>();
                Dictionary<string, string> item;

                foreach (DataRow rs in DT.Rows)
                {
                    item = new Dictionary<string, string>();

                    item.Add("VenueId", Convert.ToString(rs["VenueId"]));
                    item.Add("VenueName", Convert.ToString(rs["VenueName"]));
                    item.Add("VenueAddress", Convert.ToString(rs["VenueAddress"]));
                    item.Add("City", Convert.ToString(rs["City"]));
                    item.Add("ContactNo", Convert.ToString(rs["ContactNo"]));
                    // VenuePhoto is sent as stored; no URL is built, unlike the guest and wedding
                    // images.
                    item.Add("VenuePhoto", Convert.ToString(rs["VenuePhoto"]));

                    Items.Add(item);
                }

                Dictionary<string, object> JsonFinalData = new Dictionary<string, object>();
                JsonFinalData.Add("Venue", Items);

                return giveJson(JsonFinalData);
            }
            catch (Exception Ex)
            {
                cErrorFlag = true;
                cErrorLog = "VenueNameLike :" + Ex.Message;
                return cErrorLog;
            }
        }
        // End Venue By Name Like


        // Start Venue By Address Like
        public String VenueAddressLike(String vVenueAdd)
        {
            try
            {

                ClearErrors();
                // Same reply shape as VenueNameLike under the key "Venue"; only the search done by
                // ocVenue differs.
                DataTable DT = ocVenue.VenueAddressLike(vVenueAdd);
                if ((DT == null))
                {
                    throw new Exception(ocVenue.ErrorLog);
                }

                List<Dictionary<string, string>> Items = new List<Dictionary<string, string>>();
                Dictionary<string, string> item;

                foreach (DataRow rs in DT.Rows)
                {
                    item = new Dictionary<string, string>();

                    item.Add("VenueId", Convert.ToString(rs["VenueId"]));
                    item.Add("VenueName", Convert.ToString(rs["VenueName"]));
                    item.Add("VenueAddress", Convert.ToString(rs["VenueAddress"]));
                    item.Add("City", Convert.ToString(rs["City"]));
                    item.Add("ContactNo", Convert.ToString(rs["ContactNo"]));
                    item.Add("VenuePhoto", Convert.ToString(rs["VenuePhoto"]));

                    Items.Add(item);
                }

                Dictionary<string, object> JsonFinalData = new Dictionary<string, object>();
                JsonFinalData.Add("Venue", Items);

                return giveJson(JsonFinalData);
            }
            catch (Exception Ex)
            {
                cErrorFlag = true;
                cErrorLog = "VenueAddressLike :" + Ex.Message;
                return cErrorLog;
            }
        }
        // End Venue  By Address Like

        // Start Occ Wise Guest Count
        public String OccUserCount(int vOccId,int vEventId)
        {
            try
            {
                ClearErrors();

                int NoOfGuest = ocEM.OccUserCount(vOccId,vEventId);
                // Zero is both a valid count and the data layer's failure value, so ErrorFlag
                // tells "no guests", which returns {"UserCount":"0"}, from a failed query.
                if (NoOfGuest == 0)
                {
                    if (ocEM.ErrorFlag)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                }

                Dictionary<string, string> ResultItem = new Dictionary<string, string>();
                ResultItem.Add("UserCount", Convert.ToString(NoOfGuest));
                return giveJson(ResultItem);
            }
            catch (Exception Ex)
            {
                cErrorFlag = true;
                cErrorLog = "OccUserCount :" + Ex.Message;
                ocError.GetErrorMessage(cErrorLog + " EventId :" + vEventId, "Wedding");
                return cErrorLog;
            }
        }
        // End Occ Wise Guest Count

        // Start For Store Occ Table and Table Master Data
        public String StoreOccWiseTable(int vOccId, int vTableType, int vNoOfTable, int vChairsPerTable, int vCreatedBy,int vEventId)
        {
            try
            {
                ClearErrors();

                // One timestamp is taken and passed to every insert and lookup, because the new
                // ids are found again by matching all stored values, including this time.
                DateTime TableDateTime = DateTime.Now;

                bool bln = ocEM.StoreEventTable(vOccId, vTableType, vNoOfTable, vChairsPerTable, vCreatedBy, TableDateTime, vEventId);
                if (!bln)
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                // If no id is found and no error flag is set, the method carries on with 0 as the
                // table group id.
                int vTableId = ocEM.GetEventTableId(vOccId, vTableType, vNoOfTable, vChairsPerTable, vCreatedBy, TableDateTime,vEventId);
                if (vTableId == 0)
                {
                    if (ocEM.ErrorFlag)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                }

                // Numbering continues from the last table name stored for this occasion and event;
                // an empty name without an error flag means there are no tables yet.
                String TableName = ocEM.GetLastTableNameByOccId(vOccId,vEventId);
                if (TableName == String.Empty)
                {
                    if (ocEM.ErrorFlag)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                }

                int NumberCount = 0;
                int tbCount = 1;
                if (TableName == String.Empty)
                {
                    NumberCount = 1;
                }
                else
                {
                    // Remove(0, 5) drops the first five characters. For "Table 7" this leaves "
                    // 7", which Convert.ToInt32 accepts because leading white space is allowed,
                    // giving 7 and then 8. A name in any other form throws.
                    String Num = TableName.Remove(0, 5);
                    NumberCount = Convert.ToInt32(Num);
                    NumberCount++;
                }

                // Example: last name "Table 7", vNoOfTable 3 and vChairsPerTable 4 give Tables 8,
                // 9 and 10, each with chairs 1 to 4, for 12 chair rows. With vNoOfTable at 0 or
                // below, only the group row is stored.
                while (tbCount <= vNoOfTable)
                {

                    String vTableName = "Table " + NumberCount;
                    bln = ocEM.StoreTableMaster(vTableId, vTableName, vEventId, vChairsPerTable, vCreatedBy, TableDateTime,vTableType);
                    if (!bln)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }

                    // The new table's id is found again by matching all the values just stored, so
                    // it is needed before its chairs can be linked.
                    int vTableMasterId = ocEM.GetTableMasterId(vTableId, vTableName, vEventId, vChairsPerTable, vCreatedBy, TableDateTime,vTableType);
                    if (vTableMasterId == 0)
                    {
                        if (ocEM.ErrorFlag)
                        {
                            throw new Exception(ocEM.ErrorLog);
                        }
                    }

                    int ckCount = 1;
                    while (ckCount <= vChairsPerTable)
                    {
                        // Chair numbers restart at 1 for each table, and the second argument is
                        // always 0 here.
                        bln = ocEM.StoreTableChairs(vTableMasterId, 0, ckCount);
                        if (!bln)
                        {
                            throw new Exception(ocEM.ErrorLog);
                        }
                        ckCount++;
                    }

                    NumberCount++;
                    tbCount++;
                }

                Dictionary<string, string> ResultItem = new Dictionary<string, string>();
                ResultItem.Add("Success", "1");
                ResultItem.Add("data", "");
                return giveJson(ResultItem);
            }
            catch (Exception Ex)
            {
                // Rows stored before the failure are not removed by this method, so a partial set
                // of tables or chairs can remain.
                cErrorFlag = true;
                cErrorLog = "StoreOccWiseTable :" + Ex.Message;
                ocError.GetErrorMessage(cErrorLog + " EventId :" + vEventId, "Wedding");

                Dictionary<string, string> ResultItem = new Dictionary<string, string>();
                ResultItem.Add("Success", "0");
                ResultItem.Add("data", cErrorLog);
                return giveJson(ResultItem);
            }
        }
        // End For Store Occ Table and Table Master Data

        // Start Update Table Master 
        public String UpdateTable(int vTableId, int vTableTypeId, int vNoOfChair, int vUpdatedBy)
        {
            // Compares the stored type and chair count with the requested ones and takes one of
            // five paths. Chairs are added by numbering on from the highest existing number.
            // Chairs are removed by marking them invalid, and only when no chair on the table is
            // assigned.
            try
            {
                ClearErrors();

                DataTable DT = ocEM.GetTableDetails(vTableId);
                if ((DT == null))
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                int vOldTableType = 0;
                int vOldNoOfChairs = 0;
                // If several rows come back the last one wins; if none come back both values stay
                // 0, so any positive request counts as an increase.
                foreach (DataRow rs in DT.Rows)
                {
                    vOldTableType = Convert.ToInt32(rs["TableTypeId"]);
                    vOldNoOfChairs = Convert.ToInt32(rs["NoOfChair"]);
                }

                // Table type changes and chairs increase //
                if (vOldTableType != vTableTypeId && vOldNoOfChairs < vNoOfChair)
                {
                    // The table row is updated before any chairs are created, so a failure while
                    // adding chairs leaves the new count with fewer chair rows.
                    bool bln = ocEM.UpdateTable(vTableId, vTableTypeId, vNoOfChair, vUpdatedBy);
                    if (!bln)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }

                    // Example: 6 chairs raised to 8 gives 2 new chairs.
                    int NewChairCount = vNoOfChair - vOldNoOfChairs;

                    // Now Create New Chairs

                    int vLastChairNo = ocEM.GetLastChairNoBuTableId(vTableId);
                    // Zero is both "no chairs yet" and a failure value, so ErrorFlag is checked to
                    // separate them.
                    if (vLastChairNo == 0)
                    {
                        if (ocEM.ErrorFlag)
                        {
                            throw new Exception(ocEM.ErrorLog);
                        }
                    }

                    // If the last chair number is 6, the new chairs get 7 and 8; if there are no
                    // chairs, numbering starts at 1.
                    if (vLastChairNo == 0)
                    {
                        vLastChairNo = 1;
                    }
                    else
                    {
                        vLastChairNo++;
                    }

                    int chairCount = 1;
                    while (chairCount <= NewChairCount)
                    {
                        // Here chairs are linked with vTableId directly, the same id this method
                        // uses for GetTableDetails and UpdateTable.
                        bln = ocEM.StoreTableChairs(vTableId, 0, vLastChairNo);
                        if (!bln)
                        {
                            throw new Exception(ocEM.ErrorLog);
                        }
                        chairCount++;
                        vLastChairNo++;
                    }
                }

                    // Table type changes and chairs decrease //
                else if (vOldTableType != vTableTypeId && vOldNoOfChairs > vNoOfChair)
                {
                    // Any returned row means a chair on this table is assigned. In that case
                    // nothing is changed and the reply is Success 0 with a message; UpdateTableYes
                    // makes the same change without this check.
                    DataTable DT1 = ocEM.CheckTableChairAssign(vTableId);
                    if ((DT1 == null))
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }

                    if (DT1.Rows.Count == 0)
                    {
                        bool bln = ocEM.UpdateTable(vTableId, vTableTypeId, vNoOfChair, vUpdatedBy);
                        if (!bln)
                        {
                            throw new Exception(ocEM.ErrorLog);
                        }

                        // Start For Delete Chairs //
                        DataTable DT2 = ocEM.GetChairList(vTableId);
                        if ((DT2 == null))
                        {
                            throw new Exception(ocEM.ErrorLog);
                        }

                        // Example: 8 chairs cut to 5 gives 3. The first three chairs in
                        // GetChairList order are marked invalid, which are not necessarily the
                        // highest numbered.
                        int DelCount = vOldNoOfChairs - vNoOfChair;

                        int chairCount = 1;
                        foreach (DataRow rs in DT2.Rows)
                        {
                            int vChairId = Convert.ToInt32(rs["ChairId"]);

                            bln = ocEM.UpdateChairInvalid(vChairId);
                            if (!bln)
                            {
                                throw new Exception(ocEM.ErrorLog);
                            }

                            // The loop stops after DelCount chairs; if the list is shorter, fewer
                            // chairs are marked and no error is raised.
                            if (chairCount == DelCount)
                            {
                                break;
                            }
                            chairCount++;
                        }

                        // End For Delete Chairs //
                    }
                    else
                    {
                        Dictionary<string, string> ResultItem = new Dictionary<string, string>();
                        ResultItem.Add("Success", "0");
                        ResultItem.Add("data", "Chairs are Already Assign");
                        return giveJson(ResultItem);
                    }

                }

                    // Only the table type changes
                else if (vOldTableType != vTableTypeId && vOldNoOfChairs == vNoOfChair)
                {
                    // When only the type changes, the table row is updated and the chairs are left
                    // alone.
                    bool bln = ocEM.UpdateTable(vTableId, vTableTypeId, vNoOfChair, vUpdatedBy);
                    if (!bln)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                }

                    // Only the number of chairs increases
                else if (vOldTableType == vTableTypeId && vOldNoOfChairs < vNoOfChair)
                {
                    bool bln = ocEM.UpdateTable(vTableId, vTableTypeId, vNoOfChair, vUpdatedBy);
                    if (!bln)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }

                    // The same add-chairs steps as the first branch follow, without a change of
                    // type.
                    int NewChairCount = vNoOfChair - vOldNoOfChairs;

                    int vLastChairNo = ocEM.GetLastChairNoBuTableId(vTableId);
                    if (vLastChairNo == 0)
                    {
                        if (ocEM.ErrorFlag)
                        {
                            throw new Exception(ocEM.ErrorLog);
                        }
                    }

                    // Numbering starts at 1 for a table with no chairs, or one past the highest
                    // number otherwise.
                    if (vLastChairNo == 0)
                    {
                        vLastChairNo = 1;
                    }
                    else
                    {
                        vLastChairNo++;
                    }

                    int chairCount = 1;
                    while (chairCount <= NewChairCount)
                    {
                        bln = ocEM.StoreTableChairs(vTableId, 0, vLastChairNo);
                        if (!bln)
                        {
                            throw new Exception(ocEM.ErrorLog);
                        }
                        chairCount++;
                        vLastChairNo++;
                    }

                }

                    // Only the number of chairs decreases
                else if (vOldTableType == vTableTypeId && vOldNoOfChairs > vNoOfChair)
                {
                    // A cut in chairs is refused while any chair on the table is assigned.
                    DataTable DT1 = ocEM.CheckTableChairAssign(vTableId);
                    if ((DT1 == null))
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }

                    if (DT1.Rows.Count == 0)
                    {
                        bool bln = ocEM.UpdateTable(vTableId, vTableTypeId, vNoOfChair, vUpdatedBy);
                        if (!bln)
                        {
                            throw new Exception(ocEM.ErrorLog);
                        }

                        // Start For Delete Chairs //
                        DataTable DT2 = ocEM.GetChairList(vTableId);
                        if ((DT2 == null))
                        {
                            throw new Exception(ocEM.ErrorLog);
                        }

                        // The count to mark invalid is always positive here, because this branch
                        // needs the old count to be larger.
                        int DelCount = vOldNoOfChairs - vNoOfChair;

                        int chairCount = 1;
                        foreach (DataRow rs in DT2.Rows)
                        {
                            int vChairId = Convert.ToInt32(rs["ChairId"]);

                            bln = ocEM.UpdateChairInvalid(vChairId);
                            if (!bln)
                            {
                                throw new Exception(ocEM.ErrorLog);
                            }

                            if (chairCount == DelCount)
                            {
                                break;
                            }
                            chairCount++;
                        }

                        // End For Delete Chairs //
                    }
                    else
                    {
                        // Nothing has been written when this reply is sent, because the check runs
                        // before UpdateTable.
                        Dictionary<string, string> ResultItem = new Dictionary<string, string>();
                        ResultItem.Add("Success", "0");
                        ResultItem.Add("data", "Chairs are Already Assign");
                        return giveJson(ResultItem);
                    }

                }

                // When neither the type nor the chair count changes, no branch runs, and Success 1
                // is returned without writing anything.
                Dictionary<string, string> ResultItem1 = new Dictionary<string, string>();
                ResultItem1.Add("Success", "1");
                ResultItem1.Add("data", "");
                return giveJson(ResultItem1);
            }
            catch (Exception Ex)
            {
                cErrorFlag = true;
                cErrorLog = "UpdateTable :" + Ex.Message;
                Dictionary<string, string> ResultItem = new Dictionary<string, string>();
                ResultItem.Add("Success", "0");
                ResultItem.Add("data", cErrorLog);
                return giveJson(ResultItem);
            }
        }
        // End For Update Table Master


        // Start For Delete Chairs Forcefully
        public String UpdateTableYes(int vTableId, int vTableTypeId, int vNoOfChair, int vUpdatedBy)
        {
            try
            {
                // Applies the requested type and chair count without checking assignments. Surplus
                // chairs are then marked invalid, unassigned ones first, then others from the full
                // chair list.
                ClearErrors();

                DataTable DT = ocEM.GetTableDetails(vTableId);
                if ((DT == null))
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                int vOldTableType = 0;
                int vOldNoOfChairs = 0;
                foreach (DataRow rs in DT.Rows)
                {
                    vOldTableType = Convert.ToInt32(rs["TableTypeId"]);
                    vOldNoOfChairs = Convert.ToInt32(rs["NoOfChair"]);
                }

                // The table row is updated first; when the count grows, only this row changes and
                // no chair rows are created.
                bool bln = ocEM.UpdateTable(vTableId, vTableTypeId, vNoOfChair, vUpdatedBy);
                if (!bln)
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                // The number of chairs to remove. If the count stays the same or grows, this is 0
                // or less and no chair is made invalid.
                int vDelCount = vOldNoOfChairs - vNoOfChair;

                // chairCount is shared by both passes, so the second pass continues where the
                // first one stopped.
                int chairCount = 0;
                
                // Delete Unassigned Chairs

                DataTable DT1 = ocEM.GetEmptyChairByTableId(vTableId);
                if ((DT1 == null))
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                // start delete Chair which are not assigned
                foreach (DataRow rs in DT1.Rows)
                {
                    // The check comes before the increment, so exactly vDelCount chairs are marked
                    // if enough rows exist. Example: 8 cut to 5 with two empty chairs marks those
                    // two here and one more in the second pass.
                    if (chairCount >= vDelCount)
                    {
                        break;
                    }
                    chairCount++;
                    int vChairId = Convert.ToInt32(rs["ChairId"]);

                    bln = ocEM.UpdateChairInvalid(vChairId);
                    if (!bln)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                }
                // End delete Chair which are not assigned


                if (chairCount < vDelCount)
                {
                    // Then delete chairs from the full chair list
                    DataTable DT2 = ocEM.GetChairList(vTableId);
                    if ((DT2 == null))
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }

                    foreach (DataRow rs in DT2.Rows)
                    {
                        // The same stop test keeps the total marked across both passes at
                        // vDelCount.
                        if (chairCount >= vDelCount)
                        {
                            break;
                        }
                        chairCount++;
                        int vChairId = Convert.ToInt32(rs["ChairId"]);

                        bln = ocEM.UpdateChairInvalid(vChairId);
                        if (!bln)
                        {
                            throw new Exception(ocEM.ErrorLog);
                        }
                    }
                }

                Dictionary<string, string> ResultItem1 = new Dictionary<string, string>();
                ResultItem1.Add("Success", "1");
                ResultItem1.Add("data", "");
                return giveJson(ResultItem1);
            }
            catch (Exception Ex)
            {
                cErrorFlag = true;
                cErrorLog = "UpdateTableYes :" + Ex.Message;
                Dictionary<string, string> ResultItem = new Dictionary<string, string>();
                ResultItem.Add("Success", "0");
                ResultItem.Add("data", cErrorLog);
                return giveJson(ResultItem);
            }
        }
        // End For Delete Chairs Forcefully

        private static void EnsurePathInFolder(String vFolder, String vFilePath)
        {
            // Both paths are resolved to full form. The folder is given exactly one trailing
            // separator, so a folder ending in "12" does not also match a sibling folder "123".
            String baseFull = Path.GetFullPath(vFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            String fileFull = Path.GetFullPath(vFilePath);
            // The prefix test ignores case; any resolved file path outside the folder throws, and
            // the caller's catch block then clears the staged chunks.
            if (!fileFull.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase))
            {
                throw new Exception("Invalid image name");
            }
        }
    }
}
