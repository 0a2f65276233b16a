/*
 * Describes one precheck document: its key, Code, timestamp, Status flag and whether it is a bill
 * or an order.
 */
using System;

namespace PricesCheck.Models
{
  public class PrecheckModel
  {
    /// <summary>
    /// Primary Key
    /// </summary>
    public int Id { get; set; }
    public string Code { get; set; }
    public DateTimeOffset TS { get; set; }
    public bool Status { get; set; }
    public PrecheckType PrecheckType { get; set; }
  }
}
