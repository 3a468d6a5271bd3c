/*
 * Tests that each article, stock and price job builds the expected SQL or reply through the shared
 * running service. Each test sends named arguments as an anonymous object. It then checks one of
 * three things: the statement the job built (Statement), the text it answered (Text), or the lines
 * the database received (Log). A few tests send hostile or odd values, such as apostrophes, %
 * patterns, the literal NULL or statement words. They check how each value is quoted, compared or
 * refused, and whether the refused call ends in a rollback.
 */
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace Alnenor.Tests
{
    /// <summary>The article, stock and price jobs through the running service.</summary>
    [Collection("service")]
    public class ArticleJobsTests
    {
        /// <summary>
        /// XML Schema instance namespace, used only to read the xsi:nil attribute of a raw reply,
        /// which marks an answer with no value.
        /// </summary>
        static readonly XNamespace Xsi = "http://www.w3.org/2001/XMLSchema-instance";
        /// <summary>
        /// One running service shared by every class in the "service" collection, so its log holds
        /// lines from other tests too. Assertions therefore search the log by content or by the
        /// latest matching entry, never by a fixed position.
        /// </summary>
        readonly ServiceFixture service;

        public ArticleJobsTests(ServiceFixture service)
        {
            this.service = service;
        }

        [Fact]
        public void BarcodeLookUpCallsTheProcedureWithTheBarcode()
        {
            // The barcode goes into the procedure call as a quoted string literal, so the test
            // compares the whole statement after trimming.
            string sql = service.Statement("PronadjiBarkod", new { barkod = "8600123456789" });
            Assert.Equal("call dba.SP_WSPronadjiBarkod('8600123456789');", sql.Trim());
            // An apostrophe in the value is doubled: ABC'12 becomes 'ABC''12', so the literal
            // stays one string.
            Assert.Equal("call dba.SP_WSPronadjiBarkod('ABC''12');", service.Statement("PronadjiBarkod", new { barkod = "ABC'12" }).Trim());
        }

        [Fact]
        public void ArticleDataIsFilteredByTheCallersValues()
        {
            string sql = service.Statement("PodaciArtikla", new
            {
                grupa = "GR-7",
                sifra = "ART-1",
                naziv = "Kafa%",
                barkod = "8601",
                serbr = "SN-9",
                nazivsvojstva = "Boja",
                vredsvoj = "Crvena",
                sort = "artikal.sifra",
                uslov = "artikal.minkol>0",
                jezik = "EN",
            });
            // The article name is read through SF_PrevodPodatka with the caller's language (EN
            // here), so the translated name is returned in place of the stored one.
            Assert.StartsWith("select artikal.artikalsk artikalID, artikal.sifra, SF_PrevodPodatka('Artikal',artikalID,'Naziv','EN','D') naziv", sql);
            // An empty group code would make this if-expression fall back to the article's own
            // group column; here the code GR-7 is given.
            Assert.Contains("(if 'GR-7'='' then artikal.grupaartikla else", sql);
            // A value containing % is compared with like and gets one more % appended: Kafa%
            // becomes like 'Kafa%%'. The code is compared with =.
            Assert.Contains("where artikal.tip='A'  and artikal.sifra = 'ART-1' and artikal.naziv like 'Kafa%%'", sql);
            Assert.Contains("where artikal_grupaartikal.artikalsk=artikal.artikalsk and grupaart.sifra='GR-7')", sql);
            // The barcode matches either the article's own barcode column or any row of dba.barkod
            // for that article.
            Assert.Contains("and (artikal.barkod = '8601' or exists(select 1 from dba.barkod where barkod.artikalsk=artikal.artikalsk and barkod.barkod = '8601'))", sql);
            Assert.Contains("and serbrojartikla.broj = 'SN-9')", sql);
            Assert.Contains("and svojart.naziv='Boja' and vredsvojkonart.vrednost='Crvena')", sql);
            // The free condition is appended in parentheses after the filters, and the sort value
            // becomes the order by clause at the very end.
            Assert.EndsWith(" and (artikal.minkol>0) order by artikal.sifra;", sql);
            // Without a % the name is compared with = and its apostrophe is doubled, so Kafa d'Oro
            // becomes 'Kafa d''Oro'.
            Assert.Contains("where artikal.tip='A'  and artikal.naziv = 'Kafa d''Oro';", service.Statement("PodaciArtikla", new { naziv = "Kafa d'Oro" }));
        }

        [Fact]
        public void PartnerArticleCodesAreFilteredByTheCallersValues()
        {
            string sql = service.Statement("PodaciSifarnikaArtikla", new
            {
                tipsifnaz = "Dobavljac",
                sifsifart = "SA-1",
                nazsifart = "Sifarnik A",
                komid = "33",
                nazkom = "Kom doo",
                artid = "501",
                artosnsif = "ART-1",
                artosnnaz = "%Kafa",
            });
            // Only the given filters are appended after where 1=1, each joined with and.
            Assert.StartsWith("select tipsifart.naziv tipsifnaz,", sql);
            // The same like rule applies here: %Kafa becomes like '%Kafa%'. The remaining values,
            // with or without %, are compared with = in the order shown.
            Assert.EndsWith("where 1=1  and artikal.sifra = 'ART-1' and artikal.naziv like '%Kafa%' and tipsifnaz = 'Dobavljac' and sifsifart = 'SA-1'"
                + " and nazsifart = 'Sifarnik A' and komsk = '33' and nazkom = 'Kom doo' and artid = '501';", sql);
        }

        [Fact]
        public void PropertyValueIsSetOnTheArticle()
        {
            // Text returns the statement the job ran, and each of the five values is quoted as a
            // string, numbers included.
            string key = service.Text("UbaciVredSvojArt", new { IDArtikla = "501", IDSvojArt = "31", IDVredSvojArt = "44", vrednost = "120", jdm = "cm" });
            Assert.Equal("select sf_wsubacivredsvojart('501', '31', '44', '120', 'cm') from sys.dummy;", key);
            string[] log = service.Log();
            // Finds the last log line where this user ran this statement, takes the line right
            // after it and reads its second tab-separated field. The write must be followed at
            // once by COMMIT.
            Assert.Equal("COMMIT", log[System.Array.LastIndexOf(log, ServiceFixture.User + "\t" + key) + 1].Split('\t')[1]);
        }

        [Fact]
        public void ArticleFeaturesAreFilteredByTheTranslatedName()
        {
            string sql = service.Statement("OsobineArtikala", new { nazivosobine = "Vel%", jezik = "EN" });
            // The feature name filter applies to the translated name in the caller's language
            // rather than to a stored column, and it still gets the like rule with the extra %.
            Assert.EndsWith("from dba.osobinaart where 1=1  and SF_PrevodPodatka('OsobinaArt',ID,'Naziv','EN','D') like 'Vel%%';", sql);
        }

        [Fact]
        public void ProducerCatalogueIsFilteredByTheCallersValues()
        {
            string sql = service.Statement("KatalogProizvoda", new { ID = "12", sifra = "KAT-1", naziv = "Leto%", grupa = "G-1", jezik = "EN" });
            Assert.StartsWith("select katalogproizv.katalogproizvsk ID, katalogproizv.sifra SifraKatProiz, SF_PrevodPodatka('KatalogProizv',ID,'Naziv','EN','D') NazivKatProiz", sql);
            // The filter order in the statement is fixed: code, name, ID, then group, whatever
            // order the caller used.
            Assert.EndsWith("from dba.katalogproizv key join dba.grupaart where 1=1  and katalogproizv.sifra = 'KAT-1' and katalogproizv.naziv like 'Leto%%'"
                + " and katalogproizv.katalogproizvsk = '12' and grupaart.sifra = 'G-1';", sql);
        }

        [Fact]
        public void RecipeLineIsInsertedWithTheCallersValues()
        {
            string key = service.Text("UbaciStavkuRecepture", new
            {
                IDArtikla = "501",
                IDSastojka = "502",
                kolicina = "2.5",
                IDGrupeSastojka = "15",
                IDFazeProizvodnje = "3",
                RBRPozicije = "1",
                NazivPozicije = "Mesanje",
            });
            // Every argument is quoted and passed in a fixed position, so a reordered parameter
            // list would fail this equality.
            Assert.Equal("select sf_wsubacistavkurecepture('501', '502', '2.5', '15', '3', '1', 'Mesanje' ) from sys.dummy;", key);
            // The literal string NULL is written unquoted as SQL NULL, while the other values stay
            // quoted and the apostrophe is doubled.
            Assert.Equal("select sf_wsubacistavkurecepture('501', '503', '1', NULL, NULL, '2', 'Kafa d''Oro' ) from sys.dummy;",
                service.Text("UbaciStavkuRecepture", new { IDArtikla = "501", IDSastojka = "503", kolicina = "1", IDGrupeSastojka = "NULL", IDFazeProizvodnje = "NULL", RBRPozicije = "2", NazivPozicije = "Kafa d'Oro" }));
        }

        [Fact]
        public void StockInAWarehouseLooksUpTheCodesAndReadsTheReconciledCard()
        {
            string sql = service.Statement("StanjeArtikla", new
            {
                sifmag = "MAG-1",
                tipcen = "VP-1",
                valcen = "EUR",
                ojcen = "OJ-1",
                sifgrart = "GR-7",
                sifart = "ART-1",
                nazivart = "Kafa%",
                zr = "R",
                sort = "sifra",
                uslov = "stanje>5",
                stanje0 = "D",
                datnab = "D",
                pozrez = "X",
            });
            // Before building the statement, the job runs three single-value lookups for the price
            // type, currency and organisational unit codes. The log shows each of them.
            string[] log = service.Log();
            Assert.Contains(ServiceFixture.User + "\tselect tipcensk from dba.tipcen where sifra='VP-1';", log);
            Assert.Contains(ServiceFixture.User + "\tselect valutask from dba.valuta where oznaka='EUR';", log);
            Assert.Contains(ServiceFixture.User + "\tselect kom.komsk from dba.kom where tip='I' and kom.sifra='OJ-1';", log);
            // With zr R the statement reads only the R-side card view. The Z view appears in the
            // last assertion, where zr is not given.
            Assert.DoesNotContain("v_operdokkarticeknjz", sql);
            // pozrez X selects stock minus reserved quantity and loans; any other value would
            // select the plain stock column.
            Assert.Contains("if 'X'='X' then v_operdokkarticeknjr.stanje - rezervisano - pozajmice else v_operdokkarticeknjr.stanje endif stanje", sql);
            Assert.Contains("vtc.tipcensk=select tipcensk from dba.tipcen where sifra='VP-1'; and dba.v_cena.datum<=today() and dba.v_cena.valutask=select valutask from dba.valuta where oznaka='EUR';", sql);
            Assert.Contains("dba.v_cena.komsk=select kom.komsk from dba.kom where tip='I' and kom.sifra='OJ-1';", sql);
            // datnab D adds the last-purchase date computed from the article, warehouse and side.
            Assert.Contains("if 'D' = 'D' then sf_datumposlednjenabavke(dba.v_operdokkarticeknjr.artikalsk,dba.v_operdokkarticeknjr.magacin,'R')", sql);
            // The warehouse code is resolved inside the where clause through dba.anal joined to
            // dba.kom with type I.
            Assert.Contains("WHERE v_operdokkarticeknjr.magacin=select anal.analsk from dba.anal join dba.kom on anal.komsk=kom.komsk where kom.sifra='MAG-1' and kom.tip='I'; ", sql);
            Assert.Contains(" and v_operdokkarticeknjr.sifra = 'ART-1' and v_operdokkarticeknjr.naziv like 'Kafa%%' and exists(", sql);
            // The group filter goes through an exists subquery, and uslov is appended in
            // parentheses just before group by.
            Assert.Contains("and gn.sifra='GR-7') and (stanje>5) group by", sql);
            // With these arguments the statement carries no having clause.
            Assert.DoesNotContain("having", sql);
            Assert.EndsWith(" order by sifra;", sql);
            // With no zr given, the Z-side view is used and the name without % is compared with =
            // and a doubled apostrophe.
            Assert.Contains(" and v_operdokkarticeknjz.naziv = 'Kafa d''Oro' group by", service.Statement("StanjeArtikla", new { nazivart = "Kafa d'Oro" }));
        }

        [Fact]
        public void StockByReceiptIsFilteredByTheCallersValues()
        {
            string sql = service.Statement("StanjeArtiklaPoUlazima", new
            {
                sifmag = "MAG-1",
                sifart = "ART-1",
                nazart = "Kafa%",
                sifkom = "K-01",
                nazkom = "%Dob",
                kontbr = "KB-9",
                zr = "R",
                nadan = "2026-03-31",
            });
            Assert.StartsWith("SELECT V_KarticePoUlazu.MagSifra,", sql);
            // zr picks the exchange rate column: Z takes DokKursZ, any other value such as R takes
            // DokKursR.
            Assert.Contains("V_KarticePoUlazu.CenaUlaza * ( if 'R' = 'Z' then V_KarticePoUlazu.DokKursZ else V_KarticePoUlazu.DokKursR endif ) / 1 CenaDok", sql);
            // nadan bounds the entries to that date and its year. The zr value also chooses which
            // document flag (C or F) is excluded.
            Assert.Contains("WHERE StavkaDatum <= '2026-03-31' AND Year( StavkaDatum ) = Year( '2026-03-31' ) AND DokCB <> ( if 'R' = 'Z' then 'C' else 'F' endif )", sql);
            Assert.Contains("OR (DokRezervisanoDo is null OR DokRezervisanoDo >= '2026-03-31') )", sql);
            // Names get the like rule with an appended %, while codes and the control number are
            // compared with =.
            Assert.Contains(" and V_KarticePoUlazu.MagSifra = 'MAG-1' and V_KarticePoUlazu.ArtSifra = 'ART-1' and V_KarticePoUlazu.ArtNaziv like 'Kafa%%'"
                + " and V_KarticePoUlazu.DokKomSifra = 'K-01' and V_KarticePoUlazu.DokKomNaziv like '%Dob%' and V_KarticePoUlazu.KontrolniBrojUlaza = 'KB-9' GROUP BY", sql);
        }

        [Fact]
        public void PriceListIsInsertedWithTheCallersValues()
        {
            string key = service.Text("UbaciCenovnik", new { TipCen = "VP-1", Valuta = "EUR", Datum = "2026-04-01", KomOrgJed = "7" });
            // All four price list values are passed as quoted strings in a fixed order.
            Assert.Equal("select sf_wsubacicen('VP-1', 'EUR', '2026-04-01', '7') from sys.dummy;", key);
        }

        [Fact]
        public void PriceAndDiscountForADocumentComeFromTheProcedure()
        {
            string sql = service.Statement("CenaRabatArtZaDok", new
            {
                artikalID = "501",
                datum = "2026-04-01",
                valuta = "EUR",
                analIDkupca = "77",
                vrstadokID = "x12",
                komIDkreatora = "9",
            });
            // Numeric IDs go in unquoted, dates and currency quoted, and the non-numeric document
            // kind id x12 is passed as null.
            Assert.Equal("call dba.SP_WSCenaRabatArtZaDok(501,'2026-04-01','EUR',77,null,9);", sql);
        }

        [Fact]
        public void ArticleWritesPutNullForABlankPartnerAndRefuseStatementWords()
        {
            string key = service.Text("UbaciArtUsl", new
            {
                tip = "A",
                sifra = "ART-9",
                naziv = "Caj zeleni",
                jdm = "kom",
                nazivukasi = "Caj Z",
                IDgrupe = "15",
                mptarifa = "20",
                vptarifa = "10",
                opis = "Rinfuz",
                proizvodjac = "",
                uvoznik = "88",
            });
            // An empty partner value (proizvodjac) is written as unquoted NULL, with no space
            // after the comma, and a given one stays quoted.
            Assert.Equal("select sf_wsubaciartusl('A', 'ART-9', 'Caj zeleni', 'kom', 'Caj Z', '15', '20', '10', 'Rinfuz',NULL,'88') from sys.dummy;", key);
            // An absent uvoznik also becomes NULL. Apostrophes in the name and the description are
            // doubled.
            Assert.Equal("select sf_wsubaciartusl('A', 'ART-10', 'Kafa d''Oro', 'kom', 'Kafa', '15', '20', '10', 'Za O''Neil-a','33',NULL) from sys.dummy;",
                service.Text("UbaciArtUsl", new { tip = "A", sifra = "ART-10", naziv = "Kafa d'Oro", jdm = "kom", nazivukasi = "Kafa", IDgrupe = "15", mptarifa = "20", vptarifa = "10", opis = "Za O'Neil-a", proizvodjac = "33" }));

            // A value holding a statement word is refused with this message instead of a
            // statement.
            Assert.Equal("Nedozvoljeni argumenti !!!", service.Text("UbaciBarkodArtUsl", new { IDArtUsl = "12", BarKod = "delete 860" }));
            // The refused value never appears in the log, so no statement carrying it was sent.
            Assert.DoesNotContain(service.Log(), line => line.Contains("delete 860"));
        }

        [Fact]
        public void WarehousePositionIsSetClearedOrRefused()
        {
            // The position is written with a plain update, and the job answers with its success
            // text.
            Assert.Equal("USPEŠNO ZAVRŠENO", service.Text("AzurirajPozicijuUMagacinu", new { artID = "501", magID = "4", poz = "A-01-3" }));
            Assert.Contains(ServiceFixture.User + "\tupdate dba.artumag set pozicija = 'A-01-3' where artumag.artikalsk='501' and artumag.komsk='4';", service.Log());

            Assert.Equal("USPEŠNO ZAVRŠENO", service.Text("AzurirajPozicijuUMagacinu", new { artID = "504", magID = "4", poz = "Rafal 'B'" }));
            // Apostrophes in the position are doubled: Rafal 'B' becomes 'Rafal ''B'''.
            Assert.Contains(ServiceFixture.User + "\tupdate dba.artumag set pozicija = 'Rafal ''B''' where artumag.artikalsk='504' and artumag.komsk='4';", service.Log());

            // The literal NULL clears the position, because it goes in unquoted.
            Assert.Equal("USPEŠNO ZAVRŠENO", service.Text("AzurirajPozicijuUMagacinu", new { artID = "502", magID = "4", poz = "NULL" }));
            Assert.Contains(ServiceFixture.User + "\tupdate dba.artumag set pozicija = NULL where artumag.artikalsk='502' and artumag.komsk='4';", service.Log());

            // A position containing the word update is refused before any update for article 503
            // is logged.
            Assert.Equal("Nedozvoljeni argumenti !!!", service.Text("AzurirajPozicijuUMagacinu", new { artID = "503", magID = "4", poz = "update B" }));
            Assert.DoesNotContain(service.Log(), line => line.Contains("artikalsk='503'"));
            // The connection release logs queries on sys.sysprocesses. Once those lines are
            // skipped, the refused call's last line must be its ROLLBACK.
            Assert.Equal(ServiceFixture.User + "\tROLLBACK", service.Log().Last(line => !line.Contains("sys.sysprocesses")));
        }

        [Fact]
        public void RecipeIsDeletedForTheGivenArticle()
        {
            Assert.Equal("USPEŠNO ZAVRŠENO", service.Text("ObrisiRecepturu", new { art = "501" }));
            // The recipe is deleted by its parent key nadsk, the article id, in a single
            // statement.
            Assert.Contains(ServiceFixture.User + "\tdelete from dba.strartikal where nadsk = '501';", service.Log());
        }

        [Fact]
        public void CurrentStockIsFilteredByTheWarehouseListAndTheArticleCode()
        {
            // A comma list of warehouses is split, trimmed and quoted: 4, 5 becomes in ('4','5').
            // vreme is cast to datetime as a lower bound.
            string sql = service.Statement("StanjeArtiklaTrenutno", new { magID = "4, 5", artSifra = "L'OR-250", vreme = "2026-03-01 08:00" });
            Assert.EndsWith("and (stanjeartikla.komsk in ('4','5')) and (artikal.sifra='L''OR-250') and (stanjeartikla.vremepromene>=cast('2026-03-01 08:00' as datetime))", sql);
            // A single warehouse id gives = instead of in, and a warehouse code and article id add
            // their own conditions.
            Assert.EndsWith("and (stanjeartikla.komsk='4') and (kom.sifra='MAG-1') and (stanjeartikla.artikalsk='501')",
                service.Statement("StanjeArtiklaTrenutno", new { magID = "4", magSifra = "MAG-1", artID = "501" }));
        }

        [Fact]
        public void StockPriceIsTakenAtTheEndOfTheGivenDayWithATwoDigitMonthAndDay()
        {
            // The reply is not checked. Only the date key query sent to the database is asserted.
            service.Text("CenaZalihe", new { kojacena = "N", zr = "R", nadan = "2026-03-05", sifart = "ART-1", magacin = "MAG-1" });
            // The date is formatted as yyyymmdd, so 2026-03-05 gives 20260305, and the fixed
            // digits are appended after it.
            Assert.Contains(ServiceFixture.User + "\tselect dateformat(cast('2026-03-05' as date), 'yyyymmdd')||'99999999999' from sys.dummy;", service.Log());
            service.Text("CenaZalihe", new { kojacena = "N", nazivart = "Kafa d'Oro", magacin = "MAG-1" });
            // With a name and no code, the article id is looked up by exact name with the
            // apostrophe doubled.
            Assert.Contains(ServiceFixture.User + "\tselect artikalsk from dba.artikal where tip='A' and naziv='Kafa d''Oro';", service.Log());
        }

        [Fact]
        public void GroupPropertiesAreThoseOfTheGroupAndItsSubgroups()
        {
            // Group properties include subgroups through strgrupaart, where the given group is the
            // parent nadsk.
            Assert.EndsWith(" and exists(select 1 from strgrupaart where nadsk = '15' and podsk = grupaart.grupaartsk);",
                service.Statement("SvojstvaGrArt", new { idgrupe = "15" }));
        }

        [Fact]
        public void KarticaArtiklaRasterBuildsNoStatementWithoutAnEndDate()
        {
            // Call returns the raw reply element. Here the end date is missing and only oddatuma
            // is given.
            XElement answer = service.Call("KarticaArtiklaRaster", new { sifmag = "MAG-1", sifart = "KART-ERR", oddatuma = "2026-01-01" });
            Assert.Equal("true", (string)answer.Attribute(Xsi + "nil"));
            // The article lookup still runs, so the refusal comes after the code is resolved.
            Assert.Contains(ServiceFixture.User + "\tselect artikal.artikalsk from dba.artikal where artikal.sifra='KART-ERR' and artikal.tip='A';", service.Log());
            // No raster statement (one with kolstavke) is ever sent for this article.
            Assert.DoesNotContain(service.Log(), line => line.Contains("kolstavke") && line.Contains("KART-ERR"));
        }

        [Fact]
        public void PriceListOfArticlesTakesTheLatestPriceOnTheDayOrEveryDateUpToToday()
        {
            string onDay = service.Statement("CenovnikArtUsl", new { tipcen = "VP-2", valcen = "EUR", sifart = "ART-1", valprikaz = "RSD", nadan = "2026-04-01" });
            // valprikaz adds a conversion factor from the display currency to the price currency
            // on the given day.
            Assert.Contains("*SF_DajKurs(select valutask from dba.valuta where oznaka='RSD';,select valutask from dba.valuta where oznaka='EUR';,date('2026-04-01'),", onDay);
            Assert.Contains("(vtc.tipcensk=select tipcensk from dba.tipcen where sifra='VP-2';) and (cenovnik.valutask=select valutask from dba.valuta where oznaka='EUR';)", onDay);
            // With nadan, only the latest price date up to that day is kept through
            // max(cenovnik1.datum).
            Assert.Contains("and (cenovnik.datum=(select max(cenovnik1.datum) from dba.cena cena1", onDay);
            Assert.Contains("cenovnik1.datum<=date('2026-04-01'))) and (kom.tip='I' and kom.komsk=0)  and artikal.sifra = 'ART-1'order by Grupa ASC", onDay);

            // Without nadan and valcen, the base currency comes from the price type and every
            // price date up to today is listed.
            string upToToday = service.Statement("CenovnikArtUsl", new { tipcen = "VP-3", sifart = "ART-2" });
            Assert.Contains(ServiceFixture.User + "\tselect coalesce(baznavaluta,sf_glavnavaluta()) from dba.tipcen where tipcensk='select tipcensk from dba.tipcen where sifra=''VP-3'';';", service.Log());
            // Here the date filter uses in over all qualifying dates, not the single max date.
            Assert.Contains("and (cenovnik.datum in (select cenovnik1.datum from dba.cena cena1", upToToday);
            Assert.Contains("cenovnik1.datum<=date('select convert(char(10),today(),20) from sys.dummy')))", upToToday);
            // A name without % is compared with = and its apostrophe is doubled before the order
            // by clause.
            Assert.Contains(" and artikal.naziv = 'Kafa d''Oro'order by Grupa ASC", service.Statement("CenovnikArtUsl", new { tipcen = "VP-3", nazivart = "Kafa d'Oro" }));
        }
    }
}
