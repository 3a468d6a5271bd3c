/*
 * Builds SQL text by concatenating caller values for trade documents, organisational units, areas
 * and analytics. Each statement is passed to DBData.UpisiUDBLog before it runs, and each method
 * returns either a DataSet or a status string. SqlTekst supplies the two formatting helpers the
 * queries use: Navodnici for values placed inside single quotes, and Broj for values placed bare
 * where a number is expected. The status and quantity updaters open an ODBC transaction on the
 * caller's connection and run one or more UPDATE statements. They commit in finally unless the
 * catch block has already rolled back. Rejected input is reported as a Serbian message string, not
 * as an exception.
 */
using System;
using System.Globalization;
using Alnenor.MIVORIA.DBService;
using System.Data;
using System.Data.Odbc;
using System.Data.SqlClient;

namespace Alnenor.CPop97.Trgovina
{
    /// <summary>
    /// Formatting helpers shared by every query builder below; they only reshape text and never
    /// touch the database.
    /// </summary>
    internal static class SqlTekst
    {
        /// <summary>
        /// Returns null for null input; concatenating that null into a query yields nothing between
        /// the quotes. For example O'Neil becomes O''Neil and a\b becomes a\\b.
        /// </summary>
        public static string Navodnici(string vrednost)
        {
            if (vrednost == null) return null;
            return vrednost.Replace("\\", "\\\\").Replace("'", "''");
        }

        /// <summary>
        /// Produces a bare SQL fragment for a numeric slot: the literal NULL for null or the text
        /// "null" in any case, the trimmed text if it parses as a decimal, otherwise a quoted,
        /// escaped string.
        /// </summary>
        public static string Broj(string vrednost)
        {
            if (vrednost == null) return "NULL";
            string v = vrednost.Trim();
            if (string.Equals(v, "null", StringComparison.OrdinalIgnoreCase)) return "NULL";
            decimal d;
            // Only a sign and a decimal point are allowed, in the invariant culture, so " -12.5 "
            // returns -12.5, while "1,5", "1e3" and the empty string fail and fall through to
            // quoting.
            if (v.Length > 0 && decimal.TryParse(v, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint,
                    CultureInfo.InvariantCulture, out d))
                return v;
            // Quotes the original, untrimmed value, so "abc " becomes 'abc ' including the space.
            return "'" + Navodnici(vrednost) + "'";
        }
    }

    public partial class Dokument
    {
        /// <summary>
        /// Returns the item rows of the document whose brojdokb equals brojdok, limited to
        /// documents whose warehouse analytic has code M11. RowCode and ClientItemCode both carry
        /// stavkaoperdoksk, and the quantity is cast to two decimals. With the default empty
        /// brojdok the query compares brojdokb with an empty string.
        /// </summary>
        public static DataSet PodaciStavNalOtpFennotro(OdbcConnection dbConn, string brojdok = "")
        {
            string qry = @"select operdok.brojdokb OrderNumber, stavkaoperdok.stavkaoperdoksk RowCode, artikal.sifra ArticleCode, 
                                cast(stavkaoperdok.kol as decimal(14,2)) ArticleQuantity, stavkaoperdok.stavkaoperdoksk ClientItemCode 
                                from dba.artikal key join dba.stavkaoperdok key join dba.stavkaoperdok_operdok key join dba.operdok 
                                join dba.anal on operdok.magacin=anal.analsk 
                                where anal.sifra='M11' and operdok.brojdokb = '" + Alnenor.CPop97.Trgovina.SqlTekst.Navodnici(brojdok) + "';";
            DBData.UpisiUDBLog(dbConn, qry);
            DataSet ds = (DBData.UzmiDataSet(dbConn, qry));
            return ds;
        }

