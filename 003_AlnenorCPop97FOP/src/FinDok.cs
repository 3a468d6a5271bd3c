/*
 * Gives a caller that holds an open OdbcConnection static read and write calls over financial
 * document tables, each built and run independently with no shared state between calls. Read
 * methods start from a fixed SELECT, append an " and ..." fragment for every non-empty filter
 * argument while adding that argument's value to an OdbcCommand in the same order, and hand the
 * result to DBData.UzmiDataSet. Write methods call a single database function with "select
 * sf_ws...(?, ...) from sys.dummy" inside a transaction they open themselves, and return the
 * scalar result as text or the text from DBConnection.ObradiGresku. Every method passes its SQL
 * text to DBData.UpisiUDBLog before running it.
 */
using System;
using System.Data;
using System.Data.Odbc;

using Alnenor.MIVORIA.DBService;

namespace Alnenor.CPop97.FOP
{
    /// <summary>
    /// All members are static and the class has no fields, so the caller's connection is the only
    /// thing two calls have in common; it must already be open, because the write methods call
    /// BeginTransaction on it directly.
    /// </summary>
    public class FinDok
    {
        /// <summary>
        /// Returns the item rows of documents whose tipdok.sifra is 'FOIZVOD', one row per
        /// stavkafindok joined to its v_izvod row, narrowed by whichever of the five filter
        /// arguments are non-empty; all five empty gives every such item.
        /// </summary>
        public static DataSet PodaciStavkiIzvoda(OdbcConnection dbConn, string vrsta = "", string broj = "", string oddatuma = "", string dodatuma = "", string uslov = "")
        {
            // The header columns (IDIzvoda, brojizvoda, datum, valuta) repeat on every item row;
            // brojizvoda is produced by sf_brojdokum from cb, the prefix and suffix of vrstadok,
            // brojb, godina and the anal.sifra of the document's analsk. The text ends with a
            // space after the WHERE clause so appended " and ..." fragments attach cleanly.
            string sql = @"select findok.findoksk IDIzvoda, sf_brojdokum(findok.cb, vrstadok.brojbpref, vrstadok.brojbsuf, findok.brojb, findok.godina, 
                                (select sifra from dba.anal where anal.analsk=findok.analsk)) brojizvoda, findok.datum, 
                                (select oznaka from dba.valuta where valuta.valutask=findok.valutask) valuta, stavkafindok.stavkafindoksk IDStavke, 
                                v_izvod.brojdok, stavkafindok.cb, v_izvod.komitentsk IDAnalKom, 
                                (select anal.komsk from dba.anal where anal.analsk=v_izvod.komitentsk) IDKomitenta, 
                                v_izvod.komitent, stavkafindok.dugparval uplata, stavkafindok.potparval isplata, v_izvod.kursz, 
                                v_izvod.dugujeknjz, v_izvod.potrazujeknjz, stavkafindok.kursr, v_izvod.dugujeknjr, v_izvod.potrazujeknjr, 
                                v_izvod.svrhatranssifra, stavkafindok.sadrzaj, v_izvod.kontosifra, v_izvod.sredplacsifra, v_izvod.orgjed, stavkafindok.pdv,
                                stavkafindok.pnt, stavkafindok.knjizeno, 
                                (select brojdokb from dba.operdok where operdok.operdoksk=stavkafindok.zaugovor) brojugovora, 
                                v_izvod.brojavrac, 
                                (select anal.naziv from dba.anal key join dba.stavkafindok_anal 
                                where stavkafindok_anal.stavkafindoksk=stavkafindok.stavkafindoksk and anal.vrstaanalsk=vrstadok.vrstaanalsk) Analitika1, 
                                (select anal.naziv from dba.anal key join dba.stavkafindok_anal 
                                where stavkafindok_anal.stavkafindoksk=stavkafindok.stavkafindoksk and anal.vrstaanalsk=vrstadok.vrstaanalsk) Analitika2 
                                from dba.tipdok key join dba.vrstadok key join dba.findok key join dba.stavkafindok join dba.v_izvod on stavkafindok.stavkafindoksk=v_izvod.stavkafindoksk 
                                where tipdok.sifra='FOIZVOD' ";
            // stm and command are filled in lockstep: ODBC binds each ? by its position in the
            // text, not by parameter name, so every fragment that adds a ? must add its value
            // right then and in the same order.
            string stm = "";
            OdbcCommand command = new OdbcCommand();

            if (vrsta != "") {
                // A leading or trailing % switches to LIKE and one more % is appended to the
                // value: "%AB" is sent as "%AB%", "AB%" as "AB%%". A value without % at either end
                // is matched exactly. A null argument passes the != "" test and then fails on
                // indexing, so callers must pass "" rather than null.
                if (vrsta[0].ToString() == "%" || vrsta[vrsta.Length-1].ToString() == "%")
                    { stm = stm + " and vrstadok.brojbpref like ?"; command.Parameters.AddWithValue("vrsta", vrsta + "%"); }
                else
                    { stm = stm + " and vrstadok.brojbpref = ?"; command.Parameters.AddWithValue("vrsta", vrsta); }
            }
            if (broj != "") { stm = stm + " and findok.brojb = ?"; command.Parameters.AddWithValue("broj", broj); }
            // Both date bounds are inclusive and reach the database as text converted by date(?),
            // so their format must be one the database's date() accepts; giving the same value to
            // both keeps a single day.
            if (oddatuma != "") { stm = stm + " and findok.Datum >= date(?)"; command.Parameters.AddWithValue("oddatuma", oddatuma); }
            if (dodatuma != "") { stm = stm + " and findok.Datum <= date(?)"; command.Parameters.AddWithValue("dodatuma", dodatuma); }

            // uslov is spliced in verbatim as SQL inside parentheses and ANDed with the other
            // filters; it adds no parameter, so any ? inside it would shift every later positional
            // value.
            if (uslov != "") stm = stm + " and (" + uslov + ")";
            // The semicolon closes the statement here, after all filters, so nothing may be
            // appended to sql past this point.
            sql += stm; sql += ";";

            // The logged text still holds ? placeholders; the bound values are in
            // command.Parameters, not in the log line.
            DBData.UpisiUDBLog(dbConn, sql);
            command.CommandText = sql;
            command.Connection = dbConn;
            DataSet res = DBData.UzmiDataSet(command);
            return res;
        }


        /// <summary>
        /// Creates a document header by calling sf_wsubacizagblag with the five arguments as text,
        /// and returns whatever the function yields, or an error text; callers must tell the two
        /// apart by content, since both arrive as a plain string.
        /// </summary>
        public static string UbaciZagBlag(OdbcConnection dbConn, string vrstadokumenta = "", string datum = "", string orgjed = "", string valuta = "", string status = "")
        {
            string res = string.Empty;
            object resob = null;
            string sql;

            // sys.dummy yields exactly one row, so the select returns the function result as a
            // single scalar value.
            sql = "select sf_wsubacizagblag(?, ?, ?, ?, ?) from sys.dummy;";
            
    
            DBData.UpisiUDBLog(dbConn, sql);
            // The check sees only the constant SQL text, not the argument values; when it returns
            // true the method returns the fixed message before any command or transaction exists,
            // so nothing needs to be undone.
            if (DBData.ProveriInsDelUpd(sql))
            {
                return "Nedozvoljeni argumenti !!!";
            }

            OdbcCommand command = new OdbcCommand(sql);
            // These five AddWithValue calls must stay in the order of the function's parameters;
            // the names given here are labels only, and each value is bound as a string, leaving
            // conversion to the database.
            command.Parameters.AddWithValue("vrstadokumenta", vrstadokumenta);
            command.Parameters.AddWithValue("datum", datum);
            command.Parameters.AddWithValue("orgjed", orgjed);
            command.Parameters.AddWithValue("valuta", valuta);
            command.Parameters.AddWithValue("status", status);
            
            command.Connection = dbConn;
            // BeginTransaction sits before the try, so a closed connection or a failure to start
            // the transaction surfaces to the caller as an exception instead of through
            // ObradiGresku.
            command.Transaction = dbConn.BeginTransaction();
            
            try
            {
                // A SQL NULL from the function comes back as DBNull.Value, whose ToString gives an
                // empty string, so an empty result is a possible return value.
                resob = command.ExecuteScalar();
                res = resob.ToString();
            }
            catch (Exception ex)
            {
                // On any failure the error text from ObradiGresku replaces the result before the
                // rollback runs, so the caller always receives a string.
                res = DBConnection.ObradiGresku(dbConn, ex);
                command.Transaction.Rollback();                
            }
            finally
            {
                // The finally block runs on both the success and the catch path and calls Commit
                // whenever command.Transaction is set; nothing in this method clears that
                // property.
                if (command.Transaction != null) command.Transaction.Commit();                
            }

            return res;
        }


