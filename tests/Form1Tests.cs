/*
 * Checks Form1, the stamp screen, by running it with Application.Run through Ui.Avvia and making
 * every control change through Invoke on the form's thread. The preview is checked by rendering
 * panel pnlRicetta to PNG bytes before and after a change, so the tests prove only that the
 * picture differs, not what it shows. Saved choices are checked after closing through
 * TimbraSettings.Load, and again by reopening the form. The constructor deletes ZalvoVia.xml, so
 * no test starts with that file left over from another.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using ZalvoVia;

namespace Tests
{
    /// <summary>
    /// The stamp screen, created directly as the tests of a window behind the licence gate are.
    /// </summary>
    public class Form1Tests
    {
        static Form Apri()
        {
            // Application.Run gives the new Form1 a message loop that lasts until the form closes;
            // Apri returns the form once Ui.Attendi finds it.
            Ui.Avvia(() => Application.Run(new Form1()));
            return Ui.Attendi(f => f is Form1);
        }

        static void Chiudi(Form f)
        {
            // Close must run on the form's own thread; closing it ends that Application.Run.
            f.Invoke((Action)f.Close);
        }

        static T C<T>(Form f, string nome) where T : Control
        {
            return Ui.Controllo<T>(f, nome);
        }

        static byte[] Anteprima(Form f)
        {
            // png is filled inside the delegate; Invoke waits for the delegate to finish, so png
            // is set before it is returned.
            byte[] png = null;
            f.Invoke((Action)(() =>
            {
                Panel p = C<Panel>(f, "pnlRicetta");
                using (Bitmap b = new Bitmap(p.Width, p.Height))
                using (MemoryStream m = new MemoryStream())
                {
                    // DrawToBitmap renders the panel with its child controls as they are drawn
                    // now, so each call captures the preview after the latest change.
                    p.DrawToBitmap(b, new Rectangle(0, 0, p.Width, p.Height));
                    b.Save(m, ImageFormat.Png);
                    png = m.ToArray();
                }
            }));
            return png;
        }

        public Form1Tests()
        {
            File.Delete(Ui.Dati("ZalvoVia.xml"));
        }

        [Fact]
        public void testo_e_data_ridisegnano_e_si_ritrovano_alla_riapertura()
        {
            Form f = Apri();
            byte[] prima = Anteprima(f);
            f.Invoke((Action)(() => C<TextBox>(f, "txtTesto").Text = "Farmacia Prova\r\nDott. Verdi"));
            byte[] conTesto = Anteprima(f);
            // Assert.NotEqual on byte arrays compares element by element, so any changed pixel
            // makes the two PNGs differ.
            Assert.NotEqual(prima, conTesto);
            f.Invoke((Action)(() =>
            {
                C<TextBox>(f, "txtData").Text = "010126";
                C<CheckBox>(f, "chkGrassetto").Checked = true;
            }));
            byte[] conData = Anteprima(f);
            Assert.NotEqual(conTesto, conData);
            f.Invoke((Action)(() => C<CheckBox>(f, "chkStampaBordo").Checked = true));
            Assert.NotEqual(conData, Anteprima(f));
            Chiudi(f);

            TimbraSettings t = TimbraSettings.Load();
            // The saved text may come back with \n line ends. The two Replace calls make either
            // form compare equal. For example, "a\nb" becomes "a\r\nb"; "a\r\nb" first becomes
            // "a\r\r\nb", then collapses back to "a\r\nb".
            Assert.Equal("Farmacia Prova\r\nDott. Verdi", t.testo.Replace("\n", "\r\n").Replace("\r\r", "\r"));
            Assert.Equal("010126", t.data);
            Assert.Equal(FontStyle.Bold, t.font_style);
            Assert.True(t.stampa_bordo);

            f = Apri();
            f.Invoke((Action)(() =>
            {
                Assert.StartsWith("Farmacia Prova", C<TextBox>(f, "txtTesto").Text);
                // On reopening, txtData shows today's ddMMyy text, not the saved "010126". Closing
                // then saves that value, as the check after Chiudi shows.
                Assert.Equal(DateTime.Now.ToString("ddMMyy"), C<TextBox>(f, "txtData").Text);
                Assert.True(C<CheckBox>(f, "chkGrassetto").Checked);
                Assert.True(C<CheckBox>(f, "chkStampaBordo").Checked);
            }));
            Chiudi(f);
            Assert.Equal(DateTime.Now.ToString("ddMMyy"), TimbraSettings.Load().data);
        }

        [Fact]
        public void ogni_rotazione_ha_i_suoi_margini()
        {
            string[] bottoni = { "rdbRotNormale", "rdbRotInvertito", "rdbRotSx", "rdbRotDx" };
            Form f = Apri();
            byte[] precedente = null;
            for (int i = 0; i < 4; i++)
            {
                // k copies this iteration's value for the delegate.
                int k = i;
                f.Invoke((Action)(() =>
                {
                    C<RadioButton>(f, bottoni[k]).Checked = true;
                    // Each rotation gets its own values: the iteration k sets margSX to k + 1.5
                    // and margTOP to k + 10. For example, rdbRotSx (k = 2) gets 3.5 and 12.
                    C<NumericUpDown>(f, "margSX").Value = k + 1.5m;
                    C<NumericUpDown>(f, "margTOP").Value = k + 10;
                }));
                byte[] anteprima = Anteprima(f);
                // On the first pass precedente is null, so that comparison always differs; after
                // that, each rotation must change the preview.
                Assert.NotEqual(precedente, anteprima);
                precedente = anteprima;
            }
            Chiudi(f);
            TimbraSettings t = TimbraSettings.Load();
            // Each rotation keeps its own margin pair, in the order normal, inverted, left, right,
            // matching the four values set in the loop.
            Assert.Equal(new float[] { 1.5f, 10, 2.5f, 11, 3.5f, 12, 4.5f, 13 },
                new[] { t.margine_sx, t.margine_top, t.margine_inv_sx, t.margine_inv_top, t.margine_sx_sx, t.margine_sx_top, t.margine_dx_sx, t.margine_dx_top });
            // ruotato is checked as -90 after the last button checked, rdbRotDx.
            Assert.Equal(-90, t.ruotato);

            f = Apri();
            // Checking the buttons in a different order after reopening shows that each one loads
            // its own saved pair back into the same two fields.
            foreach (int k in new[] { 3, 1, 0, 2 })
                f.Invoke((Action)(() =>
                {
                    C<RadioButton>(f, bottoni[k]).Checked = true;
                    Assert.Equal(k + 1.5m, C<NumericUpDown>(f, "margSX").Value);
                    Assert.Equal(k + 10m, C<NumericUpDown>(f, "margTOP").Value);
                }));
            Chiudi(f);
        }

        [Fact]
        public void stampa_misure_chiede_conferma_e_annulla_non_stampa()
        {
            Form f = Apri();
            f.Invoke((Action)(() => C<CheckBox>(f, "chkStampaBordo").Checked = true));
            // With chkStampaBordo checked, Print first asks for confirmation. Ui.Esegui is used
            // because the click blocks while the message box is open.
            Ui.Esegui(f, () => C<Button>(f, "btnPrint").PerformClick());
            Form conferma = Ui.Messaggio();
            Assert.StartsWith("Attezione! E' stata selezionata l'opzione Stampa Misure", Ui.Testo(conferma));
            Ui.Rispondi(conferma, DialogResult.Cancel);
            // After Cancel, no window other than Form1 may appear within the limit passed to
            // Attendi.
            Assert.Throws<TimeoutException>(() => Ui.Attendi(d => !(d is Form1), 30));

            Ui.Esegui(f, () => C<Button>(f, "btnPrint").PerformClick());
            // After OK, a window other than Form1 must open; it is closed on its own thread.
            Ui.Rispondi(Ui.Messaggio(), DialogResult.OK);
            Form stampa = Ui.Attendi(d => !(d is Form1));
            stampa.Invoke((Action)stampa.Close);
            Chiudi(f);
        }

        [Fact]
        public void la_pagina_stampata_arriva_in_pdf()
        {
            // The test expects the printer named PDF to write into $HOME/PDF. Files already there
            // are listed so that only a new one counts.
            string cartella = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");
            Directory.CreateDirectory(cartella);
            string[] prima = Directory.GetFiles(cartella);
            Form f = Apri();
            f.Invoke((Action)(() =>
            {
                C<TextBox>(f, "txtTesto").Text = "Farmacia Stampa";
                C<TextBox>(f, "txtData").Text = "241226";
                C<CheckBox>(f, "chkStampaBordo").Checked = true;
                // printDoc is a private field, so it is read by reflection; the printer is
                // switched to PDF before Print.
                PrintDocument doc = (PrintDocument)typeof(Form1).GetField("printDoc", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
                doc.PrinterSettings.PrinterName = "PDF";
                doc.Print();
            }));
            Chiudi(f);
            string pdf = null;
            // Waits up to 200 × 100 ms for a new, non-empty .pdf file.
            for (int i = 0; i < 200 && pdf == null; i++)
            {
                Thread.Sleep(100);
                pdf = Directory.GetFiles(cartella).Except(prima).FirstOrDefault(p => p.EndsWith(".pdf") && new FileInfo(p).Length > 0);
            }
            Assert.NotNull(pdf);
            // A file can be non-empty while still growing, so the test pauses before converting
            // it.
            Thread.Sleep(500);
            string png = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            // With -gray and -singlefile, pdftoppm writes one greyscale page to png + ".pgm", with
            // no page number in the name, at 30 dpi.
            Ui.Comando("pdftoppm", "-r 30 -gray -singlefile \"" + pdf + "\" " + png);
            byte[] pagina = File.ReadAllBytes(png + ".pgm");
            // the measures: the stamp's boxes and the two rulers
            Assert.True(pagina.Skip(20).Count(b => b < 128) > 200);
        }

        [Fact]
        public void esci_chiude_la_finestra()
        {
            Form f = Apri();
            f.Invoke((Action)(() => C<Button>(f, "btnExit").PerformClick()));
            // The Exit click's close is waited for by polling IsDisposed, up to 50 × 100 ms.
            for (int i = 0; i < 50 && !f.IsDisposed; i++)
                Thread.Sleep(100);
            Assert.True(f.IsDisposed);
        }
    }
}
