/*
 * Builds SQL text for database functions, stored procedures and selects that work on operative
 * documents, and returns either a scalar result as a string or a DataSet. Values reach the SQL
 * only through three helpers: ZaSQL doubles backslashes and apostrophes, ZaSQLBroj turns text into
 * an integer literal or null, and ZaSQLListuBrojeva does that for a comma-separated list. Most
 * scalar methods follow one path. They build the command, pass it to DBData.UpisiUDBLog and then
 * DBData.ProveriInsDelUpd. They run it with ExecuteScalar in a transaction begun on dbConn, and
 * return the value as text or the message from DBConnection.ObradiGresku. The methods keep no
 * shared state, so each call stands alone. Where a transaction is begun, dbConn must already be
 * open.
 */
using System;
using System.Linq;
using System.Globalization;
using System.Data.Odbc;
using System.Data;
using Alnenor.MIVORIA.DBService;

namespace Alnenor.CPop97.Trgovina
{
    /// <summary>
    /// 
    /// Module DBDokument
    /// Module sa DML komandama koje su potrebne za obradu dokumenata
    /// 
    /// </summary>
    public partial class Dokument
    {

        /// <summary>
        /// Formira otpremnicu na osnovu zahteva na cene iz nekog magacina i ukupno.
        /// Koliko ce u otpremnici koji magacin uzeti i od kojih cena zavisi od modaliteta u sistemskoj tabeli
        /// WSModalitetBac0 u koloni FakturisiBacZahOtp.
        /// </summary>
        /// <param name="dbConn"></param>
        /// <param name="zahID"></param>
        /// <param name="vrstaotp"></param>
        /// <param name="datum"></param>
        /// <param name="izmag"></param>
        /// <returns></returns>
        public static string FormOtpOdZah(OdbcConnection dbConn, string zahID = "", string vrstaotp = "", string datum = "", string izmag = "" )
        {
            // zpf carries the result of each step and is the return value: first the
            // SF_FakturisanZahtev flag, then any error text, then the forming function's result.
            // idVrsteOtp receives the document kind key looked up in the second step.
            string      zpf = string.Empty, idVrsteOtp = string.Empty; 

            #region Uzimamo Y ili N da li postoji bar jedna stavka zahteva sa cenovnikom


            // The first step calls SF_FakturisanZahtev in mode 'O' for this request. A non-numeric
            // zahID becomes SQL null through ZaSQLBroj, so "abc" gives SF_FakturisanZahtev(null,
            // 'O').
            string SQLKom = "select SF_FakturisanZahtev(" + ZaSQLBroj(zahID) + ", 'O') from sys.dummy;";
            DBData.UpisiUDBLog(dbConn, SQLKom);
            object Vr = null;
            OdbcCommand CmdObjekti;

            #endregion

            #region Ubacivanje ID otpremnice na koji se zahtev uzima se zahteva

            // When DBData.ProveriInsDelUpd returns true for the command text, the method returns
            // the fixed message before any transaction is opened or any SQL is run.
            if (DBData.ProveriInsDelUpd( SQLKom))
                return "Nedozvoljeni argumenti !!!";


            // One command object serves all three steps. Later steps change only CommandText and
            // Transaction, so the connection set here carries through.
            CmdObjekti = new OdbcCommand(SQLKom);

            CmdObjekti.Connection = dbConn;
            // Each step gets its own transaction on dbConn. OdbcConnection.BeginTransaction
            // requires an open connection.
            CmdObjekti.Transaction = dbConn.BeginTransaction();

            try
            {
                Vr = CmdObjekti.ExecuteScalar();
                // If the function yields no value, ExecuteScalar returns null and ToString throws,
                // so that case goes through the catch in the same way as a database error.
                zpf = Vr.ToString();

            }
            catch (System.Exception e)
            {
                // The error text from DBConnection.ObradiGresku becomes the result. The early
                // return stops the lookup and forming steps from running for this request.
                zpf = DBConnection.ObradiGresku(dbConn, e);
                CmdObjekti.Transaction.Rollback();

                return zpf;
            }
            finally
            {
                // Committing here keeps the work of this step before the next step begins a new
                // transaction on the same connection.
                if (CmdObjekti.Transaction != null) CmdObjekti.Transaction.Commit();
            }


            #endregion

            #region Uzimamo identifikator vrste dokumenta za formiranje u otpremnicu

            // "D" from SF_FakturisanZahtev means the request is not turned into a delivery note,
            // and that "D" is returned to the caller. Any other value continues to forming the
            // note; error text from the first step has already been returned.
            if (zpf != "D")
            {
                // The requested delivery note kind is given by its brojbpref text and resolved to
                // its vrstadoksk key. For example, vrstaotp "OT" produces where brojbpref='OT'.
                SQLKom = "select vrstadoksk from dba.vrstadok where brojbpref='" + ZaSQL(vrstaotp) + "';";
                DBData.UpisiUDBLog(dbConn, SQLKom);


                if (DBData.ProveriInsDelUpd(SQLKom))
                    return "Nedozvoljeni argumenti !!!";

                // The command object from the first step is reused, now with the lookup text and a
                // fresh transaction.
                CmdObjekti.CommandText = SQLKom;
                CmdObjekti.Transaction = dbConn.BeginTransaction();

                try
                {
                    Vr = CmdObjekti.ExecuteScalar();
                    // idVrsteOtp is later inserted into the SQL without quotes and without
                    // ZaSQLBroj, so it carries the key exactly as returned. When no vrstadok row
                    // matches, the null scalar throws at ToString and the catch returns the error
                    // text.
                    idVrsteOtp = Vr.ToString();
                }
                catch (System.Exception ex)
                {
                    zpf = DBConnection.ObradiGresku(dbConn, ex);
                    CmdObjekti.Transaction.Rollback();

                    return zpf;
                }
                finally
                {
                    if (CmdObjekti.Transaction != null) CmdObjekti.Transaction.Commit();
                }

            #endregion

                // The final step passes the request, the kind key, datum and the warehouse izmag,
                // plus the fixed arguments 'C', 'C' and 0. For example, zahID "15" with key 3
                // gives SF_FormirajOtpremniceZahteva(15, 3, '<datum>', 'C', '<izmag>', 'C', 0).
                SQLKom = "select SF_FormirajOtpremniceZahteva(" + ZaSQLBroj(zahID) + ", " + idVrsteOtp + ", '" + ZaSQL(datum) + "', 'C', '" + ZaSQL(izmag) + "', 'C', 0 ) from sys.dummy;";
                DBData.UpisiUDBLog(dbConn, SQLKom);


                if (DBData.ProveriInsDelUpd(SQLKom))
                    return "Nedozvoljeni argumenti !!!";

                CmdObjekti.CommandText = SQLKom;
                CmdObjekti.Transaction = dbConn.BeginTransaction();

                try
                {
                    Vr = CmdObjekti.ExecuteScalar();
                    zpf = Vr.ToString();
                }
                catch (System.Exception e)
                {
                    // Unlike the first two steps, an error here does not return early. The error
                    // text stays in zpf and reaches the final return.
                    zpf = DBConnection.ObradiGresku(dbConn, e);
                    CmdObjekti.Transaction.Rollback();
                }
                finally
                {
                    if (CmdObjekti.Transaction != null) CmdObjekti.Transaction.Commit();
                }
            }

            // The caller gets "D" when the first step reported it. Otherwise it gets the result or
            // error text of the last step that ran.
            return zpf;
        }




