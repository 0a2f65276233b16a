/*
 * Lists the two device platforms, Windows CE and Android.
 */
namespace MileZa.Shared.Enums
{
  public enum DeviceType
  {
    WindowsCE,
    Android
  }
}
