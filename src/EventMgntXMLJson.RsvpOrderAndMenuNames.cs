/*
 * Turns the rows returned by the ocEM data calls into nested string dictionaries and lists, and
 * serializes each result with giveJson for the event, occasion, RSVP, task and menu/drink screens.
 * Every method follows the same pattern: a null table or a false result from ocEM is turned into
 * an exception carrying ocEM.ErrorLog. The catch block records it in cErrorFlag and cErrorLog, and
 * most methods also pass it to ocError. What a failing call returns differs by method: plain text,
 * an empty string, or a JSON object with Success "0". Throughout, the date 1900-01-01 is compared
 * as text and treated as "no date set".
 */
using System;
using System.Collections.Generic;
using System.Data;
using Jayrock.Json;
using System.Dynamic;

namespace Event
{
    public partial class EventMgntXMLJson
    {
        /// <summary>
        /// Builds the couple's header data: user and partner ids, names and types, the date of the
        /// next upcoming occasion with its day count and month name, a Flag describing how that
        /// date was found, and the details of the occasions listed in vOccIds.
        /// </summary>
        public string GetEventBrideGroomOccDate(int vEventId, string vOccIds)
        {
            try
            {
                ClearErrors();
                DataTable odt = ocEM.GetEventBrideGroom(vEventId);

                // A null table is the failure signal from ocEM, so its ErrorLog becomes the
                // exception message that the catch block reports.
                if (odt == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                // The rows are read into fixed two-slot arrays. The first row fills the User
                // fields of the output and the second fills the Partner fields. With a single row,
                // PartnerId and PartnerType stay 0 and the partner name stays null.
                int[] lUserId = new int[2];
                string[] lName = new string[2];
                int[] lType = new int[2];
                int i = 0;

                foreach (DataRow odr in odt.Rows)
                {
                    lUserId[i] = Convert.ToInt32(odr["UserId"]);
                    lName[i] = Convert.ToString(odr["FirstName"]);
                    lType[i] = Convert.ToInt32(odr["UserType"]);
                    i = i + 1;
                }

                DateTime Wdate = ocEM.GetWeddingDate(vEventId);
                // GetWeddingDate yields 1900-01-01 whether or not an error occurred, so
                // ocEM.ErrorFlag is checked to tell the two apart. Only a real error aborts; a
                // missing date continues with Flag 1.
                if (Wdate.ToString("yyyy-MM-dd") == "1900-01-01")
                {
                    if (ocEM.ErrorFlag)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                }

                int lDaysToGo = 0;
                int Flag = 0;
                string MonthName = string.Empty;
                // The Flag sent to the client is always 1, 2 or 3, never 0. It is 1 when
                // GetWeddingDate gave no date and the occasion search is skipped, 2 when no
                // occasion lies after today, and 3 when one was found. Wdate itself is not used
                // beyond this check.
                if (Wdate.ToString("yyyy-MM-dd") == "1900-01-01")
                {
                    Flag = 1;
                }

                DateTime lDate = new DateTime(1900, 1, 1);
                DateTime lOccTime = new DateTime(1900, 1, 1);
                if (Flag != 1)
                {
                    odt = ocEM.GetEventOcc(vEventId);

                    if (odt == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }

                    foreach (DataRow odr in odt.Rows)
                    {
                        int lOccId = Convert.ToInt32(odr["OccId"]);
                        string lOccName = Convert.ToString(odr["OccName"]);
                        DateTime lOccDate = Convert.ToDateTime(odr["OccDate"]);
                        DateTime lOccTimeODR = Convert.ToDateTime(odr["OccTime"]);
                        // Keeps the first row, in table order, whose date is strictly after today;
                        // later rows are ignored once lDate is set. For example, with today 10 Mar
                        // and rows dated 1 Mar, 20 Apr, 15 Apr, the result is 20 Apr, not 15 Apr.
                        // Occasions dated today never qualify.
                        if (lOccDate.ToString("yyyy-MM-dd") != "1900-01-01")
                        {
                            if (lDate.ToString("yyyy-MM-dd") == "1900-01-01")
                            {
                                if (lOccDate.Date > DateTime.Now.Date)
                                {
                                    lDate = lOccDate.Date;
                                    lOccTime = lOccTimeODR;
                                }
                            }
                        }
                    }
                    if (lDate.ToString("yyyy-MM-dd") == "1900-01-01")
                    {
                        Flag = 2;
                        lDaysToGo = 0;
                        MonthName = string.Empty;
                    }
                    else
                    {
                        // Both sides are taken with .Date, so TotalDays is a whole number and the
                        // conversion is exact. Example: today 10 Mar and lDate 12 Mar give 2 days,
                        // so lDaysToGo becomes 3, because one day is added.
                        TimeSpan ts = lDate.Date.Subtract(DateTime.Now.Date);
                        lDaysToGo = Convert.ToInt32(ts.TotalDays) + 1;
                        if (lDaysToGo < 0)
                        {
                            lDaysToGo = 0;
                        }

                        // "MMMM" gives the full month name in the current thread culture, so the
                        // text depends on the server's culture settings.
                        MonthName = lDate.ToString("MMMM");
                        Flag = 3;
                    }
                }


                var Appoinment = new List<Dictionary<string, string>>();
                Dictionary<string, string> list;
                // An empty vOccIds leaves Occs as an empty list. Otherwise each comma-separated id
                // is parsed with Convert.ToInt32, and a non-numeric entry throws and ends in the
                // catch block. Ids with no matching occasion are skipped. The output follows the
                // order of vOccIds, so a repeated id appears twice.
                if (vOccIds != "")
                {
                    DataTable oDTOcc = ocEM.GetEventOcc(vEventId);
                    if (oDTOcc == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }


                    string[] occIds = vOccIds.Split(',');
                    for (int n = 0; n < occIds.Length; n++)
                    {
                        list = new Dictionary<string, string>();
                        int TempOccId = Convert.ToInt32(occIds[n]);
                        DataRow[] OccRows = oDTOcc.Select("OccId='" + TempOccId + "'");
                        if (OccRows.Length > 0)
                        {
                            foreach (DataRow odr in OccRows)
                            {
                                list.Add("OccId", Convert.ToString(odr["OccId"]));
                                list.Add("OccName", Convert.ToString(odr["OccName"]));
                                list.Add("OccDate", Convert.ToDateTime(odr["OccDate"]).ToString("dd-MM-yyyy"));
                                list.Add("OccTime", Convert.ToDateTime(odr["OccTime"]).ToString("HH:mm"));
                                Appoinment.Add(list);
                            }
                        }
                    }
                }
                var detail = new Dictionary<string, object>();
                detail.Add("UserId", Convert.ToString(lUserId[0]));
                detail.Add("UserName", Convert.ToString(lName[0]));
                detail.Add("UserType", Convert.ToString(lType[0]));
                detail.Add("PartnerId", Convert.ToString(lUserId[1]));
                detail.Add("PartnerName", Convert.ToString(lName[1]));
                detail.Add("PartnerType", Convert.ToString(lType[1]));
                // WeddingDate is taken from lDate, the occasion date found above, not from Wdate.
                // It is empty whenever Flag is 1 or 2.
                if (lDate.ToString("yyyy-MM-dd") == "1900-01-01")
                {
                    detail.Add("WeddingDate", "");
                }
                else
                {
                    detail.Add("WeddingDate", lDate.ToString("dd-MM-yyyy"));
                }
                detail.Add("Flag", Convert.ToString(Flag));
                detail.Add("DaysToGO", Convert.ToString(lDaysToGo));
                detail.Add("MonthName", MonthName);
                detail.Add("Occs", Appoinment);
                return giveJson(detail);
            }
            catch (Exception ex)
            {
                // On failure this method returns the bare text "GetEventBrideGroomOccDate :" plus
                // the message, not a JSON object, so callers must handle two response shapes.
                cErrorFlag = true;
                cErrorLog = "GetEventBrideGroomOccDate :" + ex.Message;                
                ocError.GetErrorMessage(cErrorLog + " EventId :" + vEventId, "Wedding");
                return cErrorLog;
            }
        }

        /// <summary>
        /// Lists every occasion of the event with its venue, date, image URL, table state, RSVP
        /// selection, attendance counts, menu, drink and dress-code options, plus the given guest's
        /// own menu and drink picks, table and status. The guest's full name is added at the top
        /// level. Returns an empty string on any failure.
        /// </summary>
        public string EventwiseOccDetailsRSVP(int vEventId, int vUserId, int vRSVPSchId)
        {
            try
            {
                ClearErrors();
                // The RSVP schedule rows are fetched once, before the loop, and used only for
                // SelectFlag. The call must still return a non-null table even when vRSVPSchId is
                // 0.
                DataTable oDTRSVP = ocEM.GetRSVPScheduleOcc(vRSVPSchId, vEventId);
                if (oDTRSVP == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }
                DataTable odt = ocEM.GetEventMaster(vEventId);
                if (odt == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }
                var EventList = new List<Dictionary<string, object>>();
                Dictionary<string, object> list;
                // Each row from GetEventMaster is treated as one occasion, so every row costs ten
                // further ocEM calls. The occasion id is output under the key "EventId".
                foreach (DataRow oEvt in odt.Rows)
                {
                    int OccassionId = Convert.ToInt32(oEvt["OccId"]);
                    int VenueId = Convert.ToInt32(oEvt["VenueId"]);
                    string lVenueName = Convert.ToString(oEvt["VenueName"]);
                    string lOccName = Convert.ToString(oEvt["OccName"]);
                    DateTime lOccDate = Convert.ToDateTime(oEvt["OccDate"]);
                    DateTime lOccTime = Convert.ToDateTime(oEvt["OccTime"]);
                    string lDiscription = Convert.ToString(oEvt["Discription"]);
                    string lEventImage = Convert.ToString(oEvt["OccImage"]);

                    string lImageUrl = string.Empty;
                    // The URL is formed as GetURL() + "Eventimage//" + occasion id + "//" + file
                    // name, for example base + "Eventimage//7//a.jpg". An empty file name gives an
                    // empty ImageURL.
                    if (lEventImage != "")
                    {
                        string lPath1 = ocComm.GetURL() + "Eventimage//" + OccassionId;
                        lImageUrl = lPath1 + "//" + lEventImage;
                    }

                    DataTable oDTeventtable = ocEM.CheckEventTable(OccassionId, vEventId);
                    if (oDTeventtable == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                    list = new Dictionary<string, object>();
                    list.Add("EventId", Convert.ToString(OccassionId));
                    list.Add("VenueId", Convert.ToString(VenueId));
                    list.Add("VenueName", lVenueName);
                    list.Add("EventName", lOccName);
                    list.Add("EventDate", lOccDate.ToString("dd-MM-yyyy"));
                    list.Add("EventTime", lOccTime.ToString("HH:mm"));
                    list.Add("Discription", lDiscription);
                    list.Add("ImageURL", lImageUrl);
                    // TableStatus only reports whether CheckEventTable returned any row, "1", or
                    // none, "0".
                    if (oDTeventtable.Rows.Count > 0)
                    {
                        list.Add("TableStatus", "1");
                    }
                    else
                    {
                        list.Add("TableStatus", "0");
                    }

                    // A schedule id of 0 marks every occasion as selected. Otherwise an occasion
                    // is selected only when it appears among the schedule's occasion rows.
                    if (vRSVPSchId == 0)
                    {
                        list.Add("SelectFlag", Convert.ToString(1));
                    }
                    else
                    {
                        DataRow[] oRows = oDTRSVP.Select("OccId='" + OccassionId + "'");
                        if (oRows.Length != 0)
                        {
                            list.Add("SelectFlag", Convert.ToString(1));
                        }
                        else
                        {
                            list.Add("SelectFlag", Convert.ToString(0));
                        }
                    }
                 

                    DataTable oDT = ocEM.GetEventDetailsById(OccassionId, vEventId);
                    if (oDT == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }

                    int AttendCount = 0;
                    int NotAttendCount = 0;
                    int WaitingCount = 0;
                    // If several rows come back, the last one's counts win. With no rows, all
                    // three counts are sent as "0".
                    foreach (DataRow odr in oDT.Rows)
                    {
                        AttendCount = Convert.ToInt32(odr["AttendCount"]);
                        NotAttendCount = Convert.ToInt32(odr["NotAttendCount"]);
                        WaitingCount = Convert.ToInt32(odr["WaitingCount"]);
                    }

                    list.Add("AttendCount", Convert.ToString(AttendCount));
                    list.Add("NotAttendCount", Convert.ToString(NotAttendCount));
                    list.Add("WaitingCount", Convert.ToString(WaitingCount));

                    DataTable oDTMenu = ocEM.GetOccMenu(OccassionId);
                    if (oDTMenu == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }

                    var Menu = new List<Dictionary<string, string>>();
                    foreach (DataRow odr in oDTMenu.Rows)
                    {
                        Dictionary<string, string> oItem = new Dictionary<string, string>();
                        oItem.Add("OccMenuId", Convert.ToString(odr["OccMenuId"]));
                        oItem.Add("OccId", Convert.ToString(odr["OccId"]));
                        oItem.Add("MenuId", Convert.ToString(odr["MenuId"]));
                        oItem.Add("MenuType", Convert.ToString(odr["MenuType"]));
                        Menu.Add(oItem);
                    }

                    list.Add("Menu", Menu);

                    DataTable oDTDrink = ocEM.GetOccDrink(OccassionId);
                    if (oDTDrink == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }

                    var Drink = new List<Dictionary<string, string>>();
                    foreach (DataRow odr in oDTDrink.Rows)
                    {
                        Dictionary<string, string> oItem = new Dictionary<string, string>();
                        oItem.Add("OccDrinkId", Convert.ToString(odr["OccDrinkId"]));
                        oItem.Add("OccId", Convert.ToString(odr["OccId"]));
                        oItem.Add("DrinkId", Convert.ToString(odr["DrinkId"]));
                        oItem.Add("DrinkType", Convert.ToString(odr["DrinkType"]));
                        Drink.Add(oItem);
                    }

                    list.Add("Drink", Drink);

                    DataTable oDTDressM = ocEM.GetOccDressCodeMan(OccassionId);
                    if (oDTDressM == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }

                    DataTable oDTDressW = ocEM.GetOccDressCodeWoman(OccassionId);
                    if (oDTDressW == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }

                    var DressM = new List<Dictionary<string, string>>();
                    foreach (DataRow odr in oDTDressM.Rows)
                    {
                        Dictionary<string, string> oItem = new Dictionary<string, string>();
                        oItem.Add("OccDressId", Convert.ToString(odr["OccDressId"]));
                        oItem.Add("OccId", Convert.ToString(odr["OccId"]));
                        oItem.Add("DressCodeId", Convert.ToString(odr["DressCodeId"]));
                        oItem.Add("DressCode", Convert.ToString(odr["DressCode"]));
                        DressM.Add(oItem);
                    }

                    var DressW = new List<Dictionary<string, string>>();
                    foreach (DataRow odr in oDTDressW.Rows)
                    {
                        Dictionary<string, string> oItem = new Dictionary<string, string>();
                        oItem.Add("OccDressId", Convert.ToString(odr["OccDressId"]));
                        oItem.Add("OccId", Convert.ToString(odr["OccId"]));
                        oItem.Add("DressCodeId", Convert.ToString(odr["DressCodeId"]));
                        oItem.Add("DressCode", Convert.ToString(odr["DressCode"]));
                        DressW.Add(oItem);
                    }

                    list.Add("Man", DressM);
                    list.Add("Woman", DressW);

                    DataTable oDTMyMenu = ocEM.GetGuestOccMenuDrink(vUserId, OccassionId);
                    if (oDTMyMenu == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }

                    var MyMenu = new List<Dictionary<string, string>>();
                    foreach (DataRow odr in oDTMyMenu.Rows)
                    {
                        Dictionary<string, string> oItem = new Dictionary<string, string>();
                        oItem.Add("GuestOccId", Convert.ToString(odr["GuestOccId"]));
                        oItem.Add("GuestId", Convert.ToString(odr["GuestId"]));
                        oItem.Add("OccId", Convert.ToString(odr["OccId"]));
                        oItem.Add("MenuId", Convert.ToString(odr["MenuId"]));
                        oItem.Add("MenuType", Convert.ToString(odr["MenuType"]));
                        MyMenu.Add(oItem);
                    }

                    list.Add("MyMenu", MyMenu);
                    DataTable oDTMyDrink = ocEM.GetGuestOccDrink(vUserId, OccassionId);
                    if (oDTMyDrink == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }

                    var MyDrink = new List<Dictionary<string, string>>();
                    foreach (DataRow odr in oDTMyDrink.Rows)
                    {
                        Dictionary<string, string> oItem = new Dictionary<string, string>();
                        oItem.Add("GuestOccId", Convert.ToString(odr["GuestOccId"]));
                        oItem.Add("GuestId", Convert.ToString(odr["GuestId"]));
                        oItem.Add("OccId", Convert.ToString(odr["OccId"]));
                        oItem.Add("DrinkId", Convert.ToString(odr["DrinkId"]));
                        oItem.Add("DrinkType", Convert.ToString(odr["DrinkType"]));
                        MyDrink.Add(oItem);
                    }

                    list.Add("MyDrink", MyDrink);

                    DataTable oDTGuestEventTable = ocEM.GetUserOccEventTable(vUserId, vEventId, OccassionId);
                    if (oDTGuestEventTable == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                    // With no table row for this guest and occasion, TableId and TableName are
                    // empty strings rather than "0". With several rows, the last one is used.
                    if (oDTGuestEventTable.Rows.Count == 0)
                    {
                        list.Add("TableId", "");
                        list.Add("TableName", "");
                    }
                    else
                    {
                        int TableId = 0;
                        string TableName = string.Empty;
                        foreach (DataRow odr in oDTGuestEventTable.Rows)
                        {
                            TableId = Convert.ToInt32(odr["TableId"]);
                            TableName = Convert.ToString(odr["TableName"]);
                        }                        
                        list.Add("TableId", Convert.ToString(TableId));
                        list.Add("TableName", TableName);
                    }

                    DataTable oDTTableInfo = ocEM.GetGuestOccStatusTable(OccassionId, vUserId);
                    if (oDTTableInfo == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                    int OccTableId = 0;
                    int GuestStatus = 0;

                    // OccTableId and GuestStatus default to "0" when the guest has no status row,
                    // and take the last row's values otherwise.
                    foreach (DataRow odr in oDTTableInfo.Rows)
                    {
                        OccTableId = Convert.ToInt32(odr["OccTableId"]);
                        GuestStatus = Convert.ToInt32(odr["GuestStatus"]);
                    }
                    list.Add("OccTableId", Convert.ToString(OccTableId));
                    list.Add("GuestStatus", Convert.ToString(GuestStatus));

                    
                    EventList.Add(list);
                }
                DataTable oDTUserName = ocEM.GetEventUserName(vUserId, vEventId);
                if (oDTUserName == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                string FirstName = string.Empty;
                string LastName = string.Empty;

                // The last row's names are used. With no row, UserName becomes a single space.
                foreach (DataRow odr in oDTUserName.Rows)
                {
                    FirstName = Convert.ToString(odr["FirstName"]);
                    LastName = Convert.ToString(odr["LastName"]);
                }

                var GuestList = new Dictionary<string, object>();
                GuestList.Add("UserName", FirstName + " " + LastName);
                GuestList.Add("EventOcc", EventList);
                return giveJson(GuestList);
            }
            catch (Exception ex)
            {
                // The failure leaves only cErrorFlag, cErrorLog and the ocError entry behind. The
                // caller receives an empty string.
                cErrorFlag = true;
                cErrorLog = "EventwiseOccDetailsRSVP :" + ex.Message;                
                ocError.GetErrorMessage(cErrorLog + " EventId :" + vEventId, "Wedding");
            }

            return string.Empty;

        }
        /// <summary>
        /// Deletes an occasion, then moves the event date to the earliest remaining dated occasion
        /// and reschedules the event's pending default tasks relative to that new date. Returns
        /// JSON with Success "1", or Success "0" and the error text.
        /// </summary>
        public string DeleteOccassion(int vOccId, int vEventId, int vUserId)
        {
            try
            {
                ClearErrors();
                bool flag = ocEM.DeleteOccassion(vOccId, vEventId, vUserId);
                if (!flag)
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                //After Occassion delete date will update in event master and as per date we have to update task master
                DateTime lDate = new DateTime(1900, 1, 1);
                // Scans the remaining occasions for the earliest real date, skipping 1900-01-01
                // entries. Example: rows dated 1900-01-01, 20 Jun and 5 Jun give 5 Jun.
                DataTable oDTOcc = ocEM.GetEventOcc(vEventId);
                if (oDTOcc == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                foreach (DataRow odr in oDTOcc.Rows)
                {
                    DateTime lOccDate = Convert.ToDateTime(odr["OccDate"]);
                    if (lOccDate.ToString("yyyy-MM-dd") != "1900-01-01")
                    {
                        if (lDate.ToString("yyyy-MM-dd") == "1900-01-01")
                        {
                            lDate = lOccDate.Date;
                        }
                        else
                        {
                            if (lDate.Date > lOccDate.Date)
                            {
                                lDate = lOccDate.Date;
                            }
                        }
                    }
                }
                // The current time with milliseconds dropped. It serves both as the timestamp
                // passed to StoreTaskMgnt and as the earliest date a rescheduled task may get.
                DateTime lCurDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
                // When no dated occasion remains, the event date and the tasks are left unchanged,
                // and the method still reports success.
                if (lDate.ToString("yyyy-MM-dd") != "1900-01-01")
                {
                    bool flagE = ocEM.UpdateEventDate(vEventId, lDate.Date);
                    if (!flagE)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }

                    DataTable oDTTask = ocEM.GetPenddingDefaultTask(vEventId);
                    if (oDTTask == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                 
                    // Each pending default task is deleted and then stored again with a new date.
                    // If a store fails after its delete, the exception stops the loop, so tasks
                    // already handled keep their new rows and the rest stay as they were.
                    foreach (DataRow odr in oDTTask.Rows)
                    {
                        Int32 lTaskId = Convert.ToInt32(odr["TaskId"]);
                        Int32 lAssignToId = Convert.ToInt32(odr["AssignToId"]);
                        Int32 lTaskDefId = Convert.ToInt32(odr["TaskDefId"]);
                        string lTaskName = Convert.ToString(odr["TaskName"]);
                        Int32 lTaskDays = Convert.ToInt32(odr["TaskDays"]);
                        int lCategoryId = Convert.ToInt32(odr["CategoryId"]);
                        bool flag1 = ocEM.DeleteTaskMgnt(lTaskId, vEventId);
                        if (!flag1)
                        {
                            throw new Exception(ocEM.ErrorLog);
                        }
                        // The task date is set TaskDays before the new event date and never
                        // earlier than today. Example: an event on 20 Jun with TaskDays 30 gives
                        // 21 May; if today is 1 Jun, 1 Jun is used instead. A negative TaskDays
                        // would place the task after the event date.
                        DateTime lTaskDate = lDate.AddDays(-(lTaskDays));
                        if (lTaskDate.Date < lCurDate.Date)
                        {
                            lTaskDate = lCurDate.Date;
                        }
                        DateTime lTime = new DateTime(1900, 1, 1, 0, 0, 0);
                        // The task is stored again with its original name, category, assignee and
                        // definition id. The same 1900-01-01 midnight value is passed in all three
                        // time positions.
                        bool flagTask = ocEM.StoreTaskMgnt(lTaskName, 0, lTaskDate, lCategoryId, "", lAssignToId, 0, vUserId, lCurDate, vEventId, lTime, lTaskDefId,lTime,lTime);
                        if (!flagTask)
                        {
                            throw new Exception(ocEM.ErrorLog);
                        }
                    }
                }

                var detail = new Dictionary<string, string>();
                detail.Add("Success", "1");
                detail.Add("data", "");
                return giveJson(detail);
                
            }
            catch (Exception ex)
            {
                // On failure the deletion and any updates done before the error have already been
                // passed to ocEM. Only the Success "0" JSON with the message reports the problem.
                cErrorFlag = true;
                cErrorLog = "DeleteOccassion :" + ex.Message;
                ocError.GetErrorMessage(cErrorLog + " EventId :" + vEventId, "Wedding");
                var detail = new Dictionary<string, string>();
                detail.Add("Success", "0");
                detail.Add("data", cErrorLog);
                return giveJson(detail);
            }
        }

        /// <summary>
        /// Returns the occasions from GetWODateOccList as id, name and image URL entries under
        /// "Occs". On failure it returns an empty string.
        /// </summary>
        public string GetWODateOccList(int vEventId)
        {
            try
            {
                ClearErrors();
                System.Data.DataTable odt = ocEM.GetWODateOccList(vEventId);

                if (odt == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                var Occurance = new List<Dictionary<string, string>>();
                Dictionary<string, string> list;
                foreach (DataRow odr in odt.Rows)
                {
                    list = new Dictionary<string, string>();
                    list.Add("OccId", Convert.ToString(odr["OccId"]));
                    int OccId = Convert.ToInt32(odr["OccId"]);
                    list.Add("OccName", Convert.ToString(odr["OccName"]));
                    // This table supplies the image name in the column "EventImage", while
                    // EventwiseOccDetailsRSVP reads "OccImage".
                    string lEvetImage = Convert.ToString(odr["EventImage"]);
            
                    string lImageUrl = string.Empty;
                    if (lEvetImage != "")
                    {
                        string lPath1 = ocComm.GetURL() + "Eventimage//" + OccId;
                        lImageUrl = lPath1 + "//" + lEvetImage;
                    }

                    list.Add("ImageURL", lImageUrl);
                    Occurance.Add(list);

                }

                var OccList = new Dictionary<string, object>();
                OccList.Add("Occs", Occurance);

                return giveJson(OccList);
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetWODateOccList :" + ex.Message;
                ocError.GetErrorMessage(cErrorLog + " EventId :" + vEventId, "Wedding");
                
            }

            return string.Empty;

        }


        /// <summary>
        /// Expects vOccIds as comma-separated "occId_priority" pairs. For example, "12_1,15_2"
        /// updates occasion 12 to priority 1 and occasion 15 to priority 2.
        /// </summary>
        public string UpdateOccPriority(int vEventId, string vOccIds)
        {
            try
            {
                ClearErrors();

                string[] occIds = vOccIds.Split(',');
                for (int n = 0; n < occIds.Length; n++)
                {
                    string lOccIds = occIds[n];
                    string[] occId = lOccIds.Split('_');
                    // A pair without an underscore has no second part, so reading occId[1] throws
                    // and the request ends in the catch block. Non-numeric parts throw in
                    // Convert.ToInt32 the same way.
                    int TempOccId = Convert.ToInt32(occId[0]);
                    int Priority = Convert.ToInt32(occId[1]);

                    // The loop stops at the first false result. Pairs earlier in the list have
                    // already been sent to ocEM and are not rolled back here.
                    bool flag = ocEM.UpdateOccPriority(vEventId, TempOccId, Priority);
                    if (!flag)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                } 

                var detail = new Dictionary<string, string>();
                detail.Add("Success", "1");
                detail.Add("data", "");
                return giveJson(detail);

            }
            catch (Exception ex)
            {
                // Unlike the success path, which returns JSON, a failure returns an empty string.
                cErrorFlag = true;
                cErrorLog = "UpdateOccPriority :" + ex.Message;
                ocError.GetErrorMessage(cErrorLog + " EventId :" + vEventId, "Wedding");

            }

            return string.Empty;
        }

        /// <summary>
        /// Returns the full menu-type and drink-type catalogues, each entry marked with
        /// SelectedFlag "1" when the occasion has chosen that item. vEventId is used only in the
        /// error log.
        /// </summary>
        public string GetOccManuDrink(int vEventId, int vOccId)
        {
            try
            {
                ClearErrors();
                DataTable oDT = ocEM.GetOccMenu(vOccId);
                if (oDT == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                DataTable oDTDrink = ocEM.GetOccDrink(vOccId);
                if (oDTDrink == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                DataTable odt = ocEM.GetMenuTypeJson();
                if (odt == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                DataTable odtDrink = ocEM.GetDrinkTypeJson();
                if (odtDrink == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                var Menu = new List<Dictionary<string, string>>();
                Dictionary<string, string> list;
                foreach (DataRow odr in odt.Rows)
                {
                    int MenuId = Convert.ToInt32(odr["MenuId"]);
                    string lMenuType = Convert.ToString(odr["MenuType"]);

                    list = new Dictionary<string, string>();
                    list.Add("MenuId", Convert.ToString(odr["MenuId"]));
                    list.Add("MenuType", Convert.ToString(odr["MenuType"]));

                    DataRow[] lRows;
                    // An item counts as selected when the occasion's menu rows contain its MenuId.
                    // Items the occasion has chosen that are missing from the catalogue do not
                    // appear in the output.
                    lRows = oDT.Select("MenuId='" + MenuId + "'");

                    
                    if (lRows.Length != 0)
                    {
                        list.Add("SelectedFlag", Convert.ToString(1));
                    }
                    else
                    {
                        list.Add("SelectedFlag", Convert.ToString(0));
                    }
                  
                    Menu.Add(list);
                }

                var Drinks = new List<Dictionary<string, string>>();
                foreach (DataRow odr in odtDrink.Rows)
                {
                    int DrinkId = Convert.ToInt32(odr["DrinkId"]);
                    string lDrinkType = Convert.ToString(odr["DrinkType"]);

                    Dictionary<string, string> oItem = new Dictionary<string, string>();
                    oItem.Add("DrinkId", Convert.ToString(odr["DrinkId"]));
                    oItem.Add("DrinkType", Convert.ToString(odr["DrinkType"]));

                    DataRow[] lRows;
                    // The same match is done for drinks by DrinkId against the occasion's drink
                    // rows.
                    lRows = oDTDrink.Select("DrinkId='" + DrinkId + "'");


                    if (lRows.Length != 0)
                    {
                        oItem.Add("SelectedFlag", Convert.ToString(1));
                    }
                    else
                    {
                        oItem.Add("SelectedFlag", Convert.ToString(0));
                    }

                    Drinks.Add(oItem);
                }


                var detail = new Dictionary<string, object>();
                detail.Add("Menu", Menu);
                detail.Add("Drink", Drinks);

                return giveJson(detail);
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetOccManuDrink :" + ex.Message;
                ocError.GetErrorMessage(cErrorLog + " EventId :" + vEventId, "Wedding");

            }

            return string.Empty;
        }

        /// <summary>
        /// Wraps ocEM.StoreOccMenuNew, returning Success "1" or Success "0" with the error text.
        /// Unlike the methods above, the failure is not passed to ocError.
        /// </summary>
        public string StoreOccMenuNew(int vOccId, string vManuName, int vCreatedBy)
        {
            try
            {
                ClearErrors();
                bool flag = ocEM.StoreOccMenuNew(vOccId, vManuName, vCreatedBy);
                if (!flag)
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                var detail = new Dictionary<string, string>();
                detail.Add("Success", "1");
                detail.Add("data", "");
                return giveJson(detail);
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "StoreOccMenuNew :" + ex.Message;
                var detail = new Dictionary<string, string>();
                detail.Add("Success", "0");
                detail.Add("data", cErrorLog);
                return giveJson(detail);
            }
        }

        /// <summary>
        /// Wraps ocEM.StoreOccDrinkNew with the same Success "1" / "0" JSON shape, and failures are
        /// not sent to ocError.
        /// </summary>
        public string StoreOccDrinkNew(int vOccId, string vDrinkName, int vCreatedBy)
        {
            try
            {
                ClearErrors();
                bool flag = ocEM.StoreOccDrinkNew(vOccId, vDrinkName, vCreatedBy);
                if (!flag)
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                var detail = new Dictionary<string, string>();
                detail.Add("Success", "1");
                detail.Add("data", "");
                return giveJson(detail);
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "StoreOccDrinkNew :" + ex.Message;
                var detail = new Dictionary<string, string>();
                detail.Add("Success", "0");
                detail.Add("data", cErrorLog);
                return giveJson(detail);
            }
        }

        /// <summary>
        /// Wraps ocEM.UpdateOccMenuNew with the same Success "1" / "0" JSON shape and no ocError
        /// logging.
        /// </summary>
        public string UpdateOccMenuNew(int vOccMenuId, int vOccId, string vMenuName, int vUpdatedBy)
        {
            try
            {
                ClearErrors();
                bool flag = ocEM.UpdateOccMenuNew(vOccMenuId, vOccId, vMenuName, vUpdatedBy);
                if (!flag)
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                var detail = new Dictionary<string, string>();
                detail.Add("Success", "1");
                detail.Add("data", "");
                return giveJson(detail);
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "UpdateOccMenuNew :" + ex.Message;
                var detail = new Dictionary<string, string>();
                detail.Add("Success", "0");
                detail.Add("data", cErrorLog);
                return giveJson(detail);
            }
        }

        /// <summary>
        /// Wraps ocEM.UpdateOccDrinkNew with the same Success "1" / "0" JSON shape and no ocError
        /// logging.
        /// </summary>
        public string UpdateOccDrinkNew(int vOccDrinkId, int vOccId, string vDrinkName, int vUpdatedBy)
        {
            try
            {
                ClearErrors();
                bool flag = ocEM.UpdateOccDrinkNew(vOccDrinkId, vOccId, vDrinkName, vUpdatedBy);
                if (!flag)
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                var detail = new Dictionary<string, string>();
                detail.Add("Success", "1");
                detail.Add("data", "");
                return giveJson(detail);
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "UpdateOccDrinkNew :" + ex.Message;
                var detail = new Dictionary<string, string>();
                detail.Add("Success", "0");
                detail.Add("data", cErrorLog);
                return giveJson(detail);
            }
        }

        /// <summary>
        /// Wraps ocEM.DeleteOccMenuNew with the same Success "1" / "0" JSON shape and no ocError
        /// logging.
        /// </summary>
        public string DeleteOccMenuNew(int vOccMenuId, int vOccId, int vUpdatedBy)
        {
            try
            {
                ClearErrors();
                bool flag = ocEM.DeleteOccMenuNew(vOccMenuId, vOccId, vUpdatedBy);
                if (!flag)
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                var detail = new Dictionary<string, string>();
                detail.Add("Success", "1");
                detail.Add("data", "");
                return giveJson(detail);
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DeleteOccMenuNew :" + ex.Message;
                var detail = new Dictionary<string, string>();
                detail.Add("Success", "0");
                detail.Add("data", cErrorLog);
                return giveJson(detail);
            }
        }

    }
}
