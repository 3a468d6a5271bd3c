/*
 * Opens, checks and closes ODBC connections, and turns exceptions into message text. ConnectOdbc
 * returns a connection that is already open and throws if the open fails. The caller owns that
 * connection and hands it to Disconnect, which runs the KillConnections query on it and then
 * closes it. TestOdbcCredentials opens and disposes its own connection, so a login can be checked
 * without keeping anything open. The class holds no state, so each method depends only on its
 * arguments.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data.Odbc;


namespace Alnenor.MIVORIA.DBService
{
    public static class DBConnection
    {
        /// <summary>
        /// Disconnects the initialized connection
        /// </summary>
        /// <param name="connection"></param>
        public static void Disconnect(OdbcConnection connection)
        {
            // A null connection is ignored, so a finally block can call this even when the open
            // never succeeded.
            if (connection != null)
            {
                try
                {
                    // The query runs first because it needs the connection still open. If the
                    // query or Close throws, the catch tries Close once more, and an exception
                    // from that second Close leaves Disconnect.
                    KillConnections(connection);
                    connection.Close();
                }
                catch(Exception ex)
                {
                    connection.Close();
                }
                GC.Collect();
                connection = null;
            }
        }

        #region ODBC

        /// <summary>
        /// Konektuje se na ODBC
        /// </summary>
        /// <param name="DSN"></param>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <param name="requestCount"></param>
        /// <returns></returns>
        public static OdbcConnection ConnectOdbc(string DSN, string userName, string password, int requestCount)
        {
            // Gradi ConnectionString
            string connectionString = "Dsn=" + DSN + ";uid=" + userName + ";pwd=" + password + ";connectiontimeout=0 ReadBufferSize=100000";
            OdbcConnection connectionODBC = new OdbcConnection(connectionString);
            // Opening here means a rejected login or an unreachable DSN throws from ConnectOdbc
            // itself, before the caller holds a connection that needs cleanup.
            connectionODBC.Open();
            return connectionODBC;
        }

        /// <summary>
        /// Proverava korisnika i lozinku otvaranjem i zatvaranjem sopstvene konekcije na DSN;
        /// odbijena prijava baca OdbcException.
        /// </summary>
        public static void TestOdbcCredentials(string dsn, string user, string password)
        {
            // The builder escapes each value, so a semicolon inside user or password stays part of
            // that value instead of starting a new key.
            OdbcConnectionStringBuilder builder = new OdbcConnectionStringBuilder();
            builder.Dsn = dsn;
            builder["uid"] = user;
            builder["pwd"] = password;
            using (OdbcConnection connection = new OdbcConnection(builder.ConnectionString))
            {
                // Opening is the whole check. The using block disposes the connection right away,
                // including when Open throws.
                connection.Open();
            }
        }

        /// <summary>
        /// Tekst greske za web metodu: poruka baze za OdbcException, inace poruka izuzetka.
        /// Ne izvrsava nista na konekciji.
        /// </summary>
        public static string ObradiGresku(OdbcConnection connection, Exception ex)
        {
            if (ex == null) return string.Empty;
            OdbcException odbcEx = ex as OdbcException;
            // For an OdbcException only the first entry of Errors is used. Any other exception, or
            // an OdbcException with an empty Errors list, falls back to ex.Message, and a null
            // message becomes an empty string.
            string message = odbcEx != null && odbcEx.Errors.Count > 0 ? odbcEx.Errors[0].Message : ex.Message;
            return message ?? string.Empty;
        }


        /// <summary>
        /// Runs a query that joins sys.sysprocesses with sys.sysmessages and keeps numeric spid
        /// values above 51, each with its last error as Err_id. The reader is closed straight after
        /// ExecuteReader.
        /// </summary>
        private static void KillConnections(OdbcConnection cn)
        {
            System.Data.DataSet AktivneKonekcije = new DataSet();
            string commandText = "";
            commandText =  @"SELECT Z2.spid as spid,
                                    RTRIM(Cast(SV.[name]AS CHAR(20)))+': '+Cast(SV.[number]AS VARCHAR(7)) AS Err_id FROM
                                    (
                                    (
                                    select A2.spid,A2.blocked from sys.sysprocesses A2 

                                    )-- MSTAB 

                                    UNION --

                                    (select spid,blocked from sys.sysprocesses) --tabela1 sa ukupnim brojem processa i blokiranih koji njih (blocked=0 ne blokira nijedan proces) ,znaci predstavlja te procese
                                    EXCEPT
                                    (select A.blocked,'SPID with blocked 0' from sys.sysprocesses A where blocked>0)--tabela2 koji nisu blokirani od strane drugog procesa 
                                    )
                                    AS Z2 LEFT JOIN

                                    sys.sysprocesses AS Z23 on Z2.spid=Z23.spid LEFT JOIN
                                    sys.sysmessages AS SV on Z23.[lasterror] = SV.[message_id]
                                    Where  ISNUMERIC(Z2.spid)=1 and Z2.spid>51" ;


            OdbcCommand cm2 = new OdbcCommand(commandText, cn);

            OdbcDataReader reader2 = cm2.ExecuteReader();
            reader2.Close();

        }
        #endregion
    }
}
