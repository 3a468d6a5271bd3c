/*
 * Calls the library classes directly and checks the SQL text they build or the strings their
 * crypto helpers return. LibraryTests opens one ODBC connection per test in its constructor, since
 * xUnit builds a new instance for each test, and closes it in Dispose. The query methods answer
 * with a DataSet whose single row carries the statement in its Naredba column, and Only pulls it
 * out. CryptoTests needs no connection: it checks cipher round trips, the six-digit character
 * code, the MD5 text and a file round trip in a fixed folder.
 */
using System;
using System.Data;
using System.Data.Odbc;
using System.IO;
using System.Linq;
using System.Text;
using Alnenor.CPop97.FOP;
using Alnenor.CPop97.Trgovina;
using Alnenor.MIVORIA.DBService;
using Alnenor.MIVORIA.TypeService;
using Xunit;

namespace Alnenor.Tests
{
    /// <summary>
    /// Library calls that no web method offers, called as a caller does: with a connection that
    /// DBConnection.ConnectOdbc opened on the stand-in's DSN.
    /// </summary>
    [Collection("service")]
    public class LibraryTests : IDisposable
    {
        /// <summary>
        /// Opened per test instance and released in Dispose, so no connection outlives its test.
        /// </summary>
        readonly OdbcConnection connection;

        public LibraryTests(ServiceFixture service)
        {
            // Opens the named DSN with the fixture's user and password; if this throws, every test
            // in the class fails before any assertion.
            connection = DBConnection.ConnectOdbc("AlnenorDB", ServiceFixture.User, ServiceFixture.Password, 6000);
        }

        public void Dispose()
        {
            DBConnection.Disconnect(connection);
        }

        /// <summary>
        /// Assert.Single fails the test unless the first table has exactly one row; the cast throws
        /// if Naredba holds anything but a string, such as DBNull.
        /// </summary>
        static string Only(DataSet ds)
        {
            return (string)Assert.Single(ds.Tables[0].Rows.Cast<DataRow>())["Naredba"];
        }

        [Fact]
        public void ClientMasterDataIsReadByTheGivenFilters()
        {
            // Empty strings leave a filter out, so only the code pattern, the registration number
            // and the final kind reach the WHERE clause. A value containing % goes through like
            // with one more % appended, so "K-%" turns into 'K-%%'.
            string sql = Only(Komitent.PodaciKomitenta(connection, "K-%", "", "101202303", "", "", "", "P"));
            Assert.StartsWith("select kom.komsk ID", sql);
            Assert.EndsWith("from dba.kom where kom.tip='E' and kom.sifra like 'K-%%' and kom.regbroj='101202303' and kom.pravnofizicko='P';", sql);
            // A value without % is compared with =, and its single quote is doubled so the name
            // stays one SQL literal.
            Assert.EndsWith("from dba.kom where kom.tip='E' and kom.naziv = 'O''Brien doo';", Only(Komitent.PodaciKomitenta(connection, naziv: "O'Brien doo")));
        }

        [Fact]
        public void OpenAdvancesAreFilteredByTheClientsAnalyticKeyAndName()
        {
            // Both filters are passed by name and come after the fixed document-type, debt-kind
            // and reversal conditions, analytic key first.
            string sql = Only(FinDok.NezatvoreniAvansiKomitenta(connection, analID: "321", naziv: "O'Brien doo"));
            Assert.EndsWith("where sifratipdok='FOKIF' and tipzaduzenja='A' and stornirano < potparval and analIDKom='321' and NazivKom = 'O''Brien doo';", sql);
        }

        [Fact]
        public void ClientIsInsertedWithTheCallersValues()
        {
            // Optional values that are not named go out as empty strings, so the function always
            // receives fifteen arguments; rabatk lands eleventh.
            string key = Komitent.UbaciKomitenta(connection, "K-77", "Trgovina Mara", "101202303", "Glavna 1", "11000", "Beograd", rabatk: "5");
            Assert.Equal("select sf_wsubacikomitenta('K-77', 'Trgovina Mara', '101202303', 'Glavna 1', '11000', 'Beograd', '', '', '', '', '5', '', '', '', '') from sys.dummy;", key);
            // Only the code and the name are given: the other thirteen arguments stay '' and the
            // quote in the name is doubled.
            Assert.Equal("select sf_wsubacikomitenta('K-78', 'O''Brien doo', '', '', '', '', '', '', '', '', '', '', '', '', '') from sys.dummy;", Komitent.UbaciKomitenta(connection, "K-78", "O'Brien doo"));
        }

