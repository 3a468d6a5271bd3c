using System;
using Alnenor.MIVORIA.DBService;
using System.Data;
using System.Data.Odbc;

namespace Alnenor.CPop97.Trgovina
{
    public partial class Dokument
    {
        public static string AzurZagZahZaServis(OdbcConnection dbConn, string kljuc = "", string vrstadokumenta = "", string datum = "", string komitent = "", string magacin = "", string kreator = "", string valuta = "", string cbf = "", string prokmag = "", string zavrsen = "", string napomena = "", string primljeno = "", string prioritet = "", string paritet = "", string mestoisporuke = "", string adresaisporuke = "", string telkomitenta = "", string licepodnzaht = "", string orgjedkom = "", string zahtevprimio = "", string licezakontakt = "")
        {
            string StrKomanda = "select sf_wsazurzagzahzaservis('" + kljuc + "', '" + vrstadokumenta + "', '" + datum + "', '" + komitent + "', '" + magacin + "', '" + kreator + "', '" + valuta + "', '" + cbf + "', '" + prokmag + "', '" + zavrsen + "', '" + napomena + "', '" + primljeno + "', '" + prioritet + "', '" + paritet + "', '" + mestoisporuke + "', '" + adresaisporuke + "', '" + telkomitenta + "', '" + licepodnzaht + "', '" + orgjedkom + "', '" + zahtevprimio + "', '" + licezakontakt + "' ) from sys.dummy;";
            // upisi u DBLog
            DBData.UpisiUDBLog(dbConn, StrKomanda);
            object SqlResult = null;
            if (DBData.ProveriInsDelUpd(StrKomanda))
               return "Nedozvoljeni argumenti !!!";
            OdbcCommand Cmd = new OdbcCommand(StrKomanda);
            Cmd.Connection = dbConn;
            Cmd.Transaction = dbConn.BeginTransaction();
            try
            {
                SqlResult = Cmd.ExecuteScalar();
                kljuc = SqlResult.ToString();
            }
            catch (Exception e)
            {
                kljuc = DBConnection.ObradiGresku(dbConn, e);
                Cmd.Transaction.Rollback();
            }
            finally
            {
                if (Cmd.Transaction != null && Cmd.Transaction.Connection != null)
                    Cmd.Transaction.Commit();
            }
            return kljuc;
        }

        public static string IzbaciDok(OdbcConnection dbConn, string kljuc = "")
        {
            string StrKomanda = "select sf_wsizbacidok('" + kljuc + "') from sys.dummy;";
            // upisi u DBLog
            DBData.UpisiUDBLog(dbConn, StrKomanda);
            object SqlResult = null;
            if (DBData.ProveriInsDelUpd(StrKomanda))
                return "Nedozvoljeni argumenti !!!";
            OdbcCommand Cmd = new OdbcCommand(StrKomanda);
            Cmd.Connection = dbConn;
            Cmd.Transaction = dbConn.BeginTransaction();
            try
            {
                SqlResult = Cmd.ExecuteScalar();
                kljuc = SqlResult.ToString();
            }
            catch (Exception e)
            {
                kljuc = DBConnection.ObradiGresku(dbConn, e);
                Cmd.Transaction.Rollback();
            }
            finally
            {
                if (Cmd.Transaction != null && Cmd.Transaction.Connection != null)
                    Cmd.Transaction.Commit();
            }
            return kljuc;
        }

