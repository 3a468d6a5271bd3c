/*
 * Exposes database operations as ASMX web methods that are thin wrappers around static methods of
 * Dokument, Komitent and Artikal. Each wrapper opens its own ODBC connection from the class's DSN,
 * credential and request-count fields, passes that connection first and then its string arguments
 * unchanged, and returns the callee's string or DataSet untouched. No connection or other
 * per-request state outlives a call, because the connection is closed in a finally block whether
 * or not the callee succeeds. Exceptions are rethrown after cleanup, so the client sees the
 * callee's own error.
 */
namespace AlnenorWebService
{
    using Alnenor.MIVORIA.DBService;
    using Alnenor.CPop97.FOP;
    using Alnenor.CPop97.Trgovina;
    using System;
    using System.Data;
    using System.Data.Odbc;
    using System.Web;
    using System.Web.Services;

    public partial class AlnenorWebService : WebService
    {
        /// <summary>
        /// Forwards the nine header fields of the record keyed by idTovList to
        /// Dokument.AzurZagTovList in the order they arrive. Every value is a string, including the
        /// date and time fields, so any format rules belong to the callee; this wrapper does no
        /// parsing, trimming or validation of its own.
        /// </summary>
        [WebMethod]
        public string AzurZagTovList(
            string idTovList
            , string vrstadokumenta
            , string datum
            , string kreator
            , string vozac
            , string pocetak
            , string zavrsetak
            , string planirano
            , string regbrvozila)
        {
            // Starts as null so the finally block can tell whether ConnectOdbc returned a
            // connection. If ConnectOdbc throws, the variable stays null and no disconnect is
            // attempted on an object that was never created.
            OdbcConnection oooMySQLConn = null;
            // Holds the callee's result unchanged. A null reaches the client only if
            // Dokument.AzurZagTovList itself returns null, because on an exception this value is
            // never returned.
            string lsRetVal = null;
            string lsErr = string.Empty;

            try
            {
                // A fresh connection is requested for each web call, using the alnenorDbUserName
                // and alnenorDbPassword pair. alnenorRequestCount is handed over as it stands, and
                // nothing in this method changes it.
                oooMySQLConn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);

                // The connection goes first, followed by the request arguments in declaration
                // order. Two string arguments swapped by mistake would still compile, so the order
                // must be checked by hand against the callee's signature.
                lsRetVal = Dokument.AzurZagTovList(
                    oooMySQLConn
                    , idTovList
                    , vrstadokumenta
                    , datum
                    , kreator
                    , vozac
                    , pocetak
                    , zavrsetak
                    , planirano
                    , regbrvozila);
            }
            catch (Exception ex)
            {
                lsErr = ex.Message;
                // A bare throw rethrows the caught exception with its original stack trace. The
                // finally block has already closed the connection by the time ASP.NET's web
                // service host reports the error to the SOAP client as a fault.
                throw;
            }
            finally
            {
                // Runs on success and on failure alike. The null check covers the case where
                // ConnectOdbc failed before anything was assigned.
                if (oooMySQLConn != null)
                {
                    DBConnection.Disconnect(oooMySQLConn);
                    // Clearing the local after Disconnect stops the closed connection from being
                    // reached again later in the method. The same cleanup is repeated in each
                    // wrapper below.
                    oooMySQLConn = null;
                }
            }

            // Reached only when the try block completed, because the catch block never swallows an
            // exception.
            return lsRetVal;
        }

        /// <summary>
        /// Takes only idTovList and hands it, with a new connection, to Dokument.IzbaciZagTovList.
        /// An empty or unknown key is passed through unchecked, so how it is handled depends
        /// entirely on that method.
        /// </summary>
        [WebMethod]
        public string IzbaciZagTovList(string idTovList)
        {
            OdbcConnection oooMySQLConn = null;
            string lsRetVal = null;
            string lsErr = string.Empty;

            try
            {
                // Uses the same read-write credential pair as AzurZagTovList. Every wrapper that
                // returns a string connects this way.
                oooMySQLConn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);

                lsRetVal = Dokument.IzbaciZagTovList(
                    oooMySQLConn
                    , idTovList);
            }
            catch (Exception ex)
            {
                lsErr = ex.Message;
                throw;
            }
            finally
            {
                if (oooMySQLConn != null)
                {
                    DBConnection.Disconnect(oooMySQLConn);
                    oooMySQLConn = null;
                }
            }

