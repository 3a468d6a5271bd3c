/*
 * Runs web methods through the shared fixture and checks the SQL each one sends. Statement gives
 * the SQL text of a call, Statements gives a collection of them, Text gives the method's own
 * string answer, and Log gives logged lines of user and text split by a tab. The same rules recur
 * across the tests: quotes in values are doubled, a value containing % goes through like with
 * another % appended while other values use =, empty values are dropped or sent as NULL, and some
 * keys are resolved by subselects in the database.
 */
using System;
using Xunit;

namespace Alnenor.Tests
{
    /// <summary>Reference, client, finance, staff, dashboard and QR-portal jobs through the running service.</summary>
    [Collection("service")]
    public class ReferenceJobsTests
    {
        readonly ServiceFixture service;

        public ReferenceJobsTests(ServiceFixture service)
        {
            this.service = service;
        }

        [Fact]
        public void CurrenciesAreFilteredByTheCallersCodeAndName()
        {
            string sql = service.Statement("PodaciValuta", new { oznaka = "E'U", naziv = "Evro%" });
            Assert.StartsWith("select valuta.valutask ID", sql);
            // The dropped empty checks leave a double space after the fixed condition. oznaka has
            // no % and so uses = with its quote doubled, while naziv uses like with a second %.
            Assert.EndsWith("from dba.valuta where valutask is not null  and valuta.oznaka = 'E''U' and valuta.naziv like 'Evro%%';", sql);
        }

        [Fact]
        public void DocumentTypesAreFilteredByCodeNameAndProgram()
        {
            string sql = service.Statement("TipDokumenta", new { sifra = "PRFAKT", naziv = "Faktura%", sifapl = "TRG'1" });
            // The program filter is an exists over program_tipdok joined to program, so a type
            // passes only if it is linked to a program with that code.
            Assert.Equal("select tipdok.sifra, tipdok.naziv, tipdok.formatbroja from dba.tipdok  where tipdok.sifra = 'PRFAKT' and  tipdok.naziv like 'Faktura%%' and "
                + " exists(select 1 from dba.program_tipdok join dba.program on program_tipdok.programsk=program.programsk where tipdok.tipdoksk=program_tipdok.tipdoksk and program.sifra='TRG''1');", sql);
        }

        [Fact]
        public void AnalyticAccountsAreFilteredByCodeNameAndKind()
        {
            string sql = service.Statement("PodaciAnalitika", new { sifra = "A1%", naziv = "O'Neil", vrsta = "Agent" });
            // vrsta matches the kind's name exactly and never goes through like.
            Assert.EndsWith("from dba.anal key join dba.vrstaanal where 1=1  and anal.sifra like 'A1%%' and anal.naziv = 'O''Neil' and vrstaanal.naziv='Agent';", sql);
        }

        [Fact]
        public void AnalyticAccountIsAddedWithTheCallersName()
        {
            Assert.Equal("select sf_wsUbaciAnalitiku('Agent', 'A1', 'O''Brien') from sys.dummy;", service.Text("UbaciAnalitiku", new { NazivVrste = "Agent", Sifra = "A1", Naziv = "O'Brien" }));
        }

        [Fact]
        public void ClientPaymentTermsAreReadForTheCallersClient()
        {
            string sql = service.Statement("DajUslovePlacanja", new { komid = "4217" });
            Assert.StartsWith("select rabat rabat1, rabat2, rabat3, popust, lom, grupaartsk grupaartID,", sql);
            // komid is sent quoted as text, not as a bare number.
            Assert.EndsWith("from dba.uslplac where uslplac.komsk='4217'", sql);
        }

        [Fact]
        public void LoyaltyCardIsIssuedWithTheCallersValues()
        {
            string key = service.Text("LUbaciKartKupca", new
            {
                tip = "3", sifra = "KK001", barkod = "8600001", naziv = "Ana Anic", aktivna = "D", komitent = "", datrodj = "1990-05-01",
                prezime = "Anic", ime = "Ana", imeoca = "Marko", mesto = "12", adresa = "Glavna 1", tel = "011", tel2 = "064",
                email = "ana@x.rs", pol = "Z", jmbg = "0105990",
            });
            // The empty komitent goes out as NULL rather than '', while every other value is
            // quoted as given.
            Assert.Equal("select sf_wslubacikartkup('3', 'KK001', '8600001', 'Ana Anic', 'D', NULL, '1990-05-01', 'Anic', 'Ana', 'Marko', '12', "
                + "'Glavna 1', '011', '064', 'ana@x.rs', 'Z', '0105990') from sys.dummy;", key);
        }

