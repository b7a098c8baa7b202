/*
 * Runs ZentefenClient against the server that StandIn.Zentefen opens on a local port. Most tests
 * connect through Collegato and then call client methods that return true or false and leave the
 * reason in err_msg or print it to the console, which Ui.Console captures. Record contents are
 * checked both through the client's typed fields and through the fixed-width bytes that Scarica
 * returns, decoded as ASCII. Writes are checked by reading a different record and then the written
 * one again, so values come back from the server rather than from memory. The last tests cover the
 * settings files and the util, RLE and RECORD_SCADENZE helpers without a server.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;
using ZENTEFEN;

namespace Tests
{
    public class ZentefenTests
    {
        static ZentefenClient Collegato(StandIn s)
        {
            // Collega does more than open the socket: it also opens Archive and Warehouse and
            // fills regione and codice_regione, as the tests below show.
            ZentefenClient z = new ZentefenClient("127.0.0.1", s.Porta);
            // err_msg is passed as the failure text, so a failed connection shows the client's own
            // reason.
            Assert.True(z.Collega(), z.err_msg);
            return z;
        }

        static string Testo(byte[] b)
        {
            return Encoding.ASCII.GetString(b);
        }

        [Fact]
        public void collegamento_handshake_e_chiusura()
        {
            using (StandIn s = StandIn.Zentefen())
            {
                string cfg = Path.GetTempFileName();
                // A config file in "key = value" lines; ZentefenClient(cfg) takes server and porta
                // from it instead of constructor arguments.
                File.WriteAllText(cfg, "server = 127.0.0.1\nporta = " + s.Porta + "\n");
                ZentefenClient z = new ZentefenClient(cfg);
                // ConOpen alone performs the handshake; the first parameter it returns must be
                // "04", and ConClose must leave Connesso false.
                Assert.True(z.ConOpen());
                Assert.Equal("04", Testo(z.Parameters[0]));
                Assert.True(z.ConClose());
                Assert.False(z.Connesso);

                Assert.True(z.Collega());
                Assert.Equal("PUGLIA", z.regione);
                Assert.True(z.Archive.aperto && z.Warehouse.aperto);
                Assert.True(z.Scollega());
                // CollegaBd("farmacia") connects and is closed with ConClose; CollegaFull also
                // fills nome_farmacia.
                Assert.True(z.CollegaBd("farmacia"));
                Assert.True(z.ConClose());
                Assert.True(z.CollegaFull());
                Assert.Equal("Farmacia Esempio", z.nome_farmacia);
                Assert.True(z.Scollega());
            }
        }

        [Fact]
        public void connessione_rifiutata_da_messaggio()
        {
            // PortaLibera gives a port with nothing listening, so the connection is refused and
            // err_msg holds the fixed message.
            ZentefenClient z = new ZentefenClient("127.0.0.1", StandIn.PortaLibera());
            Assert.False(z.Collega());
            Assert.Equal("Impossibile connettersi alla macchina Linux! Controllare la configurazione.", z.err_msg);
        }

        [Fact]
        public void archivio_letto_scritto_e_categorie()
        {
            using (StandIn s = StandIn.Zentefen())
            {
                ZentefenClient z = Collegato(s);
                // The server's archive holds 6 records. Fields come back fixed-width and padded,
                // for example nota_gu "55   ".
                Assert.Equal(6, z.Archive.totale_record);
                Assert.True(z.ArcRead(4, 1, " "));
                Assert.Equal("026089019", z.Archive.minsan);
                Assert.Equal("55   ", z.Archive.nota_gu);
                Assert.Equal("Classe A", z.Archive.ArcCategoria());
                z.Archive.descr = "AUGMENTIN*12CPR NUOVA";
                z.Archive.prezzo = 12.5;
                // Scarica packs the record: price 12.5 is right-aligned in a 9-character field at
                // offset 45, giving "     12.5".
                Assert.Equal("     12.5", Testo(z.Archive.Scarica()).Substring(45, 9));
                Assert.True(z.ArcWrite(4));
                // Reading record 1 before record 4 again makes the checked values come from the
                // server; primario is unchanged by the write.
                Assert.True(z.ArcRead(1, 1, " "));
                Assert.Equal("OTC", z.Archive.ArcCategoria());
                Assert.True(z.ArcRead(4, 1, " "));
                Assert.Equal("AUGMENTIN*12CPR NUOVA", z.Archive.descr.Trim());
                Assert.Equal(12.5, z.Archive.prezzo);
                Assert.Equal("0SW5KV", z.Archive.primario);

                Assert.True(z.ArcRead(3, 1, " "));
                Assert.Equal("SOP", z.Archive.ArcCategoria());
                Assert.True(z.ArcRead(6, 1, " "));
                Assert.Equal("Parafarmaco", z.Archive.ArcCategoria());
                // Blanking categoria changes the label from "Parafarmaco" to "Disp. Medico", so
                // ArcCategoria works from the field's current value.
                z.Archive.categoria = " ";
                Assert.Equal("Disp. Medico", z.Archive.ArcCategoria());

                // A missing record returns false, resets numero_record to 0 and names the record
                // in err_msg.
                Assert.False(z.ArcRead(99, 1, " "));
                Assert.Equal(0, z.Archive.numero_record);
                Assert.Equal("Record 99 non trovato", z.err_msg);
                Assert.True(z.ArcNumRec());
                Assert.Equal(6, z.Archive.totale_record);
                // After ArcClose, Archive is no longer open and reads fail.
                z.ArcClose();
                Assert.False(z.Archive.aperto);
                Assert.False(z.ArcRead(1, 1, " "));
            }
        }

        [Fact]
        public void ricerca_sceglie_l_indice_dalla_chiave()
        {
            using (StandIn s = StandIn.Zentefen())
            {
                ZentefenClient z = Collegato(s);
                // Cerca picks the index from the key's form. "04KCHB" finds record 1, "012745093"
                // record 3 and "8000520001234" record 4; keys with a leading "-" find records 3
                // and 4.
                Assert.True(z.Cerca("04KCHB", 0));
                Assert.Equal(1, z.Archive.numero_record);
                Assert.True(z.Cerca("012745093", 0));
                Assert.Equal(3, z.Archive.numero_record);
                Assert.True(z.Cerca("8000520001234", 0));
                Assert.Equal(4, z.Archive.numero_record);
                Assert.True(z.Cerca("-DACRA", 0));
                Assert.Equal(3, z.Archive.numero_record);
                Assert.True(z.Cerca("-TJ01", 0));
                Assert.Equal(4, z.Archive.numero_record);

                // A plain word searches descriptions. The second argument 0 gives the first match
                // and 1 the next one, and the call returns false once the matches run out;
                // printdesc prints the current description.
                Assert.True(z.Cerca("ASPIRINA", 0));
                Assert.Equal("ASPIRINA C*10CPR EFF", Ui.Console(z.printdesc).Trim());
                Assert.True(z.Cerca("ASPIRINA", 1));
                Assert.Equal("ASPIRINA*20CPR 500MG", z.Archive.descr.Trim());
                Assert.False(z.Cerca("ASPIRINA", 1));

                // With a leading "/", the third match is CARDIOASPIRIN, where the word is not at
                // the start of the description.
                Assert.True(z.Cerca("/ASPIRIN", 0));
                Assert.True(z.Cerca("/ASPIRIN", 1));
                Assert.True(z.Cerca("/ASPIRIN", 1));
                Assert.Equal("CARDIOASPIRIN*30CPR 100MG", z.Archive.descr.Trim());

                // A key with no match returns false and names the key in err_msg.
                Assert.False(z.Cerca("XYZ", 0));
                Assert.Equal("Nessun prodotto trovato per XYZ", z.err_msg);
            }
        }

        [Fact]
        public void magazzino_e_inventario()
        {
            using (StandIn s = StandIn.Zentefen())
            {
                ZentefenClient z = Collegato(s);
                // The server's warehouse holds 3 records; the raw record starts with the code
                // followed by the stock quantity.
                Assert.Equal(3, z.Warehouse.totale_record);
                Assert.True(z.MagRead(2, 1));
                Assert.StartsWith("0D4YD5    30", Testo(z.Warehouse.Scarica()));
                Assert.True(z.MagFind("10RDMT", 1));
                Assert.Equal(3, z.Warehouse.numero_record);
                byte[] r = z.Warehouse.Scarica();
                // The 'B' put at byte 18 is expected at that position after MagWrite and a fresh
                // read, alongside the stock of 42 set through MagRettCampo.
                r[18] = (byte)'B';
                Assert.True(z.MagWrite(3));
                Assert.True(z.MagRettCampo(3, 5, "GIACENZA", "42"));
                Assert.True(z.MagRead(3, 1));
                Assert.StartsWith("10RDMT    42     3B1", Testo(z.Warehouse.Scarica()));
                // The same field change with 1 as the second argument must fail, as must a search
                // for an absent code.
                Assert.False(z.MagRettCampo(3, 1, "GIACENZA", "1"));
                Assert.False(z.MagFind("V2PB7S", 1));

                // InvMag takes a 13- or 9-digit code, a quantity and a location; 04KCHB is then
                // found with quantity 7 at C3.
                Assert.True(z.InvMag("8001090001143", 7, "C3"));
                Assert.True(z.InvMag("908765432", 2, "D1"));
                Assert.True(z.MagFind("04KCHB", 1));
                Assert.StartsWith("04KCHB     7     3C3", Testo(z.Warehouse.Scarica()));
                // MagNumRec refreshes totale_record, which rises from 3 to 4, so at least one
                // InvMag call added a record; an all-zero code is refused.
                Assert.True(z.MagNumRec());
                Assert.Equal(4, z.Warehouse.totale_record);
                Assert.False(z.InvMag("0000000000000", 1, "A1"));
                // After MagClose, Warehouse is closed and MagNumRec fails.
                z.MagClose();
                Assert.False(z.Warehouse.aperto);
                Assert.False(z.MagNumRec());
            }
        }

        [Fact]
        public void tabelle_regione_e_note()
        {
            using (StandIn s = StandIn.Zentefen())
            {
                ZentefenClient z = Collegato(s);
                // codice_regione is filled by Collega. TabGetNotaGU fills nota_gu for a known note
                // and returns false for "99".
                Assert.Equal("160", z.codice_regione);
                Assert.True(z.TabGetNotaGU("48", " "));
                Assert.StartsWith("Nota 48:", z.nota_gu);
                Assert.False(z.TabGetNotaGU("99", " "));
            }
        }

        [Fact]
        public void configurazione_e_file_csv()
        {
            using (StandIn s = StandIn.Zentefen())
            {
                ZentefenClient z = Collegato(s);
                // The three Cfg calls write CSV files into util.tmp_dir, one "code;name" line per
                // entry, and also fill fornitori and operatori.
                Assert.True(z.CfgGetNomeFarm());
                Assert.True(z.CfgGetNomiFornitori());
                Assert.True(z.CfgGetNomiOperatori());
                Assert.Equal(new[] { "Farmacia Esempio" }, File.ReadAllLines(util.tmp_dir + "\\farmacia.csv"));
                Assert.Equal(new[] { "01;Grossista Uno spa", "02;Deposito Due srl", "DD;Acquisti diretti" }, File.ReadAllLines(util.tmp_dir + "\\fornitori.csv"));
                Assert.Equal(new[] { "01;Mario Rossi", "02;Anna Bianchi" }, File.ReadAllLines(util.tmp_dir + "\\operatori.csv"));
                Assert.Equal(3, z.fornitori.numero_record);
                Assert.Equal("Anna Bianchi", z.operatori.nome[1]);
            }
        }

        [Fact]
        public void login_e_password_errata()
        {
            using (StandIn s = StandIn.Zentefen())
            {
                ZentefenClient z = Collegato(s);
                // A right password returns true. A wrong one returns false and prints a line
                // ending in both error codes and the operator's name.
                Assert.True(z.Login("CASSA1", "02", "bianchi02"));
                Assert.False(z.Login("CASSA1", "01", "sbagliata"));
                Assert.EndsWith("ZENTEFEN:012 System:000 - Password errata per l'operatore Mario Rossi", Ui.Console(z.printerr).Trim());
                // An unknown operator fails with err_msg naming the code.
                Assert.False(z.Login("CASSA1", "09", "x"));
                Assert.Equal("Operatore 09 inesistente", z.err_msg);
            }
        }

        [Fact]
        public void report_avanzamento_testata_colonne_righe()
        {
            using (StandIn s = StandIn.Zentefen())
            {
                ZentefenClient z = Collegato(s);
                // With ProgressioneIniziale, progress is read until it reaches 100. The cap of 10
                // reads makes a stalled report fail the test instead of looping forever.
                Assert.True(z.WriteCommand("STMA", (int)ZentefenClient.TipoProgressione.ProgressioneIniziale));
                int avanzamento = 0, letture = 0;
                while (avanzamento < 100 && letture++ < 10)
                    avanzamento = z.leggiAvanzamento();
                Assert.Equal(100, avanzamento);
                string[] testata = z.leggiTabsHeader();
                // The header has six fields: the second is the title, the third today's date as
                // dd/MM/yyyy, and the fourth "4", matching the four rows read below.
                Assert.Equal(new[] { "1", "Giacenze di magazzino", DateTime.Today.ToString("dd/MM/yyyy"), "4", "", "default" }, testata);
                string[][] colonne = z.leggiIntestazioneColonne();
                // Column data comes as two arrays: a flag row first, then the titles.
                Assert.Equal(new[] { "S", "S", "N" }, colonne[0]);
                Assert.Equal(new[] { "Codice", "Descrizione", "Giacenza" }, colonne[1]);
                string[][] righe = Enumerable.Range(0, 4).Select(i => z.leggiRiga()).ToArray();
                Assert.Equal(new[] { "1", "0D4YD5", "TACHIPIRINA*20CPR 500MG", "30" }, righe[1]);
                // Row 3 is the total line: first field "0", no code, and 47 as the sum of the
                // stock figures.
                Assert.Equal(new[] { "0", "", "Totale", "47" }, righe[3]);

                // Each reader gets its own unknown command. leggiRiga and leggiIntestazioneColonne
                // throw with the server's text, while leggiTabsHeader instead returns a header
                // with "Errore di comunicazione".
                z.WriteCommand("XXXX", "");
                Assert.Equal("Comando sconosciuto", Assert.Throws<Exception>(() => z.leggiRiga()).Message);
                z.WriteCommand("XXXX", "");
                Assert.Equal("Comando sconosciuto", Assert.Throws<Exception>(() => z.leggiIntestazioneColonne()).Message);
                z.WriteCommand("XXXX", "");
                Assert.Equal("Errore di comunicazione", z.leggiTabsHeader()[1]);
            }
        }

        [Fact]
        public void report_letto_fuori_ordine_da_errori()
        {
            using (StandIn s = StandIn.Zentefen())
            {
                ZentefenClient z = Collegato(s);
                // Reading out of order: with SenzaProgressione, a row requested right after the
                // header throws error 120.
                z.WriteCommand("STMA", (int)ZentefenClient.TipoProgressione.SenzaProgressione);
                z.leggiTabsHeader();
                Exception e = Assert.Throws<Exception>(() => z.leggiRiga());
                Assert.Equal("Errore n. 120, trasmissione righe livello non valido.", e.Message);

                // Each case uses a new connection so no reply left from the previous case is read.
                z = Collegato(s);
                z.WriteCommand("STMA", 0);
                z.leggiTabsHeader();
                // Reading the header a second time yields the fallback header, with "n/a" in place
                // of the date.
                Assert.Equal(new[] { "0", "Errore di comunicazione", "n/a", "", "", "default" }, z.leggiTabsHeader());

                z = Collegato(s);
                z.WriteCommand("XXXX", "");
                // Asking for progress after an unknown command throws with the server's text.
                e = Assert.Throws<Exception>(() => z.leggiAvanzamento());
                Assert.Equal("Comando sconosciuto", e.Message);
            }
        }

        [Fact]
        public void speed_conta_magazzino_e_note()
        {
            using (StandIn s = StandIn.Zentefen())
            {
                // speed needs only ConOpen, not Collega. Its printed summary reports the 7 reads
                // requested and the server's record counts: 6 archive, 3 warehouse, 2 notes.
                ZentefenClient z = new ZentefenClient("127.0.0.1", s.Porta);
                Assert.True(z.ConOpen());
                string o = Ui.Console(() => z.speed(7));
                Assert.Contains("Letture richieste   : 7", o);
                Assert.Contains("Totale Rec Archivio : 6", o);
                Assert.Contains("Totale Rec Magazzino: 3", o);
                Assert.Contains("Totale Note Gu      : 2", o);
            }
        }

        [Fact]
        public void settings_migrati_dal_vecchio_file()
        {
            string nuovo = Ui.Dati("ZENTEFENClientConn.xml"), vecchio = Ui.Dati("ZENTEFENConnCfg.xml");
            // Only the old file exists when Load runs. Load takes "server" from it into
            // ServerLocale and creates the new file; Save followed by a new Load must keep
            // PortaLocale.
            File.Delete(nuovo);
            File.Delete(vecchio);
            new OldSettings(vecchio).AddEntry("server", "srv-farmacia");
            Settings st = Settings.Load();
            Assert.Equal("srv-farmacia", st.ServerLocale);
            Assert.True(File.Exists(nuovo));
            st.PortaLocale = "9000";
            st.Save();
            Assert.Equal("9000", Settings.Load().PortaLocale);
        }

        [Fact]
        public void old_settings_aggiunge_cambia_e_toglie()
        {
            string fn = Path.GetTempFileName();
            // GetTempFileName creates the file, so it is deleted to let OldSettings start with no
            // file.
            File.Delete(fn);
            OldSettings o = new OldSettings(fn);
            o.AddEntry("server", "a");
            o.AddEntry("porta", "8877");
            o.AddEntry("utente", "rufi");
            // SetValue and remove return false for a missing key, so a second remove of "porta"
            // fails.
            Assert.True(o.SetValue("porta", "9000"));
            Assert.False(o.SetValue("manca", "x"));
            Assert.True(o.remove("porta"));
            Assert.False(o.remove("porta"));
            // AddIfNotExist returns true when the key already exists, keeping "a", and false when
            // it adds the key.
            Assert.True(o.AddIfNotExist("server", "b"));
            Assert.False(o.AddIfNotExist("nuovo", "c"));

            // A new instance reads the same file, showing that every change above was written to
            // it.
            OldSettings riletto = new OldSettings(fn);
            Assert.Equal("a", riletto.GetValue("server"));
            Assert.Null(riletto.GetValue("porta"));
            Assert.Equal("rufi", riletto.GetValue("utente"));
            Assert.Equal("c", riletto.GetValue("nuovo"));
        }

        [Fact]
        public void scadenze_util_e_rle()
        {
            RECORD_SCADENZE r = new RECORD_SCADENZE();
            // Loading 240 zero bytes gives an empty record; Scarica must pack it back to 240
            // bytes, with descr padded to 40 characters.
            r.Carica(new byte[240]);
            r.descr = "Fattura Grossista Uno";
            r.imp_dapag = 123.45;
            r.data_doc = new DateTime(2026, 12, 1, 10, 0, 0);
            r.tipo_doc = "F";
            byte[] b = r.Scarica();
            Assert.Equal(240, b.Length);
            RECORD_SCADENZE c = new RECORD_SCADENZE();
            c.Carica(b);
            Assert.Equal("Fattura Grossista Uno".PadRight(40), c.descr);
            Assert.Equal(123.45, c.imp_dapag);
            Assert.Equal(new DateTime(2026, 12, 1, 10, 0, 0), c.data_doc);
            Assert.Equal("F", c.tipo_doc);
            // TZ is set and the cached zone data cleared so local-time conversions use
            // Europe/Rome; finally restores both, even if an assertion fails.
            Environment.SetEnvironmentVariable("TZ", "Europe/Rome");
            TimeZoneInfo.ClearCachedData();
            try
            {
                r.data_reg = new DateTime(2026, 7, 1, 12, 0, 0);
                c.Carica(r.Scarica());
                Assert.Equal(new DateTime(2026, 7, 1, 12, 0, 0), c.data_reg);
                Assert.Equal(1782900000u, util.UnixTimestampFromDateTime(new DateTime(2026, 7, 1, 12, 0, 0)));
            }
            finally
            {
                Environment.SetEnvironmentVariable("TZ", null);
                TimeZoneInfo.ClearCachedData();
            }

            Assert.Equal("004763114", util.Minsan10("04KCHB"));
            // Minsan10 returns null for a code it rejects.
            Assert.Null(util.Minsan10("04KCHA"));
            // bytearray_to_double accepts a comma or a dot and surrounding spaces, and gives 0 for
            // text that is not a number.
            Assert.Equal(12.5, util.bytearray_to_double(Encoding.ASCII.GetBytes(" 12,50 ")));
            Assert.Equal(12.5, util.bytearray_to_double(Encoding.ASCII.GetBytes("12.50")));
            Assert.Equal(0, util.bytearray_to_double(Encoding.ASCII.GetBytes("abc")));
            byte[] campo = new byte[4];
            // string_to_bytearray fills the whole field: shorter text is space-padded ("AB" → "AB
            // ") and longer text is cut ("ABCDEF" → "ABCD").
            util.string_to_bytearray("AB", ref campo);
            Assert.Equal("AB  ", util.bytearray_to_string(campo));
            util.string_to_bytearray("ABCDEF", ref campo);
            Assert.Equal("ABCD", util.bytearray_to_string(campo));

            util.Log("prima riga", "seconda riga");
            util.LogExceptions(new Exception("errore di prova"));
            // Both log calls append to error_log.txt, where each message follows a ':'.
            string log = File.ReadAllText(util.tmp_dir + "\\error_log.txt");
            Assert.Contains(":seconda riga", log);
            Assert.Contains(":errore di prova", log);

            // Round-trips RLE on three inputs: random bytes, a run of 40000 spaces followed by a
            // short tail, and short runs of 0 and 1. The fixed seed makes the data repeatable.
            Random rnd = new Random(1);
            foreach (byte[] dati in new[] {
                Enumerable.Range(0, 5000).Select(i => (byte)rnd.Next(256)).ToArray(),
                Enumerable.Repeat((byte)' ', 40000).Concat(Encoding.ASCII.GetBytes("AAAB")).ToArray(),
                Enumerable.Range(0, 3000).Select(i => (byte)(i % 3 == 0 ? 0 : rnd.Next(2))).ToArray() })
            {
                // Both buffers hold 90000 bytes, more than any input, so compressed or expanded
                // data fits.
                byte[] input = dati, compresso = new byte[90000], espanso = new byte[90000];
                int n = RLE.Compress(ref input, ref compresso, (uint)input.Length);
                // Uncompress must return the original length, and the first bytes of espanso must
                // equal the input.
                Assert.Equal(input.Length, RLE.Uncompress(ref compresso, ref espanso, (uint)n));
                Assert.Equal(input, espanso.Take(input.Length).ToArray());
            }
        }
    }
}
