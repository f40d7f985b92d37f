/*
 * Checks SetConnectionConfig's link tests, where an empty string means the link opened and any
 * other text is the error. The assembly attribute below turns off parallel runs for every test
 * class in this assembly, including the ones that share ApiClient.Setting and standard output.
 */
using DataDocking.Utils;
using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// SetConnectionConfig against the MariaDB that .ci/run starts (users made there) and SQLite files.
    /// </summary>
    public class DataDockingTests
    {
        private static string Env(string name, string fallback) => Environment.GetEnvironmentVariable(name) ?? fallback;

        /// <summary>
        /// Read once, when the class is first used; without MYSQL_HOST it is localhost.
        /// </summary>
        private static readonly string Host = Env("MYSQL_HOST", "localhost");

        [Fact]
        public void MysqlLinkKeepsTheConfigOnlyWhenItOpens()
        {
            var check = new SetConnectionConfig();
            Assert.Equal("", check.CheckMysqlLink(Host, "robot_test", "robot", "robot_pass", "3306"));
            Assert.NotNull(check.tempConfig);

            // A failed check must also clear tempConfig, so the config kept by the earlier success
            // is gone.
            string message = check.CheckMysqlLink(Host, "robot_test", "robot", "wrong_pass", "3306");
            Assert.Contains("Access denied", message);
            Assert.Null(check.tempConfig);
        }

        [Fact]
        public void MysqlPasswordWithBracesLinks()
        {
            var check = new SetConnectionConfig();
            // Braces in the password, including an unbalanced }, must not stop the link.
            Assert.Equal("", check.CheckMysqlLink(Host, "robot_test", "robot_brace", "p{0}ss}", "3306"));
        }

        [Fact]
        public void SqliteLinkCreatesANewFileOrReportsAPathThatCannotOpen()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
            var check = new SetConnectionConfig();
            Assert.Equal("", check.CheckSqliteLink(path));
            Assert.True(File.Exists(path));

            // The folder named path + ".missing" does not exist, so the check must give a message
            // instead of an empty string.
            Assert.NotEqual("", check.CheckSqliteLink(Path.Combine(path + ".missing", "x.db")));
        }
    }
}
