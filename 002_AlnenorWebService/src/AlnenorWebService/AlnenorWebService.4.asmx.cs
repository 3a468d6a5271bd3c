/*
 * Exposes database operations as ASMX web methods on a partial web service class. The areas
 * covered are QR-scan notices, article property values, analytics entries, dashboard users and
 * reports, service-request headers and lines, external document records, Fennotro orders and a
 * stock lookup. Nearly every method follows one path: open an ODBC connection from the DSN and
 * credential fields the class holds, pass it with the caller's string arguments to a static method
 * on Komitent, Artikal, TipVrstaDok or Dokument, return that method's DataSet or string, and
 * disconnect in a finally block. Most lookups connect with the read-only credential pair, while
 * inserts, updates, deletes and the two QR-scan lookups use the read-write pair. Failures are
 * rethrown to the SOAP caller, except in DajMagacinArtUMag, which returns the exception message as
 * its result, and SBizKB, which never touches the database.
 */
using System;
using System.Web;
using System.Web.Services;
using System.Data;
using System.Data.OleDb;
using System.Data.Odbc;
using Alnenor.MIVORIA.DBService;
using Alnenor.CPop97.FOP;
using Alnenor.CPop97.Trgovina;

namespace AlnenorWebService {
    public partial class AlnenorWebService : System.Web.Services.WebService {

        #region WebMethod QR Scan

        /// <summary>
        /// Returns the DataSet that Komitent.DajWebQRScanKolPoUg builds for komsk and sifusl. Both
        /// arguments are forwarded unchanged as strings, so any parsing or validation of them
        /// happens in that method or in the database, not here.
        /// </summary>
        [WebMethod]
        public DataSet DajWebQRScanKolPoUg(string komsk, string sifusl) {
            // Declared outside the try and set to null, so the finally block can tell whether
            // ConnectOdbc returned a connection before something failed.
            OdbcConnection dbConSlovo = null;
            DataSet dsSlovo = null;
            // Receives the exception text in the catch block. What a caller sees on failure is the
            // rethrown exception, not this string.
            string errString = string.Empty;
            try {
                // 1.
                dbConSlovo = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                // 2.
                dsSlovo = Komitent.DajWebQRScanKolPoUg(dbConSlovo, komsk, sifusl);
            }
            catch (Exception ex) {
                errString = ex.Message;
                // Using a bare throw keeps the original stack trace. The ASMX runtime then reports
                // the exception to the client as a SOAP fault, and the return statement below is
                // not reached.
                throw;
            }
            finally {
                // If ConnectOdbc threw, dbConSlovo is still null and there is nothing to close.
                // Otherwise the connection is released whether the Komitent call succeeded or
                // threw, so no request leaves its connection open.
                if (dbConSlovo != null) {
                    DBConnection.Disconnect(dbConSlovo);
                    dbConSlovo = null;
                }
            }
            // Reached only on success. The DataSet can still be null if
            // Komitent.DajWebQRScanKolPoUg returned null, since nothing here checks it.
            return dsSlovo;
        }

        /// <summary>
        /// Fetches QR-scan notices through Komitent.DajWebQRScanObavestenja, forwarding korisniksk
        /// and token exactly as received. No check of the token happens in this method.
        /// </summary>
        [WebMethod]
        public DataSet DajWebQRScanObavestenja(string korisniksk, string token) {
            OdbcConnection dbConSlovo = null;
            DataSet dsSlovo = null;
            string errString = string.Empty;
            try {
                // 1.
                dbConSlovo = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                // 2.
                dsSlovo = Komitent.DajWebQRScanObavestenja(dbConSlovo, korisniksk, token);
            } catch (Exception ex) {
                errString = ex.Message;
                throw;
            } finally {
                // Same cleanup rule as the other methods: Disconnect is called only for a
                // connection that was actually opened.
                if (dbConSlovo != null) {
                    DBConnection.Disconnect(dbConSlovo);
                    dbConSlovo = null;
                }
            }
            return dsSlovo;
        }

