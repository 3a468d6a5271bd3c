/*
 * Exposes database reads and writes as ASMX SOAP operations on a partial WebService class. Each
 * operation is a thin wrapper around one static call on Dokument, TipVrstaDok, Artikal, Komitent
 * or FinDok. Every method follows the same sequence: open a fresh ODBC connection through
 * DBConnection.ConnectOdbc using the DSN, user, password and alnenorRequestCount fields; hand that
 * connection and the caller's strings, unchanged, to the static helper; then close the connection
 * in a finally block. No connection or result is shared between calls, and the configuration
 * fields are only read here. Operations returning DataSet, and DajKurs, use the RO user name and
 * password, while the other String-returning operations use the non-RO pair.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Services;
using System.Data.Odbc;
using Alnenor.MIVORIA.DBService;
using Alnenor.CPop97.Trgovina;
using Alnenor.CPop97.FOP;


namespace AlnenorWebService
{
    public partial class AlnenorWebService : System.Web.Services.WebService
    {
        /// <summary>
        /// Returns whatever DataSet Dokument.StavkeReversaPovAmb builds for the given dokID. It
        /// opens the connection with the RO user name and password. The string is forwarded without
        /// trimming or validation, so an empty or malformed ID reaches the helper as sent and is
        /// handled there.
        /// </summary>
        [WebMethod]
        public DataSet StavkeReversaPovAmb(String dokID)
        {
            // The connection starts as null so the finally block can tell whether ConnectOdbc
            // actually returned one. If ConnectOdbc throws, the variable stays null and Disconnect
            // is skipped.
            OdbcConnection cnOdbc = null;
            DataSet STStavke = null;
            String strERR = String.Empty;

            // The try block covers both the connect step and the helper call. A failure in either
            // still runs the finally block, but only a connection that was actually obtained gets
            // closed.
            try
            {
                // A new connection is opened for every request, and this class keeps none between
                // calls. Each SOAP call therefore holds a connection only while its single helper
                // call runs.
                cnOdbc = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                STStavke = Dokument.StavkeReversaPovAmb(cnOdbc, dokID);

            }
            catch (Exception ex)
            {
                strERR = ex.Message;
                // The bare throw rethrows the same exception with its original stack trace. ASMX
                // turns it into a SOAP fault for the client, and the return statement below is
                // never reached on that path.
                throw;
            }
            finally
            {
                // This cleanup runs after success and failure alike, before the method returns. A
                // DataSet keeps its rows in memory, so closing the connection here does not affect
                // the data handed back to the client.
                if (cnOdbc != null)
                {
                    DBConnection.Disconnect(cnOdbc);
                    cnOdbc = null;
                }
            }

            // The helper's result is returned as is, with no post-processing in this layer.
            // Whatever Dokument produced is exactly what the SOAP client receives.
            return STStavke;
        }

        /// <summary>
        /// Forwards dokID and the single Stavke string to Dokument.FormirajReversPovAmb and returns
        /// the string that helper produces. It connects with alnenorDbUserName and
        /// alnenorDbPassword, not the RO pair. Stavke travels as one opaque string, so its layout
        /// is defined entirely by the helper, and clients must format it to match.
        /// </summary>
        [WebMethod]
        public String FormirajReversPovAmb(String dokID, String Stavke)
        {
            OdbcConnection cnOdbc = null;
            String strID = String.Empty;
            String strERR = String.Empty;

            try
            {
                cnOdbc = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);

                strID = Dokument.FormirajReversPovAmb(cnOdbc, dokID, Stavke);

            }
            catch (Exception ex)
            {
                strERR = ex.Message;
                throw;
            }
            finally
            {
                if (cnOdbc != null)
                {
                    DBConnection.Disconnect(cnOdbc);
                    cnOdbc = null;
                }
            }

            return strID;
        }

        /// <summary>
        /// Reads a DataSet from Dokument.MasaPoDokumentu for a document ID and a jdm value, using
        /// the RO credentials. Both arguments are strings passed by position. Swapping them would
        /// still compile but would send each value into the other's slot.
        /// </summary>
        [WebMethod]

        public DataSet MasaPoDokumentu(String dokID, String jdm)
        {
            OdbcConnection cnOdbc = null;
            DataSet STListaDok = null;
            String strERR = String.Empty;

            try
            {
                cnOdbc = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                STListaDok = Dokument.MasaPoDokumentu(cnOdbc, dokID, jdm);

            }
            catch (Exception ex)
            {
                strERR = ex.Message;
                throw;
            }
            finally
            {
                if (cnOdbc != null)
                {
                    DBConnection.Disconnect(cnOdbc);
                    cnOdbc = null;
                }
            }

            return STListaDok;
        }

        /// <summary>
        /// Passes four filter strings to TipVrstaDok.Dazbine over an RO connection. Datum arrives
        /// as text rather than a DateTime, so any date parsing, and the format it expects, is
        /// decided inside the helper and not by the SOAP layer.
        /// </summary>
        [WebMethod]
        public DataSet Dazbine(String GrupaDazbSifra, String Datum, String PodrucjeNaziv, String OblastPoslovanjaSifra)
        {
            OdbcConnection cnOdbc = null;
            DataSet STLDazb = null;
            String strERR = String.Empty;

            try
            {
                cnOdbc = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                STLDazb = TipVrstaDok.Dazbine(cnOdbc, GrupaDazbSifra, Datum, PodrucjeNaziv, OblastPoslovanjaSifra);

            }
            catch (Exception ex)
            {
                strERR = ex.Message;
                throw;
            }
            finally
            {
                if (cnOdbc != null)
                {
                    DBConnection.Disconnect(cnOdbc);
                    cnOdbc = null;
                }
            }

            return STLDazb;
        }

        /// <summary>
        /// Returns the TipVrstaDok.Jezici DataSet filtered by Sifra, Naziv and Zemlja, read through
        /// the RO credentials. The three values are forwarded in the declared order without any
        /// change.
        /// </summary>
        [WebMethod]
        public DataSet Jezici(String Sifra, String Naziv, String Zemlja)
        {
            OdbcConnection cnOdbc = null;
            DataSet STLJez = null;
            String strERR = String.Empty;

            try
            {
                cnOdbc = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                STLJez = TipVrstaDok.Jezici(cnOdbc, Sifra, Naziv, Zemlja);

            }
            catch (Exception ex)
            {
                strERR = ex.Message;
                throw;
            }
            finally
            {
                if (cnOdbc != null)
                {
                    DBConnection.Disconnect(cnOdbc);
                    cnOdbc = null;
                }
            }

            return STLJez;
        }

        /// <summary>
        /// Forwards ID, sifra, naziv, grupa and jezik to Artikal.KatalogProizvoda on an RO
        /// connection. The SOAP parameter names shown here are the names clients send. Renaming any
        /// of them changes the published contract even though the helper call would still compile.
        /// </summary>
        [WebMethod]
        public DataSet KatalogProizvoda(String ID, String sifra, String naziv, String grupa, String jezik)
        {
            OdbcConnection cnOdbc = null;
            DataSet STListaKtPro = null;
            String strERR = String.Empty;

            try
            {
                cnOdbc = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                STListaKtPro = Artikal.KatalogProizvoda(cnOdbc, ID, sifra, naziv, grupa, jezik);

            }
            catch (Exception ex)
            {
                strERR = ex.Message;
                throw;
            }
            finally
            {
                if (cnOdbc != null)
                {
                    DBConnection.Disconnect(cnOdbc);
                    cnOdbc = null;
                }
            }

            return STListaKtPro;
        }

        /// <summary>
        /// Reads through Artikal.ArtikalUKataloguProizvoda with six strings: a catalogue ID,
        /// article code and name, category code and name, and jezik. It connects with the RO pair.
        /// The article and category fields sit next to each other and share a type, so their order
        /// in this call must match the helper's parameter list exactly.
        /// </summary>
        [WebMethod]

        public DataSet ArtikalUKataloguProizvoda(String IDKataloga, String sifraart, String nazivart, String sifrakat, String nazivkat, String jezik)
        {
            OdbcConnection cnOdbc = null;
            DataSet STListaAtKalPro = null;
            String strERR = String.Empty;

            try
            {
                cnOdbc = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                STListaAtKalPro = Artikal.ArtikalUKataloguProizvoda(cnOdbc, IDKataloga, sifraart, nazivart, sifrakat, nazivkat, jezik);

            }
            catch (Exception ex)
            {
                strERR = ex.Message;
                throw;
            }
            finally
            {
                if (cnOdbc != null)
                {
                    DBConnection.Disconnect(cnOdbc);
                    cnOdbc = null;
                }
            }

            return STListaAtKalPro;
        }

        /// <summary>
        /// Sends a line ID and a serbroj value to Dokument.UbaciSerBroj over a non-RO connection
        /// and returns the helper's string unchanged. If the helper throws, the client gets a fault
        /// instead of a value.
        /// </summary>
        [WebMethod]
        public String UbaciSerBroj(String IDStavke, String serbroj)
        {
            OdbcConnection cnOdbc = null;
            String strID = null;
            String strERR = String.Empty;

            try
            {
                cnOdbc = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);

                strID = Dokument.UbaciSerBroj(cnOdbc, IDStavke, serbroj);

            }
            catch (Exception ex)
            {
                strERR = ex.Message;
                throw;
            }
            finally
            {
                if (cnOdbc != null)
                {
                    DBConnection.Disconnect(cnOdbc);
                    cnOdbc = null;
                }
            }

            return strID;
        }

        /// <summary>
        /// Takes one IDSerBroj and passes it to Dokument.IzbaciSerBroj on a non-RO connection. Its
        /// result string is returned without interpretation in this layer.
        /// </summary>
        [WebMethod]

        public String IzbaciSerBroj(String IDSerBroj)
        {
            OdbcConnection cnOdbc = null;
            String strID = null;
            String strERR = String.Empty;

            try
            {
                cnOdbc = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);

                strID = Dokument.IzbaciSerBroj(cnOdbc, IDSerBroj);

            }
            catch (Exception ex)
            {
                strERR = ex.Message;
                throw;
            }
            finally
            {
                if (cnOdbc != null)
                {
                    DBConnection.Disconnect(cnOdbc);
                    cnOdbc = null;
                }
            }

            return strID;
        }


        /// <summary>
        /// Collects eight string arguments, ZR through uslov, and passes them in this exact order
        /// to Dokument.DajStanjeSerBrojeva over an RO connection. Every value travels as text, so
        /// clients must send whatever textual form the helper accepts for each position.
        /// </summary>
        [WebMethod]
        public DataSet DajStanjeSerBrojeva(String ZR, String prokmag, String prokknj, String nadan, String bezstavke, String pomag, String samosastanjem, String uslov)
        {
            OdbcConnection cnOdbc = null;
            DataSet STListaSerBr = null;
            String strERR = String.Empty;

            try
            {
                cnOdbc = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                STListaSerBr = Dokument.DajStanjeSerBrojeva(cnOdbc, ZR, prokmag, prokknj, nadan, bezstavke, pomag, samosastanjem, uslov);

            }
            catch (Exception ex)
            {
                strERR = ex.Message;
                throw;
            }
            finally
            {
                if (cnOdbc != null)
                {
                    DBConnection.Disconnect(cnOdbc);
                    cnOdbc = null;
                }
            }

            return STListaSerBr;
        }

        /// <summary>
        /// Returns the Dokument.SerijskiBrojeviStavke DataSet for a single IDStavke. It is read
        /// through the RO credentials, with the same parameter name that UbaciSerBroj uses for its
        /// line ID.
        /// </summary>
        [WebMethod]

        public DataSet SerijskiBrojeviStavke(String IDStavke)
        {
            OdbcConnection cnOdbc = null;
            DataSet STListaSerBrSt = null;
            String strERR = String.Empty;

            try
            {
                cnOdbc = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                STListaSerBrSt = Dokument.SerijskiBrojeviStavke(cnOdbc, IDStavke);

            }
            catch (Exception ex)
            {
                strERR = ex.Message;
                throw;
            }
            finally
            {
                if (cnOdbc != null)
                {
                    DBConnection.Disconnect(cnOdbc);
                    cnOdbc = null;
                }
            }

            return STListaSerBrSt;
        }

        /// <summary>
        /// Forwards one prefiks string to TipVrstaDok.DajCenovnikeZaVrstuDok and returns its
        /// DataSet, opened with the RO user name and password.
        /// </summary>
        [WebMethod]

        public DataSet DajCenovnikeZaVrstuDok(String prefiks)
        {
            OdbcConnection cnOdbc = null;
            DataSet STListaCen = null;
            String strERR = String.Empty;

            try
            {
                cnOdbc = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                STListaCen = TipVrstaDok.DajCenovnikeZaVrstuDok(cnOdbc, prefiks);

            }
            catch (Exception ex)
            {
                strERR = ex.Message;
                throw;
            }
            finally
            {
                if (cnOdbc != null)
                {
                    DBConnection.Disconnect(cnOdbc);
                    cnOdbc = null;
                }
            }

            return STListaCen;
        }

        /// <summary>
        /// Passes seven strings to Dokument.StanjeArtPoUgovoru on an RO connection. These include a
        /// document ID, a type prefix, a number, a from/to date pair, a partner ID and a free uslov
        /// value. The two date strings are not parsed here.
        /// </summary>
        [WebMethod]

        public DataSet StanjeArtPoUgovoru(String iddok, String prefvrstadok, String broj, String oddatuma, String dodatuma,
                String idkomitenta, String uslov)
        {
            OdbcConnection cnOdbc = null;
            DataSet STListaStArtUgo = null;
            String strERR = String.Empty;

            try
            {
                cnOdbc = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                STListaStArtUgo = Dokument.StanjeArtPoUgovoru(cnOdbc, iddok, prefvrstadok, broj, oddatuma, dodatuma, idkomitenta, uslov);

            }
            catch (Exception ex)
            {
                strERR = ex.Message;
                throw;
            }
            finally
            {
                if (cnOdbc != null)
                {
                    DBConnection.Disconnect(cnOdbc);
                    cnOdbc = null;
                }
            }

            return STListaStArtUgo;
        }

        /// <summary>
        /// Writes through Dokument.AzurVozNaDok with the non-RO pair. It passes the document ID
        /// followed by sifvoz, imeiprezime and regbroj, and returns the helper's string.
        /// </summary>
        [WebMethod]
        public String AzurVozNaDok(String IDdok, String sifvoz, String imeiprezime, String regbroj)
        {
            OdbcConnection cnOdbc = null;
            String strID = null;
            String strERR = String.Empty;

            try
            {
                cnOdbc = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);

                strID = Dokument.AzurVozNaDok(cnOdbc, IDdok, sifvoz, imeiprezime, regbroj);

            }
            catch (Exception ex)
            {
                strERR = ex.Message;
                throw;
            }
            finally
            {
                if (cnOdbc != null)
                {
                    DBConnection.Disconnect(cnOdbc);
                    cnOdbc = null;
                }
            }

            return strID;
        }

        /// <summary>
        /// Uses the same shape as AzurVozNaDok, but calls Dokument.AzurMagacioneraNaDok. It sends
        /// the document ID plus sifmag, statusumag and pakovao over a non-RO connection.
        /// </summary>
        [WebMethod]

        public String AzurMagacioneraNaDok(String IDdok, String sifmag, String statusumag, String pakovao)
        {
            OdbcConnection cnOdbc = null;
            String strID = null;
            String strERR = String.Empty;

            try
            {
                cnOdbc = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);

                strID = Dokument.AzurMagacioneraNaDok(cnOdbc, IDdok, sifmag, statusumag, pakovao);

            }
            catch (Exception ex)
            {
                strERR = ex.Message;
                throw;
            }
            finally
            {
                if (cnOdbc != null)
                {
                    DBConnection.Disconnect(cnOdbc);
                    cnOdbc = null;
                }
            }

            return strID;
        }

        /// <summary>
        /// Passes an ID and a Status string to Dokument.StatusUMagProdDok over a non-RO connection.
        /// StatusProdDok below has an identical signature but calls a different helper. Mixing up
        /// the two operation names on the client side would not be caught by the type system.
        /// </summary>
        [WebMethod]

        public String StatusUMagProdDok(String ID, String Status)
        {
            OdbcConnection cnOdbc = null;
            String strID = String.Empty;
            String strERR = String.Empty;

            try
            {
                cnOdbc = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);

                strID = Dokument.StatusUMagProdDok(cnOdbc, ID, Status);

            }
            catch (Exception ex)
            {
                strERR = ex.Message;
                throw;
            }
            finally
            {
                if (cnOdbc != null)
                {
                    DBConnection.Disconnect(cnOdbc);
                    cnOdbc = null;
                }
            }

            return strID;
        }

        /// <summary>
        /// Sends ID and Status to Dokument.StatusProdDok with the non-RO credentials and returns
        /// the helper's string unchanged.
        /// </summary>
        [WebMethod]

        public String StatusProdDok(String ID, String Status)
        {
            OdbcConnection cnOdbc = null;
            String strID = String.Empty;
            String strERR = String.Empty;

            try
            {
                cnOdbc = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);

                strID = Dokument.StatusProdDok(cnOdbc, ID, Status);

            }
            catch (Exception ex)
            {
                strERR = ex.Message;
                throw;
            }
            finally
            {
                if (cnOdbc != null)
                {
                    DBConnection.Disconnect(cnOdbc);
                    cnOdbc = null;
                }
            }

            return strID;
        }

        /// <summary>
        /// Returns the Komitent.LTipKarticeKupca DataSet filtered by sifra and naziv, read with the
        /// RO pair.
        /// </summary>
        [WebMethod]
        public DataSet LTipKarticeKupca(String sifra, String naziv)
        {
            OdbcConnection cnOdbc = null;
            DataSet STLTipKartKup = null;
            String strERR = String.Empty;

            try
            {
                cnOdbc = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                STLTipKartKup = Komitent.LTipKarticeKupca(cnOdbc, sifra, naziv);

            }
            catch (Exception ex)
            {
                strERR = ex.Message;
                throw;
            }
            finally
            {
                if (cnOdbc != null)
                {
                    DBConnection.Disconnect(cnOdbc);
                    cnOdbc = null;
                }
            }

            return STLTipKartKup;
        }

        /// <summary>
        /// Forwards IDTipa, SifraTipa and Uslov to Komitent.LUslPlacPoTipuKarticeKupca on an RO
        /// connection and returns its DataSet.
        /// </summary>
        [WebMethod]

        public DataSet LUslPlacPoTipuKarticeKupca(String IDTipa, String SifraTipa, String Uslov)
        {
            OdbcConnection cnOdbc = null;
            DataSet STLUslPlac = null;
            String strERR = String.Empty;

            try
            {
                cnOdbc = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                STLUslPlac = Komitent.LUslPlacPoTipuKarticeKupca(cnOdbc, IDTipa, SifraTipa, Uslov);

            }
            catch (Exception ex)
            {
                strERR = ex.Message;
                throw;
            }
            finally
            {
                if (cnOdbc != null)
                {
                    DBConnection.Disconnect(cnOdbc);
                    cnOdbc = null;
                }
            }

            return STLUslPlac;
        }

        /// <summary>
        /// Clients call this operation as LUbaciKartKupca, but it calls Komitent.LUbaciKartKup, so
        /// the published name and the helper name differ. It takes seventeen strings and writes
        /// with the non-RO pair, returning the helper's string.
        /// </summary>
        [WebMethod]

        public String LUbaciKartKupca(String tip, String sifra, String barkod, String naziv, String aktivna,
            String komitent, String datrodj, String prezime, String ime, String imeoca, String mesto, String adresa,
            String tel, String tel2, String email, String pol, String jmbg)
        {
            OdbcConnection cnOdbc = null;
            String strID = null;
            String strERR = String.Empty;

            try
            {
                cnOdbc = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);

                // All seventeen arguments are strings passed by position. Inserting or reordering
                // one would compile silently and shift every later value into the wrong helper
                // parameter.
                strID = Komitent.LUbaciKartKup(cnOdbc, tip, sifra, barkod, naziv, aktivna, komitent, datrodj, prezime, ime,
                    imeoca, mesto, adresa, tel, tel2, email, pol, jmbg);

            }
            catch (Exception ex)
            {
                strERR = ex.Message;
                throw;
            }
            finally
            {
                if (cnOdbc != null)
                {
                    DBConnection.Disconnect(cnOdbc);
                    cnOdbc = null;
                }
            }

            return strID;
        }

        /// <summary>
        /// Takes the same seventeen fields as LUbaciKartKupca, in the same order, with idKartKup
        /// placed first. It forwards them to Komitent.LAzurKartKup over a non-RO connection. A
        /// field added to one of these two operations needs the same change in the other to keep
        /// their lists aligned.
        /// </summary>
        [WebMethod]
        public String LAzurKartKup(String idKartKup, String tip, String sifra, String barkod, String naziv, String aktivna,
            String komitent, String datrodj, String prezime, String ime, String imeoca, String mesto, String adresa,
            String tel, String tel2, String email, String pol, String jmbg)
        {
            OdbcConnection cnOdbc = null;
            String strID = null;
            String strERR = String.Empty;

            try
            {
                cnOdbc = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);

                strID = Komitent.LAzurKartKup(cnOdbc, idKartKup, tip, sifra, barkod, naziv, aktivna, komitent, datrodj, prezime, ime,
                    imeoca, mesto, adresa, tel, tel2, email, pol, jmbg);

            }
            catch (Exception ex)
            {
                strERR = ex.Message;
                throw;
            }
            finally
            {
                if (cnOdbc != null)
                {
                    DBConnection.Disconnect(cnOdbc);
                    cnOdbc = null;
                }
            }

            return strID;
        }


        /// <summary>
        /// Passes one idKartKup to Komitent.LIzbaciKartKup using the non-RO credentials and returns
        /// its string.
        /// </summary>
        [WebMethod]
        public String LIzbaciKartKup(String idKartKup)
        {
            OdbcConnection cnOdbc = null;
            String strID = null;
            String strERR = String.Empty;

            try
            {
                cnOdbc = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);

                strID = Komitent.LIzbaciKartKup(cnOdbc, idKartKup);

            }
            catch (Exception ex)
            {
                strERR = ex.Message;
                throw;
            }
            finally
            {
                if (cnOdbc != null)
                {
                    DBConnection.Disconnect(cnOdbc);
                    cnOdbc = null;
                }
            }

            return strID;
        }

        /// <summary>
        /// Reads through Komitent.LKarticaKupca with six filters, from IDTipa through Email, on an
        /// RO connection. Aktivan is sent as a string, so its accepted values are set by the
        /// helper.
        /// </summary>
        [WebMethod]

        public DataSet LKarticaKupca(String IDTipa, String SifraKartice, String Barkod, String Aktivan, String IDKom, String Email)
        {
            OdbcConnection cnOdbc = null;
            DataSet STLKartKup = null;
            String strERR = String.Empty;

            try
            {
                cnOdbc = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                STLKartKup = Komitent.LKarticaKupca(cnOdbc, IDTipa, SifraKartice, Barkod, Aktivan, IDKom, Email);

            }
            catch (Exception ex)
            {
                strERR = ex.Message;
                throw;
            }
            finally
            {
                if (cnOdbc != null)
                {
                    DBConnection.Disconnect(cnOdbc);
                    cnOdbc = null;
                }
            }

            return STLKartKup;
        }

        /// <summary>
        /// Forwards BrojRacuna, SifraKartice, Barkod and Uslov to Komitent.LProdajaPoKartici with
        /// the RO credentials. LMPProdaja below takes the identical four parameters but calls a
        /// different helper.
        /// </summary>
        [WebMethod]

        public DataSet LProdajaPoKartici(String BrojRacuna, String SifraKartice, String Barkod, String Uslov)
        {
            OdbcConnection cnOdbc = null;
            DataSet STLProdajaPoKart = null;
            String strERR = String.Empty;

            try
            {
                cnOdbc = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                STLProdajaPoKart = Komitent.LProdajaPoKartici(cnOdbc, BrojRacuna, SifraKartice, Barkod, Uslov);

            }
            catch (Exception ex)
            {
                strERR = ex.Message;
                throw;
            }
            finally
            {
                if (cnOdbc != null)
                {
                    DBConnection.Disconnect(cnOdbc);
                    cnOdbc = null;
                }
            }

            return STLProdajaPoKart;
        }

        /// <summary>
        /// Has the same signature as LProdajaPoKartici but reads through Komitent.LMPProdaja. It
        /// connects with the RO user name and password and returns that helper's DataSet.
        /// </summary>
        [WebMethod]

        public DataSet LMPProdaja(String BrojRacuna, String SifraKartice, String Barkod, String Uslov)
        {
            OdbcConnection cnOdbc = null;
            DataSet STLMPProdaja = null;
            String strERR = String.Empty;

            try
            {
                cnOdbc = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                STLMPProdaja = Komitent.LMPProdaja(cnOdbc, BrojRacuna, SifraKartice, Barkod, Uslov);

            }
            catch (Exception ex)
            {
                strERR = ex.Message;
                throw;
            }
            finally
            {
                if (cnOdbc != null)
                {
                    DBConnection.Disconnect(cnOdbc);
                    cnOdbc = null;
                }
            }

            return STLMPProdaja;
        }



        /// <summary>
        /// Sends brojug, vrstafa and datum to Dokument.FormirajFAodUG over a non-RO connection. The
        /// string it returns is whatever the helper produced.
        /// </summary>
        [WebMethod]

        public String FormirajFAodUG(String brojug, String vrstafa, String datum)
        {
            OdbcConnection cnOdbc = null;
            String strID = null;
            String strERR = String.Empty;

            try
            {
                cnOdbc = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);

                strID = Dokument.FormirajFAodUG(cnOdbc, brojug, vrstafa, datum);

            }
            catch (Exception ex)
            {
                strERR = ex.Message;
                throw;
            }
            finally
            {
                if (cnOdbc != null)
                {
                    DBConnection.Disconnect(cnOdbc);
                    cnOdbc = null;
                }
            }

            return strID;
        }

        /// <summary>
        /// Forwards brojpf, datum and roksakom to Dokument.FormirajFAodPF using the non-RO pair.
        /// Note that datum comes second here, while in FormirajFAodUG it comes third.
        /// </summary>
        [WebMethod]

        public String FormirajFAodPF(String brojpf, String datum, String roksakom)
        {
            OdbcConnection cnOdbc = null;
            String strID = null;
            String strERR = String.Empty;

            try
            {
                cnOdbc = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);

                strID = Dokument.FormirajFAodPF(cnOdbc, brojpf, datum, roksakom);

            }
            catch (Exception ex)
            {
                strERR = ex.Message;
                throw;
            }
            finally
            {
                if (cnOdbc != null)
                {
                    DBConnection.Disconnect(cnOdbc);
                    cnOdbc = null;
                }
            }

            return strID;
        }

        /// <summary>
        /// Passes nine strings to FinDok.PodaciKUPFKIPF over an RO connection. These are a document
        /// ID, number, external document, UlazIzlaz, FaPf, VPref, a partner ID and a from/to date
        /// pair. The method returns the helper's DataSet.
        /// </summary>
        [WebMethod]

        public DataSet PodaciKUPFKIPF(String IDDok, String BrojDok, String EkstDok, String UlazIzlaz,
            String FaPf, String VPref, String IDKomitenta, String OdDatuma, String DoDatuma)
        {
            OdbcConnection cnOdbc = null;
            DataSet STKUPF = null;
            String strERR = String.Empty;

            try
            {
                cnOdbc = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                STKUPF = FinDok.PodaciKUPFKIPF(cnOdbc, IDDok, BrojDok, EkstDok, UlazIzlaz, FaPf, VPref, IDKomitenta, OdDatuma, DoDatuma);

            }
            catch (Exception ex)
            {
                strERR = ex.Message;
                throw;
            }
            finally
            {
                if (cnOdbc != null)
                {
                    DBConnection.Disconnect(cnOdbc);
                    cnOdbc = null;
                }
            }

            return STKUPF;
        }

        /// <summary>
        /// Returns the FinDok.AvansiFakture DataSet for one IDDok, read with the RO credentials.
        /// </summary>
        [WebMethod]

        public DataSet AvansiFakture(String IDDok)
        {
            OdbcConnection cnOdbc = null;
            DataSet STKAvansi = null;
            String strERR = String.Empty;

            try
            {
                cnOdbc = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                STKAvansi = FinDok.AvansiFakture(cnOdbc, IDDok);

            }
            catch (Exception ex)
            {
                strERR = ex.Message;
                throw;
            }
            finally
            {
                if (cnOdbc != null)
                {
                    DBConnection.Disconnect(cnOdbc);
                    cnOdbc = null;
                }
            }

            return STKAvansi;
        }

        /// <summary>
        /// The widest read in this class. It takes twenty strings, from datumod through uslov, and
        /// forwards them to FinDok.PregledPrometaFOP over an RO connection. It includes two
        /// separate date ranges, datumod/datumdo and datzadod/datzaddo, which are easy to confuse
        /// when calling.
        /// </summary>
        [WebMethod]
        public DataSet PregledPrometaFOP(String datumod, String datumdo, String zr, String konto, String blagizv, String valuta,
            String valprikaz, String idkom, String komsifra, String komnaziv, String orgjed, String hijorgjed, String agent, String agentkom,
            String datzadod, String datzaddo, String uplispl, String sredplac, String sadrzaj, String uslov)
        {
            OdbcConnection cnOdbc = null;
            DataSet STPregPromFOP = null;
            String strERR = String.Empty;

            try
            {
                cnOdbc = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                // The call spans two lines but keeps the exact parameter order of the method
                // signature. Any edit must preserve that one-to-one order, because every argument
                // has the same type.
                STPregPromFOP = FinDok.PregledPrometaFOP(cnOdbc, datumod, datumdo, zr, konto, blagizv, valuta,
            valprikaz, idkom, komsifra, komnaziv, orgjed, hijorgjed, agent, agentkom, datzadod, datzaddo, uplispl, sredplac, sadrzaj, uslov);

            }
            catch (Exception ex)
            {
                strERR = ex.Message;
                throw;
            }
            finally
            {
                if (cnOdbc != null)
                {
                    DBConnection.Disconnect(cnOdbc);
                    cnOdbc = null;
                }
            }

            return STPregPromFOP;
        }

        /// <summary>
        /// Forwards thirteen strings to Dokument.PrometPoKomArtTRG, not FinDok, on an RO
        /// connection. The prodnab and ujdm values are passed as plain text alongside the article,
        /// partner and agent filters.
        /// </summary>
        [WebMethod]

        public DataSet PrometPoKomArtTRG(String datumod, String datumdo, String zr, String prodnab, String sifart, String nazart, String sifkom, String nazkom, String agent, String agentkom, String grupaart, String ujdm, String uslov)
        {
            OdbcConnection cnOdbc = null;
            DataSet STPregPromTRG = null;
            String strERR = String.Empty;

            try
            {
                cnOdbc = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                STPregPromTRG = Dokument.PrometPoKomArtTRG(cnOdbc, datumod, datumdo, zr, prodnab, sifart, nazart, sifkom, nazkom,
                    agent, agentkom, grupaart, ujdm, uslov);

            }
            catch (Exception ex)
            {
                strERR = ex.Message;
                throw;
            }
            finally
            {
                if (cnOdbc != null)
                {
                    DBConnection.Disconnect(cnOdbc);
                    cnOdbc = null;
                }
            }

            return STPregPromTRG;
        }

        /// <summary>
        /// Returns FinDok.Kursevi for a pair of currency codes and a from/to date range, read with
        /// the RO user name and password.
        /// </summary>
        [WebMethod]

        public DataSet Kursevi(String valuta1, String valuta2, String datumod, String datumdo)
        {
            OdbcConnection cnOdbc = null;
            DataSet STKursevi = null;
            String strERR = String.Empty;

            try
            {
                cnOdbc = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                STKursevi = FinDok.Kursevi(cnOdbc, valuta1, valuta2, datumod, datumdo);

            }
            catch (Exception ex)
            {
                strERR = ex.Message;
                throw;
            }
            finally
            {
                if (cnOdbc != null)
                {
                    DBConnection.Disconnect(cnOdbc);
                    cnOdbc = null;
                }
            }

            return STKursevi;
        }

        /// <summary>
        /// The only String-returning operation that connects with the RO pair. It passes two
        /// currency codes, a date and koji to FinDok.DajKurs. The returned value stays a string, so
        /// any numeric parsing is left to the client.
        /// </summary>
        [WebMethod]

        public String DajKurs(String valuta1, String valuta2, String datum, String koji)
        {
            OdbcConnection cnOdbc = null;
            String strKurs = null;
            String strERR = String.Empty;

            try
            {
                cnOdbc = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                strKurs = FinDok.DajKurs(cnOdbc, valuta1, valuta2, datum, koji);

            }
            catch (Exception ex)
            {
                strERR = ex.Message;
                throw;
            }
            finally
            {
                if (cnOdbc != null)
                {
                    DBConnection.Disconnect(cnOdbc);
                    cnOdbc = null;
                }
            }

            return strKurs;
        }

        /// <summary>
        /// Reads through Artikal.PrometArtUsl with eleven filter strings over an RO connection.
        /// Here zr is the last argument, while in PregledPrometaFOP and PrometPoKomArtTRG it sits
        /// third.
        /// </summary>
        [WebMethod]


        public DataSet PrometArtUsl(String sifart, String nazivart, String valprikaz, String datumod, String datumdo, String klasifikacija, String nazivgrupe, String agent, String komitent, String proizvodjac, String zr)
        {
            OdbcConnection cnOdbc = null;
            DataSet STPregPromArt = null;
            String strERR = String.Empty;

            try
            {
                cnOdbc = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                STPregPromArt = Artikal.PrometArtUsl(cnOdbc, sifart, nazivart, valprikaz, datumod, datumdo, klasifikacija, nazivgrupe, agent, komitent, proizvodjac, zr);

            }
            catch (Exception ex)
            {
                strERR = ex.Message;
                throw;
            }
            finally
            {
                if (cnOdbc != null)
                {
                    DBConnection.Disconnect(cnOdbc);
                    cnOdbc = null;
                }
            }

            return STPregPromArt;
        }


        /// <summary>
        /// Forwards ten strings to FinDok.PregledPazaraKase with the RO credentials. These include
        /// a seller code and name, a date range, an amount range given as text, a payment code,
        /// vrstefa, uslov and tippreg.
        /// </summary>
        [WebMethod]
        public DataSet PregledPazaraKase(String sifprod, String nazprod, String datumod, String datumdo, String iznosod, String iznosdo, String sifsredplac, String vrstefa, String uslov, String tippreg)
        {
            OdbcConnection cnOdbc = null;
            DataSet STLPregledPazaraKase = null;
            String strERR = String.Empty;

            try
            {
                cnOdbc = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                STLPregledPazaraKase = FinDok.PregledPazaraKase(cnOdbc, sifprod, nazprod, datumod,
                    datumdo, iznosod, iznosdo, sifsredplac, vrstefa, uslov, tippreg);

            }
            catch (Exception ex)
            {
                strERR = ex.Message;
                throw;
            }
            finally
            {
                if (cnOdbc != null)
                {
                    DBConnection.Disconnect(cnOdbc);
                    cnOdbc = null;
                }
            }

            return STLPregledPazaraKase;
        }

        /// <summary>
        /// Writes through Dokument.UbaciZagTovList with the non-RO pair. It passes a document type,
        /// date, creator, driver, start and end values, planirano and a vehicle registration, then
        /// returns the helper's string unchanged.
        /// </summary>
        [WebMethod]
        public String UbaciZagTovList(String vrstadokumenta, String datum, String kreator,
                String vozac, String pocetak, String zavrsetak, String planirano, String regbrvozila)
        {
            OdbcConnection cnOdbc = null;
            String strID = null;
            String strERR = String.Empty;

            try
            {
                cnOdbc = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);

                // The eight values keep the order of the signature above. Because pocetak,
                // zavrsetak and planirano are adjacent strings, a reordering would go unnoticed by
                // the compiler.
                strID = Dokument.UbaciZagTovList(cnOdbc, vrstadokumenta, datum, kreator,
                vozac, pocetak, zavrsetak, planirano, regbrvozila);

            }
            catch (Exception ex)
            {
                strERR = ex.Message;
                throw;
            }
            finally
            {
                if (cnOdbc != null)
                {
                    DBConnection.Disconnect(cnOdbc);
                    cnOdbc = null;
                }
            }

            return strID;
        }

    }
}