        /// <summary>
        /// Formira fakturu ili PFakturu na osnovu zahteva na cene
        /// </summary>
        /// <param name="dbConn"></param>
        /// <param name="zahID"></param>
        /// <param name="vrstafapf"></param>
        /// <param name="datum"></param>
        /// <param name="zp"></param>
        /// <returns></returns>
        public static string FormFAPFOdZah(OdbcConnection dbConn, string zahID = "", string vrstafapf = "", string datum = "", string zp="")
        {
            // fakturisan first holds the SF_FakturisanZahtev flag, then the forming function's
            // result or error text, and it is the value returned.
            string fakturisan = string.Empty, idVrsteFakPFak = string.Empty;
            string poOtpIPFak = string.Empty;


            // This is the same flag check as the delivery note path, but with mode 'P' instead of
            // 'O'.
            string SQLKom = "select SF_FakturisanZahtev(" + ZaSQLBroj(zahID) + ", 'P') from sys.dummy;";
            DBData.UpisiUDBLog(dbConn, SQLKom);

            OdbcCommand CmdObjekti;
            
            if (DBData.ProveriInsDelUpd(SQLKom))
                return "Nedozvoljeni argumenti !!!";

            // This lookup goes through DBData.UzmiScalar, and no transaction is opened here for
            // it.
            object vr = DBData.UzmiScalar(dbConn, SQLKom);

            // A null scalar is treated as "D". The forming steps are then skipped and "D" is
            // returned.
            if (vr != null)
                fakturisan = vr.ToString();
            else
                fakturisan = "D";

            if (fakturisan != "D")
            {
                SQLKom = "select vrstadoksk from dba.vrstadok where brojbpref='" + ZaSQL(vrstafapf) + "';";
                DBData.UpisiUDBLog(dbConn, SQLKom);


                if (DBData.ProveriInsDelUpd(SQLKom))
                    return "Nedozvoljeni argumenti !!!";

                // When no vrstadok row matches vrstafapf, the literal text null is used. Because
                // it is inserted unquoted, the kind argument reaches the function as SQL null.
                vr = DBData.UzmiScalar(dbConn, SQLKom);
                if (vr != null)
                    idVrsteFakPFak = vr.ToString();
                else
                    idVrsteFakPFak = "null";

                // zp chooses the fifth argument. "P" sends 'N'; any other value, including the
                // empty default, sends 'D'. For example, zp "F" gives (..., 'C', 'D', 'C', 0).
                if (zp == "P")
                {
                    SQLKom = "select SF_FormirajPFaktureZahteva(" + ZaSQLBroj(zahID) + ", " + idVrsteFakPFak + ", '" + ZaSQL(datum) + "', 'C', 'N', 'C', 0 ) from sys.dummy;";
                    DBData.UpisiUDBLog(dbConn, SQLKom);

                    if (DBData.ProveriInsDelUpd(SQLKom))
                        return "Nedozvoljeni argumenti !!!";
                }
                else
                {
                    SQLKom = "select SF_FormirajPFaktureZahteva(" + ZaSQLBroj(zahID) + ", " + idVrsteFakPFak + ", '" + ZaSQL(datum) + "', 'C', 'D', 'C', 0 ) from sys.dummy;";
                    DBData.UpisiUDBLog(dbConn, SQLKom);

                    if (DBData.ProveriInsDelUpd(SQLKom))
                        return "Nedozvoljeni argumenti !!!";
                }

                // Only the forming function runs in a transaction begun here. Its scalar, or the
                // ObradiGresku text, replaces fakturisan.
                CmdObjekti = new OdbcCommand(SQLKom);

                CmdObjekti.Connection = dbConn;
                CmdObjekti.Transaction = dbConn.BeginTransaction();

                try
                {
                    vr = CmdObjekti.ExecuteScalar();

                    // A null result throws at ToString and is handled in the catch like any other
                    // failure.
                    fakturisan = vr.ToString();
                }
                catch (System.Exception e)
                {
                    fakturisan = DBConnection.ObradiGresku(dbConn, e);
                    CmdObjekti.Transaction.Rollback();
                }
                finally
                {
                    if (CmdObjekti.Transaction != null) CmdObjekti.Transaction.Commit();
                }

            }




            return fakturisan;
        }



        #region Ubacivanje i izbacivanje veze operativnog dokumenta

        /// <summary>
        /// Ubacivanje veze izmedju operativnih dokumenata
        /// </summary>
        /// <param name="dbConn"></param>
        /// <param name="roditelj"></param>
        /// <param name="dete"></param>
        /// <param name="svrhaveze"></param>
        /// <returns></returns>
        public static string UbaciVezuOperDok(OdbcConnection dbConn, string roditelj = "", string dete = "", string svrhaveze = "")
        {
            // roditelj and dete pass through ZaSQLBroj, and svrhaveze is sent as quoted text. For
            // example, "10", "11" and "X" give sf_wsubacivezuoperdok(10, 11, 'X'); a non-numeric
            // id becomes null.
            string SQLKom = "select sf_wsubacivezuoperdok(" + ZaSQLBroj(roditelj) + ", " + ZaSQLBroj(dete) + ", '" + ZaSQL(svrhaveze) + "') from sys.dummy;";
            DBData.UpisiUDBLog(dbConn, SQLKom);
         
            object Vr = null;

            if (DBData.ProveriInsDelUpd(SQLKom))
                return "Nedozvoljeni argumenti !!!";

            OdbcCommand CmdObjekti = new OdbcCommand(SQLKom);

            CmdObjekti.Connection = dbConn;
            CmdObjekti.Transaction = dbConn.BeginTransaction();

            try
            {
                Vr = CmdObjekti.ExecuteScalar();
                // SQLKom is reused to hold the outcome. The caller receives one string: the scalar
                // as text on success, or the DBConnection.ObradiGresku text on failure.
                SQLKom = Vr.ToString();
            }
            catch (System.Exception e)
            {
                SQLKom = DBConnection.ObradiGresku(dbConn, e);
                CmdObjekti.Transaction.Rollback();
            }
            finally
            {
                if (CmdObjekti.Transaction != null) CmdObjekti.Transaction.Commit();
            }

            return SQLKom;
        }

