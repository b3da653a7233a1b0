/*
 * Checks the event catalogue, venue, budget and pending-task reports by calling the report classes
 * directly and reading back what they produce. JSON strings are parsed with Jayrock, and the XML
 * variants write to a temporary file that is then loaded and queried by XPath. Several tests read
 * the JSON first and use its array lengths as the expected XML counts, so the two formats are
 * checked against each other rather than against fixed numbers. Rows are added through the TestDb
 * helpers, with a Wedding fixture where a test needs an event.
 */
using System;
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
    public class CatalogueTests
    {
        [Fact]
        public void EventTypesSubTypesAndOccasionsAsJsonAndXml()
        {
            EventMgntXMLJson oJson = new EventMgntXMLJson();
            // Each JSON reply is an object wrapping one array under a fixed key, and the cast
            // assumes that key is present; the first event type listed must be Wedding.
            JsonArray aTypes = (JsonArray)JsonConvert.Import<JsonObject>(oJson.GetEventTypeMaster())["EventType"];
            Assert.Equal("Wedding", ((JsonObject)aTypes[0])["EventTypeName"]);
            JsonArray aSubTypes = (JsonArray)JsonConvert.Import<JsonObject>(oJson.GetEventSubTypeMaster(1))["EventSubType"];
            Assert.True(aSubTypes.Length > 1);
            JsonArray aOccs = (JsonArray)JsonConvert.Import<JsonObject>(oJson.GetEventSubTypeOcc(1))["Occs"];
            // Only the first two occasion names are compared, in reply order, so further occasions
            // after Reception do not affect the test.
            Assert.Equal(new[] { "Ceremony", "Reception" }, aOccs.Cast<JsonObject>().Take(2).Select(o => (string)o["OccName"]));
            // An unknown type id of -1 must still produce the EventSubType key, holding an empty
            // array rather than failing.
            Assert.Empty((JsonArray)JsonConvert.Import<JsonObject>(oJson.GetEventSubTypeMaster(-1))["EventSubType"]);

            Wedding oWedding = new Wedding();
            string sPath = TempFile();
            // The XML report returns true after writing to the path; the same temp file is reused
            // for the second report, which overwrites it.
            Assert.True(new EventMgntXMLWeb().GetEventTypeMasterXML(oWedding.BrideId, sPath));
            XmlDocument oDoc = Load(sPath);
            Assert.Equal(aTypes.Length, oDoc.SelectNodes("/Data/Events/Event").Count);
            // Sub-events are counted under type 1 only, matching the JSON request above that was
            // also made for type 1.
            Assert.Equal(aSubTypes.Length, oDoc.SelectNodes("/Data/Events/Event[EventTypeId='1']/SubEvents/SubEvent").Count);
            Assert.True(oDoc.SelectNodes("/Data/Countries/Country").Count > 1);
            Assert.Equal(oWedding.BrideId.ToString(), oDoc.SelectSingleNode("/Data/UserDetails/User/UserId").InnerText);

            Assert.True(new EventMgntXMLWeb().GetEventSubTypeOccXML(1, oWedding.EventId, sPath));
            oDoc = Load(sPath);
            Assert.Equal("Wedding", oDoc.SelectSingleNode("/Occs/EventName").InnerText);
            Assert.Equal(aOccs.Length, oDoc.SelectNodes("/Occs/Occ").Count);
        }

        [Fact]
        public void VenueListsAsJsonAndXml()
        {
            Venue oVenue = new Venue();
            // Unique names let the lookups below pick out this test's own venues.
            string sName = TestDb.Unique("Palm Court"), sAddress = TestDb.Unique("Beach Road");
            oVenue.StoreVenueMaster(sName, sAddress, "Goa", "", "palm.jpg", 1);
            oVenue.StoreVenueMaster(TestDb.Unique("Palm Court"), "Hill Road", "Goa", "", "", 1);
            int iId = oVenue.GetVenueId(sName, sAddress, "Goa", "", "palm.jpg", 1);
            EventMgntXMLJson oJson = new EventMgntXMLJson();

            JsonArray aAll = (JsonArray)JsonConvert.Import<JsonObject>(oJson.VenueMasterJson())["Venue"];
            Assert.Contains(aAll.Cast<JsonObject>(), o => (string)o["VenueId"] == iId.ToString() && (string)o["VenueName"] == sName);
            // The name search uses eight characters from inside the unique name, and at least two
            // matches are required, covering both venues stored above.
            JsonArray aByName = (JsonArray)JsonConvert.Import<JsonObject>(oJson.VenueNameLike(sName.Substring(2, 8)))["Venue"];
            Assert.True(aByName.Length >= 2);
            // Dropping the first five characters keeps the unique tail of the address, so only the
            // first venue should match; Single fails on zero or several matches.
            JsonArray aByAddress = (JsonArray)JsonConvert.Import<JsonObject>(oJson.VenueAddressLike(sAddress.Substring(5)))["Venue"];
            Assert.Equal(sName, ((JsonObject)aByAddress.Cast<JsonObject>().Single())["VenueName"]);

            string sPath = TempFile();
            Assert.True(oJson.GenrateVenueMasterXML(sPath));
            // The full venue list must carry the photo file name given when the venue was stored.
            Assert.Equal("palm.jpg", Load(sPath).SelectSingleNode("/Venues/Venue[VenueId='" + iId + "']/VenuePhoto").InnerText);
            Assert.True(oJson.GenrateVenueDetailsByIdXML(sPath, iId));
            Assert.Equal(sName, Load(sPath).SelectSingleNode("/Venues/Venue/VenueName").InnerText);
            // An unknown id still returns true and writes a file with no Venue elements.
            Assert.True(oJson.GenrateVenueDetailsByIdXML(sPath, -1));
            Assert.Empty(Load(sPath).SelectNodes("/Venues/Venue").Cast<XmlNode>());
        }

        [Fact]
        public void BudgetBreakdownByItem()
        {
            Wedding oWedding = new Wedding();
            EventMgntXMLJson oJson = new EventMgntXMLJson();
            JsonObject oEmpty = JsonConvert.Import<JsonObject>(oJson.GetItemMasterJson(oWedding.EventId));
            Assert.Empty((JsonArray)oEmpty["Items"]);

            // A fresh event first reports an empty Items array; the budget total is then set
            // directly in the table so the percentages have a base.
            TestDb.Scalar("UPDATE events SET Wedding_Budget = 20000 WHERE Id = @p0", oWedding.EventId);
            // Worked numbers: with a budget of 20000, item 1 has two rows summing to 2000 + 500 =
            // 2500, which is 12.50 percent, and item 2 has 5000, which is 25.00 percent.
            TestDb.Insert("INSERT INTO event_budget (Event_Id, Item_Id, Budget_Amt) VALUES (@p0, 1, 2000), (@p0, 1, 500), (@p0, 2, 5000)", oWedding.EventId);
            JsonObject oReply = JsonConvert.Import<JsonObject>(oJson.GetItemMasterJson(oWedding.EventId));
            JsonObject[] aItems = ((JsonArray)oReply["Items"]).Cast<JsonObject>().ToArray();
            Assert.Equal("2500.00", aItems[0]["ItemAmt"]);
            Assert.Equal("12.50", aItems[0]["ItemPersen"]);
            Assert.Equal("25.00", aItems[1]["ItemPersen"]);
            // The third item has no budget rows yet is still listed with 0.00 percent, so the
            // reply includes items that were never budgeted.
            Assert.Equal("0.00", aItems[2]["ItemPersen"]);
            Assert.False(string.IsNullOrEmpty((string)oReply["CurrencySymbol"]));
        }

        [Fact]
        public void TopPendingTasksAsXml()
        {
            Wedding oWedding = new Wedding();
            EventMgnt oEM = new EventMgnt();
            // The same dNow and 1900-01-01 values fill the other date arguments of both tasks;
            // only the task dates differ.
            DateTime dNow = DateTime.Now, dTime = new DateTime(1900, 1, 1);
            oEM.StoreTaskMgnt("Book band", 0, new DateTime(2031, 3, 5), 1, "", oWedding.HostId, 0, oWedding.HostId, dNow, oWedding.EventId, dTime, 0, dTime, dTime);
            oEM.StoreTaskMgnt("Send invites", 0, new DateTime(2030, 11, 20), 1, "", oWedding.HostId, 0, oWedding.HostId, dNow, oWedding.EventId, dTime, 0, dTime, dTime);

            string sPath = TempFile();
            Assert.True(new EventMgntXMLJson().GetTop5PenddingTask(oWedding.EventId, oWedding.HostId, sPath));
            XmlNodeList aTasks = Load(sPath).SelectNodes("/Tasks/Task");
            // Tasks come back earliest date first: Send invites (20 Nov 2030) before Book band (5
            // Mar 2031), the reverse of insertion order.
            Assert.Equal(new[] { "Send invites", "Book band" }, aTasks.Cast<XmlNode>().Select(n => n["TaskName"].InnerText));
            // TaskDate holds day and short month without a year; the second report adds the year
            // as TaskYear, checked below.
            Assert.Equal("20 Nov", aTasks[0]["TaskDate"].InnerText);

            Assert.True(new EventMgntXMLWeb().GetTop5PenddingTaskNew(oWedding.EventId, oWedding.HostId, sPath));
            aTasks = Load(sPath).SelectNodes("/Tasks/Task");
            Assert.Equal("05 Mar", aTasks[1]["TaskDate"].InnerText);
            Assert.Equal("2031", aTasks[1]["TaskYear"].InnerText);

            // A new wedding queried with user id 0 has no tasks, and the report still returns
            // true, with no Task elements.
            Assert.True(new EventMgntXMLJson().GetTop5PenddingTask(new Wedding().EventId, 0, sPath));
            Assert.Empty(Load(sPath).SelectNodes("/Tasks/Task").Cast<XmlNode>());
        }
    }
}
