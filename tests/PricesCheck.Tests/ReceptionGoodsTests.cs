/*
 * Tests goods-reception invoices checked against supplier auto-orders. An invoice header is filled
 * with shop, supplier, number and date, goods are counted by scanning, and counts above a per-good
 * limit are refused. NewInvoice fills the header with the first shop and supplier, and Count
 * enters a count and confirms, returning a screen that shows either the refusal or the updated
 * line. Invoices share the limit, and a closed invoice is uploaded by sync, after which the
 * server's document number shows in the list.
 */
using Device;
using Xunit;

namespace PricesCheck.Tests
{
    public class ReceptionGoodsTests
    {
        // Seed: the shop (client 100) has auto-orders from ПП «Хлібодар» (Хліб 30, Печиво 20) and
        // ТОВ «Галичина-Постач» (Молоко 24, Сир 5.5); suppliers are listed by name, Хлібодар first.
        const string Bread = "4820001000023", Milk = "4820001000016";

        /// <summary>
        /// Picks item 1 in both spinners, which in the supplier spinner is ПП «Хлібодар», and
        /// returns the screen after Next.
        /// </summary>
        static string NewInvoice(Phone phone, string number)
        {
            phone.Run("tap floatingActionButtonRC");
            phone.Run("select spinnerTo 1");
            phone.Run("select spinnerClient 1");
            phone.Run("text editTextInvoiceNumber " + number);
            return phone.Run("tap buttonNext");
        }

        /// <summary>
        /// Types a count into the open count dialog and confirms; a refused value leaves its
        /// message on the returned screen.
        /// </summary>
        static string Count(Phone phone, string value)
        {
            phone.Run("text editTextCount " + value);
            return phone.Run("dialog positive");
        }

        [Fact]
        public void AnInvoiceGetsALineWithinItsAutoOrderAndIsClosedAndUploaded()
        {
            var server = TestPhone.StartServer(out var log);
            var phone = TestPhone.LoggedIn(server);
            phone.Run("tap cvReceptionGoods");
            Assert.Contains("Прихідна накладна №1", phone.Run("tap floatingActionButtonRC"));
            phone.Run("select spinnerTo 1");
            Assert.Contains("ПП «Хлібодар»", phone.Run("select spinnerClient 1"));
            phone.Run("text editTextInvoiceNumber 123");
            phone.Run("tap editTextInvoiceDateSelect");
            Assert.Contains("01.12.2026", phone.Run("date 2026-12-01"));
            Assert.Contains("ПП «Хлібодар» / №123", phone.Run("tap buttonNext"));

            phone.Run("tap buttonScan");
            var dialog = phone.Run("scan " + Bread);
            // The count dialog is pre-filled with the 30 breads of the auto-order.
            Assert.Contains("editTextDocumentCount EditText \"30\"", dialog);
            // 34 is refused against a limit of 33, and 33 is then accepted as the line's count.
            Assert.Contains("Максимально допустима кількість: 33", Count(phone, "34"));
            Assert.Contains("Хліб білий 500 г · Київхліб · 100002 · 33 шт", Count(phone, "33"));

            phone.Run("back");
            phone.Run("long listViewReceptionGoods 0");
            phone.Run("menu fixC");
            // The closed document is named by its invoice number, 123.
            Assert.Contains("\"Документ №123\" закрито", phone.Run("dialog positive"));
            phone.Run("menu home");
            TestPhone.Sync(phone);
            var printed = log.ToString();
            // The server receives supplier 2, the chosen date, number 123 and shop 100 from the
            // seed, and answers with its own id and number ПН-000001.
            Assert.Contains("clients_id=2 invoice_date=2026-12-01 00:00:00 invoice_num=123 object_id=100 -> document_id=1 doc_num=ПН-000001", printed);
            Assert.Contains("nomen_id=2 kilk=33", printed);

            phone.Run("tap cvReceptionGoods");
            phone.Run("text input_password 1111");
            var list = phone.Run("tap btn_login");
            // After a fresh login, the list shows the sent status and the server's number.
            Assert.Contains("[img=status_sent] · ПП «Хлібодар» №123", list);
            Assert.Contains("ПН-000001", list);
            server.Stop();
        }

