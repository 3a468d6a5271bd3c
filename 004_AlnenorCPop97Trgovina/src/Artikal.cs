/*
 * Static data-access helpers for the trade module's articles, services, stock, price lists and
 * property data, all run over an ODBC connection the caller opens and owns. Each read method turns
 * optional string filters into one SQL statement: fixed text, then ' and ...' fragments, then
 * optional raw condition and ORDER BY text. It logs the final text with DBData.UpisiUDBLog and
 * returns a DataSet from DBData.UzmiDataSet. Markers are positional '?', so values must be added
 * in exactly the order the markers appear, and many reports first turn user codes into internal
 * keys with DBData.UzmiScalar and splice those keys into the text. Write methods screen their
 * statement and joined arguments with DBData.ProveriInsDelUpd, run one statement (mostly a stored
 * sf_ws... function) in a transaction on the caller's connection, and return the result or an
 * error message as a string. No state is kept between calls.
 */
using System;
using System.Data;
using System.Data.Odbc;
using System.Text.RegularExpressions;
using Alnenor.MIVORIA.DBService;

namespace Alnenor.CPop97.Trgovina
{
    /// <summary>
    /// All members are static and keep nothing between calls, so there is nothing to construct.
    /// Every method takes the open OdbcConnection first and leaves opening and closing it to the
    /// caller. Methods that begin a transaction also commit or roll it back before returning.
    /// </summary>
    public class Artikal
    {
        //PRETRAGA PO BARKODU
        public static DataSet PronadjiBarkod(OdbcConnection dbConn, String barkod = "")
        {
            // The lookup is left entirely to the stored procedure. Its single '?' receives barkod.
            // An empty barkod, the default, is still bound as an empty string rather than skipping
            // the call, so what comes back for '' depends on the procedure.
            String sqlstring = " call dba.SP_WSPronadjiBarkod(?);";
            
            // Logging happens before the query runs, so the log holds the text even when the query
            // fails. Only the statement with its '?' markers is passed to UpisiUDBLog, so the
            // bound barcode never reaches the log.
            DBData.UpisiUDBLog(dbConn, sqlstring);
            // This overload takes the statement and the argument values directly instead of a
            // prepared OdbcCommand; the values fill the markers by position, as ODBC parameters
            // always do.
            DataSet dsItem = DBData.UzmiDataSet(dbConn, sqlstring, barkod);

            return dsItem;
        }

        //PODACI ZA UCITAVANJE KARTICE ARTIKLA
        public static DataSet PodaciArtikla(OdbcConnection dbConn, String grart = "", String sifra = "", String naziv = "", String barkod = "", String serbr = "", String nazivsvojstva = "", String vredsvoj = "", String sort = "", String uslov = "", String jezik = "")
        {
            // The command starts empty and gets its text and connection only at the end, because
            // the SQL keeps growing while filters are added. Each filter adds its parameter here
            // as soon as it writes its fragment, which keeps values and markers in the same order.
            OdbcCommand command = new OdbcCommand();
            // The fixed select returns only rows with tip 'A' and translates display texts with
            // SF_PrevodPodatka for the requested language. It holds fourteen markers before any
            // filter: ten language markers, two for the group code inside IDgrupe, and two more
            // languages for the group names. IDgrupe switches on that code: an empty code keeps
            // the record's own grupaartikla, otherwise it picks the assigned group that
            // strgrupaart places under the group with that code.
            String sqlstring = "select artikal.artikalsk artikalID, artikal.sifra, SF_PrevodPodatka('Artikal',artikalID,'Naziv',?,'D') naziv, artikal.nazivukasi, " +
            "(select list(barkod.barkod) from dba.barkod where barkod.artikalsk=artikal.artikalsk and barkod.osobina1 is null) barkod, " +
            "SF_PrevodPodatka('JedM',artikal.osnjedm,'Oznaka',?,'D') jdm, artikal.pakovanje, " +
            "SF_PrevodPodatka('JedM',artikal.jedmpak,'Oznaka',?,'D') jdmpakovanja, " +
            "(select grupadazb.sifra from dba.grupadazb where grupadazb.grupadazbsk=artikal.mporez) pdvstopa, " +
            "(select kom.naziv from dba.kom where kom.komsk=artikal.komsk) proizvodjac, " +
            "artikal.netomasa, artikal.brutomasa, artikal.transportnamasa, SF_PrevodPodatka('JedM',artikal.jedmmase,'Oznaka',?,'D') jdmmase, " +
            "artikal.spectez, SF_PrevodPodatka('JedM',artikal.jedmspectezmasa,'Oznaka',?,'D') jdmspectezmasa, " +
            "SF_PrevodPodatka('JedM',artikal.jedmspectezzapr,'Oznaka',?,'D') jedmspectezzapr, " +
            "SF_PrevodPodatka('JedM',artikal.jedmosnpak,'Oznaka',?,'D') jedmosnpak, artikal.osnpak, " +
            "SF_PrevodPodatka('JedM',artikal.jedmsadrzosnpak,'Oznaka',?,'D') jedmsadrzosnpak, " +
            "artikal.nacinzaokrtranspak, artikal.zaokrtranspak, artikal.transportnamasa, artikal.transportnazapremina, " +
            "SF_PrevodPodatka('JedM',artikal.jedmtranszap,'Oznaka',?,'D') jedmtranszap, " +
            "artikal.transportnaduzina, SF_PrevodPodatka('JedM',artikal.jedmtransduz,'Oznaka',?,'D') jedmtransduz, " +
            "artikal.transportnasirina, artikal.transportnavisina, " +
            "(select kom.naziv from dba.kom where kom.komsk=artikal.uvoznik) uvoznik, " +
            "(select podr.naziv from dba.podr where podr.podrsk=artikal.zporekla) zemljaporekla, " +
            "(select podr.naziv from dba.podr where podr.podrsk=artikal.zuvoza) zemljauvoza, " +
            "(select anal.naziv from dba.anal where anal.analsk=artikal.dobavljac) komisionar, " +
            "artikal.kataloskibroj, " +
            "(select list(katbrart.broj) from dba.katbrart where katbrart.artikalsk=artikal.artikalsk) kataloskibrojevi, " +
            "artikal.lokacija, artikal.garantnirok, " +
            "(if ?='' then artikal.grupaartikla else " +
            "(select aga.grupaartsk from dba.artikal_grupaartikal aga " +
            "join dba.strgrupaart str on str.podsk=aga.grupaartsk join dba.grupaart ga on ga.grupaartsk=str.nadsk " +
            "where aga.artikalsk=artikal.artikalsk and ga.sifra=?) endif) IDgrupe, " +
            "(select grupaart.sifra from dba.grupaart where grupaart.grupaartsk=IDgrupe) sifragrupe, " +
            "SF_PrevodPodatka('GrupaArt',IDgrupe,'Naziv',?,'D') nazivgrupe, " +
            "artikal.grupaartikla IDOsnovneGrupe, gaosn.sifra sifraosnovnegrupe, SF_PrevodPodatka('GrupaArt',artikal.grupaartikla,'Naziv',?,'D') nazivosnovnegrupe, " +
            "(if exists(select 1 from dba.osobinagrupeart where osobinagrupeart.grupaartsk=artikal.grupaartikla) then 'D' else 'N' endif) imaraster, " +
            "artikal.klasifikacija, artikal.standard, artikal.roktrajanja, artikal.naakciji, " +
            "(select tipcen.sifra from dba.tipcen where tipcen.tipcensk=artikal.akcijskicenovnik) sifraakcijskogcenovnika, " +
            "(if exists(select 1 from dba.strartikal where strartikal.nadsk=artikal.artikalsk) then 'D' else 'N' endif) imarecepturu, artikal.pokontrolnombroju, " +
            "artikal.poserbr poserijskombroju, artikal.opis, artikal.kreirano, artikal.nekoristise, artikal.minkol, artikal.maxkol, " +
            "(select carinskatarifa.tarifnibroj || '.' || carinskatarifa.oznaka from dba.carinskatarifa where carinskatarifa.carinskatarifask=artikal.carinskatarifask) carinskatarifa, " +
            "Artikal.OsnovArt OsnovniArtikal, Artikal.URL URL " +
            "from dba.artikal left outer join dba.grupaart gaosn where artikal.tip='A' ";
            // These adds must stay in the same order as the markers in the text: ten jezik values
            // for naziv and the nine unit columns, grart twice for the IDgrupe switch, then jezik
            // twice for nazivgrupe and nazivosnovnegrupe. A new translated column with its own '?'
            // in the select needs an add inserted at the matching position here, or every later
            // value shifts by one.
            command.Parameters.AddWithValue("jezik", jezik);
            command.Parameters.AddWithValue("jezik", jezik);
            command.Parameters.AddWithValue("jezik", jezik);
            command.Parameters.AddWithValue("jezik", jezik);
            command.Parameters.AddWithValue("jezik", jezik);
            command.Parameters.AddWithValue("jezik", jezik);
            command.Parameters.AddWithValue("jezik", jezik);
            command.Parameters.AddWithValue("jezik", jezik);
            command.Parameters.AddWithValue("jezik", jezik);
            command.Parameters.AddWithValue("jezik", jezik);
            command.Parameters.AddWithValue("grart", grart);
            command.Parameters.AddWithValue("grart", grart);
            command.Parameters.AddWithValue("jezik", jezik);
            command.Parameters.AddWithValue("jezik", jezik);
            // Filter fragments are collected apart from the fixed text and appended after its
            // WHERE. Each begins with ' and ' so it chains onto artikal.tip='A', and each adds its
            // own parameter right away, so value order follows fragment order.
            String uslovsql = "";

            // An empty code means no code filter at all, not a search for records with an empty
            // code.
            if (sifra != "")
            {
                // A % at the start or the end switches from equality to LIKE, and one more % is
                // always appended. For example '%KAB' is sent as '%KAB%', a contains-match, and
                // 'KAB%' as 'KAB%%', still a prefix match. 'K%B', with % only in the middle, is
                // compared with = and matches only that literal text. Reading sifra[0] is safe
                // because the empty case was excluded just above.
                if (sifra[0].ToString() == "%" || sifra[sifra.Length - 1].ToString() == "%") { uslovsql = uslovsql + " and artikal.sifra like ?"; command.Parameters.AddWithValue("sifra", sifra + "%"); }
                else { uslovsql = uslovsql + " and artikal.sifra = ?"; command.Parameters.AddWithValue("sifra", sifra); }
            }

            // The name filter follows the same wildcard rule on artikal.naziv. It compares the
            // stored name, not the translated naziv column the select returns, so a search in
            // another language does not match.
            if (naziv != "")
            {
                if (naziv[0].ToString() == "%" || naziv[naziv.Length - 1].ToString() == "%") { uslovsql = uslovsql + " and artikal.naziv like ?"; command.Parameters.AddWithValue("naziv", naziv + "%"); }
                else { uslovsql = uslovsql + " and artikal.naziv = ?"; command.Parameters.AddWithValue("naziv", naziv); }
            }

            // The group filter keeps articles linked through artikal_grupaartikal to a group that
            // strgrupaart records under the group with this code. grart is bound here a third
            // time, after its two bindings in the fixed select, because this marker comes after
            // all fixed markers.
            if (grart != "") { uslovsql = uslovsql + " and exists(select 1 from dba.grupaart join dba.strgrupaart on grupaart.grupaartsk=strgrupaart.nadsk join dba.artikal_grupaartikal on strgrupaart.podsk=artikal_grupaartikal.grupaartsk where artikal_grupaartikal.artikalsk=artikal.artikalsk and grupaart.sifra=?)"; command.Parameters.AddWithValue("grart", grart); }

            // A barcode may sit in the artikal row or in the separate barkod table, so the
            // fragment tests both with two markers and the same value is added twice.
            if (barkod != "")
            {
                // In LIKE mode the value is wrapped on both sides, unlike the code and name
                // filters that only append %. For example '123%' is sent as '%123%%' to both
                // markers, so any barcode containing 123 matches. Exact mode binds the raw value
                // twice.
                if (barkod[0].ToString() == "%" || barkod[barkod.Length - 1].ToString() == "%") { uslovsql = uslovsql + " and (artikal.barkod like ? or exists(select 1 from dba.barkod where barkod.artikalsk=artikal.artikalsk and barkod.barkod like ?))"; command.Parameters.AddWithValue("barkod", "%" + barkod + "%"); command.Parameters.AddWithValue("barkod", "%" + barkod + "%"); }
                else { uslovsql = uslovsql + " and (artikal.barkod = ? or exists(select 1 from dba.barkod where barkod.artikalsk=artikal.artikalsk and barkod.barkod = ?))"; command.Parameters.AddWithValue("barkod", barkod); command.Parameters.AddWithValue("barkod", barkod); }
            }

            // Serial numbers live in serbrojartikla. An article matches when any of its serial
            // numbers equals the value or, in wildcard mode, LIKE-matches it with the extra
            // trailing %.
            if (serbr != "")
            {
                if (serbr[0].ToString() == "%" || serbr[serbr.Length - 1].ToString() == "%") { uslovsql = uslovsql + " and exists(select 1 from dba.serbrojartikla where serbrojartikla.artikalsk=artikal.artikalsk and serbrojartikla.broj like ?)"; command.Parameters.AddWithValue("serbr", serbr + "%"); }
                else { uslovsql = uslovsql + " and exists(select 1 from dba.serbrojartikla where serbrojartikla.artikalsk=artikal.artikalsk and serbrojartikla.broj = ?)"; command.Parameters.AddWithValue("serbr", serbr); }
            }

            // The property filter applies only when both the property name and the value are
            // given; one without the other is ignored. The values are added name first and value
            // second, matching the order of svojart.naziv=? and vredsvojkonart.vrednost=? in the
            // fragment.
            if (nazivsvojstva != "" && vredsvoj != "") { uslovsql = uslovsql + " and exists(select 1 from dba.vredsvojart key join dba.vredsvojkonart key join dba.svojart where vredsvojkonart.artikalsk=artikal.artikalsk and svojart.naziv=? and vredsvojkonart.vrednost=?)"; command.Parameters.AddWithValue("nazivsvojstva", nazivsvojstva); command.Parameters.AddWithValue("vredsvoj", vredsvoj); }

            // uslov is raw SQL text put inside parentheses as written and carries no parameters of
            // its own. Any column it names must be reachable from this statement's FROM list:
            // artikal or the gaosn group join.
            if (uslov != "") uslovsql = uslovsql + " and (" + uslov + ")";

            sqlstring = sqlstring + uslovsql;

            // sort is also inserted verbatim after ORDER BY and can name selected aliases such as
            // naziv or sifragrupe. The terminating semicolon is added only after it, so sort must
            // not end with one itself.
            if (sort != "") sqlstring = sqlstring + " order by " + sort;

            sqlstring = sqlstring + ";";

            
            // The finished text is logged and only then attached to the command with the
            // connection. The parameter list is already complete at this point, filled while the
            // fragments were built.
            DBData.UpisiUDBLog(dbConn, sqlstring);
            command.CommandText = sqlstring;
            command.Connection = dbConn;
            DataSet dsItem = DBData.UzmiDataSet(command);

            return dsItem;
        }

        //PODACI ZA UCITAVANJE KARTICE USLUGE
        public static DataSet PodaciUsluga(OdbcConnection dbConn, String grart = "", String sifra = "", String naziv = "", String sort = "", String uslov = "", String jezik = "")
        {
            OdbcCommand command = new OdbcCommand();
            // Services are read with tip 'U'. barkod here is only the artikal column, without the
            // separate barcode table used for articles. The group shown is always the record's own
            // grupaartikla, with no group-code switch, which is why this select needs only three
            // language markers.
            String sqlstring = "select artikal.artikalsk artikalID, artikal.sifra, SF_PrevodPodatka('Artikal',artikalID,'Naziv',?,'D') naziv, artikal.nazivukasi, " +
            "artikal.barkod, SF_PrevodPodatka('JedM',artikal.osnjedm,'Oznaka',?,'D') jdm, " +
            "(select grupadazb.sifra from dba.grupadazb where grupadazb.grupadazbsk=artikal.mporez) stopa, " +
            "artikal.kataloskibroj, artikal.garantnirok, " +
            "(select grupaart.sifra from dba.grupaart where grupaart.grupaartsk=artikal.grupaartikla) sifragrupe, " +
            "SF_PrevodPodatka('GrupaArt',artikal.grupaartikla,'Naziv',?,'D') nazivgrupe, " +
            "artikal.klasifikacija, artikal.standard, artikal.naakciji, " +
            "(select tipcen.sifra from dba.tipcen where tipcen.tipcensk=artikal.akcijskicenovnik) sifraakcijskogcenovnika, " +
            "artikal.opis " +
            "from dba.artikal where tip='U' ";
            // The three jezik values fill naziv, jdm and nazivgrupe in that order. Every filter
            // value added later lands after them, matching the fragments that follow the fixed
            // text.
            command.Parameters.AddWithValue("jezik", jezik);
            command.Parameters.AddWithValue("jezik", jezik);
            command.Parameters.AddWithValue("jezik", jezik);

            String uslovsql = "";

            if (sifra != "")
            {
                // Same wildcard rule as the article search: a % at either end means LIKE with one
                // more % appended, otherwise exact equality. For example 'SERV%' is sent as
                // 'SERV%%'.
                if (sifra[0].ToString() == "%" || sifra[sifra.Length - 1].ToString() == "%") { uslovsql = uslovsql + " and artikal.sifra like ?"; command.Parameters.AddWithValue("sifra", sifra + "%"); }
                else { uslovsql = uslovsql + " and artikal.sifra = ?"; command.Parameters.AddWithValue("sifra", sifra); }
            }

            if (naziv != "")
            {
                // The name filter compares the stored artikal.naziv, not the translated name in
                // the result.
                if (naziv[0].ToString() == "%" || naziv[naziv.Length - 1].ToString() == "%") { uslovsql = uslovsql + " and artikal.naziv like ?"; command.Parameters.AddWithValue("naziv", naziv + "%"); }
                else { uslovsql = uslovsql + " and artikal.naziv = ?"; command.Parameters.AddWithValue("naziv", naziv); }
            }

            // Services are matched through strgrupaart starting from their own grupaartikla, not
            // through the artikal_grupaartikal link table used for articles. So only the primary
            // group and the groups strgrupaart places above it count.
            if (grart != "") { uslovsql = uslovsql + " and exists(select 1 from dba.grupaart join dba.strgrupaart on grupaart.grupaartsk=strgrupaart.nadsk where strgrupaart.podsk=artikal.grupaartikla and grupaart.sifra=?)"; command.Parameters.AddWithValue("grart", grart); }

            // The raw condition and sort text are appended unchanged, as in PodaciArtikla, and
            // must refer to columns of dba.artikal.
            if (uslov != "") uslovsql = uslovsql + " and (" + uslov + ")";

            sqlstring = sqlstring + uslovsql;

            if (sort != "") sqlstring = sqlstring + " order by " + sort;

            sqlstring = sqlstring + ";";

            
            // The final statement is logged before execution. The markers it contains are exactly
            // the three jezik values followed by the active filters.
            DBData.UpisiUDBLog(dbConn, sqlstring);
            command.CommandText = sqlstring;
            command.Connection = dbConn;
            DataSet dsItem = DBData.UzmiDataSet(command);

            return dsItem;
        }

