/*
 * Drives the pre-check screens of the emulated phone end to end. An order is built from a scanned
 * text payload and its lines are filled by scanning goods, while a free bill is filled by scanning
 * and by search. Each test starts its own sync server and logged-in phone, sends device commands
 * through Run and checks the screen text that each command returns. The QR shown for a document is
 * saved by the device as a PGM image and decoded with ZXing.Net in SavedQr, so the tests compare
 * the encoded payload itself.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Device;
using Xunit;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;

namespace PricesCheck.Tests
{
    public class PrecheckTests
    {
        [Fact]
        public void ScannedOrderGetsItsLinesIsPreparedByScanningAndItsWebShopQrGivesThePayloadBack()
        {
            var server = TestPhone.StartServer();
            var phone = TestPhone.LoggedIn(server);
            phone.Run("start PrechecksActivity");
            phone.Run("menu BarcodePrecheck");
            // The first payload is refused with a format toast, so the menu item is chosen again
            // before the accepted payload is scanned.
            Assert.Contains("toast: Невірний формат штрих-коду", phone.Run("scan AB;5004;"));
            phone.Run("menu BarcodePrecheck");
            // The accepted order is listed as unposted and is named by the text before the first
            // semicolon of the payload.
            Assert.Contains("[0] [img=unposted] · Замовлення №AB", phone.Run("scan AB;5004-1,5;5001-2;"));

            var order = phone.Run("item ExciseStampsListView 0");
            Assert.Contains("\"Замовлення #AB\"", order);
            // The lines keep the payload order, with ordered quantities 1,5 and 2 and nothing
            // given out yet.
            Assert.Contains("[0] Сир Гауда ваговий · 221001 · 289,00 грн · Зам.: 1,5 кг · Від.: 0 кг", order);
            Assert.Contains("[1] Молоко 2,5% 900 г · 100001 · 32,50 грн · Зам.: 2 шт · Від.: 0 шт", order);

            phone.Run("scan 4820001000016");
            // Scanning the milk opens a count dialog that shows the ordered 2.
            Assert.Contains("edtOrderedCount TextView \"Замовлено: 2\"", phone.Run("tap scanButton"));
            phone.Run("text countEdit 2");
            var prepared = phone.Run("dialog positive");
            // Giving out the full ordered 2 turns the line green, and the sum is 2 × 32,50 =
            // 65,00.
            Assert.Contains("[1] [bg=#A5D6A7] · Молоко 2,5% 900 г · 100001 · 32,50 грн · Зам.: 2 шт · Від.: 2 шт", prepared);
            Assert.Contains("Сума: 65,00 грн", prepared);
            phone.Run("scan 2210010015006");
            phone.Run("tap scanButton");
            // a phone whose decimal separator is a dot, as when the app comes back straight to this screen
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            phone.Run("text countEdit 1,5");
            // The sum becomes 65,00 + 1,5 × 289,00 = 498,50, printed with a dot under en-US, which
            // shows the comma input was still read as one and a half.
            Assert.Contains("Сума: 498.50 грн", phone.Run("dialog positive"));
            // CurrentCulture is restored so that later steps and text checks use the Ukrainian
            // comma again.
            CultureInfo.CurrentCulture = new CultureInfo("uk-UA");

            // replace chosen, the search closed without a pick: a later scan deletes no line
            phone.Run("long listView 0");
            phone.Run("menu menu_delete");
            phone.Run("dialog negative");
            phone.Run("scan 4820001000016");
            phone.Run("tap scanButton");
            // The count dialog for the rescanned milk is cancelled, and both lines must still be
            // listed.
            var kept = phone.Run("dialog negative");
            Assert.Contains("Сир Гауда ваговий", kept);
            Assert.Contains("Молоко 2,5% 900 г", kept);

            phone.Run("back");
            phone.Run("long ExciseStampsListView 0");
            // The QR menu of an order offers the web-shop button, which the bill test shows is
            // absent for a bill.
            Assert.Contains("internetMagazineButton Button", phone.Run("menu menuQrDocument"));
            Assert.Contains("qrCodeImageView ImageView [bitmap=1300x1300]", phone.Run("tap internetMagazineButton"));
            // The web-shop QR encodes exactly the payload the order was scanned from.
            Assert.Equal("AB;5004-1,5;5001-2;", SavedQr(phone));
            server.Stop();
        }

        [Fact]
        public void BillCountsRepeatedAndWeighedGoodsGoesToTheTillAndIsDeleted()
        {
            var server = TestPhone.StartServer();
            var phone = TestPhone.LoggedIn(server);
            phone.Run("start PrechecksActivity");
            Assert.Contains("== PrecheckActivity \"Чек #1\"", phone.Run("tap FAB_NewDocument"));
            phone.Run("scan 4820001000016");
            phone.Run("tap scanButton");
            phone.Run("scan 4820001000016");
            phone.Run("tap scanButton");
            phone.Run("scan 2210010012506");
            phone.Run("tap scanButton");
            phone.Run("scan 2210010005006");
            phone.Run("tap scanButton");
            // A truncated code that starts like the cheese code finds nothing, and so does an
            // unknown full barcode; neither adds a row.
            phone.Run("scan 22100100");
            Assert.Contains("toast: Товар не знайдено", phone.Run("tap scanButton"));
            phone.Run("scan 4820009999999");
            var bill = phone.Run("tap scanButton");
            // Two milk scans merge into one line of 2 and the two scale codes add up to 1,75 kg on
            // the cheese line, so the sum is 65,00 + 1,75 × 289,00 = 65,00 + 505,75 = 570,75.
            Assert.Contains("[0] Молоко 2,5% 900 г · 100001 · 32,50 грн · Кількість: 2 шт", bill);
            Assert.Contains("[1] Сир Гауда ваговий · 221001 · 289,00 грн · Кількість: 1,75 кг", bill);
            Assert.DoesNotContain("[2]", bill);
            Assert.Contains("toast: Товар не знайдено", bill);
            Assert.Contains("Сума: 570,75 грн", bill);
            phone.Run("tap searchButton");
            phone.Run("text search_input Печиво");
            // A good picked from search is added as a new line with quantity 1.
            Assert.Contains("[2] Печиво вівсяне 300 г · 100006 · 41,20 грн · Кількість: 1 шт", phone.Run("item search_list_view 0"));

            Assert.Contains("[0] [img=unposted] · Чек №1", phone.Run("back"));
            phone.Run("long ExciseStampsListView 0");
            var qr = phone.Run("menu menuQrDocument");
            Assert.DoesNotContain("internetMagazineButton", qr);
            // The bill's QR lists each line as nomen code, dash and quantity, in line order, after
            // a leading ** field.
            Assert.Equal("**;100001-2;221001-1,75;100006-1;", SavedQr(phone));
            phone.Run("dialog negative");

            phone.Run("long ExciseStampsListView 0");
            phone.Run("menu menuClearDictionary");
            // Deleting the only document leaves the empty-list text; carriage returns are stripped
            // before matching so the check does not depend on line endings.
            var deleted = phone.Run("dialog positive");
            Assert.Contains("видалено", deleted);
            Assert.Contains("NoRecords TextView \"Немає документів\"\n", deleted.Replace("\r", ""));
            server.Stop();
        }

        /// <summary>Saves the shown QR as the device's PGM and reads it with ZXing.Net.</summary>
        static string SavedQr(Phone phone)
        {
            var file = Path.Combine(TestPhone.NewFolder("qr"), "qr.pgm");
            phone.Run("save qrCodeImageView " + file);
            var bytes = File.ReadAllBytes(file);
            // The header is read as ASCII from the first 32 bytes and split on newlines, so it
            // must be three lines separated by a single \n, with no comment lines and all within
            // 32 bytes: magic, "width height" and the maximum grey value.
            var header = Encoding.ASCII.GetString(bytes, 0, 32).Split('\n');
            var size = header[1].Split(' ').Select(int.Parse).ToArray();
            // The header length is the three lines plus their three newlines; for this 1300x1300
            // image the size line "1300 1300" alone adds 9 characters.
            var headerLength = header[0].Length + header[1].Length + header[2].Length + 3;
            var pixels = bytes.Skip(headerLength).ToArray();
            // Each pixel is one byte read as 8-bit grey with no row padding, so the remainder must
            // hold width × height bytes.
            var source = new RGBLuminanceSource(pixels, size[0], size[1], RGBLuminanceSource.BitmapFormat.Gray8);
            // HybridBinarizer thresholds the grey image before QRCodeReader decodes it, and Text
            // is the encoded payload string.
            return new QRCodeReader().decode(new BinaryBitmap(new HybridBinarizer(source))).Text;
        }
    }
}
