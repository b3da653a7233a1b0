/*
 * Checks whether the menus and drinks listed for an event's occasions are still in use, and
 * returns the outcome as JSON. Both lists go through the same two-stage test. An item already
 * allocated for the event is reported with its name. An unallocated item is reported only when the
 * list names at least as many entries for its occasion as the occasion has items, and the occasion
 * has attendees. Each ocEM lookup that returns null is turned into an exception carrying
 * ocEM.ErrorLog, so one failed lookup ends the whole check with status 0.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Jayrock.Json;
using Jayrock.Json.Conversion;

namespace Event
{
    public partial class EventMgntXMLJson
    {
        /// <summary>
        /// vDelMenu and vDelDrink must be JSON arrays of objects with occid plus menuid or drinkid.
        /// The result has Success 1 when nothing conflicts, 2 when something does, and 0 with a
        /// data message on any exception, including input that fails to parse.
        /// </summary>
        public string CheckIsMenuAndDrinkAssigned(string vDelMenu, string vDelDrink, int vEventId)
        {
            try
            {
                ClearErrors();
                string str_mtypeError = " ";
                bool hasMenuError = false;
                List<Dictionary<string, string>> menuErrors = new List<Dictionary<string, string>>();

                Dictionary<string, string> errorEntry;

                // Each element is turned back into text and imported again as a JsonObject to read
                // its fields, which Convert.ToInt32 then turns into ids.
                JsonArray json_array = JsonConvert.Import<JsonArray>(vDelMenu);
                for (int k = 0; k < json_array.Length; k++)
                {
                    JsonObject res = JsonConvert.Import<JsonObject>(json_array[k].ToString());
                    int vOccId = Convert.ToInt32(res["occid"]);
                    int vMenuId = Convert.ToInt32(res["menuid"]);

                    // An allocated menu is a conflict on its own, whatever else the list holds,
                    // and its name is taken from the first returned row.
                    DataTable dtAllocated = ocEM.CheckOccMenuAllocate(vOccId, vMenuId, vEventId);
                    if (dtAllocated == null)
                    {
                        throw (new Exception(ocEM.ErrorLog));
                    }

                    if (dtAllocated.Rows.Count > 0)
                    {

                        string strmenuName = dtAllocated.Rows[0]["MenuName"].ToString();
                        errorEntry = new Dictionary<string, string>();
                        errorEntry.Add("MenuId", vMenuId.ToString());
                        errorEntry.Add("MenuName", strmenuName);
                        menuErrors.Add(errorEntry);
                        hasMenuError = true;
                    }
                    else
                    {
                        DataTable dt1 = ocEM.GetOccMenu(vOccId);
                        if (dt1 == null)
                        {
                            throw (new Exception(ocEM.ErrorLog));
                        }
                        // A menu that is not allocated still conflicts when the list removes every
                        // menu of the occasion and guests attend, since that leaves them no choice.
                        int iListed = 0;
                        // Counts every list entry with this occid, including the current one and
                        // any duplicates. For example, an occasion with 2 menus and entries for
                        // both gives iListed 2, so 2 <= 2 passes; a single entry gives 1 and that
                        // menu is not reported.
                        for (int m = 0; m < json_array.Length; m++)
                        {
                            if (Convert.ToInt32(JsonConvert.Import<JsonObject>(json_array[m].ToString())["occid"]) == vOccId)
                            {
                                iListed++;
                            }
                        }
                        // An occasion with no menus never reaches the attendee check.
                        if (dt1.Rows.Count > 0 && dt1.Rows.Count <= iListed)
                        {

                            DataTable dt2 = ocEM.GetOccAttendUser(vOccId, vEventId);
                            if (dt2 == null)
                            {
                                throw (new Exception(ocEM.ErrorLog));
                            }

                            if (dt2.Rows.Count > 0)
                            {

                                // The name reported here is the MenuType of the occasion's first
                                // menu, not a MenuName column.
                                string strmenutype = dt1.Rows[0]["MenuType"].ToString();

                                // Each listed menu of such an occasion gets its own entry, and all
                                // of them carry the same type name.
                                errorEntry = new Dictionary<string, string>();
                                errorEntry.Add("MenuId", vMenuId.ToString());
                                errorEntry.Add("MenuName", strmenutype);
                                menuErrors.Add(errorEntry);
                                hasMenuError = true;
                            }
                        }
                    }
                }
                // Drinks follow the same two steps as menus, using CheckOccDrinkAllocate,
                // GetOccDrink and GetOccAttendUserForDrink with the DrinkName and DrinkType
                // columns.
                bool hasDrinkError = false;
                List<Dictionary<string, string>> drinkErrors = new List<Dictionary<string, string>>();

                JsonArray json_array1 = JsonConvert.Import<JsonArray>(vDelDrink);
                for (int k = 0; k < json_array1.Length; k++)
                {
                    JsonObject res = JsonConvert.Import<JsonObject>(json_array1[k].ToString());
                    int vOccId = Convert.ToInt32(res["occid"]);
                    int vDrinkid = Convert.ToInt32(res["drinkid"]);

                    DataTable dtAllocated = ocEM.CheckOccDrinkAllocate(vOccId, vDrinkid, vEventId);
                    if (dtAllocated == null)
                    {
                        throw (new Exception(ocEM.ErrorLog));
                    }
                    if (dtAllocated.Rows.Count > 0)
                    {
                        string strDrinkName = dtAllocated.Rows[0]["DrinkName"].ToString();
                        
                        errorEntry = new Dictionary<string, string>();
                        errorEntry.Add("DrinkId", vDrinkid.ToString());                        
                        errorEntry.Add("DrinkName", strDrinkName);
                        drinkErrors.Add(errorEntry);
                        hasDrinkError = true;
                    }
                    else
                    {
                        DataTable dt1 = ocEM.GetOccDrink(vOccId);
                        if (dt1 == null)
                        {
                            throw (new Exception(ocEM.ErrorLog));
                        }
                        int iListed = 0;
                        for (int m = 0; m < json_array1.Length; m++)
                        {
                            if (Convert.ToInt32(JsonConvert.Import<JsonObject>(json_array1[m].ToString())["occid"]) == vOccId)
                            {
                                iListed++;
                            }
                        }
                        // This uses the same coverage rule as the menu loop: the occasion must
                        // have drinks, and the list must name at least that many entries for it.
                        if (dt1.Rows.Count > 0 && dt1.Rows.Count <= iListed)
                        {

                            DataTable dt2 = ocEM.GetOccAttendUserForDrink(vOccId, vEventId);
                            if (dt2 == null)
                            {
                                throw (new Exception(ocEM.ErrorLog));
                            }

                            if (dt2.Rows.Count > 0)
                            {

                                string strDrinktype = dt1.Rows[0]["DrinkType"].ToString();

                                errorEntry = new Dictionary<string, string>();
                                errorEntry.Add("DrinkId", vDrinkid.ToString());
                                errorEntry.Add("DrinkName", strDrinktype);
                                drinkErrors.Add(errorEntry);
                                hasDrinkError = true;
                            }
                        }
                    }
                }
                string objSuccess = " ";



                // Status 2 means at least one conflict in either list, and the two arrays show
                // which items conflict.
                if (hasMenuError || hasDrinkError)
                {
                    objSuccess = "2";
                }
                else
                {
                    objSuccess = "1";
                }

                // When there is no conflict, a placeholder whose values are single spaces is
                // added, so Menus and Drinks are never empty arrays in a non-error reply.
                if (hasMenuError == false)
                {
                    errorEntry = new Dictionary<string, string>();
                    errorEntry.Add("MenuId", " ");
                    errorEntry.Add("MenuName", " ");
                    menuErrors.Add(errorEntry);
                }
                if (hasDrinkError == false)
                {

                    errorEntry = new Dictionary<string, string>();
                    errorEntry.Add("DrinkId", " ");
                    errorEntry.Add("DrinkName", " ");
                    drinkErrors.Add(errorEntry);

                }

                var info = new Dictionary<string, Object>();

                info.Add("Success", objSuccess);
                info.Add("Menus", menuErrors);
                info.Add("Drinks", drinkErrors);

                return giveJson(info);

            }
            catch (Exception e)
            {
                // The error flag and log are set as well as returned. This reply is a flat string
                // map with the message under data, and it has no Menus or Drinks.
                cErrorFlag = true;
                cErrorLog = "CheckIsMenuAndDrinkAssigned :" + e.Message;

                Dictionary<string, string> info = new Dictionary<string, string>();
                info.Add("Success", "0");
                info.Add("data", cErrorLog);
                return giveJson(info);
            }
        }

    }

}
