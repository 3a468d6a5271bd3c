using System;
using System.Data;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace Alnenor.MIVORIA.DBService
{
    public static class DBData
    {
        static readonly object logLock = new object();

        /// <summary>
        /// Puni novi DataSet rezultatom komande. Ne otvara transakciju, jer neke komande pozivaju
        /// procedure koje upisuju; greska ide pozivaocu. Vrednosti idu redom za ? u tekstu komande.
        /// </summary>
        public static DataSet UzmiDataSet(OdbcConnection connection, string commandText, params object[] vrednosti)
        {
            using (OdbcCommand command = Komanda(connection, commandText, vrednosti))
            {
                return UzmiDataSet(command);
            }
        }

        /// <summary>
        /// Puni novi DataSet rezultatom komande koja vec nosi tekst, konekciju i parametre.
        /// </summary>
        public static DataSet UzmiDataSet(OdbcCommand command)
        {
            DataSet ds = new DataSet();
            using (OdbcDataAdapter adapter = new OdbcDataAdapter(command))
            {
                adapter.Fill(ds);
            }
            return ds;
        }

        public static DataSet UzmiDataSet(SqlConnection connection, string commandText)
        {
            DataSet ds = new DataSet();
            using (SqlDataAdapter adapter = new SqlDataAdapter(commandText, connection))
            {
                adapter.Fill(ds);
            }
            return ds;
        }

        /// <summary>
        /// Prva kolona prvog reda; NULL iz baze vraca kao null. Vrednosti idu redom za ? u tekstu.
        /// </summary>
        public static object UzmiScalar(OdbcConnection connection, string commandText, params object[] vrednosti)
        {
            using (OdbcCommand command = Komanda(connection, commandText, vrednosti))
            {
                object result = command.ExecuteScalar();
                return result == DBNull.Value ? null : result;
            }
        }

        /// <summary>
        /// Komanda na konekciji s vrednostima za ? u tekstu, redom.
        /// </summary>
        static OdbcCommand Komanda(OdbcConnection connection, string commandText, object[] vrednosti)
        {
            OdbcCommand command = new OdbcCommand(commandText, connection);
            foreach (object vrednost in vrednosti)
                command.Parameters.AddWithValue("", vrednost);
            return command;
        }

        /// <summary>
        /// true kada tekst sadrzi INSERT, UPDATE ili DELETE kao celu rec.
        /// </summary>
        public static bool ProveriInsDelUpd(string commandText)
        {
            if (commandText == null) return false;
            return Regex.IsMatch(commandText, @"\b(insert|update|delete)\b", RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Upisuje komandu u log servisa, tekstualni fajl u osnovnom direktorijumu aplikacije.
        /// Ne izvrsava nista na konekciji, jer se poziva i dok na njoj ceka transakcija.
        /// </summary>
        public static void UpisiUDBLog(OdbcConnection connection, string commandText)
        {
            string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "\t"
                + (connection == null ? string.Empty : connection.DataSource) + "\t" + commandText + Environment.NewLine;
            lock (logLock)
            {
                File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DBLog.txt"), line, Encoding.UTF8);
            }
        }

        /// <summary>
        /// Prva tabela kao tekst: red imena kolona, pa red po redu tabele, polja odvojena tabom;
        /// decimalni brojevi sa datim separatorom (prazan ostavlja '.').
        /// </summary>
        public static string DataSetToTabDelimited(DataSet dataSet, string decimalSeparator)
        {
            DataTable table = dataSet.Tables[0];
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < table.Columns.Count; i++)
            {
                if (i > 0) sb.Append('\t');
                sb.Append(table.Columns[i].ColumnName);
            }
            sb.Append("\r\n");
            foreach (DataRow row in table.Rows)
            {
                for (int i = 0; i < table.Columns.Count; i++)
                {
                    if (i > 0) sb.Append('\t');
                    object value = row[i];
                    string text = Convert.ToString(value, CultureInfo.InvariantCulture);
                    if (!string.IsNullOrEmpty(decimalSeparator) && (value is decimal || value is double || value is float))
                        text = text.Replace(".", decimalSeparator);
                    sb.Append(text);
                }
                sb.Append("\r\n");
            }
            return sb.ToString();
        }
    }
}