        /// <summary>
        /// Records the read flag for one notice via Komitent.AzurWebQRScanObavestenjeProcitano and
        /// returns the string that method hands back. procitano is passed as text, so its accepted
        /// values are defined by that method.
        /// </summary>
        [WebMethod]
        public string AzurWebQRScanObavestenjeProcitano(string obavestenjesk, string korisniksk, string token, string procitano) {
            OdbcConnection dbConSlovo = null;
            // Stays null until the update call returns. On failure the method exits by exception
            // rather than returning this value.
            string retobavestenjesk = null;
            string errString = string.Empty;
            try {
                // 1.
                dbConSlovo = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                // 2.
                retobavestenjesk = Komitent.AzurWebQRScanObavestenjeProcitano(dbConSlovo, obavestenjesk, korisniksk, token, procitano);
            } catch (Exception ex) {
                errString = ex.Message;
                throw;
            } finally {
                if (dbConSlovo != null) {
                    DBConnection.Disconnect(dbConSlovo);
                    dbConSlovo = null;
                }
            }
            return retobavestenjesk;
        }

        #endregion

        #region WebMethod SvojstvaArtikla

        /// <summary>
        /// Inserts a property value for an article through Artikal.UbaciVredSvojArt. It passes the
        /// article, property and value identifiers along with the value text and jdm, and returns
        /// the string produced by that insert.
        /// </summary>
        [WebMethod]
        public string UbaciVredSvojArt(string IDArtikla, string IDSvojArt, string IDVredSvojArt, string vrednost, string jdm) {
            OdbcConnection dbConSlovo = null;
            // Named artsk but holds whatever string Artikal.UbaciVredSvojArt returns. The same
            // name is reused further down for results of calls that have nothing to do with
            // articles.
            string artsk = null;
            string errString = string.Empty;
            try {
                // 1.
                dbConSlovo = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                // 2.
                artsk = Artikal.UbaciVredSvojArt(dbConSlovo, IDArtikla, IDSvojArt, IDVredSvojArt, vrednost, jdm);
            } catch (Exception ex) {
                errString = ex.Message;
                throw;
            } finally {
                if (dbConSlovo != null) {
                    DBConnection.Disconnect(dbConSlovo);
                    dbConSlovo = null;
                }
            }
            return artsk;
        }

        /// <summary>
        /// Updates the property value identified by kljuc. The parameter is overwritten with the
        /// string returned by Artikal.AzurVredSvojArt, so the caller receives that returned value
        /// and not necessarily the key it sent.
        /// </summary>
        [WebMethod]
        public string AzurVredSvojArt(string kljuc, string IDSvojArt, string IDVredSvojArt, string vrednost, string jdm) {
            OdbcConnection dbConSlovo = null;
            string errString = string.Empty;
            try {
                // 1.
                dbConSlovo = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                // 2.
                kljuc = Artikal.AzurVredSvojArt(dbConSlovo, kljuc, IDSvojArt, IDVredSvojArt, vrednost, jdm);
            } catch (Exception ex) {
                errString = ex.Message;
                throw;
            } finally {
                if (dbConSlovo != null) {
                    DBConnection.Disconnect(dbConSlovo);
                    dbConSlovo = null;
                }
            }
            // Skipped if Artikal.AzurVredSvojArt throws; otherwise returns the reassigned kljuc.
            return kljuc;
        }

        /// <summary>
        /// Deletes one property value through Artikal.IzbaciVredSvojArt and returns that method's
        /// string result. Only the value identifier is forwarded; no article identifier is taken.
        /// </summary>
        [WebMethod]
        public string IzbaciVredSvojArt(string IDVredSvojArt) {
            OdbcConnection dbConSlovo = null;
            string artsk = null;
            string errString = string.Empty;
            try {
                // 1.
                dbConSlovo = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                // 2.
                artsk = Artikal.IzbaciVredSvojArt(dbConSlovo, IDVredSvojArt);
            } catch (Exception ex) {
                errString = ex.Message;
                throw;
            } finally {
                if (dbConSlovo != null) {
                    DBConnection.Disconnect(dbConSlovo);
                    dbConSlovo = null;
                }
            }
            return artsk;
        }

        #endregion

        #region WebMethod TabelaAnaliticaRoba

        /// <summary>
        /// Inserts an analytics entry of the kind named NazivVrste, with code Sifra and name Naziv,
        /// via Komitent.UbaciAnalitiku. The returned string is whatever that method produces.
        /// </summary>
        [WebMethod]
        public string UbaciAnalitiku(string NazivVrste, string Sifra, string Naziv) {
            OdbcConnection dbConSlovo = null;
            string artsk = null;
            string errString = string.Empty;
            try {
                // 1.
                dbConSlovo = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                // 2.
                artsk = Komitent.UbaciAnalitiku(dbConSlovo, NazivVrste, Sifra, Naziv);
            } catch (Exception ex) {
                errString = ex.Message;
                throw;
            } finally {
                if (dbConSlovo != null) {
                    DBConnection.Disconnect(dbConSlovo);
                    dbConSlovo = null;
                }
            }
            return artsk;
        }

