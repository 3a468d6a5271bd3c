/*
 * Exposes database reads and updates as ASMX web methods, plus one method that uploads an XML file
 * to a remote URL. Each database method except DashBoardIzvestaj follows the same path. It opens
 * an ODBC connection through DBConnection.ConnectOdbc, passes that connection and the request
 * strings to a static method of Dokument, Komitent, Artikal or OrgJed, and returns the result. Its
 * finally block then closes the connection through DBConnection.Disconnect. Every call opens its
 * own connection, so requests share none. Six methods connect with alnenorDbUserName and the
 * others with alnenorDbROUserName.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Services;
using System.Data.Odbc;          // odbc to database
using System.Data;               // za  DataSet metode
using System.Data.SqlClient;     // za mssql DB
using System.Net;
using System.IO;

using Alnenor.MIVORIA.DBService;
using Alnenor.CPop97.Trgovina;
using Alnenor.CPop97.FOP;

using System.Security.Cryptography;                   // potrebno za DecryptFile
using System.Security.Cryptography.X509Certificates;  // -||-

// Za deserializaciju XML
using System.Xml.Serialization;

namespace AlnenorWebService
{
    public partial class AlnenorWebService : System.Web.Services.WebService
    {
        /// <summary>
        /// Forwards the three strings unchanged to Dokument.IzbaciVezuOperDok and returns its
        /// string. It is one of the six methods that connect with alnenorDbUserName and
        /// alnenorDbPassword rather than the RO pair.
        /// </summary>
        [WebMethod]
        public string IzbaciVezuOperDok(string roditelj, string dete, string svrhaveze)
        {
            // Starts as null so that finally can tell whether ConnectOdbc returned a connection.
            // If ConnectOdbc throws, there is nothing to close.
            OdbcConnection connection = null;
            string ret = string.Empty;
            string greska = string.Empty;

            try
            {
                // Konektuje se na Alnenor bazu podataka
                connection = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);

                ret = Dokument.IzbaciVezuOperDok(connection, roditelj, dete, svrhaveze);
            }
            catch (Exception ex)
            {
                greska = ex.Message;
                // throw; rethrows the same exception with its stack, so the caller receives the
                // failure as a SOAP fault and ret is never returned.
                throw;
            }
            finally
            {
                // finally runs after success and after the rethrow alike, so an opened connection
                // always reaches Disconnect exactly once.
                if (connection != null)
                {
                    DBConnection.Disconnect(connection);
                    connection = null;
                }
            }
            // Reached only on success. The value is whatever Dokument returned, null included.
            return ret;
        }

        /// <summary>
        /// Same three arguments as IzbaciVezuOperDok, but this method connects with the RO pair and
        /// returns the DataSet from Dokument.DajVezuOperDok. ASMX serializes that DataSet to XML
        /// for the caller.
        /// </summary>
        [WebMethod]
        public DataSet DajVezuOperDok(string roditelj, string dete, string svrhaveze)
        {
            OdbcConnection connection = null;
            // Stays null if the call throws, but the method then rethrows. A null reaches the
            // caller only when Dokument itself returns null.
            DataSet podaci = null;
            string greska = string.Empty;

            try
            {
                // Konektuje se na Alnenor bazu podataka
                connection = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                podaci = Dokument.DajVezuOperDok(connection, roditelj, dete, svrhaveze);
            }
            catch (Exception ex)
            {
                greska = ex.Message;
                throw;
            }
            finally
            {
                if (connection != null)
                {
                    DBConnection.Disconnect(connection);
                    connection = null;
                }
            }
            return podaci;
        }

        /// <summary>
        /// Passes pib, sifra and naziv in that order to Komitent.DajAnalSKKomitenta over an RO
        /// connection and returns its string as received. Because all three are strings, a swapped
        /// argument would still compile.
        /// </summary>
        [WebMethod]
        public string DajAnalSKKomitenta(string pib, string sifra, string naziv)
        {
            OdbcConnection connection = null;
            string analSK = null;
            string greska = string.Empty;

            try
            {
                // Konektuje se na Alnenor bazu podataka
                connection = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                analSK = Komitent.DajAnalSKKomitenta(connection, pib, sifra, naziv);
            }
            catch (Exception ex)
            {
                greska = ex.Message;
                throw;
            }
            finally
            {
                if (connection != null)
                {
                    DBConnection.Disconnect(connection);
                    connection = null;
                }
            }
            return analSK;
        }

        /// <summary>
        /// Looks up data by komid alone through Komitent.DajCassasContoKomitenta. komid is passed
        /// unchecked and unparsed, so any malformed value fails inside Komitent and is rethrown
        /// from here.
        /// </summary>
        [WebMethod]
        public DataSet DajCassasContoKomitenta(string komid)
        {
            OdbcConnection connection = null;
            DataSet podaci = null;
            string greska = string.Empty;

            try
            {
                // Konektuje se na Alnenor bazu podataka
                connection = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                podaci = Komitent.DajCassasContoKomitenta(connection, komid);
            }
            catch (Exception ex)
            {
                greska = ex.Message;
                throw;
            }
            finally
            {
                if (connection != null)
                {
                    DBConnection.Disconnect(connection);
                    connection = null;
                }
            }
            return podaci;
        }

        /// <summary>
        /// Same komid-only shape as DajCassasContoKomitenta, delegating to
        /// Komitent.DajUslovePlacanja over an RO connection.
        /// </summary>
        [WebMethod]
        public DataSet DajUslovePlacanja(string komid)
        {
            OdbcConnection connection = null;
            DataSet podaci = null;
            string greska = string.Empty;

            try
            {
                // Konektuje se na Alnenor bazu podataka
                connection = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                podaci = Komitent.DajUslovePlacanja(connection, komid);
            }
            catch (Exception ex)
            {
                greska = ex.Message;
                throw;
            }
            finally
            {
                if (connection != null)
                {
                    DBConnection.Disconnect(connection);
                    connection = null;
                }
            }
            return podaci;
        }

        /// <summary>
        /// Also takes only komid and returns the DataSet from Komitent.DajAkcijskiPopust. Errors
        /// propagate to the caller after the connection is closed.
        /// </summary>
        [WebMethod]
        public DataSet DajAkcijskiPopust(string komid)
        {
            OdbcConnection connection = null;
            DataSet podaci = null;
            string greska = string.Empty;

            try
            {
                // Konektuje se na Alnenor bazu podataka
                connection = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                podaci = Komitent.DajAkcijskiPopust(connection, komid);
            }
            catch (Exception ex)
            {
                greska = ex.Message;
                throw;
            }
            finally
            {
                if (connection != null)
                {
                    DBConnection.Disconnect(connection);
                    connection = null;
                }
            }
            return podaci;
        }

        /// <summary>
        /// Returns the DataSet from Komitent.DajPopustPoProizvKomitenta for komid, with the same
        /// open, delegate, rethrow and close sequence.
        /// </summary>
        [WebMethod]
        public DataSet DajPopustPoProizvKomitenta(string komid)
        {
            OdbcConnection connection = null;
            DataSet podaci = null;
            string greska = string.Empty;

            try
            {
                // Konektuje se na Alnenor bazu podataka
                connection = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                podaci = Komitent.DajPopustPoProizvKomitenta(connection, komid);
            }
            catch (Exception ex)
            {
                greska = ex.Message;
                throw;
            }
            finally
            {
                if (connection != null)
                {
                    DBConnection.Disconnect(connection);
                    connection = null;
                }
            }
            return podaci;
        }

        /// <summary>
        /// komid and nadan both go to Komitent.DajLimitKomitenta exactly as received. This method
        /// neither checks nor parses nadan, so a value Komitent cannot handle surfaces as a
        /// rethrown exception.
        /// </summary>
        [WebMethod]
        public DataSet DajLimitKomitenta(string komid, string nadan)
        {
            OdbcConnection connection = null;
            DataSet podaci = null;
            string greska = string.Empty;

            try
            {
                // Konektuje se na Alnenor bazu podataka
                connection = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                podaci = Komitent.DajLimitKomitenta(connection, komid, nadan);
            }
            catch (Exception ex)
            {
                greska = ex.Message;
                throw;
            }
            finally
            {
                if (connection != null)
                {
                    DBConnection.Disconnect(connection);
                    connection = null;
                }
            }
            return podaci;
        }

        /// <summary>
        /// Reads an XML file from the server's temp folder and posts it as the multipart field file
        /// to URL, using the certificate file at ATPPutanja. It returns the response body as text,
        /// and XMLDokument becomes the uploaded file name. Unlike the database methods it does not
        /// rethrow errors from the post or the response.
        /// </summary>
        [WebMethod]
        public string CCSR(string XMLDokument, string XMLPutanja, string ATPDokument, string ATPPutanja, string URL)
        {
            // test is passed as the userAgent argument of MultipartFormDataPost.
            string test = "PowerBuilder"; //  TestObjekat
            string greska = string.Empty;
            string podaci = "";

            // naknadno izmenjeno zbog specijalnog karaktera
            XMLPutanja = XMLPutanja.Replace("\\", "\\\\");
            ATPPutanja = ATPPutanja.Replace("\\", "\\\\");

            // fajlovi se citaju samo iz privremenog foldera servera
            string folder = Path.GetFullPath(Path.GetTempPath());
            // Both the XML file and the certificate must lie under the temp folder. Otherwise the
            // method returns the empty string without reading or posting anything.
            if (!Path.GetFullPath(XMLPutanja).StartsWith(folder, StringComparison.OrdinalIgnoreCase) || !Path.GetFullPath(ATPPutanja).StartsWith(folder, StringComparison.OrdinalIgnoreCase))
                return podaci;

            // ucitavanje fajla
            FileStream inFile = new FileStream(XMLPutanja, FileMode.Open, FileAccess.Read);
            // Opening and reading the file happen before the try. A missing or locked file
            // therefore throws out of CCSR, whereas a failed post yields an empty reply.
            byte[] buffer = new byte[inFile.Length];
            inFile.Read(buffer, 0, buffer.Length);
            inFile.Close();

            // poziv IS - ATP-a za slanje HTTPS protoko1
            Dictionary<string, object> postParameters = new Dictionary<string, object>();
            // The key file names the form field, XMLDokument becomes its filename and text/xml its
            // Content-Type.
            postParameters.Add("file", new FormUpload.FileParameter(buffer, XMLDokument, "text/xml"));

            try
            {
                /// pokusava da posalje formu 
                HttpWebResponse webResponse = FormUpload.MultipartFormDataPost(URL, test, postParameters, ATPPutanja);
                
                // dohvatanje reply-a
                StreamReader responseReader = new StreamReader(webResponse.GetResponseStream());
                // StreamReader decodes the body as UTF-8 unless a byte order mark indicates
                // another encoding.
                podaci = responseReader.ReadToEnd();

                webResponse.Close();
            }
            catch (Exception ex)
            {
                greska = ex.Message;
                greska = podaci;
            }

            // After a failure podaci keeps its last assigned value. That value is empty unless the
            // exception came from closing the response after the text had been read.
            return podaci;
        }
        
        /// <summary>
        /// Passes ID and Zavrsen to Dokument.ZahtevZavrsen over an alnenorDbUserName connection and
        /// returns its string. Zavrsen is forwarded as text, with no conversion here.
        /// </summary>
        [WebMethod]
        public string ZahtevZavrsen(string ID, string Zavrsen)
        {
            OdbcConnection connection = null;
            string ret = string.Empty;
            string greska = string.Empty;

            try
            {
                // Konektuje se na Alnenor bazu podataka
                connection = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);

                ret = Dokument.ZahtevZavrsen(connection, ID, Zavrsen);
            }
            catch (Exception ex)
            {
                greska = ex.Message;
                throw;
            }
            finally
            {
                if (connection != null)
                {
                    DBConnection.Disconnect(connection);
                    connection = null;
                }
            }
            return ret;
        }

        /// <summary>
        /// Same shape as ZahtevZavrsen, with the same account, but the call goes to
        /// Dokument.TrebovanjeZavrseno.
        /// </summary>
        [WebMethod]
        public string TrebovanjeZavrseno(string ID, string Zavrsen)
        {
            OdbcConnection connection = null;
            string ret = string.Empty;
            string greska = string.Empty;

            try
            {
                // Konektuje se na Alnenor bazu podataka
                connection = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);

                ret = Dokument.TrebovanjeZavrseno(connection, ID, Zavrsen);
            }
            catch (Exception ex)
            {
                greska = ex.Message;
                throw;
            }
            finally
            {
                if (connection != null)
                {
                    DBConnection.Disconnect(connection);
                    connection = null;
                }
            }
            return ret;
        }

        /// <summary>
        /// Sends ID and Realizovana to Dokument.StavkaTrebovanjaRealizovana over an
        /// alnenorDbUserName connection. The returned string reaches the caller unchanged.
        /// </summary>
        [WebMethod]
        public string StavkaTrebovanjaRealizovana(string ID, string Realizovana)
        {
            OdbcConnection connection = null;
            string ret = string.Empty;
            string greska = string.Empty;

            try
            {
                // Konektuje se na Alnenor bazu podataka
                connection = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);

                ret = Dokument.StavkaTrebovanjaRealizovana(connection, ID, Realizovana);
            }
            catch (Exception ex)
            {
                greska = ex.Message;
                throw;
            }
            finally
            {
                if (connection != null)
                {
                    DBConnection.Disconnect(connection);
                    connection = null;
                }
            }
            return ret;
        }

        /// <summary>
        /// Reads by iddok through Dokument.PodaciStavkiTrebovanja using the RO pair, and returns
        /// its DataSet.
        /// </summary>
        [WebMethod]
        public DataSet PodaciStavkiTrebovanja(string iddok)
        {
            OdbcConnection connection = null;
            DataSet podaci = null;
            string greska = string.Empty;

            try
            {
                // Konektuje se na Alnenor bazu podataka
                connection = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                podaci = Dokument.PodaciStavkiTrebovanja(connection, iddok);
            }
            catch (Exception ex)
            {
                greska = ex.Message;
                throw;
            }
            finally
            {
                if (connection != null)
                {
                    DBConnection.Disconnect(connection);
                    connection = null;
                }
            }
            return podaci;
        }

        /// <summary>
        /// Delegates sifra and naziv to Artikal.TipoviCenovnika over an RO connection and returns
        /// the DataSet.
        /// </summary>
        [WebMethod]
        public DataSet TipoviCenovnika(string sifra, string naziv)
        {
            OdbcConnection connection = null;
            DataSet podaci = null;
            string greska = string.Empty;

            try
            {
                // Konektuje se na Alnenor bazu podataka
                connection = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                podaci = Artikal.TipoviCenovnika(connection, sifra, naziv);
            }
            catch (Exception ex)
            {
                greska = ex.Message;
                throw;
            }
            finally
            {
                if (connection != null)
                {
                    DBConnection.Disconnect(connection);
                    connection = null;
                }
            }
            return podaci;
        }

        /// <summary>
        /// The result of Dokument.BrojStavkiNaZahtevuBezFakturisati comes back as a string, not a
        /// number. Callers parse it themselves if they need a count.
        /// </summary>
        [WebMethod]
        public string BrojStavkiNaZahtevuBezFakturisati(string ID)
        {
            OdbcConnection connection = null;
            string ret = string.Empty;
            string greska = string.Empty;

            try
            {
                // Konektuje se na Alnenor bazu podataka
                connection = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                ret = Dokument.BrojStavkiNaZahtevuBezFakturisati(connection, ID);
            }
            catch (Exception ex)
            {
                greska = ex.Message;
                throw;
            }
            finally
            {
                if (connection != null)
                {
                    DBConnection.Disconnect(connection);
                    connection = null;
                }
            }
            return ret;
        }

        /// <summary>
        /// zasta and iddok go to Dokument.UgovorJeZaOtpFakt. podaci starts as null, and any string
        /// or null that Dokument gives is returned as is.
        /// </summary>
        [WebMethod]
        public string UgovorJeZaOtpFakt(string zasta, string iddok)
        {
            OdbcConnection connection = null;
            string podaci = null;
            string greska = string.Empty;

            try
            {
                // Konektuje se na Alnenor bazu podataka
                connection = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                podaci = Dokument.UgovorJeZaOtpFakt(connection, zasta, iddok);
            }
            catch (Exception ex)
            {
                greska = ex.Message;
                throw;
            }
            finally
            {
                if (connection != null)
                {
                    DBConnection.Disconnect(connection);
                    connection = null;
                }
            }
            return podaci;
        }


        /// <summary>
        /// Forwards seven strings, including DatumOtp, to Dokument.FormirajOtpremniceZahteva over
        /// an alnenorDbUserName connection. No value is parsed here, and the argument order must
        /// match Dokument's parameter order because all are strings.
        /// </summary>
        [WebMethod]
        public string FormirajOtpremniceZahteva(string ID, string IDVrsteOtp, string DatumOtp, string PoCemu, string IzMagacina, string CeneIz, string UOtp)
        {
            OdbcConnection connection = null;
            string podaci = null;
            string greska = string.Empty;

            try
            {
                // Konektuje se na Alnenor bazu podataka
                connection = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);

                podaci = Dokument.FormirajOtpremniceZahteva(connection, ID, IDVrsteOtp, DatumOtp, PoCemu, IzMagacina, CeneIz, UOtp);
            }
            catch (Exception ex)
            {
                greska = ex.Message;
                throw;
            }
            finally
            {
                if (connection != null)
                {
                    DBConnection.Disconnect(connection);
                    connection = null;
                }
            }
            return podaci;
        }

        /// <summary>
        /// Passes ID and EksterniID to Dokument.StavkaOperDokImaEksterniID over an RO connection
        /// and returns its string.
        /// </summary>
        [WebMethod]
        public string StavkaOperDokImaEksterniID(string ID, string EksterniID)
        {
            OdbcConnection connection = null;
            string ret = string.Empty;
            string greska = string.Empty;

            try
            {
                // Konektuje se na Alnenor bazu podataka
                connection = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                ret = Dokument.StavkaOperDokImaEksterniID(connection, ID, EksterniID);
            }
            catch (Exception ex)
            {
                greska = ex.Message;
                throw;
            }
            finally
            {
                if (connection != null)
                {
                    DBConnection.Disconnect(connection);
                    connection = null;
                }
            }
            return ret;
        }

        /// <summary>
        /// Passes six filters, from the card code and barcode to uslov, to
        /// Komitent.PopustPoKarticiKupca. Empty strings are forwarded as is, with no defaulting
        /// here.
        /// </summary>
        [WebMethod]
        public DataSet PopustPoKarticiKupca(string sifrakartice, string barkodkartice, string aktivan, string komitent, string lice, string uslov)
        {
            OdbcConnection connection = null;
            DataSet podaci = null;
            string greska = string.Empty;

            try
            {
                // Konektuje se na Alnenor bazu podataka
                connection = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                podaci = Komitent.PopustPoKarticiKupca(connection, sifrakartice, barkodkartice, aktivan, komitent, lice, uslov);
            }
            catch (Exception ex)
            {
                greska = ex.Message;
                throw;
            }
            finally
            {
                if (connection != null)
                {
                    DBConnection.Disconnect(connection);
                    connection = null;
                }
            }
            return podaci;
        }

        /// <summary>
        /// Card code or barcode plus a date range as strings go to
        /// Komitent.PotrosnjaPoKarticiKupca. The dates are not parsed or ordered here.
        /// </summary>
        [WebMethod]
        public DataSet PotrosnjaPoKarticiKupca(string sifrakartice, string barkodkartice, string datumod, string datumdo)
        {
            OdbcConnection connection = null;
            DataSet podaci = null;
            string greska = string.Empty;

            try
            {
                // Konektuje se na Alnenor bazu podataka
                connection = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                podaci = Komitent.PotrosnjaPoKarticiKupca(connection, sifrakartice, barkodkartice, datumod, datumdo);
            }
            catch (Exception ex)
            {
                greska = ex.Message;
                throw;
            }
            finally
            {
                if (connection != null)
                {
                    DBConnection.Disconnect(connection);
                    connection = null;
                }
            }
            return podaci;
        }

        /// <summary>
        /// Extends the PotrosnjaPoKarticiKupca arguments with artsifra and artnaziv, and delegates
        /// to Komitent.ProdajaPoKarticiKupca.
        /// </summary>
        [WebMethod]
        public DataSet ProdajaPoKarticiKupca(string sifrakartice, string barkodkartice, string datumod, string datumdo, string artsifra, string artnaziv)
        {
            OdbcConnection connection = null;
            DataSet podaci = null;
            string greska = string.Empty;

            try
            {
                // Konektuje se na Alnenor bazu podataka
                connection = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                podaci = Komitent.ProdajaPoKarticiKupca(connection, sifrakartice, barkodkartice, datumod, datumdo, artsifra, artnaziv);
            }
            catch (Exception ex)
            {
                greska = ex.Message;
                throw;
            }
            finally
            {
                if (connection != null)
                {
                    DBConnection.Disconnect(connection);
                    connection = null;
                }
            }
            return podaci;
        }

        /// <summary>
        /// Writes through Dokument.StatusUgovora with ID and Status, using the alnenorDbUserName
        /// account like the other five methods that connect with it.
        /// </summary>
        [WebMethod]
        public string StatusUgovora(string ID, string Status)
        {
            OdbcConnection connection = null;
            string ret = string.Empty;
            string greska = string.Empty;

            try
            {
                // Konektuje se na Alnenor bazu podataka
                connection = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);

                ret = Dokument.StatusUgovora(connection, ID, Status);
            }
            catch (Exception ex)
            {
                greska = ex.Message;
                throw;
            }
            finally
            {
                if (connection != null)
                {
                    DBConnection.Disconnect(connection);
                    connection = null;
                }
            }
            return ret;
        }


        /// <summary>
        /// Six keys (article, date, currency, buyer's analytic id, document type and creator id) go
        /// to Dokument.CenaRabatArtZaDok, and its DataSet is returned.
        /// </summary>
        [WebMethod]
        public DataSet CenaRabatArtZaDok(string artikalID, string datum, string valuta, string analIDkupca, string vrstadokID, string komIDkreatora)
        {
            OdbcConnection connection = null;
            DataSet podaci = null;
            string greska = string.Empty;

            try
            {
                // Konektuje se na Alnenor bazu podataka
                connection = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                podaci = Dokument.CenaRabatArtZaDok(connection, artikalID, datum, valuta, analIDkupca, vrstadokID, komIDkreatora);
            }
            catch (Exception ex)
            {
                greska = ex.Message;
                throw;
            }
            finally
            {
                if (connection != null)
                {
                    DBConnection.Disconnect(connection);
                    connection = null;
                }
            }
            return podaci;
        }

        /// <summary>
        /// Returns the DataSet from Komitent.StanjeTekucihRacuna for the single date string nadan,
        /// over an RO connection.
        /// </summary>
        [WebMethod]
        public DataSet StanjeTekucihRacuna(string nadan)
        {
            OdbcConnection connection = null;
            DataSet podaci = null;
            string greska = string.Empty;

            try
            {
                // Konektuje se na Alnenor bazu podataka
                connection = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                podaci = Komitent.StanjeTekucihRacuna(connection, nadan);
            }
            catch (Exception ex)
            {
                greska = ex.Message;
                throw;
            }
            finally
            {
                if (connection != null)
                {
                    DBConnection.Disconnect(connection);
                    connection = null;
                }
            }
            return podaci;
        }

        /// <summary>
        /// Thirteen filter strings go positionally to Komitent.DospecaIF. A swap between two of
        /// them compiles silently, so edits must keep the order in step with Komitent.
        /// </summary>
        [WebMethod]
        public DataSet DospecaIF(string datumod, string datumdo, string agent, string komitent, string klaskom, string grupakom, string valutadok, string kn, string statusdok, string poslovanje, string fapf, string vrstadok, string negsal)
        {
            OdbcConnection connection = null;
            DataSet podaci = null;
            string greska = string.Empty;

            try
            {
                // Konektuje se na Alnenor bazu podataka
                connection = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                podaci = Komitent.DospecaIF(connection, datumod, datumdo, agent, komitent, klaskom, grupakom, valutadok, kn, statusdok, poslovanje, fapf, vrstadok, negsal);
            }
            catch (Exception ex)
            {
                greska = ex.Message;
                throw;
            }
            finally
            {
                if (connection != null)
                {
                    DBConnection.Disconnect(connection);
                    connection = null;
                }
            }
            return podaci;
        }

        /// <summary>
        /// Takes the same filters as DospecaIF except agent (twelve in all) and delegates to
        /// Komitent.DospecaUF.
        /// </summary>
        [WebMethod]
        public DataSet DospecaUF(string datumod, string datumdo, string komitent, string klaskom, string grupakom, string valutadok, string kn, string statusdok, string poslovanje, string fapf, string vrstadok, string negsal)
        {
            OdbcConnection connection = null;
            DataSet podaci = null;
            string greska = string.Empty;

            try
            {
                // Konektuje se na Alnenor bazu podataka
                connection = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                podaci = Komitent.DospecaUF(connection, datumod, datumdo, komitent, klaskom, grupakom, valutadok, kn, statusdok, poslovanje, fapf, vrstadok, negsal);
            }
            catch (Exception ex)
            {
                greska = ex.Message;
                throw;
            }
            finally
            {
                if (connection != null)
                {
                    DBConnection.Disconnect(connection);
                    connection = null;
                }
            }
            return podaci;
        }

        /// <summary>
        /// Thirteen report filters are passed in order to Komitent.NajKupci over an RO connection,
        /// and the resulting DataSet is returned.
        /// </summary>
        [WebMethod]
        public DataSet NajKupci(string vrstedok, string kreator, string datumod, string datumdo, string valdok, string valprik, string kursprik, string kojacena, string primalac, string agent, string komercijalista, string statusdok, string zr)
        {
            OdbcConnection connection = null;
            DataSet podaci = null;
            string greska = string.Empty;

            try
            {
                // Konektuje se na Alnenor bazu podataka
                connection = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                podaci = Komitent.NajKupci(connection, vrstedok, kreator, datumod, datumdo, valdok, valprik, kursprik, kojacena, primalac, agent, komercijalista, statusdok, zr);
            }
            catch (Exception ex)
            {
                greska = ex.Message;
                throw;
            }
            finally
            {
                if (connection != null)
                {
                    DBConnection.Disconnect(connection);
                    connection = null;
                }
            }
            return podaci;
        }

        /// <summary>
        /// zr, kd, the date range and the two currency strings go to
        /// Komitent.RocValuteBrDanaNaplate, and its DataSet is returned unchanged.
        /// </summary>
        [WebMethod]
        public DataSet RocValuteBrDanaNaplate(string zr, string kd, string datumod, string datumdo, string valdok, string valprik)
        {
            OdbcConnection connection = null;
            DataSet podaci = null;
            string greska = string.Empty;

            try
            {
                // Konektuje se na Alnenor bazu podataka
                connection = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                podaci = Komitent.RocValuteBrDanaNaplate(connection, zr, kd, datumod, datumdo, valdok, valprik);
            }
            catch (Exception ex)
            {
                greska = ex.Message;
                throw;
            }
            finally
            {
                if (connection != null)
                {
                    DBConnection.Disconnect(connection);
                    connection = null;
                }
            }
            return podaci;
        }


        /// <summary>
        /// Dokument.PregledKasaDnevniPromet receives datum and nazivkase. The result is a DataSet,
        /// or a rethrown exception.
        /// </summary>
        [WebMethod]
        public DataSet PregledKasaDnevniPromet(string datum, string nazivkase)
        {
            OdbcConnection connection = null;
            DataSet podaci = null;
            string greska = string.Empty;

            try
            {
                // Konektuje se na Alnenor bazu podataka
                connection = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                podaci = Dokument.PregledKasaDnevniPromet(connection, datum, nazivkase);
            }
            catch (Exception ex)
            {
                greska = ex.Message;
                throw;
            }
            finally
            {
                if (connection != null)
                {
                    DBConnection.Disconnect(connection);
                    connection = null;
                }
            }
            return podaci;
        }

        /// <summary>
        /// With seventeen string arguments, this is the longest positional call here.
        /// Artikal.PrometArtPoMesGr receives them in exactly this order over an RO connection.
        /// </summary>
        [WebMethod]
        public DataSet PrometArtPoMesGr(string datumod, string datumdo, string grupaart, string proizvodjac, string klaskom, string grupakom, string komitent, string sifrakom, string magacin, string tipmag, string artikal, string prodnab, string kojacena, string prok, string valprik, string sifnaz, string zr)
        {
            OdbcConnection connection = null;
            DataSet podaci = null;
            string greska = string.Empty;

            try
            {
                // Konektuje se na Alnenor bazu podataka
                connection = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                podaci = Artikal.PrometArtPoMesGr(connection, datumod, datumdo, grupaart, proizvodjac, klaskom, grupakom, komitent, sifrakom, magacin, tipmag, artikal, prodnab, kojacena, prok, valprik, sifnaz, zr);
            }
            catch (Exception ex)
            {
                greska = ex.Message;
                throw;
            }
            finally
            {
                if (connection != null)
                {
                    DBConnection.Disconnect(connection);
                    connection = null;
                }
            }
            return podaci;
        }

        /// <summary>
        /// Thirteen filters go to Artikal.NajProdavanijiArtikli. The argument order differs from
        /// PrometArtPoMesGr, for example prodnab comes first, so the two calls cannot be copied one
        /// to the other.
        /// </summary>
        [WebMethod]
        public DataSet NajProdavanijiArtikli(string prodnab, string kojacena, string datumod, string datumdo, string kojikurs, string grupaart, string proizvodjac, string magacin, string tipmag, string artikal, string prok, string valprik, string zr)
        {
            OdbcConnection connection = null;
            DataSet podaci = null;
            string greska = string.Empty;

            try
            {
                // Konektuje se na Alnenor bazu podataka
                connection = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                podaci = Artikal.NajProdavanijiArtikli(connection, prodnab, kojacena, datumod, datumdo, kojikurs, grupaart, proizvodjac, magacin, tipmag, artikal, prok, valprik, zr);
            }
            catch (Exception ex)
            {
                greska = ex.Message;
                throw;
            }
            finally
            {
                if (connection != null)
                {
                    DBConnection.Disconnect(connection);
                    connection = null;
                }
            }
            return podaci;
        }

        /// <summary>
        /// Article, warehouse, account number and three raster strings go to
        /// Dokument.PodaciStavkiUlaza, which returns a DataSet.
        /// </summary>
        [WebMethod]
        public DataSet PodaciStavkiUlaza(string sifart, string nazivart, string sifmag, string kontbroj, string raster1, string raster2, string raster3)
        {
            OdbcConnection connection = null;
            DataSet podaci = null;
            string greska = string.Empty;

            try
            {
                // Konektuje se na Alnenor bazu podataka
                connection = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                podaci = Dokument.PodaciStavkiUlaza(connection, sifart, nazivart, sifmag, kontbroj, raster1, raster2, raster3);
            }
            catch (Exception ex)
            {
                greska = ex.Message;
                throw;
            }
            finally
            {
                if (connection != null)
                {
                    DBConnection.Disconnect(connection);
                    connection = null;
                }
            }
            return podaci;
        }

        /// <summary>
        /// The only method that delegates to OrgJed. sifra, naziv and vrsta go to
        /// OrgJed.PodaciAnalitika.
        /// </summary>
        [WebMethod]
        public DataSet PodaciAnalitika(string sifra, string naziv, string vrsta)
        {
            OdbcConnection connection = null;
            DataSet podaci = null;
            string greska = string.Empty;

            try
            {
                // Konektuje se na Alnenor bazu podataka
                connection = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                podaci = OrgJed.PodaciAnalitika(connection, sifra, naziv, vrsta);
            }
            catch (Exception ex)
            {
                greska = ex.Message;
                throw;
            }
            finally
            {
                if (connection != null)
                {
                    DBConnection.Disconnect(connection);
                    connection = null;
                }
            }
            return podaci;
        }

        /// <summary>
        /// konto, analitika, a date range and proknjizeni go to Komitent.KarticaGK over an RO
        /// connection.
        /// </summary>
        [WebMethod]
        public DataSet KarticaGK(string konto, string analitika, string oddatuma, string dodatuma, string proknjizeni)
        {
            OdbcConnection connection = null;
            DataSet podaci = null;
            string greska = string.Empty;

            try
            {
                // Konektuje se na Alnenor bazu podataka
                connection = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                podaci = Komitent.KarticaGK(connection, konto, analitika, oddatuma, dodatuma, proknjizeni);
            }
            catch (Exception ex)
            {
                greska = ex.Message;
                throw;
            }
            finally
            {
                if (connection != null)
                {
                    DBConnection.Disconnect(connection);
                    connection = null;
                }
            }
            return podaci;
        }

        /// <summary>
        /// Checks the caller's un and pwd by opening a connection with them and closing it. It then
        /// runs TipVrstaDok.DashBoardIzvestaj for un over a separate RO connection. Unlike the
        /// other database methods it catches exceptions instead of rethrowing them, so any caught
        /// failure returns null.
        /// </summary>
        [WebMethod]
        public DataSet DashBoardIzvestaj(string un, string pwd)
        {
            OdbcConnection connection = null;
            DataSet podaci = null;
            string greska = string.Empty;
            
            // ConnectOdbc throws when un or pwd is rejected. The exception lands in the outer
            // catch, and podaci stays null.
            try
            {
                // Proverava se da li korisnic ima pravo pristupa  
                connection = DBConnection.ConnectOdbc(alnenorDbDSN, un, pwd, alnenorRequestCount);
                if (connection == null)
                {
                    greska = "Korisnik nema pravo pristupa !";
                }
                else
                {
                    // Konektuje se na Alnenor bazu podataka
                    DBConnection.Disconnect(connection);
                    // Set to null right after Disconnect so the outer finally does not disconnect
                    // the login-check connection a second time.
                    connection = null;

                    try
                    {
                        // The report is read with the RO pair, not with un. un reaches TipVrstaDok
                        // only as an argument.
                        connection = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);

                        podaci = TipVrstaDok.DashBoardIzvestaj(connection, un);
                    }
                    catch (Exception ex)
                    {
                        // Swallows connection or report errors, which leaves podaci null.
                        greska = ex.Message;
                    }
                    finally
                    {
                        if (connection != null)
                        {
                            DBConnection.Disconnect(connection);
                            // Set to null here because the outer finally runs next and would
                            // otherwise call Disconnect again.
                            connection = null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                greska = ex.Message;
            }
            finally
            {
                // The connection is non-null here only when an exception came between opening the
                // login-check connection and its own Disconnect.
                if (connection != null)
                {
                    DBConnection.Disconnect(connection);
                    connection = null;
                }
            }
            // Returns null on any caught failure, so callers tell failure apart only by a null
            // result.
            return podaci;
        }
    }
}
