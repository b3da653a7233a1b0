/*
 * Builds XML files that describe an event's occasions and the users tied to one occasion, and
 * routes event-master create and update requests to helpers that return JSON. Each XML method
 * first calls ClearErrors, then pulls DataTables from ocEM (and the user's role from ocGuestNew).
 * It turns each row into child elements of an in-memory XmlDocument and saves that document to the
 * given path as the last step. A null table, or a zero result with the matching ErrorFlag set,
 * becomes an exception. The catch block then puts the message in cErrorLog, sets cErrorFlag and
 * returns false, so the caller never sees the exception. AddUpdateEventMaster picks
 * StoreEventMaster or UpdateEventMaster by a numeric flag and, if an exception escapes, returns a
 * JSON failure object built by giveJson.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Xml;
using System.Xml.XPath;
using Jayrock.Json;

namespace Event
{
    public partial class EventMgntXMLJson
    {
        /// <summary>
        /// Writes one XML file for event vEventId as seen by user vUserId: the user's role, one
        /// OccDetails block per row of the event master table, and the user's full name. It returns
        /// true once Save succeeds. Any exception makes it return false with cErrorLog and
        /// cErrorFlag set, and because Save is the final statement, a failed lookup writes no file
        /// in this call.
        /// </summary>
        public bool OccAllDetailsXML(int vEventId, int vUserId, string vFilePath)
        {
            try
            {
                // ClearErrors runs before any lookup, so every error check below comes after it;
                // the catch block at the end sets cErrorFlag and cErrorLog for this call.
                ClearErrors();
                // A null table is how ocEM reports failure, and its ErrorLog text becomes the
                // exception message and so the tail of cErrorLog. An empty table is not an error:
                // it just gives an EventOcc element with no OccDetails children.
                DataTable dtEventOccDetails = ocEM.GetEventMaster(vEventId);
                if (dtEventOccDetails == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }
                // A role of 0 can be a real value or a failed lookup. It is treated as an error
                // only when ocGuestNew.ErrorFlag is also set; otherwise 0 is written to RoleId as
                // it is.
                int iRoleId = ocGuestNew.GetUserEventRole(vUserId, vEventId);
                if (iRoleId == 0)
                {
                    if (ocGuestNew.ErrorFlag)
                    {
                        throw new Exception(ocGuestNew.ErrorLog);
                    }
                }
                // The declaration node is appended before the root element so that it is
                // serialized ahead of it; the encoding given here is what Save writes into the
                // declaration.
                XmlDocument cXMLDoc = new XmlDocument();
                XmlDeclaration XMLSetting = cXMLDoc.CreateXmlDeclaration("1.0", "utf-8", null);
                cXMLDoc.AppendChild(XMLSetting);

                // Children of the root end up in the order RoleId, EventOcc, UserName, because
                // UserName is only appended after the occasion loop has finished.
                XmlElement cEventList = cXMLDoc.CreateElement("Event");
                cXMLDoc.AppendChild(cEventList);

                XmlElement xERoleId = cXMLDoc.CreateElement("RoleId");
                xERoleId.InnerText = iRoleId.ToString();
                cEventList.AppendChild(xERoleId);

                // EventOcc wraps all per-occasion blocks and is appended before the loop, so it is
                // present even when the master table has no rows.
                XmlElement xmlEventOccList = cXMLDoc.CreateElement("EventOcc");
                cEventList.AppendChild(xmlEventOccList);
                // Each master row becomes one OccDetails element. Every lookup inside the loop is
                // keyed by that row's OccId, together with vEventId or vUserId, so one occasion
                // costs several further ocEM calls.
                foreach (DataRow cRow1 in dtEventOccDetails.Rows)
                {
                    XmlElement xmlEventOccDetails = cXMLDoc.CreateElement("OccDetails");
                    xmlEventOccList.AppendChild(xmlEventOccDetails);

                    // OccId is read into a variable named EventId; from here to the end of the
                    // loop EventId means this occasion's id, while vEventId stays the event.
                    // Convert.ToInt32 and Convert.ToDateTime throw on DBNull or an unparsable
                    // value, which aborts the whole file.
                    Int32 EventId = Convert.ToInt32(cRow1["OccId"]);
                    Int32 VenueId = Convert.ToInt32(cRow1["VenueId"]);
                    String VenueName = Convert.ToString(cRow1["VenueName"]);
                    String EventName = Convert.ToString(cRow1["OccName"]);
                    DateTime EventDate = Convert.ToDateTime(cRow1["OccDate"]);
                    DateTime EventTime = Convert.ToDateTime(cRow1["OccTime"]);
                    String Discription = Convert.ToString(cRow1["Discription"]);
                    String OccImage = Convert.ToString(cRow1["OccImage"]);
                    // ImageURL stays empty when OccImage is empty, and Convert.ToString turns
                    // DBNull into an empty string too. Otherwise, for occasion 12 and image a.jpg,
                    // the path is the GetURL result followed by //Eventimage//12//a.jpg.
                    String OccImagePath = string.Empty;
                    if (OccImage != "")
                    {
                        String cFileLoc = ocComm.GetURL() + "//Eventimage//" + EventId;
                        OccImagePath = cFileLoc + "//" + OccImage;
                    }

                    // Only the row count of this table is used. Any row writes TableStatus 1 and
                    // no rows write 0; a null table throws before any element for this occasion's
                    // ids is added.
                    DataTable dtEvent = ocEM.CheckEventTable(EventId, vEventId);
                    if (dtEvent == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                    XmlElement xEventId = cXMLDoc.CreateElement("EventId");
                    xEventId.InnerText = Convert.ToString(EventId);
                    xmlEventOccDetails.AppendChild(xEventId);

                    XmlElement xVenueId = cXMLDoc.CreateElement("VenueId");
                    xVenueId.InnerText = Convert.ToString(VenueId);
                    xmlEventOccDetails.AppendChild(xVenueId);

                    XmlElement xVenueName = cXMLDoc.CreateElement("VenueName");
                    xVenueName.InnerText = VenueName;
                    xmlEventOccDetails.AppendChild(xVenueName);

                    XmlElement xEventName = cXMLDoc.CreateElement("EventName");
                    xEventName.InnerText = EventName;
                    xmlEventOccDetails.AppendChild(xEventName);

                    XmlElement xEventDate = cXMLDoc.CreateElement("EventDate");
                    // MMM takes the month abbreviation from the current culture, so this text
                    // depends on the server's culture. The time below uses 24-hour HH:mm, so 2:30
                    // PM becomes 14:30. Only the date part of OccDate and only the time part of
                    // OccTime reach the XML.
                    xEventDate.InnerText = EventDate.ToString("dd MMM yyyy");
                    xmlEventOccDetails.AppendChild(xEventDate);

                    XmlElement xEventTime = cXMLDoc.CreateElement("EventTime");
                    xEventTime.InnerText = EventTime.ToString("HH:mm");
                    xmlEventOccDetails.AppendChild(xEventTime);

                    XmlElement xDiscription = cXMLDoc.CreateElement("Discription");
                    xDiscription.InnerText = Discription;
                    xmlEventOccDetails.AppendChild(xDiscription);

                    XmlElement xEventImage = cXMLDoc.CreateElement("ImageURL");
                    xEventImage.InnerText = OccImagePath;
                    xmlEventOccDetails.AppendChild(xEventImage);

                    if (dtEvent.Rows.Count > 0)
                    {
                        XmlElement xEventStatus = cXMLDoc.CreateElement("TableStatus");
                        xEventStatus.InnerText = "1";
                        xmlEventOccDetails.AppendChild(xEventStatus);
                    }
                    else
                    {
                        XmlElement xEventStatus = cXMLDoc.CreateElement("TableStatus");
                        xEventStatus.InnerText = "0";
                        xmlEventOccDetails.AppendChild(xEventStatus);
                    }
                    // The three counts default to 0 when this table has no rows. If it has several
                    // rows, the loop keeps the values from the last one.
                    DataTable dtCount = ocEM.GetEventDetailsById(EventId, vEventId);

                    if (dtCount == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                    int iAttendCount = 0;
                    int iNotAttendCount = 0;
                    int iWaitingCount = 0;
                    foreach (DataRow cRow in dtCount.Rows)
                    {
                        iAttendCount = Convert.ToInt32(cRow["AttendCount"]);
                        iNotAttendCount = Convert.ToInt32(cRow["NotAttendCount"]);
                        iWaitingCount = Convert.ToInt32(cRow["WaitingCount"]);
                    }

                    // The three counts are always written, even when zero, so each OccDetails
                    // carries AttendCount, NotAttendCount and WaitingCount in that order.
                    XmlElement xAttendCount = cXMLDoc.CreateElement("AttendCount");
                    xAttendCount.InnerText = Convert.ToString(iAttendCount);
                    xmlEventOccDetails.AppendChild(xAttendCount);

                    XmlElement NotAttendCount = cXMLDoc.CreateElement("NotAttendCount");
                    NotAttendCount.InnerText = Convert.ToString(iNotAttendCount);
                    xmlEventOccDetails.AppendChild(NotAttendCount);

                    XmlElement WaitingCount = cXMLDoc.CreateElement("WaitingCount");
                    WaitingCount.InnerText = Convert.ToString(iWaitingCount);
                    xmlEventOccDetails.AppendChild(WaitingCount);

                    //--------------Menu-------------------------------------

                    DataTable dtMenu = ocEM.GetOccMenu(EventId);
                    // A null menu table aborts the file. An empty one is handled by the IsSet
                    // branch below.
                    if (dtMenu == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }

                    XmlElement xMenu = cXMLDoc.CreateElement("Menu");
                    xmlEventOccDetails.AppendChild(xMenu);

                    // IsSet works the opposite way to what one might expect: it is 1 when the
                    // occasion has no menu rows of its own, and in that case the menu master is
                    // fetched and null-checked. When occasion rows exist, IsSet is 0 and each row
                    // becomes a MenuDetails element with OccMenuId, OccId, MenuId and MenuType.
                    // MenuDetails elements are appended only in that second branch.
                    if (dtMenu.Rows.Count == 0)
                    {
                        dtMenu = ocEM.GetMenuMaster();
                        if (dtMenu == null)
                        {
                            throw new Exception(ocEM.ErrorLog);
                        }
                        XmlElement xMenuSet = cXMLDoc.CreateElement("IsSet");
                        xMenuSet.InnerText = "1";
                        xMenu.AppendChild(xMenuSet);
                    }
                    else
                    {
                        XmlElement xMenuSet = cXMLDoc.CreateElement("IsSet");
                        xMenuSet.InnerText = "0";
                        xMenu.AppendChild(xMenuSet);
                        foreach (DataRow mRow in dtMenu.Rows)
                        {
                            XmlElement xMenuDetails = cXMLDoc.CreateElement("MenuDetails");
                            xMenu.AppendChild(xMenuDetails);

                            XmlElement OccMenuId = cXMLDoc.CreateElement("OccMenuId");
                            OccMenuId.InnerText = Convert.ToString(mRow["OccMenuId"]);
                            xMenuDetails.AppendChild(OccMenuId);

                            XmlElement xOccId = cXMLDoc.CreateElement("OccId");
                            xOccId.InnerText = Convert.ToString(mRow["OccId"]);
                            xMenuDetails.AppendChild(xOccId);

                            XmlElement xMenuId = cXMLDoc.CreateElement("MenuId");
                            xMenuId.InnerText = Convert.ToString(mRow["MenuId"]);
                            xMenuDetails.AppendChild(xMenuId);

                            XmlElement xMenu1 = cXMLDoc.CreateElement("MenuType");
                            xMenu1.InnerText = Convert.ToString(mRow["MenuType"]);
                            xMenuDetails.AppendChild(xMenu1);
                        }
                    }
                    //---------------------Drink-------------------------------

                    DataTable dtDrink = ocEM.GetOccDrink(EventId);
                    if (dtDrink == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }

                    XmlElement Drink = cXMLDoc.CreateElement("Drink");
                    xmlEventOccDetails.AppendChild(Drink);

                    // Drinks follow the menu pattern: IsSet 1 with the drink master fetched when
                    // the occasion has no rows, and IsSet 0 followed by one DrinkDetails per row
                    // otherwise.
                    if (dtDrink.Rows.Count == 0)
                    {
                        dtDrink = ocEM.GetDrinkMaster();
                        if (dtDrink == null)
                        {
                            throw new Exception(ocEM.ErrorLog);
                        }
                        XmlElement xDrinkSet = cXMLDoc.CreateElement("IsSet");
                        xDrinkSet.InnerText = "1";
                        Drink.AppendChild(xDrinkSet);
                    }
                    else
                    {
                        XmlElement xDrinkSet = cXMLDoc.CreateElement("IsSet");
                        xDrinkSet.InnerText = "0";
                        Drink.AppendChild(xDrinkSet);
                        foreach (DataRow dRow in dtDrink.Rows)
                        {
                            XmlElement DrinkDetails = cXMLDoc.CreateElement("DrinkDetails");
                            Drink.AppendChild(DrinkDetails);

                            XmlElement OccDrinkId = cXMLDoc.CreateElement("OccDrinkId");
                            OccDrinkId.InnerText = Convert.ToString(dRow["OccDrinkId"]);
                            DrinkDetails.AppendChild(OccDrinkId);

                            XmlElement xOccId = cXMLDoc.CreateElement("OccId");
                            xOccId.InnerText = Convert.ToString(dRow["OccId"]);
                            DrinkDetails.AppendChild(xOccId);

                            XmlElement xDrinkId = cXMLDoc.CreateElement("DrinkId");
                            xDrinkId.InnerText = Convert.ToString(dRow["DrinkId"]);
                            DrinkDetails.AppendChild(xDrinkId);

                            XmlElement xDrink = cXMLDoc.CreateElement("DrinkType");
                            xDrink.InnerText = Convert.ToString(dRow["DrinkType"]);
                            DrinkDetails.AppendChild(xDrink);
                        }
                    }

                    //---------------------Dress Code-------------------------
                    DataTable dtDresscodeman = ocEM.GetOccDressCodeMan(EventId);
                    // Both dress-code tables are fetched and null-checked before either the Man or
                    // the Woman element is built.
                    if (dtDresscodeman == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                    DataTable dtDresscodewoman = ocEM.GetOccDressCodeWoman(EventId);
                    if (dtDresscodewoman == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                    XmlElement DressCodeMan = cXMLDoc.CreateElement("Man");
                    xmlEventOccDetails.AppendChild(DressCodeMan);

                    // Here IsSet 1 is appended before the GetDressCodeType("Man") fallback call,
                    // which is the other way round from the menu and drink sections. The saved XML
                    // is the same either way, because a failed fallback throws and nothing is
                    // saved.
                    if (dtDresscodeman.Rows.Count == 0)
                    {
                        XmlElement xDressCodemanSet = cXMLDoc.CreateElement("IsSet");
                        xDressCodemanSet.InnerText = "1";
                        DressCodeMan.AppendChild(xDressCodemanSet);

                        dtDresscodeman = ocEM.GetDressCodeType("Man");
                        if (dtDresscodeman == null)
                        {
                            throw new Exception(ocEM.ErrorLog);
                        }
                    }
                    else
                    {
                        XmlElement xDressCodemanSet = cXMLDoc.CreateElement("IsSet");
                        xDressCodemanSet.InnerText = "0";
                        DressCodeMan.AppendChild(xDressCodemanSet);

                        // One ManDetails per occasion row, carrying OccDressId, OccId, DressCodeId
                        // and DressCode in that order.
                        foreach (DataRow dRow in dtDresscodeman.Rows)
                        {
                            XmlElement ManDetails = cXMLDoc.CreateElement("ManDetails");
                            DressCodeMan.AppendChild(ManDetails);

                            XmlElement OccDressId = cXMLDoc.CreateElement("OccDressId");
                            OccDressId.InnerText = Convert.ToString(dRow["OccDressId"]);
                            ManDetails.AppendChild(OccDressId);

                            XmlElement xOccId = cXMLDoc.CreateElement("OccId");
                            xOccId.InnerText = Convert.ToString(dRow["OccId"]);
                            ManDetails.AppendChild(xOccId);

                            XmlElement xDressCodeId = cXMLDoc.CreateElement("DressCodeId");
                            xDressCodeId.InnerText = Convert.ToString(dRow["DressCodeId"]);
                            ManDetails.AppendChild(xDressCodeId);

                            XmlElement xDressCode = cXMLDoc.CreateElement("DressCode");
                            xDressCode.InnerText = Convert.ToString(dRow["DressCode"]);
                            ManDetails.AppendChild(xDressCode);
                        }
                    }
                    XmlElement DressCodeWoman = cXMLDoc.CreateElement("Woman");
                    xmlEventOccDetails.AppendChild(DressCodeWoman);

                    // This mirrors the Man block with "Woman" passed to GetDressCodeType and
                    // WomanDetails as the per-row element. A change to one block has to be made in
                    // the other to keep the two layouts alike.
                    if (dtDresscodewoman.Rows.Count == 0)
                    {
                        XmlElement xDressCodeWomanSet = cXMLDoc.CreateElement("IsSet");
                        xDressCodeWomanSet.InnerText = "1";
                        DressCodeWoman.AppendChild(xDressCodeWomanSet);

                        dtDresscodewoman = ocEM.GetDressCodeType("Woman");
                        if (dtDresscodewoman == null)
                        {
                            throw new Exception(ocEM.ErrorLog);
                        }
                    }
                    else
                    {
                        XmlElement xDressCodeWomanSet = cXMLDoc.CreateElement("IsSet");
                        xDressCodeWomanSet.InnerText = "0";
                        DressCodeWoman.AppendChild(xDressCodeWomanSet);

                        foreach (DataRow dRow in dtDresscodewoman.Rows)
                        {
                            XmlElement WomanDetails = cXMLDoc.CreateElement("WomanDetails");
                            DressCodeWoman.AppendChild(WomanDetails);

                            XmlElement OccDressId = cXMLDoc.CreateElement("OccDressId");
                            OccDressId.InnerText = Convert.ToString(dRow["OccDressId"]);
                            WomanDetails.AppendChild(OccDressId);

                            XmlElement xOccId = cXMLDoc.CreateElement("OccId");
                            xOccId.InnerText = Convert.ToString(dRow["OccId"]);
                            WomanDetails.AppendChild(xOccId);

                            XmlElement xDressCodeId = cXMLDoc.CreateElement("DressCodeId");
                            xDressCodeId.InnerText = Convert.ToString(dRow["DressCodeId"]);
                            WomanDetails.AppendChild(xDressCodeId);

                            XmlElement xDressCode = cXMLDoc.CreateElement("DressCode");
                            xDressCode.InnerText = Convert.ToString(dRow["DressCode"]);
                            WomanDetails.AppendChild(xDressCode);
                        }
                    }

                    //GuestAttendenceStatus
                    int iStatus = ocEM.GetGuestOccStatus(EventId, vUserId);
                    // Same rule as the role check: a status of 0 is an error only when
                    // ocEM.ErrorFlag is set; otherwise GuestStatus 0 is written.
                    if (iStatus == 0)
                    {
                        if (ocEM.ErrorFlag)
                        {
                            throw new Exception(ocEM.ErrorLog);
                        }
                    }

                    XmlElement xGuestStatus = cXMLDoc.CreateElement("GuestStatus");
                    xGuestStatus.InnerText = Convert.ToString(iStatus);
                    xmlEventOccDetails.AppendChild(xGuestStatus);
                }
                // Runs once, after all occasions. With no user row, both names stay empty and
                // UserName is a single space; with several rows, the last row's names are used.
                DataTable dtEventUser = ocEM.GetEventUserName(vUserId, vEventId);
                if (dtEventUser == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                String cUserFirstName = string.Empty;
                String cUserLastName = string.Empty;
                foreach (DataRow cRow1 in dtEventUser.Rows)
                {
                    cUserFirstName = Convert.ToString(cRow1["FirstName"]);
                    cUserLastName = Convert.ToString(cRow1["LastName"]);
                }

                XmlElement xERUserName = cXMLDoc.CreateElement("UserName");
                xERUserName.InnerText = cUserFirstName + " " + cUserLastName;
                cEventList.AppendChild(xERUserName);

                // Save writes to vFilePath and replaces any existing file there. An I/O failure
                // here is caught like any other error, and the method returns false.
                cXMLDoc.Save(vFilePath);
                return true;
            }
            catch (Exception e)
            {
                // Every failure ends here, including conversion exceptions from the row reads.
                // Because only false is returned, the caller has to read cErrorLog for the cause,
                // which is the fixed prefix followed by the exception message.
                cErrorFlag = true;
                cErrorLog = "EventwiseOccDetailsXML :" + e.Message;
                return false;
            }
        }
        /// <summary>
        /// Writes an XML file listing users of event vEventId for occasion vOccId, using the order
        /// and filter that GetEventUserOrderBy applies for searchstring. Type decides who is
        /// listed: 3 keeps users that have no row in the occasion's guest table, and any other
        /// value keeps users for whom GetUserAllOneOccByType returns rows. It returns true after
        /// saving to filepath, and false with cErrorLog set on failure.
        /// </summary>
        public bool GetOccWiseUserXML(int vOccId, int vEventId, Int32 Type, String filepath, String searchstring)
        {
            try
            {
                ClearErrors();
                // The root is Users with a single UserDetails child. Type and every listed
                // UserDetail are appended inside UserDetails, not directly under Users.
                XmlDocument cXMLDoc = new XmlDocument();
                XmlDeclaration XMLSetting = cXMLDoc.CreateXmlDeclaration("1.0", "utf-8", null);
                cXMLDoc.AppendChild(XMLSetting);
                XmlElement xmlRootOccList = cXMLDoc.CreateElement("Users");
                cXMLDoc.AppendChild(xmlRootOccList);

                XmlElement xMainOccList = cXMLDoc.CreateElement("UserDetails");
                xmlRootOccList.AppendChild(xMainOccList);


                // The requested Type is written as the first child of UserDetails, so a reader of
                // the file can tell which filter produced the list.
                XmlElement xMESType = cXMLDoc.CreateElement("Type");
                xMESType.InnerText = Type.ToString();
                xMainOccList.AppendChild(xMESType);

                // Sort code 1 follows the inline note, first name ascending; searchstring is
                // passed through unchanged. A null table throws, and an empty one yields a file
                // holding only Type.
                DataTable dtEventUsers = ocEM.GetEventUserOrderBy(vEventId, 1, searchstring); //1= Order By FirstName ASC
                if (dtEventUsers == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }
                // Type 3 is the only value with special handling. Every other value, including 0
                // and negative numbers, takes the else branch and goes to GetUserAllOneOccByType.
                if (Type == 3)
                {
                    // The guest table is fetched once before the user loop and then searched in
                    // memory for each user, instead of one lookup per user.
                    DataTable dtGuest = ocEM.GetEventAllGuest(vOccId, vEventId);
                    if (dtGuest == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                    foreach (DataRow uRow in dtEventUsers.Rows)
                    {
                        Int32 UserId = Convert.ToInt32(uRow["UserId"]);
                        String FirstName = Convert.ToString(uRow["FirstName"]);
                        String LastName = Convert.ToString(uRow["LastName"]);
                        String AdultStatus = Convert.ToString(uRow["AdultStatus"]);
                        Int32 GenderId = Convert.ToInt32(uRow["GenderId"]);

                        DataRow[] foundrows;
                        // DataTable.Select filters with an expression string built from the user's
                        // id. A user with any matching guest row is skipped, so this branch lists
                        // only users who do not appear in the guest table for vOccId.
                        foundrows = dtGuest.Select("UserId='" + UserId + "'");
                        if (foundrows.Length == 0)
                        {
                            XmlElement xmlUserDetails = cXMLDoc.CreateElement("UserDetail");
                            xMainOccList.AppendChild(xmlUserDetails);

                            XmlElement xERUserId = cXMLDoc.CreateElement("UserId");
                            xERUserId.InnerText = UserId.ToString();
                            xmlUserDetails.AppendChild(xERUserId);

                            XmlElement xERUserName = cXMLDoc.CreateElement("UserName");
                            xERUserName.InnerText = FirstName + " " + LastName;
                            xmlUserDetails.AppendChild(xERUserName);

                            XmlElement xAdultStatus = cXMLDoc.CreateElement("AdultStatus");
                            xAdultStatus.InnerText = AdultStatus.ToString();
                            xmlUserDetails.AppendChild(xAdultStatus);

                            XmlElement xGender = cXMLDoc.CreateElement("GenderId");
                            xGender.InnerText = GenderId.ToString();
                            xmlUserDetails.AppendChild(xGender);

                            // CompCount comes from GetParentCompCount for the user and event, and
                            // 0 counts as an error only when ocEM.ErrorFlag is set.
                            Int32 leftComp = ocEM.GetParentCompCount(UserId, vEventId);
                            if (leftComp == 0)
                            {
                                if (ocEM.ErrorFlag)
                                {
                                    throw new Exception(ocEM.ErrorLog);
                                }
                            }

                            XmlElement CompCount = cXMLDoc.CreateElement("CompCount");
                            CompCount.InnerText = leftComp.ToString();
                            xmlUserDetails.AppendChild(CompCount);
                            // ParentId stays 0 and ParentName is a single space when there is no
                            // parent row. With several rows, the last one wins.
                            DataTable dtCompParent = ocEM.GetCompParentName(UserId, vEventId);
                            if (dtCompParent == null)
                            {
                                throw new Exception(ocEM.ErrorLog);
                            }
                            Int32 ParentId = 0;
                            String ParentFirstName = "";
                            String ParentLastName = "";
                            foreach (DataRow cRow in dtCompParent.Rows)
                            {
                                ParentId = Convert.ToInt32(cRow["UserId"]);
                                ParentFirstName = Convert.ToString(cRow["FirstName"]);
                                ParentLastName = Convert.ToString(cRow["LastName"]);
                            }

                            XmlElement xParentId = cXMLDoc.CreateElement("ParentId");
                            xParentId.InnerText = ParentId.ToString();
                            xmlUserDetails.AppendChild(xParentId);

                            XmlElement xParentName = cXMLDoc.CreateElement("ParentName");
                            xParentName.InnerText = ParentFirstName + " " + ParentLastName;
                            xmlUserDetails.AppendChild(xParentName);

                            // Menu choices are read per user for vOccId. Each row's five fields
                            // are appended directly into GuestMenu with no per-row wrapper, so two
                            // rows give two runs of GuestOccId through MenuType as siblings, and a
                            // reader must group them by position. An empty table leaves GuestMenu
                            // with no children.
                            DataTable dtGuestOccMenu = ocEM.GetGuestOccMenuDrink(UserId, vOccId);

                            if (dtGuestOccMenu == null)
                            {
                                throw new Exception(ocEM.ErrorLog);
                            }

                            XmlElement xGuestMenu = cXMLDoc.CreateElement("GuestMenu");
                            xmlUserDetails.AppendChild(xGuestMenu);


                            foreach (DataRow mRow in dtGuestOccMenu.Rows)
                            {
                                XmlElement xGuestOccId = cXMLDoc.CreateElement("GuestOccId");
                                xGuestOccId.InnerText = Convert.ToString(mRow["GuestOccId"]);
                                xGuestMenu.AppendChild(xGuestOccId);

                                XmlElement xGuestId = cXMLDoc.CreateElement("GuestId");
                                xGuestId.InnerText = Convert.ToString(mRow["GuestId"]);
                                xGuestMenu.AppendChild(xGuestId);

                                XmlElement xOccId = cXMLDoc.CreateElement("OccId");
                                xOccId.InnerText = Convert.ToString(mRow["OccId"]);
                                xGuestMenu.AppendChild(xOccId);

                                XmlElement xMenuId = cXMLDoc.CreateElement("MenuId");
                                xMenuId.InnerText = Convert.ToString(mRow["MenuId"]);
                                xGuestMenu.AppendChild(xMenuId);

                                XmlElement xMenu1 = cXMLDoc.CreateElement("MenuType");
                                xMenu1.InnerText = Convert.ToString(mRow["MenuType"]);
                                xGuestMenu.AppendChild(xMenu1);
                            }


                            //-----------------Drink----------------
                            DataTable dtGuestOccDrink = ocEM.GetGuestOccDrink(UserId, vOccId);

                            // Drink choices use the same flat layout under GuestDrink: GuestOccId,
                            // GuestId, OccId, DrinkId and DrinkType repeated per row, with no
                            // wrapper element.
                            if (dtGuestOccDrink == null)
                            {
                                throw new Exception(ocEM.ErrorLog);
                            }

                            XmlElement xGuestDrink = cXMLDoc.CreateElement("GuestDrink");
                            xmlUserDetails.AppendChild(xGuestDrink);


                            foreach (DataRow dRow in dtGuestOccDrink.Rows)
                            {
                                XmlElement xGuestOccId = cXMLDoc.CreateElement("GuestOccId");
                                xGuestOccId.InnerText = Convert.ToString(dRow["GuestOccId"]);
                                xGuestDrink.AppendChild(xGuestOccId);

                                XmlElement xGuestId = cXMLDoc.CreateElement("GuestId");
                                xGuestId.InnerText = Convert.ToString(dRow["GuestId"]);
                                xGuestDrink.AppendChild(xGuestId);

                                XmlElement xOccId = cXMLDoc.CreateElement("OccId");
                                xOccId.InnerText = Convert.ToString(dRow["OccId"]);
                                xGuestDrink.AppendChild(xOccId);

                                XmlElement xDrinkId = cXMLDoc.CreateElement("DrinkId");
                                xDrinkId.InnerText = Convert.ToString(dRow["DrinkId"]);
                                xGuestDrink.AppendChild(xDrinkId);

                                XmlElement xDrinkType = cXMLDoc.CreateElement("DrinkType");
                                xDrinkType.InnerText = Convert.ToString(dRow["DrinkType"]);
                                xGuestDrink.AppendChild(xDrinkType);
                            }
                        }
                    }
                }
                else
                {
                    // For non-3 types, each user is checked with GetUserAllOneOccByType, which
                    // takes vOccId as a string and Type as given, and the user is listed only if
                    // that returns at least one row. The per-user elements are built the same way
                    // as in the Type 3 branch, so any layout change has to be repeated in both
                    // branches.
                    foreach (DataRow uRow in dtEventUsers.Rows)
                    {
                        Int32 UserId = Convert.ToInt32(uRow["UserId"]);
                        String FirstName = Convert.ToString(uRow["FirstName"]);
                        String LastName = Convert.ToString(uRow["LastName"]);
                        String AdultStatus = Convert.ToString(uRow["AdultStatus"]);
                        Int32 GenderId = Convert.ToInt32(uRow["GenderId"]);
                        DataTable dtTransport = ocEM.GetUserAllOneOccByType(UserId, vEventId, Convert.ToString(vOccId), Type);
                        if (dtTransport == null)
                        {
                            throw new Exception(ocEM.ErrorLog);
                        }
                        // A null result has already thrown above, so here an empty table just
                        // means the user is left out.
                        if (dtTransport.Rows.Count > 0)
                        {
                            XmlElement xmlUserDetails = cXMLDoc.CreateElement("UserDetail");
                            xMainOccList.AppendChild(xmlUserDetails);

                            XmlElement xERUserId = cXMLDoc.CreateElement("UserId");
                            xERUserId.InnerText = UserId.ToString();
                            xmlUserDetails.AppendChild(xERUserId);

                            XmlElement xERUserName = cXMLDoc.CreateElement("UserName");
                            xERUserName.InnerText = FirstName + " " + LastName;
                            xmlUserDetails.AppendChild(xERUserName);

                            XmlElement xAdultStatus = cXMLDoc.CreateElement("AdultStatus");
                            xAdultStatus.InnerText = AdultStatus.ToString();
                            xmlUserDetails.AppendChild(xAdultStatus);

                            XmlElement xGender = cXMLDoc.CreateElement("GenderId");
                            xGender.InnerText = GenderId.ToString();
                            xmlUserDetails.AppendChild(xGender);

                            Int32 leftComp = ocEM.GetParentCompCount(UserId, vEventId);
                            if (leftComp == 0)
                            {
                                if (ocEM.ErrorFlag)
                                {
                                    throw new Exception(ocEM.ErrorLog);
                                }
                            }

                            XmlElement CompCount = cXMLDoc.CreateElement("CompCount");
                            CompCount.InnerText = leftComp.ToString();
                            xmlUserDetails.AppendChild(CompCount);
                            DataTable dtCompParent = ocEM.GetCompParentName(UserId, vEventId);
                            if (dtCompParent == null)
                            {
                                throw new Exception(ocEM.ErrorLog);
                            }
                            Int32 ParentId = 0;
                            String ParentFirstName = "";
                            String ParentLastName = "";
                            foreach (DataRow cRow in dtCompParent.Rows)
                            {
                                ParentId = Convert.ToInt32(cRow["UserId"]);
                                ParentFirstName = Convert.ToString(cRow["FirstName"]);
                                ParentLastName = Convert.ToString(cRow["LastName"]);
                            }

                            XmlElement xParentId = cXMLDoc.CreateElement("ParentId");
                            xParentId.InnerText = ParentId.ToString();
                            xmlUserDetails.AppendChild(xParentId);

                            XmlElement xParentName = cXMLDoc.CreateElement("ParentName");
                            xParentName.InnerText = ParentFirstName + " " + ParentLastName;
                            xmlUserDetails.AppendChild(xParentName);

                            DataTable dtGuestOccMenu = ocEM.GetGuestOccMenuDrink(UserId, vOccId);

                            if (dtGuestOccMenu == null)
                            {
                                throw new Exception(ocEM.ErrorLog);
                            }

                            XmlElement xGuestMenu = cXMLDoc.CreateElement("GuestMenu");
                            xmlUserDetails.AppendChild(xGuestMenu);


                            foreach (DataRow mRow in dtGuestOccMenu.Rows)
                            {
                                XmlElement xGuestOccId = cXMLDoc.CreateElement("GuestOccId");
                                xGuestOccId.InnerText = Convert.ToString(mRow["GuestOccId"]);
                                xGuestMenu.AppendChild(xGuestOccId);

                                XmlElement xGuestId = cXMLDoc.CreateElement("GuestId");
                                xGuestId.InnerText = Convert.ToString(mRow["GuestId"]);
                                xGuestMenu.AppendChild(xGuestId);

                                XmlElement xOccId = cXMLDoc.CreateElement("OccId");
                                xOccId.InnerText = Convert.ToString(mRow["OccId"]);
                                xGuestMenu.AppendChild(xOccId);

                                XmlElement xMenuId = cXMLDoc.CreateElement("MenuId");
                                xMenuId.InnerText = Convert.ToString(mRow["MenuId"]);
                                xGuestMenu.AppendChild(xMenuId);

                                XmlElement xMenu1 = cXMLDoc.CreateElement("MenuType");
                                xMenu1.InnerText = Convert.ToString(mRow["MenuType"]);
                                xGuestMenu.AppendChild(xMenu1);
                            }


                            //-----------------Drink----------------
                            DataTable dtGuestOccDrink = ocEM.GetGuestOccDrink(UserId, vOccId);

                            if (dtGuestOccDrink == null)
                            {
                                throw new Exception(ocEM.ErrorLog);
                            }

                            XmlElement xGuestDrink = cXMLDoc.CreateElement("GuestDrink");
                            xmlUserDetails.AppendChild(xGuestDrink);


                            foreach (DataRow dRow in dtGuestOccDrink.Rows)
                            {
                                XmlElement xGuestOccId = cXMLDoc.CreateElement("GuestOccId");
                                xGuestOccId.InnerText = Convert.ToString(dRow["GuestOccId"]);
                                xGuestDrink.AppendChild(xGuestOccId);

                                XmlElement xGuestId = cXMLDoc.CreateElement("GuestId");
                                xGuestId.InnerText = Convert.ToString(dRow["GuestId"]);
                                xGuestDrink.AppendChild(xGuestId);

                                XmlElement xOccId = cXMLDoc.CreateElement("OccId");
                                xOccId.InnerText = Convert.ToString(dRow["OccId"]);
                                xGuestDrink.AppendChild(xOccId);

                                XmlElement xDrinkId = cXMLDoc.CreateElement("DrinkId");
                                xDrinkId.InnerText = Convert.ToString(dRow["DrinkId"]);
                                xGuestDrink.AppendChild(xDrinkId);

                                XmlElement xDrinkType = cXMLDoc.CreateElement("DrinkType");
                                xDrinkType.InnerText = Convert.ToString(dRow["DrinkType"]);
                                xGuestDrink.AppendChild(xDrinkType);
                            }

                        }
                    }
                }
                // Saved only after every user has been processed, so a lookup failure for any
                // single user means no file is written by this call.
                cXMLDoc.Save(filepath);
                return true;
            }
            catch (Exception e)
            {
                // The log prefix is the same string OccAllDetailsXML uses, so only the exception
                // message after it shows where this failure came from.
                cErrorFlag = true;
                cErrorLog = "EventwiseOccDetailsXML :" + e.Message;
                return false;
            }
        }
        /// <summary>
        /// Dispatches by flag: 5 creates a record through StoreEventMaster, 6 updates occasion
        /// vOccId through UpdateEventMaster, and any other value calls neither and returns an empty
        /// string. vOccId is passed only to the update. The two helpers take vEventId, vVenueName
        /// and vVenueAdd in different argument positions, so match each call to its helper's own
        /// parameter order.
        /// </summary>
        public string AddUpdateEventMaster(int vOccId, Int32 vVenueId, DateTime vEventDate, DateTime vEventTime, String vEventName, String vDiscription, Int32 vCreatedBy, Int32 vTableType, Int32 vNoOfTable, Int32 vChairsPerTable, string vVenueName, string vVenueAdd, int vEventId, int flag)
        {
            try
            {
                ClearErrors();
                // Json starts empty, which is what an unknown flag returns: an empty string rather
                // than a JSON object, so callers must handle both shapes.
                string Json = string.Empty;
                if (flag == 5)
                {
                    Json = StoreEventMaster(vVenueId, vEventDate, vEventTime, vEventName, vDiscription, vCreatedBy, vTableType, vNoOfTable, vChairsPerTable, vVenueName, vVenueAdd, vEventId);
                }
                else if (flag == 6)
                {
                    Json = UpdateEventMaster(vOccId, vVenueId, vEventDate, vEventTime, vEventName, vDiscription, vCreatedBy, vTableType, vNoOfTable, vChairsPerTable, vEventId, vVenueName, vVenueAdd);
                }
                else
                {
                    return Json;
                }
                return Json;
            }
            catch (Exception e)
            {
                // Reached only when a helper or ClearErrors throws. It sets the error fields and
                // returns a JSON object with Success "0" and data holding cErrorLog, so callers
                // always get a string back and must check Success to tell failure from a result.
                cErrorFlag = true;
                cErrorLog = "StoreEventMaster :" + e.Message;
                Dictionary<string, string> result = new Dictionary<string, string>();
                result.Add("Success", "0");
                result.Add("data", cErrorLog);
                return giveJson(result);
            }
        }
    }
}
