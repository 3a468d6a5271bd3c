/*
 * Runs lookups and stored-function calls against tables such as dba.tipdok, dba.vrstadok,
 * dba.sredplac, dba.valuta, dba.tarifa, dba.jezik and the WebDashboard tables over an ODBC
 * connection the caller passes in. Each lookup method starts from a fixed select, adds a filter
 * for each non-empty string argument, escapes text with Navodnici or turns numbers into literals
 * with Broj, logs the final SQL with UpisiUDBLog and returns the DataSet from UzmiDataSet. The
 * write methods wrap one stored function in a scalar select and log it (with the password masked
 * where one is passed). They do not run the call when ProveriInsDelUpd returns true, and they
 * return the function's result or an exception message as a string. The class keeps no state
 * between calls.
 */
using System;
using System.Data;

namespace Alnenor.CPop97.Trgovina
{
    /// <summary>
    /// Static holder only: every member is static, and each call builds its own SQL string from its
    /// arguments and sends it on the connection it is given.
    /// </summary>
    public class TipVrstaDok
    {
        /// <summary>
        /// Doubles every single quote so the value can be placed between quotes in the SQL text and
        /// a quote inside it reads as a quote character, not as the end of the literal; for example
        /// O'Neil becomes O''Neil. A null value is returned unchanged, and concatenating it adds
        /// nothing, so the literal ends up as ''.
        /// </summary>
        private static string Navodnici(string vrednost)
        {
            return vrednost == null ? vrednost : vrednost.Replace("'", "''");
        }

        /// <summary>
        /// Turns a numeric argument into a bare SQL number: TryParse with default styles accepts
        /// optional surrounding whitespace and a sign, so " 42" gives 42 and "-5" gives -5. Empty,
        /// null, non-numeric or out-of-range text gives the word null, which is placed into the SQL
        /// unquoted.
        /// </summary>
        private static string Broj(string vrednost)
        {
            long broj;
            if (long.TryParse(vrednost, out broj))
                return broj.ToString(System.Globalization.CultureInfo.InvariantCulture);
            return "null";
        }

