/*
 * Declares lookups of barcode records by id, by product id, or all at once.
 */
using PricesCheck.Models;
using System.Collections.Generic;

namespace PricesCheck.Services.Barcodes
{
  public interface IBarcodesManager<T> where T : Barcode, new()
  {
    T GetById(int id);
    IEnumerable<T> GetAll();
    T GetByNomenId(int id);
  }
}
