/*
 * Tests that each trade document job builds the expected SQL, refuses bad input or writes the
 * expected update, all through the shared running service. Queries are checked through Statement,
 * and calls that run a function or update through Text and the log. Log lines read as user, tab,
 * statement. The refusal tests record the log length first, so they can check that the refused
 * call's own lines are a rollback followed by the connection release.
 */
using System.Linq;
using Xunit;

namespace Alnenor.Tests
{
    /// <summary>The jobs of the trade documents, through the running service.</summary>
    [Collection("service")]
    public class DocumentJobsTests
    {
        /// <summary>
        /// One running service shared by the "service" collection, so its log holds lines from
        /// every test.
        /// </summary>
        readonly ServiceFixture service;

        public DocumentJobsTests(ServiceFixture service)
        {
            this.service = service;
        }

        /// <summary>
        /// True when this user ran exactly this statement at any point in the shared log.
        /// </summary>
        bool Logged(string statement)
        {
            return service.Log().Contains(ServiceFixture.User + "\t" + statement);
        }

        [Fact]
        public void DocumentQueryAppliesEachFilterTheCallerGives()
        {
            string sql = service.Statement("PodaciDokumenata", new
            {
                id = "501",
                siftipdok = "PR%",
                prefvrstadok = "FA",
                broj = "FA-7",
                magacin = "M'1",
                kreator = "KR1",
                valuta = "EUR",
                uslov = "operdok.cb = 'A'",
            });
            // The base condition excludes documents with aktivan W. A code with % gets like and an
            // appended %.
            Assert.Contains("where operdok.aktivan<>'W'  and operdok.operdoksk='501' and tipdok.sifra like 'PR%%'", sql);
            Assert.Contains("and vrstadok.brojbpref = 'FA' and operdok.brojdokb = 'FA-7'", sql);
            // The warehouse code's apostrophe is doubled: M'1 becomes 'M''1'.
            Assert.Contains("and magacin.sifra = 'M''1' and kreator.sifra = 'KR1' and valuta.oznaka = 'EUR'", sql);
            // uslov is appended last, in parentheses.
            Assert.EndsWith(" and (operdok.cb = 'A')", sql);
        }

        [Fact]
        public void DocumentHeaderIsUpdatedWithTheCallersValues()
        {
            string answer = service.Text("AzurZagDok", new
            {
                kljuc = "501",
                vrstadokumenta = "FA",
                datum = "2026-03-01",
                komitent = "K'01",
                magacin = "M1",
                napomena = "Hitno",
                poug = "12",
                statusumag = "U",
            });
            // Absent arguments appear as '' in their fixed positions, so the function always gets
            // its full argument list.
            Assert.StartsWith("select sf_wsazurzagdok('501', 'FA', '2026-03-01', 'K''01', 'M1', '', ", answer);
            Assert.Contains(", 'Hitno', ", answer);
            // Some absent positions are written as unquoted NULL rather than ''. The given poug
            // and statusumag keep their places.
            Assert.Contains(", '',NULL,'12','',NULL,'','','','','','U' ) from sys.dummy;", answer);
        }

        [Fact]
        public void DocumentItemIsInsertedWithTheCallersValues()
        {
            string answer = service.Text("UbaciStavDok", new
            {
                kljucdok = "501",
                magacin = "M1",
                artusl = "A",
                sifartusl = "ART-9",
                kolicina = "2.5",
                vpcena = "100",
                napomena = "Hitno",
            });
            // An item insert with only seven values still passes the full list of positions: empty
            // strings, then one trailing NULL.
            Assert.Equal("select sf_wsubacistavdok('501', 'M1', 'A', 'ART-9', '', '', '2.5', '', '', '100', '', '', '', '', 'Hitno', '', '', '', '', '', '', '',NULL) from sys.dummy;", answer);
            // The item update keeps the caller's name text with the apostrophe doubled.
            Assert.StartsWith("select sf_wsazurstavdok('77', 'M1', 'A', 'ART-9', 'Caffe D''Oro', ",
                service.Text("AzurStavDok", new { kljucstav = "77", magacin = "M1", artusl = "A", sifartusl = "ART-9", nazartusl = "Caffe D'Oro" }));
        }