        public static string AzurDetaljIsporuke(OdbcConnection dbConn, string kljuc = "", string ojkom = "", string pibkomitenta = "", string naruke = "", string telkomitenta = "", string mestokomitenta = "", string adresakomitenta = "", string mestoisporuke = "", string adresaisporuke = "", string nacinisporuke = "", string paritetisporuke = "", string objekatugovora = "", string predmetugovora = "", string rokisporuke = "", string datumrokaisporuke = "", string punaadresaprimaoca = "", string punaadresaisporuke = "", string vozacradnik = "", string brojrataugovora = "", string vozacime = "", string vozacbrlk = "", string voziloregbroj = "", string tipkoleta = "", string brojkoleta = "", string netomasa = "", string brutomasa = "", string tippalete = "", string brojpaleta = "", string treciucesniknaziv = "", string treciucesnikmesto = "", string treciucesnikadresa = "", string treciucesnikpib = "", string treciucesnikdostavnica = "", string primalacrobe = "", string dokokretotpad = "", string brojknjcar = "", string emailzaslanje = "", string predvidjenidatumotpreme = "", string kurirskasluzba = "", string vremeskenvozac = "", string skenpocetakmag = "", string skenzavrsetakmag = "", string planvremezavotp = "", string stvarnovremeotp = "", string pocetakvoznje = "")
        {
            if (kurirskasluzba == "")
                kurirskasluzba = "0";
            if (datumrokaisporuke == "")
                datumrokaisporuke = "NULL";
            else
                datumrokaisporuke = "'" + datumrokaisporuke + "'";
            if (predvidjenidatumotpreme == "")
                predvidjenidatumotpreme = "NULL";
            else
                predvidjenidatumotpreme = "'" + predvidjenidatumotpreme + "'";
            if (vremeskenvozac == "")
                vremeskenvozac = "NULL";
            else
                vremeskenvozac = "'" + vremeskenvozac + "'";
            if (skenpocetakmag == "")
                skenpocetakmag = "NULL";
            else
                skenpocetakmag = "'" + skenpocetakmag + "'";
            if (skenzavrsetakmag == "")
                skenzavrsetakmag = "NULL";
            else
                skenzavrsetakmag = "'" + skenzavrsetakmag + "'";
            if (planvremezavotp == "")
                planvremezavotp = "NULL";
            else
                planvremezavotp = "'" + planvremezavotp + "'";
            if (stvarnovremeotp == "")
                stvarnovremeotp = "NULL";
            else
                stvarnovremeotp = "'" + stvarnovremeotp + "'";
            if (pocetakvoznje == "")
                pocetakvoznje = "NULL";
            else
                pocetakvoznje = "'" + pocetakvoznje + "'";
            string StrKomanda = "select sf_wsdetaljiisporuke(" + kljuc + ", cast('" + ojkom + "' as integer), '" + pibkomitenta + "', '" + naruke + "', '" + telkomitenta + "', '" + mestokomitenta + "', '" + adresakomitenta + "', '" + mestoisporuke + "', '" + adresaisporuke + "', '" + nacinisporuke + "', '" + paritetisporuke + "', '" + objekatugovora + "', '" + predmetugovora + "', cast('" + rokisporuke + "' as integer), cast(" + datumrokaisporuke + " as date), '" + punaadresaprimaoca + "', '" + punaadresaisporuke + "', '" + vozacradnik + "', cast('" + brojrataugovora + "' as integer), '" + vozacime + "', '" + vozacbrlk + "', '" + voziloregbroj + "', '" + tipkoleta + "', cast('" + brojkoleta + "' as integer), cast('" + netomasa + "' as double), cast('" + brutomasa + "' as double), '" + tippalete + "', cast('" + brojpaleta + "' as integer), '" + treciucesniknaziv + "', '" + treciucesnikmesto + "', '" + treciucesnikadresa + "', '" + treciucesnikpib + "', '" + treciucesnikdostavnica + "', '" + primalacrobe + "', '" + dokokretotpad + "', '" + brojknjcar + "', '" + emailzaslanje + "',cast(" + predvidjenidatumotpreme + " as timestamp), cast('" + kurirskasluzba + "' as integer), cast(" + vremeskenvozac + " as timestamp), cast(" + skenpocetakmag + " as timestamp), cast(" + skenzavrsetakmag + " as timestamp), cast(" + planvremezavotp + " as timestamp), cast(" + stvarnovremeotp + " as timestamp), cast(" + pocetakvoznje + " as timestamp) ) from sys.dummy;";
            // upisi u DBLog
            DBData.UpisiUDBLog(dbConn, StrKomanda);
            object SqlResult = null;
            if (DBData.ProveriInsDelUpd(StrKomanda))
                return "Nedozvoljeni argumenti !!!";
            OdbcCommand Cmd = new OdbcCommand(StrKomanda);
            Cmd.Connection = dbConn;
            Cmd.Transaction = dbConn.BeginTransaction();
            try
            {
                SqlResult = Cmd.ExecuteScalar();
                kljuc = SqlResult.ToString();
            }
            catch (Exception e)
            {
                kljuc = DBConnection.ObradiGresku(dbConn, e);
                Cmd.Transaction.Rollback();
            }
            finally
            {
                if (Cmd.Transaction != null && Cmd.Transaction.Connection != null)
                    Cmd.Transaction.Commit();
            }
            return kljuc;
        }

