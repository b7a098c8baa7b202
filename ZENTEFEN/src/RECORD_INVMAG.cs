namespace ZENTEFEN
{
    /// <summary>
    /// Record di inventario restituito dal server dopo una conta (MAIN).
    /// </summary>
    public class RECORD_INVMAG
    {
        private byte[] dati = new byte[0];

        public void Carica(byte[] dati_ricevuti)
        {
            dati = dati_ricevuti;
        }
    }
}
