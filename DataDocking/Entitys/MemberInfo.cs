/*
 * Mutable record with no logic: integer ids and user type, a user name, three double point values,
 * a creation time, a nickname and a remark.
 */
namespace DataDocking.Entitys
{
    using System;

    public class MemberInfo
    {
        public int Id { get; set; }

        public int UserType { get; set; }

        public string UserName { get; set; }

        public int RecId { get; set; }

        public double Point { get; set; }

        public double SumPoint { get; set; }

        public double TicPoint { get; set; }

        public DateTime CrtTime { get; set; }

        public string NickName { get; set; }

        public string Remark { get; set; }
    }
}