        /// <summary>
        /// Updates the analytics entry keyed by analsk with a new Sifra and Naziv. As in
        /// AzurVredSvojArt, the key parameter is replaced by the value Komitent.AzurAnalitiku
        /// returns before being sent back.
        /// </summary>
        [WebMethod]
        public string AzurAnalitiku(string analsk, string Sifra, string Naziv) {
            OdbcConnection dbConSlovo = null;
            string errString = string.Empty;
            try {
                // 1.
                dbConSlovo = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                // 2.
                analsk = Komitent.AzurAnalitiku(dbConSlovo, analsk, Sifra, Naziv);
            } catch (Exception ex) {
                errString = ex.Message;
                throw;
            } finally {
                if (dbConSlovo != null) {
                    DBConnection.Disconnect(dbConSlovo);
                    dbConSlovo = null;
                }
            }
            return analsk;
        }

        /// <summary>
        /// Removes the analytics entry keyed by analsk through Komitent.IzbaciAnalitiku and returns
        /// its string result.
        /// </summary>
        [WebMethod]
        public string IzbaciAnalitiku(string analsk) {
            OdbcConnection dbConSlovo = null;
            string artsk = null;
            string errString = string.Empty;
            try {
                // 1.
                dbConSlovo = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                // 2.
                artsk = Komitent.IzbaciAnalitiku(dbConSlovo, analsk);
            } catch (Exception ex) {
                errString = ex.Message;
                throw;
            } finally {
                if (dbConSlovo != null) {
                    DBConnection.Disconnect(dbConSlovo);
                    dbConSlovo = null;
                }
            }
            return artsk;
        }

        #endregion

        #region WebMethod Dahsboard

        /// <summary>
        /// Creates a dashboard user from pib, username, lozinka, ipadresa and rola. All five are
        /// forwarded as received to TipVrstaDok.UbaciWebDashboardKorisnik; nothing here transforms
        /// lozinka first.
        /// </summary>
        [WebMethod]
        public string UbaciWebDashboardKorisnik(string pib, string username, string lozinka, string ipadresa, string rola) {
            OdbcConnection dbConSlovo = null;
            string artsk = null;
            string errString = string.Empty;
            try {
                // 1.
                dbConSlovo = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                // 2.
                artsk = TipVrstaDok.UbaciWebDashboardKorisnik(dbConSlovo, pib, username, lozinka, ipadresa, rola);
            } catch (Exception ex) {
                errString = ex.Message;
                throw;
            } finally {
                if (dbConSlovo != null) {
                    DBConnection.Disconnect(dbConSlovo);
                    dbConSlovo = null;
                }
            }
            return artsk;
        }

        /// <summary>
        /// Changes a dashboard user's data. tipazur is forwarded unchanged and interpreted by
        /// TipVrstaDok.AzurWebDashboardKorisnik, and the returned string replaces korisniksk as the
        /// result.
        /// </summary>
        [WebMethod]
        public string AzurWebDashboardKorisnik(string korisniksk, string username, string lozinka, string tipazur) {
            OdbcConnection dbConSlovo = null;
            string errString = string.Empty;
            try {
                // 1.
                dbConSlovo = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                // 2.
                korisniksk = TipVrstaDok.AzurWebDashboardKorisnik(dbConSlovo, korisniksk, username, lozinka, tipazur);
            } catch (Exception ex) {
                errString = ex.Message;
                throw;
            } finally {
                if (dbConSlovo != null) {
                    DBConnection.Disconnect(dbConSlovo);
                    dbConSlovo = null;
                }
            }
            return korisniksk;
        }

        /// <summary>
        /// Registers a dashboard report from its naziv and metoda through
        /// TipVrstaDok.UbaciWebDashboardIzvestaj and returns the string that call yields.
        /// </summary>
        [WebMethod]
        public string UbaciWebDashboardIzvestaj(string naziv, string metoda) {
            OdbcConnection dbConSlovo = null;
            string artsk = null;
            string errString = string.Empty;
            try {
                // 1.
                dbConSlovo = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                // 2.
                artsk = TipVrstaDok.UbaciWebDashboardIzvestaj(dbConSlovo, naziv, metoda);
            } catch (Exception ex) {
                errString = ex.Message;
                throw;
            } finally {
                if (dbConSlovo != null) {
                    DBConnection.Disconnect(dbConSlovo);
                    dbConSlovo = null;
                }
            }
            return artsk;
        }

