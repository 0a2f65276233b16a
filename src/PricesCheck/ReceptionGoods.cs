/*
 * Plain data holder for a document header: client and object ids with short names, document and
 * invoice numbers and dates, user and document ids, a closed flag and a record count.
 */
using System;

namespace PricesCheck
{
    class ReceptionGoods
    {
        public int ClientID { get; set; }

        public string ClientShortName { get; set; }

        public string ObjectShortName { get; set; }

        public DateTime Created { get; set; }

        public string DocNum { get; set; }

        public DateTime InvoiceDate { get; set; }

        public string  InvoiceNum { get; set; }

        public int UserID { get; set; }

        public int DocumentID { get; set; }

        /// <summary>
        /// Stored as an int, not a bool, so readers compare it as a number.
        /// </summary>
        public int IsClosed { get; set; }

        /// <summary>
        /// Same name and type as ReceptionGoodsRecord.LocalDocID.
        /// </summary>
        public int LocalDocID { get; set; }

        public int ObjectID { get; set; }

        public int RecordsCount { get; set; }

    }
}
