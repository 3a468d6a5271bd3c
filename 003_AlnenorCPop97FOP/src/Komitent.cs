/*
 * Reads and writes komitent records and related data: addresses, agents, groups, discounts,
 * customer cards, card sales, employees and their hours, ledger lines, WebQRScan users and
 * notices, and licence dates. Almost every method builds SQL text, logs it with
 * DBData.UpisiUDBLog, then runs it through a DBData helper or an OdbcCommand and returns a DataSet
 * or a string. Readers add only the filters whose arguments are non-empty. Writers pass their
 * values to a database function selected from sys.dummy and return its value, an exception message
 * or a fixed refusal string. Report methods first normalize flags and look up currency keys, then
 * call a stored procedure. No state is kept between calls, the caller supplies each connection,
 * and ODBC binds ? placeholders by position, so values must be added in the order their
 * placeholders appear.
 */
using System;
using System.Data;
using System.Data.Odbc;
using Alnenor.MIVORIA.DBService;
using Alnenor.MIVORIA.TypeService;
using System.Security.Cryptography;
using System.Text;
using System.IO;

namespace Alnenor.CPop97.FOP {
  /// <summary>
  /// Every member is static and the class holds no fields, so calls share nothing but the
  /// connection the caller passes in. Methods that call BeginTransaction need that connection to be
  /// open. The licence methods take a SqlClient connection instead of an ODBC one.
  /// </summary>
  public class Komitent {
    
    /// <summary>
    /// Test helper paired with TestDecrypt. The return value is adata1 after
    /// CryptoService.ConvertUCP (with false) and then Encrypt3DES. adata2 is overwritten with the
    /// 3DES encryption of the whole text of a fixed local file, so whatever the caller passed in
    /// adata2 is ignored. lString is only a holder for the first result.
    /// </summary>
    public static String TestEncrypt(String adata1, ref String adata2) {
      String lString = String.Empty;
      String cUCdata1 = CryptoService.ConvertUCP(adata1, false);    // Konvertujem tekst po D54-S
      String QUidata1 = CryptoService.Encrypt3DES(cUCdata1);                  // Šifriram tekst po D55-S
      lString = QUidata1;
      /* Read file */
      String filePath = @"C:\Radni\Pom\TestCryptoUTF16LE_A.txt";
      String cparam2 = "";
      // Encoding.Unicode reads the file as UTF-16 little-endian. StreamReader consumes a byte
      // order mark if one is present, so only the text reaches Encrypt3DES. A missing file throws
      // out of the method before adata2 is assigned.
      using (StreamReader sr = new StreamReader(filePath, Encoding.Unicode))
      {
          cparam2 = sr.ReadToEnd();
      }
      // adata2 is set only after the file has been read completely, so on any read failure the
      // caller's ref variable keeps its old value.
      adata2 = CryptoService.Encrypt3DES(cparam2);
      return lString;
    }

    /// <summary>
    /// Reverse side of TestEncrypt. It returns adata1 passed through Decrypt3DES alone, with no
    /// further conversion. It also decrypts adata2 and writes the result to a second fixed local
    /// file. The return value does not depend on the file step, but a write failure throws before
    /// the return.
    /// </summary>
    public static String TestDecrypt(String adata1, String adata2) {
      String lString = String.Empty;
      String cDdata1 = adata1;      // Ovde ne treba dekompresija, podaci nisu komprimovani
      String IQdata1 = CryptoService.Decrypt3DES(cDdata1);  // Dekodiram podatke D55-S
      lString = IQdata1;
      String filePath = @"C:\Radni\Pom\TestCryptoUTF16LE_WS.txt";
      String cDdata2 = CryptoService.Decrypt3DES(adata2);
      // append=false truncates any earlier content of the output file. Encoding.Unicode writes
      // UTF-16 little-endian with a byte order mark, the same encoding TestEncrypt reads, so the
      // output file can be compared with the input file byte for byte.
      using (StreamWriter outfile = new StreamWriter(filePath, false, Encoding.Unicode))
      {
          outfile.Write(cDdata2);
      }
      return lString;
    }

    /// <summary>
    /// Returns komitent master data for rows with kom.tip 'E', narrowed by each non-empty argument.
    /// Every argument defaults to empty and an empty argument adds no condition, so a call with no
    /// filters returns every such row. Each filter appends its condition text and its parameter in
    /// the same step. That keeps the ? placeholders and the positional ODBC parameters in the same
    /// order, and any new filter must follow the same pattern.
    /// </summary>
    public static DataSet PodaciKomitenta(System.Data.Odbc.OdbcConnection dbConn, 
      String sifra = "", String naziv = "", String pib="", String ID = "", String email = "", String tel = "", String pf = "", String uslov = "") {
      // Most columns come from per-row scalar subqueries. drzava is the name of the ancestor
      // region, via strpodr, at the lowest nivoh whose tippodr sifra is 'D'. list() joins every
      // contact person's prezime and ime into one string. proizvodjac 1 is shown as 'D', and any
      // other value as 'N'.
      String cmdText = "select kom.komsk ID, (select analsk from dba.anal where anal.komsk=kom.komsk) analID, \r\n                kom.sifra, kom.naziv interninaziv, kom.znaziv zvanicninaziv, kom.postanskibroj, \r\n			    (select podrdrz.naziv from dba.podr podrdrz \r\n			     join dba.strpodr strpodrdrz on strpodrdrz.nadsk = podrdrz.podrsk\r\n			     where strpodrdrz.podsk = kom.podrsk and strpodrdrz.nivoh = \r\n				    (select min(strdrz.nivoh) from dba.tippodr key join dba.podr drz \r\n				     join dba.strpodr strdrz on strdrz.nadsk = drz.podrsk\r\n				     where strdrz.podsk = kom.podrsk and tippodr.sifra = 'D')) drzava, \r\n                (select podr.naziv from dba.podr where podr.podrsk = kom.podrsk) mesto, \r\n                kom.adresa, kom.pfah, kom.pak, kom.tel, kom.fax, kom.email, \r\n                (select list(lice.prezime||' '||lice.ime) from dba.licezakontakt join dba.lice on licezakontakt.licesk=lice.licesk\r\n                where licezakontakt.komsk=kom.komsk) licezakontakt, \r\n                kom.regbroj pib, kom.matbroj, kom.ziror tekuciracun, kom.pravnofizicko, kom.rokplacanjakupcu, \r\n                kom.rabatk rabatkupcu, kom.rabatd rabatdobavljacu, \r\n                (select tipcen.sifra from dba.tipcen where tipcen.tipcensk=kom.tipcenkupca) tipcenovnika,\r\n                kom.nap napomena, kom.kreirano kreirano, (if kom.proizvodjac=1 then 'D' else 'N' endif) proizvodjac, kom.budzetskikorisniksifra \r\n                from dba.kom where kom.tip='E'";
      DataSet komitenti;
      String whereStr = "";
      OdbcCommand command = new OdbcCommand();
      // The base text already ends in a WHERE condition, so every filter begins with ' and'. A
      // filter added in any other form would break the statement.
      if (ID != "") { whereStr = whereStr + " and kom.komsk=?"; command.Parameters.AddWithValue("ID", ID); }
      if (sifra != "") {
        // A value that starts or ends with % switches to LIKE and gets one more % appended: '%AB'
        // becomes '%AB%', and 'AB%' becomes 'AB%%'. Any other value is matched exactly. The empty
        // check before it keeps sifra[0] in range.
        if (sifra[0].ToString() == "%" || sifra[sifra.Length - 1].ToString() == "%") { whereStr = whereStr + " and kom.sifra like ?"; command.Parameters.AddWithValue("sifra", sifra + "%"); }
        else { whereStr = whereStr + " and kom.sifra = ?"; command.Parameters.AddWithValue("sifra", sifra); }
      }
      if (naziv != "") {
        // naziv follows the same LIKE-or-equals rule as sifra. For example, 'Test' matches only
        // the name 'Test', while '%Test' matches any name containing 'Test'.
        if (naziv[0].ToString() == "%" || naziv[naziv.Length-1].ToString() == "%") { whereStr = whereStr + " and kom.naziv like ?"; command.Parameters.AddWithValue("naziv", naziv + "%"); }
        else { whereStr = whereStr + " and kom.naziv = ?"; command.Parameters.AddWithValue("naziv", naziv); }
      }
      // pib is always compared for equality and never switches to LIKE, even when it contains %.
      if (pib != "") { whereStr = whereStr + " and kom.regbroj=?"; command.Parameters.AddWithValue("pib", pib); }
      if (email != "") {
        // email and tel below use the same rule as sifra. For example, 'info%' becomes LIKE
        // 'info%%', and a value with no % matches only itself.
        if (email[0].ToString() == "%" || email[email.Length - 1].ToString() == "%") { whereStr = whereStr + " and kom.email like ?"; command.Parameters.AddWithValue("email", email + "%"); }
        else { whereStr = whereStr + " and kom.email = ?"; command.Parameters.AddWithValue("email", email); }
      }
      if (tel != "") {
        if (tel[0].ToString() == "%" || tel[tel.Length-1].ToString() == "%") { whereStr = whereStr + " and kom.tel like ?"; command.Parameters.AddWithValue("tel", tel + "%"); }
        else { whereStr = whereStr + " and kom.tel = ?"; command.Parameters.AddWithValue("tel", tel); }
      }
      // pf is compared for equality with kom.pravnofizicko, with no normalization of its value.
      if (pf != "") { whereStr = whereStr + " and kom.pravnofizicko=?"; command.Parameters.AddWithValue("pf", pf); }
      // uslov is not bound as a parameter. Its text is placed in parentheses and ANDed after all
      // bound filters, so it must be a complete condition over the query's tables. A ? inside it
      // would add a placeholder with no matching value.
      if (uslov != "") whereStr = whereStr + " and (" + uslov + ")";
      
      cmdText = cmdText + whereStr + ";";
      // The log receives the text with its ? placeholders, not the bound values, so the logged
      // line alone does not show which komitent was requested.
      DBData.UpisiUDBLog(dbConn, cmdText);
      command.CommandText = cmdText;
      command.Connection = dbConn;
      // The connection is attached last, so text, parameters and connection are all in place when
      // DBData.UzmiDataSet executes the command.
      komitenti = DBData.UzmiDataSet(command);

      return komitenti;
    }

    /// <summary>
    /// Returns one row per komadresa address joined to its kom row (tip 'E'), with the mesto name
    /// looked up from podr. The ID, sifra, naziv and pib filters follow the rules of
    /// PodaciKomitenta, without email, tel, pf or a free condition. A komitent with three addresses
    /// gives three rows.
    /// </summary>
    public static DataSet PodaciKomitentaAdrese(System.Data.Odbc.OdbcConnection dbConn, String sifra = "", String naziv = "", String pib="", String ID = "") {
      // KEY JOIN joins komadresa to kom along their declared foreign key, so no ON clause is
      // written. A komitent with no address row does not appear at all.
      String cmdText = "select kom.komsk ID, (select analsk from dba.anal where anal.komsk=kom.komsk) AnalID, \r\n                kom.sifra, kom.naziv interninaziv, komadresa.vrsta vrstaadrese, \r\n			    (select podr.naziv from dba.podr where podr.podrsk=komadresa.mesto) mesto, komadresa.pbroj postanskibroj,  \r\n                komadresa.adresa adresa, komadresa.pfah postanskifah, komadresa.lice lice, komadresa.email email \r\n			    from dba.komadresa key join dba.kom where kom.tip='E'";
      DataSet komitenti;
      String whereStr = "";
      OdbcCommand command = new OdbcCommand();
      if (ID != "") { whereStr = whereStr + " and kom.komsk=?"; command.Parameters.AddWithValue("ID", ID); }
      if (sifra != "") {
        // Same LIKE-or-equals rule as PodaciKomitenta, so 'A%' binds 'A%%'.
        if (sifra[0].ToString() == "%" || sifra[sifra.Length - 1].ToString() == "%") { whereStr = whereStr + " and kom.sifra like ?"; command.Parameters.AddWithValue("sifra", sifra + "%"); }
        else { whereStr = whereStr + " and kom.sifra = ?"; command.Parameters.AddWithValue("sifra", sifra); }
      }
      if (naziv != "") {
        if (naziv[0].ToString() == "%" || naziv[naziv.Length-1].ToString() == "%") { whereStr = whereStr + " and kom.naziv like ?"; command.Parameters.AddWithValue("naziv", naziv + "%"); }
        else { whereStr = whereStr + " and kom.naziv = ?"; command.Parameters.AddWithValue("naziv", naziv); }
      }
      if (pib != "") { whereStr = whereStr + " and kom.regbroj=?"; command.Parameters.AddWithValue("pib", pib); }
      // A semicolon is appended after the filters, so nothing may be added to cmdText after this
      // line.
      cmdText = cmdText + whereStr + ";";
      DBData.UpisiUDBLog(dbConn, cmdText);
      command.CommandText = cmdText;
      command.Connection = dbConn;
      komitenti = DBData.UzmiDataSet(command);
      return komitenti;
    }
    
    /// <summary>
    /// Creates a komitent by calling sf_wsubacikomitenta with fifteen values and returns the
    /// function's value as text. On failure it returns the exception message, and when
    /// ProveriInsDelUpd flags the input it returns a fixed refusal string. Success and failure
    /// share one string type, so callers must tell them apart by content.
    /// </summary>
    public static String UbaciKomitenta(System.Data.Odbc.OdbcConnection dbConn, 
      String sifra = "", String naziv = "", String pib="", String adresa = "", String postbr = "", String mesto = "", 
      String tel = "", String fax = "", String mail = "", String tekuci = "", String rabatk = "", String rabatd = "", 
      String rokplacanjakupcu = "", String pravnofizicko = "", String mb = "") {
      String returnID = String.Empty;
      Object o = null;

      // Fifteen placeholders, bound by position in the order of the AddWithValue calls below. A
      // new argument needs both a new ? and a new call at the matching place.
      String cmdText = "select sf_wsubacikomitenta(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?) from sys.dummy;";
      DBData.UpisiUDBLog(dbConn, cmdText);
      /* Pre izvršavanja komande treba proveriti sve parametre na SQL injection. */
      if (DBData.ProveriInsDelUpd(String.Join(" ", cmdText, sifra, naziv, pib, adresa, postbr, mesto, tel, fax, mail, tekuci, rabatk, rabatd, rokplacanjakupcu, pravnofizicko, mb))) {
        // ProveriInsDelUpd receives the command text and every argument joined with spaces. When
        // it returns true the method stops here, after logging but before any command or
        // transaction is created.
        return "Nedozvoljeni argumenti !!!";
      }
      OdbcCommand command = new OdbcCommand(cmdText);
      // The names given to AddWithValue are only labels. OdbcCommand sends the values in the order
      // they were added.
      command.Parameters.AddWithValue("sifra", sifra);
      command.Parameters.AddWithValue("naziv", naziv);
      command.Parameters.AddWithValue("pib", pib);
      command.Parameters.AddWithValue("adresa", adresa);
      command.Parameters.AddWithValue("postbr", postbr);
      command.Parameters.AddWithValue("mesto", mesto);
      command.Parameters.AddWithValue("tel", tel);
      command.Parameters.AddWithValue("fax", fax);
      command.Parameters.AddWithValue("mail", mail);
      command.Parameters.AddWithValue("tekuci", tekuci);
      command.Parameters.AddWithValue("rabatk", rabatk);
      command.Parameters.AddWithValue("rabatd", rabatd);
      command.Parameters.AddWithValue("rokplacanjakupcu", rokplacanjakupcu);
      command.Parameters.AddWithValue("pravnofizicko", pravnofizicko);
      command.Parameters.AddWithValue("mb", mb);
      command.Connection = dbConn;
      // Once the connection has a local transaction, ADO.NET requires the command to carry it.
      // Setting it here ties the function call to this transaction.
      command.Transaction = dbConn.BeginTransaction();
      try {
        o = command.ExecuteScalar();
        // Selecting the function from sys.dummy yields one row holding the function's value. A
        // DBNull value becomes an empty string. Any exception, including one from the database
        // function, goes to the catch.
        returnID = o.ToString();
      } catch (Exception e) {
         returnID = e.Message;
         // OdbcTransaction.Connection is documented to return null once the transaction is no
         // longer valid, as after Rollback. That is what makes the finally block skip Commit on
         // the failure path.
         command.Transaction.Rollback();
      } 
      finally {
         // On the success path this Commit is the only one, so the insert becomes permanent only
         // here, after the returned value has been read.
         if (command.Transaction != null && command.Transaction.Connection != null) command.Transaction.Commit(); 
      }

      return returnID;
    }

    /// <summary>
    /// Same flow as UbaciKomitenta for sf_wsubacikomitentafl, with twelve values: prezime, imeoca,
    /// ime, jmbg and pol replace naziv, pib and the financial fields. The result is the function's
    /// value, an exception message or the refusal string.
    /// </summary>
    public static String UbaciKomitentaFL(System.Data.Odbc.OdbcConnection dbConn, 
      String sifra = "", String prezime="", String imeoca="", String ime="", String jmbg="", 
      String adresa = "", String postbr = "", String mesto = "", 
      String tel = "", String fax = "", String mail = "", String pol = "") {
      String returnID = String.Empty;
      Object o = null;

      // Twelve placeholders, filled by the twelve AddWithValue calls below in the same order as
      // the method's parameters.
      String cmdText = "select sf_wsubacikomitentafl(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?) from sys.dummy;";
      DBData.UpisiUDBLog(dbConn, cmdText);
      /* Pre izvršavanja komande treba proveriti sve parametre na SQL injection. */
      if (DBData.ProveriInsDelUpd(String.Join(" ", cmdText, sifra, prezime, imeoca, ime, jmbg, adresa, postbr, mesto, tel, fax, mail, pol))) {
        return "Nedozvoljeni argumenti !!!";
      }

      OdbcCommand command = new OdbcCommand(cmdText);
      command.Parameters.AddWithValue("sifra", sifra);
      command.Parameters.AddWithValue("prezime", prezime);
      command.Parameters.AddWithValue("imeoca", imeoca);
      command.Parameters.AddWithValue("ime", ime);
      command.Parameters.AddWithValue("jmbg", jmbg);
      command.Parameters.AddWithValue("adresa", adresa);
      command.Parameters.AddWithValue("postbr", postbr);
      command.Parameters.AddWithValue("mesto", mesto);
      command.Parameters.AddWithValue("tel", tel);
      command.Parameters.AddWithValue("fax", fax);
      command.Parameters.AddWithValue("mail", mail);
      command.Parameters.AddWithValue("pol", pol);
      command.Connection = dbConn;
      // The transaction wraps only the single function call. Any changes made inside
      // sf_wsubacikomitentafl are committed or rolled back together.
      command.Transaction = dbConn.BeginTransaction();
      try {
        o = command.ExecuteScalar();
        returnID = o.ToString();
      } catch (Exception e) {
         returnID = e.Message;
         command.Transaction.Rollback();
      } 
      finally {
         // The null checks mean Commit runs only if Rollback did not already end the transaction.
         if (command.Transaction != null && command.Transaction.Connection != null) command.Transaction.Commit(); 
      }

      return returnID;
    }

    /// <summary>
    /// Same transactional flow as UbaciKomitenta with fourteen values (no mb), sent to
    /// sf_wsubacikomitentamesto. The result is the function's value as text or the exception
    /// message.
    /// </summary>
    public static String UbaciKomitentaMesto(System.Data.Odbc.OdbcConnection dbConn, 
      String sifra = "", String naziv = "", String pib = "", String adresa = "", String postbr = "", String mesto = "", 
      String tel = "", String fax = "", String mail = "", String tekuci = "", String rabatk = "", String rabatd = "", 
      String rokplacanjakupcu = "", String pravnofizicko = "") {
      String returnID = String.Empty;
      Object o = null;

      // Fourteen placeholders matching the fourteen AddWithValue calls below, sifra first and
      // pravnofizicko last.
      String cmdText = "select sf_wsubacikomitentamesto(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?) from sys.dummy;";
      DBData.UpisiUDBLog(dbConn, cmdText);
      OdbcCommand command = new OdbcCommand(cmdText);
      command.Parameters.AddWithValue("sifra", sifra);
      command.Parameters.AddWithValue("naziv", naziv);
      command.Parameters.AddWithValue("pib", pib);
      command.Parameters.AddWithValue("adresa", adresa);
      command.Parameters.AddWithValue("postbr", postbr);
      command.Parameters.AddWithValue("mesto", mesto);
      command.Parameters.AddWithValue("tel", tel);
      command.Parameters.AddWithValue("fax", fax);
      command.Parameters.AddWithValue("mail", mail);
      command.Parameters.AddWithValue("tekuci", tekuci);
      command.Parameters.AddWithValue("rabatk", rabatk);
      command.Parameters.AddWithValue("rabatd", rabatd);
      command.Parameters.AddWithValue("rokplacanjakupcu", rokplacanjakupcu);
      command.Parameters.AddWithValue("pravnofizicko", pravnofizicko);
      command.Connection = dbConn;
      // The transaction is started on the caller's connection, so that connection must not already
      // have another local transaction open.
      command.Transaction = dbConn.BeginTransaction();
      try {
        o = command.ExecuteScalar();
        returnID = o.ToString();
      } catch (Exception e) {
         returnID = e.Message;
         command.Transaction.Rollback();
      } 
      finally {
         if (command.Transaction != null && command.Transaction.Connection != null) command.Transaction.Commit(); 
      }

      return returnID;
    }

