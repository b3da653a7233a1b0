/*
 * Checks the home-screen and guest-quota outputs of the event code against weddings built directly
 * in the database. Each test creates a fresh Wedding, adds occasions, albums, budget rows, groups
 * or guests through the helpers below or raw inserts, then calls the JSON-string methods of
 * EventMgntXMLJson or the file-writing methods of EventMgntXMLJson and EventMgntXMLWeb.
 * File-writing calls get a TempFile path and return a bool, with ErrorLog as the failure message;
 * the test then reloads the XML and reads nodes under /Data. Dates are relative to today, so
 * countdown values stay fixed whatever day the tests run.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Xml;
using Jayrock.Json;
using Jayrock.Json.Conversion;
using Xunit;

using static Event.Tests.TestDb;

namespace Event.Tests
{
    /// <summary>Couple and countdown, the home screen files and guest-group quotas.</summary>
    public class HomeTests
    {
        /// <summary>
        /// Base of the image URLs the home files are expected to build, read from the same app
        /// settings key the tested code is expected to use.
        /// </summary>
        private static readonly string sMediaURL = ConfigurationManager.AppSettings["MediaURL"];

        /// <summary>
        /// Returns the text of the first node matching vXPath; a missing node gives null from
        /// SelectSingleNode, so the test fails with a NullReferenceException rather than a wrong
        /// value.
        /// </summary>
        private static string Text(XmlNode vNode, string vXPath)
        {
            return vNode.SelectSingleNode(vXPath).InnerText;
        }

        /// <summary>
        /// Builds an album on one occasion with exact counts so the home files' LikeCount,
        /// CommentCount and PhotoCount can be checked, for example 2 photos, 3 likes and 1 comment.
        /// </summary>
        private static int AddAlbum(Wedding vWedding, int vOccId, string vName, int vPhotos, int vLikes, int vComments)
        {
            // The album id comes back from the insert and keys every photo, like and comment row
            // below.
            int iAlbum = TestDb.Insert("INSERT INTO photo_album (Event_Id, Occ_Id, Album_Name, Created_By) VALUES (@p0, @p1, @p2, @p3)",
                vWedding.EventId, vOccId, vName, vWedding.HostId);
            // Photo names only need to differ, so p0.jpg, p1.jpg and so on are used.
            for (int i = 0; i < vPhotos; i++)
                TestDb.Insert("INSERT INTO album_photo (Album_Id, Photo_Name, Uploaded_By) VALUES (@p0, @p1, @p2)", iAlbum, "p" + i + ".jpg", vWedding.HostId);
            // Each like comes from a different one of these three users, so vLikes must be at most
            // 3 or the index runs past the array.
            int[] aLikers = { vWedding.BrideId, vWedding.GroomId, vWedding.HostId };
            for (int i = 0; i < vLikes; i++)
                TestDb.Insert("INSERT INTO album_like (Album_Id, User_Id) VALUES (@p0, @p1)", iAlbum, aLikers[i]);
            // Every comment is written by the host with the same text; only the count matters to
            // the tests.
            for (int i = 0; i < vComments; i++)
                TestDb.Insert("INSERT INTO album_comment (Album_Id, User_Id, Comment_Text) VALUES (@p0, @p1, 'Lovely')", iAlbum, vWedding.HostId);
            return iAlbum;
        }

        /// <summary>
        /// Creates a named guest group for the event and grants vUserId a quota of vAllowed places
        /// in it; returns the group id so guests can be added to it.
        /// </summary>
        private static int AddGroupAccess(Wedding vWedding, int vUserId, string vGroupName, int vAllowed)
        {
            int iGroup = TestDb.Insert("INSERT INTO user_group (Event_Id, Group_Name, Created_By) VALUES (@p0, @p1, @p2)", vWedding.EventId, vGroupName, vWedding.HostId);
            // The access row, not the group row, carries Allowed_Count, which the quota output
            // reports as AllowedCount.
            TestDb.Insert("INSERT INTO user_group_access (Event_Id, Group_Id, User_Id, Allowed_Count) VALUES (@p0, @p1, @p2, @p3)", vWedding.EventId, iGroup, vUserId, vAllowed);
            return iGroup;
        }

        /// <summary>A guest added by vAddedBy into a group (vParentId for a companion).</summary>
        private static int AddGroupGuest(Wedding vWedding, string vName, int vGroupId, int vAddedBy, int vParentId)
        {
            // A fresh user row with a unique mobile number, so repeated runs don't clash on the
            // users table.
            int iUser = TestDb.Insert("INSERT INTO users (FirstName, LastName, GenderId, UserType_Id, Role_Id, Mobile_Number) VALUES (@p0, 'Test', 1, 4, 4, @p1)",
                vName, TestDb.Unique("9"));
            // Parent_Id 0 marks a guest in their own right, a user id marks them as that user's
            // companion; Added_By ties the guest to the quota holder whose group count they use
            // up.
            TestDb.Insert("INSERT INTO event_users (Event_Id, User_Id, Role_Id, Parent_Id, User_Group_Id, Added_By) VALUES (@p0, @p1, 4, @p2, @p3, @p4)",
                vWedding.EventId, iUser, vParentId, vGroupId, vAddedBy);
            return iUser;
        }

        /// <summary>
        /// The countdown JSON, the chosen-occasion JSON and the status JSON for a wedding with two
        /// future occasions, ten and twenty days away.
        /// </summary>
        [Fact]
        public void CoupleCountdownChosenOccasionsAndStatus()
        {
            Wedding oWedding = new Wedding();
            DateTime dNear = DateTime.Today.AddDays(10), dFar = DateTime.Today.AddDays(20);
            // The far occasion is added first, so the expected results can't come from insertion
            // order alone.
            int iFar = oWedding.AddOccasion("Reception", dFar, 1, 2);
            int iNear = oWedding.AddOccasion("Sangeet", dNear, 1, 2);
            // The event status is set to 2 so that GetEventCurrentStatus has a known value to
            // report.
            Assert.True(new EventMgnt().UpdateEventStatus(oWedding.EventId, 2));
            EventMgntXMLJson oJson = new EventMgntXMLJson();

            JsonObject oCouple = JsonConvert.Import<JsonObject>(oJson.GetEventBrideGroom(oWedding.EventId));
            // The groom is expected as the user (type 2) and the bride as the partner (type 3),
            // whoever hosts.
            Assert.Equal(new[] { "Vikram", "2", "Asha", "3" }, new[] { oCouple["UserName"], oCouple["UserType"], oCouple["PartnerName"], oCouple["PartnerType"] });
            Assert.Equal(oWedding.BrideId.ToString(), oCouple["PartnerId"]);
            // Flag 3 is the value expected when a future occasion exists;
            // CountdownFlagsAndBadInput covers 1 and 2.
            Assert.Equal("3", oCouple["Flag"]);
            Assert.Equal(dNear.ToString("dd-MM-yyyy"), oCouple["WeddingDate"]);
            // The nearer occasion is today plus 10 days, yet DaysToGO is expected as 11, one more
            // than the plain difference.
            Assert.Equal("11", oCouple["DaysToGO"]);
            Assert.Equal(dNear.ToString("MMMM"), oCouple["MonthName"]);

            // The chosen ids are sent as a comma-separated list, far first, and the Occs array is
            // expected in that same order.
            JsonObject oChosen = JsonConvert.Import<JsonObject>(oJson.GetEventBrideGroomOccDate(oWedding.EventId, iFar + "," + iNear));
            JsonArray aOccs = (JsonArray)oChosen["Occs"];
            Assert.Equal(2, aOccs.Length);
            JsonObject oFirst = (JsonObject)aOccs[0], oSecond = (JsonObject)aOccs[1];
            // The reception comes back first with its name, date in dd-MM-yyyy and a time of
            // 18:00.
            Assert.Equal(new[] { iFar.ToString(), "Reception", dFar.ToString("dd-MM-yyyy"), "18:00" }, new[] { oFirst["OccId"], oFirst["OccName"], oFirst["OccDate"], oFirst["OccTime"] });
            Assert.Equal(new[] { iNear.ToString(), "Sangeet" }, new[] { oSecond["OccId"], oSecond["OccName"] });
            Assert.Equal("11", oChosen["DaysToGO"]);

            // The status reply uses yyyy-MM-dd for the date, unlike the dd-MM-yyyy of the
            // countdown reply.
            JsonObject oStatus = JsonConvert.Import<JsonObject>(oJson.GetEventCurrentStatus(oWedding.EventId));
            Assert.Equal("1", oStatus["Success"]);
            Assert.Equal("2", oStatus["Status"]);
            Assert.Equal(dNear.ToString("yyyy-MM-dd"), oStatus["OccDate"]);
            Assert.Equal("Vikram", oStatus["UserName"]);
            Assert.Equal("Asha", oStatus["PartnerName"]);
        }

        /// <summary>
        /// Countdown flags with no occasion and with only a past occasion, plus the error replies
        /// for malformed ids and an unknown event.
        /// </summary>
        [Fact]
        public void CountdownFlagsAndBadInput()
        {
            Wedding oWedding = new Wedding();
            EventMgntXMLJson oJson = new EventMgntXMLJson();
            JsonObject oNoDate = JsonConvert.Import<JsonObject>(oJson.GetEventBrideGroom(oWedding.EventId));
            // No occasion gives Flag 1, an empty date and DaysToGO 0.
            Assert.Equal(new[] { "1", "", "0" }, new[] { oNoDate["Flag"], oNoDate["WeddingDate"], oNoDate["DaysToGO"] });

            // An occasion five days in the past doesn't count as the wedding date: Flag becomes 2
            // but the date stays empty and the countdown 0.
            int iPast = oWedding.AddOccasion("Haldi", DateTime.Today.AddDays(-5), 1, 2);
            JsonObject oPast = JsonConvert.Import<JsonObject>(oJson.GetEventBrideGroom(oWedding.EventId));
            Assert.Equal(new[] { "2", "", "0" }, new[] { oPast["Flag"], oPast["WeddingDate"], oPast["DaysToGO"] });

            // A trailing comma in the id list is expected to give an error text prefixed by the
            // method name instead of JSON.
            Assert.StartsWith("GetEventBrideGroomOccDate :", oJson.GetEventBrideGroomOccDate(oWedding.EventId, iPast + ","));
            // Event -1 has no status row; the reply is still JSON, with Success 0 and the error
            // text carried in Status.
            JsonObject oNoStatus = JsonConvert.Import<JsonObject>(oJson.GetEventCurrentStatus(-1));
            Assert.Equal("0", oNoStatus["Success"]);
            Assert.StartsWith("GetEventCurrentStatus :", (string)oNoStatus["Status"]);
        }

        /// <summary>
        /// The JSON-flavour home file for the host, with two occasions, one occasion image and two
        /// albums.
        /// </summary>
        [Fact]
        public void JsonHomeFileHasCoupleCountdownOccasionImagesAndAlbums()
        {
            Wedding oWedding = new Wedding();
            DateTime dNear = DateTime.Today.AddDays(10);
            int iNear = oWedding.AddOccasion("Sangeet", dNear, 1, 2);
            int iFar = oWedding.AddOccasion("Reception", DateTime.Today.AddDays(20), 1, 2);
            // Only the near occasion gets an image, so the file must show one URL and one empty
            // ImageURL.
            Assert.True(new EventMgnt().StoreEventImage(iNear, "hall.jpg"));
            int iAlbum1 = AddAlbum(oWedding, iNear, "Sangeet pics", 2, 3, 1);
            // An album with no photos, likes or comments must still be listed, with zeros.
            int iAlbum2 = AddAlbum(oWedding, iFar, "Reception pics", 0, 0, 0);
            string sPath = TempFile();

            EventMgntXMLJson oJson = new EventMgntXMLJson();
            // The role passed is 2, the host's, and the output is echoed back as RoleId.
            Assert.True(oJson.AllHomeScreenDetails(oWedding.EventId, oWedding.HostId, 2, sPath), oJson.ErrorLog);
            XmlNode oData = Load(sPath).SelectSingleNode("/Data");
            Assert.Equal(new[] { "2", oWedding.BrideId.ToString(), "Asha", oWedding.GroomId.ToString(), "Vikram" },
                new[] { "RoleId", "BrideId", "BrideName", "GroomId", "GroomName" }.Select(n => Text(oData, n)));
            // This file formats the wedding date as MMM dd yyyy, unlike the other outputs.
            Assert.Equal(dNear.ToString("MMM dd yyyy"), Text(oData, "WeddingDate"));
            Assert.Equal("11", Text(oData, "DaysToGO"));

            XmlNodeList aOccs = oData.SelectNodes("EventOcc/OccDetails");
            Assert.Equal(new[] { iNear.ToString(), iFar.ToString() }, aOccs.Cast<XmlNode>().Select(n => Text(n, "EventId")));
            // The URL is built as media base, Eventimage, occasion id and file name joined by
            // double slashes, for example MediaURL + "Eventimage//" + 57 + "//hall.jpg".
            Assert.Equal(sMediaURL + "Eventimage//" + iNear + "//hall.jpg", Text(aOccs[0], "ImageURL"));
            Assert.Equal("", Text(aOccs[1], "ImageURL"));
            // EventOcc/UserName is expected to be the host's full name.
            Assert.Equal("Meera Test", Text(oData, "EventOcc/UserName"));

            XmlNodeList aAlbums = oData.SelectNodes("Albums/Album");
            // The first album reports 3 likes, 1 comment and 2 photos as AddAlbum created them,
            // along with its occasion's name.
            Assert.Equal(new[] { iAlbum1.ToString(), "Sangeet pics", "Sangeet", "3", "1", "2" },
                new[] { "AlbumId", "AlbumName", "OccName", "LikeCount", "CommentCount", "PhotoCount" }.Select(n => Text(aAlbums[0], n)));
            Assert.Equal(new[] { iAlbum2.ToString(), "0", "0", "0" },
                new[] { "AlbumId", "LikeCount", "CommentCount", "PhotoCount" }.Select(n => Text(aAlbums[1], n)));
        }

        /// <summary>
        /// The web-flavour home file for the host adds the partner type names, a budget flag and
        /// the module list.
        /// </summary>
        [Fact]
        public void WebHomeFileForHostHasCoupleCountdownBudgetAndAllRoleModules()
        {
            Wedding oWedding = new Wedding();
            DateTime dNear = DateTime.Today.AddDays(10);
            int iNear = oWedding.AddOccasion("Sangeet", dNear, 1, 2);
            int iFar = oWedding.AddOccasion("Reception", DateTime.Today.AddDays(20), 1, 2);
            Assert.True(new EventMgnt().StoreEventImage(iNear, "hall.jpg"));
            AddAlbum(oWedding, iNear, "Sangeet pics", 2, 3, 1);
            // One budget row is enough to make BudgetFlag 1;
            // HomeFilesForAnEventWithNoDateAndNoAlbums shows 0 without it.
            TestDb.Insert("INSERT INTO event_budget (Event_Id, Item_Id, Description, Budget_Amt, Created_By) VALUES (@p0, 1, 'Flowers', 500, @p1)", oWedding.EventId, oWedding.HostId);
            string sPath = TempFile();

            EventMgntXMLWeb oWeb = new EventMgntXMLWeb();
            Assert.True(oWeb.AllHomeScreenDetails(oWedding.EventId, oWedding.HostId, 2, sPath), oWeb.ErrorLog);
            XmlNode oData = Load(sPath).SelectSingleNode("/Data");
            Assert.Equal(new[] { oWedding.GroomId.ToString(), "Vikram", "Groom", oWedding.BrideId.ToString(), "Asha", "Bride" },
                new[] { "UserId", "UserName", "UserTypeName", "PartnerId", "PartnerName", "PartnerTypeName" }.Select(n => Text(oData, n)));
            // The web file carries both counts: DaysToGO 11 and Days 10 for a date ten days away,
            // with the date written as MMMM dd yyyy.
            Assert.Equal(new[] { dNear.ToString("MMMM dd yyyy"), "11", "10", "Sangeet", dNear.ToString("MMMM") },
                new[] { "WeddingDate", "DaysToGO", "Days", "Occname", "MonthName" }.Select(n => Text(oData, n)));

            XmlNodeList aOccs = oData.SelectNodes("EventOcc/OccDetails");
            Assert.Equal(new[] { iNear.ToString(), iFar.ToString() }, aOccs.Cast<XmlNode>().Select(n => Text(n, "EventId")));
            Assert.StartsWith(sMediaURL, Text(aOccs[0], "ImageURL"));
            Assert.EndsWith("Eventimage//" + iNear + "//hall.jpg", Text(aOccs[0], "ImageURL"));
            // Only one album exists, so the first Album node's counts are read by a plain path.
            Assert.Equal(new[] { "3", "1", "2" }, new[] { "LikeCount", "CommentCount", "PhotoCount" }.Select(n => Text(oData, "Albums/Album/" + n)));
            Assert.Equal("1", Text(oData, "BudgetFlag"));
            // The host, role 2, is expected to see modules 1, 2, 3, 4, 5, 7 and 8, in that order.
            Assert.Equal(new[] { "1", "2", "3", "4", "5", "7", "8" },
                oData.SelectNodes("ModuleLists/Modules/ModuleId").Cast<XmlNode>().Select(n => n.InnerText));
        }

        /// <summary>
        /// Two guests, both attending only the near occasion, differ only in whether they hold a
        /// group quota.
        /// </summary>
        [Fact]
        public void WebHomeFileForGuestShowsInvitedOccasionsAndQualifiedModulesOnly()
        {
            Wedding oWedding = new Wedding();
            int iNear = oWedding.AddOccasion("Sangeet", DateTime.Today.AddDays(10), 1, 2);
            oWedding.AddOccasion("Reception", DateTime.Today.AddDays(20), 1, 2);
            // Both users are added with the same role and type arguments, so any difference in
            // output comes from the group access alone.
            int iInGroup = oWedding.AddUser("Ravi", 4, 4, 0), iLoner = oWedding.AddUser("Kiran", 4, 4, 0);
            EventMgnt oEM = new EventMgnt();
            // Attendance is stored only for the near occasion, so the reception must not appear in
            // either guest's file.
            Assert.True(oEM.StoreGuestEventAtten(iNear, iInGroup, 0));
            Assert.True(oEM.StoreGuestEventAtten(iNear, iLoner, 0));
            // Only Ravi gets a quota of 4 places; Kiran has none.
            AddGroupAccess(oWedding, iInGroup, "Ravi's friends", 4);

            EventMgntXMLWeb oWeb = new EventMgntXMLWeb();
            string sPath = TempFile(), sLonerPath = TempFile();
            Assert.True(oWeb.AllHomeScreenDetails(oWedding.EventId, iInGroup, 4, sPath), oWeb.ErrorLog);
            Assert.True(oWeb.AllHomeScreenDetails(oWedding.EventId, iLoner, 4, sLonerPath), oWeb.ErrorLog);

            XmlNode oData = Load(sPath).SelectSingleNode("/Data");
            // The guest's file lists just the invited occasion.
            Assert.Equal(new[] { iNear.ToString() }, oData.SelectNodes("EventOcc/OccDetails/EventId").Cast<XmlNode>().Select(n => n.InnerText));
            Assert.Equal("Ravi Test", Text(oData, "EventOcc/UserName"));
            // With a group quota the guest gets modules 1, 3, 4 and 5; without one, the next check
            // expects only 1 and 4.
            Assert.Equal(new[] { "1", "3", "4", "5" }, oData.SelectNodes("ModuleLists/Modules/ModuleId").Cast<XmlNode>().Select(n => n.InnerText));
            Assert.Equal(new[] { "1", "4" }, Load(sLonerPath).SelectNodes("/Data/ModuleLists/Modules/ModuleId").Cast<XmlNode>().Select(n => n.InnerText));
        }

        /// <summary>
        /// The home files for a fresh wedding with no occasion, album or budget still write, with
        /// empty or zero values.
        /// </summary>
        [Fact]
        public void HomeFilesForAnEventWithNoDateAndNoAlbums()
        {
            Wedding oWedding = new Wedding();
            string sJsonPath = TempFile(), sWebPath = TempFile();
            EventMgntXMLJson oJson = new EventMgntXMLJson();
            Assert.True(oJson.AllHomeScreenDetails(oWedding.EventId, oWedding.HostId, 2, sJsonPath), oJson.ErrorLog);
            XmlNode oJsonData = Load(sJsonPath).SelectSingleNode("/Data");
            // Without an occasion the JSON file's countdown is 0 and its Albums element has no
            // children.
            Assert.Equal("0", Text(oJsonData, "DaysToGO"));
            Assert.Empty(oJsonData.SelectNodes("Albums/Album").Cast<XmlNode>());

            EventMgntXMLWeb oWeb = new EventMgntXMLWeb();
            Assert.True(oWeb.AllHomeScreenDetails(oWedding.EventId, oWedding.HostId, 2, sWebPath), oWeb.ErrorLog);
            XmlNode oWebData = Load(sWebPath).SelectSingleNode("/Data");
            // The web file leaves WeddingDate empty and reports DaysToGO and BudgetFlag as 0.
            Assert.Equal(new[] { "", "0", "0" }, new[] { "WeddingDate", "DaysToGO", "BudgetFlag" }.Select(n => Text(oWebData, n)));
            Assert.Empty(oWebData.SelectNodes("Albums/Album").Cast<XmlNode>());
        }

        /// <summary>
        /// Quota arithmetic per group and overall, together with the guest's per-occasion status
        /// and menu.
        /// </summary>
        [Fact]
        public void GuestGroupQuotasWithOccasionDetails()
        {
            Wedding oWedding = new Wedding();
            int iNear = oWedding.AddOccasion("Sangeet", DateTime.Today.AddDays(10), 1, 2);
            int iFar = oWedding.AddOccasion("Reception", DateTime.Today.AddDays(20), 1, 2);
            int iGuest = oWedding.AddUser("Ravi", 4, 4, 0);
            // Two groups for the same guest: Friends with 5 places and Family with 2.
            int iFriends = AddGroupAccess(oWedding, iGuest, "Friends", 5);
            int iFamily = AddGroupAccess(oWedding, iGuest, "Family", 2);
            // Anil is a guest in his own right; his id becomes the parent of the next guest.
            int iWithPartner = AddGroupGuest(oWedding, "Anil", iFriends, iGuest, 0);
            // A companion still counts against the quota, so Friends ends with 3 added (Anil, his
            // partner and Sunil) and 2 remaining.
            AddGroupGuest(oWedding, "Anil's partner", iFriends, iGuest, iWithPartner);
            AddGroupGuest(oWedding, "Sunil", iFriends, iGuest, 0);
            // The guest confirms only the near occasion, with Guest_Status 1; the far occasion has
            // no row and is expected to report 0.
            TestDb.Insert("INSERT INTO guest_occasion (Occ_Id, Event_Id, User_Id, Guest_Status) VALUES (@p0, @p1, @p2, 1)", iNear, oWedding.EventId, iGuest);
            // A menu choice exists only for the near occasion, so the far occasion's MyMenu must
            // stay empty.
            TestDb.Insert("INSERT INTO guest_menu (User_Id, OccId, MenuId, Status) VALUES (@p0, @p1, 2, 0)", iGuest, iNear);
            string sPath = TempFile();

            EventMgntXMLWeb oWeb = new EventMgntXMLWeb();
            Assert.True(oWeb.GetEventUserGroupRemCountAndOccWiseDetailXML(iGuest, oWedding.EventId, sPath), oWeb.ErrorLog);
            XmlNode oData = Load(sPath).SelectSingleNode("/Data");
            Assert.Equal("4", Text(oData, "RoleId"));
            XmlNodeList aGroups = oData.SelectNodes("Groups/Group");
            // Friends: allowed 5, added 3, remaining 5 - 3 = 2.
            Assert.Equal(new[] { iFriends.ToString(), "Friends", "5", "3", "2" },
                new[] { "GroupId", "GroupName", "AllowedCount", "AddedCount", "RemCount" }.Select(n => Text(aGroups[0], n)));
            // Family has no guests yet: allowed 2, added 0, remaining 2.
            Assert.Equal(new[] { iFamily.ToString(), "2", "0", "2" },
                new[] { "GroupId", "AllowedCount", "AddedCount", "RemCount" }.Select(n => Text(aGroups[1], n)));
            // RemainingCount sums the groups' remainders: 2 + 2 = 4.
            Assert.Equal("4", Text(oData, "RemainingCount"));

            XmlNodeList aOccs = oData.SelectNodes("Event/EventOcc/OccDetails");
            Assert.Equal(new[] { iNear.ToString(), iFar.ToString() }, aOccs.Cast<XmlNode>().Select(n => Text(n, "EventId")));
            // Both occasions are listed even though the guest confirmed only one; GuestStatus
            // tells them apart.
            Assert.Equal(new[] { "1", "0" }, aOccs.Cast<XmlNode>().Select(n => Text(n, "GuestStatus")));
            Assert.Equal("Non-Vegetarian", Text(aOccs[0], "MyMenu/MyMenuDetails/MenuType"));
            Assert.Empty(aOccs[1].SelectNodes("MyMenu/MyMenuDetails").Cast<XmlNode>());
            Assert.Equal(new[] { "Ravi Test", iGuest.ToString() }, new[] { Text(oData, "UserName"), Text(oData, "UserId") });
        }

        /// <summary>
        /// Quota output for three kinds of user: the host, an event guest without groups and a user
        /// who isn't part of the event.
        /// </summary>
        [Fact]
        public void GroupQuotasForPlannersOutsidersAndUsersWithoutGroups()
        {
            Wedding oWedding = new Wedding();
            // The host gets a group with 5 places, yet the expectations below read 0 for every
            // count, so a role-2 user's quota is reported as zero.
            AddGroupAccess(oWedding, oWedding.HostId, "Host's list", 5);
            int iNoGroup = oWedding.AddUser("Kiran", 4, 4, 0);
            EventMgntXMLWeb oWeb = new EventMgntXMLWeb();

            string sHost = TempFile(), sNoGroup = TempFile(), sOutsider = TempFile();
            Assert.True(oWeb.GetEventUserGroupRemCountAndOccWiseDetailXML(oWedding.HostId, oWedding.EventId, sHost), oWeb.ErrorLog);
            XmlNode oHost = Load(sHost).SelectSingleNode("/Data");
            // RoleId 2 comes from the host's event role; AllowedCount, RemCount and RemainingCount
            // are all expected as 0.
            Assert.Equal(new[] { "2", "0", "0", "0" },
                new[] { "RoleId", "Groups/Group/AllowedCount", "Groups/Group/RemCount", "RemainingCount" }.Select(n => Text(oHost, n)));

            Assert.True(oWeb.GetEventUserGroupRemCountAndOccWiseDetailXML(iNoGroup, oWedding.EventId, sNoGroup), oWeb.ErrorLog);
            XmlNode oNoGroup = Load(sNoGroup).SelectSingleNode("/Data");
            // A guest with no access rows gets no Group nodes and a RemainingCount of 0, but the
            // call still succeeds.
            Assert.Empty(oNoGroup.SelectNodes("Groups/Group").Cast<XmlNode>());
            Assert.Equal(new[] { "4", "0" }, new[] { Text(oNoGroup, "RoleId"), Text(oNoGroup, "RemainingCount") });

            // This user has no event_users row for the wedding.
            int iOutsider = TestDb.Insert("INSERT INTO users (FirstName, LastName, Mobile_Number) VALUES ('Stranger', 'Test', @p0)", TestDb.Unique("9"));
            Assert.True(oWeb.GetEventUserGroupRemCountAndOccWiseDetailXML(iOutsider, oWedding.EventId, sOutsider), oWeb.ErrorLog);
            // A user outside the event is still written a file, with RoleId 0.
            Assert.Equal("0", Text(Load(sOutsider), "/Data/RoleId"));
        }
    }
}
