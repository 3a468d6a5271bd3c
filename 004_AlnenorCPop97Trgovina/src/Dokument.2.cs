/*
 * Static database operations for trade documents, run on an ODBC connection the caller supplies.
 * They write service-request headers and line items, document line items, delivery details and
 * single OperDok columns, and they read delivery details, linked documents and service-request
 * items as DataSets. Most writers follow one path: log the command text with DBData.UpisiUDBLog,
 * return "Nedozvoljeni argumenti !!!" when DBData.ProveriInsDelUpd flags the arguments, bind
 * values to positional ? placeholders, and call a database function through select ... from
 * sys.dummy inside a transaction they open themselves. They then return its scalar as text, or the
 * error text from DBConnection.ObradiGresku. Readers hand their arguments to DBData.UzmiDataSet,
 * and no method here opens or closes the connection.
 */
using System;
using Alnenor.MIVORIA.DBService;
using System.Data;
using System.Data.Odbc;

namespace Alnenor.CPop97.Trgovina
{
    public partial class Dokument
    {
        /// <summary>
        /// Sends a service-request header to sf_wsazurzagzahzaservis and returns that function's
        /// scalar as text, or the ObradiGresku text on failure. Every argument defaults to an empty
        /// string and is bound as given, so an omitted field reaches the function as '' with no
        /// conversion to NULL.
        /// </summary>
        public static string AzurZagZahZaServis(OdbcConnection dbConn, string kljuc = "", string vrstadokumenta = "", string datum = "", string komitent = "", string magacin = "", string kreator = "", string valuta = "", string cbf = "", string prokmag = "", string zavrsen = "", string napomena = "", string primljeno = "", string prioritet = "", string paritet = "", string mestoisporuke = "", string adresaisporuke = "", string telkomitenta = "", string licepodnzaht = "", string orgjedkom = "", string zahtevprimio = "", string licezakontakt = "")
        {
            // The 21 placeholders are filled by position, because OdbcCommand ignores parameter
            // names with ? markers. The Add calls below must therefore keep exactly this order,
            // from kljuc first to licezakontakt last.
            string StrKomanda = "select sf_wsazurzagzahzaservis(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ? ) from sys.dummy;";
            // upisi u DBLog
            DBData.UpisiUDBLog(dbConn, StrKomanda);
            object SqlResult = null;
            // The command text and all arguments are joined with spaces and checked as one string.
            // When DBData.ProveriInsDelUpd returns true, the fixed message is returned before any
            // command or transaction exists, although the command text was already written to the
            // log above.
            if (DBData.ProveriInsDelUpd(String.Join(" ", StrKomanda, kljuc, vrstadokumenta, datum, komitent, magacin, kreator, valuta, cbf, prokmag, zavrsen, napomena, primljeno, prioritet, paritet, mestoisporuke, adresaisporuke, telkomitenta, licepodnzaht, orgjedkom, zahtevprimio, licezakontakt)))
               return "Nedozvoljeni argumenti !!!";
            OdbcCommand Cmd = new OdbcCommand(StrKomanda);
            Cmd.Parameters.AddWithValue("kljuc", kljuc);
            Cmd.Parameters.AddWithValue("vrstadokumenta", vrstadokumenta);
            Cmd.Parameters.AddWithValue("datum", datum);
            Cmd.Parameters.AddWithValue("komitent", komitent);
            Cmd.Parameters.AddWithValue("magacin", magacin);
            Cmd.Parameters.AddWithValue("kreator", kreator);
            Cmd.Parameters.AddWithValue("valuta", valuta);
            Cmd.Parameters.AddWithValue("cbf", cbf);
            Cmd.Parameters.AddWithValue("prokmag", prokmag);
            Cmd.Parameters.AddWithValue("zavrsen", zavrsen);
            Cmd.Parameters.AddWithValue("napomena", napomena);
            Cmd.Parameters.AddWithValue("primljeno", primljeno);
            Cmd.Parameters.AddWithValue("prioritet", prioritet);
            Cmd.Parameters.AddWithValue("paritet", paritet);
            Cmd.Parameters.AddWithValue("mestoisporuke", mestoisporuke);
            Cmd.Parameters.AddWithValue("adresaisporuke", adresaisporuke);
            Cmd.Parameters.AddWithValue("telkomitenta", telkomitenta);
            Cmd.Parameters.AddWithValue("licepodnzaht", licepodnzaht);
            Cmd.Parameters.AddWithValue("orgjedkom", orgjedkom);
            Cmd.Parameters.AddWithValue("zahtevprimio", zahtevprimio);
            Cmd.Parameters.AddWithValue("licezakontakt", licezakontakt);
            Cmd.Connection = dbConn;
            // The transaction is opened only after the check has passed, so a rejected call leaves
            // none behind. BeginTransaction sits outside the try, so a failure here, for example
            // on a closed connection, reaches the caller as an exception and not as returned text.
            Cmd.Transaction = dbConn.BeginTransaction();
            try
            {
                SqlResult = Cmd.ExecuteScalar();
                // The key argument is reused to hold the result. A database NULL comes back as
                // DBNull, whose ToString gives an empty string.
                kljuc = SqlResult.ToString();
            }
            catch (Exception e)
            {
                // Any exception from the execute or the conversion is turned into text by
                // ObradiGresku, and the transaction is then rolled back.
                kljuc = DBConnection.ObradiGresku(dbConn, e);
                Cmd.Transaction.Rollback();
            }
            finally
            {
                // After Rollback the OdbcTransaction no longer has a connection, so this test
                // commits only when the try block finished normally. Without it, the finally would
                // call Commit on a transaction that was already rolled back.
                if (Cmd.Transaction != null && Cmd.Transaction.Connection != null)
                    Cmd.Transaction.Commit();
            }
            return kljuc;
        }

