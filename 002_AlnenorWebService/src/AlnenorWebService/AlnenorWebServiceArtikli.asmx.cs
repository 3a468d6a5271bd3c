/*
 * Exposes organisational-unit and article operations as ASMX web methods. Each method is a thin
 * wrapper: it opens an ODBC connection with DBConnection.ConnectOdbc, passes its string parameters
 * unchanged to one static method of OrgJed or Artikal, and returns that result as a string or a
 * DataSet. The ten Ubaci/Azur/Izbaci methods, including AzurirajPozicijuUMagacinu, connect with
 * alnenorDbUserName and alnenorDbPassword; every other method uses alnenorDbROUserName and
 * alnenorDbROPassword, and all of them pass the same DSN and alnenorRequestCount. Each request
 * keeps its connection in a local variable and closes it in a finally block. On failure most
 * methods rethrow, five return the exception message as their string result, and
 * KarticaArtiklaRaster returns null.
 */
using System;
using System.Data;
using System.Data.Odbc;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

using Alnenor.MIVORIA.DBService;

using Alnenor.CPop97.Trgovina;

namespace AlnenorWebService
{
    public partial class AlnenorWebService : System.Web.Services.WebService
    {
        //Org jed
        [WebMethod]
        public string UbaciPodr(string tip, string sifra, string naziv, string postbr, string pozbr, string oznaka, string opbroj, string isokod, string nadredjeno)
        {
            // The connection starts as null so the finally block can tell whether ConnectOdbc
            // succeeded. If ConnectOdbc throws, connOdbc stays null and Disconnect is skipped, and
            // the exception still reaches the caller through the rethrow below.
            OdbcConnection connOdbc = null;
            string kljuc = null;
            string strError = string.Empty;

            try
            {
                // This is a write path, so it uses the non-RO user name and password; the same DSN
                // and request count are passed as in every other method here.
                connOdbc = DBConnection.ConnectOdbc(this.alnenorDbDSN, this.alnenorDbUserName, this.alnenorDbPassword, this.alnenorRequestCount);
                // All nine parameters are forwarded in the same order with no checks here, so
                // handling of null or empty values is entirely up to OrgJed.UbaciPodr; the string
                // it returns is passed back to the caller unchanged.
                kljuc = OrgJed.UbaciPodr(connOdbc, tip, sifra, naziv, postbr, pozbr, oznaka, opbroj, isokod, nadredjeno);
            }
            catch (Exception e)
            {
                strError = e.Message;
                // A bare throw keeps the original stack trace, and the ASP.NET web service runtime
                // turns the exception into a SOAP fault for the client, so in this case no key is
                // returned.
                throw;
            }
            finally
            {
                // The finally block runs after a normal return and also after the rethrow, so the
                // connection is released whether or not OrgJed.UbaciPodr throws.
                if (connOdbc != null)
                {
                    DBConnection.Disconnect(connOdbc);
                    connOdbc = null;
                }
            }
            return kljuc;
        }

        //Org jed
        [WebMethod]
        public string AzurPodr(string kljuc, string tip, string sifra, string naziv, string postbr, string pozbr, string oznaka, string opbroj, string isokod, string nadredjeno)
        {
            // The incoming key is kept in kljuc and the result goes into a separate kljucOut, so
            // the method returns whatever OrgJed.AzurPodr yields, not simply the key it was given.
            OdbcConnection connOdbc = null;
            string kljucOut = null;
            string strError = string.Empty;

            try
            {
                connOdbc = DBConnection.ConnectOdbc(this.alnenorDbDSN, this.alnenorDbUserName, this.alnenorDbPassword, this.alnenorRequestCount);
                // The key comes first, then the same nine fields that UbaciPodr accepts, in the
                // same order; error handling matches UbaciPodr, rethrowing and closing the
                // connection in finally.
                kljucOut = OrgJed.AzurPodr(connOdbc, kljuc, tip, sifra, naziv, postbr, pozbr, oznaka, opbroj, isokod, nadredjeno);
            }
            catch (Exception e)
            {
                strError = e.Message;
                throw;
            }
            finally
            {
                if (connOdbc != null)
                {
                    DBConnection.Disconnect(connOdbc);
                    connOdbc = null;
                }
            }
            return kljucOut;
        }

        //Org jed
        [WebMethod]
        public string IzbaciPodr(string kljuc)
        {
            // Only the key is passed on; the string from OrgJed.IzbaciPodr is returned as is, and
            // any exception is rethrown as a SOAP fault after the connection is closed.
            OdbcConnection connOdbc = null;
            string kljucOut = null;
            string strError = string.Empty;

            try
            {
                connOdbc = DBConnection.ConnectOdbc(this.alnenorDbDSN, this.alnenorDbUserName, this.alnenorDbPassword, this.alnenorRequestCount);
                kljucOut = OrgJed.IzbaciPodr(connOdbc, kljuc);
            }
            catch (Exception e)
            {
                strError = e.Message;
                throw;
            }
            finally
            {
                if (connOdbc != null)
                {
                    DBConnection.Disconnect(connOdbc);
                    connOdbc = null;
                }
            }
            return kljucOut;
        }

