using DataDocking.Utils;
using System;

namespace ConnectionCheck
{
    /// <summary>
    /// Checks a database link with SetConnectionConfig:
    ///   mysql HOST DB USER PASS PORT
    ///   sqlite PATH [PASS]
    /// Prints OK, or the message the check returned.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            var check = new SetConnectionConfig();
            string message;
            if (args.Length == 6 && args[0] == "mysql")
                message = check.CheckMysqlLink(args[1], args[2], args[3], args[4], args[5]);
            else if ((args.Length == 2 || args.Length == 3) && args[0] == "sqlite")
                message = args.Length == 3 ? check.CheckSqliteLink(args[1], args[2]) : check.CheckSqliteLink(args[1]);
            else
            {
                Console.Error.WriteLine("usage: ConnectionCheck mysql HOST DB USER PASS PORT | sqlite PATH [PASS]");
                return 2;
            }
            Console.WriteLine(message.Length == 0 ? "OK" : message);
            return message.Length == 0 ? 0 : 1;
        }
    }
}
