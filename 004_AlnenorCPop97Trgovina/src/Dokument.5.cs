/*
 * Static helpers on the Dokument partial class that read stock, serial-number and contract data
 * into DataSets, or run server-side functions and procedures over an ODBC connection. Each query
 * method logs its SQL text through DBData.UpisiUDBLog before running it. Most methods build that
 * text by concatenation and escape text values with ZastitiNavodnike; DajStanjeSerBrojeva instead
 * binds positional ? parameters. The Azur*, Status* and FormirajFA* methods return a result
 * string, and errors raised while a statement executes come back as the text from
 * DBConnection.ObradiGresku. FormirajFAodPF chains four statements, feeding the key found by one
 * into the next.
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
        /// Poziva SP [SP_SerBrojArtiklaStanje]  
        /// </summary>
        /// <param name="dbConn">OdbcConnection</param>
        /// <param name="ZR">ZR (default = Z)</param>
        /// <param name="prokmag">prokmag (default = P)</param>
        /// <param name="prokknj">prokknj (default = P)</param>
        /// <param name="nadan">nadan (default = "")</param>
        /// <param name="bezstavke">bezstavke (default = "")</param>
        /// <param name="pomag">pomag (default = "N")</param>
        /// <param name="samosastanjem">samosastanjem (default = "D")</param>
        /// <param name="uslov">uslov (default = "")</param>
        public static DataSet DajStanjeSerBrojeva(OdbcConnection dbConn, string ZR = "", string prokmag = "", string prokknj = "",
                                                                       string nadan = "", string bezstavke = "", string pomag = "", 
                                                                                string samosastanjem = "", string uslov = "")
        {
            string komanda; // SP
            DataSet ds;

            // Empty strings mean "use the default", so a caller cannot pass an empty value for
            // these five; for example, ZR = "" is sent as "Z".
            if (ZR == "") { ZR = "Z"; };
            if (prokmag == "") { prokmag = "P"; };
            if (prokknj == "") { prokknj = "P"; };
            if (pomag == "") { pomag = "N"; };
            if (samosastanjem == "") { samosastanjem = "D"; };
            // Eight ? placeholders, bound in the order of the arguments to UzmiDataSet below.
            komanda = "call dba.SP_SerBrojArtiklaStanje(?,?,?,?,?,?,?,?);";
            DBData.UpisiUDBLog(dbConn, komanda);
            // Unlike the five values above, nadan, bezstavke and uslov have no text default: an
            // empty string is bound as DBNull, so the procedure receives SQL NULL rather than ''.
            ds = DBData.UzmiDataSet(dbConn, komanda, ZR, prokmag, prokknj, nadan == "" ? (object)DBNull.Value : nadan, bezstavke == "" ? (object)DBNull.Value : bezstavke, pomag, samosastanjem, uslov == "" ? (object)DBNull.Value : uslov);
            return ds;
        }

        /// <summary>
        /// DataSet svih SerBrojeva stavke dokumenta
        /// </summary>
        /// <param name="dbConn">OdbcConnection</param>
        /// <param name="idstavke">ID stavke (default = "")</param>
        /// <returns>DataSet svih SerBrojeva stavke</returns>
        public static DataSet SerijskiBrojeviStavke(OdbcConnection dbConn, string idstavke = "")
        {
            string komanda;
            DataSet ds;

            // The item key is escaped and quoted, so an empty idstavke matches rows whose
            // stavkaoperdoksk equals '' rather than every row.
            komanda = "SELECT serbrojartiklask IDSerBroja, broj SerBroj from dba.SerBrojArtikla where stavkaoperdoksk = '" + ZastitiNavodnike(idstavke) + "';";
            DBData.UpisiUDBLog(dbConn, komanda);
            ds = DBData.UzmiDataSet(dbConn, komanda);
            return ds;
        }


        /// <summary>
        /// DS stanje artikala po ugovoru 
        /// </summary>
        /// <param name="iddok">id ugovora (default = "")</param>
        /// <param name="prefvrstadok">pref. verzije ugovora (default = "")</param>
        /// <param name="broj">br. dok. (default = "")</param>
        /// <param name="oddatuma">od dat. (default = "")</param>
        /// <param name="dodatuma">do dat. (default = "")</param>
        /// <param name="IDKomitenta">ID kom. (default = "")</param>
        /// <param name="uslov">dodatni uslov (default = "")</param>
        /// <returns>DataSet stanja artikala po ugovoru</returns>
        public static DataSet StanjeArtPoUgovoru(OdbcConnection dbConn, string iddok = "", string prefvrstadok = "", string broj = "", 
                                                                 string oddatuma = "", string dodatuma = "", string IDKomitenta = "", string uslov = "")
        {
            string del1;
            string gSelect = "";
            // First branch of the union: one row per contract item for the article itself. RPM is
            // 'Proizvod' when the article has rows in strartikal as a parent (nadsk), otherwise
            // 'Roba'. izdato sums 'MIIIZDAT' documents whose pornalogu points to a document whose
            // pornalogu points to a document with pougovoru = this contract. predato sums
            // 'MUIPRED' documents linked by one pornalogu hop. otpremljeno sums 'MIEOTPREM'
            // documents that carry pougovoru directly. All three count only prokknj = 'P' and fall
            // back to 0 through coalesce.
            string uslov1 = "select d.operdoksk IDUG, d.brojdokb, d.datum, (select anal.sifra from dba.anal where anal.analsk=d.primalac) sifkup, " +
                                "(select anal.naziv from dba.anal where anal.analsk=d.primalac) nazkup, " +
                                "if exists(select 1 from dba.strartikal where nadsk=a.artikalsk) then 'Proizvod' else 'Roba' endif RPM, " +
                                "a.artikalsk IDArt, a.sifra sifart, a.naziv nazart, " +
                                "(select oznaka from dba.jedm where jedm.jedmsk=s.jedmsk) jdm, " +
                                "s.kol ugovoreno, " +
                                "(select coalesce(sum(stizd.kol),0) from dba.stavkaoperdok stizd key join dba.operdok izd join dba.operdok treb on izd.pornalogu=treb.operdoksk " +
                                "join dba.operdok rn on treb.pornalogu=rn.operdoksk where rn.pougovoru=d.operdoksk and stizd.artikalsk=a.artikalsk and izd.prokknj='P' and " +
                                "exists(select 1 from dba.vrstadok key join dba.tipdok where izd.vrstadoksk=vrstadok.vrstadoksk and tipdok.sifra='MIIIZDAT')) izdato," +
                                "(select coalesce(sum(stpred.kol),0) from dba.stavkaoperdok stpred key join dba.operdok pred join dba.operdok rn on pred.pornalogu=rn.OperDokSK " +
                                "where rn.pougovoru=d.operdoksk and stpred.artikalsk=a.artikalsk and pred.prokknj='P' and exists(select 1 from dba.vrstadok key join dba.tipdok " +
                                "where vrstadok.vrstadoksk=pred.vrstadoksk and tipdok.sifra='MUIPRED')) predato, " +
                                "(select coalesce(sum(stotp.kol),0) from dba.stavkaoperdok stotp key join dba.operdok otp where otp.pougovoru=d.operdoksk " +
                                "and stotp.artikalsk=a.artikalsk and exists(select 1 from dba.vrstadok key join dba.tipdok where vrstadok.vrstadoksk=otp.vrstadoksk " +
                                "and tipdok.sifra='MIEOTPREM') and otp.prokknj='P') otpremljeno " +
                                "from dba.artikal a key join dba.stavkaoperdok s key join dba.operdok d ";
            // Second branch: expands each contracted parent article a into its components k
            // through strartikal (nadsk to podsk). The contracted quantity is scaled by
            // str.formula; for example, 10 units with formula 2.5 give 25. The unit comes from
            // k.osnjedm, and the three sums are computed for the component's artikalsk.
            string uslov2 = "select d.operdoksk IDUG, d.brojdokb, d.datum, (select anal.sifra from dba.anal where anal.analsk=d.primalac) sifkup, " +
                                "(select anal.naziv from dba.anal where anal.analsk=d.primalac) nazkup, " +
                                "'Materijal' RPM, k.artikalsk IDArt, k.sifra sifart, k.naziv nazart, (select oznaka from dba.jedm where jedm.jedmsk=k.osnjedm) jdm, " +
                                "s.kol * str.formula ugovoreno, " +
                                "(select coalesce(sum(stizd.kol),0) from dba.stavkaoperdok stizd key join dba.operdok izd join dba.operdok treb on izd.pornalogu=treb.operdoksk " +
                                "join dba.operdok rn on treb.pornalogu=rn.operdoksk where rn.pougovoru=d.operdoksk and stizd.artikalsk=k.artikalsk and izd.prokknj='P' and " +
                                "exists(select 1 from dba.vrstadok key join dba.tipdok where izd.vrstadoksk=vrstadok.vrstadoksk and tipdok.sifra='MIIIZDAT')) izdato, " +
                                "(select coalesce(sum(stpred.kol),0) from dba.stavkaoperdok stpred key join dba.operdok pred join dba.operdok rn on pred.pornalogu=rn.OperDokSK " +
                                "where rn.pougovoru=d.operdoksk and stpred.artikalsk=k.artikalsk and pred.prokknj='P' and exists(select 1 from dba.vrstadok key join dba.tipdok " +
                                "where vrstadok.vrstadoksk=pred.vrstadoksk and tipdok.sifra='MUIPRED')) predato, " +
                                "(select coalesce(sum(stotp.kol),0) from dba.stavkaoperdok stotp key join dba.operdok otp where otp.pougovoru=d.operdoksk " +
                                "and stotp.artikalsk=k.artikalsk and exists(select 1 from dba.vrstadok key join dba.tipdok where vrstadok.vrstadoksk=otp.vrstadoksk " +
                                "and tipdok.sifra='MIEOTPREM') and otp.prokknj='P') otpremljeno " +
                                "from dba.artikal k join dba.strartikal str on str.podsk=k.artikalsk join dba.artikal a on a.artikalsk=str.nadsk " +
                                "key join dba.stavkaoperdok s key join dba.operdok d ";
            // Both branches are limited to documents whose type belongs to tipdok 'PRUGOVORK'.
            // where2 also requires the parent article to have components, so the join through
            // strartikal has rows.
            string where1 = "exists(select 1 from dba.vrstadok key join dba.tipdok where d.vrstadoksk=vrstadok.vrstadoksk and tipdok.sifra='PRUGOVORK')";
            string where2 = "exists(select 1 from dba.vrstadok key join dba.tipdok where d.vrstadoksk=vrstadok.vrstadoksk and tipdok.sifra='PRUGOVORK') and " +
                                "exists(select 1 from dba.strartikal where nadsk=a.artikalsk) ";
            DataSet ds;

            // Escaping only doubles quotes and backslashes and leaves % untouched, so the wildcard
            // checks below still see the caller's % signs.
            prefvrstadok = ZastitiNavodnike(prefvrstadok);
            broj = ZastitiNavodnike(broj);
            oddatuma = ZastitiNavodnike(oddatuma);
            dodatuma = ZastitiNavodnike(dodatuma);
            // Every filter is added to both where clauses, so the two branches of the union always
            // cover the same set of documents.
            if (iddok != "")
            {
                where1 = where1 + " and d.operdoksk='" + ZastitiNavodnike(iddok) + "'";
                where2 = where2 + " and d.operdoksk='" + ZastitiNavodnike(iddok) + "'";
            };
            if (prefvrstadok != "")
            {
                // A leading or trailing % switches to LIKE and appends one more %. For example,
                // "%AB" becomes like '%AB%', and "AB%" becomes like 'AB%%', which behaves as a
                // prefix match. Without a % the match is exact.
                if ((prefvrstadok[0].ToString() == "%") || (prefvrstadok[prefvrstadok.Length - 1].ToString() == "%"))
                {
                    where1 = where1 + " and exists(select 1 from dba.vrstadok where vrstadok.vrstadoksk=d.vrstadoksk and vrstadok.brojbpref like '" + prefvrstadok + "%')";
                    where2 = where2 + " and exists(select 1 from dba.vrstadok where vrstadok.vrstadoksk=d.vrstadoksk and vrstadok.brojbpref like '" + prefvrstadok + "%')";
                }
                else
                {
                    where1 = where1 + " and exists(select 1 from dba.vrstadok where vrstadok.vrstadoksk=d.vrstadoksk and vrstadok.brojbpref='" + prefvrstadok + "')";
                    where2 = where2 + " and exists(select 1 from dba.vrstadok where vrstadok.vrstadoksk=d.vrstadoksk and vrstadok.brojbpref='" + prefvrstadok + "')";
                };
            };
            if (broj != "")
            {
                if ((broj[0].ToString() == "%") || (broj[broj.Length - 1].ToString() == "%"))
                {
                    where1 = where1 + " and d.brojdokb like '" + broj + "%'";
                    where2 = where2 + " and d.brojdokb like '" + broj + "%'";
                }
                else
                {
                    where1 = where1 + " and d.brojdokb = '" + broj + "'";
                    where2 = where2 + " and d.brojdokb = '" + broj + "'";
                };
            };
            // Both date bounds are inclusive and go through the database's date() conversion, so
            // the accepted text format is whatever that function parses.
            if (oddatuma != "")
            {
                where1 = where1 + " and d.Datum >= date('" + oddatuma + "')";
                where2 = where2 + " and d.Datum >= date('" + oddatuma + "')";
            };
            if (dodatuma != "")
            {
                where1 = where1 + " and d.Datum <= date('" + dodatuma + "')";
                where2 = where2 + " and d.Datum <= date('" + dodatuma + "')";
            };
            if (IDKomitenta != "")
            {
                where1 = where1 + " and d.primalac = '" + ZastitiNavodnike(IDKomitenta) + "'";
                where2 = where2 + " and d.primalac = '" + ZastitiNavodnike(IDKomitenta) + "'";
            };
            // uslov is inserted as given, wrapped in parentheses. It must be a boolean SQL
            // expression valid in both branches, so it can safely refer to aliases d, a and s,
            // which both branches define.
            if (uslov != "")
            {
                where1 = where1 + " and (" + uslov + ")";
                where2 = where2 + " and (" + uslov + ")";
            };
            del1 = gSelect;
            // gSelect starts empty, so del1 adds nothing. UNION without ALL removes rows that are
            // identical across both branches.
            gSelect = del1 + uslov1 + " where " + where1 + " union " + uslov2 + " where " + where2 + ";";
            DBData.UpisiUDBLog(dbConn, gSelect);
            ds = DBData.UzmiDataSet(dbConn, gSelect);
            return ds;
        }

        /// <summary>
        /// Azurira dokument u pogledu vozila (samo osnovne akcije)
        /// </summary>
        /// <param name="IDdok">idoperdoksk (default = "")</param>
        /// <param name="sifvoz">sifra vozila (default = "")</param>
        /// <param name="imeiprezime">info (default = "")</param>
        /// <param name="regbroj">regbr (default = "")</param>
        /// <returns>vrednost dobijena funkcijom dba.sf_wsazurvoznadok</returns>
        public static string AzurVozNaDok(OdbcConnection dbConn, string IDdok = "", string sifvoz = "", string imeiprezime = "", string regbroj = "")
        {
            string gSelect;
            object data;
            string gRet;
            OdbcCommand myCmd;

            // Calls the scalar function once through sys.dummy, a one-row table, so ExecuteScalar
            // gets exactly one value. All four arguments are escaped and quoted, and empty ones
            // are passed as ''.
            gSelect = "select sf_wsazurvoznadok('" + ZastitiNavodnike(IDdok) + "', '" + ZastitiNavodnike(sifvoz) + "','" + ZastitiNavodnike(imeiprezime) + "','" + ZastitiNavodnike(regbroj) + "') from sys.dummy;";
            DBData.UpisiUDBLog(dbConn, gSelect);
            data = null;
            // When DBData.ProveriInsDelUpd returns true for the built text, nothing is executed,
            // and the caller gets the fixed message string instead of a result.
            if (DBData.ProveriInsDelUpd(gSelect) == true) { return "Nedozvoljeni argumenti !!!"; };
            myCmd = new OdbcCommand(gSelect);
            myCmd.Connection = dbConn;
            // The transaction is opened on the caller's connection, so that connection must
            // already be open.
            myCmd.Transaction = dbConn.BeginTransaction();
            try
            {
                // IDdok is reused as the result holder. If ExecuteScalar returns null, ToString
                // throws and the catch block supplies the error text instead.
                data = myCmd.ExecuteScalar();
                IDdok = data.ToString();
            }
            catch (Exception ex)
            {
                // The caller receives the text produced by DBConnection.ObradiGresku in place of
                // the function's result, so success and failure are both returned as plain
                // strings.
                IDdok = DBConnection.ObradiGresku(dbConn, ex);
                myCmd.Transaction.Rollback();
            }
            finally
            {
                if (myCmd.Transaction != null) { myCmd.Transaction.Commit(); };
            }
            gRet = IDdok;
            return gRet;
        }

        /// <summary>
        /// Azurira dokument u pogledu magacionera (samo osnovne akcije)
        /// </summary>
        /// <param name="IDdok">idoperdoksk (default = "")</param>
        /// <param name="sifmag">sifra magacionera (default = "")</param>
        /// <returns>vrednost dobijena funkcijom dba.sf_wsazurmagacioneranadok</returns>
        public static string AzurMagacioneraNaDok(OdbcConnection dbConn, string IDdok = "", string sifmag = "", string statusumag = "", string pakovao = "")
        {
            string gSelect;
            object data;
            string gRet;
            OdbcCommand myCmd;

            // Same flow as AzurVozNaDok, with the four escaped arguments passed to
            // sf_wsazurmagacioneranadok, and the result or error text returned through IDdok.
            gSelect = "select sf_wsazurmagacioneranadok('" + ZastitiNavodnike(IDdok) + "', '" + ZastitiNavodnike(sifmag) + "','" + ZastitiNavodnike(statusumag) + "','" + ZastitiNavodnike(pakovao) + "') from sys.dummy;";
            DBData.UpisiUDBLog(dbConn, gSelect);
            data = null;
            if (DBData.ProveriInsDelUpd(gSelect) == true) { return "Nedozvoljeni argumenti !!!"; };
            myCmd = new OdbcCommand(gSelect);
            myCmd.Connection = dbConn;
            myCmd.Transaction = dbConn.BeginTransaction();
            try
            {
                data = myCmd.ExecuteScalar();
                IDdok = data.ToString();
            }
            catch (Exception ex)
            {
                IDdok = DBConnection.ObradiGresku(dbConn, ex);
                myCmd.Transaction.Rollback();
            }
            finally
            {
                if (myCmd.Transaction != null) { myCmd.Transaction.Commit(); };
            }
            gRet = IDdok;
            return gRet;
        }

        /// <summary>
        /// Poziva funkciju dba.sf_wsstatusumagproddok
        /// </summary>
        /// <param name="ID">ID</param>
        public static string StatusUMagProdDok(OdbcConnection dbConn, string ID = "", string status = "")
        {
            string gSelect;
            object data;
            string gRet = string.Empty;
            OdbcCommand myCmd;

            // Same single-call, one-transaction pattern, with two escaped arguments. gRet starts
            // empty and receives either the function's value or the error text.
            gSelect = "select sf_wsstatusumagproddok('" + ZastitiNavodnike(ID) + "', '" + ZastitiNavodnike(status) + "') from sys.dummy;";
            DBData.UpisiUDBLog(dbConn, gSelect);
            data = null;
            if (DBData.ProveriInsDelUpd(gSelect) == true) { return "Nedozvoljeni argumenti !!!"; };
            myCmd = new OdbcCommand(gSelect);
            myCmd.Connection = dbConn;
            myCmd.Transaction = dbConn.BeginTransaction();
            try
            {
                data = myCmd.ExecuteScalar();
                gRet = data.ToString();
            }
            catch (Exception ex)
            {
                gRet = DBConnection.ObradiGresku(dbConn, ex);
                myCmd.Transaction.Rollback();
            }
            finally
            {
                if (myCmd.Transaction != null) { myCmd.Transaction.Commit(); };
            }
            return gRet;
        }

        /// <summary>
        /// Poziva funkciju dba.sf_wsstatusproddok
        /// </summary>
        /// <param name="ID">ID</param>
        public static string StatusProdDok(OdbcConnection dbConn, string ID = "", string status = "")
        {
            string gSelect;
            object data;
            string gRet = string.Empty;           
            OdbcCommand myCmd;

            // Same pattern as StatusUMagProdDok, but the function called is sf_wsstatusproddok.
            gSelect = "select sf_wsstatusproddok('" + ZastitiNavodnike(ID) + "', '" + ZastitiNavodnike(status) + "') from sys.dummy;";
            DBData.UpisiUDBLog(dbConn, gSelect);
            data = null;
            if (DBData.ProveriInsDelUpd(gSelect) == true) { return "Nedozvoljeni argumenti !!!"; };
            myCmd = new OdbcCommand(gSelect);
            myCmd.Connection = dbConn;
            myCmd.Transaction = dbConn.BeginTransaction();
            try
            {
                data = myCmd.ExecuteScalar();
                gRet = data.ToString();
            }
            catch (Exception ex)
            {
                gRet = DBConnection.ObradiGresku(dbConn, ex);
                myCmd.Transaction.Rollback();
            }
            finally
            {
                if (myCmd.Transaction != null) { myCmd.Transaction.Commit(); };
            }
            return gRet;
        }

        /// <summary>
        /// Builds an invoice from the contract whose brojdokb equals brojug and returns the
        /// function's value or error text. Returns the fixed message when DBData.ProveriInsDelUpd
        /// flags the statement.
        /// </summary>
        public static string FormirajFAodUG(OdbcConnection dbConn, string brojug = "", string vrstafa = "", string datum = "")
        {
            string gSelect;
            string gRet = string.Empty;
            object data = null;
            OdbcCommand myCmd;

            // The function is evaluated per matching operdok row, and ExecuteScalar keeps only the
            // first column of the first row. The invoice type is resolved from vrstafa through
            // vrstadok.brojbpref. The due date keeps the contract's payment term: if the
            // contract's valutap is 30 days after its datum, the passed date plus 30 days is sent.
            gSelect = "select sf_formirajfakturupougovoru(operdoksk, " +
                                                       "(select vrstadoksk from dba.vrstadok where brojbpref='" + ZastitiNavodnike(vrstafa) + "'), " +
                                                       "kreator, magacin, agentprodaje, valutask, 1, cast('" + ZastitiNavodnike(datum) + "' as date), " +
                                                       "cast('" + ZastitiNavodnike(datum) + "' as date) + (valutap-datum), " +
                                                       "null, null, sf_dajporeskiperiod(cast('" + ZastitiNavodnike(datum) + "' as date)), " +
                                                       "null, null, null, null, null, null, null, null, null, null, null) " +
                                                "from dba.operdok where brojdokb='" + ZastitiNavodnike(brojug) + "';";
            DBData.UpisiUDBLog(dbConn, gSelect);
            if (DBData.ProveriInsDelUpd(gSelect) == true) { return "Nedozvoljeni argumenti !!!"; };
            myCmd = new OdbcCommand(gSelect);
            myCmd.Connection = dbConn;
            myCmd.Transaction = dbConn.BeginTransaction();
            try
            {
                // When no operdok row matches brojug, ExecuteScalar returns null, and the ToString
                // call lands in the catch block, which returns error text.
                data = myCmd.ExecuteScalar();
                gRet = data.ToString();
            }
            catch (Exception ex)
            {
                gRet = DBConnection.ObradiGresku(dbConn, ex);
                myCmd.Transaction.Rollback();
            }
            finally
            {
                if (myCmd.Transaction != null) { myCmd.Transaction.Commit(); };
            }
            return gRet;
        }

        /// <summary>
        /// Formira fakturu iz profakture
        /// </summary>
        /// <param name="brojpf">broj profakture (default = "")</param>
        /// <param name="datum">datum fakture (default = "")</param>
        /// <param name="roksakom">D - valuta placanja po roku placanja komitenta (default = "")</param>
        /// <returns>ID veznog dokumenta ili opis greske</returns>
        public static string FormirajFAodPF(OdbcConnection dbConn, string brojpf = "", string datum = "", string roksakom = "")
        {
            string gSelect;
            string gRet = string.Empty;
            string gPR = "";
            object data = null;
            string kurs;
            OdbcCommand myCmd;

            // Step 1 of 4: the key of the pro forma document numbered brojpf goes into gRet. An
            // error here replaces gRet with error text, but execution continues.
            gSelect = "select operdoksk from dba.operdok where brojdokb='" + ZastitiNavodnike(brojpf) + "';";
            DBData.UpisiUDBLog(dbConn, gSelect);
            if (DBData.ProveriInsDelUpd(gSelect) == true) { return "Nedozvoljeni argumenti !!!"; };
            try
            {
                data = DBData.UzmiScalar(dbConn, gSelect);
                gRet = data.ToString();
            }
            catch (Exception ex)
            {
                gRet = DBConnection.ObradiGresku(dbConn, ex);
            }
            kurs = string.Empty;
            data = null;
            // Step 2: the exchange rate between sf_glavnavaluta() and the pro forma's currency on
            // the given date. The last argument, 2, is passed to sf_dajkurs as is.
            gSelect = "select sf_dajkurs(sf_glavnavaluta(), (select valutask from dba.operdok where brojdokb='" + ZastitiNavodnike(brojpf) + "'), " +
                        "cast('" + ZastitiNavodnike(datum) + "' as date), 2) from sys.dummy;";
            DBData.UpisiUDBLog(dbConn, gSelect);
            try
            {
                data = DBData.UzmiScalar(dbConn, gSelect);
                kurs = data.ToString();
            }
            catch (Exception ex)
            {
                // The first collected error starts gPR without a separator. Later errors are
                // appended with "***", so failures in step 2 (E1) and step 3 (E2) give "E1***E2".
                kurs = DBConnection.ObradiGresku(dbConn, ex);
                if ((kurs != "") && (kurs != string.Empty)) { gPR = kurs.ToString(); };
            }
            // Step 3: gRet and kurs are inserted without quotes, as the numeric key and rate text
            // from steps 1 and 2, and the date is cast to date on the server.
            gSelect = "call dba.sp_formirajfaktizprofakt(" + gRet + ", cast('" + ZastitiNavodnike(datum) + "' as date), " + kurs + ", 'N');";
            DBData.UpisiUDBLog(dbConn, gSelect);
            try
            {
                DBData.UzmiDataSet(dbConn, gSelect);
            }
            catch (Exception ex)
            {
                // On failure gRet now holds error text, and that value is what step 4 receives.
                // When only this step fails, gPR becomes "***" followed by the error.
                gRet = DBConnection.ObradiGresku(dbConn, ex);
                if ((gRet != "") && (gRet != string.Empty))
                {
                    if ((gPR != "") && (gPR != string.Empty)) { gPR = gPR.ToString() + "***" + gRet.ToString(); }
                    else { gPR = "***" + gRet.ToString(); };
                };
            }
            data = null;
            // Step 4: asks for the document linked to gRet under the 'PRFAKT' link kind. The
            // returned value is treated as the new invoice's key and becomes the method's result.
            gSelect = "select sf_dajveznidokument_sk(" + gRet + ", 'PRFAKT') from sys.dummy;";
            DBData.UpisiUDBLog(dbConn, gSelect);
            // gRet is cleared before the lookup, so it is empty rather than stale if the scalar
            // call throws before assigning it.
            gRet = string.Empty;
            try
            {
                data = DBData.UzmiScalar(dbConn, gSelect);
                gRet = data.ToString();
                // Only the exact value "D" enables the due-date update; any other value, including
                // "", leaves the produced invoice's valutap as the procedure set it.
                if (roksakom == "D")
                {
                    myCmd = new OdbcCommand();
                    myCmd.CommandType = CommandType.Text;
                    myCmd.Connection = dbConn;
                    myCmd.Transaction = dbConn.BeginTransaction();
                    try
                    {
                        // Sets the due date to the document date plus the customer's
                        // rokplacanjakupcu, found through anal.komsk from the document's primalac.
                        // A missing term gives coalesce 0, so the due date equals the document
                        // date.
                        myCmd.CommandText = "update dba.operdok set operdok.valutap=operdok.datum + (select coalesce(kom.rokplacanjakupcu,0) " +
                                            "from dba.kom join dba.anal on kom.komsk=anal.komsk where anal.analsk=operdok.primalac) " +
                                            "where operdok.operdoksk=" + gRet.ToString() + ";";
                        DBData.UpisiUDBLog(dbConn, myCmd.CommandText);
                        myCmd.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        // An update error replaces gRet with error text and is also appended to
                        // gPR, so the final return below reports it through gPR.
                        gRet = DBConnection.ObradiGresku(dbConn, ex);
                        if ((gRet != "") && (gRet != string.Empty))
                        {
                            if ((gPR != "") && (gPR != string.Empty)) { gPR = gPR.ToString() + "***" + gRet.ToString(); }
                            else { gPR = "***" + gRet.ToString(); };
                        };
                        myCmd.Transaction.Rollback();
                    }
                    finally
                    {
                        if (myCmd.Transaction != null) { myCmd.Transaction.Commit(); };
                    }
                }
            }
            catch (Exception ex)
            {
                gRet = DBConnection.ObradiGresku(dbConn, ex);
                if ((gRet != "") && (gRet != string.Empty))
                {
                    if ((gPR != "") && (gPR != string.Empty)) { gPR = gPR.ToString() + "***" + gRet.ToString(); }
                    else { gPR = "***" + gRet.ToString(); };
                };
            }
            // Any collected error wins: the caller receives the "***"-joined error text whenever
            // one occurred, and the linked invoice key only when every step succeeded.
            if ((gPR != "") && (gPR != string.Empty)) { return gPR; }
            else { return gRet; };
        }

        /// <summary>
        /// Doubles each backslash and each single quote so that the value can sit inside a '...'
        /// SQL literal. For example, O'Hara\x becomes O''Hara\\x. A null input is returned as null,
        /// not as an empty string.
        /// </summary>
        private static string ZastitiNavodnike(string vrednost)
        {
            return vrednost == null ? vrednost : vrednost.Replace("\\", "\\\\").Replace("'", "''");
        }

    }
}
