/*
 * Turns event and venue data read through the EventMgnt and Venue helpers into XML files and JSON
 * strings, and records a new event occasion along with its tables, chairs, attendees and
 * rescheduled default tasks. Each data method first resets the shared error state, then reads
 * DataTables. A null table counts as failure and is rethrown with that helper's ErrorLog text;
 * otherwise row columns are copied into XML elements or into dictionaries handed to giveJson. Any
 * exception is caught in the same method, which sets ErrorFlag and stores the method name plus the
 * message in ErrorLog, so callers check those properties after each call. The XML methods return
 * true or false, StoreEventMaster returns a JSON object with a Success flag either way, and the
 * other JSON methods return an empty string on failure.
 */
using System;
using System.Data;
using System.Xml;
using System.Collections.Generic;
using Common;
using ErrorHandler;
using Jayrock.Json;
using Guest;

namespace Event
{
    public partial class EventMgntXMLJson
    {
        /// <summary>
        /// ocComm supplies GetURL, the base prefix for the event image URLs built in
        /// EventMasterJson and EventDetailsByIdJson.
        /// </summary>
        clsComman ocComm = new clsComman();
        ErrorHandlerClass ocError = new ErrorHandlerClass();

        /// <summary>
        /// cErrorFlag and cErrorLog hold the outcome of the most recent call on this instance: each
        /// data method resets them through ClearErrors and sets them in its catch block, so a later
        /// call overwrites an earlier failure.
        /// </summary>
        bool cErrorFlag;
        string cErrorLog;

        /// <summary>
        /// ocEM and ocVenue are the data-access helpers the methods read from or write to; when one
        /// returns null, 0 or false, that helper's own ErrorLog is the text rethrown here.
        /// </summary>
        EventMgnt ocEM;
        Venue ocVenue;
        Guest.GuestXMLJson ocGuest;
        Budgets.BudgetMgnt ocBudget;
        TaskMaster.TaskMgnt ocTask;
        PhotoAlbum.PhotoAlbumCL ocPhoto;
        Guest.Guest ocGuestNew;

        /// <summary>
        /// Creates the helper objects once per instance, so the methods use these fields without
        /// null checks.
        /// </summary>
        public EventMgntXMLJson()
        {
            ocEM = new EventMgnt();
            ocVenue = new Venue();
            ocGuest = new GuestXMLJson();
            ocGuestNew = new Guest.Guest();
            ocTask = new TaskMaster.TaskMgnt();
            ocPhoto = new PhotoAlbum.PhotoAlbumCL();
            ocBudget = new Budgets.BudgetMgnt();
        }

        /// <summary>
        /// Resets to no error and an empty log; every data method calls it first, so ErrorFlag and
        /// ErrorLog describe only the latest call.
        /// </summary>
        public void ClearErrors()
        {
            this.cErrorFlag = false;
            this.cErrorLog = string.Empty;
        }
        /// <summary>
        /// True after the last call failed; the setter lets a caller change it directly.
        /// </summary>
        public bool ErrorFlag
        {
            get { return cErrorFlag; }
            set { cErrorFlag = value; }
        }

        /// <summary>
        /// Holds "MethodName :message" after a failure, or an empty string after ClearErrors.
        /// </summary>
        public string ErrorLog
        {
            get { return cErrorLog; }
            set { cErrorLog = value; }
        }

