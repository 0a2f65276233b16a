/*
 * Marks payment state: NoPaid is 0, Paid is 1.
 */
namespace MileZa.Shared.Enums
{
  public enum PaidStatus
  {
    NoPaid,
    Paid
  }
}
