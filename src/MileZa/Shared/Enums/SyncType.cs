namespace MileZa.Shared.Enums
{
  /// <summary>
  /// типи синхронізації
  /// </summary>
  public enum SyncType
  {
    /// <summary>
    /// Full resynchronises everything; Revision is a separate sync kind.
    /// </summary>
    Full,
    Revision
  }
}
