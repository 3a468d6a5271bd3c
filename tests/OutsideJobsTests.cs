/*
 * Drives jobs that call out of the service, using the shared fixture's base URL, run folder and
 * request helper. The CCSR job gets an XML file and a fresh self-signed certificate made with
 * openssl, and must return the upload receipt. SBizKB checks how a control number is cut down, and
 * the NBS client checks a single-bank lookup.
 */
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using AlnenorWebService.rs.nbs.wsOsnovniSifarnici;
using Xunit;

namespace Alnenor.Tests
{
    /// <summary>The jobs that reach systems outside the service, here their stand-ins.</summary>
    [Collection("service")]
    public class OutsideJobsTests
    {
        readonly ServiceFixture service;

        public OutsideJobsTests(ServiceFixture service)
        {
            this.service = service;
        }

        [Fact]
        public void CcsrPostsTheXmlFileAndReturnsTheReceipt()
        {
            string xml = Path.Combine(service.RunDir, "ccsr.xml");
            string certificate = Path.Combine(service.RunDir, "atp.cer");
            File.WriteAllText(xml, "<?xml version=\"1.0\"?><CCSRDokument><Stavka>1</Stavka></CCSRDokument>");
            // Writes DER output with no passphrase (-nodes), valid for one day; the key goes
            // beside the certificate with a .key suffix.
            Process openssl = Process.Start(new ProcessStartInfo("openssl", "req -x509 -newkey rsa:2048 -nodes -subj /CN=probni -days 1 -outform DER -keyout " + certificate + ".key -out " + certificate) { UseShellExecute = false, RedirectStandardError = true });
            // Standard error is read to the end before waiting; otherwise a full pipe could block
            // openssl, and WaitForExit would never return.
            openssl.StandardError.ReadToEnd();
            openssl.WaitForExit();

            string receipt = service.Text("CCSR", new { XMLDokument = "ccsr.xml", XMLPutanja = xml, ATPDokument = "atp.cer", ATPPutanja = certificate, URL = service.BaseUrl + "stubs/Upload.ashx" });
            // The receipt names the root element and the file's byte length, read from disk so the
            // two match exactly.
            Assert.Equal("Primljeno: CCSRDokument, " + new FileInfo(xml).Length + " bajtova", receipt);

            // A file outside the server's temporary folder, here the service's own settings, is not read.
            string settings = Path.Combine(ServiceFixture.Root, "002_AlnenorWebService", "src", "AlnenorWebService", "ParametriServisa.xml");
            Assert.Equal("", service.Text("CCSR", new { XMLDokument = "ParametriServisa.xml", XMLPutanja = settings, ATPDokument = "atp.cer", ATPPutanja = certificate, URL = service.BaseUrl + "stubs/Upload.ashx" }));
        }

        [Fact]
        public void SBizKBTakesSixCharactersOfTheControlNumber()
        {
            // The input letters are all distinct, so the result shows which characters are picked:
            // positions 3, 7, 12, 10, 18 and 1, in that order.
            Assert.Equal("CGLJRA", service.Text("SBizKB", new { kb = "ABCDEFGHIJKLMNOPQR" }));
        }

        [Fact]
        public void NbsClientGetsOnlyTheAskedBank()
        {
            CoreService client = new CoreService { Url = service.BaseUrl + "stubs/CoreService.asmx", AuthenticationHeaderValue = new AuthenticationHeader() };
            // Only the second filter is set. The answer must hold exactly one row, and that row's
            // Name is checked.
            DataSet banks = client.GetBank(null, 160, null, null, null);
            DataRow bank = Assert.Single(banks.Tables[0].Rows.Cast<DataRow>());
            Assert.Equal("Druga probna banka a.d. Novi Sad", bank["Name"]);
        }
    }
}
