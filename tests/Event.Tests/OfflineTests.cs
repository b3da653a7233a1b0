/*
 * Checks how the library behaves when its database cannot be reached. Offline swaps the
 * process-wide "Wedding" connection string for one that cannot connect, runs the given assertions,
 * then puts the original string back. The xunit collection with parallelization disabled stops
 * other tests from running while that shared setting is changed. The tests expect failures to come
 * back as null, zero or false, with an error flag and a prefixed error log, and expect an object
 * to work again once the real string is restored.
 */
using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using Xunit;

namespace Event.Tests
{
    [CollectionDefinition("Offline", DisableParallelization = true)]
    public class OfflineCollection
    {
    }

    /// <summary>
    /// Points the connection string at a closed loopback port for one call, so every lookup
    /// fails the way it does when SQL Server is unreachable. Runs alone, after the other tests.
    /// </summary>
    [Collection("Offline")]
    public class OfflineTests
    {
        static void Offline(Action vCall)
        {
            ConnectionStringSettings oSetting = ConfigurationManager.ConnectionStrings["Wedding"];
            // The private read-only flag is looked up under two field names, and whichever one
            // this runtime's ConfigurationElement has is used; clearing it is what lets
            // ConnectionString be assigned below.
            FieldInfo oReadOnly = typeof(ConfigurationElement).GetField("readOnly", BindingFlags.NonPublic | BindingFlags.Instance)
                ?? typeof(ConfigurationElement).GetField("_bReadOnly", BindingFlags.NonPublic | BindingFlags.Instance);
            string sOnline = oSetting.ConnectionString;
            oReadOnly.SetValue(oSetting, false);
            try
            {
                oSetting.ConnectionString = "Data Source=127.0.0.1,1;Initial Catalog=wedding;User ID=x;Password=x;Encrypt=false;Connect Timeout=3";
                vCall();
            }
            finally
            {
                // Restoring the string and then re-locking the element happen in finally, so they
                // run even when an assertion inside vCall fails, and later tests reach the real
                // database again.
                oSetting.ConnectionString = sOnline;
                oReadOnly.SetValue(oSetting, true);
            }
        }

        [Fact]
        public void UnreachableServerIsReportedByVenue()
        {
            // The Venue is built before going offline and reused afterwards, so the final
            // assertion shows the same instance succeeds once the original string is back.
            Venue oVenue = new Venue();
            Offline(() =>
            {
                Assert.Null(oVenue.GetVenueMaster());
                Assert.True(oVenue.ErrorFlag);
                Assert.StartsWith("GetVenueMaster :DB_GetVenueMaster :", oVenue.ErrorLog);
                // A failed id lookup answers 0, and the error log now starts with this method's
                // name instead of the earlier one.
                Assert.Equal(0, oVenue.GetVenueId("a", "b", "", "", "", 1));
                Assert.StartsWith("GetVenueId :", oVenue.ErrorLog);
            });
            Assert.NotNull(oVenue.GetVenueMaster());
        }

        [Fact]
        public void FailedRoleLookupIsReportedNotTakenAsRoleZero()
        {
            EventMgntXMLWeb oWeb = new EventMgntXMLWeb();
            // A fresh random file name that nothing else writes to; both calls fail at the role
            // lookup, so the file must still be absent afterwards.
            string sPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            Offline(() =>
            {
                Assert.False(oWeb.GetEventUserGroupRemCountAndOccWiseDetailXML(1, 1, sPath));
                Assert.Contains("DB_GetUserEventRole :", oWeb.ErrorLog);
                Assert.False(oWeb.OccAllDetailsXML(1, 1, sPath));
                Assert.Contains("DB_GetUserRole :", oWeb.ErrorLog);
            });
            Assert.False(File.Exists(sPath));
        }
    }
}