        #region public static DataSet TipDokumenta(dbConn, sifra, naziv, sifapl)
        /// <summary>
        /// DataSet TipDokumenta(dbConn, sifra, naziv, sifapl)
        /// </summary>
        /// <param name="dbConn"></param>
        /// <param name="sifra"></param>
        /// <param name="naziv"></param>
        /// <param name="sifapl"></param>
        /// <returns></returns>
        public static DataSet TipDokumenta(System.Data.Odbc.OdbcConnection dbConn, string sifra = "", string naziv = "",string sifapl="")
        {
            // Lookup of tipdok rows, narrowed by code, name and an application code. Each filter
            // argument must be non-null; an empty string means that filter is left out, and with
            // no filters all rows are returned.
            string dbCommand = "select tipdok.sifra, tipdok.naziv, tipdok.formatbroja from dba.tipdok ";
            string sqlUslov = "";

            if (sifra != "")
            {

                // Whichever filter is added first opens the clause with where, and each later one
                // joins with and, so the conditions can be combined in any way.
                if (sqlUslov == "")
                    sqlUslov = " where ";
                else
                    sqlUslov += " and ";

                // A percent sign at the start or end switches to like and adds one more percent at
                // the end. So "%AB" becomes like '%AB%' and matches AB anywhere, "AB%" becomes
                // like 'AB%%', and plain "AB" stays an exact match.
                if (sifra[0].ToString() == "%" || sifra[sifra.Length - 1].ToString() == "%")
                    sqlUslov += "tipdok.sifra like '" + Navodnici(sifra) + "%'";

                else
                    sqlUslov += "tipdok.sifra = '" + Navodnici(sifra) + "'";
            }

            if (naziv != "")
            {

                if (sqlUslov == "")
                    sqlUslov = " where ";
                else
                    sqlUslov += " and ";

                if (naziv[0].ToString() == "%" || naziv[naziv.Length - 1].ToString() == "%")
                    sqlUslov += " tipdok.naziv like '" + Navodnici(naziv) + "%'";
                else
                    sqlUslov += " tipdok.naziv = '" + Navodnici(naziv) + "'";
            }
            if (sifapl != "")
            {

                if (sqlUslov == "")
                    sqlUslov = " where ";
                else
                    sqlUslov += " and ";

                // Keeps a type only if a program_tipdok link ties it to a program whose sifra
                // equals sifapl; exists does not add duplicate rows when several links match.
                sqlUslov +=" exists(select 1 from dba.program_tipdok join dba.program on program_tipdok.programsk=program.programsk where tipdok.tipdoksk=program_tipdok.tipdoksk and program.sifra='"+ Navodnici(sifapl)+"')";
            }
            // The closing semicolon is added even when no filter was built, giving the bare select
            // followed by a semicolon.
            dbCommand += sqlUslov + ";";

            // The exact SQL is logged before it is run, so the log shows the statement whether or
            // not the fetch then succeeds.
            Alnenor.MIVORIA.DBService.DBData.UpisiUDBLog(dbConn, dbCommand);
            DataSet in_ds = Alnenor.MIVORIA.DBService.DBData.UzmiDataSet(dbConn, dbCommand);
            return in_ds;
        }
        #endregion
        #region public static DataSet VrstaDokumenta(dbConn, tipdok, naziv, prefix, sufix)
        /// <summary>
        /// DataSet VrstaDokumenta(dbConn, tipdok, naziv, prefix, sufix)
        /// </summary>
        /// <param name="dbConn"></param>
        /// <param name="tipdok"></param>
        /// <param name="naziv"></param>
        /// <param name="prefix"></param>
        /// <param name="sufix"></param>
        /// <returns></returns>
        public static DataSet VrstaDokumenta(System.Data.Odbc.OdbcConnection dbConn, string tipdok = "",string naziv = "", string prefix = "", string sufix = "")
        {
            // Lists document kinds with the code of their type and returns vrstadoksk under the
            // alias ID; the inner join leaves out kinds whose tipdoksk has no tipdok row.
            string dbCommand = "select tipdok.sifra, vrstadok.naziv, vrstadok.brojbpref, vrstadok.brojbsuf, vrstadok.vrstadoksk ID  \r\n                                from dba.vrstadok join dba.tipdok on vrstadok.tipdoksk=tipdok.tipdoksk ";
            string sqlUslov = "";

            if (tipdok != "")
            {

                if (sqlUslov == "")
                    sqlUslov = " where ";
                else
                    sqlUslov += " and ";

                        // Unlike the name filter, the type code is always compared exactly; a
                        // percent sign here is matched as a literal character.
                        sqlUslov += "tipdok.sifra='" + Navodnici(tipdok) + "'";
            }

            if (naziv != "")
            {

                if (sqlUslov == "")
                    sqlUslov = " where ";
                else
                    sqlUslov += " and ";

                // Same pattern rule as elsewhere: a leading or trailing percent turns the test
                // into like with an extra trailing percent.
                if (naziv[0].ToString() == "%" || naziv[naziv.Length - 1].ToString() == "%")
                    sqlUslov += " vrstadok.naziv like '" + Navodnici(naziv) + "%'";
                else
                    sqlUslov += " vrstadok.naziv = '" + Navodnici(naziv) + "'";
            }

            // Prefix and suffix are exact matches on brojbpref and brojbsuf; both together pick
            // out kinds with that exact number format.
            if (prefix != "")
            {

                if (sqlUslov == "")
                    sqlUslov = " where ";
                else
                    sqlUslov += " and ";

                sqlUslov += " vrstadok.brojbpref='" + Navodnici(prefix) + "'";
            }

            if (sufix != "")
            {

                if (sqlUslov == "")
                    sqlUslov = " where ";
                else
                    sqlUslov += " and ";

                sqlUslov += " vrstadok.brojbsuf='" + Navodnici(sufix) + "'";
            }
            dbCommand += sqlUslov + ";";

            Alnenor.MIVORIA.DBService.DBData.UpisiUDBLog(dbConn, dbCommand);
            DataSet in_ds = Alnenor.MIVORIA.DBService.DBData.UzmiDataSet(dbConn, dbCommand);
            return in_ds;
        }
        #endregion
        #region public static DataSet InitPodVrsteDok(dbConn, prefvrstedok)
        /// <summary>
        /// DataSet InitPodVrsteDok(dbConn, prefvrstedok)
        /// </summary>
        /// <param name="dbConn"></param>
        /// <param name="prefvrstedok"></param>
        /// <returns></returns>
        public static DataSet InitPodVrsteDok(System.Data.Odbc.OdbcConnection dbConn, string prefvrstedok = "")
        {
            // Returns the default settings stored for document kinds whose brojbpref equals the
            // prefix. With the default empty prefix the test is brojbpref = '', so only kinds with
            // an empty prefix match. If more than one kind has the same prefix, the result holds a
            // row for each of them.
            string dbCommand = "select initpodvrstedok.valutask, initpodvrstedok.kreator, initpodvrstedok.magacin, initpodvrstedok.agentprodaje,\r\n                                initpodvrstedok.cb, initpodvrstedok.kojatarifa, initpodvrstedok.cassas, initpodvrstedok.rokplacanja, \r\n                                initpodvrstedok.nacinplacanja, initpodvrstedok.nacinisporuke, initpodvrstedok.rokisporuke, \r\n                                initpodvrstedok.paritetisporuke, initpodvrstedok.zaduzujez, initpodvrstedok.zaduzujer, \r\n                                initpodvrstedok.rokrezervacije, initpodvrstedok.aktivan, initpodvrstedok.primalac, \r\n                                initpodvrstedok.iznosavansa, initpodvrstedok.procenatavansa, initpodvrstedok.garantnirok, \r\n                                initpodvrstedok.nabavka, initpodvrstedok.valutap, initpodvrstedok.popdvpozoo, initpodvrstedok.kurirskasluzba, \r\n                                initpodvrstedok.vozacradnik, initpodvrstedok.vozac, initpodvrstedok.vozacime, initpodvrstedok.voziloregbroj, \r\n                                initpodvrstedok.vozacbrlk from dba.initpodvrstedok \r\n                                join dba.vrstadok on initpodvrstedok.vrstadoksk=vrstadok.vrstadoksk where vrstadok.brojbpref='" +
                                Navodnici(prefvrstedok) + "';";


            Alnenor.MIVORIA.DBService.DBData.UpisiUDBLog(dbConn, dbCommand);
            DataSet in_ds = Alnenor.MIVORIA.DBService.DBData.UzmiDataSet(dbConn, dbCommand);
            return in_ds;
        }
        #endregion


