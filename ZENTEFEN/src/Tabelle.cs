using System.IO;

namespace dbtab
{
    /// <summary>
    /// Elenco di codici e nomi letto dalla configurazione del server (fornitori, operatori).
    /// </summary>
    public class Tabella
    {
        public int numero_record;
        public string[] codice;
        public string[] nome;

        public Tabella(int n)
        {
            codice = new string[n];
            nome = new string[n];
        }

        /// <summary>
        /// Scrive una riga per voce: codice;nome
        /// </summary>
        public void WriteCsv(string path)
        {
            using (StreamWriter sw = new StreamWriter(path))
            {
                for (int i = 0; i < numero_record; i++)
                    sw.WriteLine("{0};{1}", codice[i], nome[i]);
            }
        }
    }

    public class Fornitore : Tabella
    {
        public Fornitore(int n) : base(n) { }
    }

    public class Operatore : Tabella
    {
        public Operatore(int n) : base(n) { }
    }
}
