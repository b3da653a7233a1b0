/*
 * Builds per-event data for callers as saved XML files or JSON strings. The XML covers occasion
 * lists with venue, menu, drink and dress code details, plus a guest's own choices. The JSON
 * covers the couple and countdown for an event, and the event type, sub type and occasion lists.
 * Nearly every method follows one pattern: it calls ClearErrors, fetches DataTables from ocEM,
 * treats a null table as a failed lookup, shapes the rows, and either saves an XmlDocument to the
 * given path or hands a dictionary to giveJson. Exceptions are caught inside each method, so
 * callers get false, null or error text, with cErrorFlag and cErrorLog set; that error state is
 * the only state these methods write.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml;
using Jayrock.Json;

using Common;
using ErrorHandler;
namespace Event
{
    public partial class EventMgntXMLJson
    {
        #region OccasionDetails
        /// <summary>
        /// Writes one XML file for an event. Each occasion row from GetEventMaster becomes an
        /// OccDetails element with its venue, date, image URL, table status, attendance counts,
        /// menu, drink and dress code lists, the given user's own menu and drink picks, and a guest
        /// status. A UserName element for that user follows. Returns true once the file is saved;
        /// on failure nothing is saved, the error is logged with the event id and false is
        /// returned.
        /// </summary>
        public bool EventwiseOccDetailsXML(int vEventId, int vUserId,string vFilePath)
        {

            try
            {
                // Called before any lookup; if anything below throws, the catch block sets
                // cErrorFlag and cErrorLog for this call.
                ClearErrors();

                // Each row of this table is one occasion of the event. Zero rows still produce a
                // file, with an empty EventOcc followed by the UserName element.
                DataTable ocDt = ocEM.GetEventMaster(vEventId);
                // A null table is taken as a failed lookup: ocEM.ErrorLog becomes the exception
                // message, which the catch prefixes with the method name. The same check follows
                // every table lookup below.
                if (ocDt == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                // The tree is Event, then EventOcc, then one OccDetails per occasion. UserName is
                // appended to Event only after every occasion, so it comes after EventOcc in the
                // file.
                XmlDocument xmlDoc = new XmlDocument();
                XmlDeclaration xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
                xmlDoc.AppendChild(xmldecl);
                XmlElement rootNode = xmlDoc.CreateElement("Event");
                xmlDoc.AppendChild(rootNode);
                XmlElement EvntOccNode = xmlDoc.CreateElement("EventOcc");
                rootNode.AppendChild(EvntOccNode);

                // Every lookup inside this loop runs once per occasion, so the number of database
                // calls grows with the number of occasion rows.
                foreach (DataRow row in ocDt.Rows)
                {

                    #region Occasion
                    XmlElement OccNode = xmlDoc.CreateElement("OccDetails");
                    EvntOccNode.AppendChild(OccNode);

                    // The occasion id is held in EventId and keys every per-occasion lookup below.
                    // Convert.ToInt32 and Convert.ToDateTime throw on a DBNull column, failing the
                    // whole file, while Convert.ToString turns DBNull into an empty string.
                    int EventId = Convert.ToInt32(row["OccId"]);
                    int VenueId = Convert.ToInt32(row["VenueId"]);
                    string VenueName = Convert.ToString(row["VenueName"]);
                    string EventName = Convert.ToString(row["OccName"]);
                    DateTime EventDate = Convert.ToDateTime(row["OccDate"]);
                    DateTime EventTime = Convert.ToDateTime(row["OccTime"]);
                    string description = Convert.ToString(row["Discription"]);
                    string EventImg = Convert.ToString(row["OccImage"]);
                    string EventURL = string.Empty;
                    
                    // Only a non-empty image name yields a URL; otherwise ImageURL is written as
                    // an empty element. For occasion 12 and image a.jpg, the text is the GetURL
                    // value followed by Eventimage//12//a.jpg.
                    if (EventImg != "")
                    {
                        string u = ocComm.GetURL() + "Eventimage//" + EventId;
                        EventURL = u + "//" + EventImg;
                    }


                    // Takes both the occasion id and the event id. Only whether any rows come back
                    // is used, to set TableStatus below.
                    DataTable EPDt = ocEM.CheckEventTable(EventId,vEventId);
                    if (EPDt == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }

                    XmlElement EventIdNode = xmlDoc.CreateElement("EventId");
                    EventIdNode.InnerText = Convert.ToString(EventId);
                    OccNode.AppendChild(EventIdNode);

                    XmlElement VenueIdNode = xmlDoc.CreateElement("VenueId");
                    VenueIdNode.InnerText = Convert.ToString(VenueId);
                    OccNode.AppendChild(VenueIdNode);

                    XmlElement VenueNameNode = xmlDoc.CreateElement("VenueName");
                    VenueNameNode.InnerText = VenueName;
                    OccNode.AppendChild(VenueNameNode);

                    XmlElement EventNameNode = xmlDoc.CreateElement("EventName");
                    EventNameNode.InnerText = EventName;
                    OccNode.AppendChild(EventNameNode);

                    XmlElement EventDateNode = xmlDoc.CreateElement("EventDate");
                    // The date is written day first with literal dashes. In HH:mm the hours are
                    // 24-hour, and the colon is the current culture's time separator.
                    EventDateNode.InnerText = EventDate.ToString("dd-MM-yyyy");
                    OccNode.AppendChild(EventDateNode);

                    XmlElement EventTimeNode = xmlDoc.CreateElement("EventTime");
                    EventTimeNode.InnerText = EventTime.ToString("HH:mm");
                    OccNode.AppendChild(EventTimeNode);

                    XmlElement DescriptionNode = xmlDoc.CreateElement("Discription");
                    DescriptionNode.InnerText = description;
                    OccNode.AppendChild(DescriptionNode);

                    XmlElement EventImgNode = xmlDoc.CreateElement("ImageURL");
                    EventImgNode.InnerText = EventURL;
                    OccNode.AppendChild(EventImgNode);
                    
                    // TableStatus is 1 when CheckEventTable returned at least one row and 0 when
                    // it returned none.
                    if(EPDt.Rows.Count > 0 )
                    {
                        XmlElement TableStatusNode = xmlDoc.CreateElement("TableStatus");
                        TableStatusNode.InnerText = "1";
                        OccNode.AppendChild(TableStatusNode);
                    }
                    else
                    {
                        XmlElement TableStatusNode = xmlDoc.CreateElement("TableStatus");
                        TableStatusNode.InnerText = "0";
                        OccNode.AppendChild(TableStatusNode);
                    }

                    #region EventAttend
                    // Counts for this occasion within the event. With several rows the loop leaves
                    // the last row's values; with no rows all three counts stay 0.
                    DataTable PSDt = ocEM.GetEventDetailsById(EventId,vEventId);
                    if (PSDt == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                    int AttendCount = 0;
                    int NotAttendCount = 0;
                    int WaitingCount = 0;
                    foreach (DataRow prow in PSDt.Rows)
                    {
                        AttendCount = Convert.ToInt32(prow["AttendCount"]);
                        NotAttendCount = Convert.ToInt32(prow["NotAttendCount"]);
                        WaitingCount = Convert.ToInt32(prow["WaitingCount"]);
                    }

                    XmlElement EAttendCountNode = xmlDoc.CreateElement("AttendCount");
                    EAttendCountNode.InnerText = Convert.ToString(AttendCount);
                    OccNode.AppendChild(EAttendCountNode);

                    XmlElement ENotAttendCountNode = xmlDoc.CreateElement("NotAttendCount");
                    ENotAttendCountNode.InnerText = Convert.ToString(NotAttendCount);
                    OccNode.AppendChild(ENotAttendCountNode);

                    XmlElement EWaitingCountNode = xmlDoc.CreateElement("WaitingCount");
                    EWaitingCountNode.InnerText = Convert.ToString(WaitingCount);
                    OccNode.AppendChild(EWaitingCountNode);
                    #endregion

                    #region Menu
                    // Menu, Drink, Man, Woman, MyMenu and MyDrink are appended to every occasion
                    // even when their tables are empty, so each OccDetails has the same set of
                    // children.
                    DataTable MenuDt = ocEM.GetOccMenu(EventId);
                    if (MenuDt == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                    XmlElement MenuTypeNode = xmlDoc.CreateElement("Menu");
                    OccNode.AppendChild(MenuTypeNode);

                    // Each offered menu row becomes one MenuDetails child carrying the row's ids
                    // and type as text; DBNull columns become empty text.
                    foreach (DataRow MenuRow in MenuDt.Rows)
                    {
                        XmlElement MenuNode = xmlDoc.CreateElement("MenuDetails");
                        MenuTypeNode.AppendChild(MenuNode);

                        XmlElement OccMenuId = xmlDoc.CreateElement("OccMenuId");
                        OccMenuId.InnerText = Convert.ToString(MenuRow["OccMenuId"]);
                        MenuNode.AppendChild(OccMenuId);

                        XmlElement OccId = xmlDoc.CreateElement("OccId");
                        OccId.InnerText = Convert.ToString(MenuRow["OccId"]);
                        MenuNode.AppendChild(OccId);

                        XmlElement MenuId = xmlDoc.CreateElement("MenuId");
                        MenuId.InnerText = Convert.ToString(MenuRow["MenuId"]);
                        MenuNode.AppendChild(MenuId);

                        XmlElement MenuType = xmlDoc.CreateElement("MenuType");
                        MenuType.InnerText = Convert.ToString(MenuRow["MenuType"]);
                        MenuNode.AppendChild(MenuType);

                    }
                    #endregion

                    #region Drink
                    DataTable DrinkDt = ocEM.GetOccDrink(EventId);
                    if (DrinkDt == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                    // Same layout as Menu: one DrinkDetails child per row, under a Drink element
                    // that exists even with no rows.
                    XmlElement DrinkTypeNode = xmlDoc.CreateElement("Drink");
                    OccNode.AppendChild(DrinkTypeNode);

                    foreach (DataRow DrinkRow in DrinkDt.Rows)
                    {
                        XmlElement DrinkNode = xmlDoc.CreateElement("DrinkDetails");
                        DrinkTypeNode.AppendChild(DrinkNode);

                        XmlElement OccDrinkId = xmlDoc.CreateElement("OccDrinkId");
                        OccDrinkId.InnerText = Convert.ToString(DrinkRow["OccDrinkId"]);
                        DrinkNode.AppendChild(OccDrinkId);

                        XmlElement OccId = xmlDoc.CreateElement("OccId");
                        OccId.InnerText = Convert.ToString(DrinkRow["OccId"]);
                        DrinkNode.AppendChild(OccId);

                        XmlElement DrinkId = xmlDoc.CreateElement("DrinkId");
                        DrinkId.InnerText = Convert.ToString(DrinkRow["DrinkId"]);
                        DrinkNode.AppendChild(DrinkId);

                        XmlElement DrinkType = xmlDoc.CreateElement("DrinkType");
                        DrinkType.InnerText = Convert.ToString(DrinkRow["DrinkType"]);
                        DrinkNode.AppendChild(DrinkType);

                    }
                    #endregion

                    #region DressCode
                    // Both dress code lookups run before anything is appended. If either fails,
                    // the exception abandons the whole document, so no partial Man list is saved.
                    DataTable ManDt = ocEM.GetOccDressCodeMan(EventId);
                    if (ManDt == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                    DataTable WomanDt = ocEM.GetOccDressCodeWoman(EventId);
                    if (WomanDt == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                    // The Man list is written before the Woman list; each row becomes one
                    // ManDetails or WomanDetails child with the same four fields.
                    XmlElement ManTypeNode = xmlDoc.CreateElement("Man");
                    OccNode.AppendChild(ManTypeNode);
                    foreach (DataRow ManRow in ManDt.Rows)
                    {
                        XmlElement ManNode = xmlDoc.CreateElement("ManDetails");
                        ManTypeNode.AppendChild(ManNode);

                        XmlElement OccDressId = xmlDoc.CreateElement("OccDressId");
                        OccDressId.InnerText = Convert.ToString(ManRow["OccDressId"]);
                        ManNode.AppendChild(OccDressId);

                        XmlElement OccId = xmlDoc.CreateElement("OccId");
                        OccId.InnerText = Convert.ToString(ManRow["OccId"]);
                        ManNode.AppendChild(OccId);

                        XmlElement DressCodeId = xmlDoc.CreateElement("DressCodeId");
                        DressCodeId.InnerText = Convert.ToString(ManRow["DressCodeId"]);
                        ManNode.AppendChild(DressCodeId);

                        XmlElement DressCode = xmlDoc.CreateElement("DressCode");
                        DressCode.InnerText = Convert.ToString(ManRow["DressCode"]);
                        ManNode.AppendChild(DressCode);

                    }
                    XmlElement WomanTypeNode = xmlDoc.CreateElement("Woman");
                    OccNode.AppendChild(WomanTypeNode);
                    foreach (DataRow WomanRow in WomanDt.Rows)
                    {
                        XmlElement WomanNode = xmlDoc.CreateElement("WomanDetails");
                        WomanTypeNode.AppendChild(WomanNode);

                        XmlElement OccDressId = xmlDoc.CreateElement("OccDressId");
                        OccDressId.InnerText = Convert.ToString(WomanRow["OccDressId"]);
                        WomanNode.AppendChild(OccDressId);

                        XmlElement OccId = xmlDoc.CreateElement("OccId");
                        OccId.InnerText = Convert.ToString(WomanRow["OccId"]);
                        WomanNode.AppendChild(OccId);

                        XmlElement DressCodeId = xmlDoc.CreateElement("DressCodeId");
                        DressCodeId.InnerText = Convert.ToString(WomanRow["DressCodeId"]);
                        WomanNode.AppendChild(DressCodeId);

                        XmlElement DressCode = xmlDoc.CreateElement("DressCode");
                        DressCode.InnerText = Convert.ToString(WomanRow["DressCode"]);
                        WomanNode.AppendChild(DressCode);

                    }
                    #endregion

                    #region MyMenuDrink
                    // These lookups are per user: vUserId selects that user's own menu and drink
                    // choices for this occasion, while the lists above hold what the occasion
                    // offers.
                    DataTable GuestMenuDt = ocEM.GetGuestOccMenuDrink(vUserId,EventId);
                    if (GuestMenuDt == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                    XmlElement GuestMenuTypeNode = xmlDoc.CreateElement("MyMenu");
                    OccNode.AppendChild(GuestMenuTypeNode);

                    // MyMenuDetails adds GuestOccId and GuestId to the fields that MenuDetails
                    // carries.
                    foreach (DataRow MenuRow in GuestMenuDt.Rows)
                    {
                        XmlElement MenuNode = xmlDoc.CreateElement("MyMenuDetails");
                        GuestMenuTypeNode.AppendChild(MenuNode);

                        XmlElement GuestOccId = xmlDoc.CreateElement("GuestOccId");
                        GuestOccId.InnerText = Convert.ToString(MenuRow["GuestOccId"]);
                        MenuNode.AppendChild(GuestOccId);

                        XmlElement GuestId = xmlDoc.CreateElement("GuestId");
                        GuestId.InnerText = Convert.ToString(MenuRow["GuestId"]);
                        MenuNode.AppendChild(GuestId);

                        XmlElement OccId = xmlDoc.CreateElement("OccId");
                        OccId.InnerText = Convert.ToString(MenuRow["OccId"]);
                        MenuNode.AppendChild(OccId);

                        XmlElement MenuId = xmlDoc.CreateElement("MenuId");
                        MenuId.InnerText = Convert.ToString(MenuRow["MenuId"]);
                        MenuNode.AppendChild(MenuId);

                        XmlElement MenuType = xmlDoc.CreateElement("MenuType");
                        MenuType.InnerText = Convert.ToString(MenuRow["MenuType"]);
                        MenuNode.AppendChild(MenuType);

                    }

                    // Same pattern as the guest menu, producing MyDrink with one MyDrinkDetails
                    // per chosen drink.
                    DataTable GuestDrinkDt = ocEM.GetGuestOccDrink(vUserId, EventId);
                    if (GuestDrinkDt == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                    XmlElement GuestDrinkTypeNode = xmlDoc.CreateElement("MyDrink");
                    OccNode.AppendChild(GuestDrinkTypeNode);

                    foreach (DataRow DrinkRow in GuestDrinkDt.Rows)
                    {
                        XmlElement DrinkNode = xmlDoc.CreateElement("MyDrinkDetails");
                        GuestDrinkTypeNode.AppendChild(DrinkNode);

                        XmlElement GuestOccId = xmlDoc.CreateElement("GuestOccId");
                        GuestOccId.InnerText = Convert.ToString(DrinkRow["GuestOccId"]);
                        DrinkNode.AppendChild(GuestOccId);

                        XmlElement GuestId = xmlDoc.CreateElement("GuestId");
                        GuestId.InnerText = Convert.ToString(DrinkRow["GuestId"]);
                        DrinkNode.AppendChild(GuestId);

                        XmlElement OccId = xmlDoc.CreateElement("OccId");
                        OccId.InnerText = Convert.ToString(DrinkRow["OccId"]);
                        DrinkNode.AppendChild(OccId);

                        XmlElement DrinkId = xmlDoc.CreateElement("DrinkId");
                        DrinkId.InnerText = Convert.ToString(DrinkRow["DrinkId"]);
                        DrinkNode.AppendChild(DrinkId);

                        XmlElement DrinkType = xmlDoc.CreateElement("DrinkType");
                        DrinkType.InnerText = Convert.ToString(DrinkRow["DrinkType"]);
                        DrinkNode.AppendChild(DrinkType);

                    }
                    #endregion


                    // 0 is both a possible status and the failure value, so ocEM.ErrorFlag
                    // decides. With the flag set the lookup failed and the file is abandoned;
                    // without it, 0 is written as the status.
                    int Status = ocEM.GetGuestOccStatus(EventId, vUserId);
                    if (Status == 0)
                    {
                        if (ocEM.ErrorFlag)
                        {
                            throw new Exception(ocEM.ErrorLog);
                        }
                    }

                    XmlElement statusNode = xmlDoc.CreateElement("GuestStatus");
                    statusNode.InnerText = Convert.ToString(Status);
                    OccNode.AppendChild(statusNode);

                    #endregion
                }

                #region EventLevelUserName
                // Looked up once for the whole event, after all occasions. If several rows come
                // back, the last row's names are the ones kept.
                DataTable dtUser = ocEM.GetEventUserName(vUserId, vEventId);
                if (dtUser == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }
                string username = string.Empty;
                string userlastname = string.Empty;
                foreach (DataRow row in dtUser.Rows)
                {
                    username = Convert.ToString(row["FirstName"]);
                    userlastname = Convert.ToString(row["LastName"]);

                }
                XmlElement EUnameNode = xmlDoc.CreateElement("UserName");
                // First and last name are joined with a space. With no user rows both parts stay
                // empty and the element holds a single space.
                EUnameNode.InnerText = username + " " + userlastname;
                rootNode.AppendChild(EUnameNode);
                #endregion



                // Save is the last step, so an exception anywhere above means no file is written
                // to vFilePath. An exception from Save itself lands in the same catch.
                xmlDoc.Save(vFilePath);
                return true;
            }
            catch (Exception Ex)
            {
                // Failure is reported through the false return together with cErrorFlag and
                // cErrorLog. The message, with the event id appended, also goes to
                // ocError.GetErrorMessage.
                cErrorFlag = true;
                cErrorLog = "EventwiseOccDetailsXML :" + Ex.Message;
                ocError.GetErrorMessage(cErrorLog + " EventId :" + vEventId, "Wedding");
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Returns a JSON string describing an event's couple and countdown. It holds the first two
        /// rows of GetEventBrideGroom as User and Partner, plus the first upcoming occasion's date,
        /// days to go, month name, and a Flag telling which case applied. On failure it returns the
        /// error text instead, prefixed with the method name, so callers must check cErrorFlag to
        /// tell it from JSON.
        /// </summary>
        public string GetEventBrideGroom(int vEventId)
        {
            try
            {
                ClearErrors();

                DataTable dtEvent = ocEM.GetEventBrideGroom(vEventId);
                if (dtEvent == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }
                // Room for two users: the first row fills the User fields and the second fills the
                // Partner fields. With one row, the Partner fields stay at their defaults: 0 for
                // the ids and types, and null for the name, which is written as a JSON null.
                int[] CoupleId = new int[2];
                string[] CoupleName = new string[2];
                int[] CoupleType = new int[2];
                int Count = 0;

                // Count indexes the two-slot arrays. A third row would index past them and throw
                // IndexOutOfRangeException, which the catch turns into the returned error text.
                foreach (DataRow row in dtEvent.Rows)
                {
                    CoupleId[Count] = Convert.ToInt32(row["UserId"]);
                    CoupleName[Count] = Convert.ToString(row["FirstName"]);
                    CoupleType[Count] = Convert.ToInt32(row["UserType"]);
                    Count++;
                }

                // 1900-01-01 is the no-date value here and also what comes back on failure, so
                // ErrorFlag is checked only when that value appears.
                DateTime WDate = ocEM.GetWeddingDate(vEventId);
                if (WDate.ToString("yyyy-MM-dd") == "1900-01-01")
                {
                    if (ocEM.ErrorFlag)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                }


                int DaysToGo = 0;
                int Flag = 0;
                string sMonthName = string.Empty;

                // Flag 1: no wedding date. Occasions are then not read, WeddingDate and MonthName
                // stay empty and DaysToGo stays 0. The date returned by GetWeddingDate is used
                // only for this test.
                if (WDate.ToString("yyyy-MM-dd") == "1900-01-01")
                {
                    Flag = 1; // Ignore date.
                }
                // 1900-01-01 doubles as the not-found value for the chosen occasion date and time;
                // the checks below compare against it as a yyyy-MM-dd string.
                DateTime OccDate = new DateTime(1900,1,1);
                DateTime OccTime = new DateTime(1900,1,1);
                if (Flag != 1)
                {
                    DataTable dtEvemap = ocEM.GetEventOcc(vEventId);
                    if (dtEvemap == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                    // Picks the first row, in table order, whose date is set and strictly after
                    // today. Once OccDate is set, later rows are skipped, so the result is the
                    // earliest upcoming date only if the rows come sorted by date.
                    foreach (DataRow row in dtEvemap.Rows)
                    {
                        int OccId = Convert.ToInt32(row["OccId"]);
                        string OccName = Convert.ToString(row["OccName"]);
                        DateTime HppDate = Convert.ToDateTime(row["OccDate"]);
                        DateTime HppTime = Convert.ToDateTime(row["OccTime"]);
                        if (HppDate.ToString("yyyy-MM-dd") != "1900-01-01")
                        {
                            if (OccDate.ToString("yyyy-MM-dd") == "1900-01-01")
                            {
                                if (HppDate.Date > DateTime.Now.Date)
                                {
                                    OccDate = HppDate.Date;
                                    OccTime = HppTime;
                                }
                            }
                        }
                    }
                    // Flag 2: a wedding date exists but no occasion lies after today.
                    if (OccDate.ToString("yyyy-MM-dd") == "1900-01-01")
                    {
                        Flag = 2;
                        DaysToGo = 0;
                        sMonthName = string.Empty;
                    }
                    else
                    {
                        // Both sides are dates at midnight, so TotalDays is a whole number, and
                        // the + 1 counts the occasion day itself. For an occasion tomorrow, span
                        // is 1 day and DaysToGo is 2.
                        TimeSpan span = OccDate.Date.Subtract(DateTime.Now.Date);
                        DaysToGo = Convert.ToInt32(span.TotalDays) + 1;
                        if (DaysToGo < 0)
                        {
                            DaysToGo = 0;
                        }
                        // Only the full month name is kept, for example "June", in the current
                        // culture.
                        sMonthName = OccDate.ToString("MMMM");
                        // Flag 3: an upcoming occasion was found, so WeddingDate, DaysToGo and
                        // MonthName are all filled.
                        Flag = 3;
                    }

                }

                Dictionary<string, Object> ocRow;
                // Every value is a string, ids and counts included. WeddingDate carries the chosen
                // occasion's date, day first with dashes, or an empty string for flags 1 and 2.
                ocRow = new Dictionary<string, Object>()
                 {
                    {"UserId", Convert.ToString(CoupleId[0])},
                    {"UserName", Convert.ToString(CoupleName[0])},
                    {"UserType", Convert.ToString(CoupleType[0])},
                    
                    {"PartnerId", Convert.ToString(CoupleId[1])},
                    {"PartnerName", Convert.ToString(CoupleName[1])},
                    {"PartnerType", Convert.ToString(CoupleType[1])},
                    
                    {"WeddingDate", (OccDate.ToString("yyyy-MM-dd") == "1900-01-01") ? "" : OccDate.ToString("dd-MM-yyyy")},
                    {"Flag", Convert.ToString(Flag)},
                    
                    {"DaysToGO", Convert.ToString(DaysToGo)},
                    {"MonthName",sMonthName}
                    
                 };

                // giveJson turns the dictionary into the returned string. Keys are written exactly
                // as listed, including the spelling DaysToGO.
                return giveJson(ocRow);
            }
            catch (Exception Ex)
            {
                // Logs through ocError with the event id appended, as EventwiseOccDetailsXML does;
                // the returned value is cErrorLog itself.
                cErrorFlag = true;
                cErrorLog = "GetEventBrideGroom :" + Ex.Message;
                ocError.GetErrorMessage(cErrorLog + " EventId :" + vEventId, "Wedding");
                return cErrorLog;
            }
        }

        #region Old
        /// <summary>
        /// Returns the GetAllEvents table unchanged, or null on failure with cErrorFlag and
        /// cErrorLog set; nothing is logged through ocError.
        /// </summary>
        public DataTable GetAllEvents()
        {
            try
            {
                ClearErrors();

                DataTable ocDt = ocEM.GetAllEvents();
                if (ocDt == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }



                return ocDt;
            }
            catch (Exception Ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetAllEvents :" + Ex.Message;

                return null;
            }

        }
        #endregion


        // 1. GetAllEventType Master
        public string GetEventTypeMaster()
        {
            // Builds a dictionary whose EventType key holds one entry per row, each with
            // EventTypeId and EventTypeName as strings. An empty table gives an empty EventType
            // list, not an error.
            try
            {
                ClearErrors();

                DataTable ocDt = ocEM.GetEventTypeMaster();
                if (ocDt == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                List<Dictionary<string, string>> ocKey = new List<Dictionary<string, string>>();
                Dictionary<string, string> ocRow;

                // A new dictionary is made for each row so that list entries do not share one
                // instance.
                foreach (DataRow row in ocDt.Rows)
                {
                    ocRow = new Dictionary<string, string>();
                    ocRow.Add("EventTypeId", Convert.ToString(row["EventTypeId"]));
                    ocRow.Add("EventTypeName", Convert.ToString(row["EventTypeName"]));
                    ocKey.Add(ocRow);
                }
                Dictionary<string, object> ocRow1 = new Dictionary<string, object>();
                ocRow1.Add("EventType", ocKey);
                return giveJson(ocRow1);

            }
            catch (Exception Ex)
            {
                // On failure the return value is the error text, prefixed with the method name, in
                // place of JSON. Only cErrorFlag tells the two apart, and nothing is logged
                // through ocError.
                cErrorFlag = true;
                cErrorLog = "GetEventTypeMaster :" + Ex.Message;

                return cErrorLog;
            }

        }

        #region Gives Event Sub Type

        // 1. GetAllEVent SubType Master
        public string GetEventSubTypeMaster(int vEventTypeId)
        {
            // Same shape as GetEventTypeMaster, restricted to the sub types GetEventSubTypeMaster
            // returns for vEventTypeId, under the key EventSubType with EventSubTypeId and
            // EventSubTypeName entries.
            try
            {
                ClearErrors();

                DataTable ocDt = ocEM.GetEventSubTypeMaster(vEventTypeId);
                if (ocDt == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                List<Dictionary<string, string>> ocKey = new List<Dictionary<string, string>>();
                Dictionary<string, string> ocRow;

                foreach (DataRow row in ocDt.Rows)
                {
                    ocRow = new Dictionary<string, string>();
                    ocRow.Add("EventSubTypeId", Convert.ToString(row["EventSubTypeId"]));
                    ocRow.Add("EventSubTypeName", Convert.ToString(row["EventSubTypeName"]));
                    ocKey.Add(ocRow);
                }
                Dictionary<string, object> ocRow1 = new Dictionary<string, object>();
                ocRow1.Add("EventSubType", ocKey);
                return giveJson(ocRow1);


            }
            catch (Exception Ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetEventSubTypeMaster :" + Ex.Message;

                // As in GetEventTypeMaster, the error text is returned in place of JSON, with
                // cErrorFlag set.
                return cErrorLog;
            }


        }


        /// <summary>
        /// Returns as JSON the occasions ocEM.GetEventSubTypeOcc gives for a sub type: an Occs list
        /// of OccId and OccName strings, empty when there are no rows. On failure it returns the
        /// error text with cErrorFlag set.
        /// </summary>
        public string GetEventSubTypeOcc(int vEventSubTypeId)
        {
            try
            {
                ClearErrors();

                DataTable ocDt = ocEM.GetEventSubTypeOcc(vEventSubTypeId);
                if (ocDt == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }
                List<Dictionary<string, string>> ocKey = new List<Dictionary<string, string>>();
                Dictionary<string, string> ocRow;

                foreach (DataRow row in ocDt.Rows)
                {
                    ocRow = new Dictionary<string, string>();
                    ocRow.Add("OccId", Convert.ToString(row["OccId"]));
                    ocRow.Add("OccName", Convert.ToString(row["OccName"]));
                    ocKey.Add(ocRow);
                }
                Dictionary<string, object> ocRow1 = new Dictionary<string, object>();
                ocRow1.Add("Occs", ocKey);
                return giveJson(ocRow1);


            }
            catch (Exception Ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetEventSubTypeOcc :" + Ex.Message;

                return cErrorLog;
            }

        }
        #endregion

        #region GuestUserEventocc
        /// <summary>
        /// A lighter occasion file with the same Event, EventOcc and OccDetails tree. Each occasion
        /// carries only id, name, date, time and image URL, with no per-occasion lookups and no
        /// UserName element.
        /// </summary>
        public bool EventwiseOccGridXML(int vEventId, int vUserId, string vFilePath)
        {

            try
            {
                ClearErrors();

                DataTable ocDt = ocEM.GetEventMaster(vEventId);
                if (ocDt == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                XmlDocument xmlDoc = new XmlDocument();
                XmlDeclaration xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
                xmlDoc.AppendChild(xmldecl);
                XmlElement rootNode = xmlDoc.CreateElement("Event");
                xmlDoc.AppendChild(rootNode);
                XmlElement EvntOccNode = xmlDoc.CreateElement("EventOcc");
                rootNode.AppendChild(EvntOccNode);

                // One OccDetails per GetEventMaster row. Date and time use the same formats as
                // EventwiseOccDetailsXML, and DBNull dates or times throw and fail the file.
                foreach (DataRow row in ocDt.Rows)
                {

                    #region Occasion
                    XmlElement OccNode = xmlDoc.CreateElement("OccDetails");
                    EvntOccNode.AppendChild(OccNode);

                    int EventId = Convert.ToInt32(row["OccId"]);
                    int VenueId = Convert.ToInt32(row["VenueId"]);
                    string VenueName = Convert.ToString(row["VenueName"]);
                    string EventName = Convert.ToString(row["OccName"]);
                    DateTime EventDate = Convert.ToDateTime(row["OccDate"]);
                    DateTime EventTime = Convert.ToDateTime(row["OccTime"]);
                    string description = Convert.ToString(row["Discription"]);
                    string EventImg = Convert.ToString(row["OccImage"]);
                    string EventURL = string.Empty;

                    if (EventImg != "")
                    {
                        // This URL puts // before Eventimage: for occasion 12 and image a.jpg it
                        // is the GetURL value followed by //Eventimage//12//a.jpg.
                        string u = ocComm.GetURL() + "//Eventimage//" + EventId;
                        EventURL = u + "//" + EventImg;
                    }

                    XmlElement EventIdNode = xmlDoc.CreateElement("EventId");
                    EventIdNode.InnerText = Convert.ToString(EventId);
                    OccNode.AppendChild(EventIdNode);

                    XmlElement EventNameNode = xmlDoc.CreateElement("EventName");
                    EventNameNode.InnerText = EventName;
                    OccNode.AppendChild(EventNameNode);

                    XmlElement EventDateNode = xmlDoc.CreateElement("EventDate");
                    EventDateNode.InnerText = EventDate.ToString("dd-MM-yyyy");
                    OccNode.AppendChild(EventDateNode);

                    XmlElement EventTimeNode = xmlDoc.CreateElement("EventTime");
                    EventTimeNode.InnerText = EventTime.ToString("HH:mm");
                    OccNode.AppendChild(EventTimeNode);

                    XmlElement EventImgNode = xmlDoc.CreateElement("ImageURL");
                    EventImgNode.InnerText = EventURL;
                    OccNode.AppendChild(EventImgNode);

                    #endregion
                }

                // Saved only after every row is built, so a failure leaves no file at vFilePath.
                xmlDoc.Save(vFilePath);
                return true;
            }
            catch (Exception Ex)
            {
                // Returns false with cErrorFlag and cErrorLog set; nothing is logged through
                // ocError.
                cErrorFlag = true;
                cErrorLog = "EventwiseOccDetailsXML :" + Ex.Message;

                return false;
            }
        }
        #endregion


        #region OccDetByOccIDXML

        /// <summary>
        /// Writes an XML file for a single occasion fetched by id, in the same Event, EventOcc and
        /// OccDetails tree, and adds the venue address. Fields holding the no-value markers checked
        /// below are written as empty elements.
        /// </summary>
        public bool OccDetByOccIDXML(int OccId, string vFilePath)
        {

            try
            {
                ClearErrors();

                DataTable ocDt = ocEM.GetOccDetByOccId(OccId);
                if (ocDt == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                XmlDocument xmlDoc = new XmlDocument();
                XmlDeclaration xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
                xmlDoc.AppendChild(xmldecl);
                XmlElement rootNode = xmlDoc.CreateElement("Event");
                xmlDoc.AppendChild(rootNode);
                XmlElement EvntOccNode = xmlDoc.CreateElement("EventOcc");
                rootNode.AppendChild(EvntOccNode);
                // With no rows, the else branch still writes one OccDetails holding an empty
                // ImageURL, so the file always contains that element path.
                if (ocDt.Rows.Count > 0)
                {

                    // If GetOccDetByOccId returns several rows, each becomes its own OccDetails in
                    // table order.
                    foreach (DataRow row in ocDt.Rows)
                    {

                        #region Occasion
                        XmlElement OccNode = xmlDoc.CreateElement("OccDetails");
                        EvntOccNode.AppendChild(OccNode);

                        int EventId = Convert.ToInt32(row["OccId"]);
                        int VenueId = Convert.ToInt32(row["VenueId"]);
                        string VenueName = Convert.ToString(row["VenueName"]);
                        string VenueAddress = Convert.ToString(row["VenueAddr"]);
                        string EventName = Convert.ToString(row["OccName"]);
                        DateTime EventDate = Convert.ToDateTime(row["OccDate"]);
                        DateTime EventTime = Convert.ToDateTime(row["OccTime"]);
                        string description = Convert.ToString(row["Discription"]);
                        string EventImg = Convert.ToString(row["OccImage"]);
                        string EventURL = string.Empty;

                        if (EventImg != "")
                        {
                            string u = ocComm.GetURL() + "//Eventimage//" + EventId;
                            EventURL = u + "//" + EventImg;
                        }

                        XmlElement EventIdNode = xmlDoc.CreateElement("EventId");
                        EventIdNode.InnerText = Convert.ToString(EventId);
                        OccNode.AppendChild(EventIdNode);

                        XmlElement VenueIdNode = xmlDoc.CreateElement("VenueId");
                        VenueIdNode.InnerText = Convert.ToString(VenueId);
                        OccNode.AppendChild(VenueIdNode);

                        XmlElement VenueNameNode = xmlDoc.CreateElement("VenueName");
                        // A venue name or address that is exactly one space is treated as missing
                        // and leaves the element empty. An empty string or any other whitespace is
                        // written as it is.
                        if (VenueName != " ")
                        {
                            VenueNameNode.InnerText = VenueName;
                        }
                        OccNode.AppendChild(VenueNameNode);

                        XmlElement VenueAddrNode = xmlDoc.CreateElement("VenueAddress");
                        if (VenueAddress != " ")
                        {
                            VenueAddrNode.InnerText = VenueAddress;
                        }
                        OccNode.AppendChild(VenueAddrNode);

                        XmlElement EventNameNode = xmlDoc.CreateElement("EventName");
                        EventNameNode.InnerText = EventName;
                        OccNode.AppendChild(EventNameNode);

                        XmlElement EventDateNode = xmlDoc.CreateElement("EventDate");
                        // 1900-01-01 leaves EventDate empty. This file uses dd/MM/yyyy, where / is
                        // replaced by the current culture's date separator, unlike the dashes in
                        // the other files.
                        if (EventDate.ToString("yyyy-MM-dd") != "1900-01-01")
                        {
                            EventDateNode.InnerText = EventDate.ToString("dd/MM/yyyy");
                        }
                        OccNode.AppendChild(EventDateNode);

                        XmlElement EventTimeNode = xmlDoc.CreateElement("EventTime");
                        // A time that formats as 00:00, midnight, leaves EventTime empty.
                        if (EventTime.ToString("HH:mm") != "00:00")
                        {
                            EventTimeNode.InnerText = EventTime.ToString("HH:mm");
                        }
                        OccNode.AppendChild(EventTimeNode);

                        XmlElement DescriptionNode = xmlDoc.CreateElement("Discription");
                        DescriptionNode.InnerText = description;
                        OccNode.AppendChild(DescriptionNode);

                        XmlElement EventImgNode = xmlDoc.CreateElement("ImageURL");
                        // EventURL is empty when OccImage was empty, and ImageURL is then written
                        // as an empty element.
                        if (EventURL != "")
                        {
                            EventImgNode.InnerText = EventURL;
                        }
                        OccNode.AppendChild(EventImgNode);
                        #endregion
                    }
                }
                else
                {
                    // Keeps the same element path as a found occasion, so a reader expecting
                    // EventOcc, OccDetails and ImageURL still finds it.
                    XmlElement OccNode = xmlDoc.CreateElement("OccDetails");
                    EvntOccNode.AppendChild(OccNode);
                    XmlElement EventImgNode = xmlDoc.CreateElement("ImageURL");
                    OccNode.AppendChild(EventImgNode);

                }

                // Returns true only after the save; on failure the catch returns false with
                // cErrorLog set and nothing logged through ocError.
                xmlDoc.Save(vFilePath);
                return true;
            }
            catch (Exception Ex)
            {
                cErrorFlag = true;
                cErrorLog = "OccDetByOccIDXML :" + Ex.Message;

                return false;
            }
        }
        #endregion
    }

}