        public static DataSet DetaljiIsporukeDokumenta(OdbcConnection dbConn, string kljuc = "")
        {
            string StrKomanda = @"select ojkom.naziv orgjedkom, 
                                operdok.pibkomitenta, operdok.naruke, operdok.telkomitenta, 
                                meskom.naziv mestokomitenta, 
                                operdok.adresakomitenta, 
                                mesisp.naziv mestoisporuke, 
                                operdok.adresaisporuke, operdok.nacinisporuke, operdok.paritetisporuke, operdok.objekatugovora, operdok.predmetugovora, 
                                operdok.rokisporuke, operdok.datumrokaisporuke, operdokdetalj.punaadresaprimaoca, operdokdetalj.punaadresaisporuke,
                                vozrad.naziv vozacradnik, operdokdetalj.brojrataugovora,
                                operdokdetalj.vozacime, operdokdetalj.vozacbrlk, operdokdetalj.voziloregbroj, operdokdetalj.tipkoleta, operdokdetalj.brojkoleta,
                                operdokdetalj.netomasa, operdokdetalj.brutomasa, operdokdetalj.tippalete, operdokdetalj.brojpaleta, operdokdetalj.treciucesniknaziv,
                                treucmes.naziv treciucesnikmesto, 
                                operdokdetalj.treciucesnikadresa, operdokdetalj.treciucesnikpib, operdokdetalj.treciucesnikdostavnica, 
                                primrob.naziv primalacrobe, operdokdetalj.dokokretotpad, 
                                operdokdetalj.brojknjcar, operdokdetalj.emailzaslanje, operdok.datumlansiranja predvidjenidatumotpreme, operdokdetalj.kurirskasluzba, 
                                podr.postbr postbrorgjedkom, 
                                mesisp.postbr postbrmestaisporuke, 
                                operdokdetalj.vremeskenvozac, operdokdetalj.skenpocetakmag, operdokdetalj.skenzavrsetakmag  
                                from dba.operdok key join dba.OperDokDetalj left outer join dba.Anal ojkom on operdok.analitika1=ojkom.analsk 
                                left outer join dba.kom on kom.komsk=ojkom.komsk left outer join dba.podr on kom.podrsk=podr.podrsk 
                                left outer join dba.podr meskom on meskom.podrsk=operdok.mestokomitenta left outer join dba.podr mesisp on mesisp.podrsk=operdok.mestoisporuke 
                                left outer join dba.anal vozrad on vozrad.analsk=operdokdetalj.vozacradnik left outer join dba.podr treucmes on treucmes.podrsk=operdokdetalj.treciucesnikmesto 
                                left outer join dba.anal primrob on primrob.analsk=operdokdetalj.primalacrobe
                                where operdok.operdoksk = " + kljuc + ";";
            // upisi u DBLog
            DBData.UpisiUDBLog(dbConn, StrKomanda);
            DataSet ds = DBData.UzmiDataSet(dbConn, StrKomanda);
            return ds;
        }

        public static string AzurPoslaoKontrolisao(OdbcConnection dbConn, string IDDok = "", string IDPoslao = "", string IDKontrolisao = "")
        {
            string strOut = string.Empty;
            OdbcCommand Cmd = new OdbcCommand();
            Cmd.CommandType = CommandType.Text;
            Cmd.Connection = dbConn;
            Cmd.Transaction = dbConn.BeginTransaction();
            if (DBData.ProveriInsDelUpd(IDDok))
                return "Nedozvoljeni argumenti !!!";
            if (DBData.ProveriInsDelUpd(IDPoslao))
                return "Nedozvoljeni argumenti !!!";
            if (DBData.ProveriInsDelUpd(IDKontrolisao))
                return "Nedozvoljeni argumenti !!!";
            try
            {
                if (IDDok == "")
                    return "Obavezan je ID dokumenta !";
                if (IDPoslao == "")
                    IDPoslao = "NULL";
                if (IDKontrolisao == "")
                    IDKontrolisao= "NULL";
                Cmd.CommandText = "update dba.OperDok set poslao = " + IDPoslao + ", analitika2 = " + IDKontrolisao + " where OperDokSK = " + IDDok + ";";
                DBData.UpisiUDBLog(dbConn, Cmd.CommandText);
                Cmd.ExecuteNonQuery();
                strOut = "USPEŠNO ZAVRŠENO";
            }
            catch (Exception e)
            {
                strOut = DBConnection.ObradiGresku(dbConn, e);
                Cmd.Transaction.Rollback();
            }
            finally
            {
                if (Cmd.Transaction != null && Cmd.Transaction.Connection != null)
                    Cmd.Transaction.Commit();
            }
            return strOut;
        }

