/*
 * Exercises the monitoring documents on a signed-in phone: a header names up to two rivals and a
 * monitoring type, goods are priced by search or by barcode scan, and a document is closed,
 * deleted or synced. Assertions read the screen text, and after TestPhone.Sync they read the test
 * server's log, which records each uploaded header and record. Only closed documents are expected
 * to upload, and an uploaded document comes back with the server's number and locked fields.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Device;
using Xunit;

namespace PricesCheck.Tests
{
    public class MonitoringTests
    {
        /// <summary>
        /// A barcode the phone's catalogue knows, used with the device's scan command.
        /// </summary>
        const string Milk = "4820001000016";

        // saved from the note field: from a rival field the button only moves the focus on
        static string NewDocument(Phone phone, string rival1, string rival2, string note)
        {
            // A null rival leaves that field empty, giving a header with one rival.
            phone.Run("tap fabAdd");
            if (rival1 != null) phone.Run("text editTextRival1 " + rival1);
            if (rival2 != null) phone.Run("text editTextRival2 " + rival2);
            // Spinner position 1 chooses a monitoring type; Validate treats -1 as none chosen.
            phone.Run("select spinnerTypeMonitoring 1");
            phone.Run("text editTextNotation " + note);
            return phone.Run("tap buttonSaveAndNext");
        }

        [Fact]
        public void DocumentWithTwoRivalsGetsAPricedRecordIsFixedAndUploadedWhileAHeaderWithNoRivalIsRefused()
        {
            // log collects what the server received, so uploads can be checked after the sync.
            var server = TestPhone.StartServer(out var log);
            var phone = TestPhone.LoggedIn(server);
            phone.Run("start PsychologicalDocumensActivity");

            Assert.Contains("toolbarMain Toolbar \"Документ №1\"", phone.Run("tap fabAdd"));
            // Saving an empty header is refused and the pager stays on its first page.
            var refused = phone.Run("tap buttonSaveAndNext");
            Assert.Contains("toast: Ви не вказали назву конкурента", refused);
            Assert.Contains("[page 0 of 2]", refused);
            phone.Run("back");

            var saved = NewDocument(phone, "АТБ", "Сільпо", "вітрина");
            // The refused header still took number 1, so the next one is numbered 2.
            Assert.Contains("toolbarMain Toolbar \"Документ №2\"", saved);
            Assert.Contains("toast: Інформацію успішно збережено", saved);
            Assert.Contains("[page 1 of 2]", saved);
            phone.Run("tap btnSearch");
            phone.Run("text etextSearch Печиво");
            var dialog = phone.Run("item listViewNomens 0");
            Assert.Contains("textViewTitleRival1 TextView \"АТБ\"", dialog);
            Assert.Contains("textViewTitleRival2 TextView \"Сільпо\"", dialog);
            phone.Run("text editTextRival1 40");
            phone.Run("text editTextRival2 39.90");
            // The record line shows both rival prices with comma decimals (40 as 40,00, 39.90 as
            // 39,90) and the good's sale price 41,20.
            Assert.Contains("Печиво вівсяне 300 г · АТБ · 40,00 · Сільпо · 39,90 · Ціна реалізації · 41,20", phone.Run("dialog positive"));

            phone.Run("back");
            // A long press on row 0 asks to close the document; confirming closes it and switches
            // its lamp image.
            phone.Run("long listViewRequest 0");
            var closed = phone.Run("dialog positive");
            Assert.Contains("toast: Документ закрито", closed);
            Assert.Contains("[0] [img=LampOn] · Документ АТБ | Сільпо", closed);
            // The header refused earlier still has a list row at index 1; deleting it leaves only
            // the closed document.
            phone.Run("tap PsychologicalDocumentRow_ButtonDelete 1");
            var deleted = phone.Run("dialog positive");
            Assert.Contains("toast: Документ видалено", deleted);
            Assert.DoesNotContain("[1]", deleted);

            phone.Run("back");
            TestPhone.Sync(phone);
            // The header is sent with its local id 2 and the server answers with central id 1.
            Assert.Contains("note=вітрина block=0 id=2 -> psychological_id_central=1", log.ToString());
            // The record maps rival 1's 40 to price and rival 2's 39.90 to price1, for good 6
            // under central header 1.
            Assert.Matches("recv psychological_records: type_price1=0 price1=39.9 type_price=0 .* price=40 nomen_id=6 psychological_id_central=1 id=1", log.ToString());
            // the row now carries the server's number (1), not the local one (2), and the sent mark
            Assert.Contains("[0] [img=FromBase] · Документ №1 - АТБ | Сільпо", phone.Run("start PsychologicalDocumensActivity"));
            server.Stop();
        }

        [Fact]
        public void ValidationNamesEachMissingFieldOnce()
        {
            var oneRival = new Psychological { Rival1 = "АТБ", Rival2 = "", MonitoringType = 1 };
            // Validate must report the empty second rival once and nothing else, so the arrays
            // compare whole.
            Assert.Equal(new[] { "Не вказано конкурент 2" }, oneRival.Validate(null).Select(r => r.ErrorMessage));
            var noType = new Psychological { Rival1 = "АТБ", Rival2 = "Сільпо", MonitoringType = -1 };
            Assert.Equal(new[] { "Не вказано тип моніторингу" }, noType.Validate(null).Select(r => r.ErrorMessage));
        }

        [Fact]
        public void ScannedGoodIsPricedOnceAndOnlyTheFixedDocumentIsUploadedAndLocked()
        {
            var server = TestPhone.StartServer(out var log);
            var phone = TestPhone.LoggedIn(server);
            phone.Run("start PsychologicalDocumensActivity");
            NewDocument(phone, null, "Сільпо", "полиця");

            phone.Run("tap btnScan");
            // The document has no first rival, so the pricing dialog hides that rival's row.
            var dialog = phone.Run("scan " + Milk);
            Assert.Contains("linearLayoutRival1 LinearLayout [gone]", dialog);
            phone.Run("text editTextRival2 30");
            phone.Run("dialog positive");
            // a second scan of the same good reopens its record with what it holds
            phone.Run("tap btnScan");
            dialog = phone.Run("scan " + Milk);
            // The reopened record shows the saved 30,00 and the good's purchase price 27,10.
            Assert.Contains("editTextRival2 EditText \"30,00\"", dialog);
            Assert.Contains("editTextPurchasePrice EditText \"27,10\"", dialog);
            // Cancelling leaves a single record: no rival 1 price (dashes) and Сільпо at 30,00.
            var records = phone.Run("dialog negative");
            Assert.Contains("[0] [bg=#A5D6A7] · Молоко 2,5% 900 г · --------- · --,-- · Сільпо · 30,00", records);
            Assert.DoesNotContain("[1]", records);
            phone.Run("tap btnScan");
            // A barcode missing from the catalogue only raises a toast.
            Assert.Contains("toast: Товар не знайдено", phone.Run("scan 4820009999999"));

            phone.Run("back");
            NewDocument(phone, "Novus", null, "відкритий");
            phone.Run("back");
            // The list shows newer documents first, so row 1 is the полиця document, which is
            // closed here while Novus stays open.
            phone.Run("long listViewRequest 1");
            phone.Run("dialog positive");
            Assert.DoesNotContain("Підтвердженя закриття", phone.Run("long listViewRequest 1")); // closed once only

            phone.Run("back");
            TestPhone.Sync(phone);
            // Only the closed document is uploaded, exactly once; the open Novus one stays local.
            Assert.Single(Regex.Matches(log.ToString(), "recv psychological:"));
            Assert.Contains("note=полиця", log.ToString());
            var list = phone.Run("start PsychologicalDocumensActivity");
            Assert.Contains("[0] [img=LampOff] · Документ Novus | ", list);
            Assert.Contains("[1] [img=FromBase] · Документ №1 -  | Сільпо", list);

            var header = phone.Run("item listViewRequest 1");
            // A document that came from the server is read-only: fields are disabled, saving is
            // hidden, and the goods tab loses its search.
            Assert.Contains("editTextRival2 EditText \"Сільпо\" [disabled]", header);
            Assert.Contains("buttonSaveAndNext Button \"Зберегти\" [gone]", header);
            Assert.Contains("layoutSearch LinearLayout [gone]", phone.Run("tab 1"));
            server.Stop();
        }
    }
}
