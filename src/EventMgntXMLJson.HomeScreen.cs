/*
 * Builds the data for an event's home screen from DataTables returned by the ocEM, ocPhoto, ocTask
 * and ocBudget objects. AllHomeScreenDetails and GetTop5PenddingTask write that data as XML files
 * to pFilePath and return true or false. GetItemMasterJson and GetEventCurrentStatus return
 * strings from giveJson. Every public method follows the same pattern: it calls ClearErrors,
 * treats a null table (or a zero or empty result with the source's ErrorFlag set) as failure, and
 * throws with that source's ErrorLog. Its catch then sets cErrorFlag and cErrorLog, prefixed with
 * the method name, and reports through ocError with the event id. The methods share no state
 * except these error fields, so they can be called in any order.
 */
using ErrorHandler;
using PhotoAlbum;
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml;
using Budgets;
using TaskMaster;

namespace Event
{
    public partial class EventMgntXMLJson
    {
        /// <summary>
        /// Builds one XML document rooted at Data and saves it only after every lookup has
        /// succeeded. The steps run in this order: bride and groom, wedding date, one OccDetails
        /// block per occasion, the user's name, then the photo albums. vRoleId is only echoed into
        /// RoleId. Returns true after the save. On any exception it returns false and leaves
        /// cErrorLog holding the reason.
        /// </summary>
        public bool AllHomeScreenDetails(int vEventId, int userId, int vRoleId, string pFilePath)
        {
            try
            {
                ClearErrors();
                DataTable dtBrideGroom = ocEM.GetEventBrideGroom(vEventId);

                // Only a null table counts as failure. An empty table passes, and then BrideId and
                // GroomId stay 0 and both names stay empty in the output.
                if (dtBrideGroom == null)
                    throw new Exception(ocEM.ErrorLog);

                int vBrideId = 0;
                string vBrideName = string.Empty;
                int vGroomId = 0;
                string vGroomName = string.Empty;

                // A row with UserType 3 fills the bride fields, and a row with any other UserType
                // fills the groom fields, so with several rows of one kind the last row wins.
                // Example: rows (UserType 3, UserId 10) and (UserType 4, UserId 11) give BrideId
                // 10 and GroomId 11.
                foreach (DataRow dr2 in dtBrideGroom.Rows)
                {
                    if (Convert.ToInt32(dr2["UserType"]) == 3)
                    {
                        vBrideId = Convert.ToInt32(dr2["UserId"]);
                        vBrideName = Convert.ToString(dr2["FirstName"]);
                    }
                    else
                    {
                        vGroomId = Convert.ToInt32(dr2["UserId"]);
                        vGroomName = Convert.ToString(dr2["FirstName"]);
                    }
                }
                DateTime weddDt = ocEM.GetWeddingDate(vEventId);
                // A date of 1900-01-01 is an error only when ocEM.ErrorFlag is also set. Otherwise
                // that date flows on as the wedding date, and DaysToGO is clamped to 0 below
                // because it lies in the past.
                if (weddDt.ToString("yyyy-MM-dd") == "1900-01-01")
                {
                    if (ocEM.ErrorFlag)
                        throw new Exception(ocEM.ErrorLog);
                }
                DateTime vWeddingDate = weddDt.Date;
                // Both sides use only the date part, so the time of day never shifts the count.
                // TotalDays is therefore a whole number, and Convert.ToInt32 does no real
                // rounding.
                TimeSpan daysToGo = vWeddingDate.Subtract(DateTime.Now.Date);
                // The +1 counts today as a day to go. Example: a wedding on the 12th with today
                // the 10th gives 2 + 1 = 3. A wedding today gives 1, yesterday gives 0, and two
                // days ago gives -1, which the next line clamps to 0.
                int vDaysToGO = Convert.ToInt32(daysToGo.TotalDays) + 1;
                if (vDaysToGO < 0) vDaysToGO = 0;

                XmlDocument xmlDoc = new XmlDocument();

                XmlDeclaration xmldecl;
                xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
                xmlDoc.AppendChild(xmldecl);

                XmlElement root = xmlDoc.CreateElement("Data");
                xmlDoc.AppendChild(root);

                XmlElement xRoleId = xmlDoc.CreateElement("RoleId");
                xRoleId.InnerText = Convert.ToString(vRoleId);
                root.AppendChild(xRoleId);

                XmlElement xBrideId = xmlDoc.CreateElement("BrideId");
                xBrideId.InnerText = Convert.ToString(vBrideId);
                root.AppendChild(xBrideId);

                XmlElement xBrideName = xmlDoc.CreateElement("BrideName");
                xBrideName.InnerText = vBrideName;
                root.AppendChild(xBrideName);

                XmlElement xGroomId = xmlDoc.CreateElement("GroomId");
                xGroomId.InnerText = Convert.ToString(vGroomId);
                root.AppendChild(xGroomId);

                XmlElement xGroomName = xmlDoc.CreateElement("GroomName");
                xGroomName.InnerText = vGroomName;
                root.AppendChild(xGroomName);

                XmlElement xWeddingDate = xmlDoc.CreateElement("WeddingDate");
                // Format strings without an explicit culture use the current culture, so month
                // names and abbreviations here and in MonthName follow the server's culture
                // settings.
                xWeddingDate.InnerText = weddDt.ToString("MMM dd yyyy");
                root.AppendChild(xWeddingDate);

                XmlElement xDaysToGO = xmlDoc.CreateElement("DaysToGO");
                xDaysToGO.InnerText = Convert.ToString(vDaysToGO);
                root.AppendChild(xDaysToGO);

                XmlElement xMonthName = xmlDoc.CreateElement("MonthName");
                xMonthName.InnerText = weddDt.ToString("MMMM");
                root.AppendChild(xMonthName);

                // Each row of this table becomes one OccDetails element under EventOcc. The
                // table's OccId is written out as EventId.
                DataTable dtEvent = ocEM.GetEventMaster(vEventId);

                if (dtEvent == null)
                    throw new Exception(ocEM.ErrorLog);

                XmlElement parentNode;
                parentNode = xmlDoc.CreateElement("EventOcc");
                root.AppendChild(parentNode);

                foreach (DataRow dr2 in dtEvent.Rows)
                {
                    XmlElement childNode;
                    childNode = xmlDoc.CreateElement("OccDetails");
                    parentNode.AppendChild(childNode);

                    int vOccId = Convert.ToInt32(dr2["OccId"]);
                    int vVenueId = Convert.ToInt32(dr2["VenueId"]);
                    string vVenueName = Convert.ToString(dr2["VenueName"]);
                    string vOccName = Convert.ToString(dr2["OccName"]);
                    DateTime vOccDate = Convert.ToDateTime(dr2["OccDate"]);
                    DateTime vOccTime = Convert.ToDateTime(dr2["OccTime"]);
                    string vOccDescd = Convert.ToString(dr2["Discription"]);
                    string occImage = Convert.ToString(dr2["OccImage"]);
                    string vImgPath = string.Empty;
                    // A null OccImage column converts to an empty string, so no URL is built and
                    // ImageURL is written empty. Otherwise the URL is GetURL() + "Eventimage//" +
                    // OccId + "//" + file name. Example: OccId 7 with image a.jpg ends in
                    // "Eventimage//7//a.jpg".
                    if (occImage != "")
                    {
                        string baseFoldr = ocComm.GetURL() + "Eventimage//" + vOccId;
                        vImgPath = baseFoldr + "//" + occImage;
                    }

                    // This table is used only for TableStatus below. Its rows are not written.
                    DataTable dtEventTable = ocEM.CheckEventTable(vOccId, vEventId);

                    if (dtEventTable == null)
                        throw new Exception(ocEM.ErrorLog);

                    XmlElement xEventId = xmlDoc.CreateElement("EventId");
                    xEventId.InnerText = Convert.ToString(vOccId);
                    childNode.AppendChild(xEventId);

                    XmlElement xVenueId = xmlDoc.CreateElement("VenueId");
                    xVenueId.InnerText = Convert.ToString(vVenueId);
                    childNode.AppendChild(xVenueId);

                    XmlElement xVenueName = xmlDoc.CreateElement("VenueName");
                    xVenueName.InnerText = vVenueName;
                    childNode.AppendChild(xVenueName);

                    XmlElement xEventName = xmlDoc.CreateElement("EventName");
                    xEventName.InnerText = vOccName;
                    childNode.AppendChild(xEventName);

                    XmlElement xEventDate = xmlDoc.CreateElement("EventDate");
                    xEventDate.InnerText = vOccDate.ToString("MMM dd yyyy");
                    childNode.AppendChild(xEventDate);

                    XmlElement xEventTime = xmlDoc.CreateElement("EventTime");
                    xEventTime.InnerText = vOccTime.ToString("HH:mm");
                    childNode.AppendChild(xEventTime);

                    XmlElement xDiscription = xmlDoc.CreateElement("Discription");
                    xDiscription.InnerText = vOccDescd;
                    childNode.AppendChild(xDiscription);

                    XmlElement xImageURL = xmlDoc.CreateElement("ImageURL");
                    xImageURL.InnerText = vImgPath;
                    childNode.AppendChild(xImageURL);

                    // TableStatus is "1" when CheckEventTable returned at least one row for this
                    // occasion and event, and "0" when it returned none.
                    if (dtEventTable.Rows.Count > 0)
                    {
                        XmlElement xTableStatus = xmlDoc.CreateElement("TableStatus");
                        xTableStatus.InnerText = "1";
                        childNode.AppendChild(xTableStatus);
                    }
                    else
                    {
                        XmlElement xTableStatus = xmlDoc.CreateElement("TableStatus");
                        xTableStatus.InnerText = "0";
                        childNode.AppendChild(xTableStatus);
                    }

                    DataTable dtEventDetails = ocEM.GetEventDetailsById(vOccId, vEventId);

                    if (dtEventDetails == null)
                        throw new Exception(ocEM.ErrorLog);

                    // The counts start at 0, so an occasion with no detail rows reports 0 for all
                    // three. With several rows, the values from the last row win because each pass
                    // overwrites the previous one.
                    int vAttendCount = 0;
                    int vNotAttendCount = 0;
                    int vWaitingCount = 0;
                    foreach (DataRow dr5 in dtEventDetails.Rows)
                    {
                        vAttendCount = Convert.ToInt32(dr5["AttendCount"]);
                        vNotAttendCount = Convert.ToInt32(dr5["NotAttendCount"]);
                        vWaitingCount = Convert.ToInt32(dr5["WaitingCount"]);
                    }

                    XmlElement xAttendCount = xmlDoc.CreateElement("AttendCount");
                    xAttendCount.InnerText = Convert.ToString(vAttendCount);
                    childNode.AppendChild(xAttendCount);

                    XmlElement xNotAttendCount = xmlDoc.CreateElement("NotAttendCount");
                    xNotAttendCount.InnerText = Convert.ToString(vNotAttendCount);
                    childNode.AppendChild(xNotAttendCount);

                    XmlElement xWaitingCount = xmlDoc.CreateElement("WaitingCount");
                    xWaitingCount.InnerText = Convert.ToString(vWaitingCount);
                    childNode.AppendChild(xWaitingCount);

                    DataTable dtMenu = ocEM.GetOccMenu(vOccId);

                    if (dtMenu == null)
                        throw new Exception(ocEM.ErrorLog);

                    XmlElement xMenu = xmlDoc.CreateElement("Menu");
                    childNode.AppendChild(xMenu);

                    // IsSet is "1" when the occasion has no menu rows of its own and "0" when it
                    // has some. MenuDetails elements are written only in the "0" case, one per
                    // occasion-menu row. A null result from GetMenuMaster still aborts the whole
                    // call.
                    if (dtMenu.Rows.Count == 0)
                    {
                        dtMenu = ocEM.GetMenuMaster();

                        if (dtMenu == null)
                            throw new Exception(ocEM.ErrorLog);

                        XmlElement xIsSet = xmlDoc.CreateElement("IsSet");
                        xIsSet.InnerText = "1";
                        xMenu.AppendChild(xIsSet);
                    }
                    else
                    {
                        XmlElement xIsSet = xmlDoc.CreateElement("IsSet");
                        xIsSet.InnerText = "0";
                        xMenu.AppendChild(xIsSet);

                        foreach (DataRow dr6 in dtMenu.Rows)
                        {
                            XmlElement xMenuDetails;
                            xMenuDetails = xmlDoc.CreateElement("MenuDetails");
                            xMenu.AppendChild(xMenuDetails);

                            XmlElement xOccMenuId = xmlDoc.CreateElement("OccMenuId");
                            xOccMenuId.InnerText = Convert.ToString(dr6["OccMenuId"]);
                            xMenuDetails.AppendChild(xOccMenuId);

                            XmlElement xOccId = xmlDoc.CreateElement("OccId");
                            xOccId.InnerText = Convert.ToString(dr6["OccId"]);
                            xMenuDetails.AppendChild(xOccId);

                            XmlElement xMenuId = xmlDoc.CreateElement("MenuId");
                            xMenuId.InnerText = Convert.ToString(dr6["MenuId"]);
                            xMenuDetails.AppendChild(xMenuId);

                            XmlElement xMenuType = xmlDoc.CreateElement("MenuType");
                            xMenuType.InnerText = Convert.ToString(dr6["MenuType"]);
                            xMenuDetails.AppendChild(xMenuType);
                        }
                    }

                    DataTable dtDrink = ocEM.GetOccDrink(vOccId);

                    if (dtDrink == null)
                        throw new Exception(ocEM.ErrorLog);

                    XmlElement xDrink = xmlDoc.CreateElement("Drink");
                    childNode.AppendChild(xDrink);

                    // Same rule as the menu block: IsSet "1" with no DrinkDetails when the
                    // occasion has no drink rows, and IsSet "0" with one DrinkDetails per row
                    // otherwise.
                    if (dtDrink.Rows.Count == 0)
                    {
                        dtDrink = ocEM.GetDrinkMaster();

                        if (dtDrink == null)
                            throw new Exception(ocEM.ErrorLog);

                        XmlElement xIsSet = xmlDoc.CreateElement("IsSet");
                        xIsSet.InnerText = "1";
                        xDrink.AppendChild(xIsSet);
                    }
                    else
                    {
                        XmlElement xIsSet = xmlDoc.CreateElement("IsSet");
                        xIsSet.InnerText = "0";
                        xDrink.AppendChild(xIsSet);

                        foreach (DataRow dr7 in dtDrink.Rows)
                        {
                            XmlElement xDrinkDetails;
                            xDrinkDetails = xmlDoc.CreateElement("DrinkDetails");
                            xDrink.AppendChild(xDrinkDetails);

                            XmlElement xOccDrinkId = xmlDoc.CreateElement("OccDrinkId");
                            xOccDrinkId.InnerText = Convert.ToString(dr7["OccDrinkId"]);
                            xDrinkDetails.AppendChild(xOccDrinkId);

                            XmlElement xOccId = xmlDoc.CreateElement("OccId");
                            xOccId.InnerText = Convert.ToString(dr7["OccId"]);
                            xDrinkDetails.AppendChild(xOccId);

                            XmlElement xDrinkId = xmlDoc.CreateElement("DrinkId");
                            xDrinkId.InnerText = Convert.ToString(dr7["DrinkId"]);
                            xDrinkDetails.AppendChild(xDrinkId);

                            XmlElement xDrinkType = xmlDoc.CreateElement("DrinkType");
                            xDrinkType.InnerText = Convert.ToString(dr7["DrinkType"]);
                            xDrinkDetails.AppendChild(xDrinkType);
                        }
                    }

                    // Both dress-code tables are fetched before either element is written, so a
                    // failed woman lookup throws before the Man block is built. Nothing is saved
                    // in either case.
                    DataTable dtManDressCode = ocEM.GetOccDressCodeMan(vOccId);

                    if (dtManDressCode == null)
                        throw new Exception(ocEM.ErrorLog);

                    DataTable dtWomanDressCode = ocEM.GetOccDressCodeWoman(vOccId);

                    if (dtWomanDressCode == null)
                        throw new Exception(ocEM.ErrorLog);

                    XmlElement xMan = xmlDoc.CreateElement("Man");
                    childNode.AppendChild(xMan);

                    // IsSet "1" means the occasion has no men's dress-code rows, and
                    // GetDressCodeType("Man") is then only checked for null. IsSet "0" writes one
                    // ManDetails per row.
                    if (dtManDressCode.Rows.Count == 0)
                    {
                        XmlElement xIsSet = xmlDoc.CreateElement("IsSet");
                        xIsSet.InnerText = "1";
                        xMan.AppendChild(xIsSet);

                        dtManDressCode = ocEM.GetDressCodeType("Man");
                        if (dtManDressCode == null)
                            throw new Exception(ocEM.ErrorLog);
                    }
                    else
                    {
                        XmlElement xIsSet = xmlDoc.CreateElement("IsSet");
                        xIsSet.InnerText = "0";
                        xMan.AppendChild(xIsSet);

                        foreach (DataRow dr8 in dtManDressCode.Rows)
                        {
                            XmlElement xDressDetails;
                            xDressDetails = xmlDoc.CreateElement("ManDetails");
                            xMan.AppendChild(xDressDetails);

                            XmlElement xOccDressId = xmlDoc.CreateElement("OccDressId");
                            xOccDressId.InnerText = Convert.ToString(dr8["OccDressId"]);
                            xDressDetails.AppendChild(xOccDressId);

                            XmlElement xOccId = xmlDoc.CreateElement("OccId");
                            xOccId.InnerText = Convert.ToString(dr8["OccId"]);
                            xDressDetails.AppendChild(xOccId);

                            XmlElement xDressCodeId = xmlDoc.CreateElement("DressCodeId");
                            xDressCodeId.InnerText = Convert.ToString(dr8["DressCodeId"]);
                            xDressDetails.AppendChild(xDressCodeId);

                            XmlElement xDressCode = xmlDoc.CreateElement("DressCode");
                            xDressCode.InnerText = Convert.ToString(dr8["DressCode"]);
                            xDressDetails.AppendChild(xDressCode);
                        }
                    }

                    XmlElement xWoman = xmlDoc.CreateElement("Woman");
                    childNode.AppendChild(xWoman);

                    // Mirrors the Man block, with GetDressCodeType("Woman") and WomanDetails
                    // elements.
                    if (dtWomanDressCode.Rows.Count == 0)
                    {
                        XmlElement xIsSet = xmlDoc.CreateElement("IsSet");
                        xIsSet.InnerText = "1";
                        xWoman.AppendChild(xIsSet);

                        dtWomanDressCode = ocEM.GetDressCodeType("Woman");
                        if (dtWomanDressCode == null)
                            throw new Exception(ocEM.ErrorLog);
                    }
                    else
                    {
                        XmlElement xIsSet = xmlDoc.CreateElement("IsSet");
                        xIsSet.InnerText = "0";
                        xWoman.AppendChild(xIsSet);

                        foreach (DataRow dr8 in dtWomanDressCode.Rows)
                        {
                            XmlElement xDressDetails;
                            xDressDetails = xmlDoc.CreateElement("WomanDetails");
                            xWoman.AppendChild(xDressDetails);

                            XmlElement xOccDressId = xmlDoc.CreateElement("OccDressId");
                            xOccDressId.InnerText = Convert.ToString(dr8["OccDressId"]);
                            xDressDetails.AppendChild(xOccDressId);

                            XmlElement xOccId = xmlDoc.CreateElement("OccId");
                            xOccId.InnerText = Convert.ToString(dr8["OccId"]);
                            xDressDetails.AppendChild(xOccId);

                            XmlElement xDressCodeId = xmlDoc.CreateElement("DressCodeId");
                            xDressCodeId.InnerText = Convert.ToString(dr8["DressCodeId"]);
                            xDressDetails.AppendChild(xDressCodeId);

                            XmlElement xDressCode = xmlDoc.CreateElement("DressCode");
                            xDressCode.InnerText = Convert.ToString(dr8["DressCode"]);
                            xDressDetails.AppendChild(xDressCode);
                        }
                    }

                    int vAttendStatus = ocEM.GetGuestOccStatus(vOccId, userId);
                    // A status of 0 is an error only when ocEM.ErrorFlag is set. Otherwise 0 is
                    // written as the GuestStatus like any other value.
                    if (vAttendStatus == 0)
                    {
                        if (ocEM.ErrorFlag)
                            throw new Exception(ocEM.ErrorLog);
                    }
                    XmlElement xGuestStatus = xmlDoc.CreateElement("GuestStatus");
                    xGuestStatus.InnerText = Convert.ToString(vAttendStatus);
                    childNode.AppendChild(xGuestStatus);
                }

                // The name comes from the last returned row. With no rows the text is a single
                // space, because both parts stay empty around the separator.
                DataTable dtUserName = ocEM.GetEventUserName(userId, vEventId);

                if (dtUserName == null)
                    throw new Exception(ocEM.ErrorLog);

                string vFirstNAme = string.Empty;
                string vLastNAme = string.Empty;

                foreach (DataRow dr2 in dtUserName.Rows)
                {
                    vFirstNAme = Convert.ToString(dr2["FirstName"]);
                    vLastNAme = Convert.ToString(dr2["LastName"]);
                }

                XmlElement xUserName = xmlDoc.CreateElement("UserName");
                xUserName.InnerText = vFirstNAme + " " + vLastNAme;
                // UserName is appended to EventOcc, not to Data, so it appears after all the
                // OccDetails elements inside EventOcc.
                parentNode.AppendChild(xUserName);

                // Each album row triggers three more lookups: like count, comments and photo
                // count. A failure in any of them aborts the whole document.
                DataTable dtAlb = ocPhoto.GetPhotoAlbumDetails(vEventId, userId);

                if (dtAlb == null)
                    throw new Exception(ocPhoto.ErrorLog);

                XmlElement xAlbums;
                xAlbums = xmlDoc.CreateElement("Albums");
                root.AppendChild(xAlbums);

                foreach (DataRow drAlb in dtAlb.Rows)
                {
                    XmlElement childNode;
                    childNode = xmlDoc.CreateElement("Album");
                    xAlbums.AppendChild(childNode);

                    XmlElement xAlbumId = xmlDoc.CreateElement("AlbumId");
                    xAlbumId.InnerText = Convert.ToString(drAlb["AlbumId"]);
                    childNode.AppendChild(xAlbumId);

                    XmlElement xAlbumName = xmlDoc.CreateElement("AlbumName");
                    xAlbumName.InnerText = Convert.ToString(drAlb["AlbumName"]);
                    childNode.AppendChild(xAlbumName);

                    XmlElement xOccId = xmlDoc.CreateElement("OccId");
                    xOccId.InnerText = Convert.ToString(drAlb["OccId"]);
                    childNode.AppendChild(xOccId);

                    XmlElement xOccName = xmlDoc.CreateElement("OccName");
                    xOccName.InnerText = Convert.ToString(drAlb["OccName"]);
                    childNode.AppendChild(xOccName);

                    XmlElement xEventId = xmlDoc.CreateElement("EventId");
                    xEventId.InnerText = Convert.ToString(drAlb["EventId"]);
                    childNode.AppendChild(xEventId);

                    XmlElement xEventName = xmlDoc.CreateElement("EventName");
                    xEventName.InnerText = Convert.ToString(drAlb["EventName"]);
                    childNode.AppendChild(xEventName);

                    int vAlbumId = Convert.ToInt32(drAlb["AlbumId"]);
                    int vLikecnt = ocPhoto.GetAlbuLikeCount(vAlbumId);
                    // A like count of 0 is a failure only with ocPhoto.ErrorFlag set. Otherwise an
                    // album with no likes reports 0.
                    if (vLikecnt == 0)
                    {
                        if (ocPhoto.ErrorFlag)
                            throw new Exception(ocPhoto.ErrorLog);
                    }

                    DataTable dtCmt = ocPhoto.GetAlbumComment(vAlbumId);

                    if (dtCmt == null)
                        throw new Exception(ocPhoto.ErrorLog);

                    // The comment count is the number of rows the comment table returned, not a
                    // value read from a column.
                    int vCmtcnt = dtCmt.Rows.Count;
                    int vPhotocnt = ocPhoto.GetAlbumPhotoCount(vAlbumId);
                    // As with likes, a photo count of 0 aborts only when ocPhoto.ErrorFlag is set.
                    if (vPhotocnt == 0)
                    {
                        if (ocPhoto.ErrorFlag)
                            throw new Exception(ocPhoto.ErrorLog);
                    }

                    XmlElement xLikeCount = xmlDoc.CreateElement("LikeCount");
                    xLikeCount.InnerText = Convert.ToString(vLikecnt);
                    childNode.AppendChild(xLikeCount);
                    XmlElement xCommentCount = xmlDoc.CreateElement("CommentCount");
                    xCommentCount.InnerText = Convert.ToString(vCmtcnt);
                    childNode.AppendChild(xCommentCount);
                    XmlElement xPhotoCount = xmlDoc.CreateElement("PhotoCount");
                    xPhotoCount.InnerText = Convert.ToString(vPhotocnt);
                    childNode.AppendChild(xPhotoCount);
                }
                // Saving last means an exception at any earlier step leaves pFilePath unwritten by
                // this call. XmlDocument.Save replaces an existing file at that path.
                xmlDoc.Save(pFilePath);

                return true;
            }
            catch (Exception ex)
            {
                // The message is prefixed with the method name so cErrorLog shows where it failed.
                // The log call also appends the event id and the fixed category "Wedding".
                cErrorFlag = true;
                cErrorLog = "AllHomeScreenDetails :" + ex.Message;
                ocError.GetErrorMessage(cErrorLog + " EventId :" + vEventId, "Wedding");
                return false;
            }
        }

