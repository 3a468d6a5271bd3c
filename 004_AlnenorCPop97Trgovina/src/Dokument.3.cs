/*
 * Builds SQL text for stored functions, procedures and queries on documents, their items, raster
 * rows (kolstavke with up to three osobina/vrednost pairs and a quantity) and stocktake items, and
 * runs it on an ODBC connection the caller owns. Text arguments are embedded as quoted literals,
 * almost all after Navodnici has doubled their backslashes and single quotes. Every method that
 * runs SQL hands the exact text to DBData.UpisiUDBLog before executing it. Read methods return the
 * DataSet from DBData.UzmiDataSet. Write methods first let DBData.ProveriInsDelUpd veto the text
 * or arguments, then mostly run it inside a transaction begun on the connection, returning either
 * the database result or the message from DBConnection.ObradiGresku in the same string.
 */
using System;
using System.Data;
using System.Data.Odbc;

using Alnenor.MIVORIA.DBService;

namespace Alnenor.CPop97.Trgovina
{
  public partial class Dokument
  {

    /// <summary>
    /// Makes a value fit between single quotes in the generated SQL by doubling every backslash and
    /// every single quote, so a'b\c becomes a''b\\c. A null is returned unchanged, and C# string
    /// concatenation then renders it as nothing, so the SQL receives ''.
    /// </summary>
    private static string Navodnici(string vrednost)
    {
      return vrednost == null ? vrednost : vrednost.Replace("\\", "\\\\").Replace("'", "''");
    }

    /// <summary>
    /// Calls SP_WSDajZagZahZaServis with 21 arguments and returns its result set. The arguments are
    /// positional, so the C# parameter order must match the procedure's argument order, and
    /// inserting or moving a parameter shifts every later value. Arguments left at the default ""
    /// reach the procedure as empty strings, not NULL.
    /// </summary>
    public static DataSet DajZagZahZaServis(OdbcConnection dbConn, string kljucdok = "", string brojdokb = "", string vrsta = "", string datum = "", string kom = "",
                                                    string mag = "", string kre = "", string valuta = "", string cbf = "", string prokmag = "", 
                                                    string zavrsen = "", string primljeno = "", string prioritet = "", string paritet = "",
                                                    string mestoisporuke = "", string adresaisporuke = "", string telkomitenta = "",
                                                    string licepodnzaht = "", string orgjedkom = "", string zahtevprimio = "", string licezakontakt = ""
                                                   )
    { 
      string sqlScript;
      DataSet ds;
      
      sqlScript = "call dba.SP_WSDajZagZahZaServis('"+Navodnici(kljucdok)+"','"+Navodnici(brojdokb)+"','"+Navodnici(vrsta)+"','"+Navodnici(datum)+"','"+Navodnici(kom)+"','"+Navodnici(mag)+"','"
			                                       +Navodnici(kre)+"','"+Navodnici(valuta)+"','"+Navodnici(cbf)+"','"+Navodnici(prokmag)+"','"
                                             +Navodnici(zavrsen)+"','"+Navodnici(primljeno)+"','"+Navodnici(prioritet)+"','"+Navodnici(paritet)+"','"
                                             +Navodnici(mestoisporuke)+"','"+Navodnici(adresaisporuke)+"','"+Navodnici(telkomitenta)+"','"
                                             +Navodnici(licepodnzaht)+"','"+Navodnici(orgjedkom)+"','"+Navodnici(zahtevprimio)+"','"+Navodnici(licezakontakt)
                                             +"');";
      // Logging comes before UzmiDataSet, so the logged text is exactly what runs, even if
      // execution then fails.
      DBData.UpisiUDBLog(dbConn, sqlScript);   
      ds = DBData.UzmiDataSet(dbConn, sqlScript);

      return ds;
    } //DajZagZahZaServis