        [Fact]
        public void CashRegisterItemIsInsertedWithTheCallersValuesAndCommitted()
        {
            string key = service.Text("UbaciStavBlag", new
            {
                kljucdok = "9001", komitent = "K'01", sredplac = "GOT", sadrzaj = "Uplata pazara", iznos = "1500.50", orgjed = "OJ1", kljucoperdok = "",
            });
            // The empty kljucoperdok likewise becomes NULL, and the quote in the client code is
            // doubled.
            Assert.Equal("select sf_wsubacistavblag('9001', 'K''01', 'GOT', 'Uplata pazara', '1500.50', 'OJ1', NULL) from sys.dummy;", key);
            string[] log = service.Log();
            // LastIndexOf finds the most recent logged copy of this insert even if earlier tests
            // logged the same line; the next line must be a COMMIT from the same user.
            int at = Array.LastIndexOf(log, ServiceFixture.User + "\t" + key);
            Assert.True(at >= 0);
            Assert.Equal(ServiceFixture.User + "\tCOMMIT", log[at + 1]);
        }

        [Fact]
        public void InvoiceBookEntryIsInsertedWithTheCallersValues()
        {
            string key = service.Text("UbaciKUPFKIPF", new
            {
                vrsta = "KUF", kreator = "OJ1", komitent = "K'01", broj = "F-12", datum = "2026-02-03", valuta = "2026-03-05", iznos = "1200.00",
                valutap = "EUR", datprom = "2026-02-01", cb = "B", sadrzaj = "Racun", ekstdok = "EXT-9",
            });
            // Twelve values in call order; nothing is converted, so amounts and dates stay quoted
            // strings.
            Assert.Equal("select sf_wsubaciKUPFKIPF('KUF', 'OJ1', 'K''01', 'F-12', '2026-02-03', '2026-03-05', '1200.00', 'EUR', '2026-02-01', 'B', 'Racun', 'EXT-9') from sys.dummy;", key);
        }

        [Fact]
        public void AnalyticTagIsAddedToAFinancialItem()
        {
            Assert.Equal("select sf_wsubacianalstavfd('501', '321') from sys.dummy;", service.Text("UbaciAnalStavFD", new { kljuc = "501", analsk = "321" }));
        }

        [Fact]
        public void BankStatementItemsAreFilteredByKindNumberAndDates()
        {
            string sql = service.Statement("PodaciStavkiIzvoda", new
            {
                vrsta = "IZ%", broj = "7", oddatuma = "2026-01-01", dodatuma = "2026-01-31", uslov = "stavkafindok.knjizeno='D'",
            });
            // uslov is pasted in parentheses after the other filters, so the caller's condition
            // joins them with and and keeps any or of its own inside.
            Assert.EndsWith("where tipdok.sifra='FOIZVOD'  and vrstadok.brojbpref like 'IZ%%' and findok.brojb = '7' and findok.Datum >= date('2026-01-01') "
                + "and findok.Datum <= date('2026-01-31') and (stavkafindok.knjizeno='D');", sql);
        }

        [Fact]
        public void ReceivablesDueAreCalledWithTheCallersFiltersAndTheKeysTheDatabaseFinds()
        {
            string sql = service.Statement("DospecaIF", new
            {
                datumod = "2026-01-01", datumdo = "2026-03-31", agent = "5", komitent = "42", klaskom = "3", grupakom = "4", valutadok = "EUR",
                kn = "N", statusdok = "S", poslovanje = "R", fapf = "F", vrstadok = "FA", negsal = "D",
            });
            // The currency code becomes a subselect that falls back to SF_GlavnaValuta, and the
            // document kind is looked up by its number prefix.
            Assert.Equal("call dba.SP_WSDospecaIF('2026-01-01','2026-03-31','5','42','3','4',select coalesce(valutask,SF_GlavnaValuta(*)) from dba.valuta where oznaka='EUR',"
                + "'N','S','R','F',select vrstadoksk from dba.vrstadok where brojbpref='FA','D');", sql);
            // With no arguments the dates go out as '', unset keys as NULL, and three switches
            // take their defaults: K, Z and N.
            Assert.Equal("call dba.SP_WSDospecaIF('','',NULL,NULL,NULL,NULL,NULL,'K',NULL,'Z',NULL,NULL,'N');", service.Statement("DospecaIF"));
        }