        /// <summary>
        /// Writes a Tasks root with one Task element per row from ocTask.GetTop5PenddingTask. An
        /// empty result still saves a file holding only the empty Tasks root, and the method
        /// returns true.
        /// </summary>
        public bool GetTop5PenddingTask(int vEventId, int userId, string pFilePath)
        {
            try
            {
                ClearErrors();
                DataTable dtTasks = ocTask.GetTop5PenddingTask(vEventId, userId);

                if (dtTasks == null)
                    throw new Exception(ocTask.ErrorLog);

                XmlDocument xmlDoc = new XmlDocument();

                XmlDeclaration xmldecl;
                xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
                xmlDoc.AppendChild(xmldecl);

                XmlElement root = xmlDoc.CreateElement("Tasks");
                xmlDoc.AppendChild(root);
                if (dtTasks.Rows.Count > 0)
                {
                    foreach (DataRow dr2 in dtTasks.Rows)
                    {
                        XmlElement childNode;
                        childNode = xmlDoc.CreateElement("Task");
                        root.AppendChild(childNode);

                        XmlElement xTaskId = xmlDoc.CreateElement("TaskId");
                        xTaskId.InnerText = Convert.ToString(dr2["TaskId"]);
                        childNode.AppendChild(xTaskId);

                        XmlElement xTaskName = xmlDoc.CreateElement("TaskName");
                        xTaskName.InnerText = Convert.ToString(dr2["TaskName"]);
                        childNode.AppendChild(xTaskName);

                        XmlElement xTaskDate = xmlDoc.CreateElement("TaskDate");
                        // TaskDate and RemindDate are formatted as day and abbreviated month with
                        // no year, for example "05 Mar" in an English culture. A null value in
                        // either column makes Convert.ToDateTime throw, which sends the call to
                        // the catch and returns false.
                        xTaskDate.InnerText = Convert.ToDateTime(dr2["TaskDate"]).ToString("dd MMM");
                        childNode.AppendChild(xTaskDate);

                        XmlElement xIsDone = xmlDoc.CreateElement("IsDone");
                        xIsDone.InnerText = Convert.ToString(dr2["IsDone"]);
                        childNode.AppendChild(xIsDone);

                        XmlElement xRemindDate = xmlDoc.CreateElement("RemindDate");
                        xRemindDate.InnerText = Convert.ToDateTime(dr2["RemindDate"]).ToString("dd MMM");
                        childNode.AppendChild(xRemindDate);
                    }
                }
                xmlDoc.Save(pFilePath);

                return true;
            }
            catch (Exception ex)
            {
                // Same failure handling as AllHomeScreenDetails: the error fields are set, the
                // error is reported with the event id, and false is returned.
                cErrorFlag = true;
                cErrorLog = "GetTop5PenddingTask :" + ex.Message;
                ocError.GetErrorMessage(cErrorLog + " EventId :" + vEventId, "Wedding");
                return false;
            }
        }