    /// <summary>
    /// Updates the komitent identified by kljuc through sf_wsazurirajkomitenta. kljuc is bound
    /// first, then the same fifteen values as UbaciKomitenta, giving sixteen placeholders. The
    /// local kljuc is reused for the result: the function's value as text, the exception message,
    /// or the refusal string.
    /// </summary>
    public static String AzurirajKomitenta(System.Data.Odbc.OdbcConnection dbConn, String kljuc = "", 
      String sifra = "", String naziv = "", String pib="", String adresa = "", String postbr = "", String mesto = "", 
      String tel = "", String fax = "", String mail = "", String tekuci = "", String rabatk = "", String rabatd = "", 
      String rokplacanjakupcu = "", String pravnofizicko = "", String mb = "") {
      // Sixteen placeholders. kljuc takes the first one, so it is added before sifra below.
      String cmdText = "select sf_wsazurirajkomitenta(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?) from sys.dummy;";
      DBData.UpisiUDBLog(dbConn, cmdText);

      Object o = null;
      /* Pre izvršavanja komande treba proveriti sve parametre na SQL injection. */
      if (DBData.ProveriInsDelUpd(String.Join(" ", cmdText, kljuc, sifra, naziv, pib, adresa, postbr, mesto, tel, fax, mail, tekuci, rabatk, rabatd, rokplacanjakupcu, pravnofizicko, mb))) {
        return "Nedozvoljeni argumenti !!!";
      }
      OdbcCommand command = new OdbcCommand(cmdText);
      command.Parameters.AddWithValue("kljuc", kljuc);
      command.Parameters.AddWithValue("sifra", sifra);
      command.Parameters.AddWithValue("naziv", naziv);
      command.Parameters.AddWithValue("pib", pib);
      command.Parameters.AddWithValue("adresa", adresa);
      command.Parameters.AddWithValue("postbr", postbr);
      command.Parameters.AddWithValue("mesto", mesto);
      command.Parameters.AddWithValue("tel", tel);
      command.Parameters.AddWithValue("fax", fax);
      command.Parameters.AddWithValue("mail", mail);
      command.Parameters.AddWithValue("tekuci", tekuci);
      command.Parameters.AddWithValue("rabatk", rabatk);
      command.Parameters.AddWithValue("rabatd", rabatd);
      command.Parameters.AddWithValue("rokplacanjakupcu", rokplacanjakupcu);
      command.Parameters.AddWithValue("pravnofizicko", pravnofizicko);
      command.Parameters.AddWithValue("mb", mb);
      command.Connection = dbConn;
      command.Transaction = dbConn.BeginTransaction();
      try {
        o = command.ExecuteScalar();
        // kljuc was bound before execution, so overwriting the local here does not affect the call
        // that already ran.
        kljuc = o.ToString();
      } catch (Exception e) {
         kljuc = e.Message;
         command.Transaction.Rollback();
      } 
      finally {
         if (command.Transaction != null && command.Transaction.Connection != null) command.Transaction.Commit(); 
      }

      return kljuc;
    }

    /// <summary>
    /// Update counterpart of UbaciKomitentaFL. kljuc is bound first, then the twelve person fields,
    /// giving thirteen placeholders for sf_wsazurirajkomitentafl. It returns the function's value,
    /// the exception message or the refusal string.
    /// </summary>
    public static String AzurirajKomitentaFL(System.Data.Odbc.OdbcConnection dbConn, String kljuc = "", 
      String sifra = "", String prezime="", String imeoca="", String ime="", String jmbg="", 
      String adresa = "", String postbr = "", String mesto = "", 
      String tel = "", String fax = "", String mail = "", String pol = "") {
      // Thirteen placeholders: kljuc, sifra, prezime, imeoca, ime, jmbg, adresa, postbr, mesto,
      // tel, fax, mail, pol.
      String cmdText = "select sf_wsazurirajkomitentafl(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?) from sys.dummy;";
      DBData.UpisiUDBLog(dbConn, cmdText);

      Object o = null;
      /* Pre izvršavanja komande treba proveriti sve parametre na SQL injection. */
      if (DBData.ProveriInsDelUpd(String.Join(" ", cmdText, kljuc, sifra, prezime, imeoca, ime, jmbg, adresa, postbr, mesto, tel, fax, mail, pol))) {
        return "Nedozvoljeni argumenti !!!";
      }
      OdbcCommand command = new OdbcCommand(cmdText);
      command.Parameters.AddWithValue("kljuc", kljuc);
      command.Parameters.AddWithValue("sifra", sifra);
      command.Parameters.AddWithValue("prezime", prezime);
      command.Parameters.AddWithValue("imeoca", imeoca);
      command.Parameters.AddWithValue("ime", ime);
      command.Parameters.AddWithValue("jmbg", jmbg);
      command.Parameters.AddWithValue("adresa", adresa);
      command.Parameters.AddWithValue("postbr", postbr);
      command.Parameters.AddWithValue("mesto", mesto);
      command.Parameters.AddWithValue("tel", tel);
      command.Parameters.AddWithValue("fax", fax);
      command.Parameters.AddWithValue("mail", mail);
      command.Parameters.AddWithValue("pol", pol);
      command.Connection = dbConn;
      command.Transaction = dbConn.BeginTransaction();
      try {
        o = command.ExecuteScalar();
        kljuc = o.ToString();
      } catch (Exception e) {
         kljuc = e.Message;
         command.Transaction.Rollback();
      } 
      finally {
         if (command.Transaction != null && command.Transaction.Connection != null) command.Transaction.Commit(); 
      }

      return kljuc;
    }

    /// <summary>
    /// Update counterpart of UbaciKomitentaMesto. kljuc plus the fourteen fields give fifteen
    /// placeholders for sf_wsazurirajkomitentamesto. It uses the same transaction and string result
    /// as the other writers.
    /// </summary>
    public static String AzurirajKomitentaMesto(System.Data.Odbc.OdbcConnection dbConn, String kljuc = "", 
      String sifra = "", String naziv = "", String pib = "", String adresa = "", String postbr = "", String mesto = "", 
      String tel = "", String fax = "", String mail = "", String tekuci = "", String rabatk = "", String rabatd = "", 
      String rokplacanjakupcu = "", String pravnofizicko = "") {
      // Fifteen placeholders, kljuc first, then sifra through pravnofizicko as added below.
      String cmdText = "select sf_wsazurirajkomitentamesto(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?) from sys.dummy;";
      DBData.UpisiUDBLog(dbConn, cmdText);

      Object o = null;
      OdbcCommand command = new OdbcCommand(cmdText);
      command.Parameters.AddWithValue("kljuc", kljuc);
      command.Parameters.AddWithValue("sifra", sifra);
      command.Parameters.AddWithValue("naziv", naziv);
      command.Parameters.AddWithValue("pib", pib);
      command.Parameters.AddWithValue("adresa", adresa);
      command.Parameters.AddWithValue("postbr", postbr);
      command.Parameters.AddWithValue("mesto", mesto);
      command.Parameters.AddWithValue("tel", tel);
      command.Parameters.AddWithValue("fax", fax);
      command.Parameters.AddWithValue("mail", mail);
      command.Parameters.AddWithValue("tekuci", tekuci);
      command.Parameters.AddWithValue("rabatk", rabatk);
      command.Parameters.AddWithValue("rabatd", rabatd);
      command.Parameters.AddWithValue("rokplacanjakupcu", rokplacanjakupcu);
      command.Parameters.AddWithValue("pravnofizicko", pravnofizicko);
      command.Connection = dbConn;
      command.Transaction = dbConn.BeginTransaction();
      try {
        o = command.ExecuteScalar();
        kljuc = o.ToString();
      } catch (Exception e) {
         kljuc = e.Message;
         command.Transaction.Rollback();
      } 
      finally {
         if (command.Transaction != null && command.Transaction.Connection != null) command.Transaction.Commit(); 
      }
      return kljuc;
    }

    /// <summary>
    /// Removes a komitent by calling sf_wsizbacikomitenta with the single key. It returns the
    /// function's value as text, the exception message, or the refusal string when the check flags
    /// the key.
    /// </summary>
    public static String IzbaciKomitenta(System.Data.Odbc.OdbcConnection dbConn, String kljuc = "") {
      String cmdText = "select sf_wsizbacikomitenta(?) from sys.dummy;";
      DBData.UpisiUDBLog(dbConn, cmdText);

      Object o = null;
      /* Pre izvršavanja komande treba proveriti sve parametre na SQL injection. */
      if (DBData.ProveriInsDelUpd(String.Join(" ", cmdText, kljuc))) {
        return "Nedozvoljeni argumenti !!!";
      }

      OdbcCommand command = new OdbcCommand(cmdText);
      command.Parameters.AddWithValue("kljuc", kljuc);
      command.Connection = dbConn;
      command.Transaction = dbConn.BeginTransaction();
      try {
        o = command.ExecuteScalar();
        kljuc = o.ToString();
      } catch (Exception e) {
         kljuc = e.Message;
         command.Transaction.Rollback();
      } 
      finally {
         if (command.Transaction != null && command.Transaction.Connection != null) command.Transaction.Commit(); 
      }
      return kljuc;
    }

    /// <summary>
    /// Balance report over sp_wsstanjekomitenata. It reads the keys from SF_GlavnaValuta and
    /// SF_RealnaValuta and the datumknjizenja from dba.sistem. It then forces each flag argument
    /// into its allowed letters and turns currency codes into keys. Most values are written into
    /// the call text; only eight are bound. An empty optional value is bound as NULL.
    /// </summary>
    public static DataSet StanjeKomitenata(System.Data.Odbc.OdbcConnection dbConn, 
      String nadan = "", String zr = "", String valuta = "", String kurs = "", String iznosi = "", String profav = "", String valzad = "", String valzadfiksno = "", 
      String vanvalute = "", String orgjedkom = "", String komid = "", String iskljucistorno = "", String orgjedid = "", String kupdob="", 
      String zaduzenjaod = "", String zaduzenjado = "",
      String pravnafizicka = "", String komsifra = "", String klaskom="", String grupakom="", 
      String bezinternih = "") {
      String cmdText;
      Object o = null;
      String nadanString, glavnavaluta, realnavaluta;

      // Each scalar below is logged before it runs, so the log shows the full sequence of lookups
      // that precede the procedure call.
      cmdText = "select SF_GlavnaValuta(*) from sys.dummy";
      DBData.UpisiUDBLog(dbConn, cmdText);
      o = DBData.UzmiScalar(dbConn, cmdText);
      // The currency keys are kept as text and later written into the call without quotes, as
      // plain values.
      glavnavaluta = o.ToString();

      cmdText = "select SF_RealnaValuta(*) from sys.dummy";
      DBData.UpisiUDBLog(dbConn, cmdText);
      o = DBData.UzmiScalar(dbConn, cmdText);
      realnavaluta = o.ToString();

      cmdText = "select datumknjizenja from dba.sistem";
      DBData.UpisiUDBLog(dbConn, cmdText);
      o = DBData.UzmiScalar(dbConn, cmdText);
      // With no value from dba.sistem the literal 'N' takes the slot where the posting date goes.
      // That slot is quoted into the call text, not bound.
      if (o != null) nadanString = o.ToString(); else nadanString = "N";
      // Anything other than 'R', including empty, becomes 'Z'. The flags below follow the same
      // pattern, so the quoted literals can only hold fixed letters.
      if (zr != "R") zr = "Z";
      if (valuta != "") {
        // The code arrives as a valuta oznaka and is replaced by its key. When the lookup yields
        // null, the main currency key is used instead, so valuta always ends up as a key.
        cmdText = "select coalesce(valutask,SF_GlavnaValuta(*)) from dba.valuta where oznaka=?";
        DBData.UpisiUDBLog(dbConn, cmdText);
        o = DBData.UzmiScalar(dbConn, cmdText, valuta);
        if (o != null) valuta = o.ToString(); else valuta = glavnavaluta.ToString();
      } else valuta = glavnavaluta.ToString();
      // kurs keeps 'P' or becomes 'S'. iznosi keeps 'N' or 'K' or becomes 'P'. profav keeps 'S',
      // 'Z' or 'A' or becomes 'C'.
      if (kurs != "P") kurs = "S";
      if (iznosi != "N" && iznosi != "K") iznosi = "P";
      if (profav != "S" && profav != "Z" && profav != "A") profav = "C";
      if (valzad != "") {
        cmdText = "select coalesce(valutask,SF_GlavnaValuta(*)) from dba.valuta where oznaka=?";
        DBData.UpisiUDBLog(dbConn, cmdText);
        o = DBData.UzmiScalar(dbConn, cmdText, valzad);
        // For valzad, a missing code or a null lookup gives the SQL word NULL, written unquoted,
        // rather than a fallback currency.
        if (o != null) valzad = o.ToString(); else valzad = "NULL";
      } else valzad = "NULL";
      // valzadfiksno is 'D', 'K' or 'N'. vanvalute, orgjedkom, iskljucistorno and bezinternih are
      // 'D' or 'N'. kupdob is 'K', 'D' or 'S', and pravnafizicka is 'P', 'F' or 'S'.
      if (valzadfiksno != "D" && valzadfiksno != "K") valzadfiksno = "N";
      if (vanvalute != "D") vanvalute = "N";
      if (orgjedkom != "D") orgjedkom = "N";
      if (iskljucistorno != "D") iskljucistorno = "N";
      if (kupdob != "K" && kupdob != "D") kupdob = "S";
      if (pravnafizicka != "P" && pravnafizicka != "F") pravnafizicka = "S";
      if (bezinternih != "D") bezinternih = "N";

      // Eight ? placeholders are filled in order by nadan, komid, orgjedid, komsifra, klaskom,
      // grupakom, zaduzenjaod and zaduzenjado. The other slots hold the normalized flags, the
      // currency keys, or the fixed values 'B', 'NEDOK' and NULL.
      cmdText = "call dba.sp_wsstanjekomitenata(?, '" + zr + "', 'B', "+ valuta + ", " + realnavaluta + ", " + glavnavaluta + ", '" + iznosi + "', '" + profav + "', '" + kurs + "', " + valzad + ", '" + valzadfiksno + "', 'B', '" +
      vanvalute + "', '" + nadanString + "', 'NEDOK', '" + orgjedkom + "', ?, '" + pravnafizicka + "', ?, ?, ?, " + 
      "?, '" + bezinternih + "', '" + kupdob + "', NULL, ?, ?, '" + iskljucistorno + "');";

      // The logged text already contains every inlined flag and key, so the log lacks only the
      // eight bound values.
      DBData.UpisiUDBLog(dbConn, cmdText);
      // prazna vrednost ide kao NULL
      DataSet lDataSet = DBData.UzmiDataSet(dbConn, cmdText,
        nadan,
        komid == "" ? (object)DBNull.Value : komid,
        orgjedid == "" ? (object)DBNull.Value : orgjedid,
        komsifra == "" ? (object)DBNull.Value : komsifra,
        klaskom == "" ? (object)DBNull.Value : klaskom,
        grupakom == "" ? (object)DBNull.Value : grupakom,
        zaduzenjaod == "" ? (object)DBNull.Value : zaduzenjaod,
        zaduzenjado == "" ? (object)DBNull.Value : zaduzenjado);
      return lDataSet;
    }

    /// <summary>
    /// Account card counterpart of StanjeKomitenata. It does the same currency, posting-date and
    /// flag preparation, then calls sp_wskarticakomitenta. Its parameter order is valuta, iznosi,
    /// profav, kurs, while StanjeKomitenata takes kurs before iznosi; this matters to callers that
    /// pass arguments by position. It has no pravnafizicka or bezinternih; kreator is an extra
    /// bound value.
    /// </summary>
    public static DataSet KarticaKomitenta(System.Data.Odbc.OdbcConnection dbConn, 
      String nadan = "", String zr = "", String valuta = "", String iznosi = "", String profav = "", String kurs = "", String valzad = "", String valzadfiksno = "", 
      String vanvalute = "", String orgjedkom = "", String komid = "", String iskljucistorno = "", String orgjedid = "", String kupdob="", 
      String zaduzenjaod = "",String zaduzenjado = "", String kreator = "") {
      String cmdText;
      Object o = null;
      String nadanString, glavnavaluta, realnavaluta;

      cmdText = "select SF_GlavnaValuta(*) from sys.dummy";
      DBData.UpisiUDBLog(dbConn, cmdText);
      o = DBData.UzmiScalar(dbConn, cmdText);
      glavnavaluta = o.ToString();

      cmdText = "select SF_RealnaValuta(*) from sys.dummy";
      DBData.UpisiUDBLog(dbConn, cmdText);
      o = DBData.UzmiScalar(dbConn, cmdText);
      realnavaluta = o.ToString();

      cmdText = "select datumknjizenja from dba.sistem";
      DBData.UpisiUDBLog(dbConn, cmdText);
      o = DBData.UzmiScalar(dbConn, cmdText);
      // As in StanjeKomitenata, 'N' replaces the posting date when dba.sistem yields nothing.
      if (o != null) nadanString = o.ToString(); else nadanString = "N";
      if (zr != "R") zr = "Z";
      if (valuta != "") {
        cmdText = "select coalesce(valutask,SF_GlavnaValuta(*)) from dba.valuta where oznaka=?";
        DBData.UpisiUDBLog(dbConn, cmdText);
        o = DBData.UzmiScalar(dbConn, cmdText, valuta);
        // An unknown valuta code falls back to the main currency key rather than NULL.
        if (o != null) valuta = o.ToString(); else valuta = glavnavaluta.ToString();
      } else valuta = glavnavaluta.ToString();
      if (kurs != "P") kurs = "S";
      if (iznosi != "N" && iznosi != "K") iznosi = "P";
      if (profav != "S" && profav != "Z" && profav != "A") profav = "C";
      if (valzad != "") {
        cmdText = "select coalesce(valutask,SF_GlavnaValuta(*)) from dba.valuta where oznaka=?";
        DBData.UpisiUDBLog(dbConn, cmdText);
        o = DBData.UzmiScalar(dbConn, cmdText, valzad);
        // valzad alone falls back to the unquoted word NULL when missing or not found.
        if (o != null) valzad = o.ToString(); else valzad = "NULL";
      } else valzad = "NULL";
      if (valzadfiksno != "D" && valzadfiksno != "K") valzadfiksno = "N";
      if (vanvalute != "D") vanvalute = "N";
      if (orgjedkom != "D") orgjedkom = "N";
      if (iskljucistorno != "D") iskljucistorno = "N";
      // kupdob keeps 'K' or 'D'; any other value becomes 'S'.
      if (kupdob != "K" && kupdob != "D") kupdob = "S";

      // Six ? placeholders are filled in order by nadan, komid, orgjedid, zaduzenjaod, zaduzenjado
      // and kreator. NULL literals fill the third and twelfth slots and the slot after kupdob.
      cmdText = "call dba.sp_wskarticakomitenta(?, '" + zr + "', NULL, "+ valuta + ", " + realnavaluta + ", " + glavnavaluta + ", '" + iznosi + "', '" + profav + "', '" + kurs + "', " + valzad + ", '" + valzadfiksno + "', NULL, '" +
      vanvalute + "', '" + nadanString + "', 'NEDOK', '" + orgjedkom + "', ?, '" + iskljucistorno + "', ?, '" + 
      kupdob + "', NULL, ?, ?, ?);";

      DBData.UpisiUDBLog(dbConn, cmdText);
      // prazna vrednost ide kao NULL
      DataSet lDataSet = DBData.UzmiDataSet(dbConn, cmdText,
        nadan,
        komid == "" ? (object)DBNull.Value : komid,
        orgjedid == "" ? (object)DBNull.Value : orgjedid,
        zaduzenjaod == "" ? (object)DBNull.Value : zaduzenjaod,
        zaduzenjado == "" ? (object)DBNull.Value : zaduzenjado,
        kreator == "" ? (object)DBNull.Value : kreator);
      return lDataSet;
    }

    /// <summary>
    /// Returns payments (zu 'U', kupdob 'K') of the komitent whose anal row has komsk = komid,
    /// limited to the latest date among those same payments. komid is bound twice, once for the
    /// outer query and once for the max(datum) subquery. Several payments on that date give several
    /// rows; no payment gives an empty set.
    /// </summary>
    public static DataSet PoslednjaUplataKomitenta(System.Data.Odbc.OdbcConnection dbConn, String komid = "") {
      String cmdText;
      cmdText = "select vrstadok.brojbpref izvod, findok.datum datum, stavkafindok.dugparval iznos, valuta.oznaka valuta from dba.stavkafindok key join " +
                "dba.findok key join dba.vrstadok join dba.valuta on valuta.valutask=findok.valutask join dba.anal on stavkafindok.komitentkljuc=anal.analsk " + 
                "where stavkafindok.zu='U' and stavkafindok.kupdob='K' and anal.komsk=? and findok.datum=(select max(fd.datum) from dba.stavkafindok sfd key join " + 
                "dba.findok fd key join dba.vrstadok vd join dba.valuta v on v.valutask=fd.valutask join dba.anal a on sfd.komitentkljuc=a.analsk " +
                "where sfd.zu='U' and sfd.kupdob='K' and a.komsk=?)";
      DBData.UpisiUDBLog(dbConn, cmdText);
      // The two komid values match the two placeholders from left to right: the outer anal.komsk
      // first, then the subquery's a.komsk.
      DataSet lDataSet = DBData.UzmiDataSet(dbConn, cmdText, komid, komid);
      return lDataSet;
    }

    /// <summary>
    /// Looks up the komitent's analsk from pib, sifra or naziv with DajAnalSKKomitenta, then calls
    /// sp_karticakomitentaprikaz with that key, zr and today's date. When no komitent matches, -1
    /// is used, so the call still runs with a key no row has.
    /// </summary>
    public static DataSet UzmiKarticuKomitenta(System.Data.Odbc.OdbcConnection dbConn, String zr = "", String pib = "", String sifra = "", String naziv = "") {
      String analsk = DajAnalSKKomitenta(dbConn, pib, sifra, naziv);
      if (analsk == String.Empty) {
        analsk = "-1";
      }
      // analsk is written into the call text, and only zr is bound. today(*) is evaluated by the
      // database, not by this process.
      String cmdText = "call dba.sp_karticakomitentaprikaz(" + analsk + ", ?, today(*));";
      DataSet lDataSet1;
      DBData.UpisiUDBLog(dbConn, cmdText);
      lDataSet1 = DBData.UzmiDataSet(dbConn, cmdText, zr);
      String lXML = lDataSet1.GetXml();
      return DBData.UzmiDataSet(dbConn, cmdText, zr);
    }

    /// <summary>
    /// Same as UzmiKarticuKomitenta, but calls sp_karticakomitentaprikazsamofa, with the same -1
    /// fallback when no komitent is found.
    /// </summary>
    public static DataSet UzmiKarticuKomitentaSamoFA(System.Data.Odbc.OdbcConnection dbConn, String zr = "", String pib = "", String sifra = "", String naziv = "") {
      String analsk = DajAnalSKKomitenta(dbConn, pib, sifra, naziv);
      if (analsk == String.Empty) {
        analsk = "-1";
      }
      // As above, analsk is inlined and zr is the single bound value.
      String cmdText = "call dba.sp_karticakomitentaprikazsamofa(" + analsk + ", ?, today(*));";
      DataSet lDataSet1;
      DBData.UpisiUDBLog(dbConn, cmdText);
      lDataSet1 = DBData.UzmiDataSet(dbConn, cmdText, zr);
      String lXML = lDataSet1.GetXml();
      return DBData.UzmiDataSet(dbConn, cmdText, zr);
    }

