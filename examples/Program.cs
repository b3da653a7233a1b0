using System;
using System.IO;
using Event;
using Jayrock.Json;
using Jayrock.Json.Conversion;

// Calls a few jobs the way the service does: creates two occasions of an event, lists the event's
// occasions as JSON, and writes the venue list as an XML file. The event id comes from the command
// line (default 1); users and events themselves are written by the account screens of the service.
class Program
{
    static void Main(string[] args)
    {
        int iEventId = args.Length > 0 ? Convert.ToInt32(args[0]) : 1;
        EventMgntXMLJson oEvent = new EventMgntXMLJson();
        string sCeremony = oEvent.StoreEventMaster(0, new DateTime(2030, 5, 10), new DateTime(1900, 1, 1, 10, 30, 0), "Ceremony", "Temple ceremony", 1, 1, 2, 6, "Lotus Garden", "12 Lake Road", iEventId);
        string sReception = oEvent.StoreEventMaster(0, new DateTime(2030, 5, 11), new DateTime(1900, 1, 1, 19, 0, 0), "Reception", "Dinner and dance", 1, 2, 3, 8, "Palm Court", "4 Beach Road", iEventId);
        Console.WriteLine("StoreEventMaster: " + sCeremony);
        Console.WriteLine("StoreEventMaster: " + sReception);
        Console.WriteLine("EventMasterJson: " + oEvent.EventMasterJson(iEventId));

        string sVenues = Path.Combine(Path.GetTempPath(), "venues.xml");
        Console.WriteLine("GenrateVenueMasterXML: " + oEvent.GenrateVenueMasterXML(sVenues));
        Console.WriteLine(File.ReadAllText(sVenues));
    }
}