        [Fact]
        public void SizeColourRowIsInsertedForTheItem()
        {
            string answer = service.Text("UbaciStavRastera", new
            {
                kljucstav = "77",
                osobina1 = "VEL",
                vrednost1 = "XL",
                osobina2 = "BOJA",
                vrednost2 = "D'Oro",
                kolicina = "3",
            });
            // The two unused feature and value positions are passed as empty strings before the
            // quantity.
            Assert.Equal("select sf_wsubacistavrastera('77', 'VEL', 'XL', 'BOJA', 'D''Oro', '', '', '3') from sys.dummy;", answer);
        }

        [Fact]
        public void DocumentIsPostedInTheWarehouse()
        {
            // proknjizen P with magknj M sets the warehouse posting flag ProkMag. The key's
            // apostrophe is doubled.
            Assert.Equal("USPEŠNO ZAVRŠENO", service.Text("KnjizenjeOperDok", new { kljuc = "50'1", proknjizen = "P", magknj = "M" }));
            Assert.True(Logged("update dba.OperDok set ProkMag = 'P' where OperDokSK = '50''1';"));
        }

        [Fact]
        public void PostingFlagOtherThanPUnpostsTheLedger()
        {
            Assert.Equal("USPEŠNO ZAVRŠENO", service.Text("KnjizenjeOperDok", new { kljuc = "502", proknjizen = "D", magknj = "K" }));
            // With ledger posting (K) and a flag other than P, ProkKnj is set to N, which unposts
            // the ledger.
            Assert.True(Logged("update dba.OperDok set ProkKnj = 'N' where OperDokSK = '502';"));
        }

        [Fact]
        public void DocumentFieldUpdateRequiresTheIdAndClearsAnEmptyValue()
        {
            // Without IDDok the job answers with this message and sends no update.
            Assert.Equal("Obavezan je ID dokumenta !", service.Text("AzurDelBrojOperDok", new { DelovodniBroj = "DB-1" }));
            Assert.Equal("USPEŠNO ZAVRŠENO", service.Text("AzurDelBrojOperDok", new { IDDok = "503" }));
            // An absent value clears the column with unquoted NULL.
            Assert.True(Logged("update dba.OperDok set delovodnibroj = NULL where OperDokSK = '503';"));
            Assert.Equal("USPEŠNO ZAVRŠENO", service.Text("AzurDelBrojOperDok", new { IDDok = "503", DelovodniBroj = "D'1" }));
            // A given value is quoted with its apostrophe doubled.
            Assert.True(Logged("update dba.OperDok set delovodnibroj = 'D''1' where OperDokSK = '503';"));
        }

        [Fact]
        public void DocumentFieldUpdatesRefuseAWriteInAValue()
        {
            // Records the log length, so the helper checks only the lines this refused call added.
            int before = service.Log().Length;
            Assert.Equal("Nedozvoljeni argumenti !!!", service.Text("AzurPoslaoKontrolisao", new { IDDok = "504", IDPoslao = "1; delete from dba.anal" }));
            RolledBackBeforeRelease(before);
            before = service.Log().Length;
            Assert.Equal("Nedozvoljeni argumenti !!!", service.Text("KnjizenjeOperDok", new { kljuc = "505; delete from dba.operdok", proknjizen = "P" }));
            RolledBackBeforeRelease(before);
            before = service.Log().Length;
            Assert.Equal("Nedozvoljeni argumenti !!!", service.Text("PopuniPozivNaBroj", new { kljucdok = "505; delete from dba.operdok", model = "97" }));
            RolledBackBeforeRelease(before);
            before = service.Log().Length;
            Assert.Equal("Nedozvoljeni argumenti !!!", service.Text("PoveziFAiPD", new { IDFA = "501; delete from dba.operdok", IDPD = "502" }));
            RolledBackBeforeRelease(before);
            // None of the injected delete texts reached the database in any of the four jobs.
            Assert.DoesNotContain(service.Log(), line => line.Contains("; delete from dba."));
        }

        /// <summary>The refused call's transaction is rolled back, and the connection is then released by its own query.</summary>
        void RolledBackBeforeRelease(int before)
        {
            // Lines added since the refused call started.
            string[] after = service.Log().Skip(before).ToArray();
            // The first new line must be the ROLLBACK, so nothing ran before it.
            Assert.Equal(ServiceFixture.User + "\tROLLBACK", after[0]);
            // The next line must be the release query on sysprocesses, so no statement ran between
            // rollback and release.
            Assert.StartsWith(ServiceFixture.User + "\tSELECT Z2.spid as spid,", after[1]);
        }