        /// <summary>
        /// Izbacivanje veze izmedju operativnih dokumenata
        /// </summary>
        /// <param name="dbConn"></param>
        /// <param name="roditelj"></param>
        /// <param name="dete"></param>
        /// <param name="svrhaveze"></param>
        /// <returns></returns>
        public static string IzbaciVezuOperDok(OdbcConnection dbConn, string roditelj = "", string dete = "", string svrhaveze = "")
        {
            // Arguments are shaped in the same way as in UbaciVezuOperDok, but the call goes to
            // sf_wsizbacivezuoperdok.
            string SQLKom = "select sf_wsizbacivezuoperdok(" + ZaSQLBroj(roditelj) + ", " + ZaSQLBroj(dete) + ", '" + ZaSQL(svrhaveze) + "') from sys.dummy;";
            DBData.UpisiUDBLog(dbConn, SQLKom);
            object Vr = null;

            if (DBData.ProveriInsDelUpd(SQLKom))
                return "Nedozvoljeni argumenti !!!";

            OdbcCommand CmdObjekti = new OdbcCommand(SQLKom);

            CmdObjekti.Connection = dbConn;
            CmdObjekti.Transaction = dbConn.BeginTransaction();

            try
            {
                Vr = CmdObjekti.ExecuteScalar();
                // A null scalar throws at ToString and is returned as ObradiGresku text through
                // the catch.
                SQLKom = Vr.ToString();
            }
            catch (System.Exception e)
            {
                SQLKom = DBConnection.ObradiGresku(dbConn, e);
                CmdObjekti.Transaction.Rollback();
            }
            finally
            {
                if (CmdObjekti.Transaction != null) CmdObjekti.Transaction.Commit();
            }

            return SQLKom;
        }

        /// <summary>
        /// Vraca datasetove o svim postojecim vezama izmedju operativnih dokumenata
        /// </summary>
        /// <param name="dbConn"></param>
        /// <param name="roditelj"></param>
        /// <param name="dete"></param>
        /// <param name="svrhaveze"></param>
        /// <returns>DataSet sa imenom "TabelaVezaOperDok" koja sadrzi
        /// roditelj, dete, svrhaveze</returns>
        public static DataSet DajVezuOperDok(OdbcConnection dbConn, string roditelj = "", string dete = "", string svrhaveze = "")
        {
            // The trailing space keeps the where clause, appended later, separate from the table
            // name.
            string SQLVri = "select roditelj, dete, svrhaveze from dba.VezaOperDok ";
            string SQLUsl = "";

            // Each non-empty filter adds one condition. The first opens with where and later ones
            // join with and. For example, roditelj "5" and svrhaveze "X" give "where roditelj=5
            // and svrhaveze='X'", and with all three empty every row of dba.VezaOperDok is
            // selected.
            if (roditelj != "")
                SQLUsl = "where roditelj=" + ZaSQLBroj(roditelj);
            // The else belongs to the inner if, so where is written only when no earlier condition
            // exists.
            if (dete != "")
                if (SQLUsl != "")
                    SQLUsl = SQLUsl + " and dete=" + ZaSQLBroj(dete);
                else
                    SQLUsl = "where dete=" + ZaSQLBroj(dete);
            if (svrhaveze != "")
                if (SQLUsl != "")
                    SQLUsl = SQLUsl + " and svrhaveze='" + ZaSQL(svrhaveze)+"'";
                else
                    SQLUsl = "where svrhaveze='" + ZaSQL(svrhaveze)+"'";

            SQLVri = SQLVri + SQLUsl + ";";

            DBData.UpisiUDBLog(dbConn, SQLVri);

            // uzimamo dataset
            DataSet dsSoba = DBData.UzmiDataSet(dbConn, SQLVri);

            return dsSoba;
        }

        #endregion

        #region Postavljanje statusa zahteva na cene, trebovanja i ugovora

        /// <summary>
        /// Sets a request's finished mark through sf_wszahtevzavrsen, with ID as an integer or null
        /// and zavrsen as quoted text. It returns the scalar as text, the ObradiGresku text, or the
        /// fixed message when DBData.ProveriInsDelUpd returns true.
        /// </summary>
        public static string ZahtevZavrsen(OdbcConnection dbConn, string ID = "", string zavrsen = "")
        {
            string SQLKom = "select sf_wszahtevzavrsen(" + ZaSQLBroj(ID) + ", '" + ZaSQL(zavrsen) +"') from sys.dummy;";
            DBData.UpisiUDBLog(dbConn, SQLKom);

            object Vr = null;

            if (DBData.ProveriInsDelUpd(SQLKom))
                return "Nedozvoljeni argumenti !!!";

            OdbcCommand CmdObjekti = new OdbcCommand(SQLKom);

            CmdObjekti.Connection = dbConn;
            CmdObjekti.Transaction = dbConn.BeginTransaction();

            try
            {
                Vr = CmdObjekti.ExecuteScalar();
                // A null scalar throws here, so it is reported through DBConnection.ObradiGresku
                // rather than returned as empty text.
                SQLKom = Vr.ToString();
            }
            catch (System.Exception e)
            {
                SQLKom = DBConnection.ObradiGresku(dbConn, e);
                CmdObjekti.Transaction.Rollback();
            }
            finally
            {
                if (CmdObjekti.Transaction != null) CmdObjekti.Transaction.Commit();
            }

            return SQLKom;
        }

