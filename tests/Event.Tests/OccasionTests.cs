/*
 * Drives the occasion services against the test database and checks both their replies and the
 * rows they leave behind. Each test builds its own Wedding and asserts only on that event's ids,
 * and venue names come from TestDb.Unique so that earlier runs cannot match. Occasions are created
 * through StoreOccasion or directly through the JSON or web StoreEventMaster. They are then read
 * back either through SQL helpers that join values into one comparable string, or through the JSON
 * and XML listing calls. The XML calls write to a fresh temporary file, which is loaded with
 * XmlDocument before the assertions run.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml;
using Jayrock.Json;
using Jayrock.Json.Conversion;
using Xunit;

using static Event.Tests.TestDb;

namespace Event.Tests
{
    /// <summary>Create, list and read occasions; sign-up lists; a user's events; the default task plan; status codes.</summary>
    public class OccasionTests
    {
        /// <summary>
        /// Parses a JSON reply and returns the array stored under vList as a list of objects, so
        /// tests can use LINQ, indexing and Assert.Empty on it; an element that is not a JsonObject
        /// makes the Cast throw.
        /// </summary>
        private static List<JsonObject> List(string vJson, string vList)
        {
            return ((JsonArray)Parse(vJson)[vList]).Cast<JsonObject>().ToList();
        }

        /// <summary>Calls EventMgntXMLJson.StoreEventMaster at 18:30 and answers the new occasion id (fails the test on Success "0").</summary>
        private static int StoreOccasion(Wedding vWedding, string vName, DateTime vDate, int vTables, int vChairs, string vVenue, string vAddress)
        {
            // The date argument carries the day and the time argument only its clock part (18:30
            // on 1 January 1900); table type is fixed at 1 and the description is the name plus "
            // notes", which later tests read back, e.g. "Wedding notes".
            string sReply = new EventMgntXMLJson().StoreEventMaster(0, vDate, new DateTime(1900, 1, 1, 18, 30, 0), vName, vName + " notes",
                vWedding.HostId, 1, vTables, vChairs, vVenue, vAddress, vWedding.EventId);
            // Asserting here stops the calling test at the creation failure itself, instead of
            // letting it surface later as a failed conversion of "data".
            Assert.Equal("1", (string)Parse(sReply)["Success"]);
            return Convert.ToInt32(Parse(sReply)["data"]);
        }

        private static string AttendeesOf(int vOccId)
        {
            // Counts only invitees whose Guest_Status is still 0; ids come back comma-joined in
            // ascending order so they can be compared with the output of Sorted.
            return Text("SELECT GROUP_CONCAT(User_Id ORDER BY User_Id) FROM guest_occasion WHERE Occ_Id = @p0 AND Guest_Status = 0", vOccId);
        }

        private static string Sorted(params int[] vIds)
        {
            // Builds the same ascending, comma-joined form as AttendeesOf, so expected ids can be
            // given in any order: Sorted(9, 3, 5) gives "3,5,9".
            return string.Join(",", vIds.OrderBy(i => i));
        }

        private static string TablesOf(int vOccId)
        {
            // Table names in insertion order, e.g. "Table 1,Table 2" for a two-table layout.
            return Text("SELECT GROUP_CONCAT(Table_Name ORDER BY Id) FROM table_master WHERE Occ_Id = @p0", vOccId);
        }

        private static string ChairsOf(int vOccId)
        {
            // Orders by table and then by chair number, and chair numbers restart on every table,
            // so two tables of three chairs read "1,2,3,1,2,3".
            return Text("SELECT GROUP_CONCAT(c.Chair_No ORDER BY c.Table_Id, c.Chair_No) FROM table_chairs c JOIN table_master t ON t.Id = c.Table_Id WHERE t.Occ_Id = @p0", vOccId);
        }

        private static string VenueOf(int vOccId)
        {
            // Joins name and address with '|', so an empty address reads as "name|"; because of
            // the inner join, an occasion without a venue row matches no row.
            return Text("SELECT CONCAT(v.Venue_Name, '|', v.Venue_Address) FROM occasions o JOIN venue_master v ON v.Id = o.Venue_Id WHERE o.Id = @p0", vOccId);
        }

        // ------------------------------------------------------------------ create an occasion

        [Fact]
        public void StoreEventMaster_CreatesVenueLayoutTablesChairsAndAttendance()
        {
            Wedding oWedding = new Wedding();
            // Passing the host id as the last argument ties this user to the host, which is why
            // the companion is expected among the attendees; the next user, added with 0, is not.
            int iCompanion = oWedding.AddUser("Ravi", 5, 4, oWedding.HostId);
            oWedding.AddUser("Guest", 4, 4, 0);
            string sVenue = TestDb.Unique("Palace");

            // Table type 2 with two tables of three chairs; the time's date part is ignored and
            // only 19:15 is expected back.
            string sReply = new EventMgntXMLJson().StoreEventMaster(0, DateTime.Today.AddDays(90), new DateTime(1900, 1, 1, 19, 15, 0), "Sangeet", "Music night",
                oWedding.HostId, 2, 2, 3, sVenue, "7 Lake View", oWedding.EventId);

            JsonObject oReply = Parse(sReply);
            Assert.Equal("1", (string)oReply["Success"]);
            int iOccId = Convert.ToInt32(oReply["data"]);
            Assert.Equal(oWedding.EventId.ToString(), Text("SELECT Event_Id FROM occasions WHERE Id = @p0", iOccId));
            Assert.Equal(DateTime.Today.AddDays(90).ToString("yyyy-MM-dd") + " 19:15", Text("SELECT CONCAT(DATE_FORMAT(Occ_Date, '%Y-%m-%d'), ' ', DATE_FORMAT(Occ_Time, '%H:%i')) FROM occasions WHERE Id = @p0", iOccId));
            Assert.Equal(sVenue + "|7 Lake View", VenueOf(iOccId));
            // occasion_tables keeps the requested layout as type/tables/chairs, while table_master
            // and table_chairs hold the generated rows that the next two assertions check.
            Assert.Equal("2/2/3", Text("SELECT CONCAT(Table_Type_Id, '/', NoOfTables, '/', Chairs_per_Table) FROM occasion_tables WHERE Occ_Id = @p0", iOccId));
            Assert.Equal("Table 1,Table 2", TablesOf(iOccId));
            Assert.Equal("1,2,3,1,2,3", ChairsOf(iOccId));
            // Hosts, the host's companion and the couple, each once; the plain guest is not invited.
            Assert.Equal(Sorted(oWedding.BrideId, oWedding.GroomId, oWedding.HostId, iCompanion), AttendeesOf(iOccId));
        }

        [Fact]
        public void KnownVenueIsReusedUndatedOccasionsQueueAndTablesNumberPerOccasion()
        {
            Wedding oWedding = new Wedding();
            string sVenue = TestDb.Unique("Garden");
            // Both occasions use the 1 January 1900 date, which the service treats as undated.
            int iFirst = StoreOccasion(oWedding, "Haldi", new DateTime(1900, 1, 1), 2, 2, sVenue, "1 Rose Lane");
            int iSecond = StoreOccasion(oWedding, "Mehndi", new DateTime(1900, 1, 1), 1, 2, sVenue, "1 Rose Lane");

            // The same name and address must resolve to a single venue row that both occasions
            // share.
            Assert.Equal(Text("SELECT Venue_Id FROM occasions WHERE Id = @p0", iFirst), Text("SELECT Venue_Id FROM occasions WHERE Id = @p0", iSecond));
            Assert.Equal("1", Text("SELECT COUNT(*) FROM venue_master WHERE Venue_Name = @p0", sVenue));
            // Undated occasions get a queue position in creation order, first 1 and then 2.
            Assert.Equal("1,2", Text("SELECT GROUP_CONCAT(Reorder ORDER BY Id) FROM occasions WHERE Event_Id = @p0", oWedding.EventId));
            // Table names are numbered within each occasion, so the second occasion's single table
            // is again "Table 1".
            Assert.Equal("Table 1", TablesOf(iSecond));
            // No dated occasion: the event date stays "no date".
            Assert.Equal("1900-01-01", Text("SELECT DATE_FORMAT(Event_Date, '%Y-%m-%d') FROM events WHERE Id = @p0", oWedding.EventId));
        }

        [Fact]
        public void Web_StoreEventMaster_StoresVenueTypedWithoutAddressAndCopiesTheImage()
        {
            Wedding oWedding = new Wedding();
            // A fresh session folder under media/Temp holds the uploaded file; the web call finds
            // the image by its name inside this session folder.
            string sSession = Guid.NewGuid().ToString("N");
            string sTemp = Path.Combine("media", "Temp", sSession);
            Directory.CreateDirectory(sTemp);
            byte[] aImage = { 0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3, 4 };
            File.WriteAllBytes(Path.Combine(sTemp, "cover.jpg"), aImage);
            string sVenue = TestDb.Unique("Fort");

            // The address is passed empty and must be stored as empty, giving "name|" from
            // VenueOf.
            string sReply = new EventMgntXMLWeb().StoreEventMaster(0, DateTime.Today.AddDays(30), new DateTime(1900, 1, 1, 11, 0, 0), "Wedding", "Vows",
                oWedding.HostId, 1, 2, 2, sVenue, "", oWedding.EventId, "cover.jpg", sSession);

            JsonObject oReply = Parse(sReply);
            Assert.Equal("1", (string)oReply["Success"]);
            int iOccId = Convert.ToInt32(oReply["data"]);
            Assert.Equal(sVenue + "|", VenueOf(iOccId));
            // The file must end up under media/Eventimage/<occasion id>/ with its bytes unchanged,
            // while the occasion row stores only the bare file name.
            Assert.Equal(aImage, File.ReadAllBytes(Path.Combine("media", "Eventimage", iOccId.ToString(), "cover.jpg")));
            Assert.Equal("cover.jpg", Text("SELECT Event_Image FROM occasions WHERE Id = @p0", iOccId));
            Assert.Equal("Table 1,Table 2", TablesOf(iOccId));
            Assert.Equal("1,2,1,2", ChairsOf(iOccId));
            // No companion was added in this test, so only the couple and the host are invited.
            Assert.Equal(Sorted(oWedding.BrideId, oWedding.GroomId, oWedding.HostId), AttendeesOf(iOccId));
        }

        [Fact]
        public void Web_ImageNameLeavingItsFolderIsRefused()
        {
            Wedding oWedding = new Wedding();
            // The image name climbs out of the session folder with "..", and the web call must
            // refuse it with a failure reply.
            string sReply = new EventMgntXMLWeb().StoreEventMaster(0, DateTime.Today.AddDays(30), new DateTime(1900, 1, 1, 11, 0, 0), "Reception", "",
                oWedding.HostId, 1, 0, 0, "", "", oWedding.EventId, "../../secret.jpg", Guid.NewGuid().ToString("N"));

            Assert.Equal("0", (string)Parse(sReply)["Success"]);
            Assert.Equal("StoreEventMaster :Invalid image name", (string)Parse(sReply)["data"]);
        }

        // ------------------------------------------------------------------ default task plan

        [Fact]
        public void DefaultTaskTemplatesAreListed()
        {
            DataTable dtTasks = new EventMgnt().GetTaskListDefault();

            // The list holds one row per active default_task row.
            Assert.Equal(Text("SELECT COUNT(*) FROM default_task WHERE Is_Active = 1"), dtTasks.Rows.Count.ToString());
            // The TaskId 5 row is checked field by field; its TaskDays is the number of days
            // before the event on which the task falls due.
            DataRow drInvites = dtTasks.Rows.Cast<DataRow>().Single(r => Convert.ToInt32(r["TaskId"]) == 5);
            Assert.Equal("Send invitations", drInvites["TaskName"]);
            Assert.Equal("90", Convert.ToString(drInvites["TaskDays"]));
            Assert.Equal("5", Convert.ToString(drInvites["CategoryId"]));
        }

        [Fact]
        public void EarlierOccasionMovesEventDateAndRedatesPendingDefaultTasks()
        {
            Wedding oWedding = new Wedding();
            EventMgnt oEM = new EventMgnt();
            DateTime dNoTime = new DateTime(1900, 1, 1);
            DateTime dOld = DateTime.Today.AddDays(200);
            // Two pending default tasks (30 and 365 days before), one done default task, one own task.
            Assert.True(oEM.StoreTaskMgnt("Caterer", 0, dOld, 3, "", oWedding.BrideId, 0, oWedding.HostId, DateTime.Now, oWedding.EventId, dNoTime, 6, dNoTime, dNoTime));
            Assert.True(oEM.StoreTaskMgnt("Venue", 0, dOld, 1, "", 0, 0, oWedding.HostId, DateTime.Now, oWedding.EventId, dNoTime, 1, dNoTime, dNoTime));
            Assert.True(oEM.StoreTaskMgnt("Invites", 0, dOld, 5, "", 0, 1, oWedding.HostId, DateTime.Now, oWedding.EventId, dNoTime, 5, dNoTime, dNoTime));
            Assert.True(oEM.StoreTaskMgnt("Own", 0, dOld, 2, "", 0, 0, oWedding.HostId, DateTime.Now, oWedding.EventId, dNoTime, 0, dNoTime, dNoTime));
            Assert.Equal(2, oEM.GetPenddingDefaultTask(oWedding.EventId).Rows.Count);
            // Keeps the ids of the two pending default tasks so the test can later prove that they
            // were replaced by new rows rather than edited in place.
            string sOldIds = Text("SELECT GROUP_CONCAT(Id) FROM task_mgnt WHERE Event_Id = @p0 AND TaskDefId IN (1, 6)", oWedding.EventId);

            // The later occasion is stored first, yet the event date must still end up on the
            // earliest one, 60 days out.
            StoreOccasion(oWedding, "Reception", DateTime.Today.AddDays(100), 0, 0, "", "");
            StoreOccasion(oWedding, "Wedding", DateTime.Today.AddDays(60), 0, 0, "", "");

            Assert.Equal(DateTime.Today.AddDays(60), Convert.ToDateTime(TestDb.Scalar("SELECT Event_Date FROM events WHERE Id = @p0", oWedding.EventId)));
            Func<string, string> fTask = sName => Text("SELECT CONCAT(DATE_FORMAT(Task_Date, '%Y-%m-%d'), '/', Assign_To_Id, '/', Task_Cat_Id) FROM task_mgnt WHERE Event_Id = @p0 AND Task_Name = @p1", oWedding.EventId, sName);
            // Caterer falls due 30 days before the event: today+60−30 = today+30, and it keeps its
            // bride assignee and category 3.
            Assert.Equal(DateTime.Today.AddDays(30).ToString("yyyy-MM-dd") + "/" + oWedding.BrideId + "/3", fTask("Caterer"));
            // Venue's 365 days before the event would fall 305 days in the past, so its date is
            // held at today.
            Assert.Equal(DateTime.Today.ToString("yyyy-MM-dd") + "/0/1", fTask("Venue"));
            // The done default task and the own task keep their original date, today+200.
            Assert.Equal(dOld.ToString("yyyy-MM-dd") + "/0/5", fTask("Invites"));
            Assert.Equal(dOld.ToString("yyyy-MM-dd") + "/0/2", fTask("Own"));
            // None of the old pending ids survive, yet the total stays at four: the pending tasks
            // were deleted and reinserted with new dates.
            Assert.Equal("0", Text("SELECT COUNT(*) FROM task_mgnt WHERE FIND_IN_SET(Id, @p0)", sOldIds));
            Assert.Equal(4, Convert.ToInt32(TestDb.Scalar("SELECT COUNT(*) FROM task_mgnt WHERE Event_Id = @p0", oWedding.EventId)));

            // The pending task is looked up again because it now has a new id; deleting it leaves
            // one pending task.
            DataRow drPending = oEM.GetPenddingDefaultTask(oWedding.EventId).Rows.Cast<DataRow>().Single(r => Convert.ToString(r["TaskName"]) == "Caterer");
            Assert.True(oEM.DeleteTaskMgnt(Convert.ToInt32(drPending["TaskId"]), oWedding.EventId));
            Assert.Equal(1, oEM.GetPenddingDefaultTask(oWedding.EventId).Rows.Count);
        }

        // ------------------------------------------------------------------ list occasions

        [Fact]
        public void ListsTheEventsOccasionsDatedFirst()
        {
            Wedding oWedding = new Wedding();
            string sVenue = TestDb.Unique("Club");
            // Created through the web variant, which stores no table layout when no tables are asked for.
            string sReply = new EventMgntXMLWeb().StoreEventMaster(0, new DateTime(1900, 1, 1), new DateTime(1900, 1, 1), "Cocktails", "", oWedding.HostId, 1, 0, 0, "", "", oWedding.EventId, "", "");
            int iUndated = Convert.ToInt32(Parse(sReply)["data"]);
            // Created after the undated occasion, yet it must be listed first.
            int iDated = StoreOccasion(oWedding, "Wedding", new DateTime(2031, 2, 14), 2, 4, sVenue, "2 Hill Road");

            List<JsonObject> lEvents = List(new EventMgntXMLJson().EventMasterJson(oWedding.EventId), "Events");
            // Dated occasions come before undated ones regardless of creation order.
            Assert.Equal(new[] { iDated.ToString(), iUndated.ToString() }, lEvents.Select(o => (string)o["EventId"]));
            Assert.Equal(sVenue, (string)lEvents[0]["VenueName"]);
            Assert.Equal("Wedding", (string)lEvents[0]["EventName"]);
            // JSON dates are day-month-year with dashes; the time is the 18:30 that StoreOccasion
            // sends.
            Assert.Equal("14-02-2031", (string)lEvents[0]["EventDate"]);
            Assert.Equal("18:30", (string)lEvents[0]["EventTime"]);
            Assert.Equal("Wedding notes", (string)lEvents[0]["Discription"]);
            // TableStatus is 1 for the occasion with a stored layout and 0 for the undated one,
            // which asked for no tables.
            Assert.Equal("1", (string)lEvents[0]["TableStatus"]);
            Assert.Equal("0", (string)lEvents[1]["TableStatus"]);
            Assert.Equal("01-01-1900", (string)lEvents[1]["EventDate"]);
            // An occasion without an image gives an empty ImageURL.
            Assert.Equal("", (string)lEvents[1]["ImageURL"]);

            List<JsonObject> lOccs = List(new EventMgntXMLJson().GetEventOcc(oWedding.EventId), "Occs");
            Assert.Equal(new[] { iDated + "/Wedding", iUndated + "/Cocktails" }, lOccs.Select(o => o["OccId"] + "/" + o["OccName"]));

            // Each XML check writes to a fresh temporary file, so parallel or repeated runs never
            // read each other's output.
            string sFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            Assert.True(new EventMgntXMLJson().EventwiseOccGridXML(oWedding.EventId, oWedding.HostId, sFile));
            XmlDocument oDoc = new XmlDocument();
            oDoc.Load(sFile);
            // The XML nodes appear in the same dated-first order as the JSON list.
            XmlNodeList lNodes = oDoc.SelectNodes("/Event/EventOcc/OccDetails");
            Assert.Equal(2, lNodes.Count);
            Assert.Equal(iDated.ToString(), lNodes[0]["EventId"].InnerText);
            Assert.Equal("14-02-2031", lNodes[0]["EventDate"].InnerText);
            Assert.Equal("Cocktails", lNodes[1]["EventName"].InnerText);
        }

        [Fact]
        public void EventWithoutOccasionsGivesEmptyLists()
        {
            Wedding oWedding = new Wedding();

            Assert.Empty(List(new EventMgntXMLJson().EventMasterJson(oWedding.EventId), "Events"));
            Assert.Empty(List(new EventMgntXMLJson().GetEventOcc(oWedding.EventId), "Occs"));
            string sFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            Assert.True(new EventMgntXMLJson().EventwiseOccGridXML(oWedding.EventId, oWedding.HostId, sFile));
            XmlDocument oDoc = new XmlDocument();
            oDoc.Load(sFile);
            // The EventOcc container is still written, just without child nodes.
            Assert.Equal(0, oDoc.SelectSingleNode("/Event/EventOcc").ChildNodes.Count);
        }

        // ------------------------------------------------------------------ one occasion's details

        [Fact]
        public void OccasionDetailsWithLayoutCountsAndVenue()
        {
            Wedding oWedding = new Wedding();
            string sVenue = TestDb.Unique("Manor");
            int iOccId = StoreOccasion(oWedding, "Wedding", new DateTime(2031, 3, 9), 3, 6, sVenue, "5 Elm Street");
            // A second occasion on the same event makes sure the details are picked by occasion id
            // and not just by event.
            StoreOccasion(oWedding, "Reception", new DateTime(2031, 3, 10), 1, 4, "", "");
            // Replies (written by the guest screens): the bride attends, the groom declines, the host has not answered.
            TestDb.Scalar("UPDATE guest_occasion SET Guest_Status = 1 WHERE Occ_Id = @p0 AND User_Id = @p1", iOccId, oWedding.BrideId);
            TestDb.Scalar("UPDATE guest_occasion SET Guest_Status = 2 WHERE Occ_Id = @p0 AND User_Id = @p1", iOccId, oWedding.GroomId);
            // A user removed from the event is not counted.
            int iGone = oWedding.AddUser("Gus", 4, 4, 0);
            // Gus's attending row would raise AttendCount to 2 if removed users were counted;
            // Status 1 in event_users is what marks him removed.
            TestDb.Insert("INSERT INTO guest_occasion (Occ_Id, Event_Id, User_Id, Guest_Status) VALUES (@p0, @p1, @p2, 1)", iOccId, oWedding.EventId, iGone);
            TestDb.Scalar("UPDATE event_users SET Status = 1 WHERE User_Id = @p0", iGone);

            string sJson = new EventMgntXMLJson().EventDetailsByIdJson(iOccId, oWedding.EventId);
            JsonObject oDetails = List(sJson, "EventDetails").Single();
            Assert.Equal(iOccId.ToString(), (string)oDetails["EventId"]);
            Assert.Equal(sVenue, (string)oDetails["VenueName"]);
            Assert.Equal("5 Elm Street", (string)oDetails["VenueAddress"]);
            Assert.Equal("Wedding", (string)oDetails["EventName"]);
            Assert.Equal("09-03-2031 18:30", oDetails["EventDate"] + " " + oDetails["EventTime"]);
            // Table type 1 is named Round; the 3 tables of 6 chairs come from the occasion's
            // stored layout.
            Assert.Equal("1/Round/3/6", oDetails["TableTypeId"] + "/" + oDetails["TableType"] + "/" + oDetails["NoOfTable"] + "/" + oDetails["ChairTable"]);
            // With the bride attending, the groom declining and the host still at status 0, each
            // count is one, and Gus is excluded.
            Assert.Equal("1/1/1", oDetails["AttendCount"] + "/" + oDetails["NotAttendCount"] + "/" + oDetails["WaitingCount"]);
            // The reply also carries the venue and table-type pick lists, and the occasion's
            // VenueId must match an entry in the venue list.
            Assert.Contains(List(sJson, "Venue"), o => (string)o["VenueName"] == sVenue && (string)o["VenueId"] == (string)oDetails["VenueId"]);
            Assert.Contains(List(sJson, "TableType"), o => (string)o["TableTypeName"] == "Rectangular");

            string sFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            Assert.True(new EventMgntXMLJson().OccDetByOccIDXML(iOccId, sFile));
            XmlDocument oDoc = new XmlDocument();
            oDoc.Load(sFile);
            XmlNode oNode = oDoc.SelectSingleNode("/Event/EventOcc/OccDetails");
            // The XML variant formats the date with slashes, day first, unlike the dashes in the
            // JSON.
            Assert.Equal(sVenue + "|5 Elm Street|09/03/2031|18:30|Wedding notes",
                string.Join("|", oNode["VenueName"].InnerText, oNode["VenueAddress"].InnerText, oNode["EventDate"].InnerText, oNode["EventTime"].InnerText, oNode["Discription"].InnerText));
        }

        [Fact]
        public void UnknownOrForeignOccasionGivesEmptyDetailsButThePickLists()
        {
            Wedding oWedding = new Wedding(), oOther = new Wedding();
            int iOtherOcc = StoreOccasion(oOther, "Party", new DateTime(2031, 1, 1), 0, 0, "", "");

            // The occasion exists but belongs to another event, so no details come back.
            string sJson = new EventMgntXMLJson().EventDetailsByIdJson(iOtherOcc, oWedding.EventId);
            Assert.Empty(List(sJson, "EventDetails"));
            Assert.NotEmpty(List(sJson, "Venue"));
            // The pick lists do not depend on the occasion, so four table types are still
            // returned.
            Assert.Equal(4, List(sJson, "TableType").Count);

            string sFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            // -1 matches no occasion; the file is still written and the call still reports
            // success.
            Assert.True(new EventMgntXMLJson().OccDetByOccIDXML(-1, sFile));
            XmlDocument oDoc = new XmlDocument();
            oDoc.Load(sFile);
            XmlNode oNode = oDoc.SelectSingleNode("/Event/EventOcc/OccDetails");
            // For a missing occasion, only an empty ImageURL element is written.
            Assert.Single(oNode.ChildNodes);
            Assert.Equal("", oNode["ImageURL"].InnerText);
        }

        // ------------------------------------------------------------------ sign-up lists

        [Fact]
        public void SignUpListsEventsAndRelations()
        {
            Wedding oFirst = new Wedding(), oSecond = new Wedding();
            string sFirstName = Text("SELECT Event_Name FROM events WHERE Id = @p0", oFirst.EventId);

            // One JSON reply carries two arrays, Events and Relations, and each is read separately
            // with List.
            string sJson = new EventMgntXMLJson().GetEventListForSignUpJson();
            List<JsonObject> lEvents = List(sJson, "Events");
            Assert.Contains(lEvents, o => (string)o["EventId"] == oFirst.EventId.ToString() && (string)o["EventName"] == sFirstName);
            Assert.Contains(lEvents, o => (string)o["EventId"] == oSecond.EventId.ToString());
            List<JsonObject> lRelations = List(sJson, "Relations");
            // Relations mirror relation_master in full, compared here by count and by the name of
            // id 2.
            Assert.Equal(Text("SELECT COUNT(*) FROM relation_master"), lRelations.Count.ToString());
            Assert.Equal(Text("SELECT Relation_Name FROM relation_master WHERE Id = 2"), (string)lRelations.Single(o => (string)o["RelationId"] == "2")["RelationName"]);

            // The DataTable variant lists the same events with EventId and EventName columns.
            DataTable dtAll = new EventMgntXMLJson().GetAllEvents();
            Assert.Equal(sFirstName, dtAll.Rows.Cast<DataRow>().Single(r => Convert.ToInt32(r["EventId"]) == oFirst.EventId)["EventName"]);
            Assert.Contains(dtAll.Rows.Cast<DataRow>(), r => Convert.ToInt32(r["EventId"]) == oSecond.EventId);
        }

        // ------------------------------------------------------------------ a user's events

        [Fact]
        public void UsersEventsByMobileNumber()
        {
            Wedding oFirst = new Wedding(), oSecond = new Wedding();
            // A unique mobile number ensures that only this user's memberships match.
            string sMobile = TestDb.Unique("98");
            int iUser = TestDb.Insert("INSERT INTO users (FirstName, Mobile_Number) VALUES ('Kiran', @p0)", sMobile);
            // One multi-row insert links the same user to both events.
            TestDb.Insert("INSERT INTO event_users (Event_Id, User_Id, Role_Id) VALUES (@p0, @p1, 4), (@p2, @p1, 4)", oFirst.EventId, iUser, oSecond.EventId);
            // Only the first event gets an account id and a wedding image, so the two entries
            // differ in those fields.
            TestDb.Scalar("UPDATE events SET Account_Id = @p0, Wedding_Image = 'couple.jpg' WHERE Id = @p1", oFirst.HostId, oFirst.EventId);
            StoreOccasion(oFirst, "Wedding", new DateTime(2031, 4, 7), 0, 0, "", "");
            StoreOccasion(oSecond, "Wedding", new DateTime(2032, 5, 8), 0, 0, "", "");

            List<JsonObject> lEvents = List(new EventMgntXMLJson().GetUserEventList(sMobile), "EventList");
            Assert.Equal(2, lEvents.Count);
            Assert.Equal(oFirst.HostId.ToString(), (string)lEvents[0]["AccountId"]);
            Assert.Equal(Text("SELECT Event_Name FROM events WHERE Id = @p0", oFirst.EventId), (string)lEvents[0]["EventName"]);
            // EventDay is the two-digit day, and EventMonth is the two-digit month followed by the
            // year: 7 April 2031 gives "07" and "04 2031".
            Assert.Equal("07|04 2031", lEvents[0]["EventDay"] + "|" + lEvents[0]["EventMonth"]);
            // The image path is built from the event id and the file name, joined with doubled
            // slashes; only the ending is checked.
            Assert.EndsWith("WeddingImage//" + oFirst.EventId + "//couple.jpg", (string)lEvents[0]["ImageURL"]);
            Assert.Equal("08|05 2032", lEvents[1]["EventDay"] + "|" + lEvents[1]["EventMonth"]);
            // Without a Wedding_Image, the URL is empty.
            Assert.Equal("", (string)lEvents[1]["ImageURL"]);

            // An unknown mobile number gives an empty list, not a failure.
            Assert.Empty(List(new EventMgntXMLJson().GetUserEventList(TestDb.Unique("00")), "EventList"));
        }

        // ------------------------------------------------------------------ status codes

        [Fact]
        public void EventAndTableStatusCodesAreWritten()
        {
            Wedding oWedding = new Wedding(), oOther = new Wedding();
            EventMgnt oEM = new EventMgnt();

            // Each call takes the event id and the new code, and answers true when the write
            // succeeds.
            Assert.True(oEM.UpdateEventStatus(oWedding.EventId, 3));
            Assert.True(oEM.UpdateEventTableStatus(oWedding.EventId, 2));

            Assert.Equal("3/2", Text("SELECT CONCAT(Status, '/', Table_Status) FROM events WHERE Id = @p0", oWedding.EventId));
            // The second event keeps 0/0, so each update touches only its own event.
            Assert.Equal("0/0", Text("SELECT CONCAT(Status, '/', Table_Status) FROM events WHERE Id = @p0", oOther.EventId));
        }
    }
}