        /// <summary>
        /// Writes every venue to vFilePath as a UTF-8 XML document with a Venues root and one Venue
        /// element per row holding VenueId, VenueName and VenuePhoto; returns true on success, or
        /// false with ErrorFlag and ErrorLog set.
        /// </summary>
        public bool GenrateVenueMasterXML(string vFilePath)
        {
            try
            {
                ClearErrors();

                XmlDocument Xmldoc = new XmlDocument();

                // The declaration is appended before the root element because an XmlDocument keeps
                // its child nodes in insertion order and the declaration has to come first.
                XmlDeclaration xmlDeclaration = Xmldoc.CreateXmlDeclaration("1.0", "utf-8", null);
                Xmldoc.AppendChild(xmlDeclaration);

                // GetVenueMaster reports failure by returning null rather than throwing, so null
                // is turned into an exception carrying the venue helper's ErrorLog and handled by
                // the catch below.
                DataTable odt = ocVenue.GetVenueMaster();
                if (odt == null)
                {
                    throw new Exception(ocVenue.ErrorLog);
                }
                XmlElement parentElmt1 = Xmldoc.CreateElement("Venues");
                Xmldoc.AppendChild(parentElmt1);
                // With no rows the file is still written, holding only an empty Venues element.
                if (odt.Rows.Count > 0)
                {
                    foreach (DataRow odr in odt.Rows)
                    {
                        XmlElement element1 = Xmldoc.CreateElement("Venue"); //Element
                        parentElmt1.AppendChild(element1);

                        XmlElement element2 = Xmldoc.CreateElement("VenueId");
                        // Convert.ToString turns a DBNull column into an empty string, so a
                        // missing value gives an empty element rather than an error.
                        element2.InnerText = Convert.ToString(odr["VenueId"]);
                        element1.AppendChild(element2);

                        XmlElement element3 = Xmldoc.CreateElement("VenueName");
                        element3.InnerText = Convert.ToString(odr["VenueName"]);
                        element1.AppendChild(element3);

                        XmlElement element4 = Xmldoc.CreateElement("VenuePhoto");
                        element4.InnerText = Convert.ToString(odr["VenuePhoto"]);
                        element1.AppendChild(element4);
                    }
                }
                // Save creates or overwrites the file at vFilePath; a bad path or denied access
                // throws and is reported through the catch.
                Xmldoc.Save(vFilePath);

                return true;
            }
            catch (Exception e)
            {
                // Failure is reported through state, not by rethrowing: the flag is set, the log
                // is prefixed with the method name, and the caller gets false.
                cErrorFlag = true;
                cErrorLog = "GenrateVenueMasterXML :" + e.Message;
                return false;
            }
        }

        /// <summary>
        /// Returns the venue list as JSON under the key "Venue", each entry holding VenueId and
        /// VenueName as strings; on failure it returns an empty string and sets ErrorFlag and
        /// ErrorLog.
        /// </summary>
        public string VenueMasterJson()
        {
            try
            {
                ClearErrors();

                DataTable odt = ocVenue.GetVenueMaster();
                if (odt == null)
                {
                    throw new Exception(ocVenue.ErrorLog);
                }
                List<Dictionary<string, string>> osubjsonValue = new List<Dictionary<string, string>>();
                foreach (DataRow odr in odt.Rows)
                {
                    // VenueId goes through Convert.ToInt32 before being written back as text, so a
                    // null or non-numeric id throws and the whole call fails instead of emitting
                    // that row.
                    int VenueId = Convert.ToInt32(odr["VenueId"]);
                    string VenueName = Convert.ToString(odr["VenueName"]);

                    var osubject = new Dictionary<string, string>();
                    osubject.Add("VenueId", Convert.ToString(VenueId));
                    osubject.Add("VenueName", VenueName);
                    osubjsonValue.Add(osubject);
                }
                var ojsonobj = new Dictionary<string, object>();
                ojsonobj.Add("Venue", osubjsonValue);
                // An empty venue table still yields the "Venue" key, with an empty list.
                return giveJson(ojsonobj);
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "VenueMasterJson :" + e.Message;
                return string.Empty;
            }
        }

