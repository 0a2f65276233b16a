namespace MileZa.Shared.Synchronization
{
	/// <summary>
	/// First byte of a packet: Data carries a row or a message, EOF ends a table or the session.
	/// </summary>
	public enum TypeChannel : byte
	{
		Data = 0,
		EOF = 1
	}
}
