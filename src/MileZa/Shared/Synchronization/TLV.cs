/*
 * Defines values that each report a `TypeTLV` tag, a length and a byte encoding of the value.
 * Numbers use `BitConverter`'s host byte order. `TTimestamp` packs a day number and a time of day
 * into eight bytes, and `TString` encodes Windows-1251 text.
 */
using System;
using System.Text;
using System.Collections.Generic;

namespace MileZa.Shared.Synchronization
{
	public abstract class TLV
	{
		private TypeTLV mType;
		private UInt32 mLength;
		public TLV(TypeTLV type, UInt32 length)
		{
			this.mType = type;
			this.mLength = length;
		}
		public TypeTLV Type()
		{
			return mType;
		}
		public virtual UInt32 Length()
		{
			return mLength;
		}
		public abstract byte[] GetValueBuf();
		public abstract void Print();
	}
	public class TUInt16 : TLV
	{
		public UInt16 mValue;
		public TUInt16(UInt16 value) : base(TypeTLV.UInt16, 2)
		{
			mValue = value;
		}
		public override byte[] GetValueBuf()
		{
			return BitConverter.GetBytes(mValue);
		}
		public override void Print()
		{
			Console.WriteLine("TUInt16: [" + mValue.ToString() + "]");
		}

	}
	public class TInt32 : TLV
	{
		public Int32 mValue;
		public TInt32(Int32 value) : base(TypeTLV.Int32, 4)
		{
			mValue = value;
		}
		public override byte[] GetValueBuf()
		{
			return BitConverter.GetBytes(mValue);
		}
		public override void Print()
		{
			Console.WriteLine("TInt32: [" + mValue.ToString() + "]");
		}
	}
	public class TDouble : TLV
	{
		public double mValue;
		public TDouble(double value) : base(TypeTLV.Double, 8)
		{
			mValue = value;
		}
		public override byte[] GetValueBuf()
		{
			return BitConverter.GetBytes(mValue);
		}
		public override void Print()
		{
			Console.WriteLine("TDouble: [" + mValue.ToString() + "]");
		}
	}
	public class TTimestamp : TLV
	{
		public DateTime mValue;
		public TTimestamp() : base(TypeTLV.Timestamp, 8)
		{

		}
		/// <summary>
		/// The first four bytes hold whole days since 1900-01-01 plus one. The next four hold the
		/// time into that day in tenths of a millisecond. Example: 1900-01-02 12:00 gives day 2 and
		/// 43200000 ms, stored as 432000000.
		/// </summary>
		public override byte[] GetValueBuf()
		{
			TimeSpan s = mValue - new DateTime(1900, 1, 1, 0, 0, 0, 0);
			double LilianDate = (int)s.TotalDays + 1;
			double msecs = s.TotalMilliseconds;
			double temp;
			int LilianTime;

			temp = msecs - (LilianDate - 1) * 86400000;
			LilianTime = (int)(temp * 10);

			byte[] o = new byte[8];

			BitConverter.GetBytes((int)LilianDate).CopyTo(o, 0);
			BitConverter.GetBytes(LilianTime).CopyTo(o, 4);

			return o;
		}
		/// <summary>
		/// Reverses `GetValueBuf` for eight bytes at `offset`: subtracts the added day and divides
		/// the time by ten, dropping sub-millisecond precision.
		/// </summary>
		public void SetValue(byte[] buf, int offset)
		{
			mValue = new DateTime(1900, 1, 1, 0, 0, 0, 0);
			int LilianDate = BitConverter.ToInt32(buf, offset) - 1;
			int LilianTime = BitConverter.ToInt32(buf, offset + 4) / 10;
			mValue = mValue.AddDays(LilianDate);
			mValue = mValue.AddMilliseconds(LilianTime);
		}
		public override void Print()
		{
			Console.WriteLine("TTimestamp: [" + mValue.ToString() + "]");
		}
	}




	public class TString : TLV
	{
		public String mValue;
		public TString(String value) : base(TypeTLV.String, (uint)value.Length)
		{
			mValue = value;
		}
		/// <summary>
		/// Replaces the constructor's char count with the Windows-1251 byte count, the same
		/// encoding `GetValueBuf` uses.
		/// </summary>
		public override uint Length()
		{
			return (uint)(Encoding.GetEncoding(1251).GetBytes(mValue).Length);
		}
		public override byte[] GetValueBuf()
		{
			return Encoding.GetEncoding(1251).GetBytes(mValue);
		}
		public override void Print()
		{
			Console.WriteLine("TString: [" + mValue.ToString() + "]");
		}

		/// <summary>
		/// Encodes the string as UTF-8, then converts those bytes to Windows-1251 with
		/// `Encoding.Convert`.
		/// </summary>
		static byte[] UTF8ToWin1251(string sourceStr)
		{
			Encoding utf8 = Encoding.UTF8;
			Encoding win1251 = Encoding.GetEncoding(1251);

			byte[] utf8Bytes = utf8.GetBytes(sourceStr);
			byte[] win1251Bytes = Encoding.Convert(utf8, win1251, utf8Bytes);

			return win1251Bytes;
		}
	}
}
