/*
 * Reads and writes document headers and items by building SQL text and running it over an ODBC
 * connection. The three Podaci methods assemble a select statement, pass it to DBData.UpisiUDBLog
 * and return the DataSet from DBData.UzmiDataSet. PodaciDokumenata narrows its header query with
 * optional filters, while the two item queries each take a single document key. The Ubaci and Azur
 * methods wrap their arguments into one call of a database function, selected from sys.dummy, and
 * return that function's result as text. Each write is first checked by DBData.ProveriInsDelUpd
 * and then runs in its own transaction on dbConn, committed on success and rolled back on any
 * exception.
 */
namespace Alnenor.CPop97.Trgovina
{
        using System;
        using System.Data;
        using System.Data.Odbc;
        using Alnenor.MIVORIA.DBService;

        public partial class Dokument
        {
                /// <summary>
                /// Returns one DataSet of document headers matching every non-empty filter. An
                /// empty string skips that filter, so calling with only dbConn returns every header
                /// whose operdok.aktivan is not 'W'. Filters are joined with AND, so together they
                /// narrow the result. A null argument is not treated as empty: it passes the != ""
                /// test, and for siftipdok, prefvrstadok and broj the indexing that follows throws
                /// NullReferenceException. The free-form uslov is the only filter not passed
                /// through Navodnici.
                /// </summary>
                public static DataSet PodaciDokumenata(OdbcConnection dbConn, string id = "", string siftipdok = "", string prefvrstadok = "", string broj = "", string oddatuma = "", string dodatuma = "", string komitent = "", string magacin = "", string kreator = "", string valuta = "", string uslov = "")
                {
                        // Headers come from operdok key-joined to vrstadok and tipdok, with Anal
                        // outer-joined five times so a missing recipient, warehouse, creator,
                        // agent or analitika1 leaves nulls instead of dropping the row. Several
                        // columns switch on tipdok.sifra. Datum uses datumekstdok1 for PZZAHTEVK,
                        // and INTREB shows analitika1 as its warehouse. zavrsen is 'D'/'N' from
                        // prokknj='P' for PRFAKT and from aktivan='N' for PZZAHTEVK. For INTREB it
                        // comes from prokmag, where only 'N' stays 'N'. It is zavdok for codes
                        // starting with PRUKALK and '' otherwise. BrojFiskala takes the linked
                        // fiscal receipt with the lowest racunsk.
                        string Upit = @"select operdok.operdoksk ID, tipdok.sifra TipDokSifra, vrstadok.brojbpref Prefiks, vrstadok.naziv VrstaNaziv, operdok.brojdokb BrojDOk, 
                                (if tipdok.sifra='PZZAHTEVK' then operdok.datumekstdok1 else operdok.datum endif) Datum, operdok.valutap ValutaPlacanja, valuta.oznaka Valuta, primalac.sifra PrimalacSifra, primalac.naziv PrimalacNaziv, 
                                (if tipdok.sifra='INTREB' then anal1.sifra else magacin.sifra endif) MagacinSifra, 
                                (if tipdok.sifra='INTREB' then anal1.naziv else magacin.naziv endif) MagacinNaziv, kreator.sifra KreatorSifra, kreator.naziv KreatorNaziv, agentprodaje.sifra AgentSifra, 
                                agentprodaje.naziv AgentNaziv, operdok.dpo DatumPrometa, operdok.ekstdok1 EkstDok1, operdok.ekstdok2 EkstDok2, operdok.ekstdok3 EkstDok3, operdok.cb Status, 
                                operdok.prokmag ProkMag, operdok.prokknj ProkKnj, 
                                (if tipdok.sifra='PRFAKT' then 
                                    if operdok.prokknj='P' then 'D' else 'N' endif 
                                else 
                                    if tipdok.sifra='PZZAHTEVK' then 
                                        if operdok.aktivan='N' then 'D' else 'N' endif 
                                    else 
                                        if tipdok.sifra='INTREB' then 
                                            if operdok.prokmag='N' then operdok.prokmag else 'D' endif 
                                        else 
                                            if left(tipdok.sifra,7)='PRUKALK' then 
                                                operdok.zavdok 
                                            else
                                                '' 
                                            endif 
                                        endif 
                                    endif 
                                endif) zavrsen, 
                                (if tipdok.sifra in ('PRPROFAKT','PRPONUDA','PRUGOVORK','NAPORUDZ') then operdok.aktivan else (if tipdok.sifra='PZZAHTEVK' then operdok.paritetisporuke else '' endif) endif) statusdok, 
                                (if tipdok.sifra in ('PRPROFAKT','PRPONUDA','MIEOTPREM','INPREND') then operdok.statusumag else null endif) statusumag, 
                                operdok.nacinisporuke Nacinisporuke, 
                                operdok.poslat Poslat,
                                operdok.opis Napomena, operdok.model Model, operdok.pozivnabroj PNB, operdok.delovodnibroj DelovodniBroj, 
                                (if left(tipdok.sifra,1)='M' then (select anal.naziv from dba.anal where anal.analsk=operdok.analitika4) else '' endif) Magacioner, operdok.pornalogu PoRN, operdok.pougovoru PoUg, 
                                operdok.nacinplacanja NacPl, operdok.kreirao, operdok.stornodok, 
                                (select stavkafindoksk from dba.stavkafindok where stavkafindok.operdoksk=operdok.operdoksk) sfdsk, 
                                (select first racun_fisk.BrojFiskRacuna from dba.racun_fisk join dba.racunpooperdok on racun_fisk.racunsk=racunpooperdok.racunsk 
                                where racunpooperdok.operdoksk=operdok.operdoksk order by racun_fisk.racunsk) BrojFiskala       
                                from dba.OperDok key join dba.VrstaDok key join dba.TipDok
                                left outer join dba.Anal Primalac on Operdok.Primalac=Primalac.Analsk  
                                left outer join dba.Anal Magacin on OperDok.Magacin=Magacin.Analsk 
                                left outer join dba.Anal Kreator on Operdok.Kreator=Kreator.Analsk 
                                left outer join dba.Anal AgentProdaje on OperDok.AgentProdaje=AgentProdaje.Analsk 
                                left outer join dba.Anal Anal1 on OperDok.Analitika1=Anal1.Analsk 
                                key join dba.Valuta where operdok.aktivan<>'W' ";

                        // Collects the optional filters; each one starts with " and " because it
                        // is appended after the fixed operdok.aktivan<>'W' condition, which ends
                        // the base query.
                        string uslovi = "";
                        DataSet rsUpitDok;

                        // Filters on the header key, compared as a quoted literal.
                        if (id != "")
                        {
                                uslovi += " and operdok.operdoksk='" + Navodnici(id) + "'";
                        }
                        // A leading or trailing % switches to LIKE, and one more % is always
                        // appended. If Navodnici returns "%KALK" unchanged, the condition becomes
                        // like '%KALK%', so a value that starts with % matches the text anywhere.
                        // Without a % the match is exact, e.g. = 'PRFAKT'. Indexing [0] and
                        // [Length - 1] is valid only because the empty string was excluded just
                        // above.
                        if (siftipdok != "")
                        {
                                if ((siftipdok[0].ToString() == "%") || (siftipdok[siftipdok.Length - 1].ToString() == "%"))
                                        uslovi += " and tipdok.sifra like '" + Navodnici(siftipdok) + "%'";
                                else
                                        uslovi += " and tipdok.sifra = '" + Navodnici(siftipdok) + "'";
                        }
                        // Same pattern rule as the document type code, applied to the numbering
                        // prefix brojbpref of the document kind.
                        if (prefvrstadok != "")
                        {
                                if ((prefvrstadok[0].ToString() == "%") || (prefvrstadok[prefvrstadok.Length - 1].ToString() == "%"))
                                        uslovi += " and vrstadok.brojbpref like '" + Navodnici(prefvrstadok) + "%'";
                                else
                                        uslovi += " and vrstadok.brojbpref = '" + Navodnici(prefvrstadok) + "'";
                        }
                        // Same pattern rule again, applied to the document number brojdokb.
                        if (broj != "")
                        {
                                if ((broj[0].ToString() == "%") || (broj[broj.Length - 1].ToString() == "%"))
                                        uslovi += " and operdok.brojdokb like '" + Navodnici(broj) + "%'";
                                else
                                        uslovi += " and operdok.brojdokb = '" + Navodnici(broj) + "'";
                        }
                        // Inclusive lower bound on the unqualified Datum. The text is turned into
                        // a date by the SQL date() function, so it must be in a format that
                        // function accepts.
                        if (oddatuma != "")
                        {
                                uslovi += " and Datum >= date('" + Navodnici(oddatuma) + "')";
                        }
                        // Inclusive upper bound; passing the same date as both bounds selects a
                        // single day.
                        if (dodatuma != "")
                        {
                                uslovi += " and Datum <= date('" + Navodnici(dodatuma) + "')";
                        }
                        // Exact match on the recipient code. Because Primalac is outer-joined, a
                        // header with no recipient has a null code and is dropped once this filter
                        // is set.
                        if (komitent != "")
                        {
                                uslovi += " and primalac.sifra = '" + Navodnici(komitent) + "'";
                        }
                        // Tests the magacin join, not the MagacinSifra output column, so for
                        // INTREB headers it compares the magacin field even though the result
                        // shows the analitika1 entry.
                        if (magacin != "")
                        {
                                uslovi += " and magacin.sifra = '" + Navodnici(magacin) + "'";
                        }
                        // Exact match on the creator code; like the recipient filter, it drops
                        // headers with no creator.
                        if (kreator != "")
                        {
                                uslovi += " and kreator.sifra = '" + Navodnici(kreator) + "'";
                        }
                        // Exact match on the currency mark from the key-joined Valuta row.
                        if (valuta != "")
                        {
                                uslovi += " and valuta.oznaka = '" + Navodnici(valuta) + "'";
                        }
                        // Appended verbatim, so it must be valid SQL over the query's aliases such
                        // as operdok, tipdok, vrstadok or primalac. The surrounding parentheses
                        // keep an OR inside it from loosening the preceding AND filters.
                        if (uslov != "")
                        {
                                uslovi += " and (" + uslov + ")";
                        }

                        // The filters follow the fixed where clause directly, so their order does
                        // not change the result.
                        Upit += uslovi;

                        // The complete query text, filters included, is passed to
                        // DBData.UpisiUDBLog before it is run.
                        DBData.UpisiUDBLog(dbConn, Upit);

                        // Returns whatever DataSet DBData.UzmiDataSet produces for the finished
                        // query; no further shaping happens here.
                        rsUpitDok = DBData.UzmiDataSet(dbConn, Upit);

                        return rsUpitDok;
                }

