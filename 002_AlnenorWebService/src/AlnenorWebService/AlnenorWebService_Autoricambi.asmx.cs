/*
 * Exposes three ASMX web methods that each look up article data by a code string and return a
 * DataSet. The constructor runs once per service instance. It reads an ODBC DSN and a request
 * count from ParametriServisa.xml beside the service, then lets WSBasicAuthentication.UzmiPrijavu
 * supply the database credentials from the current request context. Each web method opens its own
 * connection with these four values and hands it to an Artikal query. It disconnects in a finally
 * block whether the query succeeds or throws.
 */
using System;
using System.Web.UI;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;

using System.Data;
using System.Data.Odbc;

using Alnenor;
using Alnenor.MIVORIA.DBService;
using Alnenor.CPop97.Trgovina;

namespace AlnenorWebService
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class AlnenorWebService_Autoricambi : System.Web.Services.WebService
    {
        private string alnenorDbDSN = "";
        /// <summary>
        /// Fallback request count, used when the XML value is not an integer; it is passed as the
        /// last argument to DBConnection.ConnectOdbc.
        /// </summary>
        private int alnenorRequestCount = 6000;
        private string alnenorDbUserName = "alnenorws";
        private string alnenorDbPassword = "<db-password>";

        public AlnenorWebService_Autoricambi()
        {
            // The fields go in by ref, so the config values and the caller's login can replace the
            // defaults set above before any web method runs.
            UcitajParametre(Server, ref alnenorDbDSN, ref alnenorRequestCount);
            WSBasicAuthentication.UzmiPrijavu(Context, ref alnenorDbUserName, ref alnenorDbPassword);
        }

        internal static void UcitajParametre(HttpServerUtility Server, ref string alnenorDbDSN, ref int alnenorRequestCount)
        {
            string imeXmlFajla = Server.MapPath("ParametriServisa.xml");

            XmlDocument xNDsXml = new XmlDocument();
            // Load sits outside the try, so a missing or malformed file throws from the
            // constructor instead of being caught below.
            xNDsXml.Load(imeXmlFajla);

            try
            {
                // A missing element throws here and lands in the catch, which stores the exception
                // message as the DSN string.
                alnenorDbDSN = xNDsXml.DocumentElement.GetElementsByTagName("AlnenorDBDSN")[0].InnerText;

                string s_zaMilisekunde = xNDsXml.DocumentElement.GetElementsByTagName("alnenorRequestCount")[0].InnerText;
                // TryParse writes 0 on failure, so the field is reset explicitly; for example,
                // "abc" gives 6000 and "250" gives 250.
                if (!int.TryParse(s_zaMilisekunde, out alnenorRequestCount))
                {
                    alnenorRequestCount = 6000;
                }
            }
            catch (Exception e)
            {
                alnenorDbDSN = e.Message;
            }
        }



        #region ---- POP Autoricambi UOTemplate ----------------------------------------

        [WebMethod]
        public DataSet ArtikliKataloskiBroj(string sifra)
        {
            OdbcConnection conn = null;
            DataSet result = null;

            string err = string.Empty;

            // On any failure the exception reaches the client as a fault, after the connection is
            // closed.
            try
            {
                conn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, this.alnenorRequestCount);

                result = Artikal.AR_ArtikliKataloskiBroj(conn, sifra);

            }
            catch (Exception e)
            {
                err = e.Message;
                throw;
            }
            finally
            {
                // conn stays null if ConnectOdbc itself threw, so only an opened connection is
                // disconnected.
                if (conn != null)
                {
                    DBConnection.Disconnect(conn);
                    conn = null;
                }
            }

            return result;
        }


        [WebMethod]
        public DataSet ArtikliGrupaBrend(string sifra)
        {
            OdbcConnection conn = null;
            DataSet result = null;

            string err = string.Empty;

            try
            {
                conn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, this.alnenorRequestCount);

                // Same open, query, disconnect pattern as ArtikliKataloskiBroj; only the Artikal
                // query differs, and sifra is passed to it unchanged.
                result = Artikal.AR_ArtikliGrupaBrend(conn, sifra);

            }
            catch (Exception e)
            {
                err = e.Message;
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

            return result;
        }

        [WebMethod]
        public DataSet ArtikliCenaStanje(string sifra)
        {
            OdbcConnection conn = null;
            DataSet result = null;

            string err = string.Empty;

            try
            {
                conn = DBConnection.ConnectOdbc(alnenorDbDSN, alnenorDbUserName, alnenorDbPassword, this.alnenorRequestCount);

                // Same pattern again; the connection is released before the DataSet is returned.
                result = Artikal.AR_ArtikliCenaStanje(conn, sifra);

            }
            catch (Exception e)
            {
                err = e.Message;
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

            return result;
        }

        #endregion

    }

}
