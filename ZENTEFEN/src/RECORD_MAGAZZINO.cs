namespace ZENTEFEN
{
    /// <summary>
    /// Record di magazzino: conserva i byte ricevuti dal server e li restituisce per la scrittura.
    /// </summary>
    public class RECORD_MAGAZZINO
    {
        private byte[] dati = new byte[0];

        public bool aperto;
        public int totale_record;
        public int numero_record;

        public void Carica(byte[] dati_ricevuti)
        {
            dati = dati_ricevuti;
        }

        public byte[] Scarica()
        {
            return dati;
        }
    }
}