        /// <summary>
        /// Passes one document key to sf_wsizbacidok and returns the function's result text, the
        /// ObradiGresku text, or the rejection message. It keeps the same order of logging,
        /// checking, binding, executing and then committing or rolling back as AzurZagZahZaServis.
        /// </summary>
        public static string IzbaciDok(OdbcConnection dbConn, string kljuc = "")
        {
            string StrKomanda = "select sf_wsizbacidok(?) from sys.dummy;";
            // upisi u DBLog
            DBData.UpisiUDBLog(dbConn, StrKomanda);
            object SqlResult = null;
            // Only the command text and kljuc make up the checked string here. An empty kljuc is
            // still bound and sent as ''.
            if (DBData.ProveriInsDelUpd(String.Join(" ", StrKomanda, kljuc)))
                return "Nedozvoljeni argumenti !!!";
            OdbcCommand Cmd = new OdbcCommand(StrKomanda);
            Cmd.Parameters.AddWithValue("kljuc", kljuc);
            Cmd.Connection = dbConn;
            Cmd.Transaction = dbConn.BeginTransaction();
            try
            {
                SqlResult = Cmd.ExecuteScalar();
                kljuc = SqlResult.ToString();
            }
            catch (Exception e)
            {
                kljuc = DBConnection.ObradiGresku(dbConn, e);
                // Rolling back here also makes the commit test in finally fail, so a failed
                // removal is never committed.
                Cmd.Transaction.Rollback();
            }
            finally
            {
                if (Cmd.Transaction != null && Cmd.Transaction.Connection != null)
                    Cmd.Transaction.Commit();
            }
            return kljuc;
        }

