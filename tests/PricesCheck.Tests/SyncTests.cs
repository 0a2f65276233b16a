/*
 * Tests the sync layer at two levels: a NetPacket of typed TLV values saved to bytes and loaded
 * back, and full phone syncs against a test server. The phone-level tests also cover downloading
 * an offered update and reporting a server that cannot be reached. Before sync is started from the
 * drawer, they point Configuration.SyncHost and Port at the server.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using MileZa.Shared.Synchronization;
using Xunit;

namespace PricesCheck.Tests
{
    public class SyncTests
    {
        [Fact]
        public void EveryTlvKindSurvivesAPacketRoundTrip()
        {
            // One value of each TLV kind is saved and then loaded into a packet made with another
            // channel, so the checks show that Load restores the channel and every value.
            var sent = new NetPacket(TypeChannel.Data);
            var timestamp = new TTimestamp { mValue = new DateTime(2026, 12, 13, 17, 45, 30, 250) };
            sent.mData.AddRange(new TLV[] { new TUInt16(65000), new TInt32(-123456), new TDouble(19.99), new TString("Ґаздиня «Їжак»"), timestamp });
            byte[] wire = sent.Save();

            var received = new NetPacket(TypeChannel.EOF);
            received.Load(wire, wire.Length);

            Assert.Equal(TypeChannel.Data, received.Channel());
            Assert.Equal(65000, ((TUInt16)received.mData[0]).mValue);
            Assert.Equal(-123456, ((TInt32)received.mData[1]).mValue);
            // Doubles are compared exactly, so the value must come through the bytes without
            // rounding.
            Assert.Equal(19.99, ((TDouble)received.mData[2]).mValue);
            Assert.Equal("Ґаздиня «Їжак»", ((TString)received.mData[3]).mValue);
            // The timestamp carries milliseconds, so they must be kept too.
            Assert.Equal(timestamp.mValue, ((TTimestamp)received.mData[4]).mValue);
        }

        [Fact]
        public void FullSyncLoadsTheReferenceDataAndNamesTheShop()
        {
            var server = TestPhone.StartServer();
            var phone = TestPhone.Synced(server);

            var drawer = phone.Run("menu home");
            Assert.Contains("Магазин №1 «Центральний»", drawer);
            Assert.DoesNotContain("Не проводилася", drawer);
            using (var connection = TestPhone.Configuration.DBConnection)
            {
                connection.Open();
                using var command = connection.CreateCommand();
                command.CommandText = "select (select count(*) from nomens) || ' ' || (select count(*) from barcodes) || ' ' || (select count(*) from users) || ' ' || (select count(*) from revision)";
                // These are the counts of goods, barcodes, users and revisions loaded by the sync.
                Assert.Equal("6 5 2 2", command.ExecuteScalar());
            }
            server.Stop();
        }

        [Fact]
        public void UpdateOfferedByTheServerIsReceivedAndInstalled()
        {
            var serverData = TestPhone.NewFolder("server");
            var server = TestPhone.StartServer(serverData);
            // A file in the server's updates folder is offered as a newer version.
            File.WriteAllText(Path.Combine(serverData, "updates", "pricescheck-2.apk"), "new version");
            var phone = TestPhone.Start();
            phone.Run("dialog positive");
            TestPhone.Configuration.SyncHost = "127.0.0.1";
            TestPhone.Configuration.Port = (ushort)server.Port;
            phone.Run("menu home");
            phone.Run("menu ic_update");
            phone.Run("dialog positive");

            // The device must fire an install intent, and the downloaded file must have the same
            // contents.
            Assert.Contains("intent:", phone.Run("wait"));
            Assert.Equal("new version", File.ReadAllText(Path.Combine(TestPhone.Configuration.UpdatesPath, "pricescheck-2.apk")));
            server.Stop();
        }

        [Fact]
        public void SyncWithNoServerReportsTheConnectionError()
        {
            // Binding port 0 picks a free port, and stopping the listener leaves nothing listening
            // there, so the connection is refused.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int closedPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var phone = TestPhone.Start();
            phone.Run("dialog positive");
            TestPhone.Configuration.SyncHost = "127.0.0.1";
            TestPhone.Configuration.Port = (ushort)closedPort;
            phone.Run("menu home");
            phone.Run("menu ic_update");
            phone.Run("dialog positive");

            var screen = phone.Run("wait");
            // The error names host and port and is followed by the sync failure message.
            Assert.Contains("Помилка підключення до: 127.0.0.1:" + closedPort, screen);
            Assert.Contains("Сталася помилка підчас синхронізації!", screen);
        }
    }
}
