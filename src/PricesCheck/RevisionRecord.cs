/*
 * Plain data holder for one revision line: place and item ids, a new quantity, item and place
 * names, a code and a barcode quantity.
 */
namespace PricesCheck
{
    class RevisionRecord
    {
        public int Id { get; set; }

        public int RevPlaceId { get; set; }

        public int NomenID { get; set; }

        public double NewKilk { get; set; }


        public int LocalPriceReviewID { get; set; }

        public string NomenName { get; set; }

        public string MakerName { get; set; }

        public string SiName { get; set; }

        public string RevPlaceName { get; set; }

        /// <summary>
        /// Typed string here, unlike the int NomenCode on the other record types, so comparisons
        /// across them need a conversion.
        /// </summary>
        public string NomenCode { get; set; }

        public double QuantityFromBarcode { get; set; }
    }
}