        /// <summary>
        /// Same transaction-and-scalar pattern as UbaciZagBlag, with the record key kljuc as the
        /// first of six values for sf_wsazurzagblag.
        /// </summary>
        public static string AzurZagBlag(OdbcConnection dbConn, string kljuc = "", string vrstadokumenta = "", string datum = "", string orgjed = "", string valuta = "", string status = "")
        {
            string sql;

            // Six placeholders, bound in the order kljuc, vrstadokumenta, datum, orgjed, valuta,
            // status.
            sql = "select sf_wsazurzagblag(?, ?, ?, ?, ?, ?) from sys.dummy;";
            

            DBData.UpisiUDBLog(dbConn, sql);

            object resob = null;
            if (DBData.ProveriInsDelUpd(sql))
            {
                return "Nedozvoljeni argumenti !!!";
            }

            OdbcCommand command = new OdbcCommand(sql);
            command.Parameters.AddWithValue("kljuc", kljuc);
            command.Parameters.AddWithValue("vrstadokumenta", vrstadokumenta);
            command.Parameters.AddWithValue("datum", datum);
            command.Parameters.AddWithValue("orgjed", orgjed);
            command.Parameters.AddWithValue("valuta", valuta);
            command.Parameters.AddWithValue("status", status);
            
            command.Connection = dbConn;
            command.Transaction = dbConn.BeginTransaction();
            
            try
            {
                resob = command.ExecuteScalar();
                // The kljuc parameter variable is reused to carry the result, so the value
                // returned is the function's output or the error text, not necessarily the key
                // that was passed in.
                kljuc = resob.ToString();
            }
            catch (Exception ex)
            {
                kljuc = DBConnection.ObradiGresku(dbConn, ex);
                command.Transaction.Rollback();               
            }
            finally
            {
                if (command.Transaction != null) command.Transaction.Commit();               
            }

            return kljuc;
        }


        /// <summary>
        /// Same pattern with a single value, the key, passed to sf_wsizbaciblag; the returned
        /// string is again either the function's result or ObradiGresku's text.
        /// </summary>
        public static string IzbaciZagBlag(OdbcConnection dbConn, string kljuc = "")
        {
            string sql;

            sql = "select sf_wsizbaciblag(?) from sys.dummy;";

            DBData.UpisiUDBLog(dbConn, sql);

            object resob = null;
            if (DBData.ProveriInsDelUpd(sql))
            {
                return "Nedozvoljeni argumenti !!!";
            }

            OdbcCommand command = new OdbcCommand(sql);
            command.Parameters.AddWithValue("kljuc", kljuc);
           
            command.Connection = dbConn;
            command.Transaction = dbConn.BeginTransaction();
            
            try
            {
                resob = command.ExecuteScalar();
                kljuc = resob.ToString();
            }
            catch (Exception ex)
            {
                kljuc = DBConnection.ObradiGresku(dbConn, ex);
                command.Transaction.Rollback();
            }
            finally
            {
                if (command.Transaction != null) command.Transaction.Commit();
            }

            return kljuc;
        }


        /// <summary>
        /// Returns header rows of documents whose tipdok.sifra is 'BLNALU' or 'BLNALI', with the
        /// same optional filters, LIKE rule and raw uslov handling as PodaciStavkiIzvoda.
        /// </summary>
        public static DataSet PodaciNalogaBlagajne(OdbcConnection dbConn, string vrsta = "", string broj = "", string oddatuma = "", string dodatuma = "", string uslov = "")
        {
            // kljuc is findok.findoksk, the same value PodaciStavkiNalogaBlagajne binds to
            // findoksk; status exposes findok.cb and orgjed is the anal.sifra of the document's
            // analsk.
            string sql = @"select findok.findoksk kljuc, sf_brojdokum(findok.cb, vrstadok.brojbpref, vrstadok.brojbsuf, findok.brojb, findok.godina, 
                                (select sifra from dba.anal where anal.analsk=findok.analsk)) brojnaloga, findok.datum, 
                                (select oznaka from dba.valuta where valuta.valutask=findok.valutask) valuta, findok.cb status, findok.prokknj, 
                                (select sifra from dba.anal where anal.analsk=findok.analsk) orgjed 
                                from dba.tipdok key join dba.vrstadok key join dba.findok where tipdok.sifra in ('BLNALU','BLNALI') ";
            string stm = "";
            OdbcCommand command = new OdbcCommand();
            // Each branch below adds one fragment and one value, so a call with vrsta, broj and
            // both dates binds four values in that order.
            if (vrsta != "") {
                if(vrsta[0].ToString() == "%" || vrsta[vrsta.Length-1].ToString() == "%" )
                    { stm = stm + " and vrstadok.brojbpref like ?"; command.Parameters.AddWithValue("vrsta", vrsta + "%"); }
                else
                    { stm = stm + " and vrstadok.brojbpref = ?"; command.Parameters.AddWithValue("vrsta", vrsta); }
            }
            if (broj != "") { stm = stm + " and findok.brojb = ?"; command.Parameters.AddWithValue("broj", broj); }
            if (oddatuma != "") { stm = stm + " and findok.Datum >= date(?)"; command.Parameters.AddWithValue("oddatuma", oddatuma); }
            if (dodatuma != "") { stm = stm + " and findok.Datum <= date(?)"; command.Parameters.AddWithValue("dodatuma", dodatuma); }

            if (uslov != "") stm = stm + " and (" + uslov + ")";
            sql += stm; sql += ";";