        /// <summary>
        /// Writes delivery and transport details for one document key through sf_wsdetaljiisporuke,
        /// converting the string arguments to typed SQL values with casts in the command text. It
        /// returns the function's scalar as text, the ObradiGresku text, or the rejection message.
        /// DetaljiIsporukeDokumenta reads most of these fields back under the same column names.
        /// </summary>
        public static string AzurDetaljIsporuke(OdbcConnection dbConn, string kljuc = "", string ojkom = "", string pibkomitenta = "", string naruke = "", string telkomitenta = "", string mestokomitenta = "", string adresakomitenta = "", string mestoisporuke = "", string adresaisporuke = "", string nacinisporuke = "", string paritetisporuke = "", string objekatugovora = "", string predmetugovora = "", string rokisporuke = "", string datumrokaisporuke = "", string punaadresaprimaoca = "", string punaadresaisporuke = "", string vozacradnik = "", string brojrataugovora = "", string vozacime = "", string vozacbrlk = "", string voziloregbroj = "", string tipkoleta = "", string brojkoleta = "", string netomasa = "", string brutomasa = "", string tippalete = "", string brojpaleta = "", string treciucesniknaziv = "", string treciucesnikmesto = "", string treciucesnikadresa = "", string treciucesnikpib = "", string treciucesnikdostavnica = "", string primalacrobe = "", string dokokretotpad = "", string brojknjcar = "", string emailzaslanje = "", string predvidjenidatumotpreme = "", string kurirskasluzba = "", string vremeskenvozac = "", string skenpocetakmag = "", string skenzavrsetakmag = "", string planvremezavotp = "", string stvarnovremeotp = "", string pocetakvoznje = "")
        {
            // kurirskasluzba is bound to cast(? as integer), so an omitted value becomes "0"
            // before the check and the binding. The other integer and double casts (ojkom,
            // rokisporuke, brojrataugovora, brojkoleta, brojpaleta, netomasa, brutomasa) get no
            // such default and receive the string exactly as passed.
            if (kurirskasluzba == "")
                kurirskasluzba = "0";
            // There are 45 positional values. Position 2 (ojkom) is cast as integer, 14 as
            // integer, 15 as date (datumrokaisporuke), 19, 24 and 28 as integer, 25 and 26 as
            // double (netomasa, brutomasa), 38 as timestamp (predvidjenidatumotpreme), 39 as
            // integer (kurirskasluzba), and 40 to 45 as timestamps. The Add calls below follow
            // this order exactly.
            string StrKomanda = "select sf_wsdetaljiisporuke(?, cast(? as integer), ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, cast(? as integer), cast(? as date), ?, ?, ?, cast(? as integer), ?, ?, ?, ?, cast(? as integer), cast(? as double), cast(? as double), ?, cast(? as integer), ?, ?, ?, ?, ?, ?, ?, ?, ?,cast(? as timestamp), cast(? as integer), cast(? as timestamp), cast(? as timestamp), cast(? as timestamp), cast(? as timestamp), cast(? as timestamp), cast(? as timestamp) ) from sys.dummy;";
            // upisi u DBLog
            DBData.UpisiUDBLog(dbConn, StrKomanda);
            object SqlResult = null;
            // When kurirskasluzba was omitted, it already holds "0" here, so the default is part
            // of the checked text.
            if (DBData.ProveriInsDelUpd(String.Join(" ", StrKomanda, kljuc, ojkom, pibkomitenta, naruke, telkomitenta, mestokomitenta, adresakomitenta, mestoisporuke, adresaisporuke, nacinisporuke, paritetisporuke, objekatugovora, predmetugovora, rokisporuke, datumrokaisporuke, punaadresaprimaoca, punaadresaisporuke, vozacradnik, brojrataugovora, vozacime, vozacbrlk, voziloregbroj, tipkoleta, brojkoleta, netomasa, brutomasa, tippalete, brojpaleta, treciucesniknaziv, treciucesnikmesto, treciucesnikadresa, treciucesnikpib, treciucesnikdostavnica, primalacrobe, dokokretotpad, brojknjcar, emailzaslanje, predvidjenidatumotpreme, kurirskasluzba, vremeskenvozac, skenpocetakmag, skenzavrsetakmag, planvremezavotp, stvarnovremeotp, pocetakvoznje)))
                return "Nedozvoljeni argumenti !!!";
            OdbcCommand Cmd = new OdbcCommand(StrKomanda);
            Cmd.Parameters.AddWithValue("kljuc", kljuc);
            Cmd.Parameters.AddWithValue("ojkom", ojkom);
            Cmd.Parameters.AddWithValue("pibkomitenta", pibkomitenta);
            Cmd.Parameters.AddWithValue("naruke", naruke);
            Cmd.Parameters.AddWithValue("telkomitenta", telkomitenta);
            Cmd.Parameters.AddWithValue("mestokomitenta", mestokomitenta);
            Cmd.Parameters.AddWithValue("adresakomitenta", adresakomitenta);
            Cmd.Parameters.AddWithValue("mestoisporuke", mestoisporuke);
            Cmd.Parameters.AddWithValue("adresaisporuke", adresaisporuke);
            Cmd.Parameters.AddWithValue("nacinisporuke", nacinisporuke);
            Cmd.Parameters.AddWithValue("paritetisporuke", paritetisporuke);
            Cmd.Parameters.AddWithValue("objekatugovora", objekatugovora);
            Cmd.Parameters.AddWithValue("predmetugovora", predmetugovora);
            Cmd.Parameters.AddWithValue("rokisporuke", rokisporuke);
            // An empty date string becomes DBNull, so the cast yields NULL and no conversion of ''
            // is attempted. The same rule covers predvidjenidatumotpreme and the six timestamp
            // values at the end.
            Cmd.Parameters.AddWithValue("datumrokaisporuke", datumrokaisporuke == "" ? (object)DBNull.Value : datumrokaisporuke);
            Cmd.Parameters.AddWithValue("punaadresaprimaoca", punaadresaprimaoca);
            Cmd.Parameters.AddWithValue("punaadresaisporuke", punaadresaisporuke);
            Cmd.Parameters.AddWithValue("vozacradnik", vozacradnik);
            Cmd.Parameters.AddWithValue("brojrataugovora", brojrataugovora);
            Cmd.Parameters.AddWithValue("vozacime", vozacime);
            Cmd.Parameters.AddWithValue("vozacbrlk", vozacbrlk);
            Cmd.Parameters.AddWithValue("voziloregbroj", voziloregbroj);
            Cmd.Parameters.AddWithValue("tipkoleta", tipkoleta);
            Cmd.Parameters.AddWithValue("brojkoleta", brojkoleta);
            Cmd.Parameters.AddWithValue("netomasa", netomasa);
            Cmd.Parameters.AddWithValue("brutomasa", brutomasa);
            Cmd.Parameters.AddWithValue("tippalete", tippalete);
            Cmd.Parameters.AddWithValue("brojpaleta", brojpaleta);
            Cmd.Parameters.AddWithValue("treciucesniknaziv", treciucesniknaziv);
            Cmd.Parameters.AddWithValue("treciucesnikmesto", treciucesnikmesto);
            Cmd.Parameters.AddWithValue("treciucesnikadresa", treciucesnikadresa);
            Cmd.Parameters.AddWithValue("treciucesnikpib", treciucesnikpib);
            Cmd.Parameters.AddWithValue("treciucesnikdostavnica", treciucesnikdostavnica);
            Cmd.Parameters.AddWithValue("primalacrobe", primalacrobe);
            Cmd.Parameters.AddWithValue("dokokretotpad", dokokretotpad);
            Cmd.Parameters.AddWithValue("brojknjcar", brojknjcar);
            Cmd.Parameters.AddWithValue("emailzaslanje", emailzaslanje);
            // Although the name says date, this value is cast as timestamp at position 38, not as
            // date.
            Cmd.Parameters.AddWithValue("predvidjenidatumotpreme", predvidjenidatumotpreme == "" ? (object)DBNull.Value : predvidjenidatumotpreme);
            Cmd.Parameters.AddWithValue("kurirskasluzba", kurirskasluzba);
            // The last six values each use the empty-to-DBNull rule independently. For example, if
            // only skenpocetakmag is filled, the other five reach the function as NULL.
            Cmd.Parameters.AddWithValue("vremeskenvozac", vremeskenvozac == "" ? (object)DBNull.Value : vremeskenvozac);
            Cmd.Parameters.AddWithValue("skenpocetakmag", skenpocetakmag == "" ? (object)DBNull.Value : skenpocetakmag);
            Cmd.Parameters.AddWithValue("skenzavrsetakmag", skenzavrsetakmag == "" ? (object)DBNull.Value : skenzavrsetakmag);
            Cmd.Parameters.AddWithValue("planvremezavotp", planvremezavotp == "" ? (object)DBNull.Value : planvremezavotp);
            Cmd.Parameters.AddWithValue("stvarnovremeotp", stvarnovremeotp == "" ? (object)DBNull.Value : stvarnovremeotp);
            Cmd.Parameters.AddWithValue("pocetakvoznje", pocetakvoznje == "" ? (object)DBNull.Value : pocetakvoznje);
            Cmd.Connection = dbConn;
            // Like the other function-calling writers, this runs in a transaction of its own that
            // the finally block commits only on success.
            Cmd.Transaction = dbConn.BeginTransaction();
            try
            {
                SqlResult = Cmd.ExecuteScalar();
                kljuc = SqlResult.ToString();
            }
            catch (Exception e)
            {
                kljuc = DBConnection.ObradiGresku(dbConn, e);
                Cmd.Transaction.Rollback();
            }
            finally
            {
                if (Cmd.Transaction != null && Cmd.Transaction.Connection != null)
                    Cmd.Transaction.Commit();
            }
            return kljuc;
        }