        /// <summary>
        /// DataSet PodaciSredPlac(dbConn, sifra, naziv)
        /// </summary>
        /// <param name="dbConn"></param>
        /// <param name="sifra"></param>
        /// <param name="naziv"></param>
        /// <returns></returns>
        public static DataSet PodaciSredPlac(System.Data.Odbc.OdbcConnection dbConn, string sifra = "", string naziv = "")
        {
            string dbCommand;
            string sqlUslov = "";

            // The base where already filters on preko 'B', so each added condition starts with
            // and, without the first-condition check used in TipDokumenta.
            dbCommand = "select sredplac.sredplacsk ID, sredplac.sifra, sredplac.naziv from dba.sredplac where sredplac.preko='B' ";

            if (sifra != "")
            {
                // Example: sifra "1%" produces and sredplac.sifra like '1%%', which matches codes
                // starting with 1.
                if (sifra[0].ToString() == "%" || sifra[sifra.Length - 1].ToString() == "%")
                    sqlUslov += " and sredplac.sifra like '" + Navodnici(sifra) + "%'";

                else
                    sqlUslov += " and sredplac.sifra = '" + Navodnici(sifra) + "'";
            }

            if (naziv != "")
            {
                if (naziv[0].ToString() == "%" || naziv[naziv.Length - 1].ToString() == "%")
                    sqlUslov += " and sredplac.naziv like '" + Navodnici(naziv) + "%'";
                else
                    sqlUslov += " and sredplac.naziv = '" + Navodnici(naziv) + "'";
            }

            dbCommand += sqlUslov + ";";

            Alnenor.MIVORIA.DBService.DBData.UpisiUDBLog(dbConn, dbCommand);
            DataSet in_ds = Alnenor.MIVORIA.DBService.DBData.UzmiDataSet(dbConn, dbCommand);
            return in_ds;
        }
        /// <summary>
        /// DataSet PodaciValuta(dbConn, oznaka, naziv)
        /// </summary>
        /// <param name="dbConn"></param>
        /// <param name="oznaka"></param>
        /// <param name="naziv"></param>
        /// <returns></returns>
        public static DataSet PodaciValuta(System.Data.Odbc.OdbcConnection dbConn, string oznaka = "", string naziv = "")
        {
            string dbCommand;
            string sqlUslov = "";

            // Lists currencies with the region name from dba.podr (null when no region matches),
            // using readable column aliases. The condition valutask is not null is there so each
            // optional filter can start with and.
            dbCommand = "select valuta.valutask ID, valuta.podrsk podrID, (select podr.naziv from dba.podr where podr.podrsk=valuta.podrsk) Podrucje,\r\n                            valuta.oznaka Oznaka, valuta.naziv Naziv, valuta.JedM JedM, \r\n                            valuta.boznaka BOznaka, valuta.jedan Jedan, valuta.dva Dva, valuta.pet Pet, valuta.glavna Glavna, valuta.mz MZ, \r\n                            valuta.sluzbeninaziv SluzbeniNaziv, valuta.intoznaka IntOznaka from dba.valuta where valutask is not null ";

            if (oznaka != "")
            {
                // Code and name filters follow the same rule: a percent at either end means like
                // with a percent appended, otherwise an exact match.
                if (oznaka[0].ToString() == "%" || oznaka[oznaka.Length - 1].ToString() == "%")
                    sqlUslov += " and valuta.oznaka like '" + Navodnici(oznaka) + "%'";

                else
                    sqlUslov += " and valuta.oznaka = '" + Navodnici(oznaka) + "'";
            }

            if (naziv != "")
            {
                if (naziv[0].ToString() == "%" || naziv[naziv.Length - 1].ToString() == "%")
                    sqlUslov += " and valuta.naziv like '" + Navodnici(naziv) + "%'";
                else
                    sqlUslov += " and valuta.naziv = '" + Navodnici(naziv) + "'";
            }

            dbCommand += sqlUslov + ";";

            Alnenor.MIVORIA.DBService.DBData.UpisiUDBLog(dbConn, dbCommand);
            DataSet in_ds = Alnenor.MIVORIA.DBService.DBData.UzmiDataSet(dbConn, dbCommand);
            return in_ds;
        }

