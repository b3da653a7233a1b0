/*
 * Checks the guest reports for one event's occasions, in JSON and XML, against a Party fixture
 * whose replies, menus, drinks and seating are known in advance. The helpers unwrap replies: Items
 * turns a named JSON array into a list of objects, Values picks one string field from each,
 * Occasion finds an occasion entry by id, Xml runs a report writer on a fresh temp file and loads
 * it, and OccNode finds an occasion's node in the overview XML. Reply status 1 means attending and
 * 2 declining, as the Party comment gives, and the filters below show 0 selecting those still
 * awaiting a reply.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Jayrock.Json;
using Jayrock.Json.Conversion;
using Xunit;

using static Event.Tests.TestDb;

namespace Event.Tests
{
    public class GuestTests
    {
        /// <summary>
        /// A wedding with two occasions (Sangeet with one table of four chairs, Reception). The
        /// couple and the host are awaiting replies for both (added when the occasions are made).
        /// At the Sangeet Nina attends (menu 2, drink 3, bride's side, seated on chair 1), her
        /// companion Kabir declines, and Dev is an event user who is not invited.
        /// </summary>
        class Party
        {
            /// <summary>
            /// The ids the tests assert against: the two occasions, the three added users, Nina's
            /// reply row and the Sangeet's table.
            /// </summary>
            public Wedding W = new Wedding();
            public int Sangeet, Reception, Nina, Kabir, Dev, NinaRow, TableId;

            public Party()
            {
                // The last two arguments give the Sangeet its one table of four chairs, as the
                // summary states; the Reception gets none, so only the Sangeet has a table to seat
                // anyone at.
                Sangeet = W.AddOccasion("Sangeet", new DateTime(2031, 5, 1), 1, 4);
                Reception = W.AddOccasion("Reception", new DateTime(2031, 5, 2), 0, 0);
                Nina = W.AddUser("Nina", 4, 4, 0);
                // Kabir's last argument is Nina's id, which the board later reports as his
                // ParentId and which makes Nina's CompCount 1.
                Kabir = W.AddUser("Kabir", 4, 4, Nina);
                Dev = W.AddUser("Dev", 4, 4, 0);
                // Guest_Type is set directly so that OccassionwiseUser can be checked to report
                // GuestType 1 for Nina.
                TestDb.Scalar("UPDATE event_users SET Guest_Type = 1 WHERE User_Id = @p0", Nina);
                // Replies must come after the users exist; Nina's reply row id is kept because
                // EventwiseOccDetails reports it as OccTableId.
                NinaRow = Reply(Sangeet, Nina, 1);
                Reply(Sangeet, Kabir, 2);
                TestDb.Insert("INSERT INTO guest_menu (User_Id, OccId, MenuId) VALUES (@p0, @p1, 2)", Nina, Sangeet);
                TestDb.Insert("INSERT INTO guest_drink (User_Id, OccId, DrinkId) VALUES (@p0, @p1, 3)", Nina, Sangeet);
                // The table is looked up rather than assumed, taking the lowest id among the
                // Sangeet's tables; chair 1 of it then goes to Nina, leaving three of the four
                // chairs empty.
                TableId = Convert.ToInt32(TestDb.Scalar("SELECT MIN(Id) FROM table_master WHERE Occ_Id = @p0", Sangeet));
                TestDb.Scalar("UPDATE table_chairs SET Guest_Id = @p0 WHERE Table_Id = @p1 AND Chair_No = 1", Nina, TableId);
            }

            /// <summary>
            /// Adds one guest_occasion row for this event and returns what TestDb.Insert returns,
            /// which the tests use as the row id.
            /// </summary>
            public int Reply(int vOccId, int vUserId, int vStatus)
            {
                return TestDb.Insert("INSERT INTO guest_occasion (Occ_Id, Event_Id, User_Id, Guest_Status) VALUES (@p0, @p1, @p2, @p3)",
                    vOccId, W.EventId, vUserId, vStatus);
            }
        }

        static List<JsonObject> Items(JsonObject vReply, string vKey)
        {
            JsonArray oArray = (JsonArray)vReply[vKey];
            List<JsonObject> oItems = new List<JsonObject>();
            // Copies by index and casts each element, so an element that is not a JSON object
            // throws InvalidCastException.
            for (int i = 0; i < oArray.Length; i++)
            {
                oItems.Add((JsonObject)oArray[i]);
            }
            return oItems;
        }

        static string[] Values(List<JsonObject> vItems, string vKey)
        {
            return vItems.Select(o => (string)o[vKey]).ToArray();
        }

        static JsonObject Occasion(JsonObject vReply, int vOccId)
        {
            // Single requires exactly one entry whose EventId, compared as a string, equals the
            // occasion id.
            return Items(vReply, "EventOcc").Single(o => (string)o["EventId"] == vOccId.ToString());
        }

        static XmlDocument Xml(Func<string, bool> vWrite)
        {
            // Spaces from the unique name are replaced so the temp file name has none; the
            // writer's true result is asserted before the file is loaded.
            string sPath = Path.Combine(Path.GetTempPath(), TestDb.Unique("g4").Replace(" ", "_") + ".xml");
            Assert.True(vWrite(sPath));
            XmlDocument oDoc = new XmlDocument();
            oDoc.Load(sPath);
            return oDoc;
        }

        static XmlNode OccNode(XmlDocument vDoc, int vOccId)
        {
            // The id is concatenated into the XPath predicate; a missing occasion yields null, so
            // indexing the result afterwards throws.
            return vDoc.SelectSingleNode("/Event/EventOcc/OccDetails[EventId='" + vOccId + "']");
        }

        [Fact]
        public void ListsFiltersAndCountsAnOccasionsGuests()
        {
            Party p = new Party();
            EventMgntXMLJson oJson = new EventMgntXMLJson();

            List<JsonObject> oGuests = Items(Parse(oJson.OccassionwiseUser(p.Sangeet, p.W.EventId)), "OccUser");
            // The five invited to the Sangeet come back in first-name order; Dev, who has no reply
            // row, is absent.
            Assert.Equal(new[] { "Asha", "Kabir", "Meera", "Nina", "Vikram" }, Values(oGuests, "FirstName"));
            JsonObject oNina = oGuests.Single(o => (string)o["FirstName"] == "Nina");
            Assert.Equal(p.Nina.ToString(), oNina["UserId"]);
            // CompCount 1 counts Kabir, linked to Nina when he was added.
            Assert.Equal("1", oNina["CompCount"]);
            Assert.Equal("1", oNina["GuestType"]);

            // Arguments are status, menu and drink: the assertions show status 3 applies no status
            // filter (all five), status 0 gives the three awaiting, menu 2 with drink 3 narrows to
            // Nina, and menu 1 matches nobody.
            Func<int, int, int, string[]> Filter = (s, m, d) =>
                Values(Items(Parse(oJson.GetFilterGuest(s, m, d, p.Sangeet, p.W.EventId)), "OccUser"), "FirstName");
            Assert.Equal(new[] { "Nina" }, Filter(1, 0, 0));
            Assert.Equal(new[] { "Kabir" }, Filter(2, 0, 0));
            Assert.Equal(new[] { "Asha", "Meera", "Vikram" }, Filter(0, 0, 0));
            Assert.Equal(new[] { "Nina" }, Filter(3, 2, 3));
            Assert.Empty(Filter(3, 1, 0));
            Assert.Equal(5, Filter(3, 0, 0).Length);

            // The count agrees with the five names listed above.
            Assert.Equal("5", Parse(oJson.OccUserCount(p.Sangeet, p.W.EventId))["UserCount"]);
        }

        [Fact]
        public void OccasionWithNoGuestsGivesEmptyListsAndZeroCounts()
        {
            Wedding oWedding = new Wedding();
            int iOccId = oWedding.AddOccasion("Puja", new DateTime(2031, 6, 1), 0, 0);
            // The awaiting rows added along with the occasion are deleted, so it has no
            // guest_occasion rows at all.
            TestDb.Scalar("DELETE FROM guest_occasion WHERE Occ_Id = @p0", iOccId);
            EventMgntXMLJson oJson = new EventMgntXMLJson();

            Assert.Empty(Items(Parse(oJson.OccassionwiseUser(iOccId, oWedding.EventId)), "OccUser"));
            Assert.Empty(Items(Parse(oJson.GetFilterGuest(0, 0, 0, iOccId, oWedding.EventId)), "OccUser"));
            Assert.Equal("0", Parse(oJson.OccUserCount(iOccId, oWedding.EventId))["UserCount"]);

            JsonObject oBoard = Parse(oJson.GetOccWiseUser(iOccId, oWedding.EventId));
            // With no replies, the three event users of the fresh wedding all count as not
            // invited.
            Assert.Equal(new[] { "0", "0", "0", "3" }, new[] { "AttendCount", "WaitingCount", "NotAttendingCount", "NotInviteCount" }.Select(k => (string)oBoard[k]).ToArray());
            Assert.Empty(Items(oBoard, "Attend"));
            Assert.Empty(Items(oBoard, "Waiting"));
            // The requested type is echoed back in the XML even when no UserDetail follows.
            XmlDocument oDoc = Xml(f => oJson.GetOccWiseUserXML(iOccId, oWedding.EventId, 1, f, ""));
            Assert.Equal("1", oDoc.SelectSingleNode("/Users/UserDetails/Type").InnerText);
            Assert.Empty(oDoc.SelectNodes("/Users/UserDetails/UserDetail").Cast<XmlNode>());
        }

        [Fact]
        public void GuestBoardGroupsEventUsersByReply()
        {
            Party p = new Party();
            EventMgntXMLJson oJson = new EventMgntXMLJson();

            JsonObject oBoard = Parse(oJson.GetOccWiseUser(p.Sangeet, p.W.EventId));
            // Each group holds full names: Nina attends, the three from the fixture await, Kabir
            // declines, and Dev, with no reply row, counts as not invited.
            Assert.Equal(new[] { "Nina Test" }, Values(Items(oBoard, "Attend"), "UserName"));
            Assert.Equal(new[] { "Asha Test", "Meera Test", "Vikram Test" }, Values(Items(oBoard, "Waiting"), "UserName"));
            Assert.Equal(new[] { "Kabir Test" }, Values(Items(oBoard, "NotAttend"), "UserName"));
            Assert.Equal(new[] { "Dev Test" }, Values(Items(oBoard, "NotInvited"), "UserName"));
            Assert.Equal(new[] { "1", "3", "1", "1" }, new[] { "AttendCount", "WaitingCount", "NotAttendingCount", "NotInviteCount" }.Select(k => (string)oBoard[k]).ToArray());

            JsonObject oNina = Items(oBoard, "Attend")[0];
            // Nina has no parent, so ParentId is 0 and ParentName is a single space rather than
            // empty.
            Assert.Equal(new[] { "1", "0", " " }, new[] { (string)oNina["CompCount"], (string)oNina["ParentId"], (string)oNina["ParentName"] });
            Assert.Equal(p.TableId.ToString(), oNina["TableId"]);
            Assert.Equal(new[] { "2" }, Values(Items(oNina, "GuestMenu"), "MenuId"));
            Assert.Equal(new[] { "3" }, Values(Items(oNina, "GuestDrink"), "DrinkId"));
            JsonObject oKabir = Items(oBoard, "NotAttend")[0];
            // Kabir's ParentName is his parent's full name, and his TableId is empty because he
            // has no chair.
            Assert.Equal(new[] { p.Nina.ToString(), "Nina Test", "" }, new[] { (string)oKabir["ParentId"], (string)oKabir["ParentName"], (string)oKabir["TableId"] });

            // Board runs the XML board for a type and a search text and returns the UserName
            // values in document order.
            Func<int, string, string[]> Board = (t, s) => Xml(f => oJson.GetOccWiseUserXML(p.Sangeet, p.W.EventId, t, f, s))
                .SelectNodes("/Users/UserDetails/UserDetail/UserName").Cast<XmlNode>().Select(n => n.InnerText).ToArray();
            Assert.Equal(new[] { "Asha Test", "Meera Test", "Vikram Test" }, Board(0, ""));
            // The search text matches inside a name, so ikr finds Vikram among those awaiting.
            Assert.Equal(new[] { "Vikram Test" }, Board(0, "ikr"));
            Assert.Equal(new[] { "Kabir Test" }, Board(2, ""));
            Assert.Equal(new[] { "Dev Test" }, Board(3, ""));
            // The search applies within the chosen type: Nina attends, so among the not invited
            // nothing matches.
            Assert.Empty(Board(3, "Nina"));
        }

        [Fact]
        public void PerOccasionInvitationDetailsForOneUser()
        {
            Party p = new Party();
            EventMgntXMLJson oJson = new EventMgntXMLJson();

            JsonObject oReply = Parse(oJson.EventwiseOccDetails(p.W.EventId, p.Nina));
            Assert.Equal("Nina Test", oReply["UserName"]);
            JsonObject oSangeet = Occasion(oReply, p.Sangeet);
            // For the Sangeet: one attends, one declines, three await; Nina's own status is 1,
            // OccTableId is her reply row id and TableId the table she sits at.
            Assert.Equal(new[] { "1", "1", "3", "1", p.NinaRow.ToString(), p.TableId.ToString() },
                new[] { "AttendCount", "NotAttendCount", "WaitingCount", "GuestStatus", "OccTableId", "TableId" }.Select(k => (string)oSangeet[k]).ToArray());
            Assert.Equal(new[] { "2" }, Values(Items(oSangeet, "MyMenu"), "MenuId"));
            Assert.Equal(new[] { "3" }, Values(Items(oSangeet, "MyDrink"), "DrinkId"));
            JsonObject oReception = Occasion(oReply, p.Reception);
            // With no reply for the Reception, GuestStatus and OccTableId are 0 and TableId is
            // empty.
            Assert.Equal(new[] { "0", "0", "" }, new[] { (string)oReception["GuestStatus"], (string)oReception["OccTableId"], (string)oReception["TableId"] });

            // The XML form nests each occasion under /Event/EventOcc/OccDetails, with the chosen
            // menu under MyMenu/MyMenuDetails.
            XmlDocument oDoc = Xml(f => oJson.EventwiseOccDetailsXML(p.W.EventId, p.Nina, f));
            Assert.Equal("Nina Test", oDoc.SelectSingleNode("/Event/UserName").InnerText);
            Assert.Equal("1", OccNode(oDoc, p.Sangeet)["GuestStatus"].InnerText);
            Assert.Equal("2", OccNode(oDoc, p.Sangeet).SelectSingleNode("MyMenu/MyMenuDetails/MenuId").InnerText);
            Assert.Equal("0", OccNode(oDoc, p.Reception)["GuestStatus"].InnerText);
        }

        [Fact]
        public void UnknownUserGetsBlankNameAndNoReplies()
        {
            Party p = new Party();
            // The id -7 matches no user, yet the reply is still built for every occasion of the
            // event.
            JsonObject oReply = Parse(new EventMgntXMLJson().EventwiseOccDetails(p.W.EventId, -7));
            // The name falls back to a single space.
            Assert.Equal(" ", oReply["UserName"]);
            JsonObject oSangeet = Occasion(oReply, p.Sangeet);
            Assert.Equal(new[] { "0", "0", "" }, new[] { (string)oSangeet["GuestStatus"], (string)oSangeet["OccTableId"], (string)oSangeet["TableId"] });
        }

        [Fact]
        public void OverviewFileForAHostAndForAGuest()
        {
            Party p = new Party();
            // Dev, not invited to the Sangeet, now accepts the Reception, which decides what his
            // guest view lists below.
            p.Reply(p.Reception, p.Dev, 1);
            // A user removed from the event no longer counts, whatever he answered.
            int iGone = p.W.AddUser("Gus", 4, 4, 0);
            p.Reply(p.Sangeet, iGone, 1);
            // Status 1 on event_users is the removal the next assertions rely on.
            TestDb.Scalar("UPDATE event_users SET Status = 1 WHERE User_Id = @p0", iGone);

            XmlDocument oHost = Xml(f => new EventMgntXMLJson().OccAllDetailsXML(p.W.EventId, p.W.HostId, f));
            // The host view carries RoleId 2 and the host's own name, and lists both occasions.
            Assert.Equal("2", oHost.SelectSingleNode("/Event/RoleId").InnerText);
            Assert.Equal("Meera Test", oHost.SelectSingleNode("/Event/UserName").InnerText);
            Assert.Equal(2, oHost.SelectNodes("/Event/EventOcc/OccDetails").Count);
            // Sangeet counts stay 1, 1, 3 despite Gus's attending reply; the host has no reply row
            // there, so GuestStatus is 0.
            Assert.Equal(new[] { "1", "1", "3", "0" }, new[] { "AttendCount", "NotAttendCount", "WaitingCount", "GuestStatus" }
                .Select(k => OccNode(oHost, p.Sangeet)[k].InnerText).ToArray());

            XmlDocument oGuest = Xml(f => new EventMgntXMLWeb().OccAllDetailsXML(p.W.EventId, p.Dev, f));
            Assert.Equal("4", oGuest.SelectSingleNode("/Event/RoleId").InnerText);
            // The guest view lists only the Reception, the one occasion Dev has a reply for.
            Assert.Equal(new[] { p.Reception.ToString() }, oGuest.SelectNodes("/Event/EventOcc/OccDetails/EventId").Cast<XmlNode>().Select(n => n.InnerText).ToArray());
            Assert.Equal("1", OccNode(oGuest, p.Reception)["GuestStatus"].InnerText);

            XmlDocument oWebHost = Xml(f => new EventMgntXMLWeb().OccAllDetailsXML(p.W.EventId, p.W.HostId, f));
            XmlNode oSangeet = OccNode(oWebHost, p.Sangeet);
            // Seating summary for the Sangeet: one table, one attendee seated on chair 1, none
            // unseated, and 4 - 1 = 3 empty chairs.
            Assert.Equal(new[] { "1", "1", "1", "0", "3" }, new[] { "TotalTables", "AttendingCount", "SeatedCount", "UnSeatedCount", "EmptyChairs" }
                .Select(k => oSangeet[k].InnerText).ToArray());
            Assert.Equal(2, oWebHost.SelectNodes("/Event/EventOcc/OccDetails").Count);
        }

        [Fact]
        public void OverviewFallsBackToCataloguesAndRoleZero()
        {
            Party p = new Party();
            XmlDocument oDoc = Xml(f => new EventMgntXMLJson().OccAllDetailsXML(p.W.EventId, -7, f));
            // An unknown user gets RoleId 0.
            Assert.Equal("0", oDoc.SelectSingleNode("/Event/RoleId").InnerText);
            XmlNode oSangeet = OccNode(oDoc, p.Sangeet);
            // Each of the four sections reports IsSet 1, yet Menu carries no MenuDetails children.
            Assert.Equal(new[] { "1", "1", "1", "1" }, new[] { "Menu", "Drink", "Man", "Woman" }.Select(k => oSangeet[k]["IsSet"].InnerText).ToArray());
            Assert.Null(oSangeet.SelectSingleNode("Menu/MenuDetails"));
        }

        [Fact]
        public void RsvpDetailsFlagTheOccasionsOfTheSchedule()
        {
            Party p = new Party();
            // The schedule covers the Reception only, so only that occasion should be flagged.
            int iSchedule = TestDb.Insert("INSERT INTO rsvp_schedule (Event_Id, Schedule_Name) VALUES (@p0, 'First round')", p.W.EventId);
            TestDb.Insert("INSERT INTO rsvp_schedule_occ (RSVP_Schedule_Id, Occ_Id) VALUES (@p0, @p1)", iSchedule, p.Reception);

            JsonObject oReply = Parse(new EventMgntXMLJson().EventwiseOccDetailsRSVP(p.W.EventId, p.Nina, iSchedule));
            Assert.Equal("Nina Test", oReply["UserName"]);
            Assert.Equal(new[] { "0", "1" }, new[] { p.Sangeet, p.Reception }.Select(o => (string)Occasion(oReply, o)["SelectFlag"]).ToArray());
            Assert.Equal(new[] { "1", p.TableId.ToString() }, new[] { (string)Occasion(oReply, p.Sangeet)["GuestStatus"], (string)Occasion(oReply, p.Sangeet)["TableId"] });
            // Schedule id 0 flags every occasion.
            JsonObject oAll = Parse(new EventMgntXMLJson().EventwiseOccDetailsRSVP(p.W.EventId, p.Nina, 0));
            Assert.Equal(new[] { "1", "1" }, Items(oAll, "EventOcc").Select(o => (string)o["SelectFlag"]).ToArray());

            XmlDocument oDoc = Xml(f => new EventMgntXMLWeb().EventwiseOccDetailsRSVPXML(p.W.EventId, p.Nina, f, iSchedule));
            Assert.Equal(new[] { "0", "1" }, new[] { p.Sangeet, p.Reception }.Select(o => OccNode(oDoc, o)["SelectFlag"].InnerText).ToArray());
            // NoInviteFlag goes from 0 to 1 once Nina has a reply row for the Reception, the
            // occasion in the schedule.
            Assert.Equal("0", oDoc.SelectSingleNode("/Event/NoInviteFlag").InnerText);
            p.Reply(p.Reception, p.Nina, 1);
            oDoc = Xml(f => new EventMgntXMLWeb().EventwiseOccDetailsRSVPXML(p.W.EventId, p.Nina, f, iSchedule));
            Assert.Equal("1", oDoc.SelectSingleNode("/Event/NoInviteFlag").InnerText);
            Assert.Equal("1", OccNode(oDoc, p.Reception)["GuestStatus"].InnerText);
        }
    }
}