        /// <summary>
        /// Reads the delivery details of one document, matched on operdok.operdoksk, into a DataSet
        /// through DBData.UzmiDataSet with kljuc as the single parameter value. Names for the
        /// organisational unit, places, driver, third-party place and goods receiver come from left
        /// joins, so a missing lookup row gives a NULL column and does not drop the document.
        /// </summary>
        public static DataSet DetaljiIsporukeDokumenta(OdbcConnection dbConn, string kljuc = "")
        {
            // operdok and OperDokDetalj are combined with a key join, which is an inner join, so a
            // document without an OperDokDetalj row returns an empty table. datumlansiranja is
            // aliased to predvidjenidatumotpreme. The organisational unit's postal number is
            // reached through anal, kom and podr in turn, and the delivery place's postal number
            // comes from the mesisp alias of podr.
            string StrKomanda = @"select ojkom.naziv orgjedkom, 
                                operdok.pibkomitenta, operdok.naruke, operdok.telkomitenta, 
                                meskom.naziv mestokomitenta, 
                                operdok.adresakomitenta, 
                                mesisp.naziv mestoisporuke, 
                                operdok.adresaisporuke, operdok.nacinisporuke, operdok.paritetisporuke, operdok.objekatugovora, operdok.predmetugovora, 
                                operdok.rokisporuke, operdok.datumrokaisporuke, operdokdetalj.punaadresaprimaoca, operdokdetalj.punaadresaisporuke,
                                vozrad.naziv vozacradnik, operdokdetalj.brojrataugovora,
                                operdokdetalj.vozacime, operdokdetalj.vozacbrlk, operdokdetalj.voziloregbroj, operdokdetalj.tipkoleta, operdokdetalj.brojkoleta,
                                operdokdetalj.netomasa, operdokdetalj.brutomasa, operdokdetalj.tippalete, operdokdetalj.brojpaleta, operdokdetalj.treciucesniknaziv,
                                treucmes.naziv treciucesnikmesto, 
                                operdokdetalj.treciucesnikadresa, operdokdetalj.treciucesnikpib, operdokdetalj.treciucesnikdostavnica, 
                                primrob.naziv primalacrobe, operdokdetalj.dokokretotpad, 
                                operdokdetalj.brojknjcar, operdokdetalj.emailzaslanje, operdok.datumlansiranja predvidjenidatumotpreme, operdokdetalj.kurirskasluzba, 
                                podr.postbr postbrorgjedkom, 
                                mesisp.postbr postbrmestaisporuke, 
                                operdokdetalj.vremeskenvozac, operdokdetalj.skenpocetakmag, operdokdetalj.skenzavrsetakmag  
                                from dba.operdok key join dba.OperDokDetalj left outer join dba.Anal ojkom on operdok.analitika1=ojkom.analsk 
                                left outer join dba.kom on kom.komsk=ojkom.komsk left outer join dba.podr on kom.podrsk=podr.podrsk 
                                left outer join dba.podr meskom on meskom.podrsk=operdok.mestokomitenta left outer join dba.podr mesisp on mesisp.podrsk=operdok.mestoisporuke 
                                left outer join dba.anal vozrad on vozrad.analsk=operdokdetalj.vozacradnik left outer join dba.podr treucmes on treucmes.podrsk=operdokdetalj.treciucesnikmesto 
                                left outer join dba.anal primrob on primrob.analsk=operdokdetalj.primalacrobe
                                where operdok.operdoksk = ?;";
            // upisi u DBLog
            DBData.UpisiUDBLog(dbConn, StrKomanda);
            // No transaction is opened for this read, and kljuc is passed straight to UzmiDataSet
            // as the value for the one placeholder.
            DataSet ds = DBData.UzmiDataSet(dbConn, StrKomanda, kljuc);
            return ds;
        }

        /// <summary>
        /// Updates the poslao and analitika2 columns of one OperDok row with a plain UPDATE,
        /// storing IDKontrolisao in analitika2. It returns "USPEŠNO ZAVRŠENO" on success, the
        /// ObradiGresku text on failure, or a fixed message for rejected or missing input.
        /// </summary>
        public static string AzurPoslaoKontrolisao(OdbcConnection dbConn, string IDDok = "", string IDPoslao = "", string IDKontrolisao = "")
        {
            string strOut = string.Empty;
            OdbcCommand Cmd = new OdbcCommand();
            Cmd.CommandType = CommandType.Text;
            Cmd.Connection = dbConn;
            // The transaction is opened before the checks, so each rejection branch below must
            // roll it back before returning. Otherwise the connection would keep an open
            // transaction.
            Cmd.Transaction = dbConn.BeginTransaction();
            // Each argument is checked on its own rather than as one joined string, and the first
            // one that DBData.ProveriInsDelUpd flags ends the call.
            if (DBData.ProveriInsDelUpd(IDDok))
            {
                Cmd.Transaction.Rollback();
                return "Nedozvoljeni argumenti !!!";
            }
            if (DBData.ProveriInsDelUpd(IDPoslao))
            {
                Cmd.Transaction.Rollback();
                return "Nedozvoljeni argumenti !!!";
            }
            if (DBData.ProveriInsDelUpd(IDKontrolisao))
            {
                Cmd.Transaction.Rollback();
                return "Nedozvoljeni argumenti !!!";
            }
            try
            {
                // An empty document key is refused inside the try block. The finally then commits
                // the transaction, which has done no work, and nothing is written to the log.
                if (IDDok == "")
                    return "Obavezan je ID dokumenta !";
                Cmd.CommandText = "update dba.OperDok set poslao = ?, analitika2 = ? where OperDokSK = ?;";
                // An empty IDPoslao or IDKontrolisao becomes DBNull, so passing "" sets that
                // column to NULL rather than leaving it as it was. For example, IDDok "10",
                // IDPoslao "" and IDKontrolisao "7" set poslao to NULL and analitika2 to 7 on row
                // 10.
                Cmd.Parameters.AddWithValue("IDPoslao", IDPoslao == "" ? (object)DBNull.Value : IDPoslao);
                Cmd.Parameters.AddWithValue("IDKontrolisao", IDKontrolisao == "" ? (object)DBNull.Value : IDKontrolisao);
                Cmd.Parameters.AddWithValue("IDDok", IDDok);
                DBData.UpisiUDBLog(dbConn, Cmd.CommandText);
                // The affected-row count is not read, so a key that matches no row still reports
                // success.
                Cmd.ExecuteNonQuery();
                strOut = "USPEŠNO ZAVRŠENO";
            }
            catch (Exception e)
            {
                strOut = DBConnection.ObradiGresku(dbConn, e);
                Cmd.Transaction.Rollback();
            }
            finally
            {
                if (Cmd.Transaction != null && Cmd.Transaction.Connection != null)
                    Cmd.Transaction.Commit();
            }
            return strOut;
        }