        /// <summary>
        /// Links report izvestajsk to user korisniksk. korisniksk is reassigned to the string
        /// TipVrstaDok.UbaciWebDashboardIzvestajiKorisnika returns, so the response is that value
        /// and not necessarily the user key passed in.
        /// </summary>
        [WebMethod]
        public string UbaciWebDashboardIzvestajiKorisnika(string korisniksk, string izvestajsk) {
            OdbcConnection dbConSlovo = null;
            string errString = string.Empty;
            try {
                // 1.
                dbConSlovo = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                // 2.
                korisniksk = TipVrstaDok.UbaciWebDashboardIzvestajiKorisnika(dbConSlovo, korisniksk, izvestajsk);
            } catch (Exception ex) {
                errString = ex.Message;
                throw;
            } finally {
                if (dbConSlovo != null) {
                    DBConnection.Disconnect(dbConSlovo);
                    dbConSlovo = null;
                }
            }
            return korisniksk;
        }

        /// <summary>
        /// Reads a dashboard user's data. Unlike the dashboard inserts and updates above, it
        /// connects with the read-only user and password fields.
        /// </summary>
        [WebMethod]
        public DataSet DajWebDashboardKorisnik(string korisniksk) {
            OdbcConnection dbConSlovo = null;
            // Named dsTranspInfos but carries the DataSet returned by
            // TipVrstaDok.DajWebDashboardKorisnik.
            DataSet dsTranspInfos = null;
            string errString = string.Empty;
            try {
                // 1.
                dbConSlovo = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);
                // 2.
                dsTranspInfos = TipVrstaDok.DajWebDashboardKorisnik(dbConSlovo, korisniksk);
            } catch (Exception ex) {
                errString = ex.Message;
                throw;
            } finally {
                if (dbConSlovo != null) {
                    DBConnection.Disconnect(dbConSlovo);
                    dbConSlovo = null;
                }
            }
            return dsTranspInfos;
        }