        /// <summary>
        /// Same XML layout as GenrateVenueMasterXML, filled only with the rows GetVenueDetailsById
        /// returns for vVenueId; an id with no match still writes a file with an empty Venues root.
        /// </summary>
        public bool GenrateVenueDetailsByIdXML(string vFilePath, int vVenueId)
        {
            try
            {
                ClearErrors();

                XmlDocument Xmldoc = new XmlDocument();

                XmlDeclaration xmlDeclaration = Xmldoc.CreateXmlDeclaration("1.0", "utf-8", null);
                Xmldoc.AppendChild(xmlDeclaration);

                DataTable odt = ocVenue.GetVenueDetailsById(vVenueId);
                if (odt == null)
                {
                    throw new Exception(ocVenue.ErrorLog);
                }

                XmlElement parentElmt1 = Xmldoc.CreateElement("Venues");
                Xmldoc.AppendChild(parentElmt1);

                if (odt.Rows.Count > 0)
                {
                    foreach (DataRow odr in odt.Rows)
                    {
                        XmlElement element1 = Xmldoc.CreateElement("Venue"); //Element
                        parentElmt1.AppendChild(element1);

                        XmlElement element2 = Xmldoc.CreateElement("VenueId");
                        element2.InnerText = Convert.ToString(odr["VenueId"]);
                        element1.AppendChild(element2);

                        XmlElement element3 = Xmldoc.CreateElement("VenueName");
                        element3.InnerText = Convert.ToString(odr["VenueName"]);
                        element1.AppendChild(element3);

                        XmlElement element4 = Xmldoc.CreateElement("VenuePhoto");
                        element4.InnerText = Convert.ToString(odr["VenuePhoto"]);
                        element1.AppendChild(element4);
                    }
                }
                Xmldoc.Save(vFilePath);

                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "GenrateVenueDetailsByIdXML :" + e.Message;
                return false;
            }
        }