    /// <summary>
    /// Returns the row for one document item, matched on idstav. The row holds the warehouse code,
    /// the article type, code and name, the tariff code, quantities, prices, discount, entry links,
    /// the note and the shelf position. These are resolved through key joins from tipdok down to
    /// artikal and through correlated subqueries.
    /// </summary>
    public static DataSet PodaciStavkeDokumenta(OdbcConnection dbConn, string idstav = "")
    {
      string sqlScript;
      DataSet ds;

      // Two columns depend on the row. For a document type coded INPOPISMAG the quantity is
      // stanjez, otherwise it is kol. When dugpotr is 'D' the discount is rabatd, otherwise
      // rabatk. KontrolniBroj falls back to the item's own number when SF_KontrolniBrojStavke
      // yields null. pozicija stays null if the article has no artumag row for that warehouse.
      sqlScript = @"select (select anal.sifra from dba.anal where anal.analsk=stavkaoperdok.magacin) magacin, artikal.tip artusl, artikal.sifra sifartusl,
                                  artikal.naziv nazartusl, (select grupadazb.sifra from dba.grupadazb where grupadazb.grupadazbsk=stavkaoperdok.grupadazbsk) tarifa,
                                  if tipdok.sifra='INPOPISMAG' then stavkaoperdok.stanjez else stavkaoperdok.kol endif kolicina, stavkaoperdok.kolpor porucenakol, 
                                  stavkaoperdok.cenanab nabcena, stavkaoperdok.vpcena vpcena, stavkaoperdok.mpcena mpcena, 
                                  if stavkaoperdok.dugpotr='D' then stavkaoperdok.rabatd else stavkaoperdok.rabatk endif popust, 
                                  SF_KontrolniBrojDokStavke2( StavkaOperDok.StavkaJePoUlazu, StavkaOperDok.KontrolniBroj ) DokUlaza, 
                                  stavkaoperdok.stavkajepoulazu StavkaUlaza, coalesce( SF_KontrolniBrojStavke( StavkaOperDok.StavkaJePoUlazu ),StavkaOperDok.KontrolniBroj) KontrolniBroj, 
                                  stavkaoperdok.opis napomena, (select artumag.pozicija from dba.artumag key join dba.kom join dba.anal on kom.komsk=anal.komsk
                                  where artumag.artikalsk=stavkaoperdok.artikalsk and anal.analsk=stavkaoperdok.magacin) pozicija 
                                  from dba.tipdok key join dba.vrstadok key join dba.operdok key join dba.stavkaoperdok key join dba.artikal where stavkaoperdok.stavkaoperdoksk = '"+Navodnici(idstav)+"';";
      
      DBData.UpisiUDBLog(dbConn, sqlScript);              
      
      ds = DBData.UzmiDataSet(dbConn, sqlScript);

      return ds;
    } //PodaciStavkeDokumenta

    /// <summary>
    /// Stocktake counterpart of PodaciStavkeDokumenta. Instead of one quantity it returns the five
    /// stanje columns (z, r, c, b, f) as separate kolicina columns, and it takes the entry link and
    /// control number from popispoulazu rather than from the item itself.
    /// </summary>
    public static DataSet PodaciStavkePopisa(OdbcConnection dbConn, string idstav = "")
    {
       string sqlScript;
      DataSet ds;

      // The left outer join keeps an item that has no popispoulazu row, leaving DokUlaza,
      // StavkaUlaza and KontrolniBroj null. An item with several popispoulazu rows yields one
      // output row per entry. A control number 123 comes back as KB:123, while an empty one gives
      // null instead of a bare KB: prefix.
      sqlScript = @"select (select anal.sifra from dba.anal where anal.analsk=stavkaoperdok.magacin) magacin, artikal.tip artusl, artikal.sifra sifartusl,
                                artikal.naziv nazartusl, (select grupadazb.sifra from dba.grupadazb where grupadazb.grupadazbsk=stavkaoperdok.grupadazbsk) tarifa,
                                stavkaoperdok.stanjez kolicinaz, stavkaoperdok.stanjer kolicinar, stavkaoperdok.stanjec kolicinac, stavkaoperdok.stanjeb kolicinab, 
                                stavkaoperdok.stanjef kolicinaf, stavkaoperdok.kolpor porucenakol, 
                                stavkaoperdok.cenanab nabcena, stavkaoperdok.vpcena vpcena, stavkaoperdok.mpcena mpcena, 
                                if stavkaoperdok.dugpotr='D' then stavkaoperdok.rabatd else stavkaoperdok.rabatk endif popust,
                                SF_KontrolniBrojDokStavke2(popispoulazu.PoUlazu, popispoulazu.KontrolniBroj) DokUlaza, 
                                popispoulazu.PoUlazu StavkaUlaza, (if string(popispoulazu.KontrolniBroj, '') <> '' then 'KB:' || popispoulazu.KontrolniBroj else null endif ) KontrolniBroj, 
                                stavkaoperdok.opis napomena, (select artumag.pozicija from dba.artumag key join dba.kom join dba.anal on kom.komsk=anal.komsk
                                where artumag.artikalsk=stavkaoperdok.artikalsk and anal.analsk=stavkaoperdok.magacin) pozicija 
                                from dba.tipdok key join dba.vrstadok key join dba.operdok key join dba.stavkaoperdok key join dba.artikal 
                                left outer join dba.popispoulazu on popispoulazu.stavkaoperdoksk=stavkaoperdok.stavkaoperdoksk 
                                where stavkaoperdok.stavkaoperdoksk = '"+Navodnici(idstav)+"';";
      
      DBData.UpisiUDBLog(dbConn, sqlScript);              
      
      ds = DBData.UzmiDataSet(dbConn, sqlScript);

      return ds;
    } //PodaciStavkePopisa

