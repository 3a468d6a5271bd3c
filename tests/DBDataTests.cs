/*
 * Tests the shared DBData and DBConnection helpers directly. They cover the statement-word check,
 * the tab-delimited export under a foreign culture, error message extraction, scalar reads and
 * per-connection disconnect. Connection tests open ODBC connections to the AlnenorDB source with
 * the fixture's credentials and always disconnect them in finally or at the end.
 */
using System;
using System.Data;
using System.Data.Odbc;
using System.Globalization;
using System.Threading;
using Alnenor.MIVORIA.DBService;
using Xunit;

namespace Alnenor.Tests
{
    /// <summary>The DBService rules that every job rests on.</summary>
    [Collection("service")]
    public class DBDataTests
    {
        /// <summary>
        /// Shared service fixture, used here only for its credentials and its database log.
        /// </summary>
        readonly ServiceFixture service;

        public DBDataTests(ServiceFixture service)
        {
            this.service = service;
        }

        [Fact]
        public void ProveriInsDelUpdRejectsOnlyWholeWords()
        {
            // UPDATE is found as a whole word in any case, even after a semicolon in an otherwise
            // valid select.
            Assert.True(DBData.ProveriInsDelUpd("select sf_x('a'); UPDATE dba.t set x=1"));
            // The check returns true on a statement word wherever it stands, here after a quote.
            Assert.True(DBData.ProveriInsDelUpd("x' delete from t --"));
            Assert.True(DBData.ProveriInsDelUpd("Insert"));
            // These words embedded inside function names, or in words such as updated and
            // reinsert, do not count, so these return false.
            Assert.False(DBData.ProveriInsDelUpd("select sf_wsdodeliagentakomitentu('1') from sys.dummy"));
            Assert.False(DBData.ProveriInsDelUpd("select sf_wsupdate_stanje(), 'updated', 'reinsert' from sys.dummy"));
            // Null input returns false rather than throwing.
            Assert.False(DBData.ProveriInsDelUpd(null));
        }

        [Fact]
        public void DataSetToTabDelimitedWritesDecimalsWithTheGivenSeparatorOnAnyCulture()
        {
            DataSet ds = new DataSet();
            DataTable table = ds.Tables.Add();
            table.Columns.Add("Sifra", typeof(string));
            table.Columns.Add("Saldo", typeof(decimal));
            table.Rows.Add("K1", 1234.5m);
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                // German culture writes 1234,5, so the output must depend only on the separator
                // argument, not on the thread culture.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                // The header row comes first, columns are split by tabs and every row ends with
                // \r\n.
                Assert.Equal("Sifra\tSaldo\r\nK1\t1234,5\r\n", DBData.DataSetToTabDelimited(ds, ","));
                // An empty separator gives the invariant point: 1234.5.
                Assert.Equal("Sifra\tSaldo\r\nK1\t1234.5\r\n", DBData.DataSetToTabDelimited(ds, ""));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ObradiGreskuGivesTheDatabaseMessageOrTheExceptionMessage()
        {
            // Wrong credentials make the test connection throw an OdbcException, which is then
            // passed to ObradiGresku.
            OdbcException refused = Assert.Throws<OdbcException>(() => DBConnection.TestOdbcCredentials("AlnenorDB", ServiceFixture.User, "pogresna"));
            // For an OdbcException the result is the database error text.
            Assert.Equal("[Stand-in][SQL Anywhere]Invalid user ID or password", DBConnection.ObradiGresku(null, refused));
            // Any other exception gives its Message.
            Assert.Equal("Nema veze", DBConnection.ObradiGresku(null, new InvalidOperationException("Nema veze")));
            // With no exception at all, the result is an empty string.
            Assert.Equal("", DBConnection.ObradiGresku(null, null));
        }

        [Fact]
        public void UzmiScalarGivesTheFirstColumnOfTheFirstRow()
        {
            OdbcConnection connection = DBConnection.ConnectOdbc("AlnenorDB", ServiceFixture.User, ServiceFixture.Password, 6000);
            try
            {
                // UzmiScalar returns the first column of the first row. Here that value equals the
                // statement text.
                Assert.Equal("select 'x' from sys.dummy", DBData.UzmiScalar(connection, "select 'x' from sys.dummy"));
                // A statement that returns no row gives null.
                Assert.Null(DBData.UzmiScalar(connection, "set temporary option x = 1"));
            }
            finally
            {
                DBConnection.Disconnect(connection);
            }
        }

        [Fact]
        public void DisconnectClosesItsOwnConnectionAndNotTheLastOpened()
        {
            OdbcConnection first = DBConnection.ConnectOdbc("AlnenorDB", ServiceFixture.User, ServiceFixture.Password, 6000);
            OdbcConnection second = DBConnection.ConnectOdbc("AlnenorDB", ServiceFixture.User, ServiceFixture.Password, 6000);
            // Disconnect closes only the connection passed to it. The second connection, opened
            // last, stays open.
            DBConnection.Disconnect(first);
            Assert.Equal(ConnectionState.Closed, first.State);
            Assert.Equal(ConnectionState.Open, second.State);
            DBConnection.Disconnect(second);
            Assert.Equal(ConnectionState.Closed, second.State);
        }

        [Fact]
        public void DisconnectSendsKillConnectionsWithItsTextLiteralQuotedOnce()
        {
            DBConnection.Disconnect(DBConnection.ConnectOdbc("AlnenorDB", ServiceFixture.User, ServiceFixture.Password, 6000));
            // The kill query that Disconnect sends must carry its text literal with single quotes,
            // not doubled ones.
            Assert.Contains(service.Log(), line => line.Contains("(select A.blocked,'SPID with blocked 0' from sys.sysprocesses A where blocked>0)"));
        }
    }
}