        public static string AzurDelBrojOperDok(OdbcConnection dbConn, string IDDok = "", string DelovodniBroj = "")
        {
            string strOut = string.Empty;
            OdbcCommand Cmd = new OdbcCommand();
            Cmd.CommandType = CommandType.Text;
            Cmd.Connection = dbConn;
            Cmd.Transaction = dbConn.BeginTransaction();
            if(DBData.ProveriInsDelUpd(IDDok))
                return "Nedozvoljeni argumenti !!!";
            if (DBData.ProveriInsDelUpd(DelovodniBroj))
                return "Nedozvoljeni argumenti !!!";

            try
            {
                if (IDDok == "")
                    return "Obavezan je ID dokumenta !";
                if (DelovodniBroj == "")
                    DelovodniBroj = "NULL";
                else
                    DelovodniBroj = "'" + DelovodniBroj + "'";
                Cmd.CommandText = "update dba.OperDok set delovodnibroj = " + DelovodniBroj + " where OperDokSK = " + IDDok + ";";
                DBData.UpisiUDBLog(dbConn, Cmd.CommandText);
                Cmd.ExecuteNonQuery();
                strOut = "USPEŠNO ZAVRŠENO";
            }
            catch (Exception e)
            {
                strOut = DBConnection.ObradiGresku(dbConn, e);
                Cmd.Transaction.Rollback();
            }
            finally
            {
                if (Cmd.Transaction != null && Cmd.Transaction.Connection != null)
                    Cmd.Transaction.Commit();
            }
            return strOut;
        }

        public static string RezervisiDo(OdbcConnection dbConn, string kljuc = "", string dodatuma = "")
        {
            string StrKomanda = "select sf_wsrezervisido('" + kljuc + "', '" + dodatuma + "' ) from sys.dummy;";
            // upisi u DBLog
            DBData.UpisiUDBLog(dbConn, StrKomanda);
            object SqlResult = null;
            if (DBData.ProveriInsDelUpd(StrKomanda))
                return "Nedozvoljeni argumenti !!!";
            OdbcCommand Cmd = new OdbcCommand(StrKomanda);
            Cmd.Connection = dbConn;
            Cmd.Transaction = dbConn.BeginTransaction();
            try
            {
                SqlResult = Cmd.ExecuteScalar();
                kljuc = SqlResult.ToString();
            }
            catch (Exception e)
            {
                kljuc = DBConnection.ObradiGresku(dbConn, e);
                Cmd.Transaction.Rollback();
            }
            finally
            {
                if (Cmd.Transaction != null && Cmd.Transaction.Connection != null)
                    Cmd.Transaction.Commit();
            }
            return kljuc;
        }

        public static string DokNastaoOd(OdbcConnection dbConn, string kljucdok = "", string nastaood="")
        {
            string StrKomanda = "select sf_wsdoknastaood(" + kljucdok + ", " + nastaood + ") from sys.dummy;";
            // upisi u DBLog
            DBData.UpisiUDBLog(dbConn, StrKomanda);
            object SqlResult = null;
            if (DBData.ProveriInsDelUpd(StrKomanda))
                return "Nedozvoljeni argumenti !!!";
            try
            {
                SqlResult = DBData.UzmiScalar(dbConn, StrKomanda);
                kljucdok = SqlResult.ToString();
            }
            catch (Exception e)
            {
                kljucdok = DBConnection.ObradiGresku(dbConn, e);
            }
            return kljucdok;
        }

        public static string FormMagDokPoProdDok(OdbcConnection dbConn, string kljuc = "", string prof = "")
        {
            string StrKomanda = "call dba.sp_formirajmagdokpoproddok(" + kljuc + ");";
            // upisi u DBLog
            DBData.UpisiUDBLog(dbConn, StrKomanda);
            string sOut = "OK";
            if (DBData.ProveriInsDelUpd(StrKomanda))
                return "Nedozvoljeni argumenti !!!";
            try
            {
                DataSet sqlData = DBData.UzmiDataSet(dbConn, StrKomanda);
            }
            catch (Exception e)
            {
                sOut = DBConnection.ObradiGresku(dbConn, e);
            }
            return sOut;
        }

        public static DataSet SviVezaniDokumentiOperDok(OdbcConnection dbConn, string kljuc = "")
        {
            string StrKomanda = "call dba.SP_SviVezaniDokOperDokPreg(" + kljuc + "," + kljuc + ", 'P');";
            // upisi u DBLog
            DBData.UpisiUDBLog(dbConn, StrKomanda);
            DataSet sqlData = DBData.UzmiDataSet(dbConn, StrKomanda);
            return sqlData;
        }

