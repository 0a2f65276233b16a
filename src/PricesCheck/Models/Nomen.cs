/*
 * Carries a product's ids and codes, name, maker name, optional ActionId, sale and purchase
 * prices, barcode and SiName; the search dialog builds document lines from it.
 */
namespace PricesCheck.Models
{
  public class Nomen
  {
    public int Id { get; set; }
    public int Code { get; set; }
    public string Name { get; set; }
    public string MakerName { get; set; }
    public int? ActionId { get; set; }
    public decimal OutPrice { get; set; }
    public decimal PurchasePrice { get; set; }
    public string Barcode { get; set; }
    public int W3NomenId { get; set; }
    public string SiName { get; set; }
  }
}