        /// <summary>
        /// Moves a document's statusumag one step forward: U to T, or T to S. Returns USPEŠNO
        /// ZAVRŠENO on success, a rejection message, or the text from DBConnection.ObradiGresku.
        /// </summary>
        public static string AzurStatusNalOtpFennotro(OdbcConnection dbConn, string IDDok = "", string status = "")
        {
            string stat;
            // Both arguments are screened by DBData.ProveriInsDelUpd before any query is built; a
            // true result ends the call with no database work.
            if (DBData.ProveriInsDelUpd(IDDok))
            {
                return "Nedozvoljeni argumenti !!!";
            }

            if (DBData.ProveriInsDelUpd(status))
            {
                return "Nedozvoljeni argumenti !!!";
            }

            // The current status is read outside the transaction. A null scalar becomes an empty
            // string, which fails every transition check below.
            string qstat = "select statusumag from dba.operdok where operdoksk=" + Alnenor.CPop97.Trgovina.SqlTekst.Broj(IDDok) + ";";
            DBData.UpisiUDBLog(dbConn, qstat);
            object stav = null;
            stav = DBData.UzmiScalar(dbConn, qstat);
            stat = stav != null ? stat = stav.ToString() : "";

            string PorukaZaVracanje = string.Empty;
            OdbcCommand azur = new OdbcCommand();
            azur.CommandType = CommandType.Text;
            azur.Connection = dbConn;
            // The transaction is opened before the try, so every exit from the try, including the
            // early returns, passes through finally.
            azur.Transaction = dbConn.BeginTransaction();
            bool vraceno = false;
            try
            {
                // These returns run inside the try, so finally still commits the transaction,
                // which has nothing in it at that point.
                if (IDDok == "")
                    return "Obavezan je ID dokumenta !";
                // Only T after U and S after T are accepted. For example, status S with a current
                // status of U is rejected, and any status other than T or S is rejected.
                if ((status != "T" && status != "S") || (status == "T" && stat != "U") || (status == "S" && stat != "T"))
                    return "Nije ispravan status dokumenta !";
                if (status == "T")
                {
                    // The WHERE clause repeats the expected old status, so if the status changed
                    // after the read above, this update matches no row.
                    azur.CommandText = "update dba.OperDok set statusumag = '" + status + "' where statusumag = 'U' and OperDokSK = " + Alnenor.CPop97.Trgovina.SqlTekst.Broj(IDDok) + ";";
                }
                if (status == "S")
                {
                    azur.CommandText = "update dba.OperDok set statusumag = '" + status + "' where statusumag = 'T' and OperDokSK = " + Alnenor.CPop97.Trgovina.SqlTekst.Broj(IDDok) + ";";
                }

                DBData.UpisiUDBLog(dbConn, azur.CommandText);
                azur.ExecuteNonQuery();

                if (status == "T")
                {
                    // Reaching T also stamps the current time into PoslatUWMS on the document's
                    // OperDokDetalj rows, in the same transaction.
                    azur.CommandText = "update dba.OperDokDetalj set PoslatUWMS = Now() where OperDokSK = " + Alnenor.CPop97.Trgovina.SqlTekst.Broj(IDDok) + ";";
                    DBData.UpisiUDBLog(dbConn, azur.CommandText);
                    azur.ExecuteNonQuery();
                }
                if (status == "S")
                {
                    // Reaching S stamps DatumLansiranja on the document itself, in the same
                    // transaction.
                    azur.CommandText = "update dba.OperDok set DatumLansiranja = Now() where OperDokSK = " + Alnenor.CPop97.Trgovina.SqlTekst.Broj(IDDok) + ";";
                    DBData.UpisiUDBLog(dbConn, azur.CommandText);
                    azur.ExecuteNonQuery();
                }

                PorukaZaVracanje = "USPEŠNO ZAVRŠENO";
            }
            catch (Exception e)
            {
                {
                    // The error text is returned to the caller, and vraceno stops finally from
                    // committing the rolled-back transaction.
                    PorukaZaVracanje = DBConnection.ObradiGresku(dbConn, e);
                    azur.Transaction.Rollback();
                    vraceno = true;
                }
            }
            finally
            {
                if (!vraceno) azur.Transaction.Commit();
            }

            return PorukaZaVracanje;
        }

