/*
 * Exposes trade-document operations as ASMX web methods. Each method opens its own ODBC connection
 * from the class's DSN, credential and request-count fields, forwards its string arguments
 * unchanged to one static method of TipVrstaDok or Dokument, and returns that method's DataSet or
 * String. Every DataSet-returning method connects with the RO credential pair. Every
 * String-returning method uses the other pair, except DokNastaoOd, which also uses the RO pair. No
 * connection or state is shared between calls: each method disconnects in a finally block and
 * rethrows any exception to the caller after keeping its message in a local.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Services;
using System.Data;
using System.Data.Odbc;
using System.Xml.Serialization;
using Alnenor.MIVORIA.DBService;

using Alnenor.CPop97.Trgovina;

namespace AlnenorWebService
{
    public partial class AlnenorWebService : System.Web.Services.WebService
    {
        #region Trgovina Tip i Vrsta Dokumenta

        // sifra, naziv, sifapl - Tip Dokumenta
        [WebMethod]
        public DataSet TipDokumenta(String sifra, String naziv, String sifapl)
        {
            // Connects with the RO credential pair and returns the DataSet that
            // TipVrstaDok.TipDokumenta builds from sifra, naziv and sifapl. The three strings are
            // forwarded untouched, so any null or empty handling happens in that call. DBConn
            // starts as null so the finally block can tell whether ConnectOdbc got far enough to
            // need a Disconnect.
            OdbcConnection DBConn = null;
            DataSet DBDS = null;
            String ErrMsg = String.Empty;
            try
            {
                // alnenorRequestCount is passed along with the DSN and credentials. Every method
                // in this class passes the same field, so any change to how ConnectOdbc uses it
                // affects all of them at once.
                DBConn = DBConnection.ConnectOdbc(alnenorDbDSN,
                                                alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);
                // The open connection is handed in rather than created by TipVrstaDok. Its
                // lifetime is therefore owned here and ends in the finally block below.
                DBDS = TipVrstaDok.TipDokumenta(DBConn, sifra, naziv, sifapl);
            }
            catch (Exception E)
            {
                // Records the message, then the bare throw rethrows the original exception with
                // its stack trace intact. ASP.NET reports an unhandled exception from a web method
                // to the SOAP client as a fault. The return below is skipped, so a failed call
                // never yields a partial DataSet.
                ErrMsg = E.Message;
                throw;
            }
            finally
            {
                // Runs on success and on failure. If ConnectOdbc itself threw, DBConn is still
                // null and there is nothing to disconnect. Otherwise the connection is released
                // before either the result or the exception leaves the method, so no call keeps a
                // connection past its own request.
                if (DBConn != null)
                {
                    DBConnection.Disconnect(DBConn);
                    // Clearing the local after Disconnect keeps it from pointing at a released
                    // connection. As a local, it is discarded when the method returns either way.
                    DBConn = null;
                }
            }
            
            // DBDS is null here only if TipVrstaDok.TipDokumenta itself returned null, because any
            // exception skips this line.
            return DBDS;
        }

        // tipdok, naziv, prefix, sufix - Vrsta Dokumenta
        [WebMethod]
        public DataSet VrstaDokumenta(String tipdok, String naziv,
                                      String prefix, String sufix)
        {
            // Same connect, call, disconnect shape as TipDokumenta, using the RO pair. tipdok,
            // naziv, prefix and sufix go to TipVrstaDok.VrstaDokumenta in exactly this order.
            // Because all four are strings, a swapped argument would compile and silently pass the
            // wrong value.
            OdbcConnection DBConn = null;
            DataSet DBDS = null;
            String ErrMsg = String.Empty;
            try
            {
                // Only the user name and password decide which database account serves the call.
                // The DSN and alnenorRequestCount are the same fields in every method of this
                // class.
                DBConn = DBConnection.ConnectOdbc(alnenorDbDSN,
                                                alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);
                DBDS = TipVrstaDok.VrstaDokumenta(DBConn, tipdok, naziv, prefix, sufix);
            }
            catch (Exception E)
            {
                ErrMsg = E.Message;
                // Rethrowing from inside the try still lets the finally block below disconnect
                // before the exception reaches the caller.
                throw;
            }
            finally
            {
                if (DBConn != null)
                {
                    DBConnection.Disconnect(DBConn);
                    DBConn = null;
                }
            }
            
            return DBDS;
        }
        #endregion

        #region Trgovina Init Podaci na osnovu Prefiksa Vrste Dokum.

        /// <summary>
        /// Takes a single prefix and returns the DataSet that TipVrstaDok.InitPodVrsteDok builds
        /// for it over an RO connection. The prefix is passed as given, with no trimming, null
        /// check or length check in this method.
        /// </summary>
        [WebMethod]
        public DataSet InitPodVrsteDok(string prefix)
        {
            OdbcConnection DBConn = null;
            DataSet DBDS = null;
            String ErrMsg = String.Empty;
            try
            {
                DBConn = DBConnection.ConnectOdbc(alnenorDbDSN,
                                                alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);
                DBDS = TipVrstaDok.InitPodVrsteDok(DBConn, prefix);
            }
            catch (Exception E)
            {
                ErrMsg = E.Message;
                throw;
            }
            finally
            {
                if (DBConn != null)
                {
                    DBConnection.Disconnect(DBConn);
                    DBConn = null;
                }
            }
            return DBDS;
        }
        #endregion

        #region Trgovina Dokument - lista

        // id, siftipdok, prefvrstadok, broj, oddatuma, dodatuma - Dokument
        [WebMethod]
        public DataSet PodaciDokumenata(String id, String siftipdok, String prefvrstadok,
                                        String broj, String oddatuma, String dodatuma,
                                        String komitent, String magacin, String kreator,
                                        String valuta, String uslov)
        {
            // Forwards all eleven strings to Dokument.PodaciDokumenata by position; komitent,
            // magacin, kreator, valuta and uslov follow the six listed in the comment above. The
            // bounds oddatuma and dodatuma arrive as plain strings, and this method neither
            // converts nor validates them. Any parsing or format rule belongs to that library
            // call.
            OdbcConnection DBConn = null;
            DataSet DBDS = null;
            String ErrMsg = String.Empty;
            try
            {
                DBConn = DBConnection.ConnectOdbc(alnenorDbDSN,
                                                alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);
                DBDS = Dokument.PodaciDokumenata(DBConn, id, siftipdok, prefvrstadok,
                                                    broj, oddatuma, dodatuma,
                                                    komitent, magacin, kreator,
                                                    valuta, uslov);
            }
            catch (Exception E)
            {
                ErrMsg = E.Message;
                throw;
            }
            finally
            {
                if (DBConn != null)
                {
                    DBConnection.Disconnect(DBConn);
                    DBConn = null;
                }
            }

            // A DataSet is serialized by the ASMX runtime as XML schema plus data. Callers
            // therefore receive the tables and columns exactly as Dokument.PodaciDokumenata named
            // them, and renaming a column there changes the web contract.
            return DBDS;
        }

        /// <summary>
        /// The public operation name differs from the library method it calls,
        /// Dokument.PodaciStavkiDokumenata. Clients see only the name declared here, so a rename on
        /// either side must keep this pairing intact. Uses the RO pair and returns the DataSet for
        /// iddok.
        /// </summary>
        [WebMethod]
        public DataSet PodaciStavkiDokumenta(String iddok)
        {
            OdbcConnection DBConn = null;
            DataSet DBDS = null;
            String ErrMsg = String.Empty;
            try
            {
                DBConn = DBConnection.ConnectOdbc(alnenorDbDSN,
                                                alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);
                DBDS = Dokument.PodaciStavkiDokumenata(DBConn, iddok);
            }
            catch (Exception E)
            {
                ErrMsg = E.Message;
                throw;
            }
            finally
            {
                if (DBConn != null)
                {
                    DBConnection.Disconnect(DBConn);
                    DBConn = null;
                }
            }
            return DBDS;
        }

        /// <summary>
        /// Same pattern as PodaciStavkiDokumenta, but routes iddok to Dokument.PodaciStavkiPopisa
        /// instead. Both operations take the same single string key, so a caller choosing the wrong
        /// one gets no error, only a different result set.
        /// </summary>
        [WebMethod]
        public DataSet PodaciStavkiPopisa(String iddok)
        {
            OdbcConnection DBConn = null;
            DataSet DBDS = null;
            String ErrMsg = String.Empty;
            try
            {
                DBConn = DBConnection.ConnectOdbc(alnenorDbDSN,
                                                alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);
                DBDS = Dokument.PodaciStavkiPopisa(DBConn, iddok);
            }
            catch (Exception E)
            {
                ErrMsg = E.Message;
                throw;
            }
            finally
            {
                if (DBConn != null)
                {
                    DBConnection.Disconnect(DBConn);
                    DBConn = null;
                }
            }
            return DBDS;
        }
        #endregion

        #region Trgovina Unos Zaglavlja Dokument

        /// <summary>
        /// Connects with the non-RO credential pair and returns the string that
        /// Dokument.UbaciZagDok produces, held in iddok. All 33 values are strings passed by
        /// position, in the same order as this parameter list. Adding or reordering one means
        /// changing this signature, the call below and every client proxy together, because the
        /// SOAP contract is generated from this signature.
        /// </summary>
        [WebMethod]
        public String UbaciZagDok(String vrstadokumenta, String datum,
                                 String komitent, String magacin,
                                 String kreator, String agent,
                                 String datumprometa, String valuta,
                                 String valutaplacanja, String ekstdok1,
                                 String ekstdok2, String ekstdok3,
                                 String status, String prokmag, String prokknj,
                                 String zavrsen, String statusdok, String napomena,
                                 String nacinisporuke, String poslat, String delbroj,
                                 String magacioner, String poslao, String porn,
                                 String poug, String nacpl, String idloyaltykartice,
                                 String vasaref, String nasaref, String veza,
                                 String sadrzaj, String tarifa, String statusumag)
        {
            OdbcConnection DBConn = null;
            String iddok = null;
            String ErrMsg = String.Empty;
            try
            {
                // The values below are not read or altered by this method; they are only
                // forwarded.
                DBConn = DBConnection.ConnectOdbc(alnenorDbDSN,
                                                alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                iddok = Dokument.UbaciZagDok(DBConn, vrstadokumenta, datum,
                                            komitent, magacin, kreator, agent,
                                            datumprometa, valuta, valutaplacanja,
                                            ekstdok1, ekstdok2,
                                            ekstdok3, status, prokmag, prokknj,
                                            zavrsen, statusdok, napomena,
                                            nacinisporuke, poslat, delbroj,
                                            magacioner, poslao, porn, poug, nacpl,
                                            idloyaltykartice,
                                            vasaref, nasaref, veza, sadrzaj, tarifa,
                                            statusumag);
            }
            catch (Exception E)
            {
                // iddok is never returned after an error, because the rethrow leaves the method
                // first. A caller therefore never receives a null key from a failed call, only a
                // fault.
                ErrMsg = E.Message;
                throw;
            }
            finally
            {
                if (DBConn != null)
                {
                    DBConnection.Disconnect(DBConn);
                    DBConn = null;
                }
            }

            return iddok;
        }

        /// <summary>
        /// Variant of UbaciZagDok whose party parameters are komitentID, magacinID, kreatorID and
        /// agentID, routed to Dokument.UbaciZagDokID. It has no vasaref, nasaref or veza
        /// parameters, so those three values cannot be supplied through this operation. Uses the
        /// same non-RO connection and the same rethrow-then-disconnect flow.
        /// </summary>
        [WebMethod]
        public String UbaciZagDokID(String vrstadokumenta, String datum,
                                    String komitentID, String magacinID,
                                    String kreatorID, String agentID,
                                    String datumprometa, String valuta,
                                    String valutaplacanja, String ekstdok1,
                                    String ekstdok2, String ekstdok3,
                                    String status, String prokmag, String prokknj,
                                    String zavrsen, String statusdok, String napomena,
                                    String nacinisporuke, String poslat, String delbroj,
                                    String magacioner, String poslao, String porn,
                                    String poug, String nacpl, String idloyaltykartice,
                                    String sadrzaj, String tarifa, String statusumag)
        {
            OdbcConnection DBConn = null;
            String iddok = null;
            String ErrMsg = String.Empty;
            try
            {
                DBConn = DBConnection.ConnectOdbc(alnenorDbDSN,
                                                alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                iddok = Dokument.UbaciZagDokID(DBConn, vrstadokumenta, datum,
                                            komitentID, magacinID, kreatorID, agentID,
                                            datumprometa, valuta, valutaplacanja,
                                            ekstdok1, ekstdok2,
                                            ekstdok3, status, prokmag, prokknj,
                                            zavrsen, statusdok, napomena,
                                            nacinisporuke, poslat, delbroj,
                                            magacioner, poslao, porn, poug, nacpl,
                                            idloyaltykartice,
                                            sadrzaj, tarifa, statusumag);
            }
            catch (Exception E)
            {
                ErrMsg = E.Message;
                // No retry, and no fallback to another call, happens on error. The propagated
                // exception is the only signal the caller gets.
                throw;
            }
            finally
            {
                if (DBConn != null)
                {
                    DBConnection.Disconnect(DBConn);
                    DBConn = null;
                }
            }

            return iddok;
        }
        /// <summary>
        /// Takes kljuc first, then the same 33 values as UbaciZagDok in the same order, and passes
        /// them all to Dokument.AzurZagDok over a non-RO connection. Whatever string that call
        /// returns is passed back as iddok; this method does not compare it with kljuc.
        /// </summary>
        [WebMethod]
        public String AzurZagDok(String kljuc, String vrstadokumenta, String datum,
                                 String komitent, String magacin,
                                 String kreator, String agent, String datumprometa,
                                 String valuta, String valutaplacanja, String ekstdok1,
                                 String ekstdok2, String ekstdok3,
                                 String status, String prokmag, String prokknj,
                                 String zavrsen, String statusdok, String napomena,
                                 String nacinisporuke, String poslat, String delbroj,
                                 String magacioner, String poslao, String porn,
                                 String poug, String nacpl, String idloyaltykartice,
                                 String vasaref, String nasaref, String veza,
                                 String sadrzaj, String tarifa, String statusumag)
        {
            OdbcConnection DBConn = null;
            String iddok = null;
            String ErrMsg = String.Empty;
            try
            {
                DBConn = DBConnection.ConnectOdbc(alnenorDbDSN,
                                                alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                iddok = Dokument.AzurZagDok(DBConn,
                                            kljuc, vrstadokumenta, datum,
                                            komitent, magacin, kreator, agent,
                                            datumprometa, valuta, valutaplacanja,
                                            ekstdok1, ekstdok2, ekstdok3,
                                            status, prokmag, prokknj,
                                            zavrsen, statusdok, napomena,
                                            nacinisporuke, poslat, delbroj,
                                            magacioner, poslao, porn, poug, nacpl,
                                            idloyaltykartice,
                                            vasaref, nasaref, veza, sadrzaj, tarifa,
                                            statusumag);
            }
            catch (Exception E)
            {
                ErrMsg = E.Message;
                throw;
            }
            finally
            {
                if (DBConn != null)
                {
                    DBConnection.Disconnect(DBConn);
                    DBConn = null;
                }
            }

            return iddok;
        }

        /// <summary>
        /// Counterpart of AzurZagDok that mirrors UbaciZagDokID: kljuc plus the ID-suffixed party
        /// fields, again without vasaref, nasaref and veza. None of these header operations shares
        /// code, so a new header field has to be added to each of them and to its Dokument
        /// counterpart separately.
        /// </summary>
        [WebMethod]
        public String AzurZagDokID(String kljuc, String vrstadokumenta, String datum,
                                    String komitentID, String magacinID,
                                    String kreatorID, String agentID,
                                    String datumprometa, String valuta,
                                    String valutaplacanja, String ekstdok1,
                                    String ekstdok2, String ekstdok3,
                                    String status, String prokmag, String prokknj,
                                    String zavrsen, String statusdok, String napomena,
                                    String nacinisporuke, String poslat, String delbroj,
                                    String magacioner, String poslao, String porn,
                                    String poug, String nacpl, String idloyaltykartice,
                                    String sadrzaj, String tarifa, String statusumag)
        {
            OdbcConnection DBConn = null;
            String iddok = null;
            String ErrMsg = String.Empty;
            try
            {
                DBConn = DBConnection.ConnectOdbc(alnenorDbDSN,
                                                alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                iddok = Dokument.AzurZagDokID(DBConn,
                                            kljuc, vrstadokumenta, datum,
                                            komitentID, magacinID, kreatorID, agentID,
                                            datumprometa, valuta, valutaplacanja,
                                            ekstdok1, ekstdok2, ekstdok3,
                                            status, prokmag, prokknj,
                                            zavrsen, statusdok, napomena,
                                            nacinisporuke, poslat, delbroj,
                                            magacioner, poslao, porn, poug, nacpl,
                                            idloyaltykartice,
                                            sadrzaj, tarifa, statusumag);
            }
            catch (Exception E)
            {
                ErrMsg = E.Message;
                throw;
            }
            finally
            {
                if (DBConn != null)
                {
                    DBConnection.Disconnect(DBConn);
                    DBConn = null;
                }
            }

            return iddok;
        }

        /// <summary>
        /// Passes only kljuc to Dokument.IzbaciDok on a non-RO connection and returns that call's
        /// string. No existence check or confirmation step happens here. The outcome for an
        /// unknown, empty or null key is decided entirely by the library call.
        /// </summary>
        [WebMethod]
        public String IzbaciDok(String kljuc)
        {
            OdbcConnection DBConn = null;
            String iddok = null;
            String ErrMsg = String.Empty;
            try
            {
                DBConn = DBConnection.ConnectOdbc(alnenorDbDSN,
                                                alnenorDbUserName,
                                                alnenorDbPassword, alnenorRequestCount);
                iddok = Dokument.IzbaciDok(DBConn, kljuc);
            }
            catch (Exception E)
            {
                ErrMsg = E.Message;
                throw;
            }
            finally
            {
                if (DBConn != null)
                {
                    DBConnection.Disconnect(DBConn);
                    DBConn = null;
                }
            }

            return iddok;
        }
        #endregion
        #region Trgovina Detalji Isporuke Dokumenta

        /// <summary>
        /// Connects with the RO pair and returns the DataSet that Dokument.DetaljiIsporukeDokumenta
        /// builds for a single kljuc. The key is forwarded as given.
        /// </summary>
        [WebMethod]
        public DataSet DetaljiIsporukeDokumenta(String kljuc)
        {
            OdbcConnection DBConn = null;
            DataSet DBDS = null;
            String ErrMsg = String.Empty;
            try
            {
                DBConn = DBConnection.ConnectOdbc(alnenorDbDSN,
                                                alnenorDbROUserName,
                                                alnenorDbROPassword, alnenorRequestCount);
                DBDS = Dokument.DetaljiIsporukeDokumenta(DBConn, kljuc);
            }
            catch (Exception E)
            {
                ErrMsg = E.Message;
                throw;
            }
            finally
            {
                if (DBConn != null)
                {
                    DBConnection.Disconnect(DBConn);
                    DBConn = null;
                }
            }

            return DBDS;
        }

        /// <summary>
        /// Forwards kljuc and the long list of string fields to Dokument.AzurDetaljIsporuke over a
        /// non-RO connection, returning that call's string as kljucdok. The parameters here and the
        /// arguments below are listed in the same sequence, from ojkom through pocetakvoznje. A
        /// field added in the middle must go in at the matching position in both lists, or every
        /// later value silently shifts by one.
        /// </summary>
        [WebMethod]
        public String AzurDetaljIsporuke(String kljuc, String ojkom,
                                         String pibkomitenta, String naruke,
                                         String telkomitenta, String mestokomitenta,
                                         String adresakomitenta, String mestoisporuke,
                                         String adresaisporuke, String nacinisporuke,
                                         String paritetisporuke, String objekatugovora,
                                         String predmetugovora, String rokisporuke,
                                         String datumrokaisporuke, String punaadresaprimaoca,
                                         String punaadresaisporuke, String vozacradnik,
                                         String brojrataugovora, String vozacime,
                                         String vozacbrlk, String voziloregbroj, String tipkoleta,
                                         String brojkoleta, String netomasa, String brutomasa,
                                         String tippalete, String brojpaleta,
                                         String treciucesniknaziv, String treciucesnikmesto,
                                         String treciucesnikadresa, String treciucesnikpib,
                                         String treciucesnikdostavnica, String primalacrobe,
                                         String dokokretotpad, String brojknjcar,
                                         String emailzaslanje, String predvidjenidatumotpreme,
                                         String kurirskasluzba, String vremeskenvozac,
                                         String skenpocetakmag, String skenzavrsetakmag,
                                         String planvremezavotp, String stvarnovremeotp,
                                         String pocetakvoznje)
        {
            OdbcConnection DBConn = null;
            String kljucdok = null;
            String ErrMsg = String.Empty;
            try
            {
                DBConn = DBConnection.ConnectOdbc(alnenorDbDSN,
                                                alnenorDbUserName,
                                                alnenorDbPassword, alnenorRequestCount);
                kljucdok = Dokument.AzurDetaljIsporuke(DBConn, kljuc, ojkom,
                                                       pibkomitenta, naruke,
                                                       telkomitenta, mestokomitenta,
                                                       adresakomitenta, mestoisporuke,
                                                       adresaisporuke, nacinisporuke,
                                                       paritetisporuke, objekatugovora,
                                                       predmetugovora, rokisporuke,
                                                       datumrokaisporuke, punaadresaprimaoca,
                                                       punaadresaisporuke, vozacradnik,
                                                       brojrataugovora, vozacime,
                                                       vozacbrlk, voziloregbroj,
                                                       tipkoleta,
                                                       brojkoleta, netomasa, brutomasa,
                                                       tippalete, brojpaleta,
                                                       treciucesniknaziv, treciucesnikmesto,
                                                       treciucesnikadresa, treciucesnikpib,
                                                       treciucesnikdostavnica, primalacrobe,
                                                       dokokretotpad, brojknjcar,
                                                       emailzaslanje, predvidjenidatumotpreme,
                                                       kurirskasluzba, vremeskenvozac,
                                                       skenpocetakmag, skenzavrsetakmag,
                                                       planvremezavotp, stvarnovremeotp,
                                                       pocetakvoznje);
            }
            catch (Exception E)
            {
                ErrMsg = E.Message;
                throw;
            }
            finally
            {
                if (DBConn != null)
                {
                    DBConnection.Disconnect(DBConn);
                    DBConn = null;
                }
            }

            return kljucdok;
        }

        /// <summary>
        /// Sends IDDok, IDPoslao and IDKontrolisao to Dokument.AzurPoslaoKontrolisao on a non-RO
        /// connection and returns its string as kljuc. These parameters start with capitals, unlike
        /// most others in this class. SOAP element names are case-sensitive, so clients must use
        /// these exact spellings.
        /// </summary>
        [WebMethod]
        public String AzurPoslaoKontrolisao(String IDDok, String IDPoslao,
                                            String IDKontrolisao)
        {
            OdbcConnection DBConn = null;
            String kljuc = null;
            String ErrMsg = String.Empty;
            try
            {
                DBConn = DBConnection.ConnectOdbc(alnenorDbDSN,
                                                alnenorDbUserName,
                                                alnenorDbPassword, alnenorRequestCount);
                kljuc = Dokument.AzurPoslaoKontrolisao(DBConn, IDDok, IDPoslao, IDKontrolisao);
            }
            catch (Exception E)
            {
                ErrMsg = E.Message;
                throw;
            }
            finally
            {
                if (DBConn != null)
                {
                    DBConnection.Disconnect(DBConn);
                    DBConn = null;
                }
            }

            return kljuc;
        }

        /// <summary>
        /// Passes IDDok and DelovodniBroj through to Dokument.AzurDelBrojOperDok over a non-RO
        /// connection, and returns the resulting string as kljuc.
        /// </summary>
        [WebMethod]
        public String AzurDelBrojOperDok(String IDDok, String DelovodniBroj)
        {
            OdbcConnection DBConn = null;
            String kljuc = null;
            String ErrMsg = String.Empty;
            try
            {
                DBConn = DBConnection.ConnectOdbc(alnenorDbDSN,
                                                alnenorDbUserName,
                                                alnenorDbPassword, alnenorRequestCount);
                kljuc = Dokument.AzurDelBrojOperDok(DBConn, IDDok, DelovodniBroj);
            }
            catch (Exception E)
            {
                ErrMsg = E.Message;
                throw;
            }
            finally
            {
                if (DBConn != null)
                {
                    DBConnection.Disconnect(DBConn);
                    DBConn = null;
                }
            }

            return kljuc;
        }

        /// <summary>
        /// Hands kljuc and the dodatuma string to Dokument.RezervisiDo with the non-RO pair. Any
        /// date parsing happens in that call. This method accepts any string, including null or
        /// empty, and lets the library decide.
        /// </summary>
        [WebMethod]
        public String RezervisiDo(String kljuc, String dodatuma)
        {
            OdbcConnection DBConn = null;
            String kljucdok = null;
            String ErrMsg = String.Empty;
            try
            {
                DBConn = DBConnection.ConnectOdbc(alnenorDbDSN,
                                                alnenorDbUserName,
                                                alnenorDbPassword, alnenorRequestCount);
                kljucdok = Dokument.RezervisiDo(DBConn, kljuc, dodatuma);
            }
            catch (Exception E)
            {
                ErrMsg = E.Message;
                throw;
            }
            finally
            {
                if (DBConn != null)
                {
                    DBConnection.Disconnect(DBConn);
                    DBConn = null;
                }
            }

            return kljucdok;
        }

        /// <summary>
        /// Returns the string from Dokument.DokNastaoOd for kljucdok and nastaood. Unlike every
        /// other String-returning operation here, it connects with the RO credential pair. Whatever
        /// that call does therefore runs under that account's database rights, and switching it to
        /// the other pair would change what it is allowed to do.
        /// </summary>
        [WebMethod]
        public String DokNastaoOd(String kljucdok, String nastaood)
        {
            OdbcConnection DBConn = null;
            String kljuca = null;
            String ErrMsg = String.Empty;
            try
            {
                DBConn = DBConnection.ConnectOdbc(alnenorDbDSN,
                                                alnenorDbROUserName,
                                                alnenorDbROPassword, alnenorRequestCount);
                kljuca = Dokument.DokNastaoOd(DBConn, kljucdok, nastaood);
            }
            catch (Exception E)
            {
                ErrMsg = E.Message;
                throw;
            }
            finally
            {
                if (DBConn != null)
                {
                    DBConnection.Disconnect(DBConn);
                    DBConn = null;
                }
            }
            return kljuca;
        }

        /// <summary>
        /// Passes iddok and prof to Dokument.FormMagDokPoProdDok on a non-RO connection and returns
        /// the string it yields as kljuc.
        /// </summary>
        [WebMethod]
        public String FormMagDokPoProdDok(String iddok, String prof)
        {
            OdbcConnection DBConn = null;
            String kljuc = null;
            String ErrMsg = String.Empty;
            try
            {
                DBConn = DBConnection.ConnectOdbc(alnenorDbDSN,
                                                alnenorDbUserName,
                                                alnenorDbPassword, alnenorRequestCount);
                // The whole operation is this one call on this one connection. If it throws
                // partway, this method starts no transaction and undoes nothing itself; what stays
                // written is up to Dokument.FormMagDokPoProdDok.
                kljuc = Dokument.FormMagDokPoProdDok(DBConn, iddok, prof);
            }
            catch (Exception E)
            {
                ErrMsg = E.Message;
                throw;
            }
            finally
            {
                if (DBConn != null)
                {
                    DBConnection.Disconnect(DBConn);
                    DBConn = null;
                }
            }
            return kljuc;
        }

        /// <summary>
        /// Uses the RO pair and returns the DataSet that Dokument.SviVezaniDokumentiOperDok builds
        /// for iddok. The key is forwarded without a check.
        /// </summary>
        [WebMethod]
        public DataSet SviVezaniDokumentiOperDok(String iddok)
        {
            OdbcConnection DBConn = null;
            DataSet DBDS = null;
            String ErrMsg = String.Empty;
            try
            {
                DBConn = DBConnection.ConnectOdbc(alnenorDbDSN,
                                                    alnenorDbROUserName,
                                                    alnenorDbROPassword, alnenorRequestCount);
                DBDS = Dokument.SviVezaniDokumentiOperDok(DBConn, iddok);
            }
            catch (Exception E)
            {
                ErrMsg = E.Message;
                throw;
            }
            finally
            {
                if (DBConn != null)
                {
                    DBConnection.Disconnect(DBConn);
                    DBConn = null;
                }
            }
            return DBDS;
        }

        /// <summary>
        /// Forwards kljuc, proknjizen and magknj to Dokument.KnjizenjeOperDok with the non-RO pair,
        /// and returns its string as kljucdok. proknjizen and magknj stay strings here, so what
        /// values they accept is defined only by that call.
        /// </summary>
        [WebMethod]
        public String KnjizenjeOperDok(String kljuc, String proknjizen, String magknj)
        {
            OdbcConnection DBConn = null;
            String kljucdok = null;
            String ErrMsg = String.Empty;
            try
            {
                DBConn = DBConnection.ConnectOdbc(alnenorDbDSN,
                                                    alnenorDbUserName,
                                                    alnenorDbPassword, alnenorRequestCount);
                kljucdok = Dokument.KnjizenjeOperDok(DBConn, kljuc, proknjizen, magknj);
            }
            catch (Exception E)
            {
                ErrMsg = E.Message;
                throw;
            }
            finally
            {
                if (DBConn != null)
                {
                    DBConnection.Disconnect(DBConn);
                    DBConn = null;
                }
            }
            return kljucdok;
        }

        #endregion

        #region Trgovina Unos Stavke Dokument

        /// <summary>
        /// Takes kljucdok followed by the line values, passes them to Dokument.UbaciStavDok over a
        /// non-RO connection, and returns that call's string as kljucstav. Numeric-looking values
        /// such as kolicina, nabcena, vpcena, mpcena and popust travel as strings, and no culture
        /// or decimal-separator handling happens here. For example, '12,5' reaches the library
        /// exactly as sent.
        /// </summary>
        [WebMethod]
        public String UbaciStavDok(String kljucdok, String magacin,
                                    String artusl, String sifartusl, String nazartusl, String tarifa,
                                    String kolicina, String poruceno, String nabcena,
                                    String vpcena, String mpcena, String popust,
                                    String poulazu, String kb, String napomena,
                                    String rabatk, String popustk, String lomk,
                                    String rabatd, String popustd, String lomd,
                                    String cenovniksk, String zaproizvod)
        {
            OdbcConnection DBConn = null;
            String kljucstav = null;
            String ErrMsg = String.Empty;
            try
            {
                DBConn = DBConnection.ConnectOdbc(alnenorDbDSN,
                                                alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                kljucstav = Dokument.UbaciStavDok(DBConn, kljucdok, magacin,
                                                    artusl, sifartusl, nazartusl, tarifa,
                                                    kolicina, poruceno,
                                                    nabcena, vpcena, mpcena,
                                                    popust, poulazu, kb,
                                                    napomena, rabatk, popustk,
                                                    lomk, rabatd, popustd,
                                                    lomd, cenovniksk, zaproizvod);
            }
            catch (Exception E)
            {
                ErrMsg = E.Message;
                throw;
            }
            finally
            {
                if (DBConn != null)
                {
                    DBConnection.Disconnect(DBConn);
                    DBConn = null;
                }
            }

            return kljucstav;
        }

        /// <summary>
        /// Same value list as UbaciStavDok, except that the first parameter is kljucstav instead of
        /// kljucdok. The values go to Dokument.AzurStavDok on a non-RO connection, and the result
        /// comes back as kljucst. Each parameter list must keep matching its own library call
        /// position by position.
        /// </summary>
        [WebMethod]
        public String AzurStavDok(String kljucstav, String magacin,
                                    String artusl, String sifartusl, String nazartusl, String tarifa,
                                    String kolicina, String poruceno,
                                    String nabcena, String vpcena, String mpcena,
                                    String popust, String poulazu, String kb,
                                    String napomena, String rabatk, String popustk,
                                    String lomk, String rabatd, String popustd,
                                    String lomd, String cenovniksk, String zaproizvod)
        {
            OdbcConnection DBConn = null;
            String kljucst = null;
            String ErrMsg = String.Empty;
            try
            {
                DBConn = DBConnection.ConnectOdbc(alnenorDbDSN,
                                                alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                kljucst = Dokument.AzurStavDok(DBConn, kljucstav, magacin,
                                                artusl, sifartusl, nazartusl, tarifa,
                                                kolicina, poruceno,
                                                nabcena, vpcena, mpcena,
                                                popust, poulazu, kb,
                                                napomena, rabatk, popustk,
                                                lomk, rabatd, popustd,
                                                lomd, cenovniksk, zaproizvod);
            }
            catch (Exception E)
            {
                ErrMsg = E.Message;
                throw;
            }
            finally
            {
                if (DBConn != null)
                {
                    DBConnection.Disconnect(DBConn);
                    DBConn = null;
                }
            }

            return kljucst;
        }

        /// <summary>
        /// Returns, over an RO connection, the DataSet that Dokument.PodaciStavkeDokumenta builds
        /// for one idstav. Compare PodaciStavkiDokumenta, which is keyed by iddok and calls a
        /// different library method.
        /// </summary>
        [WebMethod]
        public DataSet PodaciStavkeDokumenta(String idstav)
        {
            OdbcConnection DBConn = null;
            DataSet DBDS = null;
            String ErrMsg = String.Empty;
            try
            {
                DBConn = DBConnection.ConnectOdbc(alnenorDbDSN,
                                                alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);
                DBDS = Dokument.PodaciStavkeDokumenta(DBConn, idstav);
            }
            catch (Exception E)
            {
                ErrMsg = E.Message;
                throw;
            }
            finally
            {
                if (DBConn != null)
                {
                    DBConnection.Disconnect(DBConn);
                    DBConn = null;
                }
            }

            return DBDS;
        }

        /// <summary>
        /// RO counterpart to PodaciStavkeDokumenta that sends idstav to Dokument.PodaciStavkePopisa
        /// instead. Otherwise the connect, call and disconnect steps are identical.
        /// </summary>
        [WebMethod]
        public DataSet PodaciStavkePopisa(String idstav)

        {
            OdbcConnection DBConn = null;
            DataSet DBDS = null;
            String ErrMsg = String.Empty;
            try
            {
                DBConn = DBConnection.ConnectOdbc(alnenorDbDSN,
                                                alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);
                DBDS = Dokument.PodaciStavkePopisa(DBConn, idstav);
            }
            catch (Exception E)
            {
                ErrMsg = E.Message;
                throw;
            }
            finally
            {
                if (DBConn != null)
                {
                    DBConnection.Disconnect(DBConn);
                    DBConn = null;
                }
            }

            return DBDS;
        }

        /// <summary>
        /// Sends kljucstav to Dokument.IzbaciStavDok on a non-RO connection and returns that call's
        /// string as kljuc. Nothing here checks first that the key exists or is non-empty.
        /// </summary>
        [WebMethod]
        public String IzbaciStavDok(String kljucstav)
        {
            OdbcConnection DBConn = null;
            String kljuc = null;
            String ErrMsg = String.Empty;
            try
            {
                DBConn = DBConnection.ConnectOdbc(alnenorDbDSN,
                                                alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                kljuc = Dokument.IzbaciStavDok(DBConn, kljucstav);
            }
            catch (Exception E)
            {
                ErrMsg = E.Message;
                throw;
            }
            finally
            {
                if (DBConn != null)
                {
                    DBConnection.Disconnect(DBConn);
                    DBConn = null;
                }
            }

            return kljuc;
        }

        /// <summary>
        /// The arguments go in the order kljucstav, then kljucdok, to
        /// Dokument.FormirajStavkePorezaDok. Both are strings, so a swap at either end compiles and
        /// silently passes each key in the other's place. Runs on a non-RO connection and returns
        /// the resulting string as kljucstavke.
        /// </summary>
        [WebMethod]
        public String FormirajStavkePorezaDok(String kljucstav, String kljucdok)
        {
            OdbcConnection DBConn = null;
            String kljucstavke = null;
            String ErrMsg = String.Empty;
            try
            {
                DBConn = DBConnection.ConnectOdbc(alnenorDbDSN,
                                                alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                kljucstavke = Dokument.FormirajStavkePorezaDok(DBConn, kljucstav, kljucdok);
            }
            catch (Exception E)
            {
                ErrMsg = E.Message;
                throw;
            }
            finally
            {
                if (DBConn != null)
                {
                    DBConnection.Disconnect(DBConn);
                    DBConn = null;
                }
            }
            return kljucstavke;
        }

        #endregion

        #region Trgovina - Dodatne akcije nad dokumentom

        /// <summary>
        /// Forwards kljucdok, model and pnb to Dokument.PopuniPozivNaBroj over a non-RO connection,
        /// and returns its string as kljucdokumenta. model and pnb are passed as given, with no
        /// length or format check in this method.
        /// </summary>
        [WebMethod]
        public String PopuniPozivNaBroj(String kljucdok, String model, String pnb)
        {
            OdbcConnection DBConn = null;
            String kljucdokumenta = null;
            String ErrMsg = String.Empty;
            try
            {
                DBConn = DBConnection.ConnectOdbc(alnenorDbDSN,
                                                alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                kljucdokumenta = Dokument.PopuniPozivNaBroj(DBConn, kljucdok, model, pnb);
            }
            catch (Exception E)
            {
                ErrMsg = E.Message;
                throw;
            }
            finally
            {
                if (DBConn != null)
                {
                    DBConnection.Disconnect(DBConn);
                    DBConn = null;
                }
            }

            return kljucdokumenta;
        }

        /// <summary>
        /// Unlike UbaciStavDok, this takes no kljucdok parameter. vrstapred, datum, magacin,
        /// sifartusl, nazartusl, kolicina and lot go in that order to Dokument.UbaciStavPredPoLotu
        /// on a non-RO connection. The string that call returns is handed back under the local name
        /// kljucdok.
        /// </summary>
        [WebMethod]
        public String UbaciStavPredPoLotu(String vrstapred, String datum, String magacin,
                                            String sifartusl, String nazartusl, String kolicina, String lot)
        {
            OdbcConnection DBConn = null;
            String kljucdok = null;
            String ErrMsg = String.Empty;
            try
            {
                DBConn = DBConnection.ConnectOdbc(alnenorDbDSN,
                                                alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                kljucdok = Dokument.UbaciStavPredPoLotu(DBConn, vrstapred, datum, magacin, sifartusl,
                                                        nazartusl, kolicina, lot);
            }
            catch (Exception E)
            {
                ErrMsg = E.Message;
                throw;
            }
            finally
            {
                if (DBConn != null)
                {
                    DBConnection.Disconnect(DBConn);
                    DBConn = null;
                }
            }

            return kljucdok;
        }

        #endregion

        #region Trgovina Unos Stavke i Raster Stavke Dokument

        /// <summary>
        /// Shares its first fifteen parameters, kljucdok through napomena, with UbaciStavDok. In
        /// place of the rabatk through zaproizvod values it takes o1, v1, o2, v2, o3 and v3. All of
        /// them go in that order to Dokument.UbaciStavIRasterPListe on one non-RO connection, and
        /// the resulting string is returned as kljucstav.
        /// </summary>
        [WebMethod]
        public String UbaciStavIRasterPListe(String kljucdok, String magacin,
                                    String artusl, String sifartusl, String nazartusl, String tarifa,
                                    String kolicina, String poruceno, String nabcena,
                                    String vpcena, String mpcena, String popust,
                                    String poulazu, String kb, String napomena,
                                    String o1, String v1, String o2, String v2,
                                    String o3, String v3)
        {
            OdbcConnection DBConn = null;
            String kljucstav = null;
            String ErrMsg = String.Empty;
            try
            {
                DBConn = DBConnection.ConnectOdbc(alnenorDbDSN,
                                                alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                kljucstav = Dokument.UbaciStavIRasterPListe(DBConn, kljucdok, magacin,
                                                            artusl, sifartusl, nazartusl, tarifa,
                                                            kolicina, poruceno, nabcena,
                                                            vpcena, mpcena, popust,
                                                            poulazu, kb, napomena,
                                                            o1, v1, o2, v2, o3, v3);
            }
            catch (Exception E)
            {
                ErrMsg = E.Message;
                throw;
            }
            finally
            {
                if (DBConn != null)
                {
                    DBConnection.Disconnect(DBConn);
                    DBConn = null;
                }
            }

            return kljucstav;
        }

        /// <summary>
        /// Mirrors UbaciStavIRasterPListe, but starts from kljucstav and places kljucstavrastera
        /// between napomena and o1. Dokument.AzurStavIRasterPListe receives them in exactly that
        /// order over a non-RO connection, and its string result is returned as kljucst.
        /// </summary>
        [WebMethod]
        public String AzurStavIRasterPListe(String kljucstav, String magacin,
                                    String artusl, String sifartusl, String nazartusl, String tarifa,
                                    String kolicina, String poruceno,
                                    String nabcena, String vpcena, String mpcena,
                                    String popust, String poulazu, String kb,
                                    String napomena, String kljucstavrastera,
                                    String o1, String v1, String o2, String v2,
                                    String o3, String v3)
        {
            OdbcConnection DBConn = null;
            String kljucst = null;
            String ErrMsg = String.Empty;
            try
            {
                DBConn = DBConnection.ConnectOdbc(alnenorDbDSN,
                                                alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                kljucst = Dokument.AzurStavIRasterPListe(DBConn, kljucstav, magacin,
                                                            artusl, sifartusl, nazartusl, tarifa,
                                                            kolicina, poruceno, nabcena,
                                                            vpcena, mpcena, popust,
                                                            poulazu, kb, napomena,
                                                            kljucstavrastera,
                                                            o1, v1, o2, v2, o3, v3);
            }
            catch (Exception E)
            {
                ErrMsg = E.Message;
                throw;
            }
            finally
            {
                if (DBConn != null)
                {
                    DBConnection.Disconnect(DBConn);
                    DBConn = null;
                }
            }

            return kljucst;
        }

        /// <summary>
        /// Takes kljucstav, three osobina/vrednost pairs and kolicina, forwarded in that order to
        /// Dokument.UbaciStavRastera on a non-RO connection. The string it returns is passed back
        /// as kljucstavrastera, the same name that AzurStavIRasterPListe takes as a parameter.
        /// </summary>
        [WebMethod]
        public String UbaciStavRastera(String kljucstav,
                                        String osobina1, String vrednost1,
                                        String osobina2, String vrednost2,
                                        String osobina3, String vrednost3,
                                        String kolicina)
        {
            OdbcConnection DBConn = null;
            String kljucstavrastera = null;
            String ErrMsg = String.Empty;
            try
            {
                DBConn = DBConnection.ConnectOdbc(alnenorDbDSN,
                                                alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                kljucstavrastera = Dokument.UbaciStavRastera(DBConn, kljucstav,
                                                            osobina1, vrednost1,
                                                            osobina2, vrednost2,
                                                            osobina3, vrednost3,
                                                            kolicina);
            }
            catch (Exception E)
            {
                ErrMsg = E.Message;
                throw;
            }
            finally
            {
                if (DBConn != null)
                {
                    DBConnection.Disconnect(DBConn);
                    DBConn = null;
                }
            }
            // Null only if the library call returned null; an exception from the call skips this
            // return entirely.
            return kljucstavrastera;
        }
        #endregion


    } //end of class
} //end of namespace