        //STANJE ARTIKALA
        public static DataSet StanjeArtikla(OdbcConnection dbConn, String sifmag = "", String tipcen = "", String valcen = "", 
            String ojcen = "", String sifgrart = "", String sifart = "", String nazivart = "", 
            String zr = "", String sort = "", String uslov = "", String stanje0 = "", String datnab = "N",
            String pozrez = "N")
        {
            // sqlstring and objekat are reused by each code-to-key lookup below. The report text
            // is assigned to sqlstring only after all translations are done, so the lookups must
            // stay ahead of the report text.
            String sqlstring;
            Object objekat = null;
            OdbcCommand command;

            // Any value other than 'D' or 'd' turns the last-purchase-date column off. Normalising
            // to 'N' matters because datnab is later written into the SQL as a quoted literal and
            // compared there with 'D'.
            if (datnab.ToUpper() != "D") datnab = "N";
            // zr chooses the ledger. 'R' in any case keeps the R view and R arguments; anything
            // else becomes 'Z'. A lower-case 'r' survives here, so every later use upper-cases it:
            // the reservation calls pass zr.ToUpper(), and the view swap at the end tests
            // ToUpper() as well.
            if (zr.ToUpper() != "R")
            {
                zr = "Z";
            }

            // tipcen comes in as a price-type code and leaves as its key, ready to be spliced into
            // the text. An empty code becomes '0', which the report reads as no price type:
            // datumcenovnika becomes today() and cena, rabat, popust and lom all become 0 through
            // the if-tests on tipcen.
            if (tipcen != "")
            {
                sqlstring = "select tipcensk from dba.tipcen where sifra=?;";
                DBData.UpisiUDBLog(dbConn, sqlstring);
                objekat = DBData.UzmiScalar(dbConn, sqlstring, tipcen);
                // If the lookup returns null, tipcen keeps the code text it came in with, and that
                // text is what gets spliced into the price subqueries.
                if (objekat != null)
                    tipcen = objekat.ToString();
            }
            else
            {
                tipcen = "0";
            }

            // valcen becomes the key of the currency with this oznaka. With no code, the value of
            // sf_glavnavaluta() is used, so the price subqueries always filter on some currency
            // key.
            if (valcen != "")
            {
                sqlstring = "select valutask from dba.valuta where oznaka=?;";
                DBData.UpisiUDBLog(dbConn, sqlstring);
                objekat = DBData.UzmiScalar(dbConn, sqlstring, valcen);
                if (objekat != null)
                    valcen = objekat.ToString();
            }
            else
            {
                sqlstring = "select sf_glavnavaluta() from sys.dummy;";
                DBData.UpisiUDBLog(dbConn, sqlstring);
                objekat = DBData.UzmiScalar(dbConn, sqlstring);
                if (objekat != null)
                    valcen = objekat.ToString();
            }

            // An empty unit becomes '0'. A price row is accepted when it is for this kom with
            // komtip 'I', or when its komtip is 'E' whatever the unit. So with '0', unit-specific
            // rows match only if their komsk is 0, and the 'E' rows always match.
            if (ojcen == "")
            {
                ojcen = "0";
            }
            else
            {
                // Only kom rows with tip 'I' are accepted here, the same komtip the price
                // subqueries require for unit-specific prices.
                sqlstring = "select kom.komsk from dba.kom where tip='I' and kom.sifra=?;";
                DBData.UpisiUDBLog(dbConn, sqlstring);
                objekat = DBData.UzmiScalar(dbConn, sqlstring, ojcen);
                if (objekat != null)
                    ojcen = objekat.ToString();
            }

            // The warehouse code is turned into the anal key of a kom with tip 'I'. If no row
            // matches, sifmag becomes empty, so an unknown code falls back to the all-warehouses
            // query below instead of returning no rows.
            if (sifmag != "")
            {
                sqlstring = "select anal.analsk from dba.anal join dba.kom on anal.komsk=kom.komsk where kom.sifra=? and kom.tip='I';";
                DBData.UpisiUDBLog(dbConn, sqlstring);
                objekat = DBData.UzmiScalar(dbConn, sqlstring, sifmag);
                if (objekat != null)
                    sifmag = objekat.ToString();
                else
                    sifmag = "";
            }

            // pozrez has three modes. 'N' leaves rezervisano and pozajmice at 0 and stanje raw.
            // 'D' fills both columns but still shows raw stanje. 'X' fills them and shows stanje
            // minus both. Any other value becomes 'N'. Example: stock 10, reserved 3, loaned 1
            // shows stanje 10 with 'D' and 6 with 'X'.
            if (pozrez != "D" && pozrez != "X") pozrez = "N";

            if (sifmag != "")
            {
                // One row per article in the chosen warehouse. The vremesort condition keeps the
                // card row with the highest sort key dated today or earlier, and that row's stanje
                // is the running balance. Price columns first find the latest price-list date up
                // to today for the price type, or for its baznicenovnik when set, in the currency
                // and unit. They then read cena, rabat, popust and lom on that date.
                sqlstring = "SELECT v_operdokkarticeknjz.sifra, v_operdokkarticeknjz.naziv, (select jedm.oznaka from dba.jedm where jedm.jedmsk=v_operdokkarticeknjz.jdmartumag) jdm, " +
                            "if '" + pozrez + "'='X' then v_operdokkarticeknjz.stanje - rezervisano - pozajmice else v_operdokkarticeknjz.stanje endif stanje, " +
                            "(select anal.naziv from dba.anal where anal.analsk=v_operdokkarticeknjz.magacin) magacin, " +
                            "if '" + pozrez + "'<>'N' then SF_RezervisanoArtUMagNaDan(dba.v_operdokkarticeknjz.artikalsk, dba.v_operdokkarticeknjz.magacin, dba.v_operdokkarticeknjz.JDMArtUMag, '" + zr.ToUpper() + "', today()) else 0 endif rezervisano, " +
                            "if '" + pozrez + "'<>'N' then SF_PozajmljenoArtUMagNaDan(dba.v_operdokkarticeknjz.artikalsk, dba.v_operdokkarticeknjz.magacin, dba.v_operdokkarticeknjz.JDMArtUMag, '" + zr.ToUpper() + "', today()) else 0 endif pozajmice, " +
                            "(select grupaart.naziv from dba.grupaart join dba.artikal on grupaart.grupaartsk=artikal.grupaartikla where artikal.artikalsk=v_operdokkarticeknjz.artikalsk) grupa," +
                            "if " + tipcen + "=0 then today() else " +
                            "(select max(dba.v_cena.datum) from dba.v_cena join dba.tipcen vtc on v_cena.tipcensk = (if vtc.baznicenovnik is null then vtc.tipcensk else vtc.baznicenovnik endif) where dba.v_cena.artikalsk=dba.v_operdokkarticeknjz.artikalsk and vtc.tipcensk=" + tipcen + " and dba.v_cena.datum<=today() and dba.v_cena.valutask=" + valcen +
                            " and ((dba.v_cena.komsk=" + ojcen + " and dba.v_cena.komtip='I') or dba.v_cena.komtip='E')) endif datumcenovnika, " +
                            "if " + tipcen + "=0 then 0 else (select SF_CenaSaKoeficijentom(dba.v_cena.cena,dba.v_cena.artikalsk,vtc.tipcensk)*(1 + 0*SF_DajKurs(SF_GlavnaValuta()," + valcen + ",today(),1)) from dba.v_cena join dba.tipcen vtc on v_cena.tipcensk = (if vtc.baznicenovnik is null then vtc.tipcensk else vtc.baznicenovnik endif) where dba.v_cena.artikalsk=dba.v_operdokkarticeknjz.artikalsk and vtc.tipcensk=" + tipcen + " and dba.v_cena.datum=datumcenovnika and dba.v_cena.valutask=" + valcen +
                            " and ((dba.v_cena.komsk=" + ojcen + " and dba.v_cena.komtip='I') or dba.v_cena.komtip='E')) endif cena, " +
                            "if " + tipcen + "=0 then 0 else (select dba.cena.rabatart from dba.cena join dba.v_cena on dba.cena.cenask=dba.v_cena.cenask join dba.tipcen vtc on dba.v_cena.tipcensk = (if vtc.baznicenovnik is null then vtc.tipcensk else vtc.baznicenovnik endif) where dba.v_cena.artikalsk=dba.v_operdokkarticeknjz.artikalsk and vtc.tipcensk=" + tipcen + " and dba.v_cena.datum=datumcenovnika and dba.v_cena.valutask=" + valcen +
                            " and ((dba.v_cena.komsk=" + ojcen + " and dba.v_cena.komtip='I') or dba.v_cena.komtip='E')) endif rabat, " +
                            "if " + tipcen + "=0 then 0 else (select dba.cena.popustart from dba.cena join dba.v_cena on dba.cena.cenask=dba.v_cena.cenask join dba.tipcen vtc on dba.v_cena.tipcensk = (if vtc.baznicenovnik is null then vtc.tipcensk else vtc.baznicenovnik endif) where dba.v_cena.artikalsk=dba.v_operdokkarticeknjz.artikalsk and vtc.tipcensk=" + tipcen + " and dba.v_cena.datum=datumcenovnika and dba.v_cena.valutask=" + valcen +
                            " and ((dba.v_cena.komsk=" + ojcen + " and dba.v_cena.komtip='I') or dba.v_cena.komtip='E')) endif popust, " +
                            "if " + tipcen + "=0 then 0 else (select dba.cena.lomart from dba.cena join dba.v_cena on dba.cena.cenask=dba.v_cena.cenask join dba.tipcen vtc on dba.v_cena.tipcensk = (if vtc.baznicenovnik is null then vtc.tipcensk else vtc.baznicenovnik endif) where dba.v_cena.artikalsk=dba.v_operdokkarticeknjz.artikalsk and vtc.tipcensk=" + tipcen + " and dba.v_cena.datum=datumcenovnika and dba.v_cena.valutask=" + valcen +
                            " and ((dba.v_cena.komsk=" + ojcen + " and dba.v_cena.komtip='I') or dba.v_cena.komtip='E')) endif lom, " +
                            "(select artumag.pozicija from dba.artumag join dba.anal on artumag.komsk=anal.komsk where anal.analsk=v_operdokkarticeknjz.magacin and artumag.artikalsk=v_operdokkarticeknjz.artikalsk) pozicija, " +
                            "if '" + datnab + "' = 'D' then sf_datumposlednjenabavke(dba.v_operdokkarticeknjz.artikalsk,dba.v_operdokkarticeknjz.magacin,'" + zr + "') else NULL endif datposnab, artikal.opis opis " +
                            "FROM dba.v_operdokkarticeknjz join dba.artikal on artikal.artikalsk=v_operdokkarticeknjz.artikalsk " +
                            "WHERE v_operdokkarticeknjz.magacin=" + sifmag + " " +
                            "and v_operdokkarticeknjz.vremesort=(select max(v.vremesort) from dba.v_operdokkarticeknjz v where v.magacin=v_operdokkarticeknjz.magacin and v.artikalsk=v_operdokkarticeknjz.artikalsk and v.datum<=today()) ";
            }
            else
            {
                // Same text as the single-warehouse branch without the magacin=key condition. The
                // latest-row rule still correlates on warehouse and article, so each warehouse
                // holding the article gives its own row with that warehouse's balance and
                // position.
                sqlstring = "SELECT v_operdokkarticeknjz.sifra, v_operdokkarticeknjz.naziv, (select jedm.oznaka from dba.jedm where jedm.jedmsk=v_operdokkarticeknjz.jdmartumag) jdm, " +
                            "if '" + pozrez + "'='X' then v_operdokkarticeknjz.stanje - rezervisano - pozajmice else v_operdokkarticeknjz.stanje endif stanje, " +
                            "(select anal.naziv from dba.anal where anal.analsk=v_operdokkarticeknjz.magacin) magacin, " +
                            "if '" + pozrez + "'<>'N' then SF_RezervisanoArtUMagNaDan(dba.v_operdokkarticeknjz.artikalsk, dba.v_operdokkarticeknjz.magacin, dba.v_operdokkarticeknjz.JDMArtUMag, '" + zr.ToUpper() + "', today()) else 0 endif rezervisano, " +
                            "if '" + pozrez + "'<>'N' then SF_PozajmljenoArtUMagNaDan(dba.v_operdokkarticeknjz.artikalsk, dba.v_operdokkarticeknjz.magacin, dba.v_operdokkarticeknjz.JDMArtUMag, '" + zr.ToUpper() + "', today()) else 0 endif pozajmice, " +
                            "(select grupaart.naziv from dba.grupaart join dba.artikal on grupaart.grupaartsk=artikal.grupaartikla where artikal.artikalsk=v_operdokkarticeknjz.artikalsk) grupa," +
                            "if " + tipcen + "=0 then today() else " +
                            "(select max(dba.v_cena.datum) from dba.v_cena join dba.tipcen vtc on v_cena.tipcensk = (if vtc.baznicenovnik is null then vtc.tipcensk else vtc.baznicenovnik endif) where dba.v_cena.artikalsk=dba.v_operdokkarticeknjz.artikalsk and vtc.tipcensk=" + tipcen + " and dba.v_cena.datum<=today() and dba.v_cena.valutask=" + valcen +
                            " and ((dba.v_cena.komsk=" + ojcen + " and dba.v_cena.komtip='I') or dba.v_cena.komtip='E')) endif datumcenovnika, " +
                            "if " + tipcen + "=0 then 0 else (select SF_CenaSaKoeficijentom(dba.v_cena.cena,dba.v_cena.artikalsk,vtc.tipcensk)*(1 + 0*SF_DajKurs(SF_GlavnaValuta()," + valcen + ",today(),1)) from dba.v_cena join dba.tipcen vtc on v_cena.tipcensk = (if vtc.baznicenovnik is null then vtc.tipcensk else vtc.baznicenovnik endif) where dba.v_cena.artikalsk=dba.v_operdokkarticeknjz.artikalsk and vtc.tipcensk=" + tipcen + " and dba.v_cena.datum=datumcenovnika and dba.v_cena.valutask=" + valcen +
                            " and ((dba.v_cena.komsk=" + ojcen + " and dba.v_cena.komtip='I') or dba.v_cena.komtip='E')) endif cena, " +
                            "if " + tipcen + "=0 then 0 else (select dba.cena.rabatart from dba.cena join dba.v_cena on dba.cena.cenask=dba.v_cena.cenask join dba.tipcen vtc on dba.v_cena.tipcensk = (if vtc.baznicenovnik is null then vtc.tipcensk else vtc.baznicenovnik endif) where dba.v_cena.artikalsk=dba.v_operdokkarticeknjz.artikalsk and vtc.tipcensk=" + tipcen + " and dba.v_cena.datum=datumcenovnika and dba.v_cena.valutask=" + valcen +
                            " and ((dba.v_cena.komsk=" + ojcen + " and dba.v_cena.komtip='I') or dba.v_cena.komtip='E')) endif rabat, " +
                            "if " + tipcen + "=0 then 0 else (select dba.cena.popustart from dba.cena join dba.v_cena on dba.cena.cenask=dba.v_cena.cenask join dba.tipcen vtc on dba.v_cena.tipcensk = (if vtc.baznicenovnik is null then vtc.tipcensk else vtc.baznicenovnik endif) where dba.v_cena.artikalsk=dba.v_operdokkarticeknjz.artikalsk and vtc.tipcensk=" + tipcen + " and dba.v_cena.datum=datumcenovnika and dba.v_cena.valutask=" + valcen +
                            " and ((dba.v_cena.komsk=" + ojcen + " and dba.v_cena.komtip='I') or dba.v_cena.komtip='E')) endif popust, " +
                            "if " + tipcen + "=0 then 0 else (select dba.cena.lomart from dba.cena join dba.v_cena on dba.cena.cenask=dba.v_cena.cenask join dba.tipcen vtc on dba.v_cena.tipcensk = (if vtc.baznicenovnik is null then vtc.tipcensk else vtc.baznicenovnik endif) where dba.v_cena.artikalsk=dba.v_operdokkarticeknjz.artikalsk and vtc.tipcensk=" + tipcen + " and dba.v_cena.datum=datumcenovnika and dba.v_cena.valutask=" + valcen +
                            " and ((dba.v_cena.komsk=" + ojcen + " and dba.v_cena.komtip='I') or dba.v_cena.komtip='E')) endif lom, " +
                            "(select artumag.pozicija from dba.artumag join dba.anal on artumag.komsk=anal.komsk where anal.analsk=v_operdokkarticeknjz.magacin and artumag.artikalsk=v_operdokkarticeknjz.artikalsk) pozicija, " +
                            "if '" + datnab + "' = 'D' then sf_datumposlednjenabavke(dba.v_operdokkarticeknjz.artikalsk,dba.v_operdokkarticeknjz.magacin,'" + zr + "') else NULL endif datposnab, artikal.opis opis " +
                            "FROM dba.v_operdokkarticeknjz join dba.artikal on artikal.artikalsk=v_operdokkarticeknjz.artikalsk " +
                            "WHERE v_operdokkarticeknjz.vremesort=(select max(v.vremesort) from dba.v_operdokkarticeknjz v where v.magacin=v_operdokkarticeknjz.magacin and v.artikalsk=v_operdokkarticeknjz.artikalsk and v.datum<=today()) ";
            }

            // The command is created only now. The earlier lookups used the connection-based
            // UzmiScalar overload, and the report text has no markers of its own, so every '?' in
            // the final statement comes from the filters below.
            command = new OdbcCommand();
            String uslovsql = "";

            if (sifart != "")
            {
                // The code filter works on the view's sifra column with the usual rule: a % at
                // either end means LIKE with one more % appended, otherwise exact match.
                if (sifart[0].ToString() == "%" || sifart[sifart.Length - 1].ToString() == "%") { uslovsql = uslovsql + " and v_operdokkarticeknjz.sifra like ?"; command.Parameters.AddWithValue("sifart", sifart + "%"); }
                else { uslovsql = uslovsql + " and v_operdokkarticeknjz.sifra = ?"; command.Parameters.AddWithValue("sifart", sifart); }
            }

            if (nazivart != "")
            {
                // The name filter on the view's naziv follows the same wildcard rule.
                if (nazivart[0].ToString() == "%" || nazivart[nazivart.Length - 1].ToString() == "%") { uslovsql = uslovsql + " and v_operdokkarticeknjz.naziv like ?"; command.Parameters.AddWithValue("nazivart", nazivart + "%"); }
                else { uslovsql = uslovsql + " and v_operdokkarticeknjz.naziv = ?"; command.Parameters.AddWithValue("nazivart", nazivart); }
            }

            // The group filter key-joins the card's article to a group gp and climbs strgrupaart
            // to a group gn with the given code. An article qualifies when its key-joined group
            // sits under gn as strgrupaart records it.
            if (sifgrart != "") { uslovsql = uslovsql + " and exists(select 1 from dba.artikal key join dba.grupaart gp join dba.strgrupaart str on str.podsk=gp.grupaartsk join dba.grupaart gn on str.nadsk=gn.grupaartsk where artikal.artikalsk=v_operdokkarticeknjz.artikalsk and gn.sifra=?)"; command.Parameters.AddWithValue("sifgrart", sifgrart); }

            // The raw condition is added as text and runs against the card view and artikal.
            // Because of the view swap below, it may name v_operdokkarticeknjz even for the R
            // ledger.
            if (uslov != "") uslovsql = uslovsql + " and (" + uslov + ")";

            // The GROUP BY lists every plain column of the select. A new non-subquery column in
            // the select must be added here as well, or the statement is rejected.
            sqlstring = sqlstring + uslovsql + " group by v_operdokkarticeknjz.sifra, v_operdokkarticeknjz.naziv, v_operdokkarticeknjz.jdmartumag, v_operdokkarticeknjz.artikalsk, artikal.opis, v_operdokkarticeknjz.stanje, v_operdokkarticeknjz.magacin ";

            // HAVING stanje <> 0 drops zero balances unless stanje0 is 'D'. In mode 'X' it tests
            // the net figure, so an article whose stock is fully reserved also disappears from the
            // list.
            if (stanje0 != "D") sqlstring = sqlstring + " having stanje <> 0";

            // sort is inserted verbatim after ORDER BY and may use select aliases such as stanje
            // or magacin.
            if (sort != "") sqlstring = sqlstring + " order by " + sort;

            sqlstring = sqlstring + ";";

            // The text is written against v_operdokkarticeknjz and switched wholesale to
            // v_operdokkarticeknjr for the R ledger. Replace touches every occurrence, including
            // any inside uslov or sort, so callers can always write the Z view name.
            if (zr.ToUpper() == "R")
            {
                sqlstring = sqlstring.Replace("v_operdokkarticeknjz", "v_operdokkarticeknjr");
            }
            
            DBData.UpisiUDBLog(dbConn, sqlstring);
            command.CommandText = sqlstring;
            command.Connection = dbConn;
            DataSet dsItem = DBData.UzmiDataSet(command);

            return dsItem;
        }

        //STANJE ARTIKALA NC
        public static DataSet StanjeArtiklaNC(OdbcConnection dbConn, String sifmag = "", String tipcen = "", String valcen = "",
            String ojcen = "", String sifgrart = "", String sifart = "", String nazivart = "",
            String zr = "", String sort = "", String uslov = "", String stanje0 = "", String datnab = "N",
            String nadan = "")
        {
            // Variant of StanjeArtikla that also returns the card's nabavnacena and can report as
            // of a chosen day instead of today. Reservation and loan columns are always filled,
            // and the price columns are always computed by subquery.
            String sqlstring;
            Object objekat = null;
            OdbcCommand command;

            // nadanpar keeps the caller's day while nadan becomes SQL text: 'today()' when empty,
            // otherwise a '?' marker. The marker lands in five places of the report, in this
            // order: rezervisano, pozajmice, datumcenovnika, the rate date inside cena, and the
            // latest-row subquery. The five identical adds further down fill exactly these five.
            String nadanpar = nadan;
            if (nadan == "") nadan = "today()";
            else nadan = "?";

            // Same normalisation as StanjeArtikla: datnab becomes 'D' or 'N' before being written
            // into the text as a literal.
            if (datnab.ToUpper() != "D") datnab = "N";
            // zr becomes 'Z' unless it is 'R' in any case. Later uses upper-case it, so 'r' still
            // selects the R view.
            if (zr.ToUpper() != "R")
            {
                zr = "Z";
            }

            // Same code-to-key translation as StanjeArtikla. This select has no tipcen=0 test, so
            // an empty code turns into '0' and the price subqueries search for vtc.tipcensk = 0.
            if (tipcen != "")
            {
                sqlstring = "select tipcensk from dba.tipcen where sifra=?;";
                DBData.UpisiUDBLog(dbConn, sqlstring);
                objekat = DBData.UzmiScalar(dbConn, sqlstring, tipcen);
                if (objekat != null)
                    tipcen = objekat.ToString();
            }
            else
            {
                tipcen = "0";
            }

            // The currency defaults to sf_glavnavaluta() when no code is given. An unresolved code
            // stays as its text.
            if (valcen != "")
            {
                sqlstring = "select valutask from dba.valuta where oznaka=?;";
                DBData.UpisiUDBLog(dbConn, sqlstring);
                objekat = DBData.UzmiScalar(dbConn, sqlstring, valcen);
                if (objekat != null)
                    valcen = objekat.ToString();
            }
            else
            {
                sqlstring = "select sf_glavnavaluta() from sys.dummy;";
                DBData.UpisiUDBLog(dbConn, sqlstring);
                objekat = DBData.UzmiScalar(dbConn, sqlstring);
                if (objekat != null)
                    valcen = objekat.ToString();
            }

            // An empty unit becomes '0'. Otherwise the code is replaced by the key of a kom with
            // tip 'I'.
            if (ojcen == "")
            {
                ojcen = "0";
            }
            else
            {
                sqlstring = "select kom.komsk from dba.kom where tip='I' and kom.sifra=?;";
                DBData.UpisiUDBLog(dbConn, sqlstring);
                objekat = DBData.UzmiScalar(dbConn, sqlstring, ojcen);
                if (objekat != null)
                    ojcen = objekat.ToString();
            }

            // An unknown warehouse code empties sifmag and so selects the all-warehouses text
            // below.
            if (sifmag != "")
            {
                sqlstring = "select anal.analsk from dba.anal join dba.kom on anal.komsk=kom.komsk where kom.sifra=? and kom.tip='I';";
                DBData.UpisiUDBLog(dbConn, sqlstring);
                objekat = DBData.UzmiScalar(dbConn, sqlstring, sifmag);
                if (objekat != null)
                    sifmag = objekat.ToString();
                else
                    sifmag = "";
            }

            if (sifmag != "")
            {
                // stanje here is always the raw card balance, with reservations and loans in their
                // own columns as of nadan. nabavnacena comes straight from the latest card row,
                // and every date test that StanjeArtikla made against today() uses nadan instead.
                sqlstring = "SELECT v_operdokkarticeknjz.sifra, v_operdokkarticeknjz.naziv, (select jedm.oznaka from dba.jedm where jedm.jedmsk=v_operdokkarticeknjz.jdmartumag) jdm, " +
                            "v_operdokkarticeknjz.stanje stanje, " +
                            "(select anal.naziv from dba.anal where anal.analsk=v_operdokkarticeknjz.magacin) magacin, " +
                            "SF_RezervisanoArtUMagNaDan(dba.v_operdokkarticeknjz.artikalsk, dba.v_operdokkarticeknjz.magacin, dba.v_operdokkarticeknjz.JDMArtUMag, '" + zr.ToUpper() + "', " + nadan + ") rezervisano, " +
                            "SF_PozajmljenoArtUMagNaDan(dba.v_operdokkarticeknjz.artikalsk, dba.v_operdokkarticeknjz.magacin, dba.v_operdokkarticeknjz.JDMArtUMag, '" + zr.ToUpper() + "', " + nadan + ") pozajmice, " +
                            "(select grupaart.naziv from dba.grupaart join dba.artikal on grupaart.grupaartsk=artikal.grupaartikla where artikal.artikalsk=v_operdokkarticeknjz.artikalsk) grupa," +
                            "(select max(dba.v_cena.datum) from dba.v_cena join dba.tipcen vtc on v_cena.tipcensk = (if vtc.baznicenovnik is null then vtc.tipcensk else vtc.baznicenovnik endif) where dba.v_cena.artikalsk=dba.v_operdokkarticeknjz.artikalsk and vtc.tipcensk=" + tipcen + " and dba.v_cena.datum<=" + nadan + " and dba.v_cena.valutask=" + valcen +
                            " and ((dba.v_cena.komsk=" + ojcen + " and dba.v_cena.komtip='I') or dba.v_cena.komtip='E')) datumcenovnika, " +
                            "v_operdokkarticeknjz.nabavnacena nabavnacena, (select SF_CenaSaKoeficijentom(dba.v_cena.cena,dba.v_cena.artikalsk,vtc.tipcensk)*(1 + 0*SF_DajKurs(SF_GlavnaValuta()," + valcen + "," + nadan + ",1)) from dba.v_cena join dba.tipcen vtc on v_cena.tipcensk = (if vtc.baznicenovnik is null then vtc.tipcensk else vtc.baznicenovnik endif) where dba.v_cena.artikalsk=dba.v_operdokkarticeknjz.artikalsk and vtc.tipcensk=" + tipcen + " and dba.v_cena.datum=datumcenovnika and dba.v_cena.valutask=" + valcen +
                            " and ((dba.v_cena.komsk=" + ojcen + " and dba.v_cena.komtip='I') or dba.v_cena.komtip='E')) cena, (select dba.cena.rabatart from dba.cena join dba.v_cena on dba.cena.cenask=dba.v_cena.cenask join dba.tipcen vtc on dba.v_cena.tipcensk = (if vtc.baznicenovnik is null then vtc.tipcensk else vtc.baznicenovnik endif) where dba.v_cena.artikalsk=dba.v_operdokkarticeknjz.artikalsk and vtc.tipcensk=" + tipcen + " and dba.v_cena.datum=datumcenovnika and dba.v_cena.valutask=" + valcen +
                            " and ((dba.v_cena.komsk=" + ojcen + " and dba.v_cena.komtip='I') or dba.v_cena.komtip='E')) rabat, (select dba.cena.popustart from dba.cena join dba.v_cena on dba.cena.cenask=dba.v_cena.cenask join dba.tipcen vtc on dba.v_cena.tipcensk = (if vtc.baznicenovnik is null then vtc.tipcensk else vtc.baznicenovnik endif) where dba.v_cena.artikalsk=dba.v_operdokkarticeknjz.artikalsk and vtc.tipcensk=" + tipcen + " and dba.v_cena.datum=datumcenovnika and dba.v_cena.valutask=" + valcen +
                            " and ((dba.v_cena.komsk=" + ojcen + " and dba.v_cena.komtip='I') or dba.v_cena.komtip='E')) popust, (select dba.cena.lomart from dba.cena join dba.v_cena on dba.cena.cenask=dba.v_cena.cenask join dba.tipcen vtc on dba.v_cena.tipcensk = (if vtc.baznicenovnik is null then vtc.tipcensk else vtc.baznicenovnik endif) where dba.v_cena.artikalsk=dba.v_operdokkarticeknjz.artikalsk and vtc.tipcensk=" + tipcen + " and dba.v_cena.datum=datumcenovnika and dba.v_cena.valutask=" + valcen +
                            " and ((dba.v_cena.komsk=" + ojcen + " and dba.v_cena.komtip='I') or dba.v_cena.komtip='E')) lom, " +
                            "(select artumag.pozicija from dba.artumag join dba.anal on artumag.komsk=anal.komsk where anal.analsk=v_operdokkarticeknjz.magacin and artumag.artikalsk=v_operdokkarticeknjz.artikalsk) pozicija, " +
                            "if '" + datnab + "' = 'D' then sf_datumposlednjenabavke(dba.v_operdokkarticeknjz.artikalsk,dba.v_operdokkarticeknjz.magacin,'" + zr + "') else NULL endif datposnab, artikal.opis opis " +
                            "FROM dba.v_operdokkarticeknjz join dba.artikal on artikal.artikalsk=v_operdokkarticeknjz.artikalsk " +
                            "WHERE v_operdokkarticeknjz.magacin=" + sifmag + " " +
                            "and v_operdokkarticeknjz.vremesort=(select max(v.vremesort) from dba.v_operdokkarticeknjz v where v.magacin=v_operdokkarticeknjz.magacin and v.artikalsk=v_operdokkarticeknjz.artikalsk and v.datum<=" + nadan + ") ";
            }
            else
            {
                // The all-warehouses text differs only in lacking magacin=key. Its nadan markers
                // sit in the same five places, so the same five adds fit both branches.
                sqlstring = "SELECT v_operdokkarticeknjz.sifra, v_operdokkarticeknjz.naziv, (select jedm.oznaka from dba.jedm where jedm.jedmsk=v_operdokkarticeknjz.jdmartumag) jdm, " +
                            "v_operdokkarticeknjz.stanje stanje, " +
                            "(select anal.naziv from dba.anal where anal.analsk=v_operdokkarticeknjz.magacin) magacin, " +
                            "SF_RezervisanoArtUMagNaDan(dba.v_operdokkarticeknjz.artikalsk, dba.v_operdokkarticeknjz.magacin, dba.v_operdokkarticeknjz.JDMArtUMag, '" + zr.ToUpper() + "', " + nadan + ") rezervisano, " +
                            "SF_PozajmljenoArtUMagNaDan(dba.v_operdokkarticeknjz.artikalsk, dba.v_operdokkarticeknjz.magacin, dba.v_operdokkarticeknjz.JDMArtUMag, '" + zr.ToUpper() + "', " + nadan + ") pozajmice, " +
                            "(select grupaart.naziv from dba.grupaart join dba.artikal on grupaart.grupaartsk=artikal.grupaartikla where artikal.artikalsk=v_operdokkarticeknjz.artikalsk) grupa," +
                            "(select max(dba.v_cena.datum) from dba.v_cena join dba.tipcen vtc on v_cena.tipcensk = (if vtc.baznicenovnik is null then vtc.tipcensk else vtc.baznicenovnik endif) where dba.v_cena.artikalsk=dba.v_operdokkarticeknjz.artikalsk and vtc.tipcensk=" + tipcen + " and dba.v_cena.datum<=" + nadan + " and dba.v_cena.valutask=" + valcen +
                            " and ((dba.v_cena.komsk=" + ojcen + " and dba.v_cena.komtip='I') or dba.v_cena.komtip='E')) datumcenovnika, " +
                            "v_operdokkarticeknjz.nabavnacena nabavnacena, (select SF_CenaSaKoeficijentom(dba.v_cena.cena,dba.v_cena.artikalsk,vtc.tipcensk)*(1 + 0*SF_DajKurs(SF_GlavnaValuta()," + valcen + "," + nadan + ",1)) from dba.v_cena join dba.tipcen vtc on v_cena.tipcensk = (if vtc.baznicenovnik is null then vtc.tipcensk else vtc.baznicenovnik endif) where dba.v_cena.artikalsk=dba.v_operdokkarticeknjz.artikalsk and vtc.tipcensk=" + tipcen + " and dba.v_cena.datum=datumcenovnika and dba.v_cena.valutask=" + valcen +
                            " and ((dba.v_cena.komsk=" + ojcen + " and dba.v_cena.komtip='I') or dba.v_cena.komtip='E')) cena, (select dba.cena.rabatart from dba.cena join dba.v_cena on dba.cena.cenask=dba.v_cena.cenask join dba.tipcen vtc on dba.v_cena.tipcensk = (if vtc.baznicenovnik is null then vtc.tipcensk else vtc.baznicenovnik endif) where dba.v_cena.artikalsk=dba.v_operdokkarticeknjz.artikalsk and vtc.tipcensk=" + tipcen + " and dba.v_cena.datum=datumcenovnika and dba.v_cena.valutask=" + valcen +
                            " and ((dba.v_cena.komsk=" + ojcen + " and dba.v_cena.komtip='I') or dba.v_cena.komtip='E')) rabat, (select dba.cena.popustart from dba.cena join dba.v_cena on dba.cena.cenask=dba.v_cena.cenask join dba.tipcen vtc on dba.v_cena.tipcensk = (if vtc.baznicenovnik is null then vtc.tipcensk else vtc.baznicenovnik endif) where dba.v_cena.artikalsk=dba.v_operdokkarticeknjz.artikalsk and vtc.tipcensk=" + tipcen + " and dba.v_cena.datum=datumcenovnika and dba.v_cena.valutask=" + valcen +
                            " and ((dba.v_cena.komsk=" + ojcen + " and dba.v_cena.komtip='I') or dba.v_cena.komtip='E')) popust, (select dba.cena.lomart from dba.cena join dba.v_cena on dba.cena.cenask=dba.v_cena.cenask join dba.tipcen vtc on dba.v_cena.tipcensk = (if vtc.baznicenovnik is null then vtc.tipcensk else vtc.baznicenovnik endif) where dba.v_cena.artikalsk=dba.v_operdokkarticeknjz.artikalsk and vtc.tipcensk=" + tipcen + " and dba.v_cena.datum=datumcenovnika and dba.v_cena.valutask=" + valcen +
                            " and ((dba.v_cena.komsk=" + ojcen + " and dba.v_cena.komtip='I') or dba.v_cena.komtip='E')) lom, " +
                            "(select artumag.pozicija from dba.artumag join dba.anal on artumag.komsk=anal.komsk where anal.analsk=v_operdokkarticeknjz.magacin and artumag.artikalsk=v_operdokkarticeknjz.artikalsk) pozicija, " +
                            "if '" + datnab + "' = 'D' then sf_datumposlednjenabavke(dba.v_operdokkarticeknjz.artikalsk,dba.v_operdokkarticeknjz.magacin,'" + zr + "') else NULL endif datposnab, artikal.opis opis " +
                            "FROM dba.v_operdokkarticeknjz join dba.artikal on artikal.artikalsk=v_operdokkarticeknjz.artikalsk " +
                            "WHERE v_operdokkarticeknjz.vremesort=(select max(v.vremesort) from dba.v_operdokkarticeknjz v where v.magacin=v_operdokkarticeknjz.magacin and v.artikalsk=v_operdokkarticeknjz.artikalsk and v.datum<=" + nadan + ") ";
            }

            // A fresh command is made once the report text is fixed. The nadan values must go in
            // before any filter value, because all five of its markers sit in the report text,
            // which comes before the filter fragments.
            command = new OdbcCommand();
            // With no nadan the text holds 'today()' and no markers, so nothing is added. Adding
            // values anyway would shift every filter value.
            if (nadanpar != "")
            {
                command.Parameters.AddWithValue("nadan", nadanpar);
                command.Parameters.AddWithValue("nadan", nadanpar);
                command.Parameters.AddWithValue("nadan", nadanpar);
                command.Parameters.AddWithValue("nadan", nadanpar);
                command.Parameters.AddWithValue("nadan", nadanpar);
            }
            String uslovsql = "";

            if (sifart != "")
            {
                // The code filter on the view's sifra column uses the usual rule: a % at either
                // end means LIKE with one more % appended.
                if (sifart[0].ToString() == "%" || sifart[sifart.Length - 1].ToString() == "%") { uslovsql = uslovsql + " and v_operdokkarticeknjz.sifra like ?"; command.Parameters.AddWithValue("sifart", sifart + "%"); }
                else { uslovsql = uslovsql + " and v_operdokkarticeknjz.sifra = ?"; command.Parameters.AddWithValue("sifart", sifart); }
            }

            if (nazivart != "")
            {
                if (nazivart[0].ToString() == "%" || nazivart[nazivart.Length - 1].ToString() == "%") { uslovsql = uslovsql + " and v_operdokkarticeknjz.naziv like ?"; command.Parameters.AddWithValue("nazivart", nazivart + "%"); }
                else { uslovsql = uslovsql + " and v_operdokkarticeknjz.naziv = ?"; command.Parameters.AddWithValue("nazivart", nazivart); }
            }

            // Same group filter as StanjeArtikla: the article's key-joined group must sit under
            // the group with the given code.
            if (sifgrart != "") { uslovsql = uslovsql + " and exists(select 1 from dba.artikal key join dba.grupaart gp join dba.strgrupaart str on str.podsk=gp.grupaartsk join dba.grupaart gn on str.nadsk=gn.grupaartsk where artikal.artikalsk=v_operdokkarticeknjz.artikalsk and gn.sifra=?)"; command.Parameters.AddWithValue("sifgrart", sifgrart); }

            if (uslov != "") uslovsql = uslovsql + " and (" + uslov + ")";

            // The grouping list also includes nabavnacena, the one extra plain column this variant
            // selects. Removing it from either place breaks the statement.
            sqlstring = sqlstring + uslovsql + " group by v_operdokkarticeknjz.sifra, v_operdokkarticeknjz.naziv, v_operdokkarticeknjz.jdmartumag, v_operdokkarticeknjz.artikalsk, artikal.opis, v_operdokkarticeknjz.stanje, v_operdokkarticeknjz.magacin, v_operdokkarticeknjz.nabavnacena ";

            // Unlike StanjeArtikla, stanje here is always the raw balance, so stanje0 other than
            // 'D' hides only articles with zero card stock, even when part of that stock is
            // reserved.
            if (stanje0 != "D") sqlstring = sqlstring + " having stanje <> 0";

            if (sort != "") sqlstring = sqlstring + " order by " + sort;

            sqlstring = sqlstring + ";";

            // The R ledger again switches views by replacing every occurrence of the Z view name,
            // inside raw conditions and sort text too.
            if (zr.ToUpper() == "R")
            {
                sqlstring = sqlstring.Replace("v_operdokkarticeknjz", "v_operdokkarticeknjr");
            }

            DBData.UpisiUDBLog(dbConn, sqlstring);
            command.CommandText = sqlstring;
            command.Connection = dbConn;
            DataSet dsItem = DBData.UzmiDataSet(command);

            return dsItem;
        }