        /// <summary>
        /// Builds one JSON object with two lists, "Events" (EventId, EventName) and "Relations"
        /// (RelationId, RelationName); both tables are fetched before any output is built, so a
        /// failure in either returns an empty string.
        /// </summary>
        public string GetEventListForSignUpJson()
        {
            try
            {
                ClearErrors();
                
                DataTable odt = ocEM.GetEventListForSignUp();
                if (odt == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }
                // Relations are read through the event helper too, so ocEM.ErrorLog supplies the
                // message for both null checks.
                DataTable odtRelation = ocEM.GetRelationMaster();
                if (odtRelation == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }
                List<Dictionary<string, string>> objEvent= new List<Dictionary<string, string>>();
                foreach (DataRow odr in odt.Rows)
                {
                    var ojsonMain = new Dictionary<string, string>();
                    ojsonMain.Add("EventId", Convert.ToString(odr["EventId"]));
                    ojsonMain.Add("EventName", Convert.ToString(odr["EventName"]));
                    objEvent.Add(ojsonMain);
                }

                List<Dictionary<string, string>> objrel = new List<Dictionary<string, string>>();
                foreach (DataRow odrr in odtRelation.Rows)
                {
                    var ojsonMain = new Dictionary<string, string>();
                    ojsonMain.Add("RelationId", Convert.ToString(odrr["RelationId"]));
                    ojsonMain.Add("RelationName", Convert.ToString(odrr["RelationName"]));
                    objrel.Add(ojsonMain);
                }

                var ojsonobj = new Dictionary<string, object>();
                ojsonobj.Add("Events", objEvent);
                ojsonobj.Add("Relations", objrel);

                return giveJson(ojsonobj);
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "GetEventListForSignUpJson :" + e.Message;
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns table types as JSON under "TableType".
        /// </summary>
        public string TableTypeJson()
        {
            try
            {
                ClearErrors();

                // As in VenueMasterJson, the id passes through Convert.ToInt32 and back to text,
                // so a null or non-numeric TableTypeId makes the whole call return an empty string
                // with the error logged.
                DataTable odt = ocEM.GetTableType();
                if (odt == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }
                List<Dictionary<string, string>> osubjsonValue = new List<Dictionary<string, string>>();
                foreach (DataRow odr in odt.Rows)
                {
                    int TableTypeId = Convert.ToInt32(odr["TableTypeId"]);
                    string TableTypeName = Convert.ToString(odr["TableTypeName"]);

                    var osubject = new Dictionary<string, string>();
                    osubject.Add("TableTypeId", Convert.ToString(TableTypeId));
                    osubject.Add("TableTypeName", TableTypeName);
                    osubjsonValue.Add(osubject);
                }
                var ojsonobj = new Dictionary<string, object>();
                ojsonobj.Add("TableType", osubjsonValue);
                return giveJson(ojsonobj);
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "TableTypeJson :" + e.Message;
                return string.Empty;
            }
        }

        /// <summary>
        /// Records one occasion of event vEventId and everything attached to it, in this order:
        /// resolve or create the venue, pick a priority for undated occasions, store the occasion
        /// and its table setting, add hosts, their companions and the bride and groom as attendees,
        /// create numbered tables with chairs, then move the event date to the earliest dated
        /// occasion and re-create pending default tasks. Each step throws on its first failure,
        /// ending the method; rows stored by earlier steps stay as they are.
        /// </summary>
        public string StoreEventMaster(int vVenueId, DateTime vEventDate, DateTime vEventTime, string vEventName, string vDiscription, int vCreatedBy, int vTableType, int vNoOfTable, int vChairsPerTable, string vVenueName, string vVenueAdd, int vEventId)
        {
            try
            {
                ClearErrors();

                // A venue id of 0 means the caller gave a name and address instead of an existing
                // venue; with an empty name the id stays 0 and is passed on unchanged.
                if (vVenueId == 0)
                {
                    if (vVenueName != "")
                    {
                        DataTable odt1 = ocVenue.CheckVenueNameAdd(vVenueName, vVenueAdd);
                        if (odt1 == null)
                        {
                            throw new Exception(ocVenue.ErrorLog);
                        }
                        // No venue matches this name and address, so a new one is stored with the
                        // three middle fields empty and its id is read back by the same values.
                        if (odt1.Rows.Count == 0)
                        {
                            bool b1 = ocVenue.StoreVenueMaster(vVenueName, vVenueAdd, "", "", "", vCreatedBy);
                            if (b1 == false)
                            {
                                throw new Exception(ocVenue.ErrorLog);
                            }

                            vVenueId = ocVenue.GetVenueId(vVenueName, vVenueAdd, "", "", "", vCreatedBy);
                            // A 0 id with the error flag unset is not treated as failure, and the
                            // occasion is then stored with venue id 0.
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
                            // When several venues share the name and address, the loop leaves
                            // vVenueId at the last row's id.
                            foreach (DataRow odr1 in odt1.Rows)
                            {
                                vVenueId = Convert.ToInt32(odr1["VenueId"]);
                            }
                        }
                    }
                }

                int lPriority = 0;
                // The date 1900-01-01 marks an occasion without a date, and only those get a
                // priority, one above the highest already used for this event: a last priority of
                // 3 gives 4, and no earlier undated occasion (0 with no error) gives 1. Dated
                // occasions keep priority 0.
                if (vEventDate.ToString("yyyy-MM-dd") == "1900-01-01")
                {
                    int LastPriority = ocEM.GetWOOccLastPriority(vEventId);
                    if (LastPriority == 0)
                    {
                        if (ocEM.ErrorFlag)
                        {
                            throw new Exception(ocEM.ErrorLog);
                        }
                    }
                    lPriority = LastPriority + 1;
                }

                // Current local time cut to whole seconds; this one CreatedDate value is passed to
                // each store call and to the matching id lookup after it, and later bounds the
                // task start dates.
                DateTime CreatedDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
                bool b = ocEM.StoreEventMaster(vVenueId, vEventDate, vEventTime, vEventName, vDiscription, vCreatedBy, CreatedDate, vEventId, lPriority);
                if (b == false)
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                // The new occasion's id is read back by the values just stored; unlike the other
                // lookups here, 0 always counts as failure, even with the error flag unset.
                int OccId = ocEM.GetEventMasterId(vVenueId, vEventDate, vEventTime, vEventName, vDiscription, vCreatedBy, CreatedDate, vEventId);
                if (OccId == 0)
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                bool b0 = ocEM.StoreEventTable(OccId, vTableType, vNoOfTable, vChairsPerTable, vCreatedBy, CreatedDate, vEventId);
                if (b0 == false)
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                // A 0 table-setting id with the error flag unset lets the method continue, and 0
                // is then used as the owner of the tables created below.
                int EvocTableId = ocEM.GetEventTableId(OccId, vTableType, vNoOfTable, vChairsPerTable, vCreatedBy, CreatedDate, vEventId);
                if (EvocTableId == 0)
                {
                    if (ocEM.ErrorFlag)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                }

                // Each host of the event is added as an attendee of the new occasion with 0 as the
                // last argument, followed by that host's companions for this event; this code
                // makes no duplicate check of its own.
                DataTable odt2 = ocEM.GetEventHosts(vEventId);
                if (odt2 == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }
                foreach (DataRow odr2 in odt2.Rows)
                {
                    int UserId = Convert.ToInt32(odr2["UserId"]);
                    bool b2 = ocEM.StoreGuestEventAtten(OccId, UserId, 0);
                    if (b2 == false)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }

                    DataTable odt4 = ocEM.GetUserCompanionList(UserId, vEventId);
                    if (odt4 == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                    foreach (DataRow odr4 in odt4.Rows)
                    {
                        int CompanionId = Convert.ToInt32(odr4["UserId"]);
                        bool b4 = ocEM.StoreGuestEventAtten(OccId, CompanionId, 0);
                        if (b4 == false)
                        {
                            throw new Exception(ocEM.ErrorLog);
                        }
                    }
                }

                // The bride and groom of the event are then added as attendees of the occasion the
                // same way.
                DataTable odt3 = ocEM.GetEventBrideGroom(vEventId);
                if (odt3 == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }
                foreach (DataRow odr3 in odt3.Rows)
                {
                    int UserId = Convert.ToInt32(odr3["UserId"]);
                    bool b3 = ocEM.StoreGuestEventAtten(OccId, UserId, 0);
                    if (b3 == false)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                }

                #region Table

                // Numbering continues from the last table name stored for this occasion; an empty
                // name with the error flag set is a failure, while without it no tables exist yet
                // and numbering starts at 1.
                string lLastTableName = ocEM.GetLastTableNameByOccId(OccId, vEventId);
                if (lLastTableName == string.Empty)
                {
                    if (ocEM.ErrorFlag)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                }
                int lNextNo = 0;
                int lCnt = 1;

                if (lLastTableName == string.Empty)
                {
                    lNextNo = 1;
                }
                else
                {
                    // Names have the form "Table " plus a number, so removing the first five
                    // characters turns "Table 7" into " 7", which Convert.ToInt32 parses, leading
                    // space included, as 7, making 8 the next number. A name under five characters
                    // or with a non-numeric tail throws and fails the whole call.
                    string s = lLastTableName.Remove(0, 5);
                    lNextNo = Convert.ToInt32(s);
                    lNextNo = lNextNo + 1;
                }

                // Creates vNoOfTable tables, none for zero or a negative count. For example, 2
                // tables of 3 chairs after "Table 4" gives "Table 5" and "Table 6", each with
                // chairs numbered 1 to 3.
                while (lCnt <= vNoOfTable)
                {
                    string lTableName = "Table " + lNextNo;
                    bool bTable = ocEM.StoreTableMaster(EvocTableId, lTableName, vEventId, vChairsPerTable, vCreatedBy, CreatedDate, vTableType);
                    if (bTable == false)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }

                    // The table id is read back by the values just stored; 0 with the error flag
                    // unset is accepted, and the chairs below are then stored against table id 0.
                    int TableId = ocEM.GetTableMasterId(EvocTableId, lTableName, vEventId, vChairsPerTable, vCreatedBy, CreatedDate, vTableType);
                    if (TableId == 0)
                    {
                        if (ocEM.ErrorFlag)
                        {
                            throw new Exception(ocEM.ErrorLog);
                        }
                    }

                    int ChairCnt = 1;
                    while (ChairCnt <= vChairsPerTable)
                    {
                        // Each chair is stored with 0 as its second argument and a position number
                        // counting from 1.
                        bool b2 = ocEM.StoreTableChairs(TableId, 0, ChairCnt);
                        if (b2 == false)
                        {
                            throw new Exception(ocEM.ErrorLog);
                        }
                        ChairCnt = ChairCnt + 1;
                    }

                    lNextNo = lNextNo + 1;
                    lCnt = lCnt + 1;
                }
                #endregion

                #region "Update OccDate & Assign Default Task"
                // MinDate starts at 1900-01-01, which the loop below reads as no dated occasion
                // found yet.
                DateTime MinDate = new DateTime(1900, 01, 01);
                // Reads every occasion of the event, the one just stored included, and keeps the
                // earliest real date while skipping 1900-01-01 ones: occasions on days 12 and 5 of
                // a month plus one undated occasion leave MinDate at day 5.
                DataTable odt6 = ocEM.GetEventOcc(vEventId);
                if (odt6 == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }
                foreach (DataRow odr in odt6.Rows)
                {
                    DateTime lOccDate = Convert.ToDateTime(odr["OccDate"]);

                    if (lOccDate.ToString("yyyy-MM-dd") != "1900-01-01")
                    {
                        if (MinDate.ToString("yyyy-MM-dd") == "1900-01-01")
                        {
                            MinDate = lOccDate.Date;
                        }
                        else
                        {
                            if (MinDate.Date > lOccDate.Date)
                            {
                                MinDate = lOccDate.Date;
                            }
                        }
                    }
                }
                // When every occasion is undated, the event date and its tasks are left as they
                // are.
                if (MinDate.ToString("yyyy-MM-dd") != "1900-01-01")
                {
                    bool bDate = ocEM.UpdateEventDate(vEventId, MinDate.Date);
                    if (bDate == false)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }

                    // Each pending default task is deleted and stored again, with a start date
                    // counted back from the new event date.
                    DataTable odt = ocEM.GetPenddingDefaultTask(vEventId);
                    if (odt == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }
                    foreach (DataRow odr in odt.Rows)
                    {
                        int lTaskId = Convert.ToInt32(odr["TaskId"]);
                        int lAssignToId = Convert.ToInt32(odr["AssignToId"]);
                        int lTaskDefId = Convert.ToInt32(odr["TaskDefId"]);
                        string lTaskName = Convert.ToString(odr["TaskName"]);
                        int lTaskDays = Convert.ToInt32(odr["TaskDays"]);
                        int lCategoryId = Convert.ToInt32(odr["CategoryId"]);

                        bool b1 = ocEM.DeleteTaskMgnt(lTaskId, vEventId);
                        if (b1 == false)
                        {
                            throw new Exception(ocEM.ErrorLog);
                        }

                        // The start is TaskDays before the earliest occasion, but never before the
                        // creation day: an event 10 days away with TaskDays 30 would start 20 days
                        // in the past, so today's date is used instead.
                        DateTime lTaskStartDate = MinDate.AddDays(-lTaskDays);
                        if (lTaskStartDate.Date < CreatedDate.Date)
                        {
                            lTaskStartDate = CreatedDate.Date;
                        }

                        // 1900-01-01 at midnight is passed for all three time arguments of
                        // StoreTaskMgnt.
                        DateTime lTaskTime = new DateTime(1900, 01, 01, 00, 00, 00);
                        bool b2 = ocEM.StoreTaskMgnt(lTaskName, 0, lTaskStartDate, lCategoryId, "", lAssignToId, 0, vCreatedBy, CreatedDate, vEventId, lTaskTime, lTaskDefId, lTaskTime, lTaskTime);
                        if (b2 == false)
                        {
                            throw new Exception(ocEM.ErrorLog);
                        }
                    }
                }
                #endregion

                // On success "data" carries the new occasion id as text.
                var ojsonobj = new Dictionary<string, string>();
                ojsonobj.Add("Success", "1");
                ojsonobj.Add("data", Convert.ToString(OccId));
                return giveJson(ojsonobj);
            }
            catch (Exception e)
            {
                // Unlike the other methods, a failure here still returns JSON, with "Success" "0"
                // and the logged message in "data", besides setting ErrorFlag and ErrorLog.
                cErrorFlag = true;
                cErrorLog = "StoreEventMaster :" + e.Message;
                var ojsonobj = new Dictionary<string, string>();
                ojsonobj.Add("Success", "0");
                ojsonobj.Add("data", cErrorLog);
                return giveJson(ojsonobj);
            }
        }

