using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// A stand-in from stubs/, started on 127.0.0.1 for one test and stopped at its end.
    /// </summary>
    public sealed class StandIn : IDisposable
    {
        Process p;
        public int Porta;
        /// <summary>
        /// Each instance gets a fresh temp path: Zentefen copies its data into that folder, and Web
        /// uses the path as the prefix of its log file.
        /// </summary>
        public string Cartella = Path.Combine(Path.GetTempPath(), "standin-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Walks up from the test binaries' folder until it finds a directory containing stubs.
        /// TrimEnd('/') makes GetDirectoryName return the parent rather than the same folder. Past
        /// the filesystem root GetDirectoryName returns null, and Path.Combine then throws.
        /// </summary>
        public static string Radice
        {
            get
            {
                string d = AppDomain.CurrentDomain.BaseDirectory;
                while (!Directory.Exists(Path.Combine(d, "stubs")))
                    d = Path.GetDirectoryName(d.TrimEnd('/'));
                return d;
            }
        }

        /// <summary>The ZENTEFEN server with a copy of stubs/data; porta 0 takes a free port.</summary>
        public static StandIn Zentefen(int porta = 0, string versione = "1.0.0.0")
        {
            StandIn s = new StandIn();
            Directory.CreateDirectory(s.Cartella);
            foreach (string f in Directory.GetFiles(Path.Combine(Radice, "stubs", "data")))
                File.Copy(f, Path.Combine(s.Cartella, Path.GetFileName(f)));
            string cfg = Path.Combine(s.Cartella, "config.txt");
            File.WriteAllText(cfg, File.ReadAllText(cfg).Replace("versione=ZalvoVia;1.0.0.0", "versione=ZalvoVia;" + versione));
            s.Avvia("zentefen_server.py", porta == 0 ? PortaLibera() : porta, "--data " + s.Cartella);
            return s;
        }

        /// <summary>A port on 127.0.0.1 that nothing listens on.</summary>
        public static int PortaLibera()
        {
            // Port 0 lets the system pick a free port, and the listener is stopped at once so the
            // script can bind that port.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int porta = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return porta;
        }

        /// <summary>The maker's web service on port 80, recording crash reports.</summary>
        public static StandIn Web()
        {
            StandIn s = new StandIn();
            // Binds to port 80, the HTTP default, so requests to the maker's site reach this
            // script once the host name resolves to this machine.
            s.Avvia("contoso_web.py", 80, "--log " + s.Cartella + ".jsonl");
            return s;
        }

        /// <summary>
        /// It first refuses a port that already accepts connections; the Exception it throws is not
        /// a SocketException, so it escapes the empty catch. It then launches python3 with the
        /// script, the port and the extra arguments, and retries a connection every 100 ms. It
        /// gives up once i passes 100 (about 10 s) or as soon as the process exits.
        /// </summary>
        void Avvia(string script, int porta, string altro)
        {
            Porta = porta;
            try
            {
                new TcpClient("127.0.0.1", porta).Close();
                throw new Exception("port " + porta + " is already taken: stop what listens there first");
            }
            catch (SocketException)
            {
            }
            p = Process.Start(new ProcessStartInfo("python3", Path.Combine(Radice, "stubs", script) + " --port " + porta + " " + altro)
            { UseShellExecute = false });
            for (int i = 0; ; i++)
            {
                try
                {
                    new TcpClient("127.0.0.1", porta).Close();
                    return;
                }
                catch (SocketException)
                {
                    if (i > 100 || p.HasExited)
                        throw new Exception(script + " did not start on port " + porta);
                    Thread.Sleep(100);
                }
            }
        }

        /// <summary>
        /// Kills the script only if it is still running, then waits until it has ended before the
        /// next test starts another process on the port.
        /// </summary>
        public void Dispose()
        {
            if (!p.HasExited)
                p.Kill();
            p.WaitForExit();
        }
    }

    /// <summary>
    /// Drives the windows that a program running on another thread of this process opens.
    /// </summary>
    public static class Ui
    {
        /// <summary>
        /// Holds the forms already returned by Attendi, shared by all tests, so each window is
        /// handed out only once.
        /// </summary>
        static HashSet<Form> visti = new HashSet<Form>();

        /// <summary>
        /// Windows Forms needs an STA thread, and marking the thread as background lets the test
        /// process exit even while the program's message loop is still running.
        /// </summary>
        public static Thread Avvia(Action azione)
        {
            Thread t = new Thread(() => azione());
            t.SetApartmentState(ApartmentState.STA);
            t.IsBackground = true;
            t.Start();
            return t;
        }

        /// <summary>ZalvoVia's Program.Main, as the exe runs it, once the name of the maker's site is
        /// known to point at this machine.</summary>
        public static Thread AvviaZalvoVia()
        {
            // Main is invoked through the assembly's entry point with an empty argument array, so
            // the program takes the no-argument license-check path.
            ControllaHosts();
            return Avvia(() => typeof(ZalvoVia.Form1).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] }));
        }

        /// <summary>
        /// Every address the name resolves to must be loopback, or the assertion fails before the
        /// program can contact anything outside this machine.
        /// </summary>
        public static void ControllaHosts()
        {
            foreach (IPAddress a in Dns.GetHostAddresses("www.contoso.example"))
                Assert.True(IPAddress.IsLoopback(a), "/etc/hosts must map www.contoso.example to 127.0.0.1");
        }

        /// <summary>The next newly opened form that satisfies cond.</summary>
        public static Form Attendi(Func<Form, bool> cond, int decimi = 300)
        {
            // Polls up to decimi times at 100 ms intervals, 300 by default, or about 30 s.
            // Enumerating OpenForms from this thread can throw InvalidOperationException when the
            // collection changes, and that attempt is simply retried after the pause.
            for (int i = 0; i < decimi; i++)
            {
                try
                {
                    foreach (Form f in Application.OpenForms)
                        if (f.IsHandleCreated && f.Visible && !visti.Contains(f) && cond(f))
                        {
                            visti.Add(f);
                            return f;
                        }
                }
                catch (InvalidOperationException)
                {
                }
                Thread.Sleep(100);
            }
            throw new TimeoutException("no such window opened");
        }

        public static Form Messaggio()
        {
            return Attendi(f => Testo(f) != null);
        }

        /// <summary>The text of a message box, null for any other form.</summary>
        public static string Testo(Form f)
        {
            // Reads a non-public instance field named msgbox_text through reflection; a form
            // without that field gives null, which is how Messaggio tells message boxes apart from
            // other forms.
            FieldInfo fi = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            return fi == null ? null : (string)fi.GetValue(f);
        }

        public static void Esegui(Form f, Action a)
        {
            // BeginInvoke queues the action on the form's own thread and returns without waiting
            // for it to run.
            f.BeginInvoke(a);
        }

        public static void Rispondi(Form f, DialogResult r)
        {
            // Setting DialogResult on a modal form closes it with that result.
            f.BeginInvoke((Action)(() => f.DialogResult = r));
        }

        public static T Controllo<T>(Form f, string nome) where T : Control
        {
            // Single throws unless exactly one control with that name exists anywhere under the
            // form.
            return (T)f.Controls.Find(nome, true).Single();
        }

        public static string Dati(string file)
        {
            // This is the same folder that LicenseData and InitLock use, so tests can reach the
            // license and lock files there.
            return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\" + file;
        }

        /// <summary>Runs a command to its end and gives back what it printed.</summary>
        public static string Comando(string cmd, string args)
        {
            // All output is read before waiting, so a command that fills the pipe cannot block on
            // its own output.
            Process p = Process.Start(new ProcessStartInfo(cmd, args) { UseShellExecute = false, RedirectStandardOutput = true });
            string o = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return o;
        }

        /// <summary>
        /// Captures everything written to Console.Out while a runs, from any thread, since the
        /// redirect applies to the whole process. The original writer is restored in finally, and
        /// an exception from a still propagates.
        /// </summary>
        public static string Console(Action a)
        {
            TextWriter prima = System.Console.Out;
            StringWriter w = new StringWriter();
            System.Console.SetOut(w);
            try
            {
                a();
            }
            finally
            {
                System.Console.SetOut(prima);
            }
            return w.ToString();
        }
    }
}