        [Fact]
        public void MonthlyTurnoverIsCalledWithTheCallersFiltersAndTheKeysTheDatabaseFinds()
        {
            string sql = service.Statement("PrometArtPoMesGr", new
            {
                datumod = "2026-01-01", datumdo = "2026-06-30", grupaart = "11", proizvodjac = "12", klaskom = "13", grupakom = "14", komitent = "15",
                sifrakom = "K01", magacin = "MAG1", tipmag = "VP", artikal = "16", prodnab = "N", kojacena = "M", prok = "K", valprik = "EUR", sifnaz = "Sifra", zr = "R",
            });
            // Numeric keys are sent as bare numbers, while the warehouse, warehouse type and
            // display currency become subselects; the last argument, which is not given, is ''.
            Assert.Equal("call dba.SP_WSPromArtPoMesGr('2026-01-01','2026-06-30',11,12,13,14,15,'K01',"
                + "select anal.analsk from dba.anal key join dba.kom where tipmag is not null and kom.sifra='MAG1',select tipmagsk from dba.tipmag where sifra='VP',16,"
                + "'N','M','K',select valutask from dba.valuta where oznaka='EUR','Sifra','R','');", sql);
        }

        [Fact]
        public void StaffAreListedAsOnTheGivenDay()
        {
            string sql = service.Statement("PodaciRadnika", new { NaDan = "2026-02-01", OrgJed = "Prodaja", RMesto = "Kasir", MBP = "0042", Uslov = "lice.ime='Ana'" });
            // NaDan bounds both ends of the employment period, and a null datumdo also passes.
            Assert.Contains("radina.datumod <= '2026-02-01' and (radina.datumdo >= '2026-02-01' or radina.datumdo is null)) orgjed", sql);
            // Each filter is wrapped in its own parentheses, and Uslov is added as given.
            Assert.EndsWith("from dba.radnik key join dba.lice where 1=1  and (orgjed='Prodaja') and (nazivrm='Kasir') and (mbp='0042') and (lice.ime='Ana')", sql);
            // Without NaDan the same range is checked against today().
            Assert.Contains("radina.datumod <= today() and (radina.datumdo >= today() or radina.datumdo is null)) orgjed", service.Statement("PodaciRadnika"));
        }

        [Fact]
        public void DashboardReportIsGivenOnlyToALoginTheDatabaseAccepts()
        {
            Assert.Equal("select naziv, opis, nadan, period, datumod, datumdo, prodnab, kojacena from dba.dashboardizvestaj where username = 'probni';",
                service.Statement("DashBoardIzvestaj", new { un = ServiceFixture.User, pwd = ServiceFixture.Password }));
            // With a wrong password no statement reaches the database at all, not even an empty
            // query.
            Assert.Empty(service.Statements("DashBoardIzvestaj", new { un = ServiceFixture.User, pwd = "pogresna" }));
        }

