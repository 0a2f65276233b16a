using System.IO;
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
            File.WriteAllText(original, new string('ї', 3000));
            var proto = new NetProto();
            proto.ConnectToHost("127.0.0.1", (ushort)server.Port);

            Assert.NotEqual(0, proto.Login("ivanenko", "wrong"));
            Assert.Equal(0, proto.Login("ivanenko", "secret1"));
            Assert.Equal(0, proto.FileToServer(original, "report.txt", 0));
            int size = 0;
            Assert.Equal(0, proto.GetRemoteFileSize("report.txt", ref size));
            Assert.Equal(new FileInfo(original).Length, size);

            var fetched = Path.Combine(folder, "fetched.txt");
            File.WriteAllBytes(fetched, File.ReadAllBytes(original)[..1000]);
            Assert.Equal(0, proto.FileToClient("report.txt", fetched, 1000));
            Assert.Equal(File.ReadAllBytes(original), File.ReadAllBytes(fetched));
            Assert.Equal(0, proto.Logout());
            proto.Disconnect();
            server.Stop();
        }
    }
}
