/*
 * Enumerates operating system kinds: Windows CE first, then Android.
 */
namespace MileZa.Shared.Enums
{
  public enum OperationSystemType
  {
    WindowsCE,
    Android
  }
}