    //---------------------------
    public static string IzbaciStavDok(OdbcConnection dbConn, string kljucstav = "")
    {
      // Runs sf_wsizbacistavdok on one item key and returns the function's value as text. On any
      // exception it returns the ObradiGresku message instead, so callers get a result or an error
      // in the same string.
      string sqlScript;
      
      // Selecting the function from sys.dummy produces its return value as the single cell that
      // ExecuteScalar reads.
      sqlScript = "select sf_wsizbacistavdok('"+Navodnici(kljucstav)+"') from sys.dummy;";  

      DBData.UpisiUDBLog(dbConn, sqlScript);
      
      object rowsAffected = null;
      
      // The veto is checked on the whole built script, after logging. A vetoed call returns the
      // fixed message without opening a transaction or executing anything.
      bool isRestricted = DBData.ProveriInsDelUpd(sqlScript);
      
      if (isRestricted)       
             return "Nedozvoljeni argumenti !!!";

      OdbcCommand Command = new  OdbcCommand(sqlScript); 
      Command.Connection = dbConn;
      // The transaction is begun on the caller's connection and attached to the command. Both the
      // success path and the catch end it, by Commit or Rollback, before returning.
      Command.Transaction = dbConn.BeginTransaction();
      
      try
      {        
        rowsAffected =  Command.ExecuteScalar();
        // A null scalar makes ToString throw. That sends control to the catch, so the work is
        // rolled back instead of committed.
        kljucstav = rowsAffected.ToString();
        Command.Transaction.Commit();
      } 
    	catch (Exception greska)
      {
        // ObradiGresku is called while the transaction is still open. Its text replaces the key
        // parameter as the method's return value.
        kljucstav = DBConnection.ObradiGresku(dbConn, greska);
		    Command.Transaction.Rollback();
      }

      return kljucstav;
    } //IzbaciStavDok

    //---
    public static string FormirajStavkePorezaDok(OdbcConnection dbConn, string kljucstav = "", string kljucdok = "")
    {
      // Calls sp_formirajstavkeporezadok with an item key and a document key through
      // DBData.UzmiScalar, without opening a transaction here. Success returns an empty string and
      // failure returns the ObradiGresku text, so an empty result is the only success signal. The
      // procedure's own output is not passed back.
      string sqlScript, greska;
      object rowsAffected = null;

      sqlScript = "call dba.sp_formirajstavkeporezadok('"+Navodnici(kljucstav)+"','"+Navodnici(kljucdok)+"');";

      DBData.UpisiUDBLog(dbConn, sqlScript);

      greska = "";
      // A veto returns the fixed message before anything runs. Unlike the scalar writers, there is
      // no transaction to roll back at this point.
      if (DBData.ProveriInsDelUpd(sqlScript))
             return "Nedozvoljeni argumenti !!!";

      try
      {        
        rowsAffected =  DBData.UzmiScalar(dbConn, sqlScript);
        // kljucstav is reused to hold the result. On success it becomes greska, which is still the
        // empty string set above.
        kljucstav = greska;
      } 
    	catch (Exception Greska)
      {
        greska = DBConnection.ObradiGresku(dbConn, Greska);
        kljucstav = greska;
      }

      return kljucstav;      
    } //FormirajStavkePorezaDok()

    //---
    //Azuriranje rastera plan liste
    public static string UbaciStavIRasterPListe(OdbcConnection dbConn, string kljucdok = "", string magacin = "", string artusl = "", string sifartusl = "", string nazartusl = "", string tarifa = "", 
                                       string kolicina = "", string poruceno = "", string nabcena ="", string vpcena = "", string mpcena = "", string popust = "", string poulazu = "", string kb = "", string napomena = "",
                                       string o1 = "", string v1 = "", string o2 = "", string v2 = "", string o3 = "", string v3 = "")
    {
      // Passes 21 values to sf_wsubacistavirastpliste in this order: the document key, the
      // fourteen item fields from magacin to napomena, then three osobina/vrednost pairs. Unused
      // pairs go as empty strings. It returns the function's value as text after commit, or the
      // error text after rollback.
      string kljucstav = string.Empty;       
      object rowsAffected = null;     
      
      string sqlScript = "select sf_wsubacistavirastpliste('"+Navodnici(kljucdok)+"', '"+Navodnici(magacin)+"', '"+Navodnici(artusl)+"', '"+Navodnici(sifartusl)+"', '"+Navodnici(nazartusl)+"', '"+Navodnici(tarifa)+"', '"
                          +Navodnici(kolicina)+"', '"+Navodnici(poruceno)+"', '"+Navodnici(nabcena)+"', '"+Navodnici(vpcena)+"', '"+Navodnici(mpcena)+"', '"+Navodnici(popust)+"', '"+Navodnici(poulazu)+"', '"+Navodnici(kb)+"', '"+Navodnici(napomena)+"', '"
                          +Navodnici(o1)+"', '"+Navodnici(v1)+"', '"+Navodnici(o2)+"', '"+Navodnici(v2)+"', '"+Navodnici(o3)+"', '"+Navodnici(v3)+"') from sys.dummy;"; 

      DBData.UpisiUDBLog(dbConn, sqlScript);
      bool isRestricted = DBData.ProveriInsDelUpd(sqlScript);
      
      if (isRestricted)       
             return "Nedozvoljeni argumenti !!!";

      OdbcCommand Command = new  OdbcCommand(sqlScript); 
      Command.Connection = dbConn;
      Command.Transaction = dbConn.BeginTransaction();
      
      try
      {        
        rowsAffected =  Command.ExecuteScalar();
        // The value is converted before Commit, so a null result is rolled back rather than
        // committed.
        kljucstav = rowsAffected.ToString();
        Command.Transaction.Commit();
      } 
    	catch (Exception greska)
      {
        kljucstav = DBConnection.ObradiGresku(dbConn, greska);
		    Command.Transaction.Rollback();
      }

      return kljucstav;
    } //UbaciStavIRasterPListe

