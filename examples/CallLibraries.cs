// Example: calling the libraries from a caller's own code (README, "Calling the libraries").
// Arguments, all optional: client code, client name, text to encrypt.
using System;
using System.Data;
using System.Data.Odbc;
using Alnenor.CPop97.FOP;
using Alnenor.MIVORIA.DBService;
using Alnenor.MIVORIA.TypeService;

class CallLibraries
{
    static void Main(string[] args)
    {
        string sifra = args.Length > 0 ? args[0] : "K001";
        string naziv = args.Length > 1 ? args[1] : "Primer doo";
        string tekst = args.Length > 2 ? args[2] : "Poverljiv tekst";

        // The DSN and login that ./start.sh writes into .run/odbc.ini.
        OdbcConnection connection = DBConnection.ConnectOdbc("AlnenorDB", "probni", "Probna:lozinka1", 0);
        DataSet komitenti = Komitent.PodaciKomitenta(connection, sifra);
        foreach (DataRow row in komitenti.Tables[0].Rows)
            Console.WriteLine("PodaciKomitenta: " + row[0]);
        Console.WriteLine("UbaciKomitenta: " + Komitent.UbaciKomitenta(connection, sifra, naziv));
        DBConnection.Disconnect(connection);

        string sifrovano = CryptoService.Encrypt3DES(tekst);
        Console.WriteLine("Encrypt3DES: " + sifrovano);
        Console.WriteLine("Decrypt3DES: " + CryptoService.Decrypt3DES(sifrovano));
    }
}