        /// <summary>
        /// Sets delovodnibroj on one OperDok row in the same shape as AzurPoslaoKontrolisao. It
        /// opens the transaction, checks each argument, refuses an empty key, runs the UPDATE, and
        /// then commits or rolls back.
        /// </summary>
        public static string AzurDelBrojOperDok(OdbcConnection dbConn, string IDDok = "", string DelovodniBroj = "")
        {
            string strOut = string.Empty;
            OdbcCommand Cmd = new OdbcCommand();
            Cmd.CommandType = CommandType.Text;
            Cmd.Connection = dbConn;
            Cmd.Transaction = dbConn.BeginTransaction();
            if(DBData.ProveriInsDelUpd(IDDok))
            {
                Cmd.Transaction.Rollback();
                return "Nedozvoljeni argumenti !!!";
            }
            if (DBData.ProveriInsDelUpd(DelovodniBroj))
            {
                Cmd.Transaction.Rollback();
                return "Nedozvoljeni argumenti !!!";
            }

            try
            {
                if (IDDok == "")
                    return "Obavezan je ID dokumenta !";
                Cmd.CommandText = "update dba.OperDok set delovodnibroj = ? where OperDokSK = ?;";
                // An empty DelovodniBroj is written as NULL, which clears the number on that row.
                Cmd.Parameters.AddWithValue("DelovodniBroj", DelovodniBroj == "" ? (object)DBNull.Value : DelovodniBroj);
                Cmd.Parameters.AddWithValue("IDDok", IDDok);
                DBData.UpisiUDBLog(dbConn, Cmd.CommandText);
                Cmd.ExecuteNonQuery();
                strOut = "USPEŠNO ZAVRŠENO";
            }
            catch (Exception e)
            {
                strOut = DBConnection.ObradiGresku(dbConn, e);
                Cmd.Transaction.Rollback();
            }
            finally
            {
                if (Cmd.Transaction != null && Cmd.Transaction.Connection != null)
                    Cmd.Transaction.Commit();
            }
            return strOut;
        }

        /// <summary>
        /// Calls sf_wsrezervisido with a document key and a date string inside its own transaction.
        /// dodatuma is bound as the raw string with no empty-to-NULL conversion and no cast in the
        /// command, so the function receives the text as given.
        /// </summary>
        public static string RezervisiDo(OdbcConnection dbConn, string kljuc = "", string dodatuma = "")
        {
            string StrKomanda = "select sf_wsrezervisido(?, ? ) from sys.dummy;";
            // upisi u DBLog
            DBData.UpisiUDBLog(dbConn, StrKomanda);
            object SqlResult = null;
            if (DBData.ProveriInsDelUpd(String.Join(" ", StrKomanda, kljuc, dodatuma)))
                return "Nedozvoljeni argumenti !!!";
            OdbcCommand Cmd = new OdbcCommand(StrKomanda);
            Cmd.Parameters.AddWithValue("kljuc", kljuc);
            Cmd.Parameters.AddWithValue("dodatuma", dodatuma);
            Cmd.Connection = dbConn;
            Cmd.Transaction = dbConn.BeginTransaction();
            try
            {
                SqlResult = Cmd.ExecuteScalar();
                kljuc = SqlResult.ToString();
            }
            catch (Exception e)
            {
                kljuc = DBConnection.ObradiGresku(dbConn, e);
                Cmd.Transaction.Rollback();
            }
            finally
            {
                if (Cmd.Transaction != null && Cmd.Transaction.Connection != null)
                    Cmd.Transaction.Commit();
            }
            return kljuc;
        }

        /// <summary>
        /// Passes a document key and a second value to sf_wsdoknastaood and returns its result
        /// text. No transaction is opened here, so the call runs in whatever commit mode the
        /// caller's connection is in, and a failure only becomes the ObradiGresku text, with no
        /// rollback.
        /// </summary>
        public static string DokNastaoOd(OdbcConnection dbConn, string kljucdok = "", string nastaood="")
        {
            string StrKomanda = "select sf_wsdoknastaood(?, ?) from sys.dummy;";
            // upisi u DBLog
            DBData.UpisiUDBLog(dbConn, StrKomanda);
            object SqlResult = null;
            if (DBData.ProveriInsDelUpd(String.Join(" ", StrKomanda, kljucdok, nastaood)))
                return "Nedozvoljeni argumenti !!!";
            // The two-argument constructor attaches the connection directly, so no separate
            // Connection assignment follows as in the other writers.
            OdbcCommand Cmd = new OdbcCommand(StrKomanda, dbConn);
            Cmd.Parameters.AddWithValue("kljucdok", kljucdok);
            Cmd.Parameters.AddWithValue("nastaood", nastaood);
            try
            {
                SqlResult = Cmd.ExecuteScalar();
                kljucdok = SqlResult.ToString();
            }
            catch (Exception e)
            {
                kljucdok = DBConnection.ObradiGresku(dbConn, e);
            }
            return kljucdok;
        }

