/*
 * Builds JSON strings that describe the occasions of an event, one for a given user and one as a
 * short list. EventwiseOccDetails reads the occasion list from ocEM and, for each occasion, makes
 * ten more ocEM queries: table status, attendance counts, menu, drink, dress codes, the user's own
 * picks, the user's table and guest status. It nests the results in dictionaries and passes them
 * to giveJson. GetEventOcc returns only occasion ids and names. Both methods call ClearErrors
 * first and turn any null DataTable from ocEM into an exception carrying ocEM.ErrorLog, which
 * their catch blocks record in cErrorFlag and cErrorLog and pass to ocError.
 */
using System;
using System.Collections.Generic;
using System.Data;
using ErrorHandler;
using Jayrock.Json;
using Common;

namespace Event
{
    public partial class EventMgntXMLJson
    {
        /// <summary>
        /// Returns an object with UserName, EventOcc (one entry per occasion row) and ReorderFlag.
        /// It makes 10N + 2 ocEM calls for N occasions, so 3 occasions cost 32 queries, all run one
        /// after another.
        /// </summary>
        public string EventwiseOccDetails(int vEventId, int vUserId)
        {
            try
            {
                ClearErrors();

                DataTable dtOccTBL;
                dtOccTBL = ocEM.GetOccReorderList(vEventId);

                // A null table is treated as a failure, while an empty table is not: with no rows,
                // EventOcc goes out as an empty list and ReorderFlag as 0.
                if (dtOccTBL == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                // Shared across all rows and never reset inside the loop, so a single occasion
                // dated 1900-01-01 sets it to 1 for the whole response. It is added as an int,
                // while every other scalar is sent as a string.
                int ReorderFlag = 0;

                List<Dictionary<string, object>> retObj = new List<Dictionary<string, object>>();
                Dictionary<string, object> row;

                foreach (DataRow dr in dtOccTBL.Rows)
                {
                    // Convert.ToInt32 and Convert.ToDateTime throw on DBNull, so one null id or
                    // date sends the whole call to the catch block. Convert.ToString turns DBNull
                    // into an empty string.
                    int OccId = Convert.ToInt32(dr["OccId"]);
                    int VenueId = Convert.ToInt32(dr["VenueId"]);
                    string VenueName = Convert.ToString(dr["VenueName"]);
                    string OccName = Convert.ToString(dr["OccName"]);
                    DateTime OccDate = Convert.ToDateTime(dr["OccDate"]);
                    DateTime OccTime = Convert.ToDateTime(dr["OccTime"]);
                    string Discription = Convert.ToString(dr["Discription"]);
                    string OccImage = Convert.ToString(dr["OccImage"]);

                    string ImageURL = "";

                    // Only a non-empty image name produces a URL; otherwise ImageURL stays empty.
                    // For OccId 7 and image "a.jpg" the result is GetURL() +
                    // "Eventimage//7//a.jpg".
                    if (OccImage != "")
                    {
                        string FileURL = ocComm.GetURL() + "Eventimage//" + OccId;
                        ImageURL = FileURL + "//" + OccImage;
                    }

                    //-- Check Reorder Flag --//
                    if (OccDate.ToString("yyyy-MM-dd") == "1900-01-01")
                    {
                        // The date is compared through its yyyy-MM-dd text, so any time part on
                        // OccDate does not affect the match.
                        ReorderFlag = 1;
                    }

                    //-- Table Status --//
                    DataTable dtOccTableStatus;
                     // Only the row count is used: any row gives TableStatus "1" and none gives
                     // "0".
                     dtOccTableStatus = ocEM.CheckEventTable(OccId, vEventId);

                    if (dtOccTableStatus == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }

                    row = new Dictionary<string, object>();
                    // The JSON keys differ from the column names here: OccId goes out as EventId
                    // and OccName as EventName. Dictionary.Add throws on a repeated key, so each
                    // key may be added only once per row.
                    row.Add("EventId", Convert.ToString(OccId));
                    row.Add("VenueId", Convert.ToString(VenueId));
                    row.Add("VenueName", VenueName);
                    row.Add("EventName", OccName);
                    row.Add("EventDate", OccDate.ToString("dd-MM-yyyy"));
                    // In a custom format string ':' is the current culture's time separator, so
                    // the text can vary with culture. The "-" in the date format is a literal
                    // character.
                    row.Add("EventTime", OccTime.ToString("HH:mm"));
                    row.Add("Discription", Discription);
                    row.Add("ImageURL", ImageURL);

                    if (dtOccTableStatus.Rows.Count > 0)
                    {
                        row.Add("TableStatus", "1");
                    }
                    else
                    {
                        row.Add("TableStatus", "0");
                    }

                    //-- Get Event Attend Count --//
                    DataTable dtOccCount;
                    dtOccCount = ocEM.GetEventDetailsById(OccId, vEventId);
                    if (dtOccCount == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }

                    // These stay 0 when the query returns no row. With several rows, each pass
                    // overwrites them, so only the last row's counts are sent.
                    int AttendCount = 0;
                    int NotAttendCount = 0;
                    int WaitingCount = 0;

                    foreach (DataRow dr1 in dtOccCount.Rows)
                    {
                        AttendCount = Convert.ToInt32(dr1["AttendCount"]);
                        NotAttendCount = Convert.ToInt32(dr1["NotAttendCount"]);
                        WaitingCount = Convert.ToInt32(dr1["WaitingCount"]);
                    }

                    row.Add("AttendCount", Convert.ToString(AttendCount));
                    row.Add("NotAttendCount", Convert.ToString(NotAttendCount));
                    row.Add("WaitingCount", Convert.ToString(WaitingCount));

                    //-- Menu JSON --//
                    DataTable dtMenuOcc = ocEM.GetOccMenu(OccId);

                    if (dtMenuOcc == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }

                    // Every row gets a new dictionary, and all values are converted to strings, so
                    // ids go out quoted in the JSON.
                    List<Dictionary<string, string>> listMenu = new List<Dictionary<string, string>>();
                    Dictionary<string, string> rowMenu;

                    foreach (DataRow dr1 in dtMenuOcc.Rows)
                    {
                        rowMenu = new Dictionary<string, string>();
                        rowMenu.Add("OccMenuId", Convert.ToString(dr1["OccMenuId"]));
                        rowMenu.Add("OccId", Convert.ToString(dr1["OccId"]));
                        rowMenu.Add("MenuId", Convert.ToString(dr1["MenuId"]));
                        rowMenu.Add("MenuType", Convert.ToString(dr1["MenuType"]));
                        listMenu.Add(rowMenu);
                    }

                    row.Add("Menu", listMenu);

                    //-- Drink JSON --//
                    DataTable dtDrinkOcc = ocEM.GetOccDrink(OccId);

                    if (dtDrinkOcc == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }

                    List<Dictionary<string, string>> listDrink = new List<Dictionary<string, string>>();
                    Dictionary<string, string> rowDrink;

                    foreach (DataRow dr1 in dtDrinkOcc.Rows)
                    {
                        rowDrink = new Dictionary<string, string>();
                        rowDrink.Add("OccDrinkId", Convert.ToString(dr1["OccDrinkId"]));
                        rowDrink.Add("OccId", Convert.ToString(dr1["OccId"]));
                        rowDrink.Add("DrinkId", Convert.ToString(dr1["DrinkId"]));
                        rowDrink.Add("DrinkType", Convert.ToString(dr1["DrinkType"]));
                        listDrink.Add(rowDrink);
                    }

                    row.Add("Drink", listDrink);

                    //-- Dress Code JSON --//
                    DataTable DTManDress = ocEM.GetOccDressCodeMan(OccId);

                    if (DTManDress == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                    // Both dress-code tables are fetched before either list is built, so a failed
                    // woman query aborts the call after the man query has already run.
                    DataTable DTWomanDress = ocEM.GetOccDressCodeWoman(OccId);

                    if (DTWomanDress == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }

                    List<Dictionary<string, string>> listMan = new List<Dictionary<string, string>>();
                    Dictionary<string, string> rowMan;

                    foreach (DataRow dr1 in DTManDress.Rows)
                    {
                        rowMan = new Dictionary<string, string>();
                        rowMan.Add("OccDressId", Convert.ToString(dr1["OccDressId"]));
                        rowMan.Add("OccId", Convert.ToString(dr1["OccId"]));
                        rowMan.Add("DressCodeId", Convert.ToString(dr1["DressCodeId"]));
                        rowMan.Add("DressCode", Convert.ToString(dr1["DressCode"]));
                        listMan.Add(rowMan);
                    }

                    List<Dictionary<string, string>> listWoman = new List<Dictionary<string, string>>();
                    Dictionary<string, string> rowWoman;
                    foreach (DataRow dr1 in DTWomanDress.Rows)
                    {
                        rowWoman = new Dictionary<string, string>();
                        rowWoman.Add("OccDressId", Convert.ToString(dr1["OccDressId"]));
                        rowWoman.Add("OccId", Convert.ToString(dr1["OccId"]));
                        rowWoman.Add("DressCodeId", Convert.ToString(dr1["DressCodeId"]));
                        rowWoman.Add("DressCode", Convert.ToString(dr1["DressCode"]));
                        listWoman.Add(rowWoman);
                    }

                    row.Add("Man", listMan);
                    row.Add("Woman", listWoman);


                    //-- My Menu JSON --//
                    DataTable dtMyMenuOcc = ocEM.GetGuestOccMenuDrink(vUserId, OccId);

                    if (dtMyMenuOcc == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }

                    // Holds the selections tied to vUserId for this occasion. Each entry has the
                    // shape of a Menu entry plus GuestOccId and GuestId.
                    List<Dictionary<string, string>> listMyMenu = new List<Dictionary<string, string>>();
                    Dictionary<string, string> rowMyMenu;

                    foreach (DataRow dr1 in dtMyMenuOcc.Rows)
                    {
                        rowMyMenu = new Dictionary<string, string>();
                        rowMyMenu.Add("GuestOccId", Convert.ToString(dr1["GuestOccId"]));
                        rowMyMenu.Add("GuestId", Convert.ToString(dr1["GuestId"]));
                        rowMyMenu.Add("OccId", Convert.ToString(dr1["OccId"]));
                        rowMyMenu.Add("MenuId", Convert.ToString(dr1["MenuId"]));
                        rowMyMenu.Add("MenuType", Convert.ToString(dr1["MenuType"]));
                        listMyMenu.Add(rowMyMenu);
                    }

                    row.Add("MyMenu", listMyMenu);

                    //-- My Drink JSON --//
                    DataTable dtMyDrinkOcc = ocEM.GetGuestOccDrink(vUserId, OccId);

                    if (dtMyDrinkOcc == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }

                    // Same pattern for the user's drink picks. It is built independently of
                    // MyMenu, so the two lists can differ in length.
                    List<Dictionary<string, string>> listMyDrink = new List<Dictionary<string, string>>();
                    Dictionary<string, string> rowMyDrink;

                    foreach (DataRow dr1 in dtMyDrinkOcc.Rows)
                    {
                        rowMyDrink = new Dictionary<string, string>();
                        rowMyDrink.Add("GuestOccId", Convert.ToString(dr1["GuestOccId"]));
                        rowMyDrink.Add("GuestId", Convert.ToString(dr1["GuestId"]));
                        rowMyDrink.Add("OccId", Convert.ToString(dr1["OccId"]));
                        rowMyDrink.Add("DrinkId", Convert.ToString(dr1["DrinkId"]));
                        rowMyDrink.Add("DrinkType", Convert.ToString(dr1["DrinkType"]));
                        listMyDrink.Add(rowMyDrink);
                    }

                    row.Add("MyDrink", listMyDrink);

                    //-- User Occ Event Table --//
                    DataTable dtMyOccTable;
                     dtMyOccTable = ocEM.GetUserOccEventTable(vUserId, vEventId, OccId);
                    if (dtMyOccTable == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }

                    //-- user table
                    if (dtMyOccTable.Rows.Count == 0)
                    {
                        // With no assigned table, both fields go out as empty strings. OccTableId
                        // below sends "0" instead when it finds no row.
                        row.Add("TableId", "");   
                        row.Add("TableName", "");
                    }
                    else
                    {
                        // When several rows come back, the loop keeps only the last row's id and
                        // name.
                        int TableId=0;
                        string TableName=string.Empty;

                        foreach(DataRow dr1 in dtMyOccTable.Rows)
                        {
                            TableId=Convert.ToInt32(dr1["TableId"]);
                            TableName=Convert.ToString(dr1["TableName"]);
                        }

                        row.Add("TableId", Convert.ToString(TableId));
                        row.Add("TableName", TableName);
                    }

                    //-- final table_id and table satus
                     DataTable dtTableStatus;
                     dtTableStatus = ocEM.GetGuestOccStatusTable(OccId, vUserId);

                    if (dtTableStatus == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                    // Both default to 0 and are sent as "0" when no status row exists. This query
                    // is keyed by occasion and user only, unlike the table lookup above, which
                    // also takes the event id.
                    int OccTableId=0;
                    int GuestStatus=0;

                    foreach(DataRow dr1 in dtTableStatus.Rows)
                    {
                        OccTableId=Convert.ToInt32(dr1["OccTableId"]);
                        GuestStatus=Convert.ToInt32(dr1["GuestStatus"]);
                    }

                    row.Add("OccTableId", Convert.ToString(OccTableId));
                    row.Add("GuestStatus", Convert.ToString(GuestStatus));
                    
                    retObj.Add(row);
                }


                //-- Get User Name --//

                DataTable dtUser = ocEM.GetEventUserName(vUserId, vEventId);
                // The user lookup runs after all occasions are built, so a failure here discards
                // the whole assembled list and the method returns an empty string.
                if (dtUser == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }
                string UserName = string.Empty;
                string LastName = string.Empty;

                foreach (DataRow dr in dtUser.Rows)
                {
                    UserName = Convert.ToString(dr["FirstName"]);
                    LastName = Convert.ToString(dr["LastName"]);

                }
               
                Dictionary<string, object> OccRow = new Dictionary<string, object>();
                // With no user row both parts stay empty, and the name becomes a single space, "
                // ".
                OccRow.Add("UserName", UserName + " " + LastName);
                OccRow.Add("EventOcc", retObj);
                OccRow.Add("ReorderFlag", ReorderFlag);

                // All nested dictionaries and lists are serialized in one step; the method returns
                // nothing else.
                return giveJson(OccRow);
            }

            catch (Exception Ex)
            {
                // On any failure the method sets the flag, logs the message with the event id
                // appended and returns an empty string. A caller can detect failure by the empty
                // result or by cErrorFlag.
                cErrorFlag = true;
                cErrorLog = "EventwiseOccDetails :" + Ex.Message;
                ocError.GetErrorMessage(cErrorLog + " EventId :" + vEventId, "Wedding");
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns {"Occs": [...]} with one OccId/OccName pair per row of ocEM.GetEventOcc. An
        /// empty table yields an empty Occs list rather than an error.
        /// </summary>
        public string GetEventOcc(int vEventId)
        {
            try
            {
                ClearErrors();

                DataTable dtOccTBL;
                dtOccTBL = ocEM.GetEventOcc(vEventId);

                if (dtOccTBL == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }
               
                List<Dictionary<string, string>> retObj = new List<Dictionary<string, string>>();
                Dictionary<string, string> Occrow;

                foreach (DataRow dr in dtOccTBL.Rows)
                {
                    Occrow = new Dictionary<string, string>();
                    // These keys keep the column names OccId and OccName, unlike
                    // EventwiseOccDetails, which sends them as EventId and EventName.
                    Occrow.Add("OccId", Convert.ToString(dr["OccId"]));
                    Occrow.Add("OccName", Convert.ToString(dr["OccName"]));
                    retObj.Add(Occrow);
                }


                Dictionary<string, object> OccRow = new Dictionary<string, object>();
                OccRow.Add("Occs", retObj);

                return giveJson(OccRow);
            }

            catch (Exception Ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetEventOcc :" + Ex.Message;
                ocError.GetErrorMessage(cErrorLog + " EventId :" + vEventId, "Wedding");
                // Unlike EventwiseOccDetails, this returns the error text, which starts with
                // "GetEventOcc :", instead of an empty string. A non-empty result is therefore not
                // proof of success, and cErrorFlag is the reliable check.
                return cErrorLog;
            }
        }
    }
}
