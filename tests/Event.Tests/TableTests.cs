/*
 * Tests table management for an occasion: adding numbered tables with chairs, changing a table's
 * type and chair count, and renaming it. Tables reads table_master and table_chairs directly into
 * one string, so each test compares the whole layout in one assertion. FirstTable and Seat set up
 * a seated guest by writing the rows the seating screen would write. EventMgntXMLJson answers
 * JSON, which is parsed with TestDb.Parse, while EventMgnt answers a bool and fills ErrorLog.
 */
using System;
using Jayrock.Json;
using Jayrock.Json.Conversion;
using Xunit;

using static Event.Tests.TestDb;

namespace Event.Tests
{
    /// <summary>Add tables to an occasion; resize, retype and rename a table.</summary>
    public class TableTests
    {
        private static readonly DateTime Day = new DateTime(2031, 6, 12);

        /// <summary>The occasion's tables as "name:type:chairs:valid chair numbers", in creation order.</summary>
        private static string Tables(int vOccId)
        {
            // Only chairs with Status 0 are listed, e.g. "Table 1:1:4:1,2,3,4"; a table with no
            // such chairs ends with nothing after its last colon, and an occasion with no tables
            // gives an empty string.
            return Text("SELECT GROUP_CONCAT(CONCAT(t.Table_Name, ':', t.Table_Type_Id, ':', t.Chairs_per_Table, ':', " +
                "IFNULL((SELECT GROUP_CONCAT(c.Chair_No ORDER BY c.Chair_No) FROM table_chairs c WHERE c.Table_Id = t.Id AND c.Status = 0), '')) " +
                "ORDER BY t.Id SEPARATOR ';') FROM table_master t WHERE t.Occ_Id = @p0", vOccId);
        }

        private static int FirstTable(int vOccId)
        {
            return Convert.ToInt32(TestDb.Scalar("SELECT MIN(Id) FROM table_master WHERE Occ_Id = @p0", vOccId));
        }

        /// <summary>Seats a guest on a chair (as the seating screen does) and answers the chair id.</summary>
        private static int Seat(Wedding vWedding, int vOccId, int vTableId, int vChairNo, string vName)
        {
            int iGuest = vWedding.AddUser(vName, 4, 4, 0);
            // Only a chair still valid (Status 0) with that number is taken.
            int iChair = Convert.ToInt32(TestDb.Scalar("SELECT Id FROM table_chairs WHERE Table_Id = @p0 AND Chair_No = @p1 AND Status = 0", vTableId, vChairNo));
            TestDb.Scalar("UPDATE table_chairs SET Guest_Id = @p0 WHERE Id = @p1", iGuest, iChair);
            // The forced-shrink test later reads Table_Id and Chair_Id back from this
            // guest_occasion row.
            TestDb.Insert("INSERT INTO guest_occasion (Occ_Id, Event_Id, User_Id, Table_Id, Chair_Id, Guest_Status) VALUES (@p0, @p1, @p2, @p3, @p4, 1)",
                vOccId, vWedding.EventId, iGuest, vTableId, iChair);
            return iGuest;
        }

        // ------------------------------------------------------------------ add tables

        [Fact]
        public void StoreOccWiseTable_ContinuesTheNumberingWithChairsForEachNewTable()
        {
            Wedding oWedding = new Wedding();
            // The occasion starts with two type-1 tables of four chairs, so the two type-2 tables
            // of three chairs added below become Table 3 and Table 4.
            int iOccId = oWedding.AddOccasion("Reception", Day, 2, 4);

            JsonObject oReply = Parse(new EventMgntXMLJson().StoreOccWiseTable(iOccId, 2, 2, 3, oWedding.HostId, oWedding.EventId));

            Assert.Equal("1", oReply["Success"]);
            Assert.Equal("Table 1:1:4:1,2,3,4;Table 2:1:4:1,2,3,4;Table 3:2:3:1,2,3;Table 4:2:3:1,2,3", Tables(iOccId));
            // occasion_tables keeps one summary row per batch as type/count/chairs: 1/2/4 for the
            // starting tables and 2/2/3 for the added ones.
            Assert.Equal("1/2/4,2/2/3", Text("SELECT GROUP_CONCAT(CONCAT(Table_Type_Id, '/', NoOfTables, '/', Chairs_per_Table) ORDER BY Id) FROM occasion_tables WHERE Occ_Id = @p0", iOccId));
        }

        [Fact]
        public void NoTablesYetStartsAtTableOneAndACountOfZeroAddsNone()
        {
            Wedding oWedding = new Wedding();
            int iOccId = oWedding.AddOccasion("Haldi", Day, 0, 0);
            EventMgntXMLJson oJson = new EventMgntXMLJson();

            // A count of zero still answers success but adds no table.
            Assert.Equal("1", Parse(oJson.StoreOccWiseTable(iOccId, 1, 0, 4, oWedding.HostId, oWedding.EventId))["Success"]);
            Assert.Equal("", Tables(iOccId));

            // With no existing tables the numbering starts at Table 1, here one type-3 table with
            // two chairs.
            Assert.Equal("1", Parse(oJson.StoreOccWiseTable(iOccId, 3, 1, 2, oWedding.HostId, oWedding.EventId))["Success"]);
            Assert.Equal("Table 1:3:2:1,2", Tables(iOccId));
        }

        // ------------------------------------------------------------------ resize, retype, rename