        /// <summary>
        /// Stores a read quantity on one item, only while the document owning the item is in status
        /// T.
        /// </summary>
        public static string AzurStavOcitanaKol(OdbcConnection dbConn, string IDStav = "", string kolicina = "")
        {
            if (IDStav == "") return "Obavezan je ID stavke !";
            if (DBData.ProveriInsDelUpd(IDStav))
            {
                return "Nedozvoljeni argumenti !!!";
            }

            if (DBData.ProveriInsDelUpd(kolicina))
            {
                return "Nedozvoljeni argumenti !!!";
            }

            string stat;
            string qstat = "select statusumag from dba.operdok key join dba.stavkaoperdok_operdok where stavkaoperdoksk=" + Alnenor.CPop97.Trgovina.SqlTekst.Broj(IDStav) + ";";
            DBData.UpisiUDBLog(dbConn, qstat);
            object stav = null;
            stav = DBData.UzmiScalar(dbConn, qstat);
            stat = stav != null ? stat = stav.ToString() : "";
            // The status comes from the document linked to the item through stavkaoperdok_operdok.
            // When no row is found, the empty status is rejected with the same message as any
            // status other than T.
            if (stat != "T") return "Nije dozvoljeno menjati ovu stavku !";

            string PorukaZaVracanje = string.Empty;
            OdbcCommand azur = new OdbcCommand();
            azur.CommandType = CommandType.Text;
            azur.Connection = dbConn;
            azur.Transaction = dbConn.BeginTransaction();
            bool vraceno = false;
            try
            {
                // The stored value is the quantity times the predznak of the document's type. For
                // example, kolicina 5 on a type with predznak -1 stores -5, and with predznak 1 it
                // stores 5.
                azur.CommandText = "update dba.StavkaOperDok set OcitanaKolicina = " + Alnenor.CPop97.Trgovina.SqlTekst.Broj(kolicina) + " * (select predznak from dba.tipdok key join dba.vrstadok key join dba.operdok key join dba.stavkaoperdok st where st.stavkaoperdoksk = " + Alnenor.CPop97.Trgovina.SqlTekst.Broj(IDStav) + ") where StavkaOperDokSK = " + Alnenor.CPop97.Trgovina.SqlTekst.Broj(IDStav) + ";";

                DBData.UpisiUDBLog(dbConn, azur.CommandText);
                azur.ExecuteNonQuery();

                PorukaZaVracanje = "USPEŠNO ZAVRŠENO";
            }
            catch (Exception e)
            {
                {
                    PorukaZaVracanje = DBConnection.ObradiGresku(dbConn, e);
                    azur.Transaction.Rollback();
                    vraceno = true;
                }
            }
            finally
            {
                if (!vraceno) azur.Transaction.Commit();
            }

            return PorukaZaVracanje;
        }

        /// <summary>
        /// Same sign-adjusted update as AzurStavOcitanaKol, but for IsporucenaKolicina, and without
        /// the check on the document's status.
        /// </summary>
        public static string AzurStavIsporucenaKol(OdbcConnection dbConn, string IDStav = "", string kolicina = "")
        {
            if (IDStav == "") return "Obavezan je ID stavke !";
            if (DBData.ProveriInsDelUpd(IDStav))
            {
                return "Nedozvoljeni argumenti !!!";
            }

            if (DBData.ProveriInsDelUpd(kolicina))
            {
                return "Nedozvoljeni argumenti !!!";
            }

            string PorukaZaVracanje = string.Empty;
            OdbcCommand azur = new OdbcCommand();
            azur.CommandType = CommandType.Text;
            azur.Connection = dbConn;
            azur.Transaction = dbConn.BeginTransaction();
            bool vraceno = false;
            try
            {
                azur.CommandText = "update dba.StavkaOperDok set IsporucenaKolicina = " + Alnenor.CPop97.Trgovina.SqlTekst.Broj(kolicina) + " * (select predznak from dba.tipdok key join dba.vrstadok key join dba.operdok key join dba.stavkaoperdok st where st.stavkaoperdoksk = " + Alnenor.CPop97.Trgovina.SqlTekst.Broj(IDStav) + ") where StavkaOperDokSK = " + Alnenor.CPop97.Trgovina.SqlTekst.Broj(IDStav) + ";";

                DBData.UpisiUDBLog(dbConn, azur.CommandText);
                azur.ExecuteNonQuery();

                PorukaZaVracanje = "USPEŠNO ZAVRŠENO";
            }
            catch (Exception e)
            {
                {
                    PorukaZaVracanje = DBConnection.ObradiGresku(dbConn, e);
                    azur.Transaction.Rollback();
                    vraceno = true;
                }
            }
            finally
            {
                if (!vraceno) azur.Transaction.Commit();
            }

            return PorukaZaVracanje;
        }

