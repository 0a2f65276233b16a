// Stand-in for the central sync server: the command mode of NetProto (login, logout, files to and
// from the server, remote file size, pack and unpack), on files kept in DATA_DIR/files.
using System;
using System.IO;
using System.IO.Compression;

namespace SyncServer
{
    class CommandSession
    {
        public const byte Login = 1, Logout = 2, FileToServer = 3, FileToClient = 4, RemoteFileSize = 6, Pack = 9, Unpack = 10;
        const byte Ok = 0, Refused = 1, Failed = 2;

        readonly Wire _w;
        readonly TextWriter _log;
        readonly Db _db;
        readonly string _root;
        string _user;

        public static bool IsCommand(int b)
        {
            return b == Login || b == Logout || b == FileToServer || b == FileToClient || b == RemoteFileSize || b == Pack || b == Unpack;
        }

        public CommandSession(Wire w, Db db, string dataDir, TextWriter log)
        {
            _w = w;
            _log = log;
            _db = db;
            _root = Path.GetFullPath(Path.Combine(dataDir, "files"));
            Directory.CreateDirectory(_root);
        }

        /// <summary>Serves commands until the client closes; cmd is the first one, already read.</summary>
        public void Run(int cmd)
        {
            while (cmd >= 0)
            {
                if (!IsCommand(cmd))
                    throw new InvalidDataException("unknown command " + cmd);
                Serve((byte)cmd);
                cmd = _w.TryReadByte();
            }
        }

        void Serve(byte cmd)
        {
            switch (cmd)
            {
                case Login:
                    {
                        string user = _w.ReadVar();
                        string pass = _w.ReadVar();
                        bool ok = _db.Query("select 1 from users where user_login = @p0 and password = @p1", user, pass).Count > 0;
                        _user = ok ? user : null;
                        Reply("login " + user, ok ? Ok : Refused);
                        break;
                    }
                case Logout:
                    Reply("logout " + _user, Ok);
                    _user = null;
                    break;
                case RemoteFileSize:
                    {
                        string name = _w.ReadVar();
                        string path = Resolve(name);
                        bool ok = _user != null && path != null && File.Exists(path);
                        int size = ok ? (int)new FileInfo(path).Length : 0;
                        Reply("size of " + name + " = " + size, ok ? Ok : (_user == null ? Refused : Failed));
                        _w.WriteInt(size);
                        break;
                    }
                case FileToServer:
                    {
                        string name = _w.ReadVar();
                        int offset = _w.ReadInt();
                        int total = _w.ReadInt();
                        byte[] data = _w.ReadExact(Math.Max(0, total - offset));
                        string path = Resolve(name);
                        byte status = _user == null ? Refused : Failed;
                        if (_user != null && path != null && offset >= 0 && offset <= (File.Exists(path) ? new FileInfo(path).Length : 0))
                        {
                            Directory.CreateDirectory(Path.GetDirectoryName(path));
                            using (FileStream f = new FileStream(path, FileMode.OpenOrCreate, FileAccess.Write))
                            {
                                f.SetLength(offset);
                                f.Seek(offset, SeekOrigin.Begin);
                                f.Write(data, 0, data.Length);
                            }
                            status = Ok;
                        }
                        Reply("file to server " + name + " from " + offset + ", " + data.Length + " of " + total + " bytes", status);
                        break;
                    }
                case FileToClient:
                    {
                        // No status byte in this exchange: a refusal is a size of -1, which the
                        // client's RecvFile rejects.
                        string name = _w.ReadVar();
                        int offset = _w.ReadInt();
                        string path = Resolve(name);
                        if (_user != null && path != null && File.Exists(path) && offset >= 0 && offset <= new FileInfo(path).Length)
                        {
                            _w.SendFile(path, offset);
                            _log.WriteLine("command: file to client " + name + " from " + offset + " (" + new FileInfo(path).Length + " bytes)");
                        }
                        else
                        {
                            _w.WriteInt(-1);
                            _log.WriteLine("command: file to client " + name + " from " + offset + " refused");
                        }
                        break;
                    }
                case Pack:
                    {
                        string src = _w.ReadVar();
                        string dst = _w.ReadVar();
                        string srcPath = Resolve(src), dstPath = Resolve(dst);
                        byte status = _user == null ? Refused : Failed;
                        if (_user != null && srcPath != null && dstPath != null && (File.Exists(srcPath) || Directory.Exists(srcPath)))
                        {
                            Directory.CreateDirectory(Path.GetDirectoryName(dstPath));
                            File.Delete(dstPath);
                            if (Directory.Exists(srcPath))
                                ZipFile.CreateFromDirectory(srcPath, dstPath);
                            else
                                using (ZipArchive zip = ZipFile.Open(dstPath, ZipArchiveMode.Create))
                                    zip.CreateEntryFromFile(srcPath, Path.GetFileName(srcPath));
                            status = Ok;
                        }
                        Reply("pack " + src + " into " + dst, status);
                        break;
                    }
                case Unpack:
                    {
                        string src = _w.ReadVar();
                        string dst = _w.ReadVar();
                        string srcPath = Resolve(src), dstPath = Resolve(dst);
                        byte status = _user == null ? Refused : Failed;
                        if (_user != null && srcPath != null && dstPath != null && File.Exists(srcPath))
                        {
                            try
                            {
                                ZipFile.ExtractToDirectory(srcPath, dstPath, true);
                                status = Ok;
                            }
                            catch (InvalidDataException) { }
                            catch (IOException) { }
                        }
                        Reply("unpack " + src + " into " + dst, status);
                        break;
                    }
            }
        }

        void Reply(string what, byte status)
        {
            _w.WriteByte(status);
            _log.WriteLine("command: " + what + " -> status " + status);
        }

        /// <summary>The full path of a client's file name under DATA_DIR/files, or null when the
        /// name leads outside it.</summary>
        string Resolve(string name)
        {
            string path = Path.GetFullPath(Path.Combine(_root, name.Replace('\\', '/').TrimStart('/')));
            return path.StartsWith(_root + Path.DirectorySeparatorChar) ? path : null;
        }
    }
}
