// Calls NetProto's command exchange against the sync server stand-in:
// dotnet run --project examples/NetProtoExample -- [HOST] [PORT]
using System;
using System.IO;
using System.Linq;
using System.Text;
using MileZa.Shared.Synchronization;

namespace NetProtoExample
{
    static class Program
    {
        static int Main(string[] args)
        {
            // Code page 1251, which NetPacket.Load uses to decode string TLVs, is available on
            // .NET Core only after this provider is registered; without it
            // Encoding.GetEncoding(1251) throws.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            string host = args.Length > 0 ? args[0] : "127.0.0.1";
            // Host and port come from the first two arguments when they are given; ushort.Parse
            // throws for a port that is not a number or is above 65535.
            ushort port = args.Length > 1 ? ushort.Parse(args[1]) : (ushort)55555;

            // A local file to send: some lines of text, a few KB so it spans several buffers
            string dir = Path.Combine(Path.GetTempPath(), "netproto-example");
            Directory.CreateDirectory(dir);
            string original = Path.Combine(dir, "report.txt");
            // Writes 200 numbered lines with Cyrillic text as UTF-8; sent keeps the exact bytes so
            // that later copies can be compared byte for byte.
            File.WriteAllText(original, string.Concat(Enumerable.Range(1, 200).Select(i => "Рядок " + i + ": price check report line\n")));
            byte[] sent = File.ReadAllBytes(original);

            NetProto np = new NetProto();
            np.ConnectToHost(host, port);

            // The first login uses a wrong password to show a refused status; the second one runs
            // on the same connection.
            Console.WriteLine("Login ivanenko/wrong: status " + np.Login("ivanenko", "wrong") + " (refused when not 0)");
            Console.WriteLine("Login ivanenko/secret1: status " + np.Login("ivanenko", "secret1"));
            Console.WriteLine("FileToServer report.txt: status " + np.FileToServer(original, "example/report.txt", 0));

            int size = 0;
            Console.WriteLine("GetRemoteFileSize example/report.txt: status " + np.GetRemoteFileSize("example/report.txt", ref size) + ", size " + size + " (local " + sent.Length + ")");

            // Fetch the first 1000 bytes' worth as a partial copy, then continue from its end
            string fetched = Path.Combine(dir, "fetched.txt");
            // The local copy is seeded with the first 1000 bytes, so the fetch from offset 1000
            // has to supply exactly the rest for the comparison below to hold.
            File.WriteAllBytes(fetched, sent.Take(1000).ToArray());
            Console.WriteLine("FileToClient example/report.txt from offset 1000: status " + np.FileToClient("example/report.txt", fetched, 1000));
            Console.WriteLine("fetched file equals the sent one: " + File.ReadAllBytes(fetched).SequenceEqual(sent));

            Console.WriteLine("FilePack example/report.txt -> example/report.zip: status " + np.FilePack("example/report.txt", "example/report.zip"));
            Console.WriteLine("FileUnpack example/report.zip -> example/unpacked: status " + np.FileUnpack("example/report.zip", "example/unpacked"));
            string unpacked = Path.Combine(dir, "unpacked.txt");
            Console.WriteLine("FileToClient example/unpacked/report.txt: status " + np.FileToClient("example/unpacked/report.txt", unpacked, 0));
            Console.WriteLine("unpacked copy equals the original: " + File.ReadAllBytes(unpacked).SequenceEqual(sent));

            // Logs out before the connection is closed.
            Console.WriteLine("Logout: status " + np.Logout());
            np.Disconnect();
            return 0;
        }
    }
}