        /// <summary>
        /// This is the first method on the RO credentials; like the other DataSet methods, it
        /// returns the Artikal result as is, and the web service runtime serializes it to XML.
        /// </summary>
        [WebMethod]
        public DataSet PronadjiBarkod(string barkod)
        {
            OdbcConnection connOdbc = null;
            DataSet dsOut = null;
            string strError = string.Empty;

            try
            {
                // It connects with alnenorDbROUserName and alnenorDbROPassword instead of the
                // write credentials, while the DSN and request count are the same.
                connOdbc = DBConnection.ConnectOdbc(this.alnenorDbDSN, this.alnenorDbROUserName, this.alnenorDbROPassword, this.alnenorRequestCount);
                dsOut = Artikal.PronadjiBarkod(connOdbc, barkod);
            }
            catch (Exception e)
            {
                strError = e.Message;
                throw;
            }
            finally
            {
                if (connOdbc != null)
                {
                    DBConnection.Disconnect(connOdbc);
                    connOdbc = null;
                }
            }
            return dsOut;
        }

        /// <summary>
        /// All ten search and sort parameters, including uslov and jezik, are passed unchanged to
        /// Artikal.PodaciArtikla, which does the filtering; this wrapper neither trims nor
        /// validates any of them.
        /// </summary>
        [WebMethod]
        public DataSet PodaciArtikla(string grupa, string sifra, string naziv, string barkod, string serbr, string nazivsvojstva, string vredsvoj, string sort, string uslov, string jezik)
        {
            OdbcConnection connOdbc = null;
            DataSet dsOut = null;
            string strError = string.Empty;

            try
            {
                connOdbc = DBConnection.ConnectOdbc(this.alnenorDbDSN, this.alnenorDbROUserName, this.alnenorDbROPassword, this.alnenorRequestCount);
                dsOut = Artikal.PodaciArtikla(connOdbc, grupa, sifra, naziv, barkod, serbr, nazivsvojstva, vredsvoj, sort, uslov, jezik);
            }
            catch (Exception e)
            {
                strError = e.Message;
                throw;
            }
            finally
            {
                if (connOdbc != null)
                {
                    DBConnection.Disconnect(connOdbc);
                    connOdbc = null;
                }
            }
            return dsOut;
        }

        /// <summary>
        /// It follows the PodaciArtikla pattern with a shorter parameter list (group, code, name,
        /// sort, uslov, jezik) and calls Artikal.PodaciUsluga instead.
        /// </summary>
        [WebMethod]
        public DataSet PodaciUsluga(string grupa, string sifra, string naziv, string sort, string uslov, string jezik)
        {
            OdbcConnection connOdbc = null;
            DataSet dsOut = null;
            string strError = string.Empty;

            try
            {
                connOdbc = DBConnection.ConnectOdbc(this.alnenorDbDSN, this.alnenorDbROUserName, this.alnenorDbROPassword, this.alnenorRequestCount);
                dsOut = Artikal.PodaciUsluga(connOdbc, grupa, sifra, naziv, sort, uslov, jezik);
            }
            catch (Exception e)
            {
                strError = e.Message;
                throw;
            }
            finally
            {
                if (connOdbc != null)
                {
                    DBConnection.Disconnect(connOdbc);
                    connOdbc = null;
                }
            }
            return dsOut;
        }

        //Artikal usluga
        [WebMethod]
        public DataSet PodaciSifarnikaArtikla(string tipsifnaz, string sifsifart, string nazsifart, string komid, string nazkom, string artid, string artosnsif, string artosnnaz)
        {
            // The eight lookup parameters go to Artikal.PodaciSifarnikaArtikla in declaration
            // order; failures rethrow after the connection is released.
            OdbcConnection connOdbc = null;
            DataSet dsOut = null;
            string strError = string.Empty;

            try
            {
                connOdbc = DBConnection.ConnectOdbc(this.alnenorDbDSN, this.alnenorDbROUserName, this.alnenorDbROPassword, this.alnenorRequestCount);
                dsOut = Artikal.PodaciSifarnikaArtikla(connOdbc, tipsifnaz, sifsifart, nazsifart, komid, nazkom, artid, artosnsif, artosnnaz);
            }
            catch (Exception e)
            {
                strError = e.Message;
                throw;
            }
            finally
            {
                if (connOdbc != null)
                {
                    DBConnection.Disconnect(connOdbc);
                    connOdbc = null;
                }
            }
            return dsOut;
        }