        [Fact]
        public void QRScanUserIsRegisteredWithTheCallersValues()
        {
            string key = service.Text("UbaciWebQRScanKorisnik", new
            {
                email = "ana@x.rs", lozinka = "Tajna1", pib = "100200300", nazivfirme = "Firma doo", kontakt = "064111", token = "TK1",
            });
            Assert.Equal("select sf_wsUbaciWebQRScanKorisnik('ana@x.rs', 'Tajna1', '100200300', 'Firma doo', '064111', 'TK1') from sys.dummy;", key);
            // The same call with a quote in the company name doubles that quote and changes
            // nothing else.
            Assert.Equal("select sf_wsUbaciWebQRScanKorisnik('ana@x.rs', 'Tajna1', '100200300', 'O''Brien doo', '064111', 'TK1') from sys.dummy;", service.Text("UbaciWebQRScanKorisnik", new
            {
                email = "ana@x.rs", lozinka = "Tajna1", pib = "100200300", nazivfirme = "O'Brien doo", kontakt = "064111", token = "TK1",
            }));
            // The update call puts the quoted key first with no space after its comma, takes old
            // and new passwords, and ends with the update kind.
            Assert.Equal("select sf_wsAzurWebQRScanKorisnik('15','ana@x.rs', 'Tajna1', 'Tajna2', '100200300', 'O''Brien doo', '064111', 'TK1','P') from sys.dummy;", service.Text("AzurWebQRScanKorisnik", new
            {
                korisniksk = "15", email = "ana@x.rs", lozinka = "Tajna1", novalozinka = "Tajna2", pib = "100200300", nazivfirme = "O'Brien doo", kontakt = "064111", token = "TK1", tipazur = "P",
            }));
        }

        [Fact]
        public void LoyaltyCardsAreReadForTheCallersEmail()
        {
            // Empty filters are left out; Aktivan and Email are each parenthesized, and the quote
            // in the email is doubled.
            Assert.EndsWith("from dba.KarticaKupca kk where 1=1  and (Aktivan='D') and (Email='o''brien@x.rs')",
                service.Statement("LKarticaKupca", new { IDTipa = "", SifraKartice = "", Barkod = "", Aktivan = "D", IDKom = "", Email = "o'brien@x.rs" }));
        }

        [Fact]
        public void QRScanReceiptsAreStoredForTheCallersDatabase()
        {
            string key = service.Text("UbaciWebQRScanUcitaniRacuni", new { sbbaze = "SB-77", racuni = "R1;R2", korisniksk = "15", token = "TK1" });
            Assert.Equal("select sf_wsUbaciWebQRScanUcitaniRacuni('SB-77', 'R1;R2', '15', 'TK1') from sys.dummy;", key);
        }

        [Fact]
        public void QRScanLoadedReceiptsAreReadForTheCallersEmailAndDatabase()
        {
            // The database serial number and the email are compared with =, and the quote in the
            // email is doubled.
            Assert.EndsWith("and WebQRScanBaza.SerijskiBroj = 'SB-77' and WebQRScanKorisnik.email = 'o''brien@x.rs';",
                service.Statement("DajWebQRScanUcitaniRacuni", new { email = "o'brien@x.rs", sbbaze = "SB-77" }));
        }

        [Fact]
        public void TerritoryParentIsSentAsANumberOrNull()
        {
            string key = service.Text("UbaciPodr", new { tip = "M", sifra = "11000", naziv = "O'Neil", postbr = "11000", pozbr = "011", oznaka = "BG", opbroj = "70", isokod = "RS", nadredjeno = "7" });
            // nadredjeno "7" is sent unquoted, as a number.
            Assert.Equal("select sf_wsubacipodr('M', '11000', 'O''Neil', '11000', '011', 'BG', '70', 'RS', 7) from sys.dummy;", key);
            // The text "null" becomes SQL NULL rather than the string 'null'.
            Assert.EndsWith("'RS', NULL) from sys.dummy;", service.Text("AzurPodr", new { kljuc = "55", isokod = "RS", nadredjeno = "null" }));
        }

        [Fact]
        public void WritesRefuseInsertUpdateOrDeleteInAValueWithoutRunningIt()
        {
            // The word update inside an ordinary value is enough for the call to be refused.
            Assert.Equal("Nedozvoljeni argumenti !!!", service.Text("UbaciPodr", new { tip = "M", naziv = "Molim update regiona" }));
            Assert.Equal("Nedozvoljeni argumenti !!!", service.Text("LUbaciKartKupca", new { tip = "3", adresa = "delete ulica 1" }));
            Assert.Equal("Nedozvoljeni argumenti !!!", service.Text("UbaciWebDashboardKorisnik", new { username = "insert korisnik" }));
            // None of the three values appears in the log, so the refused calls ran no statement.
            Assert.DoesNotContain(service.Log(), line => line.Contains("update regiona") || line.Contains("delete ulica") || line.Contains("insert korisnik"));
        }