    /// <summary>
    /// Takes the card from UzmiKarticuKomitenta, removes rows whose column at index 4 is within
    /// half a unit of zero, and returns the rest as tab-separated text.
    /// DBData.DataSetToTabDelimited does the formatting with the given decimal separator. Only the
    /// first table is filtered.
    /// </summary>
    public static String UzmiKarticuKomitentaTabDelimited(System.Data.Odbc.OdbcConnection dbConn, String zr = "",
      String pib = "", String sifra = "", String naziv = "", String decimalSeparator = "") {
      DataSet lDataSet = UzmiKarticuKomitenta(dbConn, zr, pib, sifra, naziv);
      Decimal lDec;
      // The open interval (-0.5, 0.5) removes values such as 0.49 or -0.3 but keeps exactly 0.5
      // and -0.5.
      Decimal limitDec = Convert.ToDecimal(0.5);
      // nColumns is computed from the first table but the loop below does not read it.
      Int16 nColumns = (Int16)lDataSet.Tables[0].Columns.Count;

      //Kolona stanje mora biti ukljucena po defaultu da bi se ovo obavilo
      for (int nRows = 0; nRows < lDataSet.Tables[0].Rows.Count; nRows++) {
        // The cast requires column 4 to hold a Decimal in every row. A DBNull or another numeric
        // type throws out of the method.
        lDec = (Decimal)lDataSet.Tables[0].Rows[nRows][4];
        if ((lDec > -limitDec) && (lDec < limitDec)) {
          lDataSet.Tables[0].Rows[nRows].Delete();
          // Delete followed by AcceptChanges removes the row from Rows at once and shifts later
          // rows down by one. nRows-- then makes the loop check the same index again. With values
          // [3.0, 0.2, 0.1, 5.0], index 1 is removed, index 1 then holds 0.1 and is removed too,
          // and 5.0 is kept.
          lDataSet.Tables[0].Rows[nRows].AcceptChanges();
          nRows--;
        }
      }
      String lString = DBData.DataSetToTabDelimited(lDataSet, decimalSeparator);
      
      return lString;
    }

    /// <summary>
    /// Returns false only when a komitent is found and SF_KomitentRedovnoPlaca(analsk, zr) gives
    /// something other than 1. If no komitent matches, or the scalar comes back null, the result
    /// stays true.
    /// </summary>
    public static bool KomitentRedovnoPlaca(System.Data.Odbc.OdbcConnection dbConn,
      String zr = "", String pib = "", String sifra = "", String naziv = "") {
      bool lRet = true;
      String lKomSK = String.Empty;
      String cmdText;
      Object o = null;
      lKomSK = DajAnalSKKomitenta(dbConn, pib, sifra, naziv);
      if (lKomSK != String.Empty) {
        // The analsk from DajAnalSKKomitenta is written into the text, and zr is bound.
        cmdText = "select SF_KomitentRedovnoPlaca(" + lKomSK + ", ?) from sys.dummy";
        DBData.UpisiUDBLog(dbConn, cmdText);
        o = DBData.UzmiScalar(dbConn, cmdText, zr);
        if (o != null) {
          String lString = o.ToString();
          // The comparison is on text: '1' keeps true, while '0', '2' or the empty string from a
          // DBNull value all give false.
          if (lString != "1") {
            lRet = false;
          }
        }
      }
      return lRet;
    }


    /// <summary>
    /// Reads the latest licenca.vazido reached through baza, prodaja and korisnik for the given
    /// pib, over a SqlClient connection. It returns the date as yyyy-MM-dd, or an empty string when
    /// no licence matches.
    /// </summary>
    public static String LicencaDo(System.Data.SqlClient.SqlConnection dbConn, 
      String pib = "") {
      String returnDate = String.Empty;

      // pib is quoted into the text, so the comparison with korisnik.poreskibroj is on the exact
      // string passed in.
      String cmdText = "select max(licenca.vazido) \r\n                from licenca join \r\n                baza on baza.bazaid = licenca.bazaid join\r\n                prodaja on prodaja.prodajaid = baza.prodajaid join\r\n                korisnik on korisnik.korisnikid = prodaja.korisnikid\r\n                where korisnik.poreskibroj = '" + pib + "'";
      System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand(cmdText);
      command.Connection = dbConn;

      Object o = command.ExecuteScalar();
      // max() always yields one row, and that row holds DBNull when nothing matched, so only
      // DBNull needs testing before the cast to DateTime.
      if (o != System.DBNull.Value) {
        DateTime retDate = (DateTime)o;
        retDate = retDate.Date;
        // Date drops the time of day first, so a time-of-day part of vazido never affects the
        // result. The format gives a four-digit year, then a two-digit month and day joined by
        // dashes.
        returnDate = retDate.ToString("yyyy-MM-dd");
      }
      return returnDate;
    }
     
     
    
    /// <summary>
    /// Returns one row per non-null korisnik.poreskibroj with its latest vazido, aliased pib and
    /// licencado and ordered by that number. AzurirajKomitenteAlnenor reads these two columns by
    /// name.
    /// </summary>
    public static DataSet UzmiKomitenteLicenca(System.Data.SqlClient.SqlConnection dbConn) {
      String cmdText = "select korisnik.poreskibroj as pib, max(licenca.vazido) as licencado\r\n                from licenca join \r\n                baza on baza.bazaid = licenca.bazaid join\r\n                prodaja on prodaja.prodajaid = baza.prodajaid join\r\n                korisnik on korisnik.korisnikid = prodaja.korisnikid\r\n                where korisnik.poreskibroj is not null \r\n                group by korisnik.poreskibroj\r\n                order by korisnik.poreskibroj";

      return DBData.UzmiDataSet(dbConn, cmdText);
    }
    
    /// <summary>
    /// Copies licence end dates from the SqlClient licence database into dba.kom.overadatum on the
    /// ODBC side. It loads all pib and licencado pairs, then runs one UPDATE per non-blank pib
    /// inside a single ODBC transaction. Either every update is committed, or the first exception
    /// rolls all of them back and its message is returned.
    /// </summary>
    public static String AzurirajKomitenteAlnenor(System.Data.SqlClient.SqlConnection licencaConn, System.Data.Odbc.OdbcConnection alnenorConn) {
      String returnResult = String.Empty;

      String lpib = null;
      String lnadan = null;

      // The whole pair list is read before the ODBC transaction opens, so the licence database is
      // not queried while updates are pending.
      DataSet lKom = UzmiKomitenteLicenca(licencaConn);

      OdbcCommand command = new OdbcCommand();
      command.CommandType = CommandType.Text;
      command.Connection = alnenorConn;
      command.Transaction = alnenorConn.BeginTransaction();
      try {
        foreach (DataRow loRow in lKom.Tables[0].Rows) {
          // Trim makes a pib of spaces count as blank, so that row is skipped.
          lpib = loRow["pib"].ToString().Trim();
          if (lpib != "") {
            // max() over a group is null when every vazido in that group is null. The cast then
            // throws and the whole batch is rolled back.
            DateTime lnadanDate = (DateTime)loRow["licencado"];
            lnadanDate = lnadanDate.Date;
            lnadan = lnadanDate.ToString("yyyy-MM-dd");
            // The UPDATE touches only kom rows of tip 'E' whose regbroj equals the pib, is longer
            // than one character and passes sf_cistinumstring = 1. A pib with no such row changes
            // nothing and raises no error.
            command.CommandText = "update dba.kom set overadatum = '" + lnadan + "' where kom.tip = 'E' and kom.regbroj = '" + lpib + 
              "' and length(kom.regbroj) > 1 and sf_cistinumstring(kom.regbroj) = 1";
            command.ExecuteNonQuery();
          }
        }
        // This message is set only after every row has been processed without an exception.
        returnResult = "USPEŠNO ZAVRŠENO";
      } catch (Exception e) {
         returnResult = e.Message;
         command.Transaction.Rollback();
      } 
      finally {
         // After Rollback the transaction's Connection is null, so Commit runs only on the success
         // path.
         if (command.Transaction.Connection != null) command.Transaction.Commit(); 
      }
      
      return returnResult;
    }

    
   
    /// <summary>
    /// Finds anal.analsk for a komitent by exactly one key, chosen in priority order: pib if given,
    /// else sifra, else naziv even when naziv is empty. Returns the key as text, or an empty string
    /// when nothing matches. UzmiKarticuKomitenta and KomitentRedovnoPlaca depend on that empty
    /// string.
    /// </summary>
    public static String DajAnalSKKomitenta(System.Data.Odbc.OdbcConnection dbConn, 
      String pib= "", String sifra = "", String naziv = "") {
      String analskStr = String.Empty;
      Object o = null;
      String cmdText;
      OdbcCommand command = new OdbcCommand();
      // Only the first non-empty key is used. With pib and sifra both given, sifra is ignored even
      // if it names a different komitent.
      if (pib != "") { cmdText = "select anal.analsk from dba.anal key join dba.kom where kom.regbroj = ?"; command.Parameters.AddWithValue("pib", pib); }
      else if (sifra != "") { cmdText = "select anal.analsk from dba.anal key join dba.kom where kom.sifra = ?"; command.Parameters.AddWithValue("sifra", sifra); }
      else { cmdText = "select anal.analsk from dba.anal key join dba.kom where kom.naziv = ?"; command.Parameters.AddWithValue("naziv", naziv); }
      DBData.UpisiUDBLog(dbConn, cmdText);
      command.CommandText = cmdText;
      command.Connection = dbConn;
      // ExecuteScalar returns the first column of the first row, so with several matches only one
      // analsk comes back. No row gives null, and a null column gives DBNull.
      o = command.ExecuteScalar();
      // DBNull is folded into null, so the no-row and null-value cases both end in an empty
      // string.
      if (o == DBNull.Value) o = null;
      if (o != null) {
        analskStr = o.ToString();
      }
      return analskStr;
    }


    /// <summary>
    /// Returns the cassaskom rows of one komsk, each with the grupaart name looked up by
    /// grupaartsk. An empty komid is bound as an empty string, not NULL.
    /// </summary>
    public static DataSet DajCassasContoKomitenta(System.Data.Odbc.OdbcConnection dbConn, String komid = "") {
      String cmdText;
      cmdText = "select rokplacanja, cassas, grupaartsk IDgrupaart, (select grupaart.naziv from dba.grupaart where grupaart.grupaartsk=cassaskom.grupaartsk) NazivGrupaArt " +
                "from dba.cassaskom where cassaskom.komsk=?";

      DBData.UpisiUDBLog(dbConn, cmdText);
      DataSet lDataSet = DBData.UzmiDataSet(dbConn, cmdText, komid);
      return lDataSet;
    }
  
  
    /// <summary>
    /// Returns the uslplac rows of one komsk with rabat (as rabat1), rabat2, rabat3, popust, lom
    /// and rokplacanja, plus the grupaart and tipcen names looked up per row. An empty komid is
    /// bound as an empty string.
    /// </summary>
    public static DataSet DajUslovePlacanja(System.Data.Odbc.OdbcConnection dbConn, String komid = "") {
      String cmdText;
      cmdText = "select rabat rabat1, rabat2, rabat3, popust, lom, grupaartsk grupaartID, (select grupaart.naziv from dba.grupaart where grupaart.grupaartsk=uslplac.grupaartsk) NazivGrupaArt, rokplacanja, " + 
                "tipcensk IDTipCen, (select tipcen.naziv from dba.tipcen where tipcen.tipcensk=uslplac.tipcensk) NazivTipCen from dba.uslplac where uslplac.komsk=?";

      DBData.UpisiUDBLog(dbConn, cmdText);
      DataSet lDataSet = DBData.UzmiDataSet(dbConn, cmdText, komid);
      return lDataSet;
    }
  
  
    /// <summary>
    /// Returns, as one UNION, akcpopust rows attached directly to a komitent and AkcPopustKlasKom
    /// rows attached to a komitent group, the latter expanded to every member via kom_grupakom. The
    /// first half fills grkomnaziv and klaskomnaziv with empty strings so both halves have the same
    /// columns. The query turns kurs '1' or '2' and popuniticenu 'M' into display text.
    /// </summary>
    public static DataSet DajAkcijskiPopust(System.Data.Odbc.OdbcConnection dbConn, String komid = "") {
      String cmdText1, cmdText2, cmdText;
      String cmdTextUslov = "";
      // sf_nulltonula wraps each cena and popust value before the cast to double.
      cmdText1 = "select kom.komsk komID, kom.sifra komsifra, kom.naziv komnaziv, '' grkomnaziv, '' klaskomnaziv, \r\n                (select grupaart.sifra from dba.grupaart where grupaart.grupaartsk=akcpopust.grupaartsk) grartsifra, \r\n                (select grupaart.naziv from dba.grupaart where grupaart.grupaartsk=akcpopust.grupaartsk) grartnaziv, \r\n                (select artikal.sifra from dba.artikal where artikal.artikalsk=akcpopust.artikalsk) artsifra, \r\n                (select artikal.naziv from dba.artikal where artikal.artikalsk=akcpopust.artikalsk) artnaziv, \r\n                cast(sf_nulltonula(akcpopust.cena) as double) as cena, (select valuta.oznaka from dba.valuta where valuta.valutask=akcpopust.valutask) as valuta, \r\n                (if kurs='1' then 'Zvanični' else if kurs='2' then 'Realni' else 'Iznos '||kurs endif endif) as kurs,\r\n                (if popuniticenu='M' then 'MP Cena' else 'VP Cena' endif) as popuniticenu, akcpopust.primostsnizenja, \r\n                cast(sf_nulltonula(akcpopust.popust) as double) as popust, cast(sf_nulltonula(akcpopust.popust2) as double) as popust2, \r\n                cast(sf_nulltonula(akcpopust.popust3) as double) as popust3, akcpopust.datumod, akcpopust.datumdo, akcpopust.vrstaakcije from dba.akcpopust key join dba.kom ";
      cmdText2 = "select kom.komsk komID, kom.sifra komsifra, kom.naziv komnaziv, grupakom.naziv grkomnaziv, klaskom.naziv klaskomnaziv, \r\n                (select grupaart.sifra from dba.grupaart where grupaart.grupaartsk=AkcPopustKlasKom.grupaartsk) grartsifra,\r\n                (select grupaart.naziv from dba.grupaart where grupaart.grupaartsk=AkcPopustKlasKom.grupaartsk) grartnaziv,\r\n                (select artikal.sifra from dba.artikal where artikal.artikalsk=akcpopustklaskom.artikalsk) artsifra, \r\n                (select artikal.naziv from dba.artikal where artikal.artikalsk=akcpopustklaskom.artikalsk) artnaziv,\r\n                cast(sf_nulltonula(AkcPopustKlasKom.cena) as double) as cena, (select valuta.oznaka from dba.valuta where valuta.valutask=AkcPopustKlasKom.valutask) as valuta, \r\n                (if kurs='1' then 'Zvanični' else if kurs='2' then 'Realni' else 'Iznos '||kurs endif endif) as kurs,\r\n                (if popuniticenu='M' then 'MP Cena' else 'VP Cena' endif) as popuniticenu, AkcPopustKlasKom.primostsnizenja, \r\n                cast(sf_nulltonula(AkcPopustKlasKom.popust) as double) as popust, cast(sf_nulltonula(AkcPopustKlasKom.popust2) as double) as popust2, \r\n                cast(sf_nulltonula(AkcPopustKlasKom.popust3) as double) as popust3, AkcPopustKlasKom.datumod, AkcPopustKlasKom.datumdo, AkcPopustKlasKom.VrstaAkcije \r\n                from dba.AkcPopustKlasKom key join dba.grupakom key join dba.klaskom join dba.kom_grupakom on \r\n                kom_grupakom.grupakomsk=grupakom.grupakomsk join dba.kom on kom.komsk=kom_grupakom.komsk ";
      // The same filter text is appended after each half, and komID is the alias from the select
      // list.
      if (komid != "") cmdTextUslov = "where komID=?";

      // UNION without ALL also drops rows that come out identical in both halves.
      cmdText = cmdText1 + cmdTextUslov + " union " + cmdText2 + cmdTextUslov;
      DBData.UpisiUDBLog(dbConn, cmdText);
      OdbcCommand command = new OdbcCommand(cmdText, dbConn);
      // komitent ide kao vrednost u oba dela unije
      if (komid != "") { command.Parameters.AddWithValue("komid", komid); command.Parameters.AddWithValue("komid", komid); }
      DataSet lDataSet = DBData.UzmiDataSet(command);
      return lDataSet;
    }


    /// <summary>
    /// Returns popustpoproizv rows with the komitent's name and the proizvodjac's name; the
    /// proizvodjac is itself a kom row, joined as p. An empty komid adds no WHERE and returns every
    /// row.
    /// </summary>
    public static DataSet DajPopustPoProizvKomitenta(System.Data.Odbc.OdbcConnection dbConn, String komid = "") {
      String cmdText, cmdTextUslov = "";
      cmdText = "select ppp.KomSK KomitentID, (select kom.naziv from dba.kom where kom.komsk=ppp.komsk) NazivKomitenta, \r\n                ppp.ProizvodjacSK ProizvodjacID, p.Naziv NazivProizvodjaca, ppp.popust from dba.popustpoproizv ppp join \r\n                dba.kom p on ppp.proizvodjacsk=p.komsk ";
      OdbcCommand command = new OdbcCommand();
      // The only condition begins with 'where', because the base text has none.
      if (komid != "") { cmdTextUslov = "where ppp.komsk=?"; command.Parameters.AddWithValue("komid", komid); }
      cmdText = cmdText + cmdTextUslov;
      DBData.UpisiUDBLog(dbConn, cmdText);
      command.CommandText = cmdText;
      command.Connection = dbConn;
      DataSet lDataSet = DBData.UzmiDataSet(command);
      return lDataSet;
    }
 

    /// <summary>
    /// Works in two steps. SF_LimitKomSK(komid, nadan) picks the LimitKomitenta key, and that key
    /// is written into a second query that reads the limit amounts, day counts, currency code, kurs
    /// code and obracun. Kurs '1' is shown as 'Z', '2' as 'R', and anything else as its first
    /// character.
    /// </summary>
    public static DataSet DajLimitKomitenta(System.Data.Odbc.OdbcConnection dbConn, String komid = "", String nadan = "") {
      String cmdText, limitid;
      Object o;
      DataSet lDataSet;
      cmdText = "select SF_LimitKomSK(?, ?) from sys.dummy;";
      o = null;
      // komid and nadan are bound in that order to the function's two placeholders.
      o = DBData.UzmiScalar(dbConn, cmdText, komid, nadan);
      limitid = o.ToString();
      
      // limitid is written into the text unquoted, so it must be the key value returned by the
      // function.
      cmdText = "select iznoszazabranu limit_zabrana, iznoszaupozorenje limit_upozorenje, danizazabranu broj_dana_zabrana, danizaupozorenje broj_dana_upozorenje, \r\n                " +
                "IIznosIDani oba_limita, (select valuta.oznaka from dba.valuta where valutask=LimitKomitenta.ValutaSK) valuta_limita, \r\n                " + 
                "(if Kurs='1' then 'Z' else if Kurs='2' then 'R' else cast(Kurs as char(1)) endif endif) kurs_limita, Obracun obracun_limita \r\n                " +
                "from dba.LimitKomitenta where limitkomitentask=" + limitid;
      DBData.UpisiUDBLog(dbConn, cmdText);
      lDataSet = DBData.UzmiDataSet(dbConn, cmdText);
      return lDataSet;
    }


    /// <summary>
    /// Returns agent rows joined to anal, filtered by sifra and naziv with the LIKE-or-equals rule
    /// of PodaciKomitenta. The base condition agentsk is not null lets every filter start with '
    /// and'. The text gets no trailing semicolon.
    /// </summary>
    public static DataSet PodaciAgenta(System.Data.Odbc.OdbcConnection dbConn, 
      String sifra = "", String naziv = "") {
      String cmdText;
      String whereStr = "";
      OdbcCommand command = new OdbcCommand();
      cmdText = "select agent.agentsk ID, anal.analsk, agent.sifra, agent.naziv from dba.agent key join dba.anal where agent.agentsk is not null";
      DataSet agenti;
      if (sifra != "") {
        // A value starting or ending with % uses LIKE with one more % appended, so 'P%' binds
        // 'P%%'.
        if (sifra[0].ToString() == "%" || sifra[sifra.Length-1].ToString() == "%") { whereStr = whereStr + " and agent.sifra like ?"; command.Parameters.AddWithValue("sifra", sifra + "%"); }
        else { whereStr = whereStr + " and agent.sifra = ?"; command.Parameters.AddWithValue("sifra", sifra); }
      }
      if (naziv != "") {
        if (naziv[0].ToString() == "%" || naziv[naziv.Length-1].ToString() == "%") { whereStr = whereStr + " and agent.naziv like ?"; command.Parameters.AddWithValue("naziv", naziv + "%"); }
        else { whereStr = whereStr + " and agent.naziv = ?"; command.Parameters.AddWithValue("naziv", naziv); }
      }
      cmdText = cmdText + whereStr;
      DBData.UpisiUDBLog(dbConn, cmdText);
      command.CommandText = cmdText;
      command.Connection = dbConn;
      agenti = DBData.UzmiDataSet(command);
      return agenti;
    }


    /// <summary>
    /// ID is bound to both placeholders. An empty ID makes ? = '' true and returns the agents of
    /// every komitent through KomAgenta; a non-empty ID keeps only that komsk. An agent assigned to
    /// several komitents appears once per assignment. The email comes from the agent's lice when
    /// licesk is set, else from its kom row, else it is null.
    /// </summary>
    public static DataSet AgentiKomitenta(System.Data.Odbc.OdbcConnection dbConn, 
      String ID = "") {
      String cmdText;
      cmdText = "select agent.agentsk ID, agent.sifra, agent.naziv, if agent.licesk is not null then (select lice.email from dba.lice where lice.licesk=agent.licesk)\r\n                        else if agent.komsk is not null then (select kom.email from dba.kom where kom.komsk=agent.komsk) endif endif email \r\n                        from dba.agent key join dba.KomAgenta where ? = '' or KomAgenta.komsk=?";
      
      DataSet agenti;
      DBData.UpisiUDBLog(dbConn, cmdText);
      agenti = DBData.UzmiDataSet(dbConn, cmdText, ID, ID);
      return agenti;
    }

