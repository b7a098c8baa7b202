/*
 * Runs ZalvoVia's start end to end against the web and ZENTEFEN servers opened through StandIn. A
 * test starts the program either in-process through Ui.AvviaZalvoVia or as a separate mono
 * process, then answers the licence form and the message boxes it shows. In-process windows are
 * reached through the Ui helpers. Windows of the separate process are found and keyed through
 * xdotool. The constructor deletes the saved licence file, so each test starts without one.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using ZENTEFEN.WIN;

namespace Tests
{
    /// <summary>
    /// ZalvoVia's start, run as Program.Main runs it, with the stand-ins of the web service and the
    /// ZENTEFEN server on 127.0.0.1 (www.contoso.example is mapped there by /etc/hosts).
    /// </summary>
    public class AvvioTests
    {
        /// <summary>
        /// The text the tests expect when a run ends with no usable licence: after a refused code,
        /// after the licence form is closed, and when the server reports version 1.0.0.0.
        /// </summary>
        const string Scaduto = "Contoso Timbra ricette e' scaduto, contatta Contoso per un aggiornamento";

        public AvvioTests()
        {
            // xUnit builds a new instance for each test, so this deletion runs before every test;
            // the first test then reads back what the program itself saved here.
            File.Delete(Ui.Dati("ZENTEFENLicenza.xml"));
        }

        static Process AvviaProcesso()
        {
            Ui.ControllaHosts();
            // The exe path is quoted so that a folder name with spaces stays one argument to mono;
            // with UseShellExecute = false, mono is started directly and the returned Process
            // refers to it.
            return Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ZalvoVia.exe") + "\"") { UseShellExecute = false });
        }

        /// <summary>The id of the first X window with that exact title, once it is shown.</summary>
        static string Finestra(string titolo)
        {
            // Polls up to 300 times, 200 ms apart (about 60 seconds), while no id has been found;
            // if none appears, id stays "" and the assertion fails the test.
            string id = "";
            for (int i = 0; i < 300 && id == ""; i++)
            {
                Thread.Sleep(200);
                // The ^ and $ anchor the name pattern so "Licenza" does not match a longer title
                // containing it; xdotool prints one id per line, and only the first is kept.
                id = Ui.Comando("xdotool", "search --name ^" + titolo + "$").Split('\n')[0].Trim();
            }
            Assert.NotEqual("", id);
            return id;
        }

        static void Tasto(string finestra, string tasto)
        {
            // --sync makes windowfocus wait until the window really has focus, so the key goes to
            // this window rather than to the one focused before.
            Ui.Comando("xdotool", "windowfocus --sync " + finestra + " key " + tasto);
        }

        [Fact]
        public void licenza_rifiutata_il_codice_resta_e_il_programma_scade()
        {
            using (StandIn.Web())
            using (StandIn.Zentefen(8877))
            {
                Thread main = Ui.AvviaZalvoVia();
                Form lic = Ui.Attendi(f => f is FormLicense);
                // The code is typed and sent on the form's own thread; the refusal message and
                // then the Scaduto message must follow, in that order.
                Ui.Esegui(lic, () =>
                {
                    Ui.Controllo<TextBox>(lic, "txtCodice").Text = "FARM01";
                    Ui.Controllo<Button>(lic, "btnInvia").PerformClick();
                });
                Form risposta = Ui.Messaggio();
                Assert.Equal("Licenza non concessa per il codice FARM01", Ui.Testo(risposta));
                Ui.Rispondi(risposta, DialogResult.OK);
                Form scaduto = Ui.Messaggio();
                Assert.Equal(Scaduto, Ui.Testo(scaduto));
                Ui.Rispondi(scaduto, DialogResult.OK);
                // Once both messages are answered, the program's thread must end within 20
                // seconds.
                Assert.True(main.Join(20000));
            }
            // The refused code is still saved, and a new licence form shows it already filled in.
            Assert.Equal("FARM01", LicenseData.Load().CodeToSend);
            Assert.Equal("FARM01", Ui.Controllo<TextBox>(new FormLicense(false, false), "txtCodice").Text);
        }

        [Fact]
        public void una_seconda_istanza_si_ferma()
        {
            // Runs any pending finalizers of earlier tests in this process before the second
            // instance is started.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            using (StandIn web = StandIn.Web())
            using (StandIn.Zentefen(8877))
            {
                Thread main = Ui.AvviaZalvoVia();
                Form lic = Ui.Attendi(f => f is FormLicense);
                // Closing the licence form without a code leads to the Scaduto message, which is
                // left open so that the first instance is still running when the second starts.
                Ui.Esegui(lic, lic.Close);
                Form scaduto = Ui.Messaggio();
                Process seconda = AvviaProcesso();
                try
                {
                    // The second process shows its own Licenza and Errore windows; Escape and
                    // Return dismiss them, after which it must exit with code 0.
                    Tasto(Finestra("Licenza"), "Escape");
                    Tasto(Finestra("Errore"), "Return");
                    Assert.True(seconda.WaitForExit(20000));
                    Assert.Equal(0, seconda.ExitCode);
                    // An empty /error reply means the second instance's stop was not posted to the
                    // web service as an error report.
                    Assert.Equal("", new WebClient().DownloadString("http://127.0.0.1/error"));
                }
                finally
                {
                    // Kills the second process if an assertion failed before it exited, so it does
                    // not outlive the test.
                    if (!seconda.HasExited)
                        seconda.Kill();
                }
                // The first instance's message is answered only after the second instance is done.
                Ui.Rispondi(scaduto, DialogResult.OK);
                Assert.True(main.Join(20000));
            }
        }

        [Fact]
        public void una_versione_piu_nuova_sul_server_chiude_il_programma()
        {
            foreach (string versione in new[] { "9.9.9.9", "1.0.0.0" })
                using (StandIn.Web())
                using (StandIn.Zentefen(8877, versione))
                {
                    Thread main = Ui.AvviaZalvoVia();
                    Form lic = Ui.Attendi(f => f is FormLicense);
                    Ui.Esegui(lic, lic.Close);
                    Form messaggio = Ui.Messaggio();
                    if (versione == "9.9.9.9")
                        Assert.StartsWith("E' disponibile la versione 9.9.9.9 di ZalvoVia", Ui.Testo(messaggio));
                    else
                        Assert.Equal(Scaduto, Ui.Testo(messaggio));
                    Ui.Rispondi(messaggio, DialogResult.OK);
                    Assert.True(main.Join(20000));
                }
        }

        [Fact]
        public void un_errore_arriva_al_servizio_e_si_vede()
        {
            // A licence file that is not XML makes loading fail at start. The report sent to the
            // web service must name the program and carry the serializer's "(1, 1)" message.
            File.WriteAllText(Ui.Dati("ZENTEFENLicenza.xml"), "non e' xml");
            try
            {
                using (StandIn.Web())
                {
                    Process p = AvviaProcesso();
                    try
                    {
                        string rapporti = "";
                        // Polls /error up to 300 times, 100 ms apart, until a report naming
                        // ZalvoVia has arrived.
                        for (int i = 0; i < 300 && !rapporti.Contains("ZalvoVia"); i++)
                        {
                            Thread.Sleep(100);
                            rapporti = new WebClient().DownloadString("http://127.0.0.1/error");
                        }
                        Assert.Contains("[\"program\", \"ZalvoVia\"]", rapporti);
                        Assert.Contains("[\"Message\", \"There is an error in XML document (1, 1).\"]", rapporti);
                        // Besides the report, an Errore window must also appear.
                        Finestra("Errore");
                    }
                    finally
                    {
                        if (!p.HasExited)
                            p.Kill();
                    }
                }
            }
            finally
            {
                // Deleting the file in finally removes the malformed licence even when an
                // assertion fails.
                File.Delete(Ui.Dati("ZENTEFENLicenza.xml"));
            }
        }
    }
}