        //Artikal
        [WebMethod]
        public string UbaciArtUSif(string sifartsk, string artikalsk, string sifra, string naziv, string opis, string jdm, string katbr, string barkod)
        {
            // This method has no separate error variable, because the catch block below writes the
            // message into the same variable that carries the successful result.
            OdbcConnection connOdbc = null;
            string kljuc = null;

            try
            {
                connOdbc = DBConnection.ConnectOdbc(this.alnenorDbDSN, this.alnenorDbUserName, this.alnenorDbPassword, this.alnenorRequestCount);
                // On success the string from Artikal.UbaciArtUSif is returned; the eight
                // parameters are forwarded in the order they are declared.
                kljuc = Artikal.UbaciArtUSif(connOdbc, sifartsk, artikalsk, sifra, naziv, opis, jdm, katbr, barkod);
            }
            catch (Exception e)
            {
                // The exception is swallowed and its message is returned in place of the key, so
                // the client gets a normal string response and no SOAP fault in both cases. For
                // example, if ConnectOdbc throws, the reply is that exception's message text.
                kljuc = e.Message;
            }
            finally
            {
                if (connOdbc != null)
                {
                    DBConnection.Disconnect(connOdbc);
                    connOdbc = null;
                }
            }
            return kljuc;
        }

        //Artikal
        [WebMethod]
        public string AzurArtUSif(string sifartsk, string artikalsk, string sifra, string naziv, string opis, string jdm, string katbr, string barkod)
        {
            // It shares the eight-parameter shape of UbaciArtUSif and calls Artikal.AzurArtUSif
            // with the non-RO credentials.
            OdbcConnection connOdbc = null;
            string strOut = null;

            try
            {
                connOdbc = DBConnection.ConnectOdbc(this.alnenorDbDSN, this.alnenorDbUserName, this.alnenorDbPassword, this.alnenorRequestCount);
                strOut = Artikal.AzurArtUSif(connOdbc, sifartsk, artikalsk, sifra, naziv, opis, jdm, katbr, barkod);
            }
            catch (Exception e)
            {
                // As in UbaciArtUSif, the exception message becomes the return value, so the
                // caller sees it as an ordinary string result.
                strOut = e.Message;
            }
            finally
            {
                if (connOdbc != null)
                {
                    DBConnection.Disconnect(connOdbc);
                    connOdbc = null;
                }
            }
            return strOut;
        }

        //Artikal
        [WebMethod]
        public string IzbaciArtUSif(string sifartsk, string artikalsk)
        {
            // Only the two leading identifiers of UbaciArtUSif are taken here; they are forwarded
            // to Artikal.IzbaciArtUSif.
            OdbcConnection connOdbc = null;
            string strOut = null;

            try
            {
                connOdbc = DBConnection.ConnectOdbc(this.alnenorDbDSN, this.alnenorDbUserName, this.alnenorDbPassword, this.alnenorRequestCount);
                strOut = Artikal.IzbaciArtUSif(connOdbc, sifartsk, artikalsk);
            }
            catch (Exception e)
            {
                // Errors are reported by returning the message text, as in the other two methods
                // above that take sifartsk and artikalsk.
                strOut = e.Message;
            }
            finally
            {
                if (connOdbc != null)
                {
                    DBConnection.Disconnect(connOdbc);
                    connOdbc = null;
                }
            }
            return strOut;
        }

        //Artikal stanje
        [WebMethod]
        public DataSet StanjeArtikla(string sifmag, string tipcen, string valcen, string ojcen, string sifgrart, string sifart, string nazivart, string zr, string sort, string uslov, string stanje0, string datnab, string pozrez)
        {
            // Thirteen filter, price and sort parameters are passed in order to
            // Artikal.StanjeArtikla. The last one, pozrez, is where this method differs from
            // StanjeArtiklaNC.
            OdbcConnection connOdbc = null;
            DataSet dsOut = null;
            string strError = string.Empty;

            try
            {
                connOdbc = DBConnection.ConnectOdbc(this.alnenorDbDSN, this.alnenorDbROUserName, this.alnenorDbROPassword, this.alnenorRequestCount);
                // Argument order must match Artikal.StanjeArtikla position by position, because
                // every parameter is a string and a swapped pair would still compile.
                dsOut = Artikal.StanjeArtikla(connOdbc, sifmag, tipcen, valcen, ojcen, sifgrart, sifart, nazivart, zr, sort, uslov, stanje0, datnab, pozrez);
            }
            catch (Exception e)
            {
                strError = e.Message;
                throw;
            }
            finally
            {
                if (connOdbc != null)
                {
                    DBConnection.Disconnect(connOdbc);
                    connOdbc = null;
                }
            }
            return dsOut;
        }

        //Artikal stanje
        [WebMethod]
        public DataSet StanjeArtiklaNC(string sifmag, string tipcen, string valcen, string ojcen, string sifgrart, string sifart, string nazivart, string zr, string sort, string uslov, string stanje0, string datnab, string nadan)
        {
            // It takes the same first twelve parameters as StanjeArtikla but ends with nadan
            // instead of pozrez, and it calls Artikal.StanjeArtiklaNC.
            OdbcConnection connOdbc = null;
            DataSet dsOut = null;
            string strError = string.Empty;

            try
            {
                connOdbc = DBConnection.ConnectOdbc(this.alnenorDbDSN, this.alnenorDbROUserName, this.alnenorDbROPassword, this.alnenorRequestCount);
                dsOut = Artikal.StanjeArtiklaNC(connOdbc, sifmag, tipcen, valcen, ojcen, sifgrart, sifart, nazivart, zr, sort, uslov, stanje0, datnab, nadan);
            }
            catch (Exception e)
            {
                strError = e.Message;
                throw;
            }
            finally
            {
                if (connOdbc != null)
                {
                    DBConnection.Disconnect(connOdbc);
                    connOdbc = null;
                }
            }
            return dsOut;
        }