        //STANJE ARTIKALA - BEZ REZERV I POZAJ

        public static DataSet StanjeArtikla2(OdbcConnection dbConn, String sifmag = "", String sifgrart = "", String nazivart = "", String zr = "", String sort = "", String uslov = "", String stanje0 = "")
        {
            // Shorter stock list without prices or positions. It always nets out reservations and
            // loans as of today and adds the group code and the artikal barcode.
            String sqlstring;
            Object objekat = null;
            OdbcCommand command;

            // zr becomes 'Z' unless it is 'R' in any case; the text passes zr.ToUpper() to the
            // reservation functions.
            if (zr.ToUpper() != "R")
            {
                zr = "Z";
            }

            // The warehouse code is resolved to an anal key; an unknown code falls back to all
            // warehouses.
            if (sifmag != "")
            {
                sqlstring = "select anal.analsk from dba.anal join dba.kom on anal.komsk=kom.komsk where kom.sifra=? and kom.tip='I';";
                DBData.UpisiUDBLog(dbConn, sqlstring);
                objekat = DBData.UzmiScalar(dbConn, sqlstring, sifmag);
                if (objekat != null)
                    sifmag = objekat.ToString();
                else
                    sifmag = "";
            }

            if (sifmag != "")
            {
                // stanje here is the card balance minus SF_RezervisanoArtUMagNaDan minus
                // SF_PozajmljenoArtUMagNaDan for today. Example: 20 on the card, 5 reserved, none
                // loaned gives 15. The later HAVING stanje <> 0 tests that net value.
                sqlstring = "SELECT v_operdokkarticeknjz.sifra, v_operdokkarticeknjz.naziv, (select jedm.oznaka from dba.jedm where jedm.jedmsk=v_operdokkarticeknjz.jdmartumag) jdm, " +
                            "v_operdokkarticeknjz.stanje - SF_RezervisanoArtUMagNaDan(dba.v_operdokkarticeknjz.artikalsk, dba.v_operdokkarticeknjz.magacin, dba.v_operdokkarticeknjz.JDMArtUMag, '" + zr.ToUpper() + "', today()) - SF_PozajmljenoArtUMagNaDan(dba.v_operdokkarticeknjz.artikalsk, dba.v_operdokkarticeknjz.magacin, dba.v_operdokkarticeknjz.JDMArtUMag, '" + zr.ToUpper() + "', today()) stanje, " +
                            "(select anal.naziv from dba.anal where anal.analsk=v_operdokkarticeknjz.magacin) magacin, " +
                            "(select grupaart.sifra from dba.grupaart join dba.artikal on grupaart.grupaartsk=artikal.grupaartikla where artikal.artikalsk=v_operdokkarticeknjz.artikalsk) sifragrupe, " +
                            "artikal.barkod barkod " +
                            "FROM dba.v_operdokkarticeknjz join dba.artikal on artikal.artikalsk=v_operdokkarticeknjz.artikalsk " +
                            "WHERE v_operdokkarticeknjz.magacin=" + sifmag + " " +
                            "and v_operdokkarticeknjz.vremesort=(select max(v.vremesort) from dba.v_operdokkarticeknjz v where v.magacin=v_operdokkarticeknjz.magacin and v.artikalsk=v_operdokkarticeknjz.artikalsk and v.datum<=today()) ";
            }
            else
            {
                // Without a warehouse key the same columns come back per warehouse, each row being
                // that warehouse's latest card row up to today.
                sqlstring = "SELECT v_operdokkarticeknjz.sifra, v_operdokkarticeknjz.naziv, (select jedm.oznaka from dba.jedm where jedm.jedmsk=v_operdokkarticeknjz.jdmartumag) jdm, " +
                            "v_operdokkarticeknjz.stanje - SF_RezervisanoArtUMagNaDan(dba.v_operdokkarticeknjz.artikalsk, dba.v_operdokkarticeknjz.magacin, dba.v_operdokkarticeknjz.JDMArtUMag, '" + zr.ToUpper() + "', today()) - SF_PozajmljenoArtUMagNaDan(dba.v_operdokkarticeknjz.artikalsk, dba.v_operdokkarticeknjz.magacin, dba.v_operdokkarticeknjz.JDMArtUMag, '" + zr.ToUpper() + "', today()) stanje, " +
                            "(select anal.naziv from dba.anal where anal.analsk=v_operdokkarticeknjz.magacin) magacin, " +
                            "(select grupaart.sifra from dba.grupaart join dba.artikal on grupaart.grupaartsk=artikal.grupaartikla where artikal.artikalsk=v_operdokkarticeknjz.artikalsk) sifragrupe, " +
                            "artikal.barkod barkod " +
                            "FROM dba.v_operdokkarticeknjz join dba.artikal on artikal.artikalsk=v_operdokkarticeknjz.artikalsk " +
                            "WHERE v_operdokkarticeknjz.vremesort=(select max(v.vremesort) from dba.v_operdokkarticeknjz v where v.magacin=v_operdokkarticeknjz.magacin and v.artikalsk=v_operdokkarticeknjz.artikalsk and v.datum<=today()) ";
            }

            // This variant offers no article-code filter: only name, group and a raw condition,
            // with their parameters added in that order.
            command = new OdbcCommand();
            String uslovsql = "";

            if (nazivart != "")
            {
                // Name filter with the usual rule: a % at either end means LIKE with one more %
                // appended, otherwise exact match.
                if (nazivart[0].ToString() == "%" || nazivart[nazivart.Length - 1].ToString() == "%") { uslovsql = uslovsql + " and v_operdokkarticeknjz.naziv like ?"; command.Parameters.AddWithValue("nazivart", nazivart + "%"); }
                else { uslovsql = uslovsql + " and v_operdokkarticeknjz.naziv = ?"; command.Parameters.AddWithValue("nazivart", nazivart); }
            }

            if (sifgrart != "") { uslovsql = uslovsql + " and exists(select 1 from dba.artikal key join dba.grupaart gp join dba.strgrupaart str on str.podsk=gp.grupaartsk join dba.grupaart gn on str.nadsk=gn.grupaartsk where artikal.artikalsk=v_operdokkarticeknjz.artikalsk and gn.sifra=?)"; command.Parameters.AddWithValue("sifgrart", sifgrart); }

            if (uslov != "") uslovsql = uslovsql + " and (" + uslov + ")";

            // artikal.barkod and artikal.opis are in the grouping list with the card columns;
            // barkod is a plain selected column here, so it has to appear.
            sqlstring = sqlstring + uslovsql + " group by v_operdokkarticeknjz.sifra, v_operdokkarticeknjz.naziv, v_operdokkarticeknjz.jdmartumag, v_operdokkarticeknjz.artikalsk, artikal.opis, v_operdokkarticeknjz.stanje, v_operdokkarticeknjz.magacin, artikal.barkod ";

            // Unless stanje0 is 'D', rows whose net stock is zero are removed.
            if (stanje0 != "D") sqlstring = sqlstring + " having stanje <> 0";

            if (sort != "") sqlstring = sqlstring + " order by " + sort;

            sqlstring = sqlstring + ";";

            // For 'R' the whole text is switched to v_operdokkarticeknjr, as in the other stock
            // lists.
            if (zr.ToUpper() == "R")
            {
                sqlstring = sqlstring.Replace("v_operdokkarticeknjz", "v_operdokkarticeknjr");
            }

            DBData.UpisiUDBLog(dbConn, sqlstring);
            command.CommandText = sqlstring;
            command.Connection = dbConn;
            DataSet dsItem = DBData.UzmiDataSet(command);

            return dsItem;
        }


        
        //PROVERA TRENUTNOG STANJA
        public static DataSet StanjeArtiklaTrenutno(OdbcConnection dbConn, String magID = "", String magsifra = "", String artID = "", String artsifra = "", String vreme = "")
        {
            // whereclause gathers the optional filters joined by ' and '. It is attached after the
            // fixed exists() condition only when at least one filter was given.
            String whereclause = "";
            OdbcCommand command = new OdbcCommand();
            // Reads the stored stock table stanjeartikla, with Z and R quantities, reservations
            // and loans side by side plus vremepromene. The exists() keeps only warehouse-article
            // pairs with a document line dated on or after the warehouse's latest 'MNPOCST'
            // document. When a warehouse has no such document, max() yields NULL, the comparison
            // is never true, and that warehouse gives no rows.
            String sqlstring = "select stanjeartikla.komsk magID, kom.sifra magSifra, stanjeartikla.artikalsk artID, artikal.sifra artSifra, " +
                            "stanjez, stanjer, rezervacijez, rezervacijer, pozajmicez, pozajmicer, vremepromene from dba.stanjeartikla key join dba.kom " +
                            "join dba.artikal on stanjeartikla.artikalsk=artikal.artikalsk " +
                            "where exists(select 1 from dba.stavkaoperdok join dba.anal on stavkaoperdok.magacin=anal.analsk where anal.komsk=stanjeartikla.komsk and stavkaoperdok.artikalsk=stanjeartikla.artikalsk " +
                            "and stavkaoperdok.datum>=(select max(operdok.datum) from dba.tipdok key join dba.vrstadok key join dba.operdok join dba.anal on operdok.magacin=anal.analsk " +
                            "where tipdok.sifra='MNPOCST' and anal.komsk=stanjeartikla.komsk)) ";
            if (magID != "")
            {
                // A separator goes in only when something is already in whereclause, so the clause
                // never starts with ' and '. The fixed text receives its own 'and ' when the
                // clause is attached.
                if (whereclause != "") whereclause = whereclause + " and ";
                // A comma anywhere in magID switches to an IN list with one marker per piece, each
                // piece trimmed. Example: '3, 7,12' becomes komsk in (?,?,?) bound to '3', '7' and
                // '12'. A trailing comma gives an empty last piece, which is still bound, as ''.
                if (Regex.IsMatch(magID, ",", RegexOptions.IgnoreCase))
                {
                    String lista = "";
                    foreach (String mag in magID.Split(','))
                    {
                        if (lista != "") lista = lista + ",";
                        lista = lista + "?";
                        command.Parameters.AddWithValue("magID", mag.Trim());
                    }
                    whereclause = whereclause + "(stanjeartikla.komsk in (" + lista + "))";
                }
                else
                {
                    // A single magID is compared directly with stanjeartikla.komsk, the kom key,
                    // not with a code.
                    whereclause = whereclause + "(stanjeartikla.komsk=?)";
                    command.Parameters.AddWithValue("magID", magID);
                }
            }
            // magsifra filters on the warehouse kom's sifra. It can be combined with magID, and
            // then both must hold.
            if (magsifra != "")
            {
                if (whereclause != "") whereclause = whereclause + " and ";
                whereclause = whereclause + "(kom.sifra=?)";
                command.Parameters.AddWithValue("magsifra", magsifra);
            }

            // artID is compared with the article key and artsifra with the article code; given
            // together, both must match the same article.
            if (artID != "")
            {
                if (whereclause != "") whereclause = whereclause + " and ";
                whereclause = whereclause + "(stanjeartikla.artikalsk=?)";
                command.Parameters.AddWithValue("artID", artID);
            }
            if (artsifra != "")
            {
                if (whereclause != "") whereclause = whereclause + " and ";
                whereclause = whereclause + "(artikal.sifra=?)";
                command.Parameters.AddWithValue("artsifra", artsifra);
            }
            // vreme keeps only rows changed at or after that moment. The string is cast to
            // datetime by the database, so only a format the server can cast will work.
            if (vreme != "")
            {
                if (whereclause != "") whereclause = whereclause + " and ";
                whereclause = whereclause + "(stanjeartikla.vremepromene>=cast(? as datetime))";
                command.Parameters.AddWithValue("vreme", vreme);
            }
            // The fixed text ends with ') ', so prefixing 'and ' continues the WHERE correctly.
            if (whereclause != "")
                sqlstring = sqlstring + "and " + whereclause;

            DBData.UpisiUDBLog(dbConn, sqlstring);
            command.CommandText = sqlstring;
            command.Connection = dbConn;
            DataSet dsItem = DBData.UzmiDataSet(command);

            return dsItem;
        }


        //STANJE ARTIKALA RASTER
        public static DataSet StanjeArtiklaRaster(OdbcConnection dbConn, String sifmag = "", String sifgrart = "", String sifart = "", String nazivart = "", String zr = "", String sort = "", String uslov = "", String stanje0 = "")
        {
            // Computes stock per property combination (the o1/v1 to o3/v3 pairs of
            // v_raster_stavke) by summing movements, not by reading a stored balance. The command
            // is created up front because the warehouse branch binds values in the fixed text.
            String sqlstring;
            OdbcCommand command = new OdbcCommand();

            // With a warehouse code, movements are counted from that warehouse's latest 'MNPOCST'
            // document up to today, matched on anal.sifra rather than kom.sifra as in the other
            // stock lists. Without one, the cut-off is the latest such document in any warehouse,
            // so every warehouse is counted from that one common date. In both cases a fixed early
            // date is used when no such document exists.
            if (sifmag != "")
            {
                // stanje sums kol with sign +1 when dp is 'D' and -1 otherwise. Example: entries
                // of 10 and 4 and an exit of 6 give 8. Only lines with ulaziukartice 'D' and
                // prokknj 'P' count, and jdm and pozicija come from the artumag row of the line's
                // warehouse.
                sqlstring = "select artikal.sifra, artikal.naziv, (select jedm.oznaka from dba.jedm join dba.artumag on jedm.jedmsk=artumag.jedmsk where jedm.jedmsk=artumag.jedmsk and artumag.komsk=anal.komsk and artumag.artikalsk=v_raster_stavke.artsk) jdm, " +
                            "SUM(v_raster_stavke.kol * (IF v_raster_stavke.dp='D' THEN 1 ELSE -1 ENDIF)) stanje, " +
                            "anal.naziv magacin, (select grupaart.naziv from dba.grupaart where artikal.grupaartikla=grupaart.grupaartsk) grupa," +
                            "v_raster_stavke.o1 osobina1, v_raster_stavke.v1 vrednost1, v_raster_stavke.o2 osobina2, v_raster_stavke.v2 vrednost2, " +
                            "v_raster_stavke.o3 osobina3, v_raster_stavke.v3 vrednost3, " +
                            "(select artumag.pozicija from dba.artumag where artumag.komsk=anal.komsk and artumag.artikalsk=artikal.artikalsk) pozicija " +
                            "from dba.v_raster_stavke join dba.artikal on artikal.artikalsk=v_raster_stavke.artsk join dba.anal on anal.analsk=v_raster_stavke.magsk " +
                            "where v_raster_stavke.ulaziukartice='D' and v_raster_stavke.prokknj='P' and anal.sifra=? " +
                            "and v_raster_stavke.datum<=today() and v_raster_stavke.datum>=coalesce((select max(operdok.datum) from dba.operdok join dba.vrstadok on operdok.vrstadoksk=vrstadok.vrstadoksk join dba.tipdok on vrstadok.tipdoksk=tipdok.tipdoksk " +
                            "join dba.anal on operdok.magacin=anal.analsk where tipdok.sifra='MNPOCST' and operdok.datum<=today() and anal.sifra=?), cast('2015-01-01' as date)) ";
                // sifmag is bound twice, for anal.sifra in the main condition and again inside the
                // 'MNPOCST' subquery. Both markers come before every filter marker, so these adds
                // must stay ahead of the filters.
                command.Parameters.AddWithValue("sifmag", sifmag);
                command.Parameters.AddWithValue("sifmag", sifmag);
            }
            else
                sqlstring = "select artikal.sifra, artikal.naziv, (select jedm.oznaka from dba.jedm join dba.artumag on jedm.jedmsk=artumag.jedmsk where jedm.jedmsk=artumag.jedmsk and artumag.komsk=anal.komsk and artumag.artikalsk=v_raster_stavke.artsk) jdm, " +
                            "SUM(v_raster_stavke.kol * (IF v_raster_stavke.dp='D' THEN 1 ELSE -1 ENDIF)) stanje, " +
                            "anal.naziv magacin, (select grupaart.naziv from dba.grupaart where artikal.grupaartikla=grupaart.grupaartsk) grupa,v_raster_stavke.o1 osobina1, " +
                            "v_raster_stavke.v1 vrednost1, v_raster_stavke.o2 osobina2, v_raster_stavke.v2 vrednost2, v_raster_stavke.o3 osobina3, v_raster_stavke.v3 vrednost3, " +
                            "(select artumag.pozicija from dba.artumag where artumag.komsk=anal.komsk and artumag.artikalsk=artikal.artikalsk) pozicija " +
                            "from dba.v_raster_stavke join dba.artikal on artikal.artikalsk=v_raster_stavke.artsk join dba.anal on anal.analsk=v_raster_stavke.magsk " +
                            "where v_raster_stavke.ulaziukartice='D' and v_raster_stavke.prokknj='P' and v_raster_stavke.datum<=today() and v_raster_stavke.datum>=coalesce((select max(operdok.datum) from dba.operdok join dba.vrstadok on operdok.vrstadoksk=vrstadok.vrstadoksk join dba.tipdok on vrstadok.tipdoksk=tipdok.tipdoksk " +
                            "join dba.anal on operdok.magacin=anal.analsk where tipdok.sifra='MNPOCST' and operdok.datum<=today() " +
                            "), cast('2015-01-01' as date)) ";

            // Filter fragments start with ' and ' and chain onto the fixed conditions. Their
            // values follow the warehouse values already on the command.
            String uslovsql = "";

            if (sifart != "")
            {
                // Code filter on artikal.sifra with the usual rule: a % at either end means LIKE
                // with one more % appended.
                if (sifart[0].ToString() == "%" || sifart[sifart.Length - 1].ToString() == "%") { uslovsql = uslovsql + " and artikal.sifra like ?"; command.Parameters.AddWithValue("sifart", sifart + "%"); }
                else { uslovsql = uslovsql + " and artikal.sifra = ?"; command.Parameters.AddWithValue("sifart", sifart); }
            }

            if (nazivart != "")
            {
                if (nazivart[0].ToString() == "%" || nazivart[nazivart.Length - 1].ToString() == "%") { uslovsql = uslovsql + " and artikal.naziv like ?"; command.Parameters.AddWithValue("nazivart", nazivart + "%"); }
                else { uslovsql = uslovsql + " and artikal.naziv = ?"; command.Parameters.AddWithValue("nazivart", nazivart); }
            }

            // The group filter works like the card-based lists but is correlated on
            // v_raster_stavke.artsk.
            if (sifgrart != "") { uslovsql = uslovsql + " and exists(select 1 from dba.artikal key join dba.grupaart gp join dba.strgrupaart str on str.podsk=gp.grupaartsk join dba.grupaart gn on str.nadsk=gn.grupaartsk where artikal.artikalsk=v_raster_stavke.artsk and gn.sifra=?)"; command.Parameters.AddWithValue("sifgrart", sifgrart); }

            // The raw condition is inserted as written and runs against v_raster_stavke, artikal
            // and anal.
            if (uslov != "") uslovsql = uslovsql + " and (" + uslov + ")";

            sqlstring = sqlstring + uslovsql; 
            
            // The ledger is chosen by excluding one cb value rather than swapping views: 'R' drops
            // lines with cb 'F', anything else drops cb 'C'. Lines with any other cb count in both
            // ledgers. Here 'r' is upper-cased for the test too.
            if (zr.ToUpper() == "R") sqlstring = sqlstring + " and (v_raster_stavke.cb <> 'F')"; else sqlstring = sqlstring + " and (v_raster_stavke.cb <> 'C')";

            // Grouping by warehouse, article, unit, the three property/value pairs and the group
            // gives one row per combination. jdm, the osobina/vrednost names and grupa are select
            // aliases used directly in the grouping list.
            sqlstring = sqlstring + " group by anal.komsk, anal.naziv, artikal.artikalsk, artikal.sifra, artikal.naziv, jdm, osobina1, vrednost1, osobina2, vrednost2, osobina3, vrednost3, grupa ";

            // Unless stanje0 is 'D', combinations whose movements cancel out to zero are dropped.
            if (stanje0 != "D") sqlstring = sqlstring + " having stanje <> 0";

            if (sort != "") sqlstring = sqlstring + " order by " + sort;

            sqlstring = sqlstring + ";";

            
            DBData.UpisiUDBLog(dbConn, sqlstring);
            command.CommandText = sqlstring;
            command.Connection = dbConn;
            DataSet dsItem = DBData.UzmiDataSet(command);

            return dsItem;
        }

        //KARTICA ARTIKALA RASTER
        public static DataSet KarticaArtiklaRaster(OdbcConnection dbConn, String sifmag = "", String sifart = "", String nazart = "", String oddatuma = "", String dodatuma = "", String zr = "")
        {
            String sqlstring;
            Object objekat = null;
            OdbcCommand command;

            // zr becomes exactly 'Z' or 'R' in upper case, because it is compared with == "R"
            // below to pick the view.
            if (zr.ToString().ToUpper() != "R") zr = "Z";
            else zr = "R";

            // The warehouse code is turned into an anal key of a kom with tip 'I'. An unknown code
            // empties sifmag, and that alone stops the card from being built.
            if (sifmag != "")
            {
                sqlstring = "select anal.analsk from dba.anal join dba.kom on anal.komsk=kom.komsk where kom.sifra=? and kom.tip='I';";
                DBData.UpisiUDBLog(dbConn, sqlstring);
                objekat = DBData.UzmiScalar(dbConn, sqlstring, sifmag);
                if (objekat != null)
                    sifmag = objekat.ToString();
                else
                    sifmag = "";
            }

            // The article code is tried first, limited to tip 'A'. An unknown code empties sifart,
            // which lets the name lookup below run.
            if (sifart != "")
            {
                sqlstring = "select artikal.artikalsk from dba.artikal where artikal.sifra=? and artikal.tip='A';";
                DBData.UpisiUDBLog(dbConn, sqlstring);
                objekat = DBData.UzmiScalar(dbConn, sqlstring, sifart);
                if (objekat != null)
                    sifart = objekat.ToString();
                else
                    sifart = "";
            }

            // The name is tried only when the code was empty or did not resolve, so a valid code
            // wins over a name. An exact name match is required.
            if (sifart == "" && nazart != "")
            {
                sqlstring = "select artikal.artikalsk from dba.artikal where artikal.naziv=? and artikal.tip='A';";
                DBData.UpisiUDBLog(dbConn, sqlstring);
                objekat = DBData.UzmiScalar(dbConn, sqlstring, nazart);
                if (objekat != null)
                    sifart = objekat.ToString();
                else
                    sifart = "";
            }



            // The card is built only when warehouse, article and both dates are all known. The two
            // keys are spliced into the text, and the dates are the only bound values.
            if (sifmag != "" && sifart != "" && oddatuma != "" && dodatuma != "")
            {
                command = new OdbcCommand();
                // oddatuma and dodatuma fill datum >= ? and datum <= ? in that order; both ends
                // are inclusive.
                command.Parameters.AddWithValue("oddatuma", oddatuma);
                command.Parameters.AddWithValue("dodatuma", dodatuma);
                if (zr == "R")
                {
                    // Each card row is joined to kolstavke on its item line. A line therefore
                    // appears once per stored property combination, with its raster quantity kol
                    // beside the line's ulaz, izlaz and running stanje. Lines without any
                    // kolstavke row drop out of the inner join. Rows come in vremesort order.
                    sqlstring = "select v_operdokkarticeknjr.datum datum, v_operdokkarticeknjr.sadrzaj sadrzaj, v_operdokkarticeknjr.ulaz ulaz, v_operdokkarticeknjr.izlaz izlaz, v_operdokkarticeknjr.stanje stanje, v_operdokkarticeknjr.cena cena, " +
                     "v_operdokkarticeknjr.operdoksk dokID, v_operdokkarticeknjr.ceobrojb magdok, v_operdokkarticeknjr.proddok proddok, v_operdokkarticeknjr.duguje duguje, v_operdokkarticeknjr.potrazuje potrazuje, v_operdokkarticeknjr.saldo saldo, v_operdokkarticeknjr.dugpotr dp, " +
                     "v_operdokkarticeknjr.stavkaoperdoksk stavkaID, kolstavke.vrednost1 vrednost1, kolstavke.vrednost2 vrednost2, kolstavke.vrednost3 vrednost3, kolstavke.kol kol " +
                     "from dba.v_operdokkarticeknjr, dba.kolstavke where v_operdokkarticeknjr.stavkaoperdoksk = kolstavke.stavkaoperdoksk and v_operdokkarticeknjr.artikalsk = " + sifart + " and v_operdokkarticeknjr.magacin = " + sifmag + " " +
                     "and v_operdokkarticeknjr.datum >= ? and v_operdokkarticeknjr.datum <= ? order by v_operdokkarticeknjr.vremesort ASC ;";
                }
                else
                {
                    // The Z ledger reads the same columns from v_operdokkarticeknjz with the same
                    // date bounds and ordering.
                    sqlstring = "select v_operdokkarticeknjz.datum datum, v_operdokkarticeknjz.sadrzaj sadrzaj, v_operdokkarticeknjz.ulaz ulaz, v_operdokkarticeknjz.izlaz izlaz, v_operdokkarticeknjz.stanje stanje, v_operdokkarticeknjz.cena cena, " +
                     "v_operdokkarticeknjz.operdoksk dokID, v_operdokkarticeknjz.ceobrojb magdok, v_operdokkarticeknjz.proddok proddok, v_operdokkarticeknjz.duguje duguje, v_operdokkarticeknjz.potrazuje potrazuje, v_operdokkarticeknjz.saldo saldo, v_operdokkarticeknjz.dugpotr dp, " +
                     "v_operdokkarticeknjz.stavkaoperdoksk stavkaID, kolstavke.vrednost1 vrednost1, kolstavke.vrednost2 vrednost2, kolstavke.vrednost3 vrednost3, kolstavke.kol kol " +
                     "from dba.v_operdokkarticeknjz, dba.kolstavke where v_operdokkarticeknjz.stavkaoperdoksk = kolstavke.stavkaoperdoksk and v_operdokkarticeknjz.artikalsk = " + sifart + " and v_operdokkarticeknjz.magacin = " + sifmag + " " +
                     "and v_operdokkarticeknjz.datum >= ? and v_operdokkarticeknjz.datum <= ? order by v_operdokkarticeknjz.vremesort ASC ;";
                }

            }
            else { sqlstring = ""; command = new OdbcCommand(); }



            // When any of the four inputs was missing or unresolved, the else branch left an empty
            // text and a parameterless command, and that empty statement is what gets logged and
            // passed to UzmiDataSet.
            DBData.UpisiUDBLog(dbConn, sqlstring);
            command.CommandText = sqlstring;
            command.Connection = dbConn;
            DataSet dsItem = DBData.UzmiDataSet(command);

            return dsItem;
        }


