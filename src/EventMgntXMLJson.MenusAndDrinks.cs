/*
 * Exposes menu and drink operations for occasions as string replies, each method passing its
 * arguments to ocEM and turning the outcome into a dictionary handed to giveJson. Write methods
 * reply with the keys Success and data: "1" when every ocEM call succeeded, "0" with the error
 * text in data, and "2" with a fixed message when a removal is refused because guest selections
 * exist. Read methods turn DataTable rows into lists of string dictionaries under Menus or Drinks,
 * but on failure return the bare error text rather than a JSON reply. Every method calls
 * ClearErrors first and, in its catch block, sets cErrorFlag and cErrorLog, which the class keeps
 * across calls. ocEM reports failure with a false result or a null DataTable, and each method then
 * throws ocEM.ErrorLog so that one catch block builds the reply.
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
        // To Delete Occasion Drink New List
        public string DeleteOccDrinkNew(Int32 vOccDrinkId, Int32 vOccId, Int32 vUpdatedBy)
        {
            // Passes the delete to ocEM and only reports its outcome; nothing is read back, so the
            // success reply carries an empty data value.
            try
            {
                ClearErrors();
                bool flg = ocEM.DeleteOccDrinkNew(vOccDrinkId,vOccId, vUpdatedBy);
                if (flg == false)
                {
                    // Turning a false result into an exception means the success dictionary below
                    // is built only when ocEM reported success, and the failure reply carries
                    // ocEM's own message.
                    throw new System.Exception(ocEM.ErrorLog);
                }
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("Success", "1");
                dic.Add("data", "");
                return giveJson(dic);
            }
            catch (System.Exception ex)
            {
                // The flag and log stay set on the instance after the reply is returned; data
                // holds the method name and the ocEM message, for example "DeleteOccDrinkNew :"
                // followed by the text ocEM logged.
                cErrorFlag = true;
                cErrorLog = "DeleteOccDrinkNew :" + ex.Message;
                Dictionary<string, string> dic1 = new Dictionary<string, string>();
                dic1.Add("Success", "0");
                dic1.Add("data", cErrorLog);
                return giveJson(dic1);
            }
        }
        // To Update Occasion Menu
        public string UpdateOccasionMenuAll(int vEventId, string vMenuName,int vUpdatedBy,string vOldMenuName)
        {
            // Same reply pattern as DeleteOccDrinkNew: vEventId, vMenuName, vUpdatedBy and
            // vOldMenuName go to ocEM unchanged and in that order, and any false result ends as
            // Success "0".
            try
            {
                ClearErrors();
                bool flg = ocEM.UpdateOccasionMenuAll(vEventId, vMenuName,vUpdatedBy,vOldMenuName);
                if (flg == false)
                {
                    throw new System.Exception(ocEM.ErrorLog);
                }
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("Success", "1");
                dic.Add("data", "");
                return giveJson(dic);
            }
            catch (System.Exception ex)
            {
                cErrorFlag = true;
                // The data text starts with "UpdateOccasionMenuAll :", so a caller can tell which
                // operation failed from the reply alone.
                cErrorLog = "UpdateOccasionMenuAll :" + ex.Message;
                Dictionary<string, string> dic1 = new Dictionary<string, string>();
                dic1.Add("Success", "0");
                dic1.Add("data", cErrorLog);
                return giveJson(dic1);
            }
        }
        // To Update Occasion Drink
        public string UpdateOccasionDrinkAll(int vEventId, string vDrinkName, int vUpdatedBy, string vOldDrinkName)
        {
            // Mirrors UpdateOccasionMenuAll for drinks; the new and old drink names are passed
            // through without any check here, so empty or equal names are left to ocEM.
            try
            {
                ClearErrors();
                bool flg = ocEM.UpdateOccasionDrinkAll(vEventId, vDrinkName, vUpdatedBy, vOldDrinkName);
                if (flg == false)
                {
                    throw new System.Exception(ocEM.ErrorLog);
                }
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("Success", "1");
                dic.Add("data", "");
                return giveJson(dic);
            }
            catch (System.Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "UpdateOccasionDrinkAll :" + ex.Message;
                Dictionary<string, string> dic1 = new Dictionary<string, string>();
                dic1.Add("Success", "0");
                dic1.Add("data", cErrorLog);
                return giveJson(dic1);
            }
        }

        // To Delete Occasion Menu
        public string DeleteOccMenuAll(int vEventId, string vMenuName, int vUpdatedBy)
        {
            // Works on a menu by name for a whole event rather than by occasion id; the outcome is
            // only the Success code, with no count of rows affected.
            try
            {
                ClearErrors();
                bool flg = ocEM.DeleteOccMenuAll(vEventId, vMenuName,vUpdatedBy);
                if (flg == false)
                {
                    throw new System.Exception(ocEM.ErrorLog);
                }
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("Success", "1");
                dic.Add("data", "");
                return giveJson(dic);
            }
            catch (System.Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DeleteOccMenuAll :" + ex.Message;
                Dictionary<string, string> dic1 = new Dictionary<string, string>();
                dic1.Add("Success", "0");
                dic1.Add("data", cErrorLog);
                return giveJson(dic1);
            }
        }
        // To Delete Occasion Drink
        public string DeleteOccDrinkAll(Int32 vEventId, string vDrinkName, Int32 vUpdatedBy)
        {
            // Drink counterpart of DeleteOccMenuAll with the same reply shapes and the same single
            // ocEM call.
            try
            {
                ClearErrors();
                bool flg = ocEM.DeleteOccDrinkAll(vEventId, vDrinkName,vUpdatedBy);
                if (flg == false)
                {
                    throw new System.Exception(ocEM.ErrorLog);
                }
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("Success", "1");
                dic.Add("data", "");
                return giveJson(dic);
            }
            catch (System.Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DeleteOccDrinkAll :" + ex.Message;
                Dictionary<string, string> dic1 = new Dictionary<string, string>();
                dic1.Add("Success", "0");
                dic1.Add("data", cErrorLog);
                return giveJson(dic1);
            }
        }

        // To Get Occ Menu Live
        public string GetOccMenuNew(int vEventId)
        {
            // Returns menu names for an event under the key Menus; unlike the write methods, a
            // failure returns the plain "GetOccMenuNew :" text instead of JSON, so the result is
            // only JSON on success.
            try
            {
                ClearErrors();
                DataTable dt = ocEM.GetOccMenuNew(vEventId);

                // A null table marks an ocEM failure; an empty table is not an error and yields an
                // empty Menus list.
                if (dt == null)
                {
                    throw new System.Exception(ocEM.ErrorLog);
                }

                List<Dictionary<string, string>> lst = new List<Dictionary<string, string>>();
                Dictionary<string, object> dicArr;
                foreach (DataRow row in dt.Rows)
                {
                    // Convert.ToString maps a DBNull cell to an empty string instead of throwing;
                    // the key keeps the column's spelling ManuName.
                    string vMenuName = Convert.ToString(row["ManuName"]);
                   
                    Dictionary<string, string> dic;
                    dic = new Dictionary<string, string>();
                    dic.Add("ManuName", vMenuName);
                    lst.Add(dic);
                }
                // Example: rows named A and B give a dictionary whose Menus entry holds the list
                // [{ManuName: A}, {ManuName: B}], and that dictionary is what giveJson receives.
                dicArr = new Dictionary<string, object>();
                dicArr.Add("Menus", lst);
                return giveJson(dicArr);
            }
            catch (System.Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetOccMenuNew :" + ex.Message;
                return cErrorLog;
            }
        }


        // To Get Occ Drink Live
        public string GetOccDrinkNew(int vEventId)
        {
            // Drink counterpart of GetOccMenuNew: names only, under the key Drinks, and the plain
            // error text on failure.
            try
            {
                ClearErrors();
                DataTable dt = ocEM.GetOccDrinkNew(vEventId);

                if (dt == null)
                {
                    throw new System.Exception(ocEM.ErrorLog);
                }

                List<Dictionary<string, string>> lst = new List<Dictionary<string, string>>();
                Dictionary<string, object> dicArr;
                foreach (DataRow row in dt.Rows)
                {
                    // A DBNull name becomes an empty string through Convert.ToString, so such a
                    // row still appears in the list.
                    string vDrinkName = Convert.ToString(row["DrinkName"]);

                    Dictionary<string, string> dic;
                    dic = new Dictionary<string, string>();
                    dic.Add("DrinkName", vDrinkName);
                    lst.Add(dic);
                }
                dicArr = new Dictionary<string, object>();
                dicArr.Add("Drinks", lst);
                return giveJson(dicArr);
            }
            catch (System.Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetOccDrinkNew :" + ex.Message;
                return cErrorLog;
            }
        }


        // To Get Occ Menu By Occ Id
        public string GetOccMenuDataByOccId(int vOccId)
        {
            // Returns the menus of one occasion with their ids, so a caller can later address a
            // single OccMenuId; failure again returns plain text, not JSON.
            try
            {
                ClearErrors();
                DataTable dt = ocEM.GetOccMenuDataByOccId(vOccId);

                if (dt == null)
                {
                    throw new System.Exception(ocEM.ErrorLog);
                }

                List<Dictionary<string, string>> lst = new List<Dictionary<string, string>>();
                Dictionary<string, object> dicArr;
                foreach (DataRow row in dt.Rows)
                {
                    // Convert.ToInt32 throws on a DBNull id, which ends in the catch block, so one
                    // row without an id fails the whole read rather than being skipped.
                    int vOccMenuId = Convert.ToInt32(row["OccMenuId"]);
                    int vOccIdd = Convert.ToInt32(row["OccId"]);
                    string vMenuName = Convert.ToString(row["ManuName"]);

                    Dictionary<string, string> dic;
                    dic = new Dictionary<string, string>();
                    // Ids are converted to int and back to string because the row dictionaries
                    // hold only strings; a value of 12 is sent as "12".
                    dic.Add("OccMenuId", Convert.ToString(vOccMenuId));
                    dic.Add("OccId", Convert.ToString(vOccIdd));
                    dic.Add("ManuName", vMenuName);
                    lst.Add(dic);
                }
                dicArr = new Dictionary<string, object>();
                dicArr.Add("Menus", lst);
                return giveJson(dicArr);
            }
            catch (System.Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetOccMenuDataByOccId :" + ex.Message;
                return cErrorLog;
            }
        }


        // To Get Occ Drink By Occ Id
        public string GetOccDrinkDataByOccId(int vOccId)
        {
            // Same row shape as GetOccMenuDataByOccId with OccDrinkId and DrinkName in place of
            // the menu columns.
            try
            {
                ClearErrors();
                DataTable dt = ocEM.GetOccDrinkDataByOccId(vOccId);

                if (dt == null)
                {
                    throw new System.Exception(ocEM.ErrorLog);
                }

                List<Dictionary<string, string>> lst = new List<Dictionary<string, string>>();
                Dictionary<string, object> dicArr;
                foreach (DataRow row in dt.Rows)
                {
                    // A DBNull in OccDrinkId or OccId throws here and turns the whole reply into
                    // the error text.
                    int vOccDrinkId = Convert.ToInt32(row["OccDrinkId"]);
                    int vOccIdd = Convert.ToInt32(row["OccId"]);
                    string vDrinkName = Convert.ToString(row["DrinkName"]);

                    Dictionary<string, string> dic;
                    dic = new Dictionary<string, string>();
                    dic.Add("OccDrinkId", Convert.ToString(vOccDrinkId));
                    dic.Add("OccId", Convert.ToString(vOccIdd));
                    dic.Add("DrinkName", vDrinkName);
                    lst.Add(dic);
                }
                dicArr = new Dictionary<string, object>();
                dicArr.Add("Drinks", lst);
                return giveJson(dicArr);
            }
            catch (System.Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetOccDrinkDataByOccId :" + ex.Message;
                return cErrorLog;
            }
        }

        // To Get Occ Menu Search
        public string GetOccMenuSearch(int vEventId, string vSearchString)
        {
            // vSearchString goes to ocEM unchanged, so matching rules live there; only names are
            // returned, without ids.
            try
            {
                ClearErrors();
                DataTable dt = ocEM.GetOccMenuSearch(vEventId, vSearchString);

                if (dt == null)
                {
                    throw new System.Exception(ocEM.ErrorLog);
                }

                List<Dictionary<string, string>> lst = new List<Dictionary<string, string>>();
                Dictionary<string, object> dicArr;
                foreach (DataRow row in dt.Rows)
                {
                    string vMenuName = Convert.ToString(row["ManuName"]);
                    
                    Dictionary<string, string> dic;
                    dic = new Dictionary<string, string>();
                    dic.Add("ManuName", vMenuName);
                    lst.Add(dic);
                }
                dicArr = new Dictionary<string, object>();
                dicArr.Add("Menus", lst);
                return giveJson(dicArr);
            }
            catch (System.Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetOccMenuSearch :" + ex.Message;
                return cErrorLog;
            }
        }

        // To Get Occ Drink Search
        public string GetOccDrinkSearch(int vEventId,string vSearchString)
        {
            // Drink search with the same reply shapes as GetOccMenuSearch.
            try
            {
                ClearErrors();
                DataTable dt = ocEM.GetOccDrinkSearch(vEventId, vSearchString);

                if (dt == null)
                {
                    throw new System.Exception(ocEM.ErrorLog);
                }

                List<Dictionary<string, string>> lst = new List<Dictionary<string, string>>();
                Dictionary<string, object> dicArr;
                foreach (DataRow row in dt.Rows)
                {
                    string vDrinkName = Convert.ToString(row["DrinkName"]);
                    
                    Dictionary<string, string> dic;
                    dic = new Dictionary<string, string>();
                    dic.Add("DrinkName", vDrinkName);
                    lst.Add(dic);
                }
                dicArr = new Dictionary<string, object>();
                dicArr.Add("Drinks", lst);
                return giveJson(dicArr);
            }
            catch (System.Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetOccDrinkSearch :" + ex.Message;
                return cErrorLog;
            }
        }


        // To Mange Occ Menu New
        public string StoreOccMenuNew(int vOccId,int vMenuId, int vDelFlag, int vEventId)
        {
            // Adds one menu to an occasion or removes it, depending on vDelFlag; removal is
            // refused with Success "2" when guest selections would be affected, and in that case
            // nothing is changed.
            try
            {
                ClearErrors();
                // Only 0 adds; every other value, not just 1, takes the removal path.
                if (vDelFlag == 0)
                {
                    bool flg = ocEM.StoreOccMenu(vOccId, vMenuId);
                    if (flg == false)
                    {
                        throw new System.Exception(ocEM.ErrorLog);
                    }
                }
                else 
                {
                    DataTable dt = ocEM.CheckOccMenuAllocate(vOccId, vMenuId, vEventId);
                    if (dt == null)
                    {
                        throw new System.Exception(ocEM.ErrorLog);
                    }
                    // Any row returned by CheckOccMenuAllocate refuses the removal before any
                    // change is made.
                    if (dt.Rows.Count > 0)
                    {
                        Dictionary<string, string> dic = new Dictionary<string, string>();
                        dic.Add("Success", "2");
                        dic.Add("data", "Menu is already selected by User");
                        return giveJson(dic);
                    }


                    DataTable dtu = ocEM.GetOccMenu(vOccId);
                    if (dtu == null)
                    {
                        throw new System.Exception(ocEM.ErrorLog);
                    }

                    // GetOccAttendUser is consulted only when GetOccMenu returns exactly one row;
                    // example: with one row there and three attend rows the reply is Success "2",
                    // while with two menu rows this check is skipped and the menu is invalidated.
                    if (dtu.Rows.Count == 1)
                    {
                        DataTable dtau = ocEM.GetOccAttendUser(vOccId, vEventId);
                        if (dtau == null)
                        {
                            throw new System.Exception(ocEM.ErrorLog);
                        }
                        if (dtau.Rows.Count > 0)
                        {
                            Dictionary<string, string> dic1 = new Dictionary<string, string>();
                            dic1.Add("Success", "2");
                            dic1.Add("data", "Menu is already selected by User");
                            return giveJson(dic1);
                        }
                    }

                    // The menu is only marked invalid here; guest selections are left as they are.
                    bool flg = ocEM.OccMenuStatusInValid(vOccId, vMenuId);
                    if (flg == false)
                    {
                        throw new System.Exception(ocEM.ErrorLog);
                    }
                }
                // Both paths meet here, so an add and an allowed removal give the same Success "1"
                // reply.
                Dictionary<string, string> dic2 = new Dictionary<string, string>();
                dic2.Add("Success", "1");
                dic2.Add("data", "");
                return giveJson(dic2);
            }
            catch (System.Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "StoreOccMenuNew :" + ex.Message;
                Dictionary<string, string> dic1 = new Dictionary<string, string>();
                dic1.Add("Success", "0");
                dic1.Add("data", cErrorLog);
                return giveJson(dic1);
            }
        }

        // To Manage Occ Drink New
        public string StoreOccDrinkNew(int vOccId, int vDrinkId, int vDelFlag, int vEventId)
        {
            // Drink counterpart of StoreOccMenuNew: vDelFlag 0 stores the drink, any other value
            // checks CheckOccDrinkAllocate and GetOccAttendUserForDrink before marking it invalid.
            try
            {
                ClearErrors();
                if (vDelFlag == 0)
                {
                    bool flg = ocEM.StoreOccDrink(vOccId, vDrinkId);
                    if (flg == false)
                    {
                        throw new System.Exception(ocEM.ErrorLog);
                    }
                }
                else 
                {
                    DataTable dt = ocEM.CheckOccDrinkAllocate(vOccId, vDrinkId, vEventId);
                    if (dt == null)
                    {
                        throw new System.Exception(ocEM.ErrorLog);
                    }
                    // A row here refuses the removal with Success "2", and the drink stays as it
                    // is.
                    if (dt.Rows.Count > 0)
                    {
                        Dictionary<string, string> dic = new Dictionary<string, string>();
                        dic.Add("Success", "2");
                        dic.Add("data", "Drink is already selected by User");
                        return giveJson(dic);
                    }

                    DataTable dtd = ocEM.GetOccDrink(vOccId);
                    if (dtd == null)
                    {
                        throw new System.Exception(ocEM.ErrorLog);
                    }

                    // As with menus, the attend check runs only when GetOccDrink returns exactly
                    // one row; two or more rows go straight to the invalidation below.
                    if (dtd.Rows.Count == 1)
                    {

                        DataTable dtad = ocEM.GetOccAttendUserForDrink(vOccId, vEventId);
                        if (dtad == null)
                        {
                            throw new System.Exception(ocEM.ErrorLog);
                        }
                        if (dtad.Rows.Count > 0)
                        {
                            Dictionary<string, string> dic1 = new Dictionary<string, string>();
                            dic1.Add("Success", "2");
                            dic1.Add("data", "Drink is already selected by User");
                            return giveJson(dic1);
                        }
                    }

                    // Reached only when neither check refused; guest drink selections are not
                    // touched, unlike DelOccDrinkYes.
                    bool flg = ocEM.OccDrinkStatusInValid(vOccId, vDrinkId);
                    if (flg == false)
                    {
                        throw new System.Exception(ocEM.ErrorLog);
                    }
                }
                Dictionary<string, string> dic2 = new Dictionary<string, string>();
                dic2.Add("Success", "1");
                dic2.Add("data", "");
                return giveJson(dic2);
            }
            catch (System.Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "StoreOccDrink :" + ex.Message;
                Dictionary<string, string> dic1 = new Dictionary<string, string>();
                dic1.Add("Success", "0");
                dic1.Add("data", cErrorLog);
                return giveJson(dic1);
            }
        }



        // To Delete Occ Menu
        public string DelOccMenuYes(int vOccId, int vMenuId, int vEventId)
        {
            // Removes a menu from an occasion even when guests chose it: guest selections are
            // invalidated first, then the occasion menu itself, with no Success "2" refusal.
            try
            {
                ClearErrors();

                DataTable dt = ocEM.CheckOccMenuAllocate(vOccId, vMenuId, vEventId);
                if (dt == null)
                {
                    throw new System.Exception(ocEM.ErrorLog);
                }

                // Each row must carry a UserId column; Convert.ToInt32 throws on DBNull, which
                // stops the loop and returns Success "0".
                foreach (DataRow row in dt.Rows)
                {
                    int vUserId = Convert.ToInt32(row["UserId"]);

                    DataTable dtu = ocEM.CheckUserMenuAllocate(vOccId, vUserId, vMenuId, vEventId);
                    if (dtu == null)
                    {
                        throw new System.Exception(ocEM.ErrorLog);
                    }
                    // Only users for whom CheckUserMenuAllocate returns no row get
                    // GuestMenuInvalid; example: users 4 and 9, with a row only for 9, invalidate
                    // the guest menu of user 4 alone.
                    if (dtu.Rows.Count == 0)
                    {
                        bool flag = ocEM.GuestMenuInvalid(vUserId, vOccId, vMenuId);
                        if (flag == false)
                        {
                            throw new System.Exception(ocEM.ErrorLog);
                        }
                    }
                }

                // Runs only after every guest is handled; a failure on any guest throws before
                // this, so the occasion menu stays valid, while guest rows already invalidated are
                // not restored by this method.
                bool flg = ocEM.OccMenuStatusInValid(vOccId, vMenuId);
                if (flg == false)
                {
                    throw new System.Exception(ocEM.ErrorLog);
                }

                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("Success", "1");
                dic.Add("data", "");
                return giveJson(dic);
            }
            catch (System.Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DelOccMenuYes :" + ex.Message;
                Dictionary<string, string> dic1 = new Dictionary<string, string>();
                dic1.Add("Success", "0");
                dic1.Add("data", cErrorLog);
                return giveJson(dic1);
            }
        }


        // To Delete Occ Drink
        public string DelOccDrinkYes(int vOccId, int vDrinkId, int vEventId)
        {
            // Drink counterpart of DelOccMenuYes with the same order: guest drinks first, then the
            // occasion drink.
            try
            {
                ClearErrors();

                DataTable dt = ocEM.CheckOccDrinkAllocate(vOccId, vDrinkId, vEventId);
                if (dt == null)
                {
                    throw new System.Exception(ocEM.ErrorLog);
                }

                foreach (DataRow row in dt.Rows)
                {
                    int vUserId = Convert.ToInt32(row["UserId"]);

                    DataTable dtu = ocEM.CheckUserDrinkAllocate(vOccId, vUserId, vDrinkId, vEventId);
                    if (dtu == null)
                    {
                        throw new System.Exception(ocEM.ErrorLog);
                    }
                    // A user with rows from CheckUserDrinkAllocate keeps the guest drink; users
                    // with none get GuestDrinkInvalid.
                    if (dtu.Rows.Count == 0)
                    {
                        bool flag = ocEM.GuestDrinkInvalid(vUserId, vOccId, vDrinkId);
                        if (flag == false)
                        {
                            throw new System.Exception(ocEM.ErrorLog);
                        }
                    }
                }

                // Invalidating the occasion drink last means a failure on a guest leaves the drink
                // itself still valid.
                bool flg = ocEM.OccDrinkStatusInValid(vOccId, vDrinkId);
                if (flg == false)
                {
                    throw new System.Exception(ocEM.ErrorLog);
                }

                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("Success", "1");
                dic.Add("data", "");
                return giveJson(dic);
            }
            catch (System.Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DelOccDrinkYes :" + ex.Message;
                Dictionary<string, string> dic1 = new Dictionary<string, string>();
                dic1.Add("Success", "0");
                dic1.Add("data", cErrorLog);
                return giveJson(dic1);
            }
        }


        // To Mange Occ Menu Drink Together New
        public string StoreOccMenuDrinkNew(int vOccId, string vMenuIds, string vDrinkIds, int vDelMenuFlag, int vDelDrinkFlag, int vEventId)
        {
            // Applies a batch of menu ids and then a batch of drink ids, both
            // underscore-separated, each batch either added or removed by its own flag; a refusal
            // in the menu batch returns before any drink is handled.
            try
            {
                ClearErrors();
                if (vDelMenuFlag == 0)
                {
                    // An empty vMenuIds skips adding menus; a null one fails at Split with a
                    // NullReferenceException and ends as Success "0".
                    if (vMenuIds != "")
                    {
                        // Example: "3_8_15" gives three StoreOccMenu calls in that order; "3_x"
                        // stores 3 and then throws FormatException, so menu 3 stays stored while
                        // the reply is Success "0".
                        string[] arrMenuIds = vMenuIds.Split('_');
                        if (arrMenuIds.Length > 0)
                        {
                            for (int i = 0; i <= (arrMenuIds.Length - 1); i++)
                            {
                                int MenuId = Convert.ToInt32(arrMenuIds[i]);
                                bool flg = ocEM.StoreOccMenu(vOccId, MenuId);
                                if (flg == false)
                                {
                                    throw new System.Exception(ocEM.ErrorLog);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // This branch has no empty-string guard: an empty vMenuIds splits into one
                    // empty element, which Convert.ToInt32 rejects, so the reply is Success "0"
                    // and the drink batch never runs.
                    string[] arrMenuIds = vMenuIds.Split('_');
                    if (arrMenuIds.Length > 0)
                    {
                        // procced is cleared only just before a return, so the loop below runs
                        // only after every id has passed both checks; a refusal for any id
                        // therefore invalidates none of the list.
                        bool procced = true;
                        for (int i = 0; i <= (arrMenuIds.Length - 1); i++)
                        {
                            int MenuId = Convert.ToInt32(arrMenuIds[i]);

                            DataTable dt = ocEM.CheckOccMenuAllocate(vOccId, MenuId, vEventId);
                            if (dt == null)
                            {
                                throw new System.Exception(ocEM.ErrorLog);
                            }
                            // Example: for "3_8", a row for menu 8 returns Success "2" even though
                            // menu 3 already passed, and neither menu changes.
                            if (dt.Rows.Count > 0)
                            {
                                procced = false;

                                Dictionary<string, string> dic = new Dictionary<string, string>();
                                dic.Add("Success", "2");
                                dic.Add("data", "Menu is already selected by User");
                                return giveJson(dic);
                            }

                            // The menu count of the occasion is read inside the loop but does not
                            // change during this pass, so it is compared with the whole list: no
                            // menu may be left once every listed id is removed.
                            DataTable dtu = ocEM.GetOccMenu(vOccId);
                            if (dtu == null)
                            {
                                throw new System.Exception(ocEM.ErrorLog);
                            }

                            // Example: with three listed ids, a GetOccMenu count of 1 to 3
                            // triggers the attend check, while 0 or 4 and more skips it.
                            if (dtu.Rows.Count > 0 && dtu.Rows.Count <= arrMenuIds.Length)
                            {
                                DataTable dtau = ocEM.GetOccAttendUser(vOccId, vEventId);
                                if (dtau == null)
                                {
                                    throw new System.Exception(ocEM.ErrorLog);
                                }

                                if (dtau.Rows.Count > 0)
                                {
                                    procced = false;
                                    Dictionary<string, string> dic1 = new Dictionary<string, string>();
                                    dic1.Add("Success", "2");
                                    dic1.Add("data", "Menu is already selected by User");
                                    return giveJson(dic1);
                                }
                            }

                        }
                        if (procced == true)
                        {
                            // Ids are parsed a second time here; they already converted once
                            // above, so this pass cannot fail on format.
                            for (int i = 0; i <= (arrMenuIds.Length - 1); i++)
                            {
                                int MenuId = Convert.ToInt32(arrMenuIds[i]);

                                bool flg = ocEM.OccMenuStatusInValid(vOccId, MenuId);
                                if (flg == false)
                                {
                                    throw new System.Exception(ocEM.ErrorLog);
                                }
                            }
                        }
                    }
                }


                // The drink batch starts only after the menu batch finished without returning, so
                // a menu refusal leaves drinks untouched even when vDelDrinkFlag is 0.
                if (vDelDrinkFlag == 0)
                {
                    if (vDrinkIds != "")
                    {
                        // Same underscore format as the menu ids; example: "2_5" stores drinks 2
                        // and 5 for vOccId.
                        string[] arrDrinkIds = vDrinkIds.Split('_');
                        if (arrDrinkIds.Length > 0)
                        {
                            for (int i = 0; i <= (arrDrinkIds.Length - 1); i++)
                            {
                                int DrinkId = Convert.ToInt32(arrDrinkIds[i]);
                                bool flg = ocEM.StoreOccDrink(vOccId, DrinkId);
                                if (flg == false)
                                {
                                    throw new System.Exception(ocEM.ErrorLog);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // As with menus, an empty vDrinkIds fails conversion here and gives Success
                    // "0", with the menu batch already applied and not undone.
                    string[] arrDrinkIds = vDrinkIds.Split('_');
                    if (arrDrinkIds.Length > 0)
                    {
                        // Same rule as the menu batch: every id is checked before any is
                        // invalidated.
                        bool procced = true;
                        for (int i = 0; i <= (arrDrinkIds.Length - 1); i++)
                        {
                            int DrinkId = Convert.ToInt32(arrDrinkIds[i]);

                            DataTable dt = ocEM.CheckOccDrinkAllocate(vOccId, DrinkId, vEventId);
                            if (dt == null)
                            {
                                throw new System.Exception(ocEM.ErrorLog);
                            }
                            if (dt.Rows.Count > 0)
                            {
                                procced = false;

                                Dictionary<string, string> dic = new Dictionary<string, string>();
                                dic.Add("Success", "2");
                                dic.Add("data", "Drink is already selected by User");
                                return giveJson(dic);
                            }

                            DataTable dtd = ocEM.GetOccDrink(vOccId);
                            if (dtd == null)
                            {
                                throw new System.Exception(ocEM.ErrorLog);
                            }

                            // Compares the drink count with the length of the whole list, so a
                            // list covering every remaining drink triggers the attend check.
                            if (dtd.Rows.Count > 0 && dtd.Rows.Count <= arrDrinkIds.Length)
                            {
                                DataTable dtad = ocEM.GetOccAttendUserForDrink(vOccId, vEventId);
                                if (dtad == null)
                                {
                                    throw new System.Exception(ocEM.ErrorLog);
                                }

                                if (dtad.Rows.Count > 0)
                                {
                                    procced = false;
                                    Dictionary<string, string> dic1 = new Dictionary<string, string>();
                                    dic1.Add("Success", "2");
                                    dic1.Add("data", "Drink is already selected by User");
                                    return giveJson(dic1);
                                }
                            }

                        }

                        // Only reached when every listed drink passed, so the list is invalidated
                        // as a whole or not at all, short of an ocEM failure midway.
                        if (procced == true)
                        {
                            for (int i = 0; i <= (arrDrinkIds.Length - 1); i++)
                            {
                                int DrinkId = Convert.ToInt32(arrDrinkIds[i]);

                                bool flg = ocEM.OccDrinkStatusInValid(vOccId, DrinkId);
                                if (flg == false)
                                {
                                    throw new System.Exception(ocEM.ErrorLog);
                                }
                            }
                        }
                    }
                }

                // Success "1" covers both batches; a caller cannot tell from the reply which
                // batches did any work.
                Dictionary<string, string> dic2 = new Dictionary<string, string>();
                dic2.Add("Success", "1");
                dic2.Add("data", "");
                return giveJson(dic2);
            }
            catch (System.Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "StoreOccMenuDrinkNew :" + ex.Message;
                Dictionary<string, string> dic1 = new Dictionary<string, string>();
                dic1.Add("Success", "0");
                dic1.Add("data", cErrorLog);
                return giveJson(dic1);
            }
        }


        // To Delete Occ Menu - Drink Together
        public string DelOccMenuDrinkYes(int vOccId, string vMenuIds, string vDrinkIds,int vEventId)
        {
            // Removes menus and then drinks by underscore-separated ids, each handled in full,
            // guests then the occasion entry, before the next id; there is no refusal check, and a
            // failure midway leaves earlier ids already invalidated.
            try
            {
                ClearErrors();
               
                // Both lists are needed: an empty vMenuIds gives one empty element, which
                // Convert.ToInt32 rejects, so no drink is processed.
                string[] arrMenuIds = vMenuIds.Split('_');
                if (arrMenuIds.Length > 0)
                {
                    for (int j = 0; j <= (arrMenuIds.Length - 1); j++)
                    {
                        int vMenuId = Convert.ToInt32(arrMenuIds[j]);

                        DataTable dt = ocEM.CheckOccMenuAllocate(vOccId, vMenuId, vEventId);
                        if (dt == null)
                        {
                            throw new System.Exception(ocEM.ErrorLog);
                        }
                        foreach (DataRow row in dt.Rows)
                        {
                            int vUserId = Convert.ToInt32(row["UserId"]);

                            DataTable dtu = ocEM.CheckUserMenuAllocate(vOccId, vUserId, vMenuId, vEventId);
                            if (dtu == null)
                            {
                                throw new System.Exception(ocEM.ErrorLog);
                            }
                            // Example: for menu 8 with users 4 and 9, where only 9 gets a row from
                            // CheckUserMenuAllocate, only user 4's selection is invalidated.
                            if (dtu.Rows.Count == 0)
                            {
                                bool flag = ocEM.GuestMenuInvalid(vUserId, vOccId, vMenuId);
                                if (flag == false)
                                {
                                    throw new System.Exception(ocEM.ErrorLog);
                                }
                            }
                        }

                        // Each menu is invalidated right after its guests, so a later id failing
                        // does not reach back to this one.
                        bool flg = ocEM.OccMenuStatusInValid(vOccId, vMenuId);
                        if (flg == false)
                        {
                            throw new System.Exception(ocEM.ErrorLog);
                        }
                    }
                }

                // Drinks start only after every menu id succeeded; any menu failure skips this
                // whole part.
                string[] arrDrinkIds = vDrinkIds.Split('_');
                if (arrDrinkIds.Length > 0)
                {
                    for (int j = 0; j <= (arrDrinkIds.Length - 1); j++)
                    {
                        int vDrinkId = Convert.ToInt32(arrDrinkIds[j]);

                        DataTable dt = ocEM.CheckOccDrinkAllocate(vOccId, vDrinkId, vEventId);
                        if (dt == null)
                        {
                            throw new System.Exception(ocEM.ErrorLog);
                        }
                        foreach (DataRow row in dt.Rows)
                        {
                            int vUserId = Convert.ToInt32(row["UserId"]);

                            DataTable dtu = ocEM.CheckUserDrinkAllocate(vOccId, vUserId, vDrinkId, vEventId);
                            if (dtu == null)
                            {
                                throw new System.Exception(ocEM.ErrorLog);
                            }
                            // Users with no row from CheckUserDrinkAllocate lose this drink; the
                            // others keep it.
                            if (dtu.Rows.Count == 0)
                            {
                                bool flag = ocEM.GuestDrinkInvalid(vUserId, vOccId, vDrinkId);
                                if (flag == false)
                                {
                                    throw new System.Exception(ocEM.ErrorLog);
                                }
                            }
                        }

                        bool flg = ocEM.OccDrinkStatusInValid(vOccId, vDrinkId);
                        if (flg == false)
                        {
                            throw new System.Exception(ocEM.ErrorLog);
                        }
                    }
                }                

                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("Success", "1");
                dic.Add("data", "");
                return giveJson(dic);
            }
            catch (System.Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DelOccMenuYes :" + ex.Message;
                Dictionary<string, string> dic1 = new Dictionary<string, string>();
                dic1.Add("Success", "0");
                dic1.Add("data", cErrorLog);
                return giveJson(dic1);
            }
        }


        // To Add and remeove Occ Menu And Drink Together New
        public string AddRemoveOccMenuAndDrink(string vAddMenu,string vAddDrink,string vDelMenu,string vDelDrink,int vEventId)
        {
            // Takes four JSON array texts and applies them in fixed order: add menus, invalidate
            // menus, add drinks, invalidate drinks; each element carries its own occid, so one
            // call can touch several occasions.
            try
            {
                ClearErrors();

                // Add Ocassion Menu
                JsonArray jarrAdd = (JsonArray)JsonConvert.Import(vAddMenu);
                // JsonConvert.Import parses the text; a JSON object or scalar fails the JsonArray
                // cast with InvalidCastException and ends as Success "0" before any change.
                if (jarrAdd.Length > 0)
                {
                    for (int i = 0; i < jarrAdd.Length; i++)
                    {
                        // Each element is written back to text and parsed again as a JsonObject;
                        // keys are lowercase, e.g. [{"occid":5,"menuid":12}] gives StoreOccMenu(5,
                        // 12).
                        JsonObject jSubObject = (JsonObject)JsonConvert.Import(jarrAdd[i].ToString());

                        Int32 vOccId = Convert.ToInt32(jSubObject["occid"]);
                        Int32 vMenuId = Convert.ToInt32(jSubObject["menuid"]);

                        bool flg = ocEM.StoreOccMenu(vOccId, vMenuId);
                        if (flg == false)
                        {
                            throw new System.Exception(ocEM.ErrorLog);
                        }
                    }
                }

                // Delete Ocassion Menu
                JsonArray jarrDel = (JsonArray)JsonConvert.Import(vDelMenu);
                // Removals here call OccMenuStatusInValid directly, without the allocation and
                // attend checks of StoreOccMenuNew, so a selected menu is invalidated rather than
                // refused.
                if (jarrDel.Length > 0)
                {
                    for (int i = 0; i < jarrDel.Length; i++)
                    {
                        JsonObject jSubObject = (JsonObject)JsonConvert.Import(jarrDel[i].ToString());

                        Int32 vOccId = Convert.ToInt32(jSubObject["occid"]);
                        Int32 vMenuId = Convert.ToInt32(jSubObject["menuid"]);

                        bool flg = ocEM.OccMenuStatusInValid(vOccId, vMenuId);
                        if (flg == false)
                        {
                            throw new System.Exception(ocEM.ErrorLog);
                        }
                    }
                }

                // Add Ocassion Drink
                JsonArray jarrAddD = (JsonArray)JsonConvert.Import(vAddDrink);
                // An empty array runs zero times, so these unguarded loops behave like the guarded
                // menu loops above.
                for (int i = 0; i < jarrAddD.Length; i++)
                {
                    JsonObject jSubObject = (JsonObject)JsonConvert.Import(jarrAddD[i].ToString());

                    Int32 vOccId = Convert.ToInt32(jSubObject["occid"]);
                    // Drink elements use the key drinkid, not menuid; an element that has only
                    // menuid gives no drinkid value to convert.
                    Int32 vDrinkId = Convert.ToInt32(jSubObject["drinkid"]);

                    bool flg = ocEM.StoreOccDrink(vOccId, vDrinkId);
                    if (flg == false)
                    {
                        throw new System.Exception(ocEM.ErrorLog);
                    }
                }

                // Delete Ocassion Drink
                JsonArray jarrDelD = (JsonArray)JsonConvert.Import(vDelDrink);
                for (int i = 0; i < jarrDelD.Length; i++)
                {
                    JsonObject jSubObject = (JsonObject)JsonConvert.Import(jarrDelD[i].ToString());

                    Int32 vOccId = Convert.ToInt32(jSubObject["occid"]);
                    Int32 vDrinkId = Convert.ToInt32(jSubObject["drinkid"]);

                    // Like the menu removals, this invalidates the drink without looking at guest
                    // selections.
                    bool flg = ocEM.OccDrinkStatusInValid(vOccId, vDrinkId);
                    if (flg == false)
                    {
                        throw new System.Exception(ocEM.ErrorLog);
                    }
                }


                // Reached only when all four lists were applied; a failure in a later list leaves
                // earlier additions and invalidations in place, since nothing here undoes them.
                Dictionary<string, string> dic1 = new Dictionary<string, string>();
                dic1.Add("Success", "1");
                dic1.Add("data", " ");
                return giveJson(dic1);
            }
            catch (System.Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "AddRemoveOccMenuAndDrink :" + ex.Message;
                Dictionary<string, string> dic2 = new Dictionary<string, string>();
                dic2.Add("Success", "0");
                dic2.Add("data", cErrorLog);
                return giveJson(dic2);
            }
        }



    }
}