        /// <summary>
        /// Runs the stored procedure sp_formirajmagdokpoproddok for one document key. It reports
        /// "OK" unless the call throws, in which case it returns the ObradiGresku text. Only kljuc
        /// reaches the procedure, and no transaction is opened here.
        /// </summary>
        public static string FormMagDokPoProdDok(OdbcConnection dbConn, string kljuc = "", string prof = "")
        {
            string StrKomanda = "call dba.sp_formirajmagdokpoproddok(?);";
            // upisi u DBLog
            DBData.UpisiUDBLog(dbConn, StrKomanda);
            string sOut = "OK";
            if (DBData.ProveriInsDelUpd(String.Join(" ", StrKomanda, kljuc)))
                return "Nedozvoljeni argumenti !!!";
            try
            {
                // The DataSet from UzmiDataSet is not examined, so success means only that the
                // call did not throw.
                DataSet sqlData = DBData.UzmiDataSet(dbConn, StrKomanda, kljuc);
            }
            catch (Exception e)
            {
                sOut = DBConnection.ObradiGresku(dbConn, e);
            }
            return sOut;
        }

        /// <summary>
        /// Returns the DataSet that SP_SviVezaniDokOperDokPreg produces for one document, with no
        /// argument check or transaction.
        /// </summary>
        public static DataSet SviVezaniDokumentiOperDok(OdbcConnection dbConn, string kljuc = "")
        {
            // Both placeholders receive the same kljuc, which is passed twice to UzmiDataSet
            // below. The third argument is the fixed literal 'P'.
            string StrKomanda = "call dba.SP_SviVezaniDokOperDokPreg(?,?, 'P');";
            // upisi u DBLog
            DBData.UpisiUDBLog(dbConn, StrKomanda);
            DataSet sqlData = DBData.UzmiDataSet(dbConn, StrKomanda, kljuc, kljuc);
            return sqlData;
        }

        /// <summary>
        /// Adds a line item to the document kljucdok through sf_wsubacistavdok and returns the
        /// function's result as text. Its 23 arguments match AzurStavDok one for one, except that
        /// the first is the document key rather than the item key.
        /// </summary>
        public static string UbaciStavDok(OdbcConnection dbConn, string kljucdok = "",  string magacin = "",  string artusl = "",  string sifartusl = "",  string nazartusl = "",  string tarifa = "",  string kolicina = "",  string poruceno = "",  string nabcena = "",  string vpcena = "",  string mpcena = "",  string popust = "",  string poulazu = "",  string kb = "",  string napomena = "",  string rabatk = "",  string popustk = "",  string lomk = "",  string rabatd = "",  string popustd = "",  string lomd = "",  string cenovniksk = "",  string zaproizvod = "")
        {
            string strOut = string.Empty;
            object oOut = null;
            // None of the 23 placeholders is cast in SQL, so numeric fields such as kolicina,
            // nabcena or mpcena travel as strings and are converted inside the function.
            string StrKomanda = "select sf_wsubacistavdok(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?,?) from sys.dummy;";
            // upisi u DBLog
            DBData.UpisiUDBLog(dbConn, StrKomanda);
            if (DBData.ProveriInsDelUpd(String.Join(" ", StrKomanda, kljucdok, magacin, artusl, sifartusl, nazartusl, tarifa, kolicina, poruceno, nabcena, vpcena, mpcena, popust, poulazu, kb, napomena, rabatk, popustk, lomk, rabatd, popustd, lomd, cenovniksk, zaproizvod)))
                return "Nedozvoljeni argumenti !!!";
            OdbcCommand Cmd = new OdbcCommand(StrKomanda);
            Cmd.Parameters.AddWithValue("kljucdok", kljucdok);
            Cmd.Parameters.AddWithValue("magacin", magacin);
            Cmd.Parameters.AddWithValue("artusl", artusl);
            Cmd.Parameters.AddWithValue("sifartusl", sifartusl);
            Cmd.Parameters.AddWithValue("nazartusl", nazartusl);
            Cmd.Parameters.AddWithValue("tarifa", tarifa);
            Cmd.Parameters.AddWithValue("kolicina", kolicina);
            Cmd.Parameters.AddWithValue("poruceno", poruceno);
            Cmd.Parameters.AddWithValue("nabcena", nabcena);
            Cmd.Parameters.AddWithValue("vpcena", vpcena);
            Cmd.Parameters.AddWithValue("mpcena", mpcena);
            Cmd.Parameters.AddWithValue("popust", popust);
            Cmd.Parameters.AddWithValue("poulazu", poulazu);
            Cmd.Parameters.AddWithValue("kb", kb);
            Cmd.Parameters.AddWithValue("napomena", napomena);
            Cmd.Parameters.AddWithValue("rabatk", rabatk);
            Cmd.Parameters.AddWithValue("popustk", popustk);
            Cmd.Parameters.AddWithValue("lomk", lomk);
            Cmd.Parameters.AddWithValue("rabatd", rabatd);
            Cmd.Parameters.AddWithValue("popustd", popustd);
            Cmd.Parameters.AddWithValue("lomd", lomd);
            Cmd.Parameters.AddWithValue("cenovniksk", cenovniksk);
            // Only zaproizvod turns "" into DBNull. Every other empty field reaches the function
            // as an empty string.
            Cmd.Parameters.AddWithValue("zaproizvod", zaproizvod == "" ? (object)DBNull.Value : zaproizvod);
            Cmd.Connection = dbConn;
            Cmd.Transaction = dbConn.BeginTransaction();
            try
            {
                oOut = Cmd.ExecuteScalar();
                // The same return string carries either the function result or the ObradiGresku
                // text, so callers have to tell the two apart by content.
                strOut = oOut.ToString();
            }
            catch (Exception e)
            {
                strOut = DBConnection.ObradiGresku(dbConn, e);
                Cmd.Transaction.Rollback();
            }
            finally
            {
                if (Cmd.Transaction != null && Cmd.Transaction.Connection != null)
                    Cmd.Transaction.Commit();
            }
            return strOut;
        }

