using System;
using System.IO;
using System.Xml.Serialization;

namespace ZENTEFEN
{
    [Serializable()]
    public class Settings
    {

        public string ServerLocale; //IP x il connect
        public string ServerRemoto; //IP x il sshoot
        public string NomeUtenteRemoto; //nome utente per la connessione remota
        public string CodiceFarmacia; //per il filtro x la txt
        public string PortaLocale; //porta x il connect
        public string PortaRemota; //porta x l'sshoot
        public string RTimeout; //timeout per i riceve
        public string TTimeout; //timeout per le trasmissioni
        public string PortaSSH; // porta x il SSH
        public bool Remoto; //connessione remota o locale?
        public Settings()
        {
            ServerLocale = "192.168.1.1"; //default settings
            NomeUtenteRemoto = "rufi";
            PortaLocale = PortaRemota = "8877";
            RTimeout = "8000";
            TTimeout = "8000";
            PortaSSH = "22";
        }

        public void Save()
        {
            XmlSerializer s = new XmlSerializer(typeof(Settings));
            TextWriter w = new StreamWriter(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\ZENTEFENClientConn.xml");
            s.Serialize(w, this);
            w.Close();
        }

        public static Settings Load()
        {
            string datafile = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\ZENTEFENClientConn.xml";
            if (File.Exists(datafile))
            {
                XmlSerializer s = new XmlSerializer(typeof(Settings));
                using (TextReader r = new StreamReader(datafile))
                {
                    return (Settings)s.Deserialize(r);
                }
            }
            else
            {
                OldSettings cfg = new OldSettings(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\ZENTEFENConnCfg.xml");
                Settings Result = new Settings();
                string srv = cfg.GetValue("server");
                if (srv != null)
                    Result.ServerLocale = srv;
                Result.Save();
                return Result;
            }
        }
    }
}