        //Artikal stanje
        [WebMethod]
        public DataSet StanjeArtikla2(string sifmag, string sifgrart, string nazivart, string zr, string sort, string uslov, string stanje0)
        {
            // This is a reduced variant with only seven parameters: there are no price parameters
            // and no article code, only the group and name filters.
            OdbcConnection connOdbc = null;
            DataSet dsOut = null;
            string strError = string.Empty;

            try
            {
                connOdbc = DBConnection.ConnectOdbc(this.alnenorDbDSN, this.alnenorDbROUserName, this.alnenorDbROPassword, this.alnenorRequestCount);
                dsOut = Artikal.StanjeArtikla2(connOdbc, sifmag, sifgrart, nazivart, zr, sort, uslov, stanje0);
            }
            catch (Exception e)
            {
                strError = e.Message;
                throw;
            }
            finally
            {
                if (connOdbc != null)
                {
                    DBConnection.Disconnect(connOdbc);
                    connOdbc = null;
                }
            }
            return dsOut;
        }

        //Artikal stanje
        [WebMethod]
        public DataSet StanjeArtiklaTrenutno(string magID, string magSifra, string artID, string artSifra, string vreme)
        {
            // Warehouse and article are each given both as an ID and as a code, plus vreme; all
            // five are passed as strings to Artikal.StanjeArtiklaTrenutno.
            OdbcConnection connOdbc = null;
            DataSet dsOut = null;
            string strError = string.Empty;

            try
            {
                connOdbc = DBConnection.ConnectOdbc(this.alnenorDbDSN, this.alnenorDbROUserName, this.alnenorDbROPassword, this.alnenorRequestCount);
                dsOut = Artikal.StanjeArtiklaTrenutno(connOdbc, magID, magSifra, artID, artSifra, vreme);
                
            }
            catch (Exception e)
            {
                strError = e.Message;
                throw;
            }
            finally
            {
                if (connOdbc != null)
                {
                    DBConnection.Disconnect(connOdbc);
                    connOdbc = null;
                }
            }
            return dsOut;
        }

        //Artikal stanje raster
        [WebMethod]
        public DataSet StanjeArtiklaRaster(string sifmag, string sifgrart, string sifart, string nazivart, string zr, string sort, string uslov, string stanje0)
        {
            // The parameters are those of StanjeArtikla2 plus sifart, passed to
            // Artikal.StanjeArtiklaRaster in declaration order.
            OdbcConnection connOdbc = null;
            DataSet dsOut = null;
            string strError = string.Empty;

            try
            {
                connOdbc = DBConnection.ConnectOdbc(this.alnenorDbDSN, this.alnenorDbROUserName, this.alnenorDbROPassword, this.alnenorRequestCount);
                dsOut = Artikal.StanjeArtiklaRaster(connOdbc, sifmag, sifgrart, sifart, nazivart, zr, sort, uslov, stanje0);
            }
            catch (Exception e)
            {
                strError = e.Message;
                throw;
            }
            finally
            {
                if (connOdbc != null)
                {
                    DBConnection.Disconnect(connOdbc);
                    connOdbc = null;
                }
            }
            return dsOut;
        }

        //Artikal stanje
        [WebMethod]
        public DataSet StanjeArtiklaPoUlazima(string sifmag, string sifart, string nazart, string dokul, string sifkom, string nazkom, string kontbr, string zr, string nadan)
        {
            // The nine warehouse, article, document, customer and kontbr filters, plus nadan, are
            // forwarded in order to Artikal.StanjeArtiklaPoUlazima.
            OdbcConnection connOdbc = null;
            DataSet dsOut = null;
            string strError = string.Empty;

            try
            {
                connOdbc = DBConnection.ConnectOdbc(this.alnenorDbDSN, this.alnenorDbROUserName, this.alnenorDbROPassword, this.alnenorRequestCount);
                dsOut = Artikal.StanjeArtiklaPoUlazima(connOdbc, sifmag, sifart, nazart, dokul, sifkom, nazkom, kontbr,zr, nadan);
            }
            catch (Exception e)
            {
                strError = e.Message;
                throw;
            }
            finally
            {
                if (connOdbc != null)
                {
                    DBConnection.Disconnect(connOdbc);
                    connOdbc = null;
                }
            }
            return dsOut;
        }