    /// <summary>
    /// Assigns an agent to a komitent through sf_wsdodeliagentakomitentu in a transaction, with
    /// AgentID bound before KomID. Results and failures are handled as in UbaciKomitenta.
    /// </summary>
    public static String DodeliAgentaKomitentu(System.Data.Odbc.OdbcConnection dbConn, 
      String AgentID = "", String KomID = "") {
      String returnID = String.Empty;
      Object o = null;

      // Two placeholders, AgentID first and KomID second, as added below.
      String cmdText = "select sf_wsdodeliagentakomitentu(?, ?) from sys.dummy;";
      DBData.UpisiUDBLog(dbConn, cmdText);
      /* Pre izvršavanja komande treba proveriti sve parametre na SQL injection. */
      if (DBData.ProveriInsDelUpd(String.Join(" ", cmdText, AgentID, KomID))) {
        return "Nedozvoljeni argumenti !!!";
      }
      OdbcCommand command = new OdbcCommand(cmdText);
      command.Parameters.AddWithValue("AgentID", AgentID);
      command.Parameters.AddWithValue("KomID", KomID);
      command.Connection = dbConn;
      command.Transaction = dbConn.BeginTransaction();
      try {
        o = command.ExecuteScalar();
        returnID = o.ToString();
      } catch (Exception e) {
         returnID = e.Message;
         command.Transaction.Rollback();
      } 
      finally {
         if (command.Transaction != null && command.Transaction.Connection != null) command.Transaction.Commit(); 
      }

      return returnID;
    }

    /// <summary>
    /// Lists the groups of the klaskom whose sifra is 'Kom', with their member komitents and each
    /// member's analsk. The left outer joins keep a group with no members as one row with null
    /// komitent columns. Filters on the class name, group sifra and group name use the
    /// LIKE-or-equals rule.
    /// </summary>
    public static DataSet GrupeKomitenata(System.Data.Odbc.OdbcConnection dbConn, 
      String nazivklaskom = "", String sifragrupakom = "", String nazivgrupakom = "") {
      String cmdText;
      String whereStr = "";
      OdbcCommand command = new OdbcCommand();
      // The fixed condition klaskom.sifra='Kom' lets every filter start with ' and'.
      cmdText = "select KlasKom.Naziv NazivKlasKom, GrupaKom.Sifra SifraGrupeKom, GrupaKom.Naziv NazivGrupeKom, kom.komsk KomID, (select anal.analsk from dba.anal where anal.komsk=kom.komsk) AnalID, kom.sifra SifraKom, kom.naziv NazivKom from dba.klaskom key join dba.grupakom left outer join dba.kom_grupakom left outer join dba.kom where klaskom.sifra='Kom'";
      DataSet grupekomitenata;
      if (nazivklaskom != "") {
        if (nazivklaskom[0].ToString() == "%" || nazivklaskom[nazivklaskom.Length-1].ToString() == "%") { whereStr = whereStr + " and klaskom.naziv like ?"; command.Parameters.AddWithValue("nazivklaskom", nazivklaskom + "%"); }
        else { whereStr = whereStr + " and klaskom.naziv = ?"; command.Parameters.AddWithValue("nazivklaskom", nazivklaskom); }
      }
      if (sifragrupakom != "") {
        if (sifragrupakom[0].ToString() == "%" || sifragrupakom[sifragrupakom.Length-1].ToString() == "%") { whereStr = whereStr + " and grupakom.sifra like ?"; command.Parameters.AddWithValue("sifragrupakom", sifragrupakom + "%"); }
        else { whereStr = whereStr + " and grupakom.sifra = ?"; command.Parameters.AddWithValue("sifragrupakom", sifragrupakom); }
      }
      if (nazivgrupakom != "") {
        if (nazivgrupakom[0].ToString() == "%" || nazivgrupakom[nazivgrupakom.Length-1].ToString() == "%") { whereStr = whereStr + " and grupakom.naziv like ?"; command.Parameters.AddWithValue("nazivgrupakom", nazivgrupakom + "%"); }
        else { whereStr = whereStr + " and grupakom.naziv = ?"; command.Parameters.AddWithValue("nazivgrupakom", nazivgrupakom); }
      }
      
      cmdText = cmdText + whereStr + ";";
      DBData.UpisiUDBLog(dbConn, cmdText);
      command.CommandText = cmdText;
      command.Connection = dbConn;
      grupekomitenata = DBData.UzmiDataSet(command);
      return grupekomitenata;
    }


    /// <summary>
    /// Reads slob_kol_1 to slob_kol_9 and centrala from kom (tip 'E') with the ID, sifra, naziv and
    /// pib filters of PodaciKomitenta. AzurirajKomitentaOstalo writes the same slob_kol columns.
    /// </summary>
    public static DataSet PodaciKomitentaOstalo(System.Data.Odbc.OdbcConnection dbConn, 
      String sifra = "", String naziv = "", String pib="", String ID = "") {
      String cmdText;
      String whereStr = "";
      OdbcCommand command = new OdbcCommand();
      cmdText = "select kom.komsk ID, (select anal.analsk from dba.anal where anal.komsk=kom.komsk) AnalID, \r\n                            kom.sifra, kom.naziv interninaziv, kom.slob_kol_1, kom.slob_kol_2, kom.slob_kol_3,\r\n                            kom.slob_kol_4, kom.slob_kol_5, kom.slob_kol_6, kom.slob_kol_7, kom.slob_kol_8, kom.slob_kol_9, kom.centrala \r\n                from dba.kom where kom.tip='E'";
      DataSet komitenti;
      if (ID != "") { whereStr = whereStr + " and kom.komsk=?"; command.Parameters.AddWithValue("ID", ID); }
      if (sifra != "") {
        if (sifra[0].ToString() == "%" || sifra[sifra.Length - 1].ToString() == "%") { whereStr = whereStr + " and kom.sifra like ?"; command.Parameters.AddWithValue("sifra", sifra + "%"); }
        else { whereStr = whereStr + " and kom.sifra = ?"; command.Parameters.AddWithValue("sifra", sifra); }
      }
      if (naziv != "") {
        if (naziv[0].ToString() == "%" || naziv[naziv.Length - 1].ToString() == "%") { whereStr = whereStr + " and kom.naziv like ?"; command.Parameters.AddWithValue("naziv", naziv + "%"); }
        else { whereStr = whereStr + " and kom.naziv = ?"; command.Parameters.AddWithValue("naziv", naziv); }
      }
      if (pib != "") { whereStr = whereStr + " and kom.regbroj=?"; command.Parameters.AddWithValue("pib", pib); }
      cmdText = cmdText + whereStr + ";";
      DBData.UpisiUDBLog(dbConn, cmdText);
      command.CommandText = cmdText;
      command.Connection = dbConn;
      komitenti = DBData.UzmiDataSet(command);
      return komitenti;
    }

    /// <summary>
    /// Writes the nine slob_kol values and a price type for the komitent kljuc through
    /// sf_wsazurirajkomitentaostalo. It uses the usual refusal check, transaction and string
    /// result, and returns the function's value or the exception message in kljuc.
    /// </summary>
    public static String AzurirajKomitentaOstalo(System.Data.Odbc.OdbcConnection dbConn, String kljuc = "", 
      String slob_kol_1 = "", String slob_kol_2 = "", String slob_kol_3 = "", String slob_kol_4 = "", String slob_kol_5 = "",
      String slob_kol_6 = "", String slob_kol_7 = "", String slob_kol_8 = "", String slob_kol_9 = "", String tipcenkup = "")
    {
      // The text is assembled in pieces but holds eleven placeholders: kljuc, the nine slob_kol
      // values and tipcenkup, bound in that order.
      String cmdText = "select sf_wsazurirajkomitentaostalo(?, ?, ?, ?, ?, " + 
        "?, ?, ?, ?, ?,";
      cmdText = cmdText + "? ) from sys.dummy;";
      DBData.UpisiUDBLog(dbConn, cmdText);

      Object o = null;
      /* Pre izvršavanja komande treba proveriti sve parametre na SQL injection. */
      if (DBData.ProveriInsDelUpd(String.Join(" ", cmdText, kljuc, slob_kol_1, slob_kol_2, slob_kol_3, slob_kol_4, slob_kol_5, slob_kol_6, slob_kol_7, slob_kol_8, slob_kol_9, tipcenkup))) {
        return "Nedozvoljeni argumenti !!!";
      }
      OdbcCommand command = new OdbcCommand(cmdText);
      command.Parameters.AddWithValue("kljuc", kljuc);
      command.Parameters.AddWithValue("slob_kol_1", slob_kol_1);
      command.Parameters.AddWithValue("slob_kol_2", slob_kol_2);
      command.Parameters.AddWithValue("slob_kol_3", slob_kol_3);
      command.Parameters.AddWithValue("slob_kol_4", slob_kol_4);
      command.Parameters.AddWithValue("slob_kol_5", slob_kol_5);
      command.Parameters.AddWithValue("slob_kol_6", slob_kol_6);
      command.Parameters.AddWithValue("slob_kol_7", slob_kol_7);
      command.Parameters.AddWithValue("slob_kol_8", slob_kol_8);
      command.Parameters.AddWithValue("slob_kol_9", slob_kol_9);
      // prazan tip cenovnika ide kao NULL
      command.Parameters.AddWithValue("tipcenkup", tipcenkup == "" ? (object)DBNull.Value : tipcenkup);
      command.Connection = dbConn;
      command.Transaction = dbConn.BeginTransaction();
      try {
        o = command.ExecuteScalar();
        kljuc = o.ToString();
      } catch (Exception e) {
         kljuc = e.Message;
         command.Transaction.Rollback();
      } 
      finally {
         if (command.Transaction != null && command.Transaction.Connection != null) command.Transaction.Commit(); 
      }

      return kljuc;
    }


    /// <summary>
    /// Returns customer card rows with their card type and the popust per article group from
    /// UslPlacTipaKarticeKupca, so a card appears once per discount row of its type. Filters on
    /// sifra, barkod, komitent and lice use the LIKE-or-equals rule; aktivan is compared for
    /// equality, and uslov is ANDed in parentheses.
    /// </summary>
    public static DataSet PopustPoKarticiKupca(System.Data.Odbc.OdbcConnection dbConn, String sifrakartice = "", String barkodkartice = "", 
      String aktivan = "", String komitent = "", String lice = "", String uslov = "") {
      String cmdText;
      String whereStr = "";
      OdbcCommand command = new OdbcCommand();
      cmdText = "select karticakupca.sifra, karticakupca.barkod, karticakupca.aktivan, (select kom.naziv from dba.kom where kom.komsk=karticakupca.komsk) komitent, \r\n                            karticakupca.naziv lice, karticakupca.drodj datumotvaranja, (select podr.naziv from dba.podr where podr.podrsk=karticakupca.podrsk) mesto, \r\n                            karticakupca.adresa, karticakupca.tel, karticakupca.tel2, karticakupca.email, karticakupca.pol, karticakupca.drodjnosioca datumrodjenja, \r\n                            karticakupca.jmbg, tipkarticekupca.sifra sifratipakartice, tipkarticekupca.naziv nazivtipakartice, tipkarticekupca.od_iznosa odiznosa, \r\n                            tipkarticekupca.do_iznosa doiznosa, (select grupaart.ceonaziv from dba.grupaart where grupaart.grupaartsk=uslplactipakarticekupca.grupaartsk) grupaartikla,\r\n                            UslPlacTipaKarticeKupca.popust popust \r\n                            from dba.karticakupca key join dba.tipkarticekupca key join dba.UslPlacTipaKarticeKupca where karticakupca.sifra is not null ";
      DataSet komitenti;
      if (sifrakartice != "") {
        if (sifrakartice[0].ToString() == "%" || sifrakartice[sifrakartice.Length-1].ToString() == "%") { whereStr = whereStr + " and karticakupca.sifra like ?"; command.Parameters.AddWithValue("sifrakartice", sifrakartice + "%"); }
        else { whereStr = whereStr + " and karticakupca.sifra = ?"; command.Parameters.AddWithValue("sifrakartice", sifrakartice); }
      }
      if (barkodkartice != "") {
        if (barkodkartice[0].ToString() == "%" || barkodkartice[barkodkartice.Length-1].ToString() == "%") { whereStr = whereStr + " and karticakupca.barkod like ?"; command.Parameters.AddWithValue("barkodkartice", barkodkartice + "%"); }
        else { whereStr = whereStr + " and karticakupca.barkod = ?"; command.Parameters.AddWithValue("barkodkartice", barkodkartice); }
      }
      if (komitent != "") {
        // komitent here is the select-list alias holding the kom name, so this filter compares
        // names, not keys.
        if (komitent[0].ToString() == "%" || komitent[komitent.Length-1].ToString() == "%") { whereStr = whereStr + " and komitent like ?"; command.Parameters.AddWithValue("komitent", komitent + "%"); }
        else { whereStr = whereStr + " and komitent = ?"; command.Parameters.AddWithValue("komitent", komitent); }
      }
      if (lice != "") {
        if (lice[0].ToString() == "%" || lice[lice.Length-1].ToString() == "%") { whereStr = whereStr + " and karticakupca.naziv like ?"; command.Parameters.AddWithValue("lice", lice + "%"); }
        else { whereStr = whereStr + " and karticakupca.naziv = ?"; command.Parameters.AddWithValue("lice", lice); }
      }
      // aktivan is bound as given, with no normalization to 'D' or 'N'.
      if (aktivan != "") { whereStr = whereStr + " and karticakupca.aktivan=?"; command.Parameters.AddWithValue("aktivan", aktivan); }
      if (uslov != "") whereStr = whereStr + " and (" + uslov + ")";
      
      cmdText = cmdText + whereStr + ";";
      DBData.UpisiUDBLog(dbConn, cmdText);
      command.CommandText = cmdText;
      command.Connection = dbConn;
      komitenti = DBData.UzmiDataSet(command);

      return komitenti;
    }

    /// <summary>
    /// Sums spending and discount per card from prodajapomp rows that have a card number,
    /// optionally narrowed by card number, barcode and an inclusive date range. Each line is
    /// rounded to two decimals before summing: kol 3 at cena 9.99 gives 29.97, and at popuststav 10
    /// the discount line is 2.997, rounded to 3.00.
    /// </summary>
    public static DataSet PotrosnjaPoKarticiKupca(System.Data.Odbc.OdbcConnection dbConn, String sifrakartice = "", String barkodkartice = "", 
      String datumod = "", String datumdo = "") {
      String cmdText;
      String whereStr = "";
      OdbcCommand command = new OdbcCommand();

      cmdText = "select brojkartice sifrakartice, barkodkartice, korisniksakartice, komitentkartice, cast(sum(round(kol*cena,2)) as decimal(30,2)) potrosnja, \r\n                            cast(sum(round(kol*cena*popuststav/100,2)) as decimal(30,2)) popust \r\n                            from dba.prodajapomp where brojkartice is not null ";
      DataSet komitenti;
      if (sifrakartice != "") {
        if (sifrakartice[0].ToString() == "%" || sifrakartice[sifrakartice.Length-1].ToString() == "%") { whereStr = whereStr + " and prodajapomp.brojkartice like ?"; command.Parameters.AddWithValue("sifrakartice", sifrakartice + "%"); }
        else { whereStr = whereStr + " and prodajapomp.brojkartice = ?"; command.Parameters.AddWithValue("sifrakartice", sifrakartice); }
      }
      if (barkodkartice != "") {
        if (barkodkartice[0].ToString() == "%" || barkodkartice[barkodkartice.Length-1].ToString() == "%") { whereStr = whereStr + " and prodajapomp.barkodkartice like ?"; command.Parameters.AddWithValue("barkodkartice", barkodkartice + "%"); }
        else { whereStr = whereStr + " and prodajapomp.barkodkartice = ?"; command.Parameters.AddWithValue("barkodkartice", barkodkartice); }
      }
      // Both date bounds are inclusive and are bound as text, so their format must be one the
      // database accepts for prodajapomp.datum.
      if (datumod != "") { whereStr = whereStr + " and prodajapomp.datum >= ?"; command.Parameters.AddWithValue("datumod", datumod); }
      if (datumdo != "") { whereStr = whereStr + " and prodajapomp.datum <= ?"; command.Parameters.AddWithValue("datumdo", datumdo); }
      
      // GROUP BY comes after the filters, so the WHERE text must be complete by this point. Each
      // distinct combination of card number, barcode, user and komitent gives one row.
      cmdText = cmdText + whereStr + " group by brojkartice, barkodkartice, korisniksakartice, komitentkartice;";
      DBData.UpisiUDBLog(dbConn, cmdText);
      command.CommandText = cmdText;
      command.Connection = dbConn;
      komitenti = DBData.UzmiDataSet(command);

      return komitenti;
    }
    
    /// <summary>
    /// Returns line-level sales from prodajapomp with non-zero kol, filtered by card number,
    /// barcode, inclusive dates, and article sifra or naziv. Unlike PotrosnjaPoKarticiKupca it does
    /// not require a card number, so with no card filter it also returns sales made without a card.
    /// </summary>
    public static DataSet ProdajaPoKarticiKupca(System.Data.Odbc.OdbcConnection dbConn, String sifrakartice = "", String barkodkartice = "", 
      String datumod = "", String datumdo = "", String artsifra = "", String artnaziv = "") {
      String cmdText;
      String whereStr = "";
      OdbcCommand command = new OdbcCommand();
      cmdText = "select datum, vreme, kasir, prodavnica, brojkartice, barkodkartice, korisniksakartice, komitentkartice, artsifra, \r\n                            artnaziv, jdm, kol, cena, popust from dba.prodajapomp where kol<>0 ";
      DataSet komitenti;
      if (sifrakartice != "") {
        if (sifrakartice[0].ToString() == "%" || sifrakartice[sifrakartice.Length-1].ToString() == "%") { whereStr = whereStr + " and prodajapomp.brojkartice like ?"; command.Parameters.AddWithValue("sifrakartice", sifrakartice + "%"); }
        else { whereStr = whereStr + " and prodajapomp.brojkartice = ?"; command.Parameters.AddWithValue("sifrakartice", sifrakartice); }
      }
      if (barkodkartice != "") {
        if (barkodkartice[0].ToString() == "%" || barkodkartice[barkodkartice.Length-1].ToString() == "%") { whereStr = whereStr + " and prodajapomp.barkodkartice like ?"; command.Parameters.AddWithValue("barkodkartice", barkodkartice + "%"); }
        else { whereStr = whereStr + " and prodajapomp.barkodkartice = ?"; command.Parameters.AddWithValue("barkodkartice", barkodkartice); }
      }
      if (datumod != "") { whereStr = whereStr + " and prodajapomp.datum >= ?"; command.Parameters.AddWithValue("datumod", datumod); }
      if (datumdo != "") { whereStr = whereStr + " and prodajapomp.datum <= ?"; command.Parameters.AddWithValue("datumdo", datumdo); }
      // artsifra and artnaziv follow the LIKE-or-equals rule, so '%KAFA' binds '%KAFA%'.
      if (artsifra != "") {
        if (artsifra[0].ToString() == "%" || artsifra[artsifra.Length-1].ToString() == "%") { whereStr = whereStr + " and prodajapomp.artsifra like ?"; command.Parameters.AddWithValue("artsifra", artsifra + "%"); }
        else { whereStr = whereStr + " and prodajapomp.artsifra = ?"; command.Parameters.AddWithValue("artsifra", artsifra); }
      }
      if (artnaziv != "") {
        if (artnaziv[0].ToString() == "%" || artnaziv[artnaziv.Length-1].ToString() == "%") { whereStr = whereStr + " and prodajapomp.artnaziv like ?"; command.Parameters.AddWithValue("artnaziv", artnaziv + "%"); }
        else { whereStr = whereStr + " and prodajapomp.artnaziv = ?"; command.Parameters.AddWithValue("artnaziv", artnaziv); }
      }

      cmdText = cmdText + whereStr + ";";
      DBData.UpisiUDBLog(dbConn, cmdText);
      command.CommandText = cmdText;
      command.Connection = dbConn;
      komitenti = DBData.UzmiDataSet(command);

      return komitenti;
    }
   