        /// <summary>
        /// Lists a user's dashboard reports over a read-only connection, returning the DataSet from
        /// TipVrstaDok.DajWebDashboardIzvestajeKorisnika.
        /// </summary>
        [WebMethod]
        public DataSet DajWebDashboardIzvestajeKorisnika(string korisniksk) {
            OdbcConnection dbConSlovo = null;
            DataSet dsTranspInfos = null;
            string errString = string.Empty;
            try {
                // 1.
                dbConSlovo = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);
                // 2.
                dsTranspInfos = TipVrstaDok.DajWebDashboardIzvestajeKorisnika(dbConSlovo, korisniksk);
            } catch (Exception ex) {
                errString = ex.Message;
                throw;
            } finally {
                if (dbConSlovo != null) {
                    DBConnection.Disconnect(dbConSlovo);
                    dbConSlovo = null;
                }
            }
            return dsTranspInfos;
        }
        #endregion

        #region WebMethod Zahtev Za Servis

        /// <summary>
        /// Creates a service-request header from twenty string fields, passed positionally to
        /// Dokument.UbaciZagZahZaServis in the order they are declared. Adding or reordering a
        /// parameter here must match that method's signature exactly, or values land in the wrong
        /// fields.
        /// </summary>
        [WebMethod]
        public string UbaciZagZahZaServis(string vrstadokumenta, string datum, string komitent, string magacin, string kreator, string valuta, string cbf, string prokmag, string zavrsen, string napomena, string primljeno, string prioritet, string paritet, string mestoisporuke, string adresaisporuke, string telkomitenta, string licepodnzaht, string orgjedkom, string zahtevprimio, string licezakontakt) {
            OdbcConnection dbConSlovo = null;
            string retKljucDok = null;
            string errString = string.Empty;
            try {
                // 1.
                dbConSlovo = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                // 2.
                retKljucDok = Dokument.UbaciZagZahZaServis(dbConSlovo, vrstadokumenta, datum, komitent, magacin, kreator, valuta, cbf, prokmag, zavrsen, napomena, primljeno, prioritet, paritet, mestoisporuke, adresaisporuke, telkomitenta, licepodnzaht, orgjedkom, zahtevprimio, licezakontakt);
            }
            catch (Exception ex) {
                errString = ex.Message;
                throw;
            }
            finally {
                if (dbConSlovo != null) {
                    DBConnection.Disconnect(dbConSlovo);
                    dbConSlovo = null;
                }
            }
            // Returns the string the insert produced, held in retKljucDok.
            return retKljucDok;
        }

        /// <summary>
        /// Forwards kljucdok, brojdokb and the header fields to Dokument.DajZagZahZaServis over a
        /// read-only connection. napomena is not among these arguments, although the insert and
        /// update both take it.
        /// </summary>
        [WebMethod]
        public DataSet DajZagZahZaServis(string kljucdok, string brojdokb, string vrsta, string datum, string kom, string mag, string kre, string valuta, string cbf, string prokmag, string zavrsen, string primljeno, string prioritet, string paritet, string mestoisporuke, string adresaisporuke, string telkomitenta, string licepodnzaht, string orgjedkom, string zahtevprimio, string licezakontakt) {
            OdbcConnection dbConSlovo = null;
            DataSet dsSlovo = null;
            string errString = string.Empty;
            try {
                // 1.
                dbConSlovo = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);
                // 2.
                dsSlovo = Dokument.DajZagZahZaServis(dbConSlovo, kljucdok, brojdokb, vrsta, datum, kom, mag, kre, valuta, cbf, prokmag, zavrsen, primljeno, prioritet, paritet, mestoisporuke, adresaisporuke, telkomitenta, licepodnzaht, orgjedkom, zahtevprimio, licezakontakt);
            } catch (Exception ex) {
                errString = ex.Message;
                throw;
            } finally {
                if (dbConSlovo != null) {
                    DBConnection.Disconnect(dbConSlovo);
                    dbConSlovo = null;
                }
            }
            return dsSlovo;
        }

        /// <summary>
        /// Updates the header identified by kljuc with the same field set as the insert, in the
        /// same positional order. It returns the string Dokument.AzurZagZahZaServis reports.
        /// </summary>
        [WebMethod]
        public string AzurZagZahZaServis(string kljuc, string vrstadokumenta, string datum, string komitent,string magacin, string kreator, string valuta, string cbf, string prokmag, string zavrsen, string napomena, string primljeno, string prioritet, string paritet, string mestoisporuke, string adresaisporuke, string telkomitenta, string licepodnzaht, string orgjedkom, string zahtevprimio, string licezakontakt) {
            OdbcConnection dbConSlovo = null;
            string retkljuc = null;
            string errString = string.Empty;
            try {
                // 1.
                dbConSlovo = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                // 2.
                retkljuc = Dokument.AzurZagZahZaServis(dbConSlovo, kljuc, vrstadokumenta, datum, komitent, magacin, kreator, valuta, cbf, prokmag, zavrsen, napomena, primljeno, prioritet, paritet, mestoisporuke, adresaisporuke, telkomitenta, licepodnzaht, orgjedkom, zahtevprimio, licezakontakt);
            } catch (Exception ex) {
                errString = ex.Message;
                throw;
            } finally {
                if (dbConSlovo != null) {
                    DBConnection.Disconnect(dbConSlovo);
                    dbConSlovo = null;
                }
            }
            return retkljuc;
        }

        /// <summary>
        /// Adds a line to service request kljucdok with code, name, quantity as text, two notes,
        /// status and oznakadokkom. It returns the string from Dokument.UbaciStavZahZaServis.
        /// </summary>
        [WebMethod]
        public string UbaciStavZahZaServis(string kljucdok, string sifra, string naziv, string kol, string napomena, string napomenaserv, string status, string oznakadokkom) {
            OdbcConnection dbConSlovo = null;
            string artsk = null;
            string errString = string.Empty;
            try {
                // 1.
                dbConSlovo = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                // 2.
                artsk = Dokument.UbaciStavZahZaServis(dbConSlovo, kljucdok, sifra, naziv, kol, napomena, napomenaserv, status, oznakadokkom);
            } catch (Exception ex) {
                errString = ex.Message;
                throw;
            } finally {
                if (dbConSlovo != null) {
                    DBConnection.Disconnect(dbConSlovo);
                    dbConSlovo = null;
                }
            }
            return artsk;
        }

        /// <summary>
        /// Reads service-request lines over a read-only connection. The document, line and article
        /// arguments are applied as Dokument.DajStavZahZaServis interprets them.
        /// </summary>
        [WebMethod]
        public DataSet DajStavZahZaServis(string kljucdok, string brojdokb, string kljucstav, string vrsta, string datum, string sifra, string naziv, string mesto, string dokkupca) {
            OdbcConnection dbConSlovo = null;
            DataSet dsSlovo = null;
            string errString = string.Empty;
            try {
                // 1.
                dbConSlovo = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);
                // 2.
                dsSlovo = Dokument.DajStavZahZaServis(dbConSlovo, kljucdok, brojdokb, kljucstav, vrsta, datum, sifra, naziv, mesto, dokkupca);
            } catch (Exception ex) {
                errString = ex.Message;
                throw;
            } finally {
                if (dbConSlovo != null) {
                    DBConnection.Disconnect(dbConSlovo);
                    dbConSlovo = null;
                }
            }
            return dsSlovo;
        }

        /// <summary>
        /// Takes the same parameters and connection as DajStavZahZaServis but calls
        /// Dokument.DajZakStavZahZaServis. The two differ only in which rows that method selects.
        /// </summary>
        [WebMethod]
        public DataSet DajZakStavZahZaServis(string kljucdok, string brojdokb, string kljucstav, string vrsta, string datum, string sifra, string naziv, string mesto, string dokkupca) {
            OdbcConnection dbConSlovo = null;
            DataSet dsSlovo = null;
            string errString = string.Empty;
            try {
                // 1.
                dbConSlovo = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);
                // 2.
                dsSlovo = Dokument.DajZakStavZahZaServis(dbConSlovo, kljucdok, brojdokb, kljucstav, vrsta, datum, sifra, naziv, mesto, dokkupca);
            } catch (Exception ex) {
                errString = ex.Message;
                throw;
            } finally {
                if (dbConSlovo != null) {
                    DBConnection.Disconnect(dbConSlovo);
                    dbConSlovo = null;
                }
            }
            return dsSlovo;
        }

        /// <summary>
        /// Updates one line by kljucstav. Compared with the insert, it also accepts nazivartstampa,
        /// jedm, dokkupca and mesto, and it takes no status argument.
        /// </summary>
        [WebMethod]
        public string AzurStavZahZaServis(string kljucstav, string sifra, string naziv, string nazivartstampa, string jedm, string dokkupca, string kol, string napomena, string napomenaserv, string mesto) {
            OdbcConnection dbConSlovo = null;
            string retkljuc = null;
            string errString = string.Empty;
            try {
                // 1.
                dbConSlovo = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                // 2.
                retkljuc = Dokument.AzurStavZahZaServis(dbConSlovo, kljucstav, sifra, naziv, nazivartstampa, jedm, dokkupca, kol, napomena, napomenaserv, mesto);
            } catch (Exception ex) {
                errString = ex.Message;
                throw;
            } finally {
                if (dbConSlovo != null) {
                    DBConnection.Disconnect(dbConSlovo);
                    dbConSlovo = null;
                }
            }
            return retkljuc;
        }

        #endregion

        #region WebMethod EkstDok

        /// <summary>
        /// Stores an external document record through Dokument.UbaciEkstDok and returns its string
        /// result. The record is given by id, tabela, brojotp, datumotp, datoteka, urllink, opis
        /// and pd.
        /// </summary>
        [WebMethod]
        public string UbaciEkstDok(string id, string tabela, string brojotp, string datumotp, string datoteka, string urllink, string opis, string pd) {
            OdbcConnection dbConSlovo = null;
            string artsk = null;
            string errString = string.Empty;
            try {
                // 1.
                dbConSlovo = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                // 2.
                artsk = Dokument.UbaciEkstDok(dbConSlovo, id, tabela, brojotp, datumotp, datoteka, urllink, opis, pd);
            } catch (Exception ex) {
                errString = ex.Message;
                throw;
            } finally {
                if (dbConSlovo != null) {
                    DBConnection.Disconnect(dbConSlovo);
                    dbConSlovo = null;
                }
            }
            return artsk;
        }

        /// <summary>
        /// Deletes the external document record with the given id via Dokument.IzbaciEkstDok and
        /// returns that method's string.
        /// </summary>
        [WebMethod]
        public string IzbaciEkstDok(string id) {
            OdbcConnection dbConSlovo = null;
            string artsk = null;
            string errString = string.Empty;
            try {
                // 1.
                dbConSlovo = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                // 2.
                artsk = Dokument.IzbaciEkstDok(dbConSlovo, id);
            } catch (Exception ex) {
                errString = ex.Message;
                throw;
            } finally {
                if (dbConSlovo != null) {
                    DBConnection.Disconnect(dbConSlovo);
                    dbConSlovo = null;
                }
            }
            return artsk;
        }

        /// <summary>
        /// Looks up external document records by id, iddokumenta, brojdok or datumdok over the
        /// read-only connection.
        /// </summary>
        [WebMethod]
        public DataSet PodaciEkstDok(string id, string iddokumenta, string brojdok, string datumdok) {
            OdbcConnection dbConSlovo = null;
            DataSet dsSlovo = null;
            string errString = string.Empty;
            try {
                // 1.
                dbConSlovo = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);
                // 2.
                dsSlovo = Dokument.PodaciEkstDok(dbConSlovo, id, iddokumenta, brojdok, datumdok);
            } catch (Exception ex) {
                errString = ex.Message;
                throw;
            } finally {
                if (dbConSlovo != null) {
                    DBConnection.Disconnect(dbConSlovo);
                    dbConSlovo = null;
                }
            }
            return dsSlovo;
        }

        #endregion

        #region Web Method Transport Osnovno

        /// <summary>
        /// Builds a six-character string from fixed positions of kb, in the order 2, 6, 11, 9, 17,
        /// 0, without any database access. For example, "ABCDEFGHIJKLMNOPQRS" gives "CGLJRA". kb
        /// needs at least 18 characters or indexing throws IndexOutOfRangeException, and a null kb
        /// throws NullReferenceException; neither is caught here.
        /// </summary>
        [WebMethod]
        public string SBizKB(string kb) {
            string retString = string.Empty;
            // The indexes are not ascending, so the result is a reordering of picked characters
            // rather than a substring. Changing any index changes the output for every input.
            string kbaux = kb[2].ToString() + kb[6].ToString() + kb[11].ToString() + kb[9].ToString() + kb[17].ToString() + kb[0].ToString();
            retString = kbaux;
            return retString;
        }

        #endregion

        #region Web Method RNFennotro

        /// <summary>
        /// Takes no arguments and returns the DataSet from Dokument.PodaciNalOtpFennotroSve over
        /// the read-only connection.
        /// </summary>
        [WebMethod]
        public DataSet PodaciNalOtpFennotroSve() {
            OdbcConnection dbConSlovo = null;
            DataSet dsNalOtpFennotro = null;
            string errString = string.Empty;
            try {
                // 1.
                dbConSlovo = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);
                // 2.
                dsNalOtpFennotro = Dokument.PodaciNalOtpFennotroSve(dbConSlovo);
            } catch (Exception ex) {
                errString = ex.Message;
                throw;
            } finally {
                if (dbConSlovo != null) {
                    DBConnection.Disconnect(dbConSlovo);
                    dbConSlovo = null;
                }
            }
            return dsNalOtpFennotro;
        }

        /// <summary>
        /// Mirrors PodaciNalOtpFennotroSve but calls Dokument.PodaciNalOtpFennotro. Which rows each
        /// one returns is decided by those two methods.
        /// </summary>
        [WebMethod]
        public DataSet PodaciNalOtpFennotro() {
            OdbcConnection dbConSlovo = null;
            DataSet dsNalOtpFennotro = null;
            string errString = string.Empty;
            try {
                // 1.
                dbConSlovo = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);
                // 2.
                dsNalOtpFennotro = Dokument.PodaciNalOtpFennotro(dbConSlovo);
            } catch (Exception ex) {
                errString = ex.Message;
                throw;
            } finally {
                if (dbConSlovo != null) {
                    DBConnection.Disconnect(dbConSlovo);
                    dbConSlovo = null;
                }
            }
            return dsNalOtpFennotro;
        }

        /// <summary>
        /// Reads the lines for document brojdok through Dokument.PodaciStavNalOtpFennotro over the
        /// read-only connection.
        /// </summary>
        [WebMethod]
        public DataSet PodaciStavNalOtpFennotro(string brojdok) {
            OdbcConnection dbConSlovo = null;
            DataSet dsSlovo = null;
            string errString = string.Empty;
            try {
                // 1.
                dbConSlovo = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);
                // 2.
                dsSlovo = Dokument.PodaciStavNalOtpFennotro(dbConSlovo, brojdok);
            } catch (Exception ex) {
                errString = ex.Message;
                throw;
            } finally {
                if (dbConSlovo != null) {
                    DBConnection.Disconnect(dbConSlovo);
                    dbConSlovo = null;
                }
            }
            return dsSlovo;
        }

        /// <summary>
        /// Sets the status of document IDDok through Dokument.AzurStatusNalOtpFennotro over the
        /// read-write connection. It returns the identifier that method gives back.
        /// </summary>
        [WebMethod]
        public string AzurStatusNalOtpFennotro(string IDDok, string status) {
            OdbcConnection dbConSlovo = null;
            string retIDDok = null;
            string errString = string.Empty;
            try {
                // 1.
                dbConSlovo = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                // 2.
                retIDDok = Dokument.AzurStatusNalOtpFennotro(dbConSlovo, IDDok, status);
            } catch (Exception ex) {
                errString = ex.Message;
                throw;
            } finally {
                if (dbConSlovo != null) {
                    DBConnection.Disconnect(dbConSlovo);
                    dbConSlovo = null;
                }
            }
            return retIDDok;
        }


        /// <summary>
        /// Writes the scanned quantity for line IDStav via Dokument.AzurStavOcitanaKol. kolicina
        /// stays a string here, so its number format and range are left to that method or the
        /// database.
        /// </summary>
        [WebMethod]
        public string AzurStavOcitanaKol(string IDStav, string kolicina) {
            OdbcConnection dbConSlovo = null;
            string retIDStav = null;
            string errString = string.Empty;
            try {
                // 1.
                dbConSlovo = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                // 2.
                retIDStav = Dokument.AzurStavOcitanaKol(dbConSlovo, IDStav, kolicina);
            }
            catch (Exception ex) {
                errString = ex.Message;
                throw;
            }
            finally {
                if (dbConSlovo != null) {
                    DBConnection.Disconnect(dbConSlovo);
                    dbConSlovo = null;
                }
            }
            return retIDStav;
        }

        /// <summary>
        /// Counterpart of AzurStavOcitanaKol that records the delivered quantity through
        /// Dokument.AzurStavIsporucenaKol, handling kolicina as a string in the same way.
        /// </summary>
        [WebMethod]
        public string AzurStavIsporucenaKol(string IDStav, string kolicina) {
            OdbcConnection dbConSlovo = null;
            string retIDStav = null;
            string errString = string.Empty;
            try {
                // 1.
                dbConSlovo = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, alnenorRequestCount);
                // 2.
                retIDStav = Dokument.AzurStavIsporucenaKol(dbConSlovo, IDStav, kolicina);
            } catch (Exception ex) {
                errString = ex.Message;
                throw;
            } finally {
                if (dbConSlovo != null) {
                    DBConnection.Disconnect(dbConSlovo);
                    dbConSlovo = null;
                }
            }
            return retIDStav;
        }

        #endregion

        #region Web Method Transport Plus Plus

        /// <summary>
        /// Returns the DataSet from Dokument.TranspInfoSaDokPlusPlus for document brojdok, over the
        /// read-only connection.
        /// </summary>
        [WebMethod]
        public DataSet TranspInfoSaDokPlusPlus(string brojdok) {
            OdbcConnection dbConSlovo = null;
            DataSet dsTranspInfos = null;
            string errString = string.Empty;
            try {
                // 1.
                dbConSlovo = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);
                // 2.
                dsTranspInfos = Dokument.TranspInfoSaDokPlusPlus(dbConSlovo, brojdok);
            } catch (Exception ex) {
                errString = ex.Message;
                throw;
            } finally {
                if (dbConSlovo != null) {
                    DBConnection.Disconnect(dbConSlovo);
                    dbConSlovo = null;
                }
            }
            return dsTranspInfos;
        }

        #endregion

        #region Web Method Magacin Komponenta

        /// <summary>
        /// Returns the string Artikal.DajMagacinArtUMag gives for ArtikalID and Upozorenje. Unlike
        /// the other database methods here, it keeps no errString and does not rethrow.
        /// </summary>
        [WebMethod]
        public string DajMagacinArtUMag(string ArtikalID, string Upozorenje) {
            OdbcConnection dbConSlovo = null;
            string retvrednsost = string.Empty;
            try {
                // 1.
                dbConSlovo = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbROUserName, alnenorDbROPassword, alnenorRequestCount);
                // 2.
                retvrednsost = Artikal.DajMagacinArtUMag(dbConSlovo, ArtikalID, Upozorenje);
            } catch (Exception ex) {
                // The exception text replaces the result and the method returns normally. The
                // client therefore gets an ordinary response rather than a SOAP fault and can only
                // recognise an error by the content of the string.
                retvrednsost = ex.Message;
            } finally {
                // Disconnect still runs after a swallowed exception, so the connection is released
                // on both the success and the failure path.
                if (dbConSlovo != null) {
                    DBConnection.Disconnect(dbConSlovo);
                    dbConSlovo = null;
                }
            }
            return retvrednsost;
        }

        #endregion

    }
}
