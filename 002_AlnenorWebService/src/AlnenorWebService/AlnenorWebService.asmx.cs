/*
 * Exposes ASMX SOAP operations that each pass their string arguments to one static routine in
 * Dokument, FinDok, TipVrstaDok, OrgJed or Artikal, and return that routine's result to the caller
 * unchanged. Each instance first loads the DSN and request count through
 * AlnenorWebService_Autoricambi.UcitajParametre and fills two credential pairs through
 * WSBasicAuthentication.UzmiPrijavu; these fields are the only state the operations share. Every
 * operation then runs the same steps: open an ODBC connection with DBConnection.ConnectOdbc, make
 * one call, rethrow any exception, and release the connection in finally. Every operation that
 * returns a string connects with the read-write pair, and every one that returns a DataSet
 * connects with the read-only pair.
 */
using System;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Web.Configuration;
using System.Data;
using System.Data.Odbc;

using Alnenor.CPop97.Trgovina;
using Alnenor.MIVORIA.DBService;
using Alnenor.CPop97.FOP;

namespace AlnenorWebService
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public partial class AlnenorWebService : System.Web.Services.WebService
    {
        /// <summary>
        /// Starts empty and gets its value only through the ref argument passed to UcitajParametre
        /// in the constructor; every ConnectOdbc call in the class uses this field as its first
        /// argument.
        /// </summary>
        private string alnenorDbDSN = "";
        /// <summary>
        /// Default of 6000 that UcitajParametre may replace through its ref parameter. It is passed
        /// unchanged as the last argument of every ConnectOdbc call and is not read anywhere else
        /// in this class.
        /// </summary>
        private int alnenorRequestCount = 6000;
        /// <summary>
        /// Read-write login, used by every operation that returns a string (inserts, updates,
        /// deletes and document builders). The constructor passes it by ref to UzmiPrijavu, so this
        /// initial value is only what remains if that call leaves it as it is.
        /// </summary>
        private string alnenorDbUserName = "alnenorws";
        private string alnenorDbPassword = "<db-password>";
        /// <summary>
        /// Read-only login, used by every operation that returns a DataSet. It starts with the same
        /// user name as the read-write pair and is filled by its own UzmiPrijavu call in the
        /// constructor.
        /// </summary>
        private string alnenorDbROUserName = "alnenorws";
        private string alnenorDbROPassword = "<db-password>";

        /// <summary>
        /// ASMX creates a new instance of the service class for each request, so this constructor,
        /// and with it the parameter load and both credential lookups, runs again on every call
        /// instead of once per application.
        /// </summary>
        public AlnenorWebService()
        {
            // Takes the page's Server object and the DSN and request-count fields by ref; whatever
            // the callee writes into them becomes the connection settings for the single operation
            // this instance serves.
            AlnenorWebService_Autoricambi.UcitajParametre(Server, ref alnenorDbDSN, ref alnenorRequestCount);
            // Passes the current request Context together with the read-write user name and
            // password by ref, so the callee can replace the field defaults before any operation
            // opens a connection.
            WSBasicAuthentication.UzmiPrijavu(Context, ref alnenorDbUserName, ref alnenorDbPassword);
            // Second call with the same Context, this time targeting the read-only pair. Whether
            // the two pairs end up equal depends only on what UzmiPrijavu writes for each call.
            WSBasicAuthentication.UzmiPrijavu(Context, ref alnenorDbROUserName, ref alnenorDbROPassword);
        }

        /// <summary>
        /// Updates a raster item: the key plus up to three attribute/value pairs and a quantity go
        /// through as strings to Dokument.AzurStavRastera. This layer does not parse or check any
        /// of them, so format rules come from the callee.
        /// </summary>
        [WebMethod]
        public string AzurStavRastera(string kljucrast, string osobina1, string vrednost1, string osobina2, string vrednost2, string osobina3, 
                    string vrednost3, string kolicina)
        {
            // Starts as null so the finally block can tell whether ConnectOdbc returned. If the
            // connect call throws, conn stays null and Disconnect is skipped.
            OdbcConnection conn = null;
            string ret = null;
            string errMessage = string.Empty;

            try
            {
                // A new connection per call with the read-write pair; it is never cached in a
                // field, so concurrent requests never share one.
                conn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                ret = Dokument.AzurStavRastera(conn, kljucrast, osobina1, vrednost1, osobina2, vrednost2, osobina3, vrednost3, kolicina);
            }
            catch (Exception ex)
            {
                errMessage = ex.Message;
                // A bare throw rethrows the same exception with its stack trace. ASMX then turns
                // the unhandled exception into a SOAP fault for the client, and the caller
                // receives no return value.
                throw;
            }
            finally
            {
                // Runs on both success and failure paths, so every connection that was opened is
                // handed back to DBConnection.Disconnect before the method leaves.
                if (conn != null)
                {
                    DBConnection.Disconnect(conn);
                    conn = null;
                }
            }

            // Reached only when the call did not throw, so the caller always gets exactly the
            // string Dokument.AzurStavRastera returned, including null if that is what it
            // produced.
            return ret;
        }

        /// <summary>
        /// Deletes a raster item by its key through Dokument.IzbaciStavRastera, on a read-write
        /// connection, and returns that call's string.
        /// </summary>
        [WebMethod]
        public string IzbaciStavRastera(string kljucrast)
        {
            OdbcConnection conn = null;
            string ret = null;
            string errMessage = string.Empty;

            try
            {
                conn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                ret = Dokument.IzbaciStavRastera(conn, kljucrast);
            }
            catch (Exception ex)
            {
                errMessage = ex.Message;
                throw;
            }
            finally
            {
                if (conn != null)
                {
                    DBConnection.Disconnect(conn);
                    conn = null;
                }
            }

            return ret;
        }
            
        /// <summary>
        /// Returns a DataSet for a document id from Dokument.RasterDokumenta over the read-only
        /// login. ASMX serializes the DataSet into the SOAP response as XML.
        /// </summary>
        [WebMethod]
        public DataSet RasterDokumenta(string iddok)
        {
            OdbcConnection conn = null;
            DataSet ret = null;
            string errMessage = string.Empty;

            try
            {
                conn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);
                ret = Dokument.RasterDokumenta(conn, iddok);
            }
            catch (Exception ex)
            {
                errMessage = ex.Message;
                throw;
            }
            finally
            {
                if (conn != null)
                {
                    DBConnection.Disconnect(conn);
                    conn = null;
                }
            }

            return ret;
        }

        /// <summary>
        /// Same read-only pattern as RasterDokumenta but keyed by item id, forwarding to
        /// Dokument.RasterStavkeDokumenta.
        /// </summary>
        [WebMethod]
        public DataSet RasterStavkeDokumenta(string idstav)
        {
            OdbcConnection conn = null;
            DataSet ret = null;
            string errMessage = string.Empty;

            try
            {
                conn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);
                ret = Dokument.RasterStavkeDokumenta(conn, idstav);
            }
            catch (Exception ex)
            {
                errMessage = ex.Message;
                throw;
            }
            finally
            {
                if (conn != null)
                {
                    DBConnection.Disconnect(conn);
                    conn = null;
                }
            }

            return ret;
        }

        /// <summary>
        /// Read-only lookup keyed by idkolstav, forwarding to Dokument.RasterKolStavkeDokumenta;
        /// the id string is passed as received.
        /// </summary>
        [WebMethod]
        public DataSet RasterKolStavkeDokumenta(string idkolstav)
        {
            OdbcConnection conn = null;
            DataSet ret = null;
            string errMessage = string.Empty;

            try
            {
                conn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);
                ret = Dokument.RasterKolStavkeDokumenta(conn, idkolstav);
            }
            catch (Exception ex)
            {
                errMessage = ex.Message;
                throw;
            }
            finally
            {
                if (conn != null)
                {
                    DBConnection.Disconnect(conn);
                    conn = null;
                }
            }

            return ret;
        }

        /// <summary>
        /// Read-only query that takes an item id plus a second argument, zr, and passes both in
        /// that order to Dokument.RasterStavkePopisa.
        /// </summary>
        [WebMethod]
        public DataSet RasterStavkePopisa(string idstav, string zr)
        {
            OdbcConnection conn = null;
            DataSet ret = null;
            string errMessage = string.Empty;

            try
            {
                conn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);
                ret = Dokument.RasterStavkePopisa(conn, idstav, zr);
            }
            catch (Exception ex)
            {
                errMessage = ex.Message;
                throw;
            }
            finally
            {
                if (conn != null)
                {
                    DBConnection.Disconnect(conn);
                    conn = null;
                }
            }

            return ret;
        }

        /// <summary>
        /// Read-only lookup by code and name, delegated to TipVrstaDok.PodaciSredPlac. Either
        /// argument may arrive as null or empty from the client and is forwarded untouched.
        /// </summary>
        [WebMethod]
        public DataSet PodaciSredPlac(string sifra, string naziv)
        {
            OdbcConnection conn = null;
            DataSet ret = null;
            string errMessage = string.Empty;

            try
            {
                conn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);
                ret = TipVrstaDok.PodaciSredPlac(conn, sifra, naziv);
            }
            catch (Exception ex)
            {
                errMessage = ex.Message;
                throw;
            }
            finally
            {
                if (conn != null)
                {
                    DBConnection.Disconnect(conn);
                    conn = null;
                }
            }

            return ret;
        }

        /// <summary>
        /// Same two-argument read-only lookup shape as PodaciSredPlac, but by oznaka and naziv
        /// through TipVrstaDok.PodaciValuta.
        /// </summary>
        [WebMethod]
        public DataSet PodaciValuta(string oznaka, string naziv)
        {
            OdbcConnection conn = null;
            DataSet ret = null;
            string errMessage = string.Empty;

            try
            {
                conn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);
                ret = TipVrstaDok.PodaciValuta(conn, oznaka, naziv);
            }
            catch (Exception ex)
            {
                errMessage = ex.Message;
                throw;
            }
            finally
            {
                if (conn != null)
                {
                    DBConnection.Disconnect(conn);
                    conn = null;
                }
            }

            return ret;
        }

        /// <summary>
        /// Inserts a header through FinDok.UbaciZagBlag with the read-write pair. The date and the
        /// other values stay strings here, so any conversion happens in the callee.
        /// </summary>
        [WebMethod]
        public string UbaciZagBlag(string vrstadokumenta, string datum, string orgjed, string valuta, string status)
        {
            OdbcConnection conn = null;
            string ret = null;
            string errMessage = string.Empty;

            try
            {
                conn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                ret = FinDok.UbaciZagBlag(conn, vrstadokumenta, datum, orgjed, valuta, status);
            }
            catch (Exception ex)
            {
                errMessage = ex.Message;
                throw;
            }
            finally
            {
                if (conn != null)
                {
                    DBConnection.Disconnect(conn);
                    conn = null;
                }
            }

            return ret;
        }

        /// <summary>
        /// Update counterpart of UbaciZagBlag: the same five fields, preceded by the key that
        /// identifies the record, go to FinDok.AzurZagBlag.
        /// </summary>
        [WebMethod]
        public string AzurZagBlag(string kljuc, string vrstadokumenta, string datum, string orgjed, string valuta, string status)
        {
            OdbcConnection conn = null;
            string ret = null;
            string errMessage = string.Empty;

            try
            {
                conn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                ret = FinDok.AzurZagBlag(conn, kljuc, vrstadokumenta, datum, orgjed, valuta, status);
            }
            catch (Exception ex)
            {
                errMessage = ex.Message;
                throw;
            }
            finally
            {
                if (conn != null)
                {
                    DBConnection.Disconnect(conn);
                    conn = null;
                }
            }

            return ret;
        }

        /// <summary>
        /// The operation clients call is named IzbaciBlag, but it forwards to FinDok.IzbaciZagBlag,
        /// so callers must use the shorter name. It uses the read-write pair.
        /// </summary>
        [WebMethod]
        public string IzbaciBlag(string kljuc)
        {
            OdbcConnection conn = null;
            string ret = null;
            string errMessage = string.Empty;

            try
            {
                conn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                ret = FinDok.IzbaciZagBlag(conn, kljuc);
            }
            catch (Exception ex)
            {
                errMessage = ex.Message;
                throw;
            }
            finally
            {
                if (conn != null)
                {
                    DBConnection.Disconnect(conn);
                    conn = null;
                }
            }

            return ret;
        }

        /// <summary>
        /// Read-only search that forwards kind, number, a from/to date range and a free uslov
        /// string to FinDok.PodaciNalogaBlagajne. This method does not check that oddatuma precedes
        /// dodatuma.
        /// </summary>
        [WebMethod]
        public DataSet PodaciNalogaBlagajne(string vrsta, string broj, string oddatuma, string dodatuma, string uslov)
        {
            OdbcConnection conn = null;
            DataSet ret = null;
            string errMessage = string.Empty;

            try
            {
                conn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);
                ret = FinDok.PodaciNalogaBlagajne(conn, vrsta, broj, oddatuma, dodatuma, uslov);
            }
            catch (Exception ex)
            {
                errMessage = ex.Message;
                throw;
            }
            finally
            {
                if (conn != null)
                {
                    DBConnection.Disconnect(conn);
                    conn = null;
                }
            }

            return ret;
        }

        /// <summary>
        /// Adds an item under the document given by kljucdok; the amount, iznos, stays a string
        /// until FinDok.UbaciStavBlag handles it.
        /// </summary>
        [WebMethod]
        public string UbaciStavBlag(string kljucdok, string komitent, string sredplac, string sadrzaj, string iznos, string orgjed, string kljucoperdok)
        {
            OdbcConnection conn = null;
            string ret = null;
            string errMessage = string.Empty;

            try
            {
                conn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                ret = FinDok.UbaciStavBlag(conn, kljucdok, komitent, sredplac, sadrzaj, iznos, orgjed, kljucoperdok);
            }
            catch (Exception ex)
            {
                errMessage = ex.Message;
                throw;
            }
            finally
            {
                if (conn != null)
                {
                    DBConnection.Disconnect(conn);
                    conn = null;
                }
            }

            return ret;
        }

        /// <summary>
        /// Takes the same fields as UbaciStavBlag except that the first one is the item key,
        /// kljucstav, not the document key. The call goes to FinDok.AzurStavBlag.
        /// </summary>
        [WebMethod]
        public string AzurStavBlag(string kljucstav, string komitent, string sredplac, string sadrzaj, string iznos, string orgjed, string kljucoperdok)
        {
            OdbcConnection conn = null;
            string ret = null;
            string errMessage = string.Empty;

            try
            {
                conn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                ret = FinDok.AzurStavBlag(conn, kljucstav, komitent, sredplac, sadrzaj, iznos, orgjed, kljucoperdok);
            }
            catch (Exception ex)
            {
                errMessage = ex.Message;
                throw;
            }
            finally
            {
                if (conn != null)
                {
                    DBConnection.Disconnect(conn);
                    conn = null;
                }
            }

            return ret;
        }

        /// <summary>
        /// Removes one item by kljucstav through FinDok.IzbaciStavBlag, on the read-write
        /// connection.
        /// </summary>
        [WebMethod]
        public string IzbaciStavBlag(string kljucstav)
        {
            OdbcConnection conn = null;
            string ret = null;
            string errMessage = string.Empty;

            try
            {
                conn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                ret = FinDok.IzbaciStavBlag(conn, kljucstav);
            }
            catch (Exception ex)
            {
                errMessage = ex.Message;
                throw;
            }
            finally
            {
                if (conn != null)
                {
                    DBConnection.Disconnect(conn);
                    conn = null;
                }
            }

            return ret;
        }

        /// <summary>
        /// Read-only fetch of the items under one key through FinDok.PodaciStavkiNalogaBlagajne; it
        /// pairs with the insert, update and delete operations above.
        /// </summary>
        [WebMethod]
        public DataSet PodaciStavkiNalogaBlagajne(string kljuc)
        {
            OdbcConnection conn = null;
            DataSet ret = null;
            string errMessage = string.Empty;

            try
            {
                conn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);
                ret = FinDok.PodaciStavkiNalogaBlagajne(conn, kljuc);
            }
            catch (Exception ex)
            {
                errMessage = ex.Message;
                throw;
            }
            finally
            {
                if (conn != null)
                {
                    DBConnection.Disconnect(conn);
                    conn = null;
                }
            }

            return ret;
        }

        /// <summary>
        /// Forwards twelve string fields, in this exact order, to FinDok.UbaciKUPFKIPF. Because
        /// every argument is a string, swapping two of them would compile without error, so the
        /// order must match the callee's signature.
        /// </summary>
        [WebMethod]
        public string UbaciKUPFKIPF(string vrsta, string kreator, string komitent, string broj, string datum, string valuta, string iznos, string valutap, string datprom, string cb, string sadrzaj, string ekstdok)
        {
            OdbcConnection conn = null;
            string ret = null;
            string errMessage = string.Empty;

            try
            {
                conn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                ret = FinDok.UbaciKUPFKIPF(conn, vrsta, kreator, komitent, broj, datum, valuta, iznos, valutap, datprom, cb, sadrzaj, ekstdok);
            }
            catch (Exception ex)
            {
                errMessage = ex.Message;
                throw;
            }
            finally
            {
                if (conn != null)
                {
                    DBConnection.Disconnect(conn);
                    conn = null;
                }
            }

            return ret;
        }

        /// <summary>
        /// Same twelve fields as UbaciKUPFKIPF, preceded by kljuc; the call goes to
        /// FinDok.AzurKUPFKIPF with the read-write pair.
        /// </summary>
        [WebMethod]
        public string AzurKUPFKIPF(string kljuc, string vrsta, string kreator, string komitent, string broj, string datum, string valuta, string iznos, string valutap, string datprom, string cb, string sadrzaj, string ekstdok)
        {
            OdbcConnection conn = null;
            string ret = null;
            string errMessage = string.Empty;

            try
            {
                conn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                ret = FinDok.AzurKUPFKIPF(conn, kljuc, vrsta, kreator, komitent, broj, datum, valuta, iznos, valutap, datprom, cb, sadrzaj, ekstdok);
            }
            catch (Exception ex)
            {
                errMessage = ex.Message;
                throw;
            }
            finally
            {
                if (conn != null)
                {
                    DBConnection.Disconnect(conn);
                    conn = null;
                }
            }

            return ret;
        }

        /// <summary>
        /// Deletes by key alone through FinDok.IzbaciKUPFKIPF.
        /// </summary>
        [WebMethod]
        public string IzbaciKUPFKIPF(string kljuc)
        {
            OdbcConnection conn = null;
            string ret = null;
            string errMessage = string.Empty;

            try
            {
                conn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                ret = FinDok.IzbaciKUPFKIPF(conn, kljuc);
            }
            catch (Exception ex)
            {
                errMessage = ex.Message;
                throw;
            }
            finally
            {
                if (conn != null)
                {
                    DBConnection.Disconnect(conn);
                    conn = null;
                }
            }

            return ret;
        }

        /// <summary>
        /// Insert, update and delete of analytic entries share the same two-key signature, kljuc
        /// plus analsk. This one calls FinDok.UbaciAnalStavFD.
        /// </summary>
        [WebMethod]
        public string UbaciAnalStavFD(string kljuc, string analsk)
        {
            OdbcConnection conn = null;
            string ret = null;
            string errMessage = string.Empty;

            try
            {
                conn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                ret = FinDok.UbaciAnalStavFD(conn, kljuc, analsk);
            }
            catch (Exception ex)
            {
                errMessage = ex.Message;
                throw;
            }
            finally
            {
                if (conn != null)
                {
                    DBConnection.Disconnect(conn);
                    conn = null;
                }
            }

            return ret;
        }

        /// <summary>
        /// Update variant with the same two keys as UbaciAnalStavFD, forwarded to
        /// FinDok.AzurAnalStavFD.
        /// </summary>
        [WebMethod]
        public string AzurAnalStavFD(string kljuc, string analsk)
        {
            OdbcConnection conn = null;
            string ret = null;
            string errMessage = string.Empty;

            try
            {
                conn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                ret = FinDok.AzurAnalStavFD(conn, kljuc, analsk);
            }
            catch (Exception ex)
            {
                errMessage = ex.Message;
                throw;
            }
            finally
            {
                if (conn != null)
                {
                    DBConnection.Disconnect(conn);
                    conn = null;
                }
            }

            return ret;
        }

        /// <summary>
        /// Delete variant: both keys are required, not the first alone, and go to
        /// FinDok.IzbaciAnalStavFD.
        /// </summary>
        [WebMethod]
        public string IzbaciAnalStavFD(string kljuc, string analsk)
        {
            OdbcConnection conn = null;
            string ret = null;
            string errMessage = string.Empty;

            try
            {
                conn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                ret = FinDok.IzbaciAnalStavFD(conn, kljuc, analsk);
            }
            catch (Exception ex)
            {
                errMessage = ex.Message;
                throw;
            }
            finally
            {
                if (conn != null)
                {
                    DBConnection.Disconnect(conn);
                    conn = null;
                }
            }

            return ret;
        }

        /// <summary>
        /// Read-only fetch of analytic entries, keyed by stavkafindoksk and operdoksk, from
        /// FinDok.DajAnalStavFD.
        /// </summary>
        [WebMethod]
        public DataSet DajAnalStavFD(string stavkafindoksk, string operdoksk)
        {
            OdbcConnection conn = null;
            DataSet ret = null;
            string errMessage = string.Empty;

            try
            {
                conn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);
                ret = FinDok.DajAnalStavFD(conn, stavkafindoksk, operdoksk);
            }
            catch (Exception ex)
            {
                errMessage = ex.Message;
                throw;
            }
            finally
            {
                if (conn != null)
                {
                    DBConnection.Disconnect(conn);
                    conn = null;
                }
            }

            return ret;
        }
        
        /// <summary>
        /// Inserts a row for a key and rate with amount, base and odb through
        /// FinDok.UbaciDazbKUPFKIPF; the numbers stay strings.
        /// </summary>
        [WebMethod]
        public string UbaciDazbKUPFKIPF(string kljuc, string stopa, string iznos, string osnovica, string odb)
        {
            OdbcConnection conn = null;
            string ret = null;
            string errMessage = string.Empty;

            try
            {
                conn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                ret = FinDok.UbaciDazbKUPFKIPF(conn, kljuc, stopa, iznos, osnovica, odb);
            }
            catch (Exception ex)
            {
                errMessage = ex.Message;
                throw;
            }
            finally
            {
                if (conn != null)
                {
                    DBConnection.Disconnect(conn);
                    conn = null;
                }
            }

            return ret;
        }

        /// <summary>
        /// Update with the same five arguments as UbaciDazbKUPFKIPF; the call goes to
        /// FinDok.AzurDazbKUPFKIPF.
        /// </summary>
        [WebMethod]
        public string AzurDazbKUPFKIPF(string kljuc, string stopa, string iznos, string osnovica, string odb)
        {
            OdbcConnection conn = null;
            string ret = null;
            string errMessage = string.Empty;

            try
            {
                conn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                ret = FinDok.AzurDazbKUPFKIPF(conn, kljuc, stopa, iznos, osnovica, odb);
            }
            catch (Exception ex)
            {
                errMessage = ex.Message;
                throw;
            }
            finally
            {
                if (conn != null)
                {
                    DBConnection.Disconnect(conn);
                    conn = null;
                }
            }

            return ret;
        }

        /// <summary>
        /// Delete takes kljuc and stopa together, so one key can carry several rows told apart by
        /// rate; both go to FinDok.IzbaciDazbKUPFKIPF.
        /// </summary>
        [WebMethod]
        public string IzbaciDazbKUPFKIPF(string kljuc, string stopa)
        {
            OdbcConnection conn = null;
            string ret = null;
            string errMessage = string.Empty;

            try
            {
                conn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                ret = FinDok.IzbaciDazbKUPFKIPF(conn, kljuc, stopa);
            }
            catch (Exception ex)
            {
                errMessage = ex.Message;
                throw;
            }
            finally
            {
                if (conn != null)
                {
                    DBConnection.Disconnect(conn);
                    conn = null;
                }
            }

            return ret;
        }

        /// <summary>
        /// Read-only search with the same five-argument shape as PodaciNalogaBlagajne, delegated to
        /// FinDok.PodaciStavkiIzvoda.
        /// </summary>
        [WebMethod]
        public DataSet PodaciStavkiIzvoda(string vrsta, string broj, string oddatuma, string dodatuma, string uslov)
        {
            OdbcConnection conn = null;
            DataSet ret = null;
            string errMessage = string.Empty;

            try
            {
                conn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);
                ret = FinDok.PodaciStavkiIzvoda(conn, vrsta, broj, oddatuma, dodatuma, uslov);
            }
            catch (Exception ex)
            {
                errMessage = ex.Message;
                throw;
            }
            finally
            {
                if (conn != null)
                {
                    DBConnection.Disconnect(conn);
                    conn = null;
                }
            }

            return ret;
        }

        /// <summary>
        /// Builds a document from the request identified by zahID through Dokument.FormOtpOdZah,
        /// passing the kind, date and izmag. It uses the read-write pair because the call produces
        /// data.
        /// </summary>
        [WebMethod]
        public string FormOtpOdZah(string zahID, string vrsta, string datum, string izmag)
        {
            OdbcConnection conn = null;
            string ret = null;
            string errMessage = string.Empty;

            try
            {
                conn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                ret = Dokument.FormOtpOdZah(conn, zahID, vrsta, datum, izmag);
            }
            catch (Exception ex)
            {
                errMessage = ex.Message;
                throw;
            }
            finally
            {
                if (conn != null)
                {
                    DBConnection.Disconnect(conn);
                    conn = null;
                }
            }

            return ret;
        }

        /// <summary>
        /// Unlike FormOtpOdZah, this always passes the literal "Z" as the fifth argument to
        /// Dokument.FormFAPFOdZah, so clients cannot choose that value. Example: a call with
        /// (zahID, vrsta, datum) reaches the callee as (conn, zahID, vrsta, datum, "Z").
        /// </summary>
        [WebMethod]
        public string FormFAPFOdZah(string zahID, string vrsta, string datum)
        {
            OdbcConnection conn = null;
            string ret = null;
            string errMessage = string.Empty;

            try
            {
                conn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                ret = Dokument.FormFAPFOdZah(conn, zahID, vrsta, datum, "Z");
            }
            catch (Exception ex)
            {
                errMessage = ex.Message;
                throw;
            }
            finally
            {
                if (conn != null)
                {
                    DBConnection.Disconnect(conn);
                    conn = null;
                }
            }

            return ret;
        }

        /// <summary>
        /// Takes no arguments, so every call returns the full result of OrgJed.FazeProizvodnje over
        /// a read-only connection.
        /// </summary>
        [WebMethod]
        public DataSet FazeProizvodnje()
        {
            OdbcConnection conn = null;
            DataSet ret = null;
            string errMessage = string.Empty;

            try
            {
                conn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);
                ret = OrgJed.FazeProizvodnje(conn);
            }
            catch (Exception ex)
            {
                errMessage = ex.Message;
                throw;
            }
            finally
            {
                if (conn != null)
                {
                    DBConnection.Disconnect(conn);
                    conn = null;
                }
            }

            return ret;
        }

        /// <summary>
        /// Accepts both an id and a code and passes both to Artikal.SastavArtikla; this layer does
        /// not decide which one is used.
        /// </summary>
        [WebMethod]
        public DataSet SastavArtikla(string IDart, string SifArt)
        {
            OdbcConnection conn = null;
            DataSet ret = null;
            string errMessage = string.Empty;

            try
            {
                conn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);
                ret = Artikal.SastavArtikla(conn, IDart, SifArt);
            }
            catch (Exception ex)
            {
                errMessage = ex.Message;
                throw;
            }
            finally
            {
                if (conn != null)
                {
                    DBConnection.Disconnect(conn);
                    conn = null;
                }
            }

            return ret;
        }

        /// <summary>
        /// Read-only fetch through Artikal.RecepturaArtikla, keyed by one article value.
        /// </summary>
        [WebMethod]
        public DataSet RecepturaArtikla(string art)
        {
            OdbcConnection conn = null;
            DataSet ret = null;
            string errMessage = string.Empty;

            try
            {
                conn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);
                ret = Artikal.RecepturaArtikla(conn, art);
            }
            catch (Exception ex)
            {
                errMessage = ex.Message;
                throw;
            }
            finally
            {
                if (conn != null)
                {
                    DBConnection.Disconnect(conn);
                    conn = null;
                }
            }

            return ret;
        }

        /// <summary>
        /// ret starts as an empty string instead of null, but that value never reaches the client:
        /// success overwrites it, and failure throws before the return.
        /// </summary>
        [WebMethod]
        public string ObrisiRecepturu(string art)
        {
            OdbcConnection conn = null;
            string ret = "";
            string errMessage = string.Empty;

            try
            {
                // Deletion needs write access, so this read-write connection differs from the
                // read-only one used by RecepturaArtikla for the same key.
                conn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                ret = Artikal.ObrisiRecepturu(conn, art);
            }
            catch (Exception ex)
            {
                errMessage = ex.Message;
                throw;
            }
            finally
            {
                if (conn != null)
                {
                    DBConnection.Disconnect(conn);
                    conn = null;
                }
            }

            return ret;
        }

        /// <summary>
        /// Adds one line to an article's recipe through Artikal.UbaciStavkuRecepture. The
        /// ingredient, quantity, group, phase and position fields are forwarded as given, in this
        /// order.
        /// </summary>
        [WebMethod]
        public string UbaciStavkuRecepture(string IDArtikla, string IDSastojka, string kolicina, string IDGrupeSastojka, string IDFazeProizvodnje, string RBRPozicije, string NazivPozicije)
        {
            OdbcConnection conn = null;
            string ret = null;
            string errMessage = string.Empty;

            try
            {
                conn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                ret = Artikal.UbaciStavkuRecepture(conn, IDArtikla, IDSastojka, kolicina, IDGrupeSastojka, IDFazeProizvodnje, RBRPozicije, NazivPozicije);
            }
            catch (Exception ex)
            {
                errMessage = ex.Message;
                throw;
            }
            finally
            {
                if (conn != null)
                {
                    DBConnection.Disconnect(conn);
                    conn = null;
                }
            }

            return ret;
        }

        /// <summary>
        /// Creates an article or service through Artikal.UbaciArtUsl; tip comes first and has no
        /// counterpart in AzurArtUsl.
        /// </summary>
        [WebMethod]
        public string UbaciArtUsl(string tip, string sifra, string naziv, string jdm, string nazivukasi, string IDgrupe, string mptarifa, string vptarifa, string opis, string proizvodjac, string uvoznik)
        {
            OdbcConnection conn = null;
            string ret = null;
            string errMessage = string.Empty;

            try
            {
                conn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                ret = Artikal.UbaciArtUsl(conn, tip, sifra, naziv, jdm, nazivukasi, IDgrupe, mptarifa, vptarifa, opis, proizvodjac, uvoznik);
            }
            catch (Exception ex)
            {
                errMessage = ex.Message;
                throw;
            }
            finally
            {
                if (conn != null)
                {
                    DBConnection.Disconnect(conn);
                    conn = null;
                }
            }

            return ret;
        }

        /// <summary>
        /// Mirrors UbaciArtUsl, except that IDArtikla replaces tip as the first argument, so the
        /// kind cannot be changed through this call.
        /// </summary>
        [WebMethod]
        public string AzurArtUsl(string IDArtikla, string sifra, string naziv, string jdm, string nazivukasi, string IDgrupe, string mptarifa, string vptarifa, string opis, string proizvodjac, string uvoznik)
        {
            OdbcConnection conn = null;
            string ret = null;
            string errMessage = string.Empty;

            try
            {
                conn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                ret = Artikal.AzurArtUsl(conn, IDArtikla, sifra, naziv, jdm, nazivukasi, IDgrupe, mptarifa, vptarifa, opis, proizvodjac, uvoznik);
            }
            catch (Exception ex)
            {
                errMessage = ex.Message;
                throw;
            }
            finally
            {
                if (conn != null)
                {
                    DBConnection.Disconnect(conn);
                    conn = null;
                }
            }

            return ret;
        }

        /// <summary>
        /// Deletes an article or service by id alone through Artikal.IzbaciArtUsl.
        /// </summary>
        [WebMethod]
        public string IzbaciArtUsl(string IDArtikla)
        {
            OdbcConnection conn = null;
            string ret = null;
            string errMessage = string.Empty;

            try
            {
                conn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                ret = Artikal.IzbaciArtUsl(conn, IDArtikla);
            }
            catch (Exception ex)
            {
                errMessage = ex.Message;
                throw;
            }
            finally
            {
                if (conn != null)
                {
                    DBConnection.Disconnect(conn);
                    conn = null;
                }
            }

            return ret;
        }

        /// <summary>
        /// Links two documents by passing the parent, child and purpose in that order to
        /// Dokument.UbaciVezuOperDok; swapping roditelj and dete would reverse the link.
        /// </summary>
        [WebMethod]
        public string UbaciVezuOperDok(string roditelj, string dete, string svrhaveze)
        {
            OdbcConnection conn = null;
            // As in ObrisiRecepturu, the initial empty value is overwritten on success and never
            // returned after an exception.
            string ret = string.Empty;
            string errMessage = string.Empty;

            try
            {
                conn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                ret = Dokument.UbaciVezuOperDok(conn, roditelj, dete, svrhaveze);
            }
            catch (Exception ex)
            {
                errMessage = ex.Message;
                throw;
            }
            finally
            {
                if (conn != null)
                {
                    DBConnection.Disconnect(conn);
                    conn = null;
                }
            }

            // This is the last operation; every method above follows the same connect, call,
            // rethrow and disconnect sequence, so a new operation should repeat that sequence and
            // pick the credential pair by whether it writes.
            return ret;
        }
   }    
}