    /// <summary>
    /// Sends seven values positionally to sf_wsubacistavpredpolotu: vrstapred, datum, magacin,
    /// sifartusl, nazartusl, kolicina and lot. No document or item key is passed. It returns the
    /// function's value as text, or the ObradiGresku message after a rollback.
    /// </summary>
    public static string UbaciStavPredPoLotu(OdbcConnection dbConn, string vrstapred = "", string datum = "", string magacin = "", string sifartusl = "", 
                                
                                string nazartusl = "", string kolicina = "", string lot = "")
    {
      string kljucstav = string.Empty;       
      object rowsAffected = null;     
      
      string sqlScript = "select sf_wsubacistavpredpolotu('"+Navodnici(vrstapred)+"', '"+Navodnici(datum)+"', '"+Navodnici(magacin)+"', '"+Navodnici(sifartusl)+"', '"
                          +Navodnici(nazartusl)+"', '"+Navodnici(kolicina)+"', '"+Navodnici(lot)+"') from sys.dummy;"; 

      DBData.UpisiUDBLog(dbConn, sqlScript);
      bool isRestricted = DBData.ProveriInsDelUpd(sqlScript);
      
      if (isRestricted)       
             return "Nedozvoljeni argumenti !!!";

      OdbcCommand Command = new  OdbcCommand(sqlScript); 
      Command.Connection = dbConn;
      Command.Transaction = dbConn.BeginTransaction();
      
      try
      {        
        rowsAffected =  Command.ExecuteScalar();
        kljucstav = rowsAffected.ToString();
        Command.Transaction.Commit();
      } 
    	catch (Exception greska)
      {
        kljucstav = DBConnection.ObradiGresku(dbConn, greska);
		    Command.Transaction.Rollback();
      }

      return kljucstav;
    } //UbaciStavPredPoLotu()

    //AzurStavIraster plan liste
    public static string AzurStavIRasterPListe(OdbcConnection dbConn, string kljucstav = "", string magacin = "", string artusl = "", string sifartusl = "", string nazartusl = "", string tarifa = "", 
                                       string kolicina = "", string poruceno = "", string nabcena ="", string vpcena = "", string mpcena = "", string popust = "", 
                                       string poulazu = "", string kb = "", string napomena = "", string kljucstavrastera = "", string o1 = "", string v1 = "", 
                                       string o2 = "", string v2 = "", string o3 = "", string v3 = "")
    {
      // Update counterpart of UbaciStavIRasterPListe. It starts from an item key instead of a
      // document key and sends 22 values, with kljucstavrastera placed between napomena and the
      // first osobina/vrednost pair. Placing it anywhere else would shift every later argument.
      string sqlScript;      
      object rowsAffected = null;     
       
      sqlScript = "select sf_wsazurstavirastpliste('"+Navodnici(kljucstav)+"', '"+Navodnici(magacin)+"', '"+Navodnici(artusl)+"', '"+Navodnici(sifartusl)+"', '"+Navodnici(nazartusl)+"', '"+Navodnici(tarifa)+"', '"
                          +Navodnici(kolicina)+"', '"+Navodnici(poruceno)+"', '"+Navodnici(nabcena)+"', '"+Navodnici(vpcena)+"', '"+Navodnici(mpcena)+"', '"+Navodnici(popust)+"', '"+Navodnici(poulazu)+"', '"+Navodnici(kb)+"', '"+Navodnici(napomena)+"', '"
                          +Navodnici(kljucstavrastera)+"', '"+Navodnici(o1)+"', '"+Navodnici(v1)+"', '"+Navodnici(o2)+"', '"+Navodnici(v2)+"', '"+Navodnici(o3)+"', '"+Navodnici(v3)+"') from sys.dummy;" ;    	    

      DBData.UpisiUDBLog(dbConn, sqlScript);   
      bool isRestricted = DBData.ProveriInsDelUpd(sqlScript);
      
      if (isRestricted)       
             return "Nedozvoljeni argumenti !!!";

      OdbcCommand Command = new  OdbcCommand(sqlScript); 
      Command.Connection = dbConn;
      Command.Transaction = dbConn.BeginTransaction();
      
      try
      {        
        rowsAffected =  Command.ExecuteScalar();
        // The incoming key is overwritten with the function's return value. The caller therefore
        // gets what the function returned, not necessarily the key it passed in.
        kljucstav = rowsAffected.ToString();
        Command.Transaction.Commit();
      } 
    	catch (Exception greska)
      {
        kljucstav = DBConnection.ObradiGresku(dbConn, greska);
		    Command.Transaction.Rollback();
      }

      return kljucstav;
    } //AzurStavIraster()