        #region public static DataSet DashBoardIzvestaj(dbConn, un)
        /// <summary>
        /// DataSet DashBoardIzvestaj(System.Data.Odbc.OdbcConnection dbConn, string un)
        /// </summary>
        /// <param name="dbConn"></param>
        /// <param name="un"></param>
        /// <returns></returns>
        public static DataSet DashBoardIzvestaj(System.Data.Odbc.OdbcConnection dbConn, string un = "")
        {
            // Reads the report settings saved for one username. The default empty username
            // compares with '' and returns only rows stored with an empty username.
            string dbCommand = "select naziv, opis, nadan, period, datumod, datumdo, prodnab, kojacena from dba.dashboardizvestaj where username = '"+Navodnici(un)+"';";

            Alnenor.MIVORIA.DBService.DBData.UpisiUDBLog(dbConn, dbCommand);
            DataSet in_ds = Alnenor.MIVORIA.DBService.DBData.UzmiDataSet(dbConn, dbCommand);
            return in_ds;
        }
        #endregion
        #region public static DataSet Dazbine(dbConn, GrupaDazbSifra, Datum, PodrucjeNaziv, OblastPoslovanjaSifra)
        /// <summary>
        /// DataSet Dazbine(dbConn, GrupaDazbSifra, Datum, PodrucjeNaziv, OblastPoslovanjaSifra)
        /// </summary>
        /// <param name="dbConn"></param>
        /// <param name="GrupaDazbSifra"></param>
        /// <param name="Datum"></param>
        /// <param name="PodrucjeNaziv"></param>
        /// <param name="OblastPoslovanjaSifra"></param>
        /// <returns></returns>
        public static DataSet Dazbine(System.Data.Odbc.OdbcConnection dbConn,string GrupaDazbSifra="", string Datum = "", string PodrucjeNaziv = "", string OblastPoslovanjaSifra = "")
        {
            // Joins levy kinds, levies, rates, tariffs, levy groups and business areas with key
            // joins, so the database picks the join columns from its declared foreign keys. Region
            // and unit names come from scalar subqueries, and where 1=1 lets each filter start
            // with and.
            string dbCommand = "select vrstadazb.sifra VrstaDazbineSifra, vrstadazb.naziv VrstaDazbineNaziv, dazb.sifra DazbinaSifra, dazb.naziv DazbinaNaziv, stopadazb.granica StopaDazbineGranica, stopadazb.iznos StopaDazbineIznos, stopadazb.naplacujese StopaDazbineNaplacujeSe, stopadazb.placenpriulazu StopaDazbinePlacenPriUlazu, (select jedm.oznaka from dba.jedm where jedm.jedmsk=stopadazb.jedmsk) JDM, stopadazb.oslobodjenje StopaDazbineOslobodjenje, stopadazb.fiksiznos StopaDazbineFiksniIznos, stopadazb.pdv StopaDazbinePDV, (select podr.naziv from dba.podr where podr.podrsk=tarifa.podrsk) TarifaPodrucje, tarifa.datum TarifaDatum, grupadazb.sifra GrupaDazbinaSifra, grupadazb.naziv GrupaDazbinaNaziv, SF_PDVRedOpis(grupadazb.pdvred) GrupaDazbinaPDVRedosled, grupadazb.parametrikase GrupaDazbinaParametriKase, oblposl.sifra OblastPoslovanjaSifra, oblposl.naziv OblasPoslovanjaNaziv from dba.vrstadazb key join dba.dazb key join dba.stopadazb key join dba.tarifa key join dba.grupadazb key join dba.oblposl where 1=1 ";
            string sqlUslov = "";

            if (GrupaDazbSifra != "")
            {

                // Group-code filter: "%" at either end gives like with a trailing percent added,
                // otherwise the code must match exactly.
                if (GrupaDazbSifra[0].ToString() == "%" || GrupaDazbSifra[GrupaDazbSifra.Length - 1].ToString() == "%")
                    sqlUslov += " and grupadazb.sifra like '" + Navodnici(GrupaDazbSifra) + "%'";

                else
                    sqlUslov += " and grupadazb.sifra = '" + Navodnici(GrupaDazbSifra) + "'";
            }
            // Keeps, for each group and region, only the tariff whose date is the latest one not
            // after Datum. With tariffs dated on days 1, 10 and 20 and Datum on day 15, the day-10
            // tariff is kept. Datum is passed as quoted text, so the database must be able to read
            // it as a date.
            if (Datum != "")
                sqlUslov += " and tarifa.tarifask=(select t.tarifask from dba.tarifa t where t.grupadazbsk=grupadazb.grupadazbsk and t.podrsk=tarifa.podrsk and t.datum=(select max(tt.datum) from dba.tarifa tt where tt.grupadazbsk=grupadazb.grupadazbsk and tt.podrsk=tarifa.podrsk and tt.datum<= '" + Navodnici(Datum) + "'))";
            if (PodrucjeNaziv != "")
            {
                // Filters on the select-list alias TarifaPodrucje, the subquery that gives the
                // tariff's region name, instead of on a table column.
                if (PodrucjeNaziv[0].ToString() == "%" || PodrucjeNaziv[PodrucjeNaziv.Length - 1].ToString() == "%")
                    sqlUslov += " and TarifaPodrucje like '" + Navodnici(PodrucjeNaziv) + "%'";

                else
                    sqlUslov += " and TarifaPodrucje = '" + Navodnici(PodrucjeNaziv) + "'";
            }
            if (OblastPoslovanjaSifra != "")
            {
                // Business-area code uses the same like-or-equals rule as the group code.
                if (OblastPoslovanjaSifra[0].ToString() == "%" || OblastPoslovanjaSifra[OblastPoslovanjaSifra.Length - 1].ToString() == "%")
                    sqlUslov += " and oblposl.sifra like '" + Navodnici(OblastPoslovanjaSifra) + "%'";

                else
                    sqlUslov += " and oblposl.sifra = '" + Navodnici(OblastPoslovanjaSifra) + "'";
            }

            dbCommand += sqlUslov + ";";

            Alnenor.MIVORIA.DBService.DBData.UpisiUDBLog(dbConn, dbCommand);
            DataSet in_ds = Alnenor.MIVORIA.DBService.DBData.UzmiDataSet(dbConn, dbCommand);
            return in_ds;
        }
        #endregion
        #region public static DataSet Jezici(dbConn, sifra, naziv, zemlja)
        /// <summary>
        /// DataSet Jezici(dbConn, sifra, naziv, zemlja)
        /// </summary>
        /// <param name="dbConn"></param>
        /// <param name="sifra"></param>
        /// <param name="naziv"></param>
        /// <param name="zemlja"></param>
        /// <returns></returns>
        public static DataSet Jezici(System.Data.Odbc.OdbcConnection dbConn, string sifra = "", string naziv = "",string zemlja="")
        {
            // Lists languages with the country name from dba.podr as an unnamed third column;
            // where 1=1 allows every filter to start with and.
            string dbCommand = "select jezik.sifra, jezik.naziv, (select podr.naziv from dba.podr where podr.podrsk=jezik.zemlja) from dba.jezik where 1=1 ";
            string sqlUslov = "";

            if (sifra != "")
            {

                if (sifra[0].ToString() == "%" || sifra[sifra.Length - 1].ToString() == "%")
                    sqlUslov += " and jezik.sifra like '" + Navodnici(sifra) + "%'";

                else
                    sqlUslov += " and jezik.sifra = '" + Navodnici(sifra) + "'";
            }

            if (naziv != "")
            {

                if (naziv[0].ToString() == "%" || naziv[naziv.Length - 1].ToString() == "%")
                        sqlUslov += " and jezik.naziv like '" + Navodnici(naziv) + "%'";
                    else
                        sqlUslov += " and jezik.naziv = '" + Navodnici(naziv) + "'";
            }
            if (zemlja != "")
            {

                // The country is matched by name through an exists on dba.podr, so a language with
                // no matching podr row drops out whenever this filter is used.
                if (zemlja[0].ToString() == "%" || zemlja[zemlja.Length - 1].ToString() == "%")
                    sqlUslov += " and exists(select 1 from dba.podr where podr.podrsk=jezik.zemlja and podr.naziv like '" + Navodnici(zemlja) + "%')";
                else
                    sqlUslov += " and exists(select 1 from dba.podr where podr.podrsk=jezik.zemlja and podr.naziv = '" + Navodnici(zemlja) + "')";
            }
            dbCommand += sqlUslov + ";";

            Alnenor.MIVORIA.DBService.DBData.UpisiUDBLog(dbConn, dbCommand);
            DataSet in_ds = Alnenor.MIVORIA.DBService.DBData.UzmiDataSet(dbConn, dbCommand);
            return in_ds;
        }
        #endregion