                /// <summary>
                /// Returns the items of one document, found through the stavkaoperdok_operdok link
                /// table by the document key iddok. Each item carries its article, unit, tax group,
                /// barcodes and shelf position.
                /// </summary>
                public static DataSet PodaciStavkiDokumenata(OdbcConnection dbConn, string iddok = "")
                {
                        // Article and unit are inner joins, so an item whose artikal or jedm row
                        // is missing is left out, while warehouse and tax group are outer joins.
                        // barkod lists every barcode of the article whose osobina1 is null.
                        // KontrolniBroj comes from SF_KontrolniBrojStavke on the linked incoming
                        // item and falls back to the item's own KontrolniBroj when that yields
                        // null. For an INPREND document, pozicija is looked up in the warehouse
                        // whose komsk matches the header's primalac; for other types it uses the
                        // item's own magacin.
                        string Upit = @"select stavkaoperdok.stavkaoperdoksk ID, artikal.sifra sifartusl, artikal.naziv nazivartusl, magacin.sifra siframagacina,
                                jedm.oznaka jdm, grupadazb.sifra tarifa, (select list(barkod.barkod) from dba.barkod where barkod.artikalsk=artikal.artikalsk and barkod.osobina1 is null) barkod, 
                                stavkaoperdok.kol kolicina, stavkaoperdok.kolpor pourcenakol, stavkaoperdok.cenanab cenanab,
                                stavkaoperdok.vpcena vpcena, stavkaoperdok.mpcena mpcena, stavkaoperdok.rabatk rabatk, stavkaoperdok.popustk popustk,
                                stavkaoperdok.lomk lomk, stavkaoperdok.rabatd rabatd, stavkaoperdok.popustd popustd, stavkaoperdok.lomd lomd, 
                                stavkaoperdok.stavkajepoulazu stavkaulaza, coalesce( SF_KontrolniBrojStavke( StavkaOperDok.StavkaJePoUlazu), StavkaOperDok.KontrolniBroj) KontrolniBroj, 
                                stavkaoperdok.opis napomena, 
                                if exists(select 1 from dba.tipdok key join dba.vrstadok key join dba.operdok where operdok.operdoksk=stavkaoperdok_operdok.operdoksk and tipdok.sifra='INPREND') then
                                (select artumag.pozicija from dba.artumag join dba.anal on artumag.komsk=anal.komsk where artumag.artikalsk=stavkaoperdok.artikalsk 
                                and anal.analsk=(select pd.primalac from dba.operdok pd where pd.operdoksk=stavkaoperdok_operdok.operdoksk)) 
                                else
                                (select artumag.pozicija from dba.artumag key join dba.kom join dba.anal on kom.komsk=anal.komsk
                                where artumag.artikalsk=stavkaoperdok.artikalsk and anal.analsk=stavkaoperdok.magacin) 
                                endif pozicija  
                                from dba.stavkaoperdok key join dba.stavkaoperdok_operdok
                                join dba.artikal on stavkaoperdok.artikalsk=artikal.artikalsk left outer join dba.anal magacin on stavkaoperdok.magacin=magacin.analsk
                                join dba.jedm on stavkaoperdok.jedmsk=jedm.jedmsk left outer join dba.grupadazb on stavkaoperdok.grupadazbsk=grupadazb.grupadazbsk
                                where stavkaoperdok_operdok.operdoksk = '" + Navodnici(iddok) + "';";

                        // The query text goes to DBData.UpisiUDBLog before execution, in the same
                        // order the header reader uses.
                        DBData.UpisiUDBLog(dbConn, Upit);

                        // The DataSet is returned as DBData.UzmiDataSet builds it.
                        DataSet rsStavkeDokument = DBData.UzmiDataSet(dbConn, Upit);

                        return rsStavkeDokument;
                }