    //-----------------------
    //Raster
    public static string UbaciStavRastera(OdbcConnection dbConn, string kljucstav = "", string osobina1 = "", string vrednost1 = "", string osobina2 = "", string vrednost2 = "",
                                        string osobina3 = "", string vrednost3 = "", string kolicina = "")
    {
      // Adds a raster row under item kljucstav through sf_wsubacistavrastera. It sends eight
      // values: three osobina/vrednost pairs and a quantity, with omitted pairs as empty strings.
      // It returns the function's value as text, or the error text after rollback.
      string kljucstavrast = string.Empty;      
      object rowsAffected = null;     
      
      string sqlScript = "select sf_wsubacistavrastera('"+Navodnici(kljucstav)+"', '"+Navodnici(osobina1)+"', '"+Navodnici(vrednost1)+"', '"+Navodnici(osobina2)+"', '"+Navodnici(vrednost2)+"', '"+Navodnici(osobina3)+"', '"
                          +Navodnici(vrednost3)+"', '"+Navodnici(kolicina)+"') from sys.dummy;"; 

      DBData.UpisiUDBLog(dbConn, sqlScript);
      bool isRestricted = DBData.ProveriInsDelUpd(sqlScript);
      
      if (isRestricted)       
             return "Nedozvoljeni argumenti !!!";

      OdbcCommand Command = new  OdbcCommand(sqlScript); 
      Command.Connection = dbConn;
      Command.Transaction = dbConn.BeginTransaction();
      
      try
      {        
        rowsAffected =  Command.ExecuteScalar();
        kljucstavrast = rowsAffected.ToString();
        Command.Transaction.Commit();
      } 
    	catch (Exception greska)
      {
        kljucstavrast = DBConnection.ObradiGresku(dbConn, greska);
		    Command.Transaction.Rollback();
      }

      return kljucstavrast;
    } //UbaciStavRast

    /// <summary>
    /// Same shape as UbaciStavRastera, but keyed by the raster row kljucrast and calling
    /// sf_wsazurstavrastera. The parameter that carried the key is reused to hold the returned text
    /// or error.
    /// </summary>
    public static string AzurStavRastera(OdbcConnection dbConn, string kljucrast = "", string osobina1 = "", string vrednost1 = "", string osobina2 = "", string vrednost2 = "",
                                        string osobina3 = "", string vrednost3 = "", string kolicina = "")
    {
      string sqlScript;      
      object rowsAffected = null;     
       
      sqlScript = "select sf_wsazurstavrastera('"+Navodnici(kljucrast)+"', '"+Navodnici(osobina1)+"', '"+Navodnici(vrednost1)+"', '"+Navodnici(osobina2)+"', '"+Navodnici(vrednost2)+"', '"+Navodnici(osobina3)+"', '"
                          +Navodnici(vrednost3)+"', '"+Navodnici(kolicina)+"') from sys.dummy;" ;    	    

      DBData.UpisiUDBLog(dbConn, sqlScript);   
      bool isRestricted = DBData.ProveriInsDelUpd(sqlScript);
      
      if (isRestricted)       
             return "Nedozvoljeni argumenti !!!";

      OdbcCommand Command = new  OdbcCommand(sqlScript); 
      Command.Connection = dbConn;
      Command.Transaction = dbConn.BeginTransaction();
      
      try
      {        
        rowsAffected =  Command.ExecuteScalar();
        kljucrast = rowsAffected.ToString();
        Command.Transaction.Commit();
      } 
    	catch (Exception greska)
      {
        kljucrast = DBConnection.ObradiGresku(dbConn, greska);
		    Command.Transaction.Rollback();
      }

      return kljucrast;
    } //AzurStavRast

