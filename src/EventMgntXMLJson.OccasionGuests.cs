/*
 * Sorts the users of one event into four groups for a single occasion and returns them as one JSON
 * string. GetOccWiseUser loads the event's users and makes two passes over them. The first pass
 * reads each user's status rows for the occasion and files status 0, 1 and 2 under Waiting, Attend
 * and NotAttend. The second pass checks each user against the occasion's guest list and files
 * users with no match under NotInvited. Every entry in every group carries the same keys:
 * identity, companion count, parent, menus, drinks and table. Any null table or raised ocEM error
 * flag throws, and the catch returns an error text instead of JSON.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Common;
using Jayrock.Json;

namespace Event
{
    public partial class EventMgntXMLJson
    {
     #region Wedding
    //===============For Wedding

    public string GetOccWiseUser(int vOccId,int vEventId)
    {
            // Every failure in the body ends in the catch below, so the caller gets either the
            // whole JSON document or only the error text. A half-built result is never returned.
            try
            {
                ClearErrors();
                // This user table drives both passes, so its row order is the order of entries
                // inside each group. A null return means the data layer failed, and the message is
                // taken from ocEM.ErrorLog. The second argument is passed through as it stands.
                DataTable EventUser = ocEM.GetEventUserOrderBy(vEventId, 1);
                if (EventUser == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }
                // There is one list per group, and each becomes a JSON array in the result.
                // Attend, Waiting and NotAttend are filled in the first pass. NotInvited is filled
                // only in the second pass.
                List<Dictionary<string, object>> ListATD = new List<Dictionary<string, object>>();
                List<Dictionary<string, object>> ListWA = new List<Dictionary<string, object>>();
                List<Dictionary<string, object>> ListNTA = new List<Dictionary<string, object>>();
                List<Dictionary<string, object>> ListNTI = new List<Dictionary<string, object>>();
                // These entry dictionaries are reassigned for each qualifying user, so each list
                // holds distinct dictionaries. No entry is shared between users.
                Dictionary<string, object> drATD;
                Dictionary<string, object> drWA;
                Dictionary<string, object> drNTA;
                Dictionary<string, object> drNTI;
                // Each counter is incremented in the same block that adds to its list, so each
                // count always equals the length of its list.
                int AtdCount = 0;
                int NTACount = 0;
                int WACount = 0;
                int NTICount = 0;
                // In the first pass, the occasion status rows of each event user decide which of
                // the first three groups that user joins, if any.
                foreach (DataRow dr in EventUser.Rows)
                {
                    // Convert.ToInt32 throws on a DBNull UserId or GenderId, and that aborts the
                    // whole call through the catch. Convert.ToString turns a DBNull name or status
                    // into an empty string instead.
                    int userid = Convert.ToInt32(dr["UserId"]);
                    string firstname = Convert.ToString(dr["FirstName"]);
                    string lastname = Convert.ToString(dr["LastName"]);
                    string adultstatus = Convert.ToString(dr["AdultStatus"]);
                    int genderid = Convert.ToInt32(dr["GenderId"]);

                    // The occasion id is passed to this call as a string. An empty table means the
                    // user has no status row for this occasion, so the user joins none of the
                    // first three groups.
                    DataTable GuestStatus = ocEM.GetUserAllOneOcc(userid, vEventId, Convert.ToString(vOccId));
                    if (GuestStatus == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                    if (GuestStatus.Rows.Count > 0)
                    {
                        // Only the last row's status survives the loop. For example, rows with
                        // statuses 1 then 0 leave 0, and the user goes to Waiting. A final status
                        // other than 0, 1 or 2 matches none of the blocks below, so the user is
                        // left out of the first pass.
                        int gueststatus = 0;
                        foreach (DataRow dr1 in GuestStatus.Rows)
                        {
                            gueststatus = Convert.ToInt32(dr1["GuestStatus"]);
                        }

                        // This is the Waiting block. It makes five more data-layer calls for this
                        // user, and the Attend and NotAttend blocks repeat the same calls and
                        // keys.
                        if (gueststatus == 0)
                        {
                            WACount++;
                            drWA = new Dictionary<string, object>();
                            drWA.Add("UserId", Convert.ToString(userid));
                            drWA.Add("UserName", firstname + " " + lastname);
                            drWA.Add("AdultStatus", adultstatus);
                            drWA.Add("GenderId", Convert.ToString(genderid));

                            // A return of zero can mean either no companions or a failed query.
                            // The error flag is therefore checked only when the count is zero, and
                            // a nonzero count is used without checking it.
                            int Compcount = ocEM.GetParentCompCount(userid, vEventId);
                            if (Compcount == 0)
                            {
                                if (ocEM.ErrorFlag)
                                {
                                    throw new Exception(ocEM.ErrorLog);
                                }
                            }
                            drWA.Add("CompCount", Convert.ToString(Compcount));

                            // Only the last parent row is kept. An empty table leaves ParentId as
                            // "0" and ParentName as a single space, because the two empty names
                            // are joined by " ".
                            DataTable CompParent = ocEM.GetCompParentName(userid, vEventId);
                            if (CompParent == null)
                            {
                                throw new Exception(ocEM.ErrorLog);
                            }
                            int helpuserid = 0; string firstname1 = ""; string lastname1 = "";
                            foreach (DataRow dr3 in CompParent.Rows)
                            {
                                helpuserid = Convert.ToInt32(dr3["UserId"]);
                                firstname1 = Convert.ToString(dr3["FirstName"]);
                                lastname1 = Convert.ToString(dr3["LastName"]);
                            }
                            drWA.Add("ParentId", Convert.ToString(helpuserid));
                            drWA.Add("ParentName", firstname1 + " " + lastname1);

                            // Menu rows are copied column by column into string dictionaries. A
                            // guest with no menu rows gets an empty list, which serializes as an
                            // empty array rather than being omitted.
                            DataTable GuestMenu = ocEM.GetGuestOccMenuDrink(userid, vOccId);
                            if (GuestMenu == null)
                            {
                                throw new Exception(ocEM.ErrorLog);
                            }
                            List<Dictionary<string, string>> ListMenu = new List<Dictionary<string, string>>();
                            foreach (DataRow dr1 in GuestMenu.Rows)
                            {
                                Dictionary<string, string> drMenu = new Dictionary<string, string>();
                                drMenu.Add("GuestOccId", Convert.ToString(dr1["GuestOccId"]));
                                drMenu.Add("GuestId", Convert.ToString(dr1["GuestId"]));
                                drMenu.Add("OccId", Convert.ToString(dr1["OccId"]));
                                drMenu.Add("MenuId", Convert.ToString(dr1["MenuId"]));
                                drMenu.Add("MenuType", Convert.ToString(dr1["MenuType"]));
                                ListMenu.Add(drMenu);
                            }
                            drWA.Add("GuestMenu", ListMenu);

                            // Drinks use the same shape as menus, with DrinkId and DrinkType in
                            // place of the menu columns.
                            DataTable GuestDrink = ocEM.GetGuestOccDrink(userid, vOccId);
                            if (GuestDrink == null)
                            {
                                throw new Exception(ocEM.ErrorLog);
                            }
                            List<Dictionary<string, string>> ListDrink = new List<Dictionary<string, string>>();
                            foreach (DataRow dr1 in GuestDrink.Rows)
                            {
                                Dictionary<string, string> drDrink = new Dictionary<string, string>();
                                drDrink.Add("GuestOccId", Convert.ToString(dr1["GuestOccId"]));
                                drDrink.Add("GuestId", Convert.ToString(dr1["GuestId"]));
                                drDrink.Add("OccId", Convert.ToString(dr1["OccId"]));
                                drDrink.Add("DrinkId", Convert.ToString(dr1["DrinkId"]));
                                drDrink.Add("DrinkType", Convert.ToString(dr1["DrinkType"]));
                                ListDrink.Add(drDrink);
                            }
                            drWA.Add("GuestDrink", ListDrink);


                            // The table lookup is keyed by user, event and occasion, so the same
                            // user can sit at different tables on different occasions.
                            DataTable TableUser = ocEM.GetUserOccEventTable(userid, vEventId, vOccId);
                            if (TableUser == null)
                            {
                                throw new Exception(ocEM.ErrorLog);
                            }
                            // With no seating row, both keys are still added as empty strings, so
                            // clients always find TableId and TableName. Note that a missing table
                            // gives "", while a missing parent gives "0".
                            if (TableUser.Rows.Count == 0)
                            {
                                drWA.Add("TableId", "");
                                drWA.Add("TableName", "");
                            }
                            else
                            {
                                int tableid = 0; string tablename = "";
                                // If several seating rows come back, the last one wins.
                                foreach (DataRow dr2 in TableUser.Rows)
                                {
                                    tableid = Convert.ToInt32(dr2["TableId"]);
                                    tablename = Convert.ToString(dr2["TableName"]);
                                }
                                drWA.Add("TableId", Convert.ToString(tableid));
                                drWA.Add("TableName", tablename);
                            }//If Table User count>0
                            // The entry is appended only after all its keys are present. An
                            // exception thrown partway leaves it out, but the catch discards
                            // everything anyway.
                            ListWA.Add(drWA);
                        }//GuestStatus==0
                        // The Attend block mirrors the Waiting block key for key. A key added to
                        // or renamed in one block must change in all four, or clients will see
                        // entries of different shapes.
                        if (gueststatus == 1)
                        {
                            AtdCount++;
                            drATD = new Dictionary<string, object>();
                            drATD.Add("UserId", Convert.ToString(userid));
                            drATD.Add("UserName", firstname + " " + lastname);
                            drATD.Add("AdultStatus", adultstatus);
                            drATD.Add("GenderId", Convert.ToString(genderid));
                            // The same rule holds here: a zero count is checked against ErrorFlag,
                            // and a nonzero count is used as given.
                            int Compcount = ocEM.GetParentCompCount(userid, vEventId);
                            if (Compcount == 0)
                            {
                                if (ocEM.ErrorFlag)
                                {
                                    throw new Exception(ocEM.ErrorLog);
                                }
                            }
                            drATD.Add("CompCount", Convert.ToString(Compcount));

                            // An empty parent table gives ParentId "0" and ParentName " ", as in
                            // the Waiting block.
                            DataTable CompParent = ocEM.GetCompParentName(userid, vEventId);
                            if (CompParent == null)
                            {
                                throw new Exception(ocEM.ErrorLog);
                            }
                            int helpuserid = 0; string firstname1 = ""; string lastname1 = "";
                            foreach (DataRow dr3 in CompParent.Rows)
                            {
                                helpuserid = Convert.ToInt32(dr3["UserId"]);
                                firstname1 = Convert.ToString(dr3["FirstName"]);
                                lastname1 = Convert.ToString(dr3["LastName"]);
                            }
                            drATD.Add("ParentId", Convert.ToString(helpuserid));
                            drATD.Add("ParentName", firstname1 + " " + lastname1);

                            // Menus for the occasion are copied here; an empty table gives an
                            // empty list.
                            DataTable GuestMenu = ocEM.GetGuestOccMenuDrink(userid, vOccId);
                            if (GuestMenu == null)
                            {
                                throw new Exception(ocEM.ErrorLog);
                            }
                            List<Dictionary<string, string>> ListMenu = new List<Dictionary<string, string>>();
                            foreach (DataRow dr1 in GuestMenu.Rows)
                            {
                                Dictionary<string, string> drMenu = new Dictionary<string, string>();
                                drMenu.Add("GuestOccId", Convert.ToString(dr1["GuestOccId"]));
                                drMenu.Add("GuestId", Convert.ToString(dr1["GuestId"]));
                                drMenu.Add("OccId", Convert.ToString(dr1["OccId"]));
                                drMenu.Add("MenuId", Convert.ToString(dr1["MenuId"]));
                                drMenu.Add("MenuType", Convert.ToString(dr1["MenuType"]));
                                ListMenu.Add(drMenu);
                            }
                            drATD.Add("GuestMenu", ListMenu);

                            // Drinks for the occasion are copied here in the same way.
                            DataTable GuestDrink = ocEM.GetGuestOccDrink(userid, vOccId);
                            if (GuestDrink == null)
                            {
                                throw new Exception(ocEM.ErrorLog);
                            }
                            List<Dictionary<string, string>> ListDrink = new List<Dictionary<string, string>>();
                            foreach (DataRow dr1 in GuestDrink.Rows)
                            {
                                Dictionary<string, string> drDrink = new Dictionary<string, string>();
                                drDrink.Add("GuestOccId", Convert.ToString(dr1["GuestOccId"]));
                                drDrink.Add("GuestId", Convert.ToString(dr1["GuestId"]));
                                drDrink.Add("OccId", Convert.ToString(dr1["OccId"]));
                                drDrink.Add("DrinkId", Convert.ToString(dr1["DrinkId"]));
                                drDrink.Add("DrinkType", Convert.ToString(dr1["DrinkType"]));
                                ListDrink.Add(drDrink);
                            }
                            drATD.Add("GuestDrink", ListDrink);

                            // A missing seat yields empty strings, and if several rows come back
                            // the last one wins.
                            DataTable TableUser = ocEM.GetUserOccEventTable(userid, vEventId, vOccId);
                            if (TableUser == null)
                            {
                                throw new Exception(ocEM.ErrorLog);
                            }
                            if (TableUser.Rows.Count == 0)
                            {
                                drATD.Add("TableId", "");
                                drATD.Add("TableName", "");
                            }
                            else
                            {
                                int tableid = 0; string tablename = "";
                                foreach (DataRow dr2 in TableUser.Rows)
                                {
                                    tableid = Convert.ToInt32(dr2["TableId"]);
                                    tablename = Convert.ToString(dr2["TableName"]);
                                }
                                drATD.Add("TableId", Convert.ToString(tableid));
                                drATD.Add("TableName", tablename);

                            }
                            ListATD.Add(drATD);
                        }//GuestStatus==1
                        // The NotAttend block builds the same keys as the other two status blocks.
                        // Its only difference is the target list and counter.
                        if (gueststatus == 2)
                        {
                            NTACount++;
                            drNTA = new Dictionary<string, object>();
                            drNTA.Add("UserId", Convert.ToString(userid));
                            drNTA.Add("UserName", firstname + " " + lastname);
                            drNTA.Add("AdultStatus", adultstatus);
                            drNTA.Add("GenderId", Convert.ToString(genderid));
                            // As above, a zero count triggers the ErrorFlag check.
                            int Compcount = ocEM.GetParentCompCount(userid, vEventId);
                            if (Compcount == 0)
                            {
                                if (ocEM.ErrorFlag)
                                {
                                    throw new Exception(ocEM.ErrorLog);
                                }
                            }
                            drNTA.Add("CompCount", Convert.ToString(Compcount));

                            // An empty parent table again gives "0" and a single space.
                            DataTable CompParent = ocEM.GetCompParentName(userid, vEventId);
                            if (CompParent == null)
                            {
                                throw new Exception(ocEM.ErrorLog);
                            }
                            int helpuserid = 0; string firstname1 = ""; string lastname1 = "";
                            foreach (DataRow dr3 in CompParent.Rows)
                            {
                                helpuserid = Convert.ToInt32(dr3["UserId"]);
                                firstname1 = Convert.ToString(dr3["FirstName"]);
                                lastname1 = Convert.ToString(dr3["LastName"]);
                            }
                            drNTA.Add("ParentId", Convert.ToString(helpuserid));
                            drNTA.Add("ParentName", firstname1 + " " + lastname1);

                            // Menus are copied here, with an empty list when there are none.
                            DataTable GuestMenu = ocEM.GetGuestOccMenuDrink(userid, vOccId);
                            if (GuestMenu == null)
                            {
                                throw new Exception(ocEM.ErrorLog);
                            }
                            List<Dictionary<string, string>> ListMenu = new List<Dictionary<string, string>>();
                            foreach (DataRow dr1 in GuestMenu.Rows)
                            {
                                Dictionary<string, string> drMenu = new Dictionary<string, string>();
                                drMenu.Add("GuestOccId", Convert.ToString(dr1["GuestOccId"]));
                                drMenu.Add("GuestId", Convert.ToString(dr1["GuestId"]));
                                drMenu.Add("OccId", Convert.ToString(dr1["OccId"]));
                                drMenu.Add("MenuId", Convert.ToString(dr1["MenuId"]));
                                drMenu.Add("MenuType", Convert.ToString(dr1["MenuType"]));
                                ListMenu.Add(drMenu);
                            }
                            drNTA.Add("GuestMenu", ListMenu);

                            // Drinks are copied here in the same way.
                            DataTable GuestDrink = ocEM.GetGuestOccDrink(userid, vOccId);
                            if (GuestDrink == null)
                            {
                                throw new Exception(ocEM.ErrorLog);
                            }
                            List<Dictionary<string, string>> ListDrink = new List<Dictionary<string, string>>();
                            foreach (DataRow dr1 in GuestDrink.Rows)
                            {
                                Dictionary<string, string> drDrink = new Dictionary<string, string>();
                                drDrink.Add("GuestOccId", Convert.ToString(dr1["GuestOccId"]));
                                drDrink.Add("GuestId", Convert.ToString(dr1["GuestId"]));
                                drDrink.Add("OccId", Convert.ToString(dr1["OccId"]));
                                drDrink.Add("DrinkId", Convert.ToString(dr1["DrinkId"]));
                                drDrink.Add("DrinkType", Convert.ToString(dr1["DrinkType"]));
                                ListDrink.Add(drDrink);
                            }
                            drNTA.Add("GuestDrink", ListDrink);

                            // A missing seat gives empty strings, and the last row wins when there
                            // are several.
                            DataTable TableUser = ocEM.GetUserOccEventTable(userid, vEventId, vOccId);
                            if (TableUser == null)
                            {
                                throw new Exception(ocEM.ErrorLog);
                            }
                            if (TableUser.Rows.Count == 0)
                            {
                                drNTA.Add("TableId", "");
                                drNTA.Add("TableName", "");
                            }
                            else
                            {
                                int tableid = 0; string tablename = "";
                                foreach (DataRow dr2 in TableUser.Rows)
                                {
                                    tableid = Convert.ToInt32(dr2["TableId"]);
                                    tablename = Convert.ToString(dr2["TableName"]);
                                }
                                drNTA.Add("TableId", Convert.ToString(tableid));
                                drNTA.Add("TableName", tablename);

                            }
                            ListNTA.Add(drNTA);
                        }//GuestStatus==2
                    }//GuestStatus count
                }//Event User Loop

                // The occasion's guest list is loaded once and then filtered in memory for each
                // user, instead of being queried per user.
                DataTable GuesDetails = ocEM.GetEventAllGuest(vOccId, vEventId);
                if (GuesDetails == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                // The second pass runs over the same event users again, without regard to the
                // first pass. NotInvited depends only on this guest list and not on the status
                // rows used above.
                foreach (DataRow dr in EventUser.Rows)
                {
                    int userid = Convert.ToInt32(dr["UserId"]);
                    string firstname = Convert.ToString(dr["FirstName"]);
                    string lastname = Convert.ToString(dr["LastName"]);
                    string adultstatus = Convert.ToString(dr["AdultStatus"]);
                    int genderid = Convert.ToInt32(dr["GenderId"]);

                    // Because userid is an int, the filter text holds only digits inside quotes.
                    // For example, user 42 gives UserId='42'.
                    DataRow[] foundrows = GuesDetails.Select("UserId='" + userid + "'");

                    // No matching guest row means the user is not on this occasion's guest list,
                    // and only then is a NotInvited entry built.
                    if (foundrows.Length == 0)
                    {
                        // Menu, drink and seating lookups still run with this occasion's id for a
                        // user who is not invited, so these lists are usually expected to be empty
                        // or blank.
                        NTICount++;
                        drNTI = new Dictionary<string, object>();
                        drNTI.Add("UserId", Convert.ToString(userid));
                        drNTI.Add("UserName", firstname + " " + lastname);
                        drNTI.Add("AdultStatus", adultstatus);
                        drNTI.Add("GenderId", Convert.ToString(genderid));

                        // A zero count here is checked against ErrorFlag in the same way as in the
                        // first pass.
                        int Compcount = ocEM.GetParentCompCount(userid, vEventId);
                        if (Compcount == 0)
                        {
                            if (ocEM.ErrorFlag)
                            {
                                throw new Exception(ocEM.ErrorLog);
                            }
                        }
                        drNTI.Add("CompCount", Convert.ToString(Compcount));

                        // An empty parent table gives ParentId "0" and ParentName " ".
                        DataTable CompParent = ocEM.GetCompParentName(userid, vEventId);
                        if (CompParent == null)
                        {
                            throw new Exception(ocEM.ErrorLog);
                        }
                        int helpuserid = 0; string firstname1 = ""; string lastname1 = "";
                        foreach (DataRow dr3 in CompParent.Rows)
                        {
                            helpuserid = Convert.ToInt32(dr3["UserId"]);
                            firstname1 = Convert.ToString(dr3["FirstName"]);
                            lastname1 = Convert.ToString(dr3["LastName"]);
                        }
                        drNTI.Add("ParentId", Convert.ToString(helpuserid));
                        drNTI.Add("ParentName", firstname1 + " " + lastname1);

                        DataTable GuestMenu = ocEM.GetGuestOccMenuDrink(userid, vOccId);
                        if (GuestMenu == null)
                        {
                            throw new Exception(ocEM.ErrorLog);
                        }
                        List<Dictionary<string, string>> ListMenu = new List<Dictionary<string, string>>();
                        foreach (DataRow dr1 in GuestMenu.Rows)
                        {
                            Dictionary<string, string> drMenu = new Dictionary<string, string>();
                            drMenu.Add("GuestOccId", Convert.ToString(dr1["GuestOccId"]));
                            drMenu.Add("GuestId", Convert.ToString(dr1["GuestId"]));
                            drMenu.Add("OccId", Convert.ToString(dr1["OccId"]));
                            drMenu.Add("MenuId", Convert.ToString(dr1["MenuId"]));
                            drMenu.Add("MenuType", Convert.ToString(dr1["MenuType"]));
                            ListMenu.Add(drMenu);
                        }
                        drNTI.Add("GuestMenu", ListMenu);

                        DataTable GuestDrink = ocEM.GetGuestOccDrink(userid, vOccId);
                        if (GuestDrink == null)
                        {
                            throw new Exception(ocEM.ErrorLog);
                        }
                        List<Dictionary<string, string>> ListDrink = new List<Dictionary<string, string>>();
                        foreach (DataRow dr1 in GuestDrink.Rows)
                        {
                            Dictionary<string, string> drDrink = new Dictionary<string, string>();
                            drDrink.Add("GuestOccId", Convert.ToString(dr1["GuestOccId"]));
                            drDrink.Add("GuestId", Convert.ToString(dr1["GuestId"]));
                            drDrink.Add("OccId", Convert.ToString(dr1["OccId"]));
                            drDrink.Add("DrinkId", Convert.ToString(dr1["DrinkId"]));
                            drDrink.Add("DrinkType", Convert.ToString(dr1["DrinkType"]));
                            ListDrink.Add(drDrink);
                        }
                        drNTI.Add("GuestDrink", ListDrink);

                        // A missing seat gives empty strings for both table keys.
                        DataTable TableUser = ocEM.GetUserOccEventTable(userid, vEventId, vOccId);
                        if (TableUser == null)
                        {
                            throw new Exception(ocEM.ErrorLog);
                        }
                        if (TableUser.Rows.Count == 0)
                        {
                            drNTI.Add("TableId", "");
                            drNTI.Add("TableName", "");
                        }
                        else
                        {
                            int tableid = 0; string tablename = "";
                            foreach (DataRow dr2 in TableUser.Rows)
                            {
                                tableid = Convert.ToInt32(dr2["TableId"]);
                                tablename = Convert.ToString(dr2["TableName"]);
                            }
                            drNTI.Add("TableId", Convert.ToString(tableid));
                            drNTI.Add("TableName", tablename);
                        }

                        ListNTI.Add(drNTI);
                    }
                }
                // The result holds the four arrays followed by their counts, under these fixed key
                // names. Note that the count keys do not all follow the array names, for example
                // NotAttend with NotAttendingCount and NotInvited with NotInviteCount.
                Dictionary<string, object> drResult = new Dictionary<string, object>();
                drResult.Add("Attend", ListATD);
                drResult.Add("Waiting", ListWA);
                drResult.Add("NotAttend", ListNTA);
                drResult.Add("NotInvited", ListNTI);

                // Counts are stored as strings, matching the other string-typed numbers in the
                // entries, so clients must parse them.
                drResult.Add("AttendCount", Convert.ToString(AtdCount));
                drResult.Add("WaitingCount", Convert.ToString(WACount));
                drResult.Add("NotAttendingCount", Convert.ToString(NTACount));
                drResult.Add("NotInviteCount", Convert.ToString(NTICount));
                // The assembled dictionary, including the nested lists, is passed to giveJson, and
                // its output is the method's return value.
                return giveJson(drResult);
            }
            catch (Exception ex)
            {
                // On any failure the error state is set and the message text is returned in place
                // of JSON. That text starts with "GetOccWiseUser :", so callers have to check
                // cErrorFlag or that prefix before parsing the result.
                cErrorFlag = true;
                cErrorLog = "GetOccWiseUser :" + ex.Message;
                // The logged text adds the event id under the "Wedding" category but leaves out
                // the occasion id. The string returned to the caller has neither id.
                ocError.GetErrorMessage(cErrorLog + " EventId :" + vEventId, "Wedding");
                return cErrorLog;
            }
    }



     #endregion


    }
}