        //STANJE ARTIKLA PO ULAZIMA
        public static DataSet StanjeArtiklaPoUlazima(OdbcConnection dbConn, String sifmag = "", String sifart = "", String nazart = "", String dokul = "", 
            String sifkom = "", String nazkom = "", String kontbr = "", String zr = "", String nadan = "")
        {
            String sqlstring;
            OdbcCommand command = new OdbcCommand();

            // Anything but 'R' or 'r' becomes 'Z'. zr is spliced as a literal into the rate choice
            // and the DokCB test, so an unnormalised value would change both.
            if (zr.ToUpper() != "R")
            {
                zr = "Z";
            }

            //v_karticepoulazu
            sqlstring = "SELECT V_KarticePoUlazu.MagSifra, V_KarticePoUlazu.MagNaziv, V_KarticePoUlazu.ArtSifra, V_KarticePoUlazu.ArtNaziv, V_KarticePoUlazu.DokUlazKljuc, " +
                        "V_KarticePoUlazu.DokDatum, V_KarticePoUlazu.DokBroj, V_KarticePoUlazu.DokKomSifra, V_KarticePoUlazu.DokKomNaziv, V_KarticePoUlazu.StavkaUlaz, " +
                        "V_KarticePoUlazu.CenaUlaza * ( if '" + zr + "' = 'Z' then V_KarticePoUlazu.DokKursZ else V_KarticePoUlazu.DokKursR endif ) / 1 CenaDok, Sum( V_KarticePoUlazu.KolicinaUlaz ) SumKolUlaz, " +
                        "Sum( V_KarticePoUlazu.KolicinaIzlaz ) SumKolIzlaz, Sum( V_KarticePoUlazu.KolicinaRez ) SumKolRez, ( SumKolUlaz - SumKolIzlaz ) Stanje, " +
                        "( SumKolUlaz - SumKolIzlaz - SumKolRez ) Raspolozivo, V_KarticePoUlazu.DokFaktDob, V_KarticePoUlazu.DokDostDob, V_KarticePoUlazu.KontrolniBrojUlaza, V_KarticePoUlazu.Nap, " +
                        "V_KarticePoUlazu.StavkaSadrzaj, V_KarticePoUlazu.ProdDokBroj, V_KarticePoUlazu.ProdDokKupac, " +
                        "(select podr.naziv from dba.podr where podr.podrsk = V_KarticePoUlazu.KupacMestoIsporuke) KupacNazivMestaIsp, V_KarticePoUlazu.PopisPoUlazuKljuc " +
                        "FROM dba.V_KarticePoUlazu ";

            // The select groups per receipt line. SumKolUlaz, SumKolIzlaz and SumKolRez total what
            // was received, issued and reserved against it. Stanje is received minus issued, and
            // Raspolozivo also subtracts reservations: 10 received, 4 issued and 2 reserved give
            // Stanje 6 and Raspolozivo 4. CenaDok multiplies the entry price by the document's Z
            // or R rate, chosen from zr.
            String uslovsql = "";

            // Fixed conditions: lines dated up to nadan and in the same calendar year as nadan.
            // Documents with DokCB 'C' are excluded for Z and 'F' for R. Documents of type
            // PRPROFAKT or MNREZ count only while their reserved-until date is empty or not before
            // nadan, so expired reservations drop out.
            uslovsql = "StavkaDatum <= ? AND Year( StavkaDatum ) = Year( ? ) AND DokCB <> ( if '" + zr + "' = 'Z' then 'C' else 'F' endif ) "
                        + "AND ( TipDokSifra not in ('PRPROFAKT','MNREZ') OR (DokRezervisanoDo is null OR DokRezervisanoDo >= ?) ) ";
            // The three nadan adds fill StavkaDatum <= ?, Year(?) and DokRezervisanoDo >= ? in
            // that order, before any filter. nadan has no default here, so an empty string is
            // bound as it is.
            command.Parameters.AddWithValue("nadan", nadan);
            command.Parameters.AddWithValue("nadan", nadan);
            command.Parameters.AddWithValue("nadan", nadan);

            if (sifmag != "")
            {
                // The warehouse filter compares the view's MagSifra code, with the usual % rule: a
                // % at either end means LIKE with one more % appended.
                if (sifmag[0].ToString() == "%" || sifmag[sifmag.Length - 1].ToString() == "%") { uslovsql = uslovsql + " and V_KarticePoUlazu.MagSifra like ?"; command.Parameters.AddWithValue("sifmag", sifmag + "%"); }
                else { uslovsql = uslovsql + " and V_KarticePoUlazu.MagSifra = ?"; command.Parameters.AddWithValue("sifmag", sifmag); }
            }

            if (sifart != "")
            {
                // Article code and name filters work on the view's ArtSifra and ArtNaziv columns
                // with the same rule.
                if (sifart[0].ToString() == "%" || sifart[sifart.Length - 1].ToString() == "%") { uslovsql = uslovsql + " and V_KarticePoUlazu.ArtSifra like ?"; command.Parameters.AddWithValue("sifart", sifart + "%"); }
                else { uslovsql = uslovsql + " and V_KarticePoUlazu.ArtSifra = ?"; command.Parameters.AddWithValue("sifart", sifart); }
            }

            if (nazart != "")
            {
                if (nazart[0].ToString() == "%" || nazart[nazart.Length - 1].ToString() == "%") { uslovsql = uslovsql + " and V_KarticePoUlazu.ArtNaziv like ?"; command.Parameters.AddWithValue("nazart", nazart + "%"); }
                else { uslovsql = uslovsql + " and V_KarticePoUlazu.ArtNaziv = ?"; command.Parameters.AddWithValue("nazart", nazart); }
            }

            if (sifkom != "")
            {
                // sifkom and nazkom filter on the document partner's code and name as the view
                // exposes them.
                if (sifkom[0].ToString() == "%" || sifkom[sifkom.Length - 1].ToString() == "%") { uslovsql = uslovsql + " and V_KarticePoUlazu.DokKomSifra like ?"; command.Parameters.AddWithValue("sifkom", sifkom + "%"); }
                else { uslovsql = uslovsql + " and V_KarticePoUlazu.DokKomSifra = ?"; command.Parameters.AddWithValue("sifkom", sifkom); }
            }

            if (nazkom != "")
            {
                if (nazkom[0].ToString() == "%" || nazkom[nazkom.Length - 1].ToString() == "%") { uslovsql = uslovsql + " and V_KarticePoUlazu.DokKomNaziv like ?"; command.Parameters.AddWithValue("nazkom", nazkom + "%"); }
                else { uslovsql = uslovsql + " and V_KarticePoUlazu.DokKomNaziv = ?"; command.Parameters.AddWithValue("nazkom", nazkom); }
            }

            if (kontbr != "")
            {
                // kontbr filters on KontrolniBrojUlaza, so a single receipt can be picked out by
                // its control number.
                if (kontbr[0].ToString() == "%" || kontbr[kontbr.Length - 1].ToString() == "%") { uslovsql = uslovsql + " and V_KarticePoUlazu.KontrolniBrojUlaza like ?"; command.Parameters.AddWithValue("kontbr", kontbr + "%"); }
                else { uslovsql = uslovsql + " and V_KarticePoUlazu.KontrolniBrojUlaza = ?"; command.Parameters.AddWithValue("kontbr", kontbr); }
            }



            // The grouping keys are the non-summed columns of the select, including the CenaDok
            // alias. The ORDER BY sorts by warehouse, article, receipt date and key, then control
            // number and PopisPoUlazuKljuc. WHERE is always added because the fixed date
            // conditions are always present.
            sqlstring = sqlstring + "WHERE " + uslovsql + " GROUP BY MagSifra, MagNaziv, ArtSifra, ArtNaziv, StavkaUlaz, DokDatum, DokUlazKljuc, DokDatum, DokBroj, DokKomSifra, DokKomNaziv, CenaDok, DokFaktDob,DokDostDob,KontrolniBrojUlaza, Nap, StavkaSadrzaj, ProdDokBroj, ProdDokKupac, V_KarticePoUlazu.KupacMestoIsporuke, V_KarticePoUlazu.PopisPoUlazuKljuc   " +
                "ORDER BY MagSifra, MagNaziv, ArtSifra, ArtNaziv, DokDatum, DokUlazKljuc, KontrolniBrojUlaza, V_KarticePoUlazu.PopisPoUlazuKljuc ;";

            DBData.UpisiUDBLog(dbConn, sqlstring);
            command.CommandText = sqlstring;
            command.Connection = dbConn;
            // The command already holds the three nadan values followed by the filter values, in
            // the same order as the markers.
            DataSet dsItem = DBData.UzmiDataSet(command);

            return dsItem;
        }

        //STANJE ARTIKLA RASTER po kontrolnim brojevima
        public static DataSet StanjeArtiklaPoKBRaster(OdbcConnection dbConn, String sifmag = "", String sifart = "", String nazart = "", String kontbr = "", String zr = "", String nadan = "")
        {
            String sqlstring;
            OdbcCommand command = new OdbcCommand();

            // Anything but 'R' or 'r' becomes 'Z', which picks the excluded DokCB value in the
            // conditions below.
            if (zr.ToUpper() != "R")
            {
                zr = "Z";
            }


            // The left outer join to kolstavke keeps receipt lines that have no property rows, and
            // coalesce turns their raster quantity into 0. ukrasterulaz sums kolstavke.kol on
            // lines with ulazizlaz 'U', ukrasterizlaz on 'I'. For example a line with ulazizlaz
            // 'U' and kol 5 adds 5 to the first and 0 to the second.
            sqlstring = "select magsifra, magnaziv, artkljuc, artsifra, artnaziv, kontrolnibrojulaza, stavkaulaz, " +
                         "sum(kolicinaulaz) ukulaz, sum(kolicinaizlaz) ukizlaz, sum(kolicinarez) ukrez, " +
                         "sum(coalesce(kolstavke.kol,0) * (if ulazizlaz='U' then 1 else 0 endif)) ukrasterulaz, " +
                         "sum(coalesce(kolstavke.kol,0) * (if ulazizlaz='I' then 1 else 0 endif)) ukrasterizlaz, " +
                         "kolstavke.vrednost1, kolstavke.vrednost2, kolstavke.vrednost3 from dba.v_karticepoulazu left outer join dba.kolstavke on v_karticepoulazu.StavkaKljuc=kolstavke.stavkaoperdoksk ";

            String uslovsql = "";

            // Same fixed conditions as StanjeArtiklaPoUlazima minus the same-year restriction, so
            // there are two nadan markers instead of three.
            uslovsql = "StavkaDatum <= ? AND DokCB <> ( if '" + zr + "' = 'Z' then 'C' else 'F' endif ) "
                        + "AND ( TipDokSifra not in ('PRPROFAKT','MNREZ') OR (DokRezervisanoDo is null OR DokRezervisanoDo >= ?) ) ";
            // The two values fill StavkaDatum <= ? and then DokRezervisanoDo >= ?, ahead of any
            // filter value.
            command.Parameters.AddWithValue("nadan", nadan);
            command.Parameters.AddWithValue("nadan", nadan);

            if (sifmag != "")
            {
                // Warehouse, article and control-number filters use the view's code columns with
                // the usual % rule.
                if (sifmag[0].ToString() == "%" || sifmag[sifmag.Length - 1].ToString() == "%") { uslovsql = uslovsql + " and V_KarticePoUlazu.MagSifra like ?"; command.Parameters.AddWithValue("sifmag", sifmag + "%"); }
                else { uslovsql = uslovsql + " and V_KarticePoUlazu.MagSifra = ?"; command.Parameters.AddWithValue("sifmag", sifmag); }
            }

            if (sifart != "")
            {
                if (sifart[0].ToString() == "%" || sifart[sifart.Length - 1].ToString() == "%") { uslovsql = uslovsql + " and V_KarticePoUlazu.ArtSifra like ?"; command.Parameters.AddWithValue("sifart", sifart + "%"); }
                else { uslovsql = uslovsql + " and V_KarticePoUlazu.ArtSifra = ?"; command.Parameters.AddWithValue("sifart", sifart); }
            }

            if (nazart != "")
            {
                if (nazart[0].ToString() == "%" || nazart[nazart.Length - 1].ToString() == "%") { uslovsql = uslovsql + " and V_KarticePoUlazu.ArtNaziv like ?"; command.Parameters.AddWithValue("nazart", nazart + "%"); }
                else { uslovsql = uslovsql + " and V_KarticePoUlazu.ArtNaziv = ?"; command.Parameters.AddWithValue("nazart", nazart); }
            }

            if (kontbr != "")
            {
                if (kontbr[0].ToString() == "%" || kontbr[kontbr.Length - 1].ToString() == "%") { uslovsql = uslovsql + " and V_KarticePoUlazu.KontrolniBrojUlaza like ?"; command.Parameters.AddWithValue("kontbr", kontbr + "%"); }
                else { uslovsql = uslovsql + " and V_KarticePoUlazu.KontrolniBrojUlaza = ?"; command.Parameters.AddWithValue("kontbr", kontbr); }
            }

            // Grouping by warehouse, article, control number, receipt line and the three property
            // values gives one row per property combination of each receipt. Rows are ordered the
            // same way.
            sqlstring = sqlstring + "WHERE " + uslovsql + " GROUP BY MagSifra, MagNaziv, artkljuc, artsifra, artnaziv, kontrolnibrojulaza, stavkaulaz, vrednost1, vrednost2, vrednost3 " +
                "ORDER BY MagSifra, MagNaziv, ArtSifra, ArtNaziv, KontrolniBrojUlaza, stavkaulaz, vrednost1, vrednost2, vrednost3 ;";
                
            DBData.UpisiUDBLog(dbConn, sqlstring);
            command.CommandText = sqlstring;
            command.Connection = dbConn;
            DataSet dsItem = DBData.UzmiDataSet(command);

            return dsItem;
        }

        //GRUPE ARTIKALA I USLUGA
        public static DataSet GrupaArtUsl(OdbcConnection dbConn, String artusl = "", String klasifikacija = "", String sifra = "", String naziv = "", String nivo = "", String jezik = "")
        {
            OdbcCommand command = new OdbcCommand();
            // Reads groups of one tip, with artusl bound to tip=?. Each row carries a parent found
            // through strgrupaart with nivoh 1, giving its key, code and translated name; nivo
            // comes from v_maxnivogrupaart. Two SF_PrevodPodatka calls carry markers, for the
            // group's own name and the parent's name.
            String sqlstring = "select grupaart.grupaartsk ID, grupaart.sifra, SF_PrevodPodatka('GrupaArt',ID,'Naziv',?,'D') naziv, grupaart.ceonaziv, " +
            "(select ng.grupaartsk from dba.grupaart ng join dba.strgrupaart on ng.grupaartsk=strgrupaart.nadsk where strgrupaart.podsk=grupaart.grupaartsk and strgrupaart.nivoh=1) IDnadredjene, " +
            "(select ng.sifra from dba.grupaart ng join dba.strgrupaart on ng.grupaartsk=strgrupaart.nadsk where strgrupaart.podsk=grupaart.grupaartsk and strgrupaart.nivoh=1) sifranadredjene, " +
            "(select SF_PrevodPodatka('GrupaArt',ng.grupaartsk,'Naziv',?,'D') from dba.grupaart ng join dba.strgrupaart on ng.grupaartsk=strgrupaart.nadsk where strgrupaart.podsk=grupaart.grupaartsk and strgrupaart.nivoh=1) nazivnadredjene, " +
            "(select maxnivo from dba.v_maxnivogrupaart where podsk=grupaart.grupaartsk) nivo " +
            "from dba.grupaart where tip=? ";
            // Marker order in the text: jezik for naziv, jezik for nazivnadredjene, then artusl
            // for tip=?. The nivo value added next belongs to the first filter fragment.
            command.Parameters.AddWithValue("jezik", jezik);
            command.Parameters.AddWithValue("jezik", jezik);
            command.Parameters.AddWithValue("artusl", artusl);
            String uslovsql = "";

            // An empty nivo becomes '999' so that the always-present nivo <= ? keeps every level.
            // The condition refers to the select alias nivo.
            if (nivo == "") nivo = "999";
            uslovsql = uslovsql + " and nivo <=? ";
            command.Parameters.AddWithValue("nivo", nivo);

            // An empty classification, or 'OSNOVNA', means groups with klasifikacijaartsk 0. Any
            // other text is looked up as the ceonaziv of a classification group; its key must
            // match, and rows whose nivo is 0 are excluded.
            if (klasifikacija == "" || klasifikacija == "OSNOVNA") uslovsql = uslovsql + " and grupaart.klasifikacijaartsk=0";
            else { uslovsql = uslovsql + " and nivo<>0 and grupaart.klasifikacijaartsk=(select k.grupaartsk from dba.grupaart k where k.ceonaziv=?)"; command.Parameters.AddWithValue("klasifikacija", klasifikacija); }

            if (sifra != "")
            {
                // Code filter with the usual rule: a % at either end means LIKE with one more %
                // appended, otherwise exact match.
                if (sifra[0].ToString() == "%" || sifra[sifra.Length - 1].ToString() == "%") { uslovsql = uslovsql + " and grupaart.sifra like ?"; command.Parameters.AddWithValue("sifra", sifra + "%"); }
                else { uslovsql = uslovsql + " and grupaart.sifra = ?"; command.Parameters.AddWithValue("sifra", sifra); }
            }

            if (naziv != "")
            {
                // The name filter compares the stored grupaart.naziv, not the translated name in
                // the result.
                if (naziv[0].ToString() == "%" || naziv[naziv.Length - 1].ToString() == "%") { uslovsql = uslovsql + " and grupaart.naziv like ?"; command.Parameters.AddWithValue("naziv", naziv + "%"); }
                else { uslovsql = uslovsql + " and grupaart.naziv = ?"; command.Parameters.AddWithValue("naziv", naziv); }
            }
            
            sqlstring = sqlstring + uslovsql + ";";

            
            DBData.UpisiUDBLog(dbConn, sqlstring);
            command.CommandText = sqlstring;
            command.Connection = dbConn;
            DataSet dsItem = DBData.UzmiDataSet(command);

            return dsItem;
        }


        //STRUKTURA GRUPA ARTIKALA I USLUGA
        public static DataSet StrGrupaArtUsl(OdbcConnection dbConn, String IDgrupe = "")
        {
            OdbcCommand command = new OdbcCommand();
            String sqlstring = "select strgrupaart.podsk IDGrupe, strgrupaart.nadsk IDNadgrupe, strgrupaart.nivoh Nivo from dba.strgrupaart";

            // Without an ID the whole structure table comes back, one row per podsk/nadsk pair
            // with its level nivoh. With an ID only the rows where that group is the podsk.
            if (IDgrupe != "") { sqlstring = sqlstring + " where strgrupaart.podsk = ?"; command.Parameters.AddWithValue("IDgrupe", IDgrupe); }

            sqlstring = sqlstring + ";";
            
            DBData.UpisiUDBLog(dbConn, sqlstring);
            command.CommandText = sqlstring;
            command.Connection = dbConn;
            DataSet dsItem = DBData.UzmiDataSet(command);

            return dsItem;
        }


        //ЦЕНОВНИК АРТИКАЛА И УСЛУГА
        public static DataSet CenovnikArtUsl(OdbcConnection dbConn, String tipcen = "", String valcen = "", String ojcen = "", String sifgrart = "", 
            String sifart = "", String nazivart = "", String valprikaz = "", String nadan = "")
        {
            // sqlstring first serves the lookups and is then replaced by the report text, which is
            // chosen by koliko.
            String sqlstring;

            String uslovsql = "";

            // koliko sets how many price-list dates per article come back. 'D', when a date was
            // given, keeps only the latest date up to nadan. 'N', when no date was given, keeps
            // every date up to today, and the final ORDER BY lists them newest first.
            String koliko = "D";

            Object objekat = null;
            OdbcCommand command;

            // With no date, today's date is read from the server as a yyyy-mm-dd string, so both
            // date(?) markers can still be bound the same way.
            if (nadan == "")
            {
                koliko = "N";
                sqlstring = "select convert(char(10),today(),20) from sys.dummy";
                DBData.UpisiUDBLog(dbConn, sqlstring);
                objekat = DBData.UzmiScalar(dbConn, sqlstring);
                if (objekat != null)
                    nadan = objekat.ToString();
            }

            

            // An empty price type becomes '0', and the price-list joins then look for vtc.tipcensk
            // = 0.
            if (tipcen != "")
            {
                sqlstring = "select tipcensk from dba.tipcen where sifra=?;";
                DBData.UpisiUDBLog(dbConn, sqlstring);
                objekat = DBData.UzmiScalar(dbConn, sqlstring, tipcen);
                if (objekat != null)
                    tipcen = objekat.ToString();
            }
            else
            {
                tipcen = "0";
            }

            // A currency code becomes its key. An unresolved code stays as its text and is spliced
            // as it is.
            if (valcen != "")
            {
                sqlstring = "select valutask from dba.valuta where oznaka=?;";
                DBData.UpisiUDBLog(dbConn, sqlstring);
                objekat = DBData.UzmiScalar(dbConn, sqlstring, valcen);
                if (objekat != null)
                    valcen = objekat.ToString();
            }
            else
            {
                // The default price currency depends on the price type. With none, it is the main
                // currency; with one, the type's baznavaluta, falling back to the main currency
                // through coalesce.
                if (tipcen == "0")
                {
                    sqlstring = "select sf_glavnavaluta() from sys.dummy;";
                    DBData.UpisiUDBLog(dbConn, sqlstring);
                    objekat = DBData.UzmiScalar(dbConn, sqlstring);
                    if (objekat != null)
                        valcen = objekat.ToString();
                }
                else
                {
                    sqlstring = "select coalesce(baznavaluta,sf_glavnavaluta()) from dba.tipcen where tipcensk=?;";
                    DBData.UpisiUDBLog(dbConn, sqlstring);
                    objekat = DBData.UzmiScalar(dbConn, sqlstring, tipcen);
                    if (objekat != null)
                        valcen = objekat.ToString();
                }
                
            }

            // valprikaz is the currency the prices are shown in. When empty it equals valcen, so
            // SF_DajKurs is called with the same currency on both sides.
            if (valprikaz != "")
            {
                sqlstring = "select valutask from dba.valuta where oznaka=?;";
                DBData.UpisiUDBLog(dbConn, sqlstring);
                objekat = DBData.UzmiScalar(dbConn, sqlstring, valprikaz);
                if (objekat != null)
                    valprikaz = objekat.ToString();
            }
            else
            {
                valprikaz = valcen;
            }

            // An empty unit becomes '0'. The report requires kom.tip 'I' and kom.komsk equal to
            // this value, so with '0' only a unit whose key is 0 can match.
            if (ojcen == "")
            {
                ojcen = "0";
            }
            else
            {
                sqlstring = "select kom.komsk from dba.kom where tip='I' and kom.sifra=?;";
                DBData.UpisiUDBLog(dbConn, sqlstring);
                objekat = DBData.UzmiScalar(dbConn, sqlstring, ojcen);
                if (objekat != null)
                    ojcen = objekat.ToString();
            }

            command = new OdbcCommand();
            // The two nadan values fill date(?) in SF_DajKurs, the conversion date, and then
            // date(?) in the price-list date subquery, in that order. Filter values follow.
            command.Parameters.AddWithValue("nadan", nadan);
            command.Parameters.AddWithValue("nadan", nadan);
            // ifnull(tipcen.cenovnikkomponenti, a, b) gives a when the price type has no component
            // list, the stored price through SF_CenaSaKoeficijentom, and b when it has one, the
            // summed price from SF_ZbirnaCenaArtiklaUCenovniku. The price is then multiplied by
            // SF_DajKurs over valprikaz and valcen, with the type's kursbaznevalute or 1. tipcen
            // is the type actually holding the prices: vtc itself, or its baznicenovnik when set.
            if (koliko == "D")
                sqlstring = "select artikal.sifra Sifra, artikal.naziv Naziv, (select grupaart.naziv from dba.grupaart where grupaart.grupaartsk=artikal.grupaartikla) Grupa, " +
                             "cenovnik.datum DatumCenovnika, cenovnik.cenovniksk CenovnikSK, ifnull(tipcen.cenovnikkomponenti, SF_CenaSaKoeficijentom(cena.cena,cena.artikalsk,vtc.tipcensk), SF_ZbirnaCenaArtiklaUCenovniku(artikal.artikalsk,tipcen.cenovnikkomponenti,cenovnik.datum,valuta.valutask,cenovnik.komsk))*SF_DajKurs(" + valprikaz +
                             "," + valcen + ",date(?),if tipcen.kursbaznevalute is null then 1 else tipcen.kursbaznevalute endif) Cena," +
                             "cena.rabatart Rabat, cena.popustart Popust, cena.lomart Lom, valuta.oznaka ValCen, tipcen.popuniticenu KojaCena, artikal.opis Opis " +
                             "from dba.cena, dba.artikal, dba.cenovnik, dba.kom, dba.valuta, dba.tipcen, dba.tipcen vtc where (tipcen.tipcensk=cenovnik.tipcensk) and (artikal.artikalsk=cena.artikalsk) " +
                             "and (cenovnik.cenovniksk=cena.cenovniksk) and (vtc.tipcensk=" + tipcen + ") and (cenovnik.valutask=" + valcen + ") and (tipcen.tipcensk=(if vtc.baznicenovnik is null then vtc.tipcensk else vtc.baznicenovnik endif)) " +
                             "and (kom.komsk=cenovnik.komsk) and (valuta.valutask=cenovnik.valutask) and (cenovnik.datum=(select max(cenovnik1.datum) from dba.cena cena1 key join dba.cenovnik cenovnik1 join dba.tipcen vtc2 on cenovnik1.tipcensk=(if vtc2.baznicenovnik is null then vtc2.tipcensk else vtc2.baznicenovnik endif) where vtc2.tipcensk=" + tipcen + " and cena1.artikalsk=artikal.artikalsk and cenovnik1.komsk=cenovnik.komsk and cenovnik1.valutask=valuta.valutask and cenovnik1.datum<=date(?))) and (kom.tip='I' and kom.komsk=" + ojcen + ") ";
            else
                sqlstring = "select artikal.sifra Sifra, artikal.naziv Naziv, (select grupaart.naziv from dba.grupaart where grupaart.grupaartsk=artikal.grupaartikla) Grupa, " +
                             "cenovnik.datum DatumCenovnika, cenovnik.cenovniksk CenovnikSK, ifnull(tipcen.cenovnikkomponenti, SF_CenaSaKoeficijentom(cena.cena,cena.artikalsk,vtc.tipcensk), SF_ZbirnaCenaArtiklaUCenovniku(artikal.artikalsk,tipcen.cenovnikkomponenti,cenovnik.datum,valuta.valutask,cenovnik.komsk))*SF_DajKurs(" + valprikaz +
                             "," + valcen + ",date(?),if tipcen.kursbaznevalute is null then 1 else tipcen.kursbaznevalute endif) Cena," +
                             "cena.rabatart Rabat, cena.popustart Popust, cena.lomart Lom, valuta.oznaka ValCen, tipcen.popuniticenu KojaCena, artikal.opis Opis " +
                             "from dba.cena, dba.artikal, dba.cenovnik, dba.kom, dba.valuta, dba.tipcen, dba.tipcen vtc where (tipcen.tipcensk=cenovnik.tipcensk) and (artikal.artikalsk=cena.artikalsk) " +
                             "and (cenovnik.cenovniksk=cena.cenovniksk) and (vtc.tipcensk=" + tipcen + ") and (cenovnik.valutask=" + valcen + ") and (tipcen.tipcensk=(if vtc.baznicenovnik is null then vtc.tipcensk else vtc.baznicenovnik endif)) " +
                             "and (kom.komsk=cenovnik.komsk) and (valuta.valutask=cenovnik.valutask) and (cenovnik.datum in (select cenovnik1.datum from dba.cena cena1 key join dba.cenovnik cenovnik1 join dba.tipcen vtc2 on cenovnik1.tipcensk=(if vtc2.baznicenovnik is null then vtc2.tipcensk else vtc2.baznicenovnik endif) where vtc2.tipcensk=" + tipcen + " and cena1.artikalsk=artikal.artikalsk and cenovnik1.komsk=cenovnik.komsk and cenovnik1.valutask=valuta.valutask and cenovnik1.datum<=date(?))) and (kom.tip='I' and kom.komsk=" + ojcen + ") ";

            // The code filter is appended to the fixed text, which ends with a space, so the
            // fragment's leading ' and ' continues the WHERE.
            if (sifart != "")
            {
                if (sifart[0].ToString() == "%" || sifart[sifart.Length - 1].ToString() == "%") { uslovsql = uslovsql + " and artikal.sifra like ?"; command.Parameters.AddWithValue("sifart", sifart + "%"); }
                else { uslovsql = uslovsql + " and artikal.sifra = ?"; command.Parameters.AddWithValue("sifart", sifart); }
            }

            if (nazivart != "")
            {
                // Name filter on artikal.naziv with the usual rule: a % at either end means LIKE
                // with one more % appended.
                if (nazivart[0].ToString() == "%" || nazivart[nazivart.Length - 1].ToString() == "%") { uslovsql = uslovsql + " and artikal.naziv like ?"; command.Parameters.AddWithValue("nazivart", nazivart + "%"); }
                else { uslovsql = uslovsql + " and artikal.naziv = ?"; command.Parameters.AddWithValue("nazivart", nazivart); }
            }

            // This group filter goes through artikal_grupaartikal, so any of the article's group
            // assignments counts, not only its primary group.
            if (sifgrart != "") { uslovsql = uslovsql + " and exists(select 1 from dba.artikal a2 join dba.artikal_grupaartikal gp on a2.artikalsk=gp.artikalsk join dba.strgrupaart str on str.podsk=gp.grupaartsk join dba.grupaart gn on str.nadsk=gn.grupaartsk where a2.artikalsk=artikal.artikalsk and gn.sifra=?)"; command.Parameters.AddWithValue("sifgrart", sifgrart); }

            // Sorting by DatumCenovnika descending inside each article puts the newest price first
            // when several dates are returned.
            sqlstring = sqlstring + uslovsql + "order by Grupa ASC, Sifra ASC, Naziv ASC, DatumCenovnika DESC, Cena ASC ;";
                        
            DBData.UpisiUDBLog(dbConn, sqlstring);
            command.CommandText = sqlstring;
            command.Connection = dbConn;
            DataSet dsItem = DBData.UzmiDataSet(command);

            return dsItem;
        }

        //CENA ZALIHE

