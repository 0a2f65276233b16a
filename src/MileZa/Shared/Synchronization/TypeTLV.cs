namespace MileZa.Shared.Synchronization
{
	/// <summary>
	/// Type byte of a TLV in a packet, one for each TLV class in TLV.cs.
	/// </summary>
	public enum TypeTLV : byte
	{
		UInt16 = 1,
		Int32 = 2,
		Double = 3,
		String = 4,
		Timestamp = 5
	}
}