        /// <summary>
        /// Returns JSON with an Items list and CurrencySymbol. Items holds one entry per master
        /// budget item with its summed budget amount and its share of the wedding total. When the
        /// event has no budget rows, Items is an empty list and only the currency symbol carries
        /// data.
        /// </summary>
        public string GetItemMasterJson(int vEventId)
        {
            try
            {
                ClearErrors();
                DataTable dtCurrency = ocEM.GetCurrCodeSymbol(vEventId);

                if (dtCurrency == null)
                    throw new Exception(ocEM.ErrorLog);

                string vCurrSymbol = string.Empty;
                string vCurrCode = string.Empty;
                int vCountryId = 0;
                // With several currency rows, the last one wins. With none, the symbol stays
                // empty.
                foreach (DataRow dr in dtCurrency.Rows)
                {
                    vCurrSymbol = Convert.ToString(dr["CurSymbol"]);
                    vCurrCode = Convert.ToString(dr["CurrencyCode"]);
                    vCountryId = Convert.ToInt32(dr["CountryId"]);
                }

                DataTable dtBudget = ocBudget.GetBudgetData(vEventId);

                if (dtBudget == null)
                    throw new Exception(ocBudget.ErrorLog);

                List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();

                if (dtBudget.Rows.Count > 0)
                {
                    // The total is needed only to compute percentages, so it is fetched only when
                    // budget rows exist. A total of 0 aborts only when ocBudget.ErrorFlag is set.
                    double vTotWeddBudAmt = ocBudget.GetWeddingBudAmt(vEventId);
                    if (vTotWeddBudAmt == 0)
                    {
                        if (ocBudget.ErrorFlag)
                            throw new Exception(ocBudget.ErrorLog);
                    }

                    DataTable dt = ocBudget.GetItemMaster();

                    if (dt == null)
                        throw new Exception(ocBudget.ErrorLog);

                    // Every master item gets a row, including items with no budget lines. Those
                    // report ItemAmt "0.00" and ItemPersen "0.00".
                    foreach (DataRow dr1 in dt.Rows)
                    {
                        int vItemId = Convert.ToInt32(dr1["ItemId"]);
                        string vItemName = Convert.ToString(dr1["ItemName"]);
                        string vColorName = Convert.ToString(dr1["ColorName"]);
                        Dictionary<string, string> row = new Dictionary<string, string>();
                        row.Add("ItemId", Convert.ToString(dr1["ItemId"]));
                        row.Add("ItemName", Convert.ToString(dr1["ItemName"]));
                        row.Add("ColorName", Convert.ToString(dr1["ColorName"]));

                        double vItemAmt = 0.00;
                        // Matches budget rows by ItemId and sums their BudgetAmt. Example: two
                        // rows for one item with 1500 and 500 give 2000.
                        DataRow[] f = dtBudget.Select("ItemId='" + vItemId + "'");
                        if (f.Length > 0)
                        {
                            foreach (DataRow dr2 in f)
                            {
                                vItemAmt += Convert.ToDouble(dr2["BudgetAmt"]);
                            }
                        }

                        double vItemPersent = 0.00;
                        // The percentage is computed only for a non-zero item amount and is
                        // rounded to two places. Example: 2000 against a wedding total of 8000
                        // gives 25.00. Both values are formatted with "0.00", so the decimal
                        // separator follows the current culture.
                        if (vItemAmt != 0)
                        {
                            vItemPersent = Math.Round((vItemAmt * 100) / vTotWeddBudAmt, 2);
                        }
                        row.Add("ItemPersen", vItemPersent.ToString("0.00"));
                        row.Add("ItemAmt", vItemAmt.ToString("0.00"));
                        rows.Add(row);
                    }
                }

                Dictionary<string, object> mainRow = new Dictionary<string, object>();
                mainRow.Add("Items", rows);
                mainRow.Add("CurrencySymbol", vCurrSymbol);

                return giveJson(mainRow);
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetItemMasterJson :" + ex.Message;
                ocError.GetErrorMessage(cErrorLog + " EventId :" + vEventId, "Wedding");
                // On failure this returns the prefixed error text itself rather than JSON, and it
                // also sets cErrorFlag.
                return cErrorLog;
            }
        }