        [Fact]
        public void ClientKeyIsLookedUpByPibThenCodeThenName()
        {
            // pib wins over the code and the name when all three are given.
            Assert.Equal("select anal.analsk from dba.anal key join dba.kom where kom.regbroj = '100200300'", service.Text("DajAnalSKKomitenta", new { pib = "100200300", sifra = "K01", naziv = "Firma" }));
            // Without pib, the code wins over the name.
            Assert.Equal("select anal.analsk from dba.anal key join dba.kom where kom.sifra = 'K01'", service.Text("DajAnalSKKomitenta", new { sifra = "K01", naziv = "Firma" }));
            Assert.Equal("select anal.analsk from dba.anal key join dba.kom where kom.naziv = 'Firma'", service.Text("DajAnalSKKomitenta", new { naziv = "Firma" }));
            Assert.Equal("select anal.analsk from dba.anal key join dba.kom where kom.naziv = 'O''Brien doo'", service.Text("DajAnalSKKomitenta", new { naziv = "O'Brien doo" }));
        }

        [Fact]
        public void ClientLimitIsReadByTheKeyTheDatabaseReturns()
        {
            string sql = service.Statement("DajLimitKomitenta", new { komid = "4217", nadan = "2026-02-01" });
            // The limit row is found by the key that SF_LimitKomSK returns for the client and the
            // day, computed inside the database.
            Assert.EndsWith("from dba.LimitKomitenta where limitkomitentask=select SF_LimitKomSK('4217', '2026-02-01') from sys.dummy;", sql);
        }

        [Fact]
        public void LedgerTurnoverPicksTheViewAndTheOrgUnitFilterFromTheSwitches()
        {
            string real = service.Statement("PregledPrometaFOP", new { zr = "R", orgjed = "OJ1", hijorgjed = "D", valprikaz = "EUR" });
            // zr R picks the v_ib_stavker view, and hijorgjed D matches every unit under OJ1
            // through IN over a subquery on analnad.
            Assert.Contains("FROM dba.v_ib_stavker WHERE 1=1  and OrgJedSK IN ( select Anal.AnalSK from dba.Anal analnad", real);
            Assert.Contains("where analnad.sifra = 'OJ1' )", real);
            Assert.Contains("(select valutask from dba.valuta where oznaka='EUR')", real);
            string plain = service.Statement("PregledPrometaFOP", new { zr = "X", orgjed = "OJ1" });
            // Any other zr gives v_ib_stavkez, and without hijorgjed the unit is a single key
            // compared with =; with no valprikaz the currency defaults to DIN.
            Assert.Contains("FROM dba.v_ib_stavkez WHERE 1=1  and OrgJedSK = ( select anal.analsk from dba.anal where anal.sifra='OJ1')", plain);
            Assert.Contains("(select valutask from dba.valuta where oznaka='DIN')", plain);
            // komnaziv goes through like exactly as given, with no extra % added.
            Assert.Contains("WHERE 1=1  and KomitentNaziv like 'O''Neil%' ORDER BY", service.Statement("PregledPrometaFOP", new { komnaziv = "O'Neil%" }));
        }

        [Fact]
        public void RocValuteBrDanaNaplateKeepsTheRequestedRAndDefaultsKdToK()
        {
            // zr R passes unchanged, while kd X is not D and so becomes K; the two unset trailing
            // arguments are NULL.
            Assert.Equal("call dba.SP_RocValuteBrDanaNaplate('R','K','2026-01-01','2026-03-31',NULL,NULL);",
                service.Statement("RocValuteBrDanaNaplate", new { zr = "R", kd = "X", datumod = "2026-01-01", datumdo = "2026-03-31" }));
            // An unknown zr becomes Z, while kd D is kept.
            Assert.StartsWith("call dba.SP_RocValuteBrDanaNaplate('Z','D',", service.Statement("RocValuteBrDanaNaplate", new { zr = "X", kd = "D" }));
        }

