/*
 * Tests the running service end to end through the shared fixture. They cover Basic authentication
 * and the SQL that several web methods build from caller values. Each test sends form fields from
 * an anonymous object, then checks the returned statement text or the lines the host logs.
 */
using System.Linq;
using System.Net;
using Xunit;

namespace Alnenor.Tests
{
    /// <summary>The service as its callers reach it: Basic authentication and the first jobs.</summary>
    [Collection("service")]
    public class StartTests
    {
        readonly ServiceFixture service;

        public StartTests(ServiceFixture service)
        {
            this.service = service;
        }

        [Fact]
        public void BasicAuthenticationLogsInToTheDatabaseAsTheCaller()
        {
            // No header and a wrong password are both refused; only the fixture's user and
            // password are let through.
            Assert.Equal(HttpStatusCode.Unauthorized, service.Send("AlnenorWebService.asmx", null, null).StatusCode);
            Assert.Equal(HttpStatusCode.Unauthorized, service.Send("AlnenorWebService.asmx", null, ServiceFixture.User, "pogresna").StatusCode);
            Assert.Equal(HttpStatusCode.OK, service.Send("AlnenorWebService.asmx", null).StatusCode);

            service.Statement("PodaciValuta", new { oznaka = "EUR-AUTH" });
            // A log line that starts with the user name and a tab ties this query to the
            // authenticated caller.
            Assert.Contains(service.Log(), line => line.StartsWith(ServiceFixture.User + "\t") && line.Contains("EUR-AUTH"));
        }

        [Fact]
        public void PodaciDokumenataBuildsTheQueryFromTheCallersValues()
        {
            // Only five parameters are named; Call sends every other one empty.
            string sql = service.Statement("PodaciDokumenata", new
            {
                siftipdok = "PRFAKT",
                broj = "2026-%",
                oddatuma = "2026-01-01",
                dodatuma = "2026-01-31",
                komitent = "K'01",
            });
            Assert.StartsWith("select operdok.operdoksk ID", sql);
            Assert.Contains("and tipdok.sifra = 'PRFAKT'", sql);
            // The expected text has a second % after the caller's pattern, so '2026-%' becomes
            // '2026-%%'.
            Assert.Contains("and operdok.brojdokb like '2026-%%'", sql);
            Assert.Contains("and Datum >= date('2026-01-01') and Datum <= date('2026-01-31')", sql);
            // The quote in K'01 is doubled inside the SQL literal.
            Assert.Contains("and primalac.sifra = 'K''01'", sql);
        }

        [Fact]
        public void AutoricambiArtikliKataloskiBrojLooksUpTheCode()
        {
            // The third argument sends the call to the other service class.
            string sql = service.Statement("ArtikliKataloskiBroj", new { sifra = "FILT-100" }, "AlnenorWebService_Autoricambi");
            Assert.Contains("from dba.artikal where artikal.tip = 'A' and artikal.sifra like 'FILT-100' order by artikal.sifra", sql);
        }

        [Fact]
        public void UbaciZagDokAnswersTheKeyAndRefusesAWriteInTheNote()
        {
            string key = service.Text("UbaciZagDok", new { vrstadokumenta = "FA", komitent = "K'01", napomena = "Hitno" });
            // The quote in komitent is doubled here too, and the '' is a parameter this call
            // leaves blank.
            Assert.StartsWith("select sf_wsubacizagdok('FA', '', 'K''01', ", key);
            Assert.Contains("'Hitno'", key);
            Assert.EndsWith(" ) from sys.dummy;", key);

            // A note containing the word update gets the refusal text back instead of a statement,
            // and the next line checks that no such call reached the log.
            Assert.Equal("Nedozvoljeni argumenti !!!", service.Text("UbaciZagDok", new { vrstadokumenta = "FA", napomena = "Molim update cene" }));
            Assert.DoesNotContain(service.Log(), line => line.Contains("sf_wsubacizagdok") && line.Contains("Molim update cene"));
        }
    }
}