        [Fact]
        public void DeliveryDetailsAreSavedWithTheCallersValues()
        {
            string answer = service.Text("AzurDetaljIsporuke", new
            {
                kljuc = "501",
                ojkom = "12",
                pibkomitenta = "100200300",
                adresaisporuke = "Glavna 1",
                rokisporuke = "15",
                netomasa = "12.5",
                predvidjenidatumotpreme = "2026-03-02 08:00",
                vozacime = "O'Neil",
            });
            // Integer fields are wrapped in cast(... as integer), and text fields are quoted.
            Assert.StartsWith("select sf_wsdetaljiisporuke('501', cast('12' as integer), '100200300', ", answer);
            Assert.Contains(", 'Glavna 1', ", answer);
            Assert.Contains(", 'O''Neil', ", answer);
            // An absent date becomes cast(NULL as date), so the typed position is kept.
            Assert.Contains(", cast('15' as integer), cast(NULL as date), ", answer);
            // The net mass is cast to double.
            Assert.Contains(", cast('12.5' as double), ", answer);
            // The planned dispatch time is cast to timestamp. One absent integer goes in as '0',
            // and an absent timestamp as a typed NULL.
            Assert.Contains(",cast('2026-03-02 08:00' as timestamp), cast('0' as integer), cast(NULL as timestamp), ", answer);
        }

        [Fact]
        public void DocumentLinkIsInsertedBetweenParentAndChild()
        {
            // Document ids are trimmed and go in unquoted (" 34 " becomes 34), while the link
            // purpose is quoted.
            Assert.Equal("select sf_wsubacivezuoperdok(12, 34, 'Otp''Fa') from sys.dummy;",
                service.Text("UbaciVezuOperDok", new { roditelj = "12", dete = " 34 ", svrhaveze = "Otp'Fa" }));
        }

        [Fact]
        public void DocumentLinksAreListedByTheGivenPartsOnly()
        {
            // Only the given parts appear in the where clause.
            Assert.Equal("select roditelj, dete, svrhaveze from dba.VezaOperDok where svrhaveze='Otp';",
                service.Statement("DajVezuOperDok", new { svrhaveze = "Otp" }));
            // Several parts are joined with and, and dete goes in as an unquoted number.
            Assert.Equal("select roditelj, dete, svrhaveze from dba.VezaOperDok where dete=34 and svrhaveze='Otp';",
                service.Statement("DajVezuOperDok", new { dete = "34", svrhaveze = "Otp" }));
        }

        [Fact]
        public void ReversalDocumentIsFormedFromTheCallersValues()
        {
            // The type, date, price, posting and flag values follow the key in a fixed order, with
            // the apostrophe doubled.
            Assert.Equal("select sf_wsformirajstornooperdok('501', 'P''S','2026-03-01','VP','D','N' ) from sys.dummy;",
                service.Text("FormirajStornoOperDok", new { kljuc = "501", stpov = "P'S", datum = "2026-03-01", cene = "VP", knjizi = "D", fabezotp = "N" }));
        }

        [Fact]
        public void InvoiceFromProformaTakesTheCustomersPaymentTermOnlyWhenAsked()
        {
            string answer = service.Text("FormirajFAodPF", new { brojpf = "PF'7", datum = "2026-03-01", roksakom = "D" });
            // The answer is the lookup of the proforma's linked document of type PRFAKT. The
            // proforma id comes from a subquery on its number.
            Assert.Equal("select sf_dajveznidokument_sk(select operdoksk from dba.operdok where brojdokb='PF''7';, 'PRFAKT') from sys.dummy;", answer);
            // The invoice is formed by a procedure call with the date cast to date and an exchange
            // rate from sf_dajkurs.
            Assert.Contains(service.Log(), line => line.StartsWith(ServiceFixture.User + "\tcall dba.sp_formirajfaktizprofakt(select operdoksk from dba.operdok where brojdokb='PF''7';, cast('2026-03-01' as date), select sf_dajkurs("));
            // roksakom D adds an update that sets the due date from the document date.
            Assert.Contains(service.Log(), line => line.Contains("update dba.operdok set operdok.valutap=operdok.datum + ") && line.Contains("PF''7"));

            // With roksakom N no due date update is sent for this proforma.
            service.Text("FormirajFAodPF", new { brojpf = "PF-8", datum = "2026-03-01", roksakom = "N" });
            Assert.DoesNotContain(service.Log(), line => line.Contains("update dba.operdok set operdok.valutap") && line.Contains("PF-8"));
        }