    /// <summary>
    /// Raster-row counterpart of IzbaciStavDok: one key goes to sf_wsizbacistavrastera. The result
    /// or error text comes back through the reused key variable.
    /// </summary>
    public static string IzbaciStavRastera(OdbcConnection dbConn, string kljucrast = "")
    {
      string sqlScript;
      
      sqlScript = "select sf_wsizbacistavrastera('"+Navodnici(kljucrast)+"') from sys.dummy;";  

      DBData.UpisiUDBLog(dbConn, sqlScript);
      
      object rowsAffected = null;
      
      bool isRestricted = DBData.ProveriInsDelUpd(sqlScript);
      
      if (isRestricted)       
             return "Nedozvoljeni argumenti !!!";

      OdbcCommand Command = new  OdbcCommand(sqlScript); 
      Command.Connection = dbConn;
      Command.Transaction = dbConn.BeginTransaction();
      
      try
      {        
        rowsAffected =  Command.ExecuteScalar();
        kljucrast = rowsAffected.ToString();
        Command.Transaction.Commit();
      } 
    	catch (Exception greska)
      {
        kljucrast = DBConnection.ObradiGresku(dbConn, greska);
		    Command.Transaction.Rollback();
      }

      return kljucrast;
    } //IzbaciStavRast

    /// <summary>
    /// Lists every raster row of every item of document iddok. Each row is joined to its item's
    /// article for code and name, and gets a barcode from SF_BarkodZaKolStavkuArtikla.
    /// </summary>
    public static DataSet RasterDokumenta(OdbcConnection dbConn, string iddok = "")
    {
      string sqlScript;
      DataSet ds;

      // v1red, v2red and v3red look up the vredosobinegrupeart key for each property/value pair.
      // The order by uses these keys, so rows group by IDStav first and values within a property
      // sort by that key rather than alphabetically. A pair with no matching value row gets null
      // in its vNred column.
      sqlScript = @"select kolstavke.kolstavkesk ID, kolstavke.stavkaoperdoksk IDStav, artikal.sifra sifart, artikal.naziv nazart, 
                                kolstavke.osobina1 o1, kolstavke.vrednost1 v1, kolstavke.osobina2 o2, kolstavke.vrednost2 v2,
                                kolstavke.osobina3 o3, kolstavke.vrednost3 v3, kolstavke.kol kol, SF_BarkodZaKolStavkuArtikla(kolstavke.kolstavkesk) barkodrastera, 
                                (select vredosobinegrupeart.vredosobinegrupeartsk from dba.vredosobinegrupeart where vredosobinegrupeart.osobinagrupeartsk=o1 
                                and vredosobinegrupeart.vrednost=v1) v1red, (select vredosobinegrupeart.vredosobinegrupeartsk from dba.vredosobinegrupeart 
                                where vredosobinegrupeart.osobinagrupeartsk=o2 and vredosobinegrupeart.vrednost=v2) v2red, (select vredosobinegrupeart.vredosobinegrupeartsk 
                                from dba.vredosobinegrupeart where vredosobinegrupeart.osobinagrupeartsk=o3 and vredosobinegrupeart.vrednost=v3) v3red   
                                from dba.kolstavke key join dba.stavkaoperdok key join dba.stavkaoperdok_operdok, dba.artikal 
                                where stavkaoperdok.artikalsk=artikal.artikalsk and stavkaoperdok_operdok.operdoksk = '"+Navodnici(iddok)+"' order by IDStav, o1, v1red, o2, v2red, o3, v3red;";
      
      DBData.UpisiUDBLog(dbConn, sqlScript);              
      
      ds = DBData.UzmiDataSet(dbConn, sqlScript);

      return ds;
    } //RasterDokumenta


    /// <summary>
    /// Single-item version of RasterDokumenta. It filters kolstavke by item key, drops the item and
    /// article columns, and keeps the same v1red/v2red/v3red ordering.
    /// </summary>
    public static DataSet RasterStavkeDokumenta(OdbcConnection dbConn, string idstav = "")
    {
      string sqlScript;
      DataSet ds;

      sqlScript = @"select kolstavke.kolstavkesk ID, kolstavke.osobina1 o1, kolstavke.vrednost1 v1, kolstavke.osobina2 o2, kolstavke.vrednost2 v2,
                                kolstavke.osobina3 o3, kolstavke.vrednost3 v3, kolstavke.kol kol, SF_BarkodZaKolStavkuArtikla(kolstavke.kolstavkesk) barkodrastera, 
                                (select vredosobinegrupeart.vredosobinegrupeartsk from dba.vredosobinegrupeart where vredosobinegrupeart.osobinagrupeartsk=o1 
                                and vredosobinegrupeart.vrednost=v1) v1red, (select vredosobinegrupeart.vredosobinegrupeartsk from dba.vredosobinegrupeart 
                                where vredosobinegrupeart.osobinagrupeartsk=o2 and vredosobinegrupeart.vrednost=v2) v2red, (select vredosobinegrupeart.vredosobinegrupeartsk 
                                from dba.vredosobinegrupeart where vredosobinegrupeart.osobinagrupeartsk=o3 and vredosobinegrupeart.vrednost=v3) v3red 
                                from dba.kolstavke where kolstavke.stavkaoperdoksk = '"+Navodnici(idstav)+"' order by o1, v1red, o2, v2red, o3, v3red;";
      
      DBData.UpisiUDBLog(dbConn, sqlScript);              
      
      ds = DBData.UzmiDataSet(dbConn, sqlScript);

      return ds;
    } //RasterStavkeDokumenta