        /// <summary>
        /// Lists the price-list types linked through cenzadok to document kinds with the given
        /// prefix, ordered by cenzadok.prioritet. Smer 'E' is shown as Dobavljač, and any other
        /// value, including null, as Kupac.
        /// </summary>
        public static DataSet DajCenovnikeZaVrstuDok(System.Data.Odbc.OdbcConnection dbConn, string prefiks = "")
        {
            string dbCommand = "select tipcen.sifra, tipcen.naziv, if cenzadok.smer='E' then 'Dobavljač' else 'Kupac' endif smer, cenzadok.prioritet, cenzadok.autogen, cenzadok.FormiraCeoCenovnik,  \r\n                           cenzadok.cenovniksk  from dba.tipcen key join dba.cenzadok key join dba.vrstadok where vrstadok.brojbpref='"+Navodnici(prefiks)+"' order by cenzadok.prioritet;";


            Alnenor.MIVORIA.DBService.DBData.UpisiUDBLog(dbConn, dbCommand);
            DataSet in_ds = Alnenor.MIVORIA.DBService.DBData.UzmiDataSet(dbConn, dbCommand);
            return in_ds;
        }


        #region public static string UbaciWebDashboardKorisnik(dbConn, pib, username, lozinka, ipadresa, rola)
        /// <param name="dbConn"></param>
        /// <param name="pib"></param>
        /// <param name="username"></param>
        /// <param name="lozinka"></param>
        /// <param name="ipadresa"></param>
        /// <param name="rola"></param>
        /// <returns></returns>
        public static string UbaciWebDashboardKorisnik(System.Data.Odbc.OdbcConnection dbConn,string pib, string username, string lozinka, string ipadresa, string rola)
        {
            string storeFx = string.Empty;
            object odg = null;
            // Real call with every text argument quoted and escaped; it is sent to the database
            // only if the check below passes.
            string dbCommand = "select SF_WSUbaciWebDashboardKorisnik('" + Navodnici(pib) + "', '" + Navodnici(username) + "', '" + Navodnici(lozinka) + "', '" + Navodnici(ipadresa) + "', '" + Navodnici(rola) + "') from sys.dummy;";
            // Same call with the password replaced by *** so that the log does not hold it; only
            // this copy is written to the log.
            string logCommand = "select SF_WSUbaciWebDashboardKorisnik('" + Navodnici(pib) + "', '" + Navodnici(username) + "', '***', '" + Navodnici(ipadresa) + "', '" + Navodnici(rola) + "') from sys.dummy;";
            Alnenor.MIVORIA.DBService.DBData.UpisiUDBLog(dbConn, logCommand);

            /* Nedozvoljena sintaksa  */
            if (Alnenor.MIVORIA.DBService.DBData.ProveriInsDelUpd(dbCommand))
            {
                // Returned when ProveriInsDelUpd reports true for the full command text; nothing
                // is sent to the database.
                return "Nedozvoljeni argumenti !!!";
            }
            else
            {
                try
                {
                    // The stored function is called as a one-row scalar select from sys.dummy. Its
                    // value is turned into a string. If the value is null, ToString throws and the
                    // catch below returns that exception's message.
                    odg = Alnenor.MIVORIA.DBService.DBData.UzmiScalar(dbConn, dbCommand);
                    storeFx = odg.ToString();

                }
                catch (Exception ex)
                {
                    // Errors are not passed on: the exception message is returned in place of a
                    // result, so callers cannot tell from the type alone whether the call
                    // succeeded.
                    storeFx = ex.Message;

                }
                return storeFx;
            }
        }
        #endregion