        [Fact]
        public void ClientBalancesTakeTheCurrenciesTheDatabaseNames()
        {
            // The three currency arguments are subselects on SF_GlavnaValuta and SF_RealnaValuta
            // rather than literals, so the database chooses the currencies; komid comes after the
            // fixed switches.
            string sql = Only(Komitent.StanjeKomitenata(connection, "2026-06-30", "R", komid: "15", kupdob: "X"));
            Assert.StartsWith("call dba.sp_wsstanjekomitenata('2026-06-30', 'R', 'B', select SF_GlavnaValuta(*) from sys.dummy, select SF_RealnaValuta(*) from sys.dummy, select SF_GlavnaValuta(*) from sys.dummy, 'P', 'C', 'S', NULL, 'N', 'B', 'N', 'select datumknjizenja from dba.sistem', 'NEDOK', 'N', '15', 'S', NULL,", sql);
            Assert.EndsWith(", 'N', 'S', NULL, NULL, NULL, 'N');", sql);
        }

        [Fact]
        public void KomitentRedovnoPlacaOnlyWhenTheDatabaseAnswersOne()
        {
            // Only a database answer of one counts as regular payment, so any other answer must
            // give false.
            Assert.False(Komitent.KomitentRedovnoPlaca(connection, "Z", "101202303"));
        }

        [Fact]
        public void AgentIsAssignedToAClient()
        {
            Assert.Equal("select sf_wsdodeliagentakomitentu('7', '15') from sys.dummy;", Komitent.DodeliAgentaKomitentu(connection, "7", "15"));
        }

        [Fact]
        public void OrgUnitsAreReadByTheGivenFilters()
        {
            string sql = Only(OrgJed.PodaciOrgJed(connection, "%MP", "", "V", "12"));
            // "%MP" gains a trailing %, tipmag is quoted, and the key "12" is sent as a bare
            // number; the empty name filter leaves a double space after the kind condition.
            Assert.EndsWith("from dba.kom where kom.tip='I'  and kom.sifra like '%MP%' and kom.tipmag='V' and kom.komsk=12;", sql);
        }
    }

    public class CryptoTests
    {
        [Fact]
        public void TripleDesAndAesRoundTrip()
        {
            string text = "Šifra 3DES/AES ž";
            string des = CryptoService.Encrypt3DES(text);
            Assert.NotEqual(text, des);
            Assert.Equal(text, CryptoService.Decrypt3DES(des));
            string aes = CryptoService.EncryptAES(text);
            // The two ciphers must not produce the same text for the same input, and both must
            // bring back Š and ž intact.
            Assert.NotEqual(aes, des);
            Assert.Equal(text, CryptoService.DecryptAES(aes));
        }

        [Fact]
        public void UcpEncodesEachCharacterAsSixDigitsAndBack()
        {
            // Each character becomes its code point padded to six digits: Š is 352 and a is 97,
            // giving 000352 and 000097; false converts the digits back to text.
            Assert.Equal("000352000097", CryptoService.ConvertUCP("Ša", true));
            Assert.Equal("Ša", CryptoService.ConvertUCP("000352000097", false));
        }

        [Fact]
        public void Md5HashesTheUtf16Text()
        {
            Assert.Equal("AE69CACF57CE5E2F9417710D1F71C60D", CryptoService.CalculateMD5Hash("Alnenor"));
            // BitConverter writes the bytes as hyphenated hex, so the hyphens are removed before
            // comparing with the string form.
            Assert.Equal("AE69CACF57CE5E2F9417710D1F71C60D", BitConverter.ToString(CryptoService.CalculateMD5HashBytes("Alnenor")).Replace("-", ""));
        }

        [Fact]
        public void TestEncryptAndTestDecryptRoundTripThroughTheirFiles()
        {
            // Both paths are fixed. The folder is created if it is missing so that the input file
            // can be written.
            string input = Path.GetFullPath(@"C:\Radni\Pom\TestCryptoUTF16LE_A.txt");
            string output = Path.GetFullPath(@"C:\Radni\Pom\TestCryptoUTF16LE_WS.txt");
            Directory.CreateDirectory(Path.GetDirectoryName(input));
            // Encoding.Unicode writes UTF-16 little-endian with a byte order mark, matching the
            // file names.
            File.WriteAllText(input, "Sadržaj fajla", Encoding.Unicode);
            try
            {
                string second = null;
                // "000065000066" is the six-digit form of A and B. TestEncrypt returns one result
                // and fills second through ref, and TestDecrypt needs both to give back AB; the
                // output file must then hold the input's text.
                string first = Komitent.TestEncrypt("000065000066", ref second);
                Assert.Equal("AB", Komitent.TestDecrypt(first, second));
                Assert.Equal("Sadržaj fajla", File.ReadAllText(output, Encoding.Unicode));
            }
            finally
            {
                // Runs even when an assertion fails, so the next run starts without leftovers;
                // File.Delete does nothing for a file that does not exist.
                File.Delete(input);
                File.Delete(output);
            }
        }
    }
}
