namespace MileZa.Shared.Enums
{
  /// <summary>
  /// типи ліцензій
  /// </summary>
  public enum LicenseType
  {
    /// <summary>
    /// Missing means no licence is present.
    /// </summary>
    Missing,
    PermitSynchronization
  }
}
