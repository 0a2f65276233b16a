/*
 * Assigns explicit numeric codes to access sections; Revisions and PaydeskHelper share 500300.
 */
namespace PricesCheck.Synchronization.Enums
{
  public enum AccessSection
  {
    PriceReviews = 500200,
    Documents = 500100,
    Revisions = 500300,
    Psychological = 500400,
    PaydeskHelper = 500300,
  }
}
