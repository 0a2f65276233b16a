// Stand-in for the central sync server: the server side of NetProto's wire (bytes, ints,
// length-prefixed names, files and NetPackets over one accepted connection).
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using MileZa.Shared.Synchronization;

namespace SyncServer
{
    class Wire
    {
        readonly NetworkStream _s;

        public Wire(NetworkStream s)
        {
            _s = s;
        }

        /// <summary>The next byte, or -1 when the client has closed the connection.</summary>
        public int TryReadByte()
        {
            return _s.ReadByte();
        }

        public byte ReadByte()
        {
            int b = _s.ReadByte();
            if (b < 0)
                throw new EndOfStreamException("connection closed by the client");
            return (byte)b;
        }

        public byte[] ReadExact(int count)
        {
            byte[] buf = new byte[count];
            _s.ReadExactly(buf, 0, count);
            return buf;
        }

        public int ReadInt()
        {
            return BitConverter.ToInt32(ReadExact(4), 0);
        }

        /// <summary>A name as NetProto.SendVar sends it: 4-byte length, then ASCII bytes.</summary>
        public string ReadVar()
        {
            int len = ReadInt();
            if (len < 0 || len > 65536)
                throw new InvalidDataException("bad name length " + len);
            return Encoding.ASCII.GetString(ReadExact(len));
        }

        public void WriteByte(byte b)
        {
            _s.WriteByte(b);
        }

        public void WriteInt(int v)
        {
            _s.Write(BitConverter.GetBytes(v), 0, 4);
        }

        /// <summary>As NetProto.SendFile: the whole size, then the bytes from offset on.</summary>
        public void SendFile(string path, int offset)
        {
            using (FileStream f = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                WriteInt((int)f.Length);
                f.Seek(offset, SeekOrigin.Begin);
                f.CopyTo(_s);
            }
        }

        /// <summary>Reads a packet as NetProto.RecvPacket does; channel is its first byte when
        /// that was already read.</summary>
        public NetPacket ReadPacket(int channel = -1)
        {
            byte type = channel >= 0 ? (byte)channel : ReadByte();
            uint len = BitConverter.ToUInt32(ReadExact(4), 0);
            if (len + 1 > NetPacket.MAXPACKETDATA)
                throw new InvalidDataException("packet too big: " + len);
            byte[] buffer = new byte[5 + len + 1];
            buffer[0] = type;
            BitConverter.GetBytes(len).CopyTo(buffer, 1);
            _s.ReadExactly(buffer, 5, (int)len + 1);
            NetPacket p = new NetPacket(TypeChannel.Data);
            p.Load(buffer, buffer.Length);
            return p;
        }

        public void SendPacket(NetPacket p)
        {
            byte[] b = p.Save();
            _s.Write(b, 0, b.Length);
        }
    }
}
