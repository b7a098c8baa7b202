/*
 * Starts the ZalvoVia Windows program. It hooks handlers that post unhandled exceptions to the
 * maker's web service, decides whether the license has lapsed, enforces a single running instance,
 * asks the ZENTEFEN server for a newer version, and only then runs Form1. The license decision is
 * kept in scaduto and acted on only after the instance lock and the version check, so a second
 * instance or an outdated version exits before the expiry message. Both exception handlers post
 * form data with the pharmacy code when LicenseData loads, show a message box and then end the
 * application.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using ZENTEFEN.WIN;
using ZENTEFEN;
using System.Diagnostics;

namespace ZalvoVia
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(String[] args)
        {
            

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // The handlers are hooked first, so exceptions escaping the license and version steps
            // below already reach CurrentDomain_UnhandledException.
            Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);
            // Add the event handler for handling non-UI thread exceptions to the event. 
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

            bool scaduto = false;
            // With a first argument equal to the built-in key the license check is skipped; any
            // other argument, or none, goes through the same check as the else branch.
            if (args.Length > 0)
            {
                if (args[0] == "<BYPASS-KEY-PLACEHOLDER>")
                    scaduto = false;
                else
                {
                    // Formats the current year and month as a yyyyMM integer, for example 202403,
                    // and compares it with 201010; the service is asked only when the value is
                    // greater.
                    if (Int32.Parse(DateTime.Now.ToString("yyyyMM")) > 201010)
                    {
                        LicenseData license = LicenseData.Load();
                        // A refusal, or an unreachable service (PossoContinuare returns false on
                        // any exception), opens the license dialog. Its DialogResult is ignored:
                        // the license is reloaded from disk and the service asked again, and only
                        // that second answer sets scaduto.
                        if (!license.PossoContinuare())
                        {
                            new FormLicense(false,false).ShowDialog();
                            license = LicenseData.Load();
                            if (!license.PossoContinuare())
                                scaduto = true;
                            else
                                scaduto = false;
                        }
                        else
                            scaduto = false;
                    }
                    else
                    {
                        scaduto = false;
                    }
                }
            }
            else
            {
                // This repeats the check in the argument branch above.
                if (Int32.Parse(DateTime.Now.ToString("yyyyMM")) > 201010)
                {
                    LicenseData license = LicenseData.Load();
                    if (!license.PossoContinuare())
                    {
                        new FormLicense(false,false).ShowDialog();
                        license = LicenseData.Load();
                        if (!license.PossoContinuare())
                            scaduto = true;
                        else
                            scaduto = false;
                    }
                    else
                        scaduto = false;
                }
                else
                {
                    scaduto = false;
                }
            }
            win_zentefen zentefen = new win_zentefen("www.contoso.example", 8877);
            // InitLock keeps its locked file open for the life of the process, so a second copy
            // fails the lock, closes any splash window and exits.
            if (!zentefen.InitLock("ZalvoVia"))
            {
                SplashScreen.CloseForm();
                MessageBox.Show("ZalvoVia e' gia' in esecuzione", "Errore", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Any exception from connecting or from the version check is caught here and the
            // program still starts, just without the version check.
            try
            {
                zentefen.ConOpen("www.contoso.example", 8877);
                // This returns true only after the user has been told the server has a newer
                // version than this assembly's; the program then exits without running Form1.
                if (zentefen.ControllaVersione("ZalvoVia", Assembly.GetExecutingAssembly().GetName().Version.ToString()))
                {
                    zentefen.ConClose();
                    return;
                }
                zentefen.ConClose();

            }
            catch
            {
                zentefen.ConClose();
            }
            // scaduto is applied only here, after the version check, so an outdated copy reports
            // the update rather than the expiry.
            if (scaduto)
            {
                MessageBox.Show("Contoso Timbra ricette e' scaduto, contatta Contoso per un aggiornamento");
                return;
            }
            
            Application.Run(new Form1());

            zentefen = null;
        }

        /// <summary>
        /// Handles exceptions from any thread. It posts the program name, the exception text, the
        /// message, the stack trace, the source and the pharmacy code as form fields. The optional
        /// pieces sit in their own try blocks, so one failing read does not lose the whole report.
        /// A failed post is only written to the console, and the message box and exit follow either
        /// way.
        /// </summary>
        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Exception ex = (Exception)e.ExceptionObject;
            try
            {
                System.Net.WebClient client = new System.Net.WebClient();

                System.Collections.Specialized.NameValueCollection data = new System.Collections.Specialized.NameValueCollection();
                data.Add("program", "ZalvoVia");
                data.Add("Exception", e.ExceptionObject.ToString());
                data.Add("Message", ex.Message);
                data.Add("StackTrace", ex.StackTrace);
                try
                {
                    Console.WriteLine(e.ExceptionObject.ToString());
                }
                catch
                {
                }
                try
                {
                    data.Add("Source", ex.Source);
                }
                catch
                {
                }
                try
                {
                    LicenseData license = LicenseData.Load();
                    data.Add("codice_farmacia", license.CodeToSend);
                }
                catch
                {
                }
                // UploadValues posts the collection as form data and returns the response body,
                // which is only echoed to the console.
                byte[] response = client.UploadValues("http://www.contoso.example/error", data);
                Console.WriteLine("\nResponse received was :\n{0}", System.Text.Encoding.ASCII.GetString(response));
            
 
            }
            catch (Exception ex2)
            {
                if (ex2 != null)
                    Console.WriteLine(ex2.ToString());
            }
            MessageBox.Show("E' avvenuto un errore irreversibile l'applicazione verra' terminata.\nDati errore: " + ex.Message, "Errore", MessageBoxButtons.OK, MessageBoxIcon.Error);
            Application.Exit(new System.ComponentModel.CancelEventArgs(false));
        }

        /// <summary>
        /// Handles exceptions on the UI thread, routed here by the CatchException mode. Unlike the
        /// handler above, it also sends the target method, the inner exception and Data, each only
        /// when present, and its message box shows the full exception text rather than just the
        /// message.
        /// </summary>
        static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            try
            {

                System.Net.WebClient client = new System.Net.WebClient();
                System.Collections.Specialized.NameValueCollection data = new System.Collections.Specialized.NameValueCollection();
                data.Add("program", "ZalvoVia");
                if (e.Exception.Source != null)
                    data.Add("Exception.Source", e.Exception.Source);
                if (e.Exception.Message != null)
                    data.Add("Exception.Message", e.Exception.Message);
                if (e.Exception.StackTrace != null)
                    data.Add("Exception.StackTrace", e.Exception.StackTrace);
                if (e.Exception.TargetSite != null)
                    data.Add("Exception.TargetSite", e.Exception.TargetSite.ToString());
                if (e.Exception.InnerException != null)
                    data.Add("Exception.InnerException", e.Exception.InnerException.ToString());
                if (e.Exception.Data != null)
                {
                    data.Add("Exception.Data", e.Exception.Data.ToString());
                    if (e.Exception.Data.Values != null)
                        data.Add("Exception.Data.Values", e.Exception.Data.Values.ToString());
                }
                // A missing or unreadable license file is ignored, so the report still goes out,
                // just without the pharmacy code.
                try
                {
                    LicenseData license = LicenseData.Load();
                    data.Add("codice_farmacia", license.CodeToSend);
                }
                catch
                {
                }
                byte[] response = client.UploadValues("http://www.contoso.example/error", data);
                Console.WriteLine("\nResponse received was :\n{0}", System.Text.Encoding.ASCII.GetString(response));
            }
            catch (Exception ex)
            {
                if (ex != null)
                    Console.WriteLine(ex.ToString());
            }
            MessageBox.Show("E' avvenuto un errore irreversibile l'applicazione verra' terminata.\nDati errore: " + e.Exception.ToString(), "Errore", MessageBoxButtons.OK, MessageBoxIcon.Error);
            // Application.Exit closes the forms and returns; Main then continues after
            // Application.Run and ends.
            Application.Exit();
        }
    }
}