        /// <summary>
        /// Returns JSON with Success "1", the event's current status and date, and the user and
        /// partner taken from the bride/groom rows. On any failure it returns JSON with Success "0"
        /// and the error text in Status instead.
        /// </summary>
        public string GetEventCurrentStatus(int vEventId)
        {
            try
            {
                ClearErrors();
                string strOcc = ocEM.GetEventCurrentStatus(vEventId);

                // An empty status string is an error only when ocEM.ErrorFlag is set. Otherwise it
                // goes on to the split below.
                if (strOcc == string.Empty)
                {
                    if (ocEM.ErrorFlag)
                        throw new Exception(ocEM.ErrorLog);
                }

                DataTable dtBrideGroom = ocEM.GetEventBrideGroom(vEventId);

                if (dtBrideGroom == null)
                    throw new Exception(ocEM.ErrorLog);

                // The first bride/groom row fills User* and the second fills Partner*, by row
                // order regardless of UserType. A third row pushes i to 2 and throws, which lands
                // in the catch. With fewer than two rows, the missing ids and types stay 0 in the
                // output.
                long[] vUserId = new long[2];
                string[] vUserName = new string[2];
                int[] vUserType = new int[2];
                int i = 0;
                foreach (DataRow dr2 in dtBrideGroom.Rows)
                {
                    vUserId[i] = Convert.ToInt32(dr2["UserId"]);
                    vUserName[i] = Convert.ToString(dr2["FirstName"]);
                    vUserType[i] = Convert.ToInt32(dr2["UserType"]);
                    i++;
                }

                // The status string is read as "date,status". The part before the first comma
                // becomes OccDate and the part after it becomes Status. A string with no comma
                // makes parts[1] throw, so the call lands in the catch and returns the failure JSON.
                string[] parts = strOcc.Split(',');
                // Anything after a second comma is dropped. Example: "2024-05-01,Planning,x" gives
                // OccDate "2024-05-01" and Status "Planning".
                string occDate = parts[0];
                strOcc = parts[1];

                Dictionary<string, object> mainRow = new Dictionary<string, object>();
                mainRow.Add("Success", "1");
                mainRow.Add("Status", strOcc);
                mainRow.Add("OccDate", occDate);
                mainRow.Add("UserId", Convert.ToString(vUserId[0]));
                mainRow.Add("UserName", Convert.ToString(vUserName[0]));
                mainRow.Add("UserType", Convert.ToString(vUserType[0]));
                mainRow.Add("PartnerId", Convert.ToString(vUserId[1]));
                mainRow.Add("PartnerName", Convert.ToString(vUserName[1]));
                mainRow.Add("PartnerType", Convert.ToString(vUserType[1]));
                return giveJson(mainRow);

            }
            catch (Exception ex)
            {
                // The failure JSON has the same keys as the success JSON except OccDate. Status
                // carries the prefixed error message, and every user and partner field is an empty
                // string.
                cErrorFlag = true;
                cErrorLog = "GetEventCurrentStatus :" + ex.Message;
                ocError.GetErrorMessage(cErrorLog + " EventId :" + vEventId, "Wedding");
                Dictionary<string, string> mainRow = new Dictionary<string, string>();
                mainRow.Add("Success", "0");
                mainRow.Add("Status", cErrorLog);
                mainRow.Add("UserId", "");
                mainRow.Add("UserName", "");
                mainRow.Add("UserType", "");
                mainRow.Add("PartnerId", "");
                mainRow.Add("PartnerName", "");
                mainRow.Add("PartnerType", "");
                return giveJson(mainRow);
            }
        }
    }
}
