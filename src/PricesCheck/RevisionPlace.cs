/*
 * Plain data holder pairing a place id with its name.
 */
namespace PricesCheck
{
    class RevisionPlace
    {
        public int Id { get; set; }

        public string Name { get; set; }
    }
}
