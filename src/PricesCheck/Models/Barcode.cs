/*
 * Holds one barcode string linked to a product through NomenId.
 */
namespace PricesCheck.Models
{
  public class Barcode
  {
    public int Id { get; set; }
    public int NomenId { get; set; }
    public string Code { get; set; }
  }
}