        [Fact]
        public void UpdateTable_AddsChairsAfterTheLastAndDropsTheLastOnesWhileNobodySits()
        {
            Wedding oWedding = new Wedding();
            int iOccId = oWedding.AddOccasion("Wedding", Day, 1, 4);
            int iTable = FirstTable(iOccId);
            EventMgntXMLJson oJson = new EventMgntXMLJson();

            // Growing from 4 to 6 appends chairs 5 and 6, shrinking to 3 keeps 1 to 3, and going
            // back up to 5 adds 4 and 5 again; the type changes on every call.
            Assert.Equal("1", Parse(oJson.UpdateTable(iTable, 1, 6, oWedding.HostId))["Success"]);
            Assert.Equal("Table 1:1:6:1,2,3,4,5,6", Tables(iOccId));
            Assert.Equal("1", Parse(oJson.UpdateTable(iTable, 2, 3, oWedding.HostId))["Success"]);
            Assert.Equal("Table 1:2:3:1,2,3", Tables(iOccId));
            Assert.Equal("1", Parse(oJson.UpdateTable(iTable, 3, 3, oWedding.HostId))["Success"]);
            Assert.Equal("Table 1:3:3:1,2,3", Tables(iOccId));
            Assert.Equal("1", Parse(oJson.UpdateTable(iTable, 4, 5, oWedding.HostId))["Success"]);
            Assert.Equal("Table 1:4:5:1,2,3,4,5", Tables(iOccId));
        }

        [Fact]
        public void ShrinkingBelowSeatedGuestsIsRefusedUnlessForced()
        {
            Wedding oWedding = new Wedding();
            int iOccId = oWedding.AddOccasion("Wedding", Day, 1, 4);
            int iTable = FirstTable(iOccId);
            int iGuest = Seat(oWedding, iOccId, iTable, 2, "Ann");
            EventMgntXMLJson oJson = new EventMgntXMLJson();

            // A guest on chair 2 blocks both shrinks; the whole reply string is compared, and
            // since this is a normal answer, not an error, ErrorFlag stays false and nothing
            // changes, type included.
            Assert.Equal("{\"Success\":\"0\",\"data\":\"Chairs are Already Assign\"}", oJson.UpdateTable(iTable, 1, 2, oWedding.HostId));
            Assert.Equal("{\"Success\":\"0\",\"data\":\"Chairs are Already Assign\"}", oJson.UpdateTable(iTable, 2, 3, oWedding.HostId));
            Assert.False(oJson.ErrorFlag);
            Assert.Equal("Table 1:1:4:1,2,3,4", Tables(iOccId));

            // Forced without shrinking: only the type changes.
            Assert.Equal("1", Parse(oJson.UpdateTableYes(iTable, 2, 4, oWedding.HostId))["Success"]);
            Assert.Equal("Table 1:2:4:1,2,3,4", Tables(iOccId));
            // Forced: the empty chairs go first, so the guest keeps chair 2 ...
            Assert.Equal("1", Parse(oJson.UpdateTableYes(iTable, 1, 1, oWedding.HostId))["Success"]);
            // From four chairs to one: chairs 1, 3 and 4 are empty and removed, leaving chair 2.
            Assert.Equal("Table 1:1:1:2", Tables(iOccId));
            // ... until no empty chair is left; then the guest loses the seat.
            Assert.Equal("1", Parse(oJson.UpdateTableYes(iTable, 1, 0, oWedding.HostId))["Success"]);
            Assert.Equal("Table 1:1:0:", Tables(iOccId));
            // Once the seat is gone, the guest row's table and chair ids are reset to 0.
            Assert.Equal("0/0", Text("SELECT CONCAT(Table_Id, '/', Chair_Id) FROM guest_occasion WHERE Occ_Id = @p0 AND User_Id = @p1", iOccId, iGuest));
        }

        [Fact]
        public void UpdateTableNew_RenamesRetypesAndResizesButKeepsSeatedChairs()
        {
            Wedding oWedding = new Wedding();
            int iOccId = oWedding.AddOccasion("Wedding", Day, 1, 4);
            int iTable = FirstTable(iOccId);
            // The guest sits on chair 4, the highest one.
            Seat(oWedding, iOccId, iTable, 4, "Ann");
            EventMgnt oEM = new EventMgnt();

            Assert.True(oEM.UpdateTableNew(iTable, 2, 6, oWedding.HostId, "Top Table"));
            // Growing to 6 appends chairs 5 and 6, and the new name replaces "Table 1".
            Assert.Equal("Top Table:2:6:1,2,3,4,5,6", Tables(iOccId));
            // An empty name keeps the old one; the emptiest highest chairs go.
            Assert.True(oEM.UpdateTableNew(iTable, 2, 2, oWedding.HostId, ""));
            // From 6 to 2: empty chairs 2, 3, 5 and 6 go, keeping 1 and the seated 4.
            Assert.Equal("Top Table:2:2:1,4", Tables(iOccId));

            // Zero chairs with a guest seated is refused: false is returned, the log starts with
            // both method names, and neither name nor type changes.
            Assert.False(oEM.UpdateTableNew(iTable, 1, 0, oWedding.HostId, "Side Table"));
            Assert.StartsWith("UpdateTable :DB_UpdateTable :Chairs are Already Assign", oEM.ErrorLog);
            Assert.Equal("Top Table:2:2:1,4", Tables(iOccId));
        }
    }
}