        /// <summary>
        /// For each document with the given brojdokb, returns three totals over its items. ukkol is
        /// the summed quantity. ukpak sums quantity divided by the article's packaging, counting
        /// null or zero packaging as 0; for example 10 units with packaging 4 add 2.5.
        /// uk_bruto_masa sums quantity times the article's gross mass.
        /// </summary>
        public static DataSet TranspInfoSaDokPlusPlus(OdbcConnection dbConn, string brojdok = "")
        {
            string query = @"select (select sum(stavkaoperdok.kol) from dba.stavkaoperdok key join dba.stavkaoperdok_operdok where stavkaoperdok_operdok.operdoksk=operdok.operdoksk) ukkol, 
		                         (select sum((if artikal.pakovanje is null or artikal.pakovanje=0 then 0 else stavkaoperdok.kol / artikal.pakovanje endif)) from dba.artikal key join dba.stavkaoperdok 
                                 key join dba.stavkaoperdok_operdok where stavkaoperdok_operdok.operdoksk=operdok.operdoksk) ukpak, 
		                         (select sum(sod.kol * (select art.brutomasa from dba.artikal art where art.artikalsk=sod.artikalsk)) 
			                     from dba.stavkaoperdok sod key join dba.stavkaoperdok_operdok sod_od where sod_od.operdoksk=operdok.operdoksk ) uk_bruto_masa 
                                from dba.operdok where operdok.brojdokb = '" + Alnenor.CPop97.Trgovina.SqlTekst.Navodnici(brojdok) + "';";
            DBData.UpisiUDBLog(dbConn, query);
            DataSet ds = (DBData.UzmiDataSet(dbConn, query));
            return ds;
        }

        /// <summary>
        /// Calls the stored procedure with the date always quoted. An empty cash-register name is
        /// passed as the bare keyword NULL instead of an empty string.
        /// </summary>
        public static DataSet PregledKasaDnevniPromet(OdbcConnection dbConn, string datum = "", string nazivkase = "")
        {
            if (nazivkase == "") nazivkase = "NULL";
            else nazivkase = "'" + Alnenor.CPop97.Trgovina.SqlTekst.Navodnici(nazivkase) + "'";
            string query = "call dba.SP_PregledKasaDnevniPromet('" + Alnenor.CPop97.Trgovina.SqlTekst.Navodnici(datum) + "'," + nazivkase + ");";
            DBData.UpisiUDBLog(dbConn, query);
            DataSet ds = (DBData.UzmiDataSet(dbConn, query));
            return ds;
        }
    }