        /// <summary>
        /// Follows the same path as ZahtevZavrsen, but calls sf_wstrebovanjezavrseno for the given
        /// ID and zavrsen value.
        /// </summary>
        public static string TrebovanjeZavrseno(OdbcConnection dbConn, string ID = "", string zavrsen = "")
        {
            string SQLKom = "select sf_wstrebovanjezavrseno(" + ZaSQLBroj(ID) + ", '" + ZaSQL(zavrsen) +"') from sys.dummy;";
            DBData.UpisiUDBLog(dbConn, SQLKom);
            
            object Vr = null;

            if (DBData.ProveriInsDelUpd(SQLKom))
                return "Nedozvoljeni argumenti !!!";

            OdbcCommand CmdObjekti = new OdbcCommand(SQLKom);

            CmdObjekti.Connection = dbConn;
            CmdObjekti.Transaction = dbConn.BeginTransaction();

            try
            {
                Vr = CmdObjekti.ExecuteScalar();
                SQLKom = Vr.ToString();
            }
            catch (System.Exception e)
            {
                SQLKom = DBConnection.ObradiGresku(dbConn, e);
                CmdObjekti.Transaction.Rollback();
            }
            finally
            {
                if (CmdObjekti.Transaction != null) CmdObjekti.Transaction.Commit();
            }

            return SQLKom;
        }

        /// <summary>
        /// Follows the same path for one item, calling sf_wsstavkatrebovanjarealizovana with the
        /// item ID and the realizovana text.
        /// </summary>
        public static string StavkaTrebovanjaRealizovana(OdbcConnection dbConn, string ID = "", string realizovana = "")
        {
            string SQLKom = "select sf_wsstavkatrebovanjarealizovana(" + ZaSQLBroj(ID) + ", '" + ZaSQL(realizovana) + "') from sys.dummy;";
            DBData.UpisiUDBLog(dbConn, SQLKom);
           
            object Vr = null;

            if (DBData.ProveriInsDelUpd(SQLKom))
                return "Nedozvoljeni argumenti !!!";

            OdbcCommand CmdObjekti = new OdbcCommand(SQLKom);

            CmdObjekti.Connection = dbConn;
            CmdObjekti.Transaction = dbConn.BeginTransaction();

            try
            {
                Vr = CmdObjekti.ExecuteScalar();
                SQLKom = Vr.ToString();
            }
            catch (System.Exception e)
            {
                SQLKom = DBConnection.ObradiGresku(dbConn, e);
                CmdObjekti.Transaction.Rollback();
            }
            finally
            {
                if (CmdObjekti.Transaction != null) CmdObjekti.Transaction.Commit();
            }

            return SQLKom;
        }

        #endregion

        /// <summary>
        /// Vraca podatke o stavkama zahteva na cene.
        /// </summary>
        /// <param name="dbConn">Konekcija sa bazom</param>
        /// <param name="iddok">ID zahteva</param>
        /// <returns>
        /// 
        /// ID:            ID definisan kao operdoksk zahteva
        /// sifartusl:     Sifra artikla na koji se odnosi stavka zahteva
        /// nazivartusl:   Naziv artikla na koji se odnosi stavka zahteva
        /// jdm:           jedinica mere
        /// 
        /// </returns>

        public static DataSet PodaciStavkiTrebovanja(OdbcConnection dbConn, string iddok = "")
        {
                // Returns one row per item of document iddok. barkod is the list of the article's
                // barcodes whose osobina1 is null, and realizovana is 'D' when fiksnacena is '1',
                // otherwise 'N'. The left outer join keeps items without a linked product, and for
                // those zaproizvod is null.
                string SQLStavke= "select stavkaoperdok.stavkaoperdoksk ID, artikal.sifra sifartusl, artikal.naziv nazivartusl, " + 
                                    "jedm.oznaka jdm, (select list(barkod.barkod) from dba.barkod where barkod.artikalsk=artikal.artikalsk and barkod.osobina1 is null) barkod, stavkaoperdok.kol kolicina, " + 
                                    "if stavkaoperdok.fiksnacena='1' then 'D' else 'N' endif realizovana, " +
                                    "v_proizvodiustavci.proizvodnaziv + '  ' +  v_proizvodiustavci.sadrzaj zaproizvod " +
                                    "from dba.stavkaoperdok join dba.artikal on stavkaoperdok.artikalsk=artikal.artikalsk " + 
                                    "join dba.jedm on stavkaoperdok.jedmsk=jedm.jedmsk " +
                                    "left outer join dba.v_proizvodiustavci on dba.stavkaoperdok.zaproizvod=dba.v_proizvodiustavci.stavkaoperdoksk " +
                            "where stavkaoperdok.operdoksk = " + ZaSQLBroj(iddok) + ";";

                DBData.UpisiUDBLog(dbConn, SQLStavke);

                DataSet dsSoba = DBData.UzmiDataSet(dbConn, SQLStavke);

                return dsSoba;
        }

        /// <summary>
        /// Counts the items of document ID whose magacin is null and returns the count as text, for
        /// example "3", or the ObradiGresku text. It uses DBData.UzmiScalar, with no
        /// DBData.ProveriInsDelUpd check and no transaction begun here.
        /// </summary>
        public static string BrojStavkiNaZahtevuBezFakturisati(OdbcConnection dbConn, string ID = "")
        {
            string SQLKom = string.Empty;

            SQLKom = "select count() from dba.stavkaoperdok where magacin is null and operdoksk=" + ZaSQLBroj(ID) + ";";
            DBData.UpisiUDBLog(dbConn, SQLKom);
            object Vr = null;

            try
            {
                Vr = DBData.UzmiScalar(dbConn, SQLKom);
                SQLKom = Vr.ToString();
            }
            catch (System.Exception e)
            {
                SQLKom = DBConnection.ObradiGresku(dbConn, e);
            }

            return SQLKom;
        }

        #region Na svakoj formi se poziva funkcija da se vidi da postoji aktivan ugovor

        public static string UgovorJeZaOtpFakt(OdbcConnection dbConn, string zasta="", string ID = "")
        {
            // The zasta text comes first and the numeric ID second, the reverse of most calls
            // here.
            string SQLKom = "select sf_ugovorjezaotpfakt('" + ZaSQL(zasta) + "', " + ZaSQLBroj(ID) + ") from sys.dummy;";
            DBData.UpisiUDBLog(dbConn, SQLKom);

            object Vr = null;

            // This command is not passed to DBData.ProveriInsDelUpd, but it still runs inside a
            // transaction begun here, which is committed in finally.
            OdbcCommand CmdObjekti = new OdbcCommand(SQLKom);

            CmdObjekti.Connection = dbConn;
            CmdObjekti.Transaction = dbConn.BeginTransaction();

            try
            {
                Vr = CmdObjekti.ExecuteScalar();
                SQLKom = Vr.ToString();
            }
            catch (System.Exception e)
            {
                SQLKom = DBConnection.ObradiGresku(dbConn, e);
                CmdObjekti.Transaction.Rollback();
            }
            finally
            {
                if (CmdObjekti.Transaction != null) CmdObjekti.Transaction.Commit();
            }

            return SQLKom;
        }