        [Fact]
        public void CountsOutsideTheRulesAreRefusedAndOtherInvoicesShareTheLimit()
        {
            var server = TestPhone.StartServer();
            var phone = TestPhone.LoggedIn(server);
            phone.Run("tap cvReceptionGoods");
            NewInvoice(phone, "1");
            phone.Run("tap buttonScan");
            // Milk belongs to the other supplier's auto-order, so it is not found on a Хлібодар
            // invoice.
            Assert.Contains("Товар не знайдено", phone.Run("scan " + Milk));
            phone.Run("tap buttonScan");
            phone.Run("scan " + Bread);
            Assert.Contains("Невірне значення кількості: abc", Count(phone, "abc"));
            // 20000 is also above 33, yet the range message is shown, so the range is checked
            // before the limit.
            Assert.Contains("Діапазон введення від -10000 до 10000", Count(phone, "20000"));
            Count(phone, "20");
            phone.Run("tap buttonScan");
            phone.Run("scan " + Bread);
            // A rescan adds to the 20 already counted: 20 + 14 = 34 exceeds 33 and is refused,
            // while 20 + 13 = 33 is accepted.
            Assert.Contains("Максимально допустима кількість: 33", Count(phone, "14"));
            Assert.Contains("100002 · 33 шт", Count(phone, "13"));

            phone.Run("back");
            NewInvoice(phone, "2");
            phone.Run("tap buttonScan");
            // A second invoice shows the 33 counted on the first one, so even 1 more goes over the
            // limit.
            Assert.Contains("editTextOtherCount EditText \"33\"", phone.Run("scan " + Bread));
            Assert.Contains("Максимально допустима кількість: 33", Count(phone, "1"));
            server.Stop();
        }

        [Fact]
        public void AnUnparsableDateKeepsTheHeaderAndARescanKeepsAFractionalQuantity()
        {
            var server = TestPhone.StartServer();
            var phone = TestPhone.LoggedIn(server);
            phone.Run("tap cvReceptionGoods");
            phone.Run("tap floatingActionButtonRC");
            phone.Run("select spinnerTo 1");
            phone.Run("select spinnerClient 1");
            phone.Run("text editTextInvoiceDate abc");
            // With an unparsable date, the picker opens on today's date.
            Assert.Contains("date: " + System.DateTime.Today.ToString("yyyy-MM-dd"), phone.Run("tap editTextInvoiceDateSelect"));
            phone.Run("dialog negative");
            phone.Run("text editTextInvoiceDate ");
            // An empty date raises no error but keeps the header screen open, as Next is still
            // shown.
            var header = phone.Run("tap buttonNext");
            Assert.DoesNotContain("error:", header);
            Assert.Contains("buttonNext", header);

            phone.Run("text editTextInvoiceDate 01.12.2026");
            phone.Run("tap buttonNext");
            phone.Run("tap buttonScan");
            phone.Run("scan " + Bread);
            // 2.5 is typed with a dot, and cancelling the dialog of a later rescan still leaves
            // 2,5 on the line.
            Count(phone, "2.5");
            phone.Run("tap buttonScan");
            phone.Run("scan " + Bread);
            Assert.Contains("100002 · 2,5 шт", phone.Run("dialog negative"));
            server.Stop();
        }

        [Fact]
        public void AnIncompleteInvoiceCannotBeClosedButCanBeDeleted()
        {
            var server = TestPhone.StartServer();
            var phone = TestPhone.LoggedIn(server);
            phone.Run("tap cvReceptionGoods");
            phone.Run("tap floatingActionButtonRC");
            phone.Run("back");
            phone.Run("long listViewReceptionGoods 0");
            // A document with an empty header cannot be closed.
            Assert.Contains("Документ має не заповнені реквізити. Проведення заборонено", phone.Run("menu fixC"));

            phone.Run("long listViewReceptionGoods 0");
            phone.Run("menu removeC");
            var deleted = phone.Run("dialog positive");
            Assert.Contains("Документ видалено", deleted);
            // After deletion, no open document is left in the list.
            Assert.DoesNotContain("status_open", deleted);
            server.Stop();
        }
    }
}