        //Artikal stanje
        [WebMethod]
        public DataSet StanjeArtiklaPoKBRaster(string sifmag, string sifart, string nazart, string kontbr, string zr, string nadan)
        {
            // It is a narrower form of StanjeArtiklaPoUlazima that keeps only warehouse, article,
            // kontbr, zr and nadan.
            OdbcConnection connOdbc = null;
            DataSet dsOut = null;
            string strError = string.Empty;

            try
            {
                connOdbc = DBConnection.ConnectOdbc(this.alnenorDbDSN, this.alnenorDbROUserName, this.alnenorDbROPassword, this.alnenorRequestCount);
                dsOut = Artikal.StanjeArtiklaPoKBRaster(connOdbc, sifmag, sifart, nazart, kontbr, zr, nadan);
            }
            catch (Exception e)
            {
                strError = e.Message;
                throw;
            }
            finally
            {
                if (connOdbc != null)
                {
                    DBConnection.Disconnect(connOdbc);
                    connOdbc = null;
                }
            }
            return dsOut;
        }

        //Artikal kartica
        [WebMethod]
        public DataSet KarticaArtiklaRaster(string sifmag, string sifart, string nazart, string oddatuma, string dodatuma, string zr)
        {
            // The date range is passed as the strings oddatuma and dodatuma; any parsing or format
            // rules belong to Artikal.KarticaArtiklaRaster, not to this wrapper.
            OdbcConnection connOdbc = null;
            DataSet dsOut = null;
            string strError = string.Empty;

            try
            {
                connOdbc = DBConnection.ConnectOdbc(this.alnenorDbDSN, this.alnenorDbROUserName, this.alnenorDbROPassword, this.alnenorRequestCount);
                dsOut = Artikal.KarticaArtiklaRaster(connOdbc, sifmag, sifart, nazart, oddatuma, dodatuma, zr);
            }
            catch (Exception e)
            {
                // Unlike the other DataSet methods, this catch does not rethrow. Because dsOut is
                // only assigned when the Artikal call returns, any failure makes the method return
                // null instead of a SOAP fault.
                strError = e.Message;
            }
            finally
            {
                if (connOdbc != null)
                {
                    DBConnection.Disconnect(connOdbc);
                    connOdbc = null;
                }
            }
            return dsOut;
        }

        //Artikal
        [WebMethod]
        public string AzurirajPozicijuUMagacinu(string artID, string magID, string poz)
        {
            // strOut starts as string.Empty rather than null, so that is what the caller receives
            // if Artikal.AzurirajPozicijuUMagacinu itself returns an empty string.
            OdbcConnection connOdbc = null;
            string strOut = string.Empty;

            try
            {
                // Although it takes only three identifiers, this is a write call and connects with
                // the non-RO credentials.
                connOdbc = DBConnection.ConnectOdbc(this.alnenorDbDSN, this.alnenorDbUserName, this.alnenorDbPassword, this.alnenorRequestCount);
                strOut = Artikal.AzurirajPozicijuUMagacinu(connOdbc, artID, magID, poz);
            }
            catch (Exception e)
            {
                // The exception message is returned as the result string, so the client cannot
                // tell it apart from a normal reply by type.
                strOut = e.Message;
            }
            finally
            {
                if (connOdbc != null)
                {
                    DBConnection.Disconnect(connOdbc);
                    connOdbc = null;
                }
            }
            return strOut;
        }

        //GrupaArtUsl
        [WebMethod]
        public DataSet GrupaArtUsl(string artusl, string klasifikacija, string sifra, string naziv, string nivo, string jezik)
        {
            // Six classification filters, including nivo and jezik, go unchanged to
            // Artikal.GrupaArtUsl.
            OdbcConnection connOdbc = null;
            DataSet dsOut = null;
            string strError = string.Empty;

            try
            {
                connOdbc = DBConnection.ConnectOdbc(this.alnenorDbDSN, this.alnenorDbROUserName, this.alnenorDbROPassword, this.alnenorRequestCount);
                dsOut = Artikal.GrupaArtUsl(connOdbc, artusl, klasifikacija, sifra, naziv, nivo, jezik);
            }
            catch (Exception e)
            {
                strError = e.Message;
                throw;
            }
            finally
            {
                if (connOdbc != null)
                {
                    DBConnection.Disconnect(connOdbc);
                    connOdbc = null;
                }
            }
            return dsOut;
        }

        //StrGrupaArtUsl
        [WebMethod]
        public DataSet StrGrupaArtUsl(string IDGrupe)
        {
            // The group identifier is forwarded as a string with no format check here.
            OdbcConnection connOdbc = null;
            DataSet dsOut = null;
            string strError = string.Empty;

            try
            {
                connOdbc = DBConnection.ConnectOdbc(this.alnenorDbDSN, this.alnenorDbROUserName, this.alnenorDbROPassword, this.alnenorRequestCount);
                dsOut = Artikal.StrGrupaArtUsl(connOdbc, IDGrupe);
            }
            catch (Exception e)
            {
                strError = e.Message;
                throw;
            }
            finally
            {
                if (connOdbc != null)
                {
                    DBConnection.Disconnect(connOdbc);
                    connOdbc = null;
                }
            }
            return dsOut;
        }