        #endregion

        /// <summary>
        /// Formiranje otpremnica ili faktura na osnovu zadatog zahteva
        /// </summary>
        /// <param name="dbConn"></param>
        /// <param name="ID"></param>
        /// <param name="IDVrsteOtp"></param>
        /// <param name="DatumOtp"></param>
        /// <param name="PoCemu"></param>
        /// <param name="IzMagacina"></param>
        /// <param name="CeneIz"></param>
        /// <param name="UOtp"></param>
        /// <returns></returns>
        public static string FormirajOtpremniceZahteva(OdbcConnection dbConn, string ID = "", string IDVrsteOtp = "", string DatumOtp = "", string PoCemu = "", string IzMagacina = "", string CeneIz = "", string UOtp = "" )
        {
            // The arguments are sent in the order ID, document kind, DatumOtp, PoCemu, IzMagacina,
            // CeneIz, UOtp. Numeric arguments that do not parse become null.
            string SQLKom = "select sf_formirajotpremnicezahteva(" + ZaSQLBroj(ID) + "," + ZaSQLBroj(IDVrsteOtp) + ",'" + ZaSQL(DatumOtp) + "','" + ZaSQL(PoCemu) + "','" + ZaSQL(IzMagacina) + "','" + ZaSQL(CeneIz) + "'," + ZaSQLBroj(UOtp) + ") from sys.dummy;";

            // Unlike FormOtpOdZah, this does no flag check and no brojbpref lookup. The caller
            // supplies the kind key and every mode argument directly.
            DBData.UpisiUDBLog(dbConn, SQLKom);
            object Vr = null;

            if (DBData.ProveriInsDelUpd(SQLKom))
                return "Nedozvoljeni argumenti !!!";

            OdbcCommand CmdObjekti = new OdbcCommand(SQLKom);

            CmdObjekti.Connection = dbConn;
            CmdObjekti.Transaction = dbConn.BeginTransaction();

            try
            {
                Vr = CmdObjekti.ExecuteScalar();
                // A null scalar throws at ToString, so the caller receives ObradiGresku text
                // instead.
                SQLKom = Vr.ToString();
            }
            catch (System.Exception e)
            {
                SQLKom = DBConnection.ObradiGresku(dbConn, e);
                CmdObjekti.Transaction.Rollback();
            }
            finally
            {
                if (CmdObjekti.Transaction != null) CmdObjekti.Transaction.Commit();
            }

            return SQLKom;
        }
        /// <summary>
        /// Proverava da li stavka operdok ima veze do nekog eksternog sistema definisanog u
        /// tabeli sa eksternim sistemima.
        /// </summary>
        /// <param name="dbConn"></param>
        /// <param name="ID"></param>
        /// <param name="EksterniID"></param>
        /// <returns></returns>
        public static string StavkaOperDokImaEksterniID(OdbcConnection dbConn, string ID = "", string EksterniID = "")
        {
            // ID becomes an integer or null, and EksterniID is sent as quoted text.
            string SQLKom = "select SF_WSStavkaOperDokImaEksterniID(" + ZaSQLBroj(ID) + ", '" + ZaSQL(EksterniID) + "') from sys.dummy;";

            DBData.UpisiUDBLog(dbConn, SQLKom);

            object Vr = null;

            try
            {
                // This runs through DBData.UzmiScalar, with no DBData.ProveriInsDelUpd check and
                // no transaction begun here. A null result throws at ToString and is returned as
                // ObradiGresku text.
                Vr = DBData.UzmiScalar(dbConn, SQLKom);
                SQLKom = Vr.ToString();
            }
            catch (System.Exception e)
            {
                SQLKom = DBConnection.ObradiGresku(dbConn, e);
            }

            return SQLKom;
        }

        /// <summary>
        /// Aktivira ili deaktivira ugovor.
        /// </summary>
        /// <param name="dbConn"></param>
        /// <param name="ID"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        public static string StatusUgovora(OdbcConnection dbConn, string ID = "", string status = "" )
        {

            // Follows the same path as the other scalar calls: sf_wsstatusugovora receives the
            // contract ID through ZaSQLBroj and status as quoted text.
            string SQLKom = "select sf_wsstatusugovora(" + ZaSQLBroj(ID) + ", '" + ZaSQL(status) + "') from sys.dummy;";
            DBData.UpisiUDBLog(dbConn, SQLKom);
            object Vr = null;

            if (DBData.ProveriInsDelUpd(SQLKom))
                return "Nedozvoljeni argumenti !!!";

            OdbcCommand CmdObjekti = new OdbcCommand(SQLKom);

            CmdObjekti.Connection = dbConn;
            CmdObjekti.Transaction = dbConn.BeginTransaction();

            try
            {
                Vr = CmdObjekti.ExecuteScalar();
                SQLKom = Vr.ToString();
            }
            catch (System.Exception e)
            {
                SQLKom = DBConnection.ObradiGresku(dbConn, e);
                CmdObjekti.Transaction.Rollback();
            }
            finally
            {
                if (CmdObjekti.Transaction != null) CmdObjekti.Transaction.Commit();
            }

            return SQLKom;
        }

        #region Citamo cenu,rabat i dozvoljeni minus za artikal za dokument
        /// <summary>
        /// Procedura koja posle zadavanja artikla, operativnog dokumenta, valutu ukupnog dokumenta, 
        /// analitike kupca i brojmenjackeg poslovanja ili valuta posiljke uzima cenu i rabat i dozvoljeni minus
        /// za prikazani datum. Relevantna je oznaka tipa cene koja je zadata u WSParametar. Takodje postoji parametar
        /// koji govori da li nam je bitna valuta ukupnog dokumenta ili su nam bitne makar izvedene cene iz te valute.
        /// </summary>
        /// <param name="dbConn"></param>
        /// <param name="artikalID"></param>
        /// <param name="datum"></param>
        /// <param name="valuta"></param>
        /// <param name="analIDkupca"></param>
        /// <param name="vrstadokID"></param>
        /// <param name="komIDkreatora"></param>
        /// <returns></returns>
        public static DataSet CenaRabatArtZaDok(OdbcConnection dbConn, string artikalID = "", string datum = "", string valuta = "", string analIDkupca = "", string vrstadokID = "", string komIDkreatora = "")
        {
            // The procedure gets artikalID, analIDkupca, vrstadokID and komIDkreatora as integers
            // or null, with datum and valuta quoted. For example, artikalID "abc" sends null as
            // the first argument. The DataSet holds whatever the procedure returns.
            string sp = "call dba.SP_WSCenaRabatArtZaDok(" + ZaSQLBroj(artikalID) + ",'" + ZaSQL(datum) + "','" + ZaSQL(valuta) + "'," + ZaSQLBroj(analIDkupca) + "," + ZaSQLBroj(vrstadokID) + "," + ZaSQLBroj(komIDkreatora) + ");";
            DBData.UpisiUDBLog(dbConn, sp);

            DataSet dsSoba = DBData.UzmiDataSet(dbConn, sp);

            return dsSoba;
        }
        #endregion