    /// <summary>
    /// Produces the zaduzenje report through SP_WSZaduzenjeKomitenata. It normalizes the flags,
    /// resolves both currency codes to keys or NULL, and fills empty numeric arguments with 0 or 1.
    /// Twelve values are written into the call text and sixteen are bound.
    /// </summary>
    public static DataSet ZaduzenjeKomitenata(System.Data.Odbc.OdbcConnection dbConn, 
      String as_datum = "", String as_zr = "", String as_valuta = "", String as_kursvalprikaz = "", 
      String as_kurs = "", String as_valutazad = "", String as_profakture = "", String as_miniznosabs = "", 
      String as_miniznos = "", String as_komsk = "", String as_komsifra="", String as_komnaziv="", String as_orgjed = "", 
      String as_kupdob = "", String as_sort = "", String as_komagenta = "", String as_agent = "", 
      String as_uplatebezkom = "", String as_bezinternih = "", String as_komnazivstavka = "",
      String as_period1 = "", String as_period2 = "", String as_period3 = "", String as_period4 = "",
      String as_period5 = "", String as_period6 = "", String as_period7 = "", String as_period8 = "") {
      String cmdText;
      String lvalutask;
      String lvalutazadsk;
      Object o = null;

      // zr becomes 'Z' unless it is 'R', and sort becomes 'N' unless 'S'. komnazivstavka becomes
      // 'D' unless 'N', so an empty komnazivstavka means 'D', while an empty sort means 'N'.
      if (as_zr != "R") as_zr = "Z";
      if (as_sort != "S") as_sort = "N";
      if (as_komnazivstavka != "N") as_komnazivstavka = "D";
      
      if (as_valuta != "") {
        cmdText = "select coalesce(valutask,SF_GlavnaValuta(*)) from dba.valuta where oznaka=?";
        DBData.UpisiUDBLog(dbConn, cmdText);
        o = DBData.UzmiScalar(dbConn, cmdText, as_valuta);
        // A currency code that is empty or yields null becomes the unquoted word NULL. It does not
        // fall back to the main currency as it does in StanjeKomitenata.
        if (o != null) lvalutask = o.ToString(); else lvalutask = "NULL";
      } else lvalutask = "NULL";
      
      if (as_valutazad != "") {
        cmdText = "select coalesce(valutask,SF_GlavnaValuta(*)) from dba.valuta where oznaka=?";
        DBData.UpisiUDBLog(dbConn, cmdText);
        o = DBData.UzmiScalar(dbConn, cmdText, as_valutazad);
        if (o != null) lvalutazadsk = o.ToString(); else lvalutazadsk = "NULL";
      } else lvalutazadsk = "NULL";
      
      // An empty miniznos becomes 0 and an empty kurs becomes 1. Non-empty values are passed
      // through as given and bound as text.
      if (as_miniznos == "") as_miniznos = "0";
      // miniznosabs defaults to 'D' unless it is 'N'. profakture, komagenta, uplatebezkom and
      // bezinternih default the other way, to 'N' unless 'D'.
      if (as_miniznosabs != "N") as_miniznosabs = "D";
      if (as_kurs == "") as_kurs = "1";
      if (as_profakture != "D") as_profakture = "N";
      if (as_kursvalprikaz != "P") as_kursvalprikaz = "S";
      if (as_komagenta != "D") as_komagenta = "N";
      if (as_uplatebezkom != "D") as_uplatebezkom = "N";
      if (as_bezinternih != "D") as_bezinternih = "N";

      // Each empty period becomes 0, so all eight period placeholders always receive a value.
      if (as_period1 == "") as_period1 = "0";
      if (as_period2 == "") as_period2 = "0";
      if (as_period3 == "") as_period3 = "0";
      if (as_period4 == "") as_period4 = "0";
      if (as_period5 == "") as_period5 = "0";
      if (as_period6 == "") as_period6 = "0";
      if (as_period7 == "") as_period7 = "0";
      if (as_period8 == "") as_period8 = "0";

      // kupdob is 'D' or else 'K'. There is no third value here, unlike the 'S' in
      // StanjeKomitenata.
      if (as_kupdob != "D") as_kupdob = "K";

      // Sixteen ? placeholders are filled in order by datum, kurs, miniznos, period1 to period8,
      // komsifra, komnaziv, komsk, orgjed and agent. Reordering either the text or the value list
      // changes which argument reaches which procedure parameter.
      cmdText = "call dba.SP_WSZaduzenjeKomitenata('" + as_komnazivstavka + "', '" + as_sort + "', '" + as_zr + "', ?, " + lvalutask + ", '" + as_kursvalprikaz + "', ?" +
                  ", " + lvalutazadsk + ", '" + as_profakture + "', '" + as_miniznosabs + "', ?, ?, ?, ?, ?, " +
                  "?, ?, ?, ?, '" + as_kupdob + "', ?, ?, " +
                  "?, ?, '" + as_komagenta + "', ?, '" + as_uplatebezkom + "', '" + as_bezinternih + "');";
      DataSet lDataSet;
      DBData.UpisiUDBLog(dbConn, cmdText);
      // prazna vrednost ide kao NULL
      lDataSet = DBData.UzmiDataSet(dbConn, cmdText,
        as_datum, as_kurs, as_miniznos, as_period1, as_period2, as_period3, as_period4, as_period5, as_period6, as_period7, as_period8,
        as_komsifra == "" ? (object)DBNull.Value : as_komsifra,
        as_komnaziv == "" ? (object)DBNull.Value : as_komnaziv,
        as_komsk == "" ? (object)DBNull.Value : as_komsk,
        as_orgjed == "" ? (object)DBNull.Value : as_orgjed,
        as_agent == "" ? (object)DBNull.Value : as_agent);
      return lDataSet;
    }
    
    /// <summary>
    /// Prepares its arguments exactly as ZaduzenjeKomitenata does; only the procedure differs,
    /// SP_WSZaduzenjeKomitenataZbirno. The two methods must change together if the argument
    /// handling is to stay the same.
    /// </summary>
    public static DataSet ZaduzenjeKomitenataZbirno(System.Data.Odbc.OdbcConnection dbConn,
      String as_datum = "", String as_zr = "", String as_valuta = "", String as_kursvalprikaz = "",
      String as_kurs = "", String as_valutazad = "", String as_profakture = "", String as_miniznosabs = "",
      String as_miniznos = "", String as_komsk = "", String as_komsifra = "", String as_komnaziv = "", String as_orgjed = "",
      String as_kupdob = "", String as_sort = "", String as_komagenta = "", String as_agent = "",
      String as_uplatebezkom = "", String as_bezinternih = "", String as_komnazivstavka = "",
      String as_period1 = "", String as_period2 = "", String as_period3 = "", String as_period4 = "",
      String as_period5 = "", String as_period6 = "", String as_period7 = "", String as_period8 = "") {
      String cmdText;
      String lvalutask;
      String lvalutazadsk;
      Object o = null;

      if (as_zr != "R") as_zr = "Z";
      if (as_sort != "S") as_sort = "N";
      if (as_komnazivstavka != "N") as_komnazivstavka = "D";

      if (as_valuta != "") {
        cmdText = "select coalesce(valutask,SF_GlavnaValuta(*)) from dba.valuta where oznaka=?";
        DBData.UpisiUDBLog(dbConn, cmdText);
        o = DBData.UzmiScalar(dbConn, cmdText, as_valuta);
        // As in ZaduzenjeKomitenata, an unknown code gives the word NULL in the call text.
        if (o != null) lvalutask = o.ToString(); else lvalutask = "NULL";
      } else lvalutask = "NULL";

      if (as_valutazad != "") {
        cmdText = "select coalesce(valutask,SF_GlavnaValuta(*)) from dba.valuta where oznaka=?";
        DBData.UpisiUDBLog(dbConn, cmdText);
        o = DBData.UzmiScalar(dbConn, cmdText, as_valutazad);
        if (o != null) lvalutazadsk = o.ToString(); else lvalutazadsk = "NULL";
      } else lvalutazadsk = "NULL";

      if (as_miniznos == "") as_miniznos = "0";
      if (as_miniznosabs != "N") as_miniznosabs = "D";
      if (as_kurs == "") as_kurs = "1";
      if (as_profakture != "D") as_profakture = "N";
      if (as_kursvalprikaz != "P") as_kursvalprikaz = "S";
      if (as_komagenta != "D") as_komagenta = "N";
      if (as_uplatebezkom != "D") as_uplatebezkom = "N";
      if (as_bezinternih != "D") as_bezinternih = "N";

      if (as_period1 == "") as_period1 = "0";
      if (as_period2 == "") as_period2 = "0";
      if (as_period3 == "") as_period3 = "0";
      if (as_period4 == "") as_period4 = "0";
      if (as_period5 == "") as_period5 = "0";
      if (as_period6 == "") as_period6 = "0";
      if (as_period7 == "") as_period7 = "0";
      if (as_period8 == "") as_period8 = "0";

      if (as_kupdob != "D") as_kupdob = "K";

      // The same sixteen placeholders in the same order as ZaduzenjeKomitenata, filled by the
      // identical value list below.
      cmdText = "call dba.SP_WSZaduzenjeKomitenataZbirno('" + as_komnazivstavka + "', '" + as_sort + "', '" + as_zr + "', ?, " + lvalutask + ", '" + as_kursvalprikaz + "', ?" +
                  ", " + lvalutazadsk + ", '" + as_profakture + "', '" + as_miniznosabs + "', ?, ?, ?, ?, ?, " +
                  "?, ?, ?, ?, '" + as_kupdob + "', ?, ?, " +
                  "?, ?, '" + as_komagenta + "', ?, '" + as_uplatebezkom + "', '" + as_bezinternih + "');";
      DataSet lDataSet;
      DBData.UpisiUDBLog(dbConn, cmdText);
      // prazna vrednost ide kao NULL
      lDataSet = DBData.UzmiDataSet(dbConn, cmdText,
        as_datum, as_kurs, as_miniznos, as_period1, as_period2, as_period3, as_period4, as_period5, as_period6, as_period7, as_period8,
        as_komsifra == "" ? (object)DBNull.Value : as_komsifra,
        as_komnaziv == "" ? (object)DBNull.Value : as_komnaziv,
        as_komsk == "" ? (object)DBNull.Value : as_komsk,
        as_orgjed == "" ? (object)DBNull.Value : as_orgjed,
        as_agent == "" ? (object)DBNull.Value : as_agent);
      return lDataSet;
    }

    /// <summary>
    /// Calls SP_WSStanjeZiroRacuna with datum bound as text. An empty datum is sent as an empty
    /// string, not NULL.
    /// </summary>
    public static DataSet StanjeTekucihRacuna(System.Data.Odbc.OdbcConnection dbConn, 
      String datum = "") {
      String cmdText = "call dba.SP_WSStanjeZiroRacuna(?);";
      DBData.UpisiUDBLog(dbConn, cmdText);
      DataSet lDataSet = DBData.UzmiDataSet(dbConn, cmdText, datum);
      return lDataSet;
    }

    /// <summary>
    /// Calls SP_WSDospecaIF after turning the document currency code and the vrstadok brojbpref
    /// into keys, each written unquoted or as NULL. kn defaults to 'K', poslovanje to 'Z' and
    /// negsal to 'N', but only when empty; any other value is passed on unchanged.
    /// </summary>
    public static DataSet DospecaIF(System.Data.Odbc.OdbcConnection dbConn,
        String datumod = "", String datumdo = "", String agent = "", String komitent = "", String klaskom = "", 
        String grupakom = "", String valutadok = "", String kn = "", String statusdok = "", String poslovanje = "",
        String fapf = "", String vrstadok = "", String negsal = "") {
        String cmdText;
        Object o = null;

        if (valutadok != "") {
          cmdText = "select coalesce(valutask,SF_GlavnaValuta(*)) from dba.valuta where oznaka=?";
          DBData.UpisiUDBLog(dbConn, cmdText);
          o = DBData.UzmiScalar(dbConn, cmdText, valutadok);
          if (o != null) valutadok = o.ToString(); else valutadok = "NULL";
        } else valutadok = "NULL";
        if (kn == "") kn = "K";
        if (poslovanje == "") poslovanje = "Z";
        if (negsal == "") negsal = "N";
        if (vrstadok != "") {
          // vrstadok arrives as a brojbpref and is replaced by its vrstadoksk, or by NULL when
          // nothing is found.
          cmdText = "select vrstadoksk from dba.vrstadok where brojbpref=?";
          DBData.UpisiUDBLog(dbConn, cmdText);
          o = DBData.UzmiScalar(dbConn, cmdText, vrstadok);
          if (o != null) vrstadok = o.ToString(); else vrstadok = "NULL";
        } else vrstadok = "NULL";
       
        // Eleven placeholders, in order: datumod, datumdo, agent, komitent, klaskom, grupakom,
        // then kn, statusdok, poslovanje, fapf, then negsal. The two inlined keys sit between
        // these groups.
        cmdText = "call dba.SP_WSDospecaIF(?,?,?,?,?,?," +
            valutadok + ",?,?,?,?," + vrstadok + ",?);";
        DBData.UpisiUDBLog(dbConn, cmdText);
        // prazna vrednost ide kao NULL
      DataSet lDataSet = DBData.UzmiDataSet(dbConn, cmdText,
        datumod, datumdo,
        agent == "" ? (object)DBNull.Value : agent,
        komitent == "" ? (object)DBNull.Value : komitent,
        klaskom == "" ? (object)DBNull.Value : klaskom,
        grupakom == "" ? (object)DBNull.Value : grupakom,
        kn,
        statusdok == "" ? (object)DBNull.Value : statusdok,
        poslovanje,
        fapf == "" ? (object)DBNull.Value : fapf,
        negsal);
      return lDataSet;
    }

    /// <summary>
    /// Same as DospecaIF without the agent argument. It calls SP_WSDospecaUF with ten placeholders
    /// and the same defaults and key lookups.
    /// </summary>
    public static DataSet DospecaUF(System.Data.Odbc.OdbcConnection dbConn,
        String datumod = "", String datumdo = "", String komitent = "", String klaskom = "", String grupakom = "", 
        String valutadok = "", String kn = "", String statusdok = "", String poslovanje = "",
        String fapf = "", String vrstadok = "", String negsal = "") {
        String cmdText;
        Object o = null;

        if (valutadok != "") {
          cmdText = "select coalesce(valutask,SF_GlavnaValuta(*)) from dba.valuta where oznaka=?";
          DBData.UpisiUDBLog(dbConn, cmdText);
          o = DBData.UzmiScalar(dbConn, cmdText, valutadok);
          if (o != null) valutadok = o.ToString(); else valutadok = "NULL";
        } else valutadok = "NULL";
        if (kn == "") kn = "K";
        if (poslovanje == "") poslovanje = "Z";
        if (negsal == "") negsal = "N";
        if (vrstadok != "") {
          cmdText = "select vrstadoksk from dba.vrstadok where brojbpref=?";
          DBData.UpisiUDBLog(dbConn, cmdText);
          o = DBData.UzmiScalar(dbConn, cmdText, vrstadok);
          if (o != null) vrstadok = o.ToString(); else vrstadok = "NULL";
        } else vrstadok = "NULL";

        // Ten placeholders, in order: datumod, datumdo, komitent, klaskom, grupakom, kn,
        // statusdok, poslovanje, fapf, negsal.
        cmdText = "call dba.SP_WSDospecaUF(?,?,?,?,?," +
            valutadok + ",?,?,?,?," + vrstadok + ",?);";
        DBData.UpisiUDBLog(dbConn, cmdText);
        // prazna vrednost ide kao NULL
      DataSet lDataSet = DBData.UzmiDataSet(dbConn, cmdText,
        datumod, datumdo,
        komitent == "" ? (object)DBNull.Value : komitent,
        klaskom == "" ? (object)DBNull.Value : klaskom,
        grupakom == "" ? (object)DBNull.Value : grupakom,
        kn,
        statusdok == "" ? (object)DBNull.Value : statusdok,
        poslovanje,
        fapf == "" ? (object)DBNull.Value : fapf,
        negsal);
      return lDataSet;
    }

    /// <summary>
    /// Calls SP_WSNajKupci after turning the valdok and valprik codes into keys or NULL. kojacena
    /// defaults to 'V' and statusdok to 'S' when empty, and zr is 'Z' unless 'R'.
    /// </summary>
    public static DataSet NajKupci(System.Data.Odbc.OdbcConnection dbConn,
        String vrstedok = "", String kreator = "", String datumod = "", String datumdo = "", String valdok = "", String valprik = "", 
        String kursprik = "", String kojacena = "", String primalac = "", String agent = "", String komercijalista = "",
        String statusdok = "", String zr = "") {
        String cmdText;
        Object o = null;

        if (valdok != "") {
          cmdText = "select coalesce(valutask,SF_GlavnaValuta(*)) from dba.valuta where oznaka=?";
          DBData.UpisiUDBLog(dbConn, cmdText);
          o = DBData.UzmiScalar(dbConn, cmdText, valdok);
          if (o != null) valdok = o.ToString(); else valdok = "NULL";
        } else valdok = "NULL";
        if (valprik != "") {
          cmdText = "select coalesce(valutask,SF_GlavnaValuta(*)) from dba.valuta where oznaka=?";
          DBData.UpisiUDBLog(dbConn, cmdText);
          o = DBData.UzmiScalar(dbConn, cmdText, valprik);
          if (o != null) valprik = o.ToString(); else valprik = "NULL";
        } else valprik = "NULL";
        if (kojacena == "") kojacena = "V";
        if (statusdok == "") statusdok = "S";
        if (zr != "R") zr = "Z";
       
        // Ten bound values in order: vrstedok, kreator, datumod, datumdo, kursprik, kojacena,
        // primalac, agent, komercijalista, statusdok. The dates are sent as given; the other
        // optional values are sent as NULL when empty.
        cmdText = "call dba.SP_WSNajKupci(?,?,?,?," +
            valdok + "," + valprik + ",?,?,?,?,?," +
            "?,'" + zr + "');";
        DBData.UpisiUDBLog(dbConn, cmdText);
        // prazna vrednost ide kao NULL
      DataSet lDataSet = DBData.UzmiDataSet(dbConn, cmdText,
        vrstedok == "" ? (object)DBNull.Value : vrstedok,
        kreator == "" ? (object)DBNull.Value : kreator,
        datumod, datumdo,
        kursprik == "" ? (object)DBNull.Value : kursprik,
        kojacena,
        primalac == "" ? (object)DBNull.Value : primalac,
        agent == "" ? (object)DBNull.Value : agent,
        komercijalista == "" ? (object)DBNull.Value : komercijalista,
        statusdok);
      return lDataSet;
    }

    /// <summary>
    /// For each komitent, lists every group of the 'Kom' class it belongs to, with linijaisporuke,
    /// vozac, nacinisporuke and vrsta. The key joins are inner, so a komitent with no group does
    /// not appear, unlike the outer joins in GrupeKomitenata.
    /// </summary>
    public static DataSet GrupeKomitenta(System.Data.Odbc.OdbcConnection dbConn,  
      String sifra = "", String naziv = "", String pib="", String ID = "") {
      String cmdText;
      String whereStr = "";
      OdbcCommand command = new OdbcCommand();
      cmdText = "select kom.sifra KomSifra, kom.naziv KomNaziv, kom.regbroj PIB, klaskom.naziv KlasNaziv, klaskom.linijaisporuke LinijaIsporuke, \r\n                            grupakom.sifra GrupaSifra, grupakom.naziv GrupaNaziv, \r\n                            grupakom.vozac Vozac, grupakom.nacinisporuke NacinIsporuke, grupakom.vrsta Vrsta \r\n                            from dba.KlasKom key join dba.grupakom key join dba.kom_grupakom key join dba.kom \r\n                            where klaskom.sifra='Kom'";
      DataSet komitenti;
      if (ID != "") { whereStr = whereStr + " and kom.komsk=?"; command.Parameters.AddWithValue("ID", ID); }
      if (sifra != "") {
        if (sifra[0].ToString() == "%" || sifra[sifra.Length - 1].ToString() == "%") { whereStr = whereStr + " and kom.sifra like ?"; command.Parameters.AddWithValue("sifra", sifra + "%"); }
        else { whereStr = whereStr + " and kom.sifra = ?"; command.Parameters.AddWithValue("sifra", sifra); }
      }
      if (naziv != "") {
        if (naziv[0].ToString() == "%" || naziv[naziv.Length - 1].ToString() == "%") { whereStr = whereStr + " and kom.naziv like ?"; command.Parameters.AddWithValue("naziv", naziv + "%"); }
        else { whereStr = whereStr + " and kom.naziv = ?"; command.Parameters.AddWithValue("naziv", naziv); }
      }
      if (pib != "") { whereStr = whereStr + " and kom.regbroj=?"; command.Parameters.AddWithValue("pib", pib); }
      
      cmdText = cmdText + whereStr + ";";
      DBData.UpisiUDBLog(dbConn, cmdText);
      command.CommandText = cmdText;
      command.Connection = dbConn;
      komitenti = DBData.UzmiDataSet(command);

      return komitenti;
    }

    /// <summary>
    /// Returns stavkanalog lines with their nalog number from sf_brojnalog, konto, sadrzaj, debit
    /// and credit amounts, brojc and currency, ordered by date, nalog key and line key. The fixed
    /// WHERE links tipdok to vrstadok and nalog to its lines. Optional filters: konto sifra, an
    /// analitika through stavkanalog_anal, nalog.prok, and an inclusive date range.
    /// </summary>
    public static DataSet KarticaGK(System.Data.Odbc.OdbcConnection dbConn, 
      String konto = "", String analitika = "", String oddatuma = "", String dodatuma = "", String proknjizeni = "") {
      String cmdText;
      String whereStr = "";
      cmdText = "select sf_brojnalog('nalog',nalog.nalogsk,'B',cb,brojbpref,brojbsuf,nalog.brojb,godina) brojnaloga, \r\n                            stavkanalog.datum datum, konto.sifra konto, stavkanalog.sadrzaj opis, stavkanalog.dugosnval duguje, \r\n                            stavkanalog.potosnval potrazuje, stavkanalog.brojc veza, stavkanalog.valutap valuta, stavkanalog.zatv zatv \r\n                            from dba.stavkanalog left outer join dba.konto on konto.kontosk=stavkanalog.kontosk, \r\n                            dba.nalog left outer join dba.vrstadok on nalog.vrstadoksk=vrstadok.vrstadoksk, \r\n                            dba.konto left outer join dba.valuta on konto.parvaluta=valuta.valutask, \r\n                            dba.tipdok \r\n                            where ( tipdok.tipdoksk=vrstadok.tipdoksk and nalog.nalogsk=stavkanalog.nalogsk ) ";
      DataSet stavke;
      OdbcCommand command = new OdbcCommand();
      if (konto != "") { whereStr = whereStr + " and (konto.sifra=?)"; command.Parameters.AddWithValue("konto", konto); }
      // analitika matches lines that have any stavkanalog_anal row with that analsk.
      if (analitika != "") { whereStr = whereStr + " and (stavkanalog.stavkanalogsk in (select stavkanalogsk from dba.stavkanalog_anal where analsk=?))"; command.Parameters.AddWithValue("analitika", analitika); }
      if (proknjizeni != "") { whereStr = whereStr + " and (nalog.prok=?)"; command.Parameters.AddWithValue("proknjizeni", proknjizeni); }
      if (oddatuma != "") { whereStr = whereStr + " and (stavkanalog.datum >= ?)"; command.Parameters.AddWithValue("oddatuma", oddatuma); }
      if (dodatuma != "") { whereStr = whereStr + " and (stavkanalog.datum <= ?)"; command.Parameters.AddWithValue("dodatuma", dodatuma); }

      // The ORDER BY is appended after the filters, so lines of one date keep nalog and entry
      // order.
      cmdText = cmdText + whereStr + " order by stavkanalog.datum asc, stavkanalog.nalogsk asc, stavkanalog.stavkanalogsk asc;";
      DBData.UpisiUDBLog(dbConn, cmdText);
      command.CommandText = cmdText;
      command.Connection = dbConn;
      stavke = DBData.UzmiDataSet(command);

      return stavke;
    }