    /// <summary>
    /// Read and write helpers for organisational units, production phases, areas and analytics.
    /// </summary>
    public class OrgJed
    {
        /// <summary>
        /// Returns organisational units whose kom.tip is I, with country, place, parent unit code
        /// and readable price-formation labels. Each non-empty argument adds one AND clause.
        /// </summary>
        public static DataSet PodaciOrgJed(OdbcConnection dbConn, string sifra = "", string naziv = "",
            string tip = "", string ID = "")
        {
            string query;
            string uslov = "";
            query = @"select kom.komsk ID, (select anal.analsk from dba.anal where anal.komsk=kom.komsk) AnalID, 
                kom.sifra, kom.naziv interninaziv, kom.znaziv zvanicninaziv, 
                kom.postanskibroj, 
			    (select podrdrz.naziv from dba.podr podrdrz 
			     join dba.strpodr strpodrdrz on strpodrdrz.nadsk = podrdrz.podrsk
			     where strpodrdrz.podsk = kom.podrsk and strpodrdrz.nivoh = 
				    (select min(strdrz.nivoh) from dba.tippodr key join dba.podr drz 
				     join dba.strpodr strdrz on strdrz.nadsk = drz.podrsk
				     where strdrz.podsk = kom.podrsk and tippodr.sifra = 'D')) drzava, 
                (select podr.naziv from dba.podr where podr.podrsk = kom.podrsk) mesto, 
                kom.adresa, kom.pfah, kom.pak, kom.tel, kom.fax, kom.email, 
                kom.regbroj pib, kom.matbroj, kom.ziror tekuciracun, kom.nap napomena,
                (select n.sifra from dba.kom n join dba.strkom on n.komsk=strkom.nadsk
                where strkom.podsk=kom.komsk and nivoh=1) sifranadredjeneorgjed,
                (select tipmagacina.naziv from dba.tipmagacina where tipmagacina.tipmagacinask=kom.tipmagacinask) tipmagacina,
                kom.vodisepoceni vodisepoceni, 
                if kom.formcene='U' then 'Unos' else if kom.formcene='P' then 'Prosek' else if kom.formcene='S' then 'Poslednji ulaz' else 'Ponderisani prosek' endif endif endif formknjcene, 
                if kom.formnabcene='P' then 'Prosek' else if kom.formnabcene='U' then 'Poslednji ulaz' else if kom.formnabcene='B' then 'Bez formiranja' else 'Ponderisani prosek' endif endif endif formnabcene    
                from dba.kom where kom.tip='I' ";

            if (sifra != "")
            {
                // A % at the start or end switches to LIKE and appends one more %. For example,
                // %AB becomes like '%AB%' and AB% becomes like 'AB%%'. Any other value is compared
                // exactly.
                if (sifra[0].ToString() == "%" || sifra[sifra.Length - 1].ToString() == "%")
                    uslov = uslov + " and kom.sifra like '" + SqlTekst.Navodnici(sifra) + "%'";
                else
                    uslov = uslov + " and kom.sifra = '" + SqlTekst.Navodnici(sifra) + "'";
            }
            if (naziv != "")
            {
                if (naziv[0].ToString() == "%" || naziv[naziv.Length - 1].ToString() == "%")
                    uslov = uslov + " and kom.naziv like '" + SqlTekst.Navodnici(naziv) + "%'";
                else
                    uslov = uslov + " and kom.naziv = '" + SqlTekst.Navodnici(naziv) + "'";
            }
            // The tip argument is matched against kom.tipmag, not against kom.tip.
            if (tip != "") uslov = uslov + " and kom.tipmag='" + SqlTekst.Navodnici(tip) + "'";
            // The ID goes in unquoted through Broj, so a numeric value is compared as a number and
            // anything else as a quoted string.
            if (ID != "")
                uslov = uslov + " and kom.komsk=" + SqlTekst.Broj(ID);
            query = query + uslov + ";";
            DBData.UpisiUDBLog(dbConn, query);
            DataSet ds;
            ds = DBData.UzmiDataSet(dbConn, query);
            return ds;
        }

        /// <summary>
        /// Returns every production phase as ID and name, with no filter.
        /// </summary>
        public static DataSet FazeProizvodnje(OdbcConnection dbConn)
        {
            string query = "select fp.fazaproizvodnjesk ID, fp.naziv from dba.fazaproizvodnje fp ";
            DBData.UpisiUDBLog(dbConn, query);
            DataSet ds = DBData.UzmiDataSet(dbConn, query);
            return ds;
        }

        #region Podrucja