        public static string UbaciStavDok(OdbcConnection dbConn, string kljucdok = "",  string magacin = "",  string artusl = "",  string sifartusl = "",  string nazartusl = "",  string tarifa = "",  string kolicina = "",  string poruceno = "",  string nabcena = "",  string vpcena = "",  string mpcena = "",  string popust = "",  string poulazu = "",  string kb = "",  string napomena = "",  string rabatk = "",  string popustk = "",  string lomk = "",  string rabatd = "",  string popustd = "",  string lomd = "",  string cenovniksk = "",  string zaproizvod = "")
        {
            string strOut = string.Empty;
            object oOut = null;
            if (zaproizvod == "")
                zaproizvod = "NULL";
            string StrKomanda = "select sf_wsubacistavdok('" + kljucdok + "', '" +  magacin + "', '" +  artusl + "', '" +  sifartusl + "', '" +  nazartusl + "', '" +  tarifa + "', '" +  kolicina + "', '" +  poruceno + "', '" +  nabcena + "', '" +  vpcena + "', '" +  mpcena + "', '" +  popust + "', '" +  poulazu + "', '" +  kb + "', '" +  napomena + "', '" +  rabatk + "', '" +  popustk + "', '" +  lomk + "', '" +  rabatd + "', '" +  popustd + "', '" +  lomd + "', '" +  cenovniksk + "'," + zaproizvod + ") from sys.dummy;";
            // upisi u DBLog
            DBData.UpisiUDBLog(dbConn, StrKomanda);
            if (DBData.ProveriInsDelUpd(StrKomanda))
                return "Nedozvoljeni argumenti !!!";
            OdbcCommand Cmd = new OdbcCommand(StrKomanda);
            Cmd.Connection = dbConn;
            Cmd.Transaction = dbConn.BeginTransaction();
            try
            {
                oOut = Cmd.ExecuteScalar();
                strOut = oOut.ToString();
            }
            catch (Exception e)
            {
                strOut = DBConnection.ObradiGresku(dbConn, e);
                Cmd.Transaction.Rollback();
            }
            finally
            {
                if (Cmd.Transaction != null && Cmd.Transaction.Connection != null)
                    Cmd.Transaction.Commit();
            }
            return strOut;
        }

        public static string UbaciStavZahZaServis(OdbcConnection dbConn, string kljucdok = "",  string sifra = "",  string naziv = "",  string kol = "",  string napomena = "",  string napomenaserv = "",  string status = "",  string oznakadokkom = "")
        {
            string strOut = string.Empty;
            object oOut = null;
            string StrKomanda = "select sf_wsubacistavzahzaservis('" + kljucdok + "', '" +  sifra + "', '" +  naziv + "', '" +  kol + "', '" +  napomena + "', '" +  napomenaserv + "', '" +  status + "', '" +  oznakadokkom + "') from sys.dummy;";
            // upisi u DBLog
            DBData.UpisiUDBLog(dbConn, StrKomanda);
            if (DBData.ProveriInsDelUpd(StrKomanda))
                return "Nedozvoljeni argumenti !!!";
            OdbcCommand Cmd = new OdbcCommand(StrKomanda);
            Cmd.Connection = dbConn;
            Cmd.Transaction = dbConn.BeginTransaction();
            try
            {
                oOut = Cmd.ExecuteScalar();
                strOut = oOut.ToString();
            }
            catch (Exception e)
            {
                strOut = DBConnection.ObradiGresku(dbConn, e);
                Cmd.Transaction.Rollback();
            }
            finally
            {
                if (Cmd.Transaction != null && Cmd.Transaction.Connection != null)
                    Cmd.Transaction.Commit();
            }
            return strOut;
        }

