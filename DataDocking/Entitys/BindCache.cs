/*
 * Holds a user name and an order id as two plain strings.
 */
namespace DataDocking.Entitys
{
    public class BindCache
    {
        public string username { get; set; }

        public string orderid { get; set; }
    }
}
