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
        /// Writes the home screen XML to pFilePath, replacing any file already there. It returns
        /// false and logs the error if any lookup fails. The document root is Data, holding the
        /// couple, the wedding date fields, one OccDetails per occasion under EventOcc, and the
        /// albums.
        /// </summary>
        public bool AllHomeScreenDetails(int vEventId, int userId, int vRoleId, string pFilePath)
        {
            try
            {
                // Clears the error state left by an earlier call, so that a failure reported here
                // belongs to this request.
                ClearErrors();
                DataTable dt21 = ocEM.GetEventBrideGroom(vEventId);

                if (dt21 == null)
                    throw new Exception(ocEM.ErrorLog);

                int vBrideId = 0;
                string vBrideName = string.Empty;
                int vGroomId = 0;
                string vGroomName = string.Empty;

                foreach (DataRow dr2 in dt21.Rows)
                {
                    // UserType 3 marks the bride, and every other type is taken as the groom. If
                    // several rows share a role, the last row read wins.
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
                // GetWeddingDate returns 1900-01-01 both on failure and when no date is set. That
                // date is treated as an error only when ErrorFlag is raised; otherwise it is
                // rendered as is.
                if (weddDt.ToString("yyyy-MM-dd") == "1900-01-01")
                {
                    if (ocEM.ErrorFlag)
                        throw new Exception(ocEM.ErrorLog);
                }
                DateTime vWeddingDate = weddDt.Date;
                // Convert.ToInt32 rounds TotalDays, and the +1 counts the wedding day itself. A
                // wedding 10 days away gives 11, a wedding today gives 1, and one yesterday gives
                // 0.
                TimeSpan daysToGo = vWeddingDate.Subtract(DateTime.Now.Date);
                int vDaysToGO = Convert.ToInt32(daysToGo.TotalDays) + 1;
                // Once the date has passed by more than a day, the count stays at 0 instead of
                // going negative. For example, two days ago gives -2 + 1 = -1, which becomes 0.
                if (vDaysToGO < 0) vDaysToGO = 0;

                XmlDocument xmlDoc = new XmlDocument();

                XmlDeclaration xmldecl;
                xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
                xmlDoc.AppendChild(xmldecl);

                XmlElement root = xmlDoc.CreateElement("Data");
                xmlDoc.AppendChild(root);

                XmlElement node0 = xmlDoc.CreateElement("RoleId");
                node0.InnerText = Convert.ToString(vRoleId);
                root.AppendChild(node0);

                XmlElement node1 = xmlDoc.CreateElement("BrideId");
                node1.InnerText = Convert.ToString(vBrideId);
                root.AppendChild(node1);

                XmlElement node2 = xmlDoc.CreateElement("BrideName");
                node2.InnerText = vBrideName;
                root.AppendChild(node2);

                XmlElement node3 = xmlDoc.CreateElement("GroomId");
                node3.InnerText = Convert.ToString(vGroomId);
                root.AppendChild(node3);

                XmlElement node4 = xmlDoc.CreateElement("GroomName");
                node4.InnerText = vGroomName;
                root.AppendChild(node4);

                XmlElement node5 = xmlDoc.CreateElement("WeddingDate");
                node5.InnerText = weddDt.ToString("MMM dd yyyy");
                root.AppendChild(node5);

                XmlElement node6 = xmlDoc.CreateElement("DaysToGO");
                node6.InnerText = Convert.ToString(vDaysToGO);
                root.AppendChild(node6);

                XmlElement node7 = xmlDoc.CreateElement("MonthName");
                node7.InnerText = weddDt.ToString("MMMM");
                root.AppendChild(node7);

                DataTable dt22 = ocEM.GetEventMaster(vEventId);

                if (dt22 == null)
                    throw new Exception(ocEM.ErrorLog);

                XmlElement parentNode;
                parentNode = xmlDoc.CreateElement("EventOcc");
                root.AppendChild(parentNode);

                foreach (DataRow dr2 in dt22.Rows)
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
                    // When OccImage is empty, ImageURL is written as an empty string rather than
                    // as a folder path with no file name.
                    string vImgPath = string.Empty;
                    if (occImage != "")
                    {
                        // Images are addressed by occasion id, so the URL is the base folder, then
                        // the OccId folder, then the file name.
                        string baseFoldr = ocComm.GetURL() + "Eventimage//" + vOccId;
                        vImgPath = baseFoldr + "//" + occImage;
                    }

                    DataTable dtR23 = ocEM.CheckEventTable(vOccId, vEventId);

                    if (dtR23 == null)
                        throw new Exception(ocEM.ErrorLog);

                    XmlElement node41 = xmlDoc.CreateElement("EventId");
                    node41.InnerText = Convert.ToString(vOccId);
                    childNode.AppendChild(node41);

                    XmlElement node42 = xmlDoc.CreateElement("VenueId");
                    node42.InnerText = Convert.ToString(vVenueId);
                    childNode.AppendChild(node42);

                    XmlElement node43 = xmlDoc.CreateElement("VenueName");
                    node43.InnerText = vVenueName;
                    childNode.AppendChild(node43);

                    XmlElement node44 = xmlDoc.CreateElement("EventName");
                    node44.InnerText = vOccName;
                    childNode.AppendChild(node44);

                    XmlElement node45 = xmlDoc.CreateElement("EventDate");
                    node45.InnerText = vOccDate.ToString("MMM dd yyyy");
                    childNode.AppendChild(node45);

                    XmlElement node46 = xmlDoc.CreateElement("EventTime");
                    node46.InnerText = vOccTime.ToString("HH:mm");
                    childNode.AppendChild(node46);

                    XmlElement node47 = xmlDoc.CreateElement("Discription");
                    node47.InnerText = vOccDescd;
                    childNode.AppendChild(node47);

                    XmlElement node48 = xmlDoc.CreateElement("ImageURL");
                    node48.InnerText = vImgPath;
                    childNode.AppendChild(node48);

                    // TableStatus is 1 as soon as CheckEventTable returns any row for this
                    // occasion, and 0 when it returns none.
                    if (dtR23.Rows.Count > 0)
                    {
                        XmlElement node49 = xmlDoc.CreateElement("TableStatus");
                        node49.InnerText = "1";
                        childNode.AppendChild(node49);
                    }
                    else
                    {
                        XmlElement node50 = xmlDoc.CreateElement("TableStatus");
                        node50.InnerText = "0";
                        childNode.AppendChild(node50);
                    }

                    DataTable dt26 = ocEM.GetEventDetailsById(vOccId, vEventId);

                    if (dt26 == null)
                        throw new Exception(ocEM.ErrorLog);

                    // If there are no rows, the counts stay 0. If there are several rows, only the
                    // last row's counts are written.
                    int vAttendCount = 0;
                    int vNotAttendCount = 0;
                    int vWaitingCount = 0;
                    foreach (DataRow dr5 in dt26.Rows)
                    {
                        vAttendCount = Convert.ToInt32(dr5["AttendCount"]);
                        vNotAttendCount = Convert.ToInt32(dr5["NotAttendCount"]);
                        vWaitingCount = Convert.ToInt32(dr5["WaitingCount"]);
                    }

                    XmlElement node61 = xmlDoc.CreateElement("AttendCount");
                    node61.InnerText = Convert.ToString(vAttendCount);
                    childNode.AppendChild(node61);

                    XmlElement node62 = xmlDoc.CreateElement("NotAttendCount");
                    node62.InnerText = Convert.ToString(vNotAttendCount);
                    childNode.AppendChild(node62);

                    XmlElement node63 = xmlDoc.CreateElement("WaitingCount");
                    node63.InnerText = Convert.ToString(vWaitingCount);
                    childNode.AppendChild(node63);

                    DataTable dt12 = ocEM.GetOccMenu(vOccId);

                    if (dt12 == null)
                        throw new Exception(ocEM.ErrorLog);

                    XmlElement parentNode3 = xmlDoc.CreateElement("Menu");
                    childNode.AppendChild(parentNode3);

                    // An IsSet of "1" means this occasion has no menu of its own, and no
                    // MenuDetails children follow. An IsSet of "0" is followed by one MenuDetails
                    // per chosen item.
                    if (dt12.Rows.Count == 0)
                    {
                        dt12 = ocEM.GetMenuMaster();

                        if (dt12 == null)
                            throw new Exception(ocEM.ErrorLog);

                        XmlElement node65 = xmlDoc.CreateElement("IsSet");
                        node65.InnerText = "1";
                        parentNode3.AppendChild(node65);
                    }
                    else
                    {
                        XmlElement node66 = xmlDoc.CreateElement("IsSet");
                        node66.InnerText = "0";
                        parentNode3.AppendChild(node66);

                        foreach (DataRow dr6 in dt12.Rows)
                        {
                            XmlElement childNode3;
                            childNode3 = xmlDoc.CreateElement("MenuDetails");
                            parentNode3.AppendChild(childNode3);

                            XmlElement node15 = xmlDoc.CreateElement("OccMenuId");
                            node15.InnerText = Convert.ToString(dr6["OccMenuId"]);
                            childNode3.AppendChild(node15);

                            XmlElement node16 = xmlDoc.CreateElement("OccId");
                            node16.InnerText = Convert.ToString(dr6["OccId"]);
                            childNode3.AppendChild(node16);

                            XmlElement node17 = xmlDoc.CreateElement("MenuId");
                            node17.InnerText = Convert.ToString(dr6["MenuId"]);
                            childNode3.AppendChild(node17);

                            XmlElement node18 = xmlDoc.CreateElement("MenuType");
                            node18.InnerText = Convert.ToString(dr6["MenuType"]);
                            childNode3.AppendChild(node18);
                        }
                    }

                    DataTable dt13 = ocEM.GetOccDrink(vOccId);

                    if (dt13 == null)
                        throw new Exception(ocEM.ErrorLog);

                    XmlElement parentNode4 = xmlDoc.CreateElement("Drink");
                    childNode.AppendChild(parentNode4);

                    // Drinks follow the same rule as the menu: IsSet "1" with no children when
                    // none are chosen, and IsSet "0" with one DrinkDetails per chosen drink.
                    if (dt13.Rows.Count == 0)
                    {
                        dt13 = ocEM.GetDrinkMaster();

                        if (dt13 == null)
                            throw new Exception(ocEM.ErrorLog);

                        XmlElement node71 = xmlDoc.CreateElement("IsSet");
                        node71.InnerText = "1";
                        parentNode4.AppendChild(node71);
                    }
                    else
                    {
                        XmlElement node72 = xmlDoc.CreateElement("IsSet");
                        node72.InnerText = "0";
                        parentNode4.AppendChild(node72);

                        foreach (DataRow dr7 in dt13.Rows)
                        {
                            XmlElement childNode4;
                            childNode4 = xmlDoc.CreateElement("DrinkDetails");
                            parentNode4.AppendChild(childNode4);

                            XmlElement node73 = xmlDoc.CreateElement("OccDrinkId");
                            node73.InnerText = Convert.ToString(dr7["OccDrinkId"]);
                            childNode4.AppendChild(node73);

                            XmlElement node74 = xmlDoc.CreateElement("OccId");
                            node74.InnerText = Convert.ToString(dr7["OccId"]);
                            childNode4.AppendChild(node74);

                            XmlElement node75 = xmlDoc.CreateElement("DrinkId");
                            node75.InnerText = Convert.ToString(dr7["DrinkId"]);
                            childNode4.AppendChild(node75);

                            XmlElement node76 = xmlDoc.CreateElement("DrinkType");
                            node76.InnerText = Convert.ToString(dr7["DrinkType"]);
                            childNode4.AppendChild(node76);
                        }
                    }

                    DataTable dt14 = ocEM.GetOccDressCodeMan(vOccId);

                    if (dt14 == null)
                        throw new Exception(ocEM.ErrorLog);

                    DataTable dt15 = ocEM.GetOccDressCodeWoman(vOccId);

                    if (dt15 == null)
                        throw new Exception(ocEM.ErrorLog);

                    XmlElement parentNode5 = xmlDoc.CreateElement("Man");
                    childNode.AppendChild(parentNode5);

                    // For the men's dress code, IsSet "1" means no code is chosen for this
                    // occasion and no ManDetails children are written.
                    if (dt14.Rows.Count == 0)
                    {
                        XmlElement node81 = xmlDoc.CreateElement("IsSet");
                        node81.InnerText = "1";
                        parentNode5.AppendChild(node81);

                        dt14 = ocEM.GetDressCodeType("Man");
                        if (dt14 == null)
                            throw new Exception(ocEM.ErrorLog);
                    }
                    else
                    {
                        XmlElement node82 = xmlDoc.CreateElement("IsSet");
                        node82.InnerText = "0";
                        parentNode5.AppendChild(node82);

                        foreach (DataRow dr8 in dt14.Rows)
                        {
                            XmlElement childNode5;
                            childNode5 = xmlDoc.CreateElement("ManDetails");
                            parentNode5.AppendChild(childNode5);

                            XmlElement node83 = xmlDoc.CreateElement("OccDressId");
                            node83.InnerText = Convert.ToString(dr8["OccDressId"]);
                            childNode5.AppendChild(node83);

                            XmlElement node84 = xmlDoc.CreateElement("OccId");
                            node84.InnerText = Convert.ToString(dr8["OccId"]);
                            childNode5.AppendChild(node84);

                            XmlElement node85 = xmlDoc.CreateElement("DressCodeId");
                            node85.InnerText = Convert.ToString(dr8["DressCodeId"]);
                            childNode5.AppendChild(node85);

                            XmlElement node86 = xmlDoc.CreateElement("DressCode");
                            node86.InnerText = Convert.ToString(dr8["DressCode"]);
                            childNode5.AppendChild(node86);
                        }
                    }

                    XmlElement parentNode6 = xmlDoc.CreateElement("Woman");
                    childNode.AppendChild(parentNode6);

                    // For the women's dress code, IsSet "1" means no code is chosen for this
                    // occasion and no WomanDetails children are written.
                    if (dt15.Rows.Count == 0)
                    {
                        XmlElement node91 = xmlDoc.CreateElement("IsSet");
                        node91.InnerText = "1";
                        parentNode6.AppendChild(node91);

                        dt15 = ocEM.GetDressCodeType("Woman");
                        if (dt15 == null)
                            throw new Exception(ocEM.ErrorLog);
                    }
                    else
                    {
                        XmlElement node92 = xmlDoc.CreateElement("IsSet");
                        node92.InnerText = "0";
                        parentNode6.AppendChild(node92);

                        foreach (DataRow dr8 in dt15.Rows)
                        {
                            XmlElement childNode5;
                            childNode5 = xmlDoc.CreateElement("WomanDetails");
                            parentNode6.AppendChild(childNode5);

                            XmlElement node93 = xmlDoc.CreateElement("OccDressId");
                            node93.InnerText = Convert.ToString(dr8["OccDressId"]);
                            childNode5.AppendChild(node93);

                            XmlElement node94 = xmlDoc.CreateElement("OccId");
                            node94.InnerText = Convert.ToString(dr8["OccId"]);
                            childNode5.AppendChild(node94);

                            XmlElement node95 = xmlDoc.CreateElement("DressCodeId");
                            node95.InnerText = Convert.ToString(dr8["DressCodeId"]);
                            childNode5.AppendChild(node95);

                            XmlElement node96 = xmlDoc.CreateElement("DressCode");
                            node96.InnerText = Convert.ToString(dr8["DressCode"]);
                            childNode5.AppendChild(node96);
                        }
                    }

                    // A status of 0 can be a real answer, so it is treated as an error only when
                    // ErrorFlag is set.
                    int vAttendStatus = ocEM.GetGuestOccStatus(vOccId, userId);
                    if (vAttendStatus == 0)
                    {
                        if (ocEM.ErrorFlag)
                            throw new Exception(ocEM.ErrorLog);
                    }
                    XmlElement node64 = xmlDoc.CreateElement("GuestStatus");
                    node64.InnerText = Convert.ToString(vAttendStatus);
                    childNode.AppendChild(node64);
                }

                DataTable dt11 = ocEM.GetEventUserName(userId, vEventId);

                if (dt11 == null)
                    throw new Exception(ocEM.ErrorLog);

                string vFirstNAme = string.Empty;
                string vLastNAme = string.Empty;

                // If there are several rows, the last one supplies the name. If there are none,
                // the name is written as a single space.
                foreach (DataRow dr2 in dt11.Rows)
                {
                    vFirstNAme = Convert.ToString(dr2["FirstName"]);
                    vLastNAme = Convert.ToString(dr2["LastName"]);
                }

                XmlElement node8 = xmlDoc.CreateElement("UserName");
                node8.InnerText = vFirstNAme + " " + vLastNAme;
                // UserName is appended to EventOcc, not to the root. It therefore follows all the
                // OccDetails elements, and readers must look for it there.
                parentNode.AppendChild(node8);

                DataTable dtAlb = ocPhoto.GetPhotoAlbumDetails(vEventId, userId);

                if (dtAlb == null)
                    throw new Exception(ocPhoto.ErrorLog);

                XmlElement parentNode1;
                parentNode1 = xmlDoc.CreateElement("Albums");
                root.AppendChild(parentNode1);

                foreach (DataRow drAlb in dtAlb.Rows)
                {
                    XmlElement childNode;
                    childNode = xmlDoc.CreateElement("Album");
                    parentNode1.AppendChild(childNode);

                    XmlElement node200 = xmlDoc.CreateElement("AlbumId");
                    node200.InnerText = Convert.ToString(drAlb["AlbumId"]);
                    childNode.AppendChild(node200);

                    XmlElement node201 = xmlDoc.CreateElement("AlbumName");
                    node201.InnerText = Convert.ToString(drAlb["AlbumName"]);
                    childNode.AppendChild(node201);

                    XmlElement node202 = xmlDoc.CreateElement("OccId");
                    node202.InnerText = Convert.ToString(drAlb["OccId"]);
                    childNode.AppendChild(node202);

                    XmlElement node203 = xmlDoc.CreateElement("OccName");
                    node203.InnerText = Convert.ToString(drAlb["OccName"]);
                    childNode.AppendChild(node203);

                    XmlElement node204 = xmlDoc.CreateElement("EventId");
                    node204.InnerText = Convert.ToString(drAlb["EventId"]);
                    childNode.AppendChild(node204);

                    XmlElement node205 = xmlDoc.CreateElement("EventName");
                    node205.InnerText = Convert.ToString(drAlb["EventName"]);
                    childNode.AppendChild(node205);

                    int vAlbumId = Convert.ToInt32(drAlb["AlbumId"]);
                    int vLikecnt = ocPhoto.GetAlbuLikeCount(vAlbumId);
                    // A like count of 0 is valid, so it fails only when ErrorFlag is raised.
                    if (vLikecnt == 0)
                    {
                        if (ocPhoto.ErrorFlag)
                            throw new Exception(ocPhoto.ErrorLog);
                    }

                    DataTable dtCmt = ocPhoto.GetAlbumComment(vAlbumId);

                    if (dtCmt == null)
                        throw new Exception(ocPhoto.ErrorLog);

                    // The comment count is the number of rows GetAlbumComment returns.
                    int vCmtcnt = dtCmt.Rows.Count;
                    int vPhotocnt = ocPhoto.GetAlbumPhotoCount(vAlbumId);
                    // A photo count of 0 is valid for an empty album, so it fails only when
                    // ErrorFlag is raised.
                    if (vPhotocnt == 0)
                    {
                        if (ocPhoto.ErrorFlag)
                            throw new Exception(ocPhoto.ErrorLog);
                    }

                    XmlElement node206 = xmlDoc.CreateElement("LikeCount");
                    node206.InnerText = Convert.ToString(vLikecnt);
                    childNode.AppendChild(node206);
                    XmlElement node207 = xmlDoc.CreateElement("CommentCount");
                    node207.InnerText = Convert.ToString(vCmtcnt);
                    childNode.AppendChild(node207);
                    XmlElement node208 = xmlDoc.CreateElement("PhotoCount");
                    node208.InnerText = Convert.ToString(vPhotocnt);
                    childNode.AppendChild(node208);
                }
                // Saving happens only after the whole document is built. A failure part way
                // through therefore leaves any earlier file at pFilePath untouched.
                xmlDoc.Save(pFilePath);

                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "AllHomeScreenDetails :" + ex.Message;
                ocError.GetErrorMessage(cErrorLog + " EventId :" + vEventId, "Wedding");
                return false;
            }
        }

        /// <summary>
        /// Writes the pending tasks as XML to pFilePath. With no tasks, the file holds only an
        /// empty Tasks root, and the call still returns true.
        /// </summary>
        public bool GetTop5PenddingTask(int vEventId, int userId, string pFilePath)
        {
            try
            {
                ClearErrors();
                DataTable dtR22 = ocTask.GetTop5PenddingTask(vEventId, userId);

                if (dtR22 == null)
                    throw new Exception(ocTask.ErrorLog);

                XmlDocument xmlDoc = new XmlDocument();

                XmlDeclaration xmldecl;
                xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
                xmlDoc.AppendChild(xmldecl);

                XmlElement root = xmlDoc.CreateElement("Tasks");
                xmlDoc.AppendChild(root);
                if (dtR22.Rows.Count > 0)
                {
                    foreach (DataRow dr2 in dtR22.Rows)
                    {
                        XmlElement childNode;
                        childNode = xmlDoc.CreateElement("Task");
                        root.AppendChild(childNode);

                        XmlElement node1 = xmlDoc.CreateElement("TaskId");
                        node1.InnerText = Convert.ToString(dr2["TaskId"]);
                        childNode.AppendChild(node1);

                        XmlElement node2 = xmlDoc.CreateElement("TaskName");
                        node2.InnerText = Convert.ToString(dr2["TaskName"]);
                        childNode.AppendChild(node2);

                        XmlElement node3 = xmlDoc.CreateElement("TaskDate");
                        // Task and reminder dates are written as day and short month without a
                        // year, for example "05 Mar".
                        node3.InnerText = Convert.ToDateTime(dr2["TaskDate"]).ToString("dd MMM");
                        childNode.AppendChild(node3);

                        XmlElement node4 = xmlDoc.CreateElement("IsDone");
                        node4.InnerText = Convert.ToString(dr2["IsDone"]);
                        childNode.AppendChild(node4);

                        XmlElement node5 = xmlDoc.CreateElement("RemindDate");
                        node5.InnerText = Convert.ToDateTime(dr2["RemindDate"]).ToString("dd MMM");
                        childNode.AppendChild(node5);
                    }
                }
                xmlDoc.Save(pFilePath);

                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetTop5PenddingTask :" + ex.Message;
                ocError.GetErrorMessage(cErrorLog + " EventId :" + vEventId, "Wedding");
                return false;
            }
        }

        /// <summary>
        /// Returns JSON holding Items and CurrencySymbol. On failure it returns the plain error
        /// text instead of JSON, so callers must tell the two apart.
        /// </summary>
        public string GetItemMasterJson(int vEventId)
        {
            try
            {
                ClearErrors();
                DataTable dt1 = ocEM.GetCurrCodeSymbol(vEventId);

                if (dt1 == null)
                    throw new Exception(ocEM.ErrorLog);

                string vCurrSymbol = string.Empty;
                string vCurrCode = string.Empty;
                int vCountryId = 0;
                foreach (DataRow dr in dt1.Rows)
                {
                    vCurrSymbol = Convert.ToString(dr["CurSymbol"]);
                    vCurrCode = Convert.ToString(dr["CurrencyCode"]);
                    vCountryId = Convert.ToInt32(dr["CountryId"]);
                }

                DataTable dt2 = ocBudget.GetBudgetData(vEventId);

                if (dt2 == null)
                    throw new Exception(ocBudget.ErrorLog);

                List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();

                // When the event has no budget rows, Items is an empty list and the item master is
                // never read.
                if (dt2.Rows.Count > 0)
                {
                    double vTotWeddBudAmt = ocBudget.GetWeddingBudAmt(vEventId);
                    // A total of 0 is treated as an error only when ErrorFlag is set.
                    if (vTotWeddBudAmt == 0)
                    {
                        if (ocBudget.ErrorFlag)
                            throw new Exception(ocBudget.ErrorLog);
                    }

                    DataTable dt = ocBudget.GetItemMaster();

                    if (dt == null)
                        throw new Exception(ocBudget.ErrorLog);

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
                        // An item can have several budget rows, and their amounts are added
                        // together. An item with no rows keeps an amount of 0.
                        DataRow[] f = dt2.Select("ItemId='" + vItemId + "'");
                        if (f.Length > 0)
                        {
                            foreach (DataRow dr2 in f)
                            {
                                vItemAmt += Convert.ToDouble(dr2["BudgetAmt"]);
                            }
                        }

                        double vItemPersent = 0.00;
                        // An item with a zero amount skips the division and reports 0.00. As an
                        // example of the share, 2500 out of a 20000 total gives 2500 * 100 / 20000
                        // = 12.50.
                        if (vItemAmt != 0)
                        {
                            vItemPersent = Math.Round((vItemAmt * 100) / vTotWeddBudAmt, 2);
                        }
                        // Both the share and the amount are sent as strings with two decimals.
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
                return cErrorLog;
            }
        }

        public string GetEventCurrentStatus(int vEventId)
        {
            try
            {
                ClearErrors();
                // An empty string is a failure only when ErrorFlag is set. Otherwise the split
                // below still runs on it.
                string strOcc = ocEM.GetEventCurrentStatus(vEventId);

                if (strOcc == string.Empty)
                {
                    if (ocEM.ErrorFlag)
                        throw new Exception(ocEM.ErrorLog);
                }

                DataTable dt21 = ocEM.GetEventBrideGroom(vEventId);

                if (dt21 == null)
                    throw new Exception(ocEM.ErrorLog);

                // These arrays hold exactly two people. The first row becomes the user and the
                // second becomes the partner. With only one row, the partner fields stay 0 and
                // empty. A third row would index past the end and be reported as an error.
                long[] vUserId = new long[2];
                string[] vUserName = new string[2];
                int[] vUserType = new int[2];
                int i = 0;
                foreach (DataRow dr2 in dt21.Rows)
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
                string occDate = parts[0];
                strOcc = parts[1];

                Dictionary<string, object> mainRow = new Dictionary<string, object>();
                // The first bride or groom row fills the User fields and the second fills the
                // Partner fields, in the order GetEventBrideGroom returns them.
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
                cErrorFlag = true;
                cErrorLog = "GetEventCurrentStatus :" + ex.Message;
                ocError.GetErrorMessage(cErrorLog + " EventId :" + vEventId, "Wedding");
                // The failure JSON carries Success "0" and puts the error text in Status. It has
                // no OccDate key, so callers must check Success before reading the other fields.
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
