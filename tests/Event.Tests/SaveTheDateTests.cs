/*
 * Exercises the save-the-date API end to end against the test database. It covers the six master
 * templates and their default layers, storing a design and its JSON layer list, listing and
 * opening an event's designs, and the favourite and selected flags. Each test builds a new Wedding
 * and works only with its EventId. SaveTheDate answers JSON strings, which are read with
 * TestDb.Parse. SaveTheDateWeb writes the same data as XML files at TempFile paths, or answers
 * JSON for one design. Most tests call Store first, because StoreSaveTheDateJson and the favourite
 * and selected calls all need a design id.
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
    /// <summary>Save-the-date templates, storing designs, listing and opening them, favourite and selected.</summary>
    public class SaveTheDateTests
    {
        /// <summary>
        /// Base URL from app settings; each expected image URL is this prefix plus a folder, a
        /// double slash and the file name, e.g. MediaURL + "SaveTheDateMaster//std_template_2.png".
        /// </summary>
        private static readonly string sMediaURL = ConfigurationManager.AppSettings["MediaURL"];

        /// <summary>
        /// Three layers in the shape StoreSaveTheDateJson accepts: every value, numbers included,
        /// is a JSON string, and the tests read the layers back in this order.
        /// </summary>
        private const string sLayers = "[{\"Data\":\"Save the Date\",\"ImageSize\":\"36\",\"ImageFont\":\"Great Vibes\",\"ImageColor\":\"#8B4513\",\"ImagehorizonX\":\"50\",\"ImageverticalY\":\"12\",\"ImageFlag\":\"3\"},"
            + "{\"Data\":\"Asha\",\"ImageSize\":\"28\",\"ImageFont\":\"Lato\",\"ImageColor\":\"#333333\",\"ImagehorizonX\":\"40\",\"ImageverticalY\":\"30\",\"ImageFlag\":\"2\"},"
            + "{\"Data\":\"Vikram\",\"ImageSize\":\"28\",\"ImageFont\":\"Lato\",\"ImageColor\":\"#333333\",\"ImagehorizonX\":\"60\",\"ImageverticalY\":\"46\",\"ImageFlag\":\"4\"}]";

        /// <summary>
        /// Casts the named member of a parsed reply to an array and returns its element at vIndex
        /// as an object; a missing member or a non-object element throws, which fails the calling
        /// test.
        /// </summary>
        private static JsonObject Item(JsonObject vObject, string vList, int vIndex)
        {
            return (JsonObject)((JsonArray)vObject[vList])[vIndex];
        }

        /// <summary>Stores a design and answers its id.</summary>
        private static int Store(SaveTheDate vSTD, Wedding vWedding, string vImage, int vTemplate)
        {
            // vTemplate is passed as both of the last two arguments; success is the string "1",
            // and data holds the new id as text, hence the conversion.
            JsonObject oReply = Parse(vSTD.StoreSaveTheDate(vImage, vWedding.EventId, vWedding.HostId, vTemplate, vTemplate));
            Assert.Equal("1", oReply["Success"]);
            return Convert.ToInt32(oReply["data"]);
        }

        [Fact]
        public void TemplatesAndTheirLayersWithTheCouplesNames()
        {
            Wedding oWedding = new Wedding();
            SaveTheDate oSTD = new SaveTheDate();
            JsonObject oMaster = Parse(oSTD.GetSaveTheDateMaster());
            // Six master templates are expected; index 1 is the second, and its id, file name and
            // URL are compared together as one array.
            Assert.Equal(6, ((JsonArray)oMaster["STDMaster"]).Length);
            JsonObject oSecond = Item(oMaster, "STDMaster", 1);
            Assert.Equal(new[] { "2", "std_template_2.png", sMediaURL + "SaveTheDateMaster//std_template_2.png" },
                new[] { oSecond["STDId"], oSecond["STDImage"], oSecond["ImageURL"] });

            // Template 2 opened for this event gives eight layers, and the first four Data values
            // are checked in order.
            JsonArray aLayers = (JsonArray)Parse(oSTD.GetSaveTheDateDateils(2, oWedding.EventId))["STDDetails"];
            Assert.Equal(8, aLayers.Length);
            string[] aData = aLayers.Cast<JsonObject>().Take(4).Select(o => (string)o["Data"]).ToArray();
            Assert.Equal(new[] { "Save the Date", "Asha", "&", "Vikram" }, aData);
            JsonObject oBride = (JsonObject)aLayers[1];
            // The property names are mapped to values in the same order as the expected array;
            // this layer uses Playfair Display, unlike the Lato stored through sLayers.
            Assert.Equal(new[] { "28", "Playfair Display", "#333333", "50", "30", "2" },
                new[] { "ImageSize", "ImageFont", "ImageColor", "ImagehorizonX", "ImageverticalY", "ImageFlag" }.Select(n => oBride[n]));
            // Layer URLs point at the background folder and a file named after the template
            // number, here 2.
            Assert.Equal(sMediaURL + "SaveTheDateBackGround//std_background_2.png", oBride["ImageURL"]);

            SaveTheDateWeb oWeb = new SaveTheDateWeb();
            string sMasterPath = TempFile(), sDetailPath = TempFile();
            // ErrorLog is passed as the assertion message, so a false result shows why it failed.
            Assert.True(oWeb.GetSaveTheDateMaster(sMasterPath), oWeb.ErrorLog);
            XmlDocument oMasterXml = new XmlDocument();
            oMasterXml.Load(sMasterPath);
            // The XML form has one STD node per template, the same six, and its first ImageURL
            // belongs to template 1.
            Assert.Equal(6, oMasterXml.SelectNodes("/STDMaster/STD").Count);
            Assert.Equal(sMediaURL + "SaveTheDateMaster//std_template_1.png", oMasterXml.SelectSingleNode("/STDMaster/STD/ImageURL").InnerText);

            Assert.True(oWeb.GetSaveTheDateDateils(2, oWedding.EventId, sDetailPath), oWeb.ErrorLog);
            XmlDocument oDetailXml = new XmlDocument();
            oDetailXml.Load(sDetailPath);
            XmlNodeList aXmlLayers = oDetailXml.SelectNodes("/STDDetails/STDDetail");
            Assert.Equal(8, aXmlLayers.Count);
            Assert.Equal(new[] { "Save the Date", "Asha", "&", "Vikram" }, aXmlLayers.Cast<XmlNode>().Take(4).Select(n => n["Data"].InnerText));
            // The seventh of the eight layers is checked as well, beyond the first four.
            Assert.Equal("Sample Hall", aXmlLayers[6]["Data"].InnerText);
        }

        [Fact]
        public void StoresADesignWithItsLayers()
        {
            Wedding oWedding = new Wedding();
            SaveTheDate oSTD = new SaveTheDate();
            int iDesign = Store(oSTD, oWedding, "card_" + oWedding.EventId + ".png", 2);
            Assert.True(iDesign > 0);

            JsonObject oStored = Parse(oSTD.StoreSaveTheDateJson(iDesign, sLayers));
            // On success, data echoes the design id as text rather than a count of layers.
            Assert.Equal(new object[] { "1", iDesign.ToString() }, new[] { oStored["Success"], oStored["data"] });

            JsonObject oOpened = Parse(oSTD.GetEventSTDDetails(iDesign, oWedding.EventId));
            JsonArray aLayers = (JsonArray)oOpened["STDDetails"];
            // Opening the design gives back exactly the three stored layers in the order they were
            // sent, not the template's eight.
            Assert.Equal(new[] { "Save the Date", "Asha", "Vikram" }, aLayers.Cast<JsonObject>().Select(o => (string)o["Data"]));
            JsonObject oGroom = (JsonObject)aLayers[2];
            Assert.Equal(new[] { "28", "Lato", "#333333", "60", "46", "4" },
                new[] { "ImageSize", "ImageFont", "ImageColor", "ImagehorizonX", "ImageverticalY", "ImageFlag" }.Select(n => oGroom[n]));
        }

        [Fact]
        public void LayersThatAreNotJsonObjectsAreRefused()
        {
            Wedding oWedding = new Wedding();
            SaveTheDate oSTD = new SaveTheDate();
            int iDesign = Store(oSTD, oWedding, "card.png", 1);

            // A plain sentence is not JSON; the reply has Success "0", and data carries the error
            // text prefixed with the method name.
            JsonObject oNotJson = Parse(oSTD.StoreSaveTheDateJson(iDesign, "Save the Date in gold"));
            Assert.Equal("0", oNotJson["Success"]);
            Assert.StartsWith("StoreSaveTheDateJson :", (string)oNotJson["data"]);

            // The second element is the number 7, not an object, so the call reports failure; yet
            // the first layer, read back below, was stored, so layers before a bad element are
            // kept.
            JsonObject oNotObject = Parse(oSTD.StoreSaveTheDateJson(iDesign, "[{\"Data\":\"Kept\",\"ImageSize\":\"9\",\"ImageFont\":\"Lato\",\"ImageColor\":\"#000\",\"ImagehorizonX\":\"1\",\"ImageverticalY\":\"2\",\"ImageFlag\":\"3\"}, 7]"));
            Assert.Equal("0", oNotObject["Success"]);
            JsonArray aKept = (JsonArray)Parse(oSTD.GetEventSTDDetails(iDesign, oWedding.EventId))["STDDetails"];
            Assert.Equal(new[] { "Kept" }, aKept.Cast<JsonObject>().Select(o => (string)o["Data"]));
        }

        [Fact]
        public void ListsAndOpensTheEventsSavedDesigns()
        {
            Wedding oWedding = new Wedding();
            SaveTheDate oSTD = new SaveTheDate();
            int iFirst = Store(oSTD, oWedding, "first.png", 2);
            int iSecond = Store(oSTD, oWedding, "second.png", 3);
            // Only the second design gets layers; the first has none.
            oSTD.StoreSaveTheDateJson(iSecond, sLayers);

            JsonObject oList = Parse(oSTD.GetSaveTheDate(oWedding.EventId));
            // Designs are listed in the order they were stored.
            Assert.Equal(2, ((JsonArray)oList["STDs"]).Length);
            JsonObject oOne = Item(oList, "STDs", 0), oTwo = Item(oList, "STDs", 1);
            // A stored design's URL uses the SaveTheDate folder plus the event id, e.g. MediaURL +
            // "SaveTheDate//" + EventId + "//first.png", and both flags start at "0".
            Assert.Equal(new[] { iFirst.ToString(), "first.png", sMediaURL + "SaveTheDate//" + oWedding.EventId + "//first.png", "0", "0" },
                new[] { oOne["STDId"], oOne["STDImage"], oOne["ImageURL"], oOne["FavoriteFlag"], oOne["SelectedFlag"] });
            Assert.Equal(new[] { iSecond.ToString(), "second.png" }, new[] { oTwo["STDId"], oTwo["STDImage"] });

            JsonObject oOpened = Parse(oSTD.GetEventSTDDetails(iSecond, oWedding.EventId));
            // STDId in the opened reply is the template number 3 given to Store, not the design
            // id.
            Assert.Equal("3", oOpened["STDId"]);
            Assert.Equal(3, ((JsonArray)oOpened["STDDetails"]).Length);
            Assert.Equal(sMediaURL + "SaveTheDateBackGround//std_background_3.png", Item(oOpened, "STDDetails", 0)["ImageURL"]);

            SaveTheDateWeb oWeb = new SaveTheDateWeb();
            string sPath = TempFile();
            Assert.True(oWeb.GetSaveTheDate(oWedding.EventId, sPath), oWeb.ErrorLog);
            XmlDocument oXml = new XmlDocument();
            oXml.Load(sPath);
            // The XML list uses Datas/Data nodes holding the same ids in the same order.
            Assert.Equal(new[] { iFirst.ToString(), iSecond.ToString() }, oXml.SelectNodes("/Datas/Data/STDId").Cast<XmlNode>().Select(n => n.InnerText));
            Assert.Equal(sMediaURL + "SaveTheDate//" + oWedding.EventId + "//second.png", oXml.SelectNodes("/Datas/Data/ImageURL")[1].InnerText);

            // Without a path, GetSaveTheDate answers JSON for one design, the second one, which
            // was stored later.
            JsonObject oLatest = Parse(oWeb.GetSaveTheDate(oWedding.EventId));
            Assert.Equal(new[] { "second.png", sMediaURL + "SaveTheDate//" + oWedding.EventId + "//second.png" }, new[] { oLatest["STDImage"], oLatest["ImageURL"] });
        }

        [Fact]
        public void AnEventWithoutDesignsGivesEmptyAnswers()
        {
            Wedding oWedding = new Wedding();
            SaveTheDate oSTD = new SaveTheDate();
            // With no designs the list is an empty array rather than a missing member, and opening
            // design 0 answers STDId "0" with no layers.
            Assert.Equal(0, ((JsonArray)Parse(oSTD.GetSaveTheDate(oWedding.EventId))["STDs"]).Length);
            JsonObject oOpened = Parse(oSTD.GetEventSTDDetails(0, oWedding.EventId));
            Assert.Equal("0", oOpened["STDId"]);
            Assert.Equal(0, ((JsonArray)oOpened["STDDetails"]).Length);

            SaveTheDateWeb oWeb = new SaveTheDateWeb();
            string sPath = TempFile();
            // Writing the file still succeeds with nothing to list: the root exists with zero Data
            // children.
            Assert.True(oWeb.GetSaveTheDate(oWedding.EventId, sPath), oWeb.ErrorLog);
            XmlDocument oXml = new XmlDocument();
            oXml.Load(sPath);
            Assert.Equal(0, oXml.SelectNodes("/Datas/Data").Count);
            // The single-design JSON answers an empty STDImage instead of failing.
            Assert.Equal("", Parse(oWeb.GetSaveTheDate(oWedding.EventId))["STDImage"]);
        }

        [Fact]
        public void FavouritesAccumulateAndOnlyTheLastSelectedStays()
        {
            Wedding oWedding = new Wedding();
            SaveTheDate oSTD = new SaveTheDate();
            int iFirst = Store(oSTD, oWedding, "first.png", 1);
            int iSecond = Store(oSTD, oWedding, "second.png", 2);
            int iThird = Store(oSTD, oWedding, "third.png", 3);

            // Favourites are set on the first and third designs, then select is called on the
            // first and after that on the second; every call reports success.
            Assert.Equal("1", Parse(oSTD.StoreSTDFavorite(iFirst, oWedding.EventId))["Success"]);
            Assert.Equal("1", Parse(oSTD.StoreSTDFavorite(iThird, oWedding.EventId))["Success"]);
            Assert.Equal("1", Parse(oSTD.StoreSTDSelect(iFirst, oWedding.EventId))["Success"]);
            Assert.Equal("1", Parse(oSTD.StoreSTDSelect(iSecond, oWedding.EventId))["Success"]);

            JsonArray aDesigns = (JsonArray)Parse(oSTD.GetSaveTheDate(oWedding.EventId))["STDs"];
            // Favourites add up, so both marked designs keep the flag, while selecting the second
            // cleared the first, leaving a single selected design for the event.
            Assert.Equal(new[] { "1", "0", "1" }, aDesigns.Cast<JsonObject>().Select(o => (string)o["FavoriteFlag"]));
            Assert.Equal(new[] { "0", "1", "0" }, aDesigns.Cast<JsonObject>().Select(o => (string)o["SelectedFlag"]));
        }
    }
}