                /// <summary>
                /// Returns the items of one inventory-count document with counted quantities per
                /// state. Items are selected by stavkaoperdok.operdoksk directly, rather than
                /// through the link table PodaciStavkiDokumenata uses. popust takes rabatd when
                /// dugpotr is 'D' and rabatk otherwise. KontrolniBroj gets a 'KB:' prefix only when
                /// it is non-empty, since string(x, '') turns a null into an empty string first.
                /// </summary>
                public static DataSet PodaciStavkiPopisa(OdbcConnection dbConn, string iddok = "")
                {
                        // popispoulazu is outer-joined, so an item with several popispoulazu rows
                        // yields one result row for each, and an item with none yields one row.
                        // When the item has stavkaulaza or kontrolnibroj, each kolicina column
                        // sums kol over popispoulazu rows of the same item that share this row's
                        // poulazu or kontrolnibroj, filtered by CB. Otherwise it takes the stored
                        // stanje field. Example: for a row with CB='C', kolicinaz, kolicinab and
                        // kolicinaf are 0.0, kolicinac sums the matching C rows and kolicinar sums
                        // the matching rows that are not F.
                        string Upit = @"select stavkaoperdok.stavkaoperdoksk ID, (select anal.sifra from dba.anal where anal.analsk=stavkaoperdok.magacin) magacin, artikal.tip artusl, artikal.sifra sifartusl,
                                artikal.naziv nazartusl, (select grupadazb.sifra from dba.grupadazb where grupadazb.grupadazbsk=stavkaoperdok.grupadazbsk) tarifa,
                                (select list(barkod.barkod) from dba.barkod where barkod.artikalsk=artikal.artikalsk and barkod.osobina1 is null) barkod, 
                                if ( stavkaulaza is not null or kontrolnibroj is not null ) then 
                                    if popispoulazu.CB<>'C' then
                                        (select sum(ppu.kol) from dba.popispoulazu ppu where ppu.stavkaoperdoksk=stavkaoperdok.stavkaoperdoksk and 
                                        (popispoulazu.poulazu=ppu.poulazu or popispoulazu.kontrolnibroj=ppu.kontrolnibroj) and ppu.CB<>'C')
                                    else 0.0 endif 
                                else stavkaoperdok.stanjez endif kolicinaz,
                                if ( stavkaulaza is not null or kontrolnibroj is not null ) then 
                                    if popispoulazu.CB<>'F' then
                                        (select sum(ppu.kol) from dba.popispoulazu ppu where ppu.stavkaoperdoksk=stavkaoperdok.stavkaoperdoksk and 
                                        (popispoulazu.poulazu=ppu.poulazu or popispoulazu.kontrolnibroj=ppu.kontrolnibroj) and ppu.CB<>'F')
                                    else 0.0 endif 
                                else stavkaoperdok.stanjer endif kolicinar,
                                if ( stavkaulaza is not null or kontrolnibroj is not null ) then 
                                    if popispoulazu.CB='C' then
                                        (select sum(ppu.kol) from dba.popispoulazu ppu where ppu.stavkaoperdoksk=stavkaoperdok.stavkaoperdoksk and 
                                        (popispoulazu.poulazu=ppu.poulazu or popispoulazu.kontrolnibroj=ppu.kontrolnibroj) and ppu.CB='C')
                                    else 0.0 endif 
                                else stavkaoperdok.stanjec endif kolicinac,
                                if ( stavkaulaza is not null or kontrolnibroj is not null ) then 
                                    if popispoulazu.CB='B' then
                                        (select sum(ppu.kol) from dba.popispoulazu ppu where ppu.stavkaoperdoksk=stavkaoperdok.stavkaoperdoksk and 
                                        (popispoulazu.poulazu=ppu.poulazu or popispoulazu.kontrolnibroj=ppu.kontrolnibroj) and ppu.CB='B')
                                    else 0.0 endif 
                                else stavkaoperdok.stanjeb endif kolicinab,
                                if ( stavkaulaza is not null or kontrolnibroj is not null ) then
                                    if popispoulazu.CB='F' then
                                        (select sum(ppu.kol) from dba.popispoulazu ppu where ppu.stavkaoperdoksk=stavkaoperdok.stavkaoperdoksk and 
                                        (popispoulazu.poulazu=ppu.poulazu or popispoulazu.kontrolnibroj=ppu.kontrolnibroj) and ppu.CB='F')
                                    else 0.0 endif 
                                else stavkaoperdok.stanjef endif kolicinaf,
                                stavkaoperdok.kolpor porucenakol, 
                                stavkaoperdok.cenanab nabcena, stavkaoperdok.vpcena vpcena, stavkaoperdok.mpcena mpcena, 
                                if stavkaoperdok.dugpotr='D' then stavkaoperdok.rabatd else stavkaoperdok.rabatk endif popust,
                                SF_KontrolniBrojDokStavke2(popispoulazu.PoUlazu, popispoulazu.popispoulazusk) DokUlaza, 
                                popispoulazu.PoUlazu StavkaUlaza, (if string(popispoulazu.KontrolniBroj, '') <> '' then 'KB:' || popispoulazu.KontrolniBroj else null endif ) KontrolniBroj, 
                                stavkaoperdok.opis napomena, (select artumag.pozicija from dba.artumag key join dba.kom join dba.anal on kom.komsk=anal.komsk
                                where artumag.artikalsk=stavkaoperdok.artikalsk and anal.analsk=stavkaoperdok.magacin) pozicija 
                                from dba.tipdok key join dba.vrstadok key join dba.operdok key join dba.stavkaoperdok key join dba.artikal 
                                left outer join dba.popispoulazu on popispoulazu.stavkaoperdoksk=stavkaoperdok.stavkaoperdoksk 
                                where stavkaoperdok.operdoksk = '" + Navodnici(iddok) + "';";

                        // Passed to DBData.UpisiUDBLog first and then run with DBData.UzmiDataSet,
                        // the same order the other readers follow.
                        DBData.UpisiUDBLog(dbConn, Upit);

                        DataSet rsStavkePopisa = DBData.UzmiDataSet(dbConn, Upit);

                        return rsStavkePopisa;
                }

