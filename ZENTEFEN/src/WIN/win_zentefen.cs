using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace ZENTEFEN.WIN
{
    /// <summary>
    /// Client ZENTEFEN per i programmi Windows: blocco di istanza unica e controllo della versione.
    /// </summary>
    public class win_zentefen : ZentefenClient
    {
        // il file bloccato resta aperto finche' il processo vive
        private static FileStream lockFile;

        public win_zentefen(string host, int port) : base(host, port)
        {
        }

        /// <summary>
        /// Vero per la prima istanza in esecuzione del programma, falso se un'altra lo sta gia' eseguendo.
        /// </summary>
        public bool InitLock(string nome)
        {
            FileStream fs = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\" + nome + ".lock",
                FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
            try
            {
                fs.Lock(0, 1);
            }
            catch (IOException)
            {
                fs.Close();
                return false;
            }
            lockFile = fs;
            return true;
        }

        /// <summary>
        /// Manda nome e versione del programma al server: se il server ne ha una piu' recente lo dice
        /// all'utente e restituisce true.
        /// </summary>
        public bool ControllaVersione(string nome, string versione)
        {
            if (!Connesso || !Command("CFVE", nome, versione))
                return false;
            string ultima = Encoding.Default.GetString(Parameters[0]).Trim();
            if (new Version(ultima) <= new Version(versione))
                return false;
            MessageBox.Show("E' disponibile la versione " + ultima + " di " + nome + ": il programma verra' chiuso, aggiornalo prima di usarlo.",
                nome, MessageBoxButtons.OK, MessageBoxIcon.Information);
            return true;
        }
    }
}