        /// <summary>
        /// Returns areas with their type and the key of the direct parent area, which is the
        /// strpodr row at nivoh 1. Empty arguments are skipped, and the code, name, postal and
        /// dialling-code filters follow the same % rule as PodaciOrgJed.
        /// </summary>
        public static DataSet PodaciPodrucja(OdbcConnection dbConn, string ID = "", string sifratipa = "",
            string nazivtipa = "", string sifra = "", string naziv = "",
            string postbr = "", string pozbr = "", string oznaka = "",
            string operativnibroj = "", string isokod = "", string nadpodrucje = "")
        {
            string query;
            string uslov = "";
            query = @"select podr.podrsk ID, tippodr.sifra sifratipa, tippodr.naziv nazivtipa, podr.sifra sifra, podr.naziv naziv, 
                            podr.postbr postbroj, podr.pozbr pozivnibroj, podr.oznaka oznaka, podr.opbroj operativnibroj, podr.isokod isokod,
                            (select strpodr.nadsk from dba.strpodr where strpodr.podsk=podr.podrsk and nivoh=1) nadredjeno 
                            from dba.podr join dba.tippodr on podr.tippodrsk=tippodr.tippodrsk where podr.podrsk is not null ";

            if (sifra != "")
            {
                if (sifra[0].ToString() == "%" || sifra[sifra.Length - 1].ToString() == "%")
                    uslov = uslov + " and podr.sifra like '" + SqlTekst.Navodnici(sifra) + "%'";
                else
                    uslov = uslov + " and podr.sifra = '" + SqlTekst.Navodnici(sifra) + "'";
            }
            if (naziv != "")
            {
                if (naziv[0].ToString() == "%" || naziv[naziv.Length - 1].ToString() == "%")
                    uslov = uslov + " and podr.naziv like '" + SqlTekst.Navodnici(naziv) + "%'";
                else
                    uslov = uslov + " and podr.naziv = '" + SqlTekst.Navodnici(naziv) + "'";
            }
            if (sifratipa != "") uslov = uslov + " and tippodr.sifra='" + SqlTekst.Navodnici(sifratipa) + "'";
            if (nazivtipa != "") uslov = uslov + " and tippodr.naziv='" + SqlTekst.Navodnici(nazivtipa) + "'";
            if (ID != "")
                uslov = uslov + " and podr.podrsk=" + SqlTekst.Broj(ID);
            if (postbr != "")
            {
                if (postbr[0].ToString() == "%" || postbr[postbr.Length - 1].ToString() == "%")
                    uslov = uslov + " and podr.postbr like '" + SqlTekst.Navodnici(postbr) + "%'";
                else
                    uslov = uslov + " and podr.postbr = '" + SqlTekst.Navodnici(postbr) + "'";
            }
            if (pozbr != "")
            {
                if (pozbr[0].ToString() == "%" || pozbr[pozbr.Length - 1].ToString() == "%")
                    uslov = uslov + " and podr.pozbr like '" + SqlTekst.Navodnici(pozbr) + "%'";
                else
                    uslov = uslov + " and podr.pozbr = '" + SqlTekst.Navodnici(pozbr) + "'";
            }
            // This filter compares the alias nadredjeno from the select list, not a table column.
            if (nadpodrucje != "")
                uslov = uslov + " and nadredjeno=" + SqlTekst.Broj(nadpodrucje);

            if (oznaka != "") uslov = uslov + " and podr.oznaka='" + SqlTekst.Navodnici(oznaka) + "'";
            if (operativnibroj != "") uslov = uslov + " and podr.opbroj='" + SqlTekst.Navodnici(operativnibroj) + "'";
            if (isokod != "") uslov = uslov + " and podr.isokod='" + SqlTekst.Navodnici(isokod) + "'";

            query = query + uslov + ";";
            DBData.UpisiUDBLog(dbConn, query);
            DataSet ds;
            ds = DBData.UzmiDataSet(dbConn, query);
            return ds;
        }

        /// <summary>
        /// Creates an area through the database function sf_wsubacipodr, selected from sys.dummy so
        /// it returns one row. The function's result comes back as a string.
        /// </summary>
        public static string UbaciPodr(OdbcConnection dbConn, string tip, string sifra, string naziv, string postbr,
            string pozbr, string oznaka, string opbroj, string isokod, string nadredjeno)
        {
            string vracena = string.Empty;
            object novi = null;
            string qry = "select sf_wsubacipodr('" + SqlTekst.Navodnici(tip) + "', '" +
                         SqlTekst.Navodnici(sifra) + "', '" + SqlTekst.Navodnici(naziv) + "', '" + SqlTekst.Navodnici(postbr) + "', '" + SqlTekst.Navodnici(pozbr) + "', '" +
                         SqlTekst.Navodnici(oznaka) + "', '" + SqlTekst.Navodnici(opbroj) + "', '" + SqlTekst.Navodnici(isokod) + "', " + SqlTekst.Broj(nadredjeno) + ") from sys.dummy;";
            DBData.UpisiUDBLog(dbConn, qry);
            // The screening check runs on the whole built statement after it has been logged, so a
            // rejected statement still appears in the log.
            if (DBData.ProveriInsDelUpd(qry))
            {
                return "Nedozvoljeni argumenti !!!";
            }
            try
            {
                novi = DBData.UzmiScalar(dbConn, qry);
                // A null result raises NullReferenceException on ToString, which the catch turns
                // into its message.
                vracena = novi.ToString();
            }
            catch (Exception e)
            {
                vracena = e.Message;
            }
            return vracena;
        }