    /// <summary>
    /// Returns TipKarticeKupca rows, optionally filtered by exact sifra and naziv. where 1=1 lets
    /// each filter start with ' and'.
    /// </summary>
    public static DataSet LTipKarticeKupca(System.Data.Odbc.OdbcConnection dbConn,  
      String sifra = "", String naziv = "") {
      String cmdText, whereStr = "";
      OdbcCommand command = new OdbcCommand();
      cmdText = "select tipkarticekupcask IDTipaKarticeKupca, sifra Sifra, naziv Naziv, od_iznosa OdIzosa, do_iznosa DoIznosa, \r\n                            od_datuma OdDatuma, do_datuma DoDatuma, bodovi Tip from dba.TipKarticeKupca where 1=1 ";

      if (sifra != "") {
        whereStr = whereStr + " and (sifra=?)";
        command.Parameters.AddWithValue("sifra", sifra);
      }
      if (naziv != "") {
        whereStr = whereStr + " and (naziv=?)";
        command.Parameters.AddWithValue("naziv", naziv);
      }
      cmdText = cmdText + whereStr;
      DBData.UpisiUDBLog(dbConn, cmdText);
      command.CommandText = cmdText;
      command.Connection = dbConn;
      DataSet komitenti = DBData.UzmiDataSet(command);
      return komitenti;
    }

    /// <summary>
    /// Returns payment conditions per customer card type with their popust and amount range. The
    /// left outer joins keep conditions that have no article group or article. Filters name the
    /// select-list aliases IDTipaKarticeKupca and SifraTipaKarticeKupca, and Uslov is ANDed in
    /// parentheses.
    /// </summary>
    public static DataSet LUslPlacPoTipuKarticeKupca(System.Data.Odbc.OdbcConnection dbConn,
      String IDTipa = "", String SifraTipa = "", String Uslov = "") {
      String cmdText, whereStr = "";
      OdbcCommand command = new OdbcCommand();
      cmdText = "select tipkarticekupca.tipkarticekupcask IDTipaKarticeKupca, tipkarticekupca.sifra SifraTipaKarticeKupca, \r\n                            popust Popust, uslplactipakarticekupca.od_iznosa OdIznosa, uslplactipakarticekupca.do_iznosa DoIznosa,  \r\n                            uslplactipakarticekupca.grupaartsk IDGrupeArtUsl, grupaart.ceonaziv NazivGrupeArtUsl, \r\n                            uslplactipakarticekupca.artikalsk IDArtUsl, artikal.naziv NazivArtUsl \r\n                            from dba.UslPlacTipaKarticeKupca key join dba.TipKarticeKupca  \r\n                            left outer join dba.grupaart on uslplactipakarticekupca.grupaartsk=grupaart.grupaartsk \r\n                            left outer join dba.artikal on uslplactipakarticekupca.artikalsk=artikal.artikalsk where 1=1 ";

      if (IDTipa != "") {
        whereStr = whereStr + " and (IDTipaKarticeKupca=?)";
        command.Parameters.AddWithValue("IDTipa", IDTipa);
      }
      if (SifraTipa != "") {
        whereStr = whereStr + " and (SifraTipaKarticeKupca=?)";
        command.Parameters.AddWithValue("SifraTipa", SifraTipa);
      }
      if (Uslov != "")
        whereStr = whereStr + " and (" + Uslov + ")";
      cmdText = cmdText + whereStr;
      DBData.UpisiUDBLog(dbConn, cmdText);
      command.CommandText = cmdText;
      command.Connection = dbConn;
      DataSet komitenti = DBData.UzmiDataSet(command);
      return komitenti;
    }
   
    /// <summary>
    /// Creates a customer card through sf_wslubacikartkup with seventeen values via
    /// DBData.UzmiScalar. No explicit transaction is opened here. It returns the function's value
    /// as text, the exception message, or the refusal string.
    /// </summary>
    public static String LUbaciKartKup(System.Data.Odbc.OdbcConnection dbConn, String tip, String sifra, String barkod,
      String naziv, String aktivna, String komitent, String datrodj, String prezime, String ime, String imeoca, 
      String mesto, String adresa, String tel, String tel2, 
      String email, String pol, String jmbg) {
      String returnStr = String.Empty;
      Object o = null;

      String cmdText = "select sf_wslubacikartkup(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?) from sys.dummy;";
      DBData.UpisiUDBLog(dbConn, cmdText);
      if (DBData.ProveriInsDelUpd(String.Join(" ", cmdText, tip, sifra, barkod, naziv, aktivna, komitent, datrodj, prezime, ime, imeoca, mesto, adresa, tel, tel2, email, pol, jmbg))) {
        return "Nedozvoljeni argumenti !!!";
      }
      // prazni komitent i mesto idu kao NULL
      try {
        // All other empty arguments are sent as empty strings. The value order must follow the
        // seventeen placeholders: tip first and jmbg last.
        o = DBData.UzmiScalar(dbConn, cmdText, tip, sifra, barkod, naziv, aktivna, komitent == "" ? (object)DBNull.Value : komitent, datrodj, prezime, ime, imeoca, mesto == "" ? (object)DBNull.Value : mesto, adresa, tel, tel2, email, pol, jmbg);
        returnStr = o.ToString();
        }
      catch (Exception e) {
        returnStr = e.Message;
      }
      return returnStr;
    }
    
    /// <summary>
    /// Update counterpart of LUbaciKartKup: kljuc plus the seventeen card values give eighteen
    /// placeholders for sf_wslazurkartkup. kljuc is reused for the function's result or the
    /// exception message.
    /// </summary>
    public static String LAzurKartKup(System.Data.Odbc.OdbcConnection dbConn, String kljuc, String tip, String sifra, String barkod,
      String naziv, String aktivna, String komitent, String datrodj, String prezime, String ime, String imeoca, String mesto, 
      String adresa, String tel, String tel2, String email, String pol, String jmbg) {
      Object o = null;

      String cmdText = "select sf_wslazurkartkup(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?) from sys.dummy;";
      DBData.UpisiUDBLog(dbConn, cmdText);
      if (DBData.ProveriInsDelUpd(String.Join(" ", cmdText, kljuc, tip, sifra, barkod, naziv, aktivna, komitent, datrodj, prezime, ime, imeoca, mesto, adresa, tel, tel2, email, pol, jmbg))) {
        return "Nedozvoljeni argumenti !!!";
      }
      // prazni komitent i mesto idu kao NULL
      try {
        // kljuc is bound first, before tip, matching its position in the function's argument list.
        o = DBData.UzmiScalar(dbConn, cmdText, kljuc, tip, sifra, barkod, naziv, aktivna, komitent == "" ? (object)DBNull.Value : komitent, datrodj, prezime, ime, imeoca, mesto == "" ? (object)DBNull.Value : mesto, adresa, tel, tel2, email, pol, jmbg);
        kljuc = o.ToString();
        }
      catch (Exception e) {
        kljuc = e.Message;
      }
      return kljuc;
    }
  
    /// <summary>
    /// Removes a customer card through sf_wslizbacikartkup with the single key and returns the
    /// function's value or the exception message in kljuc.
    /// </summary>
    public static String LIzbaciKartKup(System.Data.Odbc.OdbcConnection dbConn, String kljuc) {
      String cmdText = "select sf_wslizbacikartkup(?) from sys.dummy;";
      DBData.UpisiUDBLog(dbConn, cmdText);

      Object o = null;
      if (DBData.ProveriInsDelUpd(String.Join(" ", cmdText, kljuc))) {
        return "Nedozvoljeni argumenti !!!";
      }
      try {
        o = DBData.UzmiScalar(dbConn, cmdText, kljuc);
        kljuc = o.ToString();
        }
      catch (Exception e) {
        kljuc = e.Message;
      }
      return kljuc;
    }
   
    /// <summary>
    /// Returns customer cards with komitent name and mesto (postbr followed by the place name),
    /// filtered on the aliases IDTipaKarticeKupca, Sifra, Barkod, Aktivan, IDKomitenta and Email.
    /// </summary>
    public static DataSet LKarticaKupca(System.Data.Odbc.OdbcConnection dbConn, String IDTipa = "", 
      String SifraKartice = "", String Barkod="", String Aktivan = "D", String IDKom = "", String Email = "") {
      String cmdText;
      String whereStr = "";
      OdbcCommand command = new OdbcCommand();
      cmdText = "select kk.karticakupcask IDKarticeKupca, kk.tipkarticekupcask IDTipaKarticeKupca, kk.sifra Sifra, kk.barkod Barkod, kk.aktivan Aktivan, \r\n                            kk.komsk IDKomitenta, (select kom.naziv from dba.kom where kom.komsk=kk.komsk) NazivKomitenta, kk.naziv NazivKorisnika, \r\n                            kk.drodj DatumRodjenja, kk.Prezime Prezime, kk.ime Ime, kk.imeoca ImeOca, \r\n                            (select podr.postbr||' '||podr.naziv from dba.podr where podr.podrsk=kk.podrsk) Mesto, kk.adresa Adresa, kk.tel Telefon, \r\n                            kk.tel2 Telefon2, kk.email Email, kk.pol Pol, kk.drodjnosioca DatumRodjenjaNosioca, kk.jmbg JMBG from dba.KarticaKupca kk where 1=1 ";

      // Anything but 'N' becomes 'D', so Aktivan is never empty and the Aktivan filter below is
      // always added. A caller gets either active or inactive cards, never both.
      if (Aktivan != "N") Aktivan = "D";
      if (IDTipa != "") {
        whereStr = whereStr + " and (IDTipaKarticeKupca=?)";
        command.Parameters.AddWithValue("IDTipa", IDTipa);
      }
      if (SifraKartice != "") {
        whereStr = whereStr + " and (Sifra=?)";
        command.Parameters.AddWithValue("SifraKartice", SifraKartice);
      }
      if (Barkod != "") {
        whereStr = whereStr + " and (Barkod=?)";
        command.Parameters.AddWithValue("Barkod", Barkod);
      }
      if (Aktivan != "") {
        whereStr = whereStr + " and (Aktivan=?)";
        command.Parameters.AddWithValue("Aktivan", Aktivan);
      }
      if (IDKom != "") {
        whereStr = whereStr + " and (IDKomitenta=?)";
        command.Parameters.AddWithValue("IDKom", IDKom);
      }
      if (Email != "") {
        whereStr = whereStr + " and (Email=?)";
        command.Parameters.AddWithValue("Email", Email);
      }
      cmdText = cmdText + whereStr;
      DBData.UpisiUDBLog(dbConn, cmdText);
      command.CommandText = cmdText;
      command.Connection = dbConn;
      DataSet komitenti = DBData.UzmiDataSet(command);
      return komitenti;
    }

    /// <summary>
    /// Returns card sales from prodajapomp with the fiscal receipt number, document key, the
    /// original receipt and benefits for returns, and the QR code. For fr 'R' the document is the
    /// receipt itself; otherwise it is the operdok of a tipdok whose sifra starts with PRFAKT.
    /// IDPoRacunu and Benefiti are filled only for negative kol.
    /// </summary>
    public static DataSet LProdajaPoKartici(System.Data.Odbc.OdbcConnection dbConn, 
      String BrojRacuna = "", String SifraKartice = "", String Barkod = "",  String Uslov = "") {
      String cmdText;
      String whereStr = "";
      OdbcCommand command = new OdbcCommand();
      // The IDDokumenta alias is reused inside the qrcode subquery, so non-'R' rows take their QR
      // code through racunpooperdok for that document.
      cmdText = "select ppmp.prodajapompsk IDProdaje, ppmp.brojracuna BrojRacuna, ppmp.valuta Valuta, ppmp.datum Datum, ppmp.vreme Vreme, ppmp.kasir Prodavac, \r\n                            ppmp.kasa Kasa, ppmp.prodavnica Prodavnica, ppmp.iznos Iznos, ppmp.popust PopustIznos, ppmp.tipkartice TipKarticeNaziv, ppmp.brojkartice SifraKartice, \r\n                            ppmp.barkodkartice BarkodKartice, ppmp.korisniksakartice KorinikSaKartice, ppmp.komitentkartice KomitentKartice, ppmp.datumrodjenja DatumRodjenja,\r\n                            ppmp.kljucstavke IDStavke, ppmp.artsifra SifraArtUsl, ppmp.artnaziv NazivArtUsl, ppmp.jdm JDM, ppmp.kol Kolicina, ppmp.cena Cena, \r\n                            ppmp.popuststav PopustStavke, ppmp.brojbodova BrojBodova, \r\n                            (select racun_fisk.brojfiskracuna from dba.racun_fisk where racun_fisk.racunsk=ppmp.kljucracuna) BrojFiskala, \r\n                            if ppmp.fr = 'R' then \r\n                                ppmp.kljucracuna \r\n                            else \r\n                                (select operdok.operdoksk from dba.stavkaoperdok key join dba.stavkaoperdok_operdok key join dba.operdok key join dba.vrstadok key join dba.tipdok \r\n                                where left(tipdok.sifra,6)='PRFAKT' and stavkaoperdok.stavkaoperdoksk=ppmp.kljucstavke) \r\n                            endif IDDokumenta, \r\n                            ppmp.kljucracuna IDRacuna, \r\n                            if ppmp.kol < 0 then \r\n                                (select racun.poracunu from dba.racun where racun.racunsk=ppmp.kljucracuna) \r\n                            else NULL endif IDPoRacunu, \r\n                            if ppmp.kol < 0 then\r\n                                (select racun.jsonbenefits from dba.racun where racun.racunsk=ppmp.kljucracuna) \r\n                            else NULL endif Benefiti, \r\n                            if ppmp.fr = 'R' then \r\n                                (select qrcode from dba.racun_fisk where racun_fisk.racunsk=ppmp.kljucracuna) \r\n                            else \r\n                                (select qrcode from dba.racun_fisk join dba.racunpooperdok on racun_fisk.racunsk=racunpooperdok.racunsk where racunpooperdok.operdoksk=IDDokumenta)  \r\n                            endif qrcode, \r\n                            ppmp.fr fr     \r\n                            from dba.prodajapomp ppmp where 1=1 ";
      
      // The filters name select-list aliases, so renaming an alias in the select breaks the
      // matching filter.
      if (SifraKartice != "") {
        whereStr = whereStr + " and (SifraKartice=?)";
        command.Parameters.AddWithValue("SifraKartice", SifraKartice);
      }
      if (Barkod != "") {
        whereStr = whereStr + " and (BarkodKartice=?)";
        command.Parameters.AddWithValue("Barkod", Barkod);
      }
      if (BrojRacuna != "") {
        whereStr = whereStr + " and (BrojRacuna=?)";
        command.Parameters.AddWithValue("BrojRacuna", BrojRacuna);
      }
      if (Uslov != "")
        whereStr = whereStr + " and (" + Uslov + ")";
      cmdText = cmdText + whereStr;
      DBData.UpisiUDBLog(dbConn, cmdText);
      command.CommandText = cmdText;
      command.Connection = dbConn;
      DataSet prodaja = DBData.UzmiDataSet(command);
      return prodaja;
    }
    
    /// <summary>
    /// Returns receipt lines from stavkaracun with racun, artikal and kasa, left-joined to
    /// prodajapomp so that lines without card data still appear. coalesce takes the number,
    /// currency, date, time and cashier from prodajapomp when present, else from the receipt. Iznos
    /// and PopustIznos are per-receipt sums: kol 2, cena 100 and popust 10 add 180 and 20.
    /// </summary>
    public static DataSet LMPProdaja(System.Data.Odbc.OdbcConnection dbConn, 
      String BrojRacuna = "", String SifraKartice = "", String Barkod = "",  String Uslov = "") {
      String cmdText;
      String whereStr = "";
      OdbcCommand command = new OdbcCommand();
      // Currency falls back to the valuta marked glavna='D'. IDPoRacunu is filled when
      // racun.status is not 'R'.
      cmdText = "select ppmp.prodajapompsk, coalesce(ppmp.brojracuna,sf_brojdok('racun',racun.racunsk,'B')) BrojRacuna, \r\n                            coalesce(ppmp.valuta,(select oznaka from dba.valuta where glavna='D')) Valuta, coalesce(ppmp.datum,date(racun.datumvreme)) Datum, \r\n                            coalesce(ppmp.vreme,cast(racun.datumvreme as time)) Vreme, coalesce(ppmp.kasir,(select anal.naziv from dba.anal \r\n                            where anal.analsk=racun.kasir)) Prodavac, kasa.naziv Kasa, \r\n                            (select anal.naziv from dba.anal where anal.komsk=kasa.komsk) Prodavnica, \r\n                            (select sum(st.kol*st.cena*(100-st.popust)/100) from dba.stavkaracun st where st.racunsk=racun.racunsk) Iznos, \r\n                            (select sum(st.kol*st.cena*st.popust/100) from dba.stavkaracun st where st.racunsk=racun.racunsk) PopustIznos, \r\n                            ppmp.tipkartice TipKarticeNaziv, ppmp.brojkartice SifraKartice, ppmp.barkodkartice BarKodKartice, \r\n                            ppmp.KorisnikSaKartice KorisnikSaKartice, ppmp.KomitentKartice KomitentKartice, ppmp.DatumRodjenja DatumRodjenja, \r\n                            stavkaracun.stavkaracunsk IDStavke, artikal.sifra SifraArtUsl, artikal.naziv NazivArtUsl, \r\n                            (select jedm.oznaka from dba.jedm where jedm.jedmsk=artikal.osnjedm) JDM, stavkaracun.kol Kolicina, \r\n                            stavkaracun.cena Cena, stavkaracun.popust PopustStavke, ppmp.brojbodova BrojBodova,   \r\n                            (select racun_fisk.brojfiskracuna from dba.racun_fisk where racun_fisk.racunsk=ppmp.kljucracuna) BrojFiskala, \r\n                            if ppmp.fr = 'R' then \r\n                                ppmp.kljucracuna \r\n                            else \r\n                                (select operdok.operdoksk from dba.stavkaoperdok key join dba.stavkaoperdok_operdok key join dba.operdok key join dba.vrstadok key join dba.tipdok \r\n                                where left(tipdok.sifra,6)='PRFAKT' and stavkaoperdok.stavkaoperdoksk=ppmp.kljucstavke) \r\n                            endif IDDokumenta, \r\n                            stavkaracun.racunsk IDRacuna, \r\n                            if racun.status<>'R' then racun.poracunu else NULL endif IDPoRacunu,  \r\n                            if ppmp.kol < 0 then\r\n                                (select racun.jsonbenefits from dba.racun where racun.racunsk=ppmp.kljucracuna) \r\n                            else NULL endif Benefiti \r\n                            from dba.stavkaracun left outer join dba.prodajapomp ppmp on stavkaracun.stavkaracunsk=ppmp.kljucstavke, \r\n                            dba.artikal, dba.racun, dba.kasa \r\n                            where artikal.artikalsk=stavkaracun.artikalsk and racun.racunsk=stavkaracun.racunsk and racun.kasask=kasa.kasask ";
      
      if (SifraKartice != "") {
        whereStr = whereStr + " and (SifraKartice=?)";
        command.Parameters.AddWithValue("SifraKartice", SifraKartice);
      }
      if (Barkod != "") {
        whereStr = whereStr + " and (BarkodKartice=?)";
        command.Parameters.AddWithValue("Barkod", Barkod);
      }
      if (BrojRacuna != "") {
        whereStr = whereStr + " and (BrojRacuna=?)";
        command.Parameters.AddWithValue("BrojRacuna", BrojRacuna);
      }
      if (Uslov != "")
        whereStr = whereStr + " and (" + Uslov + ")";
      cmdText = cmdText + whereStr;
      DBData.UpisiUDBLog(dbConn, cmdText);
      command.CommandText = cmdText;
      command.Connection = dbConn;
      DataSet prodaja = DBData.UzmiDataSet(command);
      return prodaja;
    }
    