            DBData.UpisiUDBLog(dbConn, sql);
            command.CommandText = sql;
            command.Connection = dbConn;
            DataSet res = DBData.UzmiDataSet(command);
            return res;
        }


        /// <summary>
        /// Adds an item to a document by calling sf_wsubacistavblag with seven values; kljucdok
        /// identifies the parent, and the result or an error text is returned as a string.
        /// </summary>
        public static string UbaciStavBlag(OdbcConnection dbConn, string kljucdok = "", string komitent = "", string sredplac = "", string sadrzaj = "", string iznos = "", string orgjed="", string kljucoperdok="")
        {
            string res = string.Empty;
            object resob = null;
            string sql;

            // An empty kljucoperdok is turned into DBNull.Value so the function receives SQL NULL
            // for the seventh value; any other text is passed as given.
            object operdok = kljucoperdok;
            if (kljucoperdok == "") operdok = DBNull.Value;
            sql = "select sf_wsubacistavblag(?, ?, ?, ?, ?, ?, ?) from sys.dummy;";
                        
                        
            DBData.UpisiUDBLog(dbConn, sql);
            if (DBData.ProveriInsDelUpd(sql))
            {
                return "Nedozvoljeni argumenti !!!";
            }

            OdbcCommand command = new OdbcCommand(sql);
            command.Parameters.AddWithValue("kljucdok", kljucdok);
            command.Parameters.AddWithValue("komitent", komitent);
            command.Parameters.AddWithValue("sredplac", sredplac);
            command.Parameters.AddWithValue("sadrzaj", sadrzaj);
            command.Parameters.AddWithValue("iznos", iznos);
            command.Parameters.AddWithValue("orgjed", orgjed);
            // operdok is bound last to match the seventh ? of sf_wsubacistavblag.
            command.Parameters.AddWithValue("kljucoperdok", operdok);
            
            command.Connection = dbConn;
            command.Transaction = dbConn.BeginTransaction();
            
            try
            {
                resob = command.ExecuteScalar();
                res = resob.ToString();
            }
            catch (Exception ex)
            {
                res = DBConnection.ObradiGresku(dbConn, ex);
                command.Transaction.Rollback();
         
            }
            finally
            {
                if (command.Transaction != null) command.Transaction.Commit();
          
            }

            return res;
        }


        /// <summary>
        /// Updates an item through sf_wsazurstavblag, keyed by kljucstav, using the same
        /// seven-value layout as UbaciStavBlag but with the item key first instead of the document
        /// key.
        /// </summary>
        public static string AzurStavBlag(OdbcConnection dbConn, string kljucstav = "", string komitent = "", string sredplac = "", string sadrzaj = "", string iznos = "", string orgjed="", string kljucoperdok="")
        {
            string sql;

            sql = "select sf_wsazurstavblag(?, ?, ?, ?, ?, ?, ?) from sys.dummy;";
                       
                        
            DBData.UpisiUDBLog(dbConn, sql);

            object resob = null;
            if (DBData.ProveriInsDelUpd(sql))
            {
                return "Nedozvoljeni argumenti !!!";
            }

            OdbcCommand command = new OdbcCommand(sql);
            command.Parameters.AddWithValue("kljucstav", kljucstav);
            command.Parameters.AddWithValue("komitent", komitent);
            command.Parameters.AddWithValue("sredplac", sredplac);
            command.Parameters.AddWithValue("sadrzaj", sadrzaj);
            command.Parameters.AddWithValue("iznos", iznos);
            command.Parameters.AddWithValue("orgjed", orgjed);
            // Unlike UbaciStavBlag, kljucoperdok is bound as the string it is, so an empty
            // argument reaches the function as an empty string rather than NULL.
            command.Parameters.AddWithValue("kljucoperdok", kljucoperdok);
            
            command.Connection = dbConn;
            command.Transaction = dbConn.BeginTransaction();
            
            try
            {
                resob = command.ExecuteScalar();
                kljucstav = resob.ToString();
            }
            catch (Exception ex)
            {
                kljucstav = DBConnection.ObradiGresku(dbConn, ex);
                command.Transaction.Rollback();
            
            }
            finally
            {
                if (command.Transaction != null) command.Transaction.Commit();
                
            }

            return kljucstav;
        }


        /// <summary>
        /// Passes only the item key to sf_wsizbacistavblag and returns its result, or the error
        /// text, in place of the key.
        /// </summary>
        public static string IzbaciStavBlag(OdbcConnection dbConn, string kljucstav = "")
        {
            string sql;

            sql = "select sf_wsizbacistavblag(?) from sys.dummy;";
                        
            DBData.UpisiUDBLog(dbConn, sql);

            object resob = null;
            if (DBData.ProveriInsDelUpd(sql))
            {
                return "Nedozvoljeni argumenti !!!";
            }

            OdbcCommand command = new OdbcCommand(sql);
            command.Parameters.AddWithValue("kljucstav", kljucstav);
            
            command.Connection = dbConn;
            command.Transaction = dbConn.BeginTransaction();
           
            try
            {
                resob = command.ExecuteScalar();
                kljucstav = resob.ToString();
            }
            catch (Exception ex)
            {
                kljucstav = DBConnection.ObradiGresku(dbConn, ex);
                command.Transaction.Rollback();
             
            }
            finally
            {
                if (command.Transaction != null) command.Transaction.Commit();
              
            }

            return kljucstav;
        }


        /// <summary>
        /// Lists the items of one document; the key is bound to findoksk, and the rows come from
        /// stavkafindok joined with sredplac.
        /// </summary>
        public static DataSet PodaciStavkiNalogaBlagajne(OdbcConnection dbConn, string kljuc = "")
        {
            // iznos takes dugparval unless it is zero, then potparval: dugparval 200 gives 200,
            // while dugparval 0 and potparval 150 gives 150. vezanidokument is the brojb of the
            // row named by roditelj, and orgjed is the kom.sifra of the item's komsk.
            string sql = @"select stavkafindok.sadrzaj, if dugparval = 0 then potparval else dugparval endif iznos, stavkafindok.brojb brojdokumenta, 
                                (select zad.brojb from dba.stavkafindok zad where zad.stavkafindoksk=stavkafindok.roditelj) vezanidokument, komitentkljuc, 
                                komitentime, sredplac.sifra sifsredplac, sredplac.naziv nazsredplac, 
                                (select kom.sifra from dba.kom where kom.komsk=stavkafindok.komsk) orgjed from dba.stavkafindok key join dba.sredplac 
                                where findoksk=?";

            sql += ";";

            DBData.UpisiUDBLog(dbConn, sql);
            // This overload receives the statement text and the key directly rather than a
            // prepared OdbcCommand.
            DataSet res = DBData.UzmiDataSet(dbConn, sql, kljuc);
            return res;
        }


        /// <summary>
        /// Creates a document through sf_wsubaciKUPFKIPF with twelve text values and returns the
        /// function result or the error text.
        /// </summary>
        public static string UbaciKUPFKIPF(OdbcConnection dbConn, string vrsta = "", string kreator = "", string komitent = "", string broj = "", string datum = "", string valuta = "",
                                             string iznos = "", string valutap = "", string datprom = "", string cb = "", string sadrzaj = "", string ekstdok = "")
        {
            string res = string.Empty;
            object resob = null;
            string sql;

            // Twelve placeholders; their order is fixed by the function's signature and must match
            // the AddWithValue sequence below.
            sql = "select sf_wsubaciKUPFKIPF(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?) from sys.dummy;";
                        
            
            DBData.UpisiUDBLog(dbConn, sql);
            if (DBData.ProveriInsDelUpd(sql))
            {
                return "Nedozvoljeni argumenti !!!";
            }

            OdbcCommand command = new OdbcCommand(sql);
            // Amounts and dates such as iznos, datum, valutap and datprom are bound as strings
            // here; any parsing happens inside the database function.
            command.Parameters.AddWithValue("vrsta", vrsta);
            command.Parameters.AddWithValue("kreator", kreator);
            command.Parameters.AddWithValue("komitent", komitent);
            command.Parameters.AddWithValue("broj", broj);
            command.Parameters.AddWithValue("datum", datum);
            command.Parameters.AddWithValue("valuta", valuta);
            command.Parameters.AddWithValue("iznos", iznos);
            command.Parameters.AddWithValue("valutap", valutap);
            command.Parameters.AddWithValue("datprom", datprom);
            command.Parameters.AddWithValue("cb", cb);
            command.Parameters.AddWithValue("sadrzaj", sadrzaj);
            command.Parameters.AddWithValue("ekstdok", ekstdok);
            
            command.Connection = dbConn;
            command.Transaction = dbConn.BeginTransaction();
            
            try
            {
                resob = command.ExecuteScalar();
                res = resob.ToString();
            }
            catch (Exception ex)
            {
                res = DBConnection.ObradiGresku(dbConn, ex);
                command.Transaction.Rollback();
              
            }
            finally
            {
                if (command.Transaction != null) command.Transaction.Commit();
             
            }

            return res;
        }


        /// <summary>
        /// Updates a document through sf_wsazurKUPFKIPF; kljuc is the extra first value and the
        /// other twelve follow in the same order as in UbaciKUPFKIPF.
        /// </summary>
        public static string AzurKUPFKIPF(OdbcConnection dbConn, string kljuc = "", string vrsta = "", string kreator = "", string komitent = "", string broj = "", string datum = "", string valuta = "",
                                             string iznos = "", string valutap = "", string datprom = "", string cb = "", string sadrzaj = "", string ekstdok = "")
        {
            string sql;

            // Thirteen placeholders, one more than the insert call because of the leading key.
            sql = "select sf_wsazurKUPFKIPF(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?) from sys.dummy;";
                       
            
            DBData.UpisiUDBLog(dbConn, sql);

            object resob = null;
            if (DBData.ProveriInsDelUpd(sql))
            {
                return "Nedozvoljeni argumenti !!!";
            }

            OdbcCommand command = new OdbcCommand(sql);
            command.Parameters.AddWithValue("kljuc", kljuc);
            command.Parameters.AddWithValue("vrsta", vrsta);
            command.Parameters.AddWithValue("kreator", kreator);
            command.Parameters.AddWithValue("komitent", komitent);
            command.Parameters.AddWithValue("broj", broj);
            command.Parameters.AddWithValue("datum", datum);
            command.Parameters.AddWithValue("valuta", valuta);
            command.Parameters.AddWithValue("iznos", iznos);
            command.Parameters.AddWithValue("valutap", valutap);
            command.Parameters.AddWithValue("datprom", datprom);
            command.Parameters.AddWithValue("cb", cb);
            command.Parameters.AddWithValue("sadrzaj", sadrzaj);
            command.Parameters.AddWithValue("ekstdok", ekstdok);
            
            command.Connection = dbConn;
            command.Transaction = dbConn.BeginTransaction();
            
            try
            {
                resob = command.ExecuteScalar();
                // The result, or the error text from the catch block, overwrites kljuc before it
                // is returned.
                kljuc = resob.ToString();
            }
            catch (Exception ex)
            {
                kljuc = DBConnection.ObradiGresku(dbConn, ex);
                command.Transaction.Rollback();
            
            }
            finally
            {
                if (command.Transaction != null) command.Transaction.Commit();
            
            }

            return kljuc;
        }


        /// <summary>
        /// Passes only the key to sf_wsizbaciKUPFKIPF, under the same transaction handling as the
        /// other write calls.
        /// </summary>
        public static string IzbaciKUPFKIPF(OdbcConnection dbConn, string kljuc = "")
        {
            string sql;

            sql = "select sf_wsizbaciKUPFKIPF(?) from sys.dummy;";
                        
            DBData.UpisiUDBLog(dbConn, sql);

            object resob = null;
            if (DBData.ProveriInsDelUpd(sql))
            {
                return "Nedozvoljeni argumenti !!!";
            }

            OdbcCommand command = new OdbcCommand(sql);
            command.Parameters.AddWithValue("kljuc", kljuc);
           
            command.Connection = dbConn;
            command.Transaction = dbConn.BeginTransaction();
            
            try
            {
                resob = command.ExecuteScalar();
                kljuc = resob.ToString();
            }
            catch (Exception ex)
            {
                kljuc = DBConnection.ObradiGresku(dbConn, ex);
                command.Transaction.Rollback();
             
            }
            finally
            {
                if (command.Transaction != null) command.Transaction.Commit();
               
            }

            return kljuc;
        }


        /// <summary>
        /// Links an analytic entry to an item through sf_wsubacianalstavfd, passing the item key
        /// and the anal key as two text values.
        /// </summary>
        public static string UbaciAnalStavFD(OdbcConnection dbConn, string kljuc = "", string analsk = "")
        {
            object resob = null;
            string sql;

            sql = "select sf_wsubacianalstavfd(?, ?) from sys.dummy;";
                        
            
            DBData.UpisiUDBLog(dbConn, sql);
            if (DBData.ProveriInsDelUpd(sql))
            {
                return "Nedozvoljeni argumenti !!!";
            }

            OdbcCommand command = new OdbcCommand(sql);
            command.Parameters.AddWithValue("kljuc", kljuc);
            command.Parameters.AddWithValue("analsk", analsk);
           
            command.Connection = dbConn;
            command.Transaction = dbConn.BeginTransaction();
           
            try
            {
                resob = command.ExecuteScalar();
                kljuc = resob.ToString();
            }
            catch (Exception ex)
            {
                kljuc = DBConnection.ObradiGresku(dbConn, ex);
                command.Transaction.Rollback();
             
            }
            finally
            {
                if (command.Transaction != null) command.Transaction.Commit();
              
            }

            return kljuc;
        }


        /// <summary>
        /// Same two values, key then analsk, passed to sf_wsazuranalstavfd.
        /// </summary>
        public static string AzurAnalStavFD(OdbcConnection dbConn, string kljuc = "", string analsk = "")
        {
            string sql;

            sql = "select sf_wsazuranalstavfd(?, ?) from sys.dummy;";
                        
            
            DBData.UpisiUDBLog(dbConn, sql);

            object resob = null;
            if (DBData.ProveriInsDelUpd(sql))
            {
                return "Nedozvoljeni argumenti !!!";
            }

            OdbcCommand command = new OdbcCommand(sql);
            command.Parameters.AddWithValue("kljuc", kljuc);
            command.Parameters.AddWithValue("analsk", analsk);
            
            command.Connection = dbConn;
            command.Transaction = dbConn.BeginTransaction();
            
            try
            {
                resob = command.ExecuteScalar();
                kljuc = resob.ToString();
            }
            catch (Exception ex)
            {
                kljuc = DBConnection.ObradiGresku(dbConn, ex);
                command.Transaction.Rollback();
            
            }
            finally
            {
                if (command.Transaction != null) command.Transaction.Commit();
            
            }

            return kljuc;
        }

        /// <summary>
        /// Unlike the other removal calls, this one needs both the item key and analsk, which are
        /// passed to sf_wsizbacianalstavfd in that order.
        /// </summary>
        public static string IzbaciAnalStavFD(OdbcConnection dbConn, string kljuc = "", string analsk="")
        {
            string sql;
            sql = "select sf_wsizbacianalstavfd(?, ?) from sys.dummy;";


            DBData.UpisiUDBLog(dbConn, sql);

            object resob = null;
            if (DBData.ProveriInsDelUpd(sql))
            {
                return "Nedozvoljeni argumenti !!!";
            }

            OdbcCommand command = new OdbcCommand(sql);
            command.Parameters.AddWithValue("kljuc", kljuc);
            command.Parameters.AddWithValue("analsk", analsk);

            command.Connection = dbConn;
            command.Transaction = dbConn.BeginTransaction();

            try
            {
                resob = command.ExecuteScalar();
                kljuc = resob.ToString();
            }
            catch (Exception ex)
            {
                kljuc = DBConnection.ObradiGresku(dbConn, ex);
                command.Transaction.Rollback();

            }
            finally
            {
                if (command.Transaction != null) command.Transaction.Commit();

            }

            return kljuc;
        }


        /// <summary>
        /// Adds a row to sf_wsubacidazbKUPFKIPF with the document key, stopa, iznos, osnovica and
        /// odb, all bound as strings in that order.
        /// </summary>
        public static string UbaciDazbKUPFKIPF(OdbcConnection dbConn, string kljuc = "", string stopa = "", string iznos = "", string osnovica = "", string odb = "")
        {
            object resob = null;
            string sql;

            sql = "select sf_wsubacidazbKUPFKIPF(?, ?, ?, ?, ?) from sys.dummy;";
                        
            
            DBData.UpisiUDBLog(dbConn, sql);
            if (DBData.ProveriInsDelUpd(sql))
            {
                return "Nedozvoljeni argumenti !!!";
            }

            OdbcCommand command = new OdbcCommand(sql);
            command.Parameters.AddWithValue("kljuc", kljuc);
            command.Parameters.AddWithValue("stopa", stopa);
            command.Parameters.AddWithValue("iznos", iznos);
            command.Parameters.AddWithValue("osnovica", osnovica);
            command.Parameters.AddWithValue("odb", odb);
            
            command.Connection = dbConn;
            command.Transaction = dbConn.BeginTransaction();
            
            try
            {
                resob = command.ExecuteScalar();
                kljuc = resob.ToString();
            }
            catch (Exception ex)
            {
                kljuc = DBConnection.ObradiGresku(dbConn, ex);
                command.Transaction.Rollback();
            
            }
            finally
            {
                if (command.Transaction != null) command.Transaction.Commit();
             
            }

            return kljuc;
        }


        /// <summary>
        /// Same five values in the same order, passed to sf_wsazurdazbKUPFKIPF.
        /// </summary>
        public static string AzurDazbKUPFKIPF(OdbcConnection dbConn, string kljuc = "", string stopa = "", string iznos = "", string osnovica = "", string odb = "")
        {
            string sql;

            sql = "select sf_wsazurdazbKUPFKIPF(?, ?, ?, ?, ?) from sys.dummy;";
                        
            
            DBData.UpisiUDBLog(dbConn, sql);

            object resob = null;
            if (DBData.ProveriInsDelUpd(sql))
            {
                return "Nedozvoljeni argumenti !!!";
            }

            OdbcCommand command = new OdbcCommand(sql);
            command.Parameters.AddWithValue("kljuc", kljuc);
            command.Parameters.AddWithValue("stopa", stopa);
            command.Parameters.AddWithValue("iznos", iznos);
            command.Parameters.AddWithValue("osnovica", osnovica);
            command.Parameters.AddWithValue("odb", odb);
           
            command.Connection = dbConn;
            command.Transaction = dbConn.BeginTransaction();
           
            try
            {
                resob = command.ExecuteScalar();
                kljuc = resob.ToString();
            }
            catch (Exception ex)
            {
                kljuc = DBConnection.ObradiGresku(dbConn, ex);
                command.Transaction.Rollback();
              
            }
            finally
            {
                if (command.Transaction != null) command.Transaction.Commit();
               
            }

            return kljuc;
        }


        /// <summary>
        /// Removal is addressed by the pair of key and stopa, so both must be given to
        /// sf_wsizbacidazbKUPFKIPF.
        /// </summary>
        public static string IzbaciDazbKUPFKIPF(OdbcConnection dbConn, string kljuc = "", string stopa = "")
        {
            string sql;

            sql = "select sf_wsizbacidazbKUPFKIPF(?, ?) from sys.dummy;";
                        
            DBData.UpisiUDBLog(dbConn, sql);

            object resob = null;
            if (DBData.ProveriInsDelUpd(sql))
            {
                return "Nedozvoljeni argumenti !!!";
            }

            OdbcCommand command = new OdbcCommand(sql);
            command.Parameters.AddWithValue("kljuc", kljuc);
            command.Parameters.AddWithValue("stopa", stopa);
          
            command.Connection = dbConn;
            command.Transaction = dbConn.BeginTransaction();
            
            try
            {
                resob = command.ExecuteScalar();
                kljuc = resob.ToString();
            }
            catch (Exception ex)
            {
                kljuc = DBConnection.ObradiGresku(dbConn, ex);
                command.Transaction.Rollback();
           
            }
            finally
            {
                if (command.Transaction != null) command.Transaction.Commit();
             
            }

            return kljuc;
        }

        /// <summary>
        /// Returns items of documents whose tipdok.sifra is one of 'FOKUF', 'FOKIF', 'FOKUP' or
        /// 'FOKIP', drawn from V_FOZad and joined back through stavkafindok, findok and vrstadok to
        /// tipdok.
        /// </summary>
        public static DataSet PodaciKUPFKIPF(OdbcConnection dbConn, string IDDok = "", string BrojDok = "", string EkstDok = "", string UlazIzlaz = "", string FaPf = "",
                                                         string VPref = "", string IDKomitenta = "", string OdDatuma = "", string DoDatuma = "")
        {
            
            // UlazIzlaz is 'U' for FOKUF and FOKUP and 'I' otherwise; FaPf is 'F' for FOKUF and
            // FOKIF and 'P' otherwise, so a FOKIP row gets 'I' and 'P'. BrDanaZaPlacanje subtracts
            // Datum from ValutaP, giving 10 when ValutaP falls ten days after Datum. BrojAvansa
            // counts links with veza 'A' where this row is the child.
            string sql = @"select s.stavkafindoksk IDDokumenta, s.brojb BrojDok, s.jcbroj EsktDok, 
                                (if tipdok.sifra in ('FOKUF','FOKUP') then 'U' else 'I' endif) UlazIzlaz, (if tipdok.sifra in ('FOKUF','FOKIF') then 'F' else 'P' endif) FaPf, 
                                (select vrstadok.brojbpref from dba.vrstadok where s.vrstadoksk=vrstadok.vrstadoksk) PrefiksVrste, v.vdok NazivVrste, 
                                (select anal.komsk from dba.anal where anal.analsk=v.KomitentSK) IDKomitenta, 
                                v.KomitentNaziv NazivKomitenta, s.datum DatumDok, v.ValutaOznaka Valuta, v.StavIznos Iznos, 
                                (s.ValutaP - s.Datum) BrDanaZaPlacanje, s.dpo DatumPrometa, s.Sadrzaj Sadrzaj, v.OrgJedNaziv NazivOrgJed, 
                                (select count() from dba.stavkafindok_stavkafindok ss where ss.detesk=s.stavkafindoksk and ss.veza='A') BrojAvansa   
                                from dba.V_FOZad v join dba.stavkafindok s on v.stavkafindoksk=s.stavkafindoksk join dba.findok on findok.findoksk=s.findoksk 
                                join dba.vrstadok on vrstadok.vrstadoksk=findok.vrstadoksk join dba.tipdok on tipdok.tipdoksk=vrstadok.tipdoksk 
                                where tipdok.sifra in ('FOKUF','FOKIF','FOKUP','FOKIP') ";
            
            string stm = "";
            OdbcCommand command = new OdbcCommand();
            // These filters name the select-list aliases, such as IDDokumenta and PrefiksVrste,
            // rather than table columns, and each one appends a single value in the same order as
            // its fragment.
            if (IDDok != "") { stm = stm + " and IDDokumenta = ?"; command.Parameters.AddWithValue("IDDok", IDDok); }
            if (BrojDok != "") { stm = stm + " and BrojDok = ?"; command.Parameters.AddWithValue("BrojDok", BrojDok); }
            if (EkstDok != "") { stm = stm + " and EsktDok = ?"; command.Parameters.AddWithValue("EkstDok", EkstDok); }
            if (UlazIzlaz != "") { stm = stm + " and UlazIzlaz = ?"; command.Parameters.AddWithValue("UlazIzlaz", UlazIzlaz); }
            if (FaPf != "") { stm = stm + " and FaPf = ?"; command.Parameters.AddWithValue("FaPf", FaPf); }
            if (VPref != "") { stm = stm + " and PrefiksVrste = ?"; command.Parameters.AddWithValue("VPref", VPref); }
            if (IDKomitenta != "") { stm = stm + " and IDKomitenta = ?"; command.Parameters.AddWithValue("IDKomitenta", IDKomitenta); }
            // Both document-date bounds are inclusive and go through date(?) on the way in.
            if (OdDatuma != "") { stm = stm + " and DatumDok >= date(?)"; command.Parameters.AddWithValue("OdDatuma", OdDatuma); }
            if (DoDatuma != "") { stm = stm + " and DatumDok <= date(?)"; command.Parameters.AddWithValue("DoDatuma", DoDatuma); }
            if (stm != "") sql += stm;

            DBData.UpisiUDBLog(dbConn, sql);
            command.CommandText = sql;
            command.Connection = dbConn;
            DataSet res = DBData.UzmiDataSet(command);

            return res;
        }


        /// <summary>
        /// Returns movement rows from one of two views, filtered by any non-empty argument and
        /// ordered by date, with every amount also converted into a chosen display currency.
        /// </summary>
        public static DataSet PregledPrometaFOP(OdbcConnection dbConn, string datumod = "", string datumdo = "", string zr = "", string konto = "", string blagizv = "",
                                                string valuta = "", string valprikaz = "", string idkom = "", string komsifra = "", string komnaziv = "", string orgjed = "",
                                                string hijorgjed = "", string agent = "", string agentkom = "", string datzadod = "", string datzaddo = "", string uplispl = "",
                                                string sredplac = "", string sadrzaj = "", string uslov = "") 
        {
            string vv = "";
            // Only "R" selects v_ib_stavker; any other zr value, including an empty one, selects
            // v_ib_stavkez, and every column, correlated subquery and the ORDER BY below refer to
            // that chosen view.
            if (zr == "R") vv = "v_ib_stavker"; else vv = "v_ib_stavkez";
            // An empty valprikaz falls back to "DIN", so the conversion columns always have a
            // currency oznaka to look up.
            if (valprikaz == "") valprikaz = "DIN";
            // UplValPrikaz and IspValPrikaz multiply uplata and isplata by sf_dajkurs(display
            // currency key, row currency key, row date, 1); if that call yields 2, an uplata of
            // 100 shows as 200. The two ? in this select list come before any placeholder in the
            // WHERE clause.
            string sql = " SELECT " + vv + ".stavkafindoksk, " + vv + ".tiprac, " + vv + ".dokument, " + vv + ".datum, " + vv + ".komitentnaziv, " + vv + ".uplata, " + vv + ".isplata, " +
                                      vv + ".valoznaka, " + vv + ".podokumentu, " + vv + ".sadrzaj, " + vv + ".sredplacsifra, " + vv + ".uplataknj, " + vv + ".isplataknj, " + vv + ".orgjednaziv, " + vv +
                                      ".valutask, " + vv + ".findoksk, " + vv + ".tipdoksifra, " + vv + ".kontosifra, " + vv + ".cb, " + vv + ".sifrasvrhe, (select ziror.broj from dba.ziror key join dba.vrstadok " +
                                      "where vrstadok.vrstadoksk=" + vv + ".vrstadok) BrojTR, (" + vv + ".uplata*sf_dajkurs((select valutask from dba.valuta where oznaka=?)," + vv +
                                      ".valutask," + vv + ".datum,1)) UplValPrikaz, (" + vv + ".isplata*sf_dajkurs((select valutask from dba.valuta where oznaka=?)," + vv +
                                      ".valutask," + vv + ".datum,1)) IspValPrikaz FROM dba." + vv + " WHERE 1=1 ";
            string stm = "";
            OdbcCommand command = new OdbcCommand();
            // valprikaz is added twice and first, because the text has one ? for each conversion
            // column ahead of every filter placeholder.
            command.Parameters.AddWithValue("valprikaz", valprikaz);
            command.Parameters.AddWithValue("valprikaz", valprikaz);

            if (datumod != "") { stm = stm + " and Datum >= date(?)"; command.Parameters.AddWithValue("datumod", datumod); }
            if (datumdo != "") { stm = stm + " and Datum <= date(?)"; command.Parameters.AddWithValue("datumdo", datumdo); }
            if (konto != "") { stm = stm + " and KontoSifra = ?"; command.Parameters.AddWithValue("konto", konto); }
            // blagizv is written into the text as a literal, and only after it is checked to be
            // exactly "B" or "I"; any other value leaves TipRac unfiltered.
            if (blagizv == "B" || blagizv == "I") stm = stm + " and TipRac = '" + blagizv + "'";
            // The currency filter takes an oznaka and looks up its valutask, so callers pass the
            // code rather than the key.
            if (valuta != "") { stm = stm + " and ValutaSK = (select valutask from dba.valuta where oznaka=?)"; command.Parameters.AddWithValue("valuta", valuta); }
            if (idkom != "") { stm = stm + " and KomitentSK = ?"; command.Parameters.AddWithValue("idkom", idkom); }
            // komsifra and komnaziv are matched with LIKE exactly as given; no % is added, so a
            // value without wildcards behaves like equality.
            if (komsifra != "") { stm = stm + " and (select anal.sifra from dba.anal where anal.analsk=KomitentSK) like ?"; command.Parameters.AddWithValue("komsifra", komsifra); }
            if (komnaziv != "") { stm = stm + " and KomitentNaziv like ?"; command.Parameters.AddWithValue("komnaziv", komnaziv); }
            if (orgjed != "") 
            {
                // With hijorgjed "D", the filter keeps rows whose OrgJedSK is the anal of any Kom
                // that StrKom lists under the one whose anal.sifra is given (PodSK linked from
                // NadSK); any other value requires OrgJedSK to equal the anal with that sifra.
                if (hijorgjed == "D")
                    stm = stm + " and OrgJedSK IN ( select Anal.AnalSK from dba.Anal analnad key join dba.Kom komnad join dba.StrKom on komnad.KomSK = StrKom.NadSK join dba.Kom on StrKom.PodSK = Kom.KomSK key join dba.Anal where analnad.sifra = ? )";
                else
                    stm = stm + " and OrgJedSK = ( select anal.analsk from dba.anal where anal.sifra=?)";
                // Both branches above contain exactly one ?, so a single value added after the
                // choice keeps the binding aligned either way.
                command.Parameters.AddWithValue("orgjed", orgjed);
            }
            if (agent != "")
            {
                // With agentkom "D", the agent is found through komagenta linked to the row's
                // komitent; otherwise it must appear among the item's own analytics whose
                // vrstaanal.sifra is 'Agent'. Either way, one ? holds the agent name.
                if (agentkom == "D")
                    stm = stm + " and exists(select 1 from dba.anal ag join dba.komagenta on ag.agentsk=komagenta.agentsk join dba.anal k on komagenta.komsk=k.komsk where k.analsk=" + vv + ".komitentsk and ag.naziv=?)";
                else
                    stm = stm + " and exists(select 1 from dba.stavkafindok_anal sa key join dba.anal a key join dba.vrstaanal va where a.naziv = ? and sa.stavkafindoksk = " + vv + ".stavkafindoksk and va.sifra='Agent')";
                command.Parameters.AddWithValue("agent", agent);
            }
            // The DatumZad bounds compare against the raw parameter without date(), unlike the
            // Datum bounds, so their text must already be comparable with DatumZad.
            if (datzadod != "") { stm = stm + " and ( select StavkaFinDok.DatumZad from dba.StavkaFinDok where StavkaFinDok.StavkaFinDokSK = " + vv + ".StavkaFinDokSK ) >= ?"; command.Parameters.AddWithValue("datzadod", datzadod); }
            if (datzaddo != "") { stm = stm + " and ( select StavkaFinDok.DatumZad from dba.StavkaFinDok where StavkaFinDok.StavkaFinDokSK = " + vv + ".StavkaFinDokSK ) <= ?"; command.Parameters.AddWithValue("datzaddo", datzaddo); }
            // "U" keeps rows with a non-zero uplata and "I" rows with a non-zero isplata; any
            // other value adds no condition, and neither branch adds a parameter.
            if (uplispl == "U") stm = stm + " and Uplata <> 0";
            if (uplispl == "I") stm = stm + " and Isplata <> 0";
            if (sredplac != "") { stm = stm + " and sredplacsifra=?"; command.Parameters.AddWithValue("sredplac", sredplac); }
            if (sadrzaj != "") {
                // Same wildcard rule as the other LIKE switches: "%rent" is sent as "%rent%", and
                // text without % at either end is matched exactly.
                if (sadrzaj[0].ToString() == "%" || sadrzaj[sadrzaj.Length-1].ToString() == "%")
                    { stm = stm + " and sadrzaj like ?"; command.Parameters.AddWithValue("sadrzaj", sadrzaj + "%"); }
                else
                    { stm = stm + " and sadrzaj = ?"; command.Parameters.AddWithValue("sadrzaj", sadrzaj); }
            }

            if (uslov != "") stm = stm + " and (" + uslov + ")";
            if (stm != "") sql += stm;

            // Rows are sorted by the view's datum and then brojnule; the closing semicolon goes on
            // only after all filters have been appended.
            sql = sql + " ORDER BY " + vv + ".datum ASC, " + vv + ".brojnule ASC ;";

            DBData.UpisiUDBLog(dbConn, sql);
            command.CommandText = sql;
            command.Connection = dbConn;
            DataSet res = DBData.UzmiDataSet(command);
            return res;
        }

        /// <summary>
        /// Returns exchange-rate rows from kurs with the currency codes resolved for display;
        /// iznos1 is exposed as Srednji and iznos2 to iznos8 keep numbered names.
        /// </summary>
        public static DataSet Kursevi(OdbcConnection dbConn, string valuta1 = "", string valuta2 = "", string datumod = "", string datumdo = "") 
        {
            string sql = "select (select oznaka from dba.valuta where valuta.valutask=kurs.valuta1) Valuta1, " +
                                      "(select oznaka from dba.valuta where valuta.valutask=kurs.valuta2) Valuta2, " +
                                      "kurs.datum Datum, kurs.vreme Vreme, kurs.kupovni Kupovni, kurs.prodajni Prodajni, " +
                                      "kurs.iznos1 Srednji, kurs.iznos2 Iznos2, kurs.iznos3 Iznos3, kurs.iznos4 Iznos4, " +
                                      "kurs.iznos5 Iznos5, kurs.iznos6 Iznos6, kurs.iznos7 Iznos7, kurs.iznos8 Iznos8 from dba.kurs where 1=1 ";
            string stm = "";
            OdbcCommand command = new OdbcCommand();
            // The values are bound as given with no oznaka-to-key lookup, unlike DajKurs, and the
            // date bounds are used without a date() conversion.
            if (valuta1 != "") { stm = stm + " and Valuta1=?"; command.Parameters.AddWithValue("valuta1", valuta1); }
            if (valuta2 != "") { stm = stm + " and Valuta2=?"; command.Parameters.AddWithValue("valuta2", valuta2); }
            if (datumod != "") { stm = stm + " and Datum >= ?"; command.Parameters.AddWithValue("datumod", datumod); }
            if (datumdo != "") { stm = stm + " and Datum <= ?"; command.Parameters.AddWithValue("datumdo", datumdo); }
            sql = sql + stm + ";";

            DBData.UpisiUDBLog(dbConn, sql);
            command.CommandText = sql;
            command.Connection = dbConn;
            DataSet res = DBData.UzmiDataSet(command);
            return res;
         }
            
        /// <summary>
        /// Returns one rate from sf_dajkurs as text, or the ObradiGresku text on failure; no
        /// transaction is opened, and ProveriInsDelUpd is not consulted.
        /// </summary>
        public static string DajKurs(OdbcConnection dbConn, string valuta1 = "", string valuta2 = "", string datum = "", string koji = "")
        {
        string sql;
        object resob;
        string res;

        // Both currencies are given by oznaka and resolved to valutask by subqueries; a code with
        // no match makes that subquery NULL. koji is passed through unchanged as the fourth value,
        // where PregledPrometaFOP uses 1.
        sql = "select sf_dajkurs((select valutask from dba.valuta where oznaka=?),(select valutask from dba.valuta where oznaka=?),date(?),?) from sys.dummy;";
            DBData.UpisiUDBLog(dbConn, sql);
      
        resob = null;
        try
        {
            // UzmiScalar receives the four values in placeholder order; any exception, including a
            // null result reaching ToString, is turned into error text by the catch.
            resob = DBData.UzmiScalar(dbConn, sql, valuta1, valuta2, datum, koji);
            res = resob.ToString();
        }
        catch (Exception ex)
        {
            res = DBConnection.ObradiGresku(dbConn, ex);
        }
            return res;
        }


        /// <summary>
        /// Builds a two-part report joined with UNION ALL: takings from racun rows paid through
        /// placporac, plus '(virman)' rows from PRFAKT operdok rows with no racunpooperdok entry.
        /// tippreg selects grouped or ungrouped forms, and a shared filter set applies to both
        /// halves.
        /// </summary>
        public static DataSet PregledPazaraKase(OdbcConnection dbConn, string sifprod = "", string nazprod = "", string datumod = "", string datumdo = "", string iznosod = "",
                                                string iznosdo = "", string sifsredplac = "", string vrstefa = "", string uslov = "", string tippreg = "")
        {
            object resob = null;
            // regbroj is read from the kom row with komsk 0 and is later written into the text as
            // part of a '10:' + regbroj literal compared with buyerid.
            string sql = "select regbroj from dba.kom where komsk=0;";
            DBData.UpisiUDBLog(dbConn, sql);

            resob = DBData.UzmiScalar(dbConn, sql);
            // There is no try here, so a missing row (null result) or a failed lookup reaches the
            // caller as an exception before any report SQL is built.
            string regbroj = resob.ToString();

            string sql1 = "";
            string stm1 = "";
            string having1 = "";
            string having2 = "";
            string sql2 = "";
            string stm3 = "";
            string group1 = "";
            string group2 = "";
            // stmPar and havingPar are never executed; they only collect filter and HAVING values
            // so the values can be copied into the real command once per half.
            OdbcCommand stmPar = new OdbcCommand();
            OdbcCommand havingPar = new OdbcCommand();
                
                
            
            // An empty tippreg means "1"; only "1", "2" and "3" fill sql1 and sql2, and any other
            // value leaves both empty.
            if (tippreg == "") tippreg = "1";

            if (tippreg == "1")
            {
                // Payment rows are kept only when racun.stanje is '3', and several combinations of
                // vrsta, status, poracunu and buyerid are dropped, among them rows whose buyerid,
                // or that of a linked racun, equals '10:' + regbroj. ukupno repeats the same
                // exclusions for all racun rows of the same kasa.komsk on the same day.
                sql1 = " SELECT anal.analsk idprod, anal.sifra sifprod, anal.naziv nazprod, cast(racun.datumvreme as date) dat, sredplac.sifra sifsredpl, sredplac.naziv nazsredpl, " +
                                    "(sum(placporac.iznos)) pazar, (select sum(ppr.iznos) from dba.placporac ppr join dba.racun r on ppr.racunsk=r.racunsk join dba.kasa k on r.kasask=k.kasask " +
                                    "where k.komsk=kasa.komsk and cast(r.datumvreme as date)=dat and r.status<>'S' and ppr.iznos<>0 and r.stanje='3' and " +
                                    "( not exists(select 1 from dba.racun rackon where rackon.vrsta='P' and rackon.status='R' and rackon.poracunu=r.racunsk " +
                                    "			                    and r.vrsta='A' and r.status='P') ) and " +
                                    "			                    ( not (r.vrsta='P' and r.status='P' and r.buyerid='10:" + regbroj + "' and r.poracunu is null) and not (r.vrsta='A' and r.status='P' and r.buyerid='10:" + regbroj + "' " +
                                    "or exists(select 1 from dba.racun ref where r.racunsk=ref.poracunu and ref.buyerid='10:" + regbroj + "'))) and not (r.vrsta='A' and r.status='R' and exists(select 1 from dba.racun ref where r.racunsk=ref.poracunu and " +
                                    "ref.buyerid='10:" + regbroj + "')) and not (r.vrsta='P' and r.status='P' and exists(select 1 from dba.racun ref where ref.racunsk=r.poracunu and ref.vrsta='P' and ref.status='P'))" +
                                    "	and not (r.vrsta='P' and r.status='P' and exists(select 1 from dba.racun ref where r.racunsk=ref.poracunu and ref.vrsta='P' and ref.status='P')) ) ukupno, " +
                                    "(if ukupno<>0 and ukupno is not null then round(pazar/ukupno*100,2) else 0.0 endif) procenat   " +
                                    "FROM dba.sredplac JOIN dba.placporac on sredplac.sredplacsk=placporac.sredplacsk JOIN dba.racun on placporac.racunsk=racun.racunsk JOIN dba.kasa on racun.kasask=kasa.kasask " +
                                    "JOIN dba.anal ON kasa.komsk=anal.komsk WHERE racun.stanje='3'  and ( not exists(select 1 from dba.racun rackon where rackon.vrsta='P' and rackon.status='R' and rackon.poracunu=racun.racunsk " +
                                    "and racun.vrsta='A' and racun.status='P') ) and ( not (racun.vrsta='P' and racun.status='P' and racun.buyerid='10:" + regbroj + "' and racun.poracunu is null) and not (racun.vrsta='A' and racun.status='P' and " +
                                    "(racun.buyerid='10:" + regbroj + "' or exists(select 1 from dba.racun ref where racun.racunsk=ref.poracunu and ref.buyerid='10:" + regbroj + "'))) and not (racun.vrsta='A' and racun.status='R' and exists(select 1 from " +
                                    "dba.racun ref where racun.racunsk=ref.poracunu and ref.buyerid='10:" + regbroj + "')) and not (racun.vrsta='P' and racun.status='P' and exists(select 1 from dba.racun ref where ref.racunsk=racun.poracunu and " +
                                    "ref.vrsta='P' and ref.status='P')) and not (racun.vrsta='P' and racun.status='P' and exists(select 1 from dba.racun ref where racun.racunsk=ref.poracunu and " +
                                    "ref.vrsta='P' and ref.status='P')) ) ";

                stm1 = "";
                having1 = "";
                // kasa.komsk is in the GROUP BY because the ukupno subquery correlates on it;
                // procenat is round(pazar/ukupno*100,2), so a pazar of 250 against a ukupno of
                // 1000 gives 25.00, and a zero or NULL ukupno gives 0.0.
                group1 = " GROUP BY anal.analsk, anal.sifra, anal.naziv, dat, sredplac.sifra, sredplac.naziv, kasa.komsk ";


                // The second half sums potparval per anal, day and '(virman)' label; its ukupno is
                // that day's PRFAKT total, and procenat is fixed at 100.
                sql2 = " SELECT anal.analsk idprod, anal.sifra sifprod, anal.naziv nazprod, operdok.datum dat, '(virman)' sifsredpl, '(virman)' nazsredpl, " +
                                     "sum(stavkafindok.potparval) pazar, " +
                                     "(select sum(sfd.potparval) from dba.operdok o join dba.vrstadok v on v.vrstadoksk=o.vrstadoksk join dba.tipdok t on t.tipdoksk=v.tipdoksk, " +
                                     "dba.anal a, dba.stavkafindok sfd " +
                                     "where t.sifra='PRFAKT' and a.analsk=o.kreator and sfd.operdoksk=o.operdoksk and o.datum=dat) ukupno, 100 procenat " +
                                     "FROM dba.operdok JOIN dba.vrstadok on operdok.vrstadoksk=vrstadok.vrstadoksk JOIN dba.tipdok on tipdok.tipdoksk=vrstadok.tipdoksk, " +
                                     "dba.anal, dba.stavkafindok  " +
                                     "WHERE tipdok.sifra='PRFAKT' and operdok.operdoksk=stavkafindok.operdoksk and anal.analsk=operdok.kreator and " +
                                     "not exists(select 1 from dba.racunpooperdok where racunpooperdok.operdoksk=operdok.operdoksk)";
                stm3 = "";
                having2 = "";
                group2 = " GROUP BY anal.analsk, anal.sifra, anal.naziv, dat, sifsredpl, nazsredpl ";
            }
            
            // Type "2" returns each payment and each PRFAKT item as its own row with ukupno and
            // procenat set to 0.0, so group1 and group2 are empty.
            if (tippreg == "2")
            {
                sql1 = " SELECT anal.analsk idprod, anal.sifra sifprod, anal.naziv nazprod, cast(racun.datumvreme as date) dat, sredplac.sifra sifsredpl, sredplac.naziv nazsredpl, " +
                                            "placporac.iznos pazar, 0.0 ukupno, 0.0 procenat from dba.sredplac key join dba.placporac key join dba.racun key join dba.kasa join dba.anal on kasa.komsk=anal.komsk " +
                                            "WHERE racun.stanje='3' and " +
                							"( not exists(select 1 from dba.racun rackon where rackon.vrsta='P' and rackon.status='R' and rackon.poracunu=racun.racunsk " +
                							"and racun.vrsta='A' and racun.status='P') ) and ( not (racun.vrsta='P' and racun.status='P' and racun.buyerid='10:" + regbroj + "' and racun.poracunu is null) " +
                                            "and not (racun.vrsta='A' and racun.status='P' and (racun.buyerid='10:" + regbroj + "' or exists(select 1 from dba.racun ref where racun.racunsk=ref.poracunu and ref.buyerid='10:" + regbroj + "'))) " +
                                            "and not (racun.vrsta='A' and racun.status='R' and exists(select 1 from dba.racun ref where racun.racunsk=ref.poracunu and ref.buyerid='10:" + regbroj + "')) " +
                                            "and not (racun.vrsta='P' and racun.status='P' and exists(select 1 from dba.racun ref where ref.racunsk=racun.poracunu and ref.vrsta='P' and ref.status='P')) " +
                                            "and not (racun.vrsta='P' and racun.status='P' and exists(select 1 from dba.racun ref where racun.racunsk=ref.poracunu and ref.vrsta='P' and ref.status='P')) ) ";

                group1 = ""; 

                sql2 = " SELECT anal.analsk idprod, anal.sifra sifprod, anal.naziv nazprod, operdok.datum dat, '(virman)' sifsredpl, '(virman)' nazsredpl, " +
                                            "stavkafindok.potparval pazar, 0.0 ukupno, 0.0 procenat " +
                                            "FROM dba.operdok key join dba.vrstadok key join dba.tipdok join dba.stavkafindok on operdok.operdoksk=stavkafindok.operdoksk, dba.anal " +
                                            "WHERE tipdok.sifra='PRFAKT' and anal.analsk=operdok.kreator and " +
                                            "not exists(select 1 from dba.racunpooperdok where racunpooperdok.operdoksk=operdok.operdoksk)";
                group2 = "";
            }
  
            // Type "3" groups like type "1" but skips the day-total subquery, giving 0.0 for
            // ukupno and procenat.
            if (tippreg == "3")
            {
                sql1 = " SELECT anal.analsk idprod, anal.sifra sifprod, anal.naziv nazprod, cast(racun.datumvreme as date) dat, sredplac.sifra sifsredpl, sredplac.naziv nazsredpl, " +
                                                "(sum(placporac.iznos)) pazar, 0.0 ukupno, 0.0 procenat   " +
                                                "FROM dba.sredplac JOIN dba.placporac on sredplac.sredplacsk=placporac.sredplacsk JOIN dba.racun on placporac.racunsk=racun.racunsk " +
                                                "JOIN dba.kasa on racun.kasask=kasa.kasask JOIN dba.anal ON kasa.komsk=anal.komsk " +
                                                "WHERE racun.stanje='3'  and " +
                								"( not exists(select 1 from dba.racun rackon where rackon.vrsta='P' and rackon.status='R' and rackon.poracunu=racun.racunsk " +
                								"and racun.vrsta='A' and racun.status='P') ) and ( not (racun.vrsta='P' and racun.status='P' and racun.buyerid='10:" + regbroj + "' and racun.poracunu is null) " +
                                                "and not (racun.vrsta='A' and racun.status='P' and (racun.buyerid='10:" + regbroj + "' or exists(select 1 from dba.racun ref where racun.racunsk=ref.poracunu and ref.buyerid='10:" + regbroj + "'))) " +
                                                "and not (racun.vrsta='A' and racun.status='R' and exists(select 1 from dba.racun ref where racun.racunsk=ref.poracunu and ref.buyerid='10:" + regbroj + "')) " +
                                                "and not (racun.vrsta='P' and racun.status='P' and exists(select 1 from dba.racun ref where ref.racunsk=racun.poracunu and ref.vrsta='P' and ref.status='P')) " +
                                                "and not (racun.vrsta='P' and racun.status='P' and exists(select 1 from dba.racun ref where racun.racunsk=ref.poracunu and ref.vrsta='P' and ref.status='P')) ) ";

                group1 = " GROUP BY anal.analsk, anal.sifra, anal.naziv, dat, sredplac.sifra, sredplac.naziv, kasa.komsk "; 

                sql2 = " SELECT anal.analsk idprod, anal.sifra sifprod, anal.naziv nazprod, operdok.datum dat, '(virman)' sifsredpl, '(virman)' nazsredpl, " +
                                                "sum(stavkafindok.potparval) pazar, 0.0 ukupno, 0.0 procenat " +
                                                "FROM dba.operdok JOIN dba.vrstadok on operdok.vrstadoksk=vrstadok.vrstadoksk JOIN dba.tipdok on tipdok.tipdoksk=vrstadok.tipdoksk, " +
                                                "dba.anal, dba.stavkafindok  " +
                                                "WHERE tipdok.sifra='PRFAKT' and operdok.operdoksk=stavkafindok.operdoksk and anal.analsk=operdok.kreator and " +
                                                "not exists(select 1 from dba.racunpooperdok where racunpooperdok.operdoksk=operdok.operdoksk)";

                group2 = " GROUP BY anal.analsk, anal.sifra, anal.naziv, dat, sifsredpl, nazsredpl ";
            }

            // Each filter writes the same fragment into both stm1 and stm3 but stores its value
            // only once in stmPar; the loop near the end supplies that value for each half.
            if (datumod != "") 
            {
                stm1 = stm1 + " and Dat >= cast(? as date)";
                stm3 = stm3 + " and Dat >= cast(? as date)";
                stmPar.Parameters.AddWithValue("datumod", datumod);
            }
            if (datumdo != "")
            {
                stm1 = stm1 + " and Dat <= cast(? as date)";
                stm3 = stm3 + " and Dat <= cast(? as date)";
                stmPar.Parameters.AddWithValue("datumdo", datumdo);
            }
            
            if (sifprod != "") {
                // Same wildcard rule as elsewhere: "%AB" is sent as "%AB%", and a value without %
                // at either end is matched exactly.
                if(sifprod[0].ToString() == "%" || sifprod[sifprod.Length - 1].ToString() == "%") 
                {
                    stm1 = stm1 + " and anal.sifra like ?";
                    stm3 = stm3 + " and anal.sifra like ?";
                    stmPar.Parameters.AddWithValue("sifprod", sifprod + "%");
                }
                else
                {
                    stm1 = stm1 + " and anal.sifra = ?";
                    stm3 = stm3 + " and anal.sifra = ?";
                    stmPar.Parameters.AddWithValue("sifprod", sifprod);
                }
            }
            
            if (nazprod != "") {
                if(nazprod[0].ToString() == "%" || nazprod[nazprod.Length - 1].ToString() == "%") 
                {
                    stm1 = stm1 + " and anal.naziv like ?";
                    stm3 = stm3 + " and anal.naziv like ?";
                    stmPar.Parameters.AddWithValue("nazprod", nazprod + "%");
                }
                else
                {
                    stm1 = stm1 + " and anal.naziv = ?";
                    stm3 = stm3 + " and anal.naziv = ?";
                    stmPar.Parameters.AddWithValue("nazprod", nazprod);
                }
            }     
            
            if (iznosod != "") 
            {
                // The first amount bound opens the clause with " HAVING " and the second joins
                // with " and ", so passing both gives "HAVING pazar >= ... and pazar <= ..." in
                // each half, with values cast to decimal(30,2).
                if (having1 != "") having1 = having1 + " and "; else having1 = " HAVING ";
                having1 = having1 + "pazar >= cast(? as decimal(30,2))";
                if (having2 != "") having2 = having2 + " and "; else having2 = " HAVING ";
                having2 = having2 + "pazar >= cast(? as decimal(30,2))";
                havingPar.Parameters.AddWithValue("iznosod", iznosod);
            }
            if (iznosdo != "")
            {
                if (having1 != "") having1 = having1 + " and "; else having1 = " HAVING ";
                having1 = having1 + "pazar <= cast(? as decimal(30,2))";
                if (having2 != "") having2 = having2 + " and "; else having2 = " HAVING ";
                having2 = having2 + "pazar <= cast(? as decimal(30,2))";
                havingPar.Parameters.AddWithValue("iznosdo", iznosdo);
            }
            if (sifsredplac != "") 
            {
                // The payment-method code is added to both halves like the other shared filters,
                // with one value in stmPar.
                stm1 = stm1 + " and sredplac.sifra = ?"; 
                stm3 = stm3 + " and sredplac.sifra = ?"; 
                stmPar.Parameters.AddWithValue("sifsredplac", sifsredplac);
            }
            // vrstefa goes only into the second half and is written raw inside IN (...); it adds
            // no placeholder, so the shared value list stays aligned as long as it contains no ?.
            if (vrstefa != "") stm3 = stm3 + " and vrstadok.brojbpref in (" + vrstefa + ")";
            if (uslov != "") 
            {
                // uslov is written raw into both halves and adds no value.
                stm1 = stm1 + " and (" + uslov + ")";
                stm3 = stm3 + " and (" + uslov + ")";
            }

            if (stm1 != "") sql1 += stm1;
            if (stm3 != "") sql2 += stm3;

            sql = sql1;
            // Final layout: first SELECT, its GROUP BY and HAVING, UNION ALL, second SELECT, its
            // GROUP BY and HAVING, then ORDER BY dat, nazprod, sifsredpl; this order fixes where
            // each ? lands.
            sql = sql + group1 + having1 + " UNION ALL " + sql2 + group2 + having2 + " ORDER BY dat, nazprod, sifsredpl ;";

            DBData.UpisiUDBLog(dbConn, sql);
            // vrednosti idu redom kojim su ? u naredbi: uslovi i having prvog dela, pa isto za drugi deo
            OdbcCommand command = new OdbcCommand(sql, dbConn);
            // Two passes, because both halves carry the same placeholders in the same order; with
            // a start date and iznosod given, the bound sequence is datumod, iznosod, datumod,
            // iznosod.
            for (int deo = 0; deo < 2; deo++)
            {
                foreach (OdbcParameter p in stmPar.Parameters) command.Parameters.AddWithValue(p.ParameterName, p.Value);
                foreach (OdbcParameter p in havingPar.Parameters) command.Parameters.AddWithValue(p.ParameterName, p.Value);
            }
            DataSet res = DBData.UzmiDataSet(command);
            return res;
        }


        /// <summary>
        /// Returns stavkafindok rows with sifratipdok 'FOKIF' and tipzaduzenja 'A' whose linked 'S'
        /// amounts do not yet reach potparval, with optional filters on the komitent and the
        /// document date.
        /// </summary>
        public static DataSet NezatvoreniAvansiKomitenta(OdbcConnection dbConn, string ID = "", string analID = "", string sifra = "", string naziv = "", string datumod = "", string datumdo = "", string uslov = "")
        {
            
            string sql;

            // Stornirano sums the iznos of stavkafindok_stavkafindok links with veza 'S' where
            // this row is the parent, or 0 when there are none; an Iznos of 1000 with 400 reversed
            // is listed, while one with 1000 reversed is not.
            sql = @"select (select anal.komsk from dba.anal where anal.analsk=stavkafindok.komitentkljuc) IDKom, stavkafindok.komitentkljuc analIDKom, 
                           (select anal.sifra from dba.anal where anal.analsk=stavkafindok.komitentkljuc) SifraKom, 
                           stavkafindok.komitentime NazivKom, stavkafindok.brojb BrojDok, stavkafindok.datum DatumDok, 
                           stavkafindok.datumzad DatumZad, stavkafindok.valutap ValutaP, 
                           (select valuta.oznaka from dba.valuta where valuta.valutask=stavkafindok.valutask) Valuta, 
                           stavkafindok.potparval Iznos, 
                           coalesce((select sum(iznos) from dba.stavkafindok_stavkafindok where stavkafindok.stavkafindoksk=stavkafindok_stavkafindok.roditeljsk 
						   and stavkafindok_stavkafindok.veza='S'),0) Stornirano
                           from dba.stavkafindok key join dba.vrstadok 
                           where sifratipdok='FOKIF' and tipzaduzenja='A' and stornirano < potparval";

            string stm = "";
            OdbcCommand command = new OdbcCommand();
            // ID filters on the kom key and analID on the anal key; sifra and naziv follow the
            // same LIKE rule as the other wildcard filters.
            if (ID != "") { stm = stm + " and IDKom=?"; command.Parameters.AddWithValue("ID", ID); }
            if (analID != "") { stm = stm + " and analIDKom=?"; command.Parameters.AddWithValue("analID", analID); }
            if (sifra != "") {
                if(sifra[0].ToString() == "%" || sifra[sifra.Length - 1].ToString() == "%")
                    { stm = stm + " and SifraKom like ?"; command.Parameters.AddWithValue("sifra", sifra + "%"); }
                else
                    { stm = stm + " and SifraKom = ?"; command.Parameters.AddWithValue("sifra", sifra); }
            }
            if (naziv != "") {
                if (naziv[0].ToString() == "%" || naziv[naziv.Length - 1].ToString() == "%")
                    { stm = stm + " and NazivKom like ?"; command.Parameters.AddWithValue("naziv", naziv + "%"); }
                else
                    { stm = stm + " and NazivKom = ?"; command.Parameters.AddWithValue("naziv", naziv); }
            }
            if (datumod != "") { stm = stm + " and DatumDok >= cast(? as date)"; command.Parameters.AddWithValue("datumod", datumod); }
            if (datumdo != "") { stm = stm + " and DatumDok <= cast(? as date)"; command.Parameters.AddWithValue("datumdo", datumdo); }
            if (uslov != "") stm = stm + " and (" + uslov + ")";

            sql = sql + stm + ";";

            DBData.UpisiUDBLog(dbConn, sql);
            command.CommandText = sql;
            command.Connection = dbConn;
            DataSet res = DBData.UzmiDataSet(command);
            return res;
        }


        /// <summary>
        /// Lists distinct parent items linked through stavkafindok_stavkafindok with veza 'A' or
        /// 'S' whose vrstadok has tipzaduzenja 'A' or 'S'; Stornirano here is the iznos of that
        /// particular link.
        /// </summary>
        public static DataSet AvansiFakture(OdbcConnection dbConn, string IDDok = "")
        {
            string sql = @"select distinct s.stavkafindoksk IDAvansa, s.brojb BrojAvansa, 
                                vr.brojbpref PrefiksVrste, v.vdok NazivVrste, 
                                (select anal.komsk from dba.anal where anal.analsk=v.KomitentSK) IDKomitenta, 
                                v.KomitentNaziv NazivKomitenta, s.datum DatumAvansa, v.ValutaOznaka Valuta, v.StavIznos Iznos, ss.Iznos Stornirano, 
                                s.dpo DatumPrometa, s.Sadrzaj Sadrzaj, v.OrgJedNaziv NazivOrgJed 
                                from dba.V_FOZad v join dba.stavkafindok s on v.stavkafindoksk=s.stavkafindoksk join dba.vrstadok vr 
                                on vr.vrstadoksk=s.vrstadoksk join dba.stavkafindok_stavkafindok ss on s.stavkafindoksk=ss.roditeljsk 
                                where s.findoksk in (2,5,8,11) and vr.tipzaduzenja in ('A','S') and ss.veza in ('A','S') ";

            string stm = "";
            OdbcCommand command = new OdbcCommand();
            // IDDok is matched against ss.detesk, so a given child item returns the parents linked
            // to it; without it, every qualifying link is listed.
            if (IDDok != "") { stm = stm + " and ss.detesk = ?"; command.Parameters.AddWithValue("IDDok", IDDok); }

            if (stm != "") sql += stm;
            

            DBData.UpisiUDBLog(dbConn, sql);
            command.CommandText = sql;
            command.Connection = dbConn;
            DataSet res = DBData.UzmiDataSet(command);
            return res;
        }


        /// <summary>
        /// Lists the analytic entries attached to items through stavkafindok_anal, with the name of
        /// each entry's vrstaanal; either filter may be used alone, and both empty return every
        /// attachment.
        /// </summary>
        public static DataSet DajAnalStavFD(OdbcConnection dbConn, string StavkaFinDokSK = "", string OperDokSK = "")
        {
            string sql = @"select sfd.stavkafindoksk stavkafindoksk, sfd.operdoksk operdoksk, va.naziv NazivVrsteAnalitike, 
                                a.sifra SifraAnalitike, a.naziv NazivAnalitike 
                                from dba.stavkafindok sfd key join dba.stavkafindok_anal sfda key join dba.anal a key join dba.vrstaanal va 
                                where 1=1 ";

            string stm = "";
            OdbcCommand command = new OdbcCommand();
            if (StavkaFinDokSK != "") { stm = stm + " and sfd.stavkafindoksk = ?"; command.Parameters.AddWithValue("StavkaFinDokSK", StavkaFinDokSK); }
            if (OperDokSK != "") { stm = stm + " and sfd.OperDokSK = ?"; command.Parameters.AddWithValue("OperDokSK", OperDokSK); }

            if (stm != "") sql += stm;
   
            DBData.UpisiUDBLog(dbConn, sql);
            command.CommandText = sql;
            command.Connection = dbConn;
            DataSet res = DBData.UzmiDataSet(command);
            return res;
        }
    }
}
