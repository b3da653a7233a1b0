/*
 * Handles event edits, chunked event image uploads, occasion menu, drink and dress code choices,
 * and lookup lists, and turns each result into a JSON string. Each JSON-returning method follows
 * one pattern. It calls ClearErrors, then runs a chain of calls on ocEM, ocVenue or ocGuest, where
 * a failed call (a null table, a false result, or a zero or empty value with ErrorFlag set)
 * becomes an exception carrying that object's ErrorLog, and a catch that sets cErrorFlag and
 * cErrorLog. Write methods reply through giveJson with "Success" and "data": "1" with empty data,
 * or "0" with the prefixed error. CheckOccMenu and checkOccDrink add "2" for an item held by
 * another user, while the Get...Json lookups return the bare error text on failure. Image upload
 * keeps partial base64 chunks in a store keyed by IdString between calls and decodes and writes a
 * file only when the final chunk arrives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Jayrock.Json.Conversion;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;


namespace Event
{
    public partial class EventMgntXMLJson
    {

        /// <summary>
        /// Compares the stored event with the given values and writes only the groups that changed.
        /// The venue, name, date, time and description group resolves the venue, updates the event,
        /// reschedules tasks if the day changed, and logs the old values. Table settings are
        /// updated and logged on their own. Guests are notified when venue, date or time changed.
        /// Any exception stops the remaining steps, and this method does not undo steps already
        /// done.
        /// </summary>
        public string UpdateEventMaster(int vOccId, int vVenueId, DateTime vEventDate, DateTime vEventTime, string vEventName, string vDiscription, int vCreatedBy, int vTableType, int vNoOfTable, int vChairsPerTable, int vEventId, string vVenueName, string vVenueAdd)
        {
            try
            {
                ClearErrors();
                //Check event
                DataTable dtEvent = ocEM.GetEventDetailsById(vOccId, vEventId);
                // A null table means the lookup failed. An empty table is not rejected, so the
                // current values keep the defaults below and most real input then counts as a
                // change.
                if (dtEvent == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }


                // These start at defaults and are filled from the stored row. If several rows come
                // back, the last row's values win.
                int cEventVenueId = 0;
                string cEventName = string.Empty;
                DateTime cEventDate = new DateTime(1900, 1, 1);
                DateTime cEventTime = new DateTime(1900, 1, 1, 0, 0, 0);
                string cDiscription = string.Empty;


                int cTableType = 0;
                int cNoOfTable = 0;
                int cChairsPerTable = 0;

                foreach (DataRow drow in dtEvent.Rows)
                {
                    cEventVenueId = Convert.ToInt32(drow["VenueId"]);
                    cEventName = Convert.ToString(drow["EventName"]);
                    cEventDate = Convert.ToDateTime(drow["EventDate"]);
                    cEventTime = Convert.ToDateTime(drow["EventTime"]);
                    cDiscription = Convert.ToString(drow["Discription"]);
                    cTableType = Convert.ToInt32(drow["TableTypeId"]);
                    cNoOfTable = Convert.ToInt32(drow["NoOfTable"]);
                    cChairsPerTable = Convert.ToInt32(drow["ChairTable"]);
                }
                // DateTime.Now cut to whole seconds. This one timestamp is passed to the event
                // update, both logs and the rescheduled tasks, and its date part is the lower
                // bound for task dates.
                DateTime CurrentDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);

                // Table type, table count and chairs are not part of this test. A change to only
                // those skips venue resolution, task rescheduling and the event log.
                if (cEventVenueId != vVenueId || cEventName != vEventName || cEventDate != vEventDate || cEventTime != vEventTime || cDiscription != vDiscription)
                {
                    // With venue id 0 the venue is found or created from name and address. With id
                    // 0 and an empty name nothing is looked up, and the event is updated with
                    // venue id 0.
                    if (vVenueId == 0)
                    {
                        if (vVenueName != "")
                        {
                            // The lookup matches on both name and address, so the same name at
                            // another address leads to a new venue.
                            DataTable dtVenue = ocVenue.CheckVenueNameAdd(vVenueName, vVenueAdd);
                            if (dtVenue == null)
                            {
                                throw new Exception(ocVenue.ErrorLog);
                            }
                            // No venue with this name and address exists yet. It is created with
                            // empty extra fields, and its id is then read back using the same
                            // values.
                            if (dtVenue.Rows.Count == 0)
                            {
                                //check and Save venue
                                Boolean rValVenue = ocVenue.StoreVenueMaster(vVenueName, vVenueAdd, "", "", "", vCreatedBy);
                                if (!rValVenue)
                                {
                                    throw new Exception(ocVenue.ErrorLog);
                                }
                                vVenueId = ocVenue.GetVenueId(vVenueName, vVenueAdd, "", "", "", vCreatedBy);
                                // An id of 0 aborts only when ocVenue reports an error. Otherwise
                                // the event update goes ahead with venue 0.
                                if (vVenueId == 0)
                                {
                                    if (ocVenue.ErrorFlag)
                                    {
                                        throw new Exception(ocVenue.ErrorLog);
                                    }
                                }
                            }
                            else
                            {
                                // An existing venue matched. If several rows match, the last row's
                                // id is used.
                                foreach (DataRow drow in dtVenue.Rows)
                                {
                                    vVenueId = Convert.ToInt32(drow["VenueId"]);
                                }
                            }
                        }
                    }
                    else
                    {
                        // A given id keeps that venue and rewrites its name and address in place.
                        // An id with no rows changes nothing here, and the event is still pointed
                        // at it.
                        DataTable dtVenueDtls = ocVenue.GetVenueDetailsById(vVenueId);
                        if (dtVenueDtls == null)
                        {
                            throw new Exception(ocVenue.ErrorLog);
                        }
                        if (dtVenueDtls.Rows.Count > 0)
                        {
                            foreach (DataRow drow in dtVenueDtls.Rows)
                            {
                                string cVenueName = Convert.ToString(drow["VenueName"]);
                                string cVenueAdd = Convert.ToString(drow["VenueAddress"]);
                                // The venue row is rewritten when the name or the address differs.
                                if (cVenueName != vVenueName || cVenueAdd != vVenueAdd)
                                {
                                    bool UpdVenue = ocVenue.UpdateVanueMaster(vVenueId, vVenueName, vVenueAdd);
                                    if (!UpdVenue)
                                    {
                                        throw new Exception(ocVenue.ErrorLog);
                                    }
                                }

                            }

                        }
                    }
                    // The event row is written before any date-dependent work. A later failure
                    // leaves this update in place.
                    Boolean rVal = ocEM.UpdateEventMaster(vOccId, vVenueId, vEventDate, vEventTime, vEventName, vDiscription, vCreatedBy, CurrentDate, vEventId);
                    if (!rVal)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                    // Only a change of calendar day leads to rescheduling. A change of time alone
                    // does not.
                    if (cEventDate.Date != vEventDate.Date)
                    {
                        // When the stored date was 1900-01-01, UpdateOccPriority is called with 0
                        // for this event and occasion before the earliest occasion date is worked
                        // out.
                        if (cEventDate.ToString("yyyy-MM-dd") == "1900-01-01")
                        {
                            Boolean fPriority = ocEM.UpdateOccPriority(vEventId, vOccId, 0);
                            if (!fPriority)
                            {
                                throw new Exception(ocEM.ErrorLog);
                            }
                        }

                        // This stays 1900-01-01 when there are no occasions or every occasion is
                        // on that date. In that case the event date and the tasks below are left
                        // as they are.
                        DateTime fEventDate = new DateTime(1900, 1, 1);
                        DataTable EventOcc = ocEM.GetEventOcc(vEventId);
                        if (EventOcc == null)
                        {
                            throw new Exception(ocEM.ErrorLog);
                        }
                        // This finds the earliest real occasion date of the event and ignores
                        // occasions still on the 1900 marker. For example, occasions on the 5th
                        // and the 12th of a month give the 5th.
                        foreach (DataRow zrow in EventOcc.Rows)
                        {
                            DateTime OccDate = Convert.ToDateTime(zrow["OccDate"]);
                            if (OccDate.ToString("yyyy-MM-dd") != "1900-01-01")
                            {
                                if (fEventDate.ToString("yyyy-MM-dd") == "1900-01-01")
                                {
                                    fEventDate = OccDate.Date;
                                }
                                else
                                {
                                    if (fEventDate.Date > OccDate.Date)
                                    {
                                        fEventDate = OccDate.Date;
                                    }
                                }

                            }

                        }
                        // This overwrites the date written by the UpdateEventMaster call above
                        // with the earliest occasion date, which can differ from vEventDate.
                        if (fEventDate.ToString("yyyy-MM-dd") != "1900-01-01")
                        {
                            Boolean NEventDate = ocEM.UpdateEventDate(vEventId, fEventDate.Date);
                            if (!NEventDate)
                            {
                                throw new Exception(ocEM.ErrorLog);
                            }
                            //get Task from Default Task
                            DataTable dtTempDefault = ocEM.GetPenddingDefaultTask(vEventId);
                            // Only pending default tasks are returned here. Each is deleted and
                            // stored again with a new date, and its name, category, assignee and
                            // definition id are copied from the row.
                            if (dtTempDefault == null)
                            {
                                throw new Exception(ocEM.ErrorLog);
                            }
                            foreach (DataRow drow in dtTempDefault.Rows)
                            {
                                int cTaskid = Convert.ToInt32(drow["TaskId"]);
                                int cTaskAssignTo = Convert.ToInt32(drow["AssignToId"]);
                                int cTaskDefId = Convert.ToInt32(drow["TaskDefId"]);
                                string cTaskName = Convert.ToString(drow["TaskName"]);
                                int cTaskDaysPriority = Convert.ToInt32(drow["TaskDays"]);
                                int cTaskCategoryId = Convert.ToInt32(drow["CategoryId"]);

                                // The old task is removed before the new one is stored. If
                                // StoreTaskMgnt then fails, the task stays deleted and the method
                                // stops.
                                Boolean bDelTask = ocEM.DeleteTaskMgnt(cTaskid, vEventId);
                                if (!bDelTask)
                                {
                                    throw new Exception(ocEM.ErrorLog);
                                }
                                // A task is due TaskDays before the earliest occasion. For example,
                                // an occasion 30 days away with TaskDays 45 gives a date 15 days
                                // ago, which is then raised to today, so no task is scheduled in
                                // the past.
                                DateTime cTaskDate = fEventDate.AddDays(-cTaskDaysPriority);
                                if (cTaskDate.Date < CurrentDate.Date)
                                {
                                    cTaskDate = CurrentDate.Date;
                                }
                                // 1900-01-01 00:00 is passed for all three time arguments of the
                                // new task. The other numeric arguments are 0 and the text
                                // argument is empty.
                                DateTime AlertTime = new DateTime(1900, 1, 1, 0, 0, 0);
                                Boolean TSuccess = ocEM.StoreTaskMgnt(cTaskName, 0, cTaskDate, cTaskCategoryId, "", cTaskAssignTo, 0, vCreatedBy, CurrentDate, vEventId, AlertTime, cTaskDefId, AlertTime, AlertTime);
                                if (!TSuccess)
                                {
                                    throw new Exception(ocEM.ErrorLog);
                                }

                            }


                        }

                    }
                    // The log stores the values read before the update, not the new ones.
                    // cEventVenueId is still the old venue even when a new venue was created
                    // above.
                    Boolean LogSuccess = ocEM.StoreEventMasterlog(vOccId, cEventVenueId, cEventDate, cEventTime, cEventName, cDiscription, vCreatedBy, CurrentDate, vEventId);
                    if (!LogSuccess)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                }
                // The layout is compared by itself, so a layout change is saved even when nothing
                // at the event level changed, and the other way round.
                if (cTableType != vTableType || cChairsPerTable != vChairsPerTable || cNoOfTable != vNoOfTable)
                {
                    Boolean UpdaterVal = ocEM.UpdateEventTable(vOccId, vTableType, vNoOfTable, vChairsPerTable, vCreatedBy, CurrentDate, vEventId);
                    if (!UpdaterVal)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                    // Like the event log, this stores the old table type, count and chairs.
                    bool TableSuccess = ocEM.StoreEventTablelog(vOccId, cTableType, cNoOfTable, cChairsPerTable, vCreatedBy, CurrentDate, vEventId);
                    if (!TableSuccess)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                }


                // vVenueId here is the resolved id, so a venue created or found by name counts as
                // a change. A change of name or description alone sends nothing.
                if (cEventVenueId != vVenueId || cEventDate != vEventDate || cEventTime != vEventTime)
                {
                    // An empty name aborts only when ocEM flags an error.
                    string cEvent = ocEM.GetEventName(vEventId);
                    if (cEvent == string.Empty)
                    {
                        if (ocEM.ErrorFlag)
                        {
                            throw new Exception(ocEM.ErrorLog);
                        }
                    }
                    //Get user id for send Notification
                    DataTable dtUser = ocEM.GetEventAllAttendGuest(vOccId, vEventId);
                    if (dtUser == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                    foreach (DataRow drow in dtUser.Rows)
                    {
                        int cUserId = Convert.ToInt32(drow["UserId"]);
                        string cUserName = Convert.ToString(drow["FirstName"]) + " " + Convert.ToString(drow["LastName"]);
                        // The user who made the edit (vCreatedBy) gets no notification.
                        if (cUserId != vCreatedBy)
                        {
                            //check user notification
                            int cNotStatus = ocEM.CheckUserAttNotAttNoti(cUserId);
                            // Status 0 is an error only when ErrorFlag is set. Only status 1 leads
                            // on to a notification, and any other value skips the user.
                            if (cNotStatus == 0)
                            {
                                if (ocEM.ErrorFlag)
                                {
                                    throw new Exception(ocEM.ErrorLog);
                                }
                            }
                            if (cNotStatus == 1)
                            {
                                //get user Token
                                DataTable dtUserTolen = ocEM.GetUserToken(Convert.ToString(cUserId));
                                if (dtUserTolen == null)
                                {
                                    throw new Exception(ocEM.ErrorLog);
                                }
                                string cUserToken = string.Empty;
                                // Every non-empty token of the user gets its own notification, so
                                // a user with two tokens receives two messages.
                                foreach (DataRow urow in dtUserTolen.Rows)
                                {
                                    cUserToken = Convert.ToString(urow["UserToken"]);
                                    if (cUserToken != string.Empty)
                                    {
                                        string sdStr = "01-01-1900";
                                        string NotMsg = string.Empty;
                                        // When the new date formats as 01-01-1900, the date is
                                        // left out of the message. Otherwise it is inserted in
                                        // dd-MM-yyyy form.
                                        if (vEventDate.ToString("dd-MM-yyyy") == sdStr)
                                        {
                                            NotMsg = "Alert! Our " + vEventName + " has changed. We have updated the Venue : and Occasion Name and Time   . We look forward to seeing you there!";

                                        }
                                        else
                                        {
                                            NotMsg = "Alert! Our " + vEventName + " has changed. We have updated the Venue : " + vEventDate.ToString("dd-MM-yyyy") + " and Occasion Name and Time   . We look forward to seeing you there!";
                                        }

                                        //Sent Notification
                                        string JsonStr = ocGuest.JsonForSendNotification(vEventId, NotMsg, cUserId, "UpdateOccasion", vOccId);
                                        // A null payload aborts only with ErrorFlag set. Otherwise
                                        // the send goes ahead with it.
                                        if (JsonStr == null)
                                        {
                                            if (ocGuest.ErrorFlag)
                                            {
                                                throw new Exception(ocGuest.ErrorLog);
                                            }
                                        }

                                        // A failed send without ErrorFlag is passed over, and the
                                        // loop goes on with the next token.
                                        bool SendSuccess = ocGuest.SendNotification(cUserToken, "Update Occasion", JsonStr);
                                        if (!SendSuccess)
                                        {
                                            if (ocGuest.ErrorFlag)
                                            {
                                                throw new Exception(ocGuest.ErrorLog);
                                            }
                                        }
                                    }
                                }
                            }

                        }
                    }
                }

                // Reached only when no step threw. The reply is Success "1" with empty data.
                Dictionary<string, string> outData = new Dictionary<string, string>();
                outData.Add("Success", "1");
                outData.Add("data", "");
                return giveJson(outData);
            }
            catch (Exception excp)
            {
                // Any failure ends here, including a missing column or a value Convert cannot
                // handle. The message is prefixed with the method name and returned as Success
                // "0".
                cErrorFlag = true;
                cErrorLog = "UpdateEventMaster: " + excp.Message;
                Dictionary<string, string> outData = new Dictionary<string, string>();
                outData.Add("Success", "0");
                outData.Add("data", cErrorLog);
                return giveJson(outData);
            }
        }

        /// <summary>
        /// Serializes with Jayrock. A Dictionary&lt;string, string&gt; becomes a flat JSON object,
        /// and a dictionary holding lists of dictionaries becomes an object of arrays of objects.
        /// </summary>
        private string giveJson(object convertme)
        {
            return JsonConvert.ExportToString(convertme);
        }

        /// <summary>
        /// Receives one base64 chunk per call. Non-final chunks are stored under IdString. The
        /// final chunk is joined with the stored ones, decoded, saved as a JPEG in the event folder
        /// and recorded by name, and then the stored chunks are deleted. On failure the stored
        /// chunks are dropped, so the whole upload has to start again.
        /// </summary>
        public string StoreEventImage(int vEventId, string vImageName, string IdString, string ImagePart, string vBaseImage, string vImgPath)
        {
            try
            {
                ClearErrors();

                // Files go into a folder per event under vImgPath. For example, "img" with event
                // 42 gives "img//42". CreateDirectory runs only when the folder is missing.
                string NewCreatedPath = vImgPath + "//" + vEventId;

                if (!Directory.Exists(NewCreatedPath))
                {
                    Directory.CreateDirectory(NewCreatedPath);
                }

                // ImagePart has the form current_total, so "2_3" is the second of three chunks. A
                // value without '_' fails on SplitImgPart[1], and text that is not a number fails
                // in Convert.ToInt32; both end in the catch.
                string[] SplitImgPart = ImagePart.Split('_');
                int CurrentPart = Convert.ToInt32(SplitImgPart[0]);
                int TotalParts = Convert.ToInt32(SplitImgPart[1]);


                // A total of 1 is a single-chunk upload. Part 1 of 1 is decoded and saved at once,
                // without reading stored chunks.
                if (TotalParts == 1)
                {

                    // With a total of 1, any other part number is stored as a chunk rather than
                    // saved.
                    if (CurrentPart == TotalParts)
                    {
                        // With an empty name the final chunk is neither saved nor cleaned up, and
                        // Success "1" is still returned.
                        if (vImageName != "")
                        {
                            // ImageFileName throws for names with directory parts, so the file is
                            // written directly into the event folder.
                            string path1 = vImgPath + "//" + vEventId + "//" + ImageFileName(vImageName);

                            // The decoded image is copied into a Bitmap, and that Bitmap is copied
                            // again before saving. The file is JPEG whatever extension the name
                            // carries.
                            using (Image img = Base64ToImage(vBaseImage))
                            using (Bitmap tempBitmap = new Bitmap(img))
                            {
                                using (Bitmap newBitmap = new Bitmap(tempBitmap))
                                {
                                    newBitmap.Save(path1, ImageFormat.Jpeg);
                                }
                            }

                            // The database record is written only after the file is on disk. The
                            // chunks for IdString are removed only after the record succeeds.
                            Boolean TImgSave = ocEM.StoreEventImage(vEventId, vImageName);
                            if (!TImgSave)
                            {
                                throw new Exception(ocEM.ErrorLog);
                            }

                            bool delTampdata = ocEM.DeleteTampImgData(IdString);
                            if (!delTampdata)
                            {
                                throw new Exception(ocEM.ErrorLog);
                            }

                        }
                    }
                    else
                    {
                        Boolean TImageFileData = ocEM.StoreTampImageData(IdString, vBaseImage);
                        if (!TImageFileData)
                        {
                            throw new Exception(ocEM.ErrorLog);
                        }
                    }
                }
                else
                {

                    // Multi-chunk upload. All chunks stored under IdString are read and joined in
                    // the order the rows come back, for final and non-final parts alike.
                    DataTable TampData = ocEM.GetTampImgData(IdString);
                    if (TampData == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }

                    string StoredChunks = string.Empty;

                    foreach (DataRow dr in TampData.Rows)
                    {
                        StoredChunks += Convert.ToString(dr["ImgData"]);
                    }


                    if (CurrentPart == TotalParts)
                    {
                        if (vImageName != "")
                        {
                            // The stored chunks plus this one form the full base64 text. For
                            // example, stored "AB" and "CD" with final "EF" give "ABCDEF".
                            string cBaseImg = StoredChunks + vBaseImage;

                            string path1 = vImgPath + "//" + vEventId + "//" + ImageFileName(vImageName);
                            using (Image img = Base64ToImage(cBaseImg))
                            using (Bitmap tempBitmap = new Bitmap(img))
                            {
                                using (Bitmap newBitmap = new Bitmap(tempBitmap))
                                {
                                    newBitmap.Save(path1, ImageFormat.Jpeg);
                                }
                            }

                            Boolean TImgSave = ocEM.StoreEventImage(vEventId, vImageName);
                            if (!TImgSave)
                            {
                                throw new Exception(ocEM.ErrorLog);
                            }
                            bool delTampdata = ocEM.DeleteTampImgData(IdString);
                            if (!delTampdata)
                            {
                                throw new Exception(ocEM.ErrorLog);
                            }

                        }
                    }
                    else
                    {
                        // A non-final chunk is stored unchanged under IdString, for the final call
                        // to join.
                        Boolean TImageFileData = ocEM.StoreTampImageData(IdString, vBaseImage);
                        if (!TImageFileData)
                        {
                            throw new Exception(ocEM.ErrorLog);
                        }
                    }


                }

                Dictionary<string, string> outData = new Dictionary<string, string>();
                outData.Add("Success", "1");
                outData.Add("data", "");
                return giveJson(outData);
            }
            catch (Exception excp)
            {
                // The chunks for IdString are removed on any failure. If this cleanup itself
                // fails, a new exception leaves the method instead of the JSON reply.
                bool delTampdata = ocEM.DeleteTampImgData(IdString);
                if (!delTampdata)
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                cErrorFlag = true;
                cErrorLog = "StoreEventImage :" + excp.Message;
                Dictionary<string, string> outData = new Dictionary<string, string>();
                outData.Add("Success", "0");
                outData.Add("data", cErrorLog);
                return giveJson(outData);
            }
        }

        /// <summary>
        /// Saves the decoded image under its original encoding into the Eventimage folder. It returns
        /// false with the message in cErrorLog instead of throwing.
        /// </summary>
        public bool StoreImage(string vImageName, string vBaseStr)
        {
            try
            {
                ClearErrors();
                using (Image img = Base64ToImage(vBaseStr))
                {
                    // The file is written into the folder returned by
                    // ocComm.GetFilePath("Eventimage"). A name with directory parts makes
                    // ImageFileName throw, and the method then returns false.
                    img.Save(ocComm.GetFilePath("Eventimage") + "//" + ImageFileName(vImageName));
                }
                return true;
            }
            catch (Exception excp)
            {

                cErrorFlag = true;
                cErrorLog = excp.Message;
                return false;
            }

        }

        /// <summary>
        /// Accepts only a bare file name. Path.GetFileName strips any directory part, so "a/b.jpg"
        /// gives "b.jpg", which differs from the input and throws. "." and ".." are rejected by
        /// name, because GetFileName returns them unchanged.
        /// </summary>
        private static string ImageFileName(string vImageName)
        {
            if (Path.GetFileName(vImageName) != vImageName || vImageName == "." || vImageName == "..")
            {
                throw new ArgumentException("Invalid image name: " + vImageName);
            }
            return vImageName;
        }

        /// <summary>
        /// Convert.FromBase64String throws FormatException for invalid base64, and Image.FromStream
        /// throws ArgumentException for bytes that are not an image; the callers here catch both.
        /// The stream is not disposed because GDI+ needs it for the lifetime of the returned Image,
        /// and callers dispose the Image.
        /// </summary>
        public Image Base64ToImage(string base64String)
        {

            //Convert Base64 String to byte[]
            byte[] imageBytes = Convert.FromBase64String(base64String);

            MemoryStream ms = new MemoryStream(imageBytes, 0, imageBytes.Length);
            ms.Write(imageBytes, 0, imageBytes.Length);

            // Passing true makes GDI+ validate the image data while loading.
            Image image = System.Drawing.Image.FromStream(ms, true);
            return image;
        }

        /// <summary>
        /// vMenuIds is either "0", which turns off the occasion's menus, or menu ids joined by '_'.
        /// For example, "3_7" sets status 1 on existing menus and then stores menus 3 and 7.
        /// </summary>
        public string StoreOccMenu(int vOccId, string vMenuIds)
        {
            try
            {
                ClearErrors();

                // In the "0" case only ChangeOccMenuStatus is called, with 1, and no menu is
                // stored.
                if (vMenuIds == "0")
                {
                    bool OccNotAcceptMenu = ocEM.ChangeOccMenuStatus(vOccId, 1);
                    if (!OccNotAcceptMenu)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                }

                else
                {

                    DataTable dtMenu = ocEM.GetOccMenu(vOccId);
                    if (dtMenu == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                    // Status 1 is set on the old entries only when some exist, and before the new
                    // list is stored.
                    if (dtMenu.Rows.Count > 0)
                    {
                        //past menu acset status=1 for - not accept menu
                        bool OccNotAcceptMenu = ocEM.ChangeOccMenuStatus(vOccId, 1);
                        if (!OccNotAcceptMenu)
                        {
                            throw new Exception(ocEM.ErrorLog);
                        }
                    }




                    //Menu save with split 
                    string[] AllMenu = vMenuIds.Split('_');
                    // Split returns at least one element, so this test always passes. An empty
                    // vMenuIds gives one empty piece that Convert.ToInt32 rejects, after the old
                    // menus have already been set to status 1.
                    if (AllMenu.Length != 0)
                    {
                        // Ids are stored one at a time. A repeated id is passed twice, and a
                        // failure midway keeps the ids stored before it.
                        for (int i = 0; i <= AllMenu.Length - 1; i++)
                        {
                            int MenuId = Convert.ToInt32(AllMenu[i]);
                            bool TStoreMenu = ocEM.StoreOccMenu(vOccId, MenuId);
                            if (!TStoreMenu)
                            {
                                throw new Exception(ocEM.ErrorLog);
                            }

                        }
                    }
                }

                Dictionary<string, string> outData = new Dictionary<string, string>();
                outData.Add("Success", "1");
                outData.Add("data", "");
                return giveJson(outData);

            }
            catch (Exception excp)
            {
                cErrorFlag = true;
                cErrorLog = "StoreOccMenu :" + excp.Message;
                Dictionary<string, string> outData = new Dictionary<string, string>();
                outData.Add("Success", "0");
                outData.Add("data", cErrorLog);
                return giveJson(outData);

            }

        }

        /// <summary>
        /// Every guest holding this menu on the occasion is marked through GuestMenuInvalid first,
        /// and then the occasion menu itself is marked. A failure on any guest stops before the
        /// occasion menu changes.
        /// </summary>
        public string OccMenuStatusInValid(int vOccId, int vMenuId)
        {
            try
            {
                ClearErrors();
                DataTable OccMenu = ocEM.CheckOccMenu(vOccId, vMenuId);
                if (OccMenu == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                foreach (DataRow drow in OccMenu.Rows)
                {
                    int cUserId = Convert.ToInt32(drow["UserId"]);
                    //Update Guest menu for not accept
                    bool UGuestMenu = ocEM.GuestMenuInvalid(cUserId, vOccId, vMenuId);
                    if (!UGuestMenu)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                }

                bool OccMenuStatus = ocEM.OccMenuStatusInValid(vOccId, vMenuId);
                if (!OccMenuStatus)
                {
                    throw new Exception(ocEM.ErrorLog);
                }
                Dictionary<string, string> outData = new Dictionary<string, string>();
                outData.Add("Success", "1");
                outData.Add("data", "");
                return giveJson(outData);

            }
            catch (Exception excp)
            {
                cErrorFlag = true;
                cErrorLog = "OccMenuStatusInValid :" + excp.Message;
                Dictionary<string, string> outData = new Dictionary<string, string>();
                outData.Add("Success", "0");
                outData.Add("data", cErrorLog);
                return giveJson(outData);

            }

        }

        /// <summary>
        /// Marks the menu invalid only when nobody or only vUserId holds it. With no rows only the
        /// occasion menu is marked. With one row for vUserId that guest is marked and then the
        /// menu. One row for another user, or two or more rows, reply with Success "2" and change
        /// nothing.
        /// </summary>
        public string CheckOccMenu(int vUserId, int vOccId, int vMenuId)
        {
            try
            {
                ClearErrors();
                Dictionary<string, string> outData = new Dictionary<string, string>();

                DataTable OccMenu = ocEM.CheckOccMenu(vOccId, vMenuId);
                if (OccMenu == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                if (OccMenu.Rows.Count == 0)
                {
                    bool OccMenuStatus = ocEM.OccMenuStatusInValid(vOccId, vMenuId);
                    if (!OccMenuStatus)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                }
                else if (OccMenu.Rows.Count == 1)
                {
                    // With exactly one row, the loop just reads that row's user id.
                    int cUserId = 0;
                    foreach (DataRow dr in OccMenu.Rows)
                    {
                        cUserId = Convert.ToInt32(dr["UserId"]);
                    }
                    if (cUserId == vUserId)
                    {
                        //Update Guest menu for not accept
                        bool UGuestMenu = ocEM.GuestMenuInvalid(vUserId, vOccId, vMenuId);
                        if (!UGuestMenu)
                        {
                            throw new Exception(ocEM.ErrorLog);
                        }

                        bool OccMenuStatus = ocEM.OccMenuStatusInValid(vOccId, vMenuId);
                        if (!OccMenuStatus)
                        {
                            throw new Exception(ocEM.ErrorLog);
                        }
                    }
                    else
                    {
                        // This returns before the final Success "1" is added. outData is still
                        // empty here, so the keys cannot collide.
                        outData.Add("Success", "2");
                        outData.Add("data", "Allocated to Other User");
                        return giveJson(outData);
                    }
                }
                else if (OccMenu.Rows.Count > 1)
                {
                    outData.Add("Success", "2");
                    outData.Add("data", "Allocated to Other User");
                    return giveJson(outData);
                }


                outData.Add("Success", "1");
                outData.Add("data", "");
                return giveJson(outData);

            }
            catch (Exception excp)
            {
                cErrorFlag = true;
                cErrorLog = "CheckOccMenu :" + excp.Message;
                Dictionary<string, string> outData = new Dictionary<string, string>();
                outData.Add("Success", "0");
                outData.Add("data", cErrorLog);
                return giveJson(outData);

            }

        }

        /// <summary>
        /// Works like StoreOccMenu for drinks. "0" only sets status 1. Otherwise existing drinks
        /// are set to status 1 and each '_'-separated id is stored, so "2_5" stores drinks 2 and 5.
        /// </summary>
        public string StoreOccDrink(int vOccId, string vDrinkIds)
        {
            try
            {
                ClearErrors();

                if (vDrinkIds == "0")
                {
                    bool OccNotDrink = ocEM.ChangeOccDrinkStatus(vOccId, 1);
                    if (!OccNotDrink)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                }

                else
                {

                    DataTable dtDrink = ocEM.GetOccDrink(vOccId);
                    if (dtDrink == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                    // Status 1 is set on old drink entries only when some exist, and before the
                    // new ids are stored.
                    if (dtDrink.Rows.Count > 0)
                    {
                        //past drink acset status=1 for - not drink
                        bool OccNotDrink = ocEM.ChangeOccDrinkStatus(vOccId, 1);
                        if (!OccNotDrink)
                        {
                            throw new Exception(ocEM.ErrorLog);
                        }
                    }

                    //Drink save with split 
                    string[] AllDrink = vDrinkIds.Split('_');
                    // Split always yields at least one piece, so an empty vDrinkIds fails in
                    // Convert.ToInt32 after the old drinks were already changed.
                    if (AllDrink.Length != 0)
                    {
                        // Each drink id is stored in turn. A failure midway keeps the earlier
                        // ones, and a repeated id is passed twice.
                        for (int i = 0; i <= AllDrink.Length - 1; i++)
                        {
                            int DrinkId = Convert.ToInt32(AllDrink[i]);
                            bool TStoreDrink = ocEM.StoreOccDrink(vOccId, DrinkId);
                            if (!TStoreDrink)
                            {
                                throw new Exception(ocEM.ErrorLog);
                            }

                        }
                    }
                }

                Dictionary<string, string> outData = new Dictionary<string, string>();
                outData.Add("Success", "1");
                outData.Add("data", "");
                return giveJson(outData);

            }
            catch (Exception excp)
            {
                cErrorFlag = true;
                cErrorLog = "StoreOccDrink :" + excp.Message;
                Dictionary<string, string> outData = new Dictionary<string, string>();
                outData.Add("Success", "0");
                outData.Add("data", cErrorLog);
                return giveJson(outData);

            }

        }

        /// <summary>
        /// Every guest holding this drink on the occasion is marked through GuestDrinkInvalid, and
        /// then the occasion drink itself is marked. A failed guest update stops before the
        /// occasion drink changes.
        /// </summary>
        public string OccDrinkStatusInValid(int vOccId, int vDrinkId)
        {
            try
            {
                ClearErrors();
                DataTable OccDrink = ocEM.CheckOccDrink(vOccId, vDrinkId);
                if (OccDrink == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                foreach (DataRow drow in OccDrink.Rows)
                {
                    int cUserId = Convert.ToInt32(drow["UserId"]);
                    //Update Guest drink for not accept
                    bool UGuestDrink = ocEM.GuestDrinkInvalid(cUserId, vOccId, vDrinkId);
                    if (!UGuestDrink)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                }

                bool OccDrinkStatus = ocEM.OccDrinkStatusInValid(vOccId, vDrinkId);
                if (!OccDrinkStatus)
                {
                    throw new Exception(ocEM.ErrorLog);
                }
                Dictionary<string, string> outData = new Dictionary<string, string>();
                outData.Add("Success", "1");
                outData.Add("data", "");
                return giveJson(outData);

            }
            catch (Exception excp)
            {
                cErrorFlag = true;
                cErrorLog = "OccDrinkStatusInValid :" + excp.Message;
                Dictionary<string, string> outData = new Dictionary<string, string>();
                outData.Add("Success", "0");
                outData.Add("data", cErrorLog);
                return giveJson(outData);

            }

        }

        /// <summary>
        /// Same rule as CheckOccMenu for drinks. No rows marks the occasion drink. One row for
        /// vUserId marks that guest, then the drink. One row for another user, or more than one
        /// row, gives Success "2" and changes nothing.
        /// </summary>
        public string checkOccDrink(int vUserId, int vOccId, int vDrinkId)
        {
            try
            {
                ClearErrors();
                Dictionary<string, string> outData = new Dictionary<string, string>();

                DataTable OccDrink = ocEM.CheckOccDrink(vOccId, vDrinkId);
                if (OccDrink == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                if (OccDrink.Rows.Count == 0)
                {
                    bool OccDrinkStatus = ocEM.OccDrinkStatusInValid(vOccId, vDrinkId);
                    if (!OccDrinkStatus)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                }
                else if (OccDrink.Rows.Count == 1)
                {
                    // With exactly one row, this loop just takes that row's user id.
                    int cUserId = 0;
                    foreach (DataRow dr in OccDrink.Rows)
                    {
                        cUserId = Convert.ToInt32(dr["UserId"]);
                    }
                    if (cUserId == vUserId)
                    {
                        //Update Guest drink for not accept
                        bool UGuestDrink = ocEM.GuestDrinkInvalid(vUserId, vOccId, vDrinkId);
                        if (!UGuestDrink)
                        {
                            throw new Exception(ocEM.ErrorLog);
                        }

                        bool OccDrinkStatus = ocEM.OccDrinkStatusInValid(vOccId, vDrinkId);
                        if (!OccDrinkStatus)
                        {
                            throw new Exception(ocEM.ErrorLog);
                        }
                    }
                    else
                    {
                        // This returns early with Success "2". outData is still empty, so nothing
                        // was added before.
                        outData.Add("Success", "2");
                        outData.Add("data", "Allocated to Other User");
                        return giveJson(outData);
                    }
                }
                else if (OccDrink.Rows.Count > 1)
                {
                    outData.Add("Success", "2");
                    outData.Add("data", "Allocated to Other User");
                    return giveJson(outData);
                }


                outData.Add("Success", "1");
                outData.Add("data", "");
                return giveJson(outData);

            }
            catch (Exception excp)
            {
                cErrorFlag = true;
                cErrorLog = "checkOccDrink :" + excp.Message;
                Dictionary<string, string> outData = new Dictionary<string, string>();
                outData.Add("Success", "0");
                outData.Add("data", cErrorLog);
                return giveJson(outData);

            }

        }

        /// <summary>
        /// Returns an object with key "Menu" holding one object per row, with MenuId and MenuType
        /// as strings. On failure it returns the bare error text, not JSON, so callers must tell
        /// the two apart.
        /// </summary>
        public string GetMenuTypeJson()
        {
            try
            {
                ClearErrors();
                DataTable dtMenu = ocEM.GetMenuTypeJson();
                if (dtMenu == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }
                List<Dictionary<string, string>> AllMenu = new List<Dictionary<string, string>>();
                foreach (DataRow drow in dtMenu.Rows)
                {
                    Dictionary<string, string> OneMenu = new Dictionary<string, string>();
                    OneMenu.Add("MenuId", Convert.ToString(drow["MenuId"]));
                    OneMenu.Add("MenuType", Convert.ToString(drow["MenuType"]));
                    AllMenu.Add(OneMenu);
                }
                Dictionary<string, object> outdata = new Dictionary<string, object>();
                outdata.Add("Menu", AllMenu);
                return giveJson(outdata);
            }
            catch (Exception excp)
            {
                cErrorFlag = true;
                cErrorLog = "GetMenuTypeJson :" + excp.Message;
                return cErrorLog;
            }
        }

        /// <summary>
        /// Returns an object with key "Drinks" holding DrinkId and DrinkType per row as strings. On
        /// failure it returns plain error text instead of JSON.
        /// </summary>
        public string GetDrinkTypeJson()
        {
            try
            {
                ClearErrors();
                DataTable dtDrink = ocEM.GetDrinkTypeJson();
                if (dtDrink == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }
                List<Dictionary<string, string>> AllDrink = new List<Dictionary<string, string>>();
                foreach (DataRow drow in dtDrink.Rows)
                {
                    Dictionary<string, string> OneDrink = new Dictionary<string, string>();
                    OneDrink.Add("DrinkId", Convert.ToString(drow["DrinkId"]));
                    OneDrink.Add("DrinkType", Convert.ToString(drow["DrinkType"]));
                    AllDrink.Add(OneDrink);
                }
                Dictionary<string, object> outdata = new Dictionary<string, object>();
                outdata.Add("Drinks", AllDrink);
                return giveJson(outdata);
            }
            catch (Exception excp)
            {
                cErrorFlag = true;
                cErrorLog = "GetDrinkTypeJson :" + excp.Message;
                return cErrorLog;
            }
        }

        /// <summary>
        /// Runs two queries, "Man" and "Woman", and returns them under ManDressCode and
        /// WomanDressCode. Each entry has DressCodeId and DressCode as strings, and either query
        /// failing returns plain error text.
        /// </summary>
        public string GetDressCodeJson()
        {
            try
            {
                ClearErrors();
                DataTable dtManDressCode = ocEM.GetDressCodeType("Man");
                if (dtManDressCode == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }
                DataTable dtWomanDressCode = ocEM.GetDressCodeType("Woman");
                if (dtWomanDressCode == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }
                List<Dictionary<string, string>> ManDressCode = new List<Dictionary<string, string>>();
                foreach (DataRow drow in dtManDressCode.Rows)
                {
                    Dictionary<string, string> OneManDressCode = new Dictionary<string, string>();
                    OneManDressCode.Add("DressCodeId", Convert.ToString(drow["DressCodeId"]));
                    OneManDressCode.Add("DressCode", Convert.ToString(drow["DressCode"]));
                    ManDressCode.Add(OneManDressCode);
                }

                List<Dictionary<string, string>> WomanDressCode = new List<Dictionary<string, string>>();
                foreach (DataRow drow in dtWomanDressCode.Rows)
                {
                    Dictionary<string, string> OneWomanDressCode = new Dictionary<string, string>();
                    OneWomanDressCode.Add("DressCodeId", Convert.ToString(drow["DressCodeId"]));
                    OneWomanDressCode.Add("DressCode", Convert.ToString(drow["DressCode"]));
                    WomanDressCode.Add(OneWomanDressCode);
                }
                Dictionary<string, object> outdata = new Dictionary<string, object>();
                outdata.Add("ManDressCode", ManDressCode);
                outdata.Add("WomanDressCode", WomanDressCode);
                return giveJson(outdata);
            }
            catch (Exception excp)
            {
                cErrorFlag = true;
                cErrorLog = "GetDressCodeJson :" + excp.Message;
                return cErrorLog;
            }
        }

        /// <summary>
        /// vDressCodeIds holds dressCodeId_userId pairs joined by '|'. For example, "4_12|5_12"
        /// stores dress codes 4 and 5 for user 12. Existing dress codes for the occasion are
        /// invalidated first.
        /// </summary>
        public string StoreOccDress(int vOccId, string vDressCodeIds)
        {
            try
            {
                ClearErrors();

                DataTable dtDressCode = ocEM.GetOccDressCode(vOccId);
                if (dtDressCode == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }
                // Unlike menus and drinks, there is no "0" shortcut. Old dress codes are
                // invalidated whenever any exist.
                if (dtDressCode.Rows.Count > 0)
                {
                    //past DressCode acset status=1 for - not dressCode
                    bool OccNotDressCode = ocEM.OccDressCodeInValid(vOccId);
                    if (!OccNotDressCode)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                }

                //DressCode save with split 
                string[] AllDressCode = vDressCodeIds.Split('|');
                // Split always yields at least one piece, so an empty string reaches
                // Convert.ToInt32 and fails after the old codes were invalidated.
                if (AllDressCode.Length != 0)
                {
                    for (int i = 0; i <= AllDressCode.Length - 1; i++)
                    {
                        // A pair without '_' fails on AllIds[1], and any parts after the second
                        // are ignored. A failure midway keeps the pairs stored before it.
                        string[] AllIds = AllDressCode[i].Split('_');
                        int DressCodeId = Convert.ToInt32(AllIds[0]);
                        int UserId = Convert.ToInt32(AllIds[1]);
                        bool TStoreDressCode = ocEM.StoreOccDress(vOccId, DressCodeId, UserId);
                        if (!TStoreDressCode)
                        {
                            throw new Exception(ocEM.ErrorLog);
                        }

                    }
                }

                Dictionary<string, string> outData = new Dictionary<string, string>();
                outData.Add("Success", "1");
                outData.Add("data", "");
                return giveJson(outData);

            }
            catch (Exception excp)
            {
                cErrorFlag = true;
                cErrorLog = "StoreOccDress :" + excp.Message;
                Dictionary<string, string> outData = new Dictionary<string, string>();
                outData.Add("Success", "0");
                outData.Add("data", cErrorLog);
                return giveJson(outData);

            }

        }

        /// <summary>
        /// Returns an object with key "Menu" holding, per row, OccMenuId, OccId, MenuId and
        /// MenuType as strings. A failed query returns the bare error text instead of JSON.
        /// </summary>
        public string GetOccMenu(int vOccId)
        {
            try
            {
                ClearErrors();
                DataTable dtOccmens = ocEM.GetOccMenu(vOccId);
                if (dtOccmens == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }
                List<Dictionary<string, string>> AllOccMenu = new List<Dictionary<string, string>>();
                foreach (DataRow drow in dtOccmens.Rows)
                {
                    Dictionary<string, string> OneOccMenu = new Dictionary<string, string>();
                    OneOccMenu.Add("OccMenuId", Convert.ToString(drow["OccMenuId"]));
                    OneOccMenu.Add("OccId", Convert.ToString(drow["OccId"]));
                    OneOccMenu.Add("MenuId", Convert.ToString(drow["MenuId"]));
                    OneOccMenu.Add("MenuType", Convert.ToString(drow["MenuType"]));
                    AllOccMenu.Add(OneOccMenu);
                }
                Dictionary<string, object> outdata = new Dictionary<string, object>();
                outdata.Add("Menu", AllOccMenu);
                return giveJson(outdata);
            }
            catch (Exception excp)
            {
                cErrorFlag = true;
                cErrorLog = "GetOccMenu :" + excp.Message;
                return cErrorLog;
            }
        }

    }
}