        #region public static string AzurWebDashboardKorisnik(dbConn, korisniksk, username, lozinka, tipazur)
        /// <param name="dbConn"></param>
        /// <param name="korisniksk"></param>
        /// <param name="username"></param>
        /// <param name="lozinka"></param>
        /// <param name="tipazur"></param>
        /// <returns></returns>
        public static string AzurWebDashboardKorisnik(System.Data.Odbc.OdbcConnection dbConn, string korisniksk,string username,string lozinka, string tipazur)
        {
            string storeFx = string.Empty;
            object odg = null;
            // korisniksk goes through Broj, so non-numeric text is passed to the function as null;
            // username, password and tipazur are quoted and escaped.
            string dbCommand = "select SF_WSAzurWebDashboardKorisnik(" + Broj(korisniksk) + ", '" + Navodnici(username) + "', '" + Navodnici(lozinka) + "', '" + Navodnici(tipazur) + "') from sys.dummy;";
            // Log copy with the password masked as ***, written before the ProveriInsDelUpd check,
            // so refused calls are logged too.
            string logCommand = "select SF_WSAzurWebDashboardKorisnik(" + Broj(korisniksk) + ", '" + Navodnici(username) + "', '***', '" + Navodnici(tipazur) + "') from sys.dummy;";
            Alnenor.MIVORIA.DBService.DBData.UpisiUDBLog(dbConn, logCommand);

            /* Nedozvoljena sintaksa  */
            if (Alnenor.MIVORIA.DBService.DBData.ProveriInsDelUpd(dbCommand))
            {
                // Refused calls return this text without calling the function.
                return "Nedozvoljeni argumenti !!!";
            }
            else
            {
                try
                {
                    // The single scalar result of the function becomes the return value; a null
                    // result or a database error comes back as an exception message instead.
                    odg = Alnenor.MIVORIA.DBService.DBData.UzmiScalar(dbConn, dbCommand);
                    storeFx = odg.ToString();

                }
                catch (Exception ex)
                {
                    storeFx = ex.Message;

                }
                return storeFx;
            }
        }
        #endregion