                /// <summary>
                /// Creates a document header by calling sf_wsubacizagdok with 33 arguments and
                /// returns text. That text is the function's result, an error text from
                /// DBConnection.ObradiGresku, or the fixed rejection message. All three are plain
                /// strings, so the caller can tell them apart only by content.
                /// </summary>
                public static string UbaciZagDok(OdbcConnection dbConn, string vrstadokumenta = "", string datum = "", string komitent = "", string magacin = "", string kreator = "", string agent = "", string datumprometa = "", string valuta = "", string valutaplacanja = "", string ekstdok1 = "", string ekstdok2 = "", string ekstdok3 = "", string status = "", string prokmag = "", string prokknj = "", string zavrsen = "", string statusdok = "", string napomena = "", string nacinisporuke = "", string poslat = "", string delbroj = "", string magacioner = "", string poslao = "", string porn = "", string poug = "", string nacpl = "", string idloyaltykartice = "", string vasaref = "", string nasaref = "", string veza = "", string sadrzaj = "", string tarifa = "", string statusumag = "")
                {
                        string greska = string.Empty;
                        object result = null;
                        string Upit;
                        OdbcCommand myC;

                        // poug, porn and idloyaltykartice are sent as an unquoted NULL when empty,
                        // and otherwise as Navodnici of the value in quotes. Every other argument
                        // is always quoted, so an empty value arrives as an empty string, not
                        // NULL.
                        if (poug == "") poug = "NULL";
                        else poug = "'" + Navodnici(poug) + "'";
                        if (porn == "") porn = "NULL";
                        else porn = "'" + Navodnici(porn) + "'";
                        if (idloyaltykartice == "") idloyaltykartice = "NULL";
                        else idloyaltykartice = "'" + Navodnici(idloyaltykartice) + "'";

                        // Arguments are positional, so their order here must match the parameter
                        // list of sf_wsubacizagdok. Selecting from the one-row sys.dummy table
                        // evaluates the function once and yields a single scalar.
                        Upit = "select sf_wsubacizagdok('" + Navodnici(vrstadokumenta)
                                + "', '" + Navodnici(datum)
                                + "', '" + Navodnici(komitent)
                                + "', '" + Navodnici(magacin)
                                + "', '" + Navodnici(kreator)
                                + "', '" + Navodnici(agent)
                                + "', '" + Navodnici(datumprometa)
                                + "', '" + Navodnici(valuta)
                                + "', '" + Navodnici(valutaplacanja)
                                + "', '" + Navodnici(ekstdok1)
                                + "', '" + Navodnici(ekstdok2)
                                + "', '" + Navodnici(ekstdok3)
                                + "', '" + Navodnici(status)
                                + "', '" + Navodnici(prokmag)
                                + "', '" + Navodnici(prokknj)
                                + "', '" + Navodnici(zavrsen)
                                + "', '" + Navodnici(statusdok)
                                + "', '" + Navodnici(napomena)
                                + "', '" + Navodnici(nacinisporuke)
                                + "', '" + Navodnici(poslat)
                                + "', '" + Navodnici(delbroj)
                                + "', '" + Navodnici(magacioner)
                                + "', '" + Navodnici(poslao)
                                + "'," + porn
                                + "," + poug
                                + ",'" + Navodnici(nacpl)
                                + "'," + idloyaltykartice
                                + ",'" + Navodnici(vasaref)
                                + "','" + Navodnici(nasaref)
                                + "','" + Navodnici(veza)
                                + "','" + Navodnici(sadrzaj)
                                + "','" + Navodnici(tarifa)
                                + "','" + Navodnici(statusumag)
                                +"' ) from sys.dummy;";

                        // The query is passed to DBData.UpisiUDBLog before the check below, so a
                        // rejected query has still gone through it.
                        DBData.UpisiUDBLog(dbConn, Upit);

                        // When DBData.ProveriInsDelUpd returns true, the method returns the fixed
                        // message without opening a transaction or executing anything.
                        if (DBData.ProveriInsDelUpd(Upit) == true)
                                return "Nedozvoljeni argumenti !!!";

                        myC = new OdbcCommand(Upit);
                        myC.Connection = dbConn;
                        // BeginTransaction sits outside the try, so if it throws, for example on a
                        // closed connection, the exception reaches the caller. The transaction
                        // must be assigned to the command, because ADO.NET rejects executing a
                        // command without it on a connection that has a pending local transaction.
                        myC.Transaction = dbConn.BeginTransaction();

                        try
                        {
                                // ExecuteScalar returns the first column of the first row, which
                                // here is the function's single return value.
                                result = myC.ExecuteScalar();
                                // A SQL NULL result comes back as DBNull.Value, which converts to
                                // an empty string. The commit happens only after this conversion.
                                greska = result.ToString();
                                myC.Transaction.Commit();
                        }
                        catch (Exception err)
                        {
                                // Any exception from execution or conversion is turned into text
                                // by DBConnection.ObradiGresku, and the transaction is then rolled
                                // back, so nothing the function did is kept.
                                greska = DBConnection.ObradiGresku(dbConn, err);
                                myC.Transaction.Rollback();
                        }

                        // Holds either the function's result or the ObradiGresku text.
                        return greska;
                }