        public static String CenaZalihe(OdbcConnection dbConn, String kojacena = "", String zr = "", String nadan = "", String sifart = "", 
            String nazivart = "", String magacin = "")
        {
            // The result is always a string: the value of sf_cenazalihe, or the message of the
            // first exception raised along the way.
            String vrednost = string.Empty;

            String datum = "";
            String artsk = "";
            String magsk = "";
            String vodioceni = "";
            String kolona = "";

            Object objekat = null;
            String sqlstring;
            // Only an upper-case 'R' keeps the R ledger; this test is case-sensitive, so 'r'
            // becomes 'Z'.
            if (zr != "R") zr = "Z";

            // The warehouse must be a kom with tipmag set. Each lookup has its own try. If the
            // call throws, or returns null so that ToString throws, the method returns that
            // exception's message at once and skips the remaining steps.
            sqlstring = "select anal.analsk from dba.anal join dba.kom on anal.komsk=kom.komsk where kom.tipmag is not null and kom.sifra=?;";
            DBData.UpisiUDBLog(dbConn, sqlstring);
            try { objekat = DBData.UzmiScalar(dbConn, sqlstring, magacin); magsk = objekat.ToString(); }
            catch (Exception exc) { vrednost = exc.Message; return vrednost; }

            // vodisepoceni is read for the same warehouse. It is passed on to sf_cenazalihe and
            // also decides the column choice in the next lookup.
            sqlstring = "select kom.vodisepoceni from dba.kom where kom.tipmag is not null and kom.sifra=?;";
            DBData.UpisiUDBLog(dbConn, sqlstring);
            try { objekat = DBData.UzmiScalar(dbConn, sqlstring, magacin); vodioceni = objekat.ToString(); }
            catch (Exception exc) { vrednost = exc.Message; return vrednost; }

            // Picks the price-formula column: formnabcene when kojacena is 'N' and vodisepoceni is
            // not 'N', otherwise formcene. kojacena and magacin are bound in that order for the
            // two markers.
            sqlstring = "select (if ?='N' and kom.vodisepoceni<>'N' then kom.formnabcene else kom.formcene endif) from dba.kom where kom.tipmag is not null and kom.sifra=?;";
            DBData.UpisiUDBLog(dbConn, sqlstring);
            try { objekat = DBData.UzmiScalar(dbConn, sqlstring, kojacena, magacin); kolona = objekat.ToString(); }
            catch (Exception exc) { vrednost = exc.Message; return vrednost; }

            // The article code, limited to tip 'A', is resolved first when given.
            if (sifart != "")
            {
                sqlstring = "select artikalsk from dba.artikal where tip='A' and sifra=?;";
                DBData.UpisiUDBLog(dbConn, sqlstring);
                try { objekat = DBData.UzmiScalar(dbConn, sqlstring, sifart); artsk = objekat.ToString(); }
                catch (Exception exc) { vrednost = exc.Message; return vrednost; }
            }
            // The name lookup runs when a name is given or the code produced no key. So a name
            // overrides a code when both are passed, and with neither given the lookup runs with
            // an empty name.
            if (nazivart != "" || artsk == "")
            {
                sqlstring = "select artikalsk from dba.artikal where tip='A' and naziv=?;";
                DBData.UpisiUDBLog(dbConn, sqlstring);
                try { objekat = DBData.UzmiScalar(dbConn, sqlstring, nazivart); artsk = objekat.ToString(); }
                catch (Exception exc) { vrednost = exc.Message; return vrednost; }
            }

            // datum is the reference day as yyyymmdd followed by eleven nines, a string that ranks
            // above sort keys starting with that day's digits. Without nadan the day is today();
            // otherwise nadan is cast to date on the server.
            if (nadan == "") sqlstring = "select dateformat(today(), 'yyyymmdd')||'99999999999' from sys.dummy;";
            else sqlstring = "select dateformat(cast(? as date), 'yyyymmdd')||'99999999999' from sys.dummy;";
            DBData.UpisiUDBLog(dbConn, sqlstring);
            // The marker overload is used only when nadan was given, since the today() text has no
            // marker to fill.
            try { objekat = nadan != "" ? DBData.UzmiScalar(dbConn, sqlstring, nadan) : DBData.UzmiScalar(dbConn, sqlstring); datum = objekat.ToString(); }
            catch (Exception exc) { vrednost = exc.Message; return vrednost; }

            // Seven positional arguments in this order: kojacena, zr, datum, artsk, magsk,
            // vodioceni, kolona. The call's markers expect exactly this order.
            sqlstring = "select sf_cenazalihe(?, ?, ?, ?, ?, ?, ?) from sys.dummy;";

            DBData.UpisiUDBLog(dbConn, sqlstring);
            // This is the last step, so no early return is needed; an exception message simply
            // becomes the result.
            try { objekat = DBData.UzmiScalar(dbConn, sqlstring, kojacena, zr, datum, artsk, magsk, vodioceni, kolona); vrednost = objekat.ToString(); }
            catch (Exception exc) { vrednost = exc.Message; }

            return vrednost;                        
        }

        //GRUPE SVOJSTAVA
        public static DataSet GrupaSvojstava(OdbcConnection dbConn, String naziv = "")
        {
            OdbcCommand command = new OdbcCommand();
            String sqlstring = "select grupasvojart.naziv, grupasvojart.grupasvojartsk from dba.grupasvojart ";
            String uslovsql = "";
            // With no name every property group is returned. The name fragment carries its own
            // WHERE because the fixed text has none.
            if (naziv != "")
            {
                // Name filter with the usual rule: a % at either end means LIKE with one more %
                // appended, otherwise exact match.
                if (naziv[0].ToString() == "%" || naziv[naziv.Length - 1].ToString() == "%") { uslovsql = uslovsql + " where grupasvojart.naziv like ?"; command.Parameters.AddWithValue("naziv", naziv + "%"); }
                else { uslovsql = uslovsql + " where grupasvojart.naziv = ?"; command.Parameters.AddWithValue("naziv", naziv); }
            }


            sqlstring = sqlstring + uslovsql + ";";

            
            DBData.UpisiUDBLog(dbConn, sqlstring);
            command.CommandText = sqlstring;
            command.Connection = dbConn;
            DataSet dsItem = DBData.UzmiDataSet(command);

            return dsItem;
        }

        //SVOJSTVA
        public static DataSet Svojstva(OdbcConnection dbConn, String nazivgrupe = "", String nazivsvojstva = "", String sifrasvojstva = "")
        {
            OdbcCommand command = new OdbcCommand();
            // Groups are joined to properties by grupasvojartsk, with a key outer join to jedm so
            // properties without a unit still appear with NULL oznaka. Two result columns are both
            // called naziv: the group name first, then the property name.
            String sqlstring = "select grupasvojart.naziv, svojart.sifra, svojart.naziv, jedm.oznaka, svojart.svojartsk " +
                                "from dba.grupasvojart, dba.svojart left outer join dba.jedm where grupasvojart.grupasvojartsk=svojart.grupasvojartsk ";
            String uslovsql = "";
            if (nazivgrupe != "")
            {
                // Group name, property name and property code each use the usual % rule and
                // combine with AND.
                if (nazivgrupe[0].ToString() == "%" || nazivgrupe[nazivgrupe.Length - 1].ToString() == "%") { uslovsql = uslovsql + " and grupasvojart.naziv like ?"; command.Parameters.AddWithValue("nazivgrupe", nazivgrupe + "%"); }
                else { uslovsql = uslovsql + " and grupasvojart.naziv = ?"; command.Parameters.AddWithValue("nazivgrupe", nazivgrupe); }
            }

            if (nazivsvojstva != "")
            {
                if (nazivsvojstva[0].ToString() == "%" || nazivsvojstva[nazivsvojstva.Length - 1].ToString() == "%") { uslovsql = uslovsql + " and svojart.naziv like ?"; command.Parameters.AddWithValue("nazivsvojstva", nazivsvojstva + "%"); }
                else { uslovsql = uslovsql + " and svojart.naziv = ?"; command.Parameters.AddWithValue("nazivsvojstva", nazivsvojstva); }
            }

            if (sifrasvojstva != "")
            {
                if (sifrasvojstva[0].ToString() == "%" || sifrasvojstva[sifrasvojstva.Length - 1].ToString() == "%") { uslovsql = uslovsql + " and svojart.sifra like ?"; command.Parameters.AddWithValue("sifrasvojstva", sifrasvojstva + "%"); }
                else { uslovsql = uslovsql + " and svojart.sifra = ?"; command.Parameters.AddWithValue("sifrasvojstva", sifrasvojstva); }
            }


            sqlstring = sqlstring + uslovsql + ";";
            
            DBData.UpisiUDBLog(dbConn, sqlstring);
            command.CommandText = sqlstring;
            command.Connection = dbConn;
            DataSet dsItem = DBData.UzmiDataSet(command);

            return dsItem;
        }

        //VREDNOST SVOJSTVA
        public static DataSet VrednostiSvojstava(OdbcConnection dbConn, String idsvojstva = "")
        {
            OdbcCommand command = new OdbcCommand();
            // Key joins run from group to property to value, plus an outer unit join. Without
            // idsvojstva every value of every property is returned.
            String sqlstring = "select grupasvojart.naziv, svojart.sifra, svojart.naziv, jedm.oznaka, vredsvojart.vrednost, vredsvojart.vredsvojartsk IDVrednostiSvojstva, vredsvojart.Sifra vrednostsvojstvasifra " +
                                  "from dba.grupasvojart key join dba.svojart key join dba.vredsvojart left outer join dba.jedm ";

            String uslovsql = "";
            if (idsvojstva != "")
            {
                // The filter has its own 'where' because the fixed text has no WHERE clause.
                uslovsql = uslovsql + "where vredsvojart.svojartsk = ?";
                command.Parameters.AddWithValue("idsvojstva", idsvojstva);
            }


            sqlstring = sqlstring + uslovsql + ";";

            
            DBData.UpisiUDBLog(dbConn, sqlstring);
            command.CommandText = sqlstring;
            command.Connection = dbConn;
            DataSet dsItem = DBData.UzmiDataSet(command);

            return dsItem;
        }

        //SVOJSTVA GRUPA ARTIKALA
        public static DataSet SvojstvaGrArt(OdbcConnection dbConn, String idgrupe = "")
        {
            // distinct removes repeats from the four-table join. Properties reach a product group
            // through svojgrupeart, and the unit join is outer, so properties without a unit are
            // kept.
            String sqlstring = "select distinct grupaart.naziv GrupaNaziv, grupasvojart.naziv GrupaSvojstvaNaziv, svojart.sifra SvojstvoSifra, svojart.naziv SvojstvoNaziv, jedm.oznaka JDM, svojart.svojartsk IDSvojstva, grupasvojart.grupasvojartsk IDGrupeSvojstvaArtikle " +
                                "from dba.grupaart, dba.svojgrupeart, dba.grupasvojart, dba.svojart left outer join dba.jedm where grupasvojart.grupasvojartsk=svojart.grupasvojartsk and svojgrupeart.svojartsk=svojart.svojartsk and grupaart.grupaartsk=svojgrupeart.grupaartsk ";

            String uslovsql = "";
            OdbcCommand command = new OdbcCommand();
            // The exists() accepts groups that strgrupaart lists under idgrupe as podsk, so
            // properties of groups below idgrupe come back too. The filter compares keys, not
            // codes.
            if (idgrupe != "") { uslovsql = uslovsql + " and exists(select 1 from strgrupaart where nadsk = ? and podsk = grupaart.grupaartsk)"; command.Parameters.AddWithValue("idgrupe", idgrupe); }


            sqlstring = sqlstring + uslovsql + ";";

            
            DBData.UpisiUDBLog(dbConn, sqlstring);
            command.CommandText = sqlstring;
            command.Connection = dbConn;
            DataSet dsItem = DBData.UzmiDataSet(command);

            return dsItem;
        }

        //VREDNOST SVOJSTVA GRUPA ARTIKALA
        public static DataSet VrednostiSvojstavaGrArt(OdbcConnection dbConn, String idgrupe = "", String idsvojstva = "")
        {
            OdbcCommand command = new OdbcCommand();
            // where 1=1 lets each optional fragment begin with 'and'. The values come from
            // vredsvojgrupeart, the values set per product group, not per article.
            String sqlstring = "select grupasvojart.naziv GrupaSvojstvaNaziv, svojart.sifra SvojstvoSifra, svojart.naziv SvojstvoNaziv, jedm.oznaka JDM, vredsvojgrupeart.vrednost Vrednost " +
                                  "from dba.grupasvojart key join dba.svojart key join dba.svojgrupeart key join dba.vredsvojgrupeart left outer join dba.jedm where 1=1 ";

            String uslovsql = "";

            // idsvojstva is added before idgrupe, the same order in which their fragments are
            // written.
            if (idsvojstva != "")
            {
                uslovsql = uslovsql + "and svojgrupeart.svojartsk = ?";
                command.Parameters.AddWithValue("idsvojstva", idsvojstva);
            }

            if (idgrupe != "")
            {
                uslovsql = uslovsql + "and svojgrupeart.grupaartsk = ?";
                command.Parameters.AddWithValue("idgrupe", idgrupe);
            }


            sqlstring = sqlstring + uslovsql + ";";
            
            DBData.UpisiUDBLog(dbConn, sqlstring);
            command.CommandText = sqlstring;
            command.Connection = dbConn;
            DataSet dsItem = DBData.UzmiDataSet(command);

            return dsItem;
        }

        //VREDNOST SVOJSTVA ARTIKLA
        public static DataSet VrednostiSvojstavaArtikla(OdbcConnection dbConn, String sifart = "", String nazart = "", String nazgrsvoj = "", String nazsvoj = "", String sifsvoj = "")
        {
            OdbcCommand command = new OdbcCommand();
            // Reads values attached to individual records (vredsvojkonart) of tip 'A' or 'U'. The
            // unit comes from the value row's own JedMSK. vrednostsvojstvasifra is looked up in
            // vredsvojart through the row's vredsvojartsk and is NULL when there is none.
            String sqlstring = "select artikal.artikalsk artikalID, artikal.sifra artikalsifra, artikal.naziv artikalnaziv, grupasvojart.naziv grupasvojstvanaziv, svojart.sifra svojstvosifra, svojart.naziv svojstvonaziv, vredsvojkonart.vrednost vrednostsvojstva, jedm.oznaka jdm, vredsvojkonart.vredsvojkonartsk idvredsvojart, (select vredsvojart.sifra from dba.vredsvojart where vredsvojart.vredsvojartsk=vredsvojkonart.vredsvojartsk) vrednostsvojstvasifra " +
                                  "from dba.Artikal key join dba.VredSvojKonArt key join dba.SvojArt key join dba.GrupaSvojArt left outer join dba.jedm on jedm.jedmsk=vredsvojkonart.JedMSK where artikal.tip in ('A','U') ";
            String uslovsql = "";

            if (sifart != "")
            {
                // Article code and name filters use the usual rule: a % at either end means LIKE
                // with one more % appended.
                if (sifart[0].ToString() == "%" || sifart[sifart.Length - 1].ToString() == "%") { uslovsql = uslovsql + " and artikal.sifra like ?"; command.Parameters.AddWithValue("sifart", sifart + "%"); }
                else { uslovsql = uslovsql + " and artikal.sifra = ?"; command.Parameters.AddWithValue("sifart", sifart); }
            }

            if (nazart != "")
            {
                if (nazart[0].ToString() == "%" || nazart[nazart.Length - 1].ToString() == "%") { uslovsql = uslovsql + " and artikal.naziv like ?"; command.Parameters.AddWithValue("nazart", nazart + "%"); }
                else { uslovsql = uslovsql + " and artikal.naziv = ?"; command.Parameters.AddWithValue("nazart", nazart); }
            }

            if (nazgrsvoj != "")
            {
                // Group-of-properties, property name and property code filters narrow to
                // particular properties with the same % rule.
                if (nazgrsvoj[0].ToString() == "%" || nazgrsvoj[nazgrsvoj.Length - 1].ToString() == "%") { uslovsql = uslovsql + " and grupasvojart.naziv like ?"; command.Parameters.AddWithValue("nazgrsvoj", nazgrsvoj + "%"); }
                else { uslovsql = uslovsql + " and grupasvojart.naziv = ?"; command.Parameters.AddWithValue("nazgrsvoj", nazgrsvoj); }
            }

            if (nazsvoj != "")
            {
                if (nazsvoj[0].ToString() == "%" || nazsvoj[nazsvoj.Length - 1].ToString().Equals("%")) { uslovsql = uslovsql + " and svojart.naziv like ?"; command.Parameters.AddWithValue("nazsvoj", nazsvoj + "%"); }
                else { uslovsql = uslovsql + " and svojart.naziv = ?"; command.Parameters.AddWithValue("nazsvoj", nazsvoj); }
            }

            if (sifsvoj != "")
            {
                if (sifsvoj[0].ToString() == "%" || sifsvoj[sifsvoj.Length - 1].ToString().Equals("%")) { uslovsql = uslovsql + " and svojart.sifra like ?"; command.Parameters.AddWithValue("sifsvoj", sifsvoj + "%"); }
                else { uslovsql = uslovsql + " and svojart.sifra = ?"; command.Parameters.AddWithValue("sifsvoj", sifsvoj); }
            }

            sqlstring = sqlstring + uslovsql + ";";
            
            DBData.UpisiUDBLog(dbConn, sqlstring);
            command.CommandText = sqlstring;
            command.Connection = dbConn;
            DataSet dsItem = DBData.UzmiDataSet(command);

            return dsItem;

        }

        /// <summary>
        /// Adds a property value to an article through sf_wsubacivredsvojart and returns the
        /// function's result as text, or an exception message.
        /// </summary>
        public static String UbaciVredSvojArt(OdbcConnection dbConn, String IDArtikla = "", String IDSvojArt = "", String IDVredSvojArt = "", String vrednost = "", String jdm = "")
        {
            String vrednost1 = string.Empty;
            object objekat = null;

            // The literal text 'NULL' asks for no value key and is bound as DBNull, while an empty
            // string is bound as ''.
            object IDVredSvojArtpar = IDVredSvojArt;
            if (IDVredSvojArt == "NULL") IDVredSvojArtpar = DBNull.Value;
            String sqlstring = "select sf_wsubacivredsvojart(?, ?, ?, ?, ?) from sys.dummy;";

            // The statement is logged before the argument check, so rejected calls are logged as
            // well.
            DBData.UpisiUDBLog(dbConn, sqlstring);

            // The screen runs on the statement and on all arguments joined with spaces. If either
            // is flagged, 'Nedozvoljeni argumenti !!!' is returned before any transaction is
            // opened.
            if (DBData.ProveriInsDelUpd(sqlstring) || DBData.ProveriInsDelUpd(String.Join(" ", IDArtikla, IDSvojArt, IDVredSvojArt, vrednost, jdm)))
            {
                return "Nedozvoljeni argumenti !!!";
            }

            // Five values in the order of the function's markers: article, property, value key
            // (possibly DBNull), value text, unit.
            OdbcCommand conn = new OdbcCommand(sqlstring);
            conn.Parameters.AddWithValue("IDArtikla", IDArtikla);
            conn.Parameters.AddWithValue("IDSvojArt", IDSvojArt);
            conn.Parameters.AddWithValue("IDVredSvojArt", IDVredSvojArtpar);
            conn.Parameters.AddWithValue("vrednost", vrednost);
            conn.Parameters.AddWithValue("jdm", jdm);

            conn.Connection = dbConn;

            // The transaction is started on the caller's connection and attached to this command.
            // A successful call is committed and any exception rolls it back, so the function's
            // changes are undone on failure.
            conn.Transaction = dbConn.BeginTransaction();

            try
            {
                objekat = conn.ExecuteScalar();
                vrednost1 = objekat.ToString();
                conn.Transaction.Commit();
            }
            catch (Exception exc)
            {
                // On failure the raw exception message becomes the return value, set before the
                // rollback runs.
                vrednost1 = exc.Message;
                conn.Transaction.Rollback();
            }

            return vrednost1;
        }

        /// <summary>
        /// Updates a property value identified by kljuc, with the same arguments and 'NULL'
        /// convention as the insert.
        /// </summary>
        public static String AzurVredSvojArt(OdbcConnection dbConn, String kljuc = "", String IDSvojArt = "", String IDVredSvojArt = "", 
            String vrednost = "", String jdm = "")
        {
            object IDVredSvojArtpar = IDVredSvojArt;
            if (IDVredSvojArt == "NULL") IDVredSvojArtpar = DBNull.Value;
            String sqlstring = "select sf_wsazurvredsvojart(?, ?, ?, ?, ?) from sys.dummy;";

            DBData.UpisiUDBLog(dbConn, sqlstring);

            object objekat = null;

            // Rejected arguments return the fixed message without touching the database.
            if (DBData.ProveriInsDelUpd(sqlstring) || DBData.ProveriInsDelUpd(String.Join(" ", kljuc, IDSvojArt, IDVredSvojArt, vrednost, jdm)))
            {
                return "Nedozvoljeni argumenti !!!";
            }

            OdbcCommand conn = new OdbcCommand(sqlstring);
            conn.Parameters.AddWithValue("kljuc", kljuc);
            conn.Parameters.AddWithValue("IDSvojArt", IDSvojArt);
            conn.Parameters.AddWithValue("IDVredSvojArt", IDVredSvojArtpar);
            conn.Parameters.AddWithValue("vrednost", vrednost);
            conn.Parameters.AddWithValue("jdm", jdm);

            conn.Connection = dbConn;

            conn.Transaction = dbConn.BeginTransaction();

            try
            {
                objekat = conn.ExecuteScalar();
                // kljuc is reused to carry the function's result, or on failure the exception
                // message, back to the caller.
                kljuc = objekat.ToString();
                conn.Transaction.Commit();
            }
            catch (Exception exc)
            {
                kljuc = exc.Message;
                conn.Transaction.Rollback();
            }

            return kljuc;
        }

        /// <summary>
        /// Removes a property value by key through sf_wsizbacivredsvojart. String.Join over one
        /// argument just yields that argument, so the screen checks the key itself.
        /// </summary>
        public static String IzbaciVredSvojArt(OdbcConnection dbConn, String kljuc = "")
        {
            String sqlstring = "select sf_wsizbacivredsvojart(?) from sys.dummy;";
            
            DBData.UpisiUDBLog(dbConn, sqlstring);
            object objekat = null;

            if (DBData.ProveriInsDelUpd(sqlstring) || DBData.ProveriInsDelUpd(String.Join(" ", kljuc)))
            {
                return "Nedozvoljeni argumenti !!!";
            }

            OdbcCommand conn = new OdbcCommand(sqlstring);
            conn.Parameters.AddWithValue("kljuc", kljuc);

            conn.Connection = dbConn;

            // The transaction is committed after a successful call and rolled back on any
            // exception.
            conn.Transaction = dbConn.BeginTransaction();

            try
            {
                objekat = conn.ExecuteScalar();
                kljuc = objekat.ToString();
                conn.Transaction.Commit();
            }
            catch (Exception exc)
            {
                kljuc = exc.Message;
                conn.Transaction.Rollback();
            }

            return kljuc;
        }

        //OSOBINE ARTIKALA 
        public static DataSet OsobineArtikala(OdbcConnection dbConn, String naziv = "", String jezik = "")
        {
            OdbcCommand command = new OdbcCommand();
            // ID is a select alias reused inside SF_PrevodPodatka, so each feature name is
            // translated for jezik.
            String sqlstring = "select osobinaart.osobinaartsk ID, SF_PrevodPodatka('OsobinaArt',ID,'Naziv',?,'D') naziv from dba.osobinaart ";
            command.Parameters.AddWithValue("jezik", jezik);
            
            // where 1=1 lets the optional name fragment start with 'and'.
            String uslovsql = "where 1=1 ";
            if (naziv != "")
            {
                // The name filter compares the translated name, so it needs its own jezik marker
                // before the name marker; both are added in that order. A % at either end means
                // LIKE with one more % appended.
                if (naziv[0].ToString() == "%" || naziv[naziv.Length - 1].ToString() == "%")
                    { uslovsql = uslovsql + " and SF_PrevodPodatka('OsobinaArt',ID,'Naziv',?,'D') like ?"; command.Parameters.AddWithValue("jezik", jezik); command.Parameters.AddWithValue("naziv", naziv + "%"); }
                else
                    { uslovsql = uslovsql + " and SF_PrevodPodatka('OsobinaArt',ID,'Naziv',?,'D') = ?"; command.Parameters.AddWithValue("jezik", jezik); command.Parameters.AddWithValue("naziv", naziv); }
            }
            sqlstring = sqlstring + uslovsql + ";";

            
            DBData.UpisiUDBLog(dbConn, sqlstring);
            command.CommandText = sqlstring;
            command.Connection = dbConn;
            DataSet dsItem = DBData.UzmiDataSet(command);

            return dsItem;
        }

        //OSOBINE GRUPE ARTIKALA 
        public static DataSet OsobineGrupeArtikala(OdbcConnection dbConn, String sifra = "", String naziv = "", String jezik = "")
        {
            OdbcCommand command = new OdbcCommand();
            // One row per group and assigned feature, with redosled giving the feature's order.
            // Both the group and the feature names are translated, so two jezik values are added
            // before any filter.
            String sqlstring = "select osobinagrupeart.grupaartsk ID, grupaart.sifra, SF_PrevodPodatka('GrupaArt',grupaart.grupaartsk,'Naziv',?,'D') nazivgr, " +
                               "osobinagrupeart.osobinagrupeartsk o1, " +
                                "SF_PrevodPodatka('OsobinaArt',osobinaart.osobinaartsk,'Naziv',?,'D') nazivo1, " +
                                "osobinagrupeart.redosled redosled " +
                                  "from dba.grupaart key join dba.osobinagrupeart key join dba.OsobinaArt ";
            command.Parameters.AddWithValue("jezik", jezik);
            command.Parameters.AddWithValue("jezik", jezik);

            String uslovsql = "where 1=1 ";

            if (sifra != "")
            {
                // Group code filter with the usual rule: a % at either end means LIKE with one
                // more % appended.
                if (sifra[0].ToString() == "%" || sifra[sifra.Length - 1].ToString() == "%") { uslovsql = uslovsql + " and grupaart.sifra like ?"; command.Parameters.AddWithValue("sifra", sifra + "%"); }
                else { uslovsql = uslovsql + " and grupaart.sifra = ?"; command.Parameters.AddWithValue("sifra", sifra); }
            }
            if (naziv != "")
            {
                // The name filter matches the translated group name and so adds another jezik
                // value ahead of the name value.
                if (naziv[0].ToString() == "%" || naziv[naziv.Length - 1].ToString() == "%")
                    { uslovsql = uslovsql + " and SF_PrevodPodatka('GrupaArt',grupaart.grupaartsk,'Naziv',?,'D') like ?"; command.Parameters.AddWithValue("jezik", jezik); command.Parameters.AddWithValue("naziv", naziv + "%"); }
                else
                    { uslovsql = uslovsql + " and SF_PrevodPodatka('GrupaArt',grupaart.grupaartsk,'Naziv',?,'D') = ?"; command.Parameters.AddWithValue("jezik", jezik); command.Parameters.AddWithValue("naziv", naziv); }
            }
            sqlstring = sqlstring + uslovsql + ";";

            
            DBData.UpisiUDBLog(dbConn, sqlstring);
            command.CommandText = sqlstring;
            command.Connection = dbConn;
            DataSet dsItem = DBData.UzmiDataSet(command);

            return dsItem;
        }

        //VREDNOSTI OSOBINE GRUPE ARTIKALA 
        public static DataSet VrednostOsobineGrupeArtikala(OdbcConnection dbConn, String sifra = "", String naziv = "", String jezik = "")
        {
            OdbcCommand command = new OdbcCommand();
            // Joins each allowed value to its feature and group. Three translations need three
            // jezik values in the order group name, feature name, value.
            String sqlstring = "select grupaart.grupaartsk ID, grupaart.sifra sifragrupe, SF_PrevodPodatka('GrupaArt',grupaart.grupaartsk,'Naziv',?,'D') nazivgrupe, " +
                               "osobinagrupeart.osobinagrupeartsk IDosobine, SF_PrevodPodatka('OsobinaArt',osobinagrupeart.osobinaartsk,'Naziv',?,'D') nazivosobine, " +
                                "vredosobinegrupeart.vredosobinegrupeartsk IDVrednostiOsobine, SF_PrevodPodatka('VredOsobineGrupeArt',vredosobinegrupeart.vredosobinegrupeartsk,'Vrednost',?,'D') vrednost " +
                                  "from dba.VredOsobineGrupeArt key join dba.osobinagrupeart key join dba.osobinaart key join dba.grupaart ";
            command.Parameters.AddWithValue("jezik", jezik);
            command.Parameters.AddWithValue("jezik", jezik);
            command.Parameters.AddWithValue("jezik", jezik);

            String uslovsql = "where 1=1 ";

            if (sifra != "")
            {
                // Group code filter with the usual wildcard rule.
                if (sifra[0].ToString() == "%" || sifra[sifra.Length - 1].ToString() == "%") { uslovsql = uslovsql + " and grupaart.sifra like ?"; command.Parameters.AddWithValue("sifra", sifra + "%"); }
                else { uslovsql = uslovsql + " and grupaart.sifra = ?"; command.Parameters.AddWithValue("sifra", sifra); }
            }
            if (naziv != "")
            {
                // The name filter matches the translated group name, adding jezik and then the
                // name, in the order the markers appear.
                if (naziv[0].ToString() == "%" || naziv[naziv.Length - 1].ToString() == "%")
                    { uslovsql = uslovsql + " and SF_PrevodPodatka('GrupaArt',grupaart.grupaartsk,'Naziv',?,'D') like ?"; command.Parameters.AddWithValue("jezik", jezik); command.Parameters.AddWithValue("naziv", naziv + "%"); }
                else
                    { uslovsql = uslovsql + " and SF_PrevodPodatka('GrupaArt',grupaart.grupaartsk,'Naziv',?,'D') = ?"; command.Parameters.AddWithValue("jezik", jezik); command.Parameters.AddWithValue("naziv", naziv); }
            }
            sqlstring = sqlstring + uslovsql + ";";
            
            DBData.UpisiUDBLog(dbConn, sqlstring);
            command.CommandText = sqlstring;
            command.Connection = dbConn;
            DataSet dsItem = DBData.UzmiDataSet(command);

            return dsItem;
        }