        #region public static string UbaciWebDashboardIzvestaj(dbConn, naziv, metoda)
        /// <param name="dbConn"></param>
        /// <param name="naziv"></param>
        /// <param name="metoda"></param>
        /// <returns></returns>
        public static string UbaciWebDashboardIzvestaj(System.Data.Odbc.OdbcConnection dbConn, string naziv, string metoda)
        {
            string storeFx = string.Empty;
            object odg = null;
            // No argument here is masked, so the full command is logged as is, before the
            // ProveriInsDelUpd check.
            string dbCommand = "select SF_WSUbaciWebDashboardIzvestaj('" + Navodnici(naziv) + "', '" + Navodnici(metoda) + "') from sys.dummy;";
            Alnenor.MIVORIA.DBService.DBData.UpisiUDBLog(dbConn, dbCommand);

            /* Nedozvoljena sintaksa  */
            if (Alnenor.MIVORIA.DBService.DBData.ProveriInsDelUpd(dbCommand))
            {
                return "Nedozvoljeni argumenti !!!";
            }
            else
            {
                try
                {
                    // Same pattern as the other write calls: a scalar select of the stored
                    // function whose value or exception message is returned as text.
                    odg = Alnenor.MIVORIA.DBService.DBData.UzmiScalar(dbConn, dbCommand);
                    storeFx = odg.ToString();

                }
                catch (Exception ex)
                {
                    storeFx = ex.Message;

                }
                return storeFx;
            }
        }
        #endregion