        //GrupaSvojstava
        [WebMethod]
        public DataSet GrupaSvojstava(string naziv)
        {
            // A single naziv filter is passed to Artikal.GrupaSvojstava; errors rethrow after the
            // connection is closed.
            OdbcConnection connOdbc = null;
            DataSet dsOut = null;
            string strError = string.Empty;

            try
            {
                connOdbc = DBConnection.ConnectOdbc(this.alnenorDbDSN, this.alnenorDbROUserName, this.alnenorDbROPassword, this.alnenorRequestCount);
                dsOut = Artikal.GrupaSvojstava(connOdbc, naziv);
            }
            catch (Exception e)
            {
                strError = e.Message;
                throw;
            }
            finally
            {
                if (connOdbc != null)
                {
                    DBConnection.Disconnect(connOdbc);
                    connOdbc = null;
                }
            }
            return dsOut;
        }

        //Svojstva
        [WebMethod]
        public DataSet Svojstva(string nazivgrupe, string nazivsvojstva, string sifrasvojstva)
        {
            // The group name, property name and property code are passed in that order to
            // Artikal.Svojstva.
            OdbcConnection connOdbc = null;
            DataSet dsOut = null;
            string strError = string.Empty;

            try
            {
                connOdbc = DBConnection.ConnectOdbc(this.alnenorDbDSN, this.alnenorDbROUserName, this.alnenorDbROPassword, this.alnenorRequestCount);
                dsOut = Artikal.Svojstva(connOdbc, nazivgrupe, nazivsvojstva, sifrasvojstva);
            }
            catch (Exception e)
            {
                strError = e.Message;
                throw;
            }
            finally
            {
                if (connOdbc != null)
                {
                    DBConnection.Disconnect(connOdbc);
                    connOdbc = null;
                }
            }
            return dsOut;
        }

        //VrednostiSvojstava
        [WebMethod]
        public DataSet VrednostiSvojstava(string idsvojstva)
        {
            // Only the property identifier is passed on; the returned DataSet comes straight from
            // Artikal.VrednostiSvojstava.
            OdbcConnection connOdbc = null;
            DataSet dsOut = null;
            string strError = string.Empty;

            try
            {
                connOdbc = DBConnection.ConnectOdbc(this.alnenorDbDSN, this.alnenorDbROUserName, this.alnenorDbROPassword, this.alnenorRequestCount);
                dsOut = Artikal.VrednostiSvojstava(connOdbc, idsvojstva);
            }
            catch (Exception e)
            {
                strError = e.Message;
                throw;
            }
            finally
            {
                if (connOdbc != null)
                {
                    DBConnection.Disconnect(connOdbc);
                    connOdbc = null;
                }
            }
            return dsOut;
        }

        //SvojstvaGrArt
        [WebMethod]
        public DataSet SvojstvaGrArt(string idgrupe)
        {
            // It takes a group identifier and returns the DataSet from Artikal.SvojstvaGrArt.
            OdbcConnection connOdbc = null;
            DataSet dsOut = null;
            string strError = string.Empty;

            try
            {
                connOdbc = DBConnection.ConnectOdbc(this.alnenorDbDSN, this.alnenorDbROUserName, this.alnenorDbROPassword, this.alnenorRequestCount);
                dsOut = Artikal.SvojstvaGrArt(connOdbc, idgrupe);
            }
            catch (Exception e)
            {
                strError = e.Message;
                throw;
            }
            finally
            {
                if (connOdbc != null)
                {
                    DBConnection.Disconnect(connOdbc);
                    connOdbc = null;
                }
            }
            return dsOut;
        }

        //VrednostiSvojstavaGrArt
        [WebMethod]
        public DataSet VrednostiSvojstavaGrArt(string idgrupe, string idsvojstva)
        {
            // Both the group and property identifiers are forwarded in that order to
            // Artikal.VrednostiSvojstavaGrArt.
            OdbcConnection connOdbc = null;
            DataSet dsOut = null;
            string strError = string.Empty;

            try
            {
                connOdbc = DBConnection.ConnectOdbc(this.alnenorDbDSN, this.alnenorDbROUserName, this.alnenorDbROPassword, this.alnenorRequestCount);
                dsOut = Artikal.VrednostiSvojstavaGrArt(connOdbc, idgrupe, idsvojstva);
            }
            catch (Exception e)
            {
                strError = e.Message;
                throw;
            }
            finally
            {
                if (connOdbc != null)
                {
                    DBConnection.Disconnect(connOdbc);
                    connOdbc = null;
                }
            }
            return dsOut;
        }

