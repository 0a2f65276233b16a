/*
 * Plain data holder for a revision header: id, date, lock value, mark, place id and a take count.
 */
using System;

namespace PricesCheck
{
    class Revision
    {
        public int RevisionID { get; set; }

        public DateTime RevisionDate { get; set; }

        public int RevisionLock { get; set; }

        public String RevisionMark { get; set; }

        public int RevisionPlaceId { get; set; }

        public int Take { get; set; }
    }
}