        public static string AzurStavDok(OdbcConnection dbConn, string kljucstav="", string magacin = "", string artusl = "", string sifartusl = "", string nazartusl = "", string tarifa = "", string kolicina = "", string poruceno = "", string nabcena = "", string vpcena = "", string mpcena = "", string popust = "", string poulazu = "", string kb = "", string napomena = "", string rabatk = "", string popustk = "", string lomk = "", string rabatd = "", string popustd = "", string lomd = "", string cenovniksk = "", string zaproizvod = "")
        {
            if (zaproizvod == "")
                zaproizvod = "NULL";
            string StrKomanda = "select sf_wsazurstavdok('" + kljucstav + "', '" + magacin + "', '" + artusl + "', '" + sifartusl + "', '" + nazartusl + "', '" + tarifa + "', '" + kolicina + "', '" + poruceno + "', '" + nabcena + "', '" + vpcena + "', '" + mpcena + "', '" + popust + "', '" + poulazu + "', '" + kb + "', '" + napomena + "', '" + rabatk + "', '" + popustk + "', '" + lomk + "', '" + rabatd + "', '" + popustd + "', '" + lomd + "', '" + cenovniksk + "'," + zaproizvod + ") from sys.dummy;";
            // upisi u DBLog
            DBData.UpisiUDBLog(dbConn, StrKomanda);
            object SqlResult = null;
            if (DBData.ProveriInsDelUpd(StrKomanda))
                return "Nedozvoljeni argumenti !!!";
            OdbcCommand Cmd = new OdbcCommand(StrKomanda);
            Cmd.Connection = dbConn;
            Cmd.Transaction = dbConn.BeginTransaction();
            try
            {
                SqlResult = Cmd.ExecuteScalar();
                kljucstav = SqlResult.ToString();
            }
            catch (Exception e)
            {
                kljucstav = DBConnection.ObradiGresku(dbConn, e);
                Cmd.Transaction.Rollback();
            }
            finally
            {
                if (Cmd.Transaction != null && Cmd.Transaction.Connection != null)
                    Cmd.Transaction.Commit();
            }
            return kljucstav;
        }

        public static string AzurStavZahZaServis(OdbcConnection dbConn, string kljucstav = "",  string sifra = "",  string naziv = "",  string nazivartstampa = "",  string jedm = "",  string dokkupca = "",  string kol = "",  string napomena = "",  string napomenaserv = "", string mesto = "")
        {
            string StrKomanda = "select sf_wsazurstavzahzaservis('" + kljucstav + "', '" +  sifra + "', '" +  naziv + "', '" +  nazivartstampa + "', '" +  jedm + "', '" +  dokkupca + "', '" +  kol + "', '" +  napomena + "', '" +  napomenaserv + "', '" + mesto + "') from sys.dummy;";
            // upisi u DBLog
            DBData.UpisiUDBLog(dbConn, StrKomanda);
            object SqlResult = null;
            if (DBData.ProveriInsDelUpd(StrKomanda))
                return "Nedozvoljeni argumenti !!!";
            OdbcCommand Cmd = new OdbcCommand(StrKomanda);
            Cmd.Connection = dbConn;
            Cmd.Transaction = dbConn.BeginTransaction();
            try
            {
                SqlResult = Cmd.ExecuteScalar();
                kljucstav = SqlResult.ToString();
            }
            catch (Exception e)
            {
                kljucstav = DBConnection.ObradiGresku(dbConn, e);
                Cmd.Transaction.Rollback();
            }
            finally
            {
                if (Cmd.Transaction != null && Cmd.Transaction.Connection != null)
                    Cmd.Transaction.Commit();
            }
            return kljucstav;
        }

        public static DataSet DajStavZahZaServis(OdbcConnection dbConn, string kljucdok = "", string brojdokb = "", string kljucstav="", string vrsta = "", string datum = "", string sifra = "",  string naziv = "",  string mesto = "",  string dokkupca = "")
        {
            string StrKomanda = "call dba.SP_WSDajStavZahZaServis('" + kljucdok + "','" + brojdokb + "','" + kljucstav + "','" + vrsta + "','" + datum + "','" + sifra + "','" + naziv + "','" + mesto + "','" + dokkupca + "');";
            // upisi u DBLog
            DBData.UpisiUDBLog(dbConn, StrKomanda);
            DataSet sqlData = DBData.UzmiDataSet(dbConn, StrKomanda);
            return sqlData;
        }

        public static DataSet DajZakStavZahZaServis(OdbcConnection dbConn, string kljucdok = "", string brojdokb = "", string kljucstav="", string vrsta="", string datum = "", string sifra = "",  string naziv = "",  string mesto = "",  string dokkupca = "")
        {
            string StrKomanda = "call dba.SP_WSDajZakStavZahZaServis('" + kljucdok + "','" + brojdokb + "','" + kljucstav + "','" + vrsta + "','" + datum + "','" + sifra + "','" + naziv + "','" + mesto + "','" + dokkupca + "');";
            // upisi u DBLog
            DBData.UpisiUDBLog(dbConn, StrKomanda);
            DataSet sqlData = DBData.UzmiDataSet(dbConn, StrKomanda);
            return sqlData;
        }

    }
}