        /// <summary>
        /// Lists the occasions of event vEventId under "Events": each entry's "EventId" key holds
        /// the occasion id, dates are formatted dd-MM-yyyy and times HH:mm, and "TableStatus" is
        /// "1" when the occasion already has a table setting, else "0". Returns an empty string on
        /// failure.
        /// </summary>
        public string EventMasterJson(int vEventId)
        {
            try
            {
                ClearErrors();

                DataTable odt = ocEM.GetEventMaster(vEventId);
                if (odt == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }
                List<Dictionary<string, string>> osubjsonValue = new List<Dictionary<string, string>>();
                foreach (DataRow odr in odt.Rows)
                {
                    int OccId = Convert.ToInt32(odr["OccId"]);
                    int VenueId = Convert.ToInt32(odr["VenueId"]);
                    string VenueName = Convert.ToString(odr["VenueName"]);
                    string OccName = Convert.ToString(odr["OccName"]);
                    // Convert.ToDateTime throws on a null date, which fails the whole listing
                    // rather than skipping that row.
                    DateTime OccDate = Convert.ToDateTime(odr["OccDate"]);
                    DateTime OccTime = Convert.ToDateTime(odr["OccTime"]);
                    string Discription = Convert.ToString(odr["Discription"]);
                    string EventImage = Convert.ToString(odr["OccImage"]);

                    string fileimageUrl = string.Empty;
                    // A URL is built only when an image name is stored: with OccId 12 and image
                    // "a.jpg" it becomes GetURL() followed by "Eventimage//12//a.jpg"; otherwise
                    // ImageURL is empty.
                    if (EventImage != "")
                    {
                        string address = ocComm.GetURL() + "Eventimage//" + OccId;
                        fileimageUrl = address + "//" + EventImage;
                    }

                    // One CheckEventTable query runs per occasion row, and any row it returns
                    // counts as having tables.
                    DataTable odt2 = ocEM.CheckEventTable(OccId, vEventId);
                    if (odt2 == null)
                    {
                        throw new Exception(ocEM.ErrorLog);
                    }

                    var osubject = new Dictionary<string, string>();
                    osubject.Add("EventId", Convert.ToString(OccId));
                    osubject.Add("VenueId", Convert.ToString(VenueId));
                    osubject.Add("VenueName", VenueName);
                    osubject.Add("EventName", OccName);
                    osubject.Add("EventDate", OccDate.ToString("dd-MM-yyyy"));
                    osubject.Add("EventTime", OccTime.ToString("HH:mm"));
                    osubject.Add("Discription", Discription);
                    osubject.Add("ImageURL", fileimageUrl);

                    if (odt2.Rows.Count > 0)
                    {
                        osubject.Add("TableStatus", "1");
                    }
                    else
                    {
                        osubject.Add("TableStatus", "0");
                    }

                    osubjsonValue.Add(osubject);
                }
                var ojsonobj = new Dictionary<string, object>();
                ojsonobj.Add("Events", osubjsonValue);
                return giveJson(ojsonobj);
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "EventMasterJson :" + e.Message;
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns one occasion's details together with the full venue list and the table types,
        /// under "EventDetails", "Venue" and "TableType"; all three tables are read before output
        /// is built, and a failure in any of them returns an empty string.
        /// </summary>
        public string EventDetailsByIdJson(int vOccId, int vEventId)
        {
            try
            {
                ClearErrors();

                DataTable odt = ocEM.GetEventDetailsById(vOccId, vEventId);
                if (odt == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                DataTable odt1 = ocVenue.GetVenueMaster();
                if (odt1 == null)
                {
                    throw new Exception(ocVenue.ErrorLog);
                }

                DataTable odt3 = ocEM.GetTableType();
                if (odt3 == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                List<Dictionary<string, string>> objevent= new List<Dictionary<string, string>>();
                // With no matching occasion, "EventDetails" is an empty list while the venue and
                // table type lists are still filled.
                if (odt.Rows.Count > 0)
                {
                    foreach (DataRow odr in odt.Rows)
                    {
                        int EventId = Convert.ToInt32(odr["EventId"]);
                        int VenueId = Convert.ToInt32(odr["VenueId"]);
                        string VenueName = Convert.ToString(odr["VenueName"]);
                        string EventName = Convert.ToString(odr["EventName"]);
                        DateTime EventDate = Convert.ToDateTime(odr["EventDate"]);
                        DateTime EventTime = Convert.ToDateTime(odr["EventTime"]);
                        string Discription = Convert.ToString(odr["Discription"]);
                        int TableTypeId = Convert.ToInt32(odr["TableTypeId"]);
                        // The type name is read from the column named exactly "TableTyppe";
                        // DataRow indexing by a name the table lacks throws, so this string has to
                        // match the query's column.
                        string TableType = Convert.ToString(odr["TableTyppe"]);
                        int NoOfTable = Convert.ToInt32(odr["NoOfTable"]);
                        int ChairTable = Convert.ToInt32(odr["ChairTable"]);
                        // The attend, not-attend and waiting counts arrive already computed in the
                        // row; this method only copies them as text.
                        int AttendCount = Convert.ToInt32(odr["AttendCount"]);
                        int NotAttendCount = Convert.ToInt32(odr["NotAttendCount"]);
                        int WaitingCount = Convert.ToInt32(odr["WaitingCount"]);
                        string EventImage = Convert.ToString(odr["EventImage"]);

                        string fileimageUrl = string.Empty;
                        if (EventImage != "")
                        {
                            // The URL path is built from the vOccId argument, not from a column of
                            // the row.
                            string address = ocComm.GetURL() + "Eventimage//" + vOccId;
                            fileimageUrl = address + "//" + EventImage;

                        }

                        string VenueAddress=Convert.ToString(odr["VenueAddress"]);

                        var osubject = new Dictionary<string, string>();
                        osubject.Add("EventId", Convert.ToString(EventId));
                        osubject.Add("VenueId", Convert.ToString(VenueId));
                        osubject.Add("VenueName", VenueName);
                        osubject.Add("EventName", EventName);
                        osubject.Add("EventDate",EventDate.ToString("dd-MM-yyyy"));
                        osubject.Add("EventTime", EventTime.ToString("HH:mm"));
                        osubject.Add("Discription", Discription);
                        osubject.Add("TableTypeId", Convert.ToString(TableTypeId));
                        osubject.Add("TableType", TableType);
                        osubject.Add("NoOfTable", Convert.ToString(NoOfTable));
                        osubject.Add("ChairTable", Convert.ToString(ChairTable));
                        osubject.Add("AttendCount", Convert.ToString(AttendCount));
                        osubject.Add("NotAttendCount", Convert.ToString(NotAttendCount));
                        osubject.Add("WaitingCount", Convert.ToString(WaitingCount));
                        osubject.Add("ImageURL", fileimageUrl);
                        osubject.Add("VenueAddress", VenueAddress);



                        objevent.Add(osubject);
                    }
                }

                // Same venue entries as VenueMasterJson, taken from the venue table fetched above.
                List<Dictionary<string, string>> objvenue = new List<Dictionary<string, string>>();
                foreach (DataRow odr1 in odt1.Rows)
                {
                    int VenueId = Convert.ToInt32(odr1["VenueId"]);
                    string VenueName = Convert.ToString(odr1["VenueName"]);

                    var osubject1 = new Dictionary<string, string>();
                    osubject1.Add("VenueId", Convert.ToString(VenueId));
                    osubject1.Add("VenueName", VenueName);
                    objvenue.Add(osubject1);
                }

                // Same table type entries as TableTypeJson.
                List<Dictionary<string, string>> osubjsonValue3 = new List<Dictionary<string, string>>();
                foreach (DataRow odr3 in odt3.Rows)
                {
                    int TableTypeId = Convert.ToInt32(odr3["TableTypeId"]);
                    string TableTypeName = Convert.ToString(odr3["TableTypeName"]);

                    var osubject3 = new Dictionary<string, string>();
                    osubject3.Add("TableTypeId", Convert.ToString(TableTypeId));
                    osubject3.Add("TableTypeName", TableTypeName);
                    osubjsonValue3.Add(osubject3);
                }

                // The three lists become the top-level keys of the reply, in this order.
                var ojsonobj = new Dictionary<string, object>();
                ojsonobj.Add("EventDetails", objevent);
                ojsonobj.Add("Venue", objvenue);
                ojsonobj.Add("TableType", osubjsonValue3);

                return giveJson(ojsonobj);
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "EventDetailsByIdJson :" + e.Message;
                return string.Empty;
            }
        }
    }
}
