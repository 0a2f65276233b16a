/*
 * Plain data holder pairing a numeric client id with a short display name.
 */
namespace PricesCheck
{
    class Client
    {
        public int Id { get; set; }

        public string ShortName { get; set; }
    }
}
