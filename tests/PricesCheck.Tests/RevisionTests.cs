/*
 * Tests stock revisions pulled from the server: a revision is opened, goods are counted per
 * storage place, rows are deleted, and the counts are sent back, which also releases the revision
 * on the server. Count scans a good and saves its count at a place, while ServerCounts reads what
 * the server stored straight from its SQLite file, so the tests check the data the server received
 * and not only the phone's toast. Other tests cover a locked revision, a server that never
 * answers, and a failed send whose counts remain for a retry against a restarted server over the
 * same data folder.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Device;
using Microsoft.Data.Sqlite;
using Xunit;

namespace PricesCheck.Tests
{
    public class RevisionTests
    {
        const string Milk = "4820001000016", Biscuits = "4820001000061";

        /// <summary>Scans a good in the open revision and saves the count at spinner place N.</summary>
        static string Count(Phone phone, string barcode, string quantity, int place)
        {
            phone.Run("tap buttonScan");
            Assert.Contains("spinnerPlaces", phone.Run("scan " + barcode));
            phone.Run("text editTextCount " + quantity);
            phone.Run("select spinnerPlaces " + place);
            return phone.Run("dialog positive");
        }

        /// <summary>
        /// Returns one "nomen place count" string per row stored for revision 1 in server.db inside
        /// serverData.
        /// </summary>
        static List<string> ServerCounts(string serverData)
        {
            var rows = new List<string>();
            using var connection = new SqliteConnection("Data Source=" + Path.Combine(serverData, "server.db"));
            connection.Open();
            using var command = connection.CreateCommand();
            command.CommandText = "select nomen_id || ' ' || rev_place_id || ' ' || new_kilk from rev_place_kilk where revision_id = 1";
            using var reader = command.ExecuteReader();
            while (reader.Read())
                rows.Add(reader.GetString(0));
            return rows;
        }

        [Fact]
        public void PulledRevisionIsCountedOnTwoPlacesAndSentWhileALockedOneIsRefused()
        {
            var serverData = TestPhone.NewFolder("server");
            var server = TestPhone.StartServer(out var log, serverData);
            var phone = TestPhone.LoggedIn(server);

            var list = phone.Run("start RevisionDocumensActivity");
            Assert.Contains("№1 Молочний відділ", list);
            Assert.Contains("№2 Напої", list);
            phone.Run("item RevisionDocumentsList 0");
            Assert.Contains("EditRevisionDocumentActivity \"Документ №1\"", phone.Run("wait"));

            // The first count puts 5 milk at place 1.
            Assert.Contains("Молоко 2,5% 900 г · Код: · 100001 · 5,000 шт · Склад", Count(phone, Milk, "5", 1));
            // the same good on the same place: its row is replaced by the new total, no second row
            var counted = Count(phone, Milk, "3", 1);
            Assert.Contains("100001 · 8,000 шт · Склад", counted);
            Assert.DoesNotContain("5,000 шт · Склад", counted);
            Assert.Contains("Печиво вівсяне 300 г · Код: · 100006 · 2,000 шт · Торговий зал", Count(phone, Biscuits, "2", 0));

            phone.Run("back");
            phone.Run("long RevisionDocumentsList 0");
            phone.Run("menu deleteAction");
            Assert.Contains("Відвантажити документ?", phone.Screen());
            phone.Run("dialog positive");
            Assert.Contains("toast: Документ відвантажено", phone.Run("wait"));
            var held = ServerCounts(serverData);
            // Spinner place 1 arrives as rev_place_id 2 and place 0 as 1: milk (nomen 1) holds 5 +
            // 3 = 8 and biscuits (nomen 6) hold 2.
            Assert.Contains("1 2 8.0", held);
            Assert.Contains("6 1 2.0", held);
            // The server log shows that the revision is released once its counts arrive.
            Assert.Contains("revision 1: counts received, freed", log.ToString());

            // Opening the second revision is refused as locked, and the phone stays on the list.
            phone.Run("item RevisionDocumentsList 1");
            var refused = phone.Run("wait");
            Assert.Contains("Документ заблокованно", refused);
            Assert.Contains("== RevisionDocumensActivity", refused);

            phone.Run("dialog positive");
            phone.Run("back");
            // On the main screen, the revisions card asks for a license.
            Assert.Contains("Щоб отримати доступ до платного контенту потрібно придбати ліцензію", phone.Run("tap cvRevisions"));
            server.Stop();
        }

        [Fact]
        public void AShortCodeStartingWith22IsSearchedAsABarcodeAndADotDecimalCountsUnderADotCulture()
        {
            var server = TestPhone.StartServer();
            var phone = TestPhone.LoggedIn(server);
            phone.Run("start RevisionDocumensActivity");
            phone.Run("item RevisionDocumentsList 0");
            phone.Run("wait");
            phone.Run("tap buttonScan");
            // A short code with the same leading 22 as the scale codes is looked up as a plain
            // barcode and must not crash.
            var shortCode = phone.Run("scan 22123456");
            Assert.DoesNotContain("CRASH", shortCode);
            Assert.Contains("Товар не знайдено", shortCode);

            CultureInfo.CurrentCulture = new CultureInfo("en-US"); // a device whose decimal separator is a dot
            // Under en-US, the typed 1.5 is stored as one and a half and shown as 1.500.
            Assert.Contains("100001 · 1.500 шт", Count(phone, Milk, "1.5", 1));
            CultureInfo.CurrentCulture = new CultureInfo("uk-UA");
            server.Stop();
        }

        [Fact]
        public void PullWaitsOnASilentServerBehindAProgressDialogWhileTheScreenStaysLive()
        {
            var server = TestPhone.StartServer();
            var phone = TestPhone.LoggedIn(server);
            phone.Run("start RevisionDocumensActivity");
            // The real server is stopped, and a listener that accepts connections but never
            // answers takes its place.
            server.Stop();
            var silent = new TcpListener(IPAddress.Loopback, 0);
            silent.Start();
            TestPhone.Configuration.Port = (ushort)((IPEndPoint)silent.LocalEndpoint).Port;
            // The timer stops the listener after 15 s, so the pull cannot hang the test if the
            // stop below is never reached.
            using var unblock = new Timer(_ => silent.Stop(), null, 15000, Timeout.Infinite);
            // The pull is still waiting, so the returned screen shows the progress dialog.
            Assert.Contains("Триває завантаження...", phone.Run("item RevisionDocumentsList 0"));
            // Stopping the listener ends the connection, so the pull fails and the revision is
            // reported as locked.
            silent.Stop();
            Assert.Contains("Документ заблокованно", phone.Run("wait"));
        }

        [Fact]
        public void ChosenRowsAreDeletedAndCountsOfAFailedSendStayForTheNextSend()
        {
            var serverData = TestPhone.NewFolder("server");
            var server = TestPhone.StartServer(serverData);
            var phone = TestPhone.LoggedIn(server);
            phone.Run("start RevisionDocumensActivity");
            phone.Run("item RevisionDocumentsList 0");
            phone.Run("wait");
            Count(phone, Milk, "4", 1);
            Count(phone, Biscuits, "1", 1);
            // The weighed cheese is the newest row, so it is row 0 and green.
            Assert.Contains("[0] [bg=#A5D6A7] · Сир Гауда ваговий", Count(phone, "2210010012506", "1", 1));
            phone.Run("long listView 0");
            // A long press selects row 0 and a tap on row 1 adds it, choosing the cheese and the
            // biscuits.
            Assert.Contains("action mode \"Вибрано 2\"", phone.Run("item listView 1"));
            phone.Run("menu menu_delete");
            var left = phone.Run("dialog positive");
            Assert.DoesNotContain("Сир", left);
            Assert.DoesNotContain("Печиво", left);
            Assert.Contains("4,000 шт · Склад", left);
            phone.Run("back");
            // With the server stopped, the next send fails.
            server.Stop();

            phone.Run("long RevisionDocumentsList 0");
            phone.Run("menu deleteAction");
            phone.Run("dialog positive");
            Assert.Contains("toast: Сталася помилка підчас відвантаження документу!", phone.Run("wait"));
            phone.Run("item RevisionDocumentsList 0"); // the selection stays after a failed send: a tap clears it
            // The counted milk is still there after the failed send.
            Assert.Contains("4,000 шт · Склад", phone.Run("item RevisionDocumentsList 0"));

            // A new server over the same data folder is started, and the configuration is pointed
            // at its port.
            server = TestPhone.StartServer(serverData);
            TestPhone.Configuration.Port = (ushort)server.Port;
            phone.Run("back");
            phone.Run("long RevisionDocumentsList 0");
            phone.Run("menu deleteAction");
            phone.Run("dialog positive");
            Assert.Contains("toast: Документ відвантажено", phone.Run("wait"));
            // The retried send stores milk at place 2 with 4.0.
            Assert.Contains("1 2 4.0", ServerCounts(serverData));
            server.Stop();
        }
    }
}