        //VrednostiSvojstavaArtikla
        [WebMethod]
        public DataSet VrednostiSvojstavaArtikla(string sifart, string nazart, string nazgrsvoj, string nazsvoj)
        {
            // Four filters come from the caller.
            OdbcConnection connOdbc = null;
            DataSet dsOut = null;
            string strError = string.Empty;

            try
            {
                connOdbc = DBConnection.ConnectOdbc(this.alnenorDbDSN, this.alnenorDbROUserName, this.alnenorDbROPassword, this.alnenorRequestCount);
                // The fifth argument to Artikal.VrednostiSvojstavaArtikla is fixed here as an
                // empty string literal, so clients of this web method cannot set it.
                dsOut = Artikal.VrednostiSvojstavaArtikla(connOdbc, sifart, nazart, nazgrsvoj, nazsvoj, "");
            }
            catch (Exception e)
            {
                strError = e.Message;
                throw;
            }
            finally
            {
                if (connOdbc != null)
                {
                    DBConnection.Disconnect(connOdbc);
                    connOdbc = null;
                }
            }
            return dsOut;
        }

        //OsobineArtikala
        [WebMethod]
        public DataSet OsobineArtikala(string nazivosobine, string jezik)
        {
            // The property name and language are forwarded to Artikal.OsobineArtikala.
            OdbcConnection connOdbc = null;
            DataSet dsOut = null;
            string strError = string.Empty;

            try
            {
                connOdbc = DBConnection.ConnectOdbc(this.alnenorDbDSN, this.alnenorDbROUserName, this.alnenorDbROPassword, this.alnenorRequestCount);
                dsOut = Artikal.OsobineArtikala(connOdbc, nazivosobine, jezik);
            }
            catch (Exception e)
            {
                strError = e.Message;
                throw;
            }
            finally
            {
                if (connOdbc != null)
                {
                    DBConnection.Disconnect(connOdbc);
                    connOdbc = null;
                }
            }
            return dsOut;
        }

        //OsobineGrupeArtikala
        [WebMethod]
        public DataSet OsobineGrupeArtikala(string sifragrupe, string nazivgrupe, string jezik)
        {
            // Group code, group name and language are passed to Artikal.OsobineGrupeArtikala.
            OdbcConnection connOdbc = null;
            DataSet dsOut = null;
            string strError = string.Empty;

            try
            {
                connOdbc = DBConnection.ConnectOdbc(this.alnenorDbDSN, this.alnenorDbROUserName, this.alnenorDbROPassword, this.alnenorRequestCount);
                dsOut = Artikal.OsobineGrupeArtikala(connOdbc, sifragrupe, nazivgrupe, jezik);
            }
            catch (Exception e)
            {
                strError = e.Message;
                throw;
            }
            finally
            {
                if (connOdbc != null)
                {
                    DBConnection.Disconnect(connOdbc);
                    connOdbc = null;
                }
            }
            return dsOut;
        }

        //VrednostOsobineGrupeArtikala
        [WebMethod]
        public DataSet VrednostOsobineGrupeArtikala(string sifragrupe, string nazivgrupe, string jezik)
        {
            // It takes exactly the same three parameters as OsobineGrupeArtikala but calls a
            // different Artikal method, so the two web methods differ only in which query runs.
            OdbcConnection connOdbc = null;
            DataSet dsOut = null;
            string strError = string.Empty;

            try
            {
                connOdbc = DBConnection.ConnectOdbc(this.alnenorDbDSN, this.alnenorDbROUserName, this.alnenorDbROPassword, this.alnenorRequestCount);
                dsOut = Artikal.VrednostOsobineGrupeArtikala(connOdbc, sifragrupe, nazivgrupe, jezik);
            }
            catch (Exception e)
            {
                strError = e.Message;
                throw;
            }
            finally
            {
                if (connOdbc != null)
                {
                    DBConnection.Disconnect(connOdbc);
                    connOdbc = null;
                }
            }
            return dsOut;
        }

        //Cenovnik artikala
        [WebMethod]
        public DataSet CenovnikArtUsl(string tipcen, string valcen, string ojcen, string sifgrart, string sifart, string nazivart, string valprikaz, string nadan)
        {
            // The eight price-list parameters, including valprikaz and nadan, are passed in order
            // to Artikal.CenovnikArtUsl.
            OdbcConnection connOdbc = null;
            DataSet dsOut = null;
            string strError = string.Empty;

            try
            {
                connOdbc = DBConnection.ConnectOdbc(this.alnenorDbDSN, this.alnenorDbROUserName, this.alnenorDbROPassword, this.alnenorRequestCount);
                dsOut = Artikal.CenovnikArtUsl(connOdbc, tipcen, valcen, ojcen, sifgrart, sifart, nazivart, valprikaz, nadan);
            }
            catch (Exception e)
            {
                strError = e.Message;
                throw;
            }
            finally
            {
                if (connOdbc != null)
                {
                    DBConnection.Disconnect(connOdbc);
                    connOdbc = null;
                }
            }
            return dsOut;
        }

