/*
 * Tests the NetProto client over TCP. The first test runs a whole session against the test sync
 * server: login, upload, remote size, resumed download, server-side pack and unpack, and logout.
 * The second uses a bare listener that answers a download with its 4-byte size split across two
 * writes, checking that the client keeps reading until the whole size has arrived before taking
 * the file bytes.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using MileZa.Shared.Synchronization;
using Xunit;

namespace PricesCheck.Tests
{
    public class NetProtoTests
    {
        [Fact]
        public void FileSentToTheServerComesBackWholeAndAWrongPasswordIsRefused()
        {
            var server = TestPhone.StartServer();
            var folder = TestPhone.NewFolder("netproto");
            var original = Path.Combine(folder, "report.txt");
            // 'ї' takes two bytes in UTF-8, so the file holds 6000 bytes, larger than one small
            // buffer.
            File.WriteAllText(original, new string('ї', 3000));
            var proto = new NetProto();
            proto.ConnectToHost("127.0.0.1", (ushort)server.Port);

            // Any nonzero status means refusal; the correct password must still work on the same
            // connection.
            Assert.NotEqual(0, proto.Login("ivanenko", "wrong"));
            Assert.Equal(0, proto.Login("ivanenko", "secret1"));
            Assert.Equal(0, proto.FileToServer(original, "report.txt", 0));
            int size = 0;
            Assert.Equal(0, proto.GetRemoteFileSize("report.txt", ref size));
            Assert.Equal(new FileInfo(original).Length, size);

            var fetched = Path.Combine(folder, "fetched.txt");
            // The local file is seeded with the first 1000 bytes, so downloading from offset 1000
            // must append exactly the rest to rebuild the original.
            File.WriteAllBytes(fetched, File.ReadAllBytes(original)[..1000]);
            Assert.Equal(0, proto.FileToClient("report.txt", fetched, 1000));
            Assert.Equal(File.ReadAllBytes(original), File.ReadAllBytes(fetched));

            // Pack and unpack report the server's status, a failure included
            Assert.Equal(0, proto.FilePack("report.txt", "report.zip"));
            Assert.Equal(0, proto.FileUnpack("report.zip", "unpacked"));
            Assert.NotEqual(0, proto.FilePack("missing.txt", "missing.zip"));
            Assert.NotEqual(0, proto.FileUnpack("missing.zip", "unpacked"));
            Assert.Equal(0, proto.Logout());
            proto.Disconnect();
            server.Stop();
        }

        [Fact]
        public void FileSizeSplitAcrossSegmentsIsReadWhole()
        {
            // Port 0 lets the system pick a free port, read back from LocalEndpoint.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var serving = Task.Run(() =>
            {
                using var client = listener.AcceptTcpClient();
                client.NoDelay = true;
                var stream = client.GetStream();
                // Consumes the client's download request, 1 + 4 + 10 + 4 = 19 bytes, before
                // replying.
                stream.ReadExactly(new byte[1 + 4 + "report.txt".Length + 4]);
                // Sends only the first two bytes of the little-endian size 5; NoDelay and the
                // pause push them out as their own segment.
                stream.Write(new byte[] { 5, 0 });
                Thread.Sleep(200);
                // The remaining two size bytes arrive with the five file bytes.
                stream.Write(new byte[] { 0, 0, 1, 2, 3, 4, 5 });
            });
            var fetched = Path.Combine(TestPhone.NewFolder("netproto"), "fetched.txt");
            var proto = new NetProto();
            proto.ConnectToHost("127.0.0.1", (ushort)((IPEndPoint)listener.LocalEndpoint).Port);

            Assert.Equal(0, proto.FileToClient("report.txt", fetched, 0));
            Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, File.ReadAllBytes(fetched));
            proto.Disconnect();
            // Waiting on the server task surfaces any exception thrown inside it.
            serving.Wait();
            listener.Stop();
        }
    }
}
