/*
 * Pairs an old integer id with a new one, under a user name.
 */
namespace DataDocking.Entitys
{
    public class PrimaryKeyTemp
    {
        public int OldId { get; set; }

        public int NewId { get; set; }

        public string UserName { get; set; }
    }
}