    /// <summary>
    /// Returns employees from radnik and lice with mesto and first employment date. orgjed,
    /// nazivrm, porezzaredrad, koeficijent and licnikoeficijent are list()s over the radina rows
    /// valid on NaDan. datumodlaska is filled only when no open-ended radina exists, and ziroracuni
    /// lists partijaradnika numbers whose ziror.blagajna is not 'D'.
    /// </summary>
    public static DataSet PodaciRadnika(System.Data.Odbc.OdbcConnection dbConn,  
      String NaDan = "", String OrgJed = "", String RMesto = "", String MBP = "", String Uslov = "") {
      String cmdText;
      String whereStr = "";
      OdbcCommand command = new OdbcCommand();
      // naDanVrednost keeps the caller's value because NaDan itself is replaced by either SQL text
      // or a placeholder.
      String naDanVrednost = NaDan;
      // An empty NaDan puts today() into each date comparison, so no parameter is needed;
      // otherwise each comparison gets a ?. A radina row is valid when datumod <= day and (datumdo
      // >= day or datumdo is null).
      if (NaDan == "") NaDan = "today()"; else NaDan = "?";
      cmdText = 
        "select lice.prezime, lice.ime, lice.jmbg, radnik.mbp, lice.adresa, \r\n                            (select podr.naziv from dba.tippodr key join dba.podr join dba.strpodr on podr.podrsk=strpodr.nadsk \r\n                            where strpodr.podsk=lice.podrsk and tippodr.sifra='M') mesto, lice.tel, \r\n                            (select min(radina.datumod) from dba.radina where radina.licesk=radnik.licesk) datumzaposlenja, \r\n                            (select list(kom.naziv) from dba.radina key join dba.kom where radina.licesk=radnik.licesk and \r\n                            radina.datumod <= " + NaDan + " and (radina.datumdo >= " + NaDan + " or radina.datumdo is null)) orgjed, " +
                            "(select list(rmesto.naziv) from dba.rmesto key join dba.radina where radina.licesk=radnik.licesk and radina.datumod <= " + NaDan + " and (radina.datumdo >= " + NaDan + " or radina.datumdo is null)) nazivrm, " +
                            "(select max(radina.datumdo) from dba.radina where radina.licesk=radnik.licesk and not exists(select 1 from dba.radina r2 where r2.datumdo is null and r2.licesk=radnik.licesk)) datumodlaska, " +
                            "(select list(grupadazb.sifra) from dba.grupadazb join dba.radina on grupadazb.grupadazbsk=radina.grupadazbsk where radina.licesk=radnik.licesk and radina.datumod <= " + NaDan + " and (radina.datumdo >= " + NaDan + " or radina.datumdo is null)) porezzaredrad, " +
                            "(select list(radina.koeficijent) from dba.radina where radina.licesk=radnik.licesk and radina.datumod <= " + NaDan + " and (radina.datumdo >= " + NaDan + " or radina.datumdo is null)) koeficijent, " +
                            "(select list(radina.lickoef) from dba.radina where radina.licesk=radnik.licesk and radina.datumod <= " + NaDan + " and (radina.datumdo >= " + NaDan + " or radina.datumdo is null)) licnikoeficijent, " +
                            "(select list(partijaradnika.broj) from dba.partijaradnika key join dba.ziror " +
                            " where partijaradnika.licesk=radnik.licesk and ziror.blagajna<>'D') ziroracuni " +
                            " from dba.radnik key join dba.lice where 1=1 ";
      // dan ide kao vrednost na svako mesto gde ga naredba pominje
      for (int i = 1; i < cmdText.Split('?').Length; i++) command.Parameters.AddWithValue("NaDan", naDanVrednost);
      // These filters are bound after the day values because the select list comes before the
      // WHERE text. With NaDan set, the text holds ten day placeholders, two in each of five
      // subqueries; Split yields eleven pieces, the loop adds ten values, and OrgJed becomes the
      // eleventh.
      if (OrgJed != "") {
        // orgjed is the list() alias, so a person in two units matches only their joined text, not
        // either name alone.
        whereStr = whereStr + " and (orgjed=?)";
        command.Parameters.AddWithValue("OrgJed", OrgJed);
      }
      if (RMesto != "") {
        whereStr = whereStr + " and (nazivrm=?)";
        command.Parameters.AddWithValue("RMesto", RMesto);
      }
      if (MBP != "") {
        whereStr = whereStr + " and (mbp=?)";
        command.Parameters.AddWithValue("MBP", MBP);
      }
      if (Uslov != "")
        whereStr = whereStr + " and (" + Uslov + ")";
      cmdText = cmdText + whereStr;
      DBData.UpisiUDBLog(dbConn, cmdText);
      command.CommandText = cmdText;
      command.Connection = dbConn;
      DataSet radnici = DBData.UzmiDataSet(command);
      return radnici;
    }

    /// <summary>
    /// Sums v.niznos per mbp, prezime and ime from V_ObracunLDPoMesecimaSaAkon, ordered by mbp.
    /// With no dates the sum covers every period. If either date is given, the missing one is
    /// replaced by a fixed distant bound, and rows must have oddatuma on or after the start and
    /// dodatuma on or before the end.
    /// </summary>
    public static DataSet NetoZaradaRadnika(System.Data.Odbc.OdbcConnection dbConn,
      String OdDatuma = "", String DoDatuma = "", String MBP = "", String Uslov = "") {
      String cmdText;
      String whereStr = "";
      OdbcCommand command = new OdbcCommand();

      if (OdDatuma == "" && DoDatuma == "") {
        cmdText = 
          "select radnik.mbp mbp, lice.prezime prezime, lice.ime ime, sum(v.niznos) suma  \r\n                            from dba.V_ObracunLDPoMesecimaSaAkon v join dba.radina on v.radinask=radina.radinask key join dba.radnik key join dba.lice \r\n                            where v.niznos is not null ";
      } else {
        if (OdDatuma == "") OdDatuma = "1951-01-01";
        if (DoDatuma == "") DoDatuma = "2049-12-31";
        cmdText =
          "select radnik.mbp mbp, lice.prezime prezime, lice.ime ime, sum(v.niznos) suma  \r\n                            from dba.V_ObracunLDPoMesecimaSaAkon v join dba.radina on v.radinask=radina.radinask key join dba.radnik key join dba.lice \r\n                            where v.niznos is not null and v.oddatuma >= ? and v.dodatuma <= ? ";
        // The dates are bound before MBP because their placeholders come first in the text.
        command.Parameters.AddWithValue("OdDatuma", OdDatuma);
        command.Parameters.AddWithValue("DoDatuma", DoDatuma);
      }
      if (MBP != "") {
        whereStr = whereStr + " and (mbp=?)";
        command.Parameters.AddWithValue("MBP", MBP);
      }
      if (Uslov != "")
        whereStr = whereStr + " and (" + Uslov + ")";
      // GROUP BY and ORDER BY follow all filters. The group columns use the select aliases mbp,
      // prezime and ime.
      cmdText = cmdText + whereStr + " group by mbp, prezime, ime order by mbp";
      DBData.UpisiUDBLog(dbConn, cmdText);
      command.CommandText = cmdText;
      command.Connection = dbConn;
      DataSet radnici = DBData.UzmiDataSet(command);
      return radnici;
    }

    /// <summary>
    /// Inserts a radnisati row through sf_wsubacirsate with mbp, datum, fleg, dum, kritobrldsk and
    /// one value per day, d1 to d31: thirty-six placeholders in all. It runs in a transaction and
    /// returns the function's value, the exception message or the refusal string.
    /// </summary>
    public static String UbaciRSate(System.Data.Odbc.OdbcConnection dbConn, 
      String mbp = "", String datum = "", String fleg = "", String dum = "", String kritobrldsk = "", String d1 = "",
      String d2 = "", String d3 = "", String d4 = "", String d5 = "", String d6 = "", String d7 = "", String d8 = "",
      String d9 = "", String d10 = "", String d11 = "", String d12 = "", String d13 = "", String d14 = "", String d15 = "",
      String d16 = "", String d17 = "", String d18 = "", String d19 = "", String d20 = "", String d21 = "", String d22 = "",
      String d23 = "", String d24 = "", String d25 = "", String d26 = "", String d27 = "", String d28 = "", String d29 = "",
      String d30 = "", String d31 = "") {
      String returnID = String.Empty;
      Object o = null;
      
      String cmdText = "select sf_wsubacirsate(?, ?, ?, ?" + 
        ", ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?" +
        ", ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, " + 
        "?, ?, ?, ?, ?, ?, ?, ?, ?, ?) from sys.dummy;";
      // The array fixes the day order for both the refusal check and the binding loop, so d1
      // always lands in the sixth slot and d31 in the last.
      String[] dani = new String[] { d1, d2, d3, d4, d5, d6, d7, d8, d9, d10, d11, d12, d13, d14, d15, d16, d17, d18, d19, d20, d21, d22, d23, d24, d25, d26, d27, d28, d29, d30, d31 };
      DBData.UpisiUDBLog(dbConn, cmdText);
      /* Pre izvršavanja komande treba proveriti sve parametre na SQL injection. */
      if (DBData.ProveriInsDelUpd(String.Join(" ", cmdText, mbp, datum, fleg, dum, kritobrldsk, String.Join(" ", dani)))) {
        // The checked text includes all thirty-one days joined by spaces, nested inside the outer
        // join.
        return "Nedozvoljeni argumenti !!!";
      }
      OdbcCommand command = new OdbcCommand(cmdText);
      command.Parameters.AddWithValue("mbp", mbp);
      command.Parameters.AddWithValue("datum", datum);
      command.Parameters.AddWithValue("fleg", fleg);
      command.Parameters.AddWithValue("dum", dum);
      // The five fixed values are bound before the days, matching their position ahead of the day
      // placeholders in the text.
      command.Parameters.AddWithValue("kritobrldsk", kritobrldsk);
      // prazni dani idu kao NULL
      foreach (String dan in dani) command.Parameters.AddWithValue("dan", dan == "" ? (object)DBNull.Value : dan);
      command.Connection = dbConn;
      command.Transaction = dbConn.BeginTransaction();
      try {
        o = command.ExecuteScalar();
        returnID = o.ToString();
      } catch (Exception e) {
         returnID = e.Message;
         command.Transaction.Rollback();
      } 
      finally {
         if (command.Transaction != null && command.Transaction.Connection != null) command.Transaction.Commit(); 
      }

      return returnID;
    }

    /// <summary>
    /// Update counterpart of UbaciRSate. rsatisk is bound first, giving thirty-seven placeholders
    /// for sf_wsazurrsati. rsatisk is then overwritten with the function's value or the error text
    /// and returned.
    /// </summary>
    public static String AzurRSati(System.Data.Odbc.OdbcConnection dbConn, String rsatisk = "", 
      String mbp = "", String datum = "", String fleg = "", String dum = "", String kritobrldsk = "", String d1 = "",
      String d2 = "", String d3 = "", String d4 = "", String d5 = "", String d6 = "", String d7 = "", String d8 = "",
      String d9 = "", String d10 = "", String d11 = "", String d12 = "", String d13 = "", String d14 = "", String d15 = "",
      String d16 = "", String d17 = "", String d18 = "", String d19 = "", String d20 = "", String d21 = "", String d22 = "",
      String d23 = "", String d24 = "", String d25 = "", String d26 = "", String d27 = "", String d28 = "", String d29 = "",
      String d30 = "", String d31 = "") {
      Object o;
      
      String cmdText = "select sf_wsazurrsati(?,?, ?, ?, ?" + 
        ", ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?" +
        ", ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, " + 
        "?, ?, ?, ?, ?, ?, ?, ?, ?, ?) from sys.dummy;";
      String[] dani = new String[] { d1, d2, d3, d4, d5, d6, d7, d8, d9, d10, d11, d12, d13, d14, d15, d16, d17, d18, d19, d20, d21, d22, d23, d24, d25, d26, d27, d28, d29, d30, d31 };
      DBData.UpisiUDBLog(dbConn, cmdText);
      o = null;
      /* Pre izvršavanja komande treba proveriti sve parametre na SQL injection. */
      if (DBData.ProveriInsDelUpd(String.Join(" ", cmdText, rsatisk, mbp, datum, fleg, dum, kritobrldsk, String.Join(" ", dani)))) {
        return "Nedozvoljeni argumenti !!!";
      }
      OdbcCommand command = new OdbcCommand(cmdText);
      // rsatisk takes the first placeholder, then the same five fixed values and thirty-one days
      // as in UbaciRSate.
      command.Parameters.AddWithValue("rsatisk", rsatisk);
      command.Parameters.AddWithValue("mbp", mbp);
      command.Parameters.AddWithValue("datum", datum);
      command.Parameters.AddWithValue("fleg", fleg);
      command.Parameters.AddWithValue("dum", dum);
      command.Parameters.AddWithValue("kritobrldsk", kritobrldsk);
      // prazni dani idu kao NULL
      foreach (String dan in dani) command.Parameters.AddWithValue("dan", dan == "" ? (object)DBNull.Value : dan);
      command.Connection = dbConn;
      command.Transaction = dbConn.BeginTransaction();
      try {
        o = command.ExecuteScalar();
        rsatisk = o.ToString();
      } catch (Exception e) {
         rsatisk = e.Message;
         command.Transaction.Rollback();
      } 
      finally {
         if (command.Transaction != null && command.Transaction.Connection != null) command.Transaction.Commit(); 
      }

      return rsatisk;
    }
    
    /// <summary>
    /// Removes a radnisati row through sf_wsizbacirsate by its key, in a transaction, returning the
    /// function's value or the exception message.
    /// </summary>
    public static String IzbaciRSate(System.Data.Odbc.OdbcConnection dbConn, String rsatisk = "") {
      String cmdText = "select sf_wsizbacirsate(?) from sys.dummy;";
      DBData.UpisiUDBLog(dbConn, cmdText);

      Object o = null;
      /* Pre izvršavanja komande treba proveriti sve parametre na SQL injection. */
      if (DBData.ProveriInsDelUpd(String.Join(" ", cmdText, rsatisk))) {
        return "Nedozvoljeni argumenti !!!";
      }
      OdbcCommand command = new OdbcCommand(cmdText);
      command.Parameters.AddWithValue("rsatisk", rsatisk);
      command.Connection = dbConn;
      command.Transaction = dbConn.BeginTransaction();
      try {
        o = command.ExecuteScalar();
        rsatisk = o.ToString();
      } catch (Exception e) {
         rsatisk = e.Message;
         command.Transaction.Rollback();
      } 
      finally {
         if (command.Transaction != null && command.Transaction.Connection != null) command.Transaction.Commit(); 
      }
      return rsatisk;
    }
    
    /// <summary>
    /// Returns radnisati rows with person, mbp, the kritobrld name, troskovno_mesto and the
    /// thirty-one day columns. Optional filters are mbp, kritobrldsk and a free uslov ANDed in
    /// parentheses.
    /// </summary>
    public static DataSet PodaciRSati(System.Data.Odbc.OdbcConnection dbConn, 
      String mbp = "", String kritobrldsk = "", String uslov = "") {
      String cmdText;
      String whereStr = "";
      OdbcCommand command = new OdbcCommand();
      cmdText = "SELECT radnisati.radnisatisk, radnik.mbp, lice.prezime, lice.ime, radnisati.licesk, radnisati.dum, radnisati.datum,   \r\n                        radnisati.fleg, radnisati.kritobrldsk, (select naziv from dba.kritobrld where kritobrldsk= radnisati.kritobrldsk) nazivkrit, \r\n                        radnisati.troskovno_mesto TrosMes, d1, d2, d3, d4, d5, d6, d7, d8, d9, d10, d11, d12, d13, d14, d15, d16, d17, d18, d19, d20, d21,\r\n                        d22, d23, d24, d25, d26, d27, d28, d29, d30, d31 \r\n                        FROM dba.radnisati key join dba.lice key join dba.radnik  \r\n                        WHERE ( lice.licesk = radnisati.licesk )";
      if (mbp != "") {
        whereStr = whereStr + " and radnik.mbp=?";
        command.Parameters.AddWithValue("mbp", mbp);
      }
      if (kritobrldsk != "") {
        whereStr = whereStr + " and radnisati.kritobrldsk=?";
        command.Parameters.AddWithValue("kritobrldsk", kritobrldsk);
      }
      if (uslov != "")
        whereStr = whereStr + " and (" + uslov + ")";
      cmdText = cmdText + whereStr + ";";
      DBData.UpisiUDBLog(dbConn, cmdText);
      command.CommandText = cmdText;
      command.Connection = dbConn;
      DataSet rsati = DBData.UzmiDataSet(command);
      return rsati;
    }
    
    /// <summary>
    /// Returns LD criteria with their type's rbr, naziv and opis, filtered by exact karnet and an
    /// optional uslov.
    /// </summary>
    public static DataSet PodaciKritObr(System.Data.Odbc.OdbcConnection dbConn,
      String karnet = "", String uslov = "") {
      String cmdText;
      String whereStr = "";
      OdbcCommand command = new OdbcCommand();
      // Joins TipKriterijumaLD to KritObrLD; the where (1=1) lets each filter start with ' and'.
      cmdText = "select tip.rbr tiprbr, tip.naziv tipnaziv, tip.opis tipopis, krit.kritobrldsk, krit.naziv kritnaziv, krit.oddatuma, krit.dodatuma, krit.karnet\r\n                         from dba.TipKriterijumaLD tip key join dba.KritObrLD krit where (1=1)";
      if (karnet != "") { whereStr = whereStr + " and krit.karnet=?"; command.Parameters.AddWithValue("karnet", karnet); }
      if (uslov != "") whereStr = whereStr + " and (" + uslov + ")";
      cmdText = cmdText + whereStr + ";";
      DBData.UpisiUDBLog(dbConn, cmdText);
      command.CommandText = cmdText;
      command.Connection = dbConn;
      DataSet kritobr = DBData.UzmiDataSet(command);
      return kritobr;
    }

    /// <summary>
    /// Returns contact persons (lice through LiceZaKontakt) with their komitent. Unlike the other
    /// readers, the base text has no WHERE, so conditions are joined with ' and' only between
    /// themselves. ID and pib give ' WHERE kom.komsk=? and kom.regbroj=?;'. With no filters the
    /// text gets neither WHERE nor a semicolon and returns every contact.
    /// </summary>
    public static DataSet PodaciLicaZaKontakt(System.Data.Odbc.OdbcConnection dbConn, 
      String sifra = "", String naziv = "", String pib="", String ID = "") {
      String cmdText;
      String whereStr = "";
      OdbcCommand command = new OdbcCommand();
      cmdText = "select lice.prezime Prezime, lice.ime Ime, licezakontakt.lokacija Lokacija, licezakontakt.tel Tel, licezakontakt.fax Fax, licezakontakt.email Email, \r\n                           licezakontakt.zafakture ZaFakture, kom.sifra SifraKom, kom.naziv NazivKom, kom.regbroj PIB, kom.komsk IDKom \r\n                           from dba.lice key join dba.LiceZaKontakt key join dba.kom ";
      if (ID != "") { if (whereStr != "") whereStr += " and "; whereStr = whereStr + "kom.komsk=?"; command.Parameters.AddWithValue("ID", ID); }
      if (sifra != "") {
        if (whereStr != "") whereStr += " and ";
        // Same LIKE-or-equals rule as elsewhere, but the condition text carries no leading ' and'
        // of its own.
        if (sifra[0].ToString() == "%" || sifra[sifra.Length - 1].ToString() == "%") { whereStr = whereStr + "kom.sifra like ?"; command.Parameters.AddWithValue("sifra", sifra + "%"); }
        else { whereStr = whereStr + "kom.sifra = ?"; command.Parameters.AddWithValue("sifra", sifra); }
      }
      if (naziv != "") {
        if (whereStr != "") whereStr += " and ";
        if (naziv[0].ToString() == "%" || naziv[naziv.Length - 1].ToString() == "%") { whereStr = whereStr + "kom.naziv like ?"; command.Parameters.AddWithValue("naziv", naziv + "%"); }
        else { whereStr = whereStr + "kom.naziv = ?"; command.Parameters.AddWithValue("naziv", naziv); }
      }
      if (pib != "") { if (whereStr != "") whereStr += " and "; whereStr = whereStr + "kom.regbroj=?"; command.Parameters.AddWithValue("pib", pib); }
      if (whereStr != "") cmdText = cmdText + " WHERE " + whereStr + ";";
      DBData.UpisiUDBLog(dbConn, cmdText);
      command.CommandText = cmdText;
      command.Connection = dbConn;
      DataSet komitenti = DBData.UzmiDataSet(command);
      return komitenti;
    }

    /// <summary>
    /// Returns one row per user key: the user columns plus a list() of SerijskiBroj-Naziv pairs for
    /// every WebQRScanBaza linked through WebQRScanBazeKorisnika. The GROUP BY repeats every
    /// non-aggregated column so list() can collect the bases. The joins are inner, so a user
    /// without any base gets no row.
    /// </summary>
    public static DataSet DajWebQRScanKorisnik(System.Data.Odbc.OdbcConnection dbConn, String QRScanKorisnikSK = "") {
      String cmdText = "select WebQRScanKorisnik.QRScanKorisnikSK, WebQRScanKorisnik.email, WebQRScanKorisnik.pib, WebQRScanKorisnik.nazivfirme, WebQRScanKorisnik.Kontakt, WebQRScanKorisnik.SessionToken, list(WebQRScanBaza.SerijskiBroj||'-'||WebQRScanBaza.Naziv) from dba.WebQRScanKorisnik key join dba.WebQRScanBazeKorisnika key join dba.WebQRScanBaza where WebQRScanKorisnik.QRScanKorisnikSK = ? group by WebQRScanKorisnik.QRScanKorisnikSK, WebQRScanKorisnik.email, WebQRScanKorisnik.pib, WebQRScanKorisnik.nazivfirme, WebQRScanKorisnik.Kontakt, WebQRScanKorisnik.SessionToken ;";
      DBData.UpisiUDBLog(dbConn, cmdText);
      DataSet korisnik = DBData.UzmiDataSet(dbConn, cmdText, QRScanKorisnikSK);
      return korisnik;
    }
    
    /// <summary>
    /// Returns one list() of the Racuni values with Ucitano 'N' for the base with the given serial
    /// number and the user with the given email. The arguments arrive as email, sbbaze but are
    /// bound as sbbaze, email to follow the text.
    /// </summary>
    public static DataSet DajWebQRScanUcitaniRacuni(System.Data.Odbc.OdbcConnection dbConn, String email = "", String sbbaze = "") {
      String cmdText;
      cmdText = "select list(WebQRScanUcitaniRacuni.Racuni) from dba.WebQRScanUcitaniRacuni key join dba.WebQRScanBaza" +
                        "\r\n                        key join dba.WebQRScanBazeKorisnika key join dba.WebQRScanKorisnik where WebQRScanUcitaniRacuni.Ucitano = 'N'" +
                        "\r\n                        and WebQRScanBaza.SerijskiBroj = ? and WebQRScanKorisnik.email = ?;";
      DBData.UpisiUDBLog(dbConn, cmdText);
      DataSet ucitaniracuni = DBData.UzmiDataSet(dbConn, cmdText, sbbaze, email);
      return ucitaniracuni;
    }
    
    /// <summary>
    /// Creates a WebQRScan user through sf_wsUbaciWebQRScanKorisnik with six bound values via
    /// UzmiScalar. The log receives a separate text with the values inlined and lozinka shown as
    /// ***, so the logged line is not the text that is executed.
    /// </summary>
    public static String UbaciWebQRScanKorisnik(System.Data.Odbc.OdbcConnection dbConn, String email, String lozinka,
      String pib, String nazivfirme, String kontakt, String token) {
      String returnStr = String.Empty;
      Object o = null;

      String cmdText = "select sf_wsUbaciWebQRScanKorisnik(?, ?, ?, ?, ?, ?) from sys.dummy;";
      String logText = "select sf_wsUbaciWebQRScanKorisnik('" + email + "', '***', '" + pib + "', '" + nazivfirme + "', '" + kontakt + "', '" + token + "') from sys.dummy;";
      DBData.UpisiUDBLog(dbConn, logText);
      // The check still receives the real lozinka, because it runs on the joined values, not on
      // the log text.
      if (DBData.ProveriInsDelUpd(String.Join(" ", cmdText, email, lozinka, pib, nazivfirme, kontakt, token))) {
        return "Nedozvoljeni argumenti !!!";
      }
      try {
        o = DBData.UzmiScalar(dbConn, cmdText, email, lozinka, pib, nazivfirme, kontakt, token);
        returnStr = o.ToString();
      }
      catch (Exception e) {
        returnStr = e.Message;
      }
      return returnStr;
    }