        [Fact]
        public void RequestIsFormedIntoDeliveryNotesWithTheDateInThirdPlace()
        {
            // The delivery date is the third argument. Ids and the count are unquoted, and the
            // warehouse apostrophe is doubled.
            Assert.Equal("select sf_formirajotpremnicezahteva(501,12,'2026-03-01','Z','M''1','VP',3) from sys.dummy;",
                service.Text("FormirajOtpremniceZahteva", new { ID = "501", IDVrsteOtp = "12", DatumOtp = "2026-03-01", PoCemu = "Z", IzMagacina = "M'1", CeneIz = "VP", UOtp = "3" }));
        }

        [Fact]
        public void RequestsNotMarkedDByTheDatabaseAreFormedIntoNotesAndInvoices()
        {
            // The document kind is resolved by its prefix in a subquery. The remaining flags C, C
            // and 0 are fixed by the job.
            Assert.Equal("select SF_FormirajOtpremniceZahteva(501, select vrstadoksk from dba.vrstadok where brojbpref='OT''P';, '2026-03-01', 'C', 'M1', 'C', 0 ) from sys.dummy;",
                service.Text("FormOtpOdZah", new { zahID = "501", vrsta = "OT'P", datum = "2026-03-01", izmag = "M1" }));
            // After forming the notes, the request is marked with SF_FakturisanZahtev and O.
            Assert.True(Logged("select SF_FakturisanZahtev(501, 'O') from sys.dummy;"));

            // The invoice variant passes D where the note variant passed the warehouse.
            Assert.Equal("select SF_FormirajPFaktureZahteva(502, select vrstadoksk from dba.vrstadok where brojbpref='FA';, '2026-03-02', 'C', 'D', 'C', 0 ) from sys.dummy;",
                service.Text("FormFAPFOdZah", new { zahID = "502", vrsta = "FA", datum = "2026-03-02" }));
            // The invoice variant marks the request with P.
            Assert.True(Logged("select SF_FakturisanZahtev(502, 'P') from sys.dummy;"));
        }

        [Fact]
        public void ServiceRequestHeaderIsInsertedWithTheCallersValues()
        {
            string answer = service.Text("UbaciZagZahZaServis", new
            {
                vrstadokumenta = "ZS",
                datum = "2026-03-01",
                komitent = "K'01",
                magacin = "M1",
                napomena = "Ne radi",
                licezakontakt = "Ana",
            });
            // Absent values between the warehouse and the note are passed as empty strings.
            Assert.StartsWith("select sf_wsubacizagzahzaservis('ZS', '2026-03-01', 'K''01', 'M1', '', ", answer);
            Assert.Contains(", 'Ne radi', ", answer);
            // The contact person is the last argument.
            Assert.EndsWith(", 'Ana' ) from sys.dummy;", answer);
        }

        [Fact]
        public void ServiceRequestIsUpdatedAndItsItemsKeepTheCallersText()
        {
            // The update keeps the caller's note, with the apostrophe doubled, at its fixed
            // position after the empty ones.
            Assert.StartsWith("select sf_wsazurzagzahzaservis('501', 'ZS', '2026-03-01', 'K01', '', '', '', '', '', '', 'Kupac''s laptop', ",
                service.Text("AzurZagZahZaServis", new { kljuc = "501", vrstadokumenta = "ZS", datum = "2026-03-01", komitent = "K01", napomena = "Kupac's laptop" }));
            Assert.Equal("select sf_wsubacistavzahzaservis('501', 'A1', 'O''Brien punjac', '1', '', '', '', '') from sys.dummy;",
                service.Text("UbaciStavZahZaServis", new { kljucdok = "501", sifra = "A1", naziv = "O'Brien punjac", kol = "1" }));
            Assert.Equal("select sf_wsazurstavzahzaservis('77', 'A1', 'O''Brien punjac', '', '', '', '1', '', '', '') from sys.dummy;",
                service.Text("AzurStavZahZaServis", new { kljucstav = "77", sifra = "A1", naziv = "O'Brien punjac", kol = "1" }));
            // The item list procedure takes nine quoted arguments, and every absent one is an
            // empty string.
            Assert.Equal("call dba.SP_WSDajStavZahZaServis('501','','','','','','O''Brien punjac','','');",
                service.Statement("DajStavZahZaServis", new { kljucdok = "501", naziv = "O'Brien punjac" }));
            Assert.Equal("call dba.SP_WSDajZakStavZahZaServis('501','','','','','','O''Brien punjac','','');",
                service.Statement("DajZakStavZahZaServis", new { kljucdok = "501", naziv = "O'Brien punjac" }));
        }

