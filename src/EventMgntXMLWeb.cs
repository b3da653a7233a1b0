/*
 * Turns database rows from the event, guest, venue, task, photo, budget and access helpers into
 * XML files and small JSON results for the web front end. Each XML method clears the shared error
 * state, queries the helpers, builds an XmlDocument under a single root and saves it to the path
 * the caller passes, returning true on success. The store and update methods work differently:
 * they resolve or create a venue, write an occasion, copy an uploaded image out of a per-session
 * temp folder, seed tables and chairs, reschedule tasks or push notifications, and report through
 * a two-key JSON object. Every helper reports failure by returning null, false, zero or an empty
 * string and setting its own ErrorFlag and ErrorLog. The methods turn those results into
 * exceptions, and a single catch per method records the failure in cErrorFlag and cErrorLog for
 * the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Xml;
using Common;
using Jayrock.Json;

namespace Event
{
    /// <summary>
    /// One instance owns one helper object per data area and one error state shared by all its
    /// methods. A caller runs one method, then reads ErrorFlag and ErrorLog when it gets false
    /// back, or a JSON object whose Success is "0". Every method starts by clearing that state, so
    /// it always describes the most recent call only.
    /// </summary>
    public class EventMgntXMLWeb
    {

        /// <summary>
        /// Set to true only inside catch blocks. ClearErrors resets it at the start of every public
        /// method, including the store and update methods that AddUpdateEventMasterWeb calls, so a
        /// value left over from an earlier call never survives into the next one.
        /// </summary>
        private bool cErrorFlag;
        /// <summary>
        /// Holds a method-name prefix followed by the caught exception's message, for example the
        /// text "GetTop5PenddingTaskNew :" followed by whatever ErrorLog text the failing helper
        /// had set. The store and update methods also copy this text into the data field of their
        /// JSON reply.
        /// </summary>
        private string cErrorLog;

        /// <summary>
        /// Starts as null and is replaced in the constructor before any method can run. Its only
        /// use in this class is supplying the country list for GetEventTypeMasterXML.
        /// </summary>
        AccountUsers.UserAccount ocAcc = null;
        /// <summary>
        /// Receives log text through GetErrorMessage, both on failure and, in GetEventTypeMasterXML
        /// and AllHomeScreenDetails, while building: row counts and the raw occasion dates are
        /// passed to it as the method goes.
        /// </summary>
        ErrorHandler.ErrorHandlerClass objErr = new ErrorHandler.ErrorHandlerClass();
        /// <summary>
        /// Supplies the base URL that image links are built from, and the folder paths for the
        /// Eventimage and Temp upload areas that the store and update methods copy images between.
        /// </summary>
        Common.clsComman ocComm = new Common.clsComman();
        /// <summary>
        /// The main data source for this class: occasions, menus, drinks, dress codes, table
        /// set-ups, chairs, tasks, guest status and user names are read through it, and all
        /// occasion, table and task writes go through it too.
        /// </summary>
        EventMgnt ocEM;
        /// <summary>
        /// Used for the event's current status row, the bride and groom rows on the home screen,
        /// and the event type name in GetEventSubTypeOccXML.
        /// </summary>
        EventWeb ocEMWeb;
        /// <summary>
        /// Looks up, creates and updates venue rows when an occasion is stored or updated with a
        /// venue name and address instead of an existing venue id.
        /// </summary>
        Venue ocVenue;
        /// <summary>
        /// Builds the JSON payload for a push notification and sends it to a device token; only
        /// UpdateEventMaster uses it.
        /// </summary>
        Guest.GuestXMLJson ocGuest;
        /// <summary>
        /// Used only for the budget flag on the home screen, where the presence of any budget row
        /// is what matters.
        /// </summary>
        Budgets.BudgetMgnt ocBudget;
        /// <summary>
        /// Used only by GetTop5PenddingTaskNew, which formats the rows it returns without choosing
        /// or limiting them itself.
        /// </summary>
        TaskMaster.TaskMgnt ocTask;
        /// <summary>
        /// Decides which modules a role may see, and whether a user belongs to a group or holds a
        /// task in an event; the home screen uses both when it builds the module list.
        /// </summary>
        ACLs.ACLDbHelper ocADH;
        /// <summary>
        /// Feeds the album list on the home screen and, per album, its like count, comment rows and
        /// photo count.
        /// </summary>
        PhotoAlbum.PhotoAlbumCL ocPhoto;
        /// <summary>
        /// Supplies user roles, user details, group access, guest and companion counts, and the
        /// seating statistics used by OccAllDetailsXML.
        /// </summary>
        Guest.Guest ocGuestNew;
        /// <summary>
        /// Returns only the occasions a guest has been invited to; both methods that branch on role
        /// 4 use it in place of the full occasion list.
        /// </summary>
        Guest.GuestWeb ocWGuest;


        /// <summary>
        /// Resets both error fields. Every public method calls it first, so a failure from an
        /// earlier call on the same instance is never reported again as if it belonged to the
        /// current one.
        /// </summary>
        public void ClearErrors()
        {
            cErrorFlag = false;
            cErrorLog = string.Empty;
        }

        /// <summary>
        /// Writable as well as readable, so a caller can reset or set the flag itself. The methods
        /// in this class never go through the property; they write cErrorFlag directly.
        /// </summary>
        public bool ErrorFlag
        {
            set { cErrorFlag = value; }
            get { return cErrorFlag; }
        }
        public string ErrorLog
        {
            set { cErrorLog = value; }
            get { return cErrorLog; }
        }

        /// <summary>
        /// Creates every helper up front, so each method can call any of them without a null check.
        /// objErr and ocComm are already created by their field initializers and are not touched
        /// here.
        /// </summary>
        public EventMgntXMLWeb()
        {
            ocEM = new EventMgnt();
            ocEMWeb = new EventWeb();
            ocVenue = new Venue();
            ocGuest = new Guest.GuestXMLJson();
            ocGuestNew = new Guest.Guest();
            ocWGuest = new Guest.GuestWeb();
            ocTask = new TaskMaster.TaskMgnt();
            ocPhoto = new PhotoAlbum.PhotoAlbumCL();
            ocBudget = new Budgets.BudgetMgnt();
            ocAcc = new AccountUsers.UserAccount();
            ocADH = new ACLs.ACLDbHelper();
        }

        /// <summary>
        /// Writes one file with three sections under Data: every event type with its sub-types,
        /// every country, and the details of the single user given by userid. The three container
        /// elements are appended to the root before any of them is filled, so their order in the
        /// file stays fixed as Events, Countries, UserDetails. Returns true after the save, or
        /// false with the error fields set.
        /// </summary>
        public bool GetEventTypeMasterXML(int userid, string vFilePath)
        {
            try
            {

                ClearErrors();

                // Event types are read once, but each type then needs its own sub-type query
                // inside the loop below, so a list of eight event types costs eight further calls
                // to ocEM.
                DataTable dtEvents = ocEM.GetEventTypeMaster();
                if (dtEvents == null)
                {
                    if (ocEM.ErrorFlag) throw new Exception(ocEM.ErrorLog);
                }

                objErr.GetErrorMessage(cErrorLog, dtEvents.Rows.Count.ToString());

                DataTable dtCountries = ocAcc.GetCountryList();
                if (dtCountries == null)
                {
                    if (ocAcc.ErrorFlag) throw new Exception(ocAcc.ErrorLog);
                }

                objErr.GetErrorMessage(cErrorLog, dtCountries.Rows.Count.ToString());

                // The UTF-8 declaration goes first. An XmlDocument accepts only one root element,
                // which is why every section here hangs under the single Data element instead of
                // being appended to the document.
                XmlDocument doc = new XmlDocument();
                XmlDeclaration decl = doc.CreateXmlDeclaration("1.0", "utf-8", null);
                doc.AppendChild(decl);

                XmlElement root = doc.CreateElement("Data");
                doc.AppendChild(root);

                XmlElement nodeEvent = doc.CreateElement("Events");
                root.AppendChild(nodeEvent);

                XmlElement nodeCountry = doc.CreateElement("Countries");
                root.AppendChild(nodeCountry);

                XmlElement nodeUser = doc.CreateElement("UserDetails");
                root.AppendChild(nodeUser);


                foreach (DataRow drtype in dtEvents.Rows)
                {
                    XmlElement noteEvent = doc.CreateElement("Event");
                    nodeEvent.AppendChild(noteEvent);

                    // The id is read once as an int, to drive the sub-type query, and copied again
                    // as text into the EventTypeId element.
                    int subeventid = Convert.ToInt32(drtype["EventTypeId"]);

                    XmlElement EventTypeId = doc.CreateElement("EventTypeId");
                    EventTypeId.InnerText = Convert.ToString(drtype["EventTypeId"]);
                    noteEvent.AppendChild(EventTypeId);

                    XmlElement EventTypeName = doc.CreateElement("EventTypeName");
                    EventTypeName.InnerText = Convert.ToString(drtype["EventTypeName"]);
                    noteEvent.AppendChild(EventTypeName);

                    XmlElement nodesubevent = doc.CreateElement("SubEvents");
                    noteEvent.AppendChild(nodesubevent);

                    // Unlike the two queries above, a null sub-type table always throws here,
                    // carrying whatever ocEM.ErrorLog holds at that moment, and the whole file is
                    // abandoned.
                    DataTable dtSubEvents = ocEM.GetEventSubTypeMaster(subeventid);
                    if (dtSubEvents == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                    foreach (DataRow dr in dtSubEvents.Rows)
                    {
                        XmlElement nodesubeventdetails = doc.CreateElement("SubEvent");
                        nodesubevent.AppendChild(nodesubeventdetails);

                        XmlElement EventSubTypeId = doc.CreateElement("EventSubTypeId");
                        EventSubTypeId.InnerText = Convert.ToString(dr["EventSubTypeId"]);
                        nodesubeventdetails.AppendChild(EventSubTypeId);

                        XmlElement EventSubTypeName = doc.CreateElement("EventSubTypeName");
                        EventSubTypeName.InnerText = Convert.ToString(dr["EventSubTypeName"]);
                        nodesubeventdetails.AppendChild(EventSubTypeName);

                    }


                }

                // Each country becomes a Country element with its id, name and code copied as
                // text. Convert.ToString turns a DBNull column into an empty string, so a country
                // with no code still gets an empty CountryCode element rather than a failure.
                foreach (DataRow drcountry in dtCountries.Rows)
                {

                    XmlElement nodecountrydetails = doc.CreateElement("Country");
                    nodeCountry.AppendChild(nodecountrydetails);

                    XmlElement CountryId = doc.CreateElement("CountryId");
                    CountryId.InnerText = Convert.ToString(drcountry["CountryId"]);
                    nodecountrydetails.AppendChild(CountryId);

                    XmlElement CountryName = doc.CreateElement("CountryName");
                    CountryName.InnerText = Convert.ToString(drcountry["CountryName"]);
                    nodecountrydetails.AppendChild(CountryName);

                    XmlElement CountryCode = doc.CreateElement("CountryCode");
                    CountryCode.InnerText = Convert.ToString(drcountry["CountryCode"]);
                    nodecountrydetails.AppendChild(CountryCode);
                }

                // Only the user passed as userid is looked up. If no row matches, UserDetails is
                // written as an empty element and the method still returns true.
                DataTable dtUser = ocGuestNew.GetUserDetailsById(userid);
                if (dtUser == null)
                {
                    if (ocGuestNew.ErrorFlag) throw new Exception(ocGuestNew.ErrorLog);

                }

                objErr.GetErrorMessage(cErrorLog, dtUser.Rows.Count.ToString());

                foreach (DataRow dr in dtUser.Rows)
                {
                    XmlElement userdetails = doc.CreateElement("User");
                    nodeUser.AppendChild(userdetails);

                    XmlElement UserId = doc.CreateElement("UserId");
                    UserId.InnerText = Convert.ToString(dr["UserId"]);
                    userdetails.AppendChild(UserId);

                    XmlElement UserName = doc.CreateElement("UserName");
                    UserName.InnerText = Convert.ToString(dr["UserName"]);
                    userdetails.AppendChild(UserName);

                    XmlElement UserPhone = doc.CreateElement("UserPhone");
                    UserPhone.InnerText = Convert.ToString(dr["UserPhone"]);
                    userdetails.AppendChild(UserPhone);

                    XmlElement DialingCode = doc.CreateElement("DialingCode");
                    DialingCode.InnerText = Convert.ToString(dr["DialingCode"]);
                    userdetails.AppendChild(DialingCode);

                }

                // Saving is the last step inside the try, so a failure in any query or conversion
                // before it leaves the target path untouched and the method returns false instead.
                doc.Save(vFilePath);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "GetEventTypeMasterXML :" + e.Message;
                // On failure the log text is also handed to the error handler with the label
                // "Wedding", which GetTop5PenddingTaskNew does not do.
                objErr.GetErrorMessage(cErrorLog, "Wedding");
                return false;
            }
        }

        /// <summary>
        /// Writes a Tasks root with one Task element per row of GetTop5PenddingTask for the event
        /// and user. The task helper decides which rows and how many come back; this method only
        /// formats them.
        /// </summary>
        public bool GetTop5PenddingTaskNew(int vEventId, int userId, string pFilePath)
        {
            try
            {

                ClearErrors();
                // A null table always throws with ocTask.ErrorLog; an empty table is not an error.
                DataTable dt = ocTask.GetTop5PenddingTask(vEventId, userId);
                if (dt == null)
                {
                    throw new Exception(ocTask.ErrorLog);
                }

                XmlDocument doc = new XmlDocument();
                XmlDeclaration decl = doc.CreateXmlDeclaration("1.0", "utf-8", null);
                doc.AppendChild(decl);
                XmlElement node = doc.CreateElement("Tasks");
                doc.AppendChild(node);

                // The count check only skips the loop: with no rows the saved file still holds an
                // empty Tasks element, and the method returns true.
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        XmlElement nodeTask = doc.CreateElement("Task");
                        node.AppendChild(nodeTask);

                        XmlElement nodeTaskId = doc.CreateElement("TaskId");
                        nodeTaskId.InnerText = Convert.ToString(dr["TaskId"]);
                        nodeTask.AppendChild(nodeTaskId);

                        XmlElement nodeTaskName = doc.CreateElement("TaskName");
                        nodeTaskName.InnerText = Convert.ToString(dr["TaskName"]);
                        nodeTask.AppendChild(nodeTaskName);


                        XmlElement nodeTaskDate = doc.CreateElement("TaskDate");
                        // TaskDate and TaskYear are split, so a due date renders as "05 Mar" and
                        // "2024".
                        nodeTaskDate.InnerText = Convert.ToDateTime(dr["TaskDate"]).ToString("dd MMM");
                        nodeTask.AppendChild(nodeTaskDate);

                        XmlElement nodeTaskYear = doc.CreateElement("TaskYear");
                        nodeTaskYear.InnerText = Convert.ToDateTime(dr["TaskDate"]).ToString("yyyy");
                        nodeTask.AppendChild(nodeTaskYear);

                        XmlElement nodeflag = doc.CreateElement("IsDone");
                        // IsDone is copied as the helper returns it, with no conversion to a fixed
                        // true/false form.
                        nodeflag.InnerText = Convert.ToString(dr["IsDone"]);
                        nodeTask.AppendChild(nodeflag);
                    }
                }

                doc.Save(pFilePath);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "GetTop5PenddingTaskNew :" + e.Message;
                return false;
            }

        }

        /// <summary>
        /// Builds the home screen XML under Data in a fixed order: role, the couple's two user
        /// slots, countdown fields, one OccDetails per occasion with counts, menu, drink, dress
        /// codes and the user's own status, then albums, a budget flag and the module list for
        /// vRoleId. vRoleId 4 is guest mode: only invited occasions are listed, Discription and
        /// ImageURL stay empty, and modules 2, 3 and 5 are checked against the user's task and
        /// group membership.
        /// </summary>
        public bool AllHomeScreenDetails(int vEventId, int userId,int vRoleId, string pFilePath)
        {
            try
            {
                ClearErrors();
                DataTable dtEventCuurentStatus = ocEMWeb.GetEventCurrentStatus(vEventId);
                if (dtEventCuurentStatus == null)
                {
                    if (ocEMWeb.ErrorFlag) throw new Exception(ocEMWeb.ErrorLog);
                }

                // A null here always throws, unlike the status query above, which only throws when
                // ocEMWeb has flagged an error.
                DataTable dtEventBrideGroom = ocEMWeb.GetEventBrideGroom(vEventId);

                if (dtEventBrideGroom == null)
                {
                    throw new Exception(ocEMWeb.ErrorLog);
                }
                // Two fixed slots hold the couple, filled in query order: the first row goes to
                // slot 0, the second to slot 1. A third row would index past these arrays and
                // throw IndexOutOfRangeException, ending in the catch block, so the query is
                // expected to return at most two rows.
                int[] vUserId = new int[2] { 0, 0 };
                string[] vFirstName = new string[2] { "", "" };
                string[] vUserDescr = new string[2] { "", "" };
                string[] vUserImage = new string[2] { "", "" };
                int[] vUserType = new int[2] { 0, 0 };
                int h = 0;
                foreach (DataRow drUser in dtEventBrideGroom.Rows)
                {
                    vUserId[h] = Convert.ToInt32(drUser["UserId"]);
                    vFirstName[h] = Convert.ToString(drUser["FirstName"]);
                    vUserType[h] = Convert.ToInt32(drUser["UserType"]);
                    vUserDescr[h] = Convert.ToString(drUser["UserDescr"]);
                    vUserImage[h] = Convert.ToString(drUser["UserImage"]);
                    h++;
                }       

                // If the status query returns several rows, the last one wins. If it returns none,
                // Date stays 1900-01-01 and the fields below stay empty.
                string days = "", occname = "", Count = "";
                DateTime Date = new DateTime(1900, 1, 1);
                foreach (DataRow dr in dtEventCuurentStatus.Rows)
                {
                    Count = Convert.ToString(dr["Status"]);
                    occname = Convert.ToString(dr["OccName"]);
                    days = Convert.ToString(dr["Days"]);
                    Date = Convert.ToDateTime(dr["Date"]);
                }

                XmlDocument doc = new XmlDocument();
                XmlDeclaration decl = doc.CreateXmlDeclaration("1.0", "utf-8", null);
                doc.AppendChild(decl);

                XmlElement root = doc.CreateElement("Data");
                doc.AppendChild(root);

                // RoleId is echoed from the argument as given, not looked up, so the caller's role
                // decides both this element and the guest branches further down.
                XmlElement RoleId = doc.CreateElement("RoleId");
                RoleId.InnerText = Convert.ToString(vRoleId);
                root.AppendChild(RoleId);

                XmlElement vOneUserId = doc.CreateElement("UserId");
                vOneUserId.InnerText = Convert.ToString(vUserId[0]);
                root.AppendChild(vOneUserId);

                XmlElement vOneFirstName = doc.CreateElement("UserName");
                vOneFirstName.InnerText =vFirstName[0];
                root.AppendChild(vOneFirstName);

                XmlElement vOneUserDescr = doc.CreateElement("UserDescr");
                // An empty description leaves the element present but without text, so the client
                // always finds UserDescr even when nothing is stored for that user.
                if (vUserDescr[0] != "")
                {
                    vOneUserDescr.InnerText = vUserDescr[0];
                }
                root.AppendChild(vOneUserDescr);

                XmlElement vOneUserImage = doc.CreateElement("UserImage");
                if (vUserImage[0] != "")
                {
                    vOneUserImage.InnerText = vUserImage[0];
                }
                root.AppendChild(vOneUserImage);

                // The URL is built from the base URL, /UserUploads/, the event id, the user id and
                // the file name: event 12, user 34 and photo a.jpg give a link ending in
                // /UserUploads/12/34/a.jpg. No URL text is written when no image is stored.
                XmlElement vOneImageURL = doc.CreateElement("UserImageURL");
                if (vUserImage[0] != "")
                {
                    vOneImageURL.InnerText = ocComm.GetURL() + "/UserUploads/" + Convert.ToString(vEventId) + "/" +
                                              Convert.ToString(vUserId[0]) + "/" + vUserImage[0];
                    
                }
                root.AppendChild(vOneImageURL);

                XmlElement vOneUserType = doc.CreateElement("UserType");
                vOneUserType.InnerText = Convert.ToString(vUserType[0]);
                root.AppendChild(vOneUserType);

                string vOneUserTypeName = "";
                // UserType 2 maps to Groom and 3 to Bride; any other value, including the 0 left
                // in an unfilled slot, becomes Guest.
                if (vUserType[0] == 2)
                {
                    vOneUserTypeName = "Groom";
                }
                else if (vUserType[0] == 3)
                {
                    vOneUserTypeName = "Bride";
                }
                else
                {
                    vOneUserTypeName = "Guest";
                }

                XmlElement UserTypeName = doc.CreateElement("UserTypeName");
                UserTypeName.InnerText = vOneUserTypeName;
                root.AppendChild(UserTypeName);


                // Slot 1 is written under Partner names. When only one row came back, PartnerId
                // and PartnerType are 0, PartnerName is empty and PartnerTypeName falls through to
                // Guest.
                XmlElement TwoUserId = doc.CreateElement("PartnerId");
                TwoUserId.InnerText = Convert.ToString(vUserId[1]);
                root.AppendChild(TwoUserId);

                XmlElement TwoFirstName = doc.CreateElement("PartnerName");
                TwoFirstName.InnerText = vFirstName[1];
                root.AppendChild(TwoFirstName);

                XmlElement TwoUserDescr = doc.CreateElement("PartnerDescr");
                if (vUserDescr[1] != "")
                {
                    TwoUserDescr.InnerText = vUserDescr[1];
                }
                root.AppendChild(TwoUserDescr);

                XmlElement TwoUserImage = doc.CreateElement("PartnerImage");
                if (vUserImage[1] != "")
                {
                    TwoUserImage.InnerText = vUserImage[1];
                }
                root.AppendChild(TwoUserImage);


                XmlElement TwoImageURL = doc.CreateElement("PartnerImageURL");
                if (vUserImage[1] != "")
                {
                    TwoImageURL.InnerText = ocComm.GetURL() + "/UserUploads/" + Convert.ToString(vEventId) + "/" +
                                              Convert.ToString(vUserId[1]) + "/" + vUserImage[1];
                }
                root.AppendChild(TwoImageURL);

                XmlElement TwoUserType = doc.CreateElement("PartnerType");
                TwoUserType.InnerText = Convert.ToString(vUserType[1]);
                root.AppendChild(TwoUserType);

                XmlElement TwoUserTypeName = doc.CreateElement("PartnerTypeName");

                // vOneUserTypeName is reused for the partner. UserTypeName already received its
                // own text above, so overwriting the string here does not change that element.
                if (vUserType[1] == 2)
                {
                    vOneUserTypeName = "Groom";
                }
                else if (vUserType[1] == 3)
                {
                    vOneUserTypeName = "Bride";
                }
                else
                {
                    vOneUserTypeName = "Guest";
                }

                TwoUserTypeName.InnerText = vOneUserTypeName;
                root.AppendChild(TwoUserTypeName);



                // The status loop leaves Date at its 1900 sentinel when no row came back. The
                // sentinel is compared as text and suppresses WeddingDate; a real date is written
                // as the full month name, day and year.
                XmlElement WeddingDate = doc.CreateElement("WeddingDate");
                if (Date.ToString("yyyy-MM-dd") != "1900-01-01")
                {
                    WeddingDate.InnerText = Date.ToString("MMMM dd yyyy");
                }
                root.AppendChild(WeddingDate);

             

                XmlElement Days = doc.CreateElement("Days");
                if (days != "")
                {
                    Days.InnerText = days;
                }
                root.AppendChild(Days);

                XmlElement Occname = doc.CreateElement("Occname");
                if (occname != "")
                {
                    Occname.InnerText = occname;
                }
                root.AppendChild(Occname);

                // DaysToGO takes the Status column, while the Days element above takes the Days
                // column; both are copied as text without checks.
                XmlElement Count1 = doc.CreateElement("DaysToGO");
                Count1.InnerText = Count;
                root.AppendChild(Count1);

                // MonthName is written without the sentinel check, so when no status row exists it
                // holds the sentinel's month, January.
                XmlElement MonthName = doc.CreateElement("MonthName");
                MonthName.InnerText = Date.ToString("MMMM");
                root.AppendChild(MonthName);

               


                DataTable dtEvent = null;

                // if guest, in that case, guest Occasions are filtered by occasions he has been invited.

                if (vRoleId == 4)
                {
                    // Guest path: occasions are limited to those userId was invited to, and the
                    // loop below reads EventImage from these rows instead of Discription and
                    // OccImage.
                    dtEvent = ocWGuest.GetGuestOccassion(userId, vEventId);
                    if (dtEvent == null)
                    {
                        throw new Exception(ocWGuest.ErrorLog);
                    }
                }
                else
                {
                    dtEvent = ocEM.GetEventMaster(vEventId);
                    if (dtEvent == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                }

                XmlElement nodeEvent = doc.CreateElement("EventOcc");
                root.AppendChild(nodeEvent);
                // Each occasion costs at least seven helper calls (table check, counts, menu,
                // drink, two dress codes, status), plus up to four master-list calls, so the time
                // to build grows with the number of occasions.
                foreach (DataRow dr in dtEvent.Rows)
                {
                    XmlElement child = doc.CreateElement("OccDetails");
                    nodeEvent.AppendChild(child);

                    int occId = Convert.ToInt32(dr["OccId"]);
                    int vvenueid = Convert.ToInt32(dr["VenueId"]);
                    string venueName = Convert.ToString(dr["VenueName"]);
                    string occName = Convert.ToString(dr["OccName"]);

                    // The raw OccDate value and the converted DateTime are both sent to the error
                    // handler, one call each, for every occasion in the list.
                    objErr.GetErrorMessage("date:- " + dr["OccDate"], "");
                    DateTime occDate = Convert.ToDateTime(dr["OccDate"]);
                    objErr.GetErrorMessage("date:- " + occDate, "");
                    // OccTime is converted to a full DateTime, but only its hour and minute reach
                    // the XML, as HH:mm on a 24-hour clock.
                    DateTime occTime = Convert.ToDateTime(dr["OccTime"]);
                    string discription = "";
                    string image = "";

                    //as per guest can not add discription and image

                    if (vRoleId != 4)
                    {
                        discription = Convert.ToString(dr["Discription"]);
                        image = Convert.ToString(dr["OccImage"]);

                    }
                    else
                    {
                        image = Convert.ToString(dr["EventImage"]);
                    }
                    string imageurl = string.Empty;
                    if (image != "")
                    {
                        // The URL is the base URL, //Eventimage//, the occasion id, // and the
                        // file name, with the doubled slashes kept as written: occasion 7 with
                        // b.png ends in //Eventimage//7//b.png.
                        string urllink = ocComm.GetURL() + "//Eventimage//" + occId + "";
                        imageurl = urllink + "//" + image;
                    }

                    // Only whether any row exists matters: any row sets TableStatus to 1, no row
                    // sets it to 0. The table rows themselves are not written on this screen.
                    DataTable dttable = ocEM.CheckEventTable(occId, vEventId);
                    if (dttable == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }

                    XmlElement occid = doc.CreateElement("EventId");
                    occid.InnerText = Convert.ToString(occId);
                    child.AppendChild(occid);

                    XmlElement venueid = doc.CreateElement("VenueId");
                    venueid.InnerText = Convert.ToString(vvenueid); ;
                    child.AppendChild(venueid);

                    XmlElement venuenode = doc.CreateElement("VenueName");
                    if (venueName != "")
                    {
                        venuenode.InnerText = venueName;
                    }
                    child.AppendChild(venuenode);

                    XmlElement occnamenode = doc.CreateElement("EventName");
                    occnamenode.InnerText = occName;
                    child.AppendChild(occnamenode);


                    string strDays = occDate.DayOfWeek.ToString();
                    XmlElement occdatenode = doc.CreateElement("EventDate");
                    // EventDate on the home screen is day/month/year with slashes; the other
                    // methods in this class use dashes or a weekday prefix, so each file's client
                    // expects its own format.
                    occdatenode.InnerText = occDate.ToString("dd/MM/yyyy");
                    child.AppendChild(occdatenode);

                    XmlElement occTimenode = doc.CreateElement("EventTime");
                    occTimenode.InnerText = occTime.ToString("HH:mm");
                    child.AppendChild(occTimenode);

                    // Both elements are appended empty and filled afterwards only for non-guests,
                    // so guests always receive Discription and ImageURL, but with no text.
                    XmlElement occdiscriptionnode = doc.CreateElement("Discription");
                    child.AppendChild(occdiscriptionnode);

                    XmlElement occImgnode = doc.CreateElement("ImageURL");
                    child.AppendChild(occImgnode);
                    if (vRoleId != 4)
                    {
                        occdiscriptionnode.InnerText = discription;
                        if (imageurl != "")
                        {
                            occImgnode.InnerText = imageurl;
                        }

                    }

                    if (dttable.Rows.Count > 0)
                    {
                        XmlElement tableflagnode = doc.CreateElement("TableStatus");
                        tableflagnode.InnerText = "1";
                        child.AppendChild(tableflagnode);
                    }
                    else
                    {
                        XmlElement tableflagnode = doc.CreateElement("TableStatus");
                        tableflagnode.InnerText = "0";
                        child.AppendChild(tableflagnode);
                    }

                    // If several count rows come back, the last one's values are written; with
                    // none, all three counts stay 0.
                    DataTable dt = ocEM.GetEventDetailsById(occId, vEventId);
                    if (dt == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                    int attendcount = 0, notattendcount = 0, waitingcount = 0;
                    foreach (DataRow drEvent in dt.Rows)
                    {
                        attendcount = Convert.ToInt32(drEvent["AttendCount"]);
                        notattendcount = Convert.ToInt32(drEvent["NotAttendCount"]);
                        waitingcount = Convert.ToInt32(drEvent["WaitingCount"]);
                    }

                    XmlElement occattendCountnode = doc.CreateElement("AttendCount");
                    occattendCountnode.InnerText = Convert.ToString(attendcount);
                    child.AppendChild(occattendCountnode);

                    XmlElement occnotattendCountnode = doc.CreateElement("NotAttendCount");
                    occnotattendCountnode.InnerText = Convert.ToString(notattendcount);
                    child.AppendChild(occnotattendCountnode);

                    XmlElement occwaitingCountnode = doc.CreateElement("WaitingCount");
                    occwaitingCountnode.InnerText = Convert.ToString(waitingcount);
                    child.AppendChild(occwaitingCountnode);

                    DataTable dtMenu = ocEM.GetOccMenu(occId);
                    if (dtMenu == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }

                    // Menu section rule: IsSet 1 marks an occasion with no menu rows of its own,
                    // and the Menu element then carries only IsSet; IsSet 0 is followed by one
                    // MenuDetails per chosen menu. The flag value of 1 therefore marks the empty
                    // case.
                    XmlElement occmenunode = doc.CreateElement("Menu");
                    child.AppendChild(occmenunode);

                    if (dtMenu.Rows.Count == 0)
                    {
                        dtMenu = ocEM.GetMenuMaster();
                        if (dtMenu == null)
                        {
                            throw new Exception(ocEM.ErrorLog);
                        }

                        XmlElement nodemenu = doc.CreateElement("IsSet");
                        nodemenu.InnerText = "1";
                        occmenunode.AppendChild(nodemenu);
                    }
                    else
                    {
                        XmlElement nodemenu = doc.CreateElement("IsSet");
                        nodemenu.InnerText = "0";
                        occmenunode.AppendChild(nodemenu);
                        foreach (DataRow drm in dtMenu.Rows)
                        {
                            XmlElement nodemenudetails = doc.CreateElement("MenuDetails");
                            occmenunode.AppendChild(nodemenudetails);

                            XmlElement OccMenuId = doc.CreateElement("OccMenuId");
                            OccMenuId.InnerText = Convert.ToString(drm["OccMenuId"]);
                            nodemenudetails.AppendChild(OccMenuId);

                            XmlElement OccId = doc.CreateElement("OccId");
                            OccId.InnerText = Convert.ToString(drm["OccId"]);
                            nodemenudetails.AppendChild(OccId);

                            XmlElement MenuId = doc.CreateElement("MenuId");
                            MenuId.InnerText = Convert.ToString(drm["MenuId"]);
                            nodemenudetails.AppendChild(MenuId);

                            XmlElement MenuType = doc.CreateElement("MenuType");
                            MenuType.InnerText = Convert.ToString(drm["MenuType"]);
                            nodemenudetails.AppendChild(MenuType);

                        }

                    }

                    DataTable dtDrink = ocEM.GetOccDrink(occId);
                    if (dtDrink == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }

                    // Drink follows the same rule as Menu: IsSet 1 alone when the occasion has no
                    // drink rows, IsSet 0 followed by DrinkDetails otherwise.
                    XmlElement occnodedrink = doc.CreateElement("Drink");
                    child.AppendChild(occnodedrink);

                    if (dtDrink.Rows.Count == 0)
                    {
                        dtDrink = ocEM.GetDrinkMaster();
                        if (dtDrink == null)
                        {
                            throw new Exception(ocEM.ErrorLog);
                        }

                        XmlElement nodedrink = doc.CreateElement("IsSet");
                        nodedrink.InnerText = "1";
                        occnodedrink.AppendChild(nodedrink);
                    }
                    else
                    {
                        XmlElement nodedrink = doc.CreateElement("IsSet");
                        nodedrink.InnerText = "0";
                        occnodedrink.AppendChild(nodedrink);
                        foreach (DataRow drd in dtDrink.Rows)
                        {
                            XmlElement nodedrinkdetails = doc.CreateElement("DrinkDetails");
                            occnodedrink.AppendChild(nodedrinkdetails);

                            XmlElement OccDrinkId = doc.CreateElement("OccDrinkId");
                            OccDrinkId.InnerText = Convert.ToString(drd["OccDrinkId"]);
                            nodedrinkdetails.AppendChild(OccDrinkId);

                            XmlElement OccId = doc.CreateElement("OccId");
                            OccId.InnerText = Convert.ToString(drd["OccId"]);
                            nodedrinkdetails.AppendChild(OccId);

                            XmlElement DrinkId = doc.CreateElement("DrinkId");
                            DrinkId.InnerText = Convert.ToString(drd["DrinkId"]);
                            nodedrinkdetails.AppendChild(DrinkId);

                            XmlElement DrinkType = doc.CreateElement("DrinkType");
                            DrinkType.InnerText = Convert.ToString(drd["DrinkType"]);
                            nodedrinkdetails.AppendChild(DrinkType);

                        }

                    }

                    // Both dress code tables are fetched before either section is built; Man and
                    // Woman then follow the same IsSet rule as Menu and Drink, with IsSet 1
                    // appended before the type list is read.
                    DataTable dtman = ocEM.GetOccDressCodeMan(occId);
                    if (dtman == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }

                    DataTable dtwoman = ocEM.GetOccDressCodeWoman(occId);
                    if (dtwoman == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }

                    XmlElement occnodeman = doc.CreateElement("Man");
                    child.AppendChild(occnodeman);

                    if (dtman.Rows.Count == 0)
                    {
                        XmlElement nodeman = doc.CreateElement("IsSet");
                        nodeman.InnerText = "1";
                        occnodeman.AppendChild(nodeman);

                        dtman = ocEM.GetDressCodeType("Man");
                        if (dtman == null)
                        {
                            throw new Exception(ocEM.ErrorLog);
                        }
                    }
                    else
                    {
                        XmlElement nodeman = doc.CreateElement("IsSet");
                        nodeman.InnerText = "0";
                        occnodeman.AppendChild(nodeman);

                        foreach (DataRow drm in dtman.Rows)
                        {
                            XmlElement nodemandetails = doc.CreateElement("ManDetails");
                            occnodeman.AppendChild(nodemandetails);

                            XmlElement OccDressId = doc.CreateElement("OccDressId");
                            OccDressId.InnerText = Convert.ToString(drm["OccDressId"]);
                            nodemandetails.AppendChild(OccDressId);

                            XmlElement OccId = doc.CreateElement("OccId");
                            OccId.InnerText = Convert.ToString(drm["OccId"]);
                            nodemandetails.AppendChild(OccId);

                            XmlElement DressCodeId = doc.CreateElement("DressCodeId");
                            DressCodeId.InnerText = Convert.ToString(drm["DressCodeId"]);
                            nodemandetails.AppendChild(DressCodeId);

                            XmlElement DressCode = doc.CreateElement("DressCode");
                            DressCode.InnerText = Convert.ToString(drm["DressCode"]);
                            nodemandetails.AppendChild(DressCode);

                        }

                    }

                    XmlElement occnodewoman = doc.CreateElement("Woman");
                    child.AppendChild(occnodewoman);

                    if (dtwoman.Rows.Count == 0)
                    {

                        XmlElement nodewoman = doc.CreateElement("IsSet");
                        nodewoman.InnerText = "1";
                        occnodewoman.AppendChild(nodewoman);

                        dtwoman = ocEM.GetDressCodeType("Woman");
                        if (dtwoman == null)
                        {
                            throw new Exception(ocEM.ErrorLog);
                        }

                    }
                    else
                    {
                        XmlElement nodewoman = doc.CreateElement("IsSet");
                        nodewoman.InnerText = "0";
                        occnodewoman.AppendChild(nodewoman);
                        
                        foreach (DataRow drw in dtwoman.Rows)
                        {
                            XmlElement nodewomandetails = doc.CreateElement("WomanDetails");
                            occnodewoman.AppendChild(nodewomandetails);

                            XmlElement OccDressId = doc.CreateElement("OccDressId");
                            OccDressId.InnerText = Convert.ToString(drw["OccDressId"]);
                            nodewomandetails.AppendChild(OccDressId);

                            XmlElement OccId = doc.CreateElement("OccId");
                            OccId.InnerText = Convert.ToString(drw["OccId"]);
                            nodewomandetails.AppendChild(OccId);

                            XmlElement DressCodeId = doc.CreateElement("DressCodeId");
                            DressCodeId.InnerText = Convert.ToString(drw["DressCodeId"]);
                            nodewomandetails.AppendChild(DressCodeId);

                            XmlElement DressCode = doc.CreateElement("DressCode");
                            DressCode.InnerText = Convert.ToString(drw["DressCode"]);
                            nodewomandetails.AppendChild(DressCode);

                        }

                    }

                    // Last row wins. A user with no status row for this occasion gets GuestStatus
                    // 0 and OccTableId 0, which the client cannot tell apart from stored zeros.
                    DataTable dtStatus = ocEM.GetGuestOccStatusTable(occId, userId);
                    if (dtStatus == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                    int occTableId = 0;
                    int guestStatus = 0;
                    foreach (DataRow drs in dtStatus.Rows)
                    {
                        occTableId = Convert.ToInt32(drs["OccTableId"]);
                        guestStatus = Convert.ToInt32(drs["GuestStatus"]);
                    }

                    XmlElement noderguestStatus = doc.CreateElement("GuestStatus");
                    noderguestStatus.InnerText = Convert.ToString(guestStatus);
                    child.AppendChild(noderguestStatus);

                    XmlElement noderocctableId = doc.CreateElement("OccTableId");
                    noderocctableId.InnerText = Convert.ToString(occTableId);
                    child.AppendChild(noderocctableId);

                }

                // The user's name is read once after the loop; the last row wins, and with no row
                // the name comes out as a single space.
                DataTable dtname = ocEM.GetEventUserName(userId, vEventId);
                if (dtname == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                string uname = string.Empty;
                string ulname = string.Empty;
                foreach (DataRow dr in dtname.Rows)
                {
                    uname = Convert.ToString(dr["FirstName"]);
                    ulname = Convert.ToString(dr["LastName"]);

                }

                XmlElement userName = doc.CreateElement("UserName");
                userName.InnerText = uname + " " + ulname;
                // UserName is appended inside EventOcc after the OccDetails elements, not directly
                // under Data, so clients must look for it there.
                nodeEvent.AppendChild(userName);

                DataTable album = ocPhoto.GetPhotoAlbumDetails(vEventId, userId);
                if (album == null)
                {
                    throw new Exception(ocPhoto.ErrorLog);
                }

                XmlElement nodealbum = doc.CreateElement("Albums");
                root.AppendChild(nodealbum);

                foreach (DataRow dralbum in album.Rows)
                {
                    XmlElement nodealbumdetails = doc.CreateElement("Album");
                    nodealbum.AppendChild(nodealbumdetails);

                    XmlElement AlbumId = doc.CreateElement("AlbumId");
                    AlbumId.InnerText = Convert.ToString(dralbum["AlbumId"]);
                    nodealbumdetails.AppendChild(AlbumId);

                    XmlElement AlbumName = doc.CreateElement("AlbumName");
                    AlbumName.InnerText = Convert.ToString(dralbum["AlbumName"]);
                    nodealbumdetails.AppendChild(AlbumName);

                    XmlElement OccId = doc.CreateElement("OccId");
                    OccId.InnerText = Convert.ToString(dralbum["OccId"]);
                    nodealbumdetails.AppendChild(OccId);

                    XmlElement OccName = doc.CreateElement("OccName");
                    OccName.InnerText = Convert.ToString(dralbum["OccName"]);
                    nodealbumdetails.AppendChild(OccName);

                    XmlElement EventId = doc.CreateElement("EventId");
                    EventId.InnerText = Convert.ToString(dralbum["EventId"]);
                    nodealbumdetails.AppendChild(EventId);

                    XmlElement EventName = doc.CreateElement("EventName");
                    EventName.InnerText = Convert.ToString(dralbum["EventName"]);
                    nodealbumdetails.AppendChild(EventName);

                    int AlbumId1 = Convert.ToInt32(dralbum["AlbumId"]);
                    // Zero is a valid like count, so only ocPhoto.ErrorFlag decides whether a zero
                    // means failure; the photo count below follows the same rule.
                    int likecount = ocPhoto.GetAlbuLikeCount(AlbumId1);
                    if (likecount == 0)
                    {
                        if (ocPhoto.ErrorFlag)
                        {
                            throw new Exception(ocPhoto.ErrorLog);
                        }
                    }

                    DataTable dtComment = ocPhoto.GetAlbumComment(AlbumId1);
                    if (dtComment == null)
                    {
                        throw new Exception(ocPhoto.ErrorLog);
                    }

                    // The comment count is the number of rows the comment query returns, so every
                    // comment of the album is loaded just to be counted.
                    int commentCount = dtComment.Rows.Count;

                    int photoCount = ocPhoto.GetAlbumPhotoCount(AlbumId1);
                    if (photoCount == 0)
                    {
                        if (ocPhoto.ErrorFlag)
                        {
                            throw new Exception(ocPhoto.ErrorLog);
                        }
                    }

                    XmlElement LikeCount = doc.CreateElement("LikeCount");
                    LikeCount.InnerText = Convert.ToString(likecount);
                    nodealbumdetails.AppendChild(LikeCount);

                    XmlElement CommentCount = doc.CreateElement("CommentCount");
                    CommentCount.InnerText = Convert.ToString(commentCount);
                    nodealbumdetails.AppendChild(CommentCount);

                    XmlElement PhotoCount = doc.CreateElement("PhotoCount");
                    PhotoCount.InnerText = Convert.ToString(photoCount);
                    nodealbumdetails.AppendChild(PhotoCount);
                }


                // BudgetFlag is 1 when the event has any budget row and 0 otherwise; the row
                // contents are not used.
                int flag = 0;
                DataTable budget = ocBudget.GetBudgetData(vEventId);
                if (budget == null)
                {
                    throw new Exception(ocBudget.ErrorLog);
                }
                if (budget.Rows.Count == 0)
                {
                    flag = 0;
                }
                else
                {
                    flag = 1;
                }
                XmlElement budgetflag = doc.CreateElement("BudgetFlag");
                budgetflag.InnerText = flag.ToString();
                root.AppendChild(budgetflag);


                int vModuleId = 0;
                string vModuleName = "";

                // Modules come from the list for vRoleId. The role is written again inside
                // ModuleLists so that section can be read on its own.
                DataTable dtModule = ocADH.GetShowTimeModules(vRoleId);
                if (dtModule == null)
                {
                    throw new Exception(ocADH.ErrorLog);
                }
                XmlElement xelModules = doc.CreateElement("ModuleLists");
                root.AppendChild(xelModules);
                XmlElement xelMd = doc.CreateElement("RoleId");
                xelMd.InnerText = Convert.ToString(vRoleId);
                xelModules.AppendChild(xelMd);
                foreach (DataRow row in dtModule.Rows)
                {
                    // The emitted id comes from the first column by position and the name from the
                    // second, while the membership check reads the ModuleId column by name, so the
                    // query's column order must put the module id first.
                    vModuleId = Convert.ToInt32(row[0]);
                    vModuleName = Convert.ToString(row[1]);

                    int vModuleId1 = Convert.ToInt32(row["ModuleId"]); //check flag for module 5,3,2
                    // Guest rule: modules 3 and 5 appear only if the user is in a group of this
                    // event, module 2 only if the user holds a task, and every other module
                    // always. For example, a guest with a group but no task sees 3 and 5 but not
                    // 2. Other roles get every module in the list.
                    if (vRoleId == 4)
                    {
                        if (vModuleId1 == 3 || vModuleId1 == 5)
                        {
                            DataTable dt1 = ocADH.CheckUserHasGroup(userId, vEventId);
                            if (dt1 == null)
                            {
                                throw new Exception(ocADH.ErrorLog);
                            }
                            if (dt1.Rows.Count > 0)
                            {
                                XmlElement xelModule = doc.CreateElement("Modules");
                                xelModules.AppendChild(xelModule);
                                XmlElement xelmtid = doc.CreateElement("ModuleId");
                                xelmtid.InnerText = Convert.ToString(vModuleId);
                                xelModule.AppendChild(xelmtid);
                                XmlElement xelmtname = doc.CreateElement("ModuleName");
                                xelmtname.InnerText = vModuleName;
                                xelModule.AppendChild(xelmtname);
                            }
                        }
                        else if (vModuleId1 == 2)
                        {
                            DataTable dt1 = ocADH.CheckUserHasTask(userId, vEventId);
                            if (dt1 == null)
                            {
                                throw new Exception(ocADH.ErrorLog);
                            }
                            if (dt1.Rows.Count > 0)
                            {
                                XmlElement xelModule = doc.CreateElement("Modules");
                                xelModules.AppendChild(xelModule);
                                XmlElement xelmtid = doc.CreateElement("ModuleId");
                                xelmtid.InnerText = Convert.ToString(vModuleId);
                                xelModule.AppendChild(xelmtid);
                                XmlElement xelmtname = doc.CreateElement("ModuleName");
                                xelmtname.InnerText = vModuleName;
                                xelModule.AppendChild(xelmtname);
                            }
                        }
                        else
                        {
                            XmlElement xelModule = doc.CreateElement("Modules");
                            xelModules.AppendChild(xelModule);
                            XmlElement xelmtid = doc.CreateElement("ModuleId");
                            xelmtid.InnerText = Convert.ToString(vModuleId);
                            xelModule.AppendChild(xelmtid);
                            XmlElement xelmtname = doc.CreateElement("ModuleName");
                            xelmtname.InnerText = vModuleName;
                            xelModule.AppendChild(xelmtname);
                        }
                    }
                    else
                    {

                        XmlElement xelModule = doc.CreateElement("Modules");
                        xelModules.AppendChild(xelModule);
                        XmlElement xelmtid = doc.CreateElement("ModuleId");
                        xelmtid.InnerText = Convert.ToString(vModuleId);
                        xelModule.AppendChild(xelmtid);
                        XmlElement xelmtname = doc.CreateElement("ModuleName");
                        xelmtname.InnerText = vModuleName;
                        xelModule.AppendChild(xelmtname);
                    }
                }


                doc.Save(pFilePath);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "AllHomeScreenDetails :" + e.Message;
                return false;
            }
        }
        /// <summary>
        /// Writes the user's per-group invite counts, then every occasion of the event with its
        /// menus, drinks, dress codes and the user's own choices and status. Roles 1, 2 and 3 have
        /// AllowedCount, RemCount and RemainingCount written as "0"; other roles see the real
        /// figures.
        /// </summary>
        public bool GetEventUserGroupRemCountAndOccWiseDetailXML(int vUserId, int vEventId, string filepath)
        {
            try
            {
                ClearErrors();

                // The role is looked up per event here, unlike OccAllDetailsXML, which asks by
                // user alone. Zero is a valid answer unless ocGuestNew has flagged an error.
                int roleid = ocGuestNew.GetUserEventRole(vUserId, vEventId);

                if (roleid == 0)
                {
                    if (ocGuestNew.ErrorFlag)
                    {
                        throw new Exception(ocGuestNew.ErrorLog);
                    }
                }


                DataTable dt = ocGuestNew.GetUserGroupAccess(vUserId, vEventId);
                if (dt == null)                
                {
                    throw new Exception(ocGuestNew.ErrorLog);
                }

                XmlDocument doc = new XmlDocument();
                XmlDeclaration decl = doc.CreateXmlDeclaration("1.0", "utf-8", null);
                doc.AppendChild(decl);

                XmlElement root = doc.CreateElement("Data");
                doc.AppendChild(root);

                XmlElement nodeRid = doc.CreateElement("RoleId");
                nodeRid.InnerText = roleid.ToString();
                root.AppendChild(nodeRid);


                XmlElement node = doc.CreateElement("Groups");
                root.AppendChild(node);

                // Running total of remaining places across all groups. It is summed for every
                // role, but only written for roles outside 1 to 3.
                int remgcount = 0;
                foreach (DataRow dr in dt.Rows)
                {
                    int vGroupId = Convert.ToInt32(dr["GroupId"]);
                    string vGroupName = Convert.ToString(dr["GroupName"]);
                    int vAllowedCount = Convert.ToInt32(dr["AllowedCount"]);

                    XmlElement noder = doc.CreateElement("Group");
                    node.AppendChild(noder);

                    XmlElement nodeid = doc.CreateElement("GroupId");
                    nodeid.InnerText = Convert.ToString(vGroupId);
                    noder.AppendChild(nodeid);

                    XmlElement nodegname = doc.CreateElement("GroupName");
                    nodegname.InnerText = vGroupName;
                    noder.AppendChild(nodegname);

                    XmlElement nodealgcount = doc.CreateElement("AllowedCount");
                    if (roleid == 1 || roleid == 2 || roleid == 3)
                    {
                        nodealgcount.InnerText = "0";
                    }
                    else
                    {
                        nodealgcount.InnerText = Convert.ToString(vAllowedCount);
                    }
                    noder.AppendChild(nodealgcount);

                    DataTable dtguest = ocGuestNew.GetUserWithCompCountAddByUserGroupIdNoComp(vUserId, vEventId,vGroupId);
                    if (dtguest == null)
                    {
                        throw new Exception(ocGuestNew.ErrorLog);
                    }

                    // acount is what AddedCount shows; acountplus is the number of places used
                    // against AllowedCount, where each guest takes one place plus CompCount.
                    int acount = 0;
                    int acountplus = 0;
                    foreach (DataRow drguest in dtguest.Rows)
                    {
                        int guestid = Convert.ToInt32(drguest["UserId"]);
                        int comcount = Convert.ToInt32(drguest["CompCount"]);

                        if (comcount == 0) // if companin not added
                        {

                            acount = acount + 1;
                            acountplus = acountplus + 1;

                        }
                        else
                        {
                            // For role 4 only, a guest with companions also adds one to acount per
                            // row from GetGuestCompanions, so AddedCount includes companions only
                            // for that role, while acountplus always relies on CompCount.
                            acount = acount + 1;
                            acountplus = acountplus + comcount + 1;
                            if (roleid == 4)
                            {

                                DataTable dCompn = ocGuestNew.GetGuestCompanions(guestid, vEventId);
                                if (dCompn == null)
                                {
                                    throw new Exception(ocGuestNew.ErrorLog);
                                }
                                acount = acount + dCompn.Rows.Count;
                                


                            }
                        }

                    }

                    // With AllowedCount 10, one guest with CompCount 0 and one with CompCount 2,
                    // acountplus is 1 + 3 = 4 and RemCount is 6. Nothing clamps the result, so
                    // more places used than allowed gives a negative RemCount.
                    int gcount = vAllowedCount - acountplus;
                    XmlElement nodeaddcount = doc.CreateElement("AddedCount");
                    nodeaddcount.InnerText = Convert.ToString(acount);
                    noder.AppendChild(nodeaddcount);


                    XmlElement noderemcount = doc.CreateElement("RemCount");
                    if (roleid == 1 || roleid == 2 || roleid == 3)
                    {
                        noderemcount.InnerText = "0";
                    }
                    else
                    {
                        noderemcount.InnerText = Convert.ToString(gcount);
                    }
                    noder.AppendChild(noderemcount);

                    remgcount = remgcount + gcount;
                }

                XmlElement noderemcount1 = doc.CreateElement("RemainingCount");
                 if (roleid == 1 || roleid == 2 || roleid == 3)
                    {
                        noderemcount1.InnerText = "0";
                    }
                    else
                    {
                       noderemcount1.InnerText = Convert.ToString(remgcount);
                    }
                root.AppendChild(noderemcount1);

                // Every occasion of the event is listed here whatever the role; no guest filter is
                // applied.
                DataTable dtoccmaster = ocEM.GetEventMaster(vEventId);
                if (dtoccmaster == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                XmlElement nodeEvent = doc.CreateElement("Event");
                root.AppendChild(nodeEvent);

                XmlElement nodeevent = doc.CreateElement("EventOcc");
                nodeEvent.AppendChild(nodeevent);
                foreach (DataRow dr in dtoccmaster.Rows)
                {
                    XmlElement childevent = doc.CreateElement("OccDetails");
                    nodeevent.AppendChild(childevent);

                    int occId = Convert.ToInt32(dr["OccId"]);
                    int venueId = Convert.ToInt32(dr["VenueId"]);
                    string venueName = Convert.ToString(dr["VenueName"]);
                    string occName = Convert.ToString(dr["OccName"]);
                    DateTime occDate = Convert.ToDateTime(dr["OccDate"]);
                    DateTime occTime = Convert.ToDateTime(dr["OccTime"]);
                    string discription = Convert.ToString(dr["Discription"]);
                    string image = Convert.ToString(dr["OccImage"]);
                    string imageurl = string.Empty;
                    if (image != "")
                    {
                        // Same URL shape as the home screen: base URL, //Eventimage//, occasion
                        // id, // and file name.
                        string urllink = ocComm.GetURL() + "//Eventimage//" + occId + "";
                        imageurl = urllink + "//" + image;
                    }

                    DataTable dtTable = ocEM.CheckEventTable(occId, vEventId);
                    if (dtTable == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }

                    XmlElement occIdnode = doc.CreateElement("EventId");
                    occIdnode.InnerText = Convert.ToString(occId);
                    childevent.AppendChild(occIdnode);

                    XmlElement venueid = doc.CreateElement("VenueId");
                    venueid.InnerText = Convert.ToString(venueId); ;
                    childevent.AppendChild(venueid);

                    XmlElement ocvenuenode = doc.CreateElement("VenueName");
                    ocvenuenode.InnerText = venueName;
                    childevent.AppendChild(ocvenuenode);

                    XmlElement ocnode = doc.CreateElement("EventName");
                    ocnode.InnerText = occName;
                    childevent.AppendChild(ocnode);

                    XmlElement ocdatenode = doc.CreateElement("EventDate");
                    // Dates in this file use day-month-year with dashes, unlike the slashes on the
                    // home screen.
                    ocdatenode.InnerText = occDate.ToString("dd-MM-yyyy");
                    childevent.AppendChild(ocdatenode);

                    XmlElement octimenode = doc.CreateElement("EventTime");
                    octimenode.InnerText = occTime.ToString("HH:mm");
                    childevent.AppendChild(octimenode);

                    XmlElement ocdiscriptnode = doc.CreateElement("Discription");
                    ocdiscriptnode.InnerText = discription;
                    childevent.AppendChild(ocdiscriptnode);

                    XmlElement ocnodeImg = doc.CreateElement("ImageURL");
                    ocnodeImg.InnerText = imageurl;
                    childevent.AppendChild(ocnodeImg);

                    if (dtTable.Rows.Count > 0)
                    {
                        XmlElement nodeTable = doc.CreateElement("TableStatus");
                        nodeTable.InnerText = "1";
                        childevent.AppendChild(nodeTable);
                    }
                    else
                    {
                        XmlElement nodeTable = doc.CreateElement("TableStatus");
                        nodeTable.InnerText = "0";
                        childevent.AppendChild(nodeTable);
                    }

                    DataTable dtevent = ocEM.GetEventDetailsById(occId, vEventId);
                    if (dtevent == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                    int attendcount = 0, notattendcount = 0, waitingcount = 0;
                    foreach (DataRow drEvent in dtevent.Rows)
                    {
                        attendcount = Convert.ToInt32(drEvent["AttendCount"]);
                        notattendcount = Convert.ToInt32(drEvent["NotAttendCount"]);
                        waitingcount = Convert.ToInt32(drEvent["WaitingCount"]);
                    }

                    XmlElement attendCountnode = doc.CreateElement("AttendCount");
                    attendCountnode.InnerText = Convert.ToString(attendcount);
                    childevent.AppendChild(attendCountnode);

                    XmlElement notattendCountnode = doc.CreateElement("NotAttendCount");
                    notattendCountnode.InnerText = Convert.ToString(notattendcount);
                    childevent.AppendChild(notattendCountnode);

                    XmlElement waitingCountnode = doc.CreateElement("WaitingCount");
                    waitingCountnode.InnerText = Convert.ToString(waitingcount);
                    childevent.AppendChild(waitingCountnode);

                    DataTable dtMenu = ocEM.GetOccMenu(occId);
                    if (dtMenu == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }

                    XmlElement nodemenu = doc.CreateElement("Menu");
                    childevent.AppendChild(nodemenu);

                        // Unlike the home screen, the menu, drink and dress code sections here
                        // list only the occasion's own rows, with no IsSet element; an occasion
                        // with none yields an empty element.
                        foreach (DataRow drm in dtMenu.Rows)
                        {
                            XmlElement nodemenudetails = doc.CreateElement("MenuDetails");
                            nodemenu.AppendChild(nodemenudetails);

                            XmlElement OccMenuId = doc.CreateElement("OccMenuId");
                            OccMenuId.InnerText = Convert.ToString(drm["OccMenuId"]);
                            nodemenudetails.AppendChild(OccMenuId);

                            XmlElement OccId = doc.CreateElement("OccId");
                            OccId.InnerText = Convert.ToString(drm["OccId"]);
                            nodemenudetails.AppendChild(OccId);

                            XmlElement MenuId = doc.CreateElement("MenuId");
                            MenuId.InnerText = Convert.ToString(drm["MenuId"]);
                            nodemenudetails.AppendChild(MenuId);

                            XmlElement MenuType = doc.CreateElement("MenuType");
                            MenuType.InnerText = Convert.ToString(drm["MenuType"]);
                            nodemenudetails.AppendChild(MenuType);

                        }


                    DataTable dtDrink = ocEM.GetOccDrink(occId);
                    if (dtDrink == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }

                    XmlElement nodedrink = doc.CreateElement("Drink");
                    childevent.AppendChild(nodedrink);

                        foreach (DataRow drd in dtDrink.Rows)
                        {
                            XmlElement nodedrinkdetails = doc.CreateElement("DrinkDetails");
                            nodedrink.AppendChild(nodedrinkdetails);

                            XmlElement OccDrinkId = doc.CreateElement("OccDrinkId");
                            OccDrinkId.InnerText = Convert.ToString(drd["OccDrinkId"]);
                            nodedrinkdetails.AppendChild(OccDrinkId);

                            XmlElement OccId = doc.CreateElement("OccId");
                            OccId.InnerText = Convert.ToString(drd["OccId"]);
                            nodedrinkdetails.AppendChild(OccId);

                            XmlElement DrinkId = doc.CreateElement("DrinkId");
                            DrinkId.InnerText = Convert.ToString(drd["DrinkId"]);
                            nodedrinkdetails.AppendChild(DrinkId);

                            XmlElement DrinkType = doc.CreateElement("DrinkType");
                            DrinkType.InnerText = Convert.ToString(drd["DrinkType"]);
                            nodedrinkdetails.AppendChild(DrinkType);

                        }

                    DataTable dtman = ocEM.GetOccDressCodeMan(occId);
                    if (dtman == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }

                    DataTable dtwoman = ocEM.GetOccDressCodeWoman(occId);
                    if (dtwoman == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }

                    XmlElement nodeman = doc.CreateElement("Man");
                    childevent.AppendChild(nodeman);

                        foreach (DataRow drm in dtman.Rows)
                        {
                            XmlElement nodemandetails = doc.CreateElement("ManDetails");
                            nodeman.AppendChild(nodemandetails);

                            XmlElement OccDressId = doc.CreateElement("OccDressId");
                            OccDressId.InnerText = Convert.ToString(drm["OccDressId"]);
                            nodemandetails.AppendChild(OccDressId);

                            XmlElement OccId = doc.CreateElement("OccId");
                            OccId.InnerText = Convert.ToString(drm["OccId"]);
                            nodemandetails.AppendChild(OccId);

                            XmlElement DressCodeId = doc.CreateElement("DressCodeId");
                            DressCodeId.InnerText = Convert.ToString(drm["DressCodeId"]);
                            nodemandetails.AppendChild(DressCodeId);

                            XmlElement DressCode = doc.CreateElement("DressCode");
                            DressCode.InnerText = Convert.ToString(drm["DressCode"]);
                            nodemandetails.AppendChild(DressCode);

                        }

                    XmlElement nodewoman = doc.CreateElement("Woman");
                    childevent.AppendChild(nodewoman);

                        foreach (DataRow drw in dtwoman.Rows)
                        {
                            XmlElement nodewomandetails = doc.CreateElement("WomanDetails");
                            nodewoman.AppendChild(nodewomandetails);

                            XmlElement OccDressId = doc.CreateElement("OccDressId");
                            OccDressId.InnerText = Convert.ToString(drw["OccDressId"]);
                            nodewomandetails.AppendChild(OccDressId);

                            XmlElement OccId = doc.CreateElement("OccId");
                            OccId.InnerText = Convert.ToString(drw["OccId"]);
                            nodewomandetails.AppendChild(OccId);

                            XmlElement DressCodeId = doc.CreateElement("DressCodeId");
                            DressCodeId.InnerText = Convert.ToString(drw["DressCodeId"]);
                            nodewomandetails.AppendChild(DressCodeId);

                            XmlElement DressCode = doc.CreateElement("DressCode");
                            DressCode.InnerText = Convert.ToString(drw["DressCode"]);
                            nodewomandetails.AppendChild(DressCode);

                        }
                   
                    // MyMenu and MyDrink list the choices stored for this user at this occasion,
                    // each row carrying GuestOccId and GuestId as well as the menu or drink.
                    DataTable dtMyMenu = ocEM.GetGuestOccMenuDrink(vUserId,occId);
                 
                    if (dtMyMenu == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }

                    XmlElement nodemymenu = doc.CreateElement("MyMenu");
                    childevent.AppendChild(nodemymenu);
                    foreach (DataRow drm in dtMyMenu.Rows)
                    {
                        XmlElement nodemensudetails = doc.CreateElement("MyMenuDetails");
                        nodemymenu.AppendChild(nodemensudetails);

                        XmlElement GuestOccId = doc.CreateElement("GuestOccId");
                        GuestOccId.InnerText = Convert.ToString(drm["GuestOccId"]);
                        nodemensudetails.AppendChild(GuestOccId);

                        XmlElement GuestId = doc.CreateElement("GuestId");
                        GuestId.InnerText = Convert.ToString(drm["GuestId"]);
                        nodemensudetails.AppendChild(GuestId);

                        XmlElement OccId1 = doc.CreateElement("OccId");
                        OccId1.InnerText = Convert.ToString(drm["OccId"]);
                        nodemensudetails.AppendChild(OccId1);

                        XmlElement MenuId = doc.CreateElement("MenuId");
                        MenuId.InnerText = Convert.ToString(drm["MenuId"]);
                        nodemensudetails.AppendChild(MenuId);

                        XmlElement MenuType = doc.CreateElement("MenuType");
                        MenuType.InnerText = Convert.ToString(drm["MenuType"]);
                        nodemensudetails.AppendChild(MenuType);

                    }

                    DataTable dtMyDrink = ocEM.GetGuestOccDrink(vUserId,occId);
                    if (dtMyDrink == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }

                    XmlElement nodemydrink = doc.CreateElement("MyDrink");
                    childevent.AppendChild(nodemydrink);

                    foreach (DataRow drm in dtMyDrink.Rows)
                    {
                        XmlElement nodedrinkdetails = doc.CreateElement("MyDrinkDetails");
                        nodemydrink.AppendChild(nodedrinkdetails);

                        XmlElement GuestOccId = doc.CreateElement("GuestOccId");
                        GuestOccId.InnerText = Convert.ToString(drm["GuestOccId"]);
                        nodedrinkdetails.AppendChild(GuestOccId);

                        XmlElement GuestId = doc.CreateElement("GuestId");
                        GuestId.InnerText = Convert.ToString(drm["GuestId"]);
                        nodedrinkdetails.AppendChild(GuestId);

                        XmlElement OccId1 = doc.CreateElement("OccId");
                        OccId1.InnerText = Convert.ToString(drm["OccId"]);
                        nodedrinkdetails.AppendChild(OccId1);

                        XmlElement DrinkId = doc.CreateElement("DrinkId");
                        DrinkId.InnerText = Convert.ToString(drm["DrinkId"]);
                        nodedrinkdetails.AppendChild(DrinkId);

                        XmlElement DrinkType = doc.CreateElement("DrinkType");
                        DrinkType.InnerText = Convert.ToString(drm["DrinkType"]);
                        nodedrinkdetails.AppendChild(DrinkType);

                    }

                    // The status comes from a scalar call; 0 counts as failure only when
                    // ocEM.ErrorFlag is set, otherwise it is written as the status.
                    int guestStatus = ocEM.GetGuestOccStatus(occId, vUserId);
                    if (guestStatus == 0)
                    {
                        if (ocEM.ErrorFlag)
                        {
                            throw new Exception(ocEM.ErrorLog);
                        }
                    }

                    XmlElement noderguestStatus = doc.CreateElement("GuestStatus");
                    noderguestStatus.InnerText = Convert.ToString(guestStatus);
                    childevent.AppendChild(noderguestStatus);

                }


                DataTable dtname = ocEM.GetEventUserName(vUserId, vEventId);
                if (dtname == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                string uname = string.Empty;
                string ulname = string.Empty;
                foreach (DataRow dr in dtname.Rows)
                {
                    uname = Convert.ToString(dr["FirstName"]);
                    ulname = Convert.ToString(dr["LastName"]);
                }

                XmlElement userName = doc.CreateElement("UserName");
                userName.InnerText = uname + " " + ulname;
                // UserName and UserId sit directly under Data, after RemainingCount and Event.
                root.AppendChild(userName);


                XmlElement uid = doc.CreateElement("UserId");
                uid.InnerText = Convert.ToString(vUserId);
                root.AppendChild(uid);

                doc.Save(filepath);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "GetEventUserGroupRemCountXML :" + e.Message;
                objErr.GetErrorMessage(cErrorLog, "Wedding");
                return false;
            }
        }      
        /// <summary>
        /// Lists the occasions defined for an event sub-type under an Occs root, preceded by one
        /// EventName per row of the type name query for eventid. With no such row the file holds
        /// only Occ elements.
        /// </summary>
        public bool GetEventSubTypeOccXML(int vEventSubTypeId, int eventid, string filepath)
        {
            try
            {
                ClearErrors();
                DataTable dt = ocEM.GetEventSubTypeOcc(vEventSubTypeId);
                if (dt == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                DataTable dta = ocEMWeb.GetEventTypeName(eventid);
                if (dta == null)
                {
                    throw new Exception(ocEMWeb.ErrorLog);
                }


                XmlDocument doc = new XmlDocument();
                XmlDeclaration decl = doc.CreateXmlDeclaration("1.0", "utf-8", null);
                doc.AppendChild(decl);


                XmlElement root = doc.CreateElement("Occs");
                doc.AppendChild(root);

                foreach (DataRow drn in dta.Rows)
                {
                    XmlElement nodetName = doc.CreateElement("EventName");
                    nodetName.InnerText = Convert.ToString(drn["EventTypeName"]);
                    root.AppendChild(nodetName);
                }

                foreach (DataRow dr in dt.Rows)
                {
                    XmlElement node = doc.CreateElement("Occ");
                    root.AppendChild(node);

                    XmlElement nodeId = doc.CreateElement("OccId");
                    nodeId.InnerText = Convert.ToString(dr["OccId"]);
                    node.AppendChild(nodeId);

                    XmlElement nodename = doc.CreateElement("OccName");
                    nodename.InnerText = Convert.ToString(dr["OccName"]);
                    node.AppendChild(nodename);
                }

                doc.Save(filepath);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "GetEventSubTypeOccXML :" + e.Message;
                return false;
            }
        }
        /// <summary>
        /// Dispatches on flag: 5 stores a new occasion, 6 updates vOccId. Any other value returns
        /// an empty string rather than JSON. Both called methods catch their own errors and return
        /// their own JSON, which is passed back unchanged.
        /// </summary>
        public string AddUpdateEventMasterWeb(int vOccId, int vVenueId, DateTime vEventDate, DateTime vEventTime,
                                            string vEventName, string vDiscription, int vCreatedBy, int vTableType, int vNoOfTable,
                                                int vChairsPerTable,
                                                string vVenueName, string vVenueAdd, int vEventId, int flag,string image,
            string sesionid)
        {
            try
            {

                ClearErrors();

                string result = string.Empty;

                if (flag == 5)
                {
                    result = StoreEventMaster(vVenueId, vEventDate, vEventTime,
                                                vEventName, vDiscription, vCreatedBy, vTableType, vNoOfTable,
                                                vChairsPerTable, vVenueName, vVenueAdd, vEventId,image,sesionid);
                }
                else if (flag == 6)
                {
                    result = UpdateEventMaster(vOccId, vVenueId, vEventDate, vEventTime,
                                                vEventName, vDiscription, vCreatedBy, vTableType, vNoOfTable
                                                , vChairsPerTable, vEventId, vVenueName, vVenueAdd, image, sesionid);

                }
                else
                {
                    return result;
                }


                return result;

            }
            catch (Exception e)
            {
                // Builds the same two-key JSON shape as the called methods, with Success "0" and
                // the log text as data.
                cErrorFlag = true;
                cErrorLog = "StoreEventMaster :" + e.Message;
                Dictionary<string, string> Ad_list = new Dictionary<string, string>();
                Ad_list.Add("Success", "0");
                Ad_list.Add("data", cErrorLog);
                return giveJson(Ad_list);
            }
        }
        /// <summary>
        /// Serializes through Jayrock's JsonConvert; a Dictionary of two strings becomes a JSON
        /// object such as {"Success":"1","data":"42"}.
        /// </summary>
        private string giveJson(object convertme)
        {
            return Jayrock.Json.Conversion.JsonConvert.ExportToString(convertme);
        }

        /// <summary>
        /// Resolves both paths to absolute form, which also collapses . and .. segments, then
        /// checks the prefix ignoring case. The separator appended to folder keeps a sibling such
        /// as Temp2 from passing as inside Temp, and a path equal to folder itself fails because it
        /// lacks that trailing separator.
        /// </summary>
        private static bool IsInsideFolder(string folder, string path)
        {
            string root = System.IO.Path.GetFullPath(folder + "/");
            string full = System.IO.Path.GetFullPath(path);
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Creates one occasion and what hangs off it, in order: venue, occasion row, image, table
        /// set-up, attendance rows for hosts, their companions and the couple, then numbered tables
        /// with chairs. Each step is a separate helper call that throws on failure, stopping the
        /// sequence where it is. The JSON reply carries Success "1" with the new occasion id, or
        /// Success "0" with the log.
        /// </summary>
        public string StoreEventMaster(int vVenueId, DateTime vEventDate, DateTime vEventTime,
                                            string vEventName, string vDiscription, int vCreatedBy, int vTableType, int vNoOfTable,
                                                int vChairsPerTable,
                                                string vVenueName, string vVenueAdd, int vEventId,string image,
            string sesionid)

        {
            try
            {

                ClearErrors();
                // vVenueId 0 means "use the name and address". An existing venue with the same
                // name and address is reused instead of being stored again. With an empty name,
                // the id stays 0.
                if (vVenueId == 0)
                {
                    if (vVenueName != "")
                    {
                        DataTable dt1 = ocVenue.CheckVenueNameAdd(vVenueName, vVenueAdd);
                        if (dt1 == null)
                        {
                            throw new Exception(ocVenue.ErrorLog);
                        }
                        if (dt1.Rows.Count == 0)
                        {
                            // The venue is stored with three empty extra fields and then read back
                            // with the same values to learn its id, since the store call returns
                            // only a bool.
                            bool valid1 = ocVenue.StoreVenueMaster(vVenueName, vVenueAdd, "", "", "", vCreatedBy);
                            if (!valid1)
                            {
                                throw new Exception(ocVenue.ErrorLog);
                            }
                            vVenueId = ocVenue.GetVenueId(vVenueName, vVenueAdd, "", "", "", vCreatedBy);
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
                            // If several venues match the name and address, the last row's id is
                            // used.
                            foreach (DataRow dr in dt1.Rows)
                            {
                                vVenueId = Convert.ToInt32(dr["VenueId"]);
                            }
                        }
                    }
                }

                // The timestamp is rebuilt from whole seconds, dropping fractions, and the same
                // value goes to every store and id lookup below, which search for rows using the
                // values just written.
                DateTime todayDtTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day,
                                                     DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
                bool valid = ocEM.StoreEventMaster(vVenueId, vEventDate, vEventTime,
                                                     vEventName, vDiscription, vCreatedBy, todayDtTime, vEventId,0);
                if (!valid)
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                // The new id is found by querying with the same values just stored; here 0 always
                // counts as failure.
                int vOccId = ocEM.GetEventMasterId(vVenueId, vEventDate, vEventTime,
                                                     vEventName, vDiscription, vCreatedBy, todayDtTime, vEventId);
                if (vOccId == 0)
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                if (image != "") // put image in uplode folder and store in master
                {
                    string filepath = string.Empty;
                    string filepath2 = string.Empty;

                    // The source file is expected at Temp/<sesionid>/<image> and copied to
                    // Eventimage/<occasion id>/<image>.
                    filepath = ocComm.GetFilePath("Eventimage"); //filepath where we copy file
                    filepath2 = ocComm.GetFilePath("Temp");  // filepath where we get port from
                    string tempfolder = filepath2;
                    filepath2 = filepath2 + "/" + sesionid;


                    // The occasion folder is created before the path checks, so a rejected image
                    // name still leaves this folder in place.
                    string foldercheck = filepath + "/" + Convert.ToString(vOccId);
                    if (!System.IO.Directory.Exists(foldercheck))
                    {
                        System.IO.Directory.CreateDirectory(foldercheck);
                    }

                    string resultpath1 = foldercheck + "/" + image;
                    string resultpath2 = filepath2 + "/" + image;

                    // All three checks must pass: the session folder lies inside Temp, the source
                    // file inside the session folder, and the target inside the occasion folder. A
                    // name such as ../x.jpg resolves outside and is refused with "Invalid image
                    // name".
                    if (!IsInsideFolder(tempfolder, filepath2) || !IsInsideFolder(filepath2, resultpath2)
                        || !IsInsideFolder(foldercheck, resultpath1))
                    {
                        throw new Exception("Invalid image name");
                    }

                    // An existing file with the same name in the occasion folder is kept as it is;
                    // the copy runs only when no such file is there.
                    if (!System.IO.File.Exists(resultpath1))
                    {
                        System.IO.File.Copy(resultpath2, resultpath1, true);
                    }

                    // The image name is recorded on the occasion even when the copy was skipped
                    // because the file already existed.
                    bool valid9 = ocEM.StoreEventImage(vOccId, image);
                    if (!valid9)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                }

                // With no tables requested no set-up row is stored, yet the id lookup below still
                // runs.
                if (vNoOfTable > 0)
                {
                    bool valid4 = ocEM.StoreEventTable(vOccId, vTableType, vNoOfTable, vChairsPerTable, vCreatedBy, todayDtTime, vEventId);
                    if (!valid4)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                }
                // 0 is a valid answer unless ocEM flags an error; with vNoOfTable 0 the table loop
                // never uses it.
                int vOccTableId = ocEM.GetEventTableId(vOccId, vTableType, vNoOfTable, vChairsPerTable, vCreatedBy, todayDtTime, vEventId);
                if (vOccTableId == 0)
                {
                    if (ocEM.ErrorFlag)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                }

                // Automatically assign User to Occasion
                DataTable dtUser = ocEM.GetEventHosts(vEventId);
                if (dtUser == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }
                // Each host gets an attendance row for the new occasion with status 0, followed by
                // each of that host's companions; a host who is also bride or groom is passed
                // again in the next loop.
                foreach (DataRow drUser in dtUser.Rows)
                {
                    int vvUserId = Convert.ToInt32(drUser["UserId"]);
                    bool valid1 = ocEM.StoreGuestEventAtten(vOccId, vvUserId, 0);
                    if (!valid1)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                    DataTable dtUserComp = ocEM.GetUserCompanionList(vvUserId, vEventId);
                    if (dtUserComp == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                    foreach (DataRow drComp in dtUserComp.Rows)
                    {
                        int vvCompId = Convert.ToInt32(drComp["UserId"]);
                        bool valid2 = ocEM.StoreGuestEventAtten(vOccId, vvCompId, 0);
                        if (!valid2)
                        {
                            throw new Exception(ocEM.ErrorLog);
                        }

                    }
                }
                // The couple is added after the hosts, each with status 0.
                DataTable dtBrideGroom = ocEM.GetEventBrideGroom(vEventId);
                if (dtBrideGroom == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }
                foreach (DataRow drbrg in dtBrideGroom.Rows)
                {
                    int vvUserId = Convert.ToInt32(drbrg["UserId"]);
                    bool valid1 = ocEM.StoreGuestEventAtten(vOccId, vvUserId, 0);
                    if (!valid1)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                }

                // Automatically added all table to occasion
                string vTableName = ocEM.GetLastTableNameByOccId(vOccId, vEventId);
                // An empty name means either no table exists yet or the lookup failed; ErrorFlag
                // tells the two apart.
                if (vTableName == string.Empty)
                {

                    if (ocEM.ErrorFlag)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                }
                int vTblNo = 0;
                int a = 1;
                if (vTableName == string.Empty)
                {
                    vTblNo = 1;
                }
                else
                {
                    // Remove(0, 5) drops the five characters of "Table", leaving " 7" from "Table
                    // 7"; Convert.ToInt32 accepts the leading space and gives 7, so numbering
                    // resumes at 8. A name not in that form throws and fails the call.
                    vTblNo = Convert.ToInt32(vTableName.Remove(0, 5));
                    vTblNo++;
                }

                // Example: last table "Table 7", vNoOfTable 3 and vChairsPerTable 10 create Table
                // 8, 9 and 10, each with chairs numbered 1 to 10, all under vOccTableId.
                while (a <= vNoOfTable)
                {
                    string AutoTableName = "Table " + vTblNo;
                    bool valid5 = ocEM.StoreTableMaster(vOccTableId, AutoTableName, vEventId, vChairsPerTable, vCreatedBy, todayDtTime,vTableType);
                    if (!valid5)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                    // The new table's id is found with the values just stored; the name differs on
                    // each pass because vTblNo rises every time.
                    int vAutoId = ocEM.GetTableMasterId(vOccTableId, AutoTableName, vEventId, vChairsPerTable, vCreatedBy, todayDtTime, vTableType); ;
                    if (vAutoId == 0)
                    {
                        if (ocEM.ErrorFlag)
                        {
                            throw new Exception(ocEM.ErrorLog);
                        }
                    }
                    int s = 1;
                    while (s <= vChairsPerTable)
                    {
                        // Each chair is stored with its seat number s and 0 as the second
                        // argument.
                        bool valid6 = ocEM.StoreTableChairs(vAutoId, 0, s);
                        if (!valid6)
                        {
                            throw new Exception(ocEM.ErrorLog);
                        }
                        s++;
                    }

                    vTblNo++;
                    a++;
                }
                // On success, data holds the new occasion id as text.
                Dictionary<string, string> Ad_list = new Dictionary<string, string>();
                Ad_list.Add("Success", "1");
                Ad_list.Add("data", Convert.ToString(vOccId));
                return giveJson(Ad_list);
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "StoreEventMaster :" + e.Message;
                Dictionary<string, string> Ad_list = new Dictionary<string, string>();
                Ad_list.Add("Success", "0");
                Ad_list.Add("data", cErrorLog);
                return giveJson(Ad_list);
            }
        }
        /// <summary>
        /// Compares the stored occasion with the new values and writes only what changed, in three
        /// independent groups: occasion fields (venue, name, date, time, description), table set-up
        /// (type, count, chairs) and the image. The first two groups are logged with their old
        /// values. A change of venue, date or time also notifies attending guests for whom
        /// CheckUserAttNotAttNoti returns 1.
        /// </summary>
        public string UpdateEventMaster(int vOccId, int vVenueId, DateTime vEventDate, DateTime vEventTime,
                                           string vEventName, string vDiscription, int vCreatedBy, int vTableType,
                                           int vNoOfTable
                                           , int vChairsPerTable, int vEventId, string vVenueName, string vVenueAdd, string image ,
            string sesionid)
        {
            try
            {
                ClearErrors();

                DataTable dt = ocEM.GetEventDetailsById(vOccId, vEventId);
                if (dt == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                // Defaults are the 1900 sentinel and zeros, so if the occasion is not found every
                // comparison below counts as a change. With several rows the last one wins.
                int venueid1 = 0;
                string eventName1 = string.Empty;
                DateTime eventdate1 = new DateTime(1900, 1, 1);
                DateTime eventtime1 = new DateTime(1900, 1, 1, 0, 0, 0);
                string discr1 = string.Empty;
                int tableid1 = 0;
                int notable1 = 0;
                int chairt1 = 0;
                foreach (DataRow dr in dt.Rows)
                {
                    venueid1 = Convert.ToInt32(dr["VenueId"]);
                    eventName1 = Convert.ToString(dr["EventName"]);
                    eventdate1 = Convert.ToDateTime(dr["EventDate"]);
                    eventtime1 = Convert.ToDateTime(dr["EventTime"]);
                    discr1 = Convert.ToString(dr["Discription"]);
                    tableid1 = Convert.ToInt32(dr["TableTypeId"]);
                    notable1 = Convert.ToInt32(dr["NoOfTable"]);
                    chairt1 = Convert.ToInt32(dr["ChairTable"]);
                }

                DateTime todayDtTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day,
                                                      DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);


                // DateTime comparisons here include the time of day, so the same day with a
                // different stored time still counts as a change.
                if (venueid1 != vVenueId || eventName1 != vEventName || eventdate1 != vEventDate || eventtime1 != vEventTime
                    || discr1 != vDiscription)
                {

                    if (vVenueId == 0)
                    {
                        if (vVenueName != "")
                        {
                            DataTable dt1 = ocVenue.CheckVenueNameAdd(vVenueName, vVenueAdd);
                            if (dt1 == null)
                            {
                                throw new Exception(ocVenue.ErrorLog);
                            }
                            if (dt1.Rows.Count == 0)
                            {
                                bool valid1 = ocVenue.StoreVenueMaster(vVenueName, vVenueAdd, "", "", "", vCreatedBy);
                                if (!valid1)
                                {
                                    throw new Exception(ocVenue.ErrorLog);
                                }
                                vVenueId = ocVenue.GetVenueId(vVenueName, vVenueAdd, "", "", "", vCreatedBy);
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
                                foreach (DataRow dr in dt1.Rows)
                                {
                                    vVenueId = Convert.ToInt32(dr["VenueId"]);
                                }
                            }
                        }
                    }
                    else
                    {
                        // With an existing venue id, the stored name and address are overwritten
                        // when they differ from the submitted ones; this runs only when an
                        // occasion field changed.
                        DataTable dt1 = ocVenue.GetVenueDetailsById(vVenueId);
                        if (dt1 == null)
                        {
                            throw new Exception(ocVenue.ErrorLog);
                        }

                        if (dt1.Rows.Count > 0)
                        {
                            foreach (DataRow dr in dt1.Rows)
                            {
                                string venuename = Convert.ToString(dr["VenueName"]);
                                string venueaddress = Convert.ToString(dr["VenueAddress"]);
                                if (venuename != vVenueName || venueaddress != vVenueAdd)
                                {
                                    bool valid1 = ocVenue.UpdateVanueMaster(vVenueId, vVenueName, vVenueAdd);
                                    if (!valid1)
                                    {
                                        throw new Exception(ocVenue.ErrorLog);
                                    }
                                }
                            }
                        }
                    }

                    bool valid = ocEM.UpdateEventMaster(vOccId, vVenueId, vEventDate, vEventTime,
                                                         vEventName, vDiscription, vCreatedBy, todayDtTime, vEventId);
                    if (!valid)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }

                    // Only a change of calendar day recomputes the event date and tasks; a time
                    // change on the same day skips this block.
                    if (eventdate1.Date != vEventDate.Date)
                    {
                        // fEventDate ends as the earliest occasion date of the event, skipping 1900-01-01
                        // entries, which mean "no date". If every occasion is undated, nothing
                        // below runs.
                        DateTime fEventDate = new DateTime(1900, 1, 1);
                        DataTable dt1 = ocEM.GetEventOcc(vEventId);
                        if (dt1 == null)
                        {
                            throw new Exception(ocEM.ErrorLog);
                        }
                        foreach (DataRow dr in dt1.Rows)
                        {
                            DateTime eventdate = Convert.ToDateTime(dr["OccDate"]);
                            if (eventdate.ToString("yyyy-MM-dd") != "1900-01-01")
                            {
                                if (fEventDate.ToString("yyyy-MM-dd") == "1900-01-01")
                                {
                                    fEventDate = eventdate.Date;
                                }
                                else
                                {
                                    if (fEventDate.Date > eventdate.Date)
                                    {
                                        fEventDate = eventdate.Date;
                                    }
                                }
                            }
                        }
                        if (fEventDate.ToString("yyyy-MM-dd") != "1900-01-01")
                        {
                            bool valid9 = ocEM.UpdateEventDate(vEventId, fEventDate.Date);
                            if (!valid9)
                            {
                                throw new Exception(ocEM.ErrorLog);
                            }
                            DataTable dt9 = ocEM.GetPenddingDefaultTask(vEventId);
                            if (dt9 == null)
                            {
                                throw new Exception(ocEM.ErrorLog);
                            }
                            // Each pending default task is deleted and stored again, due TaskDays
                            // before fEventDate. Example: fEventDate of 20 June with 30 days gives 21 May. A due
                            // date already in the past is moved to today.
                            foreach (DataRow dr in dt9.Rows)
                            {
                                int tId = Convert.ToInt32(dr["TaskId"]);
                                int assignid = Convert.ToInt32(dr["AssignToId"]);
                                int taskdefid = Convert.ToInt32(dr["TaskDefId"]);
                                string taskname = Convert.ToString(dr["TaskName"]);
                                int taskday = Convert.ToInt32(dr["TaskDays"]);
                                int catogory = Convert.ToInt32(dr["CategoryId"]);

                                // Each pending task is deleted first and stored again as a new row
                                // with the new due date; the old task id is not passed on.
                                bool flag = ocEM.DeleteTaskMgnt(tId, vEventId);
                                if (!flag)
                                {
                                    throw new Exception(ocEM.ErrorLog);
                                }

                                DateTime taskDate = fEventDate.AddDays(-taskday);
                                if (taskDate.Date < todayDtTime.Date)
                                {
                                    taskDate = todayDtTime.Date;
                                }
                                // The task time and the two trailing time arguments all get the
                                // sentinel time value.
                                DateTime taskTime = new DateTime(1900, 1, 1, 0, 0, 0);


                                bool valid2 = ocEM.StoreTaskMgnt(taskname, 0, taskDate, catogory, "",
                                                      assignid, 0, vCreatedBy,
                                                      todayDtTime, vEventId, taskTime, taskdefid, taskTime, taskTime);
                                if (!valid2)
                                {
                                    throw new Exception(ocEM.ErrorLog);
                                }
                            }

                        }

                    }

                    // The log receives the values read before the update, so it records what was
                    // replaced.
                    bool valid3 = ocEM.StoreEventMasterlog(vOccId, venueid1, eventdate1, eventtime1, eventName1,
                                                             discr1, vCreatedBy, todayDtTime, vEventId);
                    if (!valid3)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }


                }

                // Table changes are checked on their own, whether or not an occasion field
                // changed; the old type, count and chairs go to the table log.
                if (tableid1 != vTableType || chairt1 != vChairsPerTable || notable1 != vNoOfTable)
                {
                    bool valid2 = ocEM.UpdateEventTable(vOccId, vTableType, vNoOfTable, vChairsPerTable, vCreatedBy,
                                                          todayDtTime, vEventId);
                    if (!valid2)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                    bool valid1 = ocEM.StoreEventTablelog(vOccId, tableid1, notable1, chairt1, vCreatedBy, todayDtTime, vEventId);
                    if (!valid1)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                }

                // Name or description changes alone send nothing; only venue, date or time,
                // including time of day, lead to notifications.
                if (venueid1 != vVenueId || eventdate1 != vEventDate || eventtime1 != vEventTime)
                {

                    string occname = ocEM.GetEventName(vEventId);
                    if (occname == string.Empty)
                    {
                        if (ocEM.ErrorFlag)
                        {
                            throw new Exception(ocEM.ErrorLog);
                        }
                    }
                    DataTable dtUser = ocEM.GetEventAllAttendGuest(vOccId, vEventId);
                    if (dtUser == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                    foreach (DataRow dr in dtUser.Rows)
                    {
                        int UserId = Convert.ToInt32(dr["UserId"]);
                        string UserName = Convert.ToString(dr["FirstName"]) + " " + Convert.ToString(dr["LastName"]);
                        // 1 means this user is notified; 0 is checked against ErrorFlag, and any
                        // other value skips the user.
                        int atnotatt = ocEM.CheckUserAttNotAttNoti(UserId);
                        if (atnotatt == 0)
                        {
                            if (ocEM.ErrorFlag)
                            {
                                throw new Exception(ocEM.ErrorLog);
                            }
                        }

                        if (atnotatt == 1)
                        {

                            DataTable dtToken = ocEM.GetUserToken(Convert.ToString(UserId));
                            if (dtToken == null)
                            {
                                throw new Exception(ocEM.ErrorLog);
                            }
                            string vMTokey = string.Empty;
                            // Every non-empty token of the user gets its own notification, so a
                            // user with two devices receives two.
                            foreach (DataRow drT in dtToken.Rows)
                            {
                                vMTokey = Convert.ToString(drT["UserToken"]);
                                if (vMTokey != string.Empty)
                                {
                                    // The alert text uses the new occasion name and date, written
                                    // as dd-MM-yyyy.
                                    string vAlert = "Alert! Our " + vEventName +
                                                       " has changed. We have updated the Venue : " +
                                                        vEventDate.ToString("dd-MM-yyyy") + " and Occasion Name and Time   . We look forward to seeing you there!";

                                    string vJson = ocGuest.JsonForSendNotification(vEventId,vAlert, UserId
                                                                                ,"UpdateOccasion",vOccId);
                                    // A null payload with no error flag still goes on to
                                    // SendNotification; a false send is fatal only when ocGuest
                                    // flags an error.
                                    if (vJson == null)
                                    {
                                        if (ocGuest.ErrorFlag)
                                        {
                                            throw new Exception(ocGuest.ErrorLog);
                                        }
                                    }

                                    bool valid = ocGuest.SendNotification(vMTokey, "Update Occasion", vJson);
                                    if (!valid)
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
                // Mirrors the image block of StoreEventMaster and runs whenever an image name is
                // given, even if nothing else changed.
                if (image != "") // put image in uplode folder and store in master
                {
                    string filepath = string.Empty;
                    string filepath2 = string.Empty;
                    filepath = ocComm.GetFilePath("Eventimage");//filepath where we copy file
                    filepath2 = ocComm.GetFilePath("Temp");  // filepath where we get port from
                    string tempfolder = filepath2;
                    filepath2 = filepath2 + "/" + sesionid;

                    string foldercheck = filepath + "/"+ Convert.ToString(vOccId);
                    if (!System.IO.Directory.Exists(foldercheck))
                    {
                        System.IO.Directory.CreateDirectory(foldercheck);
                    }

                    string resultpath1 = foldercheck + "/" + image;
                    string resultpath2 = filepath2 + "/" + image;

                    if (!IsInsideFolder(tempfolder, filepath2) || !IsInsideFolder(filepath2, resultpath2)
                        || !IsInsideFolder(foldercheck, resultpath1))
                    {
                        throw new Exception("Invalid image name");
                    }

                    if (!System.IO.File.Exists(resultpath1))
                    {
                        System.IO.File.Copy(resultpath2, resultpath1, true);
                    }

                    bool valid9 = ocEM.StoreEventImage(vOccId, image);
                    if (!valid9)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                }
                // On success data is empty; the caller learns only that the update went through.
                Dictionary<string, string> Ad_list = new Dictionary<string, string>();
                Ad_list.Add("Success", "1");
                Ad_list.Add("data", "");
                return giveJson(Ad_list);
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "UpdateEventMaster: " + e.Message;
                Dictionary<string, string> Ad_list = new Dictionary<string, string>();
                Ad_list.Add("Success", "0");
                Ad_list.Add("data", cErrorLog);
                return giveJson(Ad_list);
            }
        }
        
        /// <summary>
        /// Lists the event's occasions under Event/EventOcc for the user's role, with the same
        /// menu, drink and dress code rules as the home screen, plus a table total and seating
        /// statistics per occasion.
        /// </summary>
        public bool OccAllDetailsXML(int vEventId, int vUserId, string vFilePath)
        {
            try
            {

                ClearErrors();
                DataTable dtEvent = null;

                // The role is looked up by user alone, not per event; zero is valid unless
                // ocGuestNew flags an error.
                int roleid = ocGuestNew.GetUserRole(vUserId);
                if (roleid == 0)
                {
                    if (ocGuestNew.ErrorFlag)
                    {
                        throw new Exception(ocGuestNew.ErrorLog);
                    }
                }

                //if guest, in that case, guest Occasions are filtered by occasions he has been invited.

                if (roleid == 4)
                {

                    dtEvent = ocWGuest.GetGuestOccassion(vUserId, vEventId);
                    if (dtEvent == null)
                    {
                        throw new Exception(ocWGuest.ErrorLog);
                    }
                }
                else
                {
                    dtEvent = ocEM.GetEventMaster(vEventId);
                    if (dtEvent == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                }

                XmlDocument doc = new XmlDocument();
                XmlDeclaration decl = doc.CreateXmlDeclaration("1.0", "utf-8", null);
                doc.AppendChild(decl);


                XmlElement eventnode = doc.CreateElement("Event");
                doc.AppendChild(eventnode);

                XmlElement RoleId = doc.CreateElement("RoleId");
                RoleId.InnerText = roleid.ToString();
                eventnode.AppendChild(RoleId);              

                XmlElement nodeEvent = doc.CreateElement("EventOcc");
                eventnode.AppendChild(nodeEvent);

                
                foreach (DataRow dr in dtEvent.Rows)
                {
                    XmlElement child = doc.CreateElement("OccDetails");
                    nodeEvent.AppendChild(child);

                    int occId = Convert.ToInt32(dr["OccId"]);
                    int vvenueid = Convert.ToInt32(dr["VenueId"]);
                    string venueName = Convert.ToString(dr["VenueName"]);
                    string occName = Convert.ToString(dr["OccName"]);
                    DateTime occDate = Convert.ToDateTime(dr["OccDate"]);
                    DateTime occTime = Convert.ToDateTime(dr["OccTime"]);
                    string discription = "";
                    string image = "";

                    if (roleid != 4)
                    {
                        discription = Convert.ToString(dr["Discription"]);
                        image = Convert.ToString(dr["OccImage"]);
                    }
                    else
                    {
                        // Guests get no description, but here the image URL is written for every
                        // role, so guests see the EventImage link.
                        image = Convert.ToString(dr["EventImage"]);
                    }

                    string imageurl = string.Empty;
                    if (image != "")
                    {
                        // The base URL is joined straight to "Eventimage//" with no slash between,
                        // unlike the home screen's //Eventimage//.
                        string urllink = ocComm.GetURL() + "Eventimage//" + occId + "";
                        imageurl = urllink + "//" + image;
                    }

                    int totaltable = 0;
                    DataTable dttable = ocEM.CheckEventTable(occId, vEventId);
                    if (dttable == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }


                    XmlElement occid = doc.CreateElement("EventId");
                    occid.InnerText = Convert.ToString(occId);
                    child.AppendChild(occid);

                    XmlElement venueid = doc.CreateElement("VenueId");
                    venueid.InnerText = Convert.ToString(vvenueid); 
                    child.AppendChild(venueid);

                    XmlElement venuenode = doc.CreateElement("VenueName");
                    if (venueName != "")
                    {
                        venuenode.InnerText = venueName;
                    }
                    child.AppendChild(venuenode);

                    XmlElement occnamenode = doc.CreateElement("EventName");
                    occnamenode.InnerText = occName;
                    child.AppendChild(occnamenode);


                    string strDays = occDate.DayOfWeek.ToString();
                    XmlElement occdatenode = doc.CreateElement("EventDate");
                    // EventDate is the English weekday name, a comma with no space, then dd MMM
                    // yyyy.
                    occdatenode.InnerText = strDays + "," + occDate.ToString("dd MMM yyyy");
                    child.AppendChild(occdatenode);

                    XmlElement occTimenode = doc.CreateElement("EventTime");
                    occTimenode.InnerText = occTime.ToString("HH:mm");
                    child.AppendChild(occTimenode);

                    XmlElement occdiscriptionnode = doc.CreateElement("Discription");
                    child.AppendChild(occdiscriptionnode);

                    XmlElement occImgnode = doc.CreateElement("ImageURL");
                    child.AppendChild(occImgnode);

                     occdiscriptionnode.InnerText = discription;
                    if (imageurl != "")
                    {
                        occImgnode.InnerText = imageurl;
                    }

                    if (dttable.Rows.Count > 0)
                    {
                        // TotalTables adds NoOfTable over every set-up row of the occasion:
                        // set-ups of 5 and 3 tables give 8.
                        foreach (DataRow drt in dttable.Rows)
                        {
                            totaltable = totaltable + Convert.ToInt32(drt["NoOfTable"]);
                        }

                       XmlElement tableflagnode = doc.CreateElement("TableStatus");
                        tableflagnode.InnerText = "1";
                        child.AppendChild(tableflagnode);
                    }
                    else
                    {
                        XmlElement tableflagnode = doc.CreateElement("TableStatus");
                        tableflagnode.InnerText = "0";
                        child.AppendChild(tableflagnode);
                    }

                    DataTable dtevent = ocEM.GetEventDetailsById(occId, vEventId);
                    if (dtevent == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                    int attendcount = 0, notattendcount = 0, waitingcount = 0;
                    foreach (DataRow drEvent in dtevent.Rows)
                    {
                        attendcount = Convert.ToInt32(drEvent["AttendCount"]);
                        notattendcount = Convert.ToInt32(drEvent["NotAttendCount"]);
                        waitingcount = Convert.ToInt32(drEvent["WaitingCount"]);
                    }

                    XmlElement occattendCountnode = doc.CreateElement("AttendCount");
                    occattendCountnode.InnerText = Convert.ToString(attendcount);
                    child.AppendChild(occattendCountnode);

                    XmlElement occnotattendCountnode = doc.CreateElement("NotAttendCount");
                    occnotattendCountnode.InnerText = Convert.ToString(notattendcount);
                    child.AppendChild(occnotattendCountnode);

                    XmlElement occwaitingCountnode = doc.CreateElement("WaitingCount");
                    occwaitingCountnode.InnerText = Convert.ToString(waitingcount);
                    child.AppendChild(occwaitingCountnode);

                    DataTable dtMenu = ocEM.GetOccMenu(occId);
                    if (dtMenu == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }

                    XmlElement occmenunode = doc.CreateElement("Menu");
                    child.AppendChild(occmenunode);

                    if (dtMenu.Rows.Count == 0)
                    {
                        dtMenu = ocEM.GetMenuMaster();
                        if (dtMenu == null)
                        {
                            throw new Exception(ocEM.ErrorLog);
                        }

                        XmlElement nodemenu = doc.CreateElement("IsSet");
                        nodemenu.InnerText = "1";
                        occmenunode.AppendChild(nodemenu);
                    }
                    else
                    {
                        XmlElement nodemenu = doc.CreateElement("IsSet");
                        nodemenu.InnerText = "0";
                        occmenunode.AppendChild(nodemenu);
                        foreach (DataRow drm in dtMenu.Rows)
                        {
                            XmlElement nodemenudetails = doc.CreateElement("MenuDetails");
                            occmenunode.AppendChild(nodemenudetails);

                            XmlElement OccMenuId = doc.CreateElement("OccMenuId");
                            OccMenuId.InnerText = Convert.ToString(drm["OccMenuId"]);
                            nodemenudetails.AppendChild(OccMenuId);

                            XmlElement OccId = doc.CreateElement("OccId");
                            OccId.InnerText = Convert.ToString(drm["OccId"]);
                            nodemenudetails.AppendChild(OccId);

                            XmlElement MenuId = doc.CreateElement("MenuId");
                            MenuId.InnerText = Convert.ToString(drm["MenuId"]);
                            nodemenudetails.AppendChild(MenuId);

                            XmlElement MenuType = doc.CreateElement("MenuType");
                            MenuType.InnerText = Convert.ToString(drm["MenuType"]);
                            nodemenudetails.AppendChild(MenuType);

                        }

                    }

                    DataTable dtDrink = ocEM.GetOccDrink(occId);
                    if (dtDrink == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }

                    XmlElement occnodedrink = doc.CreateElement("Drink");
                    child.AppendChild(occnodedrink);

                    if (dtDrink.Rows.Count == 0)
                    {
                        dtDrink = ocEM.GetDrinkMaster();
                        if (dtDrink == null)
                        {
                            throw new Exception(ocEM.ErrorLog);
                        }

                        XmlElement nodedrink = doc.CreateElement("IsSet");
                        nodedrink.InnerText = "1";
                        occnodedrink.AppendChild(nodedrink);
                    }
                    else
                    {
                        XmlElement nodedrink = doc.CreateElement("IsSet");
                        nodedrink.InnerText = "0";
                        occnodedrink.AppendChild(nodedrink);
                        foreach (DataRow drd in dtDrink.Rows)
                        {
                            XmlElement nodedrinkdetails = doc.CreateElement("DrinkDetails");
                            occnodedrink.AppendChild(nodedrinkdetails);

                            XmlElement OccDrinkId = doc.CreateElement("OccDrinkId");
                            OccDrinkId.InnerText = Convert.ToString(drd["OccDrinkId"]);
                            nodedrinkdetails.AppendChild(OccDrinkId);

                            XmlElement OccId = doc.CreateElement("OccId");
                            OccId.InnerText = Convert.ToString(drd["OccId"]);
                            nodedrinkdetails.AppendChild(OccId);

                            XmlElement DrinkId = doc.CreateElement("DrinkId");
                            DrinkId.InnerText = Convert.ToString(drd["DrinkId"]);
                            nodedrinkdetails.AppendChild(DrinkId);

                            XmlElement DrinkType = doc.CreateElement("DrinkType");
                            DrinkType.InnerText = Convert.ToString(drd["DrinkType"]);
                            nodedrinkdetails.AppendChild(DrinkType);

                        }

                    }

                    DataTable dtman = ocEM.GetOccDressCodeMan(occId);
                    if (dtman == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }

                    DataTable dtwoman = ocEM.GetOccDressCodeWoman(occId);
                    if (dtwoman == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }

                    XmlElement occnodeman = doc.CreateElement("Man");
                    child.AppendChild(occnodeman);

                    if (dtman.Rows.Count == 0)
                    {
                        XmlElement nodeman = doc.CreateElement("IsSet");
                        nodeman.InnerText = "1";
                        occnodeman.AppendChild(nodeman);

                        dtman = ocEM.GetDressCodeType("Man");
                        if (dtman == null)
                        {
                            throw new Exception(ocEM.ErrorLog);
                        }
                    }
                    else
                    {
                        XmlElement nodeman = doc.CreateElement("IsSet");
                        nodeman.InnerText = "0";
                        occnodeman.AppendChild(nodeman);

                        foreach (DataRow drm in dtman.Rows)
                        {
                            XmlElement nodemandetails = doc.CreateElement("ManDetails");
                            occnodeman.AppendChild(nodemandetails);

                            XmlElement OccDressId = doc.CreateElement("OccDressId");
                            OccDressId.InnerText = Convert.ToString(drm["OccDressId"]);
                            nodemandetails.AppendChild(OccDressId);

                            XmlElement OccId = doc.CreateElement("OccId");
                            OccId.InnerText = Convert.ToString(drm["OccId"]);
                            nodemandetails.AppendChild(OccId);

                            XmlElement DressCodeId = doc.CreateElement("DressCodeId");
                            DressCodeId.InnerText = Convert.ToString(drm["DressCodeId"]);
                            nodemandetails.AppendChild(DressCodeId);

                            XmlElement DressCode = doc.CreateElement("DressCode");
                            DressCode.InnerText = Convert.ToString(drm["DressCode"]);
                            nodemandetails.AppendChild(DressCode);

                        }

                    }

                    XmlElement occnodewoman = doc.CreateElement("Woman");
                    child.AppendChild(occnodewoman);

                    if (dtwoman.Rows.Count == 0)
                    {

                        XmlElement nodewoman = doc.CreateElement("IsSet");
                        nodewoman.InnerText = "1";
                        occnodewoman.AppendChild(nodewoman);

                        dtwoman = ocEM.GetDressCodeType("Woman");
                        if (dtwoman == null)
                        {
                            throw new Exception(ocEM.ErrorLog);
                        }

                    }
                    else
                    {
                        XmlElement nodewoman = doc.CreateElement("IsSet");
                        nodewoman.InnerText = "0";
                        occnodewoman.AppendChild(nodewoman);

                        foreach (DataRow drw in dtwoman.Rows)
                        {
                            XmlElement nodewomandetails = doc.CreateElement("WomanDetails");
                            occnodewoman.AppendChild(nodewomandetails);

                            XmlElement OccDressId = doc.CreateElement("OccDressId");
                            OccDressId.InnerText = Convert.ToString(drw["OccDressId"]);
                            nodewomandetails.AppendChild(OccDressId);

                            XmlElement OccId = doc.CreateElement("OccId");
                            OccId.InnerText = Convert.ToString(drw["OccId"]);
                            nodewomandetails.AppendChild(OccId);

                            XmlElement DressCodeId = doc.CreateElement("DressCodeId");
                            DressCodeId.InnerText = Convert.ToString(drw["DressCodeId"]);
                            nodewomandetails.AppendChild(DressCodeId);

                            XmlElement DressCode = doc.CreateElement("DressCode");
                            DressCode.InnerText = Convert.ToString(drw["DressCode"]);
                            nodewomandetails.AppendChild(DressCode);

                        }

                    }

                    DataTable dtStatus = ocEM.GetGuestOccStatusTable(occId, vUserId);
                    if (dtStatus == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                    int occTableId = 0;
                    int guestStatus = 0;
                    foreach (DataRow drs in dtStatus.Rows)
                    {
                        occTableId = Convert.ToInt32(drs["OccTableId"]);
                        guestStatus = Convert.ToInt32(drs["GuestStatus"]);
                    }

                    XmlElement noderguestStatus = doc.CreateElement("GuestStatus");
                    noderguestStatus.InnerText = Convert.ToString(guestStatus);
                    child.AppendChild(noderguestStatus);

                    XmlElement noderocctableId = doc.CreateElement("OccTableId");
                    noderocctableId.InnerText = Convert.ToString(occTableId);
                    child.AppendChild(noderocctableId);

                    XmlElement nodertotaltable = doc.CreateElement("TotalTables");
                    nodertotaltable.InnerText = Convert.ToString(totaltable);
                    child.AppendChild(nodertotaltable);

                  //Starting statistic

                    DataTable dtAttend = ocGuestNew.GetAllGuest(occId, vEventId);
                    if (dtAttend == null)
                    {
                        throw new Exception(ocGuestNew.ErrorLog);
                    }
                    // Statistics are row counts: attending guests, guests with a chair, and empty
                    // chairs.
                    int attending = dtAttend.Rows.Count;

                    DataTable dtChair = ocGuestNew.GetChairAllocatUser(occId, vEventId);
                    if (dtChair == null)
                    {
                        throw new Exception(ocGuestNew.ErrorLog);
                    }
                    int seated = dtChair.Rows.Count;

                    DataTable dtempty = ocGuestNew.GetEmptyChairList(occId, vEventId);
                    if (dtempty == null)
                    {
                        throw new Exception(ocGuestNew.ErrorLog);
                    }
                    int emptychair = dtempty.Rows.Count;

                    XmlElement occwaitingAttendnode = doc.CreateElement("AttendingCount");
                    occwaitingAttendnode.InnerText = Convert.ToString(attending);
                    child.AppendChild(occwaitingAttendnode);

                    XmlElement occwaitingseatnode = doc.CreateElement("SeatedCount");
                    occwaitingseatnode.InnerText = Convert.ToString(seated);
                    child.AppendChild(occwaitingseatnode);

                    // UnSeatedCount is attending minus seated: 50 attending with 42 seated gives
                    // 8.
                    int unseated = attending - seated;
                    XmlElement occwaitingUnSeatnode = doc.CreateElement("UnSeatedCount");
                    occwaitingUnSeatnode.InnerText = Convert.ToString(unseated);
                    child.AppendChild(occwaitingUnSeatnode);

                    XmlElement occwaitingEmptynode = doc.CreateElement("EmptyChairs");
                    occwaitingEmptynode.InnerText = Convert.ToString(emptychair);
                    child.AppendChild(occwaitingEmptynode);
                }

                DataTable dtname = ocEM.GetEventUserName(vUserId, vEventId);
                if (dtname == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                string uname = string.Empty;
                string ulname = string.Empty;
                foreach (DataRow dr in dtname.Rows)
                {
                    uname = Convert.ToString(dr["FirstName"]);
                    ulname = Convert.ToString(dr["LastName"]);

                }

                XmlElement userName = doc.CreateElement("UserName");
                userName.InnerText = uname + " " + ulname;
                // UserName is appended under Event after EventOcc.
                eventnode.AppendChild(userName);

                doc.Save(vFilePath);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "EventwiseOccDetailsXML :" + e.Message;
                return false;
            }
        }

        /// <summary>
        /// Lists every occasion of the event for the RSVP screen, marking which ones the schedule
        /// vRSVPSchId covers, with the user's table, choices and status. NoInviteFlag at the end is
        /// 1 only when every listed occasion has GuestStatus 1.
        /// </summary>
        public bool EventwiseOccDetailsRSVPXML(int vEventId, int vUserId, string vFilePath, int vRSVPSchId)
        {
            try
            {

                ClearErrors();


                // Occasions tied to the schedule are read once and searched per occasion below.
                DataTable dtsel = ocEM.GetRSVPScheduleOcc(vRSVPSchId, vEventId);
                if (dtsel == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }
                
                
                DataTable dtEvent = ocEM.GetEventMaster(vEventId);
                if (dtEvent == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }
                

                XmlDocument doc = new XmlDocument();
                XmlDeclaration decl = doc.CreateXmlDeclaration("1.0", "utf-8", null);
                doc.AppendChild(decl);

                XmlElement eventnode = doc.CreateElement("Event");
                doc.AppendChild(eventnode);

                XmlElement nodeEvent = doc.CreateElement("EventOcc");
                eventnode.AppendChild(nodeEvent);

                // Starts at 1 and drops to 0 as soon as any occasion's GuestStatus is not 1; with
                // no occasions it stays 1.
                int seletOccFlag = 1;

                foreach (DataRow dr in dtEvent.Rows)
                {
                    XmlElement child = doc.CreateElement("OccDetails");
                    nodeEvent.AppendChild(child);

                    int occId = Convert.ToInt32(dr["OccId"]);
                    int vvenueid = Convert.ToInt32(dr["VenueId"]);
                    string venueName = Convert.ToString(dr["VenueName"]);
                    string occName = Convert.ToString(dr["OccName"]);
                    DateTime occDate = Convert.ToDateTime(dr["OccDate"]);
                    DateTime occTime = Convert.ToDateTime(dr["OccTime"]);
                    string discription = Convert.ToString(dr["Discription"]);
                    string image = Convert.ToString(dr["OccImage"]);

                    string imageurl = string.Empty;
                    if (image != "")
                    {
                        string urllink = ocComm.GetURL() + "Eventimage//" + occId + "";
                        imageurl = urllink + "//" + image;
                    }

                    DataTable dttable = ocEM.CheckEventTable(occId, vEventId);
                    if (dttable == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }


                    XmlElement occid = doc.CreateElement("EventId");
                    occid.InnerText = Convert.ToString(occId);
                    child.AppendChild(occid);

                    XmlElement venueid = doc.CreateElement("VenueId");
                    venueid.InnerText = Convert.ToString(vvenueid); ;
                    child.AppendChild(venueid);

                    XmlElement venuenode = doc.CreateElement("VenueName");
                    venuenode.InnerText = venueName;
                    child.AppendChild(venuenode);

                    XmlElement occnamenode = doc.CreateElement("EventName");
                    occnamenode.InnerText = occName;
                    child.AppendChild(occnamenode);

                    XmlElement occdatenode = doc.CreateElement("EventDate");
                    occdatenode.InnerText = occDate.ToString("dd-MM-yyyy");
                    child.AppendChild(occdatenode);

                    XmlElement occTimenode = doc.CreateElement("EventTime");
                    occTimenode.InnerText = occTime.ToString("HH:mm");
                    child.AppendChild(occTimenode);

                    XmlElement occdiscriptionnode = doc.CreateElement("Discription");
                    occdiscriptionnode.InnerText = discription;
                    child.AppendChild(occdiscriptionnode);

                    XmlElement occImgnode = doc.CreateElement("ImageURL");
                    occImgnode.InnerText = imageurl;
                    child.AppendChild(occImgnode);

                    if (dttable.Rows.Count > 0)
                    {
                        XmlElement tableflagnode = doc.CreateElement("TableStatus");
                        tableflagnode.InnerText = "1";
                        child.AppendChild(tableflagnode);
                    }
                    else
                    {
                        XmlElement tableflagnode = doc.CreateElement("TableStatus");
                        tableflagnode.InnerText = "0";
                        child.AppendChild(tableflagnode);
                    }

                    // Schedule id 0 marks every occasion selected; otherwise an occasion is
                    // selected only when the schedule rows contain its OccId.
                    if (vRSVPSchId == 0) // check occ is selected or not
                    {
                        XmlElement xelst = doc.CreateElement("SelectFlag");
                        xelst.InnerText = Convert.ToString(1);
                        child.AppendChild(xelst);
                    }
                    else
                    {
                        DataRow[] foundRows = dtsel.Select("OccId='"+occId+"'");
                        if (foundRows.Length != 0)
                        {
                            XmlElement xelst = doc.CreateElement("SelectFlag");
                            xelst.InnerText = Convert.ToString(1);
                            child.AppendChild(xelst);
                        }
                        else
                        {
                            XmlElement xelst = doc.CreateElement("SelectFlag");
                            xelst.InnerText = Convert.ToString(0);
                            child.AppendChild(xelst);
                        }
                    }

                    DataTable dtevent = ocEM.GetEventDetailsById(occId, vEventId);
                    if (dtevent == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                    int attendcount = 0, notattendcount = 0, waitingcount = 0;
                    foreach (DataRow drEvent in dtevent.Rows)
                    {
                        attendcount = Convert.ToInt32(drEvent["AttendCount"]);
                        notattendcount = Convert.ToInt32(drEvent["NotAttendCount"]);
                        waitingcount = Convert.ToInt32(drEvent["WaitingCount"]);
                    }

                    XmlElement occattendCountnode = doc.CreateElement("AttendCount");
                    occattendCountnode.InnerText = Convert.ToString(attendcount);
                    child.AppendChild(occattendCountnode);

                    XmlElement occnotattendCountnode = doc.CreateElement("NotAttendCount");
                    occnotattendCountnode.InnerText = Convert.ToString(notattendcount);
                    child.AppendChild(occnotattendCountnode);

                    XmlElement occwaitingCountnode = doc.CreateElement("WaitingCount");
                    occwaitingCountnode.InnerText = Convert.ToString(waitingcount);
                    child.AppendChild(occwaitingCountnode);

                    DataTable dtMenu = ocEM.GetOccMenu(occId);
                    if (dtMenu == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }

                    XmlElement occmenunode = doc.CreateElement("Menu");
                    child.AppendChild(occmenunode);
                    foreach (DataRow drm in dtMenu.Rows)
                    {
                        XmlElement nodemenudetails = doc.CreateElement("MenuDetails");
                        occmenunode.AppendChild(nodemenudetails);

                        XmlElement OccMenuId = doc.CreateElement("OccMenuId");
                        OccMenuId.InnerText = Convert.ToString(drm["OccMenuId"]);
                        nodemenudetails.AppendChild(OccMenuId);

                        XmlElement OccId = doc.CreateElement("OccId");
                        OccId.InnerText = Convert.ToString(drm["OccId"]);
                        nodemenudetails.AppendChild(OccId);

                        XmlElement MenuId = doc.CreateElement("MenuId");
                        MenuId.InnerText = Convert.ToString(drm["MenuId"]);
                        nodemenudetails.AppendChild(MenuId);

                        XmlElement MenuType = doc.CreateElement("MenuType");
                        MenuType.InnerText = Convert.ToString(drm["MenuType"]);
                        nodemenudetails.AppendChild(MenuType);

                    }
               
                    DataTable dtDrink = ocEM.GetOccDrink(occId);
                    if (dtDrink == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }

                    XmlElement occnodedrink = doc.CreateElement("Drink");
                    child.AppendChild(occnodedrink);

                    foreach (DataRow drd in dtDrink.Rows)
                    {
                        XmlElement nodedrinkdetails = doc.CreateElement("DrinkDetails");
                        occnodedrink.AppendChild(nodedrinkdetails);

                        XmlElement OccDrinkId = doc.CreateElement("OccDrinkId");
                        OccDrinkId.InnerText = Convert.ToString(drd["OccDrinkId"]);
                        nodedrinkdetails.AppendChild(OccDrinkId);

                        XmlElement OccId = doc.CreateElement("OccId");
                        OccId.InnerText = Convert.ToString(drd["OccId"]);
                        nodedrinkdetails.AppendChild(OccId);

                        XmlElement DrinkId = doc.CreateElement("DrinkId");
                        DrinkId.InnerText = Convert.ToString(drd["DrinkId"]);
                        nodedrinkdetails.AppendChild(DrinkId);

                        XmlElement DrinkType = doc.CreateElement("DrinkType");
                        DrinkType.InnerText = Convert.ToString(drd["DrinkType"]);
                        nodedrinkdetails.AppendChild(DrinkType);

                    }

                    DataTable dtman = ocEM.GetOccDressCodeMan(occId);
                    if (dtman == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }

                    DataTable dtwoman = ocEM.GetOccDressCodeWoman(occId);
                    if (dtwoman == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }

                    XmlElement occnodeman = doc.CreateElement("Man");
                    child.AppendChild(occnodeman);

                    foreach (DataRow drm in dtman.Rows)
                    {
                        XmlElement nodemandetails = doc.CreateElement("ManDetails");
                        occnodeman.AppendChild(nodemandetails);

                        XmlElement OccDressId = doc.CreateElement("OccDressId");
                        OccDressId.InnerText = Convert.ToString(drm["OccDressId"]);
                        nodemandetails.AppendChild(OccDressId);

                        XmlElement OccId = doc.CreateElement("OccId");
                        OccId.InnerText = Convert.ToString(drm["OccId"]);
                        nodemandetails.AppendChild(OccId);

                        XmlElement DressCodeId = doc.CreateElement("DressCodeId");
                        DressCodeId.InnerText = Convert.ToString(drm["DressCodeId"]);
                        nodemandetails.AppendChild(DressCodeId);

                        XmlElement DressCode = doc.CreateElement("DressCode");
                        DressCode.InnerText = Convert.ToString(drm["DressCode"]);
                        nodemandetails.AppendChild(DressCode);

                    }

                    XmlElement occnodewoman = doc.CreateElement("Woman");
                    child.AppendChild(occnodewoman);

                    foreach (DataRow drw in dtwoman.Rows)
                    {
                        XmlElement nodewomandetails = doc.CreateElement("WomanDetails");
                        occnodewoman.AppendChild(nodewomandetails);

                        XmlElement OccDressId = doc.CreateElement("OccDressId");
                        OccDressId.InnerText = Convert.ToString(drw["OccDressId"]);
                        nodewomandetails.AppendChild(OccDressId);

                        XmlElement OccId = doc.CreateElement("OccId");
                        OccId.InnerText = Convert.ToString(drw["OccId"]);
                        nodewomandetails.AppendChild(OccId);

                        XmlElement DressCodeId = doc.CreateElement("DressCodeId");
                        DressCodeId.InnerText = Convert.ToString(drw["DressCodeId"]);
                        nodewomandetails.AppendChild(DressCodeId);

                        XmlElement DressCode = doc.CreateElement("DressCode");
                        DressCode.InnerText = Convert.ToString(drw["DressCode"]);
                        nodewomandetails.AppendChild(DressCode);

                    }
                    DataTable dtMyMenu = ocEM.GetGuestOccMenuDrink(vUserId, occId);
                    if (dtMyMenu == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }

                    XmlElement nodemymenu = doc.CreateElement("MyMenu");
                    child.AppendChild(nodemymenu);
                    foreach (DataRow drm in dtMyMenu.Rows)
                    {
                        XmlElement nodemensudetails = doc.CreateElement("MyMenuDetails");
                        nodemymenu.AppendChild(nodemensudetails);

                        XmlElement GuestOccId = doc.CreateElement("GuestOccId");
                        GuestOccId.InnerText = Convert.ToString(drm["GuestOccId"]);
                        nodemensudetails.AppendChild(GuestOccId);

                        XmlElement GuestId = doc.CreateElement("GuestId");
                        GuestId.InnerText = Convert.ToString(drm["GuestId"]);
                        nodemensudetails.AppendChild(GuestId);

                        XmlElement OccId1 = doc.CreateElement("OccId");
                        OccId1.InnerText = Convert.ToString(drm["OccId"]);
                        nodemensudetails.AppendChild(OccId1);

                        XmlElement MenuId = doc.CreateElement("MenuId");
                        MenuId.InnerText = Convert.ToString(drm["MenuId"]);
                        nodemensudetails.AppendChild(MenuId);

                        XmlElement MenuType = doc.CreateElement("MenuType");
                        MenuType.InnerText = Convert.ToString(drm["MenuType"]);
                        nodemensudetails.AppendChild(MenuType);

                    }

                    DataTable dtMyDrink = ocEM.GetGuestOccDrink(vUserId, occId);
                    if (dtMyDrink == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }

                    XmlElement nodemydrink = doc.CreateElement("MyDrink");
                    child.AppendChild(nodemydrink);
                    foreach (DataRow drm in dtMyDrink.Rows)
                    {
                        XmlElement nodedrinkdetails = doc.CreateElement("MyDrinkDetails");
                        nodemydrink.AppendChild(nodedrinkdetails);

                        XmlElement GuestOccId = doc.CreateElement("GuestOccId");
                        GuestOccId.InnerText = Convert.ToString(drm["GuestOccId"]);
                        nodedrinkdetails.AppendChild(GuestOccId);

                        XmlElement GuestId = doc.CreateElement("GuestId");
                        GuestId.InnerText = Convert.ToString(drm["GuestId"]);
                        nodedrinkdetails.AppendChild(GuestId);

                        XmlElement OccId1 = doc.CreateElement("OccId");
                        OccId1.InnerText = Convert.ToString(drm["OccId"]);
                        nodedrinkdetails.AppendChild(OccId1);

                        XmlElement DrinkId = doc.CreateElement("DrinkId");
                        DrinkId.InnerText = Convert.ToString(drm["DrinkId"]);
                        nodedrinkdetails.AppendChild(DrinkId);

                        XmlElement DrinkType = doc.CreateElement("DrinkType");
                        DrinkType.InnerText = Convert.ToString(drm["DrinkType"]);
                        nodedrinkdetails.AppendChild(DrinkType);

                    }

                    DataTable dtUserTable = ocEM.GetUserOccEventTable(vUserId, vEventId, occId);
                    if (dtUserTable == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                    // TableId and TableName are always present: empty when the user has no table
                    // at this occasion, otherwise the last row's values.
                    if (dtUserTable.Rows.Count == 0)
                    {
                        XmlElement nodetabid = doc.CreateElement("TableId");
                        nodetabid.InnerText = "";
                        child.AppendChild(nodetabid);

                        XmlElement nodetabname = doc.CreateElement("TableName");
                        nodetabname.InnerText = "";
                        child.AppendChild(nodetabname);
                    }
                    else
                    {
                        int tbid = 0;
                        string tbname = string.Empty;
                        foreach (DataRow drtb in dtUserTable.Rows)
                        {
                            tbid = Convert.ToInt32(drtb["TableId"]);
                            tbname = Convert.ToString(drtb["TableName"]);
                        }

                        XmlElement nodetabid = doc.CreateElement("TableId");
                        nodetabid.InnerText = Convert.ToString(tbid);
                        child.AppendChild(nodetabid);

                        XmlElement nodetabname = doc.CreateElement("TableName");
                        nodetabname.InnerText = tbname;
                        child.AppendChild(nodetabname);
                    }

                    DataTable dtStatus = ocEM.GetGuestOccStatusTable(occId, vUserId);
                    if (dtStatus == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                    int occTableId = 0;
                    int guestStatus = 0;
                    foreach (DataRow drs in dtStatus.Rows)
                    {
                        occTableId = Convert.ToInt32(drs["OccTableId"]);
                        guestStatus = Convert.ToInt32(drs["GuestStatus"]);
                    }

                    // A missing status row leaves guestStatus 0, which also clears the flag.
                    if (guestStatus != 1)
                    {
                        seletOccFlag = 0;
                    }

                    XmlElement noderocctableId = doc.CreateElement("OccTableId");
                    noderocctableId.InnerText = Convert.ToString(occTableId);
                    child.AppendChild(noderocctableId);

                    XmlElement noderguestStatus = doc.CreateElement("GuestStatus");
                    noderguestStatus.InnerText = Convert.ToString(guestStatus);
                    child.AppendChild(noderguestStatus);

                   
                }

                // add user name and  detauls

                DataTable dtname = ocEM.GetEventUserName(vUserId, vEventId);
                if (dtname == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                string uname = string.Empty;
                string ulname = string.Empty;
                foreach (DataRow dr in dtname.Rows)
                {
                    uname = Convert.ToString(dr["FirstName"]);
                    ulname = Convert.ToString(dr["LastName"]);

                }

                XmlElement userName = doc.CreateElement("UserName");
                userName.InnerText = uname + " " + ulname;
                eventnode.AppendChild(userName);

                XmlElement noInvGfl = doc.CreateElement("NoInviteFlag");
                noInvGfl.InnerText = Convert.ToString(seletOccFlag);
                eventnode.AppendChild(noInvGfl);

                doc.Save(vFilePath);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "EventwiseOccDetailsXML :" + e.Message;
                return false;
            }
        }
    
        /// <summary>
        /// Produces a checklist: every master menu type and drink type, each marked SelectedFlag 1
        /// when the occasion already uses it and 0 otherwise.
        /// </summary>
        public bool GetOccManuDrinkXML(int vEventId, int vOccId, string vFilePath)
        {
            try
            {
                ClearErrors();

                DataTable dtOccMenu = ocEM.GetOccMenu(vOccId);
                if (dtOccMenu == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                DataTable dtOccDrink = ocEM.GetOccDrink(vOccId);
                if (dtOccDrink == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                DataTable dtMenuType = ocEM.GetMenuTypeJson();
                if (dtMenuType == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                DataTable dtDrinkType = ocEM.GetDrinkTypeJson();
                if (dtDrinkType == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                XmlDocument doc = new XmlDocument();
                XmlDeclaration decl = doc.CreateXmlDeclaration("1.0", "utf-8", null);
                doc.AppendChild(decl);

                XmlElement root = doc.CreateElement("Master");
                doc.AppendChild(root);

                #region menutype

                XmlElement nodeEvent = doc.CreateElement("Menus");
                root.AppendChild(nodeEvent);

                foreach (DataRow dr in dtMenuType.Rows)
                {
                    int vMenuId = Convert.ToInt32(dr["MenuId"]);
                    string vMenuType = Convert.ToString(dr["MenuType"]);

                    XmlElement child = doc.CreateElement("Menu");
                    nodeEvent.AppendChild(child);

                    XmlElement occid = doc.CreateElement("MenuId");
                    occid.InnerText = Convert.ToString(vMenuId);
                    child.AppendChild(occid);
                    XmlElement occnamenode = doc.CreateElement("MenuName");
                    occnamenode.InnerText = vMenuType;
                    child.AppendChild(occnamenode);

                    // DataTable.Select with a filter such as MenuId='3' finds the occasion's rows
                    // for this type; any match sets the flag, and duplicates change nothing.
                    DataRow[] foundRows = dtOccMenu.Select("MenuId='" + vMenuId + "'");
                    if (foundRows.Length != 0)
                    {
                        XmlElement xelst = doc.CreateElement("SelectedFlag");
                        xelst.InnerText = Convert.ToString(1);
                        child.AppendChild(xelst);
                    }
                    else
                    {
                        XmlElement xelst = doc.CreateElement("SelectedFlag");
                        xelst.InnerText = Convert.ToString(0);
                        child.AppendChild(xelst);
                    }
                }

                #endregion menutype

                #region DrinkType

                XmlElement nodeDrink = doc.CreateElement("Drinks");
                root.AppendChild(nodeDrink);

                foreach (DataRow dr in dtDrinkType.Rows)
                {
                    int vDrinkId = Convert.ToInt32(dr["DrinkId"]);
                    string vDrinkType = Convert.ToString(dr["DrinkType"]);

                    XmlElement child = doc.CreateElement("Drink");
                    nodeDrink.AppendChild(child);

                    XmlElement occid = doc.CreateElement("DrinkId");
                    occid.InnerText = Convert.ToString(vDrinkId);
                    child.AppendChild(occid);
                    XmlElement occnamenode = doc.CreateElement("DrinkName");
                    occnamenode.InnerText = vDrinkType;
                    child.AppendChild(occnamenode);

                    // Same check for drinks, using the DrinkId column.
                    DataRow[] foundRows = dtOccDrink.Select("DrinkId='" + vDrinkId + "'");
                    if (foundRows.Length != 0)
                    {
                        XmlElement xelst = doc.CreateElement("SelectedFlag");
                        xelst.InnerText = Convert.ToString(1);
                        child.AppendChild(xelst);
                    }
                    else
                    {
                        XmlElement xelst = doc.CreateElement("SelectedFlag");
                        xelst.InnerText = Convert.ToString(0);
                        child.AppendChild(xelst);
                    }
                }

                #endregion

                doc.Save(vFilePath);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "GetOccManuDrinkXML :" + e.Message;
                return false;
            }
        }
    }
}