     /// <summary>
     /// Fetches raster rows by the raster key itself and returns the parent item key as IDStavke.
     /// No ordering keys are computed here.
     /// </summary>
     public static DataSet RasterKolStavkeDokumenta(OdbcConnection dbConn, string idraster = "")
    {
      string sqlScript;
      DataSet ds;

      sqlScript = @"select kolstavke.stavkaoperdoksk IDStavke, kolstavke.osobina1 o1, kolstavke.vrednost1 v1, kolstavke.osobina2 o2, kolstavke.vrednost2 v2,
                                kolstavke.osobina3 o3, kolstavke.vrednost3 v3, kolstavke.kol kol, SF_BarkodZaKolStavkuArtikla(kolstavke.kolstavkesk) barkodrastera  
                                from dba.kolstavke where kolstavke.kolstavkesk = '"+Navodnici(idraster)+"';";
      
      DBData.UpisiUDBLog(dbConn, sqlScript);              
      
      ds = DBData.UzmiDataSet(dbConn, sqlScript);

      return ds;
    } //RasterKolStavkeDokumenta

    //---------
    //Raster stavke popisa
    public static DataSet RasterStavkePopisa(OdbcConnection dbConn, string idstav = "", string zr = "")
    {
      // Returns the raster rows tied to a stocktake item through popispoulazu. The inner join
      // leaves out raster rows without a popispoulazu record.
      string sqlScript;
      DataSet ds;

      // zr is compared in upper case, so R or r reports stanjerasterar as kol and adds the
      // stavkajepoulazu column. Any other value, including the default empty string, reports
      // stanjerasterab plus stanjerasteraf; for example, b 4 and f 1 give kol 5.
      if (zr.ToUpper() == "R")
         sqlScript = @"select stavkaoperdok.stavkajepoulazu, kolstavke.kolstavkesk ID, kolstavke.osobina1 o1, kolstavke.vrednost1 v1, 
                        	kolstavke.osobina2 o2, kolstavke.vrednost2 v2,
                            kolstavke.osobina3 o3, kolstavke.vrednost3 v3, 
                        	kolstavke.stanjerasterar kol, SF_BarkodZaKolStavkuArtikla(kolstavke.kolstavkesk) barkodrastera,
                        	popispoulazu.poulazu poulazu, SF_KontrolniBrojDokStavke2(popispoulazu.PoUlazu, popispoulazu.KontrolniBroj) DokUlaza, 
                            (if string(popispoulazu.KontrolniBroj, '') <> '' then 'KB:' || popispoulazu.KontrolniBroj else null endif ) KontrolniBroj    
                            from dba.kolstavke join dba.popispoulazu on kolstavke.popispoulazusk=popispoulazu.popispoulazusk 
                            where PopisPoUlazu.StavkaOperDokSK = '"+Navodnici(idstav)+"';";
      else
          sqlScript = @"select kolstavke.kolstavkesk ID, kolstavke.osobina1 o1, kolstavke.vrednost1 v1, 
                        	kolstavke.osobina2 o2, kolstavke.vrednost2 v2,
                            kolstavke.osobina3 o3, kolstavke.vrednost3 v3, 
                        	kolstavke.stanjerasterab + kolstavke.stanjerasteraf kol, SF_BarkodZaKolStavkuArtikla(kolstavke.kolstavkesk) barkodrastera,
                        	popispoulazu.poulazu poulazu, SF_KontrolniBrojDokStavke2(popispoulazu.PoUlazu, popispoulazu.KontrolniBroj) DokUlaza, 
                            (if string(popispoulazu.KontrolniBroj, '') <> '' then 'KB:' || popispoulazu.KontrolniBroj else null endif ) KontrolniBroj    
                            from dba.kolstavke join dba.popispoulazu on kolstavke.popispoulazusk=popispoulazu.popispoulazusk 
                            where PopisPoUlazu.StavkaOperDokSK = '"+Navodnici(idstav)+"';";
      
      DBData.UpisiUDBLog(dbConn, sqlScript);              
      
      ds = DBData.UzmiDataSet(dbConn, sqlScript);

      return ds;
    } //RasterStavkePopisa