        /// <summary>
        /// Vraca podatke o svim dokumenatima MU i PL koji nemaju nikakvu vezu u operdok_operdok sa uslovima
        /// koje nalaze u parametrima ulaza.
        /// </summary>
        /// <param name="dbConn"></param>
        /// <param name="sifart"></param>
        /// <param name="nazivart"></param>
        /// <param name="sifmag"></param>
        /// <param name="kontbroj"></param>
        /// <param name="raster1"></param>
        /// <param name="raster2"></param>
        /// <param name="raster3"></param>
        /// <returns></returns>
        public static DataSet PodaciStavkiUlaza(OdbcConnection dbConn, string sifart = "", string nazivart = "", string sifmag = "", string kontbroj = "", string raster1 = "", string raster2 = "", string raster3 = "")
        {

            // The first branch covers document types whose code starts with M, except MNPLISTA.
            // kontbroj is taken from the item itself. popispoulazusk is a typed null integer so
            // both branches have matching columns for the union.
            string SQLStavke = "select (select artikal.sifra from dba.artikal where artikal.artikalsk=stavkaoperdok.artikalsk) sifart, (select artikal.naziv from dba.artikal where artikal.artikalsk=stavkaoperdok.artikalsk) nazivart, " +
                                    "stavkaoperdok.stavkaoperdoksk stavkask, operdok.operdoksk doksk, operdok.brojdokb brojdok, operdok.brojrodb proddok, operdok.datum datum, " + 
                                    "(select valuta.oznaka from dba.valuta where valuta.valutask=operdok.valutask) valuta, (select anal.sifra from dba.anal where anal.analsk=stavkaoperdok.magacin) sifmag, " +
                                    "(select anal.naziv from dba.anal where anal.analsk=operdok.primalac) dobavljac, stavkaoperdok.kontrolnibroj kontbroj, stavkaoperdok.kol kolstavke, " + 
                                    "stavkaoperdok.cenavaldob cenauvaldob, stavkaoperdok.cenadob cenadob, stavkaoperdok.nabcena nabcena, stavkaoperdok.cenanab cenanab, " + 
                                    "stavkaoperdok.vpcena vpcena, stavkaoperdok.mpcena mpcena, " +
                                    "(select OsobinaArt.naziv from dba.osobinaart key join dba.osobinagrupeart where osobinagrupeart.osobinagrupeartsk=kolstavke.osobina1) os1, kolstavke.vrednost1 vr1, " + 
                                    "(select OsobinaArt.naziv from dba.osobinaart key join dba.osobinagrupeart where osobinagrupeart.osobinagrupeartsk=kolstavke.osobina2) os2, kolstavke.vrednost2 vr2, " + 
                                    "(select OsobinaArt.naziv from dba.osobinaart key join dba.osobinagrupeart where osobinagrupeart.osobinagrupeartsk=kolstavke.osobina3) os3, kolstavke.vrednost3 vr3, " + 
                                    "kolstavke.kol kolrastera, cast(NULL as integer) popispoulazusk " +
                                    "from dba.tipdok key join dba.vrstadok key join dba.operdok key join dba.stavkaoperdok left outer join dba.kolstavke where dugpotr='D' and kontBroj is not null and " + 
                                    "left(tipdok.sifra,1)='M' and tipdok.sifra<>'MNPLISTA' ";


            // The second branch covers only MNPLISTA. kontbroj and the raster rows come through
            // popispoulazu, so one item can produce several rows, one for each joined popispoulazu
            // and kolstavke row.
            string SQLStavke2 = "select (select artikal.sifra from dba.artikal where artikal.artikalsk=stavkaoperdok.artikalsk) sifart, (select artikal.naziv from dba.artikal where artikal.artikalsk=stavkaoperdok.artikalsk) nazivart, " +
                                   "stavkaoperdok.stavkaoperdoksk stavkask, operdok.operdoksk doksk, operdok.brojdokb brojdok, operdok.brojrodb proddok, operdok.datum datum, " + 
                                   "(select valuta.oznaka from dba.valuta where valuta.valutask=operdok.valutask) valuta, (select anal.sifra from dba.anal where anal.analsk=stavkaoperdok.magacin) sifmag, " + 
                                    "(select anal.naziv from dba.anal where anal.analsk=operdok.primalac) dobavljac, popispoulazu.kontrolnibroj kontbroj, stavkaoperdok.kol kolstavke, " + 
                                    "stavkaoperdok.cenavaldob cenauvaldob, stavkaoperdok.cenadob cenadob, stavkaoperdok.nabcena nabcena, stavkaoperdok.cenanab cenanab, " +
                                    "stavkaoperdok.vpcena vpcena, stavkaoperdok.mpcena mpcena, " +
                                    "(select OsobinaArt.naziv from dba.osobinaart key join dba.osobinagrupeart where osobinagrupeart.osobinagrupeartsk=kolstavke.osobina1) os1, kolstavke.vrednost1 vr1, " + 
                                    "(select OsobinaArt.naziv from dba.osobinaart key join dba.osobinagrupeart where osobinagrupeart.osobinagrupeartsk=kolstavke.osobina2) os2, kolstavke.vrednost2 vr2, " + 
                                    "(select OsobinaArt.naziv from dba.osobinaart key join dba.osobinagrupeart where osobinagrupeart.osobinagrupeartsk=kolstavke.osobina3) os3, kolstavke.vrednost3 vr3, " + 
                                    "kolstavke.kol kolrastera, popispoulazu.popispoulazusk " +
                                    "from dba.tipdok key join dba.vrstadok key join dba.operdok key join dba.stavkaoperdok left outer join dba.popispoulazu on " + 
                                    "popispoulazu.stavkaoperdoksk=stavkaoperdok.stavkaoperdoksk left outer join dba.kolstavke on kolstavke.popispoulazusk=popispoulazu.popispoulazusk where dugpotr='D' and KontBroj is not null and tipdok.sifra='MNPLISTA' ";

            // The same filter text is appended to both branches. It uses the select-list names
            // sifart, nazivart, sifmag, kontbroj and vr1 to vr3, so both branches need those
            // column names.
            string SQLuslovi = "";

            if (sifart != "")
            {
                // A leading or trailing % switches the filter to like and appends one more %.
                // "%AB" gives like '%AB%', "AB%" gives like 'AB%%', and "AB" gives = 'AB'. The
                // indexing is reached only for non-empty strings.
                if (sifart[0].ToString() == "%" || sifart[sifart.Length - 1].ToString() == "%")
                    SQLuslovi = SQLuslovi + " and sifart like '" + ZaSQL(sifart) + "%'";
                else
                    SQLuslovi = SQLuslovi + " and sifart = '" + ZaSQL(sifart) + "'";
            }

            if (nazivart != "")
            {
                if (nazivart[0].ToString() == "%" || nazivart[nazivart.Length - 1].ToString() == "%")
                    SQLuslovi = SQLuslovi + " and nazivart like '" + ZaSQL(nazivart) + "%'";
                else
                    SQLuslovi = SQLuslovi + " and nazivart = '" + ZaSQL(nazivart) + "'";
            }

            if (sifmag != "")
                SQLuslovi = SQLuslovi + " and sifmag = '" + ZaSQL(sifmag) + "'";

            if (kontbroj != "")
                SQLuslovi = SQLuslovi + " and kontbroj = '" + ZaSQL(kontbroj) + "'";

            if (raster1 != "")
                SQLuslovi = SQLuslovi + " and vr1 = '" + ZaSQL(raster1) + "'";

            if (raster2 != "")
                SQLuslovi = SQLuslovi + " and vr2 = '" + ZaSQL(raster2) + "'";

            if (raster3 != "")
                SQLuslovi = SQLuslovi + " and vr3 = '" + ZaSQL(raster3) + "'";

            SQLStavke += SQLuslovi;
            SQLStavke2 += SQLuslovi; 

            // union joins the two branches and, as SQL union does, drops rows that are identical
            // in every column.
            SQLStavke = SQLStavke + " union " + SQLStavke2 + ";";

            DBData.UpisiUDBLog(dbConn, SQLStavke);

            DataSet dsSoba = DBData.UzmiDataSet(dbConn, SQLStavke);

            return dsSoba;
        }

