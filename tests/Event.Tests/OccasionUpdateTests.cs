/*
 * Exercises the occasion update, save-by-flag, delete and priority services, and checks the rows,
 * logs, files and push notifications they produce. Occasions are seeded through
 * Wedding.AddOccasion, which, as the expected rows show, stores 6 pm and a description made of the
 * name plus " party". Guests, device tokens and default tasks are added with direct SQL or through
 * EventMgnt. Results are compared through helpers that flatten rows into '|'-joined strings.
 * Pushes are read back over HTTP from the address in the PushURL setting and filtered down to the
 * test's own event.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using Jayrock.Json;
using Jayrock.Json.Conversion;
using Xunit;

using static Event.Tests.TestDb;

namespace Event.Tests
{
    /// <summary>Update, save by flag, delete and order occasions.</summary>
    public class OccasionUpdateTests
    {
        /// <summary>
        /// Occasions stored with 1 January 1900 are treated as undated and are queued by priority
        /// instead of by date.
        /// </summary>
        private static readonly DateTime NoDate = new DateTime(1900, 1, 1);
        private static readonly DateTime SixPm = new DateTime(1900, 1, 1, 18, 0, 0);   // the time Wedding.AddOccasion stores

        /// <summary>
        /// Sends every field of the occasion form, with the wedding's host as the editor, and
        /// returns the parsed reply; the tests pass venue id 0 to add a venue by name, or an
        /// existing id to keep or edit that venue.
        /// </summary>
        private static JsonObject Update(Wedding vWedding, int vOccId, int vVenueId, DateTime vDate, DateTime vTime, string vName, string vDescr,
            int vTableType, int vTables, int vChairs, string vVenueName, string vVenueAdd)
        {
            return Parse(new EventMgntXMLJson().UpdateEventMaster(vOccId, vVenueId, vDate, vTime, vName, vDescr, vWedding.HostId,
                vTableType, vTables, vChairs, vWedding.EventId, vVenueName, vVenueAdd));
        }

        /// <summary>A guest of the occasion with the given reply (1 attending, 2 declining), notification setting and device tokens.</summary>
        private static int Guest(Wedding vWedding, int vOccId, string vName, int vStatus, int vNotify, params string[] vTokens)
        {
            int iUserId = vWedding.AddUser(vName, 4, 4, 0);
            // With Notify_Attend at 0, this guest gets no update notices, as Cyd shows below.
            TestDb.Scalar("UPDATE users SET Notify_Attend = @p0 WHERE Id = @p1", vNotify, iUserId);
            TestDb.Insert("INSERT INTO guest_occasion (Occ_Id, Event_Id, User_Id, Guest_Status) VALUES (@p0, @p1, @p2, @p3)", vOccId, vWedding.EventId, iUserId, vStatus);
            // One user_tokens row is added per token, so a guest with two devices receives two
            // pushes.
            foreach (string sToken in vTokens)
            {
                TestDb.Insert("INSERT INTO user_tokens (User_Id, User_Token) VALUES (@p0, @p1)", iUserId, sToken);
            }
            return iUserId;
        }

        /// <summary>What the push stand-in recorded for the event, as "token|user|type|occasion|message", sorted.</summary>
        private static List<string> Pushes(int vEventId)
        {
            string sLog;
            using (WebClient oClient = new WebClient())
            {
                // The log holds one JSON document per line and may contain pushes from other
                // tests; the EventId filter below keeps only this test's entries.
                sLog = oClient.DownloadString(ConfigurationManager.AppSettings["PushURL"]);
            }
            List<string> lPushes = new List<string>();
            foreach (string sLine in sLog.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Lines whose "data" is not an object are skipped instead of failing the whole
                // read.
                JsonObject oData = Parse(sLine)["data"] as JsonObject;
                if (oData != null && Convert.ToInt32(oData["EventId"]) == vEventId)
                {
                    lPushes.Add(Parse(sLine)["to"] + "|" + oData["UserId"] + "|" + oData["Type"] + "|" + oData["OccId"] + "|" + oData["Message"]);
                }
            }
            // Ordinal sorting makes the result independent of delivery order, e.g. ann-phone,
            // ann-tablet, bob-phone.
            lPushes.Sort(StringComparer.Ordinal);
            return lPushes;
        }

        /// <summary>The update message as the stand-in records it (runs of spaces collapsed).</summary>
        private static string Notice(string vOccName, string vDate)
        {
            // vDate is given day-first with dashes, e.g. "20-06-2031".
            return "Alert! Our " + vOccName + " has changed. We have updated the Venue : " + vDate + " and Occasion Name and Time . We look forward to seeing you there!";
        }

        private static string OccasionRow(int vOccId)
        {
            // The LEFT JOIN and IFNULL keep the row readable when the occasion has no venue, in
            // which case it ends in two empty fields.
            return Text("SELECT CONCAT_WS('|', o.Occ_Name, o.Discription, DATE_FORMAT(o.Occ_Date, '%Y-%m-%d'), DATE_FORMAT(o.Occ_Time, '%H:%i'), " +
                "IFNULL(v.Venue_Name, ''), IFNULL(v.Venue_Address, '')) FROM occasions o LEFT JOIN venue_master v ON v.Id = o.Venue_Id WHERE o.Id = @p0", vOccId);
        }

        private static int VenueOf(int vOccId)
        {
            return Convert.ToInt32(TestDb.Scalar("SELECT Venue_Id FROM occasions WHERE Id = @p0", vOccId));
        }

        private static int StoreDefaultTask(Wedding vWedding, int vTaskDefId)
        {
            // Stores a pending default task (seventh argument 0) dated 2030-01-01, so any later
            // redating shows against that fixed date; the highest matching id is the row just
            // inserted.
            Assert.True(new EventMgnt().StoreTaskMgnt("Default " + vTaskDefId, 0, new DateTime(2030, 1, 1), 1, "", 0, 0, vWedding.HostId, DateTime.Now,
                vWedding.EventId, NoDate, vTaskDefId, NoDate, NoDate));
            return Convert.ToInt32(TestDb.Scalar("SELECT MAX(Id) FROM task_mgnt WHERE Event_Id = @p0 AND TaskDefId = @p1", vWedding.EventId, vTaskDefId));
        }

        private static string TaskDate(Wedding vWedding, int vTaskDefId)
        {
            return Text("SELECT DATE_FORMAT(Task_Date, '%Y-%m-%d') FROM task_mgnt WHERE Event_Id = @p0 AND TaskDefId = @p1", vWedding.EventId, vTaskDefId);
        }

        private static List<string> UndatedOccasions(Wedding vWedding)
        {
            // Each undated occasion is flattened to id:name:image URL, in the order the service
            // returns them.
            JsonArray aOccs = (JsonArray)Parse(new EventMgntXMLJson().GetWODateOccList(vWedding.EventId))["Occs"];
            return aOccs.Cast<JsonObject>().Select(o => o["OccId"] + ":" + o["OccName"] + ":" + o["ImageURL"]).ToList();
        }

        private static JsonObject OccDetails(Wedding vWedding)
        {
            return Parse(new EventMgntXMLJson().EventwiseOccDetails(vWedding.EventId, vWedding.HostId));
        }

        // ------------------------------------------------------------------ update an occasion

        [Fact]
        public void UpdateEventMaster_WritesChangesLogsOldValuesRedatesTasksAndNotifiesAttendingGuests()
        {
            Wedding oWedding = new Wedding();
            oWedding.AddOccasion("Wedding", new DateTime(2031, 6, 5), 1, 2);
            // The Reception is the occasion being edited, and the Wedding on 5 June stays the
            // earliest dated occasion.
            int iOccId = oWedding.AddOccasion("Reception", new DateTime(2031, 6, 12), 2, 4);
            int iOldVenue = VenueOf(iOccId);
            StoreDefaultTask(oWedding, 5);   // "Send invitations", 90 days before
            // Ann and Bob attend with notices on, Cyd has notices off and Dev declined, so only
            // Ann's two devices and Bob's phone are expected to be notified.
            int iAnn = Guest(oWedding, iOccId, "Ann", 1, 1, "ann-phone", "ann-tablet");
            int iBob = Guest(oWedding, iOccId, "Bob", 1, 1, "bob-phone", "");
            Guest(oWedding, iOccId, "Cyd", 1, 0, "cyd-phone");      // notices off
            Guest(oWedding, iOccId, "Dev", 2, 1, "dev-phone");      // declined
            // The host, who makes the change, attends too but is not told about it.
            TestDb.Scalar("UPDATE guest_occasion SET Guest_Status = 1 WHERE Occ_Id = @p0 AND User_Id = @p1", iOccId, oWedding.HostId);
            // A token for the host proves that the editor is skipped on purpose, not merely
            // unreachable.
            TestDb.Insert("INSERT INTO user_tokens (User_Id, User_Token) VALUES (@p0, 'host-phone')", oWedding.HostId);
            string sVenue = TestDb.Unique("Lake Club");

            // Venue id 0 with a new name and address creates the venue; table type 3 with 5 tables
            // of 6 chairs replaces the layout of type 1 with 2 tables of 4 chairs.
            JsonObject oReply = Update(oWedding, iOccId, 0, new DateTime(2031, 6, 20), new DateTime(1900, 1, 1, 20, 30, 0), "Grand Reception", "Dinner and dance",
                3, 5, 6, sVenue, "9 Lake Road");

            Assert.Equal("1", oReply["Success"]);
            Assert.Equal("Grand Reception|Dinner and dance|2031-06-20|20:30|" + sVenue + "|9 Lake Road", OccasionRow(iOccId));
            // A new occasion_tables row is added, and the newest row by id holds the new layout.
            Assert.Equal("3/5/6", Text("SELECT CONCAT(Table_Type_Id, '/', NoOfTables, '/', Chairs_per_Table) FROM occasion_tables WHERE Occ_Id = @p0 ORDER BY Id DESC LIMIT 1", iOccId));
            // The logs keep what was replaced.
            Assert.Equal("Reception|Reception party|2031-06-12|18:00|" + iOldVenue + "|" + oWedding.HostId, Text("SELECT GROUP_CONCAT(CONCAT_WS('|', Occ_Name, Discription, " +
                "DATE_FORMAT(Occ_Date, '%Y-%m-%d'), DATE_FORMAT(Occ_Time, '%H:%i'), Venue_Id, Created_By)) FROM occasion_log WHERE Occ_Id = @p0", iOccId));
            Assert.Equal("1/2/4", Text("SELECT GROUP_CONCAT(CONCAT(Table_Type_Id, '/', NoOfTables, '/', Chairs_per_Table)) FROM occasion_table_log WHERE Occ_Id = @p0", iOccId));
            // Pending default tasks fall due before the EARLIEST dated occasion (5 June), not the edited one.
            Assert.Equal("2031-03-07", TaskDate(oWedding, 5));
            Assert.Equal(new DateTime(2031, 6, 5), new EventMgnt().GetWeddingDate(oWedding.EventId));
            // The notice carries the new name and the new date in day-first form.
            string sNotice = Notice("Grand Reception", "20-06-2031");
            Assert.Equal(new[]
            {
                "ann-phone|" + iAnn + "|UpdateOccasion|" + iOccId + "|" + sNotice,
                "ann-tablet|" + iAnn + "|UpdateOccasion|" + iOccId + "|" + sNotice,
                "bob-phone|" + iBob + "|UpdateOccasion|" + iOccId + "|" + sNotice,
            }, Pushes(oWedding.EventId));
        }

        [Fact]
        public void UpdateThatChangesNothingAnswersSuccessAndWritesNothing()
        {
            Wedding oWedding = new Wedding();
            int iOccId = oWedding.AddOccasion("Sangeet", new DateTime(2031, 6, 5), 2, 4);
            Guest(oWedding, iOccId, "Ann", 1, 1, "ann-phone");
            string sBefore = OccasionRow(iOccId);

            // The call repeats the stored venue id, date, 6 pm time, name, description and 1/2/4
            // layout; with a known venue id, the blank venue name and address leave the venue
            // unchanged.
            JsonObject oReply = Update(oWedding, iOccId, VenueOf(iOccId), new DateTime(2031, 6, 5), SixPm, "Sangeet", "Sangeet party", 1, 2, 4, "", "");

            Assert.Equal("1", oReply["Success"]);
            // An unchanged form answers success with empty data.
            Assert.Equal("", oReply["data"]);
            Assert.Equal(sBefore, OccasionRow(iOccId));
            // Updated_By stays 0, which shows the row was not rewritten at all.
            Assert.Equal("0", Text("SELECT Updated_By FROM occasions WHERE Id = @p0", iOccId));
            Assert.Equal("0", Text("SELECT COUNT(*) FROM occasion_log WHERE Occ_Id = @p0", iOccId));
            Assert.Equal("0", Text("SELECT COUNT(*) FROM occasion_table_log WHERE Occ_Id = @p0", iOccId));
            Assert.Empty(Pushes(oWedding.EventId));
        }

        [Fact]
        public void ChangedAddressAloneRewritesTheKnownVenue()
        {
            Wedding oWedding = new Wedding();
            int iOccId = oWedding.AddOccasion("Mehndi", new DateTime(2031, 6, 5), 1, 2);
            int iVenue = VenueOf(iOccId);
            string sName = Text("SELECT Venue_Name FROM venue_master WHERE Id = @p0", iVenue);

            // Same venue id and name but a new address; the description and table count change
            // too.
            JsonObject oReply = Update(oWedding, iOccId, iVenue, new DateTime(2031, 6, 5), SixPm, "Mehndi", "Henna and songs", 1, 1, 2, sName, "12 New Street");

            Assert.Equal("1", oReply["Success"]);
            Assert.Equal("Mehndi|Henna and songs|2031-06-05|18:00|" + sName + "|12 New Street", OccasionRow(iOccId));
            // The venue row is edited in place instead of a new venue being created.
            Assert.Equal(iVenue, VenueOf(iOccId));
        }

        [Fact]
        public void FailedUpdateAnswersFailureWithTheDataLayerMessage()
        {
            Wedding oWedding = new Wedding(), oOther = new Wedding();
            int iForeignOcc = oOther.AddOccasion("Wedding", new DateTime(2031, 6, 5), 1, 2);
            string sBefore = OccasionRow(iForeignOcc);

            // An occasion of another event cannot be updated through this one.
            JsonObject oReply = Update(oWedding, iForeignOcc, 0, new DateTime(2031, 6, 6), SixPm, "Hijack", "", 1, 1, 2, "", "");

            Assert.Equal("0", oReply["Success"]);
            // The message nests each layer's prefix, outermost first, in front of the data layer's
            // own text.
            Assert.StartsWith("UpdateEventMaster: UpdateEventMaster :DB_UpdateEventMaster :", (string)oReply["data"]);
            Assert.Contains("occasion not found", (string)oReply["data"]);
            // Neither the foreign occasion nor its log has changed.
            Assert.Equal(sBefore, OccasionRow(iForeignOcc));
            Assert.Equal("0", Text("SELECT COUNT(*) FROM occasion_log WHERE Occ_Id = @p0", iForeignOcc));
            // Updating the foreign occasion's tables through this event fails as well.
            Assert.False(new EventMgnt().UpdateEventTable(iForeignOcc, 1, 3, 3, oWedding.HostId, DateTime.Now, oWedding.EventId));
        }

        [Fact]
        public void Web_UpdateEventMaster_CopiesTheNewImageNotifiesAndRefusesAnImageOutsideItsFolder()
        {
            Wedding oWedding = new Wedding();
            // An earlier occasion on 5 June keeps the event date fixed while the Reception moves
            // to 13 June.
            oWedding.AddOccasion("Wedding", new DateTime(2031, 6, 5), 0, 0);
            int iOccId = oWedding.AddOccasion("Reception", new DateTime(2031, 6, 12), 1, 2);
            int iAnn = Guest(oWedding, iOccId, "Ann", 1, 1, "ann-phone");
            string sSession = Guid.NewGuid().ToString("N");
            Directory.CreateDirectory(Path.Combine("media", "Temp", sSession));
            byte[] aImage = { 0xFF, 0xD8, 0xFF, 0xE0, 5, 6, 7 };
            File.WriteAllBytes(Path.Combine("media", "Temp", sSession, "hall.jpg"), aImage);
            string sVenue = TestDb.Unique("Fort");
            EventMgntXMLWeb oWeb = new EventMgntXMLWeb();

            // Venue id 0 with a new name creates a venue, and the image name refers to the file
            // placed in the session folder.
            JsonObject oReply = Parse(oWeb.UpdateEventMaster(iOccId, 0, new DateTime(2031, 6, 13), new DateTime(1900, 1, 1, 19, 0, 0), "Reception", "Reception party",
                oWedding.HostId, 1, 1, 2, oWedding.EventId, sVenue, "1 Hill", "hall.jpg", sSession));

            Assert.Equal("1", oReply["Success"]);
            Assert.Equal("Reception|Reception party|2031-06-13|19:00|" + sVenue + "|1 Hill", OccasionRow(iOccId));
            Assert.Equal(aImage, File.ReadAllBytes(Path.Combine("media", "Eventimage", iOccId.ToString(), "hall.jpg")));
            Assert.Equal("hall.jpg", Text("SELECT Event_Image FROM occasions WHERE Id = @p0", iOccId));
            Assert.Equal(new DateTime(2031, 6, 5), new EventMgnt().GetWeddingDate(oWedding.EventId));
            // Ann, attending with one token, gets a single notice that names the new date.
            Assert.Equal(new[] { "ann-phone|" + iAnn + "|UpdateOccasion|" + iOccId + "|" + Notice("Reception", "13-06-2031") }, Pushes(oWedding.EventId));

            // The refused call repeats the now-current values, including the venue id, so only the
            // image name differs.
            JsonObject oRefused = Parse(oWeb.UpdateEventMaster(iOccId, VenueOf(iOccId), new DateTime(2031, 6, 13), new DateTime(1900, 1, 1, 19, 0, 0), "Reception", "Reception party",
                oWedding.HostId, 1, 1, 2, oWedding.EventId, sVenue, "1 Hill", "../../secret.jpg", sSession));

            Assert.Equal("0", oRefused["Success"]);
            // Unlike StoreEventMaster's "StoreEventMaster :" form, this message starts with
            // "UpdateEventMaster: ".
            Assert.Equal("UpdateEventMaster: Invalid image name", oRefused["data"]);
            // The refusal leaves the stored image name untouched.
            Assert.Equal("hall.jpg", Text("SELECT Event_Image FROM occasions WHERE Id = @p0", iOccId));
        }

        // ------------------------------------------------------------------ save the form by flag

        [Fact]
        public void FlagFiveCreatesFlagSixUpdatesAnyOtherFlagDoesNothing()
        {
            Wedding oWedding = new Wedding();
            EventMgntXMLJson oJson = new EventMgntXMLJson();
            EventMgntXMLWeb oWeb = new EventMgntXMLWeb();
            DateTime dDate = new DateTime(2031, 6, 5);

            // The flag is the last argument of AddUpdateEventMaster and the one before the two
            // trailing strings in the web variant; flag 5 creates from occasion id 0 and answers
            // the new id in "data".
            JsonObject oJsonNew = Parse(oJson.AddUpdateEventMaster(0, 0, dDate, SixPm, "Haldi", "", oWedding.HostId, 1, 1, 2, "", "", oWedding.EventId, 5));
            JsonObject oWebNew = Parse(oWeb.AddUpdateEventMasterWeb(0, 0, dDate, SixPm, "Mehndi", "", oWedding.HostId, 1, 1, 2, "", "", oWedding.EventId, 5, "", ""));
            Assert.Equal("1", oJsonNew["Success"]);
            Assert.Equal("1", oWebNew["Success"]);
            int iHaldi = Convert.ToInt32(oJsonNew["data"]), iMehndi = Convert.ToInt32(oWebNew["data"]);

            // Flag 6 updates the given occasion, and each variant here updates the occasion that
            // the other variant created.
            Assert.Equal("1", Parse(oWeb.AddUpdateEventMasterWeb(iHaldi, 0, dDate, SixPm, "Haldi Morning", "", oWedding.HostId, 1, 1, 2, "", "", oWedding.EventId, 6, "", ""))["Success"]);
            Assert.Equal("1", Parse(oJson.AddUpdateEventMaster(iMehndi, 0, dDate, SixPm, "Mehndi Night", "", oWedding.HostId, 1, 1, 2, "", "", oWedding.EventId, 6))["Success"]);
            // Flags 7 and 0 answer an empty string rather than JSON, and change nothing.
            Assert.Equal("", oJson.AddUpdateEventMaster(iHaldi, 0, dDate, SixPm, "Ignored", "", oWedding.HostId, 1, 1, 2, "", "", oWedding.EventId, 7));
            Assert.Equal("", oWeb.AddUpdateEventMasterWeb(iHaldi, 0, dDate, SixPm, "Ignored", "", oWedding.HostId, 1, 1, 2, "", "", oWedding.EventId, 0, "", ""));

            // Only the two created occasions exist, and they carry the names from the flag-6
            // updates.
            Assert.Equal(iHaldi + ":Haldi Morning," + iMehndi + ":Mehndi Night",
                Text("SELECT GROUP_CONCAT(CONCAT(Id, ':', Occ_Name) ORDER BY Id) FROM occasions WHERE Event_Id = @p0", oWedding.EventId));
        }

        // ------------------------------------------------------------------ delete an occasion

        [Fact]
        public void DeleteOccassion_RemovesItAndRedatesEventAndTasksFromTheEarliestRemaining()
        {
            Wedding oWedding = new Wedding();
            int iWedding = oWedding.AddOccasion("Wedding", DateTime.Today.AddDays(60), 1, 2);
            oWedding.AddOccasion("Reception", DateTime.Today.AddDays(100), 0, 0);
            oWedding.AddOccasion("Haldi", NoDate, 0, 0);
            // Both pending default tasks start out dated 2030-01-01.
            StoreDefaultTask(oWedding, 6);   // 30 days before
            StoreDefaultTask(oWedding, 2);   // 300 days before: already past, so today

            // The host deletes the Wedding 60 days out, which leaves the Reception at 100 days as
            // the earliest dated occasion.
            JsonObject oReply = Parse(new EventMgntXMLJson().DeleteOccassion(iWedding, oWedding.EventId, oWedding.HostId));

            Assert.Equal("1", oReply["Success"]);
            // The sum covers the occasion plus its invitations, layout and tables; a result of
            // zero means every one of them was removed.
            Assert.Equal("0", Text("SELECT (SELECT COUNT(*) FROM occasions WHERE Id = @p0) + (SELECT COUNT(*) FROM guest_occasion WHERE Occ_Id = @p0) " +
                "+ (SELECT COUNT(*) FROM occasion_tables WHERE Occ_Id = @p0) + (SELECT COUNT(*) FROM table_master WHERE Occ_Id = @p0)", iWedding));
            // The event date moves to today+100.
            Assert.Equal(DateTime.Today.AddDays(100), new EventMgnt().GetWeddingDate(oWedding.EventId));
            // Task 6 falls due at today+100−30 = today+70.
            Assert.Equal(DateTime.Today.AddDays(70).ToString("yyyy-MM-dd"), TaskDate(oWedding, 6));
            // Task 2 would fall at today+100−300, which is in the past, so it is set to today.
            Assert.Equal(DateTime.Today.ToString("yyyy-MM-dd"), TaskDate(oWedding, 2));
        }

        [Fact]
        public void WhenNoDatedOccasionRemainsTheEventDateAndTasksStay()
        {
            Wedding oWedding = new Wedding();
            int iWedding = oWedding.AddOccasion("Wedding", DateTime.Today.AddDays(60), 0, 0);
            oWedding.AddOccasion("Haldi", NoDate, 0, 0);
            int iTask = StoreDefaultTask(oWedding, 6);

            // Only the undated Haldi remains after the delete.
            Assert.Equal("1", Parse(new EventMgntXMLJson().DeleteOccassion(iWedding, oWedding.EventId, oWedding.HostId))["Success"]);

            // The event date keeps the deleted occasion's today+60 because no dated occasion is
            // left to take over.
            Assert.Equal(DateTime.Today.AddDays(60), new EventMgnt().GetWeddingDate(oWedding.EventId));
            // The same task id with its 2030-01-01 date shows the task was neither replaced nor
            // redated.
            Assert.Equal(iTask + "/2030-01-01", Text("SELECT CONCAT(Id, '/', DATE_FORMAT(Task_Date, '%Y-%m-%d')) FROM task_mgnt WHERE Event_Id = @p0", oWedding.EventId));
        }

        // ------------------------------------------------------------------ order undated occasions

        [Fact]
        public void ListsUndatedOccasionsInPriorityOrderAndSavesANewOrder()
        {
            Wedding oWedding = new Wedding();
            int iDated = oWedding.AddOccasion("Wedding", new DateTime(2031, 6, 5), 0, 0);
            int iHaldi = oWedding.AddOccasion("Haldi", NoDate, 0, 0);
            int iMehndi = oWedding.AddOccasion("Mehndi", NoDate, 0, 0);
            int iSangeet = oWedding.AddOccasion("Sangeet", NoDate, 0, 0);
            TestDb.Scalar("UPDATE occasions SET Event_Image = 'henna.jpg' WHERE Id = @p0", iMehndi);
            // The expected URL is the MediaURL setting, then "Eventimage//", the occasion id, "//"
            // and the file name.
            string sHennaURL = ConfigurationManager.AppSettings["MediaURL"] + "Eventimage//" + iMehndi + "//henna.jpg";

            // Before any reordering, undated occasions come in creation order with the dated
            // Wedding left out, and only Mehndi has an image URL.
            Assert.Equal(new[] { iHaldi + ":Haldi:", iMehndi + ":Mehndi:" + sHennaURL, iSangeet + ":Sangeet:" }, UndatedOccasions(oWedding));

            // Pairs are "occasionId_position" separated by commas: Sangeet goes to 1, Haldi to 2
            // and Mehndi to 3.
            Assert.Equal("1", Parse(new EventMgntXMLJson().UpdateOccPriority(oWedding.EventId, iSangeet + "_1," + iHaldi + "_2," + iMehndi + "_3"))["Success"]);

            Assert.Equal(new[] { iSangeet + ":Sangeet:", iHaldi + ":Haldi:", iMehndi + ":Mehndi:" + sHennaURL }, UndatedOccasions(oWedding));
            JsonObject oDetails = OccDetails(oWedding);
            // ReorderFlag is 1 while undated occasions exist and 0 once none remain, as the next
            // test shows.
            Assert.Equal(1, Convert.ToInt32(oDetails["ReorderFlag"]));
            // The full list puts the dated Wedding first, followed by the undated occasions in
            // their saved order.
            Assert.Equal(new[] { iDated, iSangeet, iHaldi, iMehndi }.Select(i => i.ToString()),
                ((JsonArray)oDetails["EventOcc"]).Cast<JsonObject>().Select(o => (string)o["EventId"]));
        }

        [Fact]
        public void FirstDateClearsThePriorityAndTheReorderFlag()
        {
            Wedding oWedding = new Wedding();
            int iHaldi = oWedding.AddOccasion("Haldi", NoDate, 0, 0);
            // A new undated occasion starts at queue position 1.
            Assert.Equal("1", Text("SELECT Reorder FROM occasions WHERE Id = @p0", iHaldi));

            // Only the date differs from what is stored; the layout passed here has no tables.
            Assert.Equal("1", Update(oWedding, iHaldi, VenueOf(iHaldi), new DateTime(2031, 6, 5), SixPm, "Haldi", "Haldi party", 1, 0, 0, "", "")["Success"]);

            // Giving it a date resets its Reorder to 0, which drops it from the undated list.
            Assert.Equal("0", Text("SELECT Reorder FROM occasions WHERE Id = @p0", iHaldi));
            Assert.Empty(UndatedOccasions(oWedding));
            Assert.Equal(0, Convert.ToInt32(OccDetails(oWedding)["ReorderFlag"]));
        }

        [Fact]
        public void MalformedPairAnswersEmptyAndKeepsThePrioritiesWrittenBeforeIt()
        {
            Wedding oWedding = new Wedding();
            int iHaldi = oWedding.AddOccasion("Haldi", NoDate, 0, 0);
            int iMehndi = oWedding.AddOccasion("Mehndi", NoDate, 0, 0);
            EventMgntXMLJson oJson = new EventMgntXMLJson();

            // The second item has no "_position" part, and the call answers an empty string
            // instead of JSON.
            Assert.Equal("", oJson.UpdateOccPriority(oWedding.EventId, iMehndi + "_5," + iHaldi));

            // ErrorFlag and ErrorLog on the same instance record the failure.
            Assert.True(oJson.ErrorFlag);
            Assert.StartsWith("UpdateOccPriority :", oJson.ErrorLog);
            // Mehndi's 5 from the first pair stays written while Haldi keeps its 1, so pairs are
            // applied one by one and an earlier pair is not undone.
            Assert.Equal("1,5", Text("SELECT GROUP_CONCAT(Reorder ORDER BY Id) FROM occasions WHERE Event_Id = @p0", oWedding.EventId));
        }
    }
}