                /// <summary>
                /// Same flow as UbaciZagDok, but it calls sf_wsubacizagdokID with 30 arguments.
                /// vasaref, nasaref and veza are not taken, so sadrzaj follows idloyaltykartice
                /// directly.
                /// </summary>
                public static string UbaciZagDokID(OdbcConnection dbConn, string vrstadokumenta = "", string datum = "", string komitent = "", string magacin = "", string kreator = "", string agent = "", string datumprometa = "", string valuta = "", string valutaplacanja = "", string ekstdok1 = "", string ekstdok2 = "", string ekstdok3 = "", string status = "", string prokmag = "", string prokknj = "", string zavrsen = "", string statusdok = "", string napomena = "", string nacinisporuke = "", string poslat = "", string delbroj = "", string magacioner = "", string poslao = "", string porn = "", string poug = "", string nacpl = "", string idloyaltykartice = "", string sadrzaj = "", string tarifa = "", string statusumag = "")
                {
                        string greska = string.Empty;
                        object result = null;
                        string Upit;
                        OdbcCommand myC;

                        // Same NULL rule as UbaciZagDok for the three optional keys; all other
                        // values stay quoted even when empty.
                        if (poug == "") poug = "NULL";
                        else poug = "'" + Navodnici(poug) + "'";
                        if (porn == "") porn = "NULL";
                        else porn = "'" + Navodnici(porn) + "'";
                        if (idloyaltykartice == "") idloyaltykartice = "NULL";
                        else idloyaltykartice = "'" + Navodnici(idloyaltykartice) + "'";

                        // Positional list for sf_wsubacizagdokID; any change to the order or count
                        // here has to follow that function's signature.
                        Upit = "select sf_wsubacizagdokID('" + Navodnici(vrstadokumenta)
                                + "', '" + Navodnici(datum)
                                + "', '" + Navodnici(komitent)
                                + "', '" + Navodnici(magacin)
                                + "', '" + Navodnici(kreator)
                                + "', '" + Navodnici(agent)
                                + "', '" + Navodnici(datumprometa)
                                + "', '" + Navodnici(valuta)
                                + "', '" + Navodnici(valutaplacanja)
                                + "', '" + Navodnici(ekstdok1)
                                + "', '" + Navodnici(ekstdok2)
                                + "', '" + Navodnici(ekstdok3)
                                + "', '" + Navodnici(status)
                                + "', '" + Navodnici(prokmag)
                                + "', '" + Navodnici(prokknj)
                                + "', '" + Navodnici(zavrsen)
                                + "', '" + Navodnici(statusdok)
                                + "', '" + Navodnici(napomena)
                                + "', '" + Navodnici(nacinisporuke)
                                + "', '" + Navodnici(poslat)
                                + "', '" + Navodnici(delbroj)
                                + "', '" + Navodnici(magacioner)
                                + "', '" + Navodnici(poslao)
                                + "'," + porn
                                + "," + poug
                                + ",'" + Navodnici(nacpl)
                                + "'," + idloyaltykartice
                                + ",'" + Navodnici(sadrzaj)
                                + "','" + Navodnici(tarifa)
                                + "','" + Navodnici(statusumag)
                                +"' ) from sys.dummy;";

                        DBData.UpisiUDBLog(dbConn, Upit);

                        // Rejected text returns the fixed message before any transaction is
                        // started.
                        if (DBData.ProveriInsDelUpd(Upit) == true)
                                return "Nedozvoljeni argumenti !!!";

                        myC = new OdbcCommand(Upit);
                        myC.Connection = dbConn;
                        // The transaction is bound to the command for the same reason as in
                        // UbaciZagDok.
                        myC.Transaction = dbConn.BeginTransaction();

                        try
                        {
                                result = myC.ExecuteScalar();
                                // The result text is returned unchanged and is committed only
                                // after it converts.
                                greska = result.ToString();
                                myC.Transaction.Commit();
                        }
                        catch (Exception err)
                        {
                                // Failure text replaces the result, and the rollback undoes the
                                // function's work.
                                greska = DBConnection.ObradiGresku(dbConn, err);
                                myC.Transaction.Rollback();
                        }

                        return greska;
                }

