// Stand-in for the central sync server of MileZa: `dotnet run --project stubs/SyncServer -- [PORT]
// [DATA_DIR]` listens on 127.0.0.1 and serves one connection at a time, as a sync session or, when
// the first byte is a NetProto command, in command mode.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace SyncServer
{
    static class Program
    {
        static int Main(string[] args)
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            Console.OutputEncoding = Encoding.UTF8;

            int port = args.Length > 0 ? int.Parse(args[0]) : 55555;
            string dataDir = Path.GetFullPath(args.Length > 1 ? args[1] : "syncserver-data");
            Directory.CreateDirectory(Path.Combine(dataDir, "updates"));

            string dbPath = Path.Combine(dataDir, "server.db");
            bool fresh = !File.Exists(dbPath);
            using (Db db = new Db(dbPath))
            {
                if (fresh)
                {
                    db.Exec(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.sql")));
                    Console.WriteLine("database made from seed.sql: " + dbPath);
                }

                TcpListener listener = new TcpListener(IPAddress.Loopback, port);
                listener.Start();
                Console.WriteLine("SyncServer listening on 127.0.0.1:" + port + ", data in " + dataDir);

                while (true)
                {
                    using (TcpClient client = listener.AcceptTcpClient())
                    {
                        client.ReceiveTimeout = 60000;
                        client.SendTimeout = 60000;
                        try
                        {
                            Wire w = new Wire(client.GetStream());
                            int first = w.TryReadByte();
                            if (first < 0)
                                continue;
                            if (CommandSession.IsCommand(first))
                                new CommandSession(w, db, dataDir).Run(first);
                            else
                                new SyncSession(w, db, dataDir).Run((byte)first);
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine("session failed: " + e.GetType().Name + ": " + e.Message);
                        }
                    }
                }
            }
        }
    }
}
