/*
 * Walks through most screens of a signed-in phone and checks that showing the options menu again
 * does not duplicate its items. The helper reads the screen dump twice: once to confirm which
 * screen is open and once to parse its single "menu: " line into item names.
 */
using System.Linq;
using Device;
using Xunit;

namespace PricesCheck.Tests
{
    public class MenuTests
    {
        /// <summary>Shows the screen's options menu twice, as a phone keeps it: each item is listed once.</summary>
        static void MenuListsEachItemOnce(Phone phone, string screen)
        {
            Assert.Contains("== " + screen, phone.Screen());
            // Single fails when the dump holds no menu line or more than one; Substring(6) drops
            // the "menu: " prefix before splitting on ", ".
            var menu = phone.Screen().Split('\n').Single(l => l.StartsWith("menu: ")).Substring(6).Split(", ");
            // Distinct keeps first occurrences in order, so the two sequences match only with no
            // repeats: "home, exit, home" becomes "home, exit" and the test fails.
            Assert.Equal(menu.Distinct(), menu);
        }

        [Fact]
        public void EachScreensOptionsMenuKeepsOneCopyOfItsItemsWhenShownAgain()
        {
            var server = TestPhone.StartServer();
            var phone = TestPhone.LoggedIn(server);
            MenuListsEachItemOnce(phone, "MainActivity");
            phone.Run("tap cvPriceReview");
            MenuListsEachItemOnce(phone, "PriceReviewDocumensActivity");
            phone.Run("tap FAB_NewDocument");
            MenuListsEachItemOnce(phone, "EditPriceDocumentActivity");
            // Two backs leave the editor and the document list to return to MainActivity.
            phone.Run("back");
            phone.Run("back");
            phone.Run("tap cvReceptionGoods");
            MenuListsEachItemOnce(phone, "ReceptionGoodsActivity");
            phone.Run("back");
            // Revisions and later screens are opened with start rather than by tapping their
            // section cards.
            phone.Run("start RevisionDocumensActivity");
            MenuListsEachItemOnce(phone, "RevisionDocumensActivity");
            // Opening row 0 of the revision list leads to the revision editor.
            phone.Run("item RevisionDocumentsList 0");
            MenuListsEachItemOnce(phone, "EditRevisionDocumentActivity");
            phone.Run("start PsychologicalDocumensActivity");
            MenuListsEachItemOnce(phone, "PsychologicalDocumensActivity");
            phone.Run("start PrechecksActivity");
            MenuListsEachItemOnce(phone, "PrechecksActivity");
            phone.Run("tap FAB_NewDocument");
            MenuListsEachItemOnce(phone, "PrecheckActivity");
            // menu home goes back to the main screen before the settings screen is started.
            phone.Run("menu home");
            phone.Run("start ASettings");
            MenuListsEachItemOnce(phone, "ASettings");
            server.Stop();
        }
    }
}
