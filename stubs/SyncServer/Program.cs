// Stand-in for the central sync server of MileZa: `dotnet run --project stubs/SyncServer -- [PORT]
// [DATA_DIR]` listens on 127.0.0.1 and serves one connection at a time, as a sync session or, when
// the first byte is a NetProto command, in command mode.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SyncServer
{
    /// <summary>The server; Start runs it on a background thread (port 0 picks a free port), so
    /// tests can also host it in their own process.</summary>
    public class Server
    {
        readonly TcpListener _listener;
        readonly Db _db;
        readonly string _dataDir;
        readonly TextWriter _log;
        public int Port { get; }

        Server(int port, string dataDir, TextWriter log)
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            _dataDir = Path.GetFullPath(dataDir);
            _log = log ?? Console.Out;
            Directory.CreateDirectory(Path.Combine(_dataDir, "updates"));

            string dbPath = Path.Combine(_dataDir, "server.db");
            bool fresh = !File.Exists(dbPath);
            _db = new Db(dbPath);
            if (fresh)
            {
                _db.Exec(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.sql")));
                _log.WriteLine("database made from seed.sql: " + dbPath);
            }

            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            _log.WriteLine("SyncServer listening on 127.0.0.1:" + Port + ", data in " + _dataDir);
        }

        public static Server Start(int port, string dataDir, TextWriter log = null)
        {
            Server s = new Server(port, dataDir, log);
            new Thread(s.Serve) { IsBackground = true, Name = "SyncServer" }.Start();
            return s;
        }

        public void Stop()
        {
            _listener.Stop();
        }

        void Serve()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = _listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    _db.Dispose();
                    return;
                }
                using (client)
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
                            new CommandSession(w, _db, _dataDir, _log).Run(first);
                        else
                            new SyncSession(w, _db, _dataDir, _log).Run((byte)first);
                    }
                    catch (Exception e)
                    {
                        _log.WriteLine("session failed: " + e.GetType().Name + ": " + e.Message);
                    }
                }
            }
        }
    }

    static class Program
    {
        static void Main(string[] args)
        {
            Console.OutputEncoding = Encoding.UTF8;
            int port = args.Length > 0 ? int.Parse(args[0]) : 55555;
            string dataDir = args.Length > 1 ? args[1] : "syncserver-data";
            Server.Start(port, dataDir);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