                /// <summary>
                /// Creates a service-request header through sf_wsubacizagzahzaservis with 20
                /// arguments. It uses the same check, transaction and error handling as
                /// UbaciZagDok.
                /// </summary>
                public static string UbaciZagZahZaServis(OdbcConnection dbConn, string vrstadokumenta = "", string datum = "", string komitent = "", string magacin = "", string kreator = "", string valuta = "", string cbf = "", string prokmag = "", string zavrsen = "", string napomena = "", string primljeno = "", string prioritet = "", string paritet = "", string mestoisporuke = "", string adresaisporuke = "", string telkomitenta = "", string licepodnzaht = "", string orgjedkom = "", string zahtevprimio = "", string licezakontakt = "")
                {
                        string greska = string.Empty;
                        object result = null;
                        string Upit;
                        OdbcCommand myC;

                        // There is no NULL substitution here: all 20 values are quoted, so every
                        // empty argument reaches the function as an empty string.
                        Upit = "select sf_wsubacizagzahzaservis('" + Navodnici(vrstadokumenta)
                                + "', '" + Navodnici(datum)
                                + "', '" + Navodnici(komitent)
                                + "', '" + Navodnici(magacin)
                                + "', '" + Navodnici(kreator)
                                + "', '" + Navodnici(valuta)
                                + "', '" + Navodnici(cbf)
                                + "', '" + Navodnici(prokmag)
                                + "', '" + Navodnici(zavrsen)
                                + "', '" + Navodnici(napomena)
                                + "', '" + Navodnici(primljeno)
                                + "', '" + Navodnici(prioritet)
                                + "', '" + Navodnici(paritet)
                                + "', '" + Navodnici(mestoisporuke)
                                + "', '" + Navodnici(adresaisporuke)
                                + "', '" + Navodnici(telkomitenta)
                                + "', '" + Navodnici(licepodnzaht)
                                + "', '" + Navodnici(orgjedkom)
                                + "', '" + Navodnici(zahtevprimio)
                                + "', '" + Navodnici(licezakontakt)
                                +"' ) from sys.dummy;";

                        DBData.UpisiUDBLog(dbConn, Upit);

                        // Rejected text returns the fixed message without starting a transaction.
                        if (DBData.ProveriInsDelUpd(Upit) == true)
                                return "Nedozvoljeni argumenti !!!";

                        myC = new OdbcCommand(Upit);
                        myC.Connection = dbConn;
                        // Started just before execution and bound to the command, so the
                        // function's writes commit or roll back together.
                        myC.Transaction = dbConn.BeginTransaction();

                        try
                        {
                                result = myC.ExecuteScalar();
                                // Commit follows the conversion, so a failing ToString rolls the
                                // work back.
                                greska = result.ToString();
                                myC.Transaction.Commit();
                        }
                        catch (Exception err)
                        {
                                // The ObradiGresku text becomes the return value in place of the
                                // function's result.
                                greska = DBConnection.ObradiGresku(dbConn, err);
                                myC.Transaction.Rollback();
                        }

                        return greska;
                }