        /// <summary>
        /// Adds a line item to a service-request document through sf_wsubacistavzahzaservis. It
        /// binds eight string values in placeholder order with no empty-to-NULL conversion, inside
        /// the same transaction pattern as the other function-calling writers.
        /// </summary>
        public static string UbaciStavZahZaServis(OdbcConnection dbConn, string kljucdok = "",  string sifra = "",  string naziv = "",  string kol = "",  string napomena = "",  string napomenaserv = "",  string status = "",  string oznakadokkom = "")
        {
            string strOut = string.Empty;
            object oOut = null;
            string StrKomanda = "select sf_wsubacistavzahzaservis(?, ?, ?, ?, ?, ?, ?, ?) from sys.dummy;";
            // upisi u DBLog
            DBData.UpisiUDBLog(dbConn, StrKomanda);
            // Every bound value is part of the checked string, so a flagged value in any field,
            // such as napomenaserv, rejects the whole item.
            if (DBData.ProveriInsDelUpd(String.Join(" ", StrKomanda, kljucdok, sifra, naziv, kol, napomena, napomenaserv, status, oznakadokkom)))
                return "Nedozvoljeni argumenti !!!";
            OdbcCommand Cmd = new OdbcCommand(StrKomanda);
            Cmd.Parameters.AddWithValue("kljucdok", kljucdok);
            Cmd.Parameters.AddWithValue("sifra", sifra);
            Cmd.Parameters.AddWithValue("naziv", naziv);
            Cmd.Parameters.AddWithValue("kol", kol);
            Cmd.Parameters.AddWithValue("napomena", napomena);
            Cmd.Parameters.AddWithValue("napomenaserv", napomenaserv);
            Cmd.Parameters.AddWithValue("status", status);
            Cmd.Parameters.AddWithValue("oznakadokkom", oznakadokkom);
            Cmd.Connection = dbConn;
            Cmd.Transaction = dbConn.BeginTransaction();
            try
            {
                oOut = Cmd.ExecuteScalar();
                strOut = oOut.ToString();
            }
            catch (Exception e)
            {
                strOut = DBConnection.ObradiGresku(dbConn, e);
                Cmd.Transaction.Rollback();
            }
            finally
            {
                if (Cmd.Transaction != null && Cmd.Transaction.Connection != null)
                    Cmd.Transaction.Commit();
            }
            return strOut;
        }

        /// <summary>
        /// Updates an existing line item identified by kljucstav through sf_wsazurstavdok, with the
        /// same field list, order and zaproizvod NULL rule as UbaciStavDok. The kljucstav variable
        /// is then overwritten with the function result or the error text.
        /// </summary>
        public static string AzurStavDok(OdbcConnection dbConn, string kljucstav="", string magacin = "", string artusl = "", string sifartusl = "", string nazartusl = "", string tarifa = "", string kolicina = "", string poruceno = "", string nabcena = "", string vpcena = "", string mpcena = "", string popust = "", string poulazu = "", string kb = "", string napomena = "", string rabatk = "", string popustk = "", string lomk = "", string rabatd = "", string popustd = "", string lomd = "", string cenovniksk = "", string zaproizvod = "")
        {
            string StrKomanda = "select sf_wsazurstavdok(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?,?) from sys.dummy;";
            // upisi u DBLog
            DBData.UpisiUDBLog(dbConn, StrKomanda);
            object SqlResult = null;
            if (DBData.ProveriInsDelUpd(String.Join(" ", StrKomanda, kljucstav, magacin, artusl, sifartusl, nazartusl, tarifa, kolicina, poruceno, nabcena, vpcena, mpcena, popust, poulazu, kb, napomena, rabatk, popustk, lomk, rabatd, popustd, lomd, cenovniksk, zaproizvod)))
                return "Nedozvoljeni argumenti !!!";
            OdbcCommand Cmd = new OdbcCommand(StrKomanda);
            Cmd.Parameters.AddWithValue("kljucstav", kljucstav);
            Cmd.Parameters.AddWithValue("magacin", magacin);
            Cmd.Parameters.AddWithValue("artusl", artusl);
            Cmd.Parameters.AddWithValue("sifartusl", sifartusl);
            Cmd.Parameters.AddWithValue("nazartusl", nazartusl);
            Cmd.Parameters.AddWithValue("tarifa", tarifa);
            Cmd.Parameters.AddWithValue("kolicina", kolicina);
            Cmd.Parameters.AddWithValue("poruceno", poruceno);
            Cmd.Parameters.AddWithValue("nabcena", nabcena);
            Cmd.Parameters.AddWithValue("vpcena", vpcena);
            Cmd.Parameters.AddWithValue("mpcena", mpcena);
            Cmd.Parameters.AddWithValue("popust", popust);
            Cmd.Parameters.AddWithValue("poulazu", poulazu);
            Cmd.Parameters.AddWithValue("kb", kb);
            Cmd.Parameters.AddWithValue("napomena", napomena);
            Cmd.Parameters.AddWithValue("rabatk", rabatk);
            Cmd.Parameters.AddWithValue("popustk", popustk);
            Cmd.Parameters.AddWithValue("lomk", lomk);
            Cmd.Parameters.AddWithValue("rabatd", rabatd);
            Cmd.Parameters.AddWithValue("popustd", popustd);
            Cmd.Parameters.AddWithValue("lomd", lomd);
            Cmd.Parameters.AddWithValue("cenovniksk", cenovniksk);
            // As in UbaciStavDok, an empty zaproizvod is the only value sent as NULL.
            Cmd.Parameters.AddWithValue("zaproizvod", zaproizvod == "" ? (object)DBNull.Value : zaproizvod);
            Cmd.Connection = dbConn;
            Cmd.Transaction = dbConn.BeginTransaction();
            try
            {
                SqlResult = Cmd.ExecuteScalar();
                kljucstav = SqlResult.ToString();
            }
            catch (Exception e)
            {
                kljucstav = DBConnection.ObradiGresku(dbConn, e);
                Cmd.Transaction.Rollback();
            }
            finally
            {
                if (Cmd.Transaction != null && Cmd.Transaction.Connection != null)
                    Cmd.Transaction.Commit();
            }
            return kljucstav;
        }