        /// <summary>
        /// Updates the area identified by kljuc through sf_wsazurpodr. The kljuc variable is reused
        /// to hold the function's result or the exception message.
        /// </summary>
        public static string AzurPodr(OdbcConnection dbConn, string kljuc, string tip, string sifra, string naziv,
            string postbr, string pozbr, string oznaka, string opbroj, string isokod, string nadredjeno)
        {
            string qry = "select sf_wsazurpodr('" + SqlTekst.Navodnici(kljuc) + "', '" + SqlTekst.Navodnici(tip) + "', '" +
                         SqlTekst.Navodnici(sifra) + "', '" + SqlTekst.Navodnici(naziv) + "', '" + SqlTekst.Navodnici(postbr) + "', '" + SqlTekst.Navodnici(pozbr) + "', '" +
                         SqlTekst.Navodnici(oznaka) + "', '" + SqlTekst.Navodnici(opbroj) + "', '" + SqlTekst.Navodnici(isokod) + "', " + SqlTekst.Broj(nadredjeno) + ") from sys.dummy;";

            DBData.UpisiUDBLog(dbConn, qry);
            object novi = null;
            if (DBData.ProveriInsDelUpd(qry))
            {
                return "Nedozvoljeni argumenti !!!";
            }
            try
            {
                novi = DBData.UzmiScalar(dbConn, qry);
                kljuc = novi.ToString();
            }
            catch (Exception e)
            {
                kljuc = e.Message;
            }
            return kljuc;
        }

        /// <summary>
        /// Removes an area through sf_wsizbacipodr. It returns the function's result or the
        /// exception message, in the same way as AzurPodr.
        /// </summary>
        public static string IzbaciPodr(OdbcConnection dbConn, string kljuc)
        {
            string qry = "select sf_wsizbacipodr('" + SqlTekst.Navodnici(kljuc) + "') from sys.dummy;";

            DBData.UpisiUDBLog(dbConn, qry);
            object novi = null;
            if (DBData.ProveriInsDelUpd(qry))
            {
                return "Nedozvoljeni argumenti !!!";
            }
            try
            {
                novi = DBData.UzmiScalar(dbConn, qry);
                kljuc = novi.ToString();
            }
            catch (Exception e)
            {
                kljuc = e.Message;
            }
            return kljuc;
        }

        #endregion Podrucja

        #region Analitike

        /// <summary>
        /// Returns analytics with their kind name and the keys of the linked worker, area, unit,
        /// asset and other entities. The where 1=1 lets every optional filter start with and.
        /// </summary>
        public static DataSet PodaciAnalitika(OdbcConnection dbConn, string sifra = "", string naziv = "", string vrsta = "")
        {
            string query;
            string uslov = "";
            query = @"select anal.sifra Sifra, anal.naziv Naziv, vrstaanal.naziv NazivVrste, anal.analsk ID, 
                        anal.licesk Radnik, anal.podrsk Podrucje, anal.komsk KomOrgJed, anal.osnsredsk OsnSredstvo, 
                        anal.grobjekatsk GrObjekat, anal.agentsk Agent, anal.lokacijafirmesk LokacijaFirme, 
                        anal.sistemproizvodask SistemProizvoda, anal.dodatnitrosaksk DodatniTrosak, 
                        anal.pozzaspedsk PozicijaZaSpediciju, anal.planrashodask PlanRashoda 
                        from dba.anal key join dba.vrstaanal where 1=1 ";

            if (sifra != "")
            {
                if (sifra[0].ToString() == "%" || sifra[sifra.Length - 1].ToString() == "%")
                    uslov = uslov + " and anal.sifra like '" + SqlTekst.Navodnici(sifra) + "%'";
                else
                    uslov = uslov + " and anal.sifra = '" + SqlTekst.Navodnici(sifra) + "'";
            }
            if (naziv != "")
            {
                if (naziv[0].ToString() == "%" || naziv[naziv.Length - 1].ToString() == "%")
                    uslov = uslov + " and anal.naziv like '" + SqlTekst.Navodnici(naziv) + "%'";
                else
                    uslov = uslov + " and anal.naziv = '" + SqlTekst.Navodnici(naziv) + "'";
            }
            // The kind is matched exactly against vrstaanal.naziv, not against a code.
            if (vrsta != "")
                uslov = uslov + " and vrstaanal.naziv='" + SqlTekst.Navodnici(vrsta) + "'";

            query = query + uslov + ";";
            DBData.UpisiUDBLog(dbConn, query);
            DataSet ds;
            ds = DBData.UzmiDataSet(dbConn, query);
            return ds;
        }

        #endregion Analitike

    }
}