                /// <summary>
                /// Updates the header identified by kljuc through sf_wsazurzagdok, which takes
                /// kljuc first and then the same 33 values as UbaciZagDok. kljuc is reused to carry
                /// the return value, so the caller gets the function's result, an ObradiGresku text
                /// or the rejection message, not the key it passed.
                /// </summary>
                public static string AzurZagDok(OdbcConnection dbConn, string kljuc = "", string vrstadokumenta = "", string datum = "", string komitent = "", string magacin = "", string kreator = "", string agent = "", string datumprometa = "", string valuta = "", string valutaplacanja = "", string ekstdok1 = "", string ekstdok2 = "", string ekstdok3 = "", string status = "", string prokmag = "", string prokknj = "", string zavrsen = "", string statusdok = "", string napomena = "", string nacinisporuke = "", string poslat = "", string delbroj = "", string magacioner = "", string poslao = "", string porn = "", string poug = "", string nacpl = "", string idloyaltykartice = "", string vasaref = "", string nasaref = "", string veza = "", string sadrzaj = "", string tarifa = "", string statusumag = "")
                {
                        string Upit;
                        object result;
                        OdbcCommand myC;

                        // Empty poug, porn and idloyaltykartice become SQL NULL, the same rule the
                        // insert uses, so the update function receives NULL rather than '' for
                        // them.
                        if (poug == "") poug = "NULL";
                        else poug = "'" + Navodnici(poug) + "'";
                        if (porn == "") porn = "NULL";
                        else porn = "'" + Navodnici(porn) + "'";
                        if (idloyaltykartice == "") idloyaltykartice = "NULL";
                        else idloyaltykartice = "'" + Navodnici(idloyaltykartice) + "'";

                        // 34 positional arguments; the key leads, and the rest follow the same
                        // order as sf_wsubacizagdok.
                        Upit = "select sf_wsazurzagdok('" + Navodnici(kljuc)
                                + "', '" + Navodnici(vrstadokumenta)
                                + "', '" + Navodnici(datum)
                                + "', '" + Navodnici(komitent)
                                + "', '" + Navodnici(magacin)
                                + "', '" + Navodnici(kreator)
                                + "', '" + Navodnici(agent)
                                + "', '" + Navodnici(datumprometa)
                                + "', '" + Navodnici(valuta)
                                + "', '" + Navodnici(valutaplacanja)
                                + "', '" + Navodnici(ekstdok1)
                                + "', '" + Navodnici(ekstdok2)
                                + "', '" + Navodnici(ekstdok3)
                                + "', '" + Navodnici(status)
                                + "', '" + Navodnici(prokmag)
                                + "', '" + Navodnici(prokknj)
                                + "', '" + Navodnici(zavrsen)
                                + "', '" + Navodnici(statusdok)
                                + "', '" + Navodnici(napomena)
                                + "', '" + Navodnici(nacinisporuke)
                                + "', '" + Navodnici(poslat)
                                + "', '" + Navodnici(delbroj)
                                + "', '" + Navodnici(magacioner)
                                + "', '" + Navodnici(poslao)
                                + "'," + porn
                                + "," + poug
                                + ",'" + Navodnici(nacpl)
                                + "'," + idloyaltykartice
                                + ",'" + Navodnici(vasaref)
                                + "','" + Navodnici(nasaref)
                                + "','" + Navodnici(veza)
                                + "','" + Navodnici(sadrzaj)
                                + "','" + Navodnici(tarifa)
                                + "','" + Navodnici(statusumag)
                                +"' ) from sys.dummy;";

                        // Passed to DBData.UpisiUDBLog before the check, as in the insert methods.
                        DBData.UpisiUDBLog(dbConn, Upit);

                        result = null;
                        // Rejected text returns the fixed message before a transaction is opened.
                        if (DBData.ProveriInsDelUpd(Upit) == true)
                                return "Nedozvoljeni argumenti !!!";

                        myC = new OdbcCommand(Upit);
                        myC.Connection = dbConn;

                        // Bound to the command before execution so that the function's update is
                        // committed or rolled back as one unit.
                        myC.Transaction = dbConn.BeginTransaction();
                        try
                        {
                                result = myC.ExecuteScalar();
                                // Overwrites the incoming key with the function's result text; a
                                // SQL NULL result becomes an empty string.
                                kljuc = result.ToString();
                                myC.Transaction.Commit();
                        }
                        catch (Exception err)
                        {
                                // On failure kljuc holds the ObradiGresku text, and the update is
                                // rolled back.
                                kljuc = DBConnection.ObradiGresku(dbConn, err);
                                myC.Transaction.Rollback();
                        }
                        return kljuc;
                }

