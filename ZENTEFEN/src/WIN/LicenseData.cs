using System;
using System.IO;
using System.Net;
using System.Xml.Serialization;

namespace ZENTEFEN.WIN
{
    /// <summary>
    /// Dati di licenza del programma, salvati come Settings in LocalApplicationData.
    /// La licenza e' concessa solo dal servizio licenze su www.contoso.example.
    /// </summary>
    [Serializable()]
    public class LicenseData
    {
        public string CodiceFarmacia = ""; // codice della farmacia

        public string CodeToSend
        {
            get { return CodiceFarmacia; }
        }

        private static string DataFile()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\ZENTEFENLicenza.xml";
        }

        public void Save()
        {
            XmlSerializer s = new XmlSerializer(typeof(LicenseData));
            TextWriter w = new StreamWriter(DataFile());
            s.Serialize(w, this);
            w.Close();
        }

        public static LicenseData Load()
        {
            string datafile = DataFile();
            if (!File.Exists(datafile))
                return new LicenseData();
            XmlSerializer s = new XmlSerializer(typeof(LicenseData));
            TextReader r = new StreamReader(datafile);
            LicenseData Result = (LicenseData)s.Deserialize(r);
            r.Close();
            return Result;
        }

        /// <summary>
        /// Chiede al servizio licenze se il codice puo' usare il programma: vero solo se risponde OK.
        /// Nessuna risposta vale come rifiuto.
        /// </summary>
        public bool PossoContinuare()
        {
            try
            {
                WebClient client = new WebClient();
                string risposta = client.DownloadString("http://www.contoso.example/licenza?codice=" + Uri.EscapeDataString(CodeToSend));
                return risposta.Trim() == "OK";
            }
            catch
            {
                return false;
            }
        }
    }
}