        [Fact]
        public void PrometArtUslPassesTheCallersZrOn()
        {
            string sql = service.Statement("PrometArtUsl", new { sifart = "A1%", zr = "R" });
            // zr is written into the query as a literal, so the if expression and the cb
            // conditions compare it with Z and R inside SQL.
            Assert.Contains("cast((if 'R'='Z' then stavkaoperdok.CenaNab", sql);
            Assert.Contains("AND (( 'R'='Z' and (cb='B'or cb='F')) or ('R'='R' and (CB ='B'or cb='C'))", sql);
            Assert.Contains("and artikal.sifra like 'A1%%'", sql);
        }

        [Fact]
        public void TillTakingsUseTheReportKindAndTheCompanysRegistrationNumber()
        {
            string totals = service.Statement("PregledPazaraKase", new { iznosod = "100", nazprod = "Kod Mike's" });
            // The name filter appears in both halves of the UNION ALL, which is why the count is
            // two.
            Assert.Equal(2, totals.Split(new[] { " and anal.naziv = 'Kod Mike''s'" }, StringSplitOptions.None).Length - 1);
            Assert.Contains("racun.buyerid='10:select regbroj from dba.kom where komsk=0;'", totals);
            Assert.Contains("round(pazar/ukupno*100,2)", totals);
            // iznosod becomes a HAVING condition on the grouped takings, cast to decimal.
            Assert.Contains("GROUP BY anal.analsk, anal.sifra, anal.naziv, dat, sredplac.sifra, sredplac.naziv, kasa.komsk  HAVING pazar >= cast('100' as decimal(30,2)) UNION ALL", totals);
            string receipts = service.Statement("PregledPazaraKase", new { tippreg = "2" });
            // Report kind 2 lists single payments with zero totals and no grouping.
            Assert.Contains("placporac.iznos pazar, 0.0 ukupno, 0.0 procenat", receipts);
            Assert.DoesNotContain("GROUP BY", receipts);
        }

        [Fact]
        public void WorkHoursSendEmptyDaysAsNull()
        {
            string key = service.Text("UbaciRSate", new { mbp = "0042", datum = "2026-02-01", fleg = "R", dum = "1", kritobrldsk = "9", d1 = "8", d2 = "7.5", d31 = "4" });
            Assert.StartsWith("select sf_wsubacirsate('0042', '2026-02-01', 'R', '1', '9', '8', '7.5', NULL, NULL, ", key);
            Assert.EndsWith(", NULL, '4') from sys.dummy;", key);
            // Of the 31 day values only d1, d2 and d31 are given, so d3 to d30 are 28 NULLs, which
            // matches the ", NULL" count.
            Assert.Equal(28, key.Split(new[] { ", NULL" }, StringSplitOptions.None).Length - 1);
        }

        [Fact]
        public void QRScanUsageByContractBranchesOnServiceAndClient()
        {
            // Without a service code the query returns one row of four nulls, whatever the client.
            Assert.Equal("select null, null, null, null from sys.dummy;", service.Statement("DajWebQRScanKolPoUg", new { komsk = "42" }));
            string one = service.Statement("DajWebQRScanKolPoUg", new { komsk = "42", sifusl = "QR-USL" });
            // With both values given, the client key narrows the clients before the exists check
            // on the service.
            Assert.Contains("from dba.kom where kom.komsk='42' and exists(", one);
            Assert.Contains("and artikal.sifra='QR-USL' and grupaart.naziv='Softverske usluge')) order by kom.naziv;", one);
            // Without komsk only the exists check on the service remains.
            Assert.Contains("from dba.kom where exists(", service.Statement("DajWebQRScanKolPoUg", new { sifusl = "QR-USL" }));
        }

        [Fact]
        public void QRScanNoticesSendAMissingUserAsNull()
        {
            // The missing user key goes out as NULL, and the token is quoted.
            Assert.Equal("call dba.SP_WSDajWebQRScanObavestenja(NULL,'TK1');", service.Statement("DajWebQRScanObavestenja", new { token = "TK1" }));
            // Both key arguments that were not given are NULL, while the token and the read flag
            // are quoted.
            Assert.Equal("select SF_WSAzurWebQRScanObavestenjeProcitano(NULL,NULL, 'TK1', 'D') from sys.dummy;",
                service.Text("AzurWebQRScanObavestenjeProcitano", new { token = "TK1", procitano = "D" }));
        }
    }
}