                /// <summary>
                /// Updates a header through sf_wsazurzagdokID using kljuc plus the 30 values of
                /// UbaciZagDokID, so vasaref, nasaref and veza are not sent. Returns text the same
                /// way AzurZagDok does.
                /// </summary>
                public static string AzurZagDokID(OdbcConnection dbConn, string kljuc = "", string vrstadokumenta = "", string datum = "", string komitent = "", string magacin = "", string kreator = "", string agent = "", string datumprometa = "", string valuta = "", string valutaplacanja = "", string ekstdok1 = "", string ekstdok2 = "", string ekstdok3 = "", string status = "", string prokmag = "", string prokknj = "", string zavrsen = "", string statusdok = "", string napomena = "", string nacinisporuke = "", string poslat = "", string delbroj = "", string magacioner = "", string poslao = "", string porn = "", string poug = "", string nacpl = "", string idloyaltykartice = "", string sadrzaj = "", string tarifa = "", string statusumag = "")
                {
                        string Upit;
                        object result;
                        OdbcCommand myC;

                        if (poug == "") poug = "NULL";
                        else poug = "'" + Navodnici(poug) + "'";
                        if (porn == "") porn = "NULL";
                        else porn = "'" + Navodnici(porn) + "'";
                        if (idloyaltykartice == "") idloyaltykartice = "NULL";
                        else idloyaltykartice = "'" + Navodnici(idloyaltykartice) + "'";

                        // 31 positional arguments with the key first; the order must match
                        // sf_wsazurzagdokID.
                        Upit = "select sf_wsazurzagdokID('" + Navodnici(kljuc)
                                + "', '" + Navodnici(vrstadokumenta)
                                + "', '" + Navodnici(datum)
                                + "', '" + Navodnici(komitent)
                                + "', '" + Navodnici(magacin)
                                + "', '" + Navodnici(kreator)
                                + "', '" + Navodnici(agent)
                                + "', '" + Navodnici(datumprometa)
                                + "', '" + Navodnici(valuta)
                                + "', '" + Navodnici(valutaplacanja)
                                + "', '" + Navodnici(ekstdok1)
                                + "', '" + Navodnici(ekstdok2)
                                + "', '" + Navodnici(ekstdok3)
                                + "', '" + Navodnici(status)
                                + "', '" + Navodnici(prokmag)
                                + "', '" + Navodnici(prokknj)
                                + "', '" + Navodnici(zavrsen)
                                + "', '" + Navodnici(statusdok)
                                + "', '" + Navodnici(napomena)
                                + "', '" + Navodnici(nacinisporuke)
                                + "', '" + Navodnici(poslat)
                                + "', '" + Navodnici(delbroj)
                                + "', '" + Navodnici(magacioner)
                                + "', '" + Navodnici(poslao)
                                + "'," + porn
                                + "," + poug
                                + ",'" + Navodnici(nacpl)
                                + "'," + idloyaltykartice
                                + ",'" + Navodnici(sadrzaj)
                                + "','" + Navodnici(tarifa)
                                + "','" + Navodnici(statusumag)
                                +"' ) from sys.dummy;";

                        DBData.UpisiUDBLog(dbConn, Upit);

                        result = null;
                        // Rejected text returns before any transaction is opened.
                        if (DBData.ProveriInsDelUpd(Upit) == true)
                                return "Nedozvoljeni argumenti !!!";

                        myC = new OdbcCommand(Upit);
                        myC.Connection = dbConn;

                        // The transaction is started only after the check has passed, so a
                        // rejected query never holds one open.
                        myC.Transaction = dbConn.BeginTransaction();
                        try
                        {
                                result = myC.ExecuteScalar();
                                // The key variable is replaced by the result text, which is
                                // committed only after it converts.
                                kljuc = result.ToString();
                                myC.Transaction.Commit();
                        }
                        catch (Exception err)
                        {
                                // The error text from ObradiGresku is returned in place of the
                                // key, and the transaction is rolled back.
                                kljuc = DBConnection.ObradiGresku(dbConn, err);
                                myC.Transaction.Rollback();
                        }
                        return kljuc;
                }
        }
}
