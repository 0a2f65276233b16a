/*
 * Defines the two document kinds and a document line, whose ordered and prepared counts decide its
 * completion state.
 */
namespace PricesCheck.Models
{
  public enum PrecheckType
  {
    Bill = 0, Order = 1
  }

  public class PrecheckRecordModel
  {
    public int Id { get; set; }
    public int PrecheckId { get; set; }
    public int W3NomenId { get; set; }
    public int NomenCode { get; set; }
    public double Price { get; set; }
    public string Name { get; set; }
    public string SiName { get; set; }
    public double OrderedCount { get; set; }
    public double PreparedCount { get; set; }
    /// <summary>
    /// Both flags need positive counts, so ordered 3 with prepared 0 is neither; with both positive
    /// exactly one holds.
    /// </summary>
    public bool Completed { get { return OrderedCount == PreparedCount && OrderedCount > 0 && PreparedCount > 0; } }
    public bool NotCompleted { get { return OrderedCount != PreparedCount && OrderedCount > 0 && PreparedCount > 0; } }
    public bool External { get; set; }
  }
}
