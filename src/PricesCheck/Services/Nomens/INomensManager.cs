/*
 * Declares product lookups by id, by code string, or all products.
 */
using PricesCheck.Models;
using System.Collections.Generic;

namespace PricesCheck.Services.Nomens
{
  public interface INomensManager<T> where T : Nomen, new()
  {
    T GetById(int id);
    IEnumerable<T> GetAll();
    T GetByCode(string code);
  }
}
