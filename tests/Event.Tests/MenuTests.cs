/*
 * Exercises the option catalogues and the per-occasion menu, drink and dress-code services against
 * a test database, with each test building its own Wedding and occasions and then asserting on the
 * JSON, XML or table replies. The private helpers turn a JSON reply into a list of field values or
 * its Success code, read a guest choice's Status straight from guest_menu or guest_drink, and seed
 * guests and their choices with direct inserts. Across the tests a Success of "1" means the change
 * was made, "0" means the input JSON could not be used, and "2" means a removal was refused.
 */
using System;
using System.Collections.Generic;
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
    /// <summary>Option catalogues, occasion menus / drinks / dress codes and guests' choices.</summary>
    public class MenuTests
    {
        /// <summary>The values of one field of every entry of a list in the reply.</summary>
        private static List<string> Values(string vJson, string vList, string vField)
        {
            // Reads the named array from the parsed reply and takes one field from each object in
            // order, so callers can pair two fields of the same entry by index. The cast to string
            // expects each field to be held as text, which is why ids are compared as "1", "4" and
            // so on.
            return ((JsonArray)Parse(vJson)[vList]).Cast<JsonObject>().Select(o => (string)o[vField]).ToList();
        }

        private static string Success(string vJson)
        {
            // The reply's Success field as text; the tests compare it against "1", "0" or "2".
            return (string)Parse(vJson)["Success"];
        }

        private static int MenuChoiceStatus(int vUserId, int vOccId, int vMenuId)
        {
            // Status of one guest's menu choice, read from the table rather than through the
            // service, so a test can see whether a removal or check marked the choice. Choices
            // seeded by AddGuest are expected to read 0, and choices the service has invalidated
            // read 1.
            return Convert.ToInt32(TestDb.Scalar("SELECT Status FROM guest_menu WHERE User_Id = @p0 AND OccId = @p1 AND MenuId = @p2", vUserId, vOccId, vMenuId));
        }

        private static int DrinkChoiceStatus(int vUserId, int vOccId, int vDrinkId)
        {
            // Drink counterpart of MenuChoiceStatus, reading guest_drink with the same three keys.
            return Convert.ToInt32(TestDb.Scalar("SELECT Status FROM guest_drink WHERE User_Id = @p0 AND OccId = @p1 AND DrinkId = @p2", vUserId, vOccId, vDrinkId));
        }

        /// <summary>A guest of the wedding who answered the occasion (1 attending) and picked a menu and/or drink (0 = none).</summary>
        private static int AddGuest(Wedding vWedding, int vOccId, int vGuestStatus, int vMenuId, int vDrinkId)
        {
            // Each guest gets a unique name, so tests that add several guests to one wedding do
            // not collide.
            int iGuest = vWedding.AddUser(TestDb.Unique("Guest"), 4, 4, 0);
            // The answer row is what makes the guest count as attending; the refusal tests rely on
            // a status of 1 here.
            TestDb.Insert("INSERT INTO guest_occasion (Occ_Id, Event_Id, User_Id, Guest_Status) VALUES (@p0, @p1, @p2, @p3)", vOccId, vWedding.EventId, iGuest, vGuestStatus);
            // A menu id of 0 seeds no menu choice, so a guest can attend without having chosen
            // anything.
            if (vMenuId > 0)
            {
                // Status is left out, so the row starts with whatever the table supplies, which
                // the tests expect to be 0.
                TestDb.Insert("INSERT INTO guest_menu (User_Id, OccId, MenuId) VALUES (@p0, @p1, @p2)", iGuest, vOccId, vMenuId);
            }
            if (vDrinkId > 0)
            {
                TestDb.Insert("INSERT INTO guest_drink (User_Id, OccId, DrinkId) VALUES (@p0, @p1, @p2)", iGuest, vOccId, vDrinkId);
            }
            // The new user's id, used by later Status lookups and by extra choice inserts.
            return iGuest;
        }

        private static int NewOccasion(Wedding vWedding, string vName)
        {
            // Each occasion is dated sixty days from today, so it is always in the future when the
            // test runs.
            return vWedding.AddOccasion(vName, DateTime.Today.AddDays(60), 0, 0);
        }

        /// <summary>
        /// Checks the fixed master lists: table types, menus, drinks, and dress codes split by
        /// gender.
        /// </summary>
        [Fact]
        public void OptionCataloguesListTheMasterRows()
        {
            EventMgntXMLJson oJson = new EventMgntXMLJson();
            string sTables = oJson.TableTypeJson();
            // Looks up the position of id "1" in the id list and reads the name at the same
            // position. If the id is missing, IndexOf returns -1 and the indexer throws, failing
            // the test.
            Assert.Equal("Round", Values(sTables, "TableType", "TableTypeName")[Values(sTables, "TableType", "TableTypeId").IndexOf("1")]);

            string sMenus = oJson.GetMenuTypeJson();
            Assert.Equal("Gluten Free", Values(sMenus, "Menu", "MenuType")[Values(sMenus, "Menu", "MenuId").IndexOf("4")]);
            string sDrinks = oJson.GetDrinkTypeJson();
            Assert.Equal("Juice", Values(sDrinks, "Drinks", "DrinkType")[Values(sDrinks, "Drinks", "DrinkId").IndexOf("2")]);

            string sDress = oJson.GetDressCodeJson();
            // Each dress code appears under one gender's list only, so men's and women's codes are
            // asserted in both directions.
            Assert.Contains("Black Tie", Values(sDress, "ManDressCode", "DressCode"));
            Assert.DoesNotContain("Evening Gown", Values(sDress, "ManDressCode", "DressCode"));
            Assert.Contains("Evening Gown", Values(sDress, "WomanDressCode", "DressCode"));
            Assert.DoesNotContain("Black Tie", Values(sDress, "WomanDressCode", "DressCode"));

            // The same dress master read as a DataTable; its gender column is spelled DresType.
            DataTable dtDress = new EventMgnt().GetDressMaster();
            // Single also asserts that "Evening Gown" occurs exactly once in the master.
            DataRow drGown = dtDress.Rows.Cast<DataRow>().Single(r => Convert.ToString(r["DressCode"]) == "Evening Gown");
            Assert.Equal("Woman", Convert.ToString(drGown["DresType"]));
            Assert.Contains(dtDress.Rows.Cast<DataRow>(), r => Convert.ToString(r["DressCode"]) == "Black Tie" && Convert.ToString(r["DresType"]) == "Man");
        }

        [Fact]
        public void ShowsWhatAnOccasionOffers()
        {
            // Assigns two menus, two drinks and two dress codes, then reads them back through each
            // reply shape: JSON per kind, a combined JSON list with flags, and an XML file.
            Wedding oWedding = new Wedding();
            int iOcc = NewOccasion(oWedding, "Sangeet");
            EventMgntXMLJson oJson = new EventMgntXMLJson();
            // Ids are passed as one underscore-separated string, so "1_3" assigns menus 1 and 3.
            Assert.Equal("1", Success(oJson.StoreOccMenu(iOcc, "1_3")));
            Assert.Equal("1", Success(oJson.StoreOccDrink(iOcc, "2_5")));
            // "2_6" holds one man's code and one woman's code; the reply splits them into Man and
            // Woman lists.
            Assert.Equal("1", Success(oJson.StoreOccDress(iOcc, "2_6")));

            string sMenu = oJson.GetOccMenu(iOcc);
            Assert.Equal(new[] { "1", "3" }, Values(sMenu, "Menu", "MenuId"));
            Assert.Equal(new[] { "Vegetarian", "Vegan" }, Values(sMenu, "Menu", "MenuType"));
            Assert.All(Values(sMenu, "Menu", "OccId"), s => Assert.Equal(iOcc.ToString(), s));
            Assert.Equal(new[] { "Juice", "Champagne" }, Values(oJson.GetOccDrink(iOcc), "Drinks", "DrinkType"));
            string sDress = oJson.GetOccDressCode(iOcc);
            Assert.Equal(new[] { "Lounge Suit" }, Values(sDress, "Man", "DressCode"));
            Assert.Equal(new[] { "6" }, Values(sDress, "Woman", "DressCodeId"));
            Assert.Equal(new[] { "Cocktail Dress" }, Values(sDress, "Woman", "DressCode"));

            // Unlike GetOccMenu, this lists every master menu with SelectedFlag "1" on the
            // assigned ones.
            string sBoth = oJson.GetOccManuDrink(oWedding.EventId, iOcc);
            List<string> lMenuIds = Values(sBoth, "Menu", "MenuId"), lMenuFlags = Values(sBoth, "Menu", "SelectedFlag");
            // All five master menus are listed, whether assigned or not.
            Assert.Equal(5, lMenuIds.Count);
            // Keeps the ids whose flag at the same index is "1", so the assigned ones come back as
            // 1 and 3.
            Assert.Equal(new[] { "1", "3" }, lMenuIds.Where((s, i) => lMenuFlags[i] == "1"));
            List<string> lDrinkIds = Values(sBoth, "Drink", "DrinkId"), lDrinkFlags = Values(sBoth, "Drink", "SelectedFlag");
            Assert.Equal(new[] { "2", "5" }, lDrinkIds.Where((s, i) => lDrinkFlags[i] == "1"));

            // The occasion id goes into the file name, so runs for different occasions write to
            // different files.
            string sPath = Path.Combine(Path.GetTempPath(), "g3_occmenudrink_" + iOcc + ".xml");
            Assert.True(new EventMgntXMLWeb().GetOccManuDrinkXML(oWedding.EventId, iOcc, sPath));
            XmlDocument oDoc = new XmlDocument();
            oDoc.Load(sPath);
            Assert.Equal(new[] { "Vegetarian", "Vegan" }, oDoc.SelectNodes("/Master/Menus/Menu[SelectedFlag='1']/MenuName").Cast<XmlNode>().Select(n => n.InnerText));
            Assert.Equal(new[] { "Juice", "Champagne" }, oDoc.SelectNodes("/Master/Drinks/Drink[SelectedFlag='1']/DrinkName").Cast<XmlNode>().Select(n => n.InnerText));
            // Of the five menus, two are selected, so 5 - 2 = 3 carry flag 0.
            Assert.Equal(3, oDoc.SelectNodes("/Master/Menus/Menu[SelectedFlag='0']").Count);
            File.Delete(sPath);
        }

        [Fact]
        public void AssignsMenusAndDrinksReplacingTheEarlierSelection()
        {
            // Shows that StoreOccMenu and StoreOccDrink replace the whole set rather than adding
            // to it, and that the batch call both adds to and removes from occasions.
            Wedding oWedding = new Wedding();
            int iOcc = NewOccasion(oWedding, "Haldi"), iOcc2 = NewOccasion(oWedding, "Reception");
            EventMgntXMLJson oJson = new EventMgntXMLJson();
            oJson.StoreOccMenu(iOcc, "1_2");
            Assert.Equal("1", Success(oJson.StoreOccMenu(iOcc, "4_1_5")));
            // Both sides are sorted because only the set of ids is asserted, not the order the
            // reply uses.
            Assert.Equal(new[] { "4", "1", "5" }.OrderBy(s => s), Values(oJson.GetOccMenu(iOcc), "Menu", "MenuId").OrderBy(s => s));
            oJson.StoreOccDrink(iOcc, "1_2");
            Assert.Equal("1", Success(oJson.StoreOccDrink(iOcc, "3")));
            Assert.Equal(new[] { "3" }, Values(oJson.GetOccDrink(iOcc), "Drinks", "DrinkId"));
            // A single "0" clears every drink from the occasion instead of assigning a drink with
            // id 0.
            Assert.Equal("1", Success(oJson.StoreOccDrink(iOcc, "0")));
            Assert.Empty(Values(oJson.GetOccDrink(iOcc), "Drinks", "DrinkId"));

            // The four lists are menus to add, drinks to add, menus to remove and drinks to
            // remove; each object names its occasion, so one call can touch several occasions of
            // the event.
            string sReply = oJson.AddRemoveOccMenuAndDrink(
                "[{\"occid\":" + iOcc2 + ",\"menuid\":2},{\"occid\":" + iOcc2 + ",\"menuid\":3}]",
                "[{\"occid\":" + iOcc2 + ",\"drinkid\":6}]",
                "[{\"occid\":" + iOcc + ",\"menuid\":4}]",
                "[]", oWedding.EventId);
            Assert.Equal("1", Success(sReply));
            Assert.Equal(new[] { "2", "3" }, Values(oJson.GetOccMenu(iOcc2), "Menu", "MenuId"));
            Assert.Equal(new[] { "6" }, Values(oJson.GetOccDrink(iOcc2), "Drinks", "DrinkId"));
            // The third list removed menu 4 from the first occasion, while the additions went to
            // the second.
            Assert.DoesNotContain("4", Values(oJson.GetOccMenu(iOcc), "Menu", "MenuId"));
        }

        // Text that is not JSON, or an object without its id, is answered with Success "0".
        [Fact]
        public void JsonThatDoesNotParseAnswersZero()
        {
            Wedding oWedding = new Wedding();
            EventMgntXMLJson oJson = new EventMgntXMLJson();
            // The first list is cut off mid-object, so it cannot be parsed.
            Assert.Equal("0", Success(oJson.AddRemoveOccMenuAndDrink("[{\"occid\":", "[]", "[]", "[]", oWedding.EventId)));
            Assert.Equal("0", Success(oJson.CheckIsMenuAndDrinkAssigned("[]", "not json", oWedding.EventId)));
            int iOcc = NewOccasion(oWedding, "Cocktail");
            string sNoId = "[{\"occid\":" + iOcc + "}]";
            // The object lacks its drinkid, so it is answered with "0" just as unparseable text
            // is.
            Assert.Equal("0", Success(oJson.AddRemoveOccMenuAndDrink("[]", sNoId, "[]", "[]", oWedding.EventId)));
            Assert.Equal("0", Success(oJson.CheckIsMenuAndDrinkAssigned(sNoId, "[]", oWedding.EventId)));
            // The rejected drink list left the occasion with no drinks.
            Assert.Empty(Values(oJson.GetOccDrink(iOcc), "Drinks", "DrinkId"));
        }

        [Fact]
        public void GuardedAddAndRemoveOfMenusAndDrinks()
        {
            Wedding oWedding = new Wedding();
            int iOcc = NewOccasion(oWedding, "Mehndi");
            EventMgntXMLJson oJson = new EventMgntXMLJson();
            // The third argument is 0 to add one id and 1 to remove it; with no guests, every add
            // and removal here succeeds.
            Assert.Equal("1", Success(oJson.StoreOccMenuNew(iOcc, 1, 0, oWedding.EventId)));
            Assert.Equal("1", Success(oJson.StoreOccDrinkNew(iOcc, 4, 0, oWedding.EventId)));
            // Menu and drink lists with a flag for each; "2_3" and "5_6" join menus 1 and drink 4
            // added above.
            Assert.Equal("1", Success(oJson.StoreOccMenuDrinkNew(iOcc, "2_3", "5_6", 0, 0, oWedding.EventId)));
            Assert.Equal(new[] { "1", "2", "3" }, Values(oJson.GetOccMenu(iOcc), "Menu", "MenuId"));
            Assert.Equal(new[] { "4", "5", "6" }, Values(oJson.GetOccDrink(iOcc), "Drinks", "DrinkId"));

            // With nobody attending or choosing, the pre-removal check passes with "1".
            string sCheck = oJson.CheckIsMenuAndDrinkAssigned("[{\"occid\":" + iOcc + ",\"menuid\":3}]", "[{\"occid\":" + iOcc + ",\"drinkid\":6}]", oWedding.EventId);
            Assert.Equal("1", Success(sCheck));

            Assert.Equal("1", Success(oJson.StoreOccMenuNew(iOcc, 3, 1, oWedding.EventId)));
            Assert.Equal("1", Success(oJson.StoreOccDrinkNew(iOcc, 6, 1, oWedding.EventId)));
            // Removes menu 2 and drink 5 in one call, leaving only menu 1 and drink 4.
            Assert.Equal("1", Success(oJson.StoreOccMenuDrinkNew(iOcc, "2", "5", 1, 1, oWedding.EventId)));
            Assert.Equal(new[] { "1" }, Values(oJson.GetOccMenu(iOcc), "Menu", "MenuId"));
            Assert.Equal(new[] { "4" }, Values(oJson.GetOccDrink(iOcc), "Drinks", "DrinkId"));
            // With nobody attending, the last menu and drink go too.
            Assert.Equal("1", Success(oJson.StoreOccMenuNew(iOcc, 1, 1, oWedding.EventId)));
            Assert.Equal("1", Success(oJson.StoreOccDrinkNew(iOcc, 4, 1, oWedding.EventId)));
            Assert.Empty(Values(oJson.GetOccMenu(iOcc), "Menu", "MenuId"));
            Assert.Empty(Values(oJson.GetOccDrink(iOcc), "Drinks", "DrinkId"));
        }

        // A menu or drink that a guest chose, or the last one of an occasion with attending guests, is refused.
        [Fact]
        public void RemovalOfAChosenMenuIsRefusedWithItsName()
        {
            // The refusal tests: menu 2 is chosen by an attending guest, and drink 3 is the only
            // drink while that guest attends.
            Wedding oWedding = new Wedding();
            int iOcc = NewOccasion(oWedding, "Cocktails");
            EventMgntXMLJson oJson = new EventMgntXMLJson();
            oJson.StoreOccMenu(iOcc, "1_2");
            oJson.StoreOccDrink(iOcc, "3");
            AddGuest(oWedding, iOcc, 1, 2, 0);

            // Removing a chosen menu is refused with "2" and a message in the data field.
            string sReply = oJson.StoreOccMenuNew(iOcc, 2, 1, oWedding.EventId);
            Assert.Equal("2", Success(sReply));
            Assert.Equal("Menu is already selected by User", (string)Parse(sReply)["data"]);
            // Menu 1 is unchosen, but one request removing both menus is refused as a whole, so
            // neither goes.
            Assert.Equal("2", Success(oJson.StoreOccMenuDrinkNew(iOcc, "1_2", "", 1, 0, oWedding.EventId)));
            Assert.Equal(new[] { "1", "2" }, Values(oJson.GetOccMenu(iOcc), "Menu", "MenuId"));
            // Drink 3 is nobody's choice but the occasion's last drink while a guest attends.
            Assert.Equal("2", Success(oJson.StoreOccDrinkNew(iOcc, 3, 1, oWedding.EventId)));
            // The refused removal left drink 3 in place.
            Assert.Equal(new[] { "3" }, Values(oJson.GetOccDrink(iOcc), "Drinks", "DrinkId"));

            string sCheck = oJson.CheckIsMenuAndDrinkAssigned(
                "[{\"occid\":" + iOcc + ",\"menuid\":1},{\"occid\":" + iOcc + ",\"menuid\":2}]",
                "[{\"occid\":" + iOcc + ",\"drinkid\":3}]", oWedding.EventId);
            // The check returns "2" and lists each blocked entry by id and name.
            Assert.Equal("2", Success(sCheck));
            // Menu 1 is nobody's choice, but removing both would leave the attending guest no menu.
            Assert.Equal(new[] { "1", "2" }, Values(sCheck, "Menus", "MenuId"));
            // Menu names come from the master: 1 is Vegetarian and 2 is Non-Vegetarian.
            Assert.Equal(new[] { "Vegetarian", "Non-Vegetarian" }, Values(sCheck, "Menus", "MenuName"));
            Assert.Equal(new[] { "Wine" }, Values(sCheck, "Drinks", "DrinkName"));

            // Nobody chose them, but one request may not remove every menu or drink while a guest attends.
            int iOcc2 = NewOccasion(oWedding, "Sundowner");
            oJson.StoreOccMenu(iOcc2, "1_3");
            oJson.StoreOccDrink(iOcc2, "3_4");
            AddGuest(oWedding, iOcc2, 1, 0, 0);
            // Removing both of its menus at once is refused even though nobody chose either.
            Assert.Equal("2", Success(oJson.StoreOccMenuDrinkNew(iOcc2, "1_3", "", 1, 0, oWedding.EventId)));
            Assert.Equal("2", Success(oJson.StoreOccMenuDrinkNew(iOcc2, "", "3_4", 0, 1, oWedding.EventId)));
            Assert.Equal(new[] { "1", "3" }, Values(oJson.GetOccMenu(iOcc2), "Menu", "MenuId"));
            Assert.Equal(new[] { "3", "4" }, Values(oJson.GetOccDrink(iOcc2), "Drinks", "DrinkId"));
            sCheck = oJson.CheckIsMenuAndDrinkAssigned("[]",
                "[{\"occid\":" + iOcc2 + ",\"drinkid\":3},{\"occid\":" + iOcc2 + ",\"drinkid\":4}]", oWedding.EventId);
            // The check reports both drinks when the request would remove every drink.
            Assert.Equal(new[] { "3", "4" }, Values(sCheck, "Drinks", "DrinkId"));
        }

        [Fact]
        public void WithdrawingInvalidatesTheGuestsChoices()
        {
            // Shows that invalidating a menu or drink marks every guest choice of it with Status 1
            // and takes it off the occasion.
            Wedding oWedding = new Wedding();
            int iOcc = NewOccasion(oWedding, "Brunch");
            EventMgntXMLJson oJson = new EventMgntXMLJson();
            oJson.StoreOccMenu(iOcc, "1_2_3");
            oJson.StoreOccDrink(iOcc, "1_2");
            // Both guests chose menu 1; Anna chose drink 1 and Ben chose drink 2.
            int iAnna = AddGuest(oWedding, iOcc, 1, 1, 1), iBen = AddGuest(oWedding, iOcc, 1, 1, 2);

            // Invalidating menu 1 marks both guests' choices of it, since both held it.
            Assert.Equal("1", Success(oJson.OccMenuStatusInValid(iOcc, 1)));
            Assert.Equal(1, MenuChoiceStatus(iAnna, iOcc, 1));
            Assert.Equal(1, MenuChoiceStatus(iBen, iOcc, 1));
            Assert.Equal("1", Success(oJson.OccDrinkStatusInValid(iOcc, 2)));
            Assert.Equal(1, DrinkChoiceStatus(iBen, iOcc, 2));
            // Invalidating drink 2 leaves Anna's drink 1 choice unmarked.
            Assert.Equal(0, DrinkChoiceStatus(iAnna, iOcc, 1));

            // Gives Anna a second menu, 3, that only she holds.
            TestDb.Insert("INSERT INTO guest_menu (User_Id, OccId, MenuId) VALUES (@p0, @p1, 3)", iAnna, iOcc);
            // The per-guest check on a menu nobody else holds marks Anna's choice and succeeds.
            Assert.Equal("1", Success(oJson.CheckOccMenu(iAnna, iOcc, 3)));
            Assert.Equal(1, MenuChoiceStatus(iAnna, iOcc, 3));
            Assert.Equal("1", Success(oJson.checkOccDrink(iAnna, iOcc, 1)));
            Assert.Equal(1, DrinkChoiceStatus(iAnna, iOcc, 1));
            // By now menus 1 and 3 are gone, leaving menu 2 only.
            Assert.Equal(new[] { "2" }, Values(oJson.GetOccMenu(iOcc), "Menu", "MenuId"));
            // Drink 2 was invalidated and drink 1 was checked for its only holder, so no drink is
            // left.
            Assert.Empty(Values(oJson.GetOccDrink(iOcc), "Drinks", "DrinkId"));
        }

        // A menu held by another guest is left alone.
        [Fact]
        public void CheckOccMenuLeavesAMenuOthersHold()
        {
            // Both guests chose menu 1, so the per-guest check for Anna is refused.
            Wedding oWedding = new Wedding();
            int iOcc = NewOccasion(oWedding, "Dinner");
            EventMgntXMLJson oJson = new EventMgntXMLJson();
            oJson.StoreOccMenu(iOcc, "1_2");
            int iAnna = AddGuest(oWedding, iOcc, 1, 1, 0);
            AddGuest(oWedding, iOcc, 1, 1, 0);

            string sReply = oJson.CheckOccMenu(iAnna, iOcc, 1);
            Assert.Equal("2", Success(sReply));
            Assert.Equal("Allocated to Other User", (string)Parse(sReply)["data"]);
            // The refused check leaves Anna's choice unmarked and keeps both menus on the
            // occasion.
            Assert.Equal(0, MenuChoiceStatus(iAnna, iOcc, 1));
            Assert.Equal(new[] { "1", "2" }, Values(oJson.GetOccMenu(iOcc), "Menu", "MenuId"));
        }

        // The forced removals invalidate the guests' choices on that occasion.
        [Fact]
        public void ForcedRemovalInvalidatesChoicesOnThatOccasion()
        {
            // The "Yes" calls remove entries even when guests chose them, marking those choices
            // invalid instead of refusing.
            Wedding oWedding = new Wedding();
            int iOcc = NewOccasion(oWedding, "Garden Party");
            EventMgntXMLJson oJson = new EventMgntXMLJson();
            oJson.StoreOccMenu(iOcc, "1_2_3");
            oJson.StoreOccDrink(iOcc, "1_2_3");
            int iAnna = AddGuest(oWedding, iOcc, 1, 1, 1);
            // Anna holds menu 1 and drink 1 from AddGuest, plus menu 2 and drink 2 from these
            // inserts.
            TestDb.Insert("INSERT INTO guest_menu (User_Id, OccId, MenuId) VALUES (@p0, @p1, 2)", iAnna, iOcc);
            TestDb.Insert("INSERT INTO guest_drink (User_Id, OccId, DrinkId) VALUES (@p0, @p1, 2)", iAnna, iOcc);

            Assert.Equal("1", Success(oJson.DelOccMenuYes(iOcc, 1, oWedding.EventId)));
            Assert.Equal(1, MenuChoiceStatus(iAnna, iOcc, 1));
            Assert.Equal("1", Success(oJson.DelOccDrinkYes(iOcc, 1, oWedding.EventId)));
            Assert.Equal(1, DrinkChoiceStatus(iAnna, iOcc, 1));
            // The combined call takes underscore-separated lists, here a single menu 2 and a
            // single drink 2.
            Assert.Equal("1", Success(oJson.DelOccMenuDrinkYes(iOcc, "2", "2", oWedding.EventId)));
            Assert.Equal(1, MenuChoiceStatus(iAnna, iOcc, 2));
            Assert.Equal(1, DrinkChoiceStatus(iAnna, iOcc, 2));
            // Menus 1 and 2 and drinks 1 and 2 were forced off, so only id 3 of each remains.
            Assert.Equal(new[] { "3" }, Values(oJson.GetOccMenu(iOcc), "Menu", "MenuId"));
            Assert.Equal(new[] { "3" }, Values(oJson.GetOccDrink(iOcc), "Drinks", "DrinkId"));
        }

        [Fact]
        public void NamedEntriesOfOneOccasion()
        {
            // Free-text menus and drinks, created with a name and the host's id instead of a
            // master id, and scoped to one occasion.
            Wedding oWedding = new Wedding();
            int iOcc = NewOccasion(oWedding, "Lunch"), iOther = NewOccasion(oWedding, "Supper");
            EventMgntXMLJson oJson = new EventMgntXMLJson();
            Assert.Equal("1", Success(oJson.StoreOccMenuNew(iOcc, "Paneer Tikka", oWedding.HostId)));
            Assert.Equal("1", Success(oJson.StoreOccMenuNew(iOcc, "Dal Makhani", oWedding.HostId)));
            Assert.Equal("1", Success(oJson.StoreOccMenuNew(iOther, "Biryani", oWedding.HostId)));
            Assert.Equal("1", Success(oJson.StoreOccDrinkNew(iOcc, "Lassi", oWedding.HostId)));
            Assert.Equal("1", Success(oJson.StoreOccDrinkNew(iOcc, "Chai", oWedding.HostId)));

            string sMenus = oJson.GetOccMenuDataByOccId(iOcc);
            // The reply field is spelled ManuName; entries come back in the order they were
            // stored.
            Assert.Equal(new[] { "Paneer Tikka", "Dal Makhani" }, Values(sMenus, "Menus", "ManuName"));
            List<string> lMenuIds = Values(sMenus, "Menus", "OccMenuId");
            // The row id from the reply, not the name, picks the entry to rename or delete.
            Assert.Equal("1", Success(oJson.UpdateOccMenuNew(int.Parse(lMenuIds[0]), iOcc, "Malai Tikka", oWedding.HostId)));
            Assert.Equal("1", Success(oJson.DeleteOccMenuNew(int.Parse(lMenuIds[1]), iOcc, oWedding.HostId)));
            Assert.Equal(new[] { "Malai Tikka" }, Values(oJson.GetOccMenuDataByOccId(iOcc), "Menus", "ManuName"));
            // The other occasion's entry is untouched by edits to the first.
            Assert.Equal(new[] { "Biryani" }, Values(oJson.GetOccMenuDataByOccId(iOther), "Menus", "ManuName"));

            List<string> lDrinkIds = Values(oJson.GetOccDrinkDataByOccId(iOcc), "Drinks", "OccDrinkId");
            Assert.Equal("1", Success(oJson.UpdateOccDrinkNew(int.Parse(lDrinkIds[0]), iOcc, "Mango Lassi", oWedding.HostId)));
            Assert.Equal("1", Success(oJson.DeleteOccDrinkNew(int.Parse(lDrinkIds[1]), iOcc, oWedding.HostId)));
            string sDrinks = oJson.GetOccDrinkDataByOccId(iOcc);
            Assert.Equal(new[] { "Mango Lassi" }, Values(sDrinks, "Drinks", "DrinkName"));
            Assert.Equal(new[] { iOcc.ToString() }, Values(sDrinks, "Drinks", "OccId"));
        }

        [Fact]
        public void EventWideNamedMenusAndDrinks()
        {
            // A second wedding provides an entry outside the event, to show that event-wide reads
            // and edits stay inside one event.
            Wedding oWedding = new Wedding(), oOtherWedding = new Wedding();
            int iOcc = NewOccasion(oWedding, "Day One"), iOcc2 = NewOccasion(oWedding, "Day Two");
            EventMgntXMLJson oJson = new EventMgntXMLJson();
            oJson.StoreOccMenuNew(iOcc, "Paneer Tikka", 1);
            oJson.StoreOccMenuNew(iOcc2, "Paneer Tikka", 1);
            oJson.StoreOccMenuNew(iOcc2, "Biryani", 1);
            oJson.StoreOccMenuNew(NewOccasion(oOtherWedding, "Elsewhere"), "Paneer Pakora", 1);
            oJson.StoreOccDrinkNew(iOcc, "Mango Lassi", 1);
            oJson.StoreOccDrinkNew(iOcc2, "Mango Lassi", 1);
            oJson.StoreOccDrinkNew(iOcc2, "Masala Chai", 1);

            // Duplicate names across occasions collapse to one, and the list is alphabetical even
            // though Paneer Tikka was stored first.
            Assert.Equal(new[] { "Biryani", "Paneer Tikka" }, Values(oJson.GetOccMenuNew(oWedding.EventId), "Menus", "ManuName"));
            Assert.Equal(new[] { "Mango Lassi", "Masala Chai" }, Values(oJson.GetOccDrinkNew(oWedding.EventId), "Drinks", "DrinkName"));
            // The search is case-insensitive: "paneer" matches Paneer Tikka but not the other
            // wedding's Paneer Pakora.
            Assert.Equal(new[] { "Paneer Tikka" }, Values(oJson.GetOccMenuSearch(oWedding.EventId, "paneer"), "Menus", "ManuName"));
            Assert.Equal(new[] { "Masala Chai" }, Values(oJson.GetOccDrinkSearch(oWedding.EventId, "chai"), "Drinks", "DrinkName"));
            Assert.Empty(Values(oJson.GetOccMenuSearch(oWedding.EventId, "sushi"), "Menus", "ManuName"));

            // Renames by old name on every occasion of the event; the first occasion shows the new
            // name.
            Assert.Equal("1", Success(oJson.UpdateOccasionMenuAll(oWedding.EventId, "Malai Tikka", 1, "Paneer Tikka")));
            Assert.Equal(new[] { "Malai Tikka" }, Values(oJson.GetOccMenuDataByOccId(iOcc), "Menus", "ManuName"));
            // Deleting by name removes it from both occasions, while the other wedding's entry
            // stays.
            Assert.Equal("1", Success(oJson.DeleteOccMenuAll(oWedding.EventId, "Malai Tikka", 1)));
            Assert.Equal(new[] { "Biryani" }, Values(oJson.GetOccMenuNew(oWedding.EventId), "Menus", "ManuName"));
            Assert.Equal(new[] { "Paneer Pakora" }, Values(oJson.GetOccMenuNew(oOtherWedding.EventId), "Menus", "ManuName"));

            Assert.Equal("1", Success(oJson.UpdateOccasionDrinkAll(oWedding.EventId, "Sweet Lassi", 1, "Mango Lassi")));
            Assert.Equal(new[] { "Sweet Lassi" }, Values(oJson.GetOccDrinkDataByOccId(iOcc), "Drinks", "DrinkName"));
            Assert.Equal("1", Success(oJson.DeleteOccDrinkAll(oWedding.EventId, "Masala Chai", 1)));
            // Mango Lassi was renamed on both occasions and Masala Chai deleted, so one distinct
            // name remains.
            Assert.Equal(new[] { "Sweet Lassi" }, Values(oJson.GetOccDrinkNew(oWedding.EventId), "Drinks", "DrinkName"));
        }

        [Fact]
        public void SetsAnOccasionsDressCodesReplacingTheOldOnes()
        {
            // Shows that StoreOccDress replaces the earlier pair and that invalidating a dress
            // code removes it.
            Wedding oWedding = new Wedding();
            int iOcc = NewOccasion(oWedding, "Ball");
            EventMgntXMLJson oJson = new EventMgntXMLJson();
            Assert.Equal("1", Success(oJson.StoreOccDress(iOcc, "1_5")));
            // Replaces codes 1 and 5; 4 is the man's Traditional Sherwani and 8 the woman's
            // Traditional Saree.
            Assert.Equal("1", Success(oJson.StoreOccDress(iOcc, "4_8")));
            string sDress = oJson.GetOccDressCode(iOcc);
            Assert.Equal(new[] { "Traditional Sherwani" }, Values(sDress, "Man", "DressCode"));
            Assert.Equal(new[] { "Traditional Saree" }, Values(sDress, "Woman", "DressCode"));
            // Called on the database helper directly, which returns a bool rather than a JSON
            // reply.
            Assert.True(new EventMgntDBHelper().OccDressStatusInValid(iOcc, 4));
            Assert.Empty(Values(oJson.GetOccDressCode(iOcc), "Man", "DressCode"));
        }
    }
}
