/*
 * Works against the historian's SQL side directly, with no chart. Server builds an aaServer for
 * the host's server name with SQL login credentials and returns it unlogged, so each test makes
 * its own LogOn call. The annotation test writes through one server object and reads through
 * another, so the row must come from the database. It removes its row before asserting, so a
 * failed check leaves nothing behind. The last test points the alarm grid's connection check at
 * the same Runtime database.
 */
using System;
using System.Data;
using System.Linq;
using ElleLix.AlarmGrid.Common.Constants;
using ElleLix.AlarmGrid.Common.Util;
using ElleLix.HistClient.Database;
using TrendHost;
using Xunit;

namespace HmiSuite.Tests.TrendChart
{
    /// <summary>
    /// The historian's SQL side on its replacement (stubs/alarmdb, start.sh has run): the server object's logon and
    /// annotations in the Runtime database, and the alarm grid's SQL check reading the historian's partner.
    /// </summary>
    public class HistorianServerTests
    {
        private static aaServer Server(string password)
        {
            aaServer server = (aaServer)aaServersFactory.Create(false).Add(TrendHostForm.ServerName, false);
            // With integrated security off, the UserName and Password set next are the credentials
            // used to log on.
            server.IntegratedSecurity = false;
            server.UserName = TrendFixture.User;
            server.Password = password;
            return server;
        }

        [Fact]
        public void LogOnWithAWrongPasswordIsRefused()
        {
            aaServer server = Server("wrong");
            string error;
            Assert.False(server.LogOn(out error));
            Assert.Contains("Access denied", error);
            Assert.False(server.LoggedOn);
        }

        [Fact]
        public void AnAnnotationOutlivesTheServerObjectThatAddedIt()
        {
            // A GUID in the text makes the row unique, so Single finds this run's annotation even
            // when others exist.
            string text = "Checked " + Guid.NewGuid().ToString("N");
            DateTime when = DateTime.UtcNow.AddMinutes(-10);
            string error;
            aaServer writer = Server(TrendFixture.Password);
            Assert.True(writer.LogOn(out error), error);
            writer.AddAnnotation(new aaTag("Tank1.Level", writer), when, false, text);

            aaServer reader = Server(TrendFixture.Password);
            Assert.True(reader.LogOn(out error), error);
            // A two-minute window around the stored time, limited to Tank1.Level, narrows the
            // query to the annotation just written.
            DataRowView row = reader.GetAnnotations(new[] { "Tank1.Level" }, null, when.AddMinutes(-1), when.AddMinutes(1), true, false)
                .Cast<DataRowView>().Single(r => (string)r["Content"] == text);
            reader.RemoveAnnotation((int)row["AnnotationKey"]);
            Assert.Equal(TrendFixture.User, row["UserName"]);
            // A nonzero user key shows the row is linked to a user entry, not only to a name.
            Assert.NotEqual(0, row["UserKey"]);
        }

        [Fact]
        public void AlarmGridSqlCheckReadsTheHistoriansPartner()
        {
            SQLMode mode;
            bool exists;
            string partner;
            Assert.True(NetworkUtil.CheckSQLConnection(string.Empty, "127.0.0.1,3306", "Runtime", "alarmuser", "alarmpass",
                SQLServerAuthenticationMode.SqlServerMode, out mode, out exists, out partner));
            Assert.Equal("historian2", partner);
        }
    }
}
