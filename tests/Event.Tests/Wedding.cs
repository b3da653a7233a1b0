using System;
using Jayrock.Json;
using Jayrock.Json.Conversion;

namespace Event.Tests
{
    /// <summary>
    /// A fresh event with its couple (bride and groom, role 1) and a host (role 2), inserted the
    /// way the account screens outside this library write them. Occasions are created through the
    /// library itself.
    /// </summary>
    public class Wedding
    {
        public int EventId, BrideId, GroomId, HostId;

        public Wedding()
        {
            EventId = TestDb.Insert("INSERT INTO events (Event_Name, Event_Type_Id, Country_Id) VALUES (@p0, 1, 1)", TestDb.Unique("Wedding"));
            BrideId = AddUser("Asha", 3, 1, 0);
            GroomId = AddUser("Vikram", 2, 1, 0);
            HostId = AddUser("Meera", 1, 2, 0);
        }

        /// <summary>Adds a user to the event: userType 2 groom, 3 bride, 4 guest; role 1 couple, 2 host, 4 guest; parentId for a companion.</summary>
        public int AddUser(string vFirstName, int vUserType, int vRoleId, int vParentId)
        {
            int iUserId = TestDb.Insert("INSERT INTO users (FirstName, LastName, GenderId, UserType_Id, Role_Id, Mobile_Number) VALUES (@p0, 'Test', 1, @p1, @p2, @p3)",
                vFirstName, vUserType, vRoleId, TestDb.Unique("9"));
            TestDb.Insert("INSERT INTO event_users (Event_Id, User_Id, Role_Id, Parent_Id) VALUES (@p0, @p1, @p2, @p3)", EventId, iUserId, vRoleId, vParentId);
            return iUserId;
        }

        /// <summary>Creates an occasion through EventMgntXMLJson.StoreEventMaster and answers its id.</summary>
        public int AddOccasion(string vName, DateTime vDate, int vTables, int vChairs)
        {
            string sReply = new EventMgntXMLJson().StoreEventMaster(0, vDate, vDate.AddHours(18), vName, vName + " party", HostId, 1, vTables, vChairs, TestDb.Unique("Hall"), "Main Road", EventId);
            JsonObject oReply = JsonConvert.Import<JsonObject>(sReply);
            if ((string)oReply["Success"] != "1")
            {
                throw new Exception(sReply);
            }
            return Convert.ToInt32(oReply["data"]);
        }
    }
}