    /// <summary>
    /// Sets one flag on document ID. Prok is normalized to P or N, and MagKnj picks the column:
    /// exactly M updates ProkMag, any other value updates ProkKnj. Returns USPEŠNO ZAVRŠENO on
    /// success, or the ObradiGresku text.
    /// </summary>
    public static string KnjizenjeOperDok(OdbcConnection dbConn, string ID="", string Prok = "", string MagKnj = "")
    {
      string greska = string.Empty;
      OdbcCommand Command = new OdbcCommand();      
      Command.CommandType = System.Data.CommandType.Text;
      Command.Connection = dbConn;
      // The transaction is opened before the argument checks, so every rejected path below must
      // roll it back before returning.
      Command.Transaction = dbConn.BeginTransaction();

      // Here ProveriInsDelUpd checks each raw argument separately, not the finished statement. A
      // rejected call logs nothing.
      if (DBData.ProveriInsDelUpd(ID) == true) 
      {
         Command.Transaction.Rollback();
         return "Nedozvoljeni argumenti !!!";
      }

      if (DBData.ProveriInsDelUpd(Prok) == true) 
      {
         Command.Transaction.Rollback();
         return "Nedozvoljeni argumenti !!!";
      }

      if (DBData.ProveriInsDelUpd(MagKnj) == true) 
      {
         Command.Transaction.Rollback();
         return "Nedozvoljeni argumenti !!!";
      }

      try
      {
        // Only an exact uppercase P survives, so p, an empty string or any other value becomes N.
        // Prok is then a single letter with no quote to escape, and it is embedded without
        // Navodnici.
        if (Prok != "P") 
           Prok = "N";
       
        if (MagKnj == "M")        
           Command.CommandText = "update dba.OperDok set ProkMag = '" + Prok + "' where OperDokSK = '" + Navodnici(ID) + "';" ;
        else
           Command.CommandText = "update dba.OperDok set ProkKnj = '" + Prok + "' where OperDokSK = '" + Navodnici(ID) + "';" ;          
            
        DBData.UpisiUDBLog(dbConn, Command.CommandText);
        Command.ExecuteNonQuery();
        // The update's row count is ignored, so an ID that matches no row still reports success.
        // The success text is set before Commit; if Commit throws, the catch replaces it with the
        // error text.
        greska = "USPEŠNO ZAVRŠENO";
        Command.Transaction.Commit();

      } 
    	catch (Exception Greska)
      {
        greska = DBConnection.ObradiGresku(dbConn, Greska);			    
 	      Command.Transaction.Rollback();        
      }
      
      return greska;
    } //KnjizenjeOperDok

    /// <summary>
    /// Writes Model and PozivNaBroj onto document ID in a single update. It uses the same
    /// per-argument checks, rollback-on-reject and commit handling as KnjizenjeOperDok. Empty
    /// arguments store empty strings.
    /// </summary>
    public static string PopuniPozivNaBroj(OdbcConnection dbConn, string ID="", string Model = "", string PNB = "")
    {
      string greska = string.Empty;
      OdbcCommand Command = new OdbcCommand();      
      Command.CommandType = System.Data.CommandType.Text;
      Command.Connection = dbConn;
      Command.Transaction = dbConn.BeginTransaction();

      if (DBData.ProveriInsDelUpd(ID) == true) 
      {
         Command.Transaction.Rollback();
         return "Nedozvoljeni argumenti !!!";
      }

      if (DBData.ProveriInsDelUpd(Model) == true) 
      {
         Command.Transaction.Rollback();
         return "Nedozvoljeni argumenti !!!";
      }

      if (DBData.ProveriInsDelUpd(PNB) == true) 
      {
         Command.Transaction.Rollback();
         return "Nedozvoljeni argumenti !!!";
      }

      try
      { 
        Command.CommandText = "update dba.OperDok set Model = '" + Navodnici(Model) + "', PozivNaBroj = '" + Navodnici(PNB) + "' where OperDokSK = '" + Navodnici(ID) + "';" ;        
            
        DBData.UpisiUDBLog(dbConn, Command.CommandText);
        Command.ExecuteNonQuery();
        // As in KnjizenjeOperDok, the update is reported as successful whatever number of rows it
        // touched.
        greska = "USPEŠNO ZAVRŠENO";
        Command.Transaction.Commit();

      } 
    	catch (Exception Greska)
      {
        greska = DBConnection.ObradiGresku(dbConn, Greska);			    
 	      Command.Transaction.Rollback();        
      }
      
      return greska;
    } //PopuniPozivNaBroj

  } //class
}