    /// <summary>
    /// Updates a WebQRScan user through sf_wsAzurWebQRScanKorisnik with nine bound values. The log
    /// text shows both lozinka and novalozinka as *** and writes korisniksk unquoted. tipazur is
    /// passed to the function as given.
    /// </summary>
    public static String AzurWebQRScanKorisnik(System.Data.Odbc.OdbcConnection dbConn, String korisniksk, String email, String lozinka, String novalozinka ,
      String pib, String nazivfirme, String kontakt, String token, String tipazur) {
      String returnStr = String.Empty;
      Object o = null;

      String cmdText = "select sf_wsAzurWebQRScanKorisnik(?,?, ?, ?, ?, ?, ?, ?,?) from sys.dummy;";
      String logText = "select sf_wsAzurWebQRScanKorisnik(" + korisniksk + ",'" + email + "', '***', '***', '" + pib + "', '" + nazivfirme + "', '" +
        kontakt + "', '" + token + "','" + tipazur + "') from sys.dummy;";
      DBData.UpisiUDBLog(dbConn, logText);
      if (DBData.ProveriInsDelUpd(String.Join(" ", cmdText, korisniksk, email, lozinka, novalozinka, pib, nazivfirme, kontakt, token, tipazur))) {
        return "Nedozvoljeni argumenti !!!";
      }
      try {
        // Values follow the nine placeholders in the method's parameter order, korisniksk first
        // and tipazur last.
        o = DBData.UzmiScalar(dbConn, cmdText, korisniksk, email, lozinka, novalozinka, pib, nazivfirme, kontakt, token, tipazur);
        returnStr = o.ToString();
      }
      catch (Exception e) {
        returnStr = e.Message;
      }
      return returnStr;
    }

    /// <summary>
    /// Removes a WebQRScan user through SF_WSIzbaciWebQRScanKorisnik and returns the function's
    /// value or the exception message.
    /// </summary>
    public static String IzbaciWebQRScanKorisnik(System.Data.Odbc.OdbcConnection dbConn, String korisniksk) {
      String returnStr = String.Empty;

      String cmdText = "select SF_WSIzbaciWebQRScanKorisnik(?) from sys.dummy;";
      DBData.UpisiUDBLog(dbConn, cmdText);

      Object o = null;
      if (DBData.ProveriInsDelUpd(String.Join(" ", cmdText, korisniksk))) {
        return "Nedozvoljeni argumenti !!!";
      }
      try {
        o = DBData.UzmiScalar(dbConn, cmdText, korisniksk);
        returnStr = o.ToString();
      }
      catch (Exception e) {
        returnStr = e.Message;
      }
      return returnStr;
    }

    /// <summary>
    /// Records loaded receipts for a base through sf_wsUbaciWebQRScanUcitaniRacuni with sbbaze,
    /// racuni, korisniksk and token, in that order.
    /// </summary>
    public static String UbaciWebQRScanUcitaniRacuni(System.Data.Odbc.OdbcConnection dbConn, String sbbaze ,
      String racuni, String korisniksk, String token) {
      String returnStr = String.Empty;
      Object o = null;

      String cmdText = "select sf_wsUbaciWebQRScanUcitaniRacuni(?, ?, ?, ?) from sys.dummy;";
      DBData.UpisiUDBLog(dbConn, cmdText);
      if (DBData.ProveriInsDelUpd(String.Join(" ", cmdText, sbbaze, racuni, korisniksk, token))) {
        return "Nedozvoljeni argumenti !!!";
      }
      try {
        o = DBData.UzmiScalar(dbConn, cmdText, sbbaze, racuni, korisniksk, token);
        returnStr = o.ToString();
      }
      catch (Exception e) {
        returnStr = e.Message;
      }
      return returnStr;
    }

    /// <summary>
    /// Updates a loaded-receipts row by its key with new racuni and ucitano values through
    /// sf_wsAzurWebQRScanUcitaniRacuni.
    /// </summary>
    public static String AzurWebQRScanUcitaniRacuni(System.Data.Odbc.OdbcConnection dbConn, String ucitaniracunsk ,
      String racuni, String ucitano) {
      String returnStr = String.Empty;
      Object o = null;

      String cmdText = "select sf_wsAzurWebQRScanUcitaniRacuni(?,?, ?) from sys.dummy;";
      DBData.UpisiUDBLog(dbConn, cmdText);
      if (DBData.ProveriInsDelUpd(String.Join(" ", cmdText, ucitaniracunsk, racuni, ucitano))) {
        return "Nedozvoljeni argumenti !!!";
      }
      try {
        o = DBData.UzmiScalar(dbConn, cmdText, ucitaniracunsk, racuni, ucitano);
        returnStr = o.ToString();
      }
      catch (Exception e) {
        returnStr = e.Message;
      }
      return returnStr;
    }

    /// <summary>
    /// Calls sf_wsIzbaciWebQRScanUcitaniRacuni keyed by the base serial number sbbaze, not by a row
    /// key.
    /// </summary>
    public static String IzbaciWebQRScanUcitaniRacuni(System.Data.Odbc.OdbcConnection dbConn, String sbbaze) {
      String returnStr = String.Empty;

      String cmdText = "select sf_wsIzbaciWebQRScanUcitaniRacuni(?) from sys.dummy;";
      DBData.UpisiUDBLog(dbConn, cmdText);

      Object o = null;
      if (DBData.ProveriInsDelUpd(String.Join(" ", cmdText, sbbaze))) {
        return "Nedozvoljeni argumenti !!!";
      }
      try {
        o = DBData.UzmiScalar(dbConn, cmdText, sbbaze);
        returnStr = o.ToString();
      }
      catch (Exception e) {
        returnStr = e.Message;
      }
      return returnStr;
    }

    /// <summary>
    /// Creates a WebQRScan base from serijskibroj and naziv through SF_WSUbaciWebQRScanBaza and
    /// returns the function's value as text.
    /// </summary>
    public static String UbaciWebQRScanBaza(System.Data.Odbc.OdbcConnection dbConn, String serijskibroj, String naziv) {
      String returnStr = String.Empty;
      Object o = null;
      String cmdText = "select SF_WSUbaciWebQRScanBaza(?, ?) from sys.dummy;";
      DBData.UpisiUDBLog(dbConn, cmdText);
      if (DBData.ProveriInsDelUpd(String.Join(" ", cmdText, serijskibroj, naziv))) {
        return "Nedozvoljeni argumenti !!!";
      }
      try {
        o = DBData.UzmiScalar(dbConn, cmdText, serijskibroj, naziv);
        returnStr = o.ToString();
      }
      catch (Exception e) {
        returnStr = e.Message;
      }
      return returnStr;
    }

    /// <summary>
    /// Removes a WebQRScan base through SF_WSIzbaciWebQRScanBaza, keyed by sbbaze.
    /// </summary>
    public static String IzbaciWebQRScanBaza(System.Data.Odbc.OdbcConnection dbConn, String sbbaze) {
      String returnStr = String.Empty;

      String cmdText = "select SF_WSIzbaciWebQRScanBaza(?) from sys.dummy;";
      DBData.UpisiUDBLog(dbConn, cmdText);

      Object o = null;
      if (DBData.ProveriInsDelUpd(String.Join(" ", cmdText, sbbaze))) {
        return "Nedozvoljeni argumenti !!!";
      }
      try {
        o = DBData.UzmiScalar(dbConn, cmdText, sbbaze);
        returnStr = o.ToString();
      }
      catch (Exception e) {
        returnStr = e.Message;
      }
      return returnStr;
    }

    /// <summary>
    /// Links a base to a user through SF_WSUbaciWebQRScanBazeKorisnika, with bazask bound before
    /// korisniksk.
    /// </summary>
    public static String UbaciWebQRScanBazeKorisnika(System.Data.Odbc.OdbcConnection dbConn, String bazask, String korisniksk) {
      String returnStr = String.Empty;
      Object o = null;

      String cmdText = "select SF_WSUbaciWebQRScanBazeKorisnika(?, ?) from sys.dummy;";
      DBData.UpisiUDBLog(dbConn, cmdText);
      if (DBData.ProveriInsDelUpd(String.Join(" ", cmdText, bazask, korisniksk))) {
        return "Nedozvoljeni argumenti !!!";
      }
      try {
        o = DBData.UzmiScalar(dbConn, cmdText, bazask, korisniksk);
        returnStr = o.ToString();
      }
      catch (Exception e) {
        returnStr = e.Message;
      }
      return returnStr;
    }

    /// <summary>
    /// Sets the procitano value of one notice for one user through
    /// SF_WSAzurWebQRScanObavestenjeKorisnika, with the notice key bound first.
    /// </summary>
    public static String AzurWebQRScanObavestenjeKorisnika(System.Data.Odbc.OdbcConnection dbConn, string obavestenjesk ,
      string korisniksk, string procitano) {
      String returnStr = String.Empty;
      Object o = null;

      String cmdText = "select SF_WSAzurWebQRScanObavestenjeKorisnika (?,?, ?) from sys.dummy;";
      DBData.UpisiUDBLog(dbConn, cmdText);
      
      if (DBData.ProveriInsDelUpd(String.Join(" ", cmdText, obavestenjesk, korisniksk, procitano))) {
        return "Nedozvoljeni argumenti !!!";
      }
      try {
        o = DBData.UzmiScalar(dbConn, cmdText, obavestenjesk, korisniksk, procitano);
        returnStr = o.ToString();
      }
      catch (Exception e) {
        returnStr = e.Message;
      }
      return returnStr;
    }

    /// <summary>
    /// Returns notices of Tip 'G' whose DatumOd to DatumDo window contains the current moment; both
    /// ends are inclusive.
    /// </summary>
    public static DataSet DajWebQRScanGlobalnoObavestenje(System.Data.Odbc.OdbcConnection dbConn) {
      String cmdText = "select WebQRScanObavestenje.Naslov, WebQRScanObavestenje.Opis, WebQRScanObavestenje.DatumOd, WebQRScanObavestenje.DatumDo \r\n                        from dba.WebQRScanObavestenje where WebQRScanObavestenje.DatumOd <= now() and WebQRScanObavestenje.DatumDo >= now() and WebQRScanObavestenje.Tip = 'G';";
      DBData.UpisiUDBLog(dbConn, cmdText);
      DataSet obavestenje = DBData.UzmiDataSet(dbConn, cmdText);
      return obavestenje;
    }

    /// <summary>
    /// Returns Tip 'U' notices linked to one user, with that user's Procitano value. Only DatumOd
    /// is checked, so notices past their DatumDo still appear.
    /// </summary>
    public static DataSet DajWebQRScanKorisnickoObavestenje(System.Data.Odbc.OdbcConnection dbConn, string korisniksk) {
      String cmdText = "select WebQRScanObavestenje.Naslov, WebQRScanObavestenje.Opis, WebQRScanObavestenje.DatumOd, WebQRScanObavestenje.DatumDo, WebQrScanObavestenjeKorisnika.Procitano\r\n                        from dba.WebQRScanObavestenje key join dba.WebQRScanObavestenjeKorisnika where WebQRScanObavestenjeKorisnika.QRScanKorisnikSK = ?" +
                        " and WebQRScanObavestenje.Tip = 'U' and WebQRScanObavestenje.DatumOd <= now();";
      DBData.UpisiUDBLog(dbConn, cmdText);
      DataSet obavestenje = DBData.UzmiDataSet(dbConn, cmdText, korisniksk);
      return obavestenje;
    }

    /// <summary>
    /// Without sifusl, returns a single row of four nulls, so callers always get a four-column
    /// table. With sifusl, lists komitents having an active ('P') PRUGOVORK operdok that contains
    /// article sifusl from a group under 'Softverske usluge', with that article's summed kol. The
    /// sum is divided by 12 when zadzamesec is '12': kol 24 gives 2, otherwise it stays 24.
    /// </summary>
    public static DataSet DajWebQRScanKolPoUg(System.Data.Odbc.OdbcConnection dbConn, string komsk = "", string sifusl = "") {
      String cmdText = "select null, null, null, null from sys.dummy;";
      OdbcCommand command = new OdbcCommand();
      if (sifusl != "") {
        if (komsk == "")  {
          cmdText = "select kom.komsk, kom.naziv, kom.regbroj, \r\n                            (select sum(stavkaoperdok.kol)/(if operdok.zadzamesec='12' then 12 else 1 endif)\r\n                            from dba.stavkaoperdok key join dba.operdok join dba.anal on anal.analsk=operdok.primalac \r\n                            where anal.komsk=kom.komsk and operdok.aktivan='P' and \r\n                            exists(select 1 from dba.vrstadok key join dba.tipdok where tipdok.sifra='PRUGOVORK' and vrstadok.vrstadoksk=operdok.vrstadoksk)\r\n                            and exists(select 1 from dba.artikal where artikal.sifra=? and artikal.artikalsk=stavkaoperdok.artikalsk) group by operdok.zadzamesec) ukupno from dba.kom where exists(select 1 from dba.anal join dba.operdok on anal.analsk=operdok.primalac key join dba.vrstadok key join dba.tipdok where tipdok.sifra='PRUGOVORK' and anal.komsk=kom.komsk and operdok.aktivan='P' and exists(select 1 from dba.stavkaoperdok key join dba.artikal join dba.strgrupaart on artikal.grupaartikla=strgrupaart.podsk join dba.grupaart on grupaart.grupaartsk=strgrupaart.nadsk where stavkaoperdok.operdoksk=operdok.operdoksk and artikal.sifra=? and grupaart.naziv='Softverske usluge')) order by kom.naziv;";
          // sifusl is bound twice: first for the ukupno subquery in the select list, then for the
          // EXISTS in WHERE.
          command.Parameters.AddWithValue("sifusl", sifusl);
          command.Parameters.AddWithValue("sifusl", sifusl);
        }
        else {
          cmdText = "select kom.komsk, kom.naziv, kom.regbroj, \r\n                            (select sum(stavkaoperdok.kol)/(if operdok.zadzamesec='12' then 12 else 1 endif)\r\n                            from dba.stavkaoperdok key join dba.operdok join dba.anal on anal.analsk=operdok.primalac \r\n                            where anal.komsk=kom.komsk and operdok.aktivan='P' and \r\n                            exists(select 1 from dba.vrstadok key join dba.tipdok where tipdok.sifra='PRUGOVORK' and vrstadok.vrstadoksk=operdok.vrstadoksk)\r\n                            and exists(select 1 from dba.artikal where artikal.sifra=? and artikal.artikalsk=stavkaoperdok.artikalsk) group by operdok.zadzamesec) ukupno from dba.kom where kom.komsk=? and exists(select 1 from dba.anal join dba.operdok on anal.analsk=operdok.primalac key join dba.vrstadok key join dba.tipdok where tipdok.sifra='PRUGOVORK' and anal.komsk=kom.komsk and operdok.aktivan='P' and exists(select 1 from dba.stavkaoperdok key join dba.artikal join dba.strgrupaart on artikal.grupaartikla=strgrupaart.podsk join dba.grupaart on grupaart.grupaartsk=strgrupaart.nadsk where stavkaoperdok.operdoksk=operdok.operdoksk and artikal.sifra=? and grupaart.naziv='Softverske usluge')) order by kom.naziv;";
          // With komsk the order is sifusl, komsk, sifusl, following the placeholders from left to
          // right.
          command.Parameters.AddWithValue("sifusl", sifusl);
          command.Parameters.AddWithValue("komsk", komsk);
          command.Parameters.AddWithValue("sifusl", sifusl);
        }
      }
      DBData.UpisiUDBLog(dbConn, cmdText);
      command.CommandText = cmdText;
      command.Connection = dbConn;
      DataSet lKol = DBData.UzmiDataSet(command);
      return lKol;
    }

    /// <summary>
    /// Calls SP_WSDajWebQRScanObavestenja with the user key, or NULL when empty, and the token as
    /// given.
    /// </summary>
    public static DataSet DajWebQRScanObavestenja(System.Data.Odbc.OdbcConnection dbConn, string korisniksk = "", string token = "") {
      String cmdText = "call dba.SP_WSDajWebQRScanObavestenja(?,?);";
      DBData.UpisiUDBLog(dbConn, cmdText);
      // prazan korisnik ide kao NULL
      DataSet lObavestenja = DBData.UzmiDataSet(dbConn, cmdText, korisniksk == "" ? (object)DBNull.Value : korisniksk, token);
      return lObavestenja;
    }

    /// <summary>
    /// Sets the procitano value of a notice through SF_WSAzurWebQRScanObavestenjeProcitano, with
    /// the notice key, user key, token and procitano bound in that order.
    /// </summary>
    public static String AzurWebQRScanObavestenjeProcitano(System.Data.Odbc.OdbcConnection dbConn, string obavestenjesk, string korisniksk, string token, string procitano) {
      String returnStr = String.Empty;
      
      String cmdText = "select SF_WSAzurWebQRScanObavestenjeProcitano(?" +
            ",?, ?, ?) from sys.dummy;";
      DBData.UpisiUDBLog(dbConn, cmdText);

      Object o = null;
      if (DBData.ProveriInsDelUpd(String.Join(" ", cmdText, obavestenjesk, korisniksk, token, procitano))) {
        return "Nedozvoljeni argumenti !!!";
      }
      // prazni kljucevi idu kao NULL
      try {
        // token and procitano are sent as given, even when empty.
        o = DBData.UzmiScalar(dbConn, cmdText, obavestenjesk == "" ? (object)DBNull.Value : obavestenjesk, korisniksk == "" ? (object)DBNull.Value : korisniksk, token, procitano);
        returnStr = o.ToString();
      }
      catch (Exception e) {
        returnStr = e.Message;
      }
      return returnStr;
    }

    /// <summary>
    /// Creates an analitika of the vrsta named nazivvrste with sifra and naziv through
    /// sf_wsUbaciAnalitiku, and returns the function's value or the exception message.
    /// </summary>
    public static String UbaciAnalitiku(System.Data.Odbc.OdbcConnection dbConn, string nazivvrste, string sifra, string naziv) {
      String returnStr = String.Empty;
      Object o = null;

      String cmdText = "select sf_wsUbaciAnalitiku(?, ?, ?) from sys.dummy;";
      DBData.UpisiUDBLog(dbConn, cmdText);
      if (DBData.ProveriInsDelUpd(String.Join(" ", cmdText, nazivvrste, sifra, naziv))) {
        return "Nedozvoljeni argumenti !!!";
      }
      try {
        o = DBData.UzmiScalar(dbConn, cmdText, nazivvrste, sifra, naziv);
        returnStr = o.ToString();
      }
      catch (Exception e) {
        returnStr = e.Message;
      }
      return returnStr;
    }


    /// <summary>
    /// Changes the sifra and naziv of the analitika analsk through sf_wsAzurAnalitiku, with analsk
    /// bound first.
    /// </summary>
    public static String AzurAnalitiku(System.Data.Odbc.OdbcConnection dbConn, string analsk, string sifra, string naziv) {
      String returnStr = String.Empty;
      Object o = null;

      String cmdText = "select sf_wsAzurAnalitiku(?,?, ?) from sys.dummy;";
      DBData.UpisiUDBLog(dbConn, cmdText);
      if (DBData.ProveriInsDelUpd(String.Join(" ", cmdText, analsk, sifra, naziv))) {
        return "Nedozvoljeni argumenti !!!";
      }
      try {
        o = DBData.UzmiScalar(dbConn, cmdText, analsk, sifra, naziv);
        returnStr = o.ToString();
      }
      catch (Exception e) {
        returnStr = e.Message;
      }
      return returnStr;
    }

    /// <summary>
    /// Removes the analitika analsk through sf_wsIzbaciAnalitiku and returns the function's value
    /// as text.
    /// </summary>
    public static String IzbaciAnalitiku(System.Data.Odbc.OdbcConnection dbConn, string analsk) {
      String returnStr = String.Empty;

      String cmdText = "select sf_wsIzbaciAnalitiku(?) from sys.dummy;";
      DBData.UpisiUDBLog(dbConn, cmdText);

      Object o = null;
      if (DBData.ProveriInsDelUpd(String.Join(" ", cmdText, analsk))) {
        return "Nedozvoljeni argumenti !!!";
      }
      try {
        o = DBData.UzmiScalar(dbConn, cmdText, analsk);
        returnStr = o.ToString();
      }
      catch (Exception e) {
        returnStr = e.Message;
      }
      return returnStr;
    }

    /// <summary>
    /// Calls SP_RocValuteBrDanaNaplate with zr ('R' else 'Z') and kd ('D' else 'K') quoted, the two
    /// dates bound, and the two currency keys inlined, each NULL when missing or not found.
    /// </summary>
    public static DataSet RocValuteBrDanaNaplate(System.Data.Odbc.OdbcConnection dbConn, String zr = "", String kd = "", String datumod = "", String datumdo = "", String valdok = "", String valprik = "") {
      String cmdText;
      Object o = null;
      if (valdok != "") {
        cmdText = "select coalesce(valutask,SF_GlavnaValuta(*)) from dba.valuta where oznaka=?";
        DBData.UpisiUDBLog(dbConn, cmdText);
        o = DBData.UzmiScalar(dbConn, cmdText, valdok);
        if (o != null) valdok = o.ToString(); else valdok = "NULL";
      } else valdok = "NULL";
      if (valprik != "") {
        cmdText = "select coalesce(valutask,SF_GlavnaValuta(*)) from dba.valuta where oznaka=?";
        DBData.UpisiUDBLog(dbConn, cmdText);
        o = DBData.UzmiScalar(dbConn, cmdText, valprik);
        if (o != null) valprik = o.ToString(); else valprik = "NULL";
      } else valprik = "NULL";
      if (kd != "D") kd = "K";
      if (zr != "R") zr = "Z";
      // The call takes valprik before valdok, the reverse of the method's argument order, so the
      // display currency key reaches the fifth procedure argument.
      cmdText = "call dba.SP_RocValuteBrDanaNaplate('" + zr + "','" + kd + "',?,?," + valprik + "," + valdok + ");";
      DBData.UpisiUDBLog(dbConn, cmdText);
      DataSet rocvaluta = DBData.UzmiDataSet(dbConn, cmdText, datumod, datumdo);
      return rocvaluta;
    }
    
  }
  
}