        //Cenovnik artikala
        [WebMethod]
        public string CenaZalihe(string kojacena, string zr, string nadan, string sifart, string nazivart, string magacin)
        {
            // It returns a string rather than a DataSet; unlike PoslednjaNabavnaCena, failures
            // here are rethrown as SOAP faults, not returned as text.
            OdbcConnection connOdbc = null;
            string cena = null;
            string strError = string.Empty;

            try
            {
                connOdbc = DBConnection.ConnectOdbc(this.alnenorDbDSN, this.alnenorDbROUserName, this.alnenorDbROPassword, this.alnenorRequestCount);
                // The six parameters go to Artikal.CenaZalihe in an order that differs from their
                // use in PoslednjaNabavnaCena: kojacena comes first, then zr, then nadan.
                cena = Artikal.CenaZalihe(connOdbc, kojacena, zr, nadan, sifart, nazivart, magacin);
            }
            catch (Exception e)
            {
                strError = e.Message;
                throw;
            }
            finally
            {
                if (connOdbc != null)
                {
                    DBConnection.Disconnect(connOdbc);
                    connOdbc = null;
                }
            }
            return cena;
        }

        //Cenovnik artikala
        [WebMethod]
        public string PoslednjaNabavnaCena(string zr, string sifart, string nazivart, string magacin, string nadan)
        {
            // The result is returned from inside the try block, and the finally block still closes
            // the connection before the value reaches the caller.
            OdbcConnection connOdbc = null;
            string cena = null;
            string strError = string.Empty;

            try
            {
                connOdbc = DBConnection.ConnectOdbc(this.alnenorDbDSN, this.alnenorDbROUserName, this.alnenorDbROPassword, this.alnenorRequestCount);
                cena = Artikal.PoslednjaNabavnaCena(connOdbc, zr, sifart, nazivart, magacin, nadan);
                // Returning here skips the catch block, but the finally block still runs the
                // Disconnect.
                return cena;
            }
            catch (Exception e)
            {
                strError = e.Message;
                // The message is returned as the result, so a failed lookup and a successful one
                // both come back as plain strings.
                return strError;
            }
            finally
            {
                if (connOdbc != null)
                {
                    DBConnection.Disconnect(connOdbc);
                    connOdbc = null;
                }
            }
        }

        /// <summary>
        /// Both the ID and the barcode are forwarded to Artikal.UbaciBarkodArtUsl with the non-RO
        /// credentials, and the string it returns is passed back.
        /// </summary>
        [WebMethod]
        public string UbaciBarkodArtUsl(string IDArtUsl, string BarKod)
        {
            OdbcConnection connOdbc = null;
            string IDOut = null;
            string strError = string.Empty;

            try
            {
                connOdbc = DBConnection.ConnectOdbc(this.alnenorDbDSN, this.alnenorDbUserName, this.alnenorDbPassword, this.alnenorRequestCount);
                IDOut = Artikal.UbaciBarkodArtUsl(connOdbc, IDArtUsl, BarKod);
            }
            catch (Exception e)
            {
                strError = e.Message;
                throw;
            }
            finally
            {
                if (connOdbc != null)
                {
                    DBConnection.Disconnect(connOdbc);
                    connOdbc = null;
                }
            }
            return IDOut;
        }

        /// <summary>
        /// The barcode to change is identified by its old value, and BarKodStari and BarKodNovi are
        /// passed to Artikal.AzurBarkodArtUsl in that order.
        /// </summary>
        [WebMethod]
        public string AzurBarkodArtUsl(string BarKodStari, string BarKodNovi)
        {
            OdbcConnection connOdbc = null;
            string IDOut = null;
            string strError = string.Empty;

            try
            {
                connOdbc = DBConnection.ConnectOdbc(this.alnenorDbDSN, this.alnenorDbUserName, this.alnenorDbPassword, this.alnenorRequestCount);
                // Swapping the two arguments would still compile, since both are strings, but it
                // would reverse which barcode is looked up and which one is written.
                IDOut = Artikal.AzurBarkodArtUsl(connOdbc, BarKodStari, BarKodNovi);
            }
            catch (Exception e)
            {
                strError = e.Message;
                throw;
            }
            finally
            {
                if (connOdbc != null)
                {
                    DBConnection.Disconnect(connOdbc);
                    connOdbc = null;
                }
            }
            return IDOut;
        }

        /// <summary>
        /// The barcode alone identifies what Artikal.IzbaciBarkodArtUsl acts on. Its string result
        /// is returned, and failures rethrow after the connection is closed.
        /// </summary>
        [WebMethod]
        public string IzbaciBarkodArtUsl(string BarKod)
        {
            OdbcConnection connOdbc = null;
            string IDOut = null;
            string strError = string.Empty;

            try
            {
                connOdbc = DBConnection.ConnectOdbc(this.alnenorDbDSN, this.alnenorDbUserName, this.alnenorDbPassword, this.alnenorRequestCount);
                IDOut = Artikal.IzbaciBarkodArtUsl(connOdbc, BarKod);
            }
            catch (Exception e)
            {
                strError = e.Message;
                throw;
            }
            finally
            {
                if (connOdbc != null)
                {
                    DBConnection.Disconnect(connOdbc);
                    connOdbc = null;
                }
            }
            return IDOut;
        }
    }
}
