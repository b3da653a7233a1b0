/*
 * Exercises the Venue data class against a test database: storing venues, looking them up by name
 * and address, renaming them, partial-text searches, and how a rejected stored-procedure call is
 * reported. Each test builds its names with TestDb.Unique, so rows from other runs do not match
 * its lookups. Lookups that find nothing answer 0 or an empty table and leave ErrorFlag false. A
 * rejected write answers false and sets ErrorFlag and ErrorLog.
 */
using System.Data;
using System.Linq;
using Xunit;

namespace Event.Tests
{
    public class VenueTests
    {
        [Fact]
        public void StoresFindsMatchesAndRenamesVenues()
        {
            Venue oVenue = new Venue();
            string sRose = TestDb.Unique("Rose Hall"), sOak = TestDb.Unique("Oak Barn");
            Assert.True(oVenue.StoreVenueMaster(sRose, "1 Rose Street", "Pune", "111", "", 1));
            Assert.True(oVenue.StoreVenueMaster(sOak, "9 Oak Road", "Pune", "222", "", 1));
            int iRose = oVenue.GetVenueId(sRose, "1 Rose Street", "Pune", "111", "", 1);
            int iOak = oVenue.GetVenueId(sOak, "9 Oak Road", "Pune", "222", "", 1);
            // Both ids must be positive and distinct, since GetVenueId answers 0 when nothing
            // matches.
            Assert.True(iRose > 0 && iOak > 0 && iRose != iOak);

            DataTable dtMatch = oVenue.CheckVenueNameAdd(sRose, "1 Rose Street");
            Assert.Equal(iRose.ToString(), dtMatch.Rows[0]["VenueId"].ToString());
            Assert.Equal(iOak.ToString(), oVenue.CheckVenueExits(sOak).Rows[0]["VenueId"].ToString());

            // Only the name and address are passed, so the check on ContactNo "222" below shows
            // the update leaves other columns as stored.
            Assert.True(oVenue.UpdateVanueMaster(iOak, sOak + " Loft", "10 Oak Road"));
            DataRow drOak = oVenue.GetVenueDetailsById(iOak).Rows[0];
            Assert.Equal(sOak + " Loft", drOak["VenueName"]);
            Assert.Equal("10 Oak Road", drOak["VenueAddress"]);
            Assert.Equal("222", drOak["ContactNo"]);
        }

        [Fact]
        public void NotFoundIsNoFailure()
        {
            Venue oVenue = new Venue();
            // An unknown venue yields 0 with ErrorFlag still false, so callers must test for 0
            // rather than for an error.
            Assert.Equal(0, oVenue.GetVenueId(TestDb.Unique("Nowhere"), "", "", "", "", 1));
            Assert.False(oVenue.ErrorFlag);
            Assert.Empty(oVenue.CheckVenueNameAdd(TestDb.Unique("Nowhere"), "x").Rows);
            Assert.Empty(oVenue.GetVenueDetailsById(-5).Rows);
        }

        [Fact]
        public void NameLongerThanFiftyIsFoundAgain()
        {
            Venue oVenue = new Venue();
            // The name is built from 70 characters, so storing it and looking it up must both
            // handle a name over fifty characters.
            string sName = TestDb.Unique(new string('L', 70));
            Assert.True(oVenue.StoreVenueMaster(sName, "Long Lane", "", "", "", 1));
            Assert.True(oVenue.GetVenueId(sName, "Long Lane", "", "", "", 1) > 0);
        }

        [Fact]
        public void ListsAndSearchesByPartOfNameOrAddress()
        {
            Venue oVenue = new Venue();
            string sName = TestDb.Unique("Lotus Garden");
            string sAddress = TestDb.Unique("Lake Road");
            oVenue.StoreVenueMaster(sName, sAddress, "Goa", "333", "lotus.jpg", 1);
            int iId = oVenue.GetVenueId(sName, sAddress, "Goa", "333", "lotus.jpg", 1);

            DataRow drListed = oVenue.GetVenueMaster().Rows.Cast<DataRow>().Single(r => (int)r["VenueId"] == iId);
            Assert.Equal("lotus.jpg", drListed["VenuePhoto"]);
            Assert.Equal("Goa", oVenue.GetVenueDetailsById(iId).Rows[0]["City"]);
            // The search text drops the first six characters of the name, so only a partial match
            // can find the row.
            Assert.Contains(oVenue.VenueNameLike(sName.Substring(6)).Rows.Cast<DataRow>(), r => (string)r["VenueName"] == sName);
            Assert.Contains(oVenue.VenueAddressLike(sAddress.Substring(5)).Rows.Cast<DataRow>(), r => (string)r["VenueAddress"] == sAddress);
        }

        [Fact]
        public void ProcedureErrorIsReportedWithTheMethodTag()
        {
            Venue oVenue = new Venue();
            // The 120-character address makes the procedure fail, and ErrorLog begins with the
            // method name, then the procedure name.
            Assert.False(oVenue.StoreVenueMaster(TestDb.Unique("Too Long"), new string('A', 120), "", "", "", 1));
            Assert.True(oVenue.ErrorFlag);
            Assert.StartsWith("StoreVenueMaster :DB_StoreVenueMaster :", oVenue.ErrorLog);

            string sName = TestDb.Unique("Short");
            oVenue.StoreVenueMaster(sName, "2 Short Street", "", "", "", 1);
            // The update fails on the long address, and the lookup below still finds exactly one
            // row under the old address.
            Assert.False(oVenue.UpdateVanueMaster(oVenue.GetVenueId(sName, "2 Short Street", "", "", "", 1), sName, new string('A', 120)));
            Assert.Single(oVenue.CheckVenueNameAdd(sName, "2 Short Street").Rows);
        }
    }
}
