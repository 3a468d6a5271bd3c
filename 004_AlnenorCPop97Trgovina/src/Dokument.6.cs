/*
 * Reads and changes document data over an ODBC connection by building SQL text by concatenation,
 * with every caller-supplied value except PrometPoKomArtTRG's uslov passed through SqlTekst to
 * escape quotes and backslashes. Each query method logs its statement with DBData.UpisiUDBLog and
 * returns the rows from DBData.UzmiDataSet. Each changing method logs the statement, then rejects
 * it if DBData.ProveriInsDelUpd flags it. Otherwise it runs the statement in a transaction begun
 * on the same connection, committing on success or rolling back and returning the text from
 * DBConnection.ObradiGresku on failure. Because logging comes before the check, rejected
 * statements are logged too.
 */
using System;
using System.Data;
using System.Data.Odbc;
using Alnenor.MIVORIA.DBService;
namespace Alnenor.CPop97.Trgovina
{
    public partial class Dokument
    {
        /// <summary>
        /// Returns item-level turnover rows per article and customer from one of four views,
        /// converted to the unit chosen by ujdm, with optional filters appended as " and ..."
        /// terms. Empty-string parameters mean "no filter", and every parameter defaults to empty.
        /// With no filter values the result still has the document-type restriction, because that
        /// filter applies whenever prodnab is not "N".
        /// </summary>
        public static DataSet PrometPoKomArtTRG(OdbcConnection dbConn, string datumod = "", string datumdo = "", string zr = "", string prodnab = "", string sifart = "", string nazart = "",
                                                string sifkom = "", string nazkom = "", string agent = "", string agentkom = "", string grupaart = "", string ujdm = "", string uslov = "")
        {
            string view = "";
            string uslovi;
            // zr picks the view family and prodnab picks purchase or sale: for example zr="R",
            // prodnab="P" gives v_prodaja_artkomr, and zr="" with prodnab="N" gives
            // v_nabavka_artkomz. Any prodnab other than "N" counts as sale.
            if (zr == "R")
            {
                if (prodnab == "N")
                    view = "v_nabavka_artkomr";
                else
                    view = "v_prodaja_artkomr";
            }
            else
            {
                if (prodnab == "N")
                    view = "v_nabavka_artkomz";
                else
                    view = "v_prodaja_artkomz";
            }
            // Every value outside the four listed codes, including empty or null, becomes "JA". So
            // only one of five fixed codes is placed between the quotes of the SF_JedMArtikal
            // calls below.
            if (ujdm != "SUP" && ujdm != "JOP" && ujdm != "STP" && ujdm != "JTP")
                ujdm = "JA";
            // Both branches select the same column names in the same order, so callers see one
            // DataSet shape. In the purchase branch MPIznos and SaldoZad are the constant 0, while
            // the sale branch reads them from the view. Kolicina multiplies the view quantity by
            // the SF_PreracunajJedMArtikal factor for the chosen unit. VPCena divides the price by
            // that same factor, so quantity and price refer to one unit. For example, a factor of
            // 10 turns kol 3 into 30 and vpcena 50 into 5.
            if (prodnab == "N")
                uslovi = @"SELECT " + view + @".artikal_sk IDArtikla, " + view + @".artikal_sifra SifArt, " + view + @".artikal_naziv NazArt, " + view + @".magacin_sk IDMag, " + view + @".datum Datum, Artikal.GrupaArtikla IDGrupeArt, Artikal.Barkod Barkod, " + view + @".kol * SF_PreracunajJedMArtikal( Artikal.ArtikalSK, Artikal.OsnJedM, SF_JedMArtikal('" + ujdm + @"', Artikal.Tip, Artikal.OsnJedM, Artikal.JedMOsnPak, Artikal.JedMSadrzOsnPak, Artikal.JedMPak, Artikal.JedMSadrzPak), Artikal.OsnJedM, Artikal.JedMOsnPak, Artikal.OsnPak, Artikal.JedMSadrzOsnPak, Artikal.JedMPak, Artikal.Pakovanje, Artikal.JedMSadrzPak, Artikal.SpecTez, Artikal.JedmSpecTezMasa, Artikal.JedmSpecTezZapr, Artikal.OsnovArt) Kolicina, " + view + @".cenadob CenaDob, " + view + @".cena Cena, " + view + @".komitent_sk IDKom, (select podr.naziv from dba.podr key join dba.kom where kom.komsk=(select komsk from dba.anal where analsk= komitent_sk)) Mesto, " + view + @".komitent_sifra SifKom, " + view + @".komitent_naziv NazKom, " + view + @".prokknj ProkKnj,  SF_JedMArtikal('" + ujdm + @"', Artikal.Tip, Artikal.OsnJedM, Artikal.JedMOsnPak, Artikal.JedMSadrzOsnPak, Artikal.JedMPak, Artikal.JedMSadrzPak) IDJdm, (select jedm.oznaka from dba.jedm where jedm.jedmsk = jedm_sk) JdmOznaka, " + view + @".operdok_sk IDMagDok, " + view + @".dokmagbroj BrojMagDok, " + view + @".dokmagdatum DatMagDok, " + view + @".dokprodkljuc IDProdDok, " + view + @".dokprodbroj BrojProdDok, " + view + @".dokproddatum DatProdDok, " + view + @".dokprodkom EkstDok1, " + view + @".vpcena / SF_PreracunajJedMArtikal( Artikal.ArtikalSK, Artikal.OsnJedM, SF_JedMArtikal('" + ujdm + @"', Artikal.Tip, Artikal.OsnJedM, Artikal.JedMOsnPak, Artikal.JedMSadrzOsnPak, Artikal.JedMPak, Artikal.JedMSadrzPak), Artikal.OsnJedM, Artikal.JedMOsnPak, Artikal.OsnPak, Artikal.JedMSadrzOsnPak, Artikal.JedMPak, Artikal.Pakovanje, Artikal.JedMSadrzPak, Artikal.SpecTez, Artikal.JedmSpecTezMasa, Artikal.JedmSpecTezZapr, Artikal.OsnovArt) VPCena, 0 MPIznos, " + view + @".NabIznos NabIznos, 0 SaldoZad, " + view + @".dokkurs DokKurs, (select oznaka from dba.valuta where valutask=" + view + @".dokval) ValutaDok, " + view + @".analitika1 OrgJedKom, " + view + @".stavkaoperdok_sk IDStavke FROM dba." + view + @", dba.artikal WHERE artikal.artikalsk = " + view + @".artikal_sk ";
            else
                uslovi = @"SELECT " + view + @".artikal_sk IDArtikla, " + view + @".artikal_sifra SifArt, " + view + @".artikal_naziv NazArt, " + view + @".magacin_sk IDMag, " + view + @".datum Datum, Artikal.GrupaArtikla IDGrupeArt, Artikal.Barkod Barkod, " + view + @".kol * SF_PreracunajJedMArtikal( Artikal.ArtikalSK, Artikal.OsnJedM, SF_JedMArtikal('" + ujdm + @"', Artikal.Tip, Artikal.OsnJedM, Artikal.JedMOsnPak, Artikal.JedMSadrzOsnPak, Artikal.JedMPak, Artikal.JedMSadrzPak), Artikal.OsnJedM, Artikal.JedMOsnPak, Artikal.OsnPak, Artikal.JedMSadrzOsnPak, Artikal.JedMPak, Artikal.Pakovanje, Artikal.JedMSadrzPak, Artikal.SpecTez, Artikal.JedmSpecTezMasa, Artikal.JedmSpecTezZapr, Artikal.OsnovArt) Kolicina, " + view + @".cenadob CenaDob, " + view + @".cena Cena, " + view + @".komitent_sk IDKom, (select podr.naziv from dba.podr key join dba.kom where kom.komsk=(select komsk from dba.anal where analsk= komitent_sk)) Mesto, " + view + @".komitent_sifra SifKom, " + view + @".komitent_naziv NazKom, " + view + @".prokknj ProkKnj,  SF_JedMArtikal('" + ujdm + @"', Artikal.Tip, Artikal.OsnJedM, Artikal.JedMOsnPak, Artikal.JedMSadrzOsnPak, Artikal.JedMPak, Artikal.JedMSadrzPak) IDJdm, (select jedm.oznaka from dba.jedm where jedm.jedmsk = jedm_sk) JdmOznaka, " + view + @".operdok_sk IDMagDok, " + view + @".dokmagbroj BrojMagDok, " + view + @".dokmagdatum DatMagDok, " + view + @".dokprodkljuc IDProdDok, " + view + @".dokprodbroj BrojProdDok, " + view + @".dokproddatum DatProdDok, " + view + @".dokprodkom EkstDok1, " + view + @".vpcena / SF_PreracunajJedMArtikal( Artikal.ArtikalSK, Artikal.OsnJedM, SF_JedMArtikal('" + ujdm + @"', Artikal.Tip, Artikal.OsnJedM, Artikal.JedMOsnPak, Artikal.JedMSadrzOsnPak, Artikal.JedMPak, Artikal.JedMSadrzPak), Artikal.OsnJedM, Artikal.JedMOsnPak, Artikal.OsnPak, Artikal.JedMSadrzOsnPak, Artikal.JedMPak, Artikal.Pakovanje, Artikal.JedMSadrzPak, Artikal.SpecTez, Artikal.JedmSpecTezMasa, Artikal.JedmSpecTezZapr, Artikal.OsnovArt) VPCena, " + view + @".MPIznos MPIznos, " + view + @".NabIznos NabIznos, " + view + @".SaldoZaduzenja SaldoZad, " + view + @".dokkurs DokKurs, (select oznaka from dba.valuta where valutask=" + view + @".dokval) ValutaDok, " + view + @".analitika1 OrgJedKom, " + view + @".stavkaoperdok_sk IDStavke FROM dba." + view + @", dba.artikal WHERE artikal.artikalsk = " + view + @".artikal_sk ";
            // The base statement already ends in a WHERE with the article join, so each filter
            // below starts with "and" and simply concatenates.
            string where = "";

            // Dates are passed as text to the SQL date() function, so their format must be one the
            // database accepts. Both bounds are inclusive.
            if (datumod != "")
                where += " and Datum >= date('" + SqlTekst(datumod) + "')";
            if (datumdo != "")
                where += " and Datum <= date('" + SqlTekst(datumdo) + "')";
            // The customer code is looked up through anal by the view's Komitent_SK and compared
            // with LIKE, so wildcards in sifkom take effect; this holds for the other LIKE filters
            // too.
            if (sifkom != "")
                where += " and (select anal.sifra from dba.anal where anal.analsk=Komitent_SK) like '" + SqlTekst(sifkom) + @"'";
            if (nazkom != "")
                where += " and KomitentNaziv like '" + SqlTekst(nazkom) + @"'";
            if (sifart != "")
                where += " and artikal.sifra like '" + SqlTekst(sifart) + @"'";
            if (nazart != "")
                where += " and artikal.naziv like '" + SqlTekst(nazart) + @"'";
            // With agentkom "D", the agent is matched through the komagenta link of the customer.
            // Any other agentkom matches the agent recorded on the sale document dokprodkljuc,
            // limited to analytics whose type code is 'Agent'. Both compare the agent by exact
            // name.
            if (agent != "")
            {
                if (agentkom == "D")
                    where += @" and exists(select 1 from dba.anal ag join dba.komagenta on ag.agentsk=komagenta.agentsk join dba.anal k on komagenta.komsk=k.komsk where k.analsk=" + view + @".komitent_sk and ag.naziv='" + SqlTekst(agent) + @"')";
                else
                    where += @" and exists(select 1 from dba.operdok d join dba.anal a on d.agentprodaje=a.analsk join dba.vrstaanal va on a.vrstaanalsk=va.vrstaanalsk where a.naziv = '" + SqlTekst(agent) + @"' and d.operdoksk = " + view + @".dokprodkljuc and va.sifra='Agent')";
            }
            // An article matches if it belongs, through artikal_grupaartikal, to any group that
            // strgrupaart lists under the group whose ceonaziv equals grupaart.
            if (grupaart != "")
                where += " and exists(select 1 from dba.grupaart ga join dba.strgrupaart sga on ga.grupaartsk = sga.nadsk join dba.artikal_grupaartikal aga on aga.grupaartsk=sga.podsk where ga.ceonaziv = '" + SqlTekst(grupaart) + "' and artikal.artikalsk = aga.artikalsk)";
            // For sales only, keeps document types whose code starts with M, PRFAKT or PRIKALKM,
            // but drops the five listed exception codes.
            if (prodnab != "N")
                where += @"and ((Left(TipDokSifra,1)='M' or Left(TipDokSifra,6)='PRFAKT' or Left(TipDokSifra,8)='PRIKALKM') and TipDokSifra not in ('MNREZ','MPEREVERS','MPIREVERS','MPEPOTVRDA','MPIPOTVRDA'))";

            // uslov is appended as SQL text exactly as given. It is wrapped in parentheses so that
            // any OR inside it stays grouped and cannot widen the earlier AND terms.
            if (uslov != "")
                where += " and (" + uslov + ")";
            if (where != "")
                uslovi += where;
            // The full statement, filters included, is logged before it runs.
            DBData.UpisiUDBLog(dbConn, uslovi);
            DataSet ds = DBData.UzmiDataSet(dbConn, uslovi);
            return ds;
        }
        /// <summary>
        /// Creates a waybill header through the database function sf_wsubacizagtovlist and returns
        /// whatever scalar it yields as text. The eight arguments are passed positionally as quoted
        /// strings, so empty parameters arrive as '' and null ones also arrive as '', since
        /// concatenation treats null as empty.
        /// </summary>
        public static string UbaciZagTovList(OdbcConnection dbConn, string vrstadokumenta = "", string datum = "", string kreator = "", string vozac = "", string pocetak = "", string zavrsetak = "", string planirano = "", string regbrvozila = "")
        {
            string returnValue = string.Empty;
            object result = null;
            string naredba = "select sf_wsubacizagtovlist('" + SqlTekst(vrstadokumenta) + @"', '" + SqlTekst(datum) + @"', '" + SqlTekst(kreator) + @"', '" + SqlTekst(vozac) + @"', '" + SqlTekst(pocetak) + @"', '" + SqlTekst(zavrsetak) + @"', '" + SqlTekst(planirano) + @"', '" + SqlTekst(regbrvozila) + @"' ) from sys.dummy;";
            DBData.UpisiUDBLog(dbConn, naredba);
            // The check runs on the complete statement after logging. A rejected call returns the
            // fixed message without opening a transaction.
            if (DBData.ProveriInsDelUpd(naredba))
                return "Nedozvoljeni argumenti !!!";
            OdbcCommand command = new OdbcCommand(naredba);
            command.Connection = dbConn;
            // Because the transaction is begun on dbConn, the connection must already be open and
            // must not hold another active transaction.
            command.Transaction = dbConn.BeginTransaction();

            try
            {
                result = command.ExecuteScalar();
                // If the function produces no row, ExecuteScalar returns null and ToString throws
                // inside the try, so that case also ends in ObradiGresku and a rollback.
                returnValue = result.ToString();
                command.Transaction.Commit();
            }
            catch (Exception ex)
            {
                returnValue = DBConnection.ObradiGresku(dbConn, ex);
                command.Transaction.Rollback();
            }
            return returnValue;
        }
        /// <summary>
        /// Updates an existing waybill header identified by idTovList through sf_wsazurzagtovlist.
        /// It follows the same log, check and transaction steps as UbaciZagTovList, with idTovList
        /// as the first argument ahead of the same eight fields.
        /// </summary>
        public static string AzurZagTovList(OdbcConnection dbConn, string idTovList = "", string vrstadokumenta = "", string datum = "", string kreator = "", string vozac = "", string pocetak = "", string zavrsetak = "", string planirano = "", string regbrvozila = "")
        {
            string returnValue = string.Empty;
            object result = null;
            string naredba = @"select sf_wsazurzagtovlist( '" + SqlTekst(idTovList) + "','" + SqlTekst(vrstadokumenta) + @"', '" + SqlTekst(datum) + @"', '" + SqlTekst(kreator) + @"', '" + SqlTekst(vozac) + @"', '" + SqlTekst(pocetak) + @"', '" + SqlTekst(zavrsetak) + @"', '" + SqlTekst(planirano) + @"', '" + SqlTekst(regbrvozila) + @"' ) from sys.dummy;";
            DBData.UpisiUDBLog(dbConn, naredba);
            if (DBData.ProveriInsDelUpd(naredba))
                return "Nedozvoljeni argumenti !!!";
            OdbcCommand command = new OdbcCommand(naredba);
            command.Connection = dbConn;
            command.Transaction = dbConn.BeginTransaction();

            try
            {
                result = command.ExecuteScalar();
                returnValue = result.ToString();
                command.Transaction.Commit();
            }
            catch (Exception ex)
            {
                returnValue = DBConnection.ObradiGresku(dbConn, ex);
                command.Transaction.Rollback();
            }
            return returnValue;
        }
        /// <summary>
        /// Deletes a waybill header by id through sf_wsizbacizagtovlist, returning the function's
        /// result or the error text.
        /// </summary>
        public static string IzbaciZagTovList(OdbcConnection dbConn, string idTovList = "")
        {
            string returnValue = string.Empty;
            object result = null;
            string naredba = @"select sf_wsizbacizagtovlist( '" + SqlTekst(idTovList) + "' ) from sys.dummy;";
            DBData.UpisiUDBLog(dbConn, naredba);
            if (DBData.ProveriInsDelUpd(naredba))
                return "Nedozvoljeni argumenti !!!";
            OdbcCommand command = new OdbcCommand(naredba);
            command.Connection = dbConn;
            command.Transaction = dbConn.BeginTransaction();

            try
            {
                result = command.ExecuteScalar();
                returnValue = result.ToString();
                command.Transaction.Commit();
            }
            catch (Exception ex)
            {
                returnValue = DBConnection.ObradiGresku(dbConn, ex);
                command.Transaction.Rollback();
            }
            return returnValue;
        }
        /// <summary>
        /// Attaches an invoice to a waybill via sf_wsubacifaktnatovlist. Both ids are required
        /// parameters here, unlike the defaulted ones elsewhere.
        /// </summary>
        public static string UbaciFaktNaTovList(OdbcConnection dbConn, string idTovList, string idFakt)
        {
            string returnValue = string.Empty;
            object result = null;
            string naredba = @"select sf_wsubacifaktnatovlist('" + SqlTekst(idTovList) + "', '" + SqlTekst(idFakt) + @"' ) from sys.dummy;";
            DBData.UpisiUDBLog(dbConn, naredba);
            if (DBData.ProveriInsDelUpd(naredba))
                return "Nedozvoljeni argumenti !!!";
            OdbcCommand command = new OdbcCommand(naredba);
            command.Connection = dbConn;
            command.Transaction = dbConn.BeginTransaction();

            try
            {
                result = command.ExecuteScalar();
                returnValue = result.ToString();
                command.Transaction.Commit();
            }
            catch (Exception ex)
            {
                returnValue = DBConnection.ObradiGresku(dbConn, ex);
                command.Transaction.Rollback();
            }
            return returnValue;
        }
        /// <summary>
        /// Reverses UbaciFaktNaTovList for the same pair of ids, through sf_wsizbacifaktsatovlist.
        /// </summary>
        public static string IzbaciFaktSaTovList(OdbcConnection dbConn, string idTovList, string idFakt)
        {
            string returnValue = string.Empty;
            object result = null;
            string naredba = @"select sf_wsizbacifaktsatovlist('" + SqlTekst(idTovList) + "', '" + SqlTekst(idFakt) + @"' ) from sys.dummy;";
            DBData.UpisiUDBLog(dbConn, naredba);
            if (DBData.ProveriInsDelUpd(naredba))
                return "Nedozvoljeni argumenti !!!";
            OdbcCommand command = new OdbcCommand(naredba);
            command.Connection = dbConn;
            command.Transaction = dbConn.BeginTransaction();

            try
            {
                result = command.ExecuteScalar();
                returnValue = result.ToString();
                command.Transaction.Commit();
            }
            catch (Exception ex)
            {
                returnValue = DBConnection.ObradiGresku(dbConn, ex);
                command.Transaction.Rollback();
            }
            return returnValue;
        }
        /// <summary>
        /// Lists the contents of waybills. Each waybill joins through vezaoperdok links of purpose
        /// 'FakturaZaTovarniList' to its invoices, and each invoice to its items. The result has
        /// one row per invoice item, repeating the waybill and driver columns on each.
        /// </summary>
        public static DataSet PodaciTovarnogLista(OdbcConnection dbConn, string IDTL = "", string BrTL = "", string IDFA = "", string BrFA = "", string datumod = "", string datumdo = "")
        {
            string naredba = @"select tl.operdoksk IDTL, tl.brojdokb BrTL, tl.datum DatTL, tl.analitika1 IDVozaca, 
                                  (select anal.naziv from dba.anal where anal.analsk=IDVozaca) Vozac, tl.datumekstdok1 vremepoc, 
                                  tl.datumekstdok2 vremezav, tl.datumekstdok3 vremeplan, tl.delovodnibroj regbroj, 
                                  fa.operdoksk IDFA, fa.brojdokb BrFA, fa.datum DatFA, a.sifra SifArt, a.naziv NazArt, st.kol Kol, 
                                  (select jedm.oznaka from dba.jedm where jedm.jedmsk=st.jedmsk) jdm 
                                  from dba.operdok tl join dba.vezaoperdok vod on tl.operdoksk=vod.roditelj 
                                  join dba.operdok fa on vod.dete=fa.operdoksk join dba.stavkaoperdok_operdok sod on fa.operdoksk=sod.operdoksk 
                                  join dba.stavkaoperdok st on sod.stavkaoperdoksk=st.stavkaoperdoksk join dba.artikal a on st.artikalsk=a.artikalsk 
                                  where vod.svrhaveze='FakturaZaTovarniList' ";
            string where = "";
            // The filters compare against the select-list aliases (IDTL, BrTL, IDFA, BrFA, DatTL)
            // and always with quoted text, so ids and dates are sent as strings for the database
            // to convert. Both date bounds are inclusive.
            if (IDTL != "")
                where = where + " and IDTL = '" + SqlTekst(IDTL) + "'";
            if (BrTL != "")
                where = where + " and BrTL = '" + SqlTekst(BrTL) + "'";
            if (IDFA != "")
                where = where + " and IDFA = '" + SqlTekst(IDFA) + "'";
            if (BrFA != "")
                where = where + " and BrFA = '" + SqlTekst(BrFA) + "'";
            if (datumod != "")
                where = where + " and DatTL >= '" + SqlTekst(datumod) + "'";
            if (datumdo != "")
                where = where + " and DatTL <= '" + SqlTekst(datumdo) + "'";
            naredba = naredba + where;
            DBData.UpisiUDBLog(dbConn, naredba);
            DataSet ds = DBData.UzmiDataSet(dbConn, naredba);
            return ds;
        }
        /// <summary>
        /// Creates a reversing document for document kljuc through sf_wsformirajstornooperdok.
        /// fabezotp defaults to "N" rather than empty, so omitting it still sends 'N'.
        /// </summary>
        public static string FormirajStornoOperDok(OdbcConnection dbConn, string kljuc = "", string stpov = "", string datum = "", string cene = "", string knjizi = "", string fabezotp = "N")
        {
            string returnValue = string.Empty;
            object result = null;
            string naredba = @"select sf_wsformirajstornooperdok('" + SqlTekst(kljuc) + "', '" + SqlTekst(stpov) + @"','" + SqlTekst(datum) + @"','" + SqlTekst(cene) + @"','" + SqlTekst(knjizi) + @"','" + SqlTekst(fabezotp) + "' ) from sys.dummy;";
            DBData.UpisiUDBLog(dbConn, naredba);
            if (DBData.ProveriInsDelUpd(naredba))
                return "Nedozvoljeni argumenti !!!";
            OdbcCommand command = new OdbcCommand(naredba);
            command.Connection = dbConn;
            command.Transaction = dbConn.BeginTransaction();

            try
            {
                result = command.ExecuteScalar();
                returnValue = result.ToString();
                command.Transaction.Commit();
            }
            catch (Exception ex)
            {
                returnValue = DBConnection.ObradiGresku(dbConn, ex);
                command.Transaction.Rollback();
            }
            return returnValue;
        }
        /// <summary>
        /// Links document IDFA as parent to IDPD as child by inserting a VezaOperDok row of purpose
        /// 'ProdDokPrenDost'. It returns "USPEŠNO ZAVRŠENO" or the error text.
        /// </summary>
        public static string PoveziFAiPD(OdbcConnection dbConn, string IDFA = "", string IDPD = "")
        {
            string returnValue = string.Empty;
            OdbcCommand command = new OdbcCommand();
            command.CommandType = CommandType.Text;
            command.Connection = dbConn;
            // The transaction is opened before the argument checks, so each early return must roll
            // it back to leave the connection free for the next call.
            command.Transaction = dbConn.BeginTransaction();
            // Here the check is applied to each raw argument rather than to the built statement.
            if (DBData.ProveriInsDelUpd(IDFA))
            {
                command.Transaction.Rollback();
                return "Nedozvoljeni argumenti !!!";
            }
            if (DBData.ProveriInsDelUpd(IDPD))
            {
                command.Transaction.Rollback();
                return "Nedozvoljeni argumenti !!!";
            }
            try
            {
                // Logging happens inside the try, just before the insert.
                command.CommandText = @"insert into dba.VezaOperDok (roditelj,dete,svrhaveze) values('" + SqlTekst(IDFA) + "', '" + SqlTekst(IDPD) + "', 'ProdDokPrenDost');";
                DBData.UpisiUDBLog(dbConn, command.CommandText);
                command.ExecuteNonQuery();
                // The success text is set before Commit; if Commit throws, the catch replaces it
                // with the error text.
                returnValue = "USPEŠNO ZAVRŠENO";
                command.Transaction.Commit();
            }
            catch (Exception ex)
            {
                returnValue = DBConnection.ObradiGresku(dbConn, ex);
                command.Transaction.Rollback();
            }
            return returnValue;
        }
        /// <summary>
        /// Registers an external document (file, link, description and attachment flag pd) against
        /// record id of table tabela via sf_wsubaciekstdok, using the usual log, check and
        /// transaction steps.
        /// </summary>
        public static string UbaciEkstDok(OdbcConnection dbConn, string id = "", string tabela = "", string BrojOtp = "", string DatumOtp = "", string datoteka = "", string urllink = "", string opis = "", string pd = "")
        {
            string returnValue = string.Empty;
            object result = null;
            string naredba = @"select sf_wsubaciekstdok('" + SqlTekst(id) + "', '" + SqlTekst(tabela) + @"', '" + SqlTekst(BrojOtp) + @"', '" + SqlTekst(DatumOtp) + @"', '" + SqlTekst(datoteka) + @"', '" + SqlTekst(urllink) + @"', '" + SqlTekst(opis) + @"','" + SqlTekst(pd) + @"' ) from sys.dummy;";
            DBData.UpisiUDBLog(dbConn, naredba);
            if (DBData.ProveriInsDelUpd(naredba))
                return "Nedozvoljeni argumenti !!!";
            OdbcCommand command = new OdbcCommand(naredba);
            command.Connection = dbConn;
            command.Transaction = dbConn.BeginTransaction();

            try
            {
                result = command.ExecuteScalar();
                returnValue = result.ToString();
                command.Transaction.Commit();
            }
            catch (Exception ex)
            {
                returnValue = DBConnection.ObradiGresku(dbConn, ex);
                command.Transaction.Rollback();
            }
            return returnValue;
        }
        /// <summary>
        /// Removes an external document by its own id through sf_wsizbaciekstdok.
        /// </summary>
        public static string IzbaciEkstDok(OdbcConnection dbConn, string id = "")
        {
            string returnValue = string.Empty;
            object result = null;
            string naredba = @"select sf_wsizbaciekstdok( '" + SqlTekst(id) + "' ) from sys.dummy;";
            DBData.UpisiUDBLog(dbConn, naredba);
            if (DBData.ProveriInsDelUpd(naredba))
                return "Nedozvoljeni argumenti !!!";
            OdbcCommand command = new OdbcCommand(naredba);
            command.Connection = dbConn;
            command.Transaction = dbConn.BeginTransaction();

            try
            {
                result = command.ExecuteScalar();
                returnValue = result.ToString();
                command.Transaction.Commit();
            }
            catch (Exception ex)
            {
                returnValue = DBConnection.ObradiGresku(dbConn, ex);
                command.Transaction.Rollback();
            }
            return returnValue;
        }
        /// <summary>
        /// Reads external document records, optionally narrowed by record id, owning document key,
        /// number or date. All values are compared as quoted text with equality.
        /// </summary>
        public static DataSet PodaciEkstDok(OdbcConnection dbConn, string id = "", string iddokumenta = "", string brojdok = "", string datumdok = "")
        {
            // "where 1=1" gives every optional filter a fixed place to start with "and", so any
            // combination of filters, including none, yields valid SQL.
            string naredba = @"select eksternidokumentsk as idekstdok, tabela, kljuc as id, datoteka, opis, prilogdokumenta as pd, urllink,
                                  brojdok,  datumdok from dba.eksternidokument where 1=1 ";
            string where = "";
            if (id != "")
                where = where + " and eksternidokumentsk = '" + SqlTekst(id) + "'";
            if (iddokumenta != "")
                where = where + " and kljuc = '" + SqlTekst(iddokumenta) + "'";
            if (brojdok != "")
                where = where + " and brojdok = '" + SqlTekst(brojdok.ToString()) + "'";
            if (datumdok != "")
                where = where + " and datumdok = '" + SqlTekst(datumdok.ToString()) + "'";
            naredba = naredba + where;
            DBData.UpisiUDBLog(dbConn, naredba);
            DataSet ds = DBData.UzmiDataSet(dbConn, naredba);
            return ds;
        }
        /// <summary>
        /// Returns item-level order lines for the fixed document types PRUKALKV, PRUKALKPOV,
        /// PRPROFAKT and PRFAKTPOV. It covers only documents whose statusumag is 'U' and items
        /// whose own warehouse (stavkaoperdok.magacin) is the analytics with code 'M11'. Rows are
        /// ordered by document number, then item key, so the lines of one order are contiguous.
        /// </summary>
        public static DataSet PodaciNalOtpFennotroSve(OdbcConnection dbConn)
        {
            // Maps the document type code to OrderType: PRUKALKV gives Receipt, PRUKALKPOV and
            // PRPROFAKT both give Despatch, and PRFAKTPOV gives PlannedReturn. Several output
            // columns are constant empty strings, and SendRecStreet and SendRecStreetNumber both
            // carry kom.adresa.
            string naredba = @"select if tipdok.sifra='PRUKALKV' then 'Receipt' else if tipdok.sifra='PRUKALKPOV' then 'Despatch' else 
                                if tipdok.sifra='PRPROFAKT' then 'Despatch' else if tipdok.sifra='PRFAKTPOV' then 'PlannedReturn' endif endif endif endif OrderType, 
                                operdok.brojdokb OrderNumber, '' PrincipalExchangeCode, '' ClientIssueUtcTime, kom.sifra SendRecCode, kom.znaziv SendRecName, 
                                (select podr.isokod from dba.podr where podr.podrsk=SF_ZemljaKomitentaSK(kom.komsk)) SendRecCountryCode, 
                                (select podr.naziv from dba.podr where podr.podrsk=SF_MestoKomitenta(anal.analsk)) SendRecCityName, 
                                kom.PostanskiBroj SendRecCityPostalCode, kom.adresa SendRecStreet, kom.adresa SendRecStreetNumber, 
                                '' PickupUtcTimeFrom, '' PickupUtcTimeTo, '' DeliveryInstructions, 
                                operdok.operdoksk ItemLabel, artikal.sifra ItemCode, stavkaoperdok.kol ItemQuantity, 
                                stavkaoperdok.stavkaoperdoksk ItemReference 
                                from dba.tipdok key join dba.vrstadok key join dba.operdok join dba.anal on anal.analsk=operdok.primalac join dba.kom on anal.komsk=kom.komsk 
                                join dba.stavkaoperdok_operdok on operdok.operdoksk=stavkaoperdok_operdok.operdoksk 
                                join dba.stavkaoperdok on stavkaoperdok_operdok.stavkaoperdoksk=stavkaoperdok.stavkaoperdoksk 
                                join dba.artikal on stavkaoperdok.artikalsk=artikal.artikalsk 
                                where tipdok.sifra in ('PRUKALKV','PRUKALKPOV','PRPROFAKT','PRFAKTPOV') and operdok.statusumag='U' 
                                and exists(select 1 from dba.anal where anal.analsk=stavkaoperdok.magacin and anal.sifra='M11') 
                                order by operdok.brojdokb, stavkaoperdok.stavkaoperdoksk ; ";
            DBData.UpisiUDBLog(dbConn, naredba);
            DataSet ds = DBData.UzmiDataSet(dbConn, naredba);
            return ds;
        }
        /// <summary>
        /// The header-level counterpart of PodaciNalOtpFennotroSve: one row per document, with
        /// IDDok in place of the item columns. The warehouse test uses the document's own magacin
        /// rather than the items'. There is no ORDER BY, so row order is whatever the database
        /// returns.
        /// </summary>
        public static DataSet PodaciNalOtpFennotro(OdbcConnection dbConn)
        {
            string naredba = @"select if tipdok.sifra='PRUKALKV' then 'Receipt' else if tipdok.sifra='PRUKALKPOV' then 'Despatch' else 
                                if tipdok.sifra='PRPROFAKT' then 'Despatch' else if tipdok.sifra='PRFAKTPOV' then 'PlannedReturn' endif endif endif endif OrderType, 
                                operdok.brojdokb OrderNumber, '' PrincipalExchangeCode, '' ClientIssueUtcTime, kom.sifra SendRecCode, kom.znaziv SendRecName, 
                                (select podr.isokod from dba.podr where podr.podrsk=SF_ZemljaKomitentaSK(kom.komsk)) SendRecCountryCode, 
                                (select podr.naziv from dba.podr where podr.podrsk=SF_MestoKomitenta(anal.analsk)) SendRecCityName, 
                                kom.PostanskiBroj SendRecCityPostalCode, kom.adresa SendRecStreet, kom.adresa SendRecStreetNumber, 
                                '' PickupUtcTimeFrom, '' PickupUtcTimeTo, '' DeliveryInstructions, operdok.operdoksk IDDok 
                                from dba.tipdok key join dba.vrstadok key join dba.operdok join dba.anal on anal.analsk=operdok.primalac join dba.kom on anal.komsk=kom.komsk 
                                where tipdok.sifra in ('PRUKALKV','PRUKALKPOV','PRPROFAKT','PRFAKTPOV') and operdok.statusumag='U' 
                                and exists(select 1 from dba.anal where anal.analsk=operdok.magacin and anal.sifra='M11') ; ";
            DBData.UpisiUDBLog(dbConn, naredba);
            DataSet ds = DBData.UzmiDataSet(dbConn, naredba);
            return ds;
        }
        /// <summary>
        /// Escapes a value for use inside a single-quoted SQL literal. Each backslash is doubled
        /// and each quote is doubled, so a'b\c becomes a''b\\c. A null value is returned unchanged,
        /// and when concatenated it contributes nothing, giving an empty literal.
        /// </summary>
        private static string SqlTekst(string vrednost)
        {
            return vrednost == null ? vrednost : vrednost.Replace("\\", "\\\\").Replace("'", "''");
        }
    }
}