        /// <summary>
        /// Sets or clears an article's position in one warehouse's artumag row. magID is compared
        /// with artumag.komsk, so it is a kom key, not a code.
        /// </summary>
        public static String AzurirajPozicijuUMagacinu(OdbcConnection dbConn, String artID = "", String magID = "", String poz = "")
        {
            String res = string.Empty;

            OdbcCommand conn = new OdbcCommand();
            conn.CommandType = System.Data.CommandType.Text;
            conn.Connection = dbConn;
            // Here the transaction opens before the checks, so each rejection path must roll it
            // back before returning.
            conn.Transaction = dbConn.BeginTransaction();

            // Each argument is screened separately; the first one flagged ends the call with the
            // fixed message.
            if (DBData.ProveriInsDelUpd(artID))
            {
                conn.Transaction.Rollback();
                return "Nedozvoljeni argumenti !!!";
            }
            if (DBData.ProveriInsDelUpd(magID))
            {
                conn.Transaction.Rollback();
                return "Nedozvoljeni argumenti !!!";
            }
            if (DBData.ProveriInsDelUpd(poz))
            {
                conn.Transaction.Rollback();
                return "Nedozvoljeni argumenti !!!";
            }

            try
            {
                // The text 'NULL' clears the position; any other value, '' included, is stored.
                // The clearing statement has only two markers, so poz is added only in the set
                // branch, and artID and magID are always added after it.
                if (poz != "NULL")
                {
                    conn.CommandText = "update dba.artumag set pozicija = ? where artumag.artikalsk=? and artumag.komsk=?;";
                    conn.Parameters.AddWithValue("poz", poz);
                }
                else
                {
                    conn.CommandText = "update dba.artumag set pozicija = NULL where artumag.artikalsk=? and artumag.komsk=?;";
                }
                conn.Parameters.AddWithValue("artID", artID);
                conn.Parameters.AddWithValue("magID", magID);
                // The statement is logged after its text is chosen and its markers are set, just
                // before it runs.
                DBData.UpisiUDBLog(dbConn, conn.CommandText);
                conn.ExecuteNonQuery();

                // 'USPEŠNO ZAVRŠENO' is the fixed success text, set before the commit runs.
                res = "USPEŠNO ZAVRŠENO";
                conn.Transaction.Commit();
            }
            catch (Exception exc)
            {
                res = exc.Message;
                conn.Transaction.Rollback();
            }

            return res;
        }

        public static DataSet SastavArtikla(OdbcConnection dbConn, String IDart = "", String sifart = "")
        {
            OdbcCommand command = new OdbcCommand();
            // Lists an article's material composition: each sirovinskisastav row gives a material,
            // its share udeo and a unit. iddeoartikla holds the naziv looked up from
            // sirovinskisastavdeoart.
            String sqlstring = "select (select naziv from dba.sirovinskisastavdeoart " +
                                "where sirovinskisastavdeoart.sirovinskisastavdeoartsk=sirovinskisastav.sirovinskisastavdeoartsk) iddeoartikla," +
                                "sirovina.naziv sirovina, sirovinskisastav.udeo udeo, jedm.oznaka jdm " +
                                "from dba.sirovina key join dba.sirovinskisastav key join dba.jedm ";


            // A key takes priority over a code. With neither, no WHERE is added and composition
            // rows of all articles are returned.
            if (IDart != "")
                { sqlstring = sqlstring + "where artikalsk = ?;"; command.Parameters.AddWithValue("IDart", IDart); }
            else if (sifart != "")
                    { sqlstring = sqlstring + "where exists(select 1 from dba.artikal where artikal.artikalsk=sirovinskisastav.artikalsk and artikal.sifra = ?);"; command.Parameters.AddWithValue("sifart", sifart); }

            DBData.UpisiUDBLog(dbConn, sqlstring);
            command.CommandText = sqlstring;
            command.Connection = dbConn;
            DataSet dsItem = DBData.UzmiDataSet(command);

            return dsItem;
        }


        public static DataSet RecepturaArtikla(OdbcConnection dbConn, String art = "")
        {
            // Recipe lines are the strartikal rows whose nadsk is the finished article. podsk is
            // the ingredient, formula its quantity, and each line may name an ingredient group, a
            // production phase and a position.
            String sqlstring = "select podsk IDSastojka, (select artikal.naziv from dba.artikal where artikal.artikalsk=strartikal.podsk) NazivSastojka," +
                                "formula Kolicina, grupaartsk IDGrupeSastojka, (select grupaart.naziv from dba.grupaart where grupaart.grupaartsk=strartikal.grupaartsk) NazivGrupeSastojka," +
                                "fazaproizvodnjesk IDFazeProizvodnje, pozicija Pozicija, rbrpozicije RBRPozicije " +
                                "from dba.strartikal where nadsk = ?;";

            DBData.UpisiUDBLog(dbConn, sqlstring);
            // art fills the single nadsk marker, bound as given. An empty art is still bound, as
            // ''.
            DataSet dsItem = DBData.UzmiDataSet(dbConn, sqlstring, art);

            return dsItem;
        }

        /// <summary>
        /// Removes every recipe line of one article, all strartikal rows with that nadsk, in a
        /// single delete.
        /// </summary>
        public static String ObrisiRecepturu(OdbcConnection dbConn, String art = "")
        {
            String res = string.Empty;

            OdbcCommand conn = new OdbcCommand();
            conn.CommandType = System.Data.CommandType.Text;
            conn.Connection = dbConn;
            // The transaction is opened before the argument check, so the rejection path rolls it
            // back.
            conn.Transaction = dbConn.BeginTransaction();
                             
            if (DBData.ProveriInsDelUpd(art))
            {
                conn.Transaction.Rollback();
                return "Nedozvoljeni argumenti !!!";
            }

            try
            {
                conn.CommandText = "delete from dba.strartikal where nadsk = ?;";
                conn.Parameters.AddWithValue("art", art);
                DBData.UpisiUDBLog(dbConn, conn.CommandText);
                conn.ExecuteNonQuery();

                res = "USPEŠNO ZAVRŠENO";
                conn.Transaction.Commit();
            }
            catch (Exception exc)
            {
                res = exc.Message;
                conn.Transaction.Rollback();
            }
           
            return res;

        }

        /// <summary>
        /// Adds one recipe line through sf_wsubacistavkurecepture and returns its result, or a
        /// processed error text.
        /// </summary>
        public static String UbaciStavkuRecepture(OdbcConnection dbConn, String IDArtikla = "", String IDSastojka = "", 
            String kolicina = "", String IDGrupeSastojka = "", String IDFazeProizvodnje = "",
            String RBRPozicije = "", String NazivPozicije = "")
        {
            String vrednost = string.Empty;
            object objekat = null;

            // Ingredient group and production phase accept the text 'NULL' to be bound as DBNull;
            // all other arguments are bound as given.
            object IDGrupeSastojkapar = IDGrupeSastojka;
            if (IDGrupeSastojka == "NULL") IDGrupeSastojkapar = DBNull.Value;
            object IDFazeProizvodnjepar = IDFazeProizvodnje;
            if (IDFazeProizvodnje == "NULL") IDFazeProizvodnjepar = DBNull.Value;
            String sqlstring = "select sf_wsubacistavkurecepture(?, ?, ?, " + 
                        "?, ?, ?" + 
                        ", ? ) from sys.dummy;";

            DBData.UpisiUDBLog(dbConn, sqlstring);

            if (DBData.ProveriInsDelUpd(sqlstring) || DBData.ProveriInsDelUpd(String.Join(" ", IDArtikla, IDSastojka, kolicina, IDGrupeSastojka, IDFazeProizvodnje, RBRPozicije, NazivPozicije)))
            {
                return "Nedozvoljeni argumenti !!!";
            }

            OdbcCommand conn = new OdbcCommand(sqlstring);
            // Seven values in the function's order: article, ingredient, quantity, group, phase,
            // position number, position name.
            conn.Parameters.AddWithValue("IDArtikla", IDArtikla);
            conn.Parameters.AddWithValue("IDSastojka", IDSastojka);
            conn.Parameters.AddWithValue("kolicina", kolicina);
            conn.Parameters.AddWithValue("IDGrupeSastojka", IDGrupeSastojkapar);
            conn.Parameters.AddWithValue("IDFazeProizvodnje", IDFazeProizvodnjepar);
            conn.Parameters.AddWithValue("RBRPozicije", RBRPozicije);
            conn.Parameters.AddWithValue("NazivPozicije", NazivPozicije);

            conn.Connection = dbConn;

            conn.Transaction = dbConn.BeginTransaction();

            try
            {
                objekat = conn.ExecuteScalar();
                vrednost = objekat.ToString();
                conn.Transaction.Commit();
            }
            catch (Exception exc)
            {
                // Errors go through DBConnection.ObradiGresku with the connection instead of the
                // bare message, and that call runs before the rollback.
                vrednost = DBConnection.ObradiGresku(dbConn, exc);
                conn.Transaction.Rollback();
            }

            return vrednost;
        }

        /// <summary>
        /// Creates an article or service through sf_wsubaciartusl, passing tip through, and returns
        /// its result or an exception message.
        /// </summary>
        public static String UbaciArtUsl(OdbcConnection dbConn, String tip = "", String sifra = "", String naziv = "",
            String jdm = "", String nazivukasi = "", String IDgrupe = "", String mptarifa = "", String vptarifa = "",
            String opis = "", String proizvodjac = "", String uvoznik = "")
        {
            String vrednost = string.Empty;
            object objekat = null;

            // Here an empty producer or importer is bound as DBNull, unlike the 'NULL'-text
            // convention of the property and recipe writers.
            object proizvodjacpar = proizvodjac;
            if (proizvodjac == "") proizvodjacpar = DBNull.Value;
            object uvoznikpar = uvoznik;
            if (uvoznik == "") uvoznikpar = DBNull.Value;
            String sqlstring = "select sf_wsubaciartusl(?, ?, ?, " +
            "?, ?, ?, " +
                        "?, ?, ?,?,?) from sys.dummy;";

            DBData.UpisiUDBLog(dbConn, sqlstring);

            if (DBData.ProveriInsDelUpd(sqlstring) || DBData.ProveriInsDelUpd(String.Join(" ", tip, sifra, naziv, jdm, nazivukasi, IDgrupe, mptarifa, vptarifa, opis, proizvodjac, uvoznik)))
            {
                return "Nedozvoljeni argumenti !!!";
            }

            OdbcCommand conn = new OdbcCommand(sqlstring);
            // Eleven values in the function's order: tip, code, name, unit, till name, group, two
            // tax rates, description, producer, importer.
            conn.Parameters.AddWithValue("tip", tip);
            conn.Parameters.AddWithValue("sifra", sifra);
            conn.Parameters.AddWithValue("naziv", naziv);
            conn.Parameters.AddWithValue("jdm", jdm);
            conn.Parameters.AddWithValue("nazivukasi", nazivukasi);
            conn.Parameters.AddWithValue("IDgrupe", IDgrupe);
            conn.Parameters.AddWithValue("mptarifa", mptarifa);
            conn.Parameters.AddWithValue("vptarifa", vptarifa);
            conn.Parameters.AddWithValue("opis", opis);
            conn.Parameters.AddWithValue("proizvodjac", proizvodjacpar);
            conn.Parameters.AddWithValue("uvoznik", uvoznikpar);

            conn.Connection = dbConn;

            conn.Transaction = dbConn.BeginTransaction();

            try
            {
                objekat = conn.ExecuteScalar();
                vrednost = objekat.ToString();
                conn.Transaction.Commit();
            }
            catch (Exception exc)
            {
                vrednost = exc.Message;
                conn.Transaction.Rollback();
            }

            return vrednost;
        }

        /// <summary>
        /// Updates the record with key kljuc, taking the same ten fields as the insert. An empty
        /// producer or importer is again bound as DBNull.
        /// </summary>
        public static String AzurArtUsl(OdbcConnection dbConn, String kljuc = "", String sifra = "", String naziv = "",
            String jdm = "", String nazivukasi = "", String IDgrupe = "", String mptarifa = "", String vptarifa = "",
            String opis = "", String proizvodjac = "", String uvoznik = "")
        {
            object proizvodjacpar = proizvodjac;
            if (proizvodjac == "") proizvodjacpar = DBNull.Value;
            object uvoznikpar = uvoznik;
            if (uvoznik == "") uvoznikpar = DBNull.Value;
            String sqlstring = "select sf_wsazurartusl(?, ?, ?, " +
                        "?, ?, ?, " +
                        "?, ?, ?,?,?) from sys.dummy;";

            DBData.UpisiUDBLog(dbConn, sqlstring);

            object objekat = null;

            if (DBData.ProveriInsDelUpd(sqlstring) || DBData.ProveriInsDelUpd(String.Join(" ", kljuc, sifra, naziv, jdm, nazivukasi, IDgrupe, mptarifa, vptarifa, opis, proizvodjac, uvoznik)))
            {
                return "Nedozvoljeni argumenti !!!";
            }

            OdbcCommand conn = new OdbcCommand(sqlstring);
            conn.Parameters.AddWithValue("kljuc", kljuc);
            conn.Parameters.AddWithValue("sifra", sifra);
            conn.Parameters.AddWithValue("naziv", naziv);
            conn.Parameters.AddWithValue("jdm", jdm);
            conn.Parameters.AddWithValue("nazivukasi", nazivukasi);
            conn.Parameters.AddWithValue("IDgrupe", IDgrupe);
            conn.Parameters.AddWithValue("mptarifa", mptarifa);
            conn.Parameters.AddWithValue("vptarifa", vptarifa);
            conn.Parameters.AddWithValue("opis", opis);
            conn.Parameters.AddWithValue("proizvodjac", proizvodjacpar);
            conn.Parameters.AddWithValue("uvoznik", uvoznikpar);

            conn.Connection = dbConn;

            conn.Transaction = dbConn.BeginTransaction();

            try
            {
                objekat = conn.ExecuteScalar();
                // kljuc is reused to carry back the function's result, or the exception message on
                // failure.
                kljuc = objekat.ToString();
                conn.Transaction.Commit();
            }
            catch (Exception exc)
            {
                kljuc = exc.Message;
                conn.Transaction.Rollback();
            }

            return kljuc;
        }

        /// <summary>
        /// Removes an article or service by key through sf_wsizbaciartusl, inside a transaction
        /// that is rolled back on error.
        /// </summary>
        public static String IzbaciArtUsl(OdbcConnection dbConn, String kljuc = "")
        {
            String sqlstring = "select sf_wsizbaciartusl(?) from sys.dummy;";

            DBData.UpisiUDBLog(dbConn, sqlstring);
            object objekat = null;

            if (DBData.ProveriInsDelUpd(sqlstring) || DBData.ProveriInsDelUpd(String.Join(" ", kljuc)))
            {
                return "Nedozvoljeni argumenti !!!";
            }

            OdbcCommand conn = new OdbcCommand(sqlstring);
            conn.Parameters.AddWithValue("kljuc", kljuc);

            conn.Connection = dbConn;

            conn.Transaction = dbConn.BeginTransaction();

            try
            {
                objekat = conn.ExecuteScalar();
                kljuc = objekat.ToString();
                conn.Transaction.Commit();
            }
            catch (Exception exc)
            {
                kljuc = exc.Message;
                conn.Transaction.Rollback();
            }

            return kljuc;
        }

        public static DataSet TipoviCenovnika(OdbcConnection dbConn, String sifra = "", String naziv = "")
        {
            OdbcCommand command = new OdbcCommand();
            // BaznaValuta is shown as the currency's oznaka, not its key. Without filters every
            // price type is returned.
            String sqlstring = "select tipcen.tipcensk ID, tipcen.sifra Sifra, tipcen.naziv Naziv, tipcen.grupaartsk IDGrupeArtUsl, " +
                                "(select oznaka from dba.valuta where valuta.valutask=tipcen.baznavaluta) BaznaValuta," +
                                "tipcen.uvekbaznavaluta UvekBaznaValuta, tipcen.kursbaznevalute KursBazneValute, tipcen.popuniticenu PopunitiCenu " +
                                "from dba.tipcen ";

            String uslovsql = "where 1=1 ";

            if (sifra != "")
            {
                // Code and name filters use the usual rule: a % at either end means LIKE with one
                // more % appended.
                if (sifra[0].ToString() == "%" || sifra[sifra.Length - 1].ToString() == "%") { uslovsql = uslovsql + " and tipcen.sifra like ?"; command.Parameters.AddWithValue("sifra", sifra + "%"); }
                else { uslovsql = uslovsql + " and tipcen.sifra = ?"; command.Parameters.AddWithValue("sifra", sifra); }
            }

            if (naziv != "")
            {
                if (naziv[0].ToString() == "%" || naziv[naziv.Length - 1].ToString() == "%") { uslovsql = uslovsql + " and tipcen.naziv like ?"; command.Parameters.AddWithValue("naziv", naziv + "%"); }
                else { uslovsql = uslovsql + " and tipcen.naziv = ?"; command.Parameters.AddWithValue("naziv", naziv); }
            }



            sqlstring = sqlstring + uslovsql + ";";

            DBData.UpisiUDBLog(dbConn, sqlstring);
            command.CommandText = sqlstring;
            command.Connection = dbConn;
            DataSet dsItem = DBData.UzmiDataSet(command);

            return dsItem;
        }

        //PROMET NA MESECNOM NIVOU
        public static DataSet PrometArtPoMesGr(OdbcConnection dbConn, String datumod = "", String datumdo = "", 
            String grupaart = "", String proizvodjac = "", String klaskom = "", String grupakom = "", String komitent = "", 
            String sifrakom = "", String magacin = "", String tipmag = "", String artikal = "", String prodnab = "", 
            String kojacena = "", String prok = "", String valprik = "", String sifnaz = "", String zr = "")
        {
            Object objekat = null;
            string sqlstring;

            // Optional keys that are spliced into the procedure call become the word NULL when
            // empty, so the call reads ...,NULL,... for them. sifrakom, in contrast, is bound and
            // becomes DBNull when empty.
            if (grupaart == "") grupaart = "NULL";
            if (proizvodjac == "") proizvodjac = "NULL";
            if (komitent == "") komitent = "NULL";
            if (klaskom == "") klaskom = "NULL";
            if (grupakom == "") grupakom = "NULL";
            object sifrakompar = sifrakom;
            if (sifrakom == "") sifrakompar = DBNull.Value;

            // The warehouse code is resolved to the anal key of a kom with tipmag set. An unknown
            // code is treated like no warehouse and becomes NULL.
            if (magacin != "")
            {
                sqlstring = "select anal.analsk from dba.anal key join dba.kom where tipmag is not null and kom.sifra=?";
                DBData.UpisiUDBLog(dbConn, sqlstring);
                objekat = DBData.UzmiScalar(dbConn, sqlstring, magacin);
                if (objekat != null)
                    magacin = objekat.ToString();
                else
                    magacin = "NULL";
            }
            else magacin = "NULL";

            // The warehouse-type code is turned into its tipmagsk key, or NULL when empty or
            // unknown.
            if (tipmag != "")
            {
                sqlstring = "select tipmagsk from dba.tipmag where sifra=?";
                DBData.UpisiUDBLog(dbConn, sqlstring);
                objekat = DBData.UzmiScalar(dbConn, sqlstring, tipmag);
                if (objekat != null)
                    tipmag = objekat.ToString();
                else
                    tipmag = "NULL";
            }
            else tipmag = "NULL";

            // artikal is spliced as it is, so it has to be a key or empty.
            if (artikal == "") artikal = "NULL";

            //"P", "V", "P"
            if (prodnab == "") prodnab = "P";
            if (kojacena == "") kojacena = "V";
            if (prok == "") prok = "P";

            // The display currency code becomes its key, or NULL when empty or unknown.
            if (valprik != "")
            {
                sqlstring = "select valutask from dba.valuta where oznaka=?";
                DBData.UpisiUDBLog(dbConn, sqlstring);
                objekat = DBData.UzmiScalar(dbConn, sqlstring, valprik);
                if (objekat != null)
                    valprik = objekat.ToString();
                else
                    valprik = "NULL";
            }
            else
                valprik = "NULL";

            // An empty sifnaz defaults to 'Naziv'. It is bound as a value, not spliced.
            if (sifnaz == "") sifnaz = "Naziv";
            if (zr != "R")
            {
                zr = "Z";
                //Z ili R
            }

            // Layout of the call: date from, date to, five spliced keys, sifrakom, spliced
            // warehouse, warehouse type and article, then prodnab, kojacena and prok, the spliced
            // display currency, sifnaz, zr as a quoted literal, and a final empty string. The
            // seven values passed to UzmiDataSet below follow the order of its seven markers.
            sqlstring = "call dba.SP_WSPromArtPoMesGr(?,?," + grupaart + "," + proizvodjac + "," + klaskom + "," + grupakom + "," + komitent + ",?," + magacin + "," + tipmag + "," + artikal + ",?,?,?," + valprik + ",?,'" + zr + "','');";

            DBData.UpisiUDBLog(dbConn, sqlstring);
            DataSet dsItem = DBData.UzmiDataSet(dbConn, sqlstring, datumod, datumdo, sifrakompar, prodnab, kojacena, prok, sifnaz);

            return dsItem;
        }

        //NAJPRODAVANIJI ARTIKLI
        public static DataSet NajProdavanijiArtikli(OdbcConnection dbConn, String prodnab = "", String kojacena = "", String datumod = "", String datumdo = "",
        String kojikurs = "", String grupaart = "", String proizvodjac = "", String magacin = "", String tipmag = "", String artikal = "",
        String prok = "", String valprik = "", String zr = "")
        {
            Object objekat = null;
            string sqlstring;

            // Here group, producer, article and rate kind are bound, with DBNull when empty. Only
            // warehouse, warehouse type and display currency are spliced as keys or NULL.
            object grupaartpar = grupaart;
            if (grupaart == "") grupaartpar = DBNull.Value;
            object proizvodjacpar = proizvodjac;
            if (proizvodjac == "") proizvodjacpar = DBNull.Value;

            if (magacin != "")
            {
                sqlstring = "select anal.analsk from dba.anal key join dba.kom where tipmag is not null and kom.sifra=?";
                DBData.UpisiUDBLog(dbConn, sqlstring);
                objekat = DBData.UzmiScalar(dbConn, sqlstring, magacin);
                if (objekat != null)
                    magacin = objekat.ToString();
                else
                    magacin = "NULL";
            }
            else magacin = "NULL";

            if (tipmag != "")
            {
                sqlstring = "select tipmagsk from dba.tipmag where sifra=?";
                DBData.UpisiUDBLog(dbConn, sqlstring);
                objekat = DBData.UzmiScalar(dbConn, sqlstring, tipmag);
                if (objekat != null)
                    tipmag = objekat.ToString();
                else
                    tipmag = "NULL";
            }
            else tipmag = "NULL";
            object artikalpar = artikal;
            if (artikal == "") artikalpar = DBNull.Value;

            //"P", "V", "P"
            if (prodnab == "") prodnab = "P";
            if (kojacena == "") kojacena = "V";
            if (prok == "") prok = "P";
            object kojikurspar = kojikurs;
            if (kojikurs == "") kojikurspar = DBNull.Value;
            if (valprik != "")
            {
                sqlstring = "select valutask from dba.valuta where oznaka=?";
                DBData.UpisiUDBLog(dbConn, sqlstring);
                objekat = DBData.UzmiScalar(dbConn, sqlstring, valprik);
                if (objekat != null)
                    valprik = objekat.ToString();
                else
                    valprik = "NULL";
            }
            else
                valprik = "NULL";
            if (zr != "R")
            {
                zr = "Z";
                //Z ili R
            }

            // Markers in order: prodnab, kojacena, datumod, datumdo, kojikurs, grupaart,
            // proizvodjac, then the spliced magacin and tipmag, then artikal and prok, then the
            // spliced valprik and zr. The nine values below follow this order.
            sqlstring = "call dba.SP_WSNajprodavanijiArtikli(?,?,?,?," +
            "?,?,?," + magacin + "," + tipmag + "," +
            "?,?," + valprik + ",'" + zr + "');";

            DBData.UpisiUDBLog(dbConn, sqlstring);
            DataSet dsItem = DBData.UzmiDataSet(dbConn, sqlstring, prodnab, kojacena, datumod, datumdo, kojikurspar, grupaartpar, proizvodjacpar, artikalpar, prok);

            return dsItem;
        }

        //KATALOG PROIZVODJACA
        public static DataSet KatalogProizvoda(OdbcConnection dbConn, String ID = "", String sifra = "", String naziv = "", 
            String grupa = "", String jezik = "")
        {
            OdbcCommand command = new OdbcCommand();
            // Pozicija is the group code followed directly by the catalogue code; for example
            // group '12' and catalogue '05' give '1205'. Two jezik values fill the catalogue and
            // group name translations.
            String sqlstring = "select katalogproizv.katalogproizvsk ID, katalogproizv.sifra SifraKatProiz, SF_PrevodPodatka('KatalogProizv',ID,'Naziv',?,'D') NazivKatProiz, grupaart.sifra SifraGrupe, SF_PrevodPodatka('GrupaArt',grupaart.grupaartsk,'Naziv',?,'D') NazivGrupe, grupaart.sifra||katalogproizv.sifra Pozicija " +
                                "from dba.katalogproizv key join dba.grupaart ";
            command.Parameters.AddWithValue("jezik", jezik);
command.Parameters.AddWithValue("jezik", jezik);
            String uslovsql = "where 1=1 ";

            if (sifra != "")
            {
                // Code and name filters use the usual rule: a % at either end means LIKE with one
                // more % appended. The name filter compares the stored naziv, not the translation.
                if (sifra[0].ToString() == "%" || sifra[sifra.Length - 1].ToString() == "%") { uslovsql = uslovsql + " and katalogproizv.sifra like ?"; command.Parameters.AddWithValue("sifra", sifra + "%"); }
                else { uslovsql = uslovsql + " and katalogproizv.sifra = ?"; command.Parameters.AddWithValue("sifra", sifra); }
            }

            if (naziv != "")
            {
                if (naziv[0].ToString() == "%" || naziv[naziv.Length - 1].ToString() == "%") { uslovsql = uslovsql + " and katalogproizv.naziv like ?"; command.Parameters.AddWithValue("naziv", naziv + "%"); }
                else { uslovsql = uslovsql + " and katalogproizv.naziv = ?"; command.Parameters.AddWithValue("naziv", naziv); }
            }

            // The catalogue key filter is exact and can be combined with the others.
            if (ID != "") { uslovsql = uslovsql + " and katalogproizv.katalogproizvsk = ?"; command.Parameters.AddWithValue("ID", ID); }

            if (grupa != "")
            {
                if (grupa[0].ToString() == "%" || grupa[grupa.Length - 1].ToString() == "%") { uslovsql = uslovsql + " and grupaart.sifra like ?"; command.Parameters.AddWithValue("grupa", grupa + "%"); }
                else { uslovsql = uslovsql + " and grupaart.sifra = ?"; command.Parameters.AddWithValue("grupa", grupa); }
            }

            sqlstring = sqlstring + uslovsql + ";";

            
            DBData.UpisiUDBLog(dbConn, sqlstring);
            command.CommandText = sqlstring;
            command.Connection = dbConn;
            DataSet dsItem = DBData.UzmiDataSet(command);

            return dsItem;
        }