        [Fact]
        public void RequisitionIsMarkedFinished()
        {
            // The id is trimmed and unquoted, and the flag is quoted.
            Assert.Equal("select sf_wstrebovanjezavrseno(501, 'D') from sys.dummy;",
                service.Text("TrebovanjeZavrseno", new { ID = " 501 ", Zavrsen = "D" }));
        }

        [Fact]
        public void InvoiceIsFormedFromTheContract()
        {
            string answer = service.Text("FormirajFAodUG", new { brojug = "UG'7", vrstafa = "FA", datum = "2026-03-01" });
            // The invoice's due date is the given date plus the contract's own due-date gap,
            // valutap minus datum.
            Assert.StartsWith("select sf_formirajfakturupougovoru(operdoksk, (select vrstadoksk from dba.vrstadok where brojbpref='FA'), kreator, magacin, agentprodaje, valutask, 1, cast('2026-03-01' as date), cast('2026-03-01' as date) + (valutap-datum), null, null, sf_dajporeskiperiod(cast('2026-03-01' as date)), ", answer);
            // The function runs once per contract row selected by its number, with the apostrophe
            // doubled.
            Assert.EndsWith(" from dba.operdok where brojdokb='UG''7';", answer);
        }

        [Fact]
        public void ReturnablePackagingLoanNoteIsFormedFromTheItems()
        {
            // The id is trimmed, and the item list is passed as one quoted string.
            Assert.Equal("select SF_FormirajReversPovAmb(501, '11,12') from sys.dummy;",
                service.Text("FormirajReversPovAmb", new { dokID = " 501", Stavke = "11,12" }));
        }

        [Fact]
        public void WaybillHeaderIsInsertedWithTheCallersValues()
        {
            // All eight waybill values are quoted in a fixed order.
            Assert.Equal("select sf_wsubacizagtovlist('TL', '2026-03-01', 'KR1', 'O''Neil', '08:00', '16:00', '2026-03-01 07:30', 'BG-123' ) from sys.dummy;",
                service.Text("UbaciZagTovList", new { vrstadokumenta = "TL", datum = "2026-03-01", kreator = "KR1", vozac = "O'Neil", pocetak = "08:00", zavrsetak = "16:00", planirano = "2026-03-01 07:30", regbrvozila = "BG-123" }));
        }

        [Fact]
        public void DeliveredQuantityIsSignedByTheDocumentType()
        {
            Assert.Equal("USPEŠNO ZAVRŠENO", service.Text("AzurStavIsporucenaKol", new { IDStav = "77", kolicina = " 2.5 " }));
            // The trimmed quantity is multiplied by the sign (predznak) of the item's document
            // type, reached by key joins from the item.
            Assert.True(Logged("update dba.StavkaOperDok set IsporucenaKolicina = 2.5 * (select predznak from dba.tipdok key join dba.vrstadok key join dba.operdok key join dba.stavkaoperdok st where st.stavkaoperdoksk = 77) where StavkaOperDokSK = 77;"));
        }

        [Fact]
        public void ExternalOrderStepsOutOfOrderAreRefused()
        {
            // Without IDDok the status change is refused before any query.
            Assert.Equal("Obavezan je ID dokumenta !", service.Text("AzurStatusNalOtpFennotro", new { status = "T" }));
            // An unknown status code is refused with the status message.
            Assert.Equal("Nije ispravan status dokumenta !", service.Text("AzurStatusNalOtpFennotro", new { IDDok = "88", status = "X" }));
            Assert.Equal("Nije ispravan status dokumenta !", service.Text("AzurStatusNalOtpFennotro", new { IDDok = "88", status = "T" }));
            // For a known code, the document's current status is read first, and T is refused
            // against it.
            Assert.True(Logged("select statusumag from dba.operdok where operdoksk=88;"));
            // No status update is sent for document 88.
            Assert.DoesNotContain(service.Log(), line => line.Contains("set statusumag") && line.Contains("OperDokSK = 88;"));

            Assert.Equal("Obavezan je ID stavke !", service.Text("AzurStavOcitanaKol", new { kolicina = "2" }));
            // Item 89 may not be changed, so the quantity update never reaches the log.
            Assert.Equal("Nije dozvoljeno menjati ovu stavku !", service.Text("AzurStavOcitanaKol", new { IDStav = "89", kolicina = "2" }));
            Assert.DoesNotContain(service.Log(), line => line.Contains("set OcitanaKolicina") && line.Contains("StavkaOperDokSK = 89;"));
        }

