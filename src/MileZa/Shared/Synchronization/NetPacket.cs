/*
 * Serialises a list of TLV values into one framed packet and parses such a frame back. Save writes
 * each TLV's type byte, length and value, then wraps them in the channel byte, the data length and
 * a zero trailing byte. Load checks the frame, and each TLV header, against the given length
 * before it rebuilds typed TLV objects, and throws ApplicationException on any frame that does not
 * fit.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

namespace MileZa.Shared.Synchronization
{
	/// <summary>
	/// A packet on the wire: channel byte, 4-byte little-endian data length, the TLVs (each its
	/// type byte, 4-byte length and value bytes), then one trailing byte.
	/// </summary>
	public class NetPacket
	{
		public const uint MAXPACKETDATA = 16 * 1024 * 1024;

		public List<TLV> mData = new List<TLV>();
		TypeChannel mChannel;

		public NetPacket(TypeChannel channel)
		{
			mChannel = channel;
		}
		public TypeChannel Channel()
		{
			return mChannel;
		}
		public void CleanData()
		{
			mData.Clear();
		}
		public byte[] Save()
		{
			MemoryStream data = new MemoryStream();
			foreach (TLV t in mData)
			{
				data.WriteByte((byte)t.Type());
				data.Write(BitConverter.GetBytes(t.Length()), 0, 4);
				byte[] value = t.GetValueBuf();
				data.Write(value, 0, value.Length);
			}
			// The frame is header plus data plus trailer: one TLV with a 4-byte value gives 1 + 4
			// + 4 = 9 data bytes and a 15-byte buffer, whose bytes 1 to 4 hold 9.
			byte[] buffer = new byte[5 + data.Length + 1];
			buffer[0] = (byte)mChannel;
			BitConverter.GetBytes((uint)data.Length).CopyTo(buffer, 1);
			data.ToArray().CopyTo(buffer, 5);
			buffer[buffer.Length - 1] = 0;
			return buffer;
		}
		/// <summary>
		/// Reads a whole packet as Save writes it (length counts the trailing byte too) and
		/// rebuilds each TLV from its type byte.
		/// </summary>
		public void Load(byte[] buffer, long length)
		{
			if (length < 6)
				throw new ApplicationException("NetPacket too short: " + length.ToString());
			mChannel = (TypeChannel)buffer[0];
			mData.Clear();
			// end is the index just past the TLVs. For the 15-byte example end is 14, and end + 1
			// must fit within length so that the trailing byte is present.
			long end = 5 + BitConverter.ToUInt32(buffer, 1);
			if (end + 1 > length)
				throw new ApplicationException("NetPacket data length " + (end - 5).ToString() + " exceeds buffer " + length.ToString());
			int offset = 5;
			while (offset < end)
			{
				if (offset + 5 > end)
					throw new ApplicationException("NetPacket TLV header cut at " + offset.ToString());
				TypeTLV type = (TypeTLV)buffer[offset];
				int len = (int)BitConverter.ToUInt32(buffer, offset + 1);
				offset += 5;
				// A stored length above int.MaxValue turns negative in the cast and is rejected
				// here, as is any value that runs past end.
				if (len < 0 || offset + len > end)
					throw new ApplicationException("NetPacket TLV length " + len.ToString() + " past packet end");
				switch (type)
				{
					case TypeTLV.UInt16:
						mData.Add(new TUInt16(BitConverter.ToUInt16(buffer, offset)));
						break;
					case TypeTLV.Int32:
						mData.Add(new TInt32(BitConverter.ToInt32(buffer, offset)));
						break;
					case TypeTLV.Double:
						mData.Add(new TDouble(BitConverter.ToDouble(buffer, offset)));
						break;
					case TypeTLV.String:
						mData.Add(new TString(Encoding.GetEncoding(1251).GetString(buffer, offset, len)));
						break;
					case TypeTLV.Timestamp:
						TTimestamp ts = new TTimestamp();
						ts.SetValue(buffer, offset);
						mData.Add(ts);
						break;
					default:
						throw new ApplicationException("NetPacket unknown TLV type: " + ((byte)type).ToString());
				}
				offset += len;
			}
		}
	}
}
