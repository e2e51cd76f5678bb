/*
 * Runs against the configured database and the shared Master objects. The tests cover
 * ExpressCommand and ExecuteCommand round trips, the return codes and log lines that failures
 * produce, CommandResponse message text and StartupManager settings. Rows are keyed by Unique
 * titles, so reruns against the same tables do not collide.
 */
using System;
using System.IO;
using TORVIRIA;
using Xunit;

// Master's settings are shared, and one test points them at another connection string.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TORVIRIA.Tests
{
    public class DataBaseTests
    {
        /// <summary>
        /// LogException writes to the base directory plus the LogFile setting, so these tests
        /// expect that setting to name this file.
        /// </summary>
        private static readonly string LogFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "torviria-tests.log");

        public static string Unique()
        {
            // The "N" format gives 32 hex digits without hyphens, so the result is always 36
            // characters. Callers rely on that when they take 20- or 12-character prefixes.
            return "word" + Guid.NewGuid().ToString("N");
        }

        [Fact]
        public void ExpressCommandInsertsUpdatesAndDeletesARecord()
        {
            DataBaseManager db = Master.DataBase;
            string title = Unique();
            // Each parameter row is name, value and type code, in that order.
            string[,] key = { { "@key", title, "s" } };

            CommandResponse insert = db.ExpressCommand(DataBaseManager.TrasactSQLEnum.INSERT, "records",
                new string[,] { { "@title", title, "s" }, { "@category", "book", "s" } });
            Assert.Equal(0, insert.Get_returnCode());
            // One affected row is reported through Get_DataRows.
            Assert.Equal(1, insert.Get_DataRows());

            CommandResponse update = db.ExpressCommand(DataBaseManager.TrasactSQLEnum.UPDATE, "records",
                new string[,] { { "@category", "music", "s" } }, "WHERE title=@key", key);
            Assert.Equal(1, update.Get_DataRows());
            CommandResponse select = db.ExecuteCommand("SELECT category FROM records WHERE title=@key", key, 1);
            Assert.Equal("music", select.Get_DataRecords().Rows[0]["category"]);

            CommandResponse delete = db.ExpressCommand(DataBaseManager.TrasactSQLEnum.DELETE, "records",
                new string[0, 3], "WHERE title=@key", key);
            Assert.Equal(1, delete.Get_DataRows());
            // The title is a hex string from Unique, so concatenating it into the SQL cannot break
            // the quoting.
            CommandResponse count = db.ExecuteQuery("SELECT COUNT(*) FROM records WHERE title='" + title + "'", DataBaseManager.TrasactSQLEnum.SCALAR);
            Assert.Equal("0", count.Get_SingleResult());
            // A WHERE clause that matches nothing still returns code 0: zero affected rows is not
            // an error.
            Assert.Equal(0, db.ExpressCommand(DataBaseManager.TrasactSQLEnum.DELETE, "records", new string[0, 3], "WHERE id < 0").Get_returnCode());
        }

        [Fact]
        public void FailuresComeBackAsCodesAndAreLogged()
        {
            CommandResponse noTable = Master.DataBase.ExpressCommand(DataBaseManager.TrasactSQLEnum.INSERT, "", new string[,] { { "@title", "x", "s" } });
            // An empty table name comes back as DB_CONNECTFAILED with exactly one error on the
            // stack, not as an exception.
            Assert.Equal((int)CommandResponse.ReturnCodeEnum.DB_CONNECTFAILED, noTable.Get_returnCode());
            Assert.Single(noTable.Get_errorStack());

            CommandResponse badSql = Master.DataBase.ExecuteQuery("SELEC nothing FROM records");
            Assert.Equal((int)CommandResponse.ReturnCodeEnum.DB_SELECTERROR, badSql.Get_returnCode());
            // The same shared log file keeps lines from earlier runs, so Contains only shows the
            // message was logged at some point.
            Assert.Contains("Inside ExecuteSelectCommand", File.ReadAllText(LogFile));

            // The missingProvider entry yields only "Server=localhost" with no provider (see
            // SettingsAreReadFromTheConfiguration), so creating the command fails.
            Master.StartUp.Set_DBString("missingProvider");
            try
            {
                CommandResponse noProvider = Master.DataBase.ExecuteQuery("SELECT 1");
                Assert.Equal((int)CommandResponse.ReturnCodeEnum.DB_CONNECTFAILED, noProvider.Get_returnCode());
                Assert.Contains("At Create Command", File.ReadAllText(LogFile));
            }
            finally
            {
                // Master's settings are shared, so the real connection name must be restored even
                // when an assertion throws.
                Master.StartUp.Set_DBString("dbConnectionString");
            }
        }

        [Fact]
        public void LogExceptionAppendsTheMessageAndTheException()
        {
            string marker = Unique();
            Master.Utility.LogException(new InvalidOperationException("boom"), marker);
            // The log is appended by every test, so the line is located by its unique marker.
            string line = Array.Find(File.ReadAllLines(LogFile), l => l.Contains(marker));
            // The exception is appended in its string form, which starts with its type name and
            // message.
            Assert.Contains("System.InvalidOperationException: boom", line);
        }

        [Fact]
        public void GenerateMessageListsTheCodesAndEachError()
        {
            CommandResponse response = new CommandResponse(CommandResponse.ReturnCodeEnum.DB_INVSQLCOMMAND,
                CommandResponse.StatusCodeEnum.STAT_INVCOMMAND, new CommandError(CommandResponse.ReturnCodeEnum.DB_INVSQLCOMMAND, "bad"));
            response.Add_errorStack(new CommandError(CommandResponse.StatusCodeEnum.STAT_FAIL, "worse"));
            // Codes print as integers: DB_INVSQLCOMMAND 1001, STAT_INVCOMMAND 5, STAT_FAIL 1. Each
            // stacked error gets its own line, and CommandError accepts either enum.
            Assert.Equal("ReturnCode=1001, StatusCode=5<br /><br />ErrorCode=1001 , ErrorMessage=bad<br />ErrorCode=1 , ErrorMessage=worse<br />",
                response.GenerateMessage());
            response = new CommandResponse();
            response.Add_errorStack(new CommandError(CommandResponse.ReturnCodeEnum.RET_FAIL, "none"));
            // A default response carries return and status codes of 0.
            Assert.Equal("ReturnCode=0, StatusCode=0<br /><br />ErrorCode=1 , ErrorMessage=none<br />", response.GenerateMessage());
        }

        [Fact]
        public void SettingsAreReadFromTheConfiguration()
        {
            StartupManager startUp = new StartupManager();
            Assert.Equal("102400", startUp.Configuration("FileuploadSize"));
            Assert.Null(startUp.Configuration("NoSuchSetting"));
            // Passing true returns the provider name instead of the connection string.
            Assert.Equal("MySqlConnector", startUp.ConnectionString(true));
            startUp.Set_DBString("missingProvider");
            Assert.Equal("Server=localhost", startUp.ConnectionString());
            Assert.Equal(42, startUp.ConvertInt("42"));
            // Surrounding spaces are tolerated.
            Assert.True(startUp.ConvertBool(" True "));
        }
    }
}