        //ARTIKAL U KATALOGU PROIZV
        public static DataSet ArtikalUKataloguProizvoda(OdbcConnection dbConn, String IDKataloga = "", String sifraart = "", 
            String nazivart = "", String sifrakat = "", String nazivkat = "", String jezik = "")
        {
            OdbcCommand command = new OdbcCommand();
            // Seven jezik markers precede any filter: article code, article name, catalogue name,
            // group name and three property values. Each IDVredOsob subquery looks for the group
            // property value whose text equals the translated Vr value for that feature. Pozicija
            // extends the catalogue position with the article's own catalogue code.
            String sqlstring = "select SF_PrevodPodatka('Artikal',artikal.artikalsk,'sifra',?,'D') SifArt, "+
                                "SF_PrevodPodatka('Artikal',artikal.artikalsk,'Naziv',?,'D') NazivArt, "+
                                "katalogproizv.sifra SifraKat, SF_PrevodPodatka('KatalogProizv',katalogproizv.katalogproizvsk,'Naziv',?,'D') NazivKat, " +
                                "katalogproizv.katalogproizvsk IDKat, katalogproizvart.sifrakat SifraArtUKat, grupaart.sifra SifraGrupe, " +
                                "SF_PrevodPodatka('GrupaArt',grupaart.grupaartsk,'Naziv',?,'D') NazivGrupe, (select voga.vredosobinegrupeartsk from dba.vredosobinegrupeart voga "+
                                "where voga.osobinagrupeartsk=Osob1 and voga.vrednost=Vr1) IDVredOsob1, katalogproizvart.Osobina1 Osob1, " +
                                "SF_PrevodPodatka('KatalogProizvArt',katalogproizvart.katalogproizvartsk,'Vrednost1',?,'D') Vr1, "+
                                "(select voga.vredosobinegrupeartsk from dba.vredosobinegrupeart voga "+
                                "where voga.osobinagrupeartsk=Osob2 and voga.vrednost=Vr2) IDVredOsob2, katalogproizvart.Osobina2 Osob2, " +
                                "SF_PrevodPodatka('KatalogProizvArt',katalogproizvart.katalogproizvartsk,'Vrednost2',?,'D') Vr2, "+
                                "(select voga.vredosobinegrupeartsk from dba.vredosobinegrupeart voga " +
                                "where voga.osobinagrupeartsk=Osob3 and voga.vrednost=Vr3) IDVredOsob3, katalogproizvart.Osobina3 Osob3, " +
                                "SF_PrevodPodatka('KatalogProizvArt',katalogproizvart.katalogproizvartsk,'Vrednost3',?,'D') Vr3, " +
                                "grupaart.sifra||katalogproizv.Sifra||katalogproizvart.SifraKat Pozicija " +
                                "from dba.katalogproizvart key join dba.katalogproizv key join dba.artikal, dba.grupaart where katalogproizv.grupaartsk=grupaart.grupaartsk ";
            // Seven identical jezik values, one per translated column, keep the filter values
            // after them in the right order.
            command.Parameters.AddWithValue("jezik", jezik);
command.Parameters.AddWithValue("jezik", jezik);
command.Parameters.AddWithValue("jezik", jezik);
command.Parameters.AddWithValue("jezik", jezik);
command.Parameters.AddWithValue("jezik", jezik);
command.Parameters.AddWithValue("jezik", jezik);
command.Parameters.AddWithValue("jezik", jezik);
            String uslovsql = "";

            // The catalogue key is matched exactly, while the code and name filters below use the
            // usual % rule.
            if (IDKataloga != "")
            {
                uslovsql = uslovsql + " and katalogproizv.katalogproizvsk = ?";
                command.Parameters.AddWithValue("IDKataloga", IDKataloga);
            }

            if (sifraart != "")
            {
                if (sifraart[0].ToString() == "%" || sifraart[sifraart.Length - 1].ToString() == "%") { uslovsql = uslovsql + " and artikal.sifra like ?"; command.Parameters.AddWithValue("sifraart", sifraart + "%"); }
                else { uslovsql = uslovsql + " and artikal.sifra = ?"; command.Parameters.AddWithValue("sifraart", sifraart); }
            }
            if (nazivart != "")
            {
                if (nazivart[0].ToString() == "%" || nazivart[nazivart.Length - 1].ToString() == "%") { uslovsql = uslovsql + " and artikal.naziv like ?"; command.Parameters.AddWithValue("nazivart", nazivart + "%"); }
                else { uslovsql = uslovsql + " and artikal.naziv = ?"; command.Parameters.AddWithValue("nazivart", nazivart); }
            }

            if (sifrakat != "")
            {
                if (sifrakat[0].ToString() == "%" || sifrakat[sifrakat.Length - 1].ToString() == "%") { uslovsql = uslovsql + " and katalogproizv.sifra like ?"; command.Parameters.AddWithValue("sifrakat", sifrakat + "%"); }
                else { uslovsql = uslovsql + " and katalogproizv.sifra = ?"; command.Parameters.AddWithValue("sifrakat", sifrakat); }
            }

            if (nazivkat != "")
            {
                if (nazivkat[0].ToString() == "%" || nazivkat[nazivkat.Length - 1].ToString() == "%") { uslovsql = uslovsql + " and katalogproizv.naziv like ?"; command.Parameters.AddWithValue("nazivkat", nazivkat + "%"); }
                else { uslovsql = uslovsql + " and katalogproizv.naziv = ?"; command.Parameters.AddWithValue("nazivkat", nazivkat); }
            }

            sqlstring = sqlstring + uslovsql + ";";
            
            DBData.UpisiUDBLog(dbConn, sqlstring);
            command.CommandText = sqlstring;
            command.Connection = dbConn;
            DataSet dsItem = DBData.UzmiDataSet(command);

            return dsItem;
        }


        //Artikli za potrebe online prodaje
        public static DataSet AR_ArtikliKataloskiBroj(OdbcConnection dbConn, String sifra = "")
        {
            OdbcCommand command = new OdbcCommand();
            // Joins all catalogue numbers of an article into one string, sorted and separated by
            // '#', skipping null or blank ones. For example 'B2' and 'A1' give 'A1#B2', and an
            // article without numbers gets NULL.
            String sqlstring = "select artikal.sifra, " +
                "(select list(katbrart.broj, '#' order by katbrart.broj) from dba.katbrart " +
                " where katbrart.artikalsk = artikal.artikalsk and katbrart.broj is not null and trim(katbrart.broj) <> '') kataloskibrojevi " +
                "from dba.artikal where artikal.tip = 'A'";

            String uslovsql = "";

            // Unlike the other filters, sifra goes to LIKE unchanged and no % is appended. The
            // caller supplies any wildcard, and a value without one matches just that code.
            if (sifra != "") { uslovsql = uslovsql + " and artikal.sifra like ?"; command.Parameters.AddWithValue("sifra", sifra); }

            sqlstring = sqlstring + uslovsql; 
            sqlstring = sqlstring + " order by artikal.sifra, artikal.naziv";

            DBData.UpisiUDBLog(dbConn, sqlstring);
            command.CommandText = sqlstring;
            command.Connection = dbConn;
            DataSet dsItem = DBData.UzmiDataSet(command);

            return dsItem;
        }

        public static DataSet AR_ArtikliGrupaBrend(OdbcConnection dbConn, String sifra = "")
        {
            OdbcCommand command = new OdbcCommand();
            // brendnaziv is the name of the article's assigned group whose classification group
            // has sifra 'BREND'. grupanaziv is the name of its primary group.
            String sqlstring = "select artikal.sifra, " +
                "(select grupaart.naziv from dba.grupaart where grupaart.grupaartsk = artikal.grupaartikla) grupanaziv, " +
                "(select ga.naziv from dba.artikal_grupaartikal key join dba.grupaart ga, dba.grupaart gaklas " +
                " where artikal_grupaartikal.artikalsk = artikal.artikalsk and gaklas.grupaartsk = ga.klasifikacijaartsk and gaklas.sifra = 'BREND') brendnaziv " +
                "from dba.artikal where artikal.tip = 'A'";

            String uslovsql = "";

            // The same unchanged LIKE filter as AR_ArtikliKataloskiBroj.
            if (sifra != "") { uslovsql = uslovsql + " and artikal.sifra like ?"; command.Parameters.AddWithValue("sifra", sifra); }

            sqlstring = sqlstring + uslovsql; 
            sqlstring = sqlstring + " order by artikal.sifra, artikal.naziv";
         
            DBData.UpisiUDBLog(dbConn, sqlstring);
            command.CommandText = sqlstring;
            command.Connection = dbConn;
            DataSet dsItem = DBData.UzmiDataSet(command);

            return dsItem;
        }

        public static DataSet AR_ArtikliCenaStanje(OdbcConnection dbConn, String sifra = "")
        {
            OdbcCommand command = new OdbcCommand();
            // cenaeur comes from sf_cenacenovnikdatum for price type 'MP', unit 0, the currency
            // with intoznaka 'EUR' and today's date. stanje takes stock across warehouses whose
            // kom.sifra is '1' or '2', minus reserved, minus loaned; each sum goes through
            // SF_NullToNula and decimal(30,2) first. Both come back as text: 12.5 in stock and 2
            // reserved give '10.50'.
            String sqlstring = "select artikal.sifra, " +
                "string(sf_cenacenovnikdatum(artikal.artikalsk, (select tc.tipcensk from dba.tipcen tc where tc.sifra = 'MP'), " +
                "   0, (select valuta.valutask from dba.valuta where valuta.intoznaka = 'EUR'), dateformat(today(), 'yyyy-mm-dd'))) cenaeur, " +
                "string(cast( " +
                "   cast(SF_NullToNula( " +
                "      ( select sum( cast( SF_StanjeArtiklaUMagacinu('Z', art.artikalsk, anmag.analsk, today(), null, null, null, null, null, null) as decimal(30,2) ) ) " +
                "        from dba.anal as anmag key join dba.kom as kommag key join dba.artumag as aum key join dba.artikal as art " +
                "        where art.artikalsk = artikal.artikalsk and kommag.sifra in ('1','2') ) " +
                "   ) as decimal(30,2)) - " +
                "   cast(SF_NullToNula( " +
                "      ( select sum( cast( SF_RezervisanoArtUMagNaDan(art.artikalsk, anmag.analsk, aum.jedmsk, 'Z', today()) as decimal(30,2) ) ) " +
                "        from dba.anal as anmag key join dba.kom as kommag key join dba.artumag as aum key join dba.artikal as art " +
                "        where art.artikalsk = artikal.artikalsk and kommag.sifra in ('1','2') ) " +
                "    ) as decimal(30,2)) - " +
                "   cast(SF_NullToNula( " +
                "      ( select sum( cast( SF_PozajmljenoArtUMagNaDan(art.artikalsk, anmag.analsk, aum.jedmsk, 'Z', today()) as decimal(30,2) ) ) " +
                "        from dba.anal as anmag key join dba.kom as kommag key join dba.artumag as aum key join dba.artikal as art " +
                "        where art.artikalsk = artikal.artikalsk and kommag.sifra in ('1','2') ) " +
                "    ) as decimal(30,2)) " +
                "    as decimal(30,2))) stanje " +
                "from dba.artikal where artikal.tip = 'A'";
            String uslovsql = "";

            // The filter is again a LIKE with the value as given, and rows are ordered by code,
            // then name.
            if (sifra != "") { uslovsql = uslovsql + " and artikal.sifra like ?"; command.Parameters.AddWithValue("sifra", sifra); }

            sqlstring = sqlstring + uslovsql;
            sqlstring = sqlstring + " order by artikal.sifra, artikal.naziv";

            DBData.UpisiUDBLog(dbConn, sqlstring);
            command.CommandText = sqlstring;
            command.Connection = dbConn;
            DataSet dsItem = DBData.UzmiDataSet(command);

            return dsItem;
        }


        public static DataSet PrometArtUsl(OdbcConnection dbConn, String sifart = "", String nazivart = "", String valprikaz = "", 
            String datumod = "", String datumdo = "", String klasifikacija = "", String nazivgrupe = "", String agent = "", 
            String komitent = "", String proizvodjac = "", String zr = "")
        {
            Object objekat = null;
            OdbcCommand command;
            String sqlstring;

            // Only an upper-case 'R' keeps the R ledger; everything else becomes 'Z'.
            if (zr != "R") zr = "Z";

            // The display currency code becomes its key, or the main currency from
            // sf_glavnavaluta() when empty. The key is then spliced into every conversion call.
            if (valprikaz != "")
            {
                sqlstring = "select valutask from dba.valuta where oznaka=?;";
                DBData.UpisiUDBLog(dbConn, sqlstring);
                objekat = DBData.UzmiScalar(dbConn, sqlstring, valprikaz);
                if (objekat != null)
                    valprikaz = objekat.ToString();
            }
            else
            {
                sqlstring = "select sf_glavnavaluta() from sys.dummy;";
                DBData.UpisiUDBLog(dbConn, sqlstring);
                objekat = DBData.UzmiScalar(dbConn, sqlstring);
                if (objekat != null)
                    valprikaz = objekat.ToString();
            }



            // Every money column converts from the document currency to valprikaz with
            // SF_DajIznosValute. A service on a document type not starting with 'M' that is linked
            // to a PRFAKT or PRIKALKM document uses that document's date; everything else uses the
            // line's own document date. nabiznos uses CenaNab for Z, or for R the iznosimagstavke
            // MCenaNR times a rate when prokknj is 'P', else 0. Umanjenje is
            // VPCena·(rabatk+popustk+lomk)/100·kol, e.g. 200·15/100·3 = 90. VPIznos adds Umanjenje
            // to IznosKupcu.
            sqlstring = "SELECT stavkaoperdok.ArtikalSK artikalid, artikal.tip artusl, artikal.sifra sifraartusl, artikal.naziv nazivartusl, " +
                        "(select artikal_grupaartikal.grupaartsk from dba.artikal_grupaartikal key join dba.grupaart where artikal_grupaartikal.artikalsk=artikal.artikalsk and grupaart.klasifikacijaartsk=0) ArtGrupa, " +
                        "sum(cast(SF_DajIznosValute( cast((if '" + zr +
                        "'='Z' then stavkaoperdok.CenaNab else (if prokknj='P' then (select iznosimagstavke.MCenaNR * SF_DajKurs(operdok.valutask,sf_realnavaluta(),operdok.datum,2) from dba.iznosimagstavke where iznosimagstavke.stavkaoperdoksk=stavkaoperdok.stavkaoperdoksk) else 0 endif) endif) * stavkaoperdok.kol as decimal(30,2)), " +
                        "OperDok.ValutaSK, " + valprikaz + ", (if Artikal.Tip='U' and left(tipdok.sifra,1)<>'M' and exists(select 1 from dba.stavkaoperdok_operdok so key join dba.operdok fa key join dba.vrstadok vfa key join dba.tipdok tfa where so.stavkaoperdoksk=stavkaoperdok.stavkaoperdoksk and (tfa.sifra='PRFAKT' or tfa.sifra='PRIKALKM')) then (select fa.datum from dba.stavkaoperdok_operdok so key join dba.operdok fa key join dba.vrstadok vfa key join dba.tipdok tfa where so.stavkaoperdoksk=stavkaoperdok.stavkaoperdoksk and (tfa.sifra='PRFAKT' or tfa.sifra='PRIKALKM')) else operdok.datum endif), 1 )as decimal(30,2) )) nabiznos, " +
                        "IznosKupcu+Umanjenje VPIznos, " +
                        "sum(cast(SF_DajIznosValute( cast((StavkaOperDok.VPCena *(rabatk+popustk+lomk)/100 *StavkaOperDok.Kol) as decimal(30,2)), " +
                        "OperDok.ValutaSK, " + valprikaz + ", (if Artikal.Tip='U' and left(tipdok.sifra,1)<>'M' and exists(select 1 from dba.stavkaoperdok_operdok so key join dba.operdok fa key join dba.vrstadok vfa key join dba.tipdok tfa where so.stavkaoperdoksk=stavkaoperdok.stavkaoperdoksk and (tfa.sifra='PRFAKT' or tfa.sifra='PRIKALKM')) then (select fa.datum from dba.stavkaoperdok_operdok so key join dba.operdok fa key join dba.vrstadok vfa key join dba.tipdok tfa where so.stavkaoperdoksk=stavkaoperdok.stavkaoperdoksk and (tfa.sifra='PRFAKT' or tfa.sifra='PRIKALKM')) else operdok.datum endif), 1 )as decimal(30,2) )) Umanjenje, " +
                        "sum(cast(SF_DajIznosValute( SF_VPCenaNakonKnjiznihodobrenja(Stavkaoperdok.Stavkaoperdoksk)*StavkaOperdok.kol ,OperDok.ValutaSK, " + valprikaz + ", (if Artikal.Tip='U' and left(tipdok.sifra,1)<>'M' and exists(select 1 from dba.stavkaoperdok_operdok so key join dba.operdok fa key join dba.vrstadok vfa key join dba.tipdok tfa where so.stavkaoperdoksk=stavkaoperdok.stavkaoperdoksk and (tfa.sifra='PRFAKT' or tfa.sifra='PRIKALKM')) then (select fa.datum from dba.stavkaoperdok_operdok so key join dba.operdok fa key join dba.vrstadok vfa key join dba.tipdok tfa where so.stavkaoperdoksk=stavkaoperdok.stavkaoperdoksk and (tfa.sifra='PRFAKT' or tfa.sifra='PRIKALKM')) else operdok.datum endif), 1 )as decimal(30,2) )) IznosKupcu, " +
                        "IznosKupcu - VPSaKnjOdobr  IznosKnjodzad, " +
                        "sum(cast( SF_DajIznosValute( cast(SF_VPCenaNakonKnjiznihodobrenja(Stavkaoperdok.Stavkaoperdoksk)*StavkaOperDok.kol as decimal(30,2)), OperDok.ValutaSK, " + valprikaz + ", (if Artikal.Tip='U' and left(tipdok.sifra,1)<>'M' and exists(select 1 from dba.stavkaoperdok_operdok so key join dba.operdok fa key join dba.vrstadok vfa key join dba.tipdok tfa where so.stavkaoperdoksk=stavkaoperdok.stavkaoperdoksk and (tfa.sifra='PRFAKT' or tfa.sifra='PRIKALKM')) then (select fa.datum from dba.stavkaoperdok_operdok so key join dba.operdok fa key join dba.vrstadok vfa key join dba.tipdok tfa where so.stavkaoperdoksk=stavkaoperdok.stavkaoperdoksk and (tfa.sifra='PRFAKT' or tfa.sifra='PRIKALKM')) else operdok.datum endif), 1 )as decimal(30,2) )) VPSaKnjOdobr, " +
                        "sum(cast(SF_DajIznosValute( SF_MpCenaNakonKnjiznihOdobrenja(StavkaOperDok.stavkaoperdoksk) * StavkaOperDok.Kol , OperDok.ValutaSK, " + valprikaz + ", (if Artikal.Tip='U' and left(tipdok.sifra,1)<>'M' and exists(select 1 from dba.stavkaoperdok_operdok so key join dba.operdok fa key join dba.vrstadok vfa key join dba.tipdok tfa where so.stavkaoperdoksk=stavkaoperdok.stavkaoperdoksk and (tfa.sifra='PRFAKT' or tfa.sifra='PRIKALKM')) then (select fa.datum from dba.stavkaoperdok_operdok so key join dba.operdok fa key join dba.vrstadok vfa key join dba.tipdok tfa where so.stavkaoperdoksk=stavkaoperdok.stavkaoperdoksk and (tfa.sifra='PRFAKT' or tfa.sifra='PRIKALKM')) else operdok.datum endif), 1 )as decimal(30,2) ))   MPIznos, " +
                        "sum(cast((if 'N' = 'D'and artikal.jedmpak is not null then stavkaoperdok.parkol else stavkaoperdok.kol * (Cast( ( if Artikal.Tip = 'A' then ( select ArtUMag.Pakovanje from dba.ArtUMag key join dba.Kom key join dba.Anal where Anal.AnalSK = StavkaOperDok.Magacin and ArtUMag.ArtikalSK = Artikal.ArtikalSK ) else 1 endif ) as decimal(30,2) ) ) endif) as decimal(30,6)) ) Kolicina, " +
                        " (select JedM.Oznaka from dba.JedM where JedM.JedMSK = (if 'N' = 'D' and artikal.jedmpak is not null then artikal.jedmpak else artikal.osnjedm endif) ) oznakajedm, " +
                        "mag.sifra MagSifra, mag.naziv MagNaziv " +
                        "FROM dba.artikal KEY JOIN dba.stavkaoperdok KEY JOIN dba.operdok key join dba.vrstadok key join dba.tipdok join dba.anal mag on mag.analsk=stavkaoperdok.magacin ";

            // A line counts only if it is linked through stavkaoperdok_operdok to a document of
            // one of the listed types. Articles also need an iznosimagstavke row; services do not.
            // The cb test maps zr to allowed values, Z accepting B and F and R accepting B and C.
            // Since zr was reduced to Z or R above, the other branches in the text never match.
            sqlstring = sqlstring + "WHERE exists (select 1 from dba.stavkaoperdok_operdok soo1 key join dba.operdok od1 key join dba.vrstadok vd1 key join dba.tipdok td1 where soo1.stavkaoperdoksk =stavkaoperdok.stavkaoperdoksk and td1.Sifra in('MIEOTPREM','MIEPRIJEMPOV','PRFAKT','PRFAKTPOV','PRIKALKM','PRIKALKV','PRIKALKMPOV')) AND ((artikal.tip='A' and exists(select 1 from dba.iznosimagstavke where stavkaoperdok.stavkaoperdoksk=iznosimagstavke.stavkaoperdoksk)) or artikal.tip='U') AND (( '" + zr + "'='Z' and (cb='B'or cb='F')) or ('" + zr + "'='R' and (CB ='B'or cb='C')) or ('" + zr + "'='F' and CB='F') or ('" + zr + "'='ZB' and CB='B') or ('" + zr + "'='RB' and CB='B') or ('" + zr + "'='C' and CB='C')) ";

            // Grouping by article and its unit and package columns plus warehouse gives one row
            // per article per warehouse. Kolicina, with its fixed 'N' flag, is kol times that
            // warehouse's ArtUMag.Pakovanje for articles, and kol alone for services.
            String gby = "GROUP BY stavkaoperdok.ArtikalSK, artikalid, Sifraartusl, nazivartusl, artusl,  ArtGrupa,  Klasifikacija,oznakajedm,artikal.artikalsk, " +
                "Artikal.OsnJedM,Artikal.JedMOsnPak,Artikal.OsnPak,Artikal.JedMSadrzOsnPak,Artikal.JedMPak,Artikal.Pakovanje,Artikal.JedMSadrzPak, " +
                "Artikal.SpecTez,Artikal.JedMSpecTezMasa,Artikal.JedMSpecTezZapr,Artikal.OsnovArt, Mag.Sifra, Mag.Naziv ";

            String obr = "ORDER BY nazivartusl";

            // cpo collects the filter fragments. Their values go into the command created next, in
            // the same order, since the fixed text has no markers.
            string cpo = "";
            command = new OdbcCommand();

            if (sifart != "")
            {
                // Code and name filters use the usual % rule on artikal columns.
                if (sifart[0].ToString() == "%" || sifart[sifart.Length - 1].ToString() == "%") { cpo = cpo + " and artikal.sifra like ?"; command.Parameters.AddWithValue("sifart", sifart + "%"); }
                else { cpo = cpo + " and artikal.sifra = ?"; command.Parameters.AddWithValue("sifart", sifart); }
            }

            if (nazivart != "")
            {
                if (nazivart[0].ToString() == "%" || nazivart[nazivart.Length - 1].ToString() == "%") { cpo = cpo + " and artikal.naziv like ?"; command.Parameters.AddWithValue("nazivart", nazivart + "%"); }
                else { cpo = cpo + " and artikal.naziv = ?"; command.Parameters.AddWithValue("nazivart", nazivart); }
            }

            // Empty dates are replaced by wide fixed bounds, so the always-present between filter
            // keeps every date.
            if (datumod == "") datumod = "1951-01-01";
            if (datumdo == "") datumdo = "2049-12-31";
            cpo = cpo + " and stavkaoperdok.datum between ? and ?";
            command.Parameters.AddWithValue("datumod", datumod);
            command.Parameters.AddWithValue("datumdo", datumdo);

            string uslovsql1 = "";
            // 'OSNOVNA' maps to classification key 0. Any other text is looked up as a grupaart
            // naziv, and the key found is spliced into the exists() text. Articles qualify when
            // any of their group assignments belongs to that classification.
            if (klasifikacija != "")
            {
                if (klasifikacija == "OSNOVNA") uslovsql1 = "0";
                else
                {
                    sqlstring = "select grupaartsk from dba.grupaart where naziv=?;";
                    DBData.UpisiUDBLog(dbConn, sqlstring);
                    objekat = DBData.UzmiScalar(dbConn, sqlstring, klasifikacija);
                    if (objekat != null)
                        uslovsql1 = objekat.ToString();
                }

                cpo = cpo + " and exists(select 1 from dba.artikal_grupaartikal key join dba.grupaart where artikal_grupaartikal.artikalsk=artikal.artikalsk and grupaart.klasifikacijaartsk=" + uslovsql1 + ")";

            }

            // nazivgrupe is an exact group name. An article qualifies when one of its assigned
            // groups sits under that group in strgrupaart.
            if (nazivgrupe != "") { cpo = cpo + " and exists(select 1 from dba.artikal_grupaartikal aga join dba.strgrupaart str on aga.grupaartsk=str.podsk join dba.grupaart ga on str.nadsk=ga.grupaartsk where aga.artikalsk=artikal.artikalsk and ga.naziv=?)"; command.Parameters.AddWithValue("nazivgrupe", nazivgrupe); }

            // agent and komitent are compared directly with operdok's agentprodaje and primalac
            // columns, so they must be keys, not codes.
            if (agent != "") { cpo = cpo + " and operdok.agentprodaje=?"; command.Parameters.AddWithValue("agent", agent); }

            if (komitent != "") { cpo = cpo + " and operdok.primalac=?"; command.Parameters.AddWithValue("komitent", komitent); }

            // proizvodjac is an anal key; its kom key is compared with artikal.komsk.
            if (proizvodjac != "") { cpo = cpo + " and artikal.komsk=(select komsk from dba.anal where anal.analsk=?)"; command.Parameters.AddWithValue("proizvodjac", proizvodjac); }

            // The report text is assembled as fixed part, then filters, then grouping, then
            // ordering by article name.
            sqlstring = sqlstring + cpo + gby + obr;

            DBData.UpisiUDBLog(dbConn, sqlstring);
            command.CommandText = sqlstring;
            command.Connection = dbConn;
            DataSet dsItem = DBData.UzmiDataSet(command);

            return dsItem;
        }

        public static String PoslednjaNabavnaCena(OdbcConnection dbConn, String zr = "", String sifart = "", 
            String nazivart = "", String magacin = "", String nadan = "")
        {
            // Returns the last purchase price as text, an empty string when nothing is found, or
            // an exception message.
            String vrednost = string.Empty;

            // Only an upper-case 'R' keeps the R ledger.
            if (zr != "R") zr = "Z";
            String artsk = "";
            String magsk = "";
            
            Object objekat = null;
            String sqlstring;

            sqlstring = "select anal.analsk from dba.anal join dba.kom on anal.komsk=kom.komsk where kom.tipmag is not null and kom.sifra=?;";
            DBData.UpisiUDBLog(dbConn, sqlstring);
            // Unlike CenaZalihe, null results are checked here, so an unknown warehouse or article
            // leaves magsk or artsk empty instead of returning an error straight away.
            try
            {
                objekat = DBData.UzmiScalar(dbConn, sqlstring, magacin); 
                if (objekat != null) magsk = objekat.ToString();
            }
            catch (Exception exc) { vrednost = exc.Message; return vrednost; }

            if (sifart != "")
            {
                sqlstring = "select artikalsk from dba.artikal where tip='A' and sifra=?;";
                DBData.UpisiUDBLog(dbConn, sqlstring);
                try 
                { 
                    objekat = DBData.UzmiScalar(dbConn, sqlstring, sifart); 
                    if (objekat != null) artsk = objekat.ToString(); }
                catch (Exception exc) { vrednost = exc.Message; return vrednost; }
            }
            // The name lookup runs when a name is given or the code produced no key, so a given
            // name overrides the code.
            if (nazivart != "" || artsk == "")
            {
                sqlstring = "select artikalsk from dba.artikal where tip='A' and naziv=?;";
                DBData.UpisiUDBLog(dbConn, sqlstring);
                try 
                { 
                    objekat = DBData.UzmiScalar(dbConn, sqlstring, nazivart); 
                    if (objekat != null) artsk = objekat.ToString(); 
                }
                catch (Exception exc) { vrednost = exc.Message; return vrednost; }
            }

            // As in StanjeArtiklaNC, nadanpar keeps the caller's day and nadan becomes 'today()'
            // or a single '?' marker in the text.
            String nadanpar = nadan;
            if (nadan == "") nadan = "today()";
            else nadan = "?";

            // first with ORDER BY vremesort desc takes the newest line for that article and
            // warehouse with prokknj 'P', document cb other than 'C' and dugpotr 'D'. Its sort key
            // must be below nadan's yyyymmdd followed by eleven nines, and that line's cenanab is
            // the result.
            sqlstring = "select first cenanab from dba.stavkaoperdok key join dba.operdok key join dba.vrstadok key join dba.tipdok where artikalsk="
            + artsk + " and stavkaoperdok.magacin=" + magsk +
            " and prokknj='P' and operdok.CB<>'C' and vremesort < DateFormat( " + nadan + ", 'yyyymmdd' ) || '99999999999' and dugpotr='D' order by vremesort desc;";

            DBData.UpisiUDBLog(dbConn, sqlstring);
            try
            {
                // The marker overload is used only when a day was given, matching the single '?'
                // placed in the text.
                objekat = nadanpar != "" ? DBData.UzmiScalar(dbConn, sqlstring, nadanpar) : DBData.UzmiScalar(dbConn, sqlstring);
                if (objekat != null) vrednost = objekat.ToString();
            }
            catch (Exception exc) { vrednost = exc.Message; }

            return vrednost;
        }