        #region public static string UbaciWebDashboardIzvestajiKorisnika(dbConn, korisniksk, izvestajsk)
        /// <param name="dbConn"></param>
        /// <param name="korisniksk"></param>
        /// <param name="izvestajsk"></param>
        /// <returns></returns>
        public static string UbaciWebDashboardIzvestajiKorisnika(System.Data.Odbc.OdbcConnection dbConn, string korisniksk, string izvestajsk)
        {
            string storeFx = string.Empty;
            object odg = null;
            // Both keys go through Broj. Either one that is not a valid integer reaches the
            // function as null, not as quoted text.
            string dbCommand = "select SF_WSUbaciWebDashboardIzvestajiKorisnika(" + Broj(korisniksk) + ", " + Broj(izvestajsk) + ") from sys.dummy;";
            Alnenor.MIVORIA.DBService.DBData.UpisiUDBLog(dbConn, dbCommand);

            /* Nedozvoljena sintaksa  */
            if (Alnenor.MIVORIA.DBService.DBData.ProveriInsDelUpd(dbCommand))
            {
                return "Nedozvoljeni argumenti !!!";
            }
            else
            {
                try
                {
                    // The result of the link call, or the error message, is returned as a string.
                    odg = Alnenor.MIVORIA.DBService.DBData.UzmiScalar(dbConn, dbCommand);
                    storeFx = odg.ToString();

                }
                catch (Exception ex)
                {
                    storeFx = ex.Message;

                }
                return storeFx;
            }
        }
        #endregion

        #region public static DataSet DajWebDashboardKorisnik(dbConn, korisniksk)
        /// <summary>
        /// DataSet DajWebDashboardKorisnik(dbConn, korisniksk)
        /// </summary>
        /// <param name="dbConn"></param>
        /// <param name="korisniksk"></param>
        /// <returns></returns>
        public static DataSet DajWebDashboardKorisnik(System.Data.Odbc.OdbcConnection dbConn, string korisniksk="")
        {
            // Reads one dashboard user by key, without the password column. With the default empty
            // key Broj gives null, and the comparison with null is never true, so the DataSet
            // holds an empty table.
            string dbCommand = "select DashboardKorisnikSK, PIB, Username, IPAdresa, Rola from dba.WebDashboardKorisnik where DashboardKorisnikSK = " + Broj(korisniksk) +";";

            Alnenor.MIVORIA.DBService.DBData.UpisiUDBLog(dbConn, dbCommand);
            DataSet in_ds = Alnenor.MIVORIA.DBService.DBData.UzmiDataSet(dbConn, dbCommand);
                
            return in_ds;
        }
        #endregion

        #region public static DataSet DajWebDashboardIzvestajeKorisnika(dbConn, korisniksk)
        /// <summary>
        /// DataSet DajWebDashboardIzvestajeKorisnika(dbConn, korisniksk)
        /// </summary>
        /// <param name="dbConn"></param>
        /// <param name="korisniksk"></param>
        /// <returns></returns>
        public static DataSet DajWebDashboardIzvestajeKorisnika(System.Data.Odbc.OdbcConnection dbConn, string korisniksk = "")
        {
            // Lists the names and methods of the reports linked to one dashboard user through key
            // joins over the link table. A missing or non-numeric key becomes null and returns no
            // rows.
            string dbCommand = "select WebDashboardIzvestaj.Naziv, WebDashboardIzvestaj.Metoda from dba.WebDashboardIzvestaj key join dba.WebDashboardIzvestajiKorisnika key join dba.WebDashboardKorisnik\r\n                        where WebDashboardKorisnik.DashboardKorisnikSK = "+ Broj(korisniksk)+";";

            Alnenor.MIVORIA.DBService.DBData.UpisiUDBLog(dbConn, dbCommand);
            DataSet in_ds = Alnenor.MIVORIA.DBService.DBData.UzmiDataSet(dbConn, dbCommand);
            return in_ds;
        }
        #endregion
    }
}