        /// <summary>
        /// Procedura za povratni ambalazu koja za artikle MR, MRAMB, PSA kojima je prometovano na dokumentu dokumenta
        /// pod id-em dokID vraca razliku u stanju emabalaze za prikazan datum.
        /// </summary>
        /// <param name="dbConn"></param>
        /// <param name="dokID"></param>
        /// <returns></returns>
        public static DataSet StavkeReversaPovAmb(OdbcConnection dbConn, string dokID = "")
        {
            // Calls the stored procedure with the document id as an integer or null, and returns
            // its result sets as a DataSet.
            string SQLStavke = "call dba.SP_StavkeReversaPovAmb(" + ZaSQLBroj(dokID) + ");";

            DBData.UpisiUDBLog(dbConn, SQLStavke);

            DataSet dsSoba = DBData.UzmiDataSet(dbConn, SQLStavke);

            return dsSoba;
        }

        /// <summary>
        /// Procedura koja od posledjeg dokumenta dokID formira reverzal povratne ambalaze na osnovu stavki na 
        /// kojima se nalaze id-evi artikala koji imaju marker povratne ambalaze.
        /// </summary>
        /// <param name="dbConn"></param>
        /// <param name="dokID"></param>
        /// <param name="stavke"></param>
        /// <returns></returns>
        public static string FormirajReversPovAmb(OdbcConnection dbConn, string dokID = "", string stavke = "")
        {
            // stavke is sent as a single quoted text argument, with only apostrophes and
            // backslashes doubled. Its contents are left to SF_FormirajReversPovAmb to read.
            string SQLStavke = "select SF_FormirajReversPovAmb(" + ZaSQLBroj(dokID) + ", '" + ZaSQL(stavke) + "') from sys.dummy;"; 

            DBData.UpisiUDBLog(dbConn, SQLStavke);

            object Vr = null;

            if (DBData.ProveriInsDelUpd(SQLStavke))
                return "Nedozvoljeni argumenti !!!";

            // Follows the same transaction and result path as the other scalar calls. A null
            // scalar ends up as ObradiGresku text.
            OdbcCommand CmdObjekti = new OdbcCommand(SQLStavke);

            CmdObjekti.Connection = dbConn;
            CmdObjekti.Transaction = dbConn.BeginTransaction();

            try
            {
                Vr = CmdObjekti.ExecuteScalar();
                SQLStavke = Vr.ToString();
            }
            catch (System.Exception e)
            {
                SQLStavke = DBConnection.ObradiGresku(dbConn, e);
                CmdObjekti.Transaction.Rollback();
            }
            finally
            {
                if (CmdObjekti.Transaction != null) CmdObjekti.Transaction.Commit();
            }

            return SQLStavke;
        }


