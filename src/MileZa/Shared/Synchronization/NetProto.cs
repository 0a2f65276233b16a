/*
 * Implements the client side of a byte-oriented TCP command protocol over one socket, `sock`,
 * which `ConnectToHost` must set before any send or receive. Integers travel as four little-endian
 * bytes, and strings as a four-byte length followed by ASCII bytes through `SendVar`. Command
 * methods write a one-byte command code and their arguments, then usually read a one-byte server
 * reply. They return 254 when a send reports zero bytes. File transfers stream `ioBufLen`-sized
 * chunks after a size prefix, and `NetPacket` frames are sent whole and read back as type, length
 * and body.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace MileZa.Shared.Synchronization
{
	public class NetProto
	{
		/// <summary>
		/// Null before `ConnectToHost` succeeds and after `Disconnect`; every send and receive
		/// method dereferences it.
		/// </summary>
		Socket sock;
		public int ioBufLen = 1024;
		public NetProto()
		{

		}
		/// <summary>
		/// Closes any earlier connection first, so a failed call leaves the object disconnected.
		/// `IPAddress.Parse` needs a literal address, not a host name. If `Connect` throws, the new
		/// socket is closed and the exception is rethrown with `sock` still null.
		/// </summary>
		public bool ConnectToHost(string name, ushort port)
		{
			IPEndPoint ipEndPoint;
			Socket socket;
			if (sock != null)
			{
				sock.Close();
			}

			sock = null;

			ipEndPoint = new IPEndPoint(IPAddress.Parse(name), port);
			socket = new Socket(ipEndPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
			try
			{
				socket.Connect(ipEndPoint);
			}
			catch
			{
				socket.Close();
				throw;
			}

			if (socket.Connected)
			{
				sock = socket;
			}
			return sock != null;
		}
		public void Disconnect()
		{
			if (sock != null)
			{
				sock.Close();
				sock = null;
			}
		}
		/// <summary>
		/// Any count other than 1, including 0 when the peer has closed, throws instead of
		/// returning. Callers testing for a result above zero therefore only ever see 1.
		/// </summary>
		public int RecvByte(ref byte value)
		{
			byte[] bval = new byte[1];
			int s = sock.Receive(bval, 1, 0);

			if (s == 1)
			{
				value = bval[0];
				return 1;
			}
			else
			{
				throw new ApplicationException("RecvByte error: " + s.ToString());
			}
		}
		/// <summary>
		/// Reverses the bytes on big-endian hosts so the value is read as little-endian, matching
		/// `SendInt`.
		/// </summary>
		public int RecvInt(ref int value)
		{
			byte[] inp_bufer = new byte[4];

			if (RecvVar(inp_bufer, 4) == 4)
			{
				if (!BitConverter.IsLittleEndian)
					Array.Reverse(inp_bufer);
				value = BitConverter.ToInt32(inp_bufer, 0);
				return 4;
			}
			return 0;
		}
		public int RecvUInt32(ref UInt32 value)
		{
			byte[] inp_bufer = new byte[4];
			int s = RecvVar(inp_bufer, 4);
			if (s == 4)
			{
				if (!BitConverter.IsLittleEndian)
					Array.Reverse(inp_bufer);
				value = BitConverter.ToUInt32(inp_bufer, 0);
				return 4;
			}
			else
			{
				throw new ApplicationException("RecvUInt32 error: " + s.ToString());
			}
		}
		public int RecvVar(byte[] value, int maxValueLen)
		{
			return RecvVar(value, maxValueLen, 0);
		}
		/// <summary>
		/// Loops because Receive may return partial data; fills value starting at offset until
		/// maxValueLen bytes arrive or the peer closes.
		/// </summary>
		public int RecvVar(byte[] value, int maxValueLen, int offset)
		{
			int precived = 0;
			int recived = 0;
			while (precived < maxValueLen)
			{
				// Each pass asks only for the bytes still missing. Example: when 4 are needed and
				// the first call gets 3, the next call asks for 1 at offset + 3.
				recived = sock.Receive(value, offset + precived, (maxValueLen - precived), 0);
				if (recived <= 0)
				{
					throw new ApplicationException("Invalid data len: " + recived.ToString() + " recived: " + precived.ToString() + " need: " + maxValueLen.ToString());
				}

				precived += recived;
			}
			return precived;
		}
		public int SendByte(byte value)
		{
			return sock.Send(BitConverter.GetBytes((Int16)value), 1, 0);
		}
		public int SendInt(int value)
		{
			byte[] ret = new byte[4];
			ret = BitConverter.GetBytes(value);
			if (!BitConverter.IsLittleEndian)
				Array.Reverse(ret);
			return sock.Send(ret, 4, 0);
		}
		/// <summary>
		/// Callers pass the string's char count as `valueLen`, which equals the byte count for
		/// ASCII text.
		/// </summary>
		public int SendVar(byte[] value, int valueLen)
		{
			if (SendInt(valueLen) <= 0)
				return 0;

			return sock.Send(value, valueLen, 0);
		}
		public bool SendFile(String filename, int offset)
		{
			using (FileStream inf = new FileStream(filename, FileMode.Open, FileAccess.Read))
			{
				byte[] buffer = new byte[ioBufLen];
				// `nSend` counts only the bytes from `offset` to the end, but the size prefix
				// below is the whole file length. Example: a 3000-byte file with offset 1000 sends
				// prefix 3000, then 1024 and 976 bytes.
				int nSend = (int)(inf.Length - offset);
				int fileOffset = offset;
				int sended;
				if (inf.Seek(offset, SeekOrigin.Begin) != offset)
				{
					throw new ApplicationException(String.Format("Failed change offset: {0} in file size: {1}", offset, (int)inf.Length));
				}
				if (SendInt((int)inf.Length) != 4)
				{
					throw new ApplicationException("Failed to send file size");
				}


				while (nSend > 0)
				{
					sended = inf.Read(buffer, 0, ioBufLen);
					if (sock.Send(buffer, sended, 0) != sended)
					{
						throw new ApplicationException("Failed to send file packet");
					}

					if (sended == 0) // end of file
						break;

					fileOffset += sended;
					nSend -= sended;
				}
			}


			return true;
		}
		/// <summary>
		/// In append mode `outf.Length` starts at the existing size, so only the remainder is
		/// received. Example: fileSize 5000 with an existing 2000-byte file receives 1024, 1024,
		/// then 952 bytes.
		/// </summary>
		public bool RecvFile(String filename, bool appendMode)
		{
			int fileSize = 0;
			if (RecvInt(ref fileSize) != 4 || fileSize < 0)
			{
				throw new ApplicationException("Failed to recv file size");
			}

			FileMode fMode;
			if ((appendMode))
				fMode = FileMode.Append;
			else
				fMode = FileMode.Create;

			byte[] buffer = new byte[ioBufLen];
			int recvSize = ioBufLen;

			using (FileStream outf = new FileStream(filename, fMode, FileAccess.Write))
			{
				while (outf.Length < fileSize)
				{
					// Shrinks the last request so no bytes past `fileSize` are taken from the
					// stream.
					if (fileSize - outf.Length < ioBufLen)
						recvSize = (int)(fileSize - outf.Length);

					int recived = sock.Receive(buffer, recvSize, 0);
					if (recived <= 0)
					{
						throw new ApplicationException("Failed to recv file packet");
					}

					outf.Write(buffer, 0, recived);
				}
			}

			return true;
		}
		/// <summary>
		/// Sends command 1, then user and password as length-prefixed ASCII, and returns the
		/// server's reply byte.
		/// </summary>
		public byte Login(String user, String pass)
		{
			byte server_singnal = 254;
			if (SendByte(1) > 0 &&
				SendVar(System.Text.Encoding.ASCII.GetBytes(user), user.Length) > 0 &&
				SendVar(System.Text.Encoding.ASCII.GetBytes(pass), pass.Length) > 0 && RecvByte(ref server_singnal) > 0)
				return server_singnal;


			return 254;
		}
		public byte Logout()
		{
			byte server_singnal = 0;
			if (SendByte(2) > 0 && RecvByte(ref server_singnal) > 0)
			{
				return server_singnal;
			}
			return 254;
		}

		/// <summary>
		/// After the reply byte, the server sends the size as a four-byte integer, which is read
		/// into `fsize`.
		/// </summary>
		public byte GetRemoteFileSize(String filename, ref int fsize)
		{
			byte server_singnal = 0;
			if (SendByte(6) > 0 && // Get Remote File Size command
				SendVar(System.Text.Encoding.ASCII.GetBytes(filename), filename.Length) > 0 &&
				RecvByte(ref server_singnal) > 0 && RecvInt(ref fsize) == 4)
			{
				return server_singnal;
			}
			return 254;
		}
		public byte FileToServer(String localfile, String remotefile, int offset)
		{
			byte server_signal = 0;
			if (SendByte(3) > 0 && // File To Server command
				SendVar(System.Text.Encoding.ASCII.GetBytes(remotefile), remotefile.Length) > 0 &&
				SendInt(offset) > 0 &&
				SendFile(localfile, offset) &&
				RecvByte(ref server_signal) > 0)
			{
				return server_signal;
			}
			return 254;
		}
		/// <summary>
		/// No reply byte is read here; success means `RecvFile` finished. A positive offset makes
		/// `RecvFile` append to the local file instead of recreating it.
		/// </summary>
		public byte FileToClient(String remotefile, String localfile, int offset)
		{
			if (SendByte(4) > 0 && // File To Client command
				SendVar(System.Text.Encoding.ASCII.GetBytes(remotefile), remotefile.Length) > 0 &&
				SendInt(offset) > 0 &&
				RecvFile(localfile, offset > 0))
			{
				return 0;
			}
			return 254;
		}
		public byte FileUnpack(String remoteSrcFile, String remoteDstDir)
		{
			byte server_singnal = 0;
			if (SendByte(10) > 0 && // File Unpack command
				SendVar(System.Text.Encoding.ASCII.GetBytes(remoteSrcFile), remoteSrcFile.Length) > 0 &&
				SendVar(System.Text.Encoding.ASCII.GetBytes(remoteDstDir), remoteDstDir.Length) > 0 &&
				RecvByte(ref server_singnal) > 0)
				return server_singnal;
			return 254;
		}
		public byte FilePack(String remoteSrcFile, String remoteDstFile)
		{
			byte server_singnal = 0;
			if (SendByte(9) > 0 && // File Pack command
				SendVar(System.Text.Encoding.ASCII.GetBytes(remoteSrcFile), remoteSrcFile.Length) > 0 &&
				SendVar(System.Text.Encoding.ASCII.GetBytes(remoteDstFile), remoteDstFile.Length) > 0 &&
				RecvByte(ref server_singnal) > 0)
				return server_singnal;
			return 254;
		}

		/// <summary>
		/// Throws if fewer bytes are reported sent than `packet.Save` produced.
		/// </summary>
		public void SendPacket(NetPacket packet)
		{
			byte[] buffer = packet.Save();
			if (sock.Send(buffer, buffer.Length, 0) < buffer.Length)
			{
				throw new ApplicationException("Send net packet Failed!");
			}
		}
		/// <summary>
		/// Reads the type byte and length, then writes those five header bytes back into the buffer
		/// so `Load` gets the whole frame. The body is len + 1 bytes, read at offset 5. Example:
		/// len 10 gives a 16-byte buffer with 11 bytes received. A len where len + 1 exceeds
		/// `MAXPACKETDATA` throws before allocation.
		/// </summary>
		public NetPacket RecvPacket()
		{
			byte type = 0;
			uint len = 0;

			if (RecvByte(ref type) <= 0 || RecvUInt32(ref len) <= 0)
			{
				throw new ApplicationException("Recv net packet Failed!");
			}
			if (len < 0 || (len + 1) > NetPacket.MAXPACKETDATA)
			{
				throw new ApplicationException("Recv net packet Failed! Invalid datasize:" + len.ToString() + " max=" + NetPacket.MAXPACKETDATA.ToString());
			}
			byte[] buffer = new byte[5 + len + 1];

			buffer[0] = type;
			BitConverter.GetBytes(len).CopyTo(buffer, 1);

			int recived = RecvVar(buffer, (int)(len) + 1, 5);
			if (recived <= 0)
			{
				throw new ApplicationException("Recv net packet Failed! RecvVar error: " + recived.ToString());
			}

			NetPacket packet = new NetPacket(TypeChannel.Data);
			packet.Load(buffer, 5 + len + 1);

			return packet;
		}

	}
}