        /// <summary>
        /// Updates a service-request line item through sf_wsazurstavzahzaservis. Its ten arguments
        /// differ from those of UbaciStavZahZaServis: it adds nazivartstampa, jedm, dokkupca and
        /// mesto, and it has no status or oznakadokkom.
        /// </summary>
        public static string AzurStavZahZaServis(OdbcConnection dbConn, string kljucstav = "",  string sifra = "",  string naziv = "",  string nazivartstampa = "",  string jedm = "",  string dokkupca = "",  string kol = "",  string napomena = "",  string napomenaserv = "", string mesto = "")
        {
            // The ten placeholders are bound in the order of the Add calls below, from kljucstav
            // to mesto.
            string StrKomanda = "select sf_wsazurstavzahzaservis(?, ?, ?, ?, ?, ?, ?, ?, ?, ?) from sys.dummy;";
            // upisi u DBLog
            DBData.UpisiUDBLog(dbConn, StrKomanda);
            object SqlResult = null;
            if (DBData.ProveriInsDelUpd(String.Join(" ", StrKomanda, kljucstav, sifra, naziv, nazivartstampa, jedm, dokkupca, kol, napomena, napomenaserv, mesto)))
                return "Nedozvoljeni argumenti !!!";
            OdbcCommand Cmd = new OdbcCommand(StrKomanda);
            Cmd.Parameters.AddWithValue("kljucstav", kljucstav);
            Cmd.Parameters.AddWithValue("sifra", sifra);
            Cmd.Parameters.AddWithValue("naziv", naziv);
            Cmd.Parameters.AddWithValue("nazivartstampa", nazivartstampa);
            Cmd.Parameters.AddWithValue("jedm", jedm);
            Cmd.Parameters.AddWithValue("dokkupca", dokkupca);
            Cmd.Parameters.AddWithValue("kol", kol);
            Cmd.Parameters.AddWithValue("napomena", napomena);
            Cmd.Parameters.AddWithValue("napomenaserv", napomenaserv);
            Cmd.Parameters.AddWithValue("mesto", mesto);
            Cmd.Connection = dbConn;
            Cmd.Transaction = dbConn.BeginTransaction();
            try
            {
                SqlResult = Cmd.ExecuteScalar();
                kljucstav = SqlResult.ToString();
            }
            catch (Exception e)
            {
                kljucstav = DBConnection.ObradiGresku(dbConn, e);
                Cmd.Transaction.Rollback();
            }
            finally
            {
                if (Cmd.Transaction != null && Cmd.Transaction.Connection != null)
                    Cmd.Transaction.Commit();
            }
            return kljucstav;
        }

        /// <summary>
        /// Returns service-request line items from SP_WSDajStavZahZaServis, passing all nine filter
        /// arguments to UzmiDataSet in placeholder order. An omitted filter defaults to an empty
        /// string.
        /// </summary>
        public static DataSet DajStavZahZaServis(OdbcConnection dbConn, string kljucdok = "", string brojdokb = "", string kljucstav="", string vrsta = "", string datum = "", string sifra = "",  string naziv = "",  string mesto = "",  string dokkupca = "")
        {
            string StrKomanda = "call dba.SP_WSDajStavZahZaServis(?,?,?,?,?,?,?,?,?);";
            // upisi u DBLog
            DBData.UpisiUDBLog(dbConn, StrKomanda);
            DataSet sqlData = DBData.UzmiDataSet(dbConn, StrKomanda, kljucdok, brojdokb, kljucstav, vrsta, datum, sifra, naziv, mesto, dokkupca);
            return sqlData;
        }

        /// <summary>
        /// Takes the same nine arguments in the same order as DajStavZahZaServis but sends them to
        /// SP_WSDajZakStavZahZaServis. Neither read opens a transaction or runs
        /// DBData.ProveriInsDelUpd.
        /// </summary>
        public static DataSet DajZakStavZahZaServis(OdbcConnection dbConn, string kljucdok = "", string brojdokb = "", string kljucstav="", string vrsta="", string datum = "", string sifra = "",  string naziv = "",  string mesto = "",  string dokkupca = "")
        {
            string StrKomanda = "call dba.SP_WSDajZakStavZahZaServis(?,?,?,?,?,?,?,?,?);";
            // upisi u DBLog
            DBData.UpisiUDBLog(dbConn, StrKomanda);
            DataSet sqlData = DBData.UzmiDataSet(dbConn, StrKomanda, kljucdok, brojdokb, kljucstav, vrsta, datum, sifra, naziv, mesto, dokkupca);
            return sqlData;
        }

    }
}
