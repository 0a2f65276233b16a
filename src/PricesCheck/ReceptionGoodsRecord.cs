/*
 * Plain data holder for one item line: item id, code and names, a weight flag, a quantity, a
 * timestamp and local document and record ids.
 */
using System;

namespace PricesCheck
{
    class ReceptionGoodsRecord
    {
        public int DocRecID { get; set; }

        public int NomenId { get; set; }


        public string NomenName { get; set; }

        public int NomenCode { get; set; }

        public string MakerName { get; set; }

        public string SiName { get; set; }

        public bool IsWeight { get; set; }

        /// <summary>
        /// A double, so the quantity can hold fractional amounts.
        /// </summary>
        public double Kilk { get; set; }


        public DateTime TS { get; set; }
        public int LocalDocID { get;  set; }
        public int LocalDocRecID { get;  set; }
    }
}
