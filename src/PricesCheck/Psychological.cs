/*
 * Defines a document header and its line record as plain property bags. The header validates
 * itself through IValidatableObject, so validation callers get both the Required attribute checks
 * and the explicit checks in Validate, with one message per missing field. The record type holds
 * per-item prices, item names and its own two rival fields, and has no logic.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace PricesCheck
{
    public class Psychological : IValidatableObject
    {
        public int Id { get; set; }

        public string Note { get; set; }

        public int Block { get; set; }

        /// <summary>
        /// DateTime is a value type, so Required always passes here; the default value still counts
        /// as given.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Required]
        public DateTime Date { get; set; }

        public bool Selected { get; set; }

        /// <summary>
        /// Required also rejects whitespace-only strings by default, which the IsNullOrEmpty check
        /// in Validate lets through.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Required]
        public string Rival1 { get; set; }

        [System.ComponentModel.DataAnnotations.Required]
        public string Rival2 { get; set; }

        /// <summary>
        /// An int always has a value, so Required never fails here; the below-zero check in
        /// Validate is what catches an unset type.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Required]
        public int MonitoringType { get; set; }

        public int RecordsCount { get; set; }
        public int CentralId { get; set; }
        public bool IsFixed { get; set; }

        /// <summary>
        /// Returns one result per failed check; an empty list means the document passed. A null and
        /// an empty string both count as "not given", and so does a monitoring type below 0 (no
        /// spinner entry chosen).
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // Results are collected rather than returned early, so a document missing both rivals
            // and the type yields three messages at once.
            var results = new List<ValidationResult>();

            if (string.IsNullOrEmpty(this.Rival1))
            {
                results.Add(new ValidationResult("Не вказано конкурент 1"));
            }

            if (string.IsNullOrEmpty(this.Rival2))
            {
                results.Add(new ValidationResult("Не вказано конкурент 2"));
            }

            // Zero is accepted as a valid type; only values such as -1 add an error.
            if (this.MonitoringType < 0)
            {
                results.Add(new ValidationResult("Не вказано тип моніторингу"));
            }


            return results;
        }
    }

    public class PsychologicalRecord
    {
        public int Id { get; set; }

        public int PsychologicalId { get; set; }

        public int NomenId { get; set; }

        public decimal PurchasePrice { get; set; }

        public decimal RealizationPrice { get; set; }

        public decimal Price { get; set; }

        public decimal Price1 { get; set; }

        public decimal TypePrice { get; set; }

        public decimal TypePrice1 { get; set; }

        public DateTime TS { get; set; }

        public string UserLogin { get; set; }

        public string NomenName { get; set; }

        public string MakerName { get; set; }

        public string SiName { get; set; }

        public int NomenCode { get; set; }
        public bool Selected { get; set; }

        public string Rival1 { get;  set; }
        public string Rival2 { get;  set; }
    }
}