        /// <summary>
        /// Attaches a barcode to an article or service through sf_wsubacibarkodartusl and returns
        /// its result or an exception message.
        /// </summary>
        public static String UbaciBarkodArtUsl(OdbcConnection dbConn, String IDArtUsl = "", String BarKod = "")
        {
            String vrednost = string.Empty;
            object objekat = null;

            String sqlstring = "select sf_wsubacibarkodartusl(?,?) from sys.dummy;";

            DBData.UpisiUDBLog(dbConn, sqlstring);

            // Rejected arguments return the fixed message before any transaction is opened.
            if (DBData.ProveriInsDelUpd(sqlstring) || DBData.ProveriInsDelUpd(String.Join(" ", IDArtUsl, BarKod)))
            {
                return "Nedozvoljeni argumenti !!!";
            }

            OdbcCommand conn = new OdbcCommand(sqlstring);
            conn.Parameters.AddWithValue("IDArtUsl", IDArtUsl);
            conn.Parameters.AddWithValue("BarKod", BarKod);

            conn.Connection = dbConn;

            conn.Transaction = dbConn.BeginTransaction();

            try
            {
                objekat = conn.ExecuteScalar();
                vrednost = objekat.ToString();
                conn.Transaction.Commit();
            }
            catch (Exception exc)
            {
                vrednost = exc.Message;
                conn.Transaction.Rollback();
            }

            return vrednost;
        }

        /// <summary>
        /// Replaces an existing barcode, identified by its old value, with the new one through
        /// sf_wsazurbarkodartusl. The old value is bound first.
        /// </summary>
        public static String AzurBarkodArtUsl(OdbcConnection dbConn, String BarKodStari = "", String BarKodNovi = "")
        {
            String vrednost = string.Empty;
            object objekat = null;

            String sqlstring = "select sf_wsazurbarkodartusl(?,? ) from sys.dummy;";

            DBData.UpisiUDBLog(dbConn, sqlstring);

            if (DBData.ProveriInsDelUpd(sqlstring) || DBData.ProveriInsDelUpd(String.Join(" ", BarKodStari, BarKodNovi)))
            {
                return "Nedozvoljeni argumenti !!!";
            }

            OdbcCommand conn = new OdbcCommand(sqlstring);
            conn.Parameters.AddWithValue("BarKodStari", BarKodStari);
            conn.Parameters.AddWithValue("BarKodNovi", BarKodNovi);

            conn.Connection = dbConn;

            conn.Transaction = dbConn.BeginTransaction();

            try
            {
                objekat = conn.ExecuteScalar();
                vrednost = objekat.ToString();
                conn.Transaction.Commit();
            }
            catch (Exception exc)
            {
                vrednost = exc.Message;
                conn.Transaction.Rollback();
            }

            return vrednost;
        }

        /// <summary>
        /// The barcode text itself identifies what to remove, and the variable is reused to carry
        /// back the function's result or the error message.
        /// </summary>
        public static String IzbaciBarkodArtUsl(OdbcConnection dbConn, String BarKod = "")
        {
            String sqlstring = "select sf_wsizbacibarkodartusl(?) from sys.dummy;";

            DBData.UpisiUDBLog(dbConn, sqlstring);
            object objekat = null;

            if (DBData.ProveriInsDelUpd(sqlstring) || DBData.ProveriInsDelUpd(String.Join(" ", BarKod)))
            {
                return "Nedozvoljeni argumenti !!!";
            }

            OdbcCommand conn = new OdbcCommand(sqlstring);
            conn.Parameters.AddWithValue("BarKod", BarKod);

            conn.Connection = dbConn;

            conn.Transaction = dbConn.BeginTransaction();

            try
            {
                objekat = conn.ExecuteScalar();
                BarKod = objekat.ToString();
                conn.Transaction.Commit();
            }
            catch (Exception exc)
            {
                BarKod = exc.Message;
                conn.Transaction.Rollback();
            }

            return BarKod;
        }

        public static DataSet PodaciSifarnikaArtikla(OdbcConnection dbConn, String tipsifnaz = "", String sifsifart = "",
            String nazsifart = "", String komid = "", String nazkom = "", String artid = "",
            String artosnsif = "", String artosnnaz = "")
        {
            OdbcCommand command = new OdbcCommand();
            // Starts from tipsifart and outer-joins down through sifart and artusif to artikal, so
            // code-list types without codes or mappings still give rows with NULLs. A filter on an
            // artikal column keeps only rows with a matching article, so it drops those NULL rows.
            String sqlstring = "select tipsifart.naziv tipsifnaz, tipsifart.proizvodjac tipsifpro, tipsifart.dobavljac tipsifdob, " +
                                "sifart.sifartsk sifartsk, sifart.sifra sifsifart, sifart.naziv nazsifart, " +
                                "sifart.komsk komsk, (select kom.naziv from dba.kom where kom.komsk=sifart.komsk) nazkom, " +
                                "artusif.artikalsk artid, artikal.sifra artosnsif, artikal.naziv artosnnaz, artusif.sifra artparsif, " +
                                "artusif.naziv artparnaz, artusif.opis paropis, artusif.oznakajedm parjdm, artusif.kataloskibroj parkatbr " +
                                "from dba.tipsifart left outer join dba.sifart left outer join dba.artusif left outer join dba.artikal where 1=1 ";

            String uslovsql = "";
            if (artosnsif != "")
            {
                // Code and name of the main article use the usual % rule.
                if (artosnsif[0].ToString() == "%" || artosnsif[artosnsif.Length - 1].ToString() == "%") { uslovsql = uslovsql + " and artikal.sifra like ?"; command.Parameters.AddWithValue("artosnsif", artosnsif + "%"); }
                else { uslovsql = uslovsql + " and artikal.sifra = ?"; command.Parameters.AddWithValue("artosnsif", artosnsif); }
            }

            if (artosnnaz != "")
            {
                if (artosnnaz[0].ToString() == "%" || artosnnaz[artosnnaz.Length - 1].ToString() == "%") { uslovsql = uslovsql + " and artikal.naziv like ?"; command.Parameters.AddWithValue("artosnnaz", artosnnaz + "%"); }
                else { uslovsql = uslovsql + " and artikal.naziv = ?"; command.Parameters.AddWithValue("artosnnaz", artosnnaz); }
            }

            // The remaining filters compare select aliases such as tipsifnaz and nazkom exactly,
            // as GrupaArtUsl does with nivo, and none of them use wildcards.
            if (tipsifnaz != "") { uslovsql = uslovsql + " and tipsifnaz = ?"; command.Parameters.AddWithValue("tipsifnaz", tipsifnaz); }
            if (sifsifart != "") { uslovsql = uslovsql + " and sifsifart = ?"; command.Parameters.AddWithValue("sifsifart", sifsifart); }
            if (nazsifart != "") { uslovsql = uslovsql + " and nazsifart = ?"; command.Parameters.AddWithValue("nazsifart", nazsifart); }
            if (komid != "") { uslovsql = uslovsql + " and komsk = ?"; command.Parameters.AddWithValue("komid", komid); }
            if (nazkom != "") { uslovsql = uslovsql + " and nazkom = ?"; command.Parameters.AddWithValue("nazkom", nazkom); }
            if (artid != "") { uslovsql = uslovsql + " and artid = ?"; command.Parameters.AddWithValue("artid", artid); }



            sqlstring = sqlstring + uslovsql + ";";

            DBData.UpisiUDBLog(dbConn, sqlstring);
            command.CommandText = sqlstring;
            command.Connection = dbConn;
            DataSet dsItem = DBData.UzmiDataSet(command);

            return dsItem;
        }

        /// <summary>
        /// Maps an article into a partner code list (sifart) with its own code, name, description,
        /// unit, catalogue number and barcode, through sf_wsubaciartusif. The eight values are
        /// bound in signature order.
        /// </summary>
        public static String UbaciArtUSif(OdbcConnection dbConn, String SifArtSK = "", String ArtikalSK = "",
            String SifArt = "", String NazArt = "", String Opis = "", String JDM = "",
            String KatBr = "", String BarKod = "")
        {
            String vrednost = string.Empty;
            object objekat = null;

            String sqlstring = "select sf_wsubaciartusif(?,?,?" +
                        ",?,?,?,?,?" +
                        " ) from sys.dummy;";      

            DBData.UpisiUDBLog(dbConn, sqlstring);

            if (DBData.ProveriInsDelUpd(sqlstring) || DBData.ProveriInsDelUpd(String.Join(" ", SifArtSK, ArtikalSK, SifArt, NazArt, Opis, JDM, KatBr, BarKod)))
            {
                return "Nedozvoljeni argumenti !!!";
            }

            OdbcCommand conn = new OdbcCommand(sqlstring);
            conn.Parameters.AddWithValue("SifArtSK", SifArtSK);
            conn.Parameters.AddWithValue("ArtikalSK", ArtikalSK);
            conn.Parameters.AddWithValue("SifArt", SifArt);
            conn.Parameters.AddWithValue("NazArt", NazArt);
            conn.Parameters.AddWithValue("Opis", Opis);
            conn.Parameters.AddWithValue("JDM", JDM);
            conn.Parameters.AddWithValue("KatBr", KatBr);
            conn.Parameters.AddWithValue("BarKod", BarKod);

            conn.Connection = dbConn;

            conn.Transaction = dbConn.BeginTransaction();

            try
            {
                objekat = conn.ExecuteScalar();
                vrednost = objekat.ToString();
                conn.Transaction.Commit();
            }
            catch (Exception exc)
            {
                vrednost = exc.Message;
                conn.Transaction.Rollback();
            }

            return vrednost;
        }

        /// <summary>
        /// Updates an existing mapping through sf_wsazurartusif with the same eight values in the
        /// same order. The mapping is identified by its list key and article key.
        /// </summary>
        public static String AzurArtUSif(OdbcConnection dbConn, String SifArtSK = "", String ArtikalSK = "",
            String SifArt = "", String NazArt = "", String Opis = "", String JDM = "",
            String KatBr = "", String BarKod = "")
        {
            String vrednost = string.Empty;
            object objekat = null;

            String sqlstring = "select sf_wsazurartusif(?,?" +
               ",?,?,?,?," +
               "?,? ) from sys.dummy;";          

            DBData.UpisiUDBLog(dbConn, sqlstring);

            if (DBData.ProveriInsDelUpd(sqlstring) || DBData.ProveriInsDelUpd(String.Join(" ", SifArtSK, ArtikalSK, SifArt, NazArt, Opis, JDM, KatBr, BarKod)))
            {
                return "Nedozvoljeni argumenti !!!";
            }

            OdbcCommand conn = new OdbcCommand(sqlstring);
            conn.Parameters.AddWithValue("SifArtSK", SifArtSK);
            conn.Parameters.AddWithValue("ArtikalSK", ArtikalSK);
            conn.Parameters.AddWithValue("SifArt", SifArt);
            conn.Parameters.AddWithValue("NazArt", NazArt);
            conn.Parameters.AddWithValue("Opis", Opis);
            conn.Parameters.AddWithValue("JDM", JDM);
            conn.Parameters.AddWithValue("KatBr", KatBr);
            conn.Parameters.AddWithValue("BarKod", BarKod);

            conn.Connection = dbConn;

            conn.Transaction = dbConn.BeginTransaction();

            try
            {
                objekat = conn.ExecuteScalar();
               vrednost = objekat.ToString();
               conn.Transaction.Commit();
            }
            catch (Exception exc)
            {
               vrednost = exc.Message;
               conn.Transaction.Rollback();
            }

            return vrednost;
        }

        /// <summary>
        /// Removes the mapping of one article from one code list; both keys are needed to identify
        /// it.
        /// </summary>
        public static String IzbaciArtUSif(OdbcConnection dbConn, String SifArtSK = "", String ArtikalSK = "")
        {
            string upit;
            object objekat;
            String result;

            upit = "select sf_wsizbaciartusif(?,?) from sys.dummy;";
                      
            DBData.UpisiUDBLog(dbConn, upit);
            objekat = null;

            if (DBData.ProveriInsDelUpd(upit) || DBData.ProveriInsDelUpd(String.Join(" ", SifArtSK, ArtikalSK)))
            {
                return "Nedozvoljeni argumenti !!!";
            }

            OdbcCommand conn = new OdbcCommand(upit);
            conn.Parameters.AddWithValue("SifArtSK", SifArtSK);
            conn.Parameters.AddWithValue("ArtikalSK", ArtikalSK);

            conn.Connection = dbConn;

            conn.Transaction = dbConn.BeginTransaction();

            try
            {
                objekat = conn.ExecuteScalar();
                result = objekat.ToString();
                conn.Transaction.Commit();
            }
            catch (Exception exc)
            {
                result = exc.Message;
                conn.Transaction.Rollback();
            }

            return result;
        }

        /// <summary>
        /// Creates a price-list header for a price type, currency, date and optional unit. The unit
        /// accepts the text 'NULL' to bind DBNull.
        /// </summary>
        public static String UbaciCenovnik(OdbcConnection dbConn, String TipCen = "", String Valuta = "", String Datum = "",
            String KomOrgJed = "")
        {
            String vrednost = string.Empty;
            object objekat = null;

            object KomOrgJedpar = KomOrgJed;
            if (KomOrgJed == "NULL") KomOrgJedpar = DBNull.Value;
            String sqlstring = "select sf_wsubacicen(?, ?, " +
                        "?, ?) from sys.dummy;";

            DBData.UpisiUDBLog(dbConn, sqlstring);

            if (DBData.ProveriInsDelUpd(sqlstring) || DBData.ProveriInsDelUpd(String.Join(" ", TipCen, Valuta, Datum, KomOrgJed)))
            {
                return "Nedozvoljeni argumenti !!!";
            }

            OdbcCommand conn = new OdbcCommand(sqlstring);
            conn.Parameters.AddWithValue("TipCen", TipCen);
            conn.Parameters.AddWithValue("Valuta", Valuta);
            conn.Parameters.AddWithValue("Datum", Datum);
            conn.Parameters.AddWithValue("KomOrgJed", KomOrgJedpar);

            conn.Connection = dbConn;

            conn.Transaction = dbConn.BeginTransaction();

            try
            {
                objekat = conn.ExecuteScalar();
                vrednost = objekat.ToString();
                conn.Transaction.Commit();
            }
            catch (Exception exc)
            {
                // Errors are turned into text by DBConnection.ObradiGresku before the transaction
                // is rolled back.
                vrednost = DBConnection.ObradiGresku(dbConn, exc);
                conn.Transaction.Rollback();
            }

            return vrednost;
        }

        /// <summary>
        /// Updates a price-list header identified by KljucCen. The function's result, or the
        /// processed error, is returned in that same variable.
        /// </summary>
        public static String AzurCenovnik(OdbcConnection dbConn, String KljucCen = "", String Valuta = "", String Datum = "",
            String KomOrgJed = "")
        {           
            String upit;
            object objekat;
            
            object KomOrgJedpar = KomOrgJed;
            if (KomOrgJed == "NULL") KomOrgJedpar = DBNull.Value;
            upit = "select sf_wsazurcen(?, ?, " +
                    "?, ?) from sys.dummy;";

            DBData.UpisiUDBLog(dbConn, upit);

            objekat = null;

            if (DBData.ProveriInsDelUpd(upit) || DBData.ProveriInsDelUpd(String.Join(" ", KljucCen, Valuta, Datum, KomOrgJed)))
            {
                return "Nedozvoljeni argumenti !!!";
            }

            OdbcCommand conn = new OdbcCommand(upit);
            conn.Parameters.AddWithValue("KljucCen", KljucCen);
            conn.Parameters.AddWithValue("Valuta", Valuta);
            conn.Parameters.AddWithValue("Datum", Datum);
            conn.Parameters.AddWithValue("KomOrgJed", KomOrgJedpar);

            conn.Connection = dbConn;

            conn.Transaction = dbConn.BeginTransaction();

            try
            {
                objekat = conn.ExecuteScalar();
                KljucCen = objekat.ToString();
                conn.Transaction.Commit();
            }
            catch (Exception exc)
            {
                KljucCen = DBConnection.ObradiGresku(dbConn, exc);
                conn.Transaction.Rollback();
            }
            return KljucCen;
        }

        /// <summary>
        /// Removes a price-list header by key through sf_wsizbacicen, with the usual screen and
        /// transaction.
        /// </summary>
        public static String IzbaciCenovnik(OdbcConnection dbConn, String KljucCen = "")
        {
            string upit;
            object objekat;
            String result;

            upit = "select sf_wsizbacicen(?) from sys.dummy;";
            
            DBData.UpisiUDBLog(dbConn, upit);
            objekat = null;

            if (DBData.ProveriInsDelUpd(upit) || DBData.ProveriInsDelUpd(String.Join(" ", KljucCen)))
            {
                return "Nedozvoljeni argumenti !!!";
            }

            OdbcCommand conn = new OdbcCommand(upit);
            conn.Parameters.AddWithValue("KljucCen", KljucCen);

            conn.Connection = dbConn;

            conn.Transaction = dbConn.BeginTransaction();

            try
            {
                objekat = conn.ExecuteScalar();
                result = objekat.ToString();
                conn.Transaction.Commit();
            }
            catch (Exception exc)
            {
                result = DBConnection.ObradiGresku(dbConn, exc);
                conn.Transaction.Rollback();
            }
            return result;
        }

        public static DataSet DajCenovnik(OdbcConnection dbConn, String TipCen = "", String Valuta = "", String Datum = "",
            String OrgJed = "", String KljucCen = "")
        {
            OdbcCommand command = new OdbcCommand();
            // Headers with type, currency and unit. kom is joined by the WHERE condition on
            // cenovnik.komsk, so a header whose komsk matches no kom row is not listed.
            String sqlstring = "select tipcen.tipcensk TipCenSK, tipcen.sifra SifraTipCen, tipcen.naziv NazivTipCen, valuta.oznaka ValutaCen, kom.komsk OJSK, kom.sifra SifraOJ, kom.naziv NazivOJ, " +
                                "cenovnik.datum DatumCen, cenovnik.cenovniksk KljucCen from dba.tipcen key join dba.cenovnik key join dba.valuta, dba.kom where kom.komsk=cenovnik.komsk ";

            String uslovsql = "";

            // All filters are exact. Datum goes through date(?), so a date string is compared with
            // the stored date.
            if (TipCen != "") { uslovsql = uslovsql + " and tipcen.sifra = ?"; command.Parameters.AddWithValue("TipCen", TipCen); }
            if (Valuta != "") { uslovsql = uslovsql + " and valuta.oznaka = ?"; command.Parameters.AddWithValue("Valuta", Valuta); }
            if (Datum != "") { uslovsql = uslovsql + " and cenovnik.datum = date(?)"; command.Parameters.AddWithValue("Datum", Datum); }
            if (OrgJed != "") { uslovsql = uslovsql + " and kom.sifra = ?"; command.Parameters.AddWithValue("OrgJed", OrgJed); }
            if (KljucCen != "") { uslovsql = uslovsql + " and cenovnik.cenovniksk = ?"; command.Parameters.AddWithValue("KljucCen", KljucCen); }

            sqlstring = sqlstring + uslovsql + ";";

            DBData.UpisiUDBLog(dbConn, sqlstring);
            command.CommandText = sqlstring;
            command.Connection = dbConn;
            DataSet dsItem = DBData.UzmiDataSet(command);

            return dsItem;
        }

        /// <summary>
        /// Adds one price line to the price list KljucCen: price, rabat, popust, lom, points and
        /// ordinal, bound in that order.
        /// </summary>
        public static String UbaciCenu(OdbcConnection dbConn, String KljucCen = "", String ArtikalSK = "",
            String Cena = "", String Rabat = "", String Popust = "", String Lom = "",
            String BrojPoena = "", String Rbr = "")
        {
            String vrednost = string.Empty;
            object objekat = null;

            String sqlstring = "select sf_wsubacicenu(?, ?, ?, ?, " +
                        "?, ?, ?, ?) from sys.dummy;";

            DBData.UpisiUDBLog(dbConn, sqlstring);

            if (DBData.ProveriInsDelUpd(sqlstring) || DBData.ProveriInsDelUpd(String.Join(" ", KljucCen, ArtikalSK, Cena, Rabat, Popust, Lom, BrojPoena, Rbr)))
            {
                return "Nedozvoljeni argumenti !!!";
            }

            OdbcCommand conn = new OdbcCommand(sqlstring);
            conn.Parameters.AddWithValue("KljucCen", KljucCen);
            conn.Parameters.AddWithValue("ArtikalSK", ArtikalSK);
            conn.Parameters.AddWithValue("Cena", Cena);
            conn.Parameters.AddWithValue("Rabat", Rabat);
            conn.Parameters.AddWithValue("Popust", Popust);
            conn.Parameters.AddWithValue("Lom", Lom);
            conn.Parameters.AddWithValue("BrojPoena", BrojPoena);
            conn.Parameters.AddWithValue("Rbr", Rbr);

            conn.Connection = dbConn;

            conn.Transaction = dbConn.BeginTransaction();

            try
            {
                objekat = conn.ExecuteScalar();
                vrednost = objekat.ToString();
                conn.Transaction.Commit();
            }
            catch (Exception exc)
            {
                vrednost = DBConnection.ObradiGresku(dbConn, exc);
                conn.Transaction.Rollback();
            }

            return vrednost;
        }

        /// <summary>
        /// Updates the price line KljucCene with the same eight values in the same order. The
        /// variable then carries the result or the processed error text.
        /// </summary>
        public static String AzurCene(OdbcConnection dbConn, String KljucCene = "", String ArtikalSK = "",
            String Cena = "", String Rabat = "", String Popust = "", String Lom = "",
            String BrojPoena = "", String Rbr = "")
        {
            object objekat;

            String sqlstring = "select sf_wsazurcene(?, ?, ?, ?, " +
                        "?, ?, ?, ?) from sys.dummy;";

            DBData.UpisiUDBLog(dbConn, sqlstring);

            objekat = null;

            if (DBData.ProveriInsDelUpd(sqlstring) || DBData.ProveriInsDelUpd(String.Join(" ", KljucCene, ArtikalSK, Cena, Rabat, Popust, Lom, BrojPoena, Rbr)))
            {
                return "Nedozvoljeni argumenti !!!";
            }

            OdbcCommand conn = new OdbcCommand(sqlstring);
            conn.Parameters.AddWithValue("KljucCene", KljucCene);
            conn.Parameters.AddWithValue("ArtikalSK", ArtikalSK);
            conn.Parameters.AddWithValue("Cena", Cena);
            conn.Parameters.AddWithValue("Rabat", Rabat);
            conn.Parameters.AddWithValue("Popust", Popust);
            conn.Parameters.AddWithValue("Lom", Lom);
            conn.Parameters.AddWithValue("BrojPoena", BrojPoena);
            conn.Parameters.AddWithValue("Rbr", Rbr);

            conn.Connection = dbConn;

            conn.Transaction = dbConn.BeginTransaction();

            try
            {
                objekat = conn.ExecuteScalar();
                KljucCene = objekat.ToString();
                conn.Transaction.Commit();
            }
            catch (Exception exc)
            {
                KljucCene = DBConnection.ObradiGresku(dbConn, exc);
                conn.Transaction.Rollback();
            }

            return KljucCene;
        }

        /// <summary>
        /// Removes one price line by key inside a transaction and returns the function's result or
        /// the processed error.
        /// </summary>
        public static String IzbaciCenu(OdbcConnection dbConn, String KljucCene = "")
        {
            object objekat = null;

            String result;

            String sqlstring = "select sf_wsizbacicenu(?) from sys.dummy;";

            DBData.UpisiUDBLog(dbConn, sqlstring);

            if (DBData.ProveriInsDelUpd(sqlstring) || DBData.ProveriInsDelUpd(String.Join(" ", KljucCene)))
            {
                return "Nedozvoljeni argumenti !!!";
            }

            OdbcCommand conn = new OdbcCommand(sqlstring);
            conn.Parameters.AddWithValue("KljucCene", KljucCene);

            conn.Connection = dbConn;

            conn.Transaction = dbConn.BeginTransaction();

            try
            {
                objekat = conn.ExecuteScalar();
                result = objekat.ToString();
                conn.Transaction.Commit();
            }
            catch (Exception exc)
            {
                result = DBConnection.ObradiGresku(dbConn, exc);
                conn.Transaction.Rollback();
            }

            return result;
        }

        public static DataSet DajCeneCenovnika(OdbcConnection dbConn, String KljucCen = "")
        {
            OdbcCommand command = new OdbcCommand();
            // JDM is the record's base unit. Without KljucCen every price line of every price list
            // is returned.
            String sqlstring = "select cena.cenask KljucCene, cena.cenovniksk KljucCen, cena.artikalsk ArtikalSK, artikal.sifra SifraArtikla, artikal.naziv NazivArtikla, " +
                                "(select jedm.oznaka from dba.jedm where jedm.jedmsk=artikal.osnjedm) JDM, cena.cena Cena, cena.rbrcenovnik RBR, cena.rabatart Rabat, cena.popustArt Popust, " +
                                "cena.lomart Lom, cena.brojpoena BrojPoena from dba.cena key join dba.artikal where 1=1 ";

            String uslovsql = "";

            if (KljucCen != "") { uslovsql = uslovsql + " and cena.cenovniksk = ?"; command.Parameters.AddWithValue("KljucCen", KljucCen); }

            sqlstring = sqlstring + uslovsql + ";";

                
            DBData.UpisiUDBLog(dbConn, sqlstring);
            command.CommandText = sqlstring;
            command.Connection = dbConn;
            DataSet dsItem = DBData.UzmiDataSet(command);

            return dsItem;
        }

        public static DataSet DajKolicinskiPopust(OdbcConnection dbConn, String ArtikalID = "", String Veza = "", String GrupaID = "")
        {
            OdbcCommand command = new OdbcCommand();
            // The outer join to artikal keeps popust rows that have no article, for example rows
            // set only for a group through grupaartsk. grupanaziv shows that group's full name.
            String sqlstring = "select artikal.sifra artsifra, artikal.naziv artnaziv, popust.viseod, popust.popust, popust.veza, " +
                                "(select grupaart.ceonaziv from dba.grupaart where grupaart.grupaartsk=popust.grupaartsk) grupanaziv, " +
                                "popust.primostsnizenja " +
                                "from dba.popust left outer join dba.artikal where 1=1";

            String uslovsql = "";

            // Article, link and group filters are exact and combine with AND.
            if (ArtikalID != "")
            {
                uslovsql = uslovsql + " and popust.artikalsk = ?";
                command.Parameters.AddWithValue("ArtikalID", ArtikalID);
            }
            if (Veza != "")
            {
                uslovsql = uslovsql + " and popust.Veza = ?";
                command.Parameters.AddWithValue("Veza", Veza);
            }
            if (GrupaID != "")
            {
                uslovsql = uslovsql + " and popust.grupaartsk = ?";
                command.Parameters.AddWithValue("GrupaID", GrupaID);
            }

            sqlstring = sqlstring + uslovsql + ";";

            DBData.UpisiUDBLog(dbConn, sqlstring);
            command.CommandText = sqlstring;
            command.Connection = dbConn;
            DataSet dsItem = DBData.UzmiDataSet(command);

            return dsItem;
        }

        /// <summary>
        /// Asks sf_DajMagacinArtUMag for a warehouse for the record, passing Upozorenje through,
        /// and returns its text. The call runs inside a transaction that is committed like the
        /// writers'.
        /// </summary>
        public static String DajMagacinArtUMag(OdbcConnection dbConn, String ArtikalID = "", String Upozorenje = "")
        {
            String sqlstring;
            object objekat;
            String sifraMag;

            sqlstring = "select sf_DajMagacinArtUMag(?, ?) from sys.dummy;";

            DBData.UpisiUDBLog(dbConn, sqlstring);
            objekat = null;
            sifraMag = string.Empty;

            // Rejected arguments return the fixed message instead of a warehouse, so callers must
            // tell that text apart from a real result.
            if (DBData.ProveriInsDelUpd(sqlstring) || DBData.ProveriInsDelUpd(String.Join(" ", ArtikalID, Upozorenje)))
            {
                return "Nedozvoljeni argumenti !!!";
            }

            OdbcCommand conn = new OdbcCommand(sqlstring);
            conn.Parameters.AddWithValue("ArtikalID", ArtikalID);
            conn.Parameters.AddWithValue("Upozorenje", Upozorenje);

            conn.Connection = dbConn;

            conn.Transaction = dbConn.BeginTransaction();

            try
            {
                objekat = conn.ExecuteScalar();
                sifraMag = objekat.ToString();
                conn.Transaction.Commit();
            }
            catch (Exception exc)
            {
                sifraMag = DBConnection.ObradiGresku(dbConn, exc);
                conn.Transaction.Rollback();
            }

            return sifraMag;
        }
    }
}