        [Fact]
        public void SerialNumberIsAddedToAnItemAndDeletedByItsKey()
        {
            // The item id is unquoted, and the serial number is quoted with its apostrophe
            // doubled.
            Assert.Equal("select sf_wsubaciserbroj(501, 'SN''1') from sys.dummy;", service.Text("UbaciSerBroj", new { IDStavke = "501", serbroj = "SN'1" }));
            Assert.Equal("select sf_wsizbaciserbroj(77) from sys.dummy;", service.Text("IzbaciSerBroj", new { IDSerBroj = "77" }));
        }

        [Fact]
        public void SerialNumberStockFillsInTheDefaultsOfEmptyArguments()
        {
            // With no arguments the procedure gets the defaults Z, P, P, N and D, and NULL for the
            // date, the item flag and the condition.
            Assert.Equal("call dba.SP_SerBrojArtiklaStanje('Z','P','P',NULL,NULL,'N','D',NULL);", service.Statement("DajStanjeSerBrojeva"));
            // Given values replace the defaults, and quotes inside uslov are doubled, so the whole
            // condition becomes one literal.
            Assert.Equal("call dba.SP_SerBrojArtiklaStanje('R','N','P','2026-03-01','1','D','N','sifra like ''A%''');",
                service.Statement("DajStanjeSerBrojeva", new { ZR = "R", prokmag = "N", nadan = "2026-03-01", bezstavke = "1", pomag = "D", samosastanjem = "N", uslov = "sifra like 'A%'" }));
        }

        [Fact]
        public void TurnoverByClientAndArticleGivesTheSalesDocumentsKey()
        {
            // zr Z with prodnab P reads the Z-side sales view.
            Assert.Contains("v_prodaja_artkomz.dokprodkljuc IDProdDok, v_prodaja_artkomz.dokprodbroj BrojProdDok, ",
                service.Statement("PrometPoKomArtTRG", new { zr = "Z", prodnab = "P" }));
            // zr R with prodnab N reads the R-side purchase view. Both alias the document key as
            // IDProdDok.
            Assert.Contains("v_nabavka_artkomr.dokprodkljuc IDProdDok, v_nabavka_artkomr.dokprodbroj BrojProdDok, ",
                service.Statement("PrometPoKomArtTRG", new { zr = "R", prodnab = "N" }));
        }

        [Fact]
        public void InventoryItemRasterReadsTheQuantityOfTheGivenSide()
        {
            // A lower-case r still selects the R-side raster quantity.
            string real = service.Statement("RasterStavkePopisa", new { idstav = "77", zr = "r" });
            Assert.Contains("kolstavke.stanjerasterar kol", real);
            Assert.EndsWith("where PopisPoUlazu.StavkaOperDokSK = '77';", real);
            // Z sums the two other raster quantities, b and f.
            Assert.Contains("kolstavke.stanjerasterab + kolstavke.stanjerasteraf kol", service.Statement("RasterStavkePopisa", new { idstav = "77", zr = "Z" }));
        }

        [Fact]
        public void ExternalDocumentIsLinkedAndFoundByItsNumberAndDate()
        {
            // Each backslash in the file path is doubled in the literal, and the apostrophe in the
            // description is doubled.
            Assert.Equal("select sf_wsubaciekstdok('501', 'OperDok', 'OT-1', '2026-03-01', 'C:\\\\Otpremnice\\\\ot1.pdf', 'http://x/ot1.pdf', 'Kupac''s','D' ) from sys.dummy;",
                service.Text("UbaciEkstDok", new { id = "501", tabela = "OperDok", brojotp = "OT-1", datumotp = "2026-03-01", datoteka = "C:\\Otpremnice\\ot1.pdf", urllink = "http://x/ot1.pdf", opis = "Kupac's", pd = "D" }));
            // Each given value adds an and condition on key, number and date, in that order.
            Assert.EndsWith(" and kljuc = '501' and brojdok = 'OT-1' and datumdok = '2026-03-01'",
                service.Statement("PodaciEkstDok", new { iddokumenta = "501", brojdok = "OT-1", datumdok = "2026-03-01" }));
        }
    }
}