            return lsRetVal;
        }

        /// <summary>
        /// Forwards idTovList and then idFakt to Dokument.UbaciFaktNaTovList. IzbaciFaktSaTovList
        /// below takes the same two keys in the same order, so a client can reuse identical
        /// arguments for the reverse call.
        /// </summary>
        [WebMethod]
        public string UbaciFaktNaTovList(
            string idTovList
            , string idFakt)
        {
            OdbcConnection oooMySQLConn = null;
            string lsRetVal = null;
            string lsErr = string.Empty;

            try
            {
                oooMySQLConn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);

                lsRetVal = Dokument.UbaciFaktNaTovList(
                    oooMySQLConn
                    , idTovList
                    , idFakt);
            }
            catch (Exception ex)
            {
                lsErr = ex.Message;
                throw;
            }
            finally
            {
                if (oooMySQLConn != null)
                {
                    DBConnection.Disconnect(oooMySQLConn);
                    oooMySQLConn = null;
                }
            }

            return lsRetVal;
        }

        /// <summary>
        /// Takes the same (idTovList, idFakt) pair as UbaciFaktNaTovList. Each call opens and
        /// closes its own connection, so an insert followed by a removal runs on two separate
        /// connections, and this layer does not tie them into one transaction.
        /// </summary>
        [WebMethod]
        public string IzbaciFaktSaTovList(
            string idTovList
            , string idFakt)
        {
            OdbcConnection oooMySQLConn = null;
            string lsRetVal = null;
            string lsErr = string.Empty;

            try
            {
                oooMySQLConn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);

                lsRetVal = Dokument.IzbaciFaktSaTovList(
                    oooMySQLConn
                    , idTovList
                    , idFakt);
            }
            catch (Exception ex)
            {
                lsErr = ex.Message;
                throw;
            }
            finally
            {
                if (oooMySQLConn != null)
                {
                    DBConnection.Disconnect(oooMySQLConn);
                    oooMySQLConn = null;
                }
            }

            return lsRetVal;
        }

        /// <summary>
        /// Returns the DataSet built by Dokument.PodaciTovarnogLista for the given IDTL, BrTL, IDFA
        /// and BrFA values and the datumod..datumdo range. All six filters are forwarded as
        /// received, so an empty one reaches the callee as an empty string and is interpreted
        /// there.
        /// </summary>
        [WebMethod]
        public DataSet PodaciTovarnogLista(
            string IDTL
            , string BrTL
            , string IDFA
            , string BrFA
            , string datumod
            , string datumdo)
        {
            OdbcConnection oooMySQLConn = null;
            DataSet lsRetVal = null;
            string lsErr = string.Empty;

            try
            {
                // Connects with alnenorDbROUserName and alnenorDbROPassword instead of the pair
                // the writing wrappers use. The DSN and request count come from the same fields.
                oooMySQLConn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                // The callee receives its arguments in declaration order, the same as the other
                // wrappers. The DataSet is then serialized by the web service framework for the
                // SOAP response.
                lsRetVal = Dokument.PodaciTovarnogLista(
                    oooMySQLConn,
                    IDTL, 
                    BrTL, 
                    IDFA, 
                    BrFA,
                    datumod,
                    datumdo);
            }
            catch (Exception ex)
            {
                lsErr = ex.Message;
                throw;
            }
            finally
            {
                if (oooMySQLConn != null)
                {
                    DBConnection.Disconnect(oooMySQLConn);
                    oooMySQLConn = null;
                }
            }

            return lsRetVal;
        }

        /// <summary>
        /// Passes kljuc, stpov, datum, cene, knjizi and fabezotp, in that order, to
        /// Dokument.FormirajStornoOperDok over a read-write connection and returns its string. The
        /// whole call is on one line, which makes it easy to compare with the callee's parameter
        /// list.
        /// </summary>
        [WebMethod]
        public string FormirajStornoOperDok(
            string kljuc
            , string stpov
            , string datum
            , string cene
            , string knjizi
            , string fabezotp)
        {
            OdbcConnection oooMySQLConn = null;
            string lsRetVal = null;
            string lsErr = string.Empty;

            try
            {
                oooMySQLConn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);

                // A failure inside FormirajStornoOperDok propagates through the rethrow below.
                // Nothing here retries the call or undoes any part of it.
                lsRetVal = Dokument.FormirajStornoOperDok(oooMySQLConn, kljuc, stpov, datum, cene, knjizi, fabezotp);
            }
            catch (Exception ex)
            {
                lsErr = ex.Message;
                throw;
            }
            finally
            {
                if (oooMySQLConn != null)
                {
                    DBConnection.Disconnect(oooMySQLConn);
                    oooMySQLConn = null;
                }
            }

            return lsRetVal;
        }


        /// <summary>
        /// Sends IDFA and then IDPD to Dokument.PoveziFAiPD. The FA key must come before the PD
        /// key, because both are plain strings and the compiler cannot tell them apart.
        /// </summary>
        [WebMethod]
        public string PoveziFAiPD(
            string IDFA
            , string IDPD)
        {
            OdbcConnection oooMySQLConn = null;
            string lsRetVal = null;
            string lsErr = string.Empty;

            try
            {
                oooMySQLConn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);

                lsRetVal = Dokument.PoveziFAiPD(
                    oooMySQLConn
                    , IDFA
                    , IDPD);
            }
            catch (Exception ex)
            {
                lsErr = ex.Message;
                throw;
            }
            finally
            {
                if (oooMySQLConn != null)
                {
                    DBConnection.Disconnect(oooMySQLConn);
                    oooMySQLConn = null;
                }
            }

            return lsRetVal;
        }

        /// <summary>
        /// First of the wrappers that call Komitent rather than Dokument. NaDan, OrgJed, RMesto,
        /// MBP and Uslov are passed through in order, and the callee's DataSet is returned without
        /// any filtering here.
        /// </summary>
        [WebMethod]
        public DataSet PodaciRadnika(
            string NaDan
            , string OrgJed
            , string RMesto
            , string MBP
            , string Uslov)
        {
            OdbcConnection oooMySQLConn = null;
            DataSet lsRetVal = null;
            string lsErr = string.Empty;

            try
            {
                // Uses the alnenorDbROUserName pair, as PodaciTovarnogLista does.
                oooMySQLConn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                lsRetVal = Komitent.PodaciRadnika(
                    oooMySQLConn
                    , NaDan
                    , OrgJed
                    , RMesto
                    , MBP
                    , Uslov);
            }
            catch (Exception ex)
            {
                lsErr = ex.Message;
                throw;
            }
            finally
            {
                if (oooMySQLConn != null)
                {
                    DBConnection.Disconnect(oooMySQLConn);
                    oooMySQLConn = null;
                }
            }

            return lsRetVal;
        }

        /// <summary>
        /// The exposed name NetoZaradeRadnika differs from the callee Komitent.NetoZaradaRadnika,
        /// so renaming either one must keep this mapping in sync. OdDatuma and DoDatuma are passed
        /// first, then MBP and Uslov.
        /// </summary>
        [WebMethod]
        public DataSet NetoZaradeRadnika(
            string OdDatuma
            , string DoDatuma
            , string MBP
            , string Uslov)

        {
            OdbcConnection oooMySQLConn = null;
            DataSet lsRetVal = null;
            string lsErr = string.Empty;

            try
            {
                // Read query over the alnenorDbROUserName pair. A wrong date string is not caught
                // here and surfaces only through whatever the callee throws.
                oooMySQLConn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                lsRetVal = Komitent.NetoZaradaRadnika(
                    oooMySQLConn
                    , OdDatuma
                    , DoDatuma
                    , MBP
                    , Uslov);
            }
            catch (Exception ex)
            {
                lsErr = ex.Message;
                throw;
            }
            finally
            {
                if (oooMySQLConn != null)
                {
                    DBConnection.Disconnect(oooMySQLConn);
                    oooMySQLConn = null;
                }
            }

            return lsRetVal;
        }

        /// <summary>
        /// Takes mbp, datum, fleg, dum and kritobrldsk, then one string per slot d1 through d31,
        /// and forwards them positionally to Komitent.UbaciRSate. The wrapper knows nothing about
        /// month length, so d29 to d31 are forwarded whatever the month is.
        /// </summary>
        [WebMethod]
        public string UbaciRSate(
            string mbp,
            string datum,
            string fleg,
            string dum,
            string kritobrldsk,
            string d1,
            string d2,
            string d3,
            string d4,
            string d5,
            string d6,
            string d7,
            string d8,
            string d9,
            string d10,
            string d11,
            string d12,
            string d13,
            string d14,
            string d15,
            string d16,
            string d17,
            string d18,
            string d19,
            string d20,
            string d21,
            string d22,
            string d23,
            string d24,
            string d25,
            string d26,
            string d27,
            string d28,
            string d29,
            string d30,
            string d31)
        {
            OdbcConnection oooMySQLConn = null;
            string lsRetVal = null;
            string lsErr = string.Empty;

            try
            {
                oooMySQLConn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);

                // The d arguments must stay in ascending order here. Komitent.UbaciRSate receives
                // them by position, so a slip would shift values between days without any compile
                // error.
                lsRetVal = Komitent.UbaciRSate(
                        oooMySQLConn
                        , mbp
                        , datum
                        , fleg
                        , dum
                        , kritobrldsk
                        , d1
                        , d2
                        , d3
                        , d4
                        , d5
                        , d6
                        , d7
                        , d8
                        , d9
                        , d10
                        , d11
                        , d12
                        , d13
                        , d14
                        , d15
                        , d16
                        , d17
                        , d18
                        , d19
                        , d20
                        , d21
                        , d22
                        , d23
                        , d24
                        , d25
                        , d26
                        , d27
                        , d28
                        , d29
                        , d30
                        , d31);
            }
            catch (Exception ex)
            {
                lsErr = ex.Message;
                throw;
            }
            finally
            {
                if (oooMySQLConn != null)
                {
                    DBConnection.Disconnect(oooMySQLConn);
                    oooMySQLConn = null;
                }
            }

            return lsRetVal;
        }

        /// <summary>
        /// Has the same argument list as UbaciRSate with kljuc in front, so an update sends the
        /// whole row again, including all thirty-one day values, not just the fields that changed.
        /// </summary>
        [WebMethod]
        public string AzurRSati(
            string kljuc,
            string mbp,
            string datum,
            string fleg,
            string dum,
            string kritobrldsk,
            string d1,
            string d2,
            string d3,
            string d4,
            string d5,
            string d6,
            string d7,
            string d8,
            string d9,
            string d10,
            string d11,
            string d12,
            string d13,
            string d14,
            string d15,
            string d16,
            string d17,
            string d18,
            string d19,
            string d20,
            string d21,
            string d22,
            string d23,
            string d24,
            string d25,
            string d26,
            string d27,
            string d28,
            string d29,
            string d30,
            string d31)
        {
            OdbcConnection oooMySQLConn = null;
            string lsRetVal = null;
            string lsErr = string.Empty;

            try
            {
                oooMySQLConn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);

                // kljuc goes right after the connection and before mbp, matching the parameter
                // order. The remaining arguments line up one-for-one with those sent to
                // Komitent.UbaciRSate.
                lsRetVal = Komitent.AzurRSati(
                        oooMySQLConn
                        , kljuc
                        , mbp
                        , datum
                        , fleg
                        , dum
                        , kritobrldsk
                        , d1
                        , d2
                        , d3
                        , d4
                        , d5
                        , d6
                        , d7
                        , d8
                        , d9
                        , d10
                        , d11
                        , d12
                        , d13
                        , d14
                        , d15
                        , d16
                        , d17
                        , d18
                        , d19
                        , d20
                        , d21
                        , d22
                        , d23
                        , d24
                        , d25
                        , d26
                        , d27
                        , d28
                        , d29
                        , d30
                        , d31);
            }
            catch (Exception ex)
            {
                lsErr = ex.Message;
                throw;
            }
            finally
            {
                if (oooMySQLConn != null)
                {
                    DBConnection.Disconnect(oooMySQLConn);
                    oooMySQLConn = null;
                }
            }

            return lsRetVal;
        }

        /// <summary>
        /// Needs only kljuc, the same key AzurRSati takes first, and returns Komitent.IzbaciRSate's
        /// string unchanged.
        /// </summary>
        [WebMethod]
        public string IzbaciRSate(string kljuc)
        {
            OdbcConnection oooMySQLConn = null;
            string lsRetVal = null;
            string lsErr = string.Empty;

            try
            {
                oooMySQLConn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);

                lsRetVal = Komitent.IzbaciRSate(
                        oooMySQLConn
                        , kljuc);
            }
            catch (Exception ex)
            {
                lsErr = ex.Message;
                throw;
            }
            finally
            {
                if (oooMySQLConn != null)
                {
                    DBConnection.Disconnect(oooMySQLConn);
                    oooMySQLConn = null;
                }
            }

            return lsRetVal;
        }

        /// <summary>
        /// Returns Komitent.PodaciRSati results for mbp, kritobrldsk and uslov over the
        /// alnenorDbROUserName connection. mbp and kritobrldsk are the same fields that the insert
        /// and update wrappers accept.
        /// </summary>
        [WebMethod]
        public DataSet PodaciRSati(
            string mbp,
            string kritobrldsk,
            string uslov)
        {
            OdbcConnection oooMySQLConn = null;
            DataSet lsRetVal = null;
            string lsErr = string.Empty;

            try
            {
                oooMySQLConn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                lsRetVal = Komitent.PodaciRSati(
                        oooMySQLConn
                        , mbp
                        , kritobrldsk
                        , uslov);
            }
            catch (Exception ex)
            {
                lsErr = ex.Message;
                throw;
            }
            finally
            {
                if (oooMySQLConn != null)
                {
                    DBConnection.Disconnect(oooMySQLConn);
                    oooMySQLConn = null;
                }
            }

            return lsRetVal;
        }

        /// <summary>
        /// Two-argument query: karnet and uslov are answered by Komitent.PodaciKritObr on the
        /// alnenorDbROUserName connection.
        /// </summary>
        [WebMethod]
        public DataSet PodaciKritObr(
            string karnet,
            string uslov)
        {
            OdbcConnection oooMySQLConn = null;
            DataSet lsRetVal = null;
            string lsErr = string.Empty;

            try
            {
                oooMySQLConn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                lsRetVal = Komitent.PodaciKritObr(
                        oooMySQLConn
                        , karnet
                        , uslov);
            }
            catch (Exception ex)
            {
                lsErr = ex.Message;
                throw;
            }
            finally
            {
                if (oooMySQLConn != null)
                {
                    DBConnection.Disconnect(oooMySQLConn);
                    oooMySQLConn = null;
                }
            }

            return lsRetVal;
        }

        /// <summary>
        /// First of the Artikal wrappers. TipCen, Valuta, Datum and KomOrgJed are forwarded in that
        /// order, and the callee's string is returned.
        /// </summary>
        [WebMethod]
        public string UbaciCenovnik(string TipCen, string Valuta, string Datum, string KomOrgJed)
        {
            OdbcConnection oooMySQLConn = null;
            string lsRetVal = null;
            string lsErr = string.Empty;

            try
            {
                oooMySQLConn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);

                // Writing out the full Alnenor.CPop97.Trgovina.Artikal path binds the call to that
                // class, whatever the using directives import. The following Artikal wrappers do
                // the same.
                lsRetVal = Alnenor.CPop97.Trgovina.Artikal.UbaciCenovnik(
                        oooMySQLConn, TipCen, Valuta, Datum, KomOrgJed);
            }
            catch (Exception ex)
            {
                lsErr = ex.Message;
                throw;
            }
            finally
            {
                if (oooMySQLConn != null)
                {
                    DBConnection.Disconnect(oooMySQLConn);
                    oooMySQLConn = null;
                }
            }

            return lsRetVal;
        }

        /// <summary>
        /// Shares Valuta, Datum and KomOrgJed with UbaciCenovnik but takes KljucCen in place of
        /// TipCen, so the record is selected by key and TipCen is not sent on an update.
        /// </summary>
        [WebMethod]
        public string AzurCenovnik(string KljucCen, string Valuta, string Datum, string KomOrgJed)
        {
            OdbcConnection oooMySQLConn = null;
            string lsRetVal = null;
            string lsErr = string.Empty;

            try
            {
                oooMySQLConn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);

                lsRetVal = Alnenor.CPop97.Trgovina.Artikal.AzurCenovnik(
                        oooMySQLConn, KljucCen, Valuta, Datum, KomOrgJed);
            }
            catch (Exception ex)
            {
                lsErr = ex.Message;
                throw;
            }
            finally
            {
                if (oooMySQLConn != null)
                {
                    DBConnection.Disconnect(oooMySQLConn);
                    oooMySQLConn = null;
                }
            }

            return lsRetVal;
        }

        /// <summary>
        /// Removal by KljucCen alone, the same key that AzurCenovnik, DajCenovnik and
        /// DajCeneCenovnika accept.
        /// </summary>
        [WebMethod]
        public string IzbaciCenovnik(string KljucCen)
        {
            OdbcConnection oooMySQLConn = null;
            string lsRetVal = null;
            string lsErr = string.Empty;

            try
            {
                oooMySQLConn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);

                lsRetVal = Alnenor.CPop97.Trgovina.Artikal.IzbaciCenovnik(
                        oooMySQLConn, KljucCen);
            }
            catch (Exception ex)
            {
                lsErr = ex.Message;
                throw;
            }
            finally
            {
                if (oooMySQLConn != null)
                {
                    DBConnection.Disconnect(oooMySQLConn);
                    oooMySQLConn = null;
                }
            }

            return lsRetVal;
        }

        /// <summary>
        /// Accepts the UbaciCenovnik fields TipCen, Valuta and Datum together with a KljucCen, and
        /// passes OrgJed where the insert and update wrappers use KomOrgJed. How these filters
        /// combine is decided by Artikal.DajCenovnik.
        /// </summary>
        [WebMethod]
        public DataSet DajCenovnik(string TipCen, string Valuta, string Datum, string OrgJed, string KljucCen)
        {
            OdbcConnection oooMySQLConn = null;
            DataSet lsRetVal = null;
            string lsErr = string.Empty;

            try
            {
                // Read wrapper, so it uses the alnenorDbROUserName pair like the other Artikal
                // queries.
                oooMySQLConn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                lsRetVal = Alnenor.CPop97.Trgovina.Artikal.DajCenovnik(
                        oooMySQLConn, TipCen, Valuta, Datum, OrgJed, KljucCen);
            }
            catch (Exception ex)
            {
                lsErr = ex.Message;
                throw;
            }
            finally
            {
                if (oooMySQLConn != null)
                {
                    DBConnection.Disconnect(oooMySQLConn);
                    oooMySQLConn = null;
                }
            }

            return lsRetVal;
        }

        /// <summary>
        /// KljucCen, ArtikalSK, Cena, Rabat, Popust, Lom, BrojPoena and Rbr go to Artikal.UbaciCenu
        /// as strings. Any numeric conversion, and any error it raises, happens in the callee.
        /// </summary>
        [WebMethod]
        public string UbaciCenu(string KljucCen, string ArtikalSK, string Cena, string Rabat, string Popust, string Lom, string BrojPoena, string Rbr)
        {
            OdbcConnection oooMySQLConn = null;
            string lsRetVal = null;
            string lsErr = string.Empty;

            try
            {
                oooMySQLConn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);

                lsRetVal = Alnenor.CPop97.Trgovina.Artikal.UbaciCenu(
                        oooMySQLConn, KljucCen, ArtikalSK, Cena, Rabat, Popust, Lom, BrojPoena, Rbr);
            }
            catch (Exception ex)
            {
                lsErr = ex.Message;
                throw;
            }
            finally
            {
                if (oooMySQLConn != null)
                {
                    DBConnection.Disconnect(oooMySQLConn);
                    oooMySQLConn = null;
                }
            }

            return lsRetVal;
        }

        /// <summary>
        /// Takes the same eight arguments as UbaciCenu, except that the first is KljucCene rather
        /// than KljucCen. Both are plain strings, so passing one key where the other is expected is
        /// not caught at this layer.
        /// </summary>
        [WebMethod]
        public string AzurCene(string KljucCene, string ArtikalSK, string Cena, string Rabat, string Popust, string Lom, string BrojPoena, string Rbr)
        {
            OdbcConnection oooMySQLConn = null;
            string lsRetVal = null;
            string lsErr = string.Empty;

            try
            {
                oooMySQLConn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);

                lsRetVal = Alnenor.CPop97.Trgovina.Artikal.AzurCene(
                        oooMySQLConn, KljucCene, ArtikalSK, Cena, Rabat, Popust, Lom, BrojPoena, Rbr);
            }
            catch (Exception ex)
            {
                lsErr = ex.Message;
                throw;
            }
            finally
            {
                if (oooMySQLConn != null)
                {
                    DBConnection.Disconnect(oooMySQLConn);
                    oooMySQLConn = null;
                }
            }

            return lsRetVal;
        }

        /// <summary>
        /// Removal by KljucCene, the key that AzurCene takes first.
        /// </summary>
        [WebMethod]
        public string IzbaciCenu(string KljucCene)
        {
            OdbcConnection oooMySQLConn = null;
            string lsRetVal = null;
            string lsErr = string.Empty;

            try
            {
                oooMySQLConn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);

                lsRetVal = Alnenor.CPop97.Trgovina.Artikal.IzbaciCenu(
                        oooMySQLConn, KljucCene);
            }
            catch (Exception ex)
            {
                lsErr = ex.Message;
                throw;
            }
            finally
            {
                if (oooMySQLConn != null)
                {
                    DBConnection.Disconnect(oooMySQLConn);
                    oooMySQLConn = null;
                }
            }

            return lsRetVal;
        }

        /// <summary>
        /// Read wrapper keyed by KljucCen, returning Artikal.DajCeneCenovnika's DataSet over the
        /// alnenorDbROUserName connection.
        /// </summary>
        [WebMethod]
        public DataSet DajCeneCenovnika(string KljucCen)
        {
            OdbcConnection oooMySQLConn = null;
            DataSet lsRetVal = null;
            string lsErr = string.Empty;

            try
            {
                oooMySQLConn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                lsRetVal = Alnenor.CPop97.Trgovina.Artikal.DajCeneCenovnika(
                        oooMySQLConn, KljucCen);
            }
            catch (Exception ex)
            {
                lsErr = ex.Message;
                throw;
            }
            finally
            {
                if (oooMySQLConn != null)
                {
                    DBConnection.Disconnect(oooMySQLConn);
                    oooMySQLConn = null;
                }
            }

            return lsRetVal;
        }

        /// <summary>
        /// ArtikalID, Veza and GrupaID are forwarded in that order to Artikal.DajKolicinskiPopust
        /// on the alnenorDbROUserName connection. Which combination of them applies is decided
        /// there.
        /// </summary>
        [WebMethod]
        public DataSet DajKolicinskiPopust(string ArtikalID, string Veza, string GrupaID)
        {
            OdbcConnection oooMySQLConn = null;
            DataSet lsRetVal = null;
            string lsErr = string.Empty;

            try
            {
                oooMySQLConn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                lsRetVal = Alnenor.CPop97.Trgovina.Artikal.DajKolicinskiPopust(
                        oooMySQLConn, ArtikalID, Veza, GrupaID);
            }
            catch (Exception ex)
            {
                lsErr = ex.Message;
                throw;
            }
            finally
            {
                if (oooMySQLConn != null)
                {
                    DBConnection.Disconnect(oooMySQLConn);
                    oooMySQLConn = null;
                }
            }

            return lsRetVal;
        }


        //********* WebQrScanKorisnik *********

        [WebMethod]
        public DataSet DajWebQRScanKorisnik(string QRScanKorisnikSK)
        {
            // Looks up by QRScanKorisnikSK through Alnenor.CPop97.FOP.Komitent, which the QR
            // wrappers name with its full path. The connection uses the alnenorDbROUserName pair.
            OdbcConnection oooMySQLConn = null;
            DataSet lsRetVal = null;
            string lsErr = string.Empty;

            try
            {
                oooMySQLConn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                lsRetVal = Alnenor.CPop97.FOP.Komitent.DajWebQRScanKorisnik(
                        oooMySQLConn, QRScanKorisnikSK);
            }
            catch (Exception ex)
            {
                lsErr = ex.Message;
                throw;
            }
            finally
            {
                if (oooMySQLConn != null)
                {
                    DBConnection.Disconnect(oooMySQLConn);
                    oooMySQLConn = null;
                }
            }

            return lsRetVal;
        }

        //********* WebQrScanUcitaniRacuni *********

        [WebMethod]
        public DataSet DajWebQRScanUcitaniRacuni(string email, string sbbaze)
        {
            // Returns Komitent.DajWebQRScanUcitaniRacuni rows for the email and sbbaze pair. Both
            // strings are passed through unchecked, and the alnenorDbROUserName pair is used.
            OdbcConnection oooMySQLConn = null;
            DataSet lsRetVal = null;
            string lsErr = string.Empty;

            try
            {
                oooMySQLConn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                lsRetVal = Alnenor.CPop97.FOP.Komitent.DajWebQRScanUcitaniRacuni(
                        oooMySQLConn, email, sbbaze);
            }
            catch (Exception ex)
            {
                lsErr = ex.Message;
                throw;
            }
            finally
            {
                if (oooMySQLConn != null)
                {
                    DBConnection.Disconnect(oooMySQLConn);
                    oooMySQLConn = null;
                }
            }

            return lsRetVal;
        }



        /// <summary>
        /// email, lozinka, pib, nazivfirme, kontakt and token are handed to
        /// Komitent.UbaciWebQRScanKorisnik exactly as received. This layer does not transform any
        /// of them.
        /// </summary>
        [WebMethod]
        public string UbaciWebQRScanKorisnik(string email, string lozinka, string pib, string nazivfirme, string kontakt, string token)
        {
            OdbcConnection oooMySQLConn = null;
            string lsRetVal = null;
            string lsErr = string.Empty;

            try
            {
                oooMySQLConn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);

                lsRetVal = Alnenor.CPop97.FOP.Komitent.UbaciWebQRScanKorisnik(
                        oooMySQLConn, email, lozinka, pib, nazivfirme, kontakt, token);
            }
            catch (Exception ex)
            {
                lsErr = ex.Message;
                throw;
            }
            finally
            {
                if (oooMySQLConn != null)
                {
                    DBConnection.Disconnect(oooMySQLConn);
                    oooMySQLConn = null;
                }
            }

            return lsRetVal;
        }

        /// <summary>
        /// Selects the record by korisniksk and sends lozinka and novalozinka side by side, plus a
        /// tipazur string. How tipazur chooses which fields change is left to
        /// Komitent.AzurWebQRScanKorisnik.
        /// </summary>
        [WebMethod]
        public string AzurWebQRScanKorisnik(string korisniksk, string email, string lozinka, string novalozinka, string pib, string nazivfirme, string kontakt, string token, string tipazur)
        {
            OdbcConnection oooMySQLConn = null;
            string lsRetVal = null;
            string lsErr = string.Empty;

            try
            {
                oooMySQLConn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);

                lsRetVal = Alnenor.CPop97.FOP.Komitent.AzurWebQRScanKorisnik(
                        oooMySQLConn, korisniksk, email, lozinka, novalozinka, pib, nazivfirme, kontakt, token, tipazur);
            }
            catch (Exception ex)
            {
                lsErr = ex.Message;
                throw;
            }
            finally
            {
                if (oooMySQLConn != null)
                {
                    DBConnection.Disconnect(oooMySQLConn);
                    oooMySQLConn = null;
                }
            }

            return lsRetVal;
        }

        /// <summary>
        /// Removal by korisniksk alone over a read-write connection. The callee's string is
        /// returned as it comes back.
        /// </summary>
        [WebMethod]
        public string IzbaciWebQRScanKorisnik(string korisniksk)
        {
            OdbcConnection oooMySQLConn = null;
            string lsRetVal = null;
            string lsErr = string.Empty;

            try
            {
                oooMySQLConn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);

                lsRetVal = Alnenor.CPop97.FOP.Komitent.IzbaciWebQRScanKorisnik(
                        oooMySQLConn, korisniksk);
            }
            catch (Exception ex)
            {
                lsErr = ex.Message;
                throw;
            }
            finally
            {
                if (oooMySQLConn != null)
                {
                    DBConnection.Disconnect(oooMySQLConn);
                    oooMySQLConn = null;
                }
            }

            return lsRetVal;
        }

        //************ WebQrScanUcitaniRacuni ********

        [WebMethod]
        public string UbaciWebQRScanUcitaniRacuni(string sbbaze, string racuni, string korisniksk, string token)
        {
            // Inserts the sbbaze, racuni, korisniksk and token values. racuni arrives as a single
            // string, so any list format inside it is parsed by
            // Komitent.UbaciWebQRScanUcitaniRacuni, not here.
            OdbcConnection oooMySQLConn = null;
            string lsRetVal = null;
            string lsErr = string.Empty;

            try
            {
                oooMySQLConn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);

                lsRetVal = Alnenor.CPop97.FOP.Komitent.UbaciWebQRScanUcitaniRacuni(
                        oooMySQLConn, sbbaze, racuni, korisniksk, token);
            }
            catch (Exception ex)
            {
                lsErr = ex.Message;
                throw;
            }
            finally
            {
                if (oooMySQLConn != null)
                {
                    DBConnection.Disconnect(oooMySQLConn);
                    oooMySQLConn = null;
                }
            }

            return lsRetVal;
        }

        /// <summary>
        /// Update keyed by ucitaniracunsk, carrying racuni and ucitano. Unlike the insert, it takes
        /// neither a token nor a korisniksk.
        /// </summary>
        [WebMethod]
        public string AzurWebQRScanUcitaniRacuni(string ucitaniracunsk, string racuni, string ucitano)
        {
            OdbcConnection oooMySQLConn = null;
            string lsRetVal = null;
            string lsErr = string.Empty;

            try
            {
                oooMySQLConn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);

                lsRetVal = Alnenor.CPop97.FOP.Komitent.AzurWebQRScanUcitaniRacuni(
                        oooMySQLConn, ucitaniracunsk, racuni, ucitano);
            }
            catch (Exception ex)
            {
                lsErr = ex.Message;
                throw;
            }
            finally
            {
                if (oooMySQLConn != null)
                {
                    DBConnection.Disconnect(oooMySQLConn);
                    oooMySQLConn = null;
                }
            }

            return lsRetVal;
        }

        /// <summary>
        /// Removal is keyed by sbbaze rather than ucitaniracunsk. Which rows go is decided by the
        /// callee from that value.
        /// </summary>
        [WebMethod]
        public string IzbaciWebQRScanUcitaniRacuni(string sbbaze)
        {
            OdbcConnection oooMySQLConn = null;
            string lsRetVal = null;
            string lsErr = string.Empty;

            try
            {
                oooMySQLConn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);

                lsRetVal = Alnenor.CPop97.FOP.Komitent.IzbaciWebQRScanUcitaniRacuni(
                        oooMySQLConn, sbbaze);
            }
            catch (Exception ex)
            {
                lsErr = ex.Message;
                throw;
            }
            finally
            {
                if (oooMySQLConn != null)
                {
                    DBConnection.Disconnect(oooMySQLConn);
                    oooMySQLConn = null;
                }
            }

            return lsRetVal;
        }

        //************ WebQRScanBaza ********

        [WebMethod]
        public string UbaciWebQRScanBaza(string serijskibroj, string naziv)
        {
            // Sends serijskibroj and naziv to Komitent.UbaciWebQRScanBaza. The matching removal
            // below takes an sbbaze value instead of either of these.
            OdbcConnection oooMySQLConn = null;
            string lsRetVal = null;
            string lsErr = string.Empty;

            try
            {
                oooMySQLConn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);

                lsRetVal = Alnenor.CPop97.FOP.Komitent.UbaciWebQRScanBaza(oooMySQLConn, serijskibroj, naziv);
            }
            catch (Exception ex)
            {
                lsErr = ex.Message;
                throw;
            }
            finally
            {
                if (oooMySQLConn != null)
                {
                    DBConnection.Disconnect(oooMySQLConn);
                    oooMySQLConn = null;
                }
            }

            return lsRetVal;
        }

        /// <summary>
        /// Removal by sbbaze, the same string that the ucitani racuni wrappers accept.
        /// </summary>
        [WebMethod]
        public string IzbaciWebQRScanBaza(string sbbaze)
        {
            OdbcConnection oooMySQLConn = null;
            string lsRetVal = null;
            string lsErr = string.Empty;

            try
            {
                oooMySQLConn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);

                lsRetVal = Alnenor.CPop97.FOP.Komitent.IzbaciWebQRScanBaza(oooMySQLConn, sbbaze);
            }
            catch (Exception ex)
            {
                lsErr = ex.Message;
                throw;
            }
            finally
            {
                if (oooMySQLConn != null)
                {
                    DBConnection.Disconnect(oooMySQLConn);
                    oooMySQLConn = null;
                }
            }

            return lsRetVal;
        }


        //*************** WebQrScanBazeKorisnika  *******

        [WebMethod]
        public string UbaciWebQRScanBazeKorisnika(string bazask, string korisniksk)
        {
            // Links bazask with korisniksk through Komitent.UbaciWebQRScanBazeKorisnika, passing
            // them in that order.
            OdbcConnection oooMySQLConn = null;
            string lsRetVal = null;
            string lsErr = string.Empty;

            try
            {
                oooMySQLConn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);

                lsRetVal = Alnenor.CPop97.FOP.Komitent.UbaciWebQRScanBazeKorisnika(
                        oooMySQLConn, bazask, korisniksk);
            }
            catch (Exception ex)
            {
                lsErr = ex.Message;
                throw;
            }
            finally
            {
                if (oooMySQLConn != null)
                {
                    DBConnection.Disconnect(oooMySQLConn);
                    oooMySQLConn = null;
                }
            }

            return lsRetVal;
        }


        //*************** WebQrScanObavestenjeKorisnika  *******

        [WebMethod]
        public string AzurWebQRScanObavestenjeKorisnika(string obavestenjesk, string korisniksk, string procitano)
        {
            // obavestenjesk, korisniksk and procitano go to
            // Komitent.AzurWebQRScanObavestenjeKorisnika in that order. procitano is a string, so
            // the callee decides which values it accepts.
            OdbcConnection oooMySQLConn = null;
            string lsRetVal = null;
            string lsErr = string.Empty;

            try
            {
                oooMySQLConn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);

                lsRetVal = Alnenor.CPop97.FOP.Komitent.AzurWebQRScanObavestenjeKorisnika(
                        oooMySQLConn, obavestenjesk, korisniksk, procitano);
            }
            catch (Exception ex)
            {
                lsErr = ex.Message;
                throw;
            }
            finally
            {
                if (oooMySQLConn != null)
                {
                    DBConnection.Disconnect(oooMySQLConn);
                    oooMySQLConn = null;
                }
            }

            return lsRetVal;
        }

        /// <summary>
        /// Takes no arguments and returns the callee's DataSet as it comes back.
        /// </summary>
        [WebMethod]
        public DataSet DajWebQRScanGlobalnoObavestenje()
        {
            OdbcConnection oooMySQLConn = null;
            DataSet lsRetVal = null;
            string lsErr = string.Empty;

            try
            {
                // Unlike the earlier DataSet wrappers, this connects with alnenorDbUserName and
                // alnenorDbPassword, so the query runs under the same account as the writing
                // methods.
                oooMySQLConn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);

                lsRetVal = Alnenor.CPop97.FOP.Komitent.DajWebQRScanGlobalnoObavestenje(oooMySQLConn);
            }
            catch (Exception ex)
            {
                lsErr = ex.Message;
                throw;
            }
            finally
            {
                if (oooMySQLConn != null)
                {
                    DBConnection.Disconnect(oooMySQLConn);
                    oooMySQLConn = null;
                }
            }

            return lsRetVal;
        }

        /// <summary>
        /// Returns Komitent.DajWebQRScanKorisnickoObavestenje rows for korisniksk.
        /// </summary>
        [WebMethod]
        public DataSet DajWebQRScanKorisnickoObavestenje(string korisniksk)
        {
            OdbcConnection oooMySQLConn = null;
            DataSet lsRetVal = null;
            string lsErr = string.Empty;

            try
            {
                // Like DajWebQRScanGlobalnoObavestenje, this read uses the alnenorDbUserName pair
                // rather than alnenorDbROUserName.
                oooMySQLConn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);

                lsRetVal = Alnenor.CPop97.FOP.Komitent.DajWebQRScanKorisnickoObavestenje(oooMySQLConn, korisniksk);
            }
            catch (Exception ex)
            {
                lsErr = ex.Message;
                throw;
            }
            finally
            {
                if (oooMySQLConn != null)
                {
                    DBConnection.Disconnect(oooMySQLConn);
                    oooMySQLConn = null;
                }
            }

            return lsRetVal;
        }
    }
}
