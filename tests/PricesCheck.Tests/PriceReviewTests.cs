/*
 * Exercises price-review documents on the emulated phone: creating one, scanning goods by camera
 * or through the hand-scanner text field, changing quantities, closing, deleting and uploading by
 * sync. OpenNewDocument and Scan wrap the command sequences the tests repeat, and every assertion
 * reads the screen text returned by Phone.Run. The server log captured by StartServer shows what a
 * sync delivered. The extern alias lets the Server type of the server assembly be named next to
 * the test's own types.
 */
extern alias syncserver;
using Xunit;
using Server = syncserver::SyncServer.Server;

namespace PricesCheck.Tests
{
    public class PriceReviewTests
    {
        /// <summary>
        /// Logs in, opens the price-review section and creates a document, which a fresh server
        /// must number 1.
        /// </summary>
        static Device.Phone OpenNewDocument(Server server)
        {
            var phone = TestPhone.LoggedIn(server);
            phone.Run("tap cvPriceReview");
            Assert.Contains("\"Документ №1\"", phone.Run("tap FAB_NewDocument"));
            return phone;
        }

        /// <summary>
        /// Puts the code into the device scanner and taps the scan button, returning the screen
        /// after the tap, where the new row, toasts and dialogs show.
        /// </summary>
        static string Scan(Device.Phone phone, string code)
        {
            phone.Run("scan " + code);
            return phone.Run("tap scanButton");
        }

        [Fact]
        public void ScannedItemGetsItsQuantityAndTheClosedDocumentIsUploadedBySync()
        {
            var server = TestPhone.StartServer(out var log);
            var phone = OpenNewDocument(server);

            var scanned = Scan(phone, "4820001000016");
            // A first scan adds a green row with quantity 0 and plays the scan sound.
            Assert.Contains("[0] [bg=#A5D6A7] · [img=ic_scan_qr_white_24dp] · Молоко 2,5% 900 г · 100001 · 32,5 грн · Кількість: 0", scanned);
            Assert.Contains("sound: scan.wav", scanned);
            // Scanning the same code again must not add a second row.
            Assert.DoesNotContain("[1]", Scan(phone, "4820001000016"));
            phone.Run("item documentsListView 0");
            // Each push adds one, so two pushes take the quantity from 0 to 2 once the dialog is
            // confirmed.
            phone.Run("tap PushButton");
            phone.Run("tap PushButton");
            Assert.Contains("Кількість: 2", phone.Run("dialog positive"));

            phone.Run("back");
            phone.Run("long PriceReviewsListView 0");
            phone.Run("menu menuEditDictionary");
            // Once the document is closed, a long press opens no action mode and its scan button
            // is hidden.
            var closed = phone.Run("dialog positive");
            Assert.Contains("\"Документ №1\" закрито", closed);
            Assert.Contains("[img=ic_cloud_done_white_24dp] · Документ №1", closed);
            Assert.DoesNotContain("action mode", phone.Run("long PriceReviewsListView 0"));
            Assert.Contains("scanButton AppCompatButton \"Сканувати\" [invisible]", phone.Run("item PriceReviewsListView 0"));
            phone.Run("back");

            phone.Run("back");
            // Sync uploads the closed document with its one record of quantity 2, as the server
            // log shows.
            TestPhone.Sync(phone);
            Assert.Contains("recv pricereview: local_pricereview_id=1", log.ToString());
            Assert.Contains("recv pricereview_recs: local_pricereview_id=1 nomen_id=1 quantity=2", log.ToString());
            phone.Run("tap cvPriceReview");
            phone.Run("text input_password 1111");
            // After logging in again with password 1111, the list shows the uploaded icon.
            Assert.Contains("[img=ic_cloud_upload_black_24dp] · Документ №1", phone.Run("tap btn_login"));
            server.Stop();
        }

        [Fact]
        public void CameraScanFindsBarcodesWeighedGoodsAndPricesAndReportsUnknownCodes()
        {
            var server = TestPhone.StartServer();
            var phone = OpenNewDocument(server);
            // With the sound off, no sound line may appear in any later screen.
            TestPhone.Configuration.ScanSound = false;

            var unknown = Scan(phone, "4820009999999");
            Assert.Contains("toast: Товар не знайдено", unknown);
            Assert.DoesNotContain("[0]", unknown);

            // Weighed goods: the scale's code starts with the nomen code.
            var weighed = Scan(phone, "2210010012506");
            Assert.Contains("[0] [bg=#A5D6A7] · [img=ic_scan_qr_white_24dp] · Сир Гауда ваговий · 221001", weighed);
            Assert.DoesNotContain("sound:", weighed);

            // A price in the barcode equal to the shelf price asks nothing; a different one suggests one tag.
            Assert.DoesNotContain("dialog", Scan(phone, "1000010032500"));
            var repriced = Scan(phone, "1000010024000");
            // The differing price is flagged in orange and a quantity of 1 is proposed; accepting
            // it sets the milk row to 1.
            Assert.Contains("outPrice TextView \"32,5 грн\" [bg=#FF7043]", repriced);
            Assert.Contains("QuantityEdit TextView \"1\"", repriced);
            Assert.Contains("Молоко 2,5% 900 г · 100001 · 32,5 грн · Кількість: 1", phone.Run("dialog positive"));

            // A promo item opens the dialog with the promo price and no quantity buttons.
            var promo = Scan(phone, "1000020019990");
            Assert.Contains("outPrice TextView \"19,99 грн\" [bg=#FFE6B3]", promo);
            Assert.Contains("Ціна акційна", promo);
            Assert.Contains("PushButton Button \"+\" [disabled]", promo);
            // Cancelling the promo dialog adds no row at index 3.
            Assert.DoesNotContain("[3]", phone.Run("dialog negative"));
            server.Stop();
        }

        [Fact]
        public void HandScannerAddsItemsAndRowsAndOpenDocumentsCanBeDeleted()
        {
            var server = TestPhone.StartServer();
            var phone = TestPhone.LoggedIn(server);
            // With the hand scanner on, the scan button is hidden and codes come in through the
            // text field, each ending in \n.
            TestPhone.Configuration.BluetoothScan = true;
            phone.Run("tap cvPriceReview");
            var editor = phone.Run("tap FAB_NewDocument");
            Assert.Contains("scanButton AppCompatButton \"Сканувати\" [invisible]", editor);

            phone.Run("text barcode_text_send 4820001000061\\n");
            var added = phone.Run("text barcode_text_send 2810020007501\\n");
            // The newest row is on top: the weighed sausage from the second code is row 0, and
            // only it is green.
            Assert.Contains("[0] [bg=#A5D6A7] · [img=ic_scan_qr_white_24dp] · Ковбаса Лікарська вагова · 281002", added);
            Assert.Contains("[1] [img=ic_scan_qr_white_24dp] · Печиво вівсяне 300 г · 100006", added);
            Assert.DoesNotContain("sound:", added);

            // Deleting row 0 removes only the sausage and keeps the biscuits.
            phone.Run("long documentsListView 0");
            phone.Run("menu deleteDoc");
            var left = phone.Run("dialog positive");
            Assert.DoesNotContain("Ковбаса", left);
            Assert.Contains("Печиво", left);

            phone.Run("back");
            phone.Run("long PriceReviewsListView 0");
            phone.Run("menu menuClearDictionary");
            // Deleting the open document from the list leaves the empty-list text.
            var deleted = phone.Run("dialog positive");
            Assert.Contains("\"Документ №1\" видалено", deleted);
            Assert.Contains("NoRecords TextView \"Немає документів\"\n", deleted);
            server.Stop();
        }
    }
}