        /// <summary>
        /// Procedura koja od zadatih operativnih dokumenata formira ukupne mase dokumenata gde
        /// zadaje jedinicu mere u koju se masa prevodi
        /// </summary>
        /// <param name="dbConn"></param>
        /// <param name="iddok"></param>
        /// <param name="jedm"></param>
        /// <returns></returns>
        public static DataSet MasaPoDokumentu(OdbcConnection dbConn, string iddok = "", string jedm = "")
        {
            // Gives one row per document, summing SF_MasaStavke over items linked through
            // stavkaoperdok_operdok whose artikal.tip is 'A'. The target unit key is looked up by
            // its oznaka. iddok goes through ZaSQLListuBrojeva, so "12, 7,x" becomes in ( 12, 7,
            // null ).
            string SQLStavke = "SELECT (OperDok.OperDokSK) ID,( OperDok.BrojDokB ) BrojDok, (select anal.komsk from dba.anal where anal.analsk=OperDok.Primalac) KomSK,   " +
                                "Sum( SF_MasaStavke( StavkaOperDok.StavkaOperDokSK, (select jedmsk from dba.jedm where oznaka='" + ZaSQL(jedm) + "'), 'T', 'D' ) ) Masa FROM dba.operdok, dba.stavkaoperdok, dba.tipdok, dba.vrstadok, dba.artikal, dba.stavkaoperdok_operdok WHERE ( dba.vrstadok.tipdoksk = dba.tipdok.tipdoksk ) " +
                                "and ( dba.vrstadok.vrstadoksk = dba.operdok.vrstadoksk ) and ( dba.artikal.artikalsk = dba.stavkaoperdok.artikalsk ) and ( dba.stavkaoperdok_operdok.stavkaoperdoksk = dba.stavkaoperdok.stavkaoperdoksk ) and ( dba.stavkaoperdok_operdok.operdoksk = dba.operdok.operdoksk ) and ( ( dba.artikal.tip = 'A' ) " + 
                                "AND ( dba.operdok.operdoksk in ( " + ZaSQLListuBrojeva(iddok) + " ) ) ) GROUP BY dba.operdok.operdoksk, dba.operdok.brojdokb, dba.operdok.primalac ;";



            DBData.UpisiUDBLog(dbConn, SQLStavke);

            DataSet dsSoba = DBData.UzmiDataSet(dbConn, SQLStavke);

            return dsSoba;
        }


        /// <summary>
        /// Procedura koja na prosledjenu stavku ubacuje serijski broj
        /// </summary>
        /// <param name="dbConn"></param>
        /// <param name="IDStavke"></param>
        /// <param name="serbroj"></param>
        /// <returns></returns>
        public static string UbaciSerBroj(OdbcConnection dbConn, string IDStavke = "", string serbroj = "")
        {
            // The item id becomes an integer or null, and serbroj is sent as quoted text to
            // sf_wsubaciserbroj.
            string SQLStav = "select sf_wsubaciserbroj(" + ZaSQLBroj(IDStavke) + ", '" + ZaSQL(serbroj) + "') from sys.dummy;";
            DBData.UpisiUDBLog(dbConn, SQLStav);
            object Vr = null;

            if (DBData.ProveriInsDelUpd(SQLStav))
                return "Nedozvoljeni argumenti !!!";

            OdbcCommand CmdObjekti = new OdbcCommand(SQLStav);

            CmdObjekti.Connection = dbConn;
            CmdObjekti.Transaction = dbConn.BeginTransaction();

            try
            {
                Vr = CmdObjekti.ExecuteScalar();
                SQLStav = Vr.ToString();
            }
            catch (System.Exception e)
            {
                // Here the catch returns e.Message directly, not DBConnection.ObradiGresku, so the
                // caller gets the exception's own message.
                SQLStav = e.Message;
                
                CmdObjekti.Transaction.Rollback();
            }
            finally
            {
                if (CmdObjekti.Transaction != null) CmdObjekti.Transaction.Commit();
            }

            return SQLStav;
        }


        /// <summary>
        /// Procedura koja brise serijski broj prosledjen kao identifikator svog reda
        /// </summary>
        /// <param name="dbConn"></param>
        /// <param name="IDSerBroj"></param>
        /// <returns></returns>
        public static string IzbaciSerBroj(OdbcConnection dbConn, string IDSerBroj = "")
        {
            // The serial number row id becomes an integer or null. A non-numeric IDSerBroj sends
            // sf_wsizbaciserbroj(null).
            string SQLStav = "select sf_wsizbaciserbroj(" + ZaSQLBroj(IDSerBroj) + ") from sys.dummy;";
            DBData.UpisiUDBLog(dbConn, SQLStav);
            object Vr = null;

            if (DBData.ProveriInsDelUpd(SQLStav))
                return "Nedozvoljeni argumenti !!!";

            OdbcCommand CmdObjekti = new OdbcCommand(SQLStav);

            CmdObjekti.Connection = dbConn;
            CmdObjekti.Transaction = dbConn.BeginTransaction();

            try
            {
                Vr = CmdObjekti.ExecuteScalar();
                // The parameter IDSerBroj is reused to hold the outcome: the scalar as text, or
                // e.Message from the catch.
                IDSerBroj = Vr.ToString();
            }
            catch (System.Exception e)
            {
                IDSerBroj = e.Message;
                CmdObjekti.Transaction.Rollback();
            }
            finally
            {
                if (CmdObjekti.Transaction != null) CmdObjekti.Transaction.Commit();
            }
            return IDSerBroj;
        }


        /// <summary>
        /// Udvostrucava obrnute kose crte i apostrofe u vrednosti koja se u SQL ubacuje kao tekst.
        /// </summary>
        /// <param name="vrednost"></param>
        /// <returns></returns>
        private static string ZaSQL(string vrednost)
        {
            if (vrednost == null)
                return vrednost;

            // Doubling backslashes and apostrophes keeps a value inside its SQL quotes as it is,
            // so O'Neil is sent as O''Neil and C:\new as C:\\new. A null passes through, and string
            // concatenation then inserts it as empty text.
            return vrednost.Replace("\\", "\\\\").Replace("'", "''");
        }

        /// <summary>
        /// Vraca celobrojnu vrednost za SQL, ili null ako vrednost nije ceo broj.
        /// </summary>
        /// <param name="vrednost"></param>
        /// <returns></returns>
        private static string ZaSQLBroj(string vrednost)
        {
            long broj;
            // Parsing uses the invariant culture with NumberStyles.Integer, which allows
            // surrounding spaces and a sign. " 15 " gives "15" and "+7" gives "7". "4.5", "", or a
            // value past the long range such as "99999999999999999999" gives "null".
            if (vrednost != null && long.TryParse(vrednost, NumberStyles.Integer, CultureInfo.InvariantCulture, out broj))
                return broj.ToString(CultureInfo.InvariantCulture);

            return "null";
        }

        /// <summary>
        /// Vraca listu celih brojeva odvojenih zarezom za SQL.
        /// </summary>
        /// <param name="vrednosti"></param>
        /// <returns></returns>
        private static string ZaSQLListuBrojeva(string vrednosti)
        {
            // A null list gives a single null. An empty string splits into one empty piece, which
            // also becomes null.
            if (vrednosti == null)
                return "null";

            // Each comma-separated piece is converted on its own and duplicates are kept. "3,3"
            // gives "3, 3" and "5,,x" gives "5, null, null".
            return string.Join(", ", vrednosti.Split(',').Select(ZaSQLBroj));
        }

    }
}
